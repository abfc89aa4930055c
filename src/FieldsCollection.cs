/*
 * Holds a report's data fields in one ArrayList, looked up by position or by case-insensitive
 * name. Every add path throws for a name rejected by Helper.IsNullString. A duplicate is not
 * stored again; its existing position is returned instead.
 */
using System;
using System.Collections;

namespace DataReports
{
	public class FieldsCollection: IEnumerable
	{
		private  ArrayList _al;
	
		public FieldsCollection()
		{
			_al = new ArrayList();
		}

		public obtaDexField this[int index]
		{
			get
			{
				return (obtaDexField)_al[index];
			}
		}

		public obtaDexField this[string name]
		{
			get
			{
				obtaDexField f;
				foreach(object o in _al)
				{
					f = (obtaDexField) o;
					if(String.Compare(f.Name, name, true) == 0)
					{
						return f;
					}
				}
				return null;
			}
		}


		public int Count
		{
			get
			{
				return _al.Count;
			}
		}

		public int IndexOf(obtaDexField value)
		{
			return _al.IndexOf(value);
		}

		public int IndexOf(string name)
		{
			int index = 0;
			foreach(object o in _al)
			{
				if(String.Compare(((obtaDexField)o).Name, name, true) == 0)
				{
					return index;
				}
				index++;
			}
			return -1;
		}

	
		public int Add(obtaDexField  value)
		{
			if(value != null && !Helper.IsNullString(value.Name))
			{
				// Duplicates are found with the ArrayList's equality on the object, not by name.
				int index = IndexOf(value);
				if(index != -1)
				{
				  return index;
				}
				_al.Add(value);
			}
			else
			{
				throw new Exception("Not valid Field name");
			}
			return -1;
		}

		public int Add(string FieldName, TypeCode tc)
		{
			if(!Helper.IsNullString(FieldName))
			{
				// Here the duplicate check is by name, ignoring case, before a new field is built
				// and passed to the object overload.
				int index = IndexOf(FieldName);
				if(index != -1)
				{
				  return index;
				}
				Add(new obtaDexField(FieldName, tc));
			}
			else
			{
				throw new Exception("Not valid Field name");
			}

			return -1;
		}

  internal int Add(string FieldName, int colindex, TypeCode tc, bool dbvalue)
  {
   if (!Helper.IsNullString(FieldName)
     )
   {
    // The name is checked the same way as in the public overload; the column index, type code and
    // flag go straight to the obtaDexField constructor.
    int index = IndexOf(FieldName)
     ;
    if (index != -1)
    {
     return
       index;
    }
    Add(new obtaDexField(FieldName, colindex, tc, dbvalue));
   }
   else
   {
    throw new Exception("Not valid Field name");
   }

   return -1;
  }

		public void Insert(int index, obtaDexField value)
		{
			if(value != null && !Helper.IsNullString(value.Name))
			{
				// A field already in the list is silently skipped.
				if(IndexOf(value) == -1)
				{
					_al.Insert(index, value);
				}
			}
			else
			{
				throw new Exception("Not valid Field name");
			}
		}


		public void RemoveAt(int index)
		{
			// No events are raised here, unlike the control and section collections.
			_al.RemoveAt(index);
		}

		public void Remove(obtaDexField  value)
		{
			int index = _al.IndexOf(value);
			_al.RemoveAt(index);

		}

		public void Clear()
		{
			_al.Clear();
		}


		#region IEnumerable Members
		
		public IEnumerator GetEnumerator()
		{
			return _al.GetEnumerator();
		}

		#endregion
	}
}
