using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using static Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem.FileIdentity;
using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionHandlers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using VDF = Autodesk.DataManagement.Client.Framework;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    /// <summary>
    /// Information to aggregate during an Update File References management operation.
    /// </summary>
    public class UpdateFileReferencesModel
    {
        #region Local variables

        /// <summary>
        /// Map of <see cref="TargetFilePaths"/>.
        /// </summary>
        private Dictionary<FileIteration, FilePathAbsolute> m_pathMap = new Dictionary<FileIteration, FilePathAbsolute>();

        #region Fast result lookup from systemic master id to target full paths mapping.
        /// <summary>
        /// Special purpose lookup map for storing target full paths under the file master id key.
        /// </summary>
        private Dictionary<long, FilePathAbsolute> m_masterIdPathMap = new Dictionary<long, FilePathAbsolute>();
        #endregion

        /// <summary>
        /// Map of dependencies to their retrieval results.
        /// </summary>
        private Dictionary<long, IEnumerable<FileRelationship>> m_depMap = new Dictionary<long, IEnumerable<FileRelationship>>();

        /// <summary>
        /// Files to run a query to for parents upon.
        /// </summary>
        private HashSet<FileIteration> m_filesWithNoParent = new HashSet<FileIteration>();

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public UpdateFileReferencesModel()
        {
            // Reference paths that were already moved to a target location are left alone unless
            // this is set to true, because getReferencesToUpdate only adds a target path on its
            // own when ForceUpdateOfTargetFilePaths is true.
            ForceUpdateOfTargetFilePaths = false;
            // Vault status is written by default. The metadata write also needs a non-null
            // original identity, so the path-only UpdateRefsInLocalFile overload skips it when
            // called without one.
            UpdateVaultStatus = true;
            // Optional set of properties passed to the reference update handler
            Properties = new DelegateValueDictionary<string, object>();
        }
        /// <summary>
        /// If <see cref="Boolean.True"/>, force the update of reference paths that have already been updated 
        /// by the file management operation to the location specified by the <see cref="TargetFilePaths"/> storage.
        /// Default is <see cref="Boolean.False"/>.
        /// </summary>
        public bool ForceUpdateOfTargetFilePaths { get; set; }

        /// <summary>
        /// If <see cref="Boolean.True"/>, update the Vault status of the local file to match
        /// that of the same revision if found on the server.
        /// 
        /// </summary>
        public bool UpdateVaultStatus { get; set; }

        /// <summary>
        /// Gets additional properties passed to the reference update handler.
        /// </summary>
        public DelegateValueDictionary<string, object> Properties { get; private set; }

        /// <summary>
        /// Gets or sets whether file is currently opened. 
        /// </summary>
        /// <remarks>This is vital information which must be always properly set before issuing call to UpdateReferences method.</remarks>
        public bool FileOpened { get; set; }

        /// <summary>
        /// Stores the full path for the <see cref="FileIteration"/> specified by the <paramref name="file"/>.
        /// </summary>
        /// <param name="file">The file iteration that is being relocated.</param>
        /// <param name="fullFileNameOfTargetLocation">The full name of the file iterations local location.</param>
        public void SetTargetFilePath(FileIteration file, FilePathAbsolute fullFileNameOfTargetLocation)
        {
            // A second call for the same iteration replaces its path. The master id map is keyed
            // by master id, so every iteration of one master shares one target path, and the last
            // call wins.
            m_pathMap[file] = fullFileNameOfTargetLocation;
            m_masterIdPathMap[file.EntityMasterId] = fullFileNameOfTargetLocation;
            // Files without a loaded parent folder are queued here so that loadAllFileParents can
            // fetch all of them in a single bulk call.
            if (file.Parent == null)
                lock (m_filesWithNoParent)
                    m_filesWithNoParent.Add(file);
        }

        /// <summary>
        /// Adds dependencies to the update file references model dependencies handling container.
        /// </summary>
        /// <param name="file">The file to find dependencies for.</param>
        /// <param name="deps">The file's dependencies.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetDependencies(FileIteration file, IEnumerable<FileRelationship> deps)
        {
            // The queue is locked because SetTargetFilePath and SetDependencies can add to it, and
            // loadAllFileParents can clear it, from different callers.
            lock (m_filesWithNoParent)
            {
                if (file.Parent == null)
                    m_filesWithNoParent.Add(file);
                // A null deps value is still stored below. getDependencies then returns null for
                // this file, and GetRefsToUpdate treats that as nothing to update.
                if (deps != null)
                    foreach (var d in deps)
                    {
                        if (d == null) continue;
                        // Both ends of every relationship are queued, because
                        // getReferencesToUpdate and the working folder lookup may need the parent
                        // folder of either file.
                        if ((d.ChildFile != null) && (d.ChildFile.Parent == null))
                            m_filesWithNoParent.Add(d.ChildFile);
                        if ((d.ParentFile != null) && (d.ParentFile.Parent == null))
                            m_filesWithNoParent.Add(d.ParentFile);

                    }
            }
            // Each dependency list is keyed by iteration id, so hasGatheredDependency stops
            // gatherDependencies from fetching the same iteration twice.
            lock (m_depMap)
                m_depMap[file.EntityIterationId] = deps;
        }

        internal IEnumerable<FileReferenceUpdateStatus> UpdateFileReferences(FileIteration fileToUpdate, FilePathAbsolute fullPathOfFileToUpdate)
        {
            // The references are gathered first, so the list passed to the handler holds only
            // references whose paths are out of date.
            var refsToUpdate = GetRefsToUpdate(fileToUpdate);
            return UpdateRefsInLocalFile(fileToUpdate, fullPathOfFileToUpdate, refsToUpdate);
        }

        /// <summary>
        /// Gathers all references to a file that need updating.
        /// </summary>
        /// <param name="fileToUpdate">The file to gather references for.</param>
        /// <returns>All references to a file that need updating.</returns>
        public IEnumerable<FileReference> GetRefsToUpdate(FileIteration fileToUpdate)
        {
            // Null is returned, not an empty list, when the file has no stored dependencies.
            // updateRefsInLocalFile_ treats null as a no-op.
            IEnumerable<FileReference> refsToUpdate = null;
            // This would get dependencies for all files this model is altering.
            gatherDependencies(fileToUpdate, true);

            // This read happens after gatherDependencies has filled m_depMap for this file and for
            // every file that has a target path.
            var firstLevelDependencies = getDependencies(fileToUpdate);
            // If there are no dependency relationships then don't waste resources.
            if (firstLevelDependencies == null)
                return refsToUpdate;

            // Bulk loading parent folders (perf optimization.)
            loadAllFileParents();

            // Populate file reference stuff once so that lower level updating does not try and gather the same information.
            refsToUpdate = getReferencesToUpdate(firstLevelDependencies);
            // The parent folders must be loaded before the list is built, because
            // getReferencesToUpdate can resolve working-folder paths from them.
            return refsToUpdate;
        }

        /// <summary>
        /// Updates the references in a local file to the latest known paths.
        /// </summary>
        /// <param name="fullPathOfFileToUpdate">The path of the file to update.</param>
        /// <param name="references">The references to update.</param>
        /// <param name="originalFileIdentity">The original file identity</param>
        /// <returns>All references that were updated and their status.</returns>
        public IEnumerable<FileReferenceUpdateStatus> UpdateRefsInLocalFile(FilePathAbsolute fullPathOfFileToUpdate, IEnumerable<FileReference> references, Identity originalFileIdentity = null)
        {
            return updateRefsInLocalFile_(null, fullPathOfFileToUpdate, references, originalFileIdentity);
        }

        /// <summary>
        /// Updates the references in a local file to the latest known paths.
        /// </summary>
        /// <param name="fileToUpdate">The file to update.</param>
        /// <param name="fullPathOfFileToUpdate">The path of the file to update.  This could be different than its vault location.</param>
        /// <param name="references">The references to update.</param>
        /// <returns>All references that were updated and their status.</returns>
        public IEnumerable<FileReferenceUpdateStatus> UpdateRefsInLocalFile(FileIteration fileToUpdate, FilePathAbsolute fullPathOfFileToUpdate, IEnumerable<FileReference> references)
        {
            // The identity is built from the server iteration's dates and checksum. If
            // UpdateVaultStatus is true, it becomes the original identity in the local metadata.
            // The checksum is cast to int.
            return updateRefsInLocalFile_(fileToUpdate, fullPathOfFileToUpdate, references, new Identity(fileToUpdate.CreateDate, fileToUpdate.LastModifiedDate, (int) fileToUpdate.Checksum));
        }

        #region Privates

        /// <summary>
        /// Updates the references in a local file to the latest known paths.
        /// </summary>
        /// <remarks>fileToUpdate may be null for the new and unsaved context.  See Inventor implementation for behavior around nulls.</remarks>
        /// <param name="fileToUpdate">The file to update.</param>
        /// <param name="fullPathOfFileToUpdate">The path of the file to update.  This could be different than its vault location.</param>
        /// <param name="references">The references to update.</param>
        /// <param name="originalFileIdentity">The original file identity</param>
        /// <returns>All references that were updated and their status.</returns>
        private IEnumerable<FileReferenceUpdateStatus> updateRefsInLocalFile_(FileIteration fileToUpdate, FilePathAbsolute fullPathOfFileToUpdate, IEnumerable<FileReference> references, Identity originalFileIdentity)
        {
            // When there is nothing to do, the result is an empty list and no events fire.
            IEnumerable<FileReferenceUpdateStatus> resolutionResults = new List<FileReferenceUpdateStatus>();

            // Allow no-op for the empty argument lists.
            if (references != null && references.Count() > 0)
            {
                resolveLoggingHandler("Processing " + fullPathOfFileToUpdate);

                // The pre event fires before the handler model is built. The model constructor can
                // throw if the source file is missing, and that exception is not caught here.
                FirePreUpdateFileReferencesEvent(fileToUpdate, fullPathOfFileToUpdate);

                // This stays 0 unless the metadata is written.
                int checksum = 0;
                // A null fileToUpdate means a new, unsaved file, so the handler gets no
                // connection. A path that is not rooted is also treated as new and unsaved by the
                // model.
                var model = new ExtensionHandlers.UpdateFileReferencesModel(fileToUpdate == null ? null : fileToUpdate.VaultConnection,
                                                                           fullPathOfFileToUpdate,
                                                                           references, FileOpened, Properties);
                // A failure in the handler is logged and not rethrown. The statuses it had set
                // before the failure are still collected and returned below.
                try
                {
                    ExtensionHandlerManager.Instance.FileReferencesProvider.UpdateReferences(model);
                }
                catch (Exception ex)
                {
                    resolveLoggingHandler(model.GenerateLogResults(ex), true);
                }

                try
                {
                    // If we encounter an error writing the v file, we'll catch and log.
                    resolutionResults = model.GetResolutionResults();
                    // The metadata pairs the original server identity with the CRC32 of the file
                    // after it was rewritten. The order matters, because the checksum must be
                    // taken after the handler has saved the file.
                    if (UpdateVaultStatus && originalFileIdentity != null)
                    {
                        checksum = VDF.Internal.ChecksumUtil.CalcCRC32(fullPathOfFileToUpdate);
                        VaultLocalFileMetaDataUtils.WriteMetaData(new VaultLocalFileMetaData(originalFileIdentity.Checksum, originalFileIdentity.ModifiedTime, originalFileIdentity.CreateTime, checksum), fullPathOfFileToUpdate);
                    }
                    resolveLoggingHandler(model.GenerateLogResults());
                }
                catch (Exception ex)
                {
                    // Any failure while collecting results or writing metadata is logged here. The
                    // post event still fires afterwards with whatever results were collected.
                    var logMessage = "Failed to create v file.\n" +
                                             model.GenerateLogResults(ex);
                    resolveLoggingHandler(logMessage, true);
                }
                // Subscribers always receive the results, even if the handler or the metadata
                // write failed.
                FirePostUpdateFileReferencesEvent(fileToUpdate, fullPathOfFileToUpdate, resolutionResults);
            }
            return resolutionResults;
        }

        internal class PreUpdateFileReferencesEventArgs : EventArgs
        {
            private readonly FileIteration m_fileToUpdate;
            private readonly FilePathAbsolute m_fullPathOfFileToUpdate;

            internal PreUpdateFileReferencesEventArgs(FileIteration fileToUpdate, FilePathAbsolute fullPathOfFileToUpdate)
            {
                m_fileToUpdate = fileToUpdate;
                m_fullPathOfFileToUpdate = fullPathOfFileToUpdate;
            }

            public FileIteration FileToUpdate { get { return m_fileToUpdate; } }
            private FilePathAbsolute FullPathOfFileToUpdate { get { return m_fullPathOfFileToUpdate; } }
        }

        internal class PostUpdateFileReferencesEventArgs : EventArgs
        {
            private readonly FileIteration m_updatedFile;
            private readonly FilePathAbsolute m_fullPathOfUpdatedFile;
            private readonly IEnumerable<FileReferenceUpdateStatus> m_updateFileReferencesResults;

            internal PostUpdateFileReferencesEventArgs(FileIteration updatedFile, FilePathAbsolute fullPathOfUpdatedFile, IEnumerable<FileReferenceUpdateStatus> updateFileReferencesResults)
            {
                m_updatedFile = updatedFile;
                m_fullPathOfUpdatedFile = fullPathOfUpdatedFile;
                m_updateFileReferencesResults = updateFileReferencesResults;
            }

            public FileIteration UpdatedFile { get { return m_updatedFile; } }
            private FilePathAbsolute FullPathOfUpdatedFile { get { return m_fullPathOfUpdatedFile; } }
            private IEnumerable<FileReferenceUpdateStatus> UpdateFileReferencesResults { get { return m_updateFileReferencesResults; } }
        }

        internal event EventHandler<PreUpdateFileReferencesEventArgs> PreUpdateFileReferences;
        internal event EventHandler<PostUpdateFileReferencesEventArgs> PostUpdateFileReferences;

        private void FirePreUpdateFileReferencesEvent(FileIteration fileToUpdate, FilePathAbsolute fullPathOfFileToUpdate)
        {
            var eArgs = new PreUpdateFileReferencesEventArgs(fileToUpdate, fullPathOfFileToUpdate);
            FirePreUpdateFileReferencesEvent(this, eArgs);
        }

        private void FirePreUpdateFileReferencesEvent(object sender, PreUpdateFileReferencesEventArgs e)
        {
            // The delegate is copied to a local first, so a handler that unsubscribes between the
            // null check and the call cannot cause a null invocation.
            var ev = PreUpdateFileReferences;
            if (ev != null) ev(sender, e);
        }

        private void FirePostUpdateFileReferencesEvent(FileIteration updatedFile, FilePathAbsolute fullPathOfUpdatedFile, IEnumerable<FileReferenceUpdateStatus> updateFileReferencesResults)
        {
            var eArgs = new PostUpdateFileReferencesEventArgs(updatedFile, fullPathOfUpdatedFile, updateFileReferencesResults);
            FirePostUpdateFileReferencesEvent(this, eArgs);
        }

        private void FirePostUpdateFileReferencesEvent(object sender, PostUpdateFileReferencesEventArgs e)
        {
            var ev = PostUpdateFileReferences;
            if (ev != null) ev(sender, e);
        }

        /// <summary>
        /// The file iteration to new file location map.
        /// </summary>
        private IEnumerable<KeyValuePair<FileIteration, FilePathAbsolute>> TargetFilePaths { get { return m_pathMap; } }

        /// <summary>
        /// Checks to see if any file path was specified for the <paramref name="file"/>.
        /// </summary>
        /// <param name="file">The file to take lookup the target file path of.</param>
        /// <returns><c>True</c> if a target file path has been specified for the <paramref name="file"/>, <c>False</c> otherwise.</returns>
        private bool hasTargetFilePath(FileIteration file)
        {
            // The lookup uses the master id, not the iteration, so a dependency that names a
            // different iteration of the same file still finds its target path.
            return m_masterIdPathMap.ContainsKey(file.EntityMasterId);
        }

        /// <summary>
        /// Retrieves the target file name for the <paramref name="file"/>.
        /// </summary>
        /// <param name="file">The file to take lookup the target file path of.</param>
        /// <returns>The target file path, <c>null</c> if not found.</returns>
        private FilePathAbsolute getTargetFilePath(FileIteration file)
        {
            FilePathAbsolute value;
            m_masterIdPathMap.TryGetValue(file.EntityMasterId, out value);
            return value;
        }

        /// <summary>
        /// <c>True</c> if a dependency is being held and handled for the <paramref name="file"/> iteration, <c>False</c> otherwise.
        /// Implied <c>False</c> if the dependencies have been retrieved or if a retrieval error occurred.
        /// </summary>
        /// <param name="file">The file to check for dependency retrieval is in progress.</param>
        /// <returns><c>True</c> if a dependency is being held and handled for the <paramref name="file"/> iteration, <c>False</c> otherwise.</returns>
        private bool hasGatheredDependency(FileIteration file)
        {
            lock (m_depMap)
                return m_depMap.ContainsKey(file.EntityIterationId);
        }

        /// <summary>
        /// Retrieves the dependencies of the specified <paramref name="file"/>.
        /// </summary>
        /// <param name="file">The file to gather dependencies of.</param>
        /// <returns>The file's dependencies.</returns>
        private IEnumerable<FileRelationship> getDependencies(FileIteration file)
        {
            lock (m_depMap)
            {
                IEnumerable<FileRelationship> deps;
                m_depMap.TryGetValue(file.EntityIterationId, out deps);
                return deps;
            }
        }

        /// <summary>
        /// Uses the previously populated dependency information to populate the list of references to update.
        /// </summary>
        /// <param name="dependencies">The list of data-fetched dependencies.</param>
        /// <returns>The list of references needing updating.</returns>
        private IEnumerable<FileReference> getReferencesToUpdate(IEnumerable<FileRelationship> dependencies)
        {
            var referencesToUpdate = new List<FileReference>();

            foreach (var dependency in dependencies)
            {
                var nameChanged = false;
                // Here we detect a child's name being changed externally by the user exercising their legacy rights.
                // If the name of the child has changed then check if the dependency file name matches the name
                // of the child's local copy file name.
                if (!dependency.HasPathChanged)
                    if (hasTargetFilePath(dependency.ChildFile))
                    {
                        // ChildPath is treated as a forward-slash path. With no slash it cannot be
                        // split, and nameChanged stays false.
                        var index = dependency.ChildPath.LastIndexOf("/");
                        if (index != -1)
                        {
                            var dependencyFileName = dependency.ChildPath.Substring(index + 1);
                            var localCopyFileName = Path.GetFileName(getTargetFilePath(dependency.ChildFile).FullPath);
                            // The comparison ignores case. For example, "Part.ipt" and "part.IPT"
                            // count as the same name.
                            nameChanged = string.Compare(dependencyFileName, localCopyFileName, true) != 0;
                        }
                    }

                var isAttachment = dependency.IsAttachment;
                // NOTE: This is an intentional bit flip so that this logic reads nicely.
                if (!isAttachment)
                {
                    // An unchanged path is updated only when the child was renamed locally, or
                    // when a forced update applies to a child that has a target path. Attachments
                    // are never passed to the handler.
                    if (dependency.HasPathChanged || nameChanged
                        // So it has to be resolved and force the updating of target file paths is true
                        || (ForceUpdateOfTargetFilePaths && hasTargetFilePath(dependency.ChildFile)))
                    {
                        // References with no id, or with the failure marker, cannot be handed to
                        // the handler. They are only logged when they carry a relationship type.
                        if (!string.IsNullOrEmpty(dependency.RefId) && !dependency.RefId.Equals(ExtensionHandlers.UpdateFileReferencesModel.RefIdFailure))
                        {
                            var child = dependency.ChildFile;
                            FilePathAbsolute path = null;
                            // NOTE: do not modify this variable. Only used for logging purposes. No code logic depends on the value.
                            var pathType = "";
                            // The break-link marker is passed through unchanged as the path, and
                            // this check comes before any target path lookup.
                            if (string.Compare(dependency.ChildPath, CopyDesignUtils.BreakLinkString) == 0)
                            {
                                path = new FilePathAbsolute(dependency.ChildPath);
                                pathType = "BREAKLINK";
                            }
                            else if (!hasTargetFilePath(dependency.ChildFile))
                            {
                                // A child with no target path falls back to its working folder
                                // location, which depends on parent folders loaded earlier.
                                path = child.VaultConnection.WorkingFoldersManagerInternal.GetPathOfFileInWorkingFolder_Internal(child);
                                pathType = "DEFAULT";
                            }
                            else
                            {
                                path = getTargetFilePath(dependency.ChildFile);
                                pathType = "SPECIFIED";
                            }
                            referencesToUpdate.Add(new FileReference(dependency.RefId, path, dependency.RelationshipType));
                            resolveLoggingHandler("  Updating " + dependency.RelationshipType + " reference with id " + dependency.RefId + " to " + pathType + " path " + path + ".");
                        }
                        else if(!string.IsNullOrEmpty(dependency.RelationshipType))
                        {
                            var message = string.Format("Parent file '{0}' has child '{1}' with link source of '{2}' and no reference identifier.", dependency.Parent.EntityName, dependency.Child.EntityName, dependency.RelationshipType);
                            resolveLoggingHandler(message);
                        }
                    }
                }
            }
            return referencesToUpdate;
        }

        /// <summary>
        /// Retrieves and dispatches the parent folder query to the first file in the queue.
        /// </summary>
        private void loadAllFileParents()
        {
            lock (m_filesWithNoParent)
            {
                // One bulk call on the first file's connection loads the parent folders for the
                // whole queue. The queue is then cleared, so later calls do nothing until new
                // files are queued.
                if (m_filesWithNoParent.Count > 0)
                {
                    m_filesWithNoParent.First().VaultConnection.FileManager.LoadParentFolders(m_filesWithNoParent);
                    m_filesWithNoParent.Clear();
                }
            }
        }

        /// <summary>
        /// Retrieves all file iteration dependencies.
        /// </summary>
        /// <param name="fileToUpdateDependenciesFor">The file root for which dependencies are loaded.</param>
        /// <param name="updateDependenciesForTargetFilePaths">Defines if it should update the dependencies for the target file paths.</param>
        private void gatherDependencies(FileIteration fileToUpdateDependenciesFor, bool updateDependenciesForTargetFilePaths)
        {
            // The lock is held across the fetch. SetDependencies and hasGatheredDependency take
            // this same lock again, which a C# monitor allows on the same thread.
            lock (m_depMap)
            {

                var filesDependenciesToGather = new List<FileIteration>();

                if (updateDependenciesForTargetFilePaths)
                {
                    foreach (var f in TargetFilePaths)
                    {
                        if (!hasGatheredDependency(f.Key))
                        {
                            filesDependenciesToGather.Add(f.Key);
                        }
                    }
                }

                // The file being updated is fetched too, even if it has no target path. The
                // Contains check prevents it from being listed twice.
                if (!filesDependenciesToGather.Contains(fileToUpdateDependenciesFor) && !hasGatheredDependency(fileToUpdateDependenciesFor))
                {
                    filesDependenciesToGather.Add(fileToUpdateDependenciesFor);
                }

                if (filesDependenciesToGather.Count > 0)
                {
                    // All missing dependencies are fetched in one batched call rather than one
                    // call per file.
                    foreach (var p in FileExtensionMethods.GetChildDependencies(filesDependenciesToGather, false, true, Currency.VersionGatheringOption.Actual))
                    {
                        SetDependencies(p.Key, p.Value);
                    }
                }
            }
        }

        private void resolveLoggingHandler(string logtext, bool isError = false)
        {
            // Logging is skipped silently when no provider is set.
            if (VDF.Library.LoggingProvider != null)
                if (isError)
                    VDF.Library.LoggingProvider.LogMessage("UpdateFileReferences", string.Empty, logtext, TraceEventType.Error);
                else
                    VDF.Library.LoggingProvider.LogMessage("UpdateFileReferences", string.Empty, logtext, TraceEventType.Information);
        }

        #endregion
    }
}
