using Autodesk.Connectivity.Explorer.Extensibility;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.Extensibility.Framework;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.Explorer.ExtensibilityTools
{
    /// <summary>
    /// The ExplorerLoader class retrieves an IExplorerUtil object, which Vault extensions can use to interact with the Vault user interface. There are two ways to load the object. 
    /// If you're writing a Vault Explorer extension, you can use the GetExplorerUtil method, passing in the IApplication object that Vault makes available to your extension's entry point.
    /// If you're writing a client-server extension and don't have the IApplication object, you can use the LoadExplorerUtil method.
    /// </summary>
    /// <remarks>
    /// If your client-server extension uses LoadExplorerUtil, you must add the ExtensibilityTools assembly Autodesk.Connectivity.Explorer.ExtensibilityTools.dll to your extension DLL's references. 
    /// LoadExplorerUtil finds the Vault client installation through the Windows registry and loads its assemblies from the folder of the client executable.
    /// 
    /// If you are writing a Vault Explorer extension, the entry point code uses an IApplication object that we make available, and you can use that object to retrieve an IExplorerUtil object.
    /// </remarks>
    public sealed class ExplorerLoader
    {
        /// <summary>
        /// Set once Init has hooked AssemblyResolve, so that later loads never hook the handler a
        /// second time or add to PATH again.
        /// </summary>
        static bool m_isInit = false;

        /// <summary>
        /// Gets the explorer data utilities.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <returns>IExplorerUtil.</returns>
        public static IExplorerUtil GetExplorerUtil(IApplication application)
        {
            // Loads by display name, so the helper assembly must already be reachable from the
            // hosting application's probing path; this overload never reads the registry.
            Assembly assembly = Assembly.Load("Connectivity.Explorer.ExtensibilityUtil");

            //create an instance of Explorer util object...
            IExplorerUtil exUtil = (IExplorerUtil)assembly.CreateInstance("Connectivity.Explorer.ExtensibilityUtil.ExplorerUtil", false, BindingFlags.CreateInstance, null, new object[] { application }, null, null);
            return exUtil;
        }

        /// <summary>
        /// loads the explorer util.
        /// </summary>
        /// <param name="server">The server.</param>
        /// <param name="vaultName">Name of the vault.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="ticket">The ticket.</param>
        /// <returns>IExplorerUtil.</returns>
        /// <exception cref="Autodesk.Connectivity.Extensibility.Framework.ExtensionException"><see cref="ErrorCodes.EXPLORERUTIL_CLIENT_NOT_FOUND" /> The client's version of Vault was not found. </exception>
        public static IExplorerUtil LoadExplorerUtil(string server, string vaultName, long userId, string ticket)
        {
            //find the installed Vault client.
            Product product;
            string fileName;
            GetProductFromRegistry(out product, out fileName);
            // A registry value that points at a missing executable is treated the same as no
            // install at all, so callers only get a path that exists on disk.
            if (fileName == null || product == null || !File.Exists(fileName))
            {
                throw new ExtensionException(ErrorCodes.EXPLORERUTIL_CLIENT_NOT_FOUND, "Vault Client install not found");
            }

            //using this to determine where the files are...
            string fileInfo = Path.GetDirectoryName(fileName);

            string overrideLoadPath = null;
            // A 32-bit process (pointer size 4) also probes the x32 subfolder, which is then
            // searched before the client folder.
            if (IntPtr.Size == 4)
                overrideLoadPath = Path.Combine(fileInfo, @"x32");

            return LoadExplorerUtil(product, server, vaultName, userId, ticket, fileInfo, overrideLoadPath);
        }

        /// <summary>
        /// Loads the explorer util.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <param name="server">The server.</param>
        /// <param name="vaultName">Name of the vault.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="ticket">The ticket.</param>
        /// <param name="loadPath">The load path.</param>
        /// <param name="overrideLoadPath">The override load path.</param>
        /// <returns>IExplorerUtil.</returns>
        public static IExplorerUtil LoadExplorerUtil(Product product, string server, string vaultName, long userId, string ticket, string loadPath, string overrideLoadPath)
        {
            // These static fields are read by Init and by the resolve handler, so they must be set
            // before Init runs. A second call overwrites them for all later resolutions, but PATH
            // is only changed on the first call.
            m_loadPath = loadPath;
            m_overrideLoadPath = overrideLoadPath;

            Init();

            // LoadFile binds to this exact file, so its dependencies are found through the
            // AssemblyResolve handler hooked in Init.
            Assembly AExUtil = Assembly.LoadFile(Path.Combine(loadPath, "Connectivity.Explorer.ExtensibilityUtil.dll"));

            // The argument order must match an ExplorerUtil constructor taking the load path,
            // product name, config file name, server, vault name, user id and ticket.
            return (IExplorerUtil)AExUtil.CreateInstance("Connectivity.Explorer.ExtensibilityUtil.ExplorerUtil", false, BindingFlags.CreateInstance, null, new object[] { loadPath, product.SystemName, product.ConfigFileName, server, vaultName, userId, ticket }, null, null);
        }

        /// <summary>
        /// Gets the exe path.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <returns>System.String.</returns>
        public static string GetExePath(Product product)
        {
            // Looks in the native key first and then under Wow6432Node.
            string exePath = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\" + REG_PATH + product.RegistryKey, REG_VALUE_NAME, null);
            if (exePath == null)
            {
                exePath = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\" + REG_PATH2 + product.RegistryKey, REG_VALUE_NAME, null);
            }
            // In a 32-bit process, a value found under the 64-bit registry view replaces any value
            // found above. If that key opens but has no Executable value, the result becomes null.
            if (IntPtr.Size == 4)
            {
                var localMachineX64View = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
                if (localMachineX64View != null)
                    localMachineX64View = localMachineX64View.OpenSubKey(REG_PATH + product.RegistryKey);
                if (localMachineX64View != null)
                {
                    exePath = (string)localMachineX64View.GetValue(REG_VALUE_NAME);
                    localMachineX64View.Close();
                }
            }

            return exePath;
        }

        /// <summary>
        /// Gets the product from registry.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <param name="exePath">The exe path.</param>
        public static void GetProductFromRegistry(out Product product, out string exePath)
        {
            exePath = null;
            product = null;

            // Professional is checked first, so when both editions are installed, Professional
            // wins. Both outputs stay null when neither edition is found.
            exePath = GetExePath(Product.VaultProfessional);
            if (exePath != null)
            {
                product = Product.VaultProfessional;
            }
            else
            {
                exePath = GetExePath(Product.Vault);
                if (exePath != null)
                {
                    product = Product.Vault;
                }
            }
        }

        static string REG_PATH = @"SOFTWARE\Autodesk\PLM\";
        static string REG_PATH2 = @"SOFTWARE\Wow6432Node\Autodesk\PLM\";
        static string REG_VALUE_NAME = "Executable";

        static string m_loadPath;
        static string m_overrideLoadPath;

        static void Init()
        {
            if (m_isInit)
                return;

            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            // Unmanaged dependencies in the x32 folder are found through PATH, so the folder is
            // put first. This only happens when it is not already listed, compared without regard
            // to case.
            if (m_overrideLoadPath != null)
            {
                string path = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
                var list = new List<string>(path.Split(Path.PathSeparator));
                if (!list.Contains(m_overrideLoadPath, StringComparer.InvariantCultureIgnoreCase))
                    Environment.SetEnvironmentVariable("PATH", m_overrideLoadPath + Path.PathSeparator + path);
            }
            // Set last, so an exception thrown above leaves Init to be retried on the next call.
            // By then the handler may already have been added once.
            m_isInit = true;
        }

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string assemblyName = args.Name.Split(',')[0];
            if (!String.IsNullOrEmpty(m_overrideLoadPath))
            {
                string fullPath = Path.Combine(m_overrideLoadPath, assemblyName + ".dll");
                if (File.Exists(fullPath))
                    return Assembly.LoadFile(fullPath);
            }
            {
                string fullPath = Path.Combine(m_loadPath, assemblyName + ".dll");
                if (File.Exists(fullPath))
                    return Assembly.LoadFile(fullPath);
            }
            // Returning null lets the runtime raise its normal load failure.
            return null;
        }
    }

    /// <summary>
    /// Holds the product name, configuration file name, and Windows registry key for specific Vault deployments.
    /// </summary>
    /// <remarks>The Product constructor is private and cannot be accessed or used publicly.</remarks>
    [Serializable]
    [XmlType()]
    public sealed class Product
    {
        internal string SystemName { get; private set; }
        internal string ConfigFileName { get; private set; }
        internal string RegistryKey { get; private set; }

        private Product(string systemName, string configFileName, string registryKey)
        {
            SystemName = systemName;
            ConfigFileName = configFileName;
            RegistryKey = registryKey;
        }
        /// <summary>
        /// The system name carries the year version and the registry key carries the internal
        /// release number. GetExePath appends the registry key to the PLM registry path.
        /// </summary>
        public static Product Vault = new Product(global::Connectivity.Branding.Vault.NotLocalized.ProductName_Autodesk_VaultBasic_YearVersion, "Connectivity.Vault.dll.config", global::Connectivity.Branding.Vault.NotLocalized.ProductName_Autodesk_VaultBasic_InternalReleaseNumber);
        public static Product VaultProfessional = new Product(global::Connectivity.Branding.Vault.NotLocalized.ProductName_Autodesk_VaultProfessional_YearVersion, "Connectivity.VaultPro.dll.config", global::Connectivity.Branding.Vault.NotLocalized.ProductName_Autodesk_VaultProfessional_InternalReleaseNumber);
    }
}
