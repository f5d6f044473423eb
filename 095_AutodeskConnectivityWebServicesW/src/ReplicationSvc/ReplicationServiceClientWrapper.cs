/*
 * Forwards each replication call to the Service object exposed by its base class. Each method
 * except the header property wraps its call in a scope object created from this wrapper. The scope
 * is created before the remote call and disposed when the call returns or throws, so whatever it
 * does surrounds each call. The constructor passes the client factory to the base class unchanged,
 * and results and exceptions pass straight back to the caller.
 */
namespace Autodesk.Connectivity.WebServices.WCF.ReplicationSvc
{
    using System;

    internal sealed class ReplicationServiceClientWrapper : WebServiceClientWrapper<ReplicationServiceClient,ReplicationService>, IReplicationServiceWebServiceInternal
    {
        public ReplicationServiceClientWrapper(Func<ReplicationServiceClient>serviceCreator) : base(serviceCreator) {

        }

        /// <summary>
        /// Unlike the methods below, this property reads and writes Service directly, without
        /// creating an operation scope.
        /// </summary>
        public KnowledgeLibraryHeader KnowledgeLibraryHeaderValue
        {
            get
            {
                return Service.KnowledgeLibraryHeaderValue;
            }
            set
            {
                Service.KnowledgeLibraryHeaderValue = value;
            }
        }

        public bool[] CheckRolePermissions(string[] svcMethods) {
            // The using block disposes the scope even when the remote call throws. Because the
            // result is returned from inside the block, disposal happens after the value has been
            // obtained.
            using (WebServiceClientOperationWrapper.Create<ReplicationServiceClient, ReplicationService>(this)) {
                return Service.CheckRolePermissions(svcMethods);
            }
        }
        public Wkgrp[] GetAllWorkgroups() {
            using (WebServiceClientOperationWrapper.Create<ReplicationServiceClient, ReplicationService>(this)) {
                return Service.GetAllWorkgroups();
            }
        }
        public Wkgrp GetLocalWorkgroup() {
            using (WebServiceClientOperationWrapper.Create<ReplicationServiceClient, ReplicationService>(this)) {
                return Service.GetLocalWorkgroup();
            }
        }
        public Wkgrp[] GetReplicatingWorkgroupsByDatabaseType(DatabaseType dbType) {
            using (WebServiceClientOperationWrapper.Create<ReplicationServiceClient, ReplicationService>(this)) {
                return Service.GetReplicatingWorkgroupsByDatabaseType(dbType);
            }
        }
        public Wkgrp GetWorkgroupByDatabaseServer(string dbServer) {
            using (WebServiceClientOperationWrapper.Create<ReplicationServiceClient, ReplicationService>(this)) {
                return Service.GetWorkgroupByDatabaseServer(dbServer);
            }
        }
        public Wkgrp[] GetWorkgroupsByDatabaseType(DatabaseType dbType) {
            using (WebServiceClientOperationWrapper.Create<ReplicationServiceClient, ReplicationService>(this)) {
                return Service.GetWorkgroupsByDatabaseType(dbType);
            }
        }
    }
}
