/*
 * Exposes a knowledge-library service contract in the same two-layer way: protected underscore
 * methods call the Service object held by ServiceBase, and public virtual methods of the same
 * names call only those underscore methods. Subclasses override the public layer and use the
 * underscore layer to reach the service without dispatching back into their own overrides. Library
 * and partition identifiers, arrays and names travel through unchanged, and results, including
 * null or empty arrays, come back exactly as Service returns them.
 */
using System;
using System.Web.Services;

namespace Autodesk.Connectivity.WebServices
{
    public abstract class KnowledgeLibraryServiceBase : ServiceBase<IKnowledgeLibraryService>, IKnowledgeLibraryServiceWebService, IWebService, IKnowledgeLibraryService
    {
        /// <summary>
        /// Hides any inherited RelativeUrl with new; members of ServiceBase that name the constant
        /// still bind to their own.
        /// </summary>
        internal new const string RelativeUrl = "/AutodeskDM/Services/v31/KnowledgeLibraryService.svc";
        /// <summary>
        /// One object fills both base constructor parameters, so it must be usable as both
        /// parameter types.
        /// </summary>
        protected KnowledgeLibraryServiceBase(IKnowledgeLibraryServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// libraryName, libraryGuid and partitionId go to Service as given; no check of any of them
        /// happens in this method.
        /// </summary>
        protected KnowledgeLibrary AddKnowledgeLibrary_(System.String libraryName, System.Guid libraryGuid, System.String partitionId)
        {
            return Service.AddKnowledgeLibrary(libraryName, libraryGuid, partitionId);
        }

        protected void AddLibraryPartition_(System.String partitionId, System.String partitionDisplayName)
        {
            Service.AddLibraryPartition(partitionId, partitionDisplayName);
        }

        /// <summary>
        /// The two partition ids keep their order when forwarded, so swapping the arguments at a
        /// call site swaps from and to.
        /// </summary>
        protected void AddLibraryPartitionUpdateAssociation_(System.String fromPartitionId, System.String toPartitionId)
        {
            Service.AddLibraryPartitionUpdateAssociation(fromPartitionId, toPartitionId);
        }

        protected System.Boolean[] CheckRolePermissions_(System.String[] svcMethods)
        {
            return Service.CheckRolePermissions(svcMethods);
        }

        /// <summary>
        /// DeleteLibraryById_ and DeleteLibraryByName_ are separate calls to Service; neither looks
        /// up the other's key first.
        /// </summary>
        protected void DeleteLibraryById_(System.Int64 libraryId)
        {
            Service.DeleteLibraryById(libraryId);
        }

        protected void DeleteLibraryByName_(System.String libraryName)
        {
            Service.DeleteLibraryByName(libraryName);
        }

        /// <summary>
        /// libguids and partitionId are passed together in one call; the array goes by reference
        /// and is not copied by this method.
        /// </summary>
        protected KnowledgeLibrary[] FindKnowledgeLibraries_(System.Guid[] libguids, System.String partitionId)
        {
            return Service.FindKnowledgeLibraries(libguids, partitionId);
        }

        protected KnowledgeLibrary[] FindKnowledgeLibrariesByIds_(System.Int64[] ids)
        {
            return Service.FindKnowledgeLibrariesByIds(ids);
        }

        protected KnowledgeLibrary[] FindKnowledgeLibrariesByNames_(System.String[] libnames)
        {
            return Service.FindKnowledgeLibrariesByNames(libnames);
        }

        protected KnowledgeLibrary[] FindKnowledgeLibrariesByPartitionId_(System.String partitionId)
        {
            return Service.FindKnowledgeLibrariesByPartitionId(partitionId);
        }

        protected KnowledgeLibrary[] GetAllKnowledgeLibraries_()
        {
            return Service.GetAllKnowledgeLibraries();
        }

        protected LibraryPartition[] GetAllLibraryPartitions_()
        {
            return Service.GetAllLibraryPartitions();
        }

        /// <summary>
        /// Returns the SiteCompat result from Service directly for libName, with no interpretation
        /// of it here.
        /// </summary>
        protected SiteCompat GetSiteCompatibilityWithKnowledgeLibrary_(System.String libName)
        {
            return Service.GetSiteCompatibilityWithKnowledgeLibrary(libName);
        }

        /// <summary>
        /// Override point for callers; an override that calls AddKnowledgeLibrary instead of
        /// AddKnowledgeLibrary_ would dispatch back into itself.
        /// </summary>
        public virtual KnowledgeLibrary AddKnowledgeLibrary(System.String libraryName, System.Guid libraryGuid, System.String partitionId)
        {
            return AddKnowledgeLibrary_(libraryName, libraryGuid, partitionId);
        }

        public virtual void AddLibraryPartition(System.String partitionId, System.String partitionDisplayName)
        {
            AddLibraryPartition_(partitionId, partitionDisplayName);
        }

        public virtual void AddLibraryPartitionUpdateAssociation(System.String fromPartitionId, System.String toPartitionId)
        {
            AddLibraryPartitionUpdateAssociation_(fromPartitionId, toPartitionId);
        }

        public virtual System.Boolean[] CheckRolePermissions(System.String[] svcMethods)
        {
            return CheckRolePermissions_(svcMethods);
        }

        public virtual void DeleteLibraryById(System.Int64 libraryId)
        {
            DeleteLibraryById_(libraryId);
        }

        public virtual void DeleteLibraryByName(System.String libraryName)
        {
            DeleteLibraryByName_(libraryName);
        }

        public virtual KnowledgeLibrary[] FindKnowledgeLibraries(System.Guid[] libguids, System.String partitionId)
        {
            return FindKnowledgeLibraries_(libguids, partitionId);
        }

        public virtual KnowledgeLibrary[] FindKnowledgeLibrariesByIds(System.Int64[] ids)
        {
            return FindKnowledgeLibrariesByIds_(ids);
        }

        public virtual KnowledgeLibrary[] FindKnowledgeLibrariesByNames(System.String[] libnames)
        {
            return FindKnowledgeLibrariesByNames_(libnames);
        }

        public virtual KnowledgeLibrary[] FindKnowledgeLibrariesByPartitionId(System.String partitionId)
        {
            return FindKnowledgeLibrariesByPartitionId_(partitionId);
        }

        public virtual KnowledgeLibrary[] GetAllKnowledgeLibraries()
        {
            return GetAllKnowledgeLibraries_();
        }

        public virtual LibraryPartition[] GetAllLibraryPartitions()
        {
            return GetAllLibraryPartitions_();
        }

        /// <summary>
        /// Forwards libName only; an override that changes the name before calling
        /// GetSiteCompatibilityWithKnowledgeLibrary_ changes what Service is asked about.
        /// </summary>
        public virtual SiteCompat GetSiteCompatibilityWithKnowledgeLibrary(System.String libName)
        {
            return GetSiteCompatibilityWithKnowledgeLibrary_(libName);
        }
    }
}
