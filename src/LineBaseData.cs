/*
 * Holds a line's two endpoints with an IsNew copy-on-write flag. SetY shifts both endpoints
 * vertically, copying the instance first when it is shared.
 */
namespace DataReports
{
	internal class LineBaseData
	{
		internal float X1;
		internal float Y1;
		internal float X2;
		internal float Y2;
		internal bool IsNew;

		internal LineBaseData(float x1, float y1, float x2, float y2, bool isnew)
		{
			X1 = x1;
			Y1 = y1;
			X2 = x2;
			Y2 = y2;
			IsNew = isnew;
		}

		internal LineBaseData(ref LineBaseData e, float dY, bool isnew)
		{
			X1 = e.X1;
			Y1 = e.Y1 + dY;
			X2 = e.X2;
			Y2 = e.Y2 + dY;
			IsNew = isnew;
		}

		internal LineBaseData(ref obtaDexLine e, bool isnew)
		{
			X1 = e.X1;
			Y1 = e.Y1;
			X2 = e.X2;
			Y2 = e.Y2;
			IsNew = isnew;
		}

		/// <summary>
		/// Here dy is an offset, not a target: Y1 5 and Y2 9 with dy 2 become 7 and 11.
		/// </summary>
		internal static void SetY(ref LineBaseData e, float dy)
		{
			if (e.IsNew == false)
			{
				e = new LineBaseData(ref e, dy, true);
				return;
			}
			else
			{
				e.Y1 += dy;
				e.Y2 += dy;
			}
		}

		internal static LineBaseData Clone(ref LineBaseData linebasedata)
		{
			return new LineBaseData(linebasedata.X1, linebasedata.Y1, linebasedata.X2, linebasedata.Y2, true);
		}

		/// <summary>
		/// Shifts both X ends by delX and keeps both Y values.
		/// </summary>
		internal static LineBaseData Clone(ref LineBaseData linebasedata, float delX, bool isNew)
		{
			return new LineBaseData(linebasedata.X1 + delX, linebasedata.Y1, linebasedata.X2 + delX, linebasedata.Y2, isNew);
		}
	}
}
