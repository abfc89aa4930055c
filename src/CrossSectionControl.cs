using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Data.OleDb;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;

namespace DataReports
{
    /// <summary>
    /// Base for controls that span from a start section to an end section, located by two end
    /// points rather than a box.
    /// </summary>
    [ToolboxItemFilter("DataReports", ToolboxItemFilterType.Require)]
    public abstract class CrossSectionControl : obtaDexControl
    {
        #region Private Member Variables
        private Color _BackColor_pm;
        private Color _LineColor_pm;
        private LineStyle _LineStyle_pm;
        private float _LineWeight_pm;

        private Section _startSection_pm;
        private float _startPointX_pm;
        private float _startPointY_pm;

        private Section _endSection_pm;
        private float _endPointX_pm;
        private float _endPointY_pm;
        #endregion

        #region Constructors
        public CrossSectionControl()
            : base()
        {
            InitializeComponent_pm();
        }
        public CrossSectionControl(string name)
            : base()
        {
            _Name_zm = name;
            InitializeComponent_pm();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// These defaults must match the ShouldSerialize checks and the LineWeight DefaultValue, or
        /// defaults would be saved or dropped wrongly.
        /// </summary>
        private void InitializeComponent_pm()
        {
            _BackColor_pm = Color.Transparent;
            _LineColor_pm = Color.Black;
            _LineStyle_pm = LineStyle.Solid;
            _LineWeight_pm = 1;
        }
        #endregion

        #region Public Properties
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the background color of the control area")]
        public Color BackColor
        {
            get { return _BackColor_pm; }
            // Equal values return early, so no change record or notification is raised for a no-op
            // assignment.
            set
            {
                if (_BackColor_pm != value)
                {
                    // The old value is recorded before the field is overwritten, so the change
                    // entry holds both old and new.
                    PropertyChangedEvent.SetValue(Properties_zm.BackColor_zm, PropertyChangeType.Shape, _BackColor_pm, value);
                    _BackColor_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        /// <summary>
        /// Saved only when it differs from the Transparent default.
        /// </summary>
        public bool ShouldSerializeBackColor()
        {
            return _BackColor_pm != Color.Transparent ? true : false;
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the color used to paint the control border")]
        public Color LineColor
        {
            get { return _LineColor_pm; }
            set
            {
                if (_LineColor_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.LineColor_zm, PropertyChangeType.CrossSection, _LineColor_pm, value);
                    _LineColor_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        /// <summary>
        /// Saved only when it differs from the Black default.
        /// </summary>
        public bool ShouldSerializeLineColor()
        {
            return _LineColor_pm != Color.Black ? true : false;
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the pen style used to paint the control border")]
        public LineStyle LineStyle
        {
            get { return _LineStyle_pm; }
            set
            {
                if (_LineStyle_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.LineStyle_zm, PropertyChangeType.CrossSection, _LineStyle_pm, value);
                    _LineStyle_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        /// <summary>
        /// Saved only when it differs from the Solid default.
        /// </summary>
        public bool ShouldSerializeLineStyle()
        {
            return _LineStyle_pm != LineStyle.Solid ? true : false;
        }

        /// <summary>
        /// DefaultValue 1.0f plays the role of a ShouldSerialize method for this property.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the pen width of the line in pixels used to paint the control border")]
        [DefaultValue(1.0f)]
        public float LineWeight
        {
            get { return _LineWeight_pm; }
            set
            {
                if (_LineWeight_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.LineWeight_zm, PropertyChangeType.CrossSection, _LineWeight_pm, value);
                    _LineWeight_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        /// <summary>
        /// Sections are not written to the report file; only the end point coordinates are.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [Category("Layout"), Description("Indicates the Start Section of CrossSection Control.")]
        public Section StartSection
        {
            get { return _startSection_pm; }
            set { _startSection_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [Category("Layout"), Description("Indicates the End Section of CrossSection Control.")]
        public Section EndSection
        {
            get { return _endSection_pm; }
            set { _endSection_pm = value; }
        }

        /// <summary>
        /// Unlike the appearance setters, the point setters record no change and raise no
        /// notification.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [TypeConverter(typeof(TypeConverterReportUnit_zm))]
        [Category("Layout"), Description("Indicates the X-Axis of CrossSection Control's Start Point.")]
        public float StartPointX
        {
            get { return _startPointX_pm; }
            set { _startPointX_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [TypeConverter(typeof(TypeConverterReportUnit_zm))]
        [Category("Layout"), Description("Indicates the Y-Axis of CrossSection Control's Start Point.")]
        public float StartPointY
        {
            get { return _startPointY_pm; }
            set { _startPointY_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [TypeConverter(typeof(TypeConverterReportUnit_zm))]
        [Category("Layout"), Description("Indicates the X-Axis of CrossSection Control's End Point.")]
        public float EndPointX
        {
            get { return _endPointX_pm; }
            set { _endPointX_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [TypeConverter(typeof(TypeConverterReportUnit_zm))]
        [Category("Layout"), Description("Indicates the Y-Axis of CrossSection Control's End Point.")]
        public float EndPointY
        {
            get { return _endPointY_pm; }
            set { _endPointY_pm = value; }
        }

        [Browsable(false)]
        public override bool IsCrossSectionControl
        {
            get { return true; }
        }
        #endregion

        #region Overridable Properties
        /// <summary>
        /// Borders do not apply to this control: getters return fixed empty values and setters
        /// discard input.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Border Border
        {
            get { return null; }
            set { }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Color BorderTopColor
        {
            get { return Color.Transparent; }
            set { }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override BorderLineStyle BorderTopStyle
        {
            get { return BorderLineStyle.None; }
            set { }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Color BorderBottomColor
        {
            get { return Color.Transparent; }
            set { }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override BorderLineStyle BorderBottomStyle
        {
            get { return BorderLineStyle.None; }
            set { }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Color BorderLeftColor
        {
            get { return Color.Transparent; }
            set { }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override BorderLineStyle BorderLeftStyle
        {
            get { return BorderLineStyle.None; }
            set { }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Color BorderRightColor
        {
            get { return Color.Transparent; }
            set { }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override BorderLineStyle BorderRightStyle
        {
            get { return BorderLineStyle.None; }
            set { }
        }

        /// <summary>
        /// Always null, so this control is never bound to a data field.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override string DataField
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Top and Left follow the start point; assignments are ignored, so move the control
        /// through StartPointX and StartPointY.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override float Top
        {
            get { return _startPointY_pm; }
            set { }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override float Left
        {
            get { return _startPointX_pm; }
            set { }
        }
        #endregion

        #region Overridable methods
        /// <summary>
        /// Divides the stored points by 96, treating them as pixels at 96 per inch; for example 192
        /// becomes 2 inches. Calling it twice divides again.
        /// </summary>
        public override void ConvertToInch_zm()
        {
            base.ConvertToInch_zm();

            _startPointX_pm = _startPointX_pm / 96f;
            _startPointY_pm = _startPointY_pm / 96f;
            _endPointX_pm = _endPointX_pm / 96f;
            _endPointY_pm = _endPointY_pm / 96f;
        }

        /// <summary>
        /// Left empty, so this class draws nothing itself.
        /// </summary>
        public override void OnPaint_zm(object sender, PaintEventArgs e)
        {
        }
        #endregion
    }
}
