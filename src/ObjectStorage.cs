using System;

namespace DataReports
{
    /// <summary>
    /// Keeps the raw values with no conversion; only Count is supported.
    /// </summary>
    internal class ObjectStorage : DataStorage
    {
        private object[] _values_pm;
        internal ObjectStorage()
        {
            _values_pm = new object[500];
        }

        internal ObjectStorage(int capacity_pm)
        {
            _values_pm = new object[capacity_pm];
        }

        /// <summary>
        /// The capacity check must come first, because Insert_pm writes at _size_zm.
        /// </summary>
        internal override void Add(object data_pm)
        {
            CheckCapacity();
            this.Insert_pm(_size_zm, data_pm);
            _size_zm++;
        }

        /// <summary>
        /// Overwrites the most recent value; on an empty column it writes slot 0 but leaves the
        /// size at 0.
        /// </summary>
        internal override void Update(object data_pm)
        {
            int index_l;
            if (_size_zm > 0)
            {
                index_l = _size_zm - 1;
            }
            else
            {
                index_l = 0;
            }
            this.Insert_pm(index_l, data_pm);
        }

        private void Insert_pm(int index_pm, object data_pm)
        {
            // DBNull is stored as null, so Count_pm needs only the null test.
            if (data_pm == null || data_pm == DBNull.Value)
            {
                _values_pm[index_pm] = null;
            }
            else
            {
                _values_pm[index_pm] = data_pm;
            }
        }

        internal override void CheckCapacity()
        {
            if (_size_zm < _values_pm.Length)
                return;

            object[] objectStorage_l = new object[_values_pm.Length + 1000];
            System.Array.Copy((System.Array)_values_pm, (System.Array)objectStorage_l, _size_zm);
            _values_pm = objectStorage_l;
        }

        internal object[] Values
        {
            get
            {
                return _values_pm;
            }
        }

        internal override void Reset()
        {
            _values_pm = new object[500];
            _size_zm = 0;
        }

        internal override object Aggregate(int index_pm, int endIndex_pm, AggregateType summfx_pm)
        {
            object result = null;
            if (summfx_pm == AggregateType.Count)
            {
                result = Count_pm(this, index_pm, endIndex_pm);
            }

            return result;

        }

        /// <summary>
        /// Counts only the non-null values in the inclusive range. An index past the array ends the
        /// loop, and the count so far is returned.
        /// </summary>
        private static int Count_pm(ObjectStorage objectStorage_pm, int index_pm, int endIndex_pm)
        {
            int result = 0;
            try
            {
                object[] values = objectStorage_pm.Values;
                object value;

                for (int i = index_pm; i <= endIndex_pm; i++)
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
