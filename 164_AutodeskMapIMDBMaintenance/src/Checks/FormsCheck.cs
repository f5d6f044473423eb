/*
 * Checks the document's dialogs through DialogCheck, and on fix runs the same check again with its
 * removal options turned on. Analyze turns each string DialogCheck reports into a Result. Fix
 * turns each string from the second pass into an information message. Both need a Document.
 * Without one, Analyze only notes that it runs in batch mode, and Fix does nothing.
 */
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Properties;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
	public class FormsCheck : DatabaseCheck, IFixable
	{
		#region IFixable Members
		public int? FixedIssues
		{
			get;
			set;
		}
		#endregion

		#region public enums ----------------------------------------------
		public enum Issue
		{
			[LRKeyDescription("FormsCheckIssueFound")]
			IssueFound,
		}
		#endregion
		#region constructor -----------------------------------------------
		public FormsCheck()
		{
			ResultsTitle = new string[1] { Resources.ResultColumnErrorMessage };
		}
		#endregion
		#region public override properties --------------------------------
		/// <summary>
		/// Results here are plain text lines and cannot be deselected one by one. Fix does not look
		/// at IsSelected at all.
		/// </summary>
		public override bool ResultsCanBeDisabled
		{
			get	{ return false;	}
		}
		public override string Title
		{
			get { return Resources.FormsCheckTitle; }
		}
		public override string Description
		{
			get { return Resources.FormsCheckDescription; }
		}
		#endregion
		#region public overrideed functions --------------------------------

		public override void Analyze(IStatusDisplay statusDisplay)
		{
			if (Document == null)
			{
				Messages.Add(new Message(Resources.FormsCheckInBatchMode, Status.Information));
			}
			else
			{
				DialogCheck dialogCheck = new DialogCheck(Document);
				dialogCheck.StatusDisplay = statusDisplay;
				dialogCheck.Check();

				// Results are added only after this point, so a cancelled check leaves Results
				// empty rather than half filled.
				if (statusDisplay.CancelRequested) return;

				foreach (string resultString in dialogCheck.Result)
				{
					Results.Add(new Result(Issue.IssueFound, resultString));
				}
			}
		}
		public void Fix(IStatusDisplay statusDisplay)
		{
			if (Document == null)
				return;

			// Every result counts as fixed before the pass starts, because the second pass handles
			// them all in one call. With no results, FixedIssues is 0 and no second pass runs.
			FixedIssues = Results.Count;
			if (Results.Count == 0) return;

			DialogCheck dialogCheck = new DialogCheck(Document);
			dialogCheck.StatusDisplay = statusDisplay;
			dialogCheck.RemoveControlsOfDroppedColumns = true;
			dialogCheck.RemoveDialogsOfDroppedTables = true;
			dialogCheck.RemoveInvalidControls = true;
			dialogCheck.RemoveInvalidTBRelationEntries = true;
			dialogCheck.Check();

			// The second pass's output lines are kept only as information, never as warnings or
			// errors.
			foreach (string message in dialogCheck.Result)
			{
				Messages.Add(new Message(message, Status.Information));
			}
		}
		#endregion
	}
}
