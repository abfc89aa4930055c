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
        internal PageRow Item(int Index)
        {
            return (PageRow)List[Index];
        }
        internal void Add(PageRow row)
        {
            List.Add(row);
        }
        /// <summary>
        /// Returns -1 when the row is not in the list.
        /// </summary>
        internal int IndexOf(PageRow row)
        {
            return List.IndexOf(row);
        }
        internal void Insert(int index, PageRow row)
        {
            List.Insert(index, row);
        }
        internal void Remove(int Index)
        {
            List.RemoveAt(Index);
        }
        internal void Remove(PageRow Row)
        {
            List.Remove(Row);
        }
    }
}
