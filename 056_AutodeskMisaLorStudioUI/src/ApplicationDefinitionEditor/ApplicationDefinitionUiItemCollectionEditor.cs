/*
 * Shows the items of one UI item container (widget items, separators and nested flyouts) as a
 * multi-select tree, and turns toolbar buttons, context menus, label edits and drag-and-drop into
 * commands handed to the CommandHandler found for this control. SetModelObject or the
 * ItemCollection and Widgets setters bind the model, and RegisterControls subscribes to its change
 * events. The model changes it listens to rebuild the whole tree through UpdateControls, which
 * keeps expansion and selection by matching items rather than nodes. Edits are mostly not applied
 * to the tree directly: a command changes the model, the model raises an event, and the tree is
 * redrawn from the model. SuspendUpdate and ResumeUpdate fold the rebuilds of a multi-command move
 * into one.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Text;
using Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor;
using Autodesk.MisaLor.Studio.UI.Command;
using CollectionChangeType = Autodesk.Gis.ObjectModels.ApplicationDefinition.CollectionChangeType;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.Comm;
using Autodesk.MisaLor.Studio.ImageEngine;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// User control that edits the item list of one container. The tree mirrors the model: each
    /// node's Tag holds its ApplicationDefinitionUiItem, and a node's position among its siblings
    /// equals the item's Index in its collection, which GetNode relies on to find a node from an
    /// item.
    /// </summary>
    [ToolboxItem(true)]
    public class ApplicationDefinitionUiItemCollectionEditor : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Selection requested while updates were suspended; ResumeUpdate passes it to
        /// UpdateControls once the suspend count returns to zero.
        /// </summary>
        private ApplicationDefinitionUiItem[] pendingSelection;
        /// <summary>
        /// Comparer used by GetSelectedItems to order the selected nodes by the Index of their
        /// items before they are dragged or removed.
        /// </summary>
        private NodeSorter nodeSorter;

        /// <summary>
        /// Raised from treeView_AfterSelect after the toolbar and context menu have been refreshed,
        /// so handlers already see the new SelectedItem.
        /// </summary>
        public event System.EventHandler SelectionChanged;

        public ApplicationDefinitionUiItemCollectionEditor()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The sorter is given the editor so it can reach the private GetItem.
            nodeSorter = new NodeSorter(this);
            // Node icons come from the shared image loader; images may arrive after the tree is
            // built, so ImageLoaded is handled to repaint the tree.
            treeView.ImageList = ApplicationDefinitionComponentImageLoader.GetInstance().ImageList;
            ApplicationDefinitionComponentImageLoader.GetInstance().ImageLoaded += new EventHandler(this.ApplicationDefinitionUiItemCollectionEditor_ImageLoaded);
        }

        #region Methods

        /// <summary>
        /// Binds the editor to a model. The widget collection comes from the definition's WidgetSet
        /// and lets CreateNode resolve widget items into labels and icons. itemCollection is
        /// replaced only when the object is a UI item container; container becomes null otherwise.
        /// </summary>
        public virtual void SetModelObject(ApplicationDefinition applicationDefinition, object ApplicationDefinitionObject)
        {
            this.applicationDefinition = applicationDefinition;
            if (this.applicationDefinition != null)
                this.widgets = this.applicationDefinition.WidgetSet.Widgets;

            container = ApplicationDefinitionObject as ApplicationDefinitionUiItemContainer;
            if (container != null)
                this.itemCollection = container.Items;
            // The tree is rebuilt first and events subscribed afterwards; RegisterControls removes
            // existing handlers on the current objects before adding them, so calling this method
            // again does not double the subscriptions.
            UpdateControls();
            RegisterControls();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Swapping the collection unsubscribes from the old one before the field changes, because
        /// DeregisterControls acts on whatever the fields hold; doing it afterwards would leave the
        /// old collection still triggering rebuilds. Assigning the same instance does nothing.
        /// </summary>
        public ApplicationDefinitionUiItemCollection ItemCollection
        {
            get
            {
                return this.itemCollection;
            }
            set
            {
                if (this.itemCollection != value)
                {
                    DeregisterControls();
                    this.itemCollection = value;
                    UpdateControls();
                    RegisterControls();
                }
            }
        }

        /// <summary>
        /// Same order as ItemCollection: drop handlers on the old collection, swap, rebuild so
        /// widget items are resolved against the new collection, then subscribe.
        /// </summary>
        public ApplicationDefinitionWidgetCollection Widgets
        {
            get
            {
                return this.widgets;
            }
            set
            {
                if (this.widgets != value)
                {
                    DeregisterControls();
                    this.widgets = value;
                    UpdateControls();
                    RegisterControls();
                }
            }
        }

        /// <summary>
        /// Depth of flyout nesting allowed below the top level. Zero hides the two flyout add
        /// entries and the two rename entries, since only flyouts can be renamed;
        /// UpdateToolbarAndContextMenu and treeView_DragDrop compare node levels against this
        /// value.
        /// </summary>
        public int MaxSubLevels
        {
            get
            {
                return this.maxSubLevels;
            }
            set
            {
                this.maxSubLevels = value;

                newFlyoutToolStripMenuItem.Visible =
                addFlyoutMenuItem2.Visible =
                toolStripButtonRename.Visible =
                menuItemRename.Visible = this.MaxSubLevels > 0;
            }
        }

        /// <summary>
        /// Item of the tree's SelectedNode, or null when no node is selected or its Tag is not a UI
        /// item. With several nodes selected this is just the one the tree reports as SelectedNode.
        /// </summary>
        public ApplicationDefinitionUiItem SelectedItem
        {
            get
            {
                return this.GetItem(this.treeView.SelectedNode);
            }
        }

        #endregion

        #region Methods

        private static Color HIGHLIGHT_COLOR = Color.LightGray; 

        #endregion

        #region Overloaded methods

        /// <summary>
        /// Disposes the designer-created components such as the image list before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ends and commits any pending changes for TreeView node
        /// label editing.
        /// </summary>
        public void EndEditing()
        {
            // EndEdit(false) commits rather than cancels, which raises AfterLabelEdit and so
            // records the flyout label change as a command.
            if (this.treeView.SelectedNode != null)
            {
                this.treeView.SelectedNode.EndEdit(false);
            }
        }

        /// <summary>
        /// True from the moment BeforeLabelEdit accepts a flyout until AfterLabelEdit runs, or
        /// while the tree reports the selected node as being edited.
        /// </summary>
        public bool IsEditingNode
        {
            get
            {
                if (this.editingName)
                    return true;
                return (this.treeView.SelectedNode != null
                    && this.treeView.SelectedNode.IsEditing);
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionUiItemCollectionEditor));
            this.toolbarImageList = new System.Windows.Forms.ImageList(this.components);
            this.treeView = new Autodesk.Gis.Forms.MultiSelectTreeView();
            this.treeViewContextMenu = new System.Windows.Forms.ContextMenu();
            this.addGroup = new System.Windows.Forms.MenuItem();
            this.addCommandMenuItem2 = new System.Windows.Forms.MenuItem();
            this.addFlyoutMenuItem2 = new System.Windows.Forms.MenuItem();
            this.addSeparatorMenuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemRename = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.moveUpMenuItem = new System.Windows.Forms.MenuItem();
            this.moveDownMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.removeMenuItem2 = new System.Windows.Forms.MenuItem();
            this.resetMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItemPrimaryToolbarDefaults = new System.Windows.Forms.MenuItem();
            this.menuItemSecondaryToolbarDefaults = new System.Windows.Forms.MenuItem();
            this.menuItemVerticalToolbarDefaults = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemMapMenuDefaults = new System.Windows.Forms.MenuItem();
            this.menuItemTaskMenuDefaults = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItemMenuBarDefaults = new System.Windows.Forms.MenuItem();
            this.menuItemStatusBarDefaults = new System.Windows.Forms.MenuItem();
            this.menuItemResetToMatch = new System.Windows.Forms.MenuItem();
            this.dropItemContextMenu = new System.Windows.Forms.ContextMenu();
            this.insertBeforeFlyout = new System.Windows.Forms.MenuItem();
            this.addToFlyout = new System.Windows.Forms.MenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButtonAdd = new System.Windows.Forms.ToolStripDropDownButton();
            this.newWidgetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newFlyoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newSeparatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonMoveUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMoveDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButtonReset = new System.Windows.Forms.ToolStripDropDownButton();
            this.toDefaultsForToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.primaryToolbarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.secondaryToolbarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.verticalToolbarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mapRightClickMenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.taskPaneMenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toMatchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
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
            this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView.ContextMenu = this.treeViewContextMenu;
            resources.ApplyResources(this.treeView, "treeView");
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
            resources.ApplyResources(this.addCommandMenuItem2, "addCommandMenuItem2");
            this.addCommandMenuItem2.Click += new System.EventHandler(this.menuItemNewWidget_Click);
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
            this.menuItem6,
            this.menuItemResetToMatch});
            resources.ApplyResources(this.resetMenuItem, "resetMenuItem");
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 0;
            this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemPrimaryToolbarDefaults,
            this.menuItemSecondaryToolbarDefaults,
            this.menuItemVerticalToolbarDefaults,
            this.menuItem1,
            this.menuItemMapMenuDefaults,
            this.menuItemTaskMenuDefaults,
            this.menuItem4,
            this.menuItemMenuBarDefaults,
            this.menuItemStatusBarDefaults});
            resources.ApplyResources(this.menuItem6, "menuItem6");
            // 
            // menuItemPrimaryToolbarDefaults
            // 
            this.menuItemPrimaryToolbarDefaults.Index = 0;
            resources.ApplyResources(this.menuItemPrimaryToolbarDefaults, "menuItemPrimaryToolbarDefaults");
            this.menuItemPrimaryToolbarDefaults.Click += new System.EventHandler(this.toToolbarDefaultsToolStripMenuItem_Click);
            // 
            // menuItemSecondaryToolbarDefaults
            // 
            this.menuItemSecondaryToolbarDefaults.Index = 1;
            resources.ApplyResources(this.menuItemSecondaryToolbarDefaults, "menuItemSecondaryToolbarDefaults");
            this.menuItemSecondaryToolbarDefaults.Click += new System.EventHandler(this.menuItemSecondaryToolbarDefaults_Click);
            // 
            // menuItemVerticalToolbarDefaults
            // 
            this.menuItemVerticalToolbarDefaults.Index = 2;
            resources.ApplyResources(this.menuItemVerticalToolbarDefaults, "menuItemVerticalToolbarDefaults");
            this.menuItemVerticalToolbarDefaults.Click += new System.EventHandler(this.menuItemVerticalToolbarDefaults_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 3;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // menuItemMapMenuDefaults
            // 
            this.menuItemMapMenuDefaults.Index = 4;
            resources.ApplyResources(this.menuItemMapMenuDefaults, "menuItemMapMenuDefaults");
            this.menuItemMapMenuDefaults.Click += new System.EventHandler(this.toContextMenuDefaultsToolStripMenuItem_Click);
            // 
            // menuItemTaskMenuDefaults
            // 
            this.menuItemTaskMenuDefaults.Index = 5;
            resources.ApplyResources(this.menuItemTaskMenuDefaults, "menuItemTaskMenuDefaults");
            this.menuItemTaskMenuDefaults.Click += new System.EventHandler(this.menuItemTaskMenuDefaults_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 6;
            resources.ApplyResources(this.menuItem4, "menuItem4");
            // 
            // menuItemMenuBarDefaults
            // 
            this.menuItemMenuBarDefaults.Index = 7;
            resources.ApplyResources(this.menuItemMenuBarDefaults, "menuItemMenuBarDefaults");
            this.menuItemMenuBarDefaults.Click += new System.EventHandler(this.menuItemMenuBarDefaults_Click);
            // 
            // menuItemStatusBarDefaults
            // 
            this.menuItemStatusBarDefaults.Index = 8;
            resources.ApplyResources(this.menuItemStatusBarDefaults, "menuItemStatusBarDefaults");
            this.menuItemStatusBarDefaults.Click += new System.EventHandler(this.toStatusBarDefaultsToolStripMenuItem_Click);
            // 
            // menuItemResetToMatch
            // 
            this.menuItemResetToMatch.Index = 1;
            resources.ApplyResources(this.menuItemResetToMatch, "menuItemResetToMatch");
            this.menuItemResetToMatch.Click += new System.EventHandler(this.menuItemResetToMatch_Click);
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
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonAdd,
            this.toolStripButtonRename,
            this.toolStripSeparator1,
            this.toolStripButtonMoveUp,
            this.toolStripButtonMoveDown,
            this.toolStripSeparator2,
            this.toolStripButtonDelete,
            this.toolStripSeparator3,
            this.toolStripDropDownButtonReset});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripDropDownButtonAdd
            // 
            this.toolStripDropDownButtonAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newWidgetToolStripMenuItem,
            this.newFlyoutToolStripMenuItem,
            this.newSeparatorToolStripMenuItem});
            resources.ApplyResources(this.toolStripDropDownButtonAdd, "toolStripDropDownButtonAdd");
            this.toolStripDropDownButtonAdd.Name = "toolStripDropDownButtonAdd";
            // 
            // newWidgetToolStripMenuItem
            // 
            this.newWidgetToolStripMenuItem.Name = "newWidgetToolStripMenuItem";
            resources.ApplyResources(this.newWidgetToolStripMenuItem, "newWidgetToolStripMenuItem");
            this.newWidgetToolStripMenuItem.Click += new System.EventHandler(this.menuItemNewWidget_Click);
            // 
            // newFlyoutToolStripMenuItem
            // 
            this.newFlyoutToolStripMenuItem.Name = "newFlyoutToolStripMenuItem";
            resources.ApplyResources(this.newFlyoutToolStripMenuItem, "newFlyoutToolStripMenuItem");
            this.newFlyoutToolStripMenuItem.Click += new System.EventHandler(this.addFlyoutMenuItem_Click);
            // 
            // newSeparatorToolStripMenuItem
            // 
            this.newSeparatorToolStripMenuItem.Name = "newSeparatorToolStripMenuItem";
            resources.ApplyResources(this.newSeparatorToolStripMenuItem, "newSeparatorToolStripMenuItem");
            this.newSeparatorToolStripMenuItem.Click += new System.EventHandler(this.addSeparatorMenuItem_Click);
            // 
            // toolStripButtonRename
            // 
            this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRename, "toolStripButtonRename");
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonRename.Click += new System.EventHandler(this.menuItemRename_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonMoveUp
            // 
            this.toolStripButtonMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonMoveUp, "toolStripButtonMoveUp");
            this.toolStripButtonMoveUp.Name = "toolStripButtonMoveUp";
            this.toolStripButtonMoveUp.Click += new System.EventHandler(this.moveUpMenuItem_Click);
            // 
            // toolStripButtonMoveDown
            // 
            this.toolStripButtonMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonMoveDown, "toolStripButtonMoveDown");
            this.toolStripButtonMoveDown.Name = "toolStripButtonMoveDown";
            this.toolStripButtonMoveDown.Click += new System.EventHandler(this.moveDownMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.removeMenuItem2_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripDropDownButtonReset
            // 
            this.toolStripDropDownButtonReset.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toDefaultsForToolStripMenuItem,
            this.toMatchToolStripMenuItem});
            resources.ApplyResources(this.toolStripDropDownButtonReset, "toolStripDropDownButtonReset");
            this.toolStripDropDownButtonReset.Name = "toolStripDropDownButtonReset";
            // 
            // toDefaultsForToolStripMenuItem
            // 
            this.toDefaultsForToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.primaryToolbarToolStripMenuItem,
            this.secondaryToolbarToolStripMenuItem,
            this.verticalToolbarToolStripMenuItem,
            this.toolStripSeparator4,
            this.mapRightClickMenuToolStripMenuItem,
            this.taskPaneMenuToolStripMenuItem,
            this.toolStripSeparator5,
            this.menuBarToolStripMenuItem,
            this.statusBarToolStripMenuItem});
            this.toDefaultsForToolStripMenuItem.Name = "toDefaultsForToolStripMenuItem";
            resources.ApplyResources(this.toDefaultsForToolStripMenuItem, "toDefaultsForToolStripMenuItem");
            // 
            // primaryToolbarToolStripMenuItem
            // 
            this.primaryToolbarToolStripMenuItem.Name = "primaryToolbarToolStripMenuItem";
            resources.ApplyResources(this.primaryToolbarToolStripMenuItem, "primaryToolbarToolStripMenuItem");
            this.primaryToolbarToolStripMenuItem.Click += new System.EventHandler(this.toToolbarDefaultsToolStripMenuItem_Click);
            // 
            // secondaryToolbarToolStripMenuItem
            // 
            this.secondaryToolbarToolStripMenuItem.Name = "secondaryToolbarToolStripMenuItem";
            resources.ApplyResources(this.secondaryToolbarToolStripMenuItem, "secondaryToolbarToolStripMenuItem");
            this.secondaryToolbarToolStripMenuItem.Click += new System.EventHandler(this.menuItemSecondaryToolbarDefaults_Click);
            // 
            // verticalToolbarToolStripMenuItem
            // 
            this.verticalToolbarToolStripMenuItem.Name = "verticalToolbarToolStripMenuItem";
            resources.ApplyResources(this.verticalToolbarToolStripMenuItem, "verticalToolbarToolStripMenuItem");
            this.verticalToolbarToolStripMenuItem.Click += new System.EventHandler(this.menuItemVerticalToolbarDefaults_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // mapRightClickMenuToolStripMenuItem
            // 
            this.mapRightClickMenuToolStripMenuItem.Name = "mapRightClickMenuToolStripMenuItem";
            resources.ApplyResources(this.mapRightClickMenuToolStripMenuItem, "mapRightClickMenuToolStripMenuItem");
            this.mapRightClickMenuToolStripMenuItem.Click += new System.EventHandler(this.toContextMenuDefaultsToolStripMenuItem_Click);
            // 
            // taskPaneMenuToolStripMenuItem
            // 
            this.taskPaneMenuToolStripMenuItem.Name = "taskPaneMenuToolStripMenuItem";
            resources.ApplyResources(this.taskPaneMenuToolStripMenuItem, "taskPaneMenuToolStripMenuItem");
            this.taskPaneMenuToolStripMenuItem.Click += new System.EventHandler(this.menuItemTaskMenuDefaults_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // menuBarToolStripMenuItem
            // 
            this.menuBarToolStripMenuItem.Name = "menuBarToolStripMenuItem";
            resources.ApplyResources(this.menuBarToolStripMenuItem, "menuBarToolStripMenuItem");
            this.menuBarToolStripMenuItem.Click += new System.EventHandler(this.menuItemMenuBarDefaults_Click);
            // 
            // statusBarToolStripMenuItem
            // 
            this.statusBarToolStripMenuItem.Name = "statusBarToolStripMenuItem";
            resources.ApplyResources(this.statusBarToolStripMenuItem, "statusBarToolStripMenuItem");
            this.statusBarToolStripMenuItem.Click += new System.EventHandler(this.toStatusBarDefaultsToolStripMenuItem_Click);
            // 
            // toMatchToolStripMenuItem
            // 
            this.toMatchToolStripMenuItem.Name = "toMatchToolStripMenuItem";
            resources.ApplyResources(this.toMatchToolStripMenuItem, "toMatchToolStripMenuItem");
            this.toMatchToolStripMenuItem.Click += new System.EventHandler(this.menuItemResetToMatch_Click);
            // 
            // ApplicationDefinitionUiItemCollectionEditor
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.toolStrip);
            this.Name = "ApplicationDefinitionUiItemCollectionEditor";
            resources.ApplyResources(this, "$this");
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Private methods

        /// <summary>
        /// Subscribes to the item collection, widget collection and definition. It first removes
        /// the same handlers; delegates built from the same method and target compare equal, so
        /// repeated calls leave one subscription per event.
        /// </summary>
        private void RegisterControls()
        {
            DeregisterControls();
            if (this.itemCollection != null)
            {
                this.itemCollection.ItemPropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(UIItemPropertyChanged);
                this.itemCollection.CollectionChanged += new ApplicationDefinitionObjectCollectionChangeEventHandler(UIItemCollectionChanged);
            }
            if (this.widgets != null)
            {
                this.widgets.CollectionChanged += new ApplicationDefinitionObjectCollectionChangeEventHandler(widgets_CollectionChanged);
                this.widgets.ItemPropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(widgets_ItemPropertyChanged);
            }
            if (this.applicationDefinition != null)
                this.applicationDefinition.PropertyChanged +=new ApplicationDefinitionObjectPropertyChangeEventHandler(applicationDefinition_PropertyChanged);
        }

        /// <summary>
        /// CreateNode resolves icons as absolute URLs against TemplateUrl, so a new template URL
        /// changes every icon path and the tree is rebuilt; other definition properties are ignored
        /// here.
        /// </summary>
        private void applicationDefinition_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            if (e.Property == ApplicationDefinition.PROP_TEMPLATEURL)
            {
                UpdateControls();
            }
        }

        /// <summary>
        /// Mirror of RegisterControls on whatever objects the fields hold now, so it has to run
        /// before a field is reassigned.
        /// </summary>
        private void DeregisterControls()
        {
            if (this.itemCollection != null)
            {
                this.itemCollection.ItemPropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(UIItemPropertyChanged);
                this.itemCollection.CollectionChanged -= new ApplicationDefinitionObjectCollectionChangeEventHandler(UIItemCollectionChanged);
            }
            if (this.widgets != null)
            {
                this.widgets.CollectionChanged -= new ApplicationDefinitionObjectCollectionChangeEventHandler(widgets_CollectionChanged);
                this.widgets.ItemPropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(widgets_ItemPropertyChanged);
            }
            if (this.applicationDefinition != null)
                this.applicationDefinition.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(applicationDefinition_PropertyChanged);
        }

        /// <summary>
        /// Nestable counter: each SuspendUpdate needs one ResumeUpdate, normally in a finally
        /// block, or the tree stops refreshing.
        /// </summary>
        private void SuspendUpdate()
        {
            this.suspendUpdate++;
        }

        /// <summary>
        /// Decrements without going below zero. Example: two suspends, then a collection change is
        /// deferred; the first resume leaves the count at 1 and does nothing, the second reaches 0
        /// and rebuilds with the pending selection. If no change arrived while suspended, nothing
        /// is rebuilt.
        /// </summary>
        private void ResumeUpdate()
        {
            if (this.suspendUpdate > 0)
            {
                this.suspendUpdate--;
            }

            if (this.suspendUpdate == 0 && this.updateRequired)
            {
                this.UpdateControls(this.pendingSelection);
            }
        }

        private void LayoutChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            if (sender is ApplicationDefinitionUiItem || sender is ApplicationDefinitionUiItemCollection)
            {
                this.UpdateControls();
            }
        }

        /// <summary>
        /// A property change of an item in the collection rebuilds the tree so labels and icons
        /// stay current; UpdateControls keeps the selected item.
        /// </summary>
        private void UIItemPropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            if (sender is ApplicationDefinitionUiItem)
            {
                this.UpdateControls();
            }
        }

        /// <summary>
        /// Works out which items to select after a change, then rebuilds. Removal selects the item
        /// before the removed one, clamped to the first: removing index 3 selects index 2, removing
        /// index 0 selects the new index 0. Inserts select the inserted objects. A multiple move,
        /// or an insert whose affected object is not an array, passes null so the previously
        /// selected item stays selected. Other change types select NewIndex.
        /// </summary>
        private void UIItemCollectionChanged(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e)
        {
            ApplicationDefinitionUiItem[] affectedItems = null;

            if (sender is ApplicationDefinitionUiItemCollection)
            {
                int indexToSelect = -1;

                switch (e.ChangeType)
                {
                    case CollectionChangeType.Remove:
                        indexToSelect = e.OldIndex - 1;
                        if (indexToSelect < 0)
                        {
                            indexToSelect = 0;
                        }

                        break;
                    case CollectionChangeType.MoveMultiple:
                        indexToSelect = -1; 
                        break;
                    case CollectionChangeType.Insert:
                    case CollectionChangeType.InsertMultiple:
                        if (e.AffectedObject != null)
                        {
                            // Inserted objects arrive as an object array; entries that are not UI
                            // items become null, and SelectItems skips them because GetNode
                            // returns null for null.
                            object[] objs = e.AffectedObject as object[];
                            if (objs != null && objs.Length > 0)
                            {
                                affectedItems = new ApplicationDefinitionUiItem[objs.Length];

                                for (int i = 0; i < objs.Length; i++)
                                {
                                    affectedItems[i] = objs[i] as ApplicationDefinitionUiItem;
                                }
                            }
                        }
                        break;
                    default:
                        indexToSelect = e.NewIndex;
                        break;
                }

                // Single-index cases become an item lookup on the collection that raised the
                // event, which may be a flyout's SubItems rather than itemCollection.
                if (affectedItems == null && indexToSelect >= 0)
                {
                    affectedItems = new ApplicationDefinitionUiItem[] { ((ApplicationDefinitionUiItemCollection)sender).GetItem(indexToSelect) };
                }

                UpdateControls(affectedItems);
            }
        }

        /// <summary>
        /// Finds the node for an item by index path instead of searching. The loop climbs through
        /// ParentCollection.ParentItem and inserts each Index at the front, so an item at index 2
        /// inside a top-level flyout at index 1 gives the path [1, 2], which resolves to
        /// Nodes[1].Nodes[2]. An index outside the node collection at any depth yields null.
        /// </summary>
        private TreeNode GetNode(ApplicationDefinitionUiItem item)
        {
            TreeNode node = null;

            if (item != null)
            {
                ArrayList nodePath = new ArrayList();

                while (item != null)
                {
                    nodePath.Insert(0, item.Index);
                    if (item.ParentCollection != null)
                    {
                        item = item.ParentCollection.ParentItem;
                    }
                    else
                    {
                        item = null;
                    }
                }

                // An empty tree yields null even for an item that exists in the model.
                if (this.treeView.Nodes.Count > 0)
                {
                    TreeNodeCollection tnc = this.treeView.Nodes;

                    foreach (int index in nodePath)
                    {
                        if (index >= 0 && index < tnc.Count)
                        {
                            node = tnc[index];
                            tnc = node.Nodes;
                        }
                        else
                        {
                            node = null;
                            break;
                        }
                    }
                }
            }

            return node;
        }

        private void UpdateControls()
        {
            this.UpdateControls(null);
        }

        /// <summary>
        /// Rebuilds the whole tree from the model. While suspended it only records that an update
        /// is needed and the requested selection, a later call replacing an earlier one. Otherwise
        /// it saves the items of expanded nodes, defaults the selection to the current item, clears
        /// and refills the tree in collection order, reselects and re-expands. Items rather than
        /// nodes are saved because Clear discards all nodes.
        /// </summary>
        private void UpdateControls(ApplicationDefinitionUiItem[] itemsToSelect)
        {
            if (this.suspendUpdate > 0)
            {
                this.updateRequired = true;
                this.pendingSelection = itemsToSelect;
            }
            else
            {
                ArrayList expandedItems = this.GetExpandedItems();
                // The current item is captured before Clear, after which SelectedNode no longer
                // refers to a node in the tree.
                if (itemsToSelect == null && this.treeView.SelectedNode != null)
                {
                    itemsToSelect = new ApplicationDefinitionUiItem[] { this.GetItem(this.treeView.SelectedNode) };
                }

                this.treeView.Nodes.Clear();

                if (this.itemCollection != null)
                {
                    foreach (ApplicationDefinitionUiItem item in this.itemCollection)
                    {
                        this.AddNodeForItem(item, null);
                    }
                }

                // Selection is applied to the new nodes before the saved expansion is restored.
                this.SelectItems(itemsToSelect);

                if (this.treeView.Nodes.Count > 0)
                {
                    this.ExpandNodes(this.treeView.Nodes, expandedItems);
                }

                this.updateRequired = false;
            }

            // Runs in both branches, so the toolbar follows the selection even while a rebuild is
            // deferred.
            this.UpdateToolbarAndContextMenu();
        }

        /// <summary>
        /// A null item, or one without a node, clears the selection because GetNode returns null.
        /// </summary>
        public void SelectItem(ApplicationDefinitionUiItem item)
        {
            TreeNode n = this.GetNode(item);
            this.treeView.SelectedNode = n;
        }

        /// <summary>
        /// Selects each item that has a node and skips the rest. SelectedNode is reset first, then
        /// SetSelectedNodes receives the list. When no item maps to a node the current selection is
        /// left as it is.
        /// </summary>
        public void SelectItems(ApplicationDefinitionUiItem[] items)
        {
            ArrayList al = new ArrayList();

            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    TreeNode n = this.GetNode(items[i]);
                    if (n != null)
                    {
                        al.Add(n);
                    }
                }
            }

            if (al.Count > 0)
            {
                this.treeView.SelectedNode = null;
                this.treeView.SetSelectedNodes(al);
            }
        }

        /// <summary>
        /// Selects the first top-level widget item that refers to the widget by name; items inside
        /// flyouts are not searched. If the selected item already refers to it nothing changes, and
        /// if no top-level item does, the selection is cleared.
        /// </summary>
        public void SelectWidget(ApplicationDefinitionWidget widget)
        {
            ApplicationDefinitionWidgetItem item = this.SelectedItem as ApplicationDefinitionWidgetItem;

            if (item == null || item.Widget != widget.Name)
            {
                bool found = false;

                foreach (ApplicationDefinitionUiItem uiItem in this.itemCollection)
                {
                    item = uiItem as ApplicationDefinitionWidgetItem;
                    if (item != null && item.Widget == widget.Name)
                    {
                        found = true;
                        this.SelectItem(item);
                        break;
                    }
                }

                if (!found)
                {
                    this.SelectItem(null);
                }
            }
        }

        /// <summary>
        /// Descends only into nodes whose items were saved as expanded, which matches
        /// GetExpandedItems recording children only below expanded parents. Matching uses
        /// ArrayList.Contains, so items are compared with Equals.
        /// </summary>
        private void ExpandNodes(TreeNodeCollection parentNodes, ArrayList expandedItems)
        {
            foreach (TreeNode node in parentNodes)
            {
                ApplicationDefinitionUiItem item = this.GetItem(node);
                if (expandedItems.Contains(item))
                {
                    node.Expand();
                    this.ExpandNodes(node.Nodes, expandedItems);
                }
            }
        }

        private ArrayList GetExpandedItems()
        {
            ArrayList expandedItems = new ArrayList();
            if (this.treeView != null)
            {
                this.GetExpandedItems(this.treeView.Nodes, expandedItems);
            }

            return expandedItems;
        }

        /// <summary>
        /// Depth-first list of the items of expanded nodes; the subtree of a collapsed node is not
        /// visited.
        /// </summary>
        private void GetExpandedItems(TreeNodeCollection parentNodes, ArrayList expandedItems)
        {
            if (parentNodes != null)
            {
                foreach (TreeNode node in parentNodes)
                {
                    if (node.IsExpanded)
                    {
                        expandedItems.Add(this.GetItem(node));
                        this.GetExpandedItems(node.Nodes, expandedItems);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the subtree for an item, adding a flyout's children to the new node before that
        /// node is attached to its parent or to the tree. Non-flyout nodes get an explicit regular
        /// font while flyout nodes keep the tree's font.
        /// </summary>
        private void AddNodeForItem(ApplicationDefinitionUiItem item, TreeNode parentNode)
        {
            TreeNode nodeForItem = this.CreateNode(item);

            if (this.treeView.Font != null && !(item is ApplicationDefinitionFlyoutItem))
            {
                nodeForItem.NodeFont = new Font(this.treeView.Font, FontStyle.Regular);
            }

            if (item is ApplicationDefinitionFlyoutItem)
            {
                ApplicationDefinitionFlyoutItem itemAsFlyOut = item as ApplicationDefinitionFlyoutItem;
                foreach (ApplicationDefinitionUiItem subItem in itemAsFlyOut.SubItems)
                {
                    this.AddNodeForItem(subItem, nodeForItem);
                }
            }

            if (parentNode == null)
            {
                this.treeView.Nodes.Add(nodeForItem);
            }
            else
            {
                parentNode.Nodes.Add(nodeForItem);
            }
        }

        /// <summary>
        /// Picks label and icon by item kind. Separators get a localized text and the separator
        /// image. Widget items are resolved by name through GetWidget; a UI widget shows its Label,
        /// or its name in angle brackets followed by No Label, so an unlabelled widget named Pan
        /// shows &lt;Pan&gt;No Label, while other widgets show just &lt;Pan&gt;. A widget item
        /// whose widget is not found gets empty text and image 0.
        /// </summary>
        private TreeNode CreateNode(ApplicationDefinitionUiItem item)
        {
            string nodeText = string.Empty;
            int imageIndex = 0;

            if (item is ApplicationDefinitionSeparatorItem)
            {
                nodeText = LocalizedStrings.GetString("ApplicationDefinition.Separator");
                imageIndex = ApplicationDefinitionComponentImageLoader.GetInstance().GetImageIndex("SeparatorImage");
            }
            else if (item is ApplicationDefinitionWidgetItem)
            {
                ApplicationDefinitionWidgetItem widgetItem = item as ApplicationDefinitionWidgetItem;
                ApplicationDefinitionWidget widget = this.GetWidget(widgetItem);

                if (widget != null)
                {
                    ApplicationDefinitionUiWidget uiWidget = widget as ApplicationDefinitionUiWidget;

                    string image = "";
                    string imageClass = null;

                    if (uiWidget != null)
                    {
                        // The image URL is made absolute against the template URL, and icons.css
                        // from the same template is passed with the image class to the loader.
                        image = ApplicationDefinitionEditor.GetAbsoluteUrl(this.applicationDefinition.TemplateUrl, uiWidget.ImageUrl);
                        imageClass = uiWidget.ImageClass;
                        nodeText = uiWidget.Label;
                        if (nodeText == null || nodeText.Length == 0)
                            nodeText = "<" + widget.Name + ">"+"No Label";
                    }

                    if (nodeText == null || nodeText.Length == 0)
                        nodeText = "<" + widget.Name + ">";

                    string iconcssPath = ApplicationDefinitionEditor.GetAbsoluteUrl(this.applicationDefinition.TemplateUrl, "icons.css");
                    imageIndex = ApplicationDefinitionComponentImageLoader.GetInstance().GetImageIndex(image, iconcssPath, imageClass);
                }
            }
            else if (item is ApplicationDefinitionFlyoutItem)
            {
                ApplicationDefinitionFlyoutItem flyoutItem = item as ApplicationDefinitionFlyoutItem;
                nodeText = flyoutItem.Label;

                string iconcssPath = ApplicationDefinitionEditor.GetAbsoluteUrl(this.applicationDefinition.TemplateUrl, "icons.css");
                imageIndex = ApplicationDefinitionComponentImageLoader.GetInstance().GetImageIndex(ApplicationDefinitionEditor.GetAbsoluteUrl(this.applicationDefinition.TemplateUrl, flyoutItem.ImageUrl), iconcssPath, flyoutItem.ImageClass);
            }

            // The Tag ties the node back to its item; GetItem reads it.
            TreeNode node = new TreeNode(nodeText, imageIndex, imageIndex);
            node.Tag = item;

            return node;
        }

        /// <summary>
        /// Null for non-widget items or when no widget collection is bound.
        /// </summary>
        private ApplicationDefinitionWidget GetWidget(ApplicationDefinitionUiItem item)
        {
            ApplicationDefinitionWidget widget = null;

            if (item is ApplicationDefinitionWidgetItem && this.widgets != null)
            {
                widget = this.widgets.GetWidget(((ApplicationDefinitionWidgetItem)item).Widget);
            }

            return widget;
        }

        /// <summary>
        /// Enables commands for the current selection. Delete works for any selection; move up and
        /// down need exactly one node and are disabled only at the first or last top-level node,
        /// since a first or last child of a flyout can still move out of it. Rename applies only to
        /// a single selected flyout. New flyouts are allowed while the target level stays below
        /// MaxSubLevels.
        /// </summary>
        private void UpdateToolbarAndContextMenu()
        {
            ArrayList nodes = this.treeView.GetSelectedNodes();

            if (nodes != null && nodes.Count > 0)
            {
                this.removeMenuItem2.Enabled = this.toolStripButtonDelete.Enabled = true;
                
                this.moveUpMenuItem.Enabled =
                this.toolStripButtonMoveUp.Enabled = 
                    nodes.Count == 1 
                    && this.treeView.Nodes.Count > 0
                    && this.treeView.SelectedNode != this.treeView.Nodes[0];

                this.moveDownMenuItem.Enabled = 
                this.toolStripButtonMoveDown.Enabled = 
                    nodes.Count == 1 
                    && this.treeView.Nodes.Count > 0 
                    && this.treeView.SelectedNode != this.treeView.Nodes[this.treeView.Nodes.Count - 1];

                // A selected flyout counts one level deeper. Example with MaxSubLevels 1: a
                // selected top-level widget gives 0 < 1 and allows a new flyout, a selected
                // top-level flyout gives 1 < 1 and does not.
                int selectedNodeLevel = this.GetNodeLevel(this.treeView.SelectedNode);

                if (nodes.Count == 1 && this.GetItem(this.treeView.SelectedNode) is ApplicationDefinitionFlyoutItem)
                {
                    this.toolStripButtonRename.Enabled = this.menuItemRename.Enabled = true;
                    selectedNodeLevel++;
                }
                else
                {
                    this.toolStripButtonRename.Enabled = this.menuItemRename.Enabled = false;
                }

                this.newFlyoutToolStripMenuItem.Enabled = this.addFlyoutMenuItem2.Enabled = selectedNodeLevel < this.MaxSubLevels;
            }
            else
            {
                this.removeMenuItem2.Enabled = this.toolStripButtonDelete.Enabled = false;
                this.moveUpMenuItem.Enabled = this.toolStripButtonMoveUp.Enabled = false;
                this.moveDownMenuItem.Enabled = this.toolStripButtonMoveDown.Enabled = false;
                this.toolStripButtonRename.Enabled = this.menuItemRename.Enabled = false;
                // With nothing selected a new flyout would go to the top level, so only
                // MaxSubLevels > 0 matters.
                this.newFlyoutToolStripMenuItem.Enabled = this.addFlyoutMenuItem2.Enabled = this.MaxSubLevels > 0;
            }
        }

        /// <summary>
        /// Null for a null node or a Tag that is not a UI item.
        /// </summary>
        private ApplicationDefinitionUiItem GetItem(TreeNode node)
        {
            ApplicationDefinitionUiItem item = null;

            if (node != null && node.Tag != null
                && node.Tag is ApplicationDefinitionUiItem)
            {
                item = (ApplicationDefinitionUiItem)node.Tag;
            }

            return item;
        }

        private ArrayList GetNodeIndexPath(TreeNode node)
        {
            ArrayList path = null;

            if (node != null)
            {
                path = new ArrayList();

                for (TreeNode tn = node; tn != null; tn = tn.Parent)
                {
                    path.Insert(0, tn.Index);
                }
            }

            return path;
        }

        /// <summary>
        /// Queues a removal command instead of changing the collection; the collection's change
        /// event then rebuilds the tree and selects the previous item. Items without a parent
        /// collection are ignored.
        /// </summary>
        public void RemoveMenuItem(TreeNode node)
        {
            ApplicationDefinitionUiItem item = this.GetItem(node);

            if (item != null && item.ParentCollection != null)
            {
                CommandHandler handler = CommandHandler.FindCommandHandler(this);

                handler.AddCommand(new ApplicationDefinitionCommands.RemoveItemCommand(
                    item.ParentCollection,
                    item,
                    LocalizedStrings.GetString("ApplicationDefinition.RemoveMenuItemDescription")));
            }
        }

        /// <summary>
        /// Moving up has four outcomes. A flyout swaps with its previous sibling. A non-flyout item
        /// below a flyout leaves its collection and is appended to that flyout's SubItems. A first
        /// child inside a flyout moves out to the flyout's own index, landing just before it. Any
        /// other item swaps with its previous sibling. A first item with no parent flyout does not
        /// move. Updates are suspended so the remove and insert cause one rebuild.
        /// </summary>
        public void MoveItemUp(TreeNode node)
        {
            ApplicationDefinitionUiItem item = this.GetItem(node);

            if (item != null && item.ParentCollection != null)
            {
                try
                {
                    this.SuspendUpdate();

                    CommandHandler handler = CommandHandler.FindCommandHandler(this);
                    // Previous sibling; if it is a flyout, the item enters that flyout instead of
                    // swapping with it.
                    ApplicationDefinitionUiItem prevItem = item.ParentCollection.GetItem(item.Index - 1);

                    if (item is ApplicationDefinitionFlyoutItem)
                    {
                        if (node.Index > 0)
                        {
                            handler.AddCommand(new ApplicationDefinitionCommands.MoveItemCommand(
                                item.ParentCollection,
                                node.Index, node.Index - 1,
                                LocalizedStrings.GetString("ApplicationDefinition.MoveUpMenuItemDescription")));
                        }
                    }
                    else if (prevItem != null && prevItem is ApplicationDefinitionFlyoutItem)
                    {
                        ApplicationDefinitionFlyoutItem folderItem = prevItem as ApplicationDefinitionFlyoutItem;
                        ApplicationDefinitionUiItemCollection targetCollection = folderItem.SubItems;

                        // The item is removed from its current collection first, then inserted
                        // inside a composite command at SubItems.Count, so it lands after the
                        // flyout's last child.
                        handler.AddCommand(new ApplicationDefinitionCommands.RemoveItemCommand(
                                item.ParentCollection,
                                item,
                                LocalizedStrings.GetString("ApplicationDefinition.RemoveMenuItemDescription")));
                        try
                        {
                            handler.StartCompositeCommand(LocalizedStrings.GetString("ApplicationDefinition.MoveUpMenuItemDescription"));
                            handler.AddCommand(new ApplicationDefinitionCommands.InsertItemCommand(
                                targetCollection,
                                item,
                                folderItem.SubItems.Count,
                                LocalizedStrings.GetString("ApplicationDefinition.AddMenuItemDescription")));
                        }
                        finally
                        {
                            handler.EndCompositeCommand();
                        }

                    }
                    else
                    {
                        if (item.Index == 0)
                        {
                            if (item.ParentCollection.ParentItem != null && item.ParentCollection.ParentItem.Index >= 0)
                            {
                                ApplicationDefinitionUiItemCollection targetCollection = item.ParentCollection.ParentItem.ParentCollection;
                                // Removing the item from the flyout's SubItems leaves the flyout's
                                // own index unchanged, so inserting at that index in the outer
                                // collection puts the item right before the flyout. Example:
                                // flyout at index 4; its first child moves up and lands at index
                                // 4, pushing the flyout to 5.
                                int targetIndex = item.ParentCollection.ParentItem.Index;

                                handler.AddCommand(new ApplicationDefinitionCommands.RemoveItemCommand(
                                    item.ParentCollection,
                                    item,
                                    LocalizedStrings.GetString("ApplicationDefinition.RemoveMenuItemDescription")));

                                try
                                {
                                    handler.StartCompositeCommand(LocalizedStrings.GetString("ApplicationDefinition.MoveUpMenuItemDescription"));
                                    handler.AddCommand(new ApplicationDefinitionCommands.InsertItemCommand(
                                        targetCollection,
                                        item,
                                        targetIndex,
                                        LocalizedStrings.GetString("ApplicationDefinition.AddMenuItemDescription")));
                                }
                                finally
                                {
                                    handler.EndCompositeCommand();
                                }
                            }
                        }
                        else
                        {
                            handler.AddCommand(new ApplicationDefinitionCommands.MoveItemCommand(
                                item.ParentCollection,
                                node.Index, node.Index - 1,
                                LocalizedStrings.GetString("ApplicationDefinition.MoveUpMenuItemDescription")));
                        }
                    }
                }
                finally
                {
                    // Resumed in finally so an exception from a command does not leave the tree
                    // frozen.
                    this.ResumeUpdate();
                }
            }
        }

        /// <summary>
        /// Mirror of MoveItemUp. A flyout swaps with its next sibling; a non-flyout item followed
        /// by a flyout becomes that flyout's first child; the last child of a flyout moves out to
        /// just after it; any other item swaps with its next sibling.
        /// </summary>
        public void MoveItemDown(TreeNode node)
        {
            ApplicationDefinitionUiItem item = this.GetItem(node);

            if (item != null && item.ParentCollection != null)
            {
                try
                {
                    this.SuspendUpdate();

                    CommandHandler handler = CommandHandler.FindCommandHandler(this);
                    ApplicationDefinitionUiItem nextItem = item.ParentCollection.GetItem(item.Index + 1);

                    if (item is ApplicationDefinitionFlyoutItem)
                    {
                        handler.AddCommand(new ApplicationDefinitionCommands.MoveItemCommand(
                            item.ParentCollection,
                            node.Index, node.Index + 1,
                            LocalizedStrings.GetString("ApplicationDefinition.MoveDownMenuItemDescription")));
                    }
                    else if (nextItem != null && nextItem is ApplicationDefinitionFlyoutItem)
                    {
                        // Inserted at index 0 of the flyout's SubItems, so the item becomes its
                        // first child.
                        ApplicationDefinitionFlyoutItem folderItem = nextItem as ApplicationDefinitionFlyoutItem;

                        handler.AddCommand(new ApplicationDefinitionCommands.RemoveItemCommand(
                            item.ParentCollection,
                            item,
                            LocalizedStrings.GetString("ApplicationDefinition.RemoveMenuItemDescription")));

                        handler.StartCompositeCommand(LocalizedStrings.GetString("ApplicationDefinition.MoveDownMenuItemDescription"));
                        handler.AddCommand(new ApplicationDefinitionCommands.InsertItemCommand(
                            folderItem.SubItems,
                            item,
                            0,
                            LocalizedStrings.GetString("ApplicationDefinition.AddMenuItemDescription")));
                        handler.EndCompositeCommand();
                    }
                    else
                    {
                        if (item.Index == item.ParentCollection.Count - 1)
                        {
                            if (item.ParentCollection.ParentItem != null 
                                && item.ParentCollection.ParentItem.ParentCollection.Count - 1 >= item.ParentCollection.ParentItem.Index)
                            {
                                // Index + 1 in the outer collection is right after the flyout; the
                                // removal happens in the flyout's SubItems, so the flyout's index
                                // does not shift. Example: a flyout at index 2 with three
                                // children; its child at index 2 lands at outer index 3.
                                int targetIndex = item.ParentCollection.ParentItem.Index + 1;

                                handler.AddCommand(new ApplicationDefinitionCommands.RemoveItemCommand(
                                    item.ParentCollection,
                                    item,
                                    LocalizedStrings.GetString("ApplicationDefinition.RemoveMenuItemDescription")));
                                handler.StartCompositeCommand(LocalizedStrings.GetString("ApplicationDefinition.MoveDownMenuItemDescription"));
                                handler.AddCommand(new ApplicationDefinitionCommands.InsertItemCommand(
                                    item.ParentCollection.ParentItem.ParentCollection,
                                    item,
                                    targetIndex,
                                    LocalizedStrings.GetString("ApplicationDefinition.AddMenuItemDescription")));
                                handler.EndCompositeCommand();
                            }
                        }
                        else
                        {
                            handler.AddCommand(new ApplicationDefinitionCommands.MoveItemCommand(
                                item.ParentCollection,
                                node.Index, node.Index + 1,
                                LocalizedStrings.GetString("ApplicationDefinition.MoveDownMenuItemDescription")));
                        }
                    }
                }
                finally
                {
                    this.ResumeUpdate();
                }
            }
        }

        /// <summary>
        /// For this overload of MoveItems, none of the items being moved can be a child of another item in the collection.
        /// </summary>
        private void MoveMenuItems(ApplicationDefinitionUiItem[] items, TreeNode destNode)
        {
            if (items != null && items.Length > 0)
            {
                CommandHandler handler = CommandHandler.FindCommandHandler(this);

                if (handler != null)
                {
                    this.SuspendUpdate();

                    int destIndex = -1;
                    // The target comes from the drop node: the end of a flyout's SubItems when
                    // dropIntoFlyouts is set and the node is a flyout, otherwise the node's own
                    // index in its collection, which puts the items before it; no node means the
                    // end of itemCollection.
                    ApplicationDefinitionUiItemCollection targetCollection = GetTargetCollection(destNode, out destIndex);

                    // Only items[0]'s collection is compared, so the dragged items are taken to be
                    // siblings.
                    if (items[0].ParentCollection == targetCollection)
                    {
                        // compensating based on removal from the collection since that logic is inherent, does not remove for us
                        // destIndex is the index where the item will be inserted not where it lands, so based on this destIndex
                        // isn't valid at this point in time for items moved on top of it
                        foreach (ApplicationDefinitionUiItem item in items)
                        {
                            // Example: items at indexes 1 and 2 dropped on the node at index 5 of
                            // the same collection; both are below 5, so destIndex becomes 3, the
                            // start position counted without them.
                            if (item.Index < destIndex)
                            {
                                --destIndex;
                            }
                        }


                        handler.AddCommand(new ApplicationDefinitionCommands.MoveItemsCommand(
                            targetCollection,
                            items,
                            destIndex,
                            LocalizedStrings.GetString("ApplicationDefinition.MoveItems")));
                    }
                    else
                    {
                        // From another collection: remove from the source, then insert at
                        // destIndex inside a composite command. destIndex needs no shift here
                        // because the removal happens in a different collection.
                        handler.AddCommand(new ApplicationDefinitionCommands.RemoveItemsCommand(
                            items[0].ParentCollection,
                            items,
                            ""));

                        try
                        {
                            handler.StartCompositeCommand(LocalizedStrings.GetString("ApplicationDefinition.MoveItems"));

                            handler.AddCommand(new ApplicationDefinitionCommands.InsertItemsCommand(
                                targetCollection,
                                items,
                                destIndex,
                                LocalizedStrings.GetString("ApplicationDefinition.MoveItems")));
                        }
                        finally
                        {
                            handler.EndCompositeCommand();
                        }
                    }

                    // Resumed after either branch, giving one rebuild for the whole move.
                    this.ResumeUpdate();
                }
            }
        }

        // This logic is meant to be fairly specific to processing of drag and drop of UI items, as the logic
        // to drop it into a flyout is different than dragging a new item into a flyout or moving an item.
        private void MoveMenuItem(ApplicationDefinitionUiItem item, TreeNode destNode)
        {
            int destIndex = -1;
            ApplicationDefinitionUiItemCollection targetCollection = GetTargetCollection(destNode, out destIndex);

            if (targetCollection != null)
            {
                try
                {
                    this.SuspendUpdate();

                    CommandHandler handler = CommandHandler.FindCommandHandler(this);

                    if (targetCollection == item.ParentCollection)
                    {
                        int currentIndex = item.Index;

                        // compensating based on removal from the collection since that logic is inherent, does not remove for us
                        // destIndex is the index where the item will be inserted not where it lands, so based on this destIndex
                        // isn't valid at this point in time for items moved on top of it
                        if (currentIndex < destIndex)
                        {
                            --destIndex;
                        }

                        handler.AddCommand(new ApplicationDefinitionCommands.MoveItemCommand(
                            item.ParentCollection,
                            currentIndex,
                            destIndex,
                            LocalizedStrings.GetString("ApplicationDefinition.MoveMenuItemDescription")));
                    }
                    else
                    {
                        handler.AddCommand(new ApplicationDefinitionCommands.RemoveItemCommand(
                            item.ParentCollection,
                            item,
                            ""));

                        bool didCommposite = false;
                        try
                        {
                            if (!handler.BuildingCompositeCommand)
                            {
                                didCommposite = true;
                                handler.StartCompositeCommand(LocalizedStrings.GetString("ApplicationDefinition.MoveMenuItemDescription"));
                            }

                            handler.AddCommand(new ApplicationDefinitionCommands.InsertItemCommand(
                                targetCollection,
                                item,
                                destIndex,
                                ""));
                        }
                        finally
                        {
                            if (didCommposite)
                            {
                                handler.EndCompositeCommand();
                            }
                        }
                    }
                }
                finally
                {
                    this.ResumeUpdate();
                }
            }
        }

        /// <summary>
        /// Wraps each dropped widget in a new widget item that refers to it by name and inserts
        /// them together at the drop position.
        /// </summary>
        public void AddNewWidgetItems(ApplicationDefinitionWidget[] widgets, TreeNode node)
        {
            if (widgets != null && widgets.Length > 0)
            {
                ApplicationDefinitionWidgetItem[] items = new ApplicationDefinitionWidgetItem[widgets.Length];

                for (int i = 0; i < widgets.Length; i++)
                {
                    items[i] = new ApplicationDefinitionWidgetItem();
                    items[i].Widget = widgets[i].Name;
                }

                InsertItems(items, node);
            }
        }

        /// <summary>
        /// Creates a widget item referring to the widget name and places it relative to node as
        /// GetTargetCollection decides.
        /// </summary>
        public void AddNewWidgetItem(string widget, TreeNode node)
        {
            ApplicationDefinitionWidgetItem item = new ApplicationDefinitionWidgetItem();
            item.Widget = widget;

            this.InsertItem(item, node);
        }

        public void AddNewSeparatorItem(TreeNode node)
        {
            ApplicationDefinitionSeparatorItem item = new ApplicationDefinitionSeparatorItem();

            this.InsertItem(item, node);
        }

        /// <summary>
        /// New flyouts start with a localized default label and no sub-items; the user can rename
        /// them through the label edit.
        /// </summary>
        public void AddNewFlyoutItem(TreeNode node)
        {
            ApplicationDefinitionFlyoutItem item = new ApplicationDefinitionFlyoutItem();
            item.Label = LocalizedStrings.GetString("ApplicationDefinition.NewFlyout");

            this.InsertItem(item, node);
        }

        /// <summary>
        /// Resolves where something placed at node goes. A flyout with dropIntoFlyouts set: append
        /// to its SubItems, index = Count. Any other node: its parent collection at its own index,
        /// inserting before it. No node: append to itemCollection. The flag is shared state, so the
        /// choice from the last drop onto a flyout also decides where later toolbar and menu
        /// additions go when a flyout is selected.
        /// </summary>
        private ApplicationDefinitionUiItemCollection GetTargetCollection(TreeNode node, out int index)
        {
            ApplicationDefinitionUiItem item = this.GetItem(node);
            ApplicationDefinitionUiItemCollection collection = null;

            if (item != null)
            {
                if (item is ApplicationDefinitionFlyoutItem && this.dropIntoFlyouts)
                {
                    collection = ((ApplicationDefinitionFlyoutItem)item).SubItems;
                    index = collection.Count;
                }
                else
                {
                    collection = item.ParentCollection;
                    index = item.Index;
                }
            }
            else
            {
                collection = this.itemCollection;
                index = collection.Count;
            }

            return collection;
        }

        /// <summary>
        /// Inserts through a command at the resolved index; an index outside 0..Count falls back to
        /// an add command instead.
        /// </summary>
        private void InsertItem(ApplicationDefinitionUiItem item, TreeNode node)
        {
            int index = -1;
            ApplicationDefinitionUiItemCollection collection = this.GetTargetCollection(node, out index);

            if (collection != null)
            {
                CommandHandler handler = CommandHandler.FindCommandHandler(this);

                if (handler != null)
                {
                    if (index >= 0 && index <= collection.Count)
                    {
                        handler.AddCommand(new ApplicationDefinitionCommands.InsertItemCommand(collection, item, index,
                            LocalizedStrings.GetString("ApplicationDefinition.AddMenuItemDescription")));
                    }
                    else
                    {
                        handler.AddCommand(new ApplicationDefinitionCommands.AddItemCommand(collection, item,
                            LocalizedStrings.GetString("ApplicationDefinition.AddMenuItemDescription")));
                    }
                }
            }
        }

        /// <summary>
        /// Same as InsertItem for several items; an out-of-range index becomes Count, which appends
        /// them.
        /// </summary>
        private void InsertItems(ApplicationDefinitionUiItem[] items, TreeNode node)
        {
            int index = -1;
            ApplicationDefinitionUiItemCollection collection = this.GetTargetCollection(node, out index);

            if (collection != null)
            {
                CommandHandler handler = CommandHandler.FindCommandHandler(this);

                if (handler != null)
                {
                    if (index >= 0 && index <= collection.Count)
                    {
                        handler.AddCommand(new ApplicationDefinitionCommands.InsertItemsCommand(collection, items, index,
                            LocalizedStrings.GetString("ApplicationDefinition.AddItemsDescription")));
                    }
                    else
                    {
                        handler.AddCommand(new ApplicationDefinitionCommands.InsertItemsCommand(collection, items, collection.Count,
                            LocalizedStrings.GetString("ApplicationDefinition.AddItemsDescription")));
                    }
                }
            }
        }

        private void addFlyoutMenuItem_Click(object sender, System.EventArgs e)
        {
            this.AddNewFlyoutItem(this.treeView.SelectedNode);
        }

        private void addSeparatorMenuItem_Click(object sender, System.EventArgs e)
        {
            this.AddNewSeparatorItem(this.treeView.SelectedNode);
        }

        /// <summary>
        /// One selected node goes through RemoveMenuItem; several go through RemoveSelectedItems as
        /// a single command.
        /// </summary>
        private void removeMenuItem2_Click(object sender, System.EventArgs e)
        {
            if (this.treeView.GetSelectedNodes().Count == 1)
                this.RemoveMenuItem(this.treeView.SelectedNode);
            else
                RemoveSelectedItems(); 
        }

        /// <summary>
        /// Items of the selected nodes ordered by Index through NodeSorter, so a multi-item remove
        /// or drag keeps the on-screen order. Returns null when nothing is selected.
        /// </summary>
        private ApplicationDefinitionUiItem[] GetSelectedItems()
        {
            ApplicationDefinitionUiItem[] items = null;

            ArrayList nodes = this.treeView.GetSelectedNodes();
            nodes.Sort(nodeSorter);
            if (nodes != null && nodes.Count > 0)
            {
                items = new ApplicationDefinitionUiItem[nodes.Count];
                int i = 0;
                foreach (TreeNode node in nodes)
                {
                    items[i] = this.GetItem(node);
                    i++;
                }
            }

            return items;
        }

        /// <summary>
        /// One RemoveItemsCommand removes all selected items from the parent collection of the
        /// first of them; nothing is queued when that item has no parent collection.
        /// </summary>
        public void RemoveSelectedItems()
        {
            ApplicationDefinitionUiItem[] items = this.GetSelectedItems();

            if (items != null && items.Length > 0)
            {
                ApplicationDefinitionObjectCollection itemCollection = items[0].ParentCollection;

                if (itemCollection != null)
                {
                    CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                    commandHandler.AddCommand(new ApplicationDefinitionCommands.RemoveItemsCommand(itemCollection, items,
                        LocalizedStrings.GetString("ApplicationDefinition.RemoveItems")));
                }
            }
        }

        private void moveDownMenuItem_Click(object sender, System.EventArgs e)
        {
            this.MoveItemDown(this.treeView.SelectedNode);
        }

        private void moveUpMenuItem_Click(object sender, System.EventArgs e)
        {
            this.MoveItemUp(this.treeView.SelectedNode);
        }

        /// <summary>
        /// Labels can only be edited on flyouts (see BeforeLabelEdit). A null Label means the edit
        /// was cancelled, so no command is added; otherwise the new label is set through a
        /// SetPropertyCommand on the flyout's label property. editingName is cleared in either
        /// case.
        /// </summary>
        private void treeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            if (e.Label != null)
            {
                ApplicationDefinitionUiItem item = this.GetItem(e.Node);

                if (item != null && item is ApplicationDefinitionFlyoutItem)
                {
                    CommandHandler handler = CommandHandler.FindCommandHandler(this);

                    handler.AddCommand(new SetPropertyCommand(
                       item,
                       ApplicationDefinitionFlyoutItem.PROP_LABEL,
                       e.Label,
                       LocalizedStrings.GetString("ApplicationDefinition.NameDescription")));
                }
            }
            this.editingName = false;
        }

        private bool ContainsFlyoutItem(ApplicationDefinitionUiItem[] items)
        {
            bool contains = false;

            if (items != null && items.Length > 0)
            {
                foreach (ApplicationDefinitionUiItem item in items)
                {
                    if (item is ApplicationDefinitionFlyoutItem)
                    {
                        contains = true;
                        break;
                    }
                }
            }

            return contains;
        }

        /// <summary>
        /// Handles a drop. Over a flyout it first decides dropIntoFlyouts: if the drag includes a
        /// flyout and the target's level is at least maxSubLevels - 1, the items go beside it, so
        /// with maxSubLevels 2 a flyout dropped on a level-1 flyout stays at level 1; otherwise the
        /// flag is set and, for a flyout with a parent collection, a menu offering insert before or
        /// add to is shown at the node. Dragged widgets then become new items, or dragged UI items
        /// are moved.
        /// </summary>
        private void treeView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            Point p = this.treeView.PointToClient(new Point(e.X, e.Y));
            TreeNode node = this.treeView.GetNodeAt(p);
            ApplicationDefinitionUiItem item = this.GetItem(node);

            if (item != null && item is ApplicationDefinitionFlyoutItem)
            {
                int nodeLevel = this.GetNodeLevel(node);
                ApplicationDefinitionUiItem[] uiItems = ApplicationDefinitionEditor.GetDraggedUIItems(e);

                if (ContainsFlyoutItem(uiItems) && nodeLevel >= this.maxSubLevels - 1)
                {
                    this.dropIntoFlyouts = false;
                }
                else
                {
                    this.dropIntoFlyouts = true;
                    if (item.ParentCollection != null)
                    {
                        // The two menu entries change dropIntoFlyouts through their Select
                        // handlers; GetTargetCollection reads the flag when the items are added or
                        // moved below.
                        this.dropItemContextMenu.Show(this, node.Bounds.Location);
                    }
                }
            }

            ApplicationDefinitionWidget[] widgets = ApplicationDefinitionEditor.GetDraggedWidgets(e);

            if (widgets != null && widgets.Length > 0)
            {
                this.AddNewWidgetItems(widgets, node);
            }
            else
            {
                ApplicationDefinitionUiItem[] items = ApplicationDefinitionEditor.GetDraggedUIItems(e);
                if (items != null && items.Length > 0)
                {
                    this.MoveMenuItems(items, node);
                }
            }
        }

        /// <summary>
        /// Node under the cursor at the last DragOver and when hovering over it began, used by
        /// ProcessNodeExpansion to auto-expand.
        /// </summary>
        TreeNode prevNode = null;
        DateTime hoverStart = DateTime.Now;
        /// <summary>
        /// Read by GetTargetCollection: true appends to a flyout's SubItems, false inserts before
        /// the flyout. It keeps its last value between drops.
        /// </summary>
        bool dropIntoFlyouts = true;

        /// <summary>
        /// Expands a collapsed node with children once the drag has stayed on it for more than 1000
        /// ms. Moving to another node, or hovering a node that cannot expand, restarts the timer on
        /// that node. Example: DragOver events at 0, 600 and 1100 ms over the same collapsed flyout
        /// expand it on the third.
        /// </summary>
        private void ProcessNodeExpansion(TreeNode node)
        {
            if (node != null && !node.IsExpanded && node.Nodes.Count > 0 && node == prevNode)
            {
                TimeSpan ts = DateTime.Now.Subtract(hoverStart);
                if (ts.TotalMilliseconds > 1000)
                    node.Expand();
            }
            else
            {
                this.prevNode = node;
                this.hoverStart = DateTime.Now;
            }
        }

        /// <summary>
        /// Runs repeatedly while dragging: auto-expands hovered flyouts, scrolls when the cursor is
        /// within 5 pixels of the top or bottom edge by bringing the neighbouring visible node into
        /// view, and sets the drop effect. Widgets get Link when each of them may sit in this
        /// container; UI items get Move unless CanBeAdded rejects the target.
        /// </summary>
        private void treeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            Point p = this.treeView.PointToClient(new Point(e.X, e.Y));
            TreeNode node = this.treeView.GetNodeAt(p);

            ProcessNodeExpansion(node);
            if (p.Y <= 5)
            {
                if (node != null && node.PrevVisibleNode != null)
                    node.PrevVisibleNode.EnsureVisible();
            }
            if (p.Y >= this.treeView.ClientSize.Height - 5)
            {
                if (node != null && node.NextVisibleNode != null)
                    node.NextVisibleNode.EnsureVisible();
            }
            
            ApplicationDefinitionWidget[] widgets = ApplicationDefinitionEditor.GetDraggedWidgets(e);

            if (widgets != null && widgets.Length > 0)
            {
                if (CanBeAdded(widgets))
                {
                    e.Effect = System.Windows.Forms.DragDropEffects.Link;
                }
            }
            else
            {
                ApplicationDefinitionUiItem[] items = ApplicationDefinitionEditor.GetDraggedUIItems(e);
                ApplicationDefinitionUiItem dropItem = this.GetItem(node);
                int nodeLevel = this.GetNodeLevel(node);

                if (CanBeAdded(items, dropItem, nodeLevel))
                {
                    e.Effect = System.Windows.Forms.DragDropEffects.Move;
                }
                else
                {
                    e.Effect = System.Windows.Forms.DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// True for a non-empty drag unless some dragged item's Contains reports the drop item; a
        /// null drop item, as over empty tree space, is accepted.
        /// </summary>
        private bool CanBeAdded(ApplicationDefinitionUiItem[] items, ApplicationDefinitionUiItem dropItem, int level)
        {
            bool canBeAdded = false;

            if (items != null && items.Length > 0)
            {
                canBeAdded = true;

                foreach (ApplicationDefinitionUiItem item in items)
                {
                    if (dropItem != null && item.Contains(dropItem))
                    {
                        canBeAdded = false;
                        break;
                    }
                }
            }

            return canBeAdded;
        }

        /// <summary>
        /// Each widget has to pass the type check; one unsuitable widget blocks the whole drag.
        /// Null or empty input gives false.
        /// </summary>
        private bool CanBeAdded(ApplicationDefinitionWidget[] widgets)
        {
            bool canBeAdded = false;

            if (widgets != null && widgets.Length > 0)
            {
                canBeAdded = true;

                foreach (ApplicationDefinitionWidget widget in widgets)
                {
                    if (!CanBeAdded(widget.Type))
                    {
                        canBeAdded = false;
                        break;
                    }
                }
            }

            return canBeAdded;
        }

        /// <summary>
        /// A widget type fits when its info lists Any or this container's Type in ContainableBy. An
        /// unknown type, a missing list or an unbound container gives false.
        /// </summary>
        private bool CanBeAdded(string widgetType)
        {
            bool canBeAdded = false;

            ApplicationDefinitionWidgetInfoType widgetInfo = ApplicationDefinitionEditor.GetResourceManager().GetWidgetInfo(widgetType);
            if (widgetInfo != null && widgetInfo.ContainableBy != null && this.container != null)
            {
                foreach (string type in widgetInfo.ContainableBy)
                {
                    if (type == "Any" || type == this.container.Type)
                    {
                        canBeAdded = true;
                    }
                }
            }

            return canBeAdded;
        }

        private void treeView_DragLeave(object sender, System.EventArgs e)
        {
        }

        private void treeView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // necessary in case a context menu is shown, so that the current item is highlighted
            if (e.Button == MouseButtons.Right)
            {
                TreeNode nodeOver = this.treeView.GetNodeAt(new Point(e.X, e.Y));

                if (nodeOver != null)
                {
                    // Only a node under the cursor changes the selection; right-clicking empty
                    // space keeps the current one.
                    this.treeView.SelectedNode = nodeOver;
                }
            }
        }

        /// <summary>
        /// Drags the whole selection, in index order, as an item array under
        /// ApplicationDefinitionUiItem.DRAGDROP_FORMAT; treeView_DragDrop reads it back through
        /// GetDraggedUIItems.
        /// </summary>
        private void treeView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {
            ApplicationDefinitionUiItem[] items = this.GetSelectedItems();

            if (items != null && items.Length > 0)
            {
                System.Windows.Forms.IDataObject dragData = new DataObject(ApplicationDefinitionUiItem.DRAGDROP_FORMAT, items);
                this.DoDragDrop(dragData, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Highlighting this entry of the drop menu makes the pending drop go before the flyout
        /// instead of into it.
        /// </summary>
        private void insertBeforeFlyout_Select(object sender, System.EventArgs e)
        {
            this.dropIntoFlyouts = false;
        }

        private void addToFlyout_Select(object sender, System.EventArgs e)
        {
            this.dropIntoFlyouts = true;
        }

        /// <summary>
        /// Refreshes the enabled commands before notifying listeners of the new selection.
        /// </summary>
        private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            this.UpdateToolbarAndContextMenu();

            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Added or removed widgets change how widget items resolve, so the tree is rebuilt.
        /// </summary>
        private void widgets_CollectionChanged(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e)
        {
            this.UpdateControls();
        }

        /// <summary>
        /// A rename first rewrites the items of this container that used the old name, by assigning
        /// Widget directly, then the tree is rebuilt if the container refers to the widget under
        /// its current name. Other property changes of referenced widgets, such as labels or
        /// images, also rebuild.
        /// </summary>
        private void widgets_ItemPropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            ApplicationDefinitionWidget widget = sender as ApplicationDefinitionWidget;
            if (widget != null)
            {
                if (e.Property == ApplicationDefinitionWidget.PROP_NAME)
                {
                    // When a widget is renamed, references that held the old name are rewritten.
                    // This walks the items of this collection, including those inside flyouts.
                    this.RenameWidgetReferences(this.ItemCollection, (string)e.OldValue, (string)e.NewValue);
                }

                if (this.container.ReferencesWidget(widget.Name))
                {
                    this.UpdateControls();
                }
            }
        }

        /// <summary>
        /// Depth-first: a widget item with the old name is renamed, and flyouts are searched
        /// recursively, so references nested at any depth are included.
        /// </summary>
        private void RenameWidgetReferences(ApplicationDefinitionUiItemCollection items, string oldName, string newName)
        {
            foreach (ApplicationDefinitionUiItem item in items)
            {
                ApplicationDefinitionWidgetItem wItem = item as ApplicationDefinitionWidgetItem;
                if (wItem != null && wItem.Widget == oldName)
                {
                    wItem.Widget = newName;
                }
                else if (item is ApplicationDefinitionFlyoutItem)
                {
                    this.RenameWidgetReferences(((ApplicationDefinitionFlyoutItem)item).SubItems, oldName, newName);
                }
            }
        }

        /// <summary>
        /// IsHandleCreated is checked because Invoke needs a window handle; Invoke runs Invalidate
        /// on the control's thread, which repaints the nodes with the newly loaded images.
        /// </summary>
        private void ApplicationDefinitionUiItemCollectionEditor_ImageLoaded(object sender, EventArgs e)
        {
            if (this.IsHandleCreated)
            {
                this.Invoke(new ImageLoadedCallback(this.treeView.Invalidate));
            }
        }

        /// <summary>
        /// Number of ancestors: 0 for a top-level node or null, 1 for a child of a top-level
        /// flyout.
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
        /// Only flyout labels can be edited; other nodes cancel the edit, and an accepted edit sets
        /// editingName until AfterLabelEdit.
        /// </summary>
        private void treeView_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            ApplicationDefinitionUiItem item = this.GetItem(e.Node);

            if (item == null || !(item is ApplicationDefinitionFlyoutItem))
            {
                e.CancelEdit = true;
            }
            else
            {
                editingName = true;
            }
        }

        private void menuItemRename_Click(object sender, System.EventArgs e)
        {
            RenameSelectedItem();
        }

        /// <summary>
        /// Starts in-place editing of a selected flyout; committing it goes through
        /// treeView_AfterLabelEdit.
        /// </summary>
        private void RenameSelectedItem()
        {
            if (this.treeView.SelectedNode != null && this.SelectedItem != null 
                && this.SelectedItem is ApplicationDefinitionFlyoutItem)
            {
                this.treeView.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Lets the user pick a containable widget in the component browser and inserts a widget
        /// item for it relative to the selected node; cancelling, or picking something that is not
        /// a widget, adds nothing.
        /// </summary>
        private void menuItemNewWidget_Click(object sender, System.EventArgs e)
        {
            ApplicationDefinitionComponentBrowser browser = new ApplicationDefinitionComponentBrowser(this.applicationDefinition, CommandHandler.FindCommandHandler(this), false, false, true, false, false, ApplicationDefinitionComponentListControl.TypeFilter.Containable);

            if (browser.ShowDialog(this) == DialogResult.OK)
            {
                ApplicationDefinitionWidget widget = browser.SelectedControl as ApplicationDefinitionWidget;
                if (widget != null)
                    this.AddNewWidgetItem(widget.Name, this.treeView.SelectedNode);
            }
        }

        /// <summary>
        /// Replaces this container with a new one of the same type, name, position and custom
        /// content, holding clones of the items of another container chosen in the browser. Custom
        /// content is copied through its XML form, and clones that come back null are skipped. The
        /// swap is one ReplaceItemCommand on the widget set's containers.
        /// </summary>
        private void menuItemResetToMatch_Click(object sender, System.EventArgs e)
        {
            ApplicationDefinitionComponentBrowser browser = new ApplicationDefinitionComponentBrowser(this.applicationDefinition, CommandHandler.FindCommandHandler(this), false, false, false, true, false, ApplicationDefinitionComponentListControl.TypeFilter.NotContainable);
            
            if (browser.ShowDialog(this) == DialogResult.OK)
            {
                ApplicationDefinitionUiItemContainer matchingItem = browser.SelectedControl as ApplicationDefinitionUiItemContainer;
                if (matchingItem != null)
                {
                    ApplicationDefinitionUiItemContainer replacement = new ApplicationDefinitionUiItemContainer(this.container.Type);
                    replacement.Name = this.container.Name;
                    replacement.Position = this.container.Position;
                    replacement.CustomContent.SetFromXmlObject(this.container.CustomContent.GetAsXmlObject());

                    foreach (ApplicationDefinitionUiItem item in matchingItem.Items)
                    {
                        ApplicationDefinitionUiItem clone = item.Clone();
                        if (clone != null)
                        {
                            replacement.Items.Add(clone);
                        }
                    }

                    CommandHandler handler = CommandHandler.FindCommandHandler(this);
                    if (handler != null)
                    {
                        handler.AddCommand(new ApplicationDefinitionCommands.ReplaceItemCommand(this.applicationDefinition.WidgetSet.Containers, 
                            this.container, replacement, 
                            LocalizedStrings.GetString("ApplicationDefinition.ResetContainerContents")));
                    }
                }
            }
        }

        /// <summary>
        /// The reset handlers differ only in the default set they name: FileMenu here for the menu
        /// bar, then ToolbarVertical, ToolbarSecondary, Toolbar, MapRightClickMenu, Statusbar and
        /// TaskMenu below.
        /// </summary>
        private void menuItemMenuBarDefaults_Click(object sender, System.EventArgs e)
        {
            ResetToDefaults("FileMenu");
        }

        private void menuItemVerticalToolbarDefaults_Click(object sender, System.EventArgs e)
        {
            ResetToDefaults("ToolbarVertical");
        }

        private void menuItemSecondaryToolbarDefaults_Click(object sender, System.EventArgs e)
        {
            ResetToDefaults("ToolbarSecondary");
        }

        private void toToolbarDefaultsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ResetToDefaults("Toolbar");
        }

        private void toContextMenuDefaultsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ResetToDefaults("MapRightClickMenu");
        }

        private void toStatusBarDefaultsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ResetToDefaults("Statusbar");
        }

        private void menuItemTaskMenuDefaults_Click(object sender, System.EventArgs e)
        {
            ResetToDefaults("TaskMenu");
        }

        /// <summary>
        /// Builds a replacement container with this container's type, name, position and custom
        /// content, fills it through AddDefaultControls for the named default set, and swaps it in
        /// with one ReplaceItemCommand. The set name only chooses which defaults are added, so the
        /// Toolbar set can be loaded into a vertical toolbar container. Without a command handler
        /// nothing is swapped, though the replacement is still built.
        /// </summary>
        private void ResetToDefaults(string containerType)
        {
            ApplicationDefinitionUiItemContainer replacement;
            replacement = new ApplicationDefinitionUiItemContainer(this.container.Type);
            replacement.Name = this.container.Name;
            replacement.Position = this.container.Position;
            replacement.CustomContent.SetFromXmlObject(this.container.CustomContent.GetAsXmlObject());
            replacement.AddDefaultControls(this.applicationDefinition, containerType);

            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            if (handler != null)
            {
                handler.AddCommand(new ApplicationDefinitionCommands.ReplaceItemCommand(this.applicationDefinition.WidgetSet.Containers, this.container, replacement,
                    LocalizedStrings.GetString("ApplicationDefinition.ResetContainerContents")));
            }
        }

        #endregion

        /// <summary>
        /// Set by BeforeLabelEdit for flyouts and cleared by AfterLabelEdit; read by IsEditingNode.
        /// </summary>
        private bool editingName = false;
        /// <summary>
        /// Nesting depth of SuspendUpdate; while positive, UpdateControls only records the request.
        /// </summary>
        private int suspendUpdate = 0;
        /// <summary>
        /// Set when a rebuild was deferred; ResumeUpdate rebuilds only if it is set.
        /// </summary>
        private bool updateRequired = false;

        /// <summary>
        /// Parameterless delegate so Invoke can call treeView.Invalidate.
        /// </summary>
        private delegate void ImageLoadedCallback();

        #region NodeSorter

        /// <summary>
        /// Sorts the treenodes so they are in order of top to bottom. This is used by
        /// GetSelectedItems
        /// </summary>
        class NodeSorter : IComparer
        {
            private ApplicationDefinitionUiItemCollectionEditor editor;

            public NodeSorter(ApplicationDefinitionUiItemCollectionEditor editor)
            {
                this.editor = editor;
            }

            /// <summary>
            /// Compares only the items' Index within their own collections, so nodes come out top
            /// to bottom when they are siblings; nodes in different flyouts with equal indexes
            /// compare equal.
            /// </summary>
            public int Compare(object node1, object node2)
            {
                ApplicationDefinitionUiItem firstItem = editor.GetItem(node1 as TreeNode);
                ApplicationDefinitionUiItem secondItem = editor.GetItem(node2 as TreeNode);
                
                return firstItem.Index.CompareTo(secondItem.Index);
            }

        }

        #endregion

        #region Member variables

        /// <summary>
        /// Multi-select tree: GetSelectedNodes and SetSelectedNodes carry the full selection, while
        /// SelectedNode is a single node.
        /// </summary>
        private Autodesk.Gis.Forms.MultiSelectTreeView treeView;
        private System.Windows.Forms.ImageList toolbarImageList;
        private System.Windows.Forms.ContextMenu treeViewContextMenu;
        private System.Windows.Forms.MenuItem addSeparatorMenuItem2;
        private System.Windows.Forms.MenuItem addFlyoutMenuItem2;
        private System.Windows.Forms.MenuItem addGroup;
        private System.Windows.Forms.MenuItem removeMenuItem2;
        private System.Windows.Forms.MenuItem resetMenuItem;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem moveUpMenuItem;
        private System.Windows.Forms.MenuItem moveDownMenuItem;
        private System.Windows.Forms.ContextMenu dropItemContextMenu;
        private System.Windows.Forms.MenuItem insertBeforeFlyout;
        private System.Windows.Forms.MenuItem addToFlyout;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuItem addCommandMenuItem2;
        private System.Windows.Forms.MenuItem menuItemResetToMatch;
        private System.Windows.Forms.MenuItem menuItemRename;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonAdd;
        private System.Windows.Forms.ToolStripMenuItem newWidgetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newFlyoutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newSeparatorToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonRename;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonMoveUp;
        private System.Windows.Forms.ToolStripButton toolStripButtonMoveDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonReset;
        private System.Windows.Forms.ToolStripMenuItem toMatchToolStripMenuItem;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menuItemPrimaryToolbarDefaults;
        private System.Windows.Forms.MenuItem menuItemSecondaryToolbarDefaults;
        private System.Windows.Forms.MenuItem menuItemVerticalToolbarDefaults;
        private System.Windows.Forms.MenuItem menuItemMapMenuDefaults;
        private System.Windows.Forms.MenuItem menuItemMenuBarDefaults;
        private System.Windows.Forms.MenuItem menuItemStatusBarDefaults;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItemTaskMenuDefaults;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.ToolStripMenuItem toDefaultsForToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem primaryToolbarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem secondaryToolbarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem verticalToolbarToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mapRightClickMenuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem taskPaneMenuToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem menuBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statusBarToolStripMenuItem;

        /// <summary>
        /// Container being edited; its Type decides which widgets may be dropped, and the reset
        /// commands replace it as a whole.
        /// </summary>
        private ApplicationDefinitionUiItemContainer container;
        private ApplicationDefinition applicationDefinition;
        /// <summary>
        /// Top-level items shown in the tree; flyout children are reached through their SubItems.
        /// </summary>
        private ApplicationDefinitionUiItemCollection itemCollection;
        private ApplicationDefinitionWidgetCollection widgets;
        /// <summary>
        /// Backing field of MaxSubLevels; until the setter runs, the flyout and rename menu entries
        /// keep their designer visibility.
        /// </summary>
        private int maxSubLevels;

        #endregion
    }
}
