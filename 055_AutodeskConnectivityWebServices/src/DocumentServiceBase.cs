/*
 * Forwards document operations to the inherited Service in three steps: a public virtual method
 * calls its protected underscore twin, which calls the same-named service method with the same
 * arguments in the same order. Results, ref bookmarks and out tickets pass back unchanged. Nothing
 * is validated, cached, retried or caught, so any exception from the service reaches the caller.
 * The class holds no state of its own. The sealed DocumentService at the end is the concrete type;
 * it overrides nothing, so an instance behaves exactly like this base.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class DocumentServiceBase : ServiceBase<IDocumentService>, IDocumentServiceWebService, IWebService, IDocumentService
    {
        /// <summary>
        /// Passes the single service argument to both ServiceBase constructor parameters. Because
        /// this constructor is protected, only a derived constructor, such as DocumentService's
        /// below, can call it.
        /// </summary>
        protected DocumentServiceBase(IDocumentServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// fileId and the FileAssocParam are sent as given. The method is void, so a rejected
        /// attachment shows up only as an exception.
        /// </summary>
        protected void AddDesignRepresentationFileAttachment_(long fileId, FileAssocParam attachment)
        {
            Service.AddDesignRepresentationFileAttachment(fileId, attachment);
        }

        /// <summary>
        /// An override can wrap this call and still reach plain forwarding through
        /// AddDesignRepresentationFileAttachment_, without re-entering itself.
        /// </summary>
        public virtual void AddDesignRepresentationFileAttachment(long fileId, FileAssocParam attachment)
        {
            this.AddDesignRepresentationFileAttachment_(fileId, attachment);
        }

        /// <summary>
        /// Takes the same arguments as the representation attachment above but forwards to the
        /// visualization method.
        /// </summary>
        protected void AddDesignVisualizationFileAttachment_(long fileId, FileAssocParam attachment)
        {
            Service.AddDesignVisualizationFileAttachment(fileId, attachment);
        }

        public virtual void AddDesignVisualizationFileAttachment(long fileId, FileAssocParam attachment)
        {
            this.AddDesignVisualizationFileAttachment_(fileId, attachment);
        }

        /// <summary>
        /// The returned FileNmngSchm is whatever the service produces; this method copies none of
        /// its values onto the scheme argument.
        /// </summary>
        protected FileNmngSchm AddFileNamingScheme_(FileNmngSchm scheme)
        {
            return Service.AddFileNamingScheme(scheme);
        }

        public virtual FileNmngSchm AddFileNamingScheme(FileNmngSchm scheme)
        {
            return this.AddFileNamingScheme_(scheme);
        }

        /// <summary>
        /// name, parentId and isLibrary are forwarded unchanged. An empty or duplicate name is not
        /// checked here.
        /// </summary>
        protected Folder AddFolder_(string name, long parentId, bool isLibrary)
        {
            return Service.AddFolder(name, parentId, isLibrary);
        }

        public virtual Folder AddFolder(string name, long parentId, bool isLibrary)
        {
            return this.AddFolder_(name, parentId, isLibrary);
        }

        /// <summary>
        /// Creates a label against folderId. The Label returned is the service's object, not one
        /// built here.
        /// </summary>
        protected Label AddLabel_(long folderId, string labelName, string comment)
        {
            return Service.AddLabel(folderId, labelName, comment);
        }

        public virtual Label AddLabel(long folderId, string labelName, string comment)
        {
            return this.AddLabel_(folderId, labelName, comment);
        }

        /// <summary>
        /// toEntityClassId is a string and toEntityId a number; both reach the service unparsed,
        /// along with the free-form meta string.
        /// </summary>
        protected Lnk AddLink_(long parentId, string toEntityClassId, long toEntityId, string meta)
        {
            return Service.AddLink(parentId, toEntityClassId, toEntityId, meta);
        }

        public virtual Lnk AddLink(long parentId, string toEntityClassId, long toEntityId, string meta)
        {
            return this.AddLink_(parentId, toEntityClassId, toEntityId, meta);
        }

        /// <summary>
        /// Forwards nine arguments in order. uploadTicket is a ByteArray the caller got elsewhere;
        /// this class neither creates nor reads it. lastWrite travels with its DateTime Kind
        /// unchanged.
        /// </summary>
        protected File AddUploadedFile_(long folderId, string fileName, string comment, System.DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClass, bool hidden, ByteArray uploadTicket)
        {
            return Service.AddUploadedFile(folderId, fileName, comment, lastWrite, associations, bom, fileClass, hidden, uploadTicket);
        }

        public virtual File AddUploadedFile(long folderId, string fileName, string comment, System.DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClass, bool hidden, ByteArray uploadTicket)
        {
            return this.AddUploadedFile_(folderId, fileName, comment, lastWrite, associations, bom, fileClass, hidden, uploadTicket);
        }

        /// <summary>
        /// Batch form of ArchiveFileVersionsByMasterId_. It returns one FileArray per entry exactly
        /// as the service groups them, with no regrouping here.
        /// </summary>
        protected FileArray[] ArchiveFilesVersionsByMasterIds_(long[] fileMasterIds)
        {
            return Service.ArchiveFilesVersionsByMasterIds(fileMasterIds);
        }

        public virtual FileArray[] ArchiveFilesVersionsByMasterIds(long[] fileMasterIds)
        {
            return this.ArchiveFilesVersionsByMasterIds_(fileMasterIds);
        }

        /// <summary>
        /// Single-master form that returns a flat File array.
        /// </summary>
        protected File[] ArchiveFileVersionsByMasterId_(long fileMasterId)
        {
            return Service.ArchiveFileVersionsByMasterId(fileMasterId);
        }

        public virtual File[] ArchiveFileVersionsByMasterId(long fileMasterId)
        {
            return this.ArchiveFileVersionsByMasterId_(fileMasterId);
        }

        /// <summary>
        /// Archives one folder and returns the service's Folder for it.
        /// </summary>
        protected Folder ArchiveFolder_(long folderId)
        {
            return Service.ArchiveFolder(folderId);
        }

        public virtual Folder ArchiveFolder(long folderId)
        {
            return this.ArchiveFolder_(folderId);
        }

        /// <summary>
        /// Plural form of ArchiveFolder_, forwarded in one call rather than looped here.
        /// </summary>
        protected Folder[] ArchiveFolders_(long[] folderIds)
        {
            return Service.ArchiveFolders(folderIds);
        }

        public virtual Folder[] ArchiveFolders(long[] folderIds)
        {
            return this.ArchiveFolders_(folderIds);
        }

        /// <summary>
        /// Forwards eleven arguments in declared order. A null bom or newFileName is sent as null,
        /// since nothing here substitutes defaults. keepCheckedOut, copyBom and hidden are plain
        /// flags.
        /// </summary>
        protected File CheckinUploadedFile_(long fileMasterId, string comment, bool keepCheckedOut, System.DateTime lastWrite, FileAssocParam[] associations, BOM bom, bool copyBom, string newFileName, FileClassification fileClassification, bool hidden, ByteArray uploadTicket)
        {
            return Service.CheckinUploadedFile(fileMasterId, comment, keepCheckedOut, lastWrite, associations, bom, copyBom, newFileName, fileClassification, hidden, uploadTicket);
        }

        public virtual File CheckinUploadedFile(long fileMasterId, string comment, bool keepCheckedOut, System.DateTime lastWrite, FileAssocParam[] associations, BOM bom, bool copyBom, string newFileName, FileClassification fileClassification, bool hidden, ByteArray uploadTicket)
        {
            return this.CheckinUploadedFile_(fileMasterId, comment, keepCheckedOut, lastWrite, associations, bom, copyBom, newFileName, fileClassification, hidden, uploadTicket);
        }

        /// <summary>
        /// downloadTicket is out, so its value comes only from the service call; C# guarantees it
        /// is assigned before a normal return. The public twin relays it into its own out
        /// parameter.
        /// </summary>
        protected File CheckoutFile_(long fileId, CheckoutFileOptions option, string machine, string localPath, string comment, out ByteArray downloadTicket)
        {
            return Service.CheckoutFile(fileId, option, machine, localPath, comment, out downloadTicket);
        }

        /// <summary>
        /// The ticket returned here is a ByteArray of the same type that CheckinUploadedFile and
        /// AddUploadedFile accept, but this class does not connect the two calls.
        /// </summary>
        public virtual File CheckoutFile(long fileId, CheckoutFileOptions option, string machine, string localPath, string comment, out ByteArray downloadTicket)
        {
            return this.CheckoutFile_(fileId, option, machine, localPath, comment, out downloadTicket);
        }

        /// <summary>
        /// The bool array is returned exactly as the service built it, with no check against
        /// svcMethods' length.
        /// </summary>
        protected bool[] CheckRolePermissions_(string[] svcMethods)
        {
            return Service.CheckRolePermissions(svcMethods);
        }

        public virtual bool[] CheckRolePermissions(string[] svcMethods)
        {
            return this.CheckRolePermissions_(svcMethods);
        }

        /// <summary>
        /// Targets one master id in one folder. Being void, success means only that no exception
        /// was raised.
        /// </summary>
        protected void DeleteFileFromFolder_(long fileMasterId, long folderId)
        {
            Service.DeleteFileFromFolder(fileMasterId, folderId);
        }

        public virtual void DeleteFileFromFolder(long fileMasterId, long folderId)
        {
            this.DeleteFileFromFolder_(fileMasterId, folderId);
        }

        /// <summary>
        /// Differs from DeleteFileFromFolder_ only in calling the service's Unconditional method.
        /// </summary>
        protected void DeleteFileFromFolderUnconditional_(long fileMasterId, long folderId)
        {
            Service.DeleteFileFromFolderUnconditional(fileMasterId, folderId);
        }

        public virtual void DeleteFileFromFolderUnconditional(long fileMasterId, long folderId)
        {
            this.DeleteFileFromFolderUnconditional_(fileMasterId, folderId);
        }

        /// <summary>
        /// Removes a naming scheme by id. Nothing here checks whether it is the scheme set by
        /// SetDefaultFileNamingScheme.
        /// </summary>
        protected void DeleteFileNamingScheme_(long schemeId)
        {
            Service.DeleteFileNamingScheme(schemeId);
        }

        public virtual void DeleteFileNamingScheme(long schemeId)
        {
            this.DeleteFileNamingScheme_(schemeId);
        }

        /// <summary>
        /// Many master ids share one folderId, so every file in the batch is addressed in the same
        /// folder.
        /// </summary>
        protected void DeleteFilesFromFolder_(long[] fileMasterIds, long folderId)
        {
            Service.DeleteFilesFromFolder(fileMasterIds, folderId);
        }

        public virtual void DeleteFilesFromFolder(long[] fileMasterIds, long folderId)
        {
            this.DeleteFilesFromFolder_(fileMasterIds, folderId);
        }

        /// <summary>
        /// Unconditional counterpart of DeleteFilesFromFolder_ with identical arguments.
        /// </summary>
        protected void DeleteFilesFromFolderUnconditional_(long[] fileMasterIds, long folderId)
        {
            Service.DeleteFilesFromFolderUnconditional(fileMasterIds, folderId);
        }

        public virtual void DeleteFilesFromFolderUnconditional(long[] fileMasterIds, long folderId)
        {
            this.DeleteFilesFromFolderUnconditional_(fileMasterIds, folderId);
        }

        /// <summary>
        /// Same argument pair as DeleteFilesFromFolder_ but a different service method. No trash
        /// setting is read here; GetTrashBinEnabled is a separate call.
        /// </summary>
        protected void DeleteFilesWithTrashSetting_(long[] fileMasterIds, long folderId)
        {
            Service.DeleteFilesWithTrashSetting(fileMasterIds, folderId);
        }

        public virtual void DeleteFilesWithTrashSetting(long[] fileMasterIds, long folderId)
        {
            this.DeleteFilesWithTrashSetting_(fileMasterIds, folderId);
        }

        /// <summary>
        /// Unconditional form of DeleteFilesWithTrashSetting_.
        /// </summary>
        protected void DeleteFilesWithTrashSettingUnconditional_(long[] fileMasterIds, long folderId)
        {
            Service.DeleteFilesWithTrashSettingUnconditional(fileMasterIds, folderId);
        }

        public virtual void DeleteFilesWithTrashSettingUnconditional(long[] fileMasterIds, long folderId)
        {
            this.DeleteFilesWithTrashSettingUnconditional_(fileMasterIds, folderId);
        }

        /// <summary>
        /// Returns one FileDelStatus array from the service. This method does not check for
        /// failures in it, so the caller must inspect it.
        /// </summary>
        protected FileDelStatus[] DeleteFileVersions_(long[] fileIds)
        {
            return Service.DeleteFileVersions(fileIds);
        }

        public virtual FileDelStatus[] DeleteFileVersions(long[] fileIds)
        {
            return this.DeleteFileVersions_(fileIds);
        }

        /// <summary>
        /// keepCount and minAge are signed ints sent as given, so a negative or zero value is not
        /// rejected here. comment and deleteUncontrolledVersions go along unchanged.
        /// </summary>
        protected FileDelStatus[] DeleteFileVersionsByMasterIds_(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
        {
            return Service.DeleteFileVersionsByMasterIds(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
        }

        public virtual FileDelStatus[] DeleteFileVersionsByMasterIds(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
        {
            return this.DeleteFileVersionsByMasterIds_(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
        }

        /// <summary>
        /// Unconditional form with the same five arguments as DeleteFileVersionsByMasterIds_.
        /// </summary>
        protected FileDelStatus[] DeleteFileVersionsByMasterIdsUnconditional_(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
        {
            return Service.DeleteFileVersionsByMasterIdsUnconditional(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
        }

        public virtual FileDelStatus[] DeleteFileVersionsByMasterIdsUnconditional(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
        {
            return this.DeleteFileVersionsByMasterIdsUnconditional_(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
        }

        /// <summary>
        /// Takes file version ids rather than master ids, with no keep-count or age limits.
        /// </summary>
        protected FileDelStatus[] DeleteFileVersionsUnconditional_(long[] fileIds)
        {
            return Service.DeleteFileVersionsUnconditional(fileIds);
        }

        public virtual FileDelStatus[] DeleteFileVersionsUnconditional(long[] fileIds)
        {
            return this.DeleteFileVersionsUnconditional_(fileIds);
        }

        /// <summary>
        /// Single-file form of DeleteFilesWithTrashSetting_.
        /// </summary>
        protected void DeleteFileWithTrashSetting_(long fileMasterId, long folderId)
        {
            Service.DeleteFileWithTrashSetting(fileMasterId, folderId);
        }

        public virtual void DeleteFileWithTrashSetting(long fileMasterId, long folderId)
        {
            this.DeleteFileWithTrashSetting_(fileMasterId, folderId);
        }

        /// <summary>
        /// Unconditional single-file form.
        /// </summary>
        protected void DeleteFileWithTrashSettingUnconditional_(long fileMasterId, long folderId)
        {
            Service.DeleteFileWithTrashSettingUnconditional(fileMasterId, folderId);
        }

        public virtual void DeleteFileWithTrashSettingUnconditional(long fileMasterId, long folderId)
        {
            this.DeleteFileWithTrashSettingUnconditional_(fileMasterId, folderId);
        }

        /// <summary>
        /// Takes one folder id. The method is void, so a partial result is not reported back.
        /// </summary>
        protected void DeleteFolderHierarchy_(long folderId)
        {
            Service.DeleteFolderHierarchy(folderId);
        }

        public virtual void DeleteFolderHierarchy(long folderId)
        {
            this.DeleteFolderHierarchy_(folderId);
        }

        /// <summary>
        /// Unconditional form of DeleteFolderHierarchy_.
        /// </summary>
        protected void DeleteFolderHierarchyUnconditional_(long folderId)
        {
            Service.DeleteFolderHierarchyUnconditional(folderId);
        }

        public virtual void DeleteFolderHierarchyUnconditional(long folderId)
        {
            this.DeleteFolderHierarchyUnconditional_(folderId);
        }

        /// <summary>
        /// Unlike DeleteFolderHierarchy_, this returns an int from the service, which is passed
        /// back unchanged.
        /// </summary>
        protected int DeleteFolderHierarchyWithTrashSetting_(long folderId)
        {
            return Service.DeleteFolderHierarchyWithTrashSetting(folderId);
        }

        public virtual int DeleteFolderHierarchyWithTrashSetting(long folderId)
        {
            return this.DeleteFolderHierarchyWithTrashSetting_(folderId);
        }

        /// <summary>
        /// Unconditional form that also returns the service's int.
        /// </summary>
        protected int DeleteFolderHierarchyWithTrashSettingUnconditional_(long folderId)
        {
            return Service.DeleteFolderHierarchyWithTrashSettingUnconditional(folderId);
        }

        public virtual int DeleteFolderHierarchyWithTrashSettingUnconditional(long folderId)
        {
            return this.DeleteFolderHierarchyWithTrashSettingUnconditional_(folderId);
        }

        /// <summary>
        /// Deletes one label by id. It has no batch twin in this class.
        /// </summary>
        protected void DeleteLabel_(long labelId)
        {
            Service.DeleteLabel(labelId);
        }

        public virtual void DeleteLabel(long labelId)
        {
            this.DeleteLabel_(labelId);
        }

        /// <summary>
        /// Deletes links in a batch by link id, as GetLinksByIds reads them.
        /// </summary>
        protected void DeleteLinks_(long[] linkIds)
        {
            Service.DeleteLinks(linkIds);
        }

        public virtual void DeleteLinks(long[] linkIds)
        {
            this.DeleteLinks_(linkIds);
        }

        /// <summary>
        /// Targets one master id in one folder through the trashed-file service method.
        /// </summary>
        protected void DeleteTrashedFileFromFolder_(long fileMasterId, long folderId)
        {
            Service.DeleteTrashedFileFromFolder(fileMasterId, folderId);
        }

        public virtual void DeleteTrashedFileFromFolder(long fileMasterId, long folderId)
        {
            this.DeleteTrashedFileFromFolder_(fileMasterId, folderId);
        }

        /// <summary>
        /// Batch form of DeleteTrashedFileFromFolder_, with one folderId shared by all master ids.
        /// </summary>
        protected void DeleteTrashedFilesFromFolder_(long[] fileMasterIds, long folderId)
        {
            Service.DeleteTrashedFilesFromFolder(fileMasterIds, folderId);
        }

        public virtual void DeleteTrashedFilesFromFolder(long[] fileMasterIds, long folderId)
        {
            this.DeleteTrashedFilesFromFolder_(fileMasterIds, folderId);
        }

        /// <summary>
        /// Single-folder form of DeleteTrashedFolders_.
        /// </summary>
        protected void DeleteTrashedFolder_(long folderId)
        {
            Service.DeleteTrashedFolder(folderId);
        }

        public virtual void DeleteTrashedFolder(long folderId)
        {
            this.DeleteTrashedFolder_(folderId);
        }

        /// <summary>
        /// Batch form; the ids are sent in one call.
        /// </summary>
        protected void DeleteTrashedFolders_(long[] folderIds)
        {
            Service.DeleteTrashedFolders(folderIds);
        }

        public virtual void DeleteTrashedFolders(long[] folderIds)
        {
            this.DeleteTrashedFolders_(folderIds);
        }

        /// <summary>
        /// checksums and createDates are parallel arrays forwarded with no length check. The result
        /// is grouped as FileArray items by the service.
        /// </summary>
        protected FileArray[] FindAllFilesByDatesAndChecksums_(int[] checksums, System.DateTime[] createDates)
        {
            return Service.FindAllFilesByDatesAndChecksums(checksums, createDates);
        }

        /// <summary>
        /// Returns groups of files, whereas FindFilesByDatesAndChecksums below takes the same
        /// inputs and returns a flat File array.
        /// </summary>
        public virtual FileArray[] FindAllFilesByDatesAndChecksums(int[] checksums, System.DateTime[] createDates)
        {
            return this.FindAllFilesByDatesAndChecksums_(checksums, createDates);
        }

        /// <summary>
        /// bookmark is ref and searchstatus is out; both are written by the service call and reach
        /// the caller through the public twin. recurseFolders and latestOnly are passed as given.
        /// </summary>
        protected FileFolder[] FindFileFoldersBySearchConditions_(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out SrchStatus searchstatus)
        {
            return Service.FindFileFoldersBySearchConditions(conditions, sortConditions, folderIds, recurseFolders, latestOnly, ref bookmark, out searchstatus);
        }

        /// <summary>
        /// Unlike FindFilesBySearchConditions, the result type is FileFolder, so matches come back
        /// paired with a folder.
        /// </summary>
        public virtual FileFolder[] FindFileFoldersBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out SrchStatus searchstatus)
        {
            return this.FindFileFoldersBySearchConditions_(conditions, sortConditions, folderIds, recurseFolders, latestOnly, ref bookmark, out searchstatus);
        }

        /// <summary>
        /// int checksum and createdate are forwarded as a pair. The result is an array of FilePath.
        /// </summary>
        protected FilePath[] FindFilePathsByDateAndChecksum_(int checksum, System.DateTime createdate)
        {
            return Service.FindFilePathsByDateAndChecksum(checksum, createdate);
        }

        public virtual FilePath[] FindFilePathsByDateAndChecksum(int checksum, System.DateTime createdate)
        {
            return this.FindFilePathsByDateAndChecksum_(checksum, createdate);
        }

        /// <summary>
        /// Adds a fileName to the checksum and date keys of FindFilePathsByDateAndChecksum_.
        /// </summary>
        protected FilePath[] FindFilePathsByDateNameAndChecksum_(string fileName, int checksum, System.DateTime createdate)
        {
            return Service.FindFilePathsByDateNameAndChecksum(fileName, checksum, createdate);
        }

        public virtual FilePath[] FindFilePathsByDateNameAndChecksum(string fileName, int checksum, System.DateTime createdate)
        {
            return this.FindFilePathsByDateNameAndChecksum_(fileName, checksum, createdate);
        }

        /// <summary>
        /// Matches on name and checksum only, with no date.
        /// </summary>
        protected FilePath[] FindFilePathsByNameAndChecksum_(string fileName, int checksum)
        {
            return Service.FindFilePathsByNameAndChecksum(fileName, checksum);
        }

        public virtual FilePath[] FindFilePathsByNameAndChecksum(string fileName, int checksum)
        {
            return this.FindFilePathsByNameAndChecksum_(fileName, checksum);
        }

        /// <summary>
        /// Flat-array counterpart of FindAllFilesByDatesAndChecksums_, taking the same parallel
        /// inputs.
        /// </summary>
        protected File[] FindFilesByDatesAndChecksums_(int[] checksums, System.DateTime[] createDates)
        {
            return Service.FindFilesByDatesAndChecksums(checksums, createDates);
        }

        public virtual File[] FindFilesByDatesAndChecksums(int[] checksums, System.DateTime[] createDates)
        {
            return this.FindFilesByDatesAndChecksums_(checksums, createDates);
        }

        /// <summary>
        /// Three parallel arrays of paths, checksums and dates are sent with no length check.
        /// </summary>
        protected File[] FindFilesByDatesPathsAndChecksums_(string[] filePaths, int[] checksums, System.DateTime[] createDates)
        {
            return Service.FindFilesByDatesPathsAndChecksums(filePaths, checksums, createDates);
        }

        public virtual File[] FindFilesByDatesPathsAndChecksums(string[] filePaths, int[] checksums, System.DateTime[] createDates)
        {
            return this.FindFilesByDatesPathsAndChecksums_(filePaths, checksums, createDates);
        }

        /// <summary>
        /// Four parallel arrays are forwarded in one call: folder ids, names, checksums and dates.
        /// </summary>
        protected File[] FindFilesByFoldersDatesNamesAndChecksums_(long[] folderIds, string[] filenames, int[] checksums, System.DateTime[] createDates)
        {
            return Service.FindFilesByFoldersDatesNamesAndChecksums(folderIds, filenames, checksums, createDates);
        }

        public virtual File[] FindFilesByFoldersDatesNamesAndChecksums(long[] folderIds, string[] filenames, int[] checksums, System.DateTime[] createDates)
        {
            return this.FindFilesByFoldersDatesNamesAndChecksums_(folderIds, filenames, checksums, createDates);
        }

        /// <summary>
        /// Like FindFilesByFoldersDatesNamesAndChecksums_ without the date array.
        /// </summary>
        protected File[] FindFilesByFoldersNamesAndChecksums_(long[] folderIds, string[] filenames, int[] checksums)
        {
            return Service.FindFilesByFoldersNamesAndChecksums(folderIds, filenames, checksums);
        }

        public virtual File[] FindFilesByFoldersNamesAndChecksums(long[] folderIds, string[] filenames, int[] checksums)
        {
            return this.FindFilesByFoldersNamesAndChecksums_(folderIds, filenames, checksums);
        }

        /// <summary>
        /// Looks up files by version id, as does GetFilesByIds_. Both forward separately and
        /// neither calls the other.
        /// </summary>
        protected File[] FindFilesByIds_(long[] fileIds)
        {
            return Service.FindFilesByIds(fileIds);
        }

        public virtual File[] FindFilesByIds(long[] fileIds)
        {
            return this.FindFilesByIds_(fileIds);
        }

        /// <summary>
        /// Two parallel arrays of paths and checksums are forwarded without checks.
        /// </summary>
        protected File[] FindFilesByPathsAndChecksums_(string[] filePaths, int[] checksums)
        {
            return Service.FindFilesByPathsAndChecksums(filePaths, checksums);
        }

        public virtual File[] FindFilesByPathsAndChecksums(string[] filePaths, int[] checksums)
        {
            return this.FindFilesByPathsAndChecksums_(filePaths, checksums);
        }

        /// <summary>
        /// Same seven parameters as FindFileFoldersBySearchConditions_. bookmark is ref, so the
        /// caller's variable holds the service's value afterwards.
        /// </summary>
        protected File[] FindFilesBySearchConditions_(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out SrchStatus searchstatus)
        {
            return Service.FindFilesBySearchConditions(conditions, sortConditions, folderIds, recurseFolders, latestOnly, ref bookmark, out searchstatus);
        }

        public virtual File[] FindFilesBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out SrchStatus searchstatus)
        {
            return this.FindFilesBySearchConditions_(conditions, sortConditions, folderIds, recurseFolders, latestOnly, ref bookmark, out searchstatus);
        }

        /// <summary>
        /// Same input as GetFoldersByIds_ but a different service method; this class does not alias
        /// them.
        /// </summary>
        protected Folder[] FindFoldersByIds_(long[] folderIds)
        {
            return Service.FindFoldersByIds(folderIds);
        }

        public virtual Folder[] FindFoldersByIds(long[] folderIds)
        {
            return this.FindFoldersByIds_(folderIds);
        }

        /// <summary>
        /// Looks up folders by path strings; no path normalization happens here.
        /// </summary>
        protected Folder[] FindFoldersByPaths_(string[] paths)
        {
            return Service.FindFoldersByPaths(paths);
        }

        public virtual Folder[] FindFoldersByPaths(string[] paths)
        {
            return this.FindFoldersByPaths_(paths);
        }

        /// <summary>
        /// Has no latestOnly flag, unlike the file searches. bookmark and searchstatus pass through
        /// as ref and out.
        /// </summary>
        protected Folder[] FindFoldersBySearchConditions_(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, ref string bookmark, out SrchStatus searchstatus)
        {
            return Service.FindFoldersBySearchConditions(conditions, sortConditions, folderIds, recurseFolders, ref bookmark, out searchstatus);
        }

        public virtual Folder[] FindFoldersBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, ref string bookmark, out SrchStatus searchstatus)
        {
            return this.FindFoldersBySearchConditions_(conditions, sortConditions, folderIds, recurseFolders, ref bookmark, out searchstatus);
        }

        /// <summary>
        /// Limits the search to the given fileIds. The out parameter here is named searchStatus
        /// with a capital S, but it relays the same way.
        /// </summary>
        protected File[] FindInFileSetBySearchConditions_(SrchCond[] conditions, SrchSort[] sortConditions, long[] fileIds, ref string bookmark, out SrchStatus searchStatus)
        {
            return Service.FindInFileSetBySearchConditions(conditions, sortConditions, fileIds, ref bookmark, out searchStatus);
        }

        public virtual File[] FindInFileSetBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] fileIds, ref string bookmark, out SrchStatus searchStatus)
        {
            return this.FindInFileSetBySearchConditions_(conditions, sortConditions, fileIds, ref bookmark, out searchStatus);
        }

        /// <summary>
        /// Single-name form of FindLabelsByNames_. It returns one Label, not an array.
        /// </summary>
        protected Label FindLabelByName_(string labelName)
        {
            return Service.FindLabelByName(labelName);
        }

        public virtual Label FindLabelByName(string labelName)
        {
            return this.FindLabelByName_(labelName);
        }

        /// <summary>
        /// Batch label lookup by name.
        /// </summary>
        protected Label[] FindLabelsByNames_(string[] labelNames)
        {
            return Service.FindLabelsByNames(labelNames);
        }

        public virtual Label[] FindLabelsByNames(string[] labelNames)
        {
            return this.FindLabelsByNames_(labelNames);
        }

        /// <summary>
        /// Takes master ids, like GetLatestFilesByMasterIds_, but calls a differently named service
        /// method.
        /// </summary>
        protected File[] FindLatestFilesByMasterIds_(long[] masterids)
        {
            return Service.FindLatestFilesByMasterIds(masterids);
        }

        public virtual File[] FindLatestFilesByMasterIds(long[] masterids)
        {
            return this.FindLatestFilesByMasterIds_(masterids);
        }

        /// <summary>
        /// Finds the latest version of each file by path string.
        /// </summary>
        protected File[] FindLatestFilesByPaths_(string[] filePaths)
        {
            return Service.FindLatestFilesByPaths(filePaths);
        }

        public virtual File[] FindLatestFilesByPaths(string[] filePaths)
        {
            return this.FindLatestFilesByPaths_(filePaths);
        }

        /// <summary>
        /// parentEntityClassIds and targetEntityClassIds are string arrays while parentIds is
        /// numeric. All go out with the ref bookmark and out status unchanged.
        /// </summary>
        protected Lnk[] FindLinksBySearchConditions_(SrchCond[] conditions, SrchSort[] sortConditions, string[] parentEntityClassIds, long[] parentIds, bool recurseFolders, string[] targetEntityClassIds, ref string bookmark, out SrchStatus searchstatus)
        {
            return Service.FindLinksBySearchConditions(conditions, sortConditions, parentEntityClassIds, parentIds, recurseFolders, targetEntityClassIds, ref bookmark, out searchstatus);
        }

        public virtual Lnk[] FindLinksBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, string[] parentEntityClassIds, long[] parentIds, bool recurseFolders, string[] targetEntityClassIds, ref string bookmark, out SrchStatus searchstatus)
        {
            return this.FindLinksBySearchConditions_(conditions, sortConditions, parentEntityClassIds, parentIds, recurseFolders, targetEntityClassIds, ref bookmark, out searchstatus);
        }

        /// <summary>
        /// fieldInputs are strings that fill one numbering scheme. The generated number string is
        /// returned as is.
        /// </summary>
        protected string GenerateFileNumber_(long numberingSchemeId, string[] fieldInputs)
        {
            return Service.GenerateFileNumber(numberingSchemeId, fieldInputs);
        }

        public virtual string GenerateFileNumber(long numberingSchemeId, string[] fieldInputs)
        {
            return this.GenerateFileNumber_(numberingSchemeId, fieldInputs);
        }

        /// <summary>
        /// numberingSchemeIds and fieldInputs are parallel; each StringArray holds the inputs for
        /// the scheme at the same index. The string array comes back unchanged.
        /// </summary>
        protected string[] GenerateFileNumbers_(long[] numberingSchemeIds, StringArray[] fieldInputs)
        {
            return Service.GenerateFileNumbers(numberingSchemeIds, fieldInputs);
        }

        public virtual string[] GenerateFileNumbers(long[] numberingSchemeIds, StringArray[] fieldInputs)
        {
            return this.GenerateFileNumbers_(numberingSchemeIds, fieldInputs);
        }

        /// <summary>
        /// Returns every scheme the service lists; nothing is filtered here.
        /// </summary>
        protected FileNmngSchm[] GetAllFileNamingSchemes_()
        {
            return Service.GetAllFileNamingSchemes();
        }

        public virtual FileNmngSchm[] GetAllFileNamingSchemes()
        {
            return this.GetAllFileNamingSchemes_();
        }

        /// <summary>
        /// Returns the service's full label list, with no filtering.
        /// </summary>
        protected Label[] GetAllLabels_()
        {
            return Service.GetAllLabels();
        }

        public virtual Label[] GetAllLabels()
        {
            return this.GetAllLabels_();
        }

        /// <summary>
        /// The two association types and two recurse flags are independent: parent and child
        /// directions are set separately, and all seven arguments go over in one call.
        /// </summary>
        protected FilePathArray[] GetAssociatedFilePathsByIds_(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden)
        {
            return Service.GetAssociatedFilePathsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden);
        }

        public virtual FilePathArray[] GetAssociatedFilePathsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden)
        {
            return this.GetAssociatedFilePathsByIds_(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden);
        }

        /// <summary>
        /// Reads one server flag. SetBlockExplorerDesignFileCheckin_ further down forwards the
        /// matching setter.
        /// </summary>
        protected bool GetBlockExplorerDesignFileCheckin_()
        {
            return Service.GetBlockExplorerDesignFileCheckin();
        }

        public virtual bool GetBlockExplorerDesignFileCheckin()
        {
            return this.GetBlockExplorerDesignFileCheckin_();
        }

        /// <summary>
        /// Single-file form of GetBOMByFileIds_.
        /// </summary>
        protected BOM GetBOMByFileId_(long fileId)
        {
            return Service.GetBOMByFileId(fileId);
        }

        public virtual BOM GetBOMByFileId(long fileId)
        {
            return this.GetBOMByFileId_(fileId);
        }

        /// <summary>
        /// Batch BOM read; the array is the service's.
        /// </summary>
        protected BOM[] GetBOMByFileIds_(long[] fileIds)
        {
            return Service.GetBOMByFileIds(fileIds);
        }

        public virtual BOM[] GetBOMByFileIds(long[] fileIds)
        {
            return this.GetBOMByFileIds_(fileIds);
        }

        /// <summary>
        /// Returns the service's command list object; SetBreakDesignVisualizationLinkCommandList_
        /// sends one back.
        /// </summary>
        protected BreakDesignVisualizationLinkCommandList GetBreakDesignVisualizationLinkCommandList_()
        {
            return Service.GetBreakDesignVisualizationLinkCommandList();
        }

        public virtual BreakDesignVisualizationLinkCommandList GetBreakDesignVisualizationLinkCommandList()
        {
            return this.GetBreakDesignVisualizationLinkCommandList_();
        }

        /// <summary>
        /// Returns a BlkThres, whereas SetBulkFileThreshold_ takes two uint values.
        /// </summary>
        protected BlkThres GetBulkFileThreshold_()
        {
            return Service.GetBulkFileThreshold();
        }

        public virtual BlkThres GetBulkFileThreshold()
        {
            return this.GetBulkFileThreshold_();
        }

        /// <summary>
        /// compUID is a string key within fileId. It returns an array of CompProp.
        /// </summary>
        protected CompProp[] GetComponentProperties_(long fileId, string compUID)
        {
            return Service.GetComponentProperties(fileId, compUID);
        }

        public virtual CompProp[] GetComponentProperties(long fileId, string compUID)
        {
            return this.GetComponentProperties_(fileId, compUID);
        }

        /// <summary>
        /// Batch form over several compUIDs in one file. It returns one CompPropArray per entry as
        /// the service groups them.
        /// </summary>
        protected CompPropArray[] GetComponentPropertiesByIds_(long fileId, string[] compUIDs)
        {
            return Service.GetComponentPropertiesByIds(fileId, compUIDs);
        }

        public virtual CompPropArray[] GetComponentPropertiesByIds(long fileId, string[] compUIDs)
        {
            return this.GetComponentPropertiesByIds_(fileId, compUIDs);
        }

        /// <summary>
        /// Maps file ids to content source ids, returned as a long array exactly as the service
        /// orders it.
        /// </summary>
        protected long[] GetContentSourceIdsByFileIds_(long[] fileIds)
        {
            return Service.GetContentSourceIdsByFileIds(fileIds);
        }

        public virtual long[] GetContentSourceIdsByFileIds(long[] fileIds)
        {
            return this.GetContentSourceIdsByFileIds_(fileIds);
        }

        /// <summary>
        /// The getter matching SetDesignFileList_.
        /// </summary>
        protected DesignFileList GetDesignFileList_()
        {
            return Service.GetDesignFileList();
        }

        public virtual DesignFileList GetDesignFileList()
        {
            return this.GetDesignFileList_();
        }

        /// <summary>
        /// Takes master ids rather than version ids, and returns FileAssocArray items.
        /// </summary>
        protected FileAssocArray[] GetDesignVisualizationAttachmentsByFileMasterIds_(long[] fileMasterIds)
        {
            return Service.GetDesignVisualizationAttachmentsByFileMasterIds(fileMasterIds);
        }

        public virtual FileAssocArray[] GetDesignVisualizationAttachmentsByFileMasterIds(long[] fileMasterIds)
        {
            return this.GetDesignVisualizationAttachmentsByFileMasterIds_(fileMasterIds);
        }

        /// <summary>
        /// Takes version ids. The tickets come back as ByteArray items that this class does not
        /// read.
        /// </summary>
        protected ByteArray[] GetDownloadTicketsByFileIds_(long[] fileIds)
        {
            return Service.GetDownloadTicketsByFileIds(fileIds);
        }

        public virtual ByteArray[] GetDownloadTicketsByFileIds(long[] fileIds)
        {
            return this.GetDownloadTicketsByFileIds_(fileIds);
        }

        /// <summary>
        /// Like GetDownloadTicketsByFileIds_ but keyed by master ids.
        /// </summary>
        protected ByteArray[] GetDownloadTicketsByMasterIds_(long[] masterIds)
        {
            return Service.GetDownloadTicketsByMasterIds(masterIds);
        }

        public virtual ByteArray[] GetDownloadTicketsByMasterIds(long[] masterIds)
        {
            return this.GetDownloadTicketsByMasterIds_(masterIds);
        }

        /// <summary>
        /// Returns the publish folder location string that SetDWFPublishFolderLocation_ forwards.
        /// </summary>
        protected string GetDWFPublishFolderLocation_()
        {
            return Service.GetDWFPublishFolderLocation();
        }

        public virtual string GetDWFPublishFolderLocation()
        {
            return this.GetDWFPublishFolderLocation_();
        }

        /// <summary>
        /// Reads the flag whose setter is SetDWFPublishPreserveFolderHierarchy_.
        /// </summary>
        protected bool GetDWFPublishPreserveFolderHierarchy_()
        {
            return Service.GetDWFPublishPreserveFolderHierarchy();
        }

        public virtual bool GetDWFPublishPreserveFolderHierarchy()
        {
            return this.GetDWFPublishPreserveFolderHierarchy_();
        }

        /// <summary>
        /// Returns a flat PropInst array for all the master ids in one call.
        /// </summary>
        protected PropInst[] GetEditedPropertiesByMasterIds_(long[] fileMasterIds)
        {
            return Service.GetEditedPropertiesByMasterIds(fileMasterIds);
        }

        public virtual PropInst[] GetEditedPropertiesByMasterIds(long[] fileMasterIds)
        {
            return this.GetEditedPropertiesByMasterIds_(fileMasterIds);
        }

        /// <summary>
        /// Reads the flag forwarded by SetEnableDWFAttachment_.
        /// </summary>
        protected bool GetEnableDWFAttachment_()
        {
            return Service.GetEnableDWFAttachment();
        }

        public virtual bool GetEnableDWFAttachment()
        {
            return this.GetEnableDWFAttachment_();
        }

        /// <summary>
        /// The getter matching SetEnableItemPropertyWritebackToFiles_.
        /// </summary>
        protected bool GetEnableItemPropertyWritebackToFiles_()
        {
            return Service.GetEnableItemPropertyWritebackToFiles();
        }

        public virtual bool GetEnableItemPropertyWritebackToFiles()
        {
            return this.GetEnableItemPropertyWritebackToFiles_();
        }

        /// <summary>
        /// The getter matching SetEnforceInventorProjectFile_.
        /// </summary>
        protected bool GetEnforceInventorProjectFile_()
        {
            return Service.GetEnforceInventorProjectFile();
        }

        public virtual bool GetEnforceInventorProjectFile()
        {
            return this.GetEnforceInventorProjectFile_();
        }

        /// <summary>
        /// The getter matching SetEnforceWorkingFolder_.
        /// </summary>
        protected bool GetEnforceWorkingFolder_()
        {
            return Service.GetEnforceWorkingFolder();
        }

        public virtual bool GetEnforceWorkingFolder()
        {
            return this.GetEnforceWorkingFolder_();
        }

        /// <summary>
        /// Nine arguments, including a FileAssocAlg and three include flags, are forwarded in
        /// order. It returns a flat array of FileAssocLite items.
        /// </summary>
        protected FileAssocLite[] GetFileAssociationLitesByIds_(long[] fileIds, FileAssocAlg associationAlgorithm, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeLibraryFiles, bool includeRelatedDocuments, bool includeHidden)
        {
            return Service.GetFileAssociationLitesByIds(fileIds, associationAlgorithm, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeLibraryFiles, includeRelatedDocuments, includeHidden);
        }

        public virtual FileAssocLite[] GetFileAssociationLitesByIds(long[] fileIds, FileAssocAlg associationAlgorithm, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeLibraryFiles, bool includeRelatedDocuments, bool includeHidden)
        {
            return this.GetFileAssociationLitesByIds_(fileIds, associationAlgorithm, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeLibraryFiles, includeRelatedDocuments, includeHidden);
        }

        /// <summary>
        /// dependFileIds and attachFileIds are separate lists checked against one fileId in a
        /// single call.
        /// </summary>
        protected FileAssocRestric[] GetFileAssociationRestrictionsById_(long fileId, long[] dependFileIds, long[] attachFileIds)
        {
            return Service.GetFileAssociationRestrictionsById(fileId, dependFileIds, attachFileIds);
        }

        public virtual FileAssocRestric[] GetFileAssociationRestrictionsById(long fileId, long[] dependFileIds, long[] attachFileIds)
        {
            return this.GetFileAssociationRestrictionsById_(fileId, dependFileIds, attachFileIds);
        }

        /// <summary>
        /// Same seven arguments as GetAssociatedFilePathsByIds_, but it returns association arrays
        /// instead of path arrays.
        /// </summary>
        protected FileAssocArray[] GetFileAssociationsByIds_(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden)
        {
            return Service.GetFileAssociationsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden);
        }

        public virtual FileAssocArray[] GetFileAssociationsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden)
        {
            return this.GetFileAssociationsByIds_(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden);
        }

        /// <summary>
        /// Fetches one version by id.
        /// </summary>
        protected File GetFileById_(long fileId)
        {
            return Service.GetFileById(fileId);
        }

        public virtual File GetFileById(long fileId)
        {
            return this.GetFileById_(fileId);
        }

        /// <summary>
        /// versionNumber is an int; a zero or negative value is sent as is.
        /// </summary>
        protected File GetFileByVersion_(long fileMasterId, int versionNumber)
        {
            return Service.GetFileByVersion(fileMasterId, versionNumber);
        }

        public virtual File GetFileByVersion(long fileMasterId, int versionNumber)
        {
            return this.GetFileByVersion_(fileMasterId, versionNumber);
        }

        /// <summary>
        /// fromFileIds and toFileIds are two separate arrays sent in one call.
        /// </summary>
        protected FileCompAssoc[] GetFileComponentAssociationsByIds_(long[] fromFileIds, long[] toFileIds)
        {
            return Service.GetFileComponentAssociationsByIds(fromFileIds, toFileIds);
        }

        public virtual FileCompAssoc[] GetFileComponentAssociationsByIds(long[] fromFileIds, long[] toFileIds)
        {
            return this.GetFileComponentAssociationsByIds_(fromFileIds, toFileIds);
        }

        /// <summary>
        /// Single-file form. It returns a flat FileDelRestric array.
        /// </summary>
        protected FileDelRestric[] GetFileDeleteRestrictionsByMasterId_(long fileMasterId, long folderId)
        {
            return Service.GetFileDeleteRestrictionsByMasterId(fileMasterId, folderId);
        }

        public virtual FileDelRestric[] GetFileDeleteRestrictionsByMasterId(long fileMasterId, long folderId)
        {
            return this.GetFileDeleteRestrictionsByMasterId_(fileMasterId, folderId);
        }

        /// <summary>
        /// fileMasterIds and folderIds are parallel arrays. The result is grouped as
        /// FileDelRestricArray items.
        /// </summary>
        protected FileDelRestricArray[] GetFileDeleteRestrictionsByMasterIds_(long[] fileMasterIds, long[] folderIds)
        {
            return Service.GetFileDeleteRestrictionsByMasterIds(fileMasterIds, folderIds);
        }

        public virtual FileDelRestricArray[] GetFileDeleteRestrictionsByMasterIds(long[] fileMasterIds, long[] folderIds)
        {
            return this.GetFileDeleteRestrictionsByMasterIds_(fileMasterIds, folderIds);
        }

        /// <summary>
        /// Takes one label id and returns a FileFolder array.
        /// </summary>
        protected FileFolder[] GetFileFoldersByLabelId_(long labelId)
        {
            return Service.GetFileFoldersByLabelId(labelId);
        }

        public virtual FileFolder[] GetFileFoldersByLabelId(long labelId)
        {
            return this.GetFileFoldersByLabelId_(labelId);
        }

        /// <summary>
        /// Checks one master id against a proposed new name.
        /// </summary>
        protected FileRenameRestric[] GetFileRenameRestrictionsByMasterId_(long fileMasterId, string newFileName)
        {
            return Service.GetFileRenameRestrictionsByMasterId(fileMasterId, newFileName);
        }

        public virtual FileRenameRestric[] GetFileRenameRestrictionsByMasterId(long fileMasterId, string newFileName)
        {
            return this.GetFileRenameRestrictionsByMasterId_(fileMasterId, newFileName);
        }

        /// <summary>
        /// Parallel arrays of master ids and new names, with no length check.
        /// </summary>
        protected FileRenameRestricArray[] GetFileRenameRestrictionsByMasterIds_(long[] fileMasterIds, string[] newFileNames)
        {
            return Service.GetFileRenameRestrictionsByMasterIds(fileMasterIds, newFileNames);
        }

        public virtual FileRenameRestricArray[] GetFileRenameRestrictionsByMasterIds(long[] fileMasterIds, string[] newFileNames)
        {
            return this.GetFileRenameRestrictionsByMasterIds_(fileMasterIds, newFileNames);
        }

        /// <summary>
        /// The parameter is named filesIds. option selects the history type and is passed
        /// unchanged.
        /// </summary>
        protected FileArray[] GetFilesByHistoryType_(long[] filesIds, FileHistoryTypeOptions option)
        {
            return Service.GetFilesByHistoryType(filesIds, option);
        }

        public virtual FileArray[] GetFilesByHistoryType(long[] filesIds, FileHistoryTypeOptions option)
        {
            return this.GetFilesByHistoryType_(filesIds, option);
        }

        /// <summary>
        /// Fetches versions by id; see FindFilesByIds_ for the other service method with the same
        /// input.
        /// </summary>
        protected File[] GetFilesByIds_(long[] fileIds)
        {
            return Service.GetFilesByIds(fileIds);
        }

        public virtual File[] GetFilesByIds(long[] fileIds)
        {
            return this.GetFilesByIds_(fileIds);
        }

        /// <summary>
        /// Single-master form of GetFilesByMasterIds_; it returns a flat File array.
        /// </summary>
        protected File[] GetFilesByMasterId_(long fileMasterId)
        {
            return Service.GetFilesByMasterId(fileMasterId);
        }

        public virtual File[] GetFilesByMasterId(long fileMasterId)
        {
            return this.GetFilesByMasterId_(fileMasterId);
        }

        /// <summary>
        /// Returns one FileArray per master id, grouped by the service.
        /// </summary>
        protected FileArray[] GetFilesByMasterIds_(long[] fileMasterIds)
        {
            return Service.GetFilesByMasterIds(fileMasterIds);
        }

        public virtual FileArray[] GetFilesByMasterIds(long[] fileMasterIds)
        {
            return this.GetFilesByMasterIds_(fileMasterIds);
        }

        /// <summary>
        /// fileMasterIds and versionNumbers are parallel, pairing each master with the version
        /// wanted at the same index.
        /// </summary>
        protected File[] GetFilesByVersions_(long[] fileMasterIds, int[] versionNumbers)
        {
            return Service.GetFilesByVersions(fileMasterIds, versionNumbers);
        }

        public virtual File[] GetFilesByVersions(long[] fileMasterIds, int[] versionNumbers)
        {
            return this.GetFilesByVersions_(fileMasterIds, versionNumbers);
        }

        /// <summary>
        /// One fileStatus value applies to all the master ids. The result is grouped as
        /// DocRestricArray items.
        /// </summary>
        protected DocRestricArray[] GetFileStatusSetRestrictionsByMasterIds_(long[] fileMasterIds, FileStatus fileStatus)
        {
            return Service.GetFileStatusSetRestrictionsByMasterIds(fileMasterIds, fileStatus);
        }

        public virtual DocRestricArray[] GetFileStatusSetRestrictionsByMasterIds(long[] fileMasterIds, FileStatus fileStatus)
        {
            return this.GetFileStatusSetRestrictionsByMasterIds_(fileMasterIds, fileStatus);
        }

        /// <summary>
        /// Takes version ids. It returns FileDelRestricEx items rather than FileDelRestric.
        /// </summary>
        protected FileDelRestricEx[] GetFileVersionDeleteRestrictionsByFileIds_(long[] fileIds)
        {
            return Service.GetFileVersionDeleteRestrictionsByFileIds(fileIds);
        }

        public virtual FileDelRestricEx[] GetFileVersionDeleteRestrictionsByFileIds(long[] fileIds)
        {
            return this.GetFileVersionDeleteRestrictionsByFileIds_(fileIds);
        }

        /// <summary>
        /// Takes the same five arguments as DeleteFileVersionsByMasterIds_, so a caller can pass
        /// identical values to both.
        /// </summary>
        protected FileDelRestricEx[] GetFileVersionDeleteRestrictionsByMasterIds_(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
        {
            return Service.GetFileVersionDeleteRestrictionsByMasterIds(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
        }

        public virtual FileDelRestricEx[] GetFileVersionDeleteRestrictionsByMasterIds(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
        {
            return this.GetFileVersionDeleteRestrictionsByMasterIds_(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
        }

        /// <summary>
        /// Returns the configuration XML as one string; it is not parsed here.
        /// </summary>
        protected string GetFilterConfigXml_()
        {
            return Service.GetFilterConfigXml();
        }

        public virtual string GetFilterConfigXml()
        {
            return this.GetFilterConfigXml_();
        }

        /// <summary>
        /// Single-folder read by id.
        /// </summary>
        protected Folder GetFolderById_(long folderId)
        {
            return Service.GetFolderById(folderId);
        }

        public virtual Folder GetFolderById(long folderId)
        {
            return this.GetFolderById_(folderId);
        }

        /// <summary>
        /// Single-folder read by path string.
        /// </summary>
        protected Folder GetFolderByPath_(string path)
        {
            return Service.GetFolderByPath(path);
        }

        public virtual Folder GetFolderByPath(string path)
        {
            return this.GetFolderByPath_(path);
        }

        /// <summary>
        /// Single-folder form. It returns a flat FolderDelRestric array.
        /// </summary>
        protected FolderDelRestric[] GetFolderDeleteRestrictionsById_(long folderId)
        {
            return Service.GetFolderDeleteRestrictionsById(folderId);
        }

        public virtual FolderDelRestric[] GetFolderDeleteRestrictionsById(long folderId)
        {
            return this.GetFolderDeleteRestrictionsById_(folderId);
        }

        /// <summary>
        /// Batch form, grouped as FolderDelRestricArray items.
        /// </summary>
        protected FolderDelRestricArray[] GetFolderDeleteRestrictionsByIds_(long[] folderIds)
        {
            return Service.GetFolderDeleteRestrictionsByIds(folderIds);
        }

        public virtual FolderDelRestricArray[] GetFolderDeleteRestrictionsByIds(long[] folderIds)
        {
            return this.GetFolderDeleteRestrictionsByIds_(folderIds);
        }

        /// <summary>
        /// Returns only ids, flattened into one long array. recurse is passed as given.
        /// </summary>
        protected long[] GetFolderIdsByParentIds_(long[] parentFolderIds, bool recurse)
        {
            return Service.GetFolderIdsByParentIds(parentFolderIds, recurse);
        }

        public virtual long[] GetFolderIdsByParentIds(long[] parentFolderIds, bool recurse)
        {
            return this.GetFolderIdsByParentIds_(parentFolderIds, recurse);
        }

        /// <summary>
        /// Checks a proposed move of folderId under newParentFolderId; MoveFolder_ performs the
        /// move itself.
        /// </summary>
        protected DocRestric[] GetFolderMoveRestrictions_(long folderId, long newParentFolderId)
        {
            return Service.GetFolderMoveRestrictions(folderId, newParentFolderId);
        }

        public virtual DocRestric[] GetFolderMoveRestrictions(long folderId, long newParentFolderId)
        {
            return this.GetFolderMoveRestrictions_(folderId, newParentFolderId);
        }

        /// <summary>
        /// Checks a proposed rename; UpdateFolderName_ performs it.
        /// </summary>
        protected DocRestric[] GetFolderRenameRestrictions_(long folderId, string newFolderName)
        {
            return Service.GetFolderRenameRestrictions(folderId, newFolderName);
        }

        public virtual DocRestric[] GetFolderRenameRestrictions(long folderId, string newFolderName)
        {
            return this.GetFolderRenameRestrictions_(folderId, newFolderName);
        }

        /// <summary>
        /// Takes no arguments and returns the service's root Folder.
        /// </summary>
        protected Folder GetFolderRoot_()
        {
            return Service.GetFolderRoot();
        }

        public virtual Folder GetFolderRoot()
        {
            return this.GetFolderRoot_();
        }

        /// <summary>
        /// Lists the folders that hold one master id.
        /// </summary>
        protected Folder[] GetFoldersByFileMasterId_(long fileMasterId)
        {
            return Service.GetFoldersByFileMasterId(fileMasterId);
        }

        public virtual Folder[] GetFoldersByFileMasterId(long fileMasterId)
        {
            return this.GetFoldersByFileMasterId_(fileMasterId);
        }

        /// <summary>
        /// Batch form, grouped as FolderArray items.
        /// </summary>
        protected FolderArray[] GetFoldersByFileMasterIds_(long[] fileMasterIds)
        {
            return Service.GetFoldersByFileMasterIds(fileMasterIds);
        }

        public virtual FolderArray[] GetFoldersByFileMasterIds(long[] fileMasterIds)
        {
            return this.GetFoldersByFileMasterIds_(fileMasterIds);
        }

        /// <summary>
        /// Batch read by id; see FindFoldersByIds_ for the other service method with the same
        /// input.
        /// </summary>
        protected Folder[] GetFoldersByIds_(long[] folderIds)
        {
            return Service.GetFoldersByIds(folderIds);
        }

        public virtual Folder[] GetFoldersByIds(long[] folderIds)
        {
            return this.GetFoldersByIds_(folderIds);
        }

        /// <summary>
        /// Single parent with a recurse flag. It returns a flat Folder array.
        /// </summary>
        protected Folder[] GetFoldersByParentId_(long parentFolderId, bool recurse)
        {
            return Service.GetFoldersByParentId(parentFolderId, recurse);
        }

        public virtual Folder[] GetFoldersByParentId(long parentFolderId, bool recurse)
        {
            return this.GetFoldersByParentId_(parentFolderId, recurse);
        }

        /// <summary>
        /// Batch form, with one FolderArray per parent as the service groups them.
        /// </summary>
        protected FolderArray[] GetFoldersByParentIds_(long[] parentFolderIds, bool recurse)
        {
            return Service.GetFoldersByParentIds(parentFolderIds, recurse);
        }

        public virtual FolderArray[] GetFoldersByParentIds(long[] parentFolderIds, bool recurse)
        {
            return this.GetFoldersByParentIds_(parentFolderIds, recurse);
        }

        /// <summary>
        /// Reads folders by path; FindFoldersByPaths_ is a separate service method.
        /// </summary>
        protected Folder[] GetFoldersByPaths_(string[] paths)
        {
            return Service.GetFoldersByPaths(paths);
        }

        public virtual Folder[] GetFoldersByPaths(string[] paths)
        {
            return this.GetFoldersByPaths_(paths);
        }

        /// <summary>
        /// The getter matching SetInventorProjectFileLocation_.
        /// </summary>
        protected string GetInventorProjectFileLocation_()
        {
            return Service.GetInventorProjectFileLocation();
        }

        public virtual string GetInventorProjectFileLocation()
        {
            return this.GetInventorProjectFileLocation_();
        }

        /// <summary>
        /// Eight arguments, with the last flag releasedBiased, are forwarded in order. It returns
        /// FilePathArray items.
        /// </summary>
        protected FilePathArray[] GetLatestAssociatedFilePathsByMasterIds_(long[] fileMasterIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
        {
            return Service.GetLatestAssociatedFilePathsByMasterIds(fileMasterIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
        }

        public virtual FilePathArray[] GetLatestAssociatedFilePathsByMasterIds(long[] fileMasterIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
        {
            return this.GetLatestAssociatedFilePathsByMasterIds_(fileMasterIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
        }

        /// <summary>
        /// Takes no input and returns a flat FilePath array.
        /// </summary>
        protected FilePath[] GetLatestDuplicateFilePaths_()
        {
            return Service.GetLatestDuplicateFilePaths();
        }

        public virtual FilePath[] GetLatestDuplicateFilePaths()
        {
            return this.GetLatestDuplicateFilePaths_();
        }

        /// <summary>
        /// Same eight arguments as GetLatestAssociatedFilePathsByMasterIds_, but it returns
        /// association arrays.
        /// </summary>
        protected FileAssocArray[] GetLatestFileAssociationsByMasterIds_(long[] fileMasterIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
        {
            return Service.GetLatestFileAssociationsByMasterIds(fileMasterIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
        }

        public virtual FileAssocArray[] GetLatestFileAssociationsByMasterIds(long[] fileMasterIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
        {
            return this.GetLatestFileAssociationsByMasterIds_(fileMasterIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
        }

        /// <summary>
        /// Single-master form of GetLatestFilesByMasterIds_.
        /// </summary>
        protected File GetLatestFileByMasterId_(long fileMasterId)
        {
            return Service.GetLatestFileByMasterId(fileMasterId);
        }

        public virtual File GetLatestFileByMasterId(long fileMasterId)
        {
            return this.GetLatestFileByMasterId_(fileMasterId);
        }

        /// <summary>
        /// Takes only the to-side ids, unlike GetFileComponentAssociationsByIds_.
        /// </summary>
        protected FileCompAssoc[] GetLatestFileComponentAssociationsByIds_(long[] toFileIds)
        {
            return Service.GetLatestFileComponentAssociationsByIds(toFileIds);
        }

        public virtual FileCompAssoc[] GetLatestFileComponentAssociationsByIds(long[] toFileIds)
        {
            return this.GetLatestFileComponentAssociationsByIds_(toFileIds);
        }

        /// <summary>
        /// The parameter is named folderIds. Only ids come back, flattened into one array.
        /// </summary>
        protected long[] GetLatestFileIdsByFoldersIds_(long[] folderIds, bool includeHidden)
        {
            return Service.GetLatestFileIdsByFoldersIds(folderIds, includeHidden);
        }

        public virtual long[] GetLatestFileIdsByFoldersIds(long[] folderIds, bool includeHidden)
        {
            return this.GetLatestFileIdsByFoldersIds_(folderIds, includeHidden);
        }

        /// <summary>
        /// Maps version ids to latest ids; the long array is returned unchanged.
        /// </summary>
        protected long[] GetLatestFileIdsByIds_(long[] fileIds)
        {
            return Service.GetLatestFileIdsByIds(fileIds);
        }

        public virtual long[] GetLatestFileIdsByIds(long[] fileIds)
        {
            return this.GetLatestFileIdsByIds_(fileIds);
        }

        /// <summary>
        /// Each name yields a FilePathArray, as grouped by the service.
        /// </summary>
        protected FilePathArray[] GetLatestFilePathsByNames_(string[] fileNames)
        {
            return Service.GetLatestFilePathsByNames(fileNames);
        }

        public virtual FilePathArray[] GetLatestFilePathsByNames(string[] fileNames)
        {
            return this.GetLatestFilePathsByNames_(fileNames);
        }

        /// <summary>
        /// Single folder; includeHidden is passed as given.
        /// </summary>
        protected File[] GetLatestFilesByFolderId_(long folderId, bool includeHidden)
        {
            return Service.GetLatestFilesByFolderId(folderId, includeHidden);
        }

        public virtual File[] GetLatestFilesByFolderId(long folderId, bool includeHidden)
        {
            return this.GetLatestFilesByFolderId_(folderId, includeHidden);
        }

        /// <summary>
        /// Batch form, with one FileArray per folder id.
        /// </summary>
        protected FileArray[] GetLatestFilesByFolderIds_(long[] folderIds, bool includeHidden)
        {
            return Service.GetLatestFilesByFolderIds(folderIds, includeHidden);
        }

        public virtual FileArray[] GetLatestFilesByFolderIds(long[] folderIds, bool includeHidden)
        {
            return this.GetLatestFilesByFolderIds_(folderIds, includeHidden);
        }

        /// <summary>
        /// Takes version ids, whereas GetLatestFilesByMasterIds_ takes master ids.
        /// </summary>
        protected File[] GetLatestFilesByIds_(long[] fileIds)
        {
            return Service.GetLatestFilesByIds(fileIds);
        }

        public virtual File[] GetLatestFilesByIds(long[] fileIds)
        {
            return this.GetLatestFilesByIds_(fileIds);
        }

        /// <summary>
        /// Takes master ids; see FindLatestFilesByMasterIds_ for the other service method with the
        /// same input.
        /// </summary>
        protected File[] GetLatestFilesByMasterIds_(long[] fileMasterIds)
        {
            return Service.GetLatestFilesByMasterIds(fileMasterIds);
        }

        public virtual File[] GetLatestFilesByMasterIds(long[] fileMasterIds)
        {
            return this.GetLatestFilesByMasterIds_(fileMasterIds);
        }

        /// <summary>
        /// Reads links by the same ids that DeleteLinks_ accepts.
        /// </summary>
        protected Lnk[] GetLinksByIds_(long[] linkIds)
        {
            return Service.GetLinksByIds(linkIds);
        }

        public virtual Lnk[] GetLinksByIds(long[] linkIds)
        {
            return this.GetLinksByIds_(linkIds);
        }

        /// <summary>
        /// parentIds and targetEntityClassIds are separate filters sent together.
        /// </summary>
        protected Lnk[] GetLinksByParentIds_(long[] parentIds, string[] targetEntityClassIds)
        {
            return Service.GetLinksByParentIds(parentIds, targetEntityClassIds);
        }

        public virtual Lnk[] GetLinksByParentIds(long[] parentIds, string[] targetEntityClassIds)
        {
            return this.GetLinksByParentIds_(parentIds, targetEntityClassIds);
        }

        /// <summary>
        /// Looks up links from the target side.
        /// </summary>
        protected Lnk[] GetLinksByTargetEntityIds_(long[] targetEntityIds)
        {
            return Service.GetLinksByTargetEntityIds(targetEntityIds);
        }

        public virtual Lnk[] GetLinksByTargetEntityIds(long[] targetEntityIds)
        {
            return this.GetLinksByTargetEntityIds_(targetEntityIds);
        }

        /// <summary>
        /// Returns meta strings for the given link ids, the same field AddLink_ sends.
        /// </summary>
        protected string[] GetMetaOnLinks_(long[] linkIds)
        {
            return Service.GetMetaOnLinks(linkIds);
        }

        public virtual string[] GetMetaOnLinks(long[] linkIds)
        {
            return this.GetMetaOnLinks_(linkIds);
        }

        /// <summary>
        /// The getter matching SetRequiredWorkingFolderLocation_.
        /// </summary>
        protected string GetRequiredWorkingFolderLocation_()
        {
            return Service.GetRequiredWorkingFolderLocation();
        }

        public virtual string GetRequiredWorkingFolderLocation()
        {
            return this.GetRequiredWorkingFolderLocation_();
        }

        /// <summary>
        /// Takes version ids and the same eight-argument shape as the latest-path variant.
        /// </summary>
        protected FilePathArray[] GetRevisionAssociatedFilePathsByIds_(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
        {
            return Service.GetRevisionAssociatedFilePathsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
        }

        public virtual FilePathArray[] GetRevisionAssociatedFilePathsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
        {
            return this.GetRevisionAssociatedFilePathsByIds_(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
        }

        /// <summary>
        /// Association form of GetRevisionAssociatedFilePathsByIds_, with identical arguments.
        /// </summary>
        protected FileAssocArray[] GetRevisionFileAssociationsByIds_(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
        {
            return Service.GetRevisionFileAssociationsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
        }

        public virtual FileAssocArray[] GetRevisionFileAssociationsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
        {
            return this.GetRevisionFileAssociationsByIds_(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
        }

        /// <summary>
        /// Adds dateBiased before releasedBiased, so a caller moving from
        /// GetRevisionFileAssociationsByIds_ must insert it in that position.
        /// </summary>
        protected FileAssocArray[] GetRevisionFileAssociationsByIds2_(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool dateBiased, bool releasedBiased)
        {
            return Service.GetRevisionFileAssociationsByIds2(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, dateBiased, releasedBiased);
        }

        public virtual FileAssocArray[] GetRevisionFileAssociationsByIds2(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool dateBiased, bool releasedBiased)
        {
            return this.GetRevisionFileAssociationsByIds2_(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, dateBiased, releasedBiased);
        }

        /// <summary>
        /// The getter matching SetTrackFileStatus_.
        /// </summary>
        protected bool GetTrackFileStatus_()
        {
            return Service.GetTrackFileStatus();
        }

        public virtual bool GetTrackFileStatus()
        {
            return this.GetTrackFileStatus_();
        }

        /// <summary>
        /// The getter matching SetTrashBinAutoCleanupEnabled_.
        /// </summary>
        protected bool GetTrashBinAutoCleanupEnabled_()
        {
            return Service.GetTrashBinAutoCleanupEnabled();
        }

        public virtual bool GetTrashBinAutoCleanupEnabled()
        {
            return this.GetTrashBinAutoCleanupEnabled_();
        }

        /// <summary>
        /// The getter matching SetTrashBinEnabled_.
        /// </summary>
        protected bool GetTrashBinEnabled_()
        {
            return Service.GetTrashBinEnabled();
        }

        public virtual bool GetTrashBinEnabled()
        {
            return this.GetTrashBinEnabled_();
        }

        /// <summary>
        /// Two independent flags widen the result. It returns a flat File array.
        /// </summary>
        protected File[] GetTrashedFiles_(bool includeFilesInTrashedFolders, bool includeHidden)
        {
            return Service.GetTrashedFiles(includeFilesInTrashedFolders, includeHidden);
        }

        public virtual File[] GetTrashedFiles(bool includeFilesInTrashedFolders, bool includeHidden)
        {
            return this.GetTrashedFiles_(includeFilesInTrashedFolders, includeHidden);
        }

        /// <summary>
        /// includeSubfolders is passed as given.
        /// </summary>
        protected Folder[] GetTrashedFolders_(bool includeSubfolders)
        {
            return Service.GetTrashedFolders(includeSubfolders);
        }

        public virtual Folder[] GetTrashedFolders(bool includeSubfolders)
        {
            return this.GetTrashedFolders_(includeSubfolders);
        }

        /// <summary>
        /// The getter matching SetTurnOffWarningForUserGeneratedDesignVisualization_.
        /// </summary>
        protected bool GetTurnOffWarningForUserGeneratedDesignVisualization_()
        {
            return Service.GetTurnOffWarningForUserGeneratedDesignVisualization();
        }

        public virtual bool GetTurnOffWarningForUserGeneratedDesignVisualization()
        {
            return this.GetTurnOffWarningForUserGeneratedDesignVisualization_();
        }

        /// <summary>
        /// Returns the extension list that SetUniqueFileNameExcludedExts_ sends.
        /// </summary>
        protected string[] GetUniqueFileNameExcludedExts_()
        {
            return Service.GetUniqueFileNameExcludedExts();
        }

        public virtual string[] GetUniqueFileNameExcludedExts()
        {
            return this.GetUniqueFileNameExcludedExts_();
        }

        /// <summary>
        /// The getter matching SetUniqueFileNameExcludedExtsAllowed_.
        /// </summary>
        protected bool GetUniqueFileNameExcludedExtsAllowed_()
        {
            return Service.GetUniqueFileNameExcludedExtsAllowed();
        }

        public virtual bool GetUniqueFileNameExcludedExtsAllowed()
        {
            return this.GetUniqueFileNameExcludedExtsAllowed_();
        }

        /// <summary>
        /// Returns folder ids as a long array.
        /// </summary>
        protected long[] GetUniqueFileNameExcludedFolders_()
        {
            return Service.GetUniqueFileNameExcludedFolders();
        }

        public virtual long[] GetUniqueFileNameExcludedFolders()
        {
            return this.GetUniqueFileNameExcludedFolders_();
        }

        /// <summary>
        /// The getter matching SetUniqueFileNameExcludedFoldersAllowed_.
        /// </summary>
        protected bool GetUniqueFileNameExcludedFoldersAllowed_()
        {
            return Service.GetUniqueFileNameExcludedFoldersAllowed();
        }

        public virtual bool GetUniqueFileNameExcludedFoldersAllowed()
        {
            return this.GetUniqueFileNameExcludedFoldersAllowed_();
        }

        /// <summary>
        /// The getter matching SetUniqueFileNameRequired_.
        /// </summary>
        protected bool GetUniqueFileNameRequired_()
        {
            return Service.GetUniqueFileNameRequired();
        }

        public virtual bool GetUniqueFileNameRequired()
        {
            return this.GetUniqueFileNameRequired_();
        }

        /// <summary>
        /// Returns a uint, so the value cannot be negative. Its range is 0 to 4294967295.
        /// </summary>
        protected uint GetWorkspaceSyncFileLimit_()
        {
            return Service.GetWorkspaceSyncFileLimit();
        }

        public virtual uint GetWorkspaceSyncFileLimit()
        {
            return this.GetWorkspaceSyncFileLimit_();
        }

        /// <summary>
        /// Source and destination folders are both given. The method is void, so the caller gets no
        /// moved file back.
        /// </summary>
        protected void MoveFile_(long fileMasterId, long srcFolderId, long dstFolderId)
        {
            Service.MoveFile(fileMasterId, srcFolderId, dstFolderId);
        }

        public virtual void MoveFile(long fileMasterId, long srcFolderId, long dstFolderId)
        {
            this.MoveFile_(fileMasterId, srcFolderId, dstFolderId);
        }

        /// <summary>
        /// Moves a folder; GetFolderMoveRestrictions_ forwards the matching check.
        /// </summary>
        protected void MoveFolder_(long folderId, long newParentFolderId)
        {
            Service.MoveFolder(folderId, newParentFolderId);
        }

        public virtual void MoveFolder(long folderId, long newParentFolderId)
        {
            this.MoveFolder_(folderId, newParentFolderId);
        }

        /// <summary>
        /// Unlike MoveFile_, this returns the service's Lnk after the move.
        /// </summary>
        protected Lnk MoveLink_(long linkId, long srcParentId, long dstParentId)
        {
            return Service.MoveLink(linkId, srcParentId, dstParentId);
        }

        public virtual Lnk MoveLink(long linkId, long srcParentId, long dstParentId)
        {
            return this.MoveLink_(linkId, srcParentId, dstParentId);
        }

        /// <summary>
        /// Void batch call over folder ids.
        /// </summary>
        protected void PurgeAllFilesFromFolders_(long[] folderIds)
        {
            Service.PurgeAllFilesFromFolders(folderIds);
        }

        public virtual void PurgeAllFilesFromFolders(long[] folderIds)
        {
            this.PurgeAllFilesFromFolders_(folderIds);
        }

        /// <summary>
        /// Takes the attachment's file id rather than a FileAssocParam, unlike the add method.
        /// </summary>
        protected void RemoveDesignRepresentationFileAttachment_(long fileId, long attachFileId)
        {
            Service.RemoveDesignRepresentationFileAttachment(fileId, attachFileId);
        }

        public virtual void RemoveDesignRepresentationFileAttachment(long fileId, long attachFileId)
        {
            this.RemoveDesignRepresentationFileAttachment_(fileId, attachFileId);
        }

        /// <summary>
        /// size is a signed int and is not checked here, so zero or a negative value reaches the
        /// service.
        /// </summary>
        protected FileNmngDescr[] ReserveFileNamingDescriptions_(long fileNamingSchemeId, int size)
        {
            return Service.ReserveFileNamingDescriptions(fileNamingSchemeId, size);
        }

        public virtual FileNmngDescr[] ReserveFileNamingDescriptions(long fileNamingSchemeId, int size)
        {
            return this.ReserveFileNamingDescriptions_(fileNamingSchemeId, size);
        }

        /// <summary>
        /// Single-master form; it returns a flat File array.
        /// </summary>
        protected File[] RestoreArchiveCandidateFileByMasterId_(long fileMasterId)
        {
            return Service.RestoreArchiveCandidateFileByMasterId(fileMasterId);
        }

        public virtual File[] RestoreArchiveCandidateFileByMasterId(long fileMasterId)
        {
            return this.RestoreArchiveCandidateFileByMasterId_(fileMasterId);
        }

        /// <summary>
        /// Batch form, grouped as FileArray items.
        /// </summary>
        protected FileArray[] RestoreArchiveCandidateFilesByMasterIds_(long[] fileMasterIds)
        {
            return Service.RestoreArchiveCandidateFilesByMasterIds(fileMasterIds);
        }

        public virtual FileArray[] RestoreArchiveCandidateFilesByMasterIds(long[] fileMasterIds)
        {
            return this.RestoreArchiveCandidateFilesByMasterIds_(fileMasterIds);
        }

        /// <summary>
        /// Single-folder form of RestoreArchiveCandidateFolders_.
        /// </summary>
        protected Folder RestoreArchiveCandidateFolder_(long folderId)
        {
            return Service.RestoreArchiveCandidateFolder(folderId);
        }

        public virtual Folder RestoreArchiveCandidateFolder(long folderId)
        {
            return this.RestoreArchiveCandidateFolder_(folderId);
        }

        /// <summary>
        /// Batch folder form.
        /// </summary>
        protected Folder[] RestoreArchiveCandidateFolders_(long[] folderIds)
        {
            return Service.RestoreArchiveCandidateFolders(folderIds);
        }

        public virtual Folder[] RestoreArchiveCandidateFolders(long[] folderIds)
        {
            return this.RestoreArchiveCandidateFolders_(folderIds);
        }

        /// <summary>
        /// Restores one master id and returns one File.
        /// </summary>
        protected File RestoreFile_(long fileMasterId)
        {
            return Service.RestoreFile(fileMasterId);
        }

        public virtual File RestoreFile(long fileMasterId)
        {
            return this.RestoreFile_(fileMasterId);
        }

        /// <summary>
        /// Batch form, returning a flat File array.
        /// </summary>
        protected File[] RestoreFiles_(long[] fileMasterIds)
        {
            return Service.RestoreFiles(fileMasterIds);
        }

        public virtual File[] RestoreFiles(long[] fileMasterIds)
        {
            return this.RestoreFiles_(fileMasterIds);
        }

        /// <summary>
        /// includeContents is passed as given.
        /// </summary>
        protected Folder RestoreFolder_(long folderId, bool includeContents)
        {
            return Service.RestoreFolder(folderId, includeContents);
        }

        public virtual Folder RestoreFolder(long folderId, bool includeContents)
        {
            return this.RestoreFolder_(folderId, includeContents);
        }

        /// <summary>
        /// One includeContents flag applies to every folder id.
        /// </summary>
        protected Folder[] RestoreFolders_(long[] folderIds, bool includeContents)
        {
            return Service.RestoreFolders(folderIds, includeContents);
        }

        public virtual Folder[] RestoreFolders(long[] folderIds, bool includeContents)
        {
            return this.RestoreFolders_(folderIds, includeContents);
        }

        /// <summary>
        /// Sends back the FileNmngDescr items, typically those ReserveFileNamingDescriptions
        /// returned; this class does not track them.
        /// </summary>
        protected void RollbackFileNamingDescriptions_(FileNmngDescr[] descriptions)
        {
            Service.RollbackFileNamingDescriptions(descriptions);
        }

        public virtual void RollbackFileNamingDescriptions(FileNmngDescr[] descriptions)
        {
            this.RollbackFileNamingDescriptions_(descriptions);
        }

        /// <summary>
        /// The setter matching GetBlockExplorerDesignFileCheckin_.
        /// </summary>
        protected void SetBlockExplorerDesignFileCheckin_(bool blockCheckin)
        {
            Service.SetBlockExplorerDesignFileCheckin(blockCheckin);
        }

        public virtual void SetBlockExplorerDesignFileCheckin(bool blockCheckin)
        {
            this.SetBlockExplorerDesignFileCheckin_(blockCheckin);
        }

        /// <summary>
        /// Writes a BOM for one file; GetBOMByFileId_ reads it back, and ValidateBOMByFileId_
        /// returns a bool for it.
        /// </summary>
        protected void SetBomByFileId_(long fileId, BOM bom)
        {
            Service.SetBomByFileId(fileId, bom);
        }

        public virtual void SetBomByFileId(long fileId, BOM bom)
        {
            this.SetBomByFileId_(fileId, bom);
        }

        /// <summary>
        /// Sends the command list object as given.
        /// </summary>
        protected void SetBreakDesignVisualizationLinkCommandList_(BreakDesignVisualizationLinkCommandList commandList)
        {
            Service.SetBreakDesignVisualizationLinkCommandList(commandList);
        }

        public virtual void SetBreakDesignVisualizationLinkCommandList(BreakDesignVisualizationLinkCommandList commandList)
        {
            this.SetBreakDesignVisualizationLinkCommandList_(commandList);
        }

        /// <summary>
        /// Both thresholds are uint. This method does not check that warningThreshold is at most
        /// maximumThreshold; for example, 500 and 100 are sent as they are.
        /// </summary>
        protected void SetBulkFileThreshold_(uint warningThreshold, uint maximumThreshold)
        {
            Service.SetBulkFileThreshold(warningThreshold, maximumThreshold);
        }

        public virtual void SetBulkFileThreshold(uint warningThreshold, uint maximumThreshold)
        {
            this.SetBulkFileThreshold_(warningThreshold, maximumThreshold);
        }

        /// <summary>
        /// Sets the default by scheme id; DeleteFileNamingScheme_ takes the same kind of id.
        /// </summary>
        protected void SetDefaultFileNamingScheme_(long schemeId)
        {
            Service.SetDefaultFileNamingScheme(schemeId);
        }

        public virtual void SetDefaultFileNamingScheme(long schemeId)
        {
            this.SetDefaultFileNamingScheme_(schemeId);
        }

        /// <summary>
        /// The parameter is named commandList but is a DesignFileList, the type GetDesignFileList_
        /// returns.
        /// </summary>
        protected void SetDesignFileList_(DesignFileList commandList)
        {
            Service.SetDesignFileList(commandList);
        }

        public virtual void SetDesignFileList(DesignFileList commandList)
        {
            this.SetDesignFileList_(commandList);
        }

        /// <summary>
        /// Sends one status value for one file.
        /// </summary>
        protected void SetDesignVisualizationAttachmentStatusById_(long fileId, DesignVisualizationAttachmentStatus status)
        {
            Service.SetDesignVisualizationAttachmentStatusById(fileId, status);
        }

        public virtual void SetDesignVisualizationAttachmentStatusById(long fileId, DesignVisualizationAttachmentStatus status)
        {
            this.SetDesignVisualizationAttachmentStatusById_(fileId, status);
        }

        /// <summary>
        /// Sends the location string as given; it is not trimmed or normalized here.
        /// </summary>
        protected void SetDWFPublishFolderLocation_(string location)
        {
            Service.SetDWFPublishFolderLocation(location);
        }

        public virtual void SetDWFPublishFolderLocation(string location)
        {
            this.SetDWFPublishFolderLocation_(location);
        }

        /// <summary>
        /// The setter matching GetDWFPublishPreserveFolderHierarchy_.
        /// </summary>
        protected void SetDWFPublishPreserveFolderHierarchy_(bool preserve)
        {
            Service.SetDWFPublishPreserveFolderHierarchy(preserve);
        }

        public virtual void SetDWFPublishPreserveFolderHierarchy(bool preserve)
        {
            this.SetDWFPublishPreserveFolderHierarchy_(preserve);
        }

        /// <summary>
        /// The setter matching GetEnableDWFAttachment_.
        /// </summary>
        protected void SetEnableDWFAttachment_(bool enabled)
        {
            Service.SetEnableDWFAttachment(enabled);
        }

        public virtual void SetEnableDWFAttachment(bool enabled)
        {
            this.SetEnableDWFAttachment_(enabled);
        }

        /// <summary>
        /// The setter matching GetEnableItemPropertyWritebackToFiles_.
        /// </summary>
        protected void SetEnableItemPropertyWritebackToFiles_(bool enabled)
        {
            Service.SetEnableItemPropertyWritebackToFiles(enabled);
        }

        public virtual void SetEnableItemPropertyWritebackToFiles(bool enabled)
        {
            this.SetEnableItemPropertyWritebackToFiles_(enabled);
        }

        /// <summary>
        /// The setter matching GetEnforceInventorProjectFile_.
        /// </summary>
        protected void SetEnforceInventorProjectFile_(bool enforce)
        {
            Service.SetEnforceInventorProjectFile(enforce);
        }

        public virtual void SetEnforceInventorProjectFile(bool enforce)
        {
            this.SetEnforceInventorProjectFile_(enforce);
        }

        /// <summary>
        /// The setter matching GetEnforceWorkingFolder_.
        /// </summary>
        protected void SetEnforceWorkingFolder_(bool enforce)
        {
            Service.SetEnforceWorkingFolder(enforce);
        }

        public virtual void SetEnforceWorkingFolder(bool enforce)
        {
            this.SetEnforceWorkingFolder_(enforce);
        }

        /// <summary>
        /// Single-master form that returns one File.
        /// </summary>
        protected File SetFileStatusByMasterId_(long fileMasterId, FileStatus fileStatus)
        {
            return Service.SetFileStatusByMasterId(fileMasterId, fileStatus);
        }

        public virtual File SetFileStatusByMasterId(long fileMasterId, FileStatus fileStatus)
        {
            return this.SetFileStatusByMasterId_(fileMasterId, fileStatus);
        }

        /// <summary>
        /// One fileStatus applies to all master ids; GetFileStatusSetRestrictionsByMasterIds_ takes
        /// the same pair.
        /// </summary>
        protected File[] SetFileStatusByMasterIds_(long[] fileMasterIds, FileStatus fileStatus)
        {
            return Service.SetFileStatusByMasterIds(fileMasterIds, fileStatus);
        }

        public virtual File[] SetFileStatusByMasterIds(long[] fileMasterIds, FileStatus fileStatus)
        {
            return this.SetFileStatusByMasterIds_(fileMasterIds, fileStatus);
        }

        /// <summary>
        /// The setter matching GetInventorProjectFileLocation_.
        /// </summary>
        protected void SetInventorProjectFileLocation_(string location)
        {
            Service.SetInventorProjectFileLocation(location);
        }

        public virtual void SetInventorProjectFileLocation(string location)
        {
            this.SetInventorProjectFileLocation_(location);
        }

        /// <summary>
        /// The setter matching GetRequiredWorkingFolderLocation_.
        /// </summary>
        protected void SetRequiredWorkingFolderLocation_(string location)
        {
            Service.SetRequiredWorkingFolderLocation(location);
        }

        public virtual void SetRequiredWorkingFolderLocation(string location)
        {
            this.SetRequiredWorkingFolderLocation_(location);
        }

        /// <summary>
        /// The setter matching GetTrackFileStatus_.
        /// </summary>
        protected void SetTrackFileStatus_(bool trackStatus)
        {
            Service.SetTrackFileStatus(trackStatus);
        }

        public virtual void SetTrackFileStatus(bool trackStatus)
        {
            this.SetTrackFileStatus_(trackStatus);
        }

        /// <summary>
        /// The setter matching GetTrashBinAutoCleanupEnabled_.
        /// </summary>
        protected void SetTrashBinAutoCleanupEnabled_(bool enabled)
        {
            Service.SetTrashBinAutoCleanupEnabled(enabled);
        }

        public virtual void SetTrashBinAutoCleanupEnabled(bool enabled)
        {
            this.SetTrashBinAutoCleanupEnabled_(enabled);
        }

        /// <summary>
        /// The setter matching GetTrashBinEnabled_.
        /// </summary>
        protected void SetTrashBinEnabled_(bool enabled)
        {
            Service.SetTrashBinEnabled(enabled);
        }

        public virtual void SetTrashBinEnabled(bool enabled)
        {
            this.SetTrashBinEnabled_(enabled);
        }

        /// <summary>
        /// The parameter is named enabled; the flag is sent unchanged.
        /// </summary>
        protected void SetTurnOffWarningForUserGeneratedDesignVisualization_(bool enabled)
        {
            Service.SetTurnOffWarningForUserGeneratedDesignVisualization(enabled);
        }

        public virtual void SetTurnOffWarningForUserGeneratedDesignVisualization(bool enabled)
        {
            this.SetTurnOffWarningForUserGeneratedDesignVisualization_(enabled);
        }

        /// <summary>
        /// The array replaces whatever the service holds only as far as the service decides; this
        /// method just forwards it.
        /// </summary>
        protected void SetUniqueFileNameExcludedExts_(string[] fileExtensions)
        {
            Service.SetUniqueFileNameExcludedExts(fileExtensions);
        }

        public virtual void SetUniqueFileNameExcludedExts(string[] fileExtensions)
        {
            this.SetUniqueFileNameExcludedExts_(fileExtensions);
        }

        /// <summary>
        /// The setter matching GetUniqueFileNameExcludedExtsAllowed_.
        /// </summary>
        protected void SetUniqueFileNameExcludedExtsAllowed_(bool allowed)
        {
            Service.SetUniqueFileNameExcludedExtsAllowed(allowed);
        }

        public virtual void SetUniqueFileNameExcludedExtsAllowed(bool allowed)
        {
            this.SetUniqueFileNameExcludedExtsAllowed_(allowed);
        }

        /// <summary>
        /// Sends folder ids, the same kind GetUniqueFileNameExcludedFolders_ returns.
        /// </summary>
        protected void SetUniqueFileNameExcludedFolders_(long[] folderIds)
        {
            Service.SetUniqueFileNameExcludedFolders(folderIds);
        }

        public virtual void SetUniqueFileNameExcludedFolders(long[] folderIds)
        {
            this.SetUniqueFileNameExcludedFolders_(folderIds);
        }

        /// <summary>
        /// The setter matching GetUniqueFileNameExcludedFoldersAllowed_.
        /// </summary>
        protected void SetUniqueFileNameExcludedFoldersAllowed_(bool allowed)
        {
            Service.SetUniqueFileNameExcludedFoldersAllowed(allowed);
        }

        public virtual void SetUniqueFileNameExcludedFoldersAllowed(bool allowed)
        {
            this.SetUniqueFileNameExcludedFoldersAllowed_(allowed);
        }

        /// <summary>
        /// The setter matching GetUniqueFileNameRequired_.
        /// </summary>
        protected void SetUniqueFileNameRequired_(bool required)
        {
            Service.SetUniqueFileNameRequired(required);
        }

        public virtual void SetUniqueFileNameRequired(bool required)
        {
            this.SetUniqueFileNameRequired_(required);
        }

        /// <summary>
        /// limit is uint, so callers cannot pass a negative count.
        /// </summary>
        protected void SetWorkspaceSyncFileLimit_(uint limit)
        {
            Service.SetWorkspaceSyncFileLimit(limit);
        }

        public virtual void SetWorkspaceSyncFileLimit(uint limit)
        {
            this.SetWorkspaceSyncFileLimit_(limit);
        }

        /// <summary>
        /// downloadTicket is out and is set only by the service call. Only the master id goes in.
        /// </summary>
        protected File UndoCheckoutFile_(long fileMasterId, out ByteArray downloadTicket)
        {
            return Service.UndoCheckoutFile(fileMasterId, out downloadTicket);
        }

        public virtual File UndoCheckoutFile(long fileMasterId, out ByteArray downloadTicket)
        {
            return this.UndoCheckoutFile_(fileMasterId, out downloadTicket);
        }

        /// <summary>
        /// fileIds, fileVaultPaths and associations are parallel arrays with no length check; each
        /// FileAssocParamArray goes with the id at the same index.
        /// </summary>
        protected void UpdateFileAssociationReferences_(long[] fileIds, string[] fileVaultPaths, FileAssocParamArray[] associations)
        {
            Service.UpdateFileAssociationReferences(fileIds, fileVaultPaths, associations);
        }

        public virtual void UpdateFileAssociationReferences(long[] fileIds, string[] fileVaultPaths, FileAssocParamArray[] associations)
        {
            this.UpdateFileAssociationReferences_(fileIds, fileVaultPaths, associations);
        }

        /// <summary>
        /// Void, unlike AddFileNamingScheme_, which returns the scheme.
        /// </summary>
        protected void UpdateFileNamingScheme_(FileNmngSchm scheme)
        {
            Service.UpdateFileNamingScheme(scheme);
        }

        public virtual void UpdateFileNamingScheme(FileNmngSchm scheme)
        {
            this.UpdateFileNamingScheme_(scheme);
        }

        /// <summary>
        /// masterIds and propValues are parallel; each PropInstParamArray holds the values for the
        /// master at the same index.
        /// </summary>
        protected void UpdateFileProperties_(long[] masterIds, PropInstParamArray[] propValues)
        {
            Service.UpdateFileProperties(masterIds, propValues);
        }

        public virtual void UpdateFileProperties(long[] masterIds, PropInstParamArray[] propValues)
        {
            this.UpdateFileProperties_(masterIds, propValues);
        }

        /// <summary>
        /// The added and removed definition ids travel together with one comment. It returns the
        /// service's File array.
        /// </summary>
        protected File[] UpdateFilePropertyDefinitions_(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment)
        {
            return Service.UpdateFilePropertyDefinitions(masterIds, addedPropDefIds, removedPropDefIds, comment);
        }

        public virtual File[] UpdateFilePropertyDefinitions(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment)
        {
            return this.UpdateFilePropertyDefinitions_(masterIds, addedPropDefIds, removedPropDefIds, comment);
        }

        /// <summary>
        /// Renames a folder; GetFolderRenameRestrictions_ forwards the matching check.
        /// </summary>
        protected Folder UpdateFolderName_(long folderId, string folderName)
        {
            return Service.UpdateFolderName(folderId, folderName);
        }

        public virtual Folder UpdateFolderName(long folderId, string folderName)
        {
            return this.UpdateFolderName_(folderId, folderName);
        }

        /// <summary>
        /// uncPath is sent as given.
        /// </summary>
        protected Folder UpdateFolderUNCPath_(long folderId, string uncPath)
        {
            return Service.UpdateFolderUNCPath(folderId, uncPath);
        }

        public virtual Folder UpdateFolderUNCPath(long folderId, string uncPath)
        {
            return this.UpdateFolderUNCPath_(folderId, uncPath);
        }

        /// <summary>
        /// Updates name and comment together by label id.
        /// </summary>
        protected Label UpdateLabel_(long labelId, string labelName, string comment)
        {
            return Service.UpdateLabel(labelId, labelName, comment);
        }

        public virtual Label UpdateLabel(long labelId, string labelName, string comment)
        {
            return this.UpdateLabel_(labelId, labelName, comment);
        }

        /// <summary>
        /// Returns the service's bool for one file.
        /// </summary>
        protected bool ValidateBOMByFileId_(long fileId)
        {
            return Service.ValidateBOMByFileId(fileId);
        }

        public virtual bool ValidateBOMByFileId(long fileId)
        {
            return this.ValidateBOMByFileId_(fileId);
        }
    }

    /// <summary>
    /// The only concrete type here. It adds no members, so every call goes through the forwarding
    /// chain in DocumentServiceBase.
    /// </summary>
    public sealed class DocumentService : DocumentServiceBase
    {
        /// <summary>
        /// Being internal, only code in the same assembly can create an instance. The constructor
        /// hands the service straight to the base.
        /// </summary>
        internal DocumentService(IDocumentServiceWebServiceInternal service) : base(service) { }
    }
}
