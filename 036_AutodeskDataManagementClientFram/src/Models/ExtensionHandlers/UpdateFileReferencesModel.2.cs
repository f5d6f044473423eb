using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models.ExtensionHandlers
{
    /// <summary>
    /// Information about a <see cref="Currency.FileSystem.FileReference"/> used for updating it in the <see cref="Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionHandlers.IFileReferencesExtensionHandler.UpdateReferences(ExtensionHandlers.UpdateFileReferencesModel)"/> extension method.
    /// </summary>
    public class UpdateFileReferencesModel
    {
        #region Member Variables

        public const string RefIdFailure = "Failure";

		public const string RefIdIgnore = "Ignore";
        	
		/// <summary>
        /// Maps the <see cref="FileReference.RefId">file reference</see> of the mapped <see cref="FileReferenceUpdateStatus"/> value.
        /// </summary>
        private Dictionary<string, FileReferenceUpdateStatus> m_refIdToResults = new Dictionary<string, FileReferenceUpdateStatus>();

        #endregion

        #region Properties

        #region Public

        /// <summary>
        /// Gets the Vault connection.
        /// </summary>
        public Connection VaultConnection { get; private set; }

        /// <summary>
        /// Gets the file data of to the file to update.
        /// </summary>
        public FilePathAbsolute SourceFile { get; private set; }

        /// <summary>
        /// Gets the file openness state.
        /// </summary>
        public bool FileOpened { get; private set; }

        /// <summary>
        /// Gets if the file is a new and unsaved file.
        /// </summary>
        public bool FileNewAndUnsaved { get; private set; }

        /// <summary>
        /// Gets additional information required in some cases.
        /// </summary>
        public IDictionary<string, object> Properties { get; private set; }

        #endregion

        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="vltConn">The Vault connection.</param>
        /// <param name="sourceFile">The file to update and add a VDF file with the resulting <paramref name="references"/>.</param>
        /// <param name="references">The resulting references of the update method.</param>
        /// <param name="fileOpened">The file openness state.</param>
        /// <param name="properties">Additional information which may be required in the call.</param>
        /// <exception cref="System.Exception">If the file to be updated does not exist.</exception>
        public UpdateFileReferencesModel(Connection vltConn, FilePathAbsolute sourceFile, IEnumerable<FileReference> references, bool fileOpened, IDictionary<string, object> properties = null)
        {
            // A path that is not rooted marks a new, unsaved file. The existence check applies
            // only to rooted paths, and a missing rooted file throws before any field is set.
            FileNewAndUnsaved = !Path.IsPathRooted(sourceFile.FullPath);

            if (!FileNewAndUnsaved)
            {
                if (!File.Exists(sourceFile.FullPath))
                    throw new System.Exception(sourceFile + " does not exist.");
            }

            VaultConnection = vltConn;
            SourceFile = sourceFile;
            FileOpened = fileOpened;
            Properties = properties;

            if (references != null)
                foreach (FileReference r in references)
                {
                    // References with no id, the failure marker or the ignore marker get no status
                    // entry, so the handler never sees them and they never appear in the results.
                    if (string.IsNullOrEmpty(r.RefId) || r.RefId.Equals(RefIdFailure) || r.RefId.Equals(RefIdIgnore))
                        continue;
                    // A duplicate RefId replaces the earlier entry, so only the last reference
                    // with a given id is kept.
                    m_refIdToResults[r.RefId] = new FileReferenceUpdateStatus(r);
                }
        }

        /// <summary>
        /// Retrieves reference with the specified <paramref name="refId"/>
        /// </summary>
        /// <param name="refId"></param>
        /// <returns><see cref="FileReference"/> or <c>null</c> if reference is not in the dictionary.</returns>
        public FileReference GetReference(string refId)
        {
            // A null refId throws from the dictionary instead of returning null.
            return !m_refIdToResults.ContainsKey(refId) ? null : m_refIdToResults[refId].Reference;
        }

        /// <summary>
        /// Retrieves a series of <see cref="FileReference"/> objects to process.
        /// </summary>
        public IEnumerable<FileReference> GetUnprocessedReferences()
        {
            var unprocessedRefs = new List<FileReference>();

            foreach (FileReferenceUpdateStatus status in m_refIdToResults.Values)
            {
                // After the handler has run, any reference still in this state was not touched by
                // it.
                if (status.Status == FileReferenceUpdateStatus.UpdateStatus.NotProcessed)
                {
                    unprocessedRefs.Add(status.Reference);
                }
            }

            return unprocessedRefs;
        }

        /// <summary>
        /// Changes the update status and result description of the mapped <see cref="FileReferenceUpdateStatus"/> found at the specified <paramref name="refId"/>.
        /// </summary>
        /// <param name="refId">The reference ID to set the update status result for.</param>
        /// <param name="status">The status to set.</param>
        /// <param name="message">The message to set.</param>
        public void SetUpdateReferenceResult(string refId, FileReferenceUpdateStatus.UpdateStatus status, string message)
        {
            // An id that has no entry is ignored silently, so the handler cannot add new
            // references.
            if (m_refIdToResults.ContainsKey(refId))
            {
                FileReferenceUpdateStatus result = m_refIdToResults[refId];
                result.Status = status;
                result.ResultDescription = message;
            }
        }

        #region Privates

        internal string GenerateLogResults(System.Exception ex = null)
        {
            string result; 
            using (var writer = new System.IO.StringWriter())
            {
                writer.WriteLine("Parent file '" + SourceFile + "' results:");
                if (ex != null)
                {
                    writer.WriteLine("\tResolve failed with exception " +  ex.Message);
                    writer.WriteLine(ex.Source);
                    writer.WriteLine(ex.StackTrace);     
                }
                foreach (KeyValuePair<string, FileReferenceUpdateStatus> pair in m_refIdToResults)
                {
                    // Each line shows the reference path, its id, its source tag and its final
                    // status.
                    writer.Write("\tReference '" + pair.Value.Reference.Path + "' (" + pair.Key + ") [" + pair.Value.Reference.SourceTag + "] results:" + pair.Value.Status);
                    if (!string.IsNullOrEmpty(pair.Value.ResultDescription))
                        writer.Write(" - " + pair.Value.ResultDescription);
                    writer.WriteLine();
                }
                writer.Close();
                result = writer.ToString();
            }
            return result;
        }

        #endregion
        /// <summary>
        /// Retrieves the status of the provided <paramref name="reference"/>.
        /// </summary>
        /// <param name="reference">The reference to query the status of.</param>
        /// <returns>The available status of the provided reference.</returns>
        public FileReferenceUpdateStatus GetStatus(FileReference reference)
        {
            FileReferenceUpdateStatus value = null;
            // A reference that was filtered out in the constructor returns null here.
            return m_refIdToResults.TryGetValue(reference.RefId, out value) ? value : null;
        }

        internal IEnumerable<FileReferenceUpdateStatus> GetResolutionResults()
        {
            // This returns a live view of the dictionary values, not a copy.
            return m_refIdToResults.Values;
        }
    }
}
