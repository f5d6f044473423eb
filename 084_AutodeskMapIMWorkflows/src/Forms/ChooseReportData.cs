/*
 * Holds the reports offered by the report chooser controls, an optional instruction text and the
 * selected report. The name of the selected report is written to and read back from the document
 * settings under SettingsThema and SettingsKey; with no thema nothing is persisted. The workflow
 * counts as complete once a report is selected.
 */
using System;

using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Report;

namespace Autodesk.Map.IM.Workflows.Forms
{
	[WorkflowUserControl(typeof(ChooseReportControlDesktop), typeof(ChooseReportControlWeb))]
	public class ChooseReportData : WorkflowData  
	{
		public ChooseReportData(WorkflowSupport workflowSupport, string key, Autodesk.Map.IM.Forms.Report.Reports reports, string settingsThema, string settingsKey)
			: base(workflowSupport, key, settingsThema, settingsKey)
		{
			if (reports == null)
			{
				throw new ArgumentNullException("reports");
			}

			_reports = reports;
		}

		public Autodesk.Map.IM.Forms.Report.Reports Reports
		{
			get
			{
				return _reports;
			}
		}

		public String Instruction
		{
			get
			{
				return _instruction;
			}
			set
			{
				// Null and empty text are both rejected, each with ArgumentNullException.
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException("value");
				}

				_instruction = value;
			}
		}

		public Autodesk.Map.IM.Forms.Report.Report SelectedReport
		{
			get
			{
				return _selectedReport;
			}
			set
			{
				// a null object is not possible
				if (value == null)
				{
					// Null is rejected, so a selection cannot be cleared through this setter.
					throw new ArgumentNullException("value");
				}

				_selectedReport = value;

				OnDataChanged();
			}
		}
		
		/// <summary>
		/// Returns true if all information needed to execute the workflow are present
		/// </summary>
		public override bool DataComplete
		{
			get
			{
				return SelectedReport != null;
			}
		}

		public override void SaveSettings()
		{
			// store the last used report in Info.xml
			//
			if (SettingsThema != null && _selectedReport != null)
			{
				// Stores the report Name, which RetrieveSettings later resolves through
				// _reports.Item.
				Document.Settings.Write(SettingsThema, SettingsKey, SettingsDependency, _selectedReport.Name);
			}
		}

		public override void RetrieveSettings()
		{
			// read the last used report from Info.xml
			//
			if (SettingsThema != null)
			{
				string reportFormat = Document.Settings.ReadString(SettingsThema, SettingsKey, SettingsDependency);
				_selectedReport = _reports.Item(reportFormat);
			
				// Notifies subscribed controls of the restored selection; the chooser controls
				// call this before they subscribe and fill themselves afterwards.
				OnDataChanged();
			}
		}

		#region private field

		private String _instruction;
		private Autodesk.Map.IM.Forms.Report.Reports _reports;
		private Autodesk.Map.IM.Forms.Report.Report _selectedReport;

		#endregion
	}
}
