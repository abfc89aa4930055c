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
    #region "Class obtaDexGraphics_zm"

    /// <summary>
    /// Summary description for obtaDexGraphics1.
    /// </summary>
    public class obtaDexGraphics_zm
    {

        #region "Header"

        #region "Member Variables"

        /// <summary>
        /// Cached ratio of the shared Graphics' horizontal DPI to 96, filled lazily by GetScaleDpi.
        /// Zero means not yet computed, so a DPI that truly yields zero would be recomputed on
        /// every call.
        /// </summary>
        static private float scaleDpi_pm;
        const int WM_USER_pm = 0x400;
        const int EM_FORMATRANGE_pm = WM_USER_pm + 57;
        /// <summary>
        /// Appended before measuring so trailing newlines and the last line count toward the
        /// measured height. Without it, text ending in a line break would measure one line short.
        /// </summary>
        static string dummyLine_pm = "\n.";
        static Bitmap checkbmp_pm;
        static Graphics g1_pm;

        #endregion

        /// <summary>
        /// Lazily builds the shared 12x12 check glyph once and reuses it for every check box.
        /// Callers must not dispose the returned bitmap, because later calls return the same
        /// instance.
        /// </summary>
        static public Bitmap CheckBitmap_zm
        {
            get
            {
                if (checkbmp_pm == null)
                {
                    CreateCheckBitmap(ref checkbmp_pm);
                }
                return checkbmp_pm;
            }
        }


        #endregion "Header"

        #region "STEP 2: GRAPHICS"

        #region "GraphicsText"

        /// <summary>
        /// Starts from a clone of GenericTypographic so callers can change the result without
        /// touching the shared global format. Check boxes center vertically, and everything else
        /// aligns top-left and uses LineLimit so partly visible lines are dropped.
        /// </summary>
        internal static StringFormat CreateStringFormat(ControlType cType)
        {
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
                sf.FormatFlags = StringFormatFlags.LineLimit;
            }
            return sf;
        }

        /// <summary>
        /// Draws either free text, with optional rotation, or pre-split lines stacked from the top.
        /// In inch mode it switches to points so that font sizes and padding line up. Page unit and
        /// clip are restored afterwards, and the border is drawn last in the original units over
        /// the unpadded bound.
        /// </summary>
        internal static void RenderTextBox(ref Graphics g_pm, RectangleF bound_pm, Color backcolor_pm, string text_pm, TextLineBase[] lines_pm, Color forecolor_pm, ref Font font_pm, StringFormat stringformat_pm, Angle angle_pm, ref Border border_pm)
        {
            bool changePageUnit = false;
            // Padding is 2 points in inch mode, or 2 device-independent pixels scaled by DPI
            // otherwise. Left and right are both padded, but only the top is offset, so the height
            // is left unpadded.
            float pad_pm = 2;
            Region backup = g_pm.Clip;
            GraphicsUnit gUnitBackup = g_pm.PageUnit;
            RectangleF boundInPoint = bound_pm;
            using (SolidBrush sb = new SolidBrush(backcolor_pm))
                g_pm.FillRectangle(sb, bound_pm);

            // A 1 x 0.5 inch box at (1, 1) becomes X=74, Y=74, Width=68, Height=36 points.
            if (g_pm.PageUnit == GraphicsUnit.Inch)
            {
                changePageUnit = true;
                g_pm.PageUnit = GraphicsUnit.Point;
                boundInPoint.X = bound_pm.X * 72 + pad_pm;
                boundInPoint.Y = bound_pm.Y * 72 + pad_pm;
                boundInPoint.Width = bound_pm.Width * 72 - 2 * pad_pm;
                boundInPoint.Height = bound_pm.Height * 72;
            }
            else
            {
                pad_pm = ScaleToDpi_zm(pad_pm);
                boundInPoint.X = bound_pm.X + pad_pm;
                boundInPoint.Y = bound_pm.Y + pad_pm;
                boundInPoint.Width = bound_pm.Width - 2 * pad_pm;
                boundInPoint.Height = bound_pm.Height;
            }

            using (SolidBrush sb = new SolidBrush(forecolor_pm))
            {
                if (lines_pm == null)
                {
                    // gState is set only for rotated cases, so the Angle0 path never calls
                    // Restore.
                    GraphicsState gState = null;
                    if (angle_pm == Angle.Angle0)
                    {
                        //preserve x,y,width,height
                    }
                    else if (angle_pm == Angle.Angle90)
                    {
                        gState = g_pm.Save();

                        // For 90 degrees the origin moves to the bottom-left corner and rotates
                        // 270. Text then runs upward, so the box's width and height are swapped
                        // for layout.
                        g_pm.TranslateTransform(boundInPoint.X, boundInPoint.Y + boundInPoint.Height);
                        g_pm.RotateTransform(270);

                        boundInPoint.X = 0;
                        boundInPoint.Y = 0;

                        float tmpHeight = boundInPoint.Height;
                        boundInPoint.Height = boundInPoint.Width;
                        boundInPoint.Width = tmpHeight;
                    }
                    else if (angle_pm == Angle.Angle180)
                    {
                        gState = g_pm.Save();

                        // For 180 degrees the origin moves to the bottom-right corner. Width and
                        // height keep their roles, so no swap is needed.
                        g_pm.TranslateTransform(boundInPoint.X + boundInPoint.Width, boundInPoint.Y + boundInPoint.Height);
                        g_pm.RotateTransform(180);

                        boundInPoint.X = 0;
                        boundInPoint.Y = 0;
                    }
                    else if (angle_pm == Angle.Angle270)
                    {
                        gState = g_pm.Save();
                        // For 270 degrees the origin moves to the top-right corner and rotates 90.
                        // Text runs downward, so the dimensions are swapped, as in the 90 case.
                        g_pm.TranslateTransform(boundInPoint.X + boundInPoint.Width, boundInPoint.Y);
                        g_pm.RotateTransform(90);

                        boundInPoint.X = 0;
                        boundInPoint.Y = 0;

                        float tmpHeight = boundInPoint.Height;
                        boundInPoint.Height = boundInPoint.Width;
                        boundInPoint.Width = tmpHeight;

                    }
                    g_pm.DrawString(text_pm, font_pm, sb, boundInPoint, stringformat_pm);
                    if (gState != null)
                    {
                        g_pm.Restore(gState);
                    }

                }
                else
                {
                    TextLineBase line;
                    float height;
                    for (int i = 0; i < lines_pm.Length; i++)
                    {
                        line = lines_pm[i];

                        // line.Height is in inches. In inch mode it is converted to points (x72),
                        // and otherwise to 96-DPI pixels scaled to screen DPI. For example, 0.25
                        // in becomes 18 pt, or 24 px at 100% scaling.
                        height = changePageUnit ? line.Height * 72 : ScaleToDpi_zm(line.Height * 96);
                        // The layout box is made twice the line height so that LineLimit does not
                        // drop a line whose glyphs run slightly past the nominal height. Each line
                        // still advances Y by only one height.
                        boundInPoint.Height = height * 2;
                        // New-line markers only advance Y and draw nothing. Entries without Data
                        // are skipped the same way.
                        if (!line.IsNewLine && line.Data != null)
                        {
                            g_pm.DrawString(line.Data.Substring(line.StartIndex, line.Length), font_pm, sb, boundInPoint, stringformat_pm);
                        }
                        boundInPoint.Y += height;
                    }

                }
            }

            g_pm.PageUnit = gUnitBackup;
            g_pm.Clip = backup;

            if (border_pm != null)
            {
                border_pm.Render(g_pm, bound_pm);
            }


        }


        /// <summary>
        /// Maps the content alignment seen on the page to the StringFormat alignments in the
        /// rotated frame that RenderTextBox sets up. For a rotation, the same visual corner
        /// corresponds to a different near/far pair, so each angle has its own table. Alignment
        /// values or angles that are not listed leave sf unchanged.
        /// </summary>
        internal static void SetTextAlignment(ContentAlignment ta, Angle angle_pm, ref StringFormat sf)
        {
            if (angle_pm == Angle.Angle0)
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
            else if (angle_pm == Angle.Angle90)
            {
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
            else if (angle_pm == Angle.Angle180)
            {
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
            else if (angle_pm == Angle.Angle270)
            {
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
        /// Replaces any existing FormatFlags rather than merging with them. Right-to-left is added
        /// only after the wrap flag has been set.
        /// </summary>
        internal static void SetFormatFlags(bool wrap_pm, bool rightToLeft_pm, ref StringFormat sf)
        {
            if (wrap_pm)
                sf.FormatFlags = StringFormatFlags.LineLimit;
            else
                sf.FormatFlags = StringFormatFlags.NoWrap;

            if (rightToLeft_pm)
                sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
        }

        /// <summary>
        /// Returns, in inches, the height that txt_pm needs when wrapped to width_pm inches less
        /// padding on both sides. The measurement is done in points on the shared Graphics, whose
        /// page unit is restored even if the measurement throws. The call overwrites the measurable
        /// character ranges on sf.
        /// </summary>
        internal static float GetCharRangeHeight(ref StringFormat sf, ref Font font_pm, ref string txt_pm, float width_pm, float pad_pm)
        {
            Graphics g_pm = GetGraphics_zm();
            GraphicsUnit gUnitBackup = g_pm.PageUnit;
            RectangleF requiredRectF = RectangleF.Empty;
            // The dummy line is included so that a trailing newline still adds height; see
            // dummyLine_pm.
            string tmpTxt = txt_pm + dummyLine_pm;
            try
            {

                g_pm.PageUnit = GraphicsUnit.Point;
                CharacterRange[] charRange = { new CharacterRange(0, tmpTxt.Length) };
                // The width is truncated to whole points before padding is subtracted, and the
                // height 999999 acts as effectively unbounded. For example, width 2 in and pad 2
                // give a layout width of 144 - 4 = 140 pt.
                RectangleF LayourRectF = new RectangleF(0, 0, (int)(width_pm * 72) - 2 * pad_pm, 999999);
                sf.SetMeasurableCharacterRanges(charRange);
                Region[] measureRegions = g_pm.MeasureCharacterRanges(tmpTxt, font_pm, LayourRectF, sf);
                requiredRectF = measureRegions[0].GetBounds(g_pm);

            }
            finally
            {
                g_pm.PageUnit = gUnitBackup;
            }


            // Points to inches: 72 pt = 1 in.
            return requiredRectF.Height / 72;
        }
        #endregion

        #region "GraphicsImage"

        /// <summary>
        /// Draws in device pixels. In inch mode the bound is first converted from inches to pixels
        /// using the target DPI; otherwise the bound is assumed to be in pixels already.
        /// </summary>
        private static void RenderImage_pm(Graphics g_pm, Image Img_pm, RectangleF bound_pm)
        {
            if (g_pm.PageUnit == GraphicsUnit.Inch)
            {
                SetResolution(ref bound_pm, g_pm.DpiX, g_pm.DpiY);
            }
            else
            {
            }

            Region backup = g_pm.Clip;
            GraphicsUnit gUnitBackup = g_pm.PageUnit;

            g_pm.PageUnit = GraphicsUnit.Pixel;

            g_pm.DrawImage(Img_pm, bound_pm.X, bound_pm.Y, bound_pm.Width, bound_pm.Height);

            g_pm.PageUnit = gUnitBackup;
            g_pm.Clip = backup;





        }

        /// <summary>
        /// Converts a rectangle from inches to device pixels in place. For example, at 300 DPI a
        /// 0.5 in offset becomes 150 px.
        /// </summary>
        internal static void SetResolution(ref RectangleF RectF_pm, float DpiX_pm, float DpiY_pm)
        {
            RectF_pm.X *= DpiX_pm;
            RectF_pm.Y *= DpiY_pm;
            RectF_pm.Width *= DpiX_pm;
            RectF_pm.Height *= DpiY_pm;
        }

        /// <summary>
        /// Clip draws the image at its natural size, placed by alignment and clipped to the box.
        /// Stretch fills the box. Zoom keeps the aspect ratio and centers the image. Other size
        /// modes draw nothing.
        /// </summary>
        internal static void DrawImageBox(Graphics g_pm, RectangleF rectF_pm, ref Image img_pm, PictureAlignment pa_pm, SizeMode sm_pm)
        {
            if (sm_pm == SizeMode.Clip)
            {
                PointF pt = ClipImage_pm(g_pm.PageUnit, img_pm, rectF_pm, pa_pm);
                Region backup = g_pm.Clip;
                // The previous clip is restored afterwards so later drawing on this Graphics is
                // not confined to the image box.
                g_pm.Clip = new Region(rectF_pm);
                g_pm.DrawImage(img_pm, pt.X, pt.Y);
                g_pm.Clip = backup;

            }
            else if (sm_pm == SizeMode.Stretch)
            {
                g_pm.DrawImage(img_pm, rectF_pm);
            }
            else if (sm_pm == SizeMode.Zoom)
            {
                RectangleF newRectf = ZoomImage_pm(img_pm, rectF_pm);
                // ZoomImage_pm returns an offset relative to the box, so the box origin is added
                // here.
                newRectf.X += rectF_pm.X;
                newRectf.Y += rectF_pm.Y;
                g_pm.DrawImage(img_pm, newRectf);

            }
        }

        /// <summary>
        /// Fits the image inside the box while keeping its aspect ratio, centered on the axis with
        /// spare room. For example, a 200x100 image in a 100x100 box first tries height 100 and
        /// width 200. That is too wide, so it becomes 100x50 with Y=25. An image of zero height
        /// makes the first division fail or give infinity.
        /// </summary>
        private static RectangleF ZoomImage_pm(Image image_pm, RectangleF rectF_pm)
        {
            RectangleF retRectF;

            //Zoom mode
            retRectF = new RectangleF();
            //If image width is very large, the image just fixed to the bound width.
            //Else the image just fit image area by its original width.
            retRectF.Height = rectF_pm.Height;
            retRectF.Width = rectF_pm.Height * image_pm.Width / image_pm.Height;

            if (retRectF.Width > rectF_pm.Width)
            {
                retRectF.Width = rectF_pm.Width;
                retRectF.Height = rectF_pm.Width * image_pm.Height / image_pm.Width;
                retRectF.Y = (rectF_pm.Height - retRectF.Height) / 2;
                retRectF.X = 0;
            }
            else
            {
                retRectF.X = (rectF_pm.Width - retRectF.Width) / 2;
                retRectF.Y = 0;
            }
            return retRectF;
        }

        /// <summary>
        /// Computes the top-left position of an image drawn at natural size for a given alignment.
        /// Image size comes from pixels / DPI, in inches, and is converted to scaled display pixels
        /// only for GraphicsUnit.Display. Alignments that are not handled fall back to the top-left
        /// of the box.
        /// </summary>
        private static PointF ClipImage_pm(GraphicsUnit gUnit_pm, Image image_pm, RectangleF rectF_pm, PictureAlignment pa_pm)
        {
            //used for clip image graphics.
            float ImgWidth = image_pm.Width / image_pm.HorizontalResolution;
            float ImgHeight = image_pm.Height / image_pm.VerticalResolution;
            PointF retPt = new PointF(rectF_pm.X, rectF_pm.Y);

            if (gUnit_pm == GraphicsUnit.Display)
            {
                // For example, a 96-pixel image at 96 DPI is 1 in, which becomes 96 x 1.25 = 120
                // units at 120 DPI.
                float ratio = GetScaleDpi();
                ImgWidth *= 96 * ratio;
                ImgHeight *= 96 * ratio;
            }

            if (pa_pm == PictureAlignment.TopLeft)
            {
                //default
            }
            else if (pa_pm == PictureAlignment.TopRight)
            {
                retPt.X += rectF_pm.Width - ImgWidth;
            }
            else if (pa_pm == PictureAlignment.Center)
            {
                retPt.X += (rectF_pm.Width - ImgWidth) / 2;
                retPt.Y += (rectF_pm.Height - ImgHeight) / 2;
            }
            else if (pa_pm == PictureAlignment.BottomLeft)
            {
                retPt.Y += rectF_pm.Height - ImgHeight;
            }
            else if (pa_pm == PictureAlignment.BottomRight)
            {
                retPt.X += rectF_pm.Width - ImgWidth;
                retPt.Y += rectF_pm.Height - ImgHeight;
            }

            return retPt;
        }

        /// <summary>
        /// Returns a new bitmap of the same size with alpha multiplied by opacity; opacity 1 leaves
        /// it unchanged and 0 makes it fully transparent. The caller owns the result, and img is
        /// not modified.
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

            return result;
        }
        #endregion

        #region "GraphicsRenderDrawingType"

        /// <summary>
        /// Line width comes from GetLineWidth_pm, so lineweight is interpreted in points regardless
        /// of the page unit.
        /// </summary>
        public static void RenderLine_zm(ref Graphics g_pm, float x1_pm, float y1_pm, float x2_pm, float y2_pm, Color linecolor_pm, LineStyle linestyle_pm, float lineweight_pm)
        {
            using (Pen p = new Pen(linecolor_pm, GetLineWidth_pm(ref g_pm, lineweight_pm)))
            {
                p.DashStyle = GetDashStyle_pm(linestyle_pm);
                g_pm.DrawLine(p, x1_pm, y1_pm, x2_pm, y2_pm);
            }

        }

        public static void RenderLines_zm(ref Graphics g_pm, PointF[] points, Color linecolor_pm, LineStyle linestyle_pm, float lineweight_pm)
        {
            using (Pen p = new Pen(linecolor_pm, GetLineWidth_pm(ref g_pm, lineweight_pm)))
            {
                p.DashStyle = GetDashStyle_pm(linestyle_pm);
                g_pm.DrawLines(p, points);
            }

        }

        /// <summary>
        /// Fills the shape first and strokes it afterwards so the outline is not covered by the
        /// fill. Shape styles other than Rectangle and Ellipse draw nothing.
        /// </summary>
        public static void RenderShape_zm(ref Graphics g_pm, RectangleF bound_pm, ShapeStyle shapestyle_pm, Color backcolor_pm, Color linecolor_pm, LineStyle linestyle_pm, float lineweight_pm)
        {
            using (Pen p = new Pen(linecolor_pm, GetLineWidth_pm(ref g_pm, lineweight_pm)))
            {
                p.DashStyle = GetDashStyle_pm(linestyle_pm);
                if (shapestyle_pm == ShapeStyle.Rectangle)
                {
                    using (Brush b = new SolidBrush(backcolor_pm))
                    {
                        g_pm.FillRectangle(b, bound_pm);
                    }
                    g_pm.DrawRectangle(p, bound_pm.X, bound_pm.Y, bound_pm.Width, bound_pm.Height);
                }
                else if (shapestyle_pm == ShapeStyle.Ellipse)
                {
                    using (Brush b = new SolidBrush(backcolor_pm))
                    {
                        g_pm.FillEllipse(b, bound_pm);
                    }
                    g_pm.DrawEllipse(p, bound_pm);
                }
            }

        }

        /// <summary>
        /// A CrossSectionLine is a single vertical line at the left edge. Other types draw a frame
        /// whose horizontal edges depend on vertex_pm: Both draws the full box, Top or Bottom draws
        /// only that edge plus the sides, and any other value draws only the two sides.
        /// </summary>
        public static void RenderCrossSectionControl_zm(ref Graphics g_pm, ControlType cType_pm, RectangleF bound_pm, Color backcolor_pm, Color linecolor_pm, LineStyle linestyle_pm, float lineweight_pm, CrossSectionVertex vertex_pm)
        {
            using (Pen p = new Pen(linecolor_pm, GetLineWidth_pm(ref g_pm, lineweight_pm)))
            {
                p.DashStyle = GetDashStyle_pm(linestyle_pm);
                if (cType_pm == ControlType.CrossSectionLine)
                {
                    g_pm.DrawLine(p, bound_pm.X, bound_pm.Y, bound_pm.X, bound_pm.Y + bound_pm.Height);
                }
                else
                {
                    // Transparent backgrounds skip the fill entirely.
                    if (backcolor_pm != Color.Transparent)
                    {
                        using (Brush b = new SolidBrush(backcolor_pm))
                        {
                            g_pm.FillRectangle(b, bound_pm);
                        }
                    }

                    if (vertex_pm == CrossSectionVertex.Both)
                    {
                        g_pm.DrawRectangle(p, bound_pm.X, bound_pm.Y, bound_pm.Width, bound_pm.Height);
                    }
                    else if (vertex_pm == CrossSectionVertex.Top)
                    {
                        PointF[] pts = { new PointF(bound_pm.X, bound_pm.Bottom), new PointF(bound_pm.X, bound_pm.Y), new PointF(bound_pm.Right, bound_pm.Y), new PointF(bound_pm.Right, bound_pm.Bottom) };
                        g_pm.DrawLines(p, pts);
                    }
                    else if (vertex_pm == CrossSectionVertex.Bottom)
                    {
                        PointF[] pts = { new PointF(bound_pm.X, bound_pm.Y), new PointF(bound_pm.X, bound_pm.Bottom), new PointF(bound_pm.Right, bound_pm.Bottom), new PointF(bound_pm.Right, bound_pm.Y) };
                        g_pm.DrawLines(p, pts);
                    }
                    else
                    {
                        g_pm.DrawLine(p, new PointF(bound_pm.X, bound_pm.Y), new PointF(bound_pm.X, bound_pm.Bottom));
                        g_pm.DrawLine(p, new PointF(bound_pm.Right, bound_pm.Y), new PointF(bound_pm.Right, bound_pm.Bottom));
                    }
                }
            }
        }


        /// <summary>
        /// Draws the background, the check mark if checked, the 12-unit box, the label and then the
        /// border. checkRectF and stringRectF are offsets from bound. In inch mode they are in
        /// inches. In screen mode they are in inches when isdmode_pm is false and in pixels when it
        /// is true. border_pm must not be null here.
        /// </summary>
        public static void RenderCheckBox_zm(ref Graphics g_pm, RectangleF bound_pm, ref Font font_pm, StringFormat stringformat_pm, Color backcolor_pm, Color forecolor_pm, string text_pm, bool ischecked_pm, RectangleF stringRectF_pm, RectangleF checkRectF_pm, ref Border border_pm, bool isdmode_pm)
        {
            RectangleF rectFCheck;
            RectangleF rectFString;
            if (g_pm.PageUnit == GraphicsUnit.Inch)
            {
                // The check box is 0.125 in square, which equals 12 px at 96 DPI. The label
                // rectangle is converted to points because the text is drawn in point units
                // further down.
                rectFCheck = new RectangleF((checkRectF_pm.X + bound_pm.X), (checkRectF_pm.Y + bound_pm.Y), 0.125f, 0.125f);
                rectFString = new RectangleF((stringRectF_pm.X + bound_pm.X) * 72, (stringRectF_pm.Y + bound_pm.Y) * 72, stringRectF_pm.Width * 72, stringRectF_pm.Height * 72);
            }
            else
            {
                if (!isdmode_pm)
                {
                    // The offsets are scaled by the DPI ratio and then converted from inches to
                    // 96-DPI pixels, so the box keeps its place at higher screen DPI.
                    checkRectF_pm = ScaleToDpi_zm(checkRectF_pm, true);
                    stringRectF_pm = ScaleToDpi_zm(stringRectF_pm, true);

                    rectFCheck = new RectangleF((checkRectF_pm.X * 96) + bound_pm.X, (checkRectF_pm.Y * 96) + bound_pm.Y, 12, 12);
                    rectFString = new RectangleF((stringRectF_pm.X * 96) + bound_pm.X, (stringRectF_pm.Y * 96) + bound_pm.Y, stringRectF_pm.Width * 96, stringRectF_pm.Height * 96);
                }
                else
                {
                    rectFCheck = new RectangleF((checkRectF_pm.X + bound_pm.X), (checkRectF_pm.Y + bound_pm.Y), 12, 12);
                    rectFString = new RectangleF((stringRectF_pm.X + bound_pm.X), (stringRectF_pm.Y + bound_pm.Y), stringRectF_pm.Width, stringRectF_pm.Height);
                }
            }


            using (SolidBrush sb = new SolidBrush(backcolor_pm))
                g_pm.FillRectangle(sb, bound_pm);

            if (ischecked_pm)
            {
                if (g_pm.PageUnit == GraphicsUnit.Inch)
                {
                    Region backup = g_pm.Clip;
                    g_pm.PageUnit = GraphicsUnit.Pixel;
                    // The bitmap is drawn in pixels so that its 12x12 pixels are not stretched to
                    // 12 inches.
                    g_pm.DrawImage(CheckBitmap_zm, rectFCheck.X * g_pm.DpiX, rectFCheck.Y * g_pm.DpiY);
                    g_pm.PageUnit = GraphicsUnit.Inch;
                    g_pm.Clip = backup;
                }
                else
                {
                    g_pm.DrawImage(CheckBitmap_zm, rectFCheck.X, rectFCheck.Y);
                }

            }

            // The pen is 1/DpiX wide, which is one device pixel in inch mode. In pixel modes it
            // becomes a fraction of a pixel, and GDI+ still renders that as a hairline.
            using (Pen p = new Pen(Color.Black, 1 / g_pm.DpiX))
            {
                g_pm.DrawRectangle(p, rectFCheck.X, rectFCheck.Y, rectFCheck.Width, rectFCheck.Height);
            }

            using (SolidBrush sb = new SolidBrush(forecolor_pm))
            {
                if (g_pm.PageUnit == GraphicsUnit.Inch)
                {
                    Region backup = g_pm.Clip;
                    g_pm.PageUnit = GraphicsUnit.Point;
                    g_pm.DrawString(text_pm, font_pm, sb, rectFString, stringformat_pm);
                    g_pm.PageUnit = GraphicsUnit.Inch;
                    g_pm.Clip = backup;
                }
                else
                {
                    g_pm.DrawString(text_pm, font_pm, sb, rectFString, stringformat_pm);
                }
            }


            border_pm.Render(g_pm, bound_pm);

        }

        #endregion "GraphicsRenderDrawingType"

        #region "GraphicsRenderString"

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        internal static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT_pm
        {
            public Int32 left_pm;
            public Int32 top_pm;
            public Int32 right_pm;
            public Int32 bottom_pm;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct CHARRANGE_pm
        {
            public Int32 cpMin_pm;
            public Int32 cpMax_pm;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct FORMATRANGE_pm
        {
            public IntPtr hdc_pm;
            public IntPtr hdcTarget_pm;
            public RECT_pm rc_pm;
            public RECT_pm rcPage_pm;
            public CHARRANGE_pm chrg_pm;
        }

        /// <summary>
        /// Sends EM_FORMATRANGE to the rich edit control for characters charFrom..charTo, where -1
        /// means to the end. It formats into a box heightTwips tall and widthTwips wide with
        /// 75-twip side margins. charEnd_pm receives the first character that did not fit. In
        /// measure-only mode it returns the height actually used in device pixels, rounded and plus
        /// 1; otherwise it returns 0.
        /// </summary>
        private static int FormatRange_pm(IntPtr rtfHandle_pm, IntPtr hdc_pm, float DpiY_pm, int widthTwips_pm, int heightTwips_pm, bool measureOnly_pm, int charFrom_pm, int charTo_pm, out int charEnd_pm)
        {
            int lrMargins_pm = (int)75;
            int textHeight_pm = 0;
            CHARRANGE_pm cr_pm;
            cr_pm.cpMin_pm = charFrom_pm;
            cr_pm.cpMax_pm = charTo_pm;

            RECT_pm rcBound_pm;
            rcBound_pm.top_pm = 0;
            rcBound_pm.bottom_pm = heightTwips_pm;
            rcBound_pm.left_pm = lrMargins_pm;
            rcBound_pm.right_pm = widthTwips_pm - lrMargins_pm;

            RECT_pm rcPageBound_pm;
            rcPageBound_pm.top_pm = 0;
            rcPageBound_pm.bottom_pm = heightTwips_pm;
            rcPageBound_pm.left_pm = 0;
            rcPageBound_pm.right_pm = widthTwips_pm;

            FORMATRANGE_pm fmtRange_pm;
            fmtRange_pm.chrg_pm = cr_pm;
            fmtRange_pm.hdc_pm = hdc_pm;
            fmtRange_pm.hdcTarget_pm = hdc_pm;
            fmtRange_pm.rc_pm = rcBound_pm;
            fmtRange_pm.rcPage_pm = rcPageBound_pm;

            // The wParam is inverted: 0 means measure only and 1 means render.
            int iMeasureOnly_pm = measureOnly_pm ? 0 : 1;
            IntPtr lParam_pm = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmtRange_pm));
            Marshal.StructureToPtr(fmtRange_pm, lParam_pm, false);
            charEnd_pm = SendMessage(rtfHandle_pm, EM_FORMATRANGE_pm, iMeasureOnly_pm, lParam_pm);


            if (measureOnly_pm)
            {
                // After the call the control has overwritten rc.bottom with the bottom of the
                // formatted text, so the struct is read back before the memory is freed.
                fmtRange_pm = (FORMATRANGE_pm)Marshal.PtrToStructure(lParam_pm, typeof(FORMATRANGE_pm));
                // Twips to pixels: for example, 1440 twips at 96 DPI gives 96, and the +1 makes it
                // 97.
                textHeight_pm = Convert.ToInt32(fmtRange_pm.rc_pm.bottom_pm * DpiY_pm / 1440) + 1;
            }
            Marshal.FreeCoTaskMem(lParam_pm);
            return textHeight_pm;
        }

        /// <summary>
        /// Same as the measuring overload, but it returns the raw message result, which is the
        /// index of the first character that did not fit.
        /// </summary>
        private static int FormatRange_pm(IntPtr rtfHandle_pm, IntPtr hdc_pm, int widthTwips_pm, int heightTwips_pm, bool measureOnly_pm, int charFrom_pm, int charTo_pm)
        {
            int lrMargins_pm = (int)75;
            CHARRANGE_pm cr_pm;
            cr_pm.cpMin_pm = charFrom_pm;
            cr_pm.cpMax_pm = charTo_pm;

            RECT_pm rcBound_pm;
            rcBound_pm.top_pm = 0;
            rcBound_pm.bottom_pm = heightTwips_pm;
            rcBound_pm.left_pm = lrMargins_pm;
            rcBound_pm.right_pm = widthTwips_pm - lrMargins_pm;

            RECT_pm rcPageBound_pm;
            rcPageBound_pm.top_pm = 0;
            rcPageBound_pm.bottom_pm = heightTwips_pm;
            rcPageBound_pm.left_pm = 0;
            rcPageBound_pm.right_pm = widthTwips_pm;

            FORMATRANGE_pm fmtRange_pm;
            fmtRange_pm.chrg_pm = cr_pm;
            fmtRange_pm.hdc_pm = hdc_pm;
            fmtRange_pm.hdcTarget_pm = hdc_pm;
            fmtRange_pm.rc_pm = rcBound_pm;
            fmtRange_pm.rcPage_pm = rcPageBound_pm;

            int iMeasureOnly_pm = measureOnly_pm ? 0 : 1;
            IntPtr lParam_pm = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmtRange_pm));
            Marshal.StructureToPtr(fmtRange_pm, lParam_pm, false);
            int ret = SendMessage(rtfHandle_pm, EM_FORMATRANGE_pm, iMeasureOnly_pm, lParam_pm);

            Marshal.FreeCoTaskMem(lParam_pm);
            return ret;
        }

        /// <summary>
        /// Sending EM_FORMATRANGE with a null lParam releases the control's cached format
        /// information. This must follow any series of FormatRange calls. Any exception is
        /// swallowed.
        /// </summary>
        private static void FormatRangeDone_pm(IntPtr rtfHandle_pm)
        {
            try
            {
                IntPtr lParam = new IntPtr(0);
                SendMessage(rtfHandle_pm, EM_FORMATRANGE_pm, 0, lParam);
            }
            catch { }

        }

        //For split text box
        internal static void SplitRTF(IntPtr rtfHandle_pm, int textLength_pm, float width_pm, float height_pm, float splitHeight_pm, ref int charFrom_pm, out float nextHeight_pm, out float nextDelHeight_pm)
        {
            // Splits a rich text box at splitHeight. It finds the first character beyond the part
            // that fits and returns in charFrom_pm where the next box starts. It also returns the
            // height the remainder needs (nextHeight) and how much that differs from the remaining
            // nominal height (nextDelHeight). All sizes are in inches, and the control uses twips
            // (1440 per inch).
            Graphics g_pm = GetGraphics_zm();
            GraphicsUnit gUnitBackup = g_pm.PageUnit;
            float DpiX = g_pm.DpiX;
            float DpiY = g_pm.DpiY;
            int wid_pm, ht_pm, splitht_pm;
            float geihtTmp = height_pm;
            wid_pm = (int)(width_pm * 1440);
            ht_pm = (int)(height_pm * 1440);
            splitht_pm = (int)(splitHeight_pm * 1440);
            IntPtr hdc = g_pm.GetHdc();
            int textHeight_pm = 0;
            int charEnd_pm = 0;
            nextHeight_pm = 0;
            try
            {
                textHeight_pm = FormatRange_pm(rtfHandle_pm, hdc, DpiY, wid_pm, splitht_pm, true, charFrom_pm, -1, out charEnd_pm);
                charFrom_pm = charEnd_pm;
                // Everything after the split is measured piece by piece until the whole text has
                // been consumed.
                if (charEnd_pm < textLength_pm)
                {
                    // Each pass measures the rest into a box whose height is roughly twice the
                    // last measured height. When two passes give the same height, the box has
                    // stopped cutting text and the chunk is final. For example, a 50 px measure at
                    // 96 DPI gives a next box of 99/96 x 1440 = 1485 twips.
                    int restht_pm = ht_pm - splitht_pm;
                    do
                    {
                        int ht_ = 0;
                        while (charEnd_pm < textLength_pm)
                        {
                            textHeight_pm = FormatRange_pm(rtfHandle_pm, hdc, DpiY, wid_pm, restht_pm, true, charFrom_pm, -1, out charEnd_pm);
                            if (textHeight_pm == ht_)
                            {
                                charFrom_pm = charEnd_pm;
                                break;
                            }
                            else
                            {
                                ht_ = textHeight_pm;
                                restht_pm = (int)((textHeight_pm * 2 - 1) / DpiY * 1440);
                            }

                        }
                        //measure next textbox
                        nextHeight_pm += textHeight_pm;
                    } while (charEnd_pm < textLength_pm);
                }


            }
            finally
            {
                g_pm.ReleaseHdc(hdc);
            }
            // If nothing overflowed the split, the next part keeps the nominal remaining height,
            // so nextDelHeight becomes 0.
            if (nextHeight_pm == 0)
            {
                nextHeight_pm = (ht_pm - splitht_pm) / 1440f;
            }
            else
            {
                nextHeight_pm = nextHeight_pm / DpiY;
            }
            nextDelHeight_pm = nextHeight_pm - (ht_pm - splitht_pm) / 1440f;
            FormatRangeDone_pm(rtfHandle_pm);

        }

        /// <summary>
        /// Returns the total height in inches needed to lay out the characters from charFrom_pm up
        /// to textLength at the given width. It uses the same grow-until-stable measurement as
        /// SplitRTF and sums the chunk heights in pixels before dividing by DpiY. When g is null it
        /// uses the shared Graphics.
        /// </summary>
        public static float MeasureRTF_zm(Graphics g, IntPtr rtfHandle_pm, int textLength, float widthInInch_pm, float heightInInch_pm, int charFrom_pm = 0)
        {
            if (g == null)
                g = GetGraphics_zm();
            float DpiX = g.DpiX;
            float DpiY = g.DpiY;
            GraphicsUnit gUnitBackup = g.PageUnit;
            int wid_pm, ht_pm;
            wid_pm = (int)(widthInInch_pm * 1440);
            ht_pm = (int)(heightInInch_pm * 1440);

            IntPtr hdc = g.GetHdc();
            int charStart = charFrom_pm;
            int charEnd_pm = charFrom_pm;
            int textHeight_pm = 0;
            int totalHeight = 0;
            try
            {
                do
                {
                    int ht_ = 0;
                    while (charEnd_pm < textLength)
                    {
                        textHeight_pm = FormatRange_pm(rtfHandle_pm, hdc, DpiY, wid_pm, ht_pm, true, charStart, textLength, out charEnd_pm);
                        if (textHeight_pm == ht_)
                        {
                            charStart = charEnd_pm;
                            break;
                        }
                        else
                        {
                            ht_ = textHeight_pm;
                            ht_pm = (int)((textHeight_pm * 2 - 1) / DpiY * 1440);
                        }

                    }
                    totalHeight += textHeight_pm;

                } while (charEnd_pm < textLength);
            }
            finally
            {
                g.ReleaseHdc(hdc);
            }

            FormatRangeDone_pm(rtfHandle_pm);
            return totalHeight / DpiY;
        }

        /// <summary>
        /// Renders characters charFrom..charTo into a bitmap or an EMF sized to bound. charFrom -1
        /// skips rendering and returns null. In inch mode bound is in inches, and otherwise it is
        /// in 96-based pixels. When drawToInputGraphics is set, the image is also painted onto the
        /// input graphics with background and border, and then disposed. A result returned in that
        /// case is already disposed.
        /// </summary>
        internal static Image RenderRTF(Graphics inputGraphics_pm, IntPtr rtfHandle_pm, Color backcolor_pm, Border border_pm, RectangleF bound_pm, bool DesignMode_pm, bool rightToLeft_pm, int charFrom_pm, int charTo_pm, bool useMetafile_pm, bool drawToInputGraphics)
        {
            float oldDpiY = GetGraphics_zm().DpiY;
            float newDpiY = inputGraphics_pm.DpiY;
            Image res = null;
            if (charFrom_pm != -1)
            {
                float top = bound_pm.Top;
                float left = bound_pm.Left;
                float width = bound_pm.Width;
                float height = bound_pm.Height;

                float parentUnit = 1f;
                float pageUnit = 1f;

                if (inputGraphics_pm.PageUnit != GraphicsUnit.Inch)
                {
                    parentUnit = 1 / 96f;
                    // Screen DPI above 96 shrinks the width handed to the control by 96/DPI. For
                    // example, at 144 DPI a 144 px width becomes 1 in = 1440 twips.
                    pageUnit = (oldDpiY > 96) ? (96 / oldDpiY) : 1;


                }
                int wid_pm = (int)(width * pageUnit * parentUnit * 1440);
                int ht_pm = (int)(height * parentUnit * 1440);
                if (inputGraphics_pm.PageUnit == GraphicsUnit.Inch)
                {
                    top *= inputGraphics_pm.DpiX;
                    left *= inputGraphics_pm.DpiX;
                    width *= inputGraphics_pm.DpiX;
                    height *= inputGraphics_pm.DpiY;
                }

                // When the target DPI differs from the screen DPI, the text is re-measured on the
                // target. If it needs more height there, the output grows so that lines are not
                // cut off. Measurement errors keep the original height.
                if (oldDpiY != newDpiY)
                {
                    try
                    {
                        float htActual = MeasureRTF_zm(inputGraphics_pm, rtfHandle_pm, charTo_pm, wid_pm / 1440f, ht_pm / 1440f, charFrom_pm);
                        htActual *= 1440;
                        if (htActual > ht_pm)
                        {
                            ht_pm = (int)htActual;
                            height = (ht_pm / 1440f) * (inputGraphics_pm.DpiY);
                        }
                    }
                    catch { }
                }



                // A bitmap is used for design mode, right-to-left text or when a metafile is not
                // wanted. That path always draws to the input graphics.
                if (DesignMode_pm || rightToLeft_pm || (!useMetafile_pm))
                {
                    res = new Bitmap((int)width, (int)height);
                    drawToInputGraphics = true;
                }
                else
                {
                    res = GetMetaFile_zm(inputGraphics_pm, width, height);
                }

                Graphics temp = Graphics.FromImage(res);
                using (Brush b = new SolidBrush(backcolor_pm))
                {
                    temp.FillRectangle(b, 0, 0, width, height);
                }

                IntPtr hdc = temp.GetHdc();
                try
                {
                    // The format cache is released right after rendering so the next measurement
                    // starts clean.
                    FormatRange_pm(rtfHandle_pm, hdc, wid_pm, ht_pm, false, charFrom_pm, charTo_pm);
                }
                finally
                {
                    temp.ReleaseHdc(hdc);
                    temp.Dispose();
                }
                FormatRangeDone_pm(rtfHandle_pm);
            }


            if (drawToInputGraphics)
            {
                using (Brush b = new SolidBrush(backcolor_pm))
                    inputGraphics_pm.FillRectangle(b, bound_pm);

                if (res != null)
                {
                    RenderImage_pm(inputGraphics_pm, res, bound_pm);
                    res.Dispose();
                }
                border_pm.Render(inputGraphics_pm, bound_pm);
            }

            return res;
        }

        #endregion

        #region "GraphicsConvert"

        internal static Image GetBarcodeGraphics(BarcodeField field_pm)
        {
            Image res = null;


            BarcodeGraphics barcodeGraphics = BarcodeField.GetBarcodeGraphics(field_pm);
            if (barcodeGraphics != null)
            {
                float dpiX = field_pm.barBaseData.DpiX;
                float dpiY = field_pm.barBaseData.DpiY;
                res = barcodeGraphics.SaveAsBitmap(field_pm.codeText, dpiX, dpiY);
            }
            else
            {
                res = null;
            }
            return res;

        }

        /// <summary>
        /// Renders a rich text field onto a bitmap whose size is the field size in inches times 96
        /// times the DPI ratio. Without a metafile, RichTextField.Render draws into that bitmap,
        /// which is then returned. If a metafile comes back, the bitmap is disposed and the
        /// metafile is returned instead. The caller owns the returned image.
        /// </summary>
        internal static Image RenderRTF(ref RichTextField richField_pm, bool useMetafile)
        {
            float DpiX = 96;
            float DpiY = 96;
            float wid_ = ScaleToDpi_zm(richField_pm.Width * DpiX);
            float ht_ = ScaleToDpi_zm(richField_pm.Height * DpiY);
            Image dummy = new Bitmap((int)Math.Ceiling(wid_), (int)Math.Ceiling(ht_));
            Graphics g_ = Graphics.FromImage(dummy);
            Image result = RichTextField.Render(g_, richField_pm, new RectangleF(0, 0, wid_, ht_), useMetafile, !useMetafile);
            g_.Dispose();

            if (result != null)
            {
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
            return dummy;
        }

        #endregion


        #endregion "STEP 2: GRAPHICS"

        #region "STEP 3: UTILITIES"

        #region "UtililiesConvert"

        /// <summary>
        /// Splits a ContentAlignment into horizontal and vertical StringAlignment. Any value that
        /// is not listed, including BottomRight, falls to Far/Far.
        /// </summary>
        public static void SetAlignment_zm(ContentAlignment align_pm, out StringAlignment HAlign_pm, out StringAlignment VAlign_pm)
        {
            if (align_pm == ContentAlignment.TopLeft)
            {
                VAlign_pm = StringAlignment.Near;
                HAlign_pm = StringAlignment.Near;
            }
            else if (align_pm == ContentAlignment.TopCenter)
            {
                VAlign_pm = StringAlignment.Near;
                HAlign_pm = StringAlignment.Center;
            }
            else if (align_pm == ContentAlignment.TopRight)
            {
                VAlign_pm = StringAlignment.Near;
                HAlign_pm = StringAlignment.Far;
            }
            else if (align_pm == ContentAlignment.MiddleLeft)
            {
                VAlign_pm = StringAlignment.Center;
                HAlign_pm = StringAlignment.Near;
            }
            else if (align_pm == ContentAlignment.MiddleCenter)
            {
                VAlign_pm = StringAlignment.Center;
                HAlign_pm = StringAlignment.Center;
            }
            else if (align_pm == ContentAlignment.MiddleRight)
            {
                VAlign_pm = StringAlignment.Center;
                HAlign_pm = StringAlignment.Far;
            }
            else if (align_pm == ContentAlignment.BottomLeft)
            {
                VAlign_pm = StringAlignment.Far;
                HAlign_pm = StringAlignment.Near;
            }
            else if (align_pm == ContentAlignment.BottomCenter)
            {
                VAlign_pm = StringAlignment.Far;
                HAlign_pm = StringAlignment.Center;
            }
            else
            {
                VAlign_pm = StringAlignment.Far;
                HAlign_pm = StringAlignment.Far;
            }
        }

        #endregion "UtililiesConvert"

        #region "UtililiesGraphics"

        /// <summary>
        /// In inch mode, lineweight is converted from points to inches; 0.0138 is about 1/72.
        /// Otherwise it is scaled by 1.035 as a pixel width.
        /// </summary>
        private static float GetLineWidth_pm(ref Graphics g_pm, float linewidth_pm)
        {
            if (g_pm.PageUnit == GraphicsUnit.Inch)
            {
                return linewidth_pm * 0.0138f;
            }
            else
            {
                return linewidth_pm * 1.035f;
            }
        }

        private static DashStyle GetDashStyle_pm(LineStyle linestyle_pm)
        {
            if (linestyle_pm == LineStyle.Solid)
            {
                return DashStyle.Solid;
            }
            else if (linestyle_pm == LineStyle.Dash)
            {
                return DashStyle.Dash;
            }
            else if (linestyle_pm == LineStyle.DashDot)
            {
                return DashStyle.DashDot;
            }
            else if (linestyle_pm == LineStyle.DashDotDot)
            {
                return DashStyle.DashDotDot;
            }
            else if (linestyle_pm == LineStyle.Dot)
            {
                return DashStyle.Dot;
            }
            else return DashStyle.Solid;
        }

        /// <summary>
        /// A 24bpp bitmap is used so that MakeTransparent can key out its black background. The
        /// check pixels are then drawn in black on top of the transparency.
        /// </summary>
        internal static void CreateCheckBitmap(ref Bitmap bmp_pm)
        {
            bmp_pm = new Bitmap(12, 12, PixelFormat.Format24bppRgb);
            DrawCheckBitmap(ref bmp_pm);

        }

        internal static void DrawCheckBitmap(ref Bitmap bmp_pm)
        {
            bmp_pm.MakeTransparent();

            bmp_pm.SetPixel(8, 2, Color.Black);
            bmp_pm.SetPixel(9, 2, Color.Black);
            bmp_pm.SetPixel(8, 3, Color.Black);
            bmp_pm.SetPixel(9, 3, Color.Black);
            bmp_pm.SetPixel(7, 4, Color.Black);
            bmp_pm.SetPixel(8, 4, Color.Black);
            bmp_pm.SetPixel(7, 5, Color.Black);
            bmp_pm.SetPixel(8, 5, Color.Black);
            bmp_pm.SetPixel(3, 6, Color.Black);
            bmp_pm.SetPixel(4, 6, Color.Black);
            bmp_pm.SetPixel(6, 6, Color.Black);
            bmp_pm.SetPixel(7, 6, Color.Black);
            bmp_pm.SetPixel(3, 7, Color.Black);
            bmp_pm.SetPixel(4, 7, Color.Black);
            bmp_pm.SetPixel(6, 7, Color.Black);
            bmp_pm.SetPixel(7, 7, Color.Black);
            bmp_pm.SetPixel(4, 8, Color.Black);
            bmp_pm.SetPixel(5, 8, Color.Black);
            bmp_pm.SetPixel(6, 8, Color.Black);
            bmp_pm.SetPixel(4, 9, Color.Black);
            bmp_pm.SetPixel(5, 9, Color.Black);
            bmp_pm.SetPixel(6, 9, Color.Black);
            bmp_pm.SetPixel(5, 10, Color.Black);

        }
        #endregion

        #region "UtililiesImages"

        /// <summary>
        /// Tries the bytes as an image after a 78-byte header when the buffer starts with 21, 28
        /// and is longer than 78 bytes. If that fails, or the header is not present, it decodes
        /// from offset 0. It returns null for null input or when both attempts fail.
        /// </summary>
        public static Image ImageFromBytes_zm(byte[] buffer_pm)
        {
            Image img;
            if (buffer_pm == null)
                return null;

            if (buffer_pm.Length > 78 &&
                buffer_pm[0] == 21 &&
                buffer_pm[1] == 28)
            {
                img = ImageFromBytes_pm(buffer_pm, 78);
            }
            else
                img = null;

            if (img == null)
                img = ImageFromBytes_pm(buffer_pm, 0);

            return img;
        }

        private static Image ImageFromBytes_pm(byte[] buffer_pm, int offset_pm)
        {
            MemoryStream stream_pm = null;
            Image img;
            if (buffer_pm == null)
                return null;

            try
            {
                // The stream is not disposed, because GDI+ requires the source stream to stay open
                // for the life of the Image.
                stream_pm = new MemoryStream(buffer_pm, offset_pm, buffer_pm.Length - offset_pm);
                img = Image.FromStream(stream_pm);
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
        /// Creates an EMF backed by memory, using the reference DC of g for resolution. Its frame
        /// is in pixels of that device. The HDC is released even if construction throws.
        /// </summary>
        private static Metafile GetMetaFile_zm(Graphics g_pm, float width_pm, float height_pm)
        {
            Metafile mf_f;//This resolution is the resolution of parent graphics, thus use Unit.Pixel.
            IntPtr hdc = g_pm.GetHdc();
            try
            {
                mf_f = new Metafile(new MemoryStream(), hdc, new RectangleF(0, 0, width_pm, height_pm), MetafileFrameUnit.Pixel, EmfType.EmfOnly);
            }
            finally
            {
                g_pm.ReleaseHdc(hdc);
            }

            return mf_f;

        }
        #endregion

        #region "UtililiesGlobal"

        /// <summary>
        /// One shared Graphics is reused for all measurements and for reading DPI. Callers change
        /// its PageUnit only temporarily and restore it afterwards.
        /// </summary>
        public static Graphics GetGraphics_zm()
        {
            if (g1_pm == null)
            {
                g1_pm = Helper.CreateGraphics();
            }
            return g1_pm;
        }

        public static float GetScaleDpi()
        {
            if (scaleDpi_pm == 0)
            {
                Graphics tmp = GetGraphics_zm();
                scaleDpi_pm = tmp.DpiX / 96;
            }
            return scaleDpi_pm;
        }

        public static float ScaleToDpi_zm(float x)
        {
            return GetScaleDpi() * x;
        }

        /// <summary>
        /// Width and height are always scaled; X and Y are scaled only when scaleXY_pm is set. For
        /// example, at 120 DPI (ratio 1.25) a 12x12 rectangle becomes 15x15.
        /// </summary>
        public static RectangleF ScaleToDpi_zm(RectangleF r, bool scaleXY_pm)
        {
            float ratio = GetScaleDpi();
            if (scaleXY_pm)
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
