/*
 * Wraps an IReplicationServiceWebService behind IReplicationService using two layers: public
 * virtual members call protected underscore twins, and the twins call the wrapped object reached
 * through the inherited ForwardTo. Besides plain call forwarding, the KnowledgeLibraryHeaderValue
 * property forwards both reads and writes, so the header lives on the wrapped object rather than
 * here. Subclasses override the public members and use the twins to reach the service without
 * recursing.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
	public abstract class ReplicationService_ServiceForwardingBase : ServiceForwardingBase<IReplicationServiceWebService>, IReplicationService
	{
		protected ReplicationService_ServiceForwardingBase(IReplicationServiceWebService forwardTo) : base(forwardTo)
		{
		}

		/// <summary>
		/// Each get and set goes to ForwardTo on every access, and this class keeps no copy, so a
		/// later get returns whatever the wrapped object holds at that moment.
		/// </summary>
		protected KnowledgeLibraryHeader KnowledgeLibraryHeaderValue_
		{
			get { return ForwardTo.KnowledgeLibraryHeaderValue; }
			set { ForwardTo.KnowledgeLibraryHeaderValue = value; }
		}

		protected Wkgrp[] GetAllWorkgroups_()
		{
			return ForwardTo.GetAllWorkgroups();
		}

		protected DbOwn GetDatabaseOwnership_(DatabaseType dbType)
		{
			return ForwardTo.GetDatabaseOwnership(dbType);
		}

		protected Int32 GetDefaultLeaseDuration_()
		{
			return ForwardTo.GetDefaultLeaseDuration();
		}

		protected Wkgrp GetLocalWorkgroup_()
		{
			return ForwardTo.GetLocalWorkgroup();
		}

		protected EntOwn[] GetOwnershipByEntityId_(Int64[] entityIDs)
		{
			return ForwardTo.GetOwnershipByEntityId(entityIDs);
		}

		protected Wkgrp[] GetReplicatingWorkgroupsByDatabaseType_(DatabaseType dbType)
		{
			return ForwardTo.GetReplicatingWorkgroupsByDatabaseType(dbType);
		}

		protected Wkgrp GetWorkgroupByDatabaseServer_(String dbServer)
		{
			return ForwardTo.GetWorkgroupByDatabaseServer(dbServer);
		}

		protected Wkgrp[] GetWorkgroupsByDatabaseType_(DatabaseType dbType)
		{
			return ForwardTo.GetWorkgroupsByDatabaseType(dbType);
		}

		/// <summary>
		/// The minutes value is forwarded as is, with no range check here, so zero or negative
		/// values reach the service unchanged.
		/// </summary>
		protected void SetDefaultLeaseDuration_(Int32 leaseDurationInMinutes)
		{
			ForwardTo.SetDefaultLeaseDuration(leaseDurationInMinutes);
		}

		/// <summary>
		/// The database type, target workgroup id and lease minutes go out in one call; nothing is
		/// returned, so the outcome shows only through the wrapped call's exceptions.
		/// </summary>
		protected void TransferDatabaseOwnership_(DatabaseType dbType, Int64 transferToWorkgroupID, Int32 leaseDurationInMinutes)
		{
			ForwardTo.TransferDatabaseOwnership(dbType, transferToWorkgroupID, leaseDurationInMinutes);
		}

		/// <summary>
		/// Several LongArray groups are sent in one call with a shared target workgroup and lease,
		/// and the XferStatus array comes back exactly as the service returns it.
		/// </summary>
		protected XferStatus[] TransferEntityGroupOwnership_(Int64 transferToWorkgroupID, LongArray[] entityIDGroups, Int32 leaseDurationInMinutes)
		{
			return ForwardTo.TransferEntityGroupOwnership(transferToWorkgroupID, entityIDGroups, leaseDurationInMinutes);
		}

		/// <summary>
		/// The public property goes through the protected one, so an override of either accessor
		/// still has KnowledgeLibraryHeaderValue_ as its route to the wrapped object.
		/// </summary>
		public virtual KnowledgeLibraryHeader KnowledgeLibraryHeaderValue
		{
			get { return KnowledgeLibraryHeaderValue_; }
			set { KnowledgeLibraryHeaderValue_ = value; }
		}

		public virtual Wkgrp[] GetAllWorkgroups()
		{
			return this.GetAllWorkgroups_();
		}

		public virtual DbOwn GetDatabaseOwnership(DatabaseType dbType)
		{
			return this.GetDatabaseOwnership_(dbType);
		}

		public virtual Int32 GetDefaultLeaseDuration()
		{
			return this.GetDefaultLeaseDuration_();
		}

		public virtual Wkgrp GetLocalWorkgroup()
		{
			return this.GetLocalWorkgroup_();
		}

		public virtual EntOwn[] GetOwnershipByEntityId(Int64[] entityIDs)
		{
			return this.GetOwnershipByEntityId_(entityIDs);
		}

		public virtual Wkgrp[] GetReplicatingWorkgroupsByDatabaseType(DatabaseType dbType)
		{
			return this.GetReplicatingWorkgroupsByDatabaseType_(dbType);
		}

		public virtual Wkgrp GetWorkgroupByDatabaseServer(String dbServer)
		{
			return this.GetWorkgroupByDatabaseServer_(dbServer);
		}

		public virtual Wkgrp[] GetWorkgroupsByDatabaseType(DatabaseType dbType)
		{
			return this.GetWorkgroupsByDatabaseType_(dbType);
		}

		/// <summary>
		/// Overriding this to validate the lease would call SetDefaultLeaseDuration_ afterwards to
		/// still reach the service.
		/// </summary>
		public virtual void SetDefaultLeaseDuration(Int32 leaseDurationInMinutes)
		{
			this.SetDefaultLeaseDuration_(leaseDurationInMinutes);
		}

		public virtual void TransferDatabaseOwnership(DatabaseType dbType, Int64 transferToWorkgroupID, Int32 leaseDurationInMinutes)
		{
			this.TransferDatabaseOwnership_(dbType, transferToWorkgroupID, leaseDurationInMinutes);
		}

		public virtual XferStatus[] TransferEntityGroupOwnership(Int64 transferToWorkgroupID, LongArray[] entityIDGroups, Int32 leaseDurationInMinutes)
		{
			return this.TransferEntityGroupOwnership_(transferToWorkgroupID, entityIDGroups, leaseDurationInMinutes);
		}
	}
}
