using System;

namespace DataReports {

	#region "InputBuffer"
	/// <summary>
	/// A class for reading the required values from memory 
	/// 
	/// Represents a byte stream.
	///
	/// Coding Notes: Everything writes in motorolla byte order and 
	/// we want intel byte order ! so get a bit busy in here.
	/// </summary>
	internal class InputBuffer {
		#region Variables
		private byte[] _buffer_pm;
		private int _position_pm;
		#endregion

		#region Constructors
		internal InputBuffer(byte[] data_pm) {
			_buffer_pm = data_pm;
			_position_pm = 0;
		}
		#endregion

		#region Properties
		internal int Length {
			get {
				return _buffer_pm.Length;
			}
		}
		internal int Position {
			get {
				return _position_pm;
			}
		}
		#endregion

		#region Public Methods
		internal void Seek(int position_pm) {
			if (position_pm < 0 || position_pm > Length) {
				throw new Exception("Error in reading FontFile");
			}
			_position_pm = position_pm;
		}

		internal void Move(int offset_pm) {
			Seek(Position + offset_pm);
		}
		internal byte ReadByte() {
			if (Position < 0 || !(Position < Length)) {
				throw new Exception("Error in reading FontFile");
			}
			return Read_pm();
		}
		internal byte[] ReadBytes(int count_pm) {
			if (Position < 0 || !(Position < Length - count_pm + 1)) {
				throw new Exception("Error in reading FontFile");
			}
			byte[] data_lm = new byte[count_pm];
			for (int i_lm = 0; i_lm < count_pm; i_lm++) {
				data_lm[i_lm] = Read_pm();
			}
			return data_lm;
		}
		internal sbyte ReadChar() {
			return unchecked((sbyte)ReadByte());
		}
		internal int ReadLong() {
			if (Position < 0 || !(Position < Length - 3)) {
				throw new Exception("Error in reading FontFile");
			}
			if (BitConverter.IsLittleEndian) {
				return (Read_pm() << 24) + (Read_pm() << 16) + (Read_pm() << 8) + Read_pm();
			} else {
				return Read_pm() + (Read_pm() << 8) + (Read_pm() << 16) + (Read_pm() << 24);
			}


		}
		internal Panose ReadPanose() {
			if (Position < 0 || !(Position < Length - 9)) {
				throw new Exception("Error in reading FontFile");
			}
			Panose panose_lm = new Panose();
			panose_lm.FamilyType = Read_pm();
			panose_lm.SerifType = Read_pm();
			panose_lm.Weight = Read_pm();
			panose_lm.Proportion = Read_pm();
			panose_lm.Contrast = Read_pm();
			panose_lm.StrokeVariation = Read_pm();
			panose_lm.ArmStyle = Read_pm();
			panose_lm.LetterForm = Read_pm();
			panose_lm.Midline = Read_pm();
			panose_lm.XHeight = Read_pm();

			 return panose_lm;
		}
		internal short ReadShort() {
			if (Position < 0 || !(Position < Length - 1)) {
				throw new Exception("Error in reading FontFile");
			}
			if (BitConverter.IsLittleEndian) {
				return (short)((Read_pm() << 8) + Read_pm());
			} else {
				return (short)(Read_pm() + (Read_pm() << 8));
			}
		}
		internal uint ReadULong() {
			if (Position < 0 || !(Position < Length - 3)) {
				throw new Exception("Error in reading FontFile");
			}
			if (BitConverter.IsLittleEndian) {
				return ((uint)Read_pm() << 24) + ((uint)Read_pm() << 16) + ((uint)Read_pm() << 8) + Read_pm();
			} else {
				return (uint)Read_pm() + ((uint)Read_pm() << 8) + ((uint)Read_pm() << 16) + ((uint)Read_pm() << 24);
			}
		}
		internal string ReadUnicode(int lengthInBytes_pm) {
			string str_lm = "";
			for (int i_lm = 0; i_lm < lengthInBytes_pm; i_lm = i_lm + 2) {
				str_lm = str_lm + Convert.ToChar(ReadUShort()).ToString();
			}
			return str_lm;
		}
		internal ushort ReadUShort() {
			if (Position < 0 || !(Position < Length - 1)) {
				throw new Exception("Error in reading FontFile");
			}
			if (BitConverter.IsLittleEndian) {
				return (ushort)((Read_pm() << 8) + Read_pm());
			} else {
				return (ushort)(Read_pm() + (Read_pm() << 8));
			}
		}
		#endregion 

		#region Private Methods
		private byte Read_pm() {
			return _buffer_pm[_position_pm++];
		}
		#endregion
	}
	#endregion
}
