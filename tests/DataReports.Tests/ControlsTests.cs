/*
 * Checks the report controls by building a three-row table and a report whose only section is a
 * 48-pixel Detail holding the controls under test. After Generate, Each walks every body row on
 * every page and applies a selector to the control's context, so the assertions compare one value
 * per row. Drawing tests render page 1 through ReportTests.Print and count pixels of exact
 * colours. The last test instead saves the layout to a stream, loads it into a fresh report and
 * compares the control settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DataReports;
using Xunit;

/// <summary>
/// The report controls (text box, label, line, shape, picture, check box) as a program uses them:
/// placed in a Detail section bound to three rows, generated, then read back from the page's
/// section and control contexts or drawn. Layout values are pixels at 96 per inch; contexts give
/// inches.
/// </summary>
public class ControlsTests
{
    /// <summary>
    /// Each row's Pic column holds a PNG filled with one of these colours, in row order. They
    /// differ from the file picture's green and the shape's orange, so Count can attribute pixels
    /// to a single image.
    /// </summary>
    static readonly Color[] RowColors = { Color.FromArgb(255, 0, 0), Color.FromArgb(0, 0, 255), Color.FromArgb(128, 0, 128) };

    /// <summary>
    /// Returns a 48 x 32 PNG of one solid colour; ToArray gives a new array holding the encoded
    /// bytes.
    /// </summary>
    static byte[] Png(Color c)
    {
        using (Bitmap b = new Bitmap(48, 32))
        {
            using (Graphics g = Graphics.FromImage(b)) g.Clear(c);
            MemoryStream ms = new MemoryStream();
            b.Save(ms, ImageFormat.Png);
            return ms.ToArray();
        }
    }

    /// <summary>
    /// Price covers a value with thousands and decimals (1234.5), two decimals (2.25) and a whole
    /// number (7). Ok alternates true, false, true, which the check box tests rely on.
    /// </summary>
    static DataTable Table()
    {
        DataTable t = new DataTable("T");
        t.Columns.Add("Name", typeof(string));
        t.Columns.Add("Price", typeof(double));
        t.Columns.Add("Ok", typeof(bool));
        t.Columns.Add("Pic", typeof(byte[]));
        t.Rows.Add("Apples", 1234.5, true, Png(RowColors[0]));
        t.Rows.Add("Bread", 2.25, false, Png(RowColors[1]));
        t.Rows.Add("Cheese", 7, true, Png(RowColors[2]));
        return t;
    }

    static obtaDexReport Generate(params obtaDexControl[] controls)
    {
        return Generate(Table(), controls);
    }

    /// <summary>
    /// The Detail is 48 px high, which is 0.5 in at 96 per inch. Controls keep their own default
    /// positions unless a test moves them, and DataSource must be set before Generate.
    /// </summary>
    static obtaDexReport Generate(DataTable t, params obtaDexControl[] controls)
    {
        obtaDexReport report = new obtaDexReport();
        Detail detail = new Detail("Detail");
        detail.Height = 48;
        foreach (obtaDexControl c in controls) detail.Controls.Add(c);
        report.Sections.Add(detail);
        report.DataSource = t;
        report.Generate();
        return report;
    }

    /// <summary>
    /// f applied to the named control's context in every body row of every page.
    /// </summary>
    static List<T> Each<T>(obtaDexReport report, string name, Func<ControlContext, SectionContext, T> f)
    {
        // sc and cc are refilled for each section, and f is called while they hold that row's
        // values.
        List<T> list = new List<T>();
        SectionContext sc = new SectionContext();
        ControlContext cc = new ControlContext();
        Document doc = report.Document;
        for (int p = 0; p < doc.Pages.MaxPages; p++)
            for (int s = 0; doc.Pages.GetPage(p).SectionContext(ref sc, s); s++)
                if (sc.GetControlContext(ref cc, name, false))
                    list.Add(f(cc, sc));
        return list;
    }

    /// <summary>
    /// Page 1 drawn at 96 dpi in Display units, as a viewer draws it.
    /// </summary>
    static Bitmap Draw(obtaDexReport report)
    {
        return ReportTests.Print(report.Document, 0, 96, 96, GraphicsUnit.Display);
    }

    /// <summary>
    /// Matches whole ARGB values exactly, so antialiased edge pixels of a similar shade are not
    /// counted.
    /// </summary>
    static int Count(Bitmap bmp, Color c)
    {
        int n = 0;
        for (int y = 0; y < bmp.Height; y++)
            for (int x = 0; x < bmp.Width; x++)
                if (bmp.GetPixel(x, y).ToArgb() == c.ToArgb()) n++;
        return n;
    }

    [Fact]
    public void TextBoxShowsEachRowsValueInItsOutputFormat()
    {
        // With OutputFormat "N2", each row's double is formatted to two decimals.
        obtaDexTextBox box = new obtaDexTextBox("txtPrice");
        box.DataField = "Price";
        box.OutputFormat = "N2";
        // The expected strings use the same culture as the report, so group and decimal separators
        // match on any machine, e.g. "1,234.50" where the separators are comma and point.
        Assert.Equal(new[] { (1234.5).ToString("N2"), (2.25).ToString("N2"), (7.0).ToString("N2") },
            Each(Generate(box), "txtPrice", (cc, sc) => cc.Text));
    }

    [Fact]
    public void LabelShowsItsTextAndColoursOnEveryRow()
    {
        obtaDexLabel label = new obtaDexLabel("lbl");
        label.Text = "Item";
        label.ForeColor = Color.Blue;
        label.BackColor = Color.LightYellow;
        Assert.Equal(new[] { "Item|Blue|LightYellow", "Item|Blue|LightYellow", "Item|Blue|LightYellow" },
            Each(Generate(label), "lbl", (cc, sc) => cc.Text + "|" + cc.ForeColor.Name + "|" + cc.BackColor.Name));
    }

    [Fact]
    public void LineEndPointsAreConvertedToInches()
    {
        obtaDexLine line = new obtaDexLine("line");
        // Layout pixels divide by 96: X1 96 gives 1, X2 192 gives 2, Y2 48 gives 0.5, hence "1 0 2
        // 0.5".
        line.X1 = 96; line.Y1 = 0; line.X2 = 192; line.Y2 = 48;
        line.LineStyle = LineStyle.Dash;
        Assert.Equal(new[] { "1 0 2 0.5 Dash", "1 0 2 0.5 Dash", "1 0 2 0.5 Dash" },
            Each(Generate(line), "line", (cc, sc) => cc.X1 + " " + cc.Y1 + " " + cc.X2 + " " + cc.Y2 + " " + cc.LineStyle));
    }

    [Fact]
    public void ShapeIsDrawnWithItsStyleAndFill()
    {
        obtaDexShape shape = new obtaDexShape("ell");
        shape.Style = ShapeStyle.Ellipse;
        shape.BackColor = Color.Orange;
        shape.Width = 48; shape.Height = 24;
        obtaDexReport report = Generate(shape);
        Assert.Equal(new[] { "Ellipse", "Ellipse", "Ellipse" }, Each(report, "ell", (cc, sc) => cc.ShapeStyle.ToString()));
        using (Bitmap bmp = Draw(report))
        {
            // An ellipse fills about pi/4 of its 48 x 24 box on each of the three rows.
            int n = Count(bmp, Color.Orange);
            // Three rows of 48 x 24 make 3456 pixels; pi/4 of that is about 2714, inside the
            // bounds of 2074 to 2765.
            Assert.InRange(n, 3 * 48 * 24 * 0.6, 3 * 48 * 24 * 0.8);
        }
    }

    [Fact]
    public void PictureDrawsEachRowsBytesAndTheImageFile()
    {
        // The file's image is solid (0, 128, 0), a colour no row picture uses.
        string file = Path.Combine(Path.GetTempPath(), "ControlsTests-file.png");
        File.WriteAllBytes(file, Png(Color.FromArgb(0, 128, 0)));
        obtaDexPicture bound = new obtaDexPicture("pic");
        bound.DataField = "Pic";
        bound.Width = 48; bound.Height = 32;
        obtaDexPicture fromFile = new obtaDexPicture("picFile");
        fromFile.ImageFile = file;
        // Placing it at 100 px keeps it clear of the bound picture, which spans x 0 to 48.
        fromFile.Left = 100; fromFile.Width = 48; fromFile.Height = 32;
        using (Bitmap bmp = Draw(Generate(bound, fromFile)))
        {
            // Each row colour appears in exactly one row, giving 48 * 32 = 1536 pixels. An exact
            // count only holds if the picture is drawn unscaled with sharp edges.
            foreach (Color c in RowColors)
                Assert.Equal(48 * 32, Count(bmp, c));
            // The file picture repeats on all three rows: 3 * 1536 = 4608 pixels.
            Assert.Equal(3 * 48 * 32, Count(bmp, Color.FromArgb(0, 128, 0)));
        }
    }

    [Fact]
    public void CheckBoxFollowsItsBoolColumnAndAlignment()
    {
        obtaDexCheckBox check = new obtaDexCheckBox("chk");
        check.DataField = "Ok";
        check.Text = "ok";
        check.CheckAlignment = ContentAlignment.MiddleRight;
        // 96 x 24 px is 1 x 0.25 in. A box edge of 0.125 in (12 px) gives X 1 - 0.125 = 0.875 and
        // Y (0.25 - 0.125) / 2 = 0.0625, and the caption width 0.8333333 is 80 px.
        check.Width = 96; check.Height = 24;
        // The box sits at the right edge, centred in height; the caption takes the rest.
        Assert.Equal(new[] { "True ok 0.875 0.0625 0.8333333", "False ok 0.875 0.0625 0.8333333", "True ok 0.875 0.0625 0.8333333" },
            Each(Generate(check), "chk", (cc, sc) => cc.Checked + " " + cc.Text + " " + cc.CheckBound.X + " " + cc.CheckBound.Y + " " + cc.StringBound.Width));
    }

    /// <summary>
    /// Printed in inches on a device of 96 by 192 dpi, the check mark lies inside its 12 x 24
    /// pixel box.
    /// </summary>
    [Fact]
    public void CheckMarkStaysInItsBoxWhenTheDpisDiffer()
    {
        obtaDexCheckBox check = new obtaDexCheckBox("chk");
        check.DataField = "Ok";
        DataTable t = Table();
        // Rows are removed from the end first so index 1 still means Bread, leaving only Apples
        // (Ok true) and so one checked box.
        t.Rows.RemoveAt(2);
        t.Rows.RemoveAt(1);
        Document doc = Generate(t, check).Document;
        // The 0.125-in box becomes 12 px wide at 96 dpi and 24 px high at 192 dpi. The ranges
        // below allow up to 2 extra pixels for the frame's pen.
        using (Bitmap bmp = ReportTests.Print(doc, 0, 96, 192, GraphicsUnit.Inch))
        {
            Rectangle dark = Rectangle.Empty;
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                    if (bmp.GetPixel(x, y).R < 128)
                        dark = dark.IsEmpty ? new Rectangle(x, y, 1, 1) : Rectangle.Union(dark, new Rectangle(x, y, 1, 1));
            Assert.InRange(dark.Width, 12, 14);
            Assert.InRange(dark.Height, 24, 26);
            // Shrinking by 2 px on each side drops the frame lines, so the dark pixels that remain
            // must come from the check mark.
            dark.Inflate(-2, -2);
            int mark = 0;
            for (int y = dark.Top; y < dark.Bottom; y++)
                for (int x = dark.Left; x < dark.Right; x++)
                    if (bmp.GetPixel(x, y).R < 128) mark++;
            Assert.True(mark > 10, mark + " dark pixels inside the box");
        }
    }

    [Fact]
    public void CanGrowTextBoxWithLongTextGrowsItsRow()
    {
        obtaDexTextBox box = new obtaDexTextBox("txtName");
        box.DataField = "Name";
        box.Width = 150;
        box.Height = 20;
        DataTable t = Table();
        // Only the middle row (Bread) gets text long enough to wrap in a 150-px box.
        t.Rows[1]["Name"] = "Bread with a long name that needs several lines in its box";
        obtaDexReport report = Generate(t, box);
        List<float> heights = Each(report, "txtName", (cc, sc) => sc.Height);
        // The long text takes several lines, so its row is at least a line taller than the
        // one-line rows, which keep the same height.
        Assert.Equal(heights[0], heights[2]);
        // sc.Height is in inches; 0.15 in is about 14 px, roughly one more text line.
        Assert.True(heights[1] > heights[0] + 0.15f, string.Join(" ", heights));
    }

    [Fact]
    public void ChangeMadeWhileTheReportRunsReachesThatRow()
    {
        // Declared before the handler so the lambda can reach the report; it is assigned before
        // Generate raises Initialize.
        obtaDexReport report = null;
        obtaDexTextBox box = new obtaDexTextBox("txtName");
        box.DataField = "Name";
        obtaDexCheckBox check = new obtaDexCheckBox("chk");
        check.DataField = "Ok";
        check.Left = 120;
        obtaDexShape shape = new obtaDexShape("shp");
        shape.Left = 240;
        DataTable t = new DataTable("T");
        t.Columns.Add("Name", typeof(string));
        t.Columns.Add("Ok", typeof(bool));
        t.Rows.Add("a", true);
        t.Rows.Add("b", false);
        t.Rows.Add("c", true);
        report = new obtaDexReport();
        Detail detail = new Detail("Detail");
        detail.Controls.Add(box);
        detail.Controls.Add(check);
        detail.Controls.Add(shape);
        // Runs once per row before that row is laid out, reading the current row's Ok. Both
        // branches set every property, so each row's expected value shows the change reached that
        // row and no earlier setting carried over.
        detail.Initialize += (s, e) =>
        {
            bool ok = (bool)report.GetCurrentDBValue("Ok");
            box.ForeColor = ok ? Color.Green : Color.Red;
            check.Text = ok ? "yes" : "no";
            shape.Style = ok ? ShapeStyle.Ellipse : ShapeStyle.Rectangle;
        };
        report.Sections.Add(detail);
        report.DataSource = t;
        report.Generate();
        Assert.Equal(new[] { "Green", "Red", "Green" }, Each(report, "txtName", (cc, sc) => cc.ForeColor.Name));
        Assert.Equal(new[] { "yes", "no", "yes" }, Each(report, "chk", (cc, sc) => cc.Text));
        Assert.Equal(new[] { "Ellipse", "Rectangle", "Ellipse" }, Each(report, "shp", (cc, sc) => cc.ShapeStyle.ToString()));
    }

    [Fact]
    public void ControlSettingsSurviveTheLayout()
    {
        obtaDexTextBox box = new obtaDexTextBox("txt");
        box.OutputFormat = "N2"; box.TextFont = new Font("Arial", 12f, FontStyle.Bold); box.CanGrow = false; box.SummaryFunc = AggregateType.Sum;
        obtaDexLabel label = new obtaDexLabel("lbl");
        label.Text = "Total"; label.ForeColor = Color.Blue; label.Angle = Angle.Angle90;
        obtaDexLine line = new obtaDexLine("line");
        line.X1 = 48; line.Y1 = 24; line.X2 = 96; line.Y2 = 12; line.LineStyle = LineStyle.Dot;
        obtaDexShape shape = new obtaDexShape("shp");
        shape.Style = ShapeStyle.Ellipse; shape.BackColor = Color.Orange;
        obtaDexPicture pic = new obtaDexPicture("pic");
        pic.ImageFile = "a.png"; pic.SizeMode = SizeMode.Zoom; pic.PictureAlignment = PictureAlignment.Center;
        obtaDexCheckBox check = new obtaDexCheckBox("chk");
        check.Text = "ok"; check.Checked = true; check.CheckAlignment = ContentAlignment.TopRight;
        obtaDexReport report = new obtaDexReport();
        Detail detail = new Detail("Detail");
        foreach (obtaDexControl c in new obtaDexControl[] { box, label, line, shape, pic, check }) detail.Controls.Add(c);
        report.Sections.Add(detail);

        // Saving leaves the stream at its end, so Position is reset to 0 before LoadLayout reads
        // it back.
        Stream stream = new MemoryStream();
        report.SaveLayout(ref stream);
        stream.Position = 0;
        obtaDexReport loaded = new obtaDexReport();
        loaded.LoadLayout(ref stream);
        // The report is never generated, so "a.png" need not exist; only the stored path is
        // compared. Controls are found by section name and control name.
        obtaDexControlCollection cs = loaded.Sections["Detail"].Controls;
        obtaDexTextBox b = (obtaDexTextBox)cs["txt"];
        obtaDexLabel l = (obtaDexLabel)cs["lbl"];
        obtaDexLine n = (obtaDexLine)cs["line"];
        obtaDexShape s = (obtaDexShape)cs["shp"];
        obtaDexPicture p = (obtaDexPicture)cs["pic"];
        obtaDexCheckBox k = (obtaDexCheckBox)cs["chk"];
        Assert.Equal("N2 12 Bold False Sum|Total Blue Angle90|48 24 96 12 Dot|Ellipse Orange|a.png Zoom Center|ok True TopRight",
            string.Join(" ", b.OutputFormat, b.TextFont.Size, b.TextFont.Style, b.CanGrow, b.SummaryFunc) + "|" +
            string.Join(" ", l.Text, l.ForeColor.Name, l.Angle) + "|" +
            string.Join(" ", n.X1, n.Y1, n.X2, n.Y2, n.LineStyle) + "|" +
            string.Join(" ", s.Style, s.BackColor.Name) + "|" +
            string.Join(" ", p.ImageFile, p.SizeMode, p.PictureAlignment) + "|" +
            string.Join(" ", k.Text, k.Checked, k.CheckAlignment));
    }
}
