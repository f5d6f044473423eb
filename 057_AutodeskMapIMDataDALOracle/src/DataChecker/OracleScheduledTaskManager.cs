/*
 * Registers and lists Oracle Scheduler jobs that run the data checker every week. Registration
 * builds one anonymous PL/SQL block that calls dbms_scheduler.create_job. The block names the job
 * by putting "Datacheck_" in front of the task name, and the job calls
 * Datacheck.ScheduledDataCheck with that same name. Listing reads the current schema's scheduler
 * jobs and cuts that prefix off again by its length. Both work through commands created from the
 * inherited connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.DataChecker.Common;
using Autodesk.Map.IM.Data.Provider;
using System.Text;

namespace Autodesk.Map.IM.Data.DAL.Oracle.DataChecker
{
	/// <summary>
	/// ScheduledTaskManager for Oracle.
	/// </summary>
	public class OracleScheduledTaskManager : CommonScheduledTaskManager
	{
		/// <summary>
		/// Initializes a ScheduledTaskManager.
		/// </summary>
		/// <param name="connection"></param>
		public OracleScheduledTaskManager(TBConnection connection)
			: base(connection)
		{
		}

		/// <summary>
		/// The names of the registered scheduled tasks.
		/// </summary>
		/// <returns>ICollection containing registered task names.</returns>
		public override ICollection<string> ScheduledTaskNames
		{
			get
			{
				ICollection<string> taskNames = new List<string>();
				using (Command command = this.TbConnection.CreateCommand())
				{
					command.CommandText = "SELECT job_name FROM user_scheduler_jobs";
					using (DataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							string rawName = reader.GetString(0);
							// Names of 10 characters or fewer are skipped because nothing would be
							// left once the prefix is cut off.
							if (string.IsNullOrEmpty(rawName) || rawName.Length <= 10)
							{
								continue;
							}

							// Drops the first 10 characters, which is the length of the
							// "Datacheck_" prefix added at registration; the characters are not
							// compared with the prefix.
							string taskName = rawName.Substring(10);
							// A remainder of one character is also skipped, so a job named
							// "Datacheck_A" is not listed.
							if (taskName.Length > 1)
							{
								taskNames.Add(taskName);
							}
						}
					}
				}

				return taskNames;
			}
		}

		/// <summary>
		/// Registers a scheduled task.
		/// </summary>
		/// <param name="scheduledTaskName">The name of the task to register.</param>
		/// <param name="startTime">Start time of execution.</param>
		/// <param name="weekdaysDb">Weekdays that the execution should start in string notation.</param>
		public override void RegisterDataCheckerScheduledTask(string scheduledTaskName, DateTime startTime, string weekdaysDb)
		{
			string escapedTaskName = (scheduledTaskName ?? string.Empty).Replace("'", "''");
			string escapedWeekdays = (weekdaysDb ?? string.Empty).Replace("'", "''");

			StringBuilder commandBuilder = new StringBuilder();

			commandBuilder.Append("begin ");
			commandBuilder.Append("dbms_scheduler.create_job( ");

			commandBuilder.AppendFormat("job_name => 'Datacheck_{0}' ", escapedTaskName);

			commandBuilder.Append(", job_type => 'PLSQL_BLOCK' ");

			// The name sits in a literal nested inside the job_action literal, so each quote has
			// to be doubled twice: one quote in the name becomes four.
			commandBuilder.AppendFormat(
				", job_action => 'begin Datacheck.ScheduledDataCheck(''{0}''); end;' ", escapedTaskName.Replace("'", "''"));

			// Invariant-culture ToString gives month/day/year with 24-hour time, which is the
			// layout the to_timestamp mask expects.
			commandBuilder.AppendFormat(", start_date => to_timestamp('{0}', 'MM/DD/YYYY HH24:MI:SS') ", startTime.ToString(CultureInfo.InvariantCulture));

			// The weekdays string goes straight into BYDAY, so it must already be in the
			// scheduler's day-list notation.
			commandBuilder.AppendFormat(", repeat_interval => 'FREQ=WEEKLY;BYDAY={0}' ", escapedWeekdays);

			commandBuilder.Append(", enabled => TRUE ");
			commandBuilder.Append(", comments => 'ScheduledTask for Topobase Data Checker' ");
			commandBuilder.Append(");");
			commandBuilder.Append("end;");

			using (Command command = base.TbConnection.CreateCommand())
			{
				command.CommandText = commandBuilder.ToString();
				command.ExecuteNonQuery();
			}
		}
	}
}
