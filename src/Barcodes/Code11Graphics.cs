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
        private const string chars = "0123456789-*";

        private static readonly string[] patterns = {
            "11112", "21112", "12112", "22111", "11212", "21211",
            "12211", "11122", "21121", "21111", "11211", "11221",
        };

        private Code11CheckSum checkSum = Code11CheckSum.OneDigit;
        private string checkDigits;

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
            get { return checkSum; }
            set { checkSum = value; }
        }

        internal override void ConvertUnits(float xfactor, float yfactor, float DpiX, float DpiY)
        {
            //Nothing to do;
        }

        internal override string GetValidCharSet()
        {
            return chars.Substring(0, 11);
        }

        internal override void InitializeData()
        {
            checkDigits = string.Empty;
            if (EnableCheckSum && checkSum != Code11CheckSum.None)
            {
                checkDigits += GetCheck(_codeText, 10);
                if (checkSum == Code11CheckSum.TwoDigits)
                {
                    checkDigits += GetCheck(_codeText + checkDigits, 9);
                }
            }
        }

        /// <summary>
        /// Sum of the values times weights 1, 2, ... maxWeight, 1, 2, ... counted from the
        /// rightmost character, modulo 11. For "123-45": 5*1 + 4*2 + 10*3 + 3*4 + 2*5 + 1*6 = 71,
        /// 71 mod 11 = 5.
        /// </summary>
        private static char GetCheck(string data, int maxWeight)
        {
            int sum = 0;
            for (int i = 0; i < data.Length; i++)
            {
                sum += chars.IndexOf(data[data.Length - 1 - i]) * (i % maxWeight + 1);
            }
            return chars[sum % 11];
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

        /// <summary>
        /// Start, data, check characters and stop, each but the last followed by a narrow space.
        /// </summary>
        private int DrawSymbol(Graphics g, Brush brush, int x, int y)
        {
            string data = "*" + _codeText + checkDigits + "*";
            int width = 0;
            for (int i = 0; i < data.Length; i++)
            {
                string elements = patterns[chars.IndexOf(data[i])];
                width += DrawElements(g, brush, (i < data.Length - 1) ? elements + "1" : elements, x + width, y, 0);
            }
            return width;
        }
    }
}
