/*
 * Line control: a straight line from (X1, Y1) to (X2, Y2) in its section, drawn with LineColor,
 * LineStyle and LineWeight. The end points are pixels at 96 per inch, like the bounds, until
 * ConvertToInch_zm divides them once. Left, Top, Width and Height are the box around the two
 * points, so moving or sizing the line moves its end points. Setters send the change notices that
 * mainPageField.OnLineFieldChanged listens to.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace DataReports
{
    [ToolboxItemFilter("DataReports", ToolboxItemFilterType.Require)]
    public class obtaDexLine : obtaDexControl
    {
        private float _x1_pm = 0f;
        private float _y1_pm = 0f;
        private float _x2_pm = 100f;
        private float _y2_pm = 0f;
        private Color _lineColor_pm = Color.Black;
        private LineStyle _lineStyle_pm = LineStyle.Solid;
        private float _lineWeight_pm = 1f;

        public obtaDexLine()
            : base()
        {
            _Type_zm = ControlType.Line;
        }

        public obtaDexLine(string name)
            : this()
        {
            _Name_zm = name;
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [TypeConverter(typeof(TypeConverterReportUnit_zm))]
        [Category("Layout"), Description("Indicates the X coordinate of the line's start point")]
        [DefaultValue(0f)]
        public float X1
        {
            get { return _x1_pm; }
            set
            {
                if (_x1_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.X1_zm, PropertyChangeType.LineBase, _x1_pm, value);
                    _x1_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [TypeConverter(typeof(TypeConverterReportUnit_zm))]
        [Category("Layout"), Description("Indicates the Y coordinate of the line's start point")]
        [DefaultValue(0f)]
        public float Y1
        {
            get { return _y1_pm; }
            set
            {
                if (_y1_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.Y1_zm, PropertyChangeType.LineBase, _y1_pm, value);
                    _y1_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [TypeConverter(typeof(TypeConverterReportUnit_zm))]
        [Category("Layout"), Description("Indicates the X coordinate of the line's end point")]
        [DefaultValue(100f)]
        public float X2
        {
            get { return _x2_pm; }
            set
            {
                if (_x2_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.X2_zm, PropertyChangeType.LineBase, _x2_pm, value);
                    _x2_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [TypeConverter(typeof(TypeConverterReportUnit_zm))]
        [Category("Layout"), Description("Indicates the Y coordinate of the line's end point")]
        [DefaultValue(0f)]
        public float Y2
        {
            get { return _y2_pm; }
            set
            {
                if (_y2_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.Y2_zm, PropertyChangeType.LineBase, _y2_pm, value);
                    _y2_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the color of the line")]
        public Color LineColor
        {
            get { return _lineColor_pm; }
            set
            {
                if (_lineColor_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.LineColor_zm, PropertyChangeType.Line, _lineColor_pm, value);
                    _lineColor_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }
        public bool ShouldSerializeLineColor() { return _lineColor_pm != Color.Black; }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the pen style of the line")]
        [DefaultValue(LineStyle.Solid)]
        public LineStyle LineStyle
        {
            get { return _lineStyle_pm; }
            set
            {
                if (_lineStyle_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.LineStyle_zm, PropertyChangeType.Line, _lineStyle_pm, value);
                    _lineStyle_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the pen width of the line")]
        [DefaultValue(1f)]
        public float LineWeight
        {
            get { return _lineWeight_pm; }
            set
            {
                if (_lineWeight_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.LineWeight_zm, PropertyChangeType.Line, _lineWeight_pm, value);
                    _lineWeight_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        /// <summary>
        /// The leftmost end point; assigning moves both end points sideways.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override float Left
        {
            get { return Math.Min(_x1_pm, _x2_pm); }
            set
            {
                float d = value - Left;
                X1 = _x1_pm + d;
                X2 = _x2_pm + d;
            }
        }

        /// <summary>
        /// The topmost end point; assigning moves both end points up or down.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override float Top
        {
            get { return Math.Min(_y1_pm, _y2_pm); }
            set
            {
                float d = value - Top;
                Y1 = _y1_pm + d;
                Y2 = _y2_pm + d;
            }
        }

        /// <summary>
        /// The horizontal distance between the end points; assigning moves the rightmost one.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override float Width
        {
            get { return Math.Abs(_x2_pm - _x1_pm); }
            set
            {
                if (_x2_pm >= _x1_pm) X2 = _x1_pm + value;
                else X1 = _x2_pm + value;
            }
        }

        /// <summary>
        /// The vertical distance between the end points; assigning moves the lower one.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Hidden_zm)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override float Height
        {
            get { return Math.Abs(_y2_pm - _y1_pm); }
            set
            {
                if (_y2_pm >= _y1_pm) Y2 = _y1_pm + value;
                else Y1 = _y2_pm + value;
            }
        }

        /// <summary>
        /// Turns the end points from pixels into inches once, then lets the base do the same for
        /// its own values.
        /// </summary>
        public override void ConvertToInch_zm()
        {
            if (!isInch)
            {
                _x1_pm /= 96f;
                _y1_pm /= 96f;
                _x2_pm /= 96f;
                _y2_pm /= 96f;
            }
            base.ConvertToInch_zm();
        }
    }
}
