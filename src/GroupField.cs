/*
 * Remembers the last value of a grouping field. IsGroup compares that value with the field's
 * current value as strings, ignoring case, so a group continues while the two match.
 */
using System;

namespace DataReports
{
	internal class GroupField
	{
		internal object Value;
		private obtaDexField _field;

		internal GroupField(ref obtaDexField field)
		{
			_field = field;
		}

		internal obtaDexField Field
		{
			get
			{
				return _field;
			}
		}

		internal bool IsGroup
		{
			get
			{
				if (string.Compare(Convert.ToString(Value), Convert.ToString(_field.Value), true) == 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		internal void SetValue()
		{
			Value = _field.Value;
		}

		internal GroupField Clone()
		{
			return new GroupField(ref _field);
		}
	}
}
