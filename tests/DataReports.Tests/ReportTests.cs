using System.Collections.Generic;
using System.Data;
using System.Drawing;
using DataReports;
using Xunit;

// The library keeps shared static drawing and change-notice state, as a desktop program does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ReportTests
{
    /// <summary>
    /// The texts of every control in the body sections of every page, in page order.
    /// </summary>
    internal static List<string> PageTexts(Document doc)
    {
        List<string> texts = new List<string>();
        SectionContext sc = new SectionContext();
        ControlContext cc = new ControlContext();
        for (int p = 0; p < doc.Pages.MaxPages; p++)
        {
            Page page = doc.Pages.GetPage(p);
            for (int s = 0; page.SectionContext(ref sc, s); s++)
                for (int c = 0; sc.GetControlContext(ref cc, c, false); c++)
                    texts.Add(cc.Text);
        }
        return texts;
    }

    /// <summary>
    /// Page p drawn on a white bitmap of dpiX by dpiY pixels per inch, in the given page unit.
    /// </summary>
    internal static Bitmap Print(Document doc, int p, int dpiX, int dpiY, GraphicsUnit unit)
    {
        Bitmap bmp = new Bitmap((int)(doc.PageWidth * dpiX), (int)(doc.PageHeight * dpiY));
        bmp.SetResolution(dpiX, dpiY);
        using (Graphics g = Graphics.FromImage(bmp))
        {
            g.Clear(Color.White);
            g.PageUnit = unit;
            doc.PrintPage(g, p, 0);
        }
        return bmp;
    }

    internal static obtaDexReport DetailReport(DataTable table)
    {
        obtaDexReport report = new obtaDexReport();
        Detail detail = new Detail("Detail");
        float left = 0;
        foreach (DataColumn column in table.Columns)
        {
            obtaDexTextBox box = new obtaDexTextBox("txt" + column.ColumnName);
            box.DataField = column.ColumnName;
            box.Left = left;
            left += 150;
            detail.Controls.Add(box);
        }
        report.Sections.Add(detail);
        report.DataSource = table;
        return report;
    }

    [Fact]
    public void GeneratedPagesHoldEachRowsValues()
    {
        DataTable t = new DataTable("T");
        t.Columns.Add("Name", typeof(string));
        t.Columns.Add("Qty", typeof(int));
        t.Rows.Add("alpha", 1);
        t.Rows.Add("beta", 2);
        t.Rows.Add("gamma", 3);
        obtaDexReport report = DetailReport(t);
        report.Generate();

        Assert.Equal(new[] { "alpha", "1", "beta", "2", "gamma", "3" }, PageTexts(report.Document));
    }
}
