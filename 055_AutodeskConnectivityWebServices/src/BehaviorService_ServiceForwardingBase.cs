/*
 * Forwards the two behavior service calls to a wrapped instance: reading behavior configurations
 * by class names and updating behavior assignment types. As in the other forwarding bases, each
 * public virtual method calls a protected underscore twin, and only the twin calls ForwardTo. An
 * override can therefore add work and still reach the wrapped service.
 */
namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// This class forwards calls to the behavior web service it wraps
    /// </summary>
    public abstract class BehaviorService_ServiceForwardingBase : ServiceForwardingBase<IBehaviorServiceWebService>, IBehaviorServiceWebService
    {
        protected BehaviorService_ServiceForwardingBase(IBehaviorServiceWebService forwardTo)
            : base(forwardTo)
        {
        }

        #region Implement IBehaviorServiceWebService and forward requests to the web service running in the aps web site
        protected BhvCfg[] GetBehaviorConfigurationsByNames_(string entityClassId, string[] behClassNames)
        {
            return ForwardTo.GetBehaviorConfigurationsByNames(entityClassId, behClassNames);
        }


        /// <summary>
        /// The behaviorIds and behaviorAssignTypes arrays go as two separate arrays, and
        /// allowNoBehavior and disableAllThenApply pass unchanged. This layer checks no pairing or
        /// length match between the arrays.
        /// </summary>
        protected void UpdateBehaviorAssignmentTypes_(string entityClassId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply)
        {
            ForwardTo.UpdateBehaviorAssignmentTypes(entityClassId, behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
        }
        #endregion Implement IBehaviorServiceWebService and forward requests to the web service running in the aps web site

        #region Implement IBehaviorServiceWebService and forward requests to the web service running in the aps web site
        public virtual BhvCfg[] GetBehaviorConfigurationsByNames(string entityClassId, string[] behClassNames)
        {
            return GetBehaviorConfigurationsByNames_(entityClassId, behClassNames);
        }


        /// <summary>
        /// Calls UpdateBehaviorAssignmentTypes_ with all six arguments in the same order.
        /// </summary>
        public virtual void UpdateBehaviorAssignmentTypes(string entityClassId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply)
        {
            UpdateBehaviorAssignmentTypes_(entityClassId, behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
        }
        #endregion Implement IBehaviorServiceWebService and forward requests to the web service running in the aps web site

    }

}
