/*
 * Exposes lifecycle administration as a web service surface by delegating to the inherited Service
 * member. It covers lifecycle definitions, their states with three sets of access entries each,
 * transitions between states with enforcement and security options, transition notifications and
 * job types. Each public virtual method forwards its arguments, in its own declared order, to a
 * protected twin, which passes them unchanged to the wrapped service and returns its result as is.
 * Nothing here validates input, catches exceptions or caches results, so every call reaches the
 * service. The long signatures are positional, and the Add and Update variants order some
 * parameters differently, which matters when editing either side.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class LifeCycleServiceBase : ServiceBase<ILifeCycleService>, ILifeCycleServiceWebService, IWebService, ILifeCycleService
    {
        /// <summary>
        /// The single ILifeCycleServiceWebServiceInternal instance fills both base parameters,
        /// since that one type carries both the lifecycle contract and the internal web service
        /// marker.
        /// </summary>
        protected LifeCycleServiceBase(ILifeCycleServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// systemName is accepted only on creation. UpdateLifeCycleDefinition below identifies the
        /// definition by lcdefId and takes a display name, a description and the ACL behavior, but
        /// no system name.
        /// </summary>
        protected LfCycDef AddLifeCycleDefinition_(string systemName, string displayName, string description, SysAclBeh systemAclBehavior)
        {
            return Service.AddLifeCycleDefinition(systemName, displayName, description, systemAclBehavior);
        }

        public virtual LfCycDef AddLifeCycleDefinition(string systemName, string displayName, string description, SysAclBeh systemAclBehavior)
        {
            return this.AddLifeCycleDefinition_(systemName, displayName, description, systemAclBehavior);
        }

        /// <summary>
        /// The arguments go through by position, so neighbours of the same type can be swapped in
        /// an edit without any compile error. Examples are isReleasedState and isObsoleteState, or
        /// the three ACE arrays; the service would then receive them in the wrong roles.
        /// </summary>
        protected LfCycState AddLifeCycleState_(long lcDefId, string systemName, string displayName, string description, int color, bool isDefault, bool useStateBasedSecurity, ACE[] entries, string[] comments, bool isReleasedState, bool isObsoleteState, int displayOrder, RestrictPurgeOption restrictPurgeOption, ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, ACE[] itemToFileLinkSecurityEntries, FolderFileSecurityModeEnum folderFileSecurityMode, ACE[] folderFileSecurityEntries)
        {
            return Service.AddLifeCycleState(lcDefId, systemName, displayName, description, color, isDefault, useStateBasedSecurity, entries, comments, isReleasedState, isObsoleteState, displayOrder, restrictPurgeOption, itemToFileLinkSecurityMode, itemToFileLinkSecurityEntries, folderFileSecurityMode, folderFileSecurityEntries);
        }

        /// <summary>
        /// Here entries precede comments, while UpdateLifeCycleState takes comments before entries,
        /// so code copied between the two must reorder these two arrays.
        /// </summary>
        public virtual LfCycState AddLifeCycleState(long lcDefId, string systemName, string displayName, string description, int color, bool isDefault, bool useStateBasedSecurity, ACE[] entries, string[] comments, bool isReleasedState, bool isObsoleteState, int displayOrder, RestrictPurgeOption restrictPurgeOption, ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, ACE[] itemToFileLinkSecurityEntries, FolderFileSecurityModeEnum folderFileSecurityMode, ACE[] folderFileSecurityEntries)
        {
            return this.AddLifeCycleState_(lcDefId, systemName, displayName, description, color, isDefault, useStateBasedSecurity, entries, comments, isReleasedState, isObsoleteState, displayOrder, restrictPurgeOption, itemToFileLinkSecurityMode, itemToFileLinkSecurityEntries, folderFileSecurityMode, folderFileSecurityEntries);
        }

        /// <summary>
        /// Parameter order differs from UpdateLifeCycleStateTransition in two ways. Here
        /// enforceChildState and enforceContentState come before bumpRevision and syncPropOption.
        /// The pair fromStateId and toStateId also stands where the update takes a single
        /// transitionId.
        /// </summary>
        protected LfCycTrans AddLifeCycleStateTransition_(long fromStateId, long toStateId, EnforceChildStateEnum enforceChildState, EnforceContentStateEnum enforceContentState, BumpRevisionEnum bumpRevision, JobSyncPropEnum syncPropOption, FileLinkTypeEnum enforceFileLinkUptodate, FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool useTransitionBasedSecurity, long[] allowedUserIds, long[] deniedUserIds, PropDefCond[] conditions, RuleSet[] peerReviewRuleSets, bool updateItems, bool executePurge, bool extSyncToFM)
        {
            return Service.AddLifeCycleStateTransition(fromStateId, toStateId, enforceChildState, enforceContentState, bumpRevision, syncPropOption, enforceFileLinkUptodate, enforceFileLinkConsumable, enforceChildNotObsoleteState, useTransitionBasedSecurity, allowedUserIds, deniedUserIds, conditions, peerReviewRuleSets, updateItems, executePurge, extSyncToFM);
        }

        /// <summary>
        /// allowedUserIds and deniedUserIds are both long arrays, and enforceFileLinkUptodate and
        /// enforceFileLinkConsumable share FileLinkTypeEnum, so swapping either pair still
        /// compiles.
        /// </summary>
        public virtual LfCycTrans AddLifeCycleStateTransition(long fromStateId, long toStateId, EnforceChildStateEnum enforceChildState, EnforceContentStateEnum enforceContentState, BumpRevisionEnum bumpRevision, JobSyncPropEnum syncPropOption, FileLinkTypeEnum enforceFileLinkUptodate, FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool useTransitionBasedSecurity, long[] allowedUserIds, long[] deniedUserIds, PropDefCond[] conditions, RuleSet[] peerReviewRuleSets, bool updateItems, bool executePurge, bool extSyncToFM)
        {
            return this.AddLifeCycleStateTransition_(fromStateId, toStateId, enforceChildState, enforceContentState, bumpRevision, syncPropOption, enforceFileLinkUptodate, enforceFileLinkConsumable, enforceChildNotObsoleteState, useTransitionBasedSecurity, allowedUserIds, deniedUserIds, conditions, peerReviewRuleSets, updateItems, executePurge, extSyncToFM);
        }

        /// <summary>
        /// Takes only a state id and returns nothing, so the caller sees no result beyond a
        /// possible exception.
        /// </summary>
        protected void ApplyPurgeRestrictOptionToHistory_(long lcStateId)
        {
            Service.ApplyPurgeRestrictOptionToHistory(lcStateId);
        }

        public virtual void ApplyPurgeRestrictOptionToHistory(long lcStateId)
        {
            this.ApplyPurgeRestrictOptionToHistory_(lcStateId);
        }

        /// <summary>
        /// Unlike the single-argument version on the vault service, this passes an entity class id
        /// along with the method names and returns the service's bool array as is.
        /// </summary>
        protected bool[] CheckRolePermissions_(string[] svcMethods, string entityClassId)
        {
            return Service.CheckRolePermissions(svcMethods, entityClassId);
        }

        public virtual bool[] CheckRolePermissions(string[] svcMethods, string entityClassId)
        {
            return this.CheckRolePermissions_(svcMethods, entityClassId);
        }

        /// <summary>
        /// Deletes one definition by id, while the state delete below takes an array.
        /// GetLifeCycleDefinitionDeleteRestrictionsById takes the same kind of lcDefId and returns
        /// BhvDelRestric entries.
        /// </summary>
        protected void DeleteLifeCycleDefinition_(long lcDefId)
        {
            Service.DeleteLifeCycleDefinition(lcDefId);
        }

        public virtual void DeleteLifeCycleDefinition(long lcDefId)
        {
            this.DeleteLifeCycleDefinition_(lcDefId);
        }

        /// <summary>
        /// lcStateIds is passed on with no check for null or empty, so only the wrapped service
        /// decides what those inputs mean.
        /// </summary>
        protected void DeleteLifeCycleStates_(long[] lcStateIds)
        {
            Service.DeleteLifeCycleStates(lcStateIds);
        }

        public virtual void DeleteLifeCycleStates(long[] lcStateIds)
        {
            this.DeleteLifeCycleStates_(lcStateIds);
        }

        /// <summary>
        /// Takes a transition id, the same key that SetLifeCycleStateTransitionNotification and
        /// GetLifeCycleStateTransitionNotificationById use.
        /// </summary>
        protected void DeleteLifeCycleStateTransitionNotification_(long transitionId)
        {
            Service.DeleteLifeCycleStateTransitionNotification(transitionId);
        }

        public virtual void DeleteLifeCycleStateTransitionNotification(long transitionId)
        {
            this.DeleteLifeCycleStateTransitionNotification_(transitionId);
        }

        /// <summary>
        /// Takes no arguments, unlike GetLifeCycleDefinitionsByIds, which takes an array of
        /// definition ids.
        /// </summary>
        protected LfCycDef[] GetAllLifeCycleDefinitions_()
        {
            return Service.GetAllLifeCycleDefinitions();
        }

        public virtual LfCycDef[] GetAllLifeCycleDefinitions()
        {
            return this.GetAllLifeCycleDefinitions_();
        }

        protected LfCycTransNotification[] GetAllLifeCycleNotificationDefs_()
        {
            return Service.GetAllLifeCycleNotificationDefs();
        }

        public virtual LfCycTransNotification[] GetAllLifeCycleNotificationDefs()
        {
            return this.GetAllLifeCycleNotificationDefs_();
        }

        /// <summary>
        /// Returns a long array, the same shape GetLifeCycleStateTransitionsByIds accepts.
        /// </summary>
        protected long[] GetAllowedLifeCycleStateTransitionIds_()
        {
            return Service.GetAllowedLifeCycleStateTransitionIds();
        }

        public virtual long[] GetAllowedLifeCycleStateTransitionIds()
        {
            return this.GetAllowedLifeCycleStateTransitionIds_();
        }

        /// <summary>
        /// This is one of three ACL readers keyed by a lifecycle state id, together with
        /// GetItemToFileLinkACLByLifeCycleStateId and GetStateACLByLifeCycleStateId; each returns
        /// the service's ACL unchanged.
        /// </summary>
        protected ACL GetFolderFileACLByLifeCycleStateId_(long stateId)
        {
            return Service.GetFolderFileACLByLifeCycleStateId(stateId);
        }

        public virtual ACL GetFolderFileACLByLifeCycleStateId(long stateId)
        {
            return this.GetFolderFileACLByLifeCycleStateId_(stateId);
        }

        protected ACL GetItemToFileLinkACLByLifeCycleStateId_(long stateId)
        {
            return Service.GetItemToFileLinkACLByLifeCycleStateId(stateId);
        }

        public virtual ACL GetItemToFileLinkACLByLifeCycleStateId(long stateId)
        {
            return this.GetItemToFileLinkACLByLifeCycleStateId_(stateId);
        }

        /// <summary>
        /// Takes an array of transition ids and returns an array of StringArray.
        /// UpdateLifeCycleStateTransitionJobTypes, at the end of the class, writes job types for
        /// one transition id at a time.
        /// </summary>
        protected StringArray[] GetJobTypesByLifeCycleStateTransitionIds_(long[] transitionIds)
        {
            return Service.GetJobTypesByLifeCycleStateTransitionIds(transitionIds);
        }

        public virtual StringArray[] GetJobTypesByLifeCycleStateTransitionIds(long[] transitionIds)
        {
            return this.GetJobTypesByLifeCycleStateTransitionIds_(transitionIds);
        }

        /// <summary>
        /// Keyed by a definition id, unlike GetLifeCycleStatesByIds, which takes state ids
        /// directly.
        /// </summary>
        protected LfCycState[] GetLatestRevisionLifeCycleStatesByDefinitionId_(long lcDefId)
        {
            return Service.GetLatestRevisionLifeCycleStatesByDefinitionId(lcDefId);
        }

        public virtual LfCycState[] GetLatestRevisionLifeCycleStatesByDefinitionId(long lcDefId)
        {
            return this.GetLatestRevisionLifeCycleStatesByDefinitionId_(lcDefId);
        }

        protected BhvDelRestric[] GetLifeCycleDefinitionDeleteRestrictionsById_(long lcDefId)
        {
            return Service.GetLifeCycleDefinitionDeleteRestrictionsById(lcDefId);
        }

        public virtual BhvDelRestric[] GetLifeCycleDefinitionDeleteRestrictionsById(long lcDefId)
        {
            return this.GetLifeCycleDefinitionDeleteRestrictionsById_(lcDefId);
        }

        protected LfCycDef[] GetLifeCycleDefinitionsByIds_(long[] lcdefIds)
        {
            return Service.GetLifeCycleDefinitionsByIds(lcdefIds);
        }

        public virtual LfCycDef[] GetLifeCycleDefinitionsByIds(long[] lcdefIds)
        {
            return this.GetLifeCycleDefinitionsByIds_(lcdefIds);
        }

        protected LfCycState[] GetLifeCycleStatesByIds_(long[] stateIds)
        {
            return Service.GetLifeCycleStatesByIds(stateIds);
        }

        public virtual LfCycState[] GetLifeCycleStatesByIds(long[] stateIds)
        {
            return this.GetLifeCycleStatesByIds_(stateIds);
        }

        /// <summary>
        /// Returns one notification for a single transition id, while
        /// GetAllLifeCycleNotificationDefs takes no argument and returns an array.
        /// </summary>
        protected LfCycTransNotification GetLifeCycleStateTransitionNotificationById_(long transitionId)
        {
            return Service.GetLifeCycleStateTransitionNotificationById(transitionId);
        }

        public virtual LfCycTransNotification GetLifeCycleStateTransitionNotificationById(long transitionId)
        {
            return this.GetLifeCycleStateTransitionNotificationById_(transitionId);
        }

        protected LfCycTrans[] GetLifeCycleStateTransitionsByIds_(long[] transitionIds)
        {
            return Service.GetLifeCycleStateTransitionsByIds(transitionIds);
        }

        public virtual LfCycTrans[] GetLifeCycleStateTransitionsByIds(long[] transitionIds)
        {
            return this.GetLifeCycleStateTransitionsByIds_(transitionIds);
        }

        protected ACL GetStateACLByLifeCycleStateId_(long stateId)
        {
            return Service.GetStateACLByLifeCycleStateId(stateId);
        }

        public virtual ACL GetStateACLByLifeCycleStateId(long stateId)
        {
            return this.GetStateACLByLifeCycleStateId_(stateId);
        }

        /// <summary>
        /// Returns TransACE entries for one transition. The Add and Update transition methods
        /// instead take the allowed and denied users as plain long arrays.
        /// </summary>
        protected TransACE[] GetTransitionACEsByTransitionId_(long transitionId)
        {
            return Service.GetTransitionACEsByTransitionId(transitionId);
        }

        public virtual TransACE[] GetTransitionACEsByTransitionId(long transitionId)
        {
            return this.GetTransitionACEsByTransitionId_(transitionId);
        }

        /// <summary>
        /// transitionId and emailTemplateId are adjacent long values, and criterias comes before
        /// recipientIds; all five arguments go through by position.
        /// </summary>
        protected LfCycTransNotification SetLifeCycleStateTransitionNotification_(long transitionId, long emailTemplateId, bool enabled, NotifyRecipientCriteria[] criterias, long[] recipientIds)
        {
            return Service.SetLifeCycleStateTransitionNotification(transitionId, emailTemplateId, enabled, criterias, recipientIds);
        }

        public virtual LfCycTransNotification SetLifeCycleStateTransitionNotification(long transitionId, long emailTemplateId, bool enabled, NotifyRecipientCriteria[] criterias, long[] recipientIds)
        {
            return this.SetLifeCycleStateTransitionNotification_(transitionId, emailTemplateId, enabled, criterias, recipientIds);
        }

        /// <summary>
        /// Returns the LfCycDef the service gives back, whose declared properties are Id and
        /// DispName.
        /// </summary>
        protected LfCycDef UpdateLifeCycleDefinition_(long lcdefId, string displayName, string description, SysAclBeh systemAclBehavior)
        {
            return Service.UpdateLifeCycleDefinition(lcdefId, displayName, description, systemAclBehavior);
        }

        public virtual LfCycDef UpdateLifeCycleDefinition(long lcdefId, string displayName, string description, SysAclBeh systemAclBehavior)
        {
            return this.UpdateLifeCycleDefinition_(lcdefId, displayName, description, systemAclBehavior);
        }

        /// <summary>
        /// stateId stands in place of the lcDefId and systemName that AddLifeCycleState takes. The
        /// remaining parameters follow that method's order, except that comments comes before
        /// entries.
        /// </summary>
        protected LfCycState UpdateLifeCycleState_(long stateId, string displayName, string description, int color, bool isDefault, bool useStateBasedSecurity, string[] comments, ACE[] entries, bool isReleasedState, bool isObsoleteState, int displayOrder, RestrictPurgeOption restrictPurgeOption, ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, ACE[] itemToFileLinkSecurityEntries, FolderFileSecurityModeEnum folderFileSecurityMode, ACE[] folderFileSecurityEntries)
        {
            return Service.UpdateLifeCycleState(stateId, displayName, description, color, isDefault, useStateBasedSecurity, comments, entries, isReleasedState, isObsoleteState, displayOrder, restrictPurgeOption, itemToFileLinkSecurityMode, itemToFileLinkSecurityEntries, folderFileSecurityMode, folderFileSecurityEntries);
        }

        public virtual LfCycState UpdateLifeCycleState(long stateId, string displayName, string description, int color, bool isDefault, bool useStateBasedSecurity, string[] comments, ACE[] entries, bool isReleasedState, bool isObsoleteState, int displayOrder, RestrictPurgeOption restrictPurgeOption, ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, ACE[] itemToFileLinkSecurityEntries, FolderFileSecurityModeEnum folderFileSecurityMode, ACE[] folderFileSecurityEntries)
        {
            return this.UpdateLifeCycleState_(stateId, displayName, description, color, isDefault, useStateBasedSecurity, comments, entries, isReleasedState, isObsoleteState, displayOrder, restrictPurgeOption, itemToFileLinkSecurityMode, itemToFileLinkSecurityEntries, folderFileSecurityMode, folderFileSecurityEntries);
        }

        /// <summary>
        /// transBasedSec occupies the slot that useTransitionBasedSecurity has in
        /// AddLifeCycleStateTransition. The tail updateItems, executePurge and extSyncToFM is three
        /// adjacent bools, so their order must match the service's exactly.
        /// </summary>
        protected LfCycTrans UpdateLifeCycleStateTransition_(long transitionId, BumpRevisionEnum bumpRevision, JobSyncPropEnum syncPropOption, EnforceChildStateEnum enforceChildState, EnforceContentStateEnum enforceContentState, FileLinkTypeEnum enforceFileLinkUptodate, FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool transBasedSec, long[] allowedUserIds, long[] deniedUserIds, PropDefCond[] conditions, RuleSet[] peerReviewRuleSets, bool updateItems, bool executePurge, bool extSyncToFM)
        {
            return Service.UpdateLifeCycleStateTransition(transitionId, bumpRevision, syncPropOption, enforceChildState, enforceContentState, enforceFileLinkUptodate, enforceFileLinkConsumable, enforceChildNotObsoleteState, transBasedSec, allowedUserIds, deniedUserIds, conditions, peerReviewRuleSets, updateItems, executePurge, extSyncToFM);
        }

        public virtual LfCycTrans UpdateLifeCycleStateTransition(long transitionId, BumpRevisionEnum bumpRevision, JobSyncPropEnum syncPropOption, EnforceChildStateEnum enforceChildState, EnforceContentStateEnum enforceContentState, FileLinkTypeEnum enforceFileLinkUptodate, FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool transBasedSec, long[] allowedUserIds, long[] deniedUserIds, PropDefCond[] conditions, RuleSet[] peerReviewRuleSets, bool updateItems, bool executePurge, bool extSyncToFM)
        {
            return this.UpdateLifeCycleStateTransition_(transitionId, bumpRevision, syncPropOption, enforceChildState, enforceContentState, enforceFileLinkUptodate, enforceFileLinkConsumable, enforceChildNotObsoleteState, transBasedSec, allowedUserIds, deniedUserIds, conditions, peerReviewRuleSets, updateItems, executePurge, extSyncToFM);
        }

        protected void UpdateLifeCycleStateTransitionJobTypes_(long transitionId, string[] jobTypes)
        {
            Service.UpdateLifeCycleStateTransitionJobTypes(transitionId, jobTypes);
        }

        /// <summary>
        /// jobTypes is passed on as is; nothing here reads the current job types first or merges
        /// them with the new ones.
        /// </summary>
        public virtual void UpdateLifeCycleStateTransitionJobTypes(long transitionId, string[] jobTypes)
        {
            this.UpdateLifeCycleStateTransitionJobTypes_(transitionId, jobTypes);
        }
    }
}
