/*
 * Line control: a straight line from (X1, Y1) to (X2, Y2) in its section, drawn with LineColor,
 * LineStyle and LineWeight. The end points are pixels at 96 per inch, like the bounds, until
 * ConvertToInch divides them once. Left, Top, Width and Height are the box around the two
 * points, so moving or sizing the line moves its end points. Setters send the change notices that
 * mainPageField.OnLineFieldChanged listens to.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace DataReports
{
    /// <summary>
    /// Stores only the two end points. The overridden Left, Top, Width and Height work out the
    /// bounding box from them on each read and turn assignments into end-point changes.
    /// </summary>
    [ToolboxItemFilter("DataReports", ToolboxItemFilterType.Require)]
    public class obtaDexLine : obtaDexControl
    {
        private float _x1 = 0f;
        private float _y1 = 0f;
        private float _x2 = 100f;
        private float _y2 = 0f;
        private Color _lineColor = Color.Black;
        private LineStyle _lineStyle = LineStyle.Solid;
        /// <summary>
        /// Pen width; the default of 1 equals the DefaultValue on LineWeight.
        /// </summary>
        private float _lineWeight = 1f;

        public obtaDexLine()
            : base()
        {
            _Type = ControlType.Line;
        }

        public obtaDexLine(string name)
            : this()
        {
            _Name = name;
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [TypeConverter(typeof(TypeConverterReportUnit))]
        [Category("Layout"), Description("Indicates the X coordinate of the line's start point")]
        [DefaultValue(0f)]
        public float X1
        {
            get { return _x1; }
            set
            {
                // Float comparison is exact, so even a tiny rounding difference counts as a change
                // and sends a notice.
                if (_x1 != value)
                {
                    // Coordinate changes log as PropertyChangeType.LineBase, kept apart from Line,
                    // which colour, style and weight use.
                    PropertyChangedEvent.SetValue(Properties.X1, PropertyChangeType.LineBase, _x1, value);
                    _x1 = value;
                    // Raised after the field is updated, so anything it reaches sees the new end
                    // point.
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [TypeConverter(typeof(TypeConverterReportUnit))]
        [Category("Layout"), Description("Indicates the Y coordinate of the line's start point")]
        [DefaultValue(0f)]
        public float Y1
        {
            get { return _y1; }
            set
            {
                if (_y1 != value)
                {
                    PropertyChangedEvent.SetValue(Properties.Y1, PropertyChangeType.LineBase, _y1, value);
                    _y1 = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [TypeConverter(typeof(TypeConverterReportUnit))]
        [Category("Layout"), Description("Indicates the X coordinate of the line's end point")]
        [DefaultValue(100f)]
        public float X2
        {
            get { return _x2; }
            set
            {
                if (_x2 != value)
                {
                    PropertyChangedEvent.SetValue(Properties.X2, PropertyChangeType.LineBase, _x2, value);
                    _x2 = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [TypeConverter(typeof(TypeConverterReportUnit))]
        [Category("Layout"), Description("Indicates the Y coordinate of the line's end point")]
        [DefaultValue(0f)]
        public float Y2
        {
            get { return _y2; }
            set
            {
                if (_y2 != value)
                {
                    PropertyChangedEvent.SetValue(Properties.Y2, PropertyChangeType.LineBase, _y2, value);
                    _y2 = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the color of the line")]
        public Color LineColor
        {
            get { return _lineColor; }
            set
            {
                if (_lineColor != value)
                {
                    PropertyChangedEvent.SetValue(Properties.LineColor, PropertyChangeType.Line, _lineColor, value);
                    _lineColor = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }
        /// <summary>
        /// Black by default; only a different colour is saved.
        /// </summary>
        public bool ShouldSerializeLineColor() { return _lineColor != Color.Black; }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the pen style of the line")]
        [DefaultValue(LineStyle.Solid)]
        public LineStyle LineStyle
        {
            get { return _lineStyle; }
            set
            {
                if (_lineStyle != value)
                {
                    PropertyChangedEvent.SetValue(Properties.LineStyle, PropertyChangeType.Line, _lineStyle, value);
                    _lineStyle = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the pen width of the line")]
        [DefaultValue(1f)]
        public float LineWeight
        {
            get { return _lineWeight; }
            set
            {
                if (_lineWeight != value)
                {
                    PropertyChangedEvent.SetValue(Properties.LineWeight, PropertyChangeType.Line, _lineWeight, value);
                    _lineWeight = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        /// <summary>
        /// The leftmost end point; assigning moves both end points sideways.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override float Left
        {
            // Left, Top, Width and Height are hidden from saving and from the property grid
            // because they are derived from the four saved end points. Left reads the smaller X,
            // so with X1 = 80 and X2 = 20 it is 20 whichever end is the start.
            get { return Math.Min(_x1, _x2); }
            set
            {
                // The offset is taken once, before either end moves, since moving X1 first could
                // change Left. For example, X1 = 10, X2 = 50 and value 30 give d = 20, so X1
                // becomes 30 and X2 becomes 70.
                float d = value - Left;
                // Goes through the X1 and X2 setters, so a move sends two notices, or none when d
                // is 0.
                X1 = _x1 + d;
                X2 = _x2 + d;
            }
        }

        /// <summary>
        /// The topmost end point; assigning moves both end points up or down.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override float Top
        {
            get { return Math.Min(_y1, _y2); }
            set
            {
                // Same approach for the vertical axis. With Y1 = 40, Y2 = 10 and value 0, d is -10
                // and the points become 30 and 0.
                float d = value - Top;
                Y1 = _y1 + d;
                Y2 = _y2 + d;
            }
        }

        /// <summary>
        /// The horizontal distance between the end points; assigning moves the rightmost one.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override float Width
        {
            // Abs keeps Width non-negative whichever end lies further right.
            get { return Math.Abs(_x2 - _x1); }
            set
            {
                // The left end stays fixed. X1 = 10, X2 = 50 and value 60 give X2 = 70; X1 = 50,
                // X2 = 10 and value 20 give X1 = 30. A negative value puts the moved end on the
                // other side, and Width then reads its absolute value.
                if (_x2 >= _x1) X2 = _x1 + value;
                else X1 = _x2 + value;
            }
        }

        /// <summary>
        /// The vertical distance between the end points; assigning moves the lower one.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override float Height
        {
            get { return Math.Abs(_y2 - _y1); }
            set
            {
                // Same rule vertically: the smaller Y stays and the other end becomes it plus
                // value. For example, Y1 = 5, Y2 = 25 and value 10 give Y2 = 15.
                if (_y2 >= _y1) Y2 = _y1 + value;
                else Y1 = _y2 + value;
            }
        }

        /// <summary>
        /// Turns the end points from pixels into inches once, then lets the base do the same for
        /// its own values.
        /// </summary>
        public override void ConvertToInch()
        {
            // Skipped when isInch is already true, so points in inches are not divided again; for
            // example, 192 px becomes 2 inches.
            if (!isInch)
            {
                // The fields are written directly, so no change notices are sent. Left, Top, Width
                // and Height read these fields and then report inches.
                _x1 /= 96f;
                _y1 /= 96f;
                _x2 /= 96f;
                _y2 /= 96f;
            }
            // Runs outside the check, whether or not the end points were just divided.
            base.ConvertToInch();
        }
    }
}
