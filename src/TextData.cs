/*
 * Holds a text control's font, alignment, wrapping, output format, direction and angle, builds a
 * StringFormat from them, and compares two sets field by field.
 */
using System.Drawing;

namespace DataReports
{
	internal class TextData
	{
		internal Font Font;
		internal bool WordWrap;
		internal string OutputFormat;
		internal ContentAlignment TextAlign;
		internal bool RightToLeft;
		internal Angle Angle;

		internal TextData(Font font, ContentAlignment textalign, bool wordwrap, string outputformat, bool rightToLeft, Angle angle)
		{
			Font = font;
			TextAlign = textalign;
			WordWrap = wordwrap;
			OutputFormat = outputformat;
			RightToLeft = rightToLeft;
			Angle = angle;
		}

		/// <summary>
		/// Leaves OutputFormat null.
		/// </summary>
		internal TextData(Font font, ContentAlignment textalign, bool wordwrap, bool rightToLeft, Angle angle)
		{
			Font = font;
			TextAlign = textalign;
			WordWrap = wordwrap;
			RightToLeft = rightToLeft;
			Angle = angle;
		}

		/// <summary>
		/// One StringFormat, cloned from the typographic default, is shared by every instance. Each
		/// read of StringFormat rewrites it from that instance's settings and returns the same
		/// object, so a result holds only until the next read.
		/// </summary>
		private static StringFormat _stringFormat;
		static TextData()
		{
			_stringFormat = (StringFormat)StringFormat.GenericTypographic.Clone();
		}
		internal StringFormat StringFormat
		{
			get
			{
				obtaDexGraphics.SetTextAlignment(TextAlign, Angle, ref _stringFormat);
				if (WordWrap)
				{
					// Assigning FormatFlags replaces any earlier flags, so the right-to-left flag
					// must be added after this choice.
					_stringFormat.FormatFlags = StringFormatFlags.LineLimit;
				}
				else
				{
					_stringFormat.FormatFlags = StringFormatFlags.NoWrap;
				}
				if (RightToLeft)
				{
					_stringFormat.FormatFlags = _stringFormat.FormatFlags | StringFormatFlags.DirectionRightToLeft;
				}

				return _stringFormat;
			}
		}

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
