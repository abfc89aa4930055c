/*
 * Interleaved 2 of 5: digits in pairs, the first digit of a pair in the five bars and the second in
 * the five spaces between and after them (2 of 5 digit table in Industrial2of5Graphics); start
 * narrow bar, space, bar, space, stop wide bar, narrow space, narrow bar. The optional modulo 10
 * check digit comes last, and a leading 0 makes the digit count even.
 */
using System.Drawing;
using System.Text;

namespace DataReports.Barcodes
{
    internal class Interleaved2of5Graphics : BarcodeGraphics
    {
        private float wideNarrowRatio = 3f;
        private string codeData;

        internal Interleaved2of5Graphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.Interleaved2of5; }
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

        /// <summary>
        /// The check digit is computed on the data before the padding 0, which does not change it:
        /// "12345" becomes "12345" + "7", "1234" becomes "0" + "1234" + "8".
        /// </summary>
        internal override void InitializeData()
        {
            codeData = EnableCheckSum ? _codeText + GetMod10CheckDigit(_codeText) : _codeText;
            if (codeData.Length % 2 != 0)
            {
                codeData = "0" + codeData;
            }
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

        private int DrawSymbol(Graphics g, Brush brush, int x, int y)
        {
            StringBuilder elements = new StringBuilder("nnnn");
            for (int i = 0; i < codeData.Length; i += 2)
            {
                string bars = Industrial2of5Graphics.Patterns[CharToInt(codeData[i])];
                string spaces = Industrial2of5Graphics.Patterns[CharToInt(codeData[i + 1])];
                for (int k = 0; k < 5; k++)
                {
                    elements.Append(bars[k]).Append(spaces[k]);
                }
            }
            elements.Append("wnn");
            return DrawElements(g, brush, elements.ToString(), x, y, WideInPixel(wideNarrowRatio));
        }
    }
}
