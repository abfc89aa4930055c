using System;

namespace DataReports {

	#region "NameRecord"

	/// <summary>
	/// A Struct representing  a name record entry in the OpenType table
	/// </summary>
	internal struct NameRecord {
		internal ushort EncodingID;
		internal ushort LanguageID;
		internal ushort NameID;
		internal ushort PlatformID;
		internal ushort StringLength;
		internal ushort StringOffset;
		internal static int SizeOf {
			get { return 12; }

		}
	}
	#endregion

	#region "Record_zm"

	/// <summary>
	/// A Struct representing a name record as read from the name table
	/// </summary>
	public struct Record_zm {
		public ushort PlatformID_zm;
		public ushort EncodingID_zm;
		public ushort LanguageID_zm;
		public ushort NameID_zm;
		public ushort StringLength_zm;
		public ushort StringOffset_zm;
		public static int SizeOf_zm {
			get { return 12; }
		}
	}
	#endregion

	#region Name

	/// <summary>
	/// A class  representing a Name table in a OpenType font file
	/// </summary>
	internal class Name : Table {

		#region Variables
		private int _startIdx_pm;
		private ushort _numOfRecords_pm;
		private ushort _offsetStringStore_pm;
		private Record_zm[] _records_pm;
		private string[] _strings_pm = new string[8];
		#endregion

		#region Constructors
		internal Name (TTFFile ttffile_pm): base (ttffile_pm) {}
		#endregion
		#region MustOverride properties
		protected internal override string ID {
			get { return "name"; }
		}
		#endregion
		#region Properties
		internal override int Length {
			get {
                int iStringStorageSize_lm = 0;
				foreach (string sItem_lm in _strings_pm) {
					if (sItem_lm != null) {
						iStringStorageSize_lm = iStringStorageSize_lm + (sItem_lm.Length * 2);
					}
				}
				return 6 + (Record_zm.SizeOf_zm * _records_pm.Length) + iStringStorageSize_lm;
			}
		}
		internal string FamilyName {
			get { return _strings_pm[1]; }
		}
		internal string FullName {
			get { return _strings_pm[4]; }
		}
		#endregion
		#region Overrides
		protected override void ReadTable(InputBuffer stream_pm){
			_startIdx_pm = stream_pm.Position;
			stream_pm.Move(2);
			_numOfRecords_pm = stream_pm.ReadUShort();
			_offsetStringStore_pm = stream_pm.ReadUShort();
			ReadRecords_pm(stream_pm);
			ReadStringStorage_pm(stream_pm);
		}
		#endregion
		#region Private Methods
		private void ReadStringStorage_pm(InputBuffer stream_pm) {
			for	(int nRecordNumber_lm = 0; nRecordNumber_lm < _records_pm.Length; nRecordNumber_lm++) {
				if (_records_pm[nRecordNumber_lm].PlatformID_zm == 3 && _records_pm[nRecordNumber_lm].EncodingID_zm == 1 && _records_pm[nRecordNumber_lm].LanguageID_zm == (ushort)1033) {
					stream_pm.Seek(_startIdx_pm);
					stream_pm.Move(_offsetStringStore_pm);
					stream_pm.Move(_records_pm[nRecordNumber_lm].StringOffset_zm);
					if (_records_pm[nRecordNumber_lm].NameID_zm >= 0 && _records_pm[nRecordNumber_lm].NameID_zm <= 7 ) {
						_strings_pm[_records_pm[nRecordNumber_lm].NameID_zm] = stream_pm.ReadUnicode(_records_pm[nRecordNumber_lm].StringLength_zm);	
					}
				}
			}
		}
		private void ReadRecords_pm(InputBuffer stream_pm){
			_records_pm = new Record_zm[_numOfRecords_pm];
			for(int key_lm = 0;key_lm < _numOfRecords_pm; key_lm ++){
				_records_pm[key_lm].PlatformID_zm = stream_pm.ReadUShort();
				_records_pm[key_lm].EncodingID_zm = stream_pm.ReadUShort();
				_records_pm[key_lm].LanguageID_zm = stream_pm.ReadUShort();
				_records_pm[key_lm].NameID_zm = stream_pm.ReadUShort();
				_records_pm[key_lm].StringLength_zm = stream_pm.ReadUShort();
				_records_pm[key_lm].StringOffset_zm = stream_pm.ReadUShort();
			}
		}
		#endregion

	}

	#endregion
}
