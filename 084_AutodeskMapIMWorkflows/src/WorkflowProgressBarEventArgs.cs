using System;

namespace Autodesk.Map.IM.Workflows
{
    using Exception = System.Exception;
    /// <summary>
    /// Contains the result of the background worker and is returned by the <see cref="WorkflowProgressBarEventHandler"/>.
    /// </summary>
    public class WorkflowProgressBarEventArgs : EventArgs
    {
        private readonly bool succeeded;
        private readonly Exception exception;

        internal WorkflowProgressBarEventArgs(bool succeeded, Exception ex)
        {
            // A success together with an exception is contradictory, so that pair is rejected; a
            // failure without an exception is allowed.
            if (succeeded && (ex != null))
            {
                throw new ArgumentException("The progress bar worker method can't succeed when an exception was thrown.");
            }

            this.succeeded = succeeded;
            this.exception = ex;
        }

        /// <summary>
        /// Gets a boolean value indicating whether the background worker finishes successfully or not.
        /// </summary>
        /// <value><c>True</c>, if the background worker finishes successfully, otherwise <c>false</c>.</value>
        public bool Succeeded
        {
            get { return succeeded; }
        }

        /// <summary>
        /// Gets the occurred <see cref="Exception"/> while executing the background worker.
        /// </summary>
        public Exception Exception
        {
            get { return exception; }
        }
    }
}
