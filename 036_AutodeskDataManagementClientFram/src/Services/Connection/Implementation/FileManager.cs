/*
 * Carries out the file operations of a connection through its document web service. It reads file
 * versions and their folders by id, gathers associations, acquires files by checking out and
 * downloading, uploads by adding or checking in, and undoes checkouts. Overloads that take a local
 * path open or create that file and forward to the stream overloads. Content goes up through
 * Upload, which deflates each part with Compress. Batch lookups drop duplicate ids and return
 * early on empty input, without a server call. AcquireFiles and UploadFiles catch each file's
 * exception and record it in that file's result, then go on with the next file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation
{
    using File = Autodesk.Connectivity.WebServices.File;
    using Folder = Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder;

    /// <summary>
    /// The files of a connection: reading file versions, their folders and associations,
    /// downloading and checking out, adding and checking in.
    /// </summary>
    internal class FileManager : IFileManagerInternal
    {
        private readonly Currency.Connections.Connection m_connection;

        public FileManager(Currency.Connections.Connection connection)
        {
            m_connection = connection;
        }

        private DocumentService DocumentService
        {
            // Looked up through the connection on every access.
            get { return m_connection.WebServiceManager.DocumentService; }
        }

        /// <summary>
        /// Gives each file the folder it is in; one server call for all folders.
        /// </summary>
        public void LoadParentFolders(IEnumerable<FileIteration> files)
        {
            // Null files are dropped and folder ids deduplicated; e.g. three files in two folders
            // cost one call for two ids.
            var fileList = files.Where(f => f != null).ToList();
            var folderIds = fileList.Select(f => f.FolderId).Distinct().ToArray();
            if (folderIds.Length == 0)
                return;

            var folders = DocumentService.GetFoldersByIds(folderIds)
                .Where(f => f != null)
                .ToDictionary(f => f.Id, f => new Folder(m_connection, f));
            foreach (FileIteration file in fileList)
            {
                Folder folder;
                // A file whose folder was not returned keeps its Parent as it was.
                if (folders.TryGetValue(file.FolderId, out folder))
                    file.Parent = folder;
            }
        }

        public IDictionary<long, FileIteration> GetFilesByIterationIds(IEnumerable<long> fileIds)
        {
            // Results are keyed by the id of each returned file; ids the server did not return are
            // absent.
            var ids = fileIds.Distinct().ToArray();
            var result = new Dictionary<long, FileIteration>();
            if (ids.Length == 0)
                return result;
            foreach (File file in DocumentService.GetFilesByIds(ids).Where(f => f != null))
                result[file.Id] = new FileIteration(m_connection, file);
            return result;
        }

        /// <summary>
        /// For each iteration id, the latest version of its file.
        /// </summary>
        public IDictionary<long, FileIteration> GetLatestFilesByIterationIds(IEnumerable<long> fileIds)
        {
            // Two steps: iteration ids to file versions, then their master ids to the latest
            // version.
            var files = GetFilesByIterationIds(fileIds);
            var result = new Dictionary<long, FileIteration>();
            if (files.Count == 0)
                return result;

            // Distinct master ids: e.g. iteration ids 10 and 11 of the same file ask for one
            // latest version, and both keys map to the same FileIteration.
            var masterIds = files.Values.Select(f => f.EntityMasterId).Distinct().ToArray();
            var latestByMasterId = DocumentService.GetLatestFilesByMasterIds(masterIds)
                .Where(f => f != null)
                .ToDictionary(f => f.MasterId, f => new FileIteration(m_connection, f));
            foreach (var pair in files)
            {
                FileIteration latest;
                // Ids whose file has no latest version returned are left out of the result.
                if (latestByMasterId.TryGetValue(pair.Value.EntityMasterId, out latest))
                    result[pair.Key] = latest;
            }
            return result;
        }

        /// <summary>
        /// Runs the operations the settings' model worked out: checks files out and downloads
        /// them to their local paths.
        /// </summary>
        public AcquireFilesResults AcquireFiles(AcquireFilesSettings settings)
        {
            // The settings are attached to a model, whose snapshot yields the operations to run.
            var snapshot = AcquireFilesModel.AttachToSettings(settings).GetSnapshot();
            var results = new List<FileAcquisitionResult>();
            foreach (IFileAcquisitionOperation operation in snapshot.GetFileOperations())
            {
                var option = operation.AcquisitionOption;
                // Files out of scope or set to NoAction are reported Skipped without any server
                // call.
                if (operation.FileOutOfScope || option == AcquireFilesSettings.AcquisitionOption.NoAction)
                {
                    results.Add(new FileAcquisitionResult(operation.File, operation.LocalPath, option, FileAcquisitionResult.AcquisitionStatus.Skipped));
                    continue;
                }
                try
                {
                    FileIteration file = operation.File;
                    ByteArray downloadTicket = null;
                    // The option is a flag set, so checkout and download are tested bit by bit and
                    // can both apply.
                    if ((option & AcquireFilesSettings.AcquisitionOption.Checkout) == AcquireFilesSettings.AcquisitionOption.Checkout)
                    {
                        // The checkout is recorded against the directory of the local file, or an
                        // empty string when there is no local path.
                        string localFolder = operation.LocalPath == null ? string.Empty : Path.GetDirectoryName(operation.LocalPath.FullPath);
                        File checkedOut = DocumentService.CheckoutFile(file.EntityIterationId, CheckoutFileOptions.Master,
                            Environment.MachineName, localFolder, settings.CheckoutComment, out downloadTicket);
                        // Later steps use the checked-out version returned by the server; the
                        // checkout's download ticket is passed to the download below and stays
                        // null without a checkout.
                        file = new FileIteration(m_connection, checkedOut);
                    }
                    // A download needs a local path; File.Create overwrites any file already
                    // there.
                    if ((option & AcquireFilesSettings.AcquisitionOption.Download) == AcquireFilesSettings.AcquisitionOption.Download && operation.LocalPath != null)
                    {
                        using (Stream output = System.IO.File.Create(operation.LocalPath.FullPath))
                            file.DownloadFileInParts(output, true, downloadTicket);
                    }
                    // The result keeps the requested file alongside the acquired version, with no
                    // reference updates.
                    results.Add(new FileAcquisitionResult(operation.File, operation.LocalPath, option, file, Enumerable.Empty<FileReferenceUpdateStatus>()));
                }
                catch (Exception ex)
                {
                    // The exception is stored in this file's result, and the loop goes on with the
                    // next operation.
                    results.Add(new FileAcquisitionResult(operation.File, operation.LocalPath, option, ex));
                }
            }
            return new AcquireFilesResults(results);
        }

        public Task<AcquireFilesResults> AcquireFilesAsync(AcquireFilesSettings settings)
        {
            // Runs the synchronous method on a task; exceptions outside the per-file catch surface
            // through the task.
            return Task.Factory.StartNew(() => AcquireFiles(settings));
        }

        /// <summary>
        /// Adds each local file under the vault folder that matches its place below the local
        /// folder; a file that exists there and is checked out to this user is checked in.
        /// </summary>
        public UploadFilesResults UploadFiles(UploadFilesSettings settings)
        {
            var results = new List<FileUploadResult>();
            foreach (FilePathAbsolute localPath in settings.InitialFilesToUpload)
            {
                try
                {
                    // Example: LocalPath C:\work and file C:\work\sub\a.txt give "sub/a.txt". This
                    // takes each path to start with settings.LocalPath.
                    string relative = localPath.FullPath.Substring(settings.LocalPath.FullPath.Length).TrimStart('\\', '/').Replace('\\', '/');
                    // Continuing the example, VaultPath "$/A/" gives "$/A/sub/a.txt", and the
                    // folder below becomes "$/A/sub".
                    string vaultFilePath = settings.VaultPath.FullPath.TrimEnd('/') + "/" + relative;
                    string vaultFolderPath = vaultFilePath.Substring(0, vaultFilePath.LastIndexOf('/'));

                    // Only a returned file with a positive Id counts as existing; otherwise the
                    // file is added as new.
                    File existing = DocumentService.FindLatestFilesByPaths(new[] { vaultFilePath }).FirstOrDefault(f => f != null && f.Id > 0);
                    FileIteration uploaded;
                    if (existing != null)
                    {
                        var existingFile = new FileIteration(m_connection, existing);
                        // Checks in the new content without keeping it checked out, keeping the
                        // existing file class and hidden flag.
                        uploaded = CheckinFile(existingFile, settings.Comment, false, null, null, false, null, existing.FileClass, existing.Hidden, localPath);
                    }
                    else
                    {
                        // The target folder is looked up by path; no folder is created here.
                        var folder = new Folder(m_connection, DocumentService.GetFolderByPath(vaultFolderPath));
                        // New files are added with classification None, not hidden, and without
                        // associations or a BOM.
                        uploaded = AddFile(folder, settings.Comment, null, null, FileClassification.None, false, localPath);
                    }
                    results.Add(new FileUploadResult(localPath, FileUploadResult.UploadStatus.Success, uploaded));
                }
                catch (Exception ex)
                {
                    results.Add(new FileUploadResult(localPath, ex));
                }
            }
            return new UploadFilesResults(results);
        }

        /// <summary>
        /// Rewrites the references inside each downloaded file to where its children are now.
        /// </summary>
        public IDictionary<FileIteration, IEnumerable<FileReferenceUpdateStatus>> UpdateFileReferences(UpdateFileReferencesModel updateRefModel,
            IDictionary<FileIteration, FilePathAbsolute> filesAndLocalPaths)
        {
            var result = new Dictionary<FileIteration, IEnumerable<FileReferenceUpdateStatus>>();
            foreach (var pair in filesAndLocalPaths)
                result[pair.Key] = updateRefModel.UpdateRefsInLocalFile(pair.Key, pair.Value, updateRefModel.GetRefsToUpdate(pair.Key));
            return result;
        }

        public IEnumerable<FileAssocLite> GetFileAssociationLites(IEnumerable<long> fileIterationIds, IFileRelationshipGatheringSettingsReadOnly settings)
        {
            var ids = fileIterationIds.Distinct().ToArray();
            if (ids.Length == 0)
                return Enumerable.Empty<FileAssocLite>();

            // Parents and children are asked for only when included, otherwise with type None; a
            // null response becomes an empty array.
            return DocumentService.GetFileAssociationLitesByIds(ids, GetAssociationAlgorithm(settings),
                settings.IncludeParents ? GetAssociationType(settings) : FileAssociationTypeEnum.None, settings.RecurseParents,
                settings.IncludeChildren ? GetAssociationType(settings) : FileAssociationTypeEnum.None, settings.RecurseChildren,
                settings.IncludeLibraryContents, settings.IncludeRelatedDocumentation, settings.IncludeHiddenEntities)
                ?? new FileAssocLite[0];
        }

        /// <summary>
        /// The associations of the files as relationships between file versions: the child
        /// associations the settings ask for.
        /// </summary>
        public IEnumerable<FileRelationship> GetFileAssociations(IEnumerable<long> fileIterationIds, IFileRelationshipGatheringSettingsReadOnly settings)
        {
            var files = GetFilesByIterationIds(fileIterationIds).Values.ToList();
            // Only child dependencies are gathered; attachments are kept only when the settings
            // include them, and ToList makes the result a fixed list.
            return files.GetChildDependencies(settings.RecurseChildren, settings.IncludeHiddenEntities, settings.VersionGatheringOption)
                .SelectMany(pair => pair.Value)
                .Where(r => settings.IncludeAttachments || !r.IsAttachment)
                .ToList();
        }

        public FileIteration AddFile(Folder parent, string comment, FileAssocParam[] associations, BOM bom, FileClassification classification, bool hidden, FilePathAbsolute localPathWithFileName)
        {
            // The stream stays open during the upload; the name and UTC last write time come from
            // the local file.
            using (Stream contents = System.IO.File.OpenRead(localPathWithFileName.FullPath))
                return AddFile(parent, Path.GetFileName(localPathWithFileName.FullPath), comment, System.IO.File.GetLastWriteTimeUtc(localPathWithFileName.FullPath),
                    associations, bom, classification, hidden, contents);
        }

        public FileIteration AddFile(Folder parent, string filename, string comment, DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClassification, bool hidden, Stream contents)
        {
            // The content is uploaded first; its ticket then lets the server add the file.
            ByteArray uploadTicket = Upload(contents, filename);
            File added = DocumentService.AddUploadedFile(parent.Id, filename, comment, lastWrite, associations, bom, fileClassification, hidden, uploadTicket);
            return new FileIteration(m_connection, parent, added);
        }

        public FileIteration AddFileWithBehaviors(Folder parent, string comment, FileAssocParam[] associations, BOM bom, FileClassification classification, bool hidden,
            FileIteration copyBehaviorsFromFile, FilePathAbsolute localPathWithFileName)
        {
            using (Stream contents = System.IO.File.OpenRead(localPathWithFileName.FullPath))
                return AddFileWithBehaviors(parent, Path.GetFileName(localPathWithFileName.FullPath), comment, System.IO.File.GetLastWriteTimeUtc(localPathWithFileName.FullPath),
                    associations, bom, classification, hidden, copyBehaviorsFromFile, contents);
        }

        /// <summary>
        /// Adds the file and gives it the category of the file to copy behaviors from.
        /// </summary>
        public FileIteration AddFileWithBehaviors(Folder parent, string filename, string comment, DateTime lastWrite, FileAssocParam[] associations, BOM bom,
            FileClassification fileClassification, bool hidden, FileIteration copyBehaviorsFromFile, Stream contents)
        {
            FileIteration added = AddFile(parent, filename, comment, lastWrite, associations, bom, fileClassification, hidden, contents);
            // Without a source file or a category, the added version is returned as it is.
            if (copyBehaviorsFromFile == null || copyBehaviorsFromFile.Category == null)
                return added;

            // The category is set in a second call after the add, using the same comment.
            File[] updated = m_connection.WebServiceManager.DocumentServiceExtensions.UpdateFileCategories(
                new[] { added.EntityMasterId }, new[] { copyBehaviorsFromFile.Category.ID }, comment);
            // If the category update returns nothing, the version from the add is returned.
            return updated != null && updated.Length > 0 ? new FileIteration(m_connection, parent, updated[0]) : added;
        }

        public FileIteration CheckinFile(FileIteration file, string comment, bool keepCheckedOut, FileAssocParam[] associations, BOM bom, bool copyBom, string newFileName,
            FileClassification classification, bool hidden, FilePathAbsolute filePath = null)
        {
            string path = filePath != null ? filePath.FullPath : null;
            // Without a path no content is sent and the current UTC time is used as the last write
            // time.
            if (path == null)
                return CheckinFile(file, comment, keepCheckedOut, DateTime.UtcNow, associations, bom, copyBom, newFileName, classification, hidden, (Stream)null);
            using (Stream contents = System.IO.File.OpenRead(path))
                return CheckinFile(file, comment, keepCheckedOut, System.IO.File.GetLastWriteTimeUtc(path), associations, bom, copyBom, newFileName, classification, hidden, contents);
        }

        /// <summary>
        /// Checks the file in with the given content; without content the version keeps the
        /// content it was checked out with.
        /// </summary>
        public FileIteration CheckinFile(FileIteration file, string comment, bool keepCheckedOut, DateTime lastWrite, FileAssocParam[] associations, BOM bom, bool copyBom,
            string newFileName, FileClassification classification, bool hidden, Stream contents)
        {
            // A null stream means no upload ticket; the name is newFileName or, when that is null,
            // the current name.
            ByteArray uploadTicket = contents == null ? null : Upload(contents, newFileName ?? file.EntityName);
            File checkedIn = DocumentService.CheckinUploadedFile(file.EntityMasterId, comment, keepCheckedOut, lastWrite, associations, bom, copyBom,
                newFileName ?? file.EntityName, classification, hidden, uploadTicket);
            return new FileIteration(m_connection, checkedIn);
        }

        public FileIteration UndoCheckoutFile(FileIteration file, Stream outputStream = null)
        {
            ByteArray downloadTicket;
            File undone = DocumentService.UndoCheckoutFile(file.EntityMasterId, out downloadTicket);
            var result = new FileIteration(m_connection, undone);
            // Content is downloaded only when an output stream was given, using the ticket the
            // undo returned.
            if (outputStream != null)
                result.DownloadFileInParts(outputStream, true, downloadTicket);
            return result;
        }

        public FileIteration UndoCheckoutFile(FileIteration file, FilePathAbsolute localFilePath)
        {
            if (localFilePath == null)
                return UndoCheckoutFile(file, (Stream)null);
            // File.Create truncates or creates the local file before the content is written to it.
            using (Stream output = System.IO.File.Create(localFilePath.FullPath))
                return UndoCheckoutFile(file, output);
        }

        private ByteArray Upload(Stream contents, string fileName)
        {
            // The connection's part size is cast to int, and Compress is handed over as the
            // per-part compressor.
            return FileManagerUtil.UploadFile(m_connection, contents, fileName, (int)m_connection.PartSizeInBytes, Compress);
        }

        /// <summary>
        /// Deflates the next size bytes of the stream for an upload part.
        /// </summary>
        private static MemoryStream Compress(Stream input, int size)
        {
            var output = new MemoryStream();
            // The true argument leaves the MemoryStream open, so disposing the DeflateStream
            // flushes the compressed data without closing output.
            using (var deflate = new System.IO.Compression.DeflateStream(output, System.IO.Compression.CompressionMode.Compress, true))
            {
                var buffer = new byte[81920];
                int remaining = size;
                int read;
                // Reads until size bytes are consumed or the input ends, never asking for more
                // than the buffer or what remains.
                while (remaining > 0 && (read = input.Read(buffer, 0, Math.Min(buffer.Length, remaining))) > 0)
                {
                    deflate.Write(buffer, 0, read);
                    remaining -= read;
                }
            }
            // Rewound so the caller reads the compressed part from its start.
            output.Position = 0;
            return output;
        }

        private static FileAssocAlg GetAssociationAlgorithm(IFileRelationshipGatheringSettingsReadOnly settings)
        {
            // Latest gives LatestConsumable when release biased, else LatestTip. Revision prefers
            // RevisionConsumable over RevisionDate over RevisionTip. Any other option gives
            // Actual.
            switch (settings.VersionGatheringOption)
            {
                case VersionGatheringOption.Latest:
                    return settings.ReleaseBiased ? FileAssocAlg.LatestConsumable : FileAssocAlg.LatestTip;
                case VersionGatheringOption.Revision:
                    return settings.ReleaseBiased ? FileAssocAlg.RevisionConsumable : settings.DateBiased ? FileAssocAlg.RevisionDate : FileAssocAlg.RevisionTip;
                default:
                    return FileAssocAlg.Actual;
            }
        }

        private static FileAssociationTypeEnum GetAssociationType(IFileRelationshipGatheringSettingsReadOnly settings)
        {
            // Attachments widen the association type from Dependency to All.
            return settings.IncludeAttachments ? FileAssociationTypeEnum.All : FileAssociationTypeEnum.Dependency;
        }
    }
}
