/*
 * The dialog UITypeEditorOutputFormat shows to choose a text box's OutputFormat; frmOutputFormat
 * is the library's own, and a program may set another in UITypeEditorOutputFormat.frmOutputFormat.
 */
using System.Windows.Forms;

namespace DataReports
{
    public interface IOutputFormatDialog
    {
        /// <summary>
        /// The .NET format string chosen, e.g. "N2" or "dd/MM/yyyy"; read after ShowDialogEx gave OK.
        /// </summary>
        string FormatString { get; }

        /// <summary>
        /// Shows the dialog modally.
        /// </summary>
        DialogResult ShowDialogEx();
    }
}
