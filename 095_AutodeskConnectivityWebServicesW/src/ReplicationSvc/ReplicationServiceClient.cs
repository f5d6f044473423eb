/*
 * Typed SOAP client for the replication contract. VaultWebServiceCreator builds it with its own
 * binding and address, applies the creation settings, and gives the replication client wrapper a
 * factory for it. No method adds checks or handling of its own, so null or empty arguments reach
 * the server unchanged and any fault or communication exception reaches the caller as thrown.
 */
namespace Autodesk.Connectivity.WebServices.WCF.ReplicationSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the ReplicationService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class ReplicationServiceClient : WebServiceBaseWCF<ReplicationService>, ReplicationService
    {
        /// <summary>
        /// Passes no binding or address to the base class; VaultWebServiceCreator uses the
        /// two-argument constructor instead.
        /// </summary>
        public ReplicationServiceClient()
        {
        }

        public ReplicationServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        public Wkgrp GetLocalWorkgroup()
        {
            return Channel.GetLocalWorkgroup();
        }

        public Wkgrp GetWorkgroupByDatabaseServer(string dbServer)
        {
            return Channel.GetWorkgroupByDatabaseServer(dbServer);
        }

        public Wkgrp[] GetAllWorkgroups()
        {
            return Channel.GetAllWorkgroups();
        }

        /// <summary>
        /// Takes the same argument as GetWorkgroupsByDatabaseType; only the server call differs,
        /// because this client does no filtering of its own.
        /// </summary>
        public Wkgrp[] GetReplicatingWorkgroupsByDatabaseType(DatabaseType dbType)
        {
            return Channel.GetReplicatingWorkgroupsByDatabaseType(dbType);
        }

        public Wkgrp[] GetWorkgroupsByDatabaseType(DatabaseType dbType)
        {
            return Channel.GetWorkgroupsByDatabaseType(dbType);
        }
    }
}
