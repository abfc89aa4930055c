using System;

using DataReports.XmlDataReport;

namespace DataReports
{
    /// <summary>
    /// Pairs a text field with the control it came from; IsSkip marks the pair to be passed over.
    /// </summary>
    internal class FxTextFieldPF
    {
        internal TextBoxField tbxField = null;

        internal obtaDexControl DetailControl = null;

        internal bool IsSkip = false;
    }

    /// <summary>
    /// One output page: its body sections in order, plus optional header and footer rows.
    /// </summary>
    public class Page
    {
        int _pageIndex_pm;

        PageRowCollection _pageRows_pm = null;

        /// <summary>
        /// Determines whether to show watermarks
        /// </summary>
        internal bool showWaterMark = true;

        internal PageRow PageHeaderRow = null;
        
        internal PageRow PageFooterRow = null;

        /// <summary>
        /// The index is fixed for the life of the page; rows are added later through SetPageRow.
        /// </summary>
        internal Page(int index_pm)
        {
            _pageRows_pm = new PageRowCollection();

            _pageIndex_pm = index_pm;
        }

        public int PageIndex
        {
            get { return _pageIndex_pm; }
        }

        internal PageRowCollection PageRows
        {
            get { return _pageRows_pm; }
        }

        internal int CountPageRow
        {
            get
            {
                return _pageRows_pm.Count;
            }
        }

        internal void SetPageRow(PageRow pageRow_pm)
        {
            _pageRows_pm.Add(pageRow_pm);
        }

        /// <summary>
        /// True unless showWaterMark is cleared from inside the assembly.
        /// </summary>
        public bool ShowWaterMark
        {
            get { return showWaterMark; }
        }

        public Int32 SectionCount
        {
            get { return _pageRows_pm.Count; }
        }

        /// <summary>
        /// Returns false and leaves the context unchanged when the page has no header row.
        /// </summary>
        public bool PageHeaderContext(ref SectionContext context)
        {
            if (PageHeaderRow != null)
            {
                context.SetContext(PageHeaderRow);
                return true;
            }
            return false;
        }
        public bool PageFooterContext(ref SectionContext context)
        {
            if (PageFooterRow != null)
            {
                context.SetContext(PageFooterRow);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Out-of-range indexes return false and do not throw.
        /// </summary>
        public bool SectionContext(ref SectionContext context, Int32 index)
        {
            if (index > -1 && index < PageRows.Count)
            {
                context.SetContext(PageRows.Item(index));
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns the first section whose name matches, ignoring case as far as the strCompare
        /// flag shows; null rows are skipped.
        /// </summary>
        public bool SectionContext(ref SectionContext context, string name)
        {
            Int32 count = PageRows.Count;

            PageRow row;

            for (Int32 i = 0; i < count; i++)
            {
                row = PageRows.Item(i);
                if (row != null
                    && Helper.strCompare(row.Info.Name, name, true))
                {
                    context.SetContext(row);
                    return true;
                }
            }

            return false;
        }
    }

}
