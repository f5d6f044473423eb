/*
 * An admin page where the user picks a user group and edits that group's menu, toolbars and TB
 * commands on three tabs. On first activation it gives the application to the three editor
 * controls and fills the group list. Choosing a group or switching tabs saves all three editors,
 * then loads the selected group into the editor on the current tab only. Reset and unload also
 * save, but only after first activation has set the init flag. The page is offered as a plug-in
 * only when the connection reports enterprise mode.
 */
using Label = System.Windows.Forms.Label;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms.UserControls.TBCommandsContainer;
using Autodesk.Map.IM.Forms.Desktop;
using System.Windows.Forms;

using Microsoft.VisualBasic;

namespace Autodesk.Map.IM.GroupAdmin
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class PageUserInterface : ApplicationAdminPage
    {

        public PageUserInterface() : base()
        {
            // The lifecycle handlers are attached before the designer builds the controls, so the
            // handlers that use them run only once the base page raises these events.
            Load += PageUserInterface_Load;
            ActivatedFirstTime += PageUserInterface_ActivatedFirstTime;
            Reset += PageUserInterface_Reset;
            Unload += PageUserInterface_Unload;

            // UI: init
            mIsInited = false;

            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        // Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// These backing fields are reached through the properties below, whose setters hook or
        /// unhook the event handlers.
        /// </summary>
        private TabControl _TabControl;
        private Button _ButtonHelp;
        private ComboBox _ListUserGroup;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PageUserInterface));
            TabPageMenu = new TabPage();
            CtrlMenu = new AppMenuControl();
            TabPageToolbars = new TabPage();
            CtrlToolbars = new AppToolbarControl();
            GroupBoxUserInterface = new GroupBox();
            TabControl = new TabControl();
            TabTBCommands = new TabPage();
            TbCommandsAdministrator = new TBCommandsAdministrator();
            PanelTop = new Panel();
            ButtonHelp = new Button();
            LabelUsergroup = new Label();
            ListUserGroup = new ComboBox();
            TabPageMenu.SuspendLayout();
            TabPageToolbars.SuspendLayout();
            GroupBoxUserInterface.SuspendLayout();
            TabControl.SuspendLayout();
            TabTBCommands.SuspendLayout();
            PanelTop.SuspendLayout();
            SuspendLayout();
            // 
            // TabPageMenu
            // 
            TabPageMenu.Controls.Add(CtrlMenu);
            resources.ApplyResources(TabPageMenu, "TabPageMenu");
            TabPageMenu.Name = "TabPageMenu";
            TabPageMenu.UseVisualStyleBackColor = true;
            // 
            // CtrlMenu
            // 
            resources.ApplyResources(CtrlMenu, "CtrlMenu");
            CtrlMenu.Name = "CtrlMenu";
            // 
            // TabPageToolbars
            // 
            TabPageToolbars.Controls.Add(CtrlToolbars);
            resources.ApplyResources(TabPageToolbars, "TabPageToolbars");
            TabPageToolbars.Name = "TabPageToolbars";
            TabPageToolbars.UseVisualStyleBackColor = true;
            // 
            // CtrlToolbars
            // 
            resources.ApplyResources(CtrlToolbars, "CtrlToolbars");
            CtrlToolbars.Name = "CtrlToolbars";
            // 
            // GroupBoxUserInterface
            // 
            GroupBoxUserInterface.Controls.Add(TabControl);
            GroupBoxUserInterface.Controls.Add(PanelTop);
            resources.ApplyResources(GroupBoxUserInterface, "GroupBoxUserInterface");
            GroupBoxUserInterface.Name = "GroupBoxUserInterface";
            GroupBoxUserInterface.TabStop = false;
            // 
            // TabControl
            // 
            TabControl.Controls.Add(TabPageMenu);
            TabControl.Controls.Add(TabPageToolbars);
            TabControl.Controls.Add(TabTBCommands);
            resources.ApplyResources(TabControl, "TabControl");
            TabControl.Name = "TabControl";
            TabControl.SelectedIndex = 0;
            // 
            // TabTBCommands
            // 
            TabTBCommands.Controls.Add(TbCommandsAdministrator);
            resources.ApplyResources(TabTBCommands, "TabTBCommands");
            TabTBCommands.Name = "TabTBCommands";
            TabTBCommands.UseVisualStyleBackColor = true;
            // 
            // TbCommandsAdministrator
            // 
            resources.ApplyResources(TbCommandsAdministrator, "TbCommandsAdministrator");
            TbCommandsAdministrator.Name = "TbCommandsAdministrator";
            // 
            // PanelTop
            // 
            PanelTop.Controls.Add(ButtonHelp);
            PanelTop.Controls.Add(LabelUsergroup);
            PanelTop.Controls.Add(ListUserGroup);
            resources.ApplyResources(PanelTop, "PanelTop");
            PanelTop.Name = "PanelTop";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // LabelUsergroup
            // 
            resources.ApplyResources(LabelUsergroup, "LabelUsergroup");
            LabelUsergroup.Name = "LabelUsergroup";
            // 
            // ListUserGroup
            // 
            ListUserGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            ListUserGroup.FormattingEnabled = true;
            resources.ApplyResources(ListUserGroup, "ListUserGroup");
            ListUserGroup.Name = "ListUserGroup";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(GroupBoxUserInterface);
            Name = "PageUserInterface";
            TabPageMenu.ResumeLayout(false);
            TabPageToolbars.ResumeLayout(false);
            GroupBoxUserInterface.ResumeLayout(false);
            TabControl.ResumeLayout(false);
            TabTBCommands.ResumeLayout(false);
            PanelTop.ResumeLayout(false);
            PanelTop.PerformLayout();
            ResumeLayout(false);
        }

        internal virtual TabPage TabPageMenu { get; set; }
        internal virtual TabPage TabPageToolbars { get; set; }
        internal virtual GroupBox GroupBoxUserInterface { get; set; }
        /// <summary>
        /// InitializeComponent assigns the tab control through this property, and the setter
        /// attaches the tab-change handler.
        /// </summary>
        internal virtual TabControl TabControl
        {
            get
            {
                return _TabControl;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The handler is detached from the previous control before the new one is stored,
                // so a replaced control no longer calls RefreshTab. A null value just clears the
                // field.
                EventHandler handler = TabControl_SelectedIndexChanged;
                TabControl control = _TabControl;
                if (control is not null)
                {
                    control.SelectedIndexChanged -= handler;
                }

                _TabControl = value;
                control = _TabControl;
                if (control is not null)
                {
                    control.SelectedIndexChanged += handler;
                }
            }
        }

        internal virtual Panel PanelTop { get; set; }
        internal virtual Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same rewiring as TabControl, here for the help button's Click event.
                EventHandler handler = ButtonHelp_Click;
                Button control = _ButtonHelp;
                if (control is not null)
                {
                    control.Click -= handler;
                }

                _ButtonHelp = value;
                control = _ButtonHelp;
                if (control is not null)
                {
                    control.Click += handler;
                }
            }
        }
        internal virtual Label LabelUsergroup { get; set; }
        internal virtual ComboBox ListUserGroup
        {
            get
            {
                return _ListUserGroup;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same rewiring for the group list, so selecting a group drives RefreshTab.
                EventHandler handler = ListUserGroup_SelectedIndexChanged;
                ComboBox control = _ListUserGroup;
                if (control is not null)
                {
                    control.SelectedIndexChanged -= handler;
                }

                _ListUserGroup = value;
                control = _ListUserGroup;
                if (control is not null)
                {
                    control.SelectedIndexChanged += handler;
                }
            }
        }
        internal virtual AppMenuControl CtrlMenu { get; set; }
        internal virtual AppToolbarControl CtrlToolbars { get; set; }
        internal virtual TabPage TabTBCommands { get; set; }
        internal virtual TBCommandsAdministrator TbCommandsAdministrator { get; set; }
        /// <summary>
        /// Stays false until first activation. Reset and Unload check it so Save never runs before
        /// the editors have been given an Application.
        /// </summary>
        private bool mIsInited;

        private void PageUserInterface_Load(object sender, EventArgs e)
        {
            // Caption and menu text come from localized resources when the page loads.
            Text = My.Resources.Resources.UserInterface;
            MenuItemText = My.Resources.Resources.MenuItemUserInterfaceApplication;
        }
        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            // Opens the help topic named by the resource string for this page.
            Application.ShowHelp(My.Resources.Resources.help_PageUserInterface);
        }

        /// <summary>
        /// Control (re-)initialization after splash.
        /// </summary>
        private void PageUserInterface_ActivatedFirstTime(object sender, EventArgs e)
        {
            // the control is now inited
            mIsInited = true;

            // Initialization of controls
            CtrlMenu.Application = Application;
            CtrlToolbars.Application = Application;
            TbCommandsAdministrator.Application = Application;
            // This must come after the Application assignments above, because filling the list
            // selects a group and loads it into an editor.
            RefreshUserGroupList();
        }

        /// <summary>
        /// Saves the modified data.
        /// </summary>
        private void PageUserInterface_Reset(object sender, EventArgs e)
        {
            // A reset that arrives before first activation does nothing.
            if (mIsInited)
            {
                // Pending edits are saved before the list is rebuilt and the first group is
                // reselected, so they are not dropped.
                Save();
                RefreshUserGroupList();
            }
        }
        /// <summary>
        /// Saves the modified data.
        /// </summary>
        private void PageUserInterface_Unload(object sender, Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
        {
            // Unload only saves. The cancel arguments are not touched, so this handler never
            // cancels unloading.
            if (mIsInited)
            {
                Save();
            }
        }

        private void RefreshUserGroupList()
        {
            ListUserGroup.Items.Clear();
            // Each item is the UserGroup object itself, in the order the connection returns them,
            // so RefreshTab can cast SelectedItem back to UserGroup.
            foreach (UserGroup userGroup in Application.Connection.UserGroups)
                ListUserGroup.Items.Add(userGroup);
            // Setting the index raises ListUserGroup_SelectedIndexChanged, which saves and loads
            // the first group into the current tab. With an empty list no group is selected.
            if (ListUserGroup.Items.Count > 0)
                ListUserGroup.SelectedIndex = 0;
        }

        /// <summary>
        /// Reacts to change in the combobox index.
        /// </summary>
        private void ListUserGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshTab();
        }

        /// <summary>
        /// Reacts to change in the selected tab.
        /// </summary>
        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshTab();
        }

        /// <summary>
        /// All three editors are saved first, so edits made for the previous group or tab are kept.
        /// Then only the editor on the visible tab receives the selected group. Example: with group
        /// A shown on Menu, choosing B saves A's edits and loads B into CtrlMenu, while
        /// CtrlToolbars keeps its last group until its tab is opened. If nothing is selected, the
        /// cast of a null SelectedItem passes null to the editor.
        /// </summary>
        private void RefreshTab()
        {
            Save();
            if (TabControl.SelectedTab == TabPageMenu)
                CtrlMenu.UserGroup = (UserGroup)ListUserGroup.SelectedItem;
            else if (TabControl.SelectedTab == TabPageToolbars)
                CtrlToolbars.UserGroup = (UserGroup)ListUserGroup.SelectedItem;
            else if (TabControl.SelectedTab == TabTBCommands)
                TbCommandsAdministrator.UserGroup = (UserGroup)ListUserGroup.SelectedItem;
        }

        /// <summary>
        /// Saves the changes made in the controls.
        /// </summary>
        private void Save()
        {
            // Every editor is saved on each call, whichever tab is visible.
            CtrlMenu.Save();
            CtrlToolbars.Save();
            TbCommandsAdministrator.Save();
        }

        public override bool IsPlugInAvailable
        {
            get
            {
                // The connection is cast to the concrete provider Connection to read its
                // Identifier. The cast throws InvalidCastException if the connection is of another
                // type.
                return ((Autodesk.Map.IM.Data.Provider.Connection)Application.Connection).Identifier.EnterpriseMode;
            }
        }
    }
}
