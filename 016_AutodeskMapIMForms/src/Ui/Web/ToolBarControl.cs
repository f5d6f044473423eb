/*
 * Renders a toolbar's visible buttons as HTML images or as a JSON description, and routes clicks
 * from web drop-down menus back to toolbar buttons. Render wraps the output of GetHtmlSimple in an
 * absolutely positioned div. GetHtmlSimple and GetJsonDescription each build a Menu for every
 * visible button with drop-down buttons and record each new MenuItem against its ToolBarButton in
 * mWebDropDownItems. WebDropDown_Click looks up that table to run the matching button's click
 * handler, and Dispose unhooks and disposes the recorded menu items.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.Ui.Web;
public class ToolBarControl : Control, IToolBarControl
{
    private Autodesk.Map.IM.Forms.ToolBarControl mOwner;
    /// <summary>
    /// Maps each generated drop-down MenuItem to the ToolBarButton it stands for.
    /// </summary>
    private Hashtable mWebDropDownItems = new();

    internal ToolBarControl(Autodesk.Map.IM.Forms.ToolBarControl owner) : base(owner)
    {
        mOwner = owner;
    }

    public void RefreshToolbar()
    {
    }

    public bool ThemeSupportable
    {
        get
        {
            var argvalue = false;
            return argvalue;
        }
    }

    /// <summary>
    /// The interface getter returns false from ThemeSupportable, and the setter discards its value.
    /// </summary>
    bool IToolBarControl.ThemeSupportable
    {
        get
        {
            return ThemeSupportable;
        }

        set
        {
        }
    }

    /// <summary>
    /// Large-button toolbars get an explicit width and height on the wrapping div, while
    /// small-button ones are only positioned.
    /// </summary>
    public override void Render(Page page)
    {
        int dx = page.OffsetX;
        int dy = page.OffsetY;

        // Opening markups
        if (mOwner.LargeButtons)
        {
            page.Write("<div id='" + mOwner.Guid);
            page.Write("'" + "  style='position:absolute; left:" + Convert.ToString(mOwner.Left + dx) + "px; top:" + Convert.ToString(mOwner.Top + dy) + "px; width:" + Convert.ToString(mOwner.Width) + "px; height:" + Convert.ToString(mOwner.Height) + "px;");
        }
        else
        {
            page.Write("<div id='" + mOwner.Guid);
            page.Write("'" + "  style='position:absolute; left:" + Convert.ToString(mOwner.Left + dx) + "px; top:" + Convert.ToString(mOwner.Top + dy) + "px;");
        }

        if (!mOwner.Visible)
            page.Write("visibility:hidden;");
        page.Write("'>" + "\r\n");
        // Actual Rendering
        page.Write(GetHtmlSimple(dx, dy));
        // Closing markups
        page.Write("</div>" + "\r\n");
    }

    /// <summary>
    /// Each visible button becomes a bordered img with press and hover effects (large buttons) or a
    /// 16px img inside an anchor (small buttons), both running the button's Web.OnClickCode on
    /// click; hidden buttons produce no markup.
    /// </summary>
    public string GetHtmlSimple(int dx, int dy)
    {
        var argvalue = "";
        string strOut = "";
        ToolBarButton currBtn;
        string strImg;
        int xpos = 0;

        // Cleaning up DropDown buttons
        mWebDropDownItems.Clear();

        foreach (ToolBarButton currBtn_loopVariable in mOwner.Toolbar.Buttons)
        {
            currBtn = currBtn_loopVariable;
            if (currBtn.Visible)
            {
                strImg = currBtn.Web.PictureFile;
                if (mOwner.LargeButtons)
                {
                    strOut += "<img id='tbbtn_" + currBtn.Guid + "' style='cursor: Hand; border-color:#d4d0c8; border-width:1px; border-style: solid;'" + "\r\n";
                    strOut += " onmouseover =\"this.style.border = '1px buttonhighlight outset';\"" + "\r\n";
                    strOut += " onmouseout  =\"this.style.border = '1px buttonface solid';\"" + "\r\n";
                    strOut += " onmousedown =\"this.style.border = '1px buttonhighlight inset';\"" + "\r\n";
                    strOut += " onmouseup   =\"this.style.border = '1px buttonhighlight outset';\"" + "\r\n";
                    strOut += " src='Pics/" + strImg + "' alt='" + strImg + "'" + "\r\n";
                    strOut += " title='" + Tools.ToHtml(currBtn.Text) + "'" + "\r\n";
                    strOut += " onclick=\"" + currBtn.Web.OnClickCode + "\"" + "\r\n";
                    strOut += "" + "\r\n";
                    if (!currBtn.Enabled)
                    {
                        strOut += " disabled='disabled'" + "\r\n";
                    }

                    strOut += " />" + "\r\n";
                }
                else
                {
                    strOut += "<a id='tbbtn_" + currBtn.Guid + "' onmouseover=\"javascript:this.style.cursor='pointer';\" > ";
                    strOut += "<img src='Pics/" + strImg + "' alt='" + strImg + "'";
                    strOut += " style='width: 16px; height: 16px; border: 1px transparent solid;'";
                    strOut += " onmouseover =\"javascript:{this.style.borderColor='#A0A0A0';};\"" + "\r\n";
                    strOut += " onmouseout =\"javascript:{if(workingButton == null || this != workingButton){this.style.borderColor = 'transparent';}};\"" + "\r\n";
                    strOut += " title='" + Tools.ToHtml(currBtn.Text) + "'";
                    // Small buttons first call a page-level workButton function if one is defined,
                    // then run the button's own click code.
                    strOut += " onclick=\"javascript:{if(workButton){workButton(this);}};" + currBtn.Web.OnClickCode + "\"";

                    if (!currBtn.Enabled)
                    {
                        strOut += " disabled='disabled'" + "\r\n";
                    }

                    strOut += "/>";
                    strOut += "</a>" + "\r\n";
                }

                // A button with drop-down entries gets a context-menu block plus an arrow image
                // that opens it through the generated mnu_<Guid>_Show function.
                if (currBtn.DropDownButtons.Count > 0)
                {
                    var mnuDropDown = new Menu();
                    foreach (ToolBarButton currDDBtn in currBtn.DropDownButtons)
                    {
                        var newMenuItem = new MenuItem();
                        mnuDropDown.MenuItems.AddDynamic(newMenuItem, currDDBtn.Text);
                        // Each item's click is routed to WebDropDown_Click, which finds the source
                        // button through the table filled on the next line.
                        newMenuItem.Click += WebDropDown_Click;
                        mWebDropDownItems.Add(newMenuItem, currDDBtn);
                    }

                    strOut += mnuDropDown.GetHtmlContextMenu();

                    strOut += "<img style='cursor: Hand; border-color:#d4d0c8; border-width:1px; border-style: solid;'" + "\r\n";
                    strOut += " onmouseover =\"this.style.border = '1px buttonhighlight outset';\"" + "\r\n";
                    strOut += " onmouseout  =\"this.style.border = '1px buttonface solid';\"" + "\r\n";
                    strOut += " onmousedown =\"this.style.border = '1px buttonhighlight inset';\"" + "\r\n";
                    strOut += " onmouseup   =\"this.style.border = '1px buttonhighlight outset';\"" + "\r\n";
                    strOut += " src='Pics/DropDown.gif' alt='DropDown.gif'" + "\r\n";
                    // Internet Explorer gets clientX/clientY coordinates; other browsers get
                    // pageX/pageY.
                    if (Autodesk.Map.IM.Forms.Application.Active.Web.Browser == Autodesk.Map.IM.Forms.BrowserType.InternetExplorer)
                    {
                        strOut += " onclick=\"mnu_" + mnuDropDown.Guid + "_Show(this,event,event.button,event.clientX,event.clientY);\"" + "\r\n";
                    }
                    else
                    {
                        strOut += " onclick=\"mnu_" + mnuDropDown.Guid + "_Show(this,event,event.button,event.pageX,event.pageY);\"" + "\r\n";
                    }

                    strOut += "" + "\r\n";
                    strOut += " />" + "\r\n";
                }

                xpos += 24;
            }
        }
        argvalue = strOut;
        return argvalue;
    }

    /// <summary>
    /// Returns an empty string when the toolbar has no buttons. Keys are numbered by position among
    /// all buttons, hidden ones included, so numbering can skip: if button 1 is hidden and button 2
    /// is visible, the output starts with "button2". Enabled is only written when true.
    /// </summary>
    public string GetJsonDescription()
    {
        var argvalue = "";
        StringBuilder sb = new StringBuilder();
        ToolBarButton currBtn;
        int cnt = 0;
        bool anyWritten = false;
        if (mOwner.Toolbar.Buttons.Count <= 0)
        {
            argvalue = "";
            return argvalue;
        }

        sb.AppendLine("{");
        foreach (ToolBarButton currBtn_loopVariable in mOwner.Toolbar.Buttons)
        {
            currBtn = currBtn_loopVariable;
            cnt += 1;
            if (currBtn.Visible)
            {
                // A comma goes before every written entry except the first.
                if (anyWritten)
                    sb.Append(",");
                anyWritten = true;
                sb.AppendFormat("\"button{0}\":", cnt.ToString());
                sb.Append("{");
                sb.AppendFormat("\"Text\":\"{0}\"", JsonEscape(currBtn.Text));
                sb.AppendFormat(",\"PicPath\":\"{0}\"", JsonEscape(currBtn.Web.PictureFile));
                sb.AppendFormat(",\"OnClickCode\":\"{0}\"", JsonEscape(currBtn.Web.OnClickCode));
                if (currBtn.Enabled)
                {
                    sb.AppendLine(",\"Enabled\":\"true\"");
                }

                if (currBtn.DropDownButtons.Count > 0)
                {
                    var mnuDropDown = new Menu();
                    foreach (ToolBarButton currDDBtn in currBtn.DropDownButtons)
                    {
                        var newMenuItem = new MenuItem();
                        mnuDropDown.MenuItems.AddDynamic(newMenuItem, currDDBtn.Text);
                        newMenuItem.Click += WebDropDown_Click;
                        // Unlike GetHtmlSimple, this method does not clear the table, so entries
                        // added here stay until the next HTML render or Dispose.
                        mWebDropDownItems.Add(newMenuItem, currDDBtn);
                    }

                    sb.Append(mnuDropDown.GetJsonMenu(new Hashtable()));
                }

                sb.AppendLine("}");
            }
        }
        sb.AppendLine("}");
        argvalue = sb.ToString();
        return argvalue;
    }

    /// <summary>
    /// Backslashes are escaped first so the escapes added afterwards are not doubled; for example
    /// a"b becomes a\"b, and null becomes an empty string.
    /// </summary>
    private static string JsonEscape(string s)
    {
        if (s == null)
            return "";
        return s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
    }

    /// <summary>
    /// Casts the sender back to the MenuItem key, finds its ToolBarButton, and invokes the handler
    /// returned by ClickEventHandler with the button as sender and null arguments.
    /// </summary>
    private void WebDropDown_Click(object sender, MenuItemClickEventArgs e)
    {
        MenuItem sw = (MenuItem)sender;
        ToolBarButton VisualToolbarButton = (ToolBarButton)mWebDropDownItems[sw];
        VisualToolbarButton.ClickEventHandler()(VisualToolbarButton, null);
    }

    public void Dispose()
    {
        Dispose(true);
    }

    private bool mDisposedValue = false;

    /// <summary>
    /// Guarded by mDisposedValue so later calls do nothing; the table is only emptied and set to
    /// null when it held entries.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!this.mDisposedValue)
        {
            if (disposing)
            {
                if ((mWebDropDownItems != null))
                {
                    if (mWebDropDownItems.Count > 0)
                    {
                        System.Collections.IDictionaryEnumerator ienum = mWebDropDownItems.GetEnumerator();
                        while (ienum.MoveNext())
                        {
                            System.Collections.DictionaryEntry de = (System.Collections.DictionaryEntry)ienum.Current;
                            // The first test rules out a null key before the cast.
                            if (de.Key is object && de.Key is MenuItem)
                            {
                                // remove the event handler
                                ((MenuItem)de.Key).Click -= WebDropDown_Click;
                                // Dispose of the menu item
                                ((MenuItem)de.Key).Dispose();
                            }
                        }

                        // Clear the hashtable
                        mWebDropDownItems.Clear();
                        mWebDropDownItems = null;
                    }
                }
            }
            this.mDisposedValue = true;
        }
    }
}
