/*
 * Base class for the maintenance checks. Each check holds a connection, an optional document and
 * two lists that Analyze and Fix fill: Results for the issues found and Messages for information,
 * warnings and errors. After a run, GetFinishedStatus turns these lists into a summary text and
 * status. Reset clears both lists before the check runs again.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Properties;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Tools.Localization;
using System.Collections.Generic;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
	public abstract class DatabaseCheck
	{
		#region Properties
		public TBConnection Connection { get; set; }
        public Document Document { get; set; }
		public abstract string Title { get; }
		public abstract string Description { get; }
		public virtual bool IsSupported { get { return true; } }
		/// <summary>
		/// Subclasses and the objects they pass themselves to add entries here. The same list
		/// carries issues from Analyze to Fix.
		/// </summary>
		public IList<Result> Results { get; protected set; }
		public IList<Message> Messages { get; protected set; }
		public bool IsSelected { get; set; }
		public virtual bool ResultsCanBeDisabled { get { return true; } }
		public string[] ResultsTitle { get; protected set; }
		#endregion
		#region Constructors
		public DatabaseCheck()
		{
			Results = new List<Result>();
			Messages = new List<Message>();
			// Every new check starts out selected.
			this.IsSelected = true;
		}
		#endregion
		#region Public Methods
		public abstract void Analyze(IStatusDisplay statusDisplay);
		/// <summary>
		/// The worst message status decides the outcome first. Results are looked at only when no
		/// message is a Warning or an Error. Example: a fix that sets FixedIssues to 3 with 5
		/// results reports 3 of 5, and the status drops to Information. An analysis that finds 2
		/// results and adds no messages gives status Warning.
		/// </summary>
		internal void GetFinishedStatus(out string text, out Status status, bool readyToFix)
		{
			status = GetStatusFromMessages();

			switch (status)
			{
				case Status.Warning:
					text = Resources.FinishedWithWarnings;
					break;
				case Status.Error:
					text = Resources.FinishedWithErrors;
					break;
				default:
					if (readyToFix)
					{
						IFixable isFixable = this as IFixable;
						// A check that does not implement IFixable gets an empty text.
						if (isFixable == null) { text = string.Empty; break; }

						// A count is shown only when the fix set FixedIssues and there were
						// results. Otherwise the plain finished text is used.
						if (isFixable.FixedIssues.HasValue && Results.Count > 0)
						{
							text = string.Format(Resources.FixFinishedNumber, isFixable.FixedIssues.Value, Results.Count);
							if (isFixable.FixedIssues.Value != Results.Count) status = Status.Information;
						}
						else
							text = Resources.FixFinished;
					}
					else
					{
						if (Results.Count == 0)
						{
							text = Resources.AnalysisFinishedNoProblems;
						}
						else
						{
							text = string.Format(Resources.AnalysisFinishedProblemsFound, Results.Count);
							status = Status.Warning;
						}
					}
					break;
			}
		}
		/// <summary>
		/// Returns the highest Status among the messages by enum order, starting from Successful,
		/// so an empty list yields Successful.
		/// </summary>
		private Status GetStatusFromMessages()
		{
			Status status = Status.Successful;

			foreach (Message message in Messages)
			{
				if (message.Status > status) status = message.Status;
			}
			return status;
		}
		/// <summary>
		/// FixedIssues on fixable checks is not touched here.
		/// </summary>
		public void Reset()
		{
			this.Results.Clear();
			this.Messages.Clear();
		}	
		#endregion
	}
}
