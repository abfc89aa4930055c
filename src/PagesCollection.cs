/*
 * Ordered list of report pages built on CollectionBase, with typed add, insert, lookup and
 * removal.
 */
using System;

namespace DataReports
{
    public class PagesCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// The current page count, so valid indexes run from 0 to MaxPages - 1.
        /// </summary>
        public int MaxPages
        { get { return Count; } }

        public int IndexOf(Page value)
        { return List.IndexOf(value); }

        public Page GetPage(int index)
        { return (Page)List[index]; }
        public void AddPage(Page page)
        { List.Add(page); }

        /// <summary>
        /// Same as Insert: the page goes before the one now at index.
        /// </summary>
        public void AddPage(int index, Page page)
        { List.Insert(index, page); }

        public void Insert(int index, Page value)
        { List.Insert(index, value); }

        public void Remove(int index)
        { List.RemoveAt(index); }

        public void Remove(Page value)
        { List.Remove(value); }
    }
}
