using System;

using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods
{
    /// <summary>
    /// Methods of the SecurityService 
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public static class SecurityServiceMethods
    {
        /// <summary>
        /// Update the Access Control List (ACL) aggregated by the Folder associated with EntityId to contain only the specified Ace entries.
        /// </summary>
        /// <param name="vdfConn"></param>
        /// <param name="prpgType">specifies the type of the access control list</param>
        /// <param name="entityId">Folder Identifier to update</param>
        /// <param name="entries">contains all of the new Ace entries to associate with this folder</param>
        /// <returns>Returns newly updated ACL</returns>
        public static ACL UpdateACL(Connection vdfConn, long entityId, ACE[] entries, PrpgType prpgType)
        {
            // The entries replace the list held for this entity; they are not merged with it.
            return GetSecurityService(vdfConn).UpdateACL(entityId, entries, prpgType);
        }

        /// <summary>
        /// Update the system Access Control Lists (ACLs) for the indicated folders
        /// </summary>
        /// <param name="vdfConn"></param>
        /// <param name="entityId">Id of the folder to update</param>
        /// <param name="entries">List of Access Control Entries (ACE)</param>
        /// <param name="prpgType">specifies the type of the access control list</param>
        /// <returns>List of Access Control Lists (ACL)</returns>
        public static ACL UpdateSystemACL(Connection vdfConn, long entityId, ACE[] entries, PrpgType prpgType)
        {
            // The system list is written with the update-entities behaviour, so entities using it
            // are updated too.
            return GetSecurityService(vdfConn).UpdateSystemACL(entityId, entries, prpgType, SysAclBeh.eSysAclBehUpdateEntities);
        }

        /// <summary>
        /// Returns the entities and their Access Control Lists (ACLs) for the provided entity ids
        /// </summary>
        /// <param name="vdfConn"></param>
        /// <param name="entityIds"></param>
        /// <returns></returns>
        public static EntsAndACLs GetEntACLsByEntityIds(Connection vdfConn, long[] entityIds)
        {
            return GetSecurityService(vdfConn).GetEntACLsByEntityIds(entityIds);
        }

        /// <summary>
        /// Computes the effective permissions on folders in a file-tree, subsets of which are affected by no-further-link propogation
        /// </summary>
        /// <param name="vdfConn"></param>
        /// <param name="entityIds"></param>
        /// <param name="userACE"></param>
        /// <param name="systemACE"></param>
        /// <returns></returns>
        public static ACE[] GetEffectivePermissions(Connection vdfConn, long[] entityIds, ACE[] userACE, ACE[] systemACE)
        {
            return GetSecurityService(vdfConn).GetEffectivePermissions(entityIds, userACE, systemACE);
        }

        /// <summary>
        /// Sets the system Access Control List (ACL) on the provided entities
        /// </summary>
        /// <param name="vdfConn"></param>
        /// <param name="entityIds"></param>
        /// <param name="aclId"></param>
        public static void SetSystemAcls(Connection vdfConn, long[] entityIds, long aclId)
        {
            // Same behaviour as UpdateSystemACL: the entities are updated along with the
            // assignment.
            GetSecurityService(vdfConn).SetSystemACLs(entityIds, aclId, SysAclBeh.eSysAclBehUpdateEntities);
        }

        /// <summary>
        /// Adds a system Access Control List (ACL) with the provided entries
        /// </summary>
        /// <param name="vdfConn"></param>
        /// <param name="entries"></param>
        /// <returns></returns>
        public static ACL AddSystemACL(Connection vdfConn, ACE[] entries)
        {
            // The returned list carries the id that SetSystemAcls expects.
            return GetSecurityService(vdfConn).AddSystemACL(entries);
        }


        private static SecurityService GetSecurityService(Connection vdfConn)
        {
            // A null connection or service manager throws here, before any call to the server.
            if (vdfConn == null)
                throw new ArgumentNullException("vdfConn");
            if (vdfConn.WebServiceManager == null)
                throw new ArgumentNullException("WebServiceManager");

            return vdfConn.WebServiceManager.SecurityService;
        }
        
        /// <summary>
        /// Checks the connection the same way as GetSecurityService before returning the
        /// authentication service.
        /// </summary>
        private static AuthService GetAuthService(Connection vdfConn)
        {
            if (vdfConn == null)
                throw new ArgumentNullException("vdfConn");
            if (vdfConn.WebServiceManager == null)
                throw new ArgumentNullException("WebServiceManager");

            return vdfConn.WebServiceManager.AuthService;
        }
    }
}
