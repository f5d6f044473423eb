/*
 * Base for the pessimistic job-locking strategies, which record the job a database session holds
 * as a row in the job-locking table. Subclasses must assign the three protected fields in their
 * constructors, because every helper here reads them. CanJobBeSelected looks for another session's
 * row on the job, deletes it when that session no longer exists, and otherwise reports the holding
 * OS user. Global jobs skip the table in both selection and release.
 */
namespace Autodesk.Map.IM.Data.Jobs3.JobLocking
{
    using System;
    using System.Globalization;

    using JetBrains.Annotations;
    using log4net;

    using Properties;

    internal abstract class AbstractPessimisticLock : ILock
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(JobLock));

        [NotNull]
        protected JobLockingDb jobLockingTable;

        [NotNull]
        protected DAL.IDatabaseSession databaseSession;

        [NotNull]
        protected TBConnection tbConnection;

        public abstract void LockJob([NotNull] Job job);

        public abstract void RequestSwitchWithTemporaryLocking();

        public abstract void SetPermanentLock();

        public abstract void RemovePermanentLock();

        /// <summary>
        /// If the jobs isn't locked by someone else an orpahend locking data set could be removed...
        /// </summary>
        /// <remarks>
        /// If the session is an orphaned internal session no locks are needed. It should be enough
        /// to release all orphaned locks sessions
        /// </remarks>
        public bool CanJobBeSelected([NotNull] Job job, out string message)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }
            message = string.Empty;
            // Global jobs never get lock rows, so they are selectable without a table lookup.
            if (IsGlobalJob(job))
            {
                return true;
            }
            bool stateLockDataSet;
            LockDatabaseSession lockDatabaseSession;
            // A failing lookup becomes a refusal carrying the exception text instead of being
            // thrown.
            try
            {
                stateLockDataSet = this.jobLockingTable.ExistRowForOtherSession(job, out lockDatabaseSession);
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
            if (stateLockDataSet)
            {
                // A row whose owning session no longer exists is orphaned. It is deleted through a
                // JobLockingDb bound to that other session, because RemoveRow only matches rows
                // with the bound session's id and serial number.
                bool isSessionOrphaned = !lockDatabaseSession.Exist(this.tbConnection.TBSysConnection);
                if (isSessionOrphaned)
                {
                    var jobLockingDB = new JobLockingDb(this.tbConnection, lockDatabaseSession);
                    jobLockingDB.RemoveRow(job);
                    logger.InfoFormat(CultureInfo.InvariantCulture, "Remove orphaned lock for Job: '{0}'", job.Name);
                    stateLockDataSet = false;
                }
                else
                {
                    message = string.Format(CultureInfo.CurrentCulture, Resources.JobIsLockedByUser, job.Name, lockDatabaseSession.OsUser);
                }
            }
            // Example: a row held by a live session gives false plus the user message, while a
            // dead session's row is removed and gives true.
            return !stateLockDataSet;
        }

        /// <summary>
        /// For internal purposes
        /// </summary>
        public void ReleaseLastLockedJob()
        {
            ReleaseLock(this.GetCurrentlyLockedJob());
        }

        protected static bool IsGlobalJob(Job job)
        {
            // A job counts as global when it is marked Locked, or when it has a use state whose
            // UseJobId is false.
            var isOldJob = job.UseState != null && job.UseState.UseJobId == false;
            // The global job is new version or old version
            return job.Locked || isOldJob;
        }

        /// <summary>
        /// For internal purposes
        /// </summary>
        protected void ReleaseLock([CanBeNull] Job jobToRelease)
        {
            // Null and global jobs are skipped, because no row is written for them.
            if (jobToRelease != null && IsGlobalJob(jobToRelease) == false)
            {
                this.jobLockingTable.RemoveRow(jobToRelease);
            }
        }

        protected static bool NewJobEqualCurrentlyLockedJob([CanBeNull] Job newJob, [CanBeNull] Job currentlyLockedJob)
        {
            return (newJob != null) && (currentlyLockedJob != null) && (currentlyLockedJob.Equals(newJob));
        }

        [CanBeNull]
        protected Job GetCurrentlyLockedJob()
        {
            // When the session has no row, the looked-up id is 0, and the result is whatever the
            // Jobs indexer returns for that id.
            return this.tbConnection.Jobs[this.jobLockingTable.GetJobIdForCurrentSession()];
        }
    }
}
