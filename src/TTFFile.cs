using System;

namespace DataReports {
	/// <summary>
	/// A class representing a Truetype font file
	/// </summary>
	internal class TTFFile {
		#region Variables
		private CMap _cmap_pm;
		private HHea _hhea_pm;
		private HMtx _hmtx_pm;
		private MaxP _maxp_pm;
		private uint _offset_pm;
		private TTFDirectory _tableDirectory_pm;
		private Name _name_pm;
		private Head _head_pm;

		#endregion
		#region Constructors
		internal TTFFile():this(0){}
		
		internal TTFFile(uint offset_pm) {
			_offset_pm = offset_pm;
			_tableDirectory_pm = new TTFDirectory(this);
			_head_pm = new Head(this);
			_maxp_pm = new MaxP(this);
			_hhea_pm = new HHea(this);
			_hmtx_pm = new HMtx(this);
			_cmap_pm = new CMap(this);
			_name_pm = new Name(this);
		}
		#endregion

		#region Properties
		internal CMap CMap {
			get {
				return _cmap_pm;
			}
		}

		internal HHea HHea {
			get {
				return _hhea_pm;
			}
		}
		internal HMtx HMtx {
			get {
				return _hmtx_pm;
			}
		}
		internal MaxP MaxP {
			get {
				return _maxp_pm;
			}
		}
		internal TTFDirectory TableDirectory {
			get {
				return _tableDirectory_pm;
			}
		}
		internal uint Offset {
			get {
				return _offset_pm;
			}
		}
		internal Name Name {
			get {
				return _name_pm;
			}
		}
		internal Head Head {
			get {
				return _head_pm;
			}
		}

		#endregion

		#region Public Methods

		internal ushort GetCharWidth(char ch_pm) {
			return GetCharWidth(CMap[Convert.ToUInt16(ch_pm)]);
		}
		internal ushort GetCharWidth(ushort glyphIndex_pm) {
			return HMtx[glyphIndex_pm].AdvanceWidth;
		}
		internal ushort GetGlyphIndex(ushort ch_pm) {
			return CMap[ch_pm];
		}
		internal void Read(byte[] data_pm) {
			InputBuffer stream_lm = new InputBuffer(data_pm);
			_tableDirectory_pm.Read(stream_lm);
			_head_pm.Read(stream_lm);
			_hhea_pm.Read(stream_lm);
			_maxp_pm.Read(stream_lm);
			_hmtx_pm.Read(stream_lm);
			_cmap_pm.Read(stream_lm);
		}

		private bool ReadTable_pm(Table t, InputBuffer s) {
			
			try {
				t.Read(s);
				return true;
			} catch {
				return false;
			}
		} 
		internal void ReadNameTable(byte[] data_pm) {
			InputBuffer stream_lm = new InputBuffer(data_pm);
			_tableDirectory_pm.Read(stream_lm);
			_name_pm.Read(stream_lm);
		}



		#endregion



	}

}
