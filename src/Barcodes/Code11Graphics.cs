/*
 * Code 11: digits and '-', each three bars and two spaces of which one or two are wide (two
 * modules), with a narrow space between characters and the same start and stop character. The
 * check characters C (weights 1 to 10 from the right) and K (weights 1 to 9 over the data and C)
 * are the weighted sums modulo 11, where '-' is the value 10.
 */
using System.Drawing;

namespace DataReports.Barcodes
{
    internal class Code11Graphics : BarcodeGraphics
    {
        /// <summary>
        /// Characters in value order, then the start/stop character '*'.
        /// </summary>
        private const string chars_pm = "0123456789-*";

        private static readonly string[] patterns_pm = {
            "11112", "21112", "12112", "22111", "11212", "21211",
            "12211", "11122", "21121", "21111", "11211", "11221",
        };

        private Code11CheckSum checkSum_pm = Code11CheckSum.OneDigit;
        private string checkDigits_pm;

        internal Code11Graphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.Code11; }
        }

        /// <summary>
        /// How many check characters follow the data when EnableCheckSum is on.
        /// </summary>
        internal Code11CheckSum CheckSum
        {
            get { return checkSum_pm; }
            set { checkSum_pm = value; }
        }

        internal override void ConvertUnits(float xfactor_pm, float yfactor_pm, float DpiX_pm, float DpiY_pm)
        {
            //Nothing to do;
        }

        internal override string GetValidCharSet()
        {
            return chars_pm.Substring(0, 11);
        }

        internal override void IntializeData()
        {
            checkDigits_pm = string.Empty;
            if (EnableCheckSum && checkSum_pm != Code11CheckSum.None)
            {
                checkDigits_pm += GetCheck_pm(_codeText, 10);
                if (checkSum_pm == Code11CheckSum.TwoDigits)
                {
                    checkDigits_pm += GetCheck_pm(_codeText + checkDigits_pm, 9);
                }
            }
        }

        /// <summary>
        /// Sum of the values times weights 1, 2, ... maxWeight_pm, 1, 2, ... counted from the
        /// rightmost character, modulo 11. For "123-45": 5*1 + 4*2 + 10*3 + 3*4 + 2*5 + 1*6 = 71,
        /// 71 mod 11 = 5.
        /// </summary>
        private static char GetCheck_pm(string data_pm, int maxWeight_pm)
        {
            int sum = 0;
            for (int i = 0; i < data_pm.Length; i++)
            {
                sum += chars_pm.IndexOf(data_pm[data_pm.Length - 1 - i]) * (i % maxWeight_pm + 1);
            }
            return chars_pm[sum % 11];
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

        /// <summary>
        /// Start, data, check characters and stop, each but the last followed by a narrow space.
        /// </summary>
        private int DrawSymbol_pm(Graphics g_pm, Brush brush_pm, int x_pm, int y_pm)
        {
            string data = "*" + _codeText + checkDigits_pm + "*";
            int width = 0;
            for (int i = 0; i < data.Length; i++)
            {
                string elements = patterns_pm[chars_pm.IndexOf(data[i])];
                width += DrawElements(g_pm, brush_pm, (i < data.Length - 1) ? elements + "1" : elements, x_pm + width, y_pm, 0);
            }
            return width;
        }
    }
}
