/*
 * Wraps the document service extensions client so that folder, file, markup, link, lifecycle,
 * revision and search operations can be called through the internal interfaces the class
 * implements. Each method forwards its arguments unchanged and in order to the same-named
 * operation on the inherited Service member, and returns what that operation returns, or nothing
 * for void operations. Every call is bracketed by a using block over
 * WebServiceClientOperationWrapper.Create(this), which disposes that object after the call
 * completes or throws. No fields are declared here; the client factory given to the constructor is
 * passed on to the generic base class.
 */
using System;

namespace Autodesk.Connectivity.WebServices.WCF.DocumentExSvc
{
    internal sealed class DocumentServiceExtensionsClientWrapper : WebServiceClientWrapper<DocumentServiceExtensionsClient, DocumentServiceExtensions>, IDocumentServiceExtensionsWebServiceInternal, IWebServiceInternal, IDisposable, IDocumentServiceExtensions
    {
        /// <summary>
        /// The factory is only handed to the base class; this constructor neither calls it nor
        /// keeps its own copy.
        /// </summary>
        public DocumentServiceExtensionsClientWrapper(Func<DocumentServiceExtensionsClient> serviceCreator) : base(serviceCreator)
        {
        }

        public Folder AddFolderWithCategory(String name, Int64 parentId, Boolean isLibrary, Int64 categoryId)
        {
            // Creating the scope before touching Service means the remote call always runs inside
            // it, and the return value is produced before the using block disposes the scope.
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.AddFolderWithCategory(name, parentId, isLibrary, categoryId);
            }
        }
        /// <summary>
        /// All ten arguments go through as given, including the upload ticket and the file master
        /// id to copy behaviors from, and nothing here checks that the ticket is set.
        /// </summary>
        public File AddUploadedFileWithBehaviors(Int64 folderId, String fileName, String comment, DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClass, Boolean hidden, ByteArray uploadTicket, Int64 copyBehaviorsFromFileMasterId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.AddUploadedFileWithBehaviors(folderId, fileName, comment, lastWrite, associations, bom, fileClass, hidden, uploadTicket, copyBehaviorsFromFileMasterId);
            }
        }
        public Boolean[] CheckRolePermissions(String[] svcMethods)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.CheckRolePermissions(svcMethods);
            }
        }
        public Markup[] CreateMarkupsForFile(Int64 fileId, MarkupRow[] markups)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.CreateMarkupsForFile(fileId, markups);
            }
        }
        /// <summary>
        /// Markups are addressed by the owning file id plus string markup ids, the same pairing
        /// that GetMarkup and UpdateMarkups take.
        /// </summary>
        public void DeleteMarkups(Int64 fileId, String[] markupIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                Service.DeleteMarkups(fileId, markupIds);
            }
        }
        /// <summary>
        /// The search clause, the filter, the computeFacetValues flag and the file and folder
        /// scopes are forwarded untouched, and nothing here replaces a null scope with a default.
        /// </summary>
        public FacetSet[] FindFileElementFacetSetsBySearchClause(FileElementSrchClause searchClause, FacetSetFilter facetSetFilter, Boolean computeFacetValues, SrchCond[] fileSearchConditions, Int64[] fileIds, Int64[] folderIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.FindFileElementFacetSetsBySearchClause(searchClause, facetSetFilter, computeFacetValues, fileSearchConditions, fileIds, folderIds);
            }
        }
        /// <summary>
        /// Unlike the custom entity search, the bookmark here is an Int32 passed by ref, and
        /// totalHits comes back through an out parameter, so the service call writes both into the
        /// caller's variables.
        /// </summary>
        public FileElement[] FindFileElementsBySearchClause(FileElementSrchClause searchClause, ref Int32 bookmark, SrchCond[] fileSearchConditions, Int64[] fileIds, Int64[] folderIds, out Int32 totalHits)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.FindFileElementsBySearchClause(searchClause, ref bookmark, fileSearchConditions, fileIds, folderIds, out totalHits);
            }
        }
        public Int64[] GetAllowedFileLifeCycleStateTransitionIds()
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetAllowedFileLifeCycleStateTransitionIds();
            }
        }
        public FileRollbackStatus[] GetLifecycleRollbackTargetFiles(Int64[] fileIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetLifecycleRollbackTargetFiles(fileIds);
            }
        }
        public Markup GetMarkup(Int64 fileId, String markupId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetMarkup(fileId, markupId);
            }
        }
        public Markup[] GetMarkupsByFileId(Int64 fileId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetMarkupsByFileId(fileId);
            }
        }
        /// <summary>
        /// The getter and setter for this setting are both plain pass-throughs, so reading back
        /// after SetRestrictFileLifeCycleStateChangeToChangeOrder shows whatever the service
        /// reports, not a copy cached in the wrapper.
        /// </summary>
        public RestrictLifecycleChange GetRestrictFileLifeCycleStateChangeToChangeOrder()
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetRestrictFileLifeCycleStateChangeToChangeOrder();
            }
        }
        /// <summary>
        /// fileIds and maxCkInVerNums are sent as two separate arrays, and their lengths are not
        /// compared here.
        /// </summary>
        public File[] RollbackToTargetFiles(Int64[] fileIds, Int32[] maxCkInVerNums)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.RollbackToTargetFiles(fileIds, maxCkInVerNums);
            }
        }
        public void SetRestrictFileLifeCycleStateChangeToChangeOrder(RestrictLifecycleChange restrictToChangeOrder)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                Service.SetRestrictFileLifeCycleStateChangeToChangeOrder(restrictToChangeOrder);
            }
        }
        /// <summary>
        /// This method and the three lifecycle updates below name their ids as master ids, while
        /// UpdateFileRevisionNumbers and UpdateRevisionDefinitionAndNumbers take fileIds; the
        /// wrapper passes either kind through without converting.
        /// </summary>
        public File[] UpdateFileCategories(Int64[] masterIds, Int64[] categoryIds, String comment)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateFileCategories(masterIds, categoryIds, comment);
            }
        }
        public File[] UpdateFileLifeCycleDefinitions(Int64[] fileMasterIds, Int64[] toLCDefIds, Int64[] toStateIds, String comment)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateFileLifeCycleDefinitions(fileMasterIds, toLCDefIds, toStateIds, comment);
            }
        }
        public File[] UpdateFileLifeCycleStates(Int64[] fileMasterIds, Int64[] toStateIds, String comment)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateFileLifeCycleStates(fileMasterIds, toStateIds, comment);
            }
        }
        public File[] UpdateFileLifeCycleStatesAndRevisions(Int64[] fileMasterIds, Int64[] toStateIds, String[] revNumbers, String comment)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateFileLifeCycleStatesAndRevisions(fileMasterIds, toStateIds, revNumbers, comment);
            }
        }
        public File[] UpdateFileRevisionNumbers(Int64[] fileIds, String[] revNumbers, String comment)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateFileRevisionNumbers(fileIds, revNumbers, comment);
            }
        }
        /// <summary>
        /// The folder updates mirror the custom entity ones (categories, lifecycle definitions and
        /// states, properties and property definitions), and each is a single forwarded call.
        /// </summary>
        public Folder[] UpdateFolderCategories(Int64[] folderIds, Int64[] categoryIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateFolderCategories(folderIds, categoryIds);
            }
        }
        public Folder[] UpdateFolderLifeCycleDefinitions(Int64[] folderIds, Int64[] toLCDefIds, Int64[] toStateIds, String comment)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateFolderLifeCycleDefinitions(folderIds, toLCDefIds, toStateIds, comment);
            }
        }
        public Folder[] UpdateFolderLifeCycleStates(Int64[] folderIds, Int64[] toStateIds, String comment)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateFolderLifeCycleStates(folderIds, toStateIds, comment);
            }
        }
        /// <summary>
        /// Property value updates for folders, and for links in UpdateLinkProperties below, return
        /// nothing, whereas their property definition counterparts return the updated folders or
        /// links.
        /// </summary>
        public void UpdateFolderProperties(Int64[] folderIds, PropInstParamArray[] propValues)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                Service.UpdateFolderProperties(folderIds, propValues);
            }
        }
        public Folder[] UpdateFolderPropertyDefinitions(Int64[] folderIds, Int64[] addedPropDefIds, Int64[] removedPropDefIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateFolderPropertyDefinitions(folderIds, addedPropDefIds, removedPropDefIds);
            }
        }
        public void UpdateLinkProperties(Int64[] linkIds, PropInstParamArray[] propValues)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                Service.UpdateLinkProperties(linkIds, propValues);
            }
        }
        public Lnk[] UpdateLinkPropertyDefinitions(Int64[] linkIds, Int64[] addedPropDefIds, Int64[] removedPropDefIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateLinkPropertyDefinitions(linkIds, addedPropDefIds, removedPropDefIds);
            }
        }
        /// <summary>
        /// markupIds and markups are forwarded as two separate arrays for the one file, and the
        /// wrapper does not pair them up itself.
        /// </summary>
        public Markup[] UpdateMarkups(Int64 fileId, String[] markupIds, MarkupRow[] markups)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateMarkups(fileId, markupIds, markups);
            }
        }
        /// <summary>
        /// This last operation combines revision definition ids with new revision numbers and a
        /// comment, and forwards them the same way as the other revision updates.
        /// </summary>
        public File[] UpdateRevisionDefinitionAndNumbers(Int64[] fileIds, Int64[] revDefIds, String[] revNumbers, String comment)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateRevisionDefinitionAndNumbers(fileIds, revDefIds, revNumbers, comment);
            }
        }
    }
}
