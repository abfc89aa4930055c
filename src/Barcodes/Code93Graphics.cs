/*
 * Code 93: 43 characters (as Code 39) plus four shift characters, each nine modules wide as three
 * bars and three spaces of one to four modules. Start and stop are the same character; a one-module
 * termination bar follows the stop. The two check characters C (weights 1 to 20 from the right)
 * and K (weights 1 to 15 over the data and C) are the weighted sums modulo 47 and always present.
 */
using System.ComponentModel;
using System.Drawing;

namespace DataReports.Barcodes
{
    internal class Code93Graphics : BarcodeGraphics
    {
        /// <summary>
        /// Characters in value order; values 43 to 46 are the shifts ($), (%), (/) and (+), held
        /// here as the characters 1 to 4, and 47 is the start/stop character.
        /// </summary>
        internal const string Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%\u0001\u0002\u0003\u0004*";

        private static readonly string[] patterns = {
            "131112", "111213", "111312", "111411", "121113", "121212", "121311", "111114",
            "131211", "141111", "211113", "211212", "211311", "221112", "221211", "231111",
            "112113", "112212", "112311", "122112", "132111", "111123", "111222", "111321",
            "121122", "131121", "212112", "212211", "211122", "211221", "221121", "222111",
            "112122", "112221", "122121", "123111", "121131", "311112", "311211", "321111",
            "112131", "113121", "211131", "121221", "312111", "311121", "122211", "111141",
        };

        /// <summary>
        /// The characters between start and stop: the encoded data and the C and K characters.
        /// </summary>
        private string codeData;

        internal Code93Graphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.Code93; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal override bool EnableCheckSum
        {
            get { return true; }
            set { }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal override bool CodeTextAsSymbol
        {
            get { return false; }
            set { }
        }

        internal override void ConvertUnits(float xfactor, float yfactor, float DpiX, float DpiY)
        {
            //Nothing to do;
        }

        internal override string GetValidCharSet()
        {
            return Chars.Substring(0, 43);
        }

        internal override void InitializeData()
        {
            SetCodeData(_codeText);
        }

        /// <summary>
        /// Appends C and K to data, a string of characters from Chars.
        /// </summary>
        internal void SetCodeData(string data)
        {
            data += GetCheck(data, 20);
            codeData = data + GetCheck(data, 15);
        }

        private static char GetCheck(string data, int maxWeight)
        {
            int sum = 0;
            for (int i = 0; i < data.Length; i++)
            {
                sum += Chars.IndexOf(data[data.Length - 1 - i]) * (i % maxWeight + 1);
            }
            return Chars[sum % 47];
        }

        internal override void Reset()
        {
            _codeText = string.Empty;
            codeData = null;
        }

        internal override float MeasureWidth(bool processData)
        {
            return MeasureSymbolWidth(processData, DrawSymbol);
        }

        internal override void DrawBarcode(Graphics g, float barWidth)
        {
            DrawSymbolBarcode(g, barWidth, DrawSymbol, null);
        }

        private int DrawSymbol(Graphics g, Brush brush, int x, int y)
        {
            int width = DrawElements(g, brush, patterns[47], x, y, 0);
            for (int i = 0; i < codeData.Length; i++)
            {
                width += DrawElements(g, brush, patterns[Chars.IndexOf(codeData[i])], x + width, y, 0);
            }
            return width + DrawElements(g, brush, patterns[47] + "1", x + width, y, 0);
        }
    }
}
