/*
 * Check box control: a 12-pixel (0.125 inch) box, ticked when Checked, beside a caption Text.
 * CheckAlignment places the box (left, centre or right; top, middle or bottom) and aligns the
 * caption; CheckLayout_zm and StringLayout_zm are the box and caption rectangles that follow from
 * it, relative to the control's corner and in the control's units (pixels, or inches after
 * ConvertToInch_zm). Checked comes from the bound data field while bound. Setters send the change
 * notices that mainPageField.OnCheckBoxFieldChanged listens to.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace DataReports
{
    [ToolboxItemFilter("DataReports", ToolboxItemFilterType.Require)]
    public class obtaDexCheckBox : obtaDexControl
    {
        private string _text_pm = string.Empty;
        private bool _checked_pm = false;
        private ContentAlignment _checkAlignment_pm = ContentAlignment.MiddleLeft;
        private Font _textFont_pm = new Font("Arial", 10f);
        private Color _foreColor_pm = Color.Black;
        private Color _backColor_pm = Color.Transparent;
        private bool _rightToLeft_pm = false;
        private obtaDexField _field_pm = null;

        public obtaDexCheckBox()
            : base()
        {
            _Type_zm = ControlType.CheckBox;
        }

        public obtaDexCheckBox(string name)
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

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the caption beside the check box")]
        [DefaultValue("")]
        public string Text
        {
            get { return _text_pm; }
            set
            {
                if (_text_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.Text_zm, PropertyChangeType.Check, _text_pm, value);
                    _text_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        /// <summary>
        /// While bound, the field's current value as a bool (null and DBNull are false); otherwise
        /// the value set here.
        /// </summary>
        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Data"), Description("Indicates whether the box is ticked")]
        [DefaultValue(false)]
        public bool Checked
        {
            get
            {
                if (_field_pm != null)
                {
                    object value = _field_pm.Value;
                    return value != null && value != DBNull.Value && Convert.ToBoolean(value);
                }
                return _checked_pm;
            }
            set { _checked_pm = value; }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates where the box is placed; the caption takes the same alignment")]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        public ContentAlignment CheckAlignment
        {
            get { return _checkAlignment_pm; }
            set
            {
                if (_checkAlignment_pm != value)
                {
                    PropertyChangedEvent.SetValue(Properties_zm.TextAlign_zm, PropertyChangeType.Check, _checkAlignment_pm, value);
                    _checkAlignment_pm = value;
                    RaiseOnPropertyChanged_zm(this);
                }
            }
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the font of the caption")]
        public Font TextFont
        {
            get { return _textFont_pm; }
            set { _textFont_pm = value; }
        }

        /// <summary>
        /// Saved only when it differs from the Arial 10 default.
        /// </summary>
        public bool ShouldSerializeTextFont()
        {
            return !(_textFont_pm.Name == "Arial" && _textFont_pm.Size == 10f && _textFont_pm.Style == FontStyle.Regular && _textFont_pm.Unit == GraphicsUnit.Point);
        }

        [XmlSerializeAttribute_zm(XmlSerializationVisibility_zm.Visible_zm)]
        [Category("Appearance"), Description("Indicates the color of the caption")]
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
        [Category("Appearance"), Description("Indicates whether the caption is written from right to left")]
        [DefaultValue(false)]
        public bool RightToLeft
        {
            get { return _rightToLeft_pm; }
            set { _rightToLeft_pm = value; }
        }

        /// <summary>
        /// The box: 12 pixels square, 2 pixels in from the top or bottom edge, or centred, as
        /// CheckAlignment says; at the left edge, the right edge or centred across.
        /// </summary>
        internal RectangleF CheckLayout_zm
        {
            get
            {
                float px = isInch ? 1f / 96f : 1f;
                float box = 12f * px;
                float x, y;
                if (IsLeft_pm) x = 0f;
                else if (IsRight_pm) x = Width - box;
                else x = (Width - box) / 2f;

                if (IsTop_pm) y = 2f * px;
                else if (IsBottom_pm) y = Height - box - 2f * px;
                else y = (Height - box) / 2f;
                return new RectangleF(x, y, box, box);
            }
        }

        /// <summary>
        /// The caption: the full height beside the box with a 4-pixel gap, on the side away from
        /// it; the whole control when the box is centred across.
        /// </summary>
        internal RectangleF StringLayout_zm
        {
            get
            {
                float px = isInch ? 1f / 96f : 1f;
                float used = 16f * px;
                if (IsLeft_pm) return new RectangleF(used, 0f, Width - used, Height);
                if (IsRight_pm) return new RectangleF(0f, 0f, Width - used, Height);
                return new RectangleF(0f, 0f, Width, Height);
            }
        }

        private bool IsLeft_pm
        {
            get { return (_checkAlignment_pm & (ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft)) != 0; }
        }

        private bool IsRight_pm
        {
            get { return (_checkAlignment_pm & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0; }
        }

        private bool IsTop_pm
        {
            get { return (_checkAlignment_pm & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0; }
        }

        private bool IsBottom_pm
        {
            get { return (_checkAlignment_pm & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0; }
        }
    }
}
