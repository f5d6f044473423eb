/*
 * Forwards three forum operations to the Service object inherited from the base wrapper. Each call
 * runs inside its own WebServiceClientOperationWrapper using block, which is disposed once the
 * call returns or throws, and results pass back unchanged.
 */
using System;
using System.ServiceModel;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServices.WCF.ForumSvc
{
    internal sealed class ForumServiceClientWrapper : WebServiceClientWrapper<ForumServiceClient, ForumService>, IForumServiceWebServiceInternal, IForumService
    {
        public ForumServiceClientWrapper(Func<ForumServiceClient> serviceCreator)
            : base(serviceCreator)
        {
        }

        /// <summary>
        /// The svcMethods array is passed through unchecked. The returned array comes straight from
        /// the service, with no local reordering or filtering.
        /// </summary>
        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            using (WebServiceClientOperationWrapper.Create<ForumServiceClient, ForumService>(this))
            {
                return Service.CheckRolePermissions(svcMethods);
            }
        }

        public MsgGroup[] GetMessageGroupsByForumId(long forumId)
        {
            using (WebServiceClientOperationWrapper.Create<ForumServiceClient, ForumService>(this))
            {
                return Service.GetMessageGroupsByForumId(forumId);
            }
        }

        public Msg[] GetMessagesByForumId(long forumId)
        {
            using (WebServiceClientOperationWrapper.Create<ForumServiceClient, ForumService>(this))
            {
                return Service.GetMessagesByForumId(forumId);
            }
        }
    }
}
