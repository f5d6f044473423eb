/*
 * Declares the job operations a provider supplies: reading and setting the current job ID, leasing
 * and releasing a job, per-table job enablement, a historical view by date with a show-deleted
 * switch, per-user trigger processing, and perimeter upkeep for a job. Session-wide settings such
 * as the job ID, historical view, show-deleted and trigger state take a plain Connection. Leasing,
 * perimeters, table enablement and deleted-feature checks take a TBConnection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DAL.Jobs;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Jobs3;

namespace Autodesk.Map.IM.Data.DAL.Jobs
{
    /// <summary>
    /// What the data model asks of the provider's JobSupport.
    /// </summary>
    public interface IJobSupport
    {
        long GetJobID(Connection aConnection);
        bool IsJobEnabled(TBConnection aConnection, Table aTable);
        void DeletePerimeter(TBConnection aConnection, Job aJob);
        string GetHistoricalView(Connection aConnection);
        bool GetShowDeleted(Connection aConnection);
        bool IsFeatureDeleted(Feature aFeature, TBConnection aConnection);
        /// <summary>
        /// The user is given either as a string name or as a ConnectionIdentifier, and each form
        /// has a matching SetTriggerProcessing overload below.
        /// </summary>
        bool IsTriggerProcessingOn(Connection aConnection, string tbsysUserName);
        bool IsTriggerProcessingOn(Connection aConnection, ConnectionIdentifier mapsysUserIdentifier);
        void LeaseJob(TBConnection aConnection, Job aJob, TimeSpan duration);
        bool ReleaseJob(TBConnection aConnection);
        /// <summary>
        /// Because the return type is long?, an implementation can return null when the connection
        /// holds no leased job.
        /// </summary>
        long? GetLeasedJobId(TBConnection aConnection);
        void RemoveFeatureClassFromHistoricalView(Connection aConnection, FeatureClass featureClass);
        void ResetHistoricalView(Connection aConnection);
        void SetHistoricalView(Connection aConnection, DateTime historicalDate);
        bool SetJobID(Connection aConnection, long aJobID);
        void SetShowDeleted(Connection aConnection, bool showDeleted);
        void SetTriggerProcessing(Connection aConnection, string tbsysUserName, bool state);
        void SetTriggerProcessing(Connection aConnection, ConnectionIdentifier mapsysUserIdentifier, bool state);
        void UpdateLocatorPerimeter(TBConnection aConnection, Job aJob, FeatureClass selectedTopologieFC);
    }
}
