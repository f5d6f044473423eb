namespace Autodesk.Connectivity.WebServices.FilestoreSvc {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Threading;
    using Microsoft.Web.Services3;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FilestoreServiceSoap", Namespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PropWriteReq[]))]
    [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class _FilestoreService : Microsoft.Web.Services3.WebServicesClientProtocol, IWebService, IWebServiceCurrentSecurityHeader {
        private System.EventHandler<Autodesk.Connectivity.WebServices.WebServiceInvokeEventArgs> PreInvokeCallback;
        
        private System.EventHandler<Autodesk.Connectivity.WebServices.WebServiceInvokeEventArgs> PostInvokeCallback;
        
        private bool m_allowInvokeEvents = true;
        
        public CompressionHeader CompressionHeaderValue;
        
        public FileTransferHeader FileTransferHeaderValue;
        
        private SecurityHeader m_securityHeader;

        private SecurityHeader m_securityHeaderInvokeValue;
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public _FilestoreService() {
            this.Url = "http://localhost/AutodeskDM/Services/Filestore/v19/FilestoreService.svc";
            WebServiceExtensionLoader.Instance.LoadExtensions();
        }

        public SecurityHeader SecurityHeader
        {
            get
            {
                return this.m_securityHeader;
            }
            set
            {
                this.m_securityHeader = value;
            }
        }

        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public SecurityHeader CurrentlySetSecurityHeader
        {
            get
            {
                return this.m_securityHeaderInvokeValue;
            }
        }

        public event EventHandler<WebServiceInvokeEventArgs> PreInvokeEvents
        {
            add
            {
                EventHandler<WebServiceInvokeEventArgs> oHandler = PreInvokeCallback;
                EventHandler<WebServiceInvokeEventArgs> oJustOld;
                do
                {
                    oJustOld = oHandler;
                    EventHandler<WebServiceInvokeEventArgs> oNewHandler = (EventHandler<WebServiceInvokeEventArgs>)Delegate.Combine(oJustOld, value);
                    oHandler = System.Threading.Interlocked.CompareExchange(ref PreInvokeCallback, oNewHandler, oJustOld);
                } while (oHandler != oJustOld);
            }
            remove
            {
                EventHandler<WebServiceInvokeEventArgs> oHandler = PreInvokeCallback;
                EventHandler<WebServiceInvokeEventArgs> oJustOld;
                do
                {
                    oJustOld = oHandler;
                    EventHandler<WebServiceInvokeEventArgs> oNewHandler = (EventHandler<WebServiceInvokeEventArgs>)Delegate.Remove(oJustOld, value);
                    oHandler = System.Threading.Interlocked.CompareExchange(ref PreInvokeCallback, oNewHandler, oJustOld);
                } while (oHandler != oJustOld);
            }
        }

        public event EventHandler<WebServiceInvokeEventArgs> PostInvokeEvents
        {
            add
            {
                EventHandler<WebServiceInvokeEventArgs> oHandler = PostInvokeCallback;
                EventHandler<WebServiceInvokeEventArgs> oJustOld;
                do
                {
                    oJustOld = oHandler;
                    EventHandler<WebServiceInvokeEventArgs> oNewHandler = (EventHandler<WebServiceInvokeEventArgs>)Delegate.Combine(oJustOld, value);
                    oHandler = System.Threading.Interlocked.CompareExchange(ref PostInvokeCallback, oNewHandler, oJustOld);
                } while (oHandler != oJustOld);
            }
            remove
            {
                EventHandler<WebServiceInvokeEventArgs> oHandler = PostInvokeCallback;
                EventHandler<WebServiceInvokeEventArgs> oJustOld;
                do
                {
                    oJustOld = oHandler;
                    EventHandler<WebServiceInvokeEventArgs> oNewHandler = (EventHandler<WebServiceInvokeEventArgs>)Delegate.Remove(oJustOld, value);
                    oHandler = System.Threading.Interlocked.CompareExchange(ref PostInvokeCallback, oNewHandler, oJustOld);
                } while (oHandler != oJustOld);
            }
        }

        public bool AllowInvokeEvents
        {
            get
            {
                return this.m_allowInvokeEvents;
            }
            set
            {
                this.m_allowInvokeEvents = value;
            }
        }

        public Autodesk.Connectivity.WebServicesTools.WebServiceManager WebServiceManager
        {
            get;
            internal set;
        }

        protected Object[] Invoke(String methodName, Object[] parameters)
        {
            SecurityHeader oPreviousValue = this.m_securityHeaderInvokeValue;

            if (this.m_securityHeader != null)
            {
                bool lockTaken = false;
                Object lockObj = this.m_securityHeader.LockObj;
                try
                {
                    Monitor.Enter(lockObj, ref lockTaken);

                    this.m_securityHeaderInvokeValue = new SecurityHeader();
                    this.m_securityHeaderInvokeValue.UserId = this.m_securityHeader.UserId;
                    this.m_securityHeaderInvokeValue.Ticket = this.m_securityHeader.Ticket;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(lockObj);
                    }
                }
            }
            else
            {
                this.m_securityHeaderInvokeValue = null;
            }

            Object[] oRet = null;

            WebServiceInvokeEventArgs args = new WebServiceInvokeEventArgs(Guid.NewGuid(), methodName, parameters);
            try
            {
                if ((this.m_allowInvokeEvents) && (PreInvokeCallback != null))
                {
                    PreInvokeCallback(this, args);
                }

                if ((this.m_allowInvokeEvents) && (WebServiceStaticEvents.HasPreEvents))
                {
                    WebServiceStaticEvents.FirePreEvent(this, args);
                }

                try
                {
                    oRet = base.Invoke(methodName, parameters);

                    args.ReturnValue = oRet;
                }
                catch (Exception ex)
                {
                    args.Exception = ex;
                }

                if ((this.m_allowInvokeEvents) && (WebServiceStaticEvents.HasPostEvents))
                {
                    WebServiceStaticEvents.FirePostEvent(this, args);
                }

                if ((this.m_allowInvokeEvents) && (PostInvokeCallback != null))
                {
                    PostInvokeCallback(this, args);
                }
            }
            finally
            {
                this.m_securityHeaderInvokeValue = oPreviousValue;
            }

            if (args.Exception != null)
            {
                throw args.Exception;
            }

            return args.ReturnValue;
        }

        internal Object[] Execute(String methodName, Object[] parameters, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs args)
        {            
            Object[] oRet = null;

            events.FireGetRestrictions(this, args);

            if (args.Restrictions.Count > 0)
            {
                throw new Connectivity.Extensibility.Framework.ExtensionException(Connectivity.Extensibility.Framework.ErrorCodes.RestrictionsFailed
                                                                                , String.Format("{0} : {1} : {2}", args.Restrictions[0].Source, args.Restrictions[0].ObjectName, args.Restrictions[0].Message)
                                                                                , args.Restrictions);
            }

            events.FirePre(this, args);

            Exception oException = null;
            try
            {
                oRet = this.Invoke(methodName, parameters);

                args.SetReturnValue(oRet, methodName);

                args.Status = EventStatus.SUCCESS;
            }
            catch (Exception ex)
            {
                oException = ex;

                args.Status = EventStatus.FAIL;
            }

            try
            {
                events.FirePost(this, args);
            }
            catch
            {
                // suppress exceptions - nothing we can do at this point...                
            }

            if (oException != null)
                throw oException;

            return oRet;
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("FileTransferHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.Out)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Filestore/1/22/2014/FilestoreService/DownloadFilePart", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("CompressionHeaderValue")]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] DownloadFilePart([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] downloadTicket, long firstByte, long lastByte, bool allowSync) {
            object[] results = this.Invoke("DownloadFilePart", new object[] {
                        downloadTicket,
                        firstByte,
                        lastByte,
                        allowSync});
            return ((byte[])(results[0]));
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public System.IAsyncResult BeginCopyFile(byte[] downloadTicket, bool allowSync, PropWriteReq[] writeReqs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CopyFile", new object[] {
                        downloadTicket,
                        allowSync,
                        writeReqs}, callback, asyncState);
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] EndCopyFile(System.IAsyncResult asyncResult, out PropWriteResults writeResults) {
            object[] results = this.EndInvoke(asyncResult);
            writeResults = ((PropWriteResults)(results[1]));
            return ((byte[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Filestore/1/22/2014/FilestoreService/CopyFile", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] CopyFile([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] downloadTicket, bool allowSync, PropWriteReq[] writeReqs, out PropWriteResults writeResults) {
            object[] results = this.Invoke("CopyFile", new object[] {
                        downloadTicket,
                        allowSync,
                        writeReqs});
            writeResults = ((PropWriteResults)(results[1]));
            return ((byte[])(results[0]));
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public System.IAsyncResult BeginDownloadFilePart(byte[] downloadTicket, long firstByte, long lastByte, bool allowSync, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DownloadFilePart", new object[] {
                        downloadTicket,
                        firstByte,
                        lastByte,
                        allowSync}, callback, asyncState);
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] EndDownloadFilePart(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public System.IAsyncResult BeginGetContentSourceDeepIndex(byte[] downloadTicket, byte[] relatedDownloadTickets, bool allowSync, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetContentSourceDeepIndex", new object[] {
                        downloadTicket,
                        relatedDownloadTickets,
                        allowSync}, callback, asyncState);
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] EndGetContentSourceDeepIndex(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Filestore/1/22/2014/FilestoreService/GetContentSourceDeepIndex", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetContentSourceDeepIndex([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] downloadTicket, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] relatedDownloadTickets, bool allowSync) {
            object[] results = this.Invoke("GetContentSourceDeepIndex", new object[] {
                        downloadTicket,
                        relatedDownloadTickets,
                        allowSync});
            return ((byte[])(results[0]));
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public System.IAsyncResult BeginGetContentSourceProperties(byte[] downloadTicket, bool allowSync, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetContentSourceProperties", new object[] {
                        downloadTicket,
                        allowSync}, callback, asyncState);
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] EndGetContentSourceProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Filestore/1/22/2014/FilestoreService/GetContentSourceProper" +
            "ties", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetContentSourceProperties([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] downloadTicket, bool allowSync) {
            object[] results = this.Invoke("GetContentSourceProperties", new object[] {
                        downloadTicket,
                        allowSync});
            return ((byte[])(results[0]));
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public System.IAsyncResult BeginGetContentSourcePropertyDefinitions(byte[] downloadTicket, bool allowSync, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetContentSourcePropertyDefinitions", new object[] {
                        downloadTicket,
                        allowSync}, callback, asyncState);
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public CtntSrcPropDef[] EndGetContentSourcePropertyDefinitions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CtntSrcPropDef[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Filestore/1/22/2014/FilestoreService/GetContentSourcePropert" +
            "yDefinitions", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CtntSrcPropDef[] GetContentSourcePropertyDefinitions([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] downloadTicket, bool allowSync) {
            object[] results = this.Invoke("GetContentSourcePropertyDefinitions", new object[] {
                        downloadTicket,
                        allowSync});
            return ((CtntSrcPropDef[])(results[0]));
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public System.IAsyncResult BeginGetContentSourceText(byte[] downloadTicket, bool allowSync, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetContentSourceText", new object[] {
                        downloadTicket,
                        allowSync}, callback, asyncState);
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public string EndGetContentSourceText(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Filestore/1/22/2014/FilestoreService/GetContentSourceText" +
            "", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetContentSourceText([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] downloadTicket, bool allowSync) {
            object[] results = this.Invoke("GetContentSourceText", new object[] {
                        downloadTicket,
                        allowSync});
            return ((string)(results[0]));
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public System.IAsyncResult BeginGetMaximumPartSize(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMaximumPartSize", new object[0], callback, asyncState);
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public long EndGetMaximumPartSize(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((long)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Filestore/1/22/2014/FilestoreService/GetMaximumPartSize", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long GetMaximumPartSize() {
            object[] results = this.Invoke("GetMaximumPartSize", new object[0]);
            return ((long)(results[0]));
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public System.IAsyncResult BeginGetRegisteredExternalFileUploaderNames(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRegisteredExternalFileUploaderNames", new object[0], callback, asyncState);
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public string[] EndGetRegisteredExternalFileUploaderNames(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Filestore/1/22/2014/FilestoreService/GetRegisteredExternalF" +
            "ileUploaderNames", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetRegisteredExternalFileUploaderNames() {
            object[] results = this.Invoke("GetRegisteredExternalFileUploaderNames", new object[0]);
            return ((string[])(results[0]));
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public System.IAsyncResult BeginUploadExternalFile(string externalUploaderName, NameValuePair[] properties, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UploadExternalFile", new object[] {
                        externalUploaderName,
                        properties}, callback, asyncState);
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] EndUploadExternalFile(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("FileTransferHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Filestore/1/22/2014/FilestoreService/UploadExternalFile", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] UploadExternalFile(string externalUploaderName, NameValuePair[] properties) {
            object[] results = this.Invoke("UploadExternalFile", new object[] {
                        externalUploaderName,
                        properties});
            return ((byte[])(results[0]));
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public System.IAsyncResult BeginUploadFilePart(byte[] filecontents, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UploadFilePart", new object[] {
                        filecontents}, callback, asyncState);
        }
        
        [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] EndUploadFilePart(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("FileTransferHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Filestore/1/22/2014/FilestoreService/UploadFilePart", RequestNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", ResponseNamespace="http://AutodeskDM/Filestore/Filestore/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] UploadFilePart([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] filecontents) {
            object[] results = this.Invoke("UploadFilePart", new object[] {
                        filecontents});
            return ((byte[])(results[0]));
        }
        
        string IWebService.Url 
        { 
            get
            { 
                return this.Url; 
            }
            set
            { 
                this.Url = value; 
            }
        }
        
        int IWebService.Timeout 
        { 
            get
            { 
                return this.Timeout; 
            }
            set
            { 
                this.Timeout = value; 
            }
        }
        
        System.Security.Cryptography.X509Certificates.X509CertificateCollection IWebService.ClientCertificates 
        { 
            get
            {
                return this.ClientCertificates;
            }
        }
    }
}
