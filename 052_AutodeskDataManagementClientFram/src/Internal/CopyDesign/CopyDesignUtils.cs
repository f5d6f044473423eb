/*
 * Static helpers for the copy-design forms: a null-or-empty string test, a permission check
 * through the connection's admin service, and the location of rule-set XML files. The rule-set
 * folder sits under the user's roaming application data folder and is created on demand.
 * GetRuleSetFilePath and GetAllRuleSetFilePaths both go through GetRuleSetDir, so either call can
 * create that folder as a side effect.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign {
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using Autodesk.Connectivity.WebServices;
    using Autodesk.DataManagement.Client.Framework.Currency;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
    using RuleSet = Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.RuleSet;
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class CopyDesignUtils {
        
        /// <summary>
        /// Cached by the first GetRuleSetDir call; the path string is rebuilt on every call, but
        /// only the first DirectoryInfo is kept and returned.
        /// </summary>
        private static DirectoryInfo m_ruleSetDirectoryInfo;
        
        public static bool IsNullOrEmpty(string value) {
            return ((value == null) 
                        || (value.Length == 0));
        }

        public static bool HasVaultOptionsSetPermission(Connection connection) {
            if ((connection == null)) {
                throw new ArgumentNullException("vdfConn");
            }
            if ((connection.WebServiceManager == null)) {
                throw new ArgumentNullException("WebServiceManager");
            }
            // The result is true only when the user's permission list has an entry whose Id is 76.
            // A null list or a VaultServiceErrorException gives false, while a null connection or
            // a null web service manager throws before any service call.
            bool result = false;
            if ((connection != null)) {
                try {
                    Permis[] allUserPerms = connection.WebServiceManager.AdminService.GetPermissionsByUserId(connection.UserID);
                    if ((allUserPerms == null)) {
                        return false;
                    }
                    return allUserPerms.Any(p => (p.Id == 76L));
                }
                catch (VaultServiceErrorException ) {
                    result = false;
                }
            }
            return result;
        }

        public static FilePathAbsolute GetRuleSetFilePath(RuleSet ruleset) {
            // Example: a rule set named "Std" maps to Std.xml directly inside the rule-set folder.
            return new FilePathAbsolute(Path.Combine(CopyDesignUtils.GetRuleSetDir().FullName, (ruleset.Name + ".xml")));
        }

        public static DirectoryInfo GetRuleSetDir() {
            FolderPathAbsolute ruleSetPath = new FolderPathAbsolute(string.Format("{0}\\Autodesk\\{1}\\", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Resource.CopyDesignRuleSetDirName));
            if ((m_ruleSetDirectoryInfo == null)) {
                m_ruleSetDirectoryInfo = new DirectoryInfo(ruleSetPath.FullPath);
            }
            if ((m_ruleSetDirectoryInfo.Exists == false)) {
                m_ruleSetDirectoryInfo.Create();
            }
            return m_ruleSetDirectoryInfo;
        }

        public static FileInfo[] GetAllRuleSetFilePaths() {
            return CopyDesignUtils.GetRuleSetDir().GetFiles();
        }
    }
}
