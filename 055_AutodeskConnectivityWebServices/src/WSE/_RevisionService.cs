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
    [System.Web.Services.WebServiceBindingAttribute(Name="RevisionServiceSoap", Namespace="http://AutodeskDM/Services/Revision/1/22/2015/")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed class _RevisionService : WebServiceWithSecurityHeader, Autodesk.Connectivity.WebServices.WSE.IRevisionServiceWebService, Autodesk.Connectivity.WebServices.WSE.IWebService, Autodesk.Connectivity.WebServices.WSE.IWebServiceCurrentSecurityHeader, Autodesk.Connectivity.WebServices.IRevisionService {
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public _RevisionService() {
            this.Url = "http://localhost/AutodeskDM/Services/v21/RevisionService.svc";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Revision/1/22/2015/RevisionService/AddRevisionDefinition" +
            "", RequestNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public RevDef AddRevisionDefinition(string name, string descr, char separator, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments) {
            object[] results = this.Invoke("AddRevisionDefinition", new object[] {
                        name,
                        descr,
                        separator,
                        primarySeqId,
                        secondarySeqId,
                        tertiarySeqId,
                        comments});
            return ((RevDef)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Revision/1/22/2015/RevisionService/AddRevisionDefinitionA" +
            "ndSequence", RequestNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public RevDefInfo AddRevisionDefinitionAndSequence(string defName, string defDescription, char delimiter, string seqName, string[] labels, int startIndex) {
            object[] results = this.Invoke("AddRevisionDefinitionAndSequence", new object[] {
                        defName,
                        defDescription,
                        delimiter,
                        seqName,
                        labels,
                        startIndex});
            return ((RevDefInfo)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Revision/1/22/2015/RevisionService/AddRevisionSequence" +
            "", RequestNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public RevSeq AddRevisionSequence(string name, string[] labels, int startIndex) {
            object[] results = this.Invoke("AddRevisionSequence", new object[] {
                        name,
                        labels,
                        startIndex});
            return ((RevSeq)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Revision/1/22/2015/RevisionService/DeleteRevisionDefinit" +
            "ion", RequestNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void DeleteRevisionDefinition(long revDefId) {
            this.Invoke("DeleteRevisionDefinition", new object[] {
                        revDefId});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Revision/1/22/2015/RevisionService/DeleteRevisionSequen" +
            "ces", RequestNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void DeleteRevisionSequences(long[] revSeqIds) {
            this.Invoke("DeleteRevisionSequences", new object[] {
                        revSeqIds});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Revision/1/22/2015/RevisionService/GetAllRevisionDefiniti" +
            "onInfo", RequestNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public RevDefInfo GetAllRevisionDefinitionInfo() {
            object[] results = this.Invoke("GetAllRevisionDefinitionInfo", new object[0]);
            return ((RevDefInfo)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Revision/1/22/2015/RevisionService/GetNextRevisionNumbe" +
            "rsByMasterIds", RequestNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public StringArray[] GetNextRevisionNumbersByMasterIds(long[] masterIds, long[] revDefIds) {
            object[] results = this.Invoke("GetNextRevisionNumbersByMasterIds", new object[] {
                        masterIds,
                        revDefIds});
            return ((StringArray[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Revision/1/22/2015/RevisionService/GetRevisionDefinit" +
            "ionDeleteRestrictionsById", RequestNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public BhvDelRestric[] GetRevisionDefinitionDeleteRestrictionsById(long revDefId) {
            object[] results = this.Invoke("GetRevisionDefinitionDeleteRestrictionsById", new object[] {
                        revDefId});
            return ((BhvDelRestric[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Revision/1/22/2015/RevisionService/GetRevisionDefinit" +
            "ionIdsByMasterIds", RequestNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public long[] GetRevisionDefinitionIdsByMasterIds(long[] masterIds) {
            object[] results = this.Invoke("GetRevisionDefinitionIdsByMasterIds", new object[] {
                        masterIds});
            return ((long[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Revision/1/22/2015/RevisionService/GetRevisionDefinit" +
            "ionInfoByIds", RequestNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public RevDefInfo GetRevisionDefinitionInfoByIds(long[] revDefIds) {
            object[] results = this.Invoke("GetRevisionDefinitionInfoByIds", new object[] {
                        revDefIds});
            return ((RevDefInfo)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Revision/1/22/2015/RevisionService/UpdateRevisionDefin" +
            "ition", RequestNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public RevDef UpdateRevisionDefinition(long revDefId, string name, string descr, char delimiter, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments) {
            object[] results = this.Invoke("UpdateRevisionDefinition", new object[] {
                        revDefId,
                        name,
                        descr,
                        delimiter,
                        primarySeqId,
                        secondarySeqId,
                        tertiarySeqId,
                        comments});
            return ((RevDef)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Revision/1/22/2015/RevisionService/UpdateRevisionSequen" +
            "ce", RequestNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Revision/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public RevSeq UpdateRevisionSequence(long revSeqenceId, string name, string[] labels, int startIndex) {
            object[] results = this.Invoke("UpdateRevisionSequence", new object[] {
                        revSeqenceId,
                        name,
                        labels,
                        startIndex});
            return ((RevSeq)(results[0]));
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
