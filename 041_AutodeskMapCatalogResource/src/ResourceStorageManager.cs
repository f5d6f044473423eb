/*
 * A process-wide singleton that reads the resource storage configuration XML, loads the assembly
 * named by each descriptor, and creates storage instances from those assemblies by type name.
 * Initialize must run first: it fills the descriptor and assembly caches, both keyed by the
 * descriptor's Type, and until then Descriptors is null. CreateResourceStorage looks a type up in
 * those caches and instantiates its InitialType. SaveConfiguration writes the loaded configuration
 * back to the user copy of the file.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.Reflection;
using System.IO;
using Autodesk.Map.Metadata;

namespace Autodesk.Map.Catalog.Resource
{
    public class ResourceStorageManager
    {
        #region constructors
        /// <summary>
        /// Created eagerly by the static initializer; with a private constructor, Instance is the
        /// only way to reach the manager.
        /// </summary>
        static ResourceStorageManager _instance = new ResourceStorageManager();

        private ResourceStorageManager()
        {
            _isInitialized = false;
        }
        #endregion

        #region Members

        private ResourceStorageConfiguration _configuration;

        /// <summary>
        /// Loaded assemblies keyed by descriptor Type; a Type is in this cache exactly when it is
        /// also in the descriptor cache, because both are added together and a duplicate fails on
        /// the first Add.
        /// </summary>
        private IDictionary<string, Assembly> _assembliesCache;
        private bool _isInitialized;
        private IDictionary<string, ResourceStorageDescriptor> _descriptorsCache;
        #endregion

        #region Public Methods

        public static ResourceStorageManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Install-time default, copied to the user location below when no user copy exists yet.
        /// </summary>
        private string RESOURCE_STORAGE_DEFAULT_CONFIGURATION_FILE = Path.Combine(MetadataConstants.METADATA_CONFIGURATION_PATH, "Support", "Metadata", "ResourceStorageConfiguration.xml");

        /// <summary>
        /// User copy; this is the file read during loading and overwritten by SaveConfiguration.
        /// </summary>
        private string RESOURCE_STORAGE_CONFIGURATION_FILE = Path.Combine(MetadataConstants.METADATA_TEMPLATE_DIRECTORY, "ResourceStorageConfiguration.xml");

        public IDictionary<string, ResourceStorageDescriptor> Descriptors
        {
            get { return _descriptorsCache; }

        }
        /// <summary>
        /// The flag is set only after loading succeeds, so if loading throws (for example
        /// FileNotFoundException) the exception reaches the caller and a later call tries again;
        /// otherwise the result is true.
        /// </summary>
        public Boolean Initialize()
        {
            if (!_isInitialized)
            {
                LoadResourceStorageAssemblies();
                _isInitialized = true;
            }
            return _isInitialized;
        }

        /// <summary>
        /// Returns null for a type with no descriptor; calling this before Initialize throws,
        /// because Descriptors is still null.
        /// </summary>
        public IResourceStorage CreateResourceStorage(String type)
        {
            if (Descriptors.ContainsKey(type))
            {
                return CreateResourceStorage(Descriptors[type]);
            }
            return null;
        }

        /// <summary>
        /// Any failure, including a Type missing from the assembly cache, is swallowed and reported
        /// as null, as is a created object that does not implement IResourceStorage.
        /// </summary>
        public IResourceStorage CreateResourceStorage(ResourceStorageDescriptor descriptor)
        {
            try
            {
                Assembly assembly = _assembliesCache[descriptor.Type];
                object obj = assembly.CreateInstance(descriptor.InitialType);
                return obj as IResourceStorage;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Serializes whatever Initialize loaded; FileMode.Create truncates an existing file before
        /// writing.
        /// </summary>
        public void SaveConfiguration()
        {
            if (File.Exists(RESOURCE_STORAGE_CONFIGURATION_FILE))
            {
                // Setting Normal clears the read-only flag, along with any other attributes, so
                // opening the file for writing below does not fail.
                if ((File.GetAttributes(RESOURCE_STORAGE_CONFIGURATION_FILE) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)   //remove read only file attribute.
                    File.SetAttributes(RESOURCE_STORAGE_CONFIGURATION_FILE, FileAttributes.Normal);
            }

            FileStream fStream = new FileStream(RESOURCE_STORAGE_CONFIGURATION_FILE, FileMode.Create, FileAccess.ReadWrite);
            XmlSerializer serializer = new XmlSerializer(typeof(ResourceStorageConfiguration));
            serializer.Serialize(fStream, _configuration);
            fStream.Flush();
            fStream.Close();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The steps run in order: make sure the template directory exists, seed the user file from
        /// the default if needed, deserialize it, then build both caches from its Items.
        /// </summary>
        private void LoadResourceStorageAssemblies()
        {
            if (!Directory.Exists(MetadataConstants.METADATA_TEMPLATE_DIRECTORY))
            {
                Directory.CreateDirectory(MetadataConstants.METADATA_TEMPLATE_DIRECTORY);
            }
            if (!File.Exists(RESOURCE_STORAGE_CONFIGURATION_FILE))     //If the user don't have user configuration file, the default configuration file will be copied to the autodesk\runtime\metadata folder.
            {
                //If the default configuration file exists in default install path, copy it to 'autodesk\runtime\metadata'
                if (File.Exists(RESOURCE_STORAGE_DEFAULT_CONFIGURATION_FILE))
                {
                    File.Copy(RESOURCE_STORAGE_DEFAULT_CONFIGURATION_FILE, RESOURCE_STORAGE_CONFIGURATION_FILE, true);
                }
                else                //Else, remind the end user that the config file does not exist.
                {
                    throw new FileNotFoundException(ResourceMgr.Instance.GetString("FileNotFoundException_ResourceStorageConfigurationNotFound"), RESOURCE_STORAGE_CONFIGURATION_FILE);
                }
            }
            FileStream stream = null;
            try
            {
                stream = new FileStream(RESOURCE_STORAGE_CONFIGURATION_FILE, FileMode.Open, FileAccess.Read);
                // With XmlResolver set to null, the reader does not fetch external DTDs or
                // entities while parsing the file.
                XmlReader reader = new XmlTextReader(stream) { XmlResolver = null };
                //Loaded configuration
                XmlSerializer serializer = new XmlSerializer(typeof(ResourceStorageConfiguration));
                _configuration = (ResourceStorageConfiguration)serializer.Deserialize(reader);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //Create assemblies cache and descriptors cache
            _assembliesCache = new Dictionary<string, Assembly>();
            _descriptorsCache = new Dictionary<string, ResourceStorageDescriptor>();
            // A configuration with no descriptors leaves both caches empty, not null.
            ResourceStorageDescriptor[] descriptors = _configuration.Items;
            if (descriptors != null)
            {
                foreach (ResourceStorageDescriptor descriptor in descriptors)
                {
                    try
                    {
                        // The assembly path is appended to the base path with no separator added,
                        // so AssemblyPath must begin with one unless the base already ends with
                        // one.
                        Assembly assmebly = Assembly.LoadFile(MetadataConstants.METADATA_CONFIGURATION_PATH + descriptor.AssemblyPath);
                        _assembliesCache.Add(descriptor.Type, assmebly);
                        _descriptorsCache.Add(descriptor.Type, descriptor);
                    }
                    catch (Exception)
                    {
                        // A descriptor whose assembly fails to load, or whose Type repeats an
                        // earlier one, is left out of both caches; the first entry for a Type
                        // wins.
                        continue;
                    }
                }
            }
        }
        #endregion

    }



}
