/*
 * Reads the horizontal header table of a TrueType font as a fixed 36-byte record and exposes its
 * ascender, descender and horizontal metric count. ComplexFont turns the ascender and descender
 * into scaled ascent and descent.
 */
namespace DataReports
{
    using System;

    internal class HHea: Table
    {
        private UInt16 _advanceWidthMax; 	
        private Int16 _ascender; 		
        private Int16 _caretSlopeRise; 	
        private Int16 _caretSlopeRun; 		
        private Int16 _descender; 		
        private Int16 _lineGap; 			
        private Int16 _metricDataFormat; 	
        private Int16 _minLeftSideBearing; 
        private Int16 _minRightSideBearing; 
        private UInt16 _numberOfHMetrics; 	
        private byte[] _reserved; 			
        private byte[] _version; 			
        private Int16 _xMaxExtent; 		

        internal HHea(TTFFile ttffile): base(ttffile)
        {
        }
        
        internal Int16 Ascender
        {
            get {return _ascender;}
        }

        internal Int16 Descender
        {
            get {return _descender;}
        }

        internal override int Length
        {
            // Reports the fixed record size rather than a length measured from the stream.
            get {return SizeOf;}
        }

        internal int NumberOfHMetrics
        {
            get {return _numberOfHMetrics;}
        }

        internal static Int32 SizeOf
        {
            get {return 36;}
        }

        protected internal override string ID
        {
            get {return "hhea";}
        }

        protected override void ReadTable(InputBuffer stream)
        {
            // Fields must be read in this order, as they lie in the table: 4 version bytes and
            // nine 2-byte values, then 10 reserved bytes and two more 2-byte values, which
            // together make up the 36 bytes of SizeOf.
            _version= stream.ReadBytes(4);
            _ascender= stream.ReadShort();
            _descender= stream.ReadShort();
            _lineGap= stream.ReadShort();
            _advanceWidthMax= stream.ReadUShort();
            _minLeftSideBearing= stream.ReadShort();
            _minRightSideBearing= stream.ReadShort();
            _xMaxExtent= stream.ReadShort();
            _caretSlopeRise= stream.ReadShort();
            _caretSlopeRun= stream.ReadShort();
            // These bytes are read only to move the stream on to metricDataFormat.
            _reserved= stream.ReadBytes(10);
            _metricDataFormat= stream.ReadShort();
            _numberOfHMetrics= stream.ReadUShort();
        }

    }
}
