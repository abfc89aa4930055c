/*
 * Base of every report control. Positions and sizes are kept in pixels at 96 per inch while a
 * layout is designed; ConvertToInch turns them into inches once, before the report is laid out.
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
        /// <summary>
        /// Set by derived constructors that take a name; Name returns it only while the component
        /// has no designer site.
        /// </summary>
        protected string _Name;
        /// <summary>
        /// Assigned in each derived constructor, as obtaDexCheckBox assigns ControlType.CheckBox;
        /// the base never sets it, and Type only reads it.
        /// </summary>
        protected ControlType _Type;
        /// <summary>
        /// The eight Border* properties read and write through this object, and the Border property
        /// itself is hidden from XML serialization, so the border is saved only through those eight
        /// values.
        /// </summary>
        protected Border _Border = new Border();
        /// <summary>
        /// False while bounds are in pixels, and set once by ConvertToInch. Derived layout code
        /// reads it to size one pixel as 1/96 in, as obtaDexCheckBox.CheckLayout does.
        /// </summary>
        protected bool isInch = false;
        internal List<Bookmark> bookmarks;
        /// <summary>
        /// Raised only through RaiseOnPropertyChanged, after a setter has recorded its change
        /// notice.
        /// </summary>
        internal event PropertyChanged OnPropertyChanged;

        private int _index;
        private Section _parent;
        private bool _visible = true;
        private string _dataField;
        private float _left;
        private float _top;
        /// <summary>
        /// Defaults are pixel values: a new control is 100 x 20 px, which ConvertToInch turns into
        /// about 1.042 x 0.208 in.
        /// </summary>
        private float _width = 100f;
        private float _height = 20f;

        /// <summary>
        /// Hands the sender and the current subscribers to PropertyChangedEvent.Invoke. Setters
        /// call it after PropertyChangedEvent.SetValue and after storing the new value, as
        /// obtaDexCheckBox.Text does.
        /// </summary>
        protected internal void RaiseOnPropertyChanged(object sender)
        {
            PropertyChangedEvent.Invoke(sender, OnPropertyChanged);
        }

        [Browsable(false)]
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// A control sited in a designer takes the site's name.
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            get { return (Site != null) ? Site.Name : _Name; }
        }

        [Browsable(false)]
        public ControlType Type
        {
            get { return _Type; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Behavior"), Description("Indicates whether the control is printed")]
        [DefaultValue(true)]
        public bool Visible
        {
            // Unlike Top or Left, this setter records no change notice and raises no event; Index,
            // Parent and DataField behave the same way.
            get { return _visible; }
            set { _visible = value; }
        }

        [Browsable(false)]
        public RectangleF Bounds
        {
            // Built from the virtual Left, Top, Width and Height on each call, so overrides apply.
            // The units are pixels or inches, depending on whether ConvertToInch has run.
            get { return new RectangleF(Left, Top, Width, Height); }
        }

        [Browsable(false)]
        public virtual bool IsCrossSectionControl
        {
            // Base answer for ordinary controls; a subclass that is a cross-section control
            // overrides it to return true.
            get { return false; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Border Border
        {
            get { return _Border; }
            // Replacing the object changes what all eight Border* properties read and write. They
            // dereference it directly, so it must stay non-null.
            set { _Border = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Border"), Description("Indicates the color of the top border")]
        public virtual Color BorderTopColor
        {
            get { return _Border.BorderTopColor; }
            set { _Border.BorderTopColor = value; }
        }
        /// <summary>
        /// Black is treated as the default colour, so a black top border is left out of the saved
        /// layout. The bottom, left and right colours follow the same rule.
        /// </summary>
        public bool ShouldSerializeBorderTopColor() { return BorderTopColor != Color.Black; }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Border"), Description("Indicates the line style of the top border")]
        [DefaultValue(BorderLineStyle.None)]
        public virtual BorderLineStyle BorderTopStyle
        {
            get { return _Border.BorderTopStyle; }
            set { _Border.BorderTopStyle = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Border"), Description("Indicates the color of the bottom border")]
        public virtual Color BorderBottomColor
        {
            get { return _Border.BorderBottomColor; }
            set { _Border.BorderBottomColor = value; }
        }
        public bool ShouldSerializeBorderBottomColor() { return BorderBottomColor != Color.Black; }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Border"), Description("Indicates the line style of the bottom border")]
        [DefaultValue(BorderLineStyle.None)]
        public virtual BorderLineStyle BorderBottomStyle
        {
            get { return _Border.BorderBottomStyle; }
            set { _Border.BorderBottomStyle = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Border"), Description("Indicates the color of the left border")]
        public virtual Color BorderLeftColor
        {
            get { return _Border.BorderLeftColor; }
            set { _Border.BorderLeftColor = value; }
        }
        public bool ShouldSerializeBorderLeftColor() { return BorderLeftColor != Color.Black; }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Border"), Description("Indicates the line style of the left border")]
        [DefaultValue(BorderLineStyle.None)]
        public virtual BorderLineStyle BorderLeftStyle
        {
            get { return _Border.BorderLeftStyle; }
            set { _Border.BorderLeftStyle = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Border"), Description("Indicates the color of the right border")]
        public virtual Color BorderRightColor
        {
            get { return _Border.BorderRightColor; }
            set { _Border.BorderRightColor = value; }
        }
        public bool ShouldSerializeBorderRightColor() { return BorderRightColor != Color.Black; }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Border"), Description("Indicates the line style of the right border")]
        [DefaultValue(BorderLineStyle.None)]
        public virtual BorderLineStyle BorderRightStyle
        {
            get { return _Border.BorderRightStyle; }
            set { _Border.BorderRightStyle = value; }
        }

        /// <summary>
        /// The name of the data column or field whose value the control shows.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Data"), Description("Indicates the data field bound to the control")]
        [Editor(typeof(UITypeEditorDataField), typeof(UITypeEditor))]
        [DefaultValue(null)]
        public virtual string DataField
        {
            get { return _dataField; }
            set { _dataField = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [TypeConverter(typeof(TypeConverterReportUnit))]
        [Category("Layout"), Description("Indicates the top of the control")]
        public virtual float Top
        {
            get { return _top; }
            set
            {
                // An equal value returns early, so no notice is recorded and no event fires.
                // Otherwise the notice is recorded with the old and new values before the field
                // changes, and listeners are told only after that. Left, Width and Height keep
                // this same order.
                if (_top != value)
                {
                    PropertyChangedEvent.SetValue(Properties.Top, PropertyChangeType.Bound, _top, value);
                    _top = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [TypeConverter(typeof(TypeConverterReportUnit))]
        [Category("Layout"), Description("Indicates the left of the control")]
        public virtual float Left
        {
            get { return _left; }
            set
            {
                if (_left != value)
                {
                    PropertyChangedEvent.SetValue(Properties.Left, PropertyChangeType.Bound, _left, value);
                    _left = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [TypeConverter(typeof(TypeConverterReportUnit))]
        [Category("Layout"), Description("Indicates the width of the control")]
        public virtual float Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    PropertyChangedEvent.SetValue(Properties.Width, PropertyChangeType.Bound, _width, value);
                    _width = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [TypeConverter(typeof(TypeConverterReportUnit))]
        [Category("Layout"), Description("Indicates the height of the control")]
        public virtual float Height
        {
            get { return _height; }
            set
            {
                if (_height != value)
                {
                    PropertyChangedEvent.SetValue(Properties.Height, PropertyChangeType.Bound, _height, value);
                    _height = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        /// <summary>
        /// Turns the pixel bounds into inches; a second call changes nothing.
        /// </summary>
        public virtual void ConvertToInch()
        {
            if (!isInch)
            {
                // Fields are written directly rather than through the setters, so no change notice
                // is recorded and OnPropertyChanged is not raised. For example, Left 48 px becomes
                // 0.5 in and Height 20 becomes about 0.208 in.
                _left /= 96f;
                _top /= 96f;
                _width /= 96f;
                _height /= 96f;
                // Set only after all four values are divided, so derived layouts such as
                // CheckLayout switch to inch units together with the bounds.
                isInch = true;
            }
        }

        /// <summary>
        /// Designer paint hook: the base has nothing of its own to draw; a control that draws its
        /// content at design time overrides it.
        /// </summary>
        public virtual void OnPaint(object sender, PaintEventArgs e)
        {
        }
    }
}
