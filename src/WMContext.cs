/*
 * Presents a watermark as a control context so it can be read through the same members as page
 * controls. Bounds come from the print bound given to the constructor and appearance from the
 * watermark, while every overridden setter ignores its value. Members it does not override keep
 * the base defaults, since no SetContext runs: LineHeight, for example, stays -1.
 */
using System.Drawing;

namespace DataReports
{
	public class WMContext : ControlContext
	{
		private RectangleF _printBound;
		private WaterMark _wMark;

		public WMContext(WaterMark wMark, RectangleF printBound)
		{
			_wMark = wMark;
			_printBound = printBound;
		}

		public override float X { get { return _printBound.X; } }
		public override float Y { get { return _printBound.Y; } }
		public override float Width { get { return _printBound.Width; } }
		public override float Height { get { return _printBound.Height; } }

		public override bool Visible
		{
			get { return _wMark.Visible; }
			set { }
		}

		public override Border Border
		{
			get { return null; }
			set { }
		}

		public override Color ForeColor
		{
			get { return _wMark.ForeColor; }
			set { }
		}

		/// <summary>
		/// Background is always transparent and Border is null, whatever is assigned.
		/// </summary>
		public override Color BackColor
		{
			get { return Color.Transparent; }
			set { }
		}

		public override Font Font
		{
			get { return _wMark.Font; }
			set { }
		}

		public override int TextTransparency { get { return _wMark.TextTransparency; } }
		public override int ImageTransparency { get { return _wMark.ImageTransparency; } }

		public override ContentAlignment TextAlign
		{
			get { return _wMark.TextAlign; }
			set { }
		}

		public override bool RightToLeft
		{
			get { return _wMark.RightToLeft; }
			set { }
		}

		public override Angle TextAngle
		{
			get { return _wMark.StdTxtAngle; }
			set { }
		}

		public override string Text
		{
			get { return _wMark.Text; }
			set { }
		}

		public override PictureAlignment PictureAlignment
		{
			get { return _wMark.ImageAlignment; }
			set { }
		}

		public override SizeMode SizeMode
		{
			get { return _wMark.ImageSizeMode; }
			set { }
		}

		public override Image Image
		{
			get { return _wMark.Image; }
			set { }
		}

		/// <summary>
		/// Reported as a TextBox whatever the watermark contains.
		/// </summary>
		public override ControlType ControlType { get { return ControlType.TextBox; } }
	}
}
