/*
 * Forwards forum queries and a role-permission check to the Service object held by the base
 * wrapper class. Each method makes one service call inside a scope from
 * WebServiceClientOperationWrapper.Create for this wrapper, and that scope is disposed when the
 * call returns or throws.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using Autodesk.Connectivity.WebServices.Security;
using Autodesk.Connectivity.WebServicesTools;
using MsgContracts = Autodesk.Connectivity.WebServices.WCF.MsgContracts;
using MsgRecordActions = Autodesk.Connectivity.WebServices.MsgRecordActions;


namespace Autodesk.Connectivity.WebServices.WCF
{
    namespace ForumSvc
    {
        internal sealed class ForumServiceClientWrapper :
            WebServiceClientWrapper<ForumServiceClient, Autodesk.Connectivity.WebServices.ForumService>, IForumServiceWebServiceInternal
        {
            /// <summary>
            /// The creator delegate goes straight to the base class, and nothing else is stored
            /// here.
            /// </summary>
            public ForumServiceClientWrapper(Func<ForumServiceClient> serviceCreator) :
                base(serviceCreator)
            { }

            public bool[] CheckRolePermissions(string[] svcMethods)
            {
                using (WebServiceClientOperationWrapper.Create<ForumServiceClient, Autodesk.Connectivity.WebServices.ForumService>(this))
                {
                    // The bool array comes straight from the service, and this wrapper does not
                    // compare its length with svcMethods.
                    return Service.CheckRolePermissions(svcMethods);
                }
            }

            public Autodesk.Connectivity.WebServices.MsgGroup[] GetMessageGroupsByForumId(long forumId)
            {
                using (WebServiceClientOperationWrapper.Create<ForumServiceClient, Autodesk.Connectivity.WebServices.ForumService>(this))
                {
                    // forumId reaches the service unchecked, so a zero or negative id is the
                    // service's to reject.
                    return Service.GetMessageGroupsByForumId(forumId);
                }
            }

            public Autodesk.Connectivity.WebServices.Msg[] GetMessagesByForumId(long forumId)
            {
                using (WebServiceClientOperationWrapper.Create<ForumServiceClient, Autodesk.Connectivity.WebServices.ForumService>(this))
                {
                    return Service.GetMessagesByForumId(forumId);
                }
            }
        }
    }
}
