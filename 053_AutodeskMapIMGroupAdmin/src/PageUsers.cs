/*
 * Runs an administration page for database users: a sorted drop-down of users, a list of all user
 * groups, and the selected user's assigned groups in priority order. Load and Reset fill both
 * lists, and choosing a user rebuilds the assigned list from that user's group collection. The
 * buttons and double-clicks change the user behind SelectedUser() through the connection, then
 * rebuild the affected list. Creating users shares one piece of state: mLastUser, whose groups are
 * copied onto the next user created on the page. The page reports itself available only when the
 * connection is in enterprise mode.
 */
using Button = System.Windows.Forms.Button;
using ComboBox = System.Windows.Forms.ComboBox;
using GroupBox = System.Windows.Forms.GroupBox;
using Label = System.Windows.Forms.Label;
using ListBox = System.Windows.Forms.ListBox;
using Panel = System.Windows.Forms.Panel;
using User = Autodesk.Map.IM.Data.Sys.User;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Tools;
using Interaction = Microsoft.VisualBasic.Interaction;

namespace Autodesk.Map.IM.GroupAdmin
{
    /// <summary>
    /// Page class whose controls are wired to event handlers through property setters rather than
    /// in InitializeComponent.
    /// </summary>
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class PageUsers : ApplicationAdminPage
    {
        /// <summary>
        /// Disposed in Dispose when not null; InitializeComponent never assigns it, so that branch
        /// is skipped unless something else fills it.
        /// </summary>
        private global::System.ComponentModel.IContainer components;
        /// <summary>
        /// Backing fields for the controls; code reads and writes them through the properties
        /// below, whose setters move event handlers.
        /// </summary>
        private GroupBox _GroupBox1;
        private Button _ButtonCreateUser;
        private Button _ButtonCreateAdminUser;
        private Button _ButtonDropUser;
        private GroupBox _GroupBox2;
        private Label _Label3;
        private Button _ButtonDecreasePriority;
        private Button _ButtonIncreasePriority;
        private Button _ButtonRemoveUserFromGroup;
        private Button _ButtonAddUserToGroup;
        private Label _Label2;
        private ListBox _ListBoxAssignedUserGroups;
        private ListBox _ListBoxAllUserGroups;
        private Panel _Panel1;
        private Label _Label1;
        private ComboBox _ListUsers;
        private Button _ButtonResetPassword;

        /// <summary>
        /// Load and Reset are hooked before the controls exist; InitButtonImages must run after
        /// InitializeComponent, because it reads buttons that are null until then.
        /// </summary>
        public PageUsers()
        {
            Load += new global::System.EventHandler(PageUsers_Load);
            Reset += new global::System.EventHandler(PageUsers_Reset);

            // No user has been created yet, so the first user created gets no groups copied from a
            // previous one.
            mLastUser = null;

            InitializeComponent();
            InitButtonImages();
        }


        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is not null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new global::System.ComponentModel.ComponentResourceManager(typeof(PageUsers));
            this.GroupBox1 = new global::System.Windows.Forms.GroupBox();
            this.GroupBox2 = new global::System.Windows.Forms.GroupBox();
            this.ButtonDecreasePriority = new global::System.Windows.Forms.Button();
            this.ButtonIncreasePriority = new global::System.Windows.Forms.Button();
            this.ButtonRemoveUserFromGroup = new global::System.Windows.Forms.Button();
            this.ButtonAddUserToGroup = new global::System.Windows.Forms.Button();
            this.ListBoxAssignedUserGroups = new global::System.Windows.Forms.ListBox();
            this.ListBoxAllUserGroups = new global::System.Windows.Forms.ListBox();
            this.Label2 = new global::System.Windows.Forms.Label();
            this.Label3 = new global::System.Windows.Forms.Label();
            this.Panel1 = new global::System.Windows.Forms.Panel();
            this.ButtonResetPassword = new global::System.Windows.Forms.Button();
            this.ButtonDropUser = new global::System.Windows.Forms.Button();
            this.ButtonCreateAdminUser = new global::System.Windows.Forms.Button();
            this.ButtonCreateUser = new global::System.Windows.Forms.Button();
            this.ListUsers = new global::System.Windows.Forms.ComboBox();
            this.Label1 = new global::System.Windows.Forms.Label();
            this.GroupBox1.SuspendLayout();
            this.GroupBox2.SuspendLayout();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBox1
            // 
            this.GroupBox1.Controls.Add(this.GroupBox2);
            this.GroupBox1.Controls.Add(this.Panel1);
            resources.ApplyResources(this.GroupBox1, "GroupBox1");
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.TabStop = false;
            // 
            // GroupBox2
            // 
            this.GroupBox2.Controls.Add(this.ButtonDecreasePriority);
            this.GroupBox2.Controls.Add(this.ButtonIncreasePriority);
            this.GroupBox2.Controls.Add(this.ButtonRemoveUserFromGroup);
            this.GroupBox2.Controls.Add(this.ButtonAddUserToGroup);
            this.GroupBox2.Controls.Add(this.ListBoxAssignedUserGroups);
            this.GroupBox2.Controls.Add(this.ListBoxAllUserGroups);
            this.GroupBox2.Controls.Add(this.Label2);
            this.GroupBox2.Controls.Add(this.Label3);
            resources.ApplyResources(this.GroupBox2, "GroupBox2");
            this.GroupBox2.Name = "GroupBox2";
            this.GroupBox2.TabStop = false;
            // 
            // ButtonDecreasePriority
            // 
            resources.ApplyResources(this.ButtonDecreasePriority, "ButtonDecreasePriority");
            this.ButtonDecreasePriority.Name = "ButtonDecreasePriority";
            this.ButtonDecreasePriority.UseVisualStyleBackColor = true;
            // 
            // ButtonIncreasePriority
            // 
            resources.ApplyResources(this.ButtonIncreasePriority, "ButtonIncreasePriority");
            this.ButtonIncreasePriority.Name = "ButtonIncreasePriority";
            this.ButtonIncreasePriority.UseVisualStyleBackColor = true;
            // 
            // ButtonRemoveUserFromGroup
            // 
            resources.ApplyResources(this.ButtonRemoveUserFromGroup, "ButtonRemoveUserFromGroup");
            this.ButtonRemoveUserFromGroup.Name = "ButtonRemoveUserFromGroup";
            this.ButtonRemoveUserFromGroup.UseVisualStyleBackColor = true;
            // 
            // ButtonAddUserToGroup
            // 
            resources.ApplyResources(this.ButtonAddUserToGroup, "ButtonAddUserToGroup");
            this.ButtonAddUserToGroup.Name = "ButtonAddUserToGroup";
            this.ButtonAddUserToGroup.UseVisualStyleBackColor = true;
            // 
            // ListBoxAssignedUserGroups
            // 
            resources.ApplyResources(this.ListBoxAssignedUserGroups, "ListBoxAssignedUserGroups");
            this.ListBoxAssignedUserGroups.FormattingEnabled = true;
            this.ListBoxAssignedUserGroups.Name = "ListBoxAssignedUserGroups";
            this.ListBoxAssignedUserGroups.SelectionMode = global::System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // ListBoxAllUserGroups
            // 
            resources.ApplyResources(this.ListBoxAllUserGroups, "ListBoxAllUserGroups");
            this.ListBoxAllUserGroups.FormattingEnabled = true;
            this.ListBoxAllUserGroups.Name = "ListBoxAllUserGroups";
            this.ListBoxAllUserGroups.SelectionMode = global::System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // Label2
            // 
            resources.ApplyResources(this.Label2, "Label2");
            this.Label2.Name = "Label2";
            // 
            // Label3
            // 
            resources.ApplyResources(this.Label3, "Label3");
            this.Label3.Name = "Label3";
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.ButtonResetPassword);
            this.Panel1.Controls.Add(this.ButtonDropUser);
            this.Panel1.Controls.Add(this.ButtonCreateAdminUser);
            this.Panel1.Controls.Add(this.ButtonCreateUser);
            this.Panel1.Controls.Add(this.ListUsers);
            this.Panel1.Controls.Add(this.Label1);
            resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel1.Name = "Panel1";
            // 
            // ButtonResetPassword
            // 
            resources.ApplyResources(this.ButtonResetPassword, "ButtonResetPassword");
            this.ButtonResetPassword.Name = "ButtonResetPassword";
            this.ButtonResetPassword.UseVisualStyleBackColor = true;
            // 
            // ButtonDropUser
            // 
            resources.ApplyResources(this.ButtonDropUser, "ButtonDropUser");
            this.ButtonDropUser.Name = "ButtonDropUser";
            // 
            // ButtonCreateAdminUser
            //
            resources.ApplyResources(this.ButtonCreateAdminUser, "ButtonCreateAdminUser");
            this.ButtonCreateAdminUser.Name = "ButtonCreateAdminUser";
            // 
            // ButtonCreateUser
            // 
            resources.ApplyResources(this.ButtonCreateUser, "ButtonCreateUser");
            this.ButtonCreateUser.Name = "ButtonCreateUser";
            // 
            // ListUsers
            // 
            this.ListUsers.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ListUsers.FormattingEnabled = true;
            resources.ApplyResources(this.ListUsers, "ListUsers");
            this.ListUsers.Name = "ListUsers";
            this.ListUsers.Sorted = true;
            // 
            // Label1
            // 
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.Name = "Label1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.GroupBox1);
            this.Name = "PageUsers";
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox2.ResumeLayout(false);
            this.GroupBox2.PerformLayout();
            this.Panel1.ResumeLayout(false);
            this.Panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Plain wrapper with no events; the Synchronized setter locks on the page instance while
        /// assigning.
        /// </summary>
        internal virtual GroupBox GroupBox1
        {
            get
            {
                return _GroupBox1;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _GroupBox1 = value;
            }
        }

        internal virtual Button ButtonCreateUser
        {
            get
            {
                return _ButtonCreateUser;
            }

            // Unhooks Click from the old button before storing the new one and hooks it on the new
            // one, so the handler stays attached exactly once when InitializeComponent assigns the
            // button.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ButtonCreateUser != null)
                    _ButtonCreateUser.Click -= ButtonCreateUser_Click;
                _ButtonCreateUser = value;
                if (_ButtonCreateUser != null)
                    _ButtonCreateUser.Click += ButtonCreateUser_Click;
            }
        }

        internal virtual Button ButtonCreateAdminUser
        {
            get { return this._ButtonCreateAdminUser; }
            // Same pattern as ButtonCreateUser: Click follows whichever button is stored here.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (this._ButtonCreateAdminUser != null)
                    this._ButtonCreateAdminUser.Click -= this.ButtonCreateAdminUser_Click;
                this._ButtonCreateAdminUser = value;
                if (this._ButtonCreateAdminUser != null)
                    this._ButtonCreateAdminUser.Click += this.ButtonCreateAdminUser_Click;
            }
        }

        internal virtual Button ButtonDropUser
        {
            get
            {
                return _ButtonDropUser;
            }

            // Click is moved from the old button to the new one, so ButtonDropUser_Click fires
            // only for the stored button.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ButtonDropUser != null)
                    _ButtonDropUser.Click -= ButtonDropUser_Click;
                _ButtonDropUser = value;
                if (_ButtonDropUser != null)
                    _ButtonDropUser.Click += ButtonDropUser_Click;
            }
        }

        internal virtual GroupBox GroupBox2
        {
            get
            {
                return _GroupBox2;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _GroupBox2 = value;
            }
        }

        internal virtual Label Label3
        {
            get
            {
                return _Label3;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Label3 = value;
            }
        }

        /// <summary>
        /// Click is moved to the new button; ListBoxAssignedUserGroups_SelectedIndexChanged turns
        /// this button on and off.
        /// </summary>
        internal virtual Button ButtonDecreasePriority
        {
            get
            {
                return _ButtonDecreasePriority;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ButtonDecreasePriority != null)
                    _ButtonDecreasePriority.Click -= ButtonDecreasePriority_Click;
                _ButtonDecreasePriority = value;
                if (_ButtonDecreasePriority != null)
                    _ButtonDecreasePriority.Click += ButtonDecreasePriority_Click;
            }
        }

        /// <summary>
        /// Click is moved to the new button; ListBoxAssignedUserGroups_SelectedIndexChanged turns
        /// this button on and off.
        /// </summary>
        internal virtual Button ButtonIncreasePriority
        {
            get
            {
                return _ButtonIncreasePriority;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ButtonIncreasePriority != null)
                    _ButtonIncreasePriority.Click -= ButtonIncreasePriority_Click;
                _ButtonIncreasePriority = value;
                if (_ButtonIncreasePriority != null)
                    _ButtonIncreasePriority.Click += ButtonIncreasePriority_Click;
            }
        }

        /// <summary>
        /// Click is moved to the new button; the handler shares RemoveUserFromGroup with the
        /// double-click on the assigned list.
        /// </summary>
        internal virtual Button ButtonRemoveUserFromGroup
        {
            get
            {
                return _ButtonRemoveUserFromGroup;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ButtonRemoveUserFromGroup != null)
                    _ButtonRemoveUserFromGroup.Click -= ButtonRemoveUserFromGroup_Click;
                _ButtonRemoveUserFromGroup = value;
                if (_ButtonRemoveUserFromGroup != null)
                    _ButtonRemoveUserFromGroup.Click += ButtonRemoveUserFromGroup_Click;
            }
        }

        /// <summary>
        /// Click is moved to the new button; the handler shares AddUserToGroup with the
        /// double-click on the all-groups list.
        /// </summary>
        internal virtual Button ButtonAddUserToGroup
        {
            get
            {
                return _ButtonAddUserToGroup;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ButtonAddUserToGroup != null)
                    _ButtonAddUserToGroup.Click -= ButtonAddUserToGroup_Click;
                _ButtonAddUserToGroup = value;
                if (_ButtonAddUserToGroup != null)
                    _ButtonAddUserToGroup.Click += ButtonAddUserToGroup_Click;
            }
        }

        internal virtual Label Label2
        {
            get
            {
                return _Label2;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Label2 = value;
            }
        }

        internal virtual ListBox ListBoxAssignedUserGroups
        {
            get
            {
                return _ListBoxAssignedUserGroups;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Two handlers move together: a double-click removes the selected groups, and a
                // selection change refreshes the priority buttons.
                if (_ListBoxAssignedUserGroups != null)
                {
                    _ListBoxAssignedUserGroups.DoubleClick -= ListBoxAssignedUserGroups_DoubleClick;
                    _ListBoxAssignedUserGroups.SelectedIndexChanged -= ListBoxAssignedUserGroups_SelectedIndexChanged;
                }
                _ListBoxAssignedUserGroups = value;
                if (_ListBoxAssignedUserGroups != null)
                {
                    _ListBoxAssignedUserGroups.DoubleClick += ListBoxAssignedUserGroups_DoubleClick;
                    _ListBoxAssignedUserGroups.SelectedIndexChanged += ListBoxAssignedUserGroups_SelectedIndexChanged;
                }
            }
        }

        internal virtual ListBox ListBoxAllUserGroups
        {
            get
            {
                return _ListBoxAllUserGroups;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Only DoubleClick is wired here, so selecting in the all-groups list changes no
                // button state.
                if (_ListBoxAllUserGroups != null)
                    _ListBoxAllUserGroups.DoubleClick -= ListBoxAllUserGroups_DoubleClick;
                _ListBoxAllUserGroups = value;
                if (_ListBoxAllUserGroups != null)
                    _ListBoxAllUserGroups.DoubleClick += ListBoxAllUserGroups_DoubleClick;
            }
        }

        internal virtual Panel Panel1
        {
            get
            {
                return _Panel1;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel1 = value;
            }
        }

        internal virtual Label Label1
        {
            get
            {
                return _Label1;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        internal virtual ComboBox ListUsers
        {
            get
            {
                return _ListUsers;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // A change of user, including the one RefreshUserList makes by setting the index,
                // rebuilds the assigned-groups list.
                if (_ListUsers != null)
                    _ListUsers.SelectedIndexChanged -= ListUsers_SelectedIndexChanged;
                _ListUsers = value;
                if (_ListUsers != null)
                    _ListUsers.SelectedIndexChanged += ListUsers_SelectedIndexChanged;
            }
        }

        internal virtual Button ButtonResetPassword
        {
            get
            {
                return _ButtonResetPassword;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Click is moved to the new button, so ButtonResetPassword_Click fires only for
                // the stored button.
                if (_ButtonResetPassword != null)
                    _ButtonResetPassword.Click -= ButtonResetPassword_Click;
                _ButtonResetPassword = value;
                if (_ButtonResetPassword != null)
                    _ButtonResetPassword.Click += ButtonResetPassword_Click;
            }
        }

        /// <summary>
        /// Fills the users first. Setting the first index in RefreshUserList fires
        /// SelectedIndexChanged, which already fills the assigned list, so only the all-groups list
        /// is loaded afterwards.
        /// </summary>
        private void PageUsers_Load(object sender, EventArgs e)
        {
            Text = global::Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.Users;
            MenuItemText = global::Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.MenuItemUsers;
            RefreshUserList();
            RefreshUserGroupList();
        }

        /// <summary>
        /// Arrow images match the layout: right adds to the assigned list, left removes, up and
        /// down move priority.
        /// </summary>
        private void InitButtonImages()
        {
            ButtonAddUserToGroup.Image = IconAsImage.Right;
            ButtonRemoveUserFromGroup.Image = IconAsImage.Left;
            ButtonIncreasePriority.Image = IconAsImage.Up;
            ButtonDecreasePriority.Image = IconAsImage.Down;
        }

        private void ListBoxAllUserGroups_DoubleClick(object sender, EventArgs e)
        {
            AddUserToGroup();
        }

        private void ButtonAddUserToGroup_Click(object sender, EventArgs e)
        {
            AddUserToGroup();
        }

        /// <summary>
        /// Adds every selected, non-null group to the selected user and remembers the last one
        /// added. For example, selecting groups A and B adds both, and B is then highlighted in the
        /// rebuilt assigned list.
        /// </summary>
        private void AddUserToGroup()
        {
            if (ListBoxAllUserGroups.SelectedItems.Count > 0)
            {
                UserGroup userGroup = null;
                foreach (UserGroup currentUserGroup in ListBoxAllUserGroups.SelectedItems)
                {
                    if (currentUserGroup is not null)
                    {
                        SelectedUser().UserGroups.Add(currentUserGroup);
                        userGroup = currentUserGroup;
                    }
                }
                // The meta tables are reloaded once after all additions, not once per group, and
                // the list is rebuilt before SelectItem because rebuilding clears the selection.
                Application.Connection.LoadMetaTables();
                RefreshAssignedUserGroupList();
                SelectItem(userGroup);
            }
        }

        private void ButtonRemoveUserFromGroup_Click(object sender, EventArgs e)
        {
            RemoveUserFromGroup();
        }

        private void ListBoxAssignedUserGroups_DoubleClick(object sender, EventArgs e)
        {
            RemoveUserFromGroup();
        }

        /// <summary>
        /// Removes each selected group from the selected user, except the ADMIN group of the
        /// TOPOBASE user. That pair shows a message and the loop goes on with the other selected
        /// groups.
        /// </summary>
        private void RemoveUserFromGroup()
        {
            if (ListBoxAssignedUserGroups.SelectedItems.Count > 0)
            {
                foreach (UserGroup userGroup in ListBoxAssignedUserGroups.SelectedItems)
                {
                    if (userGroup is not null)
                    {
                        // The single & evaluates both name comparisons every time, and both must
                        // match exactly in upper case for the message to appear.
                        if (SelectedUser().Name == "TOPOBASE" & userGroup.Name == "ADMIN")
                        {
                            _ = Interaction.MsgBox(global::Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.UserCanNotBeMoved, MsgBoxStyle.Information, global::Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.Information);
                        }
                        else
                        {
                            SelectedUser().UserGroups.Remove(userGroup);
                        }
                    }
                }
                // As in AddUserToGroup, the meta tables are reloaded once after the loop, then the
                // assigned list is rebuilt; nothing is reselected afterwards.
                Application.Connection.LoadMetaTables();
                RefreshAssignedUserGroupList();
            }
        }

        private void ButtonCreateUser_Click(object sender, EventArgs e)
        {
            CreateUser(false);
        }

        private void ButtonCreateAdminUser_Click(object sender, EventArgs e)
        {
            CreateUser(true);
        }

        /// <summary>
        /// Shows the create-login dialog and acts only on OK. The user name is trimmed and
        /// upper-cased, while the password is kept exactly as typed, so " editor1 " becomes
        /// "EDITOR1".
        /// </summary>
        private void CreateUser(bool isAdmin)
        {
            var createUserForm = new CreateLoginUserForm(Application);
            if (createUserForm.ShowDialog() == DialogResult.OK)
            {
                string sUsername = createUserForm.TextBoxUsername.Text;
                string sPassword = createUserForm.TextBoxPassword.Text;
                sUsername = sUsername.Trim().ToUpper();
                try
                {
                    // After the add, the users collection is reset, the combo box is refilled, and
                    // the new user is found again by its upper-cased name, so the selection points
                    // at a fresh User object.
                    Application.Connection.Users.Add(sUsername, sPassword, isAdmin);
                    Application.Connection.Users.Reset();
                    RefreshUserList();
                    // Selecting the new user fires SelectedIndexChanged, which shows its groups
                    // before the groups of the previously created user are copied in.
                    ListUsers.SelectedItem = Application.Connection.Users[sUsername];
                    AddUserGroupsOfLastAddedUser();
                    // Clears any highlight in the all-groups list after the groups are copied.
                    ListBoxAllUserGroups.SelectedItems.Clear();
                }
                catch (System.Exception ex)
                {
                    // Exceptions go to the shared handler first. If it does not handle them, a
                    // duplicate name shows a message and anything else is rethrown with its stack
                    // intact.
                    if (!ex.HandleException(Application, ProductInfo.CurrentProductName))
                    {
                        if (ex is UniqueConstraintViolatedException)
                        {
                            _ = Interaction.MsgBox(global::Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.ErrorMessageUserName, MsgBoxStyle.Information, global::Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.Information);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If a user was created earlier on this page, every group it holds at this moment is added
        /// to the newly selected user. The current user is then remembered, so each new user
        /// inherits the groups of the one created just before it.
        /// </summary>
        private void AddUserGroupsOfLastAddedUser()
        {
            if (mLastUser is not null)
            {
                foreach (UserGroup userGroup in mLastUser.UserGroups)
                    SelectedUser().UserGroups.Add(userGroup);
                RefreshAssignedUserGroupList();
            }

            mLastUser = SelectedUser();
        }

        /// <summary>
        /// Rebuilds the combo box from the connection's users; Sorted keeps them in alphabetical
        /// order of their display text.
        /// </summary>
        private void RefreshUserList()
        {
            ListUsers.Items.Clear();
            foreach (User user in Application.Connection.Users)
                ListUsers.Items.Add(user);
            // Clearing the items leaves the index at -1, so this always selects the first user,
            // and the selection change rebuilds the assigned-groups list.
            if (ListUsers.SelectedIndex < 0)
                ListUsers.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns true on the first member of any group that is an admin and whose name differs
        /// from the given user. Users who belong to no group are never looked at. If the only admin
        /// found is the given user, the result is false.
        /// </summary>
        private bool AnyAdmins(User user)
        {
            foreach (UserGroup userGroup in Application.Connection.UserGroups)
            {
                foreach (User currentUser in userGroup.Users)
                {
                    if (currentUser.Name != user.Name && currentUser.IsAdmin)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Refuses to drop, in this order: the logged-in user, the TOPOBASE user, or the last
        /// admin. Only then does it ask for confirmation.
        /// </summary>
        private void ButtonDropUser_Click(object sender, EventArgs e)
        {
            if (SelectedUser().Name == Application.User.Name)
            {
                _ = Interaction.MsgBox(global::Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.YouCanNotDropYourself, MsgBoxStyle.Information, global::Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.Information);
                return;
            }

            if (SelectedUser().Name == "TOPOBASE")
            {
                _ = Interaction.MsgBox(global::Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.UserTOPOBASEcannotbedropped, MsgBoxStyle.Information, global::Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.Information);
                return;
            }

            // The check is made for the user about to be dropped, so the drop goes ahead only
            // while another admin exists.
            if (!AnyAdmins(SelectedUser()))
            {
                _ = Interaction.MsgBox(global::Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.MinimumOneAdminUserhastobeavailable);
                return;
            }

            // Any answer other than No counts as consent. The user object is formatted into the
            // question through its string form.
            if (Interaction.MsgBox(string.Format(global::Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.DeleteUserXY, SelectedUser()), MsgBoxStyle.YesNo, global::Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.DeleteUser) != MsgBoxResult.No)
            {
                // Removes the user by ID, then reloads the groups, whose member lists included
                // that user, before refilling the combo box.
                Application.Connection.Users.Remove(SelectedUser().ID);
                Application.Connection.UserGroups.Load();
                RefreshUserList();
            }
        }

        /// <summary>
        /// Upper-cases the trimmed name and checks the users collection first. Only when that fails
        /// does it fall back to a scan of group members through GetUser.
        /// </summary>
        private bool ContainsUser(string userName)
        {

            userName = userName.Trim().ToUpper();
            if (Application.Connection.Users.Contains(userName))
            {
                return true;
            }
            else if (GetUser(userName) is null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares upper-cased names, so "editor1 " matches a member named "EDITOR1". It returns
        /// the first match in group order, or null if no group contains the name.
        /// </summary>
        private User GetUser(string userName)
        {
            userName = userName.Trim().ToUpper();
            foreach (UserGroup userGroup in Application.Connection.UserGroups)
            {
                foreach (User user in userGroup.Users)
                {
                    if (user.Name.ToUpper() == userName)
                    {
                        return user;
                    }
                }
            }
            return null;
        }

        private void ListUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshAssignedUserGroupList();
        }

        /// <summary>
        /// Lists every group on the connection, whatever user is selected.
        /// </summary>
        private void RefreshUserGroupList()
        {
            ListBoxAllUserGroups.Items.Clear();
            foreach (UserGroup userGroup in Application.Connection.UserGroups)
                ListBoxAllUserGroups.Items.Add(userGroup);
        }

        /// <summary>
        /// Returns null when nothing is selected; the caller-facing methods other than
        /// RefreshAssignedUserGroupList and ButtonResetPassword_Click do not check for that.
        /// </summary>
        private User SelectedUser()
        {
            return (User)ListUsers.SelectedItem;
        }

        /// <summary>
        /// The order shown is the order of the user's group collection, which is the priority order
        /// that the up and down buttons change.
        /// </summary>
        private void RefreshAssignedUserGroupList()
        {
            ListBoxAssignedUserGroups.Items.Clear();
            if (SelectedUser() is not null)
            {
                foreach (UserGroup userGroup in SelectedUser().UserGroups)
                    ListBoxAssignedUserGroups.Items.Add(userGroup);
            }
        }

        /// <summary>
        /// Works only on the first selected group even when several are selected. The list is
        /// rebuilt and the group is reselected so that repeated clicks keep moving it.
        /// </summary>
        private void ButtonIncreasePriority_Click(object sender, EventArgs e)
        {
            if (ListBoxAssignedUserGroups.SelectedItems.Count > 0)
            {
                var userGroup = (UserGroup)ListBoxAssignedUserGroups.SelectedItem;
                SelectedUser().UserGroups.IncreasePriority(userGroup);
                RefreshAssignedUserGroupList();
                SelectItem(userGroup);
            }
        }

        /// <summary>
        /// Mirror of ButtonIncreasePriority_Click, moving the first selected group down one place.
        /// </summary>
        private void ButtonDecreasePriority_Click(object sender, EventArgs e)
        {
            if (ListBoxAssignedUserGroups.SelectedItems.Count > 0)
            {
                var userGroup = (UserGroup)ListBoxAssignedUserGroups.SelectedItem;
                SelectedUser().UserGroups.DecreasePriority(userGroup);
                RefreshAssignedUserGroupList();
                SelectItem(userGroup);
            }
        }

        /// <summary>
        /// First tries to select the same object. If the rebuilt list holds different instances, it
        /// falls back to the first item with the same ID. A null group selects nothing.
        /// </summary>
        private void SelectItem(UserGroup userGroup)
        {
            if (userGroup is not null)
            {
                ListBoxAssignedUserGroups.SelectedItem = userGroup;
                if (ListBoxAssignedUserGroups.SelectedItem is null)
                {
                    foreach (UserGroup cUserGroup in ListBoxAssignedUserGroups.Items)
                    {
                        if (cUserGroup.ID == userGroup.ID)
                        {
                            ListBoxAssignedUserGroups.SelectedItem = cUserGroup;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The last user created on this page, whose groups AddUserGroupsOfLastAddedUser copies
        /// onto the next created user; it is never cleared.
        /// </summary>
        private User mLastUser = null;

        /// <summary>
        /// The page is offered only when the connection reports enterprise mode.
        /// </summary>
        public override bool IsPlugInAvailable
        {
            get
            {
                return Application.Connection.Identifier.EnterpriseMode;
            }
        }

        /// <summary>
        /// Reloads the groups first, then the users; the user refresh also rebuilds the
        /// assigned-groups list through the selection change.
        /// </summary>
        private void PageUsers_Reset(object sender, EventArgs e)
        {
            RefreshUserGroupList();
            RefreshUserList();
        }

        /// <summary>
        /// Up is enabled unless the first item or nothing is selected, and down unless the last
        /// item is selected. With 3 items and index 2, up is on and down is off; with index -1, up
        /// is off and down is on because -1 &lt; 2.
        /// </summary>
        private void ListBoxAssignedUserGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            ButtonIncreasePriority.Enabled = (ListBoxAssignedUserGroups.SelectedIndex > 0);
            ButtonDecreasePriority.Enabled = (ListBoxAssignedUserGroups.SelectedIndex < (ListBoxAssignedUserGroups.Items.Count - 1));
        }

        /// <summary>
        /// Asks for a new password for the selected user, checked by the same validator as user
        /// creation, and writes it with Update. Nothing happens when no user is selected or the box
        /// is cancelled.
        /// </summary>
        private void ButtonResetPassword_Click(object sender, EventArgs e)
        {
            var user = SelectedUser();
            if (user is not null)
            {
                var validator = new CreateLoginUserForm.PasswordValidator(Application.Connection);
                // The maximum length comes from the PASSWORD attribute of TB_USER; a missing
                // length becomes 0 through ?? default.
                int pwdMaxValue = Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(Application.Connection, "TB_USER", "PASSWORD").GetMaxLength() ?? default;
                // The input box is bound to the validator's Password property by name, so the
                // accepted text is read back from validator.Password rather than from the box.
                if (global::Autodesk.Map.IM.Forms.Desktop.Interaction.InputBox(global::Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.PleaseEnterNewPassword, global::Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.ResetPassword, "", pwdMaxValue, validator, ReflectionUtilities.GetPropertyName((CreateLoginUserForm.UserAndPasswordValidator userPasswdVal) => userPasswdVal.Password)) != DialogResult.Cancel)
                {
                    string newPasswd = validator.Password;

                    // A failure to save goes to the shared exception handler, and anything it does
                    // not handle is rethrown.
                    try
                    {
                        user.Password = newPasswd;
                        user.Update();
                    }
                    catch (System.Exception ex)
                    {
                        if (!ex.HandleException(Application, ProductInfo.CurrentProductName))
                        {
                            throw;
                        }
                    }
                }
            }
        }
    }
}
