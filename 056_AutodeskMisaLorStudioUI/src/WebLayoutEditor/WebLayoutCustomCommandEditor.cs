/*
 * Edits the commands of a web layout. A command list sits on the left and a settings area on the
 * right. Choosing a command in the list runs UpdateCommandInfo, which fills the settings panel,
 * shows the matching parameter panels and enables or disables the action combo and the toolbar and
 * menu items. Setting WebLayout pushes the layout into two child panels and hands its CommandSet
 * to Commands, whose setter unhooks and rehooks the layout and action-combo handlers around the
 * swap. The add menus are built once from the static basic and custom reference lists. Picking a
 * new action replaces the selected command through the CommandHandler, and the list filter is
 * mirrored in a combo box and kept in preferences.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using OSGeo.MisaLor;

using Autodesk.MisaLor.Studio.Load.Serializer;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// A <see cref="UserControl"/> which is used to edit all custom commands
    /// on a <see cref="WebLayout"/>. It allows the addition of new commands
    /// as well as editing the behaviour of existing ones.
    /// </summary>
    [ToolboxItem(false)]
    public class WebLayoutCustomCommandEditor : UserControl
    {
        #region "Member Variables"

        /// <summary>
        /// Layout being edited; while registered, its PropertyChanged event feeds LayoutChanged,
        /// which reloads Commands from its CommandSet.
        /// </summary>
        private WebLayout webLayout;
        /// <summary>
        /// Collection shown in the list; assign it through Commands so the event handlers are
        /// detached and reattached around the change.
        /// </summary>
        private WebLayoutCommandCollection commands;
        private System.Windows.Forms.Panel leftPanel;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel rightPanel;
        private System.Windows.Forms.ToolBar customCommandToolbar;
        private System.Windows.Forms.ToolBarButton addButton;
        private System.Windows.Forms.ToolBarButton removeButton;
        private System.Windows.Forms.ImageList toolbarImageList;
        private WebLayoutCommandList webLayoutCommandList;
        private WebLayoutCommandProperties webLayoutCommandProperties;
        private WebLayoutSearchCommandParams webLayoutSearchCommandParams;
        private System.Windows.Forms.ContextMenu commandListContextMenu;
        private System.Windows.Forms.MenuItem newMenuItem;
        private System.Windows.Forms.MenuItem removeMenuItem;
        private System.Windows.Forms.MenuItem separatorMenuItem1;
        private System.Windows.Forms.MenuItem separatorMenuItem2;
        private System.Windows.Forms.ComboBox comboBoxAction;
        private System.Windows.Forms.Label labelAction;
        private System.Windows.Forms.TabControl tabControlCommandProperties;
        private System.Windows.Forms.TabPage tabPageAdditionalParameters;
        private System.Windows.Forms.ContextMenu contextMenuAddCommand;
        private WebLayoutCommandTargetParams webLayoutCommandTargetParams;
        private WebLayoutInvokeURLCommandParams webLayoutInvokeURLCommandParams;
        private WebLayoutInvokeScriptCommandParams webLayoutInvokeScriptCommandParams;
        private WebLayoutPrintCommandParams webLayoutPrintCommandParams;
        private System.Windows.Forms.ToolBarButton duplicateButton;
        private System.Windows.Forms.MenuItem duplicateMenuItem;
        private WebLayoutHelpCommandParams webLayoutHelpCommandParams;
        private System.Windows.Forms.MenuItem menuItemBuiltInCommands;
        private System.Windows.Forms.Panel panelControls;
        private System.Windows.Forms.Panel panelViewSettings;
        private System.Windows.Forms.Panel panelToolbar;
        private System.Windows.Forms.ComboBox comboBoxCommandFilter;
        private System.Windows.Forms.MenuItem menuItemBuiltInCommands2;
        private System.Windows.Forms.TabPage tabPageSettings;
        private System.ComponentModel.IContainer components;

        #endregion

        #region "Properties"

        /// <summary>
        /// Get or set the <see cref="WebLayout"/> to tool set of which to edit
        /// </summary>
        public WebLayout WebLayout
        {
            get { return this.webLayout; }
            set 
            {
                // The child panels are only updated when the layout reference actually changes,
                // but Commands is reassigned for any non-null value; that setter in turn ignores
                // the same collection instance.
                if (this.webLayout != value)
                {
                    this.webLayout = value;
                    this.webLayoutCommandProperties.WebLayout = value;
                    this.webLayoutInvokeURLCommandParams.WebLayout = value;
                }

                // A null layout leaves the previous Commands collection and its handlers in place.
                if (value != null)
                {
                    this.Commands = value.CommandSet;
                }
            }
        }

        /// <summary>
        /// Gets or sets the list of <see cref="WebLayoutCommand"/> to edit.
        /// </summary>
        public WebLayoutCommandCollection Commands
        {
            get { return this.commands; }
            set 
            {
                // Detaching first and reattaching after the swap keeps the action combo handler
                // from firing while the list is given its new collection.
                if (this.commands != value)
                {
                    DeregisterControls();

                    this.commands = value;
                    this.webLayoutCommandList.Commands = value;

                    RegisterControls();
                }
            }
        }

        /// <summary>
        /// Write-only; the value is forwarded only to the search parameters panel.
        /// </summary>
        public string HelpContextID
        {
            set
            {
                this.webLayoutSearchCommandParams.HelpContextID = value;
            }
        }

        #endregion

        #region "Constructor"

        /// <summary>
        /// Disables the controls
        /// </summary>
        public WebLayoutCustomCommandEditor()
        {
            InitializeComponent();

            // No command is selected yet, so the extra parameters tab is hidden, just as for a
            // basic command in UpdateCommandInfo.
            if (this.tabControlCommandProperties.TabPages.Contains(this.tabPageAdditionalParameters))
            {
                this.tabControlCommandProperties.TabPages.Remove(this.tabPageAdditionalParameters);
            }

            this.customCommandToolbar.ButtonSize = System.Drawing.Size.Empty;
            this.webLayoutCommandProperties.ReadOnly = true;
            this.webLayoutCommandList.ListView.SelectedIndexChanged += new EventHandler(ListView_SelectedIndexChanged);
            this.webLayoutCommandList.FilterChanged += new EventHandler(webLayoutCommandList_FilterChanged);
            this.webLayoutCommandList.IdentifyReadOnlyItems = true;
            // Restores the saved list filter and syncs the filter combo before any commands are
            // loaded.
            LoadViewSettings();

            // Populate the action combo box
            foreach (WebLayoutCommand command in WebLayoutBasicCommand.BASIC_COMMANDS)
            {
                // The combo is Sorted, so entries end up alphabetical. UpdateCommandInfo selects
                // by ReferenceName, so that value must equal one of these Names or nothing is
                // selected.
                comboBoxAction.Items.Add(command.Name);
            }

            foreach (WebLayoutCommand command in WebLayoutCustomCommand.CUSTOM_COMMANDS)
            {
                comboBoxAction.Items.Add(command.Name);
            }

            // Puts the editor into its empty state: properties read-only, action combo disabled,
            // duplicate and remove disabled.
            UpdateCommandInfo(null);

            // Fills the add menus once; they are never rebuilt when the layout changes.
            PopulateCommandList();
        }

        #endregion

        #region "Methods"

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The additional parameters tab stacks all six parameter panels, and UpdateCommandInfo
        /// decides which of them are visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebLayoutCustomCommandEditor));
            this.leftPanel = new System.Windows.Forms.Panel();
            this.panelControls = new System.Windows.Forms.Panel();
            this.panelToolbar = new System.Windows.Forms.Panel();
            this.customCommandToolbar = new System.Windows.Forms.ToolBar();
            this.addButton = new System.Windows.Forms.ToolBarButton();
            this.contextMenuAddCommand = new System.Windows.Forms.ContextMenu();
            this.menuItemBuiltInCommands = new System.Windows.Forms.MenuItem();
            this.duplicateButton = new System.Windows.Forms.ToolBarButton();
            this.removeButton = new System.Windows.Forms.ToolBarButton();
            this.toolbarImageList = new System.Windows.Forms.ImageList(this.components);
            this.panelViewSettings = new System.Windows.Forms.Panel();
            this.comboBoxCommandFilter = new System.Windows.Forms.ComboBox();
            this.commandListContextMenu = new System.Windows.Forms.ContextMenu();
            this.newMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItemBuiltInCommands2 = new System.Windows.Forms.MenuItem();
            this.separatorMenuItem1 = new System.Windows.Forms.MenuItem();
            this.duplicateMenuItem = new System.Windows.Forms.MenuItem();
            this.separatorMenuItem2 = new System.Windows.Forms.MenuItem();
            this.removeMenuItem = new System.Windows.Forms.MenuItem();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.rightPanel = new System.Windows.Forms.Panel();
            this.labelAction = new System.Windows.Forms.Label();
            this.comboBoxAction = new System.Windows.Forms.ComboBox();
            this.tabControlCommandProperties = new System.Windows.Forms.TabControl();
            this.tabPageSettings = new System.Windows.Forms.TabPage();
            this.tabPageAdditionalParameters = new System.Windows.Forms.TabPage();
            this.webLayoutCommandProperties = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutCommandProperties();
            this.webLayoutCommandTargetParams = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutCommandTargetParams();
            this.webLayoutPrintCommandParams = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutPrintCommandParams();
            this.webLayoutHelpCommandParams = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutHelpCommandParams();
            this.webLayoutInvokeScriptCommandParams = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutInvokeScriptCommandParams();
            this.webLayoutInvokeURLCommandParams = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutInvokeURLCommandParams();
            this.webLayoutSearchCommandParams = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutSearchCommandParams();
            this.webLayoutCommandList = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutCommandList();
            this.leftPanel.SuspendLayout();
            this.panelControls.SuspendLayout();
            this.panelToolbar.SuspendLayout();
            this.panelViewSettings.SuspendLayout();
            this.rightPanel.SuspendLayout();
            this.tabControlCommandProperties.SuspendLayout();
            this.tabPageSettings.SuspendLayout();
            this.tabPageAdditionalParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // leftPanel
            // 
            this.leftPanel.Controls.Add(this.panelControls);
            this.leftPanel.Controls.Add(this.webLayoutCommandList);
            resources.ApplyResources(this.leftPanel, "leftPanel");
            this.leftPanel.Name = "leftPanel";
            // 
            // panelControls
            // 
            this.panelControls.Controls.Add(this.panelToolbar);
            this.panelControls.Controls.Add(this.panelViewSettings);
            resources.ApplyResources(this.panelControls, "panelControls");
            this.panelControls.Name = "panelControls";
            // 
            // panelToolbar
            // 
            this.panelToolbar.Controls.Add(this.customCommandToolbar);
            resources.ApplyResources(this.panelToolbar, "panelToolbar");
            this.panelToolbar.Name = "panelToolbar";
            // 
            // customCommandToolbar
            // 
            resources.ApplyResources(this.customCommandToolbar, "customCommandToolbar");
            this.customCommandToolbar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.addButton,
            this.duplicateButton,
            this.removeButton});
            this.customCommandToolbar.Divider = false;
            this.customCommandToolbar.ImageList = this.toolbarImageList;
            this.customCommandToolbar.Name = "customCommandToolbar";
            this.customCommandToolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.customCommandToolbar_ButtonClick);
            // 
            // addButton
            // 
            this.addButton.DropDownMenu = this.contextMenuAddCommand;
            resources.ApplyResources(this.addButton, "addButton");
            // 
            // contextMenuAddCommand
            // 
            this.contextMenuAddCommand.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemBuiltInCommands});
            // 
            // menuItemBuiltInCommands
            // 
            resources.ApplyResources(this.menuItemBuiltInCommands, "menuItemBuiltInCommands");
            // 
            // duplicateButton
            // 
            resources.ApplyResources(this.duplicateButton, "duplicateButton");
            // 
            // removeButton
            // 
            resources.ApplyResources(this.removeButton, "removeButton");
            // 
            // toolbarImageList
            // 
            this.toolbarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarImageList.ImageStream")));
            this.toolbarImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.toolbarImageList.Images.SetKeyName(0, "new_generic.png");
            this.toolbarImageList.Images.SetKeyName(1, "duplicate.png");
            this.toolbarImageList.Images.SetKeyName(2, "remove.png");
            // 
            // panelViewSettings
            // 
            this.panelViewSettings.Controls.Add(this.comboBoxCommandFilter);
            resources.ApplyResources(this.panelViewSettings, "panelViewSettings");
            this.panelViewSettings.Name = "panelViewSettings";
            // 
            // comboBoxCommandFilter
            // 
            resources.ApplyResources(this.comboBoxCommandFilter, "comboBoxCommandFilter");
            this.comboBoxCommandFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCommandFilter.Items.AddRange(new object[] {
            resources.GetString("comboBoxCommandFilter.Items"),
            resources.GetString("comboBoxCommandFilter.Items1"),
            resources.GetString("comboBoxCommandFilter.Items2")});
            this.comboBoxCommandFilter.Name = "comboBoxCommandFilter";
            this.comboBoxCommandFilter.SelectedIndexChanged += new System.EventHandler(this.comboBoxCommandFilter_SelectedIndexChanged);
            // 
            // commandListContextMenu
            // 
            this.commandListContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.newMenuItem,
            this.separatorMenuItem1,
            this.duplicateMenuItem,
            this.separatorMenuItem2,
            this.removeMenuItem});
            // 
            // newMenuItem
            // 
            this.newMenuItem.Index = 0;
            this.newMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemBuiltInCommands2});
            resources.ApplyResources(this.newMenuItem, "newMenuItem");
            // 
            // menuItemBuiltInCommands2
            // 
            this.menuItemBuiltInCommands2.Index = 0;
            resources.ApplyResources(this.menuItemBuiltInCommands2, "menuItemBuiltInCommands2");
            // 
            // separatorMenuItem1
            // 
            this.separatorMenuItem1.Index = 1;
            resources.ApplyResources(this.separatorMenuItem1, "separatorMenuItem1");
            // 
            // duplicateMenuItem
            // 
            this.duplicateMenuItem.Index = 2;
            resources.ApplyResources(this.duplicateMenuItem, "duplicateMenuItem");
            this.duplicateMenuItem.Click += new System.EventHandler(this.duplicateMenuItem_Click);
            // 
            // separatorMenuItem2
            // 
            this.separatorMenuItem2.Index = 3;
            resources.ApplyResources(this.separatorMenuItem2, "separatorMenuItem2");
            // 
            // removeMenuItem
            // 
            this.removeMenuItem.Index = 4;
            resources.ApplyResources(this.removeMenuItem, "removeMenuItem");
            this.removeMenuItem.Click += new System.EventHandler(this.removeMenuItem_Click);
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // rightPanel
            // 
            this.rightPanel.Controls.Add(this.labelAction);
            this.rightPanel.Controls.Add(this.comboBoxAction);
            this.rightPanel.Controls.Add(this.tabControlCommandProperties);
            resources.ApplyResources(this.rightPanel, "rightPanel");
            this.rightPanel.Name = "rightPanel";
            this.rightPanel.Resize += new System.EventHandler(this.rightPanel_Resize);
            // 
            // labelAction
            // 
            resources.ApplyResources(this.labelAction, "labelAction");
            this.labelAction.Name = "labelAction";
            // 
            // comboBoxAction
            // 
            resources.ApplyResources(this.comboBoxAction, "comboBoxAction");
            this.comboBoxAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAction.Name = "comboBoxAction";
            this.comboBoxAction.Sorted = true;
            // 
            // tabControlCommandProperties
            // 
            resources.ApplyResources(this.tabControlCommandProperties, "tabControlCommandProperties");
            this.tabControlCommandProperties.Controls.Add(this.tabPageSettings);
            this.tabControlCommandProperties.Controls.Add(this.tabPageAdditionalParameters);
            this.tabControlCommandProperties.Name = "tabControlCommandProperties";
            this.tabControlCommandProperties.SelectedIndex = 0;
            // 
            // tabPageSettings
            // 
            this.tabPageSettings.Controls.Add(this.webLayoutCommandProperties);
            resources.ApplyResources(this.tabPageSettings, "tabPageSettings");
            this.tabPageSettings.Name = "tabPageSettings";
            // 
            // tabPageAdditionalParameters
            // 
            this.tabPageAdditionalParameters.Controls.Add(this.webLayoutCommandTargetParams);
            this.tabPageAdditionalParameters.Controls.Add(this.webLayoutPrintCommandParams);
            this.tabPageAdditionalParameters.Controls.Add(this.webLayoutHelpCommandParams);
            this.tabPageAdditionalParameters.Controls.Add(this.webLayoutInvokeScriptCommandParams);
            this.tabPageAdditionalParameters.Controls.Add(this.webLayoutInvokeURLCommandParams);
            this.tabPageAdditionalParameters.Controls.Add(this.webLayoutSearchCommandParams);
            resources.ApplyResources(this.tabPageAdditionalParameters, "tabPageAdditionalParameters");
            this.tabPageAdditionalParameters.Name = "tabPageAdditionalParameters";
            // 
            // webLayoutCommandProperties
            // 
            this.webLayoutCommandProperties.Command = null;
            resources.ApplyResources(this.webLayoutCommandProperties, "webLayoutCommandProperties");
            this.webLayoutCommandProperties.Name = "webLayoutCommandProperties";
            this.webLayoutCommandProperties.WebLayout = null;
            // 
            // webLayoutCommandTargetParams
            // 
            this.webLayoutCommandTargetParams.Command = null;
            resources.ApplyResources(this.webLayoutCommandTargetParams, "webLayoutCommandTargetParams");
            this.webLayoutCommandTargetParams.Name = "webLayoutCommandTargetParams";
            // 
            // webLayoutPrintCommandParams
            // 
            this.webLayoutPrintCommandParams.Command = null;
            resources.ApplyResources(this.webLayoutPrintCommandParams, "webLayoutPrintCommandParams");
            this.webLayoutPrintCommandParams.Name = "webLayoutPrintCommandParams";
            // 
            // webLayoutHelpCommandParams
            // 
            this.webLayoutHelpCommandParams.Command = null;
            resources.ApplyResources(this.webLayoutHelpCommandParams, "webLayoutHelpCommandParams");
            this.webLayoutHelpCommandParams.Name = "webLayoutHelpCommandParams";
            // 
            // webLayoutInvokeScriptCommandParams
            // 
            this.webLayoutInvokeScriptCommandParams.Command = null;
            resources.ApplyResources(this.webLayoutInvokeScriptCommandParams, "webLayoutInvokeScriptCommandParams");
            this.webLayoutInvokeScriptCommandParams.Name = "webLayoutInvokeScriptCommandParams";
            // 
            // webLayoutInvokeURLCommandParams
            // 
            this.webLayoutInvokeURLCommandParams.Command = null;
            resources.ApplyResources(this.webLayoutInvokeURLCommandParams, "webLayoutInvokeURLCommandParams");
            this.webLayoutInvokeURLCommandParams.Name = "webLayoutInvokeURLCommandParams";
            this.webLayoutInvokeURLCommandParams.WebLayout = null;
            // 
            // webLayoutSearchCommandParams
            // 
            this.webLayoutSearchCommandParams.Command = null;
            resources.ApplyResources(this.webLayoutSearchCommandParams, "webLayoutSearchCommandParams");
            this.webLayoutSearchCommandParams.Name = "webLayoutSearchCommandParams";
            // 
            // webLayoutCommandList
            // 
            resources.ApplyResources(this.webLayoutCommandList, "webLayoutCommandList");
            this.webLayoutCommandList.Commands = null;
            this.webLayoutCommandList.CommandViewFilter = Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutCommandList.CommandFilter.All;
            this.webLayoutCommandList.ContextMenu = this.commandListContextMenu;
            this.webLayoutCommandList.IdentifyReadOnlyItems = false;
            this.webLayoutCommandList.Name = "webLayoutCommandList";
            this.webLayoutCommandList.View = System.Windows.Forms.View.Details;
            // 
            // WebLayoutCustomCommandEditor
            // 
            this.Controls.Add(this.rightPanel);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.leftPanel);
            this.Name = "WebLayoutCustomCommandEditor";
            resources.ApplyResources(this, "$this");
            this.leftPanel.ResumeLayout(false);
            this.panelControls.ResumeLayout(false);
            this.panelToolbar.ResumeLayout(false);
            this.panelToolbar.PerformLayout();
            this.panelViewSettings.ResumeLayout(false);
            this.rightPanel.ResumeLayout(false);
            this.tabControlCommandProperties.ResumeLayout(false);
            this.tabPageSettings.ResumeLayout(false);
            this.tabPageAdditionalParameters.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Delegates to the list; the filter combo handler passes null here to clear the selection.
        /// </summary>
        public void SelectCommand(string commandName)
        {
            this.webLayoutCommandList.SelectCommand(commandName);
        }

        private void ListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // May be null when nothing is selected; UpdateCommandInfo treats that as the empty
            // state.
            WebLayoutCommand command = webLayoutCommandList.GetSelectedCommand();

            UpdateCommandInfo(command);
        }

        /// <summary>
        /// Hides every parameter panel and then shows the ones for the given command's type. A
        /// WebLayoutTargetedCommand that is also one of the five specific types gets two panels:
        /// the target panel plus one from the else-if chain.
        /// </summary>
        public void UpdateCommandInfo(WebLayoutCommand command)
        {
            // Hide the parameters groups
            this.webLayoutInvokeURLCommandParams.Hide();
            this.webLayoutInvokeScriptCommandParams.Hide();
            this.webLayoutSearchCommandParams.Hide();
            this.webLayoutCommandTargetParams.Hide();
            this.webLayoutPrintCommandParams.Hide();
            this.webLayoutHelpCommandParams.Hide();

            if (command != null)
            {
                this.webLayoutCommandProperties.Command = command;

                // If the combo handler is hooked, this raises comboBoxAction_SelectedIndexChanged.
                // That handler only replaces the command when the reference command types differ,
                // so showing a command's own action leaves it in place.
                this.comboBoxAction.SelectedItem = command.ReferenceName;

                // Basic commands have no extra parameters, so their tab is removed; other commands
                // get it back if it was taken away.
                if (command is WebLayoutBasicCommand)
                {
                    if (this.tabControlCommandProperties.TabPages.Contains(this.tabPageAdditionalParameters))
                    {
                        this.tabControlCommandProperties.TabPages.Remove(this.tabPageAdditionalParameters);
                    }
                }
                else
                {
                    if (!this.tabControlCommandProperties.TabPages.Contains(this.tabPageAdditionalParameters))
                    {
                        this.tabControlCommandProperties.TabPages.Add(this.tabPageAdditionalParameters);
                    }
                }

                if (command is WebLayoutTargetedCommand)
                {
                    this.webLayoutCommandTargetParams.Show();
                    this.webLayoutCommandTargetParams.Command = command as WebLayoutTargetedCommand;
                }

                if (command is WebLayoutInvokeURLCommand) 
                {
                    this.webLayoutInvokeURLCommandParams.Show();
                    this.webLayoutInvokeURLCommandParams.Command = command as WebLayoutInvokeURLCommand;
                }
                else if (command is WebLayoutSearchCommand) 
                {
                    this.webLayoutSearchCommandParams.Show();
                    this.webLayoutSearchCommandParams.Command = command as WebLayoutSearchCommand;
                }
                else if (command is WebLayoutInvokeScriptCommand)
                {
                    this.webLayoutInvokeScriptCommandParams.Show();
                    this.webLayoutInvokeScriptCommandParams.Command = command as WebLayoutInvokeScriptCommand;
                }
                else if (command is WebLayoutHelpCommand)
                {
                    this.webLayoutHelpCommandParams.Show();
                    this.webLayoutHelpCommandParams.Command = command as WebLayoutHelpCommand;
                }
                else if (command is WebLayoutPrintCommand)
                {
                    this.webLayoutPrintCommandParams.Show();
                    this.webLayoutPrintCommandParams.Command = command as WebLayoutPrintCommand;
                }

                // Any selected command can be duplicated, built-in ones included; the block below
                // may then turn remove back off.
                duplicateButton.Enabled = duplicateMenuItem.Enabled = removeButton.Enabled = removeMenuItem.Enabled = true;
            }
            else
            {
                duplicateButton.Enabled = duplicateMenuItem.Enabled = removeButton.Enabled = removeMenuItem.Enabled = false;
            }

            // A null or non-editable command locks the properties and the action combo. For a
            // selected built-in command this leaves only duplicate enabled.
            if (command != null && command.IsEditable())
            {
                this.webLayoutCommandProperties.ReadOnly = false;
                this.comboBoxAction.Enabled = true;
            }
            else
            {
                // Read-only mode
                this.webLayoutCommandProperties.ReadOnly = true;
                this.comboBoxAction.Enabled = false;

                // Can't remove built-in command
                removeButton.Enabled = removeMenuItem.Enabled = false;
            }
        }

        #region "Event Registration"

        /// <summary>
        /// Detaching first means repeated calls never subscribe twice. Removing a freshly created
        /// delegate still works because delegates compare equal by target and method.
        /// </summary>
        private void RegisterControls() 
        {
            DeregisterControls();

            if (this.webLayout != null)
                this.webLayout.PropertyChanged += new ModelObjectPropertyChangeEventHandler(LayoutChanged);

            this.comboBoxAction.SelectedIndexChanged += new EventHandler(comboBoxAction_SelectedIndexChanged);
        }

        private void DeregisterControls() 
        {
            if (this.webLayout != null)
                this.webLayout.PropertyChanged -= new ModelObjectPropertyChangeEventHandler(LayoutChanged);

            this.comboBoxAction.SelectedIndexChanged -= new EventHandler(comboBoxAction_SelectedIndexChanged);
        }

        /// <summary>
        /// Only changes raised by a command or by the collection reload the list. Other layout
        /// property changes are ignored.
        /// </summary>
        private void LayoutChanged(object sender, ModelObjectPropertyChangeEventArgs e) 
        {
            if (sender is WebLayoutCommand || sender is WebLayoutCommandCollection)
            {
                // The Commands setter does nothing if CommandSet is still the same instance.
                this.Commands = this.webLayout.CommandSet;
            }
        }

        #endregion

        #region "Event Handlers"

        private void customCommandToolbar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Moves focus to the command list before acting on its selection.
            this.webLayoutCommandList.Focus();

            if (e.Button == removeButton)
            {
                webLayoutCommandList.RemoveSelectedCommands();
            }
            else if (e.Button == addButton)
            {
                // The add button has a drop-down menu. A click on its body opens the same menu at
                // the button's lower-left corner, in toolbar coordinates.
                contextMenuAddCommand.Show(customCommandToolbar, new System.Drawing.Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));
            }
            else if (e.Button == duplicateButton)
            {
                DuplicateSelectedItem();
            }
        }

        private void duplicateMenuItem_Click(object sender, EventArgs e)
        {
            DuplicateSelectedItem();
        }

        private void DuplicateSelectedItem()
        {
            webLayoutCommandList.DuplicateSelectedItem(); 
        }

        private void removeMenuItem_Click(object sender, EventArgs e)
        {
            webLayoutCommandList.RemoveSelectedCommands();
        }

        /// <summary>
        /// Stretches the action combo to the panel's right edge minus a margin, up to a maximum.
        /// For example, a 500-pixel panel with the combo at Left 100 and a margin of 20 gives 380,
        /// unless MaxTextFieldWidth is smaller.
        /// </summary>
        private void rightPanel_Resize(object sender, EventArgs e)
        {
            int maxWidth = rightPanel.Width - comboBoxAction.Left - MisaLorStudio.TextFieldRightMargin;

            if (maxWidth > MisaLorStudio.MaxTextFieldWidth)
            {
                maxWidth = MisaLorStudio.MaxTextFieldWidth;
            }

            this.comboBoxAction.Width = maxWidth;
        }

        /// <summary>
        /// Changing the action swaps the selected command for a clone of the chosen reference
        /// command. The user's name, tooltip, description, images and target viewer are copied onto
        /// the clone. The replacement is submitted to the CommandHandler found for this control as
        /// a ReplaceItemCommand on the layout's CommandSet.
        /// </summary>
        private void comboBoxAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            CommandHandler handler = CommandHandler.FindCommandHandler(this);

            WebLayoutCommand command = webLayoutCommandList.GetSelectedCommand();

            if (command != null)
            {
                // SelectedItem is a reference command Name, or null when nothing is selected, in
                // which case no reference is found and nothing happens.
                WebLayoutCommand newReferenceCommand = GetReferenceCommand((string)comboBoxAction.SelectedItem);

                if (newReferenceCommand != null)
                {
                    // The command's type string is looked up against reference Names, so a current
                    // reference is only found when that type equals one of those names.
                    WebLayoutCommand currentReferenceCommand = GetReferenceCommand(command.GetCommandType());

                    // Choosing another action with the same command type is a no-op, as is the
                    // case where the current reference cannot be found.
                    if (currentReferenceCommand != null && newReferenceCommand.GetCommandType() != currentReferenceCommand.GetCommandType())
                    {
                        WebLayoutCommand newCommand = newReferenceCommand.Clone();
                        newCommand.Name = command.Name;
                        newCommand.Tooltip = command.Tooltip;
                        newCommand.Description = command.Description;
                        newCommand.ImageURL = command.ImageURL;
                        newCommand.DisabledImageURL = command.DisabledImageURL;
                        newCommand.TargetViewer = command.TargetViewer;

                        // Must run after the copy so that only values still equal to the old
                        // reference's defaults get replaced.
                        UpdateUneditedCommandParams(newCommand, currentReferenceCommand, newReferenceCommand);

                        // Performs the replacement command
                        handler.AddCommand(new MisaLor.Studio.UI.Command.ModelObjectCollection.ReplaceItemCommand(WebLayout.CommandSet, command, newCommand, LocalizedStrings.GetString("WebLayoutCommandProperties.CommandTypeDescription")));
                    }
                }
            }
        }

        /// <summary>
        /// Replaces values the user never changed with the new reference's defaults and keeps
        /// edited ones. For example, if the old reference is "Foo" and the new one is "Bar", a
        /// command named "Foo2" gets a unique name based on "Bar", while a custom tooltip is kept.
        /// TargetViewer is not touched here.
        /// </summary>
        private void UpdateUneditedCommandParams(WebLayoutCommand command, WebLayoutCommand origReferenceCommand, WebLayoutCommand newReferenceCommand)
        {
            if (command != null && origReferenceCommand != null)
            {
                // A name only needs to begin with the old reference name to be renamed; the list's
                // GetUniqueName then avoids clashing with existing commands.
                if (command.Name != null && command.Name.StartsWith(origReferenceCommand.Name))
                {
                    command.Name = this.webLayoutCommandList.GetUniqueName(newReferenceCommand.Name);
                }

                if (command.Tooltip == origReferenceCommand.Tooltip)
                {
                    command.Tooltip = newReferenceCommand.Tooltip;
                }

                if (command.Description == origReferenceCommand.Description)
                {
                    command.Description = newReferenceCommand.Description;
                }

                if (command.ImageURL == origReferenceCommand.ImageURL)
                {
                    command.ImageURL = newReferenceCommand.ImageURL;
                }

                if (command.DisabledImageURL == origReferenceCommand.DisabledImageURL)
                {
                    command.DisabledImageURL = newReferenceCommand.DisabledImageURL;
                }
            }
        }

        /// <summary>
        /// Searches the basic reference commands before the custom ones, and the first Name match
        /// wins. Returns null when nothing matches, including when actionName is null.
        /// </summary>
        private WebLayoutCommand GetReferenceCommand(string actionName)
        {
            WebLayoutCommand referenceCommand = null;

            // Find the reference command

            // Basic Commands
            foreach (WebLayoutCommand basicCommand in WebLayoutBasicCommand.BASIC_COMMANDS)
            {
                if (actionName == basicCommand.Name)
                {
                    referenceCommand = basicCommand;
                    break;
                }
            }

            if (referenceCommand == null)
            {
                // Custom Command
                foreach (WebLayoutCommand customCommand in WebLayoutCustomCommand.CUSTOM_COMMANDS)
                {
                    if (actionName == customCommand.Name)
                    {
                        referenceCommand = customCommand;
                        break;
                    }
                }
            }

            return referenceCommand;
        }


        private void PopulateCommandList()
        {
            // Keyed by Name so the menus come out sorted. SortedList.Add throws on a duplicate
            // key, so names must be unique across the basic and custom lists together.
            System.Collections.SortedList sortedCommands = new SortedList();

            // Basic Commands
            foreach (WebLayoutBasicCommand command in WebLayoutBasicCommand.BASIC_COMMANDS)
            {
                // Commands with no known target viewer are never offered for adding.
                if (Enum.IsDefined(typeof(Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.TargetViewerType), command.TargetViewer))
                {
                    // Commands whose TargetViewer is not a defined TargetViewerType value are left
                    // out of the add menus.
                    sortedCommands.Add(command.Name, command);
                }
            }

            // Custom Commands
            foreach (WebLayoutCustomCommand command in WebLayoutCustomCommand.CUSTOM_COMMANDS)
            {
                if (Enum.IsDefined(typeof(Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.TargetViewerType), command.TargetViewer))
                {
                    sortedCommands.Add(command.Name, command);
                }
            }

            foreach(WebLayoutCommand command in sortedCommands.Values)
            {
                // Editable commands go at the top level of both add menus, and non-editable ones
                // go into the built-in submenus. Each menu gets its own CommandMenuItem because a
                // MenuItem can belong to only one parent menu.
                if (command.IsEditable())
                {
                    contextMenuAddCommand.MenuItems.Add(new CommandMenuItem(command, new EventHandler(AddSpecificCommandItem)));
                    this.newMenuItem.MenuItems.Add(new CommandMenuItem(command, new EventHandler(AddSpecificCommandItem)));
                }
                else
                {
                    this.menuItemBuiltInCommands.MenuItems.Add(new CommandMenuItem(command, new EventHandler(AddSpecificCommandItem)));
                    this.menuItemBuiltInCommands2.MenuItems.Add(new CommandMenuItem(command, new EventHandler(AddSpecificCommandItem)));
                }
            }
        }
        

        /// <summary>
        /// Every add-menu item routes here and hands its reference command to the list, which
        /// creates the new command from it.
        /// </summary>
        private void AddSpecificCommandItem(object sender, EventArgs e)
        {
            if (sender is CommandMenuItem) 
            {
                WebLayoutCommand command = ((CommandMenuItem)sender).Command;

                webLayoutCommandList.AddNewCommand(command);
            }
        }

        /// <summary>
        /// Menu item that carries the reference command it was built from. Its caption is that
        /// command's Name.
        /// </summary>
        internal class CommandMenuItem : MenuItem
        {
            private WebLayoutCommand command;

            public WebLayoutCommand Command
            {
                get { return this.command; }
            }

            public CommandMenuItem(WebLayoutCommand command, EventHandler onClickEventHandler)
                : base(command.Name, onClickEventHandler)
            {
                this.command = command;
            }
        }

        private void comboBoxCommandFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index order (0 All, 1 Built-In, 2 Custom) must match the mapping in
            // UpdateFilterComboBox and the order of the combo's resource items.
            switch (this.comboBoxCommandFilter.SelectedIndex)
            {
                // All
                case 0:
                    this.webLayoutCommandList.CommandViewFilter = WebLayoutCommandList.CommandFilter.All;
                    break;
                // Built-In
                case 1:
                    WebLayoutCommand commandBI = this.webLayoutCommandList.GetSelectedCommand();
                    // Switching to Built-In clears the selection if an editable command is
                    // selected, since that command would no longer be visible.
                    if (commandBI != null && commandBI.IsEditable())
                    {
                        this.webLayoutCommandList.SelectCommand(null);
                    }
                    this.webLayoutCommandList.CommandViewFilter = WebLayoutCommandList.CommandFilter.BuiltIn;
                    break;
                // Custom
                case 2:
                    WebLayoutCommand command = this.webLayoutCommandList.GetSelectedCommand();
                    // The reverse case: a built-in command is deselected before switching the list
                    // to Custom.
                    if (command != null && !command.IsEditable()) 
                    {
                        this.webLayoutCommandList.SelectCommand(null);
                    }
                    this.webLayoutCommandList.CommandViewFilter = WebLayoutCommandList.CommandFilter.Custom;
                    break;
            }
        }

        /// <summary>
        /// Keeps the filter combo in step with the list and saves the new filter to preferences.
        /// </summary>
        private void webLayoutCommandList_FilterChanged(object sender, EventArgs e)
        {
            UpdateFilterComboBox();
            SaveViewSettings();
        }

        #endregion

        /// <summary>
        /// Maps the list's filter back to a combo index; an unknown value gives -1, which clears
        /// the combo's selection.
        /// </summary>
        private void UpdateFilterComboBox()
        {
            int comboIndex = 0;

            switch (this.webLayoutCommandList.CommandViewFilter)
            {
                case WebLayoutCommandList.CommandFilter.All:
                    comboIndex = 0;
                    break;
                case WebLayoutCommandList.CommandFilter.BuiltIn:
                    comboIndex = 1;
                    break;
                case WebLayoutCommandList.CommandFilter.Custom:
                    comboIndex = 2;
                    break;
                default:
                    comboIndex = -1;
                    break;
            }

            this.comboBoxCommandFilter.SelectedIndex = comboIndex;
        }

        #region "Save and Restore View Settings"

        /// <summary>
        /// Extracts the view settings from preferences and applies them
        /// </summary>
        private void LoadViewSettings()
        {
            // Enum.Parse fails on a null or unknown name and then the filter falls back to Custom.
            // It also accepts a numeric string, so an undefined number passes through and
            // UpdateFilterComboBox then shows no selection.
            try 
            {
                // Get the command filter from the preferences
                string strIdx = Preference.WebLayoutEditor.CustomCommandFilter.Value;

                WebLayoutCommandList.CommandFilter commandFilter = 
                    (WebLayoutCommandList.CommandFilter)Enum.Parse(typeof(WebLayoutCommandList.CommandFilter), strIdx);

                // if we have a valid value, then use it to set the filter.
                this.webLayoutCommandList.CommandViewFilter = commandFilter;
            }
            catch (Exception) 
            {
                this.webLayoutCommandList.CommandViewFilter = WebLayoutCommandList.CommandFilter.Custom;
            }

            this.UpdateFilterComboBox();
        }

        /// <summary>
        /// Saves the view settings to persistent preferences
        /// </summary>
        private void SaveViewSettings()
        {
            // Save the command filter
            Preference.WebLayoutEditor.CustomCommandFilter.Value = 
                this.webLayoutCommandList.CommandViewFilter.ToString();
        }

        #endregion

        #endregion
    }
}
