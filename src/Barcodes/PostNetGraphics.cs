/*
 * POSTNET (US postal code): bars of equal width and spacing, full or half height. Every digit is
 * five bars of which two are full (weights 7, 4, 2, 1, 0; 0 is 7 + 4), framed by a full bar on
 * each side. The check digit, always present, brings the digit sum to a multiple of 10.
 */
using System.ComponentModel;
using System.Drawing;

namespace DataReports.Barcodes
{
    internal class PostNetGraphics : BarcodeGraphics
    {
        /// <summary>
        /// The bars of each digit, '1' full and '0' half height.
        /// </summary>
        private static readonly string[] patterns = {
            "11000", "00011", "00101", "00110", "01001", "01010", "01100", "10001", "10010", "10100",
        };

        private char checkDigit;

        internal PostNetGraphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.PostNet; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal override bool EnableCheckSum
        {
            get { return true; }
            set { }
        }

        internal override void ConvertUnits(float xfactor, float yfactor, float DpiX, float DpiY)
        {
            //Nothing to do;
        }

        internal override string GetValidCharSet()
        {
            return charsetDigits;
        }

        internal override void InitializeData()
        {
            int sum = 0;
            for (int i = 0; i < _codeText.Length; i++)
            {
                sum += CharToInt(_codeText[i]);
            }
            checkDigit = (char)('0' + (10 - sum % 10) % 10);
        }

        internal override void Reset()
        {
            _codeText = string.Empty;
            checkDigit = '0';
        }

        /// <summary>
        /// One module per bar and per space: 2 frame bars and 5 bars for each digit and the check
        /// digit, so 5 digits are 32 bars and 63 modules.
        /// </summary>
        internal override float MeasureWidth(bool processData)
        {
            if (processData)
            {
                InitializeData();
            }
            int bars = 2 + 5 * (_codeText.Length + 1);
            return _leftMarginInPixel + (2 * bars - 1) * _moduleInPixel + _rightMarginInPixel;
        }

        /// <summary>
        /// Half bars are 40% of the bar height and stand on the same bottom line as the full ones.
        /// </summary>
        internal override void DrawBarcode(Graphics g, float barWidth)
        {
            int top = GetBarTopInPixel();
            int half = (int)(_barHeightInPixel * 0.4f);
            string bars = "1";
            for (int i = 0; i < _codeText.Length; i++)
            {
                bars += patterns[CharToInt(_codeText[i])];
            }
            bars += patterns[CharToInt(checkDigit)] + "1";
            using (SolidBrush brush = new SolidBrush(_forecolor))
            {
                for (int i = 0; i < bars.Length; i++)
                {
                    int height = (bars[i] == '1') ? _barHeightInPixel : half;
                    g.FillRectangle(brush, _leftMarginInPixel + 2 * i * _moduleInPixel, top + _barHeightInPixel - height, _moduleInPixel, height);
                }
            }
            DrawBarText(g, top, barWidth, checkDigit.ToString());
        }
    }
}
