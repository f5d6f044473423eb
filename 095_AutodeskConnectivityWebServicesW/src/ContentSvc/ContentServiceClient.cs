/*
 * Exposes the content service operations as methods that forward their arguments to the WCF
 * Channel and return the channel's result unchanged, so validation and failures come from the
 * service side. Most methods are plain pass-throughs. The exceptions are the aspect reads and
 * writes, whose contract members take message objects or put an out array first. Each of those
 * contract members is implemented explicitly. A public overload with a flat signature builds the
 * request or reorders the arguments, then reaches the explicit member by casting this to
 * ContentService.
 */
namespace Autodesk.Connectivity.WebServices.WCF.ContentSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the ContentService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class ContentServiceClient : WebServiceBaseWCF<ContentService>, ContentService, IContentServiceWebServiceInternal
    {
        /// <summary>
        /// Creates the client through the base class's parameterless constructor, with no binding
        /// or address given here.
        /// </summary>
        public ContentServiceClient()
        {
        }

        /// <summary>
        /// Hands the binding and remote address to the base class unchanged.
        /// </summary>
        public ContentServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Passes the method names straight through and returns the service's flags as received,
        /// without comparing their count with svcMethods.
        /// </summary>
        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        public System.Guid GetLibraryId()
        {
            return Channel.GetLibraryId();
        }

        public LibraryInfo GetLibraryInfo()
        {
            return Channel.GetLibraryInfo();
        }

        public LibraryInfo UpdateLibraryInfo(LibraryInfo info)
        {
            return Channel.UpdateLibraryInfo(info);
        }

        public void UpdateLibraryEffecPartitionId(string effecPartitionId)
        {
            Channel.UpdateLibraryEffecPartitionId(effecPartitionId);
        }

        /// <summary>
        /// The aspect descriptions and their byte arrays are sent as two separate arrays exactly as
        /// given; their lengths are not compared here.
        /// </summary>
        public Family AddFamily(string lang, System.Guid moniker, long srcLibraryId, System.Guid srcMoniker, System.Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs)
        {
            return Channel.AddFamily(lang, moniker, srcLibraryId, srcMoniker, srcRevisionId, srcActive, aspects, aspectBlobs);
        }

        public Family AddFamilyFromLibrary(string lang, System.Guid moniker, System.Guid srcLibraryMoniker, System.Guid srcMoniker, System.Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs)
        {
            return Channel.AddFamilyFromLibrary(lang, moniker, srcLibraryMoniker, srcMoniker, srcRevisionId, srcActive, aspects, aspectBlobs);
        }

        public Family AddDerivedFamily(long libraryId, System.Guid familyId)
        {
            return Channel.AddDerivedFamily(libraryId, familyId);
        }

        public Family UpdateFamily(string lang, System.Guid id, System.Guid revisionId, FamilyAspect[] aspects, byte[][] aspectBlobs)
        {
            return Channel.UpdateFamily(lang, id, revisionId, aspects, aspectBlobs);
        }

        /// <summary>
        /// Explicit implementation of the message-based contract member, reachable only through a
        /// ContentService reference; it sends the whole request object over the channel.
        /// </summary>
        AddFamilyAspectResponse ContentService.AddFamilyAspect(AddFamilyAspectRequest request)
        {
            return Channel.AddFamilyAspect(request);
        }

        /// <summary>
        /// Packs the six arguments into a request in contract order and calls the explicit member
        /// through a cast, because that member is not visible on the class itself. The empty
        /// response is discarded, so the caller gets nothing back on success.
        /// </summary>
        public void AddFamilyAspect(System.Guid internalName, System.Guid revisionId, string aspect, string index, string format, byte[] data)
        {
            AddFamilyAspectRequest inValue = new AddFamilyAspectRequest(internalName, revisionId, aspect, index, format, data);
            ((ContentService)this).AddFamilyAspect(inValue);
        }

        public Family DeleteFamilyAspect(System.Guid internalName, System.Guid revisionId, string aspectName, string index)
        {
            return Channel.DeleteFamilyAspect(internalName, revisionId, aspectName, index);
        }

        public DerivedFamilyLink UpdateDerivedFamilyLink(System.Guid moniker, long srcLibraryId, System.Guid srcRevisionId, bool active)
        {
            return Channel.UpdateDerivedFamilyLink(moniker, srcLibraryId, srcRevisionId, active);
        }

        /// <summary>
        /// Takes the same arguments as UpdateDerivedFamilyLink but calls a separate contract
        /// operation; any difference in effect is decided by the service.
        /// </summary>
        public DerivedFamilyLink UpdateDerivedFamilyLink_BumpRevision(System.Guid moniker, long srcLibraryId, System.Guid srcRevisionId, bool active)
        {
            return Channel.UpdateDerivedFamilyLink_BumpRevision(moniker, srcLibraryId, srcRevisionId, active);
        }

        public void DeleteDerivedFamilyLink(System.Guid moniker)
        {
            Channel.DeleteDerivedFamilyLink(moniker);
        }

        public void DeleteDerivedFamilyLink_BumpRevision(System.Guid moniker)
        {
            Channel.DeleteDerivedFamilyLink_BumpRevision(moniker);
        }

        public Family GetFamilyByMoniker(System.Guid moniker)
        {
            return Channel.GetFamilyByMoniker(moniker);
        }

        public CatParamVal[] GetFamilyRowCatParamVals(System.Guid[] familyMonikers, string[] rowIds, System.Guid[] paramMonikers, string language)
        {
            return Channel.GetFamilyRowCatParamVals(familyMonikers, rowIds, paramMonikers, language);
        }

        public Family[] GetFamiliesByMonikers(System.Guid[] monikers)
        {
            return Channel.GetFamiliesByMonikers(monikers);
        }

        /// <summary>
        /// Explicit member returning the whole response message, with both the description and the
        /// separate data bytes.
        /// </summary>
        GetFamilyAspectResponse ContentService.GetFamilyAspect(GetFamilyAspectRequest request)
        {
            return Channel.GetFamilyAspect(request);
        }

        /// <summary>
        /// Builds the request from the three arguments, calls the explicit member, then splits the
        /// response: data goes to the out parameter and the description is returned. For example,
        /// GetFamilyAspect(id, name, idx, out bytes) leaves in bytes whatever the response's data
        /// field held, null included.
        /// </summary>
        public FamilyAspect GetFamilyAspect(System.Guid familyId, string aspectName, string index, out byte[] data)
        {
            GetFamilyAspectRequest inValue = new GetFamilyAspectRequest(familyId, aspectName, index);
            GetFamilyAspectResponse retVal = ((ContentService)this).GetFamilyAspect(inValue);
            data = retVal.data;
            return retVal.GetFamilyAspectResult;
        }

        /// <summary>
        /// The contract puts the out blob array first; this explicit member keeps that order and
        /// passes it straight to the channel.
        /// </summary>
        FamilyAspect[] ContentService.GetFamilyAspectsByMonikers(out byte[][] aspectBlobArray, System.Guid[] monikerArray, string aspectName)
        {
            return Channel.GetFamilyAspectsByMonikers(out aspectBlobArray, monikerArray, aspectName);
        }

        /// <summary>
        /// Moves the out array to the end and calls the contract-order member through a cast. The
        /// descriptions are returned, and their blobs come back in aspectBlobArray.
        /// </summary>
        public FamilyAspect[] GetFamilyAspectsByMonikers(System.Guid[] monikerArray, string aspectName, out byte[][] aspectBlobArray)
        {
            return ((ContentService)this).GetFamilyAspectsByMonikers(out aspectBlobArray, monikerArray, aspectName);
        }

        public string[] GetFamilyAspectNamesByMoniker(System.Guid moniker)
        {
            return Channel.GetFamilyAspectNamesByMoniker(moniker);
        }

        public string[] GetFamilyAspectIndexNamesByMoniker(System.Guid moniker, string aspectName)
        {
            return Channel.GetFamilyAspectIndexNamesByMoniker(moniker, aspectName);
        }

        FamilyAspect[] ContentService.GetFamilyAspects(out byte[][] aspectBlobArray, System.Guid moniker, string[] aspectNameArray)
        {
            return Channel.GetFamilyAspects(out aspectBlobArray, moniker, aspectNameArray);
        }

        /// <summary>
        /// Same reordering as GetFamilyAspectsByMonikers: the moniker and names come first and the
        /// blobs last, forwarded to the contract-order member.
        /// </summary>
        public FamilyAspect[] GetFamilyAspects(System.Guid moniker, string[] aspectNameArray, out byte[][] aspectBlobArray)
        {
            return ((ContentService)this).GetFamilyAspects(out aspectBlobArray, moniker, aspectNameArray);
        }

        FamilyAspect[] ContentService.GetAllFamilyAspects(out byte[][] aspectBlobs, System.Guid familyId)
        {
            return Channel.GetAllFamilyAspects(out aspectBlobs, familyId);
        }

        /// <summary>
        /// Puts familyId ahead of the out blob array and defers to the explicit member, so the
        /// channel call for this operation stays in one place.
        /// </summary>
        public FamilyAspect[] GetAllFamilyAspects(System.Guid familyId, out byte[][] aspectBlobs)
        {
            return ((ContentService)this).GetAllFamilyAspects(out aspectBlobs, familyId);
        }

        public void DeleteFamily(System.Guid moniker)
        {
            Channel.DeleteFamily(moniker);
        }

        /// <summary>
        /// The search result comes back from the channel as a raw XmlNode; this client neither
        /// parses it nor turns it into a typed object.
        /// </summary>
        public System.Xml.XmlNode Search(ContentQuery query, bool recurse)
        {
            return Channel.Search(query, recurse);
        }

        public System.Xml.XmlNode SearchFullText(ContentQuery query)
        {
            return Channel.SearchFullText(query);
        }

        public Domain[] GetCategoryDomains()
        {
            return Channel.GetCategoryDomains();
        }

        public CategoryIcon[] FindCategoryIcons(System.Guid[] categoryIds)
        {
            return Channel.FindCategoryIcons(categoryIds);
        }

        public long AddCategoryDomain(string domainName, bool hidden)
        {
            return Channel.AddCategoryDomain(domainName, hidden);
        }

        public void AddCategory(string domainName, Category wsCat, System.Guid parentCatName)
        {
            Channel.AddCategory(domainName, wsCat, parentCatName);
        }

        public void AddCategories(string domainName, Category[] wsCats)
        {
            Channel.AddCategories(domainName, wsCats);
        }

        public System.Guid GetCategoriesVersion(string strDomain)
        {
            return Channel.GetCategoriesVersion(strDomain);
        }

        public Category GetCategory(string domainName, string categoryName, string strLanguage, bool getParams, bool getSubcats, bool getAttributes)
        {
            return Channel.GetCategory(domainName, categoryName, strLanguage, getParams, getSubcats, getAttributes);
        }

        public Category[] GetCategories(string strDomain, string strLanguage)
        {
            return Channel.GetCategories(strDomain, strLanguage);
        }

        public void DeleteCategory(string domainName, string categoryName)
        {
            Channel.DeleteCategory(domainName, categoryName);
        }

        public void UpdateCategory(string domainName, System.Guid internalName, Value[] displayNames, string icon, CategoryAttribute[] attributes)
        {
            Channel.UpdateCategory(domainName, internalName, displayNames, icon, attributes);
        }

        public void AddCategoryParameter(string domainName, System.Guid internalName, CategoryParameter param)
        {
            Channel.AddCategoryParameter(domainName, internalName, param);
        }

        public void DeleteCategoryParameter(string domainName, System.Guid internalName, System.Guid paramInternalName)
        {
            Channel.DeleteCategoryParameter(domainName, internalName, paramInternalName);
        }

        public System.Guid GetTableOfContentsVersion()
        {
            return Channel.GetTableOfContentsVersion();
        }

        /// <summary>
        /// Returns the table of contents as an XmlNode, whereas GetTableOfContents2 below returns a
        /// TableOfContents object from a separate operation.
        /// </summary>
        public System.Xml.XmlNode GetTableOfContents(string lang)
        {
            return Channel.GetTableOfContents(lang);
        }

        public TableOfContents GetTableOfContents2(string lang)
        {
            return Channel.GetTableOfContents2(lang);
        }

        public TableOfContents GetMergedTableOfContents(string lang, long[] libraryIds)
        {
            return Channel.GetMergedTableOfContents(lang, libraryIds);
        }

        /// <summary>
        /// Returns the service's integer as is; this client does not interpret its value.
        /// </summary>
        public int NeedsUpdate()
        {
            return Channel.NeedsUpdate();
        }

        public DerivedFamilyLink[] GetDerivedFamilyLinksByFamilyMonikers(System.Guid[] monikerArray)
        {
            return Channel.GetDerivedFamilyLinksByFamilyMonikers(monikerArray);
        }

        public Family[] GetAllDirtyFamilies()
        {
            return Channel.GetAllDirtyFamilies();
        }

        public void CompleteUpdate()
        {
            Channel.CompleteUpdate();
        }

        public System.Guid[] GetCategoryRoots(DBFilter filter)
        {
            return Channel.GetCategoryRoots(filter);
        }

        public string GetCategoryTreeByFamily(System.Guid familyGuid, int catType, string lang)
        {
            return Channel.GetCategoryTreeByFamily(familyGuid, catType, lang);
        }

        public System.Guid[] GetCategoriesByParent(System.Guid parentCategoryGuid, bool recursive, DBFilter filter)
        {
            return Channel.GetCategoriesByParent(parentCategoryGuid, recursive, filter);
        }

        public string[] GetCategoryPropertyValues(System.Guid[] catGuids, System.Guid[] propGuids, string lang)
        {
            return Channel.GetCategoryPropertyValues(catGuids, propGuids, lang);
        }

        public System.Guid[] GetCategoriesByFamily(System.Guid familyGuid)
        {
            return Channel.GetCategoriesByFamily(familyGuid);
        }

        public string[] GetFamilyPropertyValues(System.Guid[] famGuids, System.Guid[] propGuids, string lang)
        {
            return Channel.GetFamilyPropertyValues(famGuids, propGuids, lang);
        }

        public System.Guid GetParentCategory(System.Guid categoryGuid)
        {
            return Channel.GetParentCategory(categoryGuid);
        }

        public System.Guid[] GetAllFamilyGuids(string libName)
        {
            return Channel.GetAllFamilyGuids(libName);
        }

        public System.Guid[] GetCategoryParametersByCategory(System.Guid categoryGuid, bool allCategoryParameters)
        {
            return Channel.GetCategoryParametersByCategory(categoryGuid, allCategoryParameters);
        }

        public System.Guid[] GetCategoryParametersByCategoryParameter(System.Guid categoryParameterGuid)
        {
            return Channel.GetCategoryParametersByCategoryParameter(categoryParameterGuid);
        }

        public string[] GetCategoryParameterPropertyValues(System.Guid[] categoryParameterGuids, System.Guid[] categoryParameterPropertyGuids, string language)
        {
            return Channel.GetCategoryParameterPropertyValues(categoryParameterGuids, categoryParameterPropertyGuids, language);
        }

        public System.Guid[] GetFamiliesByCategory(System.Guid categoryGuid, DBFilter filter)
        {
            // The category GUID and filter go to the service unchanged, and its GUID array is
            // returned as received.
            return Channel.GetFamiliesByCategory(categoryGuid, filter);
        }
    }
}
