/*
 * Describes an entity class as configured on the server: its id, server id, display name and a set
 * of Supports flags. The server configuration constructor copies the ids and several flags from
 * the configuration, then derives category, revision and lifecycle support from the behavior list.
 * Identity and hashing use Id only, and sorting puts the folder class first and orders the rest by
 * display name.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
	using global::Autodesk.Connectivity.WebServices;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Internal;
	using global::System;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.Linq;

	/// <summary>
	/// Defines an entity class. Categories, revisions and lifecycle support are set
	/// based on the behaviors supported by the class.
	/// </summary>
	public sealed class EntityClass : IComparable<EntityClass>, IComparable
	{
		private string m_id;
		private string m_displayName;

		/// <summary>
		/// Passes the configuration Id as both Id and ServerId. Visible becomes
		/// SupportsPropertyAdmin, Policy becomes SupportsConstraints, and IsLnkTarget becomes
		/// SupportsLinks.
		/// </summary>
		public EntityClass(EntClassCfg webServicesEntityClass, bool isUserPresentable)
			: this(webServicesEntityClass.Id,
						webServicesEntityClass.Id,
						webServicesEntityClass.DispName,
						webServicesEntityClass.EntClassPropCfg.Visible,
						false,
						false,
						false,
						webServicesEntityClass.EntClassPropCfg.CtntSrcMap,
						webServicesEntityClass.EntClassPropCfg.Policy,
						webServicesEntityClass.EntClassPropCfg.Equiv,
						webServicesEntityClass.EntClassPropCfg.Searchable,
						webServicesEntityClass.IsLnkTarget,
						isUserPresentable)
		{
			// Behaviors are matched by exact name in BhvArray and override the false values passed
			// to the main constructor.
			this.SupportsCategories = webServicesEntityClass.BhvArray.Contains(BehaviorClassName.Categories);
			this.SupportsRevisions = webServicesEntityClass.BhvArray.Contains(BehaviorClassName.Revisions);
			this.SupportsLifecycle = webServicesEntityClass.BhvArray.Contains(BehaviorClassName.LifeCycleManagement);
		}

		public EntityClass(string id, string serverId, string displayName, bool supportsPropertyAdmin, bool supportsCategories, bool supportsRevisions, bool supportsLifecycle, bool supportsContentSourceMappings, bool supportsConstraints, bool supportsEquivalence, bool supportsSearch, bool supportsLinks, bool isUserPresentable)
		{
			this.m_id = id;
			this.ServerId = serverId;
			this.m_displayName = displayName;
			this.SupportsPropertyAdmin = supportsPropertyAdmin;
			this.SupportsCategories = supportsCategories;
			this.SupportsRevisions = supportsRevisions;
			this.SupportsLifecycle = supportsLifecycle;
			this.SupportsContentSourceMappings = supportsContentSourceMappings;
			this.SupportsConstraints = supportsConstraints;
			this.SupportsEquivalence = supportsEquivalence;
			this.SupportsSearch = supportsSearch;
			this.SupportsLinks = supportsLinks;
			this.IsUserPresentable = isUserPresentable;
		}

		/// <summary>
		/// Copies both ids and every flag from the source instance.
		/// </summary>
		public EntityClass(EntityClass sourceClass)
			: this(sourceClass.Id,
						sourceClass.ServerId,
						sourceClass.DisplayName,
						sourceClass.SupportsPropertyAdmin,
						sourceClass.SupportsCategories,
						sourceClass.SupportsRevisions,
						sourceClass.SupportsLifecycle,
						sourceClass.SupportsContentSourceMappings,
						sourceClass.SupportsConstraints,
						sourceClass.SupportsEquivalence,
						sourceClass.SupportsSearch,
						sourceClass.SupportsLinks,
						sourceClass.IsUserPresentable)
		{
		}

		public string Id => this.m_id;

		/// <summary>
		/// Can differ from Id when an instance is built with the full constructor. IsContainer
		/// tests this value, while Equals and CompareTo use Id.
		/// </summary>
		public string ServerId { get; internal set; }

		public bool IsUserPresentable { get; internal set; }

		public bool SupportsSearch { get; internal set; }

		public bool SupportsPropertyAdmin { get; internal set; }

		public bool SupportsCategories { get; internal set; }

		public bool SupportsLifecycle { get; internal set; }

		public bool SupportsRevisions { get; internal set; }

		public bool SupportsConstraints { get; internal set; }

		public bool SupportsEquivalence { get; internal set; }

		public bool SupportsContentSourceMappings { get; internal set; }

		public bool SupportsLinks { get; internal set; }

		public bool IsContainer
		{
			get
			{
				// True only for the server ids FLDR and CUSTENT; for example, FILE gives false.
				return this.ServerId.Equals("FLDR") || this.ServerId.Equals("CUSTENT");
			}
		}

		public string DisplayName => this.m_displayName;

		public override string ToString()
		{
			return this.DisplayName;
		}

		public override bool Equals(object obj)
		{
			if ((obj == null) || (base.GetType() != obj.GetType()))
			{
				return false;
			}
			// Only Id is compared, so two instances that differ in flags or display name are still
			// equal.
			return ((EntityClass)obj).Id.Equals(this.Id);
		}

		public override int GetHashCode()
		{
			return this.Id.GetHashCode();
		}

		public int CompareTo(EntityClass other)
		{
			// Comparing the folder class with a class whose DisplayName is Items returns -1
			// whatever the names are. Between two classes that are not folders, display names
			// "files" and "Items" order files first, because case is ignored.
			bool isFolder = this.Id.Equals(EntityClassIds.Folder);
			bool otherIsFolder = other.Id.Equals(EntityClassIds.Folder);
			if (isFolder && !otherIsFolder)
			{
				return -1;
			}
			if (!isFolder && otherIsFolder)
			{
				return 1;
			}
			return string.Compare(this.DisplayName, other.DisplayName, true);
		}

		public int CompareTo(object obj)
		{
			EntityClass that = obj as EntityClass;
			if (that == null)
			{
				// Null and non-class arguments return -1.
				return -1;
			}
			return this.CompareTo(that);
		}
	}
}
