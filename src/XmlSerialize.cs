/*
 * Saves a report's sections, controls, page settings, data source, script and watermark as
 * indented UTF-8 XML, and rebuilds a report from such XML. Serialize buffers the XML in memory
 * through DoSerialize and its per-part helpers. Those helpers find each object's non-default
 * properties through TypeDescriptor and write them as invariant-culture attributes. DeSerialize
 * loads an XmlDocument, and DoDeSerialize passes each top-level element to a reader that creates
 * sections and controls, optionally through a designer host, and sets their properties by name.
 * When a layout's major version is below 7, comma decimals are rewritten to points for some
 * properties; the two static fields are shared across calls.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Xml;
using System.Text.RegularExpressions;
using System.Windows.Forms.DataVisualization.Charting;

namespace DataReports
{
	/// <summary>
	/// Holds no instance state; every member is static, and the only shared data are the regex and
	/// the lazily built property list.
	/// </summary>
	internal class XmlSerialize
	{
		/// <summary>
		/// Builds the regex used by ConvertToInvariant once; it matches a comma only when there is
		/// a digit on each side.
		/// </summary>
		static XmlSerialize()
		{
			rexNotInvariant = new Regex("([0-9])(,)([0-9])", RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Writes the whole layout into a memory buffer and copies it to the caller's stream only
		/// after DoSerialize returns true, so a failure partway through leaves the target stream
		/// untouched. The target is written from its current position and is not closed. When
		/// Helper.IsNullString does not report key as empty, key encrypts the connection string.
		/// </summary>
		internal static void Serialize(ref Stream stream, obtaDexReport report, string key)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				XmlTextWriter xtw = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
				try
				{
					if(DoSerialize(ref xtw, ref report, key))
					{
						ms.Seek(0, SeekOrigin.Begin);
						ms.WriteTo(stream);
					}
				}
				catch
				{
					throw;
				}
				finally
				{
					// Closing the XmlTextWriter also closes ms, which is why the copy to the
					// target has to happen inside the try.
					if(xtw != null)
						xtw.Close();
				}
			}
		}

		/// <summary>
		/// Uses the same buffering as the stream overload, but reads the buffered XML back as UTF-8
		/// text and writes it to fileName, replacing any existing file.
		/// </summary>
		internal static void Serialize(string fileName, obtaDexReport report, string key)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				// The reader wraps the same buffer that the writer fills and only reads from it
				// after the rewind below.
				StreamReader sr = new StreamReader(ms, System.Text.Encoding.UTF8);
				XmlTextWriter xtw = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
				try
				{
					if(DoSerialize(ref xtw, ref report, key))
					{
						ms.Seek(0, SeekOrigin.Begin);
						// Opened only once the layout is complete, so a failed save leaves the previous file.
						using (StreamWriter sw = new StreamWriter(fileName, false, System.Text.Encoding.UTF8))
						{
							sw.Write(sr.ReadToEnd());
							sw.Flush();
						}
					}
				}
				catch
				{
					throw;
				}
				finally
				{
					if(xtw != null)
						xtw.Close();
					if(sr != null)
						sr.Close();
				}
			}
		}

		/// <summary>
		/// Writes the namespaced root DataReports element with the report's Version, then each
		/// Section, PageSettings, DataSource, Scripting, WaterMark and CrossSectionControls, in
		/// that order. The order matters on load because cross-section controls refer to sections
		/// by name. Returns true once flushed; any error propagates instead of producing false.
		/// </summary>
		private static bool DoSerialize(ref XmlTextWriter xtw, ref obtaDexReport report, string key)
		{
			SectionCollection secColl = report.Sections;
			try
			{
				xtw.Formatting	= Formatting.Indented;
				xtw.Indentation	= 2;

				xtw.WriteStartDocument();
				xtw.WriteComment("Data-Reports.NET");
				// The child elements inherit this default namespace; DoDeSerialize matches
				// elements by Name only, so the namespace is not checked when loading.
				xtw.WriteStartElement("DataReports", "www.reportvendor.example");
				xtw.WriteAttributeString("Version", report.Version);

				for(int i=0; i<secColl.Count; i++)
				{
					Section section = secColl[i];
					SerializeSection(ref xtw, ref section);
				}
				PageSettings pSettings = report.PageSetting;
				SerializePageSettings(ref xtw, ref pSettings);

				// The DataSource element is always written. It gets attributes only for one of the
				// three known adapter kinds with a SelectCommand; otherwise it stays empty and
				// loading leaves the report's adapter as it was.
				xtw.WriteStartElement("DataSource");
				if (report.DataAdapter != null)
				{
					string adaptorType = string.Empty;
					string commandText = string.Empty;
					string connString  = string.Empty;
					bool validCmd = false;
					// The AdaptorType codes written here are 1 for OLE DB, 2 for SQL Server and 4
					// for ODBC; DeSerializeData passes the code to DataManager.GetDataAdapter and
					// uses 1 when the attribute is absent.
					if (report.DataAdapter is OleDbDataAdapter)
					{
						adaptorType = "1";
						OleDbDataAdapter oleAdaptor = (OleDbDataAdapter)report.DataAdapter;
						if (oleAdaptor.SelectCommand != null)
						{
							validCmd = true;
							// Null or empty command text and connection strings stay as empty
							// strings, and these are still encoded into attributes.
							if (oleAdaptor.SelectCommand.CommandText != null && oleAdaptor.SelectCommand.CommandText.Length > 0)
							{
								commandText = oleAdaptor.SelectCommand.CommandText;
							}
							if (oleAdaptor.SelectCommand.Connection != null && oleAdaptor.SelectCommand.Connection.ConnectionString != null && oleAdaptor.SelectCommand.Connection.ConnectionString.Length > 0)
							{
								connString = oleAdaptor.SelectCommand.Connection.ConnectionString;
							}
						}
					}
					else if (report.DataAdapter is SqlDataAdapter)
					{
						adaptorType = "2";
						SqlDataAdapter sqlAdaptor = (SqlDataAdapter)report.DataAdapter;
						if (sqlAdaptor.SelectCommand != null)
						{
							validCmd = true;
							if (sqlAdaptor.SelectCommand.CommandText != null && sqlAdaptor.SelectCommand.CommandText.Length > 0)
							{
								commandText = sqlAdaptor.SelectCommand.CommandText;
							}
							if (sqlAdaptor.SelectCommand.Connection != null && sqlAdaptor.SelectCommand.Connection.ConnectionString != null && sqlAdaptor.SelectCommand.Connection.ConnectionString.Length > 0)
							{
								connString = sqlAdaptor.SelectCommand.Connection.ConnectionString;
							}
						}
					}
					else if (report.DataAdapter is OdbcDataAdapter)
					{
						adaptorType = "4";
						OdbcDataAdapter odbcAdaptor = (OdbcDataAdapter)report.DataAdapter;
						if (odbcAdaptor.SelectCommand != null)
						{
							validCmd = true;
							if (odbcAdaptor.SelectCommand.CommandText != null && odbcAdaptor.SelectCommand.CommandText.Length > 0)
							{
								commandText = odbcAdaptor.SelectCommand.CommandText;
							}
							if (odbcAdaptor.SelectCommand.Connection != null && odbcAdaptor.SelectCommand.Connection.ConnectionString != null && odbcAdaptor.SelectCommand.Connection.ConnectionString.Length > 0)
							{
								connString = odbcAdaptor.SelectCommand.Connection.ConnectionString;
							}
						}
					}
						

					if (validCmd == true)
					{
						xtw.WriteAttributeString("AdaptorType", adaptorType);
						xtw.WriteAttributeString("CommandText", Helper.ToBase64String(commandText));
						// With no key, the connection string is only Base64-encoded; with a key,
						// it is AES-encrypted. DeSerializeData picks the matching branch from its
						// own key, so the same key must be supplied on load.
						xtw.WriteAttributeString("ConnectionString", Helper.IsNullString(key) ? Helper.ToBase64String(connString) : Helper.AESEncryptString(key, connString));
					}
				}
				xtw.WriteEndElement();

				xtw.WriteStartElement("Scripting");
				// The language is written by name; DeSerializeScript recognises only VB and CSharp
				// and leaves the language unchanged for any other value.
				xtw.WriteAttributeString("Lang", report.ScriptLanguage.ToString());
				if (!Helper.IsNullString(report.Script))
				{
					xtw.WriteAttributeString("Script", Helper.ToBase64String(report.Script));
				}
				if (report.ScriptRefAssemblies != null)
				{
					// ConvertFromList joins the list with '|' and Base64-encodes it; a non-null
					// empty list is written as an empty attribute.
					xtw.WriteAttributeString("RefAssemblies", ConvertFromList(report.ScriptRefAssemblies));
				}
				if (report.ScriptRefNameSpaces != null)
				{
					xtw.WriteAttributeString("RefNameSpaces", ConvertFromList(report.ScriptRefNameSpaces));
				}
				xtw.WriteEndElement();

				WaterMark wm = report.WaterMark;
				SerializeWaterMark(ref xtw, ref wm);

                xtw.WriteStartElement("CrossSectionControls");
                // The element is written even when there are no controls; on load, an empty
                // element adds nothing.
                if (report.CrossSectionControls != null && report.CrossSectionControls.Count > 0)
                {
                    for (int i = 0; i < report.CrossSectionControls.Count; i++)
                    {
                        obtaDexControl control = report.CrossSectionControls[i];
                        SerializeControl(ref xtw, ref control);
                    }
                }
                xtw.WriteEndElement();

				// WriteEndDocument closes every element still open, which here is the root.
				xtw.WriteEndDocument();
				xtw.Flush();

				return true;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Writes a Section element whose first two attributes are always Type and Name. The reader
		/// depends on that position: it takes attribute 0 as the type and attribute 1 as the name,
		/// and skips both when setting properties. GroupFields and the filtered properties follow,
		/// then a Detail's MultiColumn, then the controls as child elements.
		/// </summary>
		private static void SerializeSection(ref XmlTextWriter xtw, ref Section section)
		{
			PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(section);
			xtw.WriteStartElement("Section");
			xtw.WriteAttributeString("Type", section.Type.ToString());
            xtw.WriteAttributeString("Name", section.Name);
			if (section.Type == SectionType.GroupHeader)
			{
				string[] groupFields = ((GroupHeader)section).GroupFields;
				if (groupFields != null && groupFields.Length > 0)
				{
					// Example: the fields Region and City become the Base64 of "Region|City".
					// DeSerializeSection sends the GroupFields attribute back through
					// ConvertToList instead of through the property's converter.
					xtw.WriteAttributeString("GroupFields", ConvertFromList(groupFields));
				}
			}
			foreach(PropertyDescriptor desc in descs)
			{
				// Only properties tagged with XmlSerializeAttribute.Visible and differing from
				// their default are written, so a loaded section keeps the defaults its
				// constructor sets for everything else.
				if(desc.Attributes.Contains(XmlSerializeAttribute.Visible) && desc.ShouldSerializeValue(section))
				{
					xtw.WriteAttributeString(desc.Name, desc.Converter.ConvertToInvariantString(desc.GetValue(section)));
				}
			}

			if (section.Type == SectionType.Detail)
			{
				SerializeMultiColumn(ref xtw, ((Detail)section).MultiColumn);
			}

			for(int i=0; i<section.Controls.Count; i++)
			{
				obtaDexControl control = section.Controls[i];
				SerializeControl(ref xtw, ref control);
			}
			xtw.WriteEndElement();
		}

		/// <summary>
		/// Writes a Control element with the same layout as a section: Type, Name, then the
		/// filtered properties. Cross-section controls also get StartSection and EndSection as
		/// section names, and charts get their whole chart definition as a Base64 attribute.
		/// </summary>
		private static void SerializeControl(ref XmlTextWriter xtw, ref obtaDexControl control)
		{
			PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(control);
			xtw.WriteStartElement("Control");
			xtw.WriteAttributeString("Type", control.Type.ToString());
			xtw.WriteAttributeString("Name", control.Name);
			foreach(PropertyDescriptor desc in descs)
			{
				if(desc.Attributes.Contains(XmlSerializeAttribute.Visible) && desc.ShouldSerializeValue(control))
				{
					xtw.WriteAttributeString(desc.Name, desc.Converter.ConvertToInvariantString(desc.GetValue(control)));
				}
			}

			if (control.IsCrossSectionControl)
			{
				CrossSectionControl crossCtrl = control as CrossSectionControl;
				if (crossCtrl.StartSection != null)
				{
					// Sections are stored by name only; DeSerializeCrossControls looks that name
					// up in the report's sections, which already exist by then because sections
					// are written earlier in the document.
					xtw.WriteAttributeString("StartSection", crossCtrl.StartSection.Name);
				}
				if (crossCtrl.EndSection != null)
				{
					xtw.WriteAttributeString("EndSection", crossCtrl.EndSection.Name);
				}
			}
			else if (control.Type == ControlType.Chart)
			{
                // The chart serializer runs on a copy built by CloneChart, not on the control's
                // own chart.
                Chart chart = CloneChart(((obtaDexChart)control).Chart);
                if (chart != null)
				{
					using (MemoryStream ms = new MemoryStream())
					{
                        // Default content selects the serializer's standard set of chart settings.
                        // The saved bytes become the Chart attribute, which DeSerializeChart
                        // decodes and loads into the new control's chart.
                        chart.Serializer.Content = SerializationContents.Default;
                        chart.Serializer.Save(ms);
						xtw.WriteAttributeString("Chart", Convert.ToBase64String(ms.ToArray()));
						ms.Dispose();
					}
				}
			}

			xtw.WriteEndElement();
		}

        /// <summary>
        /// Returns null for a null source. Otherwise copies every writable, browsable property by
        /// name onto a new Chart, then adds the source's own annotation, area, legend, series and
        /// title instances to the new chart's collections.
        /// </summary>
        private static Chart CloneChart(Chart srcChart)
        {
            if (srcChart == null)
                return null;

            Chart newChart = new Chart();

            PropertyDescriptorCollection srcDescs = TypeDescriptor.GetProperties(srcChart);
            PropertyDescriptorCollection newDescs = TypeDescriptor.GetProperties(newChart);

            foreach (PropertyDescriptor desc in srcDescs)
            {
                if (desc.IsReadOnly || desc.IsBrowsable == false)
                    continue;

                newDescs[desc.Name].SetValue(newChart, desc.GetValue(srcChart));
            }

            foreach (System.Windows.Forms.DataVisualization.Charting.Annotation ant in srcChart.Annotations)
                newChart.Annotations.Add(ant);
            foreach(ChartArea ca in srcChart.ChartAreas)
                newChart.ChartAreas.Add(ca);
            foreach(Legend lg in srcChart.Legends)
                newChart.Legends.Add(lg);
            foreach(Series sr in srcChart.Series)
                newChart.Series.Add(sr);
            foreach(Title tt in srcChart.Titles)
                newChart.Titles.Add(tt);

            return newChart;
        }

		/// <summary>
		/// A null PageSettings writes nothing, so loading keeps the report's current page settings.
		/// Unlike sections, no visible-attribute filter is applied: every non-default property is
		/// written. Margins is expanded into flat attributes instead of a child element.
		/// </summary>
		private static void SerializePageSettings(ref XmlTextWriter xtw, ref PageSettings pagesettings)
		{
			if (pagesettings != null)
			{
				PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(pagesettings);
				xtw.WriteStartElement("PageSettings");
				foreach(PropertyDescriptor desc in descs)
				{
					if(desc.ShouldSerializeValue(pagesettings))
					{
						if (desc.Name == "Margins")
						{
							Margins mg = (Margins)desc.GetValue(pagesettings);
							SerializeMargin(ref xtw, ref mg);
						}
						else
						{
							xtw.WriteAttributeString(desc.Name, desc.Converter.ConvertToInvariantString(desc.GetValue(pagesettings)));
						}
					}
				}
				xtw.WriteEndElement();
			}
		}

		/// <summary>
		/// Writes each non-default margin property as an attribute with the prefix Margin, so Left
		/// becomes MarginLeft; DeSerializePageSetting strips the six-character prefix to find the
		/// property again.
		/// </summary>
		private static void SerializeMargin(ref XmlTextWriter xtw, ref Margins margin)
		{
			PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(margin);
			foreach(PropertyDescriptor desc in descs)
			{
				if(desc.ShouldSerializeValue(margin))
				{
					xtw.WriteAttributeString("Margin"+desc.Name, desc.Converter.ConvertToInvariantString(desc.GetValue(margin)));
				}
			}
		}

		/// <summary>
		/// Writes a MultiColumn child element only if at least one of its properties differs from
		/// its default. The element is started on the first such property, so an all-default
		/// MultiColumn leaves no trace and loading keeps the Detail's existing one.
		/// </summary>
		private static void SerializeMultiColumn(ref XmlTextWriter xtw, MultiColumn mCol)
		{
			if (mCol != null)
			{
				bool writeEleName = false;
				PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(mCol);
				foreach(PropertyDescriptor desc in descs)
				{
					if(desc.ShouldSerializeValue(mCol))
					{
						if (!writeEleName)
						{
							xtw.WriteStartElement("MultiColumn");
							writeEleName = true;
						}

						xtw.WriteAttributeString(desc.Name, desc.Converter.ConvertToInvariantString(desc.GetValue(mCol)));
					}
				}
				if (writeEleName)
				{
					xtw.WriteEndElement();
				}
			}
		}

		/// <summary>
		/// Uses the same lazy pattern as SerializeMultiColumn, producing a WaterMark element under
		/// the root only when some property is non-default.
		/// </summary>
		private static void SerializeWaterMark(ref XmlTextWriter xtw, ref WaterMark wMark)
		{
			if (wMark != null)
			{
				bool writeEleName = false;

				PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(wMark);
				foreach(PropertyDescriptor desc in descs)
				{
					if(desc.ShouldSerializeValue(wMark))
					{
						if (!writeEleName)
						{
							xtw.WriteStartElement("WaterMark");
							writeEleName = true;
						}

						xtw.WriteAttributeString(desc.Name, desc.Converter.ConvertToInvariantString(desc.GetValue(wMark)));
					}
				}
				if (writeEleName)
				{
					xtw.WriteEndElement();
				}
			}
		}

		/// <summary>
		/// Overload without a designer host, so sections and controls are created with their
		/// constructors.
		/// </summary>
		internal static void DeSerialize(Stream stream, obtaDexReport report, string key)
		{
			DeSerialize(stream, report, null, key);
		}

		/// <summary>
		/// Reads the stream as UTF-8 into an XmlDocument and rebuilds the report from it; disposing
		/// the StreamReader also closes the caller's stream.
		/// </summary>
		internal static void DeSerialize(Stream stream, obtaDexReport report, IDesignerHost host, string key)
		{
			using(StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8))
			{
				XmlDocument xmlDoc = new XmlDocument();
				// With no resolver, external DTDs or entities that the document refers to are not
				// fetched while it loads.
				xmlDoc.XmlResolver = null;
				try
				{
					xmlDoc.Load(sr);
					DoDeSerialize(xmlDoc, report, host, key);
				}
				catch
				{
					throw;
				}
				finally
				{}
			}
		}

		internal static void DeSerialize(string fileName, obtaDexReport report, string key)
		{
			DeSerialize(fileName, report, null, key);
		}

		/// <summary>
		/// File-based loader; when a host is given, the created sections and controls are made
		/// through it as designer components.
		/// </summary>
		internal static void DeSerialize(string fileName, obtaDexReport report, IDesignerHost host, string key)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			try
			{
				xmlDoc.Load(fileName);
				DoDeSerialize(xmlDoc, report, host, key);
			}
			catch
			{
				throw;
			}
			finally
			{}
		}

		/// <summary>
		/// Clears the existing sections and cross-section controls and uses the root Version to
		/// decide whether culture-formatted numbers need rewriting. It then walks the root's
		/// children in document order and dispatches each by name, ignoring unknown names. Sections
		/// must come before CrossSectionControls, because the latter find sections by name.
		/// </summary>
		private static void DoDeSerialize(XmlDocument xmlDoc, obtaDexReport report, IDesignerHost host, string key)
		{
            // The set of property names that need decimal-comma rewriting is built on first use
            // and kept static; DeSerializePageSetting and DeSerializeControl check names against
            // it.
            if (convToInvList == null)
            {
                convToInvList = new Dictionary<string, bool>(20);
                convToInvList.Add("TextFont", true);
                convToInvList.Add("LineWeight", true);
                convToInvList.Add("Gutter", true);
            }
			bool convToInv = false;
			SectionCollection secColl = report.Sections;
			// A loaded layout replaces the report's sections and cross-section controls.
			secColl.Clear();
			report.CrossSectionControls.Clear();

			XmlNode verItem = xmlDoc.DocumentElement.Attributes.GetNamedItem("Version");
			if (verItem != null)
			{
				string verStr = verItem.Value;
				if (!Helper.IsNullString(verStr))
				{
					string[] vers = verStr.Split('.');
					int mVer = 0;
					// Only the part before the first dot counts. Version "6.2.1" gives 6 and turns
					// conversion on, "7.0" leaves it off, and a missing, empty or non-numeric
					// version also leaves it off.
					if (vers.Length > 0 && int.TryParse(vers[0], out mVer) && mVer < 7)
					{
						convToInv = true;
					}
				}
			}
			
			// Each child is cast to XmlElement, so the root is expected to contain only elements.
			foreach (XmlElement xd in xmlDoc.DocumentElement.ChildNodes)
			{
				if(xd.Name == "Section")
				{
					// Attributes 0 and 1 are read by position as the type and the name, matching
					// the order in which SerializeSection writes them; an unknown type makes
					// CreateSection return null.
					Section section = (Section)CreateSection(xd.Attributes[0].Value, xd.Attributes[1].Value, host);
					DeSerializeSection(xd, section, host, convToInv);
					// Sections are added in file order, which becomes their order in the report.
					secColl.Add(section);
				}
				else if(xd.Name == "DataSource")
				{
					DeSerializeData(report, xd, key, convToInv);
				}
				else if(xd.Name == "PageSettings")
				{
					DeSerializePageSetting(xd, ref report, convToInv);
				}
				else if(xd.Name == "Scripting")
				{
					DeSerializeScript(xd, ref report);
				}
				else if(xd.Name == "WaterMark")
				{
					DeSerializeWaterMark(xd, ref report, convToInv);
				}
				else if(xd.Name == "CrossSectionControls")
				{
					DeSerializeCrossControls(xd, ref report, host, convToInv);
				}
			}
		}

		/// <summary>
		/// Applies only the attributes that are present, so a Scripting element without Script
		/// keeps the report's current script text.
		/// </summary>
		private static void DeSerializeScript(XmlElement xmlE, ref obtaDexReport report)
		{
			foreach (XmlAttribute attrib in xmlE.Attributes)
			{
				if (attrib.Name == "Lang")
				{
					if (attrib.Value == "VB")
					{
						report.ScriptLanguage = ScriptLanguage.VB;
					}
					else if (attrib.Value == "CSharp")
					{
						report.ScriptLanguage = ScriptLanguage.CSharp;
					}
				}
				else if (attrib.Name == "Script")
				{
					report.Script = Helper.FromBase64String(attrib.Value);
				}
				else if (attrib.Name == "RefAssemblies")
				{
					// ConvertToList reverses ConvertFromList, but an empty attribute gives null
					// rather than an empty array.
					report.ScriptRefAssemblies = ConvertToList(attrib.Value);
				}
				else if (attrib.Name == "RefNameSpaces")
				{
					report.ScriptRefNameSpaces = ConvertToList(attrib.Value);
				}
			}
		}

		/// <summary>
		/// Sets section properties from the attributes starting at index 2, past Type and Name.
		/// Then, for a Detail, it applies at most one MultiColumn child, and it creates a control
		/// for each child that carries Type and Name. An exception stops the rest of this section's
		/// loading without reaching the caller, and the section keeps whatever had been set so far.
		/// </summary>
		private static void DeSerializeSection(XmlElement xmlE, Section section, IDesignerHost host, bool convToInvariant)
		{
			try
			{
				PropertyDescriptor desc;
				XmlAttribute attrib;

				PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(section);
                bool isGroupHeader = section.Type == SectionType.GroupHeader ? true : false;
				bool readMultiColumn = (!isGroupHeader && section.Type == SectionType.Detail) ? true : false;

				XmlAttributeCollection atrs = xmlE.Attributes;
				for (int i = 2; i < xmlE.Attributes.Count; i++)
				{
					attrib = xmlE.Attributes[i];
					if (attrib.Value != null)
					{
						desc = descs[attrib.Name];
						// Attributes that name no property on this section are ignored.
						if (desc != null)
							desc.SetValue(section, (isGroupHeader && attrib.Name == "GroupFields") ? ConvertToList(attrib.Value) : desc.Converter.ConvertFromInvariantString(attrib.Value));
					}
				}

				foreach (XmlNode xmlN in xmlE.ChildNodes)
				{
					if (readMultiColumn && xmlN.Name == "MultiColumn")
					{
						Detail det = (Detail)section;
						DeSerializeMultiColumn(xmlN, ref det, convToInvariant);
						// Clearing the flag means that a second MultiColumn child is not applied.
						readMultiColumn = false;
					}

					attrib = xmlN.Attributes["Type"];
					XmlAttribute attribName = xmlN.Attributes["Name"];
					// A child is treated as a control only if it has both a Type and a Name
					// attribute.
					if (attrib != null && attribName != null)
					{
						obtaDexControl control = (obtaDexControl)CreateControl(attrib.Value, attribName.Value, host);
						descs = TypeDescriptor.GetProperties(control);
						if (control.Type == ControlType.Chart)
						{
							// Charts go through DeSerializeChart so that their Chart attribute is
							// loaded by the chart serializer instead of being set through a type
							// converter.
							DeSerializeChart(xmlN, descs, (obtaDexChart)control, host, convToInvariant);
						}
						else
						{
							DeSerializeControl(xmlN, descs, control, host, convToInvariant);
						}
						// The parent is set before the control is added to the section's
						// collection.
						control.Parent = section;
						section.Controls.Add(control);
					}
				}

			}
			catch(Exception ex)
			{
				Exception e = new Exception(ex.Message);
			}
		}

        /// <summary>
        /// Rebuilds the report-level cross-section controls. StartSection and EndSection are looked
        /// up by name among the report's sections, so they resolve only to sections loaded from
        /// earlier elements. Other attributes after Type and Name go through their property
        /// converters. There is no catch here, so errors reach the caller of DeSerialize.
        /// </summary>
        private static void DeSerializeCrossControls(XmlElement xmlE, ref obtaDexReport rpt, IDesignerHost host, bool convToInvariant)
        {
            foreach (XmlNode xmlN in xmlE.ChildNodes)
            {
                XmlAttribute attrType = xmlN.Attributes["Type"];
                XmlAttribute attrName = xmlN.Attributes["Name"];
                if (attrType != null && attrName != null)
                {
                    // The created object is cast to CrossSectionControl, so Type must map in
                    // CreateControl to a cross-section kind.
                    CrossSectionControl crossCtrl = (CrossSectionControl)CreateControl(attrType.Value, attrName.Value, host);
                    PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(crossCtrl);
                    PropertyDescriptor descr;
                    XmlAttribute attrib;
                    for (int i = 2; i < xmlN.Attributes.Count; i++)
                    {
                        attrib = xmlN.Attributes[i];
                        if (attrib.Value != null)
                        {
                            if (attrib.Name == "StartSection")
                            {
                                crossCtrl.StartSection = rpt.Sections[attrib.Value];
                            }
                            else if (attrib.Name == "EndSection")
                            {
                                crossCtrl.EndSection = rpt.Sections[attrib.Value];
                            }
                            else
                            {
                                descr = descs[attrib.Name];
                                if (descr != null)
                                {
                                    descr.SetValue(crossCtrl, descr.Converter.ConvertFromInvariantString(attrib.Value));
                                }
                            }
                        }
                    }
                    rpt.CrossSectionControls.Add(crossCtrl);
                }
            }
        }

        /// <summary>
        /// Rebuilds the data adapter only when both CommandText and ConnectionString are present;
        /// otherwise the report keeps its adapter. The connection string is Base64-decoded or
        /// AES-decrypted with key, mirroring the branch chosen when saving. The adapter is assigned
        /// last, so any failure leaves it unchanged.
        /// </summary>
        private static void DeSerializeData(obtaDexReport report, XmlElement xmlE, string key, bool convToInvariant)
		{
			try
			{
				string adaptorType = string.Empty;
				string commandText = string.Empty;
				string connString  = string.Empty;
				XmlAttribute attrib;
				attrib = xmlE.Attributes["AdaptorType"];
				adaptorType = attrib == null ? "1" : attrib.Value;
				XmlAttribute attribCommand = xmlE.Attributes["CommandText"];
				XmlAttribute attribConnection = xmlE.Attributes["ConnectionString"];
				if (attribCommand != null && attribConnection != null)
				{
					commandText = Helper.FromBase64String(attribCommand.Value);

					connString = Helper.IsNullString(key) ? Helper.FromBase64String(attribConnection.Value) : Helper.AESDecryptString(key, attribConnection.Value);

					report.DataAdapter = DataManager.GetDataAdapter(adaptorType, commandText, connString);

				}
			}
			catch(Exception ex)
			{
				Exception e = new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Sets page settings from attributes, sending names that start with Margin to the Margins
		/// object with the prefix removed, so MarginTop sets Top. For old layouts, margin values
		/// always get comma decimals rewritten, while other properties are rewritten only if they
		/// are listed in convToInvList, such as Gutter: "1,5" becomes "1.5" before the invariant
		/// converter parses it.
		/// </summary>
		private static void DeSerializePageSetting(XmlElement xmlE, ref obtaDexReport report, bool convToInvariant)
		{
			try
			{
				string tmpStr;
				PropertyDescriptor desc;
				PageSettings pageSetting = report.PageSetting;
				PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(pageSetting);
				foreach (XmlAttribute attrib in xmlE.Attributes)
				{
					if (attrib.Value != null)
					{
						if (attrib.Name.StartsWith("Margin"))
						{
							PropertyDescriptorCollection marginDescs = TypeDescriptor.GetProperties(pageSetting.Margins);
							desc = marginDescs[attrib.Name.Substring(6)];
							if (desc != null)
							{
								tmpStr = convToInvariant ? ConvertToInvariant(attrib.Value) : attrib.Value;

								desc.SetValue(pageSetting.Margins, desc.Converter.ConvertFromInvariantString(tmpStr));
							}
						}
						else
						{
							desc = descs[attrib.Name];
							if (desc != null)
							{
								tmpStr = (convToInvariant && convToInvList.ContainsKey(attrib.Name)) ? ConvertToInvariant(attrib.Value) : attrib.Value;

								desc.SetValue(pageSetting, desc.Converter.ConvertFromInvariantString(tmpStr));
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				Exception e = new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Overwrites only the watermark properties present in the element, with no decimal-comma
		/// rewriting. An error stops the remaining attributes from loading without reaching the
		/// caller.
		/// </summary>
		private static void DeSerializeWaterMark(XmlElement xmlE, ref obtaDexReport report, bool convToInvariant)
		{
			try
			{
				PropertyDescriptor desc;
				WaterMark wMark = report.WaterMark;
				PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(wMark);
				foreach (XmlAttribute attrib in xmlE.Attributes)
				{
					if (attrib.Value != null)
					{
						desc = descs[attrib.Name];
						if (desc != null)
						{
							desc.SetValue(wMark, desc.Converter.ConvertFromInvariantString(attrib.Value));
						}
					}
				}
			}
			catch(Exception ex)
			{
				Exception e = new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Sets properties in place on the Detail's existing MultiColumn object; attributes without
		/// a matching property are skipped.
		/// </summary>
		private static void DeSerializeMultiColumn(XmlNode xmlN, ref Detail detail, bool convToInvariant)
		{
			try
			{
				PropertyDescriptor desc;
				MultiColumn mCol = detail.MultiColumn;
				PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(mCol);
				foreach (XmlAttribute attrib in xmlN.Attributes)
				{
					if (attrib.Value != null)
					{
						desc = descs[attrib.Name];
						if (desc != null)
						{
							desc.SetValue(mCol, desc.Converter.ConvertFromInvariantString(attrib.Value));
						}
					}
				}
			}
			catch(Exception ex)
			{
				Exception e = new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Sets a control's properties from the attributes after Type and Name. For old layouts,
		/// TextFont has comma decimals turned into points and then semicolons turned into commas;
		/// other listed properties get only the decimal rewrite. Example: "Arial; 8,25pt" becomes
		/// "Arial; 8.25pt" and then "Arial, 8.25pt". Errors are caught by the surrounding
		/// DeSerializeSection.
		/// </summary>
		private static void DeSerializeControl(XmlNode xmlN, PropertyDescriptorCollection collection, obtaDexControl control, IDesignerHost host, bool convToInvariant)
		{
			PropertyDescriptor desc;
			XmlAttribute attrib;
			for (int i = 2; i < xmlN.Attributes.Count; i++)
			{
				attrib = xmlN.Attributes[i];
				if (attrib.Value != null)
				{
					desc = collection[attrib.Name];
					if (desc != null)
					{
						string attrVal = attrib.Value;
						if (convToInvariant && attrVal != null)
						{
							if (attrib.Name == "TextFont")
							{
								// The decimal rewrite runs before the semicolon swap, so the
								// commas the swap introduces are never turned into points.
								attrVal = ConvertToInvariant(attrVal);
								attrVal = attrVal.Replace(';', ',');
							}
							else if (convToInvList.ContainsKey(attrib.Name))
							{
								attrVal = ConvertToInvariant(attrVal);
							}
						}
						desc.SetValue(control, desc.Converter.ConvertFromInvariantString(attrVal));
					}
				}
			}

		}

		/// <summary>
		/// Sets chart-control properties like DeSerializeControl but without decimal-comma
		/// rewriting. The Chart attribute is Base64-decoded and loaded by the chart serializer into
		/// the ChartEx that CreateControl attached. Because the descriptor lookup comes first, the
		/// Chart attribute is only handled when the control has a property named Chart.
		/// </summary>
		private static void DeSerializeChart(XmlNode xmlN, PropertyDescriptorCollection collection, obtaDexChart chart, IDesignerHost host, bool convToInvariant)
		{
			PropertyDescriptor desc;
			XmlAttribute attrib;
			for (int i = 2; i < xmlN.Attributes.Count; i++)
			{
				attrib = xmlN.Attributes[i];
				if (attrib.Value != null)
				{
					desc = collection[attrib.Name];
					if (desc != null)
					{
						if (attrib.Name == "Chart")
						{
							MemoryStream mStream = new MemoryStream(Convert.FromBase64String(attrib.Value));
							chart.Chart.Serializer.Load(mStream);
							mStream.Dispose();
						}
						else
						{
							desc.SetValue(chart, desc.Converter.ConvertFromInvariantString(attrib.Value));
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps the Type string written by SerializeSection to a new section. With a designer host,
		/// the section is created through CreateComponent under the given name; without one, its
		/// constructor is called. Unknown strings return null.
		/// </summary>
		private static object CreateSection(string type, string name, IDesignerHost host)
		{
			if(type == "ReportHeader")
			{
				if(host != null)
					return host.CreateComponent(typeof(ReportHeader), name);
				else
					return new ReportHeader(name);
			}
			else if(type == "PageHeader")
			{
				if(host != null)
					return host.CreateComponent(typeof(PageHeader), name);
				else
					return new PageHeader(name);
			}
			else if(type == "GroupHeader")
			{
				if(host != null)
					return host.CreateComponent(typeof(GroupHeader), name);
				else
					return new GroupHeader(name);
			}
			else if(type == "Detail")
			{
				if(host != null)
					return host.CreateComponent(typeof(Detail), name);
				else
					return new Detail(name);
			}
			else if(type == "GroupFooter")
			{
				if(host != null)
					return host.CreateComponent(typeof(GroupFooter), name);
				else
					return new GroupFooter(name);
			}
			else if(type == "PageFooter")
			{
				if(host != null)
					return host.CreateComponent(typeof(PageFooter), name);
				else
					return new PageFooter(name);
			}
			else if(type == "ReportFooter")
			{
				if(host != null)
					return host.CreateComponent(typeof(ReportFooter), name);
				else
					return new ReportFooter(name);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Maps the Type string written by SerializeControl to a new control, through the host when
		/// one is given and through a constructor otherwise; unknown strings return null.
		/// </summary>
		private static object CreateControl(string type, string name, IDesignerHost host)
		{
			if(type == "TextBox")
			{
				if(host != null)
					return host.CreateComponent(typeof(obtaDexTextBox), name);
				else
					return new obtaDexTextBox(name);
			}
			else if(type == "Label")
			{
				if(host != null)
					return host.CreateComponent(typeof(obtaDexLabel), name);
				else
					return new obtaDexLabel(name);
			}
			else if(type == "Line")
			{
				if(host != null)
					return host.CreateComponent(typeof(obtaDexLine), name);
				else
					return new obtaDexLine(name);	
			}
			else if(type == "Picture")
			{
				if(host != null)
					return host.CreateComponent(typeof(obtaDexPicture), name);
				else
					return new obtaDexPicture(name);
			}
			else if(type == "PageBreak")
			{
				if(host != null)
					return host.CreateComponent(typeof(obtaDexPageBreak), name);
				else
					return new obtaDexPageBreak(name);
			}
			else if(type == "Shape")
			{
				if(host != null)
					return host.CreateComponent(typeof(obtaDexShape), name);
				else
					return new obtaDexShape(name);
			}
			else if(type == "CheckBox")
			{
				if(host != null)
					return host.CreateComponent(typeof(obtaDexCheckBox), name);
				else
					return new obtaDexCheckBox(name);
			}
			else if(type == "SubReport")
			{
				if(host != null)
					return host.CreateComponent(typeof(obtaDexSubReport), name);
				else
					return new obtaDexSubReport(name);
			}
			else if(type == "RichTextField")
			{
				if(host != null)
					return host.CreateComponent(typeof(obtaDexRichText), name);
				else
					return new obtaDexRichText(name);
			}
			else if(type == "Barcode")
			{
				if(host != null)
					return host.CreateComponent(typeof(obtaDexBarcode), name);
				else
					return new obtaDexBarcode(name);
			}
			else if(type == "Chart")
			{
				// A chart control needs its inner ChartEx before DeSerializeChart loads into it;
				// under a host, the ChartEx is created as an unnamed component.
				if(host != null)
				{
					obtaDexChart rpChart = (obtaDexChart)host.CreateComponent(typeof(obtaDexChart), name);
					if (rpChart != null)
					{
						rpChart.Chart = (ChartEx)host.CreateComponent(typeof(ChartEx));
					}
					return rpChart;
				}
				else
				{
					obtaDexChart rpChart = new obtaDexChart(name);
					rpChart.Chart = new ChartEx();
					return rpChart;
				}
			}
			else if(type == "CrossSectionBox")
			{
				if(host != null)
					return host.CreateComponent(typeof(CrossSectionBox), name);
				else
					return new CrossSectionBox(name);
			}
			else if(type == "CrossSectionLine")
			{
				if(host != null)
					return host.CreateComponent(typeof(CrossSectionLine), name);
				else
					return new CrossSectionLine(name);
			}
			return null;
		}

		/// <summary>
		/// Rewrites a comma between two digits as a point, so values saved with comma decimals
		/// parse as invariant. Example: "10,25; 3,5" becomes "10.25; 3.5"; empty input is returned
		/// as it is.
		/// </summary>
		private static string ConvertToInvariant(string val)
		{
			if (!Helper.IsNullString(val))
			{
				val = rexNotInvariant.Replace(val, "$1.$3");
			}
			return val;
		}

		/// <summary>
		/// Joins the items with '|' and Base64-encodes the result; null or empty input gives an
		/// empty string. An item that itself contains '|' comes back as several items on load.
		/// </summary>
		private static string ConvertFromList(string[] list)
		{
			if (list == null || list.Length == 0)
			{
				return string.Empty;
			}
			else
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				for (int i = 0; i < list.Length; i++)
				{
					if (i > 0)
					{
						sb.Append("|");
					}
					sb.Append(list[i]);
				}
				return Helper.ToBase64String(sb.ToString());
			}
		}

		/// <summary>
		/// Returns null for empty data; otherwise Base64-decodes the data and splits it on '|'.
		/// </summary>
		private static string[] ConvertToList(string data)
		{
			if (Helper.IsNullString(data))
			{
				return null;
			}
			else
			{
				data = Helper.FromBase64String(data);
				return data.Split('|');
			}
		}

		/// <summary>
		/// Set once by the static constructor and only read afterwards.
		/// </summary>
		private static Regex rexNotInvariant;
        /// <summary>
        /// Null until the first DoDeSerialize call fills it; only a key's presence is checked, and
        /// the bool values are never read.
        /// </summary>
        private static Dictionary<string, bool> convToInvList;
	}
}
