/*
 * ScriptEditor: the dialog in which a report's script is edited (Helper.ScriptEdit), with a
 * language choice, a check that lists compile errors, and an insert of event method stubs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataReports
{
    /// <summary>
    /// Edits a report script. Helper.ScriptEdit calls Initialize, shows the dialog and, on OK,
    /// takes rtfScript.Text and Lang. Event methods follow ScriptEngine's ObjectName_Method
    /// convention; the Insert button writes an empty one for the chosen object and event.
    /// </summary>
    internal class ScriptEditor : Form
    {
        /// <summary>
        /// The events offered for the object named "Report"; any other object, such as a section,
        /// gets SectionMethods instead, as chosen in OnObjectChanged.
        /// </summary>
        private static readonly Methods[] ReportMethods =
            { Methods.Start, Methods.End, Methods.DataInitialize, Methods.NoData, Methods.DataFetch, Methods.PageInitialize };
        private static readonly Methods[] SectionMethods = { Methods.Initialize, Methods.OnPrint };

        internal RichTextBox rtfScript;
        private ComboBox cboLang;
        private ComboBox cboObject;
        private ComboBox cboEvent;
        private ListView lvErrors;
        private Label lblStatus;
        /// <summary>
        /// Set only by Initialize and passed by reference to Helper.CompileScript on each Check, so
        /// they stay null until Initialize has run.
        /// </summary>
        private string[] _refAssemblies;
        private string[] _refNamespaces;

        public ScriptEditor()
        {
            Text = "Script Editor";
            ClientSize = new Size(760, 540);
            StartPosition = FormStartPosition.CenterParent;

            FlowLayoutPanel top = new FlowLayoutPanel();
            top.Dock = DockStyle.Top;
            top.Height = 34;
            top.Padding = new Padding(4);
            // Index 0 is C# and index 1 is VB; Lang and Initialize both rely on this order.
            cboLang = NewCombo(top, 80);
            cboLang.Items.AddRange(new object[] { "C#", "VB" });
            cboLang.SelectedIndex = 0;
            cboObject = NewCombo(top, 160);
            // Attached before Initialize fills the objects, so selecting the first object there
            // also fills the event list.
            cboObject.SelectedIndexChanged += new EventHandler(OnObjectChanged);
            cboEvent = NewCombo(top, 130);
            NewButton(top, "Insert", new EventHandler(OnInsert));
            NewButton(top, "Check", new EventHandler(OnCheck));
            lblStatus = new Label();
            lblStatus.AutoSize = true;
            lblStatus.Margin = new Padding(8, 8, 3, 3);
            top.Controls.Add(lblStatus);

            rtfScript = new RichTextBox();
            rtfScript.Dock = DockStyle.Fill;
            rtfScript.AcceptsTab = true;
            rtfScript.WordWrap = false;
            rtfScript.Font = new Font(FontFamily.GenericMonospace, 10f);

            lvErrors = new ListView();
            lvErrors.Dock = DockStyle.Bottom;
            lvErrors.Height = 110;
            lvErrors.View = View.Details;
            lvErrors.FullRowSelect = true;
            lvErrors.Columns.Add("Error", 620);
            lvErrors.Columns.Add("Line", 80);

            FlowLayoutPanel bottom = new FlowLayoutPanel();
            bottom.Dock = DockStyle.Bottom;
            bottom.Height = 36;
            bottom.FlowDirection = FlowDirection.RightToLeft;
            bottom.Padding = new Padding(4);
            // The panel flows right to left, so Cancel, added first, sits at the right edge with
            // OK to its left; each button closes the dialog with its DialogResult.
            Button cancel = NewButton(bottom, "Cancel", null);
            cancel.DialogResult = DialogResult.Cancel;
            Button ok = NewButton(bottom, "OK", null);
            ok.DialogResult = DialogResult.OK;
            CancelButton = cancel;

            // Docking works from the last added control back, so top docks first, then bottom,
            // then lvErrors above bottom, and rtfScript, added first, fills the space left.
            Controls.Add(rtfScript);
            Controls.Add(lvErrors);
            Controls.Add(bottom);
            Controls.Add(top);
        }

        /// <summary>
        /// The language chosen in the dialog.
        /// </summary>
        public ScriptLanguage Lang
        {
            // Any index other than 1, including -1, gives CSharp.
            get { return cboLang.SelectedIndex == 1 ? ScriptLanguage.VB : ScriptLanguage.CSharp; }
        }

        /// <summary>
        /// Shows the script and its language; <paramref name="names"/> are the objects ("Report"
        /// and section names) offered for Insert. The references are used by Check.
        /// </summary>
        public void Initialize(string[] names, ref ScriptLanguage lang, ref string script, ref string[] refAssemblies, ref string[] refNamespaces)
        {
            cboLang.SelectedIndex = lang == ScriptLanguage.VB ? 1 : 0;
            rtfScript.Text = script ?? string.Empty;
            _refAssemblies = refAssemblies;
            _refNamespaces = refNamespaces;
            cboObject.Items.Clear();
            // With null or empty names the object list stays empty, so no event list is built and
            // Insert does nothing.
            if (names != null)
                cboObject.Items.AddRange(names);
            // Setting the index raises SelectedIndexChanged, which fills cboEvent for this object.
            if (cboObject.Items.Count > 0)
                cboObject.SelectedIndex = 0;
        }

        private void OnObjectChanged(object sender, EventArgs e)
        {
            cboEvent.Items.Clear();
            // The enum values themselves are the items, so OnInsert can cast SelectedItem back to
            // Methods, and the list shows their names.
            foreach (Methods m in IsReport() ? ReportMethods : SectionMethods)
                cboEvent.Items.Add(m);
            cboEvent.SelectedIndex = 0;
        }

        private bool IsReport()
        {
            // Ignores case, so an object named "report" also gets the report events.
            return string.Equals(cboObject.Text, "Report", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes an empty ObjectName_Method at the caret, with the sender type the event passes.
        /// </summary>
        private void OnInsert(object sender, EventArgs e)
        {
            if (cboObject.SelectedIndex < 0 || cboEvent.SelectedIndex < 0)
                return;
            Methods m = (Methods)cboEvent.SelectedItem;
            // For example, object "Detail" with OnPrint gives SectionContext as the sender, while
            // every event of "Report" gets obtaDexReport.
            string senderType = IsReport() ? "obtaDexReport" : m == Methods.OnPrint ? "SectionContext" : "Section";
            // Only the report offers PageInitialize, so only report stubs get PageInitializeArgs.
            string argsType = m == Methods.PageInitialize ? "PageInitializeArgs" : "EventArgs";
            // Concatenating the enum gives its name, e.g. "Detail" and OnPrint make
            // "Detail_OnPrint".
            string name = cboObject.Text + "_" + m;
            string stub = Lang == ScriptLanguage.VB
                ? "Sub " + name + "(sender As " + senderType + ", e As " + argsType + ")\n\nEnd Sub\n"
                : "void " + name + "(" + senderType + " sender, " + argsType + " e)\n{\n\n}\n";
            // Replaces any selected text, or inserts at the caret when nothing is selected.
            rtfScript.SelectedText = stub;
        }

        private void OnCheck(object sender, EventArgs e)
        {
            string script = rtfScript.Text;
            // Compiles a copy of the text, so the editor's contents are not changed; on failure
            // lvErrors holds one row per error, and the status shows that row count.
            bool ok = Helper.CompileScript(ref lvErrors, Lang, ref script, ref _refAssemblies, ref _refNamespaces);
            lblStatus.Text = ok ? "No errors" : lvErrors.Items.Count + " error(s)";
        }

        private static ComboBox NewCombo(Control parent, int width)
        {
            ComboBox cbo = new ComboBox();
            // DropDownList lets the user only pick listed items, so Text always matches an entry.
            cbo.DropDownStyle = ComboBoxStyle.DropDownList;
            cbo.Width = width;
            parent.Controls.Add(cbo);
            return cbo;
        }

        private static Button NewButton(Control parent, string text, EventHandler click)
        {
            Button btn = new Button();
            btn.Text = text;
            if (click != null)
                btn.Click += click;
            parent.Controls.Add(btn);
            return btn;
        }
    }
}
