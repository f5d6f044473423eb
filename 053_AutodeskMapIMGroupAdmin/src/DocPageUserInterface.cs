/*
 * Lets an administrator edit, per user group, a document's menus, toolbars, forms, fly-ins,
 * feature container profiles and toolbar commands, with one editor on each tab. On first
 * activation every editor receives the page's Document and the group list is filled. Choosing a
 * group or a tab first saves all editors, then hands the selected group only to the editor on the
 * visible tab. Reset saves and reloads the group list and closing saves, but both do nothing until
 * first activation has set mIsInited.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.GroupAdmin.My.Resources;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.GroupAdmin;

public partial class DocPageUserInterface : DocumentAdminPage
{
    public DocPageUserInterface()
    {
        Load += DocPageUserInterface_Load;
        ActivatedFirstTime += DocPageUserInterface_ActivatedFirstTime;
        Reset += DocPageUserInterface_Reset;
        Closing += DocPageUserInterface_Closing;
        mIsInited = false;
        InitializeComponent();
    }

    /// <summary>
    /// Set only on first activation; Reset and Closing check it so Save is not run on editors
    /// before they have been given the Document.
    /// </summary>
    private bool mIsInited;

    private void DocPageUserInterface_Load(object sender, EventArgs e)
    {
        Text = Resources.UserInterface;
        MenuItemText = Resources.MenuItemUserInterfaceDocument;
    }

    private void ButtonHelp_Click(object sender, EventArgs e)
    {
        Application.ShowHelp(Resources.help_DocPageUserInterface);
    }

    private void DocPageUserInterface_ActivatedFirstTime(object sender, EventArgs e)
    {
        mIsInited = true;
        // Every editor gets the Document before RefreshUserGroupList runs, because selecting the
        // first group there calls RefreshTab, which saves all editors and sets a group on the
        // visible one.
        CtrlMenuBasis.Document = Document;
        CtrlMenuSingle.Document = Document;
        CtrlToolbars.Document = Document;
        CtrlFlyIns.Document = Document;
        CtrlForms.Document = Document;
        FeatureContainerProfilesAdministrator1.Document = Document;
        TbCommandsAdministrator.Document = Document;
        RefreshUserGroupList();
    }

    private void DocPageUserInterface_Reset(object sender, EventArgs e)
    {
        if (mIsInited)
        {
            // Pending edits are written before the list is rebuilt, since rebuilding reselects the
            // first group and replaces the visible editor's group.
            Save();
            RefreshUserGroupList();
        }
    }

    private void RefreshUserGroupList()
    {
        ListUserGroup.Items.Clear();
        foreach (UserGroup oGroup in Application.Connection.UserGroups)
            ListUserGroup.Items.Add(oGroup);
        // Clearing the items resets the index to -1, so this always raises SelectedIndexChanged,
        // which pushes the first group into the current tab. With no groups none is selected.
        if (ListUserGroup.Items.Count > 0)
            ListUserGroup.SelectedIndex = 0;

        // in normal Mode, user group can't be changed
        if (!Document.Connection.EnterpriseMode)
        {
            // The disabled list still shows the first group, so outside enterprise mode only that
            // group can be edited.
            ListUserGroup.Enabled = false;
        }
    }

    private void ListUserGroup_SelectedIndexChanged(object sender, EventArgs e)
    {
        RefreshTab();
    }

    private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
    {
        RefreshTab();
    }

    /// <summary>
    /// Saving first writes pending edits for the previous group or tab before any editor gets a new
    /// group; with no group selected it stops after saving.
    /// </summary>
    private void RefreshTab()
    {
        Save();
        if (ListUserGroup.SelectedItem == null)
            return;
        // Only the visible editor gets the group; editors on hidden tabs keep their last group
        // until their tab is selected again.
        if (ReferenceEquals(tabFeatureContainers.SelectedTab, TabPageMenuBasis))
        {
            CtrlMenuBasis.UserGroup = (UserGroup)ListUserGroup.SelectedItem;
        }
        else if (ReferenceEquals(tabFeatureContainers.SelectedTab, TabPageMenuSingle))
        {
            CtrlMenuSingle.UserGroup = (UserGroup)ListUserGroup.SelectedItem;
        }
        else if (ReferenceEquals(tabFeatureContainers.SelectedTab, TabPageToolbars))
        {
            CtrlToolbars.UserGroup = (UserGroup)ListUserGroup.SelectedItem;
        }
        else if (ReferenceEquals(tabFeatureContainers.SelectedTab, TabPageForms))
        {
            CtrlForms.UserGroup = (UserGroup)ListUserGroup.SelectedItem;
        }
        else if (ReferenceEquals(tabFeatureContainers.SelectedTab, TabPageFlyIns))
        {
            CtrlFlyIns.UserGroup = (UserGroup)ListUserGroup.SelectedItem;
        }
        else if (ReferenceEquals(tabFeatureContainers.SelectedTab, TabFeatureContainerProfiles))
        {
            FeatureContainerProfilesAdministrator1.UserGroup = (UserGroup)ListUserGroup.SelectedItem;
        }
        else if (ReferenceEquals(tabFeatureContainers.SelectedTab, TabTBCommands))
        {
            TbCommandsAdministrator.UserGroup = (UserGroup)ListUserGroup.SelectedItem;
        }
    }

    /// <summary>
    /// Runs for all seven editors whichever tab is visible, so it also reaches editors that have
    /// not yet been given a user group.
    /// </summary>
    private void Save()
    {
        CtrlMenuBasis.Save();
        CtrlMenuSingle.Save();
        CtrlToolbars.Save();
        CtrlForms.Save();
        CtrlFlyIns.Save();
        FeatureContainerProfilesAdministrator1.Save();
        TbCommandsAdministrator.Save();
    }

    private void DocPageUserInterface_Closing(object sender, CancelEventArgs e)
    {
        if (mIsInited)
        {
            Save();
        }
    }

    private void FeatureContainerProfilesAdministrator1_VisibleChanged(object sender, EventArgs e)
    {
    }
}
