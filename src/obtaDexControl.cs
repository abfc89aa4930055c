/*
 * Base of every report control. Positions and sizes are kept in pixels at 96 per inch while a
 * layout is designed; ConvertToInch_zm turns them into inches once, before the report is laid out.
 * Setters of the bound properties record a change notice (PropertyChangedEvent.SetValue) and raise
 * OnPropertyChanged, so a change made while the report runs reaches the generated page fields.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace DataReports
{
    [ToolboxItem(false)]
    public abstract class obtaDexControl : Component
    {
        protected string _Name_zm;
        protected ControlType _Type_zm;
        protected Border _Border_zm = new Border();
        protected bool isInch = false;
        internal List<Bookmark> bookmarks;
        internal event PropertyChanged OnPropertyChanged;

        private int _index_pm;
        private Section _parent_pm;
        private bool _visible_pm = true;
        private string _dataField_pm;
        private float _left_pm;
        private float _top_pm;
        private float _width_pm = 100f;
        private float _height_pm = 20f;

        protected internal void RaiseOnPropertyChanged_zm(object sender)
        {
            PropertyChangedEvent.Invoke(sender, OnPropertyChanged);
        }

        [Browsable(false)]
        public int Index
        {
            get { return _index_pm; }
            set { _index_pm = value; }
        }

        /// <summary>
        /// A control sited in a designer takes the site's name.
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            get { return (Site != null) ? Site.Name : _Name_zm; }
        }

        [Browsable(false)]
        public ControlType Type
        {
            get { return _Type_zm; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Parent
        {
            get { return _parent_pm; }
            set { _parent_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Behavior"), Description("Indicates whether the control is printed")]
        [DefaultValue(true)]
        public bool Visible
        {
            get { return _visible_pm; }
            set { _visible_pm = value; }
        }

        [Browsable(false)]
        public RectangleF Bounds
        {
            get { return new RectangleF(Left, Top, Width, Height); }
        }

        [Browsable(false)]
        public virtual bool IsCrossSectionControl
        {
            get { return false; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Border Border
        {
            get { return _Border_zm; }
            set { _Border_zm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Border"), Description("Indicates the color of the top border")]
        public virtual Color BorderTopColor
        {
            get { return _Border_zm.BorderTopColor; }
            set { _Border_zm.BorderTopColor = value; }
        }
        public bool ShouldSerializeBorderTopColor() { return BorderTopColor != Color.Black; }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Border"), Description("Indicates the line style of the top border")]
        [DefaultValue(BorderLineStyle.None)]
        public virtual BorderLineStyle BorderTopStyle
        {
            get { return _Border_zm.BorderTopStyle; }
            set { _Border_zm.BorderTopStyle = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Border"), Description("Indicates the color of the bottom border")]
        public virtual Color BorderBottomColor
        {
            get { return _Border_zm.BorderBottomColor; }
            set { _Border_zm.BorderBottomColor = value; }
        }
        public bool ShouldSerializeBorderBottomColor() { return BorderBottomColor != Color.Black; }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Border"), Description("Indicates the line style of the bottom border")]
        [DefaultValue(BorderLineStyle.None)]
        public virtual BorderLineStyle BorderBottomStyle
        {
            get { return _Border_zm.BorderBottomStyle; }
            set { _Border_zm.BorderBottomStyle = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Border"), Description("Indicates the color of the left border")]
        public virtual Color BorderLeftColor
        {
            get { return _Border_zm.BorderLeftColor; }
            set { _Border_zm.BorderLeftColor = value; }
        }
        public bool ShouldSerializeBorderLeftColor() { return BorderLeftColor != Color.Black; }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Border"), Description("Indicates the line style of the left border")]
        [DefaultValue(BorderLineStyle.None)]
        public virtual BorderLineStyle BorderLeftStyle
        {
            get { return _Border_zm.BorderLeftStyle; }
            set { _Border_zm.BorderLeftStyle = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Border"), Description("Indicates the color of the right border")]
        public virtual Color BorderRightColor
        {
            get { return _Border_zm.BorderRightColor; }
            set { _Border_zm.BorderRightColor = value; }
        }
        public bool ShouldSerializeBorderRightColor() { return BorderRightColor != Color.Black; }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Border"), Description("Indicates the line style of the right border")]
        [DefaultValue(BorderLineStyle.None)]
        public virtual BorderLineStyle BorderRightStyle
        {
            get { return _Border_zm.BorderRightStyle; }
            set { _Border_zm.BorderRightStyle = value; }
        }

        /// <summary>
        /// The name of the data column or field whose value the control shows.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Data"), Description("Indicates the data field bound to the control")]
        [Editor(typeof(UITypeEditorDataField_zm), typeof(UITypeEditor))]
        [DefaultValue(null)]
        public virtual string DataField
        {
            get { return _dataField_pm; }
            set { _dataField_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [TypeConverter(typeof(TypeConverterReportUnit_zm))]
        [Category("Layout"), Description("Indicates the top of the control")]
        public virtual float Top
        {
            get { return _top_pm; }
            set
            {
                if (_top_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.Top_zm, PropertyChangeType.Bound, _top_pm, value);
                    _top_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [TypeConverter(typeof(TypeConverterReportUnit_zm))]
        [Category("Layout"), Description("Indicates the left of the control")]
        public virtual float Left
        {
            get { return _left_pm; }
            set
            {
                if (_left_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.Left_zm, PropertyChangeType.Bound, _left_pm, value);
                    _left_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [TypeConverter(typeof(TypeConverterReportUnit_zm))]
        [Category("Layout"), Description("Indicates the width of the control")]
        public virtual float Width
        {
            get { return _width_pm; }
            set
            {
                if (_width_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.Width_zm, PropertyChangeType.Bound, _width_pm, value);
                    _width_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [TypeConverter(typeof(TypeConverterReportUnit_zm))]
        [Category("Layout"), Description("Indicates the height of the control")]
        public virtual float Height
        {
            get { return _height_pm; }
            set
            {
                if (_height_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.Height_zm, PropertyChangeType.Bound, _height_pm, value);
                    _height_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        /// <summary>
        /// Turns the pixel bounds into inches; a second call changes nothing.
        /// </summary>
        public virtual void ConvertToInch_zm()
        {
            if (!isInch)
            {
                _left_pm /= 96f;
                _top_pm /= 96f;
                _width_pm /= 96f;
                _height_pm /= 96f;
                isInch = true;
            }
        }

        /// <summary>
        /// Designer paint hook: the base has nothing of its own to draw; a control that draws its
        /// content at design time overrides it.
        /// </summary>
        public virtual void OnPaint_zm(object sender, PaintEventArgs e)
        {
        }
    }
}
