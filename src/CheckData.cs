/*
 * Holds a check box's rectangle, its caption's rectangle and the caption text.
 */
using System.Drawing;

namespace DataReports
{
	internal class CheckData
	{
		internal RectangleF CheckBound;
		internal RectangleF StringBound;
		internal string Text;

		internal CheckData(RectangleF checkbound, RectangleF stringbound, string text)
		{
			CheckBound = checkbound;
			StringBound = stringbound;
			Text = text;
		}
	}
}
