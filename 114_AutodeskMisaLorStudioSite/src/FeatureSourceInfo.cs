using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.Comm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Ping;

namespace Autodesk.MisaLor.Studio.Site
{
    /// <summary>
    /// Provides management operations against a feature source resource.
    /// Use SiteConnection.CreateResource to create a feature source,
    /// or use SiteConnection.GetResource to retrieve a feature source.
    /// </summary>
    public class FeatureSourceInfo : ResourceInfo
    {
        // constants
        internal const string CredentialsTag = "MG_USER_CREDENTIALS";
        /// <summary>
        /// Resource data item names for the proxy settings; each is stored as a String item.
        /// </summary>
        internal const string ProxyServerTag = "MG_PROXY_SERVER";
        internal const string ProxyPortTag = "MG_PROXY_PORT";
        internal const string ProxyCredentialsTag = "MG_PROXY_CREDENTIALS";

        /// <summary>
        /// Instances come only through SiteConnection; the resource type is always FeatureSource.
        /// </summary>
        internal FeatureSourceInfo(SiteConnection connection, string fullName)
            : base(connection, fullName, ResourceType.FeatureSource)
        {
        }

        /// <summary>
        /// Gets the possible values for a particular connection property
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="providerName"></param>
        /// <param name="partialConnectionString"></param>
        /// <param name="property"></param>
        public static string[] GetFdoConnectionPropertyValues(SiteConnection connection, string providerName, string property, string partialConnectionString)
        {
            // Unlike EnumerateDataStores and GetSchemaMappingDocument, the partial connection
            // string goes through Pinger.Hale before it is sent.
            return connection.RequestManager.GetConnectionPropertyValues(providerName, property, Pinger.Hale(partialConnectionString, null, 1));
        }

        /// <summary>
        /// Get the list of available data stores
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="providerName"></param>
        /// <param name="partialConnectionString"></param>
        /// <returns></returns>
        public static Dictionary<string, bool> EnumerateDataStores(SiteConnection connection, string providerName, string partialConnectionString)
        {
            DataStoreList dsl = connection.RequestManager.EnumerateDataStores(providerName, partialConnectionString);
            Dictionary<string, bool> dataStores = new Dictionary<string, bool>();
            // Each data store name becomes a key holding its FdoEnabled flag. Dictionary.Add
            // throws ArgumentException if the server lists the same name twice.
            foreach (DataStoreListDataStore item in dsl.DataStore)
            {
                dataStores.Add(item.Name, item.FdoEnabled);
            }

            return dataStores;
        }

        /// <summary>
        /// Gets the schema mapping document for this provider
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="providerName"></param>
        /// <param name="partialConnectionString"></param>
        /// <returns></returns>
        public static string GetSchemaMappingDocument(SiteConnection connection, string providerName, string partialConnectionString)
        {
            // The partial connection string is sent unchanged.
            return connection.RequestManager.GetSchemaMapping(providerName, partialConnectionString);
        }

        /// <summary>
        /// Get a specific feature schema
        /// </summary>
        /// <param name="schemaName">Name of the schema</param>
        /// <param name="classNames">Specific classes to obtain schemas for. Leave null if obtaining all</param>
        /// <param name="stream"></param>
        public void GetFeatureSchema(string schemaName, string[] classNames, Stream stream)
        {
            // A null classNames asks for every class in the schema.
            this.RequestManager.DescribeFeatureSchema(this.resourceId.AgentResourceIdentifier, schemaName, classNames, stream);
        }

        /// <summary>
        /// Get a named feature schema
        /// </summary>
        /// <param name="featureName"></param>
        /// <param name="stream"></param>
        public void GetFeatureSchema(string featureName, Stream stream)
        {
            this.RequestManager.DescribeFeatureSchema(this.resourceId.AgentResourceIdentifier, featureName, stream);
        }

        /// <summary>
        /// Get a list of available schemas for this feature source
        /// </summary>
        /// <returns></returns>
        public string[] GetSchemaNames()
        {
            // A null result becomes an empty array, so callers can iterate without a null check.
            string[] names = this.RequestManager.GetSchemaNames(this.resourceId.AgentResourceIdentifier);
            if (names == null)
            {
                names = new string[0];
            }

            return names;
        }

        /// <summary>
        /// Get a list of available classes for this feature source
        /// </summary>
        /// <param name="schemaName">Pass a schemaName to filter the list to that schema parts only. Pass null to get the full list.</param>
        /// <returns></returns>
        public string[] GetClassNames(string schemaName)
        {
            // A null, empty or whitespace-only schema name is sent as null, which requests classes
            // from all schemas; for example "  " becomes null.
            string[] classNames = this.RequestManager.GetClassNames(this.resourceId.AgentResourceIdentifier,
                (schemaName == null || schemaName.Trim().Length == 0) ? null : schemaName);
            if (classNames == null)
            {
                classNames = new string[0];
            }

            return classNames;
        }

        /// <summary>
        /// Get the provider capabilities XML fragment for a given unsaved connection
        /// </summary>
        /// <param name="providerName"></param>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public string GetProviderCapabilities(string providerName, string connectionString)
        {
            return this.RequestManager.GetProviderCapabilities(providerName, connectionString);
        }

        /// <summary>
        /// Executes the specified aggregate query against this datastore. This method will
        /// include the feature geometry data as base64 encoded, gzipped, WKB data. This is
        /// useful for consumers such as web viewers where geometry is needed along with
        /// the feature properties.
        /// </summary>
        /// <param name="className">The class name to query</param>
        /// <param name="computedAliases">The aliases for the computations. Must be correspond to <paramref name="computedProperties"/></param>
        /// <param name="computedProperties">The computed properties. Must correspond to <paramref name="computedAliases" /></param>
        /// <param name="filter">The filter to apply in this query</param>
        /// <param name="stream">The stream to get the FDO xml query results</param>
        public void SelectAggregates(string className, string[] computedAliases, string[] computedProperties, string filter, Stream stream)
        {
            // Items are joined with the two characters backslash and t, not a tab character; for
            // example {"A","B"} gives A\tB and {"A"} gives A. Both arrays must be non-null here,
            // since Length is read without a check.
            string aliases = "";
            for (int i = 0; i < computedAliases.Length; i++)
            {
                aliases += computedAliases[i];
                if (i < computedAliases.Length - 1)
                {
                    aliases += "\\t";
                }
            }

            string properties = "";
            for (int i = 0; i < computedProperties.Length; i++)
            {
                properties += computedProperties[i];
                if (i < computedProperties.Length - 1)
                {
                    properties += "\\t";
                }
            }

            // Aliases and properties pair up by position, so both lists must have the same length
            // and order.
            this.RequestManager.SelectAggregates(this.resourceId.AgentResourceIdentifier, className, aliases, properties, filter, stream);
        }

        /// <summary>
        /// Executes the specified feature query against this datasource. This method will
        /// include the feature geometry data as base64 encoded, gzipped, WKB data. This is
        /// useful for consumers such as web viewers where geometry is needed along with
        /// the feature properties.
        /// </summary>
        /// <param name="properties">The property names to include</param>
        /// <param name="className">The class name to query</param>
        /// <param name="computedAliases">The aliases for the computations. Must correspond to <paramref name="computedProperties" /></param>
        /// <param name="computedProperties">The computed properties. Must correspond to <paramref name="computedAliases" /></param>
        /// <param name="filter">The filter to apply in this query</param>
        /// <param name="stream">The stream to get the FDO xml query results</param>
        public void SelectFeature(string[] properties, string className, string[] computedAliases, string[] computedProperties, string filter, Stream stream)
        {
            // Null arrays are allowed in this method and become empty strings.
            string props = "";
            if (properties != null)
            {
                for (int i = 0; i < properties.Length; i++)
                {
                    props += properties[i];
                    if (i < properties.Length - 1)
                    {
                        props += "\\t";
                    }
                }
            }

            string aliases = "";
            if (computedAliases != null)
            {
                for (int i = 0; i < computedAliases.Length; i++)
                {
                    aliases += computedAliases[i];
                    if (i < computedAliases.Length - 1)
                    {
                        aliases += "\\t";
                    }
                }
            }

            string coms = "";
            if (computedProperties != null)
            {
                for (int i = 0; i < computedProperties.Length; i++)
                {
                    coms += computedProperties[i];
                    if (i < computedProperties.Length - 1)
                    {
                        coms += "\\t";
                    }
                }
            }

            // All three lists use the same backslash-t separator as SelectAggregates.
            this.RequestManager.SelectFeatures(this.resourceId.AgentResourceIdentifier, className, props, aliases, coms, filter, stream);
        }

        /// <summary>
        /// Gets the username from the resource data
        /// </summary>
        /// <returns></returns>
        public string GetUserName()
        {
            // The list is checked first so a missing item returns null instead of calling
            // GetResourceData for it. The item counts only if it is named MG_USER_CREDENTIALS and
            // has type String.
            ResourceDataList rdl = this.RequestManager.EnumerateResourceData(this.resourceId.AgentResourceIdentifier);
            bool containsData = false;
            // A null list means the resource holds no data items at all.
            if (rdl.ResourceData != null)
            {
                foreach (ResourceDataListResourceData data in rdl.ResourceData)
                {
                    if (data.Name == FeatureSourceInfo.CredentialsTag && data.Type == ResourceDataType.String)
                    {
                        containsData = true;
                        break;
                    }
                }
            }

            // Null means nothing is stored, as distinct from a stored empty value.
            if (!containsData)
            {
                return null;
            }

            return this.RequestManager.GetResourceData(this.resourceId.AgentResourceIdentifier, FeatureSourceInfo.CredentialsTag);
        }

        /// <summary>
        /// Gets the proxy server from the resource data
        /// </summary>
        /// <returns></returns>
        public string GetProxyServer()
        {
            // Same pattern as GetUserName, for MG_PROXY_SERVER.
            ResourceDataList rdl = this.RequestManager.EnumerateResourceData(this.resourceId.AgentResourceIdentifier);
            bool containsData = false;
            if (rdl.ResourceData != null)
            {
                foreach (ResourceDataListResourceData data in rdl.ResourceData)
                {
                    if (data.Name == FeatureSourceInfo.ProxyServerTag && data.Type == ResourceDataType.String)
                    {
                        containsData = true;
                        break;
                    }
                }
            }

            if (!containsData)
            {
                return null;
            }

            return this.RequestManager.GetResourceData(this.resourceId.AgentResourceIdentifier, FeatureSourceInfo.ProxyServerTag);
        }

        /// <summary>
        /// Gets the proxyPort from the resource data
        /// </summary>
        /// <returns></returns>
        public string GetProxyPort()
        {
            // Same pattern for MG_PROXY_PORT. The port comes back as the stored string, for
            // example "3128", and is not parsed.
            ResourceDataList rdl = this.RequestManager.EnumerateResourceData(this.resourceId.AgentResourceIdentifier);
            bool containsData = false;
            if (rdl.ResourceData != null)
            {
                foreach (ResourceDataListResourceData data in rdl.ResourceData)
                {
                    if (data.Name == FeatureSourceInfo.ProxyPortTag && data.Type == ResourceDataType.String)
                    {
                        containsData = true;
                        break;
                    }
                }
            }

            if (!containsData)
            {
                return null;
            }

            return this.RequestManager.GetResourceData(this.resourceId.AgentResourceIdentifier, FeatureSourceInfo.ProxyPortTag);
        }

        /// <summary>
        /// Gets the proxy proxyCredentials from the resource data
        /// </summary>
        /// <returns></returns>
        public string GetProxyUsername()
        {
            // Returns the whole MG_PROXY_CREDENTIALS value as stored, which is the value
            // SetProxySettings wrote through Pinger.Hale.
            ResourceDataList rdl = this.RequestManager.EnumerateResourceData(this.resourceId.AgentResourceIdentifier);
            bool containsData = false;
            if (rdl.ResourceData != null)
            {
                foreach (ResourceDataListResourceData data in rdl.ResourceData)
                {
                    if (data.Name == FeatureSourceInfo.ProxyCredentialsTag && data.Type == ResourceDataType.String)
                    {
                        containsData = true;
                        break;
                    }
                }
            }

            if (!containsData)
            {
                return null;
            }

            return this.RequestManager.GetResourceData(this.resourceId.AgentResourceIdentifier, FeatureSourceInfo.ProxyCredentialsTag);
        }

        /// <summary>
        /// Determines if a resource data item exists
        /// </summary>
        /// <param name="id">The id of the resource data item</param>
        /// <returns></returns>
        private bool ContainsData(string id)
        {
            // Matches on name only, whatever the data type, unlike the getters above, which also
            // require String. A null list counts as no match.
            bool containsData = false;
            ResourceDataList rdl = this.RequestManager.EnumerateResourceData(this.resourceId.AgentResourceIdentifier);
            if (rdl != null && rdl.ResourceData != null)
            {
                for (int i = 0; i < rdl.ResourceData.Length; i++)
                {
                    if (rdl.ResourceData[i].Name == id)
                    {
                        containsData = true;
                        break;
                    }
                }
            }

            return containsData;
        }

        /// <summary>
        /// Tests the connection to this feature source
        /// </summary>
        /// <returns></returns>
        public bool TestConnection()
        {
            return this.RequestManager.TestConnection(this.resourceId.AgentResourceIdentifier, null, null);
        }

        /// <summary>
        /// Gets the spatial contexts for this feature source as an XML document
        /// </summary>
        /// <param name="stream">The stream to load the resulting XML document into</param>
        public void GetSpatialContexts(Stream stream)
        {
            // The stream must be seekable, because Position is reset after the call; a
            // non-seekable stream throws NotSupportedException.
            this.RequestManager.GetSpatialContexts(this.resourceId.AgentResourceIdentifier, false, stream);
            stream.Position = 0; // Need to rewind stream for consumer
        }

        /// <summary>
        /// Gets the long transactions that are common to all versions in this datasource
        /// </summary>
        /// <param name="stream">The stream to load the resulting XML document into</param>
        public void GetLongTransactions(Stream stream)
        {
            // Same seekable-stream rule as GetSpatialContexts.
            this.RequestManager.GetLongTransactions(this.resourceId.AgentResourceIdentifier, false, stream);
            stream.Position = 0; // Need to rewind stream for consumer
        }

        /// <summary>
        /// Sets the username and password for this feature source
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        public void SetCredentials(string userName, string password)
        {
            // Both null clears the stored credentials. If only one is null it is stored as an
            // empty string, so ("user", null) saves that user with an empty password.
            if (userName == null && password == null)
            {
                //Have to remove existing data, otherwise changes won't take effect
                if (ContainsData(FeatureSourceInfo.CredentialsTag))
                {
                    // ContainsData guards the delete, so clearing when nothing is stored sends no
                    // delete request.
                    this.RequestManager.DeleteResourceData(this.resourceId.AgentResourceIdentifier, FeatureSourceInfo.CredentialsTag);
                }
            }
            else
            {
                string credential = Pinger.Hale(userName == null ? "" : userName, password == null ? "" : password, 2);
                // The length passed is the character count of the string.
                this.RequestManager.SetResourceData(this.resourceId.AgentResourceIdentifier, FeatureSourceInfo.CredentialsTag, ResourceDataType.String, credential.Length, this.RequestManager.StringToStream(credential));
            }
        }

        /// <summary>
        /// Sets the proxy settings for this feature source
        /// </summary>
        /// <param name="proxyServer">The URL or IP of the proxy server, e.g. http://proxy.example or 192.168.1.101</param>
        /// <param name="proxyPort">The IP port to use to connect to the proxy server, e.g. 3128</param>
        /// <param name="proxyUserName">The username to connect to the proxy server (optional)</param>
        /// <param name="proxyPassword">The password to connect to the proxy server (optional)</param>
        public void SetProxySettings(string proxyServer, string proxyPort, string proxyUserName, string proxyPassword)
        {
            // if proxyServer is null remove proxy settings
            if (proxyServer == null)
            {
                // A null proxyServer removes all three proxy items, whatever the port and
                // credential arguments are.
                if (ContainsData(FeatureSourceInfo.ProxyServerTag))
                {
                    this.RequestManager.DeleteResourceData(this.resourceId.AgentResourceIdentifier, FeatureSourceInfo.ProxyServerTag);
                }

                if (ContainsData(FeatureSourceInfo.ProxyPortTag))
                {
                    this.RequestManager.DeleteResourceData(this.resourceId.AgentResourceIdentifier, FeatureSourceInfo.ProxyPortTag);
                }

                if (ContainsData(FeatureSourceInfo.ProxyCredentialsTag))
                {
                    this.RequestManager.DeleteResourceData(this.resourceId.AgentResourceIdentifier, FeatureSourceInfo.ProxyCredentialsTag);
                }
            }
            else
            {
                // set proxy server

                this.RequestManager.SetResourceData(this.resourceId.AgentResourceIdentifier, FeatureSourceInfo.ProxyServerTag, ResourceDataType.String, proxyServer.Length, this.RequestManager.StringToStream(proxyServer));

                // set proxy port - default to 1
                if (proxyPort == null)
                {
                    proxyPort = "1";
                }

                this.RequestManager.SetResourceData(this.resourceId.AgentResourceIdentifier, FeatureSourceInfo.ProxyPortTag, ResourceDataType.String, proxyPort.Length, this.RequestManager.StringToStream(proxyPort));

                // set proxy credentials if not null
                if (proxyUserName == null && proxyPassword == null)
                {
                    //Have to remove existing data, otherwise changes won't take effect
                    if (ContainsData(FeatureSourceInfo.ProxyCredentialsTag))
                    {
                        this.RequestManager.DeleteResourceData(this.resourceId.AgentResourceIdentifier, FeatureSourceInfo.ProxyCredentialsTag);
                    }
                }
                else
                {
                    // Same rule as SetCredentials: one null part is stored as an empty string, and
                    // both null removes the stored proxy credentials.
                    string credential = Pinger.Hale(proxyUserName == null ? "" : proxyUserName, proxyPassword == null ? "" : proxyPassword, 2);
                    this.RequestManager.SetResourceData(this.resourceId.AgentResourceIdentifier, FeatureSourceInfo.ProxyCredentialsTag, ResourceDataType.String, credential.Length, this.RequestManager.StringToStream(credential));
                }
            }
        }

        /// <summary>
        /// Sets the FDO configuration document for this feature source
        /// </summary>
        /// <param name="configStream"></param>
        public void SetResourceData(Stream configStream)
        {
            try
            {
                // config.xml is the fixed item name that GetResourceData looks for. Length
                // requires a seekable stream; configStream is closed whether or not the upload
                // succeeds.
                RequestManager.SetResourceData(resourceId.AgentResourceIdentifier, "config.xml", ResourceDataType.Stream, configStream.Length, configStream);
                configStream.Close();
            }
            catch (Exception)
            {
                configStream.Close();
                throw;
            }
        }

        /// <summary>
        /// Gets the FDO configuration document
        /// </summary>
        /// <param name="configStream"></param>
        public void GetResourceData(Stream configStream)
        {
            ResourceDataList rdl = this.RequestManager.EnumerateResourceData(this.resourceId.AgentResourceIdentifier);
            if (rdl.ResourceData != null)
            {
                foreach (ResourceDataListResourceData resourceData in rdl.ResourceData)
                {
                    // Writes into configStream only when config.xml is listed; otherwise the
                    // stream is left untouched. The name comparison is case-sensitive.
                    if (resourceData.Name.Equals("config.xml"))
                    {
                        RequestManager.GetResourceData(resourceId.AgentResourceIdentifier, "config.xml", configStream);
                    }
                }
            }
        }

        /// <summary>
        /// Indicates that this instance is about to be saved
        /// </summary>
        public event EventHandler Saving;

        /// <summary>
        /// Saves the Feature Source to the server
        /// </summary>
        /// <param name="resourceDocument"></param>
        public void Save(Stream resourceDocument)
        {
            // Same as saving with no feature source to copy from.
            Save(null, resourceDocument);
        }

        /// <summary>
        /// Saves the Feature Source to the server
        /// </summary>
        /// <param name="copyFrom">Feature source to copy from before saving</param>
        /// <param name="resourceDocument"></param>
        public void Save(FeatureSourceInfo copyFrom, Stream resourceDocument)
        {
            Exception savedE = null;
            FileInfo packageFile = null;
            Stream packageStream = null;
            string resourceDocAsString = null;

            // Session resources skip the package: their requests go straight to the server, and no
            // icon is set afterwards.
            bool isSessionRes = ResourcePath.IsSessionResource(this.ToString());

            try
            {
                if (isSessionRes)
                {
                    RequestManager.PackageWriter = null;
                }
                else
                {
                    packageFile = new FileInfo(Path.GetTempFileName());
                    packageStream = packageFile.Create();

                    // Set global request manager package writer
                    RequestManager.PackageWriter = new Comm.PackageWriter("FeatureSourceInfo.Save()", packageStream);
                    RequestManager.PackageWriter.BeginPackage();
                }

                // The copy runs only for a different, existing resource on the same connection;
                // otherwise copyFrom is ignored without error. It overwrites this resource before
                // the new document is written.
                if (copyFrom != null && copyFrom.FullName != this.FullName && copyFrom.Exists && copyFrom.SiteConnection == this.SiteConnection)
                {
                    copyFrom.CopyTo(this.FullName, true);
                }

                // The document is read fully into a string so it can be saved and later scanned
                // for the provider. It must be readable as UTF-8 from its current position.
                StreamReader reader = new StreamReader(resourceDocument, System.Text.Encoding.UTF8);

                resourceDocAsString = reader.ReadToEnd();
                this.SaveResourceDocument(new MemoryStream(Encoding.UTF8.GetBytes(resourceDocAsString)));

                // Handlers run after the document is written. For non-session resources they run
                // before the package is applied, while the package writer is still set.
                if (this.Saving != null)
                {
                    this.Saving(this, EventArgs.Empty);
                }

                if (!isSessionRes)
                {
                    RequestManager.PackageWriter.EndPackage();

                    packageStream = packageFile.OpenRead();
                    this.SiteConnection.ApplyPackage(packageStream);
                    packageStream.Close();
                }
            }
            catch (Exception e)
            {
                savedE = e;
            }
            finally
            {
                // Cleared on every path because the package writer is shared by RequestManager;
                // any failure is rethrown only after this cleanup.
                RequestManager.PackageWriter = null;
                if (packageStream != null)
                {
                    packageStream.Close();
                }
                if (packageFile != null)
                {
                    packageFile.Delete();
                }
                if (savedE != null)
                {
                    throw savedE;
                }
            }

            // Reached only when the save did not throw. The icon is updated last, so a failure
            // here cannot undo the save.
            if (resourceDocAsString != null && !ResourcePath.IsSessionResource(this.ToString()))
            {
                this.SetIcon(resourceDocAsString);
            }
        }

        /// <summary>
        /// Takes the text of the first Provider element that has text content. With no such element
        /// the provider stays empty and the generic FeatureSource icon results.
        /// </summary>
        internal static IconType DetermineIcon(string resourceDocAsString)
        {
            //Determine icon from provider
            string provider = "";
            XmlTextReader reader = new XmlTextReader(new StringReader(resourceDocAsString));
            while (provider == "" && reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Provider")
                {
                    // Moves to the element's content. A Provider element whose first child is not
                    // text is skipped and the scan goes on.
                    reader.Read();
                    if (reader.NodeType == XmlNodeType.Text)
                    {
                        provider = reader.Value;
                        break;
                    }
                }
            }
            reader.Close();

            return ProviderNameToIcon(provider);
        }

        private void SetIcon(string resourceDocAsString)
        {
            try
            {
                // Any failure while parsing or pushing the header is caught below and leaves the
                // existing icon unchanged.
                IconType newIcon = DetermineIcon(resourceDocAsString);

                //Push updated header
                ResourceDocumentHeaderType hdr = this.GetFullHeader();
                // Creates the General section when the header lacks one, so IconName can be set.
                if (hdr.General == null) hdr.General = new ResourceDocumentHeaderTypeGeneral();
                hdr.General.IconName = newIcon.ToString();
                // The stored icon name is the enum member name, for example FeatureSourceShp.
                resourceId.SetFullHeader(RequestManager, hdr);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns an <see cref="IconType" /> that matches the input provider name.
        /// </summary>
        public static IconType ProviderNameToIcon(string provider)
        {
            //Determine icon to assign based on provider.
            //A bit of hack since the provider doesn't expose this information
            string providerL = provider.ToLowerInvariant();
            // Matching is by case-insensitive prefix; for example OSGeo.SDF.3.2 gives
            // FeatureSourceSdf. An unknown or empty provider keeps the generic FeatureSource icon,
            // and a null provider throws NullReferenceException.
            IconType icon = IconType.FeatureSource;
            if (providerL.StartsWith("osgeo.shp"))
            {
                icon = IconType.FeatureSourceShp;
            }
            else if (providerL.StartsWith("osgeo.sdf"))
            {
                icon = IconType.FeatureSourceSdf;
            }
            else if (providerL.StartsWith("osgeo.sqlite"))
            {
                icon = IconType.FeatureSourceSQLite;
            }
            else if (providerL.StartsWith("osgeo.arcsde"))
            {
                icon = IconType.FeatureSourceArcSde;
            }
            else if (providerL.StartsWith("autodesk.oracle"))
            {
                icon = IconType.FeatureSourceOracle;
            }
            else if (providerL.StartsWith("osgeo.odbc"))
            {
                icon = IconType.FeatureSourceOdbc;
            }
            else if (providerL.StartsWith("autodesk.sqlserver"))
            {
                icon = IconType.FeatureSourceSqlServer;
            }
            else if (providerL.StartsWith("osgeo.mysql"))
            {
                icon = IconType.FeatureSourceMySql;
            }
            else if (providerL.StartsWith("osgeo.wms"))
            {
                icon = IconType.FeatureSourceWms;
            }
            else if (providerL.StartsWith("osgeo.wfs"))
            {
                icon = IconType.FeatureSourceWfs;
            }
            else if (providerL.StartsWith("autodesk.raster"))
            {
                icon = IconType.FeatureSourceRasterAtil;
            }
            else if (providerL.Contains("gdal"))
            {
                // Gdal is matched anywhere in the name and tested last, so any prefix listed above
                // takes precedence over it.
                icon = IconType.FeatureSourceRasterGdal;
            }

            return icon;
        }

        /// <summary>
        /// Sets the service properties for this layer. To set advanced properties,
        /// save the layer and then re-open it and use LayerDefinition to manipulate
        /// the XML resource document directly. Calling this PREVIOUSLY overwrote ALL
        /// service properties (i.e. removed other properties). It only tries to
        /// overwrite those specified by serviceProperties.
        /// </summary>
        /// <param name="serviceProperties"></param>
        public void SetServiceProperties(ServiceProperties serviceProperties)
        {
            this.SetCommonServiceProperties(serviceProperties);
        }

        /// <summary>
        /// Gets the service properties for this layer. To get advanced properties,
        /// open the resource document using LayerDefinition and inspect the XML
        /// directly.
        /// </summary>
        /// <returns></returns>
        public ServiceProperties GetServiceProperties()
        {
            return this.GetCommonServiceProperties();
        }
    }
}
