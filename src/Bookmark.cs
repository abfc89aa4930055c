/*
 * Bookmark holds one bookmark template: the control whose printed values become bookmark titles
 * and the text used as the title of a parent node that has no value of its own. BookmarkNode is
 * one node of the bookmark tree that Document.SetBookmark builds from the generated pages.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DataReports
{
    public class Bookmark
    {
        private obtaDexControl _target;
        private string _text;

        /// <summary>
        /// Nesting depth: the template's position in obtaDexReport.BookmarkTemplates, set by the
        /// Document when it attaches the templates to their controls.
        /// </summary>
        internal int level;

        public Bookmark(obtaDexControl target, string text)
        {
            _target = target;
            _text = text;
        }

        /// <summary>The control whose value, on every page it appears, becomes a bookmark.</summary>
        public obtaDexControl Target
        {
            get { return _target; }
        }

        /// <summary>Title of the nodes made for this level when a deeper level needs a parent.</summary>
        public string Text
        {
            get { return _text; }
        }
    }

    public class BookmarkNode
    {
        private int _index;
        private string _text;
        private int _pageIndex;
        private RectangleF _bound;
        private Bookmark _template;
        private List<BookmarkNode> _nodes;

        /// <param name="index">Running number of the node in the tree.</param>
        /// <param name="text">Title shown for the node.</param>
        /// <param name="pageIndex">One-based page the node points to.</param>
        /// <param name="bound">Area of the bookmarked value on the page, in pixels.</param>
        /// <param name="template">Template that made the node; null for the root.</param>
        public BookmarkNode(int index, string text, int pageIndex, RectangleF bound, Bookmark template)
        {
            _index = index;
            _text = text;
            _pageIndex = pageIndex;
            _bound = bound;
            _template = template;
            _nodes = new List<BookmarkNode>();
        }

        public int Index
        {
            get { return _index; }
        }

        public string Text
        {
            get { return _text; }
        }

        public int PageIndex
        {
            get { return _pageIndex; }
        }

        public RectangleF Bound
        {
            get { return _bound; }
        }

        public Bookmark Template
        {
            get { return _template; }
        }

        public List<BookmarkNode> Nodes
        {
            get { return _nodes; }
        }
    }
}
