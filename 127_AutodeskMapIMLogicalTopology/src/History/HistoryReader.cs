/*
 * Reads the change history of features in a job from TB_JOB_VERSION on the job connection and
 * turns each row into a HistoricalFeature. Both public methods format a SQL query, run it through
 * a Command and a DataReader, and pass rows to FetchHistoricalFeature. That method loads the old
 * and new feature versions by JOB_VERSION through a HistoricalTable. GetHistory returns every
 * change row for a feature class; GetHistoryOfFeature returns the first row found for one feature,
 * or null.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.LogicalTopology.History
{
    public class HistoryReader
    {
        /// <summary>
        /// {0} is the job ID and {1} the feature class table name; FetchHistoricalFeature reads the
        /// column order FID, operation, new version, old version by index.
        /// </summary>
        private const string READ_CHANGES_FEATURE_CLASS = "select jv.FID, jv.JOB_OPERATION_ID, jv.JOB_VERSION, jv.JOB_OLD_VERSION from TB_JOB_VERSION jv where jv.JOB_ID = {0} and jv.FID in (select FID from {1})";
        /// <summary>
        /// Only {0} and {2} appear in this query; the class name passed as {1} is formatted in but
        /// not referenced.
        /// </summary>
        private const string READ_CHANGES_FEATURE = "select jv.FID, jv.JOB_OPERATION_ID, jv.JOB_VERSION, jv.JOB_OLD_VERSION from TB_JOB_VERSION jv where jv.JOB_ID = {0} and jv.FID = {2}";

        /// <summary>
        /// Returns the complete modification history of a feature of a jobportal job.
        /// 
        /// </summary>
        /// <param name="job"></param>
        /// <param name="jobConnection"></param>
        /// <param name="fc"></param>
        /// <returns></returns>
        public List<HistoricalFeature> GetHistory(Job job, Connection jobConnection, FeatureClass fc)
        {
            List<HistoricalFeature> list = new List<HistoricalFeature>();
            // The constructor throws ArgumentException for a feature class that is not
            // job-enabled, before any query runs.
            HistoricalTable historicalTable = new HistoricalTable(jobConnection, fc);

            // Formatting uses the invariant culture, so the job ID is written without group
            // separators.
            string READ_CHANGES_FEATURECLASS = string.Format(System.Globalization.CultureInfo.InvariantCulture, READ_CHANGES_FEATURE_CLASS, job.ID, fc.Name);

            using (Command command = new Command(READ_CHANGES_FEATURECLASS, jobConnection))
            {
                using (DataReader dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        HistoricalFeature feature = this.FetchHistoricalFeature(dataReader, historicalTable);
                        list.Add(feature);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the last modification of a feature of a jobportal job.
        /// 
        /// </summary>
        /// <param name="job"></param>
        /// <param name="jobConnection"></param>
        /// <param name="feature"></param>
        /// <returns></returns>
        public HistoricalFeature GetHistoryOfFeature(Job job, Connection jobConnection, Feature feature)
        {
            HistoricalFeature histFeature = null;
            HistoricalTable historicalTable = new HistoricalTable(jobConnection, feature.FeatureClass);

            string READ_CHANGES_FEATURECLASS = string.Format(System.Globalization.CultureInfo.InvariantCulture, READ_CHANGES_FEATURE, job.ID, feature.FeatureClass.Name, feature.FID);

            using (Command command = new Command(READ_CHANGES_FEATURECLASS, jobConnection))
            {
                using (DataReader dataReader = command.ExecuteReader())
                {
                    // Only the first row is read; any further rows for the same feature in this
                    // job are ignored.
                    if (dataReader.Read())
                    {
                        histFeature = this.FetchHistoricalFeature(dataReader, historicalTable);
                    }
                }
            }
            // Null when the feature has no row in this job.
            return histFeature;
        }

        private HistoricalFeature FetchHistoricalFeature(
            DataReader reader, 
            HistoricalTable historicalTable)
        {
            long fid = reader.GetInt64(0);
            // The operation ID column is cast directly to JobOperation.
            JobOperation jobOperation = (JobOperation)reader.GetInt64(1);
            long newVersion = reader.GetInt64(2);
            long oldVersion = reader.GetInt64(3);
                  
            Feature oldFeature = null;
            // An insert has no earlier version, so the old feature is loaded only for other
            // operations; likewise, a delete has no new version.
            if (jobOperation != JobOperation.Inserted)
            {
                // GetFeature throws NotExactlyOneJobFeatureException unless exactly one row has
                // that JOB_VERSION.
                oldFeature = historicalTable.GetFeature(oldVersion);
            }

            Feature newFeature = null; 
            if (jobOperation != JobOperation.Deleted)
            {
                newFeature = historicalTable.GetFeature(newVersion);
            }

            return new HistoricalFeature(fid, jobOperation, oldFeature, newFeature);
        }
    }
}
