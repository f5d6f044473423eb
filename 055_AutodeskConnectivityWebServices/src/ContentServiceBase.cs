/*
 * Wraps a content-service object in a class whose calls can be overridden. Each public method
 * hands its arguments unchanged to a protected twin whose name ends in an underscore, and that
 * twin calls the same-named member on the Service member inherited from ServiceBase and returns
 * its result as is. A subclass that overrides a public method to add checks or logging can call
 * the twin to reach the service without dispatching back into its own override. The class declares
 * no fields. The only property, the library header, bypasses the twin pattern and reads and writes
 * Service directly.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class ContentServiceBase : ServiceBase<IContentService>, IContentServiceWebService, IWebService, IContentService
    {
        /// <summary>
        /// The one service object is passed for both base constructor parameters, so anything the
        /// base stores from either refers to the same instance. The argument must be an
        /// IContentServiceWebServiceInternal, and every forwarding call below goes through the
        /// inherited Service member.
        /// </summary>
        protected ContentServiceBase(IContentServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// An override of AddCategories should call this twin, not this.AddCategories. The latter
        /// is virtual, so it would dispatch back to the override and recurse until the stack
        /// overflows.
        /// </summary>
        protected void AddCategories_(string domainName, Category[] wsCats)
        {
            Service.AddCategories(domainName, wsCats);
        }

        /// <summary>
        /// With the default body, the work happens in the twin. Overriding this method changes what
        /// callers of AddCategories get, while the twin still reaches the service as before.
        /// </summary>
        public virtual void AddCategories(string domainName, Category[] wsCats)
        {
            this.AddCategories_(domainName, wsCats);
        }

        /// <summary>
        /// parentCatName is typed Guid and passes through untouched. Nothing at this layer tests it
        /// for Guid.Empty or checks that such a parent exists, so those cases are left to the
        /// service.
        /// </summary>
        protected void AddCategory_(string domainName, Category wsCat, Guid parentCatName)
        {
            Service.AddCategory(domainName, wsCat, parentCatName);
        }

        public virtual void AddCategory(string domainName, Category wsCat, Guid parentCatName)
        {
            this.AddCategory_(domainName, wsCat, parentCatName);
        }

        /// <summary>
        /// The long returned by the service comes back unchanged. Nothing here maps or caches it,
        /// so with the default bodies every call reaches the service.
        /// </summary>
        protected long AddCategoryDomain_(string domainName, bool hidden)
        {
            return Service.AddCategoryDomain(domainName, hidden);
        }

        public virtual long AddCategoryDomain(string domainName, bool hidden)
        {
            return this.AddCategoryDomain_(domainName, hidden);
        }

        /// <summary>
        /// The three arguments keep their order on the way through: the category's Guid is
        /// internalName, and param is the parameter to attach.
        /// </summary>
        protected void AddCategoryParameter_(string domainName, Guid internalName, CategoryParameter param)
        {
            Service.AddCategoryParameter(domainName, internalName, param);
        }

        public virtual void AddCategoryParameter(string domainName, Guid internalName, CategoryParameter param)
        {
            this.AddCategoryParameter_(domainName, internalName, param);
        }

        /// <summary>
        /// libraryId is a long here, while AddFamilyFromLibrary names its source library with a
        /// Guid. Both twins forward only what they receive.
        /// </summary>
        protected Family AddDerivedFamily_(long libraryId, Guid familyId)
        {
            return Service.AddDerivedFamily(libraryId, familyId);
        }

        public virtual Family AddDerivedFamily(long libraryId, Guid familyId)
        {
            return this.AddDerivedFamily_(libraryId, familyId);
        }

        /// <summary>
        /// All eight arguments reach the service in the same order and as the same references. Null
        /// arrays, or aspects and aspectBlobs of different lengths, are not caught here and reach
        /// the service as given.
        /// </summary>
        protected Family AddFamily_(string lang, Guid moniker, long srcLibraryId, Guid srcMoniker, Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs)
        {
            return Service.AddFamily(lang, moniker, srcLibraryId, srcMoniker, srcRevisionId, srcActive, aspects, aspectBlobs);
        }

        public virtual Family AddFamily(string lang, Guid moniker, long srcLibraryId, Guid srcMoniker, Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs)
        {
            return this.AddFamily_(lang, moniker, srcLibraryId, srcMoniker, srcRevisionId, srcActive, aspects, aspectBlobs);
        }

        protected void AddFamilyAspect_(Guid internalName, Guid revisionId, string aspect, string index, string format, byte[] data)
        {
            Service.AddFamilyAspect(internalName, revisionId, aspect, index, format, data);
        }

        /// <summary>
        /// An override that changes the blob in data before calling the twin changes what the
        /// service stores. The twin adds no copy of its own.
        /// </summary>
        public virtual void AddFamilyAspect(Guid internalName, Guid revisionId, string aspect, string index, string format, byte[] data)
        {
            this.AddFamilyAspect_(internalName, revisionId, aspect, index, format, data);
        }

        /// <summary>
        /// This differs from AddFamily only in taking the source library as Guid srcLibraryMoniker
        /// instead of long srcLibraryId. The other seven arguments and the Family result pass
        /// through the same way.
        /// </summary>
        protected Family AddFamilyFromLibrary_(string lang, Guid moniker, Guid srcLibraryMoniker, Guid srcMoniker, Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs)
        {
            return Service.AddFamilyFromLibrary(lang, moniker, srcLibraryMoniker, srcMoniker, srcRevisionId, srcActive, aspects, aspectBlobs);
        }

        public virtual Family AddFamilyFromLibrary(string lang, Guid moniker, Guid srcLibraryMoniker, Guid srcMoniker, Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs)
        {
            return this.AddFamilyFromLibrary_(lang, moniker, srcLibraryMoniker, srcMoniker, srcRevisionId, srcActive, aspects, aspectBlobs);
        }

        /// <summary>
        /// The bool array comes back exactly as the service built it. This layer does not check
        /// that it has one entry per name in svcMethods, nor does it replace a null result.
        /// </summary>
        protected bool[] CheckRolePermissions_(string[] svcMethods)
        {
            return Service.CheckRolePermissions(svcMethods);
        }

        public virtual bool[] CheckRolePermissions(string[] svcMethods)
        {
            return this.CheckRolePermissions_(svcMethods);
        }

        /// <summary>
        /// There are no arguments and no result. Neither this twin nor its public method catches
        /// anything, so any exception thrown by the service reaches the caller.
        /// </summary>
        protected void CompleteUpdate_()
        {
            Service.CompleteUpdate();
        }

        public virtual void CompleteUpdate()
        {
            this.CompleteUpdate_();
        }

        /// <summary>
        /// The category is named by a string here, while UpdateCategory and the parameter calls
        /// identify categories by Guid internalName.
        /// </summary>
        protected void DeleteCategory_(string domainName, string categoryName)
        {
            Service.DeleteCategory(domainName, categoryName);
        }

        public virtual void DeleteCategory(string domainName, string categoryName)
        {
            this.DeleteCategory_(domainName, categoryName);
        }

        /// <summary>
        /// Two Guids are forwarded in order: internalName for the category, then paramInternalName
        /// for the parameter to remove.
        /// </summary>
        protected void DeleteCategoryParameter_(string domainName, Guid internalName, Guid paramInternalName)
        {
            Service.DeleteCategoryParameter(domainName, internalName, paramInternalName);
        }

        public virtual void DeleteCategoryParameter(string domainName, Guid internalName, Guid paramInternalName)
        {
            this.DeleteCategoryParameter_(domainName, internalName, paramInternalName);
        }

        /// <summary>
        /// DeleteDerivedFamilyLink_ is the twin of DeleteDerivedFamilyLink only. It is a different
        /// method from DeleteDerivedFamilyLink_BumpRevision_, whose name has the trailing
        /// underscore added after the full name.
        /// </summary>
        protected void DeleteDerivedFamilyLink_(Guid moniker)
        {
            Service.DeleteDerivedFamilyLink(moniker);
        }

        public virtual void DeleteDerivedFamilyLink(Guid moniker)
        {
            this.DeleteDerivedFamilyLink_(moniker);
        }

        /// <summary>
        /// DeleteDerivedFamilyLink_BumpRevision becomes DeleteDerivedFamilyLink_BumpRevision_ when
        /// the underscore is appended. Take care with the embedded underscore when overriding or
        /// searching for either pair.
        /// </summary>
        protected void DeleteDerivedFamilyLink_BumpRevision_(Guid moniker)
        {
            Service.DeleteDerivedFamilyLink_BumpRevision(moniker);
        }

        public virtual void DeleteDerivedFamilyLink_BumpRevision(Guid moniker)
        {
            this.DeleteDerivedFamilyLink_BumpRevision_(moniker);
        }

        protected void DeleteFamily_(Guid moniker)
        {
            Service.DeleteFamily(moniker);
        }

        public virtual void DeleteFamily(Guid moniker)
        {
            this.DeleteFamily_(moniker);
        }

        /// <summary>
        /// Unlike DeleteFamily, this returns a Family from the service, passed back without
        /// inspection, null included.
        /// </summary>
        protected Family DeleteFamilyAspect_(Guid internalName, Guid revisionId, string aspectName, string index)
        {
            return Service.DeleteFamilyAspect(internalName, revisionId, aspectName, index);
        }

        public virtual Family DeleteFamilyAspect(Guid internalName, Guid revisionId, string aspectName, string index)
        {
            return this.DeleteFamilyAspect_(internalName, revisionId, aspectName, index);
        }

        protected CategoryIcon[] FindCategoryIcons_(Guid[] categoryIds)
        {
            return Service.FindCategoryIcons(categoryIds);
        }

        public virtual CategoryIcon[] FindCategoryIcons(Guid[] categoryIds)
        {
            return this.FindCategoryIcons_(categoryIds);
        }

        /// <summary>
        /// Takes no arguments. The Family array is whatever the service returns on this call, since
        /// no result is held between calls.
        /// </summary>
        protected Family[] GetAllDirtyFamilies_()
        {
            return Service.GetAllDirtyFamilies();
        }

        public virtual Family[] GetAllDirtyFamilies()
        {
            return this.GetAllDirtyFamilies_();
        }

        /// <summary>
        /// aspectBlobs is assigned by the service call itself. Because the out parameter is passed
        /// straight through, the caller sees exactly what the service wrote.
        /// </summary>
        protected FamilyAspect[] GetAllFamilyAspects_(Guid familyId, out byte[][] aspectBlobs)
        {
            return Service.GetAllFamilyAspects(familyId, out aspectBlobs);
        }

        /// <summary>
        /// An override that skips the twin must still assign aspectBlobs on every return path, as
        /// C# requires for out parameters.
        /// </summary>
        public virtual FamilyAspect[] GetAllFamilyAspects(Guid familyId, out byte[][] aspectBlobs)
        {
            return this.GetAllFamilyAspects_(familyId, out aspectBlobs);
        }

        protected Guid[] GetAllFamilyGuids_(string libName)
        {
            return Service.GetAllFamilyGuids(libName);
        }

        public virtual Guid[] GetAllFamilyGuids(string libName)
        {
            return this.GetAllFamilyGuids_(libName);
        }

        /// <summary>
        /// Both strings go to the service as given. Null or empty values are not replaced with any
        /// default here.
        /// </summary>
        protected Category[] GetCategories_(string strDomain, string strLanguage)
        {
            return Service.GetCategories(strDomain, strLanguage);
        }

        public virtual Category[] GetCategories(string strDomain, string strLanguage)
        {
            return this.GetCategories_(strDomain, strLanguage);
        }

        protected Guid[] GetCategoriesByFamily_(Guid familyGuid)
        {
            return Service.GetCategoriesByFamily(familyGuid);
        }

        public virtual Guid[] GetCategoriesByFamily(Guid familyGuid)
        {
            return this.GetCategoriesByFamily_(familyGuid);
        }

        /// <summary>
        /// recursive and filter pass through unchanged. Whether the result holds only direct
        /// children or the whole subtree is decided by the service from recursive.
        /// </summary>
        protected Guid[] GetCategoriesByParent_(Guid parentCategoryGuid, bool recursive, DBFilter filter)
        {
            return Service.GetCategoriesByParent(parentCategoryGuid, recursive, filter);
        }

        public virtual Guid[] GetCategoriesByParent(Guid parentCategoryGuid, bool recursive, DBFilter filter)
        {
            return this.GetCategoriesByParent_(parentCategoryGuid, recursive, filter);
        }

        /// <summary>
        /// The Guid returned for the domain comes straight from the service and is not stored here.
        /// Each call asks again.
        /// </summary>
        protected Guid GetCategoriesVersion_(string strDomain)
        {
            return Service.GetCategoriesVersion(strDomain);
        }

        public virtual Guid GetCategoriesVersion(string strDomain)
        {
            return this.GetCategoriesVersion_(strDomain);
        }

        /// <summary>
        /// The three bool flags are forwarded in their order: getParams, getSubcats, getAttributes.
        /// Swapping two in an override changes which parts of the Category the service is asked to
        /// fill.
        /// </summary>
        protected Category GetCategory_(string domainName, string categoryName, string strLanguage, bool getParams, bool getSubcats, bool getAttributes)
        {
            return Service.GetCategory(domainName, categoryName, strLanguage, getParams, getSubcats, getAttributes);
        }

        public virtual Category GetCategory(string domainName, string categoryName, string strLanguage, bool getParams, bool getSubcats, bool getAttributes)
        {
            return this.GetCategory_(domainName, categoryName, strLanguage, getParams, getSubcats, getAttributes);
        }

        protected Domain[] GetCategoryDomains_()
        {
            return Service.GetCategoryDomains();
        }

        public virtual Domain[] GetCategoryDomains()
        {
            return this.GetCategoryDomains_();
        }

        /// <summary>
        /// The two Guid arrays and the language go through as the same references. Pairing of the
        /// result with the inputs is left to the service.
        /// </summary>
        protected string[] GetCategoryParameterPropertyValues_(Guid[] categoryParameterGuids, Guid[] categoryParameterPropertyGuids, string language)
        {
            return Service.GetCategoryParameterPropertyValues(categoryParameterGuids, categoryParameterPropertyGuids, language);
        }

        public virtual string[] GetCategoryParameterPropertyValues(Guid[] categoryParameterGuids, Guid[] categoryParameterPropertyGuids, string language)
        {
            return this.GetCategoryParameterPropertyValues_(categoryParameterGuids, categoryParameterPropertyGuids, language);
        }

        protected Guid[] GetCategoryParametersByCategory_(Guid categoryGuid, bool allCategoryParameters)
        {
            return Service.GetCategoryParametersByCategory(categoryGuid, allCategoryParameters);
        }

        public virtual Guid[] GetCategoryParametersByCategory(Guid categoryGuid, bool allCategoryParameters)
        {
            return this.GetCategoryParametersByCategory_(categoryGuid, allCategoryParameters);
        }

        protected Guid[] GetCategoryParametersByCategoryParameter_(Guid categoryParameterGuid)
        {
            return Service.GetCategoryParametersByCategoryParameter(categoryParameterGuid);
        }

        public virtual Guid[] GetCategoryParametersByCategoryParameter(Guid categoryParameterGuid)
        {
            return this.GetCategoryParametersByCategoryParameter_(categoryParameterGuid);
        }

        protected string[] GetCategoryPropertyValues_(Guid[] catGuids, Guid[] propGuids, string lang)
        {
            return Service.GetCategoryPropertyValues(catGuids, propGuids, lang);
        }

        public virtual string[] GetCategoryPropertyValues(Guid[] catGuids, Guid[] propGuids, string lang)
        {
            return this.GetCategoryPropertyValues_(catGuids, propGuids, lang);
        }

        protected Guid[] GetCategoryRoots_(DBFilter filter)
        {
            return Service.GetCategoryRoots(filter);
        }

        public virtual Guid[] GetCategoryRoots(DBFilter filter)
        {
            return this.GetCategoryRoots_(filter);
        }

        /// <summary>
        /// catType is an int passed on with no range check. The string result reaches the caller
        /// unparsed.
        /// </summary>
        protected string GetCategoryTreeByFamily_(Guid familyGuid, int catType, string lang)
        {
            return Service.GetCategoryTreeByFamily(familyGuid, catType, lang);
        }

        public virtual string GetCategoryTreeByFamily(Guid familyGuid, int catType, string lang)
        {
            return this.GetCategoryTreeByFamily_(familyGuid, catType, lang);
        }

        /// <summary>
        /// The DerivedFamilyLink array is returned as the service built it, without reordering or
        /// filtering against monikerArray.
        /// </summary>
        protected DerivedFamilyLink[] GetDerivedFamilyLinksByFamilyMonikers_(Guid[] monikerArray)
        {
            return Service.GetDerivedFamilyLinksByFamilyMonikers(monikerArray);
        }

        public virtual DerivedFamilyLink[] GetDerivedFamilyLinksByFamilyMonikers(Guid[] monikerArray)
        {
            return this.GetDerivedFamilyLinksByFamilyMonikers_(monikerArray);
        }

        protected Guid[] GetFamiliesByCategory_(Guid categoryGuid, DBFilter filter)
        {
            return Service.GetFamiliesByCategory(categoryGuid, filter);
        }

        public virtual Guid[] GetFamiliesByCategory(Guid categoryGuid, DBFilter filter)
        {
            return this.GetFamiliesByCategory_(categoryGuid, filter);
        }

        protected Family[] GetFamiliesByMonikers_(Guid[] monikers)
        {
            return Service.GetFamiliesByMonikers(monikers);
        }

        public virtual Family[] GetFamiliesByMonikers(Guid[] monikers)
        {
            return this.GetFamiliesByMonikers_(monikers);
        }

        /// <summary>
        /// data is filled by the service in the same call that returns the FamilyAspect. An
        /// override must set data itself if it returns without calling this twin.
        /// </summary>
        protected FamilyAspect GetFamilyAspect_(Guid familyId, string aspectName, string index, out byte[] data)
        {
            return Service.GetFamilyAspect(familyId, aspectName, index, out data);
        }

        public virtual FamilyAspect GetFamilyAspect(Guid familyId, string aspectName, string index, out byte[] data)
        {
            return this.GetFamilyAspect_(familyId, aspectName, index, out data);
        }

        protected string[] GetFamilyAspectIndexNamesByMoniker_(Guid moniker, string aspectName)
        {
            return Service.GetFamilyAspectIndexNamesByMoniker(moniker, aspectName);
        }

        public virtual string[] GetFamilyAspectIndexNamesByMoniker(Guid moniker, string aspectName)
        {
            return this.GetFamilyAspectIndexNamesByMoniker_(moniker, aspectName);
        }

        protected string[] GetFamilyAspectNamesByMoniker_(Guid moniker)
        {
            return Service.GetFamilyAspectNamesByMoniker(moniker);
        }

        public virtual string[] GetFamilyAspectNamesByMoniker(Guid moniker)
        {
            return this.GetFamilyAspectNamesByMoniker_(moniker);
        }

        /// <summary>
        /// aspectBlobArray is an out parameter set by the service along with the returned array.
        /// This layer neither copies nor checks either of them.
        /// </summary>
        protected FamilyAspect[] GetFamilyAspects_(Guid moniker, string[] aspectNameArray, out byte[][] aspectBlobArray)
        {
            return Service.GetFamilyAspects(moniker, aspectNameArray, out aspectBlobArray);
        }

        public virtual FamilyAspect[] GetFamilyAspects(Guid moniker, string[] aspectNameArray, out byte[][] aspectBlobArray)
        {
            return this.GetFamilyAspects_(moniker, aspectNameArray, out aspectBlobArray);
        }

        /// <summary>
        /// Several monikers are given, but only one aspectName. The method forwards them together
        /// with the out blob array in a single call.
        /// </summary>
        protected FamilyAspect[] GetFamilyAspectsByMonikers_(Guid[] monikerArray, string aspectName, out byte[][] aspectBlobArray)
        {
            return Service.GetFamilyAspectsByMonikers(monikerArray, aspectName, out aspectBlobArray);
        }

        public virtual FamilyAspect[] GetFamilyAspectsByMonikers(Guid[] monikerArray, string aspectName, out byte[][] aspectBlobArray)
        {
            return this.GetFamilyAspectsByMonikers_(monikerArray, aspectName, out aspectBlobArray);
        }

        protected Family GetFamilyByMoniker_(Guid moniker)
        {
            return Service.GetFamilyByMoniker(moniker);
        }

        public virtual Family GetFamilyByMoniker(Guid moniker)
        {
            return this.GetFamilyByMoniker_(moniker);
        }

        protected string[] GetFamilyPropertyValues_(Guid[] famGuids, Guid[] propGuids, string lang)
        {
            return Service.GetFamilyPropertyValues(famGuids, propGuids, lang);
        }

        public virtual string[] GetFamilyPropertyValues(Guid[] famGuids, Guid[] propGuids, string lang)
        {
            return this.GetFamilyPropertyValues_(famGuids, propGuids, lang);
        }

        /// <summary>
        /// Four arguments are forwarded in order: family monikers, row ids, parameter monikers and
        /// the language. The CatParamVal array comes back unchanged.
        /// </summary>
        protected CatParamVal[] GetFamilyRowCatParamVals_(Guid[] familyMonikers, string[] rowIds, Guid[] paramMonikers, string language)
        {
            return Service.GetFamilyRowCatParamVals(familyMonikers, rowIds, paramMonikers, language);
        }

        public virtual CatParamVal[] GetFamilyRowCatParamVals(Guid[] familyMonikers, string[] rowIds, Guid[] paramMonikers, string language)
        {
            return this.GetFamilyRowCatParamVals_(familyMonikers, rowIds, paramMonikers, language);
        }

        protected Guid GetLibraryId_()
        {
            return Service.GetLibraryId();
        }

        public virtual Guid GetLibraryId()
        {
            return this.GetLibraryId_();
        }

        protected LibraryInfo GetLibraryInfo_()
        {
            return Service.GetLibraryInfo();
        }

        public virtual LibraryInfo GetLibraryInfo()
        {
            return this.GetLibraryInfo_();
        }

        /// <summary>
        /// libraryIds is forwarded as given. Any merging of libraries into one TableOfContents
        /// happens in the service, not here.
        /// </summary>
        protected TableOfContents GetMergedTableOfContents_(string lang, long[] libraryIds)
        {
            return Service.GetMergedTableOfContents(lang, libraryIds);
        }

        public virtual TableOfContents GetMergedTableOfContents(string lang, long[] libraryIds)
        {
            return this.GetMergedTableOfContents_(lang, libraryIds);
        }

        protected Guid GetParentCategory_(Guid categoryGuid)
        {
            return Service.GetParentCategory(categoryGuid);
        }

        public virtual Guid GetParentCategory(Guid categoryGuid)
        {
            return this.GetParentCategory_(categoryGuid);
        }

        /// <summary>
        /// This returns a raw System.Xml.XmlNode, while GetTableOfContents2 returns a
        /// TableOfContents object. Both forward lang unchanged.
        /// </summary>
        protected System.Xml.XmlNode GetTableOfContents_(string lang)
        {
            return Service.GetTableOfContents(lang);
        }

        public virtual System.Xml.XmlNode GetTableOfContents(string lang)
        {
            return this.GetTableOfContents_(lang);
        }

        protected TableOfContents GetTableOfContents2_(string lang)
        {
            return Service.GetTableOfContents2(lang);
        }

        public virtual TableOfContents GetTableOfContents2(string lang)
        {
            return this.GetTableOfContents2_(lang);
        }

        protected Guid GetTableOfContentsVersion_()
        {
            return Service.GetTableOfContentsVersion();
        }

        public virtual Guid GetTableOfContentsVersion()
        {
            return this.GetTableOfContentsVersion_();
        }

        /// <summary>
        /// The int from the service is returned as is. No meaning is given to its values at this
        /// layer.
        /// </summary>
        protected int NeedsUpdate_()
        {
            return Service.NeedsUpdate();
        }

        public virtual int NeedsUpdate()
        {
            return this.NeedsUpdate_();
        }

        /// <summary>
        /// query and recurse go through unchanged, and the XmlNode result is handed back without
        /// parsing.
        /// </summary>
        protected System.Xml.XmlNode Search_(ContentQuery query, bool recurse)
        {
            return Service.Search(query, recurse);
        }

        public virtual System.Xml.XmlNode Search(ContentQuery query, bool recurse)
        {
            return this.Search_(query, recurse);
        }

        protected System.Xml.XmlNode SearchFullText_(ContentQuery query)
        {
            return Service.SearchFullText(query);
        }

        public virtual System.Xml.XmlNode SearchFullText(ContentQuery query)
        {
            return this.SearchFullText_(query);
        }

        /// <summary>
        /// displayNames, icon and attributes are forwarded as given, null included. This layer does
        /// not merge them with the category's current values.
        /// </summary>
        protected void UpdateCategory_(string domainName, Guid internalName, Value[] displayNames, string icon, CategoryAttribute[] attributes)
        {
            Service.UpdateCategory(domainName, internalName, displayNames, icon, attributes);
        }

        public virtual void UpdateCategory(string domainName, Guid internalName, Value[] displayNames, string icon, CategoryAttribute[] attributes)
        {
            this.UpdateCategory_(domainName, internalName, displayNames, icon, attributes);
        }

        /// <summary>
        /// Forwards the moniker, source library id, source revision and active flag to the service
        /// and returns the DerivedFamilyLink it produces.
        /// </summary>
        protected DerivedFamilyLink UpdateDerivedFamilyLink_(Guid moniker, long srcLibraryId, Guid srcRevisionId, bool active)
        {
            return Service.UpdateDerivedFamilyLink(moniker, srcLibraryId, srcRevisionId, active);
        }

        public virtual DerivedFamilyLink UpdateDerivedFamilyLink(Guid moniker, long srcLibraryId, Guid srcRevisionId, bool active)
        {
            return this.UpdateDerivedFamilyLink_(moniker, srcLibraryId, srcRevisionId, active);
        }

        /// <summary>
        /// Same arguments as UpdateDerivedFamilyLink, but this calls the service's BumpRevision
        /// variant. The two pairs are easy to mix up because the underscore sits in both names.
        /// </summary>
        protected DerivedFamilyLink UpdateDerivedFamilyLink_BumpRevision_(Guid moniker, long srcLibraryId, Guid srcRevisionId, bool active)
        {
            return Service.UpdateDerivedFamilyLink_BumpRevision(moniker, srcLibraryId, srcRevisionId, active);
        }

        public virtual DerivedFamilyLink UpdateDerivedFamilyLink_BumpRevision(Guid moniker, long srcLibraryId, Guid srcRevisionId, bool active)
        {
            return this.UpdateDerivedFamilyLink_BumpRevision_(moniker, srcLibraryId, srcRevisionId, active);
        }

        /// <summary>
        /// lang, id, revisionId and the aspect arrays reach the service in this order. The Family
        /// returned is the service's result, not a copy of any argument.
        /// </summary>
        protected Family UpdateFamily_(string lang, Guid id, Guid revisionId, FamilyAspect[] aspects, byte[][] aspectBlobs)
        {
            return Service.UpdateFamily(lang, id, revisionId, aspects, aspectBlobs);
        }

        public virtual Family UpdateFamily(string lang, Guid id, Guid revisionId, FamilyAspect[] aspects, byte[][] aspectBlobs)
        {
            return this.UpdateFamily_(lang, id, revisionId, aspects, aspectBlobs);
        }

        /// <summary>
        /// The string effecPartitionId is passed on unchanged, with no check for null or empty.
        /// </summary>
        protected void UpdateLibraryEffecPartitionId_(string effecPartitionId)
        {
            Service.UpdateLibraryEffecPartitionId(effecPartitionId);
        }

        public virtual void UpdateLibraryEffecPartitionId(string effecPartitionId)
        {
            this.UpdateLibraryEffecPartitionId_(effecPartitionId);
        }

        /// <summary>
        /// The returned LibraryInfo is the service's result. This layer does not copy it into info
        /// or compare the two.
        /// </summary>
        protected LibraryInfo UpdateLibraryInfo_(LibraryInfo info)
        {
            return Service.UpdateLibraryInfo(info);
        }

        public virtual LibraryInfo UpdateLibraryInfo(LibraryInfo info)
        {
            return this.UpdateLibraryInfo_(info);
        }

        /// <summary>
        /// Unlike the methods, this property has no underscore twin. An override can reach the
        /// service's value through base.KnowledgeLibraryHeaderValue.
        /// </summary>
        public virtual KnowledgeLibraryHeader KnowledgeLibraryHeaderValue
        {
            // Reads Service on every get, so a header set on the same service object elsewhere is
            // seen at once.
            get { return Service.KnowledgeLibraryHeaderValue; }
            // Writes straight through to Service, and a null value is passed on as is.
            set { Service.KnowledgeLibraryHeaderValue = value; }
        }
    }
}
