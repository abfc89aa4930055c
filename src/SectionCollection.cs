/*
 * Holds a report's sections in one ArrayList, found by position, by case-insensitive name or by
 * SectionType. Single-item adds, inserts and removals raise Inserted and Removed with the position
 * and the section. Unlike the control collection, it keeps no index on its items and does no
 * checking in the typed Add and Insert.
 */
using System;
using System.Collections;

namespace DataReports
{
	public class SectionCollection: IList
  {
    private ArrayList _al;

    public SectionCollection()
    {
      _al = new ArrayList();
    }
		
    public event CollectionChange Inserted;

    public event CollectionChange Removed;

    public Section this[int index]
    {
      get
      {
        return (Section)_al[index];
      }
      set
      {
        // Replacing a slot raises no event.
        _al[index] = value;
      }
    }

    public Section this[string name]
    {
      get
      {
        Section s;
        foreach (object o in _al)
        {
          s = (Section)o;
          if (String.Compare(s.Name, name, true) == 0)
          {
            return s;
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Returns the first section of the given type, or null. When two sections share a type, the
    /// later one is never returned here.
    /// </summary>
    public Section GetItem(SectionType sType)
    {
      Section s;
      foreach (object o in _al)
      {
        s = (Section)o;
        if ( sType == s.Type)
        {
          return s;
        }
      }
      return null;
    }

    public int IndexOf(Section value)
    {
      return _al.IndexOf(value);
    }

    public int IndexOf(string name)
    {
      int index = 0;
      foreach (object o in _al)
      {
        if (String.Compare(((Section)o).Name, name, true) == 0)
        {
          return index;
        }
        index++;
      }
      return -1;
    }

    public int IndexOf(SectionType  sType)
    {
      int index = 0;
      Section s;
      foreach (object o in _al)
      {
        s = (Section)o;
        // The position of the first section with that type is returned; none gives -1.
        if (sType == s.Type)
        {
            return index;
        }
        index++;
      }
      return -1;
    }

    public int Add(Section value)
    {
      // The new position is the count before appending, so the first section gets 0.
      int index = _al.Count;

      _al.Add(value);
      if(Inserted != null)
      {
        Inserted(index,value);
      }
      return index;

    }

    public void Insert(int index, Section value)
    {
      // ArrayList.Insert accepts 0 through Count, so unlike the control collection this can append
      // at the end. Other indexes throw ArgumentOutOfRangeException.
      _al.Insert(index, value);
      if(Inserted != null)
      {
        Inserted(index,value);
      }
    }

    public void RemoveAt(int index)
    {
      Section value = (Section)_al[index];
      _al.RemoveAt(index);
      if(Removed != null)
      {
        Removed(index,value);
      }
    }

    public void Remove(Section value)
    {
      int index = _al.IndexOf(value);
      if (index < 0)
      {
        return;
      }
      _al.RemoveAt(index);
      if (Removed != null)
      {
        Removed(index, value);
      }
    }
    public void AddRange(Section[] s)
    {
      // The whole array is appended at once with no Inserted events, so listeners do not see these
      // sections.
      _al.AddRange(s);
    }
    public void Clear()
    {
      // Empties the list without raising Removed.
      _al.Clear();
    }

    #region IEnumerable Members

    public IEnumerator GetEnumerator()
    {
      return _al.GetEnumerator();
    }

    #endregion

    #region IList Members

    void IList.RemoveAt(int index)
    {
      RemoveAt(index);
    }

    void IList.Insert(int index, object value)
    {
      if(!(value is Section))
      {
        throw new ArgumentException("value");
      }
      Insert(index, (Section)value);
    }

    void IList.Remove(object value)
    {
      if(!(value is Section))
      {
        throw new ArgumentException("value");
      }
      Remove((Section)value);
    }

    bool IList.Contains(object value)
    {
      // A value that is not a Section throws here, while IList.IndexOf just searches for it.
      if(!(value is Section))
      {
        throw new ArgumentException("value");
      }
      return _al.Contains(value);
    }

    void IList.Clear()
    {
      _al.Clear();
    }

    int IList.IndexOf(object value)
    {
      return _al.IndexOf(value);
    }

    int IList.Add(object value)
    {
      if(!(value is Section))
      {
        throw new ArgumentException("value");
      }
      return Add((Section)value);
    }

    bool IList.IsReadOnly
    {
      get
      {
        return false;
      }
    }

    object IList.this[int index]
    {
      get
      {
        return _al[index];
      }
      set
      {
        // Like the typed setter it raises no event, but it first rejects values that are not a
        // Section.
        if (!(value is Section))
        {
          throw new ArgumentException("value");
        }
        _al[index] = value;
      }
    }

    bool IList.IsFixedSize
    {
      get
      {
        return false;
      }
    }

    public void CopyTo(Array array, int index)
    {
      _al.CopyTo(array, index);
    }

    bool System.Collections.ICollection.IsSynchronized
    {
      get
      {
        return false;
      }
    }

    public int Count
    {
      get
      {
        return _al.Count;
      }
    }

    object System.Collections.ICollection.SyncRoot
    {
      get
      {
        return this;
      }
    }
    #endregion
  }
}
