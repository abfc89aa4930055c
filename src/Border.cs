/*
 * The four sides of a control's frame, each with a colour and a BorderLineStyle. Thick styles are
 * 2 pixels wide and ExtraThick 3 (as the XAML export draws them); Double draws two thin lines.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DataReports
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Border
    {
        private Color _topColor_pm = Color.Black;
        private Color _bottomColor_pm = Color.Black;
        private Color _leftColor_pm = Color.Black;
        private Color _rightColor_pm = Color.Black;
        private BorderLineStyle _topStyle_pm = BorderLineStyle.None;
        private BorderLineStyle _bottomStyle_pm = BorderLineStyle.None;
        private BorderLineStyle _leftStyle_pm = BorderLineStyle.None;
        private BorderLineStyle _rightStyle_pm = BorderLineStyle.None;

        public Color BorderTopColor { get { return _topColor_pm; } set { _topColor_pm = value; } }
        public Color BorderBottomColor { get { return _bottomColor_pm; } set { _bottomColor_pm = value; } }
        public Color BorderLeftColor { get { return _leftColor_pm; } set { _leftColor_pm = value; } }
        public Color BorderRightColor { get { return _rightColor_pm; } set { _rightColor_pm = value; } }
        public BorderLineStyle BorderTopStyle { get { return _topStyle_pm; } set { _topStyle_pm = value; } }
        public BorderLineStyle BorderBottomStyle { get { return _bottomStyle_pm; } set { _bottomStyle_pm = value; } }
        public BorderLineStyle BorderLeftStyle { get { return _leftStyle_pm; } set { _leftStyle_pm = value; } }
        public BorderLineStyle BorderRightStyle { get { return _rightStyle_pm; } set { _rightStyle_pm = value; } }

        /// <summary>
        /// Draws the sides in the order top, left, bottom, right on the edges of bound, which is in
        /// the Graphics' page units.
        /// </summary>
        public void Render(Graphics g, RectangleF bound)
        {
            float px = (g.PageUnit == GraphicsUnit.Inch) ? 1f / 96f : (g.PageUnit == GraphicsUnit.Point ? 0.75f : 1f);
            RenderSide_pm(g, px, _topStyle_pm, _topColor_pm, bound.Left, bound.Top, bound.Right, bound.Top, 0, 1);
            RenderSide_pm(g, px, _leftStyle_pm, _leftColor_pm, bound.Left, bound.Top, bound.Left, bound.Bottom, 1, 0);
            RenderSide_pm(g, px, _bottomStyle_pm, _bottomColor_pm, bound.Left, bound.Bottom, bound.Right, bound.Bottom, 0, -1);
            RenderSide_pm(g, px, _rightStyle_pm, _rightColor_pm, bound.Right, bound.Top, bound.Right, bound.Bottom, -1, 0);
        }

        /// <summary>
        /// (inX, inY) points from the side into the box; the second line of a Double side is drawn
        /// 2 pixels inside the first.
        /// </summary>
        private static void RenderSide_pm(Graphics g, float px, BorderLineStyle style, Color color, float x1, float y1, float x2, float y2, int inX, int inY)
        {
            if (style == BorderLineStyle.None || color == Color.Transparent) return;
            string name = style.ToString();
            float width = name.StartsWith("ExtraThick") ? 3 : (name.StartsWith("Thick") ? 2 : 1);
            using (Pen pen = new Pen(color, width * px))
            {
                if (name.EndsWith("DashDotDot")) pen.DashStyle = DashStyle.DashDotDot;
                else if (name.EndsWith("DashDot")) pen.DashStyle = DashStyle.DashDot;
                else if (name.EndsWith("Dash")) pen.DashStyle = DashStyle.Dash;
                else if (name.EndsWith("Dot")) pen.DashStyle = DashStyle.Dot;
                g.DrawLine(pen, x1, y1, x2, y2);
                if (name.EndsWith("Double"))
                {
                    float d = 2 * width * px;
                    g.DrawLine(pen, x1 + inX * d, y1 + inY * d, x2 + inX * d, y2 + inY * d);
                }
            }
        }
    }
}
