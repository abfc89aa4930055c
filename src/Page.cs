/*
 * Page is one generated page: an ordered list of rows, one per section printed on it, plus
 * separate references to its page header and footer rows. The context methods load a caller's
 * SectionContext from one of those rows and return whether a row was found. FxTextFieldPF groups a
 * text box field, a control and a skip flag.
 */
using System;

using DataReports.XmlDataReport;

namespace DataReports
{
    internal class FxTextFieldPF
    {
        internal TextBoxField tbxField = null;

        internal obtaDexControl DetailControl = null;

        internal bool IsSkip = false;
    }

    public class Page
    {
        int _pageIndex;

        PageRowCollection _pageRows = null;

        /// <summary>
        /// Determines whether to show watermarks
        /// </summary>
        internal bool showWaterMark = true;

        internal PageRow PageHeaderRow = null;
        
        internal PageRow PageFooterRow = null;

        internal Page(int index)
        {
            _pageRows = new PageRowCollection();

            _pageIndex = index;
        }

        public int PageIndex
        {
            get { return _pageIndex; }
        }

        internal PageRowCollection PageRows
        {
            get { return _pageRows; }
        }

        /// <summary>
        /// Same value as SectionCount; both read the row list's count.
        /// </summary>
        internal int CountPageRow
        {
            get
            {
                return _pageRows.Count;
            }
        }

        internal void SetPageRow(PageRow pageRow)
        {
            _pageRows.Add(pageRow);
        }

        public bool ShowWaterMark
        {
            get { return showWaterMark; }
        }

        public Int32 SectionCount
        {
            get { return _pageRows.Count; }
        }

        /// <summary>
        /// With no header row this returns false and leaves context as it was; PageFooterContext
        /// works the same way for the footer.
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
        /// An index below 0 or at or past the row count returns false instead of throwing, so
        /// callers can loop until false.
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
        /// Rows are scanned in order and the first whose Info.Name matches wins. Null entries are
        /// skipped, and false leaves context unchanged.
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
