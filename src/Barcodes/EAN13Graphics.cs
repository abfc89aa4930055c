/*
 * EAN-13, and the drawing that EAN-8, UPC-A and UPC-E reuse. codeData holds the symbol as
 * characters: '*' a guard (101), '|' the centre guard (01010), '0'-'9' a digit in set A (odd
 * parity), 'A'-'J' in set B (even parity) and 'a'-'j' in set C (right half). Each digit is seven
 * modules. The first EAN-13 digit is not drawn as bars but chooses the A/B mix of the left half.
 * An optional 2 or 5 digit add-on follows the symbol after SupplementLeftPad.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text;

namespace DataReports.Barcodes
{
    internal class EAN13Graphics : BarcodeGraphics
    {
        /// <summary>
        /// Set A modules of the digits 0 to 9; set C is their inverse and set B set C reversed.
        /// </summary>
        private static readonly string[] setA = {
            "0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011",
        };

        /// <summary>
        /// The sets of the six left-half digits for each leading EAN-13 digit.
        /// </summary>
        internal static readonly string[] Parity = {
            "AAAAAA", "AABABB", "AABBAB", "AABBBA", "ABAABB", "ABBAAB", "ABBBAA", "ABABAB", "ABABBA", "ABBABA",
        };

        /// <summary>
        /// The sets of the six UPC-E digits (number system 1) for each check digit, which differ
        /// from Parity only for 0; number system 0 and the 5 digit add-on use them inverted.
        /// </summary>
        internal static readonly string[] ParityE = {
            "AAABBB", "AABABB", "AABBAB", "AABBBA", "ABAABB", "ABBAAB", "ABBBAA", "ABABAB", "ABABBA", "ABBABA",
        };

        internal string codeData;
        internal char checkDigit;
        private UPCSupplement upcSupplement = UPCSupplement.None;
        private string upcSupplementText = string.Empty;
        private float supplementLeftPad = 3f;
        private int supplementLeftPadInPixel;

        internal EAN13Graphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.EAN13; }
        }

        /// <summary>
        /// The check digit is part of the symbology and always drawn.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal override bool EnableCheckSum
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Gap between the symbol and the add-on, in Unit.
        /// </summary>
        internal float SupplementLeftPad
        {
            get { return supplementLeftPad; }
            set { supplementLeftPad = value; }
        }

        internal UPCSupplement UPCSupplement
        {
            get { return upcSupplement; }
            set { upcSupplement = value; }
        }

        /// <summary>
        /// The 2 or 5 digits of the add-on.
        /// </summary>
        internal string UPCSupplementText
        {
            get { return upcSupplementText; }
            set { upcSupplementText = value; }
        }

        /// <summary>
        /// Position in data + check digit where the right half starts.
        /// </summary>
        internal virtual int GetSplitIndex()
        {
            return 7;
        }

        /// <summary>
        /// Number of data digits, without the check digit.
        /// </summary>
        internal virtual int GetDataLength()
        {
            return 12;
        }

        /// <summary>
        /// Width of the digit c printed left of the bars when the code text is visible.
        /// </summary>
        internal virtual float GetLeftSpaceInPixel(string c)
        {
            return MeasureCodeText(c).Width;
        }

        /// <summary>
        /// Width of the digit c printed right of the bars when the code text is visible.
        /// </summary>
        internal virtual float GetRightSpaceInPixel(string c)
        {
            return 0;
        }

        internal override float TallBarHeightInPixel()
        {
            return _barHeightInPixel + 5 * _moduleInPixel;
        }

        internal override void ConvertUnits(float xfactor, float yfactor, float DpiX, float DpiY)
        {
            supplementLeftPadInPixel = (int)System.Math.Round(xfactor * supplementLeftPad);
        }

        internal override string GetValidCharSet()
        {
            return charsetDigits;
        }

        /// <summary>
        /// Exactly GetDataLength() digits, and when an add-on is chosen exactly 2 or 5 digits for it.
        /// </summary>
        internal override bool IsValidData(string data)
        {
            return base.IsValidData(data) && data.Length == GetDataLength() &&
                   (upcSupplement == UPCSupplement.None ||
                    (IsValidCharSet(upcSupplementText) &&
                     upcSupplementText.Length == ((upcSupplement == UPCSupplement.Digits2) ? 2 : 5)));
        }

        /// <summary>
        /// The digits as codeData characters: set B where parity has 'B', set A elsewhere, or
        /// the other way round with invert.
        /// </summary>
        internal static string EncodeDigits(string digits, string parity, bool invert)
        {
            StringBuilder sb = new StringBuilder(digits.Length);
            for (int i = 0; i < digits.Length; i++)
            {
                sb.Append(((parity[i] == 'B') != invert) ? (char)(digits[i] - '0' + 'A') : digits[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The left half holds the digits before GetSplitIndex(), after the leading EAN-13 digit
        /// that only picks their sets; the right half the rest and the check digit, in set C.
        /// </summary>
        internal override void InitializeData()
        {
            checkDigit = GetMod10CheckDigit(_codeText);
            string digits = _codeText + checkDigit;
            int split = GetSplitIndex();
            int start = 2 * split - digits.Length;
            StringBuilder sb = new StringBuilder("*");
            sb.Append(EncodeDigits(digits.Substring(start, split - start), (start == 1) ? Parity[CharToInt(digits[0])] : "AAAAAA", false));
            sb.Append('|');
            for (int i = split; i < digits.Length; i++)
            {
                sb.Append((char)(digits[i] - '0' + 'a'));
            }
            codeData = sb.Append('*').ToString();
        }

        internal override void Reset()
        {
            _codeText = string.Empty;
            codeData = null;
        }

        /// <summary>
        /// The modules of a codeData character; with supplement true '*' is the add-on start
        /// (1011) and '|' the separator between add-on digits (01).
        /// </summary>
        internal virtual string GetPattern(char c, bool supplement)
        {
            if (c == '*') return supplement ? "1011" : "101";
            if (c == '|') return supplement ? "01" : "01010";
            bool setB = c >= 'A' && c <= 'J';
            bool setC = c >= 'a' && c <= 'j';
            string a = setA[c - (setB ? 'A' : (setC ? 'a' : '0'))];
            StringBuilder sb = new StringBuilder(7);
            for (int i = 0; i < 7; i++)
            {
                char m = setB ? a[6 - i] : a[i];
                sb.Append((setB || setC) ? (char)('0' + '1' - m) : m);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Draws the modules of pattern from top down to the bottom of the bars (of the guard
        /// bars with split) and returns the width, which is also added to width.
        /// </summary>
        internal int DrawPattern(Graphics g, Brush brush, string pattern, int left, int top, ref int width, bool split)
        {
            int bottom = GetBarTopInPixel() + (split ? (int)TallBarHeightInPixel() : _barHeightInPixel);
            for (int i = 0; i < pattern.Length; i++)
            {
                if (pattern[i] == '1')
                {
                    g.FillRectangle(brush, left + i * _moduleInPixel, top, _moduleInPixel, bottom - top);
                }
            }
            width += pattern.Length * _moduleInPixel;
            return pattern.Length * _moduleInPixel;
        }

        /// <summary>
        /// The add-on as codeData characters: start, then the digits with separators between. The
        /// sets of 2 digits follow their value modulo 4 (0 AA, 1 AB, 2 BA, 3 BB). Those of 5 digits
        /// follow 3 times the odd-placed plus 9 times the even-placed digits, modulo 10, as the
        /// inverse of the last five sets in ParityE: "12345" gives 3 * 9 + 9 * 6 = 81, so the sets
        /// of ParityE[1] "ABABB" inverted, BABAA.
        /// </summary>
        private string GetSupplementData()
        {
            string text = upcSupplementText;
            string encoded;
            if (upcSupplement == UPCSupplement.Digits2)
            {
                encoded = EncodeDigits(text, new string[] { "AA", "AB", "BA", "BB" }[int.Parse(text) % 4], false);
            }
            else
            {
                int sum = 3 * (CharToInt(text[0]) + CharToInt(text[2]) + CharToInt(text[4])) + 9 * (CharToInt(text[1]) + CharToInt(text[3]));
                encoded = EncodeDigits(text, ParityE[sum % 10].Substring(1), true);
            }
            StringBuilder sb = new StringBuilder("*");
            for (int i = 0; i < encoded.Length; i++)
            {
                sb.Append((i > 0) ? "|" : "").Append(encoded[i]);
            }
            return sb.ToString();
        }

        private int SupplementWidth()
        {
            int modules = 0;
            foreach (char c in GetSupplementData())
            {
                modules += GetPattern(c, true).Length;
            }
            return supplementLeftPadInPixel + modules * _moduleInPixel;
        }

        /// <summary>
        /// Draws the add-on left + SupplementLeftPad to the right; with the code text visible
        /// its digits are printed above its bars, which then start one text line lower.
        /// </summary>
        internal void RenderSupplement(Graphics g, int left, int top)
        {
            if (upcSupplement == UPCSupplement.None)
            {
                return;
            }
            int x = left + supplementLeftPadInPixel;
            int barTop = CodeTextVisible ? top + (int)_textHeightInPixel + _codeTextSpaceInPixel : top;
            int width = 0;
            using (SolidBrush brush = new SolidBrush(_forecolor))
            {
                foreach (char c in GetSupplementData())
                {
                    DrawPattern(g, brush, GetPattern(c, true), x + width, barTop, ref width, true);
                }
            }
            if (CodeTextVisible)
            {
                DrawCodeText(g, upcSupplementText, new RectangleF(x, top, width, _textHeightInPixel));
            }
        }

        internal override float MeasureWidth(bool processData)
        {
            if (processData)
            {
                InitializeData();
            }
            int modules = 0;
            foreach (char c in codeData)
            {
                modules += GetPattern(c, false).Length;
            }
            float width = _leftMarginInPixel + modules * _moduleInPixel + _rightMarginInPixel;
            if (CodeTextVisible)
            {
                width += GetLeftSpaceInPixel(_codeText.Substring(0, 1)) + GetRightSpaceInPixel(checkDigit.ToString());
            }
            if (upcSupplement != UPCSupplement.None)
            {
                width += SupplementWidth();
            }
            return width;
        }

        /// <summary>
        /// Draws the leading digit left of the bars, the guards to the bottom of the guard bars,
        /// the six digits of each half under their bars, then the add-on and the caption.
        /// </summary>
        internal override void DrawBarcode(Graphics g, float barWidth)
        {
            int left = _leftMarginInPixel;
            int top = GetBarTopInPixel();
            int width = 0;
            SizeF firstSize = SizeF.Empty;
            if (CodeTextVisible)
            {
                firstSize = MeasureCodeText(g, _codeText.Substring(0, 1));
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
                DrawCodeText(g, _codeText.Substring(1, 6), rect);
                rect.X += 47 * _moduleInPixel;
                DrawCodeText(g, _codeText.Substring(7) + checkDigit, rect);
                y += _codeTextSpaceInPixel + _textHeightInPixel;
            }
            else
            {
                y += _captionSpaceInPixel + _textHeightInPixel / 2f;
            }
            RenderSupplement(g, left, top);
            DrawCaption(g, y, barWidth - _leftMarginInPixel - _rightMarginInPixel);
        }
    }
}
