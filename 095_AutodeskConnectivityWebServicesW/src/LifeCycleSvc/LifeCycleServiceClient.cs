/*
 * Exposes the life-cycle contract operations as ordinary methods of one object. Every operation
 * method forwards its arguments, unchanged and in the order received, to the Channel proxy
 * inherited from WebServiceBaseWCF<LifeCycleService>, and returns that call's result as is. The
 * class keeps no state of its own, so the channel is the only thing the methods share. There is no
 * try/catch, so any exception a channel call throws reaches the caller unchanged. Because the
 * class itself implements LifeCycleService, it can stand wherever that contract interface is
 * expected.
 */
namespace Autodesk.Connectivity.WebServices.WCF.LifeCycleSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the LifeCycleService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class LifeCycleServiceClient : WebServiceBaseWCF<LifeCycleService>, LifeCycleService
    {
        /// <summary>
        /// Passes no base arguments, so the binding and endpoint are whatever the base type's
        /// parameterless constructor sets up.
        /// </summary>
        public LifeCycleServiceClient()
        {
        }

        /// <summary>
        /// Hands binding and remoteAddress to the base constructor unchanged; this class neither
        /// checks them nor keeps its own copy.
        /// </summary>
        public LifeCycleServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public LfCycDef AddLifeCycleDefinition(string systemName, string displayName, string description, SysAclBeh systemAclBehavior)
        {
            return Channel.AddLifeCycleDefinition(systemName, displayName, description, systemAclBehavior);
        }

        /// <summary>
        /// The argument list is long, positional and full of same-typed runs. entries,
        /// itemToFileLinkSecurityEntries and folderFileSecurityEntries are all ACE[]; color and
        /// displayOrder are both int; isDefault, useStateBasedSecurity, isReleasedState and
        /// isObsoleteState are all bool. Swapping two of them still compiles and is sent as given.
        /// Here entries comes before comments, while UpdateLifeCycleState takes comments before
        /// entries.
        /// </summary>
        public LfCycState AddLifeCycleState(long lcDefId, string systemName, string displayName, string description, int color, bool isDefault, bool useStateBasedSecurity, ACE[] entries, string[] comments, bool isReleasedState, bool isObsoleteState, int displayOrder, RestrictPurgeOption restrictPurgeOption, ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, ACE[] itemToFileLinkSecurityEntries, FolderFileSecurityModeEnum folderFileSecurityMode, ACE[] folderFileSecurityEntries)
        {
            return Channel.AddLifeCycleState(lcDefId, systemName, displayName, description, color, isDefault, useStateBasedSecurity, entries, comments, isReleasedState, isObsoleteState, displayOrder, restrictPurgeOption, itemToFileLinkSecurityMode, itemToFileLinkSecurityEntries, folderFileSecurityMode, folderFileSecurityEntries);
        }

        /// <summary>
        /// Several neighbours share a type, so a swap is easy to miss: enforceFileLinkUptodate and
        /// enforceFileLinkConsumable are both FileLinkTypeEnum, allowedUserIds and deniedUserIds
        /// are both long[], and six bool parameters are spread through the list. The enum order
        /// here is enforceChildState, enforceContentState, bumpRevision, syncPropOption, and
        /// UpdateLifeCycleStateTransition does not follow it.
        /// </summary>
        public LfCycTrans AddLifeCycleStateTransition(long fromStateId, long toStateId, EnforceChildStateEnum enforceChildState, EnforceContentStateEnum enforceContentState, BumpRevisionEnum bumpRevision, JobSyncPropEnum syncPropOption, FileLinkTypeEnum enforceFileLinkUptodate, FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool useTransitionBasedSecurity, long[] allowedUserIds, long[] deniedUserIds, PropDefCond[] conditions, RuleSet[] peerReviewRuleSets, bool updateItems, bool executePurge, bool extSyncToFM)
        {
            return Channel.AddLifeCycleStateTransition(fromStateId, toStateId, enforceChildState, enforceContentState, bumpRevision, syncPropOption, enforceFileLinkUptodate, enforceFileLinkConsumable, enforceChildNotObsoleteState, useTransitionBasedSecurity, allowedUserIds, deniedUserIds, conditions, peerReviewRuleSets, updateItems, executePurge, extSyncToFM);
        }

        /// <summary>
        /// With no return value, the caller sees either normal completion or an exception thrown by
        /// the channel.
        /// </summary>
        public void ApplyPurgeRestrictOptionToHistory(long lcStateId)
        {
            Channel.ApplyPurgeRestrictOptionToHistory(lcStateId);
        }

        /// <summary>
        /// The method names and entityClassId go out in one call, and whatever bool array the
        /// channel returns is handed back unaltered, including null.
        /// </summary>
        public bool[] CheckRolePermissions(string[] svcMethods, string entityClassId)
        {
            return Channel.CheckRolePermissions(svcMethods, entityClassId);
        }

        public void DeleteLifeCycleDefinition(long lcDefId)
        {
            Channel.DeleteLifeCycleDefinition(lcDefId);
        }

        /// <summary>
        /// The whole id array goes out in one call; nothing here inspects it, so an empty or null
        /// array is forwarded as it is.
        /// </summary>
        public void DeleteLifeCycleStates(long[] lcStateIds)
        {
            Channel.DeleteLifeCycleStates(lcStateIds);
        }

        public void DeleteLifeCycleStateTransitionNotification(long transitionId)
        {
            Channel.DeleteLifeCycleStateTransitionNotification(transitionId);
        }

        public LfCycDef[] GetAllLifeCycleDefinitions()
        {
            return Channel.GetAllLifeCycleDefinitions();
        }

        public LfCycTransNotification[] GetAllLifeCycleNotificationDefs()
        {
            return Channel.GetAllLifeCycleNotificationDefs();
        }

        public long[] GetAllowedLifeCycleStateTransitionIds()
        {
            return Channel.GetAllowedLifeCycleStateTransitionIds();
        }

        public ACL GetFolderFileACLByLifeCycleStateId(long stateId)
        {
            return Channel.GetFolderFileACLByLifeCycleStateId(stateId);
        }

        public ACL GetItemToFileLinkACLByLifeCycleStateId(long stateId)
        {
            return Channel.GetItemToFileLinkACLByLifeCycleStateId(stateId);
        }

        public StringArray[] GetJobTypesByLifeCycleStateTransitionIds(long[] transitionIds)
        {
            return Channel.GetJobTypesByLifeCycleStateTransitionIds(transitionIds);
        }

        public LfCycState[] GetLatestRevisionLifeCycleStatesByDefinitionId(long lcDefId)
        {
            return Channel.GetLatestRevisionLifeCycleStatesByDefinitionId(lcDefId);
        }

        public BhvDelRestric[] GetLifeCycleDefinitionDeleteRestrictionsById(long lcDefId)
        {
            return Channel.GetLifeCycleDefinitionDeleteRestrictionsById(lcDefId);
        }

        public LfCycDef[] GetLifeCycleDefinitionsByIds(long[] lcdefIds)
        {
            return Channel.GetLifeCycleDefinitionsByIds(lcdefIds);
        }

        public LfCycState[] GetLifeCycleStatesByIds(long[] stateIds)
        {
            return Channel.GetLifeCycleStatesByIds(stateIds);
        }

        public LfCycTransNotification GetLifeCycleStateTransitionNotificationById(long transitionId)
        {
            return Channel.GetLifeCycleStateTransitionNotificationById(transitionId);
        }

        public LfCycTrans[] GetLifeCycleStateTransitionsByIds(long[] transitionIds)
        {
            return Channel.GetLifeCycleStateTransitionsByIds(transitionIds);
        }

        public ACL GetStateACLByLifeCycleStateId(long stateId)
        {
            return Channel.GetStateACLByLifeCycleStateId(stateId);
        }

        public TransACE[] GetTransitionACEsByTransitionId(long transitionId)
        {
            return Channel.GetTransitionACEsByTransitionId(transitionId);
        }

        /// <summary>
        /// criterias and recipientIds are two separate arrays, and this method neither relates them
        /// to each other nor compares their lengths; emailTemplateId and enabled are sent alongside
        /// them unchanged.
        /// </summary>
        public LfCycTransNotification SetLifeCycleStateTransitionNotification(long transitionId, long emailTemplateId, bool enabled, NotifyRecipientCriteria[] criterias, long[] recipientIds)
        {
            return Channel.SetLifeCycleStateTransitionNotification(transitionId, emailTemplateId, enabled, criterias, recipientIds);
        }

        public LfCycDef UpdateLifeCycleDefinition(long lcdefId, string displayName, string description, SysAclBeh systemAclBehavior)
        {
            return Channel.UpdateLifeCycleDefinition(lcdefId, displayName, description, systemAclBehavior);
        }

        /// <summary>
        /// The parameter order differs from AddLifeCycleState: stateId takes the place of lcDefId,
        /// there is no systemName, and comments precedes entries. A call site copied from the add
        /// method therefore needs reordering, and the forwarding line keeps this method's own
        /// order.
        /// </summary>
        public LfCycState UpdateLifeCycleState(long stateId, string displayName, string description, int color, bool isDefault, bool useStateBasedSecurity, string[] comments, ACE[] entries, bool isReleasedState, bool isObsoleteState, int displayOrder, RestrictPurgeOption restrictPurgeOption, ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, ACE[] itemToFileLinkSecurityEntries, FolderFileSecurityModeEnum folderFileSecurityMode, ACE[] folderFileSecurityEntries)
        {
            return Channel.UpdateLifeCycleState(stateId, displayName, description, color, isDefault, useStateBasedSecurity, comments, entries, isReleasedState, isObsoleteState, displayOrder, restrictPurgeOption, itemToFileLinkSecurityMode, itemToFileLinkSecurityEntries, folderFileSecurityMode, folderFileSecurityEntries);
        }

        /// <summary>
        /// Takes bumpRevision and syncPropOption before the two enforce enums, the reverse of
        /// AddLifeCycleStateTransition, and names the transition security flag transBasedSec.
        /// Because these enums are distinct types, a misplaced enum fails to compile, but the runs
        /// of bool and long[] parameters give no such protection.
        /// </summary>
        public LfCycTrans UpdateLifeCycleStateTransition(long transitionId, BumpRevisionEnum bumpRevision, JobSyncPropEnum syncPropOption, EnforceChildStateEnum enforceChildState, EnforceContentStateEnum enforceContentState, FileLinkTypeEnum enforceFileLinkUptodate, FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool transBasedSec, long[] allowedUserIds, long[] deniedUserIds, PropDefCond[] conditions, RuleSet[] peerReviewRuleSets, bool updateItems, bool executePurge, bool extSyncToFM)
        {
            return Channel.UpdateLifeCycleStateTransition(transitionId, bumpRevision, syncPropOption, enforceChildState, enforceContentState, enforceFileLinkUptodate, enforceFileLinkConsumable, enforceChildNotObsoleteState, transBasedSec, allowedUserIds, deniedUserIds, conditions, peerReviewRuleSets, updateItems, executePurge, extSyncToFM);
        }

        public void UpdateLifeCycleStateTransitionJobTypes(long transitionId, string[] jobTypes)
        {
            Channel.UpdateLifeCycleStateTransitionJobTypes(transitionId, jobTypes);
        }
    }
}
