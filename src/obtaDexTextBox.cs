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
        private Font _textFont_pm = new Font("Arial", 10f);
        private Color _foreColor_pm = Color.Black;
        private Color _backColor_pm = Color.Transparent;
        private ContentAlignment _textAlign_pm = ContentAlignment.TopLeft;
        private bool _wordWrap_pm = true;
        private bool _multiLine_pm = false;
        private bool _rightToLeft_pm = false;
        private Angle _angle_pm = Angle.Angle0;
        private string _outputFormat_pm = null;
        private bool _canGrow_pm = true;
        private bool _canShrink_pm = false;
        private AggregateType _summaryFunc_pm = AggregateType.None;
        private SummaryRunning _summaryRunning_pm = SummaryRunning.None;
        private bool _ignoreNullValue_pm = false;
        private object _value_pm = null;
        private obtaDexField _field_pm = null;

        public obtaDexTextBox()
            : base()
        {
            _Type_zm = ControlType.TextBox;
        }

        public obtaDexTextBox(string name)
            : this()
        {
            _Name_zm = name;
        }

        /// <summary>
        /// The control's own copy of its bound data field, set while the report is generated.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public obtaDexField Field
        {
            get { return _field_pm; }
            set { _field_pm = value; }
        }

        /// <summary>
        /// The value shown: the bound field's current value while bound, otherwise the last value
        /// assigned (a summary result or a handler's value). Assigning to a bound text box writes
        /// the field too.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public object Value
        {
            get { return (_field_pm != null) ? _field_pm.Value : _value_pm; }
            set
            {
                _value_pm = value;
                if (_field_pm != null)
                {
                    _field_pm.Value = value;
                }
            }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the font of the text")]
        public Font TextFont
        {
            get { return _textFont_pm; }
            set
            {
                if (_textFont_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.TextFont_zm, PropertyChangeType.TextFormat, _textFont_pm, value);
                    _textFont_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        /// <summary>
        /// Saved only when it differs from the Arial 10 default.
        /// </summary>
        public bool ShouldSerializeTextFont()
        {
            return !(_textFont_pm.Name == "Arial" && _textFont_pm.Size == 10f && _textFont_pm.Style == FontStyle.Regular && _textFont_pm.Unit == GraphicsUnit.Point);
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the color of the text")]
        public Color ForeColor
        {
            get { return _foreColor_pm; }
            set
            {
                if (_foreColor_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.ForeColor_zm, PropertyChangeType.Color, _foreColor_pm, value);
                    _foreColor_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }
        public bool ShouldSerializeForeColor() { return _foreColor_pm != Color.Black; }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the background color of the control")]
        public Color BackColor
        {
            get { return _backColor_pm; }
            set
            {
                if (_backColor_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.BackColor_zm, PropertyChangeType.Color, _backColor_pm, value);
                    _backColor_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }
        public bool ShouldSerializeBackColor() { return _backColor_pm != Color.Transparent; }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the alignment of the text in the control")]
        [DefaultValue(ContentAlignment.TopLeft)]
        public ContentAlignment TextAlign
        {
            get { return _textAlign_pm; }
            set
            {
                if (_textAlign_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.TextAlign_zm, PropertyChangeType.TextFormat, _textAlign_pm, value);
                    _textAlign_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Behavior"), Description("Indicates whether the text wraps at the right edge of the control")]
        [DefaultValue(true)]
        public bool WordWrap
        {
            get { return _wordWrap_pm; }
            set
            {
                if (_wordWrap_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.WordWrap_zm, PropertyChangeType.TextFormat, _wordWrap_pm, value);
                    _wordWrap_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        /// <summary>
        /// When set, a growing text box always measures its whole text to find its height.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Behavior"), Description("Indicates whether the text may take several lines")]
        [DefaultValue(false)]
        public bool MultiLine
        {
            get { return _multiLine_pm; }
            set { _multiLine_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates whether the text is written from right to left")]
        [DefaultValue(false)]
        public bool RightToLeft
        {
            get { return _rightToLeft_pm; }
            set
            {
                if (_rightToLeft_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.RightToLeft_zm, PropertyChangeType.TextFormat, _rightToLeft_pm, value);
                    _rightToLeft_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the rotation of the text")]
        [DefaultValue(Angle.Angle0)]
        public Angle Angle
        {
            get { return _angle_pm; }
            set { _angle_pm = value; }
        }

        /// <summary>
        /// A .NET format string such as "N2" or "d"; null or empty shows the value unformatted.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Data"), Description("Indicates the format string used to show the value")]
        [Editor(typeof(UITypeEditorOutputFormat), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(null)]
        public string OutputFormat
        {
            get { return _outputFormat_pm; }
            set
            {
                if (_outputFormat_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.OutputFormat_zm, PropertyChangeType.TextFormat, _outputFormat_pm, value);
                    _outputFormat_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Behavior"), Description("Indicates whether the control grows to fit its text")]
        [DefaultValue(true)]
        public bool CanGrow
        {
            get { return _canGrow_pm; }
            set { _canGrow_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Behavior"), Description("Indicates whether the control shrinks to fit its text")]
        [DefaultValue(false)]
        public bool CanShrink
        {
            get { return _canShrink_pm; }
            set { _canShrink_pm = value; }
        }

        /// <summary>
        /// The aggregate a group or report footer text box shows over the bound field's values.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Summary"), Description("Indicates the aggregate function of a summary text box")]
        [DefaultValue(AggregateType.None)]
        public AggregateType SummaryFunc
        {
            get { return _summaryFunc_pm; }
            set { _summaryFunc_pm = value; }
        }

        /// <summary>
        /// Group or All makes a detail text box show a running Sum or Count, restarted at each
        /// group or carried over the whole report.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Summary"), Description("Indicates whether and over what range the summary runs")]
        [DefaultValue(SummaryRunning.None)]
        public SummaryRunning SummaryRunning
        {
            get { return _summaryRunning_pm; }
            set { _summaryRunning_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Summary"), Description("Indicates whether a running count skips null values")]
        [DefaultValue(false)]
        public bool IgnoreNullValue
        {
            get { return _ignoreNullValue_pm; }
            set { _ignoreNullValue_pm = value; }
        }
    }
}
