using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Autodesk.MisaLor.Studio.Site.Comm;
using Ping;

namespace Autodesk.MisaLor.Studio.Site
{
    /// <summary>
    /// This class is used to create packages as described in the Studio API.
    /// </summary>
    public class PackageWriter
    {
        // Going to use the RequestManager to generate the package streams
        private Comm.RequestManager requestManager;

        /// <summary>
        /// The package file is opened with Create, so an existing file is truncated before
        /// the new package is written.
        /// </summary>
        public PackageWriter(string filePath, string description)
        {
            // The request manager is only used to stream resources into the package writer, so the
            // site URL below is never contacted.
            requestManager = new Comm.RequestManager();

            // unused in generating package
            requestManager.SiteUrl = "http://Bogus";
            requestManager.PackageWriter = new global::Autodesk.MisaLor.Studio.Site.Comm.PackageWriter(
                description,
                new FileStream(filePath, FileMode.Create, FileAccess.Write));

            // Every Add call writes into the open package, so Close must be called once after all
            // of them to end it.
            requestManager.PackageWriter.BeginPackage();
        }

        public void Close()
        {
            // After this the request manager has no package writer, so no Add call may follow
            // Close.
            requestManager.PackageWriter.EndPackage();
            requestManager.PackageWriter = null;
        }

        public void AddMap(string fullName, Stream resourceDocument)
        {
            SaveResourceDocument(fullName, ResourceType.MapDefinition, resourceDocument, null);
        }

        public void AddLayer(string fullName, Stream resourceDocument, ServiceProperties serviceProperties)
        {
            SaveResourceDocument(fullName, ResourceType.LayerDefinition, resourceDocument, serviceProperties);
        }

        public void AddSymbolDefinition(string fullName, Stream resourceDocument)
        {
            SaveResourceDocument(fullName, ResourceType.SymbolDefinition, resourceDocument, null);
        }

        public void AddSymbolDefinition(string fullName, Stream resourceDocument, string[] imageFilePaths)
        {
            // The symbol definition is saved first because the returned id, path plus
            // ".SymbolDefinition", is the owner of each image attached below.
            string id = SaveResourceDocument(fullName, ResourceType.SymbolDefinition, resourceDocument, null);

            // Each image is stored under its bare file name, so two paths with the same file name
            // collide within one resource.
            foreach (string imageFilePath in imageFilePaths)
            {
                // If SetResourceData throws, this stream is not closed, because there is no using
                // block.
                FileStream imageFile = new FileStream(imageFilePath, FileMode.Open, FileAccess.Read);
                requestManager.SetResourceData(id, Path.GetFileName(imageFilePath),
                    ResourceDataType.File, imageFile.Length, imageFile);
                imageFile.Close();
            }
        }

        public void AddPrintLayout(string fullName, Stream resourceDocument)
        {
            SaveResourceDocument(fullName, ResourceType.PrintLayout, resourceDocument, null);
        }

        public void AddWebLayout(string fullName, Stream resourceDocument)
        {
            SaveResourceDocument(fullName, ResourceType.WebLayout, resourceDocument, null);
        }

        public void AddApplicationDefinition(string fullName, Stream resourceDocument)
        {
            SaveResourceDocument(fullName, ResourceType.ApplicationDefinition, resourceDocument, null);
        }

        public void AddWatermarkDefinition(string fullName, Stream resourceDocument)
        {
            SaveResourceDocument(fullName, ResourceType.WatermarkDefinition, resourceDocument, null);
        }

        public void AddLoadProcedure(string fullName, Stream resourceDocument)
        {
            SaveResourceDocument(fullName, ResourceType.LoadProcedure, resourceDocument, null);
        }

        public void AddSymbolLibrary(string fullName, Stream resourceDocument, Stream dwfStream)
        {
            const string dwfId = "symbols.dwf"; // NXN: do not localize
            // The library's data is always stored under the fixed name "symbols.dwf", whatever the
            // source stream was called.
            string id = SaveResourceDocument(fullName, ResourceType.SymbolLibrary, resourceDocument, null);
            requestManager.SetResourceData(id, dwfId, ResourceDataType.File, dwfStream.Length, dwfStream);
            // The caller's stream is closed here, so it cannot be reused after this call.
            dwfStream.Close();
        }

        public void AddDrawingSource(string fullName, Stream resourceDocument,
            string dwfId, Stream dwfStream)
        {
            string id = SaveResourceDocument(fullName, ResourceType.DrawingSource, resourceDocument, null);
            requestManager.SetResourceData(id, dwfId, ResourceDataType.File, dwfStream.Length, dwfStream);
            // The caller's stream is closed here, as in AddSymbolLibrary.
            dwfStream.Close();
        }

        public void AddShpFeatureSource(string fullName, Stream resourceDocument, ServiceProperties serviceProperties,
            string shpFilePath, string dbfFilePath, string prjFilePath)
        {
            string id = SaveResourceDocument(fullName, ResourceType.FeatureSource, resourceDocument, serviceProperties);

            // The dbf file is optional. The shp and prj paths are always opened, so neither may be
            // null.
            string[] filePaths = (dbfFilePath == null)
                ? new string[]{ shpFilePath, prjFilePath } : new string[] { shpFilePath, dbfFilePath, prjFilePath };

            foreach (string filePath in filePaths)
            {
                FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                requestManager.SetResourceData(id, Path.GetFileName(filePath),
                    ResourceDataType.File, file.Length, file);
                file.Close();
            }
        }

        public void AddFeatureSource(string fullName, Stream resourceDocument,
            string configDocName, Stream configDoc,
            ServiceProperties serviceProperties, string[] files, string username, string password,
            string proxyServer, string proxyPort, string proxyUsername, string proxyPassword)
        {
            string id = SaveResourceDocument(fullName, ResourceType.FeatureSource, resourceDocument, serviceProperties);

            if ((configDocName != null) && (configDoc != null))
            {
                // The config document is stored as a Stream item under the caller's name, and only
                // when both name and stream are given.
                requestManager.SetResourceData(id, configDocName,
                    ResourceDataType.Stream, configDoc.Length, configDoc);
            }

            // files must not be null, and each path must exist, or FileStream throws after the
            // resource itself is already written.
            foreach (string filePath in files)
            {
                FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                requestManager.SetResourceData(id, Path.GetFileName(filePath),
                    ResourceDataType.File, file.Length, file);
                file.Close();
            }

            // Set the user credentials, if specified
            if ((username != null) || (password != null))
            {
                string encryptedCredentials = Pinger.Hale(
                    username == null ? "" : username,
                    password == null ? "" : password, 2);

                requestManager.SetResourceData(id, "MG_USER_CREDENTIALS",
                    ResourceDataType.String, encryptedCredentials.Length, requestManager.StringToStream(encryptedCredentials));
            }

            // Check for proxy settings to set if there were specified
            if (proxyServer != null)
            {
                // Port and proxy credentials are written only when a proxy server is given;
                // without a server they are ignored.
                requestManager.SetResourceData(id, "MG_PROXY_SERVER",
                    ResourceDataType.String, proxyServer.Length, requestManager.StringToStream(proxyServer));

                if (proxyPort != null)
                {
                    requestManager.SetResourceData(id, "MG_PROXY_PORT",
                        ResourceDataType.String, proxyPort.Length, requestManager.StringToStream(proxyPort));
                }

                if ((proxyUsername != null) || (proxyPassword != null))
                {
                    string encryptedProxyCredentials = Pinger.Hale(
                        proxyUsername == null ? "" : proxyUsername,
                        proxyPassword == null ? "" : proxyPassword, 2);

                    requestManager.SetResourceData(id, "MG_PROXY_CREDENTIALS",
                        ResourceDataType.String, encryptedProxyCredentials.Length,
                        requestManager.StringToStream(encryptedProxyCredentials));
                }
            }
        }

        public void AddSdfFeatureSource(string fullName, Stream resourceDocument, ServiceProperties serviceProperties, string sdfFilePath)
        {
            string id = SaveResourceDocument(fullName, ResourceType.FeatureSource, resourceDocument, serviceProperties);

            FileStream file = new FileStream(sdfFilePath, FileMode.Open, FileAccess.Read);
            requestManager.SetResourceData(id, Path.GetFileName(sdfFilePath),
                ResourceDataType.File, file.Length, file);
            file.Close();
        }

        public void AddSQLiteFeatureSource(string fullName, Stream resourceDocument, ServiceProperties serviceProperties, string sqliteFilePath)
        {
            string id = SaveResourceDocument(fullName, ResourceType.FeatureSource, resourceDocument, serviceProperties);

            FileStream file = new FileStream(sqliteFilePath, FileMode.Open, FileAccess.Read);
            requestManager.SetResourceData(id, Path.GetFileName(sqliteFilePath),
                ResourceDataType.File, file.Length, file);
            file.Close();
        }

        public void AddRasterFeatureSource(string fullName, Stream resourceDocument, string configFilePath,
            string[] rasterFilePaths, string[] geoReferencFilePaths)
        {
            // No service properties are passed, so this header never gets them.
            string id = SaveResourceDocument(fullName, ResourceType.FeatureSource, resourceDocument, null);  // description is not save for file service

            FileStream configfile = new FileStream(configFilePath, FileMode.Open, FileAccess.Read);
            // Whatever the source file is called, it is always stored as "config.xml".
            requestManager.SetResourceData(id, "config.xml",
                ResourceDataType.Stream, configfile.Length, configfile);
            configfile.Close();

            foreach (string filePath in rasterFilePaths)
            {
                FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                requestManager.SetResourceData(id, Path.GetFileName(filePath),
                    ResourceDataType.File, file.Length, file);
                file.Close();
            }

            foreach (string filePath in geoReferencFilePaths)
            {
                // Null entries are skipped, so the geo-reference array may line up with the raster
                // array, with nulls where a raster has no such file.
                if (filePath != null)
                {
                    FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                    requestManager.SetResourceData(id, Path.GetFileName(filePath),
                        ResourceDataType.File, file.Length, file);
                    file.Close();
                }
            }
        }

        /// <summary>
        /// Creates a design service schema feature source
        /// </summary>
        /// <param name="fullName">A complete resource path where resourceDocument will be stored.</param>
        /// <param name="resourceDocument">The feature source document xml stream.</param>
        /// <param name="configStream">The associated config.xml stream</param>
        /// <param name="serviceProperties"></param>
        /// <param name="dsFilePath"></param>
        public void AddDesignServiceFeatureSource(string fullName,
                                                  Stream resourceDocument,
                                                  Stream configStream,
                                                  ServiceProperties serviceProperties,
                                                  string dsFilePath)
        {
            // This is the only Add method that checks its arguments before writing anything.
            if (string.IsNullOrEmpty(fullName))
                throw new ArgumentNullException("fullName");
            if (resourceDocument == null)
                throw new ArgumentNullException("resourceDocument");

            string id = SaveResourceDocument(fullName, ResourceType.FeatureSource, resourceDocument, serviceProperties); 

            //Write the config.xml file
            if (configStream != null)
            {
                requestManager.SetResourceData(id, "config.xml", ResourceDataType.Stream, configStream.Length, configStream);
            }

            // A missing or null data file path is skipped silently, because File.Exists returns
            // false for both.
            if (File.Exists(dsFilePath))
            {
                using (FileStream fs = new FileStream(dsFilePath, FileMode.Open, FileAccess.Read))
                {
                    requestManager.SetResourceData(id, Path.GetFileName(dsFilePath), ResourceDataType.File, fs.Length, fs);
                }
            }
        }

        /// <summary>
        /// Constructs and stores the resource, plus the checks the resource document
        /// header for iconName, displayName, and description attributes.
        /// </summary>
        /// <param name="fullName">A complete resource path where resourceDocument will be stored.</param>
        /// <param name="stream">The resouce stream that will be stored as the resource content.</param>
        /// <param name="serviceProperties">The optional service properties for the header.</param>
        private string SaveResourceDocument(string fullName, ResourceType type, Stream stream, ServiceProperties serviceProperties)
        {
            // Header stream is only supplied for packaged feature sources,
            // layouts lack a description and just accept a default from the builder
            Stream headerStream =
                (type == ResourceType.FeatureSource || type == ResourceType.LoadProcedure || type == ResourceType.LayerDefinition)
                ? ConstructResourceHeader(type, stream, serviceProperties)
                : null;

            string resId = fullName + "." + type.ToString(); // NXN: do not localize

            // Make sure this resource doesn't already exist
            requestManager.DeleteResource(resId);

            // The header successfully streamed, write the resource & header and return
            requestManager.SetResource(resId, stream, headerStream);
            return resId;
        }

        /// <summary>
        /// Constructs the header for a resource that is being posted.
        /// This is used by packaging since there is no GUI to
        /// conveniently determine the resource icon.
        /// </summary>
        /// <param name="type">The resource type for the stream being packaged.</param>
        /// <param name="content">The stream to be packaged.</param>
        /// <param name="serviceProperties">An optional object that sets the properties in the package.</param>
        private Stream ConstructResourceHeader(ResourceType type, Stream content, ServiceProperties serviceProperties)
        {
            Stream headerStream = null;

            // Read the stream and pass it off as a string to the resource object
            // to figure out its icon based on content or inference from its type.
            string document = new StreamReader(content, Encoding.UTF8).ReadToEnd();
            // The document is read once to pick the icon and then rewound, so SetResource stores
            // it from the start. Content streams must therefore be seekable.
            content.Seek(0, SeekOrigin.Begin);

            // Now make a header out of everything kids!
            IconType resourceIconType = IconType.Unspecified;

            // Any failure while building the header leaves it null instead of stopping the
            // package.
            try
            {
                // Get the resource icon for whatever resource type we were handed
                switch (type)
                {
                    case ResourceType.FeatureSource: resourceIconType = FeatureSourceInfo.DetermineIcon(document); break;
                    case ResourceType.LayerDefinition: resourceIconType = LayerInfo.DetermineIcon(document); break;
                    case ResourceType.LoadProcedure: resourceIconType = LoadProcedureInfo.DetermineIcon(document); break;
                }

                ResourceDocumentHeaderType header = new ResourceDocumentHeaderType();

                // Set some defaults
                if (header.Security == null)
                {
                    header.Security = new ResourceSecurityType();
                    // A new header inherits security, so a packaged resource takes the permissions
                    // of its folder unless serviceProperties changes them.
                    header.Security.Inherited = true;
                }

                if (header.General == null)
                {
                    header.General = new ResourceDocumentHeaderTypeGeneral();
                }

                // Here are the specifics for this bad boy
                header.General.IconName = resourceIconType.ToString();

                // If there are service properties, set them in the header for packaging
                if (serviceProperties != null)
                {
                    // The service properties run after the icon is set, so anything they write to
                    // the header takes precedence.
                    serviceProperties.InitializeResourceDocumentHeader(header);
                }

                // Serialize the new header and store it to the resource
                XmlSerializer serializer = new XmlSerializer(header.GetType());
                MemoryStream resolvedStream = new MemoryStream();

                try
                {
                    StreamWriter writer = new StreamWriter(resolvedStream);
                    serializer.Serialize(writer, header);
                    writer.Flush();
                    resolvedStream.Position = 0;
                }
                catch (Exception)
                {
                    // If serialization fails, the result is null, the same as if no header had
                    // been built.
                    resolvedStream.Close();
                    resolvedStream = null;
                }

                headerStream = resolvedStream;
            }
            catch (Exception)
            {
                // Eat this one and the default header or none at all will get
                // applied by the agent
            }

            return headerStream;
        }
    }
}
