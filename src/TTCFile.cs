namespace DataReports {
	internal class TTCFile {
		#region Variables
		private TTFFile[] _ttfFiles_pm;
		#endregion

		#region Constructors
		internal TTCFile() {
		}
		#endregion

		#region Indexers
		internal TTFFile this[string fontName_pm] {
			get {
				foreach(TTFFile item_lm in _ttfFiles_pm) {		
					if (item_lm != null && item_lm.Name.FullName == fontName_pm) { 
						return item_lm; 
					}
				}
				return null;
			}
		}
		#endregion
		#region Methods

		internal void Read(byte[] data_pm, string fontName_pm) {
			InputBuffer stream_lm = new InputBuffer(data_pm);
			TTCHeader ttcHeader_lm = TTCHeader.CreateTTCHeader(stream_lm);
			ttcHeader_lm.Read(stream_lm);

			_ttfFiles_pm = new TTFFile[ttcHeader_lm.FontCount];
			for (int i = 0; i < ttcHeader_lm.FontCount; i++) {
				_ttfFiles_pm[i] = new TTFFile(ttcHeader_lm.OffsetTable[i]);
				_ttfFiles_pm[i].ReadNameTable(data_pm); 
				
				if (_ttfFiles_pm[i].Name.FullName == fontName_pm) {
					_ttfFiles_pm[i].Read(data_pm); 
					break;
				}
			}
		}



		#endregion
	}
}
