/*
 * Finds the jobs that are linked to a given job through versions of area topology features, using
 * raw SQL over the job version and feature id tables. The constructor builds the list of topology
 * class IDs once. Each public finder fills one of the constant templates with the job's ID, that
 * list and sometimes a target state ID, runs it on the shared connection, and passes the reader to
 * FetchJobs to turn the returned JOB_ID values into Job objects. Any call can be made in any order
 * while the connection is open.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.AreaTopology.ConflictResolution
{
	public class DependencyFinder : IDependencyFinder
	{
		/// <summary>
		/// Used both to run the commands and to resolve job IDs into Job objects in FetchJobs.
		/// </summary>
		private TBConnection _connection;
		/// <summary>
		/// Comma-separated class IDs that are placed inside "in ({1})" in every template, so each
		/// query only sees rows for features of these five topology classes.
		/// </summary>
		private string _areaTopologyClassIDs;

		/// <summary>
		/// get graph of predecessors
		/// </summary>
		private const string SELECT_PREDECESSOR_JOBS = "select distinct jv.JOB_ID " +
		                                               "from TB_JOB_VERSION jv " +
		                                               "inner join TB_JOB_VERSION jvJob on (jv.JOB_VERSION = jvJob.JOB_OLD_VERSION) " +
		                                               "inner join TB_UFID on (jvJob.FID = TB_UFID.FID) " +
		                                               "where jvJob.JOB_ID = {0} and F_CLASS_ID in ({1}) ";

		/// <summary>
		/// get graph of successors
		/// </summary>
		private const string SELECT_SUCCESSOR_JOBS = "select distinct jv.JOB_ID " +
		                                             "from TB_JOB_VERSION jv " +
		                                             "inner join TB_JOB_VERSION jvJob on (jv.JOB_OLD_VERSION = jvJob.JOB_VERSION) " +
		                                             "inner join TB_UFID on (jvJob.FID = TB_UFID.FID) " +
		                                             "where jvJob.JOB_ID = {0} and F_CLASS_ID in ({1}) ";

		/// <summary>
		/// conflict 1
		/// </summary>
		private const string SELECT_CONFLICTS_FORWARD_SAME_FEATURE = "select distinct jv.JOB_ID " +
		                                                             "from TB_JOB_VERSION jv " +
		                                                             "inner join TB_JOB_VERSION jvJob using (JOB_OLD_VERSION) " +
		                                                             "inner join TB_UFID on (jvJob.FID = TB_UFID.FID) " +
		                                                             "where jvJob.JOB_ID = {0} and F_CLASS_ID in ({1}) and JOB_OLD_VERSION != -1 and jv.JOB_ID != {0} ";

		/// <summary>
		/// conflict 2
		/// </summary>
		private const string SELECT_CONFLICTS_FORWARD_JOBOVERTAKE = "select distinct jv.JOB_ID " +
		                                                            "from TB_JOB_VERSION jv " +
		                                                            "inner join TB_JOB_VERSION jvJob on (jv.JOB_VERSION = jvJob.JOB_OLD_VERSION) " +
		                                                            "inner join TB_UFID on (jvJob.FID = TB_UFID.FID) " +
		                                                            "where jvJob.JOB_ID = {0} and F_CLASS_ID in ({1}) and jv.STATE > {2} ";

		/// <summary>
		/// conflict 3
		/// </summary>
		private const string SELECT_CONFLICT_BACKWARD_SUCCESSOR_MOVED_TO = "select distinct jv.JOB_ID " +
		                                                                   "from TB_JOB_VERSION jv " +
		                                                                   "inner join TB_JOB_VERSION jvJob on (jv.JOB_OLD_VERSION = jvJob.JOB_VERSION) " +
		                                                                   "inner join TB_UFID on (jvJob.FID = TB_UFID.FID) " +
		                                                                   "where jvJob.JOB_ID = {0} and F_CLASS_ID in ({1}) and jv.STATE = {2} and " +
		                                                                   "(select USE_JOBID from TB_JOB_STATE js where ID = {2}) = 1 ";

		/// <summary>
		/// conflict 4
		/// </summary>
		private const string SELECT_CONFLICT_BACKWARD_SUCCESSOR_SAME_STATE = "select distinct jv.JOB_ID " +
		                                                                      "from TB_JOB_VERSION jv " +
		                                                                      "inner join TB_JOB_VERSION jvJob on (jv.JOB_OLD_VERSION = jvJob.JOB_VERSION) " +
		                                                                      "inner join TB_UFID on (jvJob.FID = TB_UFID.FID) " +
		                                                                      "where jvJob.JOB_ID = {0} and F_CLASS_ID in ({1}) and jv.STATE < {2} ";

		/// <summary>
		/// Formats the five class IDs with InvariantCulture so the numbers appear in SQL as plain
		/// digits; for example, IDs 11 to 15 give "11, 12, 13, 14, 15".
		/// </summary>
		public DependencyFinder(TBConnection connection, Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology)
		{
			_connection = connection;
			_areaTopologyClassIDs = string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}, {4}",
				topology.CentroidMappingClass.ID,
				topology.EdgeClass.ID,
				topology.ErrorPolygonClass.ID,
				topology.IslandClass.ID,
				topology.PolygonClass.ID);
		}

		#region IDependencyFinder Members

		/// <summary>
		/// Returns the jobs whose JOB_VERSION equals a JOB_OLD_VERSION of this job's topology rows,
		/// that is, the jobs that wrote the versions this job started from.
		/// </summary>
		public List<Job> FindPredecessorJobs(Job job)
		{
			string sql = string.Format(CultureInfo.InvariantCulture, SELECT_PREDECESSOR_JOBS, job.ID, _areaTopologyClassIDs);

			using (Command command = new Command(sql, _connection))
			{
				using (var reader = command.ExecuteReader())
					return FetchJobs(reader);
			}
		}

		/// <summary>
		/// Mirrors FindPredecessorJobs by matching the other way: it returns the jobs whose
		/// JOB_OLD_VERSION equals a JOB_VERSION written by this job.
		/// </summary>
		public List<Job> FindSuccessorJobs(Job job)
		{
			string sql = string.Format(CultureInfo.InvariantCulture, SELECT_SUCCESSOR_JOBS, job.ID, _areaTopologyClassIDs);

			using (Command command = new Command(sql, _connection))
			{
				using (var reader = command.ExecuteReader())
					return FetchJobs(reader);
			}
		}

		/// <summary>
		/// Returns other jobs that started from the same old version of a topology feature as this
		/// job. Rows with JOB_OLD_VERSION -1 are left out, and the job itself is excluded by
		/// "jv.JOB_ID != {0}". The template has no {2}, so targetStateID does not reach the SQL.
		/// </summary>
		public List<Job> FindConflictsForwardSamePredecessor(Job job, long targetStateID)
		{
			string sql = string.Format(CultureInfo.InvariantCulture, SELECT_CONFLICTS_FORWARD_SAME_FEATURE, job.ID, _areaTopologyClassIDs);

			using (Command command = new Command(sql, _connection))
			{
				using (var reader = command.ExecuteReader())
					return FetchJobs(reader);
			}
		}

		/// <summary>
		/// Runs the predecessor join but keeps only predecessor jobs whose STATE is greater than
		/// targetStateID.
		/// </summary>
		public List<Job> FindConflictsForwardOvertake(Job job, long targetStateID)
		{
			string sql = string.Format(CultureInfo.InvariantCulture, SELECT_CONFLICTS_FORWARD_JOBOVERTAKE, job.ID, _areaTopologyClassIDs, targetStateID);

			using (Command command = new Command(sql, _connection))
			{
				using (var reader = command.ExecuteReader())
					return FetchJobs(reader);
			}
		}

		/// <summary>
		/// Runs the successor join with the SAME_STATE template and keeps only successor jobs whose
		/// STATE is less than targetStateID.
		/// </summary>
		public List<Job> FindConflictsBackwardOvertake(Job job, long targetStateID)
		{
			string sql = string.Format(CultureInfo.InvariantCulture, SELECT_CONFLICT_BACKWARD_SUCCESSOR_SAME_STATE, job.ID, _areaTopologyClassIDs, targetStateID);

			using (Command command = new Command(sql, _connection))
			{
				using (var reader = command.ExecuteReader())
					return FetchJobs(reader);
			}
		}

		/// <summary>
		/// Runs the successor join with the MOVED_TO template: it keeps successors whose STATE
		/// equals targetStateID, and only when USE_JOBID is 1 in TB_JOB_STATE for that state.
		/// </summary>
		public List<Job> FindConflictsSameStateInvisible(Job job, long targetStateID)
		{
			string sql = string.Format(CultureInfo.InvariantCulture, SELECT_CONFLICT_BACKWARD_SUCCESSOR_MOVED_TO, job.ID, _areaTopologyClassIDs, targetStateID);

			using (Command command = new Command(sql, _connection))
			{
				using (var reader = command.ExecuteReader())
					return FetchJobs(reader);
			}
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Holds no resources of its own; the connection is not disposed here.
		/// </summary>
		protected virtual void Dispose(bool disposing) {}

		#endregion

		#region Private methods

		/// <summary>
		/// Reads column 0 of each row as a job ID. Because every template uses "select distinct",
		/// each job appears once per call. Returns an empty list when the query yields no rows.
		/// </summary>
		private List<Job> FetchJobs(DataReader reader)
		{
			List<Job> jobs = new List<Job>();

			while (reader.Read())
			{
				long id = reader.GetInt64(0);

				// Resolves the ID through the connection's job collection, so the list holds Job
				// objects instead of bare IDs.
				var job = _connection.Jobs[id];
				jobs.Add(job);
			}

			return jobs;
		}

		#endregion
	}
}
