/*
 * Gives one reusable view over a single report control on a rendered page, whatever its kind. A
 * SetContext overload, picked by SectionContext from the control's type, binds the view to a
 * field. It keeps references to the field's data parts (bounds, text, colors, lines, image, shape,
 * barcode, sub-report rows), nulls the parts that kind lacks, and caches colors, text, value and
 * image. Getters then read the bound parts, or fall back to fixed defaults when a part is absent,
 * while most setters write straight through to the bound part. Calling SetContext again rebinds
 * the same object to another control.
 */
using System;
using System.Text;
using System.Drawing;
using DataReports.Barcodes;

namespace DataReports
{
	/// <summary>
	/// Most properties can be read for any control kind: a missing data part yields a default such
	/// as null, false, 0, TopLeft or RectangleF.Empty. The members that dereference _bounddata or
	/// _pagefield are the exception and need a bound field first.
	/// </summary>
	public class ControlContext
	{
		/// <summary>
		/// Data parts of the bound field; only those that apply to its kind are non-null, and the
		/// getters and setters branch on which ones are set.
		/// </summary>
		private BoundData _bounddata;
		private TextData _textdata;
		private CheckData _checkdata;
		private LineData _linedata;
		private LineBaseData _linebasedata;
		private ImageData _imagedata;
		private ShapeData _shapedata;
		private ColorData _colordata;
		private CrossSectionData _crossSectionData;
		private CrossSectionVertex _vertex;
		private PageField _pagefield;
		/// <summary>
		/// Copies taken at bind time that the getters return. A setter that writes to a data part
		/// does not change these, so the new value shows only after the context is bound again.
		/// </summary>
		private Color _forecolor;
		private Color _backcolor;
		/// <summary>
		/// Value and text resolved at bind time; only TextBox and Label bindings give _value a
		/// non-null value.
		/// </summary>
		private Object _value;
		private Color _linecolor;
		private LineStyle _linestyle;
		private float _lineweight;
		private Image _image;
		private string _imageFile;
		/// <summary>
		/// Sub-report rows, non-null only after binding a PageSRField; read by ChildSectionCount
		/// and ChildSectionContext.
		/// </summary>
		private PageRowCollection _srPageRows;
		private string _text;
		/// <summary>
		/// Line spacing of a bound TextBox scaled by 72; -1 means none, and every other binding
		/// resets it to -1.
		/// </summary>
		private float _lineSpace;
		/// <summary>
		/// Kept only when barcode graphics were obtained during binding; null for every other
		/// control.
		/// </summary>
		private BarBaseData _barBaseData;
		private bool _isCrossSectionControl;

		public ControlContext()
		{
			// -1 marks that no line spacing is known until a TextBox is bound.
			_lineSpace = -1;
		}

		/// <summary>
		/// Bounds come from the field's bound data, which is null until a SetContext overload has
		/// run.
		/// </summary>
		public virtual float X { get { return _bounddata.X; } }
		public virtual float Y { get { return _bounddata.Y; } }
		public virtual float Width { get { return _bounddata.Width; } }
		public virtual float Height { get { return _bounddata.Height; } }

		public virtual bool Visible
		{
			get { return _pagefield.visible; }
			set { _pagefield.visible = value; }
		}

		public virtual Border Border
		{
			get { return _pagefield.border; }
			set { _pagefield.border = value; }
		}

		public virtual Color ForeColor
		{
			get { return _forecolor; }
			set
			{
				if (_colordata != null)
				{
					_colordata.ForeColor = value;
				}
			}
		}

		public virtual Color BackColor
		{
			get { return _backcolor; }
			// The first bound part wins: color data, then image data, then cross-section data;
			// with none of them bound the value is dropped.
			set
			{
				if (_colordata != null)
				{
					_colordata.BackColor = value;
				}
				else if (_imagedata != null)
				{
					_imagedata.BackColor = value;
				}
				else if (_crossSectionData != null)
				{
					_crossSectionData.BackColor = value;
				}
			}
		}

		/// <summary>
		/// Font, OutputFormat, TextAlign, WordWrap, RightToLeft and TextAngle delegate to the text
		/// data, bound only for TextBox, Label and CheckBox; without it reads give a default and
		/// writes are ignored.
		/// </summary>
		public virtual Font Font
		{
			get
			{
				if (_textdata != null)
				{
					return _textdata.Font;
				}
				else
					return null;
			}
			set
			{
				if (_textdata != null)
				{
					_textdata.Font = value;
				}
			}
		}

		/// <summary>
		/// Always 0 here; WMContext overrides both to report the watermark's transparency.
		/// </summary>
		public virtual int TextTransparency { get { return 0; } }
		public virtual int ImageTransparency { get { return 0; } }
		/// <summary>
		/// Returns -1 unless a TextBox is bound.
		/// </summary>
		public float LineHeight { get { return _lineSpace; } }

		public string OutputFormat
		{
			get
			{
				if (_textdata != null)
				{
					return _textdata.OutputFormat;
				}
				else
					return null;
			}
			set
			{
				if (_textdata != null)
				{
					_textdata.OutputFormat = value;
				}
			}
		}

		public virtual ContentAlignment TextAlign
		{
			get
			{
				if (_textdata != null)
				{
					return _textdata.TextAlign;
				}
				else
					return ContentAlignment.TopLeft;
			}
			set
			{
				if (_textdata != null)
				{
					_textdata.TextAlign = value;
				}
			}
		}

		public bool WordWrap
		{
			get
			{
				if (_textdata != null)
				{
					return _textdata.WordWrap;
				}
				else
					return false;
			}
			set
			{
				if (_textdata != null)
				{
					_textdata.WordWrap = value;
				}
			}
		}

		public virtual bool RightToLeft
		{
			get
			{
				if (_textdata != null)
				{
					return _textdata.RightToLeft;
				}
				else
					return false;
			}
			set
			{
				if (_textdata != null)
				{
					_textdata.RightToLeft = value;
				}
			}
		}

		public virtual Angle TextAngle
		{
			get
			{
				if (_textdata != null)
				{
					return _textdata.Angle;
				}
				else
					return Angle.Angle0;
			}
			set
			{
				if (_textdata != null)
				{
					_textdata.Angle = value;
				}
			}
		}

		/// <summary>
		/// Checkbox layout rectangles; RectangleF.Empty for any binding without check data.
		/// </summary>
		public RectangleF CheckBound
		{
			get
			{
				if (_checkdata != null)
				{
					return _checkdata.CheckBound;
				}
				else
					return RectangleF.Empty;
			}
		}

		public RectangleF StringBound
		{
			get
			{
				if (_checkdata != null)
				{
					return _checkdata.StringBound;
				}
				else
					return RectangleF.Empty;
			}
		}

		/// <summary>
		/// Reads the text resolved at bind time; writing goes through Value, so it only takes
		/// effect for TextBox and Label.
		/// </summary>
		public virtual string Text
		{
			get { return _text; }
			set { Value = value; }
		}

		public bool Checked
		{
			get
			{
				// Decided by the field's type rather than by a bound data part; any other control
				// reads false and ignores writes.
				if (_pagefield.Type == ControlType.CheckBox)
				{
					return ((CheckBoxField)_pagefield).Checked;
				}
				else
					return false;
			}
			set
			{
				if (_pagefield.Type == ControlType.CheckBox)
				{
					((CheckBoxField)_pagefield).Checked = value;
				}
			}
		}

		public Object Value
		{
			get { return _value; }
			set
			{
				// Only TextBox and Label accept a value. Clearing the field's laid-out lines makes
				// a later SetContext fall back to the field's Value, and the cached value and text
				// are updated together; other types ignore the assignment.
				switch (ControlType)
				{
					case ControlType.TextBox:
					case ControlType.Label:
						_pagefield.TextLines = null;
						_pagefield.Value = value;
						_value = value;
						// Null becomes an empty text; a value that is not a string makes the cast
						// throw InvalidCastException.
						_text = (value != null) ? (string)value : string.Empty;
						break;
				}
			}
		}

		public Color LineColor
		{
			get { return _linecolor; }
			set
			{
				// LineColor, LineStyle and LineWeight share one priority: line data, then shape
				// data, then cross-section data. Unbound writes are dropped and the getters return
				// the cached values.
				if (_linedata != null)
				{
					_linedata.LineColor = value;
				}
				else if (_shapedata != null)
				{
					_shapedata.LineColor = value;
				}
				else if (_crossSectionData != null)
				{
					_crossSectionData.LineColor = value;
				}
			}
		}

		public LineStyle LineStyle
		{
			get { return _linestyle; }
			set
			{
				if (_linedata != null)
				{
					_linedata.LineStyle = value;
				}
				else if (_shapedata != null)
				{
					_shapedata.LineStyle = value;
				}
				else if (_crossSectionData != null)
				{
					_crossSectionData.LineStyle = value;
				}
			}
		}

		public float LineWeight
		{
			get { return _lineweight; }
			set
			{
				if (_linedata != null)
				{
					_linedata.LineWeight = value;
				}
				else if (_shapedata != null)
				{
					_shapedata.LineWeight = value;
				}
				else if (_crossSectionData != null)
				{
					_crossSectionData.LineWeight = value;
				}
			}
		}

		/// <summary>
		/// Endpoints come from the line base data, bound only for LineField; other controls report
		/// 0.
		/// </summary>
		public float X1
		{
			get
			{
				if (_linebasedata != null)
				{
					return _linebasedata.X1;
				}
				else
					return 0;
			}
		}

		public float X2
		{
			get
			{
				if (_linebasedata != null)
				{
					return _linebasedata.X2;
				}
				else
					return 0;
			}
		}

		public float Y1
		{
			get
			{
				if (_linebasedata != null)
				{
					return _linebasedata.Y1;
				}
				else
					return 0;
			}
		}

		public float Y2
		{
			get
			{
				if (_linebasedata != null)
				{
					return _linebasedata.Y2;
				}
				else
					return 0;
			}
		}

		/// <summary>
		/// Placement and sizing delegate to image data, bound only for PictureField; others read
		/// TopLeft and Clip and ignore writes.
		/// </summary>
		public virtual PictureAlignment PictureAlignment
		{
			get
			{
				if (_imagedata != null)
				{
					return _imagedata.PictureAlignment;
				}
				else
					return PictureAlignment.TopLeft;
			}
			set
			{
				if (_imagedata != null)
				{
					_imagedata.PictureAlignment = value;
				}
			}
		}

		public virtual SizeMode SizeMode
		{
			get
			{
				if (_imagedata != null)
				{
					return _imagedata.SizeMode;
				}
				else
					return SizeMode.Clip;
			}
			set
			{
				if (_imagedata != null)
				{
					_imagedata.SizeMode = value;
				}
			}
		}

		/// <summary>
		/// The getter returns the image cached at bind time: a picture, rendered rich text, a
		/// barcode bitmap or a chart. The setter only changes a Picture field's image.
		/// </summary>
		public virtual Image Image
		{
			get { return _image; }
			set
			{
				if (ControlType == ControlType.Picture)
					((PictureField)_pagefield).image = value;
			}
		}

		public string ImageFilePath
		{
			get { return _imageFile; }
			set
			{
				if (ControlType == ControlType.Picture)
					((PictureField)_pagefield).imageFile = value;
			}
		}

		/// <summary>
		/// Without shape data the style reads as Rectangle.
		/// </summary>
		public ShapeStyle ShapeStyle
		{
			get
			{
				if (_shapedata != null)
				{
					return _shapedata.ShapeStyle;
				}
				else
					return ShapeStyle.Rectangle;
			}
			set
			{
				if (_shapedata != null)
				{
					_shapedata.ShapeStyle = value;
				}
			}
		}

		/// <summary>
		/// The bound field's own type; Value, Image, ImageFilePath and ChildSectionCount branch on
		/// it.
		/// </summary>
		public virtual ControlType ControlType { get { return _pagefield.Type; } }

		/// <summary>
		/// Barcode settings come from the barcode data; without it fixed defaults are reported: 96
		/// DPI, auto-size on, Angle0.
		/// </summary>
		public float BarcodeDpiX
		{
			get
			{
				if (_barBaseData != null)
				{
					return _barBaseData.DpiX;
				}
				else
					return 96;
			}
		}
		public float BarcodeDpiY
		{
			get
			{
				if (_barBaseData != null)
				{
					return _barBaseData.DpiY;
				}
				else
					return 96;
			}
		}
		public bool BarcodeAutoSize
		{
			get
			{
				if (_barBaseData != null)
				{
					return _barBaseData.AutoSize;
				}
				else
					return true;
			}
		}

		public Orientation BarcodeOrientation
		{
			get
			{
				if (_barBaseData != null)
				{
					return _barBaseData.Orientation;
				}
				else
					return Orientation.Angle0;
			}
		}

		/// <summary>
		/// None unless a cross-section control is bound, in which case it comes from the field's
		/// info.
		/// </summary>
		public CrossSectionVertex Vertex { get { return _vertex; } }

		public bool IsCrossSectionControl { get { return _isCrossSectionControl; } }

		/// <summary>
		/// -1 means there are no child sections to walk, because the control is not a sub-report or
		/// has no row collection; an empty collection returns 0.
		/// </summary>
		public int ChildSectionCount
		{
			get
			{
				if (ControlType == ControlType.SubReport && _srPageRows != null)
				{
					return _srPageRows.Count;
				}
				else
					return -1;
			}
		}

		/// <summary>
		/// Rebinds the caller's SectionContext to the sub-report row at index and returns true. An
		/// out-of-range index or a non-sub-report leaves context untouched and returns false; with
		/// 3 rows, indexes 0 to 2 succeed and 3 fails.
		/// </summary>
		public bool ChildSectionContext(SectionContext context, int index)
		{
			if (ChildSectionCount != -1 && index > -1 && index < ChildSectionCount)
			{
				context.SetContext(_srPageRows.Item(index));
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Each SetContext overload resets the whole state so nothing from the previously bound
		/// control leaks in. Parts this kind lacks are nulled, and colors and line settings get
		/// neutral defaults.
		/// </summary>
		internal void SetContext(CheckBoxField field)
		{
			_isCrossSectionControl = false;
			_pagefield = field;
			_bounddata = field.bounddata;
			_textdata = field.textdata;
			_checkdata = field.checkdata;
			_linedata = null;
			_linebasedata = null;
			_imagedata = null;
			_shapedata = null;
			_colordata = field.colordata;
			_srPageRows = null;
			_crossSectionData = null;
			_vertex = CrossSectionVertex.None;
			_forecolor = field.colordata.ForeColor;
			_backcolor = field.colordata.BackColor;
			_value = null;
			// A checkbox takes its text from the check data and keeps no value.
			_text = _checkdata.Text;
			_linecolor = Color.Transparent;
			_linestyle = LineStyle.Solid;
			_lineweight = 0.0f;
			_image = null;
			_imageFile = null;
			_lineSpace = -1;
			_barBaseData = null;
		}

		internal void SetContext(LineField field)
		{
			_isCrossSectionControl = false;
			_pagefield = field;
			_bounddata = field.bounddata;
			_textdata = null;
			_linedata = field.linedata;
			_linebasedata = field.linebasedata;
			_checkdata = null;
			_imagedata = null;
			_shapedata = null;
			_colordata = null;
			_srPageRows = null;
			_crossSectionData = null;
			_vertex = CrossSectionVertex.None;
			_forecolor = Color.Transparent;
			_backcolor = Color.Transparent;
			_value = null;
			_text = null;
			// Line settings are cached from the line data for the getters.
			_linecolor = _linedata.LineColor;
			_linestyle = _linedata.LineStyle;
			_lineweight = _linedata.LineWeight;
			_image = null;
			_imageFile = null;
			_lineSpace = -1;
			_barBaseData = null;
		}

		internal void SetContext(PictureField field)
		{
			_isCrossSectionControl = false;
			_pagefield = field;
			_bounddata = field.bounddata;
			_textdata = null;
			_checkdata = null;
			_linedata = null;
			_linebasedata = null;
			_imagedata = field.imagedata;
			_shapedata = null;
			_colordata = null;
			_srPageRows = null;
			_crossSectionData = null;
			_vertex = CrossSectionVertex.None;
			_forecolor = Color.Transparent;
			_backcolor = _imagedata.BackColor;
			_value = null;
			_text = null;
			_linecolor = Color.Transparent;
			_linestyle = LineStyle.Solid;
			_lineweight = 0.0f;
			// Both the image and its path are cached; the Image and ImageFilePath setters change
			// the field, not these copies.
			_image = field.image;
			_imageFile = field.imageFile;
			_lineSpace = -1;
			_barBaseData = null;
		}

		internal void SetContext(RichTextField field, bool useMetafile)
		{
			_isCrossSectionControl = false;
			_pagefield = field;
			_bounddata = field.bounddata;
			_textdata = null;
			_checkdata = null;
			_linedata = null;
			_linebasedata = null;
			_imagedata = null;
			_shapedata = null;
			_colordata = field.colordata;
			_srPageRows = null;
			_crossSectionData = null;
			_vertex = CrossSectionVertex.None;
			_forecolor = field.colordata.ForeColor;
			_backcolor = field.colordata.BackColor;
			_value = null;
			_text = null;
			_linecolor = Color.Transparent;
			_linestyle = LineStyle.Solid;
			_lineweight = 0.0f;
			// The rich text is rendered to an image while binding, so each rebind renders again;
			// useMetafile is passed through from the caller.
			_image = obtaDexGraphics.RenderRTF(ref field, useMetafile);
			_imageFile = null;
			_lineSpace = -1;
			_barBaseData = null;
		}

		internal void SetContext(ShapeField field)
		{
			_isCrossSectionControl = false;
			_pagefield = field;
			_bounddata = field.bounddata;
			_textdata = null;
			_checkdata = null;
			_linedata = null;
			_linebasedata = null;
			_imagedata = null;
			_shapedata = field.shapedata;
			_colordata = null;
			_srPageRows = null;
			_crossSectionData = null;
			_vertex = CrossSectionVertex.None;
			_forecolor = Color.Transparent;
			_backcolor = _shapedata.BackColor;
			_value = null;
			_text = null;
			_linecolor = _shapedata.LineColor;
			_linestyle = _shapedata.LineStyle;
			_lineweight = _shapedata.LineWeight;
			_image = null;
			_imageFile = null;
			_lineSpace = -1;
			_barBaseData = null;
		}

		internal void SetContext(CrossSectionField field)
		{
			// The only binding that sets this flag; vertex and line settings come from the
			// cross-section field.
			_isCrossSectionControl = true;
			_pagefield = field;
			_bounddata = field.bounddata;
			_textdata = null;
			_checkdata = null;
			_linedata = null;
			_linebasedata = null;
			_imagedata = null;
			_shapedata = null;
			_colordata = null;
			_srPageRows = null;
			_crossSectionData = field.crossSectionData;
			_vertex = field.Info.Vertex;
			_forecolor = Color.Transparent;
			_backcolor = _crossSectionData.BackColor;
			_value = null;
			_text = null;
			_linecolor = _crossSectionData.LineColor;
			_linestyle = _crossSectionData.LineStyle;
			_lineweight = _crossSectionData.LineWeight;
			_image = null;
			_imageFile = null;
			_lineSpace = -1;
			_barBaseData = null;
		}

		internal void SetContext(LabelField field)
		{
			_isCrossSectionControl = false;
			_pagefield = field;
			_bounddata = field.bounddata;
			_textdata = field.textdata;
			_checkdata = null;
			_linedata = null;
			_linebasedata = null;
			_imagedata = null;
			_shapedata = null;
			_colordata = field.colordata;
			_srPageRows = null;
			_crossSectionData = null;
			_vertex = CrossSectionVertex.None;
			_forecolor = field.colordata.ForeColor;
			_backcolor = field.colordata.BackColor;
			// Laid-out lines take priority; only when there are none does the raw value supply the
			// text.
			TextLineBase[] lines = field.TextLines;

			if (!ProcessLines(ref lines, ref _text, ref _value))
			{
				_value = field.Value;
				// Null and DBNull both give an empty text; any other value uses its ToString.
				if (_value != null && (_value != DBNull.Value))
				{
					_text = _value.ToString();
				}
				else
				{
					_text = String.Empty;
				}
			}

			_linecolor = Color.Transparent;
			_linestyle = LineStyle.Solid;
			_lineweight = 0.0f;
			_image = null;
			_imageFile = null;
			_lineSpace = -1;
			_barBaseData = null;
		}

		/// <summary>
		/// Rebuilds the text from laid-out lines. The value becomes an empty string, and the text
		/// spans the last line's Data from the first line's start to the end of the last line, or
		/// stays empty when that Data is null. Example: first start 4, last start 10 with length 5
		/// gives end 15 and Substring(4, 11). Returns false for null or empty lines, so the caller
		/// falls back to the field's value.
		/// </summary>
		private bool ProcessLines(ref TextLineBase[] lines, ref string text, ref Object value)
		{
			if (lines != null && lines.Length != 0)
			{
				value = "";

				text = "";
				TextLineBase tlb = lines[lines.Length - 1];
				if (tlb.Data != null)
				{
					string baseStr = tlb.Data;
					int firstIndex = lines[0].StartIndex;
					int endIndex = tlb.StartIndex + tlb.Length;
					_text = baseStr.Substring(firstIndex, endIndex - firstIndex);
				}

				return true;
			}
			else
				return false;
		}

		internal void SetContext(TextBoxField field)
		{
			_isCrossSectionControl = false;
			_pagefield = field;
			_bounddata = field.bounddata;
			_textdata = field.textdata;
			_checkdata = null;
			_linedata = null;
			_linebasedata = null;
			_imagedata = null;
			_shapedata = null;
			_colordata = field.colordata;
			_srPageRows = null;
			_crossSectionData = null;
			_vertex = CrossSectionVertex.None;
			_forecolor = field.colordata.ForeColor;
			_backcolor = field.colordata.BackColor;
			TextLineBase[] lines = field.TextLines;

			if (!ProcessLines(ref lines, ref _text, ref _value))
			{
				_value = field.Value;

				// Unlike a label, a text box formats the raw value with its output format.
				_text = TextBoxInfo.GetString(_value, _textdata.OutputFormat);
			}

			_linecolor = Color.Transparent;
			_linestyle = LineStyle.Solid;
			_lineweight = 0.0f;
			_image = null;
			_imageFile = null;
			// Only a text box sets a line height: its LineSpace times 72, so 0.25 gives 18.
			_lineSpace = field.Info.LineSpace * 72f;
			_barBaseData = null;
		}

		internal void SetContext(PageSRField field)
		{
			_isCrossSectionControl = false;
			_pagefield = field;
			_bounddata = field.bounddata;
			_textdata = null;
			_checkdata = null;
			_linedata = null;
			_linebasedata = null;
			_imagedata = null;
			_shapedata = null;
			_colordata = null;
			// Keeps the sub-report rows so ChildSectionContext can walk them.
			_srPageRows = field.pageRows;
			_crossSectionData = null;
			_vertex = CrossSectionVertex.None;
			_forecolor = Color.Transparent;
			_backcolor = Color.Transparent;
			_value = null;
			_text = null;
			_linecolor = Color.Transparent;
			_linestyle = LineStyle.Solid;
			_lineweight = 0.0f;
			_image = null;
			_imageFile = null;
			_lineSpace = -1;
			_barBaseData = null;
		}

		internal void SetContext(BarcodeField field)
		{
			_isCrossSectionControl = false;
			_pagefield = field;
			_bounddata = field.bounddata;
			_textdata = null;
			_checkdata = null;
			_linedata = null;
			_linebasedata = null;
			_imagedata = null;
			_shapedata = null;
			_colordata = field.colorData;
			_srPageRows = null;
			_crossSectionData = null;
			_vertex = CrossSectionVertex.None;
			_forecolor = field.colorData.ForeColor;
			_backcolor = field.colorData.BackColor;
			_value = null;
			_text = null;
			_linecolor = Color.Transparent;
			_linestyle = LineStyle.Solid;
			_lineweight = 0.0f;
			// Cleared first so it stays null when no barcode graphics are available.
			_barBaseData = null;

			BarcodeGraphics bg = BarcodeField.GetBarcodeGraphics(field);

			if (bg != null)
			{

				_barBaseData = field.barBaseData;

				float dpiX = _barBaseData.DpiX;
				float dpiY = _barBaseData.DpiY;

				// The code text is rendered at the barcode's own DPI.
				_image = bg.SaveAsBitmap(field.codeText, dpiX, dpiY);

				// With auto-size on, the bounds follow the bitmap: pixels divided by DPI, then
				// ScaleToDpi. A 192 px wide image at 96 DPI gives 2 before scaling, and Width and
				// Height then report the new size.
				if (_image != null && _barBaseData.AutoSize)
				{
					_bounddata.Width = obtaDexGraphics.ScaleToDpi(_image.Width / dpiX);
					_bounddata.Height = obtaDexGraphics.ScaleToDpi(_image.Height / dpiY);
				}

			}
			else
			{
				_image = null;
			}


			_imageFile = null;
			_lineSpace = -1;
		}

		internal void SetContext(ChartField field)
		{
			_isCrossSectionControl = false;
			_pagefield = field;
			_bounddata = field.bounddata;
			_textdata = null;
			_checkdata = null;
			_linedata = null;
			_linebasedata = null;
			_imagedata = null;
			_shapedata = null;
			_colordata = null;
			_srPageRows = null;
			_crossSectionData = null;
			_vertex = CrossSectionVertex.None;
			_forecolor = Color.Transparent;
			_backcolor = Color.Transparent;
			_value = null;
			_text = null;
			_linecolor = Color.Transparent;
			_linestyle = LineStyle.Solid;
			_lineweight = 0.0f;
			// A chart supplies a ready image and no other data.
			_image = field.ChartImage;
			_imageFile = null;
			_lineSpace = -1;
			_barBaseData = null;
		}
	}
}
