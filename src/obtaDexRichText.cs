/*
 * Rich text control: shows RTF. With DataBound set, every "[!Name]" in the text is replaced on the
 * page by the current value of the report field Name (RichTextInfo/RichTextField); with DataField
 * set, the RTF itself comes from that column. CanGrow/CanShrink let the field's height follow the
 * measured text. Colour and bound changes made while the report runs are announced to the page
 * fields (mainPageField.OnRTFChanged).
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataReports
{
    public class obtaDexRichText : obtaDexControl
    {
        private string _rtf = string.Empty;
        private bool _dataBound = false;
        private bool _canGrow = true;
        private bool _canShrink = false;
        private bool _rightToLeft = false;
        private Color _foreColor = Color.Black;
        private Color _backColor = Color.White;
        private obtaDexField _field;

        public obtaDexRichText()
            : base()
        {
            _Type = ControlType.RichTextField;
        }

        public obtaDexRichText(string name)
            : this()
        {
            _Name = name;
        }

        /// <summary>
        /// The rich text. While the control is bound (DataField) and its field holds a value, that
        /// value is the text.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the rich text (RTF) shown by the control")]
        [DefaultValue("")]
        public string RTF
        {
            get
            {
                if (_field != null && _field.Value != null && !(_field.Value is System.DBNull))
                {
                    return _field.Value.ToString();
                }
                return _rtf;
            }
            set { _rtf = value; }
        }

        /// <summary>
        /// When true, "[!Name]" placeholders in the text are filled from the report fields.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Data"), Description("Indicates whether [!FieldName] placeholders are replaced by field values")]
        [DefaultValue(false)]
        public bool DataBound
        {
            get { return _dataBound; }
            set { _dataBound = value; }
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

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates whether the text is drawn right to left")]
        [DefaultValue(false)]
        public bool RightToLeft
        {
            get { return _rightToLeft; }
            set { _rightToLeft = value; }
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

        /// <summary>
        /// Saved only when it differs from the Black default.
        /// </summary>
        public bool ShouldSerializeForeColor()
        {
            return _foreColor != Color.Black;
        }

        /// <summary>
        /// The page fields hand it to a RichTextBox, which takes no transparent colour.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the background color of the control area")]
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

        /// <summary>
        /// Saved only when it differs from the White default.
        /// </summary>
        public bool ShouldSerializeBackColor()
        {
            return _backColor != Color.White;
        }

        /// <summary>
        /// The report field bound through DataField; set while the report is generated.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public obtaDexField Field
        {
            get { return _field; }
            set { _field = value; }
        }

        /// <summary>
        /// Searches the plain text of RTF for text and returns the index of its first character,
        /// or -1 when it does not occur.
        /// </summary>
        public int Find(string text, RichTextBoxFinds options)
        {
            using (RichTextBox box = RichTextField.GetRichTextBox())
            {
                box.Rtf = RTF;
                return box.Find(text, options);
            }
        }
    }
}
