using System;

namespace DataReports {

	#region MaxP

	internal  class MaxP : Table {
		#region Variables
		private byte[]  _version_pm; 
		private ushort  _numGlyphs_pm; 
		private ushort  _maxPoints_pm; 
		private ushort  _maxContours_pm; 
		private ushort  _maxCompositePoints_pm; 
		private ushort  _maxCompositeContours_pm; 
		private ushort  _maxZones_pm; 
		private ushort  _maxTwilightPoints_pm; 
		private ushort  _maxStorage_pm; 
		private ushort  _maxFunctionDefs_pm; 
		private ushort  _maxInstructionDefs_pm; 
		private ushort  _maxStackElements_pm; 
		private ushort  _maxSizeOfInstructions_pm; 
		private ushort  _maxComponentElements_pm; 
		private ushort  _maxComponentDepth_pm;
		#endregion

		#region Constructors
		internal MaxP(TTFFile ttfFile_pm):base(ttfFile_pm){}
		#endregion
		#region MustOverride properties
		protected internal override string ID {
			get { return "maxp"; }
		}
		#endregion
		#region Properties
		internal override int Length {
			get { return SizeOf; }
		}
		internal int NumGlyphs {
			get {
				return Convert.ToInt32(_numGlyphs_pm);
			}
		}
		internal static int SizeOf {
			get { return 32;  }
		}
		#endregion
		#region Overrides
		protected override void ReadTable(InputBuffer stream_pm) {
			_version_pm = stream_pm.ReadBytes(4);
			_numGlyphs_pm = stream_pm.ReadUShort();
			_maxPoints_pm = stream_pm.ReadUShort();
			_maxContours_pm = stream_pm.ReadUShort();
			_maxCompositePoints_pm = stream_pm.ReadUShort();
			_maxCompositeContours_pm = stream_pm.ReadUShort();
			_maxZones_pm = stream_pm.ReadUShort();
			_maxTwilightPoints_pm = stream_pm.ReadUShort();
			_maxStorage_pm = stream_pm.ReadUShort();
			_maxFunctionDefs_pm = stream_pm.ReadUShort();
			_maxInstructionDefs_pm = stream_pm.ReadUShort();
			_maxStackElements_pm = stream_pm.ReadUShort();
			_maxSizeOfInstructions_pm = stream_pm.ReadUShort();
			_maxComponentElements_pm = stream_pm.ReadUShort();
			_maxComponentDepth_pm = stream_pm.ReadUShort();
		}
		#endregion
	}

	#endregion
}
