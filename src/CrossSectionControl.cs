/*
 * Abstract base for report controls drawn between a start point and an end point, each linked to a
 * Section. The four appearance setters compare against the stored value and, only on change, pass
 * the property, a change type and the old and new values to PropertyChangedEvent.SetValue, then
 * store the value and call RaiseOnPropertyChanged. The border, data-field and position members
 * inherited from obtaDexControl are overridden to fixed results with setters that discard input,
 * and Top and Left report the start point instead. ConvertToInch divides the base values and then
 * the four point coordinates by 96.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Data.OleDb;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;

namespace DataReports
{
    [ToolboxItemFilter("DataReports", ToolboxItemFilterType.Require)]
    public abstract class CrossSectionControl : obtaDexControl
    {
        #region Private Member Variables
        /// <summary>
        /// Appearance state. Its defaults come from InitializeComponent and must agree with the
        /// ShouldSerialize methods and the DefaultValue attribute below.
        /// </summary>
        private Color _BackColor;
        private Color _LineColor;
        private LineStyle _LineStyle;
        private float _LineWeight;

        /// <summary>
        /// Start and end points are plain fields; their setters neither record a change nor raise
        /// an event.
        /// </summary>
        private Section _startSection;
        private float _startPointX;
        private float _startPointY;

        private Section _endSection;
        private float _endPointX;
        private float _endPointY;
        #endregion

        #region Constructors
        /// <summary>
        /// No name is assigned here; only the defaults are applied.
        /// </summary>
        public CrossSectionControl()
            : base()
        {
            InitializeComponent();
        }
        /// <summary>
        /// _Name is an inherited field, set before the defaults are applied.
        /// </summary>
        public CrossSectionControl(string name)
            : base()
        {
            _Name = name;
            InitializeComponent();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// These defaults are the values the ShouldSerialize methods and DefaultValue(1.0f) treat
        /// as unchanged. If one is edited without the other, default values would be written out,
        /// or non-default values would be left out.
        /// </summary>
        private void InitializeComponent()
        {
            _BackColor = Color.Transparent;
            _LineColor = Color.Black;
            _LineStyle = LineStyle.Solid;
            _LineWeight = 1;
        }
        #endregion

        #region Public Properties
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the background color of the control area")]
        public Color BackColor
        {
            get { return _BackColor; }
            set
            {
                // Assigning the current value does nothing: no change is recorded and no event is
                // raised.
                if (_BackColor != value)
                {
                    // SetValue runs before the field is overwritten because it takes _BackColor as
                    // the old value; after the assignment, old and new would be the same.
                    PropertyChangedEvent.SetValue(Properties.BackColor, PropertyChangeType.Shape, _BackColor, value);
                    _BackColor = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        /// <summary>
        /// Serializers that follow the ShouldSerialize pattern call this and write BackColor only
        /// when it differs from Transparent.
        /// </summary>
        public bool ShouldSerializeBackColor()
        {
            return _BackColor != Color.Transparent ? true : false;
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the color used to paint the control border")]
        public Color LineColor
        {
            get { return _LineColor; }
            set
            {
                // Same guard-record-store-notify sequence as BackColor, tagged
                // PropertyChangeType.CrossSection.
                if (_LineColor != value)
                {
                    PropertyChangedEvent.SetValue(Properties.LineColor, PropertyChangeType.CrossSection, _LineColor, value);
                    _LineColor = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        /// <summary>
        /// True only when the line colour is not Black, the value set in InitializeComponent.
        /// </summary>
        public bool ShouldSerializeLineColor()
        {
            return _LineColor != Color.Black ? true : false;
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the pen style used to paint the control border")]
        public LineStyle LineStyle
        {
            get { return _LineStyle; }
            set
            {
                if (_LineStyle != value)
                {
                    PropertyChangedEvent.SetValue(Properties.LineStyle, PropertyChangeType.CrossSection, _LineStyle, value);
                    _LineStyle = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        /// <summary>
        /// True only when the style is not Solid, the default from InitializeComponent.
        /// </summary>
        public bool ShouldSerializeLineStyle()
        {
            return _LineStyle != LineStyle.Solid ? true : false;
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the pen width of the line in pixels used to paint the control border")]
        [DefaultValue(1.0f)]
        public float LineWeight
        {
            get { return _LineWeight; }
            set
            {
                if (_LineWeight != value)
                {
                    PropertyChangedEvent.SetValue(Properties.LineWeight, PropertyChangeType.CrossSection, _LineWeight, value);
                    _LineWeight = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        /// <summary>
        /// Hidden from XML output. Assigning a section only stores the reference; it does not move
        /// or validate the points.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [Category("Layout"), Description("Indicates the Start Section of CrossSection Control.")]
        public Section StartSection
        {
            get { return _startSection; }
            set { _startSection = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [Category("Layout"), Description("Indicates the End Section of CrossSection Control.")]
        public Section EndSection
        {
            get { return _endSection; }
            set { _endSection = value; }
        }

        /// <summary>
        /// Coordinates are stored as raw floats; TypeConverterReportUnit only affects how they are
        /// shown and edited. Before ConvertToInch they are treated as 96-per-inch units, so 192
        /// becomes 2 inches.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [TypeConverter(typeof(TypeConverterReportUnit))]
        [Category("Layout"), Description("Indicates the X-Axis of CrossSection Control's Start Point.")]
        public float StartPointX
        {
            get { return _startPointX; }
            set { _startPointX = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [TypeConverter(typeof(TypeConverterReportUnit))]
        [Category("Layout"), Description("Indicates the Y-Axis of CrossSection Control's Start Point.")]
        public float StartPointY
        {
            get { return _startPointY; }
            set { _startPointY = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [TypeConverter(typeof(TypeConverterReportUnit))]
        [Category("Layout"), Description("Indicates the X-Axis of CrossSection Control's End Point.")]
        public float EndPointX
        {
            get { return _endPointX; }
            set { _endPointX = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [TypeConverter(typeof(TypeConverterReportUnit))]
        [Category("Layout"), Description("Indicates the Y-Axis of CrossSection Control's End Point.")]
        public float EndPointY
        {
            get { return _endPointY; }
            set { _endPointY = value; }
        }

        /// <summary>
        /// Always true, so code holding an obtaDexControl can tell cross-section controls apart.
        /// </summary>
        [Browsable(false)]
        public override bool IsCrossSectionControl
        {
            get { return true; }
        }
        #endregion

        #region Overridable Properties
        /// <summary>
        /// Cross-section controls have no box border: the getter always returns null and the setter
        /// discards values, including ones read from XML.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Border Border
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Each border side reports Transparent or BorderLineStyle.None and ignores assignments, so
        /// border settings never apply to this control.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Color BorderTopColor
        {
            get { return Color.Transparent; }
            set { }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override BorderLineStyle BorderTopStyle
        {
            get { return BorderLineStyle.None; }
            set { }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Color BorderBottomColor
        {
            get { return Color.Transparent; }
            set { }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override BorderLineStyle BorderBottomStyle
        {
            get { return BorderLineStyle.None; }
            set { }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Color BorderLeftColor
        {
            get { return Color.Transparent; }
            set { }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override BorderLineStyle BorderLeftStyle
        {
            get { return BorderLineStyle.None; }
            set { }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Color BorderRightColor
        {
            get { return Color.Transparent; }
            set { }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override BorderLineStyle BorderRightStyle
        {
            get { return BorderLineStyle.None; }
            set { }
        }

        /// <summary>
        /// Always null, because these controls are not bound to a data field.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override string DataField
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Top mirrors the start point's Y and ignores writes; move the control through
        /// StartPointY. With StartPointY = 48, Top returns 48.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override float Top
        {
            get { return _startPointY; }
            set { }
        }

        /// <summary>
        /// Left mirrors StartPointX in the same way, with a setter that ignores writes.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override float Left
        {
            get { return _startPointX; }
            set { }
        }
        #endregion

        #region Overridable methods
        /// <summary>
        /// Each call divides again, so one call takes 96 to 1, and a second takes that 1 to about
        /// 0.0104.
        /// </summary>
        public override void ConvertToInch()
        {
            base.ConvertToInch();

            _startPointX = _startPointX / 96f;
            _startPointY = _startPointY / 96f;
            _endPointX = _endPointX / 96f;
            _endPointY = _endPointY / 96f;
        }

        /// <summary>
        /// Empty body with no base call, so this class paints nothing.
        /// </summary>
        public override void OnPaint(object sender, PaintEventArgs e)
        {
        }
        #endregion
    }
}
