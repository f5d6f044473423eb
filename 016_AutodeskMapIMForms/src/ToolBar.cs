/*
 * A named toolbar that holds its buttons and an availability flag. Its two init routines sync
 * button names with stored bar and item records and apply hide filters. InitFilterApplication
 * works through the Data.Sys.Forms list objects; InitFilterDocument writes rows straight to a
 * caller-named table and its "_ITEM" table. Both share hashtables owned by the caller and keyed by
 * bar name: allBarItems records which button names already have an item record, and allBarFilters
 * holds names to hide, where a "ROOT" key makes the whole bar unavailable. Drop-down buttons are
 * walked recursively with the same tables and bar id.
 */
using Autodesk.Map.IM;
using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
namespace Autodesk.Map.IM.Forms;

public class ToolBar : GuidBase, IDisposable
{
	private string mName;

	private string mText;

	private ToolBarButtons mButtons;

	/// <summary>
	/// Starts true and is set by either init routine from the "ROOT" filter entry.
	/// </summary>
	private bool mIsAvailable;

	private bool disposedValue;

	internal bool IsAvailable => mIsAvailable;

	internal string SetName
	{
		set
		{
			mName = value;
		}
	}

	internal string SetText
	{
		set
		{
			mText = value;
		}
	}

	public string Name => mName;

	public string Text => mText;

	public ToolBarButtons Buttons => mButtons;

	public ToolBar()
	{
		mButtons = new ToolBarButtons();
		mIsAvailable = true;
		disposedValue = false;
	}

	internal void InitFilterApplication(ConnectionTools connectionTools, Hashtable allBarItems, Hashtable allBarFilters, Autodesk.Map.IM.Data.Sys.Forms.ToolBarList toolBarList)
	{
		// Stays 0 when no stored bar has exactly this name (ordinal comparison).
		long barId = 0L;
		foreach (Autodesk.Map.IM.Data.Sys.Forms.ToolBar item in toolBarList)
		{
			if (Operators.CompareString(item.Name, Name, TextCompare: false) == 0)
			{
				barId = item.ID;
				break;
			}
		}
		Hashtable barItems = (Hashtable)allBarItems[Name];
		if (barItems == null)
		{
			// A table created here is stored in allBarItems, so later calls for this bar share it.
			barItems = new Hashtable();
			allBarItems[Name] = barItems;
		}
		Hashtable filterItems;
		// A bar record is created only the first time this name is seen in allBarFilters. On later
		// calls with the same tables, barId keeps whatever the search above found.
		if (allBarFilters.ContainsKey(Name))
		{
			filterItems = (Hashtable)allBarFilters[Name];
		}
		else
		{
			filterItems = new Hashtable();
			allBarFilters.Add(Name, filterItems);
			if (barId == 0L)
			{
				Autodesk.Map.IM.Data.Sys.Forms.ToolBar toolBar = new Autodesk.Map.IM.Data.Sys.Forms.ToolBar();
				toolBar.Name = Name;
				toolBar.Caption = Text;
				toolBarList.Add(toolBar);
				barId = toolBar.ID;
			}
		}
		// A "ROOT" filter hides the whole bar, while button filters below only hide single
		// buttons.
		mIsAvailable = !filterItems.ContainsKey("ROOT");
		foreach (ToolBarButton button in Buttons)
		{
			// Unnamed buttons are skipped entirely: they get no record, their visibility is
			// unchanged and their drop-downs are not visited.
			if (string.IsNullOrEmpty(button._Internal.Name))
			{
				continue;
			}
			// The record is written once per name per shared table. barItems stores the button
			// Text, while the record's caption is the Description.
			if (!barItems.ContainsKey(button._Internal.Name))
			{
				barItems.Add(button._Internal.Name, button.Text);
				Autodesk.Map.IM.Data.Sys.Forms.ToolBarItem toolBarItem = new Autodesk.Map.IM.Data.Sys.Forms.ToolBarItem();
				Autodesk.Map.IM.Data.Sys.Forms.ToolBarItemList toolBarItemList = new Autodesk.Map.IM.Data.Sys.Forms.ToolBarItemList(connectionTools.Connection);
				// Uses the ID found above, or the ID of a bar just added to toolBarList.
				toolBarItem.BarId = barId;
				toolBarItem.Name = button._Internal.Name;
				toolBarItem.Caption = button.Description;
				toolBarItem.ParentName = "";
				toolBarItem.PictureFile = button.PictureFile;
				toolBarItemList.Add(toolBarItem);
			}
			// Visibility is applied on every call, whether or not a record was just written.
			button._Internal.Visible = !filterItems.ContainsKey(button._Internal.Name);
			if (button.DropDownButtons.Count > 0)
			{
				InitChildFilterApplication(button, connectionTools, barItems, barId, filterItems);
			}
		}
	}

	internal void InitFilterDocument(ConnectionTools connectionTools, string tableName, Hashtable allBarItems, Hashtable allBarFilters)
	{
		// tableName is joined into the SQL text and the bar name is bound as :p1; the default 0
		// means no row was found.
		long barId = connectionTools.LngValue("select id from " + tableName + " where name=:p1", 0L, Name);
		Hashtable barItems = (Hashtable)allBarItems[Name];
		if (barItems == null)
		{
			barItems = new Hashtable();
			allBarItems[Name] = barItems;
		}
		Hashtable filterItems;
		if (allBarFilters.ContainsKey(Name))
		{
			filterItems = (Hashtable)allBarFilters[Name];
		}
		else
		{
			filterItems = new Hashtable();
			allBarFilters.Add(Name, filterItems);
			if (barId == 0L)
			{
				// The new id comes from NextValue on the bar table's ID column before the row is
				// inserted.
				barId = connectionTools.NextValue(tableName, "ID");
				RecordWriter recordWriter = new RecordWriter(connectionTools.Connection, tableName);
				recordWriter.Clear();
				recordWriter.Write("id", barId);
				recordWriter.Write("name", Name);
				recordWriter.Write("caption", Text);
				recordWriter.Insert();
			}
		}
		mIsAvailable = !filterItems.ContainsKey("ROOT");
		IEnumerator enumerator = default(IEnumerator);
		try
		{
			enumerator = Buttons.GetEnumerator();
			while (enumerator.MoveNext())
			{
				ToolBarButton toolBarButton = (ToolBarButton)enumerator.Current;
				if (string.IsNullOrEmpty(toolBarButton._Internal.Name))
				{
					continue;
				}
				if (!barItems.ContainsKey(toolBarButton._Internal.Name))
				{
					barItems.Add(toolBarButton._Internal.Name, toolBarButton.Text);
					// Item rows go to the table named tableName plus "_ITEM", each keyed by a new
					// GUID string.
					RecordWriter itemWriter = new RecordWriter(connectionTools.Connection, tableName + "_ITEM");
					itemWriter.Clear();
					itemWriter.Write("id", System.Guid.NewGuid().ToString());
					itemWriter.Write("bar_id", barId);
					itemWriter.Write("name", toolBarButton._Internal.Name);
					itemWriter.Write("caption", toolBarButton.Description);
					itemWriter.Write("parent_name", "");
					itemWriter.Write("picturefile", toolBarButton.PictureFile);
					itemWriter.Insert();
				}
				toolBarButton._Internal.Visible = !filterItems.ContainsKey(toolBarButton._Internal.Name);
				if (toolBarButton.DropDownButtons.Count > 0)
				{
					InitChildFilterDocument(toolBarButton, tableName, connectionTools, barItems, barId, filterItems);
				}
			}
		}
		finally
		{
			if (enumerator is IDisposable)
			{
				(enumerator as IDisposable).Dispose();
			}
		}
	}

	/// <summary>
	/// Repeats the top-level button logic for drop-down children. parent_name is written empty, so
	/// nested items are stored flat under the bar. Because barItems is shared, a name seen at any
	/// depth gets one record.
	/// </summary>
	private void InitChildFilterApplication(ToolBarButton buttonItem, ConnectionTools connectionTools, Hashtable barItems, long toolBarId, Hashtable filterItems)
	{
		IEnumerator enumerator = default(IEnumerator);
		try
		{
			enumerator = buttonItem.DropDownButtons.GetEnumerator();
			while (enumerator.MoveNext())
			{
				ToolBarButton toolBarButton = (ToolBarButton)enumerator.Current;
				if (string.IsNullOrEmpty(toolBarButton._Internal.Name))
				{
					continue;
				}
				if (!barItems.ContainsKey(toolBarButton._Internal.Name))
				{
					barItems.Add(toolBarButton._Internal.Name, toolBarButton.Text);
					Autodesk.Map.IM.Data.Sys.Forms.ToolBarItem toolBarItem = new Autodesk.Map.IM.Data.Sys.Forms.ToolBarItem();
					Autodesk.Map.IM.Data.Sys.Forms.ToolBarItemList toolBarItemList = new Autodesk.Map.IM.Data.Sys.Forms.ToolBarItemList(connectionTools.Connection);
					toolBarItem.BarId = toolBarId;
					toolBarItem.Name = toolBarButton._Internal.Name;
					toolBarItem.Caption = toolBarButton.Description;
					toolBarItem.ParentName = "";
					toolBarItem.PictureFile = toolBarButton.PictureFile;
					toolBarItemList.Add(toolBarItem);
				}
				toolBarButton._Internal.Visible = !filterItems.ContainsKey(toolBarButton._Internal.Name);
				if (toolBarButton.DropDownButtons.Count > 0)
				{
					InitChildFilterApplication(toolBarButton, connectionTools, barItems, toolBarId, filterItems);
				}
			}
		}
		finally
		{
			if (enumerator is IDisposable)
			{
				(enumerator as IDisposable).Dispose();
			}
		}
	}

	/// <summary>
	/// The document-table counterpart of InitChildFilterApplication: same tables, the same bar id
	/// and empty parent names, and it recurses into deeper drop-downs.
	/// </summary>
	private void InitChildFilterDocument(ToolBarButton buttonItem, string tableName, ConnectionTools connectionTools, Hashtable barItems, long toolBarId, Hashtable filterItems)
	{
		IEnumerator enumerator = default(IEnumerator);
		try
		{
			enumerator = buttonItem.DropDownButtons.GetEnumerator();
			while (enumerator.MoveNext())
			{
				ToolBarButton toolBarButton = (ToolBarButton)enumerator.Current;
				if (string.IsNullOrEmpty(toolBarButton._Internal.Name))
				{
					continue;
				}
				if (!barItems.ContainsKey(toolBarButton._Internal.Name))
				{
					barItems.Add(toolBarButton._Internal.Name, toolBarButton.Text);
					RecordWriter recordWriter = new RecordWriter(connectionTools.Connection, tableName + "_ITEM");
					recordWriter.Clear();
					recordWriter.Write("id", System.Guid.NewGuid().ToString());
					recordWriter.Write("bar_id", toolBarId);
					recordWriter.Write("name", toolBarButton._Internal.Name);
					recordWriter.Write("caption", toolBarButton.Description);
					recordWriter.Write("parent_name", "");
					recordWriter.Write("picturefile", toolBarButton.PictureFile);
					recordWriter.Insert();
				}
				toolBarButton._Internal.Visible = !filterItems.ContainsKey(toolBarButton._Internal.Name);
				if (toolBarButton.DropDownButtons.Count > 0)
				{
					InitChildFilterDocument(toolBarButton, tableName, connectionTools, barItems, toolBarId, filterItems);
				}
			}
		}
		finally
		{
			if (enumerator is IDisposable)
			{
				(enumerator as IDisposable).Dispose();
			}
		}
	}

	/// <summary>
	/// Disposes Buttons only once and does not look at the disposing flag.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (!disposedValue)
		{
			Buttons.Dispose();
		}
		disposedValue = true;
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}
}
