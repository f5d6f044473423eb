namespace Autodesk.Connectivity.WebServices.WSE
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using Autodesk.Connectivity.WebServices;
    using Microsoft.Web.Services3;
    using Microsoft.Web.Services3.Design;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.BrowsableAttribute(false)]
    [System.Web.Services.WebServiceBindingAttribute(Name="ReplicationServiceSoap", Namespace="http://AutodeskDM/Services/Replication/1/22/2015/")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed class _ReplicationService : WebServiceWithSecurityHeader, Autodesk.Connectivity.WebServices.WSE.IReplicationServiceWebService, Autodesk.Connectivity.WebServices.WSE.IWebService, Autodesk.Connectivity.WebServices.WSE.IWebServiceCurrentSecurityHeader, Autodesk.Connectivity.WebServices.IReplicationService {
        private KnowledgeLibraryHeader knowledgeLibraryHeaderValueField;
        
        public KnowledgeLibraryHeader KnowledgeLibraryHeaderValue {
            get {
                return this.knowledgeLibraryHeaderValueField;
            }
            set {
                this.knowledgeLibraryHeaderValueField = value;
            }
        }
        
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public _ReplicationService() {
            this.Url = "http://localhost/AutodeskDM/Services/v21/ReplicationService.svc";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Replication/1/22/2015/ReplicationService/GetAllWorkgroups" +
            "", RequestNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Wkgrp[] GetAllWorkgroups() {
            object[] results = this.Invoke("GetAllWorkgroups", new object[0]);
            return ((Wkgrp[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Replication/1/22/2015/ReplicationService/GetDatabaseOwnersh" +
            "ip", RequestNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        public DbOwn GetDatabaseOwnership(DatabaseType dbType) {
            object[] results = this.Invoke("GetDatabaseOwnership", new object[] {
                        dbType});
            return ((DbOwn)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Replication/1/22/2015/ReplicationService/GetDefaultLeaseD" +
            "uration", RequestNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public int GetDefaultLeaseDuration() {
            object[] results = this.Invoke("GetDefaultLeaseDuration", new object[0]);
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Replication/1/22/2015/ReplicationService/GetLocalWorkgroup" +
            "", RequestNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Wkgrp GetLocalWorkgroup() {
            object[] results = this.Invoke("GetLocalWorkgroup", new object[0]);
            return ((Wkgrp)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Replication/1/22/2015/ReplicationService/GetOwnershipByE" +
            "ntityId", RequestNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public EntOwn[] GetOwnershipByEntityId(long[] entityIDs) {
            object[] results = this.Invoke("GetOwnershipByEntityId", new object[] {
                        entityIDs});
            return ((EntOwn[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Replication/1/22/2015/ReplicationService/GetReplicat" +
            "ingWorkgroupsByDatabaseType", RequestNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        public Wkgrp[] GetReplicatingWorkgroupsByDatabaseType(DatabaseType dbType) {
            object[] results = this.Invoke("GetReplicatingWorkgroupsByDatabaseType", new object[] {
                        dbType});
            return ((Wkgrp[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Replication/1/22/2015/ReplicationService/GetWorkgroupB" +
            "yDatabaseServer", RequestNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Wkgrp GetWorkgroupByDatabaseServer(string dbServer) {
            object[] results = this.Invoke("GetWorkgroupByDatabaseServer", new object[] {
                        dbServer});
            return ((Wkgrp)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Replication/1/22/2015/ReplicationService/GetWorkgroupsB" +
            "yDatabaseType", RequestNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Wkgrp[] GetWorkgroupsByDatabaseType(DatabaseType dbType) {
            object[] results = this.Invoke("GetWorkgroupsByDatabaseType", new object[] {
                        dbType});
            return ((Wkgrp[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Replication/1/22/2015/ReplicationService/SetDefaultLeaseD" +
            "uration", RequestNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void SetDefaultLeaseDuration(int leaseDurationInMinutes) {
            this.Invoke("SetDefaultLeaseDuration", new object[] {
                        leaseDurationInMinutes});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Replication/1/22/2015/ReplicationService/TransferDataba" +
            "seOwnership", RequestNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void TransferDatabaseOwnership(DatabaseType dbType, long transferToWorkgroupID, int leaseDurationInMinutes) {
            this.Invoke("TransferDatabaseOwnership", new object[] {
                        dbType,
                        transferToWorkgroupID,
                        leaseDurationInMinutes});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Replication/1/22/2015/ReplicationService/TransferEntityGro" +
            "upOwnership", RequestNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Replication/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public XferStatus[] TransferEntityGroupOwnership(long transferToWorkgroupID, LongArray[] entityIDGroups, int leaseDurationInMinutes) {
            object[] results = this.Invoke("TransferEntityGroupOwnership", new object[] {
                        transferToWorkgroupID,
                        entityIDGroups,
                        leaseDurationInMinutes});
            return ((XferStatus[])(results[0]));
        }
        
        string Autodesk.Connectivity.WebServices.WSE.IWebService.Url {
            get {
                return base.Url;
            }
            set {
                base.Url = value;
            }
        }
        
        int Autodesk.Connectivity.WebServices.WSE.IWebService.Timeout {
            get {
                return base.Timeout;
            }
            set {
                base.Timeout = value;
            }
        }
        
        System.Security.Cryptography.X509Certificates.X509CertificateCollection Autodesk.Connectivity.WebServices.WSE.IWebService.ClientCertificates {
            get {
                return base.ClientCertificates;
            }
        }
        
        bool Autodesk.Connectivity.WebServices.WSE.IWebService.UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
            }
        }
        
        System.Net.ICredentials Autodesk.Connectivity.WebServices.WSE.IWebService.Credentials {
            get {
                return base.Credentials;
            }
            set {
                base.Credentials = value;
            }
        }
        
        bool Autodesk.Connectivity.WebServices.WSE.IWebService.RequireMtom {
            get {
                return base.RequireMtom;
            }
            set {
                base.RequireMtom = value;
            }
        }
    }
}
