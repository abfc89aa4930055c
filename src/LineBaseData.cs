namespace DataReports
{
	/// <summary>
	/// Line end points; IsNew has the same copy-on-write meaning as in BoundData.
	/// </summary>
	internal class LineBaseData
	{
		internal float X1;
		internal float Y1;
		internal float X2;
		internal float Y2;
		internal bool IsNew;

		internal LineBaseData(float x1_pm, float y1_pm, float x2_pm, float y2_pm, bool isnew_pm)
		{
			X1 = x1_pm;
			Y1 = y1_pm;
			X2 = x2_pm;
			Y2 = y2_pm;
			IsNew = isnew_pm;
		}

		/// <summary>
		/// Copy moved vertically by dY, e.g. Y1 1 and Y2 3 with dY 0.5 give 1.5 and 3.5.
		/// </summary>
		internal LineBaseData(ref LineBaseData e, float dY_pm, bool isnew_pm)
		{
			X1 = e.X1;
			Y1 = e.Y1 + dY_pm;
			X2 = e.X2;
			Y2 = e.Y2 + dY_pm;
			IsNew = isnew_pm;
		}

		internal LineBaseData(ref obtaDexLine e, bool isnew_pm)
		{
			X1 = e.X1;
			Y1 = e.Y1;
			X2 = e.X2;
			Y2 = e.Y2;
			IsNew = isnew_pm;
		}

		/// <summary>
		/// dy is an offset added to both ends, not an absolute Y; a shared instance is replaced
		/// rather than changed.
		/// </summary>
		internal static void SetY(ref LineBaseData e, float dy_pm)
		{
			if (e.IsNew == false)
			{
				e = new LineBaseData(ref e, dy_pm, true);
				return;
			}
			else
			{
				e.Y1 += dy_pm;
				e.Y2 += dy_pm;
			}
		}

		internal static LineBaseData Clone(ref LineBaseData linebasedata_pm)
		{
			return new LineBaseData(linebasedata_pm.X1, linebasedata_pm.Y1, linebasedata_pm.X2, linebasedata_pm.Y2, true);
		}

		/// <summary>
		/// Moves both X ends by delX so the line keeps its length and slope.
		/// </summary>
		internal static LineBaseData Clone(ref LineBaseData linebasedata_pm, float delX_pm, bool isNew_pm)
		{
			return new LineBaseData(linebasedata_pm.X1 + delX_pm, linebasedata_pm.Y1, linebasedata_pm.X2 + delX_pm, linebasedata_pm.Y2, isNew_pm);
		}
	}
}
