/*
 * Holds one change flag per property group of a control: bounds, text, color, line, image, shape,
 * check box, RTF, bar code parts, margin and cross-section. All flags start at None.
 */
namespace DataReports
{
	internal class PropertiesChanged
	{
		internal BoundChanged Bound;
		internal TextChanged Text;
		internal ColorChanged Color;
		internal LineChanged Line;
		internal LineBaseChanged LineBase;
		internal ImageChanged Image;
		internal ShapeChanged Shape;
		internal CheckChanged Check;
		internal RTFChanged RTF;
		internal BarChanged Bar;
		internal BarBaseChanged BarBase;
		internal BarCapChanged BarCap;
		internal BarTextChanged BarText;
		internal BarUPCChanged BarUPC;
		internal MarginChanged Margin;
		internal CrossSectionChanged CrossSection;

		/// <summary>
		/// The "no change" value of every flag above.
		/// </summary>
		internal static class ChangeType
		{
			internal const int None = ChangeStatus.None;
		}

		/// <summary>
		/// A fresh instance therefore means nothing changed; code reading it, such as the Bound
		/// check when sub-report page fields are copied, treats any other value as a change.
		/// </summary>
		internal PropertiesChanged()
		{
			Bound = BoundChanged.None;
			Text = TextChanged.None;
			Color = ColorChanged.None;
			Line = LineChanged.None;
			LineBase = LineBaseChanged.None;
			Image = ImageChanged.None;
			Shape = ShapeChanged.None;
			Check = CheckChanged.None;
			RTF = RTFChanged.None;
			Bar = BarChanged.None;
			BarBase = BarBaseChanged.None;
			BarCap = BarCapChanged.None;
			BarText = BarTextChanged.None;
			BarUPC = BarUPCChanged.None;
			Margin = MarginChanged.None;
			CrossSection = CrossSectionChanged.None;
		}
	}
}
