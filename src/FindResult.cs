/*
 * Plain data holders: FindFieldInfo pairs a PageField with an index, FindRowInfo pairs a PageRow
 * with one, and FindSRInfo adds a parent link, its own new row holder, a field and a position.
 */
namespace DataReports
{
    internal class FindFieldInfo
    {
        internal PageField PF;
        internal int IDX;
    }
    internal class FindRowInfo
    {
        internal PageRow PdRow;
        internal int IDX;
        public FindRowInfo()
       {
        }
    }
    internal class FindSRInfo : FindFieldInfo
    {
        internal FindSRInfo Parent;
        internal FindRowInfo Row;
        internal FindFieldInfo Field;
        internal float Top;
        internal float Left;
        internal FindSRInfo(FindSRInfo parent)
        {
            Parent = parent;
            Row = new FindRowInfo();
        }
    }
}
