/*
 * Exposes the lifecycle service interface by forwarding each call on lifecycle definitions,
 * states, transitions, ACLs and transition job types to a wrapped implementation. The wrapped
 * implementation is held by the base class and read through ForwardTo. Every operation appears
 * twice. A protected underscore method makes the one call on ForwardTo. A public virtual method of
 * the same name only calls that underscore method, so a subclass can override the public side and
 * still reach the wrapped service. Several methods take long lists of positional arguments, and
 * some neighbours share a type, so argument order is the main thing to preserve when editing.
 */
namespace Autodesk.Connectivity.WebServices {
    public abstract class LifeCycleService_ServiceForwardingBase : ServiceForwardingBase<ILifeCycleServiceWebService>, ILifeCycleServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, ILifeCycleService {
        /// <summary>
        /// Only passes the wrapped service to the base class; no other state is set up here.
        /// </summary>
        protected LifeCycleService_ServiceForwardingBase(ILifeCycleServiceWebService forwardTo) : 
                base(forwardTo) {
        }
        
        /// <summary>
        /// The three strings go through as system name, display name, description; since all are
        /// strings, a swap would compile silently.
        /// </summary>
        protected LfCycDef AddLifeCycleDefinition_(string systemName, string displayName, string description) {
            return this.ForwardTo.AddLifeCycleDefinition(systemName, displayName, description);
        }
        
        /// <summary>
        /// All fourteen arguments are forwarded in declared order. Several neighbours share a type
        /// and would compile if swapped: isDefault with useStateBasedSecurity, isReleasedState with
        /// isObsoleteState, and the two ACE arrays entries and itemToFileLinkSecurityEntries.
        /// </summary>
        protected LfCycState AddLifeCycleState_(long lcDefId, string systemName, string displayName, string description, bool isDefault, bool useStateBasedSecurity, ACE[] entries, string[] comments, bool isReleasedState, bool isObsoleteState, int displayOrder, RestrictPurgeOption restrictPurgeOption, ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, ACE[] itemToFileLinkSecurityEntries) {
            return this.ForwardTo.AddLifeCycleState(lcDefId, systemName, displayName, description, isDefault, useStateBasedSecurity, entries, comments, isReleasedState, isObsoleteState, displayOrder, restrictPurgeOption, itemToFileLinkSecurityMode, itemToFileLinkSecurityEntries);
        }
        
        /// <summary>
        /// Forwards thirteen arguments in declared order. Same-type pairs that a swap would not
        /// flag are fromStateId and toStateId, enforceFileLinkUptodate and
        /// enforceFileLinkConsumable, the two bool flags, and allowedUserIds and deniedUserIds.
        /// </summary>
        protected LfCycTrans AddLifeCycleStateTransition_(long fromStateId, long toStateId, EnforceChildStateEnum enforceChildState, EnforceContentStateEnum enforceContentState, BumpRevisionEnum bumpRevision, JobSyncPropEnum syncPropOption, FileLinkTypeEnum enforceFileLinkUptodate, FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool useTransitionBasedSecurity, long[] allowedUserIds, long[] deniedUserIds, PropDefCond[] conditions) {
            return this.ForwardTo.AddLifeCycleStateTransition(fromStateId, toStateId, enforceChildState, enforceContentState, bumpRevision, syncPropOption, enforceFileLinkUptodate, enforceFileLinkConsumable, enforceChildNotObsoleteState, useTransitionBasedSecurity, allowedUserIds, deniedUserIds, conditions);
        }
        
        protected void DeleteLifeCycleDefinition_(long lcDefId) {
            this.ForwardTo.DeleteLifeCycleDefinition(lcDefId);
        }
        
        /// <summary>
        /// The whole id array goes to the wrapped service in one call; this class neither loops
        /// over it nor splits it.
        /// </summary>
        protected void DeleteLifeCycleStates_(long[] lcStateIds) {
            this.ForwardTo.DeleteLifeCycleStates(lcStateIds);
        }
        
        protected LfCycDef[] GetAllLifeCycleDefinitions_() {
            return this.ForwardTo.GetAllLifeCycleDefinitions();
        }
        
        protected long[] GetAllowedLifeCycleStateTransitionIds_() {
            return this.ForwardTo.GetAllowedLifeCycleStateTransitionIds();
        }
        
        /// <summary>
        /// GetItemToFileLinkACLByLifeCycleStateId_ and GetStateACLByLifeCycleStateId_ share the
        /// same signature, so calling the wrong one compiles; each forwards only to its namesake.
        /// </summary>
        protected StateACL GetItemToFileLinkACLByLifeCycleStateId_(long stateId) {
            return this.ForwardTo.GetItemToFileLinkACLByLifeCycleStateId(stateId);
        }
        
        /// <summary>
        /// The StringArray array comes back as the wrapped service builds it. Any correspondence
        /// between its elements and the order of transitionIds is set there, not here.
        /// </summary>
        protected StringArray[] GetJobTypesByLifeCycleStateTransitionIds_(long[] transitionIds) {
            return this.ForwardTo.GetJobTypesByLifeCycleStateTransitionIds(transitionIds);
        }
        
        protected LfCycState[] GetLatestRevisionLifeCycleStatesByDefinitionId_(long lcDefId) {
            return this.ForwardTo.GetLatestRevisionLifeCycleStatesByDefinitionId(lcDefId);
        }
        
        protected BhvDelRestric[] GetLifeCycleDefinitionDeleteRestrictionsById_(long lcDefId) {
            return this.ForwardTo.GetLifeCycleDefinitionDeleteRestrictionsById(lcDefId);
        }
        
        protected LfCycDef[] GetLifeCycleDefinitionsByIds_(long[] lcdefIds) {
            return this.ForwardTo.GetLifeCycleDefinitionsByIds(lcdefIds);
        }
        
        protected LfCycState[] GetLifeCycleStatesByIds_(long[] stateIds) {
            return this.ForwardTo.GetLifeCycleStatesByIds(stateIds);
        }
        
        protected LfCycTrans[] GetLifeCycleStateTransitionsByIds_(long[] transitionIds) {
            return this.ForwardTo.GetLifeCycleStateTransitionsByIds(transitionIds);
        }
        
        protected StateACL GetStateACLByLifeCycleStateId_(long stateId) {
            return this.ForwardTo.GetStateACLByLifeCycleStateId(stateId);
        }
        
        protected TransACE[] GetTransitionACEsByTransitionId_(long transitionId) {
            return this.ForwardTo.GetTransitionACEsByTransitionId(transitionId);
        }
        
        /// <summary>
        /// Unlike AddLifeCycleDefinition_, this takes no system name; only the id, display name and
        /// description are forwarded.
        /// </summary>
        protected LfCycDef UpdateLifeCycleDefinition_(long lcdefId, string displayName, string description) {
            return this.ForwardTo.UpdateLifeCycleDefinition(lcdefId, displayName, description);
        }
        
        /// <summary>
        /// Takes thirteen arguments, with no definition id or system name. Unlike
        /// AddLifeCycleState_, comments comes before entries here. Because those two arrays differ
        /// in type, reusing an Add argument list fails to compile rather than reordering silently.
        /// </summary>
        protected LfCycState UpdateLifeCycleState_(long stateId, string displayName, string description, bool isDefault, bool useStateBasedSecurity, string[] comments, ACE[] entries, bool isReleasedState, bool isObsoleteState, int displayOrder, RestrictPurgeOption restrictPurgeOption, ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, ACE[] itemToFileLinkSecurityEntries) {
            return this.ForwardTo.UpdateLifeCycleState(stateId, displayName, description, isDefault, useStateBasedSecurity, comments, entries, isReleasedState, isObsoleteState, displayOrder, restrictPurgeOption, itemToFileLinkSecurityMode, itemToFileLinkSecurityEntries);
        }
        
        /// <summary>
        /// Takes twelve arguments, and bumpRevision and syncPropOption come before the two
        /// enforce-state enums, unlike AddLifeCycleStateTransition_. Those enums are distinct
        /// types, so a mix-up there fails to compile. The FileLinkTypeEnum pair and the
        /// allowed/denied user id arrays would still swap silently.
        /// </summary>
        protected LfCycTrans UpdateLifeCycleStateTransition_(long transitionId, BumpRevisionEnum bumpRevision, JobSyncPropEnum syncPropOption, EnforceChildStateEnum enforceChildState, EnforceContentStateEnum enforceContentState, FileLinkTypeEnum enforceFileLinkUptodate, FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool transBasedSec, long[] allowedUserIds, long[] deniedUserIds, PropDefCond[] conditions) {
            return this.ForwardTo.UpdateLifeCycleStateTransition(transitionId, bumpRevision, syncPropOption, enforceChildState, enforceContentState, enforceFileLinkUptodate, enforceFileLinkConsumable, enforceChildNotObsoleteState, transBasedSec, allowedUserIds, deniedUserIds, conditions);
        }
        
        /// <summary>
        /// Forwards one transition id with its job type names. The reading counterpart,
        /// GetJobTypesByLifeCycleStateTransitionIds_, takes many ids at once.
        /// </summary>
        protected void UpdateLifeCycleStateTransitionJobTypes_(long transitionId, string[] jobTypes) {
            this.ForwardTo.UpdateLifeCycleStateTransitionJobTypes(transitionId, jobTypes);
        }
        
        /// <summary>
        /// The public virtual methods repeat each protected signature exactly, including the
        /// argument orders noted above, and only delegate. An override that alters arguments before
        /// delegating must keep those orders.
        /// </summary>
        public virtual LfCycDef AddLifeCycleDefinition(string systemName, string displayName, string description) {
            return this.AddLifeCycleDefinition_(systemName, displayName, description);
        }
        
        public virtual LfCycState AddLifeCycleState(long lcDefId, string systemName, string displayName, string description, bool isDefault, bool useStateBasedSecurity, ACE[] entries, string[] comments, bool isReleasedState, bool isObsoleteState, int displayOrder, RestrictPurgeOption restrictPurgeOption, ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, ACE[] itemToFileLinkSecurityEntries) {
            return this.AddLifeCycleState_(lcDefId, systemName, displayName, description, isDefault, useStateBasedSecurity, entries, comments, isReleasedState, isObsoleteState, displayOrder, restrictPurgeOption, itemToFileLinkSecurityMode, itemToFileLinkSecurityEntries);
        }
        
        public virtual LfCycTrans AddLifeCycleStateTransition(long fromStateId, long toStateId, EnforceChildStateEnum enforceChildState, EnforceContentStateEnum enforceContentState, BumpRevisionEnum bumpRevision, JobSyncPropEnum syncPropOption, FileLinkTypeEnum enforceFileLinkUptodate, FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool useTransitionBasedSecurity, long[] allowedUserIds, long[] deniedUserIds, PropDefCond[] conditions) {
            return this.AddLifeCycleStateTransition_(fromStateId, toStateId, enforceChildState, enforceContentState, bumpRevision, syncPropOption, enforceFileLinkUptodate, enforceFileLinkConsumable, enforceChildNotObsoleteState, useTransitionBasedSecurity, allowedUserIds, deniedUserIds, conditions);
        }
        
        public virtual void DeleteLifeCycleDefinition(long lcDefId) {
            this.DeleteLifeCycleDefinition_(lcDefId);
        }
        
        public virtual void DeleteLifeCycleStates(long[] lcStateIds) {
            this.DeleteLifeCycleStates_(lcStateIds);
        }
        
        public virtual LfCycDef[] GetAllLifeCycleDefinitions() {
            return this.GetAllLifeCycleDefinitions_();
        }
        
        public virtual long[] GetAllowedLifeCycleStateTransitionIds() {
            return this.GetAllowedLifeCycleStateTransitionIds_();
        }
        
        public virtual StateACL GetItemToFileLinkACLByLifeCycleStateId(long stateId) {
            return this.GetItemToFileLinkACLByLifeCycleStateId_(stateId);
        }
        
        public virtual StringArray[] GetJobTypesByLifeCycleStateTransitionIds(long[] transitionIds) {
            return this.GetJobTypesByLifeCycleStateTransitionIds_(transitionIds);
        }
        
        public virtual LfCycState[] GetLatestRevisionLifeCycleStatesByDefinitionId(long lcDefId) {
            return this.GetLatestRevisionLifeCycleStatesByDefinitionId_(lcDefId);
        }
        
        public virtual BhvDelRestric[] GetLifeCycleDefinitionDeleteRestrictionsById(long lcDefId) {
            return this.GetLifeCycleDefinitionDeleteRestrictionsById_(lcDefId);
        }
        
        public virtual LfCycDef[] GetLifeCycleDefinitionsByIds(long[] lcdefIds) {
            return this.GetLifeCycleDefinitionsByIds_(lcdefIds);
        }
        
        public virtual LfCycState[] GetLifeCycleStatesByIds(long[] stateIds) {
            return this.GetLifeCycleStatesByIds_(stateIds);
        }
        
        public virtual LfCycTrans[] GetLifeCycleStateTransitionsByIds(long[] transitionIds) {
            return this.GetLifeCycleStateTransitionsByIds_(transitionIds);
        }
        
        public virtual StateACL GetStateACLByLifeCycleStateId(long stateId) {
            return this.GetStateACLByLifeCycleStateId_(stateId);
        }
        
        public virtual TransACE[] GetTransitionACEsByTransitionId(long transitionId) {
            return this.GetTransitionACEsByTransitionId_(transitionId);
        }
        
        public virtual LfCycDef UpdateLifeCycleDefinition(long lcdefId, string displayName, string description) {
            return this.UpdateLifeCycleDefinition_(lcdefId, displayName, description);
        }
        
        public virtual LfCycState UpdateLifeCycleState(long stateId, string displayName, string description, bool isDefault, bool useStateBasedSecurity, string[] comments, ACE[] entries, bool isReleasedState, bool isObsoleteState, int displayOrder, RestrictPurgeOption restrictPurgeOption, ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, ACE[] itemToFileLinkSecurityEntries) {
            return this.UpdateLifeCycleState_(stateId, displayName, description, isDefault, useStateBasedSecurity, comments, entries, isReleasedState, isObsoleteState, displayOrder, restrictPurgeOption, itemToFileLinkSecurityMode, itemToFileLinkSecurityEntries);
        }
        
        public virtual LfCycTrans UpdateLifeCycleStateTransition(long transitionId, BumpRevisionEnum bumpRevision, JobSyncPropEnum syncPropOption, EnforceChildStateEnum enforceChildState, EnforceContentStateEnum enforceContentState, FileLinkTypeEnum enforceFileLinkUptodate, FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool transBasedSec, long[] allowedUserIds, long[] deniedUserIds, PropDefCond[] conditions) {
            return this.UpdateLifeCycleStateTransition_(transitionId, bumpRevision, syncPropOption, enforceChildState, enforceContentState, enforceFileLinkUptodate, enforceFileLinkConsumable, enforceChildNotObsoleteState, transBasedSec, allowedUserIds, deniedUserIds, conditions);
        }
        
        public virtual void UpdateLifeCycleStateTransitionJobTypes(long transitionId, string[] jobTypes) {
            this.UpdateLifeCycleStateTransitionJobTypes_(transitionId, jobTypes);
        }
    }
}
