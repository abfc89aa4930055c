using System.Drawing;

namespace DataReports
{
	/// <summary>
	/// Bounds of the check box and its caption, with the caption text.
	/// </summary>
	internal class CheckData
	{
		internal RectangleF CheckBound;
		internal RectangleF StringBound;
		internal string Text;

		internal CheckData(RectangleF checkbound_pm, RectangleF stringbound_pm, string text_pm)
		{
			CheckBound = checkbound_pm;
			StringBound = stringbound_pm;
			Text = text_pm;
		}
	}
}
