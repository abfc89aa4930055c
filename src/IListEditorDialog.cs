/*
 * The dialog UITypeEditorList shows to edit a string[] property (ScriptRefAssemblies,
 * ScriptRefNameSpaces); frmUIListEditor is the library's own, and a program may set another.
 */
using System.Windows.Forms;

namespace DataReports
{
    public interface IListEditorDialog
    {
        /// <summary>
        /// The entries in order: set before the dialog is shown, read after it closed with OK.
        /// </summary>
        string[] ListData { get; set; }

        /// <summary>
        /// The dialog's title.
        /// </summary>
        string Caption { set; }

        /// <summary>
        /// Shows the dialog modally; OK means ListData holds the edited entries.
        /// </summary>
        DialogResult ShowDialogEx();

        void SetLocalization(Languages languages);
    }
}
