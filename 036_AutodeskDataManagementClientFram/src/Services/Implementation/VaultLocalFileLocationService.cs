/*
 * Works out local folders and files for Vault clients: the VaultCommon root under the roaming
 * application-data folder or a custom override, per-connection preference folders below that root,
 * and the extension handler configuration file. The configuration file and the server namespace
 * are looked up lazily and cached in instance fields. GetVaultCommonConnectionPath reads
 * VaultCommonPath on each call, so a path passed to SetVaultCommonPath affects only folders
 * computed after it.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Implementation
{
    /// <summary>Service for providing local file system locations</summary>
    internal class VaultLocalFileLocationService : IVaultLocalFileLocationServiceInternal, IVaultLocalFileLocationService
    {
        #region Properties
        #region - VaultLocalFileLocationService Members
        #region -- IExtendedVaultFilePathService Members

        /// <summary>Gets the common directory used by all clients of all versions</summary>
        public FolderPathAbsolute VaultCommonPath
        {
            get
            {
                // A custom path set through SetVaultCommonPath wins. Otherwise a new path is built
                // on every read, for example %APPDATA% resolving to D:\Roaming gives
                // D:\Roaming\Autodesk\VaultCommon\.
                if (m_customVaultCommonPath != null)
                    return m_customVaultCommonPath;
                return new FolderPathAbsolute(string.Format(@"{0}\Autodesk\VaultCommon\",
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)));
            }
        }

        /// <summary>Gets the default extension handler configuration file</summary>
        public FilePathAbsolute ExtensionHandlerConfigurationFile
        {
            get
            {
                // The search runs in this order: the app setting, then VaultExtensionHandlers.xml
                // beside the executing assembly, then the same name in an ExtensionHandlers
                // subfolder. A result is cached only when a file is found, so if none exists this
                // returns null and the search repeats on the next read.
                if (m_extensionHandlerConfigFile == null)
                {
                    //First check if a config file value has been set
                    string customPath = ConfigurationManager.AppSettings["VaultExtensionHandlersConfigFile"];
                    // An app setting that names a missing file is ignored and the fallback
                    // locations are tried instead.
                    if (!string.IsNullOrEmpty(customPath) && File.Exists(customPath))
                    {
                        m_extensionHandlerConfigFile = new FilePathAbsolute(customPath);
                    }
                    else
                    {
                        //Fall-back methods
                        string currentExecutingAssemblyLocation = Assembly.GetExecutingAssembly().Location;
                        string parentDirectoryPath = new FileInfo(currentExecutingAssemblyLocation).DirectoryName;
                        string possibleExtensionHandlerFilePath =
                            Path.Combine(parentDirectoryPath, "VaultExtensionHandlers.xml");
                        if (File.Exists(possibleExtensionHandlerFilePath))
                        {
                            m_extensionHandlerConfigFile = new FilePathAbsolute(possibleExtensionHandlerFilePath);
                        }
                        else
                        {
                            possibleExtensionHandlerFilePath = Path.Combine(parentDirectoryPath,
                                @"ExtensionHandlers\VaultExtensionHandlers.xml");
                            if (File.Exists(possibleExtensionHandlerFilePath))
                            {
                                m_extensionHandlerConfigFile = new FilePathAbsolute(possibleExtensionHandlerFilePath);
                            }
                        }
                    }
                }
                return m_extensionHandlerConfigFile;
            }
            // The setter replaces the cached file. Setting null clears the cache, so the next read
            // searches again.
            set { m_extensionHandlerConfigFile = value; }
        }

        #endregion -- IExtendedVaultFilePathService Members

        /// <summary>Sets a custom VaultCommon path</summary>
        public void SetVaultCommonPath(FolderPathAbsolute customFolderPath)
        {
            m_customVaultCommonPath = customFolderPath;
        }

        /// <summary>Gets the common path to store connection preferences</summary>
        /// <param name="conn">Connection object, can be NULL if we don't need server or vault specific directory</param>
        public FolderPathAbsolute GetVaultCommonConnectionPath(Vault.Currency.Connections.Connection conn, bool serverSpecific,
            CommonPreferenceVersionRequirements serverVersionSpecific, bool vaultSpecific)
        {
            var connectionDir = VaultCommonPath.FullPath;
            // The Servers segment is added whenever any server, version or vault scoping is
            // requested, even if conn is null.
            if (serverVersionSpecific != CommonPreferenceVersionRequirements.None || serverSpecific ||
                vaultSpecific)
            {
                connectionDir = Path.Combine(connectionDir, @"Servers");
            }
            if (serverVersionSpecific == CommonPreferenceVersionRequirements.VersionSpecific)
            {
                // The version-specific folder is named after the server namespace, cached by
                // getCurrentServerNamespace.
                connectionDir = Path.Combine(connectionDir, getCurrentServerNamespace());
            }
            else if (serverVersionSpecific == CommonPreferenceVersionRequirements.VersionIndependent)
            {
                // VersionIndependent always uses this fixed folder name, so preferences under it
                // are shared across server versions.
                connectionDir = Path.Combine(connectionDir, @"Services_Security_6_29_2011");
            }

            // With a null conn only the Servers and version segments apply. Example:
            // VersionIndependent with server and vault flags, Server "srv" and Vault "V1" gives
            // <common>\Servers\Services_Security_6_29_2011\srv\Vaults\V1, with both names first
            // passed through FixFolderName.
            if (conn != null)
            {
                if (serverSpecific)
                {
                    connectionDir = Path.Combine(connectionDir,
                        Autodesk.Connectivity.WebServicesTools.WebServiceManager.Internal.FixFolderName(conn.Server));
                }
                if (vaultSpecific)
                {
                    connectionDir = Path.Combine(connectionDir, @"Vaults");
                    connectionDir = Path.Combine(connectionDir,
                        Autodesk.Connectivity.WebServicesTools.WebServiceManager.Internal.FixFolderName(conn.Vault));
                }
            }
            return new FolderPathAbsolute(connectionDir);
        }

        private string getCurrentServerNamespace()
        {
            // The namespace is fetched once and reused, but a null or empty answer is not kept and
            // will be requested again on the next call.
            if (string.IsNullOrEmpty(m_serverVersionNameSpace))
            {
                m_serverVersionNameSpace = Connectivity.WebServicesTools.WebServiceManager.Internal.ServerNamespace();
            }
            return m_serverVersionNameSpace;
        }

        #endregion - VaultLocalFileLocationService Members
        #endregion Properties

        private string m_serverVersionNameSpace;
        private FilePathAbsolute m_extensionHandlerConfigFile;
        private FolderPathAbsolute m_customVaultCommonPath;
    }
}
