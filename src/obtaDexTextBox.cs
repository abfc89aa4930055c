/*
 * Text box control: shows the value of a bound data field (DataField), or a value set by a summary
 * or a handler, formatted with OutputFormat. CanGrow/CanShrink let the generated field change
 * height to fit its text. Setters of the text, colour and format properties send the change notices
 * that mainPageField.OnTextBoxFieldChanged listens to.
 */
using System.ComponentModel;
using System.Drawing;

namespace DataReports
{
    [ToolboxItemFilter("DataReports", ToolboxItemFilterType.Require)]
    public class obtaDexTextBox : obtaDexControl
    {
        private Font _textFont = new Font("Arial", 10f);
        private Color _foreColor = Color.Black;
        private Color _backColor = Color.Transparent;
        private ContentAlignment _textAlign = ContentAlignment.TopLeft;
        private bool _wordWrap = true;
        private bool _multiLine = false;
        private bool _rightToLeft = false;
        private Angle _angle = Angle.Angle0;
        private string _outputFormat = null;
        private bool _canGrow = true;
        private bool _canShrink = false;
        private AggregateType _summaryFunc = AggregateType.None;
        private SummaryRunning _summaryRunning = SummaryRunning.None;
        private bool _ignoreNullValue = false;
        private object _value = null;
        private obtaDexField _field = null;

        public obtaDexTextBox()
            : base()
        {
            _Type = ControlType.TextBox;
        }

        public obtaDexTextBox(string name)
            : this()
        {
            _Name = name;
        }

        /// <summary>
        /// The control's own copy of its bound data field, set while the report is generated.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public obtaDexField Field
        {
            get { return _field; }
            set { _field = value; }
        }

        /// <summary>
        /// The value shown: the bound field's current value while bound, otherwise the last value
        /// assigned (a summary result or a handler's value). Assigning to a bound text box writes
        /// the field too.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public object Value
        {
            get { return (_field != null) ? _field.Value : _value; }
            set
            {
                _value = value;
                if (_field != null)
                {
                    _field.Value = value;
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the font of the text")]
        public Font TextFont
        {
            get { return _textFont; }
            set
            {
                if (_textFont != value)
                {
                    PropertyChangedEvent.SetValue(Properties.TextFont, PropertyChangeType.TextFormat, _textFont, value);
                    _textFont = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        /// <summary>
        /// Saved only when it differs from the Arial 10 default.
        /// </summary>
        public bool ShouldSerializeTextFont()
        {
            return !(_textFont.Name == "Arial" && _textFont.Size == 10f && _textFont.Style == FontStyle.Regular && _textFont.Unit == GraphicsUnit.Point);
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the color of the text")]
        public Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                if (_foreColor != value)
                {
                    PropertyChangedEvent.SetValue(Properties.ForeColor, PropertyChangeType.Color, _foreColor, value);
                    _foreColor = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }
        public bool ShouldSerializeForeColor() { return _foreColor != Color.Black; }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the background color of the control")]
        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    PropertyChangedEvent.SetValue(Properties.BackColor, PropertyChangeType.Color, _backColor, value);
                    _backColor = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }
        public bool ShouldSerializeBackColor() { return _backColor != Color.Transparent; }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the alignment of the text in the control")]
        [DefaultValue(ContentAlignment.TopLeft)]
        public ContentAlignment TextAlign
        {
            get { return _textAlign; }
            set
            {
                if (_textAlign != value)
                {
                    PropertyChangedEvent.SetValue(Properties.TextAlign, PropertyChangeType.TextFormat, _textAlign, value);
                    _textAlign = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Behavior"), Description("Indicates whether the text wraps at the right edge of the control")]
        [DefaultValue(true)]
        public bool WordWrap
        {
            get { return _wordWrap; }
            set
            {
                if (_wordWrap != value)
                {
                    PropertyChangedEvent.SetValue(Properties.WordWrap, PropertyChangeType.TextFormat, _wordWrap, value);
                    _wordWrap = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        /// <summary>
        /// When set, a growing text box always measures its whole text to find its height.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Behavior"), Description("Indicates whether the text may take several lines")]
        [DefaultValue(false)]
        public bool MultiLine
        {
            get { return _multiLine; }
            set { _multiLine = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates whether the text is written from right to left")]
        [DefaultValue(false)]
        public bool RightToLeft
        {
            get { return _rightToLeft; }
            set
            {
                if (_rightToLeft != value)
                {
                    PropertyChangedEvent.SetValue(Properties.RightToLeft, PropertyChangeType.TextFormat, _rightToLeft, value);
                    _rightToLeft = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the rotation of the text")]
        [DefaultValue(Angle.Angle0)]
        public Angle Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        /// <summary>
        /// A .NET format string such as "N2" or "d"; null or empty shows the value unformatted.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Data"), Description("Indicates the format string used to show the value")]
        [Editor(typeof(UITypeEditorOutputFormat), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(null)]
        public string OutputFormat
        {
            get { return _outputFormat; }
            set
            {
                if (_outputFormat != value)
                {
                    PropertyChangedEvent.SetValue(Properties.OutputFormat, PropertyChangeType.TextFormat, _outputFormat, value);
                    _outputFormat = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Behavior"), Description("Indicates whether the control grows to fit its text")]
        [DefaultValue(true)]
        public bool CanGrow
        {
            get { return _canGrow; }
            set { _canGrow = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Behavior"), Description("Indicates whether the control shrinks to fit its text")]
        [DefaultValue(false)]
        public bool CanShrink
        {
            get { return _canShrink; }
            set { _canShrink = value; }
        }

        /// <summary>
        /// The aggregate a group or report footer text box shows over the bound field's values.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Summary"), Description("Indicates the aggregate function of a summary text box")]
        [DefaultValue(AggregateType.None)]
        public AggregateType SummaryFunc
        {
            get { return _summaryFunc; }
            set { _summaryFunc = value; }
        }

        /// <summary>
        /// Group or All makes a detail text box show a running Sum or Count, restarted at each
        /// group or carried over the whole report.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Summary"), Description("Indicates whether and over what range the summary runs")]
        [DefaultValue(SummaryRunning.None)]
        public SummaryRunning SummaryRunning
        {
            get { return _summaryRunning; }
            set { _summaryRunning = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Summary"), Description("Indicates whether a running count skips null values")]
        [DefaultValue(false)]
        public bool IgnoreNullValue
        {
            get { return _ignoreNullValue; }
            set { _ignoreNullValue = value; }
        }
    }
}
