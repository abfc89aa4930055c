using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace DataReports
{
	#region -- DataSourceUITypeEditor --
	/// <summary>
	/// Summary description for DataSourceUITypeEditorHelper.
	/// </summary>
	public class UITypeEditorDataField_zm : UITypeEditor
	{
		private IWindowsFormsEditorService _wfes_pm; 
		
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{ 
			if ((context != null) && (context.Instance != null))
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle (context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			if ((context == null) || (context.Instance == null) || (provider == null)) return value;
			obtaDexControl control = (obtaDexControl) context.Instance;
		
			ListBox listBox = new ListBox();
			listBox.MouseDown += new MouseEventHandler(listBox_MouseDown_pm);
			listBox.BorderStyle = BorderStyle.None;

			try
			{
				_wfes_pm = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));

				IDesignerHost designerHost_pm = (IDesignerHost)control.Site.GetService(typeof(IDesignerHost));
				if ((_wfes_pm == null) || (designerHost_pm == null)) return value;

				obtaDexReport report_pm = (obtaDexReport) designerHost_pm.RootComponent;
				if (report_pm == null) return value;

				string[] columns_pm = UpdateDataColumnName_pm(report_pm);
				if (columns_pm == null) return value;

				FillListBox_pm(listBox, columns_pm);
				listBox.SelectedItem = value;
				_wfes_pm.DropDownControl(listBox);
				if(listBox.SelectedItem != null)
					return listBox.SelectedItem;
				return value;
			}
			finally 
			{
				listBox.Dispose();
				listBox = null;
				_wfes_pm = null;
			}
		}

		private void listBox_MouseDown_pm(object sender_pm, MouseEventArgs e_pm)
		{
			if (_wfes_pm != null) _wfes_pm.CloseDropDown();
		}

		private void FillListBox_pm(ListBox lb_pm, string[] columns_pm)
		{
			if ((columns_pm == null) || (columns_pm.Length == 0)) return;

			lb_pm.Items.Clear();
			foreach (string column_pm in columns_pm)
			{
				lb_pm.Items.Add(column_pm);
			}
		}

		private string[] UpdateDataColumnName_pm(obtaDexReport report_pm)
		{
			// this routine is capable of fetching field(s) from any datasource

			try
			{
				if(report_pm.DataSource != null)		// fetch through reports datasource property
				{
					if (report_pm.DataSource is System.Data.DataSet) 
					{
						System.Data.DataSet dataset = (System.Data.DataSet)report_pm.DataSource;
						if (dataset.Tables.Count > 0) return UpdateDataField_pm(dataset.Tables[0].Columns);
					}
					else if (report_pm.DataSource is System.Data.DataTable) 
					{
						return UpdateDataField_pm(((System.Data.DataTable)report_pm.DataSource).Columns);
					}
					else if (report_pm.DataSource is System.Data.DataView) 
					{
						System.Data.DataView dv = (System.Data.DataView)report_pm.DataSource;
						return UpdateDataField_pm(dv.Table.Columns);
					}
					else if (report_pm.DataSource is System.Data.IDataReader)
					{
						return UpdateDataField_pm((System.Data.IDataReader)report_pm.DataSource);
					}
					else if (report_pm.DataSource is IListDataSource)
					{
						return UpdateDataField_pm(((IListDataSource)report_pm.DataSource).DataFieldSchemaList);
					}
					else if (report_pm.DataSource is XmlDataSource)
					{
						return UpdateDataField_pm(((XmlDataSource)report_pm.DataSource).DataFieldSchemaList);
					}
					else if (report_pm.DataSource is ExternalDataSource)
					{
						return UpdateDataField_pm(((ExternalDataSource)report_pm.DataSource).DataFieldSchemaList);
					}
				}
				else if(report_pm.DataAdapter != null)	// dataadapter property must be provided
				{
					System.Data.IDataAdapter dataAdapter = report_pm.DataAdapter;
					System.Data.DataSet dataset = new System.Data.DataSet();
					dataAdapter.FillSchema(dataset, System.Data.SchemaType.Mapped);
					if (dataset.Tables.Count > 0) return UpdateDataField_pm(dataset.Tables[0].Columns);
				}
				else
				{
					return null;		// if there is no datasource or dataadapter, then return
				}
			}
			catch 
			{}
			
			return null;
		}

		private string[] UpdateDataField_pm(System.Data.DataColumnCollection columns)
		{
			if ((columns == null) || (columns.Count <= 0)) return null;
			int columnCount = columns.Count;

			string[] Columns = new string[columnCount];
			for (int i = 0; i < columnCount; i++) 
				Columns[i] = columns[i].ColumnName;

			return Columns;
		}
		
		private string[] UpdateDataField_pm(DataFieldSchemaList fieldlist)
		{
			if ((fieldlist == null) || (fieldlist.Count <= 0)) return null;
			int columnCount = fieldlist.Count;
			
			string[] Columns = new string[columnCount];
			for (int i = 0; i < columnCount; i++) 
				Columns[i] = fieldlist[i].DataFieldName;
			
			return Columns;
		}

		private string[] UpdateDataField_pm(System.Data.IDataReader reader)
		{
			if ((reader == null) || (reader.FieldCount <= 0)) return null;
			int columnCount = reader.FieldCount;
			
			string[] Columns = new string[columnCount];
			for (int i = 0; i < columnCount; i++) 
				Columns[i] = reader.GetName(i);
			
			return Columns;
		}
	}
	#endregion 


	#region -- OutputFormatUITypeEditor --
	/// <summary>
	/// Summary description for OutputFormatUITypeEditor.
	/// </summary>
	public class UITypeEditorOutputFormat : UITypeEditor
	{
		public static IOutputFormatDialog frmOutputFormat;	// you can set your own dialog to it

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{ 
			if ((context != null) && (context.Instance != null))
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle (context);
		} 

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			if ((context == null) || (context.Instance == null) || (provider == null)) return value;
			IOutputFormatDialog dlg = (frmOutputFormat == null) ? new DataReports.frmOutputFormat() : frmOutputFormat;

			if (dlg.ShowDialogEx() == DialogResult.OK)
			{
				return dlg.FormatString;
			}
			return value;
		}
	}
	#endregion


	#region -- ListUITypeEditor --
	/// <summary>
	/// Edits a string[] property (ScriptRefAssemblies, ScriptRefNameSpaces) in an IListEditorDialog.
	/// </summary>
	public class UITypeEditorList : UITypeEditor
	{
		public static IListEditorDialog frmListEditor;	// you can set your own dialog to it

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{ 
			if ((context != null) && (context.Instance != null))
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle (context);
		} 

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			if ((context == null) || (context.Instance == null) || (provider == null)) return value;
			IListEditorDialog dlg = (frmListEditor == null) ? new frmUIListEditor() : frmListEditor;

			dlg.ListData = value as string[];
			if (context.PropertyDescriptor != null) dlg.Caption = context.PropertyDescriptor.DisplayName;
			if (dlg.ShowDialogEx() == DialogResult.OK)
			{
				return dlg.ListData;
			}
			return value;
		}
	}
	#endregion
}
