/*
 * Declares the WCF service contract for lifecycle definitions, states, transitions, their ACLs,
 * job types and transition notifications, from which a channel builds SOAP messages. Every
 * operation has an OperationContract whose Action is the contract namespace followed by
 * LifeCycleService/ and the operation name, with Response appended for ReplyAction, and an
 * XmlSerializerFormat attribute, so WCF serializes it with XmlSerializer instead of
 * DataContractSerializer. Parameter names and order shape each request message, so renaming or
 * reordering a parameter changes what the service receives. ConfigurationName is the name endpoint
 * configuration must use to match this contract.
 */
namespace Autodesk.Connectivity.WebServices.WCF.LifeCycleSvc
{
    using System;

    /// <summary>
    /// The service contract of the LifeCycle service: the operations of ILifeCycleService, one message each.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/LifeCycle/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.LifeCycleSvc.LifeCycleService")]
    internal interface LifeCycleService
    {
        /// <summary>
        /// systemName is a parameter only here; UpdateLifeCycleDefinition has none, so through this
        /// contract it is fixed when the definition is created.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/AddLifeCycleDefinition", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/AddLifeCycleDefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LfCycDef AddLifeCycleDefinition(string systemName, string displayName, string description, SysAclBeh systemAclBehavior);

        /// <summary>
        /// Takes seventeen parameters with entries before comments, while UpdateLifeCycleState
        /// lists comments first; three ACE arrays each follow their own security setting.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/AddLifeCycleState", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/AddLifeCycleStateResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LfCycState AddLifeCycleState(long lcDefId, string systemName, string displayName, string description, int color, bool isDefault, bool useStateBasedSecurity, ACE[] entries, string[] comments, bool isReleasedState, bool isObsoleteState, int displayOrder, RestrictPurgeOption restrictPurgeOption, ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, ACE[] itemToFileLinkSecurityEntries, FolderFileSecurityModeEnum folderFileSecurityMode, ACE[] folderFileSecurityEntries);

        /// <summary>
        /// Several neighbours share a type: fromStateId and toStateId, the two FileLinkTypeEnum
        /// values, and allowedUserIds and deniedUserIds. Swapping any pair compiles silently but
        /// changes the transition.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/AddLifeCycleStateTransition", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/AddLifeCycleStateTransitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LfCycTrans AddLifeCycleStateTransition(long fromStateId, long toStateId, EnforceChildStateEnum enforceChildState, EnforceContentStateEnum enforceContentState, BumpRevisionEnum bumpRevision, JobSyncPropEnum syncPropOption, FileLinkTypeEnum enforceFileLinkUptodate, FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool useTransitionBasedSecurity, long[] allowedUserIds, long[] deniedUserIds, PropDefCond[] conditions, RuleSet[] peerReviewRuleSets, bool updateItems, bool executePurge, bool extSyncToFM);

        /// <summary>
        /// Takes only a state id; RestrictPurgeOption is not a parameter here, and in this contract
        /// only AddLifeCycleState and UpdateLifeCycleState carry it.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/ApplyPurgeRestrictOptionToHistory", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/ApplyPurgeRestrictOptionToHistoryResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void ApplyPurgeRestrictOptionToHistory(long lcStateId);

        /// <summary>
        /// Adds entityClassId, whereas the CheckRolePermissions of the job, knowledge library and
        /// knowledge vault clients take svcMethods alone.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/CheckRolePermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods, string entityClassId);

        /// <summary>
        /// Takes the same lcDefId that GetLifeCycleDefinitionDeleteRestrictionsById accepts, so the
        /// two can be called with one id.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/DeleteLifeCycleDefinition", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/DeleteLifeCycleDefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteLifeCycleDefinition(long lcDefId);

        /// <summary>
        /// Takes an array, so several states are named in one message; the contract has no
        /// single-id variant.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/DeleteLifeCycleStates", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/DeleteLifeCycleStatesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteLifeCycleStates(long[] lcStateIds);

        /// <summary>
        /// Keyed by transition id, as are the get and set notification operations; the contract has
        /// no separate notification id.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/DeleteLifeCycleStateTransitionNotification", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/DeleteLifeCycleStateTransitionNotificationResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteLifeCycleStateTransitionNotification(long transitionId);

        /// <summary>
        /// Parameterless and unpaged; every definition the service returns arrives in one array.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetAllLifeCycleDefinitions", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetAllLifeCycleDefinitionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LfCycDef[] GetAllLifeCycleDefinitions();

        /// <summary>
        /// Also parameterless and unpaged, returning all notification definitions in one response.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetAllLifeCycleNotificationDefs", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetAllLifeCycleNotificationDefsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LfCycTransNotification[] GetAllLifeCycleNotificationDefs();

        /// <summary>
        /// Takes no arguments, so the request carries no state or definition filter.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetAllowedLifeCycleStateTransitionIds", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetAllowedLifeCycleStateTransitionIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetAllowedLifeCycleStateTransitionIds();

        /// <summary>
        /// Returns a single ACL for one state id, the folder-file counterpart of
        /// GetStateACLByLifeCycleStateId.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetFolderFileACLByLifeCycleStateId", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetFolderFileACLByLifeCycleStateIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ACL GetFolderFileACLByLifeCycleStateId(long stateId);

        /// <summary>
        /// Returns the item-to-file link ACL for one state id, matching the
        /// itemToFileLinkSecurityEntries argument of the state operations.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetItemToFileLinkACLByLifeCycleStateId", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetItemToFileLinkACLByLifeCycleStateIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ACL GetItemToFileLinkACLByLifeCycleStateId(long stateId);

        /// <summary>
        /// Returns StringArray wrappers, one per transition id, rather than a jagged string array;
        /// UpdateLifeCycleStateTransitionJobTypes sets a flat string[] for one id.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetJobTypesByLifeCycleStateTransitionIds", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetJobTypesByLifeCycleStateTransitionIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        StringArray[] GetJobTypesByLifeCycleStateTransitionIds(long[] transitionIds);

        /// <summary>
        /// Looks states up by definition id; lookups by state id go through
        /// GetLifeCycleStatesByIds.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetLatestRevisionLifeCycleStatesByDefinitionId", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetLatestRevisionLifeCycleStatesByDefinitionIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LfCycState[] GetLatestRevisionLifeCycleStatesByDefinitionId(long lcDefId);

        /// <summary>
        /// Returns an array for one definition id; an empty array and a populated one are both
        /// valid results by type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetLifeCycleDefinitionDeleteRestrictionsById", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetLifeCycleDefinitionDeleteRestrictionsByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BhvDelRestric[] GetLifeCycleDefinitionDeleteRestrictionsById(long lcDefId);

        /// <summary>
        /// The parameter is spelled lcdefIds and serializes under that name, so renaming it alters
        /// the request element.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetLifeCycleDefinitionsByIds", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetLifeCycleDefinitionsByIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LfCycDef[] GetLifeCycleDefinitionsByIds(long[] lcdefIds);

        /// <summary>
        /// Batch lookup; several state ids travel in one request.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetLifeCycleStatesByIds", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetLifeCycleStatesByIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LfCycState[] GetLifeCycleStatesByIds(long[] stateIds);

        /// <summary>
        /// Returns a single notification, keyed by its transition id.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetLifeCycleStateTransitionNotificationById", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetLifeCycleStateTransitionNotificationByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LfCycTransNotification GetLifeCycleStateTransitionNotificationById(long transitionId);

        /// <summary>
        /// Batch lookup of transitions by id in one request.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetLifeCycleStateTransitionsByIds", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetLifeCycleStateTransitionsByIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LfCycTrans[] GetLifeCycleStateTransitionsByIds(long[] transitionIds);

        /// <summary>
        /// Returns the state's own ACL, the counterpart of the entries argument of
        /// AddLifeCycleState.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetStateACLByLifeCycleStateId", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetStateACLByLifeCycleStateIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ACL GetStateACLByLifeCycleStateId(long stateId);

        /// <summary>
        /// Returns TransACE entries rather than an ACL as the state getters do.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetTransitionACEsByTransitionId", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/GetTransitionACEsByTransitionIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        TransACE[] GetTransitionACEsByTransitionId(long transitionId);

        /// <summary>
        /// transitionId and emailTemplateId are adjacent longs, so swapping them compiles silently;
        /// criterias and recipientIds are separate arrays.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/SetLifeCycleStateTransitionNotification", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/SetLifeCycleStateTransitionNotificationResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LfCycTransNotification SetLifeCycleStateTransitionNotification(long transitionId, long emailTemplateId, bool enabled, NotifyRecipientCriteria[] criterias, long[] recipientIds);

        /// <summary>
        /// Takes lcdefId without systemName, so the system name cannot be changed through this
        /// operation.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/UpdateLifeCycleDefinition", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/UpdateLifeCycleDefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LfCycDef UpdateLifeCycleDefinition(long lcdefId, string displayName, string description, SysAclBeh systemAclBehavior);

        /// <summary>
        /// Takes stateId in place of lcDefId and systemName, and puts comments before entries, the
        /// reverse of AddLifeCycleState.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/UpdateLifeCycleState", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/UpdateLifeCycleStateResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LfCycState UpdateLifeCycleState(long stateId, string displayName, string description, int color, bool isDefault, bool useStateBasedSecurity, string[] comments, ACE[] entries, bool isReleasedState, bool isObsoleteState, int displayOrder, RestrictPurgeOption restrictPurgeOption, ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, ACE[] itemToFileLinkSecurityEntries, FolderFileSecurityModeEnum folderFileSecurityMode, ACE[] folderFileSecurityEntries);

        /// <summary>
        /// Puts bumpRevision and syncPropOption before the two enforce-state enums, unlike
        /// AddLifeCycleStateTransition; differing enum types catch that misorder, but not swapped
        /// same-typed pairs.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/UpdateLifeCycleStateTransition", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/UpdateLifeCycleStateTransitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LfCycTrans UpdateLifeCycleStateTransition(long transitionId, BumpRevisionEnum bumpRevision, JobSyncPropEnum syncPropOption, EnforceChildStateEnum enforceChildState, EnforceContentStateEnum enforceContentState, FileLinkTypeEnum enforceFileLinkUptodate, FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool transBasedSec, long[] allowedUserIds, long[] deniedUserIds, PropDefCond[] conditions, RuleSet[] peerReviewRuleSets, bool updateItems, bool executePurge, bool extSyncToFM);

        /// <summary>
        /// Replaces the job types of one transition with a flat string array, per transition id.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/UpdateLifeCycleStateTransitionJobTypes", ReplyAction="http://AutodeskDM/Services/LifeCycle/12/08/2025/LifeCycleService/UpdateLifeCycleStateTransitionJobTypesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateLifeCycleStateTransitionJobTypes(long transitionId, string[] jobTypes);
    }
}
