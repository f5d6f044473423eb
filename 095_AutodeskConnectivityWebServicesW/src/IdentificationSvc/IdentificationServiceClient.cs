namespace Autodesk.Connectivity.WebServices.WCF.IdentificationSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the IdentificationService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class IdentificationServiceClient : WebServiceBaseWCF<IdentificationService>, IdentificationService
    {
        public IdentificationServiceClient()
        {
        }

        public IdentificationServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public ServerIdentities GetServerIdentities()
        {
            return Channel.GetServerIdentities();
        }
    }
}
