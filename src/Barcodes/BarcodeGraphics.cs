/*
 * Lays out and renders a one-dimensional barcode with optional code text and caption, while
 * subclasses supply the symbol encoding through the abstract members. Lengths are stored in the
 * chosen Unit. ConvertToPixel turns them into whole-pixel fields at the target's resolution, and
 * MeasureHeight then stores the text and caption heights that the drawing helpers read.
 * MeasureSize and SaveAsBitmap drive the flow: reset, validate, convert, measure and, for a
 * bitmap, draw through Generate. Generate applies quality settings, pixel units and an orientation
 * transform inside a graphics container before calling the subclass's DrawBarcode. One static
 * StringFormat is shared by all text measuring and drawing, and its alignment is rewritten before
 * each use here.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.ComponentModel;

namespace DataReports.Barcodes {
    /// <summary>
    /// Subclasses supply the character set, data preparation, width measurement and bar drawing.
    /// This base class owns the shared geometry, text layout, unit conversion and bitmap output.
    /// The pixel fields are computed for one resolution by ConvertToPixel and MeasureHeight, so
    /// they must be recomputed before drawing at another.
    /// </summary>
    internal abstract class BarcodeGraphics {
		#region Static Constructors and Methods

		/// <summary>
		/// Runs once before first use. charsetAll gets codes 1 through 127. The StringFormat is a
		/// clone, so the alignment changes made by SetAlignment do not alter the shared
		/// GenericTypographic instance. NoClip lets text reach past its layout rectangle instead of
		/// being cut at its edges. The Far line alignment set here is replaced by SetAlignment
		/// before this class measures or draws any text.
		/// </summary>
		static BarcodeGraphics() {
			charsetAll = GetCharRange("", 128);
            sf = (StringFormat)StringFormat.GenericTypographic.Clone();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Far;
			sf.FormatFlags |= StringFormatFlags.NoClip;
		}

		/// <summary>
		/// Lazily builds one 3 mm Courier New font that every instance shares as its default code
		/// text and caption font. The CodeTextFont and CaptionFont setters fall back to this same
		/// instance when given null.
		/// </summary>
		internal static Font DefaultFont() {
			
			if(defaultfont == null) {
				lock (typeof(BarcodeGraphics)) {
					defaultfont = new Font("Courier New", 3, GraphicsUnit.Millimeter);
				}
			}
			return defaultfont;
		}

		/// <summary>
		/// Digit value found by offset from '0', e.g. '7' gives 7. Other characters give values
		/// outside 0 to 9 and are not checked.
		/// </summary>
		internal static int CharToInt(char c) {
			return c - '0';
		}

		/// <summary>
		/// 取得 1 至 upperlimit 所有字母(含數字符號)，排除exclude
		/// </summary>
		/// <param name="exclude"></param>
		/// <param name="upperlimit"></param>
		/// <returns></returns>
		private static string GetCharRange(string exclude, int upperlimit) {
			// Collects every character from code 1 to upperlimit - 1 that is not in exclude.
			// Code 0 is always left out.
			StringBuilder sb = new StringBuilder(upperlimit);
			char c;

			for(int i = 0x01; i < upperlimit; i++) {
				c = (char)i;
				if(exclude.IndexOf(c) < 0) {
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
		#endregion //Static Constructors and Methods

		#region Static fields & properties

		private static Font defaultfont;

		/// <summary>
		/// Shared by every instance and every text call. SetAlignment mutates it, so the alignment
		/// set for one string stays until the next call sets it again.
		/// </summary>
		static internal StringFormat sf;
        /// <summary>
        /// Ready-made character sets for GetValidCharSet implementations; charsetAll is filled in
        /// the static constructor.
        /// </summary>
        static internal string charsetDigits = "0123456789";
        static internal string charsetUpperCase = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        static internal string charsetLowerCase = "abcdefghijklmnopqrstuvwxyz";
        static internal string charsetAll;

		#endregion //Static fields & properties

		#region Constructor
        /// <summary>
        /// Defaults mirror the DefaultValue attributes on the properties. Bar height 12, module 0.3
        /// and margins 4 are millimeters because _unit starts as Millimeter, and only
        /// ConvertToPixel turns them into pixels. _codeText stays unset until MeasureSize or
        /// SaveAsBitmap assigns it.
        /// </summary>
        internal BarcodeGraphics() {
            //General
            _backcolor = Color.White;
            _forecolor = Color.Black;

            //CodeText
            _codeTextFont = DefaultFont();
            _codeTextVisible = false;
            _codeTextAlignment = TextAlignment.Center;

            //Caption
            _captionText = string.Empty;
            _captionSpace = 0.3f;
            _captionAlignment = TextAlignment.Center;
            _captionType = CaptionType.None;
            _captionFont = DefaultFont();

            //Barcode
            _enableCheckSum = true;
            _codeTextAsSymbol = false;
            _orientation = Orientation.Angle0;
            _imageQuality = ImageQuality.Default;
            _barHeight = 12; //12mm
            _module = 0.3f; //0.3mm

            //Margin
            _topMargin = 4f;
            _leftMargin = 4f;
            _bottomMargin = 4f;
            _rightMargin = 4f;
            _codeTextSpace = 0.3f;

            _unit = GraphicsUnit.Millimeter;
        }
        #endregion //Constructor

        #region Private fields

        private bool _codeTextVisible;
        private bool _enableCheckSum;
        /// <summary>
        /// Margins and spacing are kept in _unit; their pixel versions are the matching InPixel
        /// fields.
        /// </summary>
        private float _topMargin;
        private float _leftMargin;
        private float _bottomMargin;
        private float _rightMargin;
        private float _codeTextSpace;
        private string _captionText;
        private float _captionSpace;
        private TextAlignment _captionAlignment;
        private CaptionType _captionType;
        private Font _captionFont;

        #endregion //Private fields

        #region Internal fields & properties

        /// <summary>
        /// The data being measured or rendered, set by MeasureSize and SaveAsBitmap and shown by
        /// the four-argument DrawBarText.
        /// </summary>
        internal string _codeText;

		//CodeText
		internal Font _codeTextFont;
		internal bool _codeTextAsSymbol;
		internal TextAlignment _codeTextAlignment;
		internal Color _backcolor;
		internal Color _forecolor;
		internal ImageQuality _imageQuality;
		internal Orientation _orientation;
		internal float _barHeight;
		internal float _module;
		internal GraphicsUnit _unit;
        /// <summary>
        /// Whole-pixel versions of the _unit lengths, written by ConvertToPixel for the resolution
        /// of the current Graphics. Horizontal lengths use the x factor and vertical ones the y
        /// factor.
        /// </summary>
        internal int _barHeightInPixel;
        internal int _moduleInPixel;
        internal int _topMarginInPixel;
        internal int _leftMarginInPixel;
        internal int _bottomMarginInPixel;
        internal int _rightMarginInPixel;
        internal int _codeTextSpaceInPixel;

        /// <summary>
        /// Set by MeasureHeight from a measure of "Q" and read by DrawBarText to size the text
        /// line.
        /// </summary>
        internal float _textHeightInPixel;

        /// <summary>
        /// Set by MeasureHeight only when IsCaption is true; GetBarTopInPixel and DrawCaption read
        /// it.
        /// </summary>
        internal float _captionHeightInPixel;
        internal int _captionSpaceInPixel;

        #endregion //Internal fields & properties

        #region Internal properties

        /// <summary>
        /// The base answer is Codabar; subclasses override it to report their own type.
        /// </summary>
        [Category("General")]
        internal virtual BarCodeType BarcodeType {
            get {
                return BarCodeType.Codabar;
            }
        }

        #region Barcode
        /// <summary>
        /// Fills the background in Generate, or clears the bitmap in SaveAsBitmap.
        /// </summary>
        [
            Category("Appearance"),
            DefaultValue(typeof(Color), "White")
        ]
        internal Color BackColor {
            get {
                return _backcolor;
            }
            set {
                _backcolor = value;
            }
        }

        /// <summary>
        /// Brush color for the bars, the code text and the caption.
        /// </summary>
        [
            Category("Appearance"),
            DefaultValue(typeof(Color), "Black")
        ]
        internal Color ForeColor {
            get {
                return _forecolor;
            }
            set {
                _forecolor = value;
            }
        }

        /// <summary>
        /// In _unit; ConvertToPixel rounds it to _barHeightInPixel with the y factor.
        /// </summary>
        [
		    Category("Bar"),
            BarcodeDescription("BarHeight"),
		    DefaultValue(typeof(float), "12")
        ]
		internal virtual float BarHeight {
			get {
				return _barHeight;
			}
			set {
				_barHeight = value;
			}
		}

		/// <summary>
		/// Read by DrawBarText, together with CodeTextAsSymbol, to decide whether check characters
		/// are appended to the shown text.
		/// </summary>
		[
            Category("Bar"),
            BarcodeDescription("EnableCheckSum"),
            DefaultValue(true)
		]
		internal virtual bool EnableCheckSum {
			get  {
				return _enableCheckSum;
			}
			set {
				_enableCheckSum = value;
			}
		}

		[
            Category("Bar"),
            BarcodeDescription("Module"),
            DefaultValue(typeof(float), "0.3")
		]
		internal virtual float Module {
			get  {
				return _module;
			}
			set {
				// Zero or negative values are ignored and the previous module is kept, because
				// every element width is a multiple of the module.
				if(value > 0) {
					_module = value;
				}
			}
		}
        #endregion //Barcode

        #region CodeText
        [
            Category("CodeText"),
            BarcodeDescription("CodeTextFont"),
		    DefaultValue(typeof(Font), "Courier New, 3mm")
        ]
        internal Font CodeTextFont {
			get  {
				return _codeTextFont;
			}
			set  {
				// Null restores the shared default font rather than storing null, so text
				// measurement always has a font to use.
				if(value != null) {
					_codeTextFont = value;
				} else  {
					_codeTextFont = DefaultFont();
				}
			}
		}

        /// <summary>
        /// When false, MeasureHeight reserves no text line, and DrawBarText skips the text but puts
        /// the caption space above a bottom caption.
        /// </summary>
        [
            Category("CodeText"),
            BarcodeDescription("CodeTextVisible"),
		    DefaultValue(false)
        ]
        internal bool CodeTextVisible {
            get {
                return _codeTextVisible;
            }
            set {
                _codeTextVisible = value;
            }
        }

        /// <summary>
        /// Gap in _unit between the bottom of the bars and the code text line.
        /// </summary>
        [
            Category("CodeText"),
            BarcodeDescription("CodeTextSpace"),
            DefaultValue(typeof(float), "0.3")
        ]
        internal float CodeTextSpace {
			get  {
				return _codeTextSpace;
			}
			set  {
				_codeTextSpace = value;
			}
		}

		[
            Category("CodeText"),
            BarcodeDescription("CodeTextAlignment"),
		    DefaultValue(typeof(TextAlignment), "Center")
        ]
        internal virtual TextAlignment CodeTextAlignment {
			get {
				return _codeTextAlignment;
			}
			set {
				_codeTextAlignment = value;
			}
		}

        /// <summary>
        /// Together with EnableCheckSum and a non-null check string, makes DrawBarText append the
        /// check characters to the shown text.
        /// </summary>
        [
            Category("CodeText"),
            BarcodeDescription("CodeTextAsSymbol"),
            DefaultValue(false)
		]
		internal virtual bool CodeTextAsSymbol {
			get  {
				return _codeTextAsSymbol;
			}
			set {
				_codeTextAsSymbol = value;
			}
		}

        #endregion //CodeText

        #region Caption

        /// <summary>
        /// A caption is drawn only when this text is non-empty and CaptionType is not None; see
        /// IsCaption.
        /// </summary>
        [
            Category("Caption"),
            BarcodeDescription("CaptionText")
        ]
        internal string CaptionText {
            get {
                return _captionText;
            }
            set {
                _captionText = value;
            }
        }

        /// <summary>
        /// Gap in _unit between a top caption and the bars. It is also put above a bottom caption
        /// when the code text is hidden.
        /// </summary>
        [
            Category("Caption"),
            BarcodeDescription("CaptionSpace"),
		    DefaultValue(typeof(float), "0.3")
        ]
        internal float CaptionSpace {
            get {
                return _captionSpace;
            }
            set {
                _captionSpace = value;
            }
        }

        [
            Category("Caption"),
            BarcodeDescription("CaptionAlignment"),
		    DefaultValue(typeof(TextAlignment), "Center")
        ]
        internal TextAlignment CaptionAlignment {
            get {
                return _captionAlignment;
            }
            set {
                _captionAlignment = value;
            }
        }

        [
            Category("Caption"),
            BarcodeDescription("CaptionFont"),
		    DefaultValue(typeof(Font), "Courier New, 3mm")
        ]
        internal Font CaptionFont {
            get {
                return _captionFont;
            }
            set {
                // Null falls back to the shared default font, the same as CodeTextFont.
                if(value != null) {
                    _captionFont = value;
                } else {
                    _captionFont = DefaultFont();
                }
            }
        }

        [
            Category("Caption"),
            BarcodeDescription("CaptionType"),
		    DefaultValue(typeof(CaptionType), "None")
        ]
        internal CaptionType CaptionType {
            get {
                return _captionType;
            }
            set {
                _captionType = value;
            }
        }
        #endregion //Caption

        #region Margin
        /// <summary>
        /// Margins are in _unit. Left and right are converted with the x factor, and top and bottom
        /// with the y factor.
        /// </summary>
        [
            Category("Margin"),
            BarcodeDescription("TopMargin"),
            DefaultValue(typeof(float), "4")
        ]
        internal float TopMargin {
            get {
                return _topMargin;
            }
            set {
                _topMargin = value;
            }
        }

        [
            Category("Margin"),
            BarcodeDescription("LeftMargin"),
            DefaultValue(typeof(float), "4")
        ]
        internal float LeftMargin {
            get {
                return _leftMargin;
            }
            set {
                _leftMargin = value;
            }
        }

        [
            Category("Margin"),
            BarcodeDescription("BottomMargin"),
            DefaultValue(typeof(float), "4")
        ]
        internal float BottomMargin {
            get {
                return _bottomMargin;
            }
            set {
                _bottomMargin = value;
            }
        }

        [
            Category("Margin"),
            BarcodeDescription("RightMargin"),
            DefaultValue(typeof(float), "4")
        ]
        internal float RightMargin {
            get {
                return _rightMargin;
            }
            set {
                _rightMargin = value;
            }
        }

        #endregion //Margin


		#region General
		/// <summary>
		/// SetTransform applies this to the finished image; for 90 and 270 degrees SaveAsBitmap
		/// swaps the bitmap's width and height.
		/// </summary>
		[
		Category("General"),
        BarcodeDescription("Orientation"),
		DefaultValue(typeof(Orientation), "Angle0"),
		]
		internal Orientation Orientation {
			get {
				return _orientation;
			}
			set {
				_orientation = value;
			}
		}

		/// <summary>
		/// The unit in which bar height, module, margins and spaces are read. Changing it does not
		/// rescale the stored numbers.
		/// </summary>
		[
		Category("General"),
        BarcodeDescription("Unit"),
		DefaultValue(typeof(GraphicsUnit), "Millimeter"),
		]
		internal GraphicsUnit Unit {
			get  {
				return _unit;
			}
			set  {
				_unit = value;
			}
		}

		/// <summary>
		/// AntiAlias turns on smoothing and antialiased text inside Generate. Any other value
		/// leaves the Graphics settings as they are.
		/// </summary>
		[
		Category("General"),
        BarcodeDescription("ImageQuality"),
		DefaultValue(typeof(ImageQuality), "Default")
		]
		internal ImageQuality ImageQuality {
			get {
				return _imageQuality;
			}
			set {
				_imageQuality = value;
			}
		}

		#endregion //General
		#endregion //Internal properties

		#region Internal abstract methods

		/// <summary>
		/// Each subclass converts its own extra lengths with the factors from _unit to pixels.
		/// ConvertToPixel calls this before it sets the base pixel fields, so an override sees
		/// their values from the previous conversion, not the new ones.
		/// </summary>
		internal abstract void ConvertUnits(float xfactor, float yfactor, 
                                            float DpiX, float DpiY);
		/// <summary>
		/// GetValidCharSet gives the characters IsValidCharSet accepts. DrawBarcode draws at the
		/// transformed origin with the full pixel width. MeasureWidth's result becomes
		/// barSize.Width. Reset runs at the start of MeasureSize and SaveAsBitmap and at the end of
		/// MeasureSize.
		/// </summary>
		internal abstract string GetValidCharSet();
		internal abstract void DrawBarcode(Graphics g, float barWidth);
		internal abstract float MeasureWidth(bool processData);
		internal abstract void InitializeData();
		internal abstract void Reset();
        #endregion //Internal abstract methods

		#region Internal methods
        /// <summary>
        /// Draws elements that alternate bar, space, bar, ..., starting with a bar, each bar
        /// _barHeightInPixel tall from y, and returns their total width in pixels. In elements
        /// 'w' is a wide element of wide pixels, 'n' a narrow one of one module, and a digit that
        /// many modules: "wn2" at a 2 px module and wide 5 is a 5 px bar, a 2 px space and a 4 px
        /// bar. With g null nothing is drawn, so the same call measures.
        /// </summary>
        internal int DrawElements(Graphics g, Brush brush, string elements, int x, int y, int wide) {
            int start = x;
            for(int i = 0; i < elements.Length; i++) {
                char c = elements[i];
                // 'w' takes wide as given, already in pixels. 'n' is one module, and a digit c
                // gives c - '0' modules; any other character is also read as c - '0' modules.
                int width = (c == 'w') ? wide : ((c == 'n') ? 1 : c - '0') * _moduleInPixel;
                // Even positions are bars and odd ones spaces. A space only advances x, and the
                // background shows through it.
                if(g != null && (i % 2) == 0) {
                    g.FillRectangle(brush, x, y, width, _barHeightInPixel);
                }
                x += width;
            }
            // Returns the advance, so callers can chain runs by adding the result to x.
            return x - start;
        }

        /// <summary>
        /// MeasureWidth of a renderer whose drawSymbol draws its bars from (x, y), or with a null
        /// Graphics only measures them, and returns their width: the margins plus that width.
        /// </summary>
        internal float MeasureSymbolWidth(bool processData, Func<Graphics, Brush, int, int, int> drawSymbol) {
            if(processData) {
                InitializeData();
            }
            // Calls drawSymbol with a null Graphics and brush at (0, 0) only for its returned
            // width, then adds both pixel margins. For example, a 300 px symbol with 94 px margins
            // gives 488.
            return _leftMarginInPixel + drawSymbol(null, null, 0, 0) + _rightMarginInPixel;
        }

        /// <summary>
        /// DrawBarcode of such a renderer: its bars below the top caption, then the code text, with
        /// checkText (or null) as the check characters to show.
        /// </summary>
        internal void DrawSymbolBarcode(Graphics g, float barWidth, Func<Graphics, Brush, int, int, int> drawSymbol, string checkText) {
            // The bars start below the top margin and, when there is a top caption, also below the
            // caption and its space.
            int top = GetBarTopInPixel();
            using(SolidBrush brush = new SolidBrush(_forecolor)) {
                drawSymbol(g, brush, _leftMarginInPixel, top);
            }
            // barWidth is the full pixel width from Generate; DrawBarText removes the margins from
            // it.
            DrawBarText(g, top, barWidth, checkText);
        }

        /// <summary>
        /// The modulo 10 check digit with weights 3, 1, 3, ... from the rightmost digit, as EAN, UPC
        /// and the 2 of 5 codes use it: "1234567" gives 7*3 + 6 + 5*3 + 4 + 3*3 + 2 + 1*3 = 60, so 0.
        /// </summary>
        internal static char GetMod10CheckDigit(string digits) {
            int sum = 0;
            for(int i = 0; i < digits.Length; i++) {
                // Weights alternate from the right end starting at 3, so the result does not
                // depend on whether the digit count is odd or even. Non-digits are not rejected.
                sum += CharToInt(digits[digits.Length - 1 - i]) * ((i % 2 == 0) ? 3 : 1);
            }
            // The outer % 10 maps a sum ending in 0 to check digit 0 rather than 10.
            return (char)('0' + (10 - sum % 10) % 10);
        }

        /// <summary>
        /// The wide element in whole pixels for a wide to narrow ratio, e.g. 2.5 at a 7 px module
        /// is 17.5, rounded to even 18 px.
        /// </summary>
        internal int WideInPixel(float ratio) {
            return (int)Math.Round(_moduleInPixel * ratio);
        }

        /// <summary>
        /// Adds the top margin and, for any caption type other than Bottom, the measured caption
        /// height and caption space, e.g. 94 + 40 + 7 = 141 px. It relies on the
        /// _captionHeightInPixel that MeasureHeight stored. Virtual so subclasses can place the
        /// bars differently.
        /// </summary>
        internal virtual int GetBarTopInPixel() {
            int barTop = this._topMarginInPixel;
            if(this.IsCaption() && (this.CaptionType != CaptionType.Bottom)) {
                barTop += (int)this._captionHeightInPixel + this._captionSpaceInPixel;
            }
            return barTop;
        }

        /// <summary>
        /// Measures in pixels on a temporary Graphics from Helper.CreateGraphics, for callers that
        /// have none, and disposes that Graphics before returning.
        /// </summary>
        internal SizeF MeasureCodeText(string data) {
			using(Graphics g = Helper.CreateGraphics()) {
				g.PageScale = 1;
				g.PageUnit = GraphicsUnit.Pixel;
				return MeasureCodeText(g, data);
			}
		}

        internal SizeF MeasureCodeText(Graphics g, string data) {
            SetAlignment(_codeTextAlignment);

            // The result is in g's page units, so it is pixels only because callers set the
            // Graphics to pixels. Size.Ceiling rounds each dimension up to a whole number.
            return Size.Ceiling(g.MeasureString(data,
                                                         _codeTextFont,
                                                         PointF.Empty,
                                                         sf));
        }

		internal SizeF MeasureCaption() {
            using(Graphics g = Helper.CreateGraphics()) {
				g.PageScale = 1;
				g.PageUnit = GraphicsUnit.Pixel;
				return MeasureCaption(g);
			}
        }

		/// <summary>
		/// Measures the caption text with the caption font and alignment as one block.
		/// </summary>
		internal SizeF MeasureCaption(Graphics g) {
            SetAlignment(_captionAlignment);

            return Size.Ceiling(g.MeasureString(_captionText,
                                                          _captionFont,
                                                          PointF.Empty,
                                                          sf));
        }

		/// <summary>
		/// barWidth is used as the caption box width. DrawBarText passes the width with the
		/// margins already removed. The top caption is drawn at the top margin, and the bottom
		/// caption at barBottom.
		/// </summary>
		internal void DrawCaption(Graphics g,
                                  float barBottom,
                                  float barWidth) {
            // Nothing is drawn unless IsCaption is true. TopAndBottom draws the same text twice:
            // once at the top margin and once at barBottom, in rectangles of the same size.
            if(IsCaption()) {
                SetAlignment(_captionAlignment);
                using(SolidBrush brush = new SolidBrush(_forecolor)) {
                    RectangleF rect = new RectangleF(_leftMarginInPixel,
                                                     _topMarginInPixel,
                                                     barWidth,
                                                     _captionHeightInPixel);
                    if((_captionType == CaptionType.Top) ||
                       (_captionType == CaptionType.TopAndBottom)) {
                        g.DrawString(_captionText,
                                        _captionFont,
                                        brush, rect, sf);
                    }

                    if((_captionType == CaptionType.Bottom) ||
                       (_captionType == CaptionType.TopAndBottom)) {
                        // Only Y changes, so the bottom caption keeps the top caption's left edge,
                        // width and height.
                        rect.Y = barBottom;
                        g.DrawString(_captionText,
                                        _captionFont,
                                        brush, rect, sf);
                    }
                }
            }
        }

		/// <summary>
		/// Draws the text vertically centered in bound, with horizontal placement from
		/// _codeTextAlignment. NoClip lets it spill past bound instead of being cut.
		/// </summary>
		internal void DrawCodeText(Graphics g, string text, RectangleF bound) {
			SetAlignment(_codeTextAlignment);

			using(SolidBrush fb = new SolidBrush(_forecolor)) {
                g.DrawString(text,
                                _codeTextFont,
                                fb, bound, sf);
			}
		}

        /// <summary>
        /// Shows _codeText, the data passed to MeasureSize or SaveAsBitmap.
        /// </summary>
        internal void DrawBarText(Graphics g,
                                  float barTop,
                                  float barWidth,
                                  string checkDigit) {
            DrawBarText(g,
                        barTop,
                        barWidth,
                        _codeText,
                        checkDigit);
        }

        internal void DrawBarText(Graphics g,
                                  float barTop,
                                  float barWidth,
                                  string codeText,
                                  string checkDigit) {
            // Both margins are taken from barWidth so that text and captions are aligned within
            // the bar area, not across the whole image.
            float codeWidth = barWidth - _leftMarginInPixel - _rightMarginInPixel;
            // barBottom starts at the bottom edge of the bars and grows by what is drawn below
            // them. It ends where a bottom caption starts.
            float barBottom = barTop + this.TallBarHeightInPixel();
            if(_codeTextVisible) {
                // When all three conditions hold, e.g. data "1234567" with check "0", the text
                // "12345670" is shown; otherwise only the data is shown.
                if(this.CodeTextAsSymbol && this.EnableCheckSum && checkDigit != null) {
                    codeText += checkDigit;
                }
                RectangleF rect = RectangleF.Empty;
                rect.X = _leftMarginInPixel;
                // The text line sits one code text space below the tallest bar, with the height
                // MeasureHeight stored.
                rect.Y = barTop + this.TallBarHeightInPixel() + _codeTextSpaceInPixel;
                rect.Height = this._textHeightInPixel;
                rect.Width = codeWidth;
                this.DrawCodeText(g, codeText, rect);

                barBottom += _codeTextSpaceInPixel + this._textHeightInPixel;
            }
            else {
                // Without a text line, the caption space separates the bottom caption from the
                // bars.
                barBottom += _captionSpaceInPixel;
            }
            this.DrawCaption(g, barBottom, codeWidth);
        }

		/// <summary>
		/// Maps TextAlignment onto the shared sf: Left becomes Near, Center stays Center, and any
		/// other value becomes Far, always with vertical centering. Because sf is static, the
		/// setting applies to whatever text call comes next.
		/// </summary>
		internal static void SetAlignment(TextAlignment alignment) {
			if(alignment == TextAlignment.Left) {
				sf.LineAlignment = StringAlignment.Center;

				sf.Alignment = StringAlignment.Near;	
			}
			else if(alignment == TextAlignment.Center) {
				sf.LineAlignment = StringAlignment.Center;

				sf.Alignment = StringAlignment.Center;
			}
			else {
				sf.LineAlignment = StringAlignment.Center;

				sf.Alignment = StringAlignment.Far;
			}
		}

		/// <summary>
		/// Moves the origin to (x, y). For the rotated cases it then turns clockwise and shifts
		/// back by barSize, so the rotated image still lies right and below (x, y). barSize is the
		/// unrotated size. For Angle90, drawing at y from 0 to H lands at x from -H to 0, and the
		/// -H shift brings it to 0 to H. Any value not listed is treated as Angle0.
		/// </summary>
		internal static void SetTransform(Graphics g, float x, float y, SizeF barSize, Orientation orientation) {
			if(orientation == Orientation.Angle0) {
				g.TranslateTransform(x, y);
			}
			else if(orientation == Orientation.Angle90) {
				g.TranslateTransform(x, y);
				g.RotateTransform(90);
				g.TranslateTransform(0, -barSize.Height);
			}
			else if(orientation == Orientation.Angle180) {
				g.TranslateTransform(x, y);
				g.RotateTransform(180);
				g.TranslateTransform(-barSize.Width, -barSize.Height);
			}
			else if(orientation == Orientation.Angle270) {
				g.TranslateTransform(x, y);
				g.RotateTransform(270);
				// After a 270 degree turn, x from 0 to W would land at y from -W to 0; shifting x
				// by -W brings it to 0 to W.
				g.TranslateTransform(-barSize.Width, 0);
			}
			else {
				g.TranslateTransform(x, y);
			}
         }

		/// <summary>
		/// Angle in degrees for an orientation. Any value other than Angle0, Angle90 or Angle180
		/// gives 270.
		/// </summary>
		internal static int RotateAngle(Orientation orientation) {
			if(orientation == Orientation.Angle0) {
				return 0;
			}
			else if(orientation == Orientation.Angle90) {
				return 90;
			}
			else if(orientation == Orientation.Angle180) {
				return 180;
			}
			else {  //Angle270
				return 270;
			}
		}

        /// <summary>
        /// 取得 src 及 des 兩種單位所須的轉換係數
        /// </summary>
        /// <param name="srcUnit">source unit</param>
        /// <param name="desUnit">destination unit</param>
        /// <param name="xDpi">x 解析度</param>
        /// <param name="yDpi"> y 解析度</param>
        /// <param name="xfactor">x 轉換係數</param>
        /// <param name="yfactor">y 轉換係數</param>
        internal static void ConvertFactor(GraphicsUnit srcUnit,
                                           GraphicsUnit desUnit,
                                           float xDpi, float yDpi,
                                           out float xfactor,
                                           out float yfactor) {
            // Both factors start at 1, so a pair the table does not list, such as a World source,
            // leaves lengths unchanged.
            xfactor = 1;
            yfactor = 1;
            // The fixed factors follow from the inch rows of the table: an inch is 75 Display, 300
            // Document, 72 Point or 25.4 mm. So Point to Millimeter is 25.4 / 72 = 0.35277778, and
            // Millimeter to Document is 300 / 25.4 = 11.811024. Only conversions to or from Pixel
            // use the dpi arguments.
            switch(srcUnit) {
                case GraphicsUnit.Pixel:
                    if(desUnit == GraphicsUnit.Pixel) {
                        xfactor = 1;
                        yfactor = 1;
                    }
                    else if(desUnit == GraphicsUnit.Display) {
                        // From Pixel the factor divides by dpi: 600 px at 600 dpi is 1 inch, or
                        // 600 * 25.4 / 600 = 25.4 mm.
                        xfactor = 75f / xDpi;
                        yfactor = 75f / yDpi;
                    }
                    else if(desUnit == GraphicsUnit.Inch) {
                        xfactor = 1 / xDpi;
                        yfactor = 1 / yDpi;
                    }
                    else if(desUnit == GraphicsUnit.Document) {
                        xfactor = 300f / xDpi;
                        yfactor = 300f / yDpi;
                    }
                    else if(desUnit == GraphicsUnit.Millimeter) {
                        xfactor = 25.4f / xDpi;
                        yfactor = 25.4f / yDpi;
                    }
                    else if(desUnit == GraphicsUnit.Point) {
                        xfactor = 72f / xDpi;
                        yfactor = 72f / yDpi;
                    }
                    break;
                case GraphicsUnit.Point:
                    if(desUnit == GraphicsUnit.Pixel) {
                        xfactor = xDpi / 72f;
                        yfactor = yDpi / 72f;
                    }
                    else if(desUnit == GraphicsUnit.Display) {
                        xfactor = 1.0416666f;
                        yfactor = 1.0416666f;
                    }
                    else if(desUnit == GraphicsUnit.Inch) {
                        xfactor = 0.013888889f;
                        yfactor = 0.013888889f;
                    }
                    else if(desUnit == GraphicsUnit.Document) {
                        xfactor = 4.1666665f;
                        yfactor = 4.1666665f;
                    }
                    else if(desUnit == GraphicsUnit.Millimeter) {
                        xfactor = 0.35277778f;
                        yfactor = 0.35277778f;
                    }
                    else if(desUnit == GraphicsUnit.Point) {
                        xfactor = 1;
                        yfactor = 1;
                    }
                    break;
                case GraphicsUnit.Inch:
                    if(desUnit == GraphicsUnit.Pixel) {
                        xfactor = xDpi;
                        yfactor = yDpi;
                    }
                    else if(desUnit == GraphicsUnit.Display) {
                        xfactor = 75;
                        yfactor = 75;
                    }
                    else if(desUnit == GraphicsUnit.Inch) {
                        xfactor = 1;
                        yfactor = 1;
                    }
                    else if(desUnit == GraphicsUnit.Document) {
                        xfactor = 300;
                        yfactor = 300;
                    }
                    else if(desUnit == GraphicsUnit.Millimeter) {
                        xfactor = 25.4f;
                        yfactor = 25.4f;
                    }
                    else if(desUnit == GraphicsUnit.Point) {
                        xfactor = 72;
                        yfactor = 72;
                    }
                    break;
                case GraphicsUnit.Document:
                    if(desUnit == GraphicsUnit.Pixel) {
                        xfactor = xDpi / 300f; 
                        yfactor = yDpi / 300f;
                    }
                    else if(desUnit == GraphicsUnit.Display) {
                        xfactor = 0.25f;
                        yfactor = 0.25f;
                    }
                    else if(desUnit == GraphicsUnit.Inch) {
                        xfactor = 0.0033333334f;
                        yfactor = 0.0033333334f;
                    }
                    else if(desUnit == GraphicsUnit.Document) {
                        xfactor = 1;
                        yfactor = 1;
                    }
                    else if(desUnit == GraphicsUnit.Millimeter) {
                        xfactor = 0.08466666f;
                        yfactor = 0.08466666f;
                    }
                    else if(desUnit == GraphicsUnit.Point) {
                        xfactor = 0.24f;
                        yfactor = 0.24f;
                    }
                    break;
                case GraphicsUnit.Millimeter:
                    if(desUnit == GraphicsUnit.Pixel) {
                        // At 600 dpi this is 600 / 25.4 = 23.62 px per millimeter, the factor
                        // ConvertToPixel uses with the default unit.
                        xfactor = xDpi / 25.4f;
                        yfactor = yDpi / 25.4f;
                    }
                    else if(desUnit == GraphicsUnit.Display) {
                        xfactor = 2.952756f;
                        yfactor = 2.952756f;
                    }
                    else if(desUnit == GraphicsUnit.Inch) {
                        xfactor = 0.03937008f;
                        yfactor = 0.03937008f;
                    }
                    else if(desUnit == GraphicsUnit.Document) {
                        xfactor = 11.811024f;
                        yfactor = 11.811024f;
                    }
                    else if(desUnit == GraphicsUnit.Millimeter) {
                        xfactor = 1; 
                        yfactor = 1;
                    }
                    else if(desUnit == GraphicsUnit.Point) {
                        xfactor = 2.8346457f;
                        yfactor = 2.8346457f;
                    }
                    break;
                case GraphicsUnit.Display:
                    if(desUnit == GraphicsUnit.Pixel) {
                        xfactor = xDpi / 75f; 
                        yfactor = yDpi / 75f;
                    }
                    else if(desUnit == GraphicsUnit.Display) {
                        xfactor = 1;
                        yfactor = 1;
                    }
                    else if(desUnit == GraphicsUnit.Inch) {
                        xfactor = 0.013333334f;
                        yfactor = 0.013333334f;
                    }
                    else if(desUnit == GraphicsUnit.Document) {
                        xfactor = 4;
                        yfactor = 4;
                    }
                    else if(desUnit == GraphicsUnit.Millimeter) {
                        xfactor = 0.33866665f;
                        yfactor = 0.33866665f;
                    }
                    else if(desUnit == GraphicsUnit.Point) {
                        xfactor = 0.96f;
                        yfactor = 0.96f;
                    }
                    break;
                default:
                    xfactor = 1;
                    yfactor = 1;
                    break;
            }
        }

        /// <summary>
        /// Sets every base pixel field from the _unit lengths at the given resolution. At 600 dpi
        /// in millimeters, module 0.3 * 23.62 = 7.09 rounds to 7 px, margins 4 * 23.62 = 94.49
        /// round to 94 px, and bar height 12 * 23.62 = 283.46 rounds to 283 px.
        /// </summary>
        private void ConvertToPixel(float xDpi, float yDpi) {
            float xfactor = 1;
            float yfactor = 1;

            ConvertFactor(_unit,
                         GraphicsUnit.Pixel,
                         xDpi, yDpi,
                         out xfactor,
                         out yfactor);

            this.ConvertUnits(xfactor, yfactor, xDpi, yDpi);

            _leftMarginInPixel = (int)Math.Round(xfactor * _leftMargin, 0, MidpointRounding.ToEven);
            _rightMarginInPixel = (int)Math.Round(xfactor * _rightMargin, 0, MidpointRounding.ToEven);
            _moduleInPixel = (int)Math.Round(xfactor * _module, 0, MidpointRounding.ToEven);
            // The module never drops below one pixel, because DrawElements sizes every element as
            // a multiple of it. At 30 dpi, 0.3 mm rounds to 0 and is raised to 1.
            if(_moduleInPixel < 1) {
                _moduleInPixel = 1;
            }
            // Math.Round with no mode also rounds halves to even, so vertical lengths round the
            // same way as horizontal ones.
            _topMarginInPixel = (int)Math.Round(yfactor * _topMargin, 0);
            _bottomMarginInPixel = (int)Math.Round(yfactor * _bottomMargin, 0);
            _barHeightInPixel = (int)Math.Round(yfactor * _barHeight, 0);
            _codeTextSpaceInPixel = (int)Math.Round(yfactor * _codeTextSpace, 0);
            _captionSpaceInPixel = (int)Math.Round(yfactor * _captionSpace, 0);
        }

        /// <summary>
        /// 將 length 自 Pixel 轉換為 des 單位
        /// </summary>
        /// <param name="length"></param>
        /// <param name="desUnit"></param>
        /// <returns></returns>
        internal float ConvertFromPixel(float length, GraphicsUnit desUnit, float Dpi) {
            // Uses the x factor with the single dpi given, so callers pass DpiX for widths and
            // DpiY for heights, as MeasureSize does.
            float xfactor = 1;
            float yfactor = 1;

            ConvertFactor(GraphicsUnit.Pixel,
                         desUnit,
                         Dpi, Dpi,
                         out xfactor,
                         out yfactor);

            return length * xfactor;
        }

        /// <summary>
        /// 轉換 x 座標為 des 單位的數值
        /// </summary>
        /// <param name="xlength">x 座標位置</param>
        /// <param name="srcUnit">source 單位</param>
        /// <param name="desUnit">destination 單位</param>
        /// <param name="xDpi">x 解析度</param>
        /// <returns></returns>
        internal float ConvertX(float xlength,
                                GraphicsUnit srcUnit,
                                GraphicsUnit desUnit,
                                float xDpi) {
            // Only the x factor is read; passing xDpi twice just fills the y slot.
            float xfactor = 1;
            float yfactor = 1;

            ConvertFactor(srcUnit,
                         desUnit,
                         xDpi, xDpi,
                         out xfactor,
                         out yfactor);

            return xlength * xfactor;
        }

        /// <summary>
        ///  轉換 y 座標為 des 單位的數值
        /// </summary>
        /// <param name="ylength">y 座標位置</param>
        /// <param name="srcUnit">source 單位</param>
        /// <param name="desUnit">destination 單位</param>
        /// <param name="yDpi">y 解析度</param>
        /// <returns></returns>
        internal float ConvertY(float ylength,
                                GraphicsUnit srcUnit,
                                GraphicsUnit desUnit,
                                float yDpi) {
            // Only the y factor is read, with yDpi given for both axes.
            float xfactor = 1;
            float yfactor = 1;

            ConvertFactor(srcUnit,
                        desUnit,
                         yDpi, yDpi,
                         out xfactor,
                         out yfactor);

            return ylength * yfactor;
        }

        /// <summary>
        /// A font's GetHeight already follows g's page unit. With convert true, that height
        /// is treated as being in _unit and is scaled to pixels.
        /// </summary>
        internal float GetTextHeight(Graphics g, bool convert) {
            float height = _codeTextFont.GetHeight(g);
            if(convert) {
                height = ConvertY(height, _unit, GraphicsUnit.Pixel, g.DpiY);
            }
            return height;
        }

        /// <summary>
        /// The validity test MeasureSize and SaveAsBitmap run before any conversion or drawing. The
        /// base only checks characters.
        /// </summary>
        internal virtual bool IsValidData(string data) {
            return IsValidCharSet(data);
        }

		/// <summary>
		/// 檢查資料是否合法
		/// </summary>
		/// <param name="data">要檢查的資料</param>
		/// <returns></returns>
		internal virtual bool IsValidCharSet(string data) {
            // Null or empty data is invalid, so MeasureSize returns an empty size for it and
            // SaveAsBitmap returns null.
            if(data != null && data.Length > 0) {
                string charset = GetValidCharSet();
                int length = data.Length;
                for(int i = 0; i < length; i++) {
                    // Each character must occur in the subclass's set, and the first one that does
                    // not ends the check with false. GetValidCharSet is called once per check.
                    if(charset.IndexOf(data[i]) < 0) {
                        return false;
                    }
                }
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// A caption counts only with a type other than None and non-empty text. Height
        /// measurement, bar placement and caption drawing all test this same condition.
        /// </summary>
        internal bool IsCaption() {
            return (_captionType != CaptionType.None) &&
                   (_captionText != null && _captionText.Length > 0);
        }

        /// <summary>
        /// The height below which the text line and bottom caption are placed; the base returns the
        /// plain bar height.
        /// </summary>
        internal virtual float TallBarHeightInPixel() {
            return this._barHeightInPixel;
        }
        /// <summary>
        /// Adds up the vertical layout in pixels and stores the text and caption heights that
        /// DrawBarText, DrawCaption and GetBarTopInPixel read later. For example, margins 94 + 94,
        /// bars 283, visible text of space 7 and height 40, and a Top caption of 40 plus space 7
        /// give 188 + 283 + 47 + 47 = 565.
        /// </summary>
        internal virtual float MeasureHeight(Graphics g) {
            float height = _topMarginInPixel + _bottomMarginInPixel + this.TallBarHeightInPixel();
            // The sample "Q" keeps the text height independent of the data. It is stored even when
            // the text is hidden.
            SizeF size = MeasureCodeText(g, "Q");
            _textHeightInPixel = size.Height;
            if(this._codeTextVisible) {
                height += _codeTextSpaceInPixel + _textHeightInPixel;
            }

            if(this.IsCaption()) {
                size = this.MeasureCaption(g);
                this._captionHeightInPixel = size.Height;
                if(this._captionType == CaptionType.Top) {
                    height += _captionHeightInPixel + _captionSpaceInPixel;
                }
                else if(this._captionType == CaptionType.Bottom) {
                    height += _captionHeightInPixel;
                }
                else if(this._captionType == CaptionType.TopAndBottom) {
                    // TopAndBottom adds two caption heights but one caption space, the one above
                    // the bars.
                    height += 2 * _captionHeightInPixel + _captionSpaceInPixel;
                }
            }
            return height;
        }

		internal SizeF MeasureSize(string data,
                                   Graphics MeasurementGraphics,
                                   GraphicsUnit sizeUnit) {
			// Reset runs both before and after the measure, and _codeText is assigned before
			// validation here.
			Reset();

            this._codeText = data;

            float width = 0;
            float height = 0;

            // Invalid data skips all measuring, so the size stays 0 by 0.
            if(IsValidData(_codeText)) {
				// 轉換單位為 Pixel
				// 還原為設定的單位
				ConvertToPixel(MeasurementGraphics.DpiX, MeasurementGraphics.DpiY);

				// processData true lets the subclass prepare the data while measuring, which a
				// plain measure needs because InitializeData is not called on this path.
				width = MeasureWidth(true);
				height = MeasureHeight(MeasurementGraphics);

				// Width converts with DpiX and height with DpiY; 488 px at 600 dpi in millimeters
				// is 488 * 25.4 / 600 = 20.66 mm.
				width = ConvertFromPixel(width, sizeUnit, MeasurementGraphics.DpiX);
				height = ConvertFromPixel(height, sizeUnit, MeasurementGraphics.DpiY);
			}

			Reset();
            return new SizeF(width, height);
		}

		/// <summary>
		/// Fills barSize with the unrotated pixel size of the whole image. InitializeData prepares
		/// the data before anything is measured. ConvertToPixel comes before both measures because
		/// they read the pixel fields. MeasureWidth gets false because the data is already
		/// prepared.
		/// </summary>
		private void PreRender(Graphics g, out SizeF barSize) {
            barSize = SizeF.Empty;

            // Initialize data
            InitializeData();

            // 轉換單位為 Pixel
            ConvertToPixel(g.DpiX, g.DpiY);

            // Measure Size
            barSize.Width = MeasureWidth(false);
            barSize.Height = MeasureHeight(g);
        }


        /// <summary>
        /// Drawing happens inside a graphics container, so the quality, unit and transform changes
        /// are undone in finally even if DrawBarcode throws. orginUnit is not read here. The
        /// caller must already have run PreRender so that the pixel fields are current.
        /// </summary>
        private void Generate(Graphics g,
                                 float orginX,
                                 float orginY,
                                 SizeF barSize,
                                 GraphicsUnit orginUnit,
                                 bool fillbackground) {

            GraphicsContainer container = g.BeginContainer();

			try {
				if(_imageQuality == ImageQuality.AntiAlias) {
					g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
					g.SmoothingMode = SmoothingMode.AntiAlias;
					g.PixelOffsetMode = PixelOffsetMode.HighQuality;
				}

                // From here on, coordinates are device pixels to match the InPixel fields;
                // EndContainer restores the caller's page unit.
                g.PageScale = 1;
                g.PageUnit = GraphicsUnit.Pixel;

                // barSize is the unrotated size, which SetTransform uses to shift the rotated
                // image back into place.
                SetTransform(g, orginX, orginY, barSize, _orientation);

                if(fillbackground) {
                    using(SolidBrush bb = new SolidBrush(_backcolor)) {
                        // The fill happens in the transformed space, so it covers the rotated
                        // image area.
                        g.FillRectangle(bb, 0, 0, barSize.Width, barSize.Height);
                    }
                }

                // The full width including margins is passed on, and the subclass draws relative
                // to the transformed origin.
                this.DrawBarcode(g, barSize.Width);
            }
            finally {
                g.EndContainer(container);
            }
        }

        /// <summary>
        /// Renders data to a new bitmap at the given resolution, or returns null when data is
        /// invalid. A resolution of zero or less becomes 600 dpi. The returned bitmap is not
        /// disposed here.
        /// </summary>
        internal Bitmap SaveAsBitmap(string data, float horizontialResolution, float verticalResolution) {
            Bitmap bmp = null;

            Reset();

            if(IsValidData(data)) {
                // _codeText is set only after validation passes.
                _codeText = data;

                if(verticalResolution <= 0) {
                    verticalResolution = 600f;
                }
                if(horizontialResolution <= 0) {
                    horizontialResolution = 600f;
                }

                SizeF barSize = SizeF.Empty;
                
				//產生 bmp
				bmp = new Bitmap(1, 1);

                bmp.SetResolution(horizontialResolution, verticalResolution);

				Graphics g = Graphics.FromImage(bmp);
                
                g.PageScale = 1;
				g.PageUnit = GraphicsUnit.Pixel;

                // PreRender reads DpiX and DpiY from this throwaway 1x1 bitmap, so
                // SetResolution must come before it or the pixel sizes would follow the default
                // bitmap resolution.
                PreRender(g, out barSize);

                // 釋放現有的 Bitmap
                g.Dispose();
                bmp.Dispose();

                // barSize is unrotated, so 90 and 270 swap width and height. The (int) casts
                // truncate, e.g. 565.6 becomes 565.
                if((_orientation == Orientation.Angle0) ||
                   (_orientation == Orientation.Angle180)) {
                    bmp = new Bitmap((int)barSize.Width, (int)barSize.Height);
                }
                else {
                    bmp = new Bitmap((int)barSize.Height, (int)barSize.Width);
                }

                // The final bitmap carries the same resolution its pixel sizes were computed for.
                bmp.SetResolution(horizontialResolution, verticalResolution);

                g = Graphics.FromImage(bmp);

				g.PageScale = 1;
				g.PageUnit = GraphicsUnit.Pixel;

                // The bitmap is cleared to the back color here, so Generate is called with
                // fillbackground false to avoid painting the background twice.
                g.Clear(_backcolor);
                // Drawing from origin 0, 0 with the orientation transform places the rotated image
                // within the bitmap's bounds.
                Generate(g, 0, 0, barSize, GraphicsUnit.Pixel, false);
				
                // Only the Graphics is released; the bitmap goes back to the caller.
                g.Dispose();
            }
			return bmp;
		}
		#endregion //Internal methods
	}
}
