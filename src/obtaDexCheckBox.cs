/*
 * Check box control: a 12-pixel (0.125 inch) box, ticked when Checked, beside a caption Text.
 * CheckAlignment places the box (left, centre or right; top, middle or bottom) and aligns the
 * caption; CheckLayout and StringLayout are the box and caption rectangles that follow from
 * it, relative to the control's corner and in the control's units (pixels, or inches after
 * ConvertToInch). Checked comes from the bound data field while bound. Setters send the change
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
        private string _text = string.Empty;
        private bool _checked = false;
        private ContentAlignment _checkAlignment = ContentAlignment.MiddleLeft;
        private Font _textFont = new Font("Arial", 10f);
        private Color _foreColor = Color.Black;
        private Color _backColor = Color.Transparent;
        private bool _rightToLeft = false;
        private obtaDexField _field = null;

        public obtaDexCheckBox()
            : base()
        {
            _Type = ControlType.CheckBox;
        }

        public obtaDexCheckBox(string name)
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

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the caption beside the check box")]
        [DefaultValue("")]
        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    PropertyChangedEvent.SetValue(Properties.Text, PropertyChangeType.Check, _text, value);
                    _text = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        /// <summary>
        /// While bound, the field's current value as a bool (null and DBNull are false); otherwise
        /// the value set here.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Data"), Description("Indicates whether the box is ticked")]
        [DefaultValue(false)]
        public bool Checked
        {
            get
            {
                if (_field != null)
                {
                    object value = _field.Value;
                    return value != null && value != DBNull.Value && Convert.ToBoolean(value);
                }
                return _checked;
            }
            set { _checked = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates where the box is placed; the caption takes the same alignment")]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        public ContentAlignment CheckAlignment
        {
            get { return _checkAlignment; }
            set
            {
                if (_checkAlignment != value)
                {
                    PropertyChangedEvent.SetValue(Properties.TextAlign, PropertyChangeType.Check, _checkAlignment, value);
                    _checkAlignment = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the font of the caption")]
        public Font TextFont
        {
            get { return _textFont; }
            set { _textFont = value; }
        }

        /// <summary>
        /// Saved only when it differs from the Arial 10 default.
        /// </summary>
        public bool ShouldSerializeTextFont()
        {
            return !(_textFont.Name == "Arial" && _textFont.Size == 10f && _textFont.Style == FontStyle.Regular && _textFont.Unit == GraphicsUnit.Point);
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the color of the caption")]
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
        [Category("Appearance"), Description("Indicates whether the caption is written from right to left")]
        [DefaultValue(false)]
        public bool RightToLeft
        {
            get { return _rightToLeft; }
            set { _rightToLeft = value; }
        }

        /// <summary>
        /// The box: 12 pixels square, 2 pixels in from the top or bottom edge, or centred, as
        /// CheckAlignment says; at the left edge, the right edge or centred across.
        /// </summary>
        internal RectangleF CheckLayout
        {
            get
            {
                float px = isInch ? 1f / 96f : 1f;
                float box = 12f * px;
                float x, y;
                if (IsLeft) x = 0f;
                else if (IsRight) x = Width - box;
                else x = (Width - box) / 2f;

                if (IsTop) y = 2f * px;
                else if (IsBottom) y = Height - box - 2f * px;
                else y = (Height - box) / 2f;
                return new RectangleF(x, y, box, box);
            }
        }

        /// <summary>
        /// The caption: the full height beside the box with a 4-pixel gap, on the side away from
        /// it; the whole control when the box is centred across.
        /// </summary>
        internal RectangleF StringLayout
        {
            get
            {
                float px = isInch ? 1f / 96f : 1f;
                float used = 16f * px;
                if (IsLeft) return new RectangleF(used, 0f, Width - used, Height);
                if (IsRight) return new RectangleF(0f, 0f, Width - used, Height);
                return new RectangleF(0f, 0f, Width, Height);
            }
        }

        private bool IsLeft
        {
            get { return (_checkAlignment & (ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft)) != 0; }
        }

        private bool IsRight
        {
            get { return (_checkAlignment & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0; }
        }

        private bool IsTop
        {
            get { return (_checkAlignment & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0; }
        }

        private bool IsBottom
        {
            get { return (_checkAlignment & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0; }
        }
    }
}
