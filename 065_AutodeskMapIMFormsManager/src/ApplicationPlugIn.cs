/*
 * Adds a recent-workspaces list, an open-workspace command and administrator entry points to the
 * host application, driven by the plug-in's lifecycle events. The constructor builds the menu
 * objects and subscribes to InitMenus, InitComplete and Unload. InitMenus places a separator and
 * four numbered items in the Tools menu, and also in the workspace admin menu for administrators,
 * then hooks WorkspaceOpened. InitComplete loads up to four names from per-user settings and shows
 * them, and Unload writes them back. mRecentList holds names newest first,
 * recentWorkspaceMenuItems holds the matching menu items, and RefreshRecentList maps the first
 * onto the second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Manager.My.Resources;
using Autodesk.Map.IM.Settings;
using Microsoft.VisualBasic.CompilerServices;
using Operators = Microsoft.VisualBasic.CompilerServices.Operators;

namespace Autodesk.Map.IM.Forms.Manager;

public class ApplicationPlugIn : Autodesk.Map.IM.Forms.ApplicationPlugIn
{
    [AccessedThroughProperty("tbbAdministrator")]
    private ToolBarButton _tbbAdministrator;

    [AccessedThroughProperty("mnuRemoveWorkspace")]
    private MenuItem _mnuRemoveWorkspace;

    [AccessedThroughProperty("mnuSeparator1")]
    private MenuItem _mnuSeparator1;

    [AccessedThroughProperty("mnuSeparator2")]
    private MenuItem _mnuSeparator2;

    [AccessedThroughProperty("mnuSeparator3")]
    private MenuItem _mnuSeparator3;

    [AccessedThroughProperty("mnuWorkspace")]
    private Menu _mnuWorkspace;

    [AccessedThroughProperty("mnuRecentWorkspaceItem1")]
    private MenuItem _mnuRecentWorkspaceItem1;

    [AccessedThroughProperty("mnuRecentWorkspaceItem2")]
    private MenuItem _mnuRecentWorkspaceItem2;

    [AccessedThroughProperty("mnuRecentWorkspaceItem3")]
    private MenuItem _mnuRecentWorkspaceItem3;

    [AccessedThroughProperty("mnuRecentWorkspaceItem4")]
    private MenuItem _mnuRecentWorkspaceItem4;

    [AccessedThroughProperty("mnuRecentWorkspaceSeparator")]
    private MenuItem _mnuRecentWorkspaceSeparator;

    [AccessedThroughProperty("mnuImportExport")]
    private MenuItem _mnuImportExport;

    [AccessedThroughProperty("mnuAdministrator")]
    private MenuItem _mnuAdministrator;

    private WorkspaceManager mManager;

    /// <summary>
    /// Workspace names as strings, newest first; AddToRecentList keeps each name at most once, and
    /// only the first four are ever shown.
    /// </summary>
    private ArrayList mRecentList;

    /// <summary>
    /// Index 0 is the separator and indexes 1 to 4 are the numbered items; it stays empty when
    /// InitMenus skips the menu setup, which makes RefreshRecentList show nothing.
    /// </summary>
    private List<MenuItem> recentWorkspaceMenuItems;

    [AccessedThroughProperty("mApplication")]
    private Application _mApplication;

    [AccessedThroughProperty("mShowOpenWorkspaceDialogCommand")]
    private CommandItem _mShowOpenWorkspaceDialogCommand;

    /// <summary>
    /// The setter detaches the click handler from the previous button before attaching it to the
    /// new one, so replacing the button moves the handler instead of leaving it on both.
    /// </summary>
    public virtual ToolBarButton tbbAdministrator
    {
        get
        {
            return _tbbAdministrator;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler eventHandler = tbbAdministrator_Click;
            if (_tbbAdministrator != null)
            {
                _tbbAdministrator.Click -= eventHandler;
            }

            _tbbAdministrator = value;
            if (_tbbAdministrator != null)
            {
                _tbbAdministrator.Click += eventHandler;
            }
        }
    }

    public virtual MenuItem mnuRemoveWorkspace
    {
        get
        {
            return _mnuRemoveWorkspace;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _mnuRemoveWorkspace = value;
        }
    }

    public virtual MenuItem mnuSeparator1
    {
        get
        {
            return _mnuSeparator1;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _mnuSeparator1 = value;
        }
    }

    public virtual MenuItem mnuSeparator2
    {
        get
        {
            return _mnuSeparator2;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _mnuSeparator2 = value;
        }
    }

    public virtual MenuItem mnuSeparator3
    {
        get
        {
            return _mnuSeparator3;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _mnuSeparator3 = value;
        }
    }

    /// <summary>
    /// Holds the Menu built in the constructor until InitMenus replaces it with the host's Tools
    /// menu.
    /// </summary>
    public virtual Menu mnuWorkspace
    {
        get
        {
            return _mnuWorkspace;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _mnuWorkspace = value;
        }
    }

    public virtual MenuItem mnuRecentWorkspaceItem1
    {
        get
        {
            return _mnuRecentWorkspaceItem1;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _mnuRecentWorkspaceItem1 = value;
        }
    }

    public virtual MenuItem mnuRecentWorkspaceItem2
    {
        get
        {
            return _mnuRecentWorkspaceItem2;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _mnuRecentWorkspaceItem2 = value;
        }
    }

    public virtual MenuItem mnuRecentWorkspaceItem3
    {
        get
        {
            return _mnuRecentWorkspaceItem3;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _mnuRecentWorkspaceItem3 = value;
        }
    }

    public virtual MenuItem mnuRecentWorkspaceItem4
    {
        get
        {
            return _mnuRecentWorkspaceItem4;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _mnuRecentWorkspaceItem4 = value;
        }
    }

    public virtual MenuItem mnuRecentWorkspaceSeparator
    {
        get
        {
            return _mnuRecentWorkspaceSeparator;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _mnuRecentWorkspaceSeparator = value;
        }
    }

    public virtual MenuItem mnuImportExport
    {
        get
        {
            return _mnuImportExport;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _mnuImportExport = value;
        }
    }

    /// <summary>
    /// Same detach-then-attach pattern as tbbAdministrator, so only the current menu item raises
    /// mnuAdministrator_Click.
    /// </summary>
    public virtual MenuItem mnuAdministrator
    {
        get
        {
            return _mnuAdministrator;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            Events.MenuItemClickEventHandler menuItemClickEventHandler = mnuAdministrator_Click;
            if (_mnuAdministrator != null)
            {
                _mnuAdministrator.Click -= menuItemClickEventHandler;
            }

            _mnuAdministrator = value;
            if (_mnuAdministrator != null)
            {
                _mnuAdministrator.Click += menuItemClickEventHandler;
            }
        }
    }

    private Application mApplication
    {
        get
        {
            return _mApplication;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _mApplication = value;
        }
    }

    /// <summary>
    /// Attaching Execute here means the command registered in InitComplete runs
    /// mShowOpenWorkspaceDialogCommand_Execute.
    /// </summary>
    private CommandItem mShowOpenWorkspaceDialogCommand
    {
        get
        {
            return _mShowOpenWorkspaceDialogCommand;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            Events.CommandEventHandler commandEventHandler = mShowOpenWorkspaceDialogCommand_Execute;
            if (_mShowOpenWorkspaceDialogCommand != null)
            {
                _mShowOpenWorkspaceDialogCommand.Execute -= commandEventHandler;
            }

            _mShowOpenWorkspaceDialogCommand = value;
            if (_mShowOpenWorkspaceDialogCommand != null)
            {
                _mShowOpenWorkspaceDialogCommand.Execute += commandEventHandler;
            }
        }
    }

    /// <summary>
    /// Assignments go through the properties rather than the backing fields so that the setters
    /// wire the click and execute handlers.
    /// </summary>
    public ApplicationPlugIn()
    {
        InitMenus += new Events.MenusEventHandler(ApplicationPlugIn_InitMenus);
        InitToolBars += new Events.ToolBarsEventHandler(ApplicationPlugIn_InitToolBars);
        InitComplete += new EventHandler(ApplicationPlugIn_InitComplete);
        Unload += new EventHandler(ApplicationPlugIn_Unload);
        tbbAdministrator = new ToolBarButton();
        mnuRemoveWorkspace = new MenuItem();
        mnuSeparator1 = new MenuItem();
        mnuSeparator2 = new MenuItem();
        mnuSeparator3 = new MenuItem();
        mnuWorkspace = new Menu();
        mnuRecentWorkspaceItem1 = new MenuItem();
        mnuRecentWorkspaceItem2 = new MenuItem();
        mnuRecentWorkspaceItem3 = new MenuItem();
        mnuRecentWorkspaceItem4 = new MenuItem();
        mnuRecentWorkspaceSeparator = new MenuItem();
        mnuImportExport = new MenuItem();
        mnuAdministrator = new MenuItem();
        mRecentList = new ArrayList();
        recentWorkspaceMenuItems = new List<MenuItem>();
        mShowOpenWorkspaceDialogCommand = new CommandItem();
    }

    private void ApplicationPlugIn_InitMenus(object sender, Events.MenusEventArgs e)
    {
        mApplication = base.Application;
        mManager = new WorkspaceManager(base.Application);
        // The recent-workspace menu is built only when the running product is not FDU and the
        // application is not embedded.
        if (Config.Product.FDU != ProductInfo.CurrentlyRunning && !(mApplication is EmbeddedApplication))
        {
            mnuWorkspace = e.Menus.Item(ApplicationMenuType.Tools);
            recentWorkspaceMenuItems.Add(mnuRecentWorkspaceSeparator);
            recentWorkspaceMenuItems.Add(mnuRecentWorkspaceItem1);
            recentWorkspaceMenuItems.Add(mnuRecentWorkspaceItem2);
            recentWorkspaceMenuItems.Add(mnuRecentWorkspaceItem3);
            recentWorkspaceMenuItems.Add(mnuRecentWorkspaceItem4);
            int index = 0;
            // The test compares the value before the increment, so the body runs for indexes 0 to
            // 4 and the loop exits after index 4; the items get the keys "-", "1", "2", "3" and
            // "4".
            do
            {
                if (index == 0)
                {
                    mnuWorkspace.MenuItems.AddDynamic(recentWorkspaceMenuItems[index], "-");
                }
                else
                {
                    mnuWorkspace.MenuItems.AddDynamic(recentWorkspaceMenuItems[index], index.ToString());
                    recentWorkspaceMenuItems[index].Click += OpenRecentWorkspace_Click;
                }
            }
            while (index++ != 4);
            // For administrators the same MenuItem objects are also added to the workspace admin
            // menu, so one Visible or Text change in RefreshRecentList affects both menus.
            if (base.Application.User.IsAdmin)
            {
                Menu menu = e.Menus.Item(ApplicationMenuType.WorkspaceAdmin);
                foreach (MenuItem recentWorkspaceMenuItem in recentWorkspaceMenuItems)
                {
                    menu.MenuItems.Add(recentWorkspaceMenuItem);
                }
            }

            base.Application.WorkspaceOpened += WorkspaceOpened;
        }
    }

    private void ApplicationPlugIn_InitToolBars(object sender, Events.ToolBarsEventArgs e)
    {
    }

    /// <summary>
    /// RefreshRecentList depends on recentWorkspaceMenuItems filled by InitMenus; the command name
    /// registered here is how other code can ask for the open-workspace dialog.
    /// </summary>
    private void ApplicationPlugIn_InitComplete(object sender, EventArgs e)
    {
        ReadRecentList();
        RefreshRecentList();
        base.Application.Commands.Add(mShowOpenWorkspaceDialogCommand, "ShowOpenWorkspaceDialog");
    }

    /// <summary>
    /// Detaches the handlers attached in InitMenus, then persists the list, so the names opened in
    /// this session are written only at unload.
    /// </summary>
    private void ApplicationPlugIn_Unload(object sender, EventArgs e)
    {
        if (base.Application != null)
        {
            base.Application.WorkspaceOpened -= WorkspaceOpened;
        }

        foreach (MenuItem recentWorkspaceMenuItem in recentWorkspaceMenuItems)
        {
            recentWorkspaceMenuItem.Click -= OpenRecentWorkspace_Click;
        }

        SaveRecentList();
    }

    /// <summary>
    /// Removing before inserting moves an existing name to the front instead of duplicating it:
    /// with [A, B, C], opening B gives [B, A, C].
    /// </summary>
    private void AddToRecentList(string workspaceName)
    {
        mRecentList.Remove(workspaceName);
        mRecentList.Insert(0, workspaceName);
        RefreshRecentList();
    }

    /// <summary>
    /// Appends to mRecentList without clearing it, so it belongs in a single call at InitComplete.
    /// </summary>
    private void ReadRecentList()
    {
        string workspaceName = default;
        int slot = 1;
        do
        {
            workspaceName = ((SettingsBase)base.Application.Settings).ReadString("MANAGEMENT", "RECENT_" + Conversions.ToString(slot), Dependency.CurrentUser);
            // CompareString against "" is greater than zero for any non-empty name, so blank slots
            // are skipped and gaps close up: RECENT_1=A, RECENT_2 empty, RECENT_3=C reads as [A,
            // C].
            if (Operators.CompareString(workspaceName, "", TextCompare: false) > 0)
            {
                mRecentList.Add(workspaceName);
            }
        }
        while (slot++ != 4);
    }

    /// <summary>
    /// Keys are written in list order, so RECENT_1 always holds the newest name.
    /// </summary>
    private void SaveRecentList()
    {
        string workspaceName = default;
        int slot = 0;
        // With two names, RECENT_1 and RECENT_2 are written, slot ends at 2, and the loop below
        // blanks RECENT_3 and RECENT_4.
        foreach (object mRecent in mRecentList)
        {
            workspaceName = Conversions.ToString(mRecent);
            slot++;
            base.Application.Settings.Write("MANAGEMENT", "RECENT_" + Conversions.ToString(slot), Dependency.CurrentUser, workspaceName);
        }

        // slot now points past the last written key; the remaining keys up to RECENT_4 are blanked
        // so entries from an earlier, longer list do not come back on the next read.
        slot++;
        for (int i = slot; i <= 4; i++)
        {
            base.Application.Settings.Write("MANAGEMENT", "RECENT_" + Conversions.ToString(i), Dependency.CurrentUser, "");
        }
    }

    /// <summary>
    /// Same FDU check as InitMenus; the embedded case is covered because recentWorkspaceMenuItems
    /// is empty, which makes shownCount -1.
    /// </summary>
    private void RefreshRecentList()
    {
        if (Config.Product.FDU != ProductInfo.CurrentlyRunning)
        {
            int shownCount = mRecentList.Count;
            // Caps the count at the number of numbered items: with six names, shownCount becomes 4
            // and the two oldest are not shown.
            if (shownCount > recentWorkspaceMenuItems.Count - 1)
            {
                shownCount = recentWorkspaceMenuItems.Count - 1;
            }

            foreach (MenuItem recentWorkspaceMenuItem in recentWorkspaceMenuItems)
            {
                // Hiding everything first makes items left over from a longer or cleared list
                // disappear.
                recentWorkspaceMenuItem.Desktop.Visible = false;
            }

            if (shownCount > 0)
            {
                // The loop runs to shownCount inclusive because index 0 is the separator and indexes
                // 1..shownCount are workspace items; with three names, items 0 to 3 become visible.
                for (int i = 0; i <= shownCount; i++)
                {
                    MenuItem menuItem = recentWorkspaceMenuItems[i];
                    menuItem.Desktop.Visible = true;
                    if (i != 0)
                    {
                        // The "n name" format is what OpenRecentWorkspace_Click parses back, so
                        // the two must change together.
                        menuItem.Text = $"{i} {mRecentList[i - 1]}";
                        menuItem.Desktop.Text = menuItem.Text;
                    }
                }
            }
        }
    }

    private void OpenRecentWorkspace_Click(object sender, Events.MenuItemClickEventArgs e)
    {
        string text = ((MenuItem)sender).Text;
        // Drops everything up to the first space, so "2 Water Network" yields "Water Network";
        // with no space IndexOf gives -1 and the whole text is kept.
        text = text.Substring(checked(text.IndexOf(" ", StringComparison.Ordinal) + 1));
        // The name is checked against the connection's workspaces first, so a deleted or renamed
        // workspace produces a message instead of an open attempt.
        if (!base.Application.Connection.Workspaces.Contains(text))
        {
            base.Application.MessageBox(string.Format(Resources.FailedToOpenWorkspace, text));
        }
        else
        {
            OpenWorkspace(text);
        }
    }

    /// <summary>
    /// Empties only the in-memory list; the stored keys are blanked when SaveRecentList runs at
    /// unload.
    /// </summary>
    private void ClearRecentList_Click(object sender, EventArgs e)
    {
        mRecentList.Clear();
        RefreshRecentList();
    }

    private void mShowOpenWorkspaceDialogCommand_Execute(object sender, Events.CommandEventArgs e)
    {
        OpenWorkspace();
    }

    /// <summary>
    /// Any result other than OK, or OK with no selection, leaves the current workspace untouched.
    /// </summary>
    public void OpenWorkspace()
    {
        OpenWorkspaceForm openWorkspaceForm = new(base.Application);
        if (openWorkspaceForm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
        {
            return;
        }

        Workspace selectedWorkspace = openWorkspaceForm.SelectedWorkspace;
        if (selectedWorkspace != null)
        {
            OpenWorkspace(selectedWorkspace);
        }
    }

    private bool OpenWorkspace(Workspace workspace)
    {
        return base.Application.OpenWorkspace(workspace);
    }

    private bool OpenWorkspace(string workspaceName)
    {
        return base.Application.OpenWorkspace(workspaceName);
    }

    /// <summary>
    /// The list is updated from this event rather than from the OpenWorkspace overloads, so it
    /// records workspaces opened by any route that raises WorkspaceOpened.
    /// </summary>
    private void WorkspaceOpened(object sender, EventArgs e)
    {
        if (base.Application.Workspace != null)
        {
            AddToRecentList(base.Application.Workspace.Name);
        }
    }

    private void mnuAdministrator_Click(object sender, Events.MenuItemClickEventArgs e)
    {
        base.Application.ShowAdminDialog();
    }

    private void tbbAdministrator_Click(object sender, EventArgs e)
    {
        base.Application.ShowAdminDialog();
    }

    /// <summary>
    /// Opens the administration dialog with an empty first argument and the workspace admin page
    /// named by its type string.
    /// </summary>
    private void WorkspaceEdit()
    {
        base.Application.ShowAdminDialog("", "Autodesk.Map.IM.Forms.Manager.WorkspaceAdminPage");
    }
}
