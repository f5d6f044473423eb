/*
 * Wraps an ISecurityServiceWebService behind ISecurityService. Public virtual methods call
 * protected underscore twins, and the twins call the same-named ForwardTo method with unchanged
 * arguments. The ACL and ACE types are written fully qualified in every signature. No state is
 * kept here.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
	public abstract class SecurityService_ServiceForwardingBase : ServiceForwardingBase<ISecurityServiceWebService>, ISecurityService
	{
		protected SecurityService_ServiceForwardingBase(ISecurityServiceWebService forwardTo) : base(forwardTo)
		{
		}

		protected Autodesk.Connectivity.WebServices.ACL AddSystemACL_(Autodesk.Connectivity.WebServices.ACE[] entries)
		{
			return ForwardTo.AddSystemACL(entries);
		}

		protected Autodesk.Connectivity.WebServices.ACL[] GetACLsByEntityIds_(Int64[] entityIds)
		{
			return ForwardTo.GetACLsByEntityIds(entityIds);
		}

		/// <summary>
		/// Takes the same entityId and ACE array that UpdateACL_ takes, so a caller can pass
		/// identical arguments to both.
		/// </summary>
		protected SecRestric[] GetACLUpdateRestrictions_(Int64 entityId, Autodesk.Connectivity.WebServices.ACE[] entries)
		{
			return ForwardTo.GetACLUpdateRestrictions(entityId, entries);
		}

		protected EntsAndACLs GetEntACLsByEntityIds_(Int64[] entityIds)
		{
			return ForwardTo.GetEntACLsByEntityIds(entityIds);
		}

		/// <summary>
		/// A single aclId is sent together with the whole entityIds array in one call, and nothing
		/// is returned.
		/// </summary>
		protected void SetSystemACLs_(Int64[] entityIds, Int64 aclId)
		{
			ForwardTo.SetSystemACLs(entityIds, aclId);
		}

		/// <summary>
		/// UpdateACL_ and UpdateSystemACL_ share a signature and differ only in which wrapped
		/// method they call; the PrpgType value goes through unchanged.
		/// </summary>
		protected Autodesk.Connectivity.WebServices.ACL UpdateACL_(Int64 entityId, Autodesk.Connectivity.WebServices.ACE[] entries, PrpgType prpgType)
		{
			return ForwardTo.UpdateACL(entityId, entries, prpgType);
		}

		protected Autodesk.Connectivity.WebServices.ACL UpdateSystemACL_(Int64 entityId, Autodesk.Connectivity.WebServices.ACE[] entries, PrpgType prpgType)
		{
			return ForwardTo.UpdateSystemACL(entityId, entries, prpgType);
		}

		/// <summary>
		/// The interface members start here, each calling its underscore twin, so an override
		/// reaches the wrapped service through that twin.
		/// </summary>
		public virtual Autodesk.Connectivity.WebServices.ACL AddSystemACL(Autodesk.Connectivity.WebServices.ACE[] entries)
		{
			return this.AddSystemACL_(entries);
		}

		public virtual Autodesk.Connectivity.WebServices.ACL[] GetACLsByEntityIds(Int64[] entityIds)
		{
			return this.GetACLsByEntityIds_(entityIds);
		}

		public virtual SecRestric[] GetACLUpdateRestrictions(Int64 entityId, Autodesk.Connectivity.WebServices.ACE[] entries)
		{
			return this.GetACLUpdateRestrictions_(entityId, entries);
		}

		public virtual EntsAndACLs GetEntACLsByEntityIds(Int64[] entityIds)
		{
			return this.GetEntACLsByEntityIds_(entityIds);
		}

		public virtual void SetSystemACLs(Int64[] entityIds, Int64 aclId)
		{
			this.SetSystemACLs_(entityIds, aclId);
		}

		public virtual Autodesk.Connectivity.WebServices.ACL UpdateACL(Int64 entityId, Autodesk.Connectivity.WebServices.ACE[] entries, PrpgType prpgType)
		{
			return this.UpdateACL_(entityId, entries, prpgType);
		}

		/// <summary>
		/// Overriding this to inspect the entries still needs UpdateSystemACL_ to send the update.
		/// </summary>
		public virtual Autodesk.Connectivity.WebServices.ACL UpdateSystemACL(Int64 entityId, Autodesk.Connectivity.WebServices.ACE[] entries, PrpgType prpgType)
		{
			return this.UpdateSystemACL_(entityId, entries, prpgType);
		}
	}
}
