/*
 * Declares the System.Configuration schema of the extension handler manager file: a section named
 * ExtensionHandlerManagerConfiguration that holds supported and excluded handler id lists and a
 * list of load paths. Load opens any file as if it were an executable's configuration and returns
 * that section, which ExtensionLoaderService reads to set up folders and id filters. The three
 * collections are BasicMap collections whose child elements carry required attributes and are
 * keyed by id or path. Inside it, a LoadPaths element with Replace="false" might contain LoadPath
 * Path="Ext" Recurse="true", with ExtensionHandler Id entries under the supported or excluded
 * list.
 */
using System.ComponentModel;
using System.Configuration;

using Autodesk.DataManagement.Client.Framework.Currency;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionHandlers.Schemas
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class ExtensionHandlerManagerConfigurationSection : ConfigurationSection
    {
        private const string ExtensionHandlerManagerConfigSectionName = "ExtensionHandlerManagerConfiguration";

        public static ExtensionHandlerManagerConfigurationSection Load(FilePathAbsolute filePath)
        {
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = filePath.FullPath;

            // ConfigurationUserLevel.None reads only the mapped file, with no per-user settings
            // merged in.
            Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

            // The as cast yields null when the file has no section of this name or the section
            // maps to another type. ExtensionLoaderService checks for that null and then keeps its
            // default folders.
            return configuration.GetSection(ExtensionHandlerManagerConfigSectionName) as ExtensionHandlerManagerConfigurationSection;
        }

        private const string SupportedExtensionHandlersCollectionName = "SupportedExtensionHandlers";
        [ConfigurationProperty(SupportedExtensionHandlersCollectionName, IsDefaultCollection = true)]
        public SupportedHandlersCollection SupportedExtensionHandlers
        {
            get
            {
                return (SupportedHandlersCollection)this[SupportedExtensionHandlersCollectionName];
            }
        }

        private const string ExcludedExtensionHandlersCollectionName = "ExcludedExtensionHandlers";
        [ConfigurationProperty(ExcludedExtensionHandlersCollectionName, IsDefaultCollection = true)]
        public ExcludedExtensionHandlersCollection ExcludedExtensionHandlers
        {
            get
            {
                return (ExcludedExtensionHandlersCollection)this[ExcludedExtensionHandlersCollectionName];
            }
        }

        private const string LoadPathsCollectionName = "LoadPaths";
        [ConfigurationProperty(LoadPathsCollectionName, IsDefaultCollection = true)]
        public LoadPathsCollection LoadPaths
        {
            get
            {
                return (LoadPathsCollection)this[LoadPathsCollectionName];
            }
        }
    }

    /// <summary>
    /// Keyed by Id, the value ExtensionLoaderService copies into
    /// ExtensionHandlerManager.SupportedExtensionIds. An Id of * there admits every handler.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class SupportedHandlersCollection : ConfigurationElementCollection
    {
        private const string ExtensionHandlerElementName = "ExtensionHandler";
        protected override ConfigurationElement CreateNewElement()
        {
            return new ExtensionHandlerElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ExtensionHandlerElement)element).Id;
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                // BasicMap means children are written directly as ExtensionHandler elements rather
                // than through add, remove and clear directives, which is why ElementName is
                // overridden.
                return ConfigurationElementCollectionType.BasicMap;
            }
        }

        protected override string ElementName
        {
            get { return ExtensionHandlerElementName; }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class ExcludedExtensionHandlersCollection : ConfigurationElementCollection
    {
        private const string ExtensionHandlerElementName = "ExtensionHandler";
        protected override ConfigurationElement CreateNewElement()
        {
            return new ExtensionHandlerElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ExtensionHandlerElement)element).Id;
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMap;
            }
        }

        protected override string ElementName
        {
            get { return ExtensionHandlerElementName; }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class LoadPathsCollection : ConfigurationElementCollection
    {
        private const string LoadPathElementName = "LoadPath";

        private const string ReplaceAttributeName = "Replace";
        /// <summary>
        /// Required, so a LoadPaths element without Replace makes reading the section fail. When
        /// true, the default extension folders are cleared before these paths are added.
        /// </summary>
        [ConfigurationProperty(ReplaceAttributeName, IsRequired = true)]
        public bool Replace
        {
            get { return (bool)this[ReplaceAttributeName]; }
            set { this[ReplaceAttributeName] = value; }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new LoadPathElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // Keyed by Path exactly as written, so a relative Ext and a full path to the same
            // folder count as different entries.
            return ((LoadPathElement)element).Path;
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMap;
            }
        }

        protected override string ElementName
        {
            get { return LoadPathElementName; }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class ExtensionHandlerElement : ConfigurationElement
    {
        private const string IdAttributeName = "Id";
        /// <summary>
        /// Required. GetExtensionMetadata compares it with each handler's Id setting using the
        /// HashSet's default, case-sensitive string equality.
        /// </summary>
        [ConfigurationProperty(IdAttributeName, IsRequired = true)]
        public string Id
        {
            get { return (string)this[IdAttributeName]; }
            set { this[IdAttributeName] = value; }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class LoadPathElement : ConfigurationElement
    {
        private const string PathAttributeName = "Path";
        /// <summary>
        /// A relative value is resolved against the folder of the configuration file when the
        /// loader is built.
        /// </summary>
        [ConfigurationProperty(PathAttributeName, IsRequired = true)]
        public string Path
        {
            get { return (string)this[PathAttributeName]; }
            set { this[PathAttributeName] = value; }
        }

        private const string RecurseAttributeName = "Recurse";
        /// <summary>
        /// True registers the folder with CurrentAndRecurse; false registers it with CurrentOnly.
        /// </summary>
        [ConfigurationProperty(RecurseAttributeName, IsRequired = true)]
        public bool Recurse
        {
            get { return (bool)this[RecurseAttributeName]; }
            set { this[RecurseAttributeName] = value; }
        }
    }
}
