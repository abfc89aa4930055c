/*
 * ScriptEditor: the dialog in which a report's script is edited (Helper.ScriptEdit_zm), with a
 * language choice, a check that lists compile errors, and an insert of event method stubs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataReports
{
    /// <summary>
    /// Edits a report script. Helper.ScriptEdit_zm calls Initialize, shows the dialog and, on OK,
    /// takes rtfScript.Text and Lang. Event methods follow ScriptEngine's ObjectName_Method
    /// convention; the Insert button writes an empty one for the chosen object and event.
    /// </summary>
    internal class ScriptEditor : Form
    {
        private static readonly Methods[] ReportMethods_pm =
            { Methods.Start, Methods.End, Methods.DataInitialize, Methods.NoData, Methods.DataFetch, Methods.PageInitialize };
        private static readonly Methods[] SectionMethods_pm = { Methods.Initialize, Methods.OnPrint };

        internal RichTextBox rtfScript;
        private ComboBox cboLang_pm;
        private ComboBox cboObject_pm;
        private ComboBox cboEvent_pm;
        private ListView lvErrors_pm;
        private Label lblStatus_pm;
        private string[] refAssemblies_pm;
        private string[] refNamespaces_pm;

        public ScriptEditor()
        {
            Text = "Script Editor";
            ClientSize = new Size(760, 540);
            StartPosition = FormStartPosition.CenterParent;

            FlowLayoutPanel top_pm = new FlowLayoutPanel();
            top_pm.Dock = DockStyle.Top;
            top_pm.Height = 34;
            top_pm.Padding = new Padding(4);
            cboLang_pm = NewCombo_pm(top_pm, 80);
            cboLang_pm.Items.AddRange(new object[] { "C#", "VB" });
            cboLang_pm.SelectedIndex = 0;
            cboObject_pm = NewCombo_pm(top_pm, 160);
            cboObject_pm.SelectedIndexChanged += new EventHandler(OnObjectChanged_pm);
            cboEvent_pm = NewCombo_pm(top_pm, 130);
            NewButton_pm(top_pm, "Insert", new EventHandler(OnInsert_pm));
            NewButton_pm(top_pm, "Check", new EventHandler(OnCheck_pm));
            lblStatus_pm = new Label();
            lblStatus_pm.AutoSize = true;
            lblStatus_pm.Margin = new Padding(8, 8, 3, 3);
            top_pm.Controls.Add(lblStatus_pm);

            rtfScript = new RichTextBox();
            rtfScript.Dock = DockStyle.Fill;
            rtfScript.AcceptsTab = true;
            rtfScript.WordWrap = false;
            rtfScript.Font = new Font(FontFamily.GenericMonospace, 10f);

            lvErrors_pm = new ListView();
            lvErrors_pm.Dock = DockStyle.Bottom;
            lvErrors_pm.Height = 110;
            lvErrors_pm.View = View.Details;
            lvErrors_pm.FullRowSelect = true;
            lvErrors_pm.Columns.Add("Error", 620);
            lvErrors_pm.Columns.Add("Line", 80);

            FlowLayoutPanel bottom_pm = new FlowLayoutPanel();
            bottom_pm.Dock = DockStyle.Bottom;
            bottom_pm.Height = 36;
            bottom_pm.FlowDirection = FlowDirection.RightToLeft;
            bottom_pm.Padding = new Padding(4);
            Button cancel_pm = NewButton_pm(bottom_pm, "Cancel", null);
            cancel_pm.DialogResult = DialogResult.Cancel;
            Button ok_pm = NewButton_pm(bottom_pm, "OK", null);
            ok_pm.DialogResult = DialogResult.OK;
            CancelButton = cancel_pm;

            Controls.Add(rtfScript);
            Controls.Add(lvErrors_pm);
            Controls.Add(bottom_pm);
            Controls.Add(top_pm);
        }

        /// <summary>
        /// The language chosen in the dialog.
        /// </summary>
        public ScriptLanguage Lang
        {
            get { return cboLang_pm.SelectedIndex == 1 ? ScriptLanguage.VB : ScriptLanguage.CSharp; }
        }

        /// <summary>
        /// Shows the script and its language; <paramref name="names"/> are the objects ("Report"
        /// and section names) offered for Insert. The references are used by Check.
        /// </summary>
        public void Initialize(string[] names, ref ScriptLanguage lang, ref string script, ref string[] refAssemblies, ref string[] refNamespaces)
        {
            cboLang_pm.SelectedIndex = lang == ScriptLanguage.VB ? 1 : 0;
            rtfScript.Text = script ?? string.Empty;
            refAssemblies_pm = refAssemblies;
            refNamespaces_pm = refNamespaces;
            cboObject_pm.Items.Clear();
            if (names != null)
                cboObject_pm.Items.AddRange(names);
            if (cboObject_pm.Items.Count > 0)
                cboObject_pm.SelectedIndex = 0;
        }

        private void OnObjectChanged_pm(object sender, EventArgs e)
        {
            cboEvent_pm.Items.Clear();
            foreach (Methods m in IsReport_pm() ? ReportMethods_pm : SectionMethods_pm)
                cboEvent_pm.Items.Add(m);
            cboEvent_pm.SelectedIndex = 0;
        }

        private bool IsReport_pm()
        {
            return string.Equals(cboObject_pm.Text, "Report", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes an empty ObjectName_Method at the caret, with the sender type the event passes.
        /// </summary>
        private void OnInsert_pm(object sender, EventArgs e)
        {
            if (cboObject_pm.SelectedIndex < 0 || cboEvent_pm.SelectedIndex < 0)
                return;
            Methods m = (Methods)cboEvent_pm.SelectedItem;
            string senderType_pm = IsReport_pm() ? "obtaDexReport" : m == Methods.OnPrint ? "SectionContext" : "Section";
            string argsType_pm = m == Methods.PageInitialize ? "PageInitializeArgs" : "EventArgs";
            string name_pm = cboObject_pm.Text + "_" + m;
            string stub_pm = Lang == ScriptLanguage.VB
                ? "Sub " + name_pm + "(sender As " + senderType_pm + ", e As " + argsType_pm + ")\n\nEnd Sub\n"
                : "void " + name_pm + "(" + senderType_pm + " sender, " + argsType_pm + " e)\n{\n\n}\n";
            rtfScript.SelectedText = stub_pm;
        }

        private void OnCheck_pm(object sender, EventArgs e)
        {
            string script_pm = rtfScript.Text;
            bool ok_pm = Helper.CompileScript(ref lvErrors_pm, Lang, ref script_pm, ref refAssemblies_pm, ref refNamespaces_pm);
            lblStatus_pm.Text = ok_pm ? "No errors" : lvErrors_pm.Items.Count + " error(s)";
        }

        private static ComboBox NewCombo_pm(Control parent_pm, int width_pm)
        {
            ComboBox cbo_pm = new ComboBox();
            cbo_pm.DropDownStyle = ComboBoxStyle.DropDownList;
            cbo_pm.Width = width_pm;
            parent_pm.Controls.Add(cbo_pm);
            return cbo_pm;
        }

        private static Button NewButton_pm(Control parent_pm, string text_pm, EventHandler click_pm)
        {
            Button btn_pm = new Button();
            btn_pm.Text = text_pm;
            if (click_pm != null)
                btn_pm.Click += click_pm;
            parent_pm.Controls.Add(btn_pm);
            return btn_pm;
        }
    }
}
