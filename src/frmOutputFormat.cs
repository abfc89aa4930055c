/*
 * Dialog to choose a text box's OutputFormat: pick a common .NET format string from the list or
 * type one, and see a sample value formatted as the report will show it (DocHelper.FormatValue).
 * UITypeEditorOutputFormat shows it from a property grid.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DataReports
{
    /// <summary>
    /// Implements IOutputFormatDialog, so callers show it through ShowDialogEx and read
    /// FormatString. The chosen format lives only in tbxFormat.Text, which the list, the text box
    /// and the sample label all go through.
    /// </summary>
    public class frmOutputFormat : Form, IOutputFormatDialog
    {
        internal Button cbOK;
        internal Button cbCancel;
        internal ListBox lbFormats;
        internal TextBox tbxFormat;
        internal Label lblSample;
        private Label label1;
        private Label label2;

        /// <summary>
        /// The listed formats: format string, what it shows, and whether it formats a date.
        /// </summary>
        private static readonly object[][] formats = new object[][]
        {
            new object[] { "N2", "Number, 2 decimals", false },
            new object[] { "N0", "Number, no decimals", false },
            new object[] { "#,##0.00", "Number with group separator", false },
            new object[] { "0.000", "Number, 3 decimals", false },
            new object[] { "C", "Currency", false },
            new object[] { "P", "Percent", false },
            new object[] { "E2", "Scientific", false },
            new object[] { "d", "Short date", true },
            new object[] { "D", "Long date", true },
            new object[] { "t", "Short time", true },
            new object[] { "T", "Long time", true },
            new object[] { "dd/MM/yyyy", "Day/month/year", true },
            new object[] { "yyyy-MM-dd HH:mm", "ISO date and time", true },
        };

        private static readonly double sampleNumber = 1234.5678;
        private static readonly DateTime sampleDate = new DateTime(2024, 3, 15, 14, 30, 45);

        /// <summary>
        /// A typed format counts as numeric when it is a standard numeric one (a letter and
        /// digits) or uses digit placeholders; otherwise it is taken as a date format.
        /// </summary>
        private static readonly Regex rexNumeric = new Regex(@"^[CcEeFfGgNnPpRr]\d*$|[0#]");

        public frmOutputFormat()
        {
            InitializeComponent();
            // Items are added in the order of formats, so a list index is also an index into
            // formats. lbFormats_SelectedIndexChanged depends on that, so sorting the list or
            // inserting items elsewhere would pick the wrong format.
            foreach (object[] f in formats)
            {
                lbFormats.Items.Add(string.Format("{0}  -  {1}", f[0], f[1]));
            }
        }

        private void InitializeComponent()
        {
            Font font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1 = new Label();
            this.lbFormats = new ListBox();
            this.label2 = new Label();
            this.tbxFormat = new TextBox();
            this.lblSample = new Label();
            this.cbOK = new Button();
            this.cbCancel = new Button();
            this.SuspendLayout();
            this.label1.Font = font;
            this.label1.Location = new Point(16, 12);
            this.label1.Size = new Size(300, 20);
            this.label1.Text = "Formats:";
            this.lbFormats.Font = font;
            this.lbFormats.Location = new Point(16, 34);
            this.lbFormats.Name = "lbFormats";
            this.lbFormats.Size = new Size(328, 196);
            this.lbFormats.SelectedIndexChanged += new EventHandler(this.lbFormats_SelectedIndexChanged);
            this.lbFormats.DoubleClick += new EventHandler(this.lbFormats_DoubleClick);
            this.label2.Font = font;
            this.label2.Location = new Point(16, 238);
            this.label2.Size = new Size(300, 20);
            this.label2.Text = "Format string:";
            this.tbxFormat.BorderStyle = BorderStyle.FixedSingle;
            this.tbxFormat.Font = font;
            this.tbxFormat.Location = new Point(16, 260);
            this.tbxFormat.Name = "tbxFormat";
            this.tbxFormat.Size = new Size(328, 23);
            this.tbxFormat.TextChanged += new EventHandler(this.tbxFormat_TextChanged);
            this.lblSample.Font = font;
            this.lblSample.Location = new Point(16, 292);
            this.lblSample.Name = "lblSample";
            this.lblSample.Size = new Size(328, 20);
            this.cbOK.DialogResult = DialogResult.OK;
            this.cbOK.Font = font;
            this.cbOK.Location = new Point(184, 324);
            this.cbOK.Size = new Size(72, 24);
            this.cbOK.Text = "OK";
            this.cbCancel.DialogResult = DialogResult.Cancel;
            this.cbCancel.Font = font;
            this.cbCancel.Location = new Point(272, 324);
            this.cbCancel.Size = new Size(72, 24);
            this.cbCancel.Text = "Cancel";
            this.AcceptButton = this.cbOK;
            this.CancelButton = this.cbCancel;
            this.ClientSize = new Size(360, 362);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbFormats);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbxFormat);
            this.Controls.Add(this.lblSample);
            this.Controls.Add(this.cbOK);
            this.Controls.Add(this.cbCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOutputFormat";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Output Format";
            this.ResumeLayout(false);
        }

        private void lbFormats_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbFormats.SelectedIndex >= 0)
            {
                // Assigning the text raises tbxFormat_TextChanged, which refreshes the sample, so
                // picking from the list and typing share one path.
                tbxFormat.Text = (string)formats[lbFormats.SelectedIndex][0];
            }
        }

        private void lbFormats_DoubleClick(object sender, EventArgs e)
        {
            if (lbFormats.SelectedIndex >= 0)
            {
                // Setting DialogResult on a modal form closes it, and ShowDialog returns OK just
                // as it does for the OK button.
                this.DialogResult = DialogResult.OK;
            }
        }

        private void tbxFormat_TextChanged(object sender, EventArgs e)
        {
            string format = tbxFormat.Text;
            // Example: with "N2" the listed flag is false, so the number sample is used. With "MMM
            // yyyy" typed, nothing matches the numeric pattern and the date sample is used.
            object sample = IsDateFormat(format) ? (object)sampleDate : sampleNumber;
            lblSample.Text = "Sample: " + DocHelper.FormatValue(ref sample, ref format);
        }

        private static bool IsDateFormat(string format)
        {
            foreach (object[] f in formats)
            {
                // An exact listed string takes its flag from the table; only other text reaches
                // the pattern below.
                if ((string)f[0] == format) return (bool)f[2];
            }
            // An empty string is treated as numeric. Example: "F3" matches the letter-and-digits
            // branch and "0.0%" the placeholder branch, so both get the number sample; "HH:mm"
            // matches neither and gets the date sample.
            return format.Length > 0 && !rexNumeric.IsMatch(format);
        }

        #region IOutputFormatDialog Members

        public string FormatString
        {
            get { return tbxFormat.Text; }
        }

        public DialogResult ShowDialogEx()
        {
            return ShowDialog();
        }

        #endregion
    }
}
