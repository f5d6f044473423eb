/*
 * Shows a map definition's layer groups and layers as a tree and turns tree edits, drag and drop,
 * cut/copy/paste and toolbar or context-menu actions into commands on the CommandHandler found for
 * this control. Assigning MapDefInfo subscribes to the model's change events, and those events
 * (undo and redo included) drive RebuildTreeView, which recreates every node from the model and
 * then restores expansion and selection by matching node text and image index. The kind of a node
 * is held only in its ImageIndex (root, group, layer, plus ghosted group and layer images for a
 * pending cut), so the static predicates, FindNode and most handlers depend on it. Operations that
 * fire many model events bracket their work with SuspendRebuild and ResumeRebuild, so a rebuild
 * requested meanwhile runs once when the count returns to zero. Clipboard state is shared through
 * nodeToCopy, objToCopy and sourceFolder, the last being set only for a cut.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    /// <summary>
    /// ToolboxItem(false) keeps the control out of the designer toolbox; it is placed from code
    /// instead.
    /// </summary>
    [ToolboxItem(false)]
    public class LayersByGroup : UserControl
    {
        /// <summary>
        /// Raised from layerTreeView_AfterSelect while the control is visible, with a layer name, a
        /// group name, or "ROOT" for both when the root is selected.
        /// </summary>
        public event SelectionEventHandler SelectionChanged;
        /// <summary>
        /// Raised by EditNode for a layer whose resource info exists, so a host can open that
        /// resource.
        /// </summary>
        public event Autodesk.MisaLor.Studio.Site.UI.ResourceInfoEventHandler ResourceOpen;

        /// <summary>
        /// Only the root node is created with image index 0, so this test picks it out; a null node
        /// gives false.
        /// </summary>
        public static bool IsRoot(TreeNode n)
        {
            return n != null && n.ImageIndex == RootImageIndex;
        }

        /// <summary>
        /// Both the normal and the ghosted group image count, so a group marked for cut is still
        /// treated as a group.
        /// </summary>
        public static bool IsGroup(TreeNode n)
        {
            return n != null && (n.ImageIndex == GroupImageIndex || n.ImageIndex == GroupGhostImageIndex);
        }

        /// <summary>
        /// Both the normal and the ghosted layer image count, so a layer marked for cut is still
        /// treated as a layer.
        /// </summary>
        public static bool IsLayer(TreeNode n)
        {
            return n != null && (n.ImageIndex == LayerImageIndex || n.ImageIndex == LayerGhostImageIndex);
        }

        /// <summary>
        /// These localized strings are passed as the description argument of every command this
        /// control adds to the CommandHandler.
        /// </summary>
        private string CHANGE_RENAME = LocalizedStrings.GetString("LayersByGroup.Rename");
        private string CHANGE_MOVELAYER = LocalizedStrings.GetString("LayersByGroup.MoveLayer");
        private string CHANGE_COPYLAYER = LocalizedStrings.GetString("LayersByGroup.CopyLayer");
        private string CHANGE_ADDNEWLAYER = LocalizedStrings.GetString("LayersByGroup.AddLayer");
        private string CHANGE_REMOVELAYER = LocalizedStrings.GetString("LayersByGroup.RemoveLayer");
        private string CHANGE_MOVEGROUP = LocalizedStrings.GetString("LayersByGroup.MoveGroup");
        private string CHANGE_COPYGROUP = LocalizedStrings.GetString("LayersByGroup.CopyGroup");
        private string CHANGE_ADDNEWGROUP = LocalizedStrings.GetString("LayersByGroup.AddGroup");
        private string CHANGE_REMOVEGROUP = LocalizedStrings.GetString("LayersByGroup.RemoveGroup");
        private string CHANGE_MOVEGROUPUP = LocalizedStrings.GetString("LayersByGroup.MoveGroupUp");
        private string CHANGE_MOVEGROUPDOWN = LocalizedStrings.GetString("LayersByGroup.MoveGroupDown");

        /// <summary>
        /// True from a label edit accepted in BeforeLabelEdit until AfterLabelEdit finishes;
        /// IsEditingNode reads it so cut, copy and paste stay disabled during a rename.
        /// </summary>
        private bool editingLayerName = false;
        /// <summary>
        /// ProcessNodeExpansion compares this against DateTime.Now and expands the hovered node
        /// once more than 1000 ms have passed on it.
        /// </summary>
        private DateTime hoverStart = DateTime.Now; // time when mouse cursor starts hovering over same node
        private TreeNode prevNode; // the node which is currently being hovered over

        /// <summary>
        /// Read by the group-move branch of layerTreeView_DragDrop: true calls MoveGroupNode to
        /// nest the dragged group in the target, false calls MoveGroupNodeAbove to place it
        /// relative to the target node; the drop-group context menu items set it.
        /// </summary>
        private bool dropIntoGroups = true;

        /// <summary>
        /// The CutCopyPasteHandler events are shared by every registered control, so each handler
        /// below checks that this tree has focus before acting.
        /// </summary>
        public LayersByGroup()
        {
            InitializeComponent();

            CutCopyPasteHandler.CutNeeded += new EventHandler(CutCopyPasteHandler_CutNeeded);
            CutCopyPasteHandler.CopyNeeded += new EventHandler(CutCopyPasteHandler_CopyNeeded);
            CutCopyPasteHandler.PasteNeeded += new EventHandler(CutCopyPasteHandler_PasteNeeded);
            CutCopyPasteHandler.DeleteNeeded += new EventHandler(CutCopyPasteHandler_DeleteNeeded);
            CutCopyPasteHandler.RegisterControl(this);
        }

        /// <summary>
        /// Removing with a new delegate works because delegate equality compares target and method;
        /// without these removals the shared static events and the map model would keep calling
        /// into a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            CutCopyPasteHandler.CutNeeded -= new EventHandler(CutCopyPasteHandler_CutNeeded);
            CutCopyPasteHandler.CopyNeeded -= new EventHandler(CutCopyPasteHandler_CopyNeeded);
            CutCopyPasteHandler.PasteNeeded -= new EventHandler(CutCopyPasteHandler_PasteNeeded);
            CutCopyPasteHandler.DeleteNeeded -= new EventHandler(CutCopyPasteHandler_DeleteNeeded);
            CutCopyPasteHandler.DeregisterControl(this);

            // remove event handlers
            if (this.mapDefInfo != null && this.mapDefInfo.Map != null)
            {
                this.mapDefInfo.Map.ModelChanged -= new MapDefinitionChangedEventHandler(this.MapDefChanged);
                this.mapDefInfo.Map.Layers.CollectionChanged -= new MDFCollectionChangedEventHandler(this.LayersChanged);
                this.mapDefInfo.Map.LayerGroups.CollectionChanged -= new MDFCollectionChangedEventHandler(this.GroupsChanged);
            }
            // Assigning the field rather than the property avoids a rebuild of a tree that is
            // being disposed.
            mapDefInfo = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.TreeView layerTreeView;
        /// <summary>
        /// Tree images; their order must match the image index constants, since a node's kind is
        /// read back from its ImageIndex.
        /// </summary>
        private System.Windows.Forms.ImageList imageList2;
        /// <summary>
        /// Toolbar button images.
        /// </summary>
        private System.Windows.Forms.ImageList imageList1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ToolBarButton cutButton;
        private System.Windows.Forms.MenuItem menu_newlayer;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.ToolBarButton copyButton;
        private System.Windows.Forms.ToolBarButton pasteButton;
        private System.Windows.Forms.ToolBarButton newButton;
        private System.Windows.Forms.ToolBarButton removeButton;
        private System.Windows.Forms.ToolBarButton newGroupButton;
        private System.Windows.Forms.ToolBarButton separator1;
        private System.Windows.Forms.ToolBarButton separator2;
        private System.Windows.Forms.MenuItem menuSeparator1;
        private System.Windows.Forms.MenuItem menuSeparator2;
        private System.Windows.Forms.MenuItem renameMenuItem;
        private System.Windows.Forms.MenuItem removeMenuItem;
        /// <summary>
        /// Context menu for the tree; layerTreeView_MouseDown selects the node under a right click
        /// first, so its actions apply to that node.
        /// </summary>
        private System.Windows.Forms.ContextMenu layerTreeViewContextMenu;
        private System.Windows.Forms.MenuItem newLayerMenuItem;
        private System.Windows.Forms.MenuItem newGroupMenuItem;
        private System.Windows.Forms.MenuItem cutMenuItem;
        private System.Windows.Forms.MenuItem copyMenuItem;
        private System.Windows.Forms.MenuItem pasteMenuItem;
        private System.Windows.Forms.ToolBarButton toolBarButtonEditLayer;
        private System.Windows.Forms.MenuItem menuItemEditLayer;
        private System.Windows.Forms.ToolBarButton toolBarButtonRename;
        private System.Windows.Forms.ToolBarButton toolBarButtonUp;
        private System.Windows.Forms.ToolBarButton toolBarButtonDown;
        private System.Windows.Forms.ToolBarButton separator3;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItemMoveUp;
        private System.Windows.Forms.MenuItem menuItemMoveDown;
        /// <summary>
        /// Shown when a group is dropped onto another group with a move; its two items choose
        /// between nesting and inserting before the target.
        /// </summary>
        private System.Windows.Forms.ContextMenu contextMenuDropGroup;
        private System.Windows.Forms.MenuItem menuItemInsertBeforeGroup;
        /// <summary>
        /// Selecting this item sets dropIntoGroups to true through menuItemAddToGroup_Select.
        /// </summary>
        private System.Windows.Forms.MenuItem menuItemAddToGroup;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayersByGroup));
            this.layerTreeView = new System.Windows.Forms.TreeView();
            this.layerTreeViewContextMenu = new System.Windows.Forms.ContextMenu();
            this.newGroupMenuItem = new System.Windows.Forms.MenuItem();
            this.newLayerMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItemEditLayer = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemMoveUp = new System.Windows.Forms.MenuItem();
            this.menuItemMoveDown = new System.Windows.Forms.MenuItem();
            this.menuSeparator1 = new System.Windows.Forms.MenuItem();
            this.cutMenuItem = new System.Windows.Forms.MenuItem();
            this.copyMenuItem = new System.Windows.Forms.MenuItem();
            this.pasteMenuItem = new System.Windows.Forms.MenuItem();
            this.menuSeparator2 = new System.Windows.Forms.MenuItem();
            this.renameMenuItem = new System.Windows.Forms.MenuItem();
            this.removeMenuItem = new System.Windows.Forms.MenuItem();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.newGroupButton = new System.Windows.Forms.ToolBarButton();
            this.newButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonEditLayer = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRename = new System.Windows.Forms.ToolBarButton();
            this.separator1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonUp = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDown = new System.Windows.Forms.ToolBarButton();
            this.separator2 = new System.Windows.Forms.ToolBarButton();
            this.cutButton = new System.Windows.Forms.ToolBarButton();
            this.copyButton = new System.Windows.Forms.ToolBarButton();
            this.pasteButton = new System.Windows.Forms.ToolBarButton();
            this.separator3 = new System.Windows.Forms.ToolBarButton();
            this.removeButton = new System.Windows.Forms.ToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.menu_newlayer = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.contextMenuDropGroup = new System.Windows.Forms.ContextMenu();
            this.menuItemInsertBeforeGroup = new System.Windows.Forms.MenuItem();
            this.menuItemAddToGroup = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            //
            // layerTreeView
            //
            this.layerTreeView.AllowDrop = true;
            this.layerTreeView.ContextMenu = this.layerTreeViewContextMenu;
            resources.ApplyResources(this.layerTreeView, "layerTreeView");
            this.layerTreeView.HideSelection = false;
            this.layerTreeView.ImageList = this.imageList2;
            this.layerTreeView.ItemHeight = 16;
            this.layerTreeView.LabelEdit = true;
            this.layerTreeView.Name = "layerTreeView";
            this.layerTreeView.ShowRootLines = false;
            this.layerTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.layerTreeView_DragDrop);
            this.layerTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.layerTreeView_DragOver);
            this.layerTreeView.Enter += new System.EventHandler(this.layerTreeView_Enter);
            this.layerTreeView.DoubleClick += new System.EventHandler(this.layerTreeView_DoubleClick);
            this.layerTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.layerTreeView_AfterLabelEdit);
            this.layerTreeView.DragLeave += new System.EventHandler(this.layerTreeView_DragLeave);
            this.layerTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.layerTreeView_AfterSelect);
            this.layerTreeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.layerTreeView_BeforeLabelEdit);
            this.layerTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.layerTreeView_KeyDown);
            this.layerTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.layerTreeView_ItemDrag);
            this.layerTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.layerTreeView_MouseDown);
            //
            // layerTreeViewContextMenu
            //
            this.layerTreeViewContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.newGroupMenuItem,
            this.newLayerMenuItem,
            this.menuItemEditLayer,
            this.menuItem2,
            this.menuItemMoveUp,
            this.menuItemMoveDown,
            this.menuSeparator1,
            this.cutMenuItem,
            this.copyMenuItem,
            this.pasteMenuItem,
            this.menuSeparator2,
            this.renameMenuItem,
            this.removeMenuItem});
            //
            // newGroupMenuItem
            //
            this.newGroupMenuItem.Index = 0;
            resources.ApplyResources(this.newGroupMenuItem, "newGroupMenuItem");
            this.newGroupMenuItem.Click += new System.EventHandler(this.menu_newgroup_Click);
            //
            // newLayerMenuItem
            //
            this.newLayerMenuItem.Index = 1;
            resources.ApplyResources(this.newLayerMenuItem, "newLayerMenuItem");
            this.newLayerMenuItem.Click += new System.EventHandler(this.menu_newlayer_Click);
            //
            // menuItemEditLayer
            //
            this.menuItemEditLayer.Index = 2;
            resources.ApplyResources(this.menuItemEditLayer, "menuItemEditLayer");
            this.menuItemEditLayer.Click += new System.EventHandler(this.menuItemEditLayer_Click);
            //
            // menuItem2
            //
            this.menuItem2.Index = 3;
            resources.ApplyResources(this.menuItem2, "menuItem2");
            //
            // menuItemMoveUp
            //
            this.menuItemMoveUp.Index = 4;
            resources.ApplyResources(this.menuItemMoveUp, "menuItemMoveUp");
            this.menuItemMoveUp.Click += new System.EventHandler(this.menuItemMoveUp_Click);
            //
            // menuItemMoveDown
            //
            this.menuItemMoveDown.Index = 5;
            resources.ApplyResources(this.menuItemMoveDown, "menuItemMoveDown");
            this.menuItemMoveDown.Click += new System.EventHandler(this.menuItemMoveDown_Click);
            //
            // menuSeparator1
            //
            this.menuSeparator1.Index = 6;
            resources.ApplyResources(this.menuSeparator1, "menuSeparator1");
            //
            // cutMenuItem
            //
            this.cutMenuItem.Index = 7;
            resources.ApplyResources(this.cutMenuItem, "cutMenuItem");
            this.cutMenuItem.Click += new System.EventHandler(this.menu_cut_click);
            //
            // copyMenuItem
            //
            this.copyMenuItem.Index = 8;
            resources.ApplyResources(this.copyMenuItem, "copyMenuItem");
            this.copyMenuItem.Click += new System.EventHandler(this.menu_copy_click);
            //
            // pasteMenuItem
            //
            this.pasteMenuItem.Index = 9;
            resources.ApplyResources(this.pasteMenuItem, "pasteMenuItem");
            this.pasteMenuItem.Click += new System.EventHandler(this.menu_paste_click);
            //
            // menuSeparator2
            //
            this.menuSeparator2.Index = 10;
            resources.ApplyResources(this.menuSeparator2, "menuSeparator2");
            //
            // renameMenuItem
            //
            this.renameMenuItem.Index = 11;
            resources.ApplyResources(this.renameMenuItem, "renameMenuItem");
            this.renameMenuItem.Click += new System.EventHandler(this.renameMenuItem_Click);
            //
            // removeMenuItem
            //
            this.removeMenuItem.Index = 12;
            resources.ApplyResources(this.removeMenuItem, "removeMenuItem");
            this.removeMenuItem.Click += new System.EventHandler(this.removeMenuItem_Click);
            //
            // imageList2
            //
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "map.png");
            this.imageList2.Images.SetKeyName(1, "folder.png");
            this.imageList2.Images.SetKeyName(2, "layer.png");
            this.imageList2.Images.SetKeyName(3, "folder_disabled.png");
            this.imageList2.Images.SetKeyName(4, "layer_disabled.png");
            //
            // toolBar1
            //
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.newGroupButton,
            this.newButton,
            this.toolBarButtonEditLayer,
            this.toolBarButtonRename,
            this.separator1,
            this.toolBarButtonUp,
            this.toolBarButtonDown,
            this.separator2,
            this.cutButton,
            this.copyButton,
            this.pasteButton,
            this.separator3,
            this.removeButton});
            this.toolBar1.Divider = false;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            //
            // newGroupButton
            //
            resources.ApplyResources(this.newGroupButton, "newGroupButton");
            //
            // newButton
            //
            resources.ApplyResources(this.newButton, "newButton");
            //
            // toolBarButtonEditLayer
            //
            resources.ApplyResources(this.toolBarButtonEditLayer, "toolBarButtonEditLayer");
            //
            // toolBarButtonRename
            //
            resources.ApplyResources(this.toolBarButtonRename, "toolBarButtonRename");
            //
            // separator1
            //
            resources.ApplyResources(this.separator1, "separator1");
            //
            // toolBarButtonUp
            //
            resources.ApplyResources(this.toolBarButtonUp, "toolBarButtonUp");
            //
            // toolBarButtonDown
            //
            resources.ApplyResources(this.toolBarButtonDown, "toolBarButtonDown");
            //
            // separator2
            //
            resources.ApplyResources(this.separator2, "separator2");
            //
            // cutButton
            //
            resources.ApplyResources(this.cutButton, "cutButton");
            //
            // copyButton
            //
            resources.ApplyResources(this.copyButton, "copyButton");
            //
            // pasteButton
            //
            resources.ApplyResources(this.pasteButton, "pasteButton");
            //
            // separator3
            //
            resources.ApplyResources(this.separator3, "separator3");
            //
            // removeButton
            //
            resources.ApplyResources(this.removeButton, "removeButton");
            //
            // imageList1
            //
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "new_group.png");
            this.imageList1.Images.SetKeyName(1, "add_layer.png");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "duplicate.png");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "remove.png");
            this.imageList1.Images.SetKeyName(6, "move_up.png");
            this.imageList1.Images.SetKeyName(7, "move_down.png");
            this.imageList1.Images.SetKeyName(8, "edit_mode.png");
            this.imageList1.Images.SetKeyName(9, "rename.png");
            //
            // menu_newlayer
            //
            this.menu_newlayer.Index = -1;
            resources.ApplyResources(this.menu_newlayer, "menu_newlayer");
            //
            // menuItem1
            //
            this.menuItem1.Index = -1;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            //
            // contextMenuDropGroup
            //
            this.contextMenuDropGroup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemInsertBeforeGroup,
            this.menuItemAddToGroup});
            //
            // menuItemInsertBeforeGroup
            //
            this.menuItemInsertBeforeGroup.Index = 0;
            resources.ApplyResources(this.menuItemInsertBeforeGroup, "menuItemInsertBeforeGroup");
            this.menuItemInsertBeforeGroup.Select += new System.EventHandler(this.menuItemInsertBeforeGroup_Select);
            //
            // menuItemAddToGroup
            //
            this.menuItemAddToGroup.Index = 1;
            resources.ApplyResources(this.menuItemAddToGroup, "menuItemAddToGroup");
            this.menuItemAddToGroup.Select += new System.EventHandler(this.menuItemAddToGroup_Select);
            //
            // LayersByGroup
            //
            this.Controls.Add(this.layerTreeView);
            this.Controls.Add(this.toolBar1);
            this.Name = "LayersByGroup";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Layer Display Properties
        /// <summary>
        /// Background colour given to the node under the cursor during a drag.
        /// </summary>
        static Color HighlightColor = Color.LightGray;

        /// <summary>
        /// The node currently highlighted as a drop target; HighlightNode, DragLeave and DragDrop
        /// restore its BackColor from prevColor.
        /// </summary>
        private TreeNode prevTreeNode;
        /// <summary>
        /// The highlighted node's BackColor from before highlighting, saved again on each
        /// HighlightNode call that gets a node.
        /// </summary>
        private Color prevColor;
        /// <summary>
        /// Parent of the node chosen by a cut; non-null marks a pending cut (a move on paste), null
        /// a copy. Paste uses it to refuse dropping back into the same folder.
        /// </summary>
        private TreeNode sourceFolder;
        /// <summary>
        /// Tree node chosen by the last cut or copy; renames and removals compare by its text to
        /// clear the clipboard when that item changes.
        /// </summary>
        private TreeNode nodeToCopy;
        /// <summary>
        /// DataObject holding the layer under "Layer" or the group under "Group"; CanPaste needs it
        /// to be non-null.
        /// </summary>
        private IDataObject objToCopy;
        #endregion

        #region Bind Data Properties
        MapDefInfo mapDefInfo;
        /// <summary>
        /// The setter detaches the three handlers from the old map, attaches them to the new one
        /// and rebuilds. Removing before adding means assigning the same instance again leaves one
        /// subscription, not two.
        /// </summary>
        public MapDefInfo MapDefInfo
        {
            set
            {
                // remove event handlers
                if (this.mapDefInfo != null && this.mapDefInfo.Map != null)
                {
                    this.mapDefInfo.Map.ModelChanged -= new MapDefinitionChangedEventHandler(this.MapDefChanged);
                    this.mapDefInfo.Map.Layers.CollectionChanged -= new MDFCollectionChangedEventHandler(this.LayersChanged);
                    this.mapDefInfo.Map.LayerGroups.CollectionChanged -= new MDFCollectionChangedEventHandler(this.GroupsChanged);
                }

                mapDefInfo = value;

                if (this.mapDefInfo != null && this.mapDefInfo.Map != null)
                {
                    this.mapDefInfo.Map.ModelChanged += new MapDefinitionChangedEventHandler(this.MapDefChanged);
                    this.mapDefInfo.Map.Layers.CollectionChanged += new MDFCollectionChangedEventHandler(LayersChanged);
                    this.mapDefInfo.Map.LayerGroups.CollectionChanged += new MDFCollectionChangedEventHandler(GroupsChanged);
                }

                // Runs even for a null value; RebuildTreeView then clears the tree and adds no
                // root node.
                RebuildTreeView();
            }

            get
            {
                return mapDefInfo;
            }
        }

        /// <summary>
        /// A collection Move notification does not rebuild; any other change to the layer
        /// collection does.
        /// </summary>
        void LayersChanged(Object sender, MdfCollectionChangedEventArgs arg)
        {
            if (arg.Change != MdfCollectionChange.Move)
                RebuildTreeView();
        }

        /// <summary>
        /// Every change to the group collection rebuilds, since group nodes and their parents come
        /// from that collection.
        /// </summary>
        void GroupsChanged(Object sender, MdfCollectionChangedEventArgs arg)
        {
            RebuildTreeView();
        }

        /// <summary>
        /// A Name change is applied in place through OnRenameLayer or OnRenameGroup; a Group change
        /// moves a node to another parent, which needs a full rebuild. Other property changes and
        /// other event data leave the tree alone.
        /// </summary>
        void MapDefChanged(Object source, MapDefinitionChangedEventArgs arg)
        {
            if (arg.EventData is PropertyData)
            {
                PropertyData data = (PropertyData)arg.EventData;
                if (data.PropertyName == PROP_NAME)
                {
                    if (source is MdfMapLayer)
                    {
                        OnRenameLayer((string)data.OldValue, ((MdfMapLayer)source).Name);
                    }
                    else if (source is MdfMapLayerGroup)
                    {
                        OnRenameGroup((string)data.OldValue, ((MdfMapLayerGroup)source).Name);
                    }
                }
                else if (data.PropertyName == PROP_GROUP)
                {
                    if (source is MdfMapLayer || source is MdfMapLayerGroup)
                    {
                        RebuildTreeView();
                    }
                }
            }
        }
        #endregion

        #region PROP_NAME & PROP_GROUP
        /// <summary>
        /// Property names used with SetPropertyCommand and compared with PropertyData.PropertyName;
        /// PROP_GROUP also serves as the DataObject format for dragged or copied groups.
        /// </summary>
        const string PROP_NAME = "Name";
        const string PROP_GROUP = "Group";
        /// <summary>
        /// Indexes into the tree's image list, whose keys are set in InitializeComponent; 3 and 4
        /// are the ghosted group and layer images shown for a pending cut.
        /// </summary>
        const int RootImageIndex = 0;
        const int GroupImageIndex = 1;
        const int LayerImageIndex = 2;
        const int GroupGhostImageIndex = 3;
        const int LayerGhostImageIndex = 4;
        #endregion

        #region Suspend/Resume Rebuild
        /// <summary>
        /// Nesting count of SuspendRebuild calls; while above zero, RebuildTreeView only records
        /// that it was asked.
        /// </summary>
        int suspendRebuild = 0;
        /// <summary>
        /// Set by RebuildTreeView while suspended and consumed by the ResumeRebuild that brings the
        /// count back to zero.
        /// </summary>
        bool rebuildRequired = false;

        /// <summary>
        /// Calls may nest; each needs a matching ResumeRebuild, and early returns in the callers
        /// call ResumeRebuild themselves.
        /// </summary>
        void SuspendRebuild()
        {
            this.suspendRebuild++;
        }

        /// <summary>
        /// An unmatched call leaves the count at zero rather than going negative. Example: Suspend
        /// makes 1, Suspend makes 2, a model event asks for a rebuild and sets the flag, Resume
        /// makes 1 and does nothing, Resume makes 0 and runs a single rebuild. The flag is cleared
        /// first so that rebuild is not requested again.
        /// </summary>
        void ResumeRebuild()
        {
            if (this.suspendRebuild > 0)
            {
                this.suspendRebuild--;
            }

            if (this.suspendRebuild == 0 && rebuildRequired)
            {
                rebuildRequired = false;
                RebuildTreeView();
            }
        }
        #endregion

        /// <summary>
        /// EndEdit(false) commits the label being typed rather than discarding it, which runs
        /// layerTreeView_AfterLabelEdit.
        /// </summary>
        public void EndEditing()
        {
            if (this.layerTreeView.SelectedNode != null)
            {
                this.layerTreeView.SelectedNode.EndEdit(false);
            }
        }

        /// <summary>
        /// Covers both the span flagged by BeforeLabelEdit and a node the TreeView reports as still
        /// editing; CanCopy and CanPaste both return false while this is true.
        /// </summary>
        public bool IsEditingNode
        {
            get
            {
                return (editingLayerName || this.layerTreeView.SelectedNode != null && this.layerTreeView.SelectedNode.IsEditing);
            }
        }

        #region Node ImageIndex Methods
        /// <summary>
        /// Swaps ImageIndex and SelectedImageIndex together so the node looks the same selected or
        /// not. The root and a node already in the requested state are left as they are, so
        /// repeated calls change nothing.
        /// </summary>
        void GhostNode(TreeNode n, bool toGhost)
        {
            if (toGhost)
            {
                if (n.ImageIndex == GroupImageIndex)
                {
                    n.ImageIndex = GroupGhostImageIndex;
                    n.SelectedImageIndex = GroupGhostImageIndex;
                }
                else if (n.ImageIndex == LayerImageIndex)
                {
                    n.ImageIndex = LayerGhostImageIndex;
                    n.SelectedImageIndex = LayerGhostImageIndex;
                }
            }
            else
            {
                if (n.ImageIndex == GroupGhostImageIndex)
                {
                    n.ImageIndex = GroupImageIndex;
                    n.SelectedImageIndex = GroupImageIndex;
                }
                else if (n.ImageIndex == LayerGhostImageIndex)
                {
                    n.ImageIndex = LayerImageIndex;
                    n.SelectedImageIndex = LayerImageIndex;
                }
            }
        }

        /// <summary>
        /// Only a cut (sourceFolder set) may ghost the node; for a copy the node is put back to its
        /// normal image whatever toGhost says.
        /// </summary>
        void GhostNodeToCopy(bool toGhost)
        {
            if (nodeToCopy != null)
            {
                if (sourceFolder != null)
                {
                    GhostNode(nodeToCopy, toGhost);
                }
                else
                {
                    GhostNode(nodeToCopy, false);
                }
            }
        }
        #endregion

        #region TreeView Creation Methods
        /// <summary>
        /// Walks NextVisibleNode from the first top-level node, which yields every node whose
        /// ancestors are expanded, scrolled into view or not; the list records expansion so it
        /// survives a rebuild.
        /// </summary>
        ArrayList GetVisibleNodes()
        {
            ArrayList res = new ArrayList();
            if (this.layerTreeView.Nodes.Count > 0)
            {
                for (TreeNode n = this.layerTreeView.Nodes[0]; n != null; n = n.NextVisibleNode)
                {
                    res.Add(n);
                }
            }
            return res;
        }

        /// <summary>
        /// Builds the whole tree from MapDefInfo: a root, one node per group attached under its
        /// parent group, then layer nodes under the root and each group. Expansion and selection
        /// are captured first and restored by matching text and image index, because Clear discards
        /// all old nodes.
        /// </summary>
        void RebuildTreeView()
        {
            // Note: needed this "suspend" functionality, as it caused this method
            // to be called somewhere between 33 - 185 times & the treeview to redraw each time
            if (this.suspendRebuild > 0)
            {
                rebuildRequired = true;
                // The tree is not rebuilt now, so the cut node keeps its ghost image.
                GhostNodeToCopy(true);
                return;
            }

            // save currently selected node & visible nodes
            TreeNode selNode = this.layerTreeView.SelectedNode;
            // Must be captured before Clear, which drops the nodes and their expansion state.
            ArrayList visibleNodes = GetVisibleNodes();

            // ok, let's rebuild the tree view
            this.layerTreeView.Nodes.Clear();
            string rootText = "Map";
            if (this.MapDefInfo != null)
            {
                // The root label is a localized format string filled with the group count and the
                // layer count.
                rootText = string.Format(LocalizedStrings.GetString("LayersByGroup.RootLabel"), this.MapDefInfo.LayerGroups.Count, this.MapDefInfo.Layers.Count);
                TreeNode rootNode = new TreeNode(rootText, 0, 0);
                this.layerTreeView.Nodes.Add(rootNode);
                TreeNodeCollection rootFolder = rootNode.Nodes;

                // Maps group name to its new node. Hashtable.Add throws on a duplicate key, so
                // group names must be unique for a rebuild to finish.
                Hashtable groupTable = new Hashtable();
                if (this.MapDefInfo.LayerGroups != null)
                {
                    foreach (MdfMapLayerGroup group in this.MapDefInfo.LayerGroups)
                    {
                        // All group nodes are created before any is attached, so a group whose
                        // parent comes later in LayerGroups still finds the parent node in the
                        // table.
                        groupTable.Add(group.Name, new TreeNode(group.Name, GroupImageIndex, GroupImageIndex));
                    }
                }

                // root folder layers
                this.AddLayersToNode(rootNode);

                if (this.MapDefInfo.LayerGroups != null)
                {
                    foreach (MdfMapLayerGroup group in this.MapDefInfo.LayerGroups)
                    {
                        TreeNode curNode = groupTable[group.Name] as TreeNode;

                        // find folder
                        TreeNodeCollection curFolder = null;
                        // A null parent name, or one that names no group in the table, puts the
                        // group under the root. Example: group "Roads" with Group "Transport" goes
                        // under the root when no group "Transport" exists.
                        if (group.Group != null)
                        {
                            TreeNode parentNode = groupTable[group.Group] as TreeNode;
                            if (parentNode != null)
                            {
                                curFolder = parentNode.Nodes;
                            }
                        }
                        if (curFolder == null)
                        {
                            curFolder = rootFolder;
                        }
                        // Groups are attached in LayerGroups order, so siblings keep the
                        // collection's order.
                        curFolder.Add(curNode);

                        // layers
                        AddLayersToNode(curNode);
                    }
                }

                rootNode.Expand();

                // restore expanded elements
                foreach (TreeNode n in visibleNodes)
                {
                    // FindNode returns the first depth-first match; EnsureVisible expands that
                    // node's ancestors, which reproduces the earlier expansion.
                    TreeNode n2 = FindNode(rootNode, n.Text, n.ImageIndex);
                    if (n2 != null)
                        n2.EnsureVisible();
                }

                // restore selection
                if (selNode != null)
                {
                    TreeNode n2 = FindNode(rootNode, selNode.Text, selNode.ImageIndex);
                    if (n2 != null)
                    {
                        n2.EnsureVisible();
                        this.layerTreeView.SelectedNode = n2;
                    }
                }

                // With no match for the old selection, the first child of the root is chosen, or
                // the root itself when the map has no layers and no groups.
                if (this.layerTreeView.SelectedNode == null)
                {
                    if (this.layerTreeView.Nodes[0].Nodes.Count > 0)
                    {
                        this.layerTreeView.SelectedNode = this.layerTreeView.Nodes[0].Nodes[0];
                    }
                    else
                    {
                        this.layerTreeView.SelectedNode = this.layerTreeView.Nodes[0];
                    }
                }
            }
            // New nodes get normal images, so the pending cut is ghosted again here.
            GhostNodeToCopy(true);
        }

        /// <summary>
        /// Scans every layer on each call, adding those whose Group equals the parent's text, or
        /// equals "" for the root. Example: a layer with Group "Roads" goes under the node whose
        /// text is "Roads".
        /// </summary>
        void AddLayersToNode(TreeNode nodeParent)
        {
            if (this.MapDefInfo.Layers != null)
            {
                foreach (MdfMapLayer layer in this.MapDefInfo.Layers)
                {
                    if (layer.Group == (IsRoot(nodeParent) ? "" : nodeParent.Text))
                    {
                        TreeNode n2 = new TreeNode(layer.Name, LayerImageIndex, LayerImageIndex);
                        nodeParent.Nodes.Add(n2);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search of the descendants of parentNode, not parentNode itself, that needs
        /// both text and image index to match; returns the first hit or null, and null for a null
        /// parent or name. A matching node is returned without searching inside it.
        /// </summary>
        TreeNode FindNode(TreeNode parentNode, string name, int imageIndex)
        {
            TreeNode res = null;
            if (parentNode != null && name != null)
            {
                foreach (TreeNode n in parentNode.Nodes)
                {
                    if (n.ImageIndex == imageIndex && n.Text == name)
                    {
                        res = n;
                        break;
                    }
                    else if (n.Nodes.Count > 0)
                    {
                        res = FindNode(n, name, imageIndex);
                        if (res != null)
                            break;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Cancels edits on the root and on any node that is not the selected one; otherwise flags
        /// the edit. The status update disables cut, copy and paste while editing.
        /// </summary>
        void layerTreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (IsRoot(e.Node) || e.Node != this.layerTreeView.SelectedNode)
            {
                e.CancelEdit = true;
            }
            else
            {
                editingLayerName = true;
            }
            this.UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// A null label (edit cancelled) or an empty one is refused. A group rename goes through
        /// RenameGroup and a rebuild, and the edit is cancelled so the shown text comes from the
        /// rebuilt nodes rather than the TreeView writing e.Label onto e.Node. A layer rename keeps
        /// the TreeView's new text unless RenameLayer refuses it, in which case cancelling restores
        /// the old text.
        /// </summary>
        void layerTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            try
            {
                if (e.Label == null || e.Label.Length == 0)
                {
                    e.CancelEdit = true;
                }
                else
                {
                    // The clipboard refers to the item by name, so renaming it clears the pending
                    // cut or copy.
                    if (nodeToCopy != null && e.Node.Text == nodeToCopy.Text)
                    {
                        this.ClearCopying();
                    }

                    switch (e.Node.ImageIndex)
                    {
                        case GroupImageIndex:
                        case GroupGhostImageIndex:
                            RenameGroup(e.Node.Text, e.Label);
                            RebuildTreeView();  // re-build to get the sort order correct
                            e.CancelEdit = true;
                            break;

                        case LayerImageIndex:
                        case LayerGhostImageIndex:
                            if (!this.RenameLayer(e.Node.Text, e.Label))
                            {
                                e.CancelEdit = true;
                            }
                            break;
                    }

                    this.layerTreeView.SelectedNode = e.Node;
                }
            }
            finally
            {
                // Runs even when a rename throws, so the edit flag never stays set and the buttons
                // are refreshed.
                editingLayerName = false;
                this.UpdateCutCopyPasteStatus();
            }
        }

        /// <summary>
        /// Checks the new name with MapDefInfo first and shows an error dialog if it is refused.
        /// Otherwise the change goes through a SetPropertyCommand on the layer's Name; when the
        /// model reports it through ModelChanged, MapDefChanged routes it to OnRenameLayer. Returns
        /// false when refused or when no layer has oldName.
        /// </summary>
        bool RenameLayer(string oldName, string newName)
        {
            bool res = false;

            if (!mapDefInfo.ValidateLayerNameChange(oldName, newName))
            {
                FormsUtilities.AssertDialogOwner(this);
                MessageBox.Show(this, LocalizedStrings.GetString("LayersByGroup.InvalidLayerNameMessage"), LocalizedStrings.GetString("LayersByGroup.InvalidLayerNameCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MdfMapLayer layer = this.MapDefInfo.GetLayer(oldName);
                if (layer != null)
                {
                    CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(layer, PROP_NAME, newName, CHANGE_RENAME));
                    res = true;
                }
            }

            return res;
        }

        /// <summary>
        /// Same pattern as RenameLayer but for groups. Because rebuilds are suspended, the
        /// RebuildTreeView call inside only sets rebuildRequired, and the single real rebuild runs
        /// in ResumeRebuild after the command has been added. Returns true only when a command was
        /// added.
        /// </summary>
        bool RenameGroup(string oldName, string newName)
        {
            bool res = false;

            try
            {
                // Note: suppress rebuild, else AfterLabelEdit will trigger REALLY EARLY rebuild
                // during sorting, causing it to resume using out of date TreeNode & nodes
                this.SuspendRebuild();
                if (!mapDefInfo.ValidateGroupNameChange(oldName, newName))
                {
                    FormsUtilities.AssertDialogOwner(this);
                    MessageBox.Show(this, LocalizedStrings.GetString("LayersByGroup.InvalidGroupNameMessage"), LocalizedStrings.GetString("LayersByGroup.InvalidGroupNameCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MdfMapLayerGroup group = this.MapDefInfo.GetGroup(oldName);
                    if (group != null)
                    {
                        CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(group, PROP_NAME, newName, CHANGE_RENAME));
                        res = true;

                        // rebuild the treeview to sort renamed node in appropriate place
                        this.RebuildTreeView();
                    }
                }
            }
            finally
            {
                this.ResumeRebuild();
            }

            return res;
        }

        /// <summary>
        /// Runs for every layer Name change, undo and redo included. The node found with the normal
        /// layer image is renamed in place; when none is found, a full rebuild brings the tree back
        /// in line with the model.
        /// </summary>
        void OnRenameLayer(string oldName, string newName)
        {
            if (oldName != newName)
            {
                TreeNode node = FindNode(this.layerTreeView.Nodes[0], oldName, LayerImageIndex);

                if (node != null)
                {
                    node.Text = newName;
                }
                else
                {
                    this.RebuildTreeView();
                }
            }
        }

        /// <summary>
        /// Renames the group's node in place, trying the normal then the ghosted group image, or
        /// rebuilds when neither is found. It then points every layer and child group that named
        /// the old group at the new name. Example: renaming "Roads" to "Streets" sets Group to
        /// "Streets" on each layer and group that had "Roads"; the Group change events those
        /// assignments raise are absorbed by the suspension.
        /// </summary>
        void OnRenameGroup(string oldName, string newName)
        {
            try
            {
                // any rename of groups or layers will be fired for undos & redos from the command handler, so
                // suspend and cache/flush the treeview rebuild to it only happens once at most

                this.SuspendRebuild();

                if (oldName != newName)
                {
                    TreeNode node = FindNode(this.layerTreeView.Nodes[0], oldName, GroupImageIndex);
                    if (node == null)
                    {
                        node = FindNode(this.layerTreeView.Nodes[0], oldName, GroupGhostImageIndex);
                    }
                    if (node != null)
                    {
                        node.Text = newName;
                    }
                    else
                    {
                        this.RebuildTreeView();
                    }

                    // massage layers and groups to remove references to old group
                    foreach (MdfMapLayer layer in this.MapDefInfo.Layers)
                    {
                        if (layer.Group == oldName)
                        {
                            layer.Group = newName;
                        }
                    }
                    foreach (MdfMapLayerGroup group in this.MapDefInfo.LayerGroups)
                    {
                        if (group.Group == oldName)
                        {
                            group.Group = newName;
                        }
                    }
                }
            }
            finally
            {
                this.ResumeRebuild();
            }
        }

        /// <summary>
        /// Only layer nodes open; groups, the root and null are ignored, as is a layer whose
        /// resource info is missing or does not exist.
        /// </summary>
        void EditNode(TreeNode node)
        {
            if (node != null && IsLayer(node))
            {
                ResourceInfo info = this.MapDefInfo.GetLayerResourceInfo(node.Text);
                if (info != null && info.Exists)
                {
                    this.ResourceOpen(this, new Autodesk.MisaLor.Studio.Site.UI.ResourceInfoEventArgs(info, null));
                }
            }
        }

        /// <summary>
        /// Deep-copies a group: a new model group with a unique name under parentGroupName, a
        /// cloned layer with a unique name for each layer child, and a recursive call for each
        /// group child. The AddGroupCommand is added before the composite is opened, so at the top
        /// level it is recorded apart from the composite holding the copied layers and subgroups;
        /// recursive calls find a composite already open and add to it. Returns a detached node
        /// tree for the caller to insert.
        /// </summary>
        TreeNode CreateCopyOfGroupNode(TreeNode origGroupNode, string parentGroupName)
        {
            TreeNode newGroupNode = new TreeNode(this.MapDefInfo.GetUniqueGroupName(origGroupNode.Text), GroupImageIndex, GroupImageIndex);
            MdfMapLayerGroup origGroup = this.MapDefInfo.GetGroup(origGroupNode.Text);
            MdfMapLayerGroup newGroup = (MdfMapLayerGroup)origGroup.Clone();
            newGroup.Name = newGroupNode.Text;
            newGroup.Group = parentGroupName;

            CommandHandler cmds = CommandHandler.FindCommandHandler(this);
            cmds.AddCommand(new AddGroupCommand(this.MapDefInfo, newGroup, CHANGE_COPYGROUP));
            bool startedComposite = false;
            if (!cmds.BuildingCompositeCommand)
            {
                cmds.StartCompositeCommand(CHANGE_COPYGROUP);
                startedComposite = true;
            }

            // Children are read from the tree, so the copy contains what the original node holds
            // in the tree at this moment.
            foreach (TreeNode n in origGroupNode.Nodes)
            {
                if (IsLayer(n))
                {
                    MdfMapLayer origLayer = this.MapDefInfo.GetLayer(n.Text);
                    MdfMapLayer newLayer = (MdfMapLayer)origLayer.Clone();
                    newLayer.Name = this.MapDefInfo.GetUniqueLayerName(origLayer.Name);
                    newLayer.Group = newGroup.Name;

                    TreeNode newLayerNode = new TreeNode(newLayer.Name, LayerImageIndex, LayerImageIndex);
                    newGroupNode.Nodes.Add(newLayerNode);

                    cmds.AddCommand(new AddLayerCommand(this.MapDefInfo, newLayer, CHANGE_COPYGROUP));
                }
                else if (IsGroup(n))
                {
                    TreeNode newSubGroupNode = CreateCopyOfGroupNode(n, newGroup.Name);
                    newGroupNode.Nodes.Add(newSubGroupNode);
                }
            }

            if (startedComposite)
            {
                cmds.EndCompositeCommand();
            }

            return newGroupNode;
        }

        /// <summary>
        /// A Copy effect asks GetLayer for a renamed clone; any other effect returns the dragged
        /// layer itself.
        /// </summary>
        MdfMapLayer GetDraggedLayer(DragEventArgs e)
        {
            return this.GetLayer(e.Data, e.Effect == DragDropEffects.Copy);
        }

        /// <summary>
        /// Returns the layer stored under "Layer", or null when the data has none. For a copy it is
        /// cloned and renamed with a unique layer name so adding it cannot clash with the original.
        /// </summary>
        MdfMapLayer GetLayer(IDataObject data, bool copy)
        {
            MdfMapLayer res = null;
            if (DragUtil.ContainsLayer(data))
            {
                res = (MdfMapLayer)data.GetData("Layer");
                if (copy)
                {
                    res = (MdfMapLayer)res.Clone();
                    res.Name = this.MapDefInfo.GetUniqueLayerName(res.Name);
                }
            }
            return res;
        }

        /// <summary>
        /// Group counterpart of GetLayer, reading the "Group" format and giving a clone a unique
        /// group name.
        /// </summary>
        MdfMapLayerGroup GetGroup(IDataObject data, bool copy)
        {
            MdfMapLayerGroup res = null;
            if (DragUtil.ContainsGroup(data))
            {
                res = (MdfMapLayerGroup)data.GetData(PROP_GROUP);
                if (copy)
                {
                    res = (MdfMapLayerGroup)res.Clone();
                    res.Name = this.MapDefInfo.GetUniqueGroupName(res.Name);
                }
            }
            return res;
        }

        /// <summary>
        /// Falls back to the root when nothing is selected and maps a layer to its parent, so the
        /// result is the root or a group. Because layerTreeView_ItemDrag selects the dragged node,
        /// during a drag this returns the dragged group.
        /// </summary>
        TreeNode GetCurrentGroupNode()
        {
            TreeNode node = layerTreeView.SelectedNode;
            if (node == null)
            {
                node = layerTreeView.Nodes[0];
            }
            if (IsLayer(node))
            {
                node = node.Parent;
            }
            return node;
        }

        /// <summary>
        /// Expands a collapsed node with children after the cursor has stayed on it for more than
        /// 1000 ms of DragOver calls. Example: first call on node A at 0 ms records A; calls at 400
        /// and 900 ms do nothing; a call at 1100 ms expands A. Any other node, or an expanded or
        /// childless one, restarts the timer.
        /// </summary>
        void ProcessNodeExpansion(TreeNode node)
        {
            if (node != null && !node.IsExpanded && node.Nodes.Count > 0 && node == this.prevNode)
            {
                TimeSpan span = DateTime.Now.Subtract(this.hoverStart);
                if (span.TotalMilliseconds > 1000)
                {
                    node.Expand();
                    return;
                }
            }
            else
            {
                this.prevNode = node;
                this.hoverStart = DateTime.Now;
            }
        }
        #endregion

        #region Drag & Drop Methods
        /// <summary>
        /// Runs repeatedly during a drag: finds the node under the cursor, expands it after a
        /// hover, highlights it, scrolls near the edges and sets e.Effect. Only the root, a group,
        /// or empty space can accept a drop; e.Effect decides the cursor and is read again by
        /// layerTreeView_DragDrop.
        /// </summary>
        void layerTreeView_DragOver(object sender, DragEventArgs e)
        {
            // determine which node drag-over occurred on
            Point sp = new Point(e.X, e.Y);
            // DragEventArgs carries screen coordinates, so they are converted to tree client
            // coordinates before hit testing.
            Point cp = this.layerTreeView.PointToClient(sp);
            TreeNode node = this.layerTreeView.GetNodeAt(cp);

            // expand a node if mouse is hovering over it
            ProcessNodeExpansion(node);

            // indicate on treeview where drag-drop will occur
            HighlightNode(node);

            // auto-scroll the treeview
            if (cp.Y <= 5 && node != null && node.PrevVisibleNode != null)
            {
                // above the visible client region, so scroll up a bit
                node.PrevVisibleNode.EnsureVisible();
            }
            // Within 5 pixels of the top or bottom edge the neighbouring visible node is brought
            // into view, which scrolls the tree one step per DragOver.
            if (cp.Y >= layerTreeView.ClientSize.Height - 5 && node != null && node.NextVisibleNode != null)
            {
                // below the visible client region, so scroll down a bit
                node.NextVisibleNode.EnsureVisible();
            }

            // set cursor to appropriate state
            if (DragUtil.ContainsLayerResources(e.Data))
            {
                // Resources dragged from the site explorer are offered as a Link onto the root, a
                // group or empty space, and refused over a layer.
                if (node == null || IsGroup(node) || IsRoot(node))
                {
                    e.Effect = DragDropEffects.Link;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else if (DragUtil.IsDraggedGroup(e))
            {
                if (node == null || IsGroup(node) || IsRoot(node))
                {
                    // The dragged model group supplies its current parent name for the checks
                    // below.
                    MdfMapLayerGroup group = (MdfMapLayerGroup)e.Data.GetData(PROP_GROUP);

                    // 8 = CTRL key state
                    if ((e.KeyState & 8) == 0)
                    {
                        // A move to the group's current parent is refused: a top-level group (null
                        // or empty Group) over the root or empty space, or any group over the node
                        // named by its Group.
                        if ((group.Group == null || group.Group.Length == 0) && (node == null || IsRoot(node))
                            || node != null && node.Text == group.Group)
                        {
                            // can't move group to its own parent
                            e.Effect = DragDropEffects.None;
                        }
                        else if (node != null && IsGroup(node))
                        {
                            // drag over group node
                            e.Effect = !NodeContainsGroup(this.GetCurrentGroupNode(), node.Text) ? DragDropEffects.Move : DragDropEffects.None;
                        }
                        else // root
                        {
                            e.Effect = DragDropEffects.Move;
                        }
                    }
                    else
                    {
                        // With CTRL held a copy into the current parent is allowed, but a copy
                        // into the dragged group or one of its descendants is still refused.
                        if (node != null && IsGroup(node))
                        {
                            // drag over group node
                            e.Effect = !NodeContainsGroup(this.GetCurrentGroupNode(), node.Text) ? DragDropEffects.Copy : DragDropEffects.None;
                        }
                        else // root node
                        {
                            e.Effect = DragDropEffects.Copy;
                        }

                    }
                }
            }
            else if (DragUtil.IsDraggedLayer(e))
            {
                if (node == null || IsGroup(node) || IsRoot(node))
                {

                    if ((e.KeyState & 8) == 0)
                    {
                        // we want a move
                        MdfMapLayer layer = (MdfMapLayer)e.Data.GetData("Layer");

                        // Moving a layer to the folder it is already in is refused; over the root
                        // or empty space that means a layer with a null or empty Group.
                        if ((layer.Group == null || layer.Group.Length == 0) && (node == null || IsRoot(node)) || node != null && node.Text == layer.Group)
                        {
                            // moving to the same parent (us), so set to no effect
                            e.Effect = DragDropEffects.None;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.Move;
                        }
                    }
                    else
                    {
                        // we want a copy

                        e.Effect = DragDropEffects.Copy;
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Performs the drop chosen in DragOver. Rebuilds are suspended throughout, so the model
        /// events raised by the commands lead to at most one rebuild in the final ResumeRebuild,
        /// while nodes are also added to the tree directly.
        /// </summary>
        void layerTreeView_DragDrop(object sender, DragEventArgs e)
        {
            // A drop discards any pending cut or copy.
            this.ClearCopying();

            // This must be done to ensure keyboard keys work after drag op
            this.layerTreeView.Focus();

            // don't allow an automatic rebuild when we sort;
            // else rebuilds happen MANY times per drop event
            this.SuspendRebuild();

            // figure out where drag/drop occurred
            TreeNode node = this.layerTreeView.GetNodeAt(this.layerTreeView.PointToClient(new Point(e.X, e.Y)));

            // If the link will result in an invalid drop condition (i.e. you can't drag or copy a group into a layer)
            // the drop is ignored - the user does not get the default cross-bones "no drop" cursor because the link
            // effect is set to none in the draghover event.  Trying to drop something where it is not allowed will
            // result in no action being taken even though the link effect was displayed as the effect cursor.

            // finally do the drop, if it was determined we can
            if (node == null || IsGroup(node) || IsRoot(node))
            {
                TreeNode newNode = null;
                TreeNodeCollection countTargetNodes = null;
                string groupName = null;
                if (node != null && !IsRoot(node))
                {
                    // A group target receives the nodes and gives its name as the new Group; the
                    // root or empty space uses the root's children and an empty Group.
                    countTargetNodes = node.Nodes;
                    groupName = node.Text;
                }
                else
                {
                    countTargetNodes = layerTreeView.Nodes[0].Nodes;
                    groupName = "";
                }

                // show a context menu if dragging a group, while moving, over a group
                if (node != null && DragUtil.IsDraggedGroup(e) && IsGroup(node) && e.Effect == DragDropEffects.Move)
                {
                    // Its items' Select handlers set dropIntoGroups, which the group-move branch
                    // below reads.
                    this.contextMenuDropGroup.Show(this, node.Bounds.Location);
                }

                CommandHandler cmds = CommandHandler.FindCommandHandler(this);
                // links only make sense when dragging from the site explorer
                if (DragUtil.ContainsLayerResources(e.Data) && (e.Effect == DragDropEffects.Copy || e.Effect == DragDropEffects.Link))
                {
                    // The site explorer's transfer data holds a list of ResourceInfo objects, one
                    // layer per entry.
                    ArrayList resources = ((Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData)e.Data.GetData("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData")).transferResources;
                    MdfMapLayer layerAdded = null;
                    int xferCnt = resources.Count;
                    for (int i = 0; i < xferCnt; i++)
                    {
                        // With three resources, the first AddLayerCommand is added before the
                        // composite opens on the second, and the other two go into it; the
                        // composite is closed only when two or more were added.
                        if (i == 1)//if more than one, start composite command for set
                        {
                            cmds.StartCompositeCommand(CHANGE_ADDNEWLAYER);
                        }

                        ResourceInfo resInfo = (ResourceInfo)resources[i];
                        // The layer name is made unique from the resource name, and the resource
                        // string comes from resInfo.ToString(); legend label, visibility and
                        // legend display are set the same way as in AddNewLayer.
                        layerAdded = new MdfMapLayer(this.MapDefInfo.GetUniqueLayerName(resInfo.Name), resInfo.ToString());
                        layerAdded.LegendLabel = layerAdded.Name;
                        layerAdded.Group = groupName;
                        layerAdded.Visible = true;
                        layerAdded.ShowInLegend = true;

                        cmds.AddCommand(new AddLayerCommand(this.MapDefInfo, layerAdded, null));
                        countTargetNodes.Add(new TreeNode(layerAdded.Name, LayerImageIndex, LayerImageIndex));
                    }

                    if (xferCnt >= 2)
                    {
                        cmds.EndCompositeCommand();
                    }
                }
                else
                {
                    MdfMapLayer newLayer = this.GetDraggedLayer(e);
                    if (newLayer != null)
                    {
                        // For a move this re-parents the existing layer. For a copy newLayer is
                        // already a renamed clone, so the Group is set on the clone before it is
                        // added in its own composite command.
                        cmds.AddCommand(new SetPropertyCommand(newLayer, PROP_GROUP, groupName, CHANGE_MOVELAYER));
                        if (e.Effect == DragDropEffects.Copy || e.Effect == DragDropEffects.Link)
                        {
                            cmds.StartCompositeCommand(CHANGE_COPYLAYER);
                            cmds.AddCommand(new AddLayerCommand(this.MapDefInfo, newLayer, CHANGE_COPYLAYER));
                            cmds.EndCompositeCommand();
                        }
                        newNode = new TreeNode(newLayer.Name, LayerImageIndex, LayerImageIndex);
                    }
                    else if (DragUtil.IsDraggedGroup(e))
                    {
                        // The dragged group is the selected node, set by layerTreeView_ItemDrag.
                        TreeNode selectedNode = this.GetCurrentGroupNode();

                        if (e.Effect == DragDropEffects.Copy)
                        {
                            newNode = CreateCopyOfGroupNode(selectedNode, groupName);
                        }
                        else if (e.Effect == DragDropEffects.Move)
                        {
                            // dropIntoGroups comes from the drop-group context menu shown above.
                            if (this.dropIntoGroups)
                            {
                                newNode = MoveGroupNode(selectedNode, groupName);
                            }
                            else
                            {
                                newNode = MoveGroupNodeAbove(selectedNode, node);
                            }

                            newNode = (TreeNode)selectedNode.Clone();
                        }
                    }
                }

                // The node is inserted directly so the tree shows the result even if no rebuild is
                // requested.
                if (newNode != null)
                {
                    countTargetNodes.Add(newNode);
                }

                // The target is selected and expanded so the dropped item can be seen.
                if (node != null)
                {
                    this.layerTreeView.SelectedNode = node;
                    node.Expand();
                }
            }

            // NOTE: Testing IsGroup(node)==true isintentionally omitted to allow unhighlight of root node
            if (prevTreeNode != null)
            {
                // The root is not excluded here, so a highlighted root is also restored.
                prevTreeNode.BackColor = prevColor;
            }

            this.ResumeRebuild();
        }
        #endregion

        #region Menu Handlers
        // for the context menu of the treeview
        void menu_newgroup_Click(object sender, EventArgs e)
        {
            AddNewGroup();
        }

        /// <summary>
        /// Creates a group with a unique localized default name under the current group (or at the
        /// root), adds its node directly, selects it and adds the command, then starts a label
        /// edit. A name typed then goes through layerTreeView_AfterLabelEdit and RenameGroup as a
        /// separate rename.
        /// </summary>
        void AddNewGroup()
        {
            this.layerTreeView.Focus();

            // figure out where to add (or what folder to add to)
            TreeNode currentNode = this.GetCurrentGroupNode();

            // create new group, then add a node
            MdfMapLayerGroup group = new MdfMapLayerGroup(this.MapDefInfo.GetUniqueGroupName(LocalizedStrings.GetString("LayersByGroup.LayerGroup")));
            if (currentNode != null && IsGroup(currentNode))
            {
                // At the root the new group's Group is left unset.
                group.Group = currentNode.Text;
            }
            group.LegendLabel = group.Name;

            TreeNode groupNode = new TreeNode(group.Name, GroupImageIndex, GroupImageIndex);

            if (currentNode != null)
            {
                currentNode.Nodes.Add(groupNode);
                currentNode.Expand();
            }
            else
            {
                this.layerTreeView.Nodes[0].Nodes.Add(groupNode);
            }

            this.layerTreeView.SelectedNode = groupNode;

            CommandHandler.FindCommandHandler(this).AddCommand(new AddGroupCommand(this.MapDefInfo, group, CHANGE_ADDNEWGROUP));

            // start editing it
            RenameSelectedItem();
        }

        // context menu
        void menu_newlayer_Click(object sender, EventArgs e)
        {
            // Errors from browsing or adding are passed to the site explorer's error handler
            // instead of escaping the menu event.
            try
            {
                AddNewLayer();
            }
            catch (Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(null, ex);
            }
        }

        //adds a layer to the map using the layer resource browser
        void AddNewLayer()
        {
            //browse for a layer resource
            string siteAbsolutePath = null;
            string name;

            // Returns false when the browse is cancelled, and nothing is added; on success it
            // fills in the resource path and a name.
            bool b = LayerList.BrowseLayerResource(ref siteAbsolutePath, out name);

            if (b)
            {
                try
                {
                    //don't allow an automatic rebuild when we add, we'll do it manually
                    this.SuspendRebuild();

                    this.layerTreeView.Focus();

                    // determine where to add new layer
                    TreeNode node = this.GetCurrentGroupNode();

                    string groupName;
                    TreeNodeCollection folder = null;
                    // A group target gives its name and children; otherwise the layer goes under
                    // the root with a null Group.
                    if (node != null && IsGroup(node))
                    {
                        groupName = node.Text;
                        folder = node.Nodes;
                    }
                    else // root
                    {
                        groupName = null;
                        folder = this.layerTreeView.Nodes[0].Nodes;
                    }

                    // create new layer, then add a node
                    string newName = this.MapDefInfo.GetUniqueLayerName(name);
                    // The node gets the unique name and is inserted and selected before the
                    // command is added; with rebuilds suspended, the model's add notification
                    // cannot replace the tree partway through.
                    TreeNode newNode = new TreeNode(newName, LayerImageIndex, LayerImageIndex);
                    folder.Add(newNode);
                    newNode.EnsureVisible();
                    this.layerTreeView.SelectedNode = newNode;

                    // create a new layer and add it
                    MdfMapLayer layer = new MdfMapLayer(newName, siteAbsolutePath);
                    // Same defaults as layers dropped from the site explorer: visible, shown in
                    // the legend, with the legend label equal to the name.
                    layer.Group = groupName;
                    layer.Visible = true;
                    layer.ShowInLegend = true;
                    layer.LegendLabel = layer.Name;
                    CommandHandler.FindCommandHandler(this).AddCommand(new AddLayerCommand(this.MapDefInfo, layer, CHANGE_ADDNEWLAYER));
                }
                finally
                {
                    this.ResumeRebuild();
                }
            }
        }

        /// <summary>
        /// Listeners are told about the selection only while the control is visible; a layer sends
        /// (name, null), a group (null, name) and the root "ROOT" twice. Button states are
        /// refreshed either way.
        /// </summary>
        void layerTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode node = e.Node;

            if (node != null && this.Visible)
            {
                if (IsLayer(node))
                {
                    this.SelectionChanged(this, new SelectionEventArgs(node.Text, null));
                }
                else if (IsGroup(node))
                {
                    this.SelectionChanged(this, new SelectionEventArgs(null, node.Text));
                }
                else
                {
                    this.SelectionChanged(this, new SelectionEventArgs("ROOT", "ROOT"));
                }
            }
            this.UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// Rename and Remove need a non-root node and Edit needs a layer. Up and Down need a group
        /// and are disabled for the first and last group among the root's direct children; a nested
        /// group is compared with those same two nodes.
        /// </summary>
        void UpdateButtonAndMenuItemStatus()
        {
            TreeNode node = this.layerTreeView.SelectedNode;

            // Rename/Remove
            bool enabled = node != null && !IsRoot(node);
            this.removeButton.Enabled = this.removeMenuItem.Enabled = enabled;
            this.toolBarButtonRename.Enabled = this.renameMenuItem.Enabled = enabled;

            // Edit
            bool editable = enabled && IsLayer(node);
            this.toolBarButtonEditLayer.Enabled = this.menuItemEditLayer.Enabled = editable;

            // Up / Down
            bool isGroup = IsGroup(node);
            this.toolBarButtonUp.Enabled = this.menuItemMoveUp.Enabled = isGroup && node != this.GetTopGroupNode();
            this.toolBarButtonDown.Enabled = this.menuItemMoveDown.Enabled = isGroup && node != this.GetBottomGroupNode();
        }

        /// <summary>
        /// Returns the first group among the root's direct children, or null when there is none.
        /// </summary>
        TreeNode GetTopGroupNode()
        {
            TreeNode res = null;

            // we know that the list sorts groups first
            foreach (TreeNode node in this.layerTreeView.Nodes[0].Nodes)
            {
                if (IsGroup(node))
                {
                    res = node;
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Scans the root's direct children backwards and returns the last group. Example: children
        /// [L1, G1, L2, G2] give G2 here and G1 from GetTopGroupNode.
        /// </summary>
        TreeNode GetBottomGroupNode()
        {
            TreeNode res = null;

            // we know that the list sorts groups first
            int last = layerTreeView.Nodes[0].Nodes.Count;
            for (int i = last - 1; i >= 0; i--)
            {
                if (IsGroup(layerTreeView.Nodes[0].Nodes[i]))
                {
                    res = layerTreeView.Nodes[0].Nodes[i];
                    break;
                }
            }

            return res;
        }

        // for the toolbar buttons
        void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Dispatches by button identity. Cut, copy, paste and delete go through
            // CutCopyPasteHandler, whose handlers here act only when layerTreeView contains focus,
            // so the Focus call comes first. Any exception goes to the site explorer's error
            // handler.
            try
            {
                // This must be done to ensure keyboard keys work after button click
                if (!this.layerTreeView.Focused)
                {
                    this.layerTreeView.Focus();
                }

                if (e.Button == this.newButton)
                {
                    this.AddNewLayer();
                }
                else if (e.Button == this.newGroupButton)
                {
                    this.AddNewGroup();
                }
                else if (e.Button == this.removeButton)
                {
                    CutCopyPasteHandler.DoDeleteNeeded(this);
                }
                else if (e.Button == this.cutButton)
                {
                    CutCopyPasteHandler.DoCutNeeded(this);
                }
                else if (e.Button == this.copyButton)
                {
                    CutCopyPasteHandler.DoCopyNeeded(this);
                }
                else if (e.Button == this.pasteButton)
                {
                    CutCopyPasteHandler.DoPasteNeeded(this);
                }
                else if (e.Button == this.toolBarButtonEditLayer)
                {
                    this.EditNode(this.layerTreeView.SelectedNode);
                }
                else if (e.Button == this.toolBarButtonRename)
                {
                    this.RenameSelectedItem();
                }
                else if (e.Button == this.toolBarButtonUp)
                {
                    this.MoveGroupUp(this.layerTreeView.SelectedNode);
                }
                else if (e.Button == this.toolBarButtonDown)
                {
                    this.MoveGroupDown(this.layerTreeView.SelectedNode);
                }
            }
            catch (Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(null, ex);
            }
        }

        // for context menu & toolbar handlers
        void RenameSelectedItem()
        {
            // BeginEdit raises BeforeLabelEdit, which cancels the edit for the root.
            if (this.layerTreeView.SelectedNode != null)
            {
                this.layerTreeView.SelectedNode.BeginEdit();
            }
        }

        // for context menu and toolbar handlers
        void RemoveSelectedNode()
        {
            // Needs CanCopy, i.e. a non-root node and no edit in progress. The remove command is
            // added first, then the selection moves to the previous sibling or else the parent
            // before the node is detached, so something stays selected. Rebuilds are suspended
            // across the many model events the removal fires.
            if (this.CanCopy)
            {
                TreeNode node = this.layerTreeView.SelectedNode;

                try
                {
                    // don't allow automatic rebuild for the whole process; there are a LOT of indirect events fired from this process,
                    // and each fire a rebuild, so just suspend the rebuild while we do it all
                    this.SuspendRebuild();

                    // remove it from the tree
                    CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);

                    // A removed item cannot stay on the clipboard, so a pending cut or copy of it
                    // is cleared.
                    if (this.nodeToCopy != null && node.Text == this.nodeToCopy.Text)
                    {
                        this.ClearCopying();
                    }

                    if (IsGroup(node))
                    {
                        cmdHandler.AddCommand(new RemoveGroupCommand(this.MapDefInfo, node, CHANGE_REMOVEGROUP));

                        // we need to make sure at least something gets selected after removing this node from the
                        // treeview, so select its sibling/parent
                        this.layerTreeView.SelectedNode = node.PrevNode != null ? node.PrevNode : node.Parent;
                        node.Remove();
                    }
                    else if (IsLayer(node))
                    {
                        cmdHandler.AddCommand(new RemoveLayerCommand(this.MapDefInfo, this.MapDefInfo.GetLayer(node.Text), CHANGE_REMOVELAYER));

                        // we need to make sure at least something gets selected after removing this node from the
                        // treeview, so select its sibling/parent
                        this.layerTreeView.SelectedNode = node.PrevNode != null ? node.PrevNode : node.Parent;
                        node.Remove();
                    }
                }
                finally
                {
                    // don't block automatic rebuilds anymore
                    this.ResumeRebuild();
                }
            }
            this.UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// Restores the previous target before highlighting the new one. With a null node the
        /// previous one is restored and nothing is highlighted; prevTreeNode keeps its old value,
        /// and restoring it again later uses the same prevColor.
        /// </summary>
        void HighlightNode(TreeNode node)
        {
            //un-highlight previous node on each DragOver notification
            if (prevTreeNode != null)
            {
                prevTreeNode.BackColor = prevColor;
            }

            // highlight drop target's node
            if (node != null)
            {
                // save the node's existing BackColor, so we can set it back when we are done with it
                prevColor = node.BackColor;
                node.BackColor = HighlightColor;
                prevTreeNode = node;
            }
        }

        /// <summary>
        /// True when the node itself or any group below it, at any depth, has the given name;
        /// recursion goes only through group children. Example: "A" containing "B" containing "C"
        /// gives true for "C" and false for "D".
        /// </summary>
        bool NodeContainsGroup(TreeNode node, string group)
        {
            bool res = false;
            if (node.Text == group)
            {
                res = true;
            }
            else
            {
                foreach (TreeNode n in node.Nodes)
                {
                    if (IsGroup(n) && NodeContainsGroup(n, group))
                    {
                        res = true;
                        break;
                    }
                }
            }
            return res;
        }

        bool NodeContainsAnyGroup(TreeNode node)
        {
            bool res = false;
            foreach (TreeNode child in node.Nodes)
            {
                if (IsGroup(child))
                {
                    res = true;
                    break;
                }
            }
            return res;
        }
        #endregion

        #region TreeView Events
        /// <summary>
        /// Selects the dragged node, which GetCurrentGroupNode later reads, and packs the model
        /// layer under "Layer" or the group under "Group". The root gets no data and cannot be
        /// dragged. Only Copy and Move are offered; Link comes from site explorer drags.
        /// </summary>
        void layerTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode node = (TreeNode)e.Item;
            if (node != null)
            {
                this.layerTreeView.SelectedNode = node;

                IDataObject d = null;
                if (IsLayer(node))
                {
                    d = new DataObject("Layer", this.MapDefInfo.GetLayer(node.Text));
                }
                else if (IsGroup(node))
                {
                    d = new DataObject(PROP_GROUP, this.MapDefInfo.GetGroup(node.Text));
                }

                if (d != null)
                {
                    this.DoDragDrop(d, DragDropEffects.Copy | DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Leaving the tree restores the highlighted node's colour; a drop inside the tree restores
        /// it in layerTreeView_DragDrop instead.
        /// </summary>
        void layerTreeView_DragLeave(object sender, EventArgs e)
        {
            //unhighlight previous node on leaving treeview
            if (prevTreeNode != null)
            {
                prevTreeNode.BackColor = prevColor;
            }
        }

        /// <summary>
        /// Only layers open on double-click; EditNode ignores groups and the root.
        /// </summary>
        void layerTreeView_DoubleClick(object sender, EventArgs e)
        {
            TreeNode node = this.layerTreeView.SelectedNode;
            this.EditNode(node);
        }
        #endregion

        #region Public Selection Methods
        /// <summary>
        /// Tries the normal then the ghosted layer image. A name that is not found leaves node
        /// null, which clears the selection. Assigning only when different avoids selecting a node
        /// that is already selected.
        /// </summary>
        public void SelectLayer(string layer)
        {
            if (this.layerTreeView != null && this.layerTreeView.Nodes.Count > 0)
            {
                TreeNode node = FindNode(this.layerTreeView.Nodes[0], layer, LayerImageIndex);
                if (node == null)
                {
                    node = FindNode(this.layerTreeView.Nodes[0], layer, LayerGhostImageIndex);
                }
                if (this.layerTreeView.SelectedNode != node)
                {
                    this.layerTreeView.SelectedNode = node;
                }
            }
        }

        /// <summary>
        /// Group counterpart of SelectLayer; with no nodes it returns at once, and an unknown name
        /// clears the selection.
        /// </summary>
        public void SelectGroup(string group)
        {
            if (this.layerTreeView.Nodes.Count == 0)
            {
                return;
            }

            TreeNode node = FindNode(this.layerTreeView.Nodes[0], group, GroupImageIndex);
            if (node == null)
            {
                node = FindNode(this.layerTreeView.Nodes[0], group, GroupGhostImageIndex);
            }
            if (this.layerTreeView.SelectedNode != node)
            {
                this.layerTreeView.SelectedNode = node;
            }
        }
        #endregion

        #region Cut/Copy/Paste Methods
        /// <summary>
        /// The node is unghosted before nodeToCopy is cleared, because GhostNodeToCopy needs that
        /// reference.
        /// </summary>
        void ClearCopying()
        {
            this.GhostNodeToCopy(false);
            this.sourceFolder = null;
            this.objToCopy = null;
            this.nodeToCopy = null;
            this.UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// Clears the old clipboard, then for a non-root selection records the node; a cut also
        /// records its parent and ghosts it. objToCopy holds the layer or group object returned by
        /// MapDefInfo; cloning happens only when pasting.
        /// </summary>
        public void CopySelectedNode(bool toCut)
        {
            ClearCopying();

            if (this.CanCopy)
            {
                nodeToCopy = this.layerTreeView.SelectedNode;
                bool isTreeNodeLayer = IsLayer(nodeToCopy);

                // only ghost the selected node on cut
                if (toCut)
                {
                    // save folder node (for pasting purposes)
                    sourceFolder = nodeToCopy.Parent;

                    GhostNodeToCopy(true);
                }

                // create copied object(s)
                if (isTreeNodeLayer)
                {
                    objToCopy = new DataObject("Layer", this.MapDefInfo.GetLayer(nodeToCopy.Text));
                }
                else
                {
                    objToCopy = new DataObject(PROP_GROUP, this.MapDefInfo.GetGroup(nodeToCopy.Text));
                }
            }
            this.UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// Pastes onto a selected group or the root. A cut of a layer removes the original and adds
        /// a renamed clone; a cut of a group becomes a MoveGroupCommand; a copy adds a renamed
        /// clone or a deep copy. After a cut the clipboard is cleared, so a cut pastes once, while
        /// a copy can be pasted again.
        /// </summary>
        public void PasteCopiedNode()
        {
            GhostNodeToCopy(false);

            if (this.CanPaste)
            {
                // don't allow an automatic rebuild when we paste;
                // we know what we want to do to the treeview, so no need to rebuild
                // it each time we do one thing or another
                this.SuspendRebuild();

                // adding new node based on copy
                TreeNode newNode = null;

                // find target folder
                TreeNode node = this.layerTreeView.SelectedNode;
                string groupName = null;

                // check for invalid target folder drop
                if (sourceFolder != null)
                {
                    // Pasting a cut back into its own folder, or onto itself, just cancels the
                    // cut.
                    if (node.Equals(sourceFolder) || node.Equals(nodeToCopy))
                    {
                        this.ClearCopying();
                        this.ResumeRebuild();
                        return;
                    }
                }

                // check if dragging into a child
                if (sourceFolder != null && this.NodeContainsGroup(nodeToCopy, node.Text))
                {
                    FormsUtilities.AssertDialogOwner(this);
                    MessageBox.Show(this, string.Format(LocalizedStrings.GetString("LayersByGroup.ErrorMovingLayerGroupMessage"), nodeToCopy.Text), LocalizedStrings.GetString("LayersByGroup.ErrorMovingLayerGroupCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.ClearCopying();
                    this.ResumeRebuild();
                    return;
                }

                TreeNodeCollection countTargetNodes = null;
                if (node != null && !IsRoot(node))
                {
                    countTargetNodes = node.Nodes;
                    groupName = node.Text;
                }
                else
                {
                    countTargetNodes = layerTreeView.Nodes[0].Nodes;
                    groupName = "";
                }

                bool newTreeNodeLayer = IsLayer(nodeToCopy);
                if (newTreeNodeLayer)
                { // if layer
                    bool removingSource = false;

                    CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                    if (sourceFolder != null)
                    {
                        // The RemoveLayerCommand is added before the composite opens, and the
                        // AddLayerCommand below goes into the composite, which is closed after it.
                        cmdHandler.AddCommand(new RemoveLayerCommand(this.MapDefInfo, this.MapDefInfo.GetLayer(nodeToCopy.Text), CHANGE_MOVELAYER));
                        cmdHandler.StartCompositeCommand(CHANGE_MOVELAYER);
                        removingSource = true;

                        // finally remove from source folder
                        layerTreeView.Nodes.Remove(nodeToCopy);
                    }

                    // proceed with paste operation
                    MdfMapLayer layer = this.GetLayer(this.objToCopy, true);
                    if (layer != null)
                    {
                        layer.Group = groupName;

                        cmdHandler.AddCommand(new AddLayerCommand(this.MapDefInfo, layer, CHANGE_COPYLAYER));
                        if (removingSource)
                        {
                            cmdHandler.EndCompositeCommand();
                        }
                        newNode = new TreeNode(layer.Name, LayerImageIndex, LayerImageIndex);
                    }
                }
                else // if group
                {
                    MdfMapLayerGroup group = this.GetGroup(this.objToCopy, false); // NOTE false, true didn't seem to work, so new copies are not created correctly
                    if (group != null)
                    {
                        // For a cut the existing group is moved; for a copy it is deep-copied with
                        // its layers and subgroups under the target.
                        if (sourceFolder != null)
                        {
                            newNode = MoveGroupNode(nodeToCopy, groupName);
                        }
                        else
                        {
                            newNode = this.CreateCopyOfGroupNode(nodeToCopy, groupName);
                        }
                    }
                    else
                    {
                        // No group in the clipboard data: rebuilds resume and the paste ends with
                        // no change.
                        this.ResumeRebuild();
                        return;
                    }
                }

                if (newNode != null)
                {
                    this.layerTreeView.SelectedNode = newNode;
                }

                if (sourceFolder != null)
                {
                    ClearCopying();
                }

                this.ResumeRebuild();
            }
            this.UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// Adds the command that puts the group under parentGroupName and returns the same node;
        /// the tree follows through model events and rebuilds.
        /// </summary>
        TreeNode MoveGroupNode(TreeNode node, string parentGroupName)
        {
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);

            cmdHandler.AddCommand(new MoveGroupCommand(this.MapDefInfo, node, parentGroupName, CHANGE_MOVEGROUP));

            return node;
        }

        /// <summary>
        /// Adds the command that places the group relative to nodeTarget and returns the same node.
        /// </summary>
        TreeNode MoveGroupNodeAbove(TreeNode node, TreeNode nodeTarget)
        {
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);

            cmdHandler.AddCommand(new MoveGroupAboveCommand(this.MapDefInfo, node, nodeTarget, CHANGE_MOVEGROUP));

            return node;
        }


        /// <summary>
        /// Also the rule for Cut and Delete: a selected, non-root node and no label edit in
        /// progress.
        /// </summary>
        bool CanCopy
        {
            get
            {
                return (this.layerTreeView.SelectedNode != null && !IsRoot(this.layerTreeView.SelectedNode) && !this.IsEditingNode);
            }
        }

        /// <summary>
        /// The selection must be a group or the root and something must have been cut or copied; a
        /// layer target or a running label edit gives false.
        /// </summary>
        bool CanPaste
        {
            get
            {
                if (this.layerTreeView.SelectedNode == null || this.IsEditingNode)
                {
                    return false;
                }

                // ensure there is something to paste
                return ((IsGroup(this.layerTreeView.SelectedNode) || IsRoot(this.layerTreeView.SelectedNode)) && this.objToCopy != null);
            }
        }

        /// <summary>
        /// Every registered control gets this event, so the clipboard is cleared even when another
        /// control has focus; a cut there discards a pending cut or copy here. Only the focused
        /// tree records a new cut.
        /// </summary>
        void CutCopyPasteHandler_CutNeeded(object sender, EventArgs e)
        {
            this.ClearCopying();
            if (this.layerTreeView.ContainsFocus)
            {
                this.CopySelectedNode(true);
            }
        }

        /// <summary>
        /// Only the focused tree removes its selected node.
        /// </summary>
        void CutCopyPasteHandler_DeleteNeeded(object sender, EventArgs e)
        {
            if (this.layerTreeView.ContainsFocus)
            {
                this.RemoveSelectedNode();
            }
        }

        /// <summary>
        /// Clears the clipboard as for a cut, but the focused tree records a copy without ghosting.
        /// </summary>
        void CutCopyPasteHandler_CopyNeeded(object sender, EventArgs e)
        {
            this.ClearCopying();
            if (this.layerTreeView.ContainsFocus)
            {
                this.CopySelectedNode(false);
            }
        }

        /// <summary>
        /// Only the focused tree pastes; the clipboard is not cleared first, since the paste reads
        /// it.
        /// </summary>
        void CutCopyPasteHandler_PasteNeeded(object sender, EventArgs e)
        {
            if (this.layerTreeView.ContainsFocus)
            {
                this.PasteCopiedNode();
            }
        }

        /// <summary>
        /// The menu items go through CutCopyPasteHandler, like the toolbar, so the focus-checked
        /// handlers above do the work.
        /// </summary>
        void menu_cut_click(object sender, EventArgs e)
        {
            CutCopyPasteHandler.DoCutNeeded(this);
        }

        void menu_copy_click(object sender, EventArgs e)
        {
            CutCopyPasteHandler.DoCopyNeeded(this);
        }

        void menu_paste_click(object sender, EventArgs e)
        {
            CutCopyPasteHandler.DoPasteNeeded(this);
        }

        void menu_remove_Click(object sender, EventArgs e)
        {
            CutCopyPasteHandler.DoDeleteNeeded(this);
        }

        /// <summary>
        /// Enables this control's cut, copy and paste items and buttons, refreshes the other
        /// buttons, and reports the same availability to CutCopyPasteHandler. Delete follows
        /// CanCopy.
        /// </summary>
        void UpdateCutCopyPasteStatus()
        {
            EditAvailabilityEventArgs eaea = new EditAvailabilityEventArgs();
            this.cutMenuItem.Enabled = this.cutButton.Enabled = eaea.Cut = this.CanCopy;
            this.copyMenuItem.Enabled = this.copyButton.Enabled = eaea.Copy = this.CanCopy;
            this.pasteMenuItem.Enabled = this.pasteButton.Enabled = eaea.Paste = this.CanPaste;
            eaea.Delete = this.CanCopy;
            UpdateButtonAndMenuItemStatus();
            CutCopyPasteHandler.DoEditAvailabilityChange(this, eaea);
        }

        /// <summary>
        /// Only keys without modifiers are handled, and only with a selection. F2 starts a rename.
        /// Enter toggles a group or the root and opens a layer unless it is being edited. Every
        /// other key returns and is left to the TreeView and the shared cut, copy and paste hooks.
        /// </summary>
        void layerTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            // F2 renames, Enter opens the selected node

            //Note: below, cut/copy/paste & delete are handled by global CutCopyPasteHandler hook ins, which call the functions here
            if (e.Modifiers == 0 && this.layerTreeView.SelectedNode != null)
            {
                switch (e.KeyCode)
                {
                    case Keys.F2:
                        this.RenameSelectedItem();
                        return;

                    case Keys.Enter:
                        break;

                    default:
                        return;
                }

                TreeNode node = this.layerTreeView.SelectedNode;
                if (IsGroup(node) || IsRoot(node))
                {
                    // 'open' the folder
                    if (node.IsExpanded)
                    {
                        node.Collapse();
                    }
                    else
                    {
                        node.Expand();
                    }
                }
                else if (!node.IsEditing)
                {
                    this.EditNode(node);
                }
            }
        }

        /// <summary>
        /// Reports this control's edit availability to CutCopyPasteHandler when the tree gains
        /// focus; delete again follows CanCopy.
        /// </summary>
        void layerTreeView_Enter(object sender, EventArgs e)
        {
            CutCopyPasteHandler.DoEditAvailabilityChange(this, new EditAvailabilityEventArgs(this.CanCopy, this.CanCopy, this.CanPaste, this.CanCopy));
        }
        #endregion

        #region Context Menu Handlers
        void renameMenuItem_Click(object sender, EventArgs e)
        {
            this.RenameSelectedItem();
        }

        void removeMenuItem_Click(object sender, EventArgs e)
        {
            this.RemoveSelectedNode();
        }

        /// <summary>
        /// A right click selects the node under the cursor before the context menu opens, so its
        /// actions apply to that node; clicking empty space clears the selection and disables the
        /// node actions.
        /// </summary>
        void layerTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeNode node = this.layerTreeView.GetNodeAt(e.X, e.Y);
                this.layerTreeView.SelectedNode = node;

                // update the status, 'cos the selection has changed via right-click
                this.UpdateCutCopyPasteStatus();
            }
        }

        void menuItemEditLayer_Click(object sender, EventArgs e)
        {
            TreeNode node = this.layerTreeView.SelectedNode;
            this.EditNode(node);
        }

        void menuItemMoveUp_Click(object sender, EventArgs e)
        {
            this.MoveGroupUp(this.layerTreeView.SelectedNode);
        }

        void menuItemMoveDown_Click(object sender, EventArgs e)
        {
            this.MoveGroupDown(this.layerTreeView.SelectedNode);
        }

        /// <summary>
        /// When the previous sibling is a group, the MoveGroupCommand gets that group's name, the
        /// argument MoveGroupNode uses for the new parent, so the group moves into that sibling.
        /// Otherwise a MoveGroupAboveParentCommand is added. Rebuilds are suspended while the
        /// command runs.
        /// </summary>
        void MoveGroupUp(TreeNode node)
        {
            this.SuspendRebuild();
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);

            TreeNode prevNode = GetPrevSiblingGroup(node);
            if (prevNode != null)
            {
                cmdHandler.AddCommand(new MoveGroupCommand(this.MapDefInfo, node, prevNode.Text, CHANGE_MOVEGROUPUP));
            }
            else
            {
                cmdHandler.AddCommand(new MoveGroupAboveParentCommand(this.MapDefInfo, node, CHANGE_MOVEGROUPUP));
            }
            this.ResumeRebuild();
        }

        /// <summary>
        /// Mirror of MoveGroupUp: the next sibling group's name is given to MoveGroupCommand when
        /// there is one, otherwise a MoveGroupBelowParentCommand is added.
        /// </summary>
        void MoveGroupDown(TreeNode node)
        {
            this.SuspendRebuild();
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);

            TreeNode nextNode = GetNextSiblingGroup(node);
            if (nextNode != null)
            {
                cmdHandler.AddCommand(new MoveGroupCommand(this.MapDefInfo, node, nextNode.Text, CHANGE_MOVEGROUPDOWN));
            }
            else
            {
                cmdHandler.AddCommand(new MoveGroupBelowParentCommand(this.MapDefInfo, node, CHANGE_MOVEGROUPDOWN));
            }
            this.ResumeRebuild();
        }

        /// <summary>
        /// Looks only at the sibling just before the node and returns it only if it is a group.
        /// Example: siblings [G1, L1, G2] give null for G2 and for G1.
        /// </summary>
        TreeNode GetPrevSiblingGroup(TreeNode node)
        {
            TreeNode res = null;

            int pos = node.Parent.Nodes.IndexOf(node);
            if (pos > 0)
            {
                TreeNode temp = node.Parent.Nodes[pos - 1];
                if (IsGroup(temp))
                {
                    res = temp;
                }
            }

            return res;
        }

        /// <summary>
        /// Looks only at the sibling just after the node and returns it only if it is a group; the
        /// last child gives null.
        /// </summary>
        TreeNode GetNextSiblingGroup(TreeNode node)
        {
            TreeNode res = null;

            int pos = node.Parent.Nodes.IndexOf(node);
            if (pos + 1 < node.Parent.Nodes.Count)
            {
                TreeNode temp = node.Parent.Nodes[pos + 1];
                if (IsGroup(temp))
                {
                    res = temp;
                }
            }

            return res;
        }
        #endregion

        private void insertBeforeGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.dropIntoGroups = false;
        }

        private void addToGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.dropIntoGroups = true;
        }

        /// <summary>
        /// Select handler of the drop-group menu item that makes a group move nest into the target
        /// group.
        /// </summary>
        private void menuItemAddToGroup_Select(object sender, EventArgs e)
        {
            this.dropIntoGroups = true;
        }

        /// <summary>
        /// Select handler of the drop-group menu item that makes a group move place the group
        /// relative to the target instead of inside it.
        /// </summary>
        private void menuItemInsertBeforeGroup_Select(object sender, EventArgs e)
        {
            this.dropIntoGroups = false;
        }
    }
}
