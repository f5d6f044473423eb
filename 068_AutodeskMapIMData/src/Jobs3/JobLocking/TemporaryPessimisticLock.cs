/*
 * Pessimistic strategy used while background work runs, remembering at most one locked job and
 * writing lock rows without a transaction. It keeps the strategy it was switched from, so
 * RequestSwitchWithTemporaryLocking can release its job and hand the connection back. Each switch
 * is verified by checking the connection's current strategy type.
 */
namespace Autodesk.Map.IM.Data.Jobs3.JobLocking
{
    using System;

    using JetBrains.Annotations;
    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Exception;
    using Properties;

    internal class TemporaryPessimisticLock : AbstractPessimisticLock
    {
        /// <summary>
        /// Null before the first lock and after switching back.
        /// </summary>
        private Job lockedJob;

        /// <summary>
        /// Strategy restored on switch back; the check after the switch expects a PessimisticLock.
        /// </summary>
        [NotNull]
        private readonly ILock pessimisticLocking;

        public TemporaryPessimisticLock([NotNull] IDatabaseSession databaseSess, [NotNull] TBConnection connection, [NotNull] ILock pessimisticLock)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (databaseSess == null)
            {
                throw new ArgumentNullException("databaseSess");
            }
            if (pessimisticLock == null)
            {
                throw new ArgumentNullException("pessimisticLock");
            }
            this.databaseSession = databaseSess;
            this.jobLockingTable = new JobLockingDb(connection, databaseSess);
            this.tbConnection = connection;
            this.pessimisticLocking = pessimisticLock;
        }
        
        public override void LockJob([NotNull] Job job)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }
            // No transaction here; a previously locked job is released first, and the job is
            // remembered even if it is global and got no row.
            try
            {
                // References are compared, so the old row is released only when a different Job
                // object is locked.
                if (this.lockedJob != null && this.lockedJob != job)
                {
                    ReleaseLock(this.lockedJob);
                    this.lockedJob = null;
                }
                if (IsGlobalJob(job) == false)
                {
                    this.jobLockingTable.InsertRow(job);
                }
            }
            catch (System.Exception e)
            {
                throw new JobLockingException(string.Format(Resources.ErrorOnLockingJob, job.Name), e);
            }
            // Reached only on success. After a failed insert, lockedJob is null if the old job was
            // released, and unchanged otherwise.
            this.lockedJob = job;
        }

        public override void RequestSwitchWithTemporaryLocking()
        {
            try
            {
                // ReleaseLock ignores a null or global job, so switching back with nothing locked
                // still proceeds.
                ReleaseLock(this.lockedJob);
                this.lockedJob = null;
            }
            catch (System.Exception e)
            {
                throw new JobLockingException(string.Format(Resources.ErrorOnReleaseJobLock, this.lockedJob.Name), e);
            }
            this.tbConnection.SetLockingStrategy(this.pessimisticLocking);
            // The type check detects a connection that did not install the stored strategy.
            if (this.tbConnection.JobLockingStrategy is PessimisticLock == false)
            {
                throw new JobLockingSwitchException(string.Format(Resources.ErrorOnSwitchingJobLocking, typeof(PessimisticLock)));
            }
        }

        /// <summary>
        /// Empty, because the temporary strategy keeps no permanent-lock state.
        /// </summary>
        public override void SetPermanentLock()
        {
        }

        public override void RemovePermanentLock()
        {
        }
    }
}
