/*
 * Implements the document service contract as a client proxy. Every method forwards its arguments
 * to the Channel inherited from WebServiceBaseWCF and returns what the channel returns, with no
 * fields, checks, caching or exception handling of its own. Most methods are plain public
 * implementations. CheckoutFile and UndoCheckoutFile are implemented explicitly with the download
 * ticket as the first out parameter, and public overloads that take it last reach them by casting
 * this to the interface. Singular and batch forms, Get and Set setting pairs, and conditional and
 * Unconditional deletes are each separate operations, so each call here is one channel call.
 */
namespace Autodesk.Connectivity.WebServices.WCF.DocumentSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the DocumentService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class DocumentServiceClient : WebServiceBaseWCF<DocumentService>, DocumentService
    {
        /// <summary>
        /// Leaves binding and endpoint entirely to the base class's parameterless constructor.
        /// </summary>
        public DocumentServiceClient()
        {
        }

        /// <summary>
        /// Passes binding and remoteAddress straight to the base constructor, which owns the
        /// endpoint from then on.
        /// </summary>
        public DocumentServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Takes a string array of component ids for one file. GetComponentProperties at the end of
        /// the class is a separate single-id operation, and neither method calls the other.
        /// </summary>
        public CompPropArray[] GetComponentPropertiesByIds(long fileId, string[] compUIDs)
        {
            return Channel.GetComponentPropertiesByIds(fileId, compUIDs);
        }

        /// <summary>
        /// The four trailing arguments follow the ids in the order shown. keepCount and minAge are
        /// plain ints forwarded with no range rule here, so zero or negative values reach the
        /// service as given.
        /// </summary>
        public FileDelRestricEx[] GetFileVersionDeleteRestrictionsByMasterIds(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
        {
            return Channel.GetFileVersionDeleteRestrictionsByMasterIds(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
        }

        /// <summary>
        /// Takes exactly the parameters of GetFileVersionDeleteRestrictionsByMasterIds, so the same
        /// values can be sent to both. The client keeps nothing from the first call for the second.
        /// </summary>
        public FileDelStatus[] DeleteFileVersionsByMasterIds(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
        {
            return Channel.DeleteFileVersionsByMasterIds(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
        }

        /// <summary>
        /// Sends the same five arguments under a different operation than
        /// DeleteFileVersionsByMasterIds. This method adds no condition of its own, so any
        /// difference in effect comes from the service.
        /// </summary>
        public FileDelStatus[] DeleteFileVersionsByMasterIdsUnconditional(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
        {
            return Channel.DeleteFileVersionsByMasterIdsUnconditional(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
        }

        /// <summary>
        /// Asks the service on every call, because nothing is cached. A value written through
        /// SetTrackFileStatus is seen only by a later fresh Get.
        /// </summary>
        public bool GetTrackFileStatus()
        {
            return Channel.GetTrackFileStatus();
        }

        public void SetTrackFileStatus(bool trackStatus)
        {
            Channel.SetTrackFileStatus(trackStatus);
        }

        public string GetFilterConfigXml()
        {
            return Channel.GetFilterConfigXml();
        }

        public FileDelStatus[] DeleteFileVersions(long[] fileIds)
        {
            return Channel.DeleteFileVersions(fileIds);
        }

        /// <summary>
        /// The Unconditional form of DeleteFileVersions, with the same single array of file ids and
        /// the same FileDelStatus array returned.
        /// </summary>
        public FileDelStatus[] DeleteFileVersionsUnconditional(long[] fileIds)
        {
            return Channel.DeleteFileVersionsUnconditional(fileIds);
        }

        /// <summary>
        /// Void, so the caller learns only that the call completed or threw. No per-file status
        /// comes back, unlike the DeleteFileVersions methods.
        /// </summary>
        public void PurgeAllFilesFromFolders(long[] folderIds)
        {
            Channel.PurgeAllFilesFromFolders(folderIds);
        }

        public File SetFileStatusByMasterId(long fileMasterId, FileStatus fileStatus)
        {
            return Channel.SetFileStatusByMasterId(fileMasterId, fileStatus);
        }

        /// <summary>
        /// The batch form of SetFileStatusByMasterId. One fileStatus value applies to every master
        /// id in the array, and a File array replaces the single File.
        /// </summary>
        public File[] SetFileStatusByMasterIds(long[] fileMasterIds, FileStatus fileStatus)
        {
            return Channel.SetFileStatusByMasterIds(fileMasterIds, fileStatus);
        }

        /// <summary>
        /// Takes the same master-id array and status as SetFileStatusByMasterIds, so a caller can
        /// query restrictions with identical arguments before setting.
        /// </summary>
        public DocRestricArray[] GetFileStatusSetRestrictionsByMasterIds(long[] fileMasterIds, FileStatus fileStatus)
        {
            return Channel.GetFileStatusSetRestrictionsByMasterIds(fileMasterIds, fileStatus);
        }

        public FileDelRestricEx[] GetFileVersionDeleteRestrictionsByFileIds(long[] fileIds)
        {
            return Channel.GetFileVersionDeleteRestrictionsByFileIds(fileIds);
        }

        /// <summary>
        /// Sends the whole scheme object and returns a scheme from the reply.
        /// UpdateFileNamingScheme takes the same type but returns nothing.
        /// </summary>
        public FileNmngSchm AddFileNamingScheme(FileNmngSchm scheme)
        {
            return Channel.AddFileNamingScheme(scheme);
        }

        public void UpdateFileNamingScheme(FileNmngSchm scheme)
        {
            Channel.UpdateFileNamingScheme(scheme);
        }

        public void DeleteFileNamingScheme(long schemeId)
        {
            Channel.DeleteFileNamingScheme(schemeId);
        }

        public void SetDefaultFileNamingScheme(long schemeId)
        {
            Channel.SetDefaultFileNamingScheme(schemeId);
        }

        public FileNmngSchm[] GetAllFileNamingSchemes()
        {
            return Channel.GetAllFileNamingSchemes();
        }

        /// <summary>
        /// size is an int forwarded as is. The returned FileNmngDescr array has the element type
        /// that RollbackFileNamingDescriptions accepts, so reserved descriptions can be handed back
        /// through that method.
        /// </summary>
        public FileNmngDescr[] ReserveFileNamingDescriptions(long fileNamingSchemeId, int size)
        {
            return Channel.ReserveFileNamingDescriptions(fileNamingSchemeId, size);
        }

        /// <summary>
        /// Takes the FileNmngDescr array as given. This client keeps no record of which
        /// descriptions were reserved, so the caller must supply them.
        /// </summary>
        public void RollbackFileNamingDescriptions(FileNmngDescr[] descriptions)
        {
            Channel.RollbackFileNamingDescriptions(descriptions);
        }

        public void AddDesignVisualizationFileAttachment(long fileId, FileAssocParam attachment)
        {
            Channel.AddDesignVisualizationFileAttachment(fileId, attachment);
        }

        /// <summary>
        /// Takes a file id, while GetDesignVisualizationAttachmentsByFileMasterIds below is keyed
        /// by master ids; the two use different kinds of id.
        /// </summary>
        public void SetDesignVisualizationAttachmentStatusById(long fileId, DesignVisualizationAttachmentStatus status)
        {
            Channel.SetDesignVisualizationAttachmentStatusById(fileId, status);
        }

        public FileAssocArray[] GetDesignVisualizationAttachmentsByFileMasterIds(long[] fileMasterIds)
        {
            return Channel.GetDesignVisualizationAttachmentsByFileMasterIds(fileMasterIds);
        }

        public void AddDesignRepresentationFileAttachment(long fileId, FileAssocParam attachment)
        {
            Channel.AddDesignRepresentationFileAttachment(fileId, attachment);
        }

        /// <summary>
        /// Removes by attachFileId, a plain id, whereas AddDesignRepresentationFileAttachment above
        /// takes a full FileAssocParam.
        /// </summary>
        public void RemoveDesignRepresentationFileAttachment(long fileId, long attachFileId)
        {
            Channel.RemoveDesignRepresentationFileAttachment(fileId, attachFileId);
        }

        public string GenerateFileNumber(long numberingSchemeId, string[] fieldInputs)
        {
            return Channel.GenerateFileNumber(numberingSchemeId, fieldInputs);
        }

        /// <summary>
        /// numberingSchemeIds is paired with a StringArray array, one set of field inputs per
        /// scheme. The single form above takes one scheme id and a plain string array.
        /// </summary>
        public string[] GenerateFileNumbers(long[] numberingSchemeIds, StringArray[] fieldInputs)
        {
            return Channel.GenerateFileNumbers(numberingSchemeIds, fieldInputs);
        }

        public long[] GetContentSourceIdsByFileIds(long[] fileIds)
        {
            return Channel.GetContentSourceIdsByFileIds(fileIds);
        }

        /// <summary>
        /// Void and keyed by master ids. UpdateFilePropertyDefinitions below takes the same ids
        /// plus a comment and returns the updated files.
        /// </summary>
        public void UpdateFileProperties(long[] masterIds, PropInstParamArray[] propValues)
        {
            Channel.UpdateFileProperties(masterIds, propValues);
        }

        public File[] UpdateFilePropertyDefinitions(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment)
        {
            return Channel.UpdateFilePropertyDefinitions(masterIds, addedPropDefIds, removedPropDefIds, comment);
        }

        /// <summary>
        /// The Get and Set methods in this class read and write a service setting through two
        /// separate operations; no value is held in the client between them.
        /// </summary>
        public bool GetTurnOffWarningForUserGeneratedDesignVisualization()
        {
            return Channel.GetTurnOffWarningForUserGeneratedDesignVisualization();
        }

        public void SetTurnOffWarningForUserGeneratedDesignVisualization(bool enabled)
        {
            Channel.SetTurnOffWarningForUserGeneratedDesignVisualization(enabled);
        }

        public bool GetEnableItemPropertyWritebackToFiles()
        {
            return Channel.GetEnableItemPropertyWritebackToFiles();
        }

        public void SetEnableItemPropertyWritebackToFiles(bool enabled)
        {
            Channel.SetEnableItemPropertyWritebackToFiles(enabled);
        }

        /// <summary>
        /// Void, so the BOM sent is not echoed back. Reading it again needs GetBOMByFileId.
        /// </summary>
        public void SetBomByFileId(long fileId, BOM bom)
        {
            Channel.SetBomByFileId(fileId, bom);
        }

        public FileCompAssoc[] GetFileComponentAssociationsByIds(long[] fromFileIds, long[] toFileIds)
        {
            return Channel.GetFileComponentAssociationsByIds(fromFileIds, toFileIds);
        }

        /// <summary>
        /// Takes only the target ids, while GetFileComponentAssociationsByIds above takes both
        /// source and target id arrays, whose lengths the client does not compare.
        /// </summary>
        public FileCompAssoc[] GetLatestFileComponentAssociationsByIds(long[] toFileIds)
        {
            return Channel.GetLatestFileComponentAssociationsByIds(toFileIds);
        }

        public bool GetUniqueFileNameExcludedExtsAllowed()
        {
            return Channel.GetUniqueFileNameExcludedExtsAllowed();
        }

        public void SetUniqueFileNameExcludedExtsAllowed(bool allowed)
        {
            Channel.SetUniqueFileNameExcludedExtsAllowed(allowed);
        }

        /// <summary>
        /// Returns the excluded folder ids as a long array. SetUniqueFileNameExcludedFolders sends
        /// a whole array, so the list is written as a unit, not item by item.
        /// </summary>
        public long[] GetUniqueFileNameExcludedFolders()
        {
            return Channel.GetUniqueFileNameExcludedFolders();
        }

        public void SetUniqueFileNameExcludedFolders(long[] folderIds)
        {
            Channel.SetUniqueFileNameExcludedFolders(folderIds);
        }

        public string[] GetUniqueFileNameExcludedExts()
        {
            return Channel.GetUniqueFileNameExcludedExts();
        }

        /// <summary>
        /// Sends the full extension array as given. Empty strings, duplicates or case differences
        /// are passed through without change.
        /// </summary>
        public void SetUniqueFileNameExcludedExts(string[] fileExtensions)
        {
            Channel.SetUniqueFileNameExcludedExts(fileExtensions);
        }

        /// <summary>
        /// The target class id is a string while the target and parent ids are longs. meta is a
        /// free-form string forwarded as is.
        /// </summary>
        public Lnk AddLink(long parentId, string toEntityClassId, long toEntityId, string meta)
        {
            return Channel.AddLink(parentId, toEntityClassId, toEntityId, meta);
        }

        public void DeleteLinks(long[] linkIds)
        {
            Channel.DeleteLinks(linkIds);
        }

        /// <summary>
        /// Takes both the source and destination parent ids along with the link id. The client does
        /// not check that srcParentId is the link's current parent.
        /// </summary>
        public Lnk MoveLink(long linkId, long srcParentId, long dstParentId)
        {
            return Channel.MoveLink(linkId, srcParentId, dstParentId);
        }

        public Lnk[] GetLinksByParentIds(long[] parentIds, string[] targetEntityClassIds)
        {
            return Channel.GetLinksByParentIds(parentIds, targetEntityClassIds);
        }

        public Lnk[] GetLinksByIds(long[] linkIds)
        {
            return Channel.GetLinksByIds(linkIds);
        }

        public Lnk[] GetLinksByTargetEntityIds(long[] targetEntityIds)
        {
            return Channel.GetLinksByTargetEntityIds(targetEntityIds);
        }

        /// <summary>
        /// bookmark is ref and searchstatus is out. After the call, the caller's bookmark holds the
        /// value from the reply and searchstatus is set from it.
        /// </summary>
        public Lnk[] FindLinksBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, string[] parentEntityClassIds, long[] parentIds, bool recurseFolders, string[] targetEntityClassIds, ref string bookmark, out SrchStatus searchstatus)
        {
            return Channel.FindLinksBySearchConditions(conditions, sortConditions, parentEntityClassIds, parentIds, recurseFolders, targetEntityClassIds, ref bookmark, out searchstatus);
        }

        /// <summary>
        /// Returns one string per call result as the service supplies them. Nothing here matches
        /// the output order to linkIds.
        /// </summary>
        public string[] GetMetaOnLinks(long[] linkIds)
        {
            return Channel.GetMetaOnLinks(linkIds);
        }

        public Folder ArchiveFolder(long folderId)
        {
            return Channel.ArchiveFolder(folderId);
        }

        /// <summary>
        /// The batch form of ArchiveFolder makes one channel call for the whole array rather than
        /// one per folder.
        /// </summary>
        public Folder[] ArchiveFolders(long[] folderIds)
        {
            return Channel.ArchiveFolders(folderIds);
        }

        public File[] ArchiveFileVersionsByMasterId(long fileMasterId)
        {
            return Channel.ArchiveFileVersionsByMasterId(fileMasterId);
        }

        /// <summary>
        /// Returns a FileArray for each master id, where ArchiveFileVersionsByMasterId returns a
        /// flat File array for its single master id.
        /// </summary>
        public FileArray[] ArchiveFilesVersionsByMasterIds(long[] fileMasterIds)
        {
            return Channel.ArchiveFilesVersionsByMasterIds(fileMasterIds);
        }

        public Folder RestoreArchiveCandidateFolder(long folderId)
        {
            return Channel.RestoreArchiveCandidateFolder(folderId);
        }

        public Folder[] RestoreArchiveCandidateFolders(long[] folderIds)
        {
            return Channel.RestoreArchiveCandidateFolders(folderIds);
        }

        public File[] RestoreArchiveCandidateFileByMasterId(long fileMasterId)
        {
            return Channel.RestoreArchiveCandidateFileByMasterId(fileMasterId);
        }

        /// <summary>
        /// The batch counterpart of RestoreArchiveCandidateFileByMasterId. It mirrors
        /// ArchiveFilesVersionsByMasterIds in both argument and return types.
        /// </summary>
        public FileArray[] RestoreArchiveCandidateFilesByMasterIds(long[] fileMasterIds)
        {
            return Channel.RestoreArchiveCandidateFilesByMasterIds(fileMasterIds);
        }

        public File RestoreFile(long fileMasterId)
        {
            return Channel.RestoreFile(fileMasterId);
        }

        public File[] RestoreFiles(long[] fileMasterIds)
        {
            return Channel.RestoreFiles(fileMasterIds);
        }

        public Folder[] GetTrashedFolders(bool includeSubfolders)
        {
            return Channel.GetTrashedFolders(includeSubfolders);
        }

        /// <summary>
        /// The two bool flags are adjacent and forwarded positionally, so swapping them at a call
        /// site still compiles and changes the request.
        /// </summary>
        public File[] GetTrashedFiles(bool includeFilesInTrashedFolders, bool includeHidden)
        {
            return Channel.GetTrashedFiles(includeFilesInTrashedFolders, includeHidden);
        }

        public Folder RestoreFolder(long folderId, bool includeContents)
        {
            return Channel.RestoreFolder(folderId, includeContents);
        }

        /// <summary>
        /// One includeContents flag applies to every folder id in the array.
        /// </summary>
        public Folder[] RestoreFolders(long[] folderIds, bool includeContents)
        {
            return Channel.RestoreFolders(folderIds, includeContents);
        }

        public void DeleteTrashedFileFromFolder(long fileMasterId, long folderId)
        {
            Channel.DeleteTrashedFileFromFolder(fileMasterId, folderId);
        }

        /// <summary>
        /// Every master id is deleted from the single folderId given; the batch form takes no
        /// folder id array.
        /// </summary>
        public void DeleteTrashedFilesFromFolder(long[] fileMasterIds, long folderId)
        {
            Channel.DeleteTrashedFilesFromFolder(fileMasterIds, folderId);
        }

        public void DeleteTrashedFolder(long folderId)
        {
            Channel.DeleteTrashedFolder(folderId);
        }

        public void DeleteTrashedFolders(long[] folderIds)
        {
            Channel.DeleteTrashedFolders(folderIds);
        }

        /// <summary>
        /// Reads only the auto cleanup setting. GetTrashBinEnabled further down is a separate
        /// setting with its own Get and Set.
        /// </summary>
        public bool GetTrashBinAutoCleanupEnabled()
        {
            return Channel.GetTrashBinAutoCleanupEnabled();
        }

        public void SetTrashBinAutoCleanupEnabled(bool enabled)
        {
            Channel.SetTrashBinAutoCleanupEnabled(enabled);
        }

        /// <summary>
        /// Shares its name and signature with the DocumentEx contract's CheckRolePermissions, but
        /// it goes through this client's channel and so reaches this service's operation, not that
        /// one.
        /// </summary>
        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        public Folder GetFolderRoot()
        {
            return Channel.GetFolderRoot();
        }

        /// <summary>
        /// GetFolderByPath and GetFoldersByPaths are separate operations from FindFoldersByPaths.
        /// Any difference between the Get and Find forms, for instance on paths that do not exist,
        /// is decided by the service.
        /// </summary>
        public Folder GetFolderByPath(string path)
        {
            return Channel.GetFolderByPath(path);
        }

        public Folder[] GetFoldersByPaths(string[] paths)
        {
            return Channel.GetFoldersByPaths(paths);
        }

        public Folder[] FindFoldersByPaths(string[] paths)
        {
            return Channel.FindFoldersByPaths(paths);
        }

        /// <summary>
        /// Shares the ref bookmark and out searchstatus pattern of the other search methods, scoped
        /// by folderIds and the recurseFolders flag.
        /// </summary>
        public Folder[] FindFoldersBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, ref string bookmark, out SrchStatus searchstatus)
        {
            return Channel.FindFoldersBySearchConditions(conditions, sortConditions, folderIds, recurseFolders, ref bookmark, out searchstatus);
        }

        public Folder GetFolderById(long folderId)
        {
            return Channel.GetFolderById(folderId);
        }

        public Folder[] GetFoldersByIds(long[] folderIds)
        {
            return Channel.GetFoldersByIds(folderIds);
        }

        /// <summary>
        /// The Find counterpart of GetFoldersByIds with the same argument, sent as a distinct
        /// operation.
        /// </summary>
        public Folder[] FindFoldersByIds(long[] folderIds)
        {
            return Channel.FindFoldersByIds(folderIds);
        }

        public Folder[] GetFoldersByParentId(long parentFolderId, bool recurse)
        {
            return Channel.GetFoldersByParentId(parentFolderId, recurse);
        }

        /// <summary>
        /// Returns a FolderArray for each parent id. GetFolderIdsByParentIds below takes the same
        /// arguments but returns a flat long array of ids.
        /// </summary>
        public FolderArray[] GetFoldersByParentIds(long[] parentFolderIds, bool recurse)
        {
            return Channel.GetFoldersByParentIds(parentFolderIds, recurse);
        }

        public long[] GetFolderIdsByParentIds(long[] parentFolderIds, bool recurse)
        {
            return Channel.GetFolderIdsByParentIds(parentFolderIds, recurse);
        }

        public Folder[] GetFoldersByFileMasterId(long fileMasterId)
        {
            return Channel.GetFoldersByFileMasterId(fileMasterId);
        }

        /// <summary>
        /// The batch form of GetFoldersByFileMasterId, returning one FolderArray for each master id
        /// instead of a single Folder array.
        /// </summary>
        public FolderArray[] GetFoldersByFileMasterIds(long[] fileMasterIds)
        {
            return Channel.GetFoldersByFileMasterIds(fileMasterIds);
        }

        /// <summary>
        /// Takes the same first three arguments as AddFolderWithCategory in the DocumentEx
        /// contract, which adds a category id.
        /// </summary>
        public Folder AddFolder(string name, long parentId, bool isLibrary)
        {
            return Channel.AddFolder(name, parentId, isLibrary);
        }

        public void DeleteFolderHierarchy(long folderId)
        {
            Channel.DeleteFolderHierarchy(folderId);
        }

        public void DeleteFolderHierarchyUnconditional(long folderId)
        {
            Channel.DeleteFolderHierarchyUnconditional(folderId);
        }

        /// <summary>
        /// Returns the int from the reply unchanged. The plain DeleteFolderHierarchy methods above
        /// are void.
        /// </summary>
        public int DeleteFolderHierarchyWithTrashSetting(long folderId)
        {
            return Channel.DeleteFolderHierarchyWithTrashSetting(folderId);
        }

        public int DeleteFolderHierarchyWithTrashSettingUnconditional(long folderId)
        {
            // The Unconditional form of DeleteFolderHierarchyWithTrashSetting, with the same
            // single id and the same int result.
            return Channel.DeleteFolderHierarchyWithTrashSettingUnconditional(folderId);
        }

        public FolderDelRestric[] GetFolderDeleteRestrictionsById(long folderId)
        {
            return Channel.GetFolderDeleteRestrictionsById(folderId);
        }

        /// <summary>
        /// Returns a FolderDelRestricArray for each folder id, where the single form returns a flat
        /// array for one folder.
        /// </summary>
        public FolderDelRestricArray[] GetFolderDeleteRestrictionsByIds(long[] folderIds)
        {
            return Channel.GetFolderDeleteRestrictionsByIds(folderIds);
        }

        public Folder UpdateFolderUNCPath(long folderId, string uncPath)
        {
            return Channel.UpdateFolderUNCPath(folderId, uncPath);
        }

        /// <summary>
        /// Returns the Folder from the reply. GetFolderRenameRestrictions further down takes the
        /// same id and name, so restrictions can be checked first with identical arguments.
        /// </summary>
        public Folder UpdateFolderName(long folderId, string folderName)
        {
            return Channel.UpdateFolderName(folderId, folderName);
        }

        public File GetFileById(long fileId)
        {
            return Channel.GetFileById(fileId);
        }

        public File[] GetFilesByIds(long[] fileIds)
        {
            return Channel.GetFilesByIds(fileIds);
        }

        /// <summary>
        /// FindFilesByIds is a distinct operation from GetFilesByIds with the same argument; any
        /// difference between them is the service's.
        /// </summary>
        public File[] FindFilesByIds(long[] fileIds)
        {
            return Channel.FindFilesByIds(fileIds);
        }

        public PropInst[] GetEditedPropertiesByMasterIds(long[] fileMasterIds)
        {
            return Channel.GetEditedPropertiesByMasterIds(fileMasterIds);
        }

        public File[] FindLatestFilesByPaths(string[] filePaths)
        {
            return Channel.FindLatestFilesByPaths(filePaths);
        }

        /// <summary>
        /// filePaths and checksums are parallel arrays forwarded separately. The client does not
        /// check that their lengths match.
        /// </summary>
        public File[] FindFilesByPathsAndChecksums(string[] filePaths, int[] checksums)
        {
            return Channel.FindFilesByPathsAndChecksums(filePaths, checksums);
        }

        public File[] FindLatestFilesByMasterIds(long[] masterids)
        {
            return Channel.FindLatestFilesByMasterIds(masterids);
        }

        /// <summary>
        /// Three arrays are sent side by side, and nothing here aligns folderIds, filenames and
        /// checksums by index.
        /// </summary>
        public File[] FindFilesByFoldersNamesAndChecksums(long[] folderIds, string[] filenames, int[] checksums)
        {
            return Channel.FindFilesByFoldersNamesAndChecksums(folderIds, filenames, checksums);
        }

        public FilePath[] FindFilePathsByNameAndChecksum(string fileName, int checksum)
        {
            return Channel.FindFilePathsByNameAndChecksum(fileName, checksum);
        }

        /// <summary>
        /// Three arrays of paths, checksums and DateTime values are sent as given, with no length
        /// check on the client.
        /// </summary>
        public File[] FindFilesByDatesPathsAndChecksums(string[] filePaths, int[] checksums, System.DateTime[] createDates)
        {
            return Channel.FindFilesByDatesPathsAndChecksums(filePaths, checksums, createDates);
        }

        public File[] FindFilesByFoldersDatesNamesAndChecksums(long[] folderIds, string[] filenames, int[] checksums, System.DateTime[] createDates)
        {
            return Channel.FindFilesByFoldersDatesNamesAndChecksums(folderIds, filenames, checksums, createDates);
        }

        /// <summary>
        /// The single-file form takes one name, checksum and date and returns a FilePath array.
        /// </summary>
        public FilePath[] FindFilePathsByDateNameAndChecksum(string fileName, int checksum, System.DateTime createdate)
        {
            return Channel.FindFilePathsByDateNameAndChecksum(fileName, checksum, createdate);
        }

        public File[] FindFilesByDatesAndChecksums(int[] checksums, System.DateTime[] createDates)
        {
            return Channel.FindFilesByDatesAndChecksums(checksums, createDates);
        }

        /// <summary>
        /// The same arguments as FindFilesByDatesAndChecksums, but the reply is grouped as a
        /// FileArray per entry rather than a flat File array.
        /// </summary>
        public FileArray[] FindAllFilesByDatesAndChecksums(int[] checksums, System.DateTime[] createDates)
        {
            return Channel.FindAllFilesByDatesAndChecksums(checksums, createDates);
        }

        public FilePath[] FindFilePathsByDateAndChecksum(int checksum, System.DateTime createdate)
        {
            return Channel.FindFilePathsByDateAndChecksum(checksum, createdate);
        }

        public FilePathArray[] GetLatestFilePathsByNames(string[] fileNames)
        {
            return Channel.GetLatestFilePathsByNames(fileNames);
        }

        /// <summary>
        /// Takes no arguments, so the request carries no filter and the result is whatever set the
        /// service returns.
        /// </summary>
        public FilePath[] GetLatestDuplicateFilePaths()
        {
            return Channel.GetLatestDuplicateFilePaths();
        }

        public File[] GetLatestFilesByFolderId(long folderId, bool includeHidden)
        {
            return Channel.GetLatestFilesByFolderId(folderId, includeHidden);
        }

        public FileArray[] GetLatestFilesByFolderIds(long[] folderIds, bool includeHidden)
        {
            return Channel.GetLatestFilesByFolderIds(folderIds, includeHidden);
        }

        /// <summary>
        /// Like GetLatestFilesByFolderIds, but returns only a flat long array of ids, which makes a
        /// smaller reply than the full File objects.
        /// </summary>
        public long[] GetLatestFileIdsByFoldersIds(long[] folderIds, bool includeHidden)
        {
            return Channel.GetLatestFileIdsByFoldersIds(folderIds, includeHidden);
        }

        public File[] GetFilesByMasterId(long fileMasterId)
        {
            return Channel.GetFilesByMasterId(fileMasterId);
        }

        public FileArray[] GetFilesByMasterIds(long[] fileMasterIds)
        {
            return Channel.GetFilesByMasterIds(fileMasterIds);
        }

        /// <summary>
        /// option is a FileHistoryTypeOptions value applied to every id in filesIds.
        /// </summary>
        public FileArray[] GetFilesByHistoryType(long[] filesIds, FileHistoryTypeOptions option)
        {
            return Channel.GetFilesByHistoryType(filesIds, option);
        }

        public File GetFileByVersion(long fileMasterId, int versionNumber)
        {
            return Channel.GetFileByVersion(fileMasterId, versionNumber);
        }

        /// <summary>
        /// fileMasterIds and versionNumbers are parallel arrays the client forwards without
        /// comparing lengths.
        /// </summary>
        public File[] GetFilesByVersions(long[] fileMasterIds, int[] versionNumbers)
        {
            return Channel.GetFilesByVersions(fileMasterIds, versionNumbers);
        }

        public File GetLatestFileByMasterId(long fileMasterId)
        {
            return Channel.GetLatestFileByMasterId(fileMasterId);
        }

        public File[] GetLatestFilesByMasterIds(long[] fileMasterIds)
        {
            return Channel.GetLatestFilesByMasterIds(fileMasterIds);
        }

        public File[] GetLatestFilesByIds(long[] fileIds)
        {
            return Channel.GetLatestFilesByIds(fileIds);
        }

        /// <summary>
        /// Maps file ids to the latest ids as a long array. GetLatestFilesByIds above returns the
        /// full File objects for the same input.
        /// </summary>
        public long[] GetLatestFileIdsByIds(long[] fileIds)
        {
            return Channel.GetLatestFileIdsByIds(fileIds);
        }

        public ByteArray[] GetDownloadTicketsByFileIds(long[] fileIds)
        {
            return Channel.GetDownloadTicketsByFileIds(fileIds);
        }

        /// <summary>
        /// Keyed by master ids, where GetDownloadTicketsByFileIds above is keyed by file ids. Both
        /// return one ByteArray per result as the service sends them.
        /// </summary>
        public ByteArray[] GetDownloadTicketsByMasterIds(long[] masterIds)
        {
            return Channel.GetDownloadTicketsByMasterIds(masterIds);
        }

        /// <summary>
        /// Nine arguments are forwarded in order. Several are bool, long or arrays, so a misordered
        /// call of matching types compiles and reaches the service unchanged.
        /// </summary>
        public File AddUploadedFile(long folderId, string fileName, string comment, System.DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClass, bool hidden, ByteArray uploadTicket)
        {
            return Channel.AddUploadedFile(folderId, fileName, comment, lastWrite, associations, bom, fileClass, hidden, uploadTicket);
        }

        /// <summary>
        /// Eleven arguments, including two adjacent bools, copyBom and hidden, that are only
        /// separated by position. Keep the order exactly as the contract declares it.
        /// </summary>
        public File CheckinUploadedFile(long fileMasterId, string comment, bool keepCheckedOut, System.DateTime lastWrite, FileAssocParam[] associations, BOM bom, bool copyBom, string newFileName, FileClassification fileClassification, bool hidden, ByteArray uploadTicket)
        {
            return Channel.CheckinUploadedFile(fileMasterId, comment, keepCheckedOut, lastWrite, associations, bom, copyBom, newFileName, fileClassification, hidden, uploadTicket);
        }

        /// <summary>
        /// Explicit implementation of the contract's CheckoutFile, which declares downloadTicket as
        /// its first parameter. It can only be called through a DocumentService reference.
        /// </summary>
        File DocumentService.CheckoutFile(out ByteArray downloadTicket, long fileId, CheckoutFileOptions option, string machine, string localPath, string comment)
        {
            // The out value is filled by the channel from the reply before this method returns.
            return Channel.CheckoutFile(out downloadTicket, fileId, option, machine, localPath, comment);
        }

        /// <summary>
        /// Public overload with downloadTicket moved to the end. Its argument types differ from the
        /// explicit member's order, so it does not implement the interface method itself.
        /// </summary>
        public File CheckoutFile(long fileId, CheckoutFileOptions option, string machine, string localPath, string comment, out ByteArray downloadTicket)
        {
            // The cast to DocumentService is required to reach the explicit implementation.
            // Calling CheckoutFile on this without the cast, using this overload's argument order,
            // would resolve back to this same method and recurse.
            return ((DocumentService)this).CheckoutFile(out downloadTicket, fileId, option, machine, localPath, comment);
        }

        /// <summary>
        /// Explicit implementation of the contract's UndoCheckoutFile, with the out ticket first as
        /// the interface declares it.
        /// </summary>
        File DocumentService.UndoCheckoutFile(out ByteArray downloadTicket, long fileMasterId)
        {
            return Channel.UndoCheckoutFile(out downloadTicket, fileMasterId);
        }

        public File UndoCheckoutFile(long fileMasterId, out ByteArray downloadTicket)
        {
            // Casts to the interface for the same reason as CheckoutFile above: only that path
            // reaches the explicit member rather than this overload.
            return ((DocumentService)this).UndoCheckoutFile(out downloadTicket, fileMasterId);
        }

        /// <summary>
        /// Three arrays, including FileAssocParamArray entries, are forwarded as given. No check
        /// here lines up fileIds with fileVaultPaths or associations.
        /// </summary>
        public void UpdateFileAssociationReferences(long[] fileIds, string[] fileVaultPaths, FileAssocParamArray[] associations)
        {
            Channel.UpdateFileAssociationReferences(fileIds, fileVaultPaths, associations);
        }

        public void DeleteFileFromFolder(long fileMasterId, long folderId)
        {
            Channel.DeleteFileFromFolder(fileMasterId, folderId);
        }

        public void DeleteFilesFromFolder(long[] fileMasterIds, long folderId)
        {
            Channel.DeleteFilesFromFolder(fileMasterIds, folderId);
        }

        /// <summary>
        /// The Unconditional form of DeleteFileFromFolder, with identical arguments under a
        /// separate operation.
        /// </summary>
        public void DeleteFileFromFolderUnconditional(long fileMasterId, long folderId)
        {
            Channel.DeleteFileFromFolderUnconditional(fileMasterId, folderId);
        }

        public void DeleteFilesFromFolderUnconditional(long[] fileMasterIds, long folderId)
        {
            Channel.DeleteFilesFromFolderUnconditional(fileMasterIds, folderId);
        }

        public void DeleteFileWithTrashSetting(long fileMasterId, long folderId)
        {
            Channel.DeleteFileWithTrashSetting(fileMasterId, folderId);
        }

        /// <summary>
        /// Trash-setting variant of DeleteFilesFromFolder. Like it, this method uses a single
        /// folderId for every master id.
        /// </summary>
        public void DeleteFilesWithTrashSetting(long[] fileMasterIds, long folderId)
        {
            Channel.DeleteFilesWithTrashSetting(fileMasterIds, folderId);
        }

        public void DeleteFileWithTrashSettingUnconditional(long fileMasterId, long folderId)
        {
            Channel.DeleteFileWithTrashSettingUnconditional(fileMasterId, folderId);
        }

        /// <summary>
        /// Unconditional trash-setting batch delete. It is the fourth of the void delete variants
        /// that share this argument shape.
        /// </summary>
        public void DeleteFilesWithTrashSettingUnconditional(long[] fileMasterIds, long folderId)
        {
            Channel.DeleteFilesWithTrashSettingUnconditional(fileMasterIds, folderId);
        }

        public bool GetTrashBinEnabled()
        {
            return Channel.GetTrashBinEnabled();
        }

        public void SetTrashBinEnabled(bool enabled)
        {
            Channel.SetTrashBinEnabled(enabled);
        }

        public FileDelRestric[] GetFileDeleteRestrictionsByMasterId(long fileMasterId, long folderId)
        {
            return Channel.GetFileDeleteRestrictionsByMasterId(fileMasterId, folderId);
        }

        /// <summary>
        /// Unlike the batch deletes, this takes a folderIds array paired with fileMasterIds, and
        /// the client does not compare their lengths.
        /// </summary>
        public FileDelRestricArray[] GetFileDeleteRestrictionsByMasterIds(long[] fileMasterIds, long[] folderIds)
        {
            return Channel.GetFileDeleteRestrictionsByMasterIds(fileMasterIds, folderIds);
        }

        public void MoveFile(long fileMasterId, long srcFolderId, long dstFolderId)
        {
            Channel.MoveFile(fileMasterId, srcFolderId, dstFolderId);
        }

        /// <summary>
        /// dependFileIds and attachFileIds are two independent arrays for one fileId, returning
        /// FileAssocRestric entries.
        /// </summary>
        public FileAssocRestric[] GetFileAssociationRestrictionsById(long fileId, long[] dependFileIds, long[] attachFileIds)
        {
            return Channel.GetFileAssociationRestrictionsById(fileId, dependFileIds, attachFileIds);
        }

        public FileRenameRestric[] GetFileRenameRestrictionsByMasterId(long fileMasterId, string newFileName)
        {
            return Channel.GetFileRenameRestrictionsByMasterId(fileMasterId, newFileName);
        }

        /// <summary>
        /// fileMasterIds and newFileNames are forwarded side by side with no length check.
        /// </summary>
        public FileRenameRestricArray[] GetFileRenameRestrictionsByMasterIds(long[] fileMasterIds, string[] newFileNames)
        {
            return Channel.GetFileRenameRestrictionsByMasterIds(fileMasterIds, newFileNames);
        }

        /// <summary>
        /// Two adjacent bools, recurseFolders and latestOnly, are followed by the ref bookmark and
        /// the out searchstatus, which is set from the reply.
        /// </summary>
        public File[] FindFilesBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out SrchStatus searchstatus)
        {
            return Channel.FindFilesBySearchConditions(conditions, sortConditions, folderIds, recurseFolders, latestOnly, ref bookmark, out searchstatus);
        }

        /// <summary>
        /// Restricts the search to the given fileIds; its out parameter searchStatus is filled the
        /// same way as in the other search methods.
        /// </summary>
        public File[] FindInFileSetBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] fileIds, ref string bookmark, out SrchStatus searchStatus)
        {
            return Channel.FindInFileSetBySearchConditions(conditions, sortConditions, fileIds, ref bookmark, out searchStatus);
        }

        public BOM GetBOMByFileId(long fileId)
        {
            return Channel.GetBOMByFileId(fileId);
        }

        public BOM[] GetBOMByFileIds(long[] fileIds)
        {
            return Channel.GetBOMByFileIds(fileIds);
        }

        /// <summary>
        /// Takes the same arguments as FindFilesBySearchConditions but returns FileFolder entries
        /// in place of File.
        /// </summary>
        public FileFolder[] FindFileFoldersBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out SrchStatus searchstatus)
        {
            return Channel.FindFileFoldersBySearchConditions(conditions, sortConditions, folderIds, recurseFolders, latestOnly, ref bookmark, out searchstatus);
        }

        public Label[] GetAllLabels()
        {
            return Channel.GetAllLabels();
        }

        public Label FindLabelByName(string labelName)
        {
            return Channel.FindLabelByName(labelName);
        }

        /// <summary>
        /// The batch form of FindLabelByName, making one channel call for all names.
        /// </summary>
        public Label[] FindLabelsByNames(string[] labelNames)
        {
            return Channel.FindLabelsByNames(labelNames);
        }

        public Label AddLabel(long folderId, string labelName, string comment)
        {
            return Channel.AddLabel(folderId, labelName, comment);
        }

        public void DeleteLabel(long labelId)
        {
            Channel.DeleteLabel(labelId);
        }

        /// <summary>
        /// Sends the new name and comment and returns the Label from the reply.
        /// </summary>
        public Label UpdateLabel(long labelId, string labelName, string comment)
        {
            return Channel.UpdateLabel(labelId, labelName, comment);
        }

        public FileFolder[] GetFileFoldersByLabelId(long labelId)
        {
            return Channel.GetFileFoldersByLabelId(labelId);
        }

        public void MoveFolder(long folderId, long newParentFolderId)
        {
            Channel.MoveFolder(folderId, newParentFolderId);
        }

        /// <summary>
        /// Takes the same two ids as MoveFolder above, so restrictions can be queried first with
        /// identical values. The client does not link the two calls.
        /// </summary>
        public DocRestric[] GetFolderMoveRestrictions(long folderId, long newParentFolderId)
        {
            return Channel.GetFolderMoveRestrictions(folderId, newParentFolderId);
        }

        public DocRestric[] GetFolderRenameRestrictions(long folderId, string newFolderName)
        {
            return Channel.GetFolderRenameRestrictions(folderId, newFolderName);
        }

        public bool GetUniqueFileNameRequired()
        {
            return Channel.GetUniqueFileNameRequired();
        }

        /// <summary>
        /// Void setter paired with GetUniqueFileNameRequired. No value is stored in the client.
        /// </summary>
        public void SetUniqueFileNameRequired(bool required)
        {
            Channel.SetUniqueFileNameRequired(required);
        }

        public bool GetUniqueFileNameExcludedFoldersAllowed()
        {
            return Channel.GetUniqueFileNameExcludedFoldersAllowed();
        }

        public void SetUniqueFileNameExcludedFoldersAllowed(bool allowed)
        {
            Channel.SetUniqueFileNameExcludedFoldersAllowed(allowed);
        }

        public bool GetEnableDWFAttachment()
        {
            return Channel.GetEnableDWFAttachment();
        }

        public void SetEnableDWFAttachment(bool enabled)
        {
            Channel.SetEnableDWFAttachment(enabled);
        }

        public string GetDWFPublishFolderLocation()
        {
            return Channel.GetDWFPublishFolderLocation();
        }

        /// <summary>
        /// The location is a string forwarded without any check for format or emptiness.
        /// </summary>
        public void SetDWFPublishFolderLocation(string location)
        {
            Channel.SetDWFPublishFolderLocation(location);
        }

        public bool GetDWFPublishPreserveFolderHierarchy()
        {
            return Channel.GetDWFPublishPreserveFolderHierarchy();
        }

        public void SetDWFPublishPreserveFolderHierarchy(bool preserve)
        {
            Channel.SetDWFPublishPreserveFolderHierarchy(preserve);
        }

        public bool GetEnforceWorkingFolder()
        {
            return Channel.GetEnforceWorkingFolder();
        }

        public void SetEnforceWorkingFolder(bool enforce)
        {
            Channel.SetEnforceWorkingFolder(enforce);
        }

        public string GetRequiredWorkingFolderLocation()
        {
            return Channel.GetRequiredWorkingFolderLocation();
        }

        /// <summary>
        /// Like the other location setters, this sends the string as given.
        /// </summary>
        public void SetRequiredWorkingFolderLocation(string location)
        {
            Channel.SetRequiredWorkingFolderLocation(location);
        }

        public bool GetEnforceInventorProjectFile()
        {
            return Channel.GetEnforceInventorProjectFile();
        }

        public void SetEnforceInventorProjectFile(bool enforce)
        {
            Channel.SetEnforceInventorProjectFile(enforce);
        }

        public string GetInventorProjectFileLocation()
        {
            return Channel.GetInventorProjectFileLocation();
        }

        public void SetInventorProjectFileLocation(string location)
        {
            Channel.SetInventorProjectFileLocation(location);
        }

        public uint GetWorkspaceSyncFileLimit()
        {
            return Channel.GetWorkspaceSyncFileLimit();
        }

        /// <summary>
        /// limit is a uint, so a negative value cannot be passed. Any upper bound is the service's
        /// to apply.
        /// </summary>
        public void SetWorkspaceSyncFileLimit(uint limit)
        {
            Channel.SetWorkspaceSyncFileLimit(limit);
        }

        /// <summary>
        /// Returns a single BlkThres object from the reply, while SetBulkFileThreshold takes two
        /// separate uint values. The client neither builds nor splits that object.
        /// </summary>
        public BlkThres GetBulkFileThreshold()
        {
            return Channel.GetBulkFileThreshold();
        }

        /// <summary>
        /// warningThreshold and maximumThreshold are forwarded in that order. This method does not
        /// check that the warning value is at most the maximum.
        /// </summary>
        public void SetBulkFileThreshold(uint warningThreshold, uint maximumThreshold)
        {
            Channel.SetBulkFileThreshold(warningThreshold, maximumThreshold);
        }

        public BreakDesignVisualizationLinkCommandList GetBreakDesignVisualizationLinkCommandList()
        {
            return Channel.GetBreakDesignVisualizationLinkCommandList();
        }

        /// <summary>
        /// Sends the whole command list object. The Get above returns the same type, so a read,
        /// change and write cycle exchanges complete objects.
        /// </summary>
        public void SetBreakDesignVisualizationLinkCommandList(BreakDesignVisualizationLinkCommandList commandList)
        {
            Channel.SetBreakDesignVisualizationLinkCommandList(commandList);
        }

        public bool GetBlockExplorerDesignFileCheckin()
        {
            return Channel.GetBlockExplorerDesignFileCheckin();
        }

        public void SetBlockExplorerDesignFileCheckin(bool blockCheckin)
        {
            Channel.SetBlockExplorerDesignFileCheckin(blockCheckin);
        }

        public DesignFileList GetDesignFileList()
        {
            return Channel.GetDesignFileList();
        }

        /// <summary>
        /// Sends the whole DesignFileList, matching the type GetDesignFileList returns.
        /// </summary>
        public void SetDesignFileList(DesignFileList commandList)
        {
            Channel.SetDesignFileList(commandList);
        }

        /// <summary>
        /// Several adjacent bool parameters are forwarded by position, so swapping any two still
        /// compiles and silently changes the request.
        /// </summary>
        public FileAssocArray[] GetFileAssociationsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden)
        {
            return Channel.GetFileAssociationsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden);
        }

        public FileAssocArray[] GetLatestFileAssociationsByMasterIds(long[] fileMasterIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
        {
            return Channel.GetLatestFileAssociationsByMasterIds(fileMasterIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
        }

        /// <summary>
        /// Nine arguments with an algorithm value and three trailing bools. includeLibraryFiles is
        /// present only in this association query.
        /// </summary>
        public FileAssocLite[] GetFileAssociationLitesByIds(long[] fileIds, FileAssocAlg associationAlgorithm, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeLibraryFiles, bool includeRelatedDocuments, bool includeHidden)
        {
            return Channel.GetFileAssociationLitesByIds(fileIds, associationAlgorithm, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeLibraryFiles, includeRelatedDocuments, includeHidden);
        }

        public FileAssocArray[] GetRevisionFileAssociationsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
        {
            return Channel.GetRevisionFileAssociationsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
        }

        /// <summary>
        /// Adds dateBiased just before releasedBiased compared with
        /// GetRevisionFileAssociationsByIds. Passing the arguments in the older method's order
        /// would shift the flags.
        /// </summary>
        public FileAssocArray[] GetRevisionFileAssociationsByIds2(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool dateBiased, bool releasedBiased)
        {
            return Channel.GetRevisionFileAssociationsByIds2(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, dateBiased, releasedBiased);
        }

        public FilePathArray[] GetAssociatedFilePathsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden)
        {
            return Channel.GetAssociatedFilePathsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden);
        }

        public FilePathArray[] GetRevisionAssociatedFilePathsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
        {
            return Channel.GetRevisionAssociatedFilePathsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
        }

        /// <summary>
        /// The path-returning counterpart of GetLatestFileAssociationsByMasterIds, with the same
        /// eight arguments.
        /// </summary>
        public FilePathArray[] GetLatestAssociatedFilePathsByMasterIds(long[] fileMasterIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
        {
            return Channel.GetLatestAssociatedFilePathsByMasterIds(fileMasterIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
        }

        /// <summary>
        /// Returns the service's bool unchanged, with no interpretation here.
        /// </summary>
        public bool ValidateBOMByFileId(long fileId)
        {
            return Channel.ValidateBOMByFileId(fileId);
        }

        /// <summary>
        /// The single-component form of GetComponentPropertiesByIds. It returns a flat CompProp
        /// array rather than a CompPropArray per id.
        /// </summary>
        public CompProp[] GetComponentProperties(long fileId, string compUID)
        {
            return Channel.GetComponentProperties(fileId, compUID);
        }
    }
}
