/*
 * Static GDI+ helpers that draw report controls (text boxes, lines, shapes, cross-section frames,
 * check boxes, images and rich text) onto a Graphics whose page unit is either inches or screen
 * pixels. Most render methods read g.PageUnit, convert the bound into points or pixels, switch the
 * unit for the drawing call, and then put back the page unit and clip. Rich text is measured and
 * drawn by sending EM_FORMATRANGE to a rich edit control's window handle with sizes in twips.
 * SplitRTF and MeasureRTF measure chunk by chunk, and RenderRTF draws into a bitmap or metafile. A
 * lazily created shared Graphics (g1) serves text and rich-text measurement and the DPI scale
 * ratio, so anyone who changes its page unit must restore it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DataReports.Barcodes;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;


namespace DataReports
{
    #region "Class obtaDexGraphics"

    /// <summary>
    /// Summary description for obtaDexGraphics.
    /// </summary>
    public class obtaDexGraphics
    {

        #region "Header"

        #region "Member Variables"

        /// <summary>
        /// Cached ratio of the shared Graphics' DpiX to 96. Zero means it has not been computed
        /// yet; GetScaleDpi fills it on first use and never refreshes it.
        /// </summary>
        static private float scaleDpi;
        const int WM_USER = 0x400;
        /// <summary>
        /// The Win32 rich edit message that formats a range of text for a device context, used both
        /// to measure and to render in FormatRange.
        /// </summary>
        const int EM_FORMATRANGE = WM_USER + 57;
        /// <summary>
        /// Appended to the text by GetCharRangeHeight before measuring, so the measured height
        /// always includes one more line than the text itself produces.
        /// </summary>
        static string dummyLine = "\n.";
        static Bitmap checkbmp;
        /// <summary>
        /// Shared Graphics returned by GetGraphics, created on first request and kept for the life
        /// of the process.
        /// </summary>
        static Graphics g1;

        #endregion

        /// <summary>
        /// Lazily built 12x12 check image, created once through CreateCheckBitmap and reused by
        /// every RenderCheckBox call.
        /// </summary>
        static public Bitmap CheckBitmap
        {
            get
            {
                if (checkbmp == null)
                {
                    CreateCheckBitmap(ref checkbmp);
                }
                return checkbmp;
            }
        }


        #endregion "Header"

        #region "Graphics"

        #region "GraphicsText"

        /// <summary>
        /// Builds the default format for a control's text. Check boxes get a vertically centred,
        /// left-aligned label, and every other control type gets top-left text limited to whole
        /// lines.
        /// </summary>
        internal static StringFormat CreateStringFormat(ControlType cType)
        {
            // A clone is taken so that callers can change alignment and flags without touching the
            // GenericTypographic format.
            StringFormat sf = (StringFormat)StringFormat.GenericTypographic.Clone();
            if (cType == ControlType.CheckBox)
            {
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Near;
            }
            else
            {
                sf.LineAlignment = StringAlignment.Near;
                sf.Alignment = StringAlignment.Near;
                // Assigning FormatFlags replaces the clone's flags instead of adding to them;
                // LineLimit lays out only lines that fit entirely in the layout box.
                sf.FormatFlags = StringFormatFlags.LineLimit;
            }
            return sf;
        }

        /// <summary>
        /// Fills bound with backcolor, then draws text inset by a small horizontal pad. It uses
        /// either one rotated DrawString for the whole string (lines null) or one DrawString per
        /// prepared line. In inch mode it draws in points. Page unit and clip are restored before
        /// the border is drawn, so the border uses the caller's original unit and bound. The angle
        /// is applied only when lines is null.
        /// </summary>
        internal static void RenderTextBox(ref Graphics g, RectangleF bound, Color backcolor, string text, TextLineBase[] lines, Color forecolor, ref Font font, StringFormat stringformat, Angle angle, ref Border border)
        {
            bool changePageUnit = false;
            float pad = 2;
            // The clip and page unit are saved here because the inch branch switches the unit to
            // points; both are put back before the border is drawn.
            Region backup = g.Clip;
            GraphicsUnit gUnitBackup = g.PageUnit;
            RectangleF boundInPoint = bound;
            // The background is filled before any unit change, so it covers bound in the caller's
            // own unit.
            using (SolidBrush sb = new SolidBrush(backcolor))
                g.FillRectangle(sb, bound);

            // Inch mode draws in points, so the bound is multiplied by 72 and padded by 2 points
            // left and right. For example X = 1 in becomes 74 pt and Width = 2 in becomes 144 - 4
            // = 140 pt.
            if (g.PageUnit == GraphicsUnit.Inch)
            {
                changePageUnit = true;
                g.PageUnit = GraphicsUnit.Point;
                boundInPoint.X = bound.X * 72 + pad;
                boundInPoint.Y = bound.Y * 72 + pad;
                boundInPoint.Width = bound.Width * 72 - 2 * pad;
                // Only the top edge and the width lose padding; the height keeps the full bound
                // height.
                boundInPoint.Height = bound.Height * 72;
            }
            else
            {
                // In screen mode the 2-unit pad grows with the display scale, e.g. to 2.5 pixels
                // at 120 DPI.
                pad = ScaleToDpi(pad);
                boundInPoint.X = bound.X + pad;
                boundInPoint.Y = bound.Y + pad;
                boundInPoint.Width = bound.Width - 2 * pad;
                boundInPoint.Height = bound.Height;
            }

            using (SolidBrush sb = new SolidBrush(forecolor))
            {
                // Without prepared lines the whole string goes through a single DrawString, which
                // may be rotated by the transforms below.
                if (lines == null)
                {
                    GraphicsState gState = null;
                    // No transform: the padded box is used as is.
                    if (angle == Angle.Angle0)
                    {
                        //preserve x,y,width,height
                    }
                    else if (angle == Angle.Angle90)
                    {
                        gState = g.Save();

                        // The origin moves to the bottom-left of the box and the axes turn 270
                        // degrees, so text runs upward from that corner.
                        g.TranslateTransform(boundInPoint.X, boundInPoint.Y + boundInPoint.Height);
                        g.RotateTransform(270);

                        boundInPoint.X = 0;
                        boundInPoint.Y = 0;

                        // After a quarter turn the layout box's width runs along the original
                        // height, so width and height are swapped.
                        float tmpHeight = boundInPoint.Height;
                        boundInPoint.Height = boundInPoint.Width;
                        boundInPoint.Width = tmpHeight;
                    }
                    else if (angle == Angle.Angle180)
                    {
                        gState = g.Save();

                        // The origin moves to the bottom-right corner and the text is turned
                        // upside down; the box keeps its size.
                        g.TranslateTransform(boundInPoint.X + boundInPoint.Width, boundInPoint.Y + boundInPoint.Height);
                        g.RotateTransform(180);

                        boundInPoint.X = 0;
                        boundInPoint.Y = 0;
                    }
                    else if (angle == Angle.Angle270)
                    {
                        gState = g.Save();
                        // The origin moves to the top-right corner and the axes turn 90 degrees,
                        // so text runs downward; width and height are swapped below as in the
                        // 90-degree case.
                        g.TranslateTransform(boundInPoint.X + boundInPoint.Width, boundInPoint.Y);
                        g.RotateTransform(90);

                        boundInPoint.X = 0;
                        boundInPoint.Y = 0;

                        float tmpHeight = boundInPoint.Height;
                        boundInPoint.Height = boundInPoint.Width;
                        boundInPoint.Width = tmpHeight;

                    }
                    // The text is laid out inside boundInPoint, which after rotation starts at the
                    // new origin (0,0).
                    g.DrawString(text, font, sb, boundInPoint, stringformat);
                    if (gState != null)
                    {
                        // Restoring the saved state undoes the translate and rotate, so later
                        // drawing is not rotated.
                        g.Restore(gState);
                    }

                }
                else
                {
                    // Prepared lines are drawn one by one, each from its own StartIndex and
                    // Length, moving down by the line height; the angle is not applied on this
                    // path.
                    TextLineBase line;
                    float height;
                    for (int i = 0; i < lines.Length; i++)
                    {
                        line = lines[i];

                        // Line heights are in inches: 0.2 in becomes 14.4 pt in inch mode, or 0.2
                        // * 96 = 19.2 pixels scaled by the DPI ratio (24 at 120 DPI) on screen.
                        height = changePageUnit ? line.Height * 72 : ScaleToDpi(line.Height * 96);
                        // Each line's layout box is twice its height, so the line still has room
                        // if the font needs slightly more; the next line is still placed only one
                        // height lower.
                        boundInPoint.Height = height * 2;
                        // Newline entries and lines with no Data draw nothing but still advance
                        // the vertical position.
                        if (!line.IsNewLine && line.Data != null)
                        {
                            g.DrawString(line.Data.Substring(line.StartIndex, line.Length), font, sb, boundInPoint, stringformat);
                        }
                        boundInPoint.Y += height;
                    }

                }
            }

            // The page unit and clip go back to the caller's values before the border, which is
            // drawn in the original unit around the unpadded bound.
            g.PageUnit = gUnitBackup;
            g.Clip = backup;

            if (border != null)
            {
                border.Render(g, bound);
            }


        }


        /// <summary>
        /// Maps a ContentAlignment to StringFormat alignments for text drawn under one of the
        /// rotations used by RenderTextBox. Alignment runs along the text direction and
        /// LineAlignment runs across it, both measured in the rotated frame. Alignment values not
        /// listed for an angle leave sf unchanged.
        /// </summary>
        internal static void SetTextAlignment(ContentAlignment ta, Angle angle, ref StringFormat sf)
        {
            // Unrotated text maps directly: the top/middle/bottom part sets LineAlignment and the
            // left/center/right part sets Alignment.
            if (angle == Angle.Angle0)
            {
                if (ta == ContentAlignment.TopLeft)
                {
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Near;
                }
                else if (ta == ContentAlignment.TopCenter)
                {
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Center;
                }
                else if (ta == ContentAlignment.TopRight)
                {
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Far;
                }
                else if (ta == ContentAlignment.MiddleLeft)
                {
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Near;
                }
                else if (ta == ContentAlignment.MiddleCenter)
                {
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Center;
                }
                else if (ta == ContentAlignment.MiddleRight)
                {
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Far;
                }
                else if (ta == ContentAlignment.BottomLeft)
                {
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Near;
                }
                else if (ta == ContentAlignment.BottomCenter)
                {
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Center;
                }
                else if (ta == ContentAlignment.BottomRight)
                {
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Far;
                }
            }
            else if (angle == Angle.Angle90)
            {
                // At 90 degrees the text starts at the box's bottom-left and runs upward. Bottom
                // becomes Near along the text, and Left becomes Near across it. For example,
                // BottomLeft gives Near/Near and TopRight gives Far/Far.
                if (ta == ContentAlignment.BottomLeft)
                {
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Near;
                }
                else if (ta == ContentAlignment.MiddleLeft)
                {
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Center;
                }
                else if (ta == ContentAlignment.TopLeft)
                {
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Far;
                }
                else if (ta == ContentAlignment.BottomCenter)
                {
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Near;
                }
                else if (ta == ContentAlignment.MiddleCenter)
                {
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Center;
                }
                else if (ta == ContentAlignment.TopCenter)
                {
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Far;
                }
                else if (ta == ContentAlignment.BottomRight)
                {
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Near;
                }
                else if (ta == ContentAlignment.MiddleRight)
                {
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Center;
                }
                else if (ta == ContentAlignment.TopRight)
                {
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Far;
                }
            }
            else if (angle == Angle.Angle180)
            {
                // At 180 degrees both directions are reversed, so the bottom-right corner becomes
                // Near/Near and the top-left becomes Far/Far.
                if (ta == ContentAlignment.BottomRight)
                {
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Near;
                }
                else if (ta == ContentAlignment.BottomCenter)
                {
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Center;
                }
                else if (ta == ContentAlignment.BottomLeft)
                {
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Far;
                }
                else if (ta == ContentAlignment.MiddleRight)
                {
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Near;
                }
                else if (ta == ContentAlignment.MiddleCenter)
                {
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Center;
                }
                else if (ta == ContentAlignment.MiddleLeft)
                {
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Far;
                }
                else if (ta == ContentAlignment.TopRight)
                {
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Near;
                }
                else if (ta == ContentAlignment.TopCenter)
                {
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Center;
                }
                else if (ta == ContentAlignment.TopLeft)
                {
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Far;
                }
            }
            else if (angle == Angle.Angle270)
            {
                // At 270 degrees the text starts at the top-right and runs downward. Top becomes
                // Near along the text, and Right becomes Near across it. So TopRight gives
                // Near/Near and BottomLeft gives Far/Far.
                if (ta == ContentAlignment.TopRight)
                {
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Near;
                }
                else if (ta == ContentAlignment.MiddleRight)
                {
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Center;
                }
                else if (ta == ContentAlignment.BottomRight)
                {
                    sf.LineAlignment = StringAlignment.Near;
                    sf.Alignment = StringAlignment.Far;
                }
                else if (ta == ContentAlignment.TopCenter)
                {
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Near;
                }
                else if (ta == ContentAlignment.MiddleCenter)
                {
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Center;
                }
                else if (ta == ContentAlignment.BottomCenter)
                {
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Far;
                }
                else if (ta == ContentAlignment.TopLeft)
                {
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Near;
                }
                else if (ta == ContentAlignment.MiddleLeft)
                {
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Center;
                }
                else if (ta == ContentAlignment.BottomLeft)
                {
                    sf.LineAlignment = StringAlignment.Far;
                    sf.Alignment = StringAlignment.Far;
                }
            }

        }

        /// <summary>
        /// Replaces sf's format flags completely, so flags set earlier (for example by
        /// CreateStringFormat) are dropped.
        /// </summary>
        internal static void SetFormatFlags(bool wrap, bool rightToLeft, ref StringFormat sf)
        {
            // Wrapping text is limited to whole lines; otherwise wrapping is switched off.
            if (wrap)
                sf.FormatFlags = StringFormatFlags.LineLimit;
            else
                sf.FormatFlags = StringFormatFlags.NoWrap;

            // Right-to-left is added on top of the wrap choice, so it combines with either
            // setting.
            if (rightToLeft)
                sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
        }

        /// <summary>
        /// Returns, in inches, the height that txt needs when wrapped to width inches less
        /// padding on both sides. The measurement is done in points on the shared Graphics, whose
        /// page unit is restored even if the measurement throws. The call overwrites the measurable
        /// character ranges on sf.
        /// </summary>
        internal static float GetCharRangeHeight(ref StringFormat sf, ref Font font, ref string txt, float width, float pad)
        {
            // The shared Graphics is borrowed, so its page unit must be put back; the finally
            // block does that even when measuring fails.
            Graphics g = GetGraphics();
            GraphicsUnit gUnitBackup = g.PageUnit;
            RectangleF requiredRectF = RectangleF.Empty;
            // The dummy line is included so that a trailing newline still adds height; see
            // dummyLine.
            string tmpTxt = txt + dummyLine;
            try
            {

                g.PageUnit = GraphicsUnit.Point;
                CharacterRange[] charRange = { new CharacterRange(0, tmpTxt.Length) };
                // The layout width converts inches to points, truncates to an integer, and then
                // removes the pad on both sides. For example 2 in with pad 2 gives 144 - 4 = 140
                // pt. The height of 999999 points leaves the text room to wrap as far down as it
                // needs.
                RectangleF layoutRectF = new RectangleF(0, 0, (int)(width * 72) - 2 * pad, 999999);
                // A single range covering the whole string, dummy line included, so the one region
                // measured spans all of the text.
                sf.SetMeasurableCharacterRanges(charRange);
                Region[] measureRegions = g.MeasureCharacterRanges(tmpTxt, font, layoutRectF, sf);
                // The bounds of the one returned region give the height in points, because the
                // page unit is points at this moment.
                requiredRectF = measureRegions[0].GetBounds(g);

            }
            finally
            {
                g.PageUnit = gUnitBackup;
            }


            // Points to inches: a 36-point result returns 0.5.
            return requiredRectF.Height / 72;
        }
        #endregion

        #region "GraphicsImage"

        /// <summary>
        /// Draws an image at bound in device pixels. In inch mode the bound is first converted to
        /// pixels with the graphics DPI; in other modes the bound is taken as pixels already. The
        /// page unit and clip are restored afterwards.
        /// </summary>
        private static void RenderImage(Graphics g, Image Img, RectangleF bound)
        {
            if (g.PageUnit == GraphicsUnit.Inch)
            {
                SetResolution(ref bound, g.DpiX, g.DpiY);
            }
            else
            {
            }

            Region backup = g.Clip;
            GraphicsUnit gUnitBackup = g.PageUnit;

            // Drawing in pixels keeps the converted bound and the image size in the same unit.
            g.PageUnit = GraphicsUnit.Pixel;

            g.DrawImage(Img, bound.X, bound.Y, bound.Width, bound.Height);

            g.PageUnit = gUnitBackup;
            g.Clip = backup;





        }

        /// <summary>
        /// Converts a rectangle from inches to device pixels in place. For example a 1.5-inch width
        /// at 300 DPI becomes 450.
        /// </summary>
        internal static void SetResolution(ref RectangleF RectF, float DpiX, float DpiY)
        {
            RectF.X *= DpiX;
            RectF.Y *= DpiY;
            RectF.Width *= DpiX;
            RectF.Height *= DpiY;
        }

        /// <summary>
        /// Places an image in a box according to the size mode. Clip draws it at its natural size,
        /// positioned by alignment and cut to the box. Stretch fills the box. Zoom fits it inside
        /// the box with its aspect ratio kept. Any other mode draws nothing.
        /// </summary>
        internal static void DrawImageBox(Graphics g, RectangleF rectF, ref Image img, PictureAlignment pa, SizeMode sm)
        {
            if (sm == SizeMode.Clip)
            {
                // The draw position comes from ClipImage, which works out the image's own size in
                // the current page unit.
                PointF pt = ClipImage(g.PageUnit, img, rectF, pa);
                Region backup = g.Clip;
                // The clip is replaced by the box while drawing so that parts of an oversized
                // image outside the box are hidden; the caller's clip is put back right after.
                g.Clip = new Region(rectF);
                g.DrawImage(img, pt.X, pt.Y);
                g.Clip = backup;

            }
            else if (sm == SizeMode.Stretch)
            {
                // The image is scaled to fill the whole box, whatever its aspect ratio.
                g.DrawImage(img, rectF);
            }
            else if (sm == SizeMode.Zoom)
            {
                RectangleF newRectf = ZoomImage(img, rectF);
                // ZoomImage returns an offset relative to the box, so the box origin is added
                // here.
                newRectf.X += rectF.X;
                newRectf.Y += rectF.Y;
                g.DrawImage(img, newRectf);

            }
        }

        /// <summary>
        /// Fits the image inside the box with its aspect ratio kept and centres it on the leftover
        /// axis. It returns the position relative to the box. For example a 400x100 image in a
        /// 200x100 box first gets width 100*400/100 = 400. That is too wide, so the width becomes
        /// 200, the height 200*100/400 = 50, and Y = (100-50)/2 = 25.
        /// </summary>
        private static RectangleF ZoomImage(Image image, RectangleF rectF)
        {
            RectangleF retRectF;

            //Zoom mode
            retRectF = new RectangleF();
            //If image width is very large, the image just fixed to the bound width.
            //Else the image just fit image area by its original width.
            retRectF.Height = rectF.Height;
            retRectF.Width = rectF.Height * image.Width / image.Height;

            // When fitting to the box height makes the image wider than the box, it is fitted to
            // the width instead and centred vertically; otherwise it is centred horizontally.
            if (retRectF.Width > rectF.Width)
            {
                retRectF.Width = rectF.Width;
                retRectF.Height = rectF.Width * image.Height / image.Width;
                retRectF.Y = (rectF.Height - retRectF.Height) / 2;
                retRectF.X = 0;
            }
            else
            {
                retRectF.X = (rectF.Width - retRectF.Width) / 2;
                retRectF.Y = 0;
            }
            return retRectF;
        }

        /// <summary>
        /// Returns the top-left point for an unscaled image aligned in rectF. The image size is
        /// taken in inches from its pixel size and resolution, and is converted to scaled pixels
        /// only for the Display unit. Alignments other than those listed stay at the top-left.
        /// </summary>
        private static PointF ClipImage(GraphicsUnit gUnit, Image image, RectangleF rectF, PictureAlignment pa)
        {
            //used for clip image graphics.
            float ImgWidth = image.Width / image.HorizontalResolution;
            float ImgHeight = image.Height / image.VerticalResolution;
            PointF retPt = new PointF(rectF.X, rectF.Y);

            // For example a 192-pixel-wide image at 96 DPI is 2 in; at a scale ratio of 1.25 that
            // becomes 2 * 96 * 1.25 = 240 display units.
            if (gUnit == GraphicsUnit.Display)
            {
                float ratio = GetScaleDpi();
                ImgWidth *= 96 * ratio;
                ImgHeight *= 96 * ratio;
            }

            if (pa == PictureAlignment.TopLeft)
            {
                //default
            }
            else if (pa == PictureAlignment.TopRight)
            {
                // When the image is wider than the box this offset is negative, so the image hangs
                // out on the left and the clip in DrawImageBox hides that part.
                retPt.X += rectF.Width - ImgWidth;
            }
            else if (pa == PictureAlignment.Center)
            {
                retPt.X += (rectF.Width - ImgWidth) / 2;
                retPt.Y += (rectF.Height - ImgHeight) / 2;
            }
            else if (pa == PictureAlignment.BottomLeft)
            {
                retPt.Y += rectF.Height - ImgHeight;
            }
            else if (pa == PictureAlignment.BottomRight)
            {
                retPt.X += rectF.Width - ImgWidth;
                retPt.Y += rectF.Height - ImgHeight;
            }

            return retPt;
        }

        /// <summary>
        /// Returns a new bitmap of the same pixel size in which every pixel's alpha is multiplied
        /// by opacity (0 is fully transparent, 1 leaves it unchanged). The source image is not
        /// changed, and the caller owns the result.
        /// </summary>
        internal static System.Drawing.Bitmap SetImageOpacity(ref System.Drawing.Image img, float opacity)
        {
            //create a Bitmap the size of the image provided  
            System.Drawing.Bitmap result = new System.Drawing.Bitmap(img.Width, img.Height);

            //create a graphics object from the image  
            using (System.Drawing.Graphics gfx = System.Drawing.Graphics.FromImage(result))
            {
                //create a color matrix object  
                System.Drawing.Imaging.ColorMatrix matrix = new System.Drawing.Imaging.ColorMatrix();

                //set the opacity  
                matrix.Matrix33 = opacity;

                //create image attributes  
                using (System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes())
                {
                    //set the color(opacity) of the image  
                    attributes.SetColorMatrix(matrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);

                    //now draw the image  
                    gfx.DrawImage(img, new System.Drawing.Rectangle(0, 0, result.Width, result.Height), 0, 0, img.Width, img.Height, System.Drawing.GraphicsUnit.Pixel, attributes);
                }
            }

            // The color matrix starts as the identity, so only the alpha scale set through
            // Matrix33 changes the copied pixels.
            return result;
        }
        #endregion

        #region "GraphicsRenderDrawingType"

        /// <summary>
        /// Line width comes from GetLineWidth, so lineweight is interpreted in points regardless
        /// of the page unit.
        /// </summary>
        public static void RenderLine(ref Graphics g, float x1, float y1, float x2, float y2, Color linecolor, LineStyle linestyle, float lineweight)
        {
            // The pen width and dash pattern come from the shared helpers, so all drawing methods
            // here turn a given lineweight and style into the same pen.
            using (Pen p = new Pen(linecolor, GetLineWidth(ref g, lineweight)))
            {
                p.DashStyle = GetDashStyle(linestyle);
                g.DrawLine(p, x1, y1, x2, y2);
            }

        }

        /// <summary>
        /// Draws a connected polyline through the points in order with a single pen.
        /// </summary>
        public static void RenderLines(ref Graphics g, PointF[] points, Color linecolor, LineStyle linestyle, float lineweight)
        {
            using (Pen p = new Pen(linecolor, GetLineWidth(ref g, lineweight)))
            {
                p.DashStyle = GetDashStyle(linestyle);
                g.DrawLines(p, points);
            }

        }

        /// <summary>
        /// Fills the bound with backcolor and then outlines it, so the outline is drawn over the
        /// fill's edge. Shape styles other than Rectangle and Ellipse draw nothing.
        /// </summary>
        public static void RenderShape(ref Graphics g, RectangleF bound, ShapeStyle shapestyle, Color backcolor, Color linecolor, LineStyle linestyle, float lineweight)
        {
            using (Pen p = new Pen(linecolor, GetLineWidth(ref g, lineweight)))
            {
                p.DashStyle = GetDashStyle(linestyle);
                if (shapestyle == ShapeStyle.Rectangle)
                {
                    using (Brush b = new SolidBrush(backcolor))
                    {
                        g.FillRectangle(b, bound);
                    }
                    g.DrawRectangle(p, bound.X, bound.Y, bound.Width, bound.Height);
                }
                else if (shapestyle == ShapeStyle.Ellipse)
                {
                    using (Brush b = new SolidBrush(backcolor))
                    {
                        g.FillEllipse(b, bound);
                    }
                    g.DrawEllipse(p, bound);
                }
            }

        }

        /// <summary>
        /// A CrossSectionLine is a single vertical line at the left edge. Other types draw a frame
        /// whose horizontal edges depend on vertex: Both draws the full box, Top or Bottom draws
        /// only that edge plus the sides, and any other value draws only the two sides.
        /// </summary>
        public static void RenderCrossSectionControl(ref Graphics g, ControlType cType, RectangleF bound, Color backcolor, Color linecolor, LineStyle linestyle, float lineweight, CrossSectionVertex vertex)
        {
            // The pen is built the same way as in RenderLine, so lineweight follows GetLineWidth.
            using (Pen p = new Pen(linecolor, GetLineWidth(ref g, lineweight)))
            {
                p.DashStyle = GetDashStyle(linestyle);
                if (cType == ControlType.CrossSectionLine)
                {
                    g.DrawLine(p, bound.X, bound.Y, bound.X, bound.Y + bound.Height);
                }
                else
                {
                    // A transparent back colour skips the fill entirely, so whatever is underneath
                    // shows through the frame.
                    if (backcolor != Color.Transparent)
                    {
                        using (Brush b = new SolidBrush(backcolor))
                        {
                            g.FillRectangle(b, bound);
                        }
                    }

                    if (vertex == CrossSectionVertex.Both)
                    {
                        g.DrawRectangle(p, bound.X, bound.Y, bound.Width, bound.Height);
                    }
                    else if (vertex == CrossSectionVertex.Top)
                    {
                        // The points run up the left side, across the top and down the right side,
                        // leaving the bottom edge open.
                        PointF[] pts = { new PointF(bound.X, bound.Bottom), new PointF(bound.X, bound.Y), new PointF(bound.Right, bound.Y), new PointF(bound.Right, bound.Bottom) };
                        g.DrawLines(p, pts);
                    }
                    else if (vertex == CrossSectionVertex.Bottom)
                    {
                        // Same path mirrored: down the left side, along the bottom and up the
                        // right side, leaving the top open.
                        PointF[] pts = { new PointF(bound.X, bound.Y), new PointF(bound.X, bound.Bottom), new PointF(bound.Right, bound.Bottom), new PointF(bound.Right, bound.Y) };
                        g.DrawLines(p, pts);
                    }
                    else
                    {
                        g.DrawLine(p, new PointF(bound.X, bound.Y), new PointF(bound.X, bound.Bottom));
                        g.DrawLine(p, new PointF(bound.Right, bound.Y), new PointF(bound.Right, bound.Bottom));
                    }
                }
            }
        }


        /// <summary>
        /// Draws the background, the check mark if checked, the 12-unit box, the label and then the
        /// border. checkRectF and stringRectF are offsets from bound. In inch mode they are in
        /// inches. In screen mode they are in inches when isdmode is false and in pixels when it
        /// is true. border must not be null here.
        /// </summary>
        public static void RenderCheckBox(ref Graphics g, RectangleF bound, ref Font font, StringFormat stringformat, Color backcolor, Color forecolor, string text, bool ischecked, RectangleF stringRectF, RectangleF checkRectF, ref Border border, bool isdmode)
        {
            // The check box rectangle and label rectangle are built in three ways. In inch mode
            // the check box is a 0.125-inch square and the label rectangle is in points. In screen
            // mode without isdmode the offsets are inches scaled for DPI and turned into pixels.
            // With isdmode the offsets are pixels added straight to bound.
            RectangleF rectFCheck;
            RectangleF rectFString;
            if (g.PageUnit == GraphicsUnit.Inch)
            {
                // The check rectangle stays in inches while the string rectangle is converted to
                // points, because the label is drawn later in point units.
                rectFCheck = new RectangleF((checkRectF.X + bound.X), (checkRectF.Y + bound.Y), 0.125f, 0.125f);
                rectFString = new RectangleF((stringRectF.X + bound.X) * 72, (stringRectF.Y + bound.Y) * 72, stringRectF.Width * 72, stringRectF.Height * 72);
            }
            else
            {
                if (!isdmode)
                {
                    // For example a 0.1-inch offset at 120 DPI scales to 0.125 and then becomes 12
                    // pixels from bound.X.
                    checkRectF = ScaleToDpi(checkRectF, true);
                    stringRectF = ScaleToDpi(stringRectF, true);

                    rectFCheck = new RectangleF((checkRectF.X * 96) + bound.X, (checkRectF.Y * 96) + bound.Y, 12, 12);
                    rectFString = new RectangleF((stringRectF.X * 96) + bound.X, (stringRectF.Y * 96) + bound.Y, stringRectF.Width * 96, stringRectF.Height * 96);
                }
                else
                {
                    // In this mode the offsets are already pixels, and the box is a fixed 12x12
                    // pixels.
                    rectFCheck = new RectangleF((checkRectF.X + bound.X), (checkRectF.Y + bound.Y), 12, 12);
                    rectFString = new RectangleF((stringRectF.X + bound.X), (stringRectF.Y + bound.Y), stringRectF.Width, stringRectF.Height);
                }
            }


            using (SolidBrush sb = new SolidBrush(backcolor))
                g.FillRectangle(sb, bound);

            // The check image is drawn before the box outline, so the outline lies on top of it.
            if (ischecked)
            {
                if (g.PageUnit == GraphicsUnit.Inch)
                {
                    Region backup = g.Clip;
                    g.PageUnit = GraphicsUnit.Pixel;
                    // The bitmap is drawn in pixels so that its 12x12 pixels are not stretched to
                    // 12 inches.
                    g.DrawImage(CheckBitmap, rectFCheck.X * g.DpiX, rectFCheck.Y * g.DpiY);
                    g.PageUnit = GraphicsUnit.Inch;
                    g.Clip = backup;
                }
                else
                {
                    g.DrawImage(CheckBitmap, rectFCheck.X, rectFCheck.Y);
                }

            }

            // A pen 1/DpiX wide is one device pixel wide when the unit is inches.
            using (Pen p = new Pen(Color.Black, 1 / g.DpiX))
            {
                g.DrawRectangle(p, rectFCheck.X, rectFCheck.Y, rectFCheck.Width, rectFCheck.Height);
            }

            using (SolidBrush sb = new SolidBrush(forecolor))
            {
                // In inch mode the label is drawn in points to match rectFString; the unit and
                // clip go back to inches right after.
                if (g.PageUnit == GraphicsUnit.Inch)
                {
                    Region backup = g.Clip;
                    g.PageUnit = GraphicsUnit.Point;
                    g.DrawString(text, font, sb, rectFString, stringformat);
                    g.PageUnit = GraphicsUnit.Inch;
                    g.Clip = backup;
                }
                else
                {
                    g.DrawString(text, font, sb, rectFString, stringformat);
                }
            }


            // The border is drawn last, around the whole control bound, over everything else.
            border.Render(g, bound);

        }

        #endregion "GraphicsRenderDrawingType"

        #region "GraphicsRenderString"

        /// <summary>
        /// Win32 SendMessage, used here only to send EM_FORMATRANGE to a rich edit control handle.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        internal static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, IntPtr lParam);

        /// <summary>
        /// Sequential layout so these structures match the Win32 RECT, CHARRANGE and FORMATRANGE
        /// layouts that EM_FORMATRANGE reads and writes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public Int32 left;
            public Int32 top;
            public Int32 right;
            public Int32 bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct CHARRANGE
        {
            public Int32 cpMin;
            public Int32 cpMax;
        }

        /// <summary>
        /// rc is the area to format into and rcPage the whole page, both in twips. chrg is the
        /// character range, where a cpMax of -1 means to the end of the text.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct FORMATRANGE
        {
            public IntPtr hdc;
            public IntPtr hdcTarget;
            public RECT rc;
            public RECT rcPage;
            public CHARRANGE chrg;
        }

        /// <summary>
        /// Sends EM_FORMATRANGE to the rich edit control for characters charFrom..charTo, where -1
        /// means to the end. It formats into a box heightTwips tall and widthTwips wide with
        /// 75-twip side margins. charEnd receives the first character that did not fit. In
        /// measure-only mode it returns the height actually used in device pixels, rounded and plus
        /// 1; otherwise it returns 0.
        /// </summary>
        private static int FormatRange(IntPtr rtfHandle, IntPtr hdc, float DpiY, int widthTwips, int heightTwips, bool measureOnly, int charFrom, int charTo, out int charEnd)
        {
            // The 75-twip margins narrow the formatting rectangle on both sides; the page
            // rectangle keeps the full width.
            int lrMargins = 75;
            int textHeight = 0;
            CHARRANGE cr;
            cr.cpMin = charFrom;
            cr.cpMax = charTo;

            RECT rcBound;
            rcBound.top = 0;
            rcBound.bottom = heightTwips;
            rcBound.left = lrMargins;
            rcBound.right = widthTwips - lrMargins;

            RECT rcPageBound;
            rcPageBound.top = 0;
            rcPageBound.bottom = heightTwips;
            rcPageBound.left = 0;
            rcPageBound.right = widthTwips;

            FORMATRANGE fmtRange;
            fmtRange.chrg = cr;
            fmtRange.hdc = hdc;
            fmtRange.hdcTarget = hdc;
            fmtRange.rc = rcBound;
            fmtRange.rcPage = rcPageBound;

            // EM_FORMATRANGE measures without drawing when wParam is 0 and renders when it is
            // nonzero, so the flag is inverted here.
            int iMeasureOnly = measureOnly ? 0 : 1;
            // The structure is copied into unmanaged memory because the control reads it, and in
            // measure mode writes back the used area, through the lParam pointer.
            IntPtr lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmtRange));
            Marshal.StructureToPtr(fmtRange, lParam, false);
            charEnd = SendMessage(rtfHandle, EM_FORMATRANGE, iMeasureOnly, lParam);


            if (measureOnly)
            {
                // The control has written the area it actually used back into rc, so the structure
                // is read back before the memory is freed.
                fmtRange = (FORMATRANGE)Marshal.PtrToStructure(lParam, typeof(FORMATRANGE));
                // Twips to pixels, rounded and plus 1. For example rc.bottom = 1440 at 96 DPI
                // gives 96 + 1 = 97. The plus 1 keeps the result at least 1, so the measuring
                // loops never see a first height equal to their starting value of 0.
                textHeight = Convert.ToInt32(fmtRange.rc.bottom * DpiY / 1440) + 1;
            }
            Marshal.FreeCoTaskMem(lParam);
            return textHeight;
        }

        /// <summary>
        /// Rendering form of FormatRange. It builds the same rectangles with 75-twip margins and
        /// returns the message result directly, without reading back the used height.
        /// </summary>
        private static int FormatRange(IntPtr rtfHandle, IntPtr hdc, int widthTwips, int heightTwips, bool measureOnly, int charFrom, int charTo)
        {
            int lrMargins = 75;
            CHARRANGE cr;
            cr.cpMin = charFrom;
            cr.cpMax = charTo;

            RECT rcBound;
            rcBound.top = 0;
            rcBound.bottom = heightTwips;
            rcBound.left = lrMargins;
            rcBound.right = widthTwips - lrMargins;

            RECT rcPageBound;
            rcPageBound.top = 0;
            rcPageBound.bottom = heightTwips;
            rcPageBound.left = 0;
            rcPageBound.right = widthTwips;

            FORMATRANGE fmtRange;
            fmtRange.chrg = cr;
            fmtRange.hdc = hdc;
            fmtRange.hdcTarget = hdc;
            fmtRange.rc = rcBound;
            fmtRange.rcPage = rcPageBound;

            int iMeasureOnly = measureOnly ? 0 : 1;
            IntPtr lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmtRange));
            Marshal.StructureToPtr(fmtRange, lParam, false);
            int ret = SendMessage(rtfHandle, EM_FORMATRANGE, iMeasureOnly, lParam);

            Marshal.FreeCoTaskMem(lParam);
            return ret;
        }

        /// <summary>
        /// Sending EM_FORMATRANGE with a null lParam tells the control to release the formatting
        /// information it cached. Every measuring or rendering path here ends with this call, and
        /// any exception from it is ignored.
        /// </summary>
        private static void FormatRangeDone(IntPtr rtfHandle)
        {
            try
            {
                IntPtr lParam = new IntPtr(0);
                SendMessage(rtfHandle, EM_FORMATRANGE, 0, lParam);
            }
            catch { }

        }

        //For split text box
        internal static void SplitRTF(IntPtr rtfHandle, int textLength, float width, float height, float splitHeight, ref int charFrom, out float nextHeight, out float nextDelHeight)
        {
            // Splits a rich text box at splitHeight. It finds the first character beyond the part
            // that fits and returns in charFrom where the next box starts. It also returns the
            // height the remainder needs (nextHeight) and how much that differs from the remaining
            // nominal height (nextDelHeight). All sizes are in inches, and the control uses twips
            // (1440 per inch).
            Graphics g = GetGraphics();
            // The page unit backup and DpiX are read here but not used later; only DpiY feeds the
            // conversions.
            GraphicsUnit gUnitBackup = g.PageUnit;
            float DpiX = g.DpiX;
            float DpiY = g.DpiY;
            int wid, ht, splitht;
            // Inches to twips: 2.5 in becomes 3600.
            wid = (int)(width * 1440);
            ht = (int)(height * 1440);
            splitht = (int)(splitHeight * 1440);
            // The device context of the shared Graphics is held until the finally block, and no
            // GDI+ drawing is done on it in between.
            IntPtr hdc = g.GetHdc();
            int textHeight = 0;
            int charEnd = 0;
            nextHeight = 0;
            try
            {
                // First measures how much text from charFrom fits in the split height; charEnd is
                // the first character that does not fit.
                textHeight = FormatRange(rtfHandle, hdc, DpiY, wid, splitht, true, charFrom, -1, out charEnd);
                // From here on charFrom marks where the remaining text starts.
                charFrom = charEnd;
                if (charEnd < textLength)
                {
                    // The remaining text is measured against the rest of the nominal height, then
                    // against boxes that grow from each measurement.
                    int restht = ht - splitht;
                    do
                    {
                        int lastHeight = 0;
                        // Each chunk is measured until its height stops changing. A changed height
                        // becomes the next box height, about twice the measured pixels converted
                        // to twips.
                        while (charEnd < textLength)
                        {
                            textHeight = FormatRange(rtfHandle, hdc, DpiY, wid, restht, true, charFrom, -1, out charEnd);
                            // An unchanged height counts as stable. Moving charFrom past the chunk
                            // makes the next pass measure the text after it, and this also changes
                            // the value handed back to the caller.
                            if (textHeight == lastHeight)
                            {
                                charFrom = charEnd;
                                break;
                            }
                            else
                            {
                                lastHeight = textHeight;
                                // For example 50 pixels at 96 DPI gives (100 - 1) / 96 * 1440 =
                                // 1485 twips for the next measurement.
                                restht = (int)((textHeight * 2 - 1) / DpiY * 1440);
                            }

                        }
                        //measure next textbox
                        nextHeight += textHeight;
                    } while (charEnd < textLength);
                }


            }
            finally
            {
                g.ReleaseHdc(hdc);
            }
            // When nothing was left after the split, the remainder is given the nominal height
            // left over. Otherwise the summed pixel heights are converted to inches.
            if (nextHeight == 0)
            {
                nextHeight = (ht - splitht) / 1440f;
            }
            else
            {
                nextHeight = nextHeight / DpiY;
            }
            // For example a 3-inch box split at 1 inch leaves 2 inches nominal. If the remainder
            // measured 240 pixels at 96 DPI, nextHeight is 2.5 and nextDelHeight is 0.5.
            nextDelHeight = nextHeight - (ht - splitht) / 1440f;
            // The control's cached formatting data is released only after the device context has
            // been handed back.
            FormatRangeDone(rtfHandle);

        }

        /// <summary>
        /// Returns the total height in inches needed to lay out the characters from charFrom up
        /// to textLength at the given width. It uses the same grow-until-stable measurement as
        /// SplitRTF and sums the chunk heights in pixels before dividing by DpiY. When g is null it
        /// uses the shared Graphics.
        /// </summary>
        public static float MeasureRTF(Graphics g, IntPtr rtfHandle, int textLength, float widthInInch, float heightInInch, int charFrom = 0)
        {
            if (g == null)
                g = GetGraphics();
            float DpiX = g.DpiX;
            float DpiY = g.DpiY;
            GraphicsUnit gUnitBackup = g.PageUnit;
            int wid, ht;
            wid = (int)(widthInInch * 1440);
            ht = (int)(heightInInch * 1440);

            IntPtr hdc = g.GetHdc();
            // charStart moves forward as chunks become stable, and charEnd is what the control
            // reports. If charFrom is already at or beyond textLength, no measuring happens and 0
            // is returned.
            int charStart = charFrom;
            int charEnd = charFrom;
            int textHeight = 0;
            int totalHeight = 0;
            try
            {
                do
                {
                    int lastHeight = 0;
                    while (charEnd < textLength)
                    {
                        // The range ends at textLength instead of -1, so only the requested span
                        // is measured.
                        textHeight = FormatRange(rtfHandle, hdc, DpiY, wid, ht, true, charStart, textLength, out charEnd);
                        if (textHeight == lastHeight)
                        {
                            charStart = charEnd;
                            break;
                        }
                        else
                        {
                            lastHeight = textHeight;
                            // The box grows from the last measurement in the same way as in
                            // SplitRTF. ht is not reset between chunks, so each chunk starts from
                            // the previous chunk's final box height.
                            ht = (int)((textHeight * 2 - 1) / DpiY * 1440);
                        }

                    }
                    // Chunk heights add up in pixels and are turned into inches only once, at the
                    // end.
                    totalHeight += textHeight;

                } while (charEnd < textLength);
            }
            finally
            {
                g.ReleaseHdc(hdc);
            }

            FormatRangeDone(rtfHandle);
            // For example 288 pixels at 96 DPI returns 3 inches.
            return totalHeight / DpiY;
        }

        /// <summary>
        /// Renders characters charFrom..charTo of the rich edit control into a new image, a bitmap
        /// or a metafile sized to bound in device pixels. It can also paint that image, the
        /// background and the border onto inputGraphics. A charFrom of -1 skips rendering, so only
        /// the background and border are drawn (when drawing to the input graphics) and null is
        /// returned.
        /// </summary>
        internal static Image RenderRTF(Graphics inputGraphics, IntPtr rtfHandle, Color backcolor, Border border, RectangleF bound, bool DesignMode, bool rightToLeft, int charFrom, int charTo, bool useMetafile, bool drawToInputGraphics)
        {
            // oldDpiY is the shared measurement graphics' DPI and newDpiY is the target's; when
            // they differ the height is measured again on the target below.
            float oldDpiY = GetGraphics().DpiY;
            float newDpiY = inputGraphics.DpiY;
            Image res = null;
            if (charFrom != -1)
            {
                float top = bound.Top;
                float left = bound.Left;
                float width = bound.Width;
                float height = bound.Height;

                float parentUnit = 1f;
                float pageUnit = 1f;

                // In screen mode the bound is in 96-per-inch pixels, so parentUnit turns it into
                // inches. Above 96 DPI the width is also scaled down by 96/DPI.
                if (inputGraphics.PageUnit != GraphicsUnit.Inch)
                {
                    parentUnit = 1 / 96f;
                    pageUnit = (oldDpiY > 96) ? (96 / oldDpiY) : 1;


                }
                // For example at 120 DPI a 240-pixel-wide, 240-pixel-tall bound gives wid = 240 *
                // 0.8 / 96 * 1440 = 2880 twips and ht = 3600 twips.
                int wid = (int)(width * pageUnit * parentUnit * 1440);
                int ht = (int)(height * parentUnit * 1440);
                // In inch mode the width and height become device pixels for sizing the image; the
                // twip sizes were already computed from inches.
                if (inputGraphics.PageUnit == GraphicsUnit.Inch)
                {
                    top *= inputGraphics.DpiX;
                    left *= inputGraphics.DpiX;
                    width *= inputGraphics.DpiX;
                    height *= inputGraphics.DpiY;
                }

                // When the target's DPI differs, the text may need more height there, so it is
                // measured on the target and the image is made taller if needed. Any failure keeps
                // the original height.
                if (oldDpiY != newDpiY)
                {
                    try
                    {
                        float htActual = MeasureRTF(inputGraphics, rtfHandle, charTo, wid / 1440f, ht / 1440f, charFrom);
                        htActual *= 1440;
                        if (htActual > ht)
                        {
                            ht = (int)htActual;
                            height = (ht / 1440f) * (inputGraphics.DpiY);
                        }
                    }
                    catch { }
                }



                // Design mode, right-to-left text and callers that refuse metafiles get a bitmap,
                // and in those cases the result is always painted onto inputGraphics.
                if (DesignMode || rightToLeft || (!useMetafile))
                {
                    res = new Bitmap((int)width, (int)height);
                    drawToInputGraphics = true;
                }
                else
                {
                    // Otherwise the text is recorded into a metafile based on the target's device
                    // context.
                    res = GetMetaFile(inputGraphics, width, height);
                }

                Graphics temp = Graphics.FromImage(res);
                using (Brush b = new SolidBrush(backcolor))
                {
                    // The image is filled with backcolor first, so areas the rich text leaves
                    // blank get the control's colour.
                    temp.FillRectangle(b, 0, 0, width, height);
                }

                IntPtr hdc = temp.GetHdc();
                try
                {
                    // The control renders the range straight into the image's device context at
                    // the twip size computed above.
                    FormatRange(rtfHandle, hdc, wid, ht, false, charFrom, charTo);
                }
                finally
                {
                    temp.ReleaseHdc(hdc);
                    temp.Dispose();
                }
                // Cached formatting data is released only after the image's device context has
                // been handed back.
                FormatRangeDone(rtfHandle);
            }


            // The background is painted onto the target at bound before the image, and the border
            // last. The image is disposed once it has been drawn.
            if (drawToInputGraphics)
            {
                using (Brush b = new SolidBrush(backcolor))
                    inputGraphics.FillRectangle(b, bound);

                if (res != null)
                {
                    RenderImage(inputGraphics, res, bound);
                    res.Dispose();
                }
                border.Render(inputGraphics, bound);
            }

            return res;
        }

        #endregion

        #region "GraphicsConvert"

        /// <summary>
        /// Returns a bitmap of the field's code text made by the barcode graphics object for the
        /// field, using the field's own DPI. When no barcode graphics is available the result is
        /// null.
        /// </summary>
        internal static Image GetBarcodeGraphics(BarcodeField field)
        {
            Image res = null;


            BarcodeGraphics barcodeGraphics = BarcodeField.GetBarcodeGraphics(field);
            if (barcodeGraphics != null)
            {
                float dpiX = field.barBaseData.DpiX;
                float dpiY = field.barBaseData.DpiY;
                res = barcodeGraphics.SaveAsBitmap(field.codeText, dpiX, dpiY);
            }
            else
            {
                res = null;
            }
            return res;

        }

        /// <summary>
        /// Renders a rich text field into an image sized from its inch dimensions at 96 DPI scaled
        /// for the display. It returns the metafile produced by RichTextField.Render when there is
        /// one, and otherwise the bitmap it used as the drawing surface.
        /// </summary>
        internal static Image RenderRTF(ref RichTextField richField, bool useMetafile)
        {
            float DpiX = 96;
            float DpiY = 96;
            // For example a 2-inch width at 120 DPI gives 2 * 96 * 1.25 = 240 pixels, and the
            // bitmap size rounds up to whole pixels.
            float width = ScaleToDpi(richField.Width * DpiX);
            float height = ScaleToDpi(richField.Height * DpiY);
            Image dummy = new Bitmap((int)Math.Ceiling(width), (int)Math.Ceiling(height));
            Graphics g = Graphics.FromImage(dummy);
            // The last argument is true exactly when no metafile is requested, so in that case the
            // render is asked to paint onto the bitmap's graphics.
            Image result = RichTextField.Render(g, richField, new RectangleF(0, 0, width, height), useMetafile, !useMetafile);
            g.Dispose();

            if (result != null)
            {
                // When the render produced a metafile, the bitmap surface is not needed, so it is
                // disposed and the metafile is returned.
                if (result is Metafile)
                {
                    if (dummy != null)
                    {
                        dummy.Dispose();
                        dummy = null;
                    }
                    return result;
                }
            }
            // In every other case, including a null result, the bitmap itself is returned.
            return dummy;
        }

        #endregion


        #endregion "Graphics"

        #region "Utilities"

        #region "UtililiesConvert"

        /// <summary>
        /// Splits a ContentAlignment into horizontal and vertical string alignments:
        /// top/middle/bottom map to Near/Center/Far for VAlign, and left/center/right do the same
        /// for HAlign.
        /// </summary>
        public static void SetAlignment(ContentAlignment align, out StringAlignment HAlign, out StringAlignment VAlign)
        {
            if (align == ContentAlignment.TopLeft)
            {
                VAlign = StringAlignment.Near;
                HAlign = StringAlignment.Near;
            }
            else if (align == ContentAlignment.TopCenter)
            {
                VAlign = StringAlignment.Near;
                HAlign = StringAlignment.Center;
            }
            else if (align == ContentAlignment.TopRight)
            {
                VAlign = StringAlignment.Near;
                HAlign = StringAlignment.Far;
            }
            else if (align == ContentAlignment.MiddleLeft)
            {
                VAlign = StringAlignment.Center;
                HAlign = StringAlignment.Near;
            }
            else if (align == ContentAlignment.MiddleCenter)
            {
                VAlign = StringAlignment.Center;
                HAlign = StringAlignment.Center;
            }
            else if (align == ContentAlignment.MiddleRight)
            {
                VAlign = StringAlignment.Center;
                HAlign = StringAlignment.Far;
            }
            else if (align == ContentAlignment.BottomLeft)
            {
                VAlign = StringAlignment.Far;
                HAlign = StringAlignment.Near;
            }
            else if (align == ContentAlignment.BottomCenter)
            {
                VAlign = StringAlignment.Far;
                HAlign = StringAlignment.Center;
            }
            else
            {
                // BottomRight, and any value not matched above, gives Far/Far.
                VAlign = StringAlignment.Far;
                HAlign = StringAlignment.Far;
            }
        }

        #endregion "UtililiesConvert"

        #region "UtililiesGraphics"

        /// <summary>
        /// Turns a lineweight into a pen width for the current page unit. Inch mode multiplies by
        /// 0.0138 and other units by 1.035. For example a lineweight of 2 gives 0.0276 in, or 2.07
        /// pixels.
        /// </summary>
        private static float GetLineWidth(ref Graphics g, float linewidth)
        {
            if (g.PageUnit == GraphicsUnit.Inch)
            {
                return linewidth * 0.0138f;
            }
            else
            {
                return linewidth * 1.035f;
            }
        }

        /// <summary>
        /// Values not listed fall back to a solid line.
        /// </summary>
        private static DashStyle GetDashStyle(LineStyle linestyle)
        {
            if (linestyle == LineStyle.Solid)
            {
                return DashStyle.Solid;
            }
            else if (linestyle == LineStyle.Dash)
            {
                return DashStyle.Dash;
            }
            else if (linestyle == LineStyle.DashDot)
            {
                return DashStyle.DashDot;
            }
            else if (linestyle == LineStyle.DashDotDot)
            {
                return DashStyle.DashDotDot;
            }
            else if (linestyle == LineStyle.Dot)
            {
                return DashStyle.Dot;
            }
            else return DashStyle.Solid;
        }

        /// <summary>
        /// Replaces bmp with a new 12x12 bitmap and draws the fixed check image into it;
        /// CheckBitmap calls this once and keeps the result.
        /// </summary>
        internal static void CreateCheckBitmap(ref Bitmap bmp)
        {
            bmp = new Bitmap(12, 12, PixelFormat.Format24bppRgb);
            DrawCheckBitmap(ref bmp);

        }

        /// <summary>
        /// MakeTransparent runs before the pixels are set, and the black pixels are written
        /// afterwards. RenderCheckBox draws this 12x12 bitmap at the top-left of its box when the
        /// control is checked.
        /// </summary>
        internal static void DrawCheckBitmap(ref Bitmap bmp)
        {
            bmp.MakeTransparent();

            bmp.SetPixel(8, 2, Color.Black);
            bmp.SetPixel(9, 2, Color.Black);
            bmp.SetPixel(8, 3, Color.Black);
            bmp.SetPixel(9, 3, Color.Black);
            bmp.SetPixel(7, 4, Color.Black);
            bmp.SetPixel(8, 4, Color.Black);
            bmp.SetPixel(7, 5, Color.Black);
            bmp.SetPixel(8, 5, Color.Black);
            bmp.SetPixel(3, 6, Color.Black);
            bmp.SetPixel(4, 6, Color.Black);
            bmp.SetPixel(6, 6, Color.Black);
            bmp.SetPixel(7, 6, Color.Black);
            bmp.SetPixel(3, 7, Color.Black);
            bmp.SetPixel(4, 7, Color.Black);
            bmp.SetPixel(6, 7, Color.Black);
            bmp.SetPixel(7, 7, Color.Black);
            bmp.SetPixel(4, 8, Color.Black);
            bmp.SetPixel(5, 8, Color.Black);
            bmp.SetPixel(6, 8, Color.Black);
            bmp.SetPixel(4, 9, Color.Black);
            bmp.SetPixel(5, 9, Color.Black);
            bmp.SetPixel(6, 9, Color.Black);
            bmp.SetPixel(5, 10, Color.Black);

        }
        #endregion

        #region "UtililiesImages"

        /// <summary>
        /// Decodes an image from a byte array and returns null for a null buffer or bytes that
        /// cannot be decoded.
        /// </summary>
        public static Image ImageFromBytes(byte[] buffer)
        {
            Image img;
            if (buffer == null)
                return null;

            // When the buffer is longer than 78 bytes and starts with the byte values 21 and 28,
            // decoding is first tried from offset 78, skipping that leading block.
            if (buffer.Length > 78 &&
                buffer[0] == 21 &&
                buffer[1] == 28)
            {
                img = DecodeImageAt(buffer, 78);
            }
            else
                img = null;

            // If the prefix is absent or decoding past it failed, the whole buffer is decoded from
            // the start.
            if (img == null)
                img = DecodeImageAt(buffer, 0);

            return img;
        }

        /// <summary>
        /// Returns null instead of throwing when the bytes from offset on are not an image GDI+ can
        /// read.
        /// </summary>
        private static Image DecodeImageAt(byte[] buffer, int offset)
        {
            MemoryStream stream = null;
            Image img;
            if (buffer == null)
                return null;

            try
            {
                // The stream is left open, because Image.FromStream needs its stream for as long
                // as the image is used.
                stream = new MemoryStream(buffer, offset, buffer.Length - offset);
                img = Image.FromStream(stream);
            }
            catch
            {
                img = null;
            }
            return img;
        }
        #endregion

        #region "UtililiesGraphics"

        /// <summary>
        /// Creates an empty EMF metafile, recorded into memory, that takes its reference resolution
        /// from g's device context. Its frame is width x height in pixels.
        /// </summary>
        private static Metafile GetMetaFile(Graphics g, float width, float height)
        {
            Metafile metafile;//This resolution is the resolution of parent graphics, thus use Unit.Pixel.
            IntPtr hdc = g.GetHdc();
            try
            {
                // The device context is only needed while the metafile is constructed, so it is
                // released in finally right after.
                metafile = new Metafile(new MemoryStream(), hdc, new RectangleF(0, 0, width, height), MetafileFrameUnit.Pixel, EmfType.EmfOnly);
            }
            finally
            {
                g.ReleaseHdc(hdc);
            }

            return metafile;

        }
        #endregion

        #region "UtililiesGlobal"

        /// <summary>
        /// All measuring in this class shares the one Graphics returned here.
        /// </summary>
        public static Graphics GetGraphics()
        {
            if (g1 == null)
            {
                g1 = Helper.CreateGraphics();
            }
            return g1;
        }

        /// <summary>
        /// For example DpiX 120 gives 1.25 and DpiX 96 gives 1. The value is computed once and
        /// cached in scaleDpi.
        /// </summary>
        public static float GetScaleDpi()
        {
            if (scaleDpi == 0)
            {
                Graphics tmp = GetGraphics();
                scaleDpi = tmp.DpiX / 96;
            }
            return scaleDpi;
        }

        /// <summary>
        /// Multiplies a length by the display scale, e.g. 12 becomes 15 at a ratio of 1.25.
        /// </summary>
        public static float ScaleToDpi(float x)
        {
            return GetScaleDpi() * x;
        }

        /// <summary>
        /// Width and height are always scaled; X and Y are scaled only when scaleXY is set. For
        /// example, at 120 DPI (ratio 1.25) a 12x12 rectangle becomes 15x15.
        /// </summary>
        public static RectangleF ScaleToDpi(RectangleF r, bool scaleXY)
        {
            float ratio = GetScaleDpi();
            if (scaleXY)
            {
                r.X *= ratio;
                r.Y *= ratio;
            }
            r.Width *= ratio;
            r.Height *= ratio;
            return r;
        }

        #endregion

        #endregion

    }


    #endregion

}
