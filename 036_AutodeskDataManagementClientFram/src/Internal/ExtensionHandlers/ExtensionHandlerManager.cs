/*
 * Builds the extension loader from an optional configuration section and picks, for a given file
 * extension, which reference-update handlers may run and in what order. ExtensionLoaderService
 * reads the section when it is built. It may clear the default search folders, adds each
 * configured load path, and fills the static supported and excluded id sets on
 * ExtensionHandlerManager. GetExtensionMetadata then filters the handlers the loader discovers by
 * their Extensions setting and by those id sets, and sorts them by priority; GetExtensionHandlers
 * and FileReferencesProvider use that list. ExtensionHelpers reads typed values out of a handler's
 * string settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.DataManagement.Client.Framework.Vault.Interfaces.ExtensionHandlers;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionHandlers.Schemas;

using Autodesk.Connectivity.Extensibility.Framework;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionHandlers
{
    internal class ExtensionLoaderService
    {
        public ExtensionLoaderService()
        {
            ExtensionLoader = getExtensionLoader();
        }

        public ExtensionLoader ExtensionLoader { get; set; }

        /// <summary>
        /// Any exception while reading the configuration discards the partly set up loader and
        /// returns a fresh one, so a bad section falls back to the default folders instead of
        /// failing the caller. Ids already added to the static sets before the exception stay in
        /// them.
        /// </summary>
        static ExtensionLoader getExtensionLoader()
        {
            ExtensionLoader extensionLoader = new ExtensionLoader();

            try
            {
                var managerConfig = ((Services.Implementation.ApplicationConfigurationService)Library.ApplicationConfiguration).ExtensionHandlerConfigSection;

                if (managerConfig != null)
                {
                    // First, if this configuration section has a Replace directive:
                    var loadPaths = managerConfig.LoadPaths;

                    if (loadPaths.Replace)
                    {
                        // Clear the preexisting extension folders.
                        extensionLoader.SetExtensionFolders(null);
                    }

                    foreach (LoadPathElement loadPath in loadPaths)
                    {
                        string path = loadPath.Path;

                        // Relative paths resolve against the folder that holds the configuration
                        // file, not the working directory. For example, a config at
                        // C:\Cfg\vdf.config with path ..\Ext combines to C:\Cfg\..\Ext, which
                        // GetFullPath normalizes to C:\Ext.
                        if (!System.IO.Path.IsPathRooted(path))
                        {
                            path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Library.ApplicationConfiguration.ExtensionHandlerManagerConfigFilePath.FullPath), path);
                            path = System.IO.Path.GetFullPath(path);
                        }

                        ExtensionFolder.SearchTypeEnum searchType = (loadPath.Recurse) ? ExtensionFolder.SearchTypeEnum.CurrentAndRecurse :
                            ExtensionFolder.SearchTypeEnum.CurrentOnly;

                        extensionLoader.AddExtensionFolder(new ExtensionFolder(path, searchType, false));
                    }

                    // Filling these static sets here is what gives GetExtensionMetadata its
                    // filter; a HashSet ignores an id that is listed twice.
                    foreach (ExtensionHandlerElement extensionHandler in managerConfig.SupportedExtensionHandlers)
                    {
                        ExtensionHandlerManager.SupportedExtensionIds.Add(extensionHandler.Id);
                    }

                    foreach (ExtensionHandlerElement extensionHandler in managerConfig.ExcludedExtensionHandlers)
                    {
                        ExtensionHandlerManager.ExcludedExtensionIds.Add(extensionHandler.Id);
                    }
                }
            }
            catch (Exception ex)
            {
                if (Autodesk.DataManagement.Client.Framework.Library.LoggingProvider != null)
                    Autodesk.DataManagement.Client.Framework.Library.LoggingProvider.LogMessage("VDFExtensionHandlerMananger", "Configuration", ex.Message, System.Diagnostics.TraceEventType.Error, 0, DateTime.UtcNow);

                // if an error occurs continue with default load paths and configuration
                extensionLoader = new ExtensionLoader();
            }
            return extensionLoader;
        }
    }

    internal class ExtensionHandlerManager
    {
        /// <summary>
        /// Lazily creates one shared manager on first access; the constructor is public, so other
        /// instances can still be made directly.
        /// </summary>
        public static ExtensionHandlerManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new ExtensionHandlerManager();
                }
                return m_instance;
            }
        }

        private static ExtensionHandlerManager m_instance = null;

        public ExtensionHandlerManager()
        {
            FileReferencesProvider = new FileReferencesProvider(this);
        }

        internal ExtensionLoader ExtensionLoader
        {
            get
            {
                return Runtime.Instance.Services.Get<ExtensionLoaderService>().ExtensionLoader;
            }
        }

       /// <summary>
       /// Loads and instantiates every allowed handler for the extension in priority order. A
       /// handler whose NewInstance returns null is dropped, so the result can be shorter than the
       /// metadata list.
       /// </summary>
       internal IEnumerable<IFileReferencesProvider> GetExtensionHandlers(string extension)
        {
            // Create instances of all interested extension handlers.
            var handlers = new List<IFileReferencesProvider>();
            foreach (Extension<IFileReferencesProvider> metadata in GetExtensionMetadata(extension))
            {
                Runtime.Instance.Services.Get<ExtensionLoaderService>().ExtensionLoader.LoadExtension(metadata);
                var handler = metadata.NewInstance(null);
                if (handler != null)
                    handlers.Add(handler);
            }

            return handlers;
        }

        /// <summary>
        /// A handler qualifies when one of its Extensions settings contains the extension as a
        /// case-insensitive substring (.dwg inside .dwg;.dwt) and it has a non-empty Id. With no
        /// supported ids, everything not excluded is allowed. Supported {A} alone admits only A.
        /// Supported {*} with Excluded {B} drops B. Supported {B} with Excluded {B} keeps B,
        /// because explicit support wins. An empty supported set with Excluded {*} drops every
        /// handler.
        /// </summary>
        internal IEnumerable<Extension<IFileReferencesProvider>> GetExtensionMetadata(string extension)
        {
            // Each handler is paired with its priority (10 when the setting is missing or not an
            // integer) so the final OrderBy can sort ascending. OrderBy is stable, so priorities
            // 5, 10, 10 give the 5 first and the two 10s in discovery order.
            var extensions = new List<KeyValuePair<int, Extension<IFileReferencesProvider>>>();


            // Get a list of file reference extension FileReferencesProviders
            foreach (Extension<IFileReferencesProvider> metadata in Runtime.Instance.Services.Get<ExtensionLoaderService>().ExtensionLoader.FindExtensions<IFileReferencesProvider>())
            {
                // Does this Extension handle this type of files? 
                if (metadata.Settings.Any(x => ((x.Key == "Extensions") && !(x.Value.IndexOf(extension, StringComparison.OrdinalIgnoreCase) < 0))))
                {
                    // What is the extension priority.
                    int priority = ExtensionHelpers.GetSetting(metadata.Settings, "Priority", 10);

                    // If it handles, cache the metadata.
                    string extensionId = ExtensionHelpers.GetSetting(metadata.Settings, "Id", null);
                    // A handler without an Id is logged and skipped, because the supported and
                    // excluded rules below cannot place it.
                    if (string.IsNullOrEmpty(extensionId))
                    {
                        // Log error the extension created without ID.
                        if (Autodesk.DataManagement.Client.Framework.Library.LoggingProvider != null)
                            Autodesk.DataManagement.Client.Framework.Library.LoggingProvider.LogMessage("VDFExtensionHandlerMananger", "Configuration", "No ID found for extension handler " + metadata.ExtensionTypeString, System.Diagnostics.TraceEventType.Error, 0, DateTime.UtcNow);

                        // and skip it.
                        continue;
                    }

                    // Check if Id is included based on in Configuration and whether or not it's in the 
                    // Excluded list.

                    // First, check to see if either contains wild card.
                    bool supportsAll = SupportedExtensionIds.Contains("*");
                    bool excludesAll = ExcludedExtensionIds.Contains("*");

                    // Do we have any supported extensions or does it support all.
                    if (!SupportedExtensionIds.Any() || supportsAll || SupportedExtensionIds.Contains(extensionId))
                    {
                        // Do we exclude all that were not explicitly named.
                        if (excludesAll == true && supportsAll == false && !SupportedExtensionIds.Contains(extensionId))
                        {
                            // No, we don't add it.
                            continue;
                        }

                        // Do we explicitly exclude item and don't also explicity support it?
                        if (ExcludedExtensionIds.Contains(extensionId) && !SupportedExtensionIds.Contains(extensionId))
                        {
                            // Yes, we don't add it.
                            continue;
                        }

                        // Make note of Extension and its priority.
                        extensions.Add(new KeyValuePair<int, Extension<IFileReferencesProvider>>(priority, metadata));
                    }
                }
            }

            // Get the Extension metadata ordered by their priority.
            return extensions.OrderBy(x => x.Key).Select(x => x.Value);
        }

        /// <summary>
        /// Set by the constructor to a provider that takes its handler metadata from this manager.
        /// </summary>
        public IFileReferencesProvider FileReferencesProvider { get; private set; }

        internal static HashSet<string> SupportedExtensionIds = new HashSet<string>();
        internal static HashSet<string> ExcludedExtensionIds = new HashSet<string>();

    }

    internal class ExtensionHelpers
    {
        /// <summary>
        /// Keys match ordinal and case-sensitive, taking the first match. A missing key yields a
        /// default pair whose null Value fails TryParse, so the default comes back. A value such as
        /// yes, which bool.TryParse rejects, also gives the default.
        /// </summary>
        public static bool GetSetting(System.Collections.Generic.ICollection<KeyValuePair<string, string>> settings, string name, bool defaultValue)
        {
            var setting = settings.FirstOrDefault(x => (x.Key.Equals(name, StringComparison.Ordinal)));

            bool value;
            if (bool.TryParse(setting.Value, out value))
            {
                return value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Uses the same fallback as the bool overload: a Priority of abc, or a number beyond Int32
        /// such as 99999999999, yields the default.
        /// </summary>
        public static int GetSetting(System.Collections.Generic.ICollection<KeyValuePair<string, string>> settings, string name, int defaultValue)
        {
            var setting = settings.FirstOrDefault(x => (x.Key.Equals(name, StringComparison.Ordinal)));

            int value;
            if (int.TryParse(setting.Value, out value))
            {
               return value;
            }

            return defaultValue;
        }

        public static string GetSetting(System.Collections.Generic.ICollection<KeyValuePair<string, string>> settings, string name, string defaultValue)
        {
            var setting = settings.FirstOrDefault(x => (x.Key.Equals(name, StringComparison.Ordinal)));

            return setting.Value;
        }
    }
}
