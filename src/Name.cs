/*
 * Reads a TrueType name table: a 6-byte header, a run of 12-byte records, then string storage
 * addressed from the table start plus the storage offset. Only Windows Unicode BMP records for US
 * English (platform 3, encoding 1, language 1033) with name IDs 0-7 are decoded. Each one goes
 * into the _strings slot that matches its ID, and FamilyName and FullName return slots 1 and 4.
 * TTCFile compares FullName to pick one font from a collection.
 */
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
		/// <summary>
		/// Twelve bytes: six ushort fields of two bytes each.
		/// </summary>
		internal static int SizeOf {
			get { return 12; }

		}
	}
	#endregion

	#region "Record"

	/// <summary>
	/// A Struct representing a name record as read from the name table
	/// </summary>
	public struct Record {
		public ushort PlatformID;
		public ushort EncodingID;
		public ushort LanguageID;
		public ushort NameID;
		public ushort StringLength;
		public ushort StringOffset;
		/// <summary>
		/// Twelve bytes, matching the six ushorts that ReadRecords reads per record.
		/// </summary>
		public static int SizeOf {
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
		private int _startIdx;
		private ushort _numOfRecords;
		private ushort _offsetStringStore;
		private Record[] _records;
		/// <summary>
		/// Slot n holds name ID n, and a slot stays null when the font has no matching record for
		/// it.
		/// </summary>
		private string[] _strings = new string[8];
		#endregion

		#region Constructors
		internal Name (TTFFile ttffile): base (ttffile) {}
		#endregion
		#region MustOverride properties
		protected internal override string ID {
			get { return "name"; }
		}
		#endregion
		#region Properties
		/// <summary>
		/// Counts the 6-byte header, 12 bytes per record and 2 bytes per decoded character; strings
		/// that were not decoded add nothing. For example, 2 records with decoded strings "Ab" and
		/// "Abc" give 6 + 24 + 10 = 40.
		/// </summary>
		internal override int Length {
			get {
                int iStringStorageSize = 0;
				foreach (string sItem in _strings) {
					if (sItem != null) {
						iStringStorageSize = iStringStorageSize + (sItem.Length * 2);
					}
				}
				return 6 + (Record.SizeOf * _records.Length) + iStringStorageSize;
			}
		}
		internal string FamilyName {
			get { return _strings[1]; }
		}
		internal string FullName {
			get { return _strings[4]; }
		}
		#endregion
		#region Overrides
		protected override void ReadTable(InputBuffer stream){
			// The table start is saved because record string offsets are relative to it, and
			// reading the records moves the cursor.
			_startIdx = stream.Position;
			// Skips the 2-byte format field.
			stream.Move(2);
			_numOfRecords = stream.ReadUShort();
			_offsetStringStore = stream.ReadUShort();
			ReadRecords(stream);
			ReadStringStorage(stream);
		}
		#endregion
		#region Private Methods
		private void ReadStringStorage(InputBuffer stream) {
			for	(int nRecordNumber = 0; nRecordNumber < _records.Length; nRecordNumber++) {
				if (_records[nRecordNumber].PlatformID == 3 && _records[nRecordNumber].EncodingID == 1 && _records[nRecordNumber].LanguageID == 1033) {
					// Each record is located from the table start. With a start of 1000, a storage
					// offset of 78 and a string offset of 20, reading begins at 1098.
					stream.Seek(_startIdx);
					stream.Move(_offsetStringStore);
					stream.Move(_records[nRecordNumber].StringOffset);
					// IDs above 7 are dropped. A later matching record with the same ID overwrites
					// the earlier string.
					if (_records[nRecordNumber].NameID >= 0 && _records[nRecordNumber].NameID <= 7 ) {
						_strings[_records[nRecordNumber].NameID] = stream.ReadUnicode(_records[nRecordNumber].StringLength);	
					}
				}
			}
		}
		private void ReadRecords(InputBuffer stream){
			_records = new Record[_numOfRecords];
			for(int key = 0;key < _numOfRecords; key ++){
				_records[key].PlatformID = stream.ReadUShort();
				_records[key].EncodingID = stream.ReadUShort();
				_records[key].LanguageID = stream.ReadUShort();
				_records[key].NameID = stream.ReadUShort();
				_records[key].StringLength = stream.ReadUShort();
				_records[key].StringOffset = stream.ReadUShort();
			}
		}
		#endregion

	}

	#endregion
}
