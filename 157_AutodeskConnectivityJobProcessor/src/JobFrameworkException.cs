/*
 * Exception for job framework errors that records whether the job may be retried; retry defaults
 * to true.
 */
using System;

namespace Autodesk.Connectivity.JobProcessor.Extensibility
{
    public class JobFrameworkException : Exception
    {
        public bool AllowRetry { get; }
        public JobFrameworkException(string msg, bool allowRetry = true) : base(msg)
        {
            this.AllowRetry = allowRetry;
        }
    }
}
