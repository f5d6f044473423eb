/*
 * Exposes job-queue operations through IJobServiceWebServiceInternal by forwarding each call to
 * the Service object held by the WebServiceClientWrapper base class, which is given a factory
 * delegate for JobServiceClient. Every method has the same shape. It opens an operation scope with
 * WebServiceClientOperationWrapper.Create(this), makes exactly one call on Service with its own
 * arguments unchanged, and returns that call's result unchanged. The using block disposes the
 * scope after that call, whether it returns or throws, so exceptions from Service still reach the
 * caller. The class keeps no fields of its own and its code sets no order in which the methods
 * must be called.
 */
using System;
using System.ServiceModel;

namespace Autodesk.Connectivity.WebServices.WCF.JobSvc
{
    internal sealed class JobServiceClientWrapper :
        WebServiceClientWrapper<JobServiceClient, JobService>,
        IJobServiceWebServiceInternal
    {
        /// <summary>
        /// The delegate goes straight to the base constructor, and this class never invokes it
        /// itself, so when a JobServiceClient is created is decided in the base class.
        /// </summary>
        public JobServiceClientWrapper(Func<JobServiceClient> serviceCreator) : base(serviceCreator) { }
        public Job AddJob(string type, string desc, JobParam[] paramArray, int priority)
        {
            // The operation variable is never read; it exists so the using statement disposes the
            // scope after the service call, including when that call throws.
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // The return sits inside the using block, so the result is obtained from Service
                // before the scope is disposed, and then handed back as is.
                return Service.AddJob(type, desc, paramArray, priority);
            }
        }

        public SchedJob AddScheduledJob(string type, string desc, JobParam[] paramArray, int priority, System.DateTime execDate, int execFreqInMinutes)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // execDate and execFreqInMinutes are passed through without any range check here,
                // so a zero or negative frequency reaches the service unchanged.
                return Service.AddScheduledJob(type, desc, paramArray, priority, execDate, execFreqInMinutes);
            }
        }

        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // The bool array comes back exactly as the service returns it; nothing here checks
                // that its length matches svcMethods.
                return Service.CheckRolePermissions(svcMethods);
            }
        }

        public void DeleteJobById(long id)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // Void calls keep the same scope pattern, so disposal still runs even though there
                // is no result to return.
                Service.DeleteJobById(id);
            }
        }

        public void DeleteScheduledJob(long id)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                Service.DeleteScheduledJob(id);
            }
        }

        public void EnableChangeObservation(string type, string desc, bool enabled)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                Service.EnableChangeObservation(type, desc, enabled);
            }
        }

        public bool GetJobQueueEnabled()
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetJobQueueEnabled();
            }
        }

        public Job[] GetJobsByDate(int maxCount, System.DateTime startDate)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetJobsByDate(maxCount, startDate);
            }
        }

        public SchedJob GetScheduledJob(long id)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetScheduledJob(id);
            }
        }

        public SchedJob[] GetScheduledJobs()
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetScheduledJobs();
            }
        }

        public Job ReserveNextJob(string[] jobTypes, string clientName)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // jobTypes and clientName are forwarded as given, with no null or empty check in
                // this wrapper.
                return Service.ReserveNextJob(jobTypes, clientName);
            }
        }

        public Job ResubmitJob(long jobId)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.ResubmitJob(jobId);
            }
        }

        public void SetJobQueueEnabled(bool enabled)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                Service.SetJobQueueEnabled(enabled);
            }
        }

        public Job UnReserveJobById(long id)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UnReserveJobById(id);
            }
        }

        public void UnReserveJobsByClientName(string clientName)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                Service.UnReserveJobsByClientName(clientName);
            }
        }

        public void UpdateJobFailure(long id, string statusMsg, bool allowRetry)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // statusMsg and allowRetry are sent together in one call; this wrapper adds no
                // retry logic of its own.
                Service.UpdateJobFailure(id, statusMsg, allowRetry);
            }
        }

        public void UpdateJobPriority(long id, int priority)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                Service.UpdateJobPriority(id, priority);
            }
        }

        public void UpdateJobSuccess(long id)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                Service.UpdateJobSuccess(id);
            }
        }
    }
}
