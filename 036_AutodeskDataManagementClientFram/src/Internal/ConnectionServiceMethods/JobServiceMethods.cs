/*
 * Wraps job queue operations for a Connection. Each public method looks up the JobService through
 * GetJobService and forwards its arguments unchanged. The methods cover switching the queue on or
 * off; adding, listing, resubmitting and deleting jobs; and the reserve, report and release steps
 * of a processing client. No order among these calls is enforced in this class, and service
 * exceptions pass straight through.
 */
using System;

using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using vdf=Autodesk.DataManagement.Client.Framework.Vault;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods
{
	/// <summary> JobServiceMethods </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	public static class JobServiceMethods
	{
	// Job Queue:

		public static bool GetJobQueueEnabled(Connection vdfConn)
		{
			return GetJobService(vdfConn).GetJobQueueEnabled();
		}
		public static void SetJobQueueEnabled(Connection vdfConn, bool enabled)
		{
			GetJobService(vdfConn).SetJobQueueEnabled(enabled);
		}
		/// <summary>
		/// maxCount and startDate go to the service as given; with no check here, a zero or
		/// negative count is the service's to handle.
		/// </summary>
		public static Job[] GetJobsByDate(Connection vdfConn, int maxCount, System.DateTime startDate)
		{
			return GetJobService(vdfConn).GetJobsByDate(maxCount, startDate);
		}
		public static Job AddJob(Connection vdfConn, string type, string desc, JobParam[] paramVals, int priority)
		{
			return GetJobService(vdfConn).AddJob(type, desc, paramVals, priority);
		}
		public static Job ResubmitJob(Connection vdfConn, long jobId)
		{
			return GetJobService(vdfConn).ResubmitJob(jobId);
		}
		public static void DeleteJobById(Connection vdfConn, long id)
		{
			GetJobService(vdfConn).DeleteJobById(id);
		}
		/// <summary>
		/// ReserveNextJob and UnReserveJobsByClientName both take a client name, so a caller that
		/// wants to release by name must pass the same string it reserved with.
		/// </summary>
		public static Job ReserveNextJob(Connection vdfConn, string[] jobTypes, string clientName)
		{
			return GetJobService(vdfConn).ReserveNextJob(jobTypes, clientName);
		}
		public static Job UnReserveJobById(Connection vdfConn, long id)
		{
			return GetJobService(vdfConn).UnReserveJobById(id);
		}
		public static void UnReserveJobsByClientName(Connection vdfConn, string clientName)
		{
			GetJobService(vdfConn).UnReserveJobsByClientName(clientName);
		}
		public static void UpdateJobSuccess(Connection vdfConn, long id)
		{
			GetJobService(vdfConn).UpdateJobSuccess(id);
		}
		/// <summary>
		/// The failure report carries a status message and a retry flag in one call; this method
		/// neither logs nor retries anything itself.
		/// </summary>
		public static void UpdateJobFailure(Connection vdfConn, long id, string statusMsg, bool allowRetry)
		{
			GetJobService(vdfConn).UpdateJobFailure(id, statusMsg, allowRetry);
		}
		public static void UpdateJobPriority(Connection vdfConn, long id, int priority)
		{
			GetJobService(vdfConn).UpdateJobPriority(id, priority);
		}
	// Utils:

		private static JobService GetJobService(Connection vdfConn)
		{
			// These are the same two null checks as in the other service helpers, so a missing
			// connection or WebServiceManager fails before any job request is made.
			if (vdfConn == null) { throw new ArgumentNullException("vdfConn"); }
			if (vdfConn.WebServiceManager == null) { throw new ArgumentNullException("WebServiceManager"); }
			return vdfConn.WebServiceManager.JobService;
		}
	}
}
