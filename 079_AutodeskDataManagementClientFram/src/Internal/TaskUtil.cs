/*
 * Supplies tasks that are already complete. One shared non-generic task is created lazily on first
 * access, and a new generic task is built on each call for the given result.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class TaskUtil
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode creates the task once, even under concurrent first
        /// access, and every caller gets the same instance.
        /// </summary>
        static readonly Lazy<Task> s_completedTask = new Lazy<Task>(CreateCompletedTask);

        public static Task CompletedTask
        {
            get { return s_completedTask.Value; }
        }

        public static Task<TResult> CompletedTaskWithResult<TResult>(TResult result)
        {
            return CreateCompletedTaskWithValue(result);
        }

        private static Task CreateCompletedTask()
        {
            // The shared task is really a Task<bool> with result true, exposed only as Task.
            return CreateCompletedTaskWithValue(true);
        }

        private static Task<TResult> CreateCompletedTaskWithValue<TResult>(TResult value)
        { 
            var tcs = new TaskCompletionSource<TResult>();
            // SetResult puts the task straight into the RanToCompletion state, so awaiting it does
            // not wait.
            tcs.SetResult(value);

            return tcs.Task;
        }
    }
}
