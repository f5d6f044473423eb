/*
 * Fetches a file from Vault and, recursively, the missing files it references, when the active
 * design project is a Vault project. The constructor sets UseVault once; without Vault no
 * VaultApplication is created and every fetch reports not connected. FetchFileRecursive fetches a
 * file, opens it to read its reference descriptors, fetches missing document references
 * recursively and missing OLE references singly, and stops at the first failure, returning that
 * result.
 */
using VaultAddInLib;
using Inventor;

namespace iLogic
{
    class VaultAccess
    {
        /// <summary>
        /// ReferenceStatus value that FetchFileRecursive treats as a missing OLE reference.
        /// </summary>
        private const int MissingOleReferenceStatus = 49668;

        private readonly VaultApplication m_vaultApp;
        public readonly bool UseVault;
        private readonly InventorServerObject m_app;

        public VaultAccess(InventorServerObject app)
        {
            m_app = app;
            UseVault = VaultCheck.ProjectIsVault(app);

            if (!UseVault)
            {
                return;
            }

            m_vaultApp = new VaultApplication(app);
        }

        private FetchFileResult FetchFile(string fullFileName)
        {
            if (m_vaultApp == null)
            {
                return FetchFileResult.fetchFail_NotConnected;
            }
            return m_vaultApp.FetchFile(fullFileName);
        }

        public FetchFileResult FetchFileRecursive(string fullFileName)
        {
            FetchFileResult fetchFileResult = FetchFile(fullFileName);
            if (fetchFileResult != FetchFileResult.fetchSuccess)
            {
                return fetchFileResult;
            }
            // The second argument false opens the document without showing it, so its references
            // can be read.
            Document doc = m_app.Documents.Open(fullFileName, false);
            int missingCount = 0;

            try
            {
                foreach (DocumentDescriptor refDocDesc in doc.ReferencedDocumentDescriptors)
                {
                    if (!refDocDesc.ReferenceMissing)
                    {
                        continue;
                    }
                    missingCount++;
                    string refFileName = refDocDesc.ReferencedFileDescriptor.FullFileName;
                    // Recursion goes depth first; a failure anywhere below is passed straight up
                    // and the remaining references are not fetched.
                    fetchFileResult = FetchFileRecursive(refFileName);
                    if (fetchFileResult != FetchFileResult.fetchSuccess)
                    {
                        return fetchFileResult;
                    }
                }
                foreach (ReferencedOLEFileDescriptor descriptor in doc.ReferencedOLEFileDescriptors)
                {
                    //-------------------------------------
                    // Constants popup up on mouse over
                    // in the Inventor help file.
                    //
                    if ((int)descriptor.ReferenceStatus != MissingOleReferenceStatus)
                    {
                        continue;
                    }
                    missingCount++;
                    string refFileName = descriptor.FullFileName;
                    // OLE references go through FetchFile only, so references inside them are not
                    // followed.
                    fetchFileResult = FetchFile(refFileName);
                    if (fetchFileResult != FetchFileResult.fetchSuccess)
                    {
                        return fetchFileResult;
                    }
                }
            }
            finally
            {
                // The finally also runs on early failure returns; when anything was missing the
                // document is closed, otherwise only this reference to it is released.
                if (missingCount > 0)
                {
                    doc.Close(true);
                }
                else
                {
                    doc.ReleaseReference();
                }
            }
            // Reached only with fetchSuccess, from the first fetch or from the last missing
            // reference fetched.
            return fetchFileResult;
        }
    }
}
