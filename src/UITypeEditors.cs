/*
 * Provides three property-grid editors. The data-field editor drops down a list of column names
 * read from the report's data source or data adapter. The output-format and list editors each show
 * a modal dialog and return its result. If the user cancels, the value is returned unchanged. The
 * static dialog fields replace the built-in forms when they are set. The data-field editor keeps
 * the editor service in a field while it edits, so its list box's mouse handler can close the
 * drop-down.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace DataReports
{
	#region -- UITypeEditorDataField --
	/// <summary>
	/// Summary description for UITypeEditorDataField.
	/// </summary>
	public class UITypeEditorDataField : UITypeEditor
	{
		/// <summary>
		/// Set only while EditValue runs and cleared in its finally block, so the MouseDown handler
		/// can close the drop-down.
		/// </summary>
		private IWindowsFormsEditorService _wfes; 
		
		/// <summary>
		/// A drop-down is offered only when an instance is being edited. Otherwise the base style
		/// applies.
		/// </summary>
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
			// The edited instance is taken to be an obtaDexControl. Its Site supplies the designer
			// host, and the host's root component is the report.
			obtaDexControl control = (obtaDexControl) context.Instance;
		
			ListBox listBox = new ListBox();
			// A mouse press closes the drop-down, so a single click both selects an item and ends
			// the edit.
			listBox.MouseDown += new MouseEventHandler(listBox_MouseDown);
			listBox.BorderStyle = BorderStyle.None;

			try
			{
				_wfes = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));

				IDesignerHost designerHost = (IDesignerHost)control.Site.GetService(typeof(IDesignerHost));
				if ((_wfes == null) || (designerHost == null)) return value;

				obtaDexReport report = (obtaDexReport) designerHost.RootComponent;
				if (report == null) return value;

				string[] columns = UpdateDataColumnName(report);
				if (columns == null) return value;

				FillListBox(listBox, columns);
				// A value that is not among the column names leaves nothing selected. Closing
				// without a choice then returns the old value.
				listBox.SelectedItem = value;
				// Blocks until the drop-down closes.
				_wfes.DropDownControl(listBox);
				if(listBox.SelectedItem != null)
					return listBox.SelectedItem;
				return value;
			}
			finally 
			{
				// Runs on every exit, including the early returns.
				listBox.Dispose();
				listBox = null;
				_wfes = null;
			}
		}

		private void listBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (_wfes != null) _wfes.CloseDropDown();
		}

		private void FillListBox(ListBox lb, string[] columns)
		{
			if ((columns == null) || (columns.Length == 0)) return;

			lb.Items.Clear();
			foreach (string column in columns)
			{
				lb.Items.Add(column);
			}
		}

		/// <summary>
		/// A non-null DataSource is used first, and DataAdapter is tried only when DataSource is
		/// null. An unknown source type, a source with no columns, or any exception gives null, and
		/// EditValue then keeps the old value.
		/// </summary>
		private string[] UpdateDataColumnName(obtaDexReport report)
		{
			// this routine is capable of fetching field(s) from any datasource

			try
			{
				if(report.DataSource != null)		// fetch through reports datasource property
				{
					if (report.DataSource is System.Data.DataSet) 
					{
						System.Data.DataSet dataset = (System.Data.DataSet)report.DataSource;
						// Only the first table of a DataSet supplies field names.
						if (dataset.Tables.Count > 0) return UpdateDataField(dataset.Tables[0].Columns);
					}
					else if (report.DataSource is System.Data.DataTable) 
					{
						return UpdateDataField(((System.Data.DataTable)report.DataSource).Columns);
					}
					else if (report.DataSource is System.Data.DataView) 
					{
						System.Data.DataView dv = (System.Data.DataView)report.DataSource;
						return UpdateDataField(dv.Table.Columns);
					}
					else if (report.DataSource is System.Data.IDataReader)
					{
						return UpdateDataField((System.Data.IDataReader)report.DataSource);
					}
					else if (report.DataSource is IListDataSource)
					{
						return UpdateDataField(((IListDataSource)report.DataSource).DataFieldSchemaList);
					}
					else if (report.DataSource is XmlDataSource)
					{
						return UpdateDataField(((XmlDataSource)report.DataSource).DataFieldSchemaList);
					}
					else if (report.DataSource is ExternalDataSource)
					{
						return UpdateDataField(((ExternalDataSource)report.DataSource).DataFieldSchemaList);
					}
				}
				else if(report.DataAdapter != null)	// dataadapter property must be provided
				{
					System.Data.IDataAdapter dataAdapter = report.DataAdapter;
					System.Data.DataSet dataset = new System.Data.DataSet();
					// Mapped applies the adapter's table mappings and loads the schema only, with
					// no rows.
					dataAdapter.FillSchema(dataset, System.Data.SchemaType.Mapped);
					if (dataset.Tables.Count > 0) return UpdateDataField(dataset.Tables[0].Columns);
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

		private string[] UpdateDataField(System.Data.DataColumnCollection columns)
		{
			// An empty collection gives null rather than an empty array, so no empty list is
			// shown.
			if ((columns == null) || (columns.Count <= 0)) return null;
			int columnCount = columns.Count;

			string[] names = new string[columnCount];
			for (int i = 0; i < columnCount; i++) 
				names[i] = columns[i].ColumnName;

			return names;
		}
		
		private string[] UpdateDataField(DataFieldSchemaList fieldlist)
		{
			if ((fieldlist == null) || (fieldlist.Count <= 0)) return null;
			int columnCount = fieldlist.Count;
			
			string[] names = new string[columnCount];
			for (int i = 0; i < columnCount; i++) 
				names[i] = fieldlist[i].DataFieldName;
			
			return names;
		}

		private string[] UpdateDataField(System.Data.IDataReader reader)
		{
			// Names come from the reader's current schema by ordinal.
			if ((reader == null) || (reader.FieldCount <= 0)) return null;
			int columnCount = reader.FieldCount;
			
			string[] names = new string[columnCount];
			for (int i = 0; i < columnCount; i++) 
				names[i] = reader.GetName(i);
			
			return names;
		}
	}
	#endregion 


	#region -- UITypeEditorOutputFormat --
	/// <summary>
	/// Summary description for UITypeEditorOutputFormat.
	/// </summary>
	public class UITypeEditorOutputFormat : UITypeEditor
	{
		/// <summary>
		/// Shared by every instance of this editor. When it is null, each edit creates a new
		/// frmOutputFormat.
		/// </summary>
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

			// Any result other than OK keeps the current value.
			if (dlg.ShowDialogEx() == DialogResult.OK)
			{
				return dlg.FormatString;
			}
			return value;
		}
	}
	#endregion


	#region -- UITypeEditorList --
	/// <summary>
	/// Edits a string[] property (ScriptRefAssemblies, ScriptRefNameSpaces) in an IListEditorDialog.
	/// </summary>
	public class UITypeEditorList : UITypeEditor
	{
		/// <summary>
		/// Shared by every instance of this editor. When it is null, each edit creates a new
		/// frmUIListEditor.
		/// </summary>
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

			// A value that is not a string[] reaches the dialog as null.
			dlg.ListData = value as string[];
			// The dialog caption is the property's display name, when a descriptor is given.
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
