#pragma warning disable 1591

namespace Autodesk.Connectivity.WebServices.WSE {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Web.Services.WebServiceBindingAttribute(Name="KnowledgeLibraryServiceSoap", Namespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/")]
    internal sealed class _KnowledgeLibraryService : WebServiceWithSecurityHeader, IKnowledgeLibraryServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IKnowledgeLibraryService {
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public _KnowledgeLibraryService() {
            this.Url = "http://localhost/AutodeskDM/Services/v21/KnowledgeLibraryService.svc";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/KnowledgeLibraryService/AddK" +
            "nowledgeLibrary", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public KnowledgeLibrary AddKnowledgeLibrary(string libraryName, System.Guid libraryGuid, string partitionId) {
            object[] results = this.Invoke("AddKnowledgeLibrary", new object[] {
                        libraryName,
                        libraryGuid,
                        partitionId});
            return ((KnowledgeLibrary)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/KnowledgeLibraryService/AddL" +
            "ibraryPartition", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddLibraryPartition(string partitionId, string partitionDisplayName) {
            this.Invoke("AddLibraryPartition", new object[] {
                        partitionId,
                        partitionDisplayName});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/KnowledgeLibraryService/AddL" +
            "ibraryPartitionUpdateAssociation", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddLibraryPartitionUpdateAssociation(string fromPartitionId, string toPartitionId) {
            this.Invoke("AddLibraryPartitionUpdateAssociation", new object[] {
                        fromPartitionId,
                        toPartitionId});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/KnowledgeLibraryService/Delet" +
            "eLibraryById", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteLibraryById(long libraryId) {
            this.Invoke("DeleteLibraryById", new object[] {
                        libraryId});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/KnowledgeLibraryService/Delet" +
            "eLibraryByName", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteLibraryByName(string libraryName) {
            this.Invoke("DeleteLibraryByName", new object[] {
                        libraryName});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/KnowledgeLibraryService/FindK" +
            "nowledgeLibraries", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public KnowledgeLibrary[] FindKnowledgeLibraries(System.Guid[] libguids, string partitionId) {
            object[] results = this.Invoke("FindKnowledgeLibraries", new object[] {
                        libguids,
                        partitionId});
            return ((KnowledgeLibrary[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/KnowledgeLibraryService/FindK" +
            "nowledgeLibrariesByIds", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public KnowledgeLibrary[] FindKnowledgeLibrariesByIds(long[] ids) {
            object[] results = this.Invoke("FindKnowledgeLibrariesByIds", new object[] {
                        ids});
            return ((KnowledgeLibrary[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/KnowledgeLibraryService/FindK" +
            "nowledgeLibrariesByNames", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public KnowledgeLibrary[] FindKnowledgeLibrariesByNames(string[] libnames) {
            object[] results = this.Invoke("FindKnowledgeLibrariesByNames", new object[] {
                        libnames});
            return ((KnowledgeLibrary[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/KnowledgeLibraryService/FindK" +
            "nowledgeLibrariesByPartitionId", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public KnowledgeLibrary[] FindKnowledgeLibrariesByPartitionId(string partitionId) {
            object[] results = this.Invoke("FindKnowledgeLibrariesByPartitionId", new object[] {
                        partitionId});
            return ((KnowledgeLibrary[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/KnowledgeLibraryService/GetA" +
            "llKnowledgeLibraries", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public KnowledgeLibrary[] GetAllKnowledgeLibraries() {
            object[] results = this.Invoke("GetAllKnowledgeLibraries", new object[0]);
            return ((KnowledgeLibrary[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/KnowledgeLibraryService/GetA" +
            "llLibraryPartitions", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LibraryPartition[] GetAllLibraryPartitions() {
            object[] results = this.Invoke("GetAllLibraryPartitions", new object[0]);
            return ((LibraryPartition[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/KnowledgeLibraryService/GetS" +
            "iteCompatibilityWithKnowledgeLibrary", RequestNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeLibrary/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SiteCompat GetSiteCompatibilityWithKnowledgeLibrary(string libName) {
            object[] results = this.Invoke("GetSiteCompatibilityWithKnowledgeLibrary", new object[] {
                        libName});
            return ((SiteCompat)(results[0]));
        }
        
        /// <remarks/>
        string IWebService.Url {
            get {
                return this.Url;
            }
            set {
                this.Url = value;
            }
        }
        
        /// <remarks/>
        int IWebService.Timeout {
            get {
                return this.Timeout;
            }
            set {
                this.Timeout = value;
            }
        }
        
        /// <remarks/>
        System.Security.Cryptography.X509Certificates.X509CertificateCollection IWebService.ClientCertificates {
            get {
                return this.ClientCertificates;
            }
        }
        
        /// <remarks/>
        bool IWebService.UseDefaultCredentials {
            get {
                return this.UseDefaultCredentials;
            }
            set {
                this.UseDefaultCredentials = value;
            }
        }
        
        /// <remarks/>
        System.Net.ICredentials IWebService.Credentials {
            get {
                return this.Credentials;
            }
            set {
                this.Credentials = value;
            }
        }
        
        /// <remarks/>
        bool IWebService.RequireMtom {
            get {
                return this.RequireMtom;
            }
            set {
                this.RequireMtom = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Web.Services.WebServiceBindingAttribute(Name="JobServiceSoap", Namespace="http://AutodeskDM/Services/Job/1/22/2015/")]
    internal sealed class _JobService : WebServiceWithSecurityHeader, IJobServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IJobService {
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public _JobService() {
            this.Url = "http://localhost/AutodeskDM/Services/v21/JobService.svc";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Job/1/22/2015/JobService/AddJob", RequestNamespace="http://AutodeskDM/Services/Job/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Job/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Job AddJob(string type, string desc, JobParam[] paramArray, int priority) {
            object[] results = this.Invoke("AddJob", new object[] {
                        type,
                        desc,
                        paramArray,
                        priority});
            return ((Job)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Job/1/22/2015/JobService/DeleteJobById", RequestNamespace="http://AutodeskDM/Services/Job/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Job/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteJobById(long id) {
            this.Invoke("DeleteJobById", new object[] {
                        id});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Job/1/22/2015/JobService/EnableChangeObservation", RequestNamespace="http://AutodeskDM/Services/Job/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Job/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void EnableChangeObservation(string type, string desc, bool enabled) {
            this.Invoke("EnableChangeObservation", new object[] {
                        type,
                        desc,
                        enabled});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Job/1/22/2015/JobService/GetJobQueueEnabled", RequestNamespace="http://AutodeskDM/Services/Job/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Job/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetJobQueueEnabled() {
            object[] results = this.Invoke("GetJobQueueEnabled", new object[0]);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Job/1/22/2015/JobService/GetJobsByDate", RequestNamespace="http://AutodeskDM/Services/Job/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Job/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Job[] GetJobsByDate(int maxCount, System.DateTime startDate) {
            object[] results = this.Invoke("GetJobsByDate", new object[] {
                        maxCount,
                        startDate});
            return ((Job[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Job/1/22/2015/JobService/ReserveNextJob", RequestNamespace="http://AutodeskDM/Services/Job/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Job/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Job ReserveNextJob(string[] jobTypes, string clientName) {
            object[] results = this.Invoke("ReserveNextJob", new object[] {
                        jobTypes,
                        clientName});
            return ((Job)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Job/1/22/2015/JobService/SetJobQueueEnabled", RequestNamespace="http://AutodeskDM/Services/Job/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Job/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetJobQueueEnabled(bool enabled) {
            this.Invoke("SetJobQueueEnabled", new object[] {
                        enabled});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Job/1/22/2015/JobService/UnReserveJobById", RequestNamespace="http://AutodeskDM/Services/Job/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Job/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Job UnReserveJobById(long id) {
            object[] results = this.Invoke("UnReserveJobById", new object[] {
                        id});
            return ((Job)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Job/1/22/2015/JobService/UnReserveJobsByClientName", RequestNamespace="http://AutodeskDM/Services/Job/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Job/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UnReserveJobsByClientName(string clientName) {
            this.Invoke("UnReserveJobsByClientName", new object[] {
                        clientName});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Job/1/22/2015/JobService/UpdateJobFailure", RequestNamespace="http://AutodeskDM/Services/Job/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Job/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateJobFailure(long id, string statusMsg) {
            this.Invoke("UpdateJobFailure", new object[] {
                        id,
                        statusMsg});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Job/1/22/2015/JobService/UpdateJobSuccess", RequestNamespace="http://AutodeskDM/Services/Job/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Job/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateJobSuccess(long id) {
            this.Invoke("UpdateJobSuccess", new object[] {
                        id});
        }
        
        /// <remarks/>
        string IWebService.Url {
            get {
                return this.Url;
            }
            set {
                this.Url = value;
            }
        }
        
        /// <remarks/>
        int IWebService.Timeout {
            get {
                return this.Timeout;
            }
            set {
                this.Timeout = value;
            }
        }
        
        /// <remarks/>
        System.Security.Cryptography.X509Certificates.X509CertificateCollection IWebService.ClientCertificates {
            get {
                return this.ClientCertificates;
            }
        }
        
        /// <remarks/>
        bool IWebService.UseDefaultCredentials {
            get {
                return this.UseDefaultCredentials;
            }
            set {
                this.UseDefaultCredentials = value;
            }
        }
        
        /// <remarks/>
        System.Net.ICredentials IWebService.Credentials {
            get {
                return this.Credentials;
            }
            set {
                this.Credentials = value;
            }
        }
        
        /// <remarks/>
        bool IWebService.RequireMtom {
            get {
                return this.RequireMtom;
            }
            set {
                this.RequireMtom = value;
            }
        }
    }
}

#pragma warning restore 1591
