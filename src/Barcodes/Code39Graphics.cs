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
        private static readonly string[] patterns_pm = {
            "nnnwwnwnn", "wnnwnnnnw", "nnwwnnnnw", "wnwwnnnnn", "nnnwwnnnw", "wnnwwnnnn",
            "nnwwwnnnn", "nnnwnnwnw", "wnnwnnwnn", "nnwwnnwnn", "wnnnnwnnw", "nnwnnwnnw",
            "wnwnnwnnn", "nnnnwwnnw", "wnnnwwnnn", "nnwnwwnnn", "nnnnnwwnw", "wnnnnwwnn",
            "nnwnnwwnn", "nnnnwwwnn", "wnnnnnnww", "nnwnnnnww", "wnwnnnnwn", "nnnnwnnww",
            "wnnnwnnwn", "nnwnwnnwn", "nnnnnnwww", "wnnnnnwwn", "nnwnnnwwn", "nnnnwnwwn",
            "wwnnnnnnw", "nwwnnnnnw", "wwwnnnnnn", "nwnnwnnnw", "wwnnwnnnn", "nwwnwnnnn",
            "nwnnnnwnw", "wwnnnnwnn", "nwwnnnwnn", "nwnwnwnnn", "nwnwnnnwn", "nwnnnwnwn",
            "nnnwnwnwn", "nwnnwnwnn",
        };

        private float wideNarrowRatio_pm = 3f;

        /// <summary>
        /// The characters drawn, "*" + data + check character + "*", set by IntializeData.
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
            get { return wideNarrowRatio_pm; }
            set { wideNarrowRatio_pm = value; }
        }

        /// <summary>
        /// The check character: the sum of the values (positions in Chars) of data_pm modulo 43.
        /// </summary>
        internal static char GetCheckDigit(string data_pm)
        {
            int sum = 0;
            for (int i = 0; i < data_pm.Length; i++)
            {
                sum += Chars.IndexOf(data_pm[i]);
            }
            return Chars[sum % 43];
        }

        internal override void ConvertUnits(float xfactor_pm, float yfactor_pm, float DpiX_pm, float DpiY_pm)
        {
            //Nothing to do;
        }

        internal override string GetValidCharSet()
        {
            return Chars.Substring(0, 43);
        }

        internal override void IntializeData()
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

        internal override float MeasureWidth(bool processData_pm)
        {
            return MeasureSymbolWidth(processData_pm, DrawSymbol_pm);
        }

        internal override void DrawBarcode(Graphics g_pm, float barWidth_pm)
        {
            // _codeData ends with the check character and '*' when the check is on.
            DrawSymbolBarcode(g_pm, barWidth_pm, DrawSymbol_pm, EnableCheckSum ? _codeData[_codeData.Length - 2].ToString() : null);
        }

        /// <summary>
        /// Draws (or with g_pm null only measures) the characters of _codeData, each followed by a
        /// narrow gap except the last.
        /// </summary>
        private int DrawSymbol_pm(Graphics g_pm, Brush brush_pm, int x_pm, int y_pm)
        {
            int wide = WideInPixel(wideNarrowRatio_pm);
            int width = 0;
            for (int i = 0; i < _codeData.Length; i++)
            {
                string elements = patterns_pm[Chars.IndexOf(_codeData[i])];
                width += DrawElements(g_pm, brush_pm, (i < _codeData.Length - 1) ? elements + "n" : elements, x_pm + width, y_pm, wide);
            }
            return width;
        }
    }
}
