namespace Autodesk.Map.IM.Data.Jobs3.JobLocking
{
    using System;

    using JetBrains.Annotations;

    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Data.Provider;
    using Properties;

    /// <summary>
    /// For internal purposes
    /// A better name will be PermanentPessimisticLock
    /// </summary>
    internal class PessimisticLock : AbstractPessimisticLock
    {
        /// <summary>
        /// While set, LockJob keeps the current lock and ignores requests for other jobs.
        /// </summary>
        private bool permanentLock;

        private ILock temporaryPessimisticLocking;

        public PessimisticLock([NotNull] IDatabaseSession databaseSess, [NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (databaseSess == null)
            {
                throw new ArgumentNullException("databaseSess");
            }
            this.databaseSession = databaseSess;
            this.jobLockingTable = new JobLockingDb(connection, databaseSess);
            this.tbConnection = connection;
        }
        
        public override void LockJob([NotNull] Job job)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }
            if (permanentLock)
            {
                return;
            }

            // Relocking the job already held by this session does nothing.
            Job currentlyLockedJob = GetCurrentlyLockedJob();
            if (NewJobEqualCurrentlyLockedJob(job, currentlyLockedJob))
            {
                return;
            }
            // Releasing the old lock and inserting the new one happen in one transaction, so a
            // failure rolls back to the previous lock.
            using (Transaction transaction = this.tbConnection.BeginTransaction())
            {
                try
                {
                    ReleaseLock(currentlyLockedJob);
                    if (IsGlobalJob(job) == false)
                    {
                        this.jobLockingTable.InsertRow(job);
                    }
                    transaction.Commit();
                }
                catch (System.Exception e)
                {
                    transaction.Rollback();
                    throw new JobLockingException(string.Format(Resources.ErrorOnLockingJob, job.Name), e);
                }
            }
        }

        /// <summary>
        /// Switch the database session to pessimistic locking. This implementation could be used
        /// for temporary switch of the locking mechanism.
        /// </summary>
        /// <remarks>
        /// For preventing lock problems (temporary) a pessimistic locking is switched to a temporary lock for background
        /// calculations. If a wish to switch a job is requested while a background calculation is running, the temporary 
        /// pessimistic locking gets switched.
        /// </remarks>
        public override void RequestSwitchWithTemporaryLocking()
        {
            // The temporary strategy is created once and reused on later switches.
            if (temporaryPessimisticLocking == null)
            {
                temporaryPessimisticLocking = new TemporaryPessimisticLock(this.databaseSession, this.tbConnection, this);
            }
            this.tbConnection.SetLockingStrategy(temporaryPessimisticLocking);
            // The switch is checked afterwards because the connection may not have taken over the
            // strategy.
            if (this.tbConnection.JobLockingStrategy is TemporaryPessimisticLock == false)
            {
                throw new JobLockingSwitchException(string.Format(Resources.ErrorOnSwitchingJobLocking, typeof(TemporaryPessimisticLock)));
            }
        }

        public override void SetPermanentLock()
        {
            permanentLock = true;
        }

        public override void RemovePermanentLock()
        {
            permanentLock = false;
        }
    }
}
