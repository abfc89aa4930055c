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
        private Color _topColor = Color.Black;
        private Color _bottomColor = Color.Black;
        private Color _leftColor = Color.Black;
        private Color _rightColor = Color.Black;
        private BorderLineStyle _topStyle = BorderLineStyle.None;
        private BorderLineStyle _bottomStyle = BorderLineStyle.None;
        private BorderLineStyle _leftStyle = BorderLineStyle.None;
        private BorderLineStyle _rightStyle = BorderLineStyle.None;

        public Color BorderTopColor { get { return _topColor; } set { _topColor = value; } }
        public Color BorderBottomColor { get { return _bottomColor; } set { _bottomColor = value; } }
        public Color BorderLeftColor { get { return _leftColor; } set { _leftColor = value; } }
        public Color BorderRightColor { get { return _rightColor; } set { _rightColor = value; } }
        public BorderLineStyle BorderTopStyle { get { return _topStyle; } set { _topStyle = value; } }
        public BorderLineStyle BorderBottomStyle { get { return _bottomStyle; } set { _bottomStyle = value; } }
        public BorderLineStyle BorderLeftStyle { get { return _leftStyle; } set { _leftStyle = value; } }
        public BorderLineStyle BorderRightStyle { get { return _rightStyle; } set { _rightStyle = value; } }

        /// <summary>
        /// Draws the sides in the order top, left, bottom, right on the edges of bound, which is in
        /// the Graphics' page units.
        /// </summary>
        public void Render(Graphics g, RectangleF bound)
        {
            float px = (g.PageUnit == GraphicsUnit.Inch) ? 1f / 96f : (g.PageUnit == GraphicsUnit.Point ? 0.75f : 1f);
            RenderSide(g, px, _topStyle, _topColor, bound.Left, bound.Top, bound.Right, bound.Top, 0, 1);
            RenderSide(g, px, _leftStyle, _leftColor, bound.Left, bound.Top, bound.Left, bound.Bottom, 1, 0);
            RenderSide(g, px, _bottomStyle, _bottomColor, bound.Left, bound.Bottom, bound.Right, bound.Bottom, 0, -1);
            RenderSide(g, px, _rightStyle, _rightColor, bound.Right, bound.Top, bound.Right, bound.Bottom, -1, 0);
        }

        /// <summary>
        /// (inX, inY) points from the side into the box; the second line of a Double side is drawn
        /// 2 pixels inside the first.
        /// </summary>
        private static void RenderSide(Graphics g, float px, BorderLineStyle style, Color color, float x1, float y1, float x2, float y2, int inX, int inY)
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
