/*
 * Holds a column of arbitrary objects that grows by 1000 slots when full. Add, Update and Reset
 * follow the same slot rules as the numeric columns, but Insert keeps each value as given and
 * turns DBNull into null. Count is the only supported aggregate, and it counts the non-null
 * entries in a range.
 */
using System;

namespace DataReports
{
    internal class ObjectStorage : DataStorage
    {
        private object[] _values;
        internal ObjectStorage()
        {
            _values = new object[500];
        }

        internal ObjectStorage(int capacity)
        {
            _values = new object[capacity];
        }

        /// <summary>
        /// The capacity check must come first, because Insert writes at _size.
        /// </summary>
        internal override void Add(object data)
        {
            CheckCapacity();
            this.Insert(_size, data);
            _size++;
        }

        /// <summary>
        /// Replaces the last added value without changing _size; on an empty column it writes slot
        /// 0, which the next Add overwrites.
        /// </summary>
        internal override void Update(object data)
        {
            int idx;
            if (_size > 0)
            {
                idx = _size - 1;
            }
            else
            {
                idx = 0;
            }
            this.Insert(idx, data);
        }

        private void Insert(int index, object data)
        {
            // DBNull is stored as null, so Count needs only the null test.
            if (data == null || data == DBNull.Value)
            {
                _values[index] = null;
            }
            else
            {
                _values[index] = data;
            }
        }

        internal override void CheckCapacity()
        {
            if (_size < _values.Length)
                return;

            object[] array = new object[_values.Length + 1000];
            System.Array.Copy(_values, array, _size);
            _values = array;
        }

        internal object[] Values
        {
            get
            {
                return _values;
            }
        }

        internal override void Reset()
        {
            _values = new object[500];
            _size = 0;
        }

        /// <summary>
        /// Every aggregate type other than Count returns null.
        /// </summary>
        internal override object Aggregate(int index, int endIndex, AggregateType summfx)
        {
            object result = null;
            if (summfx == AggregateType.Count)
            {
                result = Count(this, index, endIndex);
            }

            return result;

        }

        /// <summary>
        /// Counts non-null entries in the inclusive range, so "a", null and 5 over rows 0 to 2 give
        /// 2. If endIndex runs past the array, the catch keeps the count reached so far.
        /// </summary>
        private static int Count(ObjectStorage objectStorage, int index, int endIndex)
        {
            int result = 0;
            try
            {
                object[] values = objectStorage.Values;
                object value;

                for (int i = index; i <= endIndex; i++)
                {
                    value = values[i];
                    if (value == null || value == DBNull.Value)
                    {
                        continue;
                    }

                    result++;
                }
            }
            catch
            {
            }

            return result;
        }
    }
}
