/*
 * Wraps a byte array with a read cursor and decodes big-endian font values from it: bytes, 16- and
 * 32-bit integers, UTF-16 strings and 10-byte Panose records. Each read method first checks that
 * enough bytes remain past the cursor and throws a generic Exception if not. It then advances the
 * cursor through the private Read. Table readers use Seek and Move to jump to absolute or relative
 * offsets before reading.
 */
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
		private byte[] _buffer;
		private int _position;
		#endregion

		#region Constructors
		internal InputBuffer(byte[] data) {
			_buffer = data;
			_position = 0;
		}
		#endregion

		#region Properties
		internal int Length {
			get {
				return _buffer.Length;
			}
		}
		internal int Position {
			get {
				return _position;
			}
		}
		#endregion

		#region Public Methods
		internal void Seek(int position) {
			// Position equal to Length is allowed, so seeking to the end succeeds and only the
			// next read throws.
			if (position < 0 || position > Length) {
				throw new Exception("Error in reading FontFile");
			}
			_position = position;
		}

		internal void Move(int offset) {
			Seek(Position + offset);
		}
		internal byte ReadByte() {
			if (Position < 0 || !(Position < Length)) {
				throw new Exception("Error in reading FontFile");
			}
			return Read();
		}
		internal byte[] ReadBytes(int count) {
			// This is the same as Position + count <= Length. With Length 10 and Position 6, a
			// count of 4 passes and a count of 5 throws.
			if (Position < 0 || !(Position < Length - count + 1)) {
				throw new Exception("Error in reading FontFile");
			}
			byte[] data = new byte[count];
			for (int i = 0; i < count; i++) {
				data[i] = Read();
			}
			return data;
		}
		internal sbyte ReadChar() {
			return unchecked((sbyte)ReadByte());
		}
		internal int ReadLong() {
			if (Position < 0 || !(Position < Length - 3)) {
				throw new Exception("Error in reading FontFile");
			}
			// C# evaluates operands left to right, so the Read calls consume bytes in order. On a
			// little-endian host the first byte becomes the most significant: bytes 00 01 00 00
			// give 0x00010000.
			if (BitConverter.IsLittleEndian) {
				return (Read() << 24) + (Read() << 16) + (Read() << 8) + Read();
			} else {
				return Read() + (Read() << 8) + (Read() << 16) + (Read() << 24);
			}


		}
		internal Panose ReadPanose() {
			// A Panose record needs ten bytes, so the check is Position + 10 <= Length.
			if (Position < 0 || !(Position < Length - 9)) {
				throw new Exception("Error in reading FontFile");
			}
			Panose panose = new Panose();
			panose.FamilyType = Read();
			panose.SerifType = Read();
			panose.Weight = Read();
			panose.Proportion = Read();
			panose.Contrast = Read();
			panose.StrokeVariation = Read();
			panose.ArmStyle = Read();
			panose.LetterForm = Read();
			panose.Midline = Read();
			panose.XHeight = Read();

			 return panose;
		}
		internal short ReadShort() {
			if (Position < 0 || !(Position < Length - 1)) {
				throw new Exception("Error in reading FontFile");
			}
			if (BitConverter.IsLittleEndian) {
				// The cast to short reinterprets the 16 bits, so bytes FF FE give -2.
				return (short)((Read() << 8) + Read());
			} else {
				return (short)(Read() + (Read() << 8));
			}
		}
		internal uint ReadULong() {
			if (Position < 0 || !(Position < Length - 3)) {
				throw new Exception("Error in reading FontFile");
			}
			if (BitConverter.IsLittleEndian) {
				// Each byte is cast to uint before shifting, so a top byte of 0x80 yields
				// 0x80000000 with no sign change.
				return ((uint)Read() << 24) + ((uint)Read() << 16) + ((uint)Read() << 8) + Read();
			} else {
				return (uint)Read() + ((uint)Read() << 8) + ((uint)Read() << 16) + ((uint)Read() << 24);
			}
		}
		/// <summary>
		/// Reads one big-endian UTF-16 code unit per two bytes and rounds odd lengths up. A length
		/// of 5 consumes 6 bytes and gives 3 characters.
		/// </summary>
		internal string ReadUnicode(int lengthInBytes) {
			string str = "";
			for (int i = 0; i < lengthInBytes; i = i + 2) {
				str = str + Convert.ToChar(ReadUShort()).ToString();
			}
			return str;
		}
		internal ushort ReadUShort() {
			if (Position < 0 || !(Position < Length - 1)) {
				throw new Exception("Error in reading FontFile");
			}
			if (BitConverter.IsLittleEndian) {
				return (ushort)((Read() << 8) + Read());
			} else {
				return (ushort)(Read() + (Read() << 8));
			}
		}
		#endregion 

		#region Private Methods
		/// <summary>
		/// There is no bounds check here; every public reader checks the remaining length before
		/// calling this.
		/// </summary>
		private byte Read() {
			return _buffer[_position++];
		}
		#endregion
	}
	#endregion
}
