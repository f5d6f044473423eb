/*
 * Defines access-control calls: creating and updating ACLs built from ACE entries, applying a
 * system ACL to entities with a SysAclBeh behavior, reading entity ACLs, and computing effective
 * permissions from user and system entries.
 */
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.Connectivity.WebServices
{
  public interface ISecurityService
  {
    ACL AddSystemACL(ACE[] entries);
    bool[] CheckRolePermissions(string[] svcMethods);
    ACE[] GetEffectivePermissions(long[] userIds, ACE[] userACE, ACE[] systemACE);
    EntsAndACLs GetEntACLsByEntityIds(long[] entityIds);
    void SetSystemACLs(long[] entityIds, long aclId, SysAclBeh beh);
    ACL UpdateACL(long entityId, ACE[] entries, PrpgType prpgType);
    ACL UpdateSystemACL(long entityId, ACE[] entries, PrpgType prpgType, SysAclBeh beh);
  }
}
