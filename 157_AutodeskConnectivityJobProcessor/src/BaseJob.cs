/*
 * Abstract base for jobs that supply their own Params. One constructor starts a new job with Id -1
 * and priority 10. The other copies an existing job, but only if its type begins with the given
 * prefix, ignoring case. Subclasses may set JobType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography;

namespace Autodesk.Connectivity.JobProcessor.Extensibility
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class BaseJob : IJob
    {
        /// <summary>
        /// JobType is not set here, so it stays null unless a subclass assigns it.
        /// </summary>
        public BaseJob(string vaultName, string description)
        {
            this.Id = -1;
            this.VaultName = vaultName;
            this.Description = description;
            this.Priority = 10;
        }

        public BaseJob(IJob job, string prefix)
        {
            // The length test runs first, so Substring never reads past the end. For example,
            // prefix "abc" accepts "ABC.Export".
            if (job.JobType.Length < prefix.Length || String.Compare(job.JobType.Substring(0, prefix.Length), prefix, true) != 0)
                throw new JobFrameworkException(Resource.errorJobTypeError, true);
            try
            {
                this.Id = job.Id;
                this.VaultName = job.VaultName;
                this.JobType = job.JobType;
                this.Description = job.Description;
                this.Priority = job.Priority;
            }
            catch
            {
                // Any exception while reading the source job becomes a retryable framework error.
                throw new JobFrameworkException(Resource.errorJobParamError, true);
            }
        }

        public long Id { get; }
        public string VaultName { get; }
        public string JobType { get; protected set; }
        public string Description { get; }
        public abstract Dictionary<string, string> Params { get; }
        public int Priority { get; set; }
    }
}
