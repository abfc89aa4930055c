/*
 * Supplies report rows one at a time. SetNew picks a manager subclass that matches the report's
 * DataSource or DataAdapter. Initialize registers one field per source column, and each DataFetch
 * copies the next row into the fields, raises the report and script DataFetch events, then
 * advances the bound fields. All managers share a row index that starts at -1 and a move-back flag
 * that lets the report re-read one row using previous values. Reset returns that state for a new
 * run, and SetNew calls it on the old manager before choosing a new one.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;

namespace DataReports
{
	/// <summary>
	/// Base manager holding the shared cursor state; subclasses override Initialize to register
	/// fields and DataFetch to read the next row, calling base.DataFetch after the data events so
	/// bound fields advance once per row read.
	/// </summary>
	internal class DataManager
	{
		protected obtaDexReport _report_zm;
		protected FieldsCollection _fields_zm;
		protected ScriptEngine _sEngine_zm;
		/// <summary>
		/// Zero-based index of the row last fetched; -1 before the first fetch and after Reset.
		/// </summary>
		protected int _rowIndex_zm;
		/// <summary>
		/// True after the report steps back one row; the next DataFetch clears it instead of
		/// reading.
		/// </summary>
		protected bool _moveback_zm;
		/// <summary>
		/// The report's bound fields, advanced and updated at the end of every DataFetch that reads
		/// a row.
		/// </summary>
		private FieldsCollection _boundFields_pm;

		internal DataManager(obtaDexReport report_pm, ScriptEngine scriptengine_pm)
		{
			_rowIndex_zm = -1;
			_report_zm = report_pm;
			_fields_zm = report_pm.Fields;
			_moveback_zm = false;
			_sEngine_zm = scriptengine_pm;
			_boundFields_pm = report_pm.boundFields;
		}

		internal obtaDexField this[int index_pm]
		{
			get{return _fields_zm[index_pm];}
		}

		internal obtaDexField this[string name_pm]
		{
			get{return _fields_zm[ name_pm];}
		}

		/// <summary>
		/// EOF is stored on the report, so Reset and the subclass DataFetch methods write it there.
		/// </summary>
		internal bool EOF
		{
			get{return _report_zm.EOF;}
		}

		internal int RowIndex
		{
			get{return _rowIndex_zm;}
		}

		internal FieldsCollection Fields
		{
			get{return _fields_zm;}
		}

		/// <summary>
		/// Setting true steps the index back one row so GetCurrentDBValue serves PreviousDBValue;
		/// the next DataFetch then only clears the flag and restores the index. Example: at row 5,
		/// MoveBack = true gives index 4, and the following DataFetch returns it to 5 with no row
		/// read and no events raised. Setting false leaves the index alone.
		/// </summary>
		internal bool MoveBack
		{
			get{return _moveback_zm;}
			set
			{
				_moveback_zm = value;
				if(value)
					_rowIndex_zm --;
			}
		}

		/// <summary>
		/// Empty in the base; each subclass registers its fields here.
		/// </summary>
		internal virtual void Initialize()
		{
		}

		/// <summary>
		/// Returns the first field whose ColIndex matches; fields added with ColIndex -1 (list, XML
		/// and external sources) are never found here, so those sources always yield DBNull.Value.
		/// </summary>
		internal object GetCurrentDBValue(int colindex_pm)
		{
			if(_fields_zm != null)
			{
				foreach(obtaDexField field in _fields_zm)
				{
					if(field.ColIndex != -1 && field.ColIndex == colindex_pm)
					{
						if(!_moveback_zm)
							return field.CurrentDBValue;
						else
							return field.PreviousDBValue;
					}
				}
			}

			return DBNull.Value;
		}

		/// <summary>
		/// Lookup by name goes through the fields collection, so it also reaches fields with no
		/// column index; an unknown name gives DBNull.Value.
		/// </summary>
		internal object GetCurrentDBValue(string columnname_pm)
		{
			if(_fields_zm != null)
			{
				obtaDexField field = _fields_zm[columnname_pm];
				if(field != null)
				{
					if(!_moveback_zm)
						return field.CurrentDBValue;
					else
						return field.PreviousDBValue;
				}
			}

			return DBNull.Value;
		}

		internal virtual void DataFetch()
		{
			if(_boundFields_pm != null)
			{
				foreach(obtaDexField field in _boundFields_pm)
				{
					field.MoveNext();
					field.Update();
				}
			}
		}

		/// <summary>
		/// The source itself is kept; IDataReaderManager also closes its reader.
		/// </summary>
		internal virtual void Reset()
		{
			_report_zm.EOF = false;
			_rowIndex_zm = -1;
			_moveback_zm = false;
			if(_fields_zm != null && _fields_zm.Count > 0)
			{
				for(int i = 0; i<_fields_zm.Count; i ++)
					_fields_zm[i].Reset();
			}
			if(_boundFields_pm != null && _boundFields_pm.Count > 0)
			{
				for(int i = 0; i<_boundFields_pm.Count; i ++)
					_boundFields_pm[i].Reset();
			}
		}

		/// <summary>
		/// SetNew keeps the current manager for list, XML and external sources only when this
		/// returns true; here it always returns false, so those sources get a new manager unless a
		/// subclass overrides it.
		/// </summary>
		internal virtual bool IsEqualSource(object datasource_pm)
		{
			return false;
		}

		/// <summary>
		/// Sources are tested in order, and every DataSource type is tried before the adapter, so
		/// an ExternalDataSource is used only when DataAdapter is not a DbDataAdapter. When nothing
		/// matches, DataManager is cleared and NoData is raised instead. This method does not call
		/// Initialize on the manager it creates.
		/// </summary>
		internal static void SetNew(obtaDexReport report_pm, ScriptEngine scriptengine_pm)
		{
			bool bCreated = false;
			// Reset runs on the old manager before any replacement, which also closes a reader
			// left open by the last run.
			if(report_pm.DataManager != null)
			{
				report_pm.DataManager.Reset();
			}

			report_pm.CallDataInitialize ();
			// Script events are raised only when the engine reports IsNew, and always after the
			// report's own handler.
			if(scriptengine_pm.IsNew)
			{
				object[] parms = new object[] {report_pm, new EventArgs()};
				scriptengine_pm.Invoke("Report", Methods.DataInitialize, parms);
			}

			if(report_pm.DataAdapter != null || report_pm.DataSource != null)
			{
				// Only the first table of a DataSet is read; the set must hold at least one table.
				if(report_pm.DataSource is DataSet)
				{
					report_pm.DataManager = new DataTableManager(
						report_pm,
						scriptengine_pm,
						(DataSet)report_pm.DataSource);
					bCreated = true;
				}
				else if(report_pm.DataSource is DataTable)
				{
					report_pm.DataManager = new DataTableManager(
						report_pm,
						scriptengine_pm,
						(DataTable)report_pm.DataSource); 
					bCreated = true;
				}
				else if(report_pm.DataSource is DataView)
				{
					report_pm.DataManager = new DataViewManager(
						report_pm,
						scriptengine_pm,
						(DataView)report_pm.DataSource);
					bCreated = true;
				}
				else if(report_pm.DataSource is IListDataSource)
				{
					// An existing manager is reused when IsEqualSource matches; it has already
					// been reset above.
					if(report_pm.DataManager == null || !report_pm.DataManager.IsEqualSource(report_pm.DataSource))
					{
						report_pm.DataManager = new IListDataManager(
							report_pm,
							scriptengine_pm,
							(IListDataSource)report_pm.DataSource);
					}
					bCreated = true;
				}
				else if(report_pm.DataSource is XmlDataSource)
				{
					if(report_pm.DataManager == null || !report_pm.DataManager.IsEqualSource(report_pm.DataSource))
					{
						report_pm.DataManager = new XmlDataManager(
							report_pm,
							scriptengine_pm,
							(XmlDataSource)report_pm.DataSource);
					}
					bCreated = true;
				}
				else if(report_pm.DataSource is IDataReader)
				{
					report_pm.DataManager = new IDataReaderManager(
						report_pm,
						scriptengine_pm,
						(IDataReader)report_pm.DataSource);
					bCreated = true;
				}
				else if((object)report_pm.DataAdapter is DbDataAdapter)
				{
					DbDataAdapter ada = (DbDataAdapter)(object)report_pm.DataAdapter;
					DbCommand cmd = ada.SelectCommand;
					if(cmd != null && cmd.Connection != null)
					{
						IDataReader reader = null;
						bool opened = false;
						try
						{
							// A connection opened here is tied to the reader with CloseConnection,
							// so closing the reader in Reset closes it too; a connection that is
							// already open is left as the caller had it.
							if(cmd.Connection.State == ConnectionState.Closed)
							{
								cmd.Connection.Open();
								opened = true;
								reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
							}
							else
							{
								reader = cmd.ExecuteReader();
							}
							if(reader != null)
							{
								report_pm.DataManager = 
									new IDataReaderManager(report_pm, scriptengine_pm, reader);
								bCreated = true;
							}
						}
						finally
						{
							// A connection opened here whose select command failed is closed again.
							if(opened && reader == null)
								cmd.Connection.Close();
						}
					}
				}
				else if(report_pm.DataSource is ExternalDataSource)
				{
					if(report_pm.DataManager == null || !report_pm.DataManager.IsEqualSource(report_pm.DataSource))
					{
						report_pm.DataManager = new ExtDataManager(
							report_pm,
							scriptengine_pm,
							(ExternalDataSource)report_pm.DataSource);
					}
					bCreated = true;
				}
			}

			// Also reached when no source is set, or when the adapter has no select command or
			// connection.
			if(!bCreated)
			{
				report_pm.DataManager = null;
				CallNoData_zm(report_pm, scriptengine_pm);
			}
		}

		/// <summary>
		/// Raises the report's NoData, then the script's when the engine reports IsNew. SetNew calls
		/// it when no manager fits, SetEOF_zm when the first fetch finds no row.
		/// </summary>
		protected static void CallNoData_zm(obtaDexReport report_pm, ScriptEngine scriptengine_pm)
		{
			report_pm.CallNoData();
			if(scriptengine_pm.IsNew)
			{
				object[] parms = new object[] {report_pm, new EventArgs()};
				scriptengine_pm.Invoke("Report", Methods.NoData, parms);
			}
		}

		/// <summary>
		/// Ends the data; when no row was read yet, the source had none, so NoData is raised.
		/// </summary>
		protected void SetEOF_zm()
		{
			_report_zm.EOF = true;
			if(_rowIndex_zm == -1)
				CallNoData_zm(_report_zm, _sEngine_zm);
		}

		/// <summary>
		/// Any type string other than "1", "2" or "4" returns null.
		/// </summary>
		public static System.Data.Common.DataAdapter GetDataAdapter_zm(string type, string cmdText, string cnnText)
		{
			if(type == "1")	//OleDb
			{
				return new OleDbDataAdapter(cmdText, cnnText);
			}
			else if(type == "2")	//SqlClient
			{
				return new SqlDataAdapter( cmdText, cnnText );
			}
			else if(type == "4")	//Odbc
			{
				return new System.Data.Odbc.OdbcDataAdapter( cmdText, cnnText );
			}

			return null;
		}
	}

	/// <summary>
	/// Reads a DataTable by row position, taking each cell by column ordinal.
	/// </summary>
	internal class DataTableManager : DataManager
	{
		DataTable _datatable_pm;

		internal DataTableManager(
			obtaDexReport report_pm,
			ScriptEngine scriptengine_pm,
			DataTable datatable_pm)
			:base(report_pm, scriptengine_pm)
		{
			_datatable_pm = datatable_pm;
		}

		internal DataTableManager(
			obtaDexReport report_pm,
			ScriptEngine scriptengine_pm,
			DataSet dataset_pm)
			:base(report_pm, scriptengine_pm)
		{
			_datatable_pm = dataset_pm.Tables[0];
		}

		/// <summary>
		/// Each field's ColIndex is its column's ordinal, which DataFetch uses to index the row.
		/// </summary>
		internal override void Initialize()
		{
			DataColumnCollection columns = _datatable_pm.Columns;
			int i = 0;
			foreach(DataColumn dataColumn in columns)
			{
				_fields_zm.Add(
					dataColumn.ColumnName,
					i,
					System.Type.GetTypeCode(dataColumn.DataType),
					true);
				i ++;
			}
		}

		/// <summary>
		/// Example with three rows: the first three calls read indexes 0, 1 and 2; the fourth finds
		/// 2 + 1 not below 3, sets EOF and leaves the index at 2. Every field gets MoveNext, but
		/// only fields with a column index get a new value; the report event, the script event and
		/// the bound fields follow in that order.
		/// </summary>
		internal override void DataFetch()
		{
			if(!_moveback_zm)
			{
				DataRowCollection rows = _datatable_pm.Rows;
				if(_rowIndex_zm + 1 < rows.Count)
				{
					_rowIndex_zm ++;
					DataRow row = rows[_rowIndex_zm];
					foreach(obtaDexField field in _fields_zm)
					{
						field.MoveNext();
						if(field.ColIndex != -1)
							field.CurrentDBValue = row[field.ColIndex];
					}

					_report_zm.CallDataFetch();
					if(_sEngine_zm.IsNew)
					{
						object[] parms = new object[] {_report_zm, new EventArgs()};
						_sEngine_zm.Invoke("Report", Methods.DataFetch, parms);
					}

					base.DataFetch();
				}
				else
				{	
					SetEOF_zm();
				}
			}
			else
			{
				_moveback_zm = false;
				_rowIndex_zm ++;
			}
		}

	}

	/// <summary>
	/// Reads rows in the view's current order, so the view's sort and filter decide which rows the
	/// report sees.
	/// </summary>
	internal class DataViewManager : DataManager
	{
		DataView _dataview_pm;

		internal DataViewManager(
			obtaDexReport report_pm,
			ScriptEngine scriptengine_pm,
			DataView dataview_pm)
			:base(report_pm, scriptengine_pm)
		{
			_dataview_pm = dataview_pm;
		}

		internal override void Initialize()
		{
			// A view with no table registers no fields.
			if(_dataview_pm.Table != null)
			{
				DataColumnCollection columns = _dataview_pm.Table.Columns;
				int i = 0;
				foreach(DataColumn dataColumn in columns)
				{
					_fields_zm.Add(dataColumn.ColumnName, i, System.Type.GetTypeCode(dataColumn.DataType), true);
					i ++;
				}
			}
		}

		internal override void DataFetch()
		{
			if(!_moveback_zm)
			{
				if(_rowIndex_zm + 1 < _dataview_pm.Count)
				{
					_rowIndex_zm ++;
					DataRowView rowView = _dataview_pm[_rowIndex_zm];
					foreach(obtaDexField field in _fields_zm)
					{
						field.MoveNext();
						// Values are taken by field name from the row view, and only for fields
						// flagged IsDBValue.
						if(field.IsDBValue)
							field.CurrentDBValue = rowView[field.Name];
					}

					_report_zm.CallDataFetch();
					if(_sEngine_zm.IsNew)
					{
						object[] parms = new object[] {_report_zm, new EventArgs()};
						_sEngine_zm.Invoke("Report", Methods.DataFetch, parms);
					}

					base.DataFetch();
				}
				else
				{	
					SetEOF_zm();
				}
			}
			else
			{
				_moveback_zm = false;
				_rowIndex_zm ++;
			}
		}

	}

	/// <summary>
	/// Drives rows whose values come from outside: fields are registered with no column index, and
	/// DataFetch never assigns a value itself.
	/// </summary>
	internal class ExtDataManager : DataManager
	{
		ExternalDataSource _extdatasource_pm;

		internal ExtDataManager(
			obtaDexReport report_pm,
			ScriptEngine scriptengine_pm,
			ExternalDataSource extdatasource_pm)
			:base(report_pm, scriptengine_pm)
		{
			_extdatasource_pm = extdatasource_pm;
		}

		internal override void Initialize()
		{
			DataFieldSchemaList list = _extdatasource_pm.DataFieldSchemaList;
			DataFieldSchema schema = null;
			for(int i=0; i<list.Count; i++)
			{
				schema = list[i];
				// ColIndex -1 keeps these fields out of column-index lookups, and false is passed
				// where the other managers pass true.
				_fields_zm.Add(schema.DataFieldName, -1, schema.TypeCode, false);
			}
		}
		/// <summary>
		/// No row is read and EOF is never set here, so every call raises the events. The index
		/// rises only after the events, so handlers of the first fetch see RowIndex -1, while the
		/// other managers have already moved it to 0.
		/// </summary>
		internal override void DataFetch()
		{
			if(!_moveback_zm)
			{
				foreach(obtaDexField field in _fields_zm)
				{
					field.MoveNext();
				}

				_report_zm.CallDataFetch();
				if(_sEngine_zm.IsNew)
				{
					object[] parms = new object[] {_report_zm, new EventArgs()};
					_sEngine_zm.Invoke("Report", Methods.DataFetch, parms);
				}

				base.DataFetch();
				// A handler that ends the data on the first fetch means there were no rows.
				if(_report_zm.EOF && _rowIndex_zm == -1)
					CallNoData_zm(_report_zm, _sEngine_zm);
				_rowIndex_zm ++;
			}
			else
			{
				_moveback_zm = false;
				_rowIndex_zm ++;
			}
		}
	}

	/// <summary>
	/// Supplies only a field schema; values arrive through the data events raised by
	/// ExtDataManager.
	/// </summary>
	public class ExternalDataSource
	{
		DataFieldSchemaList _dataSchemaList_pm;

		public ExternalDataSource()
		{
			_dataSchemaList_pm = new DataFieldSchemaList();
		}

		public DataFieldSchemaList DataFieldSchemaList
		{
			get{return _dataSchemaList_pm;}
		}

		/// <summary>
		/// DataFieldSchemaList.Add drops a field whose name is already listed, without raising an
		/// error.
		/// </summary>
		public void AddDataFieldSchema(string fieldname, TypeCode typecode)
		{
			_dataSchemaList_pm.Add(new DataFieldSchema(fieldname, typecode));
		}
	}

	/// <summary>
	/// Reads a forward-only reader, so moving back can only replay the previous row's stored
	/// values.
	/// </summary>
	internal class IDataReaderManager : DataManager
	{
		IDataReader _datareader_pm;

		internal IDataReaderManager(
			obtaDexReport report_pm,
			ScriptEngine scriptengine_pm,
			IDataReader datareader_pm)
			:base(report_pm, scriptengine_pm)
		{
			_datareader_pm = datareader_pm;
		}

		internal override void Initialize()
		{
			// The schema table has one row per result column in ordinal order, so the counter
			// matches the reader ordinals that DataFetch uses.
			DataTable schematable = _datareader_pm.GetSchemaTable();
			DataRowCollection rows = schematable.Rows;
			int i=0;
			foreach(DataRow row in rows)
			{
				_fields_zm.Add(
					(string)row["ColumnName"], 
					i, 
					System.Type.GetTypeCode((Type)row["DataType"]), 
					true); 
				i ++;
			}
		}

		internal override void DataFetch()
		{
			if(!_moveback_zm)
			{
				// When Read returns false, EOF is set and the index stays on the last row read.
				if(_datareader_pm.Read())
				{
					_rowIndex_zm ++;
					foreach(obtaDexField field in _fields_zm)
					{
						field.MoveNext();
						if(field.ColIndex != -1)
							field.CurrentDBValue = _datareader_pm[field.ColIndex];
					}

					_report_zm.CallDataFetch();
					if(_sEngine_zm.IsNew)
					{
						object[] parms = new object[] {_report_zm, new EventArgs()};
						_sEngine_zm.Invoke("Report", Methods.DataFetch, parms);
					}

					base.DataFetch();
				}
				else
				{
					SetEOF_zm();
					// Closed at once, which also closes a connection SetNew opened for it.
					_datareader_pm.Close();
				}
			}
			else
			{
				_moveback_zm = false;
				_rowIndex_zm++;
			}
		}

		/// <summary>
		/// A reader cannot be rewound, so it is closed here; for a reader opened by SetNew with
		/// CloseConnection, this also closes its connection.
		/// </summary>
		internal override void Reset()
		{
			base.Reset();

			if(_datareader_pm != null && !_datareader_pm.IsClosed)
				_datareader_pm.Close();
		}
	}

	/// <summary>
	/// Reads a list of objects, taking each field's value from the current element's public
	/// properties by name.
	/// </summary>
	internal class IListDataManager : DataManager
	{
		IListDataSource _listdatasource_pm;
		/// <summary>
		/// List element for the current row; it is null until the first fetch, which makes every
		/// property lookup return null.
		/// </summary>
		object _currentObj_pm;

		internal IListDataManager(
			obtaDexReport report_pm,
			ScriptEngine scriptengine_pm,
			IListDataSource listdatasource_pm)
			:base(report_pm, scriptengine_pm)
		{
			_listdatasource_pm = listdatasource_pm;
			_currentObj_pm = null;
		}

		internal override void Initialize()
		{
			DataFieldSchemaList list = _listdatasource_pm.DataFieldSchemaList;
			DataFieldSchema schema;
			for(int i=0; i<list.Count; i++)
			{
				schema = list[i];
				_fields_zm.Add(schema.DataFieldName, -1, schema.TypeCode, true);
			}
		}

		/// <summary>
		/// A dotted name walks nested properties. For "Customer.Address.City", the loop reads
		/// Customer from the current element, then Address from Customer, and stops there; City is
		/// then read from Address. A name without dots is read straight off the current element.
		/// </summary>
		internal object GetDBValue(string fieldName_pm)
		{
			string[] strArray = fieldName_pm.Split('.');
			if (strArray.Length == 1)
				return GetTargetObject_pm(null, strArray[0], -1);
			object target = null;
			int level = 0;
			for (int i = 0; i < strArray.Length; i++)
			{
				target = GetTargetObject_pm(target, strArray[i], -1);
				level++;
				if (target != null && level == strArray.Length - 1)
					break;
			}
			string str = strArray[strArray.Length - 1];
			if (str == null)
				return null;
			if (target == null)
				return null;
			return GetTargetObject_pm(target, str, -1);
		}

		/// <summary>
		/// With level -1, the property is matched by exact, case-sensitive name and its value is
		/// returned. The result is null when no property matches, or when the getter throws, which
		/// includes indexed properties that need arguments.
		/// </summary>
		private object GetTargetObject_pm(object target_pm, string splitString_pm, int level_pm)
		{
			if(_currentObj_pm != null)
			{
				object tempObj;
				object targetObj = null;
				if (target_pm == null)
					tempObj = _currentObj_pm;
				else
					tempObj = target_pm;

				PropertyInfo [] propertyInfo = tempObj.GetType().GetProperties();

				PropertyInfo property = null;
				int propertyInfoLen = propertyInfo.Length;
				for (int i = 0; i < propertyInfoLen; i++)
				{
					property = propertyInfo[i];
					if (property == null)
						return null;

					try
					{
						if(level_pm == -1)
						{
							if (property.Name == splitString_pm)
								return property.GetValue(tempObj, null);
						}
						else if (level_pm == i)
						{
							targetObj = property.GetValue(tempObj, null);
							break;
						}

					}
					catch (TargetParameterCountException)
					{
						targetObj = null;
						break;
					}
					catch (Exception)
					{
						targetObj = null;
						break;
					}
				}
				return targetObj;
			}

			return null;
		}

		internal override void DataFetch()
		{
			// The list is fetched on every call, so its current Count decides where EOF falls.
			IList list = _listdatasource_pm.List;
			if(!_moveback_zm)
			{
				if(_rowIndex_zm + 1 < list.Count)
				{
					_rowIndex_zm ++;
					_currentObj_pm = list[_rowIndex_zm];
					foreach(obtaDexField field in _fields_zm)
					{
						field.MoveNext();
						if(field.IsDBValue)
							field.CurrentDBValue = GetDBValue(field.Name);
					}

					_report_zm.CallDataFetch();
					if(_sEngine_zm.IsNew)
					{
						object[] parms = new object[] {_report_zm, new EventArgs()};
						_sEngine_zm.Invoke("Report", Methods.DataFetch, parms);
					}

					base.DataFetch();
				}
				else
				{
					SetEOF_zm();
				}
			}
			else
			{
				_moveback_zm = false;
				_rowIndex_zm++;
			}
		}
	}

	/// <summary>
	/// Name and type code of one field, for sources that have no column schema.
	/// </summary>
	public class DataFieldSchema
	{
		string _datafieldname_pm;
		TypeCode _typecode_pm;

		public DataFieldSchema(string datafieldname, TypeCode typecode)
		{
			_datafieldname_pm = datafieldname;
			_typecode_pm = typecode;
		}

		public string DataFieldName
		{
			get{return _datafieldname_pm;}
		}
		
		public TypeCode TypeCode
		{
			get{return _typecode_pm;}
		}
	}

	/// <summary>
	/// Array-backed list that starts with ten slots, grows by doubling, and silently refuses
	/// entries whose reference or name is already present.
	/// </summary>
	public class DataFieldSchemaList
	{
		DataFieldSchema[] _items_pm;
		int _size_pm;

		internal DataFieldSchemaList()
		{
			_items_pm = new DataFieldSchema[10];
		}

		/// <summary>
		/// An index outside 0 to Count - 1 returns null rather than throwing.
		/// </summary>
		public DataFieldSchema this[int index]
		{
			get
			{
				if(index > -1 && index < _size_pm)
				{
					return (DataFieldSchema)_items_pm[index];
				}
				else
					return null;
			}
		}

		/// <summary>
		/// Linear search using case-sensitive names; names are unique because Add and Insert refuse
		/// duplicates.
		/// </summary>
		public DataFieldSchema this[string datafieldname]
		{
			get
			{
				DataFieldSchema schema = null;
				for(int i = 0; i < _size_pm; i++)
				{
					schema = _items_pm[i];
					if (schema.DataFieldName == datafieldname)
						return schema;
				}
				return null;
			}
		}

		public int Count
		{
			get	{return _size_pm;}
		}

		/// <summary>
		/// A duplicate is ignored without error, so Count is the way to tell whether the entry was
		/// added.
		/// </summary>
		public void Add(DataFieldSchema fieldschema)
		{		
			if(IsValid_pm(fieldschema))
			{
				CheckCapacity_pm();
				_items_pm[_size_pm] = fieldschema;
				_size_pm++;
			}
		}

		/// <summary>
		/// The duplicate check runs before the range check, so a duplicate is ignored even with a
		/// bad index, and an index equal to Count appends. Example: inserting at 1 in a list of
		/// three moves slots 1 and 2 to 2 and 3.
		/// </summary>
		public void Insert(DataFieldSchema dataFieldSchema, int index)
		{
			if(IsValid_pm(dataFieldSchema))
			{
				if(index < 0 || index > _size_pm)
				{
					throw new ArgumentOutOfRangeException("index", "ArgumentOutOfRange");
				}

				CheckCapacity_pm();

				if(index < _size_pm)
				{
					Array.Copy(_items_pm, index, _items_pm, index + 1, _size_pm - index);
				}

				_items_pm[index] = dataFieldSchema;
				_size_pm++;
			}
		}

		public void RemoveAt(int index)
		{
			if(index < 0 || index >= _size_pm)
			{
				throw new ArgumentOutOfRangeException("index", "ArgumentOutOfRange");
			}
      
			// The size drops first, so the copy moves every element after index down one slot; the
			// freed last slot is then nulled.
			_size_pm --;
      
			if (index < _size_pm) 
			{
				Array.Copy(_items_pm, index + 1, _items_pm, index, _size_pm - index);
			}
			_items_pm[_size_pm] = null;
		}

		public void Remove(DataFieldSchema dataFieldSchema)
		{
			int index = IndexOf(dataFieldSchema);
			if(index != -1)
			{
				RemoveAt(index);
			}
		}

		/// <summary>
		/// Compares references, not names.
		/// </summary>
		public int IndexOf(DataFieldSchema dataFieldSchema)
		{
			for(int i = 0; i < _size_pm; i++)
			{
				if(dataFieldSchema == _items_pm[i])
				{
					return i;
				}
			}
			return -1;
		}

		private bool IsValid_pm(DataFieldSchema schema_pm)
		{
			DataFieldSchema schema;
			for(int i = 0; i < _size_pm; i++)
			{
				schema = _items_pm[i];
				if(schema_pm == schema || schema_pm.DataFieldName == schema.DataFieldName)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Grows only when full: the eleventh Add enlarges the array from 10 to 20 slots and copies
		/// the first ten across.
		/// </summary>
		private void CheckCapacity_pm()
		{
			if(_size_pm >= _items_pm.Length)
			{
				DataFieldSchema[] array = new DataFieldSchema[2 * _items_pm.Length];
				Array.Copy(_items_pm, array, _size_pm);
				_items_pm = array;
			}
		}

		public void Clear()
		{
			for(int i = 0; i < _size_pm; i++)
			{
				_items_pm[i] = null;
			}
			_size_pm = 0;
		}
	}

	/// <summary>
	/// Reads nodes from an XmlDataSource by position, taking values by field name.
	/// </summary>
	internal class XmlDataManager : DataManager
	{
		XmlDataSource _xmlDataSource_pm;

		internal XmlDataManager(
			obtaDexReport report_pm,
			ScriptEngine scriptengine_pm,
			XmlDataSource xmldatasource_pm)
			: base(report_pm, scriptengine_pm)
		{
			_xmlDataSource_pm = xmldatasource_pm;
		}

		internal override void Initialize()
		{
			// The source is initialized first so that its schema list is ready to read.
			_xmlDataSource_pm.Initialize();
			DataFieldSchemaList list = _xmlDataSource_pm.DataFieldSchemaList;
			DataFieldSchema schema;
			for(int i=0; i<list.Count; i++)
			{
				schema = list[i];
				_fields_zm.Add(schema.DataFieldName, -1, schema.TypeCode, true);
			}
		}

		internal override void DataFetch()
		{
			if(!_moveback_zm)
			{
				// When SetCurrentNode returns false, the data ends and the index stays on the last
				// node.
				if(_xmlDataSource_pm.SetCurrentNode(_rowIndex_zm + 1))
				{
					_rowIndex_zm ++;
					foreach(obtaDexField field in _fields_zm)
					{
						field.MoveNext();
						if(field.IsDBValue)
							field.CurrentDBValue = _xmlDataSource_pm.GetNodeValue(field.Name);
					}

					_report_zm.CallDataFetch();
					if(_sEngine_zm.IsNew)
					{
						object[] parms = new object[] {_report_zm, new EventArgs()};
						_sEngine_zm.Invoke("Report", Methods.DataFetch, parms);
					}

					base.DataFetch();
				}
				else
				{
					SetEOF_zm();
				}
			}
			else
			{
				_moveback_zm = false;
				_rowIndex_zm++;
			}
		}

		/// <summary>
		/// Matches only the same source instance, which lets SetNew keep this manager for a rerun
		/// rather than build a new one.
		/// </summary>
		internal override bool IsEqualSource(object datasource_pm)
		{
			if(_xmlDataSource_pm != null && _xmlDataSource_pm == datasource_pm)
				return true;
			
			return false;
		}
	}
}
