/*
 * GS1-128 (EAN 128): Code 128 with FNC1 right after the start character, which
 * Code128Graphics adds for this type. FNC1Substitute names the text that stands for a further
 * FNC1 in the data (the separator after a variable-length field); it is drawn as FNC1 and shown
 * unchanged in the code text.
 */
namespace DataReports.Barcodes
{
    internal class EAN128Graphics : Code128Graphics
    {
        private string fnc1Substitute;

        internal EAN128Graphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.EAN128; }
        }

        internal string FNC1Substitute
        {
            get { return fnc1Substitute; }
            set { fnc1Substitute = value; }
        }

        /// <summary>
        /// Encodes the text with each FNC1Substitute replaced by '\u00FB', the character whose
        /// value in code set B (and so in Code128Graphics) is 102, FNC1; the text is restored after.
        /// </summary>
        internal override void InitializeData()
        {
            string text = _codeText;
            if (!string.IsNullOrEmpty(fnc1Substitute))
            {
                _codeText = text.Replace(fnc1Substitute, "\u00FB");
            }
            base.InitializeData();
            _codeText = text;
        }
    }
}
