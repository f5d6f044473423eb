/*
 * Keeps a table of Menu objects for either an application or a document, keyed by name and created
 * on demand. Keys are trimmed and upper-cased, so lookups ignore case and surrounding spaces. The
 * enum- and type-based overloads build a key from the full type name plus the member name, with
 * nested-type '+' turned into '.'. Every Item overload goes through ItemIntern, which calls
 * Add(string) for a missing key, so a lookup always yields a Menu. New keys that start with
 * AUTODESK.MAP.IM. get a localized caption. HideMenuItem stores a menu filter row in the database,
 * and Dispose disposes all stored menus.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Autodesk.Map;
using Autodesk.Map.IM;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Sys;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace Autodesk.Map.IM.Forms;

public class Menus : IEnumerable, IDisposable
{
	/// <summary>
	/// Keys are normalized (trimmed, upper-case) names, values are Menu objects.
	/// </summary>
	private Hashtable mItems;

	/// <summary>
	/// Set by the constructor that was used, and checked by the Item overloads that only work in
	/// one context.
	/// </summary>
	private bool mIsApplication;

	/// <summary>
	/// Only created and cleared in this class.
	/// </summary>
	private Hashtable mHiddenItems;

	/// <summary>
	/// Set only by the document constructor; it stays null in application context, where
	/// HideMenuItem cannot work.
	/// </summary>
	private Document mDocument;

	private bool disposedValue;

	/// <summary>
	/// The key is the prefix plus the enum name. Help, for example, gives
	/// "Autodesk.Map.IM.Forms.ApplicationMenuType.Help", which Add(string) upper-cases. The caption
	/// is overwritten on every call, even for an existing menu, and values without a case keep the
	/// caption Add(string) gave them.
	/// </summary>
	internal Menu Add(ApplicationMenuType menuType)
	{
		Menu result = this.Add("Autodesk.Map.IM.Forms.ApplicationMenuType." + menuType.ToString());
		switch (menuType)
		{
		case ApplicationMenuType.Help:
			result.SetText = My.Resources.Resources.MenuHelp;
			break;
		case ApplicationMenuType.HelpAdmin:
			result.SetText = My.Resources.Resources.MenuHelp;
			break;
		case ApplicationMenuType.Tools:
			result.SetText = My.Resources.Resources.MenuSetup;
			break;
		case ApplicationMenuType.ToolsAdmin:
			result.SetText = My.Resources.Resources.MenuSetupAdmin;
			break;
		case ApplicationMenuType.Workspace:
			result.SetText = My.Resources.Resources.MenuItemWorkspace;
			break;
		case ApplicationMenuType.WorkspaceAdmin:
			result.SetText = My.Resources.Resources.MenuItemWorkspace;
			break;
		}
		return result;
	}

	/// <summary>
	/// Like the application overload: the resource caption is set on every call. Values without a
	/// case keep the caption from TranslateMenuItem, or the upper-cased key if nothing matches.
	/// </summary>
	internal Menu Add(DocumentContextMenuType menuType)
	{
		Menu result = this.Add("Autodesk.Map.IM.Forms.DocumentContextMenuType." + menuType.ToString());
		switch (menuType)
		{
		case DocumentContextMenuType.AllFeatureTypes:
			result.SetText = My.Resources.Resources.MenuAllFeatureTypes;
			break;
		case DocumentContextMenuType.AllFeatureTypesWithGeometry:
			result.SetText = My.Resources.Resources.MenuAllFeatureTypesWithGeometry;
			break;
		case DocumentContextMenuType.Command:
			result.SetText = My.Resources.Resources.MenuCommand;
			break;
		case DocumentContextMenuType.Document:
			result.SetText = My.Resources.Resources.MenuItemDocument;
			break;
		case DocumentContextMenuType.DocumentAdmin:
			result.SetText = My.Resources.Resources.MenuDocumentAdmin;
			break;
		case DocumentContextMenuType.Domain:
			result.SetText = My.Resources.Resources.MenuDomain;
			break;
		case DocumentContextMenuType.Domains:
			result.SetText = My.Resources.Resources.MenuDomains;
			break;
		case DocumentContextMenuType.LabelDefinition:
			result.SetText = My.Resources.Resources.MenuLabelDefinition;
			break;
		case DocumentContextMenuType.Topic:
			result.SetText = My.Resources.Resources.MenuTopic;
			break;
		case DocumentContextMenuType.Topologies:
			result.SetText = My.Resources.Resources.MenuTopologies;
			break;
		case DocumentContextMenuType.Topology:
			result.SetText = My.Resources.Resources.MenuTopology;
			break;
		case DocumentContextMenuType.UnKnown:
			result.SetText = My.Resources.Resources.MenuUnKnown;
			break;
		}
		return result;
	}

	/// <summary>
	/// The caption comes from the enum's localized description and replaces any caption Add(string)
	/// set. The menu is returned typed as object.
	/// </summary>
	internal object Add(FeatureClassType fcType)
	{
		Menu menu = this.Add("Autodesk.Map.IM.Data.FeatureClassType." + fcType.ToString());
		menu.SetText = Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription(fcType);
		return menu;
	}

	/// <summary>
	/// An existing entry is returned unchanged, so adding the same name twice yields the same Menu.
	/// Example: " autodesk.map.im.data.table " becomes key "AUTODESK.MAP.IM.DATA.TABLE", and its
	/// caption is the MITTable resource. A prefixed key with no match gets the upper-cased key
	/// itself as its caption.
	/// </summary>
	internal Menu Add(string name)
	{
		name = name.Trim().ToUpper();
		Menu menu = (Menu)mItems[name];
		if (menu == null)
		{
			menu = new Menu();
			menu.Name = name;
			menu.Menus = this;
			mItems.Add(name, menu);
			if (name.ToUpper().StartsWith("AUTODESK.MAP.IM.", StringComparison.Ordinal))
			{
				menu.SetText = TranslateMenuItem(name);
			}
		}
		return menu;
	}

	/// <summary>
	/// Compares ordinally against each upper-cased literal. When nothing matches it returns the
	/// input, which Add passes in already upper-cased.
	/// </summary>
	private string TranslateMenuItem(string value)
	{
		string upperValue = value.ToUpper();
		if (Operators.CompareString(upperValue, "Autodesk.Map.IM.Data.Table".ToUpper(), TextCompare: false) == 0)
		{
			return My.Resources.Resources.MITTable;
		}
		if (Operators.CompareString(upperValue, "Autodesk.Map.IM.Data.Workflow".ToUpper(), TextCompare: false) == 0)
		{
			return My.Resources.Resources.MITWorkflow;
		}
		if (Operators.CompareString(upperValue, "Autodesk.Map.IM.Forms.DocumentContextMenuType.AllFeatureclassesWithLabels".ToUpper(), TextCompare: false) == 0)
		{
			return My.Resources.Resources.MITAllFeatureclassesWithLabels;
		}
		if (Operators.CompareString(upperValue, "Autodesk.Map.IM.Data.TopologyType.Logical".ToUpper(), TextCompare: false) == 0)
		{
			return My.Resources.Resources.MITTopologyTypeLogical;
		}
		if (Operators.CompareString(upperValue, "Autodesk.Map.IM.Data.TopologyType.Area".ToUpper(), TextCompare: false) == 0)
		{
			return My.Resources.Resources.MITTopologyTypeArea;
		}
		if (Operators.CompareString(upperValue, "Autodesk.Map.IM.Data.IntersectionType.PolygonPoint".ToUpper(), TextCompare: false) == 0)
		{
			return My.Resources.Resources.MITIntersectionTypePolygonPoint;
		}
		if (Operators.CompareString(upperValue, "Autodesk.Map.IM.Data.IntersectionType.LinePoint".ToUpper(), TextCompare: false) == 0)
		{
			return My.Resources.Resources.MITIntersectionTypeLinePoint;
		}
		if (Operators.CompareString(upperValue, "Autodesk.Map.IM.Data.IntersectionType.PolygonLine".ToUpper(), TextCompare: false) == 0)
		{
			return My.Resources.Resources.MITIntersectionTypePolygonLine;
		}
		if (Operators.CompareString(upperValue, "Autodesk.Map.IM.Data.IntersectionType.PolygonPolygon".ToUpper(), TextCompare: false) == 0)
		{
			return My.Resources.Resources.MITAllIntersectionTypePolygonPolygon;
		}
		if (Operators.CompareString(upperValue, "Autodesk.Map.IM.Data.IntersectionType.LineLine".ToUpper(), TextCompare: false) == 0)
		{
			return My.Resources.Resources.MITIntersectionTypeLineLine;
		}
		return value;
	}

	/// <summary>
	/// Unlike Add(string), Hashtable.Add throws if the normalized name is already present, and no
	/// caption translation is done.
	/// </summary>
	internal void Add(Menu menu)
	{
		menu.Name = menu.Name.Trim().ToUpper();
		menu.Menus = this;
		mItems.Add(menu.Name, menu);
	}

	/// <summary>
	/// Null counts as an empty name. Unlike the Item overloads, this never creates an entry.
	/// </summary>
	internal bool Contains(string name)
	{
		name = name ?? "";
		name = name.Trim().ToUpper();
		return mItems.ContainsKey(name);
	}

	[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
	public Menu Item(FeatureClassType featureClassType)
	{
		if (mIsApplication)
		{
			// Err().Raise throws, so in the wrong context no entry is created and nothing is
			// returned.
			Information.Err().Raise(-2147221503, null, "Autodesk.Map.IM.Data.FeatureClassType is not available in context with Application", null, null);
		}
		return ItemIntern("Autodesk.Map.IM.Data.FeatureClassType." + featureClassType.ToString());
	}

	/// <summary>
	/// Builds a composite key of the trimmed name, a '+' and the enum path, so the same name paired
	/// with different types gives separate menus. There is no context check here.
	/// </summary>
	public Menu Item(string name, FeatureClassType itemType)
	{
		name = name ?? "";
		name = name.Trim() + "+Autodesk.Map.IM.Data.FeatureClassType." + itemType.ToString();
		Menu result = ItemIntern(name);
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
	public Menu Item(ApplicationMenuType menuType)
	{
		if (!mIsApplication)
		{
			Information.Err().Raise(-2147221503, null, "Autodesk.Map.IM.Data.ApplicationMenuType is not available in context with Document", null, null);
		}
		return ItemIntern("Autodesk.Map.IM.Forms.ApplicationMenuType." + menuType.ToString());
	}

	[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
	public Menu Item(DocumentContextMenuType menuType)
	{
		if (mIsApplication)
		{
			Information.Err().Raise(-2147221503, null, "Autodesk.Map.IM.Data.DocumentContextMenuType is not available in context with Application", null, null);
		}
		return ItemIntern("Autodesk.Map.IM.Forms.DocumentContextMenuType." + menuType.ToString());
	}

	/// <summary>
	/// The menu of the given item type (as Item(itemType)).
	/// </summary>
	[System.Runtime.CompilerServices.IndexerName("ItemOf")]
	public Menu this[Enum itemType] => Item(itemType);

	/// <summary>
	/// For a nested enum type Outer+Inner with value V, the key is "NS.OUTER.INNER.V" after
	/// ItemIntern upper-cases it.
	/// </summary>
	public Menu Item(Enum itemType)
	{
		return ItemIntern(itemType.GetType().FullName.Replace("+", ".") + "." + itemType.ToString().Replace("+", "."));
	}

	public Menu Item(Type itemType)
	{
		return ItemIntern(itemType.FullName.Replace("+", "."));
	}

	/// <summary>
	/// Only the '+' separator between the name part and the type path is kept; any '+' inside the
	/// type name becomes '.'.
	/// </summary>
	public Menu Item(string name, Type itemType)
	{
		name = name ?? "";
		name = name.Trim() + "+" + itemType.FullName.Replace("+", ".");
		Menu result = ItemIntern(name);
		return result;
	}

	public Menu Item(string name, Enum itemType)
	{
		name = name ?? "";
		name = name.Trim() + "+" + itemType.GetType().FullName.Replace("+", ".") + "." + itemType.ToString().Replace("+", ".");
		Menu result = ItemIntern(name);
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
	public Menu Item(FeatureClass featureClass)
	{
		if (mIsApplication)
		{
			Information.Err().Raise(-2147221503, null, "Autodesk.Map.IM.Data.FeatureClass is not available in context with Application", null, null);
		}
		// The key is the feature class name alone, without the type prefix the other overloads
		// add.
		return ItemIntern(featureClass.Name);
	}

	public Menu Item(string name)
	{
		return ItemIntern(name);
	}

	/// <summary>
	/// All lookups meet here. Null becomes the empty key, and missing keys are created through Add,
	/// so the result is never null. Add normalizes the name a second time, which leaves it
	/// unchanged.
	/// </summary>
	internal Menu ItemIntern(string name)
	{
		name = name ?? "";
		name = name.Trim().ToUpper();
		if (!mItems.ContainsKey(name))
		{
			this.Add(name);
		}
		return (Menu)mItems[name];
	}

	public IEnumerator GetEnumerator()
	{
		// Yields the Menu values in hashtable order, which is not the order they were added.
		return mItems.Values.GetEnumerator();
	}

	internal Menus(DocumentImplementation document)
	{
		mItems = new Hashtable();
		mHiddenItems = new Hashtable();
		disposedValue = false;
		mIsApplication = false;
		mDocument = document;
	}

	/// <summary>
	/// No document is kept here, so mDocument stays null.
	/// </summary>
	internal Menus(ApplicationImpl application)
	{
		mItems = new Hashtable();
		mHiddenItems = new Hashtable();
		disposedValue = false;
		mIsApplication = true;
	}

	public void HideMenuItem(FeatureClass featureClass, string menuItemName, Data.Sys.UserGroup userGroup)
	{
		// Single quotes in the feature class name are doubled so the name can sit inside the SQL
		// string literal.
		string nodeTypesSql = "select nodetypes from TB_EXPLORER_ITEM where name='" + (featureClass.Name ?? "").Replace("'", "''") + "' and stmt_id=3";
		string nodeName = mDocument.ConnectionTools.StrValue(nodeTypesSql);
		// CompareString treats null as an empty string, so a missing or empty nodetypes value ends
		// the method with no write.
		if (Operators.CompareString(nodeName, "", TextCompare: false) <= 0)
		{
			return;
		}
		// Drops the last character of nodetypes and prefixes the class name: class "Pipe" with
		// stored "abc," gives node name "Pipe|abc".
		nodeName = featureClass.Name + "|" + nodeName.Substring(0, checked(nodeName.Length - 1));
		// The existence check covers all groups of the current user, while the insert below uses
		// the userGroup argument.
		string sql = "select count(*) from TB_GN_MENU_NODE_FILTER where node_name=:p1 and MENU_ITEM_NAME=:p2 and USERGROUP_ID in (" + mDocument.ApplicationObject.User.UserGroups.GetIds() + ")";
		if (mDocument.ConnectionTools.LngValue(sql, 0L, nodeName, menuItemName) == 0L)
		{
			// A row is inserted only when no matching filter exists, so repeated calls add nothing
			// more.
			Data.Tools.RecordWriter recordWriter = new Data.Tools.RecordWriter(mDocument.Connection, "TB_GN_MENU_NODE_FILTER");
			recordWriter.Clear();
			recordWriter.Write("ID", Guid.NewGuid().ToString());
			recordWriter.Write("node_name", nodeName);
			recordWriter.Write("USERGROUP_ID", userGroup.ID.ToString());
			recordWriter.Write("MENU_ITEM_NAME", menuItemName);
			recordWriter.Insert();
		}
	}

	/// <summary>
	/// Each menu is disposed before the table is cleared. disposedValue is set even when disposing
	/// is false, so a later Dispose(true) does nothing.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (!disposedValue && disposing)
		{
			IEnumerator enumerator = default(IEnumerator);
			try
			{
				enumerator = mItems.Values.GetEnumerator();
				while (enumerator.MoveNext())
				{
					Menu menu = (Menu)enumerator.Current;
					menu.Dispose();
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
			mItems.Clear();
			mHiddenItems.Clear();
			mDocument = null;
		}
		disposedValue = true;
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}
}
