using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.DataManagement.Client.Framework.Internal.TaskExtensionMethods
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class TaskExtensionMethods
    {
        #region Rebind the cancellation and the backgroundthread
        // Originally taken from http://blogs.msdn.com/b/pfxteam/archive/2012/10/05/how-do-i-cancel-non-cancelable-async-operations.aspx
        //You can then use this extension method to attach a CancellationToken to any Task<TResult>.
        //e.g. var data = DownloadStringTaskAsync(theUrl).WithCancellation(token));

        public static Task<TResult> WithCancellation<TResult>(this Task<TResult> task, CancellationToken cancellationToken)
        {
            // The continuation is cancelable through the token, so the returned task ends as
            // Canceled as soon as the token fires. The original task keeps running and is not
            // stopped. GetResult rethrows the original exception unwrapped rather than as an
            // AggregateException.
            return task.ContinueWith(t => t.GetAwaiter().GetResult(), cancellationToken, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }

        /// <summary>
        /// Non-generic form. It gives the same early cancellation without stopping the underlying
        /// work.
        /// </summary>
        public static Task WithCancellation(this Task task, CancellationToken cancellationToken)
        {
            return task.ContinueWith(t => t.GetAwaiter().GetResult(), cancellationToken, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }

        #endregion

        #region Task IsFaulted or Cancelled helpers

        /// <summary>
        /// Ignores any fault or cancellation exceptions from a task. Extension method
        /// </summary>
        /// <param name="task">Task in which the exception has to be ignored</param>
        /// <returns>Task</returns>
        public static async Task IgnoreFaultAndCancellation(this Task task)
        {
            // Swallows every exception, including cancellation, so the returned task always
            // completes successfully once the inner task ends.
            try
            {
                await task.ConfigureAwait(false);
            }
            catch
            { }
        }

        /// <summary>
        /// Ignores any cancellation exceptions from a task. Rethrows other kind of exceptions. Extension method
        /// </summary>
        /// <param name="task">Task in which the exception has to be ignored</param>
        /// <returns>Task</returns>
        public static async Task IgnoreCancellation(this Task task)
        {
            //We will not catch the general Exception so that other exception will be thrown at the caller's site
            try
            {
                // TaskCanceledException derives from OperationCanceledException, so canceled tasks
                // are covered too.
                await task.ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            { }
        }

        /// <summary>
        /// Ignores any fault exceptions from a task. Rethrows any OperationCanceledException exception. Extension method
        /// </summary>
        /// <param name="task">Task in which the exception has to be ignored</param>
        /// <returns>Task</returns>
        public static async Task IgnoreFault(this Task task)
        {
            try
            {
                await task.ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // The rethrow keeps the returned task in the canceled state, while every other
                // exception is swallowed.
                throw;
            }
            catch
            { }
        }

        #endregion

        #region Cancellation token to task

        /// <summary>
        /// Returns a task that never completes on its own and moves to Canceled only when the token
        /// is canceled. A token that can never be canceled gives a task that never finishes.
        /// </summary>
        public static Task ToTask(this CancellationToken ct)
        {
            // A Task has 3 *terminal* states: cancellation, faulted, and completed - it can get to only one - ever
            // -1 means wait forever unless it gets the cancellation token which tells us its time to exit
            return Task.Delay(-1, ct);
        }
        #endregion

        /// <summary>
        /// Deliberately empty. It marks a task as intentionally not awaited, and any exception it
        /// raises stays unobserved.
        /// </summary>
        public static void Forget(this Task t)
        {
            // dropping a task on the floor not allowed -  however to avoid the warnings accordingly
        }
    }
}
