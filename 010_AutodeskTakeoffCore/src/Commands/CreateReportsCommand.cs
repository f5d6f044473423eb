/*
 * Defines a report-creation command that starts disabled. When executed, it shows the report
 * viewer's create-report dialog; on OK it stores the chosen properties as a template at the front
 * of the project's template list, then creates the report.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core.Reports.UI;
using Autodesk.Takeoff.Common.Data;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
	[SuppressMessage("Microsoft.Design",
	    "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable",
	    Justification = "It should be disposed in TakoffControl instead of here")]
	class CreateReportsCommand : ACommand
	{
		public CreateReportsCommand(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
		{
			//Create Repots is not implemented by now
			this.Enabled = false;
			return;
		}	

		[DataOperation()]
		public override void DoExecute()
		{
			Report reportViewer = TakeoffInstance.TakeoffCore.ReportViewer as Report;


			if (reportViewer.ShowCreateReportDlg() == DialogResult.OK)
			{
				AddReportTemplate(reportViewer.ReportProperties);
				reportViewer.CreateReport();
			}
		}
	
		private void AddReportTemplate(TakeoffReportProperties reportProperties)
		{
			// A null properties object adds no template and leaves the list unchanged.
			if (reportProperties == null)
			{
				return;
			}

			TakeoffCrystalReportTemplate template = reportProperties.CreateTemplateData();

			const int MAXCOUNT = 10;
			// Keeps the list newest first: when it already holds ten entries, index 9 (the oldest)
			// is removed, so the insert at index 0 brings the count back to ten.
			if (mTakeoffInstance.ActiveProject.ProjectSettings.TakeoffCrystalReportTemplate.Count > MAXCOUNT - 1)
			{
				mTakeoffInstance.ActiveProject.ProjectSettings.TakeoffCrystalReportTemplate.RemoveAt(MAXCOUNT - 1);
			}

			mTakeoffInstance.ActiveProject.ProjectSettings.TakeoffCrystalReportTemplate.Insert(0, template);
		}
	}
}
