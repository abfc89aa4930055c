/*
 * UPC-E, the zero-suppressed UPC-A: the code text is the number system (0 or 1) and six digits.
 * The check digit is that of the UPC-A number the six digits stand for, and it is not drawn as
 * bars but chooses, with the number system, which of the six digits use set B. Start guard 101,
 * no centre guard, end guard 010101.
 */
using System.Drawing;

namespace DataReports.Barcodes
{
    internal class UPCEGraphics : EAN13Graphics
    {
        internal UPCEGraphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.UPCE; }
        }

        internal override int GetDataLength()
        {
            return 7;
        }

        internal override float GetRightSpaceInPixel(string c)
        {
            return MeasureCodeText(c).Width;
        }

        internal override bool IsValidData(string data)
        {
            return base.IsValidData(data) && (data[0] == '0' || data[0] == '1');
        }

        /// <summary>
        /// Outside the add-on, '|' is the end guard 010101.
        /// </summary>
        internal override string GetPattern(char c, bool supplement)
        {
            return (c == '|' && !supplement) ? "010101" : base.GetPattern(c, supplement);
        }

        /// <summary>
        /// Expands the six digits to UPC-A by the last digit: 0-2 give d1 d2 d6 0000 d3 d4 d5, 3
        /// gives d1 d2 d3 00000 d4 d5, 4 gives d1 d2 d3 d4 00000 d5, 5-9 d1 d2 d3 d4 d5 0000 d6.
        /// "0123456" stands for 01234500006, check digit 5. The sets are ParityE[check] for number
        /// system 1 and its inverse for 0.
        /// </summary>
        internal override void InitializeData()
        {
            string d = _codeText.Substring(1);
            string upca;
            if (d[5] <= '2')
            {
                upca = d.Substring(0, 2) + d[5] + "0000" + d.Substring(2, 3);
            }
            else if (d[5] == '3')
            {
                upca = d.Substring(0, 3) + "00000" + d.Substring(3, 2);
            }
            else if (d[5] == '4')
            {
                upca = d.Substring(0, 4) + "00000" + d[4];
            }
            else
            {
                upca = d.Substring(0, 5) + "0000" + d[5];
            }
            checkDigit = GetMod10CheckDigit(_codeText[0] + upca);
            codeData = "*" + EncodeDigits(d, ParityE[CharToInt(checkDigit)], _codeText[0] == '0') + "|";
        }

        /// <summary>
        /// The number system left of the bars, the six digits under them, the check digit right.
        /// </summary>
        internal override void DrawBarcode(Graphics g, float barWidth)
        {
            int left = _leftMarginInPixel;
            int top = GetBarTopInPixel();
            int width = 0;
            SizeF firstSize = SizeF.Empty;
            SizeF checkSize = SizeF.Empty;
            if (CodeTextVisible)
            {
                firstSize = MeasureCodeText(g, _codeText.Substring(0, 1));
                checkSize = MeasureCodeText(g, checkDigit.ToString());
                left += (int)firstSize.Width;
            }
            using (SolidBrush brush = new SolidBrush(_forecolor))
            {
                foreach (char c in codeData)
                {
                    left += DrawPattern(g, brush, GetPattern(c, false), left, top, ref width, c == '*' || c == '|');
                }
            }
            float y = top + _barHeightInPixel;
            if (CodeTextVisible)
            {
                RectangleF rect = new RectangleF(_leftMarginInPixel, y + _codeTextSpaceInPixel, firstSize.Width, _textHeightInPixel);
                DrawCodeText(g, _codeText.Substring(0, 1), rect);
                rect.X += firstSize.Width + 3 * _moduleInPixel;
                rect.Width = 42 * _moduleInPixel;
                DrawCodeText(g, _codeText.Substring(1), rect);
                rect.X = left;
                rect.Width = checkSize.Width;
                DrawCodeText(g, checkDigit.ToString(), rect);
                y += _codeTextSpaceInPixel + _textHeightInPixel;
            }
            else
            {
                y += _captionSpaceInPixel + _textHeightInPixel / 2f;
            }
            RenderSupplement(g, left + (int)checkSize.Width, top);
            DrawCaption(g, y, barWidth - _leftMarginInPixel - _rightMarginInPixel);
        }
    }
}
