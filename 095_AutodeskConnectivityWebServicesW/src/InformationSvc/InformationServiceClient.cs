/*
 * Forwards server information queries to the Channel inherited from WebServiceBaseWCF. None of
 * them takes an argument, and each returns the channel's result unchanged.
 */
namespace Autodesk.Connectivity.WebServices.WCF.InformationSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the InformationService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class InformationServiceClient : WebServiceBaseWCF<InformationService>, InformationService
    {
        /// <summary>
        /// Relies on the base class's parameterless constructor for binding and address.
        /// </summary>
        public InformationServiceClient()
        {
        }

        /// <summary>
        /// Hands the binding and endpoint address to the base class.
        /// </summary>
        public InformationServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public string GetServerName()
        {
            return Channel.GetServerName();
        }

        /// <summary>
        /// GetSupported and GetSystem calls share their return types but are separate service
        /// operations.
        /// </summary>
        public Product[] GetSupportedProducts()
        {
            return Channel.GetSupportedProducts();
        }

        public Facility[] GetSupportedFacilities()
        {
            return Channel.GetSupportedFacilities();
        }

        public Product[] GetSystemProducts()
        {
            return Channel.GetSystemProducts();
        }

        public Facility[] GetSystemFacilities()
        {
            return Channel.GetSystemFacilities();
        }
    }
}
