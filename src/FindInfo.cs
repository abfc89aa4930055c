/*
 * FindInfo is the cursor of a text search in a Document: what to look for, how to match it, the
 * direction, and where the last hit was (page, row, field and its bounds). Passing the same
 * FindInfo to Document.Find again continues after the previous hit.
 */
using System.Drawing;

namespace DataReports
{
    public class FindInfo
    {
        private string _text_pm;
        private int _step_pm;
        private bool _isMatchCase_pm;
        private bool _isMatchWhole_pm;
        private FindRowInfo _row_pm;
        private FindFieldInfo _field_pm;
        private RectangleF _bound_pm;

        /// <summary>Page searched, and after a hit the page it was found on; null when nothing was found.</summary>
        public Page page;

        public FindInfo()
        {
            _text_pm = string.Empty;
            _step_pm = 1;
            _row_pm = new FindRowInfo();
            _row_pm.IDX = -1;
            _bound_pm = RectangleF.Empty;
        }

        public string Text
        {
            get { return _text_pm; }
            set { _text_pm = value; }
        }

        /// <summary>Search direction: 1 searches forward, -1 backward.</summary>
        public int Step
        {
            get { return _step_pm; }
            set { _step_pm = value; }
        }

        public bool IsMatchCase
        {
            get { return _isMatchCase_pm; }
            set { _isMatchCase_pm = value; }
        }

        /// <summary>When set, the whole text of a field must equal Text.</summary>
        public bool IsMatchWhole
        {
            get { return _isMatchWhole_pm; }
            set { _isMatchWhole_pm = value; }
        }

        /// <summary>Row of the last hit; its PdRow is null before the first hit.</summary>
        internal FindRowInfo Row
        {
            get { return _row_pm; }
        }

        /// <summary>Field of the last hit (a FindSRInfo for a hit inside a subreport).</summary>
        internal FindFieldInfo Field
        {
            get { return _field_pm; }
            set { _field_pm = value; }
        }

        /// <summary>Area of the last hit on its page, in pixels at 96 per inch.</summary>
        public RectangleF Bound
        {
            get { return _bound_pm; }
            internal set { _bound_pm = value; }
        }

        internal void SetBound(RectangleF bound_pm)
        {
            _bound_pm = bound_pm;
        }
    }
}
