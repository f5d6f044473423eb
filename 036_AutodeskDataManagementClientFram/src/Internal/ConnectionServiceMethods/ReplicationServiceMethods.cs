using System;

using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods
{
    /// <summary>
    /// Methods of the ReplicationService 
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public static class ReplicationServiceMethods
    {
        /// <summary>
        /// Returns the local workgroup
        /// </summary>
        /// <param name="vdfConn"></param>
        /// <returns>The Wkgrp corresponding to the local site</returns>
        public static Wkgrp GetLocalWorkgroup(Connection vdfConn)
        {
            // Every call below goes through GetReplicationService, so a null connection or service
            // manager throws before any request is made.
            return GetReplicationService(vdfConn).GetLocalWorkgroup();
        }

        /// <summary>
        /// Returns the workgroup with the provided database server
        /// </summary>
        /// <param name="vdfConn"></param>
        /// <param name="dbServer">Value of the workgroup database server</param>
        /// <returns>The Wkgrp corresponding to the workgroup with the provided database server</returns>
        public static Wkgrp GetWorkgroupByDatabaseServer(Connection vdfConn, string dbServer)
        {
            return GetReplicationService(vdfConn).GetWorkgroupByDatabaseServer(dbServer);
        }

        /// <summary>
        /// Returns a list of all workgroups
        /// </summary>
        /// <param name="vdfConn"></param>
        /// <returns>The list of all Wkgrps</returns>
        public static Wkgrp[] GetAllWorkgroups(Connection vdfConn)
        {
            return GetReplicationService(vdfConn).GetAllWorkgroups();
        }

        /// <summary>
        /// Returns all the workgroups that comprise a specific type (e.g. LocalSpoke) and are enabled for replication
        /// </summary>
        /// <param name="vdfConn"></param>
        /// <param name="dbType">The DatabaseType of the Wkgrps to query</param>
        /// <returns>List of Wkgrps</returns>
        public static Wkgrp[] GetReplicatingWorkgroupsByDatabaseType(Connection vdfConn, DatabaseType dbType)
        {
            return GetReplicationService(vdfConn).GetReplicatingWorkgroupsByDatabaseType(dbType);
        }

        /// <summary>
        /// Returns all the workgroups specified by type
        /// </summary>
        /// <param name="vdfConn"></param>
        /// <param name="dbType">The DatabaseType of the Wkgrps to query</param>
        /// <returns>List of Wkgrps</returns>
        public static Wkgrp[] GetAllWorkgroupsByDatabaseType(Connection vdfConn, DatabaseType dbType)
        {
            // Unlike GetReplicatingWorkgroupsByDatabaseType, this returns workgroups of the type
            // whether or not they replicate.
            return GetReplicationService(vdfConn).GetWorkgroupsByDatabaseType(dbType);
        }

        /// <summary>
        /// Returns the ReplicationService for the given VDF Connection
        /// </summary>
        /// <param name="vdfConn"></param>
        /// <returns></returns>
        private static ReplicationService GetReplicationService(Connection vdfConn)
        {
            // The exception names the member that is missing, so callers can tell which part of
            // the connection was null.
            if (vdfConn == null)
                throw new ArgumentNullException("vdfConn");
            if (vdfConn.WebServiceManager == null)
                throw new ArgumentNullException("WebServiceManager");

            return vdfConn.WebServiceManager.ReplicationService;
        }
    }
}
