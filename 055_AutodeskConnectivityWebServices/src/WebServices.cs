#define ENABLE_COMMAND_EVENTS
#define ENABLE_MAIN_SECURITY_SERVICE
#define ENABLE_MAIN_DOCUMENT_SERVICE
#define ENABLE_MAIN_KNOWLEDGE_VAULT_SERVICE
#define ENABLE_MAIN_ITEM_SERVICE
#define ENABLE_FILESTORE_VAULT_SERVICE

using System;
using System.ComponentModel;
using System.IO;
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.Connectivity.WebServices
{
    #region Main services
#if ENABLE_MAIN_SECURITY_SERVICE
    public sealed class SecurityService : SecurityServiceBase
    {
        internal SecurityService(ISecurityServiceWebServiceInternal service) : base(service) { }
    }
#endif

#if ENABLE_MAIN_DOCUMENT_SERVICE
    public sealed class DocumentServiceExtensions : DocumentServiceExtensionsBase
    {
        internal DocumentServiceExtensions(IDocumentServiceExtensionsWebServiceInternal service) : base(service) { }

#if ENABLE_COMMAND_EVENTS

        public static IWebServiceCommandEvents<UpdateFileLifeCycleStateCommandEventArgs> UpdateFileLifecycleStateEvents
        {
            get { return m_updateFileLifecycleStateEvents; }
        }

        public static IWebServiceCommandEvents<UpdateFolderLifeCycleStateCommandEventArgs> UpdateFolderLifecycleStateEvents
        {
            get { return m_updateFolderLifecycleStateEvents; }
        }


        private static readonly WebServiceCommandEvents<AddFileCommandEventArgs> m_addFileEvents = WebServiceCommandEvents<AddFileCommandEventArgs>.Instance;
        private static readonly WebServiceCommandEvents<AddFolderCommandEventArgs> m_addFolderEvents = WebServiceCommandEvents<AddFolderCommandEventArgs>.Instance;
        private static readonly WebServiceCommandEvents<UpdateFileLifeCycleStateCommandEventArgs> m_updateFileLifecycleStateEvents = WebServiceCommandEvents<UpdateFileLifeCycleStateCommandEventArgs>.Instance;
        private static readonly WebServiceCommandEvents<UpdateFolderLifeCycleStateCommandEventArgs> m_updateFolderLifecycleStateEvents = WebServiceCommandEvents<UpdateFolderLifeCycleStateCommandEventArgs>.Instance;

        public override File AddUploadedFileWithBehaviors(long folderId, string fileName, string comment,
            DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClass, bool hidden,
            ByteArray uploadticket, long copyBehaviorsFromFileMasterId)
        {
            var cmdArgs = new AddFileCommandEventArgs(folderId, fileName, comment, lastWrite, associations, bom, fileClass, hidden);
            return this.ExecuteWithEvents(m_addFileEvents, cmdArgs, this.AddUploadedFileWithBehaviors_, folderId, fileName, comment, lastWrite, associations, bom, fileClass, hidden, uploadticket, copyBehaviorsFromFileMasterId);
        }

        public override File[] UpdateFileLifeCycleDefinitions(long[] fileMasterIds, long[] toLCDefIds, long[] toStateIds, string comment)
        {
            var cmdArgs = new UpdateFileLifeCycleStateCommandEventArgs(fileMasterIds, toStateIds, comment);
            return this.ExecuteWithEvents(m_updateFileLifecycleStateEvents, cmdArgs, this.UpdateFileLifeCycleDefinitions_, fileMasterIds, toLCDefIds, toStateIds, comment);
        }

        public override File[] UpdateFileLifeCycleStates(long[] fileMasterIds, long[] toStateIds, string comment)
        {
            var cmdArgs = new UpdateFileLifeCycleStateCommandEventArgs(fileMasterIds, toStateIds, comment);
            return this.ExecuteWithEvents(m_updateFileLifecycleStateEvents, cmdArgs, this.UpdateFileLifeCycleStates_, fileMasterIds, toStateIds, comment);
        }

        public override Folder AddFolderWithCategory(string name, long parentId, bool isLibrary,
            long categoryId)
        {
            var cmdArgs = new AddFolderCommandEventArgs(name, parentId, isLibrary);
            return this.ExecuteWithEvents(m_addFolderEvents, cmdArgs, this.AddFolderWithCategory_, name, parentId, isLibrary, categoryId);
        }

        public override Folder[] UpdateFolderLifeCycleDefinitions(long[] folderIds, long[] toLCDefIds, long[] toStateIds,
            string comment)
        {
            var cmdArgs = new UpdateFolderLifeCycleStateCommandEventArgs(folderIds, toStateIds, comment);
            return this.ExecuteWithEvents(m_updateFolderLifecycleStateEvents, cmdArgs, this.UpdateFolderLifeCycleDefinitions_, folderIds, toLCDefIds, toStateIds, comment);
        }

        public override Folder[] UpdateFolderLifeCycleStates(long[] folderIds, long[] toStateIds, string comment)
        {
            var cmdArgs = new UpdateFolderLifeCycleStateCommandEventArgs(folderIds, toStateIds, comment);
            return this.ExecuteWithEvents(m_updateFolderLifecycleStateEvents, cmdArgs, this.UpdateFolderLifeCycleStates_, folderIds, toStateIds, comment);
        }
#endif
    }
#endif

#if ENABLE_MAIN_KNOWLEDGE_VAULT_SERVICE
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class KnowledgeLibraryService : KnowledgeLibraryServiceBase
    {
        internal KnowledgeLibraryService(IKnowledgeLibraryServiceWebServiceInternal service)
            : base(service)
        {
        }
    }
#endif

#if ENABLE_MAIN_ITEM_SERVICE
    public sealed class ItemService : ItemServiceBase
    {
        internal ItemService(IItemServiceWebServiceInternal service) : base(service) { }

#if ENABLE_COMMAND_EVENTS

        public static IWebServiceCommandEvents<AddItemCommandEventArgs> AddItemEvents
        {
            get { return m_addItemEvents; }
        }

        public static IWebServiceCommandEvents<DeleteItemCommandEventArgs> DeleteItemEvents
        {
            get { return m_deleteItemEvents; }
        }

        public static IWebServiceCommandEvents<EditItemCommandEventArgs> EditItemEvents
        {
            get { return m_editItemEvents; }
        }

        public static IWebServiceCommandEvents<CommitItemCommandEventArgs> CommitItemEvents
        {
            get { return m_commitItemEvents; }
        }

        public static IWebServiceCommandEvents<UpdateItemLifeCycleStateCommandEventArgs> UpdateItemLifecycleStateEvents
        {
            get { return m_updateItemLifecycleStateEvents; }
        }

        public static IWebServiceCommandEvents<PromoteItemCommandEventArgs> PromoteItemEvents
        {
            get { return m_promoteItemEvents; }
        }

        public static IWebServiceCommandEvents<ItemRollbackLifeCycleStateCommandEventArgs> ItemRollbackLifeCycleStatesEvents
        {
            get { return m_itemRollbackLifeCycleStatesEvents; }
        }

        private static readonly WebServiceCommandEvents<AddItemCommandEventArgs> m_addItemEvents = WebServiceCommandEvents<AddItemCommandEventArgs>.Instance;
        private static readonly WebServiceCommandEvents<DeleteItemCommandEventArgs> m_deleteItemEvents = WebServiceCommandEvents<DeleteItemCommandEventArgs>.Instance;
        private static readonly WebServiceCommandEvents<EditItemCommandEventArgs> m_editItemEvents = WebServiceCommandEvents<EditItemCommandEventArgs>.Instance;
        private static readonly WebServiceCommandEvents<CommitItemCommandEventArgs> m_commitItemEvents = WebServiceCommandEvents<CommitItemCommandEventArgs>.Instance;
        private static readonly WebServiceCommandEvents<UpdateItemLifeCycleStateCommandEventArgs> m_updateItemLifecycleStateEvents = WebServiceCommandEvents<UpdateItemLifeCycleStateCommandEventArgs>.Instance;
        private static readonly WebServiceCommandEvents<PromoteItemCommandEventArgs> m_promoteItemEvents = WebServiceCommandEvents<PromoteItemCommandEventArgs>.Instance;
        private static readonly WebServiceCommandEvents<ItemRollbackLifeCycleStateCommandEventArgs> m_itemRollbackLifeCycleStatesEvents = WebServiceCommandEvents<ItemRollbackLifeCycleStateCommandEventArgs>.Instance;

        public override Item AddItemRevision(long categoryId)
        {
            var cmdArgs = new AddItemCommandEventArgs(categoryId);
            return this.ExecuteWithEvents(m_addItemEvents, cmdArgs, this.AddItemRevision_, categoryId);
        }

        public override Item AddItemRevisionWithScheme(long categoryId, long schemeId)
        {
            var cmdArgs = new AddItemCommandEventArgs(categoryId);
            return this.ExecuteWithEvents(m_addItemEvents, cmdArgs, this.AddItemRevisionWithScheme_, categoryId, schemeId);
        }

        public override void DeleteItems(long[] itemMasterIds)
        {
            var cmdArgs = new DeleteItemCommandEventArgs(itemMasterIds);
            this.ExecuteWithEventsA(m_deleteItemEvents, cmdArgs, this.DeleteItems_, itemMasterIds);
        }

        public override void DeleteItemsUnconditional(long[] itemMasterIds)
        {
            var cmdArgs = new DeleteItemCommandEventArgs(itemMasterIds);
            this.ExecuteWithEventsA(m_deleteItemEvents, cmdArgs, this.DeleteItemsUnconditional_, itemMasterIds);
        }

        public override Item[] EditItems(long[] itemRevisionIds)
        {
            var cmdArgs = new EditItemCommandEventArgs(itemRevisionIds);
            return this.ExecuteWithEvents(m_editItemEvents, cmdArgs, this.EditItems_, itemRevisionIds);
        }

        public override void UpdateAndCommitItems(Item[] itemRevisions)
        {
            long[] ids = null;
            if (itemRevisions != null)
            {
                ids = new long[itemRevisions.Length];
                for (int i = 0; i < itemRevisions.Length; ++i)
                {
                    if (itemRevisions[i] != null)
                        ids[i] = itemRevisions[i].RevId;
                    else
                        ids[i] = 0;
                }
            }

            var cmdArgs = new CommitItemCommandEventArgs(ids);
            this.ExecuteWithEventsA(m_commitItemEvents, cmdArgs, this.UpdateAndCommitItems_, itemRevisions);
        }


        public Item[] UpdateItemLifeCycleStates(long[] itemMasterIds, long[] toStateIds, string comment)
        {
            var cmdArgs = new UpdateItemLifeCycleStateCommandEventArgs(itemMasterIds, toStateIds, comment);
            return this.ExecuteWithEvents(m_updateItemLifecycleStateEvents, cmdArgs, this.UpdateItemLifeCycleStates_, itemMasterIds, toStateIds, comment);
        }

        public Item[] UpdateItemLifeCycleDefinitions(long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment)
        {
            var cmdArgs = new UpdateItemLifeCycleStateCommandEventArgs(itemMasterIds, toStateIds, comment);
            return this.ExecuteWithEvents(m_updateItemLifecycleStateEvents, cmdArgs, this.UpdateItemLifeCycleDefinitions_, itemMasterIds, toLCDefIds, toStateIds, comment);
        }

#pragma warning disable CS0672
        public override void AddFilesToPromote(long[] fileIds, ItemAssignAll assignAll, bool autoAssignDuplicates)
        {
            var cmdArgs = new PromoteItemCommandEventArgs(null, fileIds);
            this.ExecuteWithEventsA(m_promoteItemEvents, cmdArgs, this.AddFilesToPromote_, fileIds, assignAll, autoAssignDuplicates);
        }

        public override void UpdatePromoteComponents(long[] itemRevisionIds, ItemAssignAll assignAll, bool autoAssignDuplicates)
        {
            var cmdArgs = new PromoteItemCommandEventArgs(itemRevisionIds, null);
            this.ExecuteWithEventsA(m_promoteItemEvents, cmdArgs, this.UpdatePromoteComponents_, itemRevisionIds, assignAll, autoAssignDuplicates);
        }
#pragma warning restore CS0672

        public override Item ItemRollbackLifeCycleState(long itemIterationID)
        {
            var cmdArgs = new ItemRollbackLifeCycleStateCommandEventArgs(itemIterationID);
            return this.ExecuteWithEvents(m_itemRollbackLifeCycleStatesEvents, cmdArgs, this.ItemRollbackLifeCycleState_, itemIterationID);
        }
#endif
    }
#endif

#if ENABLE_MAIN_DOCUMENT_SERVICE
    public sealed class WinAuthService : WinAuthServiceBase
    {
        internal WinAuthService(IWinAuthServiceWebServiceInternal service) : base(service) { }

        public override Session SignIn(string knowledgeVault, string oldSessionId = null)
        {
            var session = base.SignIn(knowledgeVault, oldSessionId);
            this.OnSetSession(session);
            return session;
        }

        public override Session SignIn2(string oldSessionId = null)
        {
            var session = base.SignIn2(oldSessionId);
            this.OnSetSession(session);
            return session;
        }

        public override Session SignInWithLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId = null)
        {
            var session = base.SignInWithLicense(autodeskIdToken, knowledgeVault, oldSessionId);
            this.OnSetSession(session);
            return session;
        }

        public override Session SignInGetLicense(string knowledgeVault, string oldSessionId = null)
        {
            var session = base.SignInGetLicense(knowledgeVault, oldSessionId);
            this.OnSetSession(session);
            return session;
        }

        public override Session SignInReadOnly(string knowledgeVault, string oldSessionId = null)
        {
            var session = base.SignInReadOnly(knowledgeVault, oldSessionId);
            this.OnSetSession(session);
            return session;
        }
    }
#endif

#if ENABLE_MAIN_KNOWLEDGE_VAULT_SERVICE
    public sealed class KnowledgeVaultService : KnowledgeVaultServiceBase
    {
        internal KnowledgeVaultService(IKnowledgeVaultServiceWebServiceInternal service) : base(service) { }
    }
#endif

#if ENABLE_MAIN_ITEM_SERVICE
    public sealed class PackageService : PackageServiceBase
    {
        internal PackageService(IPackageServiceWebServiceInternal service) : base(service) { }
    }
#endif

#if ENABLE_MAIN_ITEM_SERVICE
    public sealed class LifeCycleService : LifeCycleServiceBase
    {
        internal LifeCycleService(ILifeCycleServiceWebServiceInternal service) : base(service) { }
    }
#endif

    public sealed class PropertyService : PropertyServiceBase
    {
        internal PropertyService(IPropertyServiceWebServiceInternal service) : base(service) { }
    }

    public sealed class RevisionService : RevisionServiceBase
    {
        internal RevisionService(IRevisionServiceWebServiceInternal service) : base(service) { }
    }

#if ENABLE_MAIN_ITEM_SERVICE
    public sealed class NumberingService : NumberingServiceBase
    {
        internal NumberingService(INumberingServiceWebServiceInternal service) : base(service) { }
    }
#endif

    public sealed class ReplicationService : ReplicationServiceBase
    {
        internal ReplicationService(IReplicationServiceWebServiceInternal service) : base(service) { }
    }

#if ENABLE_FILESTORE_VAULT_SERVICE
    public sealed class FilestoreVaultService : FilestoreVaultServiceBase
    {
        internal FilestoreVaultService(IFilestoreVaultServiceWebServiceInternal service) : base(service) { }
    }
#endif

    public sealed partial class FilestoreService : FilestoreServiceBase
    {
        internal FilestoreService(IFilestoreServiceWebServiceInternal service) : base(service) { }
    }

    public sealed class JobService : JobServiceBase
    {
        internal JobService(IJobServiceWebServiceInternal service) : base(service) { }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class SharePointService : SharePointServiceBase
    {
        internal SharePointService(ISharePointServiceWebServiceInternal service) : base(service) { }
    }

    public sealed class IdentificationService : IdentificationServiceBase
    {
        internal IdentificationService(IIdentificationServiceWebServiceInternal service) : base(service) { }

        protected override bool RequireLicense
        {
            get { return false; }
        }
    }

    public sealed class InformationService : InformationServiceBase
    {
        internal InformationService(IInformationServiceWebServiceInternal service) : base(service) { }

        protected override bool RequireLicense
        {
            get { return false; }
        }
    }

    public sealed class ForumService : ForumServiceBase
    {
        internal ForumService(IForumServiceWebServiceInternal service) : base(service) { }
    }
    #endregion
}
