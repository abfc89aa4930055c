/*
 * Pairs a foreground and a background color and compares pairs by value.
 */
using System.Drawing;

namespace DataReports
{
	internal class ColorData
	{
		internal Color BackColor;
		internal Color ForeColor;

		/// <summary>
		/// Takes the fore color first, the reverse of the field order.
		/// </summary>
		internal ColorData(Color forecolor, Color backcolor)
		{
			BackColor = backcolor;
			ForeColor = forecolor;
		}

		internal static bool IsEqual(ColorData obj1, ColorData obj2)
		{
			if (obj1 == obj2)
			{
				return true;
			}
			else if (obj1.BackColor == obj2.BackColor && obj1.ForeColor == obj2.ForeColor)
			{
				return true;
			}

			return false;
		}
	}
}
