/*
 * Runs an administration page for user groups, which is offered only when the connection is in
 * enterprise mode. A drop-down lists every group, and the two list boxes show the workspaces
 * assigned to the chosen group next to all workspace names read from TB_WORKSPACE. Reset or the
 * removal of a workspace calls Init. Init refills the group list, and selecting the first group
 * fills the assigned list through SelectedIndexChanged; it then fills the full list. The name in
 * mSelectedUsergroup is the shared state that add, remove and delete look up. Creating a group
 * goes through a nested validator whose attribute rejects names that already exist.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.ImageResources.Desktop;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Config;
using System.Linq;
using System.Windows.Forms;
using static Autodesk.Map.IM.Forms.Extensions;

namespace Autodesk.Map.IM.GroupAdmin
{
    public class PageUserGroups : ApplicationAdminPage
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.ListBox Lst_AllProjects;
        internal System.Windows.Forms.ListBox Lst_UserGroupProjects;
        internal System.Windows.Forms.Button cmb_AddProjectToUserGroup;
        internal System.Windows.Forms.Button cmb_RemoveProjectFromUserGroup;
        internal System.Windows.Forms.GroupBox GroupBox1;
        internal System.Windows.Forms.GroupBox GroupMain;
        internal System.Windows.Forms.Panel Panel1;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.Button ButtonHelp;
        internal System.Windows.Forms.ComboBox ListUserGroups;
        internal System.Windows.Forms.Label LabelCurrentUserGroup2;
        internal System.Windows.Forms.Label Label4;
        internal System.Windows.Forms.Button ButtonUserGroupDelete;
        internal System.Windows.Forms.Button ButtonUserGroupCreate;
        /// <summary>
        /// Name of the group picked in the drop-down, or empty before any selection. Add, remove
        /// and delete resolve the group through this name, and if the lookup finds no group, add
        /// and remove do nothing.
        /// </summary>
        private string mSelectedUsergroup;
        private bool mSelfRefresh;

        public PageUserGroups()
        {
            // Load sets the captions and subscribes to workspace removal; Reset repopulates both
            // lists through Init.
            Load += new EventHandler(PageUserGroups_Load);
            Reset += new EventHandler(PageUserGroups_Reset);
            mSelectedUsergroup = "";
            mSelfRefresh = false;
            InitializeComponent();
            // Must follow InitializeComponent, because the two move buttons are created there.
            InitButtonImage();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PageUserGroups));
            Lst_AllProjects = new System.Windows.Forms.ListBox();
            Lst_UserGroupProjects = new System.Windows.Forms.ListBox();
            cmb_AddProjectToUserGroup = new System.Windows.Forms.Button();
            cmb_RemoveProjectFromUserGroup = new System.Windows.Forms.Button();
            GroupBox1 = new System.Windows.Forms.GroupBox();
            LabelCurrentUserGroup2 = new System.Windows.Forms.Label();
            Label4 = new System.Windows.Forms.Label();
            GroupMain = new System.Windows.Forms.GroupBox();
            Panel1 = new System.Windows.Forms.Panel();
            ButtonUserGroupDelete = new System.Windows.Forms.Button();
            ButtonUserGroupCreate = new System.Windows.Forms.Button();
            Label1 = new System.Windows.Forms.Label();
            ButtonHelp = new System.Windows.Forms.Button();
            ListUserGroups = new System.Windows.Forms.ComboBox();
            GroupBox1.SuspendLayout();
            GroupMain.SuspendLayout();
            Panel1.SuspendLayout();
            SuspendLayout();
            // 
            // Lst_AllProjects
            // 
            resources.ApplyResources(Lst_AllProjects, "Lst_AllProjects");
            Lst_AllProjects.Name = "Lst_AllProjects";
            Lst_AllProjects.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            Lst_AllProjects.Sorted = true;
            Lst_AllProjects.DoubleClick += new EventHandler(Lst_AllProjects_DoubleClick);
            // 
            // Lst_UserGroupProjects
            // 
            resources.ApplyResources(Lst_UserGroupProjects, "Lst_UserGroupProjects");
            Lst_UserGroupProjects.Name = "Lst_UserGroupProjects";
            Lst_UserGroupProjects.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            Lst_UserGroupProjects.Sorted = true;
            Lst_UserGroupProjects.DoubleClick += new EventHandler(Lst_UserGroupProjects_DoubleClick);
            // 
            // cmb_AddProjectToUserGroup
            // 
            cmb_AddProjectToUserGroup.BackColor = SystemColors.Control;
            resources.ApplyResources(cmb_AddProjectToUserGroup, "cmb_AddProjectToUserGroup");
            cmb_AddProjectToUserGroup.Name = "cmb_AddProjectToUserGroup";
            cmb_AddProjectToUserGroup.UseVisualStyleBackColor = true;
            cmb_AddProjectToUserGroup.Click += new EventHandler(cmb_AddProjectToUserGroup_Click);
            // 
            // cmb_RemoveProjectFromUserGroup
            // 
            cmb_RemoveProjectFromUserGroup.BackColor = SystemColors.Control;
            resources.ApplyResources(cmb_RemoveProjectFromUserGroup, "cmb_RemoveProjectFromUserGroup");
            cmb_RemoveProjectFromUserGroup.Name = "cmb_RemoveProjectFromUserGroup";
            cmb_RemoveProjectFromUserGroup.UseVisualStyleBackColor = true;
            cmb_RemoveProjectFromUserGroup.Click += new EventHandler(cmb_RemoveProjectFromUserGroup_Click);
            // 
            // GroupBox1
            // 
            GroupBox1.Controls.Add(Lst_UserGroupProjects);
            GroupBox1.Controls.Add(Lst_AllProjects);
            GroupBox1.Controls.Add(cmb_RemoveProjectFromUserGroup);
            GroupBox1.Controls.Add(cmb_AddProjectToUserGroup);
            GroupBox1.Controls.Add(Label4);
            GroupBox1.Controls.Add(LabelCurrentUserGroup2);
            resources.ApplyResources(GroupBox1, "GroupBox1");
            GroupBox1.Name = "GroupBox1";
            GroupBox1.TabStop = false;
            // 
            // LabelCurrentUserGroup2
            // 
            resources.ApplyResources(LabelCurrentUserGroup2, "LabelCurrentUserGroup2");
            LabelCurrentUserGroup2.Name = "LabelCurrentUserGroup2";
            // 
            // Label4
            // 
            resources.ApplyResources(Label4, "Label4");
            Label4.Name = "Label4";
            // 
            // GroupMain
            // 
            GroupMain.Controls.Add(GroupBox1);
            GroupMain.Controls.Add(Panel1);
            resources.ApplyResources(GroupMain, "GroupMain");
            GroupMain.Name = "GroupMain";
            GroupMain.TabStop = false;
            // 
            // Panel1
            // 
            Panel1.Controls.Add(ButtonUserGroupDelete);
            Panel1.Controls.Add(ButtonUserGroupCreate);
            Panel1.Controls.Add(Label1);
            Panel1.Controls.Add(ButtonHelp);
            Panel1.Controls.Add(ListUserGroups);
            resources.ApplyResources(Panel1, "Panel1");
            Panel1.Name = "Panel1";
            // 
            // ButtonUserGroupDelete
            // 
            resources.ApplyResources(ButtonUserGroupDelete, "ButtonUserGroupDelete");
            ButtonUserGroupDelete.Name = "ButtonUserGroupDelete";
            ButtonUserGroupDelete.UseVisualStyleBackColor = true;
            ButtonUserGroupDelete.Click += new EventHandler(ButtonUserGroupDelete_Click);
            // 
            // ButtonUserGroupCreate
            // 
            resources.ApplyResources(ButtonUserGroupCreate, "ButtonUserGroupCreate");
            ButtonUserGroupCreate.Name = "ButtonUserGroupCreate";
            ButtonUserGroupCreate.UseVisualStyleBackColor = true;
            ButtonUserGroupCreate.Click += new EventHandler(ButtonUserGroupCreate_Click);
            // 
            // Label1
            // 
            resources.ApplyResources(Label1, "Label1");
            Label1.Name = "Label1";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            ButtonHelp.Click += new EventHandler(ButtonHelp_Click);
            // 
            // ListUserGroups
            // 
            ListUserGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ListUserGroups.FormattingEnabled = true;
            resources.ApplyResources(ListUserGroups, "ListUserGroups");
            ListUserGroups.Name = "ListUserGroups";
            ListUserGroups.SelectedIndexChanged += new EventHandler(ListUserGroups_SelectedIndexChanged);
            // 
            // PageUserGroups
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new SizeF(96f, 96f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(GroupMain);
            Name = "PageUserGroups";
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            GroupMain.ResumeLayout(false);
            Panel1.ResumeLayout(false);
            Panel1.PerformLayout();
            ResumeLayout(false);
        }

        private void PageUserGroups_Load(Object sender, EventArgs e)
        {
            Text = My.Resources.Resources.Usergroups;
            MenuItemText = My.Resources.Resources.MenuItemUserGroups;
            // When a workspace is removed from the connection, the whole page is rebuilt, so
            // neither list keeps showing it.
            this.Application.Connection.Workspaces.Removed += new Autodesk.Map.IM.Events.WorkspaceEventHandler(this.WorkspaceRemoved);
        }

        private void WorkspaceRemoved(Object sender, EventArgs e)
        {
            Init();
        }

        private void PageUserGroups_Reset(Object sender, EventArgs e)
        {
            Init();
        }

        private void InitButtonImage()
        {
            cmb_AddProjectToUserGroup.Image = IconAsImage.Right;
            cmb_RemoveProjectFromUserGroup.Image = IconAsImage.Left;
        }

        private void Init()
        {
            // Order matters: the group list selects its first entry, which fills the
            // assigned-workspace list through SelectedIndexChanged, and only then is the full
            // workspace list loaded.
            FillUserGroupList();
            ShowAllWorkspaces();
        }

        private void FillUserGroupList()
        {
            // Clearing resets SelectedIndex to -1, so the assignment of 0 below always raises
            // SelectedIndexChanged, even when the same group was selected before.
            ListUserGroups.Items.Clear();
            foreach (UserGroup userGroup in this.Application.Connection.UserGroups)
                ListUserGroups.Items.Add(userGroup.Name);
            // Assumes the connection has at least one group; on an empty combo box, setting index
            // 0 throws ArgumentOutOfRangeException.
            ListUserGroups.SelectedIndex = 0;
        }

        private void ListUserGroups_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // CompareString in SelectUsergroup treats a null item the same as an empty string, so
            // a cleared selection reaches the empty-name branch.
            SelectUsergroup(Conversions.ToString(ListUserGroups.SelectedItem));
        }

        private void SelectUsergroup(string userGroupName)
        {
            // The name is stored even when it is empty, but the panel and the lists are refreshed
            // only for a non-empty name.
            mSelectedUsergroup = userGroupName;
            if (Operators.CompareString(userGroupName, "", false) != 0)
            {
                GroupMain.Visible = true;
                LabelCurrentUserGroup2.Text = string.Format(My.Resources.Resources.WorkspacesFor, userGroupName);
                ShowUserGroupWorkspaces();
            }
        }

        private void ShowUserGroupWorkspaces()
        {
            // If no group has this name, the assigned list is not cleared and keeps its previous
            // entries.
            UserGroup userGroup = this.Application.Connection.UserGroups[mSelectedUsergroup];
            if (userGroup != null)
            {
                Lst_UserGroupProjects.Items.Clear();
                foreach (UserGroupWorkspace userGroupWorkspace in userGroup.Workspaces)
                {
                    // Assignments whose Workspace is not resolved on the connection are skipped,
                    // so the group can hold more assignments than this list shows.
                    if (userGroupWorkspace.Workspace != null)
                    {
                        Lst_UserGroupProjects.Items.Add(userGroupWorkspace.Workspace.Name);
                    }
                }
            }
        }

        private void cmb_AddProjectToUserGroup_Click(Object sender, EventArgs e)
        {
            AddWorkspaceToUserGroup();
        }

        private void Lst_AllProjects_DoubleClick(Object sender, EventArgs e)
        {
            AddWorkspaceToUserGroup();
        }

        private void AddWorkspaceToUserGroup()
        {
            // For each selected name, the code adds an assignment only if the group does not
            // already have one, so adding the same workspace twice has no effect.
            if (Lst_AllProjects.SelectedItems.Count != 0)
            {
                UserGroup userGroup = this.Application.Connection.UserGroups[mSelectedUsergroup];
                if (userGroup != null)
                {
                    foreach (var workspaceName in Lst_AllProjects.SelectedItems)
                    {
                        string workspaceNameStr = Conversions.ToString(workspaceName);
                        var mWs = this.Application.Connection.Workspaces[workspaceNameStr];
                        // The full list comes straight from TB_WORKSPACE, so a name may be missing
                        // from the connection's Workspaces collection. In that case the ID is read
                        // from the table by a case-insensitive name match, and a row count in
                        // TB_USERGROUP_WORKSPACE stands in for the in-memory duplicate check.
                        if (mWs == null)
                        {
                            string wsID = this.Application.ConnectionTools.StrValue("select id from TB_WORKSPACE where upper(name)='" + workspaceNameStr.ToUpper().ToSQLValue() + "'");
                            if (this.Application.ConnectionTools.LngValue("select count(*) from TB_USERGROUP_WORKSPACE where USERGROUP_ID='" + userGroup.ID.ToString() + "' and WORKSPACE_ID='" + wsID + "'") == 0L)
                            {
                                this.Application.Connection.UserGroupWorkspaces.Add(userGroup.ID, new Guid(wsID));
                                // After a direct insert, both collections are reloaded so that the
                                // new assignment and its workspace can be seen through
                                // userGroup.Workspaces.
                                this.Application.Connection.Workspaces.Load();
                                this.Application.Connection.UserGroupWorkspaces.Load();
                            }
                        }
                        else
                        {
                            // Loaded workspaces use the in-memory collection, and Contains
                            // prevents a second assignment.
                            if (!userGroup.Workspaces.Contains(mWs))
                                userGroup.Workspaces.Add(userGroup.ID, mWs.ID);
                        }
                    }
                    // Refreshed once after the loop rather than once per item.
                    ShowUserGroupWorkspaces();
                }
            }
        }

        private void cmb_RemoveProjectFromUserGroup_Click(Object sender, EventArgs e)
        {
            RemoveWorkspaceFromUserGroup();
        }

        private void Lst_UserGroupProjects_DoubleClick(Object sender, EventArgs e)
        {
            RemoveWorkspaceFromUserGroup();
        }

        private void RemoveWorkspaceFromUserGroup()
        {
            // The workspace ID is resolved the same two ways as when adding: from the loaded
            // collection, or else from TB_WORKSPACE by its upper-cased name.
            if (Lst_UserGroupProjects.SelectedItems.Count != 0)
            {
                UserGroup userGroup = this.Application.Connection.UserGroups[mSelectedUsergroup];
                if (userGroup != null && Lst_UserGroupProjects.SelectedItems != null && Lst_UserGroupProjects.SelectedItems.Count > 0)
                {
                    foreach (var workspaceName in Lst_UserGroupProjects.SelectedItems)
                    {
                        string workspaceNameStr = Conversions.ToString(workspaceName);
                        var mWs = this.Application.Connection.Workspaces[workspaceNameStr];
                        string guidAsString;
                        if (mWs != null)
                        {
                            var guid = mWs.ID;
                            guidAsString = guid.ToString();
                        }
                        else
                        {
                            guidAsString = this.Application.ConnectionTools.StrValue("select id from TB_WORKSPACE where upper(name)='" + workspaceNameStr.ToUpper().ToSQLValue() + "'");
                        }

                        // Find UserGroupWorkspace
                        UserGroupWorkspace userGroupWorkspace = null;
                        // IDs are matched by their string forms, case-sensitively because
                        // CompareString is called with TextCompare false. Only the first matching
                        // assignment is removed, and a name with no match is silently skipped.
                        foreach (UserGroupWorkspace mUGW in userGroup.Workspaces)
                        {
                            var id = mUGW.WorkspaceID;
                            if (Operators.CompareString(id.ToString(), guidAsString, false) == 0)
                            {
                                userGroupWorkspace = mUGW;
                                break;
                            }
                        }

                        // Remove
                        if (userGroupWorkspace != null)
                        {
                            // Items are removed from the group's collection, not from the list box
                            // being iterated, so the loop over SelectedItems stays valid until the
                            // refresh below.
                            userGroup.Workspaces.Remove(userGroupWorkspace);
                        }
                    }
                    ShowUserGroupWorkspaces();
                }
            }
        }

        private void ShowAllWorkspaces()
        {
            Lst_AllProjects.Items.Clear();
            RecordReader mRR = new RecordReader(this.Application.Connection);
            // Reads every name from the table rather than from the connection's collection, which
            // is why the add and remove paths need their database fallback.
            mRR.Open("select name from TB_WORKSPACE order by name");
            while (mRR.Read())
                Lst_AllProjects.Items.Add(mRR.StrValue("Name"));
            mRR.Close();
            // The first workspace is preselected only when the table has rows, so an empty table
            // leaves nothing selected.
            if (Lst_AllProjects.Items.Count > 0)
                Lst_AllProjects.SelectedIndex = 0;
        }

        private void ButtonUserGroupCreate_Click(Object sender, EventArgs e)
        {
            string userGroupName;
            UserGroupValidator userGroupValidator = new UserGroupValidator(this.Application.Connection);
            // The length limit comes from the validation metadata of UserGroup.Name.
            // GetValueOrDefault turns a missing limit into 0, so the nullable always has a value
            // when .Value is read below.
            int? groupNameMaxLength = Data.DataValidation.AttributeCache.GetAttribute(this.Application.Connection, typeof(UserGroup), ReflectionUtilities.GetPropertyName<UserGroup, string>(ctrl => ctrl.Name)).GetMaxLength().GetValueOrDefault();
            // The input box is bound to the validator's UserGroupName property, so each edit runs
            // the name rules, including the duplicate check. Cancel leaves without changes.
            if (Autodesk.Map.IM.Forms.Desktop.Interaction.InputBox(My.Resources.Resources.NameOfTheNewUsergroup, My.Resources.Resources.CreateNewUsergroup, "", groupNameMaxLength.Value, userGroupValidator, ReflectionUtilities.GetPropertyName<UserGroupValidator, string>(userGroupVal => userGroupVal.UserGroupName), false) == DialogResult.Cancel)
                return;
            userGroupName = userGroupValidator.UserGroupName;
            // Normalized the same way as in the duplicate check. For example, " water " becomes
            // "WATER" and is compared and stored in that form.
            userGroupName = userGroupName.Trim().ToUpper();
            try
            {
                this.Application.Connection.UserGroups.Add(userGroupName, "");
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                System.Exception ex2 = ex;
                // If HandleException reports that the error was handled, execution continues and
                // the list is refreshed; otherwise the original exception is rethrown.
                if (!ex2.HandleException(this.Application, ProductInfo.CurrentProductName))
                    throw;
                ProjectData.ClearProjectError();
            }
            FillUserGroupList();
            // Selecting the new name raises SelectedIndexChanged, which shows its (empty)
            // workspace list.
            ListUserGroups.SelectedItem = userGroupName;
        }

        private void ButtonUserGroupDelete_Click(Object sender, EventArgs e)
        {
            string userGroupName = mSelectedUsergroup;
            // A case-sensitive match on "ADMIN" blocks deletion of that group before any lookup.
            if (Operators.CompareString(userGroupName, "ADMIN", false) == 0)
            {
                Microsoft.VisualBasic.Interaction.MsgBox(My.Resources.Resources.GroupAdminCanNotBeDeleted, MsgBoxStyle.ApplicationModal, My.Resources.Resources.Information);
                return;
            }
            UserGroup userGroup = this.Application.Connection.UserGroups[userGroupName];
            // Groups that still have users are refused, so only empty groups can be removed.
            if (userGroup.Users.Count > 0)
            {
                Microsoft.VisualBasic.Interaction.MsgBox(My.Resources.Resources.OnlyUsergroupsWithoutUsersCanBeDeleted, MsgBoxStyle.ApplicationModal, My.Resources.Resources.Information);
                return;
            }
            // Any answer other than No deletes the group, and Init then selects the first
            // remaining group.
            if (Microsoft.VisualBasic.Interaction.MsgBox(string.Format(My.Resources.Resources.DeleteUsergroup, userGroupName), MsgBoxStyle.YesNo, My.Resources.Resources.Information) != MsgBoxResult.No)
            {
                this.Application.Connection.UserGroups.Remove(userGroupName);
                Init();
            }
        }

        private void ButtonHelp_Click(Object sender, EventArgs e)
        {
            this.Application.ShowHelp(My.Resources.Resources.help_PageUserGroups);
        }

        public override Boolean IsPlugInAvailable
        {
            get
            {
                // The page is available only when the connection is in enterprise mode.
                return this.Application.Connection.Identifier.EnterpriseMode;
            }
        }

        /// <summary>
        /// Acts as the data source for the creation input box. It exposes the connection through
        /// IExposeConnection so that rules can reach the existing groups.
        /// </summary>
        internal class UserGroupValidator : ValidationBaseNotify, IExposeConnection
        {
            private Autodesk.Map.IM.Data.Provider.Connection mConnection;
            private string mUserGroupName;

            public UserGroupValidator(Autodesk.Map.IM.Data.Provider.Connection connection)
            {
                if (connection == null)
                {
                    throw new ArgumentNullException("connection");
                }

                mConnection = connection;
            }

            /// <summary>
            /// The first attribute applies the rules declared for UserGroup.Name, and the second
            /// adds the duplicate-name check defined below.
            /// </summary>
            [UnderlyingLayerValidationRuleAttribute(typeof(UserGroup), "Name")]
            [UserGroupContainsValidationAttribute()]
            public string UserGroupName
            {
                get
                {
                    return mUserGroupName;

                }
                set
                {
                    mUserGroupName = value;
                    // The property name is obtained from an expression rather than a literal, so
                    // the notification stays tied to this property.
                    NotifyAndValidate(ReflectionUtilities.GetPropertyName<UserGroupValidator, string>(userGroupVal => userGroupVal.UserGroupName));
                }
            }

            public Autodesk.Map.IM.Data.Provider.Connection Connection
            {
                get
                {
                    return mConnection;
                }
            }

        }

        /// <summary>
        /// Reports an error when the typed name, once normalized, matches an existing group.
        /// </summary>
        internal class UserGroupContainsValidationAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
        {

            private WeakReference _TargetInstance = default;

            public UserGroupContainsValidationAttribute()
            {
                // Rules are not cached, because each created delegate captures the specific
                // validator held in TargetInstance at creation time.
                CanValidationRulesBeCached = false;
            }

            public WeakReference TargetInstance
            {
                get
                {
                    return _TargetInstance;
                }
                set
                {
                    _TargetInstance = value;
                }
            }

            protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(Autodesk.Map.IM.Tools.DataValidation.Reflection.PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
            {
                // The target is read once here; the returned delegate reads the name again each
                // time it runs, so it sees the current input.
                var userGroupValidator = TargetInstance.Target as UserGroupValidator;
                return (sender, e) =>
                {
                    string userGroupName = userGroupValidator.UserGroupName;
                    // A null or empty name passes this rule.
                    if (string.IsNullOrEmpty(userGroupName))
                    {
                        e.IsValid = true;
                        return;
                    }
                    userGroupName = userGroupName.Trim().ToUpper();
                    var connection = userGroupValidator.Connection as SysConnection;
                    // Connections that are not a SysConnection cannot list groups, so the name
                    // passes.
                    if (connection == null)
                    {
                        e.IsValid = true;
                        return;
                    }
                    // Check if this name already exists
                    if (connection.UserGroups.Contains(userGroupName))
                    {
                        e.ErrorMessage = string.Format(My.Resources.Resources.UsergroupAlreadyExists, userGroupName);
                        e.IsValid = false;
                        return;
                    }
                    else
                    {
                        e.IsValid = true;
                    }
                };
            }

        }

    }
}
