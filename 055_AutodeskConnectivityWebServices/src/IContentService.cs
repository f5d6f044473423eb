/*
 * Declares the contract for a content library service. It covers categories grouped under named
 * domains with parameters, families whose binary aspects are stored per aspect name and index, and
 * links from derived families to source families. It also has table-of-contents, search and
 * library-info calls. Aspect data moves as byte arrays kept apart from the FamilyAspect records:
 * writes take them as a second argument, and reads return them through out parameters. Families
 * and categories are identified by Guid, while libraries are addressed by a long id in some calls
 * and by a Guid in others.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    public interface IContentService
    {
        /// <summary>
        /// Read-write property, so a caller can replace the KnowledgeLibraryHeader object between
        /// calls.
        /// </summary>
        KnowledgeLibraryHeader KnowledgeLibraryHeaderValue { get; set; }

        void AddCategories(string domainName, Category[] wsCats);

        /// <summary>
        /// The parent is passed as a Guid, although categories are deleted by name under the same
        /// domain.
        /// </summary>
        void AddCategory(string domainName, Category wsCat, Guid parentCatName);

        long AddCategoryDomain(string domainName, bool hidden);

        void AddCategoryParameter(string domainName, Guid internalName, CategoryParameter param);

        Family AddDerivedFamily(long libraryId, Guid familyId);

        /// <summary>
        /// The source library is given as a long id here, whereas AddFamilyFromLibrary takes the
        /// same arguments but names the source library by Guid moniker.
        /// </summary>
        Family AddFamily(string lang, Guid moniker, long srcLibraryId, Guid srcMoniker, Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs);

        /// <summary>
        /// One aspect is written per call, addressed by aspect name and index within a family
        /// revision, with its raw bytes in data.
        /// </summary>
        void AddFamilyAspect(Guid internalName, Guid revisionId, string aspect, string index, string format, byte[] data);

        Family AddFamilyFromLibrary(string lang, Guid moniker, Guid srcLibraryMoniker, Guid srcMoniker, Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs);

        bool[] CheckRolePermissions(string[] svcMethods);

        void CompleteUpdate();

        void DeleteCategory(string domainName, string categoryName);

        void DeleteCategoryParameter(string domainName, Guid internalName, Guid paramInternalName);

        void DeleteDerivedFamilyLink(Guid moniker);

        /// <summary>
        /// Takes the same moniker as DeleteDerivedFamilyLink and differs only in the _BumpRevision
        /// suffix; UpdateDerivedFamilyLink has the same pairing.
        /// </summary>
        void DeleteDerivedFamilyLink_BumpRevision(Guid moniker);

        void DeleteFamily(Guid moniker);

        Family DeleteFamilyAspect(Guid internalName, Guid revisionId, string aspectName, string index);

        CategoryIcon[] FindCategoryIcons(Guid[] categoryIds);

        Family[] GetAllDirtyFamilies();

        /// <summary>
        /// The aspect records come back as the return value, and their binary content comes back
        /// separately through the out array.
        /// </summary>
        FamilyAspect[] GetAllFamilyAspects(Guid familyId, out byte[][] aspectBlobs);

        Guid[] GetAllFamilyGuids(string libName);

        Category[] GetCategories(string strDomain, string strLanguage);

        Guid[] GetCategoriesByFamily(Guid familyGuid);

        /// <summary>
        /// The recursive flag decides whether only direct children or deeper descendants are
        /// requested, and DBFilter further narrows the result.
        /// </summary>
        Guid[] GetCategoriesByParent(Guid parentCategoryGuid, bool recursive, DBFilter filter);

        Guid GetCategoriesVersion(string strDomain);

        Category GetCategory(string domainName, string categoryName, string strLanguage, bool getParams, bool getSubcats, bool getAttributes);

        Domain[] GetCategoryDomains();

        /// <summary>
        /// Takes two Guid arrays and a language, and returns a flat string array instead of a keyed
        /// structure.
        /// </summary>
        string[] GetCategoryParameterPropertyValues(Guid[] categoryParameterGuids, Guid[] categoryParameterPropertyGuids, string language);

        Guid[] GetCategoryParametersByCategory(Guid categoryGuid, bool allCategoryParameters);

        Guid[] GetCategoryParametersByCategoryParameter(Guid categoryParameterGuid);

        string[] GetCategoryPropertyValues(Guid[] catGuids, Guid[] propGuids, string lang);

        Guid[] GetCategoryRoots(DBFilter filter);

        string GetCategoryTreeByFamily(Guid familyGuid, int catType, string lang);

        DerivedFamilyLink[] GetDerivedFamilyLinksByFamilyMonikers(Guid[] monikerArray);

        Guid[] GetFamiliesByCategory(Guid categoryGuid, DBFilter filter);

        Family[] GetFamiliesByMonikers(Guid[] monikers);

        /// <summary>
        /// Returns a single aspect record and hands its bytes back through the out parameter.
        /// </summary>
        FamilyAspect GetFamilyAspect(Guid familyId, string aspectName, string index, out byte[] data);

        string[] GetFamilyAspectIndexNamesByMoniker(Guid moniker, string aspectName);

        string[] GetFamilyAspectNamesByMoniker(Guid moniker);

        FamilyAspect[] GetFamilyAspects(Guid moniker, string[] aspectNameArray, out byte[][] aspectBlobArray);

        FamilyAspect[] GetFamilyAspectsByMonikers(Guid[] monikerArray, string aspectName, out byte[][] aspectBlobArray);

        Family GetFamilyByMoniker(Guid moniker);

        string[] GetFamilyPropertyValues(Guid[] famGuids, Guid[] propGuids, string lang);

        CatParamVal[] GetFamilyRowCatParamVals(Guid[] familyMonikers, string[] rowIds, Guid[] paramMonikers, string language);

        Guid GetLibraryId();

        LibraryInfo GetLibraryInfo();

        /// <summary>
        /// Requests one table of contents across several libraries, identified by long ids, in the
        /// given language.
        /// </summary>
        TableOfContents GetMergedTableOfContents(string lang, long[] libraryIds);

        Guid GetParentCategory(Guid categoryGuid);

        /// <summary>
        /// Gives the table of contents as a raw XmlNode, while GetTableOfContents2 returns the
        /// typed TableOfContents for the same language argument.
        /// </summary>
        System.Xml.XmlNode GetTableOfContents(string lang);

        TableOfContents GetTableOfContents2(string lang);

        Guid GetTableOfContentsVersion();

        int NeedsUpdate();

        /// <summary>
        /// The result is an untyped XmlNode, and recurse is the only switch besides the query;
        /// SearchFullText takes the query alone.
        /// </summary>
        System.Xml.XmlNode Search(ContentQuery query, bool recurse);

        System.Xml.XmlNode SearchFullText(ContentQuery query);

        void UpdateCategory(string domainName, Guid internalName, Value[] displayNames, string icon, CategoryAttribute[] attributes);

        DerivedFamilyLink UpdateDerivedFamilyLink(Guid moniker, long srcLibraryId, Guid srcRevisionId, bool active);

        DerivedFamilyLink UpdateDerivedFamilyLink_BumpRevision(Guid moniker, long srcLibraryId, Guid srcRevisionId, bool active);

        Family UpdateFamily(string lang, Guid id, Guid revisionId, FamilyAspect[] aspects, byte[][] aspectBlobs);

        void UpdateLibraryEffecPartitionId(string effecPartitionId);

        LibraryInfo UpdateLibraryInfo(LibraryInfo info);
    }
}
