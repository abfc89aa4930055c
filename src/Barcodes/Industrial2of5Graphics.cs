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

        private float wideNarrowRatio_pm = 3f;
        private string codeData_pm;

        internal Industrial2of5Graphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.Industrial2of5; }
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

        internal override void IntializeData()
        {
            codeData_pm = EnableCheckSum ? _codeText + GetMod10CheckDigit(_codeText) : _codeText;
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

        /// <summary>
        /// The digits' patterns become bars, each followed by a narrow space, between the start
        /// and stop bars.
        /// </summary>
        private int DrawSymbol_pm(Graphics g_pm, Brush brush_pm, int x_pm, int y_pm)
        {
            StringBuilder elements = new StringBuilder("wnwnnn");
            for (int i = 0; i < codeData_pm.Length; i++)
            {
                foreach (char c in Patterns[CharToInt(codeData_pm[i])])
                {
                    elements.Append(c).Append('n');
                }
            }
            elements.Append("wnnnw");
            return DrawElements(g_pm, brush_pm, elements.ToString(), x_pm, y_pm, WideInPixel(wideNarrowRatio_pm));
        }
    }
}
