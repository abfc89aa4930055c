/*
 * Drives the report's design-time support the way a forms designer would, checking results through
 * the edited objects and the rendered pixels. EditContext plays the property grid's role: it hands
 * editors their context and drop-down service, picks a chosen item, and writes the edited value
 * back. Dialog-based editors are tested by putting a prepared dialog into the editor's static
 * field; the dialog's Shown handler clicks through it, and a finally block clears the field. Other
 * tests cover the unit converters, the layout round trip of images, the embedded toolbox bitmaps,
 * the flat button's hover, pressed and checked looks, temp files written for image bytes, and
 * message box routing.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DataReports;
using Xunit;

/// <summary>
/// Design-time pieces as a forms designer uses them: property editors and converters on a
/// report sited on a DesignSurface, the list and format dialogs, toolbox bitmaps, the flat button.
/// </summary>
public class DesignTests
{
    /// <summary>
    /// The root designer a designer application supplies (its own lives in DataReports.Design).
    /// </summary>
    class RootDesigner : ComponentDesigner, IRootDesigner
    {
        /// <summary>
        /// Only the default view technology is offered, and GetView returns an empty control, so
        /// DesignSurface can load a root component without a real designer view.
        /// </summary>
        public ViewTechnology[] SupportedTechnologies { get { return new[] { ViewTechnology.Default }; } }
        public object GetView(ViewTechnology technology) { return new Control(); }
    }

    /// <summary>
    /// What the property grid hands an editor: the edited property and object, and the
    /// drop-down service, which picks the item named Pick and records the items offered.
    /// </summary>
    class EditContext : ITypeDescriptorContext, IWindowsFormsEditorService
    {
        public object Instance { get; set; }
        public PropertyDescriptor PropertyDescriptor { get; set; }
        public IContainer Container { get { return null; } }
        /// <summary>
        /// Pick is the item DropDownControl selects; Offered holds the items the editor put in the
        /// list, captured before the selection is made.
        /// </summary>
        public string Pick;
        public string[] Offered;
        /// <summary>
        /// The context returns itself as the editor service, so drop-downs and dialogs come back
        /// here; any other service comes from the instance's site, or is null when the instance is
        /// not sited.
        /// </summary>
        public object GetService(Type t)
        {
            if (t == typeof(IWindowsFormsEditorService)) return this;
            IComponent c = Instance as IComponent;
            return (c != null && c.Site != null) ? c.Site.GetService(t) : null;
        }
        public void OnComponentChanged() { }
        public bool OnComponentChanging() { return true; }
        /// <summary>
        /// The cast throws for any control that is not a ListBox of strings, and the selection is
        /// made at once rather than waiting for a user.
        /// </summary>
        public void DropDownControl(Control control)
        {
            ListBox lb = (ListBox)control;
            Offered = lb.Items.Cast<string>().ToArray();
            lb.SelectedItem = Pick;
        }
        public void CloseDropDown() { }
        /// <summary>
        /// The dialog is really shown modally, so each test that uses it closes it from the
        /// dialog's own Shown handler.
        /// </summary>
        public DialogResult ShowDialog(Form dialog) { return dialog.ShowDialog(); }

        /// <summary>
        /// Runs the property's editor on its current value and stores the result, as the grid does.
        /// </summary>
        public void Edit(UITypeEditor editor)
        {
            // The current value is read, passed through the editor, and whatever comes back is
            // written, even when it is unchanged.
            PropertyDescriptor.SetValue(Instance, editor.EditValue(this, this, PropertyDescriptor.GetValue(Instance)));
        }
    }

    static EditContext Context(object instance, string property)
    {
        // Going through TypeDescriptor means attributes added at run time, such as editors and
        // converters, are seen the same way the grid sees them.
        return new EditContext { Instance = instance, PropertyDescriptor = TypeDescriptor.GetProperties(instance)[property] };
    }

    /// <summary>
    /// Climbs from the selected item to the root, then searches the items under each category for
    /// the label; First throws when no property has it.
    /// </summary>
    static GridItem Find(PropertyGrid grid, string label)
    {
        GridItem root = grid.SelectedGridItem;
        while (root.Parent != null) root = root.Parent;
        return root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).First(i => i.Label == label);
    }

    [Fact]
    public void DataFieldDropDownOnADesignSurfaceListsTheTableColumns()
    {
        // The added DesignerAttribute lets DesignSurface load obtaDexReport as a root component;
        // the returned provider is removed in finally so later tests see the type without it.
        TypeDescriptionProvider root = TypeDescriptor.AddAttributes(typeof(obtaDexReport), new DesignerAttribute(typeof(RootDesigner), typeof(IRootDesigner)));
        DesignSurface surface = new DesignSurface();
        try
        {
            surface.BeginLoad(typeof(obtaDexReport));
            IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            obtaDexReport report = (obtaDexReport)host.RootComponent;
            DataTable table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Qty", typeof(int));
            report.DataSource = table;
            // Creating the box through the host sites it in the same design container as the
            // report, unlike constructing it with new.
            obtaDexTextBox box = (obtaDexTextBox)host.CreateComponent(typeof(obtaDexTextBox));

            using (Form form = new Form())
            using (PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill })
            {
                form.Controls.Add(grid);
                // The grid is shown in a form so it builds its grid items; Find needs a selected
                // item to start from.
                form.Show();
                grid.SelectedObject = box;
                GridItem item = Find(grid, "DataField");
                EditContext service = Context(box, "DataField");
                service.Pick = "Qty";
                UITypeEditor editor = (UITypeEditor)item.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
                ITypeDescriptorContext ctx = (ITypeDescriptorContext)item;
                Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(ctx));
                item.PropertyDescriptor.SetValue(box, editor.EditValue(ctx, service, item.Value));
                grid.Refresh();

                // The drop-down offered both table columns in column order, and picking Qty
                // updated both the box and the grid's display.
                Assert.Equal(new[] { "Name", "Qty" }, service.Offered);
                Assert.Equal("Qty", box.DataField);
                Assert.Equal("Qty", Find(grid, "DataField").Value);

                // The report's units decide how the grid shows a size: 1 inch in centimetres.
                report.ReportUnits = ReportUnits.Centimeter;
                // 96 is one inch in report units here, so after switching to centimetres the width
                // converter shows 2.54 cm.
                Assert.Equal("2.54 cm", TypeDescriptor.GetProperties(box)["Width"].Converter.ConvertToString(ctx, 96f));
            }
        }
        finally
        {
            surface.Dispose();
            TypeDescriptor.RemoveProvider(root, typeof(obtaDexReport));
        }
    }

    [Fact]
    public void OutputFormatDialogSetsTheChosenFormatAndShowsASample()
    {
        obtaDexTextBox box = new obtaDexTextBox("txt");
        frmOutputFormat dlg = new frmOutputFormat();
        string sample = null;
        dlg.Shown += delegate
        {
            // Selects the first format that starts with "N2 ", reads the sample it produces, then
            // confirms; the handler runs once the dialog is visible, so the modal ShowDialog
            // returns after OK.
            dlg.lbFormats.SelectedIndex = dlg.lbFormats.Items.Cast<string>().ToList().FindIndex(s => s.StartsWith("N2 "));
            sample = dlg.lblSample.Text;
            dlg.cbOK.PerformClick();
        };
        // With the static dialog set, the editor shows this instance; clearing it in finally keeps
        // later edits from reusing a disposed form.
        UITypeEditorOutputFormat.frmOutputFormat = dlg;
        try
        {
            Context(box, "OutputFormat").Edit((UITypeEditor)TypeDescriptor.GetProperties(box)["OutputFormat"].GetEditor(typeof(UITypeEditor)));
        }
        finally
        {
            UITypeEditorOutputFormat.frmOutputFormat = null;
            dlg.Dispose();
        }
        Assert.Equal("N2", box.OutputFormat);
        // The sample is 1234.5678 in N2 under the current culture, for example "1,234.57" with
        // en-US settings.
        Assert.Equal("Sample: " + 1234.5678.ToString("N2"), sample);
    }

    [Fact]
    public void ListEditorAddsMovesAndDeletesScriptNamespaces()
    {
        obtaDexReport report = new obtaDexReport();
        report.ScriptRefNameSpaces = new[] { "System", "System.Data" };
        frmUIListEditor dlg = new frmUIListEditor();
        dlg.Shown += delegate
        {
            // Starting from [System, System.Data], Add gives [System, System.Data, System.Xml],
            // moving index 2 up gives [System, System.Xml, System.Data], and deleting index 0
            // leaves [System.Xml, System.Data].
            ListBox list = (ListBox)dlg.Controls["lbGroupOrder"];
            dlg.Controls["tbxNewItem"].Text = "System.Xml";
            dlg.cbAdd.PerformClick();
            list.SelectedIndex = 2;
            dlg.cbMoveUp.PerformClick();
            list.SelectedIndex = 0;
            dlg.cbDelete.PerformClick();
            dlg.cbOK.PerformClick();
        };
        UITypeEditorList.frmListEditor = dlg;
        try
        {
            EditContext ctx = Context(report, "ScriptRefNameSpaces");
            ctx.Edit((UITypeEditor)ctx.PropertyDescriptor.GetEditor(typeof(UITypeEditor)));
            // The dialog title is the name of the edited property.
            Assert.Equal("ScriptRefNameSpaces", dlg.Text);
            Assert.NotNull(dlg.cbMoveUp.Image);
        }
        finally
        {
            UITypeEditorList.frmListEditor = null;
            dlg.Dispose();
        }
        Assert.Equal(new[] { "System.Xml", "System.Data" }, report.ScriptRefNameSpaces);
    }

    /// <summary>
    /// perInch is how many of each converter's units make an inch: 100 for paper size, 1 for
    /// margins and 96 for report units; both texts parse to that value, and it prints back in
    /// inches.
    /// </summary>
    [Theory]
    [InlineData(typeof(TypeConverterPaperSize), 100f)]
    [InlineData(typeof(TypeConverterMargin), 1f)]
    [InlineData(typeof(TypeConverterReportUnit), 96f)]
    public void UnitConvertersReadCentimetresAndInchesAlike(Type converter, float perInch)
    {
        TypeConverter conv = (TypeConverter)Activator.CreateInstance(converter);
        // The centimetre case allows three decimal places of slack, because dividing by 2.54 is
        // not exact in float.
        Assert.Equal(perInch, (float)conv.ConvertFromInvariantString("2.54 cm"), 3);
        Assert.Equal(perInch, (float)conv.ConvertFromInvariantString("1 in"));
        Assert.Equal("1 in", conv.ConvertToInvariantString(perInch));
    }

    [Fact]
    public void PictureAndWatermarkImagesSurviveTheLayout()
    {
        Bitmap bmp = new Bitmap(4, 3);
        // One red pixel at (2, 1) checks that pixel data survives the layout save and load, not
        // just the image size.
        bmp.SetPixel(2, 1, Color.Red);
        obtaDexReport report = new obtaDexReport();
        Detail detail = new Detail("Detail");
        obtaDexPicture pic = new obtaDexPicture("pic");
        pic.Image = bmp;
        detail.Controls.Add(pic);
        report.Sections.Add(detail);
        report.WaterMark.Image = bmp;

        Stream stream = new MemoryStream();
        report.SaveLayout(ref stream);
        // SaveLayout leaves the stream at its end, so Position is reset before LoadLayout reads it
        // from the start.
        stream.Position = 0;
        obtaDexReport loaded = new obtaDexReport();
        loaded.LoadLayout(ref stream);

        foreach (Image img in new[] { ((obtaDexPicture)loaded.Sections["Detail"].Controls["pic"]).Image, loaded.WaterMark.Image })
        {
            Assert.Equal(new Size(4, 3), img.Size);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)img).GetPixel(2, 1).ToArgb());
        }
    }

    [Fact]
    public void MimeTypeIsTheFormatTheImageWasReadFrom()
    {
        string[] names = { "jpg", "gif", "bmp", "tif" };
        System.Drawing.Imaging.ImageFormat[] formats = { System.Drawing.Imaging.ImageFormat.Jpeg, System.Drawing.Imaging.ImageFormat.Gif, System.Drawing.Imaging.ImageFormat.Bmp, System.Drawing.Imaging.ImageFormat.Tiff };
        for (int i = 0; i < names.Length; i++)
        {
            MemoryStream ms = new MemoryStream();
            // Each 4 by 3 bitmap is encoded in one format and decoded again, so GetMimeType sees
            // an image whose raw format is the one it was saved in.
            new Bitmap(4, 3).Save(ms, formats[i]);
            Assert.Equal(names[i], Helper.GetMimeType(Image.FromStream(ms)));
        }
    }

    [Fact]
    public void ExportSettingsShowTheirDescriptions()
    {
        Assert.Equal("Title of the PDF Document.", TypeDescriptor.GetProperties(new PdfExportSettings())["Title"].Description);
    }

    [Fact]
    public void ToolboxBitmapsAreEmbeddedWithATransparentBackground()
    {
        Bitmap[] bitmaps = Helper.ToolBoxBitmap(typeof(obtaDexReport).Assembly);
        // All 13 embedded bitmaps must be 16 by 16.
        Assert.Equal(13, bitmaps.Length);
        Assert.All(bitmaps, b =>
        {
            Assert.Equal(new Size(16, 16), b.Size);
            // Pixel (0, 15), the bottom-left corner, must be fully transparent, and at least one
            // of the 256 pixels must be fully opaque, so an icon can't be blank.
            Assert.Equal(0, b.GetPixel(0, 15).A);
            Assert.Contains(Enumerable.Range(0, 256), i => b.GetPixel(i % 16, i / 16).A == 255);
        });
        // A single resource loaded as 16 by 16 images gives one image, with the same transparent
        // bottom-left corner.
        ImageList list = Helper.LoadImageListStream(typeof(obtaDexReport).Assembly, "DataReports.Design.Resources.Chart.bmp", new Size(16, 16), new Point(0, 0));
        Assert.Equal(1, list.Images.Count);
        Assert.Equal(0, ((Bitmap)list.Images[0]).GetPixel(0, 15).A);
    }

    /// <summary>
    /// Lets the test drive the mouse states a user would.
    /// </summary>
    class TestButton : obtaDexButton
    {
        public TestButton(Color back) : base("b", "tip", back) { }
        /// <summary>
        /// The protected mouse handlers are called directly at point (5, 5), inside the button, so
        /// no real mouse input is needed.
        /// </summary>
        public void Over() { OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0)); }
        public void Down() { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)); }
        public void Leave() { OnMouseLeave(EventArgs.Empty); }
    }

    [Fact]
    public void FlatButtonPaintsItsHoverPressedAndCheckedLooks()
    {
        UIColorTable table = new UIColorTable();
        using (Form form = new Form { BackColor = Color.White })
        using (TestButton b = new TestButton(Color.LightGray) { ColorTable = table, ControlStyle = FlatStyle.Flat })
        {
            form.Controls.Add(b);
            form.Show();
            Assert.Equal(Color.LightGray, b.BackColor);
            // Renders the button into a 24 by 24 bitmap and samples its centre (12, 12), where a
            // gradient background gives a colour between its two ends.
            Func<Color> centre = () =>
            {
                Bitmap shot = new Bitmap(24, 24);
                b.DrawToBitmap(shot, new Rectangle(0, 0, 24, 24));
                return shot.GetPixel(12, 12);
            };
            Color plain = centre();
            b.Over();
            Color hot = centre();
            b.Down();
            Color pressed = centre();
            // Leaving clears hover and press before IsPressed is set, so the last sample shows the
            // checked look alone.
            b.Leave();
            b.IsPressed = true;
            Color check = centre();

            Assert.Equal(Color.LightGray.ToArgb(), plain.ToArgb());
            Assert.True(Near(hot, table.m_ItemHotBackground, table.m_ItemHotBackground2), hot.ToString());
            Assert.True(Near(pressed, table.m_ItemPressedBackground, table.m_ItemPressedBackground2), pressed.ToString());
            Assert.True(Near(check, table.m_ItemCheckedBackground, table.m_ItemCheckedBackground2), check.ToString());
        }
    }

    /// <summary>
    /// True when c lies between the gradient's two colours (each channel, a step of slack).
    /// </summary>
    static bool Near(Color c, Color top, Color bottom)
    {
        // Example: with top R 200 and bottom R 180, any R from 178 to 202 passes; every channel
        // must pass.
        Func<int, int, int, bool> within = (v, a, b) => v >= Math.Min(a, b) - 2 && v <= Math.Max(a, b) + 2;
        return within(c.R, top.R, bottom.R) && within(c.G, top.G, bottom.G) && within(c.B, top.B, bottom.B);
    }

    [Fact]
    public void ImageBytesGoToATempFileWhosePathIsKept()
    {
        byte[] bytes = { 66, 77, 1, 2, 3 };
        obtaDexReport report = new obtaDexReport();
        report.ImageFile1 = bytes;
        report.ImageSignature = bytes;

        foreach (string path in new[] { report.Image1FilePath, report.ImageSignaturePath })
        {
            // Both sides go through GetFullPath with a trailing separator, so the directory
            // comparison ignores differences in form.
            Assert.Equal(Path.GetFullPath(Path.GetTempPath()), Path.GetFullPath(Path.GetDirectoryName(path) + Path.DirectorySeparatorChar));
            Assert.Equal(bytes, File.ReadAllBytes(path));
            // Each temp file is deleted once it is checked, and the two properties must point at
            // different files.
            File.Delete(path);
        }
        Assert.NotEqual(report.Image1FilePath, report.ImageSignaturePath);
    }

    /// <summary>
    /// A stand-in for a program's own message box.
    /// </summary>
    public class CustomBox
    {
        public string Shown;
        /// <summary>
        /// Show has the text, caption, buttons and icon parameters that ShowMessageBox calls, and
        /// records caption and text so the test can check the call.
        /// </summary>
        public DialogResult Show(string text, string caption, MessageBoxButtons b, MessageBoxIcon i) { Shown = caption + ": " + text; return DialogResult.OK; }
    }

    [Fact]
    public void MessageGoesToTheProgramsBoxOrElseToAStandardOne()
    {
        object custom = new CustomBox();
        Helper.ShowMessageBox(ref custom, "text", "caption", MessageBoxButtons.OK, MessageBoxIcon.None);
        Assert.Equal("caption: text", ((CustomBox)custom).Shown);

        // An object without Show falls back to MessageBox.Show, closed here once it is up.
        string seen = null;
        // A Windows Forms timer ticks on the UI thread while MessageBox runs its modal loop, so
        // the handler can find and close the box.
        using (Timer timer = new Timer { Interval = 200 })
        {
            timer.Tick += delegate
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "fallback");
                // Until the box with the caption "fallback" is open, a tick does nothing and waits
                // for the next one.
                if (box == null) return;
                seen = box.Text;
                box.Close();
            };
            timer.Start();
            object noShow = new object();
            Helper.ShowMessageBox(ref noShow, "text", "fallback", MessageBoxButtons.OK, MessageBoxIcon.None);
        }
        Assert.Equal("fallback", seen);
    }
}
