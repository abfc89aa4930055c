/*
 * Draws a UPC-A symbol using the EAN-13 drawing code it inherits, overriding only the data length,
 * the split point and the way the digits are laid out. DrawBarcode first draws the bar patterns
 * from left to right, moving barLeft forward by each pattern's width. It then prints the digits in
 * four groups under the bars. Last, it passes the final x position to RenderSupplement and the
 * caption's top edge to DrawCaption.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DataReports.Barcodes
{
    internal class UPCAGraphics : EAN13Graphics
    {
        internal UPCAGraphics() : base()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.UPCA; }
        }

        internal override int GetSplitIndex()
        {
            return 6;
        }

        /// <summary>
        /// Eleven data digits; the check digit is kept separately in checkDigit and is appended
        /// only when the text is drawn.
        /// </summary>
        internal override int GetDataLength()
        {
            return 11;
        }

        internal override float GetRightSpaceInPixel(string c)
        {
            return MeasureCodeText(c).Width;
        }

        internal override void  DrawBarcode(System.Drawing.Graphics g, float barWidth)
        {
            char code;
            bool split;
            int pos = 0;
            SizeF codeTextSizePixel = SizeF.Empty;
            SizeF chkDigitSizePixel = SizeF.Empty;
            // When the digits are visible, the first digit is printed in the left margin outside
            // the bars, so the bars start that many pixels further right.
            int barLeft = _leftMarginInPixel;
            int barTop = this.GetBarTopInPixel();
            using (Brush b = new SolidBrush(_forecolor))
            {
                if (CodeTextVisible)
                {
                    codeTextSizePixel = MeasureCodeText(g, _codeText[0].ToString());
                    chkDigitSizePixel = MeasureCodeText(g, base.checkDigit.ToString());
                    barLeft += (int)codeTextSizePixel.Width;
                }

                barLeft += DrawPattern(g, b, GetPattern(codeData[0], false),
                    barLeft, barTop, ref pos, true);
                for(int i = 1; i < codeData.Length; i++)
                {
                    code = codeData[i];
                    // The first pattern is always drawn with split set; after that, only the '*'
                    // and '|' markers are.
                    if(code == '*' || code == '|') // Start & Stop characters
                    {
                        split = true;
                    }
                    else
                    {
                        split = false;
                    }
                    // DrawPattern returns the pixels it covered, so barLeft always holds the x
                    // where the next pattern starts; pos is carried from call to call by
                    // reference.
                    barLeft += DrawPattern(g, b, GetPattern(code, false),
                        barLeft, barTop, ref pos, split);
                }
            }

            float width = barWidth - _leftMarginInPixel -
                _rightMarginInPixel;
            float captionTop = barTop + _barHeightInPixel;

            // Draw code text
            if(CodeTextVisible)
            {
                string codeText = this._codeText + base.checkDigit;
                string s;
                RectangleF rect = RectangleF.Empty;
                s = codeText[0].ToString();
                rect.Size = codeTextSizePixel;
                rect.X = _leftMarginInPixel;

                rect.Y = barTop + _barHeightInPixel + _codeTextSpaceInPixel;
                DrawCodeText(g, s, rect);

                s = codeText.Substring(1, 5);
                // This group skips the 3-module start guard and spans 42 modules, six digits of 7
                // modules each. With leftMargin 5, a 10-pixel first digit and 2-pixel modules, X =
                // 5 + 10 + 6 = 21 and width = 84.
                rect.X = rect.X + codeTextSizePixel.Width + 3 * _moduleInPixel;
                rect.Width = 42 * _moduleInPixel;
                DrawCodeText(g, s, rect);

                s = codeText.Substring(6, 5);
                // Moves 42 + 5 modules on, past the centre guard: 21 + 94 = 115 in the example.
                rect.X = rect.X + 47 * _moduleInPixel;
                DrawCodeText(g, s, rect);

                s = base.checkDigit.ToString();
                // Moves 42 + 3 modules on, past the right half and the end guard: 115 + 90 = 205,
                // drawn at its own measured size.
                rect.X = rect.X + 45 * _moduleInPixel;
                rect.Size = chkDigitSizePixel;
                DrawCodeText(g, s, rect);

                captionTop = captionTop + _codeTextSpaceInPixel +
                    _textHeightInPixel;
            }
            else
            {
                captionTop = captionTop + _captionSpaceInPixel +
                    _textHeightInPixel / 2.0f;
            }
            // Steps past the trailing check digit before the supplement is drawn; this adds
            // nothing when the digits are hidden, because the measured size stays empty.
            barLeft = barLeft + (int)chkDigitSizePixel.Width;

            RenderSupplement(g, barLeft, barTop);
            DrawCaption(g, captionTop, width);
        }
    }
}
