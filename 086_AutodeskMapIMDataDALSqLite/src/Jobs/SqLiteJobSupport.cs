using System;
using Autodesk.Map.IM.Data.DAL.Jobs;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Jobs
{
    /// <summary>
    /// Job support for SQLite, which knows only the mainline job: job id 1, no job-enabled tables
    /// and no trigger processing.
    /// </summary>
    public class SqLiteJobSupport : IJobSupport
    {
        /// <summary>
        /// Gets the current id of the job associated with the connection.
        /// </summary>
        /// <param name="aConnection">The connection.</param>
        /// <returns>The Job Id</returns>
        public long GetJobID(Connection aConnection)
        {
            // Always 1, the mainline job, whatever the connection.
            return 1L;
        }

        /// <summary>
        /// Determines whether the specified aTable is job enabled.
        /// </summary>
        /// <param name="aConnection">The connection.</param>
        /// <param name="aTable">The table.</param>
        /// <returns>
        /// <c>true</c> if the specified aTable is job enabled; otherwise, <c>false</c>.
        /// </returns>
        public bool IsJobEnabled(TBConnection aConnection, Table aTable)
        {
            // No table is job enabled on SQLite.
            return false;
        }

        public void DeletePerimeter(TBConnection aConnection, Job aJob)
        {
            throw new NotImplementedException();
        }

        public string GetHistoricalView(Connection aConnection)
        {
            throw new NotImplementedException();
        }

        public bool GetShowDeleted(Connection aConnection)
        {
            throw new NotImplementedException();
        }

        public bool IsFeatureDeleted(Feature aFeature, TBConnection aConnection)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Determines whether trigger processing is on for the specified connection and user
        /// </summary>
        /// <param name="aConnection">The connection</param>
        /// <param name="tbsysUserName">The TBSYS username to check processing for.</param>
        /// <returns></returns>
        [Obsolete("Please use overload method with ConnectionIdentifier instead.")]
        [DelegationMethod]
        public bool IsTriggerProcessingOn(Connection aConnection, string tbsysUserName)
        {
            // The user name is not passed on; the result is the same for every user.
            return IsTriggerProcessingOn(aConnection, (ConnectionIdentifier)null);
        }

        /// <summary>
        /// Determines whether trigger processing is on for the specified connection and user
        /// </summary>
        /// <param name="aConnection">The connection</param>
        /// <param name="mapsysUserIdentifier">The MAPSYS username to check processing for.</param>
        /// <returns></returns>
        public bool IsTriggerProcessingOn(Connection aConnection, ConnectionIdentifier mapsysUserIdentifier)
        {
            // Trigger processing is always reported off.
            return false;
        }

        public void LeaseJob(TBConnection aConnection, Job aJob, TimeSpan duration)
        {
            throw new NotImplementedException();
        }

        public bool ReleaseJob(TBConnection aConnection)
        {
            throw new NotImplementedException();
        }

        public long? GetLeasedJobId(TBConnection aConnection)
        {
            throw new NotImplementedException();
        }

        public void RemoveFeatureClassFromHistoricalView(Connection aConnection, FeatureClass featureClass)
        {
            throw new NotImplementedException();
        }

        public void ResetHistoricalView(Connection aConnection)
        {
            throw new NotImplementedException();
        }

        public void SetHistoricalView(Connection aConnection, DateTime historicalDate)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the current id for the job associated with a connection.
        /// 
        /// The following job ids are supported:
        /// -1 (last used mainline)
        /// 1 (mainline)
        /// </summary>
        /// <param name="aConnection">The connection.</param>
        /// <param name="aJobID">The Job Id.</param>
        /// <returns>True</returns>
        public bool SetJobID(Connection aConnection, long aJobID)
        {
            // supported jobs by sqlite
            if (aJobID == 1L || aJobID == -1L)
            {
                // Both accepted ids name the mainline, which is already the current job, so
                // nothing changes.
                return true;
            }
            // Any other id, including 0, throws.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Switches on/off showing the extra status DELETED in the base views.
        /// <note>Not supported.</note>
        /// </summary>
        /// <param name="aConnection">The connection on which to switch showing DELETED.</param>
        /// <param name="showDeleted">True if DELETED status must be shown in the base views, otherwise false.</param>
        public void SetShowDeleted(Connection aConnection, bool showDeleted)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Starts/stops the processing of potential triggers for a specific theme
        /// </summary>
        /// <param name="aConnection">The Connection</param>
        /// <param name="tbsysUserName">The TBSYS username to set processing for.</param>
        /// <param name="state">The state: true should start trigger processing, false should stop it.</param>
        [Obsolete("Please use overload method with ConnectionIdentifier instead.")]
        [DelegationMethod]
        public void SetTriggerProcessing(Connection aConnection, string tbsysUserName, bool state)
        {
            // The user name is dropped because the target overload ignores all its arguments.
            SetTriggerProcessing(aConnection, (ConnectionIdentifier)null, state);
        }

        /// <summary>
        /// Starts/stops the processing of potential triggers for a specific theme
        /// </summary>
        /// <param name="aConnection">The Connection</param>
        /// <param name="mapsysUserIdentifier">The MAPSYS username to set processing for.</param>
        /// <param name="state">The state: true should start trigger processing, false should stop it.</param>
        public void SetTriggerProcessing(Connection aConnection, ConnectionIdentifier mapsysUserIdentifier, bool state)
        {
        }

        public void UpdateLocatorPerimeter(TBConnection aConnection, Job aJob, FeatureClass selectedTopologieFC)
        {
            throw new NotImplementedException();
        }
    }
}
