/*
 * Builds the Security Administrator window: a tree of the Security object's roles on the left and
 * an access panel on the right that appears only for a selected guest user. The tree is rebuilt
 * from scratch at construction and whenever the roles raise Refreshed. Changing the selection or
 * closing the window first asks whether to drop unsaved changes in the access panel. Status events
 * from the Security object drive the label and progress bar until the form closes and its handlers
 * are removed.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Security.Events;
using Autodesk.Map.IM.Security.Properties;

namespace Autodesk.Map.IM.Security.UI.Win32;

/// <summary>
/// The Security Administrator's main window, opened by <see cref="SecurityAdmin.ShowDialog"/> once
/// the login has passed: the roles of the security model, each with its data users and guest
/// users, and the access of the selected guest user.
/// </summary>
internal class SecurityAdminDialog : Form
{
    /// <summary>
    /// Supplies the roles for the tree and the status events; its handlers are added in the
    /// constructor and removed in OnFormClosed.
    /// </summary>
    private readonly Security _Security;
    private readonly TreeView treeViewRoles = new TreeView();
    private readonly AccessControl accessControl = new AccessControl();
    private readonly StatusStrip statusStrip = new StatusStrip();
    private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
    private readonly ToolStripProgressBar statusProgress = new ToolStripProgressBar();

    public SecurityAdminDialog(Security security)
    {
        _Security = security ?? throw new ArgumentNullException(nameof(security));

        this.Text = ProductInfo.CurrentProductName;
        this.Width = 800;
        this.Height = 560;
        this.StartPosition = FormStartPosition.CenterScreen;

        var split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 260 };
        treeViewRoles.Dock = DockStyle.Fill;
        treeViewRoles.HideSelection = false;
        treeViewRoles.BeforeSelect += treeViewRoles_BeforeSelect;
        treeViewRoles.AfterSelect += treeViewRoles_AfterSelect;
        split.Panel1.Controls.Add(treeViewRoles);
        accessControl.Dock = DockStyle.Fill;
        // Stays hidden until a guest user node is selected, and ConfirmDiscardChanges never
        // prompts while it is hidden.
        accessControl.Visible = false;
        split.Panel2.Controls.Add(accessControl);

        statusStrip.Items.Add(statusLabel);
        statusStrip.Items.Add(statusProgress);
        this.Controls.Add(split);
        this.Controls.Add(statusStrip);

        // These subscriptions keep the Security object holding a reference to the dialog until
        // OnFormClosed removes them.
        _Security.UpdateStatus += Security_UpdateStatus;
        _Security.Roles.Refreshed += Roles_Refreshed;
        FillTree();
    }

    /// <summary>
    /// The roles as shown: one node a role, with a data users node and a guest users node below it.
    /// </summary>
    internal TreeView RolesTree
    {
        get { return treeViewRoles; }
    }

    internal void FillTree()
    {
        treeViewRoles.BeginUpdate();
        // BeginUpdate and EndUpdate suppress repainting while every node is dropped and added
        // again.
        treeViewRoles.Nodes.Clear();
        foreach (Role role in _Security.Roles)
        {
            TreeNode roleNode = treeViewRoles.Nodes.Add(role.Name);
            // AfterSelect reads the Tag back, and only a GuestUser tag opens the access panel; the
            // data users and guest users group nodes carry no Tag.
            roleNode.Tag = role;

            TreeNode dataUsersNode = roleNode.Nodes.Add(Resources.DataUsers);
            foreach (DataUser dataUser in role.DataUsers)
            {
                dataUsersNode.Nodes.Add(dataUser.Name).Tag = dataUser;
            }

            TreeNode guestUsersNode = roleNode.Nodes.Add(Resources.GuestUsers);
            foreach (GuestUser guestUser in role.GuestUsers)
            {
                guestUsersNode.Nodes.Add(guestUser.Name).Tag = guestUser;
            }
        }
        treeViewRoles.EndUpdate();
        // Runs after every rebuild, including those started by Roles_Refreshed.
        SecurityAdmin.ShowErrors(_Security);
    }

    private void Roles_Refreshed(object sender, EventArgs e)
    {
        FillTree();
    }

    /// <summary>
    /// Leaving a guest user whose password change is not saved asks first; No keeps the selection.
    /// </summary>
    private void treeViewRoles_BeforeSelect(object sender, TreeViewCancelEventArgs e)
    {
        // A cancelled selection never reaches AfterSelect, so the panel keeps its unsaved user.
        e.Cancel = !ConfirmDiscardChanges();
    }

    private void treeViewRoles_AfterSelect(object sender, TreeViewEventArgs e)
    {
        // Role nodes, data user nodes and the two group nodes all give null here, which hides the
        // panel.
        GuestUser guestUser = e.Node?.Tag as GuestUser;
        accessControl.Visible = guestUser != null;
        if (guestUser != null)
        {
            // The panel is pointed at the new user before RefreshData is called.
            accessControl.GuestUser = guestUser;
            accessControl.RefreshData();
        }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Answering No cancels the close and leaves the form open.
        if (!ConfirmDiscardChanges())
        {
            e.Cancel = true;
        }
        base.OnFormClosing(e);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        _Security.UpdateStatus -= Security_UpdateStatus;
        _Security.Roles.Refreshed -= Roles_Refreshed;
        base.OnFormClosed(e);
    }

    private bool ConfirmDiscardChanges()
    {
        // With the panel hidden or nothing pending, the action goes ahead without a prompt.
        if (!accessControl.Visible || !accessControl.HasPendingChanges())
        {
            return true;
        }
        return TaskDialog.Show(this, Resources.MsgboxCloseWithoutSavingText, Resources.MsgboxCloseWithoutSavingTitle,
            TaskDialogButtons.YesNo, TaskDialogIcons.Warning, (string)null) == TaskDialogResult.Yes;
    }

    private void Security_UpdateStatus(object sender, StatusEventArgs e)
    {
        statusLabel.Text = e.Message;
        // A negative maximum becomes 0, and the value is then held within 0 to Maximum: with
        // MaximumValue 100, CurrentValue 150 shows 100 and -5 shows 0, a range the progress bar
        // accepts.
        statusProgress.Maximum = System.Math.Max(e.MaximumValue, 0);
        statusProgress.Value = System.Math.Max(0, System.Math.Min(e.CurrentValue, statusProgress.Maximum));
    }
}
