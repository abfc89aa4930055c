/*
 * LineF is a line segment with float end points, used by WaterMark to fit rotated text into the
 * page: Intersection gives the points where the segment crosses the edges of a rectangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DataReports
{
    internal struct LineF
    {
        public float X1;
        public float Y1;
        public float X2;
        public float Y2;

        public LineF(PointF p1, PointF p2)
        {
            X1 = p1.X;
            Y1 = p1.Y;
            X2 = p2.X;
            Y2 = p2.Y;
        }

        /// <summary>
        /// Points where the segment crosses the edges of the rectangle, ordered from (X1, Y1)
        /// towards (X2, Y2). A crossing at a corner counts once; edges parallel to the segment
        /// give no point.
        /// </summary>
        public static List<PointF> Intersection(ref LineF line, RectangleF bound)
        {
            PointF[] corners = {
                new PointF(bound.Left, bound.Top), new PointF(bound.Right, bound.Top),
                new PointF(bound.Right, bound.Bottom), new PointF(bound.Left, bound.Bottom) };
            const float eps = 1e-5f;
            float dx = line.X2 - line.X1;
            float dy = line.Y2 - line.Y1;
            List<float> ts = new List<float>();

            for (int i = 0; i < 4; i++)
            {
                PointF q1 = corners[i];
                PointF q2 = corners[(i + 1) % 4];
                float ex = q2.X - q1.X;
                float ey = q2.Y - q1.Y;
                float denom = dx * ey - dy * ex;
                if (denom == 0) continue;

                float wx = q1.X - line.X1;
                float wy = q1.Y - line.Y1;
                // t runs along the segment, u along the edge; both must lie in 0..1.
                float t = (wx * ey - wy * ex) / denom;
                float u = (wx * dy - wy * dx) / denom;
                if (t < -eps || t > 1 + eps || u < -eps || u > 1 + eps) continue;

                bool seen = false;
                foreach (float t0 in ts)
                {
                    if (Math.Abs(t0 - t) <= eps) seen = true;
                }
                if (!seen) ts.Add(t);
            }

            ts.Sort();
            List<PointF> pts = new List<PointF>(ts.Count);
            foreach (float t in ts)
            {
                pts.Add(new PointF(line.X1 + t * dx, line.Y1 + t * dy));
            }
            return pts;
        }
    }
}
