/*
 * Represents one menu entry that registers with Server under a GUID and hands its text, enabled
 * and checked state to a platform object chosen at construction: MenuItemDesktop when
 * Server.IsDesktop() is true, otherwise MenuItemWeb. Desktop and Web expose that object but raise
 * an error in the other mode. PerformClick passes the Click handlers to Server.RaiseThreadableEv
 * and swallows OperationCanceledException. Children live in a MenuItems collection created on
 * first use. Clone makes an item sharing this one's GUID, platform object and internal properties,
 * and Dispose unregisters the GUID only for items that do not share it.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Microsoft.VisualBasic;

namespace Autodesk.Map.IM.Forms;

public class MenuItem : IDisposable
{

    private InternalProperties mInternal;
    private string mGuid;
    private IMenuItem mGui;
    private object? mTag;
    private string mDescription;
    private readonly bool mIsDesktop;
    private string mKey;
    private bool mSharesGuid;

    internal MenuItems? mMenuItems;

    public MenuItem()
    {
        mInternal = new InternalProperties();
        mDescription = "";
        mIsDesktop = false;
        mKey = "";
        _disposedValue = false;

        // This GUID is what Menu writes into the generated Fire and FireDirect click code.
        mGuid = Server.AddEvent(this);
        mIsDesktop = Server.IsDesktop();
        // A class instance cannot pass this by ref, so it is copied into a local for the platform
        // wrappers.
        var self = this;
        if (mIsDesktop)
        {
            mGui = new MenuItemDesktop(ref self);
        }
        else
        {
            mGui = new MenuItemWeb(ref self);
        }
    }

    public MenuItem(string key) : this()
    {
        Key = key;
    }

    internal bool IsDesktop => mIsDesktop;
    internal InternalProperties _Internal => mInternal;

    public string Name => _Internal.Name ?? "";

    public MenuItemDesktop Desktop
    {
        get
        {
            if (IsDesktop)
                return (MenuItemDesktop)mGui;
            else
            {
                // Err.Raise throws, so the null return after it is not reached.
                Information.Err().Raise(-2147221503, null,
                    "Calling Property Desktop is not possible in Web Mode");
                return null;
            }
        }
    }

    public MenuItemWeb Web
    {
        get
        {
            if (!IsDesktop)
                return (MenuItemWeb)mGui;
            else
            {
                Information.Err().Raise(-2147221503, null,
                    "Calling Property Web is not possible in Desktop Mode");
                return null;
            }
        }
    }

    public string Text
    {
        get => mGui.Text;
        set => mGui.Text = value;
    }

    public string Description
    {
        // Falls back to Text, so an item 'Open' with no description reads as 'Open'.
        get => string.IsNullOrEmpty(mDescription) ? Text : mDescription;
        set => mDescription = value;
    }

    public string Guid => mGuid;

    public bool Visible => _Internal.Visible;

    public bool Enabled
    {
        get => mGui.Enabled;
        set => mGui.Enabled = value;
    }

    public bool Checked
    {
        get => mGui.Checked;
        set => mGui.Checked = value;
    }

    public MenuItems MenuItems
    {
        get
        {
            // Created on first access; until then mMenuItems stays null, and Dispose skips it.
            if (mMenuItems == null)
            {
                mMenuItems = new MenuItems(this);
            }
            return mMenuItems;
        }
    }

    public object? Tag { get => mTag; set => mTag = value; }

    public void PerformClick()
    {
        PerformClick(null);
    }

    public void PerformClick(object? sender)
    {
        try
        {
            // A cancelled operation ends silently here; any other exception goes to the caller.
            Server.RaiseThreadableEv(ClickEventHandler(), this, null, "");
        }
        catch (Autodesk.Map.IM.Exception.OperationCanceledException)
        {
        }
    }

    public event MenuItemClickEventHandler? Click;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void OnClick(object? sender, MenuItemClickEventArgs e)
    {
        try
        {
            Server.RaiseEv(Click, sender, e);
        }
        catch (Autodesk.Map.IM.Exception.OperationCanceledException)
        {
        }
    }

    internal MenuItemClickEventHandler? ClickEventHandler()
    {
        return Click;
    }

    /// <summary>
    /// The clone shares mInternal and mGui by reference, so later changes to text, state or
    /// visibility on either item show on both. Click handlers are not copied.
    /// </summary>
    public virtual MenuItem Clone()
    {
        var item = new MenuItem();
        item.mInternal = mInternal;
        item.mGui = mGui;
        item.mGui.Text = mGui.Text;
        // The GUID the new item registered in its constructor is removed and replaced by the
        // original's; mSharesGuid stops the clone's Dispose from unregistering it.
        Server.RemoveEvent(item.mGuid);
        item.mGuid = mGuid;
        item.mSharesGuid = true;
        item.mGui.Enabled = mGui.Enabled;
        item.mTag = mTag;
        return item;
    }

    public string Key { get => mKey; set => mKey = value; }
    private bool _disposedValue;

    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue)
        {
            if (disposing)
            {
                // Detaches every subscriber, so the disposed item no longer holds references to
                // the handlers.
                if (Click is not null)
                {
                    foreach (var del in Click.GetInvocationList())
                        Click -= (MenuItemClickEventHandler?)del;
                }
            }
            // Remove the event handle from the server unless it belongs to the original item.
            if (!mSharesGuid)
                Server.RemoveEvent(Guid);

            // The child collection is disposed with the item when it was ever created.
            mMenuItems?.Dispose();
        }
        _disposedValue = true;
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
