using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using File = Autodesk.Connectivity.WebServices.File;
using FileTransferHeader = Autodesk.Connectivity.WebServices.FileTransferHeader;

namespace Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods
{
    /// <summary>
    /// Static helper class intended to serve as extension methods for various classes that related to files.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public static class FileExtensionMethods
    {
        private const string ROOT_DIR = "$";

        #region Public Methods

        /// <summary>
        /// Function to return an array of FileMaster ids.
        /// </summary>
        /// <param name="files">
        /// The files whose FileMaster ids will be collected.
        /// </param>
        /// <returns>
        /// An array of FileMaster ids of the Files.
        /// Returned in the order they are found in the file array.
        /// </returns>
        public static long[] GetFileMasterIds(this IEnumerable<FileIteration> files)
        {
            var lAssocList = new List<long>();
            foreach (var currFile in files)
            {
                lAssocList.Add(currFile.EntityMasterId);
            }
            return lAssocList.ToArray();
        }

        /// <summary>
        /// Gets a collection of Download Tickets for the specified files.
        /// </summary>
        /// <remarks>
        /// The search will not include any recursive dependencies.
        /// </remarks>
        /// <param name="files">
        /// The enumerable collection of <see cref="FileIteration"/>s Download Tickets need to be fetched for.
        /// </param>
        /// <param name="vltConn">
        /// The Vault connection (<see cref="Connection"/>).
        /// </param>
        /// <returns>
        /// An dictionary of <see cref="FileIteration"/> and associated Download Tickets 
        /// (<see cref="ByteArray"/>) for the specified files.
        /// </returns>
        public static Dictionary<FileIteration, ByteArray> GetDownloadTickets(
            this IEnumerable<FileIteration> files, 
            Connection vltConn)
        {
            var downloadTickets = new Dictionary<FileIteration, ByteArray>();

            // Duplicates are dropped before the files are sent in batches of up to 1000 ids per
            // request. The server's tickets are matched to the files by position, so each reply
            // must follow request order. An empty input makes no calls.
            var remainingFiles = new List<FileIteration>(files.Distinct());
            while (remainingFiles.Count > 0)
            {
                int selectCount = Math.Min(1000, remainingFiles.Count);
                var filesChunk = remainingFiles.GetRange(0, selectCount);
                remainingFiles.RemoveRange(0, selectCount);

                var fileIterationIds = filesChunk.GetFileIterationIds();

                ByteArray[] chunkTickets = vltConn.GetWebServiceManagerOrThrow().
                    DocumentService.GetDownloadTicketsByFileIds(fileIterationIds.ToArray());

                for (int i = 0; i < fileIterationIds.Length; ++i)
                {
                    downloadTickets[filesChunk[i]] = chunkTickets[i];
                }
            }

            return downloadTickets;
        }

        /// <summary>
        /// Returns the BOM for the given files.
        /// </summary>
        /// <param name="files">
        /// The enumerable collection of <see cref="FileIteration"/>s BOM information need to be fetched for.
        /// </param>
        /// <param name="vltConn">
        /// The Vault connection (<see cref="Connection"/>).
        /// </param>
        /// <returns>
        /// An dictionary of <see cref="FileIteration"/> and associated BOM strucures (<see cref="BOM"/>) for the 
        /// specified files.
        /// </returns>
        public static Dictionary<FileIteration, Autodesk.Connectivity.WebServices.BOM> GetBOM(
            this IEnumerable<FileIteration> files,
            Connection vltConn)
        {
            var bomInfo = new Dictionary<FileIteration, Autodesk.Connectivity.WebServices.BOM>();

            // Batched like GetDownloadTickets: up to 1000 distinct files per call, with results
            // matched by position.
            var remainingFiles = new List<FileIteration>(files.Distinct());
            while (remainingFiles.Count > 0)
            {
                int selectCount = Math.Min(1000, remainingFiles.Count);
                var filesChunk = remainingFiles.GetRange(0, selectCount);
                remainingFiles.RemoveRange(0, selectCount);
                
                long[] fileIterationIds = filesChunk.GetFileIterationIds();
                var boms = vltConn.GetWebServiceManagerOrThrow().DocumentService.GetBOMByFileIds(fileIterationIds);
                for (int i = 0; i < fileIterationIds.Length; ++i)
                {
                    bomInfo[filesChunk[i]] = boms[i];
                }
            }

            return bomInfo;
        }

        /// <summary>
        /// Gets a collection of content source ids for the specified files.
        /// </summary>
        /// <param name="files">
        /// The enumerable collection of <see cref="FileIteration"/>s Content Source IDs need to be fetched for.
        /// </param>
        /// <param name="vltConn">
        /// The Vault connection (<see cref="Connection"/>).
        /// </param>
        /// <returns>
        /// An dictionary of <see cref="FileIteration"/> FileIteration.Id and associated content source ids 
        /// for the specified files.
        /// </returns>
        public static Dictionary<long, long> GetContentSourceIds(this IEnumerable<FileIteration> files,
            Connection vltConn)
        {
            var contentSourceIds = new Dictionary<long, long>();

            // Batched like GetDownloadTickets. The result is keyed by iteration id, not by
            // FileIteration.
            var remainingFiles = new List<FileIteration>(files.Distinct());
            while (remainingFiles.Count > 0)
            {
                int selectCount = Math.Min(1000, remainingFiles.Count);
                var filesChunk = remainingFiles.GetRange(0, selectCount);
                remainingFiles.RemoveRange(0, selectCount);

                long[] fileIterationIds = filesChunk.GetFileIterationIds();
                var chunkIds = vltConn.GetWebServiceManagerOrThrow().
                    DocumentService.GetContentSourceIdsByFileIds(fileIterationIds);

                for (int i = 0; i < fileIterationIds.Length; ++i)
                {
                    contentSourceIds[filesChunk[i].EntityIterationId] = chunkIds[i];
                }
            }

            return contentSourceIds;
        }

        /// <summary>
        /// Function to return an array of FileIterationIds.
        /// </summary>
        /// <param name="entities">
        /// The entities whose Id's of type FileIteration will be collected.
        /// </param>
        /// <returns>
        /// An array of FileIterationIds of the fileIteration entities across the n Entities.
        /// </returns>
        public static long[] GetFileIterationIds(this IEnumerable<IEntity> entities)
        {
            var lAssocList = new List<long>();
            foreach (var currEntity in entities)
            {
                // Entities that are not FileIteration are skipped, so the result can be shorter
                // than the input.
                if (currEntity is FileIteration)
                {
                    lAssocList.Add(currEntity.EntityIterationId);
                }
            }
            return lAssocList.ToArray();
        }

        /// <summary>
        /// Function to return an array of FileIterationIds.
        /// </summary>
        /// <param name="files">
        /// The entities whose Id's of type FileIteration will be collected.
        /// </param>
        /// <returns>
        /// An array of FileIterationIds of the fileIteration entities across the n Entities.
        /// </returns>
        public static long[] GetFileIterationIds(this IEnumerable<FileIteration> files)
        {
            var lAssocList = new List<long>();
            foreach (var currEntity in files)
            {
                lAssocList.Add(currEntity.EntityIterationId);
            }
            return lAssocList.ToArray();
        }

        /// <summary>
        /// Get the latest FileIteration for a set of FileIterations.
        /// </summary>
        /// <param name="files">
        /// The collections of files to get the latest files for.
        /// </param>
        /// <param name="vltConn">
        /// The Vault connection (<see cref="Connection"/>).
        /// </param>
        /// <returns>
        /// The collection of latest FileIterations [or empty if none found].
        /// </returns>
        public static IEnumerable<FileIteration> GetLatestFileMasters(
            this IEnumerable<FileIteration> files, Connection vltConn)
        {
            var latestFiles = new List<FileIteration>();
            // The array holds master ids despite its name; an empty input returns an empty list
            // without calling the server.
            long[] fileIterationIds = files.GetFileMasterIds();
            if (fileIterationIds != null && fileIterationIds.Length > 0) // check for valid array
            {
                File[] proxyLatest = vltConn.GetWebServiceManagerOrThrow().DocumentService.GetLatestFilesByMasterIds(fileIterationIds);
                if (proxyLatest != null)
                {
                    foreach (File currFile in proxyLatest) // loop the collection
                    {
                        latestFiles.Add(new FileIteration(vltConn, currFile)); // create a new DocumentObject for each proxyFile 
                    }
                }
            }
            return latestFiles;
        }

        /// <summary>
        /// Calculates the common Vault path amongst a collection of FileIterations.
        /// </summary>
        /// <param name="files">
        /// The files to compare paths.
        /// </param>
        /// <param name="vltConn">
        /// The Vault connection (<see cref="Connection"/>).
        /// </param>
        /// <returns>
        /// The common path, or the Vault root if none is found.
        /// </returns>
        public static string GetCommonVaultPath(this IEnumerable<FileIteration> files, Connection vltConn)
        {
            // Get Vault path for each file
            string commonCOI = string.Empty;
            // Each file's server folder comes from the "EntityPath" system property. Values are
            // read for all files in one call.
            PropertyDefinition coi = vltConn.PropertyManager.GetPropertyDefinitionBySystemName("EntityPath");
            List<PropertyDefinition> proplist = new List<PropertyDefinition> { coi };

            // Get property values of verification on request items.
            PropertyValues propValues = vltConn.PropertyManager.GetPropertyValues(files, proplist, null);
            var valueDictionary = propValues.GetValues(coi);
            foreach (PropertyValue propWithCoi in valueDictionary.Values)
            {
                // Cloaked entities and values that are not server paths starting with "$" do not
                // narrow the common path.
                if (propWithCoi.Entity.IsCloaked) continue;

                string prjCOI = propWithCoi.Value as string;
                if (prjCOI == null || !prjCOI.StartsWith("$")) 
                {
                    continue;
                }
                commonCOI = findCommonVaultPath(prjCOI, commonCOI);
                // An empty or root result cannot be narrowed further, so the remaining files are
                // skipped.
                if (string.IsNullOrEmpty(commonCOI)) 
                {
                    break;
                }

                // Stop looping if common found is vault root; nothing up the chain root
                if (commonCOI.Equals(ROOT_DIR)) 
                {
                    break;
                }
            }
            
            if (!string.IsNullOrEmpty(commonCOI))
            {
                return commonCOI;
            }

            // Returned when no file gave a usable path, or when the paths share nothing but the
            // root.
            return ROOT_DIR;
        }

        /// <summary>
        /// Converts an array of ProxyFiles to an array of FileIterations.
        /// </summary>
        /// <returns>
        /// A list of file iterations. Maybe be of length 0 if the array of files was null or length 0.
        /// </returns>
        public static List<FileIteration> ToFileIterationArray(this File[] proxyFiles, Connection vltConn)
        {
            var lFileArray = new List<FileIteration>(); // define a variable for the return
            // A null array gives an empty list.
            if (proxyFiles != null)  // check for valid array
            {
                foreach (var proxyFile in proxyFiles)  // loop the collection
                {
                    FileIteration currDocObj = new FileIteration(vltConn, proxyFile); // create a new DocumentObject for each proxyFile 
                    lFileArray.Add(currDocObj);   //  add it to the collection
                }
            }
            return lFileArray; // return the list
        }

        #endregion
        #region Internal Methods

        public static bool AllowDownloadToLocation(this FileIteration file, FilePathAbsolute fullPathOfFile)
        {
            bool allowLocalWrite = true; 
            // Only a checkout by another user can block the write, and only when the target is the
            // very file that user checked out. Any other case allows the download.
            if (file.IsCheckedOut && !file.IsCheckedOutToCurrentUser)
            {
                string requestedHost;
                string lFileIOPath = FileSystemUtils.GetNormalizedPath(fullPathOfFile.FullPath, out requestedHost);

                string coPathSpec = file.CheckedOutSpec;
                string serverName = FileSystemUtils.GetPathHost(file.CheckedOutMachine, coPathSpec);
                // The host names are compared ignoring case.
                if (string.Compare(serverName, requestedHost, true) != 0)
                {
                    // checked out to different machine
                    return true;
                }

                // Turn a local checkout path on another host into its administrative share path
                if (!coPathSpec.StartsWith("\\\\") &&
                    string.Compare(Dns.GetHostName(), serverName, true) != 0)
                {
                    // A local checkout path on another host is mapped to that host's
                    // administrative share. For example, "C:\Work\a.ipt" on host PC2 becomes
                    // "\\PC2\C$\Work\a.ipt"; Substring(2) keeps the leading '\'.
                    string drive = coPathSpec.Substring(0, 1);
                    string rest = coPathSpec.Substring(2);
                    coPathSpec = "\\\\" + serverName +
                        "\\" + drive + "$" + rest;
                }
                
                // user name is different
                // check if current co location is the same as destination file path
                allowLocalWrite = !FileSystemUtils.IsSameFile(lFileIOPath, coPathSpec);
            }
            return allowLocalWrite;
        }

        public static FilePathAbsolute DownloadFileInParts(this
            FileIteration file, FilePathAbsolute fullPathWithFilename, bool downloadIfRemote, ByteArray downloadTicket)
        {
            IDownloadFileInPartsAggregator localFileAggregator = new LocalFileAggregator(fullPathWithFilename, file.VaultConnection.PartSizeInBytes);
            downloadFileInPartsHelper(file, ref localFileAggregator, downloadIfRemote, downloadTicket);
            // The cast holds because the aggregator created above is always a LocalFileAggregator.
            return ((LocalFileAggregator)localFileAggregator).ResultFilePath;
        }

        public static void DownloadFileInParts(this FileIteration file, Stream outputStream, bool downloadIfRemote, ByteArray downloadTicket)
        {
            IDownloadFileInPartsAggregator aggregator = new StreamAggregator(outputStream);
            downloadFileInPartsHelper(file, ref aggregator, downloadIfRemote, downloadTicket);
        }

        /// <summary>
        /// Downloads the given SVF Visualization file in parts, with optional memory usage control.
        /// </summary>
        /// <param name="file">
        /// The file.
        /// </param>
        /// <param name="wmParam">
        /// The wm Param.
        /// </param>
        /// <param name="outputStream">
        /// The output stream.
        /// </param>
        /// <param name="downloadTicket">
        /// The download ticket.</param>
        /// <param name="partName">
        /// Name of the part.
        /// </param>
        public static void DownloadSVFFileInParts(this FileIteration file, WmParam wmParam, Stream outputStream, ByteArray downloadTicket, string partName)
        {
            IDownloadFileInPartsAggregator aggregator = new StreamAggregator(outputStream);
            downloadSVFFileInPartsHelper(file, wmParam, ref aggregator, partName, downloadTicket);
        }
        
        #region Private Methods

        private static void downloadSVFFileInPartsHelper(FileIteration file, WmParam wmParam, ref IDownloadFileInPartsAggregator aggregator, string partName,
            ByteArray downloadTicket)
        {
            if (downloadTicket == null)
            {
                // With no ticket given, one is fetched for this iteration alone.
                downloadTicket = file.VaultConnection.GetWebServiceManagerOrThrow().DocumentService.GetDownloadTicketsByFileIds(new[] { file.EntityIterationId }).Single();
            }

            // At most one OutOfMemoryException is retried, after a forced collection, and only if
            // the aggregator agrees. A second one is rethrown. Any other exception lets the
            // aggregator clean up and is then rethrown.
            var retry = true;
            var oomAlreadyGCdOnce = false;
            while (retry)
            {
                retry = false;

                try
                {
                    // Each SVF range is one MiB smaller than the connection's part size.
                    long chunkSize = file.VaultConnection.PartSizeInBytes - (1024 * 1024);
                    long firstByte = 0;
                    long lastByte = chunkSize;
                    bool finalPart = false;
                    while (!finalPart)
                    {
                        using (CompressedStream contents = DownloadSVFPart(file.VaultConnection, wmParam, firstByte, lastByte, downloadTicket.Bytes, partName))
                        {
                            //transfer data to the local file - it may be compressed
                            //finalpart is a temporary convienence preventing the inability to tell if on last chunk until after
                            //full part is extracted.
                            firstByte = lastByte + 1;
                            lastByte += chunkSize;   //move on to next piece
                            // A part shorter than the chunk size is taken as the last one.
                            finalPart = (contents.UncompressedSize < chunkSize);
                            aggregator.WritePart(contents, finalPart);
                        }
                    }
                }
                catch (OutOfMemoryException ex)
                {
                    if (!oomAlreadyGCdOnce)
                    {
                        System.GC.Collect();
                        oomAlreadyGCdOnce = true;
                        retry = aggregator.HandleException(ex);
                        if (!retry)
                            throw;
                    }
                    else
                        throw;
                }
                catch (Exception ex)
                {
                    aggregator.HandleException(ex);
                    throw;
                }
            }
        }

        private static CompressedStream DownloadSVFPart(Connection vdfConn, WmParam wmParam, long firstByte, long lastByte, byte[] downloadTicket, string partName)
        {
            FilestoreService fs = vdfConn.GetWebServiceManagerOrThrow().FilestoreService;
            Stream fileContent = fs.DownloadSVFPart(downloadTicket, wmParam, firstByte, lastByte, partName);
            FileTransferHeader returnInfo = fs.FileTransferHeaderValue;
            bool isCompressed = (returnInfo.Compression == Compression.Zlib);
            return new CompressedStream(fileContent, isCompressed, returnInfo.UncompressedSize);
        }

        private static void downloadFileInPartsHelper(FileIteration file, ref IDownloadFileInPartsAggregator aggregator, bool downloadIfRemote, ByteArray downloadTicket)
        {
            if (downloadTicket == null)
            {
                // With no ticket given, one is fetched for this iteration alone.
                downloadTicket = file.VaultConnection.GetWebServiceManagerOrThrow().DocumentService.
                    GetDownloadTicketsByFileIds(new[] { file.EntityIterationId }).Single();
            }

            // Same retry rule as the SVF download. On a retry, the position and part count start
            // again from zero, so the whole file is fetched again.
            var retry = true;
            var oomAlreadyGCdOnce = false;
            while (retry)
            {
                retry = false;

                try
                {
                    // A part whose uncompressed size is below the part size ends the loop. A file
                    // whose length is an exact multiple of the part size therefore needs one more
                    // request that returns zero bytes.
                    long chunkSize = file.VaultConnection.PartSizeInBytes;
                    long currentPosition = 0;
                    bool finalPart = false;
                    while (!finalPart)
                    {
                        using (CompressedStream contents = 
                            DownloadPart(file.VaultConnection, 
                                currentPosition, chunkSize, downloadTicket.Bytes, downloadIfRemote))
                        {
                            //transfer data to the local file - it may be compressed
                            //finalpart is a temporary convienence preventing the inability to tell if on last chunk until after
                            //full part is extracted.
                            finalPart = (contents.UncompressedSize < chunkSize);
                            aggregator.WritePart(contents, finalPart);

                            // The next range starts after the bytes actually received, measured
                            // uncompressed.
                            currentPosition += contents.UncompressedSize;
                        }
                    }
                }
                catch (OutOfMemoryException ex)
                {
                    if (!oomAlreadyGCdOnce)
                    {
                        System.GC.Collect();
                        oomAlreadyGCdOnce = true;
                        retry = aggregator.HandleException(ex);
                        if (!retry)
                            throw;
                    }
                    else
                        throw;
                }
                catch (Exception ex)
                {
                    aggregator.HandleException(ex);
                    throw;
                }
            }
        }

        private static CompressedStream DownloadPart(Connection vdfConn, long currentPosition, long partSizeInBytes, byte[] downloadTicket, bool downloadIfRemote)
        {
            FilestoreService fs = vdfConn.GetWebServiceManagerOrThrow().FilestoreService;
            // The end byte is inclusive. With a part size of 4194304, the first range is 0 to
            // 4194303.
            Stream fileContent = fs.DownloadFilePart(downloadTicket, currentPosition, currentPosition + partSizeInBytes - 1, downloadIfRemote);
            FileTransferHeader returnInfo = fs.FileTransferHeaderValue;
            // Only Zlib marks the part as compressed; any other header value is read as plain
            // data.
            bool isCompressed = (returnInfo.Compression == Compression.Zlib);
            return new CompressedStream(fileContent, isCompressed, returnInfo.UncompressedSize);
        }

        private class StreamAggregator : IDownloadFileInPartsAggregator
        {
            private readonly Stream m_outputStream;

            public StreamAggregator(Stream outputStream)
            {
                m_outputStream = outputStream;
            }

            public void WritePart(CompressedStream partContents, bool finalPart)
            {
                // Parts are appended in arrival order.
                partContents.DecompressedStream.CopyTo(m_outputStream);
            }

            public bool HandleException(Exception ex)
            {
                // Never asks for a retry, because data already copied to the caller's stream
                // cannot be taken back.
                return false;
            }
        }

        private class LocalFileAggregator : IDownloadFileInPartsAggregator
        {
            private readonly FilePathAbsolute m_fullPathWithFileName;
            private readonly FolderPathAbsolute m_tempDirPath;
            private int m_numParts;
            private readonly long m_partSizeInBytes;
            private bool m_cleanup = true; // in case an exception is raised

            public LocalFileAggregator(FilePathAbsolute fullPathWithFilename, long partSizeInBytes)
            {
                m_fullPathWithFileName = fullPathWithFilename;
                m_partSizeInBytes = partSizeInBytes;
                m_tempDirPath = FilePartUtils.GetChunkingTempDir();
            }

            /// <summary>
            /// Parts are counted from 1 and written to the temp folder under their number. When the
            /// first part is also the last, it goes straight to the target file and no rebuild is
            /// needed.
            /// </summary>
            public void WritePart(CompressedStream partContents, bool finalPart)
            {
                m_numParts++;
                Stream contentStream = partContents.DecompressedStream;
                Action<Stream> cleanerUpper = (outputStream) => contentStream.CopyTo(outputStream);
                if (m_numParts == 1 && finalPart)
                {
                    FileSystemUtils.WriteFile(cleanerUpper, m_fullPathWithFileName);
                    ResultFilePath = m_fullPathWithFileName;
                    // If the whole download was one chunk than there is no temp dir and therefore no cleanup required.
                    m_cleanup = false;
                }
                else
                {
                    FileSystemUtils.WriteFile(cleanerUpper, new FilePathAbsolute(Path.Combine(m_tempDirPath.FullPath, FilePartUtils.BuildChunkFileName(m_numParts))));
                }
                // On the last part, the numbered parts are joined into the target file and the
                // temp folder is removed. Clearing m_cleanup stops a later exception from removing
                // it again.
                if (finalPart && m_cleanup)
                {
                    ResultFilePath = FilePartUtils.RebuildFileFromParts (m_numParts, m_partSizeInBytes, m_fullPathWithFileName, m_tempDirPath);
                    FilePartUtils.CleanupTempDir(m_tempDirPath);
                    m_cleanup = false;
                }
            }

            public FilePathAbsolute ResultFilePath { get; private set; }

            /// <summary>
            /// Removes any parts written so far. Only OutOfMemoryException resets the count so the
            /// download can run again from the first part.
            /// </summary>
            public bool HandleException(Exception ex)
            {
                if (m_cleanup)
                {
                    FilePartUtils.CleanupTempDir(m_tempDirPath);
                }

                // Under other circumstances we want to end excecution.

                bool retry = ex is OutOfMemoryException;
                if (ex is OutOfMemoryException)
                {
                    // Reset the state so that the download can start over.
                    m_cleanup = true;

                    m_numParts = 0;
                }
                return retry;
            }
        }

        private interface IDownloadFileInPartsAggregator
        {
            void WritePart(CompressedStream partContents, bool finalPart);

            /// <summary>
            /// Updates the state of the class so that operaions can be retried based on the exception type.
            /// Returns true if retry is valid during <see cref="DownloadFileInParts"/>
            /// </summary>
            /// <param name="ex"></param>
            /// <returns>true if retry is valid during <see cref="DownloadFileInParts"/></returns>
            bool HandleException(Exception ex);
        }

        #endregion

        public static IEnumerable<FileIteration> GetFileVersions(this FileIteration file, bool skipCheckedOutVersions)
        {
            var allFiles = (ToFileIterationArray(file.VaultConnection.GetWebServiceManagerOrThrow().DocumentService.GetFilesByMasterId(file.EntityMasterId), file.VaultConnection));
            // After sorting, the last entry is treated as the newest version. Each version takes
            // the parent of the given file.
            allFiles.Sort();

            foreach (var fileVersion in allFiles)
            {
                fileVersion.Parent = file.Parent;
            }

            if (skipCheckedOutVersions)
            {
                int lastVersionIndex = allFiles.Count - 1;
                // Only the newest version is dropped, and only if it is checked out; an empty list
                // is left as it is.
                if (lastVersionIndex >= 0 && allFiles[lastVersionIndex].IsCheckedOut) 
                {
                    allFiles.RemoveAt(lastVersionIndex);
                }
            }

            return allFiles;
        }

        /// <summary>
        /// Obtains the relationship graph for the input file masters.
        /// </summary>
        /// <param name="files">The original files to obtain the dependencies for</param>
        /// <param name="childRecurse">whether to walk the relationship graph</param>
        /// <param name="includeHidden">whether to include relationships considered hidden, such as a tub at the root</param>
        /// <param name="versionGatheringOption">the version to use. Specifically useful when using workspaces and needing an iteration</param>
        /// <returns>Dictionary of the Original files, key'ed to the corresponding relationships</returns>
        internal static Dictionary<FileIteration, IEnumerable<FileRelationship>> GetChildDependencies(
            this IEnumerable<FileIteration> files, bool childRecurse, bool includeHidden, 
            VersionGatheringOption versionGatheringOption)
    {
        var output = new Dictionary<FileIteration, IEnumerable<FileRelationship>>();
        // A null or empty input returns an empty dictionary without using the connection.
        if (files == null || files.Count() == 0)
        {
            return output;
        }

        bool getlatest = versionGatheringOption == VersionGatheringOption.Latest;

        // All files are assumed to use the first file's connection.
        var connection = files.First().VaultConnection;

        // Latest mode asks by master id; any other option asks by the exact iteration id.
        long[] masterIds = files.Select((f) => getlatest ? f.EntityMasterId : f.EntityIterationId).ToArray();
        FileAssociationTypeEnum fileTypes = FileAssociationTypeEnum.None;
        FileAssociationTypeEnum fileAssociationTypes = FileAssociationTypeEnum.Dependency;
        bool currFileProps = false;
        bool includeRelated = false;
        FileAssocArray[] relationships;

        var wsm = connection.GetWebServiceManagerOrThrow();
        if (getlatest)
        {
            bool includeRelatedDocumentation = false;
            relationships = wsm.DocumentService.GetLatestFileAssociationsByMasterIds(
                masterIds, fileTypes, currFileProps, fileAssociationTypes, childRecurse, includeRelated, includeHidden, includeRelatedDocumentation);

        }
        else
        {
            relationships = wsm.DocumentService.GetFileAssociationsByIds(
                masterIds, fileTypes, currFileProps, fileAssociationTypes, childRecurse, includeRelated, includeHidden);
        }

        if (relationships == null)
        {
            return output;
        }

        // Input files and results are paired by position, so the service must return one array per
        // id, in request order.
        var zippedRelationships = files.Zip(relationships, (f, a) => Tuple.Create(f, a));
        // Shared across all input files, so a file id met in several graphs maps to one
        // FileIteration instance.
        var fileIterations = new Dictionary<long, FileIteration>();

        // for each relationship, we wish to store its hull. Starting at the parent-most file, store
        // the relationship it has on its children.
        foreach (var relationshipPair in zippedRelationships)
        {        
            var relationshipInfo = new List<FileRelationship>();
            var fileRelationshipInfo = relationshipPair.Item2;
            if (fileRelationshipInfo.FileAssocs != null)
            {
                foreach (FileAssoc currFile in fileRelationshipInfo.FileAssocs)
                {
                    // Add the 'parent' file, if we haven't already, to the map we maintain
                    // of unique instances
                    if (!fileIterations.ContainsKey(currFile.ParFile.Id))
                    {
                        fileIterations.Add(currFile.ParFile.Id, new FileIteration(connection, currFile.ParFile));
                    }

                    // Likewise add the 'child' file, if we haven't already
                    if (!fileIterations.ContainsKey(currFile.CldFile.Id))
                    {
                        fileIterations.Add(currFile.CldFile.Id, new FileIteration(connection, currFile.CldFile));
                    }

                    var relationship = new FileRelationship(fileIterations[currFile.ParFile.Id], fileIterations[currFile.CldFile.Id], 
                        currFile.ExpectedVaultPath, currFile.RefId, currFile.Source, 
                        currFile.Typ == AssociationType.Dependency, currFile.VaultPathChanged);
                    relationship.CorrectRevision = currFile.CorrectRev;
                    relationshipInfo.Add(relationship);                    
                }
            }

            var parentFile = relationshipPair.Item1;
            output[parentFile] = relationshipInfo;
        }

        return output;
    }

        public static bool IsFileCheckedOutToSameMachineAndLocation(this FileIteration file, FilePathAbsolute location)
        {
            // Both the machine name and the checkout path must match exactly, ignoring case; no
            // path normalization is done.
            return file.CheckedOutMachine.Equals(Environment.MachineName,StringComparison.OrdinalIgnoreCase) && 
                file.CheckedOutSpec.Equals(location.FullPath, StringComparison.OrdinalIgnoreCase);
        }

        #region Private Methods

        /// <summary>
        /// Folds one more path into the running common prefix; an empty commonCOI means no path has
        /// been seen yet, so the first path is returned as is.
        /// </summary>
        private static string findCommonVaultPath(string prjCOI, string commonCOI)
        {
            if(commonCOI.Length == 0)
            {
                return prjCOI;
            }

            // A trailing '/' is added to both paths so that the last folder counts as a complete
            // segment when the characters are compared.
            if (!prjCOI.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                prjCOI += Path.AltDirectorySeparatorChar;
            }

            if (!commonCOI.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                commonCOI += Path.AltDirectorySeparatorChar;
            }

            // The equality check ignores case, but the loop below compares characters exactly, so
            // paths differing only in case cut back to their last shared separator.
            if (string.Compare(commonCOI, prjCOI, ignoreCase: true) != 0)
            {
                // The common prefix is cut at the last '/' before the first differing character.
                // For "$/A/B/c.ipt" and "$/A/D/e.ipt", the '/' at index 3 is the last shared one,
                // giving "$/A".
                int smallestStrLen = prjCOI.Length > commonCOI.Length ? commonCOI.Length : prjCOI.Length;
                int lastSlash = 0;
                int pos = 0;
                for (; pos < smallestStrLen; pos++)
                {
                    if (prjCOI[pos] != commonCOI[pos])
                    {
                        break;
                    }

                    if (prjCOI[pos] == Path.AltDirectorySeparatorChar)
                    {
                        lastSlash = pos;
                    }
                }
                // For "$/A" and "$/B", the only shared '/' is at index 1, giving "$", the root. If
                // even the first character differs, the result is empty and the caller falls back
                // to the root.
                commonCOI = commonCOI.Substring(0, lastSlash);
            }

            return commonCOI;
        }

        #endregion Private Methods

        #endregion
    }
}
