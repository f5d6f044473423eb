/*
 * Finds inconsistencies in TB_JOB_VERSION by running a fixed series of queries over the job
 * connection. Each row returned holds job id, FID, version and feature class name, and becomes one
 * result tagged with an issue. Analyze runs seven table-wide checks, then one check per feature
 * class table. It advances the status display before each and checks for cancellation between
 * them. Both ExecuteStatement overloads map the first four columns of a row in the same way, so
 * every query must return columns in that order.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks;
using Autodesk.Map.IM.DBMaintenance.Extension.Properties;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.DBMaintenance.Extension
{
    public class Jobs : DatabaseCheck
    {
        public enum Issue
        {
            [LRKeyDescription("JobOldVersionDoesntExist")] JobOldVersionDoesntExist,
            [LRKeyDescription("JobOldVersionWithWrongState")] JobOldVersionWithWrongState,
            [LRKeyDescription("JobOldVersionHasAnotherFID")] JobOldVersionHasAnotherFid,
            [LRKeyDescription("JobMultipleVersionsOfFeature")] MultipleVersionsOfFeaturePerJob,
            [LRKeyDescription("JobFCInDifferentState")] JobFcInDifferentState,
            [LRKeyDescription("JobVersionEqualsJobOldVersion")] JobVersionEqualsJobOldVersion,
            [LRKeyDescription("JobVersionWithoutJob")] JobVersionWithoutJob,
            [LRKeyDescription("JobVersionMissingInFC")] JobVersionMissingInFc
        }

        /// <summary>
        /// Feature class names must start with a letter and contain only letters, digits, _, $ or
        /// #. Any other name is skipped before it would be formatted into SQL.
        /// </summary>
        private static readonly Regex PlainIdentifier = new Regex("^[A-Za-z][A-Za-z0-9_$#]*$");

        public Jobs()
        {
            // The four columns match the four values each ExecuteStatement overload passes to
            // Result after the issue.
            ResultsTitle = new[] { Resources.ResultColumnJobID, Resources.ResultColumnFID, $"{Resources.ResultColumnJobVersion} / {Resources.ResultColumnJobOldVersion}", Resources.ResultColumnFC };
        }

        public override string Title => Resources.JobsTitle;

        public override string Description => string.Format(Resources.JobsDescription, "TB_JOB_VERSION");

        /// <summary>
        /// The check runs only on job-enabled connections whose database type is exactly "Oracle".
        /// </summary>
        public override bool IsSupported => Connection.IsJobEnabled && "Oracle".Equals(Connection.Identifier.DatabaseType);

        public override void Analyze(IStatusDisplay statusDisplay)
        {
            // Only feature classes that exist and are tables get a per-class query, and each adds
            // one status step.
            var featureClasses = Connection.FeatureClasses.Where(fc => fc.Exists() && fc.IsTable).ToList();
            // Seven fixed steps plus one per feature class; with 10 qualifying classes the maximum
            // is 17.
            statusDisplay.Maximum = featureClasses.Count + 7;

            // TB_UFID links a FID to its F_CLASS_ID, and TB_DICTIONARY links that id to
            // F_CLASS_NAME. Most queries below join both to report the class name.
            QTable tableVersion = new QTable("TB_JOB_VERSION");
            QTable tableDict = new QTable("TB_DICTIONARY");
            QTable tableFId = new QTable("TB_UFID");

            QField jobVOldVersion = new QField(tableVersion, "JOB_OLD_VERSION");
            QField jobVVersion = new QField(tableVersion, "JOB_VERSION");
            QField jobVFId = new QField(tableFId, "FID");
            QField fid = new QField(tableVersion, "FID");
            QField fClassId = new QField(tableFId, "F_CLASS_ID");
            QField fClassIdDict = new QField(tableDict, "F_CLASS_ID");
            QField fClassDict = new QField(tableDict, "F_CLASS_NAME");
            QField jobID = new QField(tableVersion, "JOB_ID");

            // A cancel returns at once and keeps the results already added by earlier steps.
            if (statusDisplay.CancelRequested)
            {
                return;
            }

            statusDisplay.PerformStep();
            statusDisplay.Status = Resources.JobsStatusAnalyzingJobOldVersion;

            //find all job versions with a job old version wich does not exists in the job table
            var query = new Query().Select(jobID, fid, jobVOldVersion, fClassDict)
                                   .From(tableVersion, tableDict, tableFId)
                                   .Where(jobVFId == fid & fClassId == fClassIdDict & Condition.MoreThan(jobVOldVersion, 0) & Condition.FromSql($"{jobVOldVersion.Name} not in (select JOB_VERSION from TB_JOB_VERSION)"));
            // Finds rows whose JOB_OLD_VERSION is greater than 0 but doesn't occur as any
            // JOB_VERSION. A value of 0 is not treated as a reference.
            ExecuteStatement(Issue.JobOldVersionDoesntExist, query);

            if (statusDisplay.CancelRequested)
            {
                return;
            }
            statusDisplay.PerformStep();
            statusDisplay.Status = Resources.JobsStatusAnalyzingJobOldVersionState;

            //search for a job version with a job old version wich state is not the state of the job version
            QTable tableOld = new QTable("TB_JOB_VERSION", "old");
            query = new Query().Select(jobID, fid, jobVVersion, fClassDict)
                               .From(tableVersion, tableOld, tableDict, tableFId)
                               .Where(jobVFId == fid & fClassId == fClassIdDict & jobVOldVersion == new QField(tableOld, "JOB_VERSION") & Condition.LessThan(new QField(tableVersion, "STATE"), new QField(tableOld, "STATE")));
            // Reports a row whose STATE is less than the STATE of the row its JOB_OLD_VERSION
            // points to.
            ExecuteStatement(Issue.JobOldVersionWithWrongState, query);

            if (statusDisplay.CancelRequested)
            {
                return;
            }

            statusDisplay.PerformStep();
            statusDisplay.Status = Resources.JobsStatusAnalyzingJobOldVersionFID;

            //checking for differences between fids in feature class, job version and job version old together
            query = new Query().Select(jobID, fid, jobVVersion, fClassDict)
                               .From(tableVersion, tableOld, tableDict, tableFId)
                               .Where(jobVFId == fid & fClassId == fClassIdDict & jobVOldVersion == new QField(tableOld, "JOB_VERSION") & Condition.NotEquals(fid, new QField(tableOld, "FID")));
            // Reports a row whose FID differs from the FID of the row its JOB_OLD_VERSION points
            // to.
            ExecuteStatement(Issue.JobOldVersionHasAnotherFid, query);

            if (statusDisplay.CancelRequested)
            {
                return;
            }

            statusDisplay.PerformStep();
            statusDisplay.Status = Resources.JobsStatusAnalyzingVersionsOfFeaturePerJob;

            //find if the same fid is used in job version per job and both versions present in job
            foreach (var result in JobDataValidationHelper.GetResultMoreThanOneVersionOfFeature(Connection.Jobs.JobConnection))
            {
                // Unlike the query steps, the version text is built from the helper's old version
                // and column name, not from column 2 of a record.
                Results.Add(new Result(Issue.MultipleVersionsOfFeaturePerJob, result.JobId, result.Fid, string.Format(Resources.JobVersionRepresentation, result.JobOldVersion, result.ColumnName), result.FClassName));
            }

            if (statusDisplay.CancelRequested)
            {
                return;
            }

            statusDisplay.PerformStep();
            statusDisplay.Status = Resources.JobsStatusAnalyzingFeatureClassState;

            //find job versions related to feature class with possibly different state
            string sql = @"select v.job_id, 0 , 0 NO_VALUE, d.F_CLASS_NAME from TB_JOB_VERSION v, TB_UFID u, TB_DICTIONARY d where v.fid = u.fid and u.F_CLASS_ID = d.F_CLASS_ID group by v.job_id, d.F_CLASS_NAME having count(distinct state) > 1";
            // This query returns 0 for the FID and 0 under the alias NO_VALUE. The version text
            // therefore shows 0 with the name NO_VALUE, one row per job and class name that has
            // more than one distinct state.
            ExecuteStatement(Issue.JobFcInDifferentState, sql);

            if (statusDisplay.CancelRequested)
            {
                return;
            }

            statusDisplay.PerformStep();
            statusDisplay.Status = Resources.JobStatusAnalyzingCompareJobVersionOldVersion;

            //improper job old version - version not old but something going on
            query = new Query().Select(jobID, fid, jobVVersion, fClassDict)
                               .From(tableVersion, tableOld, tableDict, tableFId)
                               .Where(jobID == new QField(tableOld, "JOB_ID") & jobVVersion == new QField(tableOld, "JOB_OLD_VERSION") & jobVFId == new QField(tableOld, "FID") & fClassId == fClassIdDict);
            // Within the same job, finds a row whose JOB_VERSION equals another row's
            // JOB_OLD_VERSION. The UFID join goes through the other row's FID.
            ExecuteStatement(Issue.JobVersionEqualsJobOldVersion, query);

            if (statusDisplay.CancelRequested)
            {
                return;
            }

            statusDisplay.PerformStep();
            statusDisplay.Status = Resources.JobStatusAnalzyingNonExistingJobVersion;

            //job version not related to job -> maybe not so bad
            query = new Query().Select(jobID, fid, jobVVersion, fClassDict)
                               .From(tableVersion, tableDict, tableFId)
                               .Where(jobVFId == fid & fClassId == fClassIdDict & Condition.FromSql($"{jobID.Name} not in (select id from TB_JOB)"));
            // Finds version rows whose JOB_ID is not any id in TB_JOB.
            ExecuteStatement(Issue.JobVersionWithoutJob, query);

            if (statusDisplay.CancelRequested)
            {
                return;
            }

            //job versions not in feature tables
            foreach (FeatureClass featureClass in featureClasses)
            {
                // The step is counted before the cancel check and the name filter, so skipped
                // classes still advance the bar.
                statusDisplay.PerformStep();
                statusDisplay.Status = Resources.ResultColumnFC + string.Format(System.Globalization.CultureInfo.InvariantCulture, " '{0}'", featureClass.Caption);

                if (statusDisplay.CancelRequested)
                {
                    return;
                }

                if (featureClass.Name == null || !PlainIdentifier.IsMatch(featureClass.Name))
                {
                    continue;
                }

                // {0} is the class id and {1} the class table name. The name is also returned as a
                // literal in column 3, which gives the result its class column. Rows are job
                // versions of that class with no matching job_version in the class table.
                sql = string.Format(@"select j.job_id, j.fid, j.job_version, '{1}' from TB_JOB_VERSION j, TB_UFID u where j.fid = u.fid and u.f_class_id = {0} and j.job_version not in (select job_version from {1})", featureClass.ID, featureClass.Name);
                ExecuteStatement(Issue.JobVersionMissingInFc, sql);
            }
        }

        /// <summary>
        /// Runs raw SQL and reads columns 0 to 3 as job id, FID, version and class name. The reader
        /// and command are disposed even when reading throws.
        /// </summary>
        private void ExecuteStatement(Issue issue, string sql)
        {
            using (var cmd = new Command(sql, Connection.Jobs.JobConnection))
            {
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        long jobId = reader.GetInt64(0);
                        long fid = reader.GetInt64(1);
                        // The version text pairs the column 2 value with its upper-cased column
                        // name, for example JOB_OLD_VERSION in the first query and JOB_VERSION in
                        // most others.
                        string version = string.Format(Resources.JobVersionRepresentation, reader.GetInt64(2), reader.GetName(2).ToUpper());
                        string fClass = reader.GetString(3);
                        Results.Add(new Result(issue, jobId, fid, version, fClass));
                    }
                }
            }
        }

        /// <summary>
        /// Does the same mapping for builder queries. Job id and FID are read as nullable longs and
        /// passed on unchanged.
        /// </summary>
        private void ExecuteStatement(Issue issue, SelectFromWhereQuery query)
        {
            foreach (Record record in query.Execute(Connection.Jobs.JobConnection))
            {
                long? jobId = record.GetInt64(0);
                long? fid = record.GetInt64(1);
                string version = string.Format(Resources.JobVersionRepresentation, record.GetInt64(2), record.GetName(2).ToUpper());
                string fClass = record.GetString(3);
                Results.Add(new Result(issue, jobId, fid, version, fClass));
            }
        }
    }
}
