/*
 * Finds which of a fixed set of log and validation-result tables hold rows, and on request empties
 * them. Analyze walks the five table names, skips any that do not exist, and records each
 * non-empty table as a Result whose first value is the DBTable. Fix reads that DBTable back from
 * each selected Result, empties it, and counts it as fixed only when a recount finds zero rows.
 * Progress and cancellation go through the IStatusDisplay passed to each call. Fix works on
 * whatever Analyze put into Results, so Analyze has to run first.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Properties;
using Autodesk.Map.IM.Tools.Localization;
using DatabaseException = Autodesk.Map.IM.Exception.DbException.DatabaseException;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
	public class CleanUpLogTables : DatabaseCheck, IFixable
	{
		#region public enums ----------------------------------------------
		public enum Issue
		{
			[LRKeyDescription("CleanUpLogTablesTableNotEmpty")]
			TableNotEmpty,
		}
		#endregion
		#region constructor -----------------------------------------------
		public CleanUpLogTables()
		{
			ResultsTitle = new string[1] { Resources.ResultColumnTable };
		}
		#endregion
		#region public override properties --------------------------------
		public override string Title
		{
			get { return Resources.CleanUpLogTablesTitle; }
		}

		public override string Description
		{
			get { return Resources.CleanUpLogTablesDescription; }
		}
		#endregion
		#region public overrideed functions --------------------------------
		public override void Analyze(IStatusDisplay statusDisplay)
		{
			string[] tables = new string[] { "TB_DD_LOG", "TB_ERROR_LOG", "TB_OPERATION_LOG", "TB_SERVER_ERROR_LOG", "TB_VAL_RESULT" };
			List<string> tablesToCheck = new List<string>(tables);

			// The maximum counts every listed name, including tables later skipped as missing, so
			// the bar advances one step per name.
			statusDisplay.Maximum = tablesToCheck.Count;

			foreach (string tableName in tablesToCheck)
			{
				if (statusDisplay.CancelRequested) return;

				statusDisplay.Status = string.Format(Resources.CleanUpLogTablesStatusAnalyzing, tableName);
				statusDisplay.PerformStep();

				DBTable table = new DBTable(Connection, tableName);
				// A missing table adds no result and no message, so a database without some of
				// these tables still analyzes without complaint.
				if (table.Exists() == false) continue;
				
				long rowcount = table.GetRowCount((string)null);
				if (rowcount > 0)
				{
					// The DBTable is the only result value, and Fix reads it back from index 0.
					Results.Add(new Result(Issue.TableNotEmpty, table));
				}
			}
		}
		#endregion
		#region IFixable Members

		public int? FixedIssues
		{
			get;
			set;
		}

		public void Fix(IStatusDisplay statusDisplay)
		{
			// Set to zero before the loop, so a cancelled run reports only the tables emptied so
			// far.
			FixedIssues = 0;
			
			statusDisplay.Maximum = Results.Count;

			foreach (Result result in Results)
			{
				if (statusDisplay.CancelRequested) return;

				statusDisplay.PerformStep();

				DBTable table = result.Values[0] as DBTable;
				// Deselected results and results without a DBTable still take a progress step but
				// are left untouched.
				if (table != null && result.IsSelected)
				{
					statusDisplay.Status = string.Format(Resources.CleanUpLogTablesStatusFixing, table);
					try
					{
						table.Empty();

						// Emptying is checked by counting the rows again. Only a count of zero
						// counts as fixed, and anything else becomes a warning rather than an
						// error.
						if (table.GetRowCount((string)null) == 0)
						{
							FixedIssues++;
							Messages.Add(new Message(string.Format(Resources.CleanUpLogTablesSuccessful, table), Status.Information));
						}
						else
						{
							Messages.Add(new Message(string.Format(Resources.CleanUpLogTablesFailed, table), Status.Warning));
						}
					}
					catch (DatabaseException e)
					{
						// A database failure on one table becomes an error message carrying the
						// table name, and the loop goes on with the next result.
						Messages.Add(new Error(e, table.Name));
					}
				}
			}
		}
		#endregion
	}
}
