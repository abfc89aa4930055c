using System.Drawing;

namespace DataReports
{
	/// <summary>
	/// Text formatting of an item; the five-argument constructor leaves OutputFormat null.
	/// </summary>
	internal class TextData
	{
		internal Font Font;
		internal bool WordWrap;
		internal string OutputFormat;
		internal ContentAlignment TextAlign;
		internal bool RightToLeft;
		internal Angle Angle;

		internal TextData(Font font_pm, ContentAlignment textalign_pm, bool wordwrap_pm, string outputformat_pm, bool rightToLeft_pm, Angle angle_pm)
		{
			Font = font_pm;
			TextAlign = textalign_pm;
			WordWrap = wordwrap_pm;
			OutputFormat = outputformat_pm;
			RightToLeft = rightToLeft_pm;
			Angle = angle_pm;
		}

		internal TextData(Font font_pm, ContentAlignment textalign_pm, bool wordwrap_pm, bool rightToLeft_pm, Angle angle_pm)
		{
			Font = font_pm;
			TextAlign = textalign_pm;
			WordWrap = wordwrap_pm;
			RightToLeft = rightToLeft_pm;
			Angle = angle_pm;
		}

		/// <summary>
		/// One StringFormat shared by every TextData, so the getter rewrites it each call and a
		/// caller must use it before the next read.
		/// </summary>
		private static StringFormat _stringFormat_pm;
		static TextData()
		{
			_stringFormat_pm = (StringFormat)StringFormat.GenericTypographic.Clone();
		}
		internal StringFormat StringFormat
		{
			get
			{
				obtaDexGraphics_zm.SetTextAlignment(TextAlign, Angle, ref _stringFormat_pm);
				if (WordWrap)
				{
					// Assigning replaces all earlier flags; the right-to-left flag is added only
					// afterwards.
					_stringFormat_pm.FormatFlags = StringFormatFlags.LineLimit;
				}
				else
				{
					_stringFormat_pm.FormatFlags = StringFormatFlags.NoWrap;
				}
				if (RightToLeft)
				{
					_stringFormat_pm.FormatFlags = _stringFormat_pm.FormatFlags | StringFormatFlags.DirectionRightToLeft;
				}

				return _stringFormat_pm;
			}
		}

		/// <summary>
		/// Font is compared by reference, so two equal fonts from separate objects count as
		/// different.
		/// </summary>
		internal static bool IsEqual(TextData obj1, TextData obj2)
		{
			if (obj1 == obj2)
			{
				return true;
			}
			else if (obj1.Font == obj2.Font && obj1.WordWrap == obj2.WordWrap && obj1.OutputFormat == obj2.OutputFormat && obj1.TextAlign == obj2.TextAlign && obj1.RightToLeft == obj2.RightToLeft && obj1.Angle == obj2.Angle)
			{
				return true;
			}

			return false;
		}
	}
}
