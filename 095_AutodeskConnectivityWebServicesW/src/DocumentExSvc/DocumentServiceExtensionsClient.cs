/*
 * Implements the DocumentEx contract as a client proxy. Each public method passes its arguments,
 * unchanged and in the same order, to the Channel inherited from WebServiceBaseWCF and returns the
 * channel's result as is. The class holds no fields and adds no checks, retries or caching, so
 * every call is exactly one channel call. No method catches anything, so any exception from the
 * channel reaches the caller untouched. Endpoint setup belongs to the two constructors and the
 * base class.
 */
namespace Autodesk.Connectivity.WebServices.WCF.DocumentExSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the DocumentServiceExtensions contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class DocumentServiceExtensionsClient : WebServiceBaseWCF<DocumentServiceExtensions>, DocumentServiceExtensions
    {
        /// <summary>
        /// Leaves binding and endpoint entirely to the base class's parameterless constructor; this
        /// class adds nothing to that path.
        /// </summary>
        public DocumentServiceExtensionsClient()
        {
        }

        /// <summary>
        /// Hands binding and remoteAddress straight to the base constructor, for callers that build
        /// the endpoint in code instead of using the parameterless path.
        /// </summary>
        public DocumentServiceExtensionsClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public Folder AddFolderWithCategory(String name, Int64 parentId, Boolean isLibrary, Int64 categoryId)
        {
            // The contract is implemented publicly, so calls through the class type and through
            // the DocumentServiceExtensions interface end in this same channel call.
            return Channel.AddFolderWithCategory(name, parentId, isLibrary, categoryId);
        }

        public File AddUploadedFileWithBehaviors(Int64 folderId, String fileName, String comment, DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClass, Boolean hidden, ByteArray uploadTicket, Int64 copyBehaviorsFromFileMasterId)
        {
            // Forwards all ten arguments in contract order. Since several are Int64, Boolean or
            // arrays with no check here, a swapped argument of the same type passes straight
            // through to the service.
            return Channel.AddUploadedFileWithBehaviors(folderId, fileName, comment, lastWrite, associations, bom, fileClass, hidden, uploadTicket, copyBehaviorsFromFileMasterId);
        }

        public Boolean[] CheckRolePermissions(String[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        public Markup[] CreateMarkupsForFile(Int64 fileId, MarkupRow[] markups)
        {
            return Channel.CreateMarkupsForFile(fileId, markups);
        }

        public void DeleteMarkups(Int64 fileId, String[] markupIds)
        {
            // The void operations still wait for the service's reply, because the contract does
            // not mark them one-way. A fault therefore shows up here as an exception.
            Channel.DeleteMarkups(fileId, markupIds);
        }

        public FacetSet[] FindFileElementFacetSetsBySearchClause(FileElementSrchClause searchClause, FacetSetFilter facetSetFilter, Boolean computeFacetValues, SrchCond[] fileSearchConditions, Int64[] fileIds, Int64[] folderIds)
        {
            return Channel.FindFileElementFacetSetsBySearchClause(searchClause, facetSetFilter, computeFacetValues, fileSearchConditions, fileIds, folderIds);
        }

        public FileElement[] FindFileElementsBySearchClause(FileElementSrchClause searchClause, ref Int32 bookmark, SrchCond[] fileSearchConditions, Int64[] fileIds, Int64[] folderIds, out Int32 totalHits)
        {
            // bookmark and totalHits are passed on with ref and out. When this method returns,
            // bookmark holds the value from the reply and totalHits has been set by the channel.
            return Channel.FindFileElementsBySearchClause(searchClause, ref bookmark, fileSearchConditions, fileIds, folderIds, out totalHits);
        }

        public Int64[] GetAllowedFileLifeCycleStateTransitionIds()
        {
            return Channel.GetAllowedFileLifeCycleStateTransitionIds();
        }

        public FileRollbackStatus[] GetLifecycleRollbackTargetFiles(Int64[] fileIds)
        {
            return Channel.GetLifecycleRollbackTargetFiles(fileIds);
        }

        public Markup GetMarkup(Int64 fileId, String markupId)
        {
            return Channel.GetMarkup(fileId, markupId);
        }

        public Markup[] GetMarkupsByFileId(Int64 fileId)
        {
            return Channel.GetMarkupsByFileId(fileId);
        }

        public RestrictLifecycleChange GetRestrictFileLifeCycleStateChangeToChangeOrder()
        {
            return Channel.GetRestrictFileLifeCycleStateChangeToChangeOrder();
        }

        public File[] RollbackToTargetFiles(Int64[] fileIds, Int32[] maxCkInVerNums)
        {
            // Both arrays go to the channel as given. This client never compares their lengths, so
            // any mismatch is for the service to handle.
            return Channel.RollbackToTargetFiles(fileIds, maxCkInVerNums);
        }

        public void SetRestrictFileLifeCycleStateChangeToChangeOrder(RestrictLifecycleChange restrictToChangeOrder)
        {
            // Writes the setting and keeps no copy. A later
            // GetRestrictFileLifeCycleStateChangeToChangeOrder call asks the service again rather
            // than reading anything stored here.
            Channel.SetRestrictFileLifeCycleStateChangeToChangeOrder(restrictToChangeOrder);
        }

        public File[] UpdateFileCategories(Int64[] masterIds, Int64[] categoryIds, String comment)
        {
            return Channel.UpdateFileCategories(masterIds, categoryIds, comment);
        }

        public File[] UpdateFileLifeCycleDefinitions(Int64[] fileMasterIds, Int64[] toLCDefIds, Int64[] toStateIds, String comment)
        {
            return Channel.UpdateFileLifeCycleDefinitions(fileMasterIds, toLCDefIds, toStateIds, comment);
        }

        public File[] UpdateFileLifeCycleStates(Int64[] fileMasterIds, Int64[] toStateIds, String comment)
        {
            return Channel.UpdateFileLifeCycleStates(fileMasterIds, toStateIds, comment);
        }

        public File[] UpdateFileLifeCycleStatesAndRevisions(Int64[] fileMasterIds, Int64[] toStateIds, String[] revNumbers, String comment)
        {
            return Channel.UpdateFileLifeCycleStatesAndRevisions(fileMasterIds, toStateIds, revNumbers, comment);
        }

        public File[] UpdateFileRevisionNumbers(Int64[] fileIds, String[] revNumbers, String comment)
        {
            return Channel.UpdateFileRevisionNumbers(fileIds, revNumbers, comment);
        }

        public Folder[] UpdateFolderCategories(Int64[] folderIds, Int64[] categoryIds)
        {
            return Channel.UpdateFolderCategories(folderIds, categoryIds);
        }

        public Folder[] UpdateFolderLifeCycleDefinitions(Int64[] folderIds, Int64[] toLCDefIds, Int64[] toStateIds, String comment)
        {
            return Channel.UpdateFolderLifeCycleDefinitions(folderIds, toLCDefIds, toStateIds, comment);
        }

        public Folder[] UpdateFolderLifeCycleStates(Int64[] folderIds, Int64[] toStateIds, String comment)
        {
            return Channel.UpdateFolderLifeCycleStates(folderIds, toStateIds, comment);
        }

        public void UpdateFolderProperties(Int64[] folderIds, PropInstParamArray[] propValues)
        {
            // Returns nothing because the contract operation is void. There is no updated folder
            // list to hand back.
            Channel.UpdateFolderProperties(folderIds, propValues);
        }

        public Folder[] UpdateFolderPropertyDefinitions(Int64[] folderIds, Int64[] addedPropDefIds, Int64[] removedPropDefIds)
        {
            return Channel.UpdateFolderPropertyDefinitions(folderIds, addedPropDefIds, removedPropDefIds);
        }

        public void UpdateLinkProperties(Int64[] linkIds, PropInstParamArray[] propValues)
        {
            Channel.UpdateLinkProperties(linkIds, propValues);
        }

        public Lnk[] UpdateLinkPropertyDefinitions(Int64[] linkIds, Int64[] addedPropDefIds, Int64[] removedPropDefIds)
        {
            return Channel.UpdateLinkPropertyDefinitions(linkIds, addedPropDefIds, removedPropDefIds);
        }

        public Markup[] UpdateMarkups(Int64 fileId, String[] markupIds, MarkupRow[] markups)
        {
            // markupIds and markups are forwarded separately with the single fileId, and the
            // client does not line them up.
            return Channel.UpdateMarkups(fileId, markupIds, markups);
        }

        public File[] UpdateRevisionDefinitionAndNumbers(Int64[] fileIds, Int64[] revDefIds, String[] revNumbers, String comment)
        {
            // Like every method in this class, this one makes one channel call per invocation,
            // whatever the size of the arrays passed.
            return Channel.UpdateRevisionDefinitionAndNumbers(fileIds, revDefIds, revNumbers, comment);
        }
    }
}
