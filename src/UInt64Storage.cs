using System;

namespace DataReports
{
    /// <summary>
    /// Every UInt64 value fits in a decimal, so this reuses the decimal array and the aggregates
    /// of DecimalStorage, whose Insert also stores null, DBNull and values that do not convert as 0.
    /// </summary>
    internal class UInt64Storage : DecimalStorage
    {
        internal UInt64Storage() : base()
        {
        }

        internal UInt64Storage(int capacity)
            : base(capacity)
        {
        }
    }
}
