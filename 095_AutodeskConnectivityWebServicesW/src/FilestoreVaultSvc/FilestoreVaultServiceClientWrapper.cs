/*
 * Exposes knowledge-vault lookups by forwarding each call to the Service object inherited from the
 * base wrapper. Every method opens a WebServiceClientOperationWrapper scope in a using block,
 * makes one service call inside it and returns the result unchanged. Because of the using block,
 * the scope is disposed after the call, whether it returns or throws.
 */
using System;
using System.ServiceModel;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServices.WCF.FilestoreVaultSvc
{
    internal sealed class FilestoreVaultServiceClientWrapper : WebServiceClientWrapper<FilestoreVaultServiceClient, FilestoreVaultService>, IFilestoreVaultServiceWebServiceInternal, IFilestoreVaultService
    {
        /// <summary>
        /// The factory goes straight to the base class, and this class keeps no state of its own.
        /// </summary>
        public FilestoreVaultServiceClientWrapper(Func<FilestoreVaultServiceClient> serviceCreator)
            : base(serviceCreator)
        {
        }

        public KnowledgeVault[] GetAllKnowledgeVaults()
        {
            // The return value is read from Service before the using block disposes the operation
            // wrapper. That disposal still runs if the call throws.
            using (WebServiceClientOperationWrapper.Create<FilestoreVaultServiceClient, FilestoreVaultService>(this))
            {
                return Service.GetAllKnowledgeVaults();
            }
        }

        public KnowledgeVault GetKnowledgeVaultById(long id)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreVaultServiceClient, FilestoreVaultService>(this))
            {
                return Service.GetKnowledgeVaultById(id);
            }
        }

        public KnowledgeVault GetKnowledgeVaultByName(string name)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreVaultServiceClient, FilestoreVaultService>(this))
            {
                return Service.GetKnowledgeVaultByName(name);
            }
        }

        /// <summary>
        /// Nothing here checks for null, empty or duplicate ids. The array goes to the service as
        /// given, and the same holds for names below.
        /// </summary>
        public KnowledgeVault[] GetKnowledgeVaultsByIds(long[] ids)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreVaultServiceClient, FilestoreVaultService>(this))
            {
                return Service.GetKnowledgeVaultsByIds(ids);
            }
        }

        public KnowledgeVault[] GetKnowledgeVaultsByNames(string[] names)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreVaultServiceClient, FilestoreVaultService>(this))
            {
                return Service.GetKnowledgeVaultsByNames(names);
            }
        }
    }
}
