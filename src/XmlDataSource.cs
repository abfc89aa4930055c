/*
 * XmlDataSource: hands the records of an XML document to a report. The caller gives the document
 * (a file name or a loaded XmlDocument) and an XPath that selects the record nodes. Every
 * attribute and every child element of a record becomes a String field named after it; a value
 * is the attribute's value or the element's inner text.
 */
using System;
using System.Xml;

namespace DataReports
{
    /// <summary>
    /// XML records for obtaDexReport.DataSource, read by XmlDataManager: Initialize selects the
    /// records, SetCurrentNode moves to one of them and GetNodeValue reads its fields.
    /// </summary>
    public class XmlDataSource
    {
        private string _fileName;
        private XmlDocument _document;
        private string _recordsXPath;
        private XmlNodeList _nodes;
        private XmlNode _currentNode;
        private DataFieldSchemaList _dataSchemaList;

        /// <summary>
        /// The file is read by Initialize, so each report run sees its current content.
        /// Example: new XmlDataSource("orders.xml", "/Orders/Order").
        /// </summary>
        public XmlDataSource(string fileName, string recordsXPath)
        {
            _fileName = fileName;
            _recordsXPath = recordsXPath;
            _dataSchemaList = new DataFieldSchemaList();
        }

        public XmlDataSource(XmlDocument document, string recordsXPath)
        {
            _document = document;
            _recordsXPath = recordsXPath;
            _dataSchemaList = new DataFieldSchemaList();
        }

        /// <summary>
        /// Filled by Initialize, which runs here first if it has not run yet. Fields are listed
        /// in the order they first occur across all records, so a field missing from the first
        /// record is still listed.
        /// </summary>
        public DataFieldSchemaList DataFieldSchemaList
        {
            get
            {
                if (_nodes == null)
                    Initialize();
                return _dataSchemaList;
            }
        }

        /// <summary>
        /// Loads the file (when one was given), selects the record nodes and rebuilds the field
        /// list; the current record is cleared.
        /// </summary>
        public void Initialize()
        {
            if (_fileName != null)
            {
                _document = new XmlDocument();
                _document.Load(_fileName);
            }
            _nodes = _document.SelectNodes(_recordsXPath);
            _currentNode = null;
            _dataSchemaList.Clear();
            foreach (XmlNode record in _nodes)
            {
                if (record.Attributes != null)
                {
                    foreach (XmlAttribute attribute in record.Attributes)
                        _dataSchemaList.Add(new DataFieldSchema(attribute.Name, TypeCode.String));
                }
                foreach (XmlNode child in record.ChildNodes)
                {
                    if (child.NodeType == XmlNodeType.Element)
                        _dataSchemaList.Add(new DataFieldSchema(child.Name, TypeCode.String));
                }
            }
        }

        /// <summary>
        /// Makes the record at index current; false when index is past the last record.
        /// </summary>
        public bool SetCurrentNode(int index)
        {
            if (_nodes == null || index < 0 || index >= _nodes.Count)
                return false;
            _currentNode = _nodes[index];
            return true;
        }

        /// <summary>
        /// The current record's attribute of that name, else the inner text of its first child
        /// element of that name; DBNull.Value when the record has neither.
        /// </summary>
        public object GetNodeValue(string fieldName)
        {
            if (_currentNode == null)
                return DBNull.Value;
            if (_currentNode.Attributes != null)
            {
                XmlAttribute attribute = _currentNode.Attributes[fieldName];
                if (attribute != null)
                    return attribute.Value;
            }
            foreach (XmlNode child in _currentNode.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element && child.Name == fieldName)
                    return child.InnerText;
            }
            return DBNull.Value;
        }
    }
}
