/*
 * Wraps a server change order record for client use, keeping the connection it came from and an
 * optional Link, exposing the record's fields as properties and converting back to the web service
 * type implicitly. Identity is the record id, or the link id when links are attached, and Equals
 * and GetHashCode follow the same rule so wrappers can serve as dictionary keys. The entity class
 * is fetched lazily from the connection's configuration manager, so a connection must be present
 * before EntityClass is read.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
	using global::Autodesk.Connectivity.WebServices;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
	using global::Autodesk.DataManagement.Client.Framework.Currency;
	using global::Autodesk.DataManagement.Client.Framework.Internal;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Internal;
	using global::System;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.Linq;

	public class ChangeOrder : IEntity, ICloneable
	{
		internal const string APPROVED_STATE = "Approved";

		internal const string CLOSED_STATE = "Closed";

		internal const string CANCELLED_STATE = "Cancelled";

		/// <summary>
		/// Web service record that every data property reads from and that Number, Title,
		/// Description and ApprovalDeadline write into; the constructor stores the reference it is
		/// given.
		/// </summary>
		private Autodesk.Connectivity.WebServices.ChangeOrder m_serverState;

		/// <summary>
		/// Optional link context; when set, its LinkId replaces the record id as the identity used
		/// by Equals and GetHashCode.
		/// </summary>
		private Link m_linkInfo;

		private Connection m_vltConn;

		private EntityClass m_eclass;

		public ChangeOrder(Connection vltConn, Autodesk.Connectivity.WebServices.ChangeOrder webServiceChangeOrder)
		{
			this.m_vltConn = vltConn;
			this.resetServerState(webServiceChangeOrder);
		}

		public static implicit operator Autodesk.Connectivity.WebServices.ChangeOrder(ChangeOrder changeOrder)
		{
			return changeOrder.m_serverState;
		}

		private void resetServerState(Autodesk.Connectivity.WebServices.ChangeOrder serverState)
		{
			this.m_serverState = serverState;
		}

		public Connection VaultConnection => this.m_vltConn;

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (obj.GetType() != base.GetType())
			{
				return false;
			}

			// Start from the record id. When both sides carry links, the link ids decide below, so
			// two wrappers of the same change order reached through different links differ, and
			// matching link ids count as equal even if this id test failed.
			bool isEqual = ((ChangeOrder)obj).EntityIterationId == this.EntityIterationId;
			// A link on only one side always makes the two unequal.
			if (isEqual && ((this.LinkInfo == null && ((ChangeOrder)obj).LinkInfo != null) || (this.LinkInfo != null && ((ChangeOrder)obj).LinkInfo == null)))
			{
				isEqual = false;
			}
			if (this.LinkInfo != null && ((ChangeOrder)obj).LinkInfo != null)
			{
				isEqual = this.LinkInfo.LinkId == ((ChangeOrder)obj).LinkInfo.LinkId;
			}
			return isEqual;
		}

		public override int GetHashCode()
		{
			if (this.LinkInfo == null)
			{
				return this.EntityIterationId.GetHashCode();
			}
			return this.LinkInfo.LinkId.GetHashCode();
		}

		public EntityClass EntityClass
		{
			get
			{
				if (this.m_eclass == null)
				{
					// Looked up once and then cached; "CO" is the same value as
					// EntityClassIds.ChangeOrders.
					this.m_eclass = this.m_vltConn.ConfigurationManager.GetEntityClass("CO");
				}
				return this.m_eclass;
			}
		}

		/// <summary>
		/// Iteration and master id both come from the record Id.
		/// </summary>
		public long EntityIterationId => this.m_serverState.Id;

		public long EntityMasterId => this.m_serverState.Id;

		public string EntityName => this.m_serverState.Num;

		/// <summary>
		/// Change orders are always reported as not cloaked.
		/// </summary>
		public bool IsCloaked => false;

		public Link LinkInfo
		{
			get
			{
				return this.m_linkInfo;
			}
			set
			{
				this.m_linkInfo = value;
			}
		}

		public long StateId => this.m_serverState.StateId;

		public string StateName => this.m_serverState.StateName;

		public string StateDisplayName => this.m_serverState.StateDispName;

		public System.DateTime StateEnteredDate => this.m_serverState.StateEntered;

		public string Number
		{
			get
			{
				return this.m_serverState.Num;
			}
			set
			{
				this.m_serverState.Num = value;
			}
		}

		public string Title
		{
			get
			{
				return this.m_serverState.Title;
			}
			set
			{
				this.m_serverState.Title = value;
			}
		}

		public string Description
		{
			get
			{
				return this.m_serverState.Descr;
			}
			set
			{
				this.m_serverState.Descr = value;
			}
		}

		public System.DateTime ApprovalDeadline
		{
			get
			{
				return this.m_serverState.Deadline;
			}
			set
			{
				this.m_serverState.Deadline = value;
			}
		}

		public long CreatedByUserId => this.m_serverState.CreateUserId;

		public string CreatedByUserName => this.m_serverState.CreateUserName;

		public System.DateTime CreatedDate => this.m_serverState.CreateDate;

		public long SubmittedByUserId => this.m_serverState.SubmitUserId;

		public string SubmittedByUserName => this.m_serverState.SubmitUserName;

		public System.DateTime SubmitEnteredDate => this.m_serverState.SubmitDate;

		public System.DateTime LastModDate => this.m_serverState.LastModDate;

		public bool IsLocked => this.m_serverState.Locked;

		public object Clone()
		{
			// The clone shares the same web service record, so setting Number, Title, Description
			// or ApprovalDeadline on either object shows in both; only the link is rebuilt.
			ChangeOrder changeOrder = new ChangeOrder(this.m_vltConn, this.m_serverState);
			if (this.LinkInfo != null)
			{
				changeOrder.LinkInfo = new Link(this.LinkInfo);
			}
			return changeOrder;
		}
	}
}
