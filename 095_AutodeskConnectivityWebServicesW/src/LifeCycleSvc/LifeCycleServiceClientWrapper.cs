/*
 * Adapts a generated LifeCycleServiceClient to ILifeCycleServiceWebServiceInternal, building on
 * the shared WebServiceClientWrapper base. Every public method follows one pattern. It opens a
 * scope with WebServiceClientOperationWrapper.Create, passing this wrapper, then forwards its
 * arguments unchanged and in the same order to the same-named method on the inherited Service
 * member, and returns that result. The using block disposes the scope object when the call returns
 * or throws, so whatever the scope does brackets exactly one remote call. The class declares no
 * fields; the client factory given to the constructor goes straight to the base.
 */
namespace Autodesk.Connectivity.WebServices.WCF.LifeCycleSvc
{
    #region Usings

    using System;
    using System.ServiceModel;

    using Autodesk.Connectivity.WebServices;
    using Autodesk.Connectivity.WebServices.WCF;

    #endregion Usings

    /// <summary>
    /// Internal, so code outside the assembly cannot name this type and works through the
    /// interfaces it implements; sealed, so the forwarding pattern cannot be overridden per method.
    /// </summary>
    internal sealed class LifeCycleServiceClientWrapper
        : WebServiceClientWrapper<LifeCycleServiceClient, LifeCycleService>, ILifeCycleServiceWebServiceInternal
    {
        #region Methods

        #region Public
        /// <summary>
        /// The factory is handed to the base unchanged and is not invoked here, so building the
        /// wrapper does not by itself call the service.
        /// </summary>
        public LifeCycleServiceClientWrapper(Func<LifeCycleServiceClient> serviceCreator)
            : base(serviceCreator)
        {
        }

        #region ILifeCycleService Members

        /// <summary>
        /// Nothing is validated here: null or empty strings and any SysAclBeh value reach the
        /// service exactly as given, and the definition object it returns is passed back as is.
        /// </summary>
        public Autodesk.Connectivity.WebServices.LfCycDef AddLifeCycleDefinition(string systemName, string displayName, string description, Autodesk.Connectivity.WebServices.SysAclBeh systemAclBehavior)
        {
            // The scope is created before Service is read and stays open until the remote call
            // finishes; moving the call outside the using block would run it outside whatever the
            // scope sets up.
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.AddLifeCycleDefinition(systemName, displayName, description, systemAclBehavior);
            }
        }

        /// <summary>
        /// Seventeen parameters, three of them ACE arrays (entries, itemToFileLinkSecurityEntries,
        /// folderFileSecurityEntries); here entries comes before comments, whereas
        /// UpdateLifeCycleState below takes comments before entries.
        /// </summary>
        public Autodesk.Connectivity.WebServices.LfCycState AddLifeCycleState(long lcDefId, string systemName, string displayName, string description, int color, bool isDefault, bool useStateBasedSecurity, Autodesk.Connectivity.WebServices.ACE[] entries, string[] comments, bool isReleasedState, bool isObsoleteState, int displayOrder, Autodesk.Connectivity.WebServices.RestrictPurgeOption restrictPurgeOption, Autodesk.Connectivity.WebServices.ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, Autodesk.Connectivity.WebServices.ACE[] itemToFileLinkSecurityEntries, Autodesk.Connectivity.WebServices.FolderFileSecurityModeEnum folderFileSecurityMode, Autodesk.Connectivity.WebServices.ACE[] folderFileSecurityEntries)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                // Arguments are positional and several share a type (three ACE arrays, several
                // bools, two security-mode enums next to their arrays), so a swap would still
                // compile but send wrong data; keep this order identical to the service signature.
                return this.Service.AddLifeCycleState(lcDefId, systemName, displayName, description, color, isDefault, useStateBasedSecurity, entries, comments, isReleasedState, isObsoleteState, displayOrder, restrictPurgeOption, itemToFileLinkSecurityMode, itemToFileLinkSecurityEntries, folderFileSecurityMode, folderFileSecurityEntries);
            }
        }

        /// <summary>
        /// Seventeen parameters; enforceFileLinkUptodate and enforceFileLinkConsumable are both
        /// FileLinkTypeEnum, and allowedUserIds and deniedUserIds are both long arrays, so each
        /// pair can be swapped without a compile error.
        /// </summary>
        public Autodesk.Connectivity.WebServices.LfCycTrans AddLifeCycleStateTransition(long fromStateId, long toStateId, Autodesk.Connectivity.WebServices.EnforceChildStateEnum enforceChildState, Autodesk.Connectivity.WebServices.EnforceContentStateEnum enforceContentState, Autodesk.Connectivity.WebServices.BumpRevisionEnum bumpRevision, Autodesk.Connectivity.WebServices.JobSyncPropEnum syncPropOption, Autodesk.Connectivity.WebServices.FileLinkTypeEnum enforceFileLinkUptodate, Autodesk.Connectivity.WebServices.FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool useTransitionBasedSecurity, long[] allowedUserIds, long[] deniedUserIds, Autodesk.Connectivity.WebServices.PropDefCond[] conditions, Autodesk.Connectivity.WebServices.RuleSet[] peerReviewRuleSets, bool updateItems, bool executePurge, bool extSyncToFM)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                // The enforce options come before bumpRevision and syncPropOption here, the
                // reverse of UpdateLifeCycleStateTransition, so code copied between the two calls
                // must be reordered.
                return this.Service.AddLifeCycleStateTransition(fromStateId, toStateId, enforceChildState, enforceContentState, bumpRevision, syncPropOption, enforceFileLinkUptodate, enforceFileLinkConsumable, enforceChildNotObsoleteState, useTransitionBasedSecurity, allowedUserIds, deniedUserIds, conditions, peerReviewRuleSets, updateItems, executePurge, extSyncToFM);
            }
        }

        /// <summary>
        /// Returns nothing; normal completion only means the remote call returned without throwing.
        /// </summary>
        public void ApplyPurgeRestrictOptionToHistory(long lcStateId)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                this.Service.ApplyPurgeRestrictOptionToHistory(lcStateId);
            }
        }

        /// <summary>
        /// The bool array is returned as the service produces it; its length is not checked against
        /// svcMethods here.
        /// </summary>
        public bool[] CheckRolePermissions(string[] svcMethods, string entityClassId)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.CheckRolePermissions(svcMethods, entityClassId);
            }
        }

        public void DeleteLifeCycleDefinition(long lcDefId)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                // No catch surrounds the call, so any exception from the service or channel
                // reaches the caller unchanged after the scope is disposed.
                this.Service.DeleteLifeCycleDefinition(lcDefId);
            }
        }

        public void DeleteLifeCycleStates(long[] lcStateIds)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                this.Service.DeleteLifeCycleStates(lcStateIds);
            }
        }

        public void DeleteLifeCycleStateTransitionNotification(long transitionId)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                this.Service.DeleteLifeCycleStateTransitionNotification(transitionId);
            }
        }

        /// <summary>
        /// Takes no filter; whatever array the service returns, including null, is passed on
        /// unaltered.
        /// </summary>
        public Autodesk.Connectivity.WebServices.LfCycDef[] GetAllLifeCycleDefinitions()
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.GetAllLifeCycleDefinitions();
            }
        }

        public Autodesk.Connectivity.WebServices.LfCycTransNotification[] GetAllLifeCycleNotificationDefs()
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.GetAllLifeCycleNotificationDefs();
            }
        }

        public long[] GetAllowedLifeCycleStateTransitionIds()
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.GetAllowedLifeCycleStateTransitionIds();
            }
        }

        public Autodesk.Connectivity.WebServices.ACL GetFolderFileACLByLifeCycleStateId(long stateId)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.GetFolderFileACLByLifeCycleStateId(stateId);
            }
        }

        public Autodesk.Connectivity.WebServices.ACL GetItemToFileLinkACLByLifeCycleStateId(long stateId)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.GetItemToFileLinkACLByLifeCycleStateId(stateId);
            }
        }

        /// <summary>
        /// The StringArray results are returned without being matched against transitionIds here.
        /// </summary>
        public Autodesk.Connectivity.WebServices.StringArray[] GetJobTypesByLifeCycleStateTransitionIds(long[] transitionIds)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.GetJobTypesByLifeCycleStateTransitionIds(transitionIds);
            }
        }

        public Autodesk.Connectivity.WebServices.LfCycState[] GetLatestRevisionLifeCycleStatesByDefinitionId(long lcDefId)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.GetLatestRevisionLifeCycleStatesByDefinitionId(lcDefId);
            }
        }

        public Autodesk.Connectivity.WebServices.BhvDelRestric[] GetLifeCycleDefinitionDeleteRestrictionsById(long lcDefId)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.GetLifeCycleDefinitionDeleteRestrictionsById(lcDefId);
            }
        }

        /// <summary>
        /// Several ids travel in one remote call rather than one call per id; the returned array is
        /// not compared with lcdefIds here.
        /// </summary>
        public Autodesk.Connectivity.WebServices.LfCycDef[] GetLifeCycleDefinitionsByIds(long[] lcdefIds)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.GetLifeCycleDefinitionsByIds(lcdefIds);
            }
        }

        public Autodesk.Connectivity.WebServices.LfCycState[] GetLifeCycleStatesByIds(long[] stateIds)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.GetLifeCycleStatesByIds(stateIds);
            }
        }

        public Autodesk.Connectivity.WebServices.LfCycTransNotification GetLifeCycleStateTransitionNotificationById(long transitionId)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.GetLifeCycleStateTransitionNotificationById(transitionId);
            }
        }

        public Autodesk.Connectivity.WebServices.LfCycTrans[] GetLifeCycleStateTransitionsByIds(long[] transitionIds)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.GetLifeCycleStateTransitionsByIds(transitionIds);
            }
        }

        public Autodesk.Connectivity.WebServices.ACL GetStateACLByLifeCycleStateId(long stateId)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.GetStateACLByLifeCycleStateId(stateId);
            }
        }

        public Autodesk.Connectivity.WebServices.TransACE[] GetTransitionACEsByTransitionId(long transitionId)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.GetTransitionACEsByTransitionId(transitionId);
            }
        }

        /// <summary>
        /// The criterias and recipientIds arrays are forwarded as given; the notification object
        /// returned is the service's own.
        /// </summary>
        public Autodesk.Connectivity.WebServices.LfCycTransNotification SetLifeCycleStateTransitionNotification(long transitionId, long emailTemplateId, bool enabled, Autodesk.Connectivity.WebServices.NotifyRecipientCriteria[] criterias, long[] recipientIds)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.SetLifeCycleStateTransitionNotification(transitionId, emailTemplateId, enabled, criterias, recipientIds);
            }
        }

        public Autodesk.Connectivity.WebServices.LfCycDef UpdateLifeCycleDefinition(long lcdefId, string displayName, string description, Autodesk.Connectivity.WebServices.SysAclBeh systemAclBehavior)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.UpdateLifeCycleDefinition(lcdefId, displayName, description, systemAclBehavior);
            }
        }

        /// <summary>
        /// Sixteen parameters: no definition id or systemName, since the state is named by stateId,
        /// and comments comes before entries, unlike AddLifeCycleState.
        /// </summary>
        public Autodesk.Connectivity.WebServices.LfCycState UpdateLifeCycleState(long stateId, string displayName, string description, int color, bool isDefault, bool useStateBasedSecurity, string[] comments, Autodesk.Connectivity.WebServices.ACE[] entries, bool isReleasedState, bool isObsoleteState, int displayOrder, Autodesk.Connectivity.WebServices.RestrictPurgeOption restrictPurgeOption, Autodesk.Connectivity.WebServices.ItemToFileSecurityModeEnum itemToFileLinkSecurityMode, Autodesk.Connectivity.WebServices.ACE[] itemToFileLinkSecurityEntries, Autodesk.Connectivity.WebServices.FolderFileSecurityModeEnum folderFileSecurityMode, Autodesk.Connectivity.WebServices.ACE[] folderFileSecurityEntries)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.UpdateLifeCycleState(stateId, displayName, description, color, isDefault, useStateBasedSecurity, comments, entries, isReleasedState, isObsoleteState, displayOrder, restrictPurgeOption, itemToFileLinkSecurityMode, itemToFileLinkSecurityEntries, folderFileSecurityMode, folderFileSecurityEntries);
            }
        }

        /// <summary>
        /// bumpRevision and syncPropOption come first here, and transBasedSec sits where
        /// AddLifeCycleStateTransition has useTransitionBasedSecurity; the order below must match
        /// this list, not the add method's.
        /// </summary>
        public Autodesk.Connectivity.WebServices.LfCycTrans UpdateLifeCycleStateTransition(long transitionId, Autodesk.Connectivity.WebServices.BumpRevisionEnum bumpRevision, Autodesk.Connectivity.WebServices.JobSyncPropEnum syncPropOption, Autodesk.Connectivity.WebServices.EnforceChildStateEnum enforceChildState, Autodesk.Connectivity.WebServices.EnforceContentStateEnum enforceContentState, Autodesk.Connectivity.WebServices.FileLinkTypeEnum enforceFileLinkUptodate, Autodesk.Connectivity.WebServices.FileLinkTypeEnum enforceFileLinkConsumable, bool enforceChildNotObsoleteState, bool transBasedSec, long[] allowedUserIds, long[] deniedUserIds, Autodesk.Connectivity.WebServices.PropDefCond[] conditions, Autodesk.Connectivity.WebServices.RuleSet[] peerReviewRuleSets, bool updateItems, bool executePurge, bool extSyncToFM)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                return this.Service.UpdateLifeCycleStateTransition(transitionId, bumpRevision, syncPropOption, enforceChildState, enforceContentState, enforceFileLinkUptodate, enforceFileLinkConsumable, enforceChildNotObsoleteState, transBasedSec, allowedUserIds, deniedUserIds, conditions, peerReviewRuleSets, updateItems, executePurge, extSyncToFM);
            }
        }

        /// <summary>
        /// The jobTypes array goes to the service as given, including null or empty.
        /// </summary>
        public void UpdateLifeCycleStateTransitionJobTypes(long transitionId, string[] jobTypes)
        {
            using (WebServiceClientOperationWrapper.Create<LifeCycleServiceClient, LifeCycleService>(this))
            {
                this.Service.UpdateLifeCycleStateTransitionJobTypes(transitionId, jobTypes);
            }
        }

        #endregion ILifeCycleService Members

        #endregion Public

        #endregion Methods
    }
}
