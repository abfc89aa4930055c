/*
 * Copies a line control's color, style and weight when constructed.
 */
namespace DataReports
{
	internal class LineData
	{
		internal System.Drawing.Color LineColor;
		internal LineStyle LineStyle;
		internal float LineWeight;

		internal LineData(ref obtaDexLine e)
		{
			LineStyle = e.LineStyle;
			LineColor = e.LineColor;
			LineWeight = e.LineWeight;
		}
	}
}
