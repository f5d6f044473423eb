using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class SharePointServiceBase : ServiceBase<ISharePointService>, ISharePointServiceWebService, IWebService, ISharePointService
    {
        protected SharePointServiceBase(ISharePointServiceWebServiceInternal service) : base(service, service) { }

        protected bool[] CheckRolePermissions_(string[] svcMethods)
        {
            return Service.CheckRolePermissions(svcMethods);
        }

        public virtual bool[] CheckRolePermissions(string[] svcMethods)
        {
            return this.CheckRolePermissions_(svcMethods);
        }

        protected SharePointFolder[] GetAllSharePointFolders_()
        {
            return Service.GetAllSharePointFolders();
        }

        public virtual SharePointFolder[] GetAllSharePointFolders()
        {
            return this.GetAllSharePointFolders_();
        }

        protected SharePointFolder[] SetAllSharePointFolders_(SharePointFolder[] folders)
        {
            return Service.SetAllSharePointFolders(folders);
        }

        public virtual SharePointFolder[] SetAllSharePointFolders(SharePointFolder[] folders)
        {
            return this.SetAllSharePointFolders_(folders);
        }
    }
}
