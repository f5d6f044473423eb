/*
 * Exposes the security service's access-control calls through overridable members. These calls add
 * and update ACLs, set system ACLs on entities, read entity ACLs, compute effective permissions
 * and check role permissions. Each public virtual member calls its underscore twin, which passes
 * the arguments unchanged to the wrapped service and returns its result. Overriding a public
 * member lets a subclass act around a call while the twin still makes the plain call. The class
 * holds no state.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class SecurityServiceBase : ServiceBase<ISecurityService>, ISecurityServiceWebService, IWebService, ISecurityService
    {
        /// <summary>
        /// The one argument fills both parameters of the base constructor.
        /// </summary>
        protected SecurityServiceBase(ISecurityServiceWebServiceInternal service) : base(service, service) { }

        protected ACL AddSystemACL_(ACE[] entries)
        {
            return Service.AddSystemACL(entries);
        }

        public virtual ACL AddSystemACL(ACE[] entries)
        {
            return this.AddSystemACL_(entries);
        }

        protected bool[] CheckRolePermissions_(string[] svcMethods)
        {
            return Service.CheckRolePermissions(svcMethods);
        }

        public virtual bool[] CheckRolePermissions(string[] svcMethods)
        {
            return this.CheckRolePermissions_(svcMethods);
        }

        /// <summary>
        /// The user ids and both ACE arrays go to the wrapped service as given. The returned ACE
        /// array is its answer, not merged here.
        /// </summary>
        protected ACE[] GetEffectivePermissions_(long[] userIds, ACE[] userACE, ACE[] systemACE)
        {
            return Service.GetEffectivePermissions(userIds, userACE, systemACE);
        }

        public virtual ACE[] GetEffectivePermissions(long[] userIds, ACE[] userACE, ACE[] systemACE)
        {
            return this.GetEffectivePermissions_(userIds, userACE, systemACE);
        }

        protected EntsAndACLs GetEntACLsByEntityIds_(long[] entityIds)
        {
            return Service.GetEntACLsByEntityIds(entityIds);
        }

        public virtual EntsAndACLs GetEntACLsByEntityIds(long[] entityIds)
        {
            return this.GetEntACLsByEntityIds_(entityIds);
        }

        /// <summary>
        /// Applies one ACL id and behavior to every entity id in the array in a single call. It
        /// returns nothing, so any failure shows only as an exception from the wrapped service.
        /// </summary>
        protected void SetSystemACLs_(long[] entityIds, long aclId, SysAclBeh beh)
        {
            Service.SetSystemACLs(entityIds, aclId, beh);
        }

        public virtual void SetSystemACLs(long[] entityIds, long aclId, SysAclBeh beh)
        {
            this.SetSystemACLs_(entityIds, aclId, beh);
        }

        protected ACL UpdateACL_(long entityId, ACE[] entries, PrpgType prpgType)
        {
            return Service.UpdateACL(entityId, entries, prpgType);
        }

        public virtual ACL UpdateACL(long entityId, ACE[] entries, PrpgType prpgType)
        {
            return this.UpdateACL_(entityId, entries, prpgType);
        }

        /// <summary>
        /// Same as UpdateACL_ but also passes the system ACL behavior.
        /// </summary>
        protected ACL UpdateSystemACL_(long entityId, ACE[] entries, PrpgType prpgType, SysAclBeh beh)
        {
            return Service.UpdateSystemACL(entityId, entries, prpgType, beh);
        }

        public virtual ACL UpdateSystemACL(long entityId, ACE[] entries, PrpgType prpgType, SysAclBeh beh)
        {
            return this.UpdateSystemACL_(entityId, entries, prpgType, beh);
        }
    }
}
