/*
 * Wraps the site's map agent endpoint in typed methods. Each API method resets one shared per-call
 * parameter table with InitOpInstanceParms, adds its own values, and hands the operation to an
 * executor. The GET executors build a query string in the order of the operation's OpParmsMap
 * entry, then return deserialized XML, text, a copy into a caller stream, or nothing; the
 * multipart POST executor uploads streams. A 559 protocol error triggers one session refresh and
 * retry. Per-call state lives in fields, so one instance handles one call at a time.
 */
namespace Autodesk.MisaLor.Studio.Site.Comm
{
    using System;
    using System.IO;
    using System.Text;
    using System.Net;
    using System.Web;
    using System.Xml.Serialization;
    using System.Xml;
    using System.Collections;
    using System.Threading;
    using System.Collections.Specialized;
    using System.Globalization;

    /// <summary>
    /// Encapsulates accessing a MisaLor Enterprise 2006 Site.
    /// 
    /// This class provides the HTTP-based api to communicate with the
    /// Misalor Studio agent.
    /// </summary>
    internal class RequestManager
    {
        #region "Member Data"

        /// <summary>
        /// VERSION values sent with each request: most methods pass Version, while GetTileImage
        /// uses Version12, GetProviderCapabilities uses Version2 and MoveResource uses Version22.
        /// </summary>
        internal const string Version = "1.0.0";

        internal const string Version12 = "1.2.0";

        internal const string Version2 = "2.0.0";

        internal const string Version22 = "2.2.0";

        /// <summary>
        /// Content type for stream parts with no more specific type, chosen by SetResourceData for
        /// unknown file extensions and for data types other than File and String.
        /// </summary>
        const string ContentTypeAppOctet = "application/octet-stream";

        /// <summary>
        /// Sent for String resource data and for .txt and .tfw files, so text parts carry an
        /// explicit UTF-8 charset.
        /// </summary>
        const string ContentTypePlainText = "text/plain; charset=UTF-8";

        internal const string ContentTypeXmlText = "text/xml";

        /// <summary>
        /// Used as the content type of any stream part that has no entry in
        /// opInstContentTypeOverrides, and as the FORMAT value that SelectFeatures and
        /// SelectAggregates request.
        /// </summary>
        const string DefaultStreamContentType = ContentTypeXmlText;

        /// <summary>
        /// Filled by GetUserAgent with the assembly version; the result serves both as the HTTP
        /// User-Agent header and as the CLIENTAGENT parameter.
        /// </summary>
        private const string UserAgentFormatString = "Autodesk MisaLor Studio v{0}";

        /// <summary>
        /// Relative path that AgentUrl appends to SiteUrl; every GET and POST goes to this one
        /// endpoint, with the operation named in its parameters.
        /// </summary>
        private const string MisaLorMapAgentLocation = "mapagent/mapagent.fcgi";

        /// <summary>
        /// Assigned to each HttpWebRequest's Credentials by CreateRequest; a null value sends no
        /// credentials.
        /// </summary>
        private NetworkCredential credential;

        private string siteUrl;

        /// <summary>
        /// Session id sent as SESSION; set by InitializeSession and replaced by RefreshSession when
        /// the server reports that the session expired.
        /// </summary>
        private string sessionId;

        /// <summary>
        /// Defaults to the current culture's two-letter language code, e.g. "en";
        /// InitOpInstanceParms adds it as LOCALE unless it is null.
        /// </summary>
        private string locale = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

        /// <summary>
        /// When active, eligible operations are recorded here by PackagePendingRequest instead of
        /// being sent, and Encode stops URL-encoding values.
        /// </summary>
        PackageWriter packageWriter;

        /// <summary>
        /// Built lazily by OpParmsMap: maps each Operation to an OrderedDictionary from Parameter
        /// to a bool that is true when the parameter is optional. The dictionary order is the order
        /// in which parameters appear in the URL or form body.
        /// </summary>
        private Hashtable opParmsDefMaps;

        // Hashtable of <Parameter, Object or Stream>
        private Hashtable opInstParms;

        // Hashtable of <Parameter, string>
        // Used to override the generic ContentType in operations with an embedded serialized request
        private Hashtable opInstContentTypeOverrides;

        /// <summary>
        /// Reports phases and progress to Progress and BusyChanged subscribers; CreateSession sets
        /// it to null while it runs, which is why the low-level helpers check it for null.
        /// </summary>
        private ProgressTracker progressTracker;

        /// <summary>
        /// Milliseconds; CreateRequest applies it only to the operations that
        /// IsPotentiallyLongOperation lists. The constructor default of 300000 is five minutes.
        /// </summary>
        private int httpRequestTimout;

        /// <summary>
        /// Copied to HttpWebRequest.AllowWriteStreamBuffering; CreateRequest also sets
        /// PreAuthenticate to the opposite value.
        /// </summary>
        private bool allowWriteStreamBuffering;

        /// <summary>
        /// Separates schema from class in the single featureName that DescribeFeatureSchema splits,
        /// e.g. "Schema:Class".
        /// </summary>
        const string ClassNameQualifier = ":";

        /// <summary>
        /// Joins class names into the CLASSNAMES value, e.g. {"A", "B"} becomes "A.B".
        /// </summary>
        const string ClassPropertyQualifier = ".";

        #endregion

        #region "Constructors"

        /// <summary>
        /// Creates an instance of the RequestManager
        /// </summary>
        internal RequestManager()
        {
            // The per-call tables start empty and are refilled by InitOpInstanceParms. The
            // definition map is not built here but on the first use of OpParmsMap.
            opInstParms = new Hashtable();
            opInstContentTypeOverrides = new Hashtable();
            progressTracker = new ProgressTracker();
            httpRequestTimout = 300000;
            allowWriteStreamBuffering = false;
        }

        #endregion

        #region "Events"

        /// <summary>
        /// Forwarded to the tracker created in the constructor, so subscribers keep receiving
        /// progress across calls.
        /// </summary>
        internal event ProgressEventHandler Progress
        {
            add { progressTracker.Progress += value; }
            remove { progressTracker.Progress -= value; }
        }

        internal event System.EventHandler BusyChanged
        {
            add { progressTracker.BusyChanged += value; }
            remove { progressTracker.BusyChanged -= value; }
        }

        /// <summary>
        /// Raised only by RefreshSession after a retry obtains a new session id; InitializeSession
        /// does not raise it.
        /// </summary>
        internal event System.EventHandler SessionChanged;

        internal bool Busy
        {
            // Also false while CreateSession has progressTracker set to null.
            get { return progressTracker != null && progressTracker.Busy; }
        }

        /// <summary>
        /// The executors poll progressTracker.RequestCancelled and abort the HttpWebRequest when it
        /// is set, which makes the pending call fail.
        /// </summary>
        internal void CancelRequest()
        {
            progressTracker.CancelRequest();
        }

        #endregion

        #region "Helper methods"

        private string GetUserAgent()
        {
            string version = typeof(RequestManager).Assembly.GetName().Version.ToString();
            return string.Format(UserAgentFormatString, version);
        }

        private OrderedDictionary CreateCommonParmDefMap()
        {
            // Every map built here starts with these four entries, so OPERATION comes first in the
            // URL. false marks a required parameter and true an optional one; SESSION is optional,
            // which lets CreateSession run without one.
            OrderedDictionary map = new OrderedDictionary();
            map.Add(Parameter.OPERATION, false);
            map.Add(Parameter.VERSION, false);
            map.Add(Parameter.SESSION, true);
            map.Add(Parameter.CLIENTAGENT, true);
            return map;
        }

        private Hashtable OpParmsMap
        {
            get
            {
                // Built once per instance on first access; later calls return the same table. An
                // operation with no entry here cannot be sent, because the executors cast its
                // lookup to OrderedDictionary and iterate it.
                if (opParmsDefMaps == null)
                {
                    opParmsDefMaps = new Hashtable();

                    OrderedDictionary map;

                    // EnumerateResources
                    map = CreateCommonParmDefMap();
                    // For EnumerateResources, RESOURCEID and DEPTH are required. TYPE is optional,
                    // so the null that EnumerateResources passes for folders leaves it out of the
                    // URL.
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    map.Add(Parameter.TYPE, true);
                    map.Add(Parameter.DEPTH, false);
                    map.Add(Parameter.COMPUTECHILDREN, true);
                    this.opParmsDefMaps.Add(Operation.EnumerateResources, map);

                    // ApplyResourcePackage
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    // The package stream is the one required part; ApplyResourcePackage sends it
                    // as a multipart POST.
                    map.Add(Parameter.PACKAGE, false);
                    this.opParmsDefMaps.Add(Operation.ApplyResourcePackage, map);

                    // SetResource
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    // CONTENT and HEADER are optional, so SetResource may send either stream or
                    // both; a null stream is simply left out of the form.
                    map.Add(Parameter.CONTENT, true);
                    map.Add(Parameter.HEADER, true);
                    this.opParmsDefMaps.Add(Operation.SetResource, map);

                    // GetResourceContent
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    map.Add(Parameter.PREPROCESS, true);
                    this.opParmsDefMaps.Add(Operation.GetResourceContent, map);

                    // GetResourceHeader
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    map.Add(Parameter.PREPROCESS, true);
                    this.opParmsDefMaps.Add(Operation.GetResourceHeader, map);

                    // DeleteResource
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    this.opParmsDefMaps.Add(Operation.DeleteResource, map);

                    // MoveResource
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.SOURCE, false);
                    map.Add(Parameter.DESTINATION, false);
                    // OVERWRITE and CASCADE are required, but MoveResource always supplies "1" or
                    // "0" for them.
                    map.Add(Parameter.OVERWRITE, false);
                    map.Add(Parameter.CASCADE, false);
                    this.opParmsDefMaps.Add(Operation.MoveResource, map);

                    // SetResourceData
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    // All four data entries are required; SetResourceData supplies DATA as a
                    // stream together with a content type override.
                    map.Add(Parameter.DATANAME, false);
                    map.Add(Parameter.DATATYPE, false);
                    map.Add(Parameter.DATALENGTH, false);
                    map.Add(Parameter.DATA, false);
                    this.opParmsDefMaps.Add(Operation.SetResourceData, map);

                    // GetResourceData
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    map.Add(Parameter.DATANAME, false);
                    this.opParmsDefMaps.Add(Operation.GetResourceData, map);

                    // DeleteResourceData
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    map.Add(Parameter.DATANAME, false);
                    this.opParmsDefMaps.Add(Operation.DeleteResourceData, map);

                    // EnumerateResourceData
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    this.opParmsDefMaps.Add(Operation.EnumerateResourceData, map);

                    // DescribeFeatureSchema
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    map.Add(Parameter.SCHEMA, true);
                    // SCHEMA and CLASSNAMES are optional. DescribeFeatureSchema passes null for
                    // blank values so they are dropped; an empty value that was sent would throw
                    // ArgumentException.
                    map.Add(Parameter.CLASSNAMES, true);
                    this.opParmsDefMaps.Add(Operation.DescribeFeatureSchema, map);

                    // GetSchemas
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    this.opParmsDefMaps.Add(Operation.GetSchemas, map);

                    // GetClasses
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    map.Add(Parameter.SCHEMA, true);
                    this.opParmsDefMaps.Add(Operation.GetClasses, map);

                    // GetProviderCapabilities
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.PROVIDER, false);
                    // CONNECTIONSTRING is optional, and the callers skip adding it when it is
                    // blank.
                    map.Add(Parameter.CONNECTIONSTRING, true);
                    this.opParmsDefMaps.Add(Operation.GetProviderCapabilities, map);

                    // SelectAggregates
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    map.Add(Parameter.CLASSNAME, false);
                    // Here COMPUTED_ALIASES and COMPUTED_PROPERTIES are required, unlike
                    // SelectFeatures below, so SelectAggregates throws ArgumentNullException if
                    // either is null.
                    map.Add(Parameter.COMPUTED_ALIASES, false);
                    map.Add(Parameter.COMPUTED_PROPERTIES, false);
                    map.Add(Parameter.FILTER, true);
                    map.Add(Parameter.FORMAT, true);
                    this.opParmsDefMaps.Add(Operation.SelectAggregates, map);

                    // SelectFeatures
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    map.Add(Parameter.CLASSNAME, false);
                    map.Add(Parameter.PROPERTIES, true);
                    map.Add(Parameter.COMPUTED_ALIASES, true);
                    map.Add(Parameter.COMPUTED_PROPERTIES, true);
                    map.Add(Parameter.FILTER, true);
                    map.Add(Parameter.FORMAT, true);
                    this.opParmsDefMaps.Add(Operation.SelectFeatures, map);

                    // EnumerateResourceReferences
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    this.opParmsDefMaps.Add(Operation.EnumerateResourceReferences, map);

                    // GetFeatureProviders
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    this.opParmsDefMaps.Add(Operation.GetFeatureProviders, map);

                    // GetConnectionPropertyValues
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.PROVIDER, false);
                    map.Add(Parameter.PROPERTY, false);
                    map.Add(Parameter.CONNECTIONSTRING, true);
                    this.opParmsDefMaps.Add(Operation.GetConnectionPropertyValues, map);

                    // EnumerateDrawingSections
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    this.opParmsDefMaps.Add(Operation.EnumerateDrawingSections, map);

                    // EnumerateDrawingLayers
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    map.Add(Parameter.SECTION, false);
                    this.opParmsDefMaps.Add(Operation.EnumerateDrawingLayers, map);

                    // UpdateRepository
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    map.Add(Parameter.CONTENT, true);
                    map.Add(Parameter.HEADER, true);
                    this.opParmsDefMaps.Add(Operation.UpdateRepository, map);

                    // InheritPermissionsFrom
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    opParmsDefMaps.Add(Operation.InheritPermissionsFrom, map);

                    // CopyResource
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.SOURCE, false);
                    map.Add(Parameter.DESTINATION, false);
                    map.Add(Parameter.OVERWRITE, false);
                    opParmsDefMaps.Add(Operation.CopyResource, map);

                    // ChangeResourceOwner
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    map.Add(Parameter.OWNER, false);
                    map.Add(Parameter.INCLUDEDESCENDANTS, false);
                    opParmsDefMaps.Add(Operation.ChangeResourceOwner, map);

                    // EnumerateGroups
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    opParmsDefMaps.Add(Operation.EnumerateGroups, map);

                    // EnumerateUsers
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.GROUP, true);
                    opParmsDefMaps.Add(Operation.EnumerateUsers, map);

                    // TestConnection
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    // Every TestConnection parameter is optional, so the request can name a
                    // resource, a provider, or only a connection string.
                    map.Add(Parameter.RESOURCEID, true);
                    map.Add(Parameter.PROVIDER, true);
                    map.Add(Parameter.CONNECTIONSTRING, true);
                    opParmsDefMaps.Add(Operation.TestConnection, map);

                    // GetSpatialContexts
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    map.Add(Parameter.ACTIVEONLY, true);
                    opParmsDefMaps.Add(Operation.GetSpatialContexts, map);

                    // GetLongTransactions
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.RESOURCEID, false);
                    map.Add(Parameter.ACTIVEONLY, true);
                    opParmsDefMaps.Add(Operation.GetLongTransactions, map);

                    // CreateSession
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    opParmsDefMaps.Add(Operation.CreateSession, map);

                    // GetSiteInfo
                    map = new OrderedDictionary();
                    // Built without CreateCommonParmDefMap, so there is no SESSION entry.
                    // InitOpInstanceParms also skips SESSION and LOCALE for this operation, so
                    // site info can be read before any session exists.
                    map.Add(Parameter.OPERATION, false);
                    map.Add(Parameter.VERSION, false);
                    map.Add(Parameter.CLIENTAGENT, true);
                    opParmsDefMaps.Add(Operation.GetSiteInfo, map);

                    // GetSiteVersion
                    map = new OrderedDictionary();
                    map.Add(Parameter.OPERATION, false);
                    map.Add(Parameter.VERSION, false);
                    map.Add(Parameter.CLIENTAGENT, true);
                    opParmsDefMaps.Add(Operation.GetSiteVersion, map);

                    // EnumerateDataStores
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.PROVIDER, false);
                    map.Add(Parameter.CONNECTIONSTRING, true);
                    this.opParmsDefMaps.Add(Operation.EnumerateDataStores, map);

                    // GetSchemaMapping
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.PROVIDER, false);
                    map.Add(Parameter.CONNECTIONSTRING, true);
                    this.opParmsDefMaps.Add(Operation.GetSchemaMapping, map);

                    // EnumerateUnmanagedData
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.PATH, true);
                    map.Add(Parameter.RECURSIVE, true);
                    map.Add(Parameter.TYPE, true);
                    map.Add(Parameter.FILTER, true);
                    this.opParmsDefMaps.Add(Operation.EnumerateUnmanagedData, map);

                    // EnumerateApplicationTemplates
                    map = CreateCommonParmDefMap();
                    // No LOCALE entry: the LOCALE value that InitOpInstanceParms adds is ignored
                    // when the URL is built from this map.
                    map.Add(Parameter.FORMAT, true);
                    this.opParmsDefMaps.Add(Operation.EnumerateApplicationTemplates, map);

                    // EnumerateApplicationWidgets
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.FORMAT, true);
                    this.opParmsDefMaps.Add(Operation.EnumerateApplicationWidgets, map);

                    // EnumerateApplicationContainers
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.FORMAT, true);
                    this.opParmsDefMaps.Add(Operation.EnumerateApplicationContainers, map);

                    // CsConvertWktToCoordinateSystemCode
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.CSWKT, true);
                    opParmsDefMaps.Add(Operation.CsConvertWktToCoordinateSystemCode, map);

                    // CsConvertCoordinateSystemCodeToWkt
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.CSCODE, true);
                    opParmsDefMaps.Add(Operation.CsConvertCoordinateSystemCodeToWkt, map);

                    // CsConvertEpsgCodeToWkt
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.CSCODE, true);
                    opParmsDefMaps.Add(Operation.CsConvertEpsgCodeToWkt, map);

                    // CsConvertWktToEpsgCode
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.CSWKT, true);
                    opParmsDefMaps.Add(Operation.CsConvertWktToEpsgCode, map);

                    // CsEnumerateCategories
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    opParmsDefMaps.Add(Operation.CsEnumerateCategories, map);

                    // CsEnumerateCoordinateSystems
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.CSCATEGORY, true);
                    opParmsDefMaps.Add(Operation.CsEnumerateCoordinateSystems, map);

                    // CsGetBaseLibrary
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    opParmsDefMaps.Add(Operation.CsGetBaseLibrary, map);

                    // CsIsValid
                    map = CreateCommonParmDefMap();
                    map.Add(Parameter.LOCALE, true);
                    map.Add(Parameter.CSWKT, true);
                    opParmsDefMaps.Add(Operation.CsIsValid, map);

                    // GetTileImage
                    map = CreateCommonParmDefMap();
                    // The tile parameters are optional in the map, yet GetTileImage always
                    // supplies them. TILEROW comes before TILECOL in the URL whatever order they
                    // were added in, and there is no LOCALE entry.
                    map.Add(Parameter.MAPDEFINITION, true);
                    map.Add(Parameter.BASEMAPLAYERGROUPNAME, true);
                    map.Add(Parameter.TILEROW, true);
                    map.Add(Parameter.TILECOL, true);
                    map.Add(Parameter.SCALEINDEX, true);
                    opParmsDefMaps.Add(Operation.GetTileImage, map);

                    // GetDefaultTileSizeX
                    map = CreateCommonParmDefMap();
                    // Only the four common parameters; the response body is the size as text.
                    opParmsDefMaps.Add(Operation.GetDefaultTileSizeX, map);

                    // GetDefaultTileSizeY
                    map = CreateCommonParmDefMap();
                    opParmsDefMaps.Add(Operation.GetDefaultTileSizeY, map);
                }
                return opParmsDefMaps;
            }
        }

        #endregion

        #region "Member access"

        /// <summary>
        /// Value in milliseconds, read by CreateRequest for each long operation; a change affects
        /// only requests created afterwards.
        /// </summary>
        internal int HttpRequestTimeout
        {
            get
            {
                return httpRequestTimout;
            }
            set
            {
                httpRequestTimout = value;
            }
        }

        /// <summary>
        /// When false, the request body streams straight to the network and PreAuthenticate is
        /// turned on.
        /// </summary>
        internal bool AllowWriteStreamBuffering
        {
            get
            {
                return allowWriteStreamBuffering;
            }
            set
            {
                allowWriteStreamBuffering = value;
            }
        }

        internal NetworkCredential Credential
        {
            get { return credential; }
            set { credential = value; }
        }

        #endregion

        #region "API methods"

        internal ResourceList EnumerateResources(string resourceId, ResourceType type, int depth, bool computeChildren)
        {
            // Folder maps to null, so TYPE is left out of the URL; any other type is sent by its
            // enum name. Example: ResourceType.Folder with depth 1 and computeChildren true sends
            // a DEPTH of 1 and a COMPUTECHILDREN of "1" but no TYPE.
            string resourceType = type == ResourceType.Folder ? null : type.ToString();
            this.InitOpInstanceParms(Version, Operation.EnumerateResources);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.TYPE, resourceType);
            this.AddOpInstanceParm(Parameter.DEPTH, depth);
            this.AddOpInstanceParm(Parameter.COMPUTECHILDREN, computeChildren ? "1" : "0");

            // The XML body is deserialized straight into ResourceList; any element or attribute
            // the class does not declare makes the call throw XmlException.
            ResourceList list = (ResourceList) this.ExecutePendingGetRequest(Operation.EnumerateResources, typeof(ResourceList));
            return list;
        }

        /// <summary>
        /// Uploads the package as a multipart part with the default text/xml content type, or
        /// records it when a package writer accepts the operation.
        /// </summary>
        internal void ApplyResourcePackage(Stream package)
        {
            this.InitOpInstanceParms(Version, Operation.ApplyResourcePackage);
            this.AddOpInstanceParm(Parameter.PACKAGE, package);
            this.ExecutePendingMultipartPostRequest(Operation.ApplyResourcePackage);
        }

        /// <summary>
        /// Either stream may be null; only non-null streams become form parts, and each is rewound
        /// to position 0 before upload.
        /// </summary>
        internal void SetResource(string resourceId, Stream content, Stream header)
        {
            this.InitOpInstanceParms(Version, Operation.SetResource);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.CONTENT, content);
            this.AddOpInstanceParm(Parameter.HEADER, header);
            this.ExecutePendingMultipartPostRequest(Operation.SetResource);
        }

        /// <summary>
        /// Uses the no-result GET overload, the only GET path that defers to an active package
        /// writer; the response body is not read.
        /// </summary>
        internal void DeleteResource(string resourceId)
        {
            this.InitOpInstanceParms(Version, Operation.DeleteResource);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.ExecutePendingGetRequest(Operation.DeleteResource);
        }

        /// <summary>
        /// The body is copied into the caller's stream, which must be writable and seekable because
        /// it is rewound to 0 afterwards.
        /// </summary>
        internal void GetResourceContent(string resourceId, string preProcess, Stream stream)
        {
            this.InitOpInstanceParms(Version, Operation.GetResourceContent);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.PREPROCESS, preProcess);
            this.ExecutePendingGetRequest(Operation.GetResourceContent, stream);
        }

        internal ResourceDocumentHeaderType GetResourceHeader(string resourceId)
        {
            this.InitOpInstanceParms(Version, Operation.GetResourceHeader);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);

            ResourceDocumentHeaderType header = (ResourceDocumentHeaderType) this.ExecutePendingGetRequest(Operation.GetResourceHeader, typeof(ResourceDocumentHeaderType));
            return header;
        }

        internal ResourceDataList EnumerateResourceData(string resourceId)
        {
            this.InitOpInstanceParms(Version, Operation.EnumerateResourceData);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);

            ResourceDataList list = (ResourceDataList) this.ExecutePendingGetRequest(Operation.EnumerateResourceData, typeof(ResourceDataList));
            return list;
        }

        /// <summary>
        /// The method name keeps its spelling. The StringCollection response is unwrapped, and its
        /// Items array is returned.
        /// </summary>
        internal string[] EnummerateDrawingLayers(string resourceId, string sectionName)
        {
            this.InitOpInstanceParms(Version, Operation.EnumerateDrawingLayers);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.SECTION, sectionName);

            StringCollection res = (StringCollection) this.ExecutePendingGetRequest(Operation.EnumerateDrawingLayers, typeof(StringCollection));
            return res.Items;
        }

        internal DrawingSectionList EnumerateDrawingSections(string resourceId)
        {
            this.InitOpInstanceParms(Version, Operation.EnumerateDrawingSections);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);

            DrawingSectionList list = (DrawingSectionList) this.ExecutePendingGetRequest(Operation.EnumerateDrawingSections, typeof(DrawingSectionList));
            return list;
        }

        /// <summary>
        /// This overload returns the data as text, decoded with StreamReader's default UTF-8
        /// handling; the next overload copies the raw bytes into a stream instead.
        /// </summary>
        internal string GetResourceData(string resourceId, string dataName)
        {
            this.InitOpInstanceParms(Version, Operation.GetResourceData);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.DATANAME, dataName);

            return this.ExecutePendingGetRequestToString(Operation.GetResourceData);
        }

        internal void GetResourceData(string resourceId, string dataName, Stream stream)
        {
            this.InitOpInstanceParms(Version, Operation.GetResourceData);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.DATANAME, dataName);
            this.ExecutePendingGetRequest(Operation.GetResourceData, stream);
        }

        /// <summary>
        /// Sends DATATYPE and DATALENGTH through their ToString values, then DATA as a stream part
        /// whose content type depends on the data type.
        /// </summary>
        internal void SetResourceData(string resourceId, string dataName, ResourceDataType dataType, long dataLength, Stream data)
        {
            this.InitOpInstanceParms(Version, Operation.SetResourceData);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.DATANAME, dataName);
            this.AddOpInstanceParm(Parameter.DATATYPE, dataType);
            this.AddOpInstanceParm(Parameter.DATALENGTH, dataLength);

            if (dataType == ResourceDataType.File)
            {
                // The extension is lowered with the invariant culture, so case does not matter:
                // "scan.TIF" gives ".tif" and image/tiff, while "scan.tiff" matches no case and
                // falls back to application/octet-stream.
                string extension = Path.GetExtension(dataName).ToLower(CultureInfo.InvariantCulture);
                string contentTypeOverride = null;
                switch (extension)
                {
                    case ".agf": contentTypeOverride = "application/agf"; break;
                    case ".tif": contentTypeOverride = "image/tiff"; break;
                    case ".dwf": contentTypeOverride = "model/vnd.dwf"; break;
                    case ".jpg": contentTypeOverride = "image/jpeg"; break;
                    case ".png": contentTypeOverride = "image/png"; break;
                    case ".tfw": contentTypeOverride = ContentTypePlainText; break;
                    case ".txt": contentTypeOverride = ContentTypePlainText; break;
                    case ".xml": contentTypeOverride = "text/xml"; break;
                    case ".htm": contentTypeOverride = "text/html"; break;
                    default: contentTypeOverride = ContentTypeAppOctet; break;
                }
                this.AddOpInstanceParm(Parameter.DATA, data, contentTypeOverride);
            }
            else if (dataType == ResourceDataType.String)
            {
                // String data is labeled as UTF-8 text whatever its name.
                this.AddOpInstanceParm(Parameter.DATA, data, ContentTypePlainText);
            }
            else
            {
                // Every other data type is uploaded as raw octets.
                this.AddOpInstanceParm(Parameter.DATA, data, ContentTypeAppOctet);
            }
            this.ExecutePendingMultipartPostRequest(Operation.SetResourceData);
        }

        /// <summary>
        /// Arguments arrive as column then row, but the URL order comes from the map, which puts
        /// TILEROW before TILECOL. The response is closed unread, so no tile image is returned to
        /// the caller.
        /// </summary>
        internal void GetTileImage(string mapDefinition, string baseLayerGroupName, int tileCol, int tileRow, int scaleIndex)
        {
            this.InitOpInstanceParms(Version12, Operation.GetTileImage);
            this.AddOpInstanceParm(Parameter.MAPDEFINITION, mapDefinition);
            this.AddOpInstanceParm(Parameter.BASEMAPLAYERGROUPNAME, baseLayerGroupName);
            this.AddOpInstanceParm(Parameter.TILECOL, tileCol);
            this.AddOpInstanceParm(Parameter.TILEROW, tileRow);
            this.AddOpInstanceParm(Parameter.SCALEINDEX, scaleIndex);
            this.ExecutePendingGetRequest(Operation.GetTileImage);
        }

        internal int GetDefaultTileSizeX()
        {
            this.InitOpInstanceParms(Version, Operation.GetDefaultTileSizeX);

            string res = this.ExecutePendingGetRequestToString(Operation.GetDefaultTileSizeX);
            // int.Parse runs on the raw body: non-numeric text throws FormatException, and the
            // current culture's number format applies.
            return int.Parse(res);
        }

        internal int GetDefaultTileSizeY()
        {
            this.InitOpInstanceParms(Version, Operation.GetDefaultTileSizeY);

            string res = this.ExecutePendingGetRequestToString(Operation.GetDefaultTileSizeY);
            return int.Parse(res);
        }

        internal void DeleteResourceData(string resourceId, string dataName)
        {
            this.InitOpInstanceParms(Version, Operation.DeleteResourceData);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.DATANAME, dataName);
            this.ExecutePendingGetRequest(Operation.DeleteResourceData);
        }

        /// <summary>
        /// Booleans go out as "1" or "0"; this is the only operation here that is sent with
        /// Version22.
        /// </summary>
        internal void MoveResource(string sourceResourceId, string destResourceId, bool overwrite, bool cascade)
        {
            this.InitOpInstanceParms(Version22, Operation.MoveResource);
            this.AddOpInstanceParm(Parameter.SOURCE, sourceResourceId);
            this.AddOpInstanceParm(Parameter.DESTINATION, destResourceId);
            this.AddOpInstanceParm(Parameter.OVERWRITE, overwrite ? "1" : "0");
            this.AddOpInstanceParm(Parameter.CASCADE, cascade ? "1" : "0");
            this.ExecutePendingGetRequest(Operation.MoveResource);
        }

        /// <summary>
        /// overwrite becomes "1" or "0"; CopyResource is one of the operations given the extended
        /// timeout.
        /// </summary>
        internal void CopyResource(string sourceResourceId, string destResourceId, bool overwrite)
        {
            this.InitOpInstanceParms(Version, Operation.CopyResource);
            this.AddOpInstanceParm(Parameter.SOURCE, sourceResourceId);
            this.AddOpInstanceParm(Parameter.DESTINATION, destResourceId);
            this.AddOpInstanceParm(Parameter.OVERWRITE, overwrite ? "1" : "0");
            this.ExecutePendingGetRequest(Operation.CopyResource);
        }

        internal void DescribeFeatureSchema(string resourceId, string schemaName, string[] classNames, Stream stream)
        {
            // Builds the dotted CLASSNAMES value and skips null and whitespace entries: {"Roads",
            // " ", "Parcels"} gives "Roads.Parcels", and a null or all-blank array leaves it null.
            string dottedClassNames = null;
            if (classNames != null)
            {
                for (int i = 0; i < classNames.Length; i++)
                {
                    if (classNames[i] != null && classNames[i].Trim().Length > 0)
                    {
                        if (dottedClassNames == null)
                        {
                            dottedClassNames = "";
                        }
                        else
                        {
                            dottedClassNames += ClassPropertyQualifier;
                        }
                        dottedClassNames += classNames[i];
                    }
                }
            }

            this.InitOpInstanceParms(Version, Operation.DescribeFeatureSchema);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            // A blank schema or class list becomes null, so the optional parameter is omitted
            // instead of being rejected as blank by ExecutePendingGetRequestLow.
            this.AddOpInstanceParm(Parameter.SCHEMA, schemaName == null || schemaName.Trim().Length == 0 ? null : schemaName);
            this.AddOpInstanceParm(Parameter.CLASSNAMES, dottedClassNames == null || dottedClassNames.Trim().Length == 0 ? null : dottedClassNames);
            this.ExecutePendingGetRequest(Operation.DescribeFeatureSchema, stream);
        }

        internal void DescribeFeatureSchema(string resourceId, string featureName, Stream stream)
        {
            string schemaName = null;
            string className = null;
            if (featureName != null && featureName.Trim().Length > 0)
            {
                // Splits at the first colon: "SHP:Roads" gives schema "SHP" and class "Roads".
                // With no colon, IndexOf returns -1, so Math.Max keeps the schema substring empty
                // and Substring(0) makes the whole name the class.
                int qualifierPosition = featureName.IndexOf(ClassNameQualifier);
                schemaName = featureName.Substring(0, Math.Max(0, qualifierPosition));
                className = featureName.Substring(qualifierPosition + 1);
            }

            this.InitOpInstanceParms(Version, Operation.DescribeFeatureSchema);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.SCHEMA, schemaName == null || schemaName.Trim().Length == 0 ? null : schemaName);
            this.AddOpInstanceParm(Parameter.CLASSNAMES, className == null || className.Trim().Length == 0 ? null : className);
            this.ExecutePendingGetRequest(Operation.DescribeFeatureSchema, stream);
        }

        /// <summary>
        /// Returns the deserialized Items array; GetSchemas is one of the operations given the
        /// extended timeout.
        /// </summary>
        internal string[] GetSchemaNames(string resourceId)
        {
            this.InitOpInstanceParms(Version, Operation.GetSchemas);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);

            StringCollection res = (StringCollection) this.ExecutePendingGetRequest(Operation.GetSchemas, typeof(StringCollection));
            return res.Items;
        }

        internal string[] GetClassNames(string resourceId, string schemaName)
        {
            this.InitOpInstanceParms(Version, Operation.GetClasses);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.SCHEMA, schemaName);

            StringCollection res = (StringCollection) this.ExecutePendingGetRequest(Operation.GetClasses, typeof(StringCollection));
            return res.Items;
        }

        /// <summary>
        /// Sent as Version2. A blank or whitespace connection string is left out, and the
        /// capabilities are returned as the raw response text.
        /// </summary>
        internal string GetProviderCapabilities(string provider, string connectionString)
        {
            this.InitOpInstanceParms(Version2, Operation.GetProviderCapabilities);
            this.AddOpInstanceParm(Parameter.PROVIDER, provider);
            if (connectionString != null && !connectionString.Trim().Equals(""))
            {
                this.AddOpInstanceParm(Parameter.CONNECTIONSTRING, connectionString);
            }

            return this.ExecutePendingGetRequestToString(Operation.GetProviderCapabilities);
        }

        /// <summary>
        /// COMPUTED_ALIASES and COMPUTED_PROPERTIES are always added and the map requires them:
        /// null throws ArgumentNullException when the URL is built, and an empty string throws
        /// ArgumentException. An empty filter is omitted.
        /// </summary>
        internal void SelectAggregates(string resourceId, string className, string computedAliases, string computedProperties, string filter, Stream stream)
        {
            this.InitOpInstanceParms(Version, Operation.SelectAggregates);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.CLASSNAME, className);
            this.AddOpInstanceParm(Parameter.COMPUTED_ALIASES, computedAliases);
            this.AddOpInstanceParm(Parameter.COMPUTED_PROPERTIES, computedProperties);
            this.AddOpInstanceParm(Parameter.FORMAT, DefaultStreamContentType);
            if (filter != null && filter.Length > 0)
            {
                this.AddOpInstanceParm(Parameter.FILTER, filter);
            }
            this.ExecutePendingGetRequest(Operation.SelectAggregates, stream);
        }

        /// <summary>
        /// Unlike SelectAggregates, each optional part is added only when non-empty, so both null
        /// and "" leave it out of the request.
        /// </summary>
        internal void SelectFeatures(string resourceId, string className, string properties, string computedAliases, string computedProperties, string filter, Stream stream)
        {
            this.InitOpInstanceParms(Version, Operation.SelectFeatures);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.CLASSNAME, className);
            this.AddOpInstanceParm(Parameter.FORMAT, DefaultStreamContentType);

            if (properties != null && properties.Length > 0)
            {
                this.AddOpInstanceParm(Parameter.PROPERTIES, properties);
            }
            if (computedAliases != null && computedAliases.Length > 0)
            {
                this.AddOpInstanceParm(Parameter.COMPUTED_ALIASES, computedAliases);
            }
            if (computedProperties != null && computedProperties.Length > 0)
            {
                this.AddOpInstanceParm(Parameter.COMPUTED_PROPERTIES, computedProperties);
            }
            if (filter != null && filter.Length > 0)
            {
                this.AddOpInstanceParm(Parameter.FILTER, filter);
            }
            this.ExecutePendingGetRequest(Operation.SelectFeatures, stream);
        }

        internal ResourceReferenceList EnumerateResourceReferences(string resourceId)
        {
            this.InitOpInstanceParms(Version, Operation.EnumerateResourceReferences);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);

            ResourceReferenceList list = (ResourceReferenceList) this.ExecutePendingGetRequest(Operation.EnumerateResourceReferences, typeof(ResourceReferenceList));
            return list;
        }

        /// <summary>
        /// The provider list is returned as the raw response text.
        /// </summary>
        internal string GetFeatureProviders()
        {
            this.InitOpInstanceParms(Version, Operation.GetFeatureProviders);

            string providers = this.ExecutePendingGetRequestToString(Operation.GetFeatureProviders);
            return providers;
        }

        /// <summary>
        /// Same form layout as SetResource, sent as UpdateRepository.
        /// </summary>
        internal void UpdateRepository(string resourceId, Stream content, Stream header)
        {
            this.InitOpInstanceParms(Version, Operation.UpdateRepository);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.CONTENT, content);
            this.AddOpInstanceParm(Parameter.HEADER, header);
            this.ExecutePendingMultipartPostRequest(Operation.UpdateRepository);
        }

        internal void InheritPermissionsFrom(string resourceId)
        {
            this.InitOpInstanceParms(Version, Operation.InheritPermissionsFrom);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.ExecutePendingGetRequest(Operation.InheritPermissionsFrom);
        }

        /// <summary>
        /// The new owner goes in OWNER, and includeDescendants becomes "1" or "0".
        /// </summary>
        internal void ChangeResourceOwner(string resourceId, string userId, bool includeDescendants)
        {
            this.InitOpInstanceParms(Version, Operation.ChangeResourceOwner);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.OWNER, userId);
            this.AddOpInstanceParm(Parameter.INCLUDEDESCENDANTS, includeDescendants ? "1" : "0");
            this.ExecutePendingGetRequest(Operation.ChangeResourceOwner);
        }

        /// <summary>
        /// A blank partial connection string is omitted. PROVIDER and PROPERTY are required and
        /// throw ArgumentNullException when null.
        /// </summary>
        internal string[] GetConnectionPropertyValues(string provider, string property, string partialConnectionString)
        {
            this.InitOpInstanceParms(Version, Operation.GetConnectionPropertyValues);
            this.AddOpInstanceParm(Parameter.PROVIDER, provider);
            this.AddOpInstanceParm(Parameter.PROPERTY, property);
            if (partialConnectionString != null && !partialConnectionString.Trim().Equals(""))
            {
                this.AddOpInstanceParm(Parameter.CONNECTIONSTRING, partialConnectionString);
            }

            StringCollection res = (StringCollection) this.ExecutePendingGetRequest(Operation.GetConnectionPropertyValues, typeof(StringCollection));
            return res.Items;
        }

        /// <summary>
        /// Returns the deserialized DataStoreList; this operation is also on the extended-timeout
        /// list.
        /// </summary>
        internal DataStoreList EnumerateDataStores(string provider, string partialConnectionString)
        {
            this.InitOpInstanceParms(Version, Operation.EnumerateDataStores);
            this.AddOpInstanceParm(Parameter.PROVIDER, provider);
            if (partialConnectionString != null && !partialConnectionString.Trim().Equals(""))
            {
                this.AddOpInstanceParm(Parameter.CONNECTIONSTRING, partialConnectionString);
            }

            DataStoreList list = (DataStoreList) this.ExecutePendingGetRequest(Operation.EnumerateDataStores, typeof(DataStoreList));
            return list;
        }

        /// <summary>
        /// The mapping is returned as raw text, and a blank partial connection string is omitted.
        /// </summary>
        internal string GetSchemaMapping(string provider, string partialConnectionString)
        {
            this.InitOpInstanceParms(Version, Operation.GetSchemaMapping);
            this.AddOpInstanceParm(Parameter.PROVIDER, provider);
            if (partialConnectionString != null && !partialConnectionString.Trim().Equals(""))
            {
                this.AddOpInstanceParm(Parameter.CONNECTIONSTRING, partialConnectionString);
            }

            string mapping = this.ExecutePendingGetRequestToString(Operation.GetSchemaMapping);
            return mapping;
        }

        internal GroupList EnumerateGroups()
        {
            this.InitOpInstanceParms(Version, Operation.EnumerateGroups);

            GroupList list = (GroupList) this.ExecutePendingGetRequest(Operation.EnumerateGroups, typeof(GroupList));
            return list;
        }

        /// <summary>
        /// A null or empty group leaves GROUP out of the request.
        /// </summary>
        internal UserList EnumerateUsers(string group)
        {
            this.InitOpInstanceParms(Version, Operation.EnumerateUsers);
            if (group != null && group.Length > 0)
            {
                this.AddOpInstanceParm(Parameter.GROUP, group);
            }

            UserList list = (UserList) this.ExecutePendingGetRequest(Operation.EnumerateUsers, typeof(UserList));
            return list;
        }

        /// <summary>
        /// Site information is requested without LOCALE or SESSION, since InitOpInstanceParms skips
        /// both for GetSiteInfo.
        /// </summary>
        internal SiteInformation GetSiteInfo()
        {
            this.InitOpInstanceParms(Version, Operation.GetSiteInfo);

            SiteInformation info = (SiteInformation) this.ExecutePendingGetRequest(Operation.GetSiteInfo, typeof(SiteInformation));
            return info;
        }

        internal SiteVersion GetSiteVersion()
        {
            this.InitOpInstanceParms(Version, Operation.GetSiteVersion);

            SiteVersion siteVersion = (SiteVersion) this.ExecutePendingGetRequest(Operation.GetSiteVersion, typeof(SiteVersion));
            return siteVersion;
        }

        /// <summary>
        /// resourceId takes precedence: when it is non-null, provider is ignored. The body must
        /// parse as "True" or "False", in any case, or bool.Parse throws FormatException.
        /// </summary>
        internal bool TestConnection(string resourceId, string provider, string connectionString)
        {
            this.InitOpInstanceParms(Version, Operation.TestConnection);
            if (resourceId != null)
            {
                this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            }
            else if (provider != null)
            {
                this.AddOpInstanceParm(Parameter.PROVIDER, provider);
            }
            if (connectionString != null)
            {
                this.AddOpInstanceParm(Parameter.CONNECTIONSTRING, connectionString);
            }

            string isOkayStr = this.ExecutePendingGetRequestToString(Operation.TestConnection);
            return bool.Parse(isOkayStr);
        }

        /// <summary>
        /// activeOnly becomes "1" or "0", and the spatial context XML is copied into the caller's
        /// stream.
        /// </summary>
        internal void GetSpatialContexts(string resourceId, bool activeOnly, Stream stream)
        {
            this.InitOpInstanceParms(Version, Operation.GetSpatialContexts);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.ACTIVEONLY, activeOnly ? "1" : "0");
            this.ExecutePendingGetRequest(Operation.GetSpatialContexts, stream);
        }

        internal void GetLongTransactions(string resourceId, bool activeOnly, Stream stream)
        {
            this.InitOpInstanceParms(Version, Operation.GetLongTransactions);
            this.AddOpInstanceParm(Parameter.RESOURCEID, resourceId);
            this.AddOpInstanceParm(Parameter.ACTIVEONLY, activeOnly ? "1" : "0");
            this.ExecutePendingGetRequest(Operation.GetLongTransactions, stream);
        }

        /// <summary>
        /// The application template, widget and container maps have no LOCALE entry, so only the
        /// common parameters reach the URL.
        /// </summary>
        internal ApplicationDefinitionTemplateInfoSet EnumerateApplicationTemplates()
        {
            this.InitOpInstanceParms(Version, Operation.EnumerateApplicationTemplates);

            ApplicationDefinitionTemplateInfoSet list = (ApplicationDefinitionTemplateInfoSet) this.ExecutePendingGetRequest(Operation.EnumerateApplicationTemplates, typeof(ApplicationDefinitionTemplateInfoSet));
            return list;
        }

        internal ApplicationDefinitionWidgetInfoSet EnumerateApplicationWidgets()
        {
            this.InitOpInstanceParms(Version, Operation.EnumerateApplicationWidgets);

            ApplicationDefinitionWidgetInfoSet list = (ApplicationDefinitionWidgetInfoSet)this.ExecutePendingGetRequest(Operation.EnumerateApplicationWidgets, typeof(ApplicationDefinitionWidgetInfoSet));
            return list;
        }

        internal ApplicationDefinitionContainerInfoSet EnumerateApplicationContainers()
        {
            this.InitOpInstanceParms(Version, Operation.EnumerateApplicationContainers);

            ApplicationDefinitionContainerInfoSet list = (ApplicationDefinitionContainerInfoSet)this.ExecutePendingGetRequest(Operation.EnumerateApplicationContainers, typeof(ApplicationDefinitionContainerInfoSet));
            return list;
        }

        /// <summary>
        /// Static, so emulation is configured once per process and shared by every instance; it
        /// stays true until ConfigureEmulate returns without throwing.
        /// </summary>
        static bool mustConfigEmulate = true;

        /// <summary>
        /// Set only after the whole config file parses without error.
        /// </summary>
        static bool emulating = false;

        /// <summary>
        /// Names the environment variable that holds the config file path.
        /// </summary>
        const string ConfigEnvarName = "EMULATE_UNMANAGED_DATA_CONFIG";

        /// <summary>
        /// Only a value that bool.Parse reads as true, such as "true" or "True", turns emulation
        /// on.
        /// </summary>
        const string EnabledEnvarName = "EMULATE_UNMANAGED_DATA_ENABLED";

        /// <summary>
        /// aliasToOsPath and osPathToAlias hold the same mappings in both directions; OS paths are
        /// matched by prefix and aliases by exact key.
        /// </summary>
        static Hashtable aliasToOsPath = new Hashtable();

        static Hashtable osPathToAlias = new Hashtable();

        private static bool EmulatingEnumerateUnmanagedData
        {
            get
            {
                // If ConfigureEmulate throws, mustConfigEmulate stays true, so the next access
                // reads the environment and the config file again.
                if (mustConfigEmulate)
                {
                    ConfigureEmulate();
                    mustConfigEmulate = false;
                }

                return emulating;
            }
        }

        /// <summary>
        /// Reads the config file line by line. Blank lines and lines starting with # are skipped,
        /// the [UnmanagedDataMappings] header starts the section, a later bracketed line ends it,
        /// and every other line must be alias=path naming an existing folder.
        /// </summary>
        private static void ConfigureEmulate()
        {
            // Clear any previously configured state.
            aliasToOsPath.Clear();

            // In the absence of the "enabled" envar or one that is explicitly "false", just return.
            bool enabled = false;
            // A missing variable or unparsable text makes bool.Parse throw, and the empty catch
            // turns either case into false.
            try { enabled = bool.Parse(Environment.GetEnvironmentVariable(EnabledEnvarName)); }
            catch { }
            if (enabled)
            {
                // Unless "enabled" envar is explicitly "true" then we don't emulate EnumerateUnmanagedData.

                string configFile = Environment.GetEnvironmentVariable(ConfigEnvarName);
                // Once emulation is enabled, a missing config path or file is an error rather than
                // a silent fallback to network requests.
                if (configFile == null || configFile.Trim().Length <= 0)
                    throw new Exception(String.Format("{0} is not defined or empty.", ConfigEnvarName));
                else if (!File.Exists(configFile))
                    throw new Exception(String.Format("Config file {0} does not exist.", configFile));

                StreamReader configFileReader;
                try { configFileReader = new StreamReader(configFile); }
                catch (Exception exc)
                {
                    throw new Exception(String.Format(
                        "Failed to open the config file {0}. Exception.Message = {1}", configFile, exc.Message));
                }
                bool foundMappingsSectionHook = false;
                try
                {
                    // Starts at 1 and is incremented by the for loop even on continue, so error
                    // messages report the physical line number.
                    int lineCount = 1;
                    for (; !configFileReader.EndOfStream; ++lineCount)
                    {
                        // Always read and trim value here.
                        string text = configFileReader.ReadLine().Trim();

                        // Skip over commented or empty lines.
                        if (text.Length == 0 || text.StartsWith("#"))
                            continue;

                        // Before the header, a line that is not the header falls through and is
                        // parsed as a mapping too, so any other bracketed line there fails the
                        // alias=path check.
                        if (foundMappingsSectionHook)
                        {
                            // A bracketed section ends the mappings section.
                            if (text.StartsWith("["))
                                break;
                        }

                        // Otherwise if this is the section hook then set it and proceed to the next line.
                        else if (text == "[UnmanagedDataMappings]")
                        {
                            foundMappingsSectionHook = true;
                            continue;
                        }

                        // Otherwise just parse the text.

                        // Always parse the alias and os path.

                        string[] mapping = text.Split('=');

                        string alias = null;
                        string osPath = null;
                        bool badlyFormed = false;
                        // Exactly one '=' is required: "Data = C:\maps" trims to alias "Data" and
                        // path "C:\maps", while a path containing '=' splits into three parts and
                        // throws.
                        if (mapping.Length != 2)
                            badlyFormed = true;
                        else
                        {
                            alias = mapping[0].Trim();
                            osPath = mapping[1].Trim();
                            badlyFormed = alias.Length == 0 || osPath.Length == 0;
                        }
                        if (badlyFormed)
                            throw new Exception(String.Format(
                                "Line {0} of config file {1} is a badly formed expression in the [UnmanagedDataMappings] section.",
                                lineCount, configFile));

                        // If we parsed an alias and os path then make sure the os path exists and
                        // then save the mapping.

                        DirectoryInfo fileSysPath;
                        // DirectoryInfo rejects malformed paths with an exception, which is
                        // rethrown with the line number and path.
                        try { fileSysPath = new DirectoryInfo(osPath); }
                        catch (Exception exc)
                        {
                            throw new Exception(String.Format(
                                "Line {0} of config file {1} causes new DirectoryInfo({2}) to throw an exception. Exception.Message = {3}",
                                lineCount, configFile, osPath, exc.Message));
                        }
                        if (fileSysPath.Exists)
                        {
                            // Hashtable.Add throws ArgumentException on a repeated alias or a
                            // repeated path, which stops configuration.
                            aliasToOsPath.Add(alias, osPath);
                            osPathToAlias.Add(osPath, alias);
                        }
                        else
                            throw new Exception(String.Format(
                                "Line {0} of config file {1} references a non-existent folder '{2}'.",
                                lineCount, configFile, osPath));
                    }

                    // Reached only when the loop ends without throwing, either at end of file or
                    // at the next bracketed section.
                    emulating = true;
                }

                finally { if (configFileReader != null) configFileReader.Close(); }
            }
        }

        /// <summary>
        /// Maps an OS path back to an identifier of the form "[alias]residual", using the longest
        /// mapped OS path that prefixes it. With Data mapped to C:\maps, C:\maps\roads\a.shp
        /// becomes [Data]roads/a.shp.
        /// </summary>
        private static string OsPathToUnmanagedDataIdentifier(string osPath, UnmanagedDataType style)
        {
            if (osPath == null)
                return "";
            // return a UDI for the parent of concrete UDI '[alias/]', i.e. ''.

            string maxPrefix = "";
            // The longest match wins, so with both C:\maps and C:\maps\roads mapped, a file under
            // roads resolves to the inner alias.
            foreach (string item in osPathToAlias.Keys)
                if (osPath.StartsWith(item) && item.Length > maxPrefix.Length)
                    maxPrefix = item;

            if (maxPrefix.Length == 0)      // Not prefixed by an osPath in the mappings.
                return null;

            string alias = (string)osPathToAlias[maxPrefix];
            
            // Replace removes every occurrence of the prefix; then a leading backslash is dropped
            // and the remaining backslashes become forward slashes.
            string residual = osPath.Replace(maxPrefix, "");        // Residual from prefix to os path.
            if (residual.StartsWith("\\"))
                residual = residual.Substring(1);
            residual = residual.Replace("\\", "/");                 // Normalize directory separator characters

            // Folder identifiers end in '/': C:\maps\roads gives [Data]roads/, while the mapped
            // folder itself has an empty residual and stays [Data].
            if (style == UnmanagedDataType.Folders && residual.Length > 0 && !residual.EndsWith("/"))
                residual = residual + "/";

            // The inner Format yields the pattern "[{0}]{1}", which the outer Format fills with
            // the alias and the residual.
            return String.Format(String.Format("{0}{{0}}{1}{{1}}", "[", "]"),
                alias, residual);
        }

        /// <summary>
        /// Inverse of OsPathToUnmanagedDataIdentifier: [Data]roads/ loses the "[Data]" prefix to
        /// leave roads/, is joined as C:\maps\roads/, has its slashes converted, and drops the
        /// trailing backslash to give C:\maps\roads. The root identifier maps to null.
        /// </summary>
        private string UnmanagedDataIdentifierToOsPath(string udiPath)
        {
            if (!UnmanagedDataPath.IsValid(udiPath))
                throw new Exception(String.Format("Invalid UnmanagedDataIdentifier '{0}' detected.", udiPath));

            if (UnmanagedDataPath.IsRoot(udiPath))
                return null;

            // Break path part out of the UDI path.
            string alias = UnmanagedDataPath.GetAliasName(udiPath);
            string prefix = String.Format(String.Format("{0}{{0}}{1}", "[", "]"), alias);
            string path = udiPath.Replace(prefix, "");

            // An identifier that names only the alias returns the mapped folder unchanged.
            string osPath = path.Length == 0 ? (string)aliasToOsPath[alias] : String.Format("{0}\\{1}", (string)aliasToOsPath[alias], path);
            osPath = osPath.Replace("/", "\\");
            if (osPath.EndsWith("\\"))
                osPath = osPath.Substring(0, osPath.Length - 1);

            return osPath;
        }

        /// <summary>
        /// Builds the same UnmanagedDataList shape the network call returns, from the local folders
        /// in the mappings. A null entry in directories stands for the root, whose folders are the
        /// mapped OS paths.
        /// </summary>
        private UnmanagedDataList EmulateEnumerateUnmanagedData(string path, bool recursive, UnmanagedDataType type, string[] filter)
        {
            // Check that the UnmanagedDataIdentifier is valid.
            if (!UnmanagedDataPath.IsValid(path))
                throw new InvalidDataException();

            // Convert the UnmanagedDataIdentifier to an operating system folder.
            // In the case that the path is the root specify a null.
            string folderPath = UnmanagedDataPath.IsRoot(path) ? null : UnmanagedDataIdentifierToOsPath(path);

            // Get a list of directories sorted alphabetically.
            string[] directories = new string[] { folderPath };
            // Every descendant folder found is appended after the initial entry, so directories
            // holds the start folder, or null for the root, followed by all folders below it.
            if (recursive) // Recursive search.
            {
                string[] dirs;

                // For a recursive root listing, each mapped folder is a search root; otherwise
                // only folderPath is searched.
                if (UnmanagedDataPath.IsRoot(path))
                {
                    dirs = new string[osPathToAlias.Keys.Count];
                    osPathToAlias.Keys.CopyTo(dirs, 0);
                }
                else
                    dirs = new string[] { folderPath };

                foreach (string dir in dirs)
                {
                    string[] recursiveDirs = Directory.GetDirectories(dir, "*", SearchOption.AllDirectories);
                    ArrayList recursiveDirectoryList = new ArrayList(recursiveDirs.Length);
                    recursiveDirectoryList.InsertRange(0, recursiveDirs);
                    if (recursiveDirectoryList.Count > 0)
                    {
                        // The array is grown by copying into a new array sized for the old entries
                        // plus the new ones.
                        string[] combinedArray = new string[directories.Length + recursiveDirectoryList.Count];
                        directories.CopyTo(combinedArray, 0);
                        recursiveDirectoryList.CopyTo(combinedArray, directories.Length);
                        directories = combinedArray;
                    }
                }
            }

            // Get a list of the folders and files depending on the type that
            // is sorted alphabetically by name.
            ArrayList entryList = new ArrayList();
            foreach (string directory in directories)
            {
                // Folders are the immediate subfolders of each listed directory, or the mapped
                // paths for the root entry. Files come only from non-root entries, and each filter
                // item is used as a pattern suffix, so {".shp", ".tif"} searches *.shp and then
                // *.tif.
                if (type == UnmanagedDataType.Folders || type == UnmanagedDataType.Both)
                    if (directory == null) // Get the root folders.
                        // The root folder covers all the alias mappings.
                        // The UnmanagedDataIdentifier is mapped to an operating
                        // system folder on the server so the folder order must be
                        // the same.
                        foreach (string item in osPathToAlias.Keys)
                            entryList.Add(new DirectoryInfo(item));
                    else // Get sub folders.
                        foreach (string item in Directory.GetDirectories(directory))
                            entryList.Add(new DirectoryInfo(item));

                // File filter String is a comma delimited list of extensions.
                if (type == UnmanagedDataType.Files || type == UnmanagedDataType.Both)
                    if (directory != null) // Ignore the root folders.
                        if (filter != null && filter.Length > 0)
                            foreach (string item in filter)
                                foreach (string file in Directory.GetFiles(directory, "*" + item))
                                    entryList.Add(new FileInfo(file));
                        else
                            foreach (string file in Directory.GetFiles(directory))
                                entryList.Add(new FileInfo(file));
            }

            UnmanagedDataList result = new UnmanagedDataList();
            
            // Items stays null when nothing was found; otherwise it has one slot per entry, in
            // listing order.
            result.Items = entryList.Count == 0 ? null : new object[entryList.Count];

            // Add the objects to the array.
            for (int i = 0; i < entryList.Count; i++)
            {
                object entry = entryList[i];
                if (entry is DirectoryInfo)
                {
                    DirectoryInfo directory = entry as DirectoryInfo;
                    // Folder counts cover immediate children only and are stored as strings.
                    result.Items[i] = new UnmanagedDataListUnmanagedDataFolder
                    {
                        // File system folder needs to be mapped back to an UnmanagedDataIdentifier.
                        UnmanagedDataId = OsPathToUnmanagedDataIdentifier(directory.FullName, UnmanagedDataType.Folders),
                        NumberOfFolders = Directory.GetDirectories(directory.FullName).Length.ToString(),
                        NumberOfFiles = Directory.GetFiles(directory.FullName).Length.ToString()
                    };
                }
                else if (entry is FileInfo)
                {
                    FileInfo fileInfo = entry as FileInfo;
                    result.Items[i] = new UnmanagedDataListUnmanagedDataFile
                    {
                        // File system file needs to be mapped back to an UnmanagedDataIdentifier.
                        UnmanagedDataId = OsPathToUnmanagedDataIdentifier(fileInfo.FullName, UnmanagedDataType.Files)
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// The request parameters are built before the emulation check, so both paths start from
        /// the same InitOpInstanceParms state. The emulated path reads its arguments directly
        /// rather than from the table.
        /// </summary>
        internal UnmanagedDataList EnumerateUnmanagedData(string path, bool recursive, UnmanagedDataType type, string[] filter)
        {
            this.InitOpInstanceParms(Version, Operation.EnumerateUnmanagedData);
            if (path != null && path.Trim().Length > 0)
            {
                this.AddOpInstanceParm(Parameter.PATH, path);
            }
            // RECURSIVE is sent only when true, and TYPE only when the type is not Folders.
            if (recursive)
            {
                this.AddOpInstanceParm(Parameter.RECURSIVE, "1");
            }
            if (type != UnmanagedDataType.Folders)
            {
                this.AddOpInstanceParm(Parameter.TYPE, type.ToString());
            }
            if (filter != null && filter.Length > 0)
            {
                // Joins filter items with ';': {".shp", ".tif"} becomes ".shp;.tif". The emulated
                // path uses the array itself.
                string filterStr = "";
                for (int i = 0; i < filter.Length; i++)
                {
                    filterStr += filter[i];
                    if (i < filter.Length - 1)
                    {
                        filterStr += ";";
                    }
                }
                this.AddOpInstanceParm(Parameter.FILTER, filterStr);
            }

            // When emulating EnumerateUnmanaged there is no getting the resource data by actually
            // doing network communication.
            if (EmulatingEnumerateUnmanagedData)
                return this.EmulateEnumerateUnmanagedData(path, recursive, type, filter);
            else
                return (UnmanagedDataList) this.ExecutePendingGetRequest(Operation.EnumerateUnmanagedData, typeof(UnmanagedDataList));
        }

        /// <summary>
        /// Obtains a new session id as the raw response text. It calls InitOpInstanceParms, which
        /// clears the per-call tables, so RefreshSession swaps in a fresh parameter table before
        /// calling it.
        /// </summary>
        private string CreateSession()
        {
            string sessionId = null;
            this.InitOpInstanceParms(Version, Operation.CreateSession);

            // Temporarily suspend progress tracking
            ProgressTracker tmp = this.progressTracker;
            // With the tracker null, the nested request reports no phases, so an outer call's
            // progress sequence is left intact; the low-level helpers check for null to allow
            // this.
            this.progressTracker = null;

            try
            {
                HttpWebResponse response = this.ExecutePendingGetRequestLow(Operation.CreateSession);
                sessionId = this.SaveResponseBodyToString(response);
            }
            catch (Exception)
            {
                // The tracker is restored before Abort, so the caller's sequence is ended and the
                // exception propagates unchanged.
                this.progressTracker = tmp;
                this.progressTracker.Abort();
                throw;
            }

            this.progressTracker = tmp;
            return sessionId;
        }

        #endregion

        #region "Helper methods"

        /// <summary>
        /// Must run at the start of every API call. It clears both per-call tables, then adds
        /// OPERATION as the upper-cased StringEnum value, VERSION, LOCALE, SESSION and CLIENTAGENT.
        /// API methods must not add these again, because Hashtable.Add throws on duplicates.
        /// </summary>
        private void InitOpInstanceParms(string version, Operation operation)
        {
            this.opInstContentTypeOverrides.Clear();
            this.opInstParms.Clear();
            this.opInstParms.Add(Parameter.OPERATION, StringEnum.GetStringValue(operation).ToUpper(CultureInfo.InvariantCulture));
            this.opInstParms.Add(Parameter.VERSION, version);
            // GetSiteInfo and GetSiteVersion get no LOCALE, which matches their maps.
            if (this.Locale != null &&
                operation != Operation.GetSiteInfo &&
                operation != Operation.GetSiteVersion)
            {
                this.opInstParms.Add(Parameter.LOCALE, this.Locale);
            }
            if (operation != Operation.GetSiteInfo &&
                operation != Operation.GetSiteVersion &&
                operation != Operation.CreateSession)
            {
                // Added even when sessionId is null; a null value for this optional parameter is
                // left out of the URL.
                this.opInstParms.Add(Parameter.SESSION, this.sessionId);
            }
            this.opInstParms.Add(Parameter.CLIENTAGENT, GetUserAgent());
        }

        /// <summary>
        /// Result-less GET: defers to an active package writer when that writer accepts the
        /// operation; otherwise it sends the request and discards the body. The overloads below
        /// always use the network.
        /// </summary>
        private void ExecutePendingGetRequest(Operation operation)
        {
            if (this.PackageWriter != null && this.PackageWriter.Active && PackageWriter.CanPackage(operation))
            {
                PackagePendingRequest(operation);
                return;
            }

            // Each executor pairs Initialize with Stop on success or Abort on failure, so the
            // tracker's sequence is always closed.
            this.progressTracker.Initialize(ProgressTracker.Sequence.ExecutePendingGetRequest1, operation);
            try
            {
                this.ExecutePendingGetRequestCommon(operation, null);
            }
            catch (Exception)
            {
                this.progressTracker.Abort();
                throw;
            }
            this.progressTracker.Stop();
        }

        private object ExecutePendingGetRequest(Operation operation, Type retType)
        {
            object retVal = null;
            this.progressTracker.Initialize(ProgressTracker.Sequence.ExecutePendingGetRequest2, operation);
            try
            {
                // The body is buffered in memory and rewound by SaveResponseBodyToStream before
                // the serializer reads it.
                Stream stream = new MemoryStream();
                this.ExecutePendingGetRequestCommon(operation, stream);
                // Deserialization runs inside the try, so a malformed or unexpected body also
                // aborts the progress sequence.
                retVal = DeserializeXmlStream(retType, stream);
                stream.Close();
            }
            catch (Exception)
            {
                this.progressTracker.Abort();
                throw;
            }
            this.progressTracker.Stop();
            return retVal;
        }

        private void ExecutePendingGetRequest(Operation operation, Stream stream)
        {
            this.progressTracker.Initialize(ProgressTracker.Sequence.ExecutePendingGetRequest3, operation);
            try
            {
                this.ExecutePendingGetRequestCommon(operation, stream);
            }
            catch (Exception)
            {
                this.progressTracker.Abort();
                throw;
            }
            this.progressTracker.Stop();
        }

        private string ExecutePendingGetRequestToString(Operation operation)
        {
            string retVal = null;
            this.progressTracker.Initialize(ProgressTracker.Sequence.ExecutePendingGetRequest3, operation);
            try
            {
                // Text is decoded with StreamReader's default, UTF-8 with byte-order-mark
                // detection.
                Stream stream = new MemoryStream();
                this.ExecutePendingGetRequestCommon(operation, stream);
                StreamReader reader = new StreamReader(stream);
                retVal = reader.ReadToEnd();
                reader.Close();
            }
            catch (Exception)
            {
                this.progressTracker.Abort();
                throw;
            }
            this.progressTracker.Stop();
            return retVal;
        }

        /// <summary>
        /// Sends the request and copies the body into stream when one is given. At most two
        /// attempts are made: on the first expired-session error the session is refreshed and the
        /// request is rebuilt with the new SESSION; any other error, or a second expiry,
        /// propagates.
        /// </summary>
        private void ExecutePendingGetRequestCommon(Operation operation, Stream stream)
        {
            bool bRetryOnSecondFailure = true;
            while (true)
            {
                try
                {
                    HttpWebResponse response = this.ExecutePendingGetRequestLow(operation);
                    if (stream != null)
                    {
                        this.SaveResponseBodyToStream(response, stream);
                    }
                    response.Close();
                }
                catch (Exception exc)
                {
                    // bRetryOnSecondFailure is cleared after the first refresh, so a second 559 is
                    // rethrown.
                    if (bRetryOnSecondFailure && SessionExpired(exc))
                    {
                        RefreshSession();
                        bRetryOnSecondFailure = false;
                        continue;
                    }
                    else
                    {
                        throw;
                    }
                }
                break;
            }
        }

        /// <summary>
        /// Expiry is recognized only from a protocol-error WebException whose message text contains
        /// "(559)"; other statuses and other exception types are not retried.
        /// </summary>
        private bool SessionExpired(Exception e)
        {
            WebException webE = e as WebException;
            return webE != null &&
                webE.Status == WebExceptionStatus.ProtocolError &&
                webE.Message.Contains("(559)");
        }

        private void RefreshSession()
        {
            // The stale SESSION entry is removed first, so the new id can be added without a
            // duplicate-key error.
            if (this.opInstParms[Parameter.SESSION] != null)
            {
                this.opInstParms.Remove(Parameter.SESSION);
            }
            // CreateSession reinitializes opInstParms, so the pending request's parameters are set
            // aside and restored afterwards.
            Hashtable tmp = this.opInstParms;
            this.opInstParms = new Hashtable();
            this.sessionId = this.CreateSession();
            this.opInstParms = tmp;
            this.opInstParms.Add(Parameter.SESSION, this.sessionId);
            if (this.SessionChanged != null)
            {
                this.SessionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Copies the response body in 4096-byte chunks and reports progress as bytes read over
        /// ContentLength: a 10000-byte body reports about 0.41, 0.82, then 1.0. The target is
        /// rewound to 0 for the caller, so it must be seekable.
        /// </summary>
        private void SaveResponseBodyToStream(HttpWebResponse response, Stream writer)
        {
            int responseStreamBytes = (int)response.ContentLength;
            this.progressTracker.StartPhase(ProgressTracker.Phase.GetRequestSaveResponseToFile, responseStreamBytes);
            Stream stream = response.GetResponseStream();
            byte[] buffer = new Byte[4096];
            int bytesRead = 0;
            int totalBytesRead = 0;
            while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) != 0)
            {
                totalBytesRead += bytesRead;
                this.progressTracker.ReportProgress((double)totalBytesRead / (double)responseStreamBytes);
                writer.Write(buffer, 0, bytesRead);
            }
            writer.Flush();
            writer.Position = 0;
            stream.Close();
        }

        private string SaveResponseBodyToString(HttpWebResponse response)
        {
            // Unlike the stream copy, this reports only the start of the phase and no running
            // progress; the tracker may be null during CreateSession.
            int responseStreamBytes = (int)response.ContentLength;
            if (this.progressTracker != null)
            {
                this.progressTracker.StartPhase(ProgressTracker.Phase.GetRequestSaveResponseToString, responseStreamBytes);
            }
            StreamReader reader = new StreamReader(response.GetResponseStream());
            string retVal = reader.ReadToEnd();
            reader.Close();
            return retVal;
        }


        /// <summary>
        /// Builds a serializer for the expected root type. Unknown nodes and attributes raise
        /// XmlException through the two handlers below, so a response with extra content fails
        /// instead of being partly read. With XmlResolver set to null, external DTDs and entities
        /// are not fetched.
        /// </summary>
        private object DeserializeXmlStream(Type rootType, Stream stream)
        {
            XmlSerializer xSer = new XmlSerializer(rootType);
            xSer.UnknownNode += new XmlNodeEventHandler(HandleUnknownNode);
            xSer.UnknownAttribute += new XmlAttributeEventHandler(HandleUnknownAttribute);
            XmlTextReader xmlReader = new XmlTextReader(stream);
            xmlReader.XmlResolver = null;
            object retVal = xSer.Deserialize(xmlReader);
            xmlReader.Close();
            return retVal;
        }

        /// <summary>
        /// The exception carries the line and position of the unexpected node.
        /// </summary>
        private void HandleUnknownNode(object sender, XmlNodeEventArgs e)
        {
            throw new XmlException(null, null, e.LineNumber, e.LinePosition);
        }

        private void HandleUnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            throw new XmlException(null, null, e.LineNumber, e.LinePosition);
        }

        /// <summary>
        /// Creates the request with this instance's buffering, credentials and agent string.
        /// PreAuthenticate is on when buffering is off, since an unbuffered body cannot be resent
        /// after an authentication challenge. Operations not listed as long keep HttpWebRequest's
        /// default timeout.
        /// </summary>
        private HttpWebRequest CreateRequest(string Url, Operation operation)
        {
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(Url);
            request.AllowWriteStreamBuffering = this.AllowWriteStreamBuffering;
            request.PreAuthenticate = !this.AllowWriteStreamBuffering;
            request.UserAgent = this.GetUserAgent();
            request.Credentials = this.credential;
            if (IsPotentiallyLongOperation(operation))
            {
                request.Timeout = this.HttpRequestTimeout;
            }
            return request;
        }

        /// <summary>
        /// Builds the query string from the operation's definition map, in its order. A required
        /// parameter with a null value throws ArgumentNullException, any value whose text is blank
        /// throws ArgumentException, and null optional values are skipped. Entries in opInstParms
        /// that the map lacks are not sent.
        /// </summary>
        private HttpWebResponse ExecutePendingGetRequestLow(Operation operation)
        {
            if (this.progressTracker != null)
            {
                this.progressTracker.StartPhase(ProgressTracker.Phase.GetRequestCreation, 1);
            }

            StringBuilder requestUrl = new StringBuilder(this.AgentUrl);
            requestUrl.Append("?");
            OrderedDictionary parmMap = (OrderedDictionary)this.OpParmsMap[operation];
            Parameter[] parms = new Parameter[parmMap.Keys.Count];
            parmMap.Keys.CopyTo(parms, 0);
            for (int p = 0; p < parms.Length; p++)
            {
                Parameter parm = parms[p];
                object value = this.opInstParms[parm];
                if (!(bool)parmMap[parm] && value == null)
                {
                    throw new ArgumentNullException(parm.ToString());
                }
                if (value != null)
                {
                    string valAsStr = value.ToString();
                    if (valAsStr.Trim().Length == 0)
                    {
                        throw new ArgumentException(parm.ToString());
                    }

                    // OPERATION is first in every map and is always set, so this separator rule
                    // never produces a leading '&'.
                    if (p > 0)
                    {
                        requestUrl.Append("&");
                    }
                    // Names and values pass through Encode, which URL-encodes them unless a
                    // package writer is active.
                    requestUrl.AppendFormat("{0}={1}", this.Encode(parm.ToString()), this.Encode(valAsStr));
                }
            }
            HttpWebRequest request = this.CreateRequest(requestUrl.ToString(), operation);

            if (this.progressTracker != null)
            {
                this.progressTracker.StartPhase(ProgressTracker.Phase.GetRequestGetResponse, 1);
                // A cancel requested before sending aborts the request, so GetResponse throws and
                // the caller's handler ends the progress sequence.
                if (this.progressTracker.RequestCancelled)
                {
                    request.Abort();
                }
            }
            // HTTP error statuses throw WebException here, which ExecutePendingGetRequestCommon
            // inspects for session expiry.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            if (this.progressTracker != null)
            {
                this.progressTracker.ReportProgress(1);
                if (this.progressTracker.RequestCancelled)
                {
                    request.Abort();
                }
            }
            return response;
        }

        /// <summary>
        /// Applies the same session-retry rule as ExecutePendingGetRequestCommon, wrapped in
        /// progress tracking; eligible operations go to the package writer instead.
        /// </summary>
        private void ExecutePendingMultipartPostRequest(Operation operation)
        {
            if (this.PackageWriter != null && this.PackageWriter.Active && PackageWriter.CanPackage(operation))
            {
                PackagePendingRequest(operation);
                return;
            }

            this.progressTracker.Initialize(ProgressTracker.Sequence.ExecutePendingMultipartPostRequest, operation);

            bool bRetryOnSecondFailure = true;
            while (true)
            {
                try
                {
                    ExecutePendingMultipartPostRequestLow(operation);
                }
                catch (Exception exc)
                {
                    if (bRetryOnSecondFailure && SessionExpired(exc))
                    {
                        RefreshSession();
                        bRetryOnSecondFailure = false;
                        continue;
                    }
                    else
                    {
                        this.progressTracker.Abort();
                        throw;
                    }
                }
                break;
            }
            this.progressTracker.Stop();
        }

        /// <summary>
        /// Writes the pending call to the package writer. OPERATION and VERSION are left out
        /// because BeginRequest receives the operation itself; streams keep their content type
        /// override or text/xml, and strings must be non-blank. Parameters follow Hashtable
        /// enumeration order, not the definition map's order.
        /// </summary>
        private void PackagePendingRequest(Operation operation)
        {
            OrderedDictionary parmMap = (OrderedDictionary)this.OpParmsMap[operation];

            this.PackageWriter.BeginRequest(operation);

            foreach (Parameter parm in this.opInstParms.Keys)
            {
                if (parm != Parameter.OPERATION && parm != Parameter.VERSION)
                {
                    object value = this.opInstParms[parm];
                    if (!(bool)parmMap[parm] && value == null)
                    {
                        throw new ArgumentNullException(parm.ToString());
                    }
                    if (value != null)
                    {
                        if (value is Stream)
                        {
                            string contentType = (string)this.opInstContentTypeOverrides[parm];
                            if (contentType == null)
                            {
                                contentType = DefaultStreamContentType;
                            }
                            this.PackageWriter.AddParameter(parm.ToString(), value as Stream, contentType);
                        }
                        else
                        {
                            string valAsStr = value.ToString();
                            if (valAsStr.Trim().Length == 0)
                            {
                                throw new ArgumentException(parm.ToString());
                            }
                            this.PackageWriter.AddParameter(parm.ToString(), valAsStr, null);
                        }
                    }
                }
            }

            this.PackageWriter.EndRequest();
        }

        /// <summary>
        /// Builds a multipart/form-data body from the operation's map, in order. Text parameters
        /// become plain form fields, and streams become file parts named after the parameter. All
        /// segments are collected first so that the exact ContentLength can be set before the body
        /// is written.
        /// </summary>
        private void ExecutePendingMultipartPostRequestLow(Operation operation)
        {
            this.progressTracker.StartPhase(ProgressTracker.Phase.PostRequestCreation, 1);

            // create the url for the HTTP request
            HttpWebRequest request = CreateRequest(this.AgentUrl, operation);

            const string formDataBoundaryPrefix = "----------";
            // The boundary is ten dashes plus the current tick count in hex, so it differs between
            // requests.
            string formDataBoundary = formDataBoundaryPrefix + DateTime.Now.Ticks.ToString("x");
            request.ContentType = "multipart/form-data; boundary=" + formDataBoundary;
            request.Method = "POST";

            OrderedDictionary parmMap = (OrderedDictionary)this.OpParmsMap[operation];
            Parameter[] parms = new Parameter[parmMap.Keys.Count];
            parmMap.Keys.CopyTo(parms, 0);

            byte[] boundaryLine = Encoding.UTF8.GetBytes("--" + formDataBoundary + "\r\n");
            ArrayList requestStreamSegments = new ArrayList();
            for (int p = 0; p < parms.Length; p++)
            {
                Parameter parm = parms[p];
                object value = this.opInstParms[parm];
                if (!(bool)parmMap[parm] && value == null)
                {
                    throw new ArgumentNullException(parm.ToString());
                }
                if (value != null)
                {
                    if (value is Stream)
                    {
                        // Each stream part is laid out as the boundary line, a Content-Disposition
                        // with name and filename both set to the parameter name, a Content-Type
                        // line, a blank line, the stream bytes, then CRLF.
                        requestStreamSegments.Add(boundaryLine);

                        StringBuilder binaryHeaders = new StringBuilder();
                        binaryHeaders.AppendFormat("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n", parm.ToString(), parm.ToString());
                        string contentType = (string)this.opInstContentTypeOverrides[parm];
                        if (contentType == null)
                        {
                            contentType = DefaultStreamContentType;
                        }
                        binaryHeaders.AppendFormat("Content-Type: {0}\r\n\r\n", contentType);
                        requestStreamSegments.Add(Encoding.UTF8.GetBytes(binaryHeaders.ToString()));
                        requestStreamSegments.Add(value as Stream);
                        requestStreamSegments.Add(Encoding.UTF8.GetBytes("\r\n"));
                    }
                    else
                    {
                        string valAsStr = value.ToString();
                        if (valAsStr.Trim().Length == 0)
                        {
                            throw new ArgumentException(parm.ToString());
                        }

                        requestStreamSegments.Add(boundaryLine);

                        StringBuilder textHeaders = new StringBuilder();
                        textHeaders.AppendFormat("Content-Disposition: form-data; name=\"{0}\"\r\n\r\n", parm.ToString());
                        textHeaders.AppendFormat("{0}\r\n", valAsStr);
                        requestStreamSegments.Add(Encoding.UTF8.GetBytes(textHeaders.ToString()));
                    }
                }
            }

            if (requestStreamSegments.Count > 0)
            {
                requestStreamSegments.Add(Encoding.UTF8.GetBytes("--" + formDataBoundary + "--\r\n"));
                // The closing boundary ends with "--". Lengths are summed over the header bytes
                // and whole stream lengths: a 100-byte stream plus 300 bytes of headers,
                // boundaries and text fields gives a ContentLength of 400.
                int requestStreamBytes = 0;
                foreach (object segment in requestStreamSegments)
                {
                    Stream stream = segment as Stream;
                    if (stream != null)
                    {
                        requestStreamBytes += (int)stream.Length;
                    }
                    else
                    {
                        byte[] arr = segment as byte[];
                        requestStreamBytes += arr.Length;
                    }
                }

                request.ContentLength = requestStreamBytes;
                // Upload progress is measured against the total body size, text segments included.
                this.progressTracker.StartPhase(ProgressTracker.Phase.PostRequestWriteRequestStream, requestStreamBytes);
                Stream requestStream = request.GetRequestStream();
                int curRequestStreamBytes = 0;
                foreach (object segment in requestStreamSegments)
                {
                    Stream stream = segment as Stream;
                    if (stream != null)
                    {
                        // Streams are rewound to 0 before copying, so a stream the caller has
                        // already read is still sent whole. The buffer is at most 4096 bytes, and
                        // zero-length for an empty stream, which then writes nothing.
                        stream.Position = 0;
                        BufferedStream buffStream = new BufferedStream(stream);
                        byte[] segBuffer = new Byte[Math.Min(4096, (uint)buffStream.Length)];
                        int bytesRead = 0;
                        while ((bytesRead = buffStream.Read(segBuffer, 0, segBuffer.Length)) != 0)
                        {
                            // Cancellation is checked before each chunk; after Abort, the
                            // following write or GetResponse throws.
                            if (this.progressTracker.RequestCancelled)
                            {
                                request.Abort();
                            }
                            requestStream.Write(segBuffer, 0, bytesRead);
                            curRequestStreamBytes += bytesRead;
                            this.progressTracker.ReportProgress((double)curRequestStreamBytes / (double)requestStreamBytes);
                        }
                    }
                    else
                    {
                        byte[] arr = segment as byte[];
                        if (this.progressTracker.RequestCancelled)
                        {
                            request.Abort();
                        }
                        requestStream.Write(arr, 0, arr.Length);
                        curRequestStreamBytes += arr.Length;
                        this.progressTracker.ReportProgress((double)curRequestStreamBytes / (double)requestStreamBytes);
                    }
                }
                requestStreamSegments.Clear();
                requestStream.Close();
            }

            // The response body is not read; failure statuses surface as WebException for the
            // retry loop in ExecutePendingMultipartPostRequest.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();

            response.Close();
        }

        /// <summary>
        /// Hashtable.Add throws if the parameter is already present, so each parameter is set once
        /// per call; a null value is stored and treated as absent.
        /// </summary>
        private void AddOpInstanceParm(Parameter parm, object value)
        {
            this.opInstParms.Add(parm, value);
        }

        /// <summary>
        /// Also records the content type that the multipart writer and the package writer use for
        /// this stream part.
        /// </summary>
        private void AddOpInstanceParm(Parameter parm, Stream value, string contentTypeOverride)
        {
            this.opInstParms.Add(parm, value);
            this.opInstContentTypeOverrides.Add(parm, contentTypeOverride);
        }

        #endregion

        #region "Properties"

        internal string SiteUrl
        {
            set { this.siteUrl = value; }
            get { return this.siteUrl; }
        }

        /// <summary>
        /// Joins the site URL and the agent path with exactly one slash: "server/site" and
        /// "server/site/" both give "server/site/mapagent/mapagent.fcgi".
        /// </summary>
        private string AgentUrl
        {
            get
            {
                return (this.siteUrl.EndsWith("/") ? this.siteUrl : this.siteUrl + "/") + MisaLorMapAgentLocation;
            }
        }

        /// <summary>
        /// Set to null to omit LOCALE from every later request.
        /// </summary>
        internal string Locale
        {
            set { this.locale = value; }
            get { return this.locale; }
        }

        internal string SessionId
        {
            get { return this.sessionId; }
        }

        #endregion

        #region "Public API"

        /// <summary>
        /// Creates a session only once; later calls keep the current id, which RefreshSession
        /// replaces if it expires.
        /// </summary>
        internal void InitializeSession()
        {
            if (this.sessionId == null)
            {
                this.sessionId = CreateSession();
            }
        }

        internal PackageWriter PackageWriter
        {
            set { this.packageWriter = value; }
            get { return this.packageWriter; }
        }

        /// <summary>
        /// UTF-8 bytes with no byte order mark, positioned at 0 and ready to pass as content to
        /// SetResource or SetResourceData.
        /// </summary>
        internal MemoryStream StringToStream(string s)
        {
            return new System.IO.MemoryStream(Encoding.UTF8.GetBytes(s));
        }

        #endregion

        /// <summary>
        /// HttpUtility.UrlEncode turns spaces into '+' and escapes reserved characters; while a
        /// package writer is active, values pass through unchanged.
        /// </summary>
        private string Encode(string param)
        {
            string encodedParam = param;
            if (this.PackageWriter == null || !this.PackageWriter.Active)
            {
                encodedParam = HttpUtility.UrlEncode(param);
            }
            return encodedParam;
        }

        /// <summary>
        /// The coordinate system methods send their argument as CSWKT, CSCODE or CSCATEGORY and
        /// return the response text or the deserialized collection unchanged.
        /// </summary>
        internal string CsConvertWktToCoordinateSystemCode(string wkt)
        {
            this.InitOpInstanceParms(Version, Operation.CsConvertWktToCoordinateSystemCode);
            this.AddOpInstanceParm(Parameter.CSWKT, wkt);
            string code = this.ExecutePendingGetRequestToString(Operation.CsConvertWktToCoordinateSystemCode);
            return code;
        }

        internal string CsConvertCoordinateSystemCodeToWkt(string code)
        {
            this.InitOpInstanceParms(Version, Operation.CsConvertCoordinateSystemCodeToWkt);
            this.AddOpInstanceParm(Parameter.CSCODE, code);
            string wkt = this.ExecutePendingGetRequestToString(Operation.CsConvertCoordinateSystemCodeToWkt);
            return wkt;
        }

        internal string CsConvertEpsgCodeToWkt(string code)
        {
            this.InitOpInstanceParms(Version, Operation.CsConvertEpsgCodeToWkt);
            this.AddOpInstanceParm(Parameter.CSCODE, code);
            string wkt = this.ExecutePendingGetRequestToString(Operation.CsConvertEpsgCodeToWkt);
            return wkt;
        }

        internal string CsConvertWktToEpsgCode(string wkt)
        {
            this.InitOpInstanceParms(Version, Operation.CsConvertWktToEpsgCode);
            this.AddOpInstanceParm(Parameter.CSWKT, wkt);
            string code = this.ExecutePendingGetRequestToString(Operation.CsConvertWktToEpsgCode);
            return code;
        }

        internal string[] CsEnumerateCategories()
        {
            this.InitOpInstanceParms(Version, Operation.CsEnumerateCategories);
            StringCollection categories = (StringCollection)this.ExecutePendingGetRequest(Operation.CsEnumerateCategories, typeof(StringCollection));
            return categories.Items;
        }

        internal BatchPropertyCollection CsEnumerateCoordinateSystems(string category)
        {
            this.InitOpInstanceParms(Version, Operation.CsEnumerateCoordinateSystems);
            this.AddOpInstanceParm(Parameter.CSCATEGORY, category);
            BatchPropertyCollection propCol = (BatchPropertyCollection)this.ExecutePendingGetRequest(Operation.CsEnumerateCoordinateSystems, typeof(BatchPropertyCollection));
            return propCol;
        }

        internal string CsGetBaseLibrary()
        {
            this.InitOpInstanceParms(Version, Operation.CsGetBaseLibrary);
            string name = this.ExecutePendingGetRequestToString(Operation.CsGetBaseLibrary);
            return name;
        }

        /// <summary>
        /// bool.Parse accepts only "True" or "False", in any case and with surrounding whitespace;
        /// any other text throws FormatException.
        /// </summary>
        internal bool CsIsValid(string wkt)
        {
            this.InitOpInstanceParms(Version, Operation.CsIsValid);
            this.AddOpInstanceParm(Parameter.CSWKT, wkt);
            string validStr = this.ExecutePendingGetRequestToString(Operation.CsIsValid);
            return bool.Parse(validStr);
        }

        /// <summary>
        /// Determines whether the operation gets the extended request timeout.
        /// </summary>
        static internal bool IsPotentiallyLongOperation(Operation op)
        {
            // Only these eight operations get HttpRequestTimeout in CreateRequest.
            return (
                op == Operation.SetResourceData || 
            	op == Operation.CopyResource ||
            	op == Operation.ApplyResourcePackage ||
                op == Operation.DescribeFeatureSchema ||
                op == Operation.EnumerateDataStores ||
                op == Operation.GetSchemaMapping ||
                op == Operation.GetSchemas ||
                op == Operation.GetClasses);
        }
    }
}
