/*
 * Exposes knowledge-library and library-partition operations through
 * IKnowledgeLibraryServiceWebServiceInternal by forwarding each call to the Service object from
 * the WebServiceClientWrapper base class. Each method wraps exactly one Service call in a scope
 * from WebServiceClientOperationWrapper.Create(this) inside a using block, passes its arguments
 * unchanged and returns the result unchanged. The scope is disposed once that call returns or
 * throws. The class holds no state of its own.
 */
using System;
using System.ServiceModel;

namespace Autodesk.Connectivity.WebServices.WCF.KnowledgeLibrarySvc
{
    internal sealed class KnowledgeLibraryServiceClientWrapper :
        WebServiceClientWrapper<KnowledgeLibraryServiceClient, KnowledgeLibraryService>,
        IKnowledgeLibraryServiceWebServiceInternal
    {
        /// <summary>
        /// The factory delegate is passed to the base constructor unchanged; this class does not
        /// call it.
        /// </summary>
        public KnowledgeLibraryServiceClientWrapper(Func<KnowledgeLibraryServiceClient> serviceCreator) : base(serviceCreator) { }
        public KnowledgeLibrary AddKnowledgeLibrary(string libraryName, Guid libraryGuid, string partitionId)
        {
            // The operation variable is unused in the body; only its disposal at the end of the
            // using block matters.
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // libraryName, libraryGuid and partitionId are passed as received, with no null,
                // empty or duplicate check in this wrapper.
                return Service.AddKnowledgeLibrary(libraryName, libraryGuid, partitionId);
            }
        }

        public void AddLibraryPartition(string partitionId, string partitionDisplayName)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                Service.AddLibraryPartition(partitionId, partitionDisplayName);
            }
        }

        public void AddLibraryPartitionUpdateAssociation(string fromPartitionId, string toPartitionId)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // The two partition ids are forwarded in their given order, so swapping the
                // arguments changes the request that reaches the service.
                Service.AddLibraryPartitionUpdateAssociation(fromPartitionId, toPartitionId);
            }
        }

        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.CheckRolePermissions(svcMethods);
            }
        }

        public void DeleteLibraryById(long libraryId)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                Service.DeleteLibraryById(libraryId);
            }
        }

        public void DeleteLibraryByName(string libraryName)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                Service.DeleteLibraryByName(libraryName);
            }
        }

        public KnowledgeLibrary[] FindKnowledgeLibraries(Guid[] libguids, string partitionId)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // Both the Guid array and partitionId go to the service as given; this wrapper
                // does not filter or check the array before the call.
                return Service.FindKnowledgeLibraries(libguids, partitionId);
            }
        }

        public KnowledgeLibrary[] FindKnowledgeLibrariesByIds(long[] ids)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.FindKnowledgeLibrariesByIds(ids);
            }
        }

        public KnowledgeLibrary[] FindKnowledgeLibrariesByNames(string[] libnames)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.FindKnowledgeLibrariesByNames(libnames);
            }
        }

        public KnowledgeLibrary[] FindKnowledgeLibrariesByPartitionId(string partitionId)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.FindKnowledgeLibrariesByPartitionId(partitionId);
            }
        }

        public KnowledgeLibrary[] GetAllKnowledgeLibraries()
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetAllKnowledgeLibraries();
            }
        }

        public LibraryPartition[] GetAllLibraryPartitions()
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetAllLibraryPartitions();
            }
        }

        public SiteCompat GetSiteCompatibilityWithKnowledgeLibrary(string libName)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // The SiteCompat result is returned directly from inside the using block, before
                // the scope is disposed.
                return Service.GetSiteCompatibilityWithKnowledgeLibrary(libName);
            }
        }
    }
}
