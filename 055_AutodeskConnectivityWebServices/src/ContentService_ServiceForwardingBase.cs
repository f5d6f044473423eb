/*
 * Passes every content-service call, and the KnowledgeLibraryHeaderValue property, straight
 * through to the ForwardTo member inherited from ServiceForwardingBase. Each operation is a pair:
 * a public virtual method that only calls a protected non-virtual twin with a trailing underscore,
 * and that twin calls the same operation on ForwardTo and returns its result. A subclass overrides
 * the virtual method to add work around a call, or to replace it, and calls the twin when the
 * wrapped service should do the work. Nothing is stored here: header values and results all live
 * on, and come from, the wrapped object.
 */
namespace Autodesk.Connectivity.WebServices
{
	using System;
	using System.Xml.Serialization;
	
	/// <summary>
	/// The class is abstract, so it is used only through a subclass. Because it implements
	/// IContentServiceWebService itself, an instance can be passed to another wrapper's
	/// constructor, so forwarding layers can be stacked, each one's ForwardTo being the next.
	/// </summary>
	public abstract class ContentService_ServiceForwardingBase : ServiceForwardingBase<IContentServiceWebService>, IContentServiceWebService
	{
		/// <summary>
		/// Hands forwardTo to the base constructor and keeps no copy of its own; every later call
		/// reaches the wrapped service only through the inherited ForwardTo.
		/// </summary>
		protected ContentService_ServiceForwardingBase(IContentServiceWebService forwardTo) : base (forwardTo) 
		{ 
		}
		/// <summary>
		/// Has no backing field. Reading or writing goes through KnowledgeLibraryHeaderValue_ to
		/// the wrapped service, so a value set here is the value the wrapped object holds. A
		/// subclass can override this property to inspect or replace the header on its way in or
		/// out.
		/// </summary>
		public virtual KnowledgeLibraryHeader KnowledgeLibraryHeaderValue { get { return KnowledgeLibraryHeaderValue_; } set { KnowledgeLibraryHeaderValue_ = value; } }
		/// <summary>
		/// Protected pass-through for the header, like the underscore twins of the methods; an
		/// override of the public property can call it to reach the wrapped object's value.
		/// </summary>
		protected KnowledgeLibraryHeader KnowledgeLibraryHeaderValue_ { get { return ForwardTo.KnowledgeLibraryHeaderValue; } set { ForwardTo.KnowledgeLibraryHeaderValue = value; } }

		/// <summary>
		/// Like every public method below, this one only calls its underscore twin, and overriding
		/// it is the hook for changing behaviour. The array is passed on as the same reference,
		/// unchecked, so null or empty input is left to the wrapped service to handle.
		/// </summary>
		public virtual void AddCategories(string domainName, Category[] wsCats)
		{
			AddCategories_(domainName, wsCats);
		}
		/// <summary>
		/// Non-virtual, so it reaches ForwardTo even when the public method is overridden. Nothing
		/// here catches exceptions, so a failure in the wrapped call reaches the caller unchanged.
		/// </summary>
		protected void AddCategories_(string domainName, Category[] wsCats)
		{
			ForwardTo.AddCategories(domainName, wsCats);
		}

		/// <summary>
		/// The Guid is forwarded under the same parameter name, parentCatName, with no lookup or
		/// conversion in this layer.
		/// </summary>
		public virtual void AddCategory(string domainName, Category wsCat, System.Guid parentCatName)
		{
			AddCategory_(domainName, wsCat, parentCatName);
		}
		protected void AddCategory_(string domainName, Category wsCat, System.Guid parentCatName)
		{
			ForwardTo.AddCategory(domainName, wsCat, parentCatName);
		}

		/// <summary>
		/// Returns the wrapped service's long unchanged; nothing here interprets or caches it.
		/// </summary>
		public virtual long AddCategoryDomain(string domainName, bool hidden)
		{
			return AddCategoryDomain_(domainName, hidden);
		}
		protected long AddCategoryDomain_(string domainName, bool hidden)
		{
			return ForwardTo.AddCategoryDomain(domainName, hidden);
		}

		public virtual void AddCategoryParameter(string domainName, System.Guid internalName, CategoryParameter param)
		{
			AddCategoryParameter_(domainName, internalName, param);
		}
		protected void AddCategoryParameter_(string domainName, System.Guid internalName, CategoryParameter param)
		{
			ForwardTo.AddCategoryParameter(domainName, internalName, param);
		}

		/// <summary>
		/// The returned Family is the object the wrapped call produced; this layer neither builds
		/// nor alters it.
		/// </summary>
		public virtual Family AddDerivedFamily(long libraryId, System.Guid familyId)
		{
			return AddDerivedFamily_(libraryId, familyId);
		}
		protected Family AddDerivedFamily_(long libraryId, System.Guid familyId)
		{
			return ForwardTo.AddDerivedFamily(libraryId, familyId);
		}

		/// <summary>
		/// The aspects and aspectBlobs arrays are forwarded as given, with no check that their
		/// lengths match. Any pairing of aspects with blobs is left to the wrapped service.
		/// </summary>
		public virtual Family AddFamily(string lang, System.Guid moniker, long srcLibraryId, System.Guid srcMoniker, System.Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs)
		{
			return AddFamily_(lang, moniker, srcLibraryId, srcMoniker, srcRevisionId, srcActive, aspects, aspectBlobs);
		}
		protected Family AddFamily_(string lang, System.Guid moniker, long srcLibraryId, System.Guid srcMoniker, System.Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs)
		{
			return ForwardTo.AddFamily(lang, moniker, srcLibraryId, srcMoniker, srcRevisionId, srcActive, aspects, aspectBlobs);
		}

		/// <summary>
		/// The base64Binary XmlElement attribute on data changes nothing in this in-process
		/// forwarding. It matters only to code that reads the parameter's attributes, such as
		/// XmlSerializer, and the twin carries the same attribute.
		/// </summary>
		public virtual void AddFamilyAspect(System.Guid internalName, System.Guid revisionId, string aspect, string index, string format, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] data)
		{
			AddFamilyAspect_(internalName, revisionId, aspect, index, format, data);
		}
		protected void AddFamilyAspect_(System.Guid internalName, System.Guid revisionId, string aspect, string index, string format, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] data)
		{
			ForwardTo.AddFamilyAspect(internalName, revisionId, aspect, index, format, data);
		}

		/// <summary>
		/// Same shape as AddFamily, except that the source library is given as a Guid rather than a
		/// long id; each is forwarded to its own wrapped operation.
		/// </summary>
		public virtual Family AddFamilyFromLibrary(string lang, System.Guid moniker, System.Guid srcLibraryMoniker, System.Guid srcMoniker, System.Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs)
		{
			return AddFamilyFromLibrary_(lang, moniker, srcLibraryMoniker, srcMoniker, srcRevisionId, srcActive, aspects, aspectBlobs);
		}
		protected Family AddFamilyFromLibrary_(string lang, System.Guid moniker, System.Guid srcLibraryMoniker, System.Guid srcMoniker, System.Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs)
		{
			return ForwardTo.AddFamilyFromLibrary(lang, moniker, srcLibraryMoniker, srcMoniker, srcRevisionId, srcActive, aspects, aspectBlobs);
		}

		/// <summary>
		/// Takes and returns nothing, so an override can only add side effects around the forwarded
		/// call or suppress it.
		/// </summary>
		public virtual void CompleteUpdate()
		{
			CompleteUpdate_();
		}
		protected void CompleteUpdate_()
		{
			ForwardTo.CompleteUpdate();
		}

		public virtual void DeleteCategory(string domainName, string categoryName)
		{
			DeleteCategory_(domainName, categoryName);
		}
		protected void DeleteCategory_(string domainName, string categoryName)
		{
			ForwardTo.DeleteCategory(domainName, categoryName);
		}

		public virtual void DeleteCategoryParameter(string domainName, System.Guid internalName, System.Guid paramInternalName)
		{
			DeleteCategoryParameter_(domainName, internalName, paramInternalName);
		}
		protected void DeleteCategoryParameter_(string domainName, System.Guid internalName, System.Guid paramInternalName)
		{
			ForwardTo.DeleteCategoryParameter(domainName, internalName, paramInternalName);
		}

		/// <summary>
		/// The twin of this method is DeleteDerivedFamilyLink_, which is not the same as the
		/// separate DeleteDerivedFamilyLink_BumpRevision below.
		/// </summary>
		public virtual void DeleteDerivedFamilyLink(System.Guid moniker)
		{
			DeleteDerivedFamilyLink_(moniker);
		}
		protected void DeleteDerivedFamilyLink_(System.Guid moniker)
		{
			ForwardTo.DeleteDerivedFamilyLink(moniker);
		}

		/// <summary>
		/// A distinct operation whose twin ends in BumpRevision_. Overriding it does not affect
		/// DeleteDerivedFamilyLink, and the reverse is also true.
		/// </summary>
		public virtual void DeleteDerivedFamilyLink_BumpRevision(System.Guid moniker)
		{
			DeleteDerivedFamilyLink_BumpRevision_(moniker);
		}
		protected void DeleteDerivedFamilyLink_BumpRevision_(System.Guid moniker)
		{
			ForwardTo.DeleteDerivedFamilyLink_BumpRevision(moniker);
		}

		public virtual void DeleteFamily(System.Guid moniker)
		{
			DeleteFamily_(moniker);
		}
		protected void DeleteFamily_(System.Guid moniker)
		{
			ForwardTo.DeleteFamily(moniker);
		}

		/// <summary>
		/// Unlike the other delete methods, this one returns a value: the Family the wrapped call
		/// returns is passed back unchanged.
		/// </summary>
		public virtual Family DeleteFamilyAspect(System.Guid internalName, System.Guid revisionId, string aspectName, string index)
		{
			return DeleteFamilyAspect_(internalName, revisionId, aspectName, index);
		}
		protected Family DeleteFamilyAspect_(System.Guid internalName, System.Guid revisionId, string aspectName, string index)
		{
			return ForwardTo.DeleteFamilyAspect(internalName, revisionId, aspectName, index);
		}

		public virtual CategoryIcon[] FindCategoryIcons(System.Guid[] categoryIds)
		{
			return FindCategoryIcons_(categoryIds);
		}
		protected CategoryIcon[] FindCategoryIcons_(System.Guid[] categoryIds)
		{
			return ForwardTo.FindCategoryIcons(categoryIds);
		}

		/// <summary>
		/// Takes no arguments, so any selection of which families to return happens entirely in the
		/// wrapped service.
		/// </summary>
		public virtual Family[] GetAllDirtyFamilies()
		{
			return GetAllDirtyFamilies_();
		}
		protected Family[] GetAllDirtyFamilies_()
		{
			return ForwardTo.GetAllDirtyFamilies();
		}

		/// <summary>
		/// aspectBlobs is an out parameter filled by the wrapped call and passed back through both
		/// layers. An override that skips the twin must assign it on every path before returning,
		/// as C# requires.
		/// </summary>
		public virtual FamilyAspect[] GetAllFamilyAspects(System.Guid familyId, out byte[][] aspectBlobs)
		{
			return GetAllFamilyAspects_(familyId, out aspectBlobs);
		}
		protected FamilyAspect[] GetAllFamilyAspects_(System.Guid familyId, out byte[][] aspectBlobs)
		{
			return ForwardTo.GetAllFamilyAspects(familyId, out aspectBlobs);
		}

		public virtual System.Guid[] GetAllFamilyGuids(string libName)
		{
			return GetAllFamilyGuids_(libName);
		}
		protected System.Guid[] GetAllFamilyGuids_(string libName)
		{
			return ForwardTo.GetAllFamilyGuids(libName);
		}

		public virtual Category[] GetCategories(string strDomain, string strLanguage)
		{
			return GetCategories_(strDomain, strLanguage);
		}
		protected Category[] GetCategories_(string strDomain, string strLanguage)
		{
			return ForwardTo.GetCategories(strDomain, strLanguage);
		}

		public virtual System.Guid[] GetCategoriesByFamily(System.Guid familyGuid)
		{
			return GetCategoriesByFamily_(familyGuid);
		}
		protected System.Guid[] GetCategoriesByFamily_(System.Guid familyGuid)
		{
			return ForwardTo.GetCategoriesByFamily(familyGuid);
		}

		/// <summary>
		/// The recursive flag and filter are forwarded untouched, so any recursion or filtering
		/// happens in the wrapped service, not here.
		/// </summary>
		public virtual System.Guid[] GetCategoriesByParent(System.Guid parentCategoryGuid, bool recursive, DBFilter filter)
		{
			return GetCategoriesByParent_(parentCategoryGuid, recursive, filter);
		}
		protected System.Guid[] GetCategoriesByParent_(System.Guid parentCategoryGuid, bool recursive, DBFilter filter)
		{
			return ForwardTo.GetCategoriesByParent(parentCategoryGuid, recursive, filter);
		}

		/// <summary>
		/// The Guid comes straight from the wrapped service; this layer keeps no earlier version to
		/// compare it with.
		/// </summary>
		public virtual System.Guid GetCategoriesVersion(string strDomain)
		{
			return GetCategoriesVersion_(strDomain);
		}
		protected System.Guid GetCategoriesVersion_(string strDomain)
		{
			return ForwardTo.GetCategoriesVersion(strDomain);
		}

		public virtual Category GetCategory(string domainName, string categoryName, string strLanguage, bool getParams, bool getSubcats, bool getAttributes)
		{
			return GetCategory_(domainName, categoryName, strLanguage, getParams, getSubcats, getAttributes);
		}
		protected Category GetCategory_(string domainName, string categoryName, string strLanguage, bool getParams, bool getSubcats, bool getAttributes)
		{
			return ForwardTo.GetCategory(domainName, categoryName, strLanguage, getParams, getSubcats, getAttributes);
		}

		public virtual Domain[] GetCategoryDomains()
		{
			return GetCategoryDomains_();
		}
		protected Domain[] GetCategoryDomains_()
		{
			return ForwardTo.GetCategoryDomains();
		}

		/// <summary>
		/// The two Guid arrays are forwarded as given. Nothing here checks their lengths or pairs
		/// them up, so how the returned strings line up with the inputs is decided by the wrapped
		/// service.
		/// </summary>
		public virtual string[] GetCategoryParameterPropertyValues(System.Guid[] categoryParameterGuids, System.Guid[] categoryParameterPropertyGuids, string language)
		{
			return GetCategoryParameterPropertyValues_(categoryParameterGuids, categoryParameterPropertyGuids, language);
		}
		protected string[] GetCategoryParameterPropertyValues_(System.Guid[] categoryParameterGuids, System.Guid[] categoryParameterPropertyGuids, string language)
		{
			return ForwardTo.GetCategoryParameterPropertyValues(categoryParameterGuids, categoryParameterPropertyGuids, language);
		}

		public virtual System.Guid[] GetCategoryParametersByCategory(System.Guid categoryGuid, bool allCategoryParameters)
		{
			return GetCategoryParametersByCategory_(categoryGuid, allCategoryParameters);
		}
		protected System.Guid[] GetCategoryParametersByCategory_(System.Guid categoryGuid, bool allCategoryParameters)
		{
			return ForwardTo.GetCategoryParametersByCategory(categoryGuid, allCategoryParameters);
		}

		public virtual System.Guid[] GetCategoryParametersByCategoryParameter(System.Guid categoryParameterGuid)
		{
			return GetCategoryParametersByCategoryParameter_(categoryParameterGuid);
		}
		protected System.Guid[] GetCategoryParametersByCategoryParameter_(System.Guid categoryParameterGuid)
		{
			return ForwardTo.GetCategoryParametersByCategoryParameter(categoryParameterGuid);
		}

		/// <summary>
		/// Forwarded like GetCategoryParameterPropertyValues, with the same lack of checks on the
		/// two Guid arrays.
		/// </summary>
		public virtual string[] GetCategoryPropertyValues(System.Guid[] catGuids, System.Guid[] propGuids, string lang)
		{
			return GetCategoryPropertyValues_(catGuids, propGuids, lang);
		}
		protected string[] GetCategoryPropertyValues_(System.Guid[] catGuids, System.Guid[] propGuids, string lang)
		{
			return ForwardTo.GetCategoryPropertyValues(catGuids, propGuids, lang);
		}

		public virtual System.Guid[] GetCategoryRoots(DBFilter filter)
		{
			return GetCategoryRoots_(filter);
		}
		protected System.Guid[] GetCategoryRoots_(DBFilter filter)
		{
			return ForwardTo.GetCategoryRoots(filter);
		}

		/// <summary>
		/// catType is a plain int passed on without range checks, and the string result is returned
		/// as the wrapped call produced it.
		/// </summary>
		public virtual string GetCategoryTreeByFamily(System.Guid familyGuid, int catType, string lang)
		{
			return GetCategoryTreeByFamily_(familyGuid, catType, lang);
		}
		protected string GetCategoryTreeByFamily_(System.Guid familyGuid, int catType, string lang)
		{
			return ForwardTo.GetCategoryTreeByFamily(familyGuid, catType, lang);
		}

		public virtual DerivedFamilyLink[] GetDerivedFamilyLinksByFamilyMonikers(System.Guid[] monikerArray)
		{
			return GetDerivedFamilyLinksByFamilyMonikers_(monikerArray);
		}
		protected DerivedFamilyLink[] GetDerivedFamilyLinksByFamilyMonikers_(System.Guid[] monikerArray)
		{
			return ForwardTo.GetDerivedFamilyLinksByFamilyMonikers(monikerArray);
		}

		public virtual System.Guid[] GetFamiliesByCategory(System.Guid categoryGuid, DBFilter filter)
		{
			return GetFamiliesByCategory_(categoryGuid, filter);
		}
		protected System.Guid[] GetFamiliesByCategory_(System.Guid categoryGuid, DBFilter filter)
		{
			return ForwardTo.GetFamiliesByCategory(categoryGuid, filter);
		}

		public virtual Family[] GetFamiliesByMonikers(System.Guid[] monikers)
		{
			return GetFamiliesByMonikers_(monikers);
		}
		protected Family[] GetFamiliesByMonikers_(System.Guid[] monikers)
		{
			return ForwardTo.GetFamiliesByMonikers(monikers);
		}

		/// <summary>
		/// data is an out parameter carrying the byte array that the wrapped call produces. Its
		/// attribute plays the same role as the one on AddFamilyAspect.
		/// </summary>
		public virtual FamilyAspect GetFamilyAspect(System.Guid familyId, string aspectName, string index, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] out byte[] data)
		{
			return GetFamilyAspect_(familyId, aspectName, index, out data);
		}
		protected FamilyAspect GetFamilyAspect_(System.Guid familyId, string aspectName, string index, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] out byte[] data)
		{
			return ForwardTo.GetFamilyAspect(familyId, aspectName, index, out data);
		}

		public virtual string[] GetFamilyAspectIndexNamesByMoniker(System.Guid moniker, string aspectName)
		{
			return GetFamilyAspectIndexNamesByMoniker_(moniker, aspectName);
		}
		protected string[] GetFamilyAspectIndexNamesByMoniker_(System.Guid moniker, string aspectName)
		{
			return ForwardTo.GetFamilyAspectIndexNamesByMoniker(moniker, aspectName);
		}

		public virtual string[] GetFamilyAspectNamesByMoniker(System.Guid moniker)
		{
			return GetFamilyAspectNamesByMoniker_(moniker);
		}
		protected string[] GetFamilyAspectNamesByMoniker_(System.Guid moniker)
		{
			return ForwardTo.GetFamilyAspectNamesByMoniker(moniker);
		}

		/// <summary>
		/// aspectBlobArray is out and comes only from the wrapped call; this layer does no matching
		/// of blobs to the returned aspects.
		/// </summary>
		public virtual FamilyAspect[] GetFamilyAspects(System.Guid moniker, string[] aspectNameArray, out byte[][] aspectBlobArray)
		{
			return GetFamilyAspects_(moniker, aspectNameArray, out aspectBlobArray);
		}
		protected FamilyAspect[] GetFamilyAspects_(System.Guid moniker, string[] aspectNameArray, out byte[][] aspectBlobArray)
		{
			return ForwardTo.GetFamilyAspects(moniker, aspectNameArray, out aspectBlobArray);
		}

		/// <summary>
		/// Takes several monikers but a single aspect name. The out array is filled by the wrapped
		/// call, not built here.
		/// </summary>
		public virtual FamilyAspect[] GetFamilyAspectsByMonikers(System.Guid[] monikerArray, string aspectName, out byte[][] aspectBlobArray)
		{
			return GetFamilyAspectsByMonikers_(monikerArray, aspectName, out aspectBlobArray);
		}
		protected FamilyAspect[] GetFamilyAspectsByMonikers_(System.Guid[] monikerArray, string aspectName, out byte[][] aspectBlobArray)
		{
			return ForwardTo.GetFamilyAspectsByMonikers(monikerArray, aspectName, out aspectBlobArray);
		}

		public virtual Family GetFamilyByMoniker(System.Guid moniker)
		{
			return GetFamilyByMoniker_(moniker);
		}
		protected Family GetFamilyByMoniker_(System.Guid moniker)
		{
			return ForwardTo.GetFamilyByMoniker(moniker);
		}

		public virtual string[] GetFamilyPropertyValues(System.Guid[] famGuids, System.Guid[] propGuids, string lang)
		{
			return GetFamilyPropertyValues_(famGuids, propGuids, lang);
		}
		protected string[] GetFamilyPropertyValues_(System.Guid[] famGuids, System.Guid[] propGuids, string lang)
		{
			return ForwardTo.GetFamilyPropertyValues(famGuids, propGuids, lang);
		}

		/// <summary>
		/// The four inputs are forwarded with no length or null checks, and the CatParamVal array
		/// is returned as given.
		/// </summary>
		public virtual CatParamVal[] GetFamilyRowCatParamVals(System.Guid[] familyMonikers, string[] rowIds, System.Guid[] paramMonikers, string language)
		{
			return GetFamilyRowCatParamVals_(familyMonikers, rowIds, paramMonikers, language);
		}
		protected CatParamVal[] GetFamilyRowCatParamVals_(System.Guid[] familyMonikers, string[] rowIds, System.Guid[] paramMonikers, string language)
		{
			return ForwardTo.GetFamilyRowCatParamVals(familyMonikers, rowIds, paramMonikers, language);
		}

		public virtual System.Guid GetLibraryId()
		{
			return GetLibraryId_();
		}
		protected System.Guid GetLibraryId_()
		{
			return ForwardTo.GetLibraryId();
		}

		public virtual LibraryInfo GetLibraryInfo()
		{
			return GetLibraryInfo_();
		}
		protected LibraryInfo GetLibraryInfo_()
		{
			return ForwardTo.GetLibraryInfo();
		}

		/// <summary>
		/// The libraryIds array is passed on as the same reference, and any merging is done by the
		/// wrapped service.
		/// </summary>
		public virtual TableOfContents GetMergedTableOfContents(string lang, long[] libraryIds)
		{
			return GetMergedTableOfContents_(lang, libraryIds);
		}
		protected TableOfContents GetMergedTableOfContents_(string lang, long[] libraryIds)
		{
			return ForwardTo.GetMergedTableOfContents(lang, libraryIds);
		}

		public virtual System.Guid GetParentCategory(System.Guid categoryGuid)
		{
			return GetParentCategory_(categoryGuid);
		}
		protected System.Guid GetParentCategory_(System.Guid categoryGuid)
		{
			return ForwardTo.GetParentCategory(categoryGuid);
		}

		/// <summary>
		/// Returns the wrapped service's XmlNode reference itself; nothing here copies or parses
		/// it.
		/// </summary>
		public virtual System.Xml.XmlNode GetTableOfContents(string lang)
		{
			return GetTableOfContents_(lang);
		}
		protected System.Xml.XmlNode GetTableOfContents_(string lang)
		{
			return ForwardTo.GetTableOfContents(lang);
		}

		public virtual TableOfContents GetTableOfContents2(string lang)
		{
			return GetTableOfContents2_(lang);
		}
		protected TableOfContents GetTableOfContents2_(string lang)
		{
			return ForwardTo.GetTableOfContents2(lang);
		}

		public virtual System.Guid GetTableOfContentsVersion()
		{
			return GetTableOfContentsVersion_();
		}
		protected System.Guid GetTableOfContentsVersion_()
		{
			return ForwardTo.GetTableOfContentsVersion();
		}

		/// <summary>
		/// The int comes straight from the wrapped service; its meaning is not decided here.
		/// </summary>
		public virtual int NeedsUpdate()
		{
			return NeedsUpdate_();
		}
		protected int NeedsUpdate_()
		{
			return ForwardTo.NeedsUpdate();
		}

		/// <summary>
		/// The query object and the recurse flag are forwarded as given, and the XmlNode result is
		/// returned by reference.
		/// </summary>
		public virtual System.Xml.XmlNode Search(ContentQuery query, bool recurse)
		{
			return Search_(query, recurse);
		}
		protected System.Xml.XmlNode Search_(ContentQuery query, bool recurse)
		{
			return ForwardTo.Search(query, recurse);
		}

		public virtual void UpdateCategory(string domainName, System.Guid internalName, Value[] displayNames, string icon, CategoryAttribute[] attributes)
		{
			UpdateCategory_(domainName, internalName, displayNames, icon, attributes);
		}
		protected void UpdateCategory_(string domainName, System.Guid internalName, Value[] displayNames, string icon, CategoryAttribute[] attributes)
		{
			ForwardTo.UpdateCategory(domainName, internalName, displayNames, icon, attributes);
		}

		public virtual DerivedFamilyLink UpdateDerivedFamilyLink(System.Guid moniker, long srcLibraryId, System.Guid srcRevisionId, bool active)
		{
			return UpdateDerivedFamilyLink_(moniker, srcLibraryId, srcRevisionId, active);
		}
		protected DerivedFamilyLink UpdateDerivedFamilyLink_(System.Guid moniker, long srcLibraryId, System.Guid srcRevisionId, bool active)
		{
			return ForwardTo.UpdateDerivedFamilyLink(moniker, srcLibraryId, srcRevisionId, active);
		}

		/// <summary>
		/// Separate from UpdateDerivedFamilyLink, with the same parameters, and forwarded to its
		/// own operation; overriding one leaves the other untouched.
		/// </summary>
		public virtual DerivedFamilyLink UpdateDerivedFamilyLink_BumpRevision(System.Guid moniker, long srcLibraryId, System.Guid srcRevisionId, bool active)
		{
			return UpdateDerivedFamilyLink_BumpRevision_(moniker, srcLibraryId, srcRevisionId, active);
		}
		protected DerivedFamilyLink UpdateDerivedFamilyLink_BumpRevision_(System.Guid moniker, long srcLibraryId, System.Guid srcRevisionId, bool active)
		{
			return ForwardTo.UpdateDerivedFamilyLink_BumpRevision(moniker, srcLibraryId, srcRevisionId, active);
		}

		/// <summary>
		/// As with AddFamily, the aspects and aspectBlobs arrays are forwarded without checking
		/// that their lengths match.
		/// </summary>
		public virtual Family UpdateFamily(string lang, System.Guid id, System.Guid revisionId, FamilyAspect[] aspects, byte[][] aspectBlobs)
		{
			return UpdateFamily_(lang, id, revisionId, aspects, aspectBlobs);
		}
		protected Family UpdateFamily_(string lang, System.Guid id, System.Guid revisionId, FamilyAspect[] aspects, byte[][] aspectBlobs)
		{
			return ForwardTo.UpdateFamily(lang, id, revisionId, aspects, aspectBlobs);
		}

		public virtual void UpdateLibraryEffecPartitionId(string effecPartitionId)
		{
			UpdateLibraryEffecPartitionId_(effecPartitionId);
		}
		protected void UpdateLibraryEffecPartitionId_(string effecPartitionId)
		{
			ForwardTo.UpdateLibraryEffecPartitionId(effecPartitionId);
		}

		/// <summary>
		/// Returns whatever LibraryInfo the wrapped call returns, which need not be the instance
		/// passed in. This layer does not change info or merge the two.
		/// </summary>
		public virtual LibraryInfo UpdateLibraryInfo(LibraryInfo info)
		{
			return UpdateLibraryInfo_(info);
		}
		protected LibraryInfo UpdateLibraryInfo_(LibraryInfo info)
		{
			return ForwardTo.UpdateLibraryInfo(info);
		}

	}
}
