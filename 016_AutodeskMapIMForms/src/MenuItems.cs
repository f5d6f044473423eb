/*
 * Holds the ordered child items of one parent MenuItem and, on the desktop, keeps the parent's
 * WinForms drop-down in step with that list. Callers can find items by text, key or internal name,
 * and well-known named items are created the first time they are asked for. SetFilter walks the
 * item tree recursively and sets each item's desktop visibility from hashtable filters.
 * GetJsonContextMenu and the HTML generators turn the same tree into web context menus, recursing
 * through each item's own MenuItems. The HTML path picks browser-specific markup from
 * Application.Active and emits one script block and one hidden div per rendered collection, linked
 * to each other by item Guids.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms;

/// <summary>
/// Disposing a collection disposes every item in it. An item's Desktop.ToolStripItem is also placed
/// into the parent's drop-down, so the list and the WinForms menu hold the same objects.
/// </summary>
public class MenuItems : IEnumerable, IDisposable
{
    /// <summary>
    /// Backing list whose order is the order used by Reset for the desktop drop-down and by every
    /// generated web menu. Enumerating it while Add or Insert runs makes ArrayList throw
    /// InvalidOperationException.
    /// </summary>
    private ArrayList mItems;

    /// <summary>
    /// Never null after construction, because the constructor substitutes a fresh MenuItem. Add,
    /// Insert and Reset dereference it without checking.
    /// </summary>
    private MenuItem mParentMenuItem;

    /// <summary>
    /// Set by Dispose so that a second Dispose call does not dispose the children again.
    /// </summary>
    private bool disposedValue;

    /// <summary>
    /// A null parent is replaced by a new, unattached MenuItem, so the desktop mirroring in Add,
    /// Insert and Reset works against that stand-alone item instead of failing on null.
    /// </summary>
    internal MenuItems(MenuItem parentMenuItem)
    {
        mItems = new ArrayList();
        disposedValue = false;
        if (parentMenuItem == null)
        {
            parentMenuItem = new MenuItem();
        }
        mParentMenuItem = parentMenuItem;
    }

    /// <summary>
    /// Returns the ArrayList enumerator directly, so foreach over the collection sees the items in
    /// insertion order. The collection must not be changed while that enumeration is running.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
        IEnumerator enumerator = mItems.GetEnumerator();
        return enumerator;
    }

    /// <summary>
    /// Counts only the direct children. Nested items in each child's MenuItems are not included.
    /// </summary>
    public int Count
    {
        get
        {
            int count = mItems.Count;
            return count;
        }
    }

    /// <summary>
    /// Sets the caption before attaching the item, so the item already has its final Text when its
    /// ToolStripItem is added to the desktop drop-down.
    /// </summary>
    public void Add(MenuItem item, string text)
    {
        item.Text = text;
        Add(item);
    }

    /// <summary>
    /// Gives the item a fixed internal name shared by every dynamic item. A name-based filter entry
    /// in SetFilter or ContainsFilter therefore hides all dynamic items at once.
    /// </summary>
    public void AddDynamic(MenuItem item, string text)
    {
        item._Internal.Name = "Autodesk.Map.IM.Forms.SpecialMenuType.Dynamic";
        item.Text = text;
        Add(item);
    }

    /// <summary>
    /// The item with the given text, or null (as Item(text)).
    /// </summary>
    [IndexerName("ItemOf")]
    public MenuItem this[string text] => Item(text);

    /// <summary>
    /// Linear scan that returns the first item whose Text matches exactly, or null if none does.
    /// With duplicate captions, later items are never returned.
    /// </summary>
    public MenuItem Item(string text)
    {
        IEnumerator enumerator = default;
        try
        {
            enumerator = mItems.GetEnumerator();
            while (enumerator.MoveNext())
            {
                MenuItem menuItem = (MenuItem)enumerator.Current;
                // CompareString with TextCompare false is a binary, case-sensitive comparison.
                // Under Visual Basic string rules it treats null and empty text as equal.
                if (Operators.CompareString(menuItem.Text, text, false) == 0)
                {
                    MenuItem result = menuItem;
                    return result;
                }
            }
        }
        finally
        {
            if (enumerator is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
        return null;
    }

    /// <summary>
    /// Case-insensitive lookup by internal name that returns the first match or null. Both sides
    /// are upper-cased with the current culture before the binary comparison.
    /// </summary>
    private MenuItem GetItemByName(string internalName)
    {
        IEnumerator enumerator = default;
        // The argument is upper-cased once here, and each item's Name is upper-cased inside the
        // loop, so "abc" and "ABC" match.
        internalName = internalName.ToUpper();
        try
        {
            enumerator = mItems.GetEnumerator();
            while (enumerator.MoveNext())
            {
                MenuItem menuItem = (MenuItem)enumerator.Current;
                if (Operators.CompareString(menuItem.Name.ToUpper(), internalName, false) == 0)
                {
                    MenuItem result = menuItem;
                    return result;
                }
            }
        }
        finally
        {
            if (enumerator is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first item whose Key equals the argument, ignoring case under the invariant
    /// culture, or null. A null key matches an item whose Key is also null.
    /// </summary>
    public MenuItem GetItemByKey(string key)
    {
        IEnumerator enumerator = default;
        try
        {
            enumerator = mItems.GetEnumerator();
            while (enumerator.MoveNext())
            {
                MenuItem menuItem = (MenuItem)enumerator.Current;
                if (string.Equals(menuItem.Key, key, StringComparison.InvariantCultureIgnoreCase))
                {
                    MenuItem result = menuItem;
                    return result;
                }
            }
        }
        finally
        {
            if (enumerator is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
        return null;
    }

    /// <summary>
    /// Get-or-create for well-known menus: later calls with the same value return the same instance
    /// instead of adding a duplicate.
    /// </summary>
    public MenuItem Item(NamedMenuItemType menuItemType)
    {
        MenuItem result;
        // For example, NamedMenuItemType.Samples gives the internal name
        // "Autodesk.Map.IM.Forms.NamedMenuItemType.Samples". GetItemByName finds it regardless of
        // case.
        string itemName = "Autodesk.Map.IM.Forms.NamedMenuItemType." + menuItemType.ToString();
        MenuItem itemByName = GetItemByName(itemName);
        if (itemByName == null)
        {
            string caption;
            NamedMenuItemType namedMenuItemType = menuItemType;
            if (namedMenuItemType != NamedMenuItemType.Configuration)
            {
                // Configuration, Exports, Imports, Samples and ToolBarsAndFlyIns take their
                // caption from the resource strings. Any other value uses its enum name as the
                // visible caption.
                caption = ((namedMenuItemType == NamedMenuItemType.Exports) ? My.Resources.Resources.SpecialMenuExports : ((namedMenuItemType != NamedMenuItemType.Imports) ? ((namedMenuItemType != NamedMenuItemType.Samples) ? ((namedMenuItemType != NamedMenuItemType.ToolBarsAndFlyIns) ? menuItemType.ToString() : My.Resources.Resources.SpecialMenuToolBarsAndFlyIns) : My.Resources.Resources.SpecialMenuSamples) : My.Resources.Resources.SpecialMenuImports));
            }
            else
            {
                caption = My.Resources.Resources.SpecialMenuConfiguration;
            }
            itemByName = new MenuItem();
            // The internal name is set before Add so that the next call to this method finds the
            // item. Add(item, text) then applies the caption and attaches the item.
            itemByName._Internal.Name = itemName;
            Add(itemByName, caption);
        }
        result = itemByName;
        return result;
    }

    /// <summary>
    /// Appends the item and, on the desktop, also appends its ToolStripItem to the parent's
    /// drop-down, so both lists keep the same order.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
    public void Add(MenuItem item)
    {
        // The list is updated before the self-parent check below, so the item is already stored
        // when the error is raised.
        mItems.Add(item);
        // Adding the parent itself raises a Visual Basic runtime error. Otherwise the drop-down is
        // touched only on the desktop and only when the parent's ToolStripItem is a
        // ToolStripMenuItem; for other item types only the list changes.
        if (mParentMenuItem == item)
        {
            Information.Err().Raise(-2147221503, null, "Hey, you can not be your own child.");
        }
        else if (Server.IsDesktop() && mParentMenuItem.Desktop.ToolStripItem is System.Windows.Forms.ToolStripMenuItem)
        {
            ((System.Windows.Forms.ToolStripMenuItem)mParentMenuItem.Desktop.ToolStripItem).DropDownItems.Add(item.Desktop.ToolStripItem);
        }
    }

    /// <summary>
    /// Uses the same index for the list and for the drop-down. Positions stay aligned only while
    /// both collections hold the same items in the same order; Reset restores that alignment.
    /// </summary>
    internal void Insert(int index, MenuItem item)
    {
        mItems.Insert(index, item);
        if (Server.IsDesktop() && mParentMenuItem.Desktop.ToolStripItem is System.Windows.Forms.ToolStripMenuItem)
        {
            ((System.Windows.Forms.ToolStripMenuItem)mParentMenuItem.Desktop.ToolStripItem).DropDownItems.Insert(index, item.Desktop.ToolStripItem);
        }
    }

    /// <summary>
    /// Rebuilds the desktop drop-down from the list, so after Insert or other changes its order
    /// matches mItems exactly. Off the desktop, or for a parent without a ToolStripMenuItem, it
    /// does nothing.
    /// </summary>
    internal void Reset()
    {
        if (Server.IsDesktop() && mParentMenuItem.Desktop.ToolStripItem is System.Windows.Forms.ToolStripMenuItem)
        {
            System.Windows.Forms.ToolStripMenuItem toolStripMenuItem = (System.Windows.Forms.ToolStripMenuItem)mParentMenuItem.Desktop.ToolStripItem;
            // Cleared first so that items are not added twice; every item in mItems is then added
            // back in list order.
            toolStripMenuItem.DropDownItems.Clear();
            IEnumerator enumerator = default;
            try
            {
                enumerator = mItems.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    MenuItem menuItem = (MenuItem)enumerator.Current;
                    toolStripMenuItem.DropDownItems.Add(menuItem.Desktop.ToolStripItem);
                }
            }
            finally
            {
                if (enumerator is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Uses an empty root name and no node filter. The desktop check happens in the overload this
    /// calls, so off the desktop nothing changes.
    /// </summary>
    public void SetFilter(Hashtable menuFilter)
    {
        SetFilter("", menuFilter, null);
    }

    /// <summary>
    /// Uses an empty root name, so root-qualified menu filter keys take the form "|" plus the
    /// internal name.
    /// </summary>
    public void SetFilter(Hashtable menuFilter, Hashtable nodeFilter)
    {
        SetFilter("", menuFilter, nodeFilter);
    }

    /// <summary>
    /// Outside the desktop this returns without touching visibility.
    /// </summary>
    public void SetFilter(string rootName, Hashtable menuFilter)
    {
        if (Server.IsDesktop())
        {
            SetFilter(this, rootName, menuFilter, null);
        }
    }

    /// <summary>
    /// Entry point for a filter run that starts at this collection. The same root name and filters
    /// are passed down to every nested level.
    /// </summary>
    public void SetFilter(string rootName, Hashtable menuFilter, Hashtable nodeFilter)
    {
        if (Server.IsDesktop())
        {
            SetFilter(this, rootName, menuFilter, nodeFilter);
        }
    }

    /// <summary>
    /// Recursive worker that sets Desktop.Visible for every item in menuItems and in all nested
    /// collections beneath it.
    /// </summary>
    private void SetFilter(MenuItems menuItems, string rootName, Hashtable menuFilter, Hashtable nodeFilter)
    {
        IEnumerator enumerator = default;
        if (!Server.IsDesktop())
        {
            return;
        }
        // A null filter becomes an empty table, so the ContainsKey checks below can run without
        // null checks.
        if (menuFilter == null)
        {
            menuFilter = new Hashtable();
        }
        if (nodeFilter == null)
        {
            nodeFilter = new Hashtable();
        }
        try
        {
            enumerator = menuItems.GetEnumerator();
            while (enumerator.MoveNext())
            {
                MenuItem menuItem = (MenuItem)enumerator.Current;
                // For example, rootName "Main" and internal name "Edit" give the key "Main|Edit".
                string key = rootName + "|" + menuItem._Internal.Name;
                // An item is hidden if any of four keys appears: the root-qualified name or the
                // item Key or the bare name in menuFilter, or the bare name in nodeFilter. An item
                // with no match is set visible, so each run also shows items that an earlier run
                // hid.
                bool visible = true;
                if (menuFilter.ContainsKey(key))
                {
                    visible = false;
                }
                if (menuFilter.ContainsKey(menuItem.Key))
                {
                    visible = false;
                }
                if (menuFilter.ContainsKey(menuItem._Internal.Name))
                {
                    visible = false;
                }
                if (nodeFilter.ContainsKey(menuItem._Internal.Name))
                {
                    visible = false;
                }
                // Desktop visibility is the only state this method changes.
                menuItem.Desktop.Visible = visible;
                // Children are filtered even when their parent was just hidden, and they use the
                // same root name, so nested keys are not qualified by their parent's name.
                if (menuItem.MenuItems.Count > 0)
                {
                    SetFilter(menuItem.MenuItems, rootName, menuFilter, nodeFilter);
                }
            }
        }
        finally
        {
            if (enumerator is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }

    /// <summary>
    /// Builds a JSON object with members named "MenuItem0", "MenuItem1" and so on, one for each
    /// item not removed by ContainsFilter. Each member can nest a "ContextMenuItems" object of the
    /// same shape, built by recursion. An empty collection yields an empty string.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetJsonContextMenu(string parentGuid, string menuName, Hashtable menuFilter)
    {
        string result;
        // Only a truly empty collection returns an empty string. If every item is filtered out,
        // the result is still "{" and "}" with no members.
        if (mItems.Count == 0)
        {
            result = "";
        }
        else
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            // Counts only the items that are emitted, so the member numbers stay consecutive even
            // when filtered items are skipped.
            int itemNumber = 0;
            // Tracks whether the last emitted item was a separator, so that a run of separators
            // writes "Text" only once.
            bool previousWasSeparator = false;
            stringBuilder.AppendLine("{");
            IEnumerator enumerator = default;
            try
            {
                enumerator = mItems.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    MenuItem menuItem = (MenuItem)enumerator.Current;
                    // The check uses the menu name and the internal name, not the item Key. See
                    // ContainsFilter for the keys it tries.
                    if (ContainsFilter(menuFilter, menuName, menuItem._Internal.Name))
                    {
                        continue;
                    }
                    // Commas go before every member except the first, which avoids a trailing
                    // comma before the closing brace.
                    if (itemNumber == 0)
                    {
                        stringBuilder.AppendFormat("\"MenuItem{0}\":", itemNumber);
                    }
                    else
                    {
                        stringBuilder.AppendFormat(",\"MenuItem{0}\":", itemNumber);
                    }
                    stringBuilder.AppendLine("{");
                    // A caption of "-" marks a separator. It gets no OnClickCode or Enabled field.
                    if (Operators.CompareString(menuItem.Text, "-", false) == 0)
                    {
                        // For a second consecutive separator, the member is still written and
                        // numbered, but as an empty object.
                        if (!previousWasSeparator)
                        {
                            stringBuilder.AppendFormat("\"Text\":\"{0}\"", menuItem.Text.ToString());
                        }
                        previousWasSeparator = true;
                    }
                    else
                    {
                        previousWasSeparator = false;
                        // Only the caption goes through Menu.JsonEscape. The OnClickCode values
                        // below are inserted as they are.
                        stringBuilder.AppendFormat("\"Text\":\"{0}\"", Menu.JsonEscape(menuItem.Text.ToString()));
                        // With no custom click code, the handler fires the item by Guid. Direct
                        // execution mode uses FireDirect and every other mode uses Fire.
                        if (Operators.CompareString(menuItem.Web.OnClickCode, "", false) == 0)
                        {
                            if (menuItem.Web.ExecutionMode == Web.WebExecutionMode.Direct)
                            {
                                stringBuilder.AppendFormat(",\"OnClickCode\":\"{0}\"", "javascript:FireDirect('" + menuItem.Guid + "')");
                            }
                            else
                            {
                                stringBuilder.AppendFormat(",\"OnClickCode\":\"{0}\"", "javascript:Fire('" + menuItem.Guid + "')");
                            }
                        }
                        else
                        {
                            stringBuilder.AppendFormat(",\"OnClickCode\":\"{0}\"", menuItem.Web.OnClickCode);
                        }
                        // "Enabled" is written only when the item is enabled. A disabled item
                        // simply has no such member.
                        if (menuItem.Enabled)
                        {
                            stringBuilder.AppendLine(",\"Enabled\":\"true\"");
                        }
                    }
                    // The child collection renders its own complete braces, so its output can be
                    // appended directly as the value of ContextMenuItems. The same menu name and
                    // filter are passed down.
                    if (menuItem.MenuItems.Count > 0)
                    {
                        stringBuilder.AppendLine(",\"ContextMenuItems\":");
                        stringBuilder.Append(menuItem.MenuItems.GetJsonContextMenu(menuItem.Guid, menuName, menuFilter));
                    }
                    stringBuilder.AppendLine("}");
                    // The counter is incremented in a checked context, so overflow throws instead
                    // of wrapping into negative member numbers.
                    checked
                    {
                        itemNumber++;
                    }
                }
            }
            finally
            {
                if (enumerator is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
            // Closes the object opened before the loop.
            stringBuilder.AppendLine("}");
            result = stringBuilder.ToString();
        }
        return result;
    }

    /// <summary>
    /// Chooses the markup by the active application's browser type: Internet Explorer and Safari
    /// have their own generators. Everything else, including a null Application.Active, gets the
    /// FireFox markup. An empty collection returns an empty string.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetHtmlContextMenu(string parentGuid, string menuName, Hashtable menuFilter)
    {
        string result;
        if (mItems.Count == 0)
        {
            result = "";
        }
        else
        {
            Application active = Application.Active;
            if (active != null && active.Web.Browser == BrowserType.InternetExplorer)
            {
                result = GetHtmlContextMenuIE(parentGuid, menuName, menuFilter);
            }
            else if (active != null && active.Web.Browser == BrowserType.Safari)
            {
                result = GetHtmlContextMenuSafari(parentGuid, menuName, menuFilter);
            }
            else
            {
                result = GetHtmlContextMenuFireFox(parentGuid, menuName, menuFilter);
            }
        }
        return result;
    }

    /// <summary>
    /// Renders this collection as a script block plus a hidden positioned div driven by
    /// cssdropdown. It then appends the markup for every shown submenu after that div, so each menu
    /// level is a separate sibling div rather than a nested element.
    /// </summary>
    private string GetHtmlContextMenuSafari(string parentGuid, string menuName, Hashtable menuFilter)
    {
        string result;
        string html = "";
        int width = default(int);
        int height = 0;
        // The 1x1 bitmap exists only to get a Graphics object for MeasureString. Both are disposed
        // once the size has been measured.
        Bitmap image = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
        SizeF sizeF = default(SizeF);
        Font font = new Font("verdana", 8f);
        Graphics graphics = Graphics.FromImage(image);
        IEnumerator enumerator = default;
        try
        {
            enumerator = mItems.GetEnumerator();
            while (enumerator.MoveNext())
            {
                MenuItem menuItem = (MenuItem)enumerator.Current;
                bool isShown = true;
                // Only the plain key menuName + internal name is checked here. The "|"-split keys
                // used by ContainsFilter do not apply to the HTML menus.
                if (menuFilter != null)
                {
                    isShown = !menuFilter.ContainsKey(menuName + menuItem._Internal.Name);
                }
                if (isShown)
                {
                    checked
                    {
                        // Each shown item adds 20px, separators and collapsed repeated separators
                        // included, so the div height is 20 times the number of shown items.
                        height += 20;
                        sizeF = graphics.MeasureString("  " + menuItem.Text, font);
                        if (sizeF.Width > (float)width)
                        {
                            // Width is the widest measured caption, padded with two spaces. For
                            // example, captions measuring 96.3 and 110.4 give a width of 110.
                            width = (int)Math.Round(sizeF.Width);
                        }
                    }
                }
            }
        }
        finally
        {
            if (enumerator is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
        // Disposed here rather than with using blocks; the measurement is finished at this point,
        // so nothing later needs them.
        graphics.Dispose();
        image.Dispose();
        checked
        {
            // Adds 40px of padding, so a widest caption of 110 gives a 150px wide div.
            width += 40;
            html += "<script type='text/javascript' >\r\n";
            html += "<!--\r\n";
            html = html + "var mnu_" + parentGuid + "_x=0;\r\n";
            html = html + "var mnu_" + parentGuid + "_y=0;\r\n";
            // Defines mnu_<parentGuid>_Show and per-menu position variables. The submenu rows of
            // the parent level call this function by name, and that is what links the levels
            // together.
            html = html + "function mnu_" + parentGuid + "_Show(obj,ev,menuType,x,y) {\r\n";
            // A 'MenuContext' call opens the menu at the pointer minus 4px and clears
            // checkcontextMenuFlag if it exists.
            html += "  if(menuType=='MenuContext') {\r\n";
            html = html + "    mnu_" + parentGuid + "_x=x-4;\r\n";
            html = html + "    mnu_" + parentGuid + "_y=y-4;\r\n";
            html = html + "    cssdropdown.dropit(obj,ev,'mdf_" + parentGuid + "',x-4,y-4);\r\n";
            html += "    if(typeof(checkcontextMenuFlag)!='undefined' && checkcontextMenuFlag!=null)\r\n";
            html += "      checkcontextMenuFlag='';\r\n";
            html += "  } else {\r\n";
            // For any other type, the value 2 that submenu rows pass opens the menu and sets
            // checkcontextMenuFlag to 'ContextMenuShowed'. Any other value closes open menus.
            html += "    if (menuType != 2){\r\n";
            html += "      cssdropdown.clearmenu();\r\n";
            html += "    } else {\r\n";
            html = html + "      mnu_" + parentGuid + "_x=x-4;\r\n";
            html = html + "      mnu_" + parentGuid + "_y=y-4;\r\n";
            html = html + "      cssdropdown.dropit(obj,ev,'mdf_" + parentGuid + "',x-4,y-4);\r\n";
            html += "      if(typeof(checkcontextMenuFlag)!='undefined' && checkcontextMenuFlag!=null)\r\n";
            html += "        checkcontextMenuFlag='ContextMenuShowed';\r\n";
            html += "    }\r\n";
            html += "  }\r\n";
            html += "}\r\n";
            html += "//-->\r\n";
            html += "</script>\r\n";
            string backColor = "#d4d0c8";
            // The div id 'mdf_' + parentGuid is the id the dropit calls above open. It starts
            // hidden, with the computed height and width.
            html = html + "<div id='mdf_" + parentGuid + "' class='dropmenudiv' style='" + " height:" + Conversions.ToString(height) + "px;width:" + Conversions.ToString(width) + "px;z-index:60000;visibility:hidden;";
            html += " '";
            html += ">\r\n";
            // Reset for each collection, so separators are collapsed only within one menu level.
            bool previousWasSeparator = false;
            IEnumerator rowEnumerator = default;
            try
            {
                rowEnumerator = mItems.GetEnumerator();
                while (rowEnumerator.MoveNext())
                {
                    MenuItem menuItem = (MenuItem)rowEnumerator.Current;
                    bool isShown = true;
                    if (menuFilter != null)
                    {
                        isShown = !menuFilter.ContainsKey(menuName + menuItem._Internal.Name);
                    }
                    if (!isShown)
                    {
                        continue;
                    }
                    // A run of consecutive "-" items produces a single separator. Every item in
                    // that run still added 20px to the height.
                    if (Operators.CompareString(menuItem.Text, "-", false) == 0)
                    {
                        if (!previousWasSeparator)
                        {
                            html += "<div class='sm3'>\r\n";
                            html += "<hr />\r\n";
                            html += "</div>\r\n";
                        }
                        previousWasSeparator = true;
                        continue;
                    }
                    previousWasSeparator = false;
                    // An item with children becomes a row that opens its submenu instead of
                    // running its own click code.
                    if (menuItem.MenuItems.Count > 0)
                    {
                        if (menuItem.Enabled)
                        {
                            html = html + "<div id='mni_" + menuItem.Guid + "' class='sm1' onmouseover=\"this.style.background='#0a246a';this.style.color='#ffffff'\"\r\n";
                            html = html + "     style='white-space:nowrap;background: " + backColor + ";cursor: hand;font-family:Verdana; font-size:8pt; position:relative; top: 0px; height: 20px'\r\n";
                            // Calls the child's Show function, defined by the recursive pass
                            // below, with type 2 so that the child's function opens its menu at
                            // the click position.
                            html = html + "     onclick=\"self.parent.mnu_" + menuItem.Guid + "_Show(this,event,2,event.clientX,event.clientY);\"\r\n";
                            html = html + "     onmouseout=\"this.style.background='" + backColor + "';this.style.color='#000000'\"";
                        }
                        else
                        {
                            // A disabled submenu row has no onclick, so its submenu cannot be
                            // opened from the page.
                            html = html + "<div id='mni_" + menuItem.Guid + "' class='sm1' \"\r\n";
                            html = html + "     style='color: silver;white-space:nowrap;background: " + backColor + ";cursor: hand;font-family:Verdana; font-size:8pt; position:relative; top: 0px; height: 20px'\r\n";
                        }
                        // Ampersands are removed from the caption before it is passed through
                        // Tools.ToHtml.
                        html = html + ">&nbsp;&nbsp;" + Tools.ToHtml(menuItem.Text.Replace("&", "")) + "&nbsp;";
                        html += "<span style='font-family:Webdings;font-size:8pt;'>&#9654 </span>\r\n";
                        html += "</div>\r\n";
                        continue;
                    }
                    // A leaf item with no custom code gets Fire or FireDirect with its Guid,
                    // following the same rule as in the JSON output.
                    string onClickCode = menuItem.Web.OnClickCode;
                    if (Operators.CompareString(onClickCode, "", false) == 0)
                    {
                        if (menuItem.Web.ExecutionMode == Web.WebExecutionMode.Direct)
                        {
                            onClickCode = "FireDirect('" + menuItem.Guid + "')";
                        }
                        else
                        {
                            onClickCode = "Fire('" + menuItem.Guid + "')";
                        }
                    }
                    html += "<a\r\n";
                    // Only enabled items get an onclick attribute. Disabled items are drawn in
                    // silver and do nothing when clicked.
                    if (menuItem.Enabled)
                    {
                        html += "style='border:hidden;cursor:pointer;font-family:Verdana; font-size:8pt;' \r\n";
                        html = html + "     onclick=\"" + onClickCode + "\"\r\n";
                    }
                    else
                    {
                        html += "style='border:hidden;color: silver;font-family:Verdana; font-size:8pt;' \r\n";
                    }
                    html = html + "     >&nbsp;&nbsp;" + Tools.ToHtml(menuItem.Text.Replace("&", "")) + "\r\n";
                    html += "</a>\r\n";
                }
            }
            finally
            {
                if (rowEnumerator is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
            // Closes the menu div before any submenu markup is appended, so submenus are not
            // nested inside it.
            html += "</div>\r\n";
            // Third pass: for each shown item with children, it appends that child collection's
            // full markup. Its script then defines the mnu_<childGuid>_Show that the row above
            // calls. This recurses through all levels.
            IEnumerator childMenuEnumerator = default;
            try
            {
                childMenuEnumerator = mItems.GetEnumerator();
                while (childMenuEnumerator.MoveNext())
                {
                    MenuItem menuItem = (MenuItem)childMenuEnumerator.Current;
                    bool isShown = true;
                    if (menuFilter != null)
                    {
                        isShown = !menuFilter.ContainsKey(menuName + menuItem._Internal.Name);
                    }
                    if (isShown && menuItem.MenuItems.Count > 0)
                    {
                        // The recursive call goes back through GetHtmlContextMenu, so the browser
                        // choice is made again at each level.
                        html = html + menuItem.MenuItems.GetHtmlContextMenu(menuItem.Guid, menuName, menuFilter) + "\r\n";
                    }
                }
            }
            finally
            {
                if (childMenuEnumerator is IDisposable disposable2)
                {
                    disposable2.Dispose();
                }
            }
            result = html;
        }
        return result;
    }

    /// <summary>
    /// Produces the same div and row markup as the Safari version. Only the generated Show function
    /// differs: a button value of 0 closes open menus, and any other value opens this menu at the
    /// pointer minus 4px.
    /// </summary>
    private string GetHtmlContextMenuFireFox(string parentGuid, string menuName, Hashtable menuFilter)
    {
        string result;
        string html = "";
        int width = default(int);
        int height = 0;
        Bitmap image = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
        SizeF sizeF = default(SizeF);
        Font font = new Font("verdana", 8f);
        Graphics graphics = Graphics.FromImage(image);
        IEnumerator enumerator = default;
        try
        {
            enumerator = mItems.GetEnumerator();
            while (enumerator.MoveNext())
            {
                MenuItem menuItem = (MenuItem)enumerator.Current;
                bool isShown = true;
                if (menuFilter != null)
                {
                    isShown = !menuFilter.ContainsKey(menuName + menuItem._Internal.Name);
                }
                if (isShown)
                {
                    checked
                    {
                        height += 20;
                        sizeF = graphics.MeasureString("  " + menuItem.Text, font);
                        if (sizeF.Width > (float)width)
                        {
                            width = (int)Math.Round(sizeF.Width);
                        }
                    }
                }
            }
        }
        finally
        {
            if (enumerator is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
        graphics.Dispose();
        image.Dispose();
        checked
        {
            width += 40;
            html += "<script type='text/javascript' >\r\n";
            html += "<!--\r\n";
            html = html + "var mnu_" + parentGuid + "_x=0;\r\n";
            html = html + "var mnu_" + parentGuid + "_y=0;\r\n";
            html = html + "function mnu_" + parentGuid + "_Show(obj,ev,button,x,y) {\r\n";
            // Submenu rows pass 2, which is not 0, so clicking one opens the child menu.
            html += "  if (button==0){\r\n";
            html += "    cssdropdown.clearmenu();\r\n";
            html += "  } else {\r\n";
            html = html + "    mnu_" + parentGuid + "_x=x-4;\r\n";
            html = html + "    mnu_" + parentGuid + "_y=y-4;\r\n";
            html = html + "    cssdropdown.dropit(obj,ev,'mdf_" + parentGuid + "',x-4,y-4);\r\n";
            html += "  }\r\n";
            html += "}\r\n";
            html += "//-->\r\n";
            html += "</script>\r\n";
            string backColor = "#d4d0c8";
            html = html + "<div id='mdf_" + parentGuid + "' class='dropmenudiv' style='" + " height:" + Conversions.ToString(height) + "px;width:" + Conversions.ToString(width) + "px;z-index:60000;visibility:hidden;";
            html += " '";
            html += ">\r\n";
            bool previousWasSeparator = false;
            IEnumerator rowEnumerator = default;
            try
            {
                rowEnumerator = mItems.GetEnumerator();
                while (rowEnumerator.MoveNext())
                {
                    MenuItem menuItem = (MenuItem)rowEnumerator.Current;
                    bool isShown = true;
                    if (menuFilter != null)
                    {
                        isShown = !menuFilter.ContainsKey(menuName + menuItem._Internal.Name);
                    }
                    if (!isShown)
                    {
                        continue;
                    }
                    if (Operators.CompareString(menuItem.Text, "-", false) == 0)
                    {
                        if (!previousWasSeparator)
                        {
                            html += "<div class='sm3'>\r\n";
                            html += "<hr />\r\n";
                            html += "</div>\r\n";
                        }
                        previousWasSeparator = true;
                        continue;
                    }
                    previousWasSeparator = false;
                    if (menuItem.MenuItems.Count > 0)
                    {
                        if (menuItem.Enabled)
                        {
                            html = html + "<div id='mni_" + menuItem.Guid + "' class='sm1' onmouseover=\"this.style.background='#0a246a';this.style.color='#ffffff'\"\r\n";
                            html = html + "     style='white-space:nowrap;background: " + backColor + ";cursor: hand;font-family:Verdana; font-size:8pt; position:relative; top: 0px; height: 20px'\r\n";
                            html = html + "     onclick=\"self.parent.mnu_" + menuItem.Guid + "_Show(this,event,2,event.clientX,event.clientY);\"\r\n";
                            html = html + "     onmouseout=\"this.style.background='" + backColor + "';this.style.color='#000000'\"";
                        }
                        else
                        {
                            html = html + "<div id='mni_" + menuItem.Guid + "' class='sm1' \"\r\n";
                            html = html + "     style='color: silver;white-space:nowrap;background: " + backColor + ";cursor: hand;font-family:Verdana; font-size:8pt; position:relative; top: 0px; height: 20px'\r\n";
                        }
                        html = html + ">&nbsp;&nbsp;" + Tools.ToHtml(menuItem.Text.Replace("&", "")) + "&nbsp;";
                        html += "<span style='font-family:Webdings;font-size:8pt;'>&#9654 </span>\r\n";
                        html += "</div>\r\n";
                        continue;
                    }
                    string onClickCode = menuItem.Web.OnClickCode;
                    if (Operators.CompareString(onClickCode, "", false) == 0)
                    {
                        if (menuItem.Web.ExecutionMode == Web.WebExecutionMode.Direct)
                        {
                            onClickCode = "FireDirect('" + menuItem.Guid + "')";
                        }
                        else
                        {
                            onClickCode = "Fire('" + menuItem.Guid + "')";
                        }
                    }
                    html += "<a\r\n";
                    if (menuItem.Enabled)
                    {
                        html += "style='border:hidden;cursor:pointer;font-family:Verdana; font-size:8pt;' \r\n";
                        html = html + "     onclick=\"" + onClickCode + "\"\r\n";
                    }
                    else
                    {
                        html += "style='border:hidden;color: silver;font-family:Verdana; font-size:8pt;' \r\n";
                    }
                    html = html + "     >&nbsp;&nbsp;" + Tools.ToHtml(menuItem.Text.Replace("&", "")) + "\r\n";
                    html += "</a>\r\n";
                }
            }
            finally
            {
                if (rowEnumerator is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
            html += "</div>\r\n";
            IEnumerator childMenuEnumerator = default;
            try
            {
                childMenuEnumerator = mItems.GetEnumerator();
                while (childMenuEnumerator.MoveNext())
                {
                    MenuItem menuItem = (MenuItem)childMenuEnumerator.Current;
                    bool isShown = true;
                    if (menuFilter != null)
                    {
                        isShown = !menuFilter.ContainsKey(menuName + menuItem._Internal.Name);
                    }
                    if (isShown && menuItem.MenuItems.Count > 0)
                    {
                        html = html + menuItem.MenuItems.GetHtmlContextMenu(menuItem.Guid, menuName, menuFilter) + "\r\n";
                    }
                }
            }
            finally
            {
                if (childMenuEnumerator is IDisposable disposable2)
                {
                    disposable2.Dispose();
                }
            }
            result = html;
        }
        return result;
    }

    /// <summary>
    /// Returns true if menuName, split on "|", has any part P for which "P|itemName" is a key.
    /// Failing that, it checks the unsplit menuName + itemName. For example, "Main|Edit" and item
    /// "X" try "Main|X", then "Edit|X", then "Main|EditX".
    /// </summary>
    private bool ContainsFilter(Hashtable menuFilter, string menuName, string itemName)
    {
        bool result;
        try
        {
            // A menu name without "|" gives one part, so the loop checks just menuName + "|" +
            // itemName.
            string[] menuParts = Strings.Split(menuName, "|");
            for (int i = 0; i < menuParts.Length; i = checked(i + 1))
            {
                string key = menuParts[i];
                if (menuFilter.ContainsKey(key + "|" + itemName))
                {
                    return true;
                }
            }
            // Reached only when no split key matched. Note that this final key has no separator
            // between the menu name and the item name.
            result = menuFilter.ContainsKey(menuName + itemName);
        }
        catch (System.Exception ex)
        {
            // Any exception, for example from a null menuFilter, is cleared and reported as "not
            // filtered", so the item stays in the JSON menu.
            ProjectData.SetProjectError(ex);
            result = false;
            ProjectData.ClearProjectError();
        }
        return result;
    }

    /// <summary>
    /// Renders this collection as an Internet Explorer popup: the markup sits in a hidden div and
    /// is copied into a window.createPopup object when the menu is shown. Submenus are appended
    /// afterwards by the same recursive pass as in the other generators.
    /// </summary>
    private string GetHtmlContextMenuIE(string parentGuid, string menuName, Hashtable menuFilter)
    {
        string result;
        string html = "";
        int width = default(int);
        int height = 0;
        Bitmap image = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
        SizeF sizeF = default(SizeF);
        Font font = new Font("verdana", 8f);
        Graphics graphics = Graphics.FromImage(image);
        IEnumerator enumerator = default;
        try
        {
            enumerator = mItems.GetEnumerator();
            while (enumerator.MoveNext())
            {
                MenuItem menuItem = (MenuItem)enumerator.Current;
                bool isShown = true;
                if (menuFilter != null)
                {
                    isShown = !menuFilter.ContainsKey(menuName + menuItem._Internal.Name);
                }
                if (isShown)
                {
                    checked
                    {
                        height += 20;
                        sizeF = graphics.MeasureString("  " + menuItem.Text, font);
                        if (sizeF.Width > (float)width)
                        {
                            width = (int)Math.Round(sizeF.Width);
                        }
                    }
                }
            }
        }
        finally
        {
            if (enumerator is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
        graphics.Dispose();
        image.Dispose();
        checked
        {
            width += 40;
            html += "<script type='text/javascript' >\r\n";
            html += "<!--\r\n";
            html = html + "var mnu_" + parentGuid + "_x=0;\r\n";
            html = html + "var mnu_" + parentGuid + "_y=0;\r\n";
            // Button is the value that callers pass; submenu rows pass 2.
            html = html + "function mnu_" + parentGuid + "_Show(obj,ev,Button,x,y) {\r\n";
            // Only buttons 2 and 3 open the menu. The popup height is height + 5, so it is 5px taller
            // than the content div.
            html += "    if (Button==2 || Button==3){\r\n";
            html = html + "    mnu_" + parentGuid + "_x=x-4;\r\n";
            html = html + "    mnu_" + parentGuid + "_y=y-4;\r\n";
            // Each time the menu opens, a stylesheet is attached to the popup document and the
            // hidden div's current innerHTML is copied into the popup body.
            html = html + "    mnu_" + parentGuid + ".document.createStyleSheet('Styles/ie.css');\r\n";
            html = html + "    mnu_" + parentGuid + ".document.body.innerHTML = mdf" + parentGuid + ".innerHTML;\r\n";
            html = html + "    mnu_" + parentGuid + ".show(x-4, y-4, " + Conversions.ToString(width) + ", " + Conversions.ToString(height + 5) + ", document.body);\r\n";
            html += "    } else {\r\n";
            html += "    }\r\n";
            html += "}\r\n";
            // Creates the popup object once, when the script runs. The Show function above refers
            // to it by the same mnu_<parentGuid> name.
            html = html + "var mnu_" + parentGuid + " = window.createPopup()\r\n";
            html += "//-->\r\n";
            html += "</script>\r\n";
            // This div id has no underscore after "mdf", unlike the other generators, and it must
            // match the mdf<parentGuid> reference used in the Show function.
            html = html + "<div id='mdf" + parentGuid + "' style='display:none'>\r\n";
            string backColor = "#d4d0c8";
            // The inner div gets the measured size. The popup's own size is set in the show call
            // above.
            html = html + "<div class='sm2' style='width:" + Conversions.ToString(width) + "px;height:" + Conversions.ToString(height) + "px'>\r\n";
            bool previousWasSeparator = false;
            IEnumerator rowEnumerator = default;
            try
            {
                rowEnumerator = mItems.GetEnumerator();
                while (rowEnumerator.MoveNext())
                {
                    MenuItem menuItem = (MenuItem)rowEnumerator.Current;
                    bool isShown = true;
                    if (menuFilter != null)
                    {
                        isShown = !menuFilter.ContainsKey(menuName + menuItem._Internal.Name);
                    }
                    if (!isShown)
                    {
                        continue;
                    }
                    if (Operators.CompareString(menuItem.Text, "-", false) == 0)
                    {
                        if (!previousWasSeparator)
                        {
                            // Same separator collapsing as the other generators, but this uses
                            // class sm1 instead of sm3.
                            html += "<div class='sm1'>\r\n";
                            html += "<hr />\r\n";
                            html += "</div>\r\n";
                        }
                        previousWasSeparator = true;
                        continue;
                    }
                    previousWasSeparator = false;
                    if (menuItem.MenuItems.Count > 0)
                    {
                        html = html + "<div id='mni_" + menuItem.Guid + "' class='sm1' onmouseover=\"this.style.background='#0a246a';this.style.color='#ffffff'\"\r\n";
                        // The click runs inside the popup, where clientX and clientY are relative
                        // to the popup. Adding the parent's stored _x and _y, then -20 and +5,
                        // turns them into page coordinates for the child popup.
                        html = html + "     onclick=\"self.parent.mnu_" + menuItem.Guid + "_Show(this,event,2,event.clientX+self.parent.mnu_" + parentGuid + "_x-20,event.clientY+self.parent.mnu_" + parentGuid + "_y+5);\"\r\n";
                        html = html + "     onmouseout=\"this.style.background='" + backColor + "';this.style.color='#000000'\"";
                        // Disabled rows keep their onclick handler and are only marked with the
                        // disabled attribute.
                        if (!menuItem.Enabled)
                        {
                            html += " disabled='disabled' ";
                        }
                        html = html + ">&nbsp;&nbsp;" + Tools.ToHtml(menuItem.Text.Replace("&", "")) + "&nbsp;";
                        html += "<span style='font-family:Webdings;font-size:8pt;'>4</span>\r\n";
                        html += "</div>\r\n";
                        continue;
                    }
                    string onClickCode = menuItem.Web.OnClickCode;
                    if (Operators.CompareString(onClickCode, "", false) == 0)
                    {
                        if (menuItem.Web.ExecutionMode == Web.WebExecutionMode.Direct)
                        {
                            // Click code runs inside the popup document, so Fire and FireDirect
                            // are called on self.parent, the page that defines them.
                            onClickCode = "javaScript:self.parent.FireDirect('" + menuItem.Guid + "')";
                        }
                        else
                        {
                            onClickCode = "javascript:self.parent.Fire('" + menuItem.Guid + "')";
                        }
                    }
                    html = html + "<div id='mni_" + menuItem.Guid + "' class='sm1' onmouseover=\"this.style.background='#0a246a';this.style.color='#ffffff'\"\r\n";
                    // The popup is hidden before the click code runs. Custom OnClickCode is
                    // inserted unchanged after hide().
                    html = html + "     onclick=\"self.parent.mnu_" + parentGuid + ".hide();" + onClickCode + "\"\r\n";
                    html = html + "     onmouseout=\"this.style.background='" + backColor + "';this.style.color='#000000'\"";
                    if (!menuItem.Enabled)
                    {
                        html += " disabled='disabled'";
                    }
                    html = html + ">&nbsp;&nbsp;" + Tools.ToHtml(menuItem.Text.Replace("&", "")) + "\r\n";
                    html += "</div>\r\n";
                }
            }
            finally
            {
                if (rowEnumerator is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
            // Closes the inner sized div and then the hidden container div.
            html += "</div>\r\n";
            html += "</div>\r\n";
            IEnumerator childMenuEnumerator = default;
            try
            {
                childMenuEnumerator = mItems.GetEnumerator();
                while (childMenuEnumerator.MoveNext())
                {
                    MenuItem menuItem = (MenuItem)childMenuEnumerator.Current;
                    bool isShown = true;
                    if (menuFilter != null)
                    {
                        isShown = !menuFilter.ContainsKey(menuName + menuItem._Internal.Name);
                    }
                    if (isShown && menuItem.MenuItems.Count > 0)
                    {
                        html = html + menuItem.MenuItems.GetHtmlContextMenu(menuItem.Guid, menuName, menuFilter) + "\r\n";
                    }
                }
            }
            finally
            {
                if (childMenuEnumerator is IDisposable disposable2)
                {
                    disposable2.Dispose();
                }
            }
            result = html;
        }
        return result;
    }

    /// <summary>
    /// Disposes each child item on the first call only; later calls do nothing. Items are not
    /// removed from the list, so the collection still enumerates the disposed items afterwards.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        IEnumerator enumerator = default;
        if (!disposedValue)
        {
            try
            {
                enumerator = mItems.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ((MenuItem)enumerator.Current).Dispose();
                }
            }
            finally
            {
                if (enumerator is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
        }
        // Set after the loop, including when the loop was skipped, so the guard holds for every
        // later call.
        disposedValue = true;
    }

    /// <summary>
    /// Standard dispose pattern: runs the cleanup and then removes the object from the finalization
    /// queue.
    /// </summary>
    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
