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
        private PageField[] _data;
        private int _size;

        internal PageFields(int capacity)
        {
            _data = new PageField[capacity];
            _size = 0;
        }

        internal PageField this[int idx]
        {
            get { return _data[idx]; }
        }
        /// <summary>
        /// Returns the first field whose Name matches under a culture-sensitive, case-sensitive
        /// comparison, or null when none does.
        /// </summary>
        internal PageField Field(string strName)
        {
            foreach (PageField item in _data)
            {
                if (item != null && string.Compare(strName, item.Name) == 0)
                    return item;
            }
            return null;
        }
        internal int Count
        {
            get { return _size; }
        }
        internal int Capacity
        {
            get { return _data.Length; }
        }
        internal void Add(PageField pagefield)
        {
            if (_size < _data.Length)
            {
                _data.SetValue(pagefield, _size);
                _size++;
            }
            else
                throw new IndexOutOfRangeException("Exceeds Capacity of fixed sized Array");
        }
        /// <summary>
        /// Stores the field at slot control.Index + colOffset rather than at the end, so Index 2
        /// with offset 3 lands in slot 5. Count still grows by one, and the capacity check uses
        /// Count, not that slot.
        /// </summary>
        internal void AddToIndex(PageField pagefield, int colOffset)
        {
            if (_size < _data.Length)
            {
                _data[ pagefield.control.Index + colOffset ] = pagefield;
                _size++;
            }
            else
                throw new IndexOutOfRangeException("Exceeds Capacity of fixed sized Array");
        }
        /// <summary>
        /// Orders the first Count fields by ascending control.Index.
        /// </summary>
        internal void SortByIndex()
        {
            Array.Sort(_data, 0, _size, new SortIndex());
        }
        /// <summary>
        /// Shrinks the array to Count slots, so Capacity equals Count afterwards and any further
        /// Add throws.
        /// </summary>
        internal void Trim()
        {
            PageField[] tmp = _data;
            _data = new PageField[_size];
            Array.Copy(tmp, _data, _size);
        }
        /// <summary>
        /// When the array is exactly full, the backing array itself is returned, so changes to it
        /// show in this list; otherwise a copy of the used slots is returned.
        /// </summary>
        internal PageField[] GetFields()
        {
            if (_data.Length == _size)
                return _data;
            PageField[] tmpdata = new PageField[_size];
            Array.Copy(_data, tmpdata, _size);
            return tmpdata;
        }
        internal void Reset(int len)
        {
            _data = new PageField[len];
            _size = 0;
        }
        public IEnumerator GetEnumerator()
        {
            return new ArrayEnumerator(_data, _size);
        }

        private class SortIndex : System.Collections.IComparer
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
