/*
 * Builds each report in code from sections and bound text boxes, gives it a DataTable, calls
 * Generate, then reads the resulting Document page by page through SectionContext and
 * ControlContext. Box and Sum build the bound text boxes, and Amounts builds rows whose category
 * changes every 15 rows. Texts and Cells flatten a page into tagged strings, so one assertion
 * checks both order and content. The tests cover groups, running summaries, multi-column details,
 * sub-reports, roll paper, cross-section boxes and generating again after a reload.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataReports;
using Xunit;

public class SectionTests
{
    static obtaDexTextBox Box(string name, string field, float left)
    {
        obtaDexTextBox b = new obtaDexTextBox(name);
        b.DataField = field;
        b.Left = left;
        return b;
    }

    /// <summary>
    /// Always binds to the Amt column at Left 150; callers may still replace SummaryFunc
    /// afterwards, as the page-footer count test does.
    /// </summary>
    static obtaDexTextBox Sum(string name, SummaryRunning running)
    {
        obtaDexTextBox b = Box(name, "Amt", 150);
        b.SummaryFunc = AggregateType.Sum;
        b.SummaryRunning = running;
        return b;
    }

    /// <summary>
    /// "Section:text" of every control on a page, header and footer included.
    /// </summary>
    static List<string> Texts(Document doc, int p)
    {
        List<string> texts = new List<string>();
        SectionContext sc = new SectionContext();
        ControlContext cc = new ControlContext();
        Page page = doc.Pages.GetPage(p);
        // The page header is read first, then the body sections by index, then the page footer, so
        // the list follows the page from top to bottom. Each loop ends as soon as a context call
        // returns false. Header and footer entries use fixed PH and PF tags; body entries use the
        // section's SectionType.
        if (page.PageHeaderContext(ref sc))
            for (int c = 0; sc.GetControlContext(ref cc, c, false); c++) texts.Add("PH:" + cc.Text);
        for (int s = 0; page.SectionContext(ref sc, s); s++)
            for (int c = 0; sc.GetControlContext(ref cc, c, false); c++) texts.Add(sc.SectionType + ":" + cc.Text);
        if (page.PageFooterContext(ref sc))
            for (int c = 0; sc.GetControlContext(ref cc, c, false); c++) texts.Add("PF:" + cc.Text);
        return texts;
    }

    /// <summary>
    /// f applied to every control of every body section on page 1, with the section's index.
    /// </summary>
    static List<string> Cells(obtaDexReport r, System.Func<int, ControlContext, string> f)
    {
        Page page = r.Document.Pages.GetPage(0);
        SectionContext sc = new SectionContext();
        ControlContext cc = new ControlContext();
        List<string> cells = new List<string>();
        for (int s = 0; page.SectionContext(ref sc, s); s++)
            for (int c = 0; sc.GetControlContext(ref cc, c, false); c++)
                cells.Add(f(s, cc));
        return cells;
    }

    /// <summary>
    /// Cat is "C" + i/15 and Amt is i + 1. With 90 rows, rows 0 to 14 are C0 with amounts 1 to 15,
    /// and so on up to C5 with 76 to 90.
    /// </summary>
    static DataTable Amounts(int rows)
    {
        DataTable t = new DataTable("T");
        t.Columns.Add("Cat", typeof(string));
        t.Columns.Add("Amt", typeof(int));
        for (int i = 0; i < rows; i++) t.Rows.Add("C" + (i / 15), i + 1);
        return t;
    }

    [Fact]
    public void GroupsSummariesAndPageFootersFollowTheData()
    {
        obtaDexReport r = new obtaDexReport();
        PageHeader ph = new PageHeader("PH");
        obtaDexTextBox pageNo = new obtaDexTextBox("pageNo");
        ph.Controls.Add(pageNo);
        GroupHeader gh = new GroupHeader("GH");
        gh.GroupFields = new[] { "Cat" };
        gh.Controls.Add(Box("ghCat", "Cat", 0));
        Detail d = new Detail("Detail");
        d.Controls.Add(new obtaDexLabel("dLabel"));
        d.Controls.Add(Box("dAmt", "Amt", 150));
        GroupFooter gf = new GroupFooter("GF");
        gf.Controls.Add(Sum("gfSum", SummaryRunning.Group));
        PageFooter pf = new PageFooter("PF");
        // Running None: each page footer is expected to sum only the rows on its own page, which
        // the loop below relies on.
        pf.Controls.Add(Sum("pfSum", SummaryRunning.None));
        ReportFooter rf = new ReportFooter("RF");
        rf.Controls.Add(Sum("rfSum", SummaryRunning.All));
        foreach (Section s in new Section[] { ph, gh, d, gf, pf, rf }) r.Sections.Add(s);
        // Runs once per page before it is laid out, so each page header shows its own number.
        r.PageInitialize += (s, e) => pageNo.Value = "Page " + e.PageNumber;
        r.DataSource = Amounts(90);
        r.Generate();

        Document doc = r.Document;
        Assert.True(doc.Pages.MaxPages > 2);
        List<string> all = new List<string>();
        int pageSums = 0;
        for (int p = 0; p < doc.Pages.MaxPages; p++)
        {
            List<string> texts = Texts(doc, p);
            Assert.Equal("PH:Page " + (p + 1), texts[0]);
            // The last entry is the page footer, such as "PF:120". Substring(3) drops "PF:", and
            // the page sums must add up to 1 + ... + 90 = 4095.
            pageSums += int.Parse(texts.Last().Substring(3));
            all.AddRange(texts);
        }
        Assert.Equal(Enumerable.Range(1, 90).Sum(), pageSums);
        Assert.Equal(new[] { "C0", "C1", "C2", "C3", "C4", "C5" }, all.Where(x => x.StartsWith("GroupHeader:")).Select(x => x.Substring(12)));
        // Group g covers amounts 15g+1 to 15g+15. For g = 0 that is 1 to 15, which sums to 120.
        Assert.Equal(Enumerable.Range(0, 6).Select(g => "GroupFooter:" + Enumerable.Range(15 * g + 1, 15).Sum()), all.Where(x => x.StartsWith("GroupFooter:")));
        // Single also checks that the report footer appears exactly once.
        Assert.Equal("ReportFooter:" + Enumerable.Range(1, 90).Sum(), all.Single(x => x.StartsWith("ReportFooter:")));
    }

    [Fact]
    public void RunningPageFooterCountOfADoubleColumnCarriesOver()
    {
        DataTable t = new DataTable("T");
        t.Columns.Add("Amt", typeof(double));
        for (int i = 0; i < 90; i++) t.Rows.Add(i + 0.5);
        obtaDexReport r = new obtaDexReport();
        Detail d = new Detail("Detail");
        d.Controls.Add(Box("dAmt", "Amt", 0));
        PageFooter pf = new PageFooter("PF");
        // Built as a Sum, then switched to Count. Running All makes the count carry over from page
        // to page: 32 rows end page 1, 31 more make 63, and the last page reaches 90.
        obtaDexTextBox count = Sum("pfCount", SummaryRunning.All);
        count.SummaryFunc = AggregateType.Count;
        pf.Controls.Add(count);
        foreach (Section s in new Section[] { new PageHeader("PH"), d, pf }) r.Sections.Add(s);
        r.DataSource = t;
        r.Generate();

        Assert.Equal(new[] { "PF:32", "PF:63", "PF:90" }, Enumerable.Range(0, r.Document.Pages.MaxPages).Select(p => Texts(r.Document, p).Last()));
    }

    /// <summary>
    /// Each case adds 1 to a large value. The uint case reaches 4294967295, the uint maximum; the
    /// others go from 100000000000001 to 100000000000002. The footer must print the full integer.
    /// </summary>
    [Theory]
    [InlineData(typeof(uint), "4294967294", "4294967295")]
    [InlineData(typeof(ulong), "100000000000001", "100000000000002")]
    [InlineData(typeof(long), "100000000000001", "100000000000002")]
    public void ReportFooterSumOfAWideIntegerColumnKeepsEveryDigit(System.Type type, string big, string sum)
    {
        DataTable t = new DataTable("T");
        t.Columns.Add("Amt", type);
        t.Rows.Add(System.Convert.ChangeType(big, type));
        t.Rows.Add(System.Convert.ChangeType("1", type));
        obtaDexReport r = new obtaDexReport();
        Detail d = new Detail("Detail");
        d.Controls.Add(Box("dAmt", "Amt", 0));
        ReportFooter rf = new ReportFooter("RF");
        rf.Controls.Add(Sum("rfSum", SummaryRunning.All));
        r.Sections.Add(d);
        r.Sections.Add(rf);
        r.DataSource = t;
        r.Generate();

        // The two detail rows come first, then the report footer's sum.
        Assert.Equal(new[] { big, "1", sum }, ReportTests.PageTexts(r.Document));
    }

    [Fact]
    public void MultiColumnDetailPlacesRecordsAcross()
    {
        obtaDexReport r = new obtaDexReport();
        Detail d = new Detail("Detail");
        d.MultiColumn.ColumnCount = 3;
        d.Controls.Add(Box("n", "Amt", 0));
        r.Sections.Add(d);
        r.DataSource = Amounts(6);
        r.Generate();

        // Three columns take records across. s is the body section on the page and X is the left
        // in inches, so records 1 to 3 share section 0 at 0, 1.04 and 2.08, and record 4 starts
        // section 1 at 0.
        Assert.Equal(new[] { "0/0.00=1", "0/1.04=2", "0/2.08=3", "1/0.00=4", "1/1.04=5", "1/2.08=6" },
            Cells(r, (s, cc) => s + "/" + cc.X.ToString("0.00") + "=" + cc.Text));
    }

    [Fact]
    public void MultiColumnDetailKeepsTheLastRecordOfAnOddGroup()
    {
        obtaDexReport r = new obtaDexReport();
        GroupHeader gh = new GroupHeader("GH");
        gh.GroupFields = new[] { "Cat" };
        Detail d = new Detail("Detail");
        d.MultiColumn.ColumnCount = 2;
        d.Controls.Add(Box("n", "Amt", 0));
        r.Sections.Add(gh);
        r.Sections.Add(d);
        // Category C0 has 15 rows, an odd count, so its last record fills only one of the two
        // columns before C1 begins. Every record 1 to 20 must still appear, in order.
        r.DataSource = Amounts(20);
        r.Generate();

        List<string> all = new List<string>();
        for (int p = 0; p < r.Document.Pages.MaxPages; p++) all.AddRange(Texts(r.Document, p));
        Assert.Equal(Enumerable.Range(1, 20).Select(i => "Detail:" + i), all.Where(x => x.StartsWith("Detail:")));
    }

    [Fact]
    public void MultiColumnDetailDrawsEachLineInItsOwnColumn()
    {
        obtaDexReport r = new obtaDexReport();
        Detail d = new Detail("Detail");
        d.MultiColumn.ColumnCount = 3;
        obtaDexLine line = new obtaDexLine("ln");
        line.X1 = 0; line.X2 = 48;
        d.Controls.Add(line);
        r.Sections.Add(d);
        r.DataSource = Amounts(3);
        r.Generate();

        // One record per column. Each line's X1 is expected in inches at 0, 0.50 and 1.00, a shift
        // for each column.
        Assert.Equal(new[] { "0.00", "0.50", "1.00" }, Cells(r, (s, cc) => cc.X1.ToString("0.00")));
    }

    [Fact]
    public void RunningCountIgnoresDBNullValues()
    {
        DataTable t = Amounts(10);
        // Amounts 5 and 10 become null. All ten rows are in C0, so there is one group; the count
        // skips the nulls and holds at 4 on the fifth row and at 8 on the tenth.
        t.Rows[4]["Amt"] = System.DBNull.Value;
        t.Rows[9]["Amt"] = System.DBNull.Value;
        obtaDexReport r = new obtaDexReport();
        Detail d = new Detail("Detail");
        obtaDexTextBox count = Box("cnt", "Amt", 0);
        count.SummaryFunc = AggregateType.Count;
        count.SummaryRunning = SummaryRunning.Group;
        count.IgnoreNullValue = true;
        d.Controls.Add(count);
        r.Sections.Add(d);
        r.DataSource = t;
        r.Generate();

        Assert.Equal(new[] { "1", "2", "3", "4", "4", "5", "6", "7", "8", "8" }, ReportTests.PageTexts(r.Document));
    }

    [Fact]
    public void SubReportDrawsItsRowsInsideTheParentRow()
    {
        DataTable child = new DataTable("C");
        child.Columns.Add("X");
        foreach (string x in new[] { "x1", "x2", "x3" }) child.Rows.Add(x);
        obtaDexReport sub = new obtaDexReport();
        Detail sd = new Detail("SubDetail");
        sd.Controls.Add(Box("sx", "X", 0));
        sub.Sections.Add(sd);
        // The sub-report has its own three-row source, while the parent has a single row.
        sub.DataSource = child;

        obtaDexReport r = new obtaDexReport();
        Detail d = new Detail("Detail");
        obtaDexSubReport control = new obtaDexSubReport("sub");
        control.Report = sub;
        control.Height = 20;
        d.Controls.Add(control);
        r.Sections.Add(d);
        r.DataSource = Amounts(1);
        r.Generate();

        SectionContext sc = new SectionContext();
        ControlContext cc = new ControlContext();
        Assert.True(r.Document.Pages.GetPage(0).SectionContext(ref sc, 0));
        Assert.True(sc.GetControlContext(ref cc, 0, false));
        List<string> rows = new List<string>();
        // Each child row is a section inside the sub-report's control. ChildSectionContext fills
        // the given context, so a new one is made for each row.
        for (int k = 0; k < cc.ChildSectionCount; k++)
        {
            SectionContext childRow = new SectionContext();
            ControlContext childBox = new ControlContext();
            cc.ChildSectionContext(childRow, k);
            childRow.GetControlContext(ref childBox, 0, false);
            rows.Add(childBox.Text);
        }
        Assert.Equal(new[] { "x1", "x2", "x3" }, rows);
        // 20/96f*2 is about 0.42. The control must grow past twice its design height to hold three
        // rows.
        Assert.True(cc.Height > 20 / 96f * 2);
    }

    [Fact]
    public void RollPaperMakesOnePageAsTallAsItsContent()
    {
        obtaDexReport r = new obtaDexReport();
        Detail d = new Detail("Detail");
        d.Controls.Add(Box("n", "Amt", 0));
        r.Sections.Add(d);
        r.UseRollPaper = true;
        r.DataSource = Amounts(60);
        r.Generate();

        // Sixty records still make one page.
        Assert.Equal(1, r.Document.Pages.MaxPages);
        SectionContext last = new SectionContext();
        Assert.True(r.Document.Pages.GetPage(0).SectionContext(ref last, 59));
        // Section 59 is the last record. The page height must equal its bottom plus 1, to two
        // decimals.
        Assert.Equal(last.Top + last.Height + 1, r.Document.PageHeight, 2);
    }

    [Fact]
    public void CrossSectionBoxBelowAPageCutMovesToTheNextPage()
    {
        obtaDexReport r = new obtaDexReport();
        Detail d = new Detail("Detail");
        // The section is 1200 tall and the box runs from y 1000 to 1100 inside it, so the box
        // starts below where the first page ends.
        d.Height = 1200;
        CrossSectionBox box = new CrossSectionBox("box");
        box.StartSection = box.EndSection = d;
        box.StartPointX = 96;
        box.StartPointY = 1000;
        box.EndPointX = 480;
        box.EndPointY = 1100;
        r.CrossSectionControls.Add(box);
        r.Sections.Add(d);
        r.DataSource = Amounts(1);
        r.Generate();

        List<string> boxes = new List<string>();
        SectionContext sc = new SectionContext();
        ControlContext cc = new ControlContext();
        for (int p = 0; p < r.Document.Pages.MaxPages; p++)
            for (int s = 0; r.Document.Pages.GetPage(p).SectionContext(ref sc, s); s++)
                if (sc.GetCrossSectionControlContext(ref cc, 0))
                    boxes.Add(p + ":" + cc.Y.ToString("0.00") + "+" + cc.Height.ToString("0.00"));
        // The box appears only on page index 1, at Y 0.73 with height 1.04, which is 100/96
        // rounded: its design height of 100 divided by 96.
        Assert.Equal(new[] { "1:0.73+1.04" }, boxes);
    }

    [Fact]
    public void GeneratingAgainAfterLoadLayoutGivesAFreshDocument()
    {
        obtaDexReport r = ReportTests.DetailReport(Amounts(3));
        string file = System.IO.Path.GetTempFileName();
        r.SaveLayout(file);
        // Generating before the reload makes sure the second Generate has an earlier document to
        // replace.
        r.Generate();
        r.LoadLayout(file);
        r.DataSource = Amounts(4);
        r.Generate();

        // LoadLayout replaces the sections instead of adding to them. The document holds only the
        // four new rows, as Cat and Amt pairs, since DetailReport adds one box per column.
        Assert.Equal(1, r.Sections.Count);
        Assert.Equal(new[] { "C0", "1", "C0", "2", "C0", "3", "C0", "4" }, ReportTests.PageTexts(r.Document));
    }
}
