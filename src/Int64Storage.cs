using System;

namespace DataReports
{
    /// <summary>
    /// Keeps each value in the float array inherited from SingleStorage, so sums and statistics
    /// come from the float code.
    /// </summary>
    internal class Int64Storage : SingleStorage
    {
        internal Int64Storage()
            : base()
        {
        }

        internal Int64Storage(int capacity_pm)
            : base(capacity_pm)
        {
        }

        protected override void Insert(int index_pm, object data_pm)
        {
            // Null and DBNull are stored as 0, so they take part in Sum, Avg, Min and Max like a
            // real zero.
            if (data_pm == null || data_pm == DBNull.Value)
            {
                _values[index_pm] = 0;
            }
            else if (data_pm is Int64)
            {
                this._values.SetValue(data_pm, index_pm);
            }
            else
            {
                // A string that does not parse, or a value that does not convert, is stored as 0
                // rather than stopping the add.
                try
                {
                    if (data_pm is string)
                    {
                        Int64 value = Int64.Parse((string)data_pm);
                        _values[index_pm] = value;
                    }
                    else
                    {
                        Int64 value = Convert.ToInt64(data_pm);
                        _values[index_pm] = value;
                    }
                }
                catch
                {
                    _values[index_pm] = 0;
                }
            }
        }
    }
}
