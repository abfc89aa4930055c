/*
 * Represents one TrueType font at a given byte offset in a file or collection. The constructor
 * creates its table readers, each holding a back-reference to this instance. Read loads the
 * directory, then head, hhea, maxp, hmtx and cmap in that order. ReadNameTable loads only the
 * directory and the name table. Width lookups map a character through the cmap to a glyph index
 * and then through hmtx to an advance width.
 */
using System;

namespace DataReports {
	/// <summary>
	/// A class representing a Truetype font file
	/// </summary>
	internal class TTFFile {
		#region Variables
		private CMap _cmap;
		private HHea _hhea;
		private HMtx _hmtx;
		private MaxP _maxp;
		private uint _offset;
		private TTFDirectory _tableDirectory;
		private Name _name;
		private Head _head;

		#endregion
		#region Constructors
		internal TTFFile():this(0){}
		
		internal TTFFile(uint offset) {
			_offset = offset;
			_tableDirectory = new TTFDirectory(this);
			_head = new Head(this);
			_maxp = new MaxP(this);
			_hhea = new HHea(this);
			_hmtx = new HMtx(this);
			_cmap = new CMap(this);
			_name = new Name(this);
		}
		#endregion

		#region Properties
		internal CMap CMap {
			get {
				return _cmap;
			}
		}

		internal HHea HHea {
			get {
				return _hhea;
			}
		}
		internal HMtx HMtx {
			get {
				return _hmtx;
			}
		}
		internal MaxP MaxP {
			get {
				return _maxp;
			}
		}
		internal TTFDirectory TableDirectory {
			get {
				return _tableDirectory;
			}
		}
		internal uint Offset {
			get {
				return _offset;
			}
		}
		internal Name Name {
			get {
				return _name;
			}
		}
		internal Head Head {
			get {
				return _head;
			}
		}

		#endregion

		#region Public Methods

		internal ushort GetCharWidth(char ch) {
			// Convert.ToUInt16 gives the character's UTF-16 code unit, which is the key into the
			// cmap.
			return GetCharWidth(CMap[Convert.ToUInt16(ch)]);
		}
		internal ushort GetCharWidth(ushort glyphIndex) {
			return HMtx[glyphIndex].AdvanceWidth;
		}
		internal ushort GetGlyphIndex(ushort ch) {
			return CMap[ch];
		}
		internal void Read(byte[] data) {
			// Each table's Read seeks to its own directory offset, so the cursor position left by
			// the previous table does not matter.
			InputBuffer stream = new InputBuffer(data);
			_tableDirectory.Read(stream);
			_head.Read(stream);
			// hhea and maxp are read before hmtx because HMtx sizes its array from their counts.
			_hhea.Read(stream);
			_maxp.Read(stream);
			_hmtx.Read(stream);
			_cmap.Read(stream);
		}

		private bool ReadTable(Table t, InputBuffer s) {
			
			try {
				t.Read(s);
				return true;
			} catch {
				return false;
			}
		} 
		internal void ReadNameTable(byte[] data) {
			InputBuffer stream = new InputBuffer(data);
			// The directory must be read before any table, since Table.Entry finds each table's
			// offset through it.
			_tableDirectory.Read(stream);
			_name.Read(stream);
		}



		#endregion



	}

}
