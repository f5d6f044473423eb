using System.ServiceModel;
using System.ServiceModel.Description;
using Autodesk.Connectivity.WebServices.Security;
using Autodesk.Connectivity.WebServicesTools;
using MsgContracts = Autodesk.Connectivity.WebServices.WCF.MsgContracts;
using MsgRecordActions = Autodesk.Connectivity.WebServices.MsgRecordActions;
using System;

namespace Autodesk.Connectivity.WebServices.WCF
{
    namespace IdentificationSvc
    {
        /// <summary>
        /// Thin client over the identification service; each call runs inside an operation scope
        /// taken from this wrapper.
        /// </summary>
        internal sealed class IdentificationServiceClientWrapper :
            WebServiceClientWrapper<IdentificationServiceClient, Autodesk.Connectivity.WebServices.IdentificationService>, IIdentificationServiceWebServiceInternal
        {
            public IdentificationServiceClientWrapper(Func<IdentificationServiceClient> serviceCreator) :
                base(serviceCreator)
            { }

            public Autodesk.Connectivity.WebServices.ServerIdentities GetServerIdentities()
            {
                // The scope is disposed when the call returns or throws, so per-call setup is
                // always undone.
                using (WebServiceClientOperationWrapper.Create<IdentificationServiceClient, Autodesk.Connectivity.WebServices.IdentificationService>(this))
                {
                    return Service.GetServerIdentities();
                }
            }
        }
    }
}
