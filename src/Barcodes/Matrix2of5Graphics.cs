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
        private string codeData;

        internal Matrix2of5Graphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.Matrix2of5; }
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

        private int DrawSymbol(Graphics g, Brush brush, int x, int y)
        {
            StringBuilder elements = new StringBuilder("411111");
            for (int i = 0; i < codeData.Length; i++)
            {
                elements.Append(Industrial2of5Graphics.Patterns[CharToInt(codeData[i])]).Append('n');
            }
            elements.Append("41111");
            return DrawElements(g, brush, elements.ToString(), x, y, 3 * _moduleInPixel);
        }
    }
}
