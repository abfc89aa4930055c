using System;

namespace DataReports {
	#region Table

	/// <summary>
	/// A Class that represent each of the TrueType tables. All tables inherit from this class
	/// </summary>

	internal abstract class Table {

		#region Variables
		private DirectoryEntry _dirEntry_pm;
		private TTFFile _ttffile_pm;
		#endregion

		#region Must Override Properties
		protected internal abstract string ID {get;}
		#endregion

		#region Constructors
		internal Table(TTFFile ttffile_pm) {
			_ttffile_pm = ttffile_pm;
		}
		#endregion

		#region Properties
		protected internal DirectoryEntry Entry {
			get {
				if (_dirEntry_pm == null) { _dirEntry_pm = TTFFile.TableDirectory[this.ID]; }
				return _dirEntry_pm;
			}
		}
		virtual internal int Length {
			get { return 0; }
		}
		internal TTFFile TTFFile {
			get { return _ttffile_pm; }
		}
		#endregion
		#region Public Methods

		internal void Read(InputBuffer stream_pm) {
			
			if (Entry == null ) {
				throw new Exception("The required Font table not found in font file");
			}
			stream_pm.Seek( Entry.Offset);
			ReadTable(stream_pm);
		}
		#endregion
		#region virtual methods

		virtual protected void ReadTable(InputBuffer stream_pm) {}
		#endregion
	}
	#endregion
}
