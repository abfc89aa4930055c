/*
 * Holds a float column that grows as rows are appended and computes report aggregates over an
 * inclusive row range. Add runs CheckCapacity, writes through the virtual Insert at _size and then
 * advances _size, while Update rewrites the last row. Insert stores null, DBNull and unconvertible
 * input as 0. Aggregate hands each type to a static helper that reads Values and returns a boxed
 * float, or null on a guarded or failing range.
 */
using System;

namespace DataReports
{
    /// <summary>
    /// Column of float values.
    /// </summary>
    internal class SingleStorage : DataStorage
    {
        /// <summary>
        /// Backing array, usually longer than _size, so slots past _size stay 0 until written.
        /// </summary>
        protected float[] _values;
        internal SingleStorage()
        {
            _values = new float[500];
        }

        internal SingleStorage(int capacity)
        {
            _values = new float[capacity];
        }

        /// <summary>
        /// The capacity check must come first, because Insert writes at _size, which may equal
        /// the array length.
        /// </summary>
        internal override void Add(object data)
        {
            CheckCapacity();
            this.Insert(_size, data);
            _size++;
        }

        /// <summary>
        /// Rewrites the last added row without changing _size; with no rows it writes slot 0, which
        /// the next Add overwrites.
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

        /// <summary>
        /// Virtual so a derived column can parse its own type and still store it as float.
        /// </summary>
        protected virtual void Insert(int index, object data)
        {
            if (data == null || data == DBNull.Value)
            {
                _values[index] = 0;
            }
            else if (data is float)
            {
                this._values.SetValue(data, index);
            }
            else
            {
                try
                {
                    if (data is string)
                    {
                        // float.Parse uses the current culture's separators; text it rejects is
                        // stored as 0 by the catch below.
                        float value = float.Parse((string)data);
                        _values[index] = value;
                    }
                    else
                    {
                        // Convert.ToSingle covers other numeric types such as double or decimal,
                        // rounding them to float precision.
                        float value = System.Convert.ToSingle(data);
                        _values[index] = value;
                    }

                }
                catch
                {
                    _values[index] = 0;
                }
            }
        }

        /// <summary>
        /// Grows only when full, by 1000 slots: 500 becomes 1500, and the first _size values are
        /// copied.
        /// </summary>
        internal override void CheckCapacity()
        {
            if (_size < _values.Length)
                return;

            float[] array = new float[_values.Length + 1000];
            System.Array.Copy(_values, array, _size);
            _values = array;
        }

        /// <summary>
        /// Returns the live backing array, so reads must be bounded by _size or by the requested
        /// range.
        /// </summary>
        internal float[] Values
        {
            get
            {
                return _values;
            }
        }

        /// <summary>
        /// Returns to 500 slots whatever capacity the constructor received.
        /// </summary>
        internal override void Reset()
        {
            _values = new float[500];
            _size = 0;
        }

        /// <summary>
        /// Both ends of the range are inclusive and are not checked against _size; aggregate types
        /// not listed here return null.
        /// </summary>
        internal override object Aggregate(int index, int endIndex, AggregateType summfx)
        {
            object result = null;
            if (summfx == AggregateType.Sum)
            {
                result = SumAvg(this, index, endIndex, false);
            }
            else if (summfx == AggregateType.Avg)
            {
                result = SumAvg(this, index, endIndex, true);
            }
            else if (summfx == AggregateType.Count)
            {
                // Count is the range width because missing values were already stored as 0; rows 0
                // to 9 give 10.
                result = endIndex - index + 1;
            }
            else if (summfx == AggregateType.Max)
            {
                result = Max(this, index, endIndex);
            }
            else if (summfx == AggregateType.Min)
            {
                result = Min(this, index, endIndex);
            }
            else if (summfx == AggregateType.StdDev)
            {
                result = Stat(this, index, endIndex, summfx);
            }
            else if (summfx == AggregateType.StdDevP)
            {
                result = Stat(this, index, endIndex, summfx);
            }
            else if (summfx == AggregateType.Var)
            {
                result = Stat(this, index, endIndex, summfx);
            }
            else if (summfx == AggregateType.VarP)
            {
                result = Stat(this, index, endIndex, summfx);
            }

            return result;
        }

        /// <summary>
        /// Adds values[index..endIndex] in float. For Avg it divides by the row count in float, so
        /// 1 and 2 average to 1.5. An empty range returns 0, and a start or end past the array end
        /// throws and yields null.
        /// </summary>
        private static object SumAvg(SingleStorage singleStorage, int index, int endIndex, bool IsAvg)
        {
            object result;
            try
            {
                float value = 0;
                float[] values = singleStorage.Values;
                int count = endIndex;
                for (int i = index; i <= count; i++)
                {
                    value += values[i];
                }

                if (IsAvg)
                {
                    float range = endIndex - index + 1;
                    if (range > 0)
                    {
                        value = value / range;
                    }
                }

                result = value;

            }
            catch
            {
                result = null;
            }

            return result;
        }

        private static object Max(SingleStorage singleStorage, int index, int endIndex)
        {
            try
            {
                float[] values = singleStorage.Values;
                // Null results cover a start outside the array and an empty range, and through the
                // catch they also cover an endIndex beyond the array.
                if (values != null
                    && values.Length > 0
                    && index < values.Length
                    && index <= endIndex)
                {
                    float value = values[index];
                    for (int i = index + 1; i <= endIndex; i++)
                    {
                        value = System.Math.Max(value, values[i]);
                    }

                    return value;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Mirrors Max, keeping the smallest value, with the same null cases.
        /// </summary>
        private static object Min(SingleStorage singleStorage, int index, int endIndex)
        {
            try
            {
                float[] values = singleStorage.Values;
                if (values != null
                    && values.Length > 0
                    && index < values.Length
                    && index <= endIndex)
                {
                    float value = values[index];
                    for (int i = index + 1; i <= endIndex; i++)
                    {
                        value = System.Math.Min(value, values[i]);
                    }

                    return value;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Applies n·ΣX² − (ΣX)², divided by n(n−1) for the sample forms and n² for the population
        /// forms, all in float. For 2 and 4: n 2, ΣX² 20, ΣX 6 and numerator 4, giving Var 2, VarP
        /// 1, StdDev about 1.414 and StdDevP 1.
        /// </summary>
        private static object Stat(SingleStorage singleStorage, int index, int endIndex, AggregateType summfx)
        {
            float range = endIndex - index + 1; // n
            // Ranges of fewer than two rows return null, since n−1 would be 0.
            if (range > 1)
            {
                try
                {
                    float iXi = 0;              // Xi
                    float iXiXi = 0;            // (Xi * Xi)
                    float iXiSum = 0;           // Sum(Xi)
                    float result = 0;

                    float[] values = singleStorage.Values;

                    int count = endIndex;
                    for (int i = index; i <= count; i++)
                    {
                        iXi = values[i];
                        iXiXi += iXi * iXi;
                        iXiSum += iXi;
                    }

                    if (summfx == AggregateType.StdDev)
                    {
                        result = (float)System.Math.Sqrt((range * iXiXi - iXiSum * iXiSum) / (range * (range - 1)));
                    }
                    else if (summfx == AggregateType.StdDevP)
                    {
                        result = (float)System.Math.Sqrt((range * iXiXi - iXiSum * iXiSum) / (range * range));
                    }
                    else if (summfx == AggregateType.Var)
                    {
                        result = (range * iXiXi - iXiSum * iXiSum) / (range * (range - 1));
                    }
                    else
                    {
                        result = (range * iXiXi - iXiSum * iXiSum) / (range * range);
                    }

                    return result;
                }
                catch
                {
                }
            }

            return null;
        }
    }
}
