using System;

namespace DataReports
{
    /// <summary>
    /// Every UInt16 value fits in an int, so this reuses the int array and the aggregates of
    /// Int32Storage.
    /// </summary>
    internal class UInt16Storage : Int32Storage
    {
        internal UInt16Storage() : base()
        {
        }

        internal UInt16Storage(int capacity_pm)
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
            else if (data_pm is UInt16)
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
                        UInt16 value = UInt16.Parse((string)data_pm);
                        _values[index_pm] = value;
                    }
                    else
                    {
                        UInt16 value = Convert.ToUInt16(data_pm);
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
