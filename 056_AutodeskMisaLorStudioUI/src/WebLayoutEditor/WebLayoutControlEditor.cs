/*
 * A Windows Forms control for editing a WebLayout's toolbar, context menu and task-bar menu, each
 * in its own item-collection editor tab, beside a command list that commands can be picked from
 * and opened for editing. Assigning WebLayout binds each editor to the matching collection of the
 * layout and gives the editors and the command list the layout's command set. A selection change
 * in any editor runs UpdateItemProperties, which shows a settings tab for flyout items and binds
 * its text boxes to property-set commands on the CommandHandler found from this control. The reset
 * actions rebuild a collection as a clear command followed by a composite command of cloned items,
 * flattening flyouts nested deeper than the editor allows. The command list's view mode is
 * restored from preferences at construction and saved when the view toolbar buttons are used.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

#endregion

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Kept out of the designer toolbox; the control is only created in code by its host.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class WebLayoutControlEditor : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Panel leftPanel;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel rightPanel;
        private System.Windows.Forms.LinkLabel customCommandLinkLabel;
        private Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutCommandList webLayoutCommandList;
        private System.Windows.Forms.TabControl tabControlUIControls;
        private System.Windows.Forms.TabPage tabPageContextMenu;
        private System.Windows.Forms.TabPage tabPageToolbar;
        private System.Windows.Forms.TabPage tabPageTaskBarMenu;
        private Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutUIItemCollectionEditor toolbarEditor;
        private Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutUIItemCollectionEditor contextMenuEditor;
        private System.Windows.Forms.TabControl tabControlProperties;
        private System.Windows.Forms.TabPage tabPageDragAndDrop;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxItemName;
        private System.Windows.Forms.Panel panelItemProperties;
        private System.Windows.Forms.Label labelFlyoutImageURL;
        private System.Windows.Forms.TextBox textBoxImageURL;
        private System.Windows.Forms.TextBox textBoxTooltip;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label labelTooltip;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.TextBox textBoxDisabledImageURL;
        private System.Windows.Forms.Label labelDisabledImageURL;
        private System.Windows.Forms.PictureBox pictureBoxImage;
        private System.Windows.Forms.PictureBox pictureBoxDisabledImage;
        private System.Windows.Forms.ContextMenu contextMenuCommandList;
        private System.Windows.Forms.MenuItem menuItemEditCommand;
        private System.Windows.Forms.TextBox textBoxCommandDescription;
        private System.Windows.Forms.Label labelDescription2;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.ComboBox comboBoxCommandFilter;
        private System.Windows.Forms.MenuItem menuItemView;
        private System.Windows.Forms.MenuItem menuItemDetails;
        private System.Windows.Forms.MenuItem menuItemIcons;
        private System.Windows.Forms.Panel panelToolbar;
        private System.Windows.Forms.ToolBar toolBarDragAndDrop;
        private System.Windows.Forms.ToolBarButton toolBarButtonViewIcons;
        private System.Windows.Forms.ToolBarButton toolBarButtonViewDetails;
        private System.Windows.Forms.ImageList imageListDragAndDropToolbar;
        /// <summary>
        /// Container created in InitializeComponent that owns the image list and is disposed with
        /// this control.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabPage tabPageSettings;
        private System.Windows.Forms.ToolBarButton toolBarButtonSeparator;
        private System.Windows.Forms.ToolBarButton toolBarButtonEdit;
        /// <summary>
        /// Editor for the task bar's menu buttons; the constructor sets it to take no flyout
        /// levels.
        /// </summary>
        private WebLayoutUIItemCollectionEditor taskBarMenuEditor;
        /// <summary>
        /// Layout being edited; null until the WebLayout setter is used, and read directly by the
        /// reset-to-match handlers.
        /// </summary>
        private WebLayout webLayout;

        /// <summary>
        /// Values set here after InitializeComponent override the designer values, for example the
        /// MaxSubLevels of 0 it gives all three editors.
        /// </summary>
        public WebLayoutControlEditor()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Each editor has the reset-to-match option for its own collection switched off, so it
            // can only be reset to defaults or to match one of the other two collections.
            taskBarMenuEditor.AllowResetToMatchTaskBar = false;
            // MaxSubLevels is the number of flyout levels AddCollectionContent keeps when copying
            // into this editor: 0 flattens every flyout into separators, 1 keeps top-level flyouts
            // only, and 99 keeps practically any nesting.
            taskBarMenuEditor.MaxSubLevels = 0;

            toolbarEditor.AllowResetToMatchToolbar = false;
            toolbarEditor.MaxSubLevels = 1;

            contextMenuEditor.AllowResetToMatchContextMenu = false;
            contextMenuEditor.MaxSubLevels = 99;

            webLayoutCommandList.View = View.LargeIcon;
            webLayoutCommandList.CommandViewFilter = WebLayoutCommandList.CommandFilter.All;
            // Setting the index raises comboBoxCommandFilter_SelectedIndexChanged, which applies
            // the All filter; this happens before FilterChanged is subscribed, so the
            // list-to-combo handler is not involved yet.
            comboBoxCommandFilter.SelectedIndex = 0;
            webLayoutCommandList.FilterChanged += new EventHandler(this.webLayoutCommandList_FilterChanged);

            toolBarDragAndDrop.ButtonSize = System.Drawing.Size.Empty;

            // The saved view is loaded before UpdateViewButtons so the pushed button matches the
            // loaded view rather than the LargeIcon default.
            LoadViewSettings();
            UpdateViewButtons();

            panelToolbar.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches from the loader instance returned by
                // WebLayoutImageLoader.GetInstance(), so a later ImageLoaded event does not call
                // into this disposed control.
                DeregisterControls();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        public WebLayout WebLayout
        {
            get
            {
                return this.webLayout;
            }
            set
            {
                // Assigning the same layout again does nothing, so handlers are not re-wired and
                // the editors are not rebound.
                if (this.webLayout != value)
                {
                    // Handlers are detached before the new layout is stored and reattached by
                    // RegisterControls at the end, whether or not the new value is null.
                    this.DeregisterControls();
                    this.webLayout = value;

                    // With a null layout the three editors keep their current collections; only
                    // the command list is cleared by UpdateCommands.
                    if (this.webLayout != null)
                    {
                        // update toolbar
                        this.toolbarEditor.ItemCollection = this.webLayout.Toolbar.Buttons;
                        this.toolbarEditor.Commands = this.webLayout.CommandSet;

                        // update context menu
                        this.contextMenuEditor.ItemCollection = webLayout.ContextMenu.MenuItems;
                        this.contextMenuEditor.Commands = this.webLayout.CommandSet;

                        // update taskbar
                        this.taskBarMenuEditor.ItemCollection = this.webLayout.TaskPane.TaskBar.MenuButtons;
                        this.taskBarMenuEditor.Commands = this.webLayout.CommandSet;
                    }

                    UpdateCommands();
                    this.RegisterControls();
                }
            }
        }


        /// <summary>
        /// Commits any in-place edit in the toolbar and context menu editors, the same two editors
        /// IsEditing reports on.
        /// </summary>
        public void EndEditing()
        {
            this.toolbarEditor.EndEditing();
            this.contextMenuEditor.EndEditing();
        }

        public bool IsEditing()
        {
            return this.toolbarEditor.IsEditingNode || this.contextMenuEditor.IsEditingNode;
        }

        /// <summary>
        /// Assumes every tab page in tabControlUIControls holds its editor as its first child
        /// control; the as-cast yields null if it does not.
        /// </summary>
        internal WebLayoutUIItemCollectionEditor CurrentEditor
        {
            get
            {
                return this.tabControlUIControls.SelectedTab.Controls[0] as WebLayoutUIItemCollectionEditor;
            }
        }

        /// <summary>
        /// Designer-built layout: text, positions and images come from the resource file through
        /// ApplyResources, and all three editors share the same selection and reset handlers, which
        /// tell the editors apart by the sender. The Edit toolbar button and linkLabel1 are wired
        /// here too, linkLabel1 reusing the custom-command link handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebLayoutControlEditor));
            this.leftPanel = new System.Windows.Forms.Panel();
            this.tabControlUIControls = new System.Windows.Forms.TabControl();
            this.tabPageToolbar = new System.Windows.Forms.TabPage();
            this.toolbarEditor = new WebLayoutUIItemCollectionEditor();
            this.tabPageContextMenu = new System.Windows.Forms.TabPage();
            this.contextMenuEditor = new WebLayoutUIItemCollectionEditor();
            this.tabPageTaskBarMenu = new System.Windows.Forms.TabPage();
            this.taskBarMenuEditor = new WebLayoutUIItemCollectionEditor();
            this.customCommandLinkLabel = new System.Windows.Forms.LinkLabel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.rightPanel = new System.Windows.Forms.Panel();
            this.tabControlProperties = new System.Windows.Forms.TabControl();
            this.tabPageDragAndDrop = new System.Windows.Forms.TabPage();
            this.comboBoxCommandFilter = new System.Windows.Forms.ComboBox();
            this.panelToolbar = new System.Windows.Forms.Panel();
            this.toolBarDragAndDrop = new System.Windows.Forms.ToolBar();
            this.toolBarButtonViewIcons = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonViewDetails = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSeparator = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
            this.imageListDragAndDropToolbar = new System.Windows.Forms.ImageList(this.components);
            this.labelDescription2 = new System.Windows.Forms.Label();
            this.textBoxCommandDescription = new System.Windows.Forms.TextBox();
            this.webLayoutCommandList = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutCommandList();
            this.contextMenuCommandList = new System.Windows.Forms.ContextMenu();
            this.menuItemEditCommand = new System.Windows.Forms.MenuItem();
            this.menuItemView = new System.Windows.Forms.MenuItem();
            this.menuItemDetails = new System.Windows.Forms.MenuItem();
            this.menuItemIcons = new System.Windows.Forms.MenuItem();
            this.tabPageSettings = new System.Windows.Forms.TabPage();
            this.panelItemProperties = new System.Windows.Forms.Panel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxItemName = new System.Windows.Forms.TextBox();
            this.textBoxDisabledImageURL = new System.Windows.Forms.TextBox();
            this.labelDisabledImageURL = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelTooltip = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.textBoxTooltip = new System.Windows.Forms.TextBox();
            this.textBoxImageURL = new System.Windows.Forms.TextBox();
            this.labelFlyoutImageURL = new System.Windows.Forms.Label();
            this.pictureBoxDisabledImage = new System.Windows.Forms.PictureBox();
            this.pictureBoxImage = new System.Windows.Forms.PictureBox();
            this.leftPanel.SuspendLayout();
            this.tabControlUIControls.SuspendLayout();
            this.tabPageToolbar.SuspendLayout();
            this.tabPageContextMenu.SuspendLayout();
            this.tabPageTaskBarMenu.SuspendLayout();
            this.rightPanel.SuspendLayout();
            this.tabControlProperties.SuspendLayout();
            this.tabPageDragAndDrop.SuspendLayout();
            this.panelToolbar.SuspendLayout();
            this.tabPageSettings.SuspendLayout();
            this.panelItemProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDisabledImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).BeginInit();
            this.SuspendLayout();
            // 
            // leftPanel
            // 
            this.leftPanel.Controls.Add(this.tabControlUIControls);
            resources.ApplyResources(this.leftPanel, "leftPanel");
            this.leftPanel.Name = "leftPanel";
            // 
            // tabControlUIControls
            // 
            this.tabControlUIControls.Controls.Add(this.tabPageToolbar);
            this.tabControlUIControls.Controls.Add(this.tabPageContextMenu);
            this.tabControlUIControls.Controls.Add(this.tabPageTaskBarMenu);
            resources.ApplyResources(this.tabControlUIControls, "tabControlUIControls");
            this.tabControlUIControls.Name = "tabControlUIControls";
            this.tabControlUIControls.SelectedIndex = 0;
            // 
            // tabPageToolbar
            // 
            this.tabPageToolbar.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageToolbar.Controls.Add(this.toolbarEditor);
            resources.ApplyResources(this.tabPageToolbar, "tabPageToolbar");
            this.tabPageToolbar.Name = "tabPageToolbar";
            // 
            // toolbarEditor
            // 
            this.toolbarEditor.BackColor = System.Drawing.SystemColors.Control;
            this.toolbarEditor.Commands = null;
            resources.ApplyResources(this.toolbarEditor, "toolbarEditor");
            this.toolbarEditor.ItemCollection = null;
            this.toolbarEditor.MaxSubLevels = 0;
            this.toolbarEditor.Name = "toolbarEditor";
            this.toolbarEditor.SelectionChanged += new System.EventHandler(this.editorSelectionChanged);
            this.toolbarEditor.ResetToMatchTaskBarClicked += new System.EventHandler(this.editor_ResetToMatchTaskBarClicked);
            this.toolbarEditor.ResetToMatchContextMenuClicked += new System.EventHandler(this.editor_ResetToMatchContextMenuClicked);
            this.toolbarEditor.ResetToMatchToolbarClicked += new System.EventHandler(this.editor_ResetToMatchToolbarClicked);
            this.toolbarEditor.ResetToDefaultClicked += new System.EventHandler(this.editor_ResetToDefaultClicked);
            // 
            // tabPageContextMenu
            // 
            this.tabPageContextMenu.Controls.Add(this.contextMenuEditor);
            resources.ApplyResources(this.tabPageContextMenu, "tabPageContextMenu");
            this.tabPageContextMenu.Name = "tabPageContextMenu";
            // 
            // contextMenuEditor
            // 
            this.contextMenuEditor.BackColor = System.Drawing.SystemColors.Control;
            this.contextMenuEditor.Commands = null;
            resources.ApplyResources(this.contextMenuEditor, "contextMenuEditor");
            this.contextMenuEditor.ItemCollection = null;
            this.contextMenuEditor.MaxSubLevels = 0;
            this.contextMenuEditor.Name = "contextMenuEditor";
            this.contextMenuEditor.SelectionChanged += new System.EventHandler(this.editorSelectionChanged);
            this.contextMenuEditor.ResetToMatchTaskBarClicked += new System.EventHandler(this.editor_ResetToMatchTaskBarClicked);
            this.contextMenuEditor.ResetToMatchContextMenuClicked += new System.EventHandler(this.editor_ResetToMatchContextMenuClicked);
            this.contextMenuEditor.ResetToMatchToolbarClicked += new System.EventHandler(this.editor_ResetToMatchToolbarClicked);
            this.contextMenuEditor.ResetToDefaultClicked += new System.EventHandler(this.editor_ResetToDefaultClicked);
            // 
            // tabPageTaskBarMenu
            // 
            this.tabPageTaskBarMenu.Controls.Add(this.taskBarMenuEditor);
            resources.ApplyResources(this.tabPageTaskBarMenu, "tabPageTaskBarMenu");
            this.tabPageTaskBarMenu.Name = "tabPageTaskBarMenu";
            // 
            // taskBarMenuEditor
            // 
            this.taskBarMenuEditor.BackColor = System.Drawing.SystemColors.Control;
            this.taskBarMenuEditor.Commands = null;
            resources.ApplyResources(this.taskBarMenuEditor, "taskBarMenuEditor");
            this.taskBarMenuEditor.ItemCollection = null;
            this.taskBarMenuEditor.MaxSubLevels = 0;
            this.taskBarMenuEditor.Name = "taskBarMenuEditor";
            this.taskBarMenuEditor.SelectionChanged += new System.EventHandler(this.editorSelectionChanged);
            this.taskBarMenuEditor.ResetToMatchTaskBarClicked += new System.EventHandler(this.editor_ResetToMatchTaskBarClicked);
            this.taskBarMenuEditor.ResetToMatchContextMenuClicked += new System.EventHandler(this.editor_ResetToMatchContextMenuClicked);
            this.taskBarMenuEditor.ResetToMatchToolbarClicked += new System.EventHandler(this.editor_ResetToMatchToolbarClicked);
            this.taskBarMenuEditor.ResetToDefaultClicked += new System.EventHandler(this.editor_ResetToDefaultClicked);
            // 
            // customCommandLinkLabel
            // 
            this.customCommandLinkLabel.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.customCommandLinkLabel, "customCommandLinkLabel");
            this.customCommandLinkLabel.DisabledLinkColor = System.Drawing.SystemColors.HotTrack;
            this.customCommandLinkLabel.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.customCommandLinkLabel.Name = "customCommandLinkLabel";
            this.customCommandLinkLabel.TabStop = true;
            this.customCommandLinkLabel.UseCompatibleTextRendering = true;
            this.customCommandLinkLabel.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.customCommandLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.customCommandLinkLabel_LinkClicked);
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // rightPanel
            // 
            this.rightPanel.Controls.Add(this.tabControlProperties);
            resources.ApplyResources(this.rightPanel, "rightPanel");
            this.rightPanel.Name = "rightPanel";
            // 
            // tabControlProperties
            // 
            resources.ApplyResources(this.tabControlProperties, "tabControlProperties");
            this.tabControlProperties.Controls.Add(this.tabPageDragAndDrop);
            this.tabControlProperties.Controls.Add(this.tabPageSettings);
            this.tabControlProperties.Name = "tabControlProperties";
            this.tabControlProperties.SelectedIndex = 0;
            // 
            // tabPageDragAndDrop
            // 
            resources.ApplyResources(this.tabPageDragAndDrop, "tabPageDragAndDrop");
            this.tabPageDragAndDrop.Controls.Add(this.comboBoxCommandFilter);
            this.tabPageDragAndDrop.Controls.Add(this.panelToolbar);
            this.tabPageDragAndDrop.Controls.Add(this.labelDescription2);
            this.tabPageDragAndDrop.Controls.Add(this.textBoxCommandDescription);
            this.tabPageDragAndDrop.Controls.Add(this.webLayoutCommandList);
            this.tabPageDragAndDrop.Controls.Add(this.customCommandLinkLabel);
            this.tabPageDragAndDrop.Name = "tabPageDragAndDrop";
            // 
            // comboBoxCommandFilter
            // 
            resources.ApplyResources(this.comboBoxCommandFilter, "comboBoxCommandFilter");
            this.comboBoxCommandFilter.Items.AddRange(new object[] {
                                                                       resources.GetString("comboBoxCommandFilter.Items"),
                                                                       resources.GetString("comboBoxCommandFilter.Items1"),
                                                                       resources.GetString("comboBoxCommandFilter.Items2")});
            this.comboBoxCommandFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCommandFilter.Name = "comboBoxCommandFilter";
            this.comboBoxCommandFilter.SelectedIndexChanged += new System.EventHandler(this.comboBoxCommandFilter_SelectedIndexChanged);
            // 
            // panelToolbar
            // 
            resources.ApplyResources(this.panelToolbar, "panelToolbar");
            this.panelToolbar.Controls.Add(this.toolBarDragAndDrop);
            this.panelToolbar.Name = "panelToolbar";
            // 
            // toolBarDragAndDrop
            // 
            resources.ApplyResources(this.toolBarDragAndDrop, "toolBarDragAndDrop");
            this.toolBarDragAndDrop.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                                  this.toolBarButtonViewIcons,
                                                                                                  this.toolBarButtonViewDetails,
                                                                                                  this.toolBarButtonSeparator,
                                                                                                  this.toolBarButtonEdit});
            this.toolBarDragAndDrop.Divider = false;
            this.toolBarDragAndDrop.ImageList = this.imageListDragAndDropToolbar;
            this.toolBarDragAndDrop.Name = "toolBarDragAndDrop";
            this.toolBarDragAndDrop.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarDragAndDrop_ButtonClick);
            // 
            // toolBarButtonViewIcons
            // 
            resources.ApplyResources(this.toolBarButtonViewIcons, "toolBarButtonViewIcons");
            // 
            // toolBarButtonViewDetails
            // 
            resources.ApplyResources(this.toolBarButtonViewDetails, "toolBarButtonViewDetails");
            // 
            // toolBarButtonSeparator
            // 
            resources.ApplyResources(this.toolBarButtonSeparator, "toolBarButtonSeparator");
            // 
            // toolBarButtonEdit
            // 
            resources.ApplyResources(this.toolBarButtonEdit, "toolBarButtonEdit");
            // 
            // imageListDragAndDropToolbar
            // 
            this.imageListDragAndDropToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDragAndDropToolbar.ImageStream")));
            this.imageListDragAndDropToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListDragAndDropToolbar.Images.SetKeyName(0, "");
            this.imageListDragAndDropToolbar.Images.SetKeyName(1, "");
            this.imageListDragAndDropToolbar.Images.SetKeyName(2, "edit_mode.png");
            // 
            // labelDescription2
            // 
            resources.ApplyResources(this.labelDescription2, "labelDescription2");
            this.labelDescription2.Name = "labelDescription2";
            // 
            // textBoxCommandDescription
            // 
            resources.ApplyResources(this.textBoxCommandDescription, "textBoxCommandDescription");
            this.textBoxCommandDescription.Name = "textBoxCommandDescription";
            this.textBoxCommandDescription.ReadOnly = true;
            // 
            // webLayoutCommandList
            // 
            resources.ApplyResources(this.webLayoutCommandList, "webLayoutCommandList");
            this.webLayoutCommandList.BackColor = System.Drawing.SystemColors.Control;
            this.webLayoutCommandList.Commands = null;
            this.webLayoutCommandList.CommandViewFilter = Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutCommandList.CommandFilter.All;
            this.webLayoutCommandList.ContextMenu = this.contextMenuCommandList;
            this.webLayoutCommandList.IdentifyReadOnlyItems = false;
            this.webLayoutCommandList.Name = "webLayoutCommandList";
            this.webLayoutCommandList.View = System.Windows.Forms.View.Details;
            // 
            // contextMenuCommandList
            // 
            this.contextMenuCommandList.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                                    this.menuItemEditCommand,
                                                                                                    this.menuItemView});
            // 
            // menuItemEditCommand
            // 
            this.menuItemEditCommand.Index = 0;
            resources.ApplyResources(this.menuItemEditCommand, "menuItemEditCommand");
            this.menuItemEditCommand.Click += new System.EventHandler(this.menuItemEditCommand_Click);
            // 
            // menuItemView
            // 
            this.menuItemView.Index = 1;
            this.menuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                         this.menuItemDetails,
                                                                                         this.menuItemIcons});
            resources.ApplyResources(this.menuItemView, "menuItemView");
            // 
            // menuItemDetails
            // 
            this.menuItemDetails.Index = 0;
            resources.ApplyResources(this.menuItemDetails, "menuItemDetails");
            this.menuItemDetails.Click += new System.EventHandler(this.menuItemDetails_Click);
            // 
            // menuItemIcons
            // 
            this.menuItemIcons.Index = 1;
            resources.ApplyResources(this.menuItemIcons, "menuItemIcons");
            this.menuItemIcons.Click += new System.EventHandler(this.menuItemIcons_Click);
            // 
            // tabPageSettings
            // 
            this.tabPageSettings.Controls.Add(this.panelItemProperties);
            resources.ApplyResources(this.tabPageSettings, "tabPageSettings");
            this.tabPageSettings.Name = "tabPageSettings";
            // 
            // panelItemProperties
            // 
            this.panelItemProperties.Controls.Add(this.linkLabel1);
            this.panelItemProperties.Controls.Add(this.labelName);
            this.panelItemProperties.Controls.Add(this.textBoxItemName);
            this.panelItemProperties.Controls.Add(this.textBoxDisabledImageURL);
            this.panelItemProperties.Controls.Add(this.labelDisabledImageURL);
            this.panelItemProperties.Controls.Add(this.labelDescription);
            this.panelItemProperties.Controls.Add(this.labelTooltip);
            this.panelItemProperties.Controls.Add(this.textBoxDescription);
            this.panelItemProperties.Controls.Add(this.textBoxTooltip);
            this.panelItemProperties.Controls.Add(this.textBoxImageURL);
            this.panelItemProperties.Controls.Add(this.labelFlyoutImageURL);
            this.panelItemProperties.Controls.Add(this.pictureBoxDisabledImage);
            this.panelItemProperties.Controls.Add(this.pictureBoxImage);
            resources.ApplyResources(this.panelItemProperties, "panelItemProperties");
            this.panelItemProperties.Name = "panelItemProperties";
            this.panelItemProperties.Resize += new System.EventHandler(this.panelItemProperties_Resize);
            // 
            // linkLabel1
            // 
            this.linkLabel1.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.DisabledLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabel1.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.UseCompatibleTextRendering = true;
            this.linkLabel1.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.customCommandLinkLabel_LinkClicked);
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // textBoxItemName
            // 
            resources.ApplyResources(this.textBoxItemName, "textBoxItemName");
            this.textBoxItemName.Name = "textBoxItemName";
            // 
            // textBoxDisabledImageURL
            // 
            resources.ApplyResources(this.textBoxDisabledImageURL, "textBoxDisabledImageURL");
            this.textBoxDisabledImageURL.Name = "textBoxDisabledImageURL";
            // 
            // labelDisabledImageURL
            // 
            resources.ApplyResources(this.labelDisabledImageURL, "labelDisabledImageURL");
            this.labelDisabledImageURL.Name = "labelDisabledImageURL";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // labelTooltip
            // 
            resources.ApplyResources(this.labelTooltip, "labelTooltip");
            this.labelTooltip.Name = "labelTooltip";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            // 
            // textBoxTooltip
            // 
            resources.ApplyResources(this.textBoxTooltip, "textBoxTooltip");
            this.textBoxTooltip.Name = "textBoxTooltip";
            // 
            // textBoxImageURL
            // 
            resources.ApplyResources(this.textBoxImageURL, "textBoxImageURL");
            this.textBoxImageURL.Name = "textBoxImageURL";
            // 
            // labelFlyoutImageURL
            // 
            resources.ApplyResources(this.labelFlyoutImageURL, "labelFlyoutImageURL");
            this.labelFlyoutImageURL.Name = "labelFlyoutImageURL";
            // 
            // pictureBoxDisabledImage
            // 
            this.pictureBoxDisabledImage.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxDisabledImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBoxDisabledImage, "pictureBoxDisabledImage");
            this.pictureBoxDisabledImage.Name = "pictureBoxDisabledImage";
            this.pictureBoxDisabledImage.TabStop = false;
            // 
            // pictureBoxImage
            // 
            this.pictureBoxImage.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBoxImage, "pictureBoxImage");
            this.pictureBoxImage.Name = "pictureBoxImage";
            this.pictureBoxImage.TabStop = false;
            // 
            // WebLayoutControlEditor
            // 
            this.Controls.Add(this.rightPanel);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.leftPanel);
            this.Name = "WebLayoutControlEditor";
            resources.ApplyResources(this, "$this");
            this.leftPanel.ResumeLayout(false);
            this.tabControlUIControls.ResumeLayout(false);
            this.tabPageToolbar.ResumeLayout(false);
            this.tabPageContextMenu.ResumeLayout(false);
            this.tabPageTaskBarMenu.ResumeLayout(false);
            this.rightPanel.ResumeLayout(false);
            this.tabControlProperties.ResumeLayout(false);
            this.tabPageDragAndDrop.ResumeLayout(false);
            this.tabPageDragAndDrop.PerformLayout();
            this.panelToolbar.ResumeLayout(false);
            this.panelToolbar.PerformLayout();
            this.tabPageSettings.ResumeLayout(false);
            this.panelItemProperties.ResumeLayout(false);
            this.panelItemProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDisabledImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).EndInit();
            this.ResumeLayout(false);

        }

        private void RegisterControls()
        {
            // Detaching first keeps repeated calls from attaching the same handlers twice;
            // removing a handler that is not attached has no effect.
            DeregisterControls();

            webLayoutCommandList.ListView.DoubleClick += new EventHandler(this.CommandDoubleClicked);
            webLayoutCommandList.ListView.KeyPress += new KeyPressEventHandler(this.CommandListView_KeyPress);
            webLayoutCommandList.ListView.SelectedIndexChanged += new EventHandler(this.CommandListView_SelectedIndexChanged);

            // The loader is shared, so this subscription connects the control to images loaded for
            // any caller.
            WebLayoutImageLoader.GetInstance().ImageLoaded += new EventHandler(this.WebLayoutControlEditor_ImageLoaded);
        }

        private void DeregisterControls()
        {
            webLayoutCommandList.ListView.DoubleClick -= new EventHandler(this.CommandDoubleClicked);
            webLayoutCommandList.ListView.KeyPress -= new KeyPressEventHandler(this.CommandListView_KeyPress);
            WebLayoutImageLoader.GetInstance().ImageLoaded -= new EventHandler(this.WebLayoutControlEditor_ImageLoaded);
        }

        private void UpdateCommands()
        {
            // Passes the layout's command set to the list, or null when no layout is set, which
            // empties the list.
            webLayoutCommandList.Commands = this.webLayout != null ? this.webLayout.CommandSet : null;
        }

        private void CommandDoubleClicked(object sender, EventArgs e)
        {
            EditSelectedCommand();
        }

        /// <summary>
        /// Does nothing when no command is selected or when the enclosing ResourceControl is
        /// missing or is not a WebLayoutEditor; otherwise asks that editor to show custom commands
        /// for the selected command's name.
        /// </summary>
        private void EditSelectedCommand()
        {
            WebLayoutCommand command = webLayoutCommandList.GetSelectedCommand();
            if (command != null)
            {
                ResourceControl rc = ResourceControl.FindResourceControl(this);
                if (rc != null && rc is WebLayoutEditor)
                {
                    WebLayoutEditor ButtonEditor = rc as WebLayoutEditor;
                    ButtonEditor.ViewCustomCommands(command.Name);
                }
            }
        }

        /// <summary>
        /// Passes null rather than a command name, so the custom-command view opens with no
        /// particular command asked for.
        /// </summary>
        private void customCommandLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            ResourceControl rc = ResourceControl.FindResourceControl(this);
            if (rc != null && rc is WebLayoutEditor)
            {
                WebLayoutEditor ButtonEditor = rc as WebLayoutEditor;

                ButtonEditor.ViewCustomCommands(null);
            }
        }

        private void editorSelectionChanged(object sender, EventArgs e)
        {
            UpdateItemProperties();
        }

        /// <summary>
        /// Does nothing without a CommandHandler for this control. With a flyout selected the
        /// settings tab is shown and filled; with anything else, including no selection, the tab is
        /// removed. The command list then selects the chosen item's command or clears its
        /// selection.
        /// </summary>
        private void UpdateItemProperties() {

            Autodesk.MisaLor.Studio.UI.Command.CommandHandler ch = Autodesk.MisaLor.Studio.UI.Command.CommandHandler.FindCommandHandler(this);
            if (ch != null) {

                // The name box is detached first so it is left unbound to the previously shown
                // item when the new selection is not a flyout.
                ch.DeregisterControl(this.textBoxItemName);

                WebLayoutUIItemCollectionEditor uiCollectionEditor = this.CurrentEditor;

                WebLayoutUIItem uiItem = uiCollectionEditor.SelectedItem;

                // update flyouts
                if (uiItem != null && uiItem is WebLayoutFlyoutItem)
                {

                    // show additional (settings) tab
                    if (!this.tabControlProperties.TabPages.Contains(this.tabPageSettings))
                    {
                        // Pages are added at the end; with only two pages on this control, the
                        // settings tab returns to its second place.
                        this.tabControlProperties.TabPages.Add(this.tabPageSettings);
                    }

                    UpdateFlyoutProperties(uiItem as WebLayoutFlyoutItem);
                }
                else
                {
                    // hide additional (settings) tab
                    if (this.tabControlProperties.TabPages.Contains(this.tabPageSettings))
                    {
                        this.tabControlProperties.TabPages.Remove(this.tabPageSettings);
                    }
                }


                // update commands
                if (uiItem is WebLayoutCommandItem)
                {
                    WebLayoutCommandItem commandItem = uiItem as WebLayoutCommandItem;
                    webLayoutCommandList.SelectCommand(commandItem.Command);
                }
                else
                {
                    webLayoutCommandList.SelectCommand(null);
                }
            }
        }

        /// <summary>
        /// The five text boxes are detached from their previous commands before new text is
        /// written, then registered with new SetPropertyCommand objects bound to this flyout.
        /// </summary>
        private void UpdateFlyoutProperties(WebLayoutFlyoutItem flyout)
        {
            Autodesk.MisaLor.Studio.UI.Command.CommandHandler ch = Autodesk.MisaLor.Studio.UI.Command.CommandHandler.FindCommandHandler(this);
            // The handler is not null-checked here; the only caller, UpdateItemProperties, has
            // already found it.
            ch.DeregisterControl(this.textBoxItemName);
            ch.DeregisterControl(this.textBoxImageURL);
            ch.DeregisterControl(this.textBoxDisabledImageURL);
            ch.DeregisterControl(this.textBoxTooltip);
            ch.DeregisterControl(this.textBoxDescription);

            if (flyout != null)
            {
                // update text boxes
                this.textBoxItemName.Text = flyout.Label;
                this.textBoxImageURL.Text = flyout.ImageURL;
                this.textBoxDisabledImageURL.Text = flyout.DisabledImageURL;
                this.textBoxTooltip.Text = flyout.Tooltip;
                this.textBoxDescription.Text = flyout.Description;

                // update image controls
                this.pictureBoxImage.Image = WebLayoutImageLoader.GetInstance().GetImage(flyout.ImageURL);
                this.pictureBoxDisabledImage.Image = WebLayoutImageLoader.GetInstance().GetImage(flyout.DisabledImageURL);

                // register controls
                ch.RegisterTextBoxControl(this.textBoxItemName, new Autodesk.MisaLor.Studio.UI.Command.SetPropertyCommand(flyout, WebLayoutFlyoutItem.PROP_LABEL, LocalizedStrings.GetString("WebLayoutUIItem.NameChange")));
                ch.RegisterTextBoxControl(this.textBoxImageURL, new Autodesk.MisaLor.Studio.UI.Command.SetPropertyCommand(flyout, WebLayoutCommand.PROP_IMAGEURL, LocalizedStrings.GetString("WebLayoutUIItem.ImageURLChange")));
                ch.RegisterTextBoxControl(this.textBoxDisabledImageURL, new Autodesk.MisaLor.Studio.UI.Command.SetPropertyCommand(flyout, WebLayoutCommand.PROP_DISABLEDIMAGEURL, LocalizedStrings.GetString("WebLayoutUIItem.DisabledImageURLChange")));
                ch.RegisterTextBoxControl(this.textBoxTooltip, new Autodesk.MisaLor.Studio.UI.Command.SetPropertyCommand(flyout, WebLayoutCommand.PROP_TOOLTIP, LocalizedStrings.GetString("WebLayoutUIItem.TooltipChange")));
                ch.RegisterTextBoxControl(this.textBoxDescription, new Autodesk.MisaLor.Studio.UI.Command.SetPropertyCommand(flyout, WebLayoutCommand.PROP_DESCRIPTION, LocalizedStrings.GetString("WebLayoutUIItem.DescriptionChange")));
            }
        }

        /// <summary>
        /// Builds a fresh collection holding the defaults for the editor that raised the event; for
        /// any other sender the source stays empty, so the reset only clears the destination.
        /// </summary>
        private void editor_ResetToDefaultClicked(object sender, EventArgs e)
        {
            WebLayoutUIItemCollectionEditor editor = sender as WebLayoutUIItemCollectionEditor;

            WebLayoutUIItemCollection sourceCollection = new WebLayoutUIItemCollection();

            if (editor == this.contextMenuEditor)
            {
                WebLayoutContextMenu.AddDefaultItems(sourceCollection);
            }
            else if (editor == this.toolbarEditor)
            {
                WebLayoutToolbar.AddDefaultItems(sourceCollection);
            }
            else if (editor == this.taskBarMenuEditor)
            {
                WebLayoutTaskBar.AddDefaultItems(sourceCollection);
            }

            ResetCollectionContent(editor.ItemCollection, sourceCollection, LocalizedStrings.GetString("WebLayoutUIItemCollection.ResetToDefaults"), editor.MaxSubLevels);
            
        }

        /// <summary>
        /// Copies the layout's current context-menu items into the editor that raised the event,
        /// which assumes a layout has been assigned.
        /// </summary>
        private void editor_ResetToMatchContextMenuClicked(object sender, EventArgs e)
        {
            WebLayoutUIItemCollectionEditor editor = sender as WebLayoutUIItemCollectionEditor;

            ResetCollectionContent(editor.ItemCollection, this.webLayout.ContextMenu.MenuItems, LocalizedStrings.GetString("WebLayoutUIItemCollection.ResetToMatch"), editor.MaxSubLevels);
        }

        private void editor_ResetToMatchTaskBarClicked(object sender, EventArgs e)
        {
            WebLayoutUIItemCollectionEditor editor = sender as WebLayoutUIItemCollectionEditor;

            ResetCollectionContent(editor.ItemCollection, this.webLayout.TaskPane.TaskBar.MenuButtons, LocalizedStrings.GetString("WebLayoutUIItemCollection.ResetToMatch"), editor.MaxSubLevels);
        }

        private void editor_ResetToMatchToolbarClicked(object sender, EventArgs e)
        {
            WebLayoutUIItemCollectionEditor editor = sender as WebLayoutUIItemCollectionEditor;

            ResetCollectionContent(editor.ItemCollection, this.webLayout.Toolbar.Buttons, LocalizedStrings.GetString("WebLayoutUIItemCollection.ResetToMatch"), editor.MaxSubLevels);

        }

        /// <summary>
        /// Does nothing when either collection is null. The clear goes to the handler as its own
        /// command, then all additions go into one composite command with the given description.
        /// </summary>
        private void ResetCollectionContent(WebLayoutUIItemCollection destCollection, WebLayoutUIItemCollection srcCollection, string commandDescription, int maxSubLevels)
        {
            if (destCollection != null && srcCollection != null)
            {
                Autodesk.MisaLor.Studio.UI.Command.CommandHandler handler = Autodesk.MisaLor.Studio.UI.Command.CommandHandler.FindCommandHandler(this);

                // add clear command (deals with selection change etc.)
                handler.AddCommand(new Autodesk.MisaLor.Studio.UI.Command.ModelObjectCollection.ClearItemsCommand(destCollection, LocalizedStrings.GetString("WebLayoutUIItemCollection.ClearItems")));

                // add composite with new items to clear command
                try
                {
                    handler.StartCompositeCommand(commandDescription);
                    AddCollectionContent(destCollection, srcCollection, 0, maxSubLevels);
                }
                finally
                {
                    // Ending the composite in finally keeps the handler out of composite mode even
                    // when an add throws partway.
                    handler.EndCompositeCommand();
                }
            }
        }

        /// <summary>
        /// Copies items recursively, adding each one to destCollection through AddItemCommand.
        /// Example with maxSubLevels 0 and source A, flyout F{B, flyout G{C}}: F is flattened to
        /// separator, B, then G gives separator, C, separator, and F's closing separator follows,
        /// giving A, sep, B, sep, C, sep, sep.
        /// </summary>
        private void AddCollectionContent(WebLayoutUIItemCollection destCollection, WebLayoutUIItemCollection srcCollection, int startLevel, int maxSubLevels)
        {
            Autodesk.MisaLor.Studio.UI.Command.CommandHandler handler = Autodesk.MisaLor.Studio.UI.Command.CommandHandler.FindCommandHandler(this);

            // add items
            foreach(WebLayoutUIItem item in srcCollection)
            {
                // handle flyouts differently depending on nesting level
                if (item is WebLayoutFlyoutItem)
                {
                    // A flyout at or past the allowed depth is not copied; its sub-items are
                    // inlined between two separators in the current collection.
                    if (startLevel >= maxSubLevels)
                    {
                        WebLayoutSeparatorItem startSep = new WebLayoutSeparatorItem();
                        handler.AddCommand(new Autodesk.MisaLor.Studio.UI.Command.ModelObjectCollection.AddItemCommand(destCollection, startSep, LocalizedStrings.GetString("WebLayoutUIItemCollection.AddItem")));

                        // The level is not increased because the sub-items land in the same
                        // destination collection.
                        AddCollectionContent(destCollection, (item as WebLayoutFlyoutItem).SubItems, startLevel, maxSubLevels);

                        WebLayoutSeparatorItem endSep = new WebLayoutSeparatorItem();
                        handler.AddCommand(new Autodesk.MisaLor.Studio.UI.Command.ModelObjectCollection.AddItemCommand(destCollection, endSep, LocalizedStrings.GetString("WebLayoutUIItemCollection.AddItem")));
                    }
                    else
                    {
                        // The flyout is cloned, and the recursion fills the clone's SubItems from
                        // the source's SubItems, one level deeper, so the new tree holds no items
                        // shared with the source.
                        WebLayoutFlyoutItem flyout = (item as WebLayoutFlyoutItem).Clone() as WebLayoutFlyoutItem;
                        handler.AddCommand(new Autodesk.MisaLor.Studio.UI.Command.ModelObjectCollection.AddItemCommand(destCollection, flyout, LocalizedStrings.GetString("WebLayoutUIItemCollection.AddItem")));

                        AddCollectionContent(flyout.SubItems, (item as WebLayoutFlyoutItem).SubItems, startLevel + 1, maxSubLevels);
                    }
                }
                else
                {
                    WebLayoutUIItem destItem = item.Clone();
                    handler.AddCommand(new Autodesk.MisaLor.Studio.UI.Command.ModelObjectCollection.AddItemCommand(destCollection, destItem, LocalizedStrings.GetString("WebLayoutUIItemCollection.AddItem")));
                }
            }
        }

        /// <summary>
        /// Example: panel width 400, name box left at 100 and a right margin of 10 give w = 290,
        /// capped at MaxTextFieldWidth when that is smaller. The two image URL boxes get w adjusted
        /// by the offset between the box's left edge and its picture box's left edge.
        /// </summary>
        private void panelItemProperties_Resize(object sender, System.EventArgs e)
        {
            int w = this.panelItemProperties.Width - this.textBoxItemName.Left - MisaLorStudio.TextFieldRightMargin;
            if ( w > MisaLorStudio.MaxTextFieldWidth ) 
                w = MisaLorStudio.MaxTextFieldWidth;
            this.textBoxItemName.Width = w;

            this.textBoxImageURL.Width = w - this.textBoxImageURL.Left + this.pictureBoxImage.Left;
            this.textBoxDisabledImageURL.Width = w - this.textBoxDisabledImageURL.Left + this.pictureBoxDisabledImage.Left;
            this.textBoxTooltip.Width = w;
            this.textBoxDescription.Width = w;
        }

        /// <summary>
        /// Changing the selected tab also changes which editor CurrentEditor returns.
        /// </summary>
        public void ActivateToolbarTab()
        {
            this.tabControlUIControls.SelectedTab = this.tabPageToolbar;
        }

        public void ActivateContextMenuTab()
        {
            this.tabControlUIControls.SelectedTab = this.tabPageContextMenu;
        }

        public void ActivateTaskBarMenuTab()
        {
            this.tabControlUIControls.SelectedTab = this.tabPageTaskBarMenu;
        }

        /// <summary>
        /// The loader may raise this off the UI thread, so Invoke runs UpdateItemProperties on the
        /// control's thread; it is skipped until a handle exists, because Invoke needs one.
        /// </summary>
        private void WebLayoutControlEditor_ImageLoaded(object sender, EventArgs e)
        {
            if (this.IsHandleCreated)
            {
                this.Invoke(new ImageLoadedCallback(UpdateItemProperties));
            }
        }

        private delegate void ImageLoadedCallback();

        /// <summary>
        /// Any character key typed in the command list opens the selected command, the same as a
        /// double-click.
        /// </summary>
        private void CommandListView_KeyPress(object sender, KeyPressEventArgs e)
        {
            EditSelectedCommand();
        }

        private void menuItemEditCommand_Click(object sender, EventArgs e)
        {
            EditSelectedCommand();
        }

        /// <summary>
        /// The Edit menu item and Edit toolbar button are enabled only while a command is selected,
        /// and the read-only description box shows that command's description.
        /// </summary>
        private void CommandListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            WebLayoutCommand command = webLayoutCommandList.GetSelectedCommand();
            if (command != null)
            {
                menuItemEditCommand.Enabled =
                toolBarButtonEdit.Enabled = true;
                this.textBoxCommandDescription.Text = command.Description;
            }
            else
            {
                menuItemEditCommand.Enabled =
                toolBarButtonEdit.Enabled = false;
                textBoxCommandDescription.Text = string.Empty;
            }
        }

        private void comboBoxCommandFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (comboBoxCommandFilter.SelectedIndex)
            {
                case 0:
                    webLayoutCommandList.CommandViewFilter = WebLayoutCommandList.CommandFilter.All;
                    break;

                // Before switching to built-in commands, an editable selected command is
                // deselected.
                case 1:
                    WebLayoutCommand command = webLayoutCommandList.GetSelectedCommand();
                    if (command != null && command.IsEditable())
                        webLayoutCommandList.SelectCommand(null);

                    webLayoutCommandList.CommandViewFilter = WebLayoutCommandList.CommandFilter.BuiltIn;
                    break;

                // Before switching to custom commands, a non-editable selected command is
                // deselected.
                case 2:
                    WebLayoutCommand command2 = webLayoutCommandList.GetSelectedCommand();
                    if (command2 != null && !command2.IsEditable())
                        webLayoutCommandList.SelectCommand(null);

                    webLayoutCommandList.CommandViewFilter = WebLayoutCommandList.CommandFilter.Custom;
                    break;
            }
        }

        /// <summary>
        /// Maps the list's filter back to a combo index; a filter not matched below leaves -1,
        /// which clears the combo's selection. Changing the index raises
        /// comboBoxCommandFilter_SelectedIndexChanged, which applies the same filter again.
        /// </summary>
        private void webLayoutCommandList_FilterChanged(object sender, EventArgs e)
        {
            int selectedIndex = -1;

            switch (webLayoutCommandList.CommandViewFilter)
            {
                case WebLayoutCommandList.CommandFilter.All:
                    selectedIndex = 0;
                    break;

                case WebLayoutCommandList.CommandFilter.BuiltIn:
                    selectedIndex = 1;
                    break;

                case WebLayoutCommandList.CommandFilter.Custom:
                    selectedIndex = 2;
                    break;
            }

            comboBoxCommandFilter.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// These menu items change only the view; the pushed toolbar state and the saved preference
        /// are updated only by toolBarDragAndDrop_ButtonClick.
        /// </summary>
        private void menuItemIcons_Click(object sender, EventArgs e)
        {
            webLayoutCommandList.View = View.LargeIcon;
        }

        private void menuItemDetails_Click(object sender, EventArgs e)
        {
            webLayoutCommandList.View = View.Details;
        }

        /// <summary>
        /// Each view button applies its view, updates the pushed state and saves preferences; the
        /// Edit button opens the selected command.
        /// </summary>
        private void toolBarDragAndDrop_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            if (e.Button == toolBarButtonViewDetails)
            {
                webLayoutCommandList.View = View.Details;

                UpdateViewButtons();
                SaveViewSettings();
            }
            else if (e.Button == toolBarButtonViewIcons)
            {
                webLayoutCommandList.View = View.LargeIcon;

                UpdateViewButtons();
                SaveViewSettings();
            }
            else if (e.Button == toolBarButtonEdit)
            {
                EditSelectedCommand();
            }
        }

        /// <summary>
        /// Any view other than Details shows the icons button as pushed.
        /// </summary>
        private void UpdateViewButtons()
        {
            if (webLayoutCommandList.View == View.Details)
            {
                toolBarButtonViewDetails.Pushed = true;
                toolBarButtonViewIcons.Pushed = false;
            }
            else
            {
                toolBarButtonViewDetails.Pushed = false;
                toolBarButtonViewIcons.Pushed = true;
            }
        }

        /// <summary>
        /// Each preference is parsed by enum name, and a missing or unparsable value throws and is
        /// caught. A bad view value leaves the current view as it is; a bad filter value falls back
        /// to All and combo index 0.
        /// </summary>
        private void LoadViewSettings()
        {
            System.Windows.Forms.View viewMode = System.Windows.Forms.View.LargeIcon;

            try
            {
                string viewModePref = Preference.WebLayoutEditor.CommandListViewMode.Value;
                viewMode = (View)System.Enum.Parse(typeof(View), viewModePref);

                webLayoutCommandList.View = viewMode;
            }
            catch (Exception)
            { }

            try
            {
                string viewFilterPref = Preference.WebLayoutEditor.CommandListFilter.Value;
                WebLayoutCommandList.CommandFilter commandFilter = (WebLayoutCommandList.CommandFilter)System.Enum.Parse(typeof(WebLayoutCommandList.CommandFilter), viewFilterPref);
                webLayoutCommandList.CommandViewFilter = commandFilter;
            }
            catch (Exception)
            {
                webLayoutCommandList.CommandViewFilter = WebLayoutCommandList.CommandFilter.All;
                comboBoxCommandFilter.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Writes enum names with ToString, the form LoadViewSettings parses back; the filter is
        /// saved here too, although only the view buttons call this.
        /// </summary>
        private void SaveViewSettings()
        {
            Preference.WebLayoutEditor.CommandListViewMode.Value = webLayoutCommandList.View.ToString();
            Preference.WebLayoutEditor.CommandListFilter.Value = webLayoutCommandList.CommandViewFilter.ToString();
        }
    }
}
