using System;
using System.Globalization;

using JetBrains.Annotations;

using log4net;

using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.Data.Jobs3
{
    /// <summary>
    /// Helper class to switch the job temporary (and set it back when exiting using-block).
    /// This class should be used within a using-block. Use one of the static methods to open a using block.
    /// </summary>
    public sealed class JobLock:IDisposable
    {
        #region private inner fields

        private readonly TBConnection connection;
        private readonly Job oldSelectedJob;
        /// <summary>
        /// Stays null when the requested job was already selected, so disposing skips the switch
        /// back.
        /// </summary>
        private readonly bool lockAllJobOperations;
        private readonly string lockReason;

        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region constructor

        /// <summary>
        /// This constructor opens a using block.
        /// </summary>
        /// <param name="connection">connection</param>
        /// <param name="oldSelectedJob">backup of selected job, maybe null</param>
        /// <param name="lockAllJobOperations">
        /// if false job locking interferes only job switching.
        /// if true job locking interferes also other job operation like deleting and updating a job.</param>
        /// <param name="lockReason">The reason why the job is locked, this reason is included in the error message if it is used.</param>
        private JobLock(TBConnection connection, Job oldSelectedJob, bool lockAllJobOperations, string lockReason)
        {
            // The fields must be set before the handlers are registered, because the handlers read
            // the connection and the lock reason.
            this.connection = connection;
            this.oldSelectedJob = oldSelectedJob;
            this.lockReason = lockReason;
            this.lockAllJobOperations = lockAllJobOperations;
            // The handlers are registered only after the temporary job has been selected, so the
            // switch itself is not blocked by this lock.
            AddCancelEventHandler();
        }

        /// <summary>
        /// Logs a hint when an instance was not disposed explicitly.
        /// </summary>
        ~JobLock()
        {
            // Reaching the finalizer means Dispose never ran, so the handlers stay registered and
            // the previous job is not restored.
            logger.Debug("All instances of this class should be disposed explicitely.");
        }

        #endregion

        #region implementation of IDisposable

        /// <summary>
        /// Releases the lock and sets the previously selected job back.
        /// </summary>
        public void Dispose()
        {
            // Removing the handlers also restores the previously selected job, so Dispose must run
            // exactly once per lock.
            RemoveCancelEventHandler();
            // After a normal dispose the finalizer has nothing left to report.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region public interface to open a using block with locked job 

        /// <summary>
        /// Shortcut for LockCurrentJob(connection, false).
        /// </summary>
        /// <param name="connection">
        /// <para>TBConnection to be locked.</para>
        /// </param>
        /// <returns>locked instance of JobLock</returns>
        /// <exception cref="ArgumentNullException">
        /// Is thrown when connection is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// Is thrown when connection is disposed.
        /// </exception>
        /// <seealso cref="LockSelectedJob(TBConnection, bool)" />
        public static IDisposable LockSelectedJob(TBConnection connection)
        {
            // The string cast picks the overload taking a lock reason, not the one taking a bool.
            return LockSelectedJob(connection, (string)null);
        }

        /// <summary>
        /// Shortcut for LockCurrentJob(connection, false).
        /// </summary>
        /// <param name="connection">
        /// <para>TBConnection to be locked.</para>
        /// </param>
        /// <param name="lockReason">reason why the job is locked</param>
        /// <returns>locked instance of JobLock</returns>
        /// <exception cref="ArgumentNullException">
        /// Is thrown when connection is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// Is thrown when connection is disposed.
        /// </exception>
        /// <seealso cref="LockSelectedJob(TBConnection, bool)" />
        public static IDisposable LockSelectedJob(TBConnection connection, string lockReason)
        {
            return LockSelectedJob(connection, false, lockReason);
        }

        /// <summary>
        /// Opens a using and locks all job operation like switching, deleting etc. except some operation which are triggered in AutoCAD or Autodesk products e.g. starting a job review.
        /// This behavior is controlled by the lockAllJobOperations parameter.
        /// </summary>
        /// <param name="connection">
        /// <para>TBConnection to be locked.</para>
        /// </param>
        /// <param name="lockAllJobOperations">
        /// <para>If lockAllJobOperations is true all job operations are locked
        /// (except the one which are triggered by AutoCAD or Autodesk product).
        /// This parameter is introduced to have the same behaviour with TB2 and TB3.</para>
        /// <para>Before change set this parameter to true please read the
        /// keen description.</para>
        /// </param>
        /// <returns>locked instance of JobLock.</returns>
        /// <exception cref="ArgumentNullException">
        /// Is thrown when connection is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// Is thrown when connection is disposed.
        /// </exception>
        public static IDisposable LockSelectedJob(TBConnection connection, bool lockAllJobOperations)
        {
            // The cast to string selects the reason overload, so the call resolves unambiguously.
            return LockSelectedJob(connection, lockAllJobOperations, (string)null);
        }

        /// <summary>
        /// Opens a using and locks all job operation like switching, deleting etc. except some operation which are triggered in AutoCAD or Autodesk products e.g. starting a job review.
        /// This behavior is controlled by the lockAllJobOperations parameter.
        /// </summary>
        /// <param name="connection">
        /// <para>TBConnection to be locked.</para>
        /// </param>
        /// <param name="lockAllJobOperations">
        /// <para>If lockAllJobOperations is true all job operations are locked
        /// (except the one which are triggered by AutoCAD or Autodesk product).
        /// This parameter is introduced to have the same behaviour with TB2 and TB3.</para>
        /// <para>Before change set this parameter to true please read the
        /// keen description.</para>
        /// </param>
        /// <param name="lockReason">reason why the job is locked</param>
        /// <returns>locked instance of JobLock.</returns>
        /// <exception cref="ArgumentNullException">
        /// Is thrown when connection is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// Is thrown when connection is disposed.
        /// </exception>
        public static IDisposable LockSelectedJob(TBConnection connection, bool lockAllJobOperations, string lockReason)
        {
            // Checked here because the connection is dereferenced to read its selected job before
            // any further validation.
            if (connection == null)
            {
                throw new System.ArgumentNullException("connection");
            }

            // The error message is dropped, so callers of LockSelectedJob can only detect failure
            // through a null return.
            string errorMessage;
            // Locking the job that is already selected goes through the same path, and
            // SetTemporaryJob performs no switch in that case.
            return SetAndLockTemporaryJob(connection, connection.Jobs.Selected, lockAllJobOperations, lockReason, out errorMessage);
        }

        /// <summary>
        /// Shortcut for SetAndLockTemporaryJob(connection,job,false).
        /// </summary>
        /// <param name="connection">
        /// <para>TBConnection to be locked.</para>
        /// </param>
        /// <param name="job">
        /// <para>Job</para>
        /// </param>
        /// <param name="errorMessage">Error message, maybe null.</param>
        /// <returns>locked instance of JobLock.</returns>
        /// <exception cref="ArgumentNullException">
        /// Is thrown when connection or job is null.
        /// </exception>
        public static IDisposable SetAndLockTemporaryJob(TBConnection connection, Job job, out string errorMessage)
        {
            return SetAndLockTemporaryJob(connection, job, (string)null, out errorMessage);
        }

        /// <summary>
        /// Shortcut for SetAndLockTemporaryJob(connection,job,false).
        /// </summary>
        /// <param name="connection">
        /// <para>TBConnection to be locked.</para>
        /// </param>
        /// <param name="job">
        /// <para>Job</para>
        /// </param>
        /// <param name="lockReason">reason why the job is locked</param>
        /// <param name="errorMessage">Error message, maybe null.</param>
        /// <returns>locked instance of JobLock.</returns>
        /// <exception cref="ArgumentNullException">
        /// Is thrown when connection or job is null.
        /// </exception>
        public static IDisposable SetAndLockTemporaryJob(TBConnection connection, Job job, string lockReason, out string errorMessage)
        {
            return SetAndLockTemporaryJob(connection, job, false, lockReason, out errorMessage);
        }

        /// <summary>
        /// Shortcut for SetAndLockTemporaryJob(connection, job, lockAllJobOperations, null).
        /// </summary>
        /// <param name="connection">
        /// <para>TBConnection to be locked.</para>
        /// </param>
        /// <param name="job">
        /// <para>Job</para>
        /// </param>
        /// <param name="lockAllJobOperations">
        /// <para>If lockAllJobOperations is true all job operations are locked
        /// (except the one which are triggered by AutoCAD or Autodesk product).
        /// This parameter is introduced to have the same behaviour with TB2 and TB3.
        /// Before change this parameter to true please read the keen description.</para>
        /// </param>
        /// <param name="errorMessage">Error message, maybe null.</param>
        /// <returns>locked instance of JobLock.</returns>
        /// <exception cref="ArgumentNullException">
        /// Is thrown when connection or job is null.
        /// </exception>
        public static IDisposable SetAndLockTemporaryJob(TBConnection connection, Job job, bool lockAllJobOperations, out string errorMessage)
        {
            return SetAndLockTemporaryJob(connection, job, lockAllJobOperations, (string)null, out errorMessage);
        }

        /// <summary>
        /// Opens a using and locks the connection's selected job temporary.
        /// With locking temporary job instead permanent job we ensure that we only become notofications, which are relevant
        /// for current operaion. That means JobStateChanged events are obviously because the state of the original job remains
        /// unchanged. JobTopicStateChanged events and DataLayerTrackingStateChanged events are raised anyway, because the temporary
        /// doesn't have it's own catch. This means OSnapper for instance are invalidate but will recognize this events since the
        /// temporary job is lockedtoo.
        /// </summary>
        /// <param name="connection">
        /// <para>TBConnection to be locked.</para>
        /// </param>
        /// <param name="job">
        /// <para>Job to become the new temporary job.</para>
        /// </param>
        /// <param name="lockAllJobOperations">
        /// <para>If lockAllJobOperations is true all job operations are locked
        /// (except the one which are triggered by AutoCAD or Autodesk product).
        /// This parameter is introduced to have the same behaviour with TB2 and TB3.
        /// Before change this parameter to true please read the keen description.</para>
        /// </param>
        /// <param name="lockReason">reason why the job is locked</param>
        /// <param name="errorMessage">Error message, maybe null.</param>
        /// <returns>locked instance of JobLock.</returns>
        /// <exception cref="ArgumentNullException">
        /// Is thrown when connection or job is null.
        /// </exception>
        public static IDisposable SetAndLockTemporaryJob(TBConnection connection, Job job, bool lockAllJobOperations, string lockReason, out string errorMessage)
        {
            // Both arguments are checked before the locking strategy is touched, so invalid input
            // leaves the locking state unchanged.
            if (connection == null)
                throw new System.ArgumentNullException("connection");

            if (job == null)
                throw new System.ArgumentNullException("job");

            // When we start to change the job, we save the current locking. That means, that we will not receive notifications
            // about switching to other jobs. Only when we exit the using block, we release the job lock, so that we will receive
            // notifications about loosing the job we are still personified to.
            connection.JobLockingStrategy.RequestSwitchWithTemporaryLocking();

            // Null after a successful call means no switch was needed, and disposing then only
            // releases the locking.
            Job oldSelectedJob;
            if (!SetTemporaryJob(connection, job, out oldSelectedJob, out errorMessage))
            {
                // Invalidate backup of current job locking to signal that we don't need the current job locking states.
                connection.JobLockingStrategy.RequestSwitchWithTemporaryLocking();
                // A null return is the only failure signal, and errorMessage carries the reason,
                // so callers must check for null before using the result.
                return null;
            }

            // The constructor registers the cancel handlers, so further job operations are blocked
            // only from this point on.
            return new JobLock(connection, oldSelectedJob, lockAllJobOperations, lockReason);
        }


        #endregion


        #region private implementation

        private void AddCancelEventHandler()
        {
            // Job selection is always guarded, whatever the value of lockAllJobOperations.
            connection.RegisterPriorityEventHandlerForJobSelecting(Connection_JobSelecting);
            // Adding, deleting, state changes and topic state changes are vetoed only when the
            // caller asked for a full lock.
            if (lockAllJobOperations)
            {
                connection.RegisterPriorityEventHandlerForJobAdding(Connection_JobAdding);
                connection.RegisterPriorityEventHandlerForJobDeleting(Connection_JobDeleting);
                connection.RegisterPriorityEventHandlerForJobStateChanging(Connection_JobStateChanging);

                connection.Jobs.RegisterPriorityEventHandlerForJobTopicStateChanging(Jobs_JobTopicStateChanging);
            }
        }

        private void RemoveCancelEventHandler()
        {
            // The same flag drives registration and removal, so the set of removed handlers
            // matches the set that was added.
            connection.JobSelecting -= Connection_JobSelecting;
            if (lockAllJobOperations)
            {
                connection.JobAdding -= Connection_JobAdding;
                connection.JobDeleting -= Connection_JobDeleting;
                connection.JobStateChanging -= Connection_JobStateChanging;

                connection.Jobs.JobTopicStateChanging -= Jobs_JobTopicStateChanging;
            }

            // Runs after the handlers are gone, otherwise the switch back would be vetoed by this
            // lock's own selection handler.
            ResetTemporaryJob(connection, oldSelectedJob);
        }


        [DelegationMethod]
        private void Connection_JobSelecting(object sender, JobCancelEventArgs e)
        {
            // Sometimes Application Layers must be notified about a changing job forced by a temporary set.
            // So we can't return here.
            if (connection.Jobs.Selected.ID != e.Job.ID)
                ThrowLockedException();
        }

        [DelegationMethod]
        private void Connection_JobAdding(object sender, JobCancelEventArgs e)
        {
            ThrowLockedException();
        }

        [DelegationMethod]
        private void Connection_JobDeleting(object sender, JobCancelEventArgs e)
        {
            ThrowLockedException();
        }

        [DelegationMethod]
        private void Connection_JobStateChanging(object sender, JobStateCancelEventArgs e)
        {
            ThrowLockedException();
        }

        [DelegationMethod]
        private void Jobs_JobTopicStateChanging(object sender, JobTopicStateCancelEventArgs e)
        {
            ThrowLockedException();
        }


        private void ThrowLockedException()
        {
            // An empty reason falls back to the exception's default message instead of passing an
            // empty text.
            if (string.IsNullOrEmpty(this.lockReason))
                throw new JobLockOperationCanceledException();
            else
                throw new JobLockOperationCanceledException(this.lockReason);
        }

        #region static implementation

        /// <summary>
        /// Returns true with oldSelectedJob null when the job is already selected, true with the
        /// previous job after a real switch, and false otherwise.
        /// </summary>
        private static bool SetTemporaryJob([NotNull] TBConnection connection, [NotNull] Job newJob, out Job oldSelectedJob, out string errorMessage)
        {
            if (connection.Jobs.Selected.ID == newJob.ID)
            {
                oldSelectedJob = null;
                errorMessage = null;
                return true;
            }

            // Captured before the switch, because after SetSelectedJob the Selected property
            // returns the new job.
            oldSelectedJob = connection.Jobs.Selected;

            try
            {
                if (connection.Jobs.SetSelectedJob(newJob, out errorMessage))
                {
                    // On success the message from SetSelectedJob is cleared, so callers see null
                    // on every successful path.
                    errorMessage = null;
                    return true;
                }
            }
            catch (Autodesk.Map.IM.Exception.OperationCanceledException ex)
            {
                // On every failure oldSelectedJob is null again, so nothing is restored later for
                // a switch that never happened.
                oldSelectedJob = null;
                errorMessage = ex.Message;
                return false;
            }
            catch (NoSuchJobFoundException)
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.CantTemporarySwitchJobBecauseNotInDB, newJob.Name, newJob.ID);
                oldSelectedJob = null;
                return false;
            }

            // Reached when SetSelectedJob returns false without throwing; its own message is
            // appended after a line break.
            errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.CantTemporarySwitchJobBecauseOtherPlugInPreventsIt, newJob.Name, newJob.ID, Environment.NewLine, errorMessage);
            oldSelectedJob = null;
            return false;
        }

        /// <summary>
        /// Failures while switching back are logged instead of thrown, because this runs from
        /// Dispose.
        /// </summary>
        private static void ResetTemporaryJob(TBConnection connection, Job oldSelectedJob)
        {
            // When we leave the using block, we release the job lock, so that we will again receive
            // notifications about loosing the job we are still personated to.
            connection.JobLockingStrategy.RequestSwitchWithTemporaryLocking();

            // Even with nothing to restore, the locking request above has already run, so the
            // earlier request is always paired.
            if (oldSelectedJob == null) // no job switch was performed
                return;

            // Skips the switch when the old job is selected again already, which avoids raising
            // selection events for nothing.
            if (connection.Jobs.Selected.ID == oldSelectedJob.ID)
                return;

            try
            {
                string errorMessage;
                // A false return with its message is ignored here, and only exceptions are logged.
                connection.Jobs.SetSelectedJob(oldSelectedJob, out errorMessage);
            }
            catch (Autodesk.Map.IM.Exception.OperationCanceledException ex)
            {
                logger.Warn("Unable to set the job back to old selected job.", ex);
            }
            catch (NoSuchJobFoundException)
            {
                logger.WarnFormat(CultureInfo.InvariantCulture, "The job '{0}' (ID = {1}) can't be found in the database.", oldSelectedJob.Name, oldSelectedJob.ID);
            }
        }
        #endregion

        #endregion
    }
}
