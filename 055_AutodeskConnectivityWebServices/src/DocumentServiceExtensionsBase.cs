/*
 * Wraps one document-extensions service object so that each operation passes through two layers
 * before it reaches that object. The first layer is a public virtual method, which a subclass may
 * override. The second is a protected non-virtual method, which calls the matching member of
 * Service with the same arguments in the same order. No fields are declared here: the constructor
 * hands the service object to the base class, and every later call goes through the inherited
 * Service member. No member adds checks, catches or conversions, so arguments, ref and out values,
 * results and exceptions pass through unchanged.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class DocumentServiceExtensionsBase : ServiceBase<IDocumentServiceExtensions>, IDocumentServiceExtensionsWebService, IWebService, IDocumentServiceExtensions
    {
        /// <summary>
        /// The one service object fills both base constructor parameters, so its declared type must
        /// be assignable to what each of those parameters expects. Through this constructor a
        /// subclass cannot supply two different objects.
        /// </summary>
        protected DocumentServiceExtensionsBase(IDocumentServiceExtensionsWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// Because this method is non-virtual, it calls Service.AddFolderWithCategory even when the
        /// public method below is overridden. An override can call it to get the plain forwarded
        /// result; calling the public method from inside that override would recurse into the
        /// override itself.
        /// </summary>
        protected Folder AddFolderWithCategory_(String name, Int64 parentId, Boolean isLibrary, Int64 categoryId)
        {
            return Service.AddFolderWithCategory(name, parentId, isLibrary, categoryId);
        }

        /// <summary>
        /// Overriding this changes the result for every caller, including callers holding the
        /// object only as IDocumentServiceExtensions. The interface call dispatches to the most
        /// derived override of this virtual method.
        /// </summary>
        public virtual Folder AddFolderWithCategory(String name, Int64 parentId, Boolean isLibrary, Int64 categoryId)
        {
            return this.AddFolderWithCategory_(name, parentId, isLibrary, categoryId);
        }

        /// <summary>
        /// The ten arguments are forwarded by position, so their order must match the Service
        /// signature exactly. fileName and comment are neighbouring String parameters, so swapping
        /// them would still compile and silently exchange the values.
        /// </summary>
        protected File AddUploadedFileWithBehaviors_(Int64 folderId, String fileName, String comment, DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClass, Boolean hidden, ByteArray uploadTicket, Int64 copyBehaviorsFromFileMasterId)
        {
            return Service.AddUploadedFileWithBehaviors(folderId, fileName, comment, lastWrite, associations, bom, fileClass, hidden, uploadTicket, copyBehaviorsFromFileMasterId);
        }

        public virtual File AddUploadedFileWithBehaviors(Int64 folderId, String fileName, String comment, DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClass, Boolean hidden, ByteArray uploadTicket, Int64 copyBehaviorsFromFileMasterId)
        {
            return this.AddUploadedFileWithBehaviors_(folderId, fileName, comment, lastWrite, associations, bom, fileClass, hidden, uploadTicket, copyBehaviorsFromFileMasterId);
        }

        /// <summary>
        /// The array from Service is returned as it is. Nothing here relates its length or order to
        /// svcMethods, so reading one flag per requested name relies on Service.
        /// </summary>
        protected Boolean[] CheckRolePermissions_(String[] svcMethods)
        {
            return Service.CheckRolePermissions(svcMethods);
        }

        public virtual Boolean[] CheckRolePermissions(String[] svcMethods)
        {
            return this.CheckRolePermissions_(svcMethods);
        }

        /// <summary>
        /// fileId and the markups array reference go to Service untouched. The returned Markup
        /// array comes straight from Service and is not matched against the input rows here.
        /// </summary>
        protected Markup[] CreateMarkupsForFile_(Int64 fileId, MarkupRow[] markups)
        {
            return Service.CreateMarkupsForFile(fileId, markups);
        }

        public virtual Markup[] CreateMarkupsForFile(Int64 fileId, MarkupRow[] markups)
        {
            return this.CreateMarkupsForFile_(fileId, markups);
        }

        /// <summary>
        /// There is no result to pass back. Any exception thrown by Service reaches the caller
        /// unchanged, because nothing in either layer catches it.
        /// </summary>
        protected void DeleteMarkups_(Int64 fileId, String[] markupIds)
        {
            Service.DeleteMarkups(fileId, markupIds);
        }

        public virtual void DeleteMarkups(Int64 fileId, String[] markupIds)
        {
            this.DeleteMarkups_(fileId, markupIds);
        }

        /// <summary>
        /// The three filters (search conditions, file ids and folder ids) are passed as given. Null
        /// or empty arrays reach Service without substitution, and Service alone decides what they
        /// mean.
        /// </summary>
        protected FacetSet[] FindFileElementFacetSetsBySearchClause_(FileElementSrchClause searchClause, FacetSetFilter facetSetFilter, Boolean computeFacetValues, SrchCond[] fileSearchConditions, Int64[] fileIds, Int64[] folderIds)
        {
            return Service.FindFileElementFacetSetsBySearchClause(searchClause, facetSetFilter, computeFacetValues, fileSearchConditions, fileIds, folderIds);
        }

        public virtual FacetSet[] FindFileElementFacetSetsBySearchClause(FileElementSrchClause searchClause, FacetSetFilter facetSetFilter, Boolean computeFacetValues, SrchCond[] fileSearchConditions, Int64[] fileIds, Int64[] folderIds)
        {
            return this.FindFileElementFacetSetsBySearchClause_(searchClause, facetSetFilter, computeFacetValues, fileSearchConditions, fileIds, folderIds);
        }

        /// <summary>
        /// bookmark is passed by ref through both layers, so a value Service writes into it lands
        /// in the caller's own variable. totalHits is an out parameter, and the Service call
        /// assigns it before this method returns, as C# requires.
        /// </summary>
        protected FileElement[] FindFileElementsBySearchClause_(FileElementSrchClause searchClause, ref Int32 bookmark, SrchCond[] fileSearchConditions, Int64[] fileIds, Int64[] folderIds, out Int32 totalHits)
        {
            return Service.FindFileElementsBySearchClause(searchClause, ref bookmark, fileSearchConditions, fileIds, folderIds, out totalHits);
        }

        /// <summary>
        /// An override that changes bookmark before calling the underscore method changes what
        /// Service receives. An override that returns without calling it must assign totalHits
        /// itself, or it will not compile.
        /// </summary>
        public virtual FileElement[] FindFileElementsBySearchClause(FileElementSrchClause searchClause, ref Int32 bookmark, SrchCond[] fileSearchConditions, Int64[] fileIds, Int64[] folderIds, out Int32 totalHits)
        {
            return this.FindFileElementsBySearchClause_(searchClause, ref bookmark, fileSearchConditions, fileIds, folderIds, out totalHits);
        }

        /// <summary>
        /// With no arguments, the returned ids depend only on Service and any context it holds.
        /// </summary>
        protected Int64[] GetAllowedFileLifeCycleStateTransitionIds_()
        {
            return Service.GetAllowedFileLifeCycleStateTransitionIds();
        }

        public virtual Int64[] GetAllowedFileLifeCycleStateTransitionIds()
        {
            return this.GetAllowedFileLifeCycleStateTransitionIds_();
        }

        /// <summary>
        /// The fileIds reference goes to Service as it is. No sorting, de-duplication or null check
        /// happens in this layer.
        /// </summary>
        protected FileRollbackStatus[] GetLifecycleRollbackTargetFiles_(Int64[] fileIds)
        {
            return Service.GetLifecycleRollbackTargetFiles(fileIds);
        }

        public virtual FileRollbackStatus[] GetLifecycleRollbackTargetFiles(Int64[] fileIds)
        {
            return this.GetLifecycleRollbackTargetFiles_(fileIds);
        }

        /// <summary>
        /// markupId is a String rather than a numeric id, and it is forwarded together with fileId
        /// without any format check.
        /// </summary>
        protected Markup GetMarkup_(Int64 fileId, String markupId)
        {
            return Service.GetMarkup(fileId, markupId);
        }

        public virtual Markup GetMarkup(Int64 fileId, String markupId)
        {
            return this.GetMarkup_(fileId, markupId);
        }

        protected Markup[] GetMarkupsByFileId_(Int64 fileId)
        {
            return Service.GetMarkupsByFileId(fileId);
        }

        public virtual Markup[] GetMarkupsByFileId(Int64 fileId)
        {
            return this.GetMarkupsByFileId_(fileId);
        }

        /// <summary>
        /// The getter here and the setter further down both go to the same Service object. A value
        /// set through one is visible through the other only as far as Service keeps it.
        /// </summary>
        protected RestrictLifecycleChange GetRestrictFileLifeCycleStateChangeToChangeOrder_()
        {
            return Service.GetRestrictFileLifeCycleStateChangeToChangeOrder();
        }

        public virtual RestrictLifecycleChange GetRestrictFileLifeCycleStateChangeToChangeOrder()
        {
            return this.GetRestrictFileLifeCycleStateChangeToChangeOrder_();
        }

        /// <summary>
        /// fileIds and maxCkInVerNums are forwarded as the same array references without comparing
        /// their lengths. Any pairing of entries by index is left to Service.
        /// </summary>
        protected File[] RollbackToTargetFiles_(Int64[] fileIds, Int32[] maxCkInVerNums)
        {
            return Service.RollbackToTargetFiles(fileIds, maxCkInVerNums);
        }

        public virtual File[] RollbackToTargetFiles(Int64[] fileIds, Int32[] maxCkInVerNums)
        {
            return this.RollbackToTargetFiles_(fileIds, maxCkInVerNums);
        }

        /// <summary>
        /// This void forward returns nothing to confirm the change. A caller that needs the stored
        /// value can read it back with the getter above.
        /// </summary>
        protected void SetRestrictFileLifeCycleStateChangeToChangeOrder_(RestrictLifecycleChange restrictToChangeOrder)
        {
            Service.SetRestrictFileLifeCycleStateChangeToChangeOrder(restrictToChangeOrder);
        }

        public virtual void SetRestrictFileLifeCycleStateChangeToChangeOrder(RestrictLifecycleChange restrictToChangeOrder)
        {
            this.SetRestrictFileLifeCycleStateChangeToChangeOrder_(restrictToChangeOrder);
        }

        /// <summary>
        /// masterIds and categoryIds travel as separate arrays with no length comparison here.
        /// comment is passed even when it is null or empty.
        /// </summary>
        protected File[] UpdateFileCategories_(Int64[] masterIds, Int64[] categoryIds, String comment)
        {
            return Service.UpdateFileCategories(masterIds, categoryIds, comment);
        }

        public virtual File[] UpdateFileCategories(Int64[] masterIds, Int64[] categoryIds, String comment)
        {
            return this.UpdateFileCategories_(masterIds, categoryIds, comment);
        }

        /// <summary>
        /// Three id arrays plus the comment reach Service unchanged. An override that needs to
        /// validate them before sending must do so before it calls the underscore method.
        /// </summary>
        protected File[] UpdateFileLifeCycleDefinitions_(Int64[] fileMasterIds, Int64[] toLCDefIds, Int64[] toStateIds, String comment)
        {
            return Service.UpdateFileLifeCycleDefinitions(fileMasterIds, toLCDefIds, toStateIds, comment);
        }

        public virtual File[] UpdateFileLifeCycleDefinitions(Int64[] fileMasterIds, Int64[] toLCDefIds, Int64[] toStateIds, String comment)
        {
            return this.UpdateFileLifeCycleDefinitions_(fileMasterIds, toLCDefIds, toStateIds, comment);
        }

        /// <summary>
        /// fileMasterIds and toStateIds are forwarded by position. Swapping the two Int64 arrays
        /// would still compile, so argument order matters.
        /// </summary>
        protected File[] UpdateFileLifeCycleStates_(Int64[] fileMasterIds, Int64[] toStateIds, String comment)
        {
            return Service.UpdateFileLifeCycleStates(fileMasterIds, toStateIds, comment);
        }

        public virtual File[] UpdateFileLifeCycleStates(Int64[] fileMasterIds, Int64[] toStateIds, String comment)
        {
            return this.UpdateFileLifeCycleStates_(fileMasterIds, toStateIds, comment);
        }

        /// <summary>
        /// revNumbers is a String array alongside the two Int64 arrays, and it reaches Service with
        /// no parsing or trimming here.
        /// </summary>
        protected File[] UpdateFileLifeCycleStatesAndRevisions_(Int64[] fileMasterIds, Int64[] toStateIds, String[] revNumbers, String comment)
        {
            return Service.UpdateFileLifeCycleStatesAndRevisions(fileMasterIds, toStateIds, revNumbers, comment);
        }

        public virtual File[] UpdateFileLifeCycleStatesAndRevisions(Int64[] fileMasterIds, Int64[] toStateIds, String[] revNumbers, String comment)
        {
            return this.UpdateFileLifeCycleStatesAndRevisions_(fileMasterIds, toStateIds, revNumbers, comment);
        }

        /// <summary>
        /// The revision strings go through without any check of their format. The File array
        /// returned comes straight from Service.
        /// </summary>
        protected File[] UpdateFileRevisionNumbers_(Int64[] fileIds, String[] revNumbers, String comment)
        {
            return Service.UpdateFileRevisionNumbers(fileIds, revNumbers, comment);
        }

        public virtual File[] UpdateFileRevisionNumbers(Int64[] fileIds, String[] revNumbers, String comment)
        {
            return this.UpdateFileRevisionNumbers_(fileIds, revNumbers, comment);
        }

        /// <summary>
        /// This method takes no comment, unlike the file category update above. Both arrays are
        /// forwarded as given.
        /// </summary>
        protected Folder[] UpdateFolderCategories_(Int64[] folderIds, Int64[] categoryIds)
        {
            return Service.UpdateFolderCategories(folderIds, categoryIds);
        }

        public virtual Folder[] UpdateFolderCategories(Int64[] folderIds, Int64[] categoryIds)
        {
            return this.UpdateFolderCategories_(folderIds, categoryIds);
        }

        /// <summary>
        /// These parameters match those of the file lifecycle definition update, but the method
        /// calls a separate Service member for folders and returns Folder objects.
        /// </summary>
        protected Folder[] UpdateFolderLifeCycleDefinitions_(Int64[] folderIds, Int64[] toLCDefIds, Int64[] toStateIds, String comment)
        {
            return Service.UpdateFolderLifeCycleDefinitions(folderIds, toLCDefIds, toStateIds, comment);
        }

        public virtual Folder[] UpdateFolderLifeCycleDefinitions(Int64[] folderIds, Int64[] toLCDefIds, Int64[] toStateIds, String comment)
        {
            return this.UpdateFolderLifeCycleDefinitions_(folderIds, toLCDefIds, toStateIds, comment);
        }

        /// <summary>
        /// folderIds and toStateIds reach Service as the same references. The returned Folder array
        /// is not checked against the requested ids.
        /// </summary>
        protected Folder[] UpdateFolderLifeCycleStates_(Int64[] folderIds, Int64[] toStateIds, String comment)
        {
            return Service.UpdateFolderLifeCycleStates(folderIds, toStateIds, comment);
        }

        public virtual Folder[] UpdateFolderLifeCycleStates(Int64[] folderIds, Int64[] toStateIds, String comment)
        {
            return this.UpdateFolderLifeCycleStates_(folderIds, toStateIds, comment);
        }

        /// <summary>
        /// This void forward returns no updated folders. A caller that needs them must fetch them
        /// through another call.
        /// </summary>
        protected void UpdateFolderProperties_(Int64[] folderIds, PropInstParamArray[] propValues)
        {
            Service.UpdateFolderProperties(folderIds, propValues);
        }

        public virtual void UpdateFolderProperties(Int64[] folderIds, PropInstParamArray[] propValues)
        {
            this.UpdateFolderProperties_(folderIds, propValues);
        }

        /// <summary>
        /// The lists of added and removed property definition ids are forwarded separately. Whether
        /// an id may appear in both lists is left to Service.
        /// </summary>
        protected Folder[] UpdateFolderPropertyDefinitions_(Int64[] folderIds, Int64[] addedPropDefIds, Int64[] removedPropDefIds)
        {
            return Service.UpdateFolderPropertyDefinitions(folderIds, addedPropDefIds, removedPropDefIds);
        }

        public virtual Folder[] UpdateFolderPropertyDefinitions(Int64[] folderIds, Int64[] addedPropDefIds, Int64[] removedPropDefIds)
        {
            return this.UpdateFolderPropertyDefinitions_(folderIds, addedPropDefIds, removedPropDefIds);
        }

        /// <summary>
        /// The property values for links are forwarded just like the folder properties above.
        /// Exceptions from Service propagate unchanged.
        /// </summary>
        protected void UpdateLinkProperties_(Int64[] linkIds, PropInstParamArray[] propValues)
        {
            Service.UpdateLinkProperties(linkIds, propValues);
        }

        public virtual void UpdateLinkProperties(Int64[] linkIds, PropInstParamArray[] propValues)
        {
            this.UpdateLinkProperties_(linkIds, propValues);
        }

        /// <summary>
        /// The result type is Lnk, the type Service declares for this call. The array is passed
        /// back without any conversion.
        /// </summary>
        protected Lnk[] UpdateLinkPropertyDefinitions_(Int64[] linkIds, Int64[] addedPropDefIds, Int64[] removedPropDefIds)
        {
            return Service.UpdateLinkPropertyDefinitions(linkIds, addedPropDefIds, removedPropDefIds);
        }

        public virtual Lnk[] UpdateLinkPropertyDefinitions(Int64[] linkIds, Int64[] addedPropDefIds, Int64[] removedPropDefIds)
        {
            return this.UpdateLinkPropertyDefinitions_(linkIds, addedPropDefIds, removedPropDefIds);
        }

        /// <summary>
        /// markupIds and markups are parallel inputs passed as given. Matching each id to its row
        /// by index is left to Service.
        /// </summary>
        protected Markup[] UpdateMarkups_(Int64 fileId, String[] markupIds, MarkupRow[] markups)
        {
            return Service.UpdateMarkups(fileId, markupIds, markups);
        }

        public virtual Markup[] UpdateMarkups(Int64 fileId, String[] markupIds, MarkupRow[] markups)
        {
            return this.UpdateMarkups_(fileId, markupIds, markups);
        }

        /// <summary>
        /// fileIds, revDefIds and revNumbers are forwarded in this exact order with the comment,
        /// and the File array comes back from Service unchanged.
        /// </summary>
        protected File[] UpdateRevisionDefinitionAndNumbers_(Int64[] fileIds, Int64[] revDefIds, String[] revNumbers, String comment)
        {
            return Service.UpdateRevisionDefinitionAndNumbers(fileIds, revDefIds, revNumbers, comment);
        }

        public virtual File[] UpdateRevisionDefinitionAndNumbers(Int64[] fileIds, Int64[] revDefIds, String[] revNumbers, String comment)
        {
            return this.UpdateRevisionDefinitionAndNumbers_(fileIds, revDefIds, revNumbers, comment);
        }
    }
}
