/*
 * Loads a TrueType horizontal metrics table into an array of advance-width and left-side-bearing
 * pairs, indexed by glyph number. Reading depends on the maxp and hhea tables of the same TTFFile
 * already being read, because their glyph and metric counts size the array.
 */
using System;

namespace DataReports {
	#region "HMtxEntry"
	/// <summary>
	/// A struct representing an HMtxEntry
	/// </summary>
	internal struct HMtxEntry {
		internal ushort AdvanceWidth;
		internal short LeftSideBearing;
		internal static int SizeOf {
			// Four bytes per full entry: a ushort advance width followed by a short bearing.
			get { return 4;  }
		}
	}
	#endregion
	internal class HMtx : Table {

		#region Variables
		private HMtxEntry[] _entries;
		#endregion

        #region Constructors
		internal HMtx(TTFFile ttfFile):base(ttfFile){}
		#endregion
        #region MustOverride properties
		protected internal override string ID {
			get {
				return "hmtx";
			}
		}
		#endregion
		#region Properties
		internal int Count {
			get {
				return _entries.Length;
			}
		}
		internal HMtxEntry this[ushort index] {
			get {
				return _entries[index];
			}
		}
		internal override int Length {
			get {
				return HMtxEntry.SizeOf*Count;
			}
		}
		#endregion
		#region Overrides
		protected override void ReadTable(InputBuffer stream){
			// For example, with NumberOfHMetrics 3 and NumGlyphs 5 the array holds 5 entries.
			// Entries 0-2 read full pairs, and entries 3-4 reuse entry 2's width and read only a
			// bearing each.
			int numMetrics = Math.Max(TTFFile.MaxP.NumGlyphs, TTFFile.HHea.NumberOfHMetrics);
			_entries = new HMtxEntry[numMetrics];
			for (int i = 0; i < TTFFile.HHea.NumberOfHMetrics; i++) {
				_entries[i].AdvanceWidth = stream.ReadUShort();
				_entries[i].LeftSideBearing = stream.ReadShort();
			}
			ushort lastWidth = _entries[TTFFile.HHea.NumberOfHMetrics-1].AdvanceWidth;
			for (int i = TTFFile.HHea.NumberOfHMetrics; i < numMetrics; i++) {
				_entries[i].AdvanceWidth = lastWidth;
				_entries[i].LeftSideBearing = stream.ReadShort();
			}
		}
		#endregion


	}
}
