using System;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.ComponentModel;

namespace DataReports.Barcodes {
    internal abstract class BarcodeGraphics {
		#region Static Constructors and Methods

		/// <summary>
		/// Builds the character set of codes 1 to 127 and one shared StringFormat.
		/// GenericTypographic is cloned so that changing its alignment does not alter the global
		/// instance.
		/// </summary>
		static BarcodeGraphics() {
			charsetAll = GetCharRange_pm("", 128);
            sf = (StringFormat)StringFormat.GenericTypographic.Clone();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Far;
			// NoClip lets text that is wider than its box still be drawn in full instead of being
			// cut off.
			sf.FormatFlags |= StringFormatFlags.NoClip;
		}

		/// <summary>
		/// Lazily creates one shared 3 mm font for every instance. The null check is outside the
		/// lock, so two threads that race can each create a font, and the last one assigned wins.
		/// </summary>
		internal static Font DefaultFont() {
			
			if(defaultfont_pm == null) {
				lock (typeof(BarcodeGraphics)) {
					defaultfont_pm = new Font("Courier New", 3, GraphicsUnit.Millimeter);
				}
			}
			return defaultfont_pm;
		}

		/// <summary>
		/// Gives the numeric value of a digit character, for example '7' becomes 7. Characters that
		/// are not digits give values outside 0 to 9.
		/// </summary>
		internal static int CharToInt(char c) {
			return (int)c - (int)'0';
		}

		/// <summary>
		/// 取得 1 至 upperlimit_pm 所有字母(含數字符號)，排除exclude_pm
		/// </summary>
		/// <param name="exclude_pm"></param>
		/// <param name="upperlimit_pm"></param>
		/// <returns></returns>
		private static string GetCharRange_pm(string exclude_pm, int upperlimit_pm) {
			// Collects every character from code 1 to upperlimit_pm - 1 that is not in exclude_pm.
			// Code 0 is always left out.
			StringBuilder sb = new StringBuilder(upperlimit_pm);
			char c;

			for(int i = 0x01; i < upperlimit_pm; i++) {
				c = (char)i;
				if(exclude_pm.IndexOf(c) < 0) {
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
		#endregion //Static Constructors and Methods

		#region Static fields & properties

		private static Font defaultfont_pm;

		static internal StringFormat sf;
        static internal string charsetDigits = "0123456789";
        static internal string charsetUpperCase = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        static internal string charsetLowerCase = "abcdefghijklmnopqrstuvwxyz";
        static internal string charsetAll;

		#endregion //Static fields & properties

		#region Constructor
        internal BarcodeGraphics() {
            //General
            _backcolor = Color.White;
            _forecolor = Color.Black;

            //CodeText
            _codeTextFont = DefaultFont();
            _codeTextVisible_pm = false;
            _codeTextAlignment = TextAlignment.Center;

            //Caption
            _captionText_pm = string.Empty;
            _captionSpace_pm = 0.3f;
            _captionAlignment_pm = TextAlignment.Center;
            _captionType_pm = CaptionType.None;
            _captionFont_pm = DefaultFont();

            //Barcode
            _enableCheckSum_pm = true;
            _codeTextAsSymbol = false;
            _orientation = Orientation.Angle0;
            _imageQuality = ImageQuality.Default;
            _barHeight = 12; //12mm
            _module = 0.3f; //0.3mm

            //Margin
            _topMargin_pm = 4f;
            _leftMargin_pm = 4f;
            _bottomMargin_pm = 4f;
            _rightMargin_pm = 4f;
            _codeTextSpace_pm = 0.3f;

            _unit = GraphicsUnit.Millimeter;
        }
        #endregion //Constructor

        #region Private fields

        private bool _codeTextVisible_pm;
        private bool _enableCheckSum_pm;
        private float _topMargin_pm;
        private float _leftMargin_pm;
        private float _bottomMargin_pm;
        private float _rightMargin_pm;
        private float _codeTextSpace_pm;
        private string _captionText_pm;
        private float _captionSpace_pm;
        private TextAlignment _captionAlignment_pm;
        private CaptionType _captionType_pm;
        private Font _captionFont_pm;

        #endregion //Private fields

        #region Internal fields & properties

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
        internal int _barHeightInPixel;
        internal int _moduleInPixel;
        internal int _topMarginInPixel;
        internal int _leftMarginInPixel;
        internal int _bottomMarginInPixel;
        internal int _rightMarginInPixel;
        internal int _codeTextSpaceInPixel;

        internal float _textHeightInPixel;

        internal float _captionHeightInPixel;
        internal int _captionSpaceInPixel;

        #endregion //Internal fields & properties

        #region Internal properties

        [Category("General")]
        internal virtual BarCodeType BarcodeType {
            get {
                return BarCodeType.Codabar;
            }
        }

        #region Barcode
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

        [
		    Category("Bar"),
            _Description_zm("BarHeight"),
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

		[
            Category("Bar"),
            _Description_zm("EnableCheckSum"),
            DefaultValue(true)
		]
		internal virtual bool EnableCheckSum {
			get  {
				return _enableCheckSum_pm;
			}
			set {
				_enableCheckSum_pm = value;
			}
		}

		[
            Category("Bar"),
            _Description_zm("Module"),
            DefaultValue(typeof(float), "0.3")
		]
		internal virtual float Module {
			get  {
				return _module;
			}
			set {
				// Values of zero or less are ignored, so the module width always stays positive.
				if(value > 0) {
					_module = value;
				}
			}
		}
        #endregion //Barcode

        #region CodeText
        [
            Category("CodeText"),
            _Description_zm("CodeTextFont"),
		    DefaultValue(typeof(Font), "Courier New, 3mm")
        ]
        internal Font CodeTextFont {
			get  {
				return _codeTextFont;
			}
			set  {
				// Passing null restores the shared default font instead of storing null.
				if(value != null) {
					_codeTextFont = value;
				} else  {
					_codeTextFont = DefaultFont();
				}
			}
		}

        [
            Category("CodeText"),
            _Description_zm("CodeTextVisible"),
		    DefaultValue(false)
        ]
        internal bool CodeTextVisible {
            get {
                return _codeTextVisible_pm;
            }
            set {
                _codeTextVisible_pm = value;
            }
        }

        [
            Category("CodeText"),
            _Description_zm("CodeTextSpace"),
            DefaultValue(typeof(float), "0.3")
        ]
        internal float CodeTextSpace {
			get  {
				return _codeTextSpace_pm;
			}
			set  {
				_codeTextSpace_pm = value;
			}
		}

		[
            Category("CodeText"),
            _Description_zm("CodeTextAlignment"),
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

        [
            Category("CodeText"),
            _Description_zm("CodeTextAsSymbol"),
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

        [
            Category("Caption"),
            _Description_zm("CaptionText")
        ]
        internal string CaptionText {
            get {
                return _captionText_pm;
            }
            set {
                _captionText_pm = value;
            }
        }

        [
            Category("Caption"),
            _Description_zm("CaptionSpace"),
		    DefaultValue(typeof(float), "0.3")
        ]
        internal float CaptionSpace {
            get {
                return _captionSpace_pm;
            }
            set {
                _captionSpace_pm = value;
            }
        }

        [
            Category("Caption"),
            _Description_zm("CaptionAlignment"),
		    DefaultValue(typeof(TextAlignment), "Center")
        ]
        internal TextAlignment CaptionAlignment {
            get {
                return _captionAlignment_pm;
            }
            set {
                _captionAlignment_pm = value;
            }
        }

        [
            Category("Caption"),
            _Description_zm("CaptionFont"),
		    DefaultValue(typeof(Font), "Courier New, 3mm")
        ]
        internal Font CaptionFont {
            get {
                return _captionFont_pm;
            }
            set {
                if(value != null) {
                    _captionFont_pm = value;
                } else {
                    _captionFont_pm = DefaultFont();
                }
            }
        }

        [
            Category("Caption"),
            _Description_zm("CaptionType"),
		    DefaultValue(typeof(CaptionType), "None")
        ]
        internal CaptionType CaptionType {
            get {
                return _captionType_pm;
            }
            set {
                _captionType_pm = value;
            }
        }
        #endregion //Caption

        #region Margin
        [
            Category("Margin"),
            _Description_zm("TopMargin"),
            DefaultValue(typeof(float), "4")
        ]
        internal float TopMargin {
            get {
                return _topMargin_pm;
            }
            set {
                _topMargin_pm = value;
            }
        }

        [
            Category("Margin"),
            _Description_zm("LeftMargin"),
            DefaultValue(typeof(float), "4")
        ]
        internal float LeftMargin {
            get {
                return _leftMargin_pm;
            }
            set {
                _leftMargin_pm = value;
            }
        }

        [
            Category("Margin"),
            _Description_zm("BottomMargin"),
            DefaultValue(typeof(float), "4")
        ]
        internal float BottomMargin {
            get {
                return _bottomMargin_pm;
            }
            set {
                _bottomMargin_pm = value;
            }
        }

        [
            Category("Margin"),
            _Description_zm("RightMargin"),
            DefaultValue(typeof(float), "4")
        ]
        internal float RightMargin {
            get {
                return _rightMargin_pm;
            }
            set {
                _rightMargin_pm = value;
            }
        }

        #endregion //Margin


		#region General
		[
		Category("General"),
        _Description_zm("Orientation"),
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

		[
		Category("General"),
        _Description_zm("Unit"),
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

		[
		Category("General"),
        _Description_zm("ImageQuality"),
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

		internal abstract void ConvertUnits(float xfactor_pm, float yfactor_pm, 
                                            float DpiX_pm, float DpiY_pm);
		internal abstract string GetValidCharSet();
		internal abstract void DrawBarcode(Graphics g_pm, float barWidth_pm);
		internal abstract float MeasureWidth(bool processData_pm);
		internal abstract void IntializeData();
		internal abstract void Reset();
        #endregion //Internal abstract methods

		#region Internal methods
        /// <summary>
        /// Draws elements that alternate bar, space, bar, ..., starting with a bar, each bar
        /// _barHeightInPixel tall from y_pm, and returns their total width in pixels. In elements_pm
        /// 'w' is a wide element of wide_pm pixels, 'n' a narrow one of one module, and a digit that
        /// many modules: "wn2" at a 2 px module and wide_pm 5 is a 5 px bar, a 2 px space and a 4 px
        /// bar. With g_pm null nothing is drawn, so the same call measures.
        /// </summary>
        internal int DrawElements(Graphics g_pm, Brush brush_pm, string elements_pm, int x_pm, int y_pm, int wide_pm) {
            int start = x_pm;
            for(int i = 0; i < elements_pm.Length; i++) {
                char c = elements_pm[i];
                int width = (c == 'w') ? wide_pm : ((c == 'n') ? 1 : c - '0') * _moduleInPixel;
                if(g_pm != null && (i % 2) == 0) {
                    g_pm.FillRectangle(brush_pm, x_pm, y_pm, width, _barHeightInPixel);
                }
                x_pm += width;
            }
            return x_pm - start;
        }

        /// <summary>
        /// MeasureWidth of a renderer whose drawSymbol_pm draws its bars from (x, y), or with a null
        /// Graphics only measures them, and returns their width: the margins plus that width.
        /// </summary>
        internal float MeasureSymbolWidth(bool processData_pm, Func<Graphics, Brush, int, int, int> drawSymbol_pm) {
            if(processData_pm) {
                IntializeData();
            }
            return _leftMarginInPixel + drawSymbol_pm(null, null, 0, 0) + _rightMarginInPixel;
        }

        /// <summary>
        /// DrawBarcode of such a renderer: its bars below the top caption, then the code text, with
        /// checkText_pm (or null) as the check characters to show.
        /// </summary>
        internal void DrawSymbolBarcode(Graphics g_pm, float barWidth_pm, Func<Graphics, Brush, int, int, int> drawSymbol_pm, string checkText_pm) {
            int top = GetBarTopInPixel();
            using(SolidBrush brush = new SolidBrush(_forecolor)) {
                drawSymbol_pm(g_pm, brush, _leftMarginInPixel, top);
            }
            DrawBarText(g_pm, top, barWidth_pm, checkText_pm);
        }

        /// <summary>
        /// The modulo 10 check digit with weights 3, 1, 3, ... from the rightmost digit, as EAN, UPC
        /// and the 2 of 5 codes use it: "1234567" gives 7*3 + 6 + 5*3 + 4 + 3*3 + 2 + 1*3 = 60, so 0.
        /// </summary>
        internal static char GetMod10CheckDigit(string digits_pm) {
            int sum = 0;
            for(int i = 0; i < digits_pm.Length; i++) {
                sum += CharToInt(digits_pm[digits_pm.Length - 1 - i]) * ((i % 2 == 0) ? 3 : 1);
            }
            return (char)('0' + (10 - sum % 10) % 10);
        }

        /// <summary>
        /// The wide element in whole pixels for a wide to narrow ratio, e.g. 2.5 at a 7 px module
        /// is 17.5, rounded to even 18 px.
        /// </summary>
        internal int WideInPixel(float ratio_pm) {
            return (int)Math.Round(_moduleInPixel * ratio_pm);
        }

        /// <summary>
        /// The bars start below the top margin, and also below the caption and its spacing whenever
        /// the caption is drawn at the top, including top-and-bottom.
        /// </summary>
        internal virtual int GetBarTopInPixel() {
            int barTop = this._topMarginInPixel;
            if(this.IsCaption() && (this.CaptionType != CaptionType.Bottom)) {
                barTop += (int)this._captionHeightInPixel + this._captionSpaceInPixel;
            }
            return barTop;
        }

        /// <summary>
        /// Measures in pixels on a helper graphics, so the result depends on that device's dpi
        /// rather than the target's.
        /// </summary>
        internal SizeF MeasureCodeText(string data_pm) {
			using(Graphics g = Helper.CreateGraphics()) {
				g.PageScale = 1;
				g.PageUnit = GraphicsUnit.Pixel;
				return MeasureCodeText(g, data_pm);
			}
		}

        internal SizeF MeasureCodeText(Graphics g_pm, string data_pm) {
            SetAlignment(_codeTextAlignment);

            // Rounds up to whole pixels so the text box never comes out smaller than the glyphs.
            return (SizeF)Size.Ceiling(g_pm.MeasureString(data_pm,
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

		internal SizeF MeasureCaption(Graphics g_pm) {
            SetAlignment(_captionAlignment_pm);

            return (SizeF)Size.Ceiling(g_pm.MeasureString(_captionText_pm,
                                                          _captionFont_pm,
                                                          PointF.Empty,
                                                          sf));
        }

		/// <summary>
		/// barWidth_pm is used as the caption box width. DrawBarText passes the width with the
		/// margins already removed. The top caption is drawn at the top margin, and the bottom
		/// caption at barBottom_pm.
		/// </summary>
		internal void DrawCaption(Graphics g_pm,
                                  float barBottom_pm,
                                  float barWidth_pm) {
            if(IsCaption()) {
                SetAlignment(_captionAlignment_pm);
                using(SolidBrush brush = new SolidBrush(_forecolor)) {
                    RectangleF rect = new RectangleF(_leftMarginInPixel,
                                                     _topMarginInPixel,
                                                     barWidth_pm,
                                                     _captionHeightInPixel);
                    if((_captionType_pm == CaptionType.Top) ||
                       (_captionType_pm == CaptionType.TopAndBottom)) {
                        g_pm.DrawString(_captionText_pm,
                                        _captionFont_pm,
                                        brush, rect, sf);
                    }

                    if((_captionType_pm == CaptionType.Bottom) ||
                       (_captionType_pm == CaptionType.TopAndBottom)) {
                        rect.Y = barBottom_pm;
                        g_pm.DrawString(_captionText_pm,
                                        _captionFont_pm,
                                        brush, rect, sf);
                    }
                }
            }
        }

		internal void DrawCodeText(Graphics g_pm, string text_pm, RectangleF bound_pm) {
			SetAlignment(_codeTextAlignment);

			using(SolidBrush fb = new SolidBrush(_forecolor)) {
                g_pm.DrawString(text_pm,
                                _codeTextFont,
                                fb, bound_pm, sf);
			}
		}

        internal void DrawBarText(Graphics g_pm,
                                  float barTop_pm,
                                  float barWidth_pm,
                                  string checkDigit_pm) {
            DrawBarText(g_pm,
                        barTop_pm,
                        barWidth_pm,
                        _codeText,
                        checkDigit_pm);
        }

        /// <summary>
        /// Lays out the code text under the tallest bar, then the bottom caption below the text.
        /// When there is no code text, only the caption spacing separates it from the bars. The
        /// check digit is appended only if it is shown as a symbol with checksums on.
        /// </summary>
        internal void DrawBarText(Graphics g_pm,
                                  float barTop_pm,
                                  float barWidth_pm,
                                  string codeText_pm,
                                  string checkDigit_pm) {
            // Both margins are taken from barWidth_pm so that text and captions are aligned within
            // the bar area, not across the whole image.
            float codeWidth = barWidth_pm - _leftMarginInPixel - _rightMarginInPixel;
            float barBottom = barTop_pm + this.TallBarHeightInPixel();
            if(_codeTextVisible_pm) {
                if(this.CodeTextAsSymbol && this.EnableCheckSum && checkDigit_pm != null) {
                    codeText_pm += checkDigit_pm;
                }
                RectangleF rect = RectangleF.Empty;
                rect.X = _leftMarginInPixel;
                rect.Y = barTop_pm + this.TallBarHeightInPixel() + _codeTextSpaceInPixel;
                rect.Height = this._textHeightInPixel;
                rect.Width = codeWidth;
                this.DrawCodeText(g_pm, codeText_pm, rect);

                barBottom += _codeTextSpaceInPixel + this._textHeightInPixel;
            }
            else {
                barBottom += _captionSpaceInPixel;
            }
            this.DrawCaption(g_pm, barBottom, codeWidth);
        }

		/// <summary>
		/// This changes the shared static StringFormat, so every measure or draw call sets the
		/// alignment right before use. Concurrent instances on different threads would overwrite
		/// each other's setting.
		/// </summary>
		internal static void SetAlignment(TextAlignment alignment_pm) {
			if(alignment_pm == TextAlignment.Left) {
				sf.LineAlignment = StringAlignment.Center;

				sf.Alignment = StringAlignment.Near;	
			}
			else if(alignment_pm == TextAlignment.Center) {
				sf.LineAlignment = StringAlignment.Center;

				sf.Alignment = StringAlignment.Center;
			}
			else {
				sf.LineAlignment = StringAlignment.Center;

				sf.Alignment = StringAlignment.Far;
			}
		}

		/// <summary>
		/// Moves the origin to (x, y) and rotates so that a barcode drawn at (0,0) with the
		/// unrotated size barSize lands in the box starting at (x, y). The second translate pulls
		/// the rotated image back into positive coordinates. For example, at 90 degrees a bar W by
		/// H would otherwise lie at x from -H to 0. Unknown orientations are only translated.
		/// </summary>
		internal static void SetTransform(Graphics g_pm, float x_pm, float y_pm, SizeF barSize_pm, Orientation orientation_pm) {
			if(orientation_pm == Orientation.Angle0) {
				g_pm.TranslateTransform(x_pm, y_pm);
			}
			else if(orientation_pm == Orientation.Angle90) {
				g_pm.TranslateTransform(x_pm, y_pm);
				g_pm.RotateTransform(90);
				g_pm.TranslateTransform(0, -barSize_pm.Height);
			}
			else if(orientation_pm == Orientation.Angle180) {
				g_pm.TranslateTransform(x_pm, y_pm);
				g_pm.RotateTransform(180);
				g_pm.TranslateTransform(-barSize_pm.Width, -barSize_pm.Height);
			}
			else if(orientation_pm == Orientation.Angle270) {
				g_pm.TranslateTransform(x_pm, y_pm);
				g_pm.RotateTransform(270);
				g_pm.TranslateTransform(-barSize_pm.Width, 0);
			}
			else {
				g_pm.TranslateTransform(x_pm, y_pm);
			}
         }

		internal static int RotateAngle(Orientation orientation_pm) {
			if(orientation_pm == Orientation.Angle0) {
				return 0;
			}
			else if(orientation_pm == Orientation.Angle90) {
				return 90;
			}
			else if(orientation_pm == Orientation.Angle180) {
				return 180;
			}
			else {  //Angle270
				return 270;
			}
		}

        /// <summary>
        /// 取得 src 及 des 兩種單位所須的轉換係數
        /// </summary>
        /// <param name="srcUnit_pm">source unit</param>
        /// <param name="desUnit_pm">destination unit</param>
        /// <param name="xDpi_pm">x 解析度</param>
        /// <param name="yDpi_pm"> y 解析度</param>
        /// <param name="xfactor_pm">x 轉換係數</param>
        /// <param name="yfactor_pm">y 轉換係數</param>
        internal static void ConvertFactor(GraphicsUnit srcUnit_pm,
                                           GraphicsUnit desUnit_pm,
                                           float xDpi_pm, float yDpi_pm,
                                           out float xfactor_pm,
                                           out float yfactor_pm) {
            xfactor_pm = 1;
            yfactor_pm = 1;
            switch(srcUnit_pm) {
                case GraphicsUnit.Pixel:
                    if(desUnit_pm == GraphicsUnit.Pixel) {
                        xfactor_pm = 1;
                        yfactor_pm = 1;
                    }
                    else if(desUnit_pm == GraphicsUnit.Display) {
                        // Dividing by dpi gives infinity when the dpi is 0, so callers must pass a
                        // positive resolution.
                        xfactor_pm = 75f / xDpi_pm;
                        yfactor_pm = 75f / yDpi_pm;
                    }
                    else if(desUnit_pm == GraphicsUnit.Inch) {
                        xfactor_pm = 1 / xDpi_pm;
                        yfactor_pm = 1 / yDpi_pm;
                    }
                    else if(desUnit_pm == GraphicsUnit.Document) {
                        xfactor_pm = 300f / xDpi_pm;
                        yfactor_pm = 300f / yDpi_pm;
                    }
                    else if(desUnit_pm == GraphicsUnit.Millimeter) {
                        xfactor_pm = 25.4f / xDpi_pm;
                        yfactor_pm = 25.4f / yDpi_pm;
                    }
                    else if(desUnit_pm == GraphicsUnit.Point) {
                        xfactor_pm = 72f / xDpi_pm;
                        yfactor_pm = 72f / yDpi_pm;
                    }
                    break;
                case GraphicsUnit.Point:
                    if(desUnit_pm == GraphicsUnit.Pixel) {
                        xfactor_pm = xDpi_pm / 72f;
                        yfactor_pm = yDpi_pm / 72f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Display) {
                        xfactor_pm = 1.0416666f;
                        yfactor_pm = 1.0416666f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Inch) {
                        xfactor_pm = 0.013888889f;
                        yfactor_pm = 0.013888889f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Document) {
                        xfactor_pm = 4.1666665f;
                        yfactor_pm = 4.1666665f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Millimeter) {
                        xfactor_pm = 0.35277778f;
                        yfactor_pm = 0.35277778f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Point) {
                        xfactor_pm = 1;
                        yfactor_pm = 1;
                    }
                    break;
                case GraphicsUnit.Inch:
                    if(desUnit_pm == GraphicsUnit.Pixel) {
                        xfactor_pm = xDpi_pm;
                        yfactor_pm = yDpi_pm;
                    }
                    else if(desUnit_pm == GraphicsUnit.Display) {
                        xfactor_pm = 75;
                        yfactor_pm = 75;
                    }
                    else if(desUnit_pm == GraphicsUnit.Inch) {
                        xfactor_pm = 1;
                        yfactor_pm = 1;
                    }
                    else if(desUnit_pm == GraphicsUnit.Document) {
                        xfactor_pm = 300;
                        yfactor_pm = 300;
                    }
                    else if(desUnit_pm == GraphicsUnit.Millimeter) {
                        xfactor_pm = 25.4f;
                        yfactor_pm = 25.4f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Point) {
                        xfactor_pm = 72;
                        yfactor_pm = 72;
                    }
                    break;
                case GraphicsUnit.Document:
                    if(desUnit_pm == GraphicsUnit.Pixel) {
                        xfactor_pm = xDpi_pm / 300f; 
                        yfactor_pm = yDpi_pm / 300f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Display) {
                        xfactor_pm = 0.25f;
                        yfactor_pm = 0.25f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Inch) {
                        xfactor_pm = 0.0033333334f;
                        yfactor_pm = 0.0033333334f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Document) {
                        xfactor_pm = 1;
                        yfactor_pm = 1;
                    }
                    else if(desUnit_pm == GraphicsUnit.Millimeter) {
                        xfactor_pm = 0.08466666f;
                        yfactor_pm = 0.08466666f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Point) {
                        xfactor_pm = 0.24f;
                        yfactor_pm = 0.24f;
                    }
                    break;
                case GraphicsUnit.Millimeter:
                    if(desUnit_pm == GraphicsUnit.Pixel) {
                        xfactor_pm = xDpi_pm / 25.4f;
                        yfactor_pm = yDpi_pm / 25.4f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Display) {
                        xfactor_pm = 2.952756f;
                        yfactor_pm = 2.952756f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Inch) {
                        xfactor_pm = 0.03937008f;
                        yfactor_pm = 0.03937008f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Document) {
                        xfactor_pm = 11.811024f;
                        yfactor_pm = 11.811024f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Millimeter) {
                        xfactor_pm = 1; 
                        yfactor_pm = 1;
                    }
                    else if(desUnit_pm == GraphicsUnit.Point) {
                        xfactor_pm = 2.8346457f;
                        yfactor_pm = 2.8346457f;
                    }
                    break;
                case GraphicsUnit.Display:
                    if(desUnit_pm == GraphicsUnit.Pixel) {
                        xfactor_pm = xDpi_pm / 75f; 
                        yfactor_pm = yDpi_pm / 75f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Display) {
                        xfactor_pm = 1;
                        yfactor_pm = 1;
                    }
                    else if(desUnit_pm == GraphicsUnit.Inch) {
                        xfactor_pm = 0.013333334f;
                        yfactor_pm = 0.013333334f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Document) {
                        xfactor_pm = 4;
                        yfactor_pm = 4;
                    }
                    else if(desUnit_pm == GraphicsUnit.Millimeter) {
                        xfactor_pm = 0.33866665f;
                        yfactor_pm = 0.33866665f;
                    }
                    else if(desUnit_pm == GraphicsUnit.Point) {
                        xfactor_pm = 0.96f;
                        yfactor_pm = 0.96f;
                    }
                    break;
                default:
                    xfactor_pm = 1;
                    yfactor_pm = 1;
                    break;
            }
        }

        /// <summary>
        /// Converts every layout setting from _unit into whole pixels at the given dpi. Horizontal
        /// values use xfactor and vertical values use yfactor. The subclass converts its own values
        /// first through ConvertUnits. For example, a 0.3 mm module at 600 dpi is 0.3 * 600 / 25.4
        /// = 7.09, which rounds to 7 px.
        /// </summary>
        private void ConvertToPixel_pm(float xDpi_pm, float yDpi_pm) {
            float xfactor = 1;
            float yfactor = 1;

            ConvertFactor(_unit,
                         GraphicsUnit.Pixel,
                         xDpi_pm, yDpi_pm,
                         out xfactor,
                         out yfactor);

            this.ConvertUnits(xfactor, yfactor, xDpi_pm, yDpi_pm);

            _leftMarginInPixel = (int)Math.Round(xfactor * _leftMargin_pm, 0, MidpointRounding.ToEven);
            _rightMarginInPixel = (int)Math.Round(xfactor * _rightMargin_pm, 0, MidpointRounding.ToEven);
            _moduleInPixel = (int)Math.Round(xfactor * _module, 0, MidpointRounding.ToEven);
            // A module that rounds to 0 at low dpi is raised to 1 px so that bars never vanish.
            if(_moduleInPixel < 1) {
                _moduleInPixel = 1;
            }
            // The vertical values use Math.Round with its default mode, which is also
            // round-half-to-even, so they round the same way as the horizontal values.
            _topMarginInPixel = (int)Math.Round(yfactor * _topMargin_pm, 0);
            _bottomMarginInPixel = (int)Math.Round(yfactor * _bottomMargin_pm, 0);
            _barHeightInPixel = (int)Math.Round(yfactor * _barHeight, 0);
            _codeTextSpaceInPixel = (int)Math.Round(yfactor * _codeTextSpace_pm, 0);
            _captionSpaceInPixel = (int)Math.Round(yfactor * _captionSpace_pm, 0);
        }

        /// <summary>
        /// 將 length 自 Pixel 轉換為 des 單位
        /// </summary>
        /// <param name="length_pm"></param>
        /// <param name="desUnit_pm"></param>
        /// <returns></returns>
        internal float ConvertFromPixel(float length_pm, GraphicsUnit desUnit_pm, float Dpi_pm) {
            float xfactor = 1;
            float yfactor = 1;

            ConvertFactor(GraphicsUnit.Pixel,
                         desUnit_pm,
                         Dpi_pm, Dpi_pm,
                         out xfactor,
                         out yfactor);

            return length_pm * xfactor;
        }

        /// <summary>
        /// 轉換 x 座標為 des 單位的數值
        /// </summary>
        /// <param name="xlength_pm">x 座標位置</param>
        /// <param name="srcUnit_pm">source 單位</param>
        /// <param name="desUnit_pm">destination 單位</param>
        /// <param name="xDpi_pm">x 解析度</param>
        /// <returns></returns>
        internal float ConvertX(float xlength_pm,
                                GraphicsUnit srcUnit_pm,
                                GraphicsUnit desUnit_pm,
                                float xDpi_pm) {
            float xfactor = 1;
            float yfactor = 1;

            ConvertFactor(srcUnit_pm,
                         desUnit_pm,
                         xDpi_pm, xDpi_pm,
                         out xfactor,
                         out yfactor);

            return xlength_pm * xfactor;
        }

        /// <summary>
        ///  轉換 y 座標為 des 單位的數值
        /// </summary>
        /// <param name="ylength_pm">y 座標位置</param>
        /// <param name="srcUnit_pm">source 單位</param>
        /// <param name="desUnit_pm">destination 單位</param>
        /// <param name="yDpi_pm">y 解析度</param>
        /// <returns></returns>
        internal float ConvertY(float ylength_pm,
                                GraphicsUnit srcUnit_pm,
                                GraphicsUnit desUnit_pm,
                                float yDpi_pm) {
            float xfactor = 1;
            float yfactor = 1;

            ConvertFactor(srcUnit_pm,
                        desUnit_pm,
                         yDpi_pm, yDpi_pm,
                         out xfactor,
                         out yfactor);

            return ylength_pm * yfactor;
        }

        /// <summary>
        /// A font's GetHeight already follows g_pm's page unit. With convert_pm true, that height
        /// is treated as being in _unit and is scaled to pixels.
        /// </summary>
        internal float GetTextHeight(Graphics g_pm, bool convert_pm) {
            float height = _codeTextFont.GetHeight(g_pm);
            if(convert_pm) {
                height = ConvertY(height, _unit, GraphicsUnit.Pixel, g_pm.DpiY);
            }
            return height;
        }

        internal virtual bool IsValidData(string data) {
            return IsValidCharSet(data);
        }

		/// <summary>
		/// 檢查資料是否合法
		/// </summary>
		/// <param name="data_pm">要檢查的資料</param>
		/// <returns></returns>
		internal virtual bool IsValidCharSet(string data_pm) {
            // Null or empty data is invalid. Otherwise every character must appear in the
            // subclass's charset.
            if(data_pm != null && data_pm.Length > 0) {
                string charset = GetValidCharSet();
                int length = data_pm.Length;
                for(int i = 0; i < length; i++) {
                    if(charset.IndexOf(data_pm[i]) < 0) {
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
        /// A caption is drawn only when both a position and non-empty text are set.
        /// </summary>
        internal bool IsCaption() {
            return (_captionType_pm != CaptionType.None) &&
                   (_captionText_pm != null && _captionText_pm.Length > 0);
        }

        internal virtual float TallBarHeightInPixel() {
            return this._barHeightInPixel;
        }
        /// <summary>
        /// Height in pixels is the margins plus the tall bars, plus the code text and captions when
        /// they are shown. The text height is always measured with "Q" and stored even when the
        /// text is hidden, because drawing code reads _textHeightInPixel. A caption at the top adds
        /// its spacing here, while a bottom-only caption gets its gap in DrawBarText instead.
        /// </summary>
        internal virtual float MeasureHeight(Graphics g_pm) {
            float height = _topMarginInPixel + _bottomMarginInPixel + this.TallBarHeightInPixel();
            SizeF size = MeasureCodeText(g_pm, "Q");
            _textHeightInPixel = size.Height;
            if(this._codeTextVisible_pm) {
                height += _codeTextSpaceInPixel + _textHeightInPixel;
            }

            if(this.IsCaption()) {
                size = this.MeasureCaption(g_pm);
                this._captionHeightInPixel = size.Height;
                if(this._captionType_pm == CaptionType.Top) {
                    height += _captionHeightInPixel + _captionSpaceInPixel;
                }
                else if(this._captionType_pm == CaptionType.Bottom) {
                    height += _captionHeightInPixel;
                }
                else if(this._captionType_pm == CaptionType.TopAndBottom) {
                    height += 2 * _captionHeightInPixel + _captionSpaceInPixel;
                }
            }
            return height;
        }

		/// <summary>
		/// Returns the barcode size in sizeUnit at the resolution of MeasurementGraphics, or (0,0)
		/// when the data is invalid. Reset runs before and after, so measuring leaves no state
		/// behind for a later render.
		/// </summary>
		internal SizeF MeasureSize(string data,
                                   Graphics MeasurementGraphics,
                                   GraphicsUnit sizeUnit) {
			Reset();

            this._codeText = data;

            float width = 0;
            float height = 0;

            if(IsValidData(_codeText)) {
				// 轉換單位為 Pixel
				// 還原為設定的單位
				ConvertToPixel_pm(MeasurementGraphics.DpiX, MeasurementGraphics.DpiY);

				// processData true lets the subclass prepare the data while measuring, which a
				// plain measure needs because IntializeData is not called on this path.
				width = MeasureWidth(true);
				height = MeasureHeight(MeasurementGraphics);

				width = ConvertFromPixel(width, sizeUnit, MeasurementGraphics.DpiX);
				height = ConvertFromPixel(height, sizeUnit, MeasurementGraphics.DpiY);
			}

			Reset();
            return new SizeF(width, height);
		}

		/// <summary>
		/// The order matters. The data is initialised first, then sizes become pixels for g's dpi,
		/// and only then can the width and height be measured from those pixel fields.
		/// </summary>
		private void PreRender_pm(Graphics g_pm, out SizeF barSize_pm) {
            barSize_pm = SizeF.Empty;

            // Initialize data
            IntializeData();

            // 轉換單位為 Pixel
            ConvertToPixel_pm(g_pm.DpiX, g_pm.DpiY);

            // Measure Size
            barSize_pm.Width = MeasureWidth(false);
            // MeasureHeight also stores the text and caption heights that the later drawing calls
            // read.
            barSize_pm.Height = MeasureHeight(g_pm);
        }


        /// <summary>
        /// Drawing happens inside a graphics container, so the quality, unit and transform changes
        /// are undone in finally even if DrawBarcode throws. orginUnit_pm is not read here. The
        /// caller must already have run PreRender_pm so that the pixel fields are current.
        /// </summary>
        private void Generate_pm(Graphics g_pm,
                                 float orginX_pm,
                                 float orginY_pm,
                                 SizeF barSize_pm,
                                 GraphicsUnit orginUnit_pm,
                                 bool fillbackground_pm) {

            GraphicsContainer container = g_pm.BeginContainer();

			try {
				if(_imageQuality == ImageQuality.AntiAlias) {
					g_pm.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
					g_pm.SmoothingMode = SmoothingMode.AntiAlias;
					g_pm.PixelOffsetMode = PixelOffsetMode.HighQuality;
				}

                // The pixel fields are integer device pixels, so the page unit is forced to Pixel
                // before the transform is applied.
                g_pm.PageScale = 1;
                g_pm.PageUnit = GraphicsUnit.Pixel;

                SetTransform(g_pm, orginX_pm, orginY_pm, barSize_pm, _orientation);

                if(fillbackground_pm) {
                    using(SolidBrush bb = new SolidBrush(_backcolor)) {
                        g_pm.FillRectangle(bb, 0, 0, barSize_pm.Width, barSize_pm.Height);
                    }
                }

                this.DrawBarcode(g_pm, barSize_pm.Width);
            }
            finally {
                g_pm.EndContainer(container);
            }
        }

        /// <summary>
        /// Measures at the bitmap's resolution first, then renders into a second bitmap of the
        /// measured size. Returns null when the data fails IsValidData. Resolutions of zero or less
        /// fall back to 600 dpi. The caller owns and must dispose the returned bitmap.
        /// </summary>
        internal Bitmap SaveAsBitmap(string data_pm, float horizontialResolution_pm, float verticalResolution_pm) {
            Bitmap bmp = null;

            Reset();

            if(IsValidData(data_pm)) {
                _codeText = data_pm;

                // These defaults also apply when the caller passes 0 to mean the default.
                if(verticalResolution_pm <= 0) {
                    verticalResolution_pm = 600f;
                }
                if(horizontialResolution_pm <= 0) {
                    horizontialResolution_pm = 600f;
                }

                SizeF barSize = SizeF.Empty;
                
				//產生 bmp
				bmp = new Bitmap(1, 1);

                bmp.SetResolution(horizontialResolution_pm, verticalResolution_pm);

				Graphics g = Graphics.FromImage(bmp);
                
                g.PageScale = 1;
				g.PageUnit = GraphicsUnit.Pixel;

                // PreRender_pm reads DpiX and DpiY from this throwaway 1x1 bitmap, so
                // SetResolution must come before it or the pixel sizes would follow the default
                // bitmap resolution.
                PreRender_pm(g, out barSize);

                // 釋放現有的 Bitmap
                g.Dispose();
                bmp.Dispose();

                // For 90 and 270 degrees the bitmap swaps width and height, because SetTransform
                // draws the unrotated bar size turned on its side.
                if((_orientation == Orientation.Angle0) ||
                   (_orientation == Orientation.Angle180)) {
                    // The float sizes are truncated, so a fractional pixel at the right or bottom
                    // edge is dropped.
                    bmp = new Bitmap((int)barSize.Width, (int)barSize.Height);
                }
                else {
                    bmp = new Bitmap((int)barSize.Height, (int)barSize.Width);
                }

                // The resolution is set again because the new bitmap does not take it from the
                // disposed one, and font heights measured later depend on it.
                bmp.SetResolution(horizontialResolution_pm, verticalResolution_pm);

                g = Graphics.FromImage(bmp);

				g.PageScale = 1;
				g.PageUnit = GraphicsUnit.Pixel;

                // The bitmap is cleared to the back color here, so Generate_pm is called with
                // fillbackground false to avoid painting the background twice.
                g.Clear(_backcolor);
                Generate_pm(g, 0, 0, barSize, GraphicsUnit.Pixel, false);
				
                g.Dispose();
            }
			return bmp;
		}
		#endregion //Internal methods
	}
}
