/*
 * Reads a TrueType maxp table, which is a 4-byte version followed by fourteen ushort limits taken
 * in file order. Only the glyph count is exposed, and HMtx uses it to size its metrics array, so
 * this table must be read before that one.
 */
using System;

namespace DataReports {

	#region MaxP

	internal  class MaxP : Table {
		#region Variables
		private byte[]  _version; 
		private ushort  _numGlyphs; 
		private ushort  _maxPoints; 
		private ushort  _maxContours; 
		private ushort  _maxCompositePoints; 
		private ushort  _maxCompositeContours; 
		private ushort  _maxZones; 
		private ushort  _maxTwilightPoints; 
		private ushort  _maxStorage; 
		private ushort  _maxFunctionDefs; 
		private ushort  _maxInstructionDefs; 
		private ushort  _maxStackElements; 
		private ushort  _maxSizeOfInstructions; 
		private ushort  _maxComponentElements; 
		private ushort  _maxComponentDepth;
		#endregion

		#region Constructors
		internal MaxP(TTFFile ttfFile):base(ttfFile){}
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
				// Widened to int so that HMtx can compare it with the hhea metric count in
				// Math.Max.
				return Convert.ToInt32(_numGlyphs);
			}
		}
		/// <summary>
		/// 32 bytes: the 4 version bytes plus fourteen ushorts of 2 bytes each.
		/// </summary>
		internal static int SizeOf {
			get { return 32;  }
		}
		#endregion
		#region Overrides
		/// <summary>
		/// The reads must stay in the table's field order, because each call advances the shared
		/// cursor by its own size.
		/// </summary>
		protected override void ReadTable(InputBuffer stream) {
			_version = stream.ReadBytes(4);
			_numGlyphs = stream.ReadUShort();
			_maxPoints = stream.ReadUShort();
			_maxContours = stream.ReadUShort();
			_maxCompositePoints = stream.ReadUShort();
			_maxCompositeContours = stream.ReadUShort();
			_maxZones = stream.ReadUShort();
			_maxTwilightPoints = stream.ReadUShort();
			_maxStorage = stream.ReadUShort();
			_maxFunctionDefs = stream.ReadUShort();
			_maxInstructionDefs = stream.ReadUShort();
			_maxStackElements = stream.ReadUShort();
			_maxSizeOfInstructions = stream.ReadUShort();
			_maxComponentElements = stream.ReadUShort();
			_maxComponentDepth = stream.ReadUShort();
		}
		#endregion
	}

	#endregion
}
