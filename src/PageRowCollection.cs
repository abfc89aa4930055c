/*
 * Typed wrapper over CollectionBase that keeps PageRow objects in an ordered list and casts them
 * on read; rows can be removed by position or by the row object itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DataReports
{
    internal class PageRowCollection : System.Collections.CollectionBase
    {
        internal PageRowCollection()
        {
        }
        internal PageRow Item(int Index_pm)
        {
            return (PageRow)List[Index_pm];
        }
        internal void Add(PageRow value_pm)
        {
            List.Add(value_pm);
        }
        /// <summary>
        /// Returns -1 when the row is not in the list.
        /// </summary>
        internal int IndexOf(PageRow value_pm)
        {
            return List.IndexOf(value_pm);
        }
        internal void Insert(int index_pm, PageRow value_pm)
        {
            List.Insert(index_pm, value_pm);
        }
        internal void Remove(int Index_pm)
        {
            List.RemoveAt(Index_pm);
        }
        internal void Remove(PageRow Row_pm)
        {
            List.Remove(Row_pm);
        }
    }
}
