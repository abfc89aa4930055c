/*
 * Reads a font's cmap table into a 65536-entry array that maps each 16-bit character code to a
 * glyph index, then answers lookups through the indexer. ReadTable scans the encoding records for
 * the first one with platform 3 and specific ID 0, 1 or 3, seeks to its subtable and hands off to
 * ReadUnicodeTable, which sends formats 2 and 4 to their own loader. Each loader fills _map once.
 * The indexer then adjusts the requested code using _format and _platSpecId, and for format 2 the
 * Encoding the caller sets.
 */
namespace DataReports 
{
    using System;
    using System.Text;
    using System.Collections;
    
    internal class CMap: Table
    {
        internal CMap(TTFFile ttffile): base(ttffile)
        {
            // Sized for every 16-bit code so any UInt16 lookup is in range; entries the loaders
            // never write stay 0, the missing-glyph index.
            _map= new ushort[65536];
        }

        internal Int32 Count
        {
            // Always 65536, the size of the lookup array, not the number of codes the font maps.
            get {return _map.Length;}
        }

        internal Encoding Encoding
        {
            get {return _encoding;}
            set {_encoding= value;}
        }

        internal UInt16 Format
        {
            get {return _format;}
        }

        internal UInt16 this[UInt16 code]		// Retrieves the value of the specified Key
        {
            get 
            {
                // Stays 0 when the format is 2 but no Encoding was set, so such lookups return the
                // glyph stored for code 0.
                UInt16 actualCode= 0;
                // For a symbol cmap (_platSpecId 0) the code is moved into the 0xF000 range, so
                // 'A' (0x41) is looked up at 0xF041.
                if (_format == 4) 
                {
                    // As defined in the OpenType specification, the Unicode
                    // cmap is based on the Windows 3.1 format 4 cmap
                    actualCode= (_platSpecId == 0)?(UInt16)(code + 0xF000):code;	// index = platSpecId == 0 ? code + 0xF000 : code;
                } 
                else if (_format == 2 && _encoding != null) 
                {
                    // Format 2 maps multi-byte character codes; re-encode the
                    // unicode character into the font's code page to look up its glyph
                    byte[] encoded= Encoding.Convert(Encoding.Unicode, _encoding, Encoding.Unicode.GetBytes(new char[]{(char)code}));
                    // A two-byte result becomes one code with the lead byte high, e.g. bytes 0x82
                    // 0xA0 give 0x82A0; a single byte is used as it is.
                    actualCode= (encoded.Length > 1)?(UInt16)((encoded[0] << 8) + encoded[1]):encoded[0];
                }
				
                return _map[actualCode];
            }
        }

        internal override int Length
        {
            get 
            {
                // Sums a format 4 layout from the segment count: 14 bytes, 2 per segment for end
                // codes, 2 for the pad and 6 per segment for start codes, deltas and range
                // offsets. For a format 2 table _segCountX2 stays 0, so the result is a fixed 28.
                int contentLength= (14 + 2 * _segCountX2) + 2 + (6 * _segCountX2);
                for (int i= 0; i < _segCountX2; i++) 
                {
                    // Segments that read from the glyph array add 2 bytes per code in their range,
                    // e.g. start 0x20 and end 0x7E add 95 * 2 = 190 bytes.
                    if (_idRangeOffset[i] != 0) 						// character codes offset
                    {
                        contentLength+= (_endCount[i] - _startCount[i] + 1) * 2;
                    }
                }
				
                return (12 + contentLength);
            }
        }

        protected internal override string ID
        {
            get {return "cmap";}
        }

        protected override void ReadTable(InputBuffer stream)
        {
            // Subtable offsets in the encoding records count from the start of the cmap table, so
            // that position is kept for the seek below.
            Int32 startPos= stream.Position;
            _versionNumber= stream.ReadUShort();
            Int32 numEncodingTables= Convert.ToInt32(stream.ReadUShort());

            Int32 subTableOffset= -1;
            // Each encoding record holds a platform ID, a specific ID and a 4-byte offset. On a
            // match the loop reads the offset and stops, so the first matching record wins and
            // _platSpecId keeps its specific ID. Otherwise Move(4) skips the unread offset.
            for (int loopIndex= 0; loopIndex < numEncodingTables; loopIndex++) 
            {  // find Unicode CMap encoding table
                UInt16 platformId= stream.ReadUShort();
                _platSpecId= stream.ReadUShort();
                // look for a Windows unicode or symbol cmap
                if ((platformId == 3 && _platSpecId == 1)
                    || (platformId == 3 && _platSpecId == 0)
                    || (platformId == 3 && _platSpecId == 3)) 
                {
                    subTableOffset= Convert.ToInt32(stream.ReadULong());
                    break;	// exit loop on found table
                }
                stream.Move(4);
            }

            // If no record matched, the marker is still -1 and the font is rejected.
            if (subTableOffset == -1)
            {
                throw new Exception("Unicode CMap not found in font file");
            }

            stream.Seek(startPos);
            stream.Move(subTableOffset);		// set to start of cmap subtable
            // read the subtable
            ReadUnicodeTable(stream);
        }

        private void ReadUnicodeTable(InputBuffer stream)
        {
            // Kept so LoadFormat2Map can tell how much of byteLength it has already consumed.
            _startPosition= stream.Position;			
            _format= stream.ReadUShort();
            // Only formats 2 and 4 are accepted; any other format throws before _map is filled.
            if (_format == 2) 
            {
                LoadFormat2Map(stream);
            } 
            else if (_format == 4) 
            {
                LoadFormat4Map(stream);
            } 
            else 
            {
                throw new Exception("Invalid CMap format");
            }
        }


        private void LoadFormat2Map(InputBuffer stream)
        {
            UInt16 byteLength= stream.ReadUShort();
            _unicodeVersion= stream.ReadUShort();

            // read subHeaderKey: for each of 256 possible single byte char codes, it will have a index to the subHeader
            UInt16[] subHeaderKeys= new UInt16[256];
            // a list containing all different indices
            ArrayList indices= new ArrayList();
            for (int i= 0; i < subHeaderKeys.Length; i++) 
            {
                // The file stores byte offsets into the subheader array. Dividing by 8, the size
                // of one subheader, turns them into subheader indices, e.g. 16 becomes index 2.
                subHeaderKeys[i]= (UInt16)(stream.ReadUShort() / 8);
                // The number of distinct keys is taken as the number of subheaders that follow.
                if (! indices.Contains(subHeaderKeys[i])) 
                {
                    indices.Add(subHeaderKeys[i]);
                }
            }

            // read subHeaders: for each subHeader (max 256 + 1 ), get the first char code, last char code, delta and the offset of its corresponding glyphIndex array
            SubHeader[] subHeaders= new SubHeader[indices.Count];
            // Position just past the last subheader, where glyphIndexArray begins.
            Int32 headerLength= stream.Position + (indices.Count * 8);
            for (int i= 0; i < indices.Count; i++) 
            {
                UInt16 first= stream.ReadUShort();
                UInt16 count= stream.ReadUShort();
                Int16 delta= stream.ReadShort();
                Int32 pos= stream.Position;
                UInt16 offset= stream.ReadUShort();
                // The stored offset counts from this offset field itself. Subtracting the distance
                // from the field to the array start and halving gives an index into
                // glyphIndexArray. For subheader 0 the field sits 10 bytes before the array, so an
                // offset of 10 becomes index 0 and 14 becomes index 2.
                subHeaders[i]= new SubHeader(first, count, delta, (offset - (headerLength - pos)) / 2);
            }

            // read glyphIndexArray: contains glyph indices mapping to char code
            Int32 remainingLength= byteLength - (stream.Position - _startPosition);
            // What remains of the subtable's byteLength is read as glyph entries; a negative
            // remainder yields an empty array.
            UInt16[] glyphIndexArray= new UInt16[Math.Max(0, remainingLength) / 2];
            for (int i= 0; i < glyphIndexArray.Length; i++) 
            {
                glyphIndexArray[i]= stream.ReadUShort();
            }

            // mapping char code to glyphindex
            for (int i= 0; i < 256; i++) 
            {
                // When i is 0, subheader 0 maps the single-byte codes. Other high bytes with a
                // nonzero key map two-byte codes through their own subheader.
                if (subHeaderKeys[i] > 0 || i == 0) 
                {
                    UInt16 index= subHeaderKeys[i];
                    if (index >= subHeaders.Length) 
                    {
                        continue;
                    }
                    for (int j= 0; j < subHeaders[index].EntryCount; j++) 
                    {
                        int glyphPos= subHeaders[index].GlyphOffset + j;
                        // High byte i and low byte FirstCode + j form the code, e.g. i = 0x82,
                        // FirstCode 0x40 and j = 1 give 0x8241.
                        int mapPos= (i << 8) | (subHeaders[index].FirstCode + j);
                        // Entries that point outside the glyph array or the map are ignored.
                        if (glyphPos < 0 || glyphPos >= glyphIndexArray.Length
                            || mapPos < 0 || mapPos >= _map.Length) 
                        {
                            continue;
                        }
                        UInt16 n= glyphIndexArray[glyphPos];
                        // Glyph 0 stays 0. Other glyphs get IdDelta added with 16-bit wraparound,
                        // so a negative delta lowers the index.
                        if (n != 0) 
                        {
                            n+= (UInt16)subHeaders[index].IdDelta;
                            _map[mapPos]= n;
                        }
                    }
                }
            }
        }

        private void LoadFormat4Map(InputBuffer stream)
        {
            // read ByteLength
            UInt16 byteLength= stream.ReadUShort();
            // read UnicodeVersion
            _unicodeVersion= stream.ReadUShort();
            // read SegCountX2
            _segCountX2= Convert.ToInt32(stream.ReadUShort() / 2);
            // init arrays
            _endCount= new UInt16[_segCountX2];
            _startCount= new UInt16[_segCountX2];
            _idDelta= new UInt16[_segCountX2];
            _idRangeOffset= new UInt16[_segCountX2];

            // skip searchRange, entrySelector, rangeShift
            stream.Move(6);

            // read EndCount
            for (int i= 0; i < _segCountX2; i++) 
            {
                _endCount[i]= stream.ReadUShort();
            }

            // skip reservedPad			
            stream.Move(2);

            // read StartCount
            for (int i= 0; i < _segCountX2; i++) 
            {
                _startCount[i]= stream.ReadUShort();
            }

            // read IdDelta
            for (int i= 0; i < _segCountX2; i++) 
            {
                _idDelta[i]= stream.ReadUShort();
            }
			
            // read IdRangeOffset
            for (int i= 0; i < _segCountX2; i++) 
            {
                _idRangeOffset[i]= stream.ReadUShort();
            }

            // read glyph Array
            Int32 baseValue= stream.Position;
            for (int i= 0; i < _endCount.Length; i++) 
            {
                // j is an Int32, so a segment ending at 0xFFFF ends the loop instead of wrapping.
                for (Int32 j= _startCount[i]; j <= _endCount[i]; j++) 
                {
                    UInt16 n= 0;
                    // Code 0xFFFF always takes the delta branch, even in a segment that has a
                    // range offset.
                    if (_idRangeOffset[i] > 0 && j != 0xFFFF) 
                    {
                        // idRangeOffset counts from its own slot, which lies segCount - i words
                        // before baseValue, so that distance is subtracted. With 3 segments, i =
                        // 1, idRangeOffset 4, start 0x41 and j = 0x42, the result is (2 + 1 + 1 -
                        // 3) * 2 = 2 bytes into the glyph array.
                        Int32 offset= ((_idRangeOffset[i] / 2) + j - _startCount[i] + i - (_idRangeOffset.Length)) * 2;
                        stream.Seek(baseValue);
                        stream.Move(offset);
                        n= stream.ReadUShort();
                        // A zero entry stays 0; other entries get idDelta added modulo 65536.
                        if (n > 0) 
                        {
                            n+= _idDelta[i];
                            n&= 0xFFFF;
                        }
                    } 
                    else 
                    {
                        // The glyph is the code plus idDelta modulo 65536, e.g. j = 0x41 with
                        // idDelta 0xFFE3 gives 0x24.
                        n= (UInt16)((j + _idDelta[i]) & 0xFFFF);
                    }
                    _map[j]= n;
                }
            }
        }

        UInt16[] _idDelta;
        UInt16[] _endCount;
        UInt16[] _startCount;
        /// <summary>
        /// Glyph index for each character code, filled by one of the loaders and read by the
        /// indexer.
        /// </summary>
        UInt16[] _map;
        UInt16[] _idRangeOffset;
        Int32 _segCountX2;
        UInt16 _unicodeVersion;
        UInt16 _versionNumber;
        /// <summary>
        /// Specific ID of the record matched in ReadTable; 0 turns on the 0xF000 remapping in the
        /// indexer.
        /// </summary>
        UInt16 _platSpecId;
        UInt16 _format;
        Int32 _startPosition;
        /// <summary>
        /// Code page used by format 2 lookups; it is set from outside and never read from the font.
        /// </summary>
        Encoding _encoding;
    }
}
