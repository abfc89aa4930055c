/*
 * Industrial (standard) 2 of 5: every digit is five bars, two of them wide, each followed by a
 * narrow space; start bars wide wide narrow, stop bars wide narrow wide. The optional check digit
 * is the modulo 10 digit with weights 3 and 1. Patterns holds the 2 of 5 digit table that the
 * interleaved and matrix variants share.
 */
using System.Drawing;
using System.Text;

namespace DataReports.Barcodes
{
    internal class Industrial2of5Graphics : BarcodeGraphics
    {
        /// <summary>
        /// The five elements of each digit, from weights 1, 2, 4, 7 and parity: a wide element
        /// where the weight is counted, e.g. 3 = 1 + 2 is "wwnnn" and 0 (7 + 4) is "nnwwn".
        /// </summary>
        internal static readonly string[] Patterns = {
            "nnwwn", "wnnnw", "nwnnw", "wwnnn", "nnwnw", "wnwnn", "nwwnn", "nnnww", "wnnwn", "nwnwn",
        };

        private float wideNarrowRatio = 3f;
        private string codeData;

        internal Industrial2of5Graphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.Industrial2of5; }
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
            return charsetDigits;
        }

        internal override void InitializeData()
        {
            codeData = EnableCheckSum ? _codeText + GetMod10CheckDigit(_codeText) : _codeText;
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
            DrawSymbolBarcode(g, barWidth, DrawSymbol, EnableCheckSum ? codeData.Substring(codeData.Length - 1) : null);
        }

        /// <summary>
        /// The digits' patterns become bars, each followed by a narrow space, between the start
        /// and stop bars.
        /// </summary>
        private int DrawSymbol(Graphics g, Brush brush, int x, int y)
        {
            StringBuilder elements = new StringBuilder("wnwnnn");
            for (int i = 0; i < codeData.Length; i++)
            {
                foreach (char c in Patterns[CharToInt(codeData[i])])
                {
                    elements.Append(c).Append('n');
                }
            }
            elements.Append("wnnnw");
            return DrawElements(g, brush, elements.ToString(), x, y, WideInPixel(wideNarrowRatio));
        }
    }
}
