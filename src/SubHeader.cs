namespace DataReports {
	#region "SubHeader"
	/// <summary>
	/// SubHeader
	/// </summary>
	internal struct SubHeader {
		private int _glyphOffset_pm;
		private ushort _firstCode_pm;
		private ushort _entryCount_pm;
		private short _idDelta_pm;

		internal SubHeader(ushort firstCode_pm, ushort entryCount_pm, short idDelta_pm, int glyphOffset_pm) {
			
			_firstCode_pm = firstCode_pm;
			_entryCount_pm = entryCount_pm;
			_idDelta_pm = idDelta_pm;
			_glyphOffset_pm = glyphOffset_pm;
		}
		internal ushort FirstCode {
			get {
				return _firstCode_pm;
			}
		}
		internal ushort EntryCount {
			get {
				return 	_entryCount_pm;
			}
		}
		internal short IdDelta {
			get {
				return _idDelta_pm;
			}
		}
		internal int GlyphOffset {
			get {
				return _glyphOffset_pm;
			}
		}
	}
	#endregion
}
