/*
 * Shape control: a rectangle or an ellipse (Style) filling the control's bounds with BackColor and
 * outlined with LineColor, LineStyle and LineWeight. Setters send the change notices that
 * mainPageField.OnShapeFieldChanged listens to.
 */
using System.ComponentModel;
using System.Drawing;

namespace DataReports
{
    [ToolboxItemFilter("DataReports", ToolboxItemFilterType.Require)]
    public class obtaDexShape : obtaDexControl
    {
        private ShapeStyle _style_pm = ShapeStyle.Rectangle;
        private Color _backColor_pm = Color.Transparent;
        private Color _lineColor_pm = Color.Black;
        private LineStyle _lineStyle_pm = LineStyle.Solid;
        private float _lineWeight_pm = 1f;

        public obtaDexShape()
            : base()
        {
            _Type_zm = ControlType.Shape;
        }

        public obtaDexShape(string name)
            : this()
        {
            _Name_zm = name;
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the kind of shape drawn")]
        [DefaultValue(ShapeStyle.Rectangle)]
        public ShapeStyle Style
        {
            get { return _style_pm; }
            set
            {
                if (_style_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.ShapeStyle_zm, PropertyChangeType.Shape, _style_pm, value);
                    _style_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the color that fills the shape")]
        public Color BackColor
        {
            get { return _backColor_pm; }
            set
            {
                if (_backColor_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.BackColor_zm, PropertyChangeType.Shape, _backColor_pm, value);
                    _backColor_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }
        public bool ShouldSerializeBackColor() { return _backColor_pm != Color.Transparent; }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the color of the shape's outline")]
        public Color LineColor
        {
            get { return _lineColor_pm; }
            set
            {
                if (_lineColor_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.LineColor_zm, PropertyChangeType.Shape, _lineColor_pm, value);
                    _lineColor_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }
        public bool ShouldSerializeLineColor() { return _lineColor_pm != Color.Black; }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the pen style of the shape's outline")]
        [DefaultValue(LineStyle.Solid)]
        public LineStyle LineStyle
        {
            get { return _lineStyle_pm; }
            set
            {
                if (_lineStyle_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.LineStyle_zm, PropertyChangeType.Shape, _lineStyle_pm, value);
                    _lineStyle_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the pen width of the shape's outline")]
        [DefaultValue(1f)]
        public float LineWeight
        {
            get { return _lineWeight_pm; }
            set
            {
                if (_lineWeight_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.LineWeight_zm, PropertyChangeType.Shape, _lineWeight_pm, value);
                    _lineWeight_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }
    }
}
