using System;

namespace Autodesk.MisaLor.Studio.Site
{
    /// <summary>
    /// Provides a wrapper for status-related arguments to events that indicate
    /// the progress of a file upload or download.
    /// </summary>
    public class ProgressEventArgs
    {
        /// <summary>
        /// The percentage is stored exactly as given, with no range check, because it is only an
        /// estimate.
        /// </summary>
        internal ProgressEventArgs(TimeSpan elapsedTime, int percentComplete)
        {
            this.elapsedTime = elapsedTime;
            this.percentComplete = percentComplete;
        }

        /// <summary>
        /// Gets the length of time since the start of the data transfer.
        /// </summary>
        public TimeSpan ElapsedTime
        {
            get
            {
                return elapsedTime;
            }
        }

        /// <summary>
        /// Gets the approximate percentage of data transferred.
        /// </summary>
        public int EstimatedPercentComplete
        {
            get
            {
                return percentComplete;
            }
        }

        // Private data members.
        private TimeSpan elapsedTime;
        private int percentComplete;
    }
}
