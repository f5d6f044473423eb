/*
 * Passes each behavior-service call straight through to the object held by the base class. A
 * public virtual method calls its non-virtual protected twin, and the twin calls the method of the
 * same name on the inherited Service member and hands back its result untouched. The class
 * declares no fields of its own, checks no argument and catches nothing. Nulls, empty arrays and
 * exceptions therefore travel between caller and service as they are. Being abstract, it is used
 * only through a subclass.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class BehaviorServiceBase : ServiceBase<IBehaviorService>, IBehaviorServiceWebService, IWebService, IBehaviorService
    {
        /// <summary>
        /// The one constructor argument fills both base parameters, so both refer to the same
        /// instance; what the base does with each is decided there.
        /// </summary>
        protected BehaviorServiceBase(IBehaviorServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// Not virtual, so this path to Service stays fixed for every subclass. An override of
        /// AddEmailTemplate can call this twin to reach the service; calling AddEmailTemplate from
        /// inside that override would recurse without end.
        /// </summary>
        protected EmailTemplate AddEmailTemplate_(string name, string description, string subject, byte[] template)
        {
            return Service.AddEmailTemplate(name, description, subject, template);
        }

        public virtual EmailTemplate AddEmailTemplate(string name, string description, string subject, byte[] template)
        {
            return this.AddEmailTemplate_(name, description, subject, template);
        }

        /// <summary>
        /// The array goes on as the same reference the caller passed, not a copy, and the bool
        /// array that comes back is the one the service returns.
        /// </summary>
        protected bool[] CheckRolePermissions_(string[] svcMethods)
        {
            return Service.CheckRolePermissions(svcMethods);
        }

        public virtual bool[] CheckRolePermissions(string[] svcMethods)
        {
            return this.CheckRolePermissions_(svcMethods);
        }

        protected void DeleteEmailTemplate_(long id)
        {
            Service.DeleteEmailTemplate(id);
        }

        public virtual void DeleteEmailTemplate(long id)
        {
            this.DeleteEmailTemplate_(id);
        }

        protected EmailTemplate[] GetAllEmailTemplates_()
        {
            return Service.GetAllEmailTemplates();
        }

        public virtual EmailTemplate[] GetAllEmailTemplates()
        {
            return this.GetAllEmailTemplates_();
        }

        protected BhvCfg[] GetBehaviorConfigurationsByNames_(string entityClassId, string[] behClassNames)
        {
            return Service.GetBehaviorConfigurationsByNames(entityClassId, behClassNames);
        }

        public virtual BhvCfg[] GetBehaviorConfigurationsByNames(string entityClassId, string[] behClassNames)
        {
            return this.GetBehaviorConfigurationsByNames_(entityClassId, behClassNames);
        }

        protected EmailTemplate GetEmailTemplateById_(long id)
        {
            return Service.GetEmailTemplateById(id);
        }

        public virtual EmailTemplate GetEmailTemplateById(long id)
        {
            return this.GetEmailTemplateById_(id);
        }

        /// <summary>
        /// behaviorIds and behaviorAssignTypes are separate arrays sent in this order with the flag
        /// last; whether their lengths must agree is decided by the service, not here.
        /// </summary>
        protected void UpdateBehaviorAssignmentTypes_(string entityClassId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply)
        {
            Service.UpdateBehaviorAssignmentTypes(entityClassId, behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
        }

        public virtual void UpdateBehaviorAssignmentTypes(string entityClassId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply)
        {
            this.UpdateBehaviorAssignmentTypes_(entityClassId, behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
        }

        protected EmailTemplate UpdateEmailTemplate_(long id, string name, string description, string subject, byte[] template)
        {
            return Service.UpdateEmailTemplate(id, name, description, subject, template);
        }

        public virtual EmailTemplate UpdateEmailTemplate(long id, string name, string description, string subject, byte[] template)
        {
            return this.UpdateEmailTemplate_(id, name, description, subject, template);
        }
    }
}
