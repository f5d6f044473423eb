/*
 * Identifies where a command site is placed: a named menu, toolbar or context menu, optionally
 * tied to an entity class id and subtype. Well-known locations are shared static instances, and
 * the public constructor builds context menus for custom entities. Equality is by value, so
 * separately built locations with the same values compare equal.
 */
using System;

using AXCF = Autodesk.Connectivity.Extensibility.Framework;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
	/// <summary>Summary description for CommandSiteLocation.</summary>
	public class CommandSiteLocation
	{
		/// <summary>
		/// Used only by the static instances below; it does no validation, and the entity fields
		/// default to null for menus and toolbars.
		/// </summary>
		private CommandSiteLocation(string name, CommandSiteLocationType type, string entityClassId = null, string entityClassSubType = null)
		{
			this.Name = name;
			this.Type = type;
			this.EntityClassId = entityClassId;
			this.EntityClassSubType = entityClassSubType;
		}

		#region Custom CommandSites
		public CommandSiteLocation(string customEntityName, CommandSiteLocationType type)
		{
			// Custom entities may only add context menus; Menu or Toolbar raises an
			// ExtensionException before any property is set.
			if (type != CommandSiteLocationType.ContextMenu)
			{
				throw new AXCF.ExtensionException(AXCF.ErrorCodes.UnrecognizedCommandSiteLocation,
					"Invalid CommandSiteLocationType");
			}

			// The name joins the entity name and the enum name, e.g. "Widget" with ContextMenu
			// gives "Custom_Widget_ContextMenu", with entity class "CUSTENT" and subtype "Widget".
			Name = "Custom_" + customEntityName + "_" + Enum.GetName(type.GetType(), type);
			this.Type = type;
			this.EntityClassId = "CUSTENT";
			this.EntityClassSubType = customEntityName;
		}
		#endregion

		#region Properties
		public CommandSiteLocationType Type { get; private set; }

		public string Name { get; private set; }

		public string EntityClassId { get; private set; }

		public string EntityClassSubType { get; private set; }
		#endregion

		#region Well-known CommandSites
		public static CommandSiteLocation StandardToolbar = new CommandSiteLocation("StandardToolbar", CommandSiteLocationType.Toolbar);

		public static CommandSiteLocation AdvancedToolbar= new CommandSiteLocation("AdvancedToolbar", CommandSiteLocationType.Toolbar);

		public static CommandSiteLocation CollaborateToolbar= new CommandSiteLocation("CollaborateToolbar", CommandSiteLocationType.Toolbar);

		public static CommandSiteLocation BehaviorsToolbar = new CommandSiteLocation("DocumentManagement.Toolbar", CommandSiteLocationType.Toolbar);

		public static CommandSiteLocation ItemBomToolbar = new CommandSiteLocation("ItemEdit.BomItemToolbar", CommandSiteLocationType.Toolbar);

		public static CommandSiteLocation FileMenu = new CommandSiteLocation("FileHeader", CommandSiteLocationType.Menu);

		public static CommandSiteLocation EditMenu = new CommandSiteLocation("EditHeader", CommandSiteLocationType.Menu);

		public static CommandSiteLocation ActionsMenu = new CommandSiteLocation("ActionsHeader", CommandSiteLocationType.Menu);

		public static CommandSiteLocation ToolsMenu = new CommandSiteLocation("ToolsHeader", CommandSiteLocationType.Menu);

		public static CommandSiteLocation ViewMenu = new CommandSiteLocation("ViewHeader", CommandSiteLocationType.Menu);

		public static CommandSiteLocation HelpMenu = new CommandSiteLocation("HelpHeader", CommandSiteLocationType.Menu);

		/// <summary>
		/// Context-menu locations carry the entity class id of their menu; these ids match those
		/// SelectionTypeId uses for files, folders, items and change orders.
		/// </summary>
		public static CommandSiteLocation FileContextMenu = new CommandSiteLocation("FileContextMenu", 
			CommandSiteLocationType.ContextMenu, "FILE");

		public static CommandSiteLocation FolderContextMenu = new CommandSiteLocation("FolderContextMenu", 
			CommandSiteLocationType.ContextMenu, "FLDR");

		public static CommandSiteLocation ChangeOrderContextMenu = new CommandSiteLocation("CO.ContextMenu", 
			CommandSiteLocationType.ContextMenu, "CO");

		public static CommandSiteLocation ItemContextMenu = new CommandSiteLocation("Item.ContextMenu", 
			CommandSiteLocationType.ContextMenu, "ITEM");

		/// <summary>
		/// The trash bin context menu has no entity class id, so both entity fields stay null.
		/// </summary>
		public static CommandSiteLocation TrashBinContextMenu = new CommandSiteLocation("TrashBinContextMenu", 
			CommandSiteLocationType.ContextMenu);

		#endregion Well-known CommandSites


		#region equals and hashcode
		/// <summary>Equality operator.</summary>
		public static bool operator == (CommandSiteLocation type1, CommandSiteLocation type2)
		{
			// The casts to object compare references without re-entering this operator; a non-null
			// left side defers to Equals, and two nulls compare equal.
			if ((object) type1 != null)
			{
				return (type1.Equals(type2));
			}

			return ((object) type2 == null);
		}

		/// <summary>Inequality operator.</summary>
		public static bool operator != (CommandSiteLocation type1, CommandSiteLocation type2)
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

			CommandSiteLocation objectId = obj as CommandSiteLocation;

			if (objectId == null)
			{
				return false;
			}

			// All four properties must match; string == compares by value, so null only equals
			// null.
			bool equals =
				(this.EntityClassId == objectId.EntityClassId &&
				this.EntityClassSubType == objectId.EntityClassSubType &&
				this.Name == objectId.Name &&
				this.Type == objectId.Type);

			return (equals);
		}
		
		public override int GetHashCode ()
		{
			// Uses only Name and Type, which Equals also requires to match, so equal locations
			// always hash alike; e.g. a Menu location (0) hashes as its Name alone.
			return (this.Name == null ? 0 : this.Name.GetHashCode ()) ^ (int) this.Type;
		}

		#endregion

	}

	public enum CommandSiteLocationType
	{
		Menu = 0,
		ContextMenu = 1,
		Toolbar = 2
	}
}
