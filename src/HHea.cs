namespace DataReports
{
    using System;

    internal class HHea: Table
    {
        private UInt16 _advanceWidthMax_pm; 	
        private Int16 _ascender_pm; 		
        private Int16 _caretSlopeRise_pm; 	
        private Int16 _caretSlopeRun_pm; 		
        private Int16 _descender_pm; 		
        private Int16 _lineGap_pm; 			
        private Int16 _metricDataFormat_pm; 	
        private Int16 _minLeftSideBearing_pm; 
        private Int16 _minRightSideBearing_pm; 
        private UInt16 _numberOfHMetrics_pm; 	
        private byte[] _reserved_pm; 			
        private byte[] _version_pm; 			
        private Int16 _xMaxExtent_pm; 		

        internal HHea(TTFFile ttffile_pm): base(ttffile_pm)
        {
        }
        
        internal Int16 Ascender
        {
            get {return _ascender_pm;}
        }

        internal Int16 Descender
        {
            get {return _descender_pm;}
        }

        internal override int Length
        {
            get {return SizeOf;}
        }

        internal int NumberOfHMetrics
        {
            get {return _numberOfHMetrics_pm;}
        }

        internal static Int32 SizeOf
        {
            get {return 36;}
        }

        protected internal override string ID
        {
            get {return "hhea";}
        }

        protected override void ReadTable(InputBuffer stream_pm)
        {
            _version_pm= stream_pm.ReadBytes(4);
            _ascender_pm= stream_pm.ReadShort();
            _descender_pm= stream_pm.ReadShort();
            _lineGap_pm= stream_pm.ReadShort();
            _advanceWidthMax_pm= stream_pm.ReadUShort();
            _minLeftSideBearing_pm= stream_pm.ReadShort();
            _minRightSideBearing_pm= stream_pm.ReadShort();
            _xMaxExtent_pm= stream_pm.ReadShort();
            _caretSlopeRise_pm= stream_pm.ReadShort();
            _caretSlopeRun_pm= stream_pm.ReadShort();
            _reserved_pm= stream_pm.ReadBytes(10);
            _metricDataFormat_pm= stream_pm.ReadShort();
            _numberOfHMetrics_pm= stream_pm.ReadUShort();
        }

    }
}
