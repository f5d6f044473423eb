/*
 * Finds the Vault add-in among Inventor's add-ins and fetches files through its automation object.
 */
using System;
using System.Linq;

using Inventor;
using VaultAddInLib;

namespace iLogic
{
    internal class VaultApplication
    {
        private static readonly Guid vaultGuid = new Guid("{48B682BC-42E6-4953-84C5-3D253B52E77B}");
        private readonly IVaultApplication m_vaultApp;

        public VaultApplication(InventorServerObject app)
        {

            // Selects add-ins whose class id matches vaultGuid; SingleOrDefault gives null when
            // none matches and throws if more than one does.
            var vaultAddIn =
                from addin in app.ApplicationAddIns.Cast<ApplicationAddIn>()
                let guid = new Guid(addin.ClassIdString)
                where guid == vaultGuid
                select addin;
            var vaultAddInActive = vaultAddIn.SingleOrDefault();
            // If the add-in is absent or not activated, m_vaultApp stays null and FetchFile
            // reports fetchFail_NoVault.
            if (vaultAddInActive != null && vaultAddInActive.Activated)
            {
                m_vaultApp = vaultAddInActive.Automation as IVaultApplication;
            }
        }

        public FetchFileResult FetchFile(string fullFileName)
        {
            if (m_vaultApp == null)
            {
                return FetchFileResult.fetchFail_NoVault;
            }
            // result starts as fetchSuccess and is overwritten through the ref argument by the
            // add-in's FetchFile.
            FetchFileResult result = FetchFileResult.fetchSuccess;
            m_vaultApp.FileUtility.FetchFile(fullFileName, ref result);
            return result;
        }
    }
}
