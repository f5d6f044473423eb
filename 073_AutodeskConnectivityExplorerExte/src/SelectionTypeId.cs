/*
 * Identifies the kind of object the user selected by entity class id, subtype and selection
 * context, and records whether custom detail tabs may target it. Built-in kinds are shared static
 * instances; custom entity kinds are created per name and compare by value.
 */
using System;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
	/// <summary>Summary description for SelectionTypeId.</summary>
	public class SelectionTypeId
    {
		// Built-in types
		public static SelectionTypeId File = new SelectionTypeId("FILE", null, "FileMaster", true);
		/// <summary>
		/// FileVersion shares the FILE class with File and differs only in SelectionContext, which
		/// is what keeps the two unequal; the same holds for Bom and Item.
		/// </summary>
		public static SelectionTypeId FileVersion = new SelectionTypeId("FILE", null, "FileVersion", false);
		public static SelectionTypeId Folder = new SelectionTypeId("FLDR", null, "Folder", true);
		public static SelectionTypeId Item = new SelectionTypeId("ITEM", null, "ItemMaster", true);
		public static SelectionTypeId ChangeOrder = new SelectionTypeId("CO", null, "ChangeOrder", true);
		public static SelectionTypeId Bom = new SelectionTypeId("ITEM", null, "ItemVersion", false);
		public static SelectionTypeId Other = new SelectionTypeId (null, null, "Unknown", false);

		private SelectionTypeId (string entityClassId, string entityClassSubType, string selectionContext, bool supportsTabViews)
		{
			EntityClassId = entityClassId;
			EntityClassSubType = entityClassSubType;
			SelectionContext = selectionContext;
			SupportsTabViews = supportsTabViews;
		}

		/// <summary>
		/// Custom kinds always use class CUSTENT with the name as subtype, a null selection context
		/// and tab support, so two ids built from the same name are equal.
		/// </summary>
		public SelectionTypeId(string customEntityName)
			: this("CUSTENT", customEntityName, null, true)
		{
		}

		public string EntityClassId { get; private set; }

		public string EntityClassSubType { get; private set; }

		public string SelectionContext { get; private set; }

		public bool SupportsTabViews { get; private set; }

		public override int GetHashCode()
		{
			// Combines the three compared fields with the 17/31 scheme, letting overflow wrap
			// instead of throwing; SupportsTabViews is left out, as in Equals.
			unchecked
			{
				int hash = 17;
				hash = hash * 31 + (EntityClassId == null ? 0 : EntityClassId.GetHashCode());
				hash = hash * 31 + (EntityClassSubType == null ? 0 : EntityClassSubType.GetHashCode());
				hash = hash * 31 + (SelectionContext == null ? 0 : SelectionContext.GetHashCode());
				return hash;
			}
		}

		/// <summary>Equality operator.</summary>
		public static bool operator == (SelectionTypeId type1, SelectionTypeId type2)
		{
		    // Casting to object checks references without re-entering this operator; two nulls
		    // compare equal.
		    if ((object) type1 != null)
		    {
			    return (type1.Equals(type2));
		    }

		    return (object) type2 == null;
		}

		/// <summary>Inequality operator.</summary>
		public static bool operator != (SelectionTypeId type1, SelectionTypeId type2)
		{
			return (!(type1 == type2));
		}
		
		/// <summary>Equality.</summary>
		/// <remarks>Overrides base.</remarks>
		public override bool Equals(Object obj)
		{
			if (obj == null)
			{
				return false;
			}

			SelectionTypeId objectId = obj as SelectionTypeId;

			if (objectId == null)
			{
				return false;
			}

			bool equals = (this.EntityClassId == objectId.EntityClassId && 
				this.EntityClassSubType == objectId.EntityClassSubType &&
				this.SelectionContext == objectId.SelectionContext);

			return equals;
		}
	}
}
