using System;

namespace DataReports
{
    /// <summary>
    /// Keeps each value in the float array inherited from SingleStorage, so sums and statistics
    /// come from the float code.
    /// </summary>
    internal class UInt32Storage : SingleStorage
    {
        internal UInt32Storage() : base()
        {
        }

        internal UInt32Storage(int capacity_pm)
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
            else if (data_pm is UInt32)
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
                        UInt32 value = UInt32.Parse((string)data_pm);
                        _values[index_pm] = value;
                    }
                    else
                    {
                        UInt32 value = Convert.ToUInt32(data_pm);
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
