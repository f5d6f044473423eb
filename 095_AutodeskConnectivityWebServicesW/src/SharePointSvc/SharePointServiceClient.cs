/*
 * Typed SOAP client for the SharePoint folder contract. It implements
 * ISharePointServiceWebServiceInternal, so VaultWebServiceCreator returns it directly with
 * settings applied and no wrapper. Arguments and results pass through unchanged.
 */
namespace Autodesk.Connectivity.WebServices.WCF.SharePointSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the SharePointService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class SharePointServiceClient : WebServiceBaseWCF<SharePointService>, SharePointService, ISharePointServiceWebServiceInternal
    {
        /// <summary>
        /// Passes no binding or address to the base class; VaultWebServiceCreator uses the
        /// two-argument constructor.
        /// </summary>
        public SharePointServiceClient()
        {
        }

        public SharePointServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        public SharePointFolder[] GetAllSharePointFolders()
        {
            return Channel.GetAllSharePointFolders();
        }

        /// <summary>
        /// Returns the server's folder array, which may differ from the array sent in.
        /// </summary>
        public SharePointFolder[] SetAllSharePointFolders(SharePointFolder[] folders)
        {
            return Channel.SetAllSharePointFolders(folders);
        }
    }
}
