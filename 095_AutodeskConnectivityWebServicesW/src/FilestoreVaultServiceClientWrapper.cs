/*
 * Exposes knowledge-vault lookups by forwarding each call to the Service object held by the base
 * wrapper class. Every method opens a scope from WebServiceClientOperationWrapper.Create, passing
 * this wrapper, makes one service call inside it and returns the result unchanged. The scope is
 * disposed once the call returns or throws.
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
    namespace FilestoreVaultSvc
    {
        internal sealed class FilestoreVaultServiceClientWrapper :
            WebServiceClientWrapper<FilestoreVaultServiceClient, Autodesk.Connectivity.WebServices.FilestoreVaultService>, IFilestoreVaultServiceWebServiceInternal
        {
            /// <summary>
            /// The creator delegate is handed to the base class unchanged, and this class keeps no
            /// state of its own.
            /// </summary>
            public FilestoreVaultServiceClientWrapper(Func<FilestoreVaultServiceClient> serviceCreator) :
                base(serviceCreator)
            { }

            public Autodesk.Connectivity.WebServices.KnowledgeVault[] GetAllKnowledgeVaults()
            {
                // The return expression is evaluated before the using scope is disposed, so the
                // service call runs entirely inside the operation scope. If the call throws, the
                // scope is still disposed before the exception propagates.
                using (WebServiceClientOperationWrapper.Create<FilestoreVaultServiceClient, Autodesk.Connectivity.WebServices.FilestoreVaultService>(this))
                {
                    return Service.GetAllKnowledgeVaults();
                }
            }

            public Autodesk.Connectivity.WebServices.KnowledgeVault GetKnowledgeVaultById(long id)
            {
                using (WebServiceClientOperationWrapper.Create<FilestoreVaultServiceClient, Autodesk.Connectivity.WebServices.FilestoreVaultService>(this))
                {
                    return Service.GetKnowledgeVaultById(id);
                }
            }

            /// <summary>
            /// The name is passed through as given, and this wrapper does no null or empty check,
            /// so such input reaches the service as is.
            /// </summary>
            public Autodesk.Connectivity.WebServices.KnowledgeVault GetKnowledgeVaultByName(string name)
            {
                using (WebServiceClientOperationWrapper.Create<FilestoreVaultServiceClient, Autodesk.Connectivity.WebServices.FilestoreVaultService>(this))
                {
                    return Service.GetKnowledgeVaultByName(name);
                }
            }

            /// <summary>
            /// Arrays are forwarded without checks here, so duplicate or unknown ids, and the order
            /// of results, are left to the service.
            /// </summary>
            public Autodesk.Connectivity.WebServices.KnowledgeVault[] GetKnowledgeVaultsByIds(long[] ids)
            {
                using (WebServiceClientOperationWrapper.Create<FilestoreVaultServiceClient, Autodesk.Connectivity.WebServices.FilestoreVaultService>(this))
                {
                    return Service.GetKnowledgeVaultsByIds(ids);
                }
            }

            public Autodesk.Connectivity.WebServices.KnowledgeVault[] GetKnowledgeVaultsByNames(string[] names)
            {
                using (WebServiceClientOperationWrapper.Create<FilestoreVaultServiceClient, Autodesk.Connectivity.WebServices.FilestoreVaultService>(this))
                {
                    return Service.GetKnowledgeVaultsByNames(names);
                }
            }
        }
    }
}
