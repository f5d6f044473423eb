/*
 * Defines the calls for managing knowledge libraries and their partitions: adding them, deleting
 * libraries by id or name, and finding libraries by guid, id, name or partition, plus a
 * role-permission check and a site-compatibility query.
 */
using Autodesk.Connectivity.WebServicesTools;
using System;

namespace Autodesk.Connectivity.WebServices
{
  public interface IKnowledgeLibraryService
  {
    KnowledgeLibrary AddKnowledgeLibrary(string libraryName, Guid libraryGuid, string partitionId);
    void AddLibraryPartition(string partitionId, string partitionDisplayName);
    /// <summary>
    /// The parameter names set the direction: the first partition id is the source of the update
    /// association and the second is its target.
    /// </summary>
    void AddLibraryPartitionUpdateAssociation(string fromPartitionId, string toPartitionId);
    bool[] CheckRolePermissions(string[] svcMethods);
    void DeleteLibraryById(long libraryId);
    void DeleteLibraryByName(string libraryName);
    KnowledgeLibrary[] FindKnowledgeLibraries(Guid[] libguids, string partitionId);
    KnowledgeLibrary[] FindKnowledgeLibrariesByIds(long[] ids);
    KnowledgeLibrary[] FindKnowledgeLibrariesByNames(string[] libnames);
    KnowledgeLibrary[] FindKnowledgeLibrariesByPartitionId(string partitionId);
    KnowledgeLibrary[] GetAllKnowledgeLibraries();
    LibraryPartition[] GetAllLibraryPartitions();
    SiteCompat GetSiteCompatibilityWithKnowledgeLibrary(string libName);
  }
}
