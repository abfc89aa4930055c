/*
 * Example: mono Example.exe [layout.xml] [data.xml] [outdir]
 * Loads the layout (or builds one in code), reads the data with DataSet.ReadXml (or uses a small
 * built-in table), generates the report, writes each page to outdir/page-N.png, saves the layout
 * it used to outdir/layout.xml and prints the page count. Pass "" to skip an argument.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using DataReports;

class Program
{
    /// <summary>
    /// Document.PrintPage draws a Display-unit Graphics at 96 units per inch.
    /// </summary>
    const float Dpi = 96f;

    static int Main(string[] args)
    {
        string layout = args.Length > 0 && args[0].Length > 0 ? args[0] : null;
        string data = args.Length > 1 && args[1].Length > 0 ? args[1] : null;
        string outdir = args.Length > 2 && args[2].Length > 0 ? args[2] : "out";
        // Skipped inputs are null and pass this check, but any named file must exist; the check
        // runs before the output folder is created, so a bad path leaves nothing behind.
        foreach (string file in new[] { layout, data })
            if (file != null && !File.Exists(file))
            {
                Console.Error.WriteLine("file not found: " + file);
                return 1;
            }
        Directory.CreateDirectory(outdir);

        DataSet ds = new DataSet();
        if (data != null)
            ds.ReadXml(data);
        else
            ds.Tables.Add(BuiltInTable());

        obtaDexReport report = new obtaDexReport();
        // With no layout file, the columns of the first table drive the built layout, whether that
        // table came from the XML or is the built-in one.
        if (layout != null)
            report.LoadLayout(layout);
        else
            BuildLayout(report, ds.Tables[0]);
        // The layout is saved before the data source is set or the report is generated.
        report.SaveLayout(Path.Combine(outdir, "layout.xml"));

        report.DataSource = ds;
        report.Generate();

        Document doc = report.Document;
        // Page indexes start at 0 while file names start at 1, so page 0 becomes page-1.png.
        for (int i = 0; i < doc.Pages.MaxPages; i++)
        {
            // The page size is multiplied by 96 and truncated to whole pixels, so a width of 8.5
            // gives 816 pixels and a height of 11 gives 1056.
            using (Bitmap bmp = new Bitmap((int)(doc.PageWidth * Dpi), (int)(doc.PageHeight * Dpi)))
            {
                bmp.SetResolution(Dpi, Dpi);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // A new Bitmap starts fully transparent, so clearing it gives the PNG a white
                    // page background.
                    g.Clear(Color.White);
                    g.PageUnit = GraphicsUnit.Display;
                    doc.PrintPage(g, i, 0);
                }
                // The PNG is written after the Graphics is disposed.
                bmp.Save(Path.Combine(outdir, "page-" + (i + 1) + ".png"), System.Drawing.Imaging.ImageFormat.Png);
            }
        }
        Console.WriteLine("pages: " + doc.Pages.MaxPages);
        return 0;
    }

    /// <summary>
    /// Holds six products whose Price is 1.25 times their Id, so Flour, with Id 6, costs 7.50.
    /// </summary>
    static DataTable BuiltInTable()
    {
        DataTable t = new DataTable("Products");
        t.Columns.Add("Id", typeof(int));
        t.Columns.Add("Name", typeof(string));
        t.Columns.Add("Price", typeof(decimal));
        string[] names = { "Apples", "Bread", "Cheese", "Dates", "Eggs", "Flour" };
        for (int i = 0; i < names.Length; i++)
            t.Rows.Add(i + 1, names[i], 1.25m * (i + 1));
        return t;
    }

    /// <summary>
    /// Positions and sizes are in pixels at 96 per inch, multiples of 1/8 inch, which a layout file
    /// (1/1000 inch) keeps exactly.
    /// </summary>
    static void BuildLayout(obtaDexReport report, DataTable table)
    {
        ReportHeader rh = new ReportHeader("ReportHeader");
        rh.Height = 48;
        obtaDexLabel title = new obtaDexLabel("lblTitle");
        title.Text = "Report of " + table.TableName;
        title.TextFont = new Font("Arial", 16f, FontStyle.Bold);
        title.Width = 480;
        title.Height = 36;
        rh.Controls.Add(title);

        PageHeader ph = new PageHeader("PageHeader");
        Detail detail = new Detail("Detail");
        ph.Height = 24;
        detail.Height = 24;
        // Each column moves the next one 168 pixels (1.75 inch), which is 144 for the field plus a
        // 24-pixel gap. With three columns the lefts are 0, 168 and 336, and the last column ends
        // at 480, the title's width.
        float left = 0;
        foreach (DataColumn column in table.Columns)
        {
            // A header label and its text box share the column name after their prefix and sit at
            // the same Left, so each header lines up over its values.
            obtaDexLabel header = new obtaDexLabel("lbl" + column.ColumnName);
            header.Text = column.ColumnName;
            header.TextFont = new Font("Arial", 10f, FontStyle.Bold);
            header.Left = left;
            header.Width = 144;
            header.Height = 24;
            ph.Controls.Add(header);

            obtaDexTextBox box = new obtaDexTextBox("txt" + column.ColumnName);
            box.DataField = column.ColumnName;
            box.Left = left;
            box.Width = 144;
            box.Height = 24;
            detail.Controls.Add(box);
            left += 168;
        }

        PageFooter pf = new PageFooter("PageFooter");
        pf.Height = 24;
        obtaDexLabel footer = new obtaDexLabel("lblFooter");
        footer.Text = "DataReports example";
        footer.Width = 288;
        footer.Height = 24;
        pf.Controls.Add(footer);

        report.Sections.Add(rh);
        report.Sections.Add(ph);
        report.Sections.Add(detail);
        report.Sections.Add(pf);
    }
}
