/*
 * Turns one page of a report document into a string of WPF XAML markup. GetPage is the entry
 * point: it switches the thread to the invariant culture and opens a clipped root Canvas. It then
 * writes the watermark, the page header, the page footer and the body sections in that order, and
 * closes the Canvas. Each section becomes a clipped child Canvas, which RenderSection fills by
 * sending each visible control to a writer for its type. Every writer appends to one shared
 * StringBuilder and converts inch values to 96-per-inch units. Bordered controls are wrapped by a
 * StartBorder/EndBorder pair, and pictures become Source strings through the caller's
 * XamlImageSource delegate.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace DataReports
{
    /// <summary>
    /// Represents the helper to export pages to WPF XAML format.
    /// </summary>
    public class XamlHelperBase
    {
        /// <summary>
        /// This string will be given to developer in the xaml if the render procedure is failed due to some reason.
        /// </summary>
        public static string tagError = "%ERROR%";

        /// <summary>
        /// Returns the page's Canvas markup, an empty string for an out-of-range page, or tagError
        /// when any exception is thrown. A null imgSource leaves every picture out, because
        /// DrawImageBox returns before writing anything. isWpf adds a local namespace and a
        /// resource to the root Canvas, and addPageInfo puts a page-number prefix ahead of the
        /// markup.
        /// </summary>
        public static string GetPage(Document doc, int pageNo, XamlImageSource imgSource, bool isWpf, bool addPageInfo)
        {
            // The caller's culture is kept here so the finally block can put it back on every exit
            // path, including the early empty returns and a swallowed exception.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // string.Format writes floats with the current culture, so the invariant culture keeps
            // decimals such as 1.5 from coming out as 1,5 inside XAML attributes.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            try
            {
                StringBuilder sb = new StringBuilder();
                // pageNo is 1-based. Zero, a negative value, or a page past MaxPages gives an
                // empty string rather than markup.
                if ((doc == null) || (pageNo <= 0) || (pageNo > doc.MaxPages))
                    return string.Empty;

                // Page collections are indexed from zero, so the 1-based number is shifted down
                // before the lookup; it is shifted back up when written into the page info.
                pageNo--;
                Page page = doc.Pages.GetPage(pageNo);
                if (page == null)
                    return string.Empty;

                if (addPageInfo)
                {
                    // The prefix sits outside the Canvas element and carries the 1-based page
                    // number and the page count, separated by a bar; a consumer must strip it
                    // before parsing the XAML.
                    sb.Append(string.Format("%PISTART%{0}|{1}%PIEND%", pageNo + 1, doc.Pages.Count));
                }

                // Report sizes are in inches and XAML uses 96 units per inch, so a 0.75-inch left
                // margin becomes an offset of 72.
                float left = doc.LeftMargin * 96;
                float pageHeight = doc.PageHeight * 96;
                // The usable width is the page minus both margins, capped at the report width. For
                // example, an 8.5-inch page with 1-inch margins gives 816 - 96 - 96 = 624, and a
                // 6-inch report then lowers it to 576.
                float pageWidth = doc.PageWidth * 96 - left - doc.RightMargin * 96;
                float reportWidth = doc.ReportWidth * 96;
                if (reportWidth < pageWidth)
                    pageWidth = reportWidth;

                // This one SectionContext is refilled by reference for the header, the footer and
                // every body section in turn.
                SectionContext section = new SectionContext();
                #region Canvas - Resources
                string xmlns_Loader = string.Empty;
                string localResource = string.Empty;

                // When isWpf is false, both placeholders stay empty, so the root Canvas carries
                // only the standard XAML namespaces.
                if (isWpf)
                {
                    xmlns_Loader = "xmlns:local='clr-namespace:DataReports.XPSExport;assembly=DataReports.Export'";

                    localResource = "<Canvas.Resources><local:ImageSourceLoader x:Key=\"ImageSourceLoader\" /></Canvas.Resources>";
                }
                
                // The root Canvas and its clip use the full page width, not the margin-reduced
                // pageWidth, so content can be placed anywhere on the physical page.
                sb.Append(string.Format("<Canvas xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" xmlns:d=\"http://schemas.microsoft.com/expression/blend/2008\" xmlns:mc=\"http://schemas.openxmlformats.org/markup-compatibility/2006\" mc:Ignorable=\"d\" {0} Width=\"{2}\" Height=\"{3}\" HorizontalAlignment=\"Left\" VerticalAlignment=\"Top\" IsHitTestVisible=\"False\" >{1}<Canvas.Clip><RectangleGeometry Rect=\"0, 0, {2}, {3}\" /></Canvas.Clip>", 
                    xmlns_Loader, localResource, doc.PageWidth * 96, pageHeight));
                #endregion

                WaterMark wm = doc.Report.WaterMark;
                // MarginBounds stays in inches. Its width converts the capped pixel width back by
                // dividing by 96, so it matches the area the sections are drawn into.
                RectangleF MarginBounds = new RectangleF(doc.LeftMargin,
                                doc.TopMargin,
                                pageWidth / 96f,
                                doc.PageHeight - (doc.TopMargin + doc.BottomMargin));

                // A StateId of -1 marks a watermark that has not been laid out yet. It is
                // initialized once here with the margin box scaled to the graphics DPI, so later
                // pages reuse that layout.
                if (wm != null && wm.StateId == -1)
                {
                    // Only the graphics and DPI scale from obtaDexGraphics are used here, and only
                    // to size the watermark's layout box.
                    Graphics g = obtaDexGraphics.GetGraphics();
                    float scaleDpi = obtaDexGraphics.GetScaleDpi();
                    RectangleF r = MarginBounds;

                    // Each edge goes from inches to 96-per-inch units and is then multiplied by
                    // the DPI scale, so a 1-inch X at a scale of 1.25 becomes 120.
                    r.X = r.X * 96 * scaleDpi;
                    r.Y = r.Y * 96 * scaleDpi;
                    r.Width = r.Width * 96 * scaleDpi;
                    r.Height = r.Height * 96 * scaleDpi;

                    wm.Initialize(ref g, r);
                }
                #region Draw Watermark
                // An underlay watermark is appended before any section. In XAML, later children
                // draw on top, so the report content covers it.
                if (page.showWaterMark && wm != null && wm.Visible && !wm.IsOverlay)
                {
                    DrawWaterMark(ref sb, wm, doc.PageWidth, doc.PageHeight, MarginBounds, imgSource);
                }
                #endregion

                // The header, the footer and then the body sections are each passed a top of 0.
                // Every section is placed by its own Top inside RenderSection.
                if (page.PageHeaderContext(ref section) && section.Visible)
                {
                    // Header and footer both get the page's left margin as their X and the capped
                    // pageWidth as their width, like the body sections below.
                    RenderSection(left, 0, pageWidth, section, ref sb, imgSource);
                }

                if (page.PageFooterContext(ref section) && section.Visible)
                {
                    RenderSection(left, 0, pageWidth, section, ref sb, imgSource);
                }

                // Body sections are written in index order, so a later section's markup is drawn
                // over an earlier one wherever they overlap.
                for (int i = 0; i < page.SectionCount; i++)
                {
                    if (page.SectionContext(ref section, i) && section.Visible)
                    {
                        RenderSection(left, 0, pageWidth, section, ref sb, imgSource);
                    }
                }

                #region Draw Watermark
                // An overlay watermark is appended after every section, so it draws above all
                // report content.
                if (page.showWaterMark && wm != null && wm.Visible && wm.IsOverlay)
                {
                    DrawWaterMark(ref sb, wm, doc.PageWidth, doc.PageHeight, MarginBounds, imgSource);
                }
                #endregion

                // This closes the root Canvas opened above. Every nested Canvas and Border must
                // already be closed for the XAML to be well formed.
                sb.Append("</Canvas>");
                return sb.ToString();
            }
            catch
            {
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            // This is reached only after the empty catch has swallowed an exception, so any partly
            // built markup is thrown away and the caller gets tagError instead.
            return tagError;
        }

        /// <summary>
        /// An image watermark is drawn first and a text watermark after it, so when both exist the
        /// text lies above the picture. pageWidth and pageHeight are in inches and are used only to
        /// find the page centre for rotated text.
        /// </summary>
        private static void DrawWaterMark(ref StringBuilder sb, WaterMark wm, float pageWidth, float pageHeight, RectangleF clipBound, XamlImageSource imgSource)
        {
            if (wm.Image != null)
            {
                // The WMContext built from the watermark and the margin box is passed where a
                // ControlContext is expected, so the usual picture path handles placement, size
                // mode and transparency.
                WMContext context = new WMContext(wm, clipBound);

                DrawImageBox(ref sb, context, imgSource);
            }


            if (!Helper.IsNullString(wm.Text))
            {
                // Text at a standard angle reuses DrawTextBox, which handles the 0, 90, 180 and
                // 270 cases with its own rotation code.
                if (wm.IsStdAngle)
                {
                    WMContext context = new WMContext(wm, clipBound);

                    DrawTextBox(ref sb, context);
                }
                else
                {
                    // TextBound is in inches. Its origin becomes the Border's Canvas position.
                    float left = wm.TextBound.X * 96;
                    float top = wm.TextBound.Y * 96;
                    float width = wm.TextBound.Width * 96;
                    float height = wm.TextBound.Height * 96;
                    // The angle is taken away from 360, so a TextAngle of 30 becomes a
                    // RotateTransform of 330.
                    float angle = (float)360 - wm.TextAngle;

                    // RotateTransform centres are measured from the Border's own top-left, so the
                    // page centre is shifted by the Border's position. On an 8.5-inch page with
                    // left at 96, cx is 408 - 96 = 312.
                    float cx = pageWidth * 96 / 2 - left;
                    float cy = pageHeight * 96 / 2 - top;

        

                    // Only values from 1 to 100 become an opacity, from 0.01 to 1.0. Zero or any
                    // out-of-range value gives 0, and then no Opacity attribute is written.
                    float transparency = (wm.TextTransparency > 0 && wm.TextTransparency <= 100) ? (wm.TextTransparency / 100f) : 0;

                    // The Border sets the text's layout box and carries the rotation; the
                    // TextBlock inside it is centred both ways and wraps.
                    sb.Append(string.Format("<Border IsHitTestVisible=\"False\" Canvas.Left=\"{0}\" Canvas.Top=\"{1}\" Width=\"{2}\" Height=\"{3}\">", left, top, width, height));
                    sb.Append(string.Format("<Border.RenderTransform><RotateTransform CenterX=\"{0}\" CenterY=\"{1}\" Angle=\"{2}\"/></Border.RenderTransform>", cx, cy, angle));

                    // Underline is allowed here, the font size is scaled from points, and
                    // Foreground is left out for black, so the XAML default is used.
                    sb.Append(string.Format("<TextBlock Text=\"{0}\"{1}{2}{3}{4} TextWrapping=\"Wrap\" HorizontalAlignment=\"Center\" VerticalAlignment=\"Center\" TextAlignment=\"Center\" IsHitTestVisible=\"False\" />",
                        Helper.XmlEncode(wm.Text),
                        (wm.RightToLeft) ? " FlowDirection=\"RightToLeft\"" : "",
                        GetFont(wm.Font, true),
                        (transparency > 0) ? string.Format(" Opacity=\"{0}\"", transparency) : "",
                        (wm.ForeColor != Color.Black) ? " Foreground=\"" + HexColor(wm.ForeColor) + "\"" : ""));

                    sb.Append("</Border>");
                }
            }
        }

        /// <summary>
        /// Writes one section as a clipped Canvas at the given left offset and width. top is the
        /// caller's offset, and the section's own Top is added to it below. Calls from GetPage and
        /// DrawSubReport pass 0 for it.
        /// </summary>
        private static void RenderSection(float left, float top, float width, SectionContext section, ref StringBuilder sb, XamlImageSource imgSource)
        {
            if (!section.Visible)
                return;

            // One ControlContext is reused for every cross-section control and every ordinary
            // control; each Get...Context call refills it by reference.
            ControlContext control = new ControlContext();

            // The section's Top is added to the caller's offset. For example, a section at 2.5
            // inches with top of 0 lands at 240.
            top += (section.Top * 96);
            // The section Canvas is clipped to this height, so anything a control draws below it
            // is cut off.
            float height = section.Height * 96;

            sb.Append(string.Format("<Canvas Canvas.Left=\"{0}\" Canvas.Top=\"{1}\" Width=\"{2}\" Height=\"{3}\"{4} IsHitTestVisible=\"False\" ><Canvas.Clip><RectangleGeometry Rect=\"0, 0, {2}, {3}\" /></Canvas.Clip>",
                        left, top, width, height, (section.BackColor != Color.Transparent) ? string.Format(" Background=\"{0}\"", HexColor(section.BackColor)) : ""));

            #region Draw CrossSections
            // Cross-section controls are appended before the section's ordinary controls, so the
            // ordinary controls draw over them.
            for (int i = 0; i < section.CrossSectionControlCount; i++)
            {
                if (section.GetCrossSectionControlContext(ref control, i) && control.Visible)
                {
                    RenderCrossSectionControl(ref sb, control);
                }
            }
            #endregion

            #region Draw Controls

            // The false argument is passed through to GetControlContext unchanged. Control types
            // that match no branch below add no markup.
            for (int i = 0; i < section.Count; i++)
            {
                if (section.GetControlContext(ref control, i, false) && control.Visible)
                {
                    if ((control.ControlType == ControlType.TextBox) || (control.ControlType == ControlType.Label))
                    {
                        DrawTextBox(ref sb, control);
                    }
                    else if (control.ControlType == ControlType.Line)
                    {
                        DrawLine(ref sb, control);
                    }
                    else if (control.ControlType == ControlType.Shape)
                    {
                        DrawShape(ref sb, control);
                    }
                    else if (control.ControlType == ControlType.Picture ||
                        control.ControlType == ControlType.Barcode ||
                        control.ControlType == ControlType.RichTextField || 
                        control.ControlType == ControlType.Chart
                        )
                    {
                        DrawImageBox(ref sb, control, imgSource);
                    }
                    else if (control.ControlType == ControlType.CheckBox)
                    {
                        DrawCheckBox(ref sb, control);
                    }
                    else if (control.ControlType == ControlType.SubReport)
                    {
                        // A subreport gets a nested clipped Canvas, and its child sections come
                        // back through RenderSection, so subreports inside subreports nest in the
                        // same way.
                        DrawSubReport(ref sb, control, imgSource);
                    }
                }
            }
            #endregion

            sb.Append("</Canvas>");
        }

        /// <summary>
        /// A CrossSectionLine becomes one vertical line at X, and its width is not used. Any other
        /// cross-section control is a box whose drawn edges depend on Vertex.
        /// </summary>
        private static void RenderCrossSectionControl(ref StringBuilder sb, ControlContext context)
        {
            float x = context.X * 96;
            float y = context.Y * 96;
            float width = context.Width * 96;
            float height = context.Height * 96;

            // maxX and maxY are the right and bottom edges. The polyline and side-line cases below
            // use them as the far corner.
            float maxY = y + height;
            float maxX = x + width;

            string lineColor = HexColor(context.LineColor);
            string lineStyle = GetLineStyle(context.LineStyle);
            string backColor = (context.BackColor != Color.Transparent) ? HexColor(context.BackColor) : string.Empty;

            if (context.ControlType == ControlType.CrossSectionLine)
            {
                // Both ends share the same X, so the line runs straight down from y to y + height.
                sb.Append(string.Format("<Line X1=\"{0}\" Y1=\"{1}\" X2=\"{2}\" Y2=\"{3}\" Stroke=\"{4}\" StrokeThickness=\"{5}\"{6} IsHitTestVisible=\"False\" /> ", x, y, x, y + height, lineColor, context.LineWeight, lineStyle));
            }
            else
            {
                // Both means all four edges are drawn, so a single Rectangle with stroke and
                // optional fill is enough.
                if (context.Vertex == CrossSectionVertex.Both)
                {
                    sb.Append(string.Format("<Rectangle Canvas.Left=\"{0}\" Canvas.Top=\"{1}\" Width=\"{2}\" Height=\"{3}\" Stroke=\"{4}\" StrokeThickness=\"{5}\"{6}{7} IsHitTestVisible=\"False\" />",
                        x, y, width, height, lineColor, context.LineWeight, lineStyle, (context.BackColor != Color.Transparent) ? string.Format(" Fill=\"{0}\"", backColor) : ""));
                }
                else
                {
                    // Top and Bottom fill status with three edges of the box. For any other Vertex
                    // value it stays null, and only the left and right lines are drawn.
                    PointF[] status = null;

                    if (context.Vertex == CrossSectionVertex.Top)
                    {
                        // For Top, the path runs up the left edge, across the top and down the
                        // right edge, leaving the bottom open. For a box at 0,0 sized 96 by 48 the
                        // points are 0,48 0,0 96,0 96,48.
                        status = new PointF[]{
                             new PointF(x, maxY), new PointF(x, y), new PointF(maxX, y), new PointF(maxX, maxY)
                        };
                    }
                    else if (context.Vertex == CrossSectionVertex.Bottom)
                    {
                        // For Bottom, the path runs down the left edge, across the bottom and up
                        // the right edge, leaving the top open.
                        status = new PointF[]{
                             new PointF(x, y), new PointF(x, maxY), new PointF(maxX, maxY), new PointF(maxX, y)
                        };
                    }

                    // The fill is its own stroke-less Rectangle, appended before the lines so the
                    // edges draw on top of it.
                    if (context.BackColor != Color.Transparent)
                    {
                        sb.Append(string.Format("<Rectangle Canvas.Left=\"{0}\" Canvas.Top=\"{1}\" Width=\"{2}\" Height=\"{3}\"{4} IsHitTestVisible=\"False\" />",
                        x, y, width, height, string.Format(" Fill=\"{0}\"", backColor)));
                    }

                    if (status != null)
                    {
                        sb.Append(string.Format("<Polyline Stroke=\"{0}\" StrokeThickness=\"{1}\"{2} Points=\"", lineColor, context.LineWeight, lineStyle));

                        for (int i = 0; i < status.Length; i++)
                        {
                            PointF point = status[i];
                            // Points go out as one flat comma-separated list of X,Y values, with
                            // no comma before the first pair. WPF reads consecutive numbers as
                            // coordinate pairs.
                            sb.Append(string.Format("{0}{1},{2}", (i == 0) ? string.Empty : ",", point.X, point.Y));
                        }

                        sb.Append("\" IsHitTestVisible=\"False\" />");
                    }
                    else
                    {
                        // Left Line
                        sb.Append(string.Format("<Line X1=\"{0}\" Y1=\"{1}\" X2=\"{2}\" Y2=\"{3}\" Stroke=\"{4}\" StrokeThickness=\"{5}\"{6} IsHitTestVisible=\"False\" /> ", x, y, x, maxY, lineColor, context.LineWeight, lineStyle));
                        // Right Line
                        sb.Append(string.Format("<Line X1=\"{0}\" Y1=\"{1}\" X2=\"{2}\" Y2=\"{3}\" Stroke=\"{4}\" StrokeThickness=\"{5}\"{6} IsHitTestVisible=\"False\" /> ", maxX, y, maxX, maxY, lineColor, context.LineWeight, lineStyle));

                    }
                }
            }
        }

        /// <summary>
        /// Writes a TextBox or Label. The Border always holds the background and any border. For an
        /// angle of 0 the TextBlock is placed inside that Border; for other angles the text goes in
        /// a second, rotated Border appended after it.
        /// </summary>
        private static void DrawTextBox(ref StringBuilder sb, ControlContext context)
        {
            float x = context.X * 96;
            float y = context.Y * 96;
            float width = context.Width * 96;
            float height = context.Height * 96;
            // The TextTransparency range check matches the watermark code: 1 to 100 becomes an
            // Opacity of 0.01 to 1, and any other value gives no Opacity attribute.
            float transparency = (context.TextTransparency > 0 && context.TextTransparency <= 100) ? (context.TextTransparency / 100f) : 0;

            Border b = context.Border;
            bool IsSymBorder = IsSymmetricBorder(b);
            // StartBorder leaves the Border element open. Anything appended before EndBorder
            // becomes its child.
            bool isSetBorder = StartBorder(ref sb, x, y, width, height, IsSymBorder, context);
            Angle angle = context.TextAngle;

            // The TextBlock markup is built once and used in one of two places, depending on the
            // angle. Its alignment attributes are already remapped for the rotation by
            // GetContentAlignment.
            string text = string.Format("<TextBlock Text=\"{0}\"{1}{2}{3}{4}{5}{6} Padding=\"2\" IsHitTestVisible=\"False\" />",
                (Helper.IsNullString(context.Text)) ? "" : Helper.XmlEncode(context.Text),
                GetContentAlignment(context.TextAlign, context.RightToLeft, context.TextAngle),
                (context.WordWrap) ? " TextWrapping=\"Wrap\"" : "",
                (context.RightToLeft) ? " FlowDirection=\"RightToLeft\"" : "",
                GetFont(context.Font, true),
                (transparency > 0) ? string.Format(" Opacity=\"{0}\"", transparency) : "",
                (context.ForeColor != Color.Black) ? " Foreground=\"" + HexColor(context.ForeColor) + "\"" : "");

            // Only unrotated text goes inside the bordered Border. Rotated text is appended after
            // EndBorder, so it draws over the background and any border lines.
            if (angle == Angle.Angle0)
            {
                sb.Append(text);
            }

            EndBorder(ref sb, x, y, width, height, IsSymBorder, isSetBorder, b);

            if (angle != Angle.Angle0)
            {
                #region Rotate
                float width1 = 0;
                float height1 = 0;
                float left = 0;
                float top = 0;
                float fAngle = 0;


                // The width and height are swapped because the text box turns by a quarter. For a
                // 96 by 48 box, the rotated Border is 48 by 96; after a 270 rotation it spans
                // 0..96 across and -48..0 down, and translating down by the height, 48, brings it
                // back to 0..48.
                if (angle == Angle.Angle90)
                {
                    width1 = height;
                    height1 = width;
                    left = 0;
                    top = height;
                    fAngle = 270;
                }
                else if (angle == Angle.Angle180)
                {

                    // A half turn keeps the size and moves the box to negative X and Y, so
                    // translating by the full width and height puts it back over the original
                    // area.
                    width1 = width;
                    height1 = height;
                    left = width;
                    top = height;
                    fAngle = 180;
                }
                else if (angle == Angle.Angle270)
                {
                    // The 90 rotation sends the swapped box to -96..0 across for a 96-wide
                    // control, and translating right by the width brings it back to 0..96.
                    width1 = height;
                    height1 = width;
                    left = width;
                    top = 0;
                    fAngle = 90;
                }

                // With RenderTransformOrigin at 0,0, the rotation turns about the Border's
                // top-left corner, which sits at the control's X and Y. The translation then moves
                // the turned box back over the control's area.
                sb.Append(string.Format("<Border IsHitTestVisible=\"False\" RenderTransformOrigin=\"0,0\" Canvas.Left=\"{0}\" Canvas.Top=\"{1}\" Width=\"{2}\" Height=\"{3}\">",
                    x, y, width1, height1));

                sb.Append(string.Format("<Border.RenderTransform><TransformGroup><RotateTransform Angle=\"{0}\"/><TranslateTransform X=\"{1}\" Y=\"{2}\" /></TransformGroup></Border.RenderTransform>", fAngle, left, top));
                sb.Append(text);
                sb.Append("</Border>");

                #endregion

            }

        }

        /// <summary>
        /// Writes a Line from the control's two end points, converted from inches. The dash
        /// attribute comes from GetLineStyle and is empty for solid lines.
        /// </summary>
        private static void DrawLine(ref StringBuilder sb, ControlContext context)
        {
            float x1 = context.X1 * 96;
            float x2 = context.X2 * 96;
            float y1 = context.Y1 * 96;
            float y2 = context.Y2 * 96;

            sb.Append(string.Format("<Line X1=\"{0}\" X2=\"{1}\" Y1=\"{2}\" Y2=\"{3}\" Stroke=\"{4}\" StrokeThickness=\"{5}\"{6} IsHitTestVisible=\"False\" /> ",
                x1, x2, y1, y2, HexColor(context.LineColor), context.LineWeight, GetLineStyle(context.LineStyle)));
        }

        /// <summary>
        /// Writes a picture-like control, or an image watermark, as an Image, wrapped in a Border
        /// when it has a background or border. Nothing is written when no image source delegate is
        /// given or when no image can be found.
        /// </summary>
        private static void DrawImageBox(ref StringBuilder sb, ControlContext context, XamlImageSource imgSource)
        {
            bool imageDispose = false;
            Image img = null;

            if (imgSource == null)
                return;

            // An Image already on the context is used as it is and not disposed here. Only an
            // image loaded from a file path below is disposed after use.
            if (context.Image != null)
            {
                imageDispose = false;
                img = context.Image;
            }
            else if (!Helper.IsNullString(context.ImageFilePath))
            {
                imageDispose = true;
                img = Helper.GetImage(context.ImageFilePath);
            }

            if (img == null)
                return;



            // The delegate turns the image into the text placed in the Image's Source attribute.
            // This happens before any disposal, so the delegate still sees a live image.
            string path = imgSource(img);

            string tag = string.Empty;

            #region WPF - Catch AngleView Picture as %WPFPRINT%
            // A result that starts with the %WPFPRINT% marker is not a source. The text after the
            // 10-character marker goes into the Image's Tag, and Source is written empty.
            if (path.IndexOf("%WPFPRINT%") == 0)
            {
                tag = path.Substring(10);
                path = string.Empty;
            }
            #endregion

            float left = context.X * 96;
            float top = context.Y * 96;
            float width = context.Width * 96;
            float height = context.Height * 96;
            float transparency = (context.ImageTransparency > 0 && context.ImageTransparency <= 100) ? (context.ImageTransparency / 100f) : 0;

            Border b = context.Border;
            bool IsSymBorder = IsSymmetricBorder(b);
            bool isSetBorder = StartBorder(ref sb, left, top, width, height, IsSymBorder, context);


            #region CalculateSizeMode
            // The Image keeps the full box size unless Clip mode shrinks it below. In Clip mode, a
            // 50-pixel-wide image in a 96-wide box gives an Image width of 50.
            float widthTemp = width, heightTemp = height;

            PictureAlignment style = context.PictureAlignment;
            string alignment = " HorizontalAlignment=\"Center\" VerticalAlignment=\"Center\"";

            // Only Clip mode changes size or alignment. For other modes the alignment stays
            // centred and the size stays the full box.
            if (context.SizeMode == SizeMode.Clip)
            {
                // The image's own pixel size is compared with the box size in 96-per-inch units,
                // and each dimension shrinks only when the image is smaller.
                if (img.Width < width)
                {
                    widthTemp = img.Width;
                }


                if (img.Height < height)
                {
                    heightTemp = img.Height;
                }

                if (style == PictureAlignment.Center)
                {
                }
                else if (style == PictureAlignment.TopLeft)
                {
                    alignment = " HorizontalAlignment=\"Left\" VerticalAlignment=\"Top\"";
                }
                else if (style == PictureAlignment.TopRight)
                {
                    alignment = " HorizontalAlignment=\"Right\" VerticalAlignment=\"Top\"";
                }
                else if (style == PictureAlignment.BottomLeft)
                {
                    alignment = " HorizontalAlignment=\"Left\" VerticalAlignment=\"Bottom\"";
                }
                else
                {
                    // Every PictureAlignment value not listed above, including BottomRight, falls
                    // through to bottom-right.
                    alignment = " HorizontalAlignment=\"Right\" VerticalAlignment=\"Bottom\"";
                }
            }
            #endregion

            // The image loaded from a file is disposed here; only its already-read size and the
            // path string are used after this point.
            if (imageDispose)
                img.Dispose();

            // Zoom becomes Stretch Uniform and Stretch becomes Stretch Fill. Other size modes
            // write no Stretch attribute, so the XAML default applies.
            sb.Append(string.Format("<Image Canvas.Left=\"{0}\" Canvas.Top=\"{1}\" Width=\"{2}\" Height=\"{3}\" Source=\"{4}\"{5}{6}{7}{8} IsHitTestVisible=\"False\" />",
                left, top, widthTemp, heightTemp, path,
                (context.SizeMode == SizeMode.Zoom) ? " Stretch=\"Uniform\"" : ((context.SizeMode == SizeMode.Stretch) ? " Stretch=\"Fill\"" : ""),
                (tag.Length > 0) ? " Tag=\"" + tag + "\"" : "",
                (transparency > 0) ? string.Format(" Opacity=\"{0}\"", transparency) : "",
                alignment
                ));

            // EndBorder must follow the Image so the Border opened by StartBorder is closed. Any
            // separate border lines are then appended after it.
            EndBorder(ref sb, left, top, width, height, IsSymBorder, isSetBorder, b);
        }

        /// <summary>
        /// Check boxes use GetFont with underline disabled.
        /// </summary>
        private static void DrawCheckBox(ref StringBuilder sb, ControlContext context)
        {
            // The check box reads its position and size from the context in inches, like the other
            // controls, and is wrapped in the same StartBorder and EndBorder pair.
            float x = context.X * 96;
            float y = context.Y * 96;
            float width = context.Width * 96;
            float height = context.Height * 96;

            Border b = context.Border;
            bool IsSymBorder = IsSymmetricBorder(b);
            bool isSetBorder = StartBorder(ref sb, x, y, width, height, IsSymBorder, context);

            // The Content is always the literal text CheckBox. IsChecked is written as True or
            // False from the context's Checked flag.
            sb.Append(string.Format("<CheckBox Canvas.Left=\"{0}\" Canvas.Top=\"{1}\" Width=\"{2}\" Height=\"{3}\" Content=\"CheckBox\" IsChecked=\"{4}\"{5}{6}{7}{8} HorizontalAlignment=\"Center\" VerticalAlignment=\"Center\" IsHitTestVisible=\"False\" />",
                        x, y, width, height,
                        (context.Checked) ? "True" : "False",
                        (context.RightToLeft) ? " FlowDirection=\"RightToLeft\"" : "",
                        (context.ForeColor != Color.Black) ? " Foreground=\"" + HexColor(context.ForeColor) + "\"" : "",
                        GetFont(context.Font, false),
                        (context.SizeMode == SizeMode.Zoom) ? " Stretch=\"Uniform\"" : ((context.SizeMode == SizeMode.Stretch) ? " Stretch=\"Fill\"" : "")
                        ));
            EndBorder(ref sb, x, y, width, height, IsSymBorder, isSetBorder, b);
        }

        /// <summary>
        /// Only Rectangle and Ellipse styles produce markup; any other ShapeStyle writes nothing.
        /// The shape draws its own stroke and fill and gets no Border wrapper.
        /// </summary>
        private static void DrawShape(ref StringBuilder sb, ControlContext context)
        {
            if (context.ShapeStyle == ShapeStyle.Rectangle || context.ShapeStyle == ShapeStyle.Ellipse)
            {
                float left = context.X * 96;
                float top = context.Y * 96;
                float width = context.Width * 96;
                float height = context.Height * 96;

                // The element name is chosen by the style, so one format string serves both
                // shapes. Fill is left out for a transparent back colour.
                sb.Append(string.Format("<{0} Canvas.Left=\"{1}\" Canvas.Top=\"{2}\" Width=\"{3}\" Height=\"{4}\" Stroke=\"{5}\" StrokeThickness=\"{6}\"{7}{8} IsHitTestVisible=\"False\" />",
                    (context.ShapeStyle == ShapeStyle.Rectangle) ? "Rectangle" : "Ellipse", left, top, width, height,
                    HexColor(context.LineColor), context.LineWeight, GetLineStyle(context.LineStyle),
                    (context.BackColor != Color.Transparent) ? string.Format(" Fill=\"{0}\"", HexColor(context.BackColor)) : ""));
            }
        }

        /// <summary>
        /// Opens a Border at the given box with an optional background, and returns true when
        /// nothing more is needed for the border. A false return tells EndBorder to draw the border
        /// as separate shapes after closing.
        /// </summary>
        private static bool StartBorder(ref StringBuilder sb, float left, float top, float width, float height, bool IsSymBorder, ControlContext context)
        {
            bool isSetBorder = false;
            Border b = context.Border;
            // The opening tag is left unterminated so SetBorderType1 can add its attributes before
            // the closing bracket is written.
            sb.Append(string.Format("<Border Canvas.Left=\"{0}\" Canvas.Top=\"{1}\" Width=\"{2}\" Height=\"{3}\"{4}",
                        left, top, width, height,
                        (context.BackColor != Color.Transparent) ? string.Format(" Background=\"{0}\"", HexColor(context.BackColor)) : ""
                        ));

            // With no border object, this reports the border as already set, so EndBorder draws
            // nothing extra.
            if (b == null)
            {
                isSetBorder = true;
            }
            else if (IsSymBorder)
            {
                // A symmetric solid border of any of the three solid weights fits in the Border's
                // own attributes. A symmetric None needs nothing drawn, so it also counts as set.
                isSetBorder = SetBorderType1(ref sb, b);
                if (!isSetBorder && b.BorderTopStyle == BorderLineStyle.None)
                    isSetBorder = true;
            }

            // Non-symmetric borders reach here with isSetBorder still false, so all their sides
            // are drawn later by EndBorder.
            sb.Append(" IsHitTestVisible=\"False\" >");

            return isSetBorder;
        }

        /// <summary>
        /// Closes the Border from StartBorder and, when its border was not set there, appends
        /// shapes at the same box on the parent canvas. These come after the Border, so they draw
        /// over its background and contents.
        /// </summary>
        private static void EndBorder(ref StringBuilder sb, float left, float top, float width, float height, bool IsSymBorder, bool isSetBorder, Border b)
        {
            sb.Append("</Border>");
            if (!isSetBorder)
            {
                // A symmetric border that is not Double, for example a dashed one, becomes one
                // stroked Rectangle. Double and non-symmetric borders are drawn side by side with
                // separate lines.
                if (IsSymBorder && (b.BorderTopStyle != BorderLineStyle.Double))
                {
                    SetBorderType2(ref sb, left, top, width, height, b);
                }
                else
                {
                    SetBorderType3(ref sb, left, top, width, height, b);
                }
            }
        }

        /// <summary>
        /// Maps the three solid weights to BorderThickness of 1, 2 or 3 on all sides, using the top
        /// colour as the brush. For any other style it writes nothing and returns false.
        /// </summary>
        private static bool SetBorderType1(ref StringBuilder sb, Border b)
        {
            bool isSet = false;
            if (b.BorderTopStyle == BorderLineStyle.Solid)
            {
                sb.Append(" BorderThickness=\"1,1,1,1\"");
                isSet = true;
            }
            else if (b.BorderTopStyle == BorderLineStyle.ThickSolid)
            {
                sb.Append(" BorderThickness=\"2,2,2,2\"");
                isSet = true;
            }
            else if (b.BorderTopStyle == BorderLineStyle.ExtraThickSolid)
            {
                sb.Append(" BorderThickness=\"3,3,3,3\"");
                isSet = true;
            }

            if (isSet)
            {
                sb.Append(string.Format(" BorderBrush=\"{0}\"", HexColor(b.BorderTopColor)));
            }

            return isSet;
        }

        /// <summary>
        /// Draws a symmetric, non-solid border as one Rectangle, using the top side's style and
        /// colour for all four sides. A None style writes nothing.
        /// </summary>
        private static void SetBorderType2(ref StringBuilder sb, float left, float top, float width, float height, Border b)
        {
            BorderLineStyle style = b.BorderTopStyle;

            if (style != BorderLineStyle.None)
            {
                string sTemp = style.ToString();

                // The thickness comes from the enum name: a name starting with ExtraThick gives 3,
                // one starting with Thick gives 2, and anything else gives 1.
                float thickness = sTemp.StartsWith("ExtraThick") ? 3 : (sTemp.StartsWith("Thick") ? 2 : 1);

                sb.Append(string.Format("<Rectangle Canvas.Left=\"{0}\" Canvas.Top=\"{1}\" Width=\"{2}\" Height=\"{3}\" Stroke=\"{4}\" StrokeThickness=\"{5}\"{6} />", left, top, width, height, HexColor(b.BorderTopColor), thickness, GetBorderLineStyle(b.BorderTopStyle)));

            }

        }

        /// <summary>
        /// Draws each side separately with its own style and colour, so sides that differ from one
        /// another are kept.
        /// </summary>
        private static void SetBorderType3(ref StringBuilder sb, float left, float top, float width, float height, Border b)
        {
            // Top
            RenderBorderType3(ref sb, 1, left, top, width, height, b.BorderTopStyle, b.BorderTopColor);
            // Left
            RenderBorderType3(ref sb, 2, left, top, width, height, b.BorderLeftStyle, b.BorderLeftColor);
            // Bottom
            RenderBorderType3(ref sb, 3, left, top, width, height, b.BorderBottomStyle, b.BorderBottomColor);
            // Right
            RenderBorderType3(ref sb, 4, left, top, width, height, b.BorderRightStyle, b.BorderRightColor);
        }

        /// <summary>
        /// index selects the side: 1 is top, 2 is left, 3 is bottom, and any other value is
        /// right.
        /// </summary>
        private static void RenderBorderType3(ref StringBuilder sb, int index, float x, float y, float width, float height, BorderLineStyle linestyle, Color linecolor)
        {
            // The end points stay empty unless the side has a visible style and colour. A None
            // style or a Transparent colour skips the side.
            PointF pt1 = PointF.Empty;
            PointF pt2 = PointF.Empty;

            if (linestyle != BorderLineStyle.None && linecolor != Color.Transparent)
            {
                if (index == 1)
                {
                    // TopBorder
                    pt1.X = x;
                    pt1.Y = y;

                    pt2.X = x + width;
                    pt2.Y = y;
                }
                else if (index == 2)
                {
                    // LeftBorder
                    pt1.X = x;
                    pt1.Y = y;

                    pt2.X = x;
                    pt2.Y = y + height;
                }
                else if (index == 3)
                {
                    // Bottom Border
                    pt1.X = x;
                    pt1.Y = y + height;

                    pt2.X = x + width;
                    pt2.Y = y + height;
                }
                else
                {
                    // Right Border
                    pt1.X = x + width;
                    // The right side runs from bottom to top. The Double branch below relies on
                    // this order when it offsets the end points.
                    pt1.Y = y + height;

                    pt2.X = x + width;
                    pt2.Y = y;
                }

                // A double border is drawn as two lines of weight 1, or 2 for ThickDouble. The
                // second line is pushed outward by twice the thickness and extended by the same
                // amount at both ends. For a top side at y = 10 with weight 1, the second line
                // sits at y = 8 and runs from x - 2 to x + width + 2.
                if (linestyle == BorderLineStyle.Double || linestyle == BorderLineStyle.ThickDouble)
                {
                    string sTemp = linestyle.ToString();
                    float thickness = (sTemp.StartsWith("Thick")) ? 2 : 1;
                    string color = HexColor(linecolor);
                    sTemp = GetBorderLineStyle(linestyle);
                    sb.Append(string.Format("<Line X1=\"{0}\" X2=\"{1}\" Y1=\"{2}\" Y2=\"{3}\" Stroke=\"{4}\" StrokeThickness=\"{5}\"{6} IsHitTestVisible=\"False\" /> ",
                        pt1.X, pt2.X, pt1.Y, pt2.Y, color, thickness, sTemp));

                    float mul = 2 * thickness;
                    if (index == 1)
                    {
                        // Top Border
                        pt1.X = pt1.X - mul;
                        pt1.Y = pt1.Y - mul;
                        pt2.X = pt2.X + mul;
                        pt2.Y = pt2.Y - mul;
                    }
                    else if (index == 2)
                    {
                        // Left Border
                        pt1.X = pt1.X - mul;
                        pt1.Y = pt1.Y - mul;
                        pt2.X = pt2.X - mul;
                        pt2.Y = pt2.Y + mul;
                    }
                    else if (index == 3)
                    {
                        // Bottom Border
                        pt1.X = pt1.X - mul;
                        pt1.Y = pt1.Y + mul;
                        pt2.X = pt2.X + mul;
                        pt2.Y = pt2.Y + mul;
                    }
                    else if (index == 4)
                    {
                        // Right Border
                        pt1.X = pt1.X + mul;
                        pt1.Y = pt1.Y + mul;
                        pt2.X = pt2.X + mul;
                        pt2.Y = pt2.Y - mul;
                    }

                    sb.Append(string.Format("<Line X1=\"{0}\" X2=\"{1}\" Y1=\"{2}\" Y2=\"{3}\" Stroke=\"{4}\" StrokeThickness=\"{5}\"{6} IsHitTestVisible=\"False\" /> ",
                        pt1.X, pt2.X, pt1.Y, pt2.Y, color, thickness, sTemp));
                }
                else
                {
                    string sTemp = linestyle.ToString();

                    // This uses the same name-prefix rule as SetBorderType2 to pick a weight of 3,
                    // 2 or 1 for a single line.
                    int thickness = (sTemp.StartsWith("ExtraThick")) ? 3 : (sTemp.StartsWith("Thick")) ? 2 : 1;
                    sb.Append(string.Format("<Line X1=\"{0}\" X2=\"{1}\" Y1=\"{2}\" Y2=\"{3}\" Stroke=\"{4}\" StrokeThickness=\"{5}\"{6} IsHitTestVisible=\"False\" /> ", pt1.X, pt2.X, pt1.Y, pt2.Y, HexColor(linecolor), thickness, GetBorderLineStyle(linestyle)));
                }
            }
        }

        /// <summary>
        /// Returns a leading-space StrokeDashArray attribute for dashed and dotted styles, and an
        /// empty string for Solid so the stroke stays continuous. WPF measures dash lengths in
        /// units of stroke thickness, so 4,1 scales with the line weight.
        /// </summary>
        private static string GetLineStyle(LineStyle ls)
        {
            string style = " StrokeDashArray=";
            if (ls == LineStyle.Dash)
            {
                style += "\"4,1\"";
            }
            else if (ls == LineStyle.DashDot)
            {
                style += "\"4,1,1,1\"";
            }
            else if (ls == LineStyle.DashDotDot)
            {
                style += "\"4,1,1,1,1,1\"";
            }
            else if (ls == LineStyle.Dot)
            {
                style += "\"1,1\"";
            }
            else if (ls == LineStyle.Solid)
            {
                style = string.Empty;
            }
            return style;
        }

        /// <summary>
        /// Works like GetLineStyle for border styles: each Thick variant shares the dash pattern of
        /// its thin form. The solid, double and None styles return an empty string.
        /// </summary>
        private static string GetBorderLineStyle(BorderLineStyle ls)
        {
            string style = " StrokeDashArray=";

            if (ls == BorderLineStyle.Dash || ls == BorderLineStyle.ThickDash)
            {
                style += "\"4,1\"";
            }
            else if (ls == BorderLineStyle.DashDot || ls == BorderLineStyle.ThickDashDot)
            {
                style += "\"4,1,1,1\"";
            }
            else if (ls == BorderLineStyle.DashDotDot || ls == BorderLineStyle.ThickDashDotDot)
            {
                style += "\"4,1,1,1,1,1\"";
            }
            else if (ls == BorderLineStyle.Dot || ls == BorderLineStyle.ThickDot)
            {
                style += "\"1,1\"";
            }
            else if (ls == BorderLineStyle.None || ls == BorderLineStyle.Solid || ls == BorderLineStyle.ThickSolid || ls == BorderLineStyle.ExtraThickSolid || ls == BorderLineStyle.Double || ls == BorderLineStyle.ThickDouble)
            {
                style = string.Empty;
            }

            return style;
        }

        /// <summary>
        /// ColorTranslator.ToHtml writes named colours by name and others as #RRGGBB. LightGray is
        /// returned directly because ToHtml spells it LightGrey, which differs from the WPF colour
        /// name.
        /// </summary>
        private static string HexColor(Color c)
        {
            if (c == Color.LightGray)
                return "LightGray";

            return ColorTranslator.ToHtml(c);
        }

        /// <summary>
        /// Returns only a TextAlignment attribute, with a trailing space, from the alignment's
        /// column. Any alignment outside the left and centre columns gives Right.
        /// </summary>
        private static string GetTextAlignment(ContentAlignment ca)
        {
            if (ca == ContentAlignment.TopLeft || ca == ContentAlignment.MiddleLeft || ca == ContentAlignment.BottomLeft)
                return "TextAlignment=\"Left\" ";
            else if (ca == ContentAlignment.TopCenter || ca == ContentAlignment.MiddleCenter || ca == ContentAlignment.BottomCenter)
                return "TextAlignment=\"Center\" ";

            return "TextAlignment=\"Right\" ";
        }

        /// <summary>
        /// Returns horizontal, vertical and text alignment attributes that all come from one
        /// ContentAlignment. The alignment is first remapped for right-to-left flow or rotation.
        /// </summary>
        private static string GetContentAlignment(ContentAlignment ca, bool isRightToLeft, Angle angle)
        {
            if (angle == Angle.Angle0)
            {
                // FlowDirection RightToLeft mirrors the TextBlock's layout, so the left and right
                // columns are swapped beforehand. A right-to-left TopLeft ends up on the left
                // after the mirroring.
                if (isRightToLeft)
                {
                    #region R2L
                    if (ca == ContentAlignment.TopLeft)
                    {
                        ca = ContentAlignment.TopRight;
                    }
                    else if (ca == ContentAlignment.TopRight)
                    {
                        ca = ContentAlignment.TopLeft;
                    }
                    else if (ca == ContentAlignment.MiddleLeft)
                    {
                        ca = ContentAlignment.MiddleRight;
                    }
                    else if (ca == ContentAlignment.MiddleRight)
                    {
                        ca = ContentAlignment.MiddleLeft;
                    }
                    else if (ca == ContentAlignment.BottomLeft)
                    {
                        ca = ContentAlignment.BottomRight;
                    }
                    else if (ca == ContentAlignment.BottomRight)
                    {
                        ca = ContentAlignment.BottomLeft;
                    }

                    #endregion
                }
            }
            else if (angle == Angle.Angle90)
            {
                #region 90 AnCellB
                // For 90 degrees, the text sits in a frame that DrawTextBox turns by 270, so each
                // alignment is moved to the spot that lands in the requested place. TopLeft
                // becomes TopRight, because the inner frame's top-right corner ends up at the
                // control's top-left.
                if (ca == ContentAlignment.BottomLeft)
                {
                    ca = ContentAlignment.TopLeft;
                }
                else if (ca == ContentAlignment.MiddleLeft)
                {
                    ca = ContentAlignment.TopCenter;
                }
                else if (ca == ContentAlignment.TopLeft)
                {
                    ca = ContentAlignment.TopRight;
                }
                else if (ca == ContentAlignment.BottomCenter)
                {
                    ca = ContentAlignment.MiddleLeft;
                }
                else if (ca == ContentAlignment.MiddleCenter)
                {
                    ca = ContentAlignment.MiddleCenter;
                }
                else if (ca == ContentAlignment.TopCenter)
                {
                    ca = ContentAlignment.MiddleRight;
                }
                else if (ca == ContentAlignment.BottomRight)
                {
                    ca = ContentAlignment.BottomLeft;
                }
                else if (ca == ContentAlignment.MiddleRight)
                {
                    ca = ContentAlignment.BottomCenter;
                }
                else if (ca == ContentAlignment.TopRight)
                {
                    ca = ContentAlignment.BottomRight;
                }
                #endregion
            }
            else if (angle == Angle.Angle180)
            {
                #region 180 AnCellB
                // A half turn swaps both axes, so each alignment goes to the diagonally opposite
                // spot. BottomRight becomes TopLeft, and MiddleCenter stays put.
                if (ca == ContentAlignment.BottomRight)
                {
                    ca = ContentAlignment.TopLeft;
                }
                else if (ca == ContentAlignment.BottomCenter)
                {
                    ca = ContentAlignment.TopCenter;
                }
                else if (ca == ContentAlignment.BottomLeft)
                {
                    ca = ContentAlignment.TopRight;
                }
                else if (ca == ContentAlignment.MiddleRight)
                {
                    ca = ContentAlignment.MiddleLeft;
                }
                else if (ca == ContentAlignment.MiddleCenter)
                {
                    ca = ContentAlignment.MiddleCenter;
                }
                else if (ca == ContentAlignment.MiddleLeft)
                {
                    ca = ContentAlignment.MiddleRight;
                }
                else if (ca == ContentAlignment.TopRight)
                {
                    ca = ContentAlignment.BottomLeft;
                }
                else if (ca == ContentAlignment.TopCenter)
                {
                    ca = ContentAlignment.BottomCenter;
                }
                else if (ca == ContentAlignment.TopLeft)
                {
                    ca = ContentAlignment.BottomRight;
                }
                #endregion
            }
            else if (angle == Angle.Angle270)
            {
                #region 270 AnCellB
                // For 270 degrees, the frame is turned by 90, which is the reverse of the 90 case.
                // TopRight becomes TopLeft, and TopLeft becomes BottomLeft.
                if (ca == ContentAlignment.TopRight)
                {
                    ca = ContentAlignment.TopLeft;
                }
                else if (ca == ContentAlignment.MiddleRight)
                {
                    ca = ContentAlignment.TopCenter;
                }
                else if (ca == ContentAlignment.BottomRight)
                {
                    ca = ContentAlignment.TopRight;
                }
                else if (ca == ContentAlignment.TopCenter)
                {
                    ca = ContentAlignment.MiddleLeft;
                }
                else if (ca == ContentAlignment.MiddleCenter)
                {
                    ca = ContentAlignment.MiddleCenter;
                }
                else if (ca == ContentAlignment.BottomCenter)
                {
                    ca = ContentAlignment.MiddleRight;
                }
                else if (ca == ContentAlignment.TopLeft)
                {
                    ca = ContentAlignment.BottomLeft;
                }
                else if (ca == ContentAlignment.MiddleLeft)
                {
                    ca = ContentAlignment.BottomCenter;
                }
                else if (ca == ContentAlignment.BottomLeft)
                {
                    ca = ContentAlignment.BottomRight;
                }
                #endregion
            }


            if (ca == ContentAlignment.TopLeft)
            {
                return " HorizontalAlignment=\"Left\" VerticalAlignment=\"Top\" TextAlignment=\"Left\"";
            }
            else if (ca == ContentAlignment.MiddleLeft)
            {
                return " HorizontalAlignment=\"Left\" VerticalAlignment=\"Center\" TextAlignment=\"Left\"";
            }
            else if (ca == ContentAlignment.BottomLeft)
            {
                return " HorizontalAlignment=\"Left\" VerticalAlignment=\"Bottom\" TextAlignment=\"Left\"";
            }
            else if (ca == ContentAlignment.TopCenter)
            {
                return " HorizontalAlignment=\"Center\" VerticalAlignment=\"Top\" TextAlignment=\"Center\"";
            }
            else if (ca == ContentAlignment.MiddleCenter)
            {
                return " HorizontalAlignment=\"Center\" VerticalAlignment=\"Center\" TextAlignment=\"Center\"";
            }
            else if (ca == ContentAlignment.BottomCenter)
            {
                return " HorizontalAlignment=\"Center\" VerticalAlignment=\"Bottom\" TextAlignment=\"Center\"";
            }
            else if (ca == ContentAlignment.TopRight)
            {
                return " HorizontalAlignment=\"Right\" VerticalAlignment=\"Top\" TextAlignment=\"Right\"";
            }
            else if (ca == ContentAlignment.MiddleRight)
            {
                return " HorizontalAlignment=\"Right\" VerticalAlignment=\"Center\" TextAlignment=\"Right\"";
            }
            else
            {
                // BottomRight and any value not matched above both come out as bottom-right.
                return " HorizontalAlignment=\"Right\" VerticalAlignment=\"Bottom\" TextAlignment=\"Right\"";
            }
        }

        /// <summary>
        /// This converts point sizes to 96-per-inch units, so a 12-point font becomes FontSize 16.
        /// </summary>
        private static float fontFactor = 96f / 72f;

        /// <summary>
        /// textDecorations controls whether underline is written. The bold attribute relies on
        /// the space already emitted after FontSize.
        /// </summary>
        private static string GetFont(Font font, bool textDecorations)
        {
            if (font == null)
                return string.Empty;

            // The family is written by name. When the font is not bold, the format leaves two
            // spaces before the italic attribute, which XAML ignores.
            return string.Format(" FontFamily=\"{0}\" FontSize=\"{1}\" {2}{3}{4}", font.FontFamily.Name, font.SizeInPoints * fontFactor, 
                ((font.Style & FontStyle.Bold) == FontStyle.Bold) ? "FontWeight=\"Bold\"" : "", 
                ((font.Style & FontStyle.Italic) == FontStyle.Italic) ? " FontStyle=\"Italic\"" : "",
                (textDecorations && (font.Style & FontStyle.Underline) == FontStyle.Underline) ? " TextDecorations=\"Underline\"" : "");
        }

        /// <summary>
        /// A border is symmetric only when all four sides match the top side in both style and
        /// colour. A null border is never symmetric.
        /// </summary>
        private static bool IsSymmetricBorder(Border border)
        {
            if (border == null)
                return false;

            if (border.BorderTopStyle == border.BorderLeftStyle && 
                border.BorderTopStyle == border.BorderBottomStyle && 
                border.BorderTopStyle == border.BorderRightStyle)
            {
                if (border.BorderTopColor == border.BorderLeftColor && 
                    border.BorderTopColor == border.BorderBottomColor && 
                    border.BorderTopColor == border.BorderRightColor)
                {
                    return true;
                }
                else return false;
            }
            else return false;
        }

        #region SubReport
        /// <summary>
        /// Writes a subreport as a clipped Canvas at the control's position, holding its visible
        /// child sections. The control's width is passed down as each section's width.
        /// </summary>
        private static void DrawSubReport(ref StringBuilder sb, ControlContext control, XamlImageSource imgSource)
        {
            SectionContext srSectionContext = new SectionContext();
            float left = control.X * 96;
            float top = control.Y * 96;
            float width = control.Width * 96;
            float height = control.Height * 96;

            sb.Append(string.Format("<Canvas Canvas.Left=\"{0}\" Canvas.Top=\"{1}\" Width=\"{2}\" Height=\"{3}\"{4} IsHitTestVisible=\"False\" ><Canvas.Clip><RectangleGeometry Rect=\"0, 0, {2}, {3}\" /></Canvas.Clip>",
                left, top, width, height,
                (control.BackColor != Color.Transparent) ? string.Format(" Background=\"{0}\"", HexColor(control.BackColor)) : ""
                ));

            // Child sections start from a left and top of 0 inside the subreport's Canvas, and
            // RenderSection adds each section's own Top. The single srSectionContext is refilled
            // for each index.
            for (int i = 0; i < control.ChildSectionCount; i++)
            {
                if (control.ChildSectionContext(srSectionContext, i) && srSectionContext.Visible)
                {
                    RenderSection(0, 0, width, srSectionContext, ref sb, imgSource);
                }
            }

            sb.Append("</Canvas>");
        }
        #endregion
    }
}
