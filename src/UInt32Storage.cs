using System;

namespace DataReports
{
    /// <summary>
    /// Every UInt32 value fits in a double, so this reuses the double array and the aggregates of
    /// DoubleStorage, whose Insert also stores null, DBNull and values that do not convert as 0.
    /// </summary>
    internal class UInt32Storage : DoubleStorage
    {
        internal UInt32Storage() : base()
        {
        }

        internal UInt32Storage(int capacity)
            : base(capacity)
        {
        }
    }
}
