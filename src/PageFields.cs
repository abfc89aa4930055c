/*
 * Holds PageField objects in a fixed-capacity list: the size set by the constructor or Reset is
 * never raised, and adding beyond it throws. Fields are either appended in order or placed by
 * their control's Index, then sorted, trimmed or copied out. Enumeration and GetFields cover only
 * the first Count slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DataReports
{
    internal class PageFields : System.Collections.IEnumerable
    {
        private PageField[] _data_pm;
        private int _size_pm;

        internal PageFields(int capacity_pm)
        {
            _data_pm = new PageField[capacity_pm];
            _size_pm = 0;
        }

        internal PageField this[int idx_pm]
        {
            get { return _data_pm[idx_pm]; }
        }
        /// <summary>
        /// Returns the first field whose Name matches under a culture-sensitive, case-sensitive
        /// comparison, or null when none does.
        /// </summary>
        internal PageField Field(string strName_pm)
        {
            foreach (PageField item in _data_pm)
            {
                if (item != null && string.Compare(strName_pm, item.Name) == 0)
                    return item;
            }
            return null;
        }
        internal int Count
        {
            get { return _size_pm; }
        }
        internal int Capacity
        {
            get { return _data_pm.Length; }
        }
        internal void Add(PageField pagefield_pm)
        {
            if (_size_pm < _data_pm.Length)
            {
                _data_pm.SetValue(pagefield_pm, _size_pm);
                _size_pm++;
            }
            else
                throw new IndexOutOfRangeException("Exceeds Capacity of fixed sized Array");
        }
        /// <summary>
        /// Stores the field at slot control.Index + colOffset_pm rather than at the end, so Index 2
        /// with offset 3 lands in slot 5. Count still grows by one, and the capacity check uses
        /// Count, not that slot.
        /// </summary>
        internal void AddToIndex(PageField pagefield_pm, int colOffset_pm)
        {
            if (_size_pm < _data_pm.Length)
            {
                _data_pm[ pagefield_pm.control.Index + colOffset_pm ] = pagefield_pm;
                _size_pm++;
            }
            else
                throw new IndexOutOfRangeException("Exceeds Capacity of fixed sized Array");
        }
        /// <summary>
        /// Orders the first Count fields by ascending control.Index.
        /// </summary>
        internal void SortByIndex()
        {
            Array.Sort(_data_pm, 0, _size_pm, new SortIndex_pm());
        }
        /// <summary>
        /// Shrinks the array to Count slots, so Capacity equals Count afterwards and any further
        /// Add throws.
        /// </summary>
        internal void Trim()
        {
            PageField[] tmp = _data_pm;
            _data_pm = new PageField[_size_pm];
            Array.Copy(tmp, _data_pm, _size_pm);
        }
        /// <summary>
        /// When the array is exactly full, the backing array itself is returned, so changes to it
        /// show in this list; otherwise a copy of the used slots is returned.
        /// </summary>
        internal PageField[] GetFields()
        {
            if (_data_pm.Length == _size_pm)
                return _data_pm;
            PageField[] tmpdata = new PageField[_size_pm];
            Array.Copy(_data_pm, tmpdata, _size_pm);
            return tmpdata;
        }
        internal void Reset(int len)
        {
            _data_pm = new PageField[len];
            _size_pm = 0;
        }
        public IEnumerator GetEnumerator()
        {
            return new ArrayEnumerator(_data_pm, _size_pm);
        }

        private class SortIndex_pm : System.Collections.IComparer
        {
            #region IComparer Members

            public int Compare(object x, object y)
            {
                int c1 = ((PageField)x).control.Index;
                int c2 = ((PageField)y).control.Index;
                int ret = 0;
                if (c1 > c2)
                    ret = 1;
                if (c1 < c2)
                    ret = -1;
                return ret;
            }

            #endregion
        }
    }
}
