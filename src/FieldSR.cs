using System;

namespace DataReports
{
	/// <summary>
	/// Runtime state of an embedded sub-report: its report, sections, script engine and data.
	/// </summary>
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
		private DataManager _dataManager_pm;
		private bool _setPageRows_pm;

		internal FieldSR(ref obtaDexSubReport sr)
		{
			GroupFields = null;
			SR = sr;
		}
		
		/// <summary>
		/// True only after a ReportInitilaize that built new page rows for a changed report.
		/// </summary>
		internal bool SetPageRows
		{
			get
			{
				return _setPageRows_pm;
			}
		}

		/// <summary>
		/// These members need a data manager; check IsValidDataManager first, they throw when it is
		/// null.
		/// </summary>
		internal bool EOF
		{
			get
			{
				return _dataManager_pm.EOF;
			}
		}

		internal int DataIndex
		{
			get
			{
				return _dataManager_pm.RowIndex;
			}
		}
		internal FieldsCollection Fields
		{
			get
			{
				return _dataManager_pm.Fields;
			}
		}

		internal bool IsValidDataManager
		{
			get
			{
				if (_dataManager_pm != null)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Sections, page rows and script are rebuilt only when the sub-report's report changed;
		/// Start and the data reset run on every call.
		/// </summary>
		internal void ReportInitilaize()
		{
			_setPageRows_pm = false;
			if (Report == null || Report != SR.Report)
			{
				// A sub-report without a report gets an empty one so later calls have sections to
				// read.
				Report = SR.Report == null ? new obtaDexReport() : SR.Report;
				Sections = Report.Sections;
				mPageRows = new mainPageRows(Sections.Count);
				sEngine = new ScriptEngine();
				CompileScript_pm();
				_setPageRows_pm = true;

				int i = 0;
				// Section indexes follow collection order and are reassigned on each rebuild.
				foreach (Section s in Report.Sections)
				{
					s.index_zm = i++;
				}

				foreach (obtaDexControl ctl in Report.CrossSectionControls)
				{
					ctl.ConvertToInch_zm();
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
			_dataManager_pm = Report.DataManager;
			if (_dataManager_pm != null)
			{
				_dataManager_pm.Initialize();
			}
		}

		/// <summary>
		/// Script with no valid source is not compiled; the language is set before compiling.
		/// </summary>
		private void CompileScript_pm()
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
			_dataManager_pm.DataFetch();
		}

		internal void MoveBack()
		{
			_dataManager_pm.MoveBack = true;
		}

		internal void Reset()
		{
			_dataManager_pm.Reset();
		}
	}
}
