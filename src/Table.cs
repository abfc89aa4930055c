/*
 * Serves as the base for every TrueType table reader. Each subclass supplies its four-letter ID
 * and a ReadTable body. Read looks up the directory entry for that ID, seeks the shared buffer to
 * the entry's offset and then calls ReadTable. The entry is cached once a lookup returns one.
 */
using System;

namespace DataReports {
	#region Table

	/// <summary>
	/// A Class that represent each of the TrueType tables. All tables inherit from this class
	/// </summary>

	internal abstract class Table {

		#region Variables
		private DirectoryEntry _dirEntry;
		private TTFFile _ttffile;
		#endregion

		#region Must Override Properties
		protected internal abstract string ID {get;}
		#endregion

		#region Constructors
		internal Table(TTFFile ttffile) {
			_ttffile = ttffile;
		}
		#endregion

		#region Properties
		protected internal DirectoryEntry Entry {
			get {
				// Only a non-null entry is cached, so a missing table is looked up again on the
				// next access.
				if (_dirEntry == null) { _dirEntry = TTFFile.TableDirectory[this.ID]; }
				return _dirEntry;
			}
		}
		virtual internal int Length {
			get { return 0; }
		}
		internal TTFFile TTFFile {
			get { return _ttffile; }
		}
		#endregion
		#region Public Methods

		internal void Read(InputBuffer stream) {
			
			// This fails when the font's directory has no entry for this table's ID.
			if (Entry == null ) {
				throw new Exception("The required Font table not found in font file");
			}
			stream.Seek( Entry.Offset);
			ReadTable(stream);
		}
		#endregion
		#region virtual methods

		/// <summary>
		/// The default reads nothing, and the base Length is 0 to match.
		/// </summary>
		virtual protected void ReadTable(InputBuffer stream) {}
		#endregion
	}
	#endregion
}
