/*
 * Holds the text-box page instances and the line breaking they use. TextBoxField follows the same
 * template, GetNew and Clone pattern as the other fields, and its Render draws either prepared
 * TextLines or, when there are none, the value formatted as one string. ProcessText splits a
 * string into TextLine and NewLine entries that fit a width in inches. Process walks the text,
 * ProcessWord reads one word or white-space run, and GetCharRangeSize measures it with ComplexFont
 * metrics once Arabic text is seen, or with GDI+ MeasureCharacterRanges otherwise. TextLines is a
 * growable list that returns the collected lines as an exact-size array. The static StringFormat
 * sf is changed during Process and reset in its finally block, so concurrent Process calls would
 * share and alter the same flags.
 */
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
        private Object _value;
        internal TextBoxInfo Info;
        private TextLineBase[] _lines;

        internal TextBoxField() { }

        /// <summary>
        /// Builds the template instance from the control, with text settings and colors read once
        /// and Info linked back to this instance.
        /// </summary>
        internal TextBoxField(ref obtaDexControl c)
            : base(ref c)
        {
            obtaDexTextBox tb = (obtaDexTextBox)c;
            textdata = new TextData(tb.TextFont, tb.TextAlign, tb.WordWrap, tb.OutputFormat, tb.RightToLeft, tb.Angle);
            colordata = new ColorData(tb.ForeColor, tb.BackColor);

            Info = new TextBoxInfo(ref tb);
            Info.template = this;
        }

        /// <summary>
        /// Lines are set from outside the class, and Render prefers them over formatting Value.
        /// </summary>
        internal override TextLineBase[] TextLines
        {
            get { return _lines; }
            set { _lines = value; }
        }

        internal override object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        internal static TextBoxField GetNew(ref mainPageField mPField, int colIdx)
        {
            TextBoxField txtField = mPField.tbxField;
            PropertiesChanged propChanged = mPField.propertieschanged;
            obtaDexTextBox textBox = txtField.Info.TextBox;
            TextBoxField newTxtField = new TextBoxField();
            newTxtField.colIdx = colIdx;
            newTxtField.control = txtField.control;
            newTxtField.visible = textBox.Visible;
            newTxtField.border = textBox.Border;
            newTxtField.Info = txtField.Info;
            // The control's current value is copied into the instance at the moment GetNew runs.
            newTxtField.Value = textBox.Value;

            if (propChanged.Bound != PropertiesChanged.ChangeType.None)
            {
                newTxtField.bounddata = new BoundData(textBox.Left, textBox.Top,
                    textBox.Width, textBox.Height, true);
            }
            else
            {
                newTxtField.bounddata =
                    (colIdx > 0 && mPField.colBoundData != null) ?
                    mPField.colBoundData[colIdx] : txtField.bounddata;
            }

            // The font, alignment, wrapping, format, direction and angle are rebuilt only when
            // flagged as changed; otherwise the template's TextData is shared.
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
        /// The copy does not carry TextLines over. Render therefore formats Value for it unless
        /// lines are set again.
        /// </summary>
        internal static TextBoxField Clone(ref TextBoxField tbxField)
        {
            TextBoxField newPage = new TextBoxField();
            newPage.colIdx = tbxField.colIdx;
            newPage.control = tbxField.control;
            newPage.bounddata = BoundData.Clone(ref tbxField.bounddata);
            newPage.textdata = tbxField.textdata;
            newPage.colordata = tbxField.colordata;
            newPage.visible = tbxField.visible;
            newPage.border = tbxField.border;
            newPage.IsClone = true;
            newPage.Info = tbxField.Info;
            newPage.Value = tbxField.Value;
            newPage.SplitInfo = tbxField.SplitInfo;
            return newPage;
        }

        internal static void Render(Graphics g, TextBoxField txtField, RectangleF bound)
        {
            TextData txtData = txtField.textdata;
            string txt = string.Empty;
            TextLineBase[] lines = txtField.TextLines;
            // With prepared lines, txt is null so RenderTextBox draws the lines. Otherwise Value
            // is formatted with OutputFormat and lines is passed as null. An empty array counts as
            // no lines.
            if (lines != null && lines.Length > 0)
            {
                txt = null;
            }
            else
            {
                txt = TextBoxInfo.GetString(txtField.Value, txtData.OutputFormat);
                lines = null;
            }
            obtaDexGraphics.RenderTextBox(ref g, bound, txtField.colordata.BackColor,
                txt, lines, txtField.colordata.ForeColor,
                ref txtData.Font, txtData.StringFormat, txtData.Angle, ref txtField.border);
        }
    }

    public class ProcessText
    {
        private String _txtInput;
        private int _txtLen;
        private Font _font;
        private float _boundWidth;
        /// <summary>
        /// Size of a single space, measured once per Process call and multiplied for runs made only
        /// of spaces.
        /// </summary>
        private SizeF _spaceSize;
        private bool _rightToLeft;
        private bool _hasArabicTxt;
        private ComplexFont _ttfMetric;
        /// <summary>
        /// Caches ComplexFont objects by font name and style for the lifetime of this instance,
        /// across Process calls.
        /// </summary>
        private Dictionary<String, ComplexFont> _ttfMetricList;
        static private String space;
        static private String dummyLine;
        static private StringFormatFlags defaultFlags;
        private bool _IsPartialTrust;
        /// <summary>
        /// Shared by all instances. MeasureTrailingSpaces makes trailing spaces count in measured
        /// widths.
        /// </summary>
        internal static StringFormat sf;
        /// <summary>
        /// A single empty TextLine held in a one-element array.
        /// </summary>
        internal static TextLine[] DummyLines;

        static ProcessText()
        {
            space = " ";
            dummyLine = "\n\n";
            // The generic typographic format is cloned so changing its flags leaves the shared
            // GenericTypographic untouched.
            sf = (StringFormat)StringFormat.GenericTypographic.Clone();
            sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            // Records the starting flags so Process can restore them after it adds the
            // right-to-left flag.
            defaultFlags = sf.FormatFlags;

            TextLine line = new TextLine();

            DummyLines = new TextLine[1];
            DummyLines[0] = line;
        }

        public ProcessText()
        {
            // When this is true, SetComplexFont never creates a ComplexFont, so all measuring goes
            // through GDI+.
            _IsPartialTrust = Helper.IsPartialTrust();
        }

        /// <summary>
        /// Breaks text into lines no wider than boundWidth, in inches, returning null for a null
        /// or empty string or when no line was made.
        /// </summary>
        internal TextLineBase[] Process(ref Font f, ref String txt, float boundWidth, bool rightToLeft)
        {
            if (Helper.IsNullString(txt))
            {
                return null;
            }

            // Per-call state is kept in fields so ProcessWord and GetCharRangeSize can read it.
            // _ttfMetric is cleared so each call picks its font metrics again.
            _font = f;
            _txtInput = txt;
            _txtLen = txt.Length;
            _boundWidth = boundWidth;
            _rightToLeft = rightToLeft;
            _hasArabicTxt = false;
            _ttfMetric = null;
            _spaceSize = GetCharRangeSize(ref space, 0, 1, boundWidth, rightToLeft);

            TextLines textLines = new TextLines();
            int len = txt.Length;
            int i = 0, nextWordIndex = 0, lineStart = 0;
            float widthAcc = 0;
            float currentLineH = 0;
           SizeF wordSize = SizeF.Empty;
            int wordLen;
            bool isSpace;
            bool isNewLine = false;
            bool isArabicWord = false;

            try
            {
                Char c;
                // Measures two line breaks and halves the height to get the height of one empty
                // line, used for blank lines. For example, a measured height of 0.4 inch gives
                // 0.2.
                float lineH = this.GetCharRangeSize(ref dummyLine, 0, dummyLine.Length, _boundWidth, rightToLeft).Height / dummyLine.Length;
                bool tooWider = false;
                bool isEndOf2Chars = false;
                while (i < _txtLen)
                {
                    isNewLine = false;
                    c = _txtInput[i];

                    // A CR followed by LF counts as one break; a lone CR or a lone LF also counts
                    // as one.
                    if (c == '\r')
                    {
                        if ((i + 1) < _txtLen && _txtInput[i + 1] == '\n')
                        {
                            isNewLine = true;
                            isEndOf2Chars = true;
                        }
                        else
                        {
                            isNewLine = true;
                            isEndOf2Chars = false;
                        }
                    }
                    else if (c == '\n')
                    {
                        isNewLine = true;
                        isEndOf2Chars = false;
                    }

                    if (isNewLine)
                    {
                        // A break on a line that has no measured word takes the empty-line height.
                        if (currentLineH == 0)
                        {
                            currentLineH = lineH;
                        }
                        // Text before the break becomes a TextLine; a break with nothing before it
                        // becomes a NewLine entry.
                        if (i > lineStart)
                        {
                            textLines.Add(new TextLine(ref txt, lineStart, i - lineStart, currentLineH));
                        }
                        else
                        {
                            textLines.Add(new NewLine(currentLineH));
                        }
                        // Skips both characters of a CR LF pair, and the next line starts right
                        // after the break.
                        i += isEndOf2Chars ? 2 : 1;
                        lineStart = i;
                        widthAcc = 0;
                        currentLineH = 0;
                    }
                    else
                    {
                        isSpace = false;
                        isNewLine = false;
                        wordSize.Width = 0;
                        wordSize.Height = 0;
                        wordLen = 0;
                        isArabicWord = false;

                        // nextWordIndex keeps the token's start, which is where the current line
                        // ends if this token overflows.
                        nextWordIndex = i;
                        ProcessWord(i, out wordLen, out wordSize, out isSpace,
                            out isNewLine, out isArabicWord);

                        if (_rightToLeft && !_hasArabicTxt && isArabicWord)
                        {
                            _hasArabicTxt = true;
                            sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                        }

                        if (isNewLine && wordLen == 0)
                        {
                            continue;
                        }

                        i += wordLen;

                        // The token does not fit in the rest of the line.
                        if (widthAcc + wordSize.Width > boundWidth)
                        {
                            // Average width per character of the token, used to cut it without
                            // measuring each character.
                            float charSize = wordSize.Width / wordLen;
                            // Only when the line already holds text before this token is that text
                            // closed as a line ending at the token's start.
                            if (nextWordIndex > lineStart)
                            {
                                // For a white-space run, the characters that still fit stay on the
                                // current line. For example, with boundWidth 3, widthAcc 2.5 and
                                // four spaces 0.8 wide, charSize is 0.2 and divi is floor(0.5 /
                                // 0.2) = 2. Two spaces stay, and a run of 2 that is 0.4 wide moves
                                // on.
                                if (isSpace && boundWidth - widthAcc >= charSize)
                                {
                                    int divi = (int)Math.Floor((boundWidth - widthAcc) / charSize);
                                    if (divi > 0)
                                    {
                                        wordSize.Width -= divi * charSize;
                                        wordLen -= divi;
                                        nextWordIndex += divi;
                                    }
                                }
                                textLines.Add(new TextLine(ref txt, lineStart,
                                    nextWordIndex - lineStart, currentLineH));
                                lineStart = nextWordIndex;
                                widthAcc = 0;
                                currentLineH = 0;
                            }

                            currentLineH = wordSize.Height;
                            // A token wider than the whole width is cut into pieces by average
                            // character width.
                            if (wordSize.Width > boundWidth)
                            {
                                int pieceStart = 0, ext = 0;
                                float tempAcc = 0;
                                // If even one average character is wider than the bound, breaking
                                // stops. The final remainder is then not added, so only the lines
                                // made so far are returned.
                                if (charSize > boundWidth)
                                {
                                    tooWider = true;
                                    break;
                                }
                                // Example: wordLen 10, charSize 0.3 and boundWidth 1.0. The
                                // accumulated width passes 1.0 at the fourth character each time,
                                // so pieces of 3, 3 and 3 characters are added here and the last
                                // character is added below.
                                while (ext < wordLen)
                                {
                                    if (tempAcc + charSize > boundWidth)
                                    {
                                        textLines.Add(new TextLine(ref txt, lineStart, ext - pieceStart, currentLineH));
                                        lineStart += ext - pieceStart;
                                        pieceStart = ext;
                                        widthAcc = charSize;
                                        tempAcc = charSize;
                                    }
                                    else
                                    {
                                        widthAcc += charSize;
                                        tempAcc += charSize;
                                    }
                                    ext++;
                                }
                                if (tooWider)
                                {
                                    break;
                                }
                                // The last piece is closed as its own line, and the next token
                                // starts a fresh line.
                                if (ext > pieceStart)
                                {
                                    textLines.Add(new TextLine(ref txt, lineStart, ext - pieceStart, currentLineH));
                                    lineStart += ext - pieceStart;
                                    widthAcc = 0;
                                }
                            }
                            else
                            {
                                // The token fits on an empty line, so it starts a new one. After
                                // the space trim above, i - wordLen equals the moved
                                // nextWordIndex.
                                lineStart = i - wordLen;
                                widthAcc = wordSize.Width;
                                currentLineH = wordSize.Height;
                            }
                        }
                        else
                        {
                            // The token fits. The line grows by its width and takes the tallest
                            // token's height.
                            widthAcc += wordSize.Width;
                            if (wordSize.Height > currentLineH)
                            {
                                currentLineH = wordSize.Height;
                            }
                        }
                    }
                }
                // Adds the text left after the last break, unless the loop stopped on a character
                // wider than the bound.
                if (!tooWider && i > lineStart)
                {
                    textLines.Add(new TextLine(ref txt, lineStart, i - lineStart, currentLineH));
                    widthAcc = 0;
                }
            }
            finally
            {
                // Runs even when measuring throws, clearing any right-to-left flag set for Arabic
                // text.
                sf.FormatFlags = defaultFlags;
            }

            // Gives null when no line was made.
            return textLines.GetLines();
        }

        /// <summary>
        /// Reads one token from sIdx: a word up to the next white space or break, a run of white
        /// space, or nothing when it starts on a line break.
        /// </summary>
        private void ProcessWord(int sIdx, out int len, out SizeF wordSize,
            out bool isSpace, out bool isNewLine, out bool isArabicWord)
        {
            len = 0;
            wordSize = SizeF.Empty;
            isSpace = false;
            isNewLine = false;
            isArabicWord = false;

            char c;
            int i = sIdx;
            int delimiter = -1; // 0 - normal space, 1 - other white space
            for (; i < _txtLen; i++)
            {
                c = _txtInput[i];
                bool isEndOfLine = (c == '\n' || c == '\r');
                bool isWhiteSpace = !isEndOfLine && char.IsWhiteSpace(c);

                if (isEndOfLine || isWhiteSpace)
                {
                    // A word ends at the first white space or break and is measured as a whole.
                    if (i > sIdx) // Not first character
                    {
                        wordSize = GetCharRangeSize(ref _txtInput, sIdx, len,
                            _boundWidth, isArabicWord);
                        isSpace = false;
                        return;
                    }
                    else
                    {
                        // This is first character
                        if (isEndOfLine)
                        {
                            // A token that starts on a break returns length 0 with isNewLine set.
                            isNewLine = isEndOfLine;
                            return;
                        }
                        else
                        {
                            // Collects a run of white space. Once a non-space character such as a
                            // tab appears, delimiter stays 1 and later spaces are counted under
                            // it.
                            isSpace = true;
                            delimiter = c == ' ' ? 0 : 1;
                            len = i - sIdx + 1;
                            i++;

                            while (i < _txtLen)
                            {
                                c = _txtInput[i];

                                if (delimiter != 1 && c == ' ')
                                {
                                    delimiter = 0; // Space
                                    len++;
                                }
                                else if (char.IsWhiteSpace(c) && c != '\n' && c != '\r')
                                {
                                    delimiter = 1; // Other white space
                                    len++;
                                }
                                else
                                {
                                    break;
                                }

                                i++;
                            }
                            // A run of plain spaces is sized without measuring. For example, three
                            // spaces with a single-space width of 0.05 inch give 0.15.
                            if (delimiter == 0)
                            {
                                wordSize.Width = _spaceSize.Width * len;
                                wordSize.Height = _spaceSize.Height;
                            }
                            else // Tab or other white space
                            {
                                wordSize = GetCharRangeSize(ref _txtInput, sIdx, len,
                                    _boundWidth, isArabicWord);
                            }

                            return;
                        }
                    }
                }

                len++;

                // The first Arabic character marks the word as Arabic and switches sf to
                // right-to-left for the rest of this Process call.
                if (_rightToLeft && !isArabicWord && c >= 1536 && c <= 1791)
                {
                    // Arabic range 1536(U+0600) ~ 1791(U+06FF)
                    isArabicWord = true;

                    if (!_hasArabicTxt)
                    {
                        _hasArabicTxt = true;
                        sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                    }
                }

            }
            // A word that runs to the end of the text is measured here.
            if (len > 0)
            {
                wordSize = GetCharRangeSize(ref _txtInput, sIdx, len,
                            _boundWidth, isArabicWord);
            }
        }

        private void SetComplexFont()
        {
            // Runs at most once per Process call, since _ttfMetric is cleared there, and never in
            // partial trust.
            if (_ttfMetric == null && !_IsPartialTrust)
            {
                // The key holds the font name and style only, because the point size is passed
                // separately to each measurement.
                String fmtName = String.Format("{0}_{1}", _font.Name, _font.Style);
                if (_ttfMetricList == null)
                {
                    _ttfMetricList = new Dictionary<String, ComplexFont>();
                }

                if (_ttfMetricList.Count > 0 && _ttfMetricList.ContainsKey(fmtName))
                {
                    _ttfMetric = _ttfMetricList[fmtName];
                }
                else
                {
                    _ttfMetric = new ComplexFont(_font);
                    _ttfMetricList.Add(fmtName, _ttfMetric);
                }
            }
        }

        private static String DoArabicShaping(ref String text)
        {
            try
            {
                ArabicShaping shaper = new ArabicShaping(8);
                String shaped = shaper.shape(text);
                // On success the ref argument is replaced with the shaped text. If shaping reports
                // an error or throws, the text is returned unchanged.
                if (!shaper.Error)
                {
                    text = shaped;
                }
            }
            catch
            {
            }

            return text;
        }

        private SizeF GetCharRangeSize(ref String text, int rangeSIdx, int rangeLength,
            float boundWidth, bool isArabicWord)
        {
            // ComplexFont metrics are loaded only after Arabic text has been found.
            if (_hasArabicTxt)
            {
                SetComplexFont();
            }

            // Font metrics are in points and are divided by 72 to give inches, so a width of 144
            // gives 2. Height is the absolute ascent plus the absolute descent.
            if (_ttfMetric != null && !_ttfMetric.IsError)
            {
                String rangeText = text.Substring(rangeSIdx, rangeLength);
                if (isArabicWord)
                {
                    rangeText = ProcessText.DoArabicShaping(ref rangeText);
                }
                float fsize = _font.SizeInPoints;
                return new SizeF(_ttfMetric.GetTextWidth(rangeText, fsize) / 72.0F,
                    (Math.Abs(_ttfMetric.GetAscent(fsize)) + Math.Abs(_ttfMetric.GetDescent(fsize))) / 72.0F);
            }
            else
            {
                // The bound width is converted from inches to points to match the Point page unit
                // set below.
                boundWidth = boundWidth * 72F;
                Graphics g = obtaDexGraphics.GetGraphics();
                // The shared Graphics object's page unit is restored in the finally block.
                GraphicsUnit oldUnit = g.PageUnit;
                g.PageUnit = GraphicsUnit.Point;

                RectangleF rect = RectangleF.Empty;
                try
                {
                    String str;
                    // For right-to-left text that is not an Arabic word, the range is cut out and
                    // measured alone from index 0. Otherwise the full text is measured with the
                    // range offset inside it.
                    if (_rightToLeft && !isArabicWord)
                    {
                        str = text.Substring(rangeSIdx, rangeLength);
                        rangeSIdx = 0;
                    }
                    else
                    {
                        str = text;
                    }

                    CharacterRange[] ranges = { new CharacterRange(rangeSIdx, rangeLength) };
                    // The layout height is very large so height never limits the measurement, and
                    // the width is cut to whole points.
                    RectangleF rectangle = new RectangleF(0, 0, (int)boundWidth, 999999);
                    sf.SetMeasurableCharacterRanges(ranges);
                    Region[] regions = g.MeasureCharacterRanges(str,
                        _font, rectangle, sf);

                    // One range was set, so one region comes back; it is disposed after its bounds
                    // are read.
                    using (Region region = regions[0])
                    {
                        rect = region.GetBounds(g);
                    }
                }
                finally
                {
                    g.PageUnit = oldUnit;
                }

                // The size is converted from points back to inches.
                SizeF sz = rect.Size;
                sz.Width = sz.Width / 72F;
                sz.Height = sz.Height / 72F;
                return sz;
            }
        }

        /// <summary>
        /// Drops the text, metrics and font cache; the cache is created again on the next use.
        /// </summary>
        internal void Dispose()
        {
            _txtInput = null;
            _ttfMetric = null;
            if (_ttfMetricList != null)
            {
                _ttfMetricList.Clear();
                _ttfMetricList = null;
            }
        }

    }

    /// <summary>
    /// A blank-line entry that carries only a height, with no data, zero length and IsNewLine true.
    /// </summary>
    internal class NewLine : TextLineBase
    {

        internal NewLine(float height)
            : base(height)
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

    internal class TextLines
    {
        private TextLineBase[] _items;
        private int _size;

        internal TextLines()
            : this(10)
        {
        }

        /// <summary>
        /// Zero or negative capacities fall back to 10.
        /// </summary>
        internal TextLines(int capacity)
        {
            if (capacity <= 0)
            {
                capacity = 10;
            }
            _items = new TextLineBase[capacity];
        }

        internal TextLineBase this[int index]
        {
            get { return _items[index]; }
        }

        internal int Size
        {
            get { return _size; }
        }

        internal void Add(TextLineBase line)
        {
            CheckCapacity();
            _items[_size] = line;
            _size++;
        }

        private void CheckCapacity()
        {
            // When full, the array doubles, so a list of capacity 10 grows to 20 on the 11th Add.
            if (_size >= _items.Length)
            {
                TextLineBase[] copy = new TextLineBase[2 * _items.Length];
                Array.Copy(_items, copy, _size);
                _items = copy;
            }
        }

        /// <summary>
        /// References are nulled so the lines can be collected, while the array keeps its size.
        /// </summary>
        internal void Clear()
        {
            for (int i = 0; i < _size; i++)
            {
                _items[i] = null;
            }
            _size = 0;
        }

        internal TextLineBase[] GetLines()
        {
            TextLineBase[] lines = null;
            // An empty list gives null rather than an empty array, and Process passes that on to
            // its caller.
            if (_size > 0)
            {
                lines = new TextLineBase[_size];
                Array.Copy(_items, lines, _size);
            }
            return lines;
        }
    }
}
