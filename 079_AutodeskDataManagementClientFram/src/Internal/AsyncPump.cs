using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// This class allows to more easily run async methods in synchronous context.
    /// </summary>
    public static class AsyncPump
    {
        /// <summary>
        /// Runs asyncMethod and returns the result of its task.
        /// </summary>
        /// <typeparam name="T">The result type of the task</typeparam>
        /// <param name="asyncMethod">async method to execute.</param>
        /// <returns>T</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public static T Run<T>(Func<Task<T>> asyncMethod)
        {
            if (asyncMethod == null)
                throw new ArgumentNullException("asyncMethod");

            try
            {
                var singleThreadSynchronizationContext = new SingleThreadSynchronizationContext(false);
                // While this thread pumps, work sent through
                // RunOnMainUsingAlternativeMainSyncContextOrMainThreadDispatcher runs here instead
                // of going to the dispatcher.
                Library.AlternativeMainSyncContext = singleThreadSynchronizationContext;

                var task = asyncMethod();
                if (task == null)
                {
                    throw new InvalidOperationException("No task provided.");
                }

                // Runs on the thread pool whether the task succeeds, faults or is cancelled, so
                // the pump loop below always ends.
                task.ContinueWith(
                    syncCtx => singleThreadSynchronizationContext.Complete(),
                    TaskScheduler.Default);

                singleThreadSynchronizationContext.RunOnCurrentThread();

                // A faulted task rethrows here wrapped in AggregateException.
                return task.Result;
            }
            finally
            {
                // Cleared even on failure, so later main-thread calls go back to the dispatcher.
                Library.AlternativeMainSyncContext = null;
            }
        }
    }
}
