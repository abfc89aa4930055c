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
			get { return 4;  }
		}
	}
	#endregion
	internal class HMtx : Table {

		#region Variables
		private HMtxEntry[] _entries_pm;
		#endregion

        #region Constructors
		internal HMtx(TTFFile ttfFile_pm):base(ttfFile_pm){}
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
				return _entries_pm.Length;
			}
		}
		internal HMtxEntry this[ushort index_pm] {
			get {
				return _entries_pm[index_pm];
			}
		}
		internal override int Length {
			get {
				return HMtxEntry.SizeOf*Count;
			}
		}
		#endregion
		#region Overrides
		protected override void ReadTable(InputBuffer stream_pm){
			int numMetrics_lm = Math.Max(TTFFile.MaxP.NumGlyphs, TTFFile.HHea.NumberOfHMetrics);
			_entries_pm = new HMtxEntry[numMetrics_lm];
			for (int i_lm = 0; i_lm < TTFFile.HHea.NumberOfHMetrics; i_lm++) {
				_entries_pm[i_lm].AdvanceWidth = stream_pm.ReadUShort();
				_entries_pm[i_lm].LeftSideBearing = stream_pm.ReadShort();
			}
			ushort lastWidth_lm = _entries_pm[TTFFile.HHea.NumberOfHMetrics-1].AdvanceWidth;
			for (int i_lm = TTFFile.HHea.NumberOfHMetrics; i_lm < numMetrics_lm; i_lm++) {
				_entries_pm[i_lm].AdvanceWidth = lastWidth_lm;
				_entries_pm[i_lm].LeftSideBearing = stream_pm.ReadShort();
			}
		}
		#endregion


	}
}
