/*
 * Shows a tree of UI items (command, separator and flyout items, where a flyout holds sub items)
 * in a TreeView. It turns toolbar clicks, context menu picks, label edits and drag and drop into
 * undoable commands sent to the CommandHandler found for this control. Change events from the item
 * collection and the command collection call UpdateControls, which rebuilds the node tree while
 * keeping expansion and selection. SuspendUpdate and ResumeUpdate group the several commands of
 * one move into a single rebuild. The dropIntoFlyouts flag is shared by the drop prompt,
 * InsertItem and MoveMenuItem, and decides whether a flyout target takes the item inside it or has
 * it placed before it. MaxSubLevels limits how deep flyouts may nest.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// A user control that pairs a toolbar with a tree whose labels can be edited; a host supplies
    /// ItemCollection and Commands and listens to SelectionChanged and the Reset events.
    /// </summary>
    [ToolboxItem(false)]
    public class WebLayoutUIItemCollectionEditor : System.Windows.Forms.UserControl
    {
        #region Fields
        /// <summary>
        /// Background given to the tree node under the cursor during a drag; HighlightNode saves
        /// the node's own colour in prevColor so it can be put back.
        /// </summary>
        private static Color HIGHLIGHT_COLOR = Color.LightGray; 
        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.ToolBar contextMenuToolbar;
        private System.Windows.Forms.ImageList toolbarImageList;
        private System.Windows.Forms.ToolBarButton addButton;
        private System.Windows.Forms.ToolBarButton moveUpButton;
        private System.Windows.Forms.ToolBarButton moveDownButton;
        private System.Windows.Forms.ToolBarButton removeButton;
        private System.Windows.Forms.ToolBarButton resetButton;
        private System.Windows.Forms.ContextMenu resetMenu;
        private System.Windows.Forms.ToolBarButton separator1;
        private System.Windows.Forms.ToolBarButton separator2;
        private System.Windows.Forms.ToolBarButton separator3;
        private System.Windows.Forms.ContextMenu addItemMenu;
        private System.Windows.Forms.MenuItem addCommandMenuItem;
        private System.Windows.Forms.MenuItem addFlyoutMenuItem;
        private System.Windows.Forms.MenuItem addSeparatorMenuItem;
        private System.Windows.Forms.ContextMenu treeViewContextMenu;
        private System.Windows.Forms.MenuItem addSeparatorMenuItem2;
        private System.Windows.Forms.MenuItem addFlyoutMenuItem2;
        private System.Windows.Forms.MenuItem addGroup;
        private System.Windows.Forms.MenuItem removeMenuItem2;
        private System.Windows.Forms.MenuItem resetMenuItem;
        private System.Windows.Forms.MenuItem resetToDefaultsMenuItem;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem moveUpMenuItem;
        private System.Windows.Forms.MenuItem moveDownMenuItem;
        private System.Windows.Forms.ContextMenu dropItemContextMenu;
        private System.Windows.Forms.MenuItem insertBeforeFlyout;
        private System.Windows.Forms.MenuItem addToFlyout;

        // whether a flyout label is currently being edited
        private bool editingName = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Depth of nested SuspendUpdate calls; while it is above zero, UpdateControls only records
        /// that a rebuild is owed and does not rebuild the tree.
        /// </summary>
        private int suspendUpdate = 0;
        /// <summary>
        /// Set when a rebuild was requested while updates were suspended, so ResumeUpdate knows to
        /// run one when the depth returns to zero; cleared after each real rebuild.
        /// </summary>
        private bool updateRequired = false;
        private System.Windows.Forms.MenuItem menuItemResetDefaults;
        private System.Windows.Forms.MenuItem menuItemResetToMatchToolbar;
        private System.Windows.Forms.MenuItem menuItemResetToMatchContext;
        private System.Windows.Forms.MenuItem menuItemResetToMatchTaskBar;
        private System.Windows.Forms.MenuItem menuItemBuiltIn;
        private System.Windows.Forms.MenuItem menuItemBuiltIn2;
        private System.Windows.Forms.MenuItem addCommandMenuItem2;
        /// <summary>
        /// Item to select after the deferred rebuild; each suspended UpdateControls call overwrites
        /// it, so the last request made during a batch wins.
        /// </summary>
        private WebLayoutUIItem pendingSelection = null;
        private System.Windows.Forms.MenuItem menuItemResetToMatchToolbar2;
        private System.Windows.Forms.MenuItem menuItemResetToMatchContext2;
        private System.Windows.Forms.MenuItem menuItemResetToMatchTaskBar2;
        private System.Windows.Forms.ToolBarButton toolBarButtonRename;
        private System.Windows.Forms.MenuItem menuItemRename;

        /// <summary>
        /// Model being edited; the tree mirrors it, and its change events drive rebuilds while its
        /// handlers are registered.
        /// </summary>
        private WebLayoutUIItemCollection itemCollection;
        /// <summary>
        /// Used to turn a command item's command name into a label and an image, and to fill the
        /// Add Command menus; its change events also trigger rebuilds.
        /// </summary>
        private WebLayoutCommandCollection commands;
        /// <summary>
        /// Deepest flyout nesting allowed; 0 turns off flyout creation and renaming (see
        /// MaxSubLevels and UpdateToolbarAndContextMenu).
        /// </summary>
        private int maxSubLevels;

        /// <summary>
        /// Raised after the tree selection changes, once the toolbar and menu states have been
        /// refreshed.
        /// </summary>
        public event EventHandler SelectionChanged;
        /// <summary>
        /// Raised by the reset menus; the editor only forwards these clicks and changes no data
        /// itself.
        /// </summary>
        public event EventHandler ResetToDefaultClicked;
        public event EventHandler ResetToMatchToolbarClicked;
        public event EventHandler ResetToMatchContextMenuClicked;
        public event EventHandler ResetToMatchTaskBarClicked;
        #endregion

        #region Constructor and destructor
        /// <summary>
        /// Builds the designer controls, then gives the tree the image list of the image-loader
        /// singleton so that the indexes from GetImageIndex match it. It also subscribes to
        /// ImageLoaded so the tree repaints when images arrive later.
        /// </summary>
        public WebLayoutUIItemCollectionEditor()
        {
            InitializeComponent();

            contextMenuToolbar.ButtonSize = Size.Empty;

            treeView.ImageList = WebLayoutImageLoader.GetInstance().ImageList;

            WebLayoutImageLoader.GetInstance().ImageLoaded += new EventHandler(WebLayoutUIItemCollectionEditor_ImageLoaded);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Swapping the collection removes the handlers from the old collection (DeregisterControls
        /// runs before the field changes), rebuilds the tree for the new one and adds handlers to
        /// it; assigning the same instance does nothing.
        /// </summary>
        public WebLayoutUIItemCollection ItemCollection
        {
            get { return itemCollection; }
            set
            {
                if (itemCollection != value)
                {
                    DeregisterControls();
                    itemCollection = value;
                    UpdateControls();
                    RegisterControls();
                }
            }
        }

        /// <summary>
        /// Same swap sequence as ItemCollection; a new command set changes node labels and images
        /// and the Add Command menus, so the tree is rebuilt.
        /// </summary>
        public WebLayoutCommandCollection Commands
        {
            get { return commands; }
            set
            {
                if (commands != value)
                {
                    DeregisterControls();
                    commands = value;
                    UpdateControls();
                    RegisterControls();
                }
            }
        }

        /// <summary>
        /// Any value above zero shows the flyout and rename entries. Zero hides them, because only
        /// flyout labels can be edited and no flyouts can be created.
        /// </summary>
        public int MaxSubLevels
        {
            get { return maxSubLevels; }
            set
            {
                maxSubLevels = value;
                addFlyoutMenuItem.Visible = addFlyoutMenuItem2.Visible = toolBarButtonRename.Visible = menuItemRename.Visible = (MaxSubLevels > 0);
            }
        }

        /// <summary>
        /// Decides placement on a flyout target: true puts new or moved items inside the flyout's
        /// sub items, false puts them before the flyout in its parent collection. treeView_DragDrop
        /// and the drop prompt's Select handlers set it, InsertItem and MoveMenuItem read it, and
        /// it keeps its value between operations.
        /// </summary>
        private bool dropIntoFlyouts = true;

        /// <summary>
        /// Model item behind the selected node, or null when nothing is selected or the node's Tag
        /// holds no item.
        /// </summary>
        public WebLayoutUIItem SelectedItem
        {
            get { return GetItem(treeView.SelectedNode); }
        }

        /// <summary>
        /// Write-only switches that show or hide the matching reset entry in both the toolbar
        /// drop-down and the tree context menu.
        /// </summary>
        public bool AllowResetToMatchToolbar
        {
            set
            {
                menuItemResetToMatchToolbar.Visible = menuItemResetToMatchToolbar2.Visible = value;
            }
        }

        public bool AllowResetToMatchContextMenu
        {
            set
            {
                menuItemResetToMatchContext.Visible = menuItemResetToMatchContext2.Visible = value;
            }
        }

        public bool AllowResetToMatchTaskBar
        {
            set
            {
                menuItemResetToMatchTaskBar.Visible = menuItemResetToMatchTaskBar2.Visible = value;
            }
        }

        #endregion

        /// <summary>
        /// Commits any label edit in progress (EndEdit(false) does not cancel it), which runs
        /// treeView_AfterLabelEdit and turns the new label into a command.
        /// </summary>
        public void EndEditing()
        {
            if (treeView.SelectedNode != null)
            {
                treeView.SelectedNode.EndEdit(false);
            }
        }

        /// <summary>
        /// True between BeforeLabelEdit accepting an edit and AfterLabelEdit finishing it, or while
        /// the selected node reports that it is being edited.
        /// </summary>
        public bool IsEditingNode
        {
            get
            {
                return editingName || (treeView.SelectedNode != null && treeView.SelectedNode.IsEditing);
            }
        }

        #region Disposing
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer-built layout. The toolbar's Add and Reset buttons carry drop-down menus, and
        /// the tree's context menu reuses the same Click handlers for add, remove, move and reset,
        /// so the toolbar and the menu act the same way. dropItemContextMenu is attached to no
        /// control and is shown only by treeView_DragDrop.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebLayoutUIItemCollectionEditor));
            this.contextMenuToolbar = new System.Windows.Forms.ToolBar();
            this.addButton = new System.Windows.Forms.ToolBarButton();
            this.addItemMenu = new System.Windows.Forms.ContextMenu();
            this.addCommandMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItemBuiltIn = new System.Windows.Forms.MenuItem();
            this.addFlyoutMenuItem = new System.Windows.Forms.MenuItem();
            this.addSeparatorMenuItem = new System.Windows.Forms.MenuItem();
            this.toolBarButtonRename = new System.Windows.Forms.ToolBarButton();
            this.separator1 = new System.Windows.Forms.ToolBarButton();
            this.moveUpButton = new System.Windows.Forms.ToolBarButton();
            this.moveDownButton = new System.Windows.Forms.ToolBarButton();
            this.separator2 = new System.Windows.Forms.ToolBarButton();
            this.removeButton = new System.Windows.Forms.ToolBarButton();
            this.separator3 = new System.Windows.Forms.ToolBarButton();
            this.resetButton = new System.Windows.Forms.ToolBarButton();
            this.resetMenu = new System.Windows.Forms.ContextMenu();
            this.menuItemResetDefaults = new System.Windows.Forms.MenuItem();
            this.menuItemResetToMatchToolbar = new System.Windows.Forms.MenuItem();
            this.menuItemResetToMatchContext = new System.Windows.Forms.MenuItem();
            this.menuItemResetToMatchTaskBar = new System.Windows.Forms.MenuItem();
            this.toolbarImageList = new System.Windows.Forms.ImageList(this.components);
            this.treeView = new System.Windows.Forms.TreeView();
            this.treeViewContextMenu = new System.Windows.Forms.ContextMenu();
            this.addGroup = new System.Windows.Forms.MenuItem();
            this.addCommandMenuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemBuiltIn2 = new System.Windows.Forms.MenuItem();
            this.addFlyoutMenuItem2 = new System.Windows.Forms.MenuItem();
            this.addSeparatorMenuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemRename = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.moveUpMenuItem = new System.Windows.Forms.MenuItem();
            this.moveDownMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.removeMenuItem2 = new System.Windows.Forms.MenuItem();
            this.resetMenuItem = new System.Windows.Forms.MenuItem();
            this.resetToDefaultsMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItemResetToMatchToolbar2 = new System.Windows.Forms.MenuItem();
            this.menuItemResetToMatchContext2 = new System.Windows.Forms.MenuItem();
            this.menuItemResetToMatchTaskBar2 = new System.Windows.Forms.MenuItem();
            this.dropItemContextMenu = new System.Windows.Forms.ContextMenu();
            this.insertBeforeFlyout = new System.Windows.Forms.MenuItem();
            this.addToFlyout = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // contextMenuToolbar
            // 
            resources.ApplyResources(this.contextMenuToolbar, "contextMenuToolbar");
            this.contextMenuToolbar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.addButton,
            this.toolBarButtonRename,
            this.separator1,
            this.moveUpButton,
            this.moveDownButton,
            this.separator2,
            this.removeButton,
            this.separator3,
            this.resetButton});
            this.contextMenuToolbar.Divider = false;
            this.contextMenuToolbar.ImageList = this.toolbarImageList;
            this.contextMenuToolbar.Name = "contextMenuToolbar";
            this.contextMenuToolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.contextMenuToolbar_ButtonClick);
            // 
            // addButton
            // 
            this.addButton.DropDownMenu = this.addItemMenu;
            resources.ApplyResources(this.addButton, "addButton");
            // 
            // addItemMenu
            // 
            this.addItemMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.addCommandMenuItem,
            this.addFlyoutMenuItem,
            this.addSeparatorMenuItem});
            // 
            // addCommandMenuItem
            // 
            resources.ApplyResources(this.addCommandMenuItem, "addCommandMenuItem");
            this.addCommandMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemBuiltIn});
            // 
            // menuItemBuiltIn
            // 
            resources.ApplyResources(this.menuItemBuiltIn, "menuItemBuiltIn");
            // 
            // addFlyoutMenuItem
            // 
            resources.ApplyResources(this.addFlyoutMenuItem, "addFlyoutMenuItem");
            this.addFlyoutMenuItem.Click += new System.EventHandler(this.addFlyoutMenuItem_Click);
            // 
            // addSeparatorMenuItem
            // 
            resources.ApplyResources(this.addSeparatorMenuItem, "addSeparatorMenuItem");
            this.addSeparatorMenuItem.Click += new System.EventHandler(this.addSeparatorMenuItem_Click);
            // 
            // toolBarButtonRename
            // 
            resources.ApplyResources(this.toolBarButtonRename, "toolBarButtonRename");
            // 
            // separator1
            // 
            resources.ApplyResources(this.separator1, "separator1");
            // 
            // moveUpButton
            // 
            resources.ApplyResources(this.moveUpButton, "moveUpButton");
            // 
            // moveDownButton
            // 
            resources.ApplyResources(this.moveDownButton, "moveDownButton");
            // 
            // separator2
            // 
            resources.ApplyResources(this.separator2, "separator2");
            // 
            // removeButton
            // 
            resources.ApplyResources(this.removeButton, "removeButton");
            // 
            // separator3
            // 
            resources.ApplyResources(this.separator3, "separator3");
            // 
            // resetButton
            // 
            this.resetButton.DropDownMenu = this.resetMenu;
            resources.ApplyResources(this.resetButton, "resetButton");
            // 
            // resetMenu
            // 
            this.resetMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemResetDefaults,
            this.menuItemResetToMatchToolbar,
            this.menuItemResetToMatchContext,
            this.menuItemResetToMatchTaskBar});
            // 
            // menuItemResetDefaults
            // 
            resources.ApplyResources(this.menuItemResetDefaults, "menuItemResetDefaults");
            this.menuItemResetDefaults.Click += new System.EventHandler(this.menuItemResetDefaults_Click);
            // 
            // menuItemResetToMatchToolbar
            // 
            resources.ApplyResources(this.menuItemResetToMatchToolbar, "menuItemResetToMatchToolbar");
            this.menuItemResetToMatchToolbar.Click += new System.EventHandler(this.menuItemResetToMatchToolbar_Click);
            // 
            // menuItemResetToMatchContext
            // 
            resources.ApplyResources(this.menuItemResetToMatchContext, "menuItemResetToMatchContext");
            this.menuItemResetToMatchContext.Click += new System.EventHandler(this.menuItemResetToMatchContext_Click);
            // 
            // menuItemResetToMatchTaskBar
            // 
            resources.ApplyResources(this.menuItemResetToMatchTaskBar, "menuItemResetToMatchTaskBar");
            this.menuItemResetToMatchTaskBar.Click += new System.EventHandler(this.menuItemResetToMatchTaskBar_Click);
            // 
            // toolbarImageList
            // 
            this.toolbarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarImageList.ImageStream")));
            this.toolbarImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.toolbarImageList.Images.SetKeyName(0, "new_generic.png");
            this.toolbarImageList.Images.SetKeyName(1, "rename.png");
            this.toolbarImageList.Images.SetKeyName(2, "move_up.png");
            this.toolbarImageList.Images.SetKeyName(3, "move_down.png");
            this.toolbarImageList.Images.SetKeyName(4, "remove.png");
            this.toolbarImageList.Images.SetKeyName(5, "");
            // 
            // treeView
            // 
            this.treeView.AllowDrop = true;
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView.ContextMenu = this.treeViewContextMenu;
            this.treeView.HideSelection = false;
            this.treeView.ItemHeight = 16;
            this.treeView.LabelEdit = true;
            this.treeView.Name = "treeView";
            this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
            this.treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
            this.treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_AfterLabelEdit);
            this.treeView.DragLeave += new System.EventHandler(this.treeView_DragLeave);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_BeforeLabelEdit);
            this.treeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView_ItemDrag);
            this.treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDown);
            // 
            // treeViewContextMenu
            // 
            this.treeViewContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.addGroup,
            this.menuItemRename,
            this.menuItem2,
            this.moveUpMenuItem,
            this.moveDownMenuItem,
            this.menuItem3,
            this.removeMenuItem2,
            this.resetMenuItem});
            // 
            // addGroup
            // 
            this.addGroup.Index = 0;
            this.addGroup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.addCommandMenuItem2,
            this.addFlyoutMenuItem2,
            this.addSeparatorMenuItem2});
            resources.ApplyResources(this.addGroup, "addGroup");
            // 
            // addCommandMenuItem2
            // 
            this.addCommandMenuItem2.Index = 0;
            this.addCommandMenuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemBuiltIn2});
            resources.ApplyResources(this.addCommandMenuItem2, "addCommandMenuItem2");
            // 
            // menuItemBuiltIn2
            // 
            this.menuItemBuiltIn2.Index = 0;
            resources.ApplyResources(this.menuItemBuiltIn2, "menuItemBuiltIn2");
            // 
            // addFlyoutMenuItem2
            // 
            this.addFlyoutMenuItem2.Index = 1;
            resources.ApplyResources(this.addFlyoutMenuItem2, "addFlyoutMenuItem2");
            this.addFlyoutMenuItem2.Click += new System.EventHandler(this.addFlyoutMenuItem_Click);
            // 
            // addSeparatorMenuItem2
            // 
            this.addSeparatorMenuItem2.Index = 2;
            resources.ApplyResources(this.addSeparatorMenuItem2, "addSeparatorMenuItem2");
            this.addSeparatorMenuItem2.Click += new System.EventHandler(this.addSeparatorMenuItem_Click);
            // 
            // menuItemRename
            // 
            this.menuItemRename.Index = 1;
            resources.ApplyResources(this.menuItemRename, "menuItemRename");
            this.menuItemRename.Click += new System.EventHandler(this.menuItemRename_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 2;
            resources.ApplyResources(this.menuItem2, "menuItem2");
            // 
            // moveUpMenuItem
            // 
            this.moveUpMenuItem.Index = 3;
            resources.ApplyResources(this.moveUpMenuItem, "moveUpMenuItem");
            this.moveUpMenuItem.Click += new System.EventHandler(this.moveUpMenuItem_Click);
            // 
            // moveDownMenuItem
            // 
            this.moveDownMenuItem.Index = 4;
            resources.ApplyResources(this.moveDownMenuItem, "moveDownMenuItem");
            this.moveDownMenuItem.Click += new System.EventHandler(this.moveDownMenuItem_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 5;
            resources.ApplyResources(this.menuItem3, "menuItem3");
            // 
            // removeMenuItem2
            // 
            this.removeMenuItem2.Index = 6;
            resources.ApplyResources(this.removeMenuItem2, "removeMenuItem2");
            this.removeMenuItem2.Click += new System.EventHandler(this.removeMenuItem2_Click);
            // 
            // resetMenuItem
            // 
            this.resetMenuItem.Index = 7;
            this.resetMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.resetToDefaultsMenuItem,
            this.menuItemResetToMatchToolbar2,
            this.menuItemResetToMatchContext2,
            this.menuItemResetToMatchTaskBar2});
            resources.ApplyResources(this.resetMenuItem, "resetMenuItem");
            // 
            // resetToDefaultsMenuItem
            // 
            this.resetToDefaultsMenuItem.Index = 0;
            resources.ApplyResources(this.resetToDefaultsMenuItem, "resetToDefaultsMenuItem");
            this.resetToDefaultsMenuItem.Click += new System.EventHandler(this.menuItemResetDefaults_Click);
            // 
            // menuItemResetToMatchToolbar2
            // 
            this.menuItemResetToMatchToolbar2.Index = 1;
            resources.ApplyResources(this.menuItemResetToMatchToolbar2, "menuItemResetToMatchToolbar2");
            this.menuItemResetToMatchToolbar2.Click += new System.EventHandler(this.menuItemResetToMatchToolbar_Click);
            // 
            // menuItemResetToMatchContext2
            // 
            this.menuItemResetToMatchContext2.Index = 2;
            resources.ApplyResources(this.menuItemResetToMatchContext2, "menuItemResetToMatchContext2");
            this.menuItemResetToMatchContext2.Click += new System.EventHandler(this.menuItemResetToMatchContext_Click);
            // 
            // menuItemResetToMatchTaskBar2
            // 
            this.menuItemResetToMatchTaskBar2.Index = 3;
            resources.ApplyResources(this.menuItemResetToMatchTaskBar2, "menuItemResetToMatchTaskBar2");
            this.menuItemResetToMatchTaskBar2.Click += new System.EventHandler(this.menuItemResetToMatchTaskBar_Click);
            // 
            // dropItemContextMenu
            // 
            this.dropItemContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.insertBeforeFlyout,
            this.addToFlyout});
            // 
            // insertBeforeFlyout
            // 
            this.insertBeforeFlyout.Index = 0;
            resources.ApplyResources(this.insertBeforeFlyout, "insertBeforeFlyout");
            this.insertBeforeFlyout.Select += new System.EventHandler(this.insertBeforeFlyout_Select);
            // 
            // addToFlyout
            // 
            this.addToFlyout.Index = 1;
            resources.ApplyResources(this.addToFlyout, "addToFlyout");
            this.addToFlyout.Select += new System.EventHandler(this.addToFlyout_Select);
            // 
            // WebLayoutUIItemCollectionEditor
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.contextMenuToolbar);
            this.Name = "WebLayoutUIItemCollectionEditor";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Removes the handlers first, so calling this twice never adds them twice; the removal
        /// works because a new delegate to the same method on the same instance compares equal.
        /// </summary>
        private void RegisterControls()
        {
            DeregisterControls();
            if (itemCollection != null)
            {
                itemCollection.ItemPropertyChanged += new ModelObjectPropertyChangeEventHandler(UIItemPropertyChanged);
                itemCollection.CollectionChanged += new ModelObjectCollectionChangeEventHandler(UIItemCollectionChanged);
            }

            if (commands != null)
            {
                commands.CollectionChanged += new ModelObjectCollectionChangeEventHandler(commands_CollectionChanged);
                commands.ItemPropertyChanged += new ModelObjectPropertyChangeEventHandler(commands_ItemPropertyChanged);
            }

        }

        /// <summary>
        /// Removes the handlers added by RegisterControls; it must run while the fields still point
        /// at the old objects, which is why both setters call it before assigning.
        /// </summary>
        private void DeregisterControls()
        {
            if (itemCollection != null)
            {
                itemCollection.ItemPropertyChanged -= new ModelObjectPropertyChangeEventHandler(UIItemPropertyChanged);
                itemCollection.CollectionChanged -= new ModelObjectCollectionChangeEventHandler(UIItemCollectionChanged);
            }

            if (commands != null)
            {
                commands.CollectionChanged -= new ModelObjectCollectionChangeEventHandler(commands_CollectionChanged);
                commands.ItemPropertyChanged -= new ModelObjectPropertyChangeEventHandler(commands_ItemPropertyChanged);
            }
        }

        /// <summary>
        /// Calls nest, and each must be paired with ResumeUpdate; the move methods pair them in
        /// finally blocks so an exception does not leave updates suspended.
        /// </summary>
        private void SuspendUpdate()
        {
            this.suspendUpdate++;
        }

        /// <summary>
        /// Decrements without going below zero, and only the call that brings the depth to zero
        /// runs the owed rebuild, selecting pendingSelection. Example: two nested suspends set the
        /// depth to 2; the first resume leaves 1 and does nothing, and the second rebuilds once.
        /// </summary>
        private void ResumeUpdate()
        {
            if (this.suspendUpdate > 0)
                this.suspendUpdate--;

            if (this.suspendUpdate == 0 && this.updateRequired)
                UpdateControls(this.pendingSelection);
        }

        /// <summary>
        /// Rebuilds when the sender is an item or a whole collection; with no argument,
        /// UpdateControls keeps the current selection.
        /// </summary>
        private void LayoutChanged(object sender, ModelObjectPropertyChangeEventArgs e)
        {
            if (sender is WebLayoutUIItem || sender is WebLayoutUIItemCollection)
            {
                UpdateControls();
            }
        }

        /// <summary>
        /// A property change on an item, such as a flyout label, rebuilds the tree and keeps the
        /// current selection.
        /// </summary>
        private void UIItemPropertyChanged(object sender, ModelObjectPropertyChangeEventArgs e)
        {
            if (sender is WebLayoutUIItem)
            {
                UpdateControls();
            }
        }

        /// <summary>
        /// Chooses the item to select after the rebuild. Remove selects the item before the removed
        /// one, clamped to index 0: removing index 3 selects index 2, and removing index 0 selects
        /// the new first item. Add, insert, replace and move select the item at NewIndex. Clear
        /// passes null, so UpdateControls falls back to the item of the node that is selected now.
        /// </summary>
        private void UIItemCollectionChanged(object sender, ModelObjectCollectionChangeEventArgs e)
        {
            if (sender is WebLayoutUIItemCollection)
            {
                int itemIndex;
                switch (e.ChangeType)
                {
                    case CollectionChangeType.Remove:
                        itemIndex = e.OldIndex - 1;
                        if (itemIndex < 0)
                            itemIndex = 0;
                        break;
                    case CollectionChangeType.Add:
                    case CollectionChangeType.Insert:
                    case CollectionChangeType.Replace:
                    case CollectionChangeType.Move:
                        itemIndex = e.NewIndex;
                        break;
                    case CollectionChangeType.Clear:
                        itemIndex = -1;
                        break;
                    default:
                        itemIndex = e.NewIndex;
                        break;
                }

                WebLayoutUIItem itemAtIndex = null;
                if (itemIndex >= 0)
                    itemAtIndex = ((WebLayoutUIItemCollection)sender).GetItem(itemIndex);

                UpdateControls(itemAtIndex);
            }
        }

        /// <summary>
        /// Finds an item's node by its index path. It climbs from the item through
        /// ParentCollection.ParentItem to the root, collecting indexes, then walks down the tree by
        /// them. Example: item 2 inside the flyout at root index 1 gives the path [1, 2] and the
        /// node Nodes[1].Nodes[2]. It returns null for a null item, or when an index falls outside
        /// the tree.
        /// </summary>
        private TreeNode GetNode(WebLayoutUIItem item)
        {
            TreeNode treeNode = null;
            if (item != null)
            {
                ArrayList itemIndexes = new ArrayList();
                while (item != null)
                {
                    // Inserting at the front keeps the path ordered from the root down.
                    itemIndexes.Insert(0, item.Index);
                    item = item.ParentCollection.ParentItem;
                }
                if (treeView.Nodes.Count > 0)
                {
                    TreeNodeCollection currentCollection = treeView.Nodes;
                    foreach (int index in itemIndexes)
                    {
                        // A node's position in the tree is taken to equal its item's Index, which
                        // matches the order in which AddNodeForItem adds nodes.
                        if (index >= 0 && index < currentCollection.Count)
                        {
                            treeNode = currentCollection[index];
                            currentCollection = treeNode.Nodes;
                        }
                        else
                        {
                            treeNode = null;
                            break;
                        }
                    }
                }

            }
            return treeNode;
        }

        /// <summary>
        /// Rebuilds while keeping whatever is selected now.
        /// </summary>
        private void UpdateControls()
        {
            UpdateControls(null);
        }

        /// <summary>
        /// Full rebuild: it records the expanded items and the selected item, clears and recreates
        /// the nodes from itemCollection, reselects, and then re-expands the recorded items. Items
        /// are matched by model object, so the saved state carries over to the new nodes. While
        /// updates are suspended it only records the request; the toolbar state and the Add Command
        /// menus are refreshed in both cases.
        /// </summary>
        private void UpdateControls(WebLayoutUIItem itemToSelect)
        {
            if (this.suspendUpdate > 0)
            {
                this.updateRequired = true;
                this.pendingSelection = itemToSelect;
            }
            else
            {
                // Taken before Nodes.Clear, because clearing throws away the expansion state along
                // with the nodes.
                ArrayList expandedItems = GetExpandedItems();

                // An explicit target wins; otherwise the item that was selected before the clear
                // is kept.
                if (itemToSelect == null && treeView.SelectedNode != null)
                    itemToSelect = GetItem(treeView.SelectedNode);

                treeView.Nodes.Clear();

                if (itemCollection != null)
                {
                    foreach (WebLayoutUIItem item in itemCollection)
                    {
                        AddNodeForItem(item, null);
                    }
                }

                // A null item or a path that does not resolve sets SelectedNode to null, leaving
                // nothing selected.
                SelectItem(itemToSelect);

                if (treeView.Nodes.Count > 0)
                {
                    // ExpandNodes descends only into nodes it expands, and GetExpandedItems
                    // recorded only nodes under expanded parents, so the two walks match.
                    ExpandNodes(treeView.Nodes, expandedItems);
                }

                updateRequired = false;
            }

            // Runs even when the rebuild was deferred, so button states follow the current
            // selection.
            UpdateToolbarAndContextMenu();
            PopulateCommandList();
        }

        /// <summary>
        /// Selects the node for the item; a null item, or one that does not resolve, clears the
        /// selection. Setting a node raises AfterSelect, which refreshes the toolbar and raises
        /// SelectionChanged.
        /// </summary>
        public void SelectItem(WebLayoutUIItem item)
        {
            TreeNode selectNode = GetNode(item);
            treeView.SelectedNode = selectNode;
        }

        /// <summary>
        /// Recursive re-expansion; Contains compares model items, so a node whose item was expanded
        /// before the rebuild expands again.
        /// </summary>
        private void ExpandNodes(TreeNodeCollection parentNodes, ArrayList expandedItems)
        {
            foreach (TreeNode node in parentNodes)
            {
                WebLayoutUIItem item = GetItem(node);
                if (expandedItems.Contains(item))
                {
                    node.Expand();
                    ExpandNodes(node.Nodes, expandedItems);
                }
            }
        }

        /// <summary>
        /// Collects the item of each expanded node, recursing only into expanded nodes; the null
        /// check covers a tree that has not been created yet.
        /// </summary>
        private ArrayList GetExpandedItems()
        {
            ArrayList expandedItems = new ArrayList();
            if (treeView != null)
            {
                GetExpandedItems(treeView.Nodes, expandedItems);
            }
            return expandedItems;
        }

        private void GetExpandedItems(TreeNodeCollection parentNodes, ArrayList expandedItems)
        {
            if (parentNodes != null)
            {
                foreach (TreeNode node in parentNodes)
                {
                    if (node.IsExpanded)
                    {
                        expandedItems.Add(GetItem(node));
                        GetExpandedItems(node.Nodes, expandedItems);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the node for an item and its flyout sub items depth first, attaching the children
        /// before the node joins the tree or its parent. When CreateNode returns null for an item,
        /// that item and its sub items get no node.
        /// </summary>
        private void AddNodeForItem(WebLayoutUIItem item, TreeNode parentNode)
        {
            TreeNode newNode = CreateNode(item);

            if (newNode != null)
            {
                // Non-flyout nodes get an explicit regular font; flyout nodes keep the tree's own
                // font.
                if (treeView.Font != null && !(item is WebLayoutFlyoutItem))
                {
                    newNode.NodeFont = new Font(treeView.Font, FontStyle.Regular);
                }

                if (item is WebLayoutFlyoutItem)
                {
                    WebLayoutFlyoutItem flyout = item as WebLayoutFlyoutItem;

                    foreach (WebLayoutUIItem childItem in flyout.SubItems)
                    {
                        AddNodeForItem(childItem, newNode);
                    }
                }

                if (parentNode == null)
                {
                    treeView.Nodes.Add(newNode);
                }
                else
                {
                    parentNode.Nodes.Add(newNode);
                }
            }
        }

        /// <summary>
        /// Label and image depend on the item kind. Separators get the localized separator text
        /// with image 0, command items take label and image from their command, and flyouts use
        /// their own Label and ImageURL. A command item whose command is not found, or any item
        /// with empty text, yields null and so gets no node.
        /// </summary>
        private TreeNode CreateNode(WebLayoutUIItem item)
        {
            string text = string.Empty;
            int imageIndex = 0;
            if (item is WebLayoutSeparatorItem)
            {
                text = LocalizedStrings.GetString("WebLayoutUIItem.Separator");
            }
            else if (item is WebLayoutCommandItem)
            {
                WebLayoutCommandItem commandItem = item as WebLayoutCommandItem;
                WebLayoutCommand command = GetCommand(commandItem);

                if (command != null)
                {
                    text = command.Label;
                    imageIndex = WebLayoutImageLoader.GetInstance().GetImageIndex(command.ImageURL);
                }
            }
            else if (item is WebLayoutFlyoutItem)
            {
                WebLayoutFlyoutItem flyout = item as WebLayoutFlyoutItem;

                text = flyout.Label;
                imageIndex = WebLayoutImageLoader.GetInstance().GetImageIndex(flyout.ImageURL);
            }

            if (!String.IsNullOrEmpty(text))
            {
                // The item goes in Tag, where GetItem reads it back; this links each node to its
                // model item.
                TreeNode node = new TreeNode(text, imageIndex, imageIndex);
                node.Tag = item;
                return node;
            }
            else
                return null;
        }

        /// <summary>
        /// Looks up a command item's name in the Commands collection; null for other item kinds and
        /// when no Commands are set, otherwise whatever GetCommand returns.
        /// </summary>
        private WebLayoutCommand GetCommand(WebLayoutUIItem item)
        {
            WebLayoutCommand command = null;
            if (item is WebLayoutCommandItem)
            {
                if (commands != null)
                {
                    command = commands.GetCommand(((WebLayoutCommandItem)item).Command);
                }
            }
            return command;
        }

        /// <summary>
        /// Enables each toolbar button together with its context-menu twin. Move up is disabled
        /// only for the first root node and move down only for the last root node. Nodes inside
        /// flyouts never equal those, so both moves stay enabled for them and the move methods can
        /// take them out of the flyout.
        /// </summary>
        private void UpdateToolbarAndContextMenu()
        {
            if (treeView.SelectedNode != null)
            {
                removeMenuItem2.Enabled = this.removeButton.Enabled = true;
                moveUpMenuItem.Enabled = moveUpButton.Enabled = (treeView.SelectedNode != treeView.Nodes[0]);
                moveDownMenuItem.Enabled = moveDownButton.Enabled = (treeView.SelectedNode != treeView.Nodes[treeView.Nodes.Count - 1]);

                int nodeLevel = GetNodeLevel(treeView.SelectedNode);

                if (GetItem(treeView.SelectedNode) is WebLayoutFlyoutItem)
                {
                    toolBarButtonRename.Enabled = menuItemRename.Enabled = true;
                    nodeLevel++;
                }
                else
                {
                    toolBarButtonRename.Enabled = menuItemRename.Enabled = false;
                }
                // A selected flyout counts one level deeper, because a new flyout would go inside
                // it. Example: with MaxSubLevels 2, a command at level 1 gives 1 < 2, so a flyout
                // may be added beside it; a flyout at level 1 gives 2, which turns the entry off.
                addFlyoutMenuItem.Enabled = addFlyoutMenuItem2.Enabled = (nodeLevel < MaxSubLevels);
            }
            else
            {
                removeMenuItem2.Enabled = this.removeButton.Enabled = false;
                moveUpMenuItem.Enabled = moveUpButton.Enabled = false;
                moveDownMenuItem.Enabled = moveDownButton.Enabled = false;
                toolBarButtonRename.Enabled = menuItemRename.Enabled = false;
                // With nothing selected, a new flyout goes to the root, so only whether
                // MaxSubLevels is above zero matters.
                addFlyoutMenuItem.Enabled = addFlyoutMenuItem2.Enabled = (MaxSubLevels > 0);
            }
        }

        /// <summary>
        /// Returns the model item stored in the node's Tag, or null for a null node or a Tag of
        /// another type.
        /// </summary>
        private WebLayoutUIItem GetItem(TreeNode node)
        {
            WebLayoutUIItem item = null;
            if (node != null)
            {
                if (node.Tag != null && node.Tag is WebLayoutUIItem)
                {
                    item = (WebLayoutUIItem)node.Tag;
                }
            }
            return item;
        }

        /// <summary>
        /// Focus goes back to the tree before acting. Add and Reset open their drop-down menus at
        /// the button's lower-left corner when the button body is clicked; the other buttons act on
        /// the selected node.
        /// </summary>
        private void contextMenuToolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            treeView.Focus();

            if (e.Button == this.resetButton)
            {
                this.resetMenu.Show(this.contextMenuToolbar, new Point(this.resetButton.Rectangle.Left, this.resetButton.Rectangle.Bottom));
            }
            else if (e.Button == this.removeButton)
            {
                RemoveMenuItem(this.treeView.SelectedNode);
            }
            else if (e.Button == this.moveUpButton)
            {
                MoveItemUp(this.treeView.SelectedNode);
            }
            else if (e.Button == this.moveDownButton)
            {
                MoveItemDown(this.treeView.SelectedNode);
            }
            else if (e.Button == this.addButton)
            {
                this.addItemMenu.Show(this.contextMenuToolbar, new Point(this.addButton.Rectangle.Left, this.addButton.Rectangle.Bottom));
            }
            else if (e.Button == this.toolBarButtonRename) 
            {
                RenameSelectedItem();
            }
        }

        /// <summary>
        /// Returns each node's index from the root down, or null for a null node; for example, the
        /// second child of the first root node gives [0, 1].
        /// </summary>
        private ArrayList GetNodeIndexPath(TreeNode node)
        {
            ArrayList indexList = null;
            if (node != null)
            {
                indexList = new ArrayList();
                TreeNode currentNode = node;
                while (currentNode != null)
                {
                    indexList.Insert(0, currentNode.Index);
                    currentNode = currentNode.Parent;
                }
            }
            return indexList;
        }

        /// <summary>
        /// Issues one undoable remove through the CommandHandler. The tree is then rebuilt by the
        /// collection change event, which selects the item before the removed one. A node without
        /// an item, or an item with no parent collection, does nothing.
        /// </summary>
        public void RemoveMenuItem(TreeNode node)
        {
            WebLayoutUIItem item = this.GetItem(node);
            if (item != null && item.ParentCollection != null)
            {
                CommandHandler ch = CommandHandler.FindCommandHandler(this);

                ch.AddCommand(new ModelObjectCollection.RemoveItemCommand(item.ParentCollection, item,
                                                    LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.RemoveMenuItemDescription")));
            }
        }

        // Prod up one place in list
        public void MoveItemUp(TreeNode node)
        {
            // Moves an item one step up, in one of four ways. A flyout swaps with the item above
            // it in the same collection. Any other item just below a flyout goes into that flyout
            // as its last sub item. The first item of a flyout leaves it and lands just before the
            // flyout in the parent collection. Anything else swaps with the item above. Updates
            // are suspended so that a remove and an insert produce a single rebuild.
            WebLayoutUIItem item = this.GetItem(node);
            if (item != null && item.ParentCollection != null)
            {
                try
                {
                    SuspendUpdate();

                    CommandHandler ch = CommandHandler.FindCommandHandler(this);

                    // Read before the move, so it still names the item above; it decides whether
                    // the into-flyout case applies.
                    WebLayoutUIItem prevItem = item.ParentCollection.GetItem(item.Index - 1);
                    if (item is WebLayoutFlyoutItem)
                    {
                        // Flyouts are not pushed into a neighbouring flyout, so moving one never
                        // changes its nesting depth.
                        ch.AddCommand(new ModelObjectCollection.MoveItemCommand(item.ParentCollection, node.Index, node.Index - 1,
                                                            LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.MoveUpMenuItemDescription")));
                    }
                    else if (prevItem != null && prevItem is WebLayoutFlyoutItem) // need to push into flyout
                    {
                        WebLayoutFlyoutItem prevFlyout = prevItem as WebLayoutFlyoutItem;
                        WebLayoutUIItemCollection prevFlyoutSubItems = prevFlyout.SubItems;

                        // The remove is added on its own, then the insert inside a composite
                        // command. The insert index is the flyout's sub item count, which appends
                        // the item at the end.
                        ch.AddCommand(new ModelObjectCollection.RemoveItemCommand(item.ParentCollection, item,
                                            LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.RemoveMenuItemDescription")));

                        try
                        {
                            ch.StartCompositeCommand(LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.MoveUpMenuItemDescription"));

                            // Insert new menu item at end of previous flyout
                            ch.AddCommand(new ModelObjectCollection.InsertItemCommand(prevFlyoutSubItems, item, prevFlyout.SubItems.Count,
                                                LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.AddMenuItemDescription")));
                        }
                        finally
                        {
                            ch.EndCompositeCommand();
                        }
                    }
                    else if (item.Index == 0)
                    {
                        // Only items inside a flyout can leave it; when ParentItem is null, as for
                        // a root item, nothing is done.
                        if (item.ParentCollection.ParentItem != null && item.ParentCollection.ParentItem.Index >= 0)
                        {
                            // Eject from parent flyout
                            WebLayoutUIItemCollection collection = item.ParentCollection.ParentItem.ParentCollection;
                            // Example: a flyout at root index 2 holds [A, B]; moving A up removes
                            // it and inserts it at root index 2, so A sits just above the flyout,
                            // which moves to index 3.
                            int index = item.ParentCollection.ParentItem.Index;

                            ch.AddCommand(new ModelObjectCollection.RemoveItemCommand(item.ParentCollection, item, LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.RemoveMenuItemDescription")));

                            try
                            {
                                ch.StartCompositeCommand(LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.MoveUpMenuItemDescription"));
                                ch.AddCommand(new ModelObjectCollection.InsertItemCommand(collection, item, index, LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.AddMenuItemDescription")));
                            }
                            finally
                            {
                                ch.EndCompositeCommand();
                            }
                        }
                    }
                    else
                    {
                        ch.AddCommand(new ModelObjectCollection.MoveItemCommand(item.ParentCollection, node.Index, node.Index - 1,
                                                     LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.MoveUpMenuItemDescription")));
                    }
                }
                finally
                {
                    // Runs even if a command throws, which ends the suspension and runs the one
                    // deferred rebuild.
                    ResumeUpdate();
                }
            }
        }

        // Push down one place in list
        public void MoveItemDown(TreeNode node)
        {
            // Mirror of MoveItemUp. A flyout swaps with the next item, an item just above a flyout
            // becomes that flyout's first sub item, the last item of a flyout leaves it to sit
            // right after the flyout, and anything else swaps with the next item.
            WebLayoutUIItem item = this.GetItem(node);
            if (item != null && item.ParentCollection != null)
            {
                try
                {
                    SuspendUpdate();

                    CommandHandler ch = CommandHandler.FindCommandHandler(this);

                    WebLayoutUIItem nextItem = item.ParentCollection.GetItem(item.Index + 1);
                    if (item is WebLayoutFlyoutItem)
                    {
                        ch.AddCommand(new ModelObjectCollection.MoveItemCommand(item.ParentCollection, node.Index, node.Index + 1,
                                                            LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.MoveDownMenuItemDescription")));
                    }
                    else if (nextItem != null && nextItem is WebLayoutFlyoutItem) // need to push into flyout
                    {
                        WebLayoutFlyoutItem nextFlyout = nextItem as WebLayoutFlyoutItem;

                        ch.AddCommand(new ModelObjectCollection.RemoveItemCommand(item.ParentCollection, item, LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.RemoveMenuItemDescription")));

                        ch.StartCompositeCommand(LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.MoveDownMenuItemDescription"));
                        // Index 0 puts the item at the top of the flyout, next to where it was.
                        ch.AddCommand(new ModelObjectCollection.InsertItemCommand(nextFlyout.SubItems, item, 0, LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.AddMenuItemDescription")));
                        ch.EndCompositeCommand();
                    }
                    else if (item.Index == item.ParentCollection.Count - 1)
                    {
                        // Eject from parent flyout
                        if (item.ParentCollection.ParentItem != null && item.ParentCollection.ParentItem.ParentCollection.Count - 1 >= item.ParentCollection.ParentItem.Index)
                        {
                            // Removing the item from the flyout's own sub items does not change
                            // the flyout's index, so ParentItem.Index + 1 is the slot right after
                            // it. Example: a flyout at root index 2 holds [A, B]; moving B down
                            // inserts it at root index 3.
                            int index = item.ParentCollection.ParentItem.Index + 1;
                            ch.AddCommand(new ModelObjectCollection.RemoveItemCommand(item.ParentCollection, item, LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.RemoveMenuItemDescription")));
                            ch.StartCompositeCommand(LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.MoveDownMenuItemDescription"));
                            ch.AddCommand(new ModelObjectCollection.InsertItemCommand(item.ParentCollection.ParentItem.ParentCollection, item, index, LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.AddMenuItemDescription")));
                            ch.EndCompositeCommand();
                        }
                    }
                    else
                    {
                        ch.AddCommand(new ModelObjectCollection.MoveItemCommand(item.ParentCollection, node.Index, node.Index + 1,
                                                            LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.MoveDownMenuItemDescription")));
                    }
                }
                finally
                {
                    ResumeUpdate();
                }
            }
        }

        /// <summary>
        /// Applies a drag-drop move. A null target means the drop landed below all nodes, so the
        /// item goes to the end of the root collection. A flyout target with dropIntoFlyouts set
        /// takes the item at the end of its sub items, and any other target gets the item placed
        /// before it in its collection. Dropping an item on itself does nothing.
        /// </summary>
        private void MoveMenuItem(WebLayoutUIItem item, TreeNode destNode)
        {
            WebLayoutUIItem destItem = this.GetItem(destNode);
            WebLayoutUIItemCollection destCollection = null;

            if (destItem == null)
            {
                // There was no destintation item so this was dropped after the last item on the
                // context menu
                destCollection = this.ItemCollection;
            }
            else if (destItem != item)
            {
                if (destItem is WebLayoutFlyoutItem && dropIntoFlyouts)
                {
                    WebLayoutFlyoutItem destFlyout = destItem as WebLayoutFlyoutItem;
                    destCollection = destFlyout.SubItems;
                    destItem = null;
                }
                else
                {
                    destCollection = destItem.ParentCollection;
                }
            }

            if (destCollection != null)
            {
                try
                {
                    SuspendUpdate();

                    CommandHandler ch = CommandHandler.FindCommandHandler(this);

                    if (destCollection == item.ParentCollection)
                    {
                        // Moving within the same collection
                        int sourceIndex = item.Index;
                        // Within one collection the move is given as the item's final index after
                        // it is taken out. Example: moving index 1 before the item at index 4
                        // gives 4 − 1 = 3, which is where the target sits once the item is
                        // removed, so the moved item ends up just before it. Appending uses Count,
                        // which becomes Count − 1 when the source is earlier.
                        int destIndex = (destItem != null ? destItem.Index : destCollection.Count);

                        if (sourceIndex < destIndex)
                            destIndex--;

                        ch.AddCommand(
                            new ModelObjectCollection.MoveItemCommand(item.ParentCollection, sourceIndex, destIndex,
                            LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.MoveMenuItemDescription")
                            ));
                    }
                    else
                    {
                        // Moving into a new collection
                        ch.AddCommand(new ModelObjectCollection.RemoveItemCommand(item.ParentCollection, item,
                            LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.RemoveMenuItemDescription")));

                        try
                        {
                            ch.StartCompositeCommand(LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.MoveMenuItemDescription"));

                            // A null destItem here means the end of the collection, either a
                            // flyout's sub items or the root, so an add is used instead of an
                            // insert.
                            if (destItem == null)
                            {
                                ch.AddCommand(new ModelObjectCollection.AddItemCommand(destCollection, item,
                                    LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.AddMenuItemDescription")));
                            }
                            else
                            {
                                ch.AddCommand(new ModelObjectCollection.InsertItemCommand(destCollection, item, destItem.Index,
                                    LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.AddMenuItemDescription")));
                            }
                        }
                        finally
                        {
                            ch.EndCompositeCommand();
                        }
                    }
                }
                finally
                {
                    ResumeUpdate();
                }
            }
        }

        /// <summary>
        /// Adds a command item, named after a new basic Select command, beside or into the selected
        /// node; only the name is stored, and the item gets a node only if Commands holds a command
        /// of that name.
        /// </summary>
        public void AddNewCommandItem()
        {
            WebLayoutBasicCommand defaultCommand = new WebLayoutBasicCommand(BasicCommandActionType.Select);
            AddNewCommandItem(defaultCommand.Name, this.treeView.SelectedNode);
        }

        /// <summary>
        /// Command items refer to their command by name; InsertItem decides where the item goes.
        /// </summary>
        public void AddNewCommandItem(string commandName, TreeNode node)
        {
            WebLayoutCommandItem item = new WebLayoutCommandItem();
            item.Command = commandName;

            InsertItem(item, node);
        }

        public void AddNewSeparatorItem(TreeNode node)
        {
            WebLayoutSeparatorItem item = new WebLayoutSeparatorItem();
            InsertItem(item, node);
        }

        /// <summary>
        /// New flyouts start with the localized default label so that CreateNode has text to show;
        /// a flyout with an empty label would get no node.
        /// </summary>
        public void AddNewFlyoutItem(TreeNode node)
        {
            WebLayoutFlyoutItem item = new WebLayoutFlyoutItem();
            item.Label = LocalizedStrings.GetString("WebLayoutUIItem.NewFlyout");
            InsertItem(item, node);
        }

        /// <summary>
        /// Placement rule shared by the add actions. A selected flyout with dropIntoFlyouts set
        /// takes the item at the end of its sub items, any other selected item gets the new one
        /// inserted at its own index (just before it), and with no selection the item is appended
        /// to the root collection.
        /// </summary>
        private void InsertItem(WebLayoutUIItem item, TreeNode node)
        {
            WebLayoutUIItem selectedItem = this.GetItem(node);
            WebLayoutUIItemCollection insertCollection = null;
            int index = -1;

            if (selectedItem != null)
            {
                if (selectedItem is WebLayoutFlyoutItem && dropIntoFlyouts)
                {
                    index = -1;
                    insertCollection = ((WebLayoutFlyoutItem)selectedItem).SubItems;
                }
                else
                {
                    index = selectedItem.Index;
                    insertCollection = selectedItem.ParentCollection;
                }
            }
            else
            {
                insertCollection = this.itemCollection;
            }
            // The range check keeps the insert within 0..Count; anything else, including the -1
            // used for flyouts, appends instead.
            if (index >= 0 && index <= insertCollection.Count)
            {
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                ch.AddCommand(new ModelObjectCollection.InsertItemCommand(insertCollection, item, index,
                        LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.AddMenuItemDescription")));
            }
            else
            {
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                ch.AddCommand(new ModelObjectCollection.AddItemCommand(insertCollection, item,
                        LocalizedStrings.GetString("WebLayoutUIItemCollectionEditor.AddMenuItemDescription")));
            }
        }

        private void addFlyoutMenuItem_Click(object sender, System.EventArgs e)
        {
            AddNewFlyoutItem(this.treeView.SelectedNode);
        }

        private void addSeparatorMenuItem_Click(object sender, System.EventArgs e)
        {
            AddNewSeparatorItem(this.treeView.SelectedNode);
        }

        private void removeMenuItem2_Click(object sender, System.EventArgs e)
        {
            RemoveMenuItem(this.treeView.SelectedNode);
        }

        private void moveDownMenuItem_Click(object sender, System.EventArgs e)
        {
            MoveItemDown(this.treeView.SelectedNode);
        }

        private void moveUpMenuItem_Click(object sender, System.EventArgs e)
        {
            MoveItemUp(this.treeView.SelectedNode);
        }

        /// <summary>
        /// Label is null when the edit was cancelled. Otherwise a flyout's new label is applied
        /// through an undoable SetPropertyCommand, and the resulting property change rebuilds the
        /// tree. Other item kinds are ignored here, since BeforeLabelEdit cancels their edits.
        /// editingName is cleared in every case.
        /// </summary>
        private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label != null)
            {
                WebLayoutUIItem item = this.GetItem(e.Node);
                if (item != null)
                {
                    if (item is WebLayoutFlyoutItem)
                    {
                        CommandHandler ch = CommandHandler.FindCommandHandler(this);
                        ch.AddCommand(new SetPropertyCommand(item, WebLayoutFlyoutItem.PROP_LABEL, e.Label,
                            LocalizedStrings.GetString("WebLayoutUIItem.NameDescription")));
                    }
                }
            }
            editingName = false;
        }

        /// <summary>
        /// Handles a drop on the tree. A drop on a flyout sets dropIntoFlyouts first. Dragging a
        /// flyout onto a flyout at level maxSubLevels − 1 or deeper forces placement before it
        /// (with maxSubLevels 2, a flyout target at level 1 gives 1 ≥ 1). Otherwise the flag
        /// becomes true and, for a flyout inside a collection, the insert-before / add-to prompt is
        /// shown so that its Select handlers can change the flag. After that, a dragged command
        /// becomes a new command item, a dragged item is moved, and the highlight is removed.
        /// </summary>
        private void treeView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Drag coordinates are in screen space; converting them to client space lets GetNodeAt
            // find the node.
            Point point = this.treeView.PointToClient(new Point(e.X, e.Y));
            TreeNode node = this.treeView.GetNodeAt(point);
            WebLayoutUIItem uiItem = this.GetItem(node);
            if (uiItem != null)
            {
                if (uiItem is WebLayoutFlyoutItem)
                {
                    int level = this.GetNodeLevel(node);
                    WebLayoutUIItem draggedItem = WebLayoutUIItem.GetDraggedUIItem(e);

                    if (draggedItem != null && draggedItem is WebLayoutFlyoutItem && level >= maxSubLevels - 1)
                    {
                        // Clearly moving where a flyout cannot go, so dont bother asking
                        dropIntoFlyouts = false;
                    }
                    else
                    {
                        dropIntoFlyouts = true;
                        if (uiItem.ParentCollection != null)
                        {
                            // Show a context menu depending on where this was dropped
                            this.dropItemContextMenu.Show(this, node.Bounds.Location);
                        }
                    }
                }
            }
            // A command drag is handled before an item drag; with no node under the cursor, the
            // new command item is appended to the root.
            WebLayoutCommand command = WebLayoutCommand.GetDraggedCommand(e);

            if (command != null)
            {
                AddNewCommandItem(command.Name, node);
            }
            else
            {
                WebLayoutUIItem item = WebLayoutUIItem.GetDraggedUIItem(e);
                if (item != null)
                {
                    MoveMenuItem(item, node);
                }
            }
            
            // unhighlight the node
            if (this.prevTreeNode != null)
            {
                this.prevTreeNode.BackColor = this.prevColor;
                this.prevTreeNode = null;
            }
        }

        /// <summary>
        /// Node hovered last during a drag and the time the hover began; together they give the
        /// delay before a node expands on its own.
        /// </summary>
        TreeNode prevNode;
        DateTime hoverStart = DateTime.Now;

        /// <summary>
        /// Expands a collapsed node with children once the cursor has stayed over it for more than
        /// 1000 ms. Each DragOver calls this; moving to a different node restarts the timer, and so
        /// does staying on the same node once it is expanded.
        /// </summary>
        private void ProcessNodeExpansion(TreeNode node)
        {
            if (node != null && !node.IsExpanded && node.Nodes.Count > 0 && node == prevNode)
            {
                TimeSpan elapsedTime = DateTime.Now.Subtract(hoverStart);
                if (elapsedTime.TotalMilliseconds > 1000)
                {
                    node.Expand();
                }
            }
            else
            {
                prevNode = node;
                hoverStart = DateTime.Now;
            }
        }

        /// <summary>
        /// Node highlighted during a drag, and its own background colour to put back.
        /// </summary>
        TreeNode prevTreeNode;
        Color prevColor;

        /// <summary>
        /// Restores the previous highlight, then highlights the new node; a null node leaves
        /// prevTreeNode pointing at a node whose colour is already restored.
        /// </summary>
        private void HighlightNode(TreeNode node)
        {
            if (this.prevTreeNode != null)
            {
                this.prevTreeNode.BackColor = this.prevColor;
            }
            if (node != null)
            {
                this.prevColor = node.BackColor;
                node.BackColor = HIGHLIGHT_COLOR;
                this.prevTreeNode = node;
            }
        }

        /// <summary>
        /// Gives feedback while dragging: it expands and highlights the node, scrolls when the
        /// cursor is within 5 pixels of the top or bottom edge, and picks the effect. Commands are
        /// linked and items moved. An item cannot be dropped on itself or on anything inside it
        /// (Contains). A flyout can be dropped only on a root node or below all nodes, where
        /// GetNodeLevel gives 0.
        /// </summary>
        private void treeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            Point point = this.treeView.PointToClient(new Point(e.X, e.Y));
            TreeNode node = this.treeView.GetNodeAt(point);

            ProcessNodeExpansion(node);
            HighlightNode(node);

            // Scrolls by making the neighbouring visible node visible, one node per DragOver
            // event.
            if (point.Y <= 5)
            {
                // the mouse cursor is near the top of the control,
                // so scroll up if there are more nodes 
                if (node != null && node.PrevVisibleNode != null)
                    node.PrevVisibleNode.EnsureVisible();
            }

            if (point.Y >= (this.treeView.ClientSize.Height) - 5)
            {
                // the mouse cursor is near the bottom of the control,
                // so scroll down if there are more nodes 
                if (node != null && node.NextVisibleNode != null)
                    node.NextVisibleNode.EnsureVisible();
            }

            WebLayoutCommand draggedCommand = WebLayoutCommand.GetDraggedCommand(e);
            if (draggedCommand != null)
            {
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                WebLayoutUIItem draggedItem = WebLayoutUIItem.GetDraggedUIItem(e);
                WebLayoutUIItem destItem = this.GetItem(node);
                if (draggedItem != null && (destItem == null || !draggedItem.Contains(destItem)))
                {
                    if (draggedItem is WebLayoutFlyoutItem)
                    {
                        int level = this.GetNodeLevel(node);
                        if (level <= 0)
                            e.Effect = DragDropEffects.Move;
                        else
                            e.Effect = DragDropEffects.None;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        private void treeView_DragLeave(object sender, System.EventArgs e)
        {
            if (this.prevTreeNode != null)
            {
                this.prevTreeNode.BackColor = this.prevColor;
                this.prevTreeNode = null;
            }
        }

        /// <summary>
        /// Right-click selects the node under the cursor, so the tree context menu acts on that
        /// node and not on the previous selection; the coordinates here are already relative to the
        /// client area.
        /// </summary>
        private void treeView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Point is in client coordinates.
                Point p = new Point(e.X, e.Y);

                TreeNode node = this.treeView.GetNodeAt(p);
                if (node != null)
                {
                    this.treeView.SelectedNode = node;
                }
            }
        }

        /// <summary>
        /// Walks up the parent chain to the first WebLayoutEditor and asks it to show the custom
        /// commands; does nothing if no such parent exists.
        /// </summary>
        private void customCommandLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Control p = this.Parent;
            while (p != null)
            {
                if (p is WebLayoutEditor)
                {
                    ((WebLayoutEditor)p).ViewCustomCommands(null);
                    break;
                }
                p = p.Parent;
            }
        }

        /// <summary>
        /// Starts a move drag that carries the node's model item under
        /// WebLayoutUIItem.DRAGDROP_FORMAT, the format GetDraggedUIItem reads in DragOver and
        /// DragDrop.
        /// </summary>
        private void treeView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {
            TreeNode node = (TreeNode)e.Item;
            if (node != null)
            {
                WebLayoutUIItem item = this.GetItem(node);
                if (item != null)
                {
                    IDataObject data = new DataObject(WebLayoutUIItem.DRAGDROP_FORMAT, item);
                    this.DoDragDrop(data, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Highlighting a choice in the drop prompt sets the flag at once, through Select rather
        /// than Click.
        /// </summary>
        private void insertBeforeFlyout_Select(object sender, EventArgs e)
        {
            dropIntoFlyouts = false;
        }

        private void addToFlyout_Select(object sender, EventArgs e)
        {
            dropIntoFlyouts = true;
        }

        /// <summary>
        /// Brings the button states in line with the new selection before telling listeners.
        /// </summary>
        private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            this.UpdateToolbarAndContextMenu();

            if (this.SelectionChanged != null)
                this.SelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Forwards reset requests to the host; the toolbar entry and the context-menu entry both
        /// reach these handlers.
        /// </summary>
        private void menuItemResetDefaults_Click(object sender, EventArgs e)
        {
            if (this.ResetToDefaultClicked != null)
                this.ResetToDefaultClicked(this, EventArgs.Empty);
        }

        private void menuItemResetToMatchToolbar_Click(object sender, EventArgs e)
        {
            if (this.ResetToMatchToolbarClicked != null)
                this.ResetToMatchToolbarClicked(this, EventArgs.Empty);
        }

        private void menuItemResetToMatchContext_Click(object sender, EventArgs e)
        {
            if (this.ResetToMatchContextMenuClicked != null)
                this.ResetToMatchContextMenuClicked(this, EventArgs.Empty);
        }

        private void menuItemResetToMatchTaskBar_Click(object sender, EventArgs e)
        {
            if (this.ResetToMatchTaskBarClicked != null)
                this.ResetToMatchTaskBarClicked(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// A change to the command set can change labels, images and which command items get nodes,
        /// so the tree is rebuilt.
        /// </summary>
        private void commands_CollectionChanged(object sender, ModelObjectCollectionChangeEventArgs e)
        {
            UpdateControls();
        }
        
        /// <summary>
        /// A command rename is pushed, before the rebuild, to every command item under
        /// ItemCollection that used the old name at any depth, so those items still find their
        /// command. The names are assigned directly on the items, not as a command.
        /// </summary>
        private void commands_ItemPropertyChanged(object sender, ModelObjectPropertyChangeEventArgs e)
        {
            if (sender is WebLayoutCommand)
            {
                if (e.Property == WebLayoutCommand.PROP_NAME)
                {
                    // the name of a command changed, so update any command items that reference it by fixing up the
                    // command item reference, including those inside flyouts
                    RenameCommandReferences(ItemCollection, (string)e.OldValue, (string)e.NewValue);
                }

                UpdateControls();
            }
        }

        /// <summary>
        /// Depth-first walk: a command item with the old name is renamed, and a flyout's sub items
        /// are searched in turn.
        /// </summary>
        private void RenameCommandReferences(WebLayoutUIItemCollection items, string oldName, string newName)
        {
            foreach (WebLayoutUIItem item in items)
            {
                WebLayoutCommandItem commandItem = item as WebLayoutCommandItem;
                if (commandItem != null && commandItem.Command == oldName)
                {
                    commandItem.Command = newName;
                }
                else if (item is WebLayoutFlyoutItem)
                {
                    RenameCommandReferences(((WebLayoutFlyoutItem)item).SubItems, oldName, newName);
                }
            }
        }

        /// <summary>
        /// Lets Invoke run the tree repaint on the thread that owns the control, whichever thread
        /// raises ImageLoaded; the handle check is needed because Invoke requires a created handle.
        /// </summary>
        private delegate void ImageLoadedCallback();
        private void WebLayoutUIItemCollectionEditor_ImageLoaded(object sender, EventArgs e)
        {
            if (this.IsHandleCreated)
            {
                this.Invoke(new ImageLoadedCallback(this.treeView.Invalidate));
            }
        }

        /// <summary>
        /// Counts parents up to the root: root nodes are level 0 and their children level 1. A null
        /// node also gives 0, which DragOver relies on for drops below all nodes.
        /// </summary>
        private int GetNodeLevel(TreeNode node)
        {
            int level = 0;
            while (node != null && node.Parent != null)
            {
                node = node.Parent;
                level++;
            }
            return level;
        }

        /// <summary>
        /// Only flyout labels are editable; an edit on any other node is cancelled before it
        /// starts. editingName is set here and cleared in AfterLabelEdit.
        /// </summary>
        private void treeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            WebLayoutUIItem item = this.GetItem(e.Node);
            if (item == null || !(item is WebLayoutFlyoutItem))
            {
                e.CancelEdit = true;
                return;
            }
            editingName = true;
        }

        /// <summary>
        /// Rebuilds both Add Command menus, the toolbar's and the tree context menu's, on each
        /// UpdateControls. Each menu is emptied and gets its built-in submenu back first. Commands
        /// whose TargetViewer is Ajax are left out, and the rest are sorted by name through a
        /// SortedList, whose Add throws on a duplicate name. Editable commands go straight into the
        /// Add Command menu, and the others into the built-in submenu.
        /// </summary>
        private void PopulateCommandList()
        {
            this.menuItemBuiltIn.MenuItems.Clear();
            this.menuItemBuiltIn2.MenuItems.Clear();
            this.addCommandMenuItem.MenuItems.Clear();
            this.addCommandMenuItem2.MenuItems.Clear();
            this.addCommandMenuItem.MenuItems.Add(this.menuItemBuiltIn);
            this.addCommandMenuItem2.MenuItems.Add(this.menuItemBuiltIn2);

            if (commands != null)
            {
                SortedList commandList = new SortedList();

                foreach (WebLayoutCommand command in commands)
                {
                    if (command.TargetViewer != TargetViewerType.Ajax)
                    {
                        commandList.Add(command.Name, command);
                    }
                }

                foreach (WebLayoutCommand command in commandList.Values)
                {
                    // Two menu items per command, because one MenuItem can belong to only one
                    // menu; both call AddCommandItem.
                    WebLayoutCustomCommandEditor.CommandMenuItem item = new WebLayoutCustomCommandEditor.CommandMenuItem(command, new EventHandler(this.AddCommandItem));
                    WebLayoutCustomCommandEditor.CommandMenuItem item2 = new WebLayoutCustomCommandEditor.CommandMenuItem(command, new EventHandler(this.AddCommandItem));

                    if (command.IsEditable())
                    {
                        this.addCommandMenuItem.MenuItems.Add(item);
                        this.addCommandMenuItem2.MenuItems.Add(item2);
                    }
                    else
                    {
                        this.menuItemBuiltIn.MenuItems.Add(item);
                        this.menuItemBuiltIn2.MenuItems.Add(item2);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a command item for the clicked entry's command at the selected node, placed by the
        /// rules of InsertItem.
        /// </summary>
        private void AddCommandItem(Object sender, EventArgs e)
        {
            WebLayoutCustomCommandEditor.CommandMenuItem item = sender as WebLayoutCustomCommandEditor.CommandMenuItem;
            if (item != null)
            {
                WebLayoutCommand command = item.Command;
                if (command != null)
                    this.AddNewCommandItem(command.Name, this.treeView.SelectedNode);
            }
        }

        private void menuItemRename_Click(object sender, System.EventArgs e)
        {
            RenameSelectedItem();
        }

        /// <summary>
        /// Starts inline editing only for a selected flyout; the edit finishes in
        /// treeView_AfterLabelEdit.
        /// </summary>
        private void RenameSelectedItem() 
        {
            if (treeView.SelectedNode != null && this.SelectedItem != null && this.SelectedItem is WebLayoutFlyoutItem) 
            {
                treeView.SelectedNode.BeginEdit();
            }
        }
    }
}
