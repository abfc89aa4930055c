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
        protected int _size;
        internal DataStorage()
        { _size = 0; }
        internal int Size
        {
            get { return _size; }
        }
        internal static DataStorage GetNew(TypeCode type)
        {
            if (type == TypeCode.Int32)
                return new Int32Storage();
            else if (type == TypeCode.Single)
                return new SingleStorage();
            else if (type == TypeCode.Double)
                return new DoubleStorage();
            else if (type == TypeCode.Decimal)
                return new DecimalStorage();
            else if (type == TypeCode.Int16)
                return new Int16Storage();
            else if (type == TypeCode.UInt16)
                return new UInt16Storage();
            else if (type == TypeCode.UInt32)
                return new UInt32Storage();
            else if (type == TypeCode.Int64)
                return new Int64Storage();
            else if (type == TypeCode.UInt64)
                return new UInt64Storage();
            // Any code not listed above, such as Byte, String or DateTime, ends up here.
            return new ObjectStorage();
        }
        internal abstract void Reset();
        internal abstract void Add(System.Object data);
        /// <summary>
        /// Replaces the most recently added value instead of appending.
        /// </summary>
        internal abstract void Update(System.Object data);
        /// <summary>
        /// Both bounds are inclusive positions in the stored values; they are not checked against
        /// Size.
        /// </summary>
        internal abstract object Aggregate(int index, int endIndex, AggregateType summfx);
        /// <summary>
        /// Makes room for one more value; Add calls it before every write.
        /// </summary>
        internal abstract void CheckCapacity();
    }

    internal class DecimalStorage : DataStorage
    {
        private decimal[] _values;
        internal DecimalStorage()
        {
            // Starts with 500 slots; CheckCapacity adds 1000 at a time.
            _values = new decimal[500];
            _size = 0;
        }
        internal DecimalStorage(int capacity)
        {
            _values = new decimal[capacity];
            _size = 0;
        }
        internal override void Add(object data)
        {
            // Capacity is checked first so that the slot at the current size exists before the
            // value is written there.
            CheckCapacity();
            Insert(_size, data);
            _size++;
        }
        /// <summary>
        /// Overwrites the last added value, or slot 0 when nothing has been added yet; Size does
        /// not change in either case.
        /// </summary>
        internal override void Update(object data)
        {
            int idx;
            if (_size > 0)
                idx = _size - 1;
            else
                idx = 0;
            Insert(idx, data);
        }
        /// <summary>
        /// A decimal is stored as it is, a string goes through decimal.Parse with the current
        /// culture, and anything else goes through Convert.ToDecimal. Null, DBNull, an unparsable
        /// string such as "abc" and a failed conversion all store 0, so a bad value counts as zero
        /// in sums and averages.
        /// </summary>
        private void Insert(int index, object data)
        {
            decimal num;
            if (((data == null) || (data == System.DBNull.Value)))
            {
                _values[index] = 0;
            }
            else if (data is decimal)
            {
                _values.SetValue(data, index);
            }
            else
            {
                if (data is string)
                {
                    try
                    {
                        num = decimal.Parse(((string)(data)));
                        _values[index] = num;
                    }
                    catch
                    {
                        _values[index] = 0;
                    }
                }
                else
                {
                    try
                    {
                        num = System.Convert.ToDecimal(data);
                        _values[index] = num;
                    }
                    catch
                    {
                        _values[index] = 0;
                    }
                }
            }
        }
        internal override void CheckCapacity()
        {
            if (_size < _values.Length)
                return;
            // Grows by 1000 slots, so 500 becomes 1500 and then 2500, copying only the used
            // values.
            decimal[] tmparr = new decimal[(_values.Length + 1000)];
            Array.Copy(_values, tmparr, _size);
            _values = tmparr;
        }
        /// <summary>
        /// Exposes the whole backing array, including unused slots beyond Size; the static
        /// aggregate helpers read it directly.
        /// </summary>
        internal decimal[] Values
        {
            get { return _values; }
        }
        /// <summary>
        /// Drops all values and returns to a fresh 500-slot array.
        /// </summary>
        internal override void Reset()
        {
            _values = new decimal[500];
            _size = 0;
        }
        /// <summary>
        /// Count is worked out from the bounds alone without reading any values: 3 to 7 gives 5,
        /// returned as a boxed int. An aggregate type that is not listed returns null.
        /// </summary>
        internal override object Aggregate(int index, int endIndex, AggregateType summfx)
        {
            if (summfx == AggregateType.Sum)
                return SumAvg(this, index, endIndex, false);
            else if (summfx == AggregateType.Avg)
                return SumAvg(this, index, endIndex, true);
            else if (summfx == AggregateType.Count)
                return endIndex - index + 1;
            else if (summfx == AggregateType.Max)
                return Max(this, index, endIndex);
            else if (summfx == AggregateType.Min)
                return Min(this, index, endIndex);
            else if (summfx == AggregateType.StdDev)
                return Stat(this, index, endIndex, summfx);
            else if (summfx == AggregateType.StdDevP)
                return Stat(this, index, endIndex, summfx);
            else if (summfx == AggregateType.Var)
                return Stat(this, index, endIndex, summfx);
            else if (summfx == AggregateType.VarP)
                return Stat(this, index, endIndex, summfx);
            return null;
        }
        /// <summary>
        /// Adds the values from index through endIndex; the average then divides by the
        /// length of the range, so 2, 4 and 9 sum to 15 and average 5. A reversed range skips the
        /// loop and returns 0, while an index out of range or a decimal overflow is caught and
        /// yields null.
        /// </summary>
        private static object SumAvg(DecimalStorage decimalStorage, int index, int endIndex, bool IsAvg)
        {
            decimal rCount;
            try
            {
                decimal dret = new decimal();
                decimal[] values = decimalStorage.Values;
                for (int i = index; i <= endIndex; i++)
                    dret += values[i];
                if (IsAvg)
                {
                    rCount = endIndex - index + 1;
                    if (rCount > 0)
                        dret /= rCount;
                }
                return dret;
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
        private static object Max(DecimalStorage decimalStorage, int index, int endIndex)
        {
            try
            {
                decimal[] values = decimalStorage.Values;
                if (!((values == null) || (values.Length <= 0) || (index >= values.Length) || (index > endIndex)))
                {
                    decimal dMaxValue = values[index];
                    for (int i = index + 1; i <= endIndex; i++)
                        dMaxValue = System.Math.Max(dMaxValue, values[i]);
                    return dMaxValue;
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Mirrors Max but keeps the smaller value, so 3, 8 and 5 give 3.
        /// </summary>
        private static object Min(DecimalStorage decimalStorage, int index, int endIndex)
        {
            try
            {
                decimal[] values = decimalStorage.Values;
                if (!((values == null) || (values.Length <= 0) || (index >= values.Length) || (index > endIndex)))
                {
                    decimal dMinValue = values[index];
                    for (int i = index + 1; i <= endIndex; i++)
                        dMinValue = System.Math.Min(dMinValue, values[i]);
                    return dMinValue;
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
        private static object Stat(DecimalStorage decimalStorage, int index, int endIndex, AggregateType summfx)
        {
            decimal rCount = endIndex - index + 1;
            decimal x;
            decimal SumX;
            decimal SumXsq;
            decimal dret;
            // Fewer than two values give null, since the sample forms divide by n(n−1).
            if (rCount > 1)
            {
                try
                {
                    x = 0;
                    SumX = 0;
                    SumXsq = 0;
                    dret = 0;
                    decimal[] values = decimalStorage.Values;
                    for (int i = index; i <= endIndex; i++)
                    {
                        x = values[i];
                        SumXsq += (x * x);
                        SumX += x;
                    }
                    // Square roots are taken in double and converted back to decimal, so those two
                    // results carry only double precision; the final else handles VarP.
                    if (summfx == AggregateType.StdDev)
                        dret = (decimal)System.Math.Sqrt((double)((rCount * SumXsq - (SumX * SumX)) / (rCount * (rCount - decimal.One))));
                    else if (summfx == AggregateType.StdDevP)
                        dret = (decimal)System.Math.Sqrt((double)((rCount * SumXsq - (SumX * SumX)) / (rCount * rCount)));
                    else if (summfx == AggregateType.Var)
                        dret = ((rCount * SumXsq - (SumX * SumX)) / (rCount * (rCount - decimal.One)));
                    else
                        dret = (rCount * SumXsq - (SumX * SumX)) / (rCount * rCount);
                    return dret;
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
        private double[] _values;
        internal DoubleStorage()
        {
            _values = new double[500];
            _size = 0;
        }
        internal DoubleStorage(int capacity)
        {
            _values = new double[capacity];
            _size = 0;
        }
        internal override void Add(object data)
        {
            CheckCapacity();
            Insert(_size, data);
            _size++;
        }
        /// <summary>
        /// As in the decimal store, Update rewrites the last slot and never changes Size.
        /// </summary>
        internal override void Update(object data)
        {
            int idx;
            if (_size > 0)
                idx = _size - 1;
            else
                idx = 0;
            Insert(idx, data);
        }
        private void Insert(int index, object data)
        {
            double num;
            if (((data == null) || (data == System.DBNull.Value)))
            {
                _values[index] = 0;
            }
            else if (data is double)
            {
                _values.SetValue(data, index);
            }
            else
            {
                if (data is string)
                {
                    try
                    {
                        num = double.Parse(((string)(data)));
                        _values[index] = num;
                    }
                    catch
                    {
                        _values[index] = 0;
                    }
                }
                else
                {
                    try
                    {
                        num = System.Convert.ToDouble(data);
                        _values[index] = num;
                    }
                    catch
                    {
                        _values[index] = 0;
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
            if (_size < _values.Length)
                return;
            double[] tmparr = new double[(_values.Length + 1000)];
            Array.Copy(_values, tmparr, _size);
            _values = tmparr;
        }
        internal double[] Values
        {
            get { return _values; }
        }
        internal override void Reset()
        {
            _values = new double[500];
            _size = 0;
        }
        /// <summary>
        /// Dispatches the same way as DecimalStorage; Count again ignores the values and computes
        /// endIndex − index + 1, so 5 to 3 reports -1.
        /// </summary>
        internal override object Aggregate(int index, int endIndex, AggregateType summfx)
        {
            if (summfx == AggregateType.Sum)
                return SumAvg(this, index, endIndex, false);
            else if (summfx == AggregateType.Avg)
                return SumAvg(this, index, endIndex, true);
            else if (summfx == AggregateType.Count)
                return endIndex - index + 1;
            else if (summfx == AggregateType.Max)
                return Max(this, index, endIndex);
            else if (summfx == AggregateType.Min)
                return Min(this, index, endIndex);
            else if (summfx == AggregateType.StdDev)
                return Stat(this, index, endIndex, summfx);
            else if (summfx == AggregateType.StdDevP)
                return Stat(this, index, endIndex, summfx);
            else if (summfx == AggregateType.Var)
                return Stat(this, index, endIndex, summfx);
            else if (summfx == AggregateType.VarP)
                return Stat(this, index, endIndex, summfx);
            return null;
        }

        /// <summary>
        /// Unlike decimal, double addition does not throw on overflow, so a huge sum comes back as
        /// infinity rather than null; index errors are still caught and give null.
        /// </summary>
        private static object SumAvg(DoubleStorage doubleStorage, int index, int endIndex, bool IsAvg)
        {
            double rCount;
            try
            {
                double dret = 0;
                double[] values = doubleStorage.Values;
                for (int i = index; i <= endIndex; i++)
                    dret += values[i];
                if (IsAvg)
                {
                    rCount = (double)(endIndex - index + 1);
                    if (rCount > 0)
                        dret /= rCount;
                }
                return dret;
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
        private static object Max(DoubleStorage doubleStorage, int index, int endIndex)
        {
            try
            {
                double[] values = doubleStorage.Values;
                if (!((values == null) || (values.Length <= 0) || (index >= values.Length) || (index > endIndex)))
                {
                    double dMaxValue = values[index];
                    for (int i = index + 1; i <= endIndex; i++)
                        dMaxValue = System.Math.Max(dMaxValue, values[i]);
                    return dMaxValue;
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Uses the same guards as Max but keeps the smaller value.
        /// </summary>
        private static object Min(DoubleStorage doubleStorage, int index, int endIndex)
        {
            try
            {
                double[] values = doubleStorage.Values;
                if (!((values == null) || (values.Length <= 0) || (index >= values.Length) || (index > endIndex)))
                {
                    double dMinValue = values[index];
                    for (int i = index + 1; i <= endIndex; i++)
                        dMinValue = System.Math.Min(dMinValue, values[i]);
                    return dMinValue;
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
        private static object Stat(DoubleStorage doubleStorage, int index, int endIndex, AggregateType summfx)
        {
            double rCount = (double)(endIndex - index + 1);
            double x;
            double SumX;
            double SumXsq;
            double dret;
            // A single value or a reversed range gives null.
            if (rCount > 1)
            {
                try
                {
                    x = 0;
                    SumX = 0;
                    SumXsq = 0;
                    dret = 0;
                    double[] values = doubleStorage.Values;
                    for (int i = index; i <= endIndex; i++)
                    {
                        x = values[i];
                        SumXsq += (x * x);
                        SumX += x;
                    }
                    if (summfx == AggregateType.StdDev)
                        dret = System.Math.Sqrt(((rCount * SumXsq) - (SumX * SumX)) / (rCount * (rCount - 1)));
                    else if (summfx == AggregateType.StdDevP)
                        dret = System.Math.Sqrt(((rCount * SumXsq) - (SumX * SumX)) / (rCount * rCount));
                    else if (summfx == AggregateType.Var)
                        dret = ((rCount * SumXsq) - (SumX * SumX)) / (rCount * (rCount - 1));
                    else
                        dret = ((rCount * SumXsq) - (SumX * SumX)) / (rCount * rCount);
                    return dret;
                }
                catch
                {
                }
            }
            return null;
        }
    }
}
