/*
 * Keeps a report's controls in one ArrayList and keeps each control's Index equal to its list
 * position as controls are added, inserted or removed. It raises Inserted and Removed with the
 * position and the control. Add and Insert refuse null and cross-section controls. SetIndex and
 * SortByTop renumber Index in list order but skip page breaks, so afterwards Index can differ from
 * position. SortByIndex then reorders the list by those numbers.
 */
using System;
using System.Collections;

namespace DataReports
{
  public class obtaDexControlCollection: IList
  {
    /// <summary>
    /// Backing store whose order is the numbering that UpdateIndex restores after each insert or
    /// removal.
    /// </summary>
    private ArrayList _al;

    public obtaDexControlCollection()
    {
      _al = new ArrayList();
    }
    
    public event CollectionChange Inserted;

    public event CollectionChange Removed;

    public obtaDexControl this[int index]
    {
      get
      {
        return (obtaDexControl)_al[index];
      }
      set
      {
        // Replacing a slot stamps the new control with that position but raises no event, and the
        // replaced control keeps its old Index.
        _al[index] = value;
        value.Index = index;
      }
    }

    public obtaDexControl this[string name]
    {
      get
      {
        obtaDexControl u;
        foreach (object o in _al)
        {
          u = (obtaDexControl)o;
          // Matching ignores case and the first match wins; no match gives null.
          if (String.Compare(u.Name, name,true) == 0)
          {
            return u;
          }
        }
        return null;
      }
    }

    public int IndexOf(obtaDexControl value)
    {
      return _al.IndexOf(value);
    }

    public int IndexOf(string name)
    {
      int index = 0;
      foreach (object o in _al)
      {
        if (String.Compare(((obtaDexControl)o).Name, name, true) == 0)
        {
          return index;
        }
        index++;
      }
      return -1;
    }

    public int Add(obtaDexControl value)
    {
      // The new control's Index is the count before appending, so with three controls it gets 3.
      // Null and cross-section controls get -1 and raise no event.
      if (value == null || value.IsCrossSectionControl)
      {
        return  -1;
      }
      int index = _al.Count;
      value.Index = index;
      _al.Add(value);
      if(Inserted != null)
      {
        Inserted(index,value);
      }
      return index;
    }
    public void AddRange(obtaDexControl[] list)
    {
      // A null array is ignored. Each element goes through Add, so rejected elements are skipped
      // and each accepted one raises Inserted.
      if(list == null)
      {}
      else
      {
        for (int i = 0; i < list.Length; i++)
        {
          Add(list[i]);
        }
      }
    }

    public void Insert(int index, obtaDexControl value)
    {
      // An index equal to Count is rejected, so appending must go through Add. Invalid input
      // returns with no change and no event.
      if ((value == null) || value.IsCrossSectionControl || index <0 || index >=_al.Count)
      {
        return;
      }

      value.Index = index;
      _al.Insert(index, value);
      // Renumbers the shifted tail: inserting X at 1 into A,B,C gives A,X,B,C with Index 0,1,2,3.
      UpdateIndex(index);
      if(Inserted != null)
      {
        Inserted(index,value);
      }
    }

    public void RemoveAt(int index)
    {
      obtaDexControl value = (obtaDexControl)_al[index];
      _al.RemoveAt(index);
      // Closes the gap, so each later control's Index drops by one.
      UpdateIndex(index);
      if(Removed != null)
      {
        Removed(index,value);
      }
    }

    public void Remove(obtaDexControl value)
    {
      int index = _al.IndexOf(value);
      if (index < 0)
      {
        return;
      }
      _al.RemoveAt(index);
      UpdateIndex(index);
      if (Removed != null)
      {
        Removed(index, value);
      }
    }
    /// <summary>
    /// Only positions from index to the end are rewritten; earlier ones already match.
    /// </summary>
    private void UpdateIndex(int index)
    {
      for (int i = index; i < _al.Count; i++)
      {
        ((obtaDexControl)_al[i]).Index = i;
      }
    }

    public IEnumerator GetEnumerator()
    {
      return _al.GetEnumerator();
    }

    public void Clear()
    {
      // Empties the list without raising Removed.
      _al.Clear();
    }

    #region  IList Members

    void IList.RemoveAt(int index)
    {
      RemoveAt(index);
    }

    void IList.Insert(int index, object value)
    {
      if(!(value is obtaDexControl))
      {
        throw new ArgumentException("value");
      }
      Insert(index, (obtaDexControl)value);
    }

    void IList.Remove(object value)
    {
      if(!(value is obtaDexControl))
      {
        throw new ArgumentException("value");
      }
      Remove((obtaDexControl)value);
    }

    bool IList.Contains(object value)
    {
      return _al.Contains(value);
    }

    void IList.Clear()
    {
      Clear();
    }

    int IList.IndexOf(object value)
    {
      return _al.IndexOf(value);
    }

    int IList.Add(object value)
    {
      // Non-control values, null included, throw ArgumentException; controls then follow the typed
      // Add's rules.
      if(!(value is obtaDexControl))
      {
        throw new ArgumentException("value");
      }
      return Add((obtaDexControl)value);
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
        if(!(value is obtaDexControl))
        {
          throw new ArgumentException("value");
        }
        
        _al[index] = value;
        ((obtaDexControl)value).Index = index;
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

    #region  Sort Functions 

    public void SortByIndex()
    {
      _al.Sort(new SortIndex());
    }

    /// <summary>
    /// Numbers non-page-break controls 0,1,2 in list order while page breaks keep their old Index.
    /// For A, page break, B this gives A 0 and B 1.
    /// </summary>
    internal void SetIndex()
    {
      obtaDexControl ctrl;
      int Index = 0;

      int size = _al.Count;
      for (int i = 0; i < size; i++)
      {
        ctrl = (obtaDexControl)_al[i];
        if (ctrl.Type == ControlType.PageBreak)
			  {
				  continue;
			  }
        
        ctrl.Index = Index;
        Index ++;
      }
    }

    /// <summary>
    /// Copies every control into the output in list order and renumbers those that are neither page
    /// breaks nor cross-section controls. It then sorts only the output array by Top, so the stored
    /// list order is unchanged. Array.Sort is not stable, so controls with equal Top may come out
    /// in any order.
    /// </summary>
    internal void SortByTop(out obtaDexControl[] controlList)
    {
      controlList = new obtaDexControl[_al.Count];
      int size = _al.Count;
      int Index = 0;
      obtaDexControl ctrl;
      for (int i = 0; i < size; i++)
      {
        ctrl = (obtaDexControl)_al[i];
        controlList[i] = ctrl;
        if(ctrl.Type == ControlType.PageBreak || ctrl.IsCrossSectionControl)
        {
          continue;
        }
         
        ctrl.Index = Index;
        Index++;
      }

      Array.Sort(controlList, new SortTop());
    }
    private class SortTop: IComparer
    {
      #region IComparer Members

      public int Compare(object x, object y)
      {
        float a = ((obtaDexControl)x).Top;
        float b = ((obtaDexControl)y).Top;
        int value = 0;
        if (a > b)
        {
          value = 1;
        }

        if (a < b)
        {
          value = -1;
        }
        return value;
      }

      #endregion
    }
    private class SortIndex: IComparer
    {
      #region IComparer Members

      public int Compare(object x, object y)
      {
        // Index values are compared as floats; equal values give 0.
        float a = ((obtaDexControl)x).Index;
        float b = ((obtaDexControl)y).Index;
        int value = 0;
        if (a > b)
        {
          value = 1;
        }

        if (a < b)
        {
          value = -1;
        }
        return value;
      }

      #endregion
    }
    #endregion
  }
}
