/*
 * ScriptTests: a report's script, in C# and in VB, kept through SaveLayout/LoadLayout, counts
 * records in Report_DataFetch and prints the count through ReportFooter_OnPrint; a script with an
 * error is reported at its own line.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DataReports;
using Xunit;

public class ScriptTests
{
    /// <summary>
    /// The script keeps count as a field. The test expects Report_DataFetch to run once for each of
    /// the five rows and the footer's print handler to find txtTotal by name, so the footer reads
    /// "Records: 5".
    /// </summary>
    const string CSharpScript =
        "int count;\n" +
        "void Report_DataFetch(object sender, EventArgs e) { count++; }\n" +
        "void ReportFooter_OnPrint(SectionContext sc, EventArgs e)\n" +
        "{\n" +
        "    ControlContext cc = new ControlContext();\n" +
        "    if (sc.GetControlContext(ref cc, \"txtTotal\", false)) cc.Value = \"Records: \" + count;\n" +
        "}\n";

    /// <summary>
    /// Same handlers in VB. Here cc is passed without a ref keyword, and &amp; joins the text.
    /// </summary>
    const string VBScript =
        "Dim count As Integer\n" +
        "Sub Report_DataFetch(sender As Object, e As EventArgs)\n" +
        "    count += 1\n" +
        "End Sub\n" +
        "Sub ReportFooter_OnPrint(sc As SectionContext, e As EventArgs)\n" +
        "    Dim cc As New ControlContext()\n" +
        "    If sc.GetControlContext(cc, \"txtTotal\", False) Then cc.Value = \"Records: \" & count\n" +
        "End Sub\n";

    [Theory]
    [InlineData(ScriptLanguage.CSharp, CSharpScript)]
    [InlineData(ScriptLanguage.VB, VBScript)]
    public void ScriptCountsRecordsAndSetsTextBoxOnPrint(ScriptLanguage lang, string script)
    {
        obtaDexReport saved = new obtaDexReport();
        Detail detail = new Detail("Detail");
        detail.Height = 22;
        obtaDexTextBox name = new obtaDexTextBox("txtName");
        name.DataField = "Name";
        name.Width = 150;
        detail.Controls.Add(name);
        ReportFooter footer = new ReportFooter("ReportFooter");
        footer.Height = 24;
        obtaDexTextBox total = new obtaDexTextBox("txtTotal");
        total.Width = 200;
        footer.Controls.Add(total);
        saved.Sections.Add(detail);
        saved.Sections.Add(footer);
        saved.Script = script;
        saved.ScriptLanguage = lang;

        // The layout goes through a file and into a fresh report, so script and language must
        // survive SaveLayout and LoadLayout. The file is removed before the asserts run.
        string file = Path.GetTempFileName();
        saved.SaveLayout(file);
        obtaDexReport report = new obtaDexReport();
        report.LoadLayout(file);
        File.Delete(file);
        Assert.Equal(script, report.Script);
        Assert.Equal(lang, report.ScriptLanguage);

        DataTable table = new DataTable("T");
        table.Columns.Add("Name", typeof(string));
        foreach (string n in new[] { "Apples", "Bread", "Cheese", "Dates", "Eggs" })
            table.Rows.Add(n);
        // Data is given as a DataSet holding the table, not as the table itself.
        DataSet ds = new DataSet();
        ds.Tables.Add(table);
        report.DataSource = ds;
        report.Generate();

        Document doc = report.Document;
        using (Bitmap bmp = new Bitmap((int)(doc.PageWidth * 96), (int)(doc.PageHeight * 96)))
        using (Graphics g = Graphics.FromImage(bmp))
        {
            // Every page is printed before the search. The total is set by the footer's OnPrint
            // handler, and the test expects that text to be there by the time Find runs.
            g.PageUnit = GraphicsUnit.Display;
            for (int i = 0; i < doc.Pages.MaxPages; i++)
                doc.PrintPage(g, i, 0);
        }
        int page = 0;
        Assert.True(doc.Find("Records: 5", ref page));
    }

    [Theory]
    [InlineData(ScriptLanguage.CSharp, "int a;\n\nvoid F() { a = \"x\"; }\n")]
    [InlineData(ScriptLanguage.VB, "Dim a As Integer\n\nSub F()\n    a = \nEnd Sub\n")]
    public void CompileErrorIsReportedAtScriptLine(ScriptLanguage lang, string script)
    {
        // Errors are written into this ListView, one item per error; sub-item 1 holds the line
        // number as text.
        ListView errors = new ListView();
        string[] refs = null, namespaces = null;
        Assert.False(Helper.CompileScript(ref errors, lang, ref script, ref refs, ref namespaces));
        Assert.Single(errors.Items);
        Assert.Equal(lang == ScriptLanguage.VB ? "4" : "3", errors.Items[0].SubItems[1].Text);
    }
}
