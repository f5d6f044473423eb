/*
 * Declares server operations on folders, files, links, markups, lifecycles and revisions, with no
 * implementation here, so an implementer must supply every member. The update methods take arrays
 * of ids next to arrays of new values, and many also take a comment string. Twelve of the fourteen
 * update methods return arrays of the affected File, Folder, Lnk or Markup objects.
 * IDocumentServiceExtensionsWebService and its internal twin join this contract to the web service
 * markers.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    public interface IDocumentServiceExtensions
    {
        Folder AddFolderWithCategory(String name, Int64 parentId, Boolean isLibrary, Int64 categoryId);
        File AddUploadedFileWithBehaviors(Int64 folderId, String fileName, String comment, DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClass, Boolean hidden, ByteArray uploadTicket, Int64 copyBehaviorsFromFileMasterId);
        Boolean[] CheckRolePermissions(String[] svcMethods);
        Markup[] CreateMarkupsForFile(Int64 fileId, MarkupRow[] markups);
        void DeleteMarkups(Int64 fileId, String[] markupIds);
        FacetSet[] FindFileElementFacetSetsBySearchClause(FileElementSrchClause searchClause, FacetSetFilter facetSetFilter, Boolean computeFacetValues, SrchCond[] fileSearchConditions, Int64[] fileIds, Int64[] folderIds);
        /// <summary>
        /// bookmark is passed by ref, so an implementation can read the caller's value and write a
        /// new one back into the same variable. totalHits is out, so the implementation must assign
        /// it before any normal return; the three trailing arrays carry file search conditions,
        /// file ids and folder ids.
        /// </summary>
        FileElement[] FindFileElementsBySearchClause(FileElementSrchClause searchClause, ref Int32 bookmark, SrchCond[] fileSearchConditions, Int64[] fileIds, Int64[] folderIds, out Int32 totalHits);
        Int64[] GetAllowedFileLifeCycleStateTransitionIds();
        FileRollbackStatus[] GetLifecycleRollbackTargetFiles(Int64[] fileIds);
        Markup GetMarkup(Int64 fileId, String markupId);
        Markup[] GetMarkupsByFileId(Int64 fileId);
        RestrictLifecycleChange GetRestrictFileLifeCycleStateChangeToChangeOrder();
        /// <summary>
        /// Takes file ids with an Int32 array of check-in version numbers, while
        /// GetLifecycleRollbackTargetFiles above takes the file ids alone and returns
        /// FileRollbackStatus entries.
        /// </summary>
        File[] RollbackToTargetFiles(Int64[] fileIds, Int32[] maxCkInVerNums);
        void SetRestrictFileLifeCycleStateChangeToChangeOrder(RestrictLifecycleChange restrictToChangeOrder);
        File[] UpdateFileCategories(Int64[] masterIds, Int64[] categoryIds, String comment);
        File[] UpdateFileLifeCycleDefinitions(Int64[] fileMasterIds, Int64[] toLCDefIds, Int64[] toStateIds, String comment);
        File[] UpdateFileLifeCycleStates(Int64[] fileMasterIds, Int64[] toStateIds, String comment);
        File[] UpdateFileLifeCycleStatesAndRevisions(Int64[] fileMasterIds, Int64[] toStateIds, String[] revNumbers, String comment);
        File[] UpdateFileRevisionNumbers(Int64[] fileIds, String[] revNumbers, String comment);
        Folder[] UpdateFolderCategories(Int64[] folderIds, Int64[] categoryIds);
        Folder[] UpdateFolderLifeCycleDefinitions(Int64[] folderIds, Int64[] toLCDefIds, Int64[] toStateIds, String comment);
        Folder[] UpdateFolderLifeCycleStates(Int64[] folderIds, Int64[] toStateIds, String comment);
        /// <summary>
        /// UpdateFolderProperties and UpdateLinkProperties return void, so callers get no updated
        /// objects back, unlike the property definition updates beside them, which return Folder or
        /// Lnk arrays.
        /// </summary>
        void UpdateFolderProperties(Int64[] folderIds, PropInstParamArray[] propValues);
        Folder[] UpdateFolderPropertyDefinitions(Int64[] folderIds, Int64[] addedPropDefIds, Int64[] removedPropDefIds);
        void UpdateLinkProperties(Int64[] linkIds, PropInstParamArray[] propValues);
        Lnk[] UpdateLinkPropertyDefinitions(Int64[] linkIds, Int64[] addedPropDefIds, Int64[] removedPropDefIds);
        Markup[] UpdateMarkups(Int64 fileId, String[] markupIds, MarkupRow[] markups);
        File[] UpdateRevisionDefinitionAndNumbers(Int64[] fileIds, Int64[] revDefIds, String[] revNumbers, String comment);
    }
}
