/*
 * IListDataSource: hands a list of objects to a report. The public readable properties of the
 * list's element type become the fields; IListDataManager reads each element's values by field
 * name, so a schema entry with a dotted name such as "Customer.City" reads a nested property.
 */
using System;
using System.Collections;
using System.Reflection;

namespace DataReports
{
    /// <summary>
    /// Wraps an IList for obtaDexReport.DataSource. Each element is one record.
    /// </summary>
    public class IListDataSource
    {
        private IList _list;
        private DataFieldSchemaList _dataSchemaList;

        /// <summary>
        /// Lists one field per public, readable, non-indexed property of the element type: the T
        /// of a generic IList&lt;T&gt;, otherwise the type of the first element. Nullable types
        /// give the TypeCode of their underlying type. Nested properties are read by adding a
        /// DataFieldSchema with a dotted name to DataFieldSchemaList.
        /// </summary>
        public IListDataSource(IList list)
        {
            _list = list;
            _dataSchemaList = new DataFieldSchemaList();

            Type elementType = null;
            foreach (Type t in list.GetType().GetInterfaces())
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IList<>))
                {
                    elementType = t.GetGenericArguments()[0];
                    break;
                }
            }
            if (elementType == null && list.Count > 0 && list[0] != null)
                elementType = list[0].GetType();
            if (elementType == null)
                return;

            foreach (PropertyInfo property in elementType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                    continue;
                Type propType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                _dataSchemaList.Add(new DataFieldSchema(property.Name, Type.GetTypeCode(propType)));
            }
        }

        public DataFieldSchemaList DataFieldSchemaList
        {
            get { return _dataSchemaList; }
        }

        /// <summary>
        /// The wrapped list; it is read again on every fetch, so rows added before a run are seen.
        /// </summary>
        public IList List
        {
            get { return _list; }
        }
    }
}
