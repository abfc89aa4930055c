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
		protected obtaDexReport _report;
		protected FieldsCollection _fields;
		protected ScriptEngine _sEngine;
		/// <summary>
		/// Zero-based index of the row last fetched; -1 before the first fetch and after Reset.
		/// </summary>
		protected int _rowIndex;
		/// <summary>
		/// True after the report steps back one row; the next DataFetch clears it instead of
		/// reading.
		/// </summary>
		protected bool _moveback;
		/// <summary>
		/// The report's bound fields, advanced and updated at the end of every DataFetch that reads
		/// a row.
		/// </summary>
		private FieldsCollection _boundFields;

		internal DataManager(obtaDexReport report, ScriptEngine scriptengine)
		{
			_rowIndex = -1;
			_report = report;
			_fields = report.Fields;
			_moveback = false;
			_sEngine = scriptengine;
			_boundFields = report.boundFields;
		}

		internal obtaDexField this[int index]
		{
			get{return _fields[index];}
		}

		internal obtaDexField this[string name]
		{
			get{return _fields[ name];}
		}

		/// <summary>
		/// EOF is stored on the report, so Reset and the subclass DataFetch methods write it there.
		/// </summary>
		internal bool EOF
		{
			get{return _report.EOF;}
		}

		internal int RowIndex
		{
			get{return _rowIndex;}
		}

		internal FieldsCollection Fields
		{
			get{return _fields;}
		}

		/// <summary>
		/// Setting true steps the index back one row so GetCurrentDBValue serves PreviousDBValue;
		/// the next DataFetch then only clears the flag and restores the index. Example: at row 5,
		/// MoveBack = true gives index 4, and the following DataFetch returns it to 5 with no row
		/// read and no events raised. Setting false leaves the index alone.
		/// </summary>
		internal bool MoveBack
		{
			get{return _moveback;}
			set
			{
				_moveback = value;
				if(value)
					_rowIndex --;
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
		internal object GetCurrentDBValue(int colindex)
		{
			if(_fields != null)
			{
				foreach(obtaDexField field in _fields)
				{
					if(field.ColIndex != -1 && field.ColIndex == colindex)
					{
						if(!_moveback)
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
		internal object GetCurrentDBValue(string columnname)
		{
			if(_fields != null)
			{
				obtaDexField field = _fields[columnname];
				if(field != null)
				{
					if(!_moveback)
						return field.CurrentDBValue;
					else
						return field.PreviousDBValue;
				}
			}

			return DBNull.Value;
		}

		internal virtual void DataFetch()
		{
			if(_boundFields != null)
			{
				foreach(obtaDexField field in _boundFields)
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
			_report.EOF = false;
			_rowIndex = -1;
			_moveback = false;
			if(_fields != null && _fields.Count > 0)
			{
				for(int i = 0; i<_fields.Count; i ++)
					_fields[i].Reset();
			}
			if(_boundFields != null && _boundFields.Count > 0)
			{
				for(int i = 0; i<_boundFields.Count; i ++)
					_boundFields[i].Reset();
			}
		}

		/// <summary>
		/// SetNew keeps the current manager for list, XML and external sources only when this
		/// returns true; here it always returns false, so those sources get a new manager unless a
		/// subclass overrides it.
		/// </summary>
		internal virtual bool IsEqualSource(object datasource)
		{
			return false;
		}

		/// <summary>
		/// Sources are tested in order, and every DataSource type is tried before the adapter, so
		/// an ExternalDataSource is used only when DataAdapter is not a DbDataAdapter. When nothing
		/// matches, DataManager is cleared and NoData is raised instead. This method does not call
		/// Initialize on the manager it creates.
		/// </summary>
		internal static void SetNew(obtaDexReport report, ScriptEngine scriptengine)
		{
			bool bCreated = false;
			// Reset runs on the old manager before any replacement, which also closes a reader
			// left open by the last run.
			if(report.DataManager != null)
			{
				report.DataManager.Reset();
			}

			report.CallDataInitialize ();
			// Script events are raised only when the engine reports IsNew, and always after the
			// report's own handler.
			if(scriptengine.IsNew)
			{
				object[] parms = new object[] {report, new EventArgs()};
				scriptengine.Invoke("Report", Methods.DataInitialize, parms);
			}

			if(report.DataAdapter != null || report.DataSource != null)
			{
				// Only the first table of a DataSet is read; the set must hold at least one table.
				if(report.DataSource is DataSet)
				{
					report.DataManager = new DataTableManager(
						report,
						scriptengine,
						(DataSet)report.DataSource);
					bCreated = true;
				}
				else if(report.DataSource is DataTable)
				{
					report.DataManager = new DataTableManager(
						report,
						scriptengine,
						(DataTable)report.DataSource); 
					bCreated = true;
				}
				else if(report.DataSource is DataView)
				{
					report.DataManager = new DataViewManager(
						report,
						scriptengine,
						(DataView)report.DataSource);
					bCreated = true;
				}
				else if(report.DataSource is IListDataSource)
				{
					// An existing manager is reused when IsEqualSource matches; it has already
					// been reset above.
					if(report.DataManager == null || !report.DataManager.IsEqualSource(report.DataSource))
					{
						report.DataManager = new IListDataManager(
							report,
							scriptengine,
							(IListDataSource)report.DataSource);
					}
					bCreated = true;
				}
				else if(report.DataSource is XmlDataSource)
				{
					if(report.DataManager == null || !report.DataManager.IsEqualSource(report.DataSource))
					{
						report.DataManager = new XmlDataManager(
							report,
							scriptengine,
							(XmlDataSource)report.DataSource);
					}
					bCreated = true;
				}
				else if(report.DataSource is IDataReader)
				{
					report.DataManager = new IDataReaderManager(
						report,
						scriptengine,
						(IDataReader)report.DataSource);
					bCreated = true;
				}
				else if(report.DataAdapter is DbDataAdapter)
				{
					DbDataAdapter ada = (DbDataAdapter)report.DataAdapter;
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
								report.DataManager = 
									new IDataReaderManager(report, scriptengine, reader);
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
				else if(report.DataSource is ExternalDataSource)
				{
					if(report.DataManager == null || !report.DataManager.IsEqualSource(report.DataSource))
					{
						report.DataManager = new ExtDataManager(
							report,
							scriptengine,
							(ExternalDataSource)report.DataSource);
					}
					bCreated = true;
				}
			}

			// Also reached when no source is set, or when the adapter has no select command or
			// connection.
			if(!bCreated)
			{
				report.DataManager = null;
				CallNoData(report, scriptengine);
			}
		}

		/// <summary>
		/// Raises the report's NoData, then the script's when the engine reports IsNew. SetNew calls
		/// it when no manager fits, SetEOF when the first fetch finds no row.
		/// </summary>
		protected static void CallNoData(obtaDexReport report, ScriptEngine scriptengine)
		{
			report.CallNoData();
			if(scriptengine.IsNew)
			{
				object[] parms = new object[] {report, new EventArgs()};
				scriptengine.Invoke("Report", Methods.NoData, parms);
			}
		}

		/// <summary>
		/// Ends the data; when no row was read yet, the source had none, so NoData is raised.
		/// </summary>
		protected void SetEOF()
		{
			_report.EOF = true;
			if(_rowIndex == -1)
				CallNoData(_report, _sEngine);
		}

		/// <summary>
		/// Any type string other than "1", "2" or "4" returns null.
		/// </summary>
		public static System.Data.Common.DataAdapter GetDataAdapter(string type, string cmdText, string cnnText)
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
		DataTable _datatable;

		internal DataTableManager(
			obtaDexReport report,
			ScriptEngine scriptengine,
			DataTable datatable)
			:base(report, scriptengine)
		{
			_datatable = datatable;
		}

		internal DataTableManager(
			obtaDexReport report,
			ScriptEngine scriptengine,
			DataSet dataset)
			:base(report, scriptengine)
		{
			_datatable = dataset.Tables[0];
		}

		/// <summary>
		/// Each field's ColIndex is its column's ordinal, which DataFetch uses to index the row.
		/// </summary>
		internal override void Initialize()
		{
			DataColumnCollection columns = _datatable.Columns;
			int i = 0;
			foreach(DataColumn dataColumn in columns)
			{
				_fields.Add(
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
			if(!_moveback)
			{
				DataRowCollection rows = _datatable.Rows;
				if(_rowIndex + 1 < rows.Count)
				{
					_rowIndex ++;
					DataRow row = rows[_rowIndex];
					foreach(obtaDexField field in _fields)
					{
						field.MoveNext();
						if(field.ColIndex != -1)
							field.CurrentDBValue = row[field.ColIndex];
					}

					_report.CallDataFetch();
					if(_sEngine.IsNew)
					{
						object[] parms = new object[] {_report, new EventArgs()};
						_sEngine.Invoke("Report", Methods.DataFetch, parms);
					}

					base.DataFetch();
				}
				else
				{	
					SetEOF();
				}
			}
			else
			{
				_moveback = false;
				_rowIndex ++;
			}
		}

	}

	/// <summary>
	/// Reads rows in the view's current order, so the view's sort and filter decide which rows the
	/// report sees.
	/// </summary>
	internal class DataViewManager : DataManager
	{
		DataView _dataview;

		internal DataViewManager(
			obtaDexReport report,
			ScriptEngine scriptengine,
			DataView dataview)
			:base(report, scriptengine)
		{
			_dataview = dataview;
		}

		internal override void Initialize()
		{
			// A view with no table registers no fields.
			if(_dataview.Table != null)
			{
				DataColumnCollection columns = _dataview.Table.Columns;
				int i = 0;
				foreach(DataColumn dataColumn in columns)
				{
					_fields.Add(dataColumn.ColumnName, i, System.Type.GetTypeCode(dataColumn.DataType), true);
					i ++;
				}
			}
		}

		internal override void DataFetch()
		{
			if(!_moveback)
			{
				if(_rowIndex + 1 < _dataview.Count)
				{
					_rowIndex ++;
					DataRowView rowView = _dataview[_rowIndex];
					foreach(obtaDexField field in _fields)
					{
						field.MoveNext();
						// Values are taken by field name from the row view, and only for fields
						// flagged IsDBValue.
						if(field.IsDBValue)
							field.CurrentDBValue = rowView[field.Name];
					}

					_report.CallDataFetch();
					if(_sEngine.IsNew)
					{
						object[] parms = new object[] {_report, new EventArgs()};
						_sEngine.Invoke("Report", Methods.DataFetch, parms);
					}

					base.DataFetch();
				}
				else
				{	
					SetEOF();
				}
			}
			else
			{
				_moveback = false;
				_rowIndex ++;
			}
		}

	}

	/// <summary>
	/// Drives rows whose values come from outside: fields are registered with no column index, and
	/// DataFetch never assigns a value itself.
	/// </summary>
	internal class ExtDataManager : DataManager
	{
		ExternalDataSource _extdatasource;

		internal ExtDataManager(
			obtaDexReport report,
			ScriptEngine scriptengine,
			ExternalDataSource extdatasource)
			:base(report, scriptengine)
		{
			_extdatasource = extdatasource;
		}

		internal override void Initialize()
		{
			DataFieldSchemaList list = _extdatasource.DataFieldSchemaList;
			DataFieldSchema schema = null;
			for(int i=0; i<list.Count; i++)
			{
				schema = list[i];
				// ColIndex -1 keeps these fields out of column-index lookups, and false is passed
				// where the other managers pass true.
				_fields.Add(schema.DataFieldName, -1, schema.TypeCode, false);
			}
		}
		/// <summary>
		/// No row is read and EOF is never set here, so every call raises the events. The index
		/// rises only after the events, so handlers of the first fetch see RowIndex -1, while the
		/// other managers have already moved it to 0.
		/// </summary>
		internal override void DataFetch()
		{
			if(!_moveback)
			{
				foreach(obtaDexField field in _fields)
				{
					field.MoveNext();
				}

				_report.CallDataFetch();
				if(_sEngine.IsNew)
				{
					object[] parms = new object[] {_report, new EventArgs()};
					_sEngine.Invoke("Report", Methods.DataFetch, parms);
				}

				base.DataFetch();
				// A handler that ends the data on the first fetch means there were no rows.
				if(_report.EOF && _rowIndex == -1)
					CallNoData(_report, _sEngine);
				_rowIndex ++;
			}
			else
			{
				_moveback = false;
				_rowIndex ++;
			}
		}
	}

	/// <summary>
	/// Supplies only a field schema; values arrive through the data events raised by
	/// ExtDataManager.
	/// </summary>
	public class ExternalDataSource
	{
		DataFieldSchemaList _dataSchemaList;

		public ExternalDataSource()
		{
			_dataSchemaList = new DataFieldSchemaList();
		}

		public DataFieldSchemaList DataFieldSchemaList
		{
			get{return _dataSchemaList;}
		}

		/// <summary>
		/// DataFieldSchemaList.Add drops a field whose name is already listed, without raising an
		/// error.
		/// </summary>
		public void AddDataFieldSchema(string fieldname, TypeCode typecode)
		{
			_dataSchemaList.Add(new DataFieldSchema(fieldname, typecode));
		}
	}

	/// <summary>
	/// Reads a forward-only reader, so moving back can only replay the previous row's stored
	/// values.
	/// </summary>
	internal class IDataReaderManager : DataManager
	{
		IDataReader _datareader;

		internal IDataReaderManager(
			obtaDexReport report,
			ScriptEngine scriptengine,
			IDataReader datareader)
			:base(report, scriptengine)
		{
			_datareader = datareader;
		}

		internal override void Initialize()
		{
			// The schema table has one row per result column in ordinal order, so the counter
			// matches the reader ordinals that DataFetch uses.
			DataTable schematable = _datareader.GetSchemaTable();
			DataRowCollection rows = schematable.Rows;
			int i=0;
			foreach(DataRow row in rows)
			{
				_fields.Add(
					(string)row["ColumnName"], 
					i, 
					System.Type.GetTypeCode((Type)row["DataType"]), 
					true); 
				i ++;
			}
		}

		internal override void DataFetch()
		{
			if(!_moveback)
			{
				// When Read returns false, EOF is set and the index stays on the last row read.
				if(_datareader.Read())
				{
					_rowIndex ++;
					foreach(obtaDexField field in _fields)
					{
						field.MoveNext();
						if(field.ColIndex != -1)
							field.CurrentDBValue = _datareader[field.ColIndex];
					}

					_report.CallDataFetch();
					if(_sEngine.IsNew)
					{
						object[] parms = new object[] {_report, new EventArgs()};
						_sEngine.Invoke("Report", Methods.DataFetch, parms);
					}

					base.DataFetch();
				}
				else
				{
					SetEOF();
					// Closed at once, which also closes a connection SetNew opened for it.
					_datareader.Close();
				}
			}
			else
			{
				_moveback = false;
				_rowIndex++;
			}
		}

		/// <summary>
		/// A reader cannot be rewound, so it is closed here; for a reader opened by SetNew with
		/// CloseConnection, this also closes its connection.
		/// </summary>
		internal override void Reset()
		{
			base.Reset();

			if(_datareader != null && !_datareader.IsClosed)
				_datareader.Close();
		}
	}

	/// <summary>
	/// Reads a list of objects, taking each field's value from the current element's public
	/// properties by name.
	/// </summary>
	internal class IListDataManager : DataManager
	{
		IListDataSource _listdatasource;
		/// <summary>
		/// List element for the current row; it is null until the first fetch, which makes every
		/// property lookup return null.
		/// </summary>
		object _currentObj;

		internal IListDataManager(
			obtaDexReport report,
			ScriptEngine scriptengine,
			IListDataSource listdatasource)
			:base(report, scriptengine)
		{
			_listdatasource = listdatasource;
			_currentObj = null;
		}

		internal override void Initialize()
		{
			DataFieldSchemaList list = _listdatasource.DataFieldSchemaList;
			DataFieldSchema schema;
			for(int i=0; i<list.Count; i++)
			{
				schema = list[i];
				_fields.Add(schema.DataFieldName, -1, schema.TypeCode, true);
			}
		}

		/// <summary>
		/// A dotted name walks nested properties. For "Customer.Address.City", the loop reads
		/// Customer from the current element, then Address from Customer, and stops there; City is
		/// then read from Address. A name without dots is read straight off the current element.
		/// </summary>
		internal object GetDBValue(string fieldName)
		{
			string[] strArray = fieldName.Split('.');
			if (strArray.Length == 1)
				return GetTargetObject(null, strArray[0], -1);
			object target = null;
			int level = 0;
			for (int i = 0; i < strArray.Length; i++)
			{
				target = GetTargetObject(target, strArray[i], -1);
				level++;
				if (target != null && level == strArray.Length - 1)
					break;
			}
			string str = strArray[strArray.Length - 1];
			if (str == null)
				return null;
			if (target == null)
				return null;
			return GetTargetObject(target, str, -1);
		}

		/// <summary>
		/// With level -1, the property is matched by exact, case-sensitive name and its value is
		/// returned. The result is null when no property matches, or when the getter throws, which
		/// includes indexed properties that need arguments.
		/// </summary>
		private object GetTargetObject(object target, string splitString, int level)
		{
			if(_currentObj != null)
			{
				object tempObj;
				object targetObj = null;
				if (target == null)
					tempObj = _currentObj;
				else
					tempObj = target;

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
						if(level == -1)
						{
							if (property.Name == splitString)
								return property.GetValue(tempObj, null);
						}
						else if (level == i)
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
			IList list = _listdatasource.List;
			if(!_moveback)
			{
				if(_rowIndex + 1 < list.Count)
				{
					_rowIndex ++;
					_currentObj = list[_rowIndex];
					foreach(obtaDexField field in _fields)
					{
						field.MoveNext();
						if(field.IsDBValue)
							field.CurrentDBValue = GetDBValue(field.Name);
					}

					_report.CallDataFetch();
					if(_sEngine.IsNew)
					{
						object[] parms = new object[] {_report, new EventArgs()};
						_sEngine.Invoke("Report", Methods.DataFetch, parms);
					}

					base.DataFetch();
				}
				else
				{
					SetEOF();
				}
			}
			else
			{
				_moveback = false;
				_rowIndex++;
			}
		}
	}

	/// <summary>
	/// Name and type code of one field, for sources that have no column schema.
	/// </summary>
	public class DataFieldSchema
	{
		string _datafieldname;
		TypeCode _typecode;

		public DataFieldSchema(string datafieldname, TypeCode typecode)
		{
			_datafieldname = datafieldname;
			_typecode = typecode;
		}

		public string DataFieldName
		{
			get{return _datafieldname;}
		}
		
		public TypeCode TypeCode
		{
			get{return _typecode;}
		}
	}

	/// <summary>
	/// Array-backed list that starts with ten slots, grows by doubling, and silently refuses
	/// entries whose reference or name is already present.
	/// </summary>
	public class DataFieldSchemaList
	{
		DataFieldSchema[] _items;
		int _size;

		internal DataFieldSchemaList()
		{
			_items = new DataFieldSchema[10];
		}

		/// <summary>
		/// An index outside 0 to Count - 1 returns null rather than throwing.
		/// </summary>
		public DataFieldSchema this[int index]
		{
			get
			{
				if(index > -1 && index < _size)
				{
					return _items[index];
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
				for(int i = 0; i < _size; i++)
				{
					schema = _items[i];
					if (schema.DataFieldName == datafieldname)
						return schema;
				}
				return null;
			}
		}

		public int Count
		{
			get	{return _size;}
		}

		/// <summary>
		/// A duplicate is ignored without error, so Count is the way to tell whether the entry was
		/// added.
		/// </summary>
		public void Add(DataFieldSchema fieldschema)
		{		
			if(IsValid(fieldschema))
			{
				CheckCapacity();
				_items[_size] = fieldschema;
				_size++;
			}
		}

		/// <summary>
		/// The duplicate check runs before the range check, so a duplicate is ignored even with a
		/// bad index, and an index equal to Count appends. Example: inserting at 1 in a list of
		/// three moves slots 1 and 2 to 2 and 3.
		/// </summary>
		public void Insert(DataFieldSchema dataFieldSchema, int index)
		{
			if(IsValid(dataFieldSchema))
			{
				if(index < 0 || index > _size)
				{
					throw new ArgumentOutOfRangeException("index", "ArgumentOutOfRange");
				}

				CheckCapacity();

				if(index < _size)
				{
					Array.Copy(_items, index, _items, index + 1, _size - index);
				}

				_items[index] = dataFieldSchema;
				_size++;
			}
		}

		public void RemoveAt(int index)
		{
			if(index < 0 || index >= _size)
			{
				throw new ArgumentOutOfRangeException("index", "ArgumentOutOfRange");
			}
      
			// The size drops first, so the copy moves every element after index down one slot; the
			// freed last slot is then nulled.
			_size --;
      
			if (index < _size) 
			{
				Array.Copy(_items, index + 1, _items, index, _size - index);
			}
			_items[_size] = null;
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
			for(int i = 0; i < _size; i++)
			{
				if(dataFieldSchema == _items[i])
				{
					return i;
				}
			}
			return -1;
		}

		private bool IsValid(DataFieldSchema newSchema)
		{
			DataFieldSchema schema;
			for(int i = 0; i < _size; i++)
			{
				schema = _items[i];
				if(newSchema == schema || newSchema.DataFieldName == schema.DataFieldName)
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
		private void CheckCapacity()
		{
			if(_size >= _items.Length)
			{
				DataFieldSchema[] array = new DataFieldSchema[2 * _items.Length];
				Array.Copy(_items, array, _size);
				_items = array;
			}
		}

		public void Clear()
		{
			for(int i = 0; i < _size; i++)
			{
				_items[i] = null;
			}
			_size = 0;
		}
	}

	/// <summary>
	/// Reads nodes from an XmlDataSource by position, taking values by field name.
	/// </summary>
	internal class XmlDataManager : DataManager
	{
		XmlDataSource _xmlDataSource;

		internal XmlDataManager(
			obtaDexReport report,
			ScriptEngine scriptengine,
			XmlDataSource xmldatasource)
			: base(report, scriptengine)
		{
			_xmlDataSource = xmldatasource;
		}

		internal override void Initialize()
		{
			// The source is initialized first so that its schema list is ready to read.
			_xmlDataSource.Initialize();
			DataFieldSchemaList list = _xmlDataSource.DataFieldSchemaList;
			DataFieldSchema schema;
			for(int i=0; i<list.Count; i++)
			{
				schema = list[i];
				_fields.Add(schema.DataFieldName, -1, schema.TypeCode, true);
			}
		}

		internal override void DataFetch()
		{
			if(!_moveback)
			{
				// When SetCurrentNode returns false, the data ends and the index stays on the last
				// node.
				if(_xmlDataSource.SetCurrentNode(_rowIndex + 1))
				{
					_rowIndex ++;
					foreach(obtaDexField field in _fields)
					{
						field.MoveNext();
						if(field.IsDBValue)
							field.CurrentDBValue = _xmlDataSource.GetNodeValue(field.Name);
					}

					_report.CallDataFetch();
					if(_sEngine.IsNew)
					{
						object[] parms = new object[] {_report, new EventArgs()};
						_sEngine.Invoke("Report", Methods.DataFetch, parms);
					}

					base.DataFetch();
				}
				else
				{
					SetEOF();
				}
			}
			else
			{
				_moveback = false;
				_rowIndex++;
			}
		}

		/// <summary>
		/// Matches only the same source instance, which lets SetNew keep this manager for a rerun
		/// rather than build a new one.
		/// </summary>
		internal override bool IsEqualSource(object datasource)
		{
			if(_xmlDataSource != null && _xmlDataSource == datasource)
				return true;
			
			return false;
		}
	}
}
