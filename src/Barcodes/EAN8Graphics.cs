/*
 * Renders an eight-digit barcode on top of the inherited thirteen-digit drawing logic, overriding
 * only the type, data length, split point and per-character spacing. DrawBarcode paints each
 * character's bar pattern from left to right, then the human-readable digits in two groups, then
 * the add-on code, and finally the caption below.
 */
using System.Drawing;

namespace DataReports.Barcodes
{
    internal class EAN8Graphics : EAN13Graphics
    {
        #region Constructors

        internal EAN8Graphics()
            : base()
        {

        }

        #endregion Constructors

        #region Methods

        internal override BarCodeType BarcodeType
        {
            get
            {
                return BarCodeType.EAN8;
            }
        }

        internal override int GetSplitIndex()
        {
            return 4;
        }

        /// <summary>
        /// Seven data digits; the check digit is kept apart and appended only when the text is
        /// printed.
        /// </summary>
        internal override int GetDataLength()
        {
            return 7;
        }

        /// <summary>
        /// Get the left space of the specified character in pixel. If 0 then no adjustment
        /// </summary>
        internal override float GetLeftSpaceInPixel(string c)
        {
            return 0;
        }

        internal override void DrawBarcode(Graphics g, float barWidth)
        {
            char c;
            bool supplement;
            int supplementWidthInPixel = 0;

            int left = this._leftMarginInPixel;
            int top = GetBarTopInPixel();

            using (SolidBrush brush = new SolidBrush(_forecolor))
            {
                // The first character always passes true for the last argument, just like the '*'
                // and '|' markers in the loop below.
                left += DrawPattern(g, brush, GetPattern(codeData[0], false), left, top, ref supplementWidthInPixel, true);

                // The variable left grows by each pattern's width, so after the loop it marks the
                // right edge of the bars, which is where the supplement is drawn.
                for (int i = 1; i < codeData.Length; i++)
                {
                    c = codeData[i];
                    if (c == '*' || c == '|')
                        supplement = true;
                    else
                        supplement = false;

                    //get the pattern for each character
                    left += DrawPattern(g, brush, GetPattern(c, false), left, top, ref supplementWidthInPixel, supplement);
                }
            }
            // The width minus both margins, used only to lay out the caption.
            float contentWidth = barWidth - this._leftMarginInPixel - this._rightMarginInPixel;
            //get the start y
            float y = top + this._barHeightInPixel;

            if (this.CodeTextVisible)
            {
                string s = this._codeText + this.checkDigit;
                string tempString;
                RectangleF stringRect = RectangleF.Empty;
                stringRect.X = this._leftMarginInPixel;
                stringRect.Y = top + this._barHeightInPixel + this._codeTextSpaceInPixel;
                stringRect.Height = this._textHeightInPixel;
                //set the width
                stringRect.Width = 28 * this._moduleInPixel;
                // data
                tempString = s.Substring(0, 4);
                // The first four digits start 3 modules in, past the start guard.
                stringRect.X += 3 * _moduleInPixel;
                DrawCodeText(g, tempString, stringRect);
                // The rest of the digits, including the check digit, form the right group.
                tempString = s.Substring(4, s.Length - 4);
                // This shift puts the group at 36 modules: 3 for the start guard, 28 for the left
                // digits and 5 for the centre guard.
                stringRect.X += 33 * _moduleInPixel;
                DrawCodeText(g, tempString, stringRect);
                y += this._codeTextSpaceInPixel + this._textHeightInPixel;
            }
            else
            {
                // Without printed digits, the caption still sits below the bars, lowered by half a
                // text height.
                y += this._captionSpaceInPixel + this._textHeightInPixel / 2f;
            }

            //draw supplement
            this.RenderSupplement(g, left, top);

            DrawCaption(g, y, contentWidth);
        }

        #endregion Methods
    }
}
