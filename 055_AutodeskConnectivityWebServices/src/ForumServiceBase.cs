using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class ForumServiceBase : ServiceBase<IForumService>, IForumServiceWebService, IWebService, IForumService
    {
        protected ForumServiceBase(IForumServiceWebServiceInternal service) : base(service, service) { }

        protected bool[] CheckRolePermissions_(string[] svcMethods)
        {
            return Service.CheckRolePermissions(svcMethods);
        }

        public virtual bool[] CheckRolePermissions(string[] svcMethods)
        {
            return this.CheckRolePermissions_(svcMethods);
        }

        protected MsgGroup[] GetMessageGroupsByForumId_(long forumId)
        {
            return Service.GetMessageGroupsByForumId(forumId);
        }

        public virtual MsgGroup[] GetMessageGroupsByForumId(long forumId)
        {
            return this.GetMessageGroupsByForumId_(forumId);
        }

        protected Msg[] GetMessagesByForumId_(long forumId)
        {
            return Service.GetMessagesByForumId(forumId);
        }

        public virtual Msg[] GetMessagesByForumId(long forumId)
        {
            return this.GetMessagesByForumId_(forumId);
        }
    }
}
