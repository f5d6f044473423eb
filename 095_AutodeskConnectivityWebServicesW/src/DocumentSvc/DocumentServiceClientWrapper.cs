/*
 * Adapts the document service contract onto a generated client. Each interface method opens an
 * operation scope by passing this wrapper to WebServiceClientOperationWrapper.Create, calls the
 * member of the same name on Service with its arguments in the same order, and returns that call's
 * result unchanged. The using block disposes the scope on every exit path, including when the
 * service call throws, so each scope brackets exactly one remote call. No method validates,
 * caches, converts or retries anything. Nulls, empty arrays and arrays of differing lengths reach
 * the service as given, and out and ref parameters are bound straight through to the service call.
 */
using System;

namespace Autodesk.Connectivity.WebServices.WCF.DocumentSvc
{
	/// <summary>
	/// Sealed and internal, the class meets both IDocumentServiceWebServiceInternal and
	/// IDocumentService with one set of members, so a caller holding either interface runs the same
	/// forwarding code. The two generic arguments fix the client type and contract type used by the
	/// base class and by every operation scope below. Service is supplied by the base class and is
	/// not declared here. The class has no fields of its own, so it keeps no state between calls.
	/// </summary>
	internal sealed class DocumentServiceClientWrapper : WebServiceClientWrapper<DocumentServiceClient, DocumentService>, IDocumentServiceWebServiceInternal, IDocumentService
	{
		/// <summary>
		/// The factory goes to the base constructor unchanged. Nothing in this class invokes it, so
		/// when and how often a client is created is decided outside this class.
		/// </summary>
		public DocumentServiceClientWrapper(Func<DocumentServiceClient> serviceCreator) : base(serviceCreator) { }
		/// <summary>
		/// A void call: the method finishes once the service call returns and the scope has been
		/// disposed. There is no catch, so any exception from the call reaches the caller after
		/// disposal.
		/// </summary>
		public void AddDesignRepresentationFileAttachment(long fileId, FileAssocParam attachment)
		{
			// Create receives this wrapper together with the client and contract types. The object
			// it returns is held only by the using statement, which calls Dispose when the block
			// is left, whether by normal completion or by an exception.
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				// Service is read inside the block, after Create has run. Whatever the scope
				// prepares is therefore in place before the property is touched. Moving this call
				// outside the using block would run it without an open scope.
				Service.AddDesignRepresentationFileAttachment(fileId, attachment);
			}
		}
		
		/// <summary>
		/// Has the same shape as the design representation attachment call, but it forwards to a
		/// separately named service operation. The attachment parameter is passed as the caller
		/// built it, with no null check here.
		/// </summary>
		public void AddDesignVisualizationFileAttachment(long fileId, FileAssocParam attachment)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.AddDesignVisualizationFileAttachment(fileId, attachment);
			}
		}
		
		/// <summary>
		/// Returns whatever the service call returns rather than the scheme that was passed in. The
		/// wrapper copies no fields between the two, so a caller that needs the server's view
		/// should use the return value.
		/// </summary>
		public FileNmngSchm AddFileNamingScheme(FileNmngSchm scheme)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				// With a return inside using, the result is evaluated first, then Dispose runs,
				// and only then does the value reach the caller. An exception thrown from Dispose
				// would replace the result.
				return Service.AddFileNamingScheme(scheme);
			}
		}
		
		/// <summary>
		/// name, parentId and isLibrary are forwarded without checks. An empty name or an unknown
		/// parent id is not caught here and goes to the service as it is.
		/// </summary>
		public Folder AddFolder(string name, long parentId, bool isLibrary)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.AddFolder(name, parentId, isLibrary);
			}
		}
		
		/// <summary>
		/// folderId, labelName and comment pass through verbatim. The Label that comes back is
		/// produced by the service and is not built locally.
		/// </summary>
		public Label AddLabel(long folderId, string labelName, string comment)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.AddLabel(folderId, labelName, comment);
			}
		}
		
		/// <summary>
		/// toEntityClassId and meta are plain strings forwarded verbatim, with no trimming, casing
		/// or format check applied in the wrapper.
		/// </summary>
		public Lnk AddLink(long parentId, string toEntityClassId, long toEntityId, string meta)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.AddLink(parentId, toEntityClassId, toEntityId, meta);
			}
		}
		
		/// <summary>
		/// All nine arguments reach the service in their declared order, including uploadTicket,
		/// which comes in as a parameter. The wrapper neither checks the associations array for
		/// null nor inspects the ticket's bytes.
		/// </summary>
		public File AddUploadedFile(long folderId, string fileName, string comment, System.DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClass, bool hidden, ByteArray uploadTicket)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.AddUploadedFile(folderId, fileName, comment, lastWrite, associations, bom, fileClass, hidden, uploadTicket);
			}
		}
		
		/// <summary>
		/// The plural form returns FileArray groups exactly as the service produces them. Nothing
		/// here flattens them or reorders them to match fileMasterIds.
		/// </summary>
		public FileArray[] ArchiveFilesVersionsByMasterIds(long[] fileMasterIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.ArchiveFilesVersionsByMasterIds(fileMasterIds);
			}
		}
		
		/// <summary>
		/// The single-id counterpart of the method above; it returns a flat File array for one
		/// master id instead of grouped arrays.
		/// </summary>
		public File[] ArchiveFileVersionsByMasterId(long fileMasterId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.ArchiveFileVersionsByMasterId(fileMasterId);
			}
		}
		
		/// <summary>
		/// Returns the Folder from the service call. folderId has no range check, so a zero or
		/// negative id is forwarded as well.
		/// </summary>
		public Folder ArchiveFolder(long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.ArchiveFolder(folderId);
			}
		}
		
		/// <summary>
		/// An empty folderIds array still results in one remote call, because the wrapper has no
		/// early exit for empty input.
		/// </summary>
		public Folder[] ArchiveFolders(long[] folderIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.ArchiveFolders(folderIds);
			}
		}
		
		/// <summary>
		/// Eleven arguments are forwarded in order. keepCheckedOut, copyBom and hidden have no
		/// defaults here, so every call site must choose each flag explicitly. Because the three
		/// are all bools, putting them in the wrong positions would still compile.
		/// </summary>
		public File CheckinUploadedFile(long fileMasterId, string comment, bool keepCheckedOut, System.DateTime lastWrite, FileAssocParam[] associations, BOM bom, bool copyBom, string newFileName, FileClassification fileClassification, bool hidden, ByteArray uploadTicket)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.CheckinUploadedFile(fileMasterId, comment, keepCheckedOut, lastWrite, associations, bom, copyBom, newFileName, fileClassification, hidden, uploadTicket);
			}
		}
		
		/// <summary>
		/// downloadTicket is an out parameter bound directly to the service call's out argument, so
		/// the caller gets exactly what that call assigns. If the call throws, the method never
		/// completes, and the caller's variable cannot be relied on.
		/// </summary>
		public File CheckoutFile(long fileId, CheckoutFileOptions option, string machine, string localPath, string comment, out ByteArray downloadTicket)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				// Passing out through keeps this method from needing a local variable. The ticket
				// is assigned only by the service call, never by wrapper code.
				return Service.CheckoutFile(fileId, option, machine, localPath, comment, out downloadTicket);
			}
		}
		
		/// <summary>
		/// Returns the bool array from the service as it is. The wrapper does not match its entries
		/// against svcMethods, so any positional correspondence comes from the service.
		/// </summary>
		public bool[] CheckRolePermissions(string[] svcMethods)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.CheckRolePermissions(svcMethods);
			}
		}
		
		/// <summary>
		/// Each delete operation comes in a plain and an Unconditional form, and each forwards to a
		/// differently named service operation. The wrapper never picks between them, so which one
		/// runs depends only on the method the caller invokes.
		/// </summary>
		public void DeleteFileFromFolder(long fileMasterId, long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteFileFromFolder(fileMasterId, folderId);
			}
		}
		
		/// <summary>
		/// The Unconditional counterpart of the method above, with identical parameters. Swapping
		/// one for the other at a call site compiles silently.
		/// </summary>
		public void DeleteFileFromFolderUnconditional(long fileMasterId, long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteFileFromFolderUnconditional(fileMasterId, folderId);
			}
		}
		
		/// <summary>
		/// schemeId is forwarded as given. Nothing here checks it against the ids returned by
		/// GetAllFileNamingSchemes.
		/// </summary>
		public void DeleteFileNamingScheme(long schemeId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteFileNamingScheme(schemeId);
			}
		}
		
		/// <summary>
		/// Applies to many master ids against one folderId. An empty array still makes a remote
		/// call.
		/// </summary>
		public void DeleteFilesFromFolder(long[] fileMasterIds, long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteFilesFromFolder(fileMasterIds, folderId);
			}
		}
		
		/// <summary>
		/// Plural Unconditional form. The array is forwarded by reference as the caller built it,
		/// without any copy made in this method.
		/// </summary>
		public void DeleteFilesFromFolderUnconditional(long[] fileMasterIds, long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteFilesFromFolderUnconditional(fileMasterIds, folderId);
			}
		}
		
		/// <summary>
		/// The trash-setting delete variants take the same two parameters as the folder deletes,
		/// but they call separate service operations.
		/// </summary>
		public void DeleteFilesWithTrashSetting(long[] fileMasterIds, long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteFilesWithTrashSetting(fileMasterIds, folderId);
			}
		}
		
		/// <summary>
		/// Unconditional trash-setting variant. Its arguments are passed through in the same order
		/// as the conditional form.
		/// </summary>
		public void DeleteFilesWithTrashSettingUnconditional(long[] fileMasterIds, long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteFilesWithTrashSettingUnconditional(fileMasterIds, folderId);
			}
		}
		
		/// <summary>
		/// The FileDelStatus array is passed back untouched. The wrapper neither inspects it nor
		/// throws on any entry, so callers must read the statuses themselves.
		/// </summary>
		public FileDelStatus[] DeleteFileVersions(long[] fileIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.DeleteFileVersions(fileIds);
			}
		}
		
		/// <summary>
		/// keepCount and minAge are int values forwarded without range checks. For example, a
		/// keepCount of -1 or a minAge of 0 reaches the service unchanged.
		/// </summary>
		public FileDelStatus[] DeleteFileVersionsByMasterIds(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.DeleteFileVersionsByMasterIds(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
			}
		}
		
		/// <summary>
		/// Same five parameters, in the same order, as the conditional form. Only the target
		/// service operation differs.
		/// </summary>
		public FileDelStatus[] DeleteFileVersionsByMasterIdsUnconditional(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.DeleteFileVersionsByMasterIdsUnconditional(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
			}
		}
		
		/// <summary>
		/// Takes version ids rather than master ids. The returned statuses are passed back as
		/// received.
		/// </summary>
		public FileDelStatus[] DeleteFileVersionsUnconditional(long[] fileIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.DeleteFileVersionsUnconditional(fileIds);
			}
		}
		
		/// <summary>
		/// Single-file trash-setting delete. It is a void call, so success is known only from the
		/// absence of an exception.
		/// </summary>
		public void DeleteFileWithTrashSetting(long fileMasterId, long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteFileWithTrashSetting(fileMasterId, folderId);
			}
		}
		
		/// <summary>
		/// Single-file Unconditional trash-setting delete. It has the same two ids, in the same
		/// order, as the conditional form.
		/// </summary>
		public void DeleteFileWithTrashSettingUnconditional(long fileMasterId, long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteFileWithTrashSettingUnconditional(fileMasterId, folderId);
			}
		}
		
		/// <summary>
		/// Removes by folder id alone. No restriction check runs here first;
		/// GetFolderDeleteRestrictionsById is a separate call the caller must make if needed.
		/// </summary>
		public void DeleteFolderHierarchy(long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteFolderHierarchy(folderId);
			}
		}
		
		/// <summary>
		/// Unconditional hierarchy delete. Like the conditional form, it returns nothing.
		/// </summary>
		public void DeleteFolderHierarchyUnconditional(long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteFolderHierarchyUnconditional(folderId);
			}
		}
		
		/// <summary>
		/// Unlike the plain hierarchy deletes, these trash-setting forms return an int. It is
		/// passed back unaltered, and its meaning is defined by the service.
		/// </summary>
		public int DeleteFolderHierarchyWithTrashSetting(long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.DeleteFolderHierarchyWithTrashSetting(folderId);
			}
		}
		
		/// <summary>
		/// The Unconditional form also returns the service's int without change.
		/// </summary>
		public int DeleteFolderHierarchyWithTrashSettingUnconditional(long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.DeleteFolderHierarchyWithTrashSettingUnconditional(folderId);
			}
		}
		
		/// <summary>
		/// labelId is forwarded as given. No lookup through FindLabelByName is done first.
		/// </summary>
		public void DeleteLabel(long labelId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteLabel(labelId);
			}
		}
		
		/// <summary>
		/// Takes link ids only. Parent ids are not needed here, unlike MoveLink.
		/// </summary>
		public void DeleteLinks(long[] linkIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteLinks(linkIds);
			}
		}
		
		/// <summary>
		/// Trashed-file deletes take the same master id and folder id pair as the ordinary deletes.
		/// </summary>
		public void DeleteTrashedFileFromFolder(long fileMasterId, long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteTrashedFileFromFolder(fileMasterId, folderId);
			}
		}
		
		/// <summary>
		/// Plural trashed-file delete. The array and folder id are forwarded as they are.
		/// </summary>
		public void DeleteTrashedFilesFromFolder(long[] fileMasterIds, long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteTrashedFilesFromFolder(fileMasterIds, folderId);
			}
		}
		
		/// <summary>
		/// Single trashed-folder delete, forwarded by id.
		/// </summary>
		public void DeleteTrashedFolder(long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteTrashedFolder(folderId);
			}
		}
		
		/// <summary>
		/// Plural trashed-folder delete. An empty array still triggers one call.
		/// </summary>
		public void DeleteTrashedFolders(long[] folderIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.DeleteTrashedFolders(folderIds);
			}
		}
		
		/// <summary>
		/// checksums and createDates are separate arrays. The wrapper does not compare their
		/// lengths, so keeping them aligned is left to the caller and the service.
		/// </summary>
		public FileArray[] FindAllFilesByDatesAndChecksums(int[] checksums, System.DateTime[] createDates)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindAllFilesByDatesAndChecksums(checksums, createDates);
			}
		}
		
		/// <summary>
		/// bookmark is ref, so the caller's own variable is handed to the service call, and after
		/// return it holds whatever that call wrote. For example, a variable passed in as null and
		/// holding a new string afterwards can be passed unchanged to a later call. searchstatus is
		/// out and is assigned only by the service call.
		/// </summary>
		public FileFolder[] FindFileFoldersBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out SrchStatus searchstatus)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				// Because ref and out bind to the caller's variables, no copy or reset of bookmark
				// happens in the wrapper.
				return Service.FindFileFoldersBySearchConditions(conditions, sortConditions, folderIds, recurseFolders, latestOnly, ref bookmark, out searchstatus);
			}
		}
		
		/// <summary>
		/// checksum is an int and createdate a DateTime. Both are forwarded without normalising the
		/// time's kind or precision.
		/// </summary>
		public FilePath[] FindFilePathsByDateAndChecksum(int checksum, System.DateTime createdate)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindFilePathsByDateAndChecksum(checksum, createdate);
			}
		}
		
		/// <summary>
		/// Adds fileName to the checksum and date pair. The three arguments keep their order.
		/// </summary>
		public FilePath[] FindFilePathsByDateNameAndChecksum(string fileName, int checksum, System.DateTime createdate)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindFilePathsByDateNameAndChecksum(fileName, checksum, createdate);
			}
		}
		
		/// <summary>
		/// The variant without a date; fileName and checksum are forwarded as given.
		/// </summary>
		public FilePath[] FindFilePathsByNameAndChecksum(string fileName, int checksum)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindFilePathsByNameAndChecksum(fileName, checksum);
			}
		}
		
		/// <summary>
		/// Same inputs as FindAllFilesByDatesAndChecksums, but it returns a flat File array instead
		/// of grouped arrays.
		/// </summary>
		public File[] FindFilesByDatesAndChecksums(int[] checksums, System.DateTime[] createDates)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindFilesByDatesAndChecksums(checksums, createDates);
			}
		}
		
		/// <summary>
		/// Three separate arrays are forwarded without any length check between them.
		/// </summary>
		public File[] FindFilesByDatesPathsAndChecksums(string[] filePaths, int[] checksums, System.DateTime[] createDates)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindFilesByDatesPathsAndChecksums(filePaths, checksums, createDates);
			}
		}
		
		/// <summary>
		/// Four arrays are forwarded as they are, starting with folderIds. Their order matches the
		/// parameter order of the service call.
		/// </summary>
		public File[] FindFilesByFoldersDatesNamesAndChecksums(long[] folderIds, string[] filenames, int[] checksums, System.DateTime[] createDates)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindFilesByFoldersDatesNamesAndChecksums(folderIds, filenames, checksums, createDates);
			}
		}
		
		/// <summary>
		/// The same as the method above without createDates.
		/// </summary>
		public File[] FindFilesByFoldersNamesAndChecksums(long[] folderIds, string[] filenames, int[] checksums)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindFilesByFoldersNamesAndChecksums(folderIds, filenames, checksums);
			}
		}
		
		/// <summary>
		/// fileIds is forwarded as given. Duplicate ids are not removed here.
		/// </summary>
		public File[] FindFilesByIds(long[] fileIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindFilesByIds(fileIds);
			}
		}
		
		/// <summary>
		/// filePaths and checksums go to the service unchanged. No path separator handling is done
		/// in the wrapper.
		/// </summary>
		public File[] FindFilesByPathsAndChecksums(string[] filePaths, int[] checksums)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindFilesByPathsAndChecksums(filePaths, checksums);
			}
		}
		
		/// <summary>
		/// Shares the ref bookmark and out searchstatus binding of the file-folder search. The
		/// class keeps no bookmark of its own between calls, so paging state lives only in the
		/// caller's variable.
		/// </summary>
		public File[] FindFilesBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out SrchStatus searchstatus)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindFilesBySearchConditions(conditions, sortConditions, folderIds, recurseFolders, latestOnly, ref bookmark, out searchstatus);
			}
		}
		
		public Folder[] FindFoldersByIds(long[] folderIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindFoldersByIds(folderIds);
			}
		}
		
		public Folder[] FindFoldersByPaths(string[] paths)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindFoldersByPaths(paths);
			}
		}
		
		/// <summary>
		/// Unlike the file searches, this one has no latestOnly flag. The other arguments, bookmark
		/// and searchstatus are forwarded in order.
		/// </summary>
		public Folder[] FindFoldersBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, ref string bookmark, out SrchStatus searchstatus)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindFoldersBySearchConditions(conditions, sortConditions, folderIds, recurseFolders, ref bookmark, out searchstatus);
			}
		}
		
		/// <summary>
		/// searchStatus is spelled with a capital S here but binds the same way as in the other
		/// searches. fileIds takes the place of folderIds and the recurse flag.
		/// </summary>
		public File[] FindInFileSetBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] fileIds, ref string bookmark, out SrchStatus searchStatus)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindInFileSetBySearchConditions(conditions, sortConditions, fileIds, ref bookmark, out searchStatus);
			}
		}
		
		/// <summary>
		/// Returns the service's Label for labelName. Name matching rules, such as case
		/// sensitivity, are the service's concern.
		/// </summary>
		public Label FindLabelByName(string labelName)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindLabelByName(labelName);
			}
		}
		
		/// <summary>
		/// Plural name lookup; the array is forwarded as it is.
		/// </summary>
		public Label[] FindLabelsByNames(string[] labelNames)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindLabelsByNames(labelNames);
			}
		}
		
		/// <summary>
		/// The parameter is named masterids in lower case, but it is forwarded the same way as in
		/// GetLatestFilesByMasterIds, which calls a different service operation.
		/// </summary>
		public File[] FindLatestFilesByMasterIds(long[] masterids)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindLatestFilesByMasterIds(masterids);
			}
		}
		
		/// <summary>
		/// filePaths go to the service unchanged.
		/// </summary>
		public File[] FindLatestFilesByPaths(string[] filePaths)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindLatestFilesByPaths(filePaths);
			}
		}
		
		/// <summary>
		/// Eight arguments go through, including two string arrays of entity class ids, plus the
		/// shared ref bookmark and out searchstatus binding.
		/// </summary>
		public Lnk[] FindLinksBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, string[] parentEntityClassIds, long[] parentIds, bool recurseFolders, string[] targetEntityClassIds, ref string bookmark, out SrchStatus searchstatus)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.FindLinksBySearchConditions(conditions, sortConditions, parentEntityClassIds, parentIds, recurseFolders, targetEntityClassIds, ref bookmark, out searchstatus);
			}
		}
		
		/// <summary>
		/// fieldInputs is forwarded as a string array. The number string that comes back is
		/// produced entirely by the service.
		/// </summary>
		public string GenerateFileNumber(long numberingSchemeId, string[] fieldInputs)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GenerateFileNumber(numberingSchemeId, fieldInputs);
			}
		}
		
		/// <summary>
		/// No check here that numberingSchemeIds and fieldInputs have the same length.
		/// </summary>
		public string[] GenerateFileNumbers(long[] numberingSchemeIds, StringArray[] fieldInputs)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GenerateFileNumbers(numberingSchemeIds, fieldInputs);
			}
		}
		
		/// <summary>
		/// Takes no arguments. Nothing is cached in this class, so each call is a fresh remote
		/// request.
		/// </summary>
		public FileNmngSchm[] GetAllFileNamingSchemes()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetAllFileNamingSchemes();
			}
		}
		
		/// <summary>
		/// Also uncached: two calls in a row make two remote requests.
		/// </summary>
		public Label[] GetAllLabels()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetAllLabels();
			}
		}
		
		/// <summary>
		/// Two association enums and their recurse flags are forwarded in parent-then-child order.
		/// The neighbouring bools share a type, so swapping them at a call site would not be caught
		/// by the compiler.
		/// </summary>
		public FilePathArray[] GetAssociatedFilePathsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetAssociatedFilePathsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden);
			}
		}
		
		/// <summary>
		/// Setting getters such as this one pair with Set methods further down. No local copy is
		/// kept, so a get after a set makes its own call.
		/// </summary>
		public bool GetBlockExplorerDesignFileCheckin()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetBlockExplorerDesignFileCheckin();
			}
		}
		
		/// <summary>
		/// Single-file BOM read; the plural form below takes an id array.
		/// </summary>
		public BOM GetBOMByFileId(long fileId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetBOMByFileId(fileId);
			}
		}
		
		/// <summary>
		/// The BOM array is returned without being matched to fileIds here.
		/// </summary>
		public BOM[] GetBOMByFileIds(long[] fileIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetBOMByFileIds(fileIds);
			}
		}
		
		public BreakDesignVisualizationLinkCommandList GetBreakDesignVisualizationLinkCommandList()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetBreakDesignVisualizationLinkCommandList();
			}
		}
		
		/// <summary>
		/// Returns the service's BlkThres object. SetBulkFileThreshold, by contrast, takes two uint
		/// values rather than this type.
		/// </summary>
		public BlkThres GetBulkFileThreshold()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetBulkFileThreshold();
			}
		}
		
		/// <summary>
		/// compUID is a string forwarded verbatim together with fileId.
		/// </summary>
		public CompProp[] GetComponentProperties(long fileId, string compUID)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetComponentProperties(fileId, compUID);
			}
		}
		
		/// <summary>
		/// One fileId with many compUIDs. The returned CompPropArray entries come straight from the
		/// service.
		/// </summary>
		public CompPropArray[] GetComponentPropertiesByIds(long fileId, string[] compUIDs)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetComponentPropertiesByIds(fileId, compUIDs);
			}
		}
		
		/// <summary>
		/// Returns a long array from the service, with no pairing to fileIds done here.
		/// </summary>
		public long[] GetContentSourceIdsByFileIds(long[] fileIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetContentSourceIdsByFileIds(fileIds);
			}
		}
		
		/// <summary>
		/// Returns the DesignFileList object as received. SetDesignFileList accepts the same type.
		/// </summary>
		public DesignFileList GetDesignFileList()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetDesignFileList();
			}
		}
		
		/// <summary>
		/// Takes master ids, not version ids. The result is passed back as FileAssocArray entries.
		/// </summary>
		public FileAssocArray[] GetDesignVisualizationAttachmentsByFileMasterIds(long[] fileMasterIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetDesignVisualizationAttachmentsByFileMasterIds(fileMasterIds);
			}
		}
		
		/// <summary>
		/// Tickets come back as the return value here, not as an out parameter as in CheckoutFile.
		/// The ByteArray contents are not inspected.
		/// </summary>
		public ByteArray[] GetDownloadTicketsByFileIds(long[] fileIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetDownloadTicketsByFileIds(fileIds);
			}
		}
		
		/// <summary>
		/// The master-id form of the ticket request; the array is forwarded unchanged.
		/// </summary>
		public ByteArray[] GetDownloadTicketsByMasterIds(long[] masterIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetDownloadTicketsByMasterIds(masterIds);
			}
		}
		
		/// <summary>
		/// Returns the location string as received, with no path normalisation.
		/// </summary>
		public string GetDWFPublishFolderLocation()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetDWFPublishFolderLocation();
			}
		}
		
		public bool GetDWFPublishPreserveFolderHierarchy()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetDWFPublishPreserveFolderHierarchy();
			}
		}
		
		/// <summary>
		/// Returns PropInst entries for the given master ids exactly as produced by the service.
		/// </summary>
		public PropInst[] GetEditedPropertiesByMasterIds(long[] fileMasterIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetEditedPropertiesByMasterIds(fileMasterIds);
			}
		}
		
		public bool GetEnableDWFAttachment()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetEnableDWFAttachment();
			}
		}
		
		public bool GetEnableItemPropertyWritebackToFiles()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetEnableItemPropertyWritebackToFiles();
			}
		}
		
		public bool GetEnforceInventorProjectFile()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetEnforceInventorProjectFile();
			}
		}
		
		public bool GetEnforceWorkingFolder()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetEnforceWorkingFolder();
			}
		}
		
		/// <summary>
		/// Nine arguments are forwarded, including the FileAssocAlg value and three trailing bool
		/// flags whose order must match the signature.
		/// </summary>
		public FileAssocLite[] GetFileAssociationLitesByIds(long[] fileIds, FileAssocAlg associationAlgorithm, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeLibraryFiles, bool includeRelatedDocuments, bool includeHidden)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFileAssociationLitesByIds(fileIds, associationAlgorithm, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeLibraryFiles, includeRelatedDocuments, includeHidden);
			}
		}
		
		/// <summary>
		/// fileId plus two id arrays go through. The wrapper does not check whether the two arrays
		/// overlap.
		/// </summary>
		public FileAssocRestric[] GetFileAssociationRestrictionsById(long fileId, long[] dependFileIds, long[] attachFileIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFileAssociationRestrictionsById(fileId, dependFileIds, attachFileIds);
			}
		}
		
		/// <summary>
		/// Same parameter list as GetAssociatedFilePathsByIds, but it returns association arrays
		/// instead of paths.
		/// </summary>
		public FileAssocArray[] GetFileAssociationsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFileAssociationsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden);
			}
		}
		
		/// <summary>
		/// A single version by id, with no null check on the result before it is returned.
		/// </summary>
		public File GetFileById(long fileId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFileById(fileId);
			}
		}
		
		/// <summary>
		/// versionNumber is an int forwarded without a range check, so 0 or a negative number
		/// reaches the service.
		/// </summary>
		public File GetFileByVersion(long fileMasterId, int versionNumber)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFileByVersion(fileMasterId, versionNumber);
			}
		}
		
		/// <summary>
		/// fromFileIds and toFileIds are forwarded as two independent arrays.
		/// </summary>
		public FileCompAssoc[] GetFileComponentAssociationsByIds(long[] fromFileIds, long[] toFileIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFileComponentAssociationsByIds(fromFileIds, toFileIds);
			}
		}
		
		/// <summary>
		/// Single-file delete restriction query; the caller can run it before one of the delete
		/// calls above.
		/// </summary>
		public FileDelRestric[] GetFileDeleteRestrictionsByMasterId(long fileMasterId, long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFileDeleteRestrictionsByMasterId(fileMasterId, folderId);
			}
		}
		
		/// <summary>
		/// Two arrays, fileMasterIds and folderIds, with no length check between them.
		/// </summary>
		public FileDelRestricArray[] GetFileDeleteRestrictionsByMasterIds(long[] fileMasterIds, long[] folderIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFileDeleteRestrictionsByMasterIds(fileMasterIds, folderIds);
			}
		}
		
		/// <summary>
		/// Returns FileFolder entries for one labelId.
		/// </summary>
		public FileFolder[] GetFileFoldersByLabelId(long labelId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFileFoldersByLabelId(labelId);
			}
		}
		
		/// <summary>
		/// newFileName is forwarded verbatim, with no extension or character checks.
		/// </summary>
		public FileRenameRestric[] GetFileRenameRestrictionsByMasterId(long fileMasterId, string newFileName)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFileRenameRestrictionsByMasterId(fileMasterId, newFileName);
			}
		}
		
		/// <summary>
		/// Parallel-named arrays of master ids and new names; their lengths are not compared.
		/// </summary>
		public FileRenameRestricArray[] GetFileRenameRestrictionsByMasterIds(long[] fileMasterIds, string[] newFileNames)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFileRenameRestrictionsByMasterIds(fileMasterIds, newFileNames);
			}
		}
		
		/// <summary>
		/// The parameter name filesIds is passed straight to the service together with the
		/// FileHistoryTypeOptions value.
		/// </summary>
		public FileArray[] GetFilesByHistoryType(long[] filesIds, FileHistoryTypeOptions option)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFilesByHistoryType(filesIds, option);
			}
		}
		
		/// <summary>
		/// Has the same signature as FindFilesByIds but calls a differently named service
		/// operation.
		/// </summary>
		public File[] GetFilesByIds(long[] fileIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFilesByIds(fileIds);
			}
		}
		
		public File[] GetFilesByMasterId(long fileMasterId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFilesByMasterId(fileMasterId);
			}
		}
		
		public FileArray[] GetFilesByMasterIds(long[] fileMasterIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFilesByMasterIds(fileMasterIds);
			}
		}
		
		/// <summary>
		/// fileMasterIds and versionNumbers are forwarded as separate arrays.
		/// </summary>
		public File[] GetFilesByVersions(long[] fileMasterIds, int[] versionNumbers)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFilesByVersions(fileMasterIds, versionNumbers);
			}
		}
		
		/// <summary>
		/// The FileStatus value is passed through unchanged. SetFileStatusByMasterIds takes the
		/// same argument pair.
		/// </summary>
		public DocRestricArray[] GetFileStatusSetRestrictionsByMasterIds(long[] fileMasterIds, FileStatus fileStatus)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFileStatusSetRestrictionsByMasterIds(fileMasterIds, fileStatus);
			}
		}
		
		public FileDelRestricEx[] GetFileVersionDeleteRestrictionsByFileIds(long[] fileIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFileVersionDeleteRestrictionsByFileIds(fileIds);
			}
		}
		
		/// <summary>
		/// Takes the same five arguments in the same order as DeleteFileVersionsByMasterIds, so a
		/// caller can pass identical values to both the restriction check and the delete.
		/// </summary>
		public FileDelRestricEx[] GetFileVersionDeleteRestrictionsByMasterIds(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFileVersionDeleteRestrictionsByMasterIds(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
			}
		}
		
		/// <summary>
		/// Returns the configuration text as a string. The wrapper does not parse it as XML.
		/// </summary>
		public string GetFilterConfigXml()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFilterConfigXml();
			}
		}
		
		public Folder GetFolderById(long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFolderById(folderId);
			}
		}
		
		/// <summary>
		/// The path string is forwarded without separator or case normalisation.
		/// </summary>
		public Folder GetFolderByPath(string path)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFolderByPath(path);
			}
		}
		
		public FolderDelRestric[] GetFolderDeleteRestrictionsById(long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFolderDeleteRestrictionsById(folderId);
			}
		}
		
		public FolderDelRestricArray[] GetFolderDeleteRestrictionsByIds(long[] folderIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFolderDeleteRestrictionsByIds(folderIds);
			}
		}
		
		/// <summary>
		/// recurse is forwarded as given. Whether child folders are included is decided by the
		/// service from that flag.
		/// </summary>
		public long[] GetFolderIdsByParentIds(long[] parentFolderIds, bool recurse)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFolderIdsByParentIds(parentFolderIds, recurse);
			}
		}
		
		/// <summary>
		/// folderId comes before newParentFolderId, the same order MoveFolder uses.
		/// </summary>
		public DocRestric[] GetFolderMoveRestrictions(long folderId, long newParentFolderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFolderMoveRestrictions(folderId, newParentFolderId);
			}
		}
		
		/// <summary>
		/// newFolderName is forwarded verbatim; UpdateFolderName later takes the same id and name
		/// pair.
		/// </summary>
		public DocRestric[] GetFolderRenameRestrictions(long folderId, string newFolderName)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFolderRenameRestrictions(folderId, newFolderName);
			}
		}
		
		/// <summary>
		/// Takes no arguments and returns the service's root Folder.
		/// </summary>
		public Folder GetFolderRoot()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFolderRoot();
			}
		}
		
		public Folder[] GetFoldersByFileMasterId(long fileMasterId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFoldersByFileMasterId(fileMasterId);
			}
		}
		
		public FolderArray[] GetFoldersByFileMasterIds(long[] fileMasterIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFoldersByFileMasterIds(fileMasterIds);
			}
		}
		
		public Folder[] GetFoldersByIds(long[] folderIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFoldersByIds(folderIds);
			}
		}
		
		public Folder[] GetFoldersByParentId(long parentFolderId, bool recurse)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFoldersByParentId(parentFolderId, recurse);
			}
		}
		
		/// <summary>
		/// The plural parent lookup returns grouped FolderArray entries. Its sibling
		/// GetFolderIdsByParentIds returns only ids.
		/// </summary>
		public FolderArray[] GetFoldersByParentIds(long[] parentFolderIds, bool recurse)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFoldersByParentIds(parentFolderIds, recurse);
			}
		}
		
		public Folder[] GetFoldersByPaths(string[] paths)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetFoldersByPaths(paths);
			}
		}
		
		public string GetInventorProjectFileLocation()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetInventorProjectFileLocation();
			}
		}
		
		/// <summary>
		/// Adds releasedBiased after includeHidden. The last three bools can be swapped without a
		/// compile error.
		/// </summary>
		public FilePathArray[] GetLatestAssociatedFilePathsByMasterIds(long[] fileMasterIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetLatestAssociatedFilePathsByMasterIds(fileMasterIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
			}
		}
		
		/// <summary>
		/// Takes no input and returns FilePath entries from the service.
		/// </summary>
		public FilePath[] GetLatestDuplicateFilePaths()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetLatestDuplicateFilePaths();
			}
		}
		
		public FileAssocArray[] GetLatestFileAssociationsByMasterIds(long[] fileMasterIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetLatestFileAssociationsByMasterIds(fileMasterIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
			}
		}
		
		public File GetLatestFileByMasterId(long fileMasterId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetLatestFileByMasterId(fileMasterId);
			}
		}
		
		public FileCompAssoc[] GetLatestFileComponentAssociationsByIds(long[] toFileIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetLatestFileComponentAssociationsByIds(toFileIds);
			}
		}
		
		/// <summary>
		/// includeHidden is forwarded as the caller sets it; there is no default.
		/// </summary>
		public long[] GetLatestFileIdsByFoldersIds(long[] folderIds, bool includeHidden)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetLatestFileIdsByFoldersIds(folderIds, includeHidden);
			}
		}
		
		public long[] GetLatestFileIdsByIds(long[] fileIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetLatestFileIdsByIds(fileIds);
			}
		}
		
		public FilePathArray[] GetLatestFilePathsByNames(string[] fileNames)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetLatestFilePathsByNames(fileNames);
			}
		}
		
		public File[] GetLatestFilesByFolderId(long folderId, bool includeHidden)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetLatestFilesByFolderId(folderId, includeHidden);
			}
		}
		
		public FileArray[] GetLatestFilesByFolderIds(long[] folderIds, bool includeHidden)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetLatestFilesByFolderIds(folderIds, includeHidden);
			}
		}
		
		public File[] GetLatestFilesByIds(long[] fileIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetLatestFilesByIds(fileIds);
			}
		}
		
		public File[] GetLatestFilesByMasterIds(long[] fileMasterIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetLatestFilesByMasterIds(fileMasterIds);
			}
		}
		
		public Lnk[] GetLinksByIds(long[] linkIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetLinksByIds(linkIds);
			}
		}
		
		/// <summary>
		/// targetEntityClassIds goes through as a string array alongside parentIds.
		/// </summary>
		public Lnk[] GetLinksByParentIds(long[] parentIds, string[] targetEntityClassIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetLinksByParentIds(parentIds, targetEntityClassIds);
			}
		}
		
		public Lnk[] GetLinksByTargetEntityIds(long[] targetEntityIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetLinksByTargetEntityIds(targetEntityIds);
			}
		}
		
		/// <summary>
		/// Returns one string array for linkIds, with no pairing done in the wrapper.
		/// </summary>
		public string[] GetMetaOnLinks(long[] linkIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetMetaOnLinks(linkIds);
			}
		}
		
		public string GetRequiredWorkingFolderLocation()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetRequiredWorkingFolderLocation();
			}
		}
		
		/// <summary>
		/// Eight arguments, in the same order as GetLatestAssociatedFilePathsByMasterIds, but this
		/// method takes file ids rather than master ids.
		/// </summary>
		public FilePathArray[] GetRevisionAssociatedFilePathsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetRevisionAssociatedFilePathsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
			}
		}
		
		public FileAssocArray[] GetRevisionFileAssociationsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetRevisionFileAssociationsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
			}
		}
		
		/// <summary>
		/// dateBiased comes right before releasedBiased. These two adjacent bools are easy to swap
		/// at a call site without a compile error.
		/// </summary>
		public FileAssocArray[] GetRevisionFileAssociationsByIds2(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool dateBiased, bool releasedBiased)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetRevisionFileAssociationsByIds2(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, dateBiased, releasedBiased);
			}
		}
		
		public bool GetTrackFileStatus()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetTrackFileStatus();
			}
		}
		
		public bool GetTrashBinAutoCleanupEnabled()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetTrashBinAutoCleanupEnabled();
			}
		}
		
		public bool GetTrashBinEnabled()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetTrashBinEnabled();
			}
		}
		
		/// <summary>
		/// includeFilesInTrashedFolders and includeHidden are two bools forwarded in order.
		/// </summary>
		public File[] GetTrashedFiles(bool includeFilesInTrashedFolders, bool includeHidden)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetTrashedFiles(includeFilesInTrashedFolders, includeHidden);
			}
		}
		
		/// <summary>
		/// includeSubfolders is forwarded as given.
		/// </summary>
		public Folder[] GetTrashedFolders(bool includeSubfolders)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetTrashedFolders(includeSubfolders);
			}
		}
		
		public bool GetTurnOffWarningForUserGeneratedDesignVisualization()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetTurnOffWarningForUserGeneratedDesignVisualization();
			}
		}
		
		public string[] GetUniqueFileNameExcludedExts()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetUniqueFileNameExcludedExts();
			}
		}
		
		public bool GetUniqueFileNameExcludedExtsAllowed()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetUniqueFileNameExcludedExtsAllowed();
			}
		}
		
		public long[] GetUniqueFileNameExcludedFolders()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetUniqueFileNameExcludedFolders();
			}
		}
		
		public bool GetUniqueFileNameExcludedFoldersAllowed()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetUniqueFileNameExcludedFoldersAllowed();
			}
		}
		
		public bool GetUniqueFileNameRequired()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetUniqueFileNameRequired();
			}
		}
		
		/// <summary>
		/// Returns a uint that SetWorkspaceSyncFileLimit accepts back unchanged.
		/// </summary>
		public uint GetWorkspaceSyncFileLimit()
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.GetWorkspaceSyncFileLimit();
			}
		}
		
		/// <summary>
		/// Three longs, with srcFolderId before dstFolderId. Swapped folder ids would still
		/// compile.
		/// </summary>
		public void MoveFile(long fileMasterId, long srcFolderId, long dstFolderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.MoveFile(fileMasterId, srcFolderId, dstFolderId);
			}
		}
		
		/// <summary>
		/// Void move. Restrictions are not checked here; GetFolderMoveRestrictions takes the same
		/// pair of ids.
		/// </summary>
		public void MoveFolder(long folderId, long newParentFolderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.MoveFolder(folderId, newParentFolderId);
			}
		}
		
		/// <summary>
		/// Returns the Lnk the service reports after the move. linkId, srcParentId and dstParentId
		/// keep their order.
		/// </summary>
		public Lnk MoveLink(long linkId, long srcParentId, long dstParentId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.MoveLink(linkId, srcParentId, dstParentId);
			}
		}
		
		/// <summary>
		/// Acts on every folder id in the array through one service call.
		/// </summary>
		public void PurgeAllFilesFromFolders(long[] folderIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.PurgeAllFilesFromFolders(folderIds);
			}
		}
		
		/// <summary>
		/// Takes two file ids. AddDesignRepresentationFileAttachment takes a FileAssocParam
		/// instead.
		/// </summary>
		public void RemoveDesignRepresentationFileAttachment(long fileId, long attachFileId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.RemoveDesignRepresentationFileAttachment(fileId, attachFileId);
			}
		}
		
		/// <summary>
		/// The returned FileNmngDescr array is the type that RollbackFileNamingDescriptions
		/// accepts. The class tracks no reservations, so any rollback must be issued by the caller
		/// with the descriptions it kept. size is forwarded without a range check.
		/// </summary>
		public FileNmngDescr[] ReserveFileNamingDescriptions(long fileNamingSchemeId, int size)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.ReserveFileNamingDescriptions(fileNamingSchemeId, size);
			}
		}
		
		/// <summary>
		/// The restore-archive methods pair with the archive methods above and take the same kinds
		/// of ids.
		/// </summary>
		public File[] RestoreArchiveCandidateFileByMasterId(long fileMasterId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.RestoreArchiveCandidateFileByMasterId(fileMasterId);
			}
		}
		
		public FileArray[] RestoreArchiveCandidateFilesByMasterIds(long[] fileMasterIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.RestoreArchiveCandidateFilesByMasterIds(fileMasterIds);
			}
		}
		
		public Folder RestoreArchiveCandidateFolder(long folderId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.RestoreArchiveCandidateFolder(folderId);
			}
		}
		
		public Folder[] RestoreArchiveCandidateFolders(long[] folderIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.RestoreArchiveCandidateFolders(folderIds);
			}
		}
		
		/// <summary>
		/// Single-file restore by master id. The service's File result is returned.
		/// </summary>
		public File RestoreFile(long fileMasterId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.RestoreFile(fileMasterId);
			}
		}
		
		public File[] RestoreFiles(long[] fileMasterIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.RestoreFiles(fileMasterIds);
			}
		}
		
		/// <summary>
		/// includeContents is forwarded as given alongside folderId.
		/// </summary>
		public Folder RestoreFolder(long folderId, bool includeContents)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.RestoreFolder(folderId, includeContents);
			}
		}
		
		public Folder[] RestoreFolders(long[] folderIds, bool includeContents)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.RestoreFolders(folderIds, includeContents);
			}
		}
		
		/// <summary>
		/// The descriptions array is forwarded as the caller holds it. An empty array still results
		/// in a remote call.
		/// </summary>
		public void RollbackFileNamingDescriptions(FileNmngDescr[] descriptions)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.RollbackFileNamingDescriptions(descriptions);
			}
		}
		
		public void SetBlockExplorerDesignFileCheckin(bool blockCheckin)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetBlockExplorerDesignFileCheckin(blockCheckin);
			}
		}
		
		/// <summary>
		/// The BOM object goes to the service as the caller built it. ValidateBOMByFileId is a
		/// separate call.
		/// </summary>
		public void SetBomByFileId(long fileId, BOM bom)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetBomByFileId(fileId, bom);
			}
		}
		
		public void SetBreakDesignVisualizationLinkCommandList(BreakDesignVisualizationLinkCommandList commandList)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetBreakDesignVisualizationLinkCommandList(commandList);
			}
		}
		
		/// <summary>
		/// warningThreshold and maximumThreshold are forwarded without checking their order. For
		/// example, 500 and 100 reach the service as given.
		/// </summary>
		public void SetBulkFileThreshold(uint warningThreshold, uint maximumThreshold)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetBulkFileThreshold(warningThreshold, maximumThreshold);
			}
		}
		
		public void SetDefaultFileNamingScheme(long schemeId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetDefaultFileNamingScheme(schemeId);
			}
		}
		
		public void SetDesignFileList(DesignFileList commandList)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetDesignFileList(commandList);
			}
		}
		
		/// <summary>
		/// The DesignVisualizationAttachmentStatus value is passed through unchanged with fileId.
		/// </summary>
		public void SetDesignVisualizationAttachmentStatusById(long fileId, DesignVisualizationAttachmentStatus status)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetDesignVisualizationAttachmentStatusById(fileId, status);
			}
		}
		
		/// <summary>
		/// The location string is forwarded as given. The wrapper applies no path checks.
		/// </summary>
		public void SetDWFPublishFolderLocation(string location)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetDWFPublishFolderLocation(location);
			}
		}
		
		public void SetDWFPublishPreserveFolderHierarchy(bool preserve)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetDWFPublishPreserveFolderHierarchy(preserve);
			}
		}
		
		public void SetEnableDWFAttachment(bool enabled)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetEnableDWFAttachment(enabled);
			}
		}
		
		public void SetEnableItemPropertyWritebackToFiles(bool enabled)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetEnableItemPropertyWritebackToFiles(enabled);
			}
		}
		
		public void SetEnforceInventorProjectFile(bool enforce)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetEnforceInventorProjectFile(enforce);
			}
		}
		
		public void SetEnforceWorkingFolder(bool enforce)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetEnforceWorkingFolder(enforce);
			}
		}
		
		/// <summary>
		/// Unlike most setters here, this one returns the File reported by the service.
		/// </summary>
		public File SetFileStatusByMasterId(long fileMasterId, FileStatus fileStatus)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.SetFileStatusByMasterId(fileMasterId, fileStatus);
			}
		}
		
		/// <summary>
		/// The plural status setter returns the service's File array as received.
		/// </summary>
		public File[] SetFileStatusByMasterIds(long[] fileMasterIds, FileStatus fileStatus)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.SetFileStatusByMasterIds(fileMasterIds, fileStatus);
			}
		}
		
		public void SetInventorProjectFileLocation(string location)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetInventorProjectFileLocation(location);
			}
		}
		
		public void SetRequiredWorkingFolderLocation(string location)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetRequiredWorkingFolderLocation(location);
			}
		}
		
		public void SetTrackFileStatus(bool trackStatus)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetTrackFileStatus(trackStatus);
			}
		}
		
		public void SetTrashBinAutoCleanupEnabled(bool enabled)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetTrashBinAutoCleanupEnabled(enabled);
			}
		}
		
		public void SetTrashBinEnabled(bool enabled)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetTrashBinEnabled(enabled);
			}
		}
		
		public void SetTurnOffWarningForUserGeneratedDesignVisualization(bool enabled)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetTurnOffWarningForUserGeneratedDesignVisualization(enabled);
			}
		}
		
		/// <summary>
		/// fileExtensions are forwarded verbatim. Neither a leading dot nor case is adjusted.
		/// </summary>
		public void SetUniqueFileNameExcludedExts(string[] fileExtensions)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetUniqueFileNameExcludedExts(fileExtensions);
			}
		}
		
		public void SetUniqueFileNameExcludedExtsAllowed(bool allowed)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetUniqueFileNameExcludedExtsAllowed(allowed);
			}
		}
		
		/// <summary>
		/// The folder id array is forwarded as it is. GetUniqueFileNameExcludedFolders returns the
		/// same element type.
		/// </summary>
		public void SetUniqueFileNameExcludedFolders(long[] folderIds)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetUniqueFileNameExcludedFolders(folderIds);
			}
		}
		
		public void SetUniqueFileNameExcludedFoldersAllowed(bool allowed)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetUniqueFileNameExcludedFoldersAllowed(allowed);
			}
		}
		
		public void SetUniqueFileNameRequired(bool required)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetUniqueFileNameRequired(required);
			}
		}
		
		/// <summary>
		/// limit is a uint, so it cannot be negative, and no upper bound is checked here.
		/// </summary>
		public void SetWorkspaceSyncFileLimit(uint limit)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.SetWorkspaceSyncFileLimit(limit);
			}
		}
		
		/// <summary>
		/// downloadTicket is bound as an out parameter exactly as in CheckoutFile, and only
		/// fileMasterId goes in.
		/// </summary>
		public File UndoCheckoutFile(long fileMasterId, out ByteArray downloadTicket)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.UndoCheckoutFile(fileMasterId, out downloadTicket);
			}
		}
		
		/// <summary>
		/// Three arrays of different element types are forwarded with no length check between them.
		/// </summary>
		public void UpdateFileAssociationReferences(long[] fileIds, string[] fileVaultPaths, FileAssocParamArray[] associations)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.UpdateFileAssociationReferences(fileIds, fileVaultPaths, associations);
			}
		}
		
		public void UpdateFileNamingScheme(FileNmngSchm scheme)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.UpdateFileNamingScheme(scheme);
			}
		}
		
		/// <summary>
		/// masterIds and propValues are passed through. Nothing in this method lines up
		/// PropInstParamArray entries with ids.
		/// </summary>
		public void UpdateFileProperties(long[] masterIds, PropInstParamArray[] propValues)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				Service.UpdateFileProperties(masterIds, propValues);
			}
		}
		
		/// <summary>
		/// addedPropDefIds and removedPropDefIds go through separately, and the wrapper does not
		/// check them for overlap.
		/// </summary>
		public File[] UpdateFilePropertyDefinitions(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.UpdateFilePropertyDefinitions(masterIds, addedPropDefIds, removedPropDefIds, comment);
			}
		}
		
		public Folder UpdateFolderName(long folderId, string folderName)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.UpdateFolderName(folderId, folderName);
			}
		}
		
		/// <summary>
		/// uncPath is forwarded verbatim, and the updated Folder is returned.
		/// </summary>
		public Folder UpdateFolderUNCPath(long folderId, string uncPath)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.UpdateFolderUNCPath(folderId, uncPath);
			}
		}
		
		/// <summary>
		/// labelName and comment are forwarded as they are; the returned Label comes from the
		/// service.
		/// </summary>
		public Label UpdateLabel(long labelId, string labelName, string comment)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.UpdateLabel(labelId, labelName, comment);
			}
		}
		
		/// <summary>
		/// Returns the service's bool result for fileId. A false result does not throw here.
		/// </summary>
		public bool ValidateBOMByFileId(long fileId)
		{
			using (WebServiceClientOperationWrapper.Create<DocumentServiceClient, DocumentService>(this))
			{
				return Service.ValidateBOMByFileId(fileId);
			}
		}
	}
}
