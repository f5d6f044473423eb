/*
 * Typed SOAP client for the security contract: ACLs and effective permissions. It also implements
 * ISecurityServiceWebServiceInternal, which lets VaultWebServiceCreator return it directly, with
 * settings already applied and no wrapper. VaultServices reads the ServiceContract namespace of
 * the SecurityService contract to name the server's folder. Methods forward their arguments as
 * given and add no handling.
 */
namespace Autodesk.Connectivity.WebServices.WCF.SecuritySvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the SecurityService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class SecurityServiceClient : WebServiceBaseWCF<SecurityService>, SecurityService, ISecurityServiceWebServiceInternal
    {
        /// <summary>
        /// Passes no binding or address to the base class; VaultWebServiceCreator uses the
        /// two-argument constructor instead.
        /// </summary>
        public SecurityServiceClient()
        {
        }

        public SecurityServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        public ACL UpdateACL(long entityId, ACE[] entries, PrpgType prpgType)
        {
            return Channel.UpdateACL(entityId, entries, prpgType);
        }

        /// <summary>
        /// Takes the same arguments as UpdateACL plus beh, which is also passed to SetSystemACLs.
        /// </summary>
        public ACL UpdateSystemACL(long entityId, ACE[] entries, PrpgType prpgType, SysAclBeh beh)
        {
            return Channel.UpdateSystemACL(entityId, entries, prpgType, beh);
        }

        public ACL AddSystemACL(ACE[] entries)
        {
            return Channel.AddSystemACL(entries);
        }

        /// <summary>
        /// Returns nothing; one aclId and one beh are sent for every id in entityIds.
        /// </summary>
        public void SetSystemACLs(long[] entityIds, long aclId, SysAclBeh beh)
        {
            Channel.SetSystemACLs(entityIds, aclId, beh);
        }

        public EntsAndACLs GetEntACLsByEntityIds(long[] entityIds)
        {
            return Channel.GetEntACLsByEntityIds(entityIds);
        }

        public ACE[] GetEffectivePermissions(long[] userIds, ACE[] userACE, ACE[] systemACE)
        {
            return Channel.GetEffectivePermissions(userIds, userACE, systemACE);
        }
    }
}
