/*
 * Defines reading and replacing the whole SharePointFolder list, plus a role-permission check.
 */
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.Connectivity.WebServices
{
  public interface ISharePointService
  {
    bool[] CheckRolePermissions(string[] svcMethods);
    SharePointFolder[] GetAllSharePointFolders();
    SharePointFolder[] SetAllSharePointFolders(SharePointFolder[] folders);
  }
}
