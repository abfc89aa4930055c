/*
 * TEMPORARY placeholder written by the lead so the whole build can proceed while the design-time
 * pieces are being written. The design-time helper: DELETE THIS FILE as soon as your own files
 * declare these types (LocalizedDescription, TypeConverterMargin_zm, TypeConverterPaperSize_zm,
 * TypeConverterImage_zm, IOutputFormatDialog, IListEditorDialog, UIColorTable, UITypeEditorList).
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataReports
{
    internal class LocalizedDescription : DescriptionAttribute
    {
        internal LocalizedDescription(string key, string text) : base(text) { }
    }
    public class TypeConverterMargin_zm : TypeConverter { }
    public class TypeConverterPaperSize_zm : TypeConverter { }
    public class TypeConverterImage_zm : TypeConverter { }
    public interface IOutputFormatDialog { string FormatString { get; } DialogResult ShowDialogEx(); }
    public interface IListEditorDialog { }
    public class UIColorTable
    {
        public Color m_ItemCheckedBackground, m_ItemCheckedBackground2, m_ItemCheckedBorder, m_ItemHotBackground,
            m_ItemHotBackground2, m_ItemHotBorder, m_ItemPressedBackground, m_ItemPressedBackground2, m_ItemPressedBorder;
    }
    public class frmOutputFormat : Form, IOutputFormatDialog { public string FormatString { get { return null; } } public DialogResult ShowDialogEx() { return DialogResult.Cancel; } }
    public class UITypeEditorList : System.Drawing.Design.UITypeEditor { }
}
