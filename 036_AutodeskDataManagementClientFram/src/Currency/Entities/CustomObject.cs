/*
 * Wraps a server custom object record together with its connection, resolving its category and
 * definition once, when it is constructed. resetServerState uses the connection's category manager
 * and custom object manager, and the resolved definition later decides which entity class
 * EntityClass looks up. Equality and hashing use the record id, or the link id once a Link is
 * attached, by the same rule as the change order wrapper.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
	using global::Autodesk.Connectivity.WebServices;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation;
	using global::Autodesk.DataManagement.Client.Framework.Currency;
	using global::Autodesk.DataManagement.Client.Framework.Internal;
	using global::System;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.IO;
	using global::System.Linq;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Internal;
	using global::System.ComponentModel;
	using global::System.Diagnostics;
	using global::System.Globalization;

	public class CustomObject : IEntity, ICloneable
	{
		private Link m_linkInfo;

		private Connection m_vltConn;

		/// <summary>
		/// Record behind the id, name and cloaked properties; the constructor stores the reference
		/// it is given.
		/// </summary>
		private Autodesk.Connectivity.WebServices.CustEnt m_webServiceCustomObject;

		private EntityClass m_eclass;

		private EntityCategory m_cat;

		public CustomObject(Connection vltConn, Autodesk.Connectivity.WebServices.CustEnt webServiceCustomObject)
		{
			this.m_vltConn = vltConn;
			this.resetServerState(webServiceCustomObject);
		}

		public static implicit operator Autodesk.Connectivity.WebServices.CustEnt(CustomObject customObject)
		{
			return customObject.m_webServiceCustomObject;
		}

		private void resetServerState(Autodesk.Connectivity.WebServices.CustEnt webServiceCustomObject)
		{
			this.m_webServiceCustomObject = webServiceCustomObject;

			// Category and definition are resolved only when the record has a category and a
			// connection is present; otherwise Category and Definition stay null.
			if ((webServiceCustomObject.Cat != null) && (this.m_vltConn != null))
			{
				this.m_cat = this.m_vltConn.CategoryManager.FindCategory(webServiceCustomObject.Cat.CatId);
				// The definition lookup needs the concrete CustomObjectManager type; any other
				// manager implementation leaves Definition null.
				CustomObjectManager cusEntMgr = this.m_vltConn.CustomObjectManager as CustomObjectManager;
				if (cusEntMgr != null)
				{
					this.Definition = cusEntMgr.GetCustomObjectDefinitionById(this.m_webServiceCustomObject.CustEntDefId);
				}
			}
		}

		public Connection VaultConnection => this.m_vltConn;

		public EntityCategory Category => this.m_cat;

		public CustomObjectDefinition Definition { get; private set; }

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

			// Same rule as in ChangeOrder: the ids must match, a link on only one side gives
			// false, and when both sides have links the link ids alone decide.
			bool isEqual = ((CustomObject)obj).EntityIterationId == this.EntityIterationId;
			if (isEqual && ((this.LinkInfo == null && ((CustomObject)obj).LinkInfo != null) || (this.LinkInfo != null && ((CustomObject)obj).LinkInfo == null)))
			{
				isEqual = false;
			}
			if (this.LinkInfo != null && ((CustomObject)obj).LinkInfo != null)
			{
				isEqual = this.LinkInfo.LinkId == ((CustomObject)obj).LinkInfo.LinkId;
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
					// A definition names its own entity class through EntityClassName, which is
					// its SystemName; without a definition the generic CUSTENT class is used. The
					// result is cached after the first read.
					this.m_eclass = this.m_vltConn.ConfigurationManager.GetEntityClass((Definition != null) ? Definition.EntityClassName : "CUSTENT");
				}
				return this.m_eclass;
			}
		}

		public long EntityIterationId => this.m_webServiceCustomObject.Id;

		public long EntityMasterId => this.m_webServiceCustomObject.Id;

		public string EntityName => this.m_webServiceCustomObject.Name;

		public bool IsCloaked => this.m_webServiceCustomObject.Cloaked;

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

		public object Clone()
		{
			// Rebuilding through the constructor repeats the category and definition lookups. The
			// record itself is shared between both objects, and only the link is copied.
			CustomObject customObject = new CustomObject(this.m_vltConn, this.m_webServiceCustomObject);
			if (this.LinkInfo != null)
			{
				customObject.LinkInfo = new Link(this.LinkInfo);
			}
			return customObject;
		}
	}
}
