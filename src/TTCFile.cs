/*
 * Locates one named font inside a TrueType collection. Read parses the collection header, then
 * reads only the name table of each member font in turn. It fully loads the first font whose full
 * name matches and stops there. The indexer then returns that font by name.
 */
namespace DataReports {
	internal class TTCFile {
		#region Variables
		private TTFFile[] _ttfFiles;
		#endregion

		#region Constructors
		internal TTCFile() {
		}
		#endregion

		#region Indexers
		internal TTFFile this[string fontName] {
			get {
				// Slots after the matched font are never filled, so null entries are skipped.
				foreach(TTFFile item in _ttfFiles) {		
					if (item != null && item.Name.FullName == fontName) { 
						return item; 
					}
				}
				return null;
			}
		}
		#endregion
		#region Methods

		internal void Read(byte[] data, string fontName) {
			InputBuffer stream = new InputBuffer(data);
			TTCHeader ttcHeader = TTCHeader.CreateTTCHeader(stream);
			ttcHeader.Read(stream);

			_ttfFiles = new TTFFile[ttcHeader.FontCount];
			for (int i = 0; i < ttcHeader.FontCount; i++) {
				_ttfFiles[i] = new TTFFile(ttcHeader.OffsetTable[i]);
				_ttfFiles[i].ReadNameTable(data); 
				
				// Fonts checked before the match keep only their name table. Only the matching
				// font gets its metric and cmap tables loaded.
				if (_ttfFiles[i].Name.FullName == fontName) {
					_ttfFiles[i].Read(data); 
					break;
				}
			}
		}



		#endregion
	}
}
