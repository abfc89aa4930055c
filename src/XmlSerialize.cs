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
	internal class XmlSerialize
	{
		static XmlSerialize()
		{
			rexNotInvariant_pm = new Regex("([0-9])(,)([0-9])", RegexOptions.IgnoreCase);
		}

		internal static void Serialize(ref Stream stream_pm, obtaDexReport report_pm, string key_pm)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				XmlTextWriter xtw = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
				try
				{
					bool done = DoSerialize_pm(ref xtw, ref report_pm, key_pm);
					if(done)
					{
						ms.Seek(0, SeekOrigin.Begin);
						ms.WriteTo(stream_pm);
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
				}
			}
		}

		internal static void Serialize(string fileName_pm, obtaDexReport report_pm, string key_pm)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				StreamReader sr = new StreamReader(ms, System.Text.Encoding.UTF8);
				XmlTextWriter xtw = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
				try
				{
					bool done = DoSerialize_pm(ref xtw, ref report_pm, key_pm);
					if(done)
					{
						ms.Seek(0, SeekOrigin.Begin);
						// Opened only once the layout is complete, so a failed save leaves the previous file.
						using (StreamWriter sw = new StreamWriter(fileName_pm, false, System.Text.Encoding.UTF8))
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

		private static bool DoSerialize_pm(ref XmlTextWriter xtw_pm, ref obtaDexReport report_pm, string key_pm)
		{
			SectionCollection secColl = report_pm.Sections;
			try
			{
				xtw_pm.Formatting	= Formatting.Indented;
				xtw_pm.Indentation	= 2;

				xtw_pm.WriteStartDocument();
				xtw_pm.WriteComment("Data-Reports.NET");
				xtw_pm.WriteStartElement("DataReports", "www.reportvendor.example");
				xtw_pm.WriteAttributeString("Version", report_pm.Version);

				for(int i=0; i<secColl.Count; i++)
				{
					Section section = secColl[i];
					SerializeSection_pm(ref xtw_pm, ref section);
				}
				PageSettings pSettings = report_pm.PageSetting;
				SerializePageSettings_pm(ref xtw_pm, ref pSettings);

				xtw_pm.WriteStartElement("DataSource");
				if (report_pm.DataAdapter != null)
				{
					string adaptorType = string.Empty;
					string commandText = string.Empty;
					string connString  = string.Empty;
					bool validCmd = false;
					if (report_pm.DataAdapter is OleDbDataAdapter)
					{
						adaptorType = "1";
						OleDbDataAdapter oleAdaptor = (OleDbDataAdapter)report_pm.DataAdapter;
						if (oleAdaptor.SelectCommand != null)
						{
							validCmd = true;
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
					else if (report_pm.DataAdapter is SqlDataAdapter)
					{
						adaptorType = "2";
						SqlDataAdapter sqlAdaptor = (SqlDataAdapter)report_pm.DataAdapter;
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
					else if (report_pm.DataAdapter is OdbcDataAdapter)
					{
						adaptorType = "4";
						OdbcDataAdapter odbcAdaptor = (OdbcDataAdapter)report_pm.DataAdapter;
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
						xtw_pm.WriteAttributeString("AdaptorType", adaptorType);
						xtw_pm.WriteAttributeString("CommandText", Helper.ToBase64String_zm(commandText));
						xtw_pm.WriteAttributeString("ConnectionString", Helper.IsNullString(key_pm) ? Helper.ToBase64String_zm(connString) : Helper.AESEncryptString(key_pm, connString));
					}
				}
				xtw_pm.WriteEndElement();

				xtw_pm.WriteStartElement("Scripting");
				xtw_pm.WriteAttributeString("Lang", report_pm.ScriptLanguage.ToString());
				if (!Helper.IsNullString(report_pm.Script))
				{
					xtw_pm.WriteAttributeString("Script", Helper.ToBase64String_zm(report_pm.Script));
				}
				if (report_pm.ScriptRefAssemblies != null)
				{
					string refAss = ConvertFromList_pm(report_pm.ScriptRefAssemblies);
					xtw_pm.WriteAttributeString("RefAssemblies", refAss);
				}
				if (report_pm.ScriptRefNameSpaces != null)
				{
					string refNS = ConvertFromList_pm(report_pm.ScriptRefNameSpaces);
					xtw_pm.WriteAttributeString("RefNameSpaces", refNS);					
				}
				xtw_pm.WriteEndElement();

				WaterMark wm = report_pm.WaterMark;
				SerializeWaterMark_pm(ref xtw_pm, ref wm);

                xtw_pm.WriteStartElement("CrossSectionControls");
                if (report_pm.CrossSectionControls != null && report_pm.CrossSectionControls.Count > 0)
                {
                    for (int i = 0; i < report_pm.CrossSectionControls.Count; i++)
                    {
                        obtaDexControl control = report_pm.CrossSectionControls[i];
                        SerializeControl_pm(ref xtw_pm, ref control);
                    }
                }
                xtw_pm.WriteEndElement();

				xtw_pm.WriteEndDocument();
				xtw_pm.Flush();

				return true;
			}
			catch
			{
				throw;
			}
		}

		private static void SerializeSection_pm(ref XmlTextWriter xtw_pm, ref Section section_pm)
		{
			PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(section_pm);
			xtw_pm.WriteStartElement("Section");
			xtw_pm.WriteAttributeString("Type", section_pm.Type.ToString());
            xtw_pm.WriteAttributeString("Name", section_pm.Name);
			if (section_pm.Type == SectionType.GroupHeader)
			{
				string[] groupFields = ((GroupHeader)section_pm).GroupFields;
				if (groupFields != null && groupFields.Length > 0)
				{
					xtw_pm.WriteAttributeString("GroupFields", ConvertFromList_pm(groupFields));
				}
			}
			foreach(PropertyDescriptor desc in descs)
			{
				if(desc.Attributes.Contains(XmlSerializeAttribute_zm.Visible_zm) && desc.ShouldSerializeValue(section_pm))
				{
					xtw_pm.WriteAttributeString(desc.Name, desc.Converter.ConvertToInvariantString(desc.GetValue(section_pm)));
				}
			}

			if (section_pm.Type == SectionType.Detail)
			{
				SerializeMultiColumn_pm(ref xtw_pm, ((Detail)section_pm).MultiColumn);
			}

			for(int i=0; i<section_pm.Controls.Count; i++)
			{
				obtaDexControl control = section_pm.Controls[i];
				SerializeControl_pm(ref xtw_pm, ref control);
			}
			xtw_pm.WriteEndElement();
		}

		private static void SerializeControl_pm(ref XmlTextWriter xtw_pm, ref obtaDexControl control_pm)
		{
			PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(control_pm);
			xtw_pm.WriteStartElement("Control");
			xtw_pm.WriteAttributeString("Type", control_pm.Type.ToString());
			xtw_pm.WriteAttributeString("Name", control_pm.Name);
			foreach(PropertyDescriptor desc in descs)
			{
				if(desc.Attributes.Contains(XmlSerializeAttribute_zm.Visible_zm) && desc.ShouldSerializeValue(control_pm))
				{
					xtw_pm.WriteAttributeString(desc.Name, desc.Converter.ConvertToInvariantString(desc.GetValue(control_pm)));
				}
			}

			if (control_pm.IsCrossSectionControl)
			{
				CrossSectionControl crossCtrl = control_pm as CrossSectionControl;
				if (crossCtrl.StartSection != null)
				{
					xtw_pm.WriteAttributeString("StartSection", crossCtrl.StartSection.Name);
				}
				if (crossCtrl.EndSection != null)
				{
					xtw_pm.WriteAttributeString("EndSection", crossCtrl.EndSection.Name);
				}
			}
			else if (control_pm.Type == ControlType.Chart)
			{
                Chart chart = CloneChart(((obtaDexChart)control_pm).Chart);
                if (chart != null)
				{
					using (MemoryStream ms = new MemoryStream())
					{
                        chart.Serializer.Content = SerializationContents.Default;
                        chart.Serializer.Save(ms);
						xtw_pm.WriteAttributeString("Chart", Convert.ToBase64String(ms.ToArray()));
						ms.Dispose();
					}
				}
			}

			xtw_pm.WriteEndElement();
		}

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

		private static void SerializePageSettings_pm(ref XmlTextWriter xtw_pm, ref PageSettings pagesettings_pm)
		{
			if (pagesettings_pm != null)
			{
				PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(pagesettings_pm);
				xtw_pm.WriteStartElement("PageSettings");
				foreach(PropertyDescriptor desc in descs)
				{
					if(desc.ShouldSerializeValue(pagesettings_pm))
					{
						if (desc.Name == "Margins")
						{
							Margins mg = (Margins)desc.GetValue(pagesettings_pm);
							SerializeMargin_pm(ref xtw_pm, ref mg);
						}
						else
						{
							xtw_pm.WriteAttributeString(desc.Name, desc.Converter.ConvertToInvariantString(desc.GetValue(pagesettings_pm)));
						}
					}
				}
				xtw_pm.WriteEndElement();
			}
		}

		private static void SerializeMargin_pm(ref XmlTextWriter xtw_pm, ref Margins margin_pm)
		{
			PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(margin_pm);
			foreach(PropertyDescriptor desc in descs)
			{
				if(desc.ShouldSerializeValue(margin_pm))
				{
					xtw_pm.WriteAttributeString("Margin"+desc.Name, desc.Converter.ConvertToInvariantString(desc.GetValue(margin_pm)));
				}
			}
		}

		private static void SerializeMultiColumn_pm(ref XmlTextWriter xtw_pm, MultiColumn mCol_pm)
		{
			if (mCol_pm != null)
			{
				bool writeEleName = false;
				PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(mCol_pm);
				foreach(PropertyDescriptor desc in descs)
				{
					if(desc.ShouldSerializeValue(mCol_pm))
					{
						if (!writeEleName)
						{
							xtw_pm.WriteStartElement("MultiColumn");
							writeEleName = true;
						}

						xtw_pm.WriteAttributeString(desc.Name, desc.Converter.ConvertToInvariantString(desc.GetValue(mCol_pm)));
					}
				}
				if (writeEleName)
				{
					xtw_pm.WriteEndElement();
				}
			}
		}

		private static void SerializeWaterMark_pm(ref XmlTextWriter xtw_pm, ref WaterMark wMark_pm)
		{
			if (wMark_pm != null)
			{
				bool writeEleName = false;

				PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(wMark_pm);
				foreach(PropertyDescriptor desc in descs)
				{
					if(desc.ShouldSerializeValue(wMark_pm))
					{
						if (!writeEleName)
						{
							xtw_pm.WriteStartElement("WaterMark");
							writeEleName = true;
						}

						xtw_pm.WriteAttributeString(desc.Name, desc.Converter.ConvertToInvariantString(desc.GetValue(wMark_pm)));
					}
				}
				if (writeEleName)
				{
					xtw_pm.WriteEndElement();
				}
			}
		}

		internal static void DeSerialize(Stream stream_pm, obtaDexReport report_pm, string key_pm)
		{
			DeSerialize(stream_pm, report_pm, null, key_pm);
		}

		internal static void DeSerialize(Stream stream_pm, obtaDexReport report_pm, IDesignerHost host_pm, string key_pm)
		{
			using(StreamReader sr = new StreamReader(stream_pm, System.Text.Encoding.UTF8))
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				try
				{
					xmlDoc.Load(sr);
					DoDeSerialize_pm(xmlDoc, report_pm, host_pm, key_pm);
				}
				catch
				{
					throw;
				}
				finally
				{}
			}
		}

		internal static void DeSerialize(string fileName_pm, obtaDexReport report_pm, string key_pm)
		{
			DeSerialize(fileName_pm, report_pm, null, key_pm);
		}

		internal static void DeSerialize(string fileName_pm, obtaDexReport report_pm, IDesignerHost host_pm, string key_pm)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			try
			{
				xmlDoc.Load(fileName_pm);
				DoDeSerialize_pm(xmlDoc, report_pm, host_pm, key_pm);
			}
			catch
			{
				throw;
			}
			finally
			{}
		}

		private static void DoDeSerialize_pm(XmlDocument xmlDoc_pm, obtaDexReport report_pm, IDesignerHost host_pm, string key_pm)
		{
            if (convToInvList_pm == null)
            {
                convToInvList_pm = new Dictionary<string, bool>(20);
                convToInvList_pm.Add("TextFont", true);
                convToInvList_pm.Add("LineWeight", true);
                convToInvList_pm.Add("Gutter", true);
            }
			bool convToInv_pm = false;
			SectionCollection secColl = report_pm.Sections;
			// A loaded layout replaces the report's sections and cross-section controls.
			secColl.Clear();
			report_pm.CrossSectionControls.Clear();

			XmlNode verItem = xmlDoc_pm.DocumentElement.Attributes.GetNamedItem("Version");
			if (verItem != null)
			{
				string verStr = verItem.Value;
				if (!Helper.IsNullString(verStr))
				{
					string[] vers = verStr.Split('.');
					int mVer = 0;
					if (vers.Length > 0 && int.TryParse(vers[0], out mVer) && mVer < 7)
					{
						convToInv_pm = true;
					}
				}
			}
			
			foreach (XmlElement xd in xmlDoc_pm.DocumentElement.ChildNodes)
			{
				if(xd.Name == "Section")
				{
					Section section = (Section)CreateSection_pm(xd.Attributes[0].Value, xd.Attributes[1].Value, host_pm);
					DeSerializeSection_pm(xd, section, host_pm, convToInv_pm);
					secColl.Add(section);
				}
				else if(xd.Name == "DataSource")
				{
					DeSerializeData_pm(report_pm, xd, key_pm, convToInv_pm);
				}
				else if(xd.Name == "PageSettings")
				{
					DeSerializePageSetting_pm(xd, ref report_pm, convToInv_pm);
				}
				else if(xd.Name == "Scripting")
				{
					DeSerializeScript_pm(xd, ref report_pm);
				}
				else if(xd.Name == "WaterMark")
				{
					DeSerializeWaterMark_pm(xd, ref report_pm, convToInv_pm);
				}
				else if(xd.Name == "CrossSectionControls")
				{
					DeSerializeCrossControls_pm(xd, ref report_pm, host_pm, convToInv_pm);
				}
			}
		}

		private static void DeSerializeScript_pm(XmlElement xmlE_pm, ref obtaDexReport report_pm)
		{
			foreach (XmlAttribute attrib in xmlE_pm.Attributes)
			{
				if (attrib.Name == "Lang")
				{
					if (attrib.Value == "VB")
					{
						report_pm.ScriptLanguage = ScriptLanguage.VB;
					}
					else if (attrib.Value == "CSharp")
					{
						report_pm.ScriptLanguage = ScriptLanguage.CSharp;
					}
				}
				else if (attrib.Name == "Script")
				{
					report_pm.Script = Helper.FromBase64String_zm(attrib.Value);
				}
				else if (attrib.Name == "RefAssemblies")
				{
					report_pm.ScriptRefAssemblies = ConvertToList_pm(attrib.Value);
				}
				else if (attrib.Name == "RefNameSpaces")
				{
					report_pm.ScriptRefNameSpaces = ConvertToList_pm(attrib.Value);
				}
			}
		}

		private static void DeSerializeSection_pm(XmlElement xmlE_pm, Section section_pm, IDesignerHost host_pm, bool convToInvariant_pm)
		{
			try
			{
				PropertyDescriptor desc;
				XmlAttribute attrib;

				PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(section_pm);
                bool convtLst = section_pm.Type == SectionType.GroupHeader ? true : false;
				bool mColDeseri = (!convtLst && section_pm.Type == SectionType.Detail) ? true : false;

				XmlAttributeCollection atrs = xmlE_pm.Attributes;
				for (int i = 2; i < xmlE_pm.Attributes.Count; i++)
				{
					attrib = xmlE_pm.Attributes[i];
					if (attrib.Value != null)
					{
						desc = descs[attrib.Name];
						if (desc != null)
							desc.SetValue(section_pm, (convtLst && attrib.Name == "GroupFields") ? ConvertToList_pm(attrib.Value) : desc.Converter.ConvertFromInvariantString(attrib.Value));
					}
				}

				foreach (XmlNode xmlN in xmlE_pm.ChildNodes)
				{
					if (mColDeseri && xmlN.Name == "MultiColumn")
					{
						Detail det = (Detail)section_pm;
						DeSerializeMultiColumn_pm(xmlN, ref det, convToInvariant_pm);
						mColDeseri = false;
					}

					attrib = xmlN.Attributes["Type"];
					XmlAttribute attrib1 = xmlN.Attributes["Name"];
					if (attrib != null && attrib1 != null)
					{
						obtaDexControl control = (obtaDexControl)CreateControl_pm(attrib.Value, attrib1.Value, host_pm);
						descs = TypeDescriptor.GetProperties(control);
						if (control.Type == ControlType.Chart)
						{
							DeSerializeChart_pm(xmlN, descs, (obtaDexChart)control, host_pm, convToInvariant_pm);
						}
						else
						{
							DeSerializeControl_pm(xmlN, descs, control, host_pm, convToInvariant_pm);
						}
						control.Parent = section_pm;
						section_pm.Controls.Add(control);
					}
				}

			}
			catch(Exception ex)
			{
				Exception e = new Exception(ex.Message);
			}
		}

        private static void DeSerializeCrossControls_pm(XmlElement xmlE_pm, ref obtaDexReport rpt, IDesignerHost host_pm, bool convToInvariant_pm)
        {
            foreach (XmlNode xmlN in xmlE_pm.ChildNodes)
            {
                XmlAttribute attrType = xmlN.Attributes["Type"];
                XmlAttribute attrName = xmlN.Attributes["Name"];
                if (attrType != null && attrName != null)
                {
                    CrossSectionControl crossCtrl = (CrossSectionControl)CreateControl_pm(attrType.Value, attrName.Value, host_pm);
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

        private static void DeSerializeData_pm(obtaDexReport report_pm, XmlElement xmlE_pm, string key_pm, bool convToInvariant_pm)
		{
			try
			{
				string adaptorType = string.Empty;
				string commandText = string.Empty;
				string connString  = string.Empty;
				XmlAttribute attrib;
				attrib = xmlE_pm.Attributes["AdaptorType"];
				adaptorType = attrib == null ? "1" : attrib.Value;
				XmlAttribute attrib1 = xmlE_pm.Attributes["CommandText"];
				XmlAttribute attrib2 = xmlE_pm.Attributes["ConnectionString"];
				if (attrib1 != null && attrib2 != null)
				{
					commandText = Helper.FromBase64String_zm(attrib1.Value);

					connString = Helper.IsNullString(key_pm) ? Helper.FromBase64String_zm(attrib2.Value) : Helper.AESDecryptString(key_pm, attrib2.Value);

					report_pm.DataAdapter = DataManager.GetDataAdapter(adaptorType, commandText, connString);

				}
			}
			catch(Exception ex)
			{
				Exception e = new Exception(ex.Message);
			}
		}

		private static void DeSerializePageSetting_pm(XmlElement xmlE_pm, ref obtaDexReport report_pm, bool convToInvariant_pm)
		{
			try
			{
				string tmpStr;
				PropertyDescriptor desc;
				PageSettings pageSetting = report_pm.PageSetting;
				PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(pageSetting);
				foreach (XmlAttribute attrib in xmlE_pm.Attributes)
				{
					if (attrib.Value != null)
					{
						if (attrib.Name.StartsWith("Margin"))
						{
							PropertyDescriptorCollection descs1 = TypeDescriptor.GetProperties(pageSetting.Margins);
							desc = descs1[attrib.Name.Substring(6)];
							if (desc != null)
							{
								tmpStr = convToInvariant_pm ? ConvertToInvariant_pm(attrib.Value) : attrib.Value;

								desc.SetValue(pageSetting.Margins, desc.Converter.ConvertFromInvariantString(tmpStr));
							}
						}
						else
						{
							desc = descs[attrib.Name];
							if (desc != null)
							{
								tmpStr = (convToInvariant_pm && convToInvList_pm.ContainsKey(attrib.Name)) ? ConvertToInvariant_pm(attrib.Value) : attrib.Value;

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

		private static void DeSerializeWaterMark_pm(XmlElement xmlE_pm, ref obtaDexReport report_pm, bool convToInvariant_pm)
		{
			try
			{
				PropertyDescriptor desc;
				WaterMark wMark = report_pm.WaterMark;
				PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(wMark);
				foreach (XmlAttribute attrib in xmlE_pm.Attributes)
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

		private static void DeSerializeMultiColumn_pm(XmlNode xmlN_pm, ref Detail detail_pm, bool convToInvariant_pm)
		{
			try
			{
				PropertyDescriptor desc;
				MultiColumn mCol = detail_pm.MultiColumn;
				PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(mCol);
				foreach (XmlAttribute attrib in xmlN_pm.Attributes)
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

		private static void DeSerializeControl_pm(XmlNode xmlN_pm, PropertyDescriptorCollection collection_pm, obtaDexControl control_pm, IDesignerHost host_pm, bool convToInvariant_pm)
		{
			PropertyDescriptor desc;
			XmlAttribute attrib;
			for (int i = 2; i < xmlN_pm.Attributes.Count; i++)
			{
				attrib = xmlN_pm.Attributes[i];
				if (attrib.Value != null)
				{
					desc = collection_pm[attrib.Name];
					if (desc != null)
					{
						string attrVal = attrib.Value;
						if (convToInvariant_pm && attrVal != null)
						{
							if (attrib.Name == "TextFont")
							{
								attrVal = ConvertToInvariant_pm(attrVal);
								attrVal = attrVal.Replace(';', ',');
							}
							else if (convToInvList_pm.ContainsKey(attrib.Name))
							{
								attrVal = ConvertToInvariant_pm(attrVal);
							}
						}
						desc.SetValue(control_pm, desc.Converter.ConvertFromInvariantString(attrVal));
					}
				}
			}

		}

		private static void DeSerializeChart_pm(XmlNode xmlN_pm, PropertyDescriptorCollection collection_pm, obtaDexChart chart_pm, IDesignerHost host_pm, bool convToInvariant_pm)
		{
			PropertyDescriptor desc;
			XmlAttribute attrib;
			for (int i = 2; i < xmlN_pm.Attributes.Count; i++)
			{
				attrib = xmlN_pm.Attributes[i];
				if (attrib.Value != null)
				{
					desc = collection_pm[attrib.Name];
					if (desc != null)
					{
						if (attrib.Name == "Chart")
						{
							MemoryStream mStream = new MemoryStream(Convert.FromBase64String(attrib.Value));
							chart_pm.Chart.Serializer.Load(mStream);
							mStream.Dispose();
						}
						else
						{
							desc.SetValue(chart_pm, desc.Converter.ConvertFromInvariantString(attrib.Value));
						}
					}
				}
			}
		}

		private static object CreateSection_pm(string type_pm, string name_pm, IDesignerHost host_pm)
		{
			if(type_pm == "ReportHeader")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(ReportHeader), name_pm);
				else
					return new ReportHeader(name_pm);
			}
			else if(type_pm == "PageHeader")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(PageHeader), name_pm);
				else
					return new PageHeader(name_pm);
			}
			else if(type_pm == "GroupHeader")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(GroupHeader), name_pm);
				else
					return new GroupHeader(name_pm);
			}
			else if(type_pm == "Detail")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(Detail), name_pm);
				else
					return new Detail(name_pm);
			}
			else if(type_pm == "GroupFooter")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(GroupFooter), name_pm);
				else
					return new GroupFooter(name_pm);
			}
			else if(type_pm == "PageFooter")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(PageFooter), name_pm);
				else
					return new PageFooter(name_pm);
			}
			else if(type_pm == "ReportFooter")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(ReportFooter), name_pm);
				else
					return new ReportFooter(name_pm);
			}
			else
			{
				return null;
			}
		}

		private static object CreateControl_pm(string type_pm, string name_pm, IDesignerHost host_pm)
		{
			if(type_pm == "TextBox")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(obtaDexTextBox), name_pm);
				else
					return new obtaDexTextBox(name_pm);
			}
			else if(type_pm == "Label")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(obtaDexLabel), name_pm);
				else
					return new obtaDexLabel(name_pm);
			}
			else if(type_pm == "Line")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(obtaDexLine), name_pm);
				else
					return new obtaDexLine(name_pm);	
			}
			else if(type_pm == "Picture")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(obtaDexPicture), name_pm);
				else
					return new obtaDexPicture(name_pm);
			}
			else if(type_pm == "PageBreak")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(obtaDexPageBreak), name_pm);
				else
					return new obtaDexPageBreak(name_pm);
			}
			else if(type_pm == "Shape")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(obtaDexShape), name_pm);
				else
					return new obtaDexShape(name_pm);
			}
			else if(type_pm == "CheckBox")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(obtaDexCheckBox), name_pm);
				else
					return new obtaDexCheckBox(name_pm);
			}
			else if(type_pm == "SubReport")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(obtaDexSubReport), name_pm);
				else
					return new obtaDexSubReport(name_pm);
			}
			else if(type_pm == "RichTextField")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(obtaDexRichText), name_pm);
				else
					return new obtaDexRichText(name_pm);
			}
			else if(type_pm == "Barcode")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(obtaDexBarcode), name_pm);
				else
					return new obtaDexBarcode(name_pm);
			}
			else if(type_pm == "Chart")
			{
				if(host_pm != null)
				{
					obtaDexChart rpChart = (obtaDexChart)host_pm.CreateComponent(typeof(obtaDexChart), name_pm);
					if (rpChart != null)
					{
						rpChart.Chart = (ChartEx)host_pm.CreateComponent(typeof(ChartEx));
					}
					return rpChart;
				}
				else
				{
					obtaDexChart rpChart = new obtaDexChart(name_pm);
					rpChart.Chart = new ChartEx();
					return rpChart;
				}
			}
			else if(type_pm == "CrossSectionBox")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(CrossSectionBox), name_pm);
				else
					return new CrossSectionBox(name_pm);
			}
			else if(type_pm == "CrossSectionLine")
			{
				if(host_pm != null)
					return host_pm.CreateComponent(typeof(CrossSectionLine), name_pm);
				else
					return new CrossSectionLine(name_pm);
			}
			return null;
		}

		private static string ConvertToInvariant_pm(string val_pm)
		{
			if (!Helper.IsNullString(val_pm))
			{
				val_pm = rexNotInvariant_pm.Replace(val_pm, "$1.$3");
			}
			return val_pm;
		}

		private static string ConvertFromList_pm(string[] list_pm)
		{
			if (list_pm == null || list_pm.Length == 0)
			{
				return string.Empty;
			}
			else
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				for (int i = 0; i < list_pm.Length; i++)
				{
					if (i > 0)
					{
						sb.Append("|");
					}
					sb.Append(list_pm[i]);
				}
				return Helper.ToBase64String_zm(sb.ToString());
			}
		}

		private static string[] ConvertToList_pm(string data_pm)
		{
			if (Helper.IsNullString(data_pm))
			{
				return null;
			}
			else
			{
				data_pm = Helper.FromBase64String_zm(data_pm);
				return data_pm.Split('|');
			}
		}

		private static Regex rexNotInvariant_pm;
        private static Dictionary<string, bool> convToInvList_pm;
	}
}
