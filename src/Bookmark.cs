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
        private obtaDexControl _target_pm;
        private string _text_pm;

        /// <summary>
        /// Nesting depth: the template's position in obtaDexReport.BookmarkTemplates, set by the
        /// Document when it attaches the templates to their controls.
        /// </summary>
        internal int level;

        public Bookmark(obtaDexControl target_pm, string text_pm)
        {
            _target_pm = target_pm;
            _text_pm = text_pm;
        }

        /// <summary>The control whose value, on every page it appears, becomes a bookmark.</summary>
        public obtaDexControl Target
        {
            get { return _target_pm; }
        }

        /// <summary>Title of the nodes made for this level when a deeper level needs a parent.</summary>
        public string Text
        {
            get { return _text_pm; }
        }
    }

    public class BookmarkNode
    {
        private int _index_pm;
        private string _text_pm;
        private int _pageIndex_pm;
        private RectangleF _bound_pm;
        private Bookmark _template_pm;
        private List<BookmarkNode> _nodes_pm;

        /// <param name="index_pm">Running number of the node in the tree.</param>
        /// <param name="text_pm">Title shown for the node.</param>
        /// <param name="pageIndex_pm">One-based page the node points to.</param>
        /// <param name="bound_pm">Area of the bookmarked value on the page, in pixels.</param>
        /// <param name="template_pm">Template that made the node; null for the root.</param>
        public BookmarkNode(int index_pm, string text_pm, int pageIndex_pm, RectangleF bound_pm, Bookmark template_pm)
        {
            _index_pm = index_pm;
            _text_pm = text_pm;
            _pageIndex_pm = pageIndex_pm;
            _bound_pm = bound_pm;
            _template_pm = template_pm;
            _nodes_pm = new List<BookmarkNode>();
        }

        public int Index
        {
            get { return _index_pm; }
        }

        public string Text
        {
            get { return _text_pm; }
        }

        public int PageIndex
        {
            get { return _pageIndex_pm; }
        }

        public RectangleF Bound
        {
            get { return _bound_pm; }
        }

        public Bookmark Template
        {
            get { return _template_pm; }
        }

        public List<BookmarkNode> Nodes
        {
            get { return _nodes_pm; }
        }
    }
}
