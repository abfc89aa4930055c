namespace DataReports
{
	/// <summary>
	/// Position and size of a placed item; IsNew marks an instance this holder owns, so it may be
	/// changed in place.
	/// </summary>
	internal class BoundData
	{
		internal float X;
		internal float Y;
		internal float Width;
		internal float Height;
		internal bool IsNew;

		internal BoundData(float x_pm, float y_pm, float width_pm, float height_pm, bool isnew_pm)
		{
			X = x_pm;
			Y = y_pm;
			Width = width_pm;
			Height = height_pm;
			IsNew = isnew_pm;
		}

		/// <summary>
		/// Copy-on-write: a shared instance (IsNew false) is replaced by a fresh owned copy, so
		/// other holders keep the old Y.
		/// </summary>
		internal static void SetY(ref BoundData bounddata_pm, float y_pm)
		{
			if (bounddata_pm.Y != y_pm)
			{
				if (!bounddata_pm.IsNew)
				{
					bounddata_pm = new BoundData(bounddata_pm.X, y_pm, bounddata_pm.Width, bounddata_pm.Height, true);
				}
				else
				{
					bounddata_pm.Y = y_pm;
				}
			}
		}

		/// <summary>
		/// Same copy-on-write rule as SetY; an unchanged height leaves the reference untouched.
		/// </summary>
		internal static void SetHeight(ref BoundData bounddata_pm, float height_pm)
		{
			if (bounddata_pm.Height != height_pm)
			{
				if (!bounddata_pm.IsNew)
				{
					bounddata_pm = new BoundData(bounddata_pm.X, bounddata_pm.Y, bounddata_pm.Width, height_pm, true);
				}
				else
				{
					bounddata_pm.Height = height_pm;
				}
			}
		}

		/// <summary>
		/// Same copy-on-write rule as SetY, applied to Width.
		/// </summary>
		internal static void SetWidth(ref BoundData bounddata_pm, float width_pm)
		{
			if (bounddata_pm.Width != width_pm)
			{
				if (!bounddata_pm.IsNew)
				{
					bounddata_pm = new BoundData(bounddata_pm.X, bounddata_pm.Y, width_pm, bounddata_pm.Height, true);
				}
				else
				{
					bounddata_pm.Width = width_pm;
				}
			}
		}

		internal static BoundData Clone(ref BoundData bounddata_pm)
		{
			return new BoundData(bounddata_pm.X, bounddata_pm.Y, bounddata_pm.Width, bounddata_pm.Height, true);
		}

		/// <summary>
		/// Shifts only X by delX, e.g. X 1.0 with delX 2.5 gives 3.5; Y and size stay.
		/// </summary>
		internal static BoundData Clone(ref BoundData bounddata_pm, float delX_pm, bool isNew_pm)
		{
			return new BoundData(bounddata_pm.X + delX_pm, bounddata_pm.Y, bounddata_pm.Width, bounddata_pm.Height, isNew_pm);
		}
	}
}
