/*
 * Exposes vault administration calls as static methods that take a Connection: adding and looking
 * up knowledge vaults, reading and writing vault and system options, site compatibility, timeouts,
 * search page size and the maximum file size. Most calls go to the knowledge vault service through
 * GetKnowledgeVaultService. Vault listing, the lookups by name and ID, and the size limit use the
 * filestore services instead and repeat the same two null checks inline. GetSystemOption alone
 * wraps its call in ExecuteActionIgnorePermissionException, which turns permission failures into a
 * null result instead of an exception.
 */
using System;
using System.ComponentModel;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class KnowledgeVaultServiceMethods
    {
        /// <summary>
        /// Server error codes, compared as strings against what VaultServiceErrorExceptionParser
        /// extracts; either one marks the failure as a permission problem.
        /// </summary>
        private const string SERVER_ERROR_INVALID_PRINCIPAL = "106";
        private const string SERVER_ERROR_PERMISSION_DENIED = "303";

        public static KnowledgeVault AddKnowledgeVault(Connection vdfConn, string vaultName)
        {
            return GetKnowledgeVaultService(vdfConn).AddKnowledgeVault(vaultName);
        }

        /// <summary>
        /// Unlike AddKnowledgeVault, listing goes to the filestore vault service, so it does its
        /// own null checks instead of using GetKnowledgeVaultService.
        /// </summary>
        public static KnowledgeVault[] GetAllKnowledgeVaults(Connection vdfConn)
        {
            if (vdfConn == null)
            {
                throw new ArgumentNullException("vdfConn");
            }

            if (vdfConn.WebServiceManager == null)
            {
                throw new ArgumentNullException("WebServiceManager");
            }

            return vdfConn.WebServiceManager.FilestoreVaultService.GetAllKnowledgeVaults();
        }

        /// <summary>
        /// Retrieve maximum file size in kilobytes.
        /// </summary>
        /// <returns>Maximum file size in kilobytes.</returns>
        public static long GetMaximumFileSize(Connection vdfConn)
        {
            if (vdfConn == null)
            {
                throw new ArgumentNullException("vdfConn");
            }

            if (vdfConn.WebServiceManager == null)
            {
                throw new ArgumentNullException("WebServiceManager");
            }

            // Integer division truncates toward zero: a part size of 1,500,000 bytes gives 1464,
            // and anything under 1024 bytes gives 0.
            return vdfConn.WebServiceManager.FilestoreService.GetMaximumPartSize() / 1024;        // The webservice returns bytes
        }

        public static long GetExecutionTimeout(Connection vdfConn)
        {
            return GetKnowledgeVaultService(vdfConn).GetExecutionTimeout();
        }

        /// <summary>
        /// Create the vault filestore master vault
        /// </summary>
        public static void CreateKnowledgeVaultMaster(Connection vdfConn, string dbUser, string dbPassword)
        {
            GetKnowledgeVaultService(vdfConn).CreateKnowledgeVaultMaster(dbUser, dbPassword);
        }

        /// <summary>
        /// Retrieve vault by name
        /// </summary>
        /// <param name="name">vault name</param>
        /// <returns>KnowledgeVault object</returns>
        public static KnowledgeVault GetKnowledgeVaultByName(Connection vdfConn, string name)
        {
            if (vdfConn == null)
            {
                throw new ArgumentNullException("vdfConn");
            }

            if (vdfConn.WebServiceManager == null)
            {
                throw new ArgumentNullException("WebServiceManager");
            }

            return vdfConn.WebServiceManager.FilestoreVaultService.GetKnowledgeVaultByName(name);
        }

        /// <summary>
        /// Retrieve vault by id
        /// </summary>
        /// <param name="vaultId">vault id</param>
        /// <returns>KnowledgeVault object</returns>
        public static KnowledgeVault GetKnowledgeVaultById(Connection vdfConn, long vaultId)
        {
            if (vdfConn == null)
            {
                throw new ArgumentNullException("vdfConn");
            }
    
            if (vdfConn.WebServiceManager == null)
            {
                throw new ArgumentNullException("WebServiceManager");
            }

            return vdfConn.WebServiceManager.FilestoreVaultService.GetKnowledgeVaultById(vaultId);
        }

        /// <summary>
        /// Retrieve vault Option
        /// </summary>
        /// <returns>name value string</returns>
        public static string GetVaultOption(Connection vdfConn, string optionName)
        {
            return GetKnowledgeVaultService(vdfConn).GetVaultOption(optionName);
        }

        /// <summary>
        /// Set vault Option
        /// </summary>
        public static void SetVaultOption(Connection vdfConn, string optionName, string optionValue)
        {
            GetKnowledgeVaultService(vdfConn).SetVaultOption(optionName, optionValue);
        }

        public static string GetSystemOption(Connection vdfConn, string optionName)
        {
            // Stays null if the call fails with a permission error, so a null result can mean
            // either a denied read or a null value from the server.
            string ret = null;

            // The lambda assigns the captured local because the helper only reports success as a
            // bool, and that bool is not used here.
            ExecuteActionIgnorePermissionException(() =>
            {
                ret = GetKnowledgeVaultService(vdfConn).GetSystemOption(optionName);
            });

            return ret;
        }

        /// <summary>
        /// Returns true once the action completes and false when it fails with an invalid-principal
        /// or permission-denied error. Any other VaultServiceErrorException is rethrown by the bare
        /// throw with its stack trace kept, and other exception types pass through uncaught.
        /// </summary>
        private static bool ExecuteActionIgnorePermissionException(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (VaultServiceErrorException ex)
            {
                if (IsVaultPermissionException(ex))
                {
                    return false;
                }
                else
                {
                    throw;
                }
            }
        }


        /// <summary>
        /// A new parser is created for each check, and an error code matching neither constant, a
        /// null code included, counts as not a permission error.
        /// </summary>
        private static bool IsVaultPermissionException(VaultServiceErrorException ex)
        {
            VaultServiceErrorExceptionParser errorParser = new VaultServiceErrorExceptionParser();

            string errCode = errorParser.GetErrorCode(ex);
            if (errCode == SERVER_ERROR_INVALID_PRINCIPAL || errCode == SERVER_ERROR_PERMISSION_DENIED)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike GetSystemOption, writing a system option lets permission errors reach the caller.
        /// </summary>
        public static void SetSystemOption(Connection vdfConn, string optionName, string optionValue)
        {
            GetKnowledgeVaultService(vdfConn).SetSystemOption(optionName, optionValue);
        }
        
        /// <summary>
        /// Determines site compatibility with Master Vault.
        /// </summary>
        public static SiteCompat GetSiteCompatibilityWithKnowledgeMaster(Connection vdfConn)
        {
            return GetKnowledgeVaultService(vdfConn).GetSiteCompatibilityWithKnowledgeMaster();
        }

        /// <summary>
        /// Determines site compatibility with a KnowledgeVault.
        /// </summary>
        public static SiteCompat GetSiteCompatibilityWithKnowledgeVault(Connection vdfConn, string name)
        {
            return GetKnowledgeVaultService(vdfConn).GetSiteCompatibilityWithKnowledgeVault(name);
        }

        /// <summary>
        /// Gets site config value for vault/item search result page size.
        /// </summary>
        public static int GetSearchPageSize(Connection vdfConn)
        {
            // Passes the server's GetSearchPagesize value straight through, with no range check.
            return GetKnowledgeVaultService(vdfConn).GetSearchPagesize();
        }

        /// <summary>
        /// Shared guard for the knowledge vault service calls: a null connection or a missing web
        /// service manager raises ArgumentNullException naming the parameter or the property.
        /// </summary>
        private static KnowledgeVaultService GetKnowledgeVaultService(Connection vdfConn)
        {
            if (vdfConn == null)
            {
                throw new ArgumentNullException("vdfConn");
            }

            if (vdfConn.WebServiceManager == null)
            {
                throw new ArgumentNullException("WebServiceManager");
            }

            return vdfConn.WebServiceManager.KnowledgeVaultService;
        }
    }
}
