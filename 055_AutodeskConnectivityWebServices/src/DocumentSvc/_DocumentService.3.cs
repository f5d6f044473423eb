#pragma warning disable 1591

namespace Autodesk.Connectivity.WebServices.DocumentSvc {
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.ComponentModel;
    


    public abstract partial class _DocumentService : Microsoft.Web.Services3.WebServicesClientProtocol, IWebService, IWebServiceCurrentSecurityHeader {
        
        /// <summary>
        /// The action string is split across two literals that join into one value ending in the
        /// method's own name, and that joined value is the SOAP action sent, so editing either half
        /// changes what the service receives. Wrapped style puts the arguments inside a request
        /// element named after the method, with each child named after a C# parameter, so renaming
        /// fileIds would rename the element on the wire.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetContentSource" +
            "IdsByFileIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public long[] GetContentSourceIdsByFileIds(long[] fileIds) {
            // The string passed to Invoke must equal this method's C# name, because the base class
            // locates the attributes above through it; the one-element object array carries
            // fileIds in declaration order.
            object[] results = this.Invoke("GetContentSourceIdsByFileIds", new object[] {
                        fileIds});
            // Invoke puts the return value at index 0; if the deserialized value is null, the cast
            // to long[] yields null rather than an empty array.
            return ((long[])(results[0]));
        }
        
        /// <summary>
        /// The SoapHeaderAttribute names the instance member SecurityHeaderValue, whose value at
        /// call time the framework writes into the SOAP header of this request, as it does for
        /// every method here.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetDesignVisuali" +
            "zationAttachmentsByFileMasterIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FileAssocArray[] GetDesignVisualizationAttachmentsByFileMasterIds(long[] fileMasterIds) {
            // fileMasterIds goes into the argument array unchanged; the proxy checks neither null
            // nor empty input and leaves both to the serializer and the service.
            object[] results = this.Invoke("GetDesignVisualizationAttachmentsByFileMasterIds", new object[] {
                        fileMasterIds});
            // If element 0 were of another type, this cast would throw InvalidCastException
            // instead of returning a partial result.
            return ((FileAssocArray[])(results[0]));
        }
        
        /// <summary>
        /// Has the same request shape as GetDownloadTicketsByMasterIds below: both send one long
        /// array and expect ByteArray[]. Only the action string, the request element name and the
        /// id element name differ, so nothing on the client tells the two kinds of id apart.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetDownloadTicket" +
            "sByFileIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public ByteArray[] GetDownloadTicketsByFileIds(long[] fileIds) {
            // Boxes nothing: the array reference itself becomes the single argument.
            object[] results = this.Invoke("GetDownloadTicketsByFileIds", new object[] {
                        fileIds});
            // The deserialized ByteArray[] is returned with no further processing.
            return ((ByteArray[])(results[0]));
        }
        
        /// <summary>
        /// Mirror of GetDownloadTicketsByFileIds; here the wire element for the ids is masterIds,
        /// taken from the parameter name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetDownloadTicket" +
            "sByMasterIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public ByteArray[] GetDownloadTicketsByMasterIds(long[] masterIds) {
            // Argument array has one element, matching the one declared parameter.
            object[] results = this.Invoke("GetDownloadTicketsByMasterIds", new object[] {
                        masterIds});
            return ((ByteArray[])(results[0]));
        }
        
        /// <summary>
        /// Takes no arguments, so the wrapped request element has no children and the reply string
        /// is the whole result.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetDWFPublishFol" +
            "derLocation", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public string GetDWFPublishFolderLocation() {
            // An empty object array matches the empty parameter list, since the argument count
            // passed to Invoke must equal the declared parameter count.
            object[] results = this.Invoke("GetDWFPublishFolderLocation", new object[0]);
            // A cast of null to string yields null, so an absent value reaches the caller as null
            // rather than an empty string.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// One of several parameterless getters here that return a single bool read from the
        /// service.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetDWFPublishPre" +
            "serveFolderHierarchy", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public bool GetDWFPublishPreserveFolderHierarchy() {
            // Same empty argument array as the other parameterless calls.
            object[] results = this.Invoke("GetDWFPublishPreserveFolderHierarchy", new object[0]);
            // results[0] is unboxed to bool; unboxing a null here would throw
            // NullReferenceException, so unlike the string getters this one has no null path.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The method name says MasterIds but the parameter is fileMasterIds; the wire element
        /// follows the parameter name, not the method name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetEditedProperti" +
            "esByMasterIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public PropInst[] GetEditedPropertiesByMasterIds(long[] fileMasterIds) {
            // Single array argument in a one-element object array.
            object[] results = this.Invoke("GetEditedPropertiesByMasterIds", new object[] {
                        fileMasterIds});
            // Returns the PropInst[] as deserialized, or null if the reply carried none.
            return ((PropInst[])(results[0]));
        }
        
        /// <summary>
        /// Parameterless bool getter with the same binding and security header as the others.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetEnableDWFAtta" +
            "chment", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public bool GetEnableDWFAttachment() {
            // No arguments, so an empty object array.
            object[] results = this.Invoke("GetEnableDWFAttachment", new object[0]);
            // Unboxing to bool, as in the other bool getters, fails on a null element.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Another parameterless bool getter; only the action and request element name set it apart
        /// from its neighbours.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetEnforceInves" +
            "torProjectFile", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public bool GetEnforceInventorProjectFile() {
            // Empty argument array for the empty parameter list.
            object[] results = this.Invoke("GetEnforceInventorProjectFile", new object[0]);
            // Unboxes the single result to bool.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Parameterless bool getter; its action string joins two literals like most of the others.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetEnforceWorking" +
            "Folder", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public bool GetEnforceWorkingFolder() {
            // Empty argument array.
            object[] results = this.Invoke("GetEnforceWorkingFolder", new object[0]);
            // Unboxes the single result to bool.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The widest signature here: an id array, an algorithm value, two FileAssociationTypeEnum
        /// values and five flags. XmlSerializer writes enum values by member name unless an XmlEnum
        /// attribute overrides it, so renaming an enum member changes what is sent while reordering
        /// members does not.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFileAssociati" +
            "onLitesByIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FileAssocLite[] GetFileAssociationLitesByIds(long[] fileIds, FileAssocAlg associationAlgorithm, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeLibraryFiles, bool includeRelatedDocuments, bool includeHidden) {
            // Invoke pairs values with parameters by position, so this array must follow the
            // declaration order; swapping parentRecurse and childRecurse here would still compile
            // but send each flag under the other's element.
            object[] results = this.Invoke("GetFileAssociationLitesByIds", new object[] {
                        fileIds,
                        associationAlgorithm,
                        parentAssociationType,
                        parentRecurse,
                        childAssociationType,
                        childRecurse,
                        includeLibraryFiles,
                        includeRelatedDocuments,
                        includeHidden});
            // The reply is cast to FileAssocLite[], a different element type from
            // GetFileAssociationsByIds below.
            return ((FileAssocLite[])(results[0]));
        }
        
        /// <summary>
        /// Mixes a scalar fileId with two id arrays; the long is boxed and the arrays are passed as
        /// references.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFileAssociati" +
            "onRestrictionsById", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FileAssocRestric[] GetFileAssociationRestrictionsById(long fileId, long[] dependFileIds, long[] attachFileIds) {
            // Order must stay fileId, dependFileIds, attachFileIds to match the declaration.
            object[] results = this.Invoke("GetFileAssociationRestrictionsById", new object[] {
                        fileId,
                        dependFileIds,
                        attachFileIds});
            // Returns the FileAssocRestric[] as deserialized.
            return ((FileAssocRestric[])(results[0]));
        }
        
        /// <summary>
        /// Takes the same association arguments as GetFileAssociationLitesByIds without
        /// associationAlgorithm and includeLibraryFiles, and returns FileAssocArray[] instead of
        /// FileAssocLite[].
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFileAssociati" +
            "onsByIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FileAssocArray[] GetFileAssociationsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden) {
            // Seven arguments, listed in exactly the declaration order so positional pairing in
            // Invoke stays correct.
            object[] results = this.Invoke("GetFileAssociationsByIds", new object[] {
                        fileIds,
                        parentAssociationType,
                        parentRecurse,
                        childAssociationType,
                        childRecurse,
                        includeRelatedDocuments,
                        includeHidden});
            // Cast fails with InvalidCastException if element 0 is not a FileAssocArray[].
            return ((FileAssocArray[])(results[0]));
        }
        
        /// <summary>
        /// Single-id lookup with a single File result; here the action string is one literal.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFileById", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public File GetFileById(long fileId) {
            // For example, GetFileById(42) builds object[] { 42L }, Invoke serializes it as the
            // fileId child of the wrapped request, and element 0 of the reply is cast to File.
            object[] results = this.Invoke("GetFileById", new object[] {
                        fileId});
            // A null element yields a null File, not an exception.
            return ((File)(results[0]));
        }
        
        /// <summary>
        /// Takes a long master id and an int version number; the int is boxed as Int32 and
        /// serialized as an int element, unlike the long ids.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFileByVersio" +
            "n", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public File GetFileByVersion(long fileMasterId, int versionNumber) {
            // For example, GetFileByVersion(7, 3) sends object[] { 7L, 3 } in that order.
            object[] results = this.Invoke("GetFileByVersion", new object[] {
                        fileMasterId,
                        versionNumber});
            // Returns one File, or null if the reply element was empty.
            return ((File)(results[0]));
        }
        
        /// <summary>
        /// Takes one master id and one folder id as scalar longs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFileDeleteRe" +
            "strictionsByMasterId", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FileDelRestric[] GetFileDeleteRestrictionsByMasterId(long fileMasterId, long folderId) {
            // Order fileMasterId then folderId, matching the declaration.
            object[] results = this.Invoke("GetFileDeleteRestrictionsByMasterId", new object[] {
                        fileMasterId,
                        folderId});
            // Returns the FileDelRestric[] as deserialized.
            return ((FileDelRestric[])(results[0]));
        }
        
        /// <summary>
        /// Sends fileMasterIds and folderIds as two separate arrays; the proxy does not check that
        /// their lengths agree, so three master ids with two folder ids are sent just as given.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFileDeleteRe" +
            "strictionsByMasterIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FileDelRestricArray[] GetFileDeleteRestrictionsByMasterIds(long[] fileMasterIds, long[] folderIds) {
            // Both arrays go as references in declaration order.
            object[] results = this.Invoke("GetFileDeleteRestrictionsByMasterIds", new object[] {
                        fileMasterIds,
                        folderIds});
            // Plural counterpart of GetFileDeleteRestrictionsByMasterId; the element type here is
            // FileDelRestricArray.
            return ((FileDelRestricArray[])(results[0]));
        }
        
        /// <summary>
        /// One label id in, an array of FileFolder out.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFileFolders" +
            "ByLabelId", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FileFolder[] GetFileFoldersByLabelId(long labelId) {
            // Single boxed long argument.
            object[] results = this.Invoke("GetFileFoldersByLabelId", new object[] {
                        labelId});
            // Returns the FileFolder[] as deserialized.
            return ((FileFolder[])(results[0]));
        }
        
        /// <summary>
        /// Pairs a master id with a proposed name string; the proxy passes the string through
        /// without checking it.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFileRenameRe" +
            "strictionsByMasterId", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FileRenameRestric[] GetFileRenameRestrictionsByMasterId(long fileMasterId, string newFileName) {
            // Order fileMasterId then newFileName.
            object[] results = this.Invoke("GetFileRenameRestrictionsByMasterId", new object[] {
                        fileMasterId,
                        newFileName});
            // Returns the FileRenameRestric[] as deserialized.
            return ((FileRenameRestric[])(results[0]));
        }
        
        /// <summary>
        /// Array form of the rename check: the id array and the name array are sent separately,
        /// with no length check on the client.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFileRenameRe" +
            "strictionsByMasterIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FileRenameRestricArray[] GetFileRenameRestrictionsByMasterIds(long[] fileMasterIds, string[] newFileNames) {
            // Two arrays in declaration order.
            object[] results = this.Invoke("GetFileRenameRestrictionsByMasterIds", new object[] {
                        fileMasterIds,
                        newFileNames});
            // Cast to FileRenameRestricArray[], the plural element type.
            return ((FileRenameRestricArray[])(results[0]));
        }
        
        /// <summary>
        /// The wire element for the ids is filesIds, spelled as the parameter is, so renaming it to
        /// match the other methods would change the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFilesByHistor" +
            "yType", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FileArray[] GetFilesByHistoryType(long[] filesIds, FileHistoryTypeOptions option) {
            // The FileHistoryTypeOptions value is serialized by member name after the id array.
            object[] results = this.Invoke("GetFilesByHistoryType", new object[] {
                        filesIds,
                        option});
            // Returns the FileArray[] as deserialized.
            return ((FileArray[])(results[0]));
        }
        
        /// <summary>
        /// Array form of GetFileById, returning a flat File[].
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFilesByIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public File[] GetFilesByIds(long[] fileIds) {
            // One array argument.
            object[] results = this.Invoke("GetFilesByIds", new object[] {
                        fileIds});
            // Cast to File[]; null comes back as null.
            return ((File[])(results[0]));
        }
        
        /// <summary>
        /// One master id returns a flat File[], whereas GetFilesByMasterIds below returns
        /// FileArray[].
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFilesByMast" +
            "erId", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public File[] GetFilesByMasterId(long fileMasterId) {
            // Single boxed long.
            object[] results = this.Invoke("GetFilesByMasterId", new object[] {
                        fileMasterId});
            // Returns the File[] as deserialized.
            return ((File[])(results[0]));
        }
        
        /// <summary>
        /// Array form of GetFilesByMasterId, with the FileArray element type.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFilesByMast" +
            "erIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FileArray[] GetFilesByMasterIds(long[] fileMasterIds) {
            // One array argument.
            object[] results = this.Invoke("GetFilesByMasterIds", new object[] {
                        fileMasterIds});
            // Returns the FileArray[] as deserialized.
            return ((FileArray[])(results[0]));
        }
        
        /// <summary>
        /// Sends a long[] of master ids and an int[] of version numbers as two arrays; for example,
        /// masters {7, 8} with versions {3} go out as given, since nothing here compares the
        /// lengths.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFilesByVersi" +
            "ons", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public File[] GetFilesByVersions(long[] fileMasterIds, int[] versionNumbers) {
            // Arrays in declaration order: fileMasterIds, then versionNumbers.
            object[] results = this.Invoke("GetFilesByVersions", new object[] {
                        fileMasterIds,
                        versionNumbers});
            // Flat File[] result.
            return ((File[])(results[0]));
        }
        
        /// <summary>
        /// Sends an id array with a FileStatus value; FileStatus is serialized by XmlSerializer's
        /// rules for whatever kind of type it is.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFileStatusSe" +
            "tRestrictionsByMasterIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public DocRestricArray[] GetFileStatusSetRestrictionsByMasterIds(long[] fileMasterIds, FileStatus fileStatus) {
            // Order fileMasterIds then fileStatus.
            object[] results = this.Invoke("GetFileStatusSetRestrictionsByMasterIds", new object[] {
                        fileMasterIds,
                        fileStatus});
            // Returns the DocRestricArray[] as deserialized.
            return ((DocRestricArray[])(results[0]));
        }
        
        /// <summary>
        /// Takes file ids and returns FileDelRestricEx[], the same element type as the master-id
        /// variant below.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFileVersionD" +
            "eleteRestrictionsByFileIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FileDelRestricEx[] GetFileVersionDeleteRestrictionsByFileIds(long[] fileIds) {
            // One array argument.
            object[] results = this.Invoke("GetFileVersionDeleteRestrictionsByFileIds", new object[] {
                        fileIds});
            // Returns the FileDelRestricEx[] as deserialized.
            return ((FileDelRestricEx[])(results[0]));
        }
        
        /// <summary>
        /// Five mixed arguments: an id array, a bool, two ints and a string. The proxy passes
        /// keepCount and minAge without range checks, so negative or zero values reach the service
        /// unchanged.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFileVersionD" +
            "eleteRestrictionsByMasterIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FileDelRestricEx[] GetFileVersionDeleteRestrictionsByMasterIds(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment) {
            // Positional order must match the declaration: ids, deleteUncontrolledVersions,
            // keepCount, minAge, comment.
            object[] results = this.Invoke("GetFileVersionDeleteRestrictionsByMasterIds", new object[] {
                        fileMasterIds,
                        deleteUncontrolledVersions,
                        keepCount,
                        minAge,
                        comment});
            // Same result type as GetFileVersionDeleteRestrictionsByFileIds.
            return ((FileDelRestricEx[])(results[0]));
        }
        
        /// <summary>
        /// Parameterless call whose reply is a single string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFilterConfig" +
            "Xml", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public string GetFilterConfigXml() {
            // Empty argument array.
            object[] results = this.Invoke("GetFilterConfigXml", new object[0]);
            // The string is returned exactly as deserialized; this proxy does no XML parsing of
            // its content.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Single folder lookup by id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFolderById", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Folder GetFolderById(long folderId) {
            // Single boxed long.
            object[] results = this.Invoke("GetFolderById", new object[] {
                        folderId});
            // Null reply element yields a null Folder.
            return ((Folder)(results[0]));
        }
        
        /// <summary>
        /// Looks up a folder by a path string; the proxy does not normalize or check the path.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFolderByPath" +
            "", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Folder GetFolderByPath(string path) {
            // The string goes in unchanged as the path element.
            object[] results = this.Invoke("GetFolderByPath", new object[] {
                        path});
            // Cast to Folder; null passes through as null.
            return ((Folder)(results[0]));
        }
        
        /// <summary>
        /// Single-id delete check for a folder.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFolderDeleteR" +
            "estrictionsById", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FolderDelRestric[] GetFolderDeleteRestrictionsById(long folderId) {
            // Single boxed long.
            object[] results = this.Invoke("GetFolderDeleteRestrictionsById", new object[] {
                        folderId});
            // Returns the FolderDelRestric[] as deserialized.
            return ((FolderDelRestric[])(results[0]));
        }
        
        /// <summary>
        /// Array form of GetFolderDeleteRestrictionsById, with FolderDelRestricArray as the element
        /// type.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFolderDeleteR" +
            "estrictionsByIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FolderDelRestricArray[] GetFolderDeleteRestrictionsByIds(long[] folderIds) {
            // One array argument.
            object[] results = this.Invoke("GetFolderDeleteRestrictionsByIds", new object[] {
                        folderIds});
            // Cast to the plural element type.
            return ((FolderDelRestricArray[])(results[0]));
        }
        
        /// <summary>
        /// Takes parent ids and a recurse flag and returns plain ids rather than Folder objects.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFolderIdsBy" +
            "ParentIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public long[] GetFolderIdsByParentIds(long[] parentFolderIds, bool recurse) {
            // Order parentFolderIds then recurse.
            object[] results = this.Invoke("GetFolderIdsByParentIds", new object[] {
                        parentFolderIds,
                        recurse});
            // A null result element comes back as a null long[].
            return ((long[])(results[0]));
        }
        
        /// <summary>
        /// Checks a move by a folder id and a target parent id, both scalar longs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFolderMoveR" +
            "estrictions", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public DocRestric[] GetFolderMoveRestrictions(long folderId, long newParentFolderId) {
            // Order folderId then newParentFolderId; swapping them still compiles but sends each
            // under the other's element.
            object[] results = this.Invoke("GetFolderMoveRestrictions", new object[] {
                        folderId,
                        newParentFolderId});
            // Returns the DocRestric[] as deserialized.
            return ((DocRestric[])(results[0]));
        }
        
        /// <summary>
        /// Checks a rename by folder id and proposed name; the name goes through unchecked.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFolderRenam" +
            "eRestrictions", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public DocRestric[] GetFolderRenameRestrictions(long folderId, string newFolderName) {
            // Order folderId then newFolderName.
            object[] results = this.Invoke("GetFolderRenameRestrictions", new object[] {
                        folderId,
                        newFolderName});
            // Same DocRestric[] element type as the move check above.
            return ((DocRestric[])(results[0]));
        }
        
        /// <summary>
        /// Parameterless call that returns a single Folder.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/GetFolderRoot", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Folder GetFolderRoot() {
            // Empty argument array for the empty parameter list.
            object[] results = this.Invoke("GetFolderRoot", new object[0]);
            // Cast to Folder; a null element yields null.
            return ((Folder)(results[0]));
        }
    }
}

#pragma warning restore 1591
