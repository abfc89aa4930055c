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
        private const string chars = "0123456789-$:/.+ABCD";

        private static readonly string[] patterns = {
            "nnnnnww", "nnnnwwn", "nnnwnnw", "wwnnnnn", "nnwnnwn",
            "wnnnnwn", "nwnnnnw", "nwnnwnn", "nwwnnnn", "wnnwnnn",
            "nnnwwnn", "nnwwnnn", "wnnnwnw", "wnwnnnw", "wnwnwnn",
            "nnwnwnw", "nnwwnwn", "nwnwnnw", "nnnwnww", "nnnwwwn",
        };

        private CodaBarStartStopPair startStopPair = CodaBarStartStopPair.AT;
        private float wideNarrowRatio = 3f;
        private string codeData;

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
            get { return startStopPair; }
            set { startStopPair = value; }
        }

        internal float WideNarrowRatio
        {
            get { return wideNarrowRatio; }
            set { wideNarrowRatio = value; }
        }

        internal override void ConvertUnits(float xfactor, float yfactor, float DpiX, float DpiY)
        {
            //Nothing to do;
        }

        internal override string GetValidCharSet()
        {
            return chars.Substring(0, 16);
        }

        /// <summary>
        /// codeData becomes start + data + check character + stop, e.g. "A" + "1234" + "6" + "A"
        /// for AT: 16 + 1 + 2 + 3 + 4 + 6 + 16 = 48, a multiple of 16.
        /// </summary>
        internal override void InitializeData()
        {
            string startStop = chars[16 + (int)startStopPair].ToString();
            codeData = startStop + _codeText;
            if (EnableCheckSum)
            {
                int sum = 2 * chars.IndexOf(startStop[0]);
                for (int i = 0; i < _codeText.Length; i++)
                {
                    sum += chars.IndexOf(_codeText[i]);
                }
                codeData += chars[(16 - sum % 16) % 16];
            }
            codeData += startStop;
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
            DrawSymbolBarcode(g, barWidth, DrawSymbol, EnableCheckSum ? codeData[codeData.Length - 2].ToString() : null);
        }

        private int DrawSymbol(Graphics g, Brush brush, int x, int y)
        {
            int wide = WideInPixel(wideNarrowRatio);
            int width = 0;
            for (int i = 0; i < codeData.Length; i++)
            {
                string elements = patterns[chars.IndexOf(codeData[i])];
                width += DrawElements(g, brush, (i < codeData.Length - 1) ? elements + "n" : elements, x + width, y, wide);
            }
            return width;
        }
    }
}
