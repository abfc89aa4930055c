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
        private string _rtf_pm = string.Empty;
        private bool _dataBound_pm = false;
        private bool _canGrow_pm = true;
        private bool _canShrink_pm = false;
        private bool _rightToLeft_pm = false;
        private Color _foreColor_pm = Color.Black;
        private Color _backColor_pm = Color.White;
        private obtaDexField _field_pm;

        public obtaDexRichText()
            : base()
        {
            _Type_zm = ControlType.RichTextField;
        }

        public obtaDexRichText(string name)
            : this()
        {
            _Name_zm = name;
        }

        /// <summary>
        /// The rich text. While the control is bound (DataField) and its field holds a value, that
        /// value is the text.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the rich text (RTF) shown by the control")]
        [DefaultValue("")]
        public string RTF
        {
            get
            {
                if (_field_pm != null && _field_pm.Value != null && !(_field_pm.Value is System.DBNull))
                {
                    return _field_pm.Value.ToString();
                }
                return _rtf_pm;
            }
            set { _rtf_pm = value; }
        }

        /// <summary>
        /// When true, "[!Name]" placeholders in the text are filled from the report fields.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Data"), Description("Indicates whether [!FieldName] placeholders are replaced by field values")]
        [DefaultValue(false)]
        public bool DataBound
        {
            get { return _dataBound_pm; }
            set { _dataBound_pm = value; }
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

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates whether the text is drawn right to left")]
        [DefaultValue(false)]
        public bool RightToLeft
        {
            get { return _rightToLeft_pm; }
            set { _rightToLeft_pm = value; }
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

        /// <summary>
        /// Saved only when it differs from the Black default.
        /// </summary>
        public bool ShouldSerializeForeColor()
        {
            return _foreColor_pm != Color.Black;
        }

        /// <summary>
        /// The page fields hand it to a RichTextBox, which takes no transparent colour.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the background color of the control area")]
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

        /// <summary>
        /// Saved only when it differs from the White default.
        /// </summary>
        public bool ShouldSerializeBackColor()
        {
            return _backColor_pm != Color.White;
        }

        /// <summary>
        /// The report field bound through DataField; set while the report is generated.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public obtaDexField Field
        {
            get { return _field_pm; }
            set { _field_pm = value; }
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
