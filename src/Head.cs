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
        private byte[] _version;
        private byte[] _fontRevision;
        private UInt32 _checkSumAdjustment;
        private UInt32 _magicNumber;
        private UInt16 _flags;
        private UInt16 _unitsPerEm;
        private byte[] _created;
        private byte[] _modified;
        private Int16 _xMin;
        private Int16 _yMin;
        private Int16 _xMax;
        private Int16 _yMax;
        private UInt16 _macStyle;
        private UInt16 _lowestRecPPEM;
        private Int16 _fontDirectionHint;
        private Int16 _indexToLocFormat;
        private Int16 _glyphDataFormat;
        #endregion

        #region Constructors
        internal Head(TTFFile ttffile) : base(ttffile)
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
            get { return _unitsPerEm; }
        }
        #endregion

        #region Overrides
        protected override void ReadTable(InputBuffer stream)
        {
            _version = stream.ReadBytes(4);
            _fontRevision = stream.ReadBytes(4);
            _checkSumAdjustment = stream.ReadULong();
            _magicNumber = stream.ReadULong();
            _flags = stream.ReadUShort();
            _unitsPerEm = stream.ReadUShort();
            _created = stream.ReadBytes(8);
            _modified = stream.ReadBytes(8);
            _xMin = stream.ReadShort();
            _yMin = stream.ReadShort();
            _xMax = stream.ReadShort();
            _yMax = stream.ReadShort();
            _macStyle = stream.ReadUShort();
            _lowestRecPPEM = stream.ReadUShort();
            _fontDirectionHint = stream.ReadShort();
            _indexToLocFormat = stream.ReadShort();
            _glyphDataFormat = stream.ReadShort();
        }
        #endregion
    }
}
