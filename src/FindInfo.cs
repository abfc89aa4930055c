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
        private string _text;
        private int _step;
        private bool _isMatchCase;
        private bool _isMatchWhole;
        private FindRowInfo _row;
        private FindFieldInfo _field;
        private RectangleF _bound;

        /// <summary>Page searched, and after a hit the page it was found on; null when nothing was found.</summary>
        public Page page;

        public FindInfo()
        {
            _text = string.Empty;
            _step = 1;
            _row = new FindRowInfo();
            _row.IDX = -1;
            _bound = RectangleF.Empty;
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>Search direction: 1 searches forward, -1 backward.</summary>
        public int Step
        {
            get { return _step; }
            set { _step = value; }
        }

        public bool IsMatchCase
        {
            get { return _isMatchCase; }
            set { _isMatchCase = value; }
        }

        /// <summary>When set, the whole text of a field must equal Text.</summary>
        public bool IsMatchWhole
        {
            get { return _isMatchWhole; }
            set { _isMatchWhole = value; }
        }

        /// <summary>Row of the last hit; its PdRow is null before the first hit.</summary>
        internal FindRowInfo Row
        {
            get { return _row; }
        }

        /// <summary>Field of the last hit (a FindSRInfo for a hit inside a subreport).</summary>
        internal FindFieldInfo Field
        {
            get { return _field; }
            set { _field = value; }
        }

        /// <summary>Area of the last hit on its page, in pixels at 96 per inch.</summary>
        public RectangleF Bound
        {
            get { return _bound; }
            internal set { _bound = value; }
        }

        internal void SetBound(RectangleF bound)
        {
            _bound = bound;
        }
    }
}
