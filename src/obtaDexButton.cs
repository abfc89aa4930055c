using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataReports
{
    [ToolboxItemFilter("DataReports", ToolboxItemFilterType.Prevent)]
    [ToolboxItem(false)]
    public class obtaDexButton : Control
    {
        private bool _IsPressed_pm;
        private Color _ColorSelected_pm;
        private Color _ColorClick_pm;
        private Color _borderColorSelected_pm;
        private Color _borderColorClick_pm;
        private UIColorTable _colorTable;
        private MouseState_pm _MouseState_pm;
        private FlatStyle _FlatStyle_pm;
        private Image _Image_pm;
        private Point _ImgPoint_pm;
        private PointF _TextPoint_pm;
        private String _txtToolTip_pm;
        private ToolTip _ToolTip_pm;
        private bool _HasImage_pm;
        private bool _HasText_pm;

        bool resize_pm=false;

        private enum MouseState_pm
        {
            None_pm = 0,
            Over_pm = 1,
            Down_pm = 2,
            Up_pm = 3
        }

        public obtaDexButton(String name, String strToolTip, Size sz)
        {
            this.Name = name;
            this.Size = sz;
            // Initialize_pm must run before ToolTipText is assigned, because the setter uses the
            // ToolTip it creates.
            Initialize_pm();
            this.ToolTipText = strToolTip;
        }

        public obtaDexButton(string name, string strToolTip, Color backColor)
        {
            this.Name = name;
            this.Size = new Size(24, 24);
            // Initialize_pm sets BackColor to Transparent, so the colour given is set after it.
            Initialize_pm();
            this.BackColor = backColor;
            this.ToolTipText = strToolTip;
        }


  

        private void Initialize_pm()
        {
            // Double buffering with all painting in WM_PAINT stops the flicker the Invalidate on
            // every mouse move would cause.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            _ToolTip_pm = new ToolTip();
            // AutomaticDelay of 250 ms sets the related delays in proportion: initial 250, reshow
            // 50, autopop 2500.
            _ToolTip_pm.AutomaticDelay = 250;
            _ColorSelected_pm = Color.FromArgb(181, 190, 214);
            _ColorClick_pm = Color.FromArgb(130, 145, 185);
            _MouseState_pm = MouseState_pm.None_pm;
            _FlatStyle_pm = FlatStyle.Popup;
            _ImgPoint_pm = new Point();
            _TextPoint_pm = new PointF();
            _HasImage_pm = false;
            _IsPressed_pm = false;
            this.BackColor = Color.Transparent;

        }

        /// <summary>
        /// The ToolTip is disposed with the button, so its window and its hold on the button go too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _ToolTip_pm != null)
            {
                _ToolTip_pm.Dispose();
            }
            base.Dispose(disposing);
        }

        public bool IsPressed_zm
        {
            get { return _IsPressed_pm; }
            set { _IsPressed_pm = value; }
        }

        /// <summary>
        /// Write-only, and read only during paint: a change shows on the next repaint. Unlisted
        /// styles draw only the caption.
        /// </summary>
        public FlatStyle ControlStyle
        {
            set { _FlatStyle_pm = value; }
        }

        public UIColorTable ColorTable
        {
            get { return _colorTable; }
            set { _colorTable = value; }
        }

        public Color ColorSelected
        {
            set { _ColorSelected_pm = value; }
            get { return _ColorSelected_pm; }
        }

        public Color ColorClick
        {
            set { _ColorClick_pm = value; }
            get { return _ColorClick_pm; }
        }
        public Image Image
        {
            set
            {
                // Null clears the image flag, so no draw call ever gets a null image.
                _Image_pm = value;
                if (_Image_pm != null)
                {
                    _HasImage_pm = true;
                }
                else
                {
                    _HasImage_pm = false;
                }
            }

        }

        public override string Text
        {
            set
            {
                base.Text = value;
                // Any non-empty text counts as a caption. Both tests compare against the same
                // empty value.
                if (this.Text != string.Empty || this.Text != "")
                {
                    _HasText_pm = true;
                }
                else
                {
                    _HasText_pm = false;

                }
            }
            get { return base.Text; }
        }

        public String ToolTipText
        {
            set
            {
                _txtToolTip_pm = value;
                // An empty tooltip is skipped, not passed to SetToolTip, so a tooltip set earlier
                // stays in place.
                if (_txtToolTip_pm != String.Empty && _txtToolTip_pm != "")
                {
                    _ToolTip_pm.SetToolTip(this, _txtToolTip_pm);
                }
            }
            get { return _txtToolTip_pm; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _MouseState_pm = MouseState_pm.Down_pm;
            this.Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _MouseState_pm = MouseState_pm.Up_pm;
            this.Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // While the button is held down, moving the mouse keeps the Down state and does not
            // fall back to Over. Only leaving the control resets it.
            if (_MouseState_pm != MouseState_pm.Down_pm)
            {
                _MouseState_pm = MouseState_pm.Over_pm;
            }
            this.Invalidate();
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _MouseState_pm = MouseState_pm.None_pm;
            this.Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Image and text positions are computed once, on the first paint, and never again: a
            // later change to Size, Image or Text leaves the old positions in place.
            if (!this.resize_pm)
            {
                this.resize_pm =true;
                SetImageTextLocation_pm();
            }

            Graphics graphicsObj_pm = e.Graphics;
            if (_FlatStyle_pm == FlatStyle.Standard)
            {
                if (_MouseState_pm == MouseState_pm.Over_pm)
                {
                    // A colour table replaces the flat colours only when its relevant entry is
                    // set. Color.Empty means "not set", so a partial table falls back entry by
                    // entry.
                    if (_colorTable != null && _colorTable.m_ItemHotBackground != Color.Empty)
                    {
                        // The gradient runs at 90 degrees, from the first colour at the top to the
                        // second at the bottom. The second colour is used even when it is Empty.
                        using (Brush linearGradientBrushTop = Helper.CreateLinearGradientBrush(this.ClientRectangle, _colorTable.m_ItemHotBackground, _colorTable.m_ItemHotBackground2, 90))
                        {
                            e.Graphics.FillRectangle(linearGradientBrushTop, this.ClientRectangle);
                        }
                    }
                    else
                    {
                        using (Brush bgHot = new SolidBrush(_ColorSelected_pm))
                        {
                            graphicsObj_pm.FillRectangle(bgHot, ClientRectangle);
                        }
                    }

                    ControlPaint.DrawBorder(graphicsObj_pm, ClientRectangle,
                        (_colorTable != null && _colorTable.m_ItemHotBorder != Color.Empty) ? _colorTable.m_ItemHotBorder : SystemColors.Highlight, ButtonBorderStyle.Solid);
                }
                else if (_MouseState_pm == MouseState_pm.Down_pm)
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
                        using (Brush bgSelected = new SolidBrush(_ColorClick_pm))
                        {
                            graphicsObj_pm.FillRectangle(bgSelected, ClientRectangle);
                        }
                    }

                    ControlPaint.DrawBorder(graphicsObj_pm, ClientRectangle,
                        (_colorTable != null && _colorTable.m_ItemPressedBorder != Color.Empty) ? _colorTable.m_ItemPressedBorder : SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
                }
                else
                {
                    ControlPaint.DrawBorder(graphicsObj_pm, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
                }

                if (_HasImage_pm)
                {
                    graphicsObj_pm.DrawImage(_Image_pm, _ImgPoint_pm);
                }
            }
            else if (_FlatStyle_pm == FlatStyle.Flat)
            {
                if (_MouseState_pm == MouseState_pm.Over_pm)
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
                        using (Brush bgSelected = new SolidBrush(_ColorSelected_pm))
                        {
                            graphicsObj_pm.FillRectangle(bgSelected, ClientRectangle);
                        }
                    }

                    if (_HasImage_pm)
                    {
                        // On hover the image is lifted: a 30% black shadow at +1,+1, then the
                        // image at -1,-1, a 2 px offset in all.
                        DrawShadow_pm(graphicsObj_pm, _Image_pm, _ImgPoint_pm.X + 1, _ImgPoint_pm.Y + 1);
                        graphicsObj_pm.DrawImage(_Image_pm, _ImgPoint_pm.X - 1, _ImgPoint_pm.Y - 1);
                    }

                    ControlPaint.DrawBorder(graphicsObj_pm, ClientRectangle,
                        (_colorTable != null && _colorTable.m_ItemHotBorder != Color.Empty) ? _colorTable.m_ItemHotBorder : SystemColors.Highlight, ButtonBorderStyle.Solid);
                }
                else if (_MouseState_pm == MouseState_pm.Down_pm)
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
                        using (Brush bgSelected = new SolidBrush(_ColorClick_pm))
                        {
                            graphicsObj_pm.FillRectangle(bgSelected, ClientRectangle);
                        }
                    }

                    if (_HasImage_pm)
                    {
                        graphicsObj_pm.DrawImage(_Image_pm, _ImgPoint_pm);
                    }

                    ControlPaint.DrawBorder(graphicsObj_pm, ClientRectangle,
                        (_colorTable != null && _colorTable.m_ItemPressedBorder != Color.Empty) ? _colorTable.m_ItemPressedBorder : SystemColors.ControlDark, ButtonBorderStyle.Solid);
                }
                else
                {
                    // The checked look (IsPressed_zm) is drawn only in Flat style when the mouse
                    // is neither over nor down. In Standard and Popup it has no effect, and in
                    // System it shows as a sunken border.
                    if (_IsPressed_pm)
                    {
                        if (_colorTable != null && _colorTable.m_ItemCheckedBackground != Color.Empty)
                        {
                            using (Brush linearGradient = Helper.CreateLinearGradientBrush(this.ClientRectangle, _colorTable.m_ItemCheckedBackground, _colorTable.m_ItemCheckedBackground2, 90.0F))
                            {
                                e.Graphics.FillRectangle(linearGradient, this.ClientRectangle);
                            }
                        }
                        else
                        {
                            using (Brush bgChecked = new SolidBrush(_ColorSelected_pm))
                            {
                                graphicsObj_pm.FillRectangle(bgChecked, ClientRectangle);
                            }
                        }

                        ControlPaint.DrawBorder(
                            graphicsObj_pm,
                            ClientRectangle,
                           (_colorTable != null && _colorTable.m_ItemCheckedBorder != Color.Empty) ? _colorTable.m_ItemCheckedBorder : SystemColors.Highlight,
                            ButtonBorderStyle.Solid);
                    }

                    if (_HasImage_pm)
                    {
                        graphicsObj_pm.DrawImage(_Image_pm, _ImgPoint_pm);
                    }

                    // _FlatStyle_pm is Flat inside this branch, so this test never holds.
                    if (_FlatStyle_pm == FlatStyle.Standard)
                    {
                        ControlPaint.DrawBorder(graphicsObj_pm, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
                    }
                }
            }
            else if (_FlatStyle_pm == FlatStyle.Popup)
            {
                // Popup and System draw no background fill, so the parent's back colour shows
                // through.
                if (_MouseState_pm == MouseState_pm.Over_pm)
                {
                    ControlPaint.DrawBorder(graphicsObj_pm, this.ClientRectangle, SystemColors.ControlLightLight,
                                                1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlDark, 1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlDark, 1, ButtonBorderStyle.Solid);
                }
                else if (_MouseState_pm == MouseState_pm.Down_pm)
                {
                    ControlPaint.DrawBorder(graphicsObj_pm, this.ClientRectangle, SystemColors.ControlDark,
                                                1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlDark, 1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid);
                }

                if (_HasImage_pm)
                {
                    graphicsObj_pm.DrawImage(_Image_pm, this._ImgPoint_pm);
                }
            }
            else if (_FlatStyle_pm == FlatStyle.System)
            {
                if (!_IsPressed_pm)
                {
                    if (_MouseState_pm == MouseState_pm.Over_pm)
                    {
                        ControlPaint.DrawBorder(graphicsObj_pm, this.ClientRectangle, SystemColors.ControlLightLight,
                                                    1, ButtonBorderStyle.Solid,
                                                    SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid,
                                                    SystemColors.ControlDark, 1, ButtonBorderStyle.Solid,
                                                    SystemColors.ControlDark, 1, ButtonBorderStyle.Solid);
                    }
                    else if (_MouseState_pm == MouseState_pm.Down_pm)
                    {
                        ControlPaint.DrawBorder(graphicsObj_pm, this.ClientRectangle, SystemColors.ControlDark,
                                                    1, ButtonBorderStyle.Solid,
                                                    SystemColors.ControlDark, 1, ButtonBorderStyle.Solid,
                                                    SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid,
                                                    SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid);
                    }
                }
                else
                {
                    ControlPaint.DrawBorder(graphicsObj_pm, this.ClientRectangle, SystemColors.ControlDark,
                                                1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlDark, 1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid,
                                                SystemColors.ControlLightLight, 1, ButtonBorderStyle.Solid);
                }

                if (_HasImage_pm)
                {
                    graphicsObj_pm.DrawImage(_Image_pm, this._ImgPoint_pm);
                }
            }

            // The caption is drawn last in every style, so it sits above fills, borders and the
            // image.
            if (_HasText_pm)
            {
                graphicsObj_pm.DrawString(this.Text, this.Font, SystemBrushes.ControlText, _TextPoint_pm.X, this._TextPoint_pm.Y);
            }
        }

        private static void DrawShadow_pm(Graphics g_pm, Image Img_pm, float x_pm, float y_pm)
        {
            // This matrix zeroes the R, G and B scales, so each pixel becomes black, keeping 0.3
            // of its alpha. Fully transparent pixels stay transparent, so the shadow keeps the
            // image's outline.
            System.Drawing.Imaging.ImageAttributes obj_pm = new System.Drawing.Imaging.ImageAttributes();
            System.Drawing.Imaging.ColorMatrix matrix = new System.Drawing.Imaging.ColorMatrix();
            matrix.Matrix00 = 0;        //red from red
            matrix.Matrix11 = 0;        //green from green
            matrix.Matrix22 = 0;        //blue from blue
            matrix.Matrix33 = 0.3F;     //alpha
            obj_pm.SetColorMatrix(matrix);

            // The shadow is drawn at the image's own pixel size with no scaling. The fractional
            // parts of x and y are cut off.
            g_pm.DrawImage(Img_pm,
                new Rectangle((int)x_pm, (int)y_pm, Img_pm.Width, Img_pm.Height),
                0, 0, Img_pm.Width, Img_pm.Height,
                GraphicsUnit.Pixel, obj_pm);
            obj_pm.Dispose();
        }

        private void SetImageTextLocation_pm()
        {
            // With both image and text, the layout is fixed: image at (5,5), text 2 px to its
            // right at y 8. A 16 px image puts the text at x 23.
            if (_HasText_pm && _HasImage_pm)
            {
                _ImgPoint_pm.X = 5;
                _ImgPoint_pm.Y = 5;

                _TextPoint_pm.X = _ImgPoint_pm.X + _Image_pm.Width + 2;
                _TextPoint_pm.Y = 8;
            }
            else if (!_HasText_pm && _HasImage_pm)
            {
                if (_Image_pm.Width <= this.Width)
                {
                    // Centres the image with integer division. Example: a 24 px button and a 16 px
                    // image give (24-16)/2 = 4.
                    _ImgPoint_pm.X = (this.Width - _Image_pm.Width) / 2;
                }
                else
                {
                    // An image larger than the button is pinned to the left or top edge and
                    // clipped, never given a negative offset.
                    _ImgPoint_pm.X = 0;
                }

                if (_Image_pm.Height <= this.Height)
                {
                    _ImgPoint_pm.Y = (this.Height - _Image_pm.Height) / 2;
                }
                else
                {
                    _ImgPoint_pm.Y = 0;
                }
            }
            else if (_HasText_pm)
            {
                // The cloned typographic format is disposed on its own, so the shared
                // GenericTypographic instance is left untouched.
                using (StringFormat stringFormatObj_pm = (StringFormat)StringFormat.GenericTypographic.Clone())
                {
                    stringFormatObj_pm.Alignment = StringAlignment.Near;
                    stringFormatObj_pm.LineAlignment = StringAlignment.Near;

                    using (Graphics graphicsObj_pm = Helper.CreateGraphics())
                    {
                        // The measurement wraps at the control width, so a long caption measures
                        // as several lines and the vertical centring allows for them.
                        SizeF sizeObj_pm = graphicsObj_pm.MeasureString(this.Text, this.Font, this.Width, stringFormatObj_pm);

                        // Text alone is centred from its measured size and then moved 3 px left.
                        // Example: width 60 and measured width 30 give (60-30)/2-3 = 12.
                        _TextPoint_pm.X = (this.Width - sizeObj_pm.Width) / (float)2.0 - 3;
                        _TextPoint_pm.Y = (this.Height - sizeObj_pm.Height) / (float)2.0;
                    }
                }
            }
        }
    }
}
