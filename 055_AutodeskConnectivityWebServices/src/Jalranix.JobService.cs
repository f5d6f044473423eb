/*
 * Passes every job-queue operation of the job service interface straight through to a wrapped
 * implementation of the same interface, with no logic of its own. Each operation has two members.
 * A protected method ending in an underscore calls the matching method on ForwardTo. A public
 * virtual method only calls that protected method. A subclass can override a public method to add
 * work around the call and still reach the wrapped service through the underscore method.
 * Arguments and return values pass through unchanged, and exceptions from the wrapped service
 * propagate to the caller.
 */
using System;
namespace Autodesk.Connectivity.WebServices {
    public abstract class JobService_ServiceForwardingBase : ServiceForwardingBase<IJobServiceWebService>, IJobServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IJobService {
        /// <summary>
        /// The wrapped service goes to the base class, which exposes it as ForwardTo; this class
        /// declares no fields of its own.
        /// </summary>
        protected JobService_ServiceForwardingBase(IJobServiceWebService forwardTo) : 
                base(forwardTo) {
        }
        
        /// <summary>
        /// Each protected underscore method, down to UpdateJobSuccess_, makes exactly one call on
        /// ForwardTo with its arguments in declared order and returns that call's result, if it has
        /// one.
        /// </summary>
        protected Job AddJob_(string type, string desc, JobParam[] paramArray, int priority) {
            return this.ForwardTo.AddJob(type, desc, paramArray, priority);
        }
        
        protected void DeleteJobById_(long id) {
            this.ForwardTo.DeleteJobById(id);
        }
        
        protected void EnableChangeObservation_(string type, string desc, bool enabled) {
            this.ForwardTo.EnableChangeObservation(type, desc, enabled);
        }
        
        protected bool GetJobQueueEnabled_() {
            return this.ForwardTo.GetJobQueueEnabled();
        }
        
        protected Job[] GetJobsByDate_(int maxCount, System.DateTime startDate) {
            return this.ForwardTo.GetJobsByDate(maxCount, startDate);
        }
        
        protected Job ReserveNextJob_(string[] jobTypes, string clientName) {
            return this.ForwardTo.ReserveNextJob(jobTypes, clientName);
        }
        
        protected void SetJobQueueEnabled_(bool enabled) {
            this.ForwardTo.SetJobQueueEnabled(enabled);
        }
        
        protected Job UnReserveJobById_(long id) {
            return this.ForwardTo.UnReserveJobById(id);
        }
        
        protected void UnReserveJobsByClientName_(string clientName) {
            this.ForwardTo.UnReserveJobsByClientName(clientName);
        }
        
        protected void UpdateJobFailure_(long id, string statusMsg) {
            this.ForwardTo.UpdateJobFailure(id, statusMsg);
        }
        
        protected void UpdateJobSuccess_(long id) {
            this.ForwardTo.UpdateJobSuccess(id);
        }
        
        /// <summary>
        /// The public virtual members implement the interface and only delegate to their underscore
        /// twins. Overriding one changes that operation alone, while its underscore method keeps
        /// the plain pass-through reachable.
        /// </summary>
        public virtual Job AddJob(string type, string desc, JobParam[] paramArray, int priority) {
            return this.AddJob_(type, desc, paramArray, priority);
        }
        
        public virtual void DeleteJobById(long id) {
            this.DeleteJobById_(id);
        }
        
        public virtual void EnableChangeObservation(string type, string desc, bool enabled) {
            this.EnableChangeObservation_(type, desc, enabled);
        }
        
        public virtual bool GetJobQueueEnabled() {
            return this.GetJobQueueEnabled_();
        }
        
        public virtual Job[] GetJobsByDate(int maxCount, System.DateTime startDate) {
            return this.GetJobsByDate_(maxCount, startDate);
        }
        
        public virtual Job ReserveNextJob(string[] jobTypes, string clientName) {
            return this.ReserveNextJob_(jobTypes, clientName);
        }
        
        public virtual void SetJobQueueEnabled(bool enabled) {
            this.SetJobQueueEnabled_(enabled);
        }
        
        public virtual Job UnReserveJobById(long id) {
            return this.UnReserveJobById_(id);
        }
        
        public virtual void UnReserveJobsByClientName(string clientName) {
            this.UnReserveJobsByClientName_(clientName);
        }
        
        public virtual void UpdateJobFailure(long id, string statusMsg) {
            this.UpdateJobFailure_(id, statusMsg);
        }
        
        public virtual void UpdateJobSuccess(long id) {
            this.UpdateJobSuccess_(id);
        }
    }
}
