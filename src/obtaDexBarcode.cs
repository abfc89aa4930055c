/*
 * Barcode control: the symbol of CodeText (or of the bound column's value, through DataField) in
 * the chosen symbology, with optional caption and human-readable code text. Bar, text and margin
 * sizes are in Unit (millimetres by default), not in the layout's pixels; the bitmap is drawn at
 * DpiX x DpiY. Sizes, fonts, margins, colours and text settings default as in the barcode renderers
 * (DataReports.Barcodes.BarcodeGraphics). Each setter that a page field copies announces its change
 * with the Properties key and PropertyChangeType that mainPageField.OnBarcodeFieldChanged
 * dispatches on.
 */
using System.ComponentModel;
using System.Drawing;
using DataReports.Barcodes;

namespace DataReports
{
    public class obtaDexBarcode : obtaDexControl
    {
        private string _codeText_pm = string.Empty;
        private string _captionText_pm = string.Empty;
        private obtaDexField _field_pm;

        private Color _foreColor_pm = Color.Black;
        private Color _backColor_pm = Color.White;

        private bool _autoSize_pm = false;
        private BarCodeType _barcodeType_pm = BarCodeType.Code128;
        private Orientation _orientation_pm = Orientation.Angle0;
        private GraphicsUnit _unit_pm = GraphicsUnit.Millimeter;
        private float _dpiX_pm = 300f;
        private float _dpiY_pm = 300f;

        private float _barHeight_pm = 12f;
        private Code11CheckSum _code11CheckSumType_pm = Code11CheckSum.OneDigit;
        private bool _enableCheckSum_pm = true;
        private string _fnc1Substitute_pm = "#";
        private float _module_pm = 0.3f;
        private MSICheckSum _msiCheckSumType_pm = MSICheckSum.Mod10;
        private CodaBarStartStopPair _startStopPair_pm = CodaBarStartStopPair.AT;
        private float _wideNarrowRatio_pm = 3f;

        private TextAlignment _captionAlignment_pm = TextAlignment.Center;
        private Font _captionFont_pm = BarcodeGraphics.DefaultFont();
        private float _captionSpace_pm = 0.3f;
        private CaptionType _captionType_pm = CaptionType.None;

        private TextAlignment _codeTextAlignment_pm = TextAlignment.Center;
        private bool _codeTextAsSymbol_pm = false;
        private Font _codeTextFont_pm = BarcodeGraphics.DefaultFont();
        private float _codeTextSpace_pm = 0.3f;
        private bool _codeTextVisible_pm = false;

        private UPCSupplement _upcSupplement_pm = UPCSupplement.None;
        private string _upcSupplementText_pm = string.Empty;
        private float _supplementLeftPad_pm = 3f;

        private float _topMargin_pm = 4f;
        private float _bottomMargin_pm = 4f;
        private float _leftMargin_pm = 4f;
        private float _rightMargin_pm = 4f;

        public obtaDexBarcode()
            : base()
        {
            _Type = ControlType.Barcode;
        }

        public obtaDexBarcode(string name)
            : this()
        {
            _Name = name;
        }

        /// <summary>
        /// Records the change for the page fields and raises OnPropertyChanged, when the value
        /// differs.
        /// </summary>
        private void SetValue_pm<T>(ref T field_pm, T value_pm, Properties key_pm, PropertyChangeType type_pm)
        {
            if (!Equals(field_pm, value_pm))
            {
                PropertyChangedEvent.SetValue(key_pm, type_pm, field_pm, value_pm);
                field_pm = value_pm;
                RaiseOnPropertyChanged(this);
            }
        }

        #region Data
        /// <summary>
        /// The data encoded. While the control is bound (DataField) it is the bound field's value,
        /// and null when that value is null.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Data"), _Description_zm("CodeText")]
        [DefaultValue("")]
        public string CodeText
        {
            get
            {
                if (_field_pm != null)
                {
                    object value = _field_pm.Value;
                    return (value == null || value is System.DBNull) ? null : value.ToString();
                }
                return _codeText_pm;
            }
            set { _codeText_pm = value; }
        }

        /// <summary>
        /// The report field bound through DataField; set while the report is generated.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public obtaDexField Field
        {
            get { return _field_pm; }
            set { _field_pm = value; }
        }
        #endregion

        #region Appearance
        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the color of the bars and texts")]
        public Color ForeColor
        {
            get { return _foreColor_pm; }
            set { SetValue_pm(ref _foreColor_pm, value, Properties.ForeColor, PropertyChangeType.Color); }
        }
        public bool ShouldSerializeForeColor() { return _foreColor_pm != Color.Black; }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the background color of the barcode")]
        public Color BackColor
        {
            get { return _backColor_pm; }
            set { SetValue_pm(ref _backColor_pm, value, Properties.BackColor, PropertyChangeType.Color); }
        }
        public bool ShouldSerializeBackColor() { return _backColor_pm != Color.White; }
        #endregion

        #region General
        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("General"), _Description_zm("AutoSize")]
        [DefaultValue(false)]
        public bool AutoSize
        {
            get { return _autoSize_pm; }
            set { SetValue_pm(ref _autoSize_pm, value, Properties.AutoSize, PropertyChangeType.BarBase); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("General"), _Description_zm("BarCodeType")]
        [DefaultValue(BarCodeType.Code128)]
        public BarCodeType BarcodeType
        {
            get { return _barcodeType_pm; }
            set { SetValue_pm(ref _barcodeType_pm, value, Properties.BarcodeType, PropertyChangeType.BarBase); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("General"), _Description_zm("Orientation")]
        [DefaultValue(Orientation.Angle0)]
        public Orientation Orientation
        {
            get { return _orientation_pm; }
            set { SetValue_pm(ref _orientation_pm, value, Properties.Orientation, PropertyChangeType.BarBase); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("General"), _Description_zm("Unit")]
        [DefaultValue(GraphicsUnit.Millimeter)]
        public GraphicsUnit Unit
        {
            get { return _unit_pm; }
            set { SetValue_pm(ref _unit_pm, value, Properties.Unit, PropertyChangeType.BarBase); }
        }

        /// <summary>
        /// Horizontal resolution of the barcode bitmap, in dots per inch.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("General"), Description("Indicates the horizontal resolution of the barcode image")]
        [DefaultValue(300f)]
        public float DpiX
        {
            get { return _dpiX_pm; }
            set { SetValue_pm(ref _dpiX_pm, value, Properties.DpiX, PropertyChangeType.BarBase); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("General"), Description("Indicates the vertical resolution of the barcode image")]
        [DefaultValue(300f)]
        public float DpiY
        {
            get { return _dpiY_pm; }
            set { SetValue_pm(ref _dpiY_pm, value, Properties.DpiY, PropertyChangeType.BarBase); }
        }
        #endregion

        #region Bar
        /// <summary>
        /// mainPageField.SetBarChanged_pm reads a BarHeight change under the CaptionAlignment
        /// key of the Bar change type, so it is announced that way.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Bar"), _Description_zm("BarHeight")]
        [DefaultValue(12f)]
        public float BarHeight
        {
            get { return _barHeight_pm; }
            set { SetValue_pm(ref _barHeight_pm, value, Properties.CaptionAlignment, PropertyChangeType.Bar); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Bar"), _Description_zm("CheckSum")]
        [DefaultValue(Code11CheckSum.OneDigit)]
        public Code11CheckSum Code11CheckSumType
        {
            get { return _code11CheckSumType_pm; }
            set { SetValue_pm(ref _code11CheckSumType_pm, value, Properties.Code11CheckSumType, PropertyChangeType.Bar); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Bar"), _Description_zm("EnableCheckSum")]
        [DefaultValue(true)]
        public bool EnableCheckSum
        {
            get { return _enableCheckSum_pm; }
            set { SetValue_pm(ref _enableCheckSum_pm, value, Properties.EnableCheckSum, PropertyChangeType.Bar); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Bar"), _Description_zm("FNC1Substitute")]
        [DefaultValue("#")]
        public string FNC1Substitute
        {
            get { return _fnc1Substitute_pm; }
            set { SetValue_pm(ref _fnc1Substitute_pm, value, Properties.FNC1Substitute, PropertyChangeType.Bar); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Bar"), _Description_zm("Module")]
        [DefaultValue(0.3f)]
        public float Module
        {
            get { return _module_pm; }
            set { SetValue_pm(ref _module_pm, value, Properties.Module, PropertyChangeType.Bar); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Bar"), _Description_zm("MSICheckSum")]
        [DefaultValue(MSICheckSum.Mod10)]
        public MSICheckSum MSICheckSumType
        {
            get { return _msiCheckSumType_pm; }
            set { SetValue_pm(ref _msiCheckSumType_pm, value, Properties.MSICheckSumType, PropertyChangeType.Bar); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Bar"), _Description_zm("CodaBarStartStopPair")]
        [DefaultValue(CodaBarStartStopPair.AT)]
        public CodaBarStartStopPair StartStopPair
        {
            get { return _startStopPair_pm; }
            set { SetValue_pm(ref _startStopPair_pm, value, Properties.StartStopPair, PropertyChangeType.Bar); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Bar"), _Description_zm("WideNarrowRatio")]
        [DefaultValue(3f)]
        public float WideNarrowRatio
        {
            get { return _wideNarrowRatio_pm; }
            set { SetValue_pm(ref _wideNarrowRatio_pm, value, Properties.WideNarrowRatio, PropertyChangeType.Bar); }
        }
        #endregion

        #region Caption
        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Caption"), _Description_zm("CaptionText")]
        [DefaultValue("")]
        public string CaptionText
        {
            get { return _captionText_pm; }
            set { _captionText_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Caption"), _Description_zm("CaptionAlignment")]
        [DefaultValue(TextAlignment.Center)]
        public TextAlignment CaptionAlignment
        {
            get { return _captionAlignment_pm; }
            set { SetValue_pm(ref _captionAlignment_pm, value, Properties.CaptionAlignment, PropertyChangeType.BarCap); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Caption"), _Description_zm("CaptionFont")]
        public Font CaptionFont
        {
            get { return _captionFont_pm; }
            set { SetValue_pm(ref _captionFont_pm, value, Properties.CaptionFont, PropertyChangeType.BarCap); }
        }
        public bool ShouldSerializeCaptionFont() { return !BarcodeGraphics.DefaultFont().Equals(_captionFont_pm); }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Caption"), _Description_zm("CaptionSpace")]
        [DefaultValue(0.3f)]
        public float CaptionSpace
        {
            get { return _captionSpace_pm; }
            set { SetValue_pm(ref _captionSpace_pm, value, Properties.CaptionSpace, PropertyChangeType.BarCap); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Caption"), _Description_zm("CaptionType")]
        [DefaultValue(CaptionType.None)]
        public CaptionType CaptionType
        {
            get { return _captionType_pm; }
            set { SetValue_pm(ref _captionType_pm, value, Properties.CaptionType, PropertyChangeType.BarCap); }
        }
        #endregion

        #region CodeText
        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("CodeText"), _Description_zm("CodeTextAlignment")]
        [DefaultValue(TextAlignment.Center)]
        public TextAlignment CodeTextAlignment
        {
            get { return _codeTextAlignment_pm; }
            set { SetValue_pm(ref _codeTextAlignment_pm, value, Properties.CodeTextAlignment, PropertyChangeType.BarText); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("CodeText"), _Description_zm("CodeTextAsSymbol")]
        [DefaultValue(false)]
        public bool CodeTextAsSymbol
        {
            get { return _codeTextAsSymbol_pm; }
            set { SetValue_pm(ref _codeTextAsSymbol_pm, value, Properties.CodeTextAsSymbol, PropertyChangeType.BarText); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("CodeText"), _Description_zm("CodeTextFont")]
        public Font CodeTextFont
        {
            get { return _codeTextFont_pm; }
            set { SetValue_pm(ref _codeTextFont_pm, value, Properties.CodeTextFont, PropertyChangeType.BarText); }
        }
        public bool ShouldSerializeCodeTextFont() { return !BarcodeGraphics.DefaultFont().Equals(_codeTextFont_pm); }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("CodeText"), _Description_zm("CodeTextSpace")]
        [DefaultValue(0.3f)]
        public float CodeTextSpace
        {
            get { return _codeTextSpace_pm; }
            set { SetValue_pm(ref _codeTextSpace_pm, value, Properties.CodeTextSpace, PropertyChangeType.BarText); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("CodeText"), _Description_zm("CodeTextVisible")]
        [DefaultValue(false)]
        public bool CodeTextVisible
        {
            get { return _codeTextVisible_pm; }
            set { SetValue_pm(ref _codeTextVisible_pm, value, Properties.CodeTextVisible, PropertyChangeType.BarText); }
        }
        #endregion

        #region UPC
        /// <summary>
        /// mainPageField.SetBarUPCChanged_pm reads an UPCSupplement change under the
        /// CodeTextAlignment key of the BarUPC change type, so it is announced that way.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("UPC"), _Description_zm("UPCSupplement")]
        [DefaultValue(UPCSupplement.None)]
        public UPCSupplement UPCSupplement
        {
            get { return _upcSupplement_pm; }
            set { SetValue_pm(ref _upcSupplement_pm, value, Properties.CodeTextAlignment, PropertyChangeType.BarUPC); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("UPC"), _Description_zm("UPCSupplementText")]
        [DefaultValue("")]
        public string UPCSupplementText
        {
            get { return _upcSupplementText_pm; }
            set { SetValue_pm(ref _upcSupplementText_pm, value, Properties.UPCText, PropertyChangeType.BarUPC); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("UPC"), _Description_zm("SupplementLeftPad")]
        [DefaultValue(3f)]
        public float SupplementLeftPad
        {
            get { return _supplementLeftPad_pm; }
            set { SetValue_pm(ref _supplementLeftPad_pm, value, Properties.UPCLeftPad, PropertyChangeType.BarUPC); }
        }
        #endregion

        #region Margin
        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Margin"), _Description_zm("TopMargin")]
        [DefaultValue(4f)]
        public float TopMargin
        {
            get { return _topMargin_pm; }
            set { SetValue_pm(ref _topMargin_pm, value, Properties.Top, PropertyChangeType.Margin); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Margin"), _Description_zm("BottomMargin")]
        [DefaultValue(4f)]
        public float BottomMargin
        {
            get { return _bottomMargin_pm; }
            set { SetValue_pm(ref _bottomMargin_pm, value, Properties.Bottom, PropertyChangeType.Margin); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Margin"), _Description_zm("LeftMargin")]
        [DefaultValue(4f)]
        public float LeftMargin
        {
            get { return _leftMargin_pm; }
            set { SetValue_pm(ref _leftMargin_pm, value, Properties.Left, PropertyChangeType.Margin); }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility.Visible)]
        [Category("Margin"), _Description_zm("RightMargin")]
        [DefaultValue(4f)]
        public float RightMargin
        {
            get { return _rightMargin_pm; }
            set { SetValue_pm(ref _rightMargin_pm, value, Properties.Right, PropertyChangeType.Margin); }
        }
        #endregion
    }
}
