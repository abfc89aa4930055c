/*
 * Code 93 full ASCII: characters outside the 43 Code 93 characters are written as a shift
 * character and a letter (e.g. 'a' as (+)A, a tab as ($)I), then drawn as plain Code 93.
 */
using System.Text;

namespace DataReports.Barcodes
{
    internal class Code93ExtendedGraphics : Code93Graphics
    {
        internal Code93ExtendedGraphics()
        {
        }

        internal override BarCodeType BarcodeType
        {
            get { return BarCodeType.Code93Extended; }
        }

        internal override string GetValidCharSet()
        {
            return charsetAll;
        }

        internal override void InitializeData()
        {
            StringBuilder sb = new StringBuilder(2 * _codeText.Length);
            for (int i = 0; i < _codeText.Length; i++)
            {
                sb.Append(GetExtendedCode(_codeText[i]));
            }
            SetCodeData(sb.ToString());
        }

        /// <summary>
        /// The Code 93 characters for one ASCII character; '\u0001' to '\u0004' stand for the
        /// shifts ($), (%), (/) and (+).
        /// </summary>
        private static string GetExtendedCode(char c)
        {
            int index = Chars.IndexOf(c);
            if (index >= 0 && index < 43) return c.ToString();
            if (c == 0) return "\u0002U";
            if (c <= 26) return "\u0001" + (char)('A' + c - 1);
            if (c <= 31) return "\u0002" + (char)('A' + c - 27);
            if (c <= ':') return "\u0003" + (char)('A' + c - '!');
            if (c <= '?') return "\u0002" + (char)('F' + c - ';');
            if (c == '@') return "\u0002V";
            if (c <= '_') return "\u0002" + (char)('K' + c - '[');
            if (c == '`') return "\u0002W";
            if (c <= 'z') return "\u0004" + (char)('A' + c - 'a');
            return "\u0002" + (char)('P' + c - '{');
        }
    }
}
