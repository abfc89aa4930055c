/*
 * Stores one column's values in a typed, growable array and computes aggregates over an inclusive
 * range of indexes. GetNew picks the storage class from a TypeCode. Callers append a value per row
 * with Add, may overwrite the latest value with Update, and later ask Aggregate for sum, average,
 * count, max, min, standard deviation or variance between two row indexes. In the decimal and
 * double storages, every input is converted to the numeric type, null, DBNull and unconvertible
 * values are stored as 0, and failed aggregates return null rather than throwing.
 */
using System;

namespace DataReports
{
    internal abstract class DataStorage
    {
        /// <summary>
        /// Number of values added so far; the backing arrays are larger, and slots past this count
        /// are unused.
        /// </summary>
        protected int _size_zm;
        internal DataStorage()
        { _size_zm = 0; }
        internal int Size
        {
            get { return _size_zm; }
        }
        internal static DataStorage GetNew(TypeCode type_pm)
        {
            if (type_pm == TypeCode.Int32)
                return new Int32Storage();
            else if (type_pm == TypeCode.Single)
                return new SingleStorage();
            else if (type_pm == TypeCode.Double)
                return new DoubleStorage();
            else if (type_pm == TypeCode.Decimal)
                return new DecimalStorage();
            else if (type_pm == TypeCode.Int16)
                return new Int16Storage();
            else if (type_pm == TypeCode.UInt16)
                return new UInt16Storage();
            else if (type_pm == TypeCode.UInt32)
                return new UInt32Storage();
            else if (type_pm == TypeCode.Int64)
                return new Int64Storage();
            else if (type_pm == TypeCode.UInt64)
                return new UInt64Storage();
            // Any code not listed above, such as Byte, String or DateTime, ends up here.
            return new ObjectStorage();
        }
        internal abstract void Reset();
        internal abstract void Add(System.Object data_pm);
        /// <summary>
        /// Replaces the most recently added value instead of appending.
        /// </summary>
        internal abstract void Update(System.Object data_pm);
        /// <summary>
        /// Both bounds are inclusive positions in the stored values; they are not checked against
        /// Size.
        /// </summary>
        internal abstract object Aggregate(int index_pm, int endIndex_pm, AggregateType summfx_pm);
        /// <summary>
        /// Makes room for one more value; Add calls it before every write.
        /// </summary>
        internal abstract void CheckCapacity();
    }

    internal class DecimalStorage : DataStorage
    {
        private decimal[] _values_pm;
        internal DecimalStorage()
        {
            // Starts with 500 slots; CheckCapacity adds 1000 at a time.
            _values_pm = new decimal[500];
            _size_zm = 0;
        }
        internal DecimalStorage(int capacity_pm)
        {
            _values_pm = new decimal[capacity_pm];
            _size_zm = 0;
        }
        internal override void Add(object data_pm)
        {
            // Capacity is checked first so that the slot at the current size exists before the
            // value is written there.
            CheckCapacity();
            Insert_pm(_size_zm, data_pm);
            _size_zm++;
        }
        /// <summary>
        /// Overwrites the last added value, or slot 0 when nothing has been added yet; Size does
        /// not change in either case.
        /// </summary>
        internal override void Update(object data_pm)
        {
            int idx_lm;
            if (_size_zm > 0)
                idx_lm = _size_zm - 1;
            else
                idx_lm = 0;
            Insert_pm(idx_lm, data_pm);
        }
        /// <summary>
        /// A decimal is stored as it is, a string goes through decimal.Parse with the current
        /// culture, and anything else goes through Convert.ToDecimal. Null, DBNull, an unparsable
        /// string such as "abc" and a failed conversion all store 0, so a bad value counts as zero
        /// in sums and averages.
        /// </summary>
        private void Insert_pm(int index_pm, object data_pm)
        {
            decimal num_lm;
            if (((data_pm == null) || (data_pm == System.DBNull.Value)))
            {
                _values_pm[index_pm] = 0;
            }
            else if (data_pm is decimal)
            {
                _values_pm.SetValue(data_pm, index_pm);
            }
            else
            {
                if (data_pm is string)
                {
                    try
                    {
                        num_lm = decimal.Parse(((string)(data_pm)));
                        _values_pm[index_pm] = num_lm;
                    }
                    catch
                    {
                        _values_pm[index_pm] = 0;
                    }
                }
                else
                {
                    try
                    {
                        num_lm = System.Convert.ToDecimal(data_pm);
                        _values_pm[index_pm] = num_lm;
                    }
                    catch
                    {
                        _values_pm[index_pm] = 0;
                    }
                }
            }
        }
        internal override void CheckCapacity()
        {
            if (_size_zm < _values_pm.Length)
                return;
            // Grows by 1000 slots, so 500 becomes 1500 and then 2500, copying only the used
            // values.
            decimal[] tmparr = new decimal[(_values_pm.Length + 1000)];
            Array.Copy(_values_pm, tmparr, _size_zm);
            _values_pm = tmparr;
        }
        /// <summary>
        /// Exposes the whole backing array, including unused slots beyond Size; the static
        /// aggregate helpers read it directly.
        /// </summary>
        internal decimal[] Values
        {
            get { return _values_pm; }
        }
        /// <summary>
        /// Drops all values and returns to a fresh 500-slot array.
        /// </summary>
        internal override void Reset()
        {
            _values_pm = new decimal[500];
            _size_zm = 0;
        }
        /// <summary>
        /// Count is worked out from the bounds alone without reading any values: 3 to 7 gives 5,
        /// returned as a boxed int. An aggregate type that is not listed returns null.
        /// </summary>
        internal override object Aggregate(int index_pm, int endIndex_pm, AggregateType summfx_pm)
        {
            if (summfx_pm == AggregateType.Sum)
                return SumAvg_pm(this, index_pm, endIndex_pm, false);
            else if (summfx_pm == AggregateType.Avg)
                return SumAvg_pm(this, index_pm, endIndex_pm, true);
            else if (summfx_pm == AggregateType.Count)
                return endIndex_pm - index_pm + 1;
            else if (summfx_pm == AggregateType.Max)
                return Max_pm(this, index_pm, endIndex_pm);
            else if (summfx_pm == AggregateType.Min)
                return Min_pm(this, index_pm, endIndex_pm);
            else if (summfx_pm == AggregateType.StdDev)
                return Stat_pm(this, index_pm, endIndex_pm, summfx_pm);
            else if (summfx_pm == AggregateType.StdDevP)
                return Stat_pm(this, index_pm, endIndex_pm, summfx_pm);
            else if (summfx_pm == AggregateType.Var)
                return Stat_pm(this, index_pm, endIndex_pm, summfx_pm);
            else if (summfx_pm == AggregateType.VarP)
                return Stat_pm(this, index_pm, endIndex_pm, summfx_pm);
            return null;
        }
        /// <summary>
        /// Adds the values from index_pm through endIndex_pm; the average then divides by the
        /// length of the range, so 2, 4 and 9 sum to 15 and average 5. A reversed range skips the
        /// loop and returns 0, while an index out of range or a decimal overflow is caught and
        /// yields null.
        /// </summary>
        private static object SumAvg_pm(DecimalStorage decimalStorage_pm, int index_pm, int endIndex_pm, bool IsAvg_pm)
        {
            decimal rCount_lm;
            try
            {
                decimal dret_lm = new decimal();
                decimal[] values_lm = decimalStorage_pm.Values;
                for (int i = index_pm; i <= endIndex_pm; i++)
                    dret_lm += values_lm[i];
                if (IsAvg_pm)
                {
                    rCount_lm = endIndex_pm - index_pm + 1;
                    if (rCount_lm > 0)
                        dret_lm /= rCount_lm;
                }
                return dret_lm;
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Returns null for an empty array, a start past the array's end or a reversed range.
        /// Otherwise it starts from the first value and keeps the larger of each pair, so 3, 8 and
        /// 5 give 8.
        /// </summary>
        private static object Max_pm(DecimalStorage decimalStorage_pm, int index_pm, int endIndex_pm)
        {
            try
            {
                decimal[] values_lm = decimalStorage_pm.Values;
                if (!((values_lm == null) || (values_lm.Length <= 0) || (index_pm >= values_lm.Length) || (index_pm > endIndex_pm)))
                {
                    decimal dMaxValue_lm = values_lm[index_pm];
                    for (int i = index_pm + 1; i <= endIndex_pm; i++)
                        dMaxValue_lm = System.Math.Max(dMaxValue_lm, values_lm[i]);
                    return dMaxValue_lm;
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Mirrors Max_pm but keeps the smaller value, so 3, 8 and 5 give 3.
        /// </summary>
        private static object Min_pm(DecimalStorage decimalStorage_pm, int index_pm, int endIndex_pm)
        {
            try
            {
                decimal[] values_lm = decimalStorage_pm.Values;
                if (!((values_lm == null) || (values_lm.Length <= 0) || (index_pm >= values_lm.Length) || (index_pm > endIndex_pm)))
                {
                    decimal dMinValue_lm = values_lm[index_pm];
                    for (int i = index_pm + 1; i <= endIndex_pm; i++)
                        dMinValue_lm = System.Math.Min(dMinValue_lm, values_lm[i]);
                    return dMinValue_lm;
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Uses a single pass over the range, building the count n, the sum of the values and the
        /// sum of their squares. For 2, 4 and 9: n = 3, sum 15, squares 101, so n·101 − 15² = 78.
        /// Var divides by n(n−1) to give 13 and VarP divides by n² to give about 8.67; StdDev and
        /// StdDevP take the square roots, about 3.61 and 2.94.
        /// </summary>
        private static object Stat_pm(DecimalStorage decimalStorage_pm, int index_pm, int endIndex_pm, AggregateType summfx_pm)
        {
            decimal rCount_lm = endIndex_pm - index_pm + 1;
            decimal value_lm;
            decimal SumX_lm;
            decimal SumXsq_lm;
            decimal dret_lm;
            // Fewer than two values give null, since the sample forms divide by n(n−1).
            if (rCount_lm > 1)
            {
                try
                {
                    value_lm = 0;
                    SumX_lm = 0;
                    SumXsq_lm = 0;
                    dret_lm = 0;
                    decimal[] values_lm = decimalStorage_pm.Values;
                    for (int i = index_pm; i <= endIndex_pm; i++)
                    {
                        value_lm = values_lm[i];
                        SumXsq_lm += (value_lm * value_lm);
                        SumX_lm += value_lm;
                    }
                    // Square roots are taken in double and converted back to decimal, so those two
                    // results carry only double precision; the final else handles VarP.
                    if (summfx_pm == AggregateType.StdDev)
                        dret_lm = (decimal)System.Math.Sqrt((double)((rCount_lm * SumXsq_lm - (SumX_lm * SumX_lm)) / (rCount_lm * (rCount_lm - decimal.One))));
                    else if (summfx_pm == AggregateType.StdDevP)
                        dret_lm = (decimal)System.Math.Sqrt((double)((rCount_lm * SumXsq_lm - (SumX_lm * SumX_lm)) / (rCount_lm * rCount_lm)));
                    else if (summfx_pm == AggregateType.Var)
                        dret_lm = ((rCount_lm * SumXsq_lm - (SumX_lm * SumX_lm)) / (rCount_lm * (rCount_lm - decimal.One)));
                    else
                        dret_lm = (rCount_lm * SumXsq_lm - (SumX_lm * SumX_lm)) / (rCount_lm * rCount_lm);
                    return dret_lm;
                }
                catch
                {
                }
            }
            return null;
        }
    }
    /// <summary>
    /// Same layout and rules as DecimalStorage, but the values are doubles.
    /// </summary>
    internal class DoubleStorage : DataStorage
    {
        private double[] _values_pm;
        internal DoubleStorage()
        {
            _values_pm = new double[500];
            _size_zm = 0;
        }
        internal DoubleStorage(int capacity_pm)
        {
            _values_pm = new double[capacity_pm];
            _size_zm = 0;
        }
        internal override void Add(object data_pm)
        {
            CheckCapacity();
            Insert_pm(_size_zm, data_pm);
            _size_zm++;
        }
        /// <summary>
        /// As in the decimal store, Update rewrites the last slot and never changes Size.
        /// </summary>
        internal override void Update(object data_pm)
        {
            int idx_lm;
            if (_size_zm > 0)
                idx_lm = _size_zm - 1;
            else
                idx_lm = 0;
            Insert_pm(idx_lm, data_pm);
        }
        private void Insert_pm(int index_pm, object data_pm)
        {
            double num_lm;
            if (((data_pm == null) || (data_pm == System.DBNull.Value)))
            {
                _values_pm[index_pm] = 0;
            }
            else if (data_pm is double)
            {
                _values_pm.SetValue(data_pm, index_pm);
            }
            else
            {
                if (data_pm is string)
                {
                    try
                    {
                        num_lm = double.Parse(((string)(data_pm)));
                        _values_pm[index_pm] = num_lm;
                    }
                    catch
                    {
                        _values_pm[index_pm] = 0;
                    }
                }
                else
                {
                    try
                    {
                        num_lm = System.Convert.ToDouble(data_pm);
                        _values_pm[index_pm] = num_lm;
                    }
                    catch
                    {
                        _values_pm[index_pm] = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Grows the same way as the decimal store: 1000 slots are added whenever the array is
        /// full.
        /// </summary>
        internal override void CheckCapacity()
        {
            if (_size_zm < _values_pm.Length)
                return;
            double[] tmparr = new double[(_values_pm.Length + 1000)];
            Array.Copy(_values_pm, tmparr, _size_zm);
            _values_pm = tmparr;
        }
        internal double[] Values
        {
            get { return _values_pm; }
        }
        internal override void Reset()
        {
            _values_pm = new double[500];
            _size_zm = 0;
        }
        /// <summary>
        /// Dispatches the same way as DecimalStorage; Count again ignores the values and computes
        /// endIndex_pm − index_pm + 1, so 5 to 3 reports -1.
        /// </summary>
        internal override object Aggregate(int index_pm, int endIndex_pm, AggregateType summfx_pm)
        {
            if (summfx_pm == AggregateType.Sum)
                return SumAvg_pm(this, index_pm, endIndex_pm, false);
            else if (summfx_pm == AggregateType.Avg)
                return SumAvg_pm(this, index_pm, endIndex_pm, true);
            else if (summfx_pm == AggregateType.Count)
                return endIndex_pm - index_pm + 1;
            else if (summfx_pm == AggregateType.Max)
                return Max_pm(this, index_pm, endIndex_pm);
            else if (summfx_pm == AggregateType.Min)
                return Min_pm(this, index_pm, endIndex_pm);
            else if (summfx_pm == AggregateType.StdDev)
                return Stat_pm(this, index_pm, endIndex_pm, summfx_pm);
            else if (summfx_pm == AggregateType.StdDevP)
                return Stat_pm(this, index_pm, endIndex_pm, summfx_pm);
            else if (summfx_pm == AggregateType.Var)
                return Stat_pm(this, index_pm, endIndex_pm, summfx_pm);
            else if (summfx_pm == AggregateType.VarP)
                return Stat_pm(this, index_pm, endIndex_pm, summfx_pm);
            return null;
        }

        /// <summary>
        /// Unlike decimal, double addition does not throw on overflow, so a huge sum comes back as
        /// infinity rather than null; index errors are still caught and give null.
        /// </summary>
        private static object SumAvg_pm(DoubleStorage doubleStorage_pm, int index_pm, int endIndex_pm, bool IsAvg_pm)
        {
            double rCount_lm;
            try
            {
                double dret_lm = 0;
                double[] values_lm = doubleStorage_pm.Values;
                for (int i = index_pm; i <= endIndex_pm; i++)
                    dret_lm += values_lm[i];
                if (IsAvg_pm)
                {
                    rCount_lm = (double)(endIndex_pm - index_pm + 1);
                    if (rCount_lm > 0)
                        dret_lm /= rCount_lm;
                }
                return dret_lm;
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Returns null for the same empty or reversed ranges as the decimal version; Math.Max
        /// returns NaN if any value in the range is NaN.
        /// </summary>
        private static object Max_pm(DoubleStorage doubleStorage_pm, int index_pm, int endIndex_pm)
        {
            try
            {
                double[] values_lm = doubleStorage_pm.Values;
                if (!((values_lm == null) || (values_lm.Length <= 0) || (index_pm >= values_lm.Length) || (index_pm > endIndex_pm)))
                {
                    double dMaxValue_lm = values_lm[index_pm];
                    for (int i = index_pm + 1; i <= endIndex_pm; i++)
                        dMaxValue_lm = System.Math.Max(dMaxValue_lm, values_lm[i]);
                    return dMaxValue_lm;
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Uses the same guards as Max_pm but keeps the smaller value.
        /// </summary>
        private static object Min_pm(DoubleStorage doubleStorage_pm, int index_pm, int endIndex_pm)
        {
            try
            {
                double[] values_lm = doubleStorage_pm.Values;
                if (!((values_lm == null) || (values_lm.Length <= 0) || (index_pm >= values_lm.Length) || (index_pm > endIndex_pm)))
                {
                    double dMinValue_lm = values_lm[index_pm];
                    for (int i = index_pm + 1; i <= endIndex_pm; i++)
                        dMinValue_lm = System.Math.Min(dMinValue_lm, values_lm[i]);
                    return dMinValue_lm;
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Uses the same count, sum and sum-of-squares formulas as the decimal version, computed in
        /// double. With 1, 2 and 3: n·14 − 6² = 6, so Var is 6/6 = 1 and StdDev is 1, while VarP is
        /// 6/9, about 0.667.
        /// </summary>
        private static object Stat_pm(DoubleStorage doubleStorage_pm, int index_pm, int endIndex_pm, AggregateType summfx_pm)
        {
            double rCount_lm = (double)(endIndex_pm - index_pm + 1);
            double value_lm;
            double SumX_lm;
            double SumXsq_lm;
            double dret_lm;
            // A single value or a reversed range gives null.
            if (rCount_lm > 1)
            {
                try
                {
                    value_lm = 0;
                    SumX_lm = 0;
                    SumXsq_lm = 0;
                    dret_lm = 0;
                    double[] values_lm = doubleStorage_pm.Values;
                    for (int i = index_pm; i <= endIndex_pm; i++)
                    {
                        value_lm = values_lm[i];
                        SumXsq_lm += (value_lm * value_lm);
                        SumX_lm += value_lm;
                    }
                    if (summfx_pm == AggregateType.StdDev)
                        dret_lm = System.Math.Sqrt(((rCount_lm * SumXsq_lm) - (SumX_lm * SumX_lm)) / (rCount_lm * (rCount_lm - 1)));
                    else if (summfx_pm == AggregateType.StdDevP)
                        dret_lm = System.Math.Sqrt(((rCount_lm * SumXsq_lm) - (SumX_lm * SumX_lm)) / (rCount_lm * rCount_lm));
                    else if (summfx_pm == AggregateType.Var)
                        dret_lm = ((rCount_lm * SumXsq_lm) - (SumX_lm * SumX_lm)) / (rCount_lm * (rCount_lm - 1));
                    else
                        dret_lm = ((rCount_lm * SumXsq_lm) - (SumX_lm * SumX_lm)) / (rCount_lm * rCount_lm);
                    return dret_lm;
                }
                catch
                {
                }
            }
            return null;
        }
    }
}
