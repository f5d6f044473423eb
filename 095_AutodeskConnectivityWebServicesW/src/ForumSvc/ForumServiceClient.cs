/*
 * Passes forum calls straight to the Channel inherited from WebServiceBaseWCF. The permission
 * check and the two lookups by forum id return the channel's arrays unchanged.
 */
namespace Autodesk.Connectivity.WebServices.WCF.ForumSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the ForumService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class ForumServiceClient : WebServiceBaseWCF<ForumService>, ForumService
    {
        /// <summary>
        /// Relies on the base class's parameterless constructor for binding and address.
        /// </summary>
        public ForumServiceClient()
        {
        }

        /// <summary>
        /// Hands the binding and endpoint address to the base class.
        /// </summary>
        public ForumServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// The array of method names is sent unchanged, and the bool array comes back as is.
        /// </summary>
        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        public Msg[] GetMessagesByForumId(long forumId)
        {
            return Channel.GetMessagesByForumId(forumId);
        }

        public MsgGroup[] GetMessageGroupsByForumId(long forumId)
        {
            return Channel.GetMessageGroupsByForumId(forumId);
        }
    }
}
