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
        private MSICheckSum checkSumType_pm = MSICheckSum.Mod10;
        private string checkDigits_pm;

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
            get { return checkSumType_pm; }
            set { checkSumType_pm = value; }
        }

        internal override void ConvertUnits(float xfactor_pm, float yfactor_pm, float DpiX_pm, float DpiY_pm)
        {
            //Nothing to do;
        }

        internal override string GetValidCharSet()
        {
            return charsetDigits;
        }

        internal override void IntializeData()
        {
            string data = _codeText;
            if (EnableCheckSum && checkSumType_pm != MSICheckSum.None)
            {
                if (checkSumType_pm == MSICheckSum.Mod11Mod10)
                {
                    data += GetMod11_pm(data);
                }
                data += GetMod10_pm(data);
                if (checkSumType_pm == MSICheckSum.Mod10Mod10)
                {
                    data += GetMod10_pm(data);
                }
            }
            checkDigits_pm = data.Substring(_codeText.Length);
        }

        /// <summary>
        /// The Luhn digit: from the rightmost digit every other digit is doubled and the digits of
        /// all products and the other digits are summed. "1234567": 14, 6, 10, 4, 6, 2, 2 give
        /// 5 + 6 + 1 + 4 + 6 + 2 + 2 = 26, so 4.
        /// </summary>
        private static string GetMod10_pm(string data_pm)
        {
            int sum = 0;
            for (int i = 0; i < data_pm.Length; i++)
            {
                int d = CharToInt(data_pm[data_pm.Length - 1 - i]) * ((i % 2 == 0) ? 2 : 1);
                sum += d / 10 + d % 10;
            }
            return ((10 - sum % 10) % 10).ToString();
        }

        /// <summary>
        /// Weights 2 to 7 repeating from the rightmost digit; the check is 11 less the sum modulo 11,
        /// and a result of 10 is written as the two digits "10".
        /// </summary>
        private static string GetMod11_pm(string data_pm)
        {
            int sum = 0;
            for (int i = 0; i < data_pm.Length; i++)
            {
                sum += CharToInt(data_pm[data_pm.Length - 1 - i]) * (i % 6 + 2);
            }
            return ((11 - sum % 11) % 11).ToString();
        }

        internal override void Reset()
        {
            _codeText = string.Empty;
            checkDigits_pm = null;
        }

        internal override float MeasureWidth(bool processData_pm)
        {
            return MeasureSymbolWidth(processData_pm, DrawSymbol_pm);
        }

        internal override void DrawBarcode(Graphics g_pm, float barWidth_pm)
        {
            DrawSymbolBarcode(g_pm, barWidth_pm, DrawSymbol_pm, checkDigits_pm.Length > 0 ? checkDigits_pm : null);
        }

        private int DrawSymbol_pm(Graphics g_pm, Brush brush_pm, int x_pm, int y_pm)
        {
            string data = _codeText + checkDigits_pm;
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
            return DrawElements(g_pm, brush_pm, elements.ToString(), x_pm, y_pm, 0);
        }
    }
}
