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
        private float wideNarrowRatio_pm = 3f;
        private string codeData_pm;

        internal Interleaved2of5Graphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.Interleaved2of5; }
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
            return charsetDigits;
        }

        /// <summary>
        /// The check digit is computed on the data before the padding 0, which does not change it:
        /// "12345" becomes "12345" + "7", "1234" becomes "0" + "1234" + "8".
        /// </summary>
        internal override void IntializeData()
        {
            codeData_pm = EnableCheckSum ? _codeText + GetMod10CheckDigit(_codeText) : _codeText;
            if (codeData_pm.Length % 2 != 0)
            {
                codeData_pm = "0" + codeData_pm;
            }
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
            DrawSymbolBarcode(g_pm, barWidth_pm, DrawSymbol_pm, EnableCheckSum ? codeData_pm.Substring(codeData_pm.Length - 1) : null);
        }

        private int DrawSymbol_pm(Graphics g_pm, Brush brush_pm, int x_pm, int y_pm)
        {
            StringBuilder elements = new StringBuilder("nnnn");
            for (int i = 0; i < codeData_pm.Length; i += 2)
            {
                string bars = Industrial2of5Graphics.Patterns[CharToInt(codeData_pm[i])];
                string spaces = Industrial2of5Graphics.Patterns[CharToInt(codeData_pm[i + 1])];
                for (int k = 0; k < 5; k++)
                {
                    elements.Append(bars[k]).Append(spaces[k]);
                }
            }
            elements.Append("wnn");
            return DrawElements(g_pm, brush_pm, elements.ToString(), x_pm, y_pm, WideInPixel(wideNarrowRatio_pm));
        }
    }
}
