using System;

namespace DataReports
{
    /// <summary>
    /// Every Int64 value fits in a decimal, so this reuses the decimal array and the aggregates
    /// of DecimalStorage, whose Insert also stores null, DBNull and values that do not convert as 0.
    /// </summary>
    internal class Int64Storage : DecimalStorage
    {
        internal Int64Storage()
            : base()
        {
        }

        internal Int64Storage(int capacity)
            : base(capacity)
        {
        }
    }
}
