/*
 * ArabicShaping: replaces Arabic letters (logical order) by their contextual
 * presentation forms (isolated, final, initial, medial) and lam + alef pairs
 * by their ligatures, so text can be measured with the glyph widths a font
 * gives those forms. Joining classes and forms follow Unicode's ArabicShaping
 * data and the Arabic Presentation Forms-A/B blocks.
 */
namespace DataReports
{
    using System;
    using System.Globalization;
    using System.Text;

    internal class ArabicShaping
    {
        #region Variables
        /// <summary>
        /// The one option value supported: shape letters into presentation forms, text in logical
        /// order, a lam-alef pair becoming one ligature character so the text may get shorter.
        /// </summary>
        private const int LettersShape = 8;

        /// <summary>
        /// Joining class of U+0620..U+06FF, one letter per code point: D dual-joining, R right-joining,
        /// C join-causing, T transparent, U non-joining.
        /// </summary>
        private const string JoiningClasses =
            "DURRRRDRDRDDDDDR" + // 0620
            "RRRDDDDDDDDDDDDD" + // 0630
            "CDDDDDDDRDDTTTTT" + // 0640
            "TTTTTTTTTTTTTTTT" + // 0650
            "UUUUUUUUUUUUUUDD" + // 0660
            "TRRRURRRDDDDDDDD" + // 0670
            "DDDDDDDDRRRRRRRR" + // 0680
            "RRRRRRRRRRDDDDDD" + // 0690
            "DDDDDDDDDDDDDDDD" + // 06A0
            "DDDDDDDDDDDDDDDD" + // 06B0
            "RDDRRRRRRRRRDRDR" + // 06C0
            "DDRRURTTTTTTTUUT" + // 06D0
            "TTTTTUUTTUTTTTRR" + // 06E0
            "UUUUUUUUUUDDDUUD";  // 06F0

        /// <summary>
        /// Letter, then its isolated, final, initial and medial forms (0 where Unicode has none).
        /// </summary>
        private static readonly ushort[,] FormRows = {
            {0x0621, 0xFE80, 0, 0, 0}, {0x0622, 0xFE81, 0xFE82, 0, 0},
            {0x0623, 0xFE83, 0xFE84, 0, 0}, {0x0624, 0xFE85, 0xFE86, 0, 0},
            {0x0625, 0xFE87, 0xFE88, 0, 0}, {0x0626, 0xFE89, 0xFE8A, 0xFE8B, 0xFE8C},
            {0x0627, 0xFE8D, 0xFE8E, 0, 0}, {0x0628, 0xFE8F, 0xFE90, 0xFE91, 0xFE92},
            {0x0629, 0xFE93, 0xFE94, 0, 0}, {0x062A, 0xFE95, 0xFE96, 0xFE97, 0xFE98},
            {0x062B, 0xFE99, 0xFE9A, 0xFE9B, 0xFE9C}, {0x062C, 0xFE9D, 0xFE9E, 0xFE9F, 0xFEA0},
            {0x062D, 0xFEA1, 0xFEA2, 0xFEA3, 0xFEA4}, {0x062E, 0xFEA5, 0xFEA6, 0xFEA7, 0xFEA8},
            {0x062F, 0xFEA9, 0xFEAA, 0, 0}, {0x0630, 0xFEAB, 0xFEAC, 0, 0},
            {0x0631, 0xFEAD, 0xFEAE, 0, 0}, {0x0632, 0xFEAF, 0xFEB0, 0, 0},
            {0x0633, 0xFEB1, 0xFEB2, 0xFEB3, 0xFEB4}, {0x0634, 0xFEB5, 0xFEB6, 0xFEB7, 0xFEB8},
            {0x0635, 0xFEB9, 0xFEBA, 0xFEBB, 0xFEBC}, {0x0636, 0xFEBD, 0xFEBE, 0xFEBF, 0xFEC0},
            {0x0637, 0xFEC1, 0xFEC2, 0xFEC3, 0xFEC4}, {0x0638, 0xFEC5, 0xFEC6, 0xFEC7, 0xFEC8},
            {0x0639, 0xFEC9, 0xFECA, 0xFECB, 0xFECC}, {0x063A, 0xFECD, 0xFECE, 0xFECF, 0xFED0},
            {0x0641, 0xFED1, 0xFED2, 0xFED3, 0xFED4}, {0x0642, 0xFED5, 0xFED6, 0xFED7, 0xFED8},
            {0x0643, 0xFED9, 0xFEDA, 0xFEDB, 0xFEDC}, {0x0644, 0xFEDD, 0xFEDE, 0xFEDF, 0xFEE0},
            {0x0645, 0xFEE1, 0xFEE2, 0xFEE3, 0xFEE4}, {0x0646, 0xFEE5, 0xFEE6, 0xFEE7, 0xFEE8},
            {0x0647, 0xFEE9, 0xFEEA, 0xFEEB, 0xFEEC}, {0x0648, 0xFEED, 0xFEEE, 0, 0},
            {0x0649, 0xFEEF, 0xFEF0, 0xFBE8, 0xFBE9}, {0x064A, 0xFEF1, 0xFEF2, 0xFEF3, 0xFEF4},
            {0x0671, 0xFB50, 0xFB51, 0, 0}, {0x0677, 0xFBDD, 0, 0, 0},
            {0x0679, 0xFB66, 0xFB67, 0xFB68, 0xFB69}, {0x067A, 0xFB5E, 0xFB5F, 0xFB60, 0xFB61},
            {0x067B, 0xFB52, 0xFB53, 0xFB54, 0xFB55}, {0x067E, 0xFB56, 0xFB57, 0xFB58, 0xFB59},
            {0x067F, 0xFB62, 0xFB63, 0xFB64, 0xFB65}, {0x0680, 0xFB5A, 0xFB5B, 0xFB5C, 0xFB5D},
            {0x0683, 0xFB76, 0xFB77, 0xFB78, 0xFB79}, {0x0684, 0xFB72, 0xFB73, 0xFB74, 0xFB75},
            {0x0686, 0xFB7A, 0xFB7B, 0xFB7C, 0xFB7D}, {0x0687, 0xFB7E, 0xFB7F, 0xFB80, 0xFB81},
            {0x0688, 0xFB88, 0xFB89, 0, 0}, {0x068C, 0xFB84, 0xFB85, 0, 0},
            {0x068D, 0xFB82, 0xFB83, 0, 0}, {0x068E, 0xFB86, 0xFB87, 0, 0},
            {0x0691, 0xFB8C, 0xFB8D, 0, 0}, {0x0698, 0xFB8A, 0xFB8B, 0, 0},
            {0x06A4, 0xFB6A, 0xFB6B, 0xFB6C, 0xFB6D}, {0x06A6, 0xFB6E, 0xFB6F, 0xFB70, 0xFB71},
            {0x06A9, 0xFB8E, 0xFB8F, 0xFB90, 0xFB91}, {0x06AD, 0xFBD3, 0xFBD4, 0xFBD5, 0xFBD6},
            {0x06AF, 0xFB92, 0xFB93, 0xFB94, 0xFB95}, {0x06B1, 0xFB9A, 0xFB9B, 0xFB9C, 0xFB9D},
            {0x06B3, 0xFB96, 0xFB97, 0xFB98, 0xFB99}, {0x06BA, 0xFB9E, 0xFB9F, 0, 0},
            {0x06BB, 0xFBA0, 0xFBA1, 0xFBA2, 0xFBA3}, {0x06BE, 0xFBAA, 0xFBAB, 0xFBAC, 0xFBAD},
            {0x06C0, 0xFBA4, 0xFBA5, 0, 0}, {0x06C1, 0xFBA6, 0xFBA7, 0xFBA8, 0xFBA9},
            {0x06C5, 0xFBE0, 0xFBE1, 0, 0}, {0x06C6, 0xFBD9, 0xFBDA, 0, 0},
            {0x06C7, 0xFBD7, 0xFBD8, 0, 0}, {0x06C8, 0xFBDB, 0xFBDC, 0, 0},
            {0x06C9, 0xFBE2, 0xFBE3, 0, 0}, {0x06CB, 0xFBDE, 0xFBDF, 0, 0},
            {0x06CC, 0xFBFC, 0xFBFD, 0xFBFE, 0xFBFF}, {0x06D0, 0xFBE4, 0xFBE5, 0xFBE6, 0xFBE7},
            {0x06D2, 0xFBAE, 0xFBAF, 0, 0}, {0x06D3, 0xFBB0, 0xFBB1, 0, 0},
        };

        /// <summary>
        /// Forms of U+0620..U+06FF by form index (0 isolated, 1 final, 2 initial, 3 medial); '\0' for
        /// characters without presentation forms.
        /// </summary>
        private static readonly char[,] Forms = new char[JoiningClasses.Length, 4];

        private int _options;
        private bool _error;
        #endregion

        #region Constructors
        static ArabicShaping()
        {
            for (int row = 0; row < FormRows.GetLength(0); row++)
            {
                for (int form = 0; form < 4; form++)
                {
                    Forms[FormRows[row, 0] - 0x0620, form] = (char)FormRows[row, form + 1];
                }
            }
        }

        /// <summary>
        /// options: 8 shapes letters (see LettersShape); shape() reports other values as an error.
        /// </summary>
        internal ArabicShaping(int options)
        {
            _options = options;
        }
        #endregion

        #region Properties
        /// <summary>
        /// True when the last shape() could not do what the options ask and returned the text unchanged.
        /// </summary>
        internal bool Error
        {
            get { return _error; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns text with each Arabic letter in the form its neighbours call for: a dual- or
        /// right-joining letter joins the one before it when that one is dual-joining or join-causing,
        /// and a dual-joining letter joins the one after it when that one is dual-, right-joining or
        /// join-causing; transparent marks are skipped when looking for neighbours. A lam followed by an alef with
        /// madda, hamza above, hamza below or a plain alef becomes one lam-alef ligature.
        /// </summary>
        internal string shape(string text)
        {
            _error = _options != LettersShape;
            if (_error)
            {
                return text;
            }

            StringBuilder result = new StringBuilder(text.Length);
            int ligatedAlef = -1;
            for (int i = 0; i < text.Length; i++)
            {
                if (i == ligatedAlef)
                {
                    continue;
                }
                char ch = text[i];
                char joiningClass = JoiningClass(ch);
                int prev = Neighbour(text, i, -1);
                int next = Neighbour(text, i, 1);
                bool joinsPrev = (joiningClass == 'D' || joiningClass == 'R') && prev >= 0
                    && "DC".IndexOf(JoiningClass(text[prev])) >= 0;
                bool joinsNext = joiningClass == 'D' && next >= 0
                    && "DRC".IndexOf(JoiningClass(text[next])) >= 0;

                int lamAlef = ch == '\u0644' && next >= 0 ? LamAlef(text[next]) : 0;
                if (lamAlef != 0)
                {
                    result.Append((char)(joinsPrev ? lamAlef + 1 : lamAlef));
                    ligatedAlef = next;
                    continue;
                }

                int index = ch - 0x0620;
                if (index < 0 || index >= JoiningClasses.Length || Forms[index, 0] == '\0')
                {
                    result.Append(ch);
                    continue;
                }
                int form = joinsPrev ? (joinsNext ? 3 : 1) : (joinsNext ? 2 : 0);
                // A form Unicode does not encode (the final of U+0677) falls back to the isolated one.
                char shaped = Forms[index, form];
                result.Append(shaped != '\0' ? shaped : Forms[index, 0]);
            }
            return result.ToString();
        }
        #endregion

        #region Private Methods
        private static char JoiningClass(char ch)
        {
            if (ch >= '\u0620' && ch <= '\u06FF')
            {
                return JoiningClasses[ch - 0x0620];
            }
            if (ch == '\u200D') // zero width joiner
            {
                return 'C';
            }
            UnicodeCategory category = char.GetUnicodeCategory(ch);
            return category == UnicodeCategory.NonSpacingMark || category == UnicodeCategory.EnclosingMark ? 'T' : 'U';
        }

        /// <summary>
        /// Index of the nearest non-transparent character before (step -1) or after (+1) index, or -1.
        /// </summary>
        private static int Neighbour(string text, int index, int step)
        {
            for (int i = index + step; i >= 0 && i < text.Length; i += step)
            {
                if (JoiningClass(text[i]) != 'T')
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Isolated lam-alef ligature for an alef that follows lam (its final form is the next code), or 0.
        /// </summary>
        private static int LamAlef(char alef)
        {
            switch (alef)
            {
                case '\u0622': return 0xFEF5;
                case '\u0623': return 0xFEF7;
                case '\u0625': return 0xFEF9;
                case '\u0627': return 0xFEFB;
                default: return 0;
            }
        }
        #endregion
    }
}
