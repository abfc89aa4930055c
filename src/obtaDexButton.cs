/*
 * Draws a small owner-painted button whose look depends on a FlatStyle, the current mouse state
 * and an optional checked flag. The mouse overrides record the state and invalidate, and OnPaint
 * reads that state to pick the background, border and image offsets. Colours come from a
 * UIColorTable wherever it has a non-empty entry, and from fixed or system colours otherwise.
 * Image and text positions are worked out once, on the first paint, from whichever of the two is
 * set at that moment. The button owns a ToolTip that Initialize creates and Dispose releases.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataReports
{
    /// <summary>
    /// Both attributes keep the control from being offered in the designer toolbox, so instances
    /// come from the constructors.
    /// </summary>
    [ToolboxItemFilter("DataReports", ToolboxItemFilterType.Prevent)]
    [ToolboxItem(false)]
    public class obtaDexButton : Control
    {
        /// <summary>
        /// Checked flag set by the caller; setting it does not repaint, so the new look shows on
        /// the next paint.
        /// </summary>
        private bool _IsPressed;
        private Color _ColorSelected;
        private Color _ColorClick;
        private Color _borderColorSelected;
        private Color _borderColorClick;
        /// <summary>
        /// Optional colour source; while it is null, or for any entry equal to Color.Empty, OnPaint
        /// falls back to _ColorSelected, _ColorClick or system colours.
        /// </summary>
        private UIColorTable _colorTable;
        /// <summary>
        /// Written only by the mouse overrides and read only by OnPaint.
        /// </summary>
        private MouseState _MouseState;
        private FlatStyle _FlatStyle;
        private Image _Image;
        /// <summary>
        /// Image and text positions in client coordinates, filled in by SetImageTextLocation on the
        /// first paint and zero until then.
        /// </summary>
        private Point _ImgPoint;
        private PointF _TextPoint;
        private String _txtToolTip;
        private ToolTip _ToolTip;
        /// <summary>
        /// Cached "is set" flags kept by the Image and Text setters; _HasText starts false because
        /// Initialize does not assign it.
        /// </summary>
        private bool _HasImage;
        private bool _HasText;

        /// <summary>
        /// Guards SetImageTextLocation so it runs once; a Text, Image or Size change after the
        /// first paint keeps the positions computed then.
        /// </summary>
        bool _locationsSet=false;

        /// <summary>
        /// Up is written on mouse release, but no paint branch tests for it, so after a release the
        /// button paints as it does with None until the next move turns it into Over.
        /// </summary>
        private enum MouseState
        {
            None = 0,
            Over = 1,
            Down = 2,
            Up = 3
        }

        /// <summary>
        /// Sizes the button to the caller's size and leaves the background transparent.
        /// </summary>
        public obtaDexButton(String name, String strToolTip, Size sz)
        {
            this.Name = name;
            this.Size = sz;
            // Initialize must run before ToolTipText is assigned, because the setter uses the
            // ToolTip it creates.
            Initialize();
            this.ToolTipText = strToolTip;
        }

        /// <summary>
        /// Fixed 24 by 24 button with an opaque background colour.
        /// </summary>
        public obtaDexButton(string name, string strToolTip, Color backColor)
        {
            this.Name = name;
            this.Size = new Size(24, 24);
            // Initialize sets BackColor to Transparent, so the colour given is set after it.
            Initialize();
            this.BackColor = backColor;
            this.ToolTipText = strToolTip;
        }


  

        private void Initialize()
        {
            // SupportsTransparentBackColor must be set before BackColor becomes Transparent, since
            // a Control rejects a transparent background otherwise; UserPaint with
            // AllPaintingInWmPaint and DoubleBuffer routes all drawing through OnPaint into a
            // buffer, which keeps the Invalidate on every mouse move from flickering.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            _ToolTip = new ToolTip();
            // AutomaticDelay sets the ToolTip's initial, reshow and auto-pop delays together from
            // this one value.
            _ToolTip.AutomaticDelay = 250;
            // Fallback hover and press fills used when no table entry applies; the press colour is
            // the darker of the two.
            _ColorSelected = Color.FromArgb(181, 190, 214);
            _ColorClick = Color.FromArgb(130, 145, 185);
            _MouseState = MouseState.None;
            // Popup is the default style until ControlStyle is assigned.
            _FlatStyle = FlatStyle.Popup;
            _ImgPoint = new Point();
            _TextPoint = new PointF();
            _HasImage = false;
            _IsPressed = false;
            this.BackColor = Color.Transparent;

        }

        /// <summary>
        /// The ToolTip is disposed with the button, so its window and its hold on the button go too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _ToolTip != null)
            {
                _ToolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        public bool IsPressed
        {
            get { return _IsPressed; }
            set { _IsPressed = value; }
        }

        /// <summary>
        /// Write-only; the value picks one of the four drawing branches in OnPaint, and assigning
        /// it does not repaint.
        /// </summary>
        public FlatStyle ControlStyle
        {
            set { _FlatStyle = value; }
        }

        public UIColorTable ColorTable
        {
            get { return _colorTable; }
            set { _colorTable = value; }
        }

        public Color ColorSelected
        {
            set { _ColorSelected = value; }
            get { return _ColorSelected; }
        }

        public Color ColorClick
        {
            set { _ColorClick = value; }
            get { return _ColorClick; }
        }
        /// <summary>
        /// Write-only; null clears _HasImage, so OnPaint and SetImageTextLocation skip every use of
        /// _Image, which they dereference without further checks.
        /// </summary>
        public Image Image
        {
            set
            {
                _Image = value;
                if (_Image != null)
                {
                    _HasImage = true;
                }
                else
                {
                    _HasImage = false;
                }
            }

        }

        /// <summary>
        /// _HasText ends up true exactly when the stored text is non-empty.
        /// </summary>
        public override string Text
        {
            set
            {
                base.Text = value;
                if (this.Text != string.Empty || this.Text != "")
                {
                    _HasText = true;
                }
                else
                {
                    _HasText = false;

                }
            }
            get { return base.Text; }
        }

        /// <summary>
        /// A non-empty value is registered with the ToolTip; an empty one is only stored, so the
        /// ToolTip keeps whatever text it was last given.
        /// </summary>
        public String ToolTipText
        {
            set
            {
                _txtToolTip = value;
                if (_txtToolTip != String.Empty && _txtToolTip != "")
                {
                    _ToolTip.SetToolTip(this, _txtToolTip);
                }
            }
            get { return _txtToolTip; }
        }

        /// <summary>
        /// Any mouse button sets Down, and any release sets Up; both repaint at once.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            _MouseState = MouseState.Down;
            this.Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _MouseState = MouseState.Up;
            this.Invalidate();
            base.OnMouseUp(e);
        }

        /// <summary>
        /// A move while Down keeps Down, so dragging inside the button keeps the pressed look; any
        /// other state, Up included, becomes Over. Every move repaints, even when the state is
        /// unchanged.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_MouseState != MouseState.Down)
            {
                _MouseState = MouseState.Over;
            }
            this.Invalidate();
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Leaving resets to None even mid-press, so dragging out drops the pressed look; when the
        /// pointer comes back, the next move shows Over.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            _MouseState = MouseState.None;
            this.Invalidate();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Paints in layers: background and border chosen by style and state, then the image, and
        /// the text last, over everything, with the system control-text brush.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Positions are taken here rather than in a constructor because Image and Text are
            // assigned after construction; by the first paint the creator's size, image and text
            // are in place.
            if (!this._locationsSet)
            {
                this._locationsSet =true;
                SetImageTextLocation();
            }

            Graphics graphicsObj = e.Graphics;
            // Standard: hover and press fill the whole client area and draw a one-colour frame,
            // while idle draws only a dark frame. The image goes on top at its fixed point in
            // every state.
            if (_FlatStyle == FlatStyle.Standard)
            {
                if (_MouseState == MouseState.Over)
                {
                    // A table hot background other than Color.Empty selects Helper's gradient from
                    // m_ItemHotBackground to m_ItemHotBackground2 at 90; only the first colour is
                    // tested.
                    if (_colorTable != null && _colorTable.m_ItemHotBackground != Color.Empty)
                    {
                        using (Brush linearGradientBrushTop = Helper.CreateLinearGradientBrush(this.ClientRectangle, _colorTable.m_ItemHotBackground, _colorTable.m_ItemHotBackground2, 90))
                        {
                            e.Graphics.FillRectangle(linearGradientBrushTop, this.ClientRectangle);
                        }
                    }
                    else
                    {
                        using (Brush bgHot = new SolidBrush(_ColorSelected))
                        {
                            graphicsObj.FillRectangle(bgHot, ClientRectangle);
                        }
                    }

                    // The frame falls back to SystemColors.Highlight on hover; on press, Standard
                    // falls back to ControlDarkDark where Flat uses ControlDark.
                    ControlPaint.DrawBorder(graphicsObj, ClientRectangle,
                        (_colorTable != null && _colorTable.m_ItemHotBorder != Color.Empty) ? _colorTable.m_ItemHotBorder : SystemColors.Highlight, ButtonBorderStyle.Solid);
                }
                else if (_MouseState == MouseState.Down)
                {
                    if (_colorTable != null && _colorTable.m_ItemPressedBackground != Color.Empty)
                    {
                        using (Brush linearGradientBrushTop = Helper.CreateLinearGradientBrush(this.ClientRectangle, _colorTable.m_ItemPressedBackground, _colorTable.m_ItemPressedBackground2, 90))
                        {
                            e.Graphics.FillRectangle(linearGradientBrushTop, this.ClientRectangle);
                        }
                    }
                    else
                    {
                        using (Brush bgSelected = new SolidBrush(_ColorClick))
                        {
                            graphicsObj.FillRectangle(bgSelected, ClientRectangle);
                        }
                    }

                    ControlPaint.DrawBorder(graphicsObj, ClientRectangle,
                        (_colorTable != null && _colorTable.m_ItemPressedBorder != Color.Empty) ? _colorTable.m_ItemPressedBorder : SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
                }
                else
                {
                    ControlPaint.DrawBorder(graphicsObj, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
                }

                if (_HasImage)
                {
                    graphicsObj.DrawImage(_Image, _ImgPoint);
                }
            }
            else if (_FlatStyle == FlatStyle.Flat)
            {
                // Flat works like Standard while hovered or pressed, but the hovered image is
                // lifted over a shadow, and in Flat the frame is drawn after the image, so it
                // covers the image's edges.
                if (_MouseState == MouseState.Over)
                {
                    if (_colorTable != null && _colorTable.m_ItemHotBackground != Color.Empty)
                    {
                        using (Brush linearGradientBrushTop = Helper.CreateLinearGradientBrush(this.ClientRectangle, _colorTable.m_ItemHotBackground, _colorTable.m_ItemHotBackground2, 90))
                        {
                            e.Graphics.FillRectangle(linearGradientBrushTop, this.ClientRectangle);
                        }
                    }
                    else
                    {
                        using (Brush bgSelected = new SolidBrush(_ColorSelected))
                        {
                            graphicsObj.FillRectangle(bgSelected, ClientRectangle);
                        }
                    }

                    if (_HasImage)
                    {
                        // Example: with _ImgPoint at (4, 4) the shadow lands at (5, 5) and the
                        // image at (3, 3), a two-pixel offset that reads as the image rising; the
                        // pressed state draws it back at (4, 4).
                        DrawShadow(graphicsObj, _Image, _ImgPoint.X + 1, _ImgPoint.Y + 1);
                        graphicsObj.DrawImage(_Image, _ImgPoint.X - 1, _ImgPoint.Y - 1);
                    }

                    ControlPaint.DrawBorder(graphicsObj, ClientRectangle,
                        (_colorTable != null && _colorTable.m_ItemHotBorder != Color.Empty) ? _colorTable.m_ItemHotBorder : SystemColors.Highlight, ButtonBorderStyle.Solid);
                }
                else if (_MouseState == MouseState.Down)
                {
                    if (_colorTable != null && _colorTable.m_ItemPressedBackground != Color.Empty)
                    {
                        using (Brush linearGradientBrushTop = Helper.CreateLinearGradientBrush(this.ClientRectangle, _colorTable.m_ItemPressedBackground, _colorTable.m_ItemPressedBackground2, 90))
                        {
                            e.Graphics.FillRectangle(linearGradientBrushTop, this.ClientRectangle);
                        }
                    }
                    else
                    {
                        using (Brush bgSelected = new SolidBrush(_ColorClick))
                        {
                            graphicsObj.FillRectangle(bgSelected, ClientRectangle);
                        }
                    }

                    if (_HasImage)
                    {
                        graphicsObj.DrawImage(_Image, _ImgPoint);
                    }

                    ControlPaint.DrawBorder(graphicsObj, ClientRectangle,
                        (_colorTable != null && _colorTable.m_ItemPressedBorder != Color.Empty) ? _colorTable.m_ItemPressedBorder : SystemColors.ControlDark, ButtonBorderStyle.Solid);
                }
                else
                {
                    // The checked look (IsPressed) is drawn only in Flat style when the mouse
                    // is neither over nor down. In Standard and Popup it has no effect, and in
                    // System it shows as a sunken border.
                    if (_IsPressed)
                    {
                        if (_colorTable != null && _colorTable.m_ItemCheckedBackground != Color.Empty)
                        {
                            // Checked fill uses the table's checked pair when
                            // m_ItemCheckedBackground is set, else the same _ColorSelected used
                            // for hover, so without a table a checked button and a hovered one
                            // share a background.
                            using (Brush linearGradient = Helper.CreateLinearGradientBrush(this.ClientRectangle, _colorTable.m_ItemCheckedBackground, _colorTable.m_ItemCheckedBackground2, 90.0F))
                            {
                                e.Graphics.FillRectangle(linearGradient, this.ClientRectangle);
                            }
                        }
                        else
                        {
                            using (Brush bgChecked = new SolidBrush(_ColorSelected))
                            {
                                graphicsObj.FillRectangle(bgChecked, ClientRectangle);
                            }
                        }

                        ControlPaint.DrawBorder(
                            graphicsObj,
                            ClientRectangle,
                           (_colorTable != null && _colorTable.m_ItemCheckedBorder != Color.Empty) ? _colorTable.m_ItemCheckedBorder : SystemColors.Highlight,
                            ButtonBorderStyle.Solid);
                    }

                    if (_HasImage)
                    {
                        graphicsObj.DrawImage(_Image, _ImgPoint);
                    }

                    // _FlatStyle is Flat inside this branch, so this test never holds.
                    if (_FlatStyle == FlatStyle.Standard)
                    {
                        ControlPaint.DrawBorder(graphicsObj, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
                    }
                }
            }
            else if (_FlatStyle == FlatStyle.Popup)
            {
                // Popup never fills: hover gives light left and top edges with dark right and
                // bottom edges, press swaps them, and idle shows only the image. DrawBorder takes
                // its colour, width and style arguments in left, top, right, bottom order.
                if (_MouseState == MouseState.Over)
                {
                    ControlPaint.DrawBorder(graphicsObj, this.ClientRectangle, SystemColors.ControlLightLight,
                                                1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlDark, 1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlDark, 1, ButtonBorderStyle.Solid);
                }
                else if (_MouseState == MouseState.Down)
                {
                    ControlPaint.DrawBorder(graphicsObj, this.ClientRectangle, SystemColors.ControlDark,
                                                1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlDark, 1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid);
                }

                if (_HasImage)
                {
                    graphicsObj.DrawImage(_Image, this._ImgPoint);
                }
            }
            else if (_FlatStyle == FlatStyle.System)
            {
                // The mouse state matters only while IsPressed is false; hover and press then draw
                // the same raised and sunken edges as Popup.
                if (!_IsPressed)
                {
                    if (_MouseState == MouseState.Over)
                    {
                        ControlPaint.DrawBorder(graphicsObj, this.ClientRectangle, SystemColors.ControlLightLight,
                                                    1, ButtonBorderStyle.Solid,
                                                    SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid,
                                                    SystemColors.ControlDark, 1, ButtonBorderStyle.Solid,
                                                    SystemColors.ControlDark, 1, ButtonBorderStyle.Solid);
                    }
                    else if (_MouseState == MouseState.Down)
                    {
                        ControlPaint.DrawBorder(graphicsObj, this.ClientRectangle, SystemColors.ControlDark,
                                                    1, ButtonBorderStyle.Solid,
                                                    SystemColors.ControlDark, 1, ButtonBorderStyle.Solid,
                                                    SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid,
                                                    SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid);
                    }
                }
                else
                {
                    ControlPaint.DrawBorder(graphicsObj, this.ClientRectangle, SystemColors.ControlDark,
                                                1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlDark, 1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid);
                }

                if (_HasImage)
                {
                    graphicsObj.DrawImage(_Image, this._ImgPoint);
                }
            }

            // Text is drawn for every style at _TextPoint with the control's Font, on top of
            // whatever the branches painted.
            if (_HasText)
            {
                graphicsObj.DrawString(this.Text, this.Font, SystemBrushes.ControlText, _TextPoint.X, this._TextPoint.Y);
            }
        }

        /// <summary>
        /// Draws a copy of the image in black at 30 percent of its own opacity; Flat style uses it
        /// as the hover shadow.
        /// </summary>
        private static void DrawShadow(Graphics g, Image Img, float x, float y)
        {
            System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();
            System.Drawing.Imaging.ColorMatrix matrix = new System.Drawing.Imaging.ColorMatrix();
            // Zeroing the three colour diagonals drops every red, green and blue contribution, so
            // each pixel turns black; Matrix33 scales alpha, so a fully opaque pixel (255) becomes
            // about 77 and a transparent one stays transparent.
            matrix.Matrix00 = 0;        //red from red
            matrix.Matrix11 = 0;        //green from green
            matrix.Matrix22 = 0;        //blue from blue
            matrix.Matrix33 = 0.3F;     //alpha
            attributes.SetColorMatrix(matrix);

            // The destination rectangle keeps the image's pixel size, so the shadow is not scaled;
            // the float coordinates are truncated to whole pixels.
            g.DrawImage(Img,
                new Rectangle((int)x, (int)y, Img.Width, Img.Height),
                0, 0, Img.Width, Img.Height,
                GraphicsUnit.Pixel, attributes);
            attributes.Dispose();
        }

        /// <summary>
        /// Picks one of three layouts: image and text side by side from a fixed corner, image alone
        /// centred, or text alone centred. With neither set, both points stay at (0, 0).
        /// </summary>
        private void SetImageTextLocation()
        {
            if (_HasText && _HasImage)
            {
                // Image at (5, 5), then the text after a two-pixel gap at a fixed Y of 8; a
                // 16-pixel image puts the text at X = 5 + 16 + 2 = 23. Nothing in this case
                // depends on the button's size.
                _ImgPoint.X = 5;
                _ImgPoint.Y = 5;

                _TextPoint.X = _ImgPoint.X + _Image.Width + 2;
                _TextPoint.Y = 8;
            }
            else if (!_HasText && _HasImage)
            {
                // The image is centred on each axis by integer division, or pinned to 0 where it
                // is larger than the button; a 16-pixel image in a 24-pixel button gives 4, and in
                // a 25-pixel one (25 - 16) / 2 = 4 as well.
                if (_Image.Width <= this.Width)
                {
                    _ImgPoint.X = (this.Width - _Image.Width) / 2;
                }
                else
                {
                    _ImgPoint.X = 0;
                }

                if (_Image.Height <= this.Height)
                {
                    _ImgPoint.Y = (this.Height - _Image.Height) / 2;
                }
                else
                {
                    _ImgPoint.Y = 0;
                }
            }
            else if (_HasText)
            {
                // A typographic format measures without the padding a default format adds, so the
                // size found is close to the drawn text itself.
                using (StringFormat stringFormatObj = (StringFormat)StringFormat.GenericTypographic.Clone())
                {
                    stringFormatObj.Alignment = StringAlignment.Near;
                    stringFormatObj.LineAlignment = StringAlignment.Near;

                    using (Graphics graphicsObj = Helper.CreateGraphics())
                    {
                        SizeF sizeObj = graphicsObj.MeasureString(this.Text, this.Font, this.Width, stringFormatObj);

                        // The text is centred on its measured size and shifted 3 pixels left; a
                        // 100 by 24 button with text measuring 40 by 14 gives (27, 5), and text
                        // wider than the button gives a negative X.
                        _TextPoint.X = (this.Width - sizeObj.Width) / (float)2.0 - 3;
                        _TextPoint.Y = (this.Height - sizeObj.Height) / (float)2.0;
                    }
                }
            }
        }
    }
}
