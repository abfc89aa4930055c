/*
 * Lays out a report into pages, then prints, searches and bookmarks those pages. Generate runs the
 * whole pass: it compiles the report script, raises report start, creates the data manager, lays
 * rows out into Page objects through LayoutPages and the Render methods, adds page headers and
 * footers, sets the printer page range and raises report end. Layout positions are in inches,
 * measured against a body area between the page header and the page footer. AddPageRow, PageBreak,
 * SplitPageRow and PrintAtBottom decide when a row closes the current page. PrintPage, Find and
 * SetBookmark only read the Pages collection, so they have something to work on only after
 * Generate has filled it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using System.Windows.Forms.DataVisualization.Charting;

namespace DataReports
{
    /// <summary>
    /// The Render methods pass state to one another through shared fields such as _IsFetched,
    /// _cRowIndex and _AddRowPageIndex rather than through return values. Their call order inside
    /// LayoutPages therefore matters.
    /// </summary>
    public class Document
    {
        private String _Name;
        /// <summary>
        /// The printable bounds, copied from PrintBound in LayoutPages. The code treats them as
        /// inches and multiplies them by 96 to get pixels. With roll paper, LayoutPages later
        /// replaces _mBottom with the measured content height.
        /// </summary>
        private float _mLeft;
        private float _mRight;
        private float _mTop;
        private float _mBottom;
        /// <summary>
        /// _PRTop and _PRBottom bound the body area: the printable area less the page header height
        /// at the top and the page footer height at the bottom. Body rows are placed between them,
        /// and curPos goes back to _PRTop on each new page.
        /// </summary>
        private float _PRTop;
        private float _PRBottom;
        private float _PRHeight;
        private float _PRWidth;
        /// <summary>
        /// Report width in inches, set in LayoutPages as ReportWidth / 96 (768 becomes 8.0). Row
        /// rectangles use it as their width, and PrintPage narrows its bound to it.
        /// </summary>
        private float _ReportWidth;
        private Graphics g;
        private DocHelper _Hfx;

        internal SectionCollection Sections;
        internal bool IsPageBreakDetail;
        internal bool IsPageBreakGroup;
        /// <summary>
        /// Template rows built by DocHelper.SetPageRows. LayoutPages walks them in list order on
        /// each pass over the data, so their order decides the order in which group headers, detail
        /// and group footers are tried.
        /// </summary>
        internal mainPageRows mPageRows;
        internal mainPageRow mPageHeader;
        internal mainPageRow mPageFooter;
        internal mainPageRow mReportHeader;
        internal mainPageRow mReportFooter;
        internal GroupField[] GroupFields;
        internal bool isGroupRepeatAllPage;
        /// <summary>
        /// Holds the latest header row of each group that repeats on all pages. AddPageRow reserves
        /// the total height of these rows at the top of a fresh page, and RepeatGroupHeader clones
        /// them there.
        /// </summary>
        internal GroupRepeatList groupRepeatList;
        private obtaDexReport _Report;
        private PagesCollection _Pages;
        /// <summary>
        /// True while a fetched data row is still waiting to be rendered by RenderDetail.
        /// RenderGroupHeader fetches a row and sets the flag so that the detail loop reuses that
        /// row; RenderDetail clears the flag when it consumes the row.
        /// </summary>
        private bool _IsFetched;
        /// <summary>
        /// Data row index of the row being rendered. Group footers and the report footer pass it as
        /// the end of their aggregate range.
        /// </summary>
        private int _cRowIndex;
        private DataManager _dataManager;

        private ScriptEngine _sEngine;
        /// <summary>
        /// Page index where the last placed row started. AddPageRow writes it, and
        /// RenderGroupHeader reads it to record which page the header landed on.
        /// </summary>
        private int _AddRowPageIndex;
        private PrintDocumentEx _printDocEx;
        /// <summary>
        /// First zero-based page index that receives a page header in RenderPHPF; pages before it
        /// are skipped.
        /// </summary>
        private int _startIdxPH = 0;
        public static String ApplicationBinDirectory;
        internal BookmarkNode bookmarkNode;
        /// <summary>
        /// The last node created at each bookmark level except the deepest one; later nodes use
        /// these as parents. It is null when there is only one template level.
        /// </summary>
        private BookmarkNode[] _curBookmarkNodes;
        private int _bookmarkNodeIdx;
        internal PageInitializeArgs pageInitializeArgs = null;
        /// <summary>
        /// Smallest height (0.4 layout units) that must remain below repeated group headers before
        /// they are added to an empty page. It is also passed to groupRepeatList.SetBound.
        /// </summary>
        private float minCutHeight = 0.4f;
        /// <summary>
        /// A single context reused for every printed row; PrintRow resets it with SetContext before
        /// raising the section's OnPrint event.
        /// </summary>
        private SectionContext sc = new SectionContext();
        /// <summary>
        /// Set by the first FindSRField call that finds a match during one Find call, so that
        /// enclosing subreport levels pass that result up instead of replacing it. Find clears it
        /// at its start.
        /// </summary>
        private bool _IsSetFmSR = false;

        /// <summary>
        /// Sets up an empty page list and a script engine for the report, and links the bookmark
        /// templates to their target controls. No layout happens until Generate is called.
        /// </summary>
        public Document(obtaDexReport report)
        {
            this.GroupFields = null;
            this.Sections = new SectionCollection();
            this._Pages = new PagesCollection();
            this._sEngine = new ScriptEngine();
            this._Report = report;
            this._printDocEx = new PrintDocumentEx(this);
            this.isGroupRepeatAllPage = false;
            this.groupRepeatList = new GroupRepeatList();
            this.SetBookmarkTemplate();         
        }

        /// <summary>
        /// Gives each bookmark template a level by its position in the list (the first is 0, the
        /// next 1, and so on) and adds it to its target control's bookmarks list, so later passes
        /// can find bookmarks per control. A template without a target still uses up a level
        /// number.
        /// </summary>
        private void SetBookmarkTemplate()
        {
            if (_Report == null || _Report.bookmarkInitialized) return;

            int level = 0;

            foreach (Bookmark bm in _Report.BookmarkTemplates)
            {
                bm.level = level++;
                obtaDexControl control = bm.Target;
                if (control == null) continue;
                if (control.bookmarks == null)
                {
                    control.bookmarks = new List<Bookmark>();
                }

                control.bookmarks.Add(bm);
            }

            SetHasBookmarkFlag(_Report);
        }

        /// <summary>
        /// Sets hasBookmark on each section that holds a bookmarked control, or holds a subreport
        /// whose report holds one at any depth, and returns whether any such control was found.
        /// SetBookmarkRow skips rows of sections without this flag.
        /// </summary>
        private bool SetHasBookmarkFlag(obtaDexReport rpt)
        {
            bool flag = false;

            if (rpt == null) return flag;

            int count = rpt.Sections.Count;
            Section section;
            obtaDexControl control;

            for (int i = 0; i < count; i++)
            {
                section = rpt.Sections[i];
                int no = section.Controls.Count;
                for (int j = 0; j < no; j++)
                {
                    control = section.Controls[j];
                    if (control.bookmarks != null)
                    {
                        flag = true;
                        section.hasBookmark = true;
                    }

                    if (control.Type == ControlType.SubReport)
                    {
                        if (SetHasBookmarkFlag(((obtaDexSubReport)control).Report))
                        {
                            flag = true;
                            section.hasBookmark = true;
                        }
                    }
                }
            }

            return flag;
        }

        /// <summary>
        /// Builds the bookmark tree once per document, after layout. It creates a root node titled
        /// with the report's bookmark title, then makes one pass over every page in order: header,
        /// body rows, footer. It returns at once if a tree already exists or there are no
        /// templates. Page numbers passed on are one-based (i + 1).
        /// </summary>
        public void SetBookmark()
        {
            if ((bookmarkNode != null) || (_Report == null) || (_Report.bookmarkTemplates == null) || (_Report.bookmarkTemplates.Count == 0)) return;

            bookmarkNode = new BookmarkNode(0, _Report.bookmarkTitle, 1, new RectangleF(1, 1, 1, 1), null);
            float top = 0;
            float left = _mLeft * 96f;
            // One slot per template level except the last. With three templates the array has two
            // slots: levels 0 and 1 can act as parents, and level 2 is always a leaf.
            _curBookmarkNodes = (_Report.bookmarkTemplates.Count == 1) ? null : new BookmarkNode[_Report.bookmarkTemplates.Count - 1];
            _bookmarkNodeIdx = 0;

            for (int i = 0; i < _Pages.Count; i++)
            {
                Page page = _Pages.GetPage(i);
                if (page.PageHeaderRow != null)
                {
                    SetBookmarkRow(i + 1, page.PageHeaderRow, top, left, true);
                }

                foreach (PageRow pagerow in page.PageRows)
                {
                    SetBookmarkRow(i + 1, pagerow, top, left, true);
                }

                if (page.PageFooterRow != null)
                {
                    SetBookmarkRow(i + 1, page.PageFooterRow, top, left, true);
                }
            }
        }

        /// <summary>
        /// Adds nodes for the bookmarked fields in one row, with bounds in device pixels (inches ×
        /// 96 × DPI scale). For top-level rows scaleXY is true, so left and top are scaled as well.
        /// Rows inside a subreport receive the subreport's already scaled bound as left and top, so
        /// scaleXY is false and only the row's own offsets are scaled.
        /// </summary>
        private void SetBookmarkRow(int pageIndex, PageRow pagerow, float top, float left, bool scaleXY)
        {
            const float K = 96f;
            float scale = obtaDexGraphics.GetScaleDpi();
            RectangleF bound;

            Section section = pagerow.Info.S;
            if (!pagerow.Visible || !section.hasBookmark) return;

            RectangleF prrb = new RectangleF(left * ((scaleXY) ? scale : 1), top * ((scaleXY) ? scale : 1) + pagerow.Top * K * scale, this._ReportWidth * K * scale, pagerow.Height * K * scale);
            List<Bookmark> bookmarks = null;

            if (pagerow.CrossSectionFields != null && pagerow.CrossSectionFields.Count > 0)
            {
                CrossSectionField f = null;
                foreach (PageField pf in pagerow.CrossSectionFields)
                {
                    bookmarks = pf.control.bookmarks;
                    if (!pf.visible || bookmarks == null) continue;

                    f = pf as CrossSectionField;
                    float h = f.Height;
                    CrossSectionVertex vertex = f.Info.Vertex;
                    // A cross-section field anchored at the top, or not anchored at all, gets a
                    // bound that runs from its Y to the bottom of the row. For example, a row 2.0
                    // tall with the field at Y 0.5 gives h = 1.5.
                    if (vertex == CrossSectionVertex.Top || vertex == CrossSectionVertex.None)
                    {
                        h = pagerow.Height - f.Y;
                    }

                    bound = new RectangleF(left * ((scaleXY) ? scale : 1) + f.X * K * scale, top * ((scaleXY) ? scale : 1) + (pagerow.Top + f.Y) * K * scale, f.Width * K * scale, h * K * scale);
                    AddBookmarkNode(ref bookmarks, pageIndex, f.Value, bound);
                }
            }

            foreach (PageField pf in pagerow.PFields)
            {
                if (!pf.visible) continue;

                bookmarks = pf.control.bookmarks;
                ControlType type = pf.Type;

                // A subreport field adds its own bookmarks only when it has any. It then recurses
                // into each of its laid-out rows, using the subreport's bound as their origin, so
                // bookmarks inside the subreport nest under the levels current at that point.
                if (type == ControlType.SubReport)
                {
                    PageSRField srf = (PageSRField)pf;

                    obtaDexSubReport subreport = srf.FieldSR.SR;
                    bound = new RectangleF(left * ((scaleXY) ? scale : 1) + srf.X * K * scale, top * ((scaleXY) ? scale : 1) + (pagerow.Top + srf.Y) * K * scale, (subreport.Width) * K * scale, srf.Height * K * scale);
                    if (bookmarks != null)
                    {
                        AddBookmarkNode(ref bookmarks, pageIndex, pf.Value, bound);
                    }

                    foreach (PageRow partPageRow in srf.pageRows)
                    {
                        SetBookmarkRow(pageIndex, partPageRow, bound.Top, bound.Left, false);
                    }
                }
                else
                {
                    if (bookmarks == null) continue;

                    bound = new RectangleF(left * ((scaleXY) ? scale : 1) + pf.X * K * scale, top * ((scaleXY) ? scale : 1) + (pagerow.Top + pf.Y) * K * scale, pf.Width * K * scale, pf.Height * K * scale);
                    AddBookmarkNode(ref bookmarks, pageIndex, pf.Value, bound);
                }
            }
        }

        /// <summary>
        /// For each bookmark on a control, this first makes sure a parent chain exists for levels 0
        /// to bm.level − 1, then adds a leaf node holding the field value. A missing parent is
        /// created as a placeholder with the template's Text and an empty bound. Example with
        /// templates A, B and C at levels 0 to 2: the first C field creates placeholders A and B
        /// and adds C under B. A later A field goes under the root, fills slot 0 and clears slot 1,
        /// so the next C gets a new B placeholder.
        /// </summary>
        private void AddBookmarkNode(ref List<Bookmark> bookmarks, int pageIndex, object value, RectangleF bound)
        {
            BookmarkNode pn = null;
            BookmarkNode node = null;

            foreach (Bookmark bm in bookmarks)
            {
                pn = null;
                node = null;

                if (_curBookmarkNodes != null)
                {
                    int maxLevelIdx = (bm.level < _curBookmarkNodes.Length) ? bm.level : bm.level;
                    // Walks the levels from the top. An existing node becomes the current parent;
                    // an empty slot gets a placeholder, attached under the last parent, or under
                    // the root at level 0.
                    for (int i = 0; i < maxLevelIdx; i++)
                    {
                        node = _curBookmarkNodes[i];
                        if (node != null)
                        {
                            pn = node;
                        }
                        else
                        {
                            Bookmark pbm = _Report.BookmarkTemplates[i];
                            node = new BookmarkNode(_bookmarkNodeIdx++, pbm.Text, pageIndex, RectangleF.Empty, pbm);
                            _curBookmarkNodes[i] = node;

                            if (pn == null)
                            {
                                bookmarkNode.Nodes.Add(node);
                            }
                            else
                            {
                                pn.Nodes.Add(node);
                            }

                            pn = node;
                        }
                    }
                }

                // Node ids come from _bookmarkNodeIdx, which goes up by one for every node in the
                // whole tree, placeholders and leaves alike.
                node = new BookmarkNode(_bookmarkNodeIdx++, value != null ? value.ToString() : string.Empty, pageIndex, bound, bm);
                if (pn != null)
                {
                    pn.Nodes.Add(node);
                }
                else
                {
                    bookmarkNode.Nodes.Add(node);
                }

                // Records the new node as the current one for its level (the deepest level has no
                // slot) and clears all deeper slots. A later, deeper bookmark therefore builds
                // fresh placeholders under this node.
                if (_curBookmarkNodes != null)
                {
                    if (bm.level < _curBookmarkNodes.Length) _curBookmarkNodes[bm.level] = node;

                    int curXL = _curBookmarkNodes.Length;
                    for (int k = bm.level + 1; k < curXL; k++)
                    {
                        _curBookmarkNodes[k] = null;
                    }
                }
            }
        }

        public float TopMargin
        {
            get { return _Report.PageSetting.Margins.Top; }
        }
        public float BottomMargin
        {
            get { return _Report.PageSetting.Margins.Bottom; }
        }
        public float LeftMargin
        {
            get { return _Report.PageSetting.Margins.Left; }
        }
        public float RightMargin
        {
            get { return _Report.PageSetting.Margins.Right; }
        }
        public float ReportWidth
        {
            get { return _ReportWidth; }
        }
        public  PagesCollection Pages
        {
            get {  return _Pages; }
        }
        
        public RectangleF PrintBound
        {
            get { return _printDocEx.PrintBound; }
        }
        /// <summary>
        /// Dividing by 100 turns hundredths of an inch into inches, matching the PaperHeight =
        /// height * 100 step in LayoutPages; 850 becomes 8.5.
        /// </summary>
        public float PageWidth
        {
            get { return (_printDocEx.PaperWidth / 100f); }
        }
        public float PageHeight
        {
            get { return (_printDocEx.PaperHeight / 100f); }
        }
        public long MaxPages
        {
            get { return _Report.MaxPages; }
        }

        public Graphics Graphics
        {
            get { return g; }
            set { g = value; }
        }
        internal String Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        internal FieldsCollection Fields
        {
            get { return _dataManager.Fields; }
        }
 
        public obtaDexReport Report
        {
            get { return _Report; }
        }
        public PrinterSettings PrinterSettings
        {
            get 
            {
                _printDocEx.SetPrinter(false);
                return _printDocEx.PrinterSettings; 
            }
        }
        public BookmarkNode BookmarkNode
        {
            get
            {
                return bookmarkNode;
            }
        }

        /// <summary>
        /// Resets the script engine and loads the report's script, assembly references and
        /// namespaces. The language is set and compilation runs only when IsValid accepts the
        /// source.
        /// </summary>
        private void CompileScript()
        {
            _sEngine.Dispose();
            _sEngine.Source = _Report.Script;
            _sEngine.ScriptRefAssemblies = _Report.ScriptRefAssemblies;
            _sEngine.ScriptRefNameSpaces = _Report.ScriptRefNameSpaces;
            if (_sEngine.IsValid())
            {
                _sEngine.Language = _Report.ScriptLanguage;
                _sEngine.Compile(true);
            }            
        }

        /// <summary>
        /// Must run before layout. It binds Sections to the report's sections, compiles the script,
        /// raises report start and creates the data manager through DataManager.SetNew;
        /// _dataManager is then read from the report. The same pattern is used throughout this
        /// class: the event goes first through the object's Call… method, and only when that
        /// returns false and the engine reports IsNew is the matching script method invoked with
        /// the object and empty event args.
        /// </summary>
        private void ReportInitialize()
        {
            this.Sections = _Report.Sections;
            this.CompileScript();
            if (!_Report.CallReportStart())
            {
                if (_sEngine.IsNew)
                {
                    Object[] args = { _Report, EventArgs.Empty };
                    _sEngine.Invoke("Report", Methods.Start, args);
                }      
            }
            DataManager.SetNew(_Report,_sEngine);
            _dataManager = _Report.DataManager;
        }
        /// <summary>
        /// One full layout run. The page unit is switched to inches for layout and restored
        /// afterwards. If g was null it is created here. Dispose at the end releases g and sets it
        /// to null, even when the caller supplied it.
        /// </summary>
        internal void Generate()
        {
            this._Pages.Clear();
            // The last run ends with the EOF fetch marked as taken; a new run fetches afresh.
            this._IsFetched = false;
            this.ReportInitialize();

            // Sections are numbered by position, from 0 upward, before layout reads them.
            int index = 0;
            foreach (Section s in this.Report.Sections)
            {
                s.index = index++;
            }

            if (this.g == null) this.g = Helper.CreateGraphics();

            GraphicsUnit gunit = this.g.PageUnit;
            this.g.PageUnit = GraphicsUnit.Inch;

            this._printDocEx.SetPageSettings();
            if (this._dataManager != null)
            {
                this._dataManager.Initialize();
                this.LayoutPages(this.PrintBound);
            }
            // When there is no data manager or layout produced no pages, one empty page is added
            // and MaxPages is updated, so the printer range 1..MaxPages set below is never empty.
            if (this._Pages.MaxPages == 0)
            {
                this.AddDefaultPage();

                this._Report.MaxPages = this._Pages.MaxPages;
            }

            int total=(int)this._Report.MaxPages;
            this._printDocEx.PrinterSettings.MaximumPage = total;
            this._printDocEx.PrinterSettings.MinimumPage = 1;
            this._printDocEx.PrinterSettings.FromPage = 1;
            this._printDocEx.PrinterSettings.ToPage = total;

            this.g.PageUnit = gunit;

            if (!_Report.CallReportEnd())
            {
                if (_sEngine.IsNew)
                {
                    Object[] args = { _Report, EventArgs.Empty };   
                    _sEngine.Invoke("Report", Methods.End, args);
                }             
            }

            this.Dispose();
        }
        /// <summary>
        /// Fills _Pages in this order: report header; repeated passes over the template rows until
        /// the data ends; the last open page; the keep-together step; the report footer; page
        /// headers and footers; and for roll paper, the final paper height. Page header and footer
        /// rows are not placed during the body passes; RenderPHPF adds them to each page at the
        /// end.
        /// </summary>
        private void LayoutPages(RectangleF printBound)
        {
            float curPos;
            ProcessText processText = new ProcessText();
            _Hfx = new DocHelper(processText);

            this._mLeft = printBound.Left;
            this._mRight = printBound.Right;
            this._mTop = printBound.Top;
            this._mBottom = printBound.Bottom;
            this._ReportWidth = this._Report.ReportWidth / 96f;
            foreach (obtaDexControl c in _Report.CrossSectionControls)
            {
                c.ConvertToInch();
            }

            this._Hfx.SetPageRows(this, null, false);
            // The header and footer are handled as a pair: when a page header template exists, the
            // footer template is read as well. Example: printable bounds 0.5 to 10.5 with a 1.0
            // header and a 0.5 footer give a body from 1.5 to 10.0, 8.5 tall.
            if (this.mPageHeader == null)
            {
                this._PRTop = this._mTop;
                this._PRBottom = this._mBottom;
            }
            else
            {
                this._PRTop = this._mTop + this.mPageHeader.PRow.Height;
                this._PRBottom = this._mBottom - this.mPageFooter.PRow.Height;
            }

            this._PRHeight = this._PRBottom - this._PRTop;
            this._PRWidth = this._mRight - this._mLeft;
            this.groupRepeatList.SetBound(this._PRTop, this._PRBottom, this.minCutHeight);

            curPos = this._PRTop;
            // Pages are numbered from 1, so the new page gets MaxPages + 1.
            Page pg = new Page(this._Pages.MaxPages + 1);

            if (this.mReportHeader != null)
            {
                PageRow prRowRH = this.mReportHeader.PRow;
                bool beforePageHeader = prRowRH.Info.RH.PrintBeforePageHeader;

                // NewPage Before or BeforeAfter adds the current page before the report header is
                // placed. That page has no rows yet when it is added.
                NewPage ipb = prRowRH.Info.RH.NewPage;
                if (ipb != NewPage.None && (ipb == NewPage.BeforeAfter | ipb == NewPage.Before))
                {
                    this._Pages.AddPage(pg);
                    pg = new Page(this._Pages.MaxPages + 1);
                    curPos = this._PRTop;
                }

                // A report header set to print before the page header starts at the top bound
                // (_mTop); otherwise it starts at the body top (_PRTop). With no page header the
                // two are equal.
                curPos = (beforePageHeader || this.mPageHeader == null) ? this._mTop : this._PRTop;
                pg = this.RenderReportHeader(ref this.mReportHeader, ref pg, ref curPos);

                // After or BeforeAfter closes the page holding the report header, but only if that
                // page has rows. When the header printed before the page header, _startIdxPH is
                // set so that the header's pages get no page header from RenderPHPF.
                if (ipb != NewPage.None && (ipb == NewPage.BeforeAfter | ipb == NewPage.After) && pg.CountPageRow > 0)
                {
                    this._Pages.AddPage(pg);
                    pg = new Page(this._Pages.MaxPages + 1);
                    curPos = this._PRTop;
                    _startIdxPH = (beforePageHeader) ? _Pages.Count : 0;
                }
                else
                {
                    // Without a break after the report header, a header printed before the page
                    // header shares its page with body rows. If the page header fits right below
                    // it, it is placed inline, and _startIdxPH excludes this page from
                    // RenderPHPF's header pass. If it does not fit, the page is closed and page
                    // headers begin on the next page.
                    if (this.mPageHeader != null)
                    {
                        if (beforePageHeader)
                        {
                            if (curPos + this.mPageHeader.PRow.Height < this._PRBottom)
                            {
                                SectionInfo sinfoph = this.mPageHeader.PRow.Info;
                                if (!sinfoph.PH.CallInitialize())
                                {
                                    if (_sEngine.IsNew)
                                    {
                                        Object[] args = { sinfoph.PH, EventArgs.Empty };
                                        _sEngine.Invoke(sinfoph.PH.Name, Methods.Initialize, args);
                                    }
                                }

                                if (sinfoph.PH.Visible)
                                {
                                    PageRow pr = this.CreatePageRowPHPF(ref this.mPageHeader);
                                    pr.Top += curPos;
                                    pg.SetPageRow(pr);
                                    curPos += pr.Height;
                                }

                                _startIdxPH = this._Pages.Count + 1;
                            }
                            else
                            {
                                this._Pages.AddPage(pg);
                                pg = new Page(this._Pages.MaxPages + 1);
                                curPos = this._PRTop;
                                _startIdxPH = this._Pages.Count;
                            }
                        }
                        else
                        {
                            _startIdxPH = 0;
                        }
                    }
                }
            }

            // Each pass walks all template rows in order. RenderDetail consumes rows until the
            // group changes or the data ends, and the loop stops once the data manager reports
            // EOF.
            while (!this._dataManager.EOF)
            {
                for (int J = 0; J < this.mPageRows.Count; J++)
                {
                    mainPageRow mPageRow = this.mPageRows[J];
                    PageRow pagerow = mPageRow.PRow;

                    
                    if (pagerow.Type == SectionType.GroupHeader)
                    {
                        pg = this.RenderGroupHeader(ref mPageRow, ref curPos, ref pg);

                        // If the group header's fetch reached the end of the data, this pass stops
                        // before the detail and footer templates.
                        if (this._dataManager.EOF) break;
                    }
                    else if (pagerow.Type == SectionType.Detail)
                    {
                        pg = this.RenderDetail(ref mPageRow, ref curPos, ref pg);
                    }
                    else if (pagerow.Type == SectionType.GroupFooter)
                    {
                        pg = this.RenderGroupFooter(ref mPageRow, ref curPos, ref pg);
                    }
                }
            }
        
            // Adds the page still being filled, but only if it has rows and was not already added;
            // an added page has an index no higher than MaxPages.
            if (pg != null && pg.PageIndex == this._Pages.MaxPages + 1 && pg.CountPageRow > 0)
            {
                this._Pages.AddPage(pg);
            }


            // Group keep together on the last page
            if (_Pages.MaxPages > 1)
            {
                // Checks the first count template rows against the last page. Example: two group
                // headers, one detail and two group footers make 5 rows, so count is (5 − 1) / 2 =
                // 2.
                int count=( mPageRows.Count- 1 ) / 2;
                for (int i = 0; i < count; i++)
                {
                    PageRow pr = mPageRows[i].PRow;
                    Page oP = this._Pages.GetPage(this._Pages.MaxPages - 1);

                    bool flagKG = false;
                    //处理Group keep all page
                    oP = this.DoGroupKeepTogether(ref pr.Info.GHInstance, ref oP, ref curPos, out flagKG);
                    // When flagKG is set, the group was moved: the old last page is removed and
                    // the rebuilt page takes its place. MoveGroupToNewPage has already removed the
                    // moved rows from the page before it.
                    if (oP != null)
                    {
                        if (flagKG)
                        {
                            this._Pages.Remove(this._Pages.MaxPages - 1);
                            this._Pages.AddPage(oP);
                        }
                    }
                }
            }
            //ReportFooter
            if (this.mReportFooter != null)
            {
                this.RenderReportFooter(ref this.mReportFooter);
            }


            // MaxPages is stored on the report before the page header and footer rows are built
            // and the page initialize handlers run, so the final page count is already set when
            // they run.
            this._Report.MaxPages = this._Pages.MaxPages;
            if (this.mPageHeader != null)
                this.RenderPHPF();
            else
                this.CallPageInitialize();

            //roll paper
            if (this.Report.UseRollPaper)
            {
                // Roll paper: the paper height is the bottom of the last row on the last page (or
                // _PRTop when that page is empty), plus the footer height and the bottom margin,
                // stored in hundredths of an inch. Example: last row ends at 6.2, footer 0.5,
                // margin 0.3, giving 7.0 and PaperHeight 700. The footer is moved directly under
                // the content.
                PageSettings ps = this._Report.PageSetting;
                float pageWidth = ps.PaperWidth;
                float height = 0f;
                if (this._Pages.MaxPages > 0)
                {
                    Page p = this._Pages.GetPage(this._Pages.MaxPages - 1);
                    if (p.CountPageRow == 0)
                    {
                        height = _PRTop;
                    }
                    else
                    {
                        PageRow pr = p.PageRows.Item(p.CountPageRow - 1);
                        height = pr.Top + pr.Height;
                    }
                    if (p.PageFooterRow != null)
                    {
                        p.PageFooterRow.Top = height;
                        height += p.PageFooterRow.Height;
                    }
                    height += this.BottomMargin;
                }
                this._mBottom = height;

                ps.PaperKind = PaperKind.Custom;
                ps.PaperWidth = pageWidth;
                ps.PaperHeight = height * 100f;
                this._printDocEx.SetPageSettings();
                this._printDocEx.SetPrinter(true);
            }

            if (this._Hfx != null)
            {
                this._Hfx.Dispose();
                this._Hfx = null;
            }

            if (processText != null)
                processText.Dispose();
        }
        private void AddDefaultPage()
        {
            this._Pages.AddPage(new Page(this._Pages.MaxPages + 1));
        }

        //*****Report Header***********//
        private Page RenderReportHeader(ref mainPageRow mPageRow, ref Page oPage, ref float curPos)
        {
            // Raises the report header's initialize event, then builds its row at curPos.
            // CreatePageRow fills pg with break positions when the row cannot stay in one piece;
            // such rows go through PageBreak unless roll paper is on, and all others go through
            // AddPageRow. An invisible header adds nothing and leaves curPos unchanged.
            Page page = oPage;
            SectionInfo sinfo = mPageRow.PRow.Info;

            if (!sinfo.RH.CallInitialize())
            {
                if (_sEngine.IsNew)
                {
                    Object[] args = { sinfo.RH, EventArgs.Empty };
                    _sEngine.Invoke(sinfo.RH.Name, Methods.Initialize, args);
                }
            }
            if (sinfo.RH.Visible)
            {
                PageBreaks pg = new PageBreaks();
                PageRow pagerow = null;
                pagerow = this._Hfx.CreatePageRow(this._cRowIndex, 0, ref pagerow, ref mPageRow, ref pg, curPos, false);
                if (pg.Count > 0 && !this._Report.UseRollPaper)
                {
                    page = this.PageBreak(ref mPageRow, ref pagerow, ref pg, ref page, sinfo.KeepTogether, ref curPos, false);
                }
                else
                {
                    page = this.AddPageRow(ref mPageRow, ref curPos, ref pagerow, ref page);
                }
            }

            return page;
        }

        //*****Group Header***********//
        private Page RenderGroupHeader(ref mainPageRow mPageRow, ref float curPos, ref Page oPage)
        {
            // Fetches a row if none is waiting; at EOF it returns without drawing. When
            // DocHelper.IsOfGroup returns true, nothing is drawn and the row passes on to the
            // detail. Otherwise the group fields are updated, the previous group may be moved by
            // keep-together, and the new header is placed. Its start point, page and first data
            // row are recorded on sinfo for later keep-together checks and footer aggregates.
            Page page = oPage;
            SectionInfo sinfo = mPageRow.PRow.Info;
            bool flagKG;
            bool flagRollPaper = _Report.UseRollPaper;

            if (!this._IsFetched)
            {
                this._dataManager.DataFetch();
                
                if (this._dataManager.EOF) return page;

                this._IsFetched = true;
            }
            this._cRowIndex = this._dataManager.RowIndex;

            if (!DocHelper.IsOfGroup(ref sinfo))
            {
                NewPage ipb = sinfo.GH.NewPage;
                // A break before the group only closes a page that has rows, so a group that
                // starts on a fresh page does not leave an empty one behind.
                if (ipb != NewPage.None && (ipb == NewPage.BeforeAfter | ipb == NewPage.Before) && page.CountPageRow > 0)
                {
                    this._Pages.AddPage(page);
                    page = new Page(this._Pages.MaxPages + 1);
                    curPos = this._PRTop;
                }

                sinfo.UpdateGroupFields(); 

                // 处理上一Page ,Group 是否需要Keep all
                page = this.DoGroupKeepTogether(ref sinfo.GHInstance, ref page, ref curPos, out flagKG);


                // StartPoint is taken after any keep-together move above, so it is where the new
                // header actually begins.
                sinfo.StartPoint = curPos;
                bool isVisible;
                PageBreaks pg;
                PageRow groupHeaderRow;



                if (!sinfo.GH.CallInitialize())
                {
                    if (_sEngine.IsNew)
                    {
                        Object[] args = { sinfo.GH, EventArgs.Empty };
                        _sEngine.Invoke(sinfo.GH.Name, Methods.Initialize, args);
                    }
                }
                isVisible = sinfo.GH.Visible;
                pg = new PageBreaks();
                groupHeaderRow = null;

                if (isVisible)
                {
                    groupHeaderRow = this._Hfx.CreatePageRow(this._cRowIndex, 0, ref groupHeaderRow, ref mPageRow, ref pg, curPos, true);
                }

                sinfo.GHInstance = groupHeaderRow;    
                // AddPageRow updates this index to the page where the header actually lands,
                // which may be a later page.
                this._AddRowPageIndex = page.PageIndex;
               
                if (isVisible)
                {
                    // Only a header that fits without breaking and is set to repeat on all pages
                    // is stored for repetition; otherwise the group's entry is set to null.
                    if (isGroupRepeatAllPage)
                    {
                        groupRepeatList.UpdateItem(sinfo.GH.Name, ((pg.Count <= 0) && (sinfo.GH.RepeatAllPages)) ? groupHeaderRow : null);
                    }

                    if (pg.Count > 0 && !flagRollPaper)
                    {
                        page = PageBreak(ref mPageRow, ref groupHeaderRow, ref pg, ref page, sinfo.KeepTogether, ref curPos, false);
                    }
                    else {
                        page = AddPageRow(ref mPageRow, ref curPos, ref groupHeaderRow, ref page);
                    }
                }

                // When the header is invisible, _AddRowPageIndex keeps the current page's index,
                // so the group is recorded on that page.
                sinfo.PageIndex = this._AddRowPageIndex;
                sinfo.DataRowIndex = this._cRowIndex;

                // After or BeforeAfter starts a new page after the header only while data remains,
                // only when the page has rows, and never with roll paper.
                if (!flagRollPaper && ipb != NewPage.None && !this._dataManager.EOF && (ipb == NewPage.BeforeAfter | ipb == NewPage.After) && page.CountPageRow > 0 )
                {
                    this._Pages.AddPage(page);
                    page = new Page(this._Pages.MaxPages + 1);
                    curPos = this._PRTop;
                }
            }

            return page;
        }

        /// <summary>
        /// Moves a group that began on the previous page onto a page of its own when all of its
        /// rows, from the header on, fit in the body height. Returns the page to continue on and
        /// sets flag when a move happened; otherwise returns nPage unchanged. Example: body 8.5
        /// tall, header on page 2 with 3.0 of rows there and 4.0 on page 3; 7.0 fits, so those rows
        /// move to a new page 3.
        /// </summary>
        private Page DoGroupKeepTogether(ref PageRow PRow, ref Page nPage, ref float curPos, out bool flag)
        {
            if (PRow != null)
            {
                SectionInfo sinfo = PRow.Info;
                // Keep-together applies only for a group header with GroupKeepTogether.All and no
                // detail or group page breaks or repeated headers. The group must also have
                // started on the page directly before nPage, and nPage must already hold
                // rows.
                if (sinfo.GH.GroupKeepTogether == GroupKeepTogether.All && !IsPageBreakDetail && !IsPageBreakGroup && !isGroupRepeatAllPage
                    && nPage.PageIndex - sinfo.PageIndex == 1 && nPage.CountPageRow > 0)
                {
                    // A header already sitting at _PRTop is left in place, since moving it would
                    // start it at the same position.
                    if (sinfo.StartPoint > this._PRTop)
                    {
                        // Page indices are one-based, so the group's start page is at
                        // GetPage(sinfo.PageIndex - 1).
                        Page oPage = this._Pages.GetPage(sinfo.PageIndex - 1);
                        int index = oPage.PageRows.IndexOf(PRow);

                        if (index != -1)
                        {
                            if ((this.MeasureGroupHeight(index, ref oPage, ref nPage)) <= (this._PRBottom - this._PRTop))
                            {
                                Page retPage = this.MoveGroupToNewPage(ref curPos, index, ref oPage, ref nPage);
                                flag = true;
                                return retPage;
                            }
                        }
                    }
                }
            }
            flag = false;
            return nPage;
        }

        /// <summary>
        /// Moves the rows from index onward on startPage, then every row of finishPage, onto a new
        /// page numbered after startPage, stacking them again from _PRTop. Each moved group header
        /// gets the new page index and start point. The moved rows are removed from their source
        /// pages, and curPos ends below the last moved row.
        /// </summary>
        private Page MoveGroupToNewPage(ref float curPos, int index, ref Page startPage, ref Page finishPage)
        {
            PageRow pr;
            PageRow prePR = null;
            Page page = startPage;
            Page newPage = new Page(startPage.PageIndex + 1);
            curPos = this._PRTop;
            for (int J = 0; J < 2; J++)
            {
                int count = page.CountPageRow;
                for (int I = index; I < count; I++)
                {
                    // The row is always read at index because each moved row is removed from
                    // the page, which shifts the next row into that slot.
                    pr = page.PageRows.Item(index);
                    // A row that follows a split row is joined to that split row through
                    // AddSplitPageRow, and curPos is adjusted by the change in the joined row's
                    // height. The row is not removed, so index moves past it.
                    if (prePR != null && prePR.IsSplit)
                    {
                        curPos -= prePR.Height;
                        this._Hfx.AddSplitPageRow(ref prePR, ref pr);
                        curPos += prePR.Height;
                        index += 1;
                    }
                    else
                    {
                        pr.Top = curPos;
                        newPage.SetPageRow(pr);
                        if (pr.Type == SectionType.GroupHeader)
                        {
                            pr.Info.PageIndex = newPage.PageIndex;
                            pr.Info.StartPoint = curPos;
                        }
                        curPos += pr.Height;
                        page.PageRows.Remove(pr);
                    }
                    prePR = pr;
                }
                index = 0;
                page = finishPage;
            }
            return newPage;
        }

        /// <summary>
        /// Adds up the heights of the rows from index on startPage and of every row on finishPage,
        /// the same rows MoveGroupToNewPage would move. Example: rows of 1.0 and 2.0 after index
        /// plus 4.0 on the next page give 7.0.
        /// </summary>
        private float MeasureGroupHeight(int index, ref Page startPage, ref Page finishPage)
        {
            float height = 0;
            Page[] pages = { startPage, finishPage };
            for (int I = 0; I < 2; I++)
            {
                Page page = pages[I];
                for (int J = index; J < page.CountPageRow; J++)
                {
                    PageRow pr = page.PageRows.Item(J);
                    height += pr.Height;
                }
                index = 0;
            }
            return height;
        }
 
        //*****Detail***********//
        private Page RenderDetail(ref mainPageRow mPageRow, ref float curPos, ref Page oPage)
        {
            // Renders consecutive detail rows until the data ends or a row from another group
            // appears. Each row updates the running summaries, raises the detail initialize event
            // and is added to the current PageRow. With ColCount above 1, that many data rows
            // share one PageRow: with 3 columns, rows 1 and 2 only accumulate, and row 3 places
            // the PageRow and resets rowInPage to 0.
            NewPage ipb = NewPage.None;
            Page page = oPage;
            SectionInfo sinfo = mPageRow.PRow.Info;
            Detail detail = sinfo.D;

            mPageRow.IsFirstDetail = true;

            int rowInPage = 0;
            int rowPerPage = mPageRow.ColCount;
            bool isGroupShow = (this.GroupFields != null && this.GroupFields.Length > 0);


            PageRow pagerow = null;
            bool isRenderDetail = false;

            bool flagRollPaper = _Report.UseRollPaper;

            // A waiting row fetched by the group header is used without a new fetch, and the flag
            // is cleared. At EOF the flag is left true, so no further fetch is made.
            while (!this._dataManager.EOF)
            {
                if (!this._IsFetched)
                {
                    this._dataManager.DataFetch();

                    if (this._dataManager.EOF)
                    {
                        this._IsFetched = true;
                        break;
                    }
                }
                else
                {
                    this._IsFetched = false;
                }

                this._cRowIndex = this._dataManager.RowIndex;
                // A row from a different group ends this detail run. The fetch is undone with
                // MoveBack, so the next group header reads the same row again.
                // The loop is left with break, so a partly filled multi-column row is still placed.
                if (isGroupShow && !DocHelper.IsDetailOfGroup(ref this.GroupFields))
                {
                    this._IsFetched = false;
                    this._cRowIndex--;
                    this._dataManager.MoveBack = true;
                    break;
                }

                DocHelper.CalSummaryRunning(ref mPageRow, false);
                if (!detail.CallInitialize())
                {
                    if (_sEngine.IsNew)
                    {
                        Object[] args = { detail, EventArgs.Empty };
                        _sEngine.Invoke(detail.Name, Methods.Initialize, args);
                    }
                }
                ipb = detail.NewPage;
                // Breaks before and after a detail are considered only at the start of a
                // multi-column row (rowInPage 0), only on pages that already have rows, and never
                // with roll paper.
                if (!flagRollPaper && rowInPage == 0 && ipb != NewPage.None && (ipb == NewPage.BeforeAfter | ipb == NewPage.Before) && page.CountPageRow > 0)
                {
                    this._Pages.AddPage(page);
                    page = new Page(page.PageIndex + 1);
                    curPos = this._PRTop;
                }


                PageBreaks PgBreak = new PageBreaks();
                if (detail.Visible)
                {
                    // pagerow is passed by ref and is not reset until it is placed, so each
                    // further column is added to the same row.
                    pagerow = this._Hfx.CreatePageRow(this._cRowIndex, rowInPage, ref pagerow, ref mPageRow, ref PgBreak, curPos, true);
                }

                mPageRow.IsFirstDetail = false;

                if (detail.Visible)
                {
                    isRenderDetail = false;

                    if (rowPerPage > 1)
                    {
                        rowInPage += 1;
                        if (rowInPage >= rowPerPage)
                        {
                            isRenderDetail = true;
                        }
                    }
                    else
                    {
                        isRenderDetail = true;
                    }
                    if (isRenderDetail)
                    {
                        if (PgBreak.Count > 0 && !flagRollPaper)
                        {
                            page = this.PageBreak(ref mPageRow, ref pagerow, ref PgBreak, ref page, detail.KeepTogether, ref curPos, false);
                        }
                        else
                        {
                            page = this.AddPageRow(ref mPageRow, ref curPos, ref pagerow, ref page);
                        }
                        rowInPage = 0;
                        pagerow = null;
                    }
                }

                if (!flagRollPaper && rowInPage == 0 && ipb != NewPage.None && (ipb == NewPage.BeforeAfter | ipb == NewPage.After) && page.CountPageRow > 0)
                {
                    this._Pages.AddPage(page);
                    page = new Page(page.PageIndex + 1);
                    curPos = this._PRTop;
                }
            }

            // A partly filled multi-column row left over when the data or the group ends is still placed.
            if (pagerow != null)
            {
                page = this.AddPageRow(ref mPageRow, ref curPos, ref pagerow, ref page);
                if (!flagRollPaper && ipb != NewPage.None  && (ipb == NewPage.BeforeAfter | ipb == NewPage.After) && page.CountPageRow > 0)
                {
                    this._Pages.AddPage(page);
                    page = new Page(page.PageIndex + 1);
                    curPos = this._PRTop;
                }
                rowInPage = 0;
                pagerow = null;
            }
            return page;
        }

        //*****Group Footer***********//
        private Page RenderGroupFooter(ref mainPageRow mPageRow, ref float curPos, ref Page oPage)
        {
            // Prints the footer when the data has ended or when IsOfGroup on the matching header's
            // info returns false. Computed fields are evaluated over the data rows from the
            // group's first row (sinfo2.DataRowIndex) to _cRowIndex. RenderDetail decrements
            // _cRowIndex when it steps back, so this range ends at the group's last row. If
            // ParentGHInfo is null, the footer never prints.
            Page page = oPage;
            SectionInfo sinfo = mPageRow.PRow.Info;
            SectionInfo sinfo2 = sinfo.ParentGHInfo;
            bool flagRollPaper = _Report.UseRollPaper;
            if (sinfo2 != null && (this._dataManager.EOF | !DocHelper.IsOfGroup(ref sinfo2)))
            {
                NewPage ipb = sinfo.GF.NewPage;
                if (ipb != NewPage.None && (ipb == NewPage.BeforeAfter | ipb == NewPage.Before) && page.CountPageRow > 0)
                {
                    this._Pages.AddPage(page);
                    page = new Page(this._Pages.MaxPages + 1);
                    curPos = this._PRTop;
                }

                this._Hfx.RunFx(ref mPageRow.FxTextFields, sinfo2.DataRowIndex, this._cRowIndex);
                if (!sinfo.GF.CallInitialize())
                {
                    if (_sEngine.IsNew)
                    {
                        Object[] args = { sinfo.GF, EventArgs.Empty };
                        _sEngine.Invoke(sinfo.GF.Name, Methods.Initialize, args);
                    }
                }

                if (sinfo.GF.Visible)
                {
                    PageBreaks pg = new PageBreaks();
                    PageRow pagerow = null;

                    pagerow = this._Hfx.CreatePageRow(this._cRowIndex, 0, ref pagerow, ref mPageRow, ref pg, curPos, false);
                    if (pg.Count > 0 && !flagRollPaper)
                    {
                        page = this.PageBreak(ref mPageRow, ref pagerow, ref pg, ref page, sinfo.KeepTogether, ref curPos, sinfo.GF.PrintAtBottom);
                    }
                    else
                    {
                        // A bottom-placed footer returns here, so the After break below is not
                        // applied to it. PrintAtBottom has already set curPos to _PRBottom.
                        if (sinfo.GF.PrintAtBottom && !flagRollPaper)
                        {
                            page = this.PrintAtBottom(ref mPageRow, ref curPos, ref pagerow, ref page, sinfo.KeepTogether);
                            return page;
                        }
                        page = this.AddPageRow(ref mPageRow, ref curPos, ref pagerow, ref page);
                    }
                }

                if (!flagRollPaper && ipb != NewPage.None && (ipb == NewPage.BeforeAfter | ipb == NewPage.After) && page.CountPageRow > 0)
                {
                    this._Pages.AddPage(page);
                    page = new Page(this._Pages.MaxPages + 1);
                    curPos = this._PRTop;
                }
            }
            return page;
        }

        //*****PageHeader PageFooter***********//
        private void RenderPHPF()
        {
            // Runs once over all pages after layout. For each page it runs the page initialize
            // handlers, builds a fresh page header from _startIdxPH on, sets the footer summary
            // text boxes from that page's detail rows, and then copies the footer, so each page
            // keeps its own values. The template row tops are shifted once: the header to _mTop,
            // and the footer so that its bottom meets _mBottom.
            PageRow prph = this.mPageHeader.PRow;
            PageRow prpf = this.mPageFooter.PRow;
            FxTextFieldPF fxPF;
            TextBoxInfo tbxInfo;
            obtaDexTextBox tbx;
            SummaryRunning sr;
            AggregateType at;
            int maxPage = this._Pages.MaxPages;

            prph.Top += this._mTop;
            prpf.Top += this._mBottom - prpf.Height;
            FxTextFieldPF[] fxTextPF = this.mPageFooter.fxTextFieldPF;
            SectionInfo sphinfo = prph.Info;
            SectionInfo spfinfo = prpf.Info;
            int xl = -1;
            int from;
            int end;
            bool isFirst = true;
            Object funcValue;

            if (fxTextPF != null) xl = fxTextPF.Length;

            bool hasPageInitialize = this._Report.pageInitialize != null;
            for (int i = 0; i < maxPage; i++)
            {
                Page page = this._Pages.GetPage(i);

                // The handlers run before the page's header and footer rows are copied, so what
                // they change shows on this page.
                if (hasPageInitialize)
                {
                    CallPageInitialize(ref page);
                }

                // Pages before _startIdxPH get no page header. This covers pages filled by a
                // report header that has no page header, or pages that already received one
                // inline.
                if (i >= this._startIdxPH)
                {
                    if (!sphinfo.PH.CallInitialize())
                    {
                        if (_sEngine.IsNew)
                        {
                            Object[] args = { sphinfo.PH, EventArgs.Empty };
                            _sEngine.Invoke(sphinfo.PH.Name, Methods.Initialize, args);
                        }
                    }

                    page.PageHeaderRow = this.CreatePageRowPHPF(ref this.mPageHeader);
                }

                for (int K = 0; K < xl; K++)
                {
                    fxPF = fxTextPF[K];
                    tbxInfo = fxPF.tbxField.Info;
                    tbx = tbxInfo.TextBox;
                    sr = tbx.SummaryRunning;
                    at = tbx.SummaryFunc;

                    // The forward scan finds the first detail row on the page, and the backward
                    // scan from the last row stops just after it. Example: detail data rows 10 to
                    // 14 at positions 2 to 6 give from = 10 and end = 14. A single detail row
                    // yields nothing in the backward scan, so end falls back to from. A page
                    // without detail rows gives null.
                    int[] tb = GetIndex(ref page, ref fxPF, 0, page.CountPageRow - 1, 1);
                    if (tb[0] != -1)
                    {
                        from = tb[0];
                        tb = GetIndex(ref page, ref fxPF, page.CountPageRow - 1, tb[1] + 1, -1);
                        end = tb[0];
                        if (end < from) end = from;

                        funcValue = tbxInfo.Field.Aggregate(from, end, tbx.SummaryFunc);
                    }
                    else
                    {
                        funcValue = null;
                    }

                    // Running totals across pages: Sum and Count add the carried memValue to this
                    // page's value. Example: 100 on page 1 and 50 on page 2 show 100 and then 150.
                    if (sr == SummaryRunning.All && (at == AggregateType.Sum || at == AggregateType.Count))
                    {
                        Object preVal = tbxInfo.memValue;

                        if (!isFirst)
                        {
                            // The values are added as the type the aggregate gave (a count is an
                            // int whatever the field's type). If the carried value cannot be cast
                            // to it (a null on a page without detail rows), the cast throws and the
                            // page's own value is kept.
                            try
                            {
                                if (funcValue is int)
                                {
                                    funcValue = ((int)preVal + (int)funcValue);
                                }
                                else if (funcValue is float)
                                {
                                    funcValue = ((float)preVal + (float)funcValue);
                                }
                                else if (funcValue is decimal)
                                {
                                    funcValue = ((decimal)preVal + (decimal)funcValue);
                                }
                                else if (funcValue is double)
                                {
                                    funcValue = ((double)preVal + (double)funcValue);
                                }
                            }
                            catch
                            {
                            }
                        }
                        tbx.Value = funcValue;
                        // A null page result keeps the total carried so far (0 on the first page),
                        // so the next page still adds to it.
                        tbxInfo.memValue = (funcValue == null) ? (isFirst ? (object)0 : preVal) : funcValue;
                    }
                    else
                    {
                        tbx.Value = funcValue;
                    }
                }

                if (!spfinfo.PF.CallInitialize())
                {
                    if (_sEngine.IsNew)
                    {
                        Object[] args = { spfinfo.PF, EventArgs.Empty };
                        _sEngine.Invoke(spfinfo.PF.Name, Methods.Initialize, args);
                    }
                }

                page.PageFooterRow = this.CreatePageRowPHPF(ref this.mPageFooter);

                isFirst = false;
            }
        }
        /// <summary>
        /// Used when there is no page header, so the page initialize event still runs for every
        /// page. Does nothing when no handler is registered.
        /// </summary>
        private void CallPageInitialize()
        {
            if (this._Report.pageInitialize == null)
            {
                return;
            }

            Page page;
            for (int i = 0; i < this._Pages.MaxPages; i++)
            {
                page = this._Pages.GetPage(i);
                CallPageInitialize(ref page);
            }
        }

        /// <summary>
        /// Raises page initialize with the page's one-based number, reusing one PageInitializeArgs
        /// object for all pages. It then copies the watermark's current Visible value onto the
        /// page, so a handler can turn the watermark on or off page by page.
        /// </summary>
        private void CallPageInitialize(ref Page page)
        {
            if (pageInitializeArgs == null) pageInitializeArgs = new PageInitializeArgs();

            pageInitializeArgs.PageNumber = page.PageIndex;
            if (!this._Report.CallPageInitialize(pageInitializeArgs))
            {
                if (_sEngine.IsNew)
                {
                    Object[] args = { _Report, pageInitializeArgs };
                    _sEngine.Invoke("Report", Methods.PageInitialize, args);
                }
            }

            page.showWaterMark = _Report.WaterMark.Visible;
        }

        /// <summary>
        /// Scans page rows from index toward endIndex by step (1 or −1) for a detail row and
        /// returns its data row index and its position on the page, or {−1, −1}. A split detail row
        /// counts only if it holds the summed control, and then sets IsSkip, so the next detail row
        /// this field meets is passed over once. An empty range, such as index above endIndex going
        /// forward, returns {−1, −1} at once.
        /// </summary>
        private int[] GetIndex(ref Page page, ref FxTextFieldPF FxTextPF, int index, int endIndex, int step)
        {
            bool goForWard = false;
            if (step > 0 && index <= endIndex) goForWard = true;
            if (step < 0 && index >= endIndex) goForWard = true;

            while (goForWard)
            {

                PageRow pagerow = page.PageRows.Item(index);
                if (pagerow.Type == SectionType.Detail)
                {
                    if (FxTextPF.IsSkip)
                    {
                        FxTextPF.IsSkip = false;
                    }
                    else
                    {
                        if (pagerow.IsSplit)
                        {
                            foreach (PageField pf in pagerow.PFields)
                            {
                                if (pf.Type == ControlType.TextBox && object.ReferenceEquals(pf.control, FxTextPF.DetailControl))
                                {
                                    FxTextPF.IsSkip = true;
                                    return new int[] { pagerow.RowIndex, index };
                                }
                            }
                        }
                        else
                        {
                            return new int[] { pagerow.RowIndex, index };
                        }
                    }
                }
                if (index == endIndex)
                    goForWard = false;
                else
                    index += step;
            }
            return new int[] { -1, -1 };
        }
        /// <summary>
        /// Makes a new row from a header or footer template: a copy of the template row plus fresh
        /// fields built from each master field, so the values set at this moment stay with the
        /// page. Only the control types tested here are copied; any other type gets no field.
        /// Cross-section fields are copied too when present.
        /// </summary>
        private PageRow CreatePageRowPHPF(ref mainPageRow mPageRow)
        {
            ControlType type;
            PageRow pagerow = mPageRow.PRow;
            mainPageField[] mpfs = mPageRow.mPageFields;
            PageRow newPageRow = pagerow.GetNew(pagerow.Top, false);

            PageFields fields = newPageRow.PFields;
            int xl = mpfs.Length;
            mainPageField mpf = null;

            for (int index = 0; index < xl; index++)
            {
                mpf = mpfs[index];
                type = mpf.cType;
                if (type == ControlType.TextBox)
                {
                    TextBoxField field = TextBoxField.GetNew(ref mpf, 0);
                    fields.Add(field);
                }
                else if (type == ControlType.Label)
                {
                    LabelField field = LabelField.GetNew(ref mpf, 0);
                    fields.Add(field);
                }
                else if (type == ControlType.Line)
                {
                    LineField field = LineField.GetNew(ref mpf, 0);
                    fields.Add(field);
                }
                else if (type == ControlType.Picture)
                {
                    PictureField field = PictureField.GetNew(ref mpf, 0);
                    fields.Add(field);
                }
                else if (type == ControlType.CheckBox)
                {
                    CheckBoxField field = CheckBoxField.GetNew(ref mpf, 0);
                    fields.Add(field);
                }
                else if (type == ControlType.Shape)
                {
                    ShapeField field = ShapeField.GetNew(ref mpf, 0);
                    fields.Add(field);
                }
                else if (type == ControlType.RichTextField)
                {
                    RichTextField field = RichTextField.GetNew(ref mpf, 0);
                    fields.Add(field);
                }
                else if (type == ControlType.Barcode)
                {
                    BarcodeField field = BarcodeField.GetNew(ref mpf, 0);
                    fields.Add(field);
                }
                else if (type == ControlType.Chart)
                {
                    ChartField field = ChartField.GetNew(ref mpf, 0);
                    fields.Add(field);
                }
            }
            mainPageField[] masters = mPageRow.mCrossSectionFields;
            if (masters != null && masters.Length > 0)
            {
                xl = masters.Length;
                newPageRow.CrossSectionFields = new PageFields(xl);
                for (int i = 0; i < xl; i++)
                {
                    mpf = masters[i];
                    newPageRow.CrossSectionFields.Add(CrossSectionField.GetNew(ref mpf));
                }
            }

            return newPageRow;
        }

        //*****Report Footer***********//
        private void RenderReportFooter(ref mainPageRow mPageRow)
        {
            // Places the report footer after the last body row, with aggregates over the data rows
            // from 0 to _cRowIndex. When there are no pages yet, the footer begins on a new page
            // 1.
            PageRow pagerow = null;
            float curPos;
            SectionInfo rfinfo = mPageRow.PRow.Info;
            // With no rows and no report header there is no page yet; the footer starts the first.
            if (this._Pages.MaxPages == 0) this._Pages.AddPage(new Page(1));
            Page page = this._Pages.GetPage(this._Pages.MaxPages - 1);
            bool flagRollPaper = _Report.UseRollPaper;
            NewPage ipb = rfinfo.RF.NewPage;

            if (ipb != NewPage.None && ((ipb == NewPage.BeforeAfter | ipb == NewPage.Before) && page.CountPageRow > 0))
            {
                page = new Page(this._Pages.MaxPages + 1);
            }
            else
            {
                // Without a break before the footer, the last page is taken out so the footer can
                // be added to it. The AddPage at the end puts it back; with a Before break the
                // last page stays, and the new page is added instead.
                this._Pages.Remove(this._Pages.MaxPages - 1);
            }

            // curPos continues below the last row of the chosen page, or at the body top when that
            // page is empty.
            if (page.CountPageRow == 0)
            {
                curPos = this._PRTop;
            }
            else
            {
                pagerow = page.PageRows.Item(page.CountPageRow - 1);
                curPos = pagerow.Top + pagerow.Height;
            }


            this._Hfx.RunFx(ref mPageRow.FxTextFields, 0, this._cRowIndex);

            PageBreaks pg ;
            bool isVisible;

            if (!rfinfo.RF.CallInitialize())
            {
                if (_sEngine.IsNew)
                {
                    Object[] args = { rfinfo.RF, EventArgs.Empty };
                    _sEngine.Invoke(rfinfo.RF.Name, Methods.Initialize, args);
                }
            }
            pg = new PageBreaks();
            isVisible = rfinfo.RF.Visible;
            if (isVisible)
            {
                pagerow = this._Hfx.CreatePageRow(this._cRowIndex, 0, ref pagerow, ref mPageRow, ref pg, curPos, false);
                if (pg.Count > 0 && !flagRollPaper)
                {
                    page = this.PageBreak(ref mPageRow, ref pagerow, ref pg, ref page, rfinfo.KeepTogether, ref curPos,rfinfo.RF.PrintAtBottom);
                }
                else
                {
                    if (rfinfo.RF.PrintAtBottom && !flagRollPaper)
                    {
                        page = this.PrintAtBottom(ref mPageRow, ref curPos, ref pagerow, ref page, rfinfo.KeepTogether);
                    }
                    else
                    {
                        page = this.AddPageRow(ref mPageRow, ref curPos, ref pagerow, ref page);
                    }
                }
            }
            this._Pages.AddPage(page);
        }

        //******Page Break***********//
        private Page PageBreak(ref mainPageRow mPageRow, ref PageRow pagerow, ref PageBreaks pagebreakTop, ref Page currentPage, bool KeepTogether, ref float curPos, bool IsPrintAtBottom)
        {
            // Splits a row at the break positions CreatePageRow collected. Each value is an offset
            // from the row's top, so each piece's height is its distance from the previous break:
            // breaks at 2.0 and 5.0 give pieces of 2.0 and 3.0. Each piece is placed and its page
            // closed, and the rest continues at rowTop on a new page. The remainder after the last
            // break goes on the final page, which is returned still open.
            float oldTop = 0f;
            float height;
            Page page = currentPage;
            PageRow pr = pagerow;
            PageRow pr2 = null;

            // A report header printed before the page header continues at the top bound on the
            // next page; all other rows continue at the body top.
            float rowTop = pagerow.Type == SectionType.ReportHeader && pagerow.Info.RH.PrintBeforePageHeader ? this._mTop : this._PRTop;

            foreach (float value in pagebreakTop)
            {
                height = value - oldTop;
                oldTop = value;
                this._Hfx.SplitPageRow(ref mPageRow, ref pr, out pr2, rowTop, height + curPos);
                if (IsPrintAtBottom)
                {
                    page = this.PrintAtBottom(ref mPageRow, ref curPos, ref pr, ref page, KeepTogether);
                }
                else
                {
                    page = this.AddPageRow(ref mPageRow, ref curPos, ref pr, ref page);
                }
                pr = pr2;
                this._Pages.AddPage(page);
                page = new Page(page.PageIndex + 1);
                curPos = rowTop;
            }

            curPos = rowTop;
            if (IsPrintAtBottom)
            {
                page = this.PrintAtBottom(ref mPageRow, ref curPos, ref pr, ref page, KeepTogether);
            }
            else
            {
                page = this.AddPageRow(ref mPageRow, ref curPos, ref pr, ref page);
            }
            return page;
        }
        /// <summary>
        /// Places one row at curPos and moves curPos down by its height. Roll paper has no page
        /// bottom, so the row is simply appended. For detail and group footer rows with repeating
        /// group headers, their height is reserved when the row would start at the body top. A row
        /// that crosses _PRBottom moves whole to a new page if it is keep-together, not at the body
        /// top, and fits on an empty page; otherwise SplitPageRow splits it across pages.
        /// </summary>
        private Page AddPageRow(ref mainPageRow mPageRow, ref float curPos, ref PageRow pageRow, ref Page currentPage)
        {
            Page page = currentPage;
            if (Report.UseRollPaper)
            {
                pageRow.Top = curPos;
                _AddRowPageIndex = page.PageIndex;
                curPos += pageRow.Height;
                page.SetPageRow(pageRow);

                return currentPage;
            }

            float heightRepeatGH = (isGroupRepeatAllPage && (pageRow.Type == SectionType.Detail|| pageRow.Type == SectionType.GroupFooter))
                                   ? groupRepeatList.GetHeight() : 0;

            // Example: body from 1.5 to 10.0, curPos 9.0, row height 1.5. 10.5 exceeds 10.0, so
            // the row moves or splits; with curPos 8.0 it fits and ends at 9.5.
            if (curPos + ((curPos > this._PRTop) ? 0 : heightRepeatGH) + pageRow.Height > this._PRBottom)
            {
                if (pageRow.Info.KeepTogether)
                {
                    if (curPos > this._PRTop)
                    {
                        if (heightRepeatGH + pageRow.Height <= (this._PRBottom - this._PRTop))
                        {
                            this._Pages.AddPage(page);
                            page = new Page(page.PageIndex + 1);
                            curPos = this._PRTop;

                            if(heightRepeatGH>0) RepeatGroupHeader(ref page, ref curPos);

                            pageRow.Top = curPos;
                            page.SetPageRow(pageRow);
                            curPos += pageRow.Height;

                            this._AddRowPageIndex = page.PageIndex;
                        }
                        else
                        {
                            this._AddRowPageIndex = page.PageIndex;
                            page = this.SplitPageRow(ref mPageRow, ref curPos, ref pageRow, ref page, false, heightRepeatGH);
                        }
                    }
                    else
                    {
                        this._AddRowPageIndex = page.PageIndex;
                        page = this.SplitPageRow(ref mPageRow, ref curPos, ref pageRow, ref page, false,heightRepeatGH);
                    }
                }
                else
                {
                    this._AddRowPageIndex = page.PageIndex;
                    page = this.SplitPageRow(ref mPageRow, ref curPos, ref pageRow, ref page, false, heightRepeatGH);
                }
            }
            else
            {
                if (heightRepeatGH > 0)
                {
                    RepeatGroupHeader(ref page, ref curPos);
                    pageRow.Top = curPos;
                }

                this._AddRowPageIndex = page.PageIndex;
                curPos += pageRow.Height;
                page.SetPageRow(pageRow);
            }

            return page;
        }

        /// <summary>
        /// Copies the saved repeating group header rows to the top of an empty page, moving curPos
        /// down by each row's height. Nothing is added if the page already has rows or if the
        /// headers plus minCutHeight would pass _PRBottom. Null entries in the list are skipped.
        /// </summary>
        private void RepeatGroupHeader(ref Page page, ref float curPos)
        {
            if ((page.CountPageRow == 0) && (curPos + groupRepeatList.GetHeight() + minCutHeight <= _PRBottom))
            {
                PageRow pr;
                for (int idx = 0; idx < groupRepeatList.Size; idx++)
                {
                    pr = groupRepeatList[idx];
                    if (pr != null)
                    {
                        page.SetPageRow(pr.Clone(curPos));
                        curPos += pr.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Cuts a row at _PRBottom again and again: each cut piece fills and closes the current
        /// page, and the remainder moves to a new page starting at rowTop, until the remainder
        /// fits. rowTop sits below the repeated group headers when their height is reserved. The
        /// last piece is placed on the returned open page, at the page bottom when IsPrintAtBottom
        /// is set.
        /// </summary>
        private Page SplitPageRow(ref mainPageRow mPageRow, ref float curPos, ref PageRow pageRow, ref Page page, bool IsPrintAtBottom,float heightRepeatGH)
        {
            bool flag = false;
            PageRow newPR = null;
            PageRow curPR = pageRow;
            Page nPage = page;
            float rowTop;
            if (heightRepeatGH > 0)
                rowTop = _PRTop + heightRepeatGH;
            else 
                rowTop = (pageRow.Type == SectionType.ReportHeader && pageRow.Info.RH.PrintBeforePageHeader) ? this._mTop : this._PRTop;
           
            while (!flag)
            {
                this._Hfx.SplitPageRow(ref mPageRow, ref curPR, out newPR, rowTop, this._PRBottom);
                
                nPage.SetPageRow(curPR);
                this._Pages.AddPage(nPage);
                nPage = new Page(nPage.PageIndex + 1);
                if (heightRepeatGH > 0)
                {
                    float tmp = this._PRTop;
                    this.RepeatGroupHeader(ref nPage, ref tmp);
                }

                // Example, if the cut falls at _PRBottom: body from 1.5 to 10.0 and a 12.0 row
                // starting at 6.0. A 4.0 piece stays on the first page, and the 8.0 remainder fits
                // from 1.5 to 9.5, which ends the loop.
                if (rowTop + newPR.Height <= this._PRBottom)
                {
                    flag = true;
                }
                else
                {
                    curPR = newPR;
                }
            }
            if (IsPrintAtBottom)
            {
                newPR.Top = this._PRBottom - newPR.Height;
                curPos = this._PRBottom;
            }
            else
            {
                curPos = (rowTop + newPR.Height);
            }
            nPage.SetPageRow(newPR);
            return nPage;
        }
        /// <summary>
        /// Places a row flush with the body bottom and sets curPos to _PRBottom, so the page takes
        /// no more rows. If the row does not fit below curPos, a keep-together row no taller than
        /// the body moves to the bottom of a new page; any other row is split, with its last piece
        /// at the bottom. Example: body bottom 10.0 and a row 1.2 tall give Top = 8.8.
        /// </summary>
        private Page PrintAtBottom(ref mainPageRow mPageRow, ref float curPos, ref PageRow pagerow, ref Page currentPage, bool KeepTogether)
        {
            Page page = currentPage;

            if (curPos + pagerow.Height > this._PRBottom)
            {
                if (KeepTogether && pagerow.Height <= (this._PRBottom - this._PRTop))
                {
                    this._Pages.AddPage(page);
                    page = new Page(page.PageIndex + 1);
                    pagerow.Top = this._PRBottom - pagerow.Height;
                    page.SetPageRow(pagerow);
                    curPos = this._PRBottom;
                }
                else
                {
                    page = this.SplitPageRow(ref mPageRow, ref curPos, ref pagerow, ref page, true,0);
                }
            }
            else
            {
                pagerow.Top = this._PRBottom - pagerow.Height;
                page.SetPageRow(pagerow);
                curPos = this._PRBottom;
            }

            return page;
        }

        //******Print Document***********//
        public void Print()
        {
            Print(null);
        }

        /// <summary>
        /// Prints only when the report has at least one page and the printer is installed.
        /// OriginAtMargins is turned off because PrintPage already offsets content by the margin
        /// bounds. With a dialog, a page range can be chosen for reports of more than one page, and
        /// printing happens only after OK.
        /// </summary>
        public void Print(PrintDialog dialog)
        {
            _printDocEx.SetPrinter(false);
            if (_printDocEx.OriginAtMargins)
            {
                this._printDocEx.OriginAtMargins = false;
            }
               
            if (this._Report.MaxPages > 0L && this._printDocEx.Installed)
            {
                if (dialog != null)
                {
                    dialog.Document = this._printDocEx;
                    if (this._Report.MaxPages > 1L)
                    {
                        dialog.AllowSomePages = true;
                    }
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        if (this._Report.UseRollPaper)
                        {
                            this._printDocEx.SetPrinter(true);
                        }
                        this._printDocEx.Print();
                    }
                }
                else
                {
                    this._printDocEx.Print();
                }
            }
        }
        /// <summary>
        /// Draws one page (zero-based pageIndex) shifted down by top, in this order: underlay
        /// watermark, page header, body rows, page footer, overlay watermark. In Display units,
        /// inch values are converted to pixels (× 96 × DPI scale); in other units they are used as
        /// they are. The watermark bound is the printable area, narrowed to the report width when
        /// the report is narrower.
        /// </summary>
        public void PrintPage(Graphics g, int pageIndex, float top)
        {
            RectangleF bound = RectangleF.Empty;
            float left = this._mLeft;

            WaterMark wm = Report.WaterMark;

            if (g.PageUnit == GraphicsUnit.Display)
            {
                left *= 96.0f;
                const float K = 96f;
                float scale = obtaDexGraphics.GetScaleDpi();

                float r = _ReportWidth * K * scale;
                bound = new RectangleF(_mLeft * K * scale, this._mTop * K * scale,
                    (this._mRight - this._mLeft) * K * scale, (this._mBottom - this._mTop) * K * scale);

                if (r < bound.Width)
                {
                    bound.Width = r;
                }
            }
            else {
                bound = new RectangleF(_mLeft, this._mTop,
                    this._mRight - this._mLeft, this._mBottom - this._mTop);                 

                if (this._ReportWidth < bound.Width)
                {
                    bound.Width = this._ReportWidth;
                }
            }

            Page page = this._Pages.GetPage(pageIndex);

            if (page.showWaterMark && wm != null && wm.Visible && !wm.IsOverlay)
            {
                wm.Render(g, bound);
            }

            if (page.PageHeaderRow != null)
            {
                // lastRowY is local to each header and footer call, so only body rows pass their
                // bottoms along for print-at-bottom stretching.
                float lastRowY = 0;
                this.PrintRow(g, page.PageHeaderRow, top, left, ref lastRowY, true);
            }

            this.PrintPageDataRows(g, page, top);

            if (page.PageFooterRow != null)
            {
                float lastRowY = 0;
                this.PrintRow(g, page.PageFooterRow, top, left, ref lastRowY, true); 
            }

            if (page.showWaterMark && wm != null && wm.Visible && wm.IsOverlay)
            {
                wm.Render(g, bound);
            }
        }

        private void PrintPageDataRows(Graphics g, Page page, float top)
        {
            float left = this._mLeft;
            if (g.PageUnit == GraphicsUnit.Display)
            {
                left *= 96.0f;
            }
            float lastRowY = 0;
            foreach (PageRow pagerow in page.PageRows)
            {
                this.PrintRow(g, pagerow, top, left, ref lastRowY, true);
            }
        }

        /// <summary>
        /// Clips drawing to the subreport's bound while its rows are drawn, then restores the saved
        /// clip. Rows are drawn relative to bound.Left and bound.Top without scaling those again
        /// (scaleXY false).
        /// </summary>
        private void PrintSR(ref Graphics g, ref PageSRField SRField, RectangleF bound)
        {

            Region saveClip = g.Clip;
            g.IntersectClip(bound);

            float lastRowY = 0;
            foreach (PageRow pagerow in SRField.pageRows)
            {
                this.PrintRow(g, pagerow, bound.Top, bound.Left, ref lastRowY, false);
            }
            g.Clip = saveClip;
            saveClip.Dispose();
        }

        /// <summary>
        /// Raises the section's OnPrint event for this row first, so a handler can hide the section
        /// before anything is drawn. It then draws the background, the cross-section fields, and
        /// each visible field clipped to a slightly enlarged row rectangle. lastRowY receives this
        /// row's bottom for the next row.
        /// </summary>
        private void PrintRow(Graphics g, PageRow pagerow, float top, float left,ref float lastRowY, bool scaleXY)
        {
            const float K = 96f;
            float scale = obtaDexGraphics.GetScaleDpi();
            RectangleF prrb;
            RectangleF prb;
            RectangleF clipBound;
            Region saveClip = g.Clip;

            Section section = pagerow.Info.S;
            sc.SetContext(pagerow);
            if (!section.CallOnPrint(sc))
            {
                if (_sEngine.IsNew)
                {
                    Object[] args = { sc, EventArgs.Empty };
                    _sEngine.Invoke(section.Name, Methods.OnPrint, args);
                }
            }
            if (!section.Visible || !pagerow.Visible)
            {
                saveClip.Dispose();
                return;
            }

            float prevRowBottom = lastRowY;

            if (g.PageUnit == GraphicsUnit.Display)
            {
                prrb = new RectangleF(left * ((scaleXY) ? scale : 1), top * ((scaleXY) ? scale : 1) + pagerow.Top * K * scale, this._ReportWidth * K * scale, pagerow.Height * K * scale);
                clipBound = prrb;
                InflateRect(ref clipBound, 0.25f);
            }
            else
            {
                prrb = new RectangleF(left, top + pagerow.Top, this._ReportWidth, pagerow.Height);
                clipBound = prrb;
                InflateRect(ref clipBound, 0.01f);
            }

            lastRowY = prrb.Bottom;

            if (pagerow.BackColor != Color.Transparent)
            {
                using (SolidBrush brush = new SolidBrush(pagerow.BackColor))
                {
                    g.FillRectangle(brush, prrb);
                }
            }

            if (pagerow.CrossSectionFields != null && pagerow.CrossSectionFields.Count > 0)
            {
                CrossSectionField f = null;
                // btm is set for a print-at-bottom row with a gap above it. Bottom-anchored
                // cross-section fields and cross-section lines are then stretched up to the
                // previous row's bottom: with the previous row ending at 5.0 and the field at 7.0,
                // Y becomes 5.0 and the height grows by 2.0.
                bool btm = pagerow.Info.PrintAtBottom && (prrb.Y - prevRowBottom > 0f);
                foreach (PageField pf in pagerow.CrossSectionFields)
                {
                    if (!pf.visible) continue;

                    f = pf as CrossSectionField;
                    float h = f.Height;
                    CrossSectionVertex vertex = f.Info.Vertex;

                    if (vertex == CrossSectionVertex.Top || vertex== CrossSectionVertex.None)
                    {
                        h = pagerow.Height - f.Y;
                    }

                    if (g.PageUnit == GraphicsUnit.Display)
                    {
                        prb = new RectangleF(left * ((scaleXY) ? scale : 1) + f.X * K * scale, top * ((scaleXY) ? scale : 1) + (pagerow.Top + f.Y) * K * scale, f.Width * K * scale, h * K * scale);
                    }
                    else
                    {
                        prb = new RectangleF(left + f.X, top + pagerow.Top + f.Y, f.Width, h);
                    }

                    if (btm && (vertex == CrossSectionVertex.Bottom || f.Type == ControlType.CrossSectionLine))
                    {
                        float t = prb.Y - prevRowBottom;
                        prb.Y = prevRowBottom;
                        prb.Height += t;
                    }

                    CrossSectionField.Render(g, f, prb);
                }
            }

            // Cross-section fields are drawn before this clip, so a stretched field is not cut to
            // the row; ordinary fields are clipped.
            g.IntersectClip(clipBound);

            foreach (PageField pagefield in pagerow.PFields)
            {
                if (pagefield.visible)
                {
                    ControlType type = pagefield.Type;
                    if (type == ControlType.SubReport)
                    {
                        PageSRField pagesrfield = (PageSRField)pagefield;

                        obtaDexSubReport srctrl = pagesrfield.FieldSR.SR;
                        if (g.PageUnit == GraphicsUnit.Display)
                        {
                            prb = new RectangleF(left * ((scaleXY) ? scale : 1) + pagesrfield.X * K * scale, top * ((scaleXY) ? scale : 1) + (pagerow.Top + pagesrfield.Y) * K * scale, (srctrl.Width) * K * scale, pagesrfield.Height * K * scale);
                        }
                        else
                        {
                            prb = new RectangleF(left + pagesrfield.X, top + pagerow.Top + pagesrfield.Y, srctrl.Width, pagesrfield.Height);
                        }

                        // srctrl.Render draws at the subreport bound first, and PrintSR then draws
                        // the subreport's rows inside the same bound.
                        srctrl.Render(g, prb);

                        PrintSR(ref g, ref pagesrfield, prb);
                    }
                    else
                    {
                        if (g.PageUnit == GraphicsUnit.Display)
                        {
                            prb = new RectangleF(left * ((scaleXY) ? scale : 1) + pagefield.X * K * scale, top * ((scaleXY) ? scale : 1) + (pagerow.Top + pagefield.Y) * K * scale, pagefield.Width * K * scale, pagefield.Height * K * scale);
                        }
                        else
                        {
                            prb = new RectangleF(left + pagefield.X, top + pagerow.Top + pagefield.Y, pagefield.Width, pagefield.Height);
                        }

                        if (type == ControlType.TextBox)
                        {
                            TextBoxField.Render(g, (TextBoxField)pagefield, prb);
                        }
                        else if (type == ControlType.Label)
                        {
                            LabelField.Render(g, (LabelField)pagefield, prb);
                        }
                        else if (type == ControlType.Line)
                        {
                            LineField.Render(g, (LineField)pagefield, top, left, pagerow.Top, scaleXY);
                        }
                        else if (type == ControlType.Picture)
                        {
                            PictureField.Render(g, (PictureField)pagefield, prb);
                        }
                        else if (pagefield.Type == ControlType.CheckBox)
                        {
                            CheckBoxField.Render(g, (CheckBoxField)pagefield, prb);
                        }
                        else if (type == ControlType.Shape)
                        {
                            ShapeField.Render(g, (ShapeField)pagefield,prb);
                        }
                        else if (type == ControlType.RichTextField)
                        {
                            RichTextField.Render(g, (RichTextField)pagefield, prb, true, true);
                        }
                        else if (type == ControlType.Barcode)
                        {
                            BarcodeField.Render(g, (BarcodeField)pagefield, prb);
                        }
                        else if (type == ControlType.Chart)
                        {
                            ChartField.Render(g, (ChartField)pagefield, prb);
                        }
                    }
                }
            }
            g.Clip = saveClip;
            saveClip.Dispose();
        }


        /// <summary>
        /// Enlarges a clip rectangle: X moves left by del, Y moves up by twice del, and width and
        /// height each grow by twice del. With del 0.25 (pixels) that is X −0.25, Y −0.5, width and
        /// height +0.5; for inches, del is 0.01.
        /// </summary>
        private void InflateRect(ref RectangleF rectF, float del)
        {
            rectF.X -= del;
            rectF.Y -= 2 * del;
            rectF.Width += 2 * del;
            rectF.Height += 2 * del;
        }

        /// <summary>
        /// On success, pageno is set to the PageIndex of the page where the match was found.
        /// </summary>
        public Boolean Find(String text,ref int pageno)
        {
            FindInfo findInfo = new FindInfo();

            findInfo.Text = text;

            // The page number is a zero-based start page. Search begins there. If nothing is found
            // and the start was not the first page, the search restarts from the first page.
            if (pageno + 1 <= _Report.MaxPages)
            {
                findInfo.page = this._Pages.GetPage(pageno);
                if (Find(findInfo))
                {
                    pageno = findInfo.page.PageIndex;
                    return true;
                }

                if (pageno != 0)
                {
                    findInfo.page = this._Pages.GetPage(0);
                    if (Find(findInfo))
                    {
                        pageno = findInfo.page.PageIndex;
                        return true;
                    }

                    return false;
                }
                return false;
            }
            // A start page past the last page searches from the first page instead.
            findInfo.page = this._Pages.GetPage(0);
            if (Find(findInfo))
            {
                pageno = findInfo.page.PageIndex;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Continues a search from the last match held in findInfo (page, row and field). Step 1
        /// searches forward and any other value searches backward. It covers the rest of the
        /// current page, then the later pages (forward) or the earlier pages (backward), without
        /// wrapping around. When nothing is found, the position in findInfo is cleared so the next
        /// call starts fresh.
        /// </summary>
        public Boolean Find(FindInfo findInfo)
        {
            _IsSetFmSR = false;
            int PageIndex = findInfo.page.PageIndex - 1;
            int PageCount = 0;

            int IDX_Field = -1;
            int Step = findInfo.Step;
            Boolean IsSet_IDX_Field = false;

            // After a previous match, the search resumes one field past it. If that match was
            // inside a subreport, the search first continues inside the subreport from its stored
            // row and field, then in each enclosing subreport level through Parent, and only then
            // returns to the page row.
            if (findInfo.Row.PdRow != null && findInfo.Field != null)
            {
                ControlType type = findInfo.Field.PF.Type;
                IDX_Field = findInfo.Field.IDX;
                if (type == ControlType.SubReport)
                {
                    Boolean IsParent = false;

                    FindSRInfo FSrInfo = (FindSRInfo)findInfo.Field;

                    RectangleF RectF = findInfo.Bound;

                    FindFieldInfo finfos = this.FindSRField(FSrInfo, findInfo, ref RectF, true);

                    if (finfos != null)
                    {
                        findInfo.SetBound(RectF);
                        findInfo.Field = finfos;
                        return true;
                    }
                    if (FSrInfo.Parent != null) IsParent = true;
                    while (IsParent)
                    {
                        FSrInfo = FSrInfo.Parent;

                        finfos = this.FindSRField(FSrInfo, findInfo, ref RectF, true);

                        if (finfos != null)
                        {
                            findInfo.SetBound( RectF);
                            findInfo.Field = finfos;
                            return true;
                        }
                        if (FSrInfo.Parent != null) IsParent = true;
                        else IsParent = false;
                    }
                }

                // Steps one field past the previous match. IsSet_IDX_Field tells FindPage that
                // this index came from a match, so a backward step to −1 is not replaced by the
                // row's last field; for example, a match at field 0 going backward moves the
                // search on to the previous row.
                if (Step == 1)
                    IDX_Field += 1;
                else
                    IDX_Field -= 1;

                IsSet_IDX_Field = true;
            }
            if (Step == 1)//Forward
            {
                if (this.FindPage(IDX_Field, ref IsSet_IDX_Field, ref findInfo))
                {
                    return true;
                }

                PageIndex += 1;
                PageCount = this.Pages.Count;
                IDX_Field = -1;

                for (int index = PageIndex; index < PageCount; index++)
                {
                    findInfo.page = this._Pages.GetPage(index);
                    if (this.FindPage(IDX_Field, ref IsSet_IDX_Field, ref findInfo))
                    {
                        return true;
                    }
                }
            }
            else //Backward
            {
                if (FindPage(IDX_Field, ref IsSet_IDX_Field, ref findInfo))
                {
                    return true;
                }

                PageIndex -= 1;
                PageCount = 0;
                IDX_Field = -1;

                for (int index = PageIndex; index >= 0; index--)
                {
                    findInfo.page = this._Pages.GetPage(index);
                    if (this.FindPage(IDX_Field, ref IsSet_IDX_Field, ref findInfo))
                    {
                        return true;
                    }
                }
            }

            findInfo.page = null;
            findInfo.Row.PdRow = null;
            findInfo.Row.IDX = -1;
            findInfo.Field = null;

            return false;
        }

        /// <summary>
        /// Searches one page in section order: forward goes page header, body rows, page footer,
        /// and backward goes in reverse. A previous match decides the starting section, so a
        /// forward search after a footer match skips the header and body; the row index is kept
        /// only for body rows. Without a previous match, forward starts at the header and backward
        /// starts at the footer. The first hit sets the row, field and pixel bound in FM.
        /// </summary>
        private Boolean FindPage(int From_IDX_Field, ref bool IsSet_IDX_Field, ref FindInfo FM)
        {
            FindFieldInfo finfos = null;
            PageRow pagerow = null;
            SectionType type;
            int IDX_Row = -1;
            RectangleF RectF = new RectangleF();

            float left = this._mLeft * 96f;

            int Step = FM.Step;

            Page page = FM.page;


            if (FM.Row.PdRow != null)
            {
                type = FM.Row.PdRow.Type;
                if (type != SectionType.PageHeader && type != SectionType.ReportFooter) IDX_Row = FM.Row.IDX;
                else IDX_Row = -1;
            }
            else
            {
                if (Step == 1) type = SectionType.PageHeader;
                else type = SectionType.PageFooter;
            }


            if (Step == 1)
            {
                if (From_IDX_Field == -1) From_IDX_Field = 0;

                if (type == SectionType.PageHeader)
                {
                    if (page.PageHeaderRow != null)
                    {
                        pagerow = page.PageHeaderRow;
                        finfos = this.FindPdRow(0, left, pagerow, From_IDX_Field, FM, null, ref RectF);
                    }
                    From_IDX_Field = 0;
                }

                if (finfos == null && type != SectionType.PageFooter)
                {
                    if (IDX_Row == -1) IDX_Row = 0;
                    for (int index = IDX_Row; index < page.CountPageRow; index++)
                    {
                        pagerow = page.PageRows.Item(index);
                        finfos = this.FindPdRow(0, left, pagerow, From_IDX_Field, FM, null, ref RectF);
                        if (finfos != null)
                        {
                            IDX_Row = index;
                            break;
                        }
                        From_IDX_Field = 0;
                    }
                    From_IDX_Field = 0;
                }


                if (finfos == null && page.PageFooterRow != null)
                {
                    pagerow = page.PageFooterRow;
                    finfos = this.FindPdRow(0, left, pagerow, From_IDX_Field, FM, null, ref RectF);
                }
            }
            else
            {
                if (type == SectionType.PageFooter)
                {
                    if (page.PageFooterRow != null)
                    {
                        pagerow = page.PageFooterRow;
                        // Going backward with no field index set, the search starts at the row's
                        // last field, and each later row also starts at its own last field.
                        if (From_IDX_Field == -1 && !IsSet_IDX_Field) From_IDX_Field = page.PageFooterRow.PFields.Count - 1;
                        IsSet_IDX_Field = false;
                        finfos = this.FindPdRow(0, left, pagerow, From_IDX_Field, FM, null, ref RectF);
                    }
                    From_IDX_Field = -1;
                }

                if (finfos == null && type != SectionType.PageHeader)
                {
                    if (IDX_Row == -1) IDX_Row = page.CountPageRow - 1;

                    for (int index = IDX_Row; index >= 0; index--)
                    {
                        pagerow = page.PageRows.Item(index);
                        if (From_IDX_Field == -1 && !IsSet_IDX_Field) From_IDX_Field = pagerow.PFields.Count - 1;
                        IsSet_IDX_Field = false;
                        finfos = this.FindPdRow(0, left, pagerow, From_IDX_Field, FM, null, ref RectF);
                        if (finfos != null)
                        {
                            IDX_Row = index;
                            break;
                        }
                        From_IDX_Field = -1;
                    }
                    From_IDX_Field = -1;
                }

                if (finfos == null && page.PageHeaderRow != null)
                {
                    if (From_IDX_Field == -1 && !IsSet_IDX_Field) From_IDX_Field = page.PageHeaderRow.PFields.Count - 1;
                    IsSet_IDX_Field = false;
                    pagerow = page.PageHeaderRow;
                    finfos = this.FindPdRow(0, left, pagerow, From_IDX_Field, FM, null, ref RectF);
                }
            }


            if (finfos != null)
            {
                FM.Row.PdRow = pagerow;

                if (pagerow.Type != SectionType.PageHeader && pagerow.Type != SectionType.ReportFooter)
                    FM.Row.IDX = IDX_Row;
                else FM.Row.IDX = -1;

                FM.Field = finfos;
                FM.SetBound( RectF);
                return true;
            }
            FM.Row.PdRow = null;
            FM.Row.IDX = -1;
            FM.Field = null;
            FM.Bound = RectangleF.Empty;

            return false;
        }

        /// <summary>
        /// Walks the fields of one row from From_IDX_Field by Step and returns the first match.
        /// Labels and text boxes are compared by their shown text, with text boxes formatted
        /// through their output format; rich text is skipped, and other field types never match.
        /// Subreport fields are searched inside through FindSRField. RectF receives the match bound
        /// in pixels, offset by top and left. An index outside the field list returns null at once.
        /// </summary>
        private FindFieldInfo FindPdRow(float top, float left,
                                           PageRow PdRow, int From_IDX_Field,
                                            FindInfo findInfo, FindSRInfo parentSR, ref RectangleF RectF)
        {
            String strField;
            BoundData bdata;

            FindFieldInfo finfos;
            int count;

            Boolean flag = false;
            if (findInfo.Step == 1)
            {
                count = PdRow.PFields.Count;
                if (From_IDX_Field < count)
                    flag = true;
            }
            else
            {
                count = 0;
                if (From_IDX_Field >= count)
                    flag = true;
            }

            while (flag)
            {
                PageField pf = PdRow.PFields[From_IDX_Field];
                if (pf.Type == ControlType.SubReport)
                {
                    FindSRInfo FSr = new FindSRInfo(parentSR);
                    FSr.PF = pf;
                    FSr.IDX = From_IDX_Field;
                    FSr.Top = top + (PdRow.Top + pf.Y) * 96f;
                    FSr.Left = left + pf.X * 96f;

                    finfos = this.FindSRField(FSr, findInfo, ref RectF, false);
                    if (finfos != null) return finfos;
                }
                else if (pf.Type != ControlType.RichTextField)
                {
                    if (pf.Type == ControlType.Label)
                    {
                        LabelField lf = (LabelField)pf;
                        strField = Convert.ToString(lf.Value);
                    }
                    else if (pf.Type == ControlType.TextBox)
                    {

                        TextBoxField tbf = (TextBoxField)pf;
                        strField = TextBoxInfo.GetString(tbf.Value, tbf.Info.OutputFormat);
                    }
                    else
                    {
                        strField = "";
                    }

                    if (strField.Length > 0 && this.IsMatch(strField, findInfo))
                    {
                        bdata = pf.bounddata;
                        RectF = new RectangleF(left + bdata.X * 96f, top + (bdata.Y + PdRow.Top) * 96f,
                            bdata.Width * 96f, bdata.Height * 96f);
                        finfos = new FindFieldInfo();
                        finfos.IDX = From_IDX_Field;
                        finfos.PF = pf;
                        return finfos;
                    }
                }
                From_IDX_Field += findInfo.Step;
                if (findInfo.Step == 1)
                {
                    if (From_IDX_Field < count)
                        flag = true;
                    else
                        flag = false;
                }

                else
                {
                    if (From_IDX_Field >= count)
                        flag = true;
                    else
                        flag = false;
                }
            }
            RectF = Rectangle.Empty;

            return null;
        }

        /// <summary>
        /// With IsMatchWhole, the whole text must equal the search text, ignoring case unless
        /// IsMatchCase is set. Otherwise the search text is escaped so that characters such as '.'
        /// or '*' match literally, and any occurrence counts. Example: "Total" matches "Grand
        /// total" when case is not matched.
        /// </summary>
        private Boolean IsMatch(string strInput, FindInfo findInfo)
        {
            if (findInfo.IsMatchWhole)
            {
                if (String.Compare(strInput, findInfo.Text, !findInfo.IsMatchCase) == 0)
                    return true;
                return false;
            }
            RegexOptions options;
            if (findInfo.IsMatchCase)
                options = RegexOptions.None;
            else
                options = RegexOptions.IgnoreCase;
            return Regex.IsMatch(strInput, Regex.Escape(findInfo.Text), options);
        }

        /// <summary>
        /// Searches the rows of one subreport field. When resuming (IsSet_IDX_Row) it starts from
        /// the stored row and field; otherwise it starts from the first or last row. The deepest
        /// subreport that matches returns its own FindSRInfo, with its row, field and bound set.
        /// Enclosing levels, seeing _IsSetFmSR, only record their own row and field and pass that
        /// result up, so the caller's Field ends up as the innermost FindSRInfo, whose Parent chain
        /// leads back out.
        /// </summary>
        private FindFieldInfo FindSRField(FindSRInfo FSr, FindInfo findInfo, ref RectangleF RectF, Boolean IsSet_IDX_Row)
        {
            FindFieldInfo finfos = null;

            int rowCount = -1;
            int row = -1;
            int from = -1;
            Boolean flag = false;

            PageSRField sr = (PageSRField)FSr.PF;
            PageRow pgRow = null;
            int Step = findInfo.Step;

            if (IsSet_IDX_Row)
            {
                row = FSr.Row.IDX;
            }
            else
            {
                if (findInfo.Step == 1)
                {
                    row = 0;
                }
                else
                {
                    row = sr.pageRows.Count - 1;
                }
            }


            if (findInfo.Step == 1)
            {
                rowCount = sr.pageRows.Count;

                if (row < rowCount)
                {
                    flag = true;
                    pgRow = sr.pageRows.Item(row);
                    if (FSr.Field != null)
                        from = FSr.Field.IDX + 1;
                    else
                        from = 0;
                }
            }
            else
            {
                rowCount = 0;
                if (row >= rowCount)
                {
                    flag = true;
                    pgRow = sr.pageRows.Item(row);
                    if (FSr.Field != null)
                        from = FSr.Field.IDX - 1;
                    else
                        from = pgRow.PFields.Count - 1;
                }
            }

            while (flag)
            {
                finfos = this.FindPdRow(FSr.Top, FSr.Left, pgRow, from, findInfo, FSr, ref RectF);

                if (finfos != null) break;

                row += findInfo.Step;
                if (findInfo.Step == 1)
                {
                    if (row < rowCount)
                    {
                        flag = true;
                        pgRow = sr.pageRows.Item(row);
                        from = 0;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                else
                {
                    if (row >= rowCount)
                    {
                        flag = true;
                        pgRow = sr.pageRows.Item(row);
                        from = pgRow.PFields.Count - 1;
                    }
                    else
                    {
                        flag = false;
                    }
                }
            }

            if (finfos != null)
            {
                if (!_IsSetFmSR)
                {
                    _IsSetFmSR = true;
                    FSr.Row.PdRow = pgRow;
                    FSr.Row.IDX = row;
                    FSr.Field = finfos;
                    BoundData bdata = finfos.PF.bounddata;
                    RectF = new RectangleF(FSr.Left + bdata.X * 96f, FSr.Top + (bdata.Y + pgRow.Top) * 96f, bdata.Width * 96f, bdata.Height * 96f);
                    return FSr;
                }
                else
                {
                    FSr.Row.PdRow = pgRow;
                    FSr.Row.IDX = row;
                    FSr.Field = finfos;
                    return finfos;
                }
            }
            return finfos;

        }
        /// <summary>
        /// Called at the end of Generate. It releases the layout Graphics and drops GroupFields,
        /// while the pages stay available; PrintPage receives its Graphics as an argument.
        /// </summary>
        private void Dispose()
        {
            this.GroupFields = null;
            if (this.g != null)
            {
                this.g.Dispose();
                this.g = null;
            }
        }
    }
}
