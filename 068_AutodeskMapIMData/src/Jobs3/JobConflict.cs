/*
 * Reads, for a job topic, the rows of its job's version table that fall in the topic's feature
 * classes, and turns each row into a changed-feature or conflict-feature object. Each public check
 * method runs the same base query through Read, adding the caller's filter and then one fixed
 * condition. The list overloads run the single-topic path once per topic and join the results in
 * topic order. CheckWarnings runs a separate self-join per topic to find other jobs that touched
 * the same features, keeping only the names of jobs not yet in a final state. CheckModifiedFeature
 * does no query of its own and walks the job's topics instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Jobs3
{
    /// <summary>
    /// Finds the features of a job topic that its job changed (rows of TB_JOB_VERSION, alias jv,
    /// joined to TB_UFID, alias u, by FID) and those whose versions clash with another job:
    /// <list type="bullet">
    /// <item>forward: the version the job started from was replaced by another job's merge (a conflict is counted on the row);</item>
    /// <item>backward and delete: another job started from a version this job made;</item>
    /// <item>conflict: another job started from the same version as this job.</item>
    /// </list>
    /// The filter text is appended to the query as it is (it uses the alias u).
    /// </summary>
    public static class JobConflict
    {
        /// <summary>
        /// The filter that leaves out the features of area topologies but their centroids and edges, as the state changes
        /// of JobTopicStateList pass it.
        /// </summary>
        public const string SqlWhere_Excluding_Topology =
            " and not u.f_class_id in ( " +
            "     select F_CLASS_ID from TB_TOPOLOGY_DEF " +
            "     where TOPOLOGY_ID in (select ID from TB_TOPOLOGY where TYPE = 'A') " +
            "     and not (DEF_TYPE = 'C' " +
            "        or DEF_TYPE = 'E')) ";

        /// <summary>
        /// Base query: rows with operation -1 are left out, and :jobId and :topicId are bound in
        /// Read. The text ends after the feature class subquery, so any appended filter or
        /// condition must begin with AND and is joined to the whole WHERE clause.
        /// </summary>
        private const string SelectChanged =
            "SELECT jv.fid, u.f_class_id, jv.job_operation_id, jv.job_version, jv.job_old_version " +
            "FROM tb_job_version jv, tb_ufid u " +
            "WHERE jv.job_id = :jobId AND jv.fid = u.fid AND jv.job_operation_id <> -1 " +
            "AND u.f_class_id IN (SELECT f_class_id FROM tb_job_fclass WHERE job_topic_id = :topicId)";

        /// <summary>
        /// Keeps only the rows whose conflict column is above zero.
        /// </summary>
        private const string ForwardCondition = " AND jv.conflict > 0";

        /// <summary>
        /// Keeps the rows whose version is the starting (old) version of some row of a different
        /// job. The same :jobId parameter is used again inside the subquery.
        /// </summary>
        private const string BackwardCondition =
            " AND EXISTS (SELECT 1 FROM tb_job_version jvb WHERE jvb.job_old_version = jv.job_version AND jvb.job_id <> :jobId)";

        /// <summary>
        /// Rows with old version -1 have no starting version and are dropped first. The rest are
        /// kept when a row of another job has the same old version.
        /// </summary>
        private const string SharedBaseCondition =
            " AND jv.job_old_version <> -1 AND EXISTS (SELECT 1 FROM tb_job_version jvb WHERE jvb.job_old_version = jv.job_old_version AND jvb.job_id <> :jobId)";

        /// <summary>
        /// Runs the base query with only the caller's filter; a null filter becomes empty in Read.
        /// The result keeps no version numbers.
        /// </summary>
        public static ReadOnlyCollection<JobChangedFeature> CheckChangedFeatures([NotNull] JobTopic jobTopic, [NotNull] TBConnection connection, [CanBeNull] string filter)
        {
            var result = new List<JobChangedFeature>();
            foreach (var row in Read(jobTopic, connection, filter))
                result.Add(new JobChangedFeature(row.Fid, row.FeatureClass, jobTopic.Job, row.Operation));
            return result.AsReadOnly();
        }

        /// <summary>
        /// Same rows as CheckChangedFeatures, but each one also carries its version, old version
        /// and topic.
        /// </summary>
        public static ReadOnlyCollection<JobConflictFeature> CheckModifiedFeatures([NotNull] JobTopic jobTopic, [NotNull] TBConnection connection, [CanBeNull] string filter)
        {
            return Conflicts(jobTopic, connection, filter);
        }

        /// <summary>
        /// The change the job made to one feature (as the job explorer's tooltip reads it), or null when the job
        /// is null or did not change it.
        /// </summary>
        [CanBeNull]
        public static JobConflictFeature CheckModifiedFeature([CanBeNull] Job job, long fid, [NotNull] FeatureClass featureClass)
        {
            // A null job gives null without reading any topic.
            if (job == null)
                return null;
            // Topics without the feature class are skipped before their features are asked for.
            // The first feature whose FID matches is returned, in topic order.
            foreach (JobTopic jobTopic in job.JobTopics)
            {
                if (!jobTopic.ContainsFeatureClass(featureClass))
                    continue;
                foreach (JobConflictFeature feature in jobTopic.GetModifiedFeatures(featureClass))
                {
                    if (feature.FID == fid)
                        return feature;
                }
            }
            return null;
        }

        public static ReadOnlyCollection<JobConflictFeature> CheckForwardConflicts([NotNull] JobTopic jobTopic, [NotNull] TBConnection connection, [CanBeNull] string filter)
        {
            // The caller's filter comes first and the fixed condition second, so both restrict the
            // same base query.
            return Conflicts(jobTopic, connection, (filter ?? string.Empty) + ForwardCondition);
        }

        public static ReadOnlyCollection<JobConflictFeature> CheckBackwardConflicts([NotNull] JobTopic jobTopic, [NotNull] TBConnection connection, [CanBeNull] string filter)
        {
            return Conflicts(jobTopic, connection, (filter ?? string.Empty) + BackwardCondition);
        }

        public static ReadOnlyCollection<JobConflictFeature> CheckDeleteConflicts([NotNull] JobTopic jobTopic, [NotNull] TBConnection connection, [CanBeNull] string filter)
        {
            // Uses the same condition as CheckBackwardConflicts, so both return the same rows for
            // the same topic and filter.
            return Conflicts(jobTopic, connection, (filter ?? string.Empty) + BackwardCondition);
        }

        public static ReadOnlyCollection<JobConflictFeature> CheckConflictFeatures([NotNull] JobTopic jobTopic, [NotNull] TBConnection connection, [CanBeNull] string filter)
        {
            return Conflicts(jobTopic, connection, (filter ?? string.Empty) + SharedBaseCondition);
        }

        /// <summary>
        /// Every topic is queried on its own with the same filter, and the results are concatenated
        /// in list order.
        /// </summary>
        public static ReadOnlyCollection<JobChangedFeature> CheckChangedFeatures([NotNull] IList<JobTopic> jobTopics, [NotNull] TBConnection connection, [CanBeNull] string filter)
        {
            var result = new List<JobChangedFeature>();
            foreach (JobTopic jobTopic in jobTopics)
                result.AddRange(CheckChangedFeatures(jobTopic, connection, filter));
            return result.AsReadOnly();
        }

        public static ReadOnlyCollection<JobConflictFeature> CheckForwardConflicts([NotNull] IList<JobTopic> jobTopics, [NotNull] TBConnection connection, [CanBeNull] string filter)
        {
            return Conflicts(jobTopics, connection, (filter ?? string.Empty) + ForwardCondition);
        }

        public static ReadOnlyCollection<JobConflictFeature> CheckBackwardConflicts([NotNull] IList<JobTopic> jobTopics, [NotNull] TBConnection connection, [CanBeNull] string filter)
        {
            return Conflicts(jobTopics, connection, (filter ?? string.Empty) + BackwardCondition);
        }

        public static ReadOnlyCollection<JobConflictFeature> CheckDeleteConflicts([NotNull] IList<JobTopic> jobTopics, [NotNull] TBConnection connection, [CanBeNull] string filter)
        {
            return Conflicts(jobTopics, connection, (filter ?? string.Empty) + BackwardCondition);
        }

        public static ReadOnlyCollection<JobConflictFeature> CheckConflictFeatures([NotNull] IList<JobTopic> jobTopics, [NotNull] TBConnection connection, [CanBeNull] string filter)
        {
            return Conflicts(jobTopics, connection, (filter ?? string.Empty) + SharedBaseCondition);
        }

        /// <summary>
        /// A null list throws here. Otherwise each topic costs one query, and an empty list gives
        /// an empty collection.
        /// </summary>
        private static ReadOnlyCollection<JobConflictFeature> Conflicts(IList<JobTopic> jobTopics, TBConnection connection, string filter)
        {
            if (jobTopics == null) throw new ArgumentNullException("jobTopics");
            var result = new List<JobConflictFeature>();
            foreach (JobTopic jobTopic in jobTopics)
                result.AddRange(Conflicts(jobTopic, connection, filter));
            return result.AsReadOnly();
        }

        /// <summary>
        /// The old version in each feature is -1 wherever the column was NULL, as mapped by Read.
        /// </summary>
        private static ReadOnlyCollection<JobConflictFeature> Conflicts(JobTopic jobTopic, TBConnection connection, string filter)
        {
            var result = new List<JobConflictFeature>();
            foreach (var row in Read(jobTopic, connection, filter))
                result.Add(new JobConflictFeature(row.Fid, row.FeatureClass, jobTopic.Job, row.Operation, row.Version, row.OldVersion, jobTopic));
            return result.AsReadOnly();
        }

        /// <summary>
        /// Self-join on FID: jv holds this job's rows and jvo holds other jobs' rows for the same
        /// feature, with operation -1 excluded on both sides. DISTINCT returns each other job once
        /// per topic.
        /// </summary>
        private const string SelectConcurrent =
            "SELECT DISTINCT jvo.job_id FROM tb_job_version jv, tb_job_version jvo, tb_ufid u " +
            "WHERE jv.job_id = :jobId AND jv.job_operation_id <> -1 AND jvo.fid = jv.fid AND jvo.job_id <> :jobId " +
            "AND jvo.job_operation_id <> -1 AND jv.fid = u.fid " +
            "AND u.f_class_id IN (SELECT f_class_id FROM tb_job_fclass WHERE job_topic_id = :topicId)";

        /// <summary>
        /// The concurrent jobs of each topic of a job: the names of the other jobs, not yet in a final state,
        /// that changed a feature this job changed in the topic's feature classes. With allTopics false the
        /// topics already in a final state are left out, as a change per topic leaves them.
        /// </summary>
        public static Autodesk.Map.IM.Collections.Generic.MultiHashMap<JobTopic, string, List<string>> CheckWarnings([NotNull] TBConnection connection, [NotNull] Job job, bool allTopics)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            if (job == null) throw new ArgumentNullException("job");
            var result = new Autodesk.Map.IM.Collections.Generic.MultiHashMap<JobTopic, string, List<string>>(
                Autodesk.Map.IM.Collections.Generic.ContainerManipulators.ListManipulator<string>.Instance);
            // Built once before the loop, so only one jobs lookup is made. IDs of jobs in a final
            // state are not in it, and the query results for them are dropped.
            var openJobs = new Dictionary<long, string>();
            foreach (Job openJob in connection.Jobs.GetJobsNotInFinalState())
                openJobs[openJob.ID] = openJob.Name;
            foreach (JobTopic topic in job.JobTopics)
            {
                // With allTopics true, every topic is queried, whatever its state.
                if (!allTopics && topic.InFinalState)
                    continue;
                // One command and one reader per topic, each disposed before the next topic.
                using (var command = new Command(SelectConcurrent, connection.Jobs.JobConnection))
                {
                    command.Parameters.Add(new DataParameter("jobId", DbDataType.Int64, job.ID, ParameterDirection.Input));
                    command.Parameters.Add(new DataParameter("topicId", DbDataType.Int64, topic.ID, ParameterDirection.Input));
                    using (DataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string name;
                            // Example: jobs 12 and 15 changed a feature in this topic and job 15
                            // is in a final state, so only job 12's name is put under the topic.
                            if (openJobs.TryGetValue(reader.GetInt64(0), out name))
                                result.PutValue(topic, name);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Holds one row's values between reading and building the result objects, so the changed
        /// and conflict paths share Read.
        /// </summary>
        private struct VersionRow
        {
            public long Fid;
            public FeatureClass FeatureClass;
            public long Operation;
            public long Version;
            public long OldVersion;
        }

        /// <summary>
        /// The null checks for topic and connection for every public query path are made here. The
        /// reader is fully consumed and closed before any result object is built.
        /// </summary>
        private static List<VersionRow> Read(JobTopic jobTopic, TBConnection connection, string filter)
        {
            if (jobTopic == null) throw new ArgumentNullException("jobTopic");
            if (connection == null) throw new ArgumentNullException("connection");
            var rows = new List<VersionRow>();
            // The filter is appended to the raw SQL after the base query, so it may refer to the
            // aliases jv and u.
            using (var command = new Command(SelectChanged + (filter ?? string.Empty), connection.Jobs.JobConnection))
            {
                command.Parameters.Add(new DataParameter("jobId", DbDataType.Int64, jobTopic.JobID, ParameterDirection.Input));
                command.Parameters.Add(new DataParameter("topicId", DbDataType.Int64, jobTopic.ID, ParameterDirection.Input));
                using (DataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Maps the class ID column through the connection. When the class is not
                        // found the row is skipped, so the result can have fewer entries than the
                        // query returned.
                        FeatureClass featureClass = connection.FeatureClasses[reader.GetInt64(1)];
                        if (featureClass == null)
                            continue;
                        // A NULL old version becomes -1, the same value that SharedBaseCondition
                        // excludes in SQL.
                        rows.Add(new VersionRow
                        {
                            Fid = reader.GetInt64(0),
                            FeatureClass = featureClass,
                            Operation = reader.GetInt64(2),
                            Version = reader.GetInt64(3),
                            OldVersion = reader.IsDBNull(4) ? -1 : reader.GetInt64(4)
                        });
                    }
                }
            }
            return rows;
        }
    }
}
