/*
 * Exposes the replication service's workgroup lookups, role checks and knowledge-library header
 * through overridable members that pass their arguments unchanged to the wrapped service and
 * return its result. Each call runs from the public virtual member to its underscore twin and then
 * to the wrapped service. A subclass that overrides a public member can add work around the call
 * and still reach the plain call through the twin. The class keeps no state of its own.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class ReplicationServiceBase : ServiceBase<IReplicationService>, IReplicationServiceWebService, IWebService, IReplicationService
    {
        /// <summary>
        /// The one argument fills both parameters of the base constructor.
        /// </summary>
        protected ReplicationServiceBase(IReplicationServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// Nothing is checked here, so a null or empty array of method names reaches the wrapped
        /// service as given.
        /// </summary>
        protected bool[] CheckRolePermissions_(string[] svcMethods)
        {
            return Service.CheckRolePermissions(svcMethods);
        }

        public virtual bool[] CheckRolePermissions(string[] svcMethods)
        {
            return this.CheckRolePermissions_(svcMethods);
        }

        protected Wkgrp[] GetAllWorkgroups_()
        {
            return Service.GetAllWorkgroups();
        }

        public virtual Wkgrp[] GetAllWorkgroups()
        {
            return this.GetAllWorkgroups_();
        }

        protected Wkgrp GetLocalWorkgroup_()
        {
            return Service.GetLocalWorkgroup();
        }

        public virtual Wkgrp GetLocalWorkgroup()
        {
            return this.GetLocalWorkgroup_();
        }

        /// <summary>
        /// Asks only for replicating workgroups of the type, while GetWorkgroupsByDatabaseType_
        /// below asks for every workgroup of it.
        /// </summary>
        protected Wkgrp[] GetReplicatingWorkgroupsByDatabaseType_(DatabaseType dbType)
        {
            return Service.GetReplicatingWorkgroupsByDatabaseType(dbType);
        }

        public virtual Wkgrp[] GetReplicatingWorkgroupsByDatabaseType(DatabaseType dbType)
        {
            return this.GetReplicatingWorkgroupsByDatabaseType_(dbType);
        }

        protected Wkgrp GetWorkgroupByDatabaseServer_(string dbServer)
        {
            return Service.GetWorkgroupByDatabaseServer(dbServer);
        }

        public virtual Wkgrp GetWorkgroupByDatabaseServer(string dbServer)
        {
            return this.GetWorkgroupByDatabaseServer_(dbServer);
        }

        protected Wkgrp[] GetWorkgroupsByDatabaseType_(DatabaseType dbType)
        {
            return Service.GetWorkgroupsByDatabaseType(dbType);
        }

        public virtual Wkgrp[] GetWorkgroupsByDatabaseType(DatabaseType dbType)
        {
            return this.GetWorkgroupsByDatabaseType_(dbType);
        }

        /// <summary>
        /// Unlike the methods, this property has no underscore twin, so an override that replaces
        /// it must use Service directly to reach the wrapped value.
        /// </summary>
        public virtual KnowledgeLibraryHeader KnowledgeLibraryHeaderValue
        {
            get { return Service.KnowledgeLibraryHeaderValue; }
            set { Service.KnowledgeLibraryHeaderValue = value; }
        }
    }
}
