/*
 * Provides static entry points for job-related database work. Each one checks its connection
 * argument and then hands the work to the connection's JobSupport object, or to a
 * provider-specific feature class made by Factory. SetJobID and GetJobID also copy the resulting
 * job id into a TBConnection's Jobs cache, so the cache follows the database. A few methods issue
 * their own SQL: replacing the selected job's perimeter in a transaction, deleting TB_JOB_SWITCH
 * rows, reading a feature's job operation from TB_JOB_VERSION, and checking a job's perimeter rows
 * against TB_JOB_DICTIONARY. Among these methods, only RemoveEntryInJobLease itself checks that
 * the connection is open.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tracing;

namespace Autodesk.Map.IM.Data.Jobs3
{
    internal class JobSupport
    {
        /// <summary>
        /// Column name used to build the row filter on TB_JOB_SWITCH in RemoveEntryInJobLease.
        /// </summary>
        private const string cJob_Id = "JOB_ID";
        /// <summary>
        /// Unknown and NotJobEnabled are rejected before any database work, because neither names a
        /// locking mode to switch on. The result is whatever the provider's feature class reports.
        /// </summary>
        internal static bool JobEnable(FeatureClass fc, FeatureLockingType lockingType)
        {
            if (fc == null)
            {
                throw new ArgumentNullException("fc");
            }
            if (lockingType == FeatureLockingType.Unknown || lockingType == FeatureLockingType.NotJobEnabled)
            {
                throw new InvalidOperationException(Resources.InvalidLockingType);
            }
            // The factory is chosen per connection, so the schema changes come from the
            // implementation for that connection's database provider.
            IFeatureClass fClass = Factory.GetInstance(fc.Connection).CreateFeatureClass(fc.Connection, fc);
            if (fClass.JobEnable(lockingType) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Mirrors JobEnable but needs no locking type; the provider's feature class decides
        /// whether disabling succeeded.
        /// </summary>
        internal static bool JobDisable(FeatureClass fc)
        {
            if (fc == null)
            {
                throw new ArgumentNullException("fc");
            }

            IFeatureClass fClass = Factory.GetInstance(fc.Connection).CreateFeatureClass(fc.Connection, fc);
            if (!fClass.JobDisable())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only the connection is checked; aTable is passed on as given.
        /// </summary>
        internal static bool IsJobEnabled(TBConnection aConnection, Table aTable)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            return aConnection.JobSupport.IsJobEnabled(aConnection, aTable);
        }

        /// <summary>
        /// Ids of -1 and above pass; -2 or lower throws before the database is touched. The cached
        /// id is updated only after the provider reports success, so a failed set leaves the cache
        /// as it was.
        /// </summary>
        internal static bool SetJobID(Connection aConnection, long aJobID)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            if (aJobID < -1)
            {
                throw new ArgumentException("aJobID is not valid.", "aJobID");
            }
            if (!aConnection.JobSupport.SetJobID(aConnection, aJobID))
            {
                return false;
            }
            //insert CachedJobId in Jobs
            if (aConnection is TBConnection)
            {
                // A plain Connection has no Jobs cache, and a TBConnection whose Jobs is null is
                // skipped, so only existing caches are synchronised.
                var jobs = ((TBConnection)aConnection).Jobs;
                if (jobs != null)
                {
                    jobs.SetCachedJobId(aJobID);
                }
            }
            return true;
        }

        /// <summary>
        /// The id is read through the provider and then written into the cache, so each call
        /// replaces any stale cached value with the current one.
        /// </summary>
        internal static long GetJobID(Connection aConnection)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            long result = aConnection.JobSupport.GetJobID(aConnection);

            //insert CachedJobId in Jobs
            if (aConnection is TBConnection)
            {
                var jobs = ((TBConnection)aConnection).Jobs;
                if (jobs != null)
                {
                    jobs.SetCachedJobId(result);
                }
            }
            return result;
        }

        /// <summary>
        /// Like the other historical-view and show-deleted methods below, this adds only the null
        /// check before forwarding to the connection's JobSupport.
        /// </summary>
        internal static void SetHistoricalView(Connection aConnection, DateTime historicalDate)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            aConnection.JobSupport.SetHistoricalView(aConnection, historicalDate);
        }

        internal static void ResetHistoricalView(Connection aConnection)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            aConnection.JobSupport.ResetHistoricalView(aConnection);
        }

        internal static string GetHistoricalView(Connection aConnection)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            return aConnection.JobSupport.GetHistoricalView(aConnection);
        }

        internal static void RemoveFeatureClassFromHistoricalView(Connection aConnection, FeatureClass featureClass)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            aConnection.JobSupport.RemoveFeatureClassFromHistoricalView(aConnection, featureClass);
        }

        internal static void SetShowDeleted(Connection aConnection, bool showDeleted)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            aConnection.JobSupport.SetShowDeleted(aConnection, showDeleted);
        }

        internal static bool GetShowDeleted(Connection aConnection)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            return aConnection.JobSupport.GetShowDeleted(aConnection);
        }

        /// <summary>
        /// Deleting the old perimeter and creating the default one share one transaction. A
        /// DatabaseException therefore rolls back the delete as well and leaves the previous
        /// perimeter in place. The error is then rethrown wrapped together with the selected job.
        /// </summary>
        internal static void InsertPerimeter(TBConnection aConnection)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            using (Transaction transaction = aConnection.BeginTransaction())
            {
                try
                {
                    // Runs against the currently selected job, so a job must be selected before
                    // this is called.
                    aConnection.Jobs.Selected.DeletePerimeter();
                    JobPerimeter perimeter = new JobPerimeter(aConnection, null, PerimeterType.Default, null, null);
                    perimeter.Create();
                    transaction.Commit();
                }
                catch (DatabaseException e)
                {
                    transaction.Rollback();
                    throw new JobPerimeterCreationException(aConnection.Jobs.Selected, e);
                }
            }
        }

        /// <summary>
        /// This overload works out the perimeter from polygon features through the connection and
        /// opens no transaction of its own here.
        /// </summary>
        internal static void InsertPerimeter(TBConnection aConnection, FeatureList polygonFeatures)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }

            if (polygonFeatures == null)
            {
                throw new ArgumentNullException("polygonFeatures");
            }

            aConnection.CalculatePerimeter(polygonFeatures);
        }

        /// <summary>
        /// Forwards the job and the chosen topology feature class unchecked; only the connection is
        /// validated.
        /// </summary>
        internal static void UpdateLocatorPerimeter(TBConnection aConnection,
                                                    Job aJob,
                                                    FeatureClass selectedTopologieFC)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            aConnection.JobSupport.UpdateLocatorPerimeter(aConnection, aJob, selectedTopologieFC);
        }

        internal static void DeletePerimeter(TBConnection aConnection, Job aJob)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            aConnection.JobSupport.DeletePerimeter(aConnection, aJob);
        }

        /// <summary>
        /// The lease length is passed through unchanged; validation of duration, if any, is left to
        /// the provider.
        /// </summary>
        internal static void LeaseJob(TBConnection aConnection, Job aJob, TimeSpan duration)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            aConnection.JobSupport.LeaseJob(aConnection, aJob, duration);
        }

        /// <summary>
        /// Returns the provider's own success flag.
        /// </summary>
        internal static bool ReleaseJob(TBConnection aConnection)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            return aConnection.JobSupport.ReleaseJob(aConnection);
        }

        /// <summary>
        /// The nullable result comes straight from the provider without interpretation here.
        /// </summary>
        internal static long? GetLeasedJobId(TBConnection aConnection)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            return aConnection.JobSupport.GetLeasedJobId(aConnection);
        }

        /// <summary>
        /// Unlike its neighbours, this works directly on the TB_JOB_SWITCH table instead of the
        /// provider, so it also demands an open connection and a non-null job.
        /// </summary>
        internal static void RemoveEntryInJobLease(Connection aConnection, Job aJob)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            if (aJob == null)
            {
                throw new ArgumentNullException("aJob");
            }
            if (aConnection.IsOpen == false)
            {
                throw new ArgumentException("aConnection has to be open.", "aConnection");
            }
            DBTable jobSwitchTable = new DBTable(aConnection, "TB_JOB_SWITCH");
            // The filter is plain text built from the job id, for example job 42 gives
            // "JOB_ID=42". Every matching row is fetched and then deleted, whichever user it
            // belongs to.
            Rows rows = jobSwitchTable.GetRows(false, cJob_Id + "=" + aJob.ID.ToString());
            jobSwitchTable.DeleteRows(rows);
        }

        /// <summary>
        /// The identifier selects whose trigger-processing state is queried; it is forwarded
        /// unchecked.
        /// </summary>
        internal static bool IsTriggerProcessingOn(Connection aConnection, ConnectionIdentifier tbsysUserIdentifier)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            return aConnection.JobSupport.IsTriggerProcessingOn(aConnection, tbsysUserIdentifier);
        }

        /// <summary>
        /// Same call as TriggerProcessingOff but with the flag set to true.
        /// </summary>
        internal static void TriggerProcessingOn(Connection aConnection, ConnectionIdentifier tbsysUserIdentifier)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            aConnection.JobSupport.SetTriggerProcessing(aConnection, tbsysUserIdentifier, true);
        }

        internal static void TriggerProcessingOff(Connection aConnection, ConnectionIdentifier tbsysUserIdentifier)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            aConnection.JobSupport.SetTriggerProcessing(aConnection, tbsysUserIdentifier, false);
        }

        /// <summary>
        /// Only the connection is checked; aFeature goes to the provider as given.
        /// </summary>
        internal static bool IsFeatureDeleted(Feature aFeature, TBConnection aConnection)
        {
            if (aConnection == null)
            {
                throw new ArgumentNullException("aConnection");
            }
            return aConnection.JobSupport.IsFeatureDeleted(aFeature, aConnection);
        }

        /// <summary>
        /// Features of classes that are not job-enabled are reported as Untouched. Features with a
        /// null JOB_VERSION have not been stored in a job version and are reported as NotInDB. For
        /// all other features, the version is looked up for the selected job.
        /// </summary>
        internal static Feature.JobFeatureInfo.JobInfoOperation GetJobOperationOfFeature(Feature aFeature, TBConnection aConnection)
        {
            if (!aFeature.FeatureClass.IsJobEnabled)
            {
                return Feature.JobFeatureInfo.JobInfoOperation.Untouched;
            }
            if (aFeature.Attributes.Get("JOB_VERSION").IsDBNull)
            {
                return Feature.JobFeatureInfo.JobInfoOperation.NotInDB;
            }

            long version = aFeature.Attributes.Get("JOB_VERSION").ValueLong;
            // Uses the connection's currently selected job, not any job stored on the feature.
            long jobId = aConnection.Jobs.Selected.ID;

            // Rows with operation -1 are excluded, so they count the same as no row at all. When
            // no row matches, ExecuteScalar returns null and the result is Untouched.
            string queryStatement = string.Format("SELECT JOB_OPERATION_ID FROM {0} " +
                                                  "WHERE JOB_ID = :jobId AND JOB_VERSION = :jobVersion AND JOB_OPERATION_ID <> -1",
                                                  "TB_JOB_VERSION");
            using (Command jobVersionCommand = new Command(queryStatement, aConnection))
            {
                jobVersionCommand.Parameters.Add(new DataParameter("jobId", DbDataType.Int64, jobId, System.Data.ParameterDirection.Input));
                jobVersionCommand.Parameters.Add(new DataParameter("jobVersion", DbDataType.Int64, version, System.Data.ParameterDirection.Input));
                object result = jobVersionCommand.ExecuteScalar();
                if (result == null)
                {
                    return Feature.JobFeatureInfo.JobInfoOperation.Untouched;
                }
                long resultAsLong = Convert.ToInt64(result);
                // The stored number is cast straight to the enum, so database values must match
                // the enum's numeric values. For example, 2 becomes whichever member has the value
                // 2.
                return (Feature.JobFeatureInfo.JobInfoOperation)resultAsLong;
            }
        }
        
        /// <summary>
        /// Returns true when each perimeter feature class linked in TB_JOB_DICTIONARY to the given
        /// classes has at least one TB_JOB_PERIMETER row for jobId. For example, if classes {10,
        /// 11} map to perimeter class {50}, the result is true only if the job has a perimeter row
        /// with f_class_id 50. An empty input returns true.
        /// </summary>
        internal static bool CheckPerimeterFeaturesForFeatureClassIDs(TBConnection connection, long jobId, ICollection<long> fClassIds)
        {
            if (fClassIds == null)
            {
                throw new ArgumentNullException("fClassIds");
            }
            // Returns before any query, so an empty collection costs no database round trip.
            if (fClassIds.Count == 0)
            {
                return true;
            }
            // Collects the distinct perimeter class ids across all query batches; the second pass
            // removes ids from it.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> perimeterFClassIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            // Each pack supplies a condition fragment as Key and its bound parameters as Value.
            // The query runs once per pack, and the results accumulate in one set.
            foreach (KeyValuePair<string, IList<DataParameter>> parameterPack in connection.BuildMultipleInConditionsEnumerable("F_CLASS_ID", DbDataType.Int64, fClassIds, "fcId", "TB_JOB_DICTIONARY", "F_CLASS_ID"))
            {
                string queryString = string.Format(CultureInfo.InvariantCulture,
                    "SELECT DISTINCT perimeter_f_class_id\r\nFROM tb_job_dictionary\r\nWHERE {0}\r\nAND perimeter_f_class_id IS NOT NULL",
                    parameterPack.Key);
                using (Command command = new Command(queryString, connection))
                {
                    command.Parameters.AddRange(parameterPack.Value);
                    using (DataReader dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            perimeterFClassIds.Put(dataReader.GetInt64(0));
                        }
                    }
                }
            }

            // If no dictionary entry names a perimeter class, nothing needs checking and the
            // result is true.
            if (perimeterFClassIds.Count == 0)
            {
                return true;
            }

            // The second pass removes each perimeter class that the job actually has rows for. The
            // job id is bound alongside each pack's parameters.
            foreach (KeyValuePair<string, IList<DataParameter>> parameterPack in connection.BuildMultipleInConditionsEnumerable("F_CLASS_ID", DbDataType.Int64, perimeterFClassIds, "fcId", "TB_JOB_PERIMETER", "F_CLASS_ID"))
            {
                string queryString = string.Format(CultureInfo.InvariantCulture,
                    "SELECT DISTINCT f_class_id\r\nFROM tb_job_perimeter\r\nWHERE job_id = :jobId\r\nAND {0}",
                    parameterPack.Key);
                using (Command command = new Command(queryString, connection))
                {
                    command.Parameters.Add(new DataParameter("jobId", DbDataType.Int64, jobId, System.Data.ParameterDirection.Input));
                    command.Parameters.AddRange(parameterPack.Value);
                    using (DataReader dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            perimeterFClassIds.Remove(dataReader.GetInt64(0));
                        }
                    }
                }
            }
            // Any id left over is a required perimeter class with no perimeter row for this job,
            // which makes the result false.
            return perimeterFClassIds.Count == 0;
        }
    }
}
