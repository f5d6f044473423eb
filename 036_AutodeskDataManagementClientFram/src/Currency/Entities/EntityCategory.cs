/*
 * Holds a category that entities of one entity class can carry: id, system and display names,
 * description, color, and default and enabled flags. Equality and hashing use only the ID, while
 * sorting uses the display name ignoring case, so two categories can sort as equal yet differ, or
 * be equal while having different names. EmptyCategory supplies one shared placeholder whose ID is
 * -1.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
	using global::Autodesk.Connectivity.WebServices;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Internal;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
	using global::System;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.Diagnostics;
	using global::System.Drawing;

	[DebuggerDisplay("ID = {ID}, Name = {Name}, IsDefault = {IsDefault}, IsEnabled = {IsEnabled}")]
	public sealed class EntityCategory : IComparable<EntityCategory>, IComparable, ICloneable
	{
		private long m_id;
		private string m_name;
		private string m_systemName;
		private static EntityCategory m_defaultCategory;
		private string m_description = string.Empty;
		private Color m_color;
		private bool m_isDefault;
		private bool m_isEnabled = true;
		private EntityClass m_associatedEClass;
		/// <summary>
		/// Display name as first given; Name can change later while this value keeps the starting
		/// one.
		/// </summary>
		private string m_originalDisplayName;
		public const int NoCategoryColor = 0;

		public EntityCategory(long id, Color color, string systemName, string displayName, string description, EntityClass associatedEClass, bool isDefault, bool isEnabled)
		{
			this.m_id = id;
			this.m_color = color;
			this.m_description = description;
			this.m_name = displayName;
			this.m_originalDisplayName = displayName;
			this.m_systemName = systemName;
			this.m_isDefault = isDefault;
			this.m_isEnabled = isEnabled;
			this.m_associatedEClass = associatedEClass;
		}

		public EntityCategory(EntityCategory source)
		{
			this.m_id = source.ID;
			this.m_color = source.Color;
			this.m_description = source.Description;
			this.m_name = source.Name;
			// The copy's original display name is the source's current Name, not the source's
			// OriginalDisplayName.
			this.m_originalDisplayName = source.Name;
			this.m_systemName = source.m_systemName;
			this.m_isDefault = source.IsDefault;
			this.m_isEnabled = source.IsEnabled;
			this.m_associatedEClass = source.AssociatedEntityClass;
		}

		public static EntityCategory EmptyCategory
		{
			get
			{
				if (m_defaultCategory == null)
				{
					// Created on first use and then returned on every call, so all callers share
					// one object and its setters affect all of them.
					m_defaultCategory = new EntityCategory(-1L, Color.Empty, string.Empty, string.Empty, string.Empty, null, false, true);
				}
				return m_defaultCategory;
			}
		}

		public long ID
		{
			get
			{
				return this.m_id;
			}
			set
			{
				// GetHashCode depends on ID, so changing it while the category sits in a hashed
				// collection leaves it filed under the old hash.
				this.m_id = value;
			}
		}

		public EntityClass AssociatedEntityClass => this.m_associatedEClass;

		internal string OriginalDisplayName => this.m_originalDisplayName;

		public string Name
		{
			get
			{
				return this.m_name;
			}
			set
			{
				this.m_name = value;
			}
		}

		public string SystemName => this.m_systemName;

		public string Description
		{
			get
			{
				return this.m_description;
			}
			set
			{
				this.m_description = value;
			}
		}

		public Color Color
		{
			get
			{
				return this.m_color;
			}
			set
			{
				this.m_color = value;
			}
		}

		public bool IsDefault
		{
			get
			{
				return this.m_isDefault;
			}
			set
			{
				this.m_isDefault = value;
			}
		}

		public bool IsEnabled
		{
			get
			{
				return this.m_isEnabled;
			}
			set
			{
				this.m_isEnabled = value;
			}
		}

		public override bool Equals(object obj)
		{
			if ((obj == null) || (base.GetType() != obj.GetType()))
			{
				return false;
			}
			EntityCategory that = obj as EntityCategory;
			if (that != null)
			{
				// Only the ID counts; name, color and flags are ignored.
				return this.ID.Equals(that.ID);
			}
			return false;
		}

		public override int GetHashCode()
		{
			return this.ID.GetHashCode();
		}

		public int CompareTo(EntityCategory other)
		{
			return string.Compare(this.Name, other.Name, true);
		}

		public override string ToString()
		{
			return this.m_name;
		}

		public int CompareTo(object obj)
		{
			EntityCategory that = obj as EntityCategory;
			if (that == null)
			{
				// Null and non-category arguments return -1, which places this category before
				// them.
				return -1;
			}
			return this.CompareTo(that);
		}

		public object Clone()
		{
			return new EntityCategory(this);
		}
	}
}
