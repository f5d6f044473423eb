/*
 * Client-side SOAP proxy for a document-management service. Each synchronous method packs its
 * arguments, in signature order, into an object array and passes it with the operation name to the
 * inherited Invoke. Invoke serializes a literal, wrapped request, sends it, and returns the
 * deserialized response parts. The End methods finish asynchronous calls: they pass the
 * IAsyncResult to EndInvoke and cast the returned array, where the return value sits at index 0
 * and any out values follow at index 1 and up. Every synchronous operation here carries a
 * SoapHeader attribute naming SecurityHeaderValue, so that one member's current value goes into
 * the header of each request made through the same instance. No method checks its arguments before
 * sending, and server faults surface as exceptions.
 */
namespace Autodesk.Connectivity.WebServices.DocumentSvc {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    public abstract partial class _DocumentService : Microsoft.Web.Services3.WebServicesClientProtocol, IWebService, IWebServiceCurrentSecurityHeader {

        /// <summary>
        /// The SoapHeader attribute binds the header by the member name SecurityHeaderValue, so
        /// that member must keep exactly that name or the proxy fails when the framework reads this
        /// method's metadata. The SoapDocumentMethod attribute fixes the SOAP action and the
        /// request and response namespaces. With Wrapped style, fileMasterId and folderId are
        /// written as child elements of one element named after the operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/DeleteFileFromFolder", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteFileFromFolder(long fileMasterId, long folderId) {
            // Invoke finds this method's SOAP metadata through the string name, so the string must
            // stay equal to the C# method name. The array order must also follow the parameter
            // order. The operation returns nothing, so the response array is discarded; success
            // means only that Invoke returned without throwing.
            this.Invoke("DeleteFileFromFolder", new object[] {
                        fileMasterId,
                        folderId});
        }

        /// <summary>
        /// Same parameters and wire shape as DeleteFileFromFolder but a separate SOAP action, so
        /// the server sees a distinct operation. On the client side the two calls differ only in
        /// the action and the name passed to Invoke.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/DeleteFileFromFolderUnconditional", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteFileFromFolderUnconditional(long fileMasterId, long folderId) {
            // Both ids are sent exactly as given, so zero or negative values go out unchanged. Any
            // rejection comes back as a SOAP fault, which Invoke throws instead of returning.
            this.Invoke("DeleteFileFromFolderUnconditional", new object[] {
                        fileMasterId,
                        folderId});
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/DeleteFileNamingScheme", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteFileNamingScheme(long schemeId) {
            // The parameter array has a single slot holding schemeId. Because the method is void,
            // a deleted scheme and an unchanged one look the same to the caller unless Invoke
            // throws.
            this.Invoke("DeleteFileNamingScheme", new object[] {
                        schemeId});
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/DeleteFilesFromFolder", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteFilesFromFolder(long[] fileMasterIds, long folderId) {
            // The whole fileMasterIds array takes one slot in the object array and is serialized
            // as one parameter element holding all the ids. Spreading the ids into separate slots
            // would no longer match the two-parameter signature that Invoke maps them onto.
            this.Invoke("DeleteFilesFromFolder", new object[] {
                        fileMasterIds,
                        folderId});
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/DeleteFilesFromFolderUnconditional", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteFilesFromFolderUnconditional(long[] fileMasterIds, long folderId) {
            // Mirrors DeleteFilesFromFolder under its own SOAP action. An empty fileMasterIds
            // array is still sent as a request, because nothing here short-circuits it.
            this.Invoke("DeleteFilesFromFolderUnconditional", new object[] {
                        fileMasterIds,
                        folderId});
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/DeleteFileVersions", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FileDelStatus[] DeleteFileVersions(long[] fileIds) {
            // Invoke returns the response parts as an object array. This operation has a return
            // value and no out parameters, so the array holds one element at index 0.
            object[] results = this.Invoke("DeleteFileVersions", new object[] {
                        fileIds});
            // The cast restores the declared element type. If deserialization yields null for the
            // result, the cast lets it through as null, so callers should handle a null array as
            // well as an empty one.
            return ((FileDelStatus[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/DeleteFileVersionsByMasterIds", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FileDelStatus[] DeleteFileVersionsByMasterIds(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment) {
            // The five values go in the same positional order as the signature. keepCount and
            // minAge are plain ints with no client-side range check, so zero or negative values
            // reach the server as written, and a null comment goes to the serializer unchanged.
            object[] results = this.Invoke("DeleteFileVersionsByMasterIds", new object[] {
                        fileMasterIds,
                        deleteUncontrolledVersions,
                        keepCount,
                        minAge,
                        comment});
            // The only response part is the status array at index 0. A mismatch between the
            // declared and deserialized type would raise InvalidCastException here, after the
            // request had already been sent.
            return ((FileDelStatus[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/DeleteFileVersionsByMasterIdsUnconditional", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FileDelStatus[] DeleteFileVersionsByMasterIdsUnconditional(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment) {
            // Same five-parameter layout as DeleteFileVersionsByMasterIds but a separate SOAP
            // action. Any difference in behaviour lies with the server, since the client builds
            // the request the same way.
            object[] results = this.Invoke("DeleteFileVersionsByMasterIdsUnconditional", new object[] {
                        fileMasterIds,
                        deleteUncontrolledVersions,
                        keepCount,
                        minAge,
                        comment});
            // The status array comes back at index 0 exactly as for the conditional variant, so
            // callers can read results from both through the same code.
            return ((FileDelStatus[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/DeleteFileVersionsUnconditional", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FileDelStatus[] DeleteFileVersionsUnconditional(long[] fileIds) {
            // Takes version ids rather than master ids, like DeleteFileVersions, and packs the
            // array into a single parameter slot.
            object[] results = this.Invoke("DeleteFileVersionsUnconditional", new object[] {
                        fileIds});
            // The return value is the single response part at index 0, cast to the status array
            // type.
            return ((FileDelStatus[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/DeleteFolderHierarchy", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteFolderHierarchy(long folderId) {
            // A single folder id forms the whole request. The call returns no value, so the caller
            // learns of failure only through an exception.
            this.Invoke("DeleteFolderHierarchy", new object[] {
                        folderId});
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/DeleteFolderHierarchyUnconditional", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteFolderHierarchyUnconditional(long folderId) {
            // Distinct SOAP action from DeleteFolderHierarchy with an identical request body.
            // Keeping the string and the method name in step matters here too, because Invoke
            // resolves metadata by that name.
            this.Invoke("DeleteFolderHierarchyUnconditional", new object[] {
                        folderId});
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/DeleteLabel", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteLabel(long labelId) {
            // The label id is sent as is, and nothing is read from the response.
            this.Invoke("DeleteLabel", new object[] {
                        labelId});
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/DeleteLinks", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteLinks(long[] linkIds) {
            // linkIds travels as one array parameter. The number of ids is not limited on the
            // client, so the size of the request grows with the array.
            this.Invoke("DeleteLinks", new object[] {
                        linkIds});
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/DeleteNumberingScheme", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteNumberingScheme(long numberingSchemeId) {
            // Single-id call whose result is signalled only by the absence of an exception.
            this.Invoke("DeleteNumberingScheme", new object[] {
                        numberingSchemeId});
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Document/1/22/2014/DocumentService/DeleteNumberingSchemeUnconditional", RequestNamespace="http://AutodeskDM/Services/Document/1/22/2014/", ResponseNamespace="http://AutodeskDM/Services/Document/1/22/2014/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteNumberingSchemeUnconditional(long numberingSchemeId) {
            // Separate SOAP action from DeleteNumberingScheme with the same single-parameter body.
            this.Invoke("DeleteNumberingSchemeUnconditional", new object[] {
                        numberingSchemeId});
        }
        
        /// <summary>
        /// The two attributes hide this method from IntelliSense and from designer property views;
        /// it stays public and callable. The IAsyncResult should come from starting this same
        /// operation on this proxy, since the cast below assumes that operation's response shape.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public NumSchm[] EndActivateNumberingSchemes(System.IAsyncResult asyncResult) {
            // EndInvoke waits for the response if it has not arrived yet, and rethrows any fault
            // or transport error raised during the call. Parsing the response therefore happens
            // here, not when the call was started.
            object[] results = this.EndInvoke(asyncResult);
            return ((NumSchm[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public PropDef EndAddComponentCustomPropertyDefinition(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // The single return part is cast to the property definition type; a null result passes
            // through unchanged.
            return ((PropDef)(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void EndAddDesignVisualizationFileAttachment(System.IAsyncResult asyncResult) {
            // There is no value to read; calling this still matters, because it completes the call
            // and is where a fault from the operation is thrown.
            this.EndInvoke(asyncResult);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public FileNmngSchm EndAddFileNamingScheme(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Index 0 holds the naming scheme returned by the server, cast back to its declared
            // type.
            return ((FileNmngSchm)(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public Folder EndAddFolder(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // The returned folder is the only response part, so it is taken from index 0.
            return ((Folder)(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public Label EndAddLabel(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Label)(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public Lnk EndAddLink(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Same completion pattern: wait in EndInvoke, then cast the first and only response
            // part.
            return ((Lnk)(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public NumSchm EndAddNumberingScheme(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((NumSchm)(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public File EndAddUploadedFile(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // The response has no out values, so the file object is the whole result.
            return ((File)(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public File EndCheckinUploadedFile(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Reads the single returned file from index 0, as the upload call above does.
            return ((File)(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public File EndCheckoutFile(System.IAsyncResult asyncResult, out ByteArray downloadTicket) {
            // Response parts come back with the return value first and then out values in
            // declaration order, so this array has two entries.
            object[] results = this.EndInvoke(asyncResult);
            // Index 1 holds the out value and is cast to ByteArray before the return value is
            // read; a null there is assigned as null.
            downloadTicket = ((ByteArray)(results[1]));
            // Index 0 is the returned file. It is cast last, after the out parameter has already
            // been set.
            return ((File)(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public NumSchm[] EndDeactivateNumberingSchemes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Returns the same array type as the activation counterpart, read from index 0.
            return ((NumSchm[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void EndDeleteComponentCustomPropertyDefinition(System.IAsyncResult asyncResult) {
            // Void completion: its only effects are waiting for the call to end and throwing any
            // fault.
            this.EndInvoke(asyncResult);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void EndDeleteFileFromFolder(System.IAsyncResult asyncResult) {
            // Ends a DeleteFileFromFolder call started asynchronously. Failure shows up here as an
            // exception, not at the start call.
            this.EndInvoke(asyncResult);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void EndDeleteFileFromFolderUnconditional(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void EndDeleteFileNamingScheme(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void EndDeleteFilesFromFolder(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void EndDeleteFilesFromFolderUnconditional(System.IAsyncResult asyncResult) {
            // Like the other void End methods, this reads nothing from the array EndInvoke
            // returns.
            this.EndInvoke(asyncResult);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public FileDelStatus[] EndDeleteFileVersions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Ends the asynchronous form of DeleteFileVersions and yields the same status array
            // the synchronous method returns.
            return ((FileDelStatus[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public FileDelStatus[] EndDeleteFileVersionsByMasterIds(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FileDelStatus[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public FileDelStatus[] EndDeleteFileVersionsByMasterIdsUnconditional(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Index 0 holds the status array for the unconditional master-id variant.
            return ((FileDelStatus[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public FileDelStatus[] EndDeleteFileVersionsUnconditional(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FileDelStatus[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void EndDeleteFolderHierarchy(System.IAsyncResult asyncResult) {
            // Completes the asynchronous folder-hierarchy deletion; there is no result to return.
            this.EndInvoke(asyncResult);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void EndDeleteFolderHierarchyUnconditional(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void EndDeleteLabel(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void EndDeleteLinks(System.IAsyncResult asyncResult) {
            // Completes the asynchronous link deletion and surfaces any fault.
            this.EndInvoke(asyncResult);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void EndDeleteNumberingScheme(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void EndDeleteNumberingSchemeUnconditional(System.IAsyncResult asyncResult) {
            // Last of the void completions; its pattern is identical to the others.
            this.EndInvoke(asyncResult);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public FileFolder[] EndFindFileFoldersBySearchConditions(System.IAsyncResult asyncResult, out string bookmark, out SrchStatus searchstatus) {
            // This search returns three parts: the result array, then the two out values in the
            // order they are declared.
            object[] results = this.EndInvoke(asyncResult);
            // Index 1 is the bookmark string, cast directly. A null from the response stays null.
            bookmark = ((string)(results[1]));
            // Index 2 is cast to SrchStatus; it is assigned before the main result is cast.
            searchstatus = ((SrchStatus)(results[2]));
            return ((FileFolder[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public FilePath[] EndFindFilePathsByDateAndChecksum(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // The path array is the only response part, so it is read from index 0.
            return ((FilePath[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public FilePath[] EndFindFilePathsByDateNameAndChecksum(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FilePath[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public FilePath[] EndFindFilePathsByNameAndChecksum(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FilePath[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public File[] EndFindFilesByDatesAndChecksums(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Returns the file array at index 0 with no out values.
            return ((File[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public File[] EndFindFilesByDatesPathsAndChecksums(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((File[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public File[] EndFindFilesByFoldersDatesNamesAndChecksums(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((File[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public File[] EndFindFilesByFoldersNamesAndChecksums(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((File[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public File[] EndFindFilesByIds(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Same single-part response as the other file lookups.
            return ((File[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public File[] EndFindFilesByPathsAndChecksums(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((File[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public File[] EndFindFilesBySearchConditions(System.IAsyncResult asyncResult, out string bookmark, out SrchStatus searchstatus) {
            object[] results = this.EndInvoke(asyncResult);
            // Same three-part layout as the file-folder search: the bookmark at index 1 and the
            // status at index 2.
            bookmark = ((string)(results[1]));
            searchstatus = ((SrchStatus)(results[2]));
            // The file array comes from index 0 after both out parameters are set.
            return ((File[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public Folder[] EndFindFoldersByIds(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Folder[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public Folder[] EndFindFoldersByPaths(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Folder[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public Folder[] EndFindFoldersBySearchConditions(System.IAsyncResult asyncResult, out string bookmark, out SrchStatus searchstatus) {
            object[] results = this.EndInvoke(asyncResult);
            bookmark = ((string)(results[1]));
            // The folder search keeps the same out-parameter positions, so all these search
            // completions index the array the same way.
            searchstatus = ((SrchStatus)(results[2]));
            return ((Folder[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public File[] EndFindInFileSetBySearchConditions(System.IAsyncResult asyncResult, out string bookmark, out SrchStatus searchStatus) {
            object[] results = this.EndInvoke(asyncResult);
            bookmark = ((string)(results[1]));
            // Here the out parameter is spelled searchStatus, yet it still comes from index 2,
            // because only its position decides which part it receives.
            searchStatus = ((SrchStatus)(results[2]));
            return ((File[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public Label EndFindLabelByName(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Returns a single label rather than an array, cast from index 0; a null result stays
            // null.
            return ((Label)(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public Label[] EndFindLabelsByNames(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Label[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public File[] EndFindLatestFilesByMasterIds(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((File[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public File[] EndFindLatestFilesByPaths(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((File[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public Lnk[] EndFindLinksBySearchConditions(System.IAsyncResult asyncResult, out string bookmark, out SrchStatus searchstatus) {
            object[] results = this.EndInvoke(asyncResult);
            bookmark = ((string)(results[1]));
            searchstatus = ((SrchStatus)(results[2]));
            // Link search completion: the array at index 0, the bookmark at index 1 and the status
            // at index 2, in line with the other search methods.
            return ((Lnk[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public string EndGenerateFileNumber(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // A single string result, cast from index 0.
            return ((string)(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public string[] EndGenerateFileNumbers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Array form of the file-number result, read from index 0.
            return ((string[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public FileNmngSchm[] EndGetAllFileNamingSchemes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FileNmngSchm[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public Label[] EndGetAllLabels(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Label[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public FilePathArray[] EndGetAssociatedFilePathsByIds(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Each element is itself an array type, so callers get an array of path arrays from
            // index 0.
            return ((FilePathArray[])(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public bool EndGetBlockExplorerDesignFileCheckin(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Unboxing results[0] to bool needs a boxed bool there; a null in that slot would
            // throw NullReferenceException instead of giving false.
            return ((bool)(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public BOM EndGetBOMByFileId(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Returns a single BOM object from index 0.
            return ((BOM)(results[0]));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public BOM[] EndGetBOMByFileIds(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // The array form ends this group: it waits in EndInvoke, then casts index 0 to BOM[].
            return ((BOM[])(results[0]));
        }
    }
}
