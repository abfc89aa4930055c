/*
 * Stores an integer column like its base, but its Insert keeps only values in the UInt16 range,
 * widening them into the inherited int array so every base aggregate still applies.
 */
using System;

namespace DataReports
{
    internal class UInt16Storage : Int32Storage
    {
        internal UInt16Storage() : base()
        {
        }

        internal UInt16Storage(int capacity)
            : base(capacity)
        {
        }

        protected override void Insert(int index, object data)
        {
            if (data == null || data == DBNull.Value)
            {
                _values[index] = 0;
            }
            else if (data is UInt16)
            {
                this._values.SetValue(data, index);
            }
            else
            {
                // Values that fail UInt16.Parse or Convert.ToUInt16, including negatives and
                // numbers above 65535, throw and are stored as 0; for example "-1" becomes 0.
                try
                {
                    if (data is string)
                    {
                        UInt16 value = UInt16.Parse((string)data);
                        _values[index] = value;
                    }
                    else
                    {
                        UInt16 value = Convert.ToUInt16(data);
                        _values[index] = value;
                    }
                }
                catch
                {
                    _values[index] = 0;
                }
            }
        }
    }
}
