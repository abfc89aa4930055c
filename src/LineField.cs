/*
 * Turns a line control into a page field described by two endpoints rather than a rectangle.
 * GetNew builds one field per column, and Render converts the endpoints and page offsets into
 * drawing coordinates. The X, Y, Width and Height overrides derive a bounding box from the
 * endpoints. Setting Y moves the line so that its upper endpoint lands on the new value.
 */
namespace DataReports
{
    using System.Drawing;

    internal class LineField : PageField
    {
        internal LineData linedata;
        internal LineBaseData linebasedata;
        internal LineInfo Info;

        internal LineField()
        {
        }

        internal LineField(ref obtaDexControl c)
            : base(ref c)
        {
            obtaDexLine ln = (obtaDexLine) c;
            this.linedata = new LineData(ref ln);
            this.linebasedata = new LineBaseData(ref ln, false);
            this.Info = new LineInfo(ref ln);
            this.Info.template = this;
        }

        internal static LineField Clone(ref LineField linField)
        {
            // The endpoints are cloned while the colour and style data are carried over; no border
            // is set on the copy.
            return new LineField { colIdx = linField.colIdx, control = linField.control, linedata = linField.linedata, linebasedata = LineBaseData.Clone(ref linField.linebasedata), visible = linField.visible, IsClone = true, Info = linField.Info, SplitInfo = linField.SplitInfo };
        }

        internal static LineField GetNew(ref mainPageField mPField, int colIdx)
        {
            LineField linField = mPField.linField;
            PropertiesChanged propertieschanged = mPField.propertieschanged;
            obtaDexLine line = linField.Info.Line;
            // Per-column endpoints are read from colLineBaseData, which a line fills.
            return new LineField { colIdx = colIdx, control = linField.control, visible = line.Visible, Info = linField.Info, linedata = (propertieschanged.Line != ChangeStatus.None) ? new LineData(ref line) : linField.linedata, linebasedata = (propertieschanged.LineBase != ChangeStatus.None) ? new LineBaseData(ref line, true) : ((colIdx <= 0) ? linField.linebasedata : ((mPField.colLineBaseData != null) ? mPField.colLineBaseData[colIdx] : linField.linebasedata)) };
        }

        /// <summary>
        /// Returns the smaller Y of the two endpoints, the top of the line's box. Equal values
        /// return Y1.
        /// </summary>
        private static float GetTop(ref LineBaseData linebase)
        {
            if (linebase.Y1 > linebase.Y2)
            {
                return linebase.Y2;
            }
            return linebase.Y1;
        }

        /// <summary>
        /// Endpoints are in inches. In Display units they are scaled to 96 per inch times the DPI
        /// scale; page offsets are scaled only when scaleXY is set. Any other unit adds the
        /// offsets without scaling.
        /// </summary>
        internal static void Render(Graphics g, LineField lineField, float pagetop, float pageleft, float pagerowtop, bool scaleXY)
        {
            float x1;
            float y1;
            float x2;
            float y2;
            float top;
            LineData linedata = lineField.linedata;
            LineBaseData linebase = lineField.linebasedata;
            // For example, with scaleDpi 1 and scaleXY false, an X1 of 1 inch and a pageleft of 10
            // give x1 = 96 + 10 = 106. pagerowtop is treated as inches and scaled by 96, while
            // pagetop and pageleft are not.
            if (g.PageUnit == GraphicsUnit.Display)
            {
                float scaleDpi = obtaDexGraphics.GetScaleDpi();
                top = (pagetop * (scaleXY ? scaleDpi : 1f)) + ((pagerowtop * 96f) * scaleDpi);
                x1 = ((linebase.X1 * 96f) * scaleDpi) + (pageleft * (scaleXY ? scaleDpi : 1f));
                y1 = ((linebase.Y1 * 96f) * scaleDpi) + top;
                x2 = ((linebase.X2 * 96f) * scaleDpi) + (pageleft * (scaleXY ? scaleDpi : 1f));
                y2 = ((linebase.Y2 * 96f) * scaleDpi) + top;
            }
            else
            {
                // Outside Display units all values are added as they are, so the endpoints and
                // offsets must already share the page unit.
                top = pagetop + pagerowtop;
                x1 = linebase.X1 + pageleft;
                y1 = linebase.Y1 + top;
                x2 = linebase.X2 + pageleft;
                y2 = linebase.Y2 + top;
            }
            obtaDexGraphics.RenderLine(ref g, x1, y1, x2, y2, linedata.LineColor, linedata.LineStyle, linedata.LineWeight);
        }

        /// <summary>
        /// Height and Width are absolute differences, so endpoint order does not matter. A line
        /// from (2,3) to (1,1) gives Width 1 and Height 2.
        /// </summary>
        internal override float Height
        {
            get
            {
                if (this.linebasedata.Y1 > this.linebasedata.Y2)
                {
                    return (this.linebasedata.Y1 - this.linebasedata.Y2);
                }
                return (this.linebasedata.Y2 - this.linebasedata.Y1);
            }
        }

        internal override float Width
        {
            get
            {
                if (this.linebasedata.X1 > this.linebasedata.X2)
                {
                    return (this.linebasedata.X1 - this.linebasedata.X2);
                }
                return (this.linebasedata.X2 - this.linebasedata.X1);
            }
        }

        /// <summary>
        /// X uses the smaller of the two X values, in the same way that GetTop picks the top for Y.
        /// </summary>
        internal override float X
        {
            get
            {
                if (this.linebasedata.X1 > this.linebasedata.X2)
                {
                    return this.linebasedata.X2;
                }
                return this.linebasedata.X1;
            }
        }

        internal override float Y
        {
            get
            {
                return GetTop(ref this.linebasedata);
            }
            // Passes the distance from the current top to the new one. Setting Y to 3 on a line
            // whose endpoints have Y values 2 and 1 passes 2.
            set
            {
                LineBaseData.SetY(ref this.linebasedata, value - GetTop(ref this.linebasedata));
            }
        }
    }
}
