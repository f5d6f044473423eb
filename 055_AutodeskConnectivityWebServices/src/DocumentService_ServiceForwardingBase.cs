/*
 * Implements the document service interfaces by handing every call to a wrapped
 * IDocumentServiceWebService given at construction. Each operation exists twice: a protected
 * non-virtual method with a trailing underscore that calls the same-named method on ForwardTo, and
 * a public virtual method that only calls that underscore method. A subclass overrides a public
 * method to run its own code around a call, and calls the underscore method to reach the wrapped
 * service. No fields are declared here, so calls may come in any order. Arguments, results, ref
 * and out values and exceptions pass through with no check, conversion or catch.
 */
using Autodesk.Connectivity.WebServices;
using System;

namespace Autodesk.Connectivity.WebServices
{

	/// <summary>
	/// Marked abstract, so it is only used through a subclass, yet it declares no abstract members.
	/// A subclass that overrides nothing acts, for every method declared here, exactly as the
	/// wrapped service does.
	/// </summary>
	public abstract class DocumentService_ServiceForwardingBase : ServiceForwardingBase<IDocumentServiceWebService>, IDocumentServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IDocumentService
	{
		/// <summary>
		/// Passes the wrapped service straight to the base constructor. This constructor adds no
		/// check and stores nothing itself, so every forwarding method below reaches the instance
		/// through the inherited ForwardTo member.
		/// </summary>
		protected DocumentService_ServiceForwardingBase(IDocumentServiceWebService forwardTo) : base(forwardTo)
		{
		}

		/// <summary>
		/// The underscore methods are not virtual. An override that calls ActivateNumberingSchemes_
		/// therefore always reaches ForwardTo, even when a deeper subclass has overridden
		/// ActivateNumberingSchemes. The id array goes on as the same reference, and the returned
		/// array comes back as is.
		/// </summary>
		protected NumSchm[] ActivateNumberingSchemes_(long[] numberingSchemeIds)
		{
			// ForwardTo is read on each call rather than held in a local or field, so every call
			// uses whatever instance the inherited member gives at that moment.
			return this.ForwardTo.ActivateNumberingSchemes(numberingSchemeIds);
		}

		/// <summary>
		/// The name and DataType go on untouched. A null or empty name is not caught here and
		/// reaches ForwardTo exactly as given.
		/// </summary>
		protected PropDef AddComponentCustomPropertyDefinition_(string name, DataType dataType)
		{
			return this.ForwardTo.AddComponentCustomPropertyDefinition(name, dataType);
		}

		/// <summary>
		/// A void forward has no result of its own. A failure in ForwardTo shows up only as the
		/// exception it throws, which passes up unwrapped because no try or catch sits on this
		/// path.
		/// </summary>
		protected void AddDesignVisualizationFileAttachment_(long fileId, FileAssocParam attachment)
		{
			this.ForwardTo.AddDesignVisualizationFileAttachment(fileId, attachment);
		}

		/// <summary>
		/// The scheme object goes on by reference and the method returns whatever ForwardTo
		/// returns. Nothing is copied back into scheme here, so callers must read any server-side
		/// change from the returned object.
		/// </summary>
		protected FileNmngSchm AddFileNamingScheme_(FileNmngSchm scheme)
		{
			return this.ForwardTo.AddFileNamingScheme(scheme);
		}

		protected Folder AddFolder_(string name, long parentId, bool isLibrary)
		{
			return this.ForwardTo.AddFolder(name, parentId, isLibrary);
		}

		/// <summary>
		/// labelName and comment are both strings. Swapping them in the forwarding call would still
		/// compile, so their positions must match ForwardTo's signature whenever this line is
		/// edited.
		/// </summary>
		protected Label AddLabel_(long folderId, string labelName, string comment)
		{
			return this.ForwardTo.AddLabel(folderId, labelName, comment);
		}

		/// <summary>
		/// Forwarded positionally: parentId and toEntityId are both longs, and toEntityClassId and
		/// meta are both strings. A swap within either pair compiles silently, so keep the order
		/// exactly as declared.
		/// </summary>
		protected Lnk AddLink_(long parentId, string toEntityClassId, long toEntityId, string meta)
		{
			return this.ForwardTo.AddLink(parentId, toEntityClassId, toEntityId, meta);
		}

		/// <summary>
		/// The fields array goes on as the same reference, so its element order is the caller's
		/// order. toUpperCase is only passed along and is never applied to anything here.
		/// </summary>
		protected NumSchm AddNumberingScheme_(string name, NumSchmField[] fields, bool toUpperCase)
		{
			return this.ForwardTo.AddNumberingScheme(name, fields, toUpperCase);
		}

		/// <summary>
		/// Nine arguments go through in declared order. lastWrite is a DateTime passed with its
		/// Kind unchanged; no time-zone conversion happens in this layer. uploadTicket is a
		/// ByteArray handed on as received.
		/// </summary>
		protected File AddUploadedFile_(long folderId, string fileName, string comment, System.DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClass, bool hidden, ByteArray uploadTicket)
		{
			return this.ForwardTo.AddUploadedFile(folderId, fileName, comment, lastWrite, associations, bom, fileClass, hidden, uploadTicket);
		}

		/// <summary>
		/// Eleven arguments, with three bools (keepCheckedOut, copyBom, hidden) and two strings
		/// (comment, newFileName) that would compile in swapped positions. Any edit to this call
		/// must keep every argument lined up with ForwardTo's parameter order.
		/// </summary>
		protected File CheckinUploadedFile_(long fileMasterId, string comment, bool keepCheckedOut, System.DateTime lastWrite, FileAssocParam[] associations, BOM bom, bool copyBom, string newFileName, FileClassification fileClassification, bool hidden, ByteArray uploadTicket)
		{
			return this.ForwardTo.CheckinUploadedFile(fileMasterId, comment, keepCheckedOut, lastWrite, associations, bom, copyBom, newFileName, fileClassification, hidden, uploadTicket);
		}

		/// <summary>
		/// downloadTicket is an out parameter assigned only by the ForwardTo call. If that call
		/// throws, the caller's variable is left definitely unassigned by C# rules and cannot be
		/// read.
		/// </summary>
		protected File CheckoutFile_(long fileId, CheckoutFileOptions option, string machine, string localPath, string comment, out ByteArray downloadTicket)
		{
			return this.ForwardTo.CheckoutFile(fileId, option, machine, localPath, comment, out downloadTicket);
		}

		/// <summary>
		/// Same shape as ActivateNumberingSchemes_ but calls a different ForwardTo method. Mixing
		/// up the two in an override would quietly run the opposite operation with identical
		/// arguments.
		/// </summary>
		protected NumSchm[] DeactivateNumberingSchemes_(long[] numberingSchemeIds)
		{
			return this.ForwardTo.DeactivateNumberingSchemes(numberingSchemeIds);
		}

		protected void DeleteComponentCustomPropertyDefinition_(long propertyDefId)
		{
			this.ForwardTo.DeleteComponentCustomPropertyDefinition(propertyDefId);
		}

		/// <summary>
		/// DeleteFileFromFolder_ and DeleteFileFromFolderUnconditional_ take the same two longs and
		/// differ only in the ForwardTo method they call. Both pass fileMasterId first and folderId
		/// second, and a swap would still compile.
		/// </summary>
		protected void DeleteFileFromFolder_(long fileMasterId, long folderId)
		{
			this.ForwardTo.DeleteFileFromFolder(fileMasterId, folderId);
		}

		protected void DeleteFileFromFolderUnconditional_(long fileMasterId, long folderId)
		{
			this.ForwardTo.DeleteFileFromFolderUnconditional(fileMasterId, folderId);
		}

		protected void DeleteFileNamingScheme_(long schemeId)
		{
			this.ForwardTo.DeleteFileNamingScheme(schemeId);
		}

		/// <summary>
		/// The plural form takes an array of master ids with one folder id. The array goes on as
		/// given, including an empty array, with no short-circuit in this layer.
		/// </summary>
		protected void DeleteFilesFromFolder_(long[] fileMasterIds, long folderId)
		{
			this.ForwardTo.DeleteFilesFromFolder(fileMasterIds, folderId);
		}

		protected void DeleteFilesFromFolderUnconditional_(long[] fileMasterIds, long folderId)
		{
			this.ForwardTo.DeleteFilesFromFolderUnconditional(fileMasterIds, folderId);
		}

		/// <summary>
		/// Takes file ids and returns FileDelStatus entries straight from ForwardTo. The
		/// ByMasterIds variants below take master ids plus extra options, so the two kinds of id
		/// arrays are not interchangeable even though both are long[].
		/// </summary>
		protected FileDelStatus[] DeleteFileVersions_(long[] fileIds)
		{
			return this.ForwardTo.DeleteFileVersions(fileIds);
		}

		/// <summary>
		/// keepCount and minAge are plain ints forwarded with no range check. Zero or negative
		/// values reach ForwardTo exactly as given, and comment may be null.
		/// </summary>
		protected FileDelStatus[] DeleteFileVersionsByMasterIds_(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
		{
			return this.ForwardTo.DeleteFileVersionsByMasterIds(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
		}

		/// <summary>
		/// Identical parameter list to DeleteFileVersionsByMasterIds_; only the target ForwardTo
		/// method differs. That makes an accidental switch between the two easy to miss when
		/// reading an override.
		/// </summary>
		protected FileDelStatus[] DeleteFileVersionsByMasterIdsUnconditional_(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
		{
			return this.ForwardTo.DeleteFileVersionsByMasterIdsUnconditional(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
		}

		protected FileDelStatus[] DeleteFileVersionsUnconditional_(long[] fileIds)
		{
			return this.ForwardTo.DeleteFileVersionsUnconditional(fileIds);
		}

		/// <summary>
		/// DeleteFolderHierarchy_ and its Unconditional twin take only a folder id and return
		/// nothing. The outcome is seen only through an exception from ForwardTo.
		/// </summary>
		protected void DeleteFolderHierarchy_(long folderId)
		{
			this.ForwardTo.DeleteFolderHierarchy(folderId);
		}

		protected void DeleteFolderHierarchyUnconditional_(long folderId)
		{
			this.ForwardTo.DeleteFolderHierarchyUnconditional(folderId);
		}

		protected void DeleteLabel_(long labelId)
		{
			this.ForwardTo.DeleteLabel(labelId);
		}

		/// <summary>
		/// An empty or null linkIds array is not filtered here. Whatever reference the caller gives
		/// goes straight on.
		/// </summary>
		protected void DeleteLinks_(long[] linkIds)
		{
			this.ForwardTo.DeleteLinks(linkIds);
		}

		/// <summary>
		/// Numbering scheme deletion comes as a conditional and an unconditional pair with one long
		/// each, following the same pattern as the file and folder deletions above.
		/// </summary>
		protected void DeleteNumberingScheme_(long numberingSchemeId)
		{
			this.ForwardTo.DeleteNumberingScheme(numberingSchemeId);
		}

		protected void DeleteNumberingSchemeUnconditional_(long numberingSchemeId)
		{
			this.ForwardTo.DeleteNumberingSchemeUnconditional(numberingSchemeId);
		}

		/// <summary>
		/// bookmark is ref: the caller's value goes in, and whatever ForwardTo writes back replaces
		/// it in the caller's variable. searchstatus is out and is assigned by the ForwardTo call
		/// before a normal return.
		/// </summary>
		protected FileFolder[] FindFileFoldersBySearchConditions_(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out SrchStatus searchstatus)
		{
			return this.ForwardTo.FindFileFoldersBySearchConditions(conditions, sortConditions, folderIds, recurseFolders, latestOnly, ref bookmark, out searchstatus);
		}

		/// <summary>
		/// checksum is an int and createdate a DateTime. Both go on unchanged; nothing here
		/// computes a checksum or normalises the date.
		/// </summary>
		protected FilePath[] FindFilePathsByDateAndChecksum_(int checksum, System.DateTime createdate)
		{
			return this.ForwardTo.FindFilePathsByDateAndChecksum(checksum, createdate);
		}

		/// <summary>
		/// Same as FindFilePathsByDateAndChecksum_ with a leading fileName string. The argument
		/// order here is name, checksum, date.
		/// </summary>
		protected FilePath[] FindFilePathsByDateNameAndChecksum_(string fileName, int checksum, System.DateTime createdate)
		{
			return this.ForwardTo.FindFilePathsByDateNameAndChecksum(fileName, checksum, createdate);
		}

		protected FilePath[] FindFilePathsByNameAndChecksum_(string fileName, int checksum)
		{
			return this.ForwardTo.FindFilePathsByNameAndChecksum(fileName, checksum);
		}

		/// <summary>
		/// checksums and createDates are separate arrays forwarded together. This layer does not
		/// check that their lengths match; any pairing rule belongs to ForwardTo.
		/// </summary>
		protected File[] FindFilesByDatesAndChecksums_(int[] checksums, System.DateTime[] createDates)
		{
			return this.ForwardTo.FindFilesByDatesAndChecksums(checksums, createDates);
		}

		/// <summary>
		/// Three parallel arrays: paths, checksums, dates. For example, paths of length 2 with
		/// checksums of length 3 still reach ForwardTo unchanged.
		/// </summary>
		protected File[] FindFilesByDatesPathsAndChecksums_(string[] filePaths, int[] checksums, System.DateTime[] createDates)
		{
			return this.ForwardTo.FindFilesByDatesPathsAndChecksums(filePaths, checksums, createDates);
		}

		/// <summary>
		/// Four parallel arrays in the order folders, names, checksums, dates. filenames is a
		/// string array just like filePaths in the previous method, so the two must not be confused
		/// when editing.
		/// </summary>
		protected File[] FindFilesByFoldersDatesNamesAndChecksums_(long[] folderIds, string[] filenames, int[] checksums, System.DateTime[] createDates)
		{
			return this.ForwardTo.FindFilesByFoldersDatesNamesAndChecksums(folderIds, filenames, checksums, createDates);
		}

		protected File[] FindFilesByFoldersNamesAndChecksums_(long[] folderIds, string[] filenames, int[] checksums)
		{
			return this.ForwardTo.FindFilesByFoldersNamesAndChecksums(folderIds, filenames, checksums);
		}

		/// <summary>
		/// FindFilesByIds_ and GetFilesByIds_ both take long[] file ids but call different
		/// ForwardTo methods. An override of one does not affect calls made through the other.
		/// </summary>
		protected File[] FindFilesByIds_(long[] fileIds)
		{
			return this.ForwardTo.FindFilesByIds(fileIds);
		}

		protected File[] FindFilesByPathsAndChecksums_(string[] filePaths, int[] checksums)
		{
			return this.ForwardTo.FindFilesByPathsAndChecksums(filePaths, checksums);
		}

		/// <summary>
		/// Same ref and out handling as FindFileFoldersBySearchConditions_. latestOnly sits between
		/// recurseFolders and bookmark, so the two bools must stay in that order.
		/// </summary>
		protected File[] FindFilesBySearchConditions_(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out SrchStatus searchstatus)
		{
			return this.ForwardTo.FindFilesBySearchConditions(conditions, sortConditions, folderIds, recurseFolders, latestOnly, ref bookmark, out searchstatus);
		}

		protected Folder[] FindFoldersByIds_(long[] folderIds)
		{
			return this.ForwardTo.FindFoldersByIds(folderIds);
		}

		protected Folder[] FindFoldersByPaths_(string[] paths)
		{
			return this.ForwardTo.FindFoldersByPaths(paths);
		}

		/// <summary>
		/// The folder search has no latestOnly flag, so its argument list is one shorter than the
		/// file searches. The bookmark round trip and the out status work the same way.
		/// </summary>
		protected Folder[] FindFoldersBySearchConditions_(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, ref string bookmark, out SrchStatus searchstatus)
		{
			return this.ForwardTo.FindFoldersBySearchConditions(conditions, sortConditions, folderIds, recurseFolders, ref bookmark, out searchstatus);
		}

		/// <summary>
		/// Searches within a given set of file ids instead of folders. There is no recurse flag
		/// here, and fileIds takes the position that folderIds has in the other searches.
		/// </summary>
		protected File[] FindInFileSetBySearchConditions_(SrchCond[] conditions, SrchSort[] sortConditions, long[] fileIds, ref string bookmark, out SrchStatus searchStatus)
		{
			return this.ForwardTo.FindInFileSetBySearchConditions(conditions, sortConditions, fileIds, ref bookmark, out searchStatus);
		}

		/// <summary>
		/// Single-name lookup returning one Label. The plural form below takes an array and returns
		/// an array, and both reach separate ForwardTo methods.
		/// </summary>
		protected Label FindLabelByName_(string labelName)
		{
			return this.ForwardTo.FindLabelByName(labelName);
		}

		protected Label[] FindLabelsByNames_(string[] labelNames)
		{
			return this.ForwardTo.FindLabelsByNames(labelNames);
		}

		/// <summary>
		/// masterids goes on as the same array reference. The result is whatever File array
		/// ForwardTo returns, which may be null or empty; nothing here substitutes a default.
		/// </summary>
		protected File[] FindLatestFilesByMasterIds_(long[] masterids)
		{
			return this.ForwardTo.FindLatestFilesByMasterIds(masterids);
		}

		protected File[] FindLatestFilesByPaths_(string[] filePaths)
		{
			return this.ForwardTo.FindLatestFilesByPaths(filePaths);
		}

		/// <summary>
		/// Eight arguments, with two string arrays (parentEntityClassIds and targetEntityClassIds)
		/// separated by parentIds and recurseFolders. A swap of the two string arrays compiles
		/// silently. bookmark and searchstatus behave as in the other searches.
		/// </summary>
		protected Lnk[] FindLinksBySearchConditions_(SrchCond[] conditions, SrchSort[] sortConditions, string[] parentEntityClassIds, long[] parentIds, bool recurseFolders, string[] targetEntityClassIds, ref string bookmark, out SrchStatus searchstatus)
		{
			return this.ForwardTo.FindLinksBySearchConditions(conditions, sortConditions, parentEntityClassIds, parentIds, recurseFolders, targetEntityClassIds, ref bookmark, out searchstatus);
		}

		/// <summary>
		/// One scheme id with a string array of field inputs yields one string. The plural form
		/// pairs a long[] with a StringArray[], one entry per scheme, and returns a string[].
		/// </summary>
		protected string GenerateFileNumber_(long numberingSchemeId, string[] fieldInputs)
		{
			return this.ForwardTo.GenerateFileNumber(numberingSchemeId, fieldInputs);
		}

		protected string[] GenerateFileNumbers_(long[] numberingSchemeIds, StringArray[] fieldInputs)
		{
			return this.ForwardTo.GenerateFileNumbers(numberingSchemeIds, fieldInputs);
		}

		/// <summary>
		/// Parameterless getters go to ForwardTo on every call. Nothing is cached at this level, so
		/// two calls may return different results if the server state changed in between.
		/// </summary>
		protected FileNmngSchm[] GetAllFileNamingSchemes_()
		{
			return this.ForwardTo.GetAllFileNamingSchemes();
		}

		protected Label[] GetAllLabels_()
		{
			return this.ForwardTo.GetAllLabels();
		}

		/// <summary>
		/// Two FileAssociationTypeEnum values, each followed by its recurse flag, then
		/// includeRelatedDocuments and includeHidden. That is four bools in a row, which compile in
		/// any order, so positions must match the declaration exactly.
		/// </summary>
		protected FilePathArray[] GetAssociatedFilePathsByIds_(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden)
		{
			return this.ForwardTo.GetAssociatedFilePathsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden);
		}

		/// <summary>
		/// Each configuration flag has a Get and a Set forward. No value is stored here, so a Get
		/// right after a Set still goes to ForwardTo and returns whatever it reports.
		/// </summary>
		protected bool GetBlockExplorerDesignFileCheckin_()
		{
			return this.ForwardTo.GetBlockExplorerDesignFileCheckin();
		}

		/// <summary>
		/// Single-id BOM fetch; the plural form below takes a long[] and returns a BOM[]. Neither
		/// unwraps or merges results.
		/// </summary>
		protected BOM GetBOMByFileId_(long fileId)
		{
			return this.ForwardTo.GetBOMByFileId(fileId);
		}

		protected BOM[] GetBOMByFileIds_(long[] fileIds)
		{
			return this.ForwardTo.GetBOMByFileIds(fileIds);
		}

		protected BreakDesignVisualizationLinkCommandList GetBreakDesignVisualizationLinkCommandList_()
		{
			return this.ForwardTo.GetBreakDesignVisualizationLinkCommandList();
		}

		/// <summary>
		/// The getter returns a BlkThres object, while SetBulkFileThreshold_ takes two separate
		/// uints. Reading and writing the threshold therefore use different shapes.
		/// </summary>
		protected BlkThres GetBulkFileThreshold_()
		{
			return this.ForwardTo.GetBulkFileThreshold();
		}

		/// <summary>
		/// compUID is a string forwarded unchanged alongside the file id. Neither argument is
		/// validated here.
		/// </summary>
		protected CompProp[] GetComponentProperties_(long fileId, string compUID)
		{
			return this.ForwardTo.GetComponentProperties(fileId, compUID);
		}

		protected long[] GetContentSourceIdsByFileIds_(long[] fileIds)
		{
			return this.ForwardTo.GetContentSourceIdsByFileIds(fileIds);
		}

		protected FileAssocArray[] GetDesignVisualizationAttachmentsByFileMasterIds_(long[] fileMasterIds)
		{
			return this.ForwardTo.GetDesignVisualizationAttachmentsByFileMasterIds(fileMasterIds);
		}

		/// <summary>
		/// Returns one ByteArray per requested id exactly as ForwardTo supplies it. The
		/// by-master-ids form below differs only in which kind of id it sends.
		/// </summary>
		protected ByteArray[] GetDownloadTicketsByFileIds_(long[] fileIds)
		{
			return this.ForwardTo.GetDownloadTicketsByFileIds(fileIds);
		}

		protected ByteArray[] GetDownloadTicketsByMasterIds_(long[] masterIds)
		{
			return this.ForwardTo.GetDownloadTicketsByMasterIds(masterIds);
		}

		/// <summary>
		/// String and bool configuration getters follow the same pass-through as the other getters:
		/// no caching and no defaulting when ForwardTo returns null.
		/// </summary>
		protected string GetDWFPublishFolderLocation_()
		{
			return this.ForwardTo.GetDWFPublishFolderLocation();
		}

		protected bool GetDWFPublishPreserveFolderHierarchy_()
		{
			return this.ForwardTo.GetDWFPublishPreserveFolderHierarchy();
		}

		/// <summary>
		/// Takes master ids and returns the PropInst array from ForwardTo. Nothing groups or
		/// reorders the entries in this layer.
		/// </summary>
		protected PropInst[] GetEditedPropertiesByMasterIds_(long[] fileMasterIds)
		{
			return this.ForwardTo.GetEditedPropertiesByMasterIds(fileMasterIds);
		}

		protected bool GetEnableDWFAttachment_()
		{
			return this.ForwardTo.GetEnableDWFAttachment();
		}

		protected bool GetEnableItemPropertyWritebackToFiles_()
		{
			return this.ForwardTo.GetEnableItemPropertyWritebackToFiles();
		}

		protected bool GetEnforceInventorProjectFile_()
		{
			return this.ForwardTo.GetEnforceInventorProjectFile();
		}

		protected bool GetEnforceWorkingFolder_()
		{
			return this.ForwardTo.GetEnforceWorkingFolder();
		}

		/// <summary>
		/// Nine arguments: ids, a FileAssocAlg, then two enum-plus-recurse pairs and three more
		/// bools. Of all the association calls here, only this one carries includeLibraryFiles and
		/// associationAlgorithm, so it cannot be swapped for the others.
		/// </summary>
		protected FileAssocLite[] GetFileAssociationLitesByIds_(long[] fileIds, FileAssocAlg associationAlgorithm, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeLibraryFiles, bool includeRelatedDocuments, bool includeHidden)
		{
			return this.ForwardTo.GetFileAssociationLitesByIds(fileIds, associationAlgorithm, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeLibraryFiles, includeRelatedDocuments, includeHidden);
		}

		/// <summary>
		/// dependFileIds and attachFileIds are both long[] and would compile if exchanged. Keep
		/// dependFileIds second and attachFileIds third.
		/// </summary>
		protected FileAssocRestric[] GetFileAssociationRestrictionsById_(long fileId, long[] dependFileIds, long[] attachFileIds)
		{
			return this.ForwardTo.GetFileAssociationRestrictionsById(fileId, dependFileIds, attachFileIds);
		}

		/// <summary>
		/// Same argument list as GetAssociatedFilePathsByIds_ but returns FileAssocArray entries
		/// instead of paths. Each calls a different ForwardTo method.
		/// </summary>
		protected FileAssocArray[] GetFileAssociationsByIds_(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden)
		{
			return this.ForwardTo.GetFileAssociationsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden);
		}

		protected File GetFileById_(long fileId)
		{
			return this.ForwardTo.GetFileById(fileId);
		}

		/// <summary>
		/// versionNumber is an int forwarded as given, including zero or negative values. The
		/// plural GetFilesByVersions_ below takes parallel arrays instead.
		/// </summary>
		protected File GetFileByVersion_(long fileMasterId, int versionNumber)
		{
			return this.ForwardTo.GetFileByVersion(fileMasterId, versionNumber);
		}

		/// <summary>
		/// The single form takes one master id and one folder id. The plural form takes two long[]
		/// arrays forwarded without any length check.
		/// </summary>
		protected FileDelRestric[] GetFileDeleteRestrictionsByMasterId_(long fileMasterId, long folderId)
		{
			return this.ForwardTo.GetFileDeleteRestrictionsByMasterId(fileMasterId, folderId);
		}

		protected FileDelRestricArray[] GetFileDeleteRestrictionsByMasterIds_(long[] fileMasterIds, long[] folderIds)
		{
			return this.ForwardTo.GetFileDeleteRestrictionsByMasterIds(fileMasterIds, folderIds);
		}

		protected FileFolder[] GetFileFoldersByLabelId_(long labelId)
		{
			return this.ForwardTo.GetFileFoldersByLabelId(labelId);
		}

		/// <summary>
		/// A new name is checked against one master id. The plural form takes parallel master-id
		/// and name arrays in the same order.
		/// </summary>
		protected FileRenameRestric[] GetFileRenameRestrictionsByMasterId_(long fileMasterId, string newFileName)
		{
			return this.ForwardTo.GetFileRenameRestrictionsByMasterId(fileMasterId, newFileName);
		}

		protected FileRenameRestricArray[] GetFileRenameRestrictionsByMasterIds_(long[] fileMasterIds, string[] newFileNames)
		{
			return this.ForwardTo.GetFileRenameRestrictionsByMasterIds(fileMasterIds, newFileNames);
		}

		/// <summary>
		/// option selects the history type and is forwarded unchanged. The result is one FileArray
		/// per entry, as ForwardTo builds it.
		/// </summary>
		protected FileArray[] GetFilesByHistoryType_(long[] filesIds, FileHistoryTypeOptions option)
		{
			return this.ForwardTo.GetFilesByHistoryType(filesIds, option);
		}

		protected File[] GetFilesByIds_(long[] fileIds)
		{
			return this.ForwardTo.GetFilesByIds(fileIds);
		}

		protected File[] GetFilesByMasterId_(long fileMasterId)
		{
			return this.ForwardTo.GetFilesByMasterId(fileMasterId);
		}

		protected FileArray[] GetFilesByMasterIds_(long[] fileMasterIds)
		{
			return this.ForwardTo.GetFilesByMasterIds(fileMasterIds);
		}

		/// <summary>
		/// Parallel arrays are passed as they are: masters {5, 8} with versions {2, 1} reach
		/// ForwardTo as exactly those two arrays. Nothing here pairs 5 with 2 or 8 with 1; that
		/// matching is ForwardTo's work.
		/// </summary>
		protected File[] GetFilesByVersions_(long[] fileMasterIds, int[] versionNumbers)
		{
			return this.ForwardTo.GetFilesByVersions(fileMasterIds, versionNumbers);
		}

		/// <summary>
		/// One FileStatus applies to all the given master ids. The same pair of values is accepted
		/// by SetFileStatusByMasterIds_, so an override can check restrictions and then set the
		/// status with identical arguments.
		/// </summary>
		protected DocRestricArray[] GetFileStatusSetRestrictionsByMasterIds_(long[] fileMasterIds, FileStatus fileStatus)
		{
			return this.ForwardTo.GetFileStatusSetRestrictionsByMasterIds(fileMasterIds, fileStatus);
		}

		protected FileDelRestricEx[] GetFileVersionDeleteRestrictionsByFileIds_(long[] fileIds)
		{
			return this.ForwardTo.GetFileVersionDeleteRestrictionsByFileIds(fileIds);
		}

		/// <summary>
		/// Takes exactly the argument list of DeleteFileVersionsByMasterIds_. An override can
		/// therefore pass one set of values to both calls without reshaping anything.
		/// </summary>
		protected FileDelRestricEx[] GetFileVersionDeleteRestrictionsByMasterIds_(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
		{
			return this.ForwardTo.GetFileVersionDeleteRestrictionsByMasterIds(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
		}

		/// <summary>
		/// Returns the XML as a plain string. It is not parsed or checked here.
		/// </summary>
		protected string GetFilterConfigXml_()
		{
			return this.ForwardTo.GetFilterConfigXml();
		}

		/// <summary>
		/// GetFolderById_ and GetFolderByPath_ each return one Folder. Whatever ForwardTo gives for
		/// an unknown id or path, whether null or an exception, reaches the caller unchanged.
		/// </summary>
		protected Folder GetFolderById_(long folderId)
		{
			return this.ForwardTo.GetFolderById(folderId);
		}

		protected Folder GetFolderByPath_(string path)
		{
			return this.ForwardTo.GetFolderByPath(path);
		}

		protected FolderDelRestric[] GetFolderDeleteRestrictionsById_(long folderId)
		{
			return this.ForwardTo.GetFolderDeleteRestrictionsById(folderId);
		}

		protected FolderDelRestricArray[] GetFolderDeleteRestrictionsByIds_(long[] folderIds)
		{
			return this.ForwardTo.GetFolderDeleteRestrictionsByIds(folderIds);
		}

		/// <summary>
		/// recurse is forwarded as given. This layer does no tree walking of its own, so any depth
		/// handling comes from ForwardTo.
		/// </summary>
		protected long[] GetFolderIdsByParentIds_(long[] parentFolderIds, bool recurse)
		{
			return this.ForwardTo.GetFolderIdsByParentIds(parentFolderIds, recurse);
		}

		/// <summary>
		/// Move restrictions take the folder and its proposed new parent. Both are longs, so the
		/// order folderId, then newParentFolderId, must be kept.
		/// </summary>
		protected DocRestric[] GetFolderMoveRestrictions_(long folderId, long newParentFolderId)
		{
			return this.ForwardTo.GetFolderMoveRestrictions(folderId, newParentFolderId);
		}

		protected DocRestric[] GetFolderRenameRestrictions_(long folderId, string newFolderName)
		{
			return this.ForwardTo.GetFolderRenameRestrictions(folderId, newFolderName);
		}

		/// <summary>
		/// Takes no arguments and returns the Folder ForwardTo reports as the root, without caching
		/// it.
		/// </summary>
		protected Folder GetFolderRoot_()
		{
			return this.ForwardTo.GetFolderRoot();
		}

		/// <summary>
		/// Single and plural lookups of the folders that hold a file master. The plural form
		/// returns one FolderArray per id, as ForwardTo supplies them.
		/// </summary>
		protected Folder[] GetFoldersByFileMasterId_(long fileMasterId)
		{
			return this.ForwardTo.GetFoldersByFileMasterId(fileMasterId);
		}

		protected FolderArray[] GetFoldersByFileMasterIds_(long[] fileMasterIds)
		{
			return this.ForwardTo.GetFoldersByFileMasterIds(fileMasterIds);
		}

		protected Folder[] GetFoldersByIds_(long[] folderIds)
		{
			return this.ForwardTo.GetFoldersByIds(folderIds);
		}

		protected Folder[] GetFoldersByParentId_(long parentFolderId, bool recurse)
		{
			return this.ForwardTo.GetFoldersByParentId(parentFolderId, recurse);
		}

		protected FolderArray[] GetFoldersByParentIds_(long[] parentFolderIds, bool recurse)
		{
			return this.ForwardTo.GetFoldersByParentIds(parentFolderIds, recurse);
		}

		protected Folder[] GetFoldersByPaths_(string[] paths)
		{
			return this.ForwardTo.GetFoldersByPaths(paths);
		}

		protected string GetInventorProjectFileLocation_()
		{
			return this.ForwardTo.GetInventorProjectFileLocation();
		}

		/// <summary>
		/// Eight arguments ending in three bools (includeRelatedDocuments, includeHidden,
		/// releasedBiased). Unlike the non-latest association calls, this one takes master ids, not
		/// file ids.
		/// </summary>
		protected FilePathArray[] GetLatestAssociatedFilePathsByMasterIds_(long[] fileMasterIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
		{
			return this.ForwardTo.GetLatestAssociatedFilePathsByMasterIds(fileMasterIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
		}

		protected FilePath[] GetLatestDuplicateFilePaths_()
		{
			return this.ForwardTo.GetLatestDuplicateFilePaths();
		}

		/// <summary>
		/// Mirrors GetLatestAssociatedFilePathsByMasterIds_ argument for argument but returns
		/// associations instead of paths.
		/// </summary>
		protected FileAssocArray[] GetLatestFileAssociationsByMasterIds_(long[] fileMasterIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
		{
			return this.ForwardTo.GetLatestFileAssociationsByMasterIds(fileMasterIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
		}

		protected File GetLatestFileByMasterId_(long fileMasterId)
		{
			return this.ForwardTo.GetLatestFileByMasterId(fileMasterId);
		}

		/// <summary>
		/// Returns bare ids while GetLatestFilesByFolderIds_ returns FileArray entries. Both take
		/// the same folder array and includeHidden flag.
		/// </summary>
		protected long[] GetLatestFileIdsByFoldersIds_(long[] folderIds, bool includeHidden)
		{
			return this.ForwardTo.GetLatestFileIdsByFoldersIds(folderIds, includeHidden);
		}

		protected long[] GetLatestFileIdsByIds_(long[] fileIds)
		{
			return this.ForwardTo.GetLatestFileIdsByIds(fileIds);
		}

		protected FilePathArray[] GetLatestFilePathsByNames_(string[] fileNames)
		{
			return this.ForwardTo.GetLatestFilePathsByNames(fileNames);
		}

		/// <summary>
		/// Single-folder form returning a flat File array. The plural form below returns one
		/// FileArray per folder.
		/// </summary>
		protected File[] GetLatestFilesByFolderId_(long folderId, bool includeHidden)
		{
			return this.ForwardTo.GetLatestFilesByFolderId(folderId, includeHidden);
		}

		protected FileArray[] GetLatestFilesByFolderIds_(long[] folderIds, bool includeHidden)
		{
			return this.ForwardTo.GetLatestFilesByFolderIds(folderIds, includeHidden);
		}

		protected File[] GetLatestFilesByIds_(long[] fileIds)
		{
			return this.ForwardTo.GetLatestFilesByIds(fileIds);
		}

		protected File[] GetLatestFilesByMasterIds_(long[] fileMasterIds)
		{
			return this.ForwardTo.GetLatestFilesByMasterIds(fileMasterIds);
		}

		protected Lnk[] GetLinksByIds_(long[] linkIds)
		{
			return this.ForwardTo.GetLinksByIds(linkIds);
		}

		/// <summary>
		/// parentIds and targetEntityClassIds are forwarded together. The class id array filters
		/// nothing here, because all filtering happens in ForwardTo.
		/// </summary>
		protected Lnk[] GetLinksByParentIds_(long[] parentIds, string[] targetEntityClassIds)
		{
			return this.ForwardTo.GetLinksByParentIds(parentIds, targetEntityClassIds);
		}

		protected Lnk[] GetLinksByTargetEntityIds_(long[] targetEntityIds)
		{
			return this.ForwardTo.GetLinksByTargetEntityIds(targetEntityIds);
		}

		/// <summary>
		/// Returns one string per link as ForwardTo gives them. This layer adds no mapping back to
		/// ids.
		/// </summary>
		protected string[] GetMetaOnLinks_(long[] linkIds)
		{
			return this.ForwardTo.GetMetaOnLinks(linkIds);
		}

		/// <summary>
		/// The NumSchmType value is forwarded unchanged.
		/// </summary>
		protected NumSchm[] GetNumberingSchemesByType_(NumSchmType nst)
		{
			return this.ForwardTo.GetNumberingSchemesByType(nst);
		}

		protected string GetRequiredWorkingFolderLocation_()
		{
			return this.ForwardTo.GetRequiredWorkingFolderLocation();
		}

		/// <summary>
		/// Revision association calls take file ids and end with releasedBiased. The "2" variant
		/// further down adds dateBiased immediately before it.
		/// </summary>
		protected FilePathArray[] GetRevisionAssociatedFilePathsByIds_(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
		{
			return this.ForwardTo.GetRevisionAssociatedFilePathsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
		}

		protected FileAssocArray[] GetRevisionFileAssociationsByIds_(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
		{
			return this.ForwardTo.GetRevisionFileAssociationsByIds(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
		}

		/// <summary>
		/// dateBiased and releasedBiased are adjacent bools and would compile if swapped. This is
		/// the only association call that carries both flags.
		/// </summary>
		protected FileAssocArray[] GetRevisionFileAssociationsByIds2_(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool dateBiased, bool releasedBiased)
		{
			return this.ForwardTo.GetRevisionFileAssociationsByIds2(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, dateBiased, releasedBiased);
		}

		protected bool GetTrackFileStatus_()
		{
			return this.ForwardTo.GetTrackFileStatus();
		}

		protected bool GetTurnOffWarningForUserGeneratedDesignVisualization_()
		{
			return this.ForwardTo.GetTurnOffWarningForUserGeneratedDesignVisualization();
		}

		protected bool GetUniqueFileNameRequired_()
		{
			return this.ForwardTo.GetUniqueFileNameRequired();
		}

		/// <summary>
		/// The limit is a uint both ways, so values from 0 to 4294967295 pass through with no
		/// conversion or clamping.
		/// </summary>
		protected uint GetWorkspaceSyncFileLimit_()
		{
			return this.ForwardTo.GetWorkspaceSyncFileLimit();
		}

		/// <summary>
		/// All three arguments are longs, so order is the only safeguard. MoveFile_(7, 3, 9)
		/// reaches ForwardTo as MoveFile(7, 3, 9), with master 7, source folder 3 and destination
		/// folder 9.
		/// </summary>
		protected void MoveFile_(long fileMasterId, long srcFolderId, long dstFolderId)
		{
			this.ForwardTo.MoveFile(fileMasterId, srcFolderId, dstFolderId);
		}

		/// <summary>
		/// Takes the folder and its new parent only. Unlike MoveFile_, it carries no source id.
		/// </summary>
		protected void MoveFolder_(long folderId, long newParentFolderId)
		{
			this.ForwardTo.MoveFolder(folderId, newParentFolderId);
		}

		/// <summary>
		/// Like MoveFile_, three longs in the order link, source parent, destination parent. This
		/// one also returns the Lnk from ForwardTo.
		/// </summary>
		protected Lnk MoveLink_(long linkId, long srcParentId, long dstParentId)
		{
			return this.ForwardTo.MoveLink(linkId, srcParentId, dstParentId);
		}

		/// <summary>
		/// size is an int forwarded unchanged, including zero or negative values. The reserved
		/// descriptions come back exactly as ForwardTo returns them.
		/// </summary>
		protected FileNmngDescr[] ReserveFileNamingDescriptions_(long fileNamingSchemeId, int size)
		{
			return this.ForwardTo.ReserveFileNamingDescriptions(fileNamingSchemeId, size);
		}

		/// <summary>
		/// No record of earlier reservations is kept here. Whatever descriptions array a rollback
		/// call passes is all that this layer sends on.
		/// </summary>
		protected void RollbackFileNamingDescriptions_(FileNmngDescr[] descriptions)
		{
			this.ForwardTo.RollbackFileNamingDescriptions(descriptions);
		}

		protected void SetBlockExplorerDesignFileCheckin_(bool blockCheckin)
		{
			this.ForwardTo.SetBlockExplorerDesignFileCheckin(blockCheckin);
		}

		protected void SetBreakDesignVisualizationLinkCommandList_(BreakDesignVisualizationLinkCommandList commandList)
		{
			this.ForwardTo.SetBreakDesignVisualizationLinkCommandList(commandList);
		}

		/// <summary>
		/// Warning and maximum are separate uints with no ordering check here. A warning of 500
		/// with a maximum of 100 reaches ForwardTo exactly as given.
		/// </summary>
		protected void SetBulkFileThreshold_(uint warningThreshold, uint maximumThreshold)
		{
			this.ForwardTo.SetBulkFileThreshold(warningThreshold, maximumThreshold);
		}

		/// <summary>
		/// Default file-naming and numbering schemes are set by id only. Nothing here confirms that
		/// the id exists.
		/// </summary>
		protected void SetDefaultFileNamingScheme_(long schemeId)
		{
			this.ForwardTo.SetDefaultFileNamingScheme(schemeId);
		}

		protected void SetDefaultNumberingScheme_(long numberingSchemeId)
		{
			this.ForwardTo.SetDefaultNumberingScheme(numberingSchemeId);
		}

		/// <summary>
		/// The DesignVisualizationAttachmentStatus value goes on with the file id and nothing is
		/// returned. Any failure surfaces only as an exception.
		/// </summary>
		protected void SetDesignVisualizationAttachmentStatusById_(long fileId, DesignVisualizationAttachmentStatus status)
		{
			this.ForwardTo.SetDesignVisualizationAttachmentStatusById(fileId, status);
		}

		protected void SetDWFPublishFolderLocation_(string location)
		{
			this.ForwardTo.SetDWFPublishFolderLocation(location);
		}

		protected void SetDWFPublishPreserveFolderHierarchy_(bool preserve)
		{
			this.ForwardTo.SetDWFPublishPreserveFolderHierarchy(preserve);
		}

		protected void SetEnableDWFAttachment_(bool enabled)
		{
			this.ForwardTo.SetEnableDWFAttachment(enabled);
		}

		protected void SetEnableItemPropertyWritebackToFiles_(bool enabled)
		{
			this.ForwardTo.SetEnableItemPropertyWritebackToFiles(enabled);
		}

		protected void SetEnforceInventorProjectFile_(bool enforce)
		{
			this.ForwardTo.SetEnforceInventorProjectFile(enforce);
		}

		protected void SetEnforceWorkingFolder_(bool enforce)
		{
			this.ForwardTo.SetEnforceWorkingFolder(enforce);
		}

		/// <summary>
		/// Returns the File object ForwardTo gives after the status change. The plural form returns
		/// one File per master id in ForwardTo's order.
		/// </summary>
		protected File SetFileStatusByMasterId_(long fileMasterId, FileStatus fileStatus)
		{
			return this.ForwardTo.SetFileStatusByMasterId(fileMasterId, fileStatus);
		}

		protected File[] SetFileStatusByMasterIds_(long[] fileMasterIds, FileStatus fileStatus)
		{
			return this.ForwardTo.SetFileStatusByMasterIds(fileMasterIds, fileStatus);
		}

		/// <summary>
		/// Location strings for the project file and the working folder pass through unchanged.
		/// Path format is not checked here.
		/// </summary>
		protected void SetInventorProjectFileLocation_(string location)
		{
			this.ForwardTo.SetInventorProjectFileLocation(location);
		}

		protected void SetRequiredWorkingFolderLocation_(string location)
		{
			this.ForwardTo.SetRequiredWorkingFolderLocation(location);
		}

		protected void SetTrackFileStatus_(bool trackStatus)
		{
			this.ForwardTo.SetTrackFileStatus(trackStatus);
		}

		protected void SetTurnOffWarningForUserGeneratedDesignVisualization_(bool enabled)
		{
			this.ForwardTo.SetTurnOffWarningForUserGeneratedDesignVisualization(enabled);
		}

		protected void SetUniqueFileNameRequired_(bool required)
		{
			this.ForwardTo.SetUniqueFileNameRequired(required);
		}

		protected void SetWorkspaceSyncFileLimit_(uint limit)
		{
			this.ForwardTo.SetWorkspaceSyncFileLimit(limit);
		}

		/// <summary>
		/// downloadTicket is out and is set only by ForwardTo. On a thrown exception the caller's
		/// variable stays unassigned.
		/// </summary>
		protected File UndoCheckoutFile_(long fileMasterId, out ByteArray downloadTicket)
		{
			return this.ForwardTo.UndoCheckoutFile(fileMasterId, out downloadTicket);
		}

		/// <summary>
		/// Void and unvoid are a pair taking the same long[] shape. Each reaches a different
		/// ForwardTo method and returns nothing.
		/// </summary>
		protected void UnvoidPropertyDefinitions_(long[] propertyDefinitions)
		{
			this.ForwardTo.UnvoidPropertyDefinitions(propertyDefinitions);
		}

		/// <summary>
		/// Three parallel arrays (ids, vault paths, association arrays) are forwarded with no
		/// length check in this layer.
		/// </summary>
		protected void UpdateFileAssociationReferences_(long[] fileIds, string[] fileVaultPaths, FileAssocParamArray[] associations)
		{
			this.ForwardTo.UpdateFileAssociationReferences(fileIds, fileVaultPaths, associations);
		}

		protected void UpdateFileNamingScheme_(FileNmngSchm scheme)
		{
			this.ForwardTo.UpdateFileNamingScheme(scheme);
		}

		/// <summary>
		/// masterIds and propValues go on as parallel arrays. This layer never matches them up
		/// itself.
		/// </summary>
		protected void UpdateFileProperties_(long[] masterIds, PropInstParamArray[] propValues)
		{
			this.ForwardTo.UpdateFileProperties(masterIds, propValues);
		}

		/// <summary>
		/// addedPropDefIds and removedPropDefIds are both long[] and would compile if swapped,
		/// which would invert the change. Keep added third and removed fourth.
		/// </summary>
		protected File[] UpdateFilePropertyDefinitions_(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment)
		{
			return this.ForwardTo.UpdateFilePropertyDefinitions(masterIds, addedPropDefIds, removedPropDefIds, comment);
		}

		/// <summary>
		/// Rename and UNC path updates each take a folder id and one string, and each returns the
		/// Folder from ForwardTo.
		/// </summary>
		protected Folder UpdateFolderName_(long folderId, string folderName)
		{
			return this.ForwardTo.UpdateFolderName(folderId, folderName);
		}

		protected Folder UpdateFolderUNCPath_(long folderId, string uncPath)
		{
			return this.ForwardTo.UpdateFolderUNCPath(folderId, uncPath);
		}

		protected Label UpdateLabel_(long labelId, string labelName, string comment)
		{
			return this.ForwardTo.UpdateLabel(labelId, labelName, comment);
		}

		/// <summary>
		/// Same as AddNumberingScheme_ with a leading schemeId. fields and toUpperCase follow in
		/// the same positions.
		/// </summary>
		protected NumSchm UpdateNumberingScheme_(long schemeId, string name, NumSchmField[] fields, bool toUpperCase)
		{
			return this.ForwardTo.UpdateNumberingScheme(schemeId, name, fields, toUpperCase);
		}

		/// <summary>
		/// Returns ForwardTo's bool directly. No default applies here when the call fails, because
		/// the exception propagates instead.
		/// </summary>
		protected bool ValidateBOMByFileId_(long fileId)
		{
			return this.ForwardTo.ValidateBOMByFileId(fileId);
		}

		protected void VoidPropertyDefinitions_(long[] propertyDefinitions)
		{
			this.ForwardTo.VoidPropertyDefinitions(propertyDefinitions);
		}

		/// <summary>
		/// The public virtual methods are the interface-facing layer. Each only calls its
		/// underscore twin, so ForwardTo is touched in exactly one place per operation. Overriding
		/// a public method changes what every caller through this type sees.
		/// </summary>
		public virtual NumSchm[] ActivateNumberingSchemes(long[] numberingSchemeIds)
		{
			return this.ActivateNumberingSchemes_(numberingSchemeIds);
		}

		/// <summary>
		/// Inside an override of a public method, calling that same public method would recurse
		/// into the override itself. Call the underscore twin to reach ForwardTo instead.
		/// </summary>
		public virtual PropDef AddComponentCustomPropertyDefinition(string name, DataType dataType)
		{
			return this.AddComponentCustomPropertyDefinition_(name, dataType);
		}

		public virtual void AddDesignVisualizationFileAttachment(long fileId, FileAssocParam attachment)
		{
			this.AddDesignVisualizationFileAttachment_(fileId, attachment);
		}

		public virtual FileNmngSchm AddFileNamingScheme(FileNmngSchm scheme)
		{
			return this.AddFileNamingScheme_(scheme);
		}

		public virtual Folder AddFolder(string name, long parentId, bool isLibrary)
		{
			return this.AddFolder_(name, parentId, isLibrary);
		}

		public virtual Label AddLabel(long folderId, string labelName, string comment)
		{
			return this.AddLabel_(folderId, labelName, comment);
		}

		public virtual Lnk AddLink(long parentId, string toEntityClassId, long toEntityId, string meta)
		{
			return this.AddLink_(parentId, toEntityClassId, toEntityId, meta);
		}

		public virtual NumSchm AddNumberingScheme(string name, NumSchmField[] fields, bool toUpperCase)
		{
			return this.AddNumberingScheme_(name, fields, toUpperCase);
		}

		/// <summary>
		/// An override of this nine-argument method should pass its parameters to AddUploadedFile_
		/// in the same order, because several of them share types and a swap compiles silently.
		/// </summary>
		public virtual File AddUploadedFile(long folderId, string fileName, string comment, System.DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClass, bool hidden, ByteArray uploadTicket)
		{
			return this.AddUploadedFile_(folderId, fileName, comment, lastWrite, associations, bom, fileClass, hidden, uploadTicket);
		}

		/// <summary>
		/// Overrides must keep all eleven parameters in order when calling CheckinUploadedFile_.
		/// The bool and string pairs listed on the protected forward are where mistakes compile
		/// unnoticed.
		/// </summary>
		public virtual File CheckinUploadedFile(long fileMasterId, string comment, bool keepCheckedOut, System.DateTime lastWrite, FileAssocParam[] associations, BOM bom, bool copyBom, string newFileName, FileClassification fileClassification, bool hidden, ByteArray uploadTicket)
		{
			return this.CheckinUploadedFile_(fileMasterId, comment, keepCheckedOut, lastWrite, associations, bom, copyBom, newFileName, fileClassification, hidden, uploadTicket);
		}

		/// <summary>
		/// An override must assign downloadTicket on every path that returns normally, as C#
		/// requires for out parameters. Passing it straight to CheckoutFile_ satisfies that rule.
		/// </summary>
		public virtual File CheckoutFile(long fileId, CheckoutFileOptions option, string machine, string localPath, string comment, out ByteArray downloadTicket)
		{
			return this.CheckoutFile_(fileId, option, machine, localPath, comment, out downloadTicket);
		}

		public virtual NumSchm[] DeactivateNumberingSchemes(long[] numberingSchemeIds)
		{
			return this.DeactivateNumberingSchemes_(numberingSchemeIds);
		}

		public virtual void DeleteComponentCustomPropertyDefinition(long propertyDefId)
		{
			this.DeleteComponentCustomPropertyDefinition_(propertyDefId);
		}

		/// <summary>
		/// The conditional and unconditional delete pairs are separate virtual methods. Overriding
		/// one leaves the other forwarding plainly.
		/// </summary>
		public virtual void DeleteFileFromFolder(long fileMasterId, long folderId)
		{
			this.DeleteFileFromFolder_(fileMasterId, folderId);
		}

		public virtual void DeleteFileFromFolderUnconditional(long fileMasterId, long folderId)
		{
			this.DeleteFileFromFolderUnconditional_(fileMasterId, folderId);
		}

		public virtual void DeleteFileNamingScheme(long schemeId)
		{
			this.DeleteFileNamingScheme_(schemeId);
		}

		public virtual void DeleteFilesFromFolder(long[] fileMasterIds, long folderId)
		{
			this.DeleteFilesFromFolder_(fileMasterIds, folderId);
		}

		public virtual void DeleteFilesFromFolderUnconditional(long[] fileMasterIds, long folderId)
		{
			this.DeleteFilesFromFolderUnconditional_(fileMasterIds, folderId);
		}

		public virtual FileDelStatus[] DeleteFileVersions(long[] fileIds)
		{
			return this.DeleteFileVersions_(fileIds);
		}

		/// <summary>
		/// An override that changes keepCount or minAge before forwarding affects only this call.
		/// The matching restriction query GetFileVersionDeleteRestrictionsByMasterIds would still
		/// see the caller's original values.
		/// </summary>
		public virtual FileDelStatus[] DeleteFileVersionsByMasterIds(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
		{
			return this.DeleteFileVersionsByMasterIds_(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
		}

		public virtual FileDelStatus[] DeleteFileVersionsByMasterIdsUnconditional(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
		{
			return this.DeleteFileVersionsByMasterIdsUnconditional_(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
		}

		public virtual FileDelStatus[] DeleteFileVersionsUnconditional(long[] fileIds)
		{
			return this.DeleteFileVersionsUnconditional_(fileIds);
		}

		public virtual void DeleteFolderHierarchy(long folderId)
		{
			this.DeleteFolderHierarchy_(folderId);
		}

		public virtual void DeleteFolderHierarchyUnconditional(long folderId)
		{
			this.DeleteFolderHierarchyUnconditional_(folderId);
		}

		public virtual void DeleteLabel(long labelId)
		{
			this.DeleteLabel_(labelId);
		}

		public virtual void DeleteLinks(long[] linkIds)
		{
			this.DeleteLinks_(linkIds);
		}

		public virtual void DeleteNumberingScheme(long numberingSchemeId)
		{
			this.DeleteNumberingScheme_(numberingSchemeId);
		}

		public virtual void DeleteNumberingSchemeUnconditional(long numberingSchemeId)
		{
			this.DeleteNumberingSchemeUnconditional_(numberingSchemeId);
		}

		/// <summary>
		/// An override must keep bookmark as ref and pass it by ref to the underscore method.
		/// Otherwise ForwardTo's updated value never reaches the caller's variable.
		/// </summary>
		public virtual FileFolder[] FindFileFoldersBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out SrchStatus searchstatus)
		{
			return this.FindFileFoldersBySearchConditions_(conditions, sortConditions, folderIds, recurseFolders, latestOnly, ref bookmark, out searchstatus);
		}

		public virtual FilePath[] FindFilePathsByDateAndChecksum(int checksum, System.DateTime createdate)
		{
			return this.FindFilePathsByDateAndChecksum_(checksum, createdate);
		}

		public virtual FilePath[] FindFilePathsByDateNameAndChecksum(string fileName, int checksum, System.DateTime createdate)
		{
			return this.FindFilePathsByDateNameAndChecksum_(fileName, checksum, createdate);
		}

		public virtual FilePath[] FindFilePathsByNameAndChecksum(string fileName, int checksum)
		{
			return this.FindFilePathsByNameAndChecksum_(fileName, checksum);
		}

		public virtual File[] FindFilesByDatesAndChecksums(int[] checksums, System.DateTime[] createDates)
		{
			return this.FindFilesByDatesAndChecksums_(checksums, createDates);
		}

		public virtual File[] FindFilesByDatesPathsAndChecksums(string[] filePaths, int[] checksums, System.DateTime[] createDates)
		{
			return this.FindFilesByDatesPathsAndChecksums_(filePaths, checksums, createDates);
		}

		public virtual File[] FindFilesByFoldersDatesNamesAndChecksums(long[] folderIds, string[] filenames, int[] checksums, System.DateTime[] createDates)
		{
			return this.FindFilesByFoldersDatesNamesAndChecksums_(folderIds, filenames, checksums, createDates);
		}

		public virtual File[] FindFilesByFoldersNamesAndChecksums(long[] folderIds, string[] filenames, int[] checksums)
		{
			return this.FindFilesByFoldersNamesAndChecksums_(folderIds, filenames, checksums);
		}

		public virtual File[] FindFilesByIds(long[] fileIds)
		{
			return this.FindFilesByIds_(fileIds);
		}

		public virtual File[] FindFilesByPathsAndChecksums(string[] filePaths, int[] checksums)
		{
			return this.FindFilesByPathsAndChecksums_(filePaths, checksums);
		}

		/// <summary>
		/// Same ref and out contract as the file-folder search. An override that reads bookmark
		/// after the call sees the value ForwardTo wrote, not the one passed in.
		/// </summary>
		public virtual File[] FindFilesBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out SrchStatus searchstatus)
		{
			return this.FindFilesBySearchConditions_(conditions, sortConditions, folderIds, recurseFolders, latestOnly, ref bookmark, out searchstatus);
		}

		public virtual Folder[] FindFoldersByIds(long[] folderIds)
		{
			return this.FindFoldersByIds_(folderIds);
		}

		public virtual Folder[] FindFoldersByPaths(string[] paths)
		{
			return this.FindFoldersByPaths_(paths);
		}

		/// <summary>
		/// The folder search carries one fewer bool than the file searches, so an override must not
		/// copy a file-search argument list over unchanged.
		/// </summary>
		public virtual Folder[] FindFoldersBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, ref string bookmark, out SrchStatus searchstatus)
		{
			return this.FindFoldersBySearchConditions_(conditions, sortConditions, folderIds, recurseFolders, ref bookmark, out searchstatus);
		}

		public virtual File[] FindInFileSetBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] fileIds, ref string bookmark, out SrchStatus searchStatus)
		{
			return this.FindInFileSetBySearchConditions_(conditions, sortConditions, fileIds, ref bookmark, out searchStatus);
		}

		public virtual Label FindLabelByName(string labelName)
		{
			return this.FindLabelByName_(labelName);
		}

		public virtual Label[] FindLabelsByNames(string[] labelNames)
		{
			return this.FindLabelsByNames_(labelNames);
		}

		public virtual File[] FindLatestFilesByMasterIds(long[] masterids)
		{
			return this.FindLatestFilesByMasterIds_(masterids);
		}

		public virtual File[] FindLatestFilesByPaths(string[] filePaths)
		{
			return this.FindLatestFilesByPaths_(filePaths);
		}

		/// <summary>
		/// Forwards all eight arguments, including the ref bookmark and out status. Both must be
		/// threaded through any override unchanged.
		/// </summary>
		public virtual Lnk[] FindLinksBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, string[] parentEntityClassIds, long[] parentIds, bool recurseFolders, string[] targetEntityClassIds, ref string bookmark, out SrchStatus searchstatus)
		{
			return this.FindLinksBySearchConditions_(conditions, sortConditions, parentEntityClassIds, parentIds, recurseFolders, targetEntityClassIds, ref bookmark, out searchstatus);
		}

		public virtual string GenerateFileNumber(long numberingSchemeId, string[] fieldInputs)
		{
			return this.GenerateFileNumber_(numberingSchemeId, fieldInputs);
		}

		public virtual string[] GenerateFileNumbers(long[] numberingSchemeIds, StringArray[] fieldInputs)
		{
			return this.GenerateFileNumbers_(numberingSchemeIds, fieldInputs);
		}

		public virtual FileNmngSchm[] GetAllFileNamingSchemes()
		{
			return this.GetAllFileNamingSchemes_();
		}

		public virtual Label[] GetAllLabels()
		{
			return this.GetAllLabels_();
		}

		public virtual FilePathArray[] GetAssociatedFilePathsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden)
		{
			return this.GetAssociatedFilePathsByIds_(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden);
		}

		/// <summary>
		/// Configuration getters reached through the interfaces return ForwardTo's live value on
		/// each call unless a subclass adds caching in an override.
		/// </summary>
		public virtual bool GetBlockExplorerDesignFileCheckin()
		{
			return this.GetBlockExplorerDesignFileCheckin_();
		}

		public virtual BOM GetBOMByFileId(long fileId)
		{
			return this.GetBOMByFileId_(fileId);
		}

		public virtual BOM[] GetBOMByFileIds(long[] fileIds)
		{
			return this.GetBOMByFileIds_(fileIds);
		}

		public virtual BreakDesignVisualizationLinkCommandList GetBreakDesignVisualizationLinkCommandList()
		{
			return this.GetBreakDesignVisualizationLinkCommandList_();
		}

		/// <summary>
		/// Returns the BlkThres from ForwardTo. The public setter SetBulkFileThreshold still takes
		/// two uints, so an override of one does not need to mirror the other's shape.
		/// </summary>
		public virtual BlkThres GetBulkFileThreshold()
		{
			return this.GetBulkFileThreshold_();
		}

		public virtual CompProp[] GetComponentProperties(long fileId, string compUID)
		{
			return this.GetComponentProperties_(fileId, compUID);
		}

		public virtual long[] GetContentSourceIdsByFileIds(long[] fileIds)
		{
			return this.GetContentSourceIdsByFileIds_(fileIds);
		}

		public virtual FileAssocArray[] GetDesignVisualizationAttachmentsByFileMasterIds(long[] fileMasterIds)
		{
			return this.GetDesignVisualizationAttachmentsByFileMasterIds_(fileMasterIds);
		}

		public virtual ByteArray[] GetDownloadTicketsByFileIds(long[] fileIds)
		{
			return this.GetDownloadTicketsByFileIds_(fileIds);
		}

		public virtual ByteArray[] GetDownloadTicketsByMasterIds(long[] masterIds)
		{
			return this.GetDownloadTicketsByMasterIds_(masterIds);
		}

		public virtual string GetDWFPublishFolderLocation()
		{
			return this.GetDWFPublishFolderLocation_();
		}

		public virtual bool GetDWFPublishPreserveFolderHierarchy()
		{
			return this.GetDWFPublishPreserveFolderHierarchy_();
		}

		public virtual PropInst[] GetEditedPropertiesByMasterIds(long[] fileMasterIds)
		{
			return this.GetEditedPropertiesByMasterIds_(fileMasterIds);
		}

		public virtual bool GetEnableDWFAttachment()
		{
			return this.GetEnableDWFAttachment_();
		}

		public virtual bool GetEnableItemPropertyWritebackToFiles()
		{
			return this.GetEnableItemPropertyWritebackToFiles_();
		}

		public virtual bool GetEnforceInventorProjectFile()
		{
			return this.GetEnforceInventorProjectFile_();
		}

		public virtual bool GetEnforceWorkingFolder()
		{
			return this.GetEnforceWorkingFolder_();
		}

		public virtual FileAssocLite[] GetFileAssociationLitesByIds(long[] fileIds, FileAssocAlg associationAlgorithm, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeLibraryFiles, bool includeRelatedDocuments, bool includeHidden)
		{
			return this.GetFileAssociationLitesByIds_(fileIds, associationAlgorithm, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeLibraryFiles, includeRelatedDocuments, includeHidden);
		}

		public virtual FileAssocRestric[] GetFileAssociationRestrictionsById(long fileId, long[] dependFileIds, long[] attachFileIds)
		{
			return this.GetFileAssociationRestrictionsById_(fileId, dependFileIds, attachFileIds);
		}

		public virtual FileAssocArray[] GetFileAssociationsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden)
		{
			return this.GetFileAssociationsByIds_(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden);
		}

		public virtual File GetFileById(long fileId)
		{
			return this.GetFileById_(fileId);
		}

		public virtual File GetFileByVersion(long fileMasterId, int versionNumber)
		{
			return this.GetFileByVersion_(fileMasterId, versionNumber);
		}

		public virtual FileDelRestric[] GetFileDeleteRestrictionsByMasterId(long fileMasterId, long folderId)
		{
			return this.GetFileDeleteRestrictionsByMasterId_(fileMasterId, folderId);
		}

		public virtual FileDelRestricArray[] GetFileDeleteRestrictionsByMasterIds(long[] fileMasterIds, long[] folderIds)
		{
			return this.GetFileDeleteRestrictionsByMasterIds_(fileMasterIds, folderIds);
		}

		public virtual FileFolder[] GetFileFoldersByLabelId(long labelId)
		{
			return this.GetFileFoldersByLabelId_(labelId);
		}

		public virtual FileRenameRestric[] GetFileRenameRestrictionsByMasterId(long fileMasterId, string newFileName)
		{
			return this.GetFileRenameRestrictionsByMasterId_(fileMasterId, newFileName);
		}

		public virtual FileRenameRestricArray[] GetFileRenameRestrictionsByMasterIds(long[] fileMasterIds, string[] newFileNames)
		{
			return this.GetFileRenameRestrictionsByMasterIds_(fileMasterIds, newFileNames);
		}

		public virtual FileArray[] GetFilesByHistoryType(long[] filesIds, FileHistoryTypeOptions option)
		{
			return this.GetFilesByHistoryType_(filesIds, option);
		}

		public virtual File[] GetFilesByIds(long[] fileIds)
		{
			return this.GetFilesByIds_(fileIds);
		}

		public virtual File[] GetFilesByMasterId(long fileMasterId)
		{
			return this.GetFilesByMasterId_(fileMasterId);
		}

		public virtual FileArray[] GetFilesByMasterIds(long[] fileMasterIds)
		{
			return this.GetFilesByMasterIds_(fileMasterIds);
		}

		/// <summary>
		/// Forwards the two parallel arrays as they are. An override that filters one array must
		/// filter the other the same way to keep positions paired.
		/// </summary>
		public virtual File[] GetFilesByVersions(long[] fileMasterIds, int[] versionNumbers)
		{
			return this.GetFilesByVersions_(fileMasterIds, versionNumbers);
		}

		public virtual DocRestricArray[] GetFileStatusSetRestrictionsByMasterIds(long[] fileMasterIds, FileStatus fileStatus)
		{
			return this.GetFileStatusSetRestrictionsByMasterIds_(fileMasterIds, fileStatus);
		}

		public virtual FileDelRestricEx[] GetFileVersionDeleteRestrictionsByFileIds(long[] fileIds)
		{
			return this.GetFileVersionDeleteRestrictionsByFileIds_(fileIds);
		}

		public virtual FileDelRestricEx[] GetFileVersionDeleteRestrictionsByMasterIds(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment)
		{
			return this.GetFileVersionDeleteRestrictionsByMasterIds_(fileMasterIds, deleteUncontrolledVersions, keepCount, minAge, comment);
		}

		public virtual string GetFilterConfigXml()
		{
			return this.GetFilterConfigXml_();
		}

		public virtual Folder GetFolderById(long folderId)
		{
			return this.GetFolderById_(folderId);
		}

		public virtual Folder GetFolderByPath(string path)
		{
			return this.GetFolderByPath_(path);
		}

		public virtual FolderDelRestric[] GetFolderDeleteRestrictionsById(long folderId)
		{
			return this.GetFolderDeleteRestrictionsById_(folderId);
		}

		public virtual FolderDelRestricArray[] GetFolderDeleteRestrictionsByIds(long[] folderIds)
		{
			return this.GetFolderDeleteRestrictionsByIds_(folderIds);
		}

		public virtual long[] GetFolderIdsByParentIds(long[] parentFolderIds, bool recurse)
		{
			return this.GetFolderIdsByParentIds_(parentFolderIds, recurse);
		}

		public virtual DocRestric[] GetFolderMoveRestrictions(long folderId, long newParentFolderId)
		{
			return this.GetFolderMoveRestrictions_(folderId, newParentFolderId);
		}

		public virtual DocRestric[] GetFolderRenameRestrictions(long folderId, string newFolderName)
		{
			return this.GetFolderRenameRestrictions_(folderId, newFolderName);
		}

		public virtual Folder GetFolderRoot()
		{
			return this.GetFolderRoot_();
		}

		public virtual Folder[] GetFoldersByFileMasterId(long fileMasterId)
		{
			return this.GetFoldersByFileMasterId_(fileMasterId);
		}

		public virtual FolderArray[] GetFoldersByFileMasterIds(long[] fileMasterIds)
		{
			return this.GetFoldersByFileMasterIds_(fileMasterIds);
		}

		public virtual Folder[] GetFoldersByIds(long[] folderIds)
		{
			return this.GetFoldersByIds_(folderIds);
		}

		public virtual Folder[] GetFoldersByParentId(long parentFolderId, bool recurse)
		{
			return this.GetFoldersByParentId_(parentFolderId, recurse);
		}

		public virtual FolderArray[] GetFoldersByParentIds(long[] parentFolderIds, bool recurse)
		{
			return this.GetFoldersByParentIds_(parentFolderIds, recurse);
		}

		public virtual Folder[] GetFoldersByPaths(string[] paths)
		{
			return this.GetFoldersByPaths_(paths);
		}

		public virtual string GetInventorProjectFileLocation()
		{
			return this.GetInventorProjectFileLocation_();
		}

		public virtual FilePathArray[] GetLatestAssociatedFilePathsByMasterIds(long[] fileMasterIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
		{
			return this.GetLatestAssociatedFilePathsByMasterIds_(fileMasterIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
		}

		public virtual FilePath[] GetLatestDuplicateFilePaths()
		{
			return this.GetLatestDuplicateFilePaths_();
		}

		public virtual FileAssocArray[] GetLatestFileAssociationsByMasterIds(long[] fileMasterIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
		{
			return this.GetLatestFileAssociationsByMasterIds_(fileMasterIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
		}

		public virtual File GetLatestFileByMasterId(long fileMasterId)
		{
			return this.GetLatestFileByMasterId_(fileMasterId);
		}

		public virtual long[] GetLatestFileIdsByFoldersIds(long[] folderIds, bool includeHidden)
		{
			return this.GetLatestFileIdsByFoldersIds_(folderIds, includeHidden);
		}

		public virtual long[] GetLatestFileIdsByIds(long[] fileIds)
		{
			return this.GetLatestFileIdsByIds_(fileIds);
		}

		public virtual FilePathArray[] GetLatestFilePathsByNames(string[] fileNames)
		{
			return this.GetLatestFilePathsByNames_(fileNames);
		}

		public virtual File[] GetLatestFilesByFolderId(long folderId, bool includeHidden)
		{
			return this.GetLatestFilesByFolderId_(folderId, includeHidden);
		}

		public virtual FileArray[] GetLatestFilesByFolderIds(long[] folderIds, bool includeHidden)
		{
			return this.GetLatestFilesByFolderIds_(folderIds, includeHidden);
		}

		public virtual File[] GetLatestFilesByIds(long[] fileIds)
		{
			return this.GetLatestFilesByIds_(fileIds);
		}

		public virtual File[] GetLatestFilesByMasterIds(long[] fileMasterIds)
		{
			return this.GetLatestFilesByMasterIds_(fileMasterIds);
		}

		public virtual Lnk[] GetLinksByIds(long[] linkIds)
		{
			return this.GetLinksByIds_(linkIds);
		}

		public virtual Lnk[] GetLinksByParentIds(long[] parentIds, string[] targetEntityClassIds)
		{
			return this.GetLinksByParentIds_(parentIds, targetEntityClassIds);
		}

		public virtual Lnk[] GetLinksByTargetEntityIds(long[] targetEntityIds)
		{
			return this.GetLinksByTargetEntityIds_(targetEntityIds);
		}

		public virtual string[] GetMetaOnLinks(long[] linkIds)
		{
			return this.GetMetaOnLinks_(linkIds);
		}

		public virtual NumSchm[] GetNumberingSchemesByType(NumSchmType nst)
		{
			return this.GetNumberingSchemesByType_(nst);
		}

		public virtual string GetRequiredWorkingFolderLocation()
		{
			return this.GetRequiredWorkingFolderLocation_();
		}

		public virtual FilePathArray[] GetRevisionAssociatedFilePathsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
		{
			return this.GetRevisionAssociatedFilePathsByIds_(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
		}

		public virtual FileAssocArray[] GetRevisionFileAssociationsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased)
		{
			return this.GetRevisionFileAssociationsByIds_(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, releasedBiased);
		}

		public virtual FileAssocArray[] GetRevisionFileAssociationsByIds2(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool dateBiased, bool releasedBiased)
		{
			return this.GetRevisionFileAssociationsByIds2_(fileIds, parentAssociationType, parentRecurse, childAssociationType, childRecurse, includeRelatedDocuments, includeHidden, dateBiased, releasedBiased);
		}

		public virtual bool GetTrackFileStatus()
		{
			return this.GetTrackFileStatus_();
		}

		public virtual bool GetTurnOffWarningForUserGeneratedDesignVisualization()
		{
			return this.GetTurnOffWarningForUserGeneratedDesignVisualization_();
		}

		public virtual bool GetUniqueFileNameRequired()
		{
			return this.GetUniqueFileNameRequired_();
		}

		public virtual uint GetWorkspaceSyncFileLimit()
		{
			return this.GetWorkspaceSyncFileLimit_();
		}

		/// <summary>
		/// Overriding MoveFile and changing the folder order before calling MoveFile_ would reverse
		/// the move with no compile error, because all three ids are longs.
		/// </summary>
		public virtual void MoveFile(long fileMasterId, long srcFolderId, long dstFolderId)
		{
			this.MoveFile_(fileMasterId, srcFolderId, dstFolderId);
		}

		public virtual void MoveFolder(long folderId, long newParentFolderId)
		{
			this.MoveFolder_(folderId, newParentFolderId);
		}

		public virtual Lnk MoveLink(long linkId, long srcParentId, long dstParentId)
		{
			return this.MoveLink_(linkId, srcParentId, dstParentId);
		}

		/// <summary>
		/// Reservation and rollback are independent virtual methods. An override of one does not
		/// change how the other forwards.
		/// </summary>
		public virtual FileNmngDescr[] ReserveFileNamingDescriptions(long fileNamingSchemeId, int size)
		{
			return this.ReserveFileNamingDescriptions_(fileNamingSchemeId, size);
		}

		public virtual void RollbackFileNamingDescriptions(FileNmngDescr[] descriptions)
		{
			this.RollbackFileNamingDescriptions_(descriptions);
		}

		public virtual void SetBlockExplorerDesignFileCheckin(bool blockCheckin)
		{
			this.SetBlockExplorerDesignFileCheckin_(blockCheckin);
		}

		public virtual void SetBreakDesignVisualizationLinkCommandList(BreakDesignVisualizationLinkCommandList commandList)
		{
			this.SetBreakDesignVisualizationLinkCommandList_(commandList);
		}

		/// <summary>
		/// An override that wants to enforce a warning-to-maximum relation must do so here before
		/// calling SetBulkFileThreshold_, since no such check exists along this path.
		/// </summary>
		public virtual void SetBulkFileThreshold(uint warningThreshold, uint maximumThreshold)
		{
			this.SetBulkFileThreshold_(warningThreshold, maximumThreshold);
		}

		public virtual void SetDefaultFileNamingScheme(long schemeId)
		{
			this.SetDefaultFileNamingScheme_(schemeId);
		}

		public virtual void SetDefaultNumberingScheme(long numberingSchemeId)
		{
			this.SetDefaultNumberingScheme_(numberingSchemeId);
		}

		public virtual void SetDesignVisualizationAttachmentStatusById(long fileId, DesignVisualizationAttachmentStatus status)
		{
			this.SetDesignVisualizationAttachmentStatusById_(fileId, status);
		}

		public virtual void SetDWFPublishFolderLocation(string location)
		{
			this.SetDWFPublishFolderLocation_(location);
		}

		public virtual void SetDWFPublishPreserveFolderHierarchy(bool preserve)
		{
			this.SetDWFPublishPreserveFolderHierarchy_(preserve);
		}

		public virtual void SetEnableDWFAttachment(bool enabled)
		{
			this.SetEnableDWFAttachment_(enabled);
		}

		public virtual void SetEnableItemPropertyWritebackToFiles(bool enabled)
		{
			this.SetEnableItemPropertyWritebackToFiles_(enabled);
		}

		public virtual void SetEnforceInventorProjectFile(bool enforce)
		{
			this.SetEnforceInventorProjectFile_(enforce);
		}

		public virtual void SetEnforceWorkingFolder(bool enforce)
		{
			this.SetEnforceWorkingFolder_(enforce);
		}

		public virtual File SetFileStatusByMasterId(long fileMasterId, FileStatus fileStatus)
		{
			return this.SetFileStatusByMasterId_(fileMasterId, fileStatus);
		}

		public virtual File[] SetFileStatusByMasterIds(long[] fileMasterIds, FileStatus fileStatus)
		{
			return this.SetFileStatusByMasterIds_(fileMasterIds, fileStatus);
		}

		public virtual void SetInventorProjectFileLocation(string location)
		{
			this.SetInventorProjectFileLocation_(location);
		}

		public virtual void SetRequiredWorkingFolderLocation(string location)
		{
			this.SetRequiredWorkingFolderLocation_(location);
		}

		public virtual void SetTrackFileStatus(bool trackStatus)
		{
			this.SetTrackFileStatus_(trackStatus);
		}

		public virtual void SetTurnOffWarningForUserGeneratedDesignVisualization(bool enabled)
		{
			this.SetTurnOffWarningForUserGeneratedDesignVisualization_(enabled);
		}

		public virtual void SetUniqueFileNameRequired(bool required)
		{
			this.SetUniqueFileNameRequired_(required);
		}

		public virtual void SetWorkspaceSyncFileLimit(uint limit)
		{
			this.SetWorkspaceSyncFileLimit_(limit);
		}

		/// <summary>
		/// Like CheckoutFile, an override must assign downloadTicket before any normal return.
		/// Forwarding it to UndoCheckoutFile_ does so.
		/// </summary>
		public virtual File UndoCheckoutFile(long fileMasterId, out ByteArray downloadTicket)
		{
			return this.UndoCheckoutFile_(fileMasterId, out downloadTicket);
		}

		public virtual void UnvoidPropertyDefinitions(long[] propertyDefinitions)
		{
			this.UnvoidPropertyDefinitions_(propertyDefinitions);
		}

		public virtual void UpdateFileAssociationReferences(long[] fileIds, string[] fileVaultPaths, FileAssocParamArray[] associations)
		{
			this.UpdateFileAssociationReferences_(fileIds, fileVaultPaths, associations);
		}

		public virtual void UpdateFileNamingScheme(FileNmngSchm scheme)
		{
			this.UpdateFileNamingScheme_(scheme);
		}

		public virtual void UpdateFileProperties(long[] masterIds, PropInstParamArray[] propValues)
		{
			this.UpdateFileProperties_(masterIds, propValues);
		}

		public virtual File[] UpdateFilePropertyDefinitions(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment)
		{
			return this.UpdateFilePropertyDefinitions_(masterIds, addedPropDefIds, removedPropDefIds, comment);
		}

		public virtual Folder UpdateFolderName(long folderId, string folderName)
		{
			return this.UpdateFolderName_(folderId, folderName);
		}

		public virtual Folder UpdateFolderUNCPath(long folderId, string uncPath)
		{
			return this.UpdateFolderUNCPath_(folderId, uncPath);
		}

		public virtual Label UpdateLabel(long labelId, string labelName, string comment)
		{
			return this.UpdateLabel_(labelId, labelName, comment);
		}

		public virtual NumSchm UpdateNumberingScheme(long schemeId, string name, NumSchmField[] fields, bool toUpperCase)
		{
			return this.UpdateNumberingScheme_(schemeId, name, fields, toUpperCase);
		}

		public virtual bool ValidateBOMByFileId(long fileId)
		{
			return this.ValidateBOMByFileId_(fileId);
		}

		/// <summary>
		/// As with every public method in this class, it returns after its underscore twin returns.
		/// Any exception from ForwardTo reaches the caller unchanged.
		/// </summary>
		public virtual void VoidPropertyDefinitions(long[] propertyDefinitions)
		{
			this.VoidPropertyDefinitions_(propertyDefinitions);
		}
	}

}
