/*
 * Shape control: a rectangle or an ellipse (Style) filling the control's bounds with BackColor and
 * outlined with LineColor, LineStyle and LineWeight. Setters send the change notices that
 * mainPageField.OnShapeFieldChanged listens to.
 */
using System.ComponentModel;
using System.Drawing;

namespace DataReports
{
    /// <summary>
    /// Listed only in toolboxes that carry the "DataReports" filter, because the filter type is
    /// Require.
    /// </summary>
    [ToolboxItemFilter("DataReports", ToolboxItemFilterType.Require)]
    public class obtaDexShape : obtaDexControl
    {
        /// <summary>
        /// These initial values must stay in step with the DefaultValue attributes and
        /// ShouldSerialize methods below, which decide what gets saved.
        /// </summary>
        private ShapeStyle _style = ShapeStyle.Rectangle;
        private Color _backColor = Color.Transparent;
        private Color _lineColor = Color.Black;
        private LineStyle _lineStyle = LineStyle.Solid;
        private float _lineWeight = 1f;

        /// <summary>
        /// Setting _Type marks the instance as a shape for the code that handles controls by type.
        /// </summary>
        public obtaDexShape()
            : base()
        {
            _Type = ControlType.Shape;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so _Type is set before the name is stored.
        /// </summary>
        public obtaDexShape(string name)
            : this()
        {
            _Name = name;
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the kind of shape drawn")]
        [DefaultValue(ShapeStyle.Rectangle)]
        public ShapeStyle Style
        {
            get { return _style; }
            set
            {
                // Assigning the value it already holds sends no notice, so repeated assignments
                // leave no empty change records.
                if (_style != value)
                {
                    // The old value is recorded before the field is overwritten, because it would
                    // be lost afterwards. The notice is raised only after the new value is stored,
                    // so listeners read the new value.
                    PropertyChangedEvent.SetValue(Properties.ShapeStyle, PropertyChangeType.Shape, _style, value);
                    _style = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the color that fills the shape")]
        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    PropertyChangedEvent.SetValue(Properties.BackColor, PropertyChangeType.Shape, _backColor, value);
                    _backColor = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }
        /// <summary>
        /// Color properties carry no DefaultValue here, so this method decides what is saved: a
        /// Transparent fill is left out.
        /// </summary>
        public bool ShouldSerializeBackColor() { return _backColor != Color.Transparent; }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the color of the shape's outline")]
        public Color LineColor
        {
            get { return _lineColor; }
            set
            {
                if (_lineColor != value)
                {
                    PropertyChangedEvent.SetValue(Properties.LineColor, PropertyChangeType.Shape, _lineColor, value);
                    _lineColor = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }
        /// <summary>
        /// A Black outline is the default and is not saved.
        /// </summary>
        public bool ShouldSerializeLineColor() { return _lineColor != Color.Black; }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the pen style of the shape's outline")]
        [DefaultValue(LineStyle.Solid)]
        public LineStyle LineStyle
        {
            get { return _lineStyle; }
            set
            {
                if (_lineStyle != value)
                {
                    PropertyChangedEvent.SetValue(Properties.LineStyle, PropertyChangeType.Shape, _lineStyle, value);
                    _lineStyle = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the pen width of the shape's outline")]
        [DefaultValue(1f)]
        public float LineWeight
        {
            get { return _lineWeight; }
            set
            {
                // Floats are compared exactly. Assigning 1f when the weight is 1f sends nothing,
                // while 1.0001f counts as a change.
                if (_lineWeight != value)
                {
                    // Zero or negative weights pass through unchecked and are stored as given.
                    PropertyChangedEvent.SetValue(Properties.LineWeight, PropertyChangeType.Shape, _lineWeight, value);
                    _lineWeight = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }
    }
}
