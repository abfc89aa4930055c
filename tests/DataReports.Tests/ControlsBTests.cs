/*
 * Rich text, barcode, page break, sub-report and cross-section box controls, used as a program
 * does: placed in a report bound to a few rows, generated, and read back from the page's section
 * and control contexts or drawn with Document.PrintPage. Rich text goes through the user32
 * stand-in in stubs/ (plain text layout). Layout values are pixels at 96 per inch; contexts give
 * inches.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using DataReports;
using DataReports.Barcodes;
using Xunit;

public class ControlsBTests
{
    static obtaDexReport Generate(DataTable t, params Section[] sections)
    {
        obtaDexReport report = new obtaDexReport();
        foreach (Section s in sections) report.Sections.Add(s);
        report.DataSource = t;
        report.Generate();
        return report;
    }

    static Detail Detail(float height, params obtaDexControl[] controls)
    {
        Detail d = new Detail("Detail");
        d.Height = height;
        foreach (obtaDexControl c in controls) d.Controls.Add(c);
        return d;
    }

    static DataTable Names(params string[] names)
    {
        DataTable t = new DataTable("T");
        t.Columns.Add("Name", typeof(string));
        foreach (string n in names) t.Rows.Add(n);
        return t;
    }

    /// <summary>
    /// The images (or texts, for text boxes) of the named control in the body rows of page p.
    /// </summary>
    static List<object> Fields(obtaDexReport report, int p, string name)
    {
        List<object> list = new List<object>();
        SectionContext sc = new SectionContext();
        ControlContext cc = new ControlContext();
        for (int s = 0; report.Document.Pages.GetPage(p).SectionContext(ref sc, s); s++)
            if (sc.GetControlContext(ref cc, name, false))
                list.Add(cc.ControlType == ControlType.TextBox ? (object)cc.Text : cc.Image);
        return list;
    }

    static bool SamePixels(Bitmap a, Bitmap b)
    {
        if (a.Size != b.Size) return false;
        for (int y = 0; y < a.Height; y++)
            for (int x = 0; x < a.Width; x++)
                if (a.GetPixel(x, y) != b.GetPixel(x, y)) return false;
        return true;
    }

    /// <summary>
    /// What zbarimg reads in the image, e.g. "CODE-128:A-1".
    /// </summary>
    static string Zbar(Bitmap bmp)
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
        bmp.Save(path);
        ProcessStartInfo psi = new ProcessStartInfo("zbarimg", "-q --nodbus " + path);
        psi.RedirectStandardOutput = true;
        psi.UseShellExecute = false;
        using (Process p = Process.Start(psi))
        {
            string output = p.StandardOutput.ReadToEnd().Trim();
            p.WaitForExit();
            File.Delete(path);
            return output;
        }
    }

    static obtaDexRichText RichText(string text, bool dataBound)
    {
        obtaDexRichText rt = new obtaDexRichText("rt");
        rt.Width = 300;
        rt.RTF = @"{\rtf1\ansi " + text + @"\par}";
        rt.DataBound = dataBound;
        return rt;
    }

    [Fact]
    public void RichTextPlaceholderShowsEachRowsValue()
    {
        obtaDexReport bound = Generate(Names("alpha", "beta"), Detail(30, RichText("Name: [!Name]", true)));
        obtaDexReport literal = Generate(Names("x"), Detail(30, RichText("Name: alpha", false)));
        List<object> rows = Fields(bound, 0, "rt");
        Assert.True(SamePixels((Bitmap)rows[0], (Bitmap)Fields(literal, 0, "rt")[0]));
        Assert.False(SamePixels((Bitmap)rows[0], (Bitmap)rows[1]));
    }

    /// <summary>
    /// A row whose text (set in Detail.Initialize) drops the first of two bound placeholders
    /// shows the second field's own value.
    /// </summary>
    [Fact]
    public void RichTextWithoutAnEarlierPlaceholderShowsTheLaterFieldsValue()
    {
        DataTable t = Names("alpha");
        t.Columns.Add("Code", typeof(string));
        t.Rows[0]["Code"] = "C-7";
        obtaDexRichText rt = RichText("[!Name] [!Code]", true);
        Detail detail = Detail(30, rt);
        detail.Initialize += (s, e) => rt.RTF = @"{\rtf1\ansi Code: [!Code]\par}";
        obtaDexReport literal = Generate(Names("x"), Detail(30, RichText("Code: C-7", false)));
        Assert.True(SamePixels((Bitmap)Fields(Generate(t, detail), 0, "rt")[0], (Bitmap)Fields(literal, 0, "rt")[0]));
    }

    /// <summary>
    /// A text taller than a page grows its field and continues on the following pages; the
    /// user32 stand-in's answers end the measuring and splitting loops.
    /// </summary>
    [Fact]
    public void LongRichTextContinuesOnFollowingPages()
    {
        string text = string.Empty;
        for (int i = 0; i < 400; i++) text += "word" + i + " ";
        obtaDexReport report = Generate(Names("x"), Detail(30, RichText(text, false)));
        Assert.True(report.Document.Pages.MaxPages > 1);
        Assert.Single(Fields(report, 1, "rt"));
    }

    /// <summary>
    /// Printed in inches at 192 dpi (not the screen's 96), the second page's piece of a
    /// right-to-left rich text, drawn through a bitmap, is re-measured from its own first
    /// character: short lines first, then a long paragraph, so measuring the text's start would
    /// squash the piece. Its ink is as tall as at 96 dpi (the stand-in draws at 96 per inch).
    /// </summary>
    [Fact]
    public void RightToLeftRichTextPieceKeepsItsHeightAtAnotherDpi()
    {
        string text = string.Empty;
        for (int i = 0; i < 70; i++) text += @"a\par ";
        for (int i = 0; i < 120; i++) text += "word" + i + " ";
        obtaDexRichText rt = RichText(text, false);
        rt.RightToLeft = true;
        Document doc = Generate(Names("x"), Detail(30, rt)).Document;
        int[] ink = new int[2];
        for (int k = 0; k < 2; k++)
            using (Bitmap page = ReportTests.Print(doc, 1, 96 * (k + 1), 96 * (k + 1), GraphicsUnit.Inch))
            {
                int top = -1;
                for (int y = 0; y < page.Height; y++)
                    for (int x = 0; x < page.Width / 2; x++)
                        if (page.GetPixel(x, y).R < 128) { if (top < 0) top = y; ink[k] = y - top; break; }
            }
        Assert.InRange(ink[1], ink[0] - 4, ink[0] + 4);
    }

    /// <summary>
    /// Bound to a column, each row's barcode encodes that row's value; a BarHeight set while the
    /// report runs (Detail.Initialize) reaches the rows laid out after it.
    /// </summary>
    [Fact]
    public void BoundCode128ShowsEachRowsValueAndFollowsChanges()
    {
        obtaDexBarcode bc = new obtaDexBarcode("bc");
        bc.BarcodeType = BarCodeType.Code128;
        bc.DataField = "Name";
        bc.Width = 300;
        bc.Height = 100;
        Detail detail = Detail(110, bc);
        int row = 0;
        detail.Initialize += (s, e) => bc.BarHeight = (++row == 2) ? 6f : 12f;
        List<object> images = Fields(Generate(Names("A-1", "B-22", "C-3"), detail), 0, "bc");
        Assert.Equal("CODE-128:A-1", Zbar((Bitmap)images[0]));
        Assert.Equal("CODE-128:B-22", Zbar((Bitmap)images[1]));
        Assert.True(((Bitmap)images[1]).Height < ((Bitmap)images[0]).Height);
        Assert.Equal(((Bitmap)images[0]).Height, ((Bitmap)images[2]).Height);
    }

    [Theory]
    [InlineData(true, new[] { "x", "y", "z" })]
    [InlineData(false, new[] { "xyz" })]
    public void EnabledPageBreakStartsANewPage(bool enabled, string[] pages)
    {
        obtaDexTextBox box = new obtaDexTextBox("tb");
        box.DataField = "Name";
        obtaDexPageBreak pb = new obtaDexPageBreak("pb");
        pb.Top = 30;
        pb.Enabled = enabled;
        obtaDexReport report = Generate(Names("x", "y", "z"), Detail(50, box, pb));
        for (int p = 0; p < pages.Length; p++)
            Assert.Equal(pages[p], string.Concat(Fields(report, p, "tb")));
    }

    [Fact]
    public void SubReportDrawsItsBackgroundAndFrame()
    {
        obtaDexSubReport sr = new obtaDexSubReport("sr");
        sr.Left = 20;
        sr.Top = 10;
        sr.Width = 200;
        sr.Height = 60;
        sr.BackColor = Color.FromArgb(0, 255, 0);
        sr.BorderTopStyle = sr.BorderBottomStyle = sr.BorderLeftStyle = sr.BorderRightStyle = BorderLineStyle.Solid;
        sr.BorderTopColor = sr.BorderBottomColor = sr.BorderLeftColor = sr.BorderRightColor = Color.FromArgb(255, 0, 0);
        obtaDexReport report = Generate(Names("x"), Detail(80, sr));
        Bitmap page = new Bitmap(850, 1100);
        using (Graphics g = Graphics.FromImage(page))
        {
            g.Clear(Color.White);
            g.PageUnit = GraphicsUnit.Display;
            report.Document.PrintPage(g, 0, 0);
        }
        // Red frame pixels span the 200 x 60 area; green fills inside it.
        Rectangle red = Rectangle.Empty;
        int green = 0;
        for (int y = 0; y < page.Height; y++)
            for (int x = 0; x < page.Width; x++)
            {
                Color c = page.GetPixel(x, y);
                if (c.R > 200 && c.G < 60 && c.B < 60)
                    red = red.IsEmpty ? new Rectangle(x, y, 1, 1) : Rectangle.Union(red, new Rectangle(x, y, 1, 1));
                else if (c.G > 200 && c.R < 60 && c.B < 60)
                    green++;
            }
        Assert.InRange(red.Width, 199, 202);
        Assert.InRange(red.Height, 59, 62);
        Assert.InRange(green, 190 * 50, 200 * 60);
    }

    /// <summary>
    /// The box's top edge lies in the page header, its sides run through every detail row, and
    /// its bottom edge lies in the page footer.
    /// </summary>
    [Fact]
    public void CrossSectionBoxSpansFromPageHeaderToPageFooter()
    {
        PageHeader ph = new PageHeader("PageHeader");
        PageFooter pf = new PageFooter("PageFooter");
        ph.Height = pf.Height = 48;
        CrossSectionBox box = new CrossSectionBox("box");
        box.StartSection = ph;
        box.EndSection = pf;
        box.StartPointX = 96;
        box.StartPointY = 24;
        box.EndPointX = 480;
        box.EndPointY = 12;
        obtaDexReport report = new obtaDexReport();
        report.CrossSectionControls.Add(box);
        Detail detail = Detail(48);
        int rows = 0;
        detail.Initialize += (s, e) => { if (++rows == 2) box.LineColor = System.Drawing.Color.Red; };
        foreach (Section s in new Section[] { ph, detail, pf }) report.Sections.Add(s);
        report.DataSource = Names("x", "y");
        report.Generate();

        Page page = report.Document.Pages.GetPage(0);
        SectionContext sc = new SectionContext();
        ControlContext cc = new ControlContext();
        List<string> pieces = new List<string>();
        Assert.True(page.PageHeaderContext(ref sc) && sc.GetCrossSectionControlContext(ref cc, 0));
        pieces.Add(cc.Vertex + " " + cc.X + " " + cc.Y + " " + cc.Width);
        for (int s = 0; page.SectionContext(ref sc, s); s++)
            if (sc.GetCrossSectionControlContext(ref cc, 0))
                pieces.Add(cc.Vertex + " " + cc.Height + " " + cc.LineColor.Name);
        Assert.True(page.PageFooterContext(ref sc) && sc.GetCrossSectionControlContext(ref cc, 0));
        pieces.Add(cc.Vertex + " " + cc.Y + " " + cc.Height);
        Assert.Equal(new[] { "Top 1 0.25 4", "None 0.5 Black", "None 0.5 Red", "Bottom 0 0.125" }, pieces);
    }

    /// <summary>
    /// Mono's DataVisualization cannot render a chart image (SaveImage is not implemented), so
    /// the chart's page field carries no image there; its place and frame are still laid out.
    /// </summary>
    [Fact]
    public void ChartIsLaidOutWhereItsLayoutPutsIt()
    {
        obtaDexChart chart = new obtaDexChart("chart");
        chart.Chart = new ChartEx();
        chart.Left = 48;
        chart.Width = 288;
        chart.Height = 192;
        obtaDexReport report = new obtaDexReport();
        report.Sections.Add(Detail(200, chart));
        report.DataSource = Names("x");
        report.Generate();

        SectionContext sc = new SectionContext();
        ControlContext cc = new ControlContext();
        Assert.True(report.Document.Pages.GetPage(0).SectionContext(ref sc, 0) && sc.GetControlContext(ref cc, 0, false));
        Assert.Equal(ControlType.Chart, cc.ControlType);
        Assert.Equal(new RectangleF(0.5f, 0, 3, 2), new RectangleF(cc.X, cc.Y, cc.Width, cc.Height));
    }
}
