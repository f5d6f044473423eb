/*
 * Holds SOAP client proxies for five server endpoints: a file store, its vault lookup, a forum,
 * server identification and server information. Each public method packs its arguments into an
 * object array and passes it, with the operation name, to the inherited Invoke. It then casts the
 * returned array back: element 0 is the result and any later elements are out parameters. Four
 * proxies derive from WebServiceWithoutSecurityHeader and report no security header, while the
 * forum proxy sends its inherited SecurityHeaderValue with each call. The file store proxy keeps
 * its compression and file-transfer headers as instance state, so a value set or received on one
 * call stays on the instance for the next.
 */
namespace Autodesk.Connectivity.WebServices.WSE
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// Base for proxies whose endpoints take no security header: both header properties read as
    /// null, so code working through the shared base type sees no header on these proxies.
    /// </summary>
    public abstract class WebServiceWithoutSecurityHeader : WebServiceBase
    {
        /// <summary>
        /// Protected, so only derived proxies construct it; it adds no setup of its own beyond the
        /// base constructor.
        /// </summary>
        protected WebServiceWithoutSecurityHeader()
        {
        }

        public override SecurityHeader SecurityHeader
        {
            // Returns null on every read, whatever was assigned before.
            get { return null; }
            // Assignments are discarded, so a header set through this property is never stored and
            // the getter still returns null.
            set { }
        }

        /// <summary>
        /// Hidden from property grids and IntelliSense; like SecurityHeader it yields null for
        /// every derived proxy.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override SecurityHeader CurrentlySetSecurityHeader
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Proxy for the file store binding. The XmlInclude registers PropWriteReq arrays with the XML
    /// serializer, which CopyFile sends, and the binding namespace is the same one repeated in
    /// every method's action and request and response namespaces.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DebuggerStepThrough, DesignerCategory("code"), GeneratedCode("WebServiceProxyUpdater", "1.0.0.0"), XmlInclude(typeof(PropWriteReq[])), WebServiceBinding(Name="FilestoreServiceSoap", Namespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/")]
    internal sealed class _FilestoreService : WebServiceWithoutSecurityHeader, IFilestoreServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IFilestoreService
    {
        /// <summary>
        /// Backing store for CompressionHeaderValue; only DownloadFilePart sends it, as a SOAP
        /// header on the request.
        /// </summary>
        private CompressionHeader compressionHeaderValueField;
        /// <summary>
        /// Backing store for FileTransferHeaderValue, shared by three methods: the two upload
        /// methods send it with the request and DownloadFilePart reads the response header of that
        /// name into it.
        /// </summary>
        private FileTransferHeader fileTransferHeaderValueField;

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public _FilestoreService()
        {
            // The default address is on the local machine; set Url, directly or through
            // IWebService.Url, before calling to reach another server.
            base.Url = "http://localhost/AutodeskDM/Services/Filestore/v21/FilestoreService.svc";
        }

        /// <summary>
        /// Both downloadTicket and the returned bytes travel as base64 text inside the XML rather
        /// than as raw bytes.
        /// </summary>
        [return: XmlElement(DataType="base64Binary")]
        [SoapDocumentMethod("http://AutodeskDM/Filestore/Filestore/1/22/2015/FilestoreService/CopyFile", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", 
            ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public byte[] CopyFile([XmlElement(DataType="base64Binary")] byte[] downloadTicket, bool allowSync, PropWriteReq[] writeReqs, out PropWriteResults writeResults)
        {
            // Only the three inputs are sent; writeResults is not part of the request and is
            // filled from the response.
            object[] results = this.Invoke("CopyFile", new object[] { downloadTicket, allowSync, writeReqs });
            // With wrapped parameters the response array holds the return value first and out
            // parameters after it, so index 1 is writeResults; it is assigned before returning
            // because an out parameter must be set on every normal exit.
            writeResults = (PropWriteResults)results[1];
            // Index 0 holds the operation's return value, cast back to the byte array declared by
            // the return attribute.
            return (byte[])results[0];
        }
        /// <summary>
        /// The file-transfer header flows only inbound here (Direction Out), so after the call
        /// FileTransferHeaderValue holds what the server sent, replacing any earlier value, while
        /// CompressionHeaderValue goes outbound with the request.
        /// </summary>
        [return: XmlElement(DataType="base64Binary")]
        [SoapHeaderAttribute("FileTransferHeaderValue", Direction=SoapHeaderDirection.Out)]
        [SoapDocumentMethod("http://AutodeskDM/Filestore/Filestore/1/22/2015/FilestoreService/DownloadFilePart", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", 
            ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [SoapHeaderAttribute("CompressionHeaderValue")]
        public byte[] DownloadFilePart([XmlElement(DataType="base64Binary")] byte[] downloadTicket, long firstByte, long lastByte, bool allowSync)
        {
            // The range values are placed in the array in declared parameter order and sent as
            // given, without being checked or adjusted on this side.
            object[] results = this.Invoke("DownloadFilePart", new object[] { downloadTicket, firstByte, lastByte, allowSync });
            // Only the part's bytes come back in the array; whatever the server puts in the
            // file-transfer header lands in FileTransferHeaderValue instead.
            return (byte[])results[0];
        }
        /// <summary>
        /// relatedDownloadTickets is a single byte array, like downloadTicket, and is also sent as
        /// base64 text.
        /// </summary>
        [return: XmlElement(DataType="base64Binary")]
        [SoapDocumentMethod("http://AutodeskDM/Filestore/Filestore/1/22/2015/FilestoreService/GetContentSourceDeepIndex", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", 
            ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public byte[] GetContentSourceDeepIndex([XmlElement(DataType="base64Binary")] byte[] downloadTicket, [XmlElement(DataType="base64Binary")] byte[] relatedDownloadTickets, bool allowSync)
        {
            // The argument order must follow the declared parameter order, because Invoke matches
            // array entries to message parts by position.
            object[] results = this.Invoke("GetContentSourceDeepIndex", new object[] { downloadTicket, relatedDownloadTickets, allowSync });
            return (byte[])results[0];
        }
        /// <summary>
        /// Returns raw bytes that this proxy passes on without interpreting them.
        /// </summary>
        [return: XmlElement(DataType="base64Binary")]
        [SoapDocumentMethod("http://AutodeskDM/Filestore/Filestore/1/22/2015/FilestoreService/GetContentSourceProperties", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", 
            ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public byte[] GetContentSourceProperties([XmlElement(DataType="base64Binary")] byte[] downloadTicket, bool allowSync)
        {
            // Two arguments, ticket then flag, in declared order.
            object[] results = this.Invoke("GetContentSourceProperties", new object[] { downloadTicket, allowSync });
            return (byte[])results[0];
        }
        /// <summary>
        /// Unlike the byte-returning calls, the result here is deserialized into CtntSrcPropDef
        /// objects by the XML serializer before the cast.
        /// </summary>
        [SoapDocumentMethod("http://AutodeskDM/Filestore/Filestore/1/22/2015/FilestoreService/GetContentSourcePropertyDefinitions", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", 
            ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CtntSrcPropDef[] GetContentSourcePropertyDefinitions([XmlElement(DataType="base64Binary")] byte[] downloadTicket, bool allowSync)
        {
            object[] results = this.Invoke("GetContentSourcePropertyDefinitions", new object[] { downloadTicket, allowSync });
            // The cast only changes the static type; the array was already built during
            // deserialization.
            return (CtntSrcPropDef[])results[0];
        }
        /// <summary>
        /// The ticket is sent as base64, but the result is plain text in the response.
        /// </summary>
        [SoapDocumentMethod("http://AutodeskDM/Filestore/Filestore/1/22/2015/FilestoreService/GetContentSourceText", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", 
            ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetContentSourceText([XmlElement(DataType="base64Binary")] byte[] downloadTicket, bool allowSync)
        {
            object[] results = this.Invoke("GetContentSourceText", new object[] { downloadTicket, allowSync });
            // Cast to string; the value comes straight from the response element.
            return (string)results[0];
        }
        /// <summary>
        /// The operation has no parameters, so an empty argument array is passed to Invoke.
        /// </summary>
        [SoapDocumentMethod("http://AutodeskDM/Filestore/Filestore/1/22/2015/FilestoreService/GetMaximumPartSize", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", 
            ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public long GetMaximumPartSize()
        {
            object[] results = this.Invoke("GetMaximumPartSize", new object[0]);
            // results[0] holds a boxed long produced by deserialization, and the cast unboxes it.
            return (long)results[0];
        }
        /// <summary>
        /// Takes no arguments and returns the server's list of names.
        /// </summary>
        [SoapDocumentMethod("http://AutodeskDM/Filestore/Filestore/1/22/2015/FilestoreService/GetRegisteredExternalFileUploaderNames", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", 
            ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string[] GetRegisteredExternalFileUploaderNames()
        {
            // Empty argument array, as for GetMaximumPartSize.
            object[] results = this.Invoke("GetRegisteredExternalFileUploaderNames", new object[0]);
            return (string[])results[0];
        }
        /// <summary>
        /// FileTransferHeaderValue is sent with this request in the default direction, so whatever
        /// it holds at call time, including a value left there by an earlier DownloadFilePart, goes
        /// to the server.
        /// </summary>
        [return: XmlElement(DataType="base64Binary")]
        [SoapDocumentMethod("http://AutodeskDM/Filestore/Filestore/1/22/2015/FilestoreService/UploadExternalFile", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", 
            ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [SoapHeaderAttribute("FileTransferHeaderValue")]
        public byte[] UploadExternalFile(string externalUploaderName, NameValuePair[] properties)
        {
            // properties are serialized as NameValuePair elements after the uploader name; the
            // result comes back as bytes.
            object[] results = this.Invoke("UploadExternalFile", new object[] { externalUploaderName, properties });
            return (byte[])results[0];
        }
        /// <summary>
        /// Like UploadExternalFile, sends the current FileTransferHeaderValue with the request;
        /// nothing is read back into it from the response.
        /// </summary>
        [return: XmlElement(DataType="base64Binary")]
        [SoapHeaderAttribute("FileTransferHeaderValue")]
        [SoapDocumentMethod("http://AutodeskDM/Filestore/Filestore/1/22/2015/FilestoreService/UploadFilePart", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", 
            ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public byte[] UploadFilePart([XmlElement(DataType="base64Binary")] byte[] filecontents)
        {
            // The whole filecontents array is base64-encoded into one message unless MTOM is in
            // use, so a 3,000-byte part becomes 4,000 characters of XML.
            object[] results = this.Invoke("UploadFilePart", new object[] { filecontents });
            return (byte[])results[0];
        }

        /// <summary>
        /// Set this before DownloadFilePart, the only method here that sends the compression
        /// header; the other calls ignore it.
        /// </summary>
        public CompressionHeader CompressionHeaderValue
        {
            get { return this.compressionHeaderValueField; }
            set { this.compressionHeaderValueField = value; }
        }
        /// <summary>
        /// Read it after DownloadFilePart and set it before UploadExternalFile or UploadFilePart,
        /// since those calls send it.
        /// </summary>
        public FileTransferHeader FileTransferHeaderValue
        {
            get { return this.fileTransferHeaderValueField; }
            set { this.fileTransferHeaderValueField = value; }
        }

        /// <summary>
        /// Explicit implementations forward each IWebService setting to the same base property, so
        /// values set through the interface and through the class are one and the same.
        /// </summary>
        string IWebService.Url { get { return base.Url; } set { base.Url = value; } }
        int IWebService.Timeout { get { return base.Timeout; } set { base.Timeout = value; } }
        /// <summary>
        /// Read-only; certificates are added to the returned collection, since there is no setter
        /// to replace it.
        /// </summary>
        X509CertificateCollection IWebService.ClientCertificates { get { return base.ClientCertificates; } }
        bool IWebService.UseDefaultCredentials { get { return base.UseDefaultCredentials; } set { base.UseDefaultCredentials = value; } }
        ICredentials IWebService.Credentials { get { return base.Credentials; } set { base.Credentials = value; } }
        /// <summary>
        /// Forwarded like the other settings, so the MTOM choice made through the interface reaches
        /// the base proxy.
        /// </summary>
        bool IWebService.RequireMtom { get { return base.RequireMtom; } set { base.RequireMtom = value; } }
    }

    /// <summary>
    /// Proxy for the vault lookup binding; it declares no SOAP headers, so each call carries just
    /// the operation name and its arguments.
    /// </summary>
    [DesignerCategory("code"), GeneratedCode("WebServiceProxyUpdater", "1.0.0.0"), DebuggerStepThrough, Browsable(false), EditorBrowsable(EditorBrowsableState.Never), 
        WebServiceBinding(Namespace="http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/", Name="FilestoreVaultServiceSoap")]
    internal sealed class _FilestoreVaultService : WebServiceWithoutSecurityHeader, IFilestoreVaultServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IFilestoreVaultService
    {
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public _FilestoreVaultService()
        {
            // Local default address, overridden through Url in the same way as the file store
            // proxy.
            base.Url = "http://localhost/AutodeskDM/Services/Filestore/v21/FilestoreVaultService.svc";
        }
        /// <summary>
        /// Returns every vault the server reports, with no filter argument.
        /// </summary>
        [SoapDocumentMethod("http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/FilestoreVaultService/GetAllKnowledgeVaults", RequestNamespace="http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/", 
            Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped, ResponseNamespace="http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/")]
        public KnowledgeVault[] GetAllKnowledgeVaults()
        {
            // Empty argument array because the operation takes no parameters.
            object[] results = this.Invoke("GetAllKnowledgeVaults", new object[0]);
            return (KnowledgeVault[])results[0];
        }
        [SoapDocumentMethod("http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/FilestoreVaultService/GetKnowledgeVaultById", ParameterStyle=SoapParameterStyle.Wrapped, 
            RequestNamespace="http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/", Use=SoapBindingUse.Literal)]
        public KnowledgeVault GetKnowledgeVaultById(long id)
        {
            // The long id is boxed into the argument array and serialized as an XML number.
            object[] results = this.Invoke("GetKnowledgeVaultById", new object[] { id });
            return (KnowledgeVault)results[0];
        }
        [SoapDocumentMethod("http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/FilestoreVaultService/GetKnowledgeVaultByName", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped, 
            RequestNamespace="http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/")]
        public KnowledgeVault GetKnowledgeVaultByName(string name)
        {
            // name is passed as given; the proxy does no trimming or case handling.
            object[] results = this.Invoke("GetKnowledgeVaultByName", new object[] { name });
            return (KnowledgeVault)results[0];
        }
        [SoapDocumentMethod("http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/FilestoreVaultService/GetKnowledgeVaultsByIds", ParameterStyle=SoapParameterStyle.Wrapped, 
            RequestNamespace="http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/", Use=SoapBindingUse.Literal)]
        public KnowledgeVault[] GetKnowledgeVaultsByIds(long[] ids)
        {
            // ids is sent as one array parameter, wrapped as the single element of the outer
            // argument array.
            object[] results = this.Invoke("GetKnowledgeVaultsByIds", new object[] { ids });
            return (KnowledgeVault[])results[0];
        }
        [SoapDocumentMethod("http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/FilestoreVaultService/GetKnowledgeVaultsByNames", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped, 
            RequestNamespace="http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Filestore/FilestoreVault/1/22/2015/")]
        public KnowledgeVault[] GetKnowledgeVaultsByNames(string[] names)
        {
            // names is wrapped in a new object array; passing the string array itself as the
            // argument list would, through array covariance, send each name as a separate
            // parameter.
            object[] results = this.Invoke("GetKnowledgeVaultsByNames", new object[] { names });
            return (KnowledgeVault[])results[0];
        }

        /// <summary>
        /// Same forwarding of IWebService settings to the base proxy as in the file store proxy.
        /// </summary>
        string IWebService.Url { get { return base.Url; } set { base.Url = value; } }
        int IWebService.Timeout { get { return base.Timeout; } set { base.Timeout = value; } }
        X509CertificateCollection IWebService.ClientCertificates { get { return base.ClientCertificates; } }
        bool IWebService.UseDefaultCredentials { get { return base.UseDefaultCredentials; } set { base.UseDefaultCredentials = value; } }
        ICredentials IWebService.Credentials { get { return base.Credentials; } set { base.Credentials = value; } }
        bool IWebService.RequireMtom { get { return base.RequireMtom; } set { base.RequireMtom = value; } }
    }

    /// <summary>
    /// Proxy for the forum binding, the only one here deriving from WebServiceWithSecurityHeader;
    /// each operation carries the SecurityHeaderValue member as a SOAP header.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), DesignerCategory("code"), GeneratedCode("WebServiceProxyUpdater", "1.0.0.0"), DebuggerStepThrough, Browsable(false), WebServiceBinding(Name="ForumServiceSoap", Namespace="http://AutodeskDM/Services/Forum/1/22/2015/")]
    internal sealed class _ForumService : WebServiceWithSecurityHeader, IForumServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IForumService
    {
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public _ForumService()
        {
            // Forum endpoint on the local machine; its path lacks the Filestore segment used by
            // the file store services.
            base.Url = "http://localhost/AutodeskDM/Services/v21/ForumService.svc";
        }

        /// <summary>
        /// The header comes from the SecurityHeaderValue member inherited from the base and goes
        /// out with the request, so whatever it holds at call time is sent.
        /// </summary>
        [SoapHeaderAttribute("SecurityHeaderValue"), SoapDocumentMethod("http://AutodeskDM/Services/Forum/1/22/2015/ForumService/GetMessageGroupsByForumId", RequestNamespace="http://AutodeskDM/Services/Forum/1/22/2015/", 
            ResponseNamespace="http://AutodeskDM/Services/Forum/1/22/2015/", 
            Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public MsgGroup[] GetMessageGroupsByForumId(long forumId)
        {
            // forumId is boxed into the single-element argument array.
            object[] results = this.Invoke("GetMessageGroupsByForumId", new object[] { forumId });
            return (MsgGroup[])results[0];
        }
        /// <summary>
        /// Same outbound security header as GetMessageGroupsByForumId.
        /// </summary>
        [SoapHeaderAttribute("SecurityHeaderValue"), SoapDocumentMethod("http://AutodeskDM/Services/Forum/1/22/2015/ForumService/GetMessagesByForumId", RequestNamespace="http://AutodeskDM/Services/Forum/1/22/2015/", 
            ResponseNamespace="http://AutodeskDM/Services/Forum/1/22/2015/", 
            Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Msg[] GetMessagesByForumId(long forumId)
        {
            // The result array is cast straight to Msg objects built by the XML serializer.
            object[] results = this.Invoke("GetMessagesByForumId", new object[] { forumId });
            return (Msg[])results[0];
        }

        /// <summary>
        /// Forwards IWebService settings to the base proxy, as the other proxies do.
        /// </summary>
        string IWebService.Url { get { return base.Url; } set { base.Url = value; } }
        int IWebService.Timeout { get { return base.Timeout; } set { base.Timeout = value; } }
        X509CertificateCollection IWebService.ClientCertificates { get { return base.ClientCertificates; } }
        bool IWebService.UseDefaultCredentials { get { return base.UseDefaultCredentials; } set { base.UseDefaultCredentials = value; } }
        ICredentials IWebService.Credentials { get { return base.Credentials; } set { base.Credentials = value; } }
        bool IWebService.RequireMtom { get { return base.RequireMtom; } set { base.RequireMtom = value; } }
    }

    /// <summary>
    /// Proxy for the identification binding, without a security header, offering one operation.
    /// </summary>
    [DebuggerStepThrough, WebServiceBinding(Namespace="http://AutodeskDM/Filestore/Identification/1/22/2015/", Name="IdentificationServiceSoap"), EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerCategory("code"), GeneratedCode("WebServiceProxyUpdater", "1.0.0.0")]
    internal sealed class _IdentificationService : WebServiceWithoutSecurityHeader, IIdentificationServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IIdentificationService
    {
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public _IdentificationService()
        {
            // Local default address under the Filestore services path.
            base.Url = "http://localhost/AutodeskDM/Services/Filestore/v21/IdentificationService.svc";
        }

        /// <summary>
        /// IsNullable lets an xsi:nil response element deserialize to null, so callers must handle
        /// a null ServerIdentities.
        /// </summary>
        [return: XmlElement(IsNullable=true)]
        [SoapDocumentMethod("http://AutodeskDM/Filestore/Identification/1/22/2015/IdentificationService/GetServerIdentities", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped, 
            RequestNamespace="http://AutodeskDM/Filestore/Identification/1/22/2015/", 
            ResponseNamespace="http://AutodeskDM/Filestore/Identification/1/22/2015/")]
        public ServerIdentities GetServerIdentities()
        {
            // The operation has no parameters, so an empty argument array is passed.
            object[] results = this.Invoke("GetServerIdentities", new object[0]);
            // A nil response gives null here, and the cast of null succeeds.
            return (ServerIdentities)results[0];
        }

        /// <summary>
        /// Same forwarding of IWebService settings to the base proxy.
        /// </summary>
        string IWebService.Url { get { return base.Url; } set { base.Url = value; } }
        int IWebService.Timeout { get { return base.Timeout; } set { base.Timeout = value; } }
        X509CertificateCollection IWebService.ClientCertificates { get { return base.ClientCertificates; } }
        bool IWebService.UseDefaultCredentials { get { return base.UseDefaultCredentials; } set { base.UseDefaultCredentials = value; } }
        ICredentials IWebService.Credentials { get { return base.Credentials; } set { base.Credentials = value; } }
        bool IWebService.RequireMtom { get { return base.RequireMtom; } set { base.RequireMtom = value; } }
    }

    /// <summary>
    /// Proxy for the information binding; its endpoint is an .asmx address and its namespace
    /// carries no date segment, unlike the other services here.
    /// </summary>
    [DesignerCategory("code"), GeneratedCode("WebServiceProxyUpdater", "1.0.0.0"), EditorBrowsable(EditorBrowsableState.Never), Browsable(false), WebServiceBinding(Namespace="http://AutodeskDM/Services/InformationService", Name="InformationServiceSoap"), 
        DebuggerStepThrough]
    internal sealed class _InformationService : WebServiceWithoutSecurityHeader, IInformationServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IInformationService
    {
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public _InformationService()
        {
            // Local default address; note the .asmx path rather than .svc.
            base.Url = "http://localhost/AutodeskDM/Services/InformationService.asmx";
        }
        /// <summary>
        /// Takes no arguments and returns a single string.
        /// </summary>
        [SoapDocumentMethod("http://AutodeskDM/Services/InformationService/GetServerName", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped, 
            RequestNamespace="http://AutodeskDM/Services/InformationService", ResponseNamespace="http://AutodeskDM/Services/InformationService")]
        public string GetServerName()
        {
            object[] results = this.Invoke("GetServerName", new object[0]);
            return (string)results[0];
        }
        /// <summary>
        /// GetSupportedFacilities and GetSystemFacilities are separate operations that both return
        /// Facility arrays, and the proxy handles them the same way.
        /// </summary>
        [SoapDocumentMethod("http://AutodeskDM/Services/InformationService/GetSupportedFacilities", RequestNamespace="http://AutodeskDM/Services/InformationService", ParameterStyle=SoapParameterStyle.Wrapped, 
            ResponseNamespace="http://AutodeskDM/Services/InformationService", Use=SoapBindingUse.Literal)]
        public Facility[] GetSupportedFacilities()
        {
            // Empty argument array; index 0 is cast to Facility objects built by deserialization.
            object[] results = this.Invoke("GetSupportedFacilities", new object[0]);
            return (Facility[])results[0];
        }
        /// <summary>
        /// Product counterpart of GetSupportedFacilities, with the same shape.
        /// </summary>
        [SoapDocumentMethod("http://AutodeskDM/Services/InformationService/GetSupportedProducts", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped, 
            RequestNamespace="http://AutodeskDM/Services/InformationService", ResponseNamespace="http://AutodeskDM/Services/InformationService")]
        public Product[] GetSupportedProducts()
        {
            object[] results = this.Invoke("GetSupportedProducts", new object[0]);
            return (Product[])results[0];
        }
        /// <summary>
        /// Differs from GetSupportedFacilities only in the operation name and action sent.
        /// </summary>
        [SoapDocumentMethod("http://AutodeskDM/Services/InformationService/GetSystemFacilities", Use=SoapBindingUse.Literal, RequestNamespace="http://AutodeskDM/Services/InformationService", 
            ParameterStyle=SoapParameterStyle.Wrapped, ResponseNamespace="http://AutodeskDM/Services/InformationService")]
        public Facility[] GetSystemFacilities()
        {
            object[] results = this.Invoke("GetSystemFacilities", new object[0]);
            return (Facility[])results[0];
        }
        /// <summary>
        /// Product counterpart of GetSystemFacilities.
        /// </summary>
        [SoapDocumentMethod("http://AutodeskDM/Services/InformationService/GetSystemProducts", ParameterStyle=SoapParameterStyle.Wrapped, RequestNamespace="http://AutodeskDM/Services/InformationService", 
            Use=SoapBindingUse.Literal, ResponseNamespace="http://AutodeskDM/Services/InformationService")]
        public Product[] GetSystemProducts()
        {
            // Empty argument array; index 0 is cast to Product objects.
            object[] results = this.Invoke("GetSystemProducts", new object[0]);
            return (Product[])results[0];
        }

        /// <summary>
        /// Forwards IWebService settings to the base proxy, matching every other proxy in the
        /// namespace.
        /// </summary>
        string IWebService.Url { get { return base.Url; } set { base.Url = value; } }
        int IWebService.Timeout { get { return base.Timeout; } set { base.Timeout = value; } }
        X509CertificateCollection IWebService.ClientCertificates { get { return base.ClientCertificates; } }
        bool IWebService.UseDefaultCredentials { get { return base.UseDefaultCredentials; } set { base.UseDefaultCredentials = value; } }
        ICredentials IWebService.Credentials { get { return base.Credentials; } set { base.Credentials = value; } }
        bool IWebService.RequireMtom { get { return base.RequireMtom; } set { base.RequireMtom = value; } }
    }
}
