/*
 * Models a feature source resource document in memory: its provider name, connection parameters,
 * supplemental spatial contexts, configuration document, long transaction and extensions, plus the
 * static helpers that build such documents. Open deserializes a FeatureSourceType, and the
 * constructor copies it into owned child objects; a live connection reshapes the parameter list to
 * the connection properties the server's provider registry declares. Each mutator attaches or
 * detaches the child and raises FeatureSourceChanged, and NameValuePair forwards its own edits
 * through its owner. WriteXml turns the state back into a FeatureSourceType stream, which
 * SaveChanges hands to a destination. A static per-site cache of provider registries and an
 * optional registry key choose provider names when documents are created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Feature.Xml;
using OSGeo.MisaLor.Schema.FeatureSource;
using Microsoft.Win32;

namespace Autodesk.MisaLor.Studio.Feature
{
    /// <summary>
    /// Editable feature source that owns its child collections and reports every change through one
    /// event; children point back to it through SetFeatureSource.
    /// </summary>
    public class FeatureSource
    {
        #region Public classes

        /// <summary>
        /// Raised by the deserializer hook in Open when the XML holds an element the schema type
        /// does not map; Details keeps the raw node text apart from the composed message.
        /// </summary>
        public class UnknownNodeException : ApplicationException
        {
            private string nodeName;
            private string message;
            public UnknownNodeException(string name, string message): base("Unknown node: " + name + ", " + message)
            {
                nodeName = name;
                this.message = message;
            }
            public string NodeName { get { return nodeName; } }
            public string Details{ get { return message; } }
        }

        /// <summary>
        /// Raised by the deserializer hook in Open for an unmapped attribute, keeping its name and
        /// value so the caller can report exactly what was rejected.
        /// </summary>
        public class UnknownAttributeException : ApplicationException
        {
            private string name;
            private string value;
            public UnknownAttributeException(string name, string value): base("Unknown attribute " + name + "='" + value + "'")
            {
                this.name = name;
                this.value = value;
            }
            public string Name { get { return name; } }
            public string Value { get { return value;  } }
        }

        /// <summary>
        /// Raised by CreateFeatureSource when no known or registered provider matches the requested
        /// prefix.
        /// </summary>
        public class ServerDoesNotSupportProviderException : ApplicationException
        {
            private string provider;
            public ServerDoesNotSupportProviderException(string provider) :
                base("Server does not support requested provider: " + provider)
            {
                this.provider = provider;
            }
            public string Provider { get { return provider; } }
        }

        #endregion

        #region Public events
        /// <summary>
        /// Single notification point: the collection mutators, the property setters and attached
        /// NameValuePair setters all route through FireChangeEvent to this event.
        /// </summary>
        public event FeatureSourceChangedEventHandler FeatureSourceChanged;
        #endregion

        #region non-public types
        /// <summary>
        /// Parameter order matters: the constructor and Initialize append in the order the provider
        /// declares its connection properties, and WriteXml writes them in that order.
        /// </summary>
        private List<NameValuePair> parametersField = new List<NameValuePair>();
        private List<SpatialContext> supplementalSpatialContextInfosField = new List<SpatialContext>();
        private List<Extension> extensionsField = new List<Extension>();

        /// <summary>
        /// Static and therefore shared by every instance; CreateFeatureSource reads a preferred
        /// provider name from it when it is set.
        /// </summary>
        private static RegistryKey registryKey = null;
        private string providerField;
        private string configurationDocumentField;
        private string longTransactionField;
        #endregion

        #region Provider name constants
        /// <summary>
        /// Base provider prefixes; names arriving with a version suffix are reduced to these by
        /// ExtractProviderPrefix before switch and registry comparisons.
        /// </summary>
        private const string SdfProviderName = "OSGeo.SDF";
        private const string SQLiteProviderName = "OSGeo.SQLite";
        private const string ShpProviderName = "OSGeo.SHP";
        private const string RfpProviderName = "Autodesk.Raster";
        private const string DesignServiceProviderName = "Autodesk.DesignService";
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every collection empty and every string null; CreateFeatureSource fills such an
        /// instance through one of the Initialize overloads.
        /// </summary>
        public FeatureSource()
        {
        }

        /// <summary>
        /// Copies a deserialized document into owned objects. Events fired here reach no one,
        /// because nothing can subscribe before the constructor returns.
        /// </summary>
        public FeatureSource(FeatureSourceType fst, SiteConnection connection)
        {
            providerField = fst.Provider;
            // Kept for IsConnectedToPre2008Server; without a connection it stays null and that
            // check then reports a newer server.
            siteVersion = connection != null ? connection.GetSiteProperties().Version : null;

            // Pairs are built detached, so setting Name and Value here fires nothing.
            List<NameValuePair> props = new List<NameValuePair>();
            if (fst.Parameter != null)
            {
                foreach (NameValuePairType nv in fst.Parameter)
                {
                    NameValuePair c = new NameValuePair();
                    c.Name = nv.Name;
                    c.Value = nv.Value;
                    props.Add(c);
                }
            }
            // With a connection, the parameter list is rebuilt from the provider registry: stored
            // pairs whose names the provider declares are reused, missing ones are added, and any
            // name the provider does not declare is left out. If the provider is not found in the
            // registry, Reinitialize returns an empty list.
            if (connection != null)
            {
                string providerPrefix = null;
                // Maps a stored name that begins with one of the five known prefixes to that
                // prefix for the registry lookup; any other provider name is passed through whole
                // and matched by ProviderNamesEquivalent.
                if (providerField.StartsWith(SdfProviderName))
                {
                    providerPrefix = SdfProviderName;
                }
                else if (providerField.StartsWith(DesignServiceProviderName))
                {
                    providerPrefix = DesignServiceProviderName;
                }
                else if (providerField.StartsWith(ShpProviderName))
                {
                    providerPrefix = ShpProviderName;
                }
                else if (providerField.StartsWith(SQLiteProviderName))
                {
                    providerPrefix = SQLiteProviderName;
                }
                else if (providerField.StartsWith(RfpProviderName))
                {
                    providerPrefix = RfpProviderName;
                }
                props = Reinitialize(providerPrefix == null ? providerField : providerPrefix, connection, props);
            }
            // Appending at the current count keeps the order returned by Reinitialize and attaches
            // each pair to this instance.
            foreach (NameValuePair prop in props)
            {
                this.InsertParameter(this.GetParametersCount(), prop);
            }

            if (fst.SupplementalSpatialContextInfo != null)
            {
                foreach (SpatialContextType sct in fst.SupplementalSpatialContextInfo)
                {
                    this.InsertSupplementalSpatialContextInfo(this.GetSupplementalSpatialContextInfosCount(), new SpatialContext(sct));
                }
            }
            configurationDocumentField = fst.ConfigurationDocument;
            longTransactionField = fst.LongTransaction;
            if (fst.Extension != null)
            {
                foreach (FeatureSourceTypeExtension fste in fst.Extension)
                {
                    this.InsertExtension(this.GetExtensionsCount(), new Extension(fste));
                }
            }
        }
        #endregion

        #region logical child accessor

        #region Provider Property accessor

        public string Provider
        {
            get
            {
                return providerField;
            }
            set
            {
                // String equality is ordinal, so only a real change of text raises
                // FeatureSourceProvider; assigning the same value is silent.
                if (providerField != value)
                {
                    providerField = value;
                    this.FireChangeEvent(this, new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.FeatureSourceProvider, this));
                }
            }
        }
        #endregion

        #region Parameters Property accessor

        /// <summary>
        /// Returns a new list over the same pair objects, so editing the list does not touch this
        /// instance, but setting Value on a returned pair does and raises ParameterUpdated.
        /// </summary>
        public List<NameValuePair> GetParameters()
        {
            return new List<NameValuePair>(parametersField);
        }

        public int GetParametersCount()
        {
            return parametersField.Count;
        }

        /// <summary>
        /// Attaches before inserting so the pair can forward its own later edits; position follows
        /// List.Insert rules and throws when outside 0..count.
        /// </summary>
        public void InsertParameter(int position, NameValuePair connectionParameter)
        {
            connectionParameter.SetFeatureSource(this);
            parametersField.Insert(position, connectionParameter);
            this.FireChangeEvent(this, new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.ParameterAdded, connectionParameter));
        }

        public void RemoveParameter(NameValuePair connectionParameter)
        {
            // Remove compares by Equals, which NameValuePair does not override, so only the very
            // same instance is removed.
            if (parametersField.Remove(connectionParameter))
            {
                // The event fires while the pair is still attached, so handlers can still read its
                // FeatureSource; it is detached afterwards.
                this.FireChangeEvent(this, new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.ParameterRemoved, connectionParameter));
                connectionParameter.SetFeatureSource(null);
            }
        }
        #endregion

        #region SupplementalSpatialContextInfos Property accessor

        public List<SpatialContext> GetSupplementalSpatialContextInfos()
        {
            return new List<SpatialContext>(supplementalSpatialContextInfosField);
        }

        public int GetSupplementalSpatialContextInfosCount()
        {
            return supplementalSpatialContextInfosField.Count;
        }

        public void InsertSupplementalSpatialContextInfo(int position, SpatialContext spatialContext)
        {
            spatialContext.SetFeatureSource(this);
            supplementalSpatialContextInfosField.Insert(position, spatialContext);
            this.FireChangeEvent(this, new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.SpatialContextAdded, spatialContext));
        }

        /// <summary>
        /// Same as inserting at the end: attaches, appends and raises SpatialContextAdded.
        /// </summary>
        public void AddSupplementalSpatialContextInfo(SpatialContext spatialContext)
        {
            spatialContext.SetFeatureSource(this);
            supplementalSpatialContextInfosField.Add(spatialContext);
            this.FireChangeEvent(this, new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.SpatialContextAdded, spatialContext));
        }

        public void RemoveSupplementalSpatialContextInfo(SpatialContext spatialContext)
        {
            // Nothing is detached and no event fires when the context is not in the list.
            if (supplementalSpatialContextInfosField.Remove(spatialContext))
            {
                this.FireChangeEvent(this, new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.SpatialContextRemoved, spatialContext));
                spatialContext.SetFeatureSource(null);
            }
        }

        public void RemoveAllSupplementalSpatialContextInfos()
        {
            // Always removes the first item, so each pass shrinks the list by one and raises
            // SpatialContextRemoved per context.
            while (supplementalSpatialContextInfosField.Count > 0)
            {
                SpatialContext spatialContext = supplementalSpatialContextInfosField[0];
                RemoveSupplementalSpatialContextInfo(spatialContext);
            }
        }
        #endregion

        #region ConfigurationDocument Property accessor

        public string ConfigurationDocument
        {
            get
            {
                return configurationDocumentField;
            }
            set
            {
                // Raises FeatureSourceConfiguration only on an actual change.
                if (configurationDocumentField != value)
                {
                    configurationDocumentField = value;
                    this.FireChangeEvent(this, new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.FeatureSourceConfiguration, this));
                }
            }
        }
        #endregion

        #region Provider parameters indexer

        /// <summary>
        /// Looks up a parameter by exact, case-sensitive name. The getter returns null both for a
        /// missing name and for a pair whose value is null; the setter updates only an existing
        /// pair and ignores unknown names without adding one.
        /// </summary>
        public string this[string property]
        {
            get
            {
                int index = GetConnectionPropertyIndex(parametersField, property);
                if (index == -1)
                {
                    return null;
                }
                return parametersField[index].Value;
            }
            set
            {
                int index = GetConnectionPropertyIndex(parametersField, property);
                if (index != -1)
                {
                    parametersField[index].Value = value;
                }
            }
        }

        /// <summary>
        /// Linear search returning the first index whose Name matches exactly, or -1; with
        /// duplicate names only the first is ever found.
        /// </summary>
        protected static int GetConnectionPropertyIndex(List<NameValuePair> properties, string name)
        {
            int index = -1;
            for (int i=0;i<properties.Count;++i)
            {
                if (properties[i].Name == name)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }
        #endregion

        #region LongTransaction Property accessor

        public string LongTransaction
        {
            get
            {
                return longTransactionField;
            }
            set
            {
                // Raises FeatureSourceLongTransaction only on an actual change.
                if (longTransactionField != value)
                {
                    longTransactionField = value;
                    FireChangeEvent(this, new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.FeatureSourceLongTransaction, this));
                }
            }
        }
        #endregion

        #region Extensions Property accessor

        /// <summary>
        /// Returns a copy of the list; the Extension objects themselves are shared.
        /// </summary>
        public List<Extension> GetExtensions()
        {
            return new List<Extension>(extensionsField);
        }

        public int GetExtensionsCount()
        {
            return extensionsField.Count;
        }

        /// <summary>
        /// Attaches, inserts at the given position and raises ExtensionAdded.
        /// </summary>
        public void InsertExtension(int position, Extension extension)
        {
            extension.SetFeatureSource(this);
            extensionsField.Insert(position, extension);
            this.FireChangeEvent(this, new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.ExtensionAdded, extension));
        }

        public void RemoveExtension(Extension extension)
        {
            // The event fires before detaching, as for parameters and contexts.
            if (extensionsField.Remove(extension))
            {
                this.FireChangeEvent(this, new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.ExtensionRemoved, extension));
                extension.SetFeatureSource(null);
            }
        }
        #endregion

        #endregion

        #region Logic

        #region FireChangeEvent
        /// <summary>
        /// Fire FeatureSourceChanged event.
        /// </summary>
        /// <param name="source">Who changed FeatureSource</param>
        /// <param name="arg">Describe the change</param>
        internal void FireChangeEvent(object source, FeatureSourceEventArgs arg)
        {
            // Without any subscriber the change is dropped silently.
            if (FeatureSourceChanged != null)
            {
                FeatureSourceChanged(source, arg);
            }
        }
        #endregion

        #region RegistryKey Constant accessor
        /// <summary>
        /// Static, so setting it affects every later CreateFeatureSource call.
        /// </summary>
        public static RegistryKey RegistryKey
        {
            get
            {
                return registryKey;
            }
            set
            {
                registryKey = value;
            }
        }
        #endregion

        #region Feature Provider Utility Functions

        /// <summary>
        /// Caches one deserialized FeatureProviderRegistry per SiteUrl for the whole process.
        /// </summary>
        private static Hashtable featureProviderRegistries = new Hashtable();

        /// <summary>
        /// Fetches and deserializes a site's provider list on first use. A failure is swallowed and
        /// nothing is cached, so the call returns null and the next call tries again.
        /// </summary>
        public static FeatureProviderRegistry GetFeatureProviderRegistry(SiteConnection connection)
        {
            if (featureProviderRegistries[connection.SiteUrl] == null)
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(FeatureProviderRegistry));
                    XmlTextReader reader = new XmlTextReader(new StringReader(connection.GetFeatureProviders()));
                    // Clearing the resolver stops the reader from fetching external entities or
                    // DTDs named by the server response.
                    reader.XmlResolver = null;
                    FeatureProviderRegistry registry = (FeatureProviderRegistry)serializer.Deserialize(reader);
                    featureProviderRegistries[connection.SiteUrl] = registry;
                    reader.Close();
                }
                catch (Exception)
                {
                    // sometimes the exception is not really important
                }
            }
            return featureProviderRegistries[connection.SiteUrl] as FeatureProviderRegistry;
        }

        /// <summary>
        /// Returns the first registry entry whose name equals providerName or starts with
        /// providerName plus a dot; null when there is no match or no registry.
        /// </summary>
        public static FeatureProviderRegistryFeatureProvider GetFeatureProvider(string providerName, SiteConnection connection)
        {
            FeatureProviderRegistryFeatureProvider featureProvider = null;
            FeatureProviderRegistry registry = GetFeatureProviderRegistry(connection);
            if (registry != null)
            {
                foreach (FeatureProviderRegistryFeatureProvider fpr in registry.FeatureProvider)
                {
                    if (ProviderNamesEquivalent(providerName, fpr.Name))
                    {
                        featureProvider = fpr;
                        break;
                    }
                }
            }
            return featureProvider;
        }

        #endregion

        #region Data Property

        private FeatureSourceData data;
        /// <summary>
        /// Created lazily, so a FeatureSource built without Open still has an empty data object for
        /// Saving to use.
        /// </summary>
        public FeatureSourceData Data
        {
            get
            {
                if (data == null)
                    data = new FeatureSourceData();
                return data;
            }
        }
        #endregion

        #region Name Property

        private string name;
        /// <summary>
        /// Set only by Open and by a successful SaveChanges; it has no setter.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        #endregion

        #region Front-end onto core functionality

        /// <summary>
        /// Loads an existing resource: its XML is read into a memory stream and deserialized
        /// strictly, because the unknown node and attribute hooks throw and abort the load. The
        /// data object is opened with the configuration document read from the XML, so that
        /// property must already be filled by the constructor.
        /// </summary>
        public static FeatureSource Open(FeatureSourceInfo existingFeatureSource, SiteConnection connection)
        {
            MemoryStream stream = new MemoryStream();

            existingFeatureSource.Open(stream);

            XmlSerializer serializer = new XmlSerializer(typeof(FeatureSourceType));
            serializer.UnknownNode += new XmlNodeEventHandler(HandleUnknownNode);
            serializer.UnknownAttribute += new XmlAttributeEventHandler(HandleUnknownAttribute);
            FeatureSourceType fst = (FeatureSourceType)serializer.Deserialize(stream);
            stream.Close();

            FeatureSource featureSource = new FeatureSource(fst, connection);
            featureSource.data = FeatureSourceData.Open(existingFeatureSource, featureSource.ConfigurationDocument);
            featureSource.name = existingFeatureSource.Name;

            return featureSource;
        }

        /// <summary>
        /// Throwing here makes any unmapped element fatal instead of letting the serializer skip
        /// it.
        /// </summary>
        private static void HandleUnknownNode(object sender, XmlNodeEventArgs e)
        {
            throw new UnknownNodeException(e.Name, e.Text);
        }

        private static void HandleUnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            XmlAttribute attribute = e.Attr;
            throw new UnknownAttributeException(attribute.Name, attribute.Value);
        }

        // called when resource content is about to be saved.
        private void Saving(object sender, EventArgs e)
        {
            // The destination raises Saving during Save; the data files are saved then, using the
            // copyFrom stored by SaveChanges for the length of that call.
            FeatureSourceInfo destination = sender as FeatureSourceInfo;

            Data.SaveChanges(destination, copyFrom, ConfigurationDocument);
        }

        private FeatureSourceInfo copyFrom;
        /// <summary>
        /// Save the FeatureSource to a destination.
        /// </summary>
        /// <param name="destination"></param>
        public void SaveChanges(FeatureSourceInfo destination, FeatureSourceInfo copyFrom)
        {
            // copyFrom must be set before Save runs, because the Saving handler reads it.
            this.copyFrom = copyFrom;
            destination.Saving += new EventHandler(Saving);

            Stream stream = null;
            try
            {
                // The serialized document is built first; WriteXml returns it rewound to position
                // 0.
                stream = WriteXml();

                destination.Save(copyFrom, stream);

                // Name is refreshed only if the destination reports that it now exists.
                if (destination.Exists)
                {
                    name = destination.Name;
                }
            }
            finally
            {
                // Removing a newly built delegate still detaches the handler, since delegates over
                // the same target and method compare equal; clearing copyFrom keeps a later Saving
                // from using a stale source.
                destination.Saving -= new EventHandler(Saving);
                if (stream != null)
                    stream.Close();
                this.copyFrom = null;
            }
        }

        #endregion

        #region Utility functions

        /// <summary>
        /// Keeps a name ending in .3.0 whole and otherwise trims it to its first two segments:
        /// "A.B.3.0" stays as it is, "A.B.3.2" becomes "A.B".
        /// </summary>
        public static string ExtractProviderPrefixUnless3_0(string providerName)
        {
            if (providerName.EndsWith(".3.0"))
                return providerName;
            return ExtractProviderPrefix(providerName);
        }

        /// <summary>
        /// Cuts the name just before its second dot. For "A.B.3.2" the first dot is at 1, the rest
        /// "B.3.2" has its dot at 1, and Substring(0, 1+1+1) gives "A.B"; names with fewer than two
        /// dots are returned unchanged.
        /// </summary>
        public static string ExtractProviderPrefix(string providerName)
        {
            // It is okay for the providerName to already be just the prefix.
            int index = providerName.IndexOf(".");
            if (index != -1)
            {
                int index2 = providerName.Substring(index+1).IndexOf(".");
                if (index2 != -1)
                {
                    providerName = providerName.Substring(0,index+index2+1);
                }
            }
            return providerName;
        }

        /// <summary>
        /// Normal setup against a server: parameters come from the provider's declared connection
        /// properties with defaults, Provider raises its change event, and each parameter is
        /// appended after any that already exist.
        /// </summary>
        public void Initialize(string providerName, SiteConnection connection) // normal case
        {
            List<NameValuePair> props = Reinitialize(providerName, connection, null);
            Provider = FeatureSource.ExtractProviderPrefixUnless3_0(providerName);
            foreach (NameValuePair prop in props)
            {
                this.InsertParameter(this.GetParametersCount(), prop);
            }
            siteVersion = connection.GetSiteProperties().Version;
        }
        
        /// <summary>
        /// Case-sensitive; with prefix "A.B", name "A.B.3.0" matches but "A.b.3.0" does not.
        /// </summary>
        public static bool ProviderNamesEquivalent(string prefix, string name)
        {
            // a prefix matches "Oracle" and "Oracle.x" but not "OracleFDO"
            return name == prefix || name.StartsWith(prefix + ".");
        }

        /// <summary>
        /// Offline setup with a fixed parameter list per known prefix, each value null; any other
        /// prefix gets no parameters.
        /// </summary>
        private void Initialize(string providerName) // used for sdf
        {
            Provider = ExtractProviderPrefix(providerName);
            switch (Provider)
            {
                case SdfProviderName:
                    InsertParameter(0, new NameValuePair() { Name = "File" });
                    InsertParameter(1, new NameValuePair() { Name = "ReadOnly" });
                    break;
                case DesignServiceProviderName:
                    InsertParameter(0, new NameValuePair() { Name = "File" });
                    InsertParameter(1, new NameValuePair() { Name = "ReadOnly" });
                    break;
                case SQLiteProviderName:
                    InsertParameter(0, new NameValuePair() { Name = "File" });
                    InsertParameter(1, new NameValuePair() { Name = "UseFdoMetadata" });
                    break;
                case ShpProviderName:
                    InsertParameter(0, new NameValuePair() { Name = "DefaultFileLocation" });
                    InsertParameter(1, new NameValuePair() { Name = "TemporaryFileLocation" });
                    break;
                case RfpProviderName:
                    InsertParameter(0, new NameValuePair() { Name = "DefaultRasterFileLocation" });
                    break;
            }
        }

        /// <summary>
        /// Builds a new list in the provider's declared property order. A pair in props with the
        /// same name is reused as is; a missing property gets its DefaultValue when Required,
        /// otherwise null. With no registry match the result is empty, whatever props held.
        /// </summary>
        public static List<NameValuePair> Reinitialize(string providerName, SiteConnection connection, 
            List<NameValuePair> props) // used for sdf, but has more general usage
        {
            if (props == null)
            {
                props = new List<NameValuePair>();
            }
            List<NameValuePair> properties = new List<NameValuePair>();
            FeatureProviderRegistryFeatureProvider featureProvider = GetFeatureProvider(providerName, connection);
            if (featureProvider != null)
            {
                for (int i = 0; i < featureProvider.ConnectionProperties.Length; ++i)
                {
                    int index = GetConnectionPropertyIndex(props, featureProvider.ConnectionProperties[i].Name);
                    if (index != -1)
                    {
                        NameValuePair property = props[index];
                        properties.Add(property);
                    }
                    else
                    {
                        NameValuePair property = new NameValuePair();
                        property.Name = featureProvider.ConnectionProperties[i].Name;
                        if (featureProvider.ConnectionProperties[i].Required)
                        {
                            property.Value = featureProvider.ConnectionProperties[i].DefaultValue;
                        }
                        else
                        {
                            property.Value = null;
                        }
                        properties.Add(property);
                    }
                }
            }

            return properties;
        }

        /// <summary>
        /// Converts the state into a FeatureSourceType and serializes it. Parameters with a null
        /// value are left out, and when none remain the Parameter array stays null. Only extensions
        /// that CanMeetSchema accepts are written, with empty calculations and relates without
        /// properties skipped.
        /// </summary>
        public Stream WriteXml()
        {
            FeatureSourceType fst = new FeatureSourceType();
            // MakeRequired turns null into an empty string so that required fields still appear in
            // the output.
            fst.Provider = MakeRequired(Provider);
            if (GetParametersCount() > 0)
            {
                List<NameValuePairType> parameters = new List<NameValuePairType>();
                foreach (NameValuePair pair in parametersField)
                {
                    if (pair.Value != null)
                    {
                        NameValuePairType nvp = new NameValuePairType();
                        nvp.Name = MakeRequired(pair.Name);
                        nvp.Value = MakeRequired(pair.Value);
                        parameters.Add(nvp);
                    }
                }
                if (parameters.Count > 0)
                {
                    fst.Parameter = parameters.ToArray();
                }
            }

            if (GetSupplementalSpatialContextInfosCount() > 0)
            {
                SpatialContextType[] scts = new SpatialContextType[this.GetSupplementalSpatialContextInfosCount()];
                int index=0;
                foreach (SpatialContext sc in supplementalSpatialContextInfosField)
                {
                    SpatialContextType sct = new SpatialContextType();
                    sct.Name = MakeRequired(sc.Name);
                    sct.CoordinateSystem = MakeRequired(sc.CoordinateSystem);
                    scts[index++] = sct;
                }
                fst.SupplementalSpatialContextInfo = scts;
            }
            fst.ConfigurationDocument = ConfigurationDocument;
            fst.LongTransaction = LongTransaction;
            if (GetExtensionsCount() > 0)
            {
                FeatureSourceTypeExtension[] fstes = new FeatureSourceTypeExtension[GetExtensionsCount()];
                int index=0;
                foreach (Extension extension in extensionsField)
                {
                    // Skipped extensions do not advance index, so accepted ones are packed at the
                    // front of the array.
                    if (CanMeetSchema(extension))
                    {
                        FeatureSourceTypeExtension fste = new FeatureSourceTypeExtension();
                        if (extension.GetCalculationsCount() != 0)
                        {
                            ArrayList calculations = new ArrayList();
                            foreach (CalculatedProperty calculation in extension.GetCalculations())
                            {
                                // Calculations with an empty expression are dropped; if all are
                                // dropped, CalculatedProperty stays null.
                                if (calculation.Expression.Length > 0)
                                {
                                    CalculatedPropertyType cpt = new CalculatedPropertyType();
                                    cpt.Name = MakeRequired(calculation.Name);
                                    cpt.Expression = MakeRequired(calculation.Expression);
                                    calculations.Add(cpt);
                                }
                            }
                            if (calculations.Count != 0)
                            {
                                fste.CalculatedProperty = new CalculatedPropertyType[calculations.Count];
                                calculations.CopyTo(fste.CalculatedProperty);
                            }
                        }
                        if (extension.GetAttributeRelatesCount() > 0)
                        {
                            AttributeRelateType[] attributeRelates = new AttributeRelateType[extension.GetAttributeRelatesCount()];
                            int attributeRelateIndex=0;
                            foreach (Relate relate in extension.GetAttributeRelates())
                            {
                                // A relate with no properties is skipped and attributeRelateIndex
                                // does not advance.
                                if (relate.GetRelatePropertiesCount() > 0)
                                {
                                    AttributeRelateType attributeRelate = new AttributeRelateType();
                                    RelatePropertyType[] relateProperty = new RelatePropertyType[relate.GetRelatePropertiesCount()];
                                    int relatePropertyIndex=0;
                                    foreach (RelateProperty property in relate.GetRelateProperties())
                                    {
                                        RelatePropertyType relatePropertyElement = new RelatePropertyType();
                                        relatePropertyElement.FeatureClassProperty = MakeRequired(property.FeatureClassProperty);
                                        relatePropertyElement.AttributeClassProperty = MakeRequired(property.AttributeClassProperty);
                                        relateProperty[relatePropertyIndex++] = relatePropertyElement;
                                    }
                                    attributeRelate.RelateProperty = relateProperty;
                                    attributeRelate.AttributeClass = MakeRequired(relate.AttributeClass);
                                    attributeRelate.ResourceId = MakeRequired(relate.ResourceId);
                                    attributeRelate.Name = MakeRequired(relate.Name);
                                    // On older servers the delimiter, relate type and one-to-one
                                    // flag are omitted; the Specified flags stay false so the
                                    // serializer writes neither value.
                                    if (!IsConnectedToPre2008Server()) // no support for these attributes in pre 2008 servers
                                    {
                                        attributeRelate.AttributeNameDelimiter = MakeRequired(relate.AttributeNameDelimiter);
                                        attributeRelate.RelateType = relate.RelateType;
                                        attributeRelate.RelateTypeSpecified = true;
                                        attributeRelate.ForceOneToOne = relate.ForceOneToOne;
                                        attributeRelate.ForceOneToOneSpecified = true;
                                    }
                                    attributeRelates[attributeRelateIndex++] = attributeRelate;
                                }
                            }
                            fste.AttributeRelate = attributeRelates;
                        }
                        fste.Name = MakeRequired(extension.Name);
                        fste.FeatureClass = MakeRequired(extension.FeatureClass);
                        fstes[index++] = fste;
                    }
                }
                fst.Extension = fstes;
            }

            // The writer is flushed but not disposed, so the memory stream stays open and is
            // rewound to 0 for the caller, who must close it.
            Stream stream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(typeof(FeatureSourceType));
            TextWriter writer = new StreamWriter(stream);
            serializer.Serialize(writer, fst);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// True when any relate has at least one property, or, only when there are no relates at
        /// all, when any calculation has a non-empty expression. An extension with one empty relate
        /// and a calculation "x" is therefore rejected.
        /// </summary>
        public bool CanMeetSchema(Extension extension)
        {
            bool hasValues = false;
            foreach (Relate relate in extension.GetAttributeRelates())
            {
                hasValues |= relate.GetRelatePropertiesCount() > 0;
            }
            if (extension.GetAttributeRelatesCount() == 0 && extension.GetCalculationsCount() > 0)
            {
                foreach (CalculatedProperty calculation in extension.GetCalculations())
                {
                    if (calculation.Expression.Length > 0)
                    {
                        hasValues = true;
                        break;
                    }
                }
            }
            return hasValues;
        }
        /// <summary>
        /// Maps null to an empty string and passes every other value through.
        /// </summary>
        private static string MakeRequired(string param)
        {
            if (param == null)
                return string.Empty;
            return param;
        }

        #region FeatureSource document creation helpers

        /// <summary>
        /// Same as the three-argument overload with an empty extension list.
        /// </summary>
        public static Stream CreateDocumentForSDF(string dataName, SiteConnection connection)
        {
            return CreateDocumentForSDF(dataName, connection, new List<Extension>());
        }

        public static Stream CreateDocumentForSDF(string dataName, SiteConnection connection, List<Extension> extensions)
        {
            FeatureSource featureSource = CreateFeatureSource(SdfProviderName, connection);
            // Indexer assignment only fills parameters that already exist; if the chosen provider
            // does not declare "File" or "ReadOnly", these values are dropped.
            featureSource["File"] = "%MG_DATA_FILE_PATH%" + dataName;
            featureSource["ReadOnly"] = "FALSE";
            // The caller's list is assigned directly, so its extensions are not attached through
            // SetFeatureSource and no ExtensionAdded events fire.
            featureSource.extensionsField = extensions;

            return featureSource.WriteXml();
        }

        public static Stream CreateDocumentForDesignService(string dataName, SiteConnection connection, List<Extension> extensions)
        {
            FeatureSource featureSource = CreateFeatureSource(DesignServiceProviderName, connection);
            featureSource["File"] = "%MG_DATA_FILE_PATH%" + dataName;
            featureSource["ReadOnly"] = "FALSE";
            featureSource.extensionsField = extensions;

            return featureSource.WriteXml();
        }

        public static Stream CreateDocumentForSQLite(string dataName, SiteConnection connection, List<Extension> extensions)
        {
            // SQLite documents get a File parameter under the same path token and UseFdoMetadata
            // set to TRUE.
            FeatureSource featureSource = CreateFeatureSource(SQLiteProviderName, connection);
            featureSource["File"] = "%MG_DATA_FILE_PATH%" + dataName;
            featureSource["UseFdoMetadata"] = "TRUE";
            featureSource.extensionsField = extensions;

            return featureSource.WriteXml();
        }

        public static Stream CreateDocumentForSHP(SiteConnection connection, List<Extension> extensions)
        {
            // Only the default location is set; the other SHP parameters keep their initial values
            // and are omitted from the output when null.
            FeatureSource featureSource = CreateFeatureSource(ShpProviderName, connection);
            featureSource["DefaultFileLocation"] = "%MG_DATA_FILE_PATH%";
            featureSource.extensionsField = extensions;

            return featureSource.WriteXml();
        }

        public static Stream CreateDocumentForRFP(string configName, SiteConnection connection)
        {
            // Raster documents carry only the configuration document name; no parameter is
            // assigned.
            FeatureSource featureSource = CreateFeatureSource(RfpProviderName, connection);
            featureSource.ConfigurationDocument = configName;

            return featureSource.WriteXml();
        }

        /// <summary>
        /// Resolves a prefix to a provider name and returns a FeatureSource set up for it. Without
        /// a connection, only the five built-in prefixes are accepted. With one, a name from the
        /// registry key wins if the server lists it; otherwise the server registry is searched by
        /// prefix.
        /// </summary>
        private static FeatureSource CreateFeatureSource(string providerPrefix, SiteConnection connection)
        {
            string providerName = null;

            // Case when local
            if (connection == null)
            {
                string[] providerNames = { SdfProviderName, ShpProviderName, SQLiteProviderName, RfpProviderName, DesignServiceProviderName };
                foreach (string providerNamesElement in providerNames)
                {
                    // The prefix is compared against each constant, so a versioned prefix like
                    // "A.B.3.0" cannot match here and ends in
                    // ServerDoesNotSupportProviderException.
                    if (FeatureSource.ProviderNamesEquivalent(providerPrefix, providerNamesElement))
                    {
                        providerName = FeatureSource.ExtractProviderPrefix(providerNamesElement);
                        break;
                    }
                }
                if (providerName == null)
                {
                    throw new ServerDoesNotSupportProviderException(providerPrefix);
                }
                FeatureSource localFeatureSource = new FeatureSource();
                localFeatureSource.Initialize(providerName);
                return localFeatureSource;
            }

            // remoting case
            try
            {
                if (registryKey != null)
                {
                    // The value name is built from the prefix, so each prefix can have its own
                    // preferred provider.
                    providerName = registryKey.GetValue("DefaultProvider:" + providerPrefix) as string;
                }
                FeatureProviderRegistry registry = GetFeatureProviderRegistry(connection);
                bool validFromRegistry = false;
                if (registry != null && providerName != null)
                {
                    foreach (FeatureProviderRegistryFeatureProvider fpr in registry.FeatureProvider)
                    {
                        // Case-insensitive comparison with the invariant culture; a match swaps
                        // the configured spelling for the server's name, trimmed to its prefix.
                        if (fpr.Name.ToLower(CultureInfo.InvariantCulture) == providerName.ToLower(CultureInfo.InvariantCulture))
                        {
                            providerName = FeatureSource.ExtractProviderPrefix(fpr.Name);
                            validFromRegistry = true;
                        }
                    }
                }
                // A preferred name the server does not list is discarded, so the registry search
                // below runs instead.
                if (!validFromRegistry)
                {
                    providerName = null;
                }
            }
            catch (Exception)
            {
                // sometimes the exception is not really important
            }
            
            if (providerName == null)
            {
                FeatureProviderRegistry registry = GetFeatureProviderRegistry(connection);
                if (registry != null)
                {
                    // No break, so when several registered providers match the prefix the last one
                    // in registry order is used.
                    foreach (FeatureProviderRegistryFeatureProvider fpr in registry.FeatureProvider)
                    {
                        // For non-standard providers, the provider name field is
                        // compared to the prefix.
                        if (FeatureSource.ProviderNamesEquivalent(providerPrefix, fpr.Name))
                        {
                            providerName = FeatureSource.ExtractProviderPrefixUnless3_0(fpr.Name);
                        }
                    }
                }
            }

            if (providerName == null)
            {
                throw new ServerDoesNotSupportProviderException(providerPrefix);
            }
            FeatureSource featureSource = new FeatureSource();
            featureSource.Initialize(providerName, connection);
            return featureSource;
        }

        /// <summary>
        /// Site version in dotted form, set by the connection-aware constructor and by Initialize;
        /// null otherwise.
        /// </summary>
        String siteVersion;
        private bool IsConnectedToPre2008Server()
        {
            bool pre2008Server = false;
            try
            {
                String[] versionStrings = siteVersion.Split(new char[] { '.' });
                if (versionStrings.Length == 4)
                {
                    int[] versions = new int[versionStrings.Length];
                    for (int i = 0; i < versions.Length; ++i)
                    {
                        versions[i] = int.Parse(versionStrings[i]);
                    }
                    pre2008Server = (double)versions[0] * 1 + (double)versions[1] * .1 < 1.2;
                }
            }
            catch
            {
            }
            return pre2008Server;
        }
        #endregion

        #endregion

        #endregion
    }

    /// <summary>
    /// Connection parameter that sends its own edits to the FeatureSource it is attached to, if
    /// any.
    /// </summary>
    public class NameValuePair
    {
        private FeatureSource featureSource = null;
        private string nameField;
        private string valueField;

        public NameValuePair()
        {
        }

        /// <summary>
        /// Copies the XML fields without raising events, even if the pair is attached later.
        /// </summary>
        public NameValuePair(NameValuePairType nvpt)
        {
            nameField = nvpt.Name;
            valueField = nvpt.Value;
        }

        public FeatureSource FeatureSource
        {
            get
            {
                return featureSource;
            }
        }

        /// <summary>
        /// Only FeatureSource calls this, to attach a pair on insert and to detach it with null on
        /// removal.
        /// </summary>
        internal void SetFeatureSource(FeatureSource featureSource)
        {
            this.featureSource = featureSource;
        }

        public string Name
        {
            get
            {
                return nameField;
            }
            set
            {
                // Renaming an attached pair raises ParameterUpdated, just as changing its value
                // does.
                if (nameField != value)
                {
                    nameField = value;
                    FireChangeEvent(this, new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated, this));
                }
            }
        }

        public string Value
        {
            get
            {
                return valueField;
            }
            set
            {
                if (valueField != value)
                {
                    valueField = value;
                    FireChangeEvent(this, new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated, this));
                }
            }
        }

        internal void FireChangeEvent(object source, FeatureSourceEventArgs arg)
        {
            // Detached pairs, such as those built by the constructor before insertion, raise
            // nothing.
            if (FeatureSource != null)
            {
                FeatureSource.FireChangeEvent(source, arg);
            }
        }
    }
}
