/*
 * LayoutTests: a layout holding every section kind and every control kind (a chart excepted: Mono's
 * DataVisualization has no chart serializer) is saved, loaded into a report that already holds a
 * loaded and generated layout, and saved again to the same XML, and it gives the same pages; a
 * failed save (a chart, under Mono) throws and keeps the file saved before, and a layout cut short
 * throws on loading and leaves the report's layout; a password keeps an Odbc connection string
 * encrypted in the file; loading into a designer host makes every section and control a component
 * of the host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DataReports;
using Xunit;

public class LayoutTests
{
    static T Add<T>(Section s, T c) where T : obtaDexControl
    {
        s.Controls.Add(c);
        return c;
    }

    /// <summary>
    /// One section of each kind and one control of each kind, with a non-default value of most
    /// persisted properties. Sizes are in pixels.
    /// </summary>
    static obtaDexReport Build()
    {
        obtaDexReport r = new obtaDexReport();
        ReportHeader rh = new ReportHeader("RH");
        rh.Height = 48;
        rh.BackColor = Color.LightYellow;
        rh.PrintBeforePageHeader = true;
        obtaDexLabel title = Add(rh, new obtaDexLabel("lblTitle"));
        title.Text = "Title";
        title.ForeColor = Color.Navy;
        title.BorderBottomStyle = BorderLineStyle.Solid;
        obtaDexPicture pic = Add(rh, new obtaDexPicture("pic"));
        Bitmap red = new Bitmap(8, 8);
        using (Graphics g = Graphics.FromImage(red)) g.Clear(Color.Red);
        pic.Image = red;
        pic.Left = 384;
        pic.SizeMode = SizeMode.Stretch;
        obtaDexBarcode bc = Add(rh, new obtaDexBarcode("bc"));
        bc.CodeText = "12345";
        bc.Left = 480;
        bc.Width = 192;
        PageHeader ph = new PageHeader("PH");
        Add(ph, new obtaDexShape("shp")).Style = ShapeStyle.Ellipse;
        obtaDexLine ln = Add(ph, new obtaDexLine("ln"));
        ln.X2 = 480;
        ln.LineStyle = LineStyle.Dash;
        GroupHeader gh = new GroupHeader("GH");
        gh.GroupFields = new[] { "Cat" };
        gh.RepeatAllPages = true;
        Add(gh, new obtaDexTextBox("ghCat")).DataField = "Cat";
        Detail d = new Detail("Detail");
        d.MultiColumn.ColumnCount = 2;
        d.MultiColumn.ColumnSpacing = 12;
        obtaDexTextBox name = Add(d, new obtaDexTextBox("tbName"));
        name.DataField = "Name";
        name.TextAlign = ContentAlignment.MiddleRight;
        obtaDexCheckBox cb = Add(d, new obtaDexCheckBox("cb"));
        cb.Text = "ok";
        cb.Checked = true;
        cb.Left = 108;
        Add(d, new obtaDexRichText("rt")).RTF = @"{\rtf1\ansi Rich text\par}";
        GroupFooter gf = new GroupFooter("GF");
        obtaDexTextBox sum = Add(gf, new obtaDexTextBox("gfSum"));
        sum.DataField = "Amt";
        sum.SummaryFunc = AggregateType.Sum;
        sum.SummaryRunning = SummaryRunning.Group;
        Add(gf, new obtaDexPageBreak("pb")).Enabled = false;
        PageFooter pf = new PageFooter("PF");
        Add(pf, new obtaDexLabel("lblFoot")).Text = "Footer";
        ReportFooter rf = new ReportFooter("RF");
        Add(rf, new obtaDexSubReport("sub")).BackColor = Color.Beige;
        foreach (Section s in new Section[] { rh, ph, gh, d, gf, pf, rf }) r.Sections.Add(s);
        CrossSectionBox box = new CrossSectionBox("xbox");
        box.StartSection = ph;
        box.EndSection = pf;
        box.EndPointX = 600;
        box.EndPointY = 12;
        CrossSectionLine xl = new CrossSectionLine("xline");
        xl.StartSection = gh;
        xl.EndSection = gf;
        xl.StartPointX = xl.EndPointX = 612;
        r.CrossSectionControls.Add(box);
        r.CrossSectionControls.Add(xl);
        r.WaterMark.Text = "DRAFT";
        r.PageSetting.Orientation = PageOrientation.Landscape;
        r.PageSetting.Margins.Left = 0.5f;
        r.Script = "public void Detail_OnPrint(SectionContext sc, EventArgs e) { }";
        r.ScriptRefNameSpaces = new[] { "System", "System.Data" };
        r.DataAdapter = new SqlDataAdapter("SELECT Cat, Name, Amt FROM T", "Data Source=db;Initial Catalog=shop");
        return r;
    }

    static string Save(obtaDexReport r)
    {
        Stream ms = new MemoryStream();
        r.SaveLayout(ref ms);
        return Encoding.UTF8.GetString(((MemoryStream)ms).ToArray());
    }

    static void Load(obtaDexReport r, string xml, IDesignerHost host)
    {
        Stream ms = new MemoryStream(Encoding.UTF8.GetBytes(xml));
        r.LoadLayout(ref ms, host);
    }

    /// <summary>
    /// Generates the report over 40 rows in 4 groups and returns each page's control texts,
    /// sorted, since controls sharing a Top are laid out in no fixed order.
    /// </summary>
    static List<string> Pages(obtaDexReport r)
    {
        DataTable t = new DataTable("T");
        t.Columns.Add("Cat");
        t.Columns.Add("Name");
        t.Columns.Add("Amt", typeof(int));
        for (int i = 0; i < 40; i++) t.Rows.Add("C" + (i / 10), "N" + i, i);
        r.DataSource = t;
        r.Generate();
        List<string> pages = new List<string>();
        SectionContext sc = new SectionContext();
        ControlContext cc = new ControlContext();
        for (int p = 0; p < r.Document.Pages.MaxPages; p++)
        {
            List<string> texts = new List<string>();
            Page page = r.Document.Pages.GetPage(p);
            for (int s = 0; page.SectionContext(ref sc, s); s++)
                for (int c = 0; sc.GetControlContext(ref cc, c, false); c++) texts.Add(sc.SectionType + ":" + cc.Text);
            if (page.PageFooterContext(ref sc))
                for (int c = 0; sc.GetControlContext(ref cc, c, false); c++) texts.Add("PF:" + cc.Text);
            texts.Sort(StringComparer.Ordinal);
            pages.Add(string.Join("|", texts));
        }
        return pages;
    }

    [Fact]
    public void EverySectionAndControlKindRoundTripsAndGivesTheSamePages()
    {
        obtaDexReport built = Build();
        string xml = Save(built);
        obtaDexReport loaded = new obtaDexReport();
        Load(loaded, xml, null);
        Pages(loaded);
        Load(loaded, xml, null);

        Assert.Equal(xml, Save(loaded));
        Assert.Equal(7, loaded.Sections.Count);
        Assert.Equal(2, loaded.CrossSectionControls.Count);
        Assert.Same(loaded.Sections["PH"], loaded.CrossSectionControls[0].StartSection);
        Assert.IsType<SqlDataAdapter>(loaded.DataAdapter);
        List<string> pages = Pages(built);
        Assert.True(pages.Count > 1);
        Assert.Contains("GroupFooter:45", pages[0]);
        Assert.Equal(pages, Pages(loaded));
    }

    /// <summary>
    /// Mono's DataVisualization has no chart serializer, so a layout holding a chart cannot be saved.
    /// </summary>
    [Fact]
    public void AFailedSaveOrLoadThrowsAndLosesNoLayout()
    {
        obtaDexReport r = Build();
        string file = Path.GetTempFileName();
        r.SaveLayout(file);
        byte[] saved = File.ReadAllBytes(file);
        Add(r.Sections["Detail"], new obtaDexChart("chart")).Chart = new ChartEx();
        Stream ms = new MemoryStream();
        Assert.ThrowsAny<Exception>(() => r.SaveLayout(ref ms));
        Assert.ThrowsAny<Exception>(() => r.SaveLayout(file));
        Assert.Equal(saved, File.ReadAllBytes(file));

        string xml = Save(Build());
        obtaDexReport loaded = new obtaDexReport();
        Load(loaded, xml, null);
        File.WriteAllText(file, xml.Substring(0, xml.Length / 2));
        Assert.Throws<System.Xml.XmlException>(() => loaded.LoadLayout(file));
        Assert.Throws<System.Xml.XmlException>(() => Load(loaded, xml.Substring(0, xml.Length / 2), null));
        File.Delete(file);
        Assert.Equal(7, loaded.Sections.Count);
    }

    [Fact]
    public void PasswordKeepsTheConnectionStringEncrypted()
    {
        const string conn = "Driver={SQLite3};Database=shop.db;PWD=secret";
        obtaDexReport saved = new obtaDexReport();
        saved.Sections.Add(new Detail("Detail"));
        saved.DataAdapter = new OdbcDataAdapter("SELECT Name FROM T WHERE Id = ?", conn);
        string file = Path.GetTempFileName();
        saved.SaveLayout(file, "pa55");
        string xml = File.ReadAllText(file);
        obtaDexReport loaded = new obtaDexReport();
        loaded.LoadLayout(file, "pa55");
        File.Delete(file);

        Assert.Contains("AdaptorType=\"4\"", xml);
        Assert.DoesNotContain(Convert.ToBase64String(Encoding.Unicode.GetBytes(conn)), xml);
        OdbcDataAdapter adapter = Assert.IsType<OdbcDataAdapter>(loaded.DataAdapter);
        Assert.Equal(conn, adapter.SelectCommand.Connection.ConnectionString);
        Assert.Equal("SELECT Name FROM T WHERE Id = ?", adapter.SelectCommand.CommandText);
    }

    /// <summary>
    /// Mono's root designer for a plain Component is not implemented, so the surface is rooted
    /// on a Form and the report is one of its components.
    /// </summary>
    [Fact]
    public void LoadingIntoADesignerHostSitesEverySectionAndControl()
    {
        using (DesignSurface surface = new DesignSurface())
        {
            surface.BeginLoad(typeof(Form));
            IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            obtaDexReport report = (obtaDexReport)host.CreateComponent(typeof(obtaDexReport), "report");
            Load(report, Save(Build()), host);

            List<IComponent> parts = new List<IComponent>();
            foreach (Section s in report.Sections)
            {
                parts.Add(s);
                foreach (obtaDexControl c in s.Controls) parts.Add(c);
            }
            for (int i = 0; i < report.CrossSectionControls.Count; i++) parts.Add(report.CrossSectionControls[i]);
            Assert.Equal(22, parts.Count);
            foreach (IComponent part in parts)
                Assert.Same(part, host.Container.Components[part.Site.Name]);
            Assert.Equal("xbox", report.CrossSectionControls[0].Name);
        }
    }
}
