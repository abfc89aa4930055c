/*
 * MSI (modified Plessey): every digit is its four bits, most significant first, each a bar and a
 * space: 1 is a wide bar and narrow space, 0 a narrow bar and wide space (wide = two modules).
 * The start is a 1 bit, the stop a 0 bit and a narrow bar. CheckSumType selects the check digits:
 * modulo 10 once or twice, or modulo 11 followed by modulo 10.
 */
using System.Drawing;
using System.Text;

namespace DataReports.Barcodes
{
    internal class MSIGraphics : BarcodeGraphics
    {
        private MSICheckSum checkSumType = MSICheckSum.Mod10;
        private string checkDigits;

        internal MSIGraphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.MSI; }
        }

        /// <summary>
        /// The check digits added when EnableCheckSum is on.
        /// </summary>
        internal MSICheckSum CheckSumType
        {
            get { return checkSumType; }
            set { checkSumType = value; }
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
            string data = _codeText;
            if (EnableCheckSum && checkSumType != MSICheckSum.None)
            {
                if (checkSumType == MSICheckSum.Mod11Mod10)
                {
                    data += GetMod11(data);
                }
                data += GetMod10(data);
                if (checkSumType == MSICheckSum.Mod10Mod10)
                {
                    data += GetMod10(data);
                }
            }
            checkDigits = data.Substring(_codeText.Length);
        }

        /// <summary>
        /// The Luhn digit: from the rightmost digit every other digit is doubled and the digits of
        /// all products and the other digits are summed. "1234567": 14, 6, 10, 4, 6, 2, 2 give
        /// 5 + 6 + 1 + 4 + 6 + 2 + 2 = 26, so 4.
        /// </summary>
        private static string GetMod10(string data)
        {
            int sum = 0;
            for (int i = 0; i < data.Length; i++)
            {
                int d = CharToInt(data[data.Length - 1 - i]) * ((i % 2 == 0) ? 2 : 1);
                sum += d / 10 + d % 10;
            }
            return ((10 - sum % 10) % 10).ToString();
        }

        /// <summary>
        /// Weights 2 to 7 repeating from the rightmost digit; the check is 11 less the sum modulo 11,
        /// and a result of 10 is written as the two digits "10".
        /// </summary>
        private static string GetMod11(string data)
        {
            int sum = 0;
            for (int i = 0; i < data.Length; i++)
            {
                sum += CharToInt(data[data.Length - 1 - i]) * (i % 6 + 2);
            }
            return ((11 - sum % 11) % 11).ToString();
        }

        internal override void Reset()
        {
            _codeText = string.Empty;
            checkDigits = null;
        }

        internal override float MeasureWidth(bool processData)
        {
            return MeasureSymbolWidth(processData, DrawSymbol);
        }

        internal override void DrawBarcode(Graphics g, float barWidth)
        {
            DrawSymbolBarcode(g, barWidth, DrawSymbol, checkDigits.Length > 0 ? checkDigits : null);
        }

        private int DrawSymbol(Graphics g, Brush brush, int x, int y)
        {
            string data = _codeText + checkDigits;
            StringBuilder elements = new StringBuilder("21");
            for (int i = 0; i < data.Length; i++)
            {
                int d = CharToInt(data[i]);
                for (int bit = 8; bit > 0; bit /= 2)
                {
                    elements.Append(((d & bit) != 0) ? "21" : "12");
                }
            }
            elements.Append("121");
            return DrawElements(g, brush, elements.ToString(), x, y, 0);
        }
    }
}
