namespace Autodesk.Connectivity.WebServices.WCF.ContentSvc;

[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Content/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.ContentSvc.ContentService")]
[WCFExtrasPlus.Soap.SoapHeadersAttribute()]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
[System.ComponentModel.BrowsableAttribute(false)]
internal interface ContentService
{
    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/CheckRolePermissionsResponse")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    bool[] CheckRolePermissions(string[] svcMethods);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetLibraryId", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetLibraryIdResponse")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    System.Guid GetLibraryId();

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetLibraryInfo", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetLibraryInfoResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    LibraryInfo GetLibraryInfo();

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/UpdateLibraryInfo", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/UpdateLibraryInfoResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    LibraryInfo UpdateLibraryInfo(LibraryInfo info);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/UpdateLibraryEffecPartitionId", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/UpdateLibraryEffecPartitionIdResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    void UpdateLibraryEffecPartitionId(string effecPartitionId);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddFamily", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddFamilyResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    Family AddFamily(string lang, System.Guid moniker, long srcLibraryId, System.Guid srcMoniker, System.Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddFamilyFromLibrary", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddFamilyFromLibraryResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    Family AddFamilyFromLibrary(string lang, System.Guid moniker, System.Guid srcLibraryMoniker, System.Guid srcMoniker, System.Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddDerivedFamily", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddDerivedFamilyResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    Family AddDerivedFamily(long libraryId, System.Guid familyId);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/UpdateFamily", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/UpdateFamilyResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    Family UpdateFamily(string lang, System.Guid id, System.Guid revisionId, FamilyAspect[] aspects, byte[][] aspectBlobs);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddFamilyAspect", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddFamilyAspectResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    AddFamilyAspectResponse AddFamilyAspect(AddFamilyAspectRequest request);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/DeleteFamilyAspect", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/DeleteFamilyAspectResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    Family DeleteFamilyAspect(System.Guid internalName, System.Guid revisionId, string aspectName, string index);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/UpdateDerivedFamilyLink", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/UpdateDerivedFamilyLinkResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    DerivedFamilyLink UpdateDerivedFamilyLink(System.Guid moniker, long srcLibraryId, System.Guid srcRevisionId, bool active);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/UpdateDerivedFamilyLink_BumpRevision", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/UpdateDerivedFamilyLink_BumpRevisionResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    DerivedFamilyLink UpdateDerivedFamilyLink_BumpRevision(System.Guid moniker, long srcLibraryId, System.Guid srcRevisionId, bool active);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/DeleteDerivedFamilyLink", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/DeleteDerivedFamilyLinkResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    void DeleteDerivedFamilyLink(System.Guid moniker);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/DeleteDerivedFamilyLink_BumpRevision", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/DeleteDerivedFamilyLink_BumpRevisionResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    void DeleteDerivedFamilyLink_BumpRevision(System.Guid moniker);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyByMoniker", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyByMonikerResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    Family GetFamilyByMoniker(System.Guid moniker);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyRowCatParamVals", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyRowCatParamValsResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    CatParamVal[] GetFamilyRowCatParamVals(System.Guid[] familyMonikers, string[] rowIds, System.Guid[] paramMonikers, string language);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamiliesByMonikers", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamiliesByMonikersResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    Family[] GetFamiliesByMonikers(System.Guid[] monikers);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyAspect", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyAspectResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    GetFamilyAspectResponse GetFamilyAspect(GetFamilyAspectRequest request);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyAspectsByMonikers", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyAspectsByMonikersResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    FamilyAspect[] GetFamilyAspectsByMonikers(out byte[][] aspectBlobArray, System.Guid[] monikerArray, string aspectName);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyAspectNamesByMoniker", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyAspectNamesByMonikerResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    string[] GetFamilyAspectNamesByMoniker(System.Guid moniker);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyAspectIndexNamesByMoniker", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyAspectIndexNamesByMonikerResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    string[] GetFamilyAspectIndexNamesByMoniker(System.Guid moniker, string aspectName);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyAspects", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyAspectsResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    FamilyAspect[] GetFamilyAspects(out byte[][] aspectBlobArray, System.Guid moniker, string[] aspectNameArray);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetAllFamilyAspects", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetAllFamilyAspectsResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    FamilyAspect[] GetAllFamilyAspects(out byte[][] aspectBlobs, System.Guid familyId);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/DeleteFamily", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/DeleteFamilyResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    void DeleteFamily(System.Guid moniker);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/Search", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/SearchResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    System.Xml.XmlNode Search(ContentQuery query, bool recurse);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/SearchFullText", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/SearchFullTextResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    System.Xml.XmlNode SearchFullText(ContentQuery query);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoryDomains", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoryDomainsResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    Domain[] GetCategoryDomains();

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/FindCategoryIcons", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/FindCategoryIconsResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    CategoryIcon[] FindCategoryIcons(System.Guid[] categoryIds);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddCategoryDomain", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddCategoryDomainResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    long AddCategoryDomain(string domainName, bool hidden);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddCategory", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddCategoryResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    void AddCategory(string domainName, Category wsCat, System.Guid parentCatName);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddCategories", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddCategoriesResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    void AddCategories(string domainName, Category[] wsCats);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoriesVersion", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoriesVersionResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    System.Guid GetCategoriesVersion(string strDomain);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategory", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoryResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    Category GetCategory(string domainName, string categoryName, string strLanguage, bool getParams, bool getSubcats, bool getAttributes);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategories", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoriesResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    Category[] GetCategories(string strDomain, string strLanguage);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/DeleteCategory", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/DeleteCategoryResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    void DeleteCategory(string domainName, string categoryName);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/UpdateCategory", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/UpdateCategoryResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    void UpdateCategory(string domainName, System.Guid internalName, Value[] displayNames, string icon, CategoryAttribute[] attributes);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddCategoryParameter", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/AddCategoryParameterResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    void AddCategoryParameter(string domainName, System.Guid internalName, CategoryParameter param);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/DeleteCategoryParameter", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/DeleteCategoryParameterResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    void DeleteCategoryParameter(string domainName, System.Guid internalName, System.Guid paramInternalName);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetTableOfContentsVersion", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetTableOfContentsVersionResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    System.Guid GetTableOfContentsVersion();

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetTableOfContents", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetTableOfContentsResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    System.Xml.XmlNode GetTableOfContents(string lang);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetTableOfContents2", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetTableOfContents2Response")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    TableOfContents GetTableOfContents2(string lang);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetMergedTableOfContents", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetMergedTableOfContentsResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    TableOfContents GetMergedTableOfContents(string lang, long[] libraryIds);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/NeedsUpdate", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/NeedsUpdateResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    int NeedsUpdate();

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetDerivedFamilyLinksByFamilyMonikers", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetDerivedFamilyLinksByFamilyMonikersResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    DerivedFamilyLink[] GetDerivedFamilyLinksByFamilyMonikers(System.Guid[] monikerArray);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetAllDirtyFamilies", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetAllDirtyFamiliesResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    Family[] GetAllDirtyFamilies();

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/CompleteUpdate", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/CompleteUpdateResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    void CompleteUpdate();

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoryRoots", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoryRootsResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    System.Guid[] GetCategoryRoots(DBFilter filter);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoryTreeByFamily", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoryTreeByFamilyResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    string GetCategoryTreeByFamily(System.Guid familyGuid, int catType, string lang);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoriesByParent", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoriesByParentResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    System.Guid[] GetCategoriesByParent(System.Guid parentCategoryGuid, bool recursive, DBFilter filter);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoryPropertyValues", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoryPropertyValuesResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    string[] GetCategoryPropertyValues(System.Guid[] catGuids, System.Guid[] propGuids, string lang);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoriesByFamily", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoriesByFamilyResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    System.Guid[] GetCategoriesByFamily(System.Guid familyGuid);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyPropertyValues", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamilyPropertyValuesResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    string[] GetFamilyPropertyValues(System.Guid[] famGuids, System.Guid[] propGuids, string lang);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetParentCategory", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetParentCategoryResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    System.Guid GetParentCategory(System.Guid categoryGuid);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetAllFamilyGuids", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetAllFamilyGuidsResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    System.Guid[] GetAllFamilyGuids(string libName);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoryParametersByCategory", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoryParametersByCategoryResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    System.Guid[] GetCategoryParametersByCategory(System.Guid categoryGuid, bool allCategoryParameters);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoryParametersByCategoryParameter", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoryParametersByCategoryParameterResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    System.Guid[] GetCategoryParametersByCategoryParameter(System.Guid categoryParameterGuid);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoryParameterPropertyValues", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetCategoryParameterPropertyValuesResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    string[] GetCategoryParameterPropertyValues(System.Guid[] categoryParameterGuids, System.Guid[] categoryParameterPropertyGuids, string language);

    [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamiliesByCategory", ReplyAction="http://AutodeskDM/Services/Content/12/08/2025/ContentService/GetFamiliesByCategoryResponse")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CatParamVal[]))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(QueryField))]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
    System.Guid[] GetFamiliesByCategory(System.Guid categoryGuid, DBFilter filter);
}
