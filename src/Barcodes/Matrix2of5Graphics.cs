/*
 * Matrix 2 of 5: every digit is three bars and two spaces from the 2 of 5 digit table (wide = three
 * modules), followed by a narrow space; the start character is a four-module bar and four narrow
 * elements plus the gap, the stop the same without the gap. The optional check digit is the modulo
 * 10 digit with weights 3 and 1.
 */
using System.Drawing;
using System.Text;

namespace DataReports.Barcodes
{
    internal class Matrix2of5Graphics : BarcodeGraphics
    {
        private string codeData_pm;

        internal Matrix2of5Graphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.Matrix2of5; }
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

        private int DrawSymbol_pm(Graphics g_pm, Brush brush_pm, int x_pm, int y_pm)
        {
            StringBuilder elements = new StringBuilder("411111");
            for (int i = 0; i < codeData_pm.Length; i++)
            {
                elements.Append(Industrial2of5Graphics.Patterns[CharToInt(codeData_pm[i])]).Append('n');
            }
            elements.Append("41111");
            return DrawElements(g_pm, brush_pm, elements.ToString(), x_pm, y_pm, 3 * _moduleInPixel);
        }
    }
}
