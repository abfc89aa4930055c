/*
 * Data source tests: every kind of report.DataSource (and an ODBC DataAdapter on PostgreSQL) feeds
 * a Detail of bound text boxes through Generate(), read back from the generated pages; the report
 * events fire in order; DataFetch handlers read the current row and fill calculated fields.
 * The ODBC test needs the server that .ci/run starts (connection string: DATAREPORTS_ODBC).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Xml;
using DataReports;
using Xunit;

public class DataSourceTests
{
    /// <summary>
    /// Names and Qtys are parallel arrays, so row i is (Names[i], Qtys[i]); the unsorted names and
    /// Bread's zero quantity let the DataView and ODBC cases show sorting and filtering against the
    /// source order.
    /// </summary>
    static readonly string[] Names = { "Cherry", "Apple", "Bread", "Date" };
    static readonly int[] Qtys = { 3, 5, 0, 7 };

    public class Maker { public string City { get; set; } }
    public class Item { public string Name { get; set; } public int Qty { get; set; } public Maker Maker { get; set; } }

    /// <summary>
    /// Builds one Detail section with one text box per field, named txt0, txt1 and so on in
    /// argument order, which is how Read finds a column; each box is 150 wide at 160 times its
    /// index, so boxes never overlap.
    /// </summary>
    static obtaDexReport NewReport(params string[] fields)
    {
        obtaDexReport report = new obtaDexReport();
        Detail detail = new Detail("Detail");
        detail.Height = 22;
        for (int i = 0; i < fields.Length; i++)
        {
            obtaDexTextBox box = new obtaDexTextBox("txt" + i);
            box.DataField = fields[i];
            box.Left = 160 * i;
            box.Width = 150;
            detail.Controls.Add(box);
        }
        report.Sections.Add(detail);
        return report;
    }

    /// <summary>The texts of one detail box over all pages, joined with commas.</summary>
    static string Read(obtaDexReport report, string box)
    {
        List<string> texts = new List<string>();
        // Both context structs are reused for every page and section, and each lookup below fills
        // them by ref instead of allocating new ones.
        SectionContext section = new SectionContext();
        ControlContext control = new ControlContext();
        for (int p = 0; p < report.Document.Pages.MaxPages; p++)
        {
            Page page = report.Document.Pages.GetPage(p);
            // The loop ends when SectionContext returns false; only Detail sections are read, so a
            // box with the same name in a header or footer is never counted.
            for (int s = 0; page.SectionContext(ref section, s); s++)
                if (section.SectionType == SectionType.Detail && section.GetControlContext(ref control, box, false))
                    texts.Add(control.Text);
        }
        // Four detail rows give "Cherry,Apple,Bread,Date"; no detail rows give an empty string,
        // since Join over an empty list is empty.
        return string.Join(",", texts);
    }

    /// <summary>
    /// Returns a table named Items with columns Name (string) and Qty (int), holding the four rows
    /// in array order.
    /// </summary>
    static DataTable Table()
    {
        DataTable table = new DataTable("Items");
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Qty", typeof(int));
        for (int i = 0; i < Names.Length; i++)
            table.Rows.Add(Names[i], Qtys[i]);
        return table;
    }

    /// <summary>
    /// Each case binds one kind of DataSource to the same two boxes and expects rows in source
    /// order; only DataView differs, because its filter and sort change which rows come out and in
    /// what order.
    /// </summary>
    [Theory]
    [InlineData("DataSet", "Cherry,Apple,Bread,Date", "3,5,0,7")]
    [InlineData("DataTable", "Cherry,Apple,Bread,Date", "3,5,0,7")]
    [InlineData("DataView", "Apple,Cherry,Date", "5,3,7")]
    [InlineData("IDataReader", "Cherry,Apple,Bread,Date", "3,5,0,7")]
    [InlineData("IList", "Cherry,Apple,Bread,Date", "3,5,0,7")]
    [InlineData("Xml", "Cherry,Apple,Bread,Date", "3,5,0,7")]
    [InlineData("External", "Cherry,Apple,Bread,Date", "3,5,0,7")]
    public void EachSourceKindFillsTheDetailRows(string kind, string names, string qtys)
    {
        obtaDexReport report = NewReport("Name", "Qty");
        if (kind == "DataSet")
        {
            DataSet set = new DataSet();
            set.Tables.Add(Table());
            // An empty second table is added after Items, and the expected rows still come from
            // Items, the first table.
            set.Tables.Add(new DataTable("Ignored"));
            report.DataSource = set;
        }
        else if (kind == "DataTable")
            report.DataSource = Table();
        else if (kind == "DataView")
            report.DataSource = new DataView(Table(), "Qty > 0", "Name", DataViewRowState.CurrentRows);
        else if (kind == "IDataReader")
            report.DataSource = Table().CreateDataReader();
        else if (kind == "IList")
        {
            List<Item> items = new List<Item>();
            for (int i = 0; i < Names.Length; i++)
                items.Add(new Item { Name = Names[i], Qty = Qtys[i] });
            // Name and Qty are read from Item properties; Maker stays null here because no box
            // binds to it.
            report.DataSource = new IListDataSource(items);
        }
        else if (kind == "Xml")
        {
            // Name as an attribute, Qty as a child element; the Note on one record only is
            // skipped by the report but must not shift the others.
            XmlDocument doc = new XmlDocument();
            // Apple's Note element comes before its Qty, so a reader that matches children by
            // position instead of by name would read the wrong value.
            doc.LoadXml("<Items><Item Name='Cherry'><Qty>3</Qty></Item><Item Name='Apple'><Note>x</Note><Qty>5</Qty></Item>"
                + "<Item Name='Bread'><Qty>0</Qty></Item><Item Name='Date'><Qty>7</Qty></Item></Items>");
            report.DataSource = new XmlDataSource(doc, "/Items/Item");
        }
        else
        {
            ExternalDataSource external = new ExternalDataSource();
            // The external source gets only a schema; the DataFetch handler below supplies every
            // row.
            external.AddDataFieldSchema("Name", TypeCode.String);
            external.AddDataFieldSchema("Qty", TypeCode.Int32);
            int next = 0;
            report.DataFetch += delegate
            {
                // next counts the rows handed out: calls one to four fill rows 0 to 3 and advance
                // next, and the fifth call finds next equal to 4 and sets EOF instead of filling
                // fields.
                if (next == Names.Length) { report.EOF = true; return; }
                report.Fields["Name"].Value = Names[next];
                report.Fields["Qty"].Value = Qtys[next++];
            };
            report.DataSource = external;
        }
        report.Generate();
        Assert.Equal(names, Read(report, "txt0"));
        Assert.Equal(qtys, Read(report, "txt1"));
    }

    [Fact]
    public void IListReadsDottedPropertyPaths()
    {
        List<Item> items = new List<Item>
        {
            new Item { Name = "Cherry", Maker = new Maker { City = "Oslo" } },
            new Item { Name = "Apple", Maker = new Maker { City = "Lima" } },
            new Item { Name = "Bread", Maker = new Maker { City = "Rome" } },
        };
        IListDataSource source = new IListDataSource(items);
        // The dotted path is added to the schema by hand before a box binds to it, so the report
        // knows the nested field exists.
        source.DataFieldSchemaList.Add(new DataFieldSchema("Maker.City", TypeCode.String));
        obtaDexReport report = NewReport("Name", "Maker.City");
        report.DataSource = source;
        report.Generate();
        Assert.Equal("Cherry,Apple,Bread", Read(report, "txt0"));
        Assert.Equal("Oslo,Lima,Rome", Read(report, "txt1"));
    }

    [Fact]
    public void OdbcDataAdapterRunsItsSelectCommandOnPostgres()
    {
        // The connection string comes from DATAREPORTS_ODBC when it is set; otherwise a local
        // default is used.
        string cs = Environment.GetEnvironmentVariable("DATAREPORTS_ODBC")
            ?? "Driver={PostgreSQL Unicode};Server=localhost;Port=5432;Database=datareports;Uid=datareports;Pwd=datareports;";
        OdbcConnection conn = new OdbcConnection(cs);
        conn.Open();
        // The table is emptied and refilled with ids 1 to 4, so ORDER BY id below reproduces the
        // array order on every run.
        new OdbcCommand("DELETE FROM items", conn).ExecuteNonQuery();
        for (int i = 0; i < Names.Length; i++)
        {
            OdbcCommand insert = new OdbcCommand("INSERT INTO items (id, name, qty) VALUES (?, ?, ?)", conn);
            // ODBC binds ? placeholders by position, so these parameters must be added in column
            // order; their names play no part in the matching.
            insert.Parameters.AddWithValue("id", i + 1);
            insert.Parameters.AddWithValue("name", Names[i]);
            insert.Parameters.AddWithValue("qty", Qtys[i]);
            insert.ExecuteNonQuery();
        }
        // The connection is closed before Generate, and the last assertion checks that it is
        // closed again afterwards, so the adapter leaves it as it found it.
        conn.Close();

        // qty > 0 with the parameter 0 drops Bread, leaving Cherry, Apple, Date in id order.
        OdbcDataAdapter adapter = new OdbcDataAdapter("SELECT name, qty FROM items WHERE qty > ? ORDER BY id", conn);
        adapter.SelectCommand.Parameters.AddWithValue("qty", 0);
        obtaDexReport report = NewReport("Name", "Qty");
        report.DataAdapter = adapter;
        report.Generate();
        Assert.Equal("Cherry,Apple,Date", Read(report, "txt0"));
        Assert.Equal("3,5,7", Read(report, "txt1"));
        Assert.Equal(ConnectionState.Closed, conn.State);
    }

    [Fact]
    public void EventsFireInOrderAndPageInitializeCanChangeThatPage()
    {
        List<string> log = new List<string>();
        obtaDexReport report = NewReport("Name", "Qty");
        ((Detail)report.Sections[0]).NewPage = NewPage.After;
        DataTable table = Table();
        // Removing index 3 drops Date, leaving three rows.
        table.Rows.RemoveAt(3);
        report.DataSource = table;
        report.ReportStart += delegate { log.Add("ReportStart"); };
        report.DataInitialize += delegate { log.Add("DataInitialize"); };
        report.DataFetch += delegate { log.Add("DataFetch"); };
        report.NoData += delegate { log.Add("NoData"); };
        report.ReportEnd += delegate { log.Add("ReportEnd"); };
        report.PageInitialize += (sender, e) =>
        {
            log.Add("Page" + e.PageNumber);
            SectionContext section = new SectionContext();
            ControlContext control = new ControlContext();
            // PageNumber starts at 1 while GetPage takes a zero-based index, hence the -1; section
            // 0 is that page's detail, and writing txt1's Value replaces the printed quantity.
            report.Document.Pages.GetPage(e.PageNumber - 1).SectionContext(ref section, 0);
            section.GetControlContext(ref control, "txt1", false);
            control.Value = "p" + e.PageNumber;
        };
        report.Generate();
        // All three DataFetch calls come before any PageInitialize, and NoData never fires because
        // the table has rows.
        Assert.Equal("ReportStart,DataInitialize,DataFetch,DataFetch,DataFetch,Page1,Page2,Page3,ReportEnd", string.Join(",", log));
        Assert.Equal("Cherry,Apple,Bread", Read(report, "txt0"));
        Assert.Equal("p1,p2,p3", Read(report, "txt1"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NoSourceOrNoRowsRaisesNoDataAndStillMakesAPage(bool emptyTable)
    {
        List<string> log = new List<string>();
        obtaDexReport report = NewReport("Name");
        if (emptyTable)
            report.DataSource = Table().Clone();
        report.ReportStart += delegate { log.Add("ReportStart"); };
        report.DataInitialize += delegate { log.Add("DataInitialize"); };
        report.DataFetch += delegate { log.Add("DataFetch"); };
        report.NoData += delegate { log.Add("NoData"); };
        report.ReportEnd += delegate { log.Add("ReportEnd"); };
        report.Generate();
        // Neither case reaches DataFetch; NoData fires between DataInitialize and ReportEnd, and
        // one page is still produced.
        Assert.Equal("ReportStart,DataInitialize,NoData,ReportEnd", string.Join(",", log));
        Assert.Equal(1, report.Document.Pages.MaxPages);
    }

    [Fact]
    public void EmptyTableStillPrintsTheReportFooter()
    {
        obtaDexReport report = NewReport("Name");
        report.DataSource = Table().Clone();
        ReportFooter footer = new ReportFooter("Footer");
        obtaDexLabel end = new obtaDexLabel("end");
        end.Text = "End";
        footer.Controls.Add(end);
        report.Sections.Add(footer);
        report.Generate();
        Assert.Equal(1, report.Document.Pages.MaxPages);
        // With no detail rows, the report footer label is the only text on the single page.
        Assert.Equal(new[] { "End" }, ReportTests.PageTexts(report.Document));
    }

    [Fact]
    public void DataFetchReadsCurrentValuesIntoCalculatedAndLookupFields()
    {
        DataTable lookup = new DataTable();
        lookup.Columns.Add("Key", typeof(string));
        lookup.Columns.Add("Color", typeof(string));
        lookup.Rows.Add("Apple", "green");
        lookup.Rows.Add("Cherry", "red");
        obtaDexReport report = NewReport("Label");
        report.LookupTable = lookup;
        // Label is a calculated field, not a table column, so it is added to Fields before the box
        // can bind to it and before DataFetch sets it.
        report.Fields.Add("Label", TypeCode.String);
        report.DataSource = Table();
        report.DataFetch += delegate
        {
            // GetCurrentDBValue takes a column name or an index (1 is Qty, 0 is Name); for Cherry
            // this gives "Cherry/3/red", and for keys missing from the lookup (Bread, Date) the
            // result is -1, as the expected string shows.
            report.Fields["Label"].Value = report.GetCurrentDBValue("Name") + "/" + report.GetCurrentDBValue(1)
                + "/" + report.LookupValueByKey((string)report.GetCurrentDBValue(0), "Color");
        };
        report.Generate();
        Assert.Equal("Cherry/3/red,Apple/5/green,Bread/0/-1,Date/7/-1", Read(report, "txt0"));
    }
}
