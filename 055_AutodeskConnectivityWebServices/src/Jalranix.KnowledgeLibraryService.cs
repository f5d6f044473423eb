/*
 * Exposes the knowledge library service interface by forwarding every call, for both libraries and
 * library partitions, to a wrapped implementation held by the generic base class. Each operation
 * is split into two members. A protected underscore method makes the single call on ForwardTo. A
 * public virtual method satisfies the interface and delegates to that underscore method.
 * Subclasses override the public member to intercept an operation and call the underscore member
 * when they want the wrapped behaviour. Nothing is cached, validated or converted, so results and
 * exceptions come from the wrapped service.
 */
using System;
namespace Autodesk.Connectivity.WebServices {
    public abstract class KnowledgeLibraryService_ServiceForwardingBase : ServiceForwardingBase<IKnowledgeLibraryServiceWebService>, IKnowledgeLibraryServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IKnowledgeLibraryService {
        /// <summary>
        /// The constructor only hands the wrapped service to the base class, which later supplies
        /// it through ForwardTo.
        /// </summary>
        protected KnowledgeLibraryService_ServiceForwardingBase(IKnowledgeLibraryServiceWebService forwardTo) : 
                base(forwardTo) {
        }
        
        /// <summary>
        /// Forwards the name, GUID and partition id in that order and returns the library object
        /// that the wrapped service produces.
        /// </summary>
        protected KnowledgeLibrary AddKnowledgeLibrary_(string libraryName, System.Guid libraryGuid, string partitionId) {
            return this.ForwardTo.AddKnowledgeLibrary(libraryName, libraryGuid, partitionId);
        }
        
        protected void AddLibraryPartition_(string partitionId, string partitionDisplayName) {
            this.ForwardTo.AddLibraryPartition(partitionId, partitionDisplayName);
        }
        
        /// <summary>
        /// Both partition ids are strings, so swapping fromPartitionId and toPartitionId would
        /// still compile; they are passed in declared order.
        /// </summary>
        protected void AddLibraryPartitionUpdateAssociation_(string fromPartitionId, string toPartitionId) {
            this.ForwardTo.AddLibraryPartitionUpdateAssociation(fromPartitionId, toPartitionId);
        }
        
        protected void DeleteLibraryById_(long libraryId) {
            this.ForwardTo.DeleteLibraryById(libraryId);
        }
        
        protected void DeleteLibraryByName_(string libraryName) {
            this.ForwardTo.DeleteLibraryByName(libraryName);
        }
        
        /// <summary>
        /// The four Find methods and the two GetAll methods return the wrapped service's array
        /// reference directly, whether it is empty or null, with no filtering or copying here.
        /// </summary>
        protected KnowledgeLibrary[] FindKnowledgeLibraries_(System.Guid[] libguids, string partitionId) {
            return this.ForwardTo.FindKnowledgeLibraries(libguids, partitionId);
        }
        
        protected KnowledgeLibrary[] FindKnowledgeLibrariesByIds_(long[] ids) {
            return this.ForwardTo.FindKnowledgeLibrariesByIds(ids);
        }
        
        protected KnowledgeLibrary[] FindKnowledgeLibrariesByNames_(string[] libnames) {
            return this.ForwardTo.FindKnowledgeLibrariesByNames(libnames);
        }
        
        protected KnowledgeLibrary[] FindKnowledgeLibrariesByPartitionId_(string partitionId) {
            return this.ForwardTo.FindKnowledgeLibrariesByPartitionId(partitionId);
        }
        
        protected KnowledgeLibrary[] GetAllKnowledgeLibraries_() {
            return this.ForwardTo.GetAllKnowledgeLibraries();
        }
        
        protected LibraryPartition[] GetAllLibraryPartitions_() {
            return this.ForwardTo.GetAllLibraryPartitions();
        }
        
        protected SiteCompat GetSiteCompatibilityWithKnowledgeLibrary_(string libName) {
            return this.ForwardTo.GetSiteCompatibilityWithKnowledgeLibrary(libName);
        }
        
        /// <summary>
        /// The public virtual members mirror the protected ones one to one. Override one to
        /// intercept that operation, and call its underscore method to reach the wrapped service.
        /// </summary>
        public virtual KnowledgeLibrary AddKnowledgeLibrary(string libraryName, System.Guid libraryGuid, string partitionId) {
            return this.AddKnowledgeLibrary_(libraryName, libraryGuid, partitionId);
        }
        
        public virtual void AddLibraryPartition(string partitionId, string partitionDisplayName) {
            this.AddLibraryPartition_(partitionId, partitionDisplayName);
        }
        
        public virtual void AddLibraryPartitionUpdateAssociation(string fromPartitionId, string toPartitionId) {
            this.AddLibraryPartitionUpdateAssociation_(fromPartitionId, toPartitionId);
        }
        
        public virtual void DeleteLibraryById(long libraryId) {
            this.DeleteLibraryById_(libraryId);
        }
        
        public virtual void DeleteLibraryByName(string libraryName) {
            this.DeleteLibraryByName_(libraryName);
        }
        
        public virtual KnowledgeLibrary[] FindKnowledgeLibraries(System.Guid[] libguids, string partitionId) {
            return this.FindKnowledgeLibraries_(libguids, partitionId);
        }
        
        public virtual KnowledgeLibrary[] FindKnowledgeLibrariesByIds(long[] ids) {
            return this.FindKnowledgeLibrariesByIds_(ids);
        }
        
        public virtual KnowledgeLibrary[] FindKnowledgeLibrariesByNames(string[] libnames) {
            return this.FindKnowledgeLibrariesByNames_(libnames);
        }
        
        public virtual KnowledgeLibrary[] FindKnowledgeLibrariesByPartitionId(string partitionId) {
            return this.FindKnowledgeLibrariesByPartitionId_(partitionId);
        }
        
        public virtual KnowledgeLibrary[] GetAllKnowledgeLibraries() {
            return this.GetAllKnowledgeLibraries_();
        }
        
        public virtual LibraryPartition[] GetAllLibraryPartitions() {
            return this.GetAllLibraryPartitions_();
        }
        
        public virtual SiteCompat GetSiteCompatibilityWithKnowledgeLibrary(string libName) {
            return this.GetSiteCompatibilityWithKnowledgeLibrary_(libName);
        }
    }
}
