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
    private ArrayList _al_pm;

    public SectionCollection()
    {
      _al_pm = new ArrayList();
    }
		
    public event CollectionChange Inserted;

    public event CollectionChange Removed;

    public Section this[int index]
    {
      get
      {
        return (Section)_al_pm[index];
      }
      set
      {
        // Replacing a slot raises no event.
        _al_pm[index] = value;
      }
    }

    public Section this[string name]
    {
      get
      {
        Section s;
        foreach (object o in _al_pm)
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
      foreach (object o in _al_pm)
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
      return _al_pm.IndexOf(value);
    }

    public int IndexOf(string name)
    {
      int index = 0;
      foreach (object o in _al_pm)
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
      foreach (object o in _al_pm)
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
      int index = _al_pm.Count;

      _al_pm.Add(value);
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
      _al_pm.Insert(index, value);
      if(Inserted != null)
      {
        Inserted(index,value);
      }
    }

    public void RemoveAt(int index)
    {
      Section value = (Section)_al_pm[index];
      _al_pm.RemoveAt(index);
      if(Removed != null)
      {
        Removed(index,value);
      }
    }

    public void Remove(Section value)
    {
      int index = _al_pm.IndexOf(value);
      if (index < 0)
      {
        return;
      }
      _al_pm.RemoveAt(index);
      if (Removed != null)
      {
        Removed(index, value);
      }
    }
    public void AddRange(Section[] s)
    {
      // The whole array is appended at once with no Inserted events, so listeners do not see these
      // sections.
      _al_pm.AddRange(s);
    }
    public void Clear()
    {
      // Empties the list without raising Removed.
      _al_pm.Clear();
    }

    #region IEnumerable Members

    public IEnumerator GetEnumerator()
    {
      return _al_pm.GetEnumerator();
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
      return _al_pm.Contains(value);
    }

    void IList.Clear()
    {
      _al_pm.Clear();
    }

    int IList.IndexOf(object value)
    {
      return _al_pm.IndexOf(value);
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
        return _al_pm[index];
      }
      set
      {
        // Like the typed setter it raises no event, but it first rejects values that are not a
        // Section.
        if (!(value is Section))
        {
          throw new ArgumentException("value");
        }
        _al_pm[index] = value;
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
      _al_pm.CopyTo(array, index);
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
        return _al_pm.Count;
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
