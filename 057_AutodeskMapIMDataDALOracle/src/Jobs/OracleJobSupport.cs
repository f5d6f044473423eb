using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Jobs;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Convert = System.Convert;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Jobs
{
	/// <summary>
	/// Provides support for database implementation ORACLE.
	/// </summary>
	public class OracleJobSupport : IJobSupport
	{
		#region Constants (Oracle specific)

		/// <summary>
		/// The name for the procedure "JOBEX.updateTopologyPerimeter".
		/// </summary>
		private const string cUpdatePerimeterName = "JOBEX.updateTopologyPerimeter";

		/// <summary>
		/// The name for the procedure parameter "JOBID".
		/// </summary>
		private const string cJobId = "JOBID";

		/// <summary>
		/// The name for the procedure parameter "topologySurfaceFCId".
		/// </summary>
		private const string cPolygonFCID = "topologySurfaceFCId";

		/// <summary>
		/// The result parameter named "RESULT"
		/// </summary>
		private const string cResult = "RESULT";

		/// <summary>
		/// Name of the procedure JOB3.SETJOB
		/// </summary>
		private const string cSetJobIDProcName = "JOB3.SETJOB";

		/// <summary>
		/// Name of the procedure JOB3.GETJOB
		/// </summary>
		private const string cGetJobIDProcName = "JOB3.GETJOB";

		/// <summary>
		/// Name of the JobID parameter for the SETJOB procedure.
		/// </summary>
		private const string cParaSetJobName = "JOBID";

		/// <summary>
		/// Name of the GETSHOWDELETED procedure
		/// </summary>
		private const string cGetShowDeleted = "JOB3.GETSHOWDELETED";

		/// <summary>
		/// Name of the SETSHOWDELETED procedure
		/// </summary>
		private const string cSetShowDeleted = "JOB3.SETSHOWDELETED";

		/// <summary>
		/// Name of the Attribute/Parameter for the procedures
		/// </summary>
		private const string cAttrSetShowDeleted = "BSHOWDELETED";

		/// <summary>
		/// Name of the JOB3.LEASE procedure
		/// </summary>
		private const string cJobLeaseName = "JOB3.LEASE";

		/// <summary>
		/// Name of the unit value parameter for the lease procedure.
		/// </summary>
		private const string cUnitValueParam = "UNITVALUE";

		/// <summary>
		/// Name of the unit parameter for the lease procedure.
		/// </summary>
		private const string cUnitParam = "UNIT";

		/// <summary>
		/// Default unit value for the lease procedure.
		/// </summary>
		private const string cDefaultUnit = "SECOND";

		/// <summary>
		/// The name of the Oracle procedure that sets trigger processing.
		/// </summary>
		private const string cTriggerSetProcessing = "FeatureClass.SetTriggerProcessing";

		/// <summary>
		/// The name of the Oracle function that identifies if processing is on.
		/// </summary>
		private const string cTriggerIsProcessing = "FeatureClass.IsTriggerProcessingEnabled";

		/// <summary>
		/// Name of the trigger processing enabled flag parameter.
		/// </summary>
		private const string cTriggerEnableFlagParam = "enableFlag";

		#region Historical View 
		private const string cSetHistoricalView = "JOB3.setHistoricalView";

		private const string cSetHistoricalViewDateParam = "historicaljobdate";

		private const string cGetHistoricalView = "JOB3.getHistoricalView";

		private const string cResetHistoricalView = "JOB3.resetHistoricalView";

		/// <summary>
		/// Name of the procedure to remove a feature-class from the current historical view (which is stored in the current job) and to remove location metadata for this feature-class.
		/// </summary>
		private const string cRemoveFeatureClassFromHistoricalView = "JOB3.removeFcFromHistoricalView";

		/// <summary>
		/// Name of the parameter that contains the name of the feature-class which will be removed from the current historical view.
		/// </summary>
		private const string cRemoveFeatureClassFromHistoricalViewFcParam = "featureClassName";

		#endregion

		#endregion

		private const string cCheckIfDeletedSqlTemplate = "SELECT 1 FROM {0} WHERE job_version = {1} AND job_operation_id = 3";

		private const string cDeletePerimeter = "DELETE FROM tb_job_perimeter WHERE job_id = {0}";

		/// <summary>
		/// Gets the job id of the leased job if the current user has a leased job.
		/// </summary>
		private const string cGetLeasedJob = "SELECT job_id FROM tb_job_switch WHERE ip = SYS_CONTEXT('USERENV','IP_ADDRESS') AND SYSTIMESTAMP < lease";

		/// <summary>
		/// Releases the leased job for the current user.
		/// </summary>
		private const string cReleaseJob = "DELETE from TB_JOB_SWITCH where ip = SYS_CONTEXT('USERENV','IP_ADDRESS')";

		/// <summary>
		/// Retrieves the information, if the feature class is job/version enabled.
		/// </summary>
		/// <param name="aConnection">A connection.</param>
		/// <param name="aTable">A table.</param>
		/// <returns>True, if the feature class is job/version enabled.</returns>
		public bool IsJobEnabled(TBConnection aConnection, Table aTable)
		{
			#region Check parameters

			// Both arguments are required. A FeatureClass is answered from the connection's
			// JobDictionary rather than the table's attributes.
			if (aConnection == null)
				throw new ArgumentNullException("aConnection");
			if (aTable == null)
				throw new ArgumentNullException("aTable");

			#endregion

			// For attribute cache usage consistency try to receive the information directly from the SupportDB.
			if (aTable is FeatureClass)
				return aConnection.JobDictionary[aTable as FeatureClass] != null;

			// Plain tables count as job enabled when they carry a JOB_VERSION column.
			return aTable.Attributes.Contains("JOB_VERSION");
		}

		/// <summary>
		/// Returns the ID of the job, that is at the top of the stack.
		/// </summary>
		/// <param name="aConnection">A connection to a TB.Core database.</param>
		/// <returns>The ID of the current job.</returns>
		public long GetJobID(Connection aConnection)
		{
			#region Check parameters

			if (aConnection == null)
				throw new ArgumentNullException("aConnection");

			#endregion

			// JOB3.GETJOB is a function, so its value comes back through the RESULT return
			// parameter, not a result set.
			using (Command cmd = new Command(cGetJobIDProcName, aConnection))
			{
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				DataParameter dataParameter = new DataParameter(cResult, DbDataType.Int64, System.Data.ParameterDirection.ReturnValue);
				cmd.Parameters.Add(dataParameter);
				cmd.ExecuteNonQuery();

				return Convert.ToInt64(dataParameter.Value);
			}
		}

		/// <summary>
		/// Sets the ID of the job.
		/// </summary>
		/// <param name="aConnection">A connection to a TB.Core database.</param>
		/// <param name="aJobID">The Job ID.</param>
		/// <returns>If the Job id was set.</returns>
		public bool SetJobID(Connection aConnection, long aJobID)
		{
			#region Check parameters

			if (aConnection == null)
				throw new ArgumentNullException("aConnection");

			// -1 is the lowest accepted id, so it passes through to SETJOB; anything below it is
			// rejected before the database is called.
			if (aJobID < -1)
				throw new ArgumentException("aJobID is not valid.", "aJobID");

			#endregion

			using (Command cmd = new Command(cSetJobIDProcName, aConnection))
			{
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				cmd.Parameters.Add(new DataParameter(cParaSetJobName, DbDataType.Int64, aJobID, System.Data.ParameterDirection.Input));
				// SETJOB reports no outcome itself. The id is read back with GetJobID, and the
				// method returns true only if the stack top now equals aJobID.
				cmd.ExecuteNonQuery();

				//double check
				return GetJobID(aConnection) == aJobID;
				}
		}

		/// <summary>
		/// Sets the historical view to the given date.
		/// </summary>
		/// <param name="aConnection">A connection.</param>
		/// <param name="historicalDate">The date of the historical view.</param>
		public void SetHistoricalView(Connection aConnection, DateTime historicalDate)
		{
			#region Check parameters

			if (aConnection == null)
				throw new ArgumentNullException("aConnection");

			#endregion

			using (Command cmd = new Command(cSetHistoricalView, aConnection))
			{
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				// The date travels as an MMddyyyy string with no time part, e.g. day 5 of month 3
				// gives "0305" followed by the four-digit year. The procedure must parse that same
				// mask.
				cmd.Parameters.Add(new DataParameter(cSetHistoricalViewDateParam, DbDataType.String, historicalDate.ToString("MMddyyyy"), System.Data.ParameterDirection.Input));
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Removes the historical view.
		/// </summary>
		/// <param name="aConnection">A connection.</param>
		public void ResetHistoricalView(Connection aConnection)
		{
			#region Check parameters

			if (aConnection == null)
				throw new ArgumentNullException("aConnection");

			#endregion

			using (Command cmd = new Command(cResetHistoricalView, aConnection))
			{
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Retrieves the currently set historical view.
		/// </summary>
		/// <param name="aConnection">A connection.</param>
		/// <returns>The historical view, or an empty string if none is set.</returns>
		public string GetHistoricalView(Connection aConnection)
		{
			#region Check parameters

			if (aConnection == null)
				throw new ArgumentNullException("aConnection");

			#endregion

			using (Command cmd = new Command(cGetHistoricalView, aConnection))
			{
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				DataParameter dataParameter = new DataParameter(cResult, DbDataType.String, System.Data.ParameterDirection.ReturnValue);
				cmd.Parameters.Add(dataParameter);
				// A null result (DBNull) means no historical view is set and is mapped to an empty
				// string.
				cmd.ExecuteNonQuery();

				// may be null or "" if no historical version is set
				if (dataParameter.Value == null || dataParameter.Value == System.DBNull.Value) {
					return "";
				} else {
					return dataParameter.Value.ToString();
				}
			}
		}

		/// <summary>
		/// Removes a feature-class from the current historical view
		/// 
		/// The feature-class is removed (for consistence and referential integrity) 
		/// from the job which contains the current historical view.
		/// 
		/// It also removes all location metadata for this feature-class to make sure it is published correctly once we release the current job.
		/// </summary>
		/// <param name="aConnection">A connection.</param>
		/// <param name="featureClass">The feature-class which will be removed from the current historical view and job.</param>
		public void RemoveFeatureClassFromHistoricalView(Connection aConnection, FeatureClass featureClass)
		{
			// Check parameters
			if (aConnection == null)
				throw new ArgumentNullException("aConnection");

			using (Command cmd = new Command(cRemoveFeatureClassFromHistoricalView, aConnection))
			{
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				// Only the feature class name is sent. The procedure also drops the class's
				// location metadata, not just its view entry.
				cmd.Parameters.Add(new DataParameter(cRemoveFeatureClassFromHistoricalViewFcParam, DbDataType.String, featureClass.Name, System.Data.ParameterDirection.Input));
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Sets if deleted features should be displayed.
		/// </summary>
		/// <param name="aConnection">A connection.</param>
		/// <param name="showDeleted">Boolean value, that indicates if deleted features should be displayed.</param>
		public void SetShowDeleted(Connection aConnection, bool showDeleted)
		{
			#region Check parameters

			if (aConnection == null)
				throw new ArgumentNullException("aConnection");

			#endregion

			using (Command cmd = new Command(cSetShowDeleted, aConnection))
			{
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				cmd.Parameters.Add(new DataParameter(cAttrSetShowDeleted, DbDataType.Boolean, showDeleted, System.Data.ParameterDirection.Input));
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Retrieves the personal setting if deleted features should be displayed.
		/// </summary>
		/// <param name="aConnection">A connection.</param>
		/// <returns>True, if deleted features are displayed.</returns>
		public bool GetShowDeleted(Connection aConnection)
		{
			#region Check parameters

			if (aConnection == null)
				throw new ArgumentNullException("aConnection");

			#endregion

			using (Command cmd = new Command(cGetShowDeleted, aConnection))
			{
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				DataParameter dataParameter = new DataParameter(cResult, DbDataType.Boolean, System.Data.ParameterDirection.ReturnValue);
				cmd.Parameters.Add(dataParameter);
				cmd.ExecuteNonQuery();

				//Return value of type bool -> NullReferenceException: 
				//if current setting is null then set default value false
				if (dataParameter.Value == null || dataParameter.Value == System.DBNull.Value)
				{
					this.SetShowDeleted(aConnection, false);
					return false;
				}

				return Convert.ToBoolean(dataParameter.Value);
			}
		}

		/// <summary>
		/// Updates the perimeter for the given job.
		/// </summary>
		/// <param name="aConnection">A connection.</param>
		/// <param name="aJob">The job.</param>
		/// <param name="selectedTopologieFC">The fc selected by the user which polygons should be exported.</param>
		/// <returns>Returns nothing.</returns>
		public void UpdateLocatorPerimeter(TBConnection aConnection, Job aJob, FeatureClass selectedTopologieFC)
		{
			#region Check parameters

			if (aConnection == null)
				throw new ArgumentNullException("aConnection");

			if (aJob == null)
				throw new ArgumentNullException("aJob");

			if (selectedTopologieFC == null)
				throw new ArgumentNullException("selectedTopologieFC");

			#endregion

			// The JOBEX package is called qualified by the sys connection's schema user, so this
			// identifier must be the Oracle kind.
			ConnectionIdentifier.Oracle identifier = (ConnectionIdentifier.Oracle)aConnection.TBSysConnection.Identifier;

			using (Command command = new Command(identifier.UserName + ".JOBEX.updateTopologyPerimeter", aConnection))
			{
				command.CommandType = System.Data.CommandType.StoredProcedure;

				// The job id is passed as Int64 to match the Long parameter type.
				command.Parameters.Add(new DataParameter("JOBID", DbDataType.Int64, (Int64)aJob.ID,
					System.Data.ParameterDirection.Input));

				command.Parameters.Add(new DataParameter("topologySurfaceFCId", DbDataType.Int64, selectedTopologieFC.ID,
					System.Data.ParameterDirection.Input));

				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Deletes the perimeter of the job.
		/// </summary>
		public void DeletePerimeter(TBConnection aConnection, Job aJob)
		{
			#region Check parameters

			if (aConnection == null)
				throw new ArgumentNullException("aConnection");

			if (aJob == null)
				throw new ArgumentNullException("aJob");

			#endregion

			// The job id is a number formatted straight into the DELETE text. Rows are removed
			// only for that job.
			using (Command command = new Command(String.Format(cDeletePerimeter, aJob.ID), aConnection))
			{
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Leases a job for the current user of the connection.
		/// </summary>
		/// <param name="aConnection">A connection.</param>
		/// <param name="aJob">A job to lease.</param>
		/// <param name="duration">The duration that the job is leased in seconds.</param>
		public void LeaseJob(TBConnection aConnection, Job aJob, TimeSpan duration)
		{
			#region Check parameters

			if (aConnection == null)
				throw new ArgumentNullException("aConnection");
			if (aJob == null)
				throw new ArgumentNullException("aJob");
			if (!aConnection.IsOpen)
				throw new ArgumentException("aConnection has to be open.", "aConnection");
			// A zero duration passes this check; only negative spans are rejected.
			if (duration.Ticks < 0)
				throw new ArgumentException("duration has to be greater than 0", "duration");

			#endregion

			// lease the job.
			using (Command command = new Command(cJobLeaseName, aConnection))
			{
				command.CommandType = System.Data.CommandType.StoredProcedure;
				command.Parameters.Add(new DataParameter(cJobId, DbDataType.Int64, aJob.ID, System.Data.ParameterDirection.Input));
				// The lease length goes as fractional seconds with unit SECOND, e.g. 90.5 s is
				// sent as 90.5, not truncated.
				command.Parameters.Add(new DataParameter(cUnitValueParam, DbDataType.Double, duration.TotalSeconds, System.Data.ParameterDirection.Input));
				command.Parameters.Add(new DataParameter(cUnitParam, DbDataType.String, cDefaultUnit, System.Data.ParameterDirection.Input));
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Releases the leased job for the current user.
		/// </summary>
		/// <returns>True if a leased job was found and released.</returns>
		public bool ReleaseJob(TBConnection aConnection)
		{
			// Rows are matched by the session's client IP address. Any lease from the same address
			// is removed, expired or not.
			using (Command command = new Command(cReleaseJob, aConnection))
			{
				// Returns true when at least one lease row was deleted.
				return command.ExecuteNonQuery() > 0;
			}
		}

		/// <summary>
		/// Gets the leased job id if the current user has leased a job.
		/// </summary>
		/// <param name="aConnection">A connection.</param>
		/// <returns>The leased job id or null if no job was leased by the current user.</returns>
		public long? GetLeasedJobId(TBConnection aConnection)
		{
			long? leasedJobid = null;
			using (Command command = new Command(cGetLeasedJob, aConnection))
			{
				// ExecuteScalar yields null when no row matches. Leases whose time has passed are
				// excluded by SYSTIMESTAMP < lease, so an expired lease reads as none.
				object result = command.ExecuteScalar();
				if (result != null)
					leasedJobid = Convert.ToInt64(result);
			}

			return leasedJobid;
		}

		/// <summary>
		/// Identifies if the trigger processing is turned on.
		/// </summary>
		/// <param name="aConnection">A connection.</param>
		/// <param name="tbsysUserName">Name of the Map.SYS user.</param>
		/// <returns><code>true</code> if trigger processing is turned on.</returns>
		[DelegationMethod]
		[Obsolete(@"Please use overload method with ConnectionIdentifier instead.", false)]
		public bool IsTriggerProcessingOn(Connection aConnection, string tbsysUserName)
		{
			// This obsolete overload wraps the bare user name in an Oracle identifier and
			// delegates to the new overload.
			ConnectionIdentifier.Oracle user = ConnectionIdentifier.Create<ConnectionIdentifier.Oracle>();
			user.UserName = tbsysUserName;

			return IsTriggerProcessingOn(aConnection, user);
		}

		/// <summary>
		/// Identifies if the trigger processing is turned on.
		/// </summary>
		/// <param name="aConnection">A connection.</param>
		/// <param name="mapsysUserIdentifier">The ConnectionIdentifier of the sys user.</param>
		/// <returns><code>true</code> if trigger processing is turned on.</returns>
		public bool IsTriggerProcessingOn(
			[NotNull] Connection aConnection,
			[NotNull] ConnectionIdentifier mapsysUserIdentifier)
		{
			#region Check parameters
			if (aConnection == null)
				throw new ArgumentNullException("aConnection");
			if (mapsysUserIdentifier == null)
				throw new ArgumentNullException("mapsysUserIdentifier");
			if (!aConnection.IsOpen)
				throw new ArgumentException("aConnection has to be open.", "aConnection");
			#endregion

			// The cast requires an Oracle identifier; its user name becomes the schema prefix of
			// the function call.
			ConnectionIdentifier.Oracle user = (ConnectionIdentifier.Oracle)mapsysUserIdentifier;
			string tbsysUserName = user.UserName;

			// An empty name would make the call resolve to an unqualified package, so it is
			// refused.
			if (string.IsNullOrEmpty(tbsysUserName))
				throw new ArgumentException("mapsysUserName is a null reference or empty.");

			using (Command cmd = new Command(tbsysUserName + "." + cTriggerIsProcessing,
			                                 aConnection))
			{
				cmd.CommandType = System.Data.CommandType.StoredProcedure;

				DataParameter dataParameter = new DataParameter(cResult, DbDataType.Boolean,
				                                                System.Data.ParameterDirection.ReturnValue);
				cmd.Parameters.Add(dataParameter);
				cmd.ExecuteNonQuery();

				// Convert.ToBoolean turns the returned flag into the bool result.
				return Convert.ToBoolean(dataParameter.Value);
			}
		}

		/// <summary>
		/// Identifies if a passed feature is deleted.
		/// Should be called when the performance advantage is required(compared to feature.Row[DELETED] query) 
		/// </summary>
		/// <param name="aFeature">aFeature</param>
		/// <returns>Return True if input feature is deleted</returns>
		public bool IsFeatureDeleted(Feature aFeature, TBConnection aConnection)
		{
			// Features of non-job-enabled classes are never reported as deleted, and no query is
			// run for them.
			if (!aFeature.FeatureClass.IsJobEnabled)
				return false;

			// The feature's JOB_VERSION selects its row in TB_JOB_VERSION. Operation id 3 in that
			// row is what marks a deletion here.
			long jobVersion = aFeature.Attributes["JOB_VERSION"].ValueLong;

			string strSql = String.Format(cCheckIfDeletedSqlTemplate,
										  "TB_JOB_VERSION",
										  jobVersion);

			using (Command cmd = new Command(strSql, aConnection))
			{
				object retVal = cmd.ExecuteScalar();
				// Any returned row counts as deleted; no row gives null and so false.
				return (retVal != null);
			}
		}

		/// <summary>
		/// Sets the trigger processing to on/off.
		/// </summary>
		/// <param name="aConnection">A connection.</param>
		/// <param name="tbsysUserName">Name of the Map.SYS user.</param>
		/// <param name="state">The state to switch to.</param>
		[DelegationMethod]
		[Obsolete(@"Please use overload method with ConnectionIdentifier instead.", false)]
		public void SetTriggerProcessing(Connection aConnection, string tbsysUserName,
										 bool state)
		{
			// This obsolete overload wraps the bare user name in an Oracle identifier and
			// delegates to the new overload.
			ConnectionIdentifier.Oracle user = ConnectionIdentifier.Create<ConnectionIdentifier.Oracle>();
			user.UserName = tbsysUserName;

			SetTriggerProcessing(aConnection, user, state);
		}

		/// <summary>
		/// Sets the trigger processing to on/off.
		/// </summary>
		/// <param name="aConnection">A connection.</param>
		/// <param name="mapsysUserIdentifier">The ConnectionIdentifier of the sys user.</param>
		/// <param name="state">The state to switch to.</param>
		public void SetTriggerProcessing(
			[NotNull] Connection aConnection,
			[NotNull] ConnectionIdentifier mapsysUserIdentifier,
			bool state)
		{
			#region Check parameters
			if (aConnection == null)
				throw new ArgumentNullException("aConnection");
			if (mapsysUserIdentifier == null)
				throw new ArgumentNullException("mapsysUserIdentifier");
			if (!aConnection.IsOpen)
				throw new ArgumentException("aConnection has to be open.", "aConnection");
			#endregion

			// The cast requires an Oracle identifier; its user name qualifies the FeatureClass
			// package.
			ConnectionIdentifier.Oracle user = (ConnectionIdentifier.Oracle)mapsysUserIdentifier;
			string tbsysUserName = user.UserName;

			if (string.IsNullOrEmpty(tbsysUserName))
				throw new ArgumentException("mapsysUserName is a null reference or empty.");

			using (Command cmd = new Command(tbsysUserName + "." + cTriggerSetProcessing,
			                                 aConnection))
			{
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				// The flag is sent as a Boolean parameter named enableFlag.
				cmd.Parameters.Add(new DataParameter(cTriggerEnableFlagParam, DbDataType.Boolean,
				                                     state, System.Data.ParameterDirection.Input));
				cmd.ExecuteNonQuery();
			}
		}
	}
}
