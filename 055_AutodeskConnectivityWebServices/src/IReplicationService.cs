/*
 * Defines workgroup queries for replication (all, local, by database server or by database type)
 * plus a KnowledgeLibraryHeaderValue property that callers can set.
 */
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.Connectivity.WebServices
{
  public interface IReplicationService
  {
    KnowledgeLibraryHeader KnowledgeLibraryHeaderValue { get; set; }
    bool[] CheckRolePermissions(string[] svcMethods);
    Wkgrp[] GetAllWorkgroups();
    Wkgrp GetLocalWorkgroup();
    Wkgrp[] GetReplicatingWorkgroupsByDatabaseType(DatabaseType dbType);
    Wkgrp GetWorkgroupByDatabaseServer(string dbServer);
    Wkgrp[] GetWorkgroupsByDatabaseType(DatabaseType dbType);
  }
}
