/*
 * Holds one sub-header's first code, entry count, id delta and glyph offset. All four are set only
 * through the constructor and exposed through read-only properties, so a value cannot be changed
 * after it is created.
 */
namespace DataReports {
	#region "SubHeader"
	/// <summary>
	/// SubHeader
	/// </summary>
	internal struct SubHeader {
		private int _glyphOffset;
		private ushort _firstCode;
		private ushort _entryCount;
		private short _idDelta;

		internal SubHeader(ushort firstCode, ushort entryCount, short idDelta, int glyphOffset) {
			
			_firstCode = firstCode;
			_entryCount = entryCount;
			_idDelta = idDelta;
			_glyphOffset = glyphOffset;
		}
		internal ushort FirstCode {
			get {
				return _firstCode;
			}
		}
		internal ushort EntryCount {
			get {
				return 	_entryCount;
			}
		}
		internal short IdDelta {
			get {
				return _idDelta;
			}
		}
		internal int GlyphOffset {
			get {
				return _glyphOffset;
			}
		}
	}
	#endregion
}
