/*
 * Describes a page watermark made of optional text and an optional image, and draws it into a page
 * rectangle through Render. Setters that change the layout reset _stateId to -1. Render calls
 * Initialize, which recomputes the text layout only in that state. Angles of exactly 0, 90, 180 or
 * 270 are drawn through a standard text box with rotated alignment. Any other angle gets a
 * centered box from GetTextBound, which fits it inside the page by rotating its edges with
 * RotatePoint and clipping them with TrimLineF. The image is drawn first, so the text always lands
 * on top of it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace DataReports
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid show this object as an expandable node, so
    /// its properties can be edited in place.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class WaterMark
    {
        #region "Fields"

        private string _text;
        private int _txtAngle;
        private Color _foreColor;
        private Font _font;
        private ContentAlignment _txtAlign;
        private int _txtTransparency;
        private bool _rightToLeft;

        private Image _image;
        private PictureAlignment _picAlignment;
        private SizeMode _imgSizeMode;
        private int _imgTransparency;
        private bool _isOverlay;
        private StringFormat _stringFormat;
        private RectangleF _txtBound;

        private bool _isStdAngle;
        private Angle _stdTxtAngle;

        /// <summary>
        /// Set to -1 by every layout-affecting setter; Initialize then rebuilds the layout and
        /// increments it.
        /// </summary>
        private int _stateId; //If this number change,then the Watermark has been changed.
        private bool _visible;
        #endregion

        #region "Constructors"
        /// <summary>
        /// The static constructor creates one shared font that every new instance starts with;
        /// ShouldSerializeFont depends on that shared reference.
        /// </summary>
        static WaterMark()
        {
            defaultFont = new Font("Verdana", 36, FontStyle.Regular);
        }
        private static Font defaultFont;
        #endregion

        public WaterMark()
        {
            this._text = String.Empty;

            this._txtAngle = 45;
            this._foreColor = Color.Red;

            this._font = defaultFont;
            this._txtAlign = ContentAlignment.MiddleCenter;
            this._txtTransparency = 0;
            this._image = null;
            this._picAlignment = PictureAlignment.Center;
            this._imgSizeMode = SizeMode.Clip;
            this._imgTransparency = 0;

            this._isOverlay = false;
            // Initialize later rewrites this format's alignment by ref, so it belongs to this
            // instance and is shared by measuring and drawing.
            this._stringFormat = obtaDexGraphics.CreateStringFormat(ControlType.Label);

            this._isStdAngle = false;
            // Starting at -1 makes the first Initialize compute the layout.
            this._stateId = -1;
            this._visible = true;
        }

        #region "Private Fields"

        /// <summary>
        /// Caches the image with transparency applied; the Image and ImageTransparency setters
        /// clear it so Render rebuilds it.
        /// </summary>
        private Image _transImg = null;

        #endregion

        #region "Properties"
       
        [Description("Get or Set the watermark text.")]
        public string Text
        {
            get { return this._text; }
            set
            {
                this._text = value;
                this._stateId = -1;
            }
        }

        /// <summary>
        /// Designer serialization hook: the text is persisted only when Helper.IsNullString rejects
        /// it.
        /// </summary>
        public bool ShouldSerializeText()
        {
            return !Helper.IsNullString(this.Text);
        }

        [DefaultValue(45)]
        [Description("Get or Set the angle of watermark text.")]
        public int TextAngle
        {
            get { return this._txtAngle; }
            set
            {
                this._txtAngle = value;
                this._stateId = -1; 
            }
        }

        [DefaultValue(true)]
        [Description("Determines whether the watermark is visible or hidden.")]
        public bool Visible
        {
            get { return this._visible; }
            set { this._visible = value; }
        }


        [Description("Get or Set the forecolor used to display watermark text.")]
        public Color ForeColor
        {
            get { return this._foreColor; }
            set
            {
                this._foreColor = value;
                this._stateId = -1; 
            }
        }

        public bool ShouldSerializeForeColor()
        {
            // Red is the constructor default, so only other colors are persisted.
            return (this.ForeColor != Color.Red);
        }

        [Description("Get or Set the Font used to display watermark text.")]
        public Font Font
        {
            get { return this._font; }
            set
            {
                this._font = value;
                this._stateId = -1;
            }
        }

        public bool ShouldSerializeFont()
        {
            // Compared by reference, so a separately created font that equals the default is still
            // serialized.
            return (!object.ReferenceEquals(this.Font, defaultFont));
        }

        [DefaultValue(ContentAlignment.MiddleCenter)]
        [Description("Get or Set the Alignment of the watermark text.")]
        public ContentAlignment TextAlign
        {
            get { return this._txtAlign; }
            set
            {
                this._txtAlign = value;
                this._stateId = -1;
            }
        }

        [DefaultValue(0)]
        [Description("Get or Set the Transparency of the watermark text.")]
        public int TextTransparency
        {
            get { return this._txtTransparency; }
            set
            {
                // Clamped to 0..100, e.g. 150 is stored as 100 and -5 as 0; Render turns it into
                // an alpha value.
                if (value < 0)
                {
                    this._txtTransparency = 0;
                }
                else if (value > 100)
                {
                    this._txtTransparency = 100;
                }
                else
                {
                    this._txtTransparency = value;
                }
                this._stateId = -1;
            }
        }

        [Category("Format Text")]
        [Description("Indicates whether or not the text is rendered right to left.")]
        [DefaultValue(false)]
        public bool RightToLeft
        {
            get { return this._rightToLeft; }
            // Unlike the layout setters, this does not reset _stateId, so it does not trigger a
            // new layout.
            set { this._rightToLeft = value; }
        }



        [Description("Get or Set the watermark image.")]
        [TypeConverter(typeof(TypeConverterImage))]
        public Image Image
        {
            get { return this._image; }
            set
            {
                this._image = value;
                // Drops the cached transparent copy, which was built from the previous image.
                this._transImg = null;
                this._stateId = -1;
            }
        }

        public bool ShouldSerializeImage()
        {
            return (this.Image != null);
        }


        [DefaultValue(PictureAlignment.Center)]
        [Description("Get or Set the Alignment of the watermark image.")]
        public PictureAlignment ImageAlignment
        {
            get { return this._picAlignment; }
            set
            {
                this._picAlignment = value;
                this._stateId = -1;
            }
        }

        [DefaultValue(SizeMode.Clip)]
        [Description("Get or Set the SizeMode used to render watermark image.")]
        public SizeMode ImageSizeMode
        {
            get { return this._imgSizeMode; }
            set
            {
                this._imgSizeMode = value;
                this._stateId = -1;
            }
        }

        [DefaultValue(0)]
        [Description("Get or Set the Transparency of the watermark image.")]
        public int ImageTransparency
        {
            get { return this._imgTransparency; }
            set
            {
                // Clamped to 0..100 like TextTransparency; the value is passed to SetImageOpacity
                // as a fraction, e.g. 30 becomes 0.3.
                if (value < 0)
                {
                    this._imgTransparency = 0;
                }
                else if (value > 100)
                {
                    this._imgTransparency = 100;
                }
                else
                {
                    this._imgTransparency = value;
                }
                this._transImg = null;
                this._stateId = -1;
            }
        }


        [DefaultValue(false)]
        [Description("Get or Set the value indicating whether watermark should be rendered behind or in front of page content.")]
        public bool IsOverlay
        {
            get { return this._isOverlay; }
            // No layout depends on this flag, so it does not reset _stateId.
            set { this._isOverlay = value; }
        }
        #endregion

        #region "Public Methods"
        public override string ToString()
        {
            // Shows "(none)" in a property grid when neither text nor image is set.
            return (Helper.IsNullString(this._text) && this._image == null) ? "(none)" : "WaterMark";
        }

        #region "Private/Hidden Properties"
        /// <summary>
        /// These read-only properties expose the computed layout state; they are hidden from the
        /// designer and never serialized.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RectangleF TextBound
        {
            get { return this._txtBound; }
        }

       
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int StateId
        {
            get { return this._stateId; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsStdAngle
        {
            get { return this._isStdAngle; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Angle StdTxtAngle
        {
            get { return this._stdTxtAngle; }
        }
        #endregion
        #region "Internal/Hidden Methods"

        /// <summary>
        /// Draws the image first and then the text, so the text sits over the image; layout for the
        /// text is refreshed through Initialize on every call with text.
        /// </summary>
        internal void Render(Graphics g, RectangleF pageBound)
        {
            if (this._image != null)
            {
                Image img = null;

                if (this._imgTransparency > 0)
                {
                    // The copy is built once and reused until a setter clears _transImg.
                    if (this._transImg == null)
                    {
                        try
                        {
                            this._transImg = obtaDexGraphics.SetImageOpacity(ref this._image, this._imgTransparency / 100.0f);
                            img = this._transImg;
                        }
                        catch
                        {
                            img = this._image;
                            // If building the copy throws, the original image is cached in its
                            // place, so later renders draw it opaque without retrying.
                            this._transImg = img;
                        }
                    }
                    // Covers both a copy that was cached earlier and one that was just built.
                    img = this._transImg;
                }
                else
                {
                    img = this._image;
                }

                obtaDexGraphics.DrawImageBox(g, pageBound, ref img, this._picAlignment, this._imgSizeMode);
            }

            if (!Helper.IsNullString(this._text))
            {

                this.Initialize(ref g, pageBound);

                // Integer arithmetic gives the alpha; e.g. transparency 30 gives 255*70/100 = 178,
                // and 100 gives 0, which is fully invisible.
                Color c = (this._txtTransparency > 0) ? Color.FromArgb(255 * (100 - this._txtTransparency) / 100, this._foreColor) : this._foreColor;

                // The saved state is restored at the end, which undoes the clip and the rotated
                // transform set below.
                GraphicsState state = g.Save();
                Region orginalClip = g.Clip;
                // Clipping to the page cuts off any rotated text that runs past the page edges.
                g.SetClip(pageBound);

                if (this._isStdAngle)
                {
                    Border border = null;

                    // Standard angles reuse the text-box renderer with the alignment Initialize
                    // set for that angle and no border.
                    obtaDexGraphics.RenderTextBox(ref g, pageBound, Color.Transparent, this._text, null, c, ref this._font, this._stringFormat, this._stdTxtAngle, ref border);
                }
                else
                {
                    // _txtBound is stored in page units; under GraphicsUnit.Display it is
                    // scaled back to device units the same way GetTextBound scaled it while
                    // measuring.
                    RectangleF rotatedBound = this._txtBound;

                    if (g.PageUnit == GraphicsUnit.Display)
                    {
                        float scaleDpi = obtaDexGraphics.GetScaleDpi() * 96;

                        rotatedBound.X *= scaleDpi;
                        rotatedBound.Y *= scaleDpi;
                        rotatedBound.Width *= scaleDpi;
                        rotatedBound.Height *= scaleDpi;
                    }

                    // This is the same center Initialize used for the box, so the rotation pivots
                    // on the box's own center.
                    PointF centerPoint = new PointF(pageBound.X + pageBound.Width / 2, pageBound.Y + pageBound.Height / 2);
                    using (Matrix ddxf = new Matrix())
                    {
                        // GDI+ positive angles turn clockwise on a y-down surface, so 360 - angle
                        // turns the text counterclockwise; the default 45 becomes 315, giving text
                        // that rises to the right.
                        ddxf.RotateAt(360 - this._txtAngle, centerPoint);
                        using (Matrix pageTransform = g.Transform)
                        {
                            // Appending the existing page transform applies the rotation in page
                            // coordinates before any page scaling or offset.
                            ddxf.Multiply(pageTransform, MatrixOrder.Append);
                        }
                        g.Transform = ddxf;
                        using (SolidBrush brush = new SolidBrush(c))
                        {
                            g.DrawString(this._text, this._font, brush, rotatedBound, this._stringFormat);
                        }
                        g.ResetTransform();
                    }
                }

                g.Restore(state);
                orginalClip.Dispose();
            }
        }

        /// <summary>
        /// Public but hidden from editors; Render calls it before drawing text.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Initialize(ref Graphics g, RectangleF pageBound)
        {
            // Layout is recomputed only after a setter has reset the state id to -1; otherwise the
            // id is just advanced, so StateId changes on every render.
            if (this._stateId > -1 || Helper.IsNullString(this._text))
            {
                this._stateId++;
                return;
            }

            // test Standard angle.
            this._isStdAngle = false;
            this._stdTxtAngle = Angle.Angle0;

            // Only these exact values count as standard; 360, -90 or 45 all take the rotated-box
            // path.
            if (this._txtAngle == 0)
            {
                this._isStdAngle = true;
                this._stdTxtAngle = Angle.Angle0;
            }
            else if (this._txtAngle == 90)
            {
                this._isStdAngle = true;
                this._stdTxtAngle = Angle.Angle90;
            }
            else if (this._txtAngle == 180)
            {
                this._isStdAngle = true;
                this._stdTxtAngle = Angle.Angle180;
            }
            else if (this._txtAngle == 270)
            {
                this._isStdAngle = true;
                this._stdTxtAngle = Angle.Angle270;
            }


            if (this._isStdAngle)
            {
                // For standard angles the user's TextAlign is honored, adjusted for the rotation.
                obtaDexGraphics.SetTextAlignment(this._txtAlign, this._stdTxtAngle, ref this._stringFormat);
            }
            else
            {
                //calculate _txtBound;

                //center point of Page bound.
                PointF centerPoint = new PointF(pageBound.X + pageBound.Width / 2, pageBound.Y + pageBound.Height / 2);

                // In the rotated path TextAlign is ignored; text is centered in the computed box.
                obtaDexGraphics.SetTextAlignment(ContentAlignment.MiddleCenter, Angle.Angle0, ref this._stringFormat);

                this._txtBound = DataReports.WaterMark.GetTextBound(g, _text, _txtAngle, pageBound, centerPoint, ref _font, ref _stringFormat);
            }

            this._stateId++;
        }

        #endregion
        #endregion
        #region "Help methods"
        /// <summary>
        /// Rotates a point about the center by 360 - angle degrees with the standard 2D rotation.
        /// This matches the RotateAt call in Render, so the computed edges line up with the drawn
        /// text. Example: angle 90 maps a point 10 to the right of the center to a point 10 above
        /// it.
        /// </summary>
        private static PointF RotatePoint(PointF pointToRotate, PointF centerPoint, double angleInDegrees)
        {
            const double rad = Math.PI / 180;

            double angle = (360 - angleInDegrees) * rad;
            double cosTheta = Math.Cos(angle);
            double sinTheta = Math.Sin(angle);
            return new PointF(
            (float)(
                cosTheta * (pointToRotate.X - centerPoint.X) -
                sinTheta * (pointToRotate.Y - centerPoint.Y) + centerPoint.X),
            (float)(
                sinTheta * (pointToRotate.X - centerPoint.X) +
                cosTheta * (pointToRotate.Y - centerPoint.Y) + centerPoint.Y));
        }

        /// <summary> 
        /// Calculate RotateTextRectangle by Iterative
        /// </summary>
        private static RectangleF GetTextBound(Graphics g, string text, float angle, RectangleF bound, PointF centerPoint, ref Font font, ref StringFormat sf)
        {
            // Under GraphicsUnit.Display the box is built in device units scaled by GetScaleDpi()
            // * 96; otherwise the 2-unit padding is divided by 96, giving about 0.0208 page units.
            float unitScale = 1;
            float textPadding = 2;

            if (g.PageUnit == GraphicsUnit.Display)
            {
                unitScale = obtaDexGraphics.GetScaleDpi() * 96;
            }
            else
            {
                textPadding /= 96;
            }

            FontFamily fmFamily = font.FontFamily;
            float fSize = font.SizeInPoints;
            //Line height.
            float fAdjust = (fmFamily.GetLineSpacing(font.Style) * fSize) / ((fmFamily.GetEmHeight(font.Style) * 72));

            //Initialize
            float width = (float)Math.Sqrt(bound.Width * bound.Width + bound.Height * bound.Height);
            // The starting width is the page diagonal, e.g. 1000 for an 800 by 600 page, so the
            // box crosses the page at any angle. The height is one line plus padding on both
            // sides. The line height above is in inches: a font whose line spacing is 1.2 em at 36
            // pt gives 36 * 1.2 / 72 = 0.6.
            float height = fAdjust * unitScale + 2 * textPadding;
            RectangleF txtBox = new RectangleF(centerPoint.X - width / 2, centerPoint.Y - height / 2, width, height);

            // The loop runs at most three passes, and each pass that doesn't fit adds one line to
            // the box height.
            for (int i = 1; i <= 3; i++, txtBox.Height += fAdjust * unitScale)
            {
                // The top and bottom edges of the box are rotated about the page center into the
                // drawn orientation.
                LineF line1 = new LineF(RotatePoint(new PointF(txtBox.X, txtBox.Y), centerPoint, angle), RotatePoint(new PointF(txtBox.X + txtBox.Width, txtBox.Y), centerPoint, angle));
                LineF line2 = new LineF(RotatePoint(new PointF(txtBox.X, txtBox.Y + txtBox.Height), centerPoint, angle), RotatePoint(new PointF(txtBox.X + txtBox.Width, txtBox.Y + txtBox.Height), centerPoint, angle));

               
                List<PointF> pts1 = LineF.Intersection(ref line1,bound);
               
                List<PointF> pts2 = LineF.Intersection(ref line2,bound);
                // Each edge is cut to the part inside the page, and its remaining length is
                // returned.
                float d1 = TrimLineF(ref pts1, ref line1);
                float d2 = TrimLineF(ref pts2, ref line2);

                float x1, y1, x2, y2;

                // Picks the left endpoint of each trimmed edge.
                if (line1.X1 < line1.X2)
                {
                    x1 = line1.X1;
                    y1 = line1.Y1;
                }
                else
                {
                    x1 = line1.X2;
                    y1 = line1.Y2;
                }

                if (line2.X1 < line2.X2)
                {
                    x2 = line2.X1;
                    y2 = line2.Y1;
                }
                else
                {
                    x2 = line2.X2;
                    y2 = line2.Y2;
                }


                float a = Math.Abs(x1 - x2);
                float b = Math.Abs(y1 - y2);
                 
                // The edges are parallel and the box height apart, so sqrt(e1 - height^2) is how
                // far their left ends are offset along the text direction. Abs keeps small
                // rounding errors from giving a negative root.
                float e1 = (a * a + b * b);
                
                
                d1 = Math.Min(d1, d2);

                // The width is the shorter edge minus that offset, so both rotated corners on each
                // side stay within the page.
                d1 = d1 - (float)Math.Sqrt(Math.Abs(e1-   txtBox.Height*txtBox.Height));
                d2 = d1;

              
                txtBox.Width = d1;
                // The box is re-centered on the page center after the width and height change.
                txtBox.X = centerPoint.X - txtBox.Width / 2;

                txtBox.Y = centerPoint.Y - txtBox.Height / 2;

               // The text is measured at the new width in page units, and the result is compared
               // in box units after removing one line height.
               float actHeight = (obtaDexGraphics.GetCharRangeHeight(ref sf, ref font, ref text, txtBox.Width / unitScale, textPadding) - fAdjust) * unitScale;

                // Stops when the text fits, or after the third pass whatever the fit, keeping the
                // last width.
                if (actHeight <= txtBox.Height || i == 3)
                {
                    break;
                }
            }

            // Converts the box back to page units, which is what Render expects in _txtBound.
            if (unitScale != 1)
            {
                txtBox.X = txtBox.X / unitScale;
                txtBox.Y = txtBox.Y / unitScale;
                txtBox.Width = txtBox.Width / unitScale;
                txtBox.Height = txtBox.Height / unitScale;
            }

            return txtBox;
          
        }
       

        /// <summary>
        /// Clips a rotated edge to its page intersections and returns the resulting length.
        /// </summary>
        private static float TrimLineF(ref List<PointF> pts1, ref LineF line)
        {
            float a, b, c;
            // With two intersections the edge becomes the segment between them.
            if (pts1.Count == 2)
            {
                PointF pt1 = pts1[0];
                PointF pt2 = pts1[1];

                line.X1 = pt1.X;
                line.Y1 = pt1.Y;
                line.X2 = pt2.X;
                line.Y2 = pt2.Y;


                a = Math.Abs(line.X1 - line.X2);
                b = Math.Abs(line.Y1 - line.Y2);
                return (float)Math.Sqrt(a * a + b * b);
            }

            // With one intersection the far endpoint is kept and the near one is moved onto the
            // page edge. For example, an edge from (0,0) to (10,0) with an intersection at (3,0)
            // gives c = 9 and c1 = 49, so X1 moves to 3 and the length is 7.
            if (pts1.Count == 1)
            {
                PointF pt = pts1[0];

                a = Math.Abs(line.X1 - pt.X);
                b = Math.Abs(line.Y1 - pt.Y);
                c = a * a + b * b;

                a = Math.Abs(line.X2 - pt.X);
                b = Math.Abs(line.Y2 - pt.Y);
                float c1 = a * a + b * b;

                if (c1 > c)
                {
                    line.X1 = pt.X;
                    line.Y1 = pt.Y;

                    return (float)Math.Sqrt(c1);
                }
                else
                {

                    line.X2 = pt.X;
                    line.Y2 = pt.Y;

                    return (float)Math.Sqrt(c);
                }
            }
            //Pts.Count =0 ||==3
            a = Math.Abs(line.X1 - line.X2);
            b = Math.Abs(line.Y1 - line.Y2);
            return (float)Math.Sqrt(a * a + b * b);

        }
        #endregion
    }
}
