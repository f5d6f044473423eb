/*
 * Client-side SOAP proxy for a content-library web service that covers categories, category
 * domains and parameters, families and their aspects, derived-family links, tables of contents and
 * library info. Each public method puts its arguments into an object array in parameter order and
 * passes that array, with an operation name, to the inherited Invoke. It then casts element 0 of
 * the returned array to the declared result type and copies any later elements into out
 * parameters. Two pieces of instance state go out with calls as SOAP headers:
 * KnowledgeLibraryHeaderValue and the inherited SecurityHeaderValue. The explicit IWebService
 * members only forward to base connection settings, so Url, credentials and timeout must be set on
 * the instance before the first call.
 */
using System;

namespace Autodesk.Connectivity.WebServices.WSE
{
    /// <summary>
    /// The binding attribute fixes the SOAP binding name and XML namespace that every operation
    /// below shares. The two XmlInclude attributes make the XML serializer aware of QueryField and
    /// of the CatParamVal[] array type, so values of those types can be written and read even where
    /// a signature does not name them directly. The EditorBrowsable, Browsable and DesignerCategory
    /// attributes keep the class out of IntelliSense and designers, and DebuggerStepThrough makes
    /// the debugger step over its bodies. With no access modifier the sealed class is internal, so
    /// outside code reaches it only through the interfaces it implements.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.BrowsableAttribute(false)]
    [global::System.Web.Services.WebServiceBindingAttribute(Name="ContentServiceSoap", Namespace="http://AutodeskDM/Services/Content/1/22/2015/")]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(QueryField))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(CatParamVal[]))]
    sealed class _ContentService : WebServiceWithSecurityHeader, IContentServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IContentService {
        
        /// <summary>
        /// Backing store for the knowledge-library SOAP header. Every operation except
        /// GetMergedTableOfContents names KnowledgeLibraryHeaderValue in a SoapHeader attribute,
        /// and the value is read at each call. The attributes refer to the property by a string, so
        /// renaming the property is not caught by the compiler and would only fail when the proxy's
        /// methods are reflected at run time.
        /// </summary>
        private KnowledgeLibraryHeader knowledgeLibraryHeaderValueField;
        
        /// <remarks/>
        public KnowledgeLibraryHeader KnowledgeLibraryHeaderValue {
            get {
                // The instance that the next call will send as a header, or whatever was last
                // assigned, including null.
                return this.knowledgeLibraryHeaderValueField;
            }
            set {
                // The reference is stored, not copied. Any later change to the assigned object, or
                // a new assignment, changes what every later call on this instance sends, and that
                // holds for all calls that carry this header.
                this.knowledgeLibraryHeaderValueField = value;
            }
        }
        
        /// <remarks/>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public _ContentService() {
            // Sets a fixed local-machine default endpoint. Each call goes to whatever Url holds at
            // the moment of the call, so pointing the proxy at a real server means assigning Url,
            // here or through IWebService.Url, before invoking anything.
            this.Url = "http://localhost/AutodeskDM/Services/v21/ContentService.svc";
        }

        #region public methods
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/AddCategories", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void AddCategories(string domainName, Category[] wsCats) {
            // Invoke finds this method's SOAP attributes by the operation-name string, so the
            // string must stay equal to the method name. If the two drift apart, the call fails at
            // run time. The whole wsCats array is serialized as one element inside the wrapped
            // request. Nothing is read back, so success shows only as the absence of an exception.
            this.Invoke("AddCategories", new object[] {
                        domainName,
                        wsCats});
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/AddCategory", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void AddCategory(string domainName, Category wsCat, System.Guid parentCatName) {
            // Arguments are matched to parameters by position, so the array order (domainName,
            // wsCat, parentCatName) must follow the method signature. The parent is identified by
            // a Guid, not by a string.
            this.Invoke("AddCategory", new object[] {
                        domainName,
                        wsCat,
                        parentCatName});
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/AddCategoryDomain", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public long AddCategoryDomain(string domainName, bool hidden) {
            // The wrapped response yields the return value at index 0. A one-operation void method
            // like AddCategories simply ignores this array.
            object[] results = this.Invoke("AddCategoryDomain", new object[] {
                        domainName,
                        hidden});
            // Unboxing cast: the deserialized value must be exactly a long, or an
            // InvalidCastException is thrown here. That happens after the server has already acted
            // on the request.
            return ((long)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/AddCategoryParameter", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void AddCategoryParameter(string domainName, System.Guid internalName, CategoryParameter param) {
            // The category is addressed by the domain name plus the category's Guid, and the new
            // parameter travels as a single CategoryParameter object.
            this.Invoke("AddCategoryParameter", new object[] {
                        domainName,
                        internalName,
                        param});
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/AddDerivedFamily", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Family AddDerivedFamily(long libraryId, System.Guid familyId) {
            // The new family is tied to a source library by a numeric id and to a source family by
            // a Guid.
            object[] results = this.Invoke("AddDerivedFamily", new object[] {
                        libraryId,
                        familyId});
            // Family is a reference type, so a response with no family element yields null here
            // instead of throwing. Callers that use the result must check it.
            return ((Family)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/AddFamily", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Family AddFamily(string lang, System.Guid moniker, long srcLibraryId, System.Guid srcMoniker, System.Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs) {
            // Eight arguments in signature order. aspects and aspectBlobs go as two separate
            // arrays. The proxy checks neither their lengths nor that they line up, so keeping
            // element i of one paired with element i of the other is left to the caller and the
            // server.
            object[] results = this.Invoke("AddFamily", new object[] {
                        lang,
                        moniker,
                        srcLibraryId,
                        srcMoniker,
                        srcRevisionId,
                        srcActive,
                        aspects,
                        aspectBlobs});
            // A null result passes through this cast unchanged, just as in AddDerivedFamily.
            return ((Family)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/AddFamilyAspect", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void AddFamilyAspect(System.Guid internalName, System.Guid revisionId, string aspect, string index, string format, [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data) {
            // Because of the base64Binary data type on the data parameter, the bytes are written
            // as base64 text in the request XML. For example, 3000 bytes become 4000 characters
            // (every 3 bytes turn into 4 characters). Unless MTOM is in effect, that text is what
            // crosses the wire. No result is read, so the updated family is not returned the way
            // DeleteFamilyAspect returns one.
            this.Invoke("AddFamilyAspect", new object[] {
                        internalName,
                        revisionId,
                        aspect,
                        index,
                        format,
                        data});
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/AddFamilyFromLibrary", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Family AddFamilyFromLibrary(string lang, System.Guid moniker, System.Guid srcLibraryMoniker, System.Guid srcMoniker, System.Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs) {
            // Same shape as AddFamily except that the source library is identified by a Guid
            // (srcLibraryMoniker), not a numeric id. The two operations are not interchangeable,
            // because the server reads these slots by position and type.
            object[] results = this.Invoke("AddFamilyFromLibrary", new object[] {
                        lang,
                        moniker,
                        srcLibraryMoniker,
                        srcMoniker,
                        srcRevisionId,
                        srcActive,
                        aspects,
                        aspectBlobs});
            // A missing family in the response again comes back as null.
            return ((Family)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/CompleteUpdate", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void CompleteUpdate() {
            // An empty argument array matches the parameterless signature. Passing any elements
            // here would not match the method's parameter list.
            this.Invoke("CompleteUpdate", new object[0]);
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/DeleteCategory", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void DeleteCategory(string domainName, string categoryName) {
            // The category is named by a string here, while DeleteCategoryParameter and
            // UpdateCategory identify categories by Guid. Callers may need both forms.
            this.Invoke("DeleteCategory", new object[] {
                        domainName,
                        categoryName});
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/DeleteCategoryParameter", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void DeleteCategoryParameter(string domainName, System.Guid internalName, System.Guid paramInternalName) {
            // Two Guids in a fixed order: the owning category's internal name first, then the
            // parameter's. Swapping them still compiles, because both are Guids.
            this.Invoke("DeleteCategoryParameter", new object[] {
                        domainName,
                        internalName,
                        paramInternalName});
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/DeleteDerivedFamilyLink", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void DeleteDerivedFamilyLink(System.Guid moniker) {
            // A single-Guid request with no result. Whether an unknown moniker is an error is
            // decided by the server, not here.
            this.Invoke("DeleteDerivedFamilyLink", new object[] {
                        moniker});
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/DeleteDerivedFamilyLink_BumpRevision", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void DeleteDerivedFamilyLink_BumpRevision(System.Guid moniker) {
            // Sends exactly the same payload as DeleteDerivedFamilyLink. Only the operation name
            // and SOAP action differ, so whatever distinguishes the two happens on the server.
            this.Invoke("DeleteDerivedFamilyLink_BumpRevision", new object[] {
                        moniker});
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/DeleteFamily", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void DeleteFamily(System.Guid moniker) {
            // Removes by moniker and reads nothing back. A caller that needs the family's data
            // afterwards must fetch it first, for example with GetFamilyByMoniker.
            this.Invoke("DeleteFamily", new object[] {
                        moniker});
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/DeleteFamilyAspect", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Family DeleteFamilyAspect(System.Guid internalName, System.Guid revisionId, string aspectName, string index) {
            // The aspect is addressed by family Guid, revision Guid, aspect name and index string,
            // in that order.
            object[] results = this.Invoke("DeleteFamilyAspect", new object[] {
                        internalName,
                        revisionId,
                        aspectName,
                        index});
            // Unlike the other delete operations, this one returns a Family. The value is cast
            // from element 0 and may be null.
            return ((Family)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/FindCategoryIcons", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public CategoryIcon[] FindCategoryIcons(System.Guid[] categoryIds) {
            // categoryIds is sent as one array. The proxy does not promise that the returned icons
            // match the request's count or order.
            object[] results = this.Invoke("FindCategoryIcons", new object[] {
                        categoryIds});
            // An empty or missing array element comes back as an empty array or as null, depending
            // on what the serializer reads. Callers should handle both.
            return ((CategoryIcon[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetAllDirtyFamilies", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Family[] GetAllDirtyFamilies() {
            // Takes no arguments. The set of families returned depends entirely on server state
            // and on the headers in force when the call is made.
            object[] results = this.Invoke("GetAllDirtyFamilies", new object[0]);
            // Cast to Family[]; the cast also yields null if the response carries no array.
            return ((Family[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetAllFamilyAspects", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FamilyAspect[] GetAllFamilyAspects(System.Guid familyId, out byte[][] aspectBlobs) {
            // Only familyId is sent. The out parameter is not part of the request, because
            // Invoke's argument array holds in-parameters only.
            object[] results = this.Invoke("GetAllFamilyAspects", new object[] {
                        familyId});
            // Out values follow the return value in the result array, so index 1 holds the blobs.
            // The out parameter is assigned before the return line runs, so a failing cast at
            // index 0 still leaves aspectBlobs set.
            aspectBlobs = ((byte[][])(results[1]));
            // The returned aspects and the aspectBlobs array come from one response. Any pairing
            // between them by index is set by the server; this code does not check it.
            return ((FamilyAspect[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetAllFamilyGuids", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public System.Guid[] GetAllFamilyGuids(string libName) {
            // The library is picked by name here, while other calls rely on the knowledge-library
            // header, which is also sent.
            object[] results = this.Invoke("GetAllFamilyGuids", new object[] {
                        libName});
            return ((System.Guid[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetCategories", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Category[] GetCategories(string strDomain, string strLanguage) {
            // Two strings select the domain and the language for the returned categories.
            object[] results = this.Invoke("GetCategories", new object[] {
                        strDomain,
                        strLanguage});
            return ((Category[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetCategoriesByFamily", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public System.Guid[] GetCategoriesByFamily(System.Guid familyGuid) {
            // Returns category Guids, not Category objects. Callers resolve details with
            // GetCategory or the property-value calls.
            object[] results = this.Invoke("GetCategoriesByFamily", new object[] {
                        familyGuid});
            return ((System.Guid[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetCategoriesByParent", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public System.Guid[] GetCategoriesByParent(System.Guid parentCategoryGuid, bool recursive, DBFilter filter) {
            // recursive and filter are sent as-is; a null DBFilter is serialized like any other
            // null argument. The server decides whether the search goes below direct children.
            object[] results = this.Invoke("GetCategoriesByParent", new object[] {
                        parentCategoryGuid,
                        recursive,
                        filter});
            return ((System.Guid[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetCategoriesVersion", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public System.Guid GetCategoriesVersion(string strDomain) {
            // A single Guid per domain. The proxy does not compare or cache it; any change
            // detection built on it is the caller's job.
            object[] results = this.Invoke("GetCategoriesVersion", new object[] {
                        strDomain});
            // Guid is a value type, so this unboxing cast throws if element 0 is not a Guid.
            return ((System.Guid)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetCategory", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Category GetCategory(string domainName, string categoryName, string strLanguage, bool getParams, bool getSubcats, bool getAttributes) {
            // The three bool flags control how much of the category the server fills in. A caller
            // that needs parameters, subcategories or attributes must set the matching flag, or
            // those parts may come back empty.
            object[] results = this.Invoke("GetCategory", new object[] {
                        domainName,
                        categoryName,
                        strLanguage,
                        getParams,
                        getSubcats,
                        getAttributes});
            // A category that cannot be found may come back as null through this reference cast.
            return ((Category)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetCategoryDomains", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Domain[] GetCategoryDomains() {
            // Parameterless; it returns every domain the server reports under the current headers.
            object[] results = this.Invoke("GetCategoryDomains", new object[0]);
            return ((Domain[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetCategoryParameterPropertyValues", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public string[] GetCategoryParameterPropertyValues(System.Guid[] categoryParameterGuids, System.Guid[] categoryParameterPropertyGuids, string language) {
            // Two Guid arrays and a language go as three separate wrapped elements. How they
            // combine into the flat string array that comes back is up to the server.
            object[] results = this.Invoke("GetCategoryParameterPropertyValues", new object[] {
                        categoryParameterGuids,
                        categoryParameterPropertyGuids,
                        language});
            // The result is a flat string array with no keys. Callers must rely on the server's
            // ordering to match values to the Guids they sent.
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetCategoryParametersByCategory", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public System.Guid[] GetCategoryParametersByCategory(System.Guid categoryGuid, bool allCategoryParameters) {
            // allCategoryParameters goes as a plain bool. This proxy does not pick between the two
            // result sets.
            object[] results = this.Invoke("GetCategoryParametersByCategory", new object[] {
                        categoryGuid,
                        allCategoryParameters});
            return ((System.Guid[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetCategoryParametersByCategoryParameter", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public System.Guid[] GetCategoryParametersByCategoryParameter(System.Guid categoryParameterGuid) {
            // Looks up related parameter Guids from one parameter Guid. The relation is computed
            // by the server.
            object[] results = this.Invoke("GetCategoryParametersByCategoryParameter", new object[] {
                        categoryParameterGuid});
            return ((System.Guid[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetCategoryPropertyValues", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public string[] GetCategoryPropertyValues(System.Guid[] catGuids, System.Guid[] propGuids, string lang) {
            // Same request shape as GetFamilyPropertyValues but for categories. Swapping catGuids
            // and propGuids still compiles, since both are Guid arrays.
            object[] results = this.Invoke("GetCategoryPropertyValues", new object[] {
                        catGuids,
                        propGuids,
                        lang});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetCategoryRoots", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public System.Guid[] GetCategoryRoots(DBFilter filter) {
            // The filter is the only argument, so roots are selected by the filter plus the
            // headers.
            object[] results = this.Invoke("GetCategoryRoots", new object[] {
                        filter});
            return ((System.Guid[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetCategoryTreeByFamily", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public string GetCategoryTreeByFamily(System.Guid familyGuid, int catType, string lang) {
            // catType is an int whose allowed values are not checked here; any int is sent
            // unchanged.
            object[] results = this.Invoke("GetCategoryTreeByFamily", new object[] {
                        familyGuid,
                        catType,
                        lang});
            // The tree comes back as one string, not a structured object. Any parsing is left to
            // the caller.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetDerivedFamilyLinksByFamilyMonikers", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public DerivedFamilyLink[] GetDerivedFamilyLinksByFamilyMonikers(System.Guid[] monikerArray) {
            // The monikerArray is sent whole. The returned link array need not match it in length,
            // for example for families that have no link.
            object[] results = this.Invoke("GetDerivedFamilyLinksByFamilyMonikers", new object[] {
                        monikerArray});
            return ((DerivedFamilyLink[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetFamiliesByCategory", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public System.Guid[] GetFamiliesByCategory(System.Guid categoryGuid, DBFilter filter) {
            // Category Guid plus optional filter. Only the family Guids are returned, so details
            // need another call.
            object[] results = this.Invoke("GetFamiliesByCategory", new object[] {
                        categoryGuid,
                        filter});
            return ((System.Guid[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetFamiliesByMonikers", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Family[] GetFamiliesByMonikers(System.Guid[] monikers) {
            // A batch form of GetFamilyByMoniker that saves one round trip per family.
            object[] results = this.Invoke("GetFamiliesByMonikers", new object[] {
                        monikers});
            return ((Family[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetFamilyAspect", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FamilyAspect GetFamilyAspect(System.Guid familyId, string aspectName, string index, [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] data) {
            // The family is picked by Guid, the aspect by name plus index string; the out data is
            // not sent.
            object[] results = this.Invoke("GetFamilyAspect", new object[] {
                        familyId,
                        aspectName,
                        index});
            // Index 1 of the result holds the out blob, deserialized from base64 per the attribute
            // on the data parameter.
            data = ((byte[])(results[1]));
            // The aspect's metadata comes back separately from its bytes, which were already
            // placed in data above.
            return ((FamilyAspect)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetFamilyAspectIndexNamesByMoniker", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public string[] GetFamilyAspectIndexNamesByMoniker(System.Guid moniker, string aspectName) {
            // Lists the index strings that exist for one aspect of one family. A caller can pass
            // these to GetFamilyAspect.
            object[] results = this.Invoke("GetFamilyAspectIndexNamesByMoniker", new object[] {
                        moniker,
                        aspectName});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetFamilyAspectNamesByMoniker", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public string[] GetFamilyAspectNamesByMoniker(System.Guid moniker) {
            // Lists aspect names only, without their data, which is cheaper than
            // GetAllFamilyAspects when only the names are needed.
            object[] results = this.Invoke("GetFamilyAspectNamesByMoniker", new object[] {
                        moniker});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetFamilyAspects", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FamilyAspect[] GetFamilyAspects(System.Guid moniker, string[] aspectNameArray, out byte[][] aspectBlobArray) {
            // aspectNameArray narrows the request to named aspects. The out blob array is filled
            // from the response, not sent.
            object[] results = this.Invoke("GetFamilyAspects", new object[] {
                        moniker,
                        aspectNameArray});
            // Blobs sit at index 1 of the result, after the return value, the same as in
            // GetAllFamilyAspects.
            aspectBlobArray = ((byte[][])(results[1]));
            return ((FamilyAspect[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetFamilyAspectsByMonikers", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public FamilyAspect[] GetFamilyAspectsByMonikers(System.Guid[] monikerArray, string aspectName, out byte[][] aspectBlobArray) {
            // A batch over families for one aspect name. Each family contributes whatever the
            // server returns for that name.
            object[] results = this.Invoke("GetFamilyAspectsByMonikers", new object[] {
                        monikerArray,
                        aspectName});
            // The blob array is assigned from index 1 before the metadata is cast, so it is set
            // even if the next cast throws.
            aspectBlobArray = ((byte[][])(results[1]));
            return ((FamilyAspect[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetFamilyByMoniker", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Family GetFamilyByMoniker(System.Guid moniker) {
            // A single-family lookup by moniker.
            object[] results = this.Invoke("GetFamilyByMoniker", new object[] {
                        moniker});
            // An unknown moniker may show up as a null Family here instead of an exception,
            // depending on the server's reply.
            return ((Family)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetFamilyPropertyValues", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public string[] GetFamilyPropertyValues(System.Guid[] famGuids, System.Guid[] propGuids, string lang) {
            // Request shape: family Guids, property Guids, then language, in that order.
            object[] results = this.Invoke("GetFamilyPropertyValues", new object[] {
                        famGuids,
                        propGuids,
                        lang});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetFamilyRowCatParamVals", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public CatParamVal[] GetFamilyRowCatParamVals(System.Guid[] familyMonikers, string[] rowIds, System.Guid[] paramMonikers, string language) {
            // Four parallel selectors in fixed order: family monikers, row ids, parameter
            // monikers, language. The proxy enforces no link between their lengths.
            object[] results = this.Invoke("GetFamilyRowCatParamVals", new object[] {
                        familyMonikers,
                        rowIds,
                        paramMonikers,
                        language});
            // The CatParamVal[] type is registered on the class through XmlInclude, which lets the
            // serializer handle it in this response.
            return ((CatParamVal[])(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetLibraryId", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public System.Guid GetLibraryId() {
            // Returns the Guid of the library that the server treats as current for this call,
            // which depends on the headers sent.
            object[] results = this.Invoke("GetLibraryId", new object[0]);
            return ((System.Guid)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetLibraryInfo", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public LibraryInfo GetLibraryInfo() {
            // Parameterless read of the library's info object. Its output can be changed and sent
            // back through UpdateLibraryInfo.
            object[] results = this.Invoke("GetLibraryInfo", new object[0]);
            return ((LibraryInfo)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetMergedTableOfContents", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public TableOfContents GetMergedTableOfContents(string lang, long[] libraryIds) {
            // This operation carries only the security header; KnowledgeLibraryHeaderValue is not
            // attached, because its method lists just one SoapHeader attribute. The libraries to
            // merge are named explicitly by libraryIds instead.
            object[] results = this.Invoke("GetMergedTableOfContents", new object[] {
                        lang,
                        libraryIds});
            // Returns a typed TableOfContents, unlike GetTableOfContents, which returns raw XML.
            return ((TableOfContents)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetParentCategory", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public System.Guid GetParentCategory(System.Guid categoryGuid) {
            // One Guid in, one Guid out. What comes back for a root category is decided by the
            // server.
            object[] results = this.Invoke("GetParentCategory", new object[] {
                        categoryGuid});
            // The unboxing cast throws if element 0 is missing or is not a Guid.
            return ((System.Guid)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetTableOfContents", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public System.Xml.XmlNode GetTableOfContents(string lang) {
            // Same input as GetTableOfContents2 but the result is left as untyped XML.
            object[] results = this.Invoke("GetTableOfContents", new object[] {
                        lang});
            // The node is handed back without any mapping to types. Callers read its elements
            // themselves.
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetTableOfContents2", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public TableOfContents GetTableOfContents2(string lang) {
            // The typed counterpart of GetTableOfContents, deserialized straight into
            // TableOfContents.
            object[] results = this.Invoke("GetTableOfContents2", new object[] {
                        lang});
            return ((TableOfContents)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/GetTableOfContentsVersion", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public System.Guid GetTableOfContentsVersion() {
            // A single version Guid with no arguments. Comparing it against an earlier value is
            // left to callers.
            object[] results = this.Invoke("GetTableOfContentsVersion", new object[0]);
            return ((System.Guid)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/NeedsUpdate", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public int NeedsUpdate() {
            // Returns a plain int whose meaning is set by the server. The proxy does not interpret
            // it.
            object[] results = this.Invoke("NeedsUpdate", new object[0]);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/Search", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public System.Xml.XmlNode Search(ContentQuery query, bool recurse) {
            // The query object is serialized whole. QueryField appears in an XmlInclude on the
            // class so the serializer can handle it when it turns up in the query. recurse is
            // passed through unchanged.
            object[] results = this.Invoke("Search", new object[] {
                        query,
                        recurse});
            // Search results come back as a raw XML node, not as typed objects.
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/UpdateCategory", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void UpdateCategory(string domainName, System.Guid internalName, Value[] displayNames, string icon, CategoryAttribute[] attributes) {
            // Five arguments in signature order. displayNames and attributes are whole arrays, so
            // the call sends a full set rather than single edits, and nothing is read back.
            this.Invoke("UpdateCategory", new object[] {
                        domainName,
                        internalName,
                        displayNames,
                        icon,
                        attributes});
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/UpdateDerivedFamilyLink", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public DerivedFamilyLink UpdateDerivedFamilyLink(System.Guid moniker, long srcLibraryId, System.Guid srcRevisionId, bool active) {
            // Arguments in fixed order: the link's moniker, source library id, source revision
            // Guid, then the active flag.
            object[] results = this.Invoke("UpdateDerivedFamilyLink", new object[] {
                        moniker,
                        srcLibraryId,
                        srcRevisionId,
                        active});
            // The updated link comes back at index 0; a missing one casts to null.
            return ((DerivedFamilyLink)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/UpdateDerivedFamilyLink_BumpRevision", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public DerivedFamilyLink UpdateDerivedFamilyLink_BumpRevision(System.Guid moniker, long srcLibraryId, System.Guid srcRevisionId, bool active) {
            // Same payload and order as UpdateDerivedFamilyLink. Only the operation name differs,
            // so the distinction lies on the server.
            object[] results = this.Invoke("UpdateDerivedFamilyLink_BumpRevision", new object[] {
                        moniker,
                        srcLibraryId,
                        srcRevisionId,
                        active});
            // The result is cast from element 0 in the same way as in UpdateDerivedFamilyLink.
            return ((DerivedFamilyLink)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/UpdateFamily", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Family UpdateFamily(string lang, System.Guid id, System.Guid revisionId, FamilyAspect[] aspects, byte[][] aspectBlobs) {
            // The family is identified by id and revisionId. aspects and aspectBlobs again go as
            // separate arrays, with no length check here.
            object[] results = this.Invoke("UpdateFamily", new object[] {
                        lang,
                        id,
                        revisionId,
                        aspects,
                        aspectBlobs});
            // The server's view of the family after the update, or null if none is returned.
            return ((Family)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/UpdateLibraryEffecPartitionId", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void UpdateLibraryEffecPartitionId(string effecPartitionId) {
            // Sends one string and reads nothing back.
            this.Invoke("UpdateLibraryEffecPartitionId", new object[] {
                        effecPartitionId});
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Content/1/22/2015/ContentService/UpdateLibraryInfo", RequestNamespace="http://AutodeskDM/Services/Content/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Content/1/22/2015/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("KnowledgeLibraryHeaderValue")]
        [global::System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public LibraryInfo UpdateLibraryInfo(LibraryInfo info) {
            // Sends the whole LibraryInfo object and receives one back. A caller that keeps using
            // the old object will not see values the server changed.
            object[] results = this.Invoke("UpdateLibraryInfo", new object[] {
                        info});
            return ((LibraryInfo)(results[0]));
        }

        #endregion

        /// <summary>
        /// An explicit interface member, so it is reachable only through an IWebService reference.
        /// It reads and writes the same base Url that the constructor set, which means the two
        /// views never disagree.
        /// </summary>
        string IWebService.Url {
            get {
                return base.Url;
            }
            set {
                base.Url = value;
            }
        }

        /// <summary>
        /// Forwards to the base Timeout, which governs every call made through this instance.
        /// </summary>
        int IWebService.Timeout {
            get {
                return base.Timeout;
            }
            set {
                base.Timeout = value;
            }
        }

        /// <summary>
        /// Getter only. Callers add certificates by changing the returned base collection in place,
        /// and those changes apply to later calls.
        /// </summary>
        global::System.Security.Cryptography.X509Certificates.X509CertificateCollection IWebService.ClientCertificates {
            get {
                return base.ClientCertificates;
            }
        }

        /// <summary>
        /// Forwards to the base flag. The setting applies to all later calls on the instance.
        /// </summary>
        bool IWebService.UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
            }
        }

        /// <summary>
        /// Credentials set here are the base instance's own and go out with every later operation.
        /// </summary>
        global::System.Net.ICredentials IWebService.Credentials {
            get {
                return base.Credentials;
            }
            set {
                base.Credentials = value;
            }
        }

        /// <summary>
        /// Forwards to the base RequireMtom setting. This is what decides whether byte arrays, such
        /// as the aspect blobs, travel as base64 text or are optimized.
        /// </summary>
        bool IWebService.RequireMtom {
            get {
                return base.RequireMtom;
            }
            set {
                base.RequireMtom = value;
            }
        }
    }

}
