using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Runtime.InteropServices;

using System.Drawing.Text;
using System.Security.Permissions;

namespace DataReports
{
    internal class TextBoxField : PageField
    {
        internal TextData textdata;
        internal ColorData colordata;
        private Object _value_pm;
        internal TextBoxInfo Info;
        private TextLineBase[] _lines_pm;

        internal TextBoxField() { }

        internal TextBoxField(ref obtaDexControl c)
            : base(ref c)
        {
            obtaDexTextBox tb = (obtaDexTextBox)c;
            textdata = new TextData(tb.TextFont, tb.TextAlign, tb.WordWrap, tb.OutputFormat, tb.RightToLeft, tb.Angle);
            colordata = new ColorData(tb.ForeColor, tb.BackColor);

            Info = new TextBoxInfo(ref tb);
            Info.template = this;
        }

        internal override TextLineBase[] TextLines
        {
            get { return _lines_pm; }
            set { _lines_pm = value; }
        }

        internal override object Value
        {
            get { return _value_pm; }
            set { _value_pm = value; }
        }

        /// <summary>
        /// Builds the field for one row and column, taking per-row values from the control and
        /// rebuilding layout data only for property groups marked changed, otherwise sharing the
        /// template's.
        /// </summary>
        internal static TextBoxField GetNew(ref mainPageField mPField, int colIdx_pm)
        {
            TextBoxField txtField = mPField.tbxField;
            PropertiesChanged propChanged = mPField.propertieschanged;
            obtaDexTextBox textBox = txtField.Info.TextBox;
            TextBoxField newTxtField = new TextBoxField();
            newTxtField.colIdx = colIdx_pm;
            newTxtField.control = txtField.control;
            newTxtField.visible = textBox.Visible;
            newTxtField.border = textBox.Border;
            newTxtField.Info = txtField.Info;
            newTxtField.Value = textBox.Value;

            if (propChanged.Bound != PropertiesChanged.ChangeType.None)
            {
                newTxtField.bounddata = new BoundData(textBox.Left, textBox.Top,
                    textBox.Width, textBox.Height, true);
            }
            else
            {
                newTxtField.bounddata =
                    (colIdx_pm > 0 && mPField.colBoundData != null) ?
                    mPField.colBoundData[colIdx_pm] : txtField.bounddata;
            }

            if (propChanged.Text != PropertiesChanged.ChangeType.None)
            {
                newTxtField.textdata = new TextData(textBox.TextFont, textBox.TextAlign,
                    textBox.WordWrap, textBox.OutputFormat, textBox.RightToLeft, textBox.Angle);
            }
            else
            {
                newTxtField.textdata = txtField.textdata;
            }

            if (propChanged.Color != PropertiesChanged.ChangeType.None)
            {
                newTxtField.colordata = new ColorData(textBox.ForeColor,
                    textBox.BackColor);
            }
            else
            {
                newTxtField.colordata = txtField.colordata;
            }

            return newTxtField;
        }

        /// <summary>
        /// Bounds are copied so a split piece can move without altering the original; text and
        /// color data stay shared.
        /// </summary>
        internal static TextBoxField Clone(ref TextBoxField tbxField_pm)
        {
            TextBoxField newPage = new TextBoxField();
            newPage.colIdx = tbxField_pm.colIdx;
            newPage.control = tbxField_pm.control;
            newPage.bounddata = BoundData.Clone(ref tbxField_pm.bounddata);
            newPage.textdata = tbxField_pm.textdata;
            newPage.colordata = tbxField_pm.colordata;
            newPage.visible = tbxField_pm.visible;
            newPage.border = tbxField_pm.border;
            newPage.IsClone = true;
            newPage.Info = tbxField_pm.Info;
            newPage.Value = tbxField_pm.Value;
            newPage.SplitInfo = tbxField_pm.SplitInfo;
            return newPage;
        }

        internal static void Render(Graphics g, TextBoxField txtField_pm, RectangleF bound_pm)
        {
            TextData txtData = txtField_pm.textdata;
            string txt_zm = string.Empty;
            TextLineBase[] lines_zm = txtField_pm.TextLines;
            // Lines already laid out take priority; only when there are none is the raw value
            // formatted and passed as a string.
            if (lines_zm != null && lines_zm.Length > 0)
            {
                txt_zm = null;
            }
            else
            {
                txt_zm = TextBoxInfo.GetString(txtField_pm.Value, txtData.OutputFormat);
                lines_zm = null;
            }
            obtaDexGraphics_zm.RenderTextBox(ref g, bound_pm, txtField_pm.colordata.BackColor,
                txt_zm, lines_zm, txtField_pm.colordata.ForeColor,
                ref txtData.Font, txtData.StringFormat, txtData.Angle, ref txtField_pm.border);
        }
    }

    public class ProcessText_zm
    {
        private String _txtInput_pm;
        private int _txtLen_pm;
        private Font _font_pm;
        private float _boundWidth_pm;
        private SizeF _spaceSize_pm;
        private bool _rightToLeft_pm;
        private bool _hasArabicTxt_pm;
        private ComplexFont _ttfMetric_pm;
        private Dictionary<String, ComplexFont> _ttfMetricList_pm;
        static private String space_pm;
        static private String dummyLine_pm;
        static private StringFormatFlags defaultFlags_pm;
        private bool _IsPartialTrust_pm;
        internal static StringFormat sf;
        internal static TextLine[] DummyLines;

        static ProcessText_zm()
        {
            space_pm = " ";
            dummyLine_pm = "\n\n";
            // A clone of the typographic format is used so trailing spaces can be measured without
            // altering the shared generic instance.
            sf = (StringFormat)StringFormat.GenericTypographic.Clone();
            sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            defaultFlags_pm = sf.FormatFlags;

            TextLine line = new TextLine();

            DummyLines = new TextLine[1];
            DummyLines[0] = line;
        }

        public ProcessText_zm()
        {
            _IsPartialTrust_pm = Helper.IsPartialTrust();
        }

        /// <summary>
        /// Breaks text into lines no wider than boundWidth_pm, in inches, returning null for a null
        /// or empty string or when no line was made.
        /// </summary>
        internal TextLineBase[] Process(ref Font f, ref String txt, float boundWidth_pm, bool rightToLeft)
        {
            if (Helper.IsNullString(txt))
            {
                return null;
            }

            _font_pm = f;
            _txtInput_pm = txt;
            _txtLen_pm = txt.Length;
            _boundWidth_pm = boundWidth_pm;
            _rightToLeft_pm = rightToLeft;
            _hasArabicTxt_pm = false;
            _ttfMetric_pm = null;
            _spaceSize_pm = GetCharRangeHeight_pm(ref space_pm, 0, 1, boundWidth_pm, rightToLeft);

            TextLines textLines_pm = new TextLines();
            int len_pm = txt.Length;
            int i = 0, nextWordIndex_pm = 0, start_pm = 0;
            float widthAcc_pm = 0;
            float currentLineH_pm = 0;
           SizeF wordSize_pm = SizeF.Empty;
            int wordLen_pm;
            bool isSpace_pm;
            bool isNewLine_pm = false;
            bool isArabicWord_pm = false;

            try
            {
                Char c_pm;
                // Height per line is measured from two line breaks and halved, giving a height for
                // empty lines and lines holding only a break.
                float lineH_pm = this.GetCharRangeHeight_pm(ref dummyLine_pm, 0, dummyLine_pm.Length, _boundWidth_pm, rightToLeft).Height / dummyLine_pm.Length;
                bool tooWider_zm = false;
                bool isEndOf2Chars_pm = false;
                while (i < _txtLen_pm)
                {
                    isNewLine_pm = false;
                    c_pm = _txtInput_pm[i];

                    if (c_pm == '\r')
                    {
                        if ((i + 1) < _txtLen_pm && _txtInput_pm[i + 1] == '\n')
                        {
                            isNewLine_pm = true;
                            isEndOf2Chars_pm = true;
                        }
                        else
                        {
                            isNewLine_pm = true;
                            isEndOf2Chars_pm = false;
                        }
                    }
                    else if (c_pm == '\n')
                    {
                        isNewLine_pm = true;
                        isEndOf2Chars_pm = false;
                    }

                    if (isNewLine_pm)
                    {
                        if (currentLineH_pm == 0)
                        {
                            currentLineH_pm = lineH_pm;
                        }
                        // A break with no text before it becomes a NewLine entry so blank lines
                        // keep their height.
                        if (i > start_pm)
                        {
                            textLines_pm.Add(new TextLine(ref txt, start_pm, i - start_pm, currentLineH_pm));
                        }
                        else
                        {
                            textLines_pm.Add(new NewLine(currentLineH_pm));
                        }
                        // A CR LF pair counts as one break and is consumed together, so it does
                        // not yield an extra empty line.
                        i += isEndOf2Chars_pm ? 2 : 1;
                        start_pm = i;
                        widthAcc_pm = 0;
                        currentLineH_pm = 0;
                    }
                    else
                    {
                        isSpace_pm = false;
                        isNewLine_pm = false;
                        wordSize_pm.Width = 0;
                        wordSize_pm.Height = 0;
                        wordLen_pm = 0;
                        isArabicWord_pm = false;

                        nextWordIndex_pm = i;
                        ProcessWord_pm(i, out wordLen_pm, out wordSize_pm, out isSpace_pm,
                            out isNewLine_pm, out isArabicWord_pm);

                        // The first Arabic word switches the shared format to right-to-left for
                        // all later measurements in this call.
                        if (_rightToLeft_pm && !_hasArabicTxt_pm && isArabicWord_pm)
                        {
                            _hasArabicTxt_pm = true;
                            sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                        }

                        // A zero-length newline result only happens when the scan lands on a line
                        // break; skipping here avoids an infinite loop, since i is not advanced,
                        // and the outer newline branch then handles the break on the next pass.
                        if (isNewLine_pm && wordLen_pm == 0)
                        {
                            continue;
                        }

                        i += wordLen_pm;

                        if (widthAcc_pm + wordSize_pm.Width > boundWidth_pm)
                        {
                            // The word width is spread evenly over its characters, e.g. a 2.4 wide
                            // word of 6 characters gives 0.4 per character, so breaking is by
                            // average width rather than by real glyph widths.
                            float charSize_zm = wordSize_pm.Width / wordLen_pm;
                            if (nextWordIndex_pm > start_pm)
                            {
                                // A run of spaces that overflows is partly kept on the current
                                // line: with 1.0 left and 0.25 per space, 4 spaces stay and the
                                // rest start the next line.
                                if (isSpace_pm && boundWidth_pm - widthAcc_pm >= charSize_zm)
                                {
                                    int divi = (int)Math.Floor((boundWidth_pm - widthAcc_pm) / charSize_zm);
                                    if (divi > 0)
                                    {
                                        wordSize_pm.Width -= divi * charSize_zm;
                                        wordLen_pm -= divi;
                                        nextWordIndex_pm += divi;
                                    }
                                }
                                textLines_pm.Add(new TextLine(ref txt, start_pm,
                                    nextWordIndex_pm - start_pm, currentLineH_pm));
                                start_pm = nextWordIndex_pm;
                                widthAcc_pm = 0;
                                currentLineH_pm = 0;
                            }

                            currentLineH_pm = wordSize_pm.Height;
                            if (wordSize_pm.Width > boundWidth_pm)
                            {
                                int start_zm = 0, ext_zm = 0;
                                float tempAcc_zm = 0;
                                // One average character wider than the bound cannot be placed on
                                // any line, so layout stops and the trailing text is not added as
                                // a line.
                                if (charSize_zm > boundWidth_pm)
                                {
                                    tooWider_zm = true;
                                    break;
                                }
                                // Slices an overlong word into pieces that each fit the bound,
                                // adding a line whenever the next character would overflow.
                                while (ext_zm < wordLen_pm)
                                {
                                    if (tempAcc_zm + charSize_zm > boundWidth_pm)
                                    {
                                        textLines_pm.Add(new TextLine(ref txt, start_pm, ext_zm - start_zm, currentLineH_pm));
                                        start_pm += ext_zm - start_zm;
                                        start_zm = ext_zm;
                                        widthAcc_pm = charSize_zm;
                                        tempAcc_zm = charSize_zm;
                                    }
                                    else
                                    {
                                        widthAcc_pm += charSize_zm;
                                        tempAcc_zm += charSize_zm;
                                    }
                                    ext_zm++;
                                }
                                if (tooWider_zm)
                                {
                                    break;
                                }
                                if (ext_zm > start_zm)
                                {
                                    textLines_pm.Add(new TextLine(ref txt, start_pm, ext_zm - start_zm, currentLineH_pm));
                                    start_pm += ext_zm - start_zm;
                                    widthAcc_pm = 0;
                                }
                            }
                            else
                            {
                                // The word fits a fresh line on its own, so it becomes the start
                                // of the new line and its width seeds the accumulator.
                                start_pm = i - wordLen_pm;
                                widthAcc_pm = wordSize_pm.Width;
                                currentLineH_pm = wordSize_pm.Height;
                            }
                        }
                        else
                        {
                            widthAcc_pm += wordSize_pm.Width;
                            if (wordSize_pm.Height > currentLineH_pm)
                            {
                                currentLineH_pm = wordSize_pm.Height;
                            }
                        }
                    }
                }
                // Text after the last break or wrap is added here; it is skipped when layout
                // stopped on a too-wide character.
                if (!tooWider_zm && i > start_pm)
                {
                    textLines_pm.Add(new TextLine(ref txt, start_pm, i - start_pm, currentLineH_pm));
                    widthAcc_pm = 0;
                }
            }
            finally
            {
                // The format is static and shared, so the right-to-left flag set during layout
                // must be cleared even when measuring throws.
                sf.FormatFlags = defaultFlags_pm;
            }

            return textLines_pm.GetLines();
        }

        /// <summary>
        /// Reads one token from sIdx_pm: a word up to the next white space or break, a run of white
        /// space, or nothing when it starts on a line break.
        /// </summary>
        private void ProcessWord_pm(int sIdx_pm, out int len_pm, out SizeF wordSize_pm,
            out bool isSpace_pm, out bool isNewLine_pm, out bool isArabicWord_pm)
        {
            len_pm = 0;
            wordSize_pm = SizeF.Empty;
            isSpace_pm = false;
            isNewLine_pm = false;
            isArabicWord_pm = false;

            char c_pm;
            int i = sIdx_pm;
            int delimiter_pm = -1; // 0 - normal space, 1 - other white space
            for (; i < _txtLen_pm; i++)
            {
                c_pm = _txtInput_pm[i];
                bool isEndOfLine_pm = (c_pm == '\n' || c_pm == '\r');
                bool isWhiteSpace_pm = !isEndOfLine_pm && char.IsWhiteSpace(c_pm);

                if (isEndOfLine_pm || isWhiteSpace_pm)
                {
                    if (i > sIdx_pm) // Not first character
                    {
                        wordSize_pm = GetCharRangeHeight_pm(ref _txtInput_pm, sIdx_pm, len_pm,
                            _boundWidth_pm, isArabicWord_pm);
                        isSpace_pm = false;
                        return;
                    }
                    else
                    {
                        // This is first character
                        if (isEndOfLine_pm)
                        {
                            isNewLine_pm = isEndOfLine_pm;
                            return;
                        }
                        else
                        {
                            isSpace_pm = true;
                            // A leading non-space white-space character marks the run as other
                            // white space, so it is measured rather than sized as spaces.
                            delimiter_pm = c_pm == ' ' ? 0 : 1;
                            len_pm = i - sIdx_pm + 1;
                            i++;

                            while (i < _txtLen_pm)
                            {
                                c_pm = _txtInput_pm[i];

                                if (delimiter_pm != 1 && c_pm == ' ')
                                {
                                    delimiter_pm = 0; // Space
                                    len_pm++;
                                }
                                else if (char.IsWhiteSpace(c_pm) && c_pm != '\n' && c_pm != '\r')
                                {
                                    delimiter_pm = 1; // Other white space
                                    len_pm++;
                                }
                                else
                                {
                                    break;
                                }

                                i++;
                            }
                            // Plain space runs are sized by multiplying the cached single-space
                            // width, e.g. 3 spaces of 0.05 give 0.15.
                            if (delimiter_pm == 0)
                            {
                                wordSize_pm.Width = _spaceSize_pm.Width * len_pm;
                                wordSize_pm.Height = _spaceSize_pm.Height;
                            }
                            else // Tab or other white space
                            {
                                wordSize_pm = GetCharRangeHeight_pm(ref _txtInput_pm, sIdx_pm, len_pm,
                                    _boundWidth_pm, isArabicWord_pm);
                            }

                            return;
                        }
                    }
                }

                len_pm++;

                // Characters in U+0600 to U+06FF mark the word as Arabic only when right-to-left
                // is on.
                if (_rightToLeft_pm && !isArabicWord_pm && c_pm >= 1536 && c_pm <= 1791)
                {
                    // Arabic range 1536(U+0600) ~ 1791(U+06FF)
                    isArabicWord_pm = true;

                    if (!_hasArabicTxt_pm)
                    {
                        _hasArabicTxt_pm = true;
                        sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                    }
                }

            }
            if (len_pm > 0)
            {
                wordSize_pm = GetCharRangeHeight_pm(ref _txtInput_pm, sIdx_pm, len_pm,
                            _boundWidth_pm, isArabicWord_pm);
            }
        }

        /// <summary>
        /// Font metrics are cached per font name and style across calls, and are not loaded under
        /// partial trust, leaving measurement to GDI+.
        /// </summary>
        private void SetComplexFont_pm()
        {
            if (_ttfMetric_pm == null && !_IsPartialTrust_pm)
            {
                String fmtName_zm = String.Format("{0}_{1}", _font_pm.Name, _font_pm.Style);
                if (_ttfMetricList_pm == null)
                {
                    _ttfMetricList_pm = new Dictionary<String, ComplexFont>();
                }

                if (_ttfMetricList_pm.Count > 0 && _ttfMetricList_pm.ContainsKey(fmtName_zm))
                {
                    _ttfMetric_pm = _ttfMetricList_pm[fmtName_zm];
                }
                else
                {
                    _ttfMetric_pm = new ComplexFont(_font_pm);
                    _ttfMetricList_pm.Add(fmtName_zm, _ttfMetric_pm);
                }
            }
        }

        /// <summary>
        /// Shaping failures, whether reported or thrown, leave the text unshaped rather than
        /// stopping layout.
        /// </summary>
        private static String DoArabicShaping_pm(ref String text_pm)
        {
            try
            {
                ArabicShaping shaper = new ArabicShaping(8);
                String shaped = shaper.shape(text_pm);
                if (!shaper.Error)
                {
                    text_pm = shaped;
                }
            }
            catch
            {
            }

            return text_pm;
        }

        /// <summary>
        /// Returns the size of a character range in inches; both paths measure in points and divide
        /// by 72, e.g. 36 points give 0.5.
        /// </summary>
        private SizeF GetCharRangeHeight_pm(ref String txt_pm, int rangeSIdx_pm, int rangeLength_pm,
            float boundWidth_pm, bool isArabicWord_pm)
        {
            if (_hasArabicTxt_pm)
            {
                SetComplexFont_pm();
            }

            if (_ttfMetric_pm != null && !_ttfMetric_pm.IsError)
            {
                String txt_zm = txt_pm.Substring(rangeSIdx_pm, rangeLength_pm);
                if (isArabicWord_pm)
                {
                    txt_zm = ProcessText_zm.DoArabicShaping_pm(ref txt_zm);
                }
                float fsize_zm = _font_pm.SizeInPoints;
                return new SizeF(_ttfMetric_pm.GetTextWidth(txt_zm, fsize_zm) / 72.0F,
                    (Math.Abs(_ttfMetric_pm.GetAscent(fsize_zm)) + Math.Abs(_ttfMetric_pm.GetDescent(fsize_zm))) / 72.0F);
            }
            else
            {
                boundWidth_pm = boundWidth_pm * 72F;
                Graphics g = obtaDexGraphics_zm.GetGraphics_zm();
                // The shared Graphics page unit is restored afterwards so other users of it keep
                // their unit.
                GraphicsUnit oldUnit = g.PageUnit;
                g.PageUnit = GraphicsUnit.Point;

                RectangleF rect = RectangleF.Empty;
                try
                {
                    String str_pm;
                    // For a non-Arabic range under right-to-left, only the substring is measured
                    // so the surrounding text's direction does not move its bounds.
                    if (_rightToLeft_pm && !isArabicWord_pm)
                    {
                        str_pm = txt_pm.Substring(rangeSIdx_pm, rangeLength_pm);
                        rangeSIdx_pm = 0;
                    }
                    else
                    {
                        str_pm = txt_pm;
                    }

                    CharacterRange[] ranges = { new CharacterRange(rangeSIdx_pm, rangeLength_pm) };
                    // The large height lets the range be measured without vertical clipping; only
                    // the width constrains wrapping.
                    RectangleF rectagle = new RectangleF(0, 0, (int)boundWidth_pm, 999999);
                    sf.SetMeasurableCharacterRanges(ranges);
                    Region[] regions = g.MeasureCharacterRanges(str_pm,
                        _font_pm, rectagle, sf);

                    using (Region region_pm = regions[0])
                    {
                        rect = region_pm.GetBounds(g);
                    }
                }
                finally
                {
                    g.PageUnit = oldUnit;
                }

                SizeF sz = rect.Size;
                sz.Width = sz.Width / 72F;
                sz.Height = sz.Height / 72F;
                return sz;
            }
        }

        internal void Dispose()
        {
            _txtInput_pm = null;
            _ttfMetric_pm = null;
            if (_ttfMetricList_pm != null)
            {
                _ttfMetricList_pm.Clear();
                _ttfMetricList_pm = null;
            }
        }

    }

    /// <summary>
    /// An empty line entry that carries only a height.
    /// </summary>
    internal class NewLine : TextLineBase
    {

        internal NewLine(float height_pm)
            : base(height_pm)
        {
        }


        internal override int StartIndex
        {
            get { return 0;  }
        }

        internal override int Length
        {
            get { return 0; }
        }

        internal override String Data
        {
            get { return null; }
        }

        internal override bool IsNewLine
        {
            get { return true; }
        }
    }

    /// <summary>
    /// A growable list of lines that doubles its array when full, e.g. 10 then 20 then 40.
    /// </summary>
    internal class TextLines
    {
        private TextLineBase[] _items_pm;
        private int _size_pm;

        internal TextLines()
            : this(10)
        {
        }

        internal TextLines(int capacity_pm)
        {
            if (capacity_pm <= 0)
            {
                capacity_pm = 10;
            }
            _items_pm = new TextLineBase[capacity_pm];
        }

        internal TextLineBase this[int index_pm]
        {
            get { return _items_pm[index_pm]; }
        }

        internal int Size
        {
            get { return _size_pm; }
        }

        internal void Add(TextLineBase line_pm)
        {
            CheckCapacity_pm();
            _items_pm[_size_pm] = line_pm;
            _size_pm++;
        }

        private void CheckCapacity_pm()
        {
            if (_size_pm >= _items_pm.Length)
            {
                TextLineBase[] copy = new TextLineBase[2 * _items_pm.Length];
                Array.Copy(_items_pm, copy, _size_pm);
                _items_pm = copy;
            }
        }

        internal void Clear()
        {
            for (int i = 0; i < _size_pm; i++)
            {
                _items_pm[i] = null;
            }
            _size_pm = 0;
        }

        /// <summary>
        /// Returns null, not an empty array, when there are no lines.
        /// </summary>
        internal TextLineBase[] GetLines()
        {
            TextLineBase[] lines = null;
            if (_size_pm > 0)
            {
                lines = new TextLineBase[_size_pm];
                Array.Copy(_items_pm, lines, _size_pm);
            }
            return lines;
        }
    }
}
