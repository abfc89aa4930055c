/*
 * Codabar: digits and - $ : / . + between a start and a stop character (A, B, C or D, also
 * named T, N, * and E when used as stop). Each character is four bars and three spaces, narrow
 * or wide, with a narrow space between characters. The optional check character makes the sum of all character
 * values, start and stop included, a multiple of 16.
 */
using System.Drawing;

namespace DataReports.Barcodes
{
    internal class CodaBarGraphics : BarcodeGraphics
    {
        /// <summary>
        /// Characters in value order: 0-9 are the digits, - is 10 ... + is 15, A to D 16 to 19.
        /// </summary>
        private const string chars_pm = "0123456789-$:/.+ABCD";

        private static readonly string[] patterns_pm = {
            "nnnnnww", "nnnnwwn", "nnnwnnw", "wwnnnnn", "nnwnnwn",
            "wnnnnwn", "nwnnnnw", "nwnnwnn", "nwwnnnn", "wnnwnnn",
            "nnnwwnn", "nnwwnnn", "wnnnwnw", "wnwnnnw", "wnwnwnn",
            "nnwnwnw", "nnwwnwn", "nwnwnnw", "nnnwnww", "nnnwwwn",
        };

        private CodaBarStartStopPair startStopPair_pm = CodaBarStartStopPair.AT;
        private float wideNarrowRatio_pm = 3f;
        private string codeData_pm;

        internal CodaBarGraphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.Codabar; }
        }

        /// <summary>
        /// The start and stop characters; T, N, * and E are drawn as A, B, C and D.
        /// </summary>
        internal CodaBarStartStopPair StartStopPair
        {
            get { return startStopPair_pm; }
            set { startStopPair_pm = value; }
        }

        internal float WideNarrowRatio
        {
            get { return wideNarrowRatio_pm; }
            set { wideNarrowRatio_pm = value; }
        }

        internal override void ConvertUnits(float xfactor_pm, float yfactor_pm, float DpiX_pm, float DpiY_pm)
        {
            //Nothing to do;
        }

        internal override string GetValidCharSet()
        {
            return chars_pm.Substring(0, 16);
        }

        /// <summary>
        /// codeData_pm becomes start + data + check character + stop, e.g. "A" + "1234" + "6" + "A"
        /// for AT: 16 + 1 + 2 + 3 + 4 + 6 + 16 = 48, a multiple of 16.
        /// </summary>
        internal override void IntializeData()
        {
            string startStop = chars_pm[16 + (int)startStopPair_pm].ToString();
            codeData_pm = startStop + _codeText;
            if (EnableCheckSum)
            {
                int sum = 2 * chars_pm.IndexOf(startStop[0]);
                for (int i = 0; i < _codeText.Length; i++)
                {
                    sum += chars_pm.IndexOf(_codeText[i]);
                }
                codeData_pm += chars_pm[(16 - sum % 16) % 16];
            }
            codeData_pm += startStop;
        }

        internal override void Reset()
        {
            _codeText = string.Empty;
            codeData_pm = null;
        }

        internal override float MeasureWidth(bool processData_pm)
        {
            return MeasureSymbolWidth(processData_pm, DrawSymbol_pm);
        }

        internal override void DrawBarcode(Graphics g_pm, float barWidth_pm)
        {
            DrawSymbolBarcode(g_pm, barWidth_pm, DrawSymbol_pm, EnableCheckSum ? codeData_pm[codeData_pm.Length - 2].ToString() : null);
        }

        private int DrawSymbol_pm(Graphics g_pm, Brush brush_pm, int x_pm, int y_pm)
        {
            int wide = WideInPixel(wideNarrowRatio_pm);
            int width = 0;
            for (int i = 0; i < codeData_pm.Length; i++)
            {
                string elements = patterns_pm[chars_pm.IndexOf(codeData_pm[i])];
                width += DrawElements(g_pm, brush_pm, (i < codeData_pm.Length - 1) ? elements + "n" : elements, x_pm + width, y_pm, wide);
            }
            return width;
        }
    }
}
