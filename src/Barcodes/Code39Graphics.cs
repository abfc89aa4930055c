/*
 * Code 39: each of 43 characters (digits, upper-case letters and - . space $ / + %) is five bars
 * and four spaces, three of them wide, with a narrow space between characters. The symbol starts
 * and ends with '*'; the optional check character is the sum of the character values modulo 43.
 * Code39ExtendedGraphics encodes full ASCII into these characters and reuses the drawing here.
 */
using System.Drawing;

namespace DataReports.Barcodes
{
    internal class Code39Graphics : BarcodeGraphics
    {
        internal const string Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%*";

        /// <summary>
        /// Bar and space widths of each character in Chars, narrow 'n' or wide 'w'.
        /// </summary>
        private static readonly string[] patterns = {
            "nnnwwnwnn", "wnnwnnnnw", "nnwwnnnnw", "wnwwnnnnn", "nnnwwnnnw", "wnnwwnnnn",
            "nnwwwnnnn", "nnnwnnwnw", "wnnwnnwnn", "nnwwnnwnn", "wnnnnwnnw", "nnwnnwnnw",
            "wnwnnwnnn", "nnnnwwnnw", "wnnnwwnnn", "nnwnwwnnn", "nnnnnwwnw", "wnnnnwwnn",
            "nnwnnwwnn", "nnnnwwwnn", "wnnnnnnww", "nnwnnnnww", "wnwnnnnwn", "nnnnwnnww",
            "wnnnwnnwn", "nnwnwnnwn", "nnnnnnwww", "wnnnnnwwn", "nnwnnnwwn", "nnnnwnwwn",
            "wwnnnnnnw", "nwwnnnnnw", "wwwnnnnnn", "nwnnwnnnw", "wwnnwnnnn", "nwwnwnnnn",
            "nwnnnnwnw", "wwnnnnwnn", "nwwnnnwnn", "nwnwnwnnn", "nwnwnnnwn", "nwnnnwnwn",
            "nnnwnwnwn", "nwnnwnwnn",
        };

        private float wideNarrowRatio = 3f;

        /// <summary>
        /// The characters drawn, "*" + data + check character + "*", set by InitializeData.
        /// </summary>
        internal string _codeData;

        internal Code39Graphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.Code39; }
        }

        /// <summary>
        /// Width of a wide element as a multiple of the module (narrow element).
        /// </summary>
        internal float WideNarrowRatio
        {
            get { return wideNarrowRatio; }
            set { wideNarrowRatio = value; }
        }

        /// <summary>
        /// The check character: the sum of the values (positions in Chars) of data modulo 43.
        /// </summary>
        internal static char GetCheckDigit(string data)
        {
            int sum = 0;
            for (int i = 0; i < data.Length; i++)
            {
                sum += Chars.IndexOf(data[i]);
            }
            return Chars[sum % 43];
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
            _codeData = _codeText;
            if (EnableCheckSum)
            {
                _codeData += GetCheckDigit(_codeData).ToString();
            }
            _codeData = "*" + _codeData + "*";
        }

        internal override void Reset()
        {
            _codeText = string.Empty;
            _codeData = null;
        }

        internal override float MeasureWidth(bool processData)
        {
            return MeasureSymbolWidth(processData, DrawSymbol);
        }

        internal override void DrawBarcode(Graphics g, float barWidth)
        {
            // _codeData ends with the check character and '*' when the check is on.
            DrawSymbolBarcode(g, barWidth, DrawSymbol, EnableCheckSum ? _codeData[_codeData.Length - 2].ToString() : null);
        }

        /// <summary>
        /// Draws (or with g null only measures) the characters of _codeData, each followed by a
        /// narrow gap except the last.
        /// </summary>
        private int DrawSymbol(Graphics g, Brush brush, int x, int y)
        {
            int wide = WideInPixel(wideNarrowRatio);
            int width = 0;
            for (int i = 0; i < _codeData.Length; i++)
            {
                string elements = patterns[Chars.IndexOf(_codeData[i])];
                width += DrawElements(g, brush, (i < _codeData.Length - 1) ? elements + "n" : elements, x + width, y, wide);
            }
            return width;
        }
    }
}
