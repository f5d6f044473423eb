namespace Autodesk.DataManagement.Client.Framework.Vault.Models.ExtensionHandlers
{
    using System.Collections.Generic;
    using System.IO;

    using Autodesk.DataManagement.Client.Framework.Currency;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;

    public class UpdateFileReferencesModel
    {
        #region Ref update statuses
        /// <summary>
        /// References whose RefId equals either value, or is null or empty, are dropped in the
        /// constructor. They never get a status and never show in any result.
        /// </summary>
        public const string RefIdFailure = "Failure";
        public const string RefIdIgnore = "Ignore";
        #endregion

        /// <summary>
        /// The constructor stores all of the constructor parameters in public properties.
        /// The references are stored in a dictionary instance in the case that we want to
        /// build the output resuls during this constructor.
        /// </summary>
        /// <param name="vltConn">Vaule connection.</param>
        /// <param name="sourceFile">Source file.</param>
        /// <param name="references">References for the file.</param>
        /// <param name="properties">Property bag for handlers.</param>
        public UpdateFileReferencesModel(Connection vltConn, FilePathAbsolute sourceFile, IEnumerable<FileReference> references,
            bool fileOpened,
            IDictionary<string, object> properties = null)
        {
            //
            // If it looks like the file isn't new then make sure it exists.
            //
            FileNewAndUnsaved = !Path.IsPathRooted(sourceFile.FullPath);
            // A path that is not rooted, such as "Part1.ipt", is treated as a new unsaved file and
            // is not checked on disk. A rooted path must exist, or construction throws.
            if (FileNewAndUnsaved == false &&
                File.Exists(sourceFile.FullPath) == false)
            {
                throw new System.Exception(sourceFile + " does not exist.");
            }

            VaultConnection = vltConn;
            SourceFile = sourceFile;
            FileOpened = fileOpened;

            Properties = properties;

            if (references != null)
            {
                foreach (FileReference reference in references)
                {
                    // If two references share a RefId, the later one replaces the earlier one, so
                    // only one status is kept per id.
                    if (!string.IsNullOrEmpty(reference.RefId) && 
                        !reference.RefId.Equals(RefIdFailure) && 
                        !reference.RefId.Equals(RefIdIgnore))
                        m_refIdToResults[reference.RefId] = new FileReferenceUpdateStatus(reference);
                }
            }
        }

        /// <summary>
        /// Get the vault connection.
        /// </summary>
        public Connection VaultConnection { get; private set; }

        /// <summary>
        /// Gets the file names.
        /// Where the file will be copied to (working folder file; could be a temp location as well)
        /// </summary>
        public FilePathAbsolute SourceFile { get; private set; }

        /// <summary>
        /// The file is open (checked out)
        /// </summary>
        public bool FileOpened { get; private set; }

        /// <summary>
        /// true is this is new AND UNSAVED (no known working folder) - use with caution
        /// </summary>
        public bool FileNewAndUnsaved { get; private set; }

        /// <summary>
        /// A dictionary of options that can be checked by the handler to handle the update
        /// differently under various circumstances. For example, when a copy design function
        /// calls the file update api, this could be set to indicate the call is part of
        ///  a copy design.
        /// </summary>
        public IDictionary<string, object> Properties { get; private set; }

        /// <summary>
        /// This method is used to get the FileReference instance that represents the data in the file that needs to be changed to point to the new location.
        /// If null is returned there is no reference.
        /// </summary>
        /// <param name="refId">Ref id for the desired FileReference.</param>
        /// <returns>FileReference.</returns>
        public FileReference GetReference(string refId)
        {
            // An id that was filtered out or never supplied returns null. A null refId throws from
            // the dictionary lookup.
            if (!m_refIdToResults.ContainsKey(refId))
            {
                return null;
            }
            return m_refIdToResults[refId].Reference;
        }

        /// <summary>
        /// This method is used to returns all collection FileReference instances that were not processed.
        /// A reference in the input collection with an empty RefId or a RefId value of "Failure" or "Ignore" will
        /// never be subject to update and never appear in the output collection. Therefore, these are not considered unprocessed.
        /// </summary>
        /// <returns>The collection of unprocessed FileReference objects.</returns>
        public IEnumerable<FileReference> GetUnprocessedReferences()
        {
            List<FileReference> refs = new List<FileReference>();
            foreach (FileReferenceUpdateStatus status in m_refIdToResults.Values)
            {
                // Lists references still marked Unknown, that is, ones the handler never reported
                // a result for.
                if (status.Status == FileReferenceUpdateStatus.UpdateStatus.Unknown)
                {
                    refs.Add(status.Reference);
                }
            }
            return refs;
        }

        /// <summary>
        /// This method is used to supply the result of the handler for the reference identified by the reference id.
        /// If this method is not called by the handler or not supplied with a result for a particular reference in the collection,
        /// the status will be Unknown. 
        /// </summary>
        /// <param name="refId">Reference id of the file reference whose status could not be updated.</param>
        /// <param name="status">Status of the attempted reference update for this reference id.</param>
        /// <param name="message">Message describing the status of the processing - generally only included with failure status.</param>
        public void SetUpdateReferenceResult(string refId, FileReferenceUpdateStatus.UpdateStatus status, string message)
        {
            // Results for ids not in the collection are ignored without error.
            if (m_refIdToResults.ContainsKey(refId))
            {
                var foo = m_refIdToResults[refId];
                foo.Status = status;
                foo.ResultDescription = message;
            }
        }

        internal string GenerateLogResults(System.Exception ex = null)
        {
            using (StringWriter stream = new StringWriter())
            {
                string result = "Parent file '" + SourceFile + "' results:";
                stream.WriteLine(result);

                if (ex != null)
                {
                    result = "\tResolve failed with exception " + ex.Message;

                    stream.WriteLine(result);
                    stream.WriteLine(ex.Source);
                    stream.WriteLine(ex.StackTrace);
                }

                foreach (KeyValuePair<string, FileReferenceUpdateStatus> kvp in m_refIdToResults)
                {
                    result = "\tReference '" + kvp.Value.Reference.Path + "' (" + kvp.Key + ") [" + kvp.Value.Reference.SourceTag + "] results:" + kvp.Value.Status;
                    if (!string.IsNullOrEmpty(kvp.Value.ResultDescription))
                    {
                        result += " - " + kvp.Value.ResultDescription;
                    }
                    stream.WriteLine(result);
                }
                // StringWriter.ToString still returns the written text after Close.
                stream.Close();
                return stream.ToString();
            }
        }

        public FileReferenceUpdateStatus GetStatus(FileReference reference)
        {
            FileReferenceUpdateStatus stat = null;
            // References dropped by the constructor return null here. A reference with a null
            // RefId makes the lookup throw.
            if(m_refIdToResults.TryGetValue(reference.RefId, out stat))
                return stat;
            return null;
        }

        internal IEnumerable<FileReferenceUpdateStatus> GetResolutionResults()
        {
            // Returns the dictionary's live value collection, so results set after this call are
            // visible through it.
            return m_refIdToResults.Values;
        }

        private Dictionary<string, FileReferenceUpdateStatus> m_refIdToResults = new Dictionary<string, FileReferenceUpdateStatus>();
    }
}
