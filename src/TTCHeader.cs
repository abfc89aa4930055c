/*
 * Parses a TrueType collection header: a 4-byte tag, a version, a font count and one 32-bit offset
 * per member font. CreateTTCHeader peeks at the version at byte 4 to choose the header type. The
 * version 2 type also reads three DSIG fields after the offsets.
 */
namespace DataReports {
	internal class TTCHeader {
		#region Variables
		internal byte[] tag;
		internal uint version;
		private uint _fontCount;
		private uint[] _offsetTable;
		#endregion

		#region Constructors
		public TTCHeader() {
		}
		#endregion

		#region Properties
		internal uint FontCount {
			get {
				return _fontCount;
			}
		}
		internal uint[] OffsetTable {
			get {
				return _offsetTable;
			}
		}
		#endregion
		#region Public Methods
		internal virtual void Read(InputBuffer s) {
			// Read seeks back to 0 itself, so it works even after CreateTTCHeader has left the
			// cursor past the version.
			s.Seek(0);
			tag = s.ReadBytes(4);
			version = s.ReadULong();
			_fontCount = s.ReadULong();
			// The count comes from the file. Each offset needs four more bytes, and ReadULong
			// throws if the buffer ends first.
			_offsetTable = new uint[_fontCount ];
			for (int i = 0; i < _fontCount; i++) {
				_offsetTable[i] = s.ReadULong();
			}
		}
		internal static TTCHeader CreateTTCHeader(InputBuffer s) {
			
			s.Seek(4);
			uint version = s.ReadULong();
			// Any version other than 0x00010000 is treated as version 2.
			return version == 0x00010000 ? new TTCHeaderVer1() : new TTCHeaderVer2();
		}
		#endregion
	}

	internal class TTCHeaderVer1 : TTCHeader {

	}
	internal class TTCHeaderVer2 : TTCHeaderVer1 {
		internal uint ulDsigTag;
		internal uint ulDsigLength;
		internal uint ulDsigOffset;
		#region Overrides
		internal override void Read(InputBuffer s) {
			base.Read(s);
			ulDsigTag = s.ReadULong();
			ulDsigLength = s.ReadULong();
			ulDsigOffset = s.ReadULong();
		}
		#endregion
	}}
