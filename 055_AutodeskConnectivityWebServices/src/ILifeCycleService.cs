/*
 * Declares the lifecycle service as an interface. It covers lifecycle definitions, their states,
 * the transitions between states, per-state ACLs, transition ACEs, transition notifications and
 * the job types tied to transitions. The Add and Update members take long positional parameter
 * lists. Several Update forms order their parameters differently from their Add counterparts, so
 * arguments cannot be copied across by position.
 */
namespace Autodesk.Connectivity.WebServices
{
    public interface ILifeCycleService
    {

        LfCycDef AddLifeCycleDefinition(string systemName, string displayName, string description, SysAclBeh systemAclBehavior);
        /// <summary>
        /// Unlike UpdateLifeCycleState, this takes lcDefId and systemName first and lists entries
        /// before comments. ACE[] and string[] differ, so a swap there fails to compile. The
        /// adjacent bool pairs isDefault/useStateBasedSecurity and isReleasedState/isObsoleteState
        /// can be exchanged without any error.
        /// </summary>
        LfCycState AddLifeCycleState(long lcDefId, string systemName, string displayName, string description, int color, bool isDefault, bool useStateBasedSecurity, ACE[] entries, string[] comments, bool isReleasedState, bool isObsoleteState, int displayOrder, RestrictPurgeOption restrictPurgeOption, ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, ACE[] itemToFileLinkSecurityEntries, FolderFileSecurityModeEnum folderFileSecurityMode, ACE[] folderFileSecurityEntries);
        /// <summary>
        /// enforceChildState and enforceContentState come before bumpRevision and syncPropOption
        /// here, but after them in UpdateLifeCycleStateTransition.
        /// enforceFileLinkUptodate/enforceFileLinkConsumable share FileLinkTypeEnum and
        /// allowedUserIds/deniedUserIds share long[], so exchanging either pair compiles silently,
        /// as does reordering the three trailing bools.
        /// </summary>
        LfCycTrans AddLifeCycleStateTransition(long fromStateId, long toStateId, EnforceChildStateEnum enforceChildState, EnforceContentStateEnum enforceContentState, BumpRevisionEnum bumpRevision, JobSyncPropEnum syncPropOption, FileLinkTypeEnum enforceFileLinkUptodate, FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool useTransitionBasedSecurity, long[] allowedUserIds, long[] deniedUserIds, PropDefCond[] conditions, RuleSet[] peerReviewRuleSets, bool updateItems, bool executePurge, bool extSyncToFM);
        void ApplyPurgeRestrictOptionToHistory(long lcStateId);
        /// <summary>
        /// Unlike CheckRolePermissions in the item and job services, this one also takes an
        /// entityClassId string alongside the method names.
        /// </summary>
        bool[] CheckRolePermissions(string[] svcMethods, string entityClassId);
        void DeleteLifeCycleDefinition(long lcDefId);
        void DeleteLifeCycleStates(long[] lcStateIds);
        void DeleteLifeCycleStateTransitionNotification(long transitionId);
        LfCycDef[] GetAllLifeCycleDefinitions();
        LfCycTransNotification[] GetAllLifeCycleNotificationDefs();
        long[] GetAllowedLifeCycleStateTransitionIds();
        ACL GetFolderFileACLByLifeCycleStateId(long stateId);
        ACL GetItemToFileLinkACLByLifeCycleStateId(long stateId);
        StringArray[] GetJobTypesByLifeCycleStateTransitionIds(long[] transitionIds);
        LfCycState[] GetLatestRevisionLifeCycleStatesByDefinitionId(long lcDefId);
        BhvDelRestric[] GetLifeCycleDefinitionDeleteRestrictionsById(long lcDefId);
        LfCycDef[] GetLifeCycleDefinitionsByIds(long[] lcdefIds);
        LfCycState[] GetLifeCycleStatesByIds(long[] stateIds);
        LfCycTransNotification GetLifeCycleStateTransitionNotificationById(long transitionId);
        LfCycTrans[] GetLifeCycleStateTransitionsByIds(long[] transitionIds);
        ACL GetStateACLByLifeCycleStateId(long stateId);
        TransACE[] GetTransitionACEsByTransitionId(long transitionId);
        LfCycTransNotification SetLifeCycleStateTransitionNotification(long transitionId, long emailTemplateId, bool enabled, NotifyRecipientCriteria[] criterias, long[] recipientIds);
        /// <summary>
        /// No systemName parameter appears here. In this interface only AddLifeCycleDefinition
        /// accepts one.
        /// </summary>
        LfCycDef UpdateLifeCycleDefinition(long lcdefId, string displayName, string description, SysAclBeh systemAclBehavior);
        /// <summary>
        /// There is no lcDefId or systemName here, and comments comes before entries, the reverse
        /// of AddLifeCycleState.
        /// </summary>
        LfCycState UpdateLifeCycleState(long stateId, string displayName, string description, int color, bool isDefault, bool useStateBasedSecurity, string[] comments, ACE[] entries, bool isReleasedState, bool isObsoleteState, int displayOrder, RestrictPurgeOption restrictPurgeOption, ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, ACE[] itemToFileLinkSecurityEntries, FolderFileSecurityModeEnum folderFileSecurityMode, ACE[] folderFileSecurityEntries);
        /// <summary>
        /// Only transitionId identifies the transition. The from and to state ids given to
        /// AddLifeCycleStateTransition have no counterpart here.
        /// </summary>
        LfCycTrans UpdateLifeCycleStateTransition(long transitionId, BumpRevisionEnum bumpRevision, JobSyncPropEnum syncPropOption, EnforceChildStateEnum enforceChildState, EnforceContentStateEnum enforceContentState, FileLinkTypeEnum enforceFileLinkUptodate, FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool transBasedSec, long[] allowedUserIds, long[] deniedUserIds, PropDefCond[] conditions, RuleSet[] peerReviewRuleSets, bool updateItems, bool executePurge, bool extSyncToFM);
        void UpdateLifeCycleStateTransitionJobTypes(long transitionId, string[] jobTypes);
    }
}
