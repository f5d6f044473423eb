/*
 * Forwards each JobService operation to the Channel member it gets from
 * WebServiceBaseWCF<JobService>, passing arguments through unchanged and returning the channel's
 * result as is. The class keeps no state of its own and adds no checks, retries or error handling,
 * so any exception the channel raises reaches the caller directly. DebuggerStepThrough makes the
 * debugger step over these one-line methods rather than into them.
 */
namespace Autodesk.Connectivity.WebServices.WCF.JobSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the JobService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class JobServiceClient : WebServiceBaseWCF<JobService>, JobService
    {
        /// <summary>
        /// The base class's parameterless constructor runs implicitly, so how the endpoint is
        /// chosen here rests entirely on WebServiceBaseWCF.
        /// </summary>
        public JobServiceClient()
        {
        }

        /// <summary>
        /// The binding and endpoint address go straight to the base constructor; this class stores
        /// neither.
        /// </summary>
        public JobServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        public bool GetJobQueueEnabled()
        {
            return Channel.GetJobQueueEnabled();
        }

        public void SetJobQueueEnabled(bool enabled)
        {
            Channel.SetJobQueueEnabled(enabled);
        }

        /// <summary>
        /// maxCount and startDate are not range-checked here, so a zero or negative count is sent
        /// as given and left for the service to judge.
        /// </summary>
        public Job[] GetJobsByDate(int maxCount, System.DateTime startDate)
        {
            return Channel.GetJobsByDate(maxCount, startDate);
        }

        public Job AddJob(string type, string desc, JobParam[] paramArray, int priority)
        {
            return Channel.AddJob(type, desc, paramArray, priority);
        }

        public Job ResubmitJob(long jobId)
        {
            return Channel.ResubmitJob(jobId);
        }

        public void DeleteJobById(long id)
        {
            Channel.DeleteJobById(id);
        }

        public Job ReserveNextJob(string[] jobTypes, string clientName)
        {
            return Channel.ReserveNextJob(jobTypes, clientName);
        }

        public Job UnReserveJobById(long id)
        {
            return Channel.UnReserveJobById(id);
        }

        public void UnReserveJobsByClientName(string clientName)
        {
            Channel.UnReserveJobsByClientName(clientName);
        }

        public void UpdateJobSuccess(long id)
        {
            Channel.UpdateJobSuccess(id);
        }

        /// <summary>
        /// allowRetry is forwarded as given; the client itself makes no retry decision and does not
        /// resend a failed call.
        /// </summary>
        public void UpdateJobFailure(long id, string statusMsg, bool allowRetry)
        {
            Channel.UpdateJobFailure(id, statusMsg, allowRetry);
        }

        public void UpdateJobPriority(long id, int priority)
        {
            Channel.UpdateJobPriority(id, priority);
        }

        public SchedJob GetScheduledJob(long id)
        {
            return Channel.GetScheduledJob(id);
        }

        public SchedJob[] GetScheduledJobs()
        {
            return Channel.GetScheduledJobs();
        }

        /// <summary>
        /// execDate and execFreqInMinutes are sent untouched; a past date or a zero or negative
        /// frequency is not rejected on the client side.
        /// </summary>
        public SchedJob AddScheduledJob(string type, string desc, JobParam[] paramArray, int priority, System.DateTime execDate, int execFreqInMinutes)
        {
            return Channel.AddScheduledJob(type, desc, paramArray, priority, execDate, execFreqInMinutes);
        }

        public void DeleteScheduledJob(long id)
        {
            Channel.DeleteScheduledJob(id);
        }

        public void EnableChangeObservation(string type, string desc, bool enabled)
        {
            Channel.EnableChangeObservation(type, desc, enabled);
        }
    }
}
