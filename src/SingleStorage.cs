using System;

namespace DataReports
{
    /// <summary>
    /// Column of float values.
    /// </summary>
    internal class SingleStorage : DataStorage
    {
        protected float[] _values;
        internal SingleStorage()
        {
            _values = new float[500];
        }

        internal SingleStorage(int capacity_pm)
        {
            _values = new float[capacity_pm];
        }

        /// <summary>
        /// The capacity check must come first, because Insert writes at _size_zm, which may equal
        /// the array length.
        /// </summary>
        internal override void Add(object data_pm)
        {
            CheckCapacity();
            this.Insert(_size_zm, data_pm);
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
            this.Insert(index_l, data_pm);
        }

        /// <summary>
        /// Virtual so a derived column can parse its own type and still store it as float.
        /// </summary>
        protected virtual void Insert(int index_pm, object data_pm)
        {
            if (data_pm == null || data_pm == DBNull.Value)
            {
                _values[index_pm] = 0;
            }
            else if (data_pm is float)
            {
                this._values.SetValue(data_pm, index_pm);
            }
            else
            {
                try
                {
                    // float.Parse uses the current culture, so the decimal separator depends on
                    // the machine.
                    if (data_pm is string)
                    {
                        float value = float.Parse((string)data_pm);
                        _values[index_pm] = value;
                    }
                    else
                    {
                        float value = System.Convert.ToSingle(data_pm);
                        _values[index_pm] = value;
                    }

                }
                catch
                {
                    _values[index_pm] = 0;
                }
            }
        }

        /// <summary>
        /// Grows by a fixed 1000 slots, and copies only the filled part, when the array is full.
        /// </summary>
        internal override void CheckCapacity()
        {
            if (_size_zm < _values.Length)
                return;

            float[] array = new float[_values.Length + 1000];
            System.Array.Copy((System.Array)_values, (System.Array)array, _size_zm);
            _values = array;
        }

        internal float[] Values
        {
            get
            {
                return _values;
            }
        }

        /// <summary>
        /// Drops every value and goes back to 500 slots.
        /// </summary>
        internal override void Reset()
        {
            _values = new float[500];
            _size_zm = 0;
        }

        /// <summary>
        /// The range is inclusive: index 2 to 4 covers 3 rows. Any other aggregate type returns
        /// null.
        /// </summary>
        internal override object Aggregate(int index_pm, int endIndex_pm, AggregateType summfx_pm)
        {
            object result = null;
            if (summfx_pm == AggregateType.Sum)
            {
                result = SumAvg_pm(this, index_pm, endIndex_pm, false);
            }
            else if (summfx_pm == AggregateType.Avg)
            {
                result = SumAvg_pm(this, index_pm, endIndex_pm, true);
            }
            else if (summfx_pm == AggregateType.Count)
            {
                // Count is the length of the range; zeros stored for null input are counted too.
                result = endIndex_pm - index_pm + 1;
            }
            else if (summfx_pm == AggregateType.Max)
            {
                result = Max_pm(this, index_pm, endIndex_pm);
            }
            else if (summfx_pm == AggregateType.Min)
            {
                result = Min_pm(this, index_pm, endIndex_pm);
            }
            else if (summfx_pm == AggregateType.StdDev)
            {
                result = Stat_pm(this, index_pm, endIndex_pm, summfx_pm);
            }
            else if (summfx_pm == AggregateType.StdDevP)
            {
                result = Stat_pm(this, index_pm, endIndex_pm, summfx_pm);
            }
            else if (summfx_pm == AggregateType.Var)
            {
                result = Stat_pm(this, index_pm, endIndex_pm, summfx_pm);
            }
            else if (summfx_pm == AggregateType.VarP)
            {
                result = Stat_pm(this, index_pm, endIndex_pm, summfx_pm);
            }

            return result;
        }

        /// <summary>
        /// Returns the sum, or the sum divided by the row count for Avg; 1.5 and 2.5 give 2. A
        /// range past the array end returns null.
        /// </summary>
        private static object SumAvg_pm(SingleStorage singleStorage_pm, int index_pm, int endIndex_pm, bool IsAvg_pm)
        {
            object result;
            try
            {
                float value = 0;
                float[] values = singleStorage_pm.Values;
                int count = endIndex_pm;
                for (int i = index_pm; i <= count; i++)
                {
                    value += values[i];
                }

                if (IsAvg_pm)
                {
                    float range = endIndex_pm - index_pm + 1;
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

        /// <summary>
        /// Returns null when the start is past the end or outside the array, or when the loop reads
        /// past the array.
        /// </summary>
        private static object Max_pm(SingleStorage singleStorage_pm, int index_pm, int endIndex_pm)
        {
            try
            {
                float[] values = singleStorage_pm.Values;
                if (values != null
                    && values.Length > 0
                    && index_pm < values.Length
                    && index_pm <= endIndex_pm)
                {
                    float value = values[index_pm];
                    for (int i = index_pm + 1; i <= endIndex_pm; i++)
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

        private static object Min_pm(SingleStorage singleStorage_pm, int index_pm, int endIndex_pm)
        {
            try
            {
                float[] values = singleStorage_pm.Values;
                if (values != null
                    && values.Length > 0
                    && index_pm < values.Length
                    && index_pm <= endIndex_pm)
                {
                    float value = values[index_pm];
                    for (int i = index_pm + 1; i <= endIndex_pm; i++)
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
        /// Computes n*Sum(x^2) - Sum(x)^2 over n(n-1) for the sample forms, or over n^2 for the
        /// population forms, in float. For 1, 2 and 3 the sample variance is (3*14-36)/6 = 1. Fewer
        /// than 2 rows returns null.
        /// </summary>
        private static object Stat_pm(SingleStorage singleStorage_pm, int index_pm, int endIndex_pm, AggregateType summfx_pm)
        {
            float range = endIndex_pm - index_pm + 1; // n
            if (range > 1)
            {
                try
                {
                    float iXi = 0;              // Xi
                    float iXiXi = 0;            // (Xi * Xi)
                    float iXiSum = 0;           // Sum(Xi)
                    float result = 0;

                    float[] values = singleStorage_pm.Values;

                    int count = endIndex_pm;
                    for (int i = index_pm; i <= count; i++)
                    {
                        iXi = values[i];
                        iXiXi += iXi * iXi;
                        iXiSum += iXi;
                    }

                    if (summfx_pm == AggregateType.StdDev)
                    {
                        result = (float)System.Math.Sqrt((range * iXiXi - iXiSum * iXiSum) / (range * (range - 1)));
                    }
                    else if (summfx_pm == AggregateType.StdDevP)
                    {
                        result = (float)System.Math.Sqrt((range * iXiXi - iXiSum * iXiSum) / (range * range));
                    }
                    else if (summfx_pm == AggregateType.Var)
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
