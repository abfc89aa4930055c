namespace DataReports 
{
    using System;
    using System.Text;
    using System.Collections;
    
    internal class CMap: Table
    {
        internal CMap(TTFFile ttffile_pm): base(ttffile_pm)
        {
            _map_pm= new ushort[65536];
        }

        internal Int32 Count
        {
            get {return _map_pm.Length;}
        }

        internal Encoding Encoding
        {
            get {return _encoding_pm;}
            set {_encoding_pm= value;}
        }

        internal UInt16 Format
        {
            get {return _format_pm;}
        }

        internal UInt16 this[UInt16 code_pm]		// Retrieves the value of the specified Key
        {
            get 
            {
                UInt16 actualCode_pm= 0;
                if (_format_pm == 4) 
                {
                    // As defined in the OpenType specification, the Unicode
                    // cmap is based on the Windows 3.1 format 4 cmap
                    actualCode_pm= (_platSpecId_pm == 0)?(UInt16)(code_pm + 0xF000):code_pm;	// index = platSpecId == 0 ? code + 0xF000 : code;
                } 
                else if (_format_pm == 2 && _encoding_pm != null) 
                {
                    // Format 2 maps multi-byte character codes; re-encode the
                    // unicode character into the font's code page to look up its glyph
                    byte[] tmpBA_pm= Encoding.Convert(Encoding.Unicode, _encoding_pm, Encoding.Unicode.GetBytes(new char[]{(char)code_pm}));
                    actualCode_pm= (tmpBA_pm.Length > 1)?(UInt16)((tmpBA_pm[0] << 8) + tmpBA_pm[1]):tmpBA_pm[0];
                }
				
                return _map_pm[actualCode_pm];
            }
        }

        internal override int Length
        {
            get 
            {
                int contentLength= (14 + 2 * _segCountX2_pm) + 2 + (6 * _segCountX2_pm);
                for (int i= 0; i < _segCountX2_pm; i++) 
                {
                    if (_idRangeOffset_pm[i] != 0) 						// character codes offset
                    {
                        contentLength+= (_endCount_pm[i] - _startCount_pm[i] + 1) * 2;
                    }
                }
				
                return (12 + contentLength);
            }
        }

        protected internal override string ID
        {
            get {return "cmap";}
        }

        protected override void ReadTable(InputBuffer stream_pm)
        {
            Int32 startPos_pm= stream_pm.Position;
            _versionNumber_pm= stream_pm.ReadUShort();
            Int32 numEncodingTables_pm= Convert.ToInt32(stream_pm.ReadUShort());

            Int32 subTableOffset_pm= -1;
            for (int loopIndex_pm= 0; loopIndex_pm < numEncodingTables_pm; loopIndex_pm++) 
            {  // find Unicode CMap encoding table
                UInt16 platformId_pm= stream_pm.ReadUShort();
                _platSpecId_pm= stream_pm.ReadUShort();
                // look for a Windows unicode or symbol cmap
                if ((platformId_pm == 3 && _platSpecId_pm == 1)
                    || (platformId_pm == 3 && _platSpecId_pm == 0)
                    || (platformId_pm == 3 && _platSpecId_pm == 3)) 
                {
                    subTableOffset_pm= Convert.ToInt32(stream_pm.ReadULong());
                    break;	// exit loop on found table
                }
                stream_pm.Move(4);
            }

            if (subTableOffset_pm == -1)
            {
                throw new Exception("Unicode CMap not found in font file");
            }

            stream_pm.Seek(startPos_pm);
            stream_pm.Move(subTableOffset_pm);		// set to start of cmap subtable
            // read the subtable
            ReadUnicodeTable_pm(stream_pm);
        }

        private void ReadUnicodeTable_pm(InputBuffer stream_pm)
        {
            _startPosition_pm= stream_pm.Position;			
            _format_pm= stream_pm.ReadUShort();
            if (_format_pm == 2) 
            {
                LoadFormat2Map_pm(stream_pm);
            } 
            else if (_format_pm == 4) 
            {
                LoadFormat4Map_pm(stream_pm);
            } 
            else 
            {
                throw new Exception("Invalid CMap format");
            }
        }


        private void LoadFormat2Map_pm(InputBuffer stream_pm)
        {
            UInt16 byteLength_pm= stream_pm.ReadUShort();
            _unicodeVersion_pm= stream_pm.ReadUShort();

            // read subHeaderKey: for each of 256 possible single byte char codes, it will have a index to the subHeader
            UInt16[] subHeaderKeys_pm= new UInt16[256];
            // a list containing all different indices
            ArrayList indices_pm= new ArrayList();
            for (int i= 0; i < subHeaderKeys_pm.Length; i++) 
            {
                subHeaderKeys_pm[i]= (UInt16)(stream_pm.ReadUShort() / 8);
                if (! indices_pm.Contains(subHeaderKeys_pm[i])) 
                {
                    indices_pm.Add(subHeaderKeys_pm[i]);
                }
            }

            // read subHeaders: for each subHeader (max 256 + 1 ), get the first char code, last char code, delta and the offset of its corresponding glyphIndex array
            SubHeader[] subHeaders_pm= new SubHeader[indices_pm.Count];
            Int32 headerLength_pm= stream_pm.Position + (indices_pm.Count * 8);
            for (int i= 0; i < indices_pm.Count; i++) 
            {
                UInt16 first_pm= stream_pm.ReadUShort();
                UInt16 count_pm= stream_pm.ReadUShort();
                Int16 delta_pm= stream_pm.ReadShort();
                Int32 pos_pm= stream_pm.Position;
                UInt16 offset_pm= stream_pm.ReadUShort();
                subHeaders_pm[i]= new SubHeader(first_pm, count_pm, delta_pm, (offset_pm - (headerLength_pm - pos_pm)) / 2);
            }

            // read glyphIndexArray: contains glyph indices mapping to char code
            Int32 remainingLength_pm= byteLength_pm - (stream_pm.Position - _startPosition_pm);
            UInt16[] glyphIndexArray_pm= new UInt16[Math.Max(0, remainingLength_pm) / 2];
            for (int i= 0; i < glyphIndexArray_pm.Length; i++) 
            {
                glyphIndexArray_pm[i]= stream_pm.ReadUShort();
            }

            // mapping char code to glyphindex
            for (int i= 0; i < 256; i++) 
            {
                if (subHeaderKeys_pm[i] > 0 || i == 0) 
                {
                    UInt16 index_pm= subHeaderKeys_pm[i];
                    if (index_pm >= subHeaders_pm.Length) 
                    {
                        continue;
                    }
                    for (int j= 0; j < subHeaders_pm[index_pm].EntryCount; j++) 
                    {
                        int glyphPos_pm= subHeaders_pm[index_pm].GlyphOffset + j;
                        int mapPos_pm= (i << 8) | (subHeaders_pm[index_pm].FirstCode + j);
                        if (glyphPos_pm < 0 || glyphPos_pm >= glyphIndexArray_pm.Length
                            || mapPos_pm < 0 || mapPos_pm >= _map_pm.Length) 
                        {
                            continue;
                        }
                        UInt16 n_pm= glyphIndexArray_pm[glyphPos_pm];
                        if (n_pm != 0) 
                        {
                            n_pm+= (UInt16)subHeaders_pm[index_pm].IdDelta;
                            _map_pm[mapPos_pm]= n_pm;
                        }
                    }
                }
            }
        }

        private void LoadFormat4Map_pm(InputBuffer stream_pm)
        {
            // read ByteLength
            UInt16 byteLength_pm= stream_pm.ReadUShort();
            // read UnicodeVersion
            _unicodeVersion_pm= stream_pm.ReadUShort();
            // read SegCountX2
            _segCountX2_pm= Convert.ToInt32(stream_pm.ReadUShort() / 2);
            // init arrays
            _endCount_pm= new UInt16[_segCountX2_pm];
            _startCount_pm= new UInt16[_segCountX2_pm];
            _idDelta_pm= new UInt16[_segCountX2_pm];
            _idRangeOffset_pm= new UInt16[_segCountX2_pm];

            // skip searchRange, entrySelector, rangeShift
            stream_pm.Move(6);

            // read EndCount
            for (int i= 0; i < _segCountX2_pm; i++) 
            {
                _endCount_pm[i]= stream_pm.ReadUShort();
            }

            // skip reservedPad			
            stream_pm.Move(2);

            // read StartCount
            for (int i= 0; i < _segCountX2_pm; i++) 
            {
                _startCount_pm[i]= stream_pm.ReadUShort();
            }

            // read IdDelta
            for (int i= 0; i < _segCountX2_pm; i++) 
            {
                _idDelta_pm[i]= stream_pm.ReadUShort();
            }
			
            // read IdRangeOffset
            for (int i= 0; i < _segCountX2_pm; i++) 
            {
                _idRangeOffset_pm[i]= stream_pm.ReadUShort();
            }

            // read glyph Array
            Int32 baseValue= stream_pm.Position;
            for (int i= 0; i < _endCount_pm.Length; i++) 
            {
                for (Int32 j= _startCount_pm[i]; j <= _endCount_pm[i]; j++) 
                {
                    UInt16 n_pm= 0;
                    if (_idRangeOffset_pm[i] > 0 && j != 0xFFFF) 
                    {
                        Int32 offset_pm= ((_idRangeOffset_pm[i] / 2) + j - _startCount_pm[i] + i - (_idRangeOffset_pm.Length)) * 2;
                        stream_pm.Seek(baseValue);
                        stream_pm.Move(offset_pm);
                        n_pm= stream_pm.ReadUShort();
                        if (n_pm > 0) 
                        {
                            n_pm+= _idDelta_pm[i];
                            n_pm&= 0xFFFF;
                        }
                    } 
                    else 
                    {
                        n_pm= (UInt16)((j + _idDelta_pm[i]) & 0xFFFF);
                    }
                    _map_pm[j]= n_pm;
                }
            }
        }

        UInt16[] _idDelta_pm;
        UInt16[] _endCount_pm;
        UInt16[] _startCount_pm;
        UInt16[] _map_pm;
        UInt16[] _idRangeOffset_pm;
        Int32 _segCountX2_pm;
        UInt16 _unicodeVersion_pm;
        UInt16 _versionNumber_pm;
        UInt16 _platSpecId_pm;
        UInt16 _format_pm;
        Int32 _startPosition_pm;
        Encoding _encoding_pm;
    }
}
