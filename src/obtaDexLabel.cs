/*
 * Label control: a fixed text drawn in the control's bounds with its font, colours, alignment,
 * rotation and wrapping. Setters of the text format and colour properties send the change notices
 * that mainPageField.OnLabelFieldChanged listens to.
 */
using System.ComponentModel;
using System.Drawing;

namespace DataReports
{
    /// <summary>
    /// Keeps the label's text and format settings in private fields. The font, colour, alignment,
    /// wrap and direction setters all log the old and new value and then raise a notice, in that
    /// order.
    /// </summary>
    [ToolboxItemFilter("DataReports", ToolboxItemFilterType.Require)]
    public class obtaDexLabel : obtaDexControl
    {
        /// <summary>
        /// Starts empty rather than null, which matches the DefaultValue on Text.
        /// </summary>
        private string _text = string.Empty;
        /// <summary>
        /// new Font(name, size) gives regular style measured in points, which is exactly the case
        /// ShouldSerializeTextFont treats as unchanged.
        /// </summary>
        private Font _textFont = new Font("Arial", 10f);
        private Color _foreColor = Color.Black;
        /// <summary>
        /// Transparent by default, the one value ShouldSerializeBackColor leaves out.
        /// </summary>
        private Color _backColor = Color.Transparent;
        /// <summary>
        /// Each of these defaults equals the DefaultValue attribute on its property.
        /// </summary>
        private ContentAlignment _textAlign = ContentAlignment.TopLeft;
        private bool _wordWrap = true;
        private bool _rightToLeft = false;
        private Angle _angle = Angle.Angle0;

        public obtaDexLabel()
            : base()
        {
            // Tags the instance as a label; the name constructor chains here first, so it gets the
            // tag too.
            _Type = ControlType.Label;
        }

        public obtaDexLabel(string name)
            : this()
        {
            // Set after this() has run, so the type tag is already in place.
            _Name = name;
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the text shown by the label")]
        [DefaultValue("")]
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the font of the text")]
        public Font TextFont
        {
            get { return _textFont; }
            set
            {
                // Font has no == overload, so this compares references. Assigning a new Font with
                // the same name and size still counts as a change and sends a notice.
                if (_textFont != value)
                {
                    // Must run before the field is overwritten, because it takes the current
                    // _textFont as the old value.
                    PropertyChangedEvent.SetValue(Properties.TextFont, PropertyChangeType.TextFormat, _textFont, value);
                    _textFont = value;
                    // Raised after the assignment, so anything it reaches reads the new font.
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        /// <summary>
        /// Saved only when it differs from the Arial 10 default.
        /// </summary>
        public bool ShouldSerializeTextFont()
        {
            // Returns false only when all four parts match. For example, Arial 10 Bold differs
            // only in Style and is saved, while Arial 10 regular in points is skipped.
            return !(_textFont.Name == "Arial" && _textFont.Size == 10f && _textFont.Style == FontStyle.Regular && _textFont.Unit == GraphicsUnit.Point);
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the color of the text")]
        public Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                // Color equality compares names and known-colour state as well as ARGB. So
                // Color.FromArgb(0, 0, 0) differs from Color.Black here and in
                // ShouldSerializeForeColor.
                if (_foreColor != value)
                {
                    // Colour changes log as PropertyChangeType.Color, while font, alignment, wrap
                    // and direction log as TextFormat.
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
                // Enum values compare by value, so assigning the alignment already held sends no
                // notice.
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
                // Like the other setters here, this follows a fixed order: compare, log old and
                // new, store, notify.
                if (_wordWrap != value)
                {
                    PropertyChangedEvent.SetValue(Properties.WordWrap, PropertyChangeType.TextFormat, _wordWrap, value);
                    _wordWrap = value;
                    RaiseOnPropertyChanged(this);
                }
            }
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
    }
}
