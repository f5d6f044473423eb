using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    /// <summary>
    /// Finds extension configuration files in the extension folders, creates the extensions they
    /// list and loads their assemblies on request.
    /// </summary>
    public class ExtensionLoader
    {
        public const string CURRENT_API_VERSION = "27.0";
        private const string VCET_CONFIG_EXTENSION = ".vcet.config";
        private const string PACKAGE_FILE_NAME = "Package.xml";

        private readonly ExtensionLoaderSettings m_settings;
        private readonly List<ExtensionFolder> m_folders = new List<ExtensionFolder>();
        private readonly List<ExtensionException> m_errors = new List<ExtensionException>();
        private List<ExtensionAssembly> m_assemblies;

        public ExtensionLoader()
            : this(new ExtensionLoaderSettings(false))
        {
        }

        public ExtensionLoader(ExtensionLoaderSettings settings)
        {
            m_settings = settings ?? new ExtensionLoaderSettings(false);
            m_folders.Add(new ExtensionFolder(DefaultExtensionsFolder, ExtensionFolder.SearchTypeEnum.OneLevelOnly, false));
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        /// <summary>
        /// Each extension sits in its own subfolder of this folder.
        /// </summary>
        public static string DefaultExtensionsFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Autodesk", "Vault", "Extensions"); }
        }

        public ICollection<ExtensionFolder> ExtensionFolders { get { return m_folders.AsReadOnly(); } }

        /// <summary>
        /// Errors met while reading configurations and creating extensions.
        /// </summary>
        public ICollection<ExtensionException> Errors { get { return m_errors.AsReadOnly(); } }

        /// <summary>
        /// Replaces the folders searched; null leaves none. A later search reads them again.
        /// </summary>
        public void SetExtensionFolders(IEnumerable<ExtensionFolder> folders)
        {
            m_folders.Clear();
            if (folders != null)
            {
                foreach (ExtensionFolder folder in folders)
                    AddExtensionFolder(folder);
            }
            m_assemblies = null;
        }

        /// <summary>
        /// A folder whose path is already searched is not added twice.
        /// </summary>
        public void AddExtensionFolder(ExtensionFolder folder)
        {
            if (folder == null || m_folders.Contains(folder))
                return;
            m_folders.Add(folder);
            m_assemblies = null;
        }

        /// <summary>
        /// The extensions of all folders that implement T; their assemblies are not loaded yet.
        /// </summary>
        public IEnumerable<Extension<T>> FindExtensions<T>() where T : class
        {
            return GetExtensionAssemblies().SelectMany(a => a.Extensions).OfType<Extension<T>>().ToList();
        }

        /// <summary>
        /// Loads the extension's assembly, once for all extensions it holds; false when it failed
        /// to load.
        /// </summary>
        public bool LoadExtension(Extension extension)
        {
            ExtensionAssembly assembly = extension.ExtensionAssembly;
            if (assembly.Load() && assembly.LoadStatus != Extension.LoadStatusEnum.Success && assembly.LoadFailureEx != null)
                ExtensionLogger.GetInstance().LogError(assembly.LoadFailureEx);
            return assembly.LoadStatus == Extension.LoadStatusEnum.Success;
        }

        /// <summary>
        /// The found assembly must carry the configured name and, where the configuration gives
        /// them, its version, culture and public key token.
        /// </summary>
        internal static bool AssemblyNameCheck(AssemblyName expected, AssemblyName found)
        {
            if (!string.Equals(expected.Name, found.Name, StringComparison.OrdinalIgnoreCase))
                return false;
            if (expected.Version != null && expected.Version != found.Version)
                return false;
            if (expected.CultureInfo != null && expected.CultureName != null && expected.CultureName != found.CultureName)
                return false;
            byte[] token = expected.GetPublicKeyToken();
            if (token != null && token.Length > 0 && !Enumerable.SequenceEqual(token, found.GetPublicKeyToken() ?? new byte[0]))
                return false;
            return true;
        }

        /// <summary>
        /// Pure IL assemblies run in any process; others only in a process of their bitness.
        /// </summary>
        internal static bool CheckPeKind(Assembly assembly)
        {
            PortableExecutableKinds kind;
            ImageFileMachine machine;
            assembly.ManifestModule.GetPEKind(out kind, out machine);
            if ((kind & PortableExecutableKinds.Required32Bit) != 0)
                return IntPtr.Size == 4;
            if ((kind & PortableExecutableKinds.PE32Plus) != 0)
                return IntPtr.Size == 8;
            return (kind & PortableExecutableKinds.ILOnly) != 0;
        }

        private List<ExtensionAssembly> GetExtensionAssemblies()
        {
            if (m_assemblies != null)
                return m_assemblies;
            m_assemblies = new List<ExtensionAssembly>();
            m_errors.Clear();
            foreach (ExtensionFolder folder in m_folders)
            {
                foreach (VcetConfiguration config in ReadConfigurations(folder))
                {
                    List<ExtensionException> errors;
                    ExtensionAssembly assembly = ExtensionAssembly.Create(config, m_settings.RequireAssemblyAttributes, out errors);
                    m_errors.AddRange(errors);
                    foreach (ExtensionException error in errors)
                        ExtensionLogger.GetInstance().LogError(error);
                    if (assembly != null)
                        m_assemblies.Add(assembly);
                }
            }
            return m_assemblies;
        }

        private IEnumerable<VcetConfiguration> ReadConfigurations(ExtensionFolder folder)
        {
            var configs = new List<VcetConfiguration>();
            if (string.IsNullOrEmpty(folder.Path) || !Directory.Exists(folder.Path))
                return configs;

            IEnumerable<string> directories;
            switch (folder.SearchType)
            {
                case ExtensionFolder.SearchTypeEnum.CurrentOnly:
                    directories = new[] { folder.Path };
                    break;
                case ExtensionFolder.SearchTypeEnum.OneLevelOnly:
                    directories = Directory.GetDirectories(folder.Path);
                    break;
                default:
                    directories = new[] { folder.Path }.Concat(Directory.GetDirectories(folder.Path, "*", SearchOption.AllDirectories));
                    break;
            }

            string suffix = m_settings.ConfigFileExtension ?? VCET_CONFIG_EXTENSION;
            foreach (string directory in directories)
            {
                if (folder.IsAppStore)
                {
                    configs.AddRange(PackageXml.Load(Path.Combine(directory, PACKAGE_FILE_NAME)));
                    continue;
                }
                foreach (string file in Directory.GetFiles(directory, "*" + suffix))
                {
                    try
                    {
                        configs.Add(VcetConfiguration.Load(file));
                    }
                    catch (Exception ex)
                    {
                        var error = new ExtensionException(ErrorCodes.LoadError, "Error reading configuration file", ex);
                        error.ConfigurationFilePath = file;
                        error.Parameters = new string[] { file };
                        m_errors.Add(error);
                        ExtensionLogger.GetInstance().LogError(error);
                    }
                }
            }
            return configs;
        }

        // Extension assemblies sit outside the application's probing path, so a load by name
        // is answered from the folders of the configurations read.
        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (m_assemblies == null)
                return null;
            string name = new AssemblyName(args.Name).Name;
            Assembly loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => !a.ReflectionOnly && string.Equals(a.GetName().Name, name, StringComparison.OrdinalIgnoreCase));
            if (loaded != null)
                return loaded;
            foreach (ExtensionAssembly assembly in m_assemblies)
            {
                string path = Path.Combine(assembly.Folder, name + ".dll");
                if (File.Exists(path))
                    return Assembly.LoadFrom(path);
            }
            return null;
        }
    }
}
