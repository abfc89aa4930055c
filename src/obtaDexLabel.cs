/*
 * Label control: a fixed text drawn in the control's bounds with its font, colours, alignment,
 * rotation and wrapping. Setters of the text format and colour properties send the change notices
 * that mainPageField.OnLabelFieldChanged listens to.
 */
using System.ComponentModel;
using System.Drawing;

namespace DataReports
{
    [ToolboxItemFilter("DataReports", ToolboxItemFilterType.Require)]
    public class obtaDexLabel : obtaDexControl
    {
        private string _text_pm = string.Empty;
        private Font _textFont_pm = new Font("Arial", 10f);
        private Color _foreColor_pm = Color.Black;
        private Color _backColor_pm = Color.Transparent;
        private ContentAlignment _textAlign_pm = ContentAlignment.TopLeft;
        private bool _wordWrap_pm = true;
        private bool _rightToLeft_pm = false;
        private Angle _angle_pm = Angle.Angle0;

        public obtaDexLabel()
            : base()
        {
            _Type_zm = ControlType.Label;
        }

        public obtaDexLabel(string name)
            : this()
        {
            _Name_zm = name;
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the text shown by the label")]
        [DefaultValue("")]
        public string Text
        {
            get { return _text_pm; }
            set { _text_pm = value; }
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
    }
}
