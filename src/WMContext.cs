using System.Drawing;
using System.Data.Bind_zm;

namespace DataReports
{
	/// <summary>
	/// A watermark shown through the control interface over the whole print area; it reports itself
	/// as a text box so drivers draw it through the text path.
	/// </summary>
	public class WMContext : ControlContext
	{
		private RectangleF _printBound_pm;
		private WaterMark _wMark_pm;

		public WMContext(WaterMark wMark_pm, RectangleF printBound)
		{
			_wMark_pm = wMark_pm;
			_printBound_pm = printBound;
		}

		/// <summary>
		/// Bounds come from the print area passed in, not from any field.
		/// </summary>
		public override float X { get { return _printBound_pm.X; } }
		public override float Y { get { return _printBound_pm.Y; } }
		public override float Width { get { return _printBound_pm.Width; } }
		public override float Height { get { return _printBound_pm.Height; } }

		/// <summary>
		/// Setters here are no-ops: the watermark is read-only through this view.
		/// </summary>
		public override bool Visible
		{
			get { return _wMark_pm.Visible; }
			set { }
		}

		public override Border Border
		{
			get { return null; }
			set { }
		}

		public override Color ForeColor
		{
			get { return _wMark_pm.ForeColor; }
			set { }
		}

		public override Color BackColor
		{
			get { return Color.Transparent; }
			set { }
		}

		public override Font Font
		{
			get { return _wMark_pm.Font; }
			set { }
		}

		public override int TextTransparency { get { return _wMark_pm.TextTransparency; } }
		public override int ImageTransparency { get { return _wMark_pm.ImageTransparency; } }

		public override ContentAlignment TextAlign
		{
			get { return _wMark_pm.TextAlign; }
			set { }
		}

		public override bool RightToLeft
		{
			get { return _wMark_pm.RightToLeft; }
			set { }
		}

		public override Angle TextAngle
		{
			get { return _wMark_pm.StdTxtAngle_zm; }
			set { }
		}

		public override string Text
		{
			get { return _wMark_pm.Text; }
			set { }
		}

		public override PictureAlignment PictureAlignment
		{
			get { return _wMark_pm.ImageAlignment; }
			set { }
		}

		public override SizeMode SizeMode
		{
			get { return _wMark_pm.ImageSizeMode; }
			set { }
		}

		public override Image Image
		{
			get { return _wMark_pm.Image; }
			set { }
		}

		/// <summary>
		/// Always a text box, even when the watermark carries only an image.
		/// </summary>
		public override ControlType ControlType { get { return ControlType.TextBox; } }
	}
}
