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
    /// <summary>
    /// Keeps every barcode setting in its own field, starting at the renderer's default. Most
    /// setters go through SetValue, so a page field can copy just the changed setting. CodeText,
    /// CaptionText and Field bypass it and raise nothing.
    /// </summary>
    public class obtaDexBarcode : obtaDexControl
    {
        private string _codeText = string.Empty;
        private string _captionText = string.Empty;
        /// <summary>
        /// When non-null, CodeText reads from this field's Value instead of _codeText.
        /// </summary>
        private obtaDexField _field;

        /// <summary>
        /// Defaults are black on white; the ShouldSerialize methods below persist a colour only
        /// when it differs from these.
        /// </summary>
        private Color _foreColor = Color.Black;
        private Color _backColor = Color.White;

        private bool _autoSize = false;
        private BarCodeType _barcodeType = BarCodeType.Code128;
        private Orientation _orientation = Orientation.Angle0;
        private GraphicsUnit _unit = GraphicsUnit.Millimeter;
        private float _dpiX = 300f;
        private float _dpiY = 300f;

        /// <summary>
        /// Fields hold the starting values and the DefaultValue attributes repeat them. Changing
        /// one without the other makes the property grid show an untouched value as changed and
        /// persist it.
        /// </summary>
        private float _barHeight = 12f;
        private Code11CheckSum _code11CheckSumType = Code11CheckSum.OneDigit;
        private bool _enableCheckSum = true;
        private string _fnc1Substitute = "#";
        private float _module = 0.3f;
        private MSICheckSum _msiCheckSumType = MSICheckSum.Mod10;
        private CodaBarStartStopPair _startStopPair = CodaBarStartStopPair.AT;
        private float _wideNarrowRatio = 3f;

        private TextAlignment _captionAlignment = TextAlignment.Center;
        /// <summary>
        /// Each control gets its own font instance from DefaultFont. ShouldSerializeCaptionFont
        /// compares it with a newly created default by value, not by reference.
        /// </summary>
        private Font _captionFont = BarcodeGraphics.DefaultFont();
        private float _captionSpace = 0.3f;
        private CaptionType _captionType = CaptionType.None;

        private TextAlignment _codeTextAlignment = TextAlignment.Center;
        private bool _codeTextAsSymbol = false;
        private Font _codeTextFont = BarcodeGraphics.DefaultFont();
        private float _codeTextSpace = 0.3f;
        private bool _codeTextVisible = false;

        private UPCSupplement _upcSupplement = UPCSupplement.None;
        private string _upcSupplementText = string.Empty;
        private float _supplementLeftPad = 3f;

        private float _topMargin = 4f;
        private float _bottomMargin = 4f;
        private float _leftMargin = 4f;
        private float _rightMargin = 4f;

        /// <summary>
        /// Sets the inherited control type to Barcode; the name-taking constructor chains here so
        /// both forms get it.
        /// </summary>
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
        private void SetValue<T>(ref T field, T value, Properties key, PropertyChangeType type)
        {
            // object.Equals handles null on either side and compares strings, colours and fonts by
            // value, so setting the current value again records nothing and raises no event.
            // Example: BarHeight = 12f on a new control returns here without a change.
            if (!Equals(field, value))
            {
                // The old value must be read here, before the assignment below overwrites it,
                // because the change record is given both the old and the new value.
                PropertyChangedEvent.SetValue(key, type, field, value);
                field = value;
                // Raised only after the field holds the new value, so a listener that reads the
                // property sees the change.
                RaiseOnPropertyChanged(this);
            }
        }

        #region Data
        /// <summary>
        /// The data encoded. While the control is bound (DataField) it is the bound field's value,
        /// and null when that value is null.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Data"), BarcodeDescription("CodeText")]
        [DefaultValue("")]
        public string CodeText
        {
            get
            {
                if (_field != null)
                {
                    object value = _field.Value;
                    // Example: a bound value of 42 yields "42". A null or DBNull value yields
                    // null, not an empty string, so callers of CodeText must allow null while
                    // bound.
                    return (value == null || value is System.DBNull) ? null : value.ToString();
                }
                // Unbound case: the stored text, which is an empty string on a new control.
                return _codeText;
            }
            // Stores without SetValue, so no change is recorded and OnPropertyChanged is not
            // raised. While bound, the stored text has no effect on the getter.
            set { _codeText = value; }
        }

        /// <summary>
        /// The report field bound through DataField; set while the report is generated.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public obtaDexField Field
        {
            get { return _field; }
            // Assigning null makes CodeText return the stored _codeText again.
            set { _field = value; }
        }
        #endregion

        #region Appearance
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the color of the bars and texts")]
        public Color ForeColor
        {
            get { return _foreColor; }
            // Goes through SetValue, so page fields get a Color-type change under ForeColor only
            // when the colour actually differs.
            set { SetValue(ref _foreColor, value, Properties.ForeColor, PropertyChangeType.Color); }
        }
        /// <summary>
        /// Colours carry no DefaultValue attribute, so this method tells the designer when to
        /// persist. Color equality also compares the known-colour identity, so black built from
        /// ARGB 255,0,0,0 differs from Color.Black and is persisted.
        /// </summary>
        public bool ShouldSerializeForeColor() { return _foreColor != Color.Black; }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the background color of the barcode")]
        public Color BackColor
        {
            get { return _backColor; }
            set { SetValue(ref _backColor, value, Properties.BackColor, PropertyChangeType.Color); }
        }
        /// <summary>
        /// Same rule as ShouldSerializeForeColor, checked against Color.White.
        /// </summary>
        public bool ShouldSerializeBackColor() { return _backColor != Color.White; }
        #endregion

        #region General
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("General"), BarcodeDescription("AutoSize")]
        [DefaultValue(false)]
        public bool AutoSize
        {
            get { return _autoSize; }
            // AutoSize, BarcodeType, Orientation, Unit, DpiX and DpiY all share the BarBase change
            // type. Each has its own Properties key, so the page field can tell them apart.
            set { SetValue(ref _autoSize, value, Properties.AutoSize, PropertyChangeType.BarBase); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("General"), BarcodeDescription("BarCodeType")]
        [DefaultValue(BarCodeType.Code128)]
        public BarCodeType BarcodeType
        {
            get { return _barcodeType; }
            set { SetValue(ref _barcodeType, value, Properties.BarcodeType, PropertyChangeType.BarBase); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("General"), BarcodeDescription("Orientation")]
        [DefaultValue(Orientation.Angle0)]
        public Orientation Orientation
        {
            get { return _orientation; }
            set { SetValue(ref _orientation, value, Properties.Orientation, PropertyChangeType.BarBase); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("General"), BarcodeDescription("Unit")]
        [DefaultValue(GraphicsUnit.Millimeter)]
        public GraphicsUnit Unit
        {
            get { return _unit; }
            // Changing Unit only stores the new unit; existing sizes keep their numbers. So
            // BarHeight 12 means 12 mm by default and 12 inches after switching to Inch.
            set { SetValue(ref _unit, value, Properties.Unit, PropertyChangeType.BarBase); }
        }

        /// <summary>
        /// Horizontal resolution of the barcode bitmap, in dots per inch.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("General"), Description("Indicates the horizontal resolution of the barcode image")]
        [DefaultValue(300f)]
        public float DpiX
        {
            get { return _dpiX; }
            // Example: at the default 300 dpi, a Module of 0.3 mm spans 0.3 / 25.4 × 300 ≈ 3.5
            // dots.
            set { SetValue(ref _dpiX, value, Properties.DpiX, PropertyChangeType.BarBase); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("General"), Description("Indicates the vertical resolution of the barcode image")]
        [DefaultValue(300f)]
        public float DpiY
        {
            get { return _dpiY; }
            // Kept separate from DpiX, so the horizontal and vertical resolutions can differ.
            set { SetValue(ref _dpiY, value, Properties.DpiY, PropertyChangeType.BarBase); }
        }
        #endregion

        #region Bar
        /// <summary>
        /// mainPageField.SetBarChanged reads a BarHeight change under the CaptionAlignment
        /// key of the Bar change type, so it is announced that way.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Bar"), BarcodeDescription("BarHeight")]
        [DefaultValue(12f)]
        public float BarHeight
        {
            get { return _barHeight; }
            // The key is shared with CaptionAlignment, which uses BarCap. Only the change type
            // tells the two apart, so both must stay in step with mainPageField.
            set { SetValue(ref _barHeight, value, Properties.CaptionAlignment, PropertyChangeType.Bar); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Bar"), BarcodeDescription("CheckSum")]
        [DefaultValue(Code11CheckSum.OneDigit)]
        public Code11CheckSum Code11CheckSumType
        {
            get { return _code11CheckSumType; }
            // Code11CheckSumType, EnableCheckSum, FNC1Substitute, Module, MSICheckSumType,
            // StartStopPair and WideNarrowRatio are announced with the Bar change type, each under
            // its own key.
            set { SetValue(ref _code11CheckSumType, value, Properties.Code11CheckSumType, PropertyChangeType.Bar); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Bar"), BarcodeDescription("EnableCheckSum")]
        [DefaultValue(true)]
        public bool EnableCheckSum
        {
            get { return _enableCheckSum; }
            set { SetValue(ref _enableCheckSum, value, Properties.EnableCheckSum, PropertyChangeType.Bar); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Bar"), BarcodeDescription("FNC1Substitute")]
        [DefaultValue("#")]
        public string FNC1Substitute
        {
            get { return _fnc1Substitute; }
            // Strings compare by content in SetValue, so assigning an equal string from another
            // source is not a change. Going from null to an empty string, or back, is a change.
            set { SetValue(ref _fnc1Substitute, value, Properties.FNC1Substitute, PropertyChangeType.Bar); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Bar"), BarcodeDescription("Module")]
        [DefaultValue(0.3f)]
        public float Module
        {
            get { return _module; }
            // Module is a size in Unit like BarHeight, so with the defaults it is 0.3 mm.
            set { SetValue(ref _module, value, Properties.Module, PropertyChangeType.Bar); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Bar"), BarcodeDescription("MSICheckSum")]
        [DefaultValue(MSICheckSum.Mod10)]
        public MSICheckSum MSICheckSumType
        {
            get { return _msiCheckSumType; }
            set { SetValue(ref _msiCheckSumType, value, Properties.MSICheckSumType, PropertyChangeType.Bar); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Bar"), BarcodeDescription("CodaBarStartStopPair")]
        [DefaultValue(CodaBarStartStopPair.AT)]
        public CodaBarStartStopPair StartStopPair
        {
            get { return _startStopPair; }
            set { SetValue(ref _startStopPair, value, Properties.StartStopPair, PropertyChangeType.Bar); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Bar"), BarcodeDescription("WideNarrowRatio")]
        [DefaultValue(3f)]
        public float WideNarrowRatio
        {
            get { return _wideNarrowRatio; }
            set { SetValue(ref _wideNarrowRatio, value, Properties.WideNarrowRatio, PropertyChangeType.Bar); }
        }
        #endregion

        #region Caption
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Caption"), BarcodeDescription("CaptionText")]
        [DefaultValue("")]
        public string CaptionText
        {
            get { return _captionText; }
            // Like CodeText, it is stored without SetValue, so a caption text change is not
            // announced.
            set { _captionText = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Caption"), BarcodeDescription("CaptionAlignment")]
        [DefaultValue(TextAlignment.Center)]
        public TextAlignment CaptionAlignment
        {
            get { return _captionAlignment; }
            // Shares its key with BarHeight; here the BarCap type marks the change as the caption
            // alignment.
            set { SetValue(ref _captionAlignment, value, Properties.CaptionAlignment, PropertyChangeType.BarCap); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Caption"), BarcodeDescription("CaptionFont")]
        public Font CaptionFont
        {
            get { return _captionFont; }
            // SetValue compares fonts by value, so assigning a new Font equal to the current one
            // counts as no change.
            set { SetValue(ref _captionFont, value, Properties.CaptionFont, PropertyChangeType.BarCap); }
        }
        /// <summary>
        /// Builds a fresh default font on each call just to compare with it; a font equal to the
        /// default is not persisted.
        /// </summary>
        public bool ShouldSerializeCaptionFont() { return !BarcodeGraphics.DefaultFont().Equals(_captionFont); }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Caption"), BarcodeDescription("CaptionSpace")]
        [DefaultValue(0.3f)]
        public float CaptionSpace
        {
            get { return _captionSpace; }
            // The caption settings set through SetValue all use the BarCap change type, each under
            // its own key.
            set { SetValue(ref _captionSpace, value, Properties.CaptionSpace, PropertyChangeType.BarCap); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Caption"), BarcodeDescription("CaptionType")]
        [DefaultValue(CaptionType.None)]
        public CaptionType CaptionType
        {
            get { return _captionType; }
            set { SetValue(ref _captionType, value, Properties.CaptionType, PropertyChangeType.BarCap); }
        }
        #endregion

        #region CodeText
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("CodeText"), BarcodeDescription("CodeTextAlignment")]
        [DefaultValue(TextAlignment.Center)]
        public TextAlignment CodeTextAlignment
        {
            get { return _codeTextAlignment; }
            // The CodeText display settings use the BarText change type, each under its own key.
            set { SetValue(ref _codeTextAlignment, value, Properties.CodeTextAlignment, PropertyChangeType.BarText); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("CodeText"), BarcodeDescription("CodeTextAsSymbol")]
        [DefaultValue(false)]
        public bool CodeTextAsSymbol
        {
            get { return _codeTextAsSymbol; }
            set { SetValue(ref _codeTextAsSymbol, value, Properties.CodeTextAsSymbol, PropertyChangeType.BarText); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("CodeText"), BarcodeDescription("CodeTextFont")]
        public Font CodeTextFont
        {
            get { return _codeTextFont; }
            set { SetValue(ref _codeTextFont, value, Properties.CodeTextFont, PropertyChangeType.BarText); }
        }
        /// <summary>
        /// Same persistence rule as ShouldSerializeCaptionFont.
        /// </summary>
        public bool ShouldSerializeCodeTextFont() { return !BarcodeGraphics.DefaultFont().Equals(_codeTextFont); }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("CodeText"), BarcodeDescription("CodeTextSpace")]
        [DefaultValue(0.3f)]
        public float CodeTextSpace
        {
            get { return _codeTextSpace; }
            set { SetValue(ref _codeTextSpace, value, Properties.CodeTextSpace, PropertyChangeType.BarText); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("CodeText"), BarcodeDescription("CodeTextVisible")]
        [DefaultValue(false)]
        public bool CodeTextVisible
        {
            get { return _codeTextVisible; }
            set { SetValue(ref _codeTextVisible, value, Properties.CodeTextVisible, PropertyChangeType.BarText); }
        }
        #endregion

        #region UPC
        /// <summary>
        /// mainPageField.SetBarUPCChanged reads an UPCSupplement change under the
        /// CodeTextAlignment key of the BarUPC change type, so it is announced that way.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("UPC"), BarcodeDescription("UPCSupplement")]
        [DefaultValue(UPCSupplement.None)]
        public UPCSupplement UPCSupplement
        {
            get { return _upcSupplement; }
            // Its key is also CodeTextAlignment's, and the BarUPC type is what separates the two.
            // BarHeight and CaptionAlignment are separated the same way, by Bar and BarCap.
            set { SetValue(ref _upcSupplement, value, Properties.CodeTextAlignment, PropertyChangeType.BarUPC); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("UPC"), BarcodeDescription("UPCSupplementText")]
        [DefaultValue("")]
        public string UPCSupplementText
        {
            get { return _upcSupplementText; }
            // The UPC text and padding are announced under the keys UPCText and UPCLeftPad, whose
            // names differ from the property names.
            set { SetValue(ref _upcSupplementText, value, Properties.UPCText, PropertyChangeType.BarUPC); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("UPC"), BarcodeDescription("SupplementLeftPad")]
        [DefaultValue(3f)]
        public float SupplementLeftPad
        {
            get { return _supplementLeftPad; }
            set { SetValue(ref _supplementLeftPad, value, Properties.UPCLeftPad, PropertyChangeType.BarUPC); }
        }
        #endregion

        #region Margin
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Margin"), BarcodeDescription("TopMargin")]
        [DefaultValue(4f)]
        public float TopMargin
        {
            get { return _topMargin; }
            // Margins are announced with the Margin change type under the plain side keys Top,
            // Bottom, Left and Right, not under keys named after the properties.
            set { SetValue(ref _topMargin, value, Properties.Top, PropertyChangeType.Margin); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Margin"), BarcodeDescription("BottomMargin")]
        [DefaultValue(4f)]
        public float BottomMargin
        {
            get { return _bottomMargin; }
            set { SetValue(ref _bottomMargin, value, Properties.Bottom, PropertyChangeType.Margin); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Margin"), BarcodeDescription("LeftMargin")]
        [DefaultValue(4f)]
        public float LeftMargin
        {
            get { return _leftMargin; }
            set { SetValue(ref _leftMargin, value, Properties.Left, PropertyChangeType.Margin); }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Margin"), BarcodeDescription("RightMargin")]
        [DefaultValue(4f)]
        public float RightMargin
        {
            get { return _rightMargin; }
            // With the defaults each margin is 4 in Unit, so 4 mm on every side.
            set { SetValue(ref _rightMargin, value, Properties.Right, PropertyChangeType.Margin); }
        }
        #endregion
    }
}
