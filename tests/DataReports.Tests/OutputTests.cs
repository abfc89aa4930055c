/*
 * Output jobs on a generated Document: printing through the installed (CUPS PDF) printer, Find,
 * the bookmark tree, thumbnails, XAML export, watermarks and the page object model. Every test
 * uses a report of three groups (A, B, C), one per page, three rows each.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using DataReports;
using Xunit;

/// <summary>
/// Builds a three-group report with MakeReport, generates it into a Document, and checks that
/// Document's output paths: PDF printing, Find, bookmarks, thumbnails, XAML, watermark drawing and
/// the OnPrint page model. Each test makes its own report, so the tests share only the static
/// Fruits names. Pixel checks print a page into a bitmap through Render at 96 per inch, then
/// classify colors with CountPixels or IsRed. PrintToPdf also needs pdftotext to be on the path.
/// </summary>
public class OutputTests
{
    /// <summary>
    /// Indexed by row number minus one, so every group lists Apple, Pear, Plum in that order; the
    /// Find and PDF checks expect Pear on every page and Plum last.
    /// </summary>
    static readonly string[] Fruits = { "Apple", "Pear", "Plum" };

    // Group header shows the group key; detail shows Code (A-1 ...) and Fruit; the group header
    // starts a new page for every group after the first.
    static obtaDexReport MakeReport(out obtaDexTextBox groupBox)
    {
        DataTable t = new DataTable("Rows");
        t.Columns.Add("Grp", typeof(string));
        t.Columns.Add("Code", typeof(string));
        t.Columns.Add("Fruit", typeof(string));
        // Nine rows, A-1 to C-3, with the group key first so the group header can break on it.
        foreach (string g in new[] { "A", "B", "C" })
            for (int i = 1; i <= 3; i++)
                t.Rows.Add(g, g + "-" + i, Fruits[i - 1]);

        obtaDexReport report = new obtaDexReport();
        GroupHeader gh = new GroupHeader("GroupHeader1");
        gh.GroupFields = new[] { "Grp" };
        gh.NewPage = NewPage.Before;
        gh.Height = 30;
        groupBox = new obtaDexTextBox("txtGrp");
        groupBox.DataField = "Grp";
        groupBox.Width = 200;
        gh.Controls.Add(groupBox);

        Detail detail = new Detail("Detail");
        detail.Height = 24;
        obtaDexTextBox code = new obtaDexTextBox("txtCode");
        code.DataField = "Code";
        code.Width = 150;
        detail.Controls.Add(code);
        obtaDexTextBox fruit = new obtaDexTextBox("txtFruit");
        fruit.DataField = "Fruit";
        // Fruit starts right of Code's 150-pixel box; the Find test's check that a Pear match lies
        // at X 190 or more relies on this gap.
        fruit.Left = 200;
        fruit.Width = 150;
        detail.Controls.Add(fruit);

        report.Sections.Add(new PageHeader("PageHeader"));
        report.Sections.Add(gh);
        report.Sections.Add(detail);
        report.Sections.Add(new GroupFooter("GroupFooter1"));
        report.Sections.Add(new PageFooter("PageFooter"));
        report.DataSource = t;
        return report;
    }

    static Document Generate()
    {
        obtaDexTextBox groupBox;
        obtaDexReport report = MakeReport(out groupBox);
        report.Generate();
        return report.Document;
    }

    // Display units (96 per inch here), as a viewer draws; Mono's text layout ignores other
    // page units.
    static Bitmap Render(Document doc, int pageIndex)
    {
        return ReportTests.Print(doc, pageIndex, 96, 96, GraphicsUnit.Display);
    }

    /// <summary>
    /// The area must lie inside the bitmap, since GetPixel throws for coordinates outside it.
    /// </summary>
    static int CountPixels(Bitmap bmp, Rectangle area, Func<Color, bool> test)
    {
        int n = 0;
        for (int y = area.Top; y < area.Bottom; y++)
            for (int x = area.Left; x < area.Right; x++)
                if (test(bmp.GetPixel(x, y))) n++;
        return n;
    }

    /// <summary>
    /// Loose thresholds let antialiased red edges count, while LightGray (211 in every channel)
    /// never passes.
    /// </summary>
    static bool IsRed(Color c) { return c.R > 150 && c.G < 120 && c.B < 120; }

    // Prints through the default printer (the CUPS PDF printer set up by .ci/run) and returns the
    // text of each page of the PDF it wrote to ~/PDF.
    static string[] PrintToPdf(Document doc, Action<PrinterSettings> setRange)
    {
        string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        Directory.CreateDirectory(dir);
        // Files already in the folder are remembered so that only the PDF this print writes is
        // read.
        var before = Directory.GetFiles(dir, "*.pdf");
        // setRange changes the document's own settings, so a range stays on doc until the next
        // call sets another.
        setRange(doc.PrinterSettings);
        doc.Print();
        // Polls up to 100 times, 300 ms apart, about 30 seconds in all, before giving up.
        for (int i = 0; i < 100; i++)
        {
            Thread.Sleep(300);
            string pdf = Directory.GetFiles(dir, "*.pdf").Except(before).FirstOrDefault();
            if (pdf == null) continue;
            // size starts at -1, so the first check always fails; the loop ends only when two
            // readings half a second apart agree, so pdftotext does not read a file still being
            // written.
            for (long size = -1; size != new FileInfo(pdf).Length; Thread.Sleep(500))
                size = new FileInfo(pdf).Length;
            var p = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            // pdftotext ends every page with a form feed.
            return text.Split('\f').Take(text.Count(c => c == '\f')).ToArray();
        }
        throw new Exception("no PDF appeared in " + dir);
    }

    [Fact]
    public void PrintWritesEveryPageOrOnlyThePrintRange()
    {
        Document doc = Generate();
        Assert.Equal(3, doc.Pages.MaxPages);

        // Pages come back in print order: index 0 holds group A, 1 group B, 2 group C.
        string[] pages = PrintToPdf(doc, ps => ps.PrintRange = PrintRange.AllPages);
        Assert.Equal(3, pages.Length);
        Assert.Contains("A-1", pages[0]);
        Assert.Contains("B-3", pages[1]);
        Assert.Contains("Plum", pages[2]);

        // FromPage and ToPage are 1-based, so 2 to 2 prints only group B's page.
        pages = PrintToPdf(doc, ps => { ps.PrintRange = PrintRange.SomePages; ps.FromPage = 2; ps.ToPage = 2; });
        Assert.Single(pages);
        Assert.Contains("B-2", pages[0]);
        Assert.DoesNotContain("A-", pages[0]);
    }

    [Fact]
    public void FindGoesToTheNextOccurrenceForwardAndBack()
    {
        Document doc = Generate();
        // pageno is 1-based and passed by ref: a successful Find moves it to the page holding the
        // match, so it is reset before the second search.
        int pageno = 1;
        Assert.True(doc.Find("B-2", ref pageno));
        Assert.Equal(2, pageno);
        pageno = 1;
        Assert.True(doc.Find("A-1", ref pageno));
        Assert.Equal(1, pageno);

        // FindInfo carries the search position: each successful Find leaves page and Bound at the
        // match, and the next call continues from there.
        FindInfo fi = new FindInfo();
        fi.Text = "pear";
        // GetPage takes a 0-based index while PageIndex reads 1-based, so starting at index 1
        // finds group B's Pear on page 2, then group C's on page 3.
        fi.page = doc.Pages.GetPage(1);
        Assert.True(doc.Find(fi));
        Assert.Equal(2, fi.page.PageIndex);
        RectangleF first = fi.Bound;
        Assert.True(first.Width > 0 && first.X >= 190);
        Assert.True(doc.Find(fi));
        Assert.Equal(3, fi.page.PageIndex);

        // A Step of -1 searches backward from the current match and lands on the same bound on
        // page 2.
        fi.Step = -1;
        Assert.True(doc.Find(fi));
        Assert.Equal(2, fi.page.PageIndex);
        Assert.Equal(first, fi.Bound);

        fi = new FindInfo();
        fi.Text = "pear";
        // With match case on, "pear" never equals "Pear", so the search from the first page finds
        // nothing.
        fi.IsMatchCase = true;
        fi.page = doc.Pages.GetPage(0);
        Assert.False(doc.Find(fi));
    }

    [Fact]
    public void BookmarkTreeHasOneNodePerGroup()
    {
        obtaDexTextBox groupBox;
        obtaDexReport report = MakeReport(out groupBox);
        report.BookmarkTitle = "Groups";
        // One node is made for each printed instance of the group text box, titled by its text.
        report.BookmarkTemplates.Add(new Bookmark(groupBox, "Group"));
        report.Generate();
        Document doc = report.Document;
        // The tree is built from the generated pages here, before BookmarkNode is read.
        doc.SetBookmark();

        BookmarkNode root = doc.BookmarkNode;
        Assert.Equal("Groups", root.Text);
        Assert.Equal(new[] { "A", "B", "C" }, root.Nodes.Select(n => n.Text));
        Assert.Equal(new[] { 1, 2, 3 }, root.Nodes.Select(n => n.PageIndex));
        Assert.All(root.Nodes, n => Assert.True(n.Bound.Width > 0));
    }

    [Fact]
    public void ThumbnailsShowThePages()
    {
        Document doc = Generate();
        ThumbnailGenerator gen = new ThumbnailGenerator();
        // Only the height is set; the width the generator derives is checked against the image.
        gen.ImageHeight = 300;
        gen.Document = doc;
        using (Image img = gen.GetThumbnail(2))
        {
            Assert.Equal(gen.ImageWidth, img.Width);
            img.Save(Path.Combine(Path.GetTempPath(), "thumb-2.png"));
            Assert.True(CountPixels((Bitmap)img, new Rectangle(0, 0, img.Width, img.Height), c => c.GetBrightness() < 0.8f) > 20);
        }
        // There are only three pages, so index 4 gives no thumbnail.
        Assert.Null(gen.GetThumbnail(4));

        PageThumbnail strip = new PageThumbnail();
        int changed = 0;
        strip.SelectionChanged += (s, e) => changed++;
        strip.SetDocument(doc);
        Rectangle client = new Rectangle(0, 0, strip.Width, strip.Height);
        // Lays the items out in the strip's client area before hit testing reads their PageBound.
        strip.SetPageRange(client);
        // Item 3 goes with SelectedPageNo 3 below.
        PageThumbnailItem item = strip.PageThumbnailList[3];
        Point inThird = Point.Round(new PointF(item.PageBound.X + 5, item.PageBound.Y + 5));
        // A point 5 pixels inside the item's corner, with selection on, selects it and raises
        // SelectionChanged exactly once.
        Assert.Same(item, strip.GetPageThumbnail(inThird, client, true));
        Assert.Equal(3, strip.SelectedPageNo);
        Assert.Equal(1, changed);
    }

    [Fact]
    public void XamlOfAPageParsesAndHoldsItsText()
    {
        obtaDexTextBox groupBox;
        obtaDexReport report = MakeReport(out groupBox);
        // A watermark at a standard angle is written through a WMContext as a text box.
        report.WaterMark.Text = "DRAFT";
        report.WaterMark.TextAngle = 0;
        report.Generate();
        Document doc = report.Document;
        // GetPage's page number is 1-based here, so page 1 is group A; parsing the result also
        // proves it is well-formed XML.
        string xaml = XamlHelperBase.GetPage(doc, 1, null, true, false);
        XElement canvas = XElement.Parse(xaml);
        // Text may sit in attributes or in element content, so both are joined before searching.
        string text = string.Join("|", canvas.DescendantsAndSelf().SelectMany(e => e.Attributes()).Select(a => a.Value)) + canvas.Value;
        Assert.Contains("A-1", text);
        Assert.Contains("Plum", text);
        Assert.Contains("DRAFT", text);
        Assert.DoesNotContain("B-1", text);

        string withInfo = XamlHelperBase.GetPage(doc, 2, null, true, true);
        // With page info on, the output starts with a marker holding the page number and the page
        // count.
        Assert.StartsWith("%PISTART%2|3%PIEND%", withInfo);
        // Page 4 lies past the last page and gives an empty string.
        Assert.Equal(string.Empty, XamlHelperBase.GetPage(doc, 4, null, true, false));
    }

    /// <summary>
    /// A picture loaded from its file in Clip mode keeps its own 40 x 20 size in its larger box;
    /// an image callback that fails gives the error marker, not an empty page.
    /// </summary>
    [Fact]
    public void XamlOfAPictureFileAndOfAFailingImageCallback()
    {
        obtaDexTextBox groupBox;
        obtaDexReport report = MakeReport(out groupBox);
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
        using (Bitmap b = new Bitmap(40, 20)) b.Save(path);
        obtaDexPicture pic = new obtaDexPicture("pic");
        pic.ImageFile = path;
        pic.SizeMode = SizeMode.Clip;
        pic.Left = 400;
        pic.Width = 96;
        pic.Height = 30;
        report.Sections.Cast<Section>().First(s => s is GroupHeader).Controls.Add(pic);
        report.Generate();
        // The callback maps each image to the Source string written into the XAML.
        XElement canvas = XElement.Parse(XamlHelperBase.GetPage(report.Document, 1, img => "pic.png", true, false));
        XElement image = canvas.Descendants().Single(e => e.Name.LocalName == "Image");
        Assert.Equal("pic.png 40 20", image.Attribute("Source").Value + " " + image.Attribute("Width").Value + " " + image.Attribute("Height").Value);
        // An exception thrown by the callback makes GetPage return tagError in place of any XAML.
        Assert.Equal(XamlHelperBase.tagError, XamlHelperBase.GetPage(report.Document, 1, img => { throw new IOException("disk full"); }, true, false));
        File.Delete(path);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WatermarkIsDrawnUnderOrOverTheContent(bool overlay)
    {
        obtaDexTextBox groupBox;
        obtaDexReport report = MakeReport(out groupBox);
        // Gray sections tall enough to cover the page centre, where the watermark crosses.
        foreach (Section s in report.Sections)
            s.BackColor = Color.LightGray;
        // A 150-pixel detail makes the gray bands reach the page centre, where the watermark
        // crosses.
        report.Sections.Cast<Section>().First(s => s is Detail).Height = 150;
        report.WaterMark.Text = "CONFIDENTIAL DRAFT";
        report.WaterMark.TextAngle = 45;
        report.WaterMark.Font = new Font("DejaVu Sans", 60, FontStyle.Bold);
        report.WaterMark.IsOverlay = overlay;
        report.Generate();
        using (Bitmap bmp = Render(report.Document, 0))
        {
            bmp.Save(Path.Combine(Path.GetTempPath(), "watermark-" + (overlay ? "over" : "under") + ".png"));
            // One pixel inside the print area's left edge, converted at the 96 per inch render
            // scale, lies on a section's background whenever a section covers that row.
            int left = (int)(report.Document.PrintBound.X * 96) + 1;
            int redOnSections = 0, redElsewhere = 0;
            for (int y = 0; y < bmp.Height; y++)
            {
                // Rows are classed by that one column: a row counts as section area only when its
                // left pixel is exactly LightGray.
                bool section = bmp.GetPixel(left, y).ToArgb() == Color.LightGray.ToArgb();
                for (int x = 0; x < bmp.Width; x++)
                    if (IsRed(bmp.GetPixel(x, y)))
                        if (section) redOnSections++; else redElsewhere++;
            }
            Assert.True(redElsewhere > 1000);
            // Drawn under the content, the gray sections hide the red watermark completely; drawn
            // over it, red shows on them as well.
            Assert.True(overlay ? redOnSections > 1000 : redOnSections == 0);
        }
    }

    [Fact]
    public void OnPrintHandlerReadsAndChangesThePageObjectModel()
    {
        obtaDexTextBox groupBox;
        obtaDexReport report = MakeReport(out groupBox);
        Section detail = report.Sections.Cast<Section>().First(s => s is Detail);
        int seen = 0;
        detail.OnPrint += (sender, e) =>
        {
            // The sender is the context of this printed section; changes made to it go into the
            // page.
            SectionContext sc = (SectionContext)sender;
            ControlContext cc = new ControlContext();
            Assert.True(sc.GetControlContext(ref cc, "txtCode", false));
            seen++;
            // B-2's text is replaced and B-3's detail is hidden, so the page model below must show
            // both edits.
            if (cc.Text == "B-2") cc.Text = "CHANGED";
            if (cc.Text == "B-3") sc.Visible = false;
        };
        report.Generate();
        Document doc = report.Document;
        // seen reaches 3, not 9, after rendering page index 1: the handler ran once for each of
        // group B's three rows.
        Render(doc, 1).Dispose();
        Assert.Equal(3, seen);

        Page page = doc.Pages.GetPage(1);
        SectionContext sec = new SectionContext();
        ControlContext ctl = new ControlContext();
        // Only visible Detail sections are kept; B-3's detail is hidden, leaving B-1 and the
        // changed B-2.
        string[] codes = Enumerable.Range(0, page.SectionCount)
            .Where(i => page.SectionContext(ref sec, i) && sec.SectionType == SectionType.Detail && sec.Visible)
            .Select(i => sec.GetControlContext(ref ctl, "txtCode", false) ? ctl.Text : null).ToArray();
        Assert.Equal(new[] { "B-1", "CHANGED" }, codes);
    }
}
