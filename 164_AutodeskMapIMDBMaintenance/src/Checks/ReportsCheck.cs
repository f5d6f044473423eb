/*
 * Checks the document's reports through its report engine and lists each error text it returns as
 * a Result. The check has no fix. Without a Document it only adds an information message saying it
 * runs in batch mode.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Properties;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
	public class ReportsCheck : DatabaseCheck
	{
		#region public enums ----------------------------------------------
		public enum Issue
		{
			[LRKeyDescription("ReportsCheckIssueFound")]
			IssueFound,
		}
		#endregion
		#region constructor -----------------------------------------------
		public ReportsCheck()
		{
			ResultsTitle = new string[1] { Resources.ResultColumnErrorMessage };
		}
		#endregion
		#region public override properties --------------------------------
		/// <summary>
		/// Results are plain text lines and cannot be deselected one by one.
		/// </summary>
		public override bool ResultsCanBeDisabled
		{
			get	{ return false;	}
		}
		public override string Title
		{
			get { return Resources.ReportsCheckTitle; }
		}
		public override string Description
		{
			get { return Resources.ReportsCheckDescription; }
		}
		#endregion
		#region public overrideed functions --------------------------------

		public override void Analyze(IStatusDisplay statusDisplay)
		{
			// The report engine is reached through Document, so with no document there is nothing
			// to check.
			if (Document == null)
			{
				Messages.Add(new Message(Resources.ReportsCheckInBatchMode, Status.Information));
			}
			else
			{
				List<string> errorMessage = new List<string>();

				((ReportEngineBase)Document.ReportEngine).Reports().Check(statusDisplay, errorMessage);

				// On cancel the collected error texts are dropped, and no Results are added.
				if (statusDisplay.CancelRequested) return;

				foreach (string resultString in errorMessage)
				{
					Results.Add(new Result(Issue.IssueFound, resultString));
				}
			}
		}
		#endregion
	}
}
