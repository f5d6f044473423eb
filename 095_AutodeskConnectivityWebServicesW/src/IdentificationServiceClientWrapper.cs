/*
 * Runs the identification service's single query inside a scope from
 * WebServiceClientOperationWrapper.Create, and that scope is disposed once the call returns or
 * throws.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using Autodesk.Connectivity.WebServicesTools;
using System;

namespace Autodesk.Connectivity.WebServices.WCF
{
    namespace IdentificationSvc
    {
        internal sealed class IdentificationServiceClientWrapper :
            WebServiceClientWrapper<IdentificationServiceClient, IdentificationService>, IIdentificationServiceWebServiceInternal
        {
            public IdentificationServiceClientWrapper(Func<IdentificationServiceClient> serviceCreator) :
                base(serviceCreator)
            { }

            public Autodesk.Connectivity.WebServices.ServerIdentities GetServerIdentities()
            {
                using (WebServiceClientOperationWrapper.Create<IdentificationServiceClient, IdentificationService>(this))
                {
                    // The result is read before the scope closes, then returned unchanged.
                    return Service.GetServerIdentities();
                }
            }
        }
    }
}
