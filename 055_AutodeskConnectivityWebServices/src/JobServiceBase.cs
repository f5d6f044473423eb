/*
 * Exposes a job-queue service contract by handing every call straight to the Service object held
 * by the generic ServiceBase. Each operation appears twice: a protected method with a trailing
 * underscore that calls Service, and a public virtual method of the same name that only calls that
 * underscore method. A subclass can override a public method to add its own steps and still reach
 * the service through the underscore method, without dispatching back into its own override. No
 * argument is checked or changed here and no exception is caught, so whatever Service throws
 * reaches the caller unchanged.
 */
using System;
using System.Web.Services;

namespace Autodesk.Connectivity.WebServices
{
    public abstract class JobServiceBase : ServiceBase<IJobService>, IJobServiceWebService, IWebService, IJobService
    {
        /// <summary>
        /// Declared with new, so it hides any inherited member named RelativeUrl; constants bind at
        /// compile time, so code inside ServiceBase that names RelativeUrl keeps seeing the base
        /// one, not this path.
        /// </summary>
        internal new const string RelativeUrl = "/AutodeskDM/Services/v31/JobService.svc";
        /// <summary>
        /// The single object passed in fills both base constructor parameters, so its type has to
        /// be usable as each of them.
        /// </summary>
        protected JobServiceBase(IJobServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// Like every underscore method here, returns exactly what Service returns, null included,
        /// with nothing cached, so two calls make two service calls.
        /// </summary>
        protected Job AddJob_(System.String type, System.String desc, JobParam[] paramArray, System.Int32 priority)
        {
            return Service.AddJob(type, desc, paramArray, priority);
        }

        /// <summary>
        /// execDate and execFreqInMinutes go to Service untouched; a zero or negative frequency is
        /// not rejected by this method.
        /// </summary>
        protected SchedJob AddScheduledJob_(System.String type, System.String desc, JobParam[] paramArray, System.Int32 priority, System.DateTime execDate, System.Int32 execFreqInMinutes)
        {
            return Service.AddScheduledJob(type, desc, paramArray, priority, execDate, execFreqInMinutes);
        }

        protected System.Boolean[] CheckRolePermissions_(System.String[] svcMethods)
        {
            return Service.CheckRolePermissions(svcMethods);
        }

        protected void DeleteJobById_(System.Int64 id)
        {
            Service.DeleteJobById(id);
        }

        protected void DeleteScheduledJob_(System.Int64 id)
        {
            Service.DeleteScheduledJob(id);
        }

        protected void EnableChangeObservation_(System.String type, System.String desc, System.Boolean enabled)
        {
            Service.EnableChangeObservation(type, desc, enabled);
        }

        protected System.Boolean GetJobQueueEnabled_()
        {
            return Service.GetJobQueueEnabled();
        }

        /// <summary>
        /// maxCount and startDate are forwarded as given, so any limit or date rule is left to
        /// Service.
        /// </summary>
        protected Job[] GetJobsByDate_(System.Int32 maxCount, System.DateTime startDate)
        {
            return Service.GetJobsByDate(maxCount, startDate);
        }

        protected SchedJob GetScheduledJob_(System.Int64 id)
        {
            return Service.GetScheduledJob(id);
        }

        protected SchedJob[] GetScheduledJobs_()
        {
            return Service.GetScheduledJobs();
        }

        /// <summary>
        /// The jobTypes array is handed over by reference and clientName as is; a null for either
        /// is not checked here.
        /// </summary>
        protected Job ReserveNextJob_(System.String[] jobTypes, System.String clientName)
        {
            return Service.ReserveNextJob(jobTypes, clientName);
        }

        protected Job ResubmitJob_(System.Int64 jobId)
        {
            return Service.ResubmitJob(jobId);
        }

        protected void SetJobQueueEnabled_(System.Boolean enabled)
        {
            Service.SetJobQueueEnabled(enabled);
        }

        protected Job UnReserveJobById_(System.Int64 id)
        {
            return Service.UnReserveJobById(id);
        }

        protected void UnReserveJobsByClientName_(System.String clientName)
        {
            Service.UnReserveJobsByClientName(clientName);
        }

        protected void UpdateJobFailure_(System.Int64 id, System.String statusMsg, System.Boolean allowRetry)
        {
            Service.UpdateJobFailure(id, statusMsg, allowRetry);
        }

        protected void UpdateJobPriority_(System.Int64 id, System.Int32 priority)
        {
            Service.UpdateJobPriority(id, priority);
        }

        protected void UpdateJobSuccess_(System.Int64 id)
        {
            Service.UpdateJobSuccess(id);
        }

        /// <summary>
        /// An override can call AddJob_ to reach the service directly; calling AddJob from inside
        /// that override would dispatch back to the override itself.
        /// </summary>
        public virtual Job AddJob(System.String type, System.String desc, JobParam[] paramArray, System.Int32 priority)
        {
            return AddJob_(type, desc, paramArray, priority);
        }

        public virtual SchedJob AddScheduledJob(System.String type, System.String desc, JobParam[] paramArray, System.Int32 priority, System.DateTime execDate, System.Int32 execFreqInMinutes)
        {
            return AddScheduledJob_(type, desc, paramArray, priority, execDate, execFreqInMinutes);
        }

        public virtual System.Boolean[] CheckRolePermissions(System.String[] svcMethods)
        {
            return CheckRolePermissions_(svcMethods);
        }

        public virtual void DeleteJobById(System.Int64 id)
        {
            DeleteJobById_(id);
        }

        public virtual void DeleteScheduledJob(System.Int64 id)
        {
            DeleteScheduledJob_(id);
        }

        public virtual void EnableChangeObservation(System.String type, System.String desc, System.Boolean enabled)
        {
            EnableChangeObservation_(type, desc, enabled);
        }

        public virtual System.Boolean GetJobQueueEnabled()
        {
            return GetJobQueueEnabled_();
        }

        public virtual Job[] GetJobsByDate(System.Int32 maxCount, System.DateTime startDate)
        {
            return GetJobsByDate_(maxCount, startDate);
        }

        public virtual SchedJob GetScheduledJob(System.Int64 id)
        {
            return GetScheduledJob_(id);
        }

        public virtual SchedJob[] GetScheduledJobs()
        {
            return GetScheduledJobs_();
        }

        public virtual Job ReserveNextJob(System.String[] jobTypes, System.String clientName)
        {
            return ReserveNextJob_(jobTypes, clientName);
        }

        public virtual Job ResubmitJob(System.Int64 jobId)
        {
            return ResubmitJob_(jobId);
        }

        public virtual void SetJobQueueEnabled(System.Boolean enabled)
        {
            SetJobQueueEnabled_(enabled);
        }

        public virtual Job UnReserveJobById(System.Int64 id)
        {
            return UnReserveJobById_(id);
        }

        public virtual void UnReserveJobsByClientName(System.String clientName)
        {
            UnReserveJobsByClientName_(clientName);
        }

        /// <summary>
        /// statusMsg and allowRetry are passed through unchanged; this layer keeps no record of the
        /// failed job.
        /// </summary>
        public virtual void UpdateJobFailure(System.Int64 id, System.String statusMsg, System.Boolean allowRetry)
        {
            UpdateJobFailure_(id, statusMsg, allowRetry);
        }

        public virtual void UpdateJobPriority(System.Int64 id, System.Int32 priority)
        {
            UpdateJobPriority_(id, priority);
        }

        /// <summary>
        /// Like the other void wrappers, returns nothing and signals failure only by whatever
        /// exception Service throws.
        /// </summary>
        public virtual void UpdateJobSuccess(System.Int64 id)
        {
            UpdateJobSuccess_(id);
        }
    }
}
