namespace Autodesk.Connectivity.WebServices.KnowledgeLibrarySvc
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Diagnostics;
    using Microsoft.Web.Services3;
    using Autodesk.Connectivity.WebServicesTools;
    using Autodesk.Connectivity.Extensibility.Framework;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    [System.Web.Services.WebServiceBindingAttribute(Name="KnowledgeLibraryServiceSoap", Namespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/")]
    public abstract class _KnowledgeLibraryService : Microsoft.Web.Services3.WebServicesClientProtocol, IWebService, IWebServiceCurrentSecurityHeader
    {
        public SecurityHeader SecurityHeader
        {
            get
            {
                if (this.SecurityHeaderValue != null)
                {
                    return this.SecurityHeaderValue;
                }

                return this.m_securityHeader;
            }
            set
            {
                this.m_securityHeader = value;
            }
        }

        
        [BrowsableAttribute(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public SecurityHeader CurrentlySetSecurityHeader 
        {
            get 
            {
                return this.m_securityHeader;
            }
        }
        #region EventHandling
        EventHandler<WebServiceInvokeEventArgs> PreInvokeEventsInternal;
        public event EventHandler<WebServiceInvokeEventArgs> PreInvokeEvents
        {
            add
            {
                this.PreInvokeEventsInternal += value;
            }
            remove
            {
                this.PreInvokeEventsInternal -= value;
            }
        }
        EventHandler<WebServiceInvokeEventArgs> PostInvokeEventsInternal;
        public event EventHandler<WebServiceInvokeEventArgs> PostInvokeEvents
        {
            add
            {
                this.PostInvokeEventsInternal += value;
            }
            remove
            {
                this.PostInvokeEventsInternal -= value;
            }
        }

        private bool m_allowInvokeEvents = true;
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
        public WebServiceManager WebServiceManager { get; internal set; }
        #endregion

        [BrowsableAttribute(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public  _KnowledgeLibraryService()
        {
            this.Url = "http://localhost/AutodeskDM/Services/v19/KnowledgeLibraryService.svc";
            WebServiceExtensionLoader.Instance.LoadExtensions();
        }
        #region InvokeMethods
        protected object[] Invoke(string methodName, object[] parameters)
        {
            SecurityHeader securityHeaderSaved = this.m_securityHeaderInvokeValue;
            if ( this.m_securityHeader != null)
            {
                lock(this.m_securityHeader.LockObj)
                {
                    this.m_securityHeaderInvokeValue = new SecurityHeader();
                    this.m_securityHeaderInvokeValue.UserId = this.m_securityHeader.UserId;
                    this.m_securityHeaderInvokeValue.Ticket = this.m_securityHeader.Ticket;
                }
            }
            else
            {
                this.m_securityHeaderInvokeValue = null;
            }

            WebServiceInvokeEventArgs args = new WebServiceInvokeEventArgs(Guid.NewGuid(), methodName, parameters);
            try
            {
                if(this.m_allowInvokeEvents)
                {
                    if(this.PreInvokeEventsInternal != null)
                    {
                        this.PreInvokeEventsInternal.Invoke(this, args);
                    }
                }
   
                if(this.m_allowInvokeEvents && WebServiceStaticEvents.HasPreEvents)
                {
                    WebServiceStaticEvents.FirePreEvent(this, args);
                }

                object[] returnValue = null;
                try
                {
                    returnValue = base.Invoke(methodName, parameters);
                    args.ReturnValue = returnValue;
                }
                catch ( Exception e)
                {
                    args.Exception = e;
                }

                if(this.m_allowInvokeEvents && WebServiceStaticEvents.HasPostEvents)
                {
                    WebServiceStaticEvents.FirePostEvent(this, args);
                }

                if(this.m_allowInvokeEvents)
                {
                    if (this.PostInvokeEventsInternal != null)
                    {
                        this.PostInvokeEventsInternal.Invoke(this, args);
                    }                    
                }
            }
            finally
            {
                this.m_securityHeaderInvokeValue = securityHeaderSaved;
            }
            if ( args.Exception != null)
            {
                throw args.Exception;
            }
            return args.ReturnValue;
        }

        internal object[] Execute(string methodName, object[] parameters, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs args)
        {
            events.FireGetRestrictions(this, args);
            if (args.Restrictions.Count > 0)
            {
                throw new ExtensionException(ErrorCodes.CommandNotAllowed, string.Format("{0} : {1} : {2}", args.Restrictions[0].Source, args.Restrictions[0].ObjectName, args.Restrictions[0].Message), args.Restrictions);
            }

            object[] returnValue = null;            

            events.FirePre(this, args);
            Exception executedException = null;
            try
            {
                returnValue = this.Invoke(methodName, parameters);
                args.SetReturnValue(returnValue, methodName);
                args.Status = EventStatus.SUCCESS;
            }
            catch ( Exception ex)
            {
                executedException = ex;
                args.Status = EventStatus.FAIL;
            }

            try
            {
                events.FirePost(this, args);
            }
            catch
            {
                
            }

            if ( executedException != null)
            {
                throw executedException;
            }

            return returnValue;
        }
        #endregion
        #region SecurityHeader
        public SecurityHeader SecurityHeaderValue
        {
            get
            {
                if(this.m_securityHeaderInvokeValue!=null)
                {
                    return this.m_securityHeaderInvokeValue;
                }

                return this.m_securityHeader;
            }
            set
            {
                if(this.m_securityHeaderInvokeValue==null)
                {
                    this.m_securityHeaderInvokeValue = value;
                }
                else
                {
                    this.m_securityHeaderInvokeValue.UserId = value.UserId;
                    this.m_securityHeaderInvokeValue.Ticket = value.Ticket;
                }

                if ( this.m_securityHeader == null)
                {
                    this.m_securityHeader = this.m_securityHeaderInvokeValue;
                }
                else
                {
                    lock( this.m_securityHeader.LockObj)
                    {
                        this.m_securityHeader.UserId = this.m_securityHeaderInvokeValue.UserId;
                        this.m_securityHeader.Ticket = this.m_securityHeaderInvokeValue.Ticket;
                    }
                }
            }
        }

        private SecurityHeader m_securityHeader;
        private SecurityHeader m_securityHeaderInvokeValue;
        #endregion

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/KnowledgeLibraryService/A" +
            "ddKnowledgeLibrary", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]

        public KnowledgeLibrary AddKnowledgeLibrary(string libraryName, System.Guid libraryGuid, string partitionId) 
        {
            object[] results = this.Invoke("AddKnowledgeLibrary", new object[] {libraryName, libraryGuid, partitionId});
            return ((KnowledgeLibrary)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/KnowledgeLibraryService/A" +
            "ddLibraryPartition", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]

        public void AddLibraryPartition(string partitionId, string partitionDisplayName) 
        {
            this.Invoke("AddLibraryPartition", new object[] {partitionId, partitionDisplayName});
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/KnowledgeLibraryService/A" +
            "ddLibraryPartitionUpdateAssociation", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]

        public void AddLibraryPartitionUpdateAssociation(string fromPartitionId, string toPartitionId) 
        {
            this.Invoke("AddLibraryPartitionUpdateAssociation", new object[] {fromPartitionId, toPartitionId});
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public System.IAsyncResult BeginAddKnowledgeLibrary(string libraryName, System.Guid libraryGuid, string partitionId, System.AsyncCallback callback, object asyncState) 
        {
            return this.BeginInvoke("AddKnowledgeLibrary", new object[] {libraryName, libraryGuid, partitionId}, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public System.IAsyncResult BeginAddLibraryPartition(string partitionId, string partitionDisplayName, System.AsyncCallback callback, object asyncState) 
        {
            return this.BeginInvoke("AddLibraryPartition", new object[] {partitionId, partitionDisplayName}, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public System.IAsyncResult BeginAddLibraryPartitionUpdateAssociation(string fromPartitionId, string toPartitionId, System.AsyncCallback callback, object asyncState) 
        {
            return this.BeginInvoke("AddLibraryPartitionUpdateAssociation", new object[] {fromPartitionId, toPartitionId}, callback, asyncState);
        }



        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public System.IAsyncResult BeginDeleteLibraryById(long libraryId, System.AsyncCallback callback, object asyncState) 
        {
            return this.BeginInvoke("DeleteLibraryById", new object[] {libraryId}, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public System.IAsyncResult BeginDeleteLibraryByName(string libraryName, System.AsyncCallback callback, object asyncState) 
        {
            return this.BeginInvoke("DeleteLibraryByName", new object[] {libraryName}, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public System.IAsyncResult BeginFindKnowledgeLibraries(System.Guid[] libguids, string partitionId, System.AsyncCallback callback, object asyncState) 
        {
            return this.BeginInvoke("FindKnowledgeLibraries", new object[] {libguids, partitionId}, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public System.IAsyncResult BeginFindKnowledgeLibrariesByIds(long[] ids, System.AsyncCallback callback, object asyncState) 
        {
            return this.BeginInvoke("FindKnowledgeLibrariesByIds", new object[] {ids}, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public System.IAsyncResult BeginFindKnowledgeLibrariesByNames(string[] libnames, System.AsyncCallback callback, object asyncState) 
        {
            return this.BeginInvoke("FindKnowledgeLibrariesByNames", new object[] {libnames}, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public System.IAsyncResult BeginFindKnowledgeLibrariesByPartitionId(string partitionId, System.AsyncCallback callback, object asyncState) 
        {
            return this.BeginInvoke("FindKnowledgeLibrariesByPartitionId", new object[] {partitionId}, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public System.IAsyncResult BeginGetAllKnowledgeLibraries(System.AsyncCallback callback, object asyncState) 
        {
            return this.BeginInvoke("GetAllKnowledgeLibraries", new object[0], callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public System.IAsyncResult BeginGetAllLibraryPartitions(System.AsyncCallback callback, object asyncState) 
        {
            return this.BeginInvoke("GetAllLibraryPartitions", new object[0], callback, asyncState);
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public System.IAsyncResult BeginGetSiteCompatibilityWithKnowledgeLibrary(string libName, System.AsyncCallback callback, object asyncState) 
        {
            return this.BeginInvoke("GetSiteCompatibilityWithKnowledgeLibrary", new object[] {libName}, callback, asyncState);
        }





        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/KnowledgeLibraryService/D" +
            "eleteLibraryById", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
       
        public void DeleteLibraryById(long libraryId) 
        {
            this.Invoke("DeleteLibraryById", new object[] {libraryId});
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/KnowledgeLibraryService/D" +
            "eleteLibraryByName", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteLibraryByName(string libraryName) 
        {
            this.Invoke("DeleteLibraryByName", new object[] {libraryName});
        }



        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public KnowledgeLibrary EndAddKnowledgeLibrary(System.IAsyncResult asyncResult) 
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((KnowledgeLibrary)(results[0]));
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public void EndAddLibraryPartition(System.IAsyncResult asyncResult) 
        {
            this.EndInvoke(asyncResult);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public void EndAddLibraryPartitionUpdateAssociation(System.IAsyncResult asyncResult) 
        {
            this.EndInvoke(asyncResult);
        }



        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public void EndDeleteLibraryById(System.IAsyncResult asyncResult) 
        {
            this.EndInvoke(asyncResult);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public void EndDeleteLibraryByName(System.IAsyncResult asyncResult) 
        {
            this.EndInvoke(asyncResult);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public KnowledgeLibrary[] EndFindKnowledgeLibraries(System.IAsyncResult asyncResult) 
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((KnowledgeLibrary[])(results[0]));
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public KnowledgeLibrary[] EndFindKnowledgeLibrariesByIds(System.IAsyncResult asyncResult) 
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((KnowledgeLibrary[])(results[0]));
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public KnowledgeLibrary[] EndFindKnowledgeLibrariesByNames(System.IAsyncResult asyncResult) 
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((KnowledgeLibrary[])(results[0]));
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public KnowledgeLibrary[] EndFindKnowledgeLibrariesByPartitionId(System.IAsyncResult asyncResult) 
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((KnowledgeLibrary[])(results[0]));
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public KnowledgeLibrary[] EndGetAllKnowledgeLibraries(System.IAsyncResult asyncResult) 
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((KnowledgeLibrary[])(results[0]));
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public LibraryPartition[] EndGetAllLibraryPartitions(System.IAsyncResult asyncResult) 
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((LibraryPartition[])(results[0]));
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public SiteCompat EndGetSiteCompatibilityWithKnowledgeLibrary(System.IAsyncResult asyncResult) 
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((SiteCompat)(results[0]));
        }



        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/KnowledgeLibraryService/F" +
            "indKnowledgeLibraries", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public KnowledgeLibrary[] FindKnowledgeLibraries(System.Guid[] libguids, string partitionId) 
        {
            object[] results = this.Invoke("FindKnowledgeLibraries", new object[] {libguids, partitionId});
            return ((KnowledgeLibrary[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/KnowledgeLibraryService/F" +
            "indKnowledgeLibrariesByIds", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public KnowledgeLibrary[] FindKnowledgeLibrariesByIds(long[] ids) 
        {
            object[] results = this.Invoke("FindKnowledgeLibrariesByIds", new object[] {ids});
            return ((KnowledgeLibrary[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/KnowledgeLibraryService/F" +
            "indKnowledgeLibrariesByNames", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public KnowledgeLibrary[] FindKnowledgeLibrariesByNames(string[] libnames) 
        {
            object[] results = this.Invoke("FindKnowledgeLibrariesByNames", new object[] {libnames});
            return ((KnowledgeLibrary[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/KnowledgeLibraryService/F" +
            "indKnowledgeLibrariesByPartitionId", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public KnowledgeLibrary[] FindKnowledgeLibrariesByPartitionId(string partitionId) 
        {
            object[] results = this.Invoke("FindKnowledgeLibrariesByPartitionId", new object[] {partitionId});
            return ((KnowledgeLibrary[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/KnowledgeLibraryService/G" +
            "etAllKnowledgeLibraries", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public KnowledgeLibrary[] GetAllKnowledgeLibraries() 
        {
            object[] results = this.Invoke("GetAllKnowledgeLibraries", new object[0]);
            return ((KnowledgeLibrary[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/KnowledgeLibraryService/G" +
            "etAllLibraryPartitions", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LibraryPartition[] GetAllLibraryPartitions() 
        {
            object[] results = this.Invoke("GetAllLibraryPartitions", new object[0]);
            return ((LibraryPartition[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/KnowledgeLibraryService/G" +
            "etSiteCompatibilityWithKnowledgeLibrary", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SiteCompat GetSiteCompatibilityWithKnowledgeLibrary(string libName) 
        {
            object[] results = this.Invoke("GetSiteCompatibilityWithKnowledgeLibrary", new object[] {libName});
            return ((SiteCompat)(results[0]));
        }


        string IWebService.Url
        {
            get { return base.Url; }
            set { base.Url = value; }
        }

        int IWebService.Timeout
        {
            get { return base.Timeout; }
            set { base.Timeout = value; }
        }

        System.Security.Cryptography.X509Certificates.X509CertificateCollection IWebService.ClientCertificates
        {
            get { return base.ClientCertificates; }
        }
    }
    
}
