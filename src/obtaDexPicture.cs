/*
 * Picture control: draws an image in its bounds over BackColor, placed by PictureAlignment and
 * sized by SizeMode (Clip, Stretch, Zoom). The image is the one set on the control, or, when the
 * control is bound to a column of image bytes, the picture of the current row; failing both it is
 * loaded from ImageFile when drawn. Setters of the back colour, alignment and size mode send the
 * change notices that mainPageField.OnPictureFieldChanged listens to.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace DataReports
{
    [ToolboxItemFilter("DataReports", ToolboxItemFilterType.Require)]
    public class obtaDexPicture : obtaDexControl
    {
        private Image _image = null;
        private string _imageFile = null;
        private PictureAlignment _pictureAlignment = PictureAlignment.TopLeft;
        private SizeMode _sizeMode = SizeMode.Clip;
        private Color _backColor = Color.Transparent;
        private obtaDexField _field = null;

        public obtaDexPicture()
            : base()
        {
            _Type = ControlType.Picture;
        }

        public obtaDexPicture(string name)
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
        /// While bound, the picture decoded from the field's current value (a byte[] or an Image;
        /// null when the value is neither or cannot be decoded); otherwise the image set here.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [TypeConverter(typeof(TypeConverterImage))]
        [Category("Appearance"), Description("Indicates the image shown by the control")]
        public Image Image
        {
            get
            {
                if (_field != null)
                {
                    object value = _field.Value;
                    if (value is byte[])
                    {
                        return obtaDexGraphics.ImageFromBytes((byte[])value);
                    }
                    return value as Image;
                }
                return _image;
            }
            set { _image = value; }
        }
        public bool ShouldSerializeImage() { return _image != null; }

        /// <summary>
        /// Path of an image file drawn when the control has no image of its own.
        /// </summary>
        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the file the image is loaded from when no image is set")]
        [DefaultValue(null)]
        public string ImageFile
        {
            get { return _imageFile; }
            set { _imageFile = value; }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates where a clipped image is placed in the control")]
        [DefaultValue(PictureAlignment.TopLeft)]
        public PictureAlignment PictureAlignment
        {
            get { return _pictureAlignment; }
            set
            {
                if (_pictureAlignment != value)
                {
                    PropertyChangedEvent.SetValue(Properties.PictureAlignment, PropertyChangeType.Image, _pictureAlignment, value);
                    _pictureAlignment = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates whether the image is clipped, stretched or zoomed to the control")]
        [DefaultValue(SizeMode.Clip)]
        public SizeMode SizeMode
        {
            get { return _sizeMode; }
            set
            {
                if (_sizeMode != value)
                {
                    PropertyChangedEvent.SetValue(Properties.SizeMode, PropertyChangeType.Image, _sizeMode, value);
                    _sizeMode = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }

        [XmlSerializeAttribute(XmlSerializationVisibility.Visible)]
        [Category("Appearance"), Description("Indicates the background color of the control")]
        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    PropertyChangedEvent.SetValue(Properties.BackColor, PropertyChangeType.Image, _backColor, value);
                    _backColor = value;
                    RaiseOnPropertyChanged(this);
                }
            }
        }
        public bool ShouldSerializeBackColor() { return _backColor != Color.Transparent; }

        /// <summary>
        /// Draws one picture field in bound (page units of g): fills backColor, loads image from
        /// imageFile when image is null and the file exists (the loaded image is handed back
        /// through image, so the field keeps it), draws it, then the control's border.
        /// </summary>
        public void Render(Graphics g, RectangleF bound, ref Image image, string imageFile, PictureAlignment pictureAlignment, SizeMode sizeMode, Color backColor)
        {
            using (SolidBrush brush = new SolidBrush(backColor))
            {
                g.FillRectangle(brush, bound);
            }

            if (image == null && !Helper.IsNullString(imageFile) && File.Exists(imageFile))
            {
                image = Image.FromFile(imageFile);
            }

            if (image != null)
            {
                obtaDexGraphics.DrawImageBox(g, bound, ref image, pictureAlignment, sizeMode);
            }

            if (_Border != null)
            {
                _Border.Render(g, bound);
            }
        }
    }
}
