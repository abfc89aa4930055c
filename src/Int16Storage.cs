/*
 * Stores an integer column like its base, but its Insert accepts only values in the Int16 range
 * and keeps them in the inherited int array, so every base aggregate applies unchanged.
 */
using System;

namespace DataReports
{
    internal class Int16Storage : Int32Storage
    {
        internal Int16Storage()
            : base()
        {
        }

        internal Int16Storage(int capacity)
            : base(capacity)
        {
        }

        protected override void Insert(int index, object data)
        {
            if (data == null || data == DBNull.Value)
            {
                _values[index] = 0;
            }
            else if (data is Int16)
            {
                this._values.SetValue(data, index);
            }
            else
            {
                // Text that Int16.Parse rejects and numbers Convert.ToInt16 cannot hold both throw
                // and are stored as 0 by the catch; for example "40000" stores 0.
                try
                {
                    if (data is string)
                    {
                        Int16 value = Int16.Parse((string)data);
                        _values[index] = value;
                    }
                    else
                    {
                        Int16 value = Convert.ToInt16(data);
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
