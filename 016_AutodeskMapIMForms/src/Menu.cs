/*
 * Represents a top-level menu whose MenuItems tree is rendered either as Windows Forms strips or
 * as web markup. On the desktop, CreateContextMenuStrip and CreateMenuStrip build and cache a
 * strip once and fill it with each top-level item's ToolStripItem. RefreshMenuFilter hides tool
 * strip items whose pipe-joined name path appears in a filter table. For the web, GetHtmlMenu lays
 * out a bar of absolutely positioned divs sized by GDI+ text measurement and appends each item's
 * submenu markup, while GetJsonMenu emits the same top-level items as one JSON object. Dispose
 * releases the cached strips and the item collection.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms;

public class Menu : GuidBase, IDisposable
{
    private string mName;
    private MenuItem mParentMenuItem;
    private MenuItems mItems;
    internal Menus Menus;
    private Hashtable mMenuItemList;
    private System.Windows.Forms.ContextMenuStrip mWinContextMenuStrip;
    private System.Windows.Forms.MenuStrip mWinMenuStrip;
    private string mText;

    public Menu()
    {
        // This root MenuItem is not added to any strip here; it is the parent handed to the
        // top-level collection built below.
        mParentMenuItem = new MenuItem();
        mMenuItemList = new Hashtable();
        mText = "";
        mMainMenuItemList = new Hashtable();
        disposedValue = false;

        mItems = new MenuItems(mParentMenuItem);
    }

    public string Name
    {
        get => mName;
        set => mName = value;
    }

    /// <summary>
    /// Falls back to Name when no text has been set, so Name 'FILE' with empty text reads as
    /// 'FILE'.
    /// </summary>
    public string Text => string.IsNullOrEmpty(mText) ? mName : mText;

    internal string SetText
    {
        set => mText = value;
    }

    public MenuItems MenuItems => mItems;

    /// <summary>
    /// Built on the first call and cached; later calls return the same strip unchanged, even if
    /// MenuItems has changed since then.
    /// </summary>
    public System.Windows.Forms.ContextMenuStrip CreateContextMenuStrip()
    {
        if (mWinContextMenuStrip == null)
        {
            mWinContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
            FillContextMenuStrip(mWinContextMenuStrip);
        }
        return mWinContextMenuStrip;
    }

    /// <summary>
    /// Desktop raises an error in web mode, so these fill methods work only on the desktop. In
    /// Windows Forms a ToolStripItem belongs to one collection at a time, so filling a second strip
    /// moves the items out of the first one.
    /// </summary>
    public void FillContextMenuStrip(System.Windows.Forms.ContextMenuStrip contextMenuStrip)
    {
        foreach (MenuItem withItem in MenuItems)
        {
            contextMenuStrip.Items.Add(withItem.Desktop.ToolStripItem);
        }
    }

    public System.Windows.Forms.MenuStrip CreateMenuStrip()
    {
        if (mWinMenuStrip == null)
        {
            mWinMenuStrip = new System.Windows.Forms.MenuStrip();
            FillMenuStrip(mWinMenuStrip);
        }
        return mWinMenuStrip;
    }

    public void FillMenuStrip(System.Windows.Forms.MenuStrip menuStrip)
    {
        foreach (MenuItem menuItem in MenuItems)
        {
            menuStrip.Items.Add(menuItem.Desktop.ToolStripItem);
        }
    }

    /// <summary>
    /// Nests the top-level items under the drop-down of an existing menu item instead of a strip.
    /// </summary>
    public void FillMenuItem(System.Windows.Forms.ToolStripMenuItem menuItem)
    {
        foreach (MenuItem withItem in MenuItems)
        {
            menuItem.DropDownItems.Add(withItem.Desktop.ToolStripItem);
        }
    }

    private void MenuItemClick(object sender, EventArgs e)
    {
        try
        {
            Server.FireEvent(((MenuItem)mMenuItemList[sender]).Guid, "");
        }
        catch (System.Exception exception)
        {
            ExceptionDialog.Dialog.ShowExceptionDialog(exception, true, false);
        }
    }

    /// <summary>
    /// Markup comes from MenuItems.GetHtmlContextMenu, keyed by the Guid inherited from GuidBase;
    /// the overload without parameters uses an empty name and an empty filter.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetHtmlContextMenu(string menuName, Hashtable menuFilter)
    {
        return MenuItems.GetHtmlContextMenu(Guid, menuName, menuFilter);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetHtmlContextMenu()
    {
        return MenuItems.GetHtmlContextMenu(Guid, "", new Hashtable());
    }

    /// <summary>
    /// All of these overloads lead to GetHtmlMenu(menuFilter, left, top), using an empty filter and
    /// an offset of 0,0 when none is given.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetHtmlMenu()
    {
        var htmlCode = "";
        var menuFilter = new Hashtable();
        htmlCode = GetHtmlMenu(menuFilter);
        return htmlCode;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetHtmlMenu(int left, int top)
    {
        var htmlCode = "";
        var menuFilter = new Hashtable();
        htmlCode = GetHtmlMenu(menuFilter, left, top);
        return htmlCode;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetHtmlMenu(Hashtable menuFilter)
    {
        var htmlCode = GetHtmlMenu(menuFilter, 0, 0);
        return htmlCode;
    }

    /// <summary>
    /// Produces one object with keys MenuItem0, MenuItem1 and so on, each holding Text, OnClickCode
    /// and, for items with children, ContextMenuItems. With no items the result is an empty string,
    /// not '{}'.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetJsonMenu(Hashtable menuFilter)
    {
        if (MenuItems.Count == 0)
        {
            return "";
        }
        var jsonCode = new StringBuilder();
        jsonCode.AppendLine("{");
        int menuItemId = 0;
        foreach (MenuItem menuItem in MenuItems)
        {
            // The comma is written before every entry except the first, so no comma is left before
            // the closing brace.
            if (menuItemId == 0)
            {
                jsonCode.AppendFormat("\"MenuItem{0}\":", menuItemId);
            }
            else
            {
                jsonCode.AppendFormat(",\"MenuItem{0}\":", menuItemId);
            }
            jsonCode.AppendLine("{");
            // Leading ampersands are trimmed and the text is escaped, so '&File' is written as
            // File.
            jsonCode.AppendFormat("\"Text\":\"{0}\"", JsonEscape(menuItem.Text.TrimStart('&')));

            // An explicit OnClickCode wins; otherwise the click calls FireDirect or Fire with the
            // item's Guid, chosen by the execution mode.
            if (string.IsNullOrEmpty(menuItem.Web.OnClickCode))
            {
                if (menuItem.Web.ExecutionMode == WebExecutionMode.Direct)
                {
                    jsonCode.AppendFormat(",\"OnClickCode\":\"{0}\"", "javascript:FireDirect('" + menuItem.Guid + "')");
                }
                else
                {
                    jsonCode.AppendFormat(",\"OnClickCode\":\"{0}\"", "javascript:Fire('" + menuItem.Guid + "')");
                }
            }
            else
            {
                jsonCode.AppendFormat(",\"OnClickCode\":\"{0}\"", menuItem.Web.OnClickCode);
            }
            if (menuItem.MenuItems.Count > 0)
            {
                jsonCode.Append(",\"ContextMenuItems\":");
                // Children are rendered by the item's own collection, with the parent's Name
                // followed by '|' as the name prefix.
                jsonCode.Append(menuItem.MenuItems.GetJsonContextMenu(menuItem.Guid, menuItem.Name + "|", menuFilter));
            }
            jsonCode.AppendLine("}");
            menuItemId++;
        }
        jsonCode.AppendLine("}");
        return jsonCode.ToString();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetHtmlMenu(Hashtable menuFilter, int left, int top)
    {
        // An empty menu yields no markup at all, not even the bar.
        if (MenuItems.Count == 0)
        {
            return "";
        }
        string htmlCode = "";

        // initialize variables
        const string divStyle = "#d4d0c8";
        const string textFont = "Verdana";
        const int textSize = 8;
        // The 1x1 bitmap exists only to obtain a Graphics object for MeasureString; it is disposed
        // after the layout loop.
        var aBitmap = new System.Drawing.Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        var textDim = new System.Drawing.SizeF();
        var aFont = new System.Drawing.Font(textFont, textSize);
        var aGraphics = System.Drawing.Graphics.FromImage(aBitmap);

        // The outer bar div is absolutely positioned at 0,0 with a high z-index; it is closed
        // after the loop, before the submenus are appended.
        htmlCode += "<div  style='background:" + divStyle + ";font-family:" + textFont + "; font-size:" + textSize + "pt; position:absolute; top: 0px; left:0px; height: 18px; width:100%; border-bottom:silver 1px solid;z-index: 50000;'>\r\n";
        int itemPos = 0;

        foreach (MenuItem menuItem in MenuItems)
        {
            // The two leading spaces pad the measured width for the &nbsp; on each side. Items
            // measuring 40 and 55 px sit at left 0 and 40, and the next one starts at 95.
            textDim = aGraphics.MeasureString("  " + menuItem.Text, aFont);
            // Rounding to whole pixels (40.4 becomes 40) makes the next item's left edge equal to
            // this item's right edge.
            int trueWidth = (int)Math.Round((double)textDim.Width);
            htmlCode += "<div id='mmd_" + menuItem.Guid + "' onmouseover=\"this.style.background='#0a246a';this.style.color='#ffffff'\"\r\n";
            htmlCode += "     style='white-space:nowrap;background:" + divStyle + ";cursor:hand; font-family:" + textFont + "; font-size:" + textSize + "pt; position:absolute; top:0px; left:" + itemPos + "px; height: 14px; width:" + trueWidth + "px;'\r\n";
            // Leaf items get a click handler, while items with children open their submenu through
            // a generated mnu_<Guid>_Show script call.
            if (menuItem.MenuItems.Count == 0)
            {
                if (string.IsNullOrEmpty(menuItem.Web.OnClickCode))
                {
                    if (menuItem.Web.ExecutionMode == WebExecutionMode.Direct)
                    {
                        htmlCode += "     onclick=\"javascript:FireDirect('" + menuItem.Guid + "')\"\r\n";
                    }
                    else
                    {
                        htmlCode += "     onclick=\"javascript:Fire('" + menuItem.Guid + "')\"\r\n";
                    }
                }
                else
                {
                    htmlCode += "     onclick=\"" + menuItem.Web.OnClickCode + "\"\r\n";
                }
            }
            else
            {
                var app = Autodesk.Map.IM.Forms.Application.Active;
                // Safari gets 'MenuContext' as the third argument where other browsers get 2. The
                // popup position is written as a script sum: an item at itemPos 95 with left 10
                // and top 0 produces 105+5 and 0+22.
                if (app != null && app.Web.Browser == Autodesk.Map.IM.Forms.BrowserType.Safari)
                {
                    htmlCode += "     onclick=\"mnu_" + menuItem.Guid + "_Show(this,event,'MenuContext'," + (itemPos + left) + "+5," + top + "+22);\"\r\n";
                }
                else
                {
                    htmlCode += "     onclick=\"mnu_" + menuItem.Guid + "_Show(this,event,2," + (itemPos + left) + "+5," + top + "+22);\"\r\n";
                }
            }
            // All ampersands are removed here, not only leading ones as in the JSON, before the
            // text goes through Tools.ToHtml between two non-breaking spaces.
            htmlCode += "     onmouseout=\"this.style.background='" + divStyle + "';this.style.color='#000000'\">&nbsp;" + Tools.ToHtml(menuItem.Text.Replace("&", "")) + "&nbsp;\r\n";
            htmlCode += "</div>\r\n";

            itemPos += trueWidth;
        }

        htmlCode += "</div>\r\n";
        aGraphics.Dispose();
        aBitmap.Dispose();

        // Submenu markup for each top-level item follows the bar, using the item's Name plus '|'
        // as the prefix.
        foreach (MenuItem menuItem in MenuItems)
        {
            htmlCode += menuItem.MenuItems.GetHtmlContextMenu(menuItem.Guid, menuItem.Name + "|", menuFilter);
        }

        return htmlCode;
    }

    /// <summary>
    /// Backslashes are escaped first so the backslashes added before quotes are not doubled again;
    /// say "hi" becomes say \"hi\".
    /// </summary>
    internal static string JsonEscape(string value)
    {
        return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
    }

    private void MainMenuItemClicked(object sender, EventArgs e)
    {
        try
        {
            Server.FireEvent(((MenuItem)mMainMenuItemList[sender]).Guid, "");
        }
        catch (System.Exception exception)
        {
            ExceptionDialog.Dialog.ShowExceptionDialog(exception, true, false);
        }
    }

    /// <summary>
    /// An item stays visible only if its path is absent from menuFilter. If itemKey itself is in
    /// the filter, every item in the tree is hidden, whatever its own entry says.
    /// </summary>
    internal void RefreshMenuFilter(Hashtable menuFilter, string itemKey)
    {
        bool isVisible = !menuFilter.ContainsKey(itemKey);

        SetChildMenuFilter(MenuItems, menuFilter, itemKey, isVisible);
    }

    private void SetChildMenuFilter(MenuItems menuItems, Hashtable menuFilter, string parentName, bool isVisible)
    {
        foreach (MenuItem menuItem in menuItems)
        {
            // Paths grow from itemKey using _Internal.Name, so key 'MAP' with 'FILE' and its child
            // 'OPEN' gives 'MAP|FILE' and 'MAP|FILE|OPEN'.
            string currentName = parentName + "|" + menuItem._Internal.Name;
            var item = menuItem.Desktop.ToolStripItem;
            item.Visible = !menuFilter.ContainsKey(currentName);
            // isVisible is fixed by the top key and passed down unchanged; a filtered parent path
            // does not set its children's Visible to false.
            if (!isVisible)
            {
                item.Visible = false;
            }
            if (menuItem.MenuItems.Count > 0)
            {
                SetChildMenuFilter(menuItem.MenuItems, menuFilter, currentName, isVisible);
            }
        }
    }

    private Hashtable mMainMenuItemList;
    private bool disposedValue;

    /// <summary>
    /// Only the first call releases the cached strips and the top-level collection.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            mWinContextMenuStrip?.Dispose();
            mWinMenuStrip?.Dispose();
            mItems?.Dispose();
        }
        disposedValue = true;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

}
