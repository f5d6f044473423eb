namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;

    using Autodesk.DataManagement.Client.Framework.Internal;
    using Autodesk.DataManagement.Client.Framework.Currency;

    using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
    using Autodesk.DataManagement.Client.Framework.Vault.Internal;
    using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionHandlers;
    

    public class UpdateFileReferencesModel
    {
        #region Public Constructors

        /// <summary>
        /// Defaults: only children whose path changed are rewritten, and the local status record is
        /// rewritten after each update.
        /// </summary>
        public UpdateFileReferencesModel()
        {
            ForceUpdateOfTargetFilePaths = false;
            UpdateVaultStatus = true;
            Properties = new DelegateValueDictionary<string, object>();
        }

        #endregion
        #region Public Properties

        public bool ForceUpdateOfTargetFilePaths { get; set; }

        /// <summary>
        /// If true, the UpdateFileReferences function will also update the input file's vault status in
        /// the ~CacheLib\VaultMetaData folder. This operation calculates a CRC for the input file's working folder
        /// file so this needs to be called after the updated file has been saved (failure to do so will cause the input
        /// checksum to be out of sync). Setting to false will require that the client handle updating the file's status
        /// in the meta data folder. Invoking the FileManager.WriteVaultFileState function will perform the required operation.
        /// </summary>
        public bool UpdateVaultStatus { get; set; }

        #endregion
        #region Public Methods

        public DelegateValueDictionary<string, object> Properties { get; private set; }

        public bool FileOpened { get; set; }

        public void SetTargetFilePath(FileIteration file, FilePathAbsolute fullFileNameOfTargetLocation)
        {
            // The iteration-keyed map decides which files get dependencies gathered. The master-id
            // map answers lookups, so any iteration of the same file finds its target. Setting a
            // file again overwrites both entries.
            m_pathMap[file] = fullFileNameOfTargetLocation;
            m_masterIdPathMap[file.EntityMasterId] = fullFileNameOfTargetLocation;

            // Files without a loaded parent folder are queued so loadAllFileParents can load them
            // all in one LoadParentFolders call before references are computed.
            if (file.Parent == null)
            {
                lock (m_filesWithNoParent)
                {
                    m_filesWithNoParent.Add(file);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetDependencies(FileIteration file, IEnumerable<FileRelationship> deps)
        {
            // The two locks are taken one after the other, never nested. gatherDependencies holds
            // m_depMap while calling this method, so taking m_depMap inside m_filesWithNoParent
            // here would invert that order.
            lock (m_filesWithNoParent)
            {
                if (file.Parent == null)
                {
                    m_filesWithNoParent.Add(file);
                }
                if (deps != null)
                {
                    foreach (FileRelationship rel in deps)
                    {
                        if (rel == null) 
                            continue;
                        if (rel.ChildFile != null && rel.ChildFile.Parent == null)
                        {
                            m_filesWithNoParent.Add(rel.ChildFile);
                        }
                        if (rel.ParentFile != null && rel.ParentFile.Parent == null)
                        {
                            m_filesWithNoParent.Add(rel.ParentFile);
                        }
                    }
                }
            }
            lock (m_depMap)
            {
                // A null deps value is still stored. The key then exists, so hasGatheredDependency
                // reports the file as gathered and it is not fetched again, and GetRefsToUpdate
                // returns null for it.
                m_depMap[file.EntityIterationId] = deps;
            }
        }
        #endregion
        internal IEnumerable<FileReferenceUpdateStatus> UpdateFileReferences(FileIteration fileToUpdate, FilePathAbsolute fullPathOfFileToUpdate)
        {
            IEnumerable<FileReference> refsToUpdate = GetRefsToUpdate(fileToUpdate);
            return UpdateRefsInLocalFile(fileToUpdate, fullPathOfFileToUpdate, refsToUpdate);
        }

        public IEnumerable<FileReference> GetRefsToUpdate(FileIteration fileToUpdate)
        {
            IEnumerable<FileReference> refsToUpdate = null;
            // This fetches dependencies for every target file not yet gathered, together with this
            // one, in one batch. Later calls for other target files are then served from m_depMap.
            gatherDependencies(fileToUpdate, true);
            IEnumerable<FileRelationship> deps = getDependencies(fileToUpdate);
            // Returns null, not an empty collection. updateRefsInLocalFile_ treats null as nothing
            // to do.
            if (deps == null)
                return refsToUpdate;
            // Must run after gathering, because SetDependencies queues the parent and child files
            // of each relationship for parent loading.
            loadAllFileParents();
            refsToUpdate = getReferencesToUpdate(deps);
            return refsToUpdate;
        }

        public IEnumerable<FileReferenceUpdateStatus> UpdateRefsInLocalFile(FilePathAbsolute fullPathOfFileToUpdate,
            IEnumerable<FileReference> references, FileIdentity.Identity originalFileIdentity = null)
        {
            // Without a FileIteration the handler gets a null connection. The status record is
            // written only if originalFileIdentity is supplied.
            return updateRefsInLocalFile_(null, fullPathOfFileToUpdate, references, originalFileIdentity);
        }

        /// <summary>
        /// Updates the file references that are specified in the file identified by the fullPathOfFileToUpdate parameter. 
        /// If UpdateVaultStatus is true, the UpdateFileReferences function will also update the input file's vault status in
        /// the ~CacheLib\VaultMetaData folder. This operation calculates a CRC for the input file's working folder
        /// file so this needs to be called after the updated file has been saved (failure to do so will cause the input
        /// checksum to be out of sync). Setting to false will require that the client handle updating the file's status
        /// in the meta data folder. Invoking the FileManager.WriteVaultFileState function will perform the required operation.
        /// </summary>
        /// <param name="fileToUpdate"></param>
        /// <param name="fullPathOfFileToUpdate"></param>
        /// <param name="references"></param>
        /// <returns></returns>
        public IEnumerable<FileReferenceUpdateStatus> UpdateRefsInLocalFile(FileIteration fileToUpdate, FilePathAbsolute fullPathOfFileToUpdate,
            IEnumerable<FileReference> references)
        {
            // The vault-side create date, modified date and checksum are captured here and written
            // into the local status record next to the CRC of the local file.
            return updateRefsInLocalFile_(fileToUpdate, fullPathOfFileToUpdate, references, new FileIdentity.Identity(fileToUpdate.CreateDate, fileToUpdate.LastModifiedDate, (int)fileToUpdate.Checksum));
        }

        internal event System.EventHandler<PreUpdateFileReferencesEventArgs> PreUpdateFileReferences;

       /// <summary>
        /// Event that is raised after the UpdateFileReferences function has completed. The registered event handlers are passed an event args object of type PostUpdateFileReferencesEventArgs.
       /// </summary>
        internal event System.EventHandler<PostUpdateFileReferencesEventArgs> PostUpdateFileReferences;

        /// <summary>
        /// Event arguments for the PreUpdateFileReferences event.
        /// </summary>
        internal class PreUpdateFileReferencesEventArgs : System.EventArgs
        {
            #region Private Fields

            private readonly FileIteration m_fileToUpdate;
            private readonly FilePathAbsolute m_fullPathOfFileToUpdate;

            #endregion
            #region Internal Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="PreUpdateFileReferencesEventArgs"/> class.
            /// </summary>
            /// <param name="fileToUpdate">A file.</param>
            /// <param name="fullPathOfFileToUpdate">The full path of fileToUpdate.</param>
            internal PreUpdateFileReferencesEventArgs(FileIteration fileToUpdate, FilePathAbsolute fullPathOfFileToUpdate)
            {
                m_fileToUpdate = fileToUpdate;
                m_fullPathOfFileToUpdate = fullPathOfFileToUpdate;
            }

            #endregion
            #region Public Properties

            /// <summary>
            /// Gets the file to update.
            /// </summary>
            public FileIteration FileToUpdate { get { return m_fileToUpdate; } }
            #endregion
            #region Private Properties

            private FilePathAbsolute FullPathOfFileToUpdate { get { return m_fullPathOfFileToUpdate; } }
            #endregion
        }

        /// <summary>
        /// Event arguments for the PostUpdateFileReferences event.
        /// </summary>
        internal class PostUpdateFileReferencesEventArgs : System.EventArgs
        {
            #region Private Fields

            private readonly FileIteration m_updatedFile;
            private readonly FilePathAbsolute m_fullPathOfUpdatedFile;
            private readonly IEnumerable<FileReferenceUpdateStatus> m_updateFileReferencesResults;

            #endregion
            #region Internal Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="PostUpdateFileReferencesEventArgs"/> class.
            /// Event arguments for the PostUpdateFileReferences event.
            /// </summary>
            /// <param name="updatedFile">A file.</param>
            /// <param name="fullPathOfUpdatedFile"> The full path of updatedFile.</param>
            /// <param name="updateFileReferencesResults">Results of update</param>
            internal PostUpdateFileReferencesEventArgs(FileIteration updatedFile,
                FilePathAbsolute fullPathOfUpdatedFile,
                IEnumerable<FileReferenceUpdateStatus> updateFileReferencesResults)
                    :base()
            {
                m_updatedFile = updatedFile;
                m_fullPathOfUpdatedFile = fullPathOfUpdatedFile;
                m_updateFileReferencesResults = updateFileReferencesResults;
            }

            #endregion
            #region Public Properties

            public FileIteration UpdatedFile { get { return m_updatedFile; } }

            #endregion
            #region Private Properties

            private FilePathAbsolute FullPathOfUpdatedFile { get { return m_fullPathOfUpdatedFile; } }
            private IEnumerable<FileReferenceUpdateStatus> UpdateFileReferencesResults { get { return m_updateFileReferencesResults; } }

            #endregion
        }
        #region Private/Internal

        private Dictionary<FileIteration, FilePathAbsolute> m_pathMap = new Dictionary<FileIteration, FilePathAbsolute>();

        private Dictionary<long, FilePathAbsolute> m_masterIdPathMap = new Dictionary<long, FilePathAbsolute>();

        private Dictionary<long, IEnumerable<FileRelationship>> m_depMap = new Dictionary<long, IEnumerable<FileRelationship>>();

        private HashSet<FileIteration> m_filesWithNoParent = new HashSet<FileIteration>();

        private IEnumerable<KeyValuePair<FileIteration, FilePathAbsolute>> TargetFilePaths { get { return m_pathMap; } }

        private IEnumerable<FileReferenceUpdateStatus> updateRefsInLocalFile_(FileIteration fileToUpdate, FilePathAbsolute fullPathOfFileToUpdate, IEnumerable<FileReference> references, FileIdentity.Identity originalFileIdentity)
        {
            IEnumerable<FileReferenceUpdateStatus> referenceUpdateStatuses = new List<FileReferenceUpdateStatus>();
            // With null or no references, no events fire, nothing is logged and an empty list is
            // returned.
            if (references != null && references.Count() > 0)
            {
                resolveLoggingHandler("Processing " + fullPathOfFileToUpdate);
                FirePreUpdateFileReferencesEvent(fileToUpdate, fullPathOfFileToUpdate);

                // This constructor throws if a rooted path does not exist. That happens after the
                // pre-update event has fired and outside both try blocks, so the exception reaches
                // the caller.
                ExtensionHandlers.UpdateFileReferencesModel updateFileReferences = new ExtensionHandlers.UpdateFileReferencesModel(fileToUpdate == null ? null : fileToUpdate.VaultConnection, fullPathOfFileToUpdate, references, FileOpened, Properties);
                try
                {
                    // If the handler throws, the failure is logged and results are still
                    // collected. References the handler had not reported keep whatever status they
                    // were created with.
                    ExtensionHandlerManager.Instance.FileReferencesProvider.UpdateReferences(updateFileReferences);
                }
                catch (System.Exception updateReferenceException)
                {
                    resolveLoggingHandler(updateFileReferences.GenerateLogResults(updateReferenceException), true);
                }

                //
                // Collect the results of the operation.
                //
                try
                {
                    // The status record is written after the handler has run and uses the CRC of
                    // the file as it is on disk now. The handler's changes must already be saved,
                    // or the stored checksum will not match. If the write fails, the results are
                    // still returned, and the failure entry replaces the success log.
                    referenceUpdateStatuses = updateFileReferences.GetResolutionResults();

                    //
                    // If the flag is on then create the 'v' file.
                    //
                    if (UpdateVaultStatus && originalFileIdentity != null)
                    {
                        //
                        // Calc the CRC of the local file. If we were not going to write the file state information then
                        // we could skip this operation since it can be lengthy for large files.
                        //
                        int crc = ChecksumUtil.CalcCRC32(fullPathOfFileToUpdate);

                        //
                        // Write the state.
                        //
                        VaultLocalFileMetaDataUtils.WriteMetaData(new VaultLocalFileMetaData(originalFileIdentity.Checksum, originalFileIdentity.ModifiedTime,
                            originalFileIdentity.CreateTime, crc), fullPathOfFileToUpdate);
                    }

                    resolveLoggingHandler(updateFileReferences.GenerateLogResults());
                }
                catch (System.Exception writeStateException)
                {
                    string failureMessage = "Failed to create v file.\n" + updateFileReferences.GenerateLogResults(writeStateException);
                    resolveLoggingHandler(failureMessage, true);
                }

                // Fires even when the handler or the status write failed, so listeners always see
                // a post event for each pre event.
                FirePostUpdateFileReferencesEvent(fileToUpdate, fullPathOfFileToUpdate, referenceUpdateStatuses);
            }

            return referenceUpdateStatuses;
        }

        private void FirePreUpdateFileReferencesEvent(FileIteration fileToUpdate, FilePathAbsolute fullPathOfFileToUpdate)
        {
            PreUpdateFileReferencesEventArgs eventArgs = new PreUpdateFileReferencesEventArgs(fileToUpdate, fullPathOfFileToUpdate);

            FirePreUpdateFileReferencesEvent(this, eventArgs);
        }

        private void FirePostUpdateFileReferencesEvent(FileIteration updatedFile, FilePathAbsolute fullPathOfUpdatedFile, IEnumerable<FileReferenceUpdateStatus> updateFileReferencesResults)
        {
            PostUpdateFileReferencesEventArgs eventArgs = new PostUpdateFileReferencesEventArgs(updatedFile, fullPathOfUpdatedFile, updateFileReferencesResults);
            FirePostUpdateFileReferencesEvent(this, eventArgs);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="logtext"></param>
        /// <param name="isError"></param>
        private void resolveLoggingHandler(string logtext, bool isError = false)
        {
            if (Framework.Library.LoggingProvider != null)
            {
                if (isError)
                    Framework.Library.LoggingProvider.LogMessage("UpdateFileReferences", string.Empty, logtext, TraceEventType.Error, 0);
                else
                    Framework.Library.LoggingProvider.LogMessage("UpdateFileReferences", string.Empty, logtext, TraceEventType.Information, 0);
            }
        }

        private void FirePreUpdateFileReferencesEvent(object sender, PreUpdateFileReferencesEventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call does not cause a null invocation.
            var handler = PreUpdateFileReferences;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void FirePostUpdateFileReferencesEvent(object sender, PostUpdateFileReferencesEventArgs e)
        {
            var handler = PostUpdateFileReferences;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Looks up by master id rather than by iteration, so a relationship pointing at another
        /// iteration of a moved file still counts as having a target.
        /// </summary>
        private bool hasTargetFilePath(FileIteration file)
        {
            return m_masterIdPathMap.ContainsKey(file.EntityMasterId);
        }

        private FilePathAbsolute getTargetFilePath(FileIteration file)
        {
            FilePathAbsolute targetPath = null;
            m_masterIdPathMap.TryGetValue(file.EntityMasterId, out targetPath);
            return targetPath;

        }

        private bool hasGatheredDependency(FileIteration file)
        {
            lock (m_depMap)
            {
                return m_depMap.ContainsKey(file.EntityIterationId);
            }
        }

        private IEnumerable<FileRelationship> getDependencies(FileIteration file)
        {
            lock (m_depMap)
            {
                IEnumerable<FileRelationship> deps;
                m_depMap.TryGetValue(file.EntityIterationId, out deps);
                return deps;
            }
        }

        private IEnumerable<FileReference> getReferencesToUpdate(IEnumerable<FileRelationship> dependencies)
        {
            //
            // Find the references that we plan to update.
            //
            List<FileReference> referencesToUpdate = new List<FileReference>();

            foreach (FileRelationship relationship in dependencies)
            {
                // if the child relationship is an attachment, the child name may not change, but the 
                // containing folder will - this would be a change we might want to update
                bool hasAttachmentFolderChanged = false;
                // Only checked when the vault reports no path change and a target exists. The last
                // segment of the vault path is compared, ignoring case, with the target file name.
                // For example, "$/A/b.ipt" against "C:\W\c.ipt" compares "b.ipt" with "c.ipt" and
                // sets the flag. A vault path with no '/' leaves the flag false.
                if (!relationship.HasPathChanged && hasTargetFilePath(relationship.ChildFile))
                {
                    int startPos = relationship.ChildPath.LastIndexOf("/");

                    if (startPos != -1)
                    {
                        string childName = relationship.ChildPath.Substring(startPos + 1);
                        string fileName = Path.GetFileName(getTargetFilePath(relationship.ChildFile).FullPath);
                        hasAttachmentFolderChanged = string.Compare(childName, fileName, true) != 0;
                    }
                }

                //Only record the reference in the output collection if the 
                //child's path has changed or we're under strict orders to update the path
                //References are returned from the function so the client can
                //update the reference appropriately. 
                //Updating of the reference does not automatically update the active data bag properties.

                //We determined that we do not need to update the child path if what is in the vault is an attachment
                //because 'move' doesn't deal with attachments at all.  
                //But it looks like we also need to update the reference after a copy - moving the file with 'copy' doesn't break the link at all, but doesn't update the 
                //location of the file to the new move-to folder.
                if (!relationship.IsAttachment)
                {
                    // ForceUpdateOfTargetFilePaths adds every child that has a target, even one
                    // whose path is unchanged.
                    if (relationship.HasPathChanged || hasAttachmentFolderChanged ||
                        (ForceUpdateOfTargetFilePaths && hasTargetFilePath(relationship.ChildFile)))
                    {
                        //if refId is null, the AE might indicate to look at a property set in the OLE stream like SWRefs - no problem, we wont update that 
                        //but we need to let them know about the RelationshipType - 
                        if (!string.IsNullOrEmpty(relationship.RefId) && !relationship.RefId.Equals("Failure"))
                        {
                            Currency.Entities.FileIteration childFile = relationship.ChildFile;

                            //
                            // Determine the type of path that should be used for the reference update.
                            //
                            FilePathAbsolute referenceTargetPath = null;
                            string targetPathType = string.Empty;

                            // Make sure we break the link if the requested case.
                            if (string.Compare(relationship.ChildPath, CopyDesignUtils.BreakLinkString) == 0)
                            {
                                // The break-link marker itself is sent as the path, so the handler
                                // can recognise it.
                                referenceTargetPath = new FilePathAbsolute(relationship.ChildPath);
                                targetPathType = "BREAKLINK";
                            }
                            else if (hasTargetFilePath(relationship.ChildFile) == false)
                            {
                                //
                                // Get the working folder path of the file if there is no target path.
                                //
                                referenceTargetPath = childFile.VaultConnection.WorkingFoldersManagerInternal.GetPathOfFileInWorkingFolder_Internal(childFile);
                                // A child with no target is pointed at its current working folder
                                // location.
                                targetPathType = "DEFAULT";
                            }
                            else
                            {
                                //
                                // Get the target path if there is one.
                                //
                                referenceTargetPath = getTargetFilePath(relationship.ChildFile);
                                targetPathType = "SPECIFIED";
                            }


                            // The relationship type goes along with the reference so the handler
                            // knows which kind of link to rewrite.
                            referencesToUpdate.Add(new FileReference(relationship.RefId, referenceTargetPath, relationship.RelationshipType));
                            resolveLoggingHandler("  Updating " + relationship.RelationshipType + " reference with id " + relationship.RefId + " to " + targetPathType + " path " + referenceTargetPath + ".");
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(relationship.RelationshipType))
                            {
                                // References without an id cannot be rewritten. They are only
                                // logged, and only when a relationship type is known.
                                string point2log = "Parent file '" + relationship.Parent.EntityName +
                                                   "' has child '" + relationship.Child.EntityName + 
                                                   "' with link source of '" + relationship.RelationshipType + 
                                                   "' and no reference identifier.";

                                resolveLoggingHandler(point2log);
                            }
                        }
                    }
                }
            }

            return referencesToUpdate;
        }

        private void loadAllFileParents()
        {
            lock (m_filesWithNoParent)
            {
                if (m_filesWithNoParent.Count > 0)
                {
                    // The whole set is loaded through the first file's connection, so all queued
                    // files are expected to share one connection. Clearing afterwards makes the
                    // next call do nothing until more files are queued.
                    m_filesWithNoParent.First().VaultConnection.FileManager.LoadParentFolders(m_filesWithNoParent);
                    m_filesWithNoParent.Clear();
                }
            }
        }

        private void gatherDependencies(FileIteration fileToUpdateDependenciesFor, bool updateDependenciesForTargetFilePaths)
        {
            // m_depMap stays locked across the fetch and the SetDependencies calls, so concurrent
            // callers cannot fetch the same files twice. The nested locks in hasGatheredDependency
            // and SetDependencies re-enter the same monitor.
            lock (m_depMap)
            {
                List<FileIteration> files = new List<FileIteration>();
                if (updateDependenciesForTargetFilePaths)
                {
                    foreach (KeyValuePair<FileIteration, FilePathAbsolute> kvp in TargetFilePaths)
                    {
                        if (!hasGatheredDependency(kvp.Key))
                        {
                            files.Add(kvp.Key);
                        }
                    }
                }
                // Skips the file if it is already in the batch because it is a target file, so it
                // is not requested twice.
                if (!files.Contains(fileToUpdateDependenciesFor))
                {
                    if (!hasGatheredDependency(fileToUpdateDependenciesFor))
                    {
                        files.Add(fileToUpdateDependenciesFor);
                    }
                }
                if (files.Count > 0)
                {
                    // One batched request for all pending files. Each result is then recorded
                    // through SetDependencies, which also queues its parentless files.
                    IDictionary<FileIteration, IEnumerable<FileRelationship>> fileDeps = files.GetChildDependencies(false, true, Currency.VersionGatheringOption.Actual);
                    foreach(KeyValuePair<FileIteration, IEnumerable<FileRelationship>> kvp in fileDeps)
                    {
                        SetDependencies(kvp.Key, kvp.Value);
                    }
                }
            }
        }

        #endregion
    }
}
