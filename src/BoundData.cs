/*
 * Holds a control's position and size, and changes them copy-on-write. When an instance is shared
 * (IsNew false), a Set method first replaces it with a fresh copy flagged IsNew and then applies
 * the change; an instance that is already new is edited in place. The Clone overloads build new
 * instances, one of them shifted horizontally.
 */
namespace DataReports
{
	internal class BoundData
	{
		internal float X;
		internal float Y;
		internal float Width;
		internal float Height;
		internal bool IsNew;

		internal BoundData(float x, float y, float width, float height, bool isnew)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
			IsNew = isnew;
		}

		/// <summary>
		/// Through ref, the caller's variable is pointed at the copy, so other holders of the old
		/// instance keep the old Y. An equal value changes nothing.
		/// </summary>
		internal static void SetY(ref BoundData bounddata, float y)
		{
			if (bounddata.Y != y)
			{
				if (!bounddata.IsNew)
				{
					bounddata = new BoundData(bounddata.X, y, bounddata.Width, bounddata.Height, true);
				}
				else
				{
					bounddata.Y = y;
				}
			}
		}

		internal static void SetHeight(ref BoundData bounddata, float height)
		{
			if (bounddata.Height != height)
			{
				if (!bounddata.IsNew)
				{
					bounddata = new BoundData(bounddata.X, bounddata.Y, bounddata.Width, height, true);
				}
				else
				{
					bounddata.Height = height;
				}
			}
		}

		internal static void SetWidth(ref BoundData bounddata, float width)
		{
			if (bounddata.Width != width)
			{
				if (!bounddata.IsNew)
				{
					bounddata = new BoundData(bounddata.X, bounddata.Y, width, bounddata.Height, true);
				}
				else
				{
					bounddata.Width = width;
				}
			}
		}

		internal static BoundData Clone(ref BoundData bounddata)
		{
			return new BoundData(bounddata.X, bounddata.Y, bounddata.Width, bounddata.Height, true);
		}

		internal static BoundData Clone(ref BoundData bounddata, float delX, bool isNew)
		{
			return new BoundData(bounddata.X + delX, bounddata.Y, bounddata.Width, bounddata.Height, isNew);
		}
	}
}
