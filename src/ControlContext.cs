using System;
using System.Text;
using System.Drawing;
using System.Data.Bind_zm;
using DataReports.Barcodes;

namespace DataReports
{
	/// <summary>
	/// A reusable view over one laid-out page field; each SetContext overload repoints every cached
	/// reference and value at a new field, so one instance can walk many items in turn. Getters
	/// return what was cached at SetContext time; setters write through to the field's data, so a
	/// set is not seen by the getter until SetContext runs again.
	/// </summary>
	public class ControlContext
	{
		private BoundData _bounddata_pm;
		private TextData _textdata_pm;
		private CheckData _checkdata_pm;
		private LineData _linedata_pm;
		private LineBaseData _linebasedata_pm;
		private ImageData _imagedata_pm;
		private ShapeData _shapedata_pm;
		private ColorData _colordata_pm;
		private CrossSectionData _crossSectionData_pm;
		private CrossSectionVertex_zm _vertex;
		private PageField _pagefield_pm;
		private Color _forecolor_pm;
		private Color _backcolor_pm;
		private Object _value_pm;
		private Color _linecolor_pm;
		private LineStyle _linestyle_pm;
		private float _lineweight_pm;
		private Image _image_pm;
		private string _imageFile_pm;
		private PageRowCollection _srPageRows_pm;
		private string _text_pm;
		private float _lineSpace_pm;
		private BarBaseData _barBaseData_pm;
		private bool _isCrossSectionControl_pm;

		public ControlContext()
		{
			// -1 marks "no line height"; only the text box overload stores a real value.
			_lineSpace_pm = -1;
		}

		/// <summary>
		/// These four require a prior SetContext call; on a fresh instance the bound data is null
		/// and they throw.
		/// </summary>
		public virtual float X { get { return _bounddata_pm.X; } }
		public virtual float Y { get { return _bounddata_pm.Y; } }
		public virtual float Width { get { return _bounddata_pm.Width; } }
		public virtual float Height { get { return _bounddata_pm.Height; } }

		public virtual bool Visible
		{
			get { return _pagefield_pm.visible; }
			set { _pagefield_pm.visible = value; }
		}

		public virtual Border Border
		{
			get { return _pagefield_pm.border; }
			set { _pagefield_pm.border = value; }
		}

		/// <summary>
		/// The getter returns the color cached at SetContext, so after a set it still reports the
		/// old color until the context is rebuilt.
		/// </summary>
		public virtual Color ForeColor
		{
			get { return _forecolor_pm; }
			set
			{
				if (_colordata_pm != null)
				{
					_colordata_pm.ForeColor = value;
				}
			}
		}

		/// <summary>
		/// Only the first non-null data holder is written, in the order color, image,
		/// cross-section; for kinds with none of them, such as lines or charts, the set is dropped.
		/// </summary>
		public virtual Color BackColor
		{
			get { return _backcolor_pm; }
			set
			{
				if (_colordata_pm != null)
				{
					_colordata_pm.BackColor = value;
				}
				else if (_imagedata_pm != null)
				{
					_imagedata_pm.BackColor = value;
				}
				else if (_crossSectionData_pm != null)
				{
					_crossSectionData_pm.BackColor = value;
				}
			}
		}

		public virtual Font Font
		{
			get
			{
				if (_textdata_pm != null)
				{
					return _textdata_pm.Font;
				}
				else
					return null;
			}
			set
			{
				if (_textdata_pm != null)
				{
					_textdata_pm.Font = value;
				}
			}
		}

		/// <summary>
		/// Always 0 here; only the watermark view reports real transparency.
		/// </summary>
		public virtual int TextTransparency { get { return 0; } }
		public virtual int ImageTransparency { get { return 0; } }
		/// <summary>
		/// In points: the field's line spacing times 72, which turns inches into points, e.g. 0.25
		/// becomes 18. It is -1 for every kind except a text box.
		/// </summary>
		public float LineHeight { get { return _lineSpace_pm; } }

		public string OutputFormat
		{
			get
			{
				if (_textdata_pm != null)
				{
					return _textdata_pm.OutputFormat;
				}
				else
					return null;
			}
			set
			{
				if (_textdata_pm != null)
				{
					_textdata_pm.OutputFormat = value;
				}
			}
		}

		public virtual ContentAlignment TextAlign
		{
			get
			{
				if (_textdata_pm != null)
				{
					return _textdata_pm.TextAlign;
				}
				else
					return ContentAlignment.TopLeft;
			}
			set
			{
				if (_textdata_pm != null)
				{
					_textdata_pm.TextAlign = value;
				}
			}
		}

		public bool WordWrap
		{
			get
			{
				if (_textdata_pm != null)
				{
					return _textdata_pm.WordWrap;
				}
				else
					return false;
			}
			set
			{
				if (_textdata_pm != null)
				{
					_textdata_pm.WordWrap = value;
				}
			}
		}

		public virtual bool RightToLeft
		{
			get
			{
				if (_textdata_pm != null)
				{
					return _textdata_pm.RightToLeft;
				}
				else
					return false;
			}
			set
			{
				if (_textdata_pm != null)
				{
					_textdata_pm.RightToLeft = value;
				}
			}
		}

		public virtual Angle TextAngle
		{
			get
			{
				if (_textdata_pm != null)
				{
					return _textdata_pm.Angle;
				}
				else
					return Angle.Angle0;
			}
			set
			{
				if (_textdata_pm != null)
				{
					_textdata_pm.Angle = value;
				}
			}
		}

		/// <summary>
		/// Empty for every kind except a check box.
		/// </summary>
		public RectangleF CheckBound_zm
		{
			get
			{
				if (_checkdata_pm != null)
				{
					return _checkdata_pm.CheckBound;
				}
				else
					return RectangleF.Empty;
			}
		}

		public RectangleF StringBound_zm
		{
			get
			{
				if (_checkdata_pm != null)
				{
					return _checkdata_pm.StringBound;
				}
				else
					return RectangleF.Empty;
			}
		}

		public virtual string Text
		{
			get { return _text_pm; }
			// Goes through Value, so the new text is kept only for text boxes and labels; for any
			// other kind it is ignored.
			set { Value = value; }
		}

		public bool Checked
		{
			get
			{
				if (_pagefield_pm.Type == ControlType.CheckBox)
				{
					return ((CheckBoxField)_pagefield_pm).Checked;
				}
				else
					return false;
			}
			set
			{
				if (_pagefield_pm.Type == ControlType.CheckBox)
				{
					((CheckBoxField)_pagefield_pm).Checked = value;
				}
			}
		}

		/// <summary>
		/// Only text boxes and labels accept a value. The cast to string throws if a non-string
		/// object is assigned.
		/// </summary>
		public Object Value
		{
			get { return _value_pm; }
			set
			{
				switch (ControlType)
				{
					case ControlType.TextBox:
					case ControlType.Label:
						// Laid-out lines are dropped so the new value is shown rather than the old
						// split text.
						_pagefield_pm.TextLines = null;
						_pagefield_pm.Value = value;
						_value_pm = value;
						_text_pm = (value != null) ? (string)value : string.Empty;
						break;
				}
			}
		}

		/// <summary>
		/// Written to the first of line, shape or cross-section data that is present; the getter
		/// keeps the value cached at SetContext.
		/// </summary>
		public Color LineColor
		{
			get { return _linecolor_pm; }
			set
			{
				if (_linedata_pm != null)
				{
					_linedata_pm.LineColor = value;
				}
				else if (_shapedata_pm != null)
				{
					_shapedata_pm.LineColor = value;
				}
				else if (_crossSectionData_pm != null)
				{
					_crossSectionData_pm.LineColor = value;
				}
			}
		}

		public LineStyle LineStyle
		{
			get { return _linestyle_pm; }
			set
			{
				if (_linedata_pm != null)
				{
					_linedata_pm.LineStyle = value;
				}
				else if (_shapedata_pm != null)
				{
					_shapedata_pm.LineStyle = value;
				}
				else if (_crossSectionData_pm != null)
				{
					_crossSectionData_pm.LineStyle = value;
				}
			}
		}

		public float LineWeight
		{
			get { return _lineweight_pm; }
			set
			{
				if (_linedata_pm != null)
				{
					_linedata_pm.LineWeight = value;
				}
				else if (_shapedata_pm != null)
				{
					_shapedata_pm.LineWeight = value;
				}
				else if (_crossSectionData_pm != null)
				{
					_crossSectionData_pm.LineWeight = value;
				}
			}
		}

		/// <summary>
		/// The X1..Y2 endpoints are set only for lines; other kinds report 0.
		/// </summary>
		public float X1
		{
			get
			{
				if (_linebasedata_pm != null)
				{
					return _linebasedata_pm.X1;
				}
				else
					return 0;
			}
		}

		public float X2
		{
			get
			{
				if (_linebasedata_pm != null)
				{
					return _linebasedata_pm.X2;
				}
				else
					return 0;
			}
		}

		public float Y1
		{
			get
			{
				if (_linebasedata_pm != null)
				{
					return _linebasedata_pm.Y1;
				}
				else
					return 0;
			}
		}

		public float Y2
		{
			get
			{
				if (_linebasedata_pm != null)
				{
					return _linebasedata_pm.Y2;
				}
				else
					return 0;
			}
		}

		public virtual PictureAlignment PictureAlignment
		{
			get
			{
				if (_imagedata_pm != null)
				{
					return _imagedata_pm.PictureAlignment;
				}
				else
					return PictureAlignment.TopLeft;
			}
			set
			{
				if (_imagedata_pm != null)
				{
					_imagedata_pm.PictureAlignment = value;
				}
			}
		}

		public virtual SizeMode SizeMode
		{
			get
			{
				if (_imagedata_pm != null)
				{
					return _imagedata_pm.SizeMode;
				}
				else
					return SizeMode.Clip;
			}
			set
			{
				if (_imagedata_pm != null)
				{
					_imagedata_pm.SizeMode = value;
				}
			}
		}

		public virtual Image Image
		{
			get { return _image_pm; }
			set
			{
				if (ControlType == ControlType.Picture)
					((PictureField)_pagefield_pm).image = value;
			}
		}

		public string ImageFilePath
		{
			get { return _imageFile_pm; }
			set
			{
				if (ControlType == ControlType.Picture)
					((PictureField)_pagefield_pm).imageFile = value;
			}
		}

		public ShapeStyle ShapeStyle
		{
			get
			{
				if (_shapedata_pm != null)
				{
					return _shapedata_pm.ShapeStyle;
				}
				else
					return ShapeStyle.Rectangle;
			}
			set
			{
				if (_shapedata_pm != null)
				{
					_shapedata_pm.ShapeStyle = value;
				}
			}
		}

		public virtual ControlType ControlType { get { return _pagefield_pm.Type; } }

		/// <summary>
		/// 96 dpi and auto size are the defaults when no barcode was rendered.
		/// </summary>
		public float BarcodeDpiX
		{
			get
			{
				if (_barBaseData_pm != null)
				{
					return _barBaseData_pm.DpiX;
				}
				else
					return 96;
			}
		}
		public float BarcodeDpiY
		{
			get
			{
				if (_barBaseData_pm != null)
				{
					return _barBaseData_pm.DpiY;
				}
				else
					return 96;
			}
		}
		public bool BarcodeAutoSize
		{
			get
			{
				if (_barBaseData_pm != null)
				{
					return _barBaseData_pm.AutoSize;
				}
				else
					return true;
			}
		}

		public Orientation BarcodeOrientation
		{
			get
			{
				if (_barBaseData_pm != null)
				{
					return _barBaseData_pm.Orientation;
				}
				else
					return Orientation.Angle0;
			}
		}

		public CrossSectionVertex_zm Vertex_zm { get { return _vertex; } }

		public bool IsCrossSectionControl { get { return _isCrossSectionControl_pm; } }

		/// <summary>
		/// Returns -1, not 0, when this is not a sub-report, so callers can tell "no children" from
		/// "not a container".
		/// </summary>
		public int ChildSectionCount
		{
			get
			{
				if (ControlType == ControlType.SubReport && _srPageRows_pm != null)
				{
					return _srPageRows_pm.Count;
				}
				else
					return -1;
			}
		}

		/// <summary>
		/// Fills the given section context with the sub-report's row at index; returns false for an
		/// index out of range or a non-sub-report, and then the context is left unchanged.
		/// </summary>
		public bool ChildSectionContext(SectionContext context, int index)
		{
			if (ChildSectionCount != -1 && index > -1 && index < ChildSectionCount)
			{
				context.SetContext(_srPageRows_pm.Item(index));
				return true;
			}
			else
				return false;
		}

		internal void SetContext(CheckBoxField field_pm)
		{
			_isCrossSectionControl_pm = false;
			_pagefield_pm = field_pm;
			_bounddata_pm = field_pm.bounddata;
			_textdata_pm = field_pm.textdata;
			_checkdata_pm = field_pm.checkdata;
			_linedata_pm = null;
			_linebasedata_pm = null;
			_imagedata_pm = null;
			_shapedata_pm = null;
			_colordata_pm = field_pm.colordata;
			_srPageRows_pm = null;
			_crossSectionData_pm = null;
			_vertex = CrossSectionVertex_zm.None;
			// The color data must be present; a null here throws.
			_forecolor_pm = field_pm.colordata.ForeColor;
			_backcolor_pm = field_pm.colordata.BackColor;
			_value_pm = null;
			// Check box text comes from the check data, never from the value.
			_text_pm = _checkdata_pm.Text;
			_linecolor_pm = Color.Transparent;
			_linestyle_pm = LineStyle.Solid;
			_lineweight_pm = 0.0f;
			_image_pm = null;
			_imageFile_pm = null;
			_lineSpace_pm = -1;
			_barBaseData_pm = null;
		}

		internal void SetContext(LineField field_pm)
		{
			_isCrossSectionControl_pm = false;
			_pagefield_pm = field_pm;
			_bounddata_pm = field_pm.bounddata;
			_textdata_pm = null;
			_linedata_pm = field_pm.linedata;
			_linebasedata_pm = field_pm.linebasedata;
			_checkdata_pm = null;
			_imagedata_pm = null;
			_shapedata_pm = null;
			_colordata_pm = null;
			_srPageRows_pm = null;
			_crossSectionData_pm = null;
			_vertex = CrossSectionVertex_zm.None;
			_forecolor_pm = Color.Transparent;
			_backcolor_pm = Color.Transparent;
			_value_pm = null;
			_text_pm = null;
			_linecolor_pm = _linedata_pm.LineColor;
			_linestyle_pm = _linedata_pm.LineStyle;
			_lineweight_pm = _linedata_pm.LineWeight;
			_image_pm = null;
			_imageFile_pm = null;
			_lineSpace_pm = -1;
			_barBaseData_pm = null;
		}

		internal void SetContext(PictureField field_pm)
		{
			_isCrossSectionControl_pm = false;
			_pagefield_pm = field_pm;
			_bounddata_pm = field_pm.bounddata;
			_textdata_pm = null;
			_checkdata_pm = null;
			_linedata_pm = null;
			_linebasedata_pm = null;
			_imagedata_pm = field_pm.imagedata;
			_shapedata_pm = null;
			_colordata_pm = null;
			_srPageRows_pm = null;
			_crossSectionData_pm = null;
			_vertex = CrossSectionVertex_zm.None;
			_forecolor_pm = Color.Transparent;
			_backcolor_pm = _imagedata_pm.BackColor;
			_value_pm = null;
			_text_pm = null;
			_linecolor_pm = Color.Transparent;
			_linestyle_pm = LineStyle.Solid;
			_lineweight_pm = 0.0f;
			_image_pm = field_pm.image;
			_imageFile_pm = field_pm.imageFile;
			_lineSpace_pm = -1;
			_barBaseData_pm = null;
		}

		internal void SetContext(RichTextField field_pm, bool useMetafile)
		{
			_isCrossSectionControl_pm = false;
			_pagefield_pm = field_pm;
			_bounddata_pm = field_pm.bounddata;
			_textdata_pm = null;
			_checkdata_pm = null;
			_linedata_pm = null;
			_linebasedata_pm = null;
			_imagedata_pm = null;
			_shapedata_pm = null;
			_colordata_pm = field_pm.colordata;
			_srPageRows_pm = null;
			_crossSectionData_pm = null;
			_vertex = CrossSectionVertex_zm.None;
			_forecolor_pm = field_pm.colordata.ForeColor;
			_backcolor_pm = field_pm.colordata.BackColor;
			_value_pm = null;
			_text_pm = null;
			_linecolor_pm = Color.Transparent;
			_linestyle_pm = LineStyle.Solid;
			_lineweight_pm = 0.0f;
			// The rich text is rendered into an image at once, so every context switch to a rich
			// text field pays for a render.
			_image_pm = obtaDexGraphics_zm.RenderRTF(ref field_pm, useMetafile);
			_imageFile_pm = null;
			_lineSpace_pm = -1;
			_barBaseData_pm = null;
		}

		internal void SetContext(ShapeField field_pm)
		{
			_isCrossSectionControl_pm = false;
			_pagefield_pm = field_pm;
			_bounddata_pm = field_pm.bounddata;
			_textdata_pm = null;
			_checkdata_pm = null;
			_linedata_pm = null;
			_linebasedata_pm = null;
			_imagedata_pm = null;
			_shapedata_pm = field_pm.shapedata;
			_colordata_pm = null;
			_srPageRows_pm = null;
			_crossSectionData_pm = null;
			_vertex = CrossSectionVertex_zm.None;
			_forecolor_pm = Color.Transparent;
			_backcolor_pm = _shapedata_pm.BackColor;
			_value_pm = null;
			_text_pm = null;
			_linecolor_pm = _shapedata_pm.LineColor;
			_linestyle_pm = _shapedata_pm.LineStyle;
			_lineweight_pm = _shapedata_pm.LineWeight;
			_image_pm = null;
			_imageFile_pm = null;
			_lineSpace_pm = -1;
			_barBaseData_pm = null;
		}

		internal void SetContext(CrossSectionField field_pm)
		{
			_isCrossSectionControl_pm = true;
			_pagefield_pm = field_pm;
			_bounddata_pm = field_pm.bounddata;
			_textdata_pm = null;
			_checkdata_pm = null;
			_linedata_pm = null;
			_linebasedata_pm = null;
			_imagedata_pm = null;
			_shapedata_pm = null;
			_colordata_pm = null;
			_srPageRows_pm = null;
			_crossSectionData_pm = field_pm.crossSectionData;
			_vertex = field_pm.Info.Vertex;
			_forecolor_pm = Color.Transparent;
			_backcolor_pm = _crossSectionData_pm.BackColor;
			_value_pm = null;
			_text_pm = null;
			_linecolor_pm = _crossSectionData_pm.LineColor;
			_linestyle_pm = _crossSectionData_pm.LineStyle;
			_lineweight_pm = _crossSectionData_pm.LineWeight;
			_image_pm = null;
			_imageFile_pm = null;
			_lineSpace_pm = -1;
			_barBaseData_pm = null;
		}

		internal void SetContext(LabelField field_pm)
		{
			_isCrossSectionControl_pm = false;
			_pagefield_pm = field_pm;
			_bounddata_pm = field_pm.bounddata;
			_textdata_pm = field_pm.textdata;
			_checkdata_pm = null;
			_linedata_pm = null;
			_linebasedata_pm = null;
			_imagedata_pm = null;
			_shapedata_pm = null;
			_colordata_pm = field_pm.colordata;
			_srPageRows_pm = null;
			_crossSectionData_pm = null;
			_vertex = CrossSectionVertex_zm.None;
			_forecolor_pm = field_pm.colordata.ForeColor;
			_backcolor_pm = field_pm.colordata.BackColor;
			TextLineBase[] lines_pm = field_pm.TextLines;

			// Laid-out lines win over the raw value; only when there are none is the value
			// formatted.
			if (!ProcessLines_pm(ref lines_pm, ref _text_pm, ref _value_pm))
			{
				_value_pm = field_pm.Value;
				// DBNull is treated as empty, the same as null.
				if (_value_pm != null && (_value_pm != DBNull.Value))
				{
					_text_pm = _value_pm.ToString();
				}
				else
				{
					_text_pm = String.Empty;
				}
			}

			_linecolor_pm = Color.Transparent;
			_linestyle_pm = LineStyle.Solid;
			_lineweight_pm = 0.0f;
			_image_pm = null;
			_imageFile_pm = null;
			_lineSpace_pm = -1;
			_barBaseData_pm = null;
		}

		/// <summary>
		/// Returns true when laid-out lines exist. Then text and value start empty, and the text
		/// becomes the span from the first line's start to the end of the last line, taken from the
		/// last line's source string. The ref text argument is unused; the field is written
		/// directly.
		/// </summary>
		private bool ProcessLines_pm(ref TextLineBase[] lines_pm, ref string text_pm, ref Object value_pm)
		{
			if (lines_pm != null && lines_pm.Length != 0)
			{
				value_pm = "";

				text_pm = "";
				// Only the last line's Data is read, on the premise that all lines share one
				// source string.
				TextLineBase tlb = lines_pm[lines_pm.Length - 1];
				if (tlb.Data != null)
				{
					string baseStr = tlb.Data;
					int firstIndex = lines_pm[0].StartIndex;
					int secondIndex = tlb.StartIndex + tlb.Length;
					// E.g. first start 5, last start 20 with length 8: the span is Substring(5,
					// 23).
					_text_pm = baseStr.Substring(firstIndex, secondIndex - firstIndex);
				}

				return true;
			}
			else
				return false;
		}

		internal void SetContext(TextBoxField field_pm)
		{
			_isCrossSectionControl_pm = false;
			_pagefield_pm = field_pm;
			_bounddata_pm = field_pm.bounddata;
			_textdata_pm = field_pm.textdata;
			_checkdata_pm = null;
			_linedata_pm = null;
			_linebasedata_pm = null;
			_imagedata_pm = null;
			_shapedata_pm = null;
			_colordata_pm = field_pm.colordata;
			_srPageRows_pm = null;
			_crossSectionData_pm = null;
			_vertex = CrossSectionVertex_zm.None;
			_forecolor_pm = field_pm.colordata.ForeColor;
			_backcolor_pm = field_pm.colordata.BackColor;
			TextLineBase[] lines_pm = field_pm.TextLines;

			if (!ProcessLines_pm(ref lines_pm, ref _text_pm, ref _value_pm))
			{
				_value_pm = field_pm.Value;

				// A text box applies its output format, whereas a label uses plain ToString.
				_text_pm = TextBoxInfo.GetString(_value_pm, _textdata_pm.OutputFormat);
			}

			_linecolor_pm = Color.Transparent;
			_linestyle_pm = LineStyle.Solid;
			_lineweight_pm = 0.0f;
			_image_pm = null;
			_imageFile_pm = null;
			_lineSpace_pm = field_pm.Info.LineSpace * 72f;
			_barBaseData_pm = null;
		}

		internal void SetContext(PageSRField field_pm)
		{
			_isCrossSectionControl_pm = false;
			_pagefield_pm = field_pm;
			_bounddata_pm = field_pm.bounddata;
			_textdata_pm = null;
			_checkdata_pm = null;
			_linedata_pm = null;
			_linebasedata_pm = null;
			_imagedata_pm = null;
			_shapedata_pm = null;
			_colordata_pm = null;
			_srPageRows_pm = field_pm.pageRows;
			_crossSectionData_pm = null;
			_vertex = CrossSectionVertex_zm.None;
			_forecolor_pm = Color.Transparent;
			_backcolor_pm = Color.Transparent;
			_value_pm = null;
			_text_pm = null;
			_linecolor_pm = Color.Transparent;
			_linestyle_pm = LineStyle.Solid;
			_lineweight_pm = 0.0f;
			_image_pm = null;
			_imageFile_pm = null;
			_lineSpace_pm = -1;
			_barBaseData_pm = null;
		}

		internal void SetContext(BarcodeField field_pm)
		{
			_isCrossSectionControl_pm = false;
			_pagefield_pm = field_pm;
			_bounddata_pm = field_pm.bounddata;
			_textdata_pm = null;
			_checkdata_pm = null;
			_linedata_pm = null;
			_linebasedata_pm = null;
			_imagedata_pm = null;
			_shapedata_pm = null;
			_colordata_pm = field_pm.colorData;
			_srPageRows_pm = null;
			_crossSectionData_pm = null;
			_vertex = CrossSectionVertex_zm.None;
			_forecolor_pm = field_pm.colorData.ForeColor;
			_backcolor_pm = field_pm.colorData.BackColor;
			_value_pm = null;
			_text_pm = null;
			_linecolor_pm = Color.Transparent;
			_linestyle_pm = LineStyle.Solid;
			_lineweight_pm = 0.0f;
			// Stays null when no barcode renderer is available, so the barcode getters then fall
			// back to their defaults.
			_barBaseData_pm = null;

			BarcodeGraphics bg = BarcodeField.GetBarcodeGraphics(field_pm);

			if (bg != null)
			{

				_barBaseData_pm = field_pm.barBaseData;

				float dpiX = _barBaseData_pm.DpiX;
				float dpiY = _barBaseData_pm.DpiY;

				_image_pm = bg.SaveAsBitmap(field_pm.codeText, dpiX, dpiY);

				if (_image_pm != null && _barBaseData_pm.AutoSize)
				{
					// With auto size the field's stored bounds are overwritten to the bitmap size:
					// pixels divided by dpi give inches, which are then scaled, e.g. 300 px at 300
					// dpi is 1 inch.
					_bounddata_pm.Width = obtaDexGraphics_zm.ScaleToDpi_zm(_image_pm.Width / dpiX);
					_bounddata_pm.Height = obtaDexGraphics_zm.ScaleToDpi_zm(_image_pm.Height / dpiY);
				}

			}
			else
			{
				_image_pm = null;
			}


			_imageFile_pm = null;
			_lineSpace_pm = -1;
		}

		internal void SetContext(ChartField field_pm)
		{
			_isCrossSectionControl_pm = false;
			_pagefield_pm = field_pm;
			_bounddata_pm = field_pm.bounddata;
			_textdata_pm = null;
			_checkdata_pm = null;
			_linedata_pm = null;
			_linebasedata_pm = null;
			_imagedata_pm = null;
			_shapedata_pm = null;
			_colordata_pm = null;
			_srPageRows_pm = null;
			_crossSectionData_pm = null;
			_vertex = CrossSectionVertex_zm.None;
			_forecolor_pm = Color.Transparent;
			_backcolor_pm = Color.Transparent;
			_value_pm = null;
			_text_pm = null;
			_linecolor_pm = Color.Transparent;
			_linestyle_pm = LineStyle.Solid;
			_lineweight_pm = 0.0f;
			_image_pm = field_pm.ChartImage;
			_imageFile_pm = null;
			_lineSpace_pm = -1;
			_barBaseData_pm = null;
		}
	}
}
