using System;
using System.Data;
using Autodesk.Map.IM.Data.DAL.Jobs;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using IMConnection = Autodesk.Map.IM.Data.Provider.Connection;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Jobs
{
	///<summary>
	/// IJobSupport implementation for SqlServer database
	///</summary>
	public class SqlServerJobSupport : IJobSupport
	{
		#region IJobSupport Members

		/// <summary>
		/// Retrieves job-id from database.
		/// </summary>
		/// <param name="aConnection">Connection to IM database</param>
		/// <returns>Job-Id</returns>
		public long GetJobID(IMConnection aConnection)
		{
			// A fixed job id is returned because jobs are not supported here; callers always see
			// job 1, which SetJobID accepts without error.
			return 1;
		}

		/// <summary>
		/// Determines if the jobs are enabled.
		/// </summary>
		/// <param name="aConnection">Connection to database</param>
		/// <param name="aTable">Table of workingset</param>
		/// <returns>bool</returns>
		public bool IsJobEnabled(TBConnection aConnection, Table aTable)
		{
			// Jobs are never enabled on this server, so callers that check this first avoid the
			// members that throw NotSupportedException.
			return false;
		}

		/// <summary>
		/// Removes the perimeter completly from the database.
		/// </summary>
		/// <param name="aConnection">connection to im database</param>
		/// <param name="aJob">job with perimeter</param>
		public void DeletePerimeter(TBConnection aConnection, Job aJob)
		{
			// Every perimeter, lease and historical-view member throws because jobs are
			// unsupported; callers should first test IsJobEnabled, which always returns false.
			throw new NotSupportedException("Jobs are not yet supported on MS SQL Server.");
		}

		/// <summary>
		/// Retrieve the connection specific schema name which is bound to the current time.
		/// </summary>
		/// <param name="aConnection">Connection to the database.</param>
		/// <returns>Name of the historical schema.</returns>
		public string GetHistoricalView(IMConnection aConnection)
		{
			throw new NotSupportedException("Jobs are not yet supported on MS SQL Server.");
		}

		/// <summary>
		/// Gets the showDeleted status from the database
		/// </summary>
		/// <param name="aConnection">Connection to the database</param>
		/// <returns>Indicator if deleted features should be shown</returns>
		public bool GetShowDeleted(IMConnection aConnection)
		{
			throw new NotSupportedException("Jobs are not yet supported on MS SQL Server.");
		}

		/// <summary>
		/// Checks if the feature was deleted in the temporal view
		/// </summary>
		/// <param name="aFeature">Feature that should be checked</param>
		/// <param name="aConnection">Connection to the database</param>
		/// <returns>Indicator if the feature was delete in the temporal view</returns>
		public bool IsFeatureDeleted(Feature aFeature, TBConnection aConnection)
		{
			throw new NotSupportedException("Jobs are not yet supported on MS SQL Server.");
		}

		/// <summary>
		/// Checks if trigger processing is enabled.
		/// </summary>
		/// <param name="aConnection">Connection to IM database.</param>
		/// <param name="tbsysUserName">Ignored parameter.</param>
		[DelegationMethod]
		[Obsolete("Please use overload method with ConnectionIdentifier instead.")]
		public bool IsTriggerProcessingOn(IMConnection aConnection, string tbsysUserName)
		{
			// The user name is dropped; this overload only forwards to the identifier overload
			// with a null identifier.
			return IsTriggerProcessingOn(aConnection, (ConnectionIdentifier)null);
		}

		/// <summary>
		/// Checks if trigger processing is enabled.
		/// </summary>
		/// <param name="aConnection">Connection to IM database.</param>
		/// <param name="mapsysUserIdentifier">Not supported in MS SQL Server. Ignored parameter.</param>
		public bool IsTriggerProcessingOn([JetBrains.Annotations.NotNull] IMConnection aConnection, ConnectionIdentifier mapsysUserIdentifier)
		{
			if (aConnection == null) {
				throw new ArgumentNullException("aConnection");
			}
			// The check or switch runs a command at once, so a closed connection is rejected
			// before any command is built.
			if (!aConnection.IsOpen) {
				throw new ArgumentException("aConnection has to be open.", "aConnection");
			}
			// Passing null asks the server function for the global state, because a per-user
			// identifier is not supported here and the identifier argument is ignored.
			const string imStringTriggerProcessing = "select dbo.ServerSideFeatureRulesEnabled(null)";

			using (var c = new Command(imStringTriggerProcessing, aConnection)) {
				object val = c.ExecuteScalar();
				// The server function returns a value convertible to a byte; only exactly 1 counts
				// as enabled, so any other value, including 0, reads as off. A DBNull result makes
				// Convert.ToByte throw rather than return false.
				return Convert.ToByte(val) == 1;
			}

		}
		/// <summary>
		/// Leases a job's perimeter
		/// </summary>
		/// <param name="aConnection"> Database connection</param>
		/// <param name="aJob"> The job which should be checked out</param>
		/// <param name="duration"> Duration of the job for calculating the lease date.</param>
		public void LeaseJob(TBConnection aConnection, Job aJob, TimeSpan duration)
		{
			throw new NotSupportedException("Jobs are not yet supported on MS SQL Server.");

		}
		/// <summary>
		/// Releases a job's perimeter
		/// </summary>
		/// <param name="aConnection">Database connection</param>
		/// <returns>Returns true if the release was successful, otherwise false</returns>
		public bool ReleaseJob(TBConnection aConnection)
		{
			throw new NotSupportedException("Jobs are not yet supported on MS SQL Server.");

		}
		/// <summary>
		/// Returns the current Job ID which the user has checked out.
		/// </summary>
		/// <param name="aConnection">Database Connection</param>
		/// <returns> Job Id which is currently checked out by the user.</returns>
		public long? GetLeasedJobId(TBConnection aConnection)
		{
			// No job can be leased on this server, so there is never a leased job id.
			return null;
		}

		/// <summary>
		/// Removing a feature class from the historical view is unsupported like the other
		/// historical-view members and always throws.
		/// </summary>
		public void RemoveFeatureClassFromHistoricalView(IMConnection aConnection, FeatureClass featureClass)
		{
			throw new NotSupportedException("Jobs are not yet supported on MS SQL Server.");
		}

		/// <summary>
		/// Resets an view to a specific date and time
		/// </summary>
		/// <param name="aConnection">Connection to the database</param>
		public void ResetHistoricalView(IMConnection aConnection)
		{
			throw new NotSupportedException("Jobs are not yet supported on MS SQL Server.");
		}

		/// <summary>
		/// Sets an view to a specific date and time
		/// </summary>
		/// <param name="aConnection">Connection to the database</param>
		/// <param name="historicalDate">Historical date</param>
		public void SetHistoricalView(IMConnection aConnection, DateTime historicalDate)
		{
			throw new NotSupportedException("Jobs are not yet supported on MS SQL Server.");

		}

		/// <summary>
		/// Sets the job-id.
		/// </summary>
		/// <param name="aConnection">Connection to IM database</param>
		/// <param name="aJobID">The new job_id</param>
		public bool SetJobID(IMConnection aConnection, long aJobID)
		{
			// Only 1 and -1 are accepted as no-ops, because GetJobID always reports 1 and -1 is
			// also let through; any other id throws, since real jobs cannot be switched on this
			// server.
			if(aJobID == 1 || aJobID == -1) {
				return true;
			}
			throw new NotSupportedException("Jobs are not yet supported on MS SQL Server.");
		}

		/// <summary>
		/// Sets the showDeleted flag in the database use in Viewer
		/// </summary>
		/// <param name="aConnection">Connection to the database</param>
		/// <param name="showDeleted">Indicator if deleted features should be shown</param>
		public void SetShowDeleted(IMConnection aConnection, bool showDeleted)
		{
			throw new NotSupportedException("Jobs are not yet supported on MS SQL Server.");
		}

		/// <summary>
		/// Sets trigger processing.
		/// </summary>
		/// <param name="aConnection">Connection to IM database.</param>
		/// <param name="tbsysUserName">Ignored parameter.</param>
		/// <param name="state">if set to <c>true</c> [state].</param>
		[DelegationMethod]
		[Obsolete("Please use overload method with ConnectionIdentifier instead.")]
		public void SetTriggerProcessing(IMConnection aConnection, string tbsysUserName, bool state)
		{
			// The user name is dropped; this overload only forwards to the identifier overload
			// with a null identifier.
			SetTriggerProcessing(aConnection, (ConnectionIdentifier)null, state);
		}

		/// <summary>
		/// Sets trigger processing.
		/// </summary>
		/// <param name="aConnection">Connection to IM database.</param>
		/// <param name="mapsysUserIdentifier">Not supported in MS SQL Server. Ignored parameter.</param>
		/// <param name="state">if set to <c>true</c> [state].</param>
		public void SetTriggerProcessing([JetBrains.Annotations.NotNull] IMConnection aConnection, ConnectionIdentifier mapsysUserIdentifier, bool state)
		{
			if (aConnection == null) {
				throw new ArgumentNullException("aConnection");
			}
			// Same precondition as the status check: the procedure runs immediately on this
			// connection.
			if (!aConnection.IsOpen) {
				throw new ArgumentException("aConnection has to be open.", "aConnection");
			}
			const string imProcedureDisableServerSideFeatureRulesName = "DisableServerSideFeatureRules";
			const string imProcedureEnableServerSideFeatureRulesName = "EnableServerSideFeatureRules";
			// The state chooses which procedure runs: true enables server-side feature rules,
			// false disables them. Both share the same single parameter shape.
			string imProcedureTriggerProcessingName = state ? imProcedureEnableServerSideFeatureRulesName : imProcedureDisableServerSideFeatureRulesName;

			using (var c = new Command(imProcedureTriggerProcessingName, aConnection)) {

				c.CommandType = CommandType.StoredProcedure;
				// The stored procedures take a "name" argument; it is always sent as null so the
				// switch applies globally, matching the null passed to the status function.
				c.Parameters.Add(new DataParameter("name", DbDataType.String, (object)null, ParameterDirection.Input));

				c.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Updates the locator perimeter with the locator perimeter for the jobs topology feature class.
		/// </summary>
		/// <param name="aConnection">Database connection</param>
		/// <param name="aJob">Currently checked out job.</param>
		/// <param name="selectedTopologieFC">Jobs topology feature class.</param>
		public void UpdateLocatorPerimeter(TBConnection aConnection, Job aJob, FeatureClass selectedTopologieFC)
		{
			throw new NotSupportedException("Jobs are not yet supported on MS SQL Server.");

		}
		#endregion
	}
}
