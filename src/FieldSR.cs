/*
 * Wraps one sub-report control for rendering. ReportInitialize loads the sub-report's report, or
 * an empty one, indexes its sections, converts cross-section controls, compiles its script, runs
 * its Start handler and prepares its DataManager. Afterwards EOF, DataIndex, Fields, DataFetch,
 * MoveBack and Reset pass straight to that DataManager, so ReportInitialize must have found one
 * first; IsValidDataManager reports whether it did.
 */
using System;

namespace DataReports
{
	internal class FieldSR
	{
		internal SectionCollection Sections;
		internal GroupField[] GroupFields;
		internal obtaDexReport Report;
		internal ScriptEngine sEngine;
		internal obtaDexSubReport SR;
		internal mainPageRows mPageRows;
		internal mainPageRow mReportHeader;
		internal mainPageRow mReportFooter;
		internal mainPageRow mPageHeader;
		internal mainPageRow mPageFooter;
		private DataManager _dataManager;
		private bool _setPageRows;

		internal FieldSR(ref obtaDexSubReport sr)
		{
			GroupFields = null;
			SR = sr;
		}
		
		/// <summary>
		/// True only after a ReportInitialize that built new page rows for a changed report.
		/// </summary>
		internal bool SetPageRows
		{
			get
			{
				return _setPageRows;
			}
		}

		internal bool EOF
		{
			get
			{
				return _dataManager.EOF;
			}
		}

		internal int DataIndex
		{
			get
			{
				return _dataManager.RowIndex;
			}
		}
		internal FieldsCollection Fields
		{
			get
			{
				return _dataManager.Fields;
			}
		}

		internal bool IsValidDataManager
		{
			get
			{
				if (_dataManager != null)
				{
					return true;
				}

				return false;
			}
		}

		internal void ReportInitialize()
		{
			_setPageRows = false;
			// The rebuild runs the first time and whenever the sub-report now points at a
			// different report object. The same report keeps its sections, page rows and compiled
			// script, and SetPageRows stays false.
			if (Report == null || Report != SR.Report)
			{
				Report = SR.Report == null ? new obtaDexReport() : SR.Report;
				Sections = Report.Sections;
				mPageRows = new mainPageRows(Sections.Count);
				sEngine = new ScriptEngine();
				CompileScript();
				_setPageRows = true;

				int i = 0;
				foreach (Section s in Report.Sections)
				{
					s.index = i++;
				}

				foreach (obtaDexControl ctl in Report.CrossSectionControls)
				{
					ctl.ConvertToInch();
				}
			}

			// call report's Start event handler.
			if (Report.CallReportStart() == false)
			{
				if (sEngine.IsNew)
				{
					object[] arguments = new object[] { Report, EventArgs.Empty };
					sEngine.Invoke("Report", Methods.Start, arguments);
				}
			}
			
			DataManager.SetNew(Report, sEngine);
			_dataManager = Report.DataManager;
			if (_dataManager != null)
			{
				_dataManager.Initialize();
			}
		}

		private void CompileScript()
		{
			sEngine.Source = Report.Script;
			if (sEngine.IsValid())
			{
				sEngine.Language = Report.ScriptLanguage;
				if (!sEngine.Compile(true))
				{
					return;
				}
			}
		}

		internal void DataFetch()
		{
			_dataManager.DataFetch();
		}

		internal void MoveBack()
		{
			_dataManager.MoveBack = true;
		}

		internal void Reset()
		{
			_dataManager.Reset();
		}
	}
}
