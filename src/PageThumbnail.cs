/*
 * Lays out a single column of page thumbnails for a scrollable view and tests points against it.
 * SetDocument comes first: it passes the document to the thumbnail generator and sizes the whole
 * strip. SetPageRange maps the visible client rectangle to page numbers and appends thumbnail
 * items up to the last visible page, so the list only grows, in page order. GetPageThumbnail uses
 * that range to find the item under a point and may change the selection.
 */
using System.Collections.Generic;
using System;
using System.Drawing;


namespace DataReports
{
    /// <summary>
    /// Holds the image, its rectangle in strip coordinates, and the point where its page-number
    /// caption is drawn.
    /// </summary>
    public class PageThumbnailItem
    {
        public System.Drawing.Image PageImage;
        public RectangleF PageBound;
        public PointF TextLocation;
        public PageThumbnailItem()
        {
        }
    }
    public class PageThumbnail
    {
        private Margins _margin_pm;
        private ThumbnailGenerator _imageGenerator_pm;
        private Document _document_pm;
        private Font _txtfont_pm;
        private int _padding_pm;
        private StringFormat _strFormat_pm;
        private List<PageThumbnailItem> _thumbnailList_pm;
        private int _selectedPageNo_pm = 1;
        private int _fromPageNo_pm;
        private int _toPageNo_pm;
        private EventHandler _selectionChanged_pm;
        private int _width_pm;
        private int _height_pm;
        public PageThumbnail()
        {
            _padding_pm = 4;
            _margin_pm = new Margins(50, 10, 50, 10);
            _imageGenerator_pm = new ThumbnailGenerator();
            _thumbnailList_pm = new List<PageThumbnailItem>();
            _txtfont_pm = new Font("Arial", 7, FontStyle.Regular);
            _strFormat_pm = (StringFormat)StringFormat.GenericTypographic.Clone();
            _strFormat_pm.LineAlignment = StringAlignment.Near;
            _strFormat_pm.Alignment = StringAlignment.Near;
            _strFormat_pm.FormatFlags = StringFormatFlags.LineLimit;
        }

        public List<PageThumbnailItem> PageThumbnailList
        {
            get { return _thumbnailList_pm; }
        }
        public int SelectedPageNo
        {
            get { return _selectedPageNo_pm; }
            set
            {
                if (_selectedPageNo_pm != value)
                {
                    _selectedPageNo_pm = value;
                    if (_selectionChanged_pm != null)
                        _selectionChanged_pm(this, new EventArgs());
                }
            }
        }
        public int FromPageNo
        {
            get { return _fromPageNo_pm; }
            set { _fromPageNo_pm = value; }
        }
        public int ToPageNo
        {
            get { return _toPageNo_pm; }
            set { _toPageNo_pm = value; }
        }
        public int Width
        {
            get { return _width_pm; }
            set { _width_pm = value; }
        }
        public int Height
        {
            get { return _height_pm; }
            set { _height_pm = value; }
        }
        public Margins Margin
        {
            get { return _margin_pm; }
            set { _margin_pm = value; }
        }
        public int Padding
        {
            get { return _padding_pm; }
            set { _padding_pm = value; }
        }
        public Font Font
        {
            get { return _txtfont_pm; }
            set { _txtfont_pm = value; }
        }

        public event EventHandler SelectionChanged
        {
            add { this._selectionChanged_pm += value; }
            remove { this._selectionChanged_pm -= value; }
        }
        /// <summary>
        /// Recomputes the visible range, then tests only those pages; because list index equals
        /// page number, page numbers index the list directly.
        /// </summary>
        public PageThumbnailItem GetPageThumbnail(Point pt, Rectangle clientRectangle, bool setSelected)
        {
            // A point outside the image column, or no document, resets the range to -1 and
            // discards every built item.
            if (_document_pm == null || pt.X < _margin_pm.Left || pt.X > _margin_pm.Left + _padding_pm + _imageGenerator_pm.ImageWidth)
            {
                _fromPageNo_pm = -1;
                _toPageNo_pm = -1;
                _thumbnailList_pm.Clear();
                return null;
            }
            SetPageRange(clientRectangle);
            for (int i = _fromPageNo_pm; i <= _toPageNo_pm; i++)
            {
                PageThumbnailItem pagethumb = _thumbnailList_pm[i];
                if (pagethumb.PageBound.Contains(pt))
                {
                    // Unlike the SelectedPageNo setter, this raises SelectionChanged even if page
                    // i was already selected.
                    if (setSelected)
                    {                        
                        _selectedPageNo_pm = i;
                        if (_selectionChanged_pm != null)
                            _selectionChanged_pm(this, new EventArgs());
                    }
                    return pagethumb;
                }
            }
            return null;
        }
        /// <summary>
        /// Each page takes the image height, the top and bottom margins, padding twice and one
        /// caption line, and the total is truncated after multiplying by pageCount. With image 150,
        /// Top 20, Bottom 10, padding 4 and a 12-unit line, one page takes 150 + 30 + 8 + 12 = 200.
        /// </summary>
        private int GetThumbnailHeight_pm(int pageCount)
        {
            return (int)((_imageGenerator_pm.ImageHeight + _margin_pm.Top + _margin_pm.Bottom + _padding_pm * 2 + _txtfont_pm.GetHeight()) * pageCount);
        }

        public void SetDocument(Document doc)
        {
            _thumbnailList_pm.Clear();
            _document_pm = doc;
            _imageGenerator_pm.Document = doc;
            if (_document_pm != null)
            {
                // The strip is as wide as the image plus the left and right margins and padding on
                // both sides, and as tall as all pages together.
                _width_pm = _imageGenerator_pm.ImageWidth + (int)_margin_pm.Left + (int)_margin_pm.Right + _padding_pm * 2;
                _height_pm = GetThumbnailHeight_pm((int)_document_pm.MaxPages);
            }
            else
            {
                _fromPageNo_pm = -1;
                _toPageNo_pm = -1;
                _thumbnailList_pm.Clear();
            }
        }
        public void SetPageRange(Rectangle clientRectangle)
        {
            if (_document_pm == null)
            {
                _fromPageNo_pm = -1;
                _toPageNo_pm = -1;
                _thumbnailList_pm.Clear();
                return;
            }

            float thumb_height = GetThumbnailHeight_pm(1);
            // At 200 per page, Top 450 and Bottom 900 give from = floor(2.25) = 2 and to =
            // ceil(4.5) = 5; from is held at 1 or more and to at MaxPages or less.
            _fromPageNo_pm = (int)Math.Max(Math.Floor((double)(clientRectangle.Top / thumb_height)), 1);
            _toPageNo_pm = (int)Math.Min(Math.Ceiling((double)(clientRectangle.Bottom / thumb_height)), _document_pm.MaxPages);

            // Keeps the range non-empty, so MaxPages 0 still yields the range 1 to 1.
            if (_toPageNo_pm < _fromPageNo_pm)
                _toPageNo_pm = _fromPageNo_pm;

            // Items already built are kept; only the missing pages up to the end of the range are
            // added.
            if (_toPageNo_pm > _thumbnailList_pm.Count)
            {
                // Item i is placed at (i - 1) × height, so item 0 sits one height above the top
                // and page 1 starts at 0.
                float currentHeight = thumb_height * (_thumbnailList_pm.Count - 1);
                var g = obtaDexGraphics_zm.GetGraphics_zm();
                var pageUnit = g.PageUnit;
                // Captions are measured in points and converted to pixels below; the previous unit
                // is restored after the loop.
                g.PageUnit = GraphicsUnit.Point;

                float txtwidth = 0;
                for (int i = _thumbnailList_pm.Count; i <= _toPageNo_pm; i++)
                {
                    PageThumbnailItem item = new PageThumbnailItem();
                    item.PageImage = _imageGenerator_pm.GetThumbnail(i);
                    RectangleF pageBound = new RectangleF(_margin_pm.Left + _padding_pm,
                        currentHeight + _margin_pm.Top + _padding_pm,
                        _imageGenerator_pm.ImageWidth,
                        _imageGenerator_pm.ImageHeight);
                    item.PageBound = pageBound;

                    txtwidth = 0;
                    try
                    {
                        // The caption is measured within the image width and three font sizes of
                        // height; if measuring throws, the font size in points is taken as the
                        // width.
                        txtwidth = g.MeasureString(i.ToString(), _txtfont_pm, new SizeF(pageBound.Width, _txtfont_pm.SizeInPoints * 3), _strFormat_pm).Width;
                    }
                    catch { txtwidth = _txtfont_pm.SizeInPoints; }
                    // Converts points to pixels at 96 per inch: 9 points become 12 pixels.
                    txtwidth = (txtwidth / 72) * 96;
                    // Centres the caption under the image: a 12-pixel number under a 100-wide
                    // image starts 44 in from its left edge.
                    item.TextLocation = new PointF(pageBound.X + (pageBound.Width - txtwidth) / 2, pageBound.Bottom + _padding_pm + 1);

                    _thumbnailList_pm.Add(item);
                    currentHeight += thumb_height;
                }

                g.PageUnit = pageUnit;
            }
        }
    }
}
