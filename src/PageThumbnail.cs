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
        private Margins _margin;
        private ThumbnailGenerator _imageGenerator;
        private Document _document;
        private Font _txtfont;
        private int _padding;
        private StringFormat _strFormat;
        private List<PageThumbnailItem> _thumbnailList;
        private int _selectedPageNo = 1;
        private int _fromPageNo;
        private int _toPageNo;
        private EventHandler _selectionChanged;
        private int _width;
        private int _height;
        public PageThumbnail()
        {
            _padding = 4;
            _margin = new Margins(50, 10, 50, 10);
            _imageGenerator = new ThumbnailGenerator();
            _thumbnailList = new List<PageThumbnailItem>();
            _txtfont = new Font("Arial", 7, FontStyle.Regular);
            _strFormat = (StringFormat)StringFormat.GenericTypographic.Clone();
            _strFormat.LineAlignment = StringAlignment.Near;
            _strFormat.Alignment = StringAlignment.Near;
            _strFormat.FormatFlags = StringFormatFlags.LineLimit;
        }

        public List<PageThumbnailItem> PageThumbnailList
        {
            get { return _thumbnailList; }
        }
        public int SelectedPageNo
        {
            get { return _selectedPageNo; }
            set
            {
                if (_selectedPageNo != value)
                {
                    _selectedPageNo = value;
                    if (_selectionChanged != null)
                        _selectionChanged(this, new EventArgs());
                }
            }
        }
        public int FromPageNo
        {
            get { return _fromPageNo; }
            set { _fromPageNo = value; }
        }
        public int ToPageNo
        {
            get { return _toPageNo; }
            set { _toPageNo = value; }
        }
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }
        public Margins Margin
        {
            get { return _margin; }
            set { _margin = value; }
        }
        public int Padding
        {
            get { return _padding; }
            set { _padding = value; }
        }
        public Font Font
        {
            get { return _txtfont; }
            set { _txtfont = value; }
        }

        public event EventHandler SelectionChanged
        {
            add { this._selectionChanged += value; }
            remove { this._selectionChanged -= value; }
        }
        /// <summary>
        /// Recomputes the visible range, then tests only those pages; because list index equals
        /// page number, page numbers index the list directly.
        /// </summary>
        public PageThumbnailItem GetPageThumbnail(Point pt, Rectangle clientRectangle, bool setSelected)
        {
            // A point outside the image column, or no document, resets the range to -1 and
            // discards every built item.
            if (_document == null || pt.X < _margin.Left || pt.X > _margin.Left + _padding + _imageGenerator.ImageWidth)
            {
                _fromPageNo = -1;
                _toPageNo = -1;
                _thumbnailList.Clear();
                return null;
            }
            SetPageRange(clientRectangle);
            for (int i = _fromPageNo; i <= _toPageNo; i++)
            {
                PageThumbnailItem pagethumb = _thumbnailList[i];
                if (pagethumb.PageBound.Contains(pt))
                {
                    // Unlike the SelectedPageNo setter, this raises SelectionChanged even if page
                    // i was already selected.
                    if (setSelected)
                    {                        
                        _selectedPageNo = i;
                        if (_selectionChanged != null)
                            _selectionChanged(this, new EventArgs());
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
        private int GetThumbnailHeight(int pageCount)
        {
            return (int)((_imageGenerator.ImageHeight + _margin.Top + _margin.Bottom + _padding * 2 + _txtfont.GetHeight()) * pageCount);
        }

        public void SetDocument(Document doc)
        {
            _thumbnailList.Clear();
            _document = doc;
            _imageGenerator.Document = doc;
            if (_document != null)
            {
                // The strip is as wide as the image plus the left and right margins and padding on
                // both sides, and as tall as all pages together.
                _width = _imageGenerator.ImageWidth + (int)_margin.Left + (int)_margin.Right + _padding * 2;
                _height = GetThumbnailHeight((int)_document.MaxPages);
            }
            else
            {
                _fromPageNo = -1;
                _toPageNo = -1;
                _thumbnailList.Clear();
            }
        }
        public void SetPageRange(Rectangle clientRectangle)
        {
            if (_document == null)
            {
                _fromPageNo = -1;
                _toPageNo = -1;
                _thumbnailList.Clear();
                return;
            }

            float thumb_height = GetThumbnailHeight(1);
            // At 200 per page, Top 450 and Bottom 900 give from = floor(2.25) = 2 and to =
            // ceil(4.5) = 5; from is held at 1 or more and to at MaxPages or less.
            _fromPageNo = (int)Math.Max(Math.Floor(clientRectangle.Top / thumb_height), 1);
            _toPageNo = (int)Math.Min(Math.Ceiling(clientRectangle.Bottom / thumb_height), _document.MaxPages);

            // Keeps the range non-empty, so MaxPages 0 still yields the range 1 to 1.
            if (_toPageNo < _fromPageNo)
                _toPageNo = _fromPageNo;

            // Items already built are kept; only the missing pages up to the end of the range are
            // added.
            if (_toPageNo > _thumbnailList.Count)
            {
                // Item i is placed at (i - 1) × height, so item 0 sits one height above the top
                // and page 1 starts at 0.
                float currentHeight = thumb_height * (_thumbnailList.Count - 1);
                var g = obtaDexGraphics.GetGraphics();
                var pageUnit = g.PageUnit;
                // Captions are measured in points and converted to pixels below; the previous unit
                // is restored after the loop.
                g.PageUnit = GraphicsUnit.Point;

                float txtwidth = 0;
                for (int i = _thumbnailList.Count; i <= _toPageNo; i++)
                {
                    PageThumbnailItem item = new PageThumbnailItem();
                    item.PageImage = _imageGenerator.GetThumbnail(i);
                    RectangleF pageBound = new RectangleF(_margin.Left + _padding,
                        currentHeight + _margin.Top + _padding,
                        _imageGenerator.ImageWidth,
                        _imageGenerator.ImageHeight);
                    item.PageBound = pageBound;

                    txtwidth = 0;
                    try
                    {
                        // The caption is measured within the image width and three font sizes of
                        // height; if measuring throws, the font size in points is taken as the
                        // width.
                        txtwidth = g.MeasureString(i.ToString(), _txtfont, new SizeF(pageBound.Width, _txtfont.SizeInPoints * 3), _strFormat).Width;
                    }
                    catch { txtwidth = _txtfont.SizeInPoints; }
                    // Converts points to pixels at 96 per inch: 9 points become 12 pixels.
                    txtwidth = (txtwidth / 72) * 96;
                    // Centres the caption under the image: a 12-pixel number under a 100-wide
                    // image starts 44 in from its left edge.
                    item.TextLocation = new PointF(pageBound.X + (pageBound.Width - txtwidth) / 2, pageBound.Bottom + _padding + 1);

                    _thumbnailList.Add(item);
                    currentHeight += thumb_height;
                }

                g.PageUnit = pageUnit;
            }
        }
    }
}
