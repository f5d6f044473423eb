/*
 * Describes a conflict on one feature in a job and offers ways to inspect and settle it. The
 * stored versions key rows of tb_job_version. The old version looks up the job and operation of
 * the earlier change, and the current version finds later rows whose job_old_version points at it;
 * both are loaded on first use and cached. Methods that read or write feature data switch the
 * connection's active job to the relevant job and restore it in a finally block. Rollback hands
 * the conflict to the job topic covering its feature class.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.Jobs3
{
	public class JobConflictFeature : JobChangedFeature
	{
        // Job made this conflict happened on.
        private long _jobVersion;

        // Last change on same feature. Contained JobInfo can be of any job.
        private long _jobOldVersion;

        // Last change on this feature made by another job - if any.
        private FeatureJobInfo _oldFeatureJobInfo;

        // Already solved conflicts.
        private List<FeatureJobInfo> _childFeatureJobInfo;

        private Feature _oldFeature;

        // The job topic related to this conflict
        private JobTopic _jobTopic;

        internal JobConflictFeature(Feature feature, Job job, long jobOperation, long jobVersion, long jobOldVersion, JobTopic jobTopic)
			: base(feature, job, jobOperation)
		{
            _jobVersion     = jobVersion;
            _jobOldVersion  = jobOldVersion;
            _jobTopic = jobTopic;
		}

        internal JobConflictFeature(long fid, FeatureClass fc, Job job, long jobOperation, long jobVersion, long jobOldVersion, JobTopic jobTopic)
            : base(fid, fc, job, jobOperation)
        {
            _jobVersion = jobVersion;
            _jobOldVersion = jobOldVersion;
            _jobTopic = jobTopic;
        }

        public long JobVersion
        {
            get {return _jobVersion;}
        }

        public long JobOldVersion
        {
            get { return _jobOldVersion; }
        }

        /// <summary>
        /// Queried on first access and then cached, so rows added to tb_job_version afterwards are
        /// not seen by this instance.
        /// </summary>
        public ICollection<FeatureJobInfo> ChildFeatureJobInfo
        {
            get
            {
                if (_childFeatureJobInfo == null)
                {
                    _childFeatureJobInfo = GetChildFeatureInfo();
                }
                return _childFeatureJobInfo;
            }
        }

	    public JobTopic JobTopic
	    {
            get { return _jobTopic; }
	    }

        /// <summary>
        /// Both old-change accessors read the lazily loaded old info, so the first call may query
        /// tb_job_version and can throw ArgumentException when the row or its job is missing.
        /// </summary>
        public Job GetOldFeatureJob()
        {
            return OldFeatureJobInfo.Job;
        }

        public JobOperation GetOldOperation()
        {
            return OldFeatureJobInfo.Operation;
        }

        /// <summary>
        /// Reads the feature as seen inside this conflict's job. The selected job ID is saved, the
        /// conflict's job is made active, and the feature is fetched into myFeature. The saved ID
        /// is restored even if the fetch throws. Returns false without touching the feature when
        /// the switch fails.
        /// </summary>
        public bool ReloadFeature()
        {
            TBConnection connection = FeatureClass.Connection;
            long jobId = connection.Jobs.Selected.ID;

            if (!JobSupport.SetJobID(connection, Job.ID))
            {
                return false;
            }

            try
            {
                myFeature = FeatureClass.GetFeature(FID, true, false);
            }
            finally
            {
                JobSupport.SetJobID(connection, jobId);
            }
            return true;
        }

        /// <summary>
        /// Fetches the feature as seen by the job that made the previous change and caches it. A
        /// null result is not cached, so missing old info or a failed job switch is tried again on
        /// the next call.
        /// </summary>
        public Feature GetOldFeature()
        {
            if (_oldFeature == null)
            {
                FeatureJobInfo info = OldFeatureJobInfo;
                if (info == null)
                {
                    return null;
                }

                TBConnection connection = FeatureClass.Connection;
                long jobId = JobSupport.GetJobID(connection);

                if (!JobSupport.SetJobID(connection, info.Job.ID))
                {
                    return null;
                }

                try
                {
                    _oldFeature = FeatureClass.GetFeature(FID);
                }
                finally
                {
                    JobSupport.SetJobID(connection, jobId);
                }
            }
            return _oldFeature;
        }

        /// <summary>
        /// Resolve the conflict by updating the Feature in the used job.
        /// If the Job version has changed in the mean time, go on with new Job Version.
        /// Check your data before and after to check for the correct implications of the changed Feature.
        /// Calling the Update("JOB_VERSION") will remove this conflict in TB_JOB_VERSION.
        /// </summary>
        public bool ResolveConflicts()
        {
            // Uses the same save, switch and restore pattern as ReloadFeature, but writes the held
            // Feature back under the conflict's job. Returns false if the job cannot be selected;
            // otherwise returns UpdateFeature's result.
            TBConnection connection = Feature.FeatureClass.Connection;
            long jobId = connection.Jobs.Selected.ID;

            if (!JobSupport.SetJobID(connection, Job.ID))
            {
                return false;
            }

            try
            {
                // UpdateFeature takes the feature by ref, so a local is passed and any replacement
                // it assigns is not stored back into this object.
                Feature conflictFeature = Feature;
                return Feature.FeatureClass.UpdateFeature(ref conflictFeature, true, true);
            }
            finally
            {
                JobSupport.SetJobID(connection, jobId);
            }
        }

        /// <summary>
        /// Roll back the changes of the used job, so other jobs with changed concerning data
        /// can be updated.
        /// </summary>
        public bool Rollback()
        {
            return Rollback(false);
        }

        /// <summary>
        /// Returns false when no topic of the job lists this feature class; otherwise the topic
        /// performs the rollback, with useTbConnection passed through unchanged.
        /// </summary>
        internal bool Rollback(bool useTbConnection)
        {
            JobTopic jobTopic = GetJobTopic();
            if (jobTopic == null)
            {
                return false;
            }

            return jobTopic.RollbackFeature(this, useTbConnection);
        }

        #region private methods

        private FeatureJobInfo OldFeatureJobInfo       
        {
            get
            {
                if (_oldFeatureJobInfo == null)
                {
                    _oldFeatureJobInfo = GetOldFeatureJobInfo();
                }
                return _oldFeatureJobInfo;
            }
        }

        private FeatureJobInfo GetOldFeatureJobInfo()
        {
            TBConnection connection = FeatureClass.Connection;
            // -1 marks a conflict with no earlier change, so no query is made.
            if (JobOldVersion == -1L)
            {
                return null;
            }
         
            bool found              = false;
            long jobId              = 0;
            long operationId        = 0;
            using (Command databaseCommand = new Command("select job_id, job_operation_id from tb_job_version where job_version = :jobOldVersion", (Connection)connection))
            {
                databaseCommand.Parameters.Add(new DataParameter("jobOldVersion", DbDataType.Int64, JobOldVersion, System.Data.ParameterDirection.Input));
                using (DataReader r = databaseCommand.ExecuteReader())
                {
                    // Only the first row returned is used.
                    if (r.Read())
                    {
                        jobId               = r.GetInt64(0);
                        operationId         = r.GetInt64(1);
                        found               = true;
                    }
                }
            }

            // A stored old version with no row, or a row naming a job the connection does not
            // know, raises ArgumentException rather than returning null.
            if (!found)
            {
                throw new ArgumentException("No entry found in TB_JOB_VERSION for JOB_VERSION = " + JobOldVersion.ToString() + ". Check your data!");
            }

            Job job = connection.Jobs[jobId];
            if (job == null)
            {
                throw new ArgumentException("No job found for ID = " + jobId.ToString() + ". Check your data!");
            }

            // The operation id is narrowed to int before the enum cast and, unlike in the base
            // constructor, is not checked against defined members.
            JobOperation jo = (JobOperation)(int)operationId;

            return new FeatureJobInfo(job, JobOldVersion, jo);
        }

        private List<FeatureJobInfo> GetChildFeatureInfo()
        {
            TBConnection connection = FeatureClass.Connection;
            List<FeatureJobInfo> childFeatureJobInfo = new List<FeatureJobInfo>();

            // Finds every change recorded as following this one. For JobVersion 42 it returns all
            // rows with job_old_version 42, each giving its job, operation and own version. An
            // empty list means none.
            using (Command databaseCommand = new Command("select job_id, job_operation_id, job_version from tb_job_version where job_old_version = :jobVersion", (Connection) connection))
            {
                databaseCommand.Parameters.Add(new DataParameter("jobVersion", DbDataType.Int64, JobVersion, System.Data.ParameterDirection.Input));
                using (DataReader r = databaseCommand.ExecuteReader())
                {
                    while (r.Read())
                    {
                        long jobId             = r.GetInt64(0);
                        long operationId       = r.GetInt64(1);
                        long jobVersion        = r.GetInt64(2);

                        // The job is taken from the connection's collection by ID without the null
                        // check applied to the old change.
                        childFeatureJobInfo.Add(new FeatureJobInfo(connection.Jobs[jobId], jobVersion, (JobOperation)(int)operationId));
                    }
                }
            }
            return childFeatureJobInfo;
        }

        /// <summary>
        /// Get the Job Topic on which the conflict occured.
        /// </summary>
        private JobTopic GetJobTopic()
        {
            // Returns the first topic, in the job's topic order, whose feature classes include
            // this conflict's class, compared with ==; null if none does.
            foreach (JobTopic jt in Job.JobTopics)
            {
                foreach (Data.FeatureClass fc in jt.FeatureClasses)
                {
                    if (FeatureClass == fc)
                    {
                        return jt;
                    }
                }
            }
            return null;
        }
        #endregion
        #region Overrides

        /// <summary>
        /// Returns true if the object (JobConflictFeature) contains the same job and jobVersion attribute as the compared object.
        /// </summary>
        /// <param name="obj"></param>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Requires an exact type match, so a derived instance never equals a plain
            // JobConflictFeature.
            if (this.GetType() != obj.GetType())
            {
                return false;
            }


            if (!Job.ID.Equals(((JobConflictFeature)obj).Job.ID))
            {
                return false;
            }

            if (!JobVersion.Equals(((JobConflictFeature)obj).JobVersion))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hashing only the version keeps equal objects, which share job ID and version, on the
        /// same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return _jobVersion.GetHashCode();
        }
        #endregion

        #region Internal classes

        /// <summary>
        /// Set once by the constructor; the version is stored but has no public accessor.
        /// </summary>
        public class FeatureJobInfo
        {
            private readonly Job                    _job;
            // The job version.
            private long                            _jobVersion;
            private readonly JobOperation           _jobOperation;

            internal FeatureJobInfo(Job job, long jobVersion, JobOperation jobOperation)
            {
                _job            = job;
                _jobVersion     = jobVersion;
                _jobOperation   = jobOperation;
            }

            public Job Job
            {
                get {return _job;}
            }

            public JobOperation Operation
            {
                get {return _jobOperation;}
            }
        }
        #endregion
	}
}
