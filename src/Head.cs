/*
 * Head: the TrueType "head" table (font header). It holds the font's global
 * values; the metrics code uses UnitsPerEm to scale glyph widths, ascent and
 * descent from font units to 1000 units per em.
 */
namespace DataReports
{
    using System;

    internal class Head : Table
    {
        #region Variables
        private byte[] _version_pm;
        private byte[] _fontRevision_pm;
        private UInt32 _checkSumAdjustment_pm;
        private UInt32 _magicNumber_pm;
        private UInt16 _flags_pm;
        private UInt16 _unitsPerEm_pm;
        private byte[] _created_pm;
        private byte[] _modified_pm;
        private Int16 _xMin_pm;
        private Int16 _yMin_pm;
        private Int16 _xMax_pm;
        private Int16 _yMax_pm;
        private UInt16 _macStyle_pm;
        private UInt16 _lowestRecPPEM_pm;
        private Int16 _fontDirectionHint_pm;
        private Int16 _indexToLocFormat_pm;
        private Int16 _glyphDataFormat_pm;
        #endregion

        #region Constructors
        internal Head(TTFFile ttffile_pm) : base(ttffile_pm)
        {
        }
        #endregion

        #region Properties
        protected internal override string ID
        {
            get { return "head"; }
        }

        /// <summary>
        /// Font design units per em (e.g. 2048 or 1000); all other metrics are in these units.
        /// </summary>
        internal UInt16 UnitsPerEm
        {
            get { return _unitsPerEm_pm; }
        }
        #endregion

        #region Overrides
        protected override void ReadTable(InputBuffer stream_pm)
        {
            _version_pm = stream_pm.ReadBytes(4);
            _fontRevision_pm = stream_pm.ReadBytes(4);
            _checkSumAdjustment_pm = stream_pm.ReadULong();
            _magicNumber_pm = stream_pm.ReadULong();
            _flags_pm = stream_pm.ReadUShort();
            _unitsPerEm_pm = stream_pm.ReadUShort();
            _created_pm = stream_pm.ReadBytes(8);
            _modified_pm = stream_pm.ReadBytes(8);
            _xMin_pm = stream_pm.ReadShort();
            _yMin_pm = stream_pm.ReadShort();
            _xMax_pm = stream_pm.ReadShort();
            _yMax_pm = stream_pm.ReadShort();
            _macStyle_pm = stream_pm.ReadUShort();
            _lowestRecPPEM_pm = stream_pm.ReadUShort();
            _fontDirectionHint_pm = stream_pm.ReadShort();
            _indexToLocFormat_pm = stream_pm.ReadShort();
            _glyphDataFormat_pm = stream_pm.ReadShort();
        }
        #endregion
    }
}
