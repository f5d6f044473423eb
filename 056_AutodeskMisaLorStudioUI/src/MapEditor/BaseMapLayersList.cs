/*
 * Shows a map definition's base layer groups and their layers as a two-level tree under one root
 * node, and turns toolbar, context menu, keyboard, drag-and-drop and cut/copy/paste actions into
 * undoable commands sent to the CommandHandler found for this control. Setting MapDefInfo
 * subscribes to the map's change events. Any change to a group or layer collection rebuilds the
 * whole tree from the model, while a name change only updates the matching node's text. Nodes
 * carry their model object in Tag, so code that runs a command looks the affected node up again by
 * Tag with FindNode once the tree has been rebuilt. Pending cut/copy state lives in nodeToCopy,
 * objToCopy and sourceFolder, and button, menu and edit-command availability is recomputed from
 * the selection and that state and broadcast through CutCopyPasteHandler.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site.UI;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.UI.MapEditor;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    /// <summary>
    /// Kept out of the designer toolbox. The control is a title label, a group box, and a panel
    /// holding a toolbar above the layer tree, all laid out from resources.
    /// </summary>
    [ToolboxItem(false)]
    public class BaseMapLayersList : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Indexes into imageListLayerTreeView, in the order its images are keyed: root, group,
        /// layer, then the ghosted group and ghosted layer icons that GhostNode swaps in to mark a
        /// node that has been cut.
        /// </summary>
        private const int ImageIndexRoot = 0;
        private const int ImageIndexGroup = 1;
        private const int ImageIndexLayer = 2;
        private const int ImageIndexGhostGroup = 3;
        private const int ImageIndexGhostLayer = 4;

        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.GroupBox groupBoxTitle;
        private System.Windows.Forms.Panel panelForTreeView;
        private System.Windows.Forms.ToolBar toolBarLayersList;
        private System.Windows.Forms.ToolBarButton toolBarButtonNewGroup;
        private System.Windows.Forms.ImageList imageListToolbarButtons;
        private System.Windows.Forms.ToolBarButton toolBarButtonNewLayer;
        private System.Windows.Forms.ToolBarButton toolBarButtonEditLayer;
        private System.Windows.Forms.ToolBarButton toolBarButtonRename;
        private System.Windows.Forms.ToolBarButton separator1;
        private System.Windows.Forms.ToolBarButton toolBarButtonMoveUp;
        private System.Windows.Forms.ToolBarButton toolBarButtonMoveDown;
        private System.Windows.Forms.ToolBarButton toolBarButtonCut;
        private System.Windows.Forms.ToolBarButton toolBarButtonCopy;
        private System.Windows.Forms.ToolBarButton toolBarButtonPaste;
        private System.Windows.Forms.ToolBarButton separator3;
        private System.Windows.Forms.ToolBarButton separator2;
        private System.Windows.Forms.ToolBarButton toolBarButtonRemove;
        /// <summary>
        /// Holds one root node whose children are group nodes and whose grandchildren are layer
        /// nodes. Each group or layer node's Tag is the model object itself, and FindNode matches
        /// on that reference.
        /// </summary>
        private System.Windows.Forms.TreeView treeViewLayers;
        private System.Windows.Forms.ImageList imageListLayerTreeView;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenu contextMenuTreeViewLayers;
        private System.Windows.Forms.MenuItem menuItemEditLayer;
        private System.Windows.Forms.MenuItem menuSeparator1;
        private System.Windows.Forms.MenuItem menuSeparator2;
        private System.Windows.Forms.MenuItem menuItemNewGroup;
        private System.Windows.Forms.MenuItem menuItemNewLayer;
        private System.Windows.Forms.MenuItem menuItemCut;
        private System.Windows.Forms.MenuItem menuItemCopy;
        private System.Windows.Forms.MenuItem menuItemPaste;
        private System.Windows.Forms.MenuItem menuItemRename;
        private System.Windows.Forms.MenuItem menuItemRemove;

        /// <summary>
        /// The map being shown. Assign it only through the MapDefInfo property, which moves the
        /// event subscriptions from the old map to the new one before rebuilding.
        /// </summary>
        private MapDefInfo mapDefInfo = null;
        /// <summary>
        /// Parent node of the node being cut. Being non-null is what marks the pending operation as
        /// a cut rather than a copy: it drives ghosting, the remove step in PasteCopiedNode, and
        /// clearing after a paste.
        /// </summary>
        private TreeNode sourceFolder;
        /// <summary>
        /// The node most recently cut or copied, or null when nothing is pending. Its Tag decides
        /// whether a paste inserts a layer or a group.
        /// </summary>
        private TreeNode nodeToCopy = null;
        /// <summary>
        /// Data object wrapping nodeToCopy's Tag under the "BaseLayer" or "BaseGroup" key, the same
        /// keys used for drag data, so GetLayer and GetGroup read both sources the same way.
        /// </summary>
        private IDataObject objToCopy = null;

        private TreeNode prevNode = null; // Used for node expansion via DragDrop
        /// <summary>
        /// Time the drag pointer first rested on prevNode; ProcessNodeExpansion compares the
        /// current time against it to decide when to auto-expand.
        /// </summary>
        private DateTime hoverStart = DateTime.Now;
        /// <summary>
        /// The node currently highlighted during a drag and its background colour before
        /// highlighting, so HighlightNode and DragLeave can put the colour back.
        /// </summary>
        private TreeNode prevTreeNode = null;
        private Color prevColor;

        /// <summary>
        /// True from BeforeLabelEdit until AfterLabelEdit, for groups as well as layers. CanCopy
        /// and CanPaste return false while it is set, so cut, copy, paste and delete are disabled
        /// during a rename.
        /// </summary>
        private bool editingLayerName = false;

        /// <summary>
        /// Raised by EditNode with the ResourceInfo of a layer's resource when the user asks to
        /// edit that layer.
        /// </summary>
        public event ResourceInfoEventHandler ResourceOpen;

        /// <summary>
        /// CutCopyPasteHandler's events are reached through the type, so they are shared by every
        /// registered control; the handlers below check tree focus before acting. Dispose undoes
        /// each subscription and the registration.
        /// </summary>
        public BaseMapLayersList()
        {
            InitializeComponent();

            //Subscribe to the Cut/Copy/Paste events
            CutCopyPasteHandler.CutNeeded += new EventHandler(CutCopyPasteHandler_CutNeeded);
            CutCopyPasteHandler.CopyNeeded += new EventHandler(CutCopyPasteHandler_CopyNeeded);
            CutCopyPasteHandler.PasteNeeded += new EventHandler(CutCopyPasteHandler_PasteNeeded);
            CutCopyPasteHandler.DeleteNeeded += new EventHandler(CutCopyPasteHandler_DeleteNeeded);
            CutCopyPasteHandler.RegisterControl(this);
        }

        /// <summary>
        /// Unsubscribes from the shared handler events and deregisters on every call, including
        /// finalizer-driven ones, since the static events would otherwise keep this control
        /// referenced; only the component container is gated on disposing.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            CutCopyPasteHandler.CutNeeded -= new EventHandler(CutCopyPasteHandler_CutNeeded);
            CutCopyPasteHandler.CopyNeeded -= new EventHandler(CutCopyPasteHandler_CopyNeeded);
            CutCopyPasteHandler.PasteNeeded -= new EventHandler(CutCopyPasteHandler_PasteNeeded);
            CutCopyPasteHandler.DeleteNeeded -= new EventHandler(CutCopyPasteHandler_DeleteNeeded);
            CutCopyPasteHandler.DeregisterControl(this);
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the child controls and wires the tree events. LabelEdit allows in-place renaming,
        /// AllowDrop enables the drag handlers, and HideSelection is off so the selected node stays
        /// highlighted while focus is elsewhere, such as on the toolbar.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseMapLayersList));
            this.labelTitle = new System.Windows.Forms.Label();
            this.groupBoxTitle = new System.Windows.Forms.GroupBox();
            this.panelForTreeView = new System.Windows.Forms.Panel();
            this.treeViewLayers = new System.Windows.Forms.TreeView();
            this.contextMenuTreeViewLayers = new System.Windows.Forms.ContextMenu();
            this.menuItemNewGroup = new System.Windows.Forms.MenuItem();
            this.menuItemNewLayer = new System.Windows.Forms.MenuItem();
            this.menuItemEditLayer = new System.Windows.Forms.MenuItem();
            this.menuSeparator1 = new System.Windows.Forms.MenuItem();
            this.menuItemCut = new System.Windows.Forms.MenuItem();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemPaste = new System.Windows.Forms.MenuItem();
            this.menuSeparator2 = new System.Windows.Forms.MenuItem();
            this.menuItemRename = new System.Windows.Forms.MenuItem();
            this.menuItemRemove = new System.Windows.Forms.MenuItem();
            this.imageListLayerTreeView = new System.Windows.Forms.ImageList(this.components);
            this.toolBarLayersList = new System.Windows.Forms.ToolBar();
            this.toolBarButtonNewGroup = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonNewLayer = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonEditLayer = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRename = new System.Windows.Forms.ToolBarButton();
            this.separator1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonMoveUp = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonMoveDown = new System.Windows.Forms.ToolBarButton();
            this.separator2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonCut = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonCopy = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonPaste = new System.Windows.Forms.ToolBarButton();
            this.separator3 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRemove = new System.Windows.Forms.ToolBarButton();
            this.imageListToolbarButtons = new System.Windows.Forms.ImageList(this.components);
            this.panelForTreeView.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // groupBoxTitle
            // 
            resources.ApplyResources(this.groupBoxTitle, "groupBoxTitle");
            this.groupBoxTitle.Name = "groupBoxTitle";
            this.groupBoxTitle.TabStop = false;
            // 
            // panelForTreeView
            // 
            resources.ApplyResources(this.panelForTreeView, "panelForTreeView");
            this.panelForTreeView.Controls.Add(this.treeViewLayers);
            this.panelForTreeView.Controls.Add(this.toolBarLayersList);
            this.panelForTreeView.Name = "panelForTreeView";
            // 
            // treeViewLayers
            // 
            this.treeViewLayers.AllowDrop = true;
            resources.ApplyResources(this.treeViewLayers, "treeViewLayers");
            this.treeViewLayers.ContextMenu = this.contextMenuTreeViewLayers;
            this.treeViewLayers.HideSelection = false;
            this.treeViewLayers.ImageList = this.imageListLayerTreeView;
            this.treeViewLayers.ItemHeight = 16;
            this.treeViewLayers.LabelEdit = true;
            this.treeViewLayers.Name = "treeViewLayers";
            this.treeViewLayers.ShowRootLines = false;
            this.treeViewLayers.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewLayers_DragDrop);
            this.treeViewLayers.DragOver += new System.Windows.Forms.DragEventHandler(this.treeViewLayers_DragOver);
            this.treeViewLayers.Enter += new System.EventHandler(this.treeViewLayers_Enter);
            this.treeViewLayers.DoubleClick += new System.EventHandler(this.treeViewLayers_DoubleClick);
            this.treeViewLayers.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewLayers_AfterLabelEdit);
            this.treeViewLayers.DragLeave += new System.EventHandler(this.treeViewLayers_DragLeave);
            this.treeViewLayers.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewLayers_AfterSelect);
            this.treeViewLayers.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewLayers_BeforeLabelEdit);
            this.treeViewLayers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewLayers_KeyDown);
            this.treeViewLayers.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeViewLayers_ItemDrag);
            this.treeViewLayers.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewLayers_MouseDown);
            // 
            // contextMenuTreeViewLayers
            // 
            this.contextMenuTreeViewLayers.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemNewGroup,
            this.menuItemNewLayer,
            this.menuItemEditLayer,
            this.menuSeparator1,
            this.menuItemCut,
            this.menuItemCopy,
            this.menuItemPaste,
            this.menuSeparator2,
            this.menuItemRename,
            this.menuItemRemove});
            // 
            // menuItemNewGroup
            // 
            this.menuItemNewGroup.Index = 0;
            resources.ApplyResources(this.menuItemNewGroup, "menuItemNewGroup");
            this.menuItemNewGroup.Click += new System.EventHandler(this.menuItemNewGroup_Click);
            // 
            // menuItemNewLayer
            // 
            this.menuItemNewLayer.Index = 1;
            resources.ApplyResources(this.menuItemNewLayer, "menuItemNewLayer");
            this.menuItemNewLayer.Click += new System.EventHandler(this.menuItemNewLayer_Click);
            // 
            // menuItemEditLayer
            // 
            this.menuItemEditLayer.Index = 2;
            resources.ApplyResources(this.menuItemEditLayer, "menuItemEditLayer");
            this.menuItemEditLayer.Click += new System.EventHandler(this.menuItemEditLayer_Click);
            // 
            // menuSeparator1
            // 
            this.menuSeparator1.Index = 3;
            resources.ApplyResources(this.menuSeparator1, "menuSeparator1");
            // 
            // menuItemCut
            // 
            this.menuItemCut.Index = 4;
            resources.ApplyResources(this.menuItemCut, "menuItemCut");
            this.menuItemCut.Click += new System.EventHandler(this.menuItemCut_Click);
            // 
            // menuItemCopy
            // 
            this.menuItemCopy.Index = 5;
            resources.ApplyResources(this.menuItemCopy, "menuItemCopy");
            this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            // 
            // menuItemPaste
            // 
            this.menuItemPaste.Index = 6;
            resources.ApplyResources(this.menuItemPaste, "menuItemPaste");
            this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
            // 
            // menuSeparator2
            // 
            this.menuSeparator2.Index = 7;
            resources.ApplyResources(this.menuSeparator2, "menuSeparator2");
            // 
            // menuItemRename
            // 
            this.menuItemRename.Index = 8;
            resources.ApplyResources(this.menuItemRename, "menuItemRename");
            this.menuItemRename.Click += new System.EventHandler(this.menuItemRename_Click);
            // 
            // menuItemRemove
            // 
            this.menuItemRemove.Index = 9;
            resources.ApplyResources(this.menuItemRemove, "menuItemRemove");
            this.menuItemRemove.Click += new System.EventHandler(this.menuItemRemove_Click);
            // 
            // imageListLayerTreeView
            // 
            this.imageListLayerTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLayerTreeView.ImageStream")));
            this.imageListLayerTreeView.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLayerTreeView.Images.SetKeyName(0, "map.png");
            this.imageListLayerTreeView.Images.SetKeyName(1, "folder.png");
            this.imageListLayerTreeView.Images.SetKeyName(2, "layer.png");
            this.imageListLayerTreeView.Images.SetKeyName(3, "folder_disabled.png");
            this.imageListLayerTreeView.Images.SetKeyName(4, "layer_disabled.png");
            // 
            // toolBarLayersList
            // 
            resources.ApplyResources(this.toolBarLayersList, "toolBarLayersList");
            this.toolBarLayersList.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNewGroup,
            this.toolBarButtonNewLayer,
            this.toolBarButtonEditLayer,
            this.toolBarButtonRename,
            this.separator1,
            this.toolBarButtonMoveUp,
            this.toolBarButtonMoveDown,
            this.separator2,
            this.toolBarButtonCut,
            this.toolBarButtonCopy,
            this.toolBarButtonPaste,
            this.separator3,
            this.toolBarButtonRemove});
            this.toolBarLayersList.Divider = false;
            this.toolBarLayersList.ImageList = this.imageListToolbarButtons;
            this.toolBarLayersList.Name = "toolBarLayersList";
            this.toolBarLayersList.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarLayersList_ButtonClick);
            // 
            // toolBarButtonNewGroup
            // 
            resources.ApplyResources(this.toolBarButtonNewGroup, "toolBarButtonNewGroup");
            // 
            // toolBarButtonNewLayer
            // 
            resources.ApplyResources(this.toolBarButtonNewLayer, "toolBarButtonNewLayer");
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
            // toolBarButtonMoveUp
            // 
            resources.ApplyResources(this.toolBarButtonMoveUp, "toolBarButtonMoveUp");
            // 
            // toolBarButtonMoveDown
            // 
            resources.ApplyResources(this.toolBarButtonMoveDown, "toolBarButtonMoveDown");
            // 
            // separator2
            // 
            resources.ApplyResources(this.separator2, "separator2");
            // 
            // toolBarButtonCut
            // 
            resources.ApplyResources(this.toolBarButtonCut, "toolBarButtonCut");
            // 
            // toolBarButtonCopy
            // 
            resources.ApplyResources(this.toolBarButtonCopy, "toolBarButtonCopy");
            // 
            // toolBarButtonPaste
            // 
            resources.ApplyResources(this.toolBarButtonPaste, "toolBarButtonPaste");
            // 
            // separator3
            // 
            resources.ApplyResources(this.separator3, "separator3");
            // 
            // toolBarButtonRemove
            // 
            resources.ApplyResources(this.toolBarButtonRemove, "toolBarButtonRemove");
            // 
            // imageListToolbarButtons
            // 
            this.imageListToolbarButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolbarButtons.ImageStream")));
            this.imageListToolbarButtons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListToolbarButtons.Images.SetKeyName(0, "new_group.png");
            this.imageListToolbarButtons.Images.SetKeyName(1, "add_layer.png");
            this.imageListToolbarButtons.Images.SetKeyName(2, "edit_mode.png");
            this.imageListToolbarButtons.Images.SetKeyName(3, "rename.png");
            this.imageListToolbarButtons.Images.SetKeyName(4, "move_up.png");
            this.imageListToolbarButtons.Images.SetKeyName(5, "move_down.png");
            this.imageListToolbarButtons.Images.SetKeyName(6, "");
            this.imageListToolbarButtons.Images.SetKeyName(7, "duplicate.png");
            this.imageListToolbarButtons.Images.SetKeyName(8, "");
            this.imageListToolbarButtons.Images.SetKeyName(9, "remove.png");
            // 
            // BaseMapLayersList
            // 
            this.Controls.Add(this.panelForTreeView);
            this.Controls.Add(this.groupBoxTitle);
            this.Controls.Add(this.labelTitle);
            this.Name = "BaseMapLayersList";
            resources.ApplyResources(this, "$this");
            this.panelForTreeView.ResumeLayout(false);
            this.panelForTreeView.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public TreeView LayersTreeView
        {
            get
            {
                return this.treeViewLayers;
            }
        }

        /// <summary>
        /// The setter detaches from the previous map (its ModelChanged event, its group collection
        /// and each group's layer collection), stores the new value, attaches the same handlers to
        /// the new map, and rebuilds. A null value or a value with no Map just clears the
        /// subscriptions and leaves an empty tree.
        /// </summary>
        public MapDefInfo MapDefInfo
        {
            get
            {
                return this.mapDefInfo;
            }
            set
            {
                if (this.mapDefInfo != null &&
                    this.mapDefInfo.Map != null)
                {
                    // Unsubscribe from store changes
                    this.mapDefInfo.Map.ModelChanged -= new MapDefinitionChangedEventHandler(this.Map_ModelChanged);
                    this.mapDefInfo.Map.BaseMapLayerGroups.CollectionChanged -= new MDFCollectionChangedEventHandler(this.BaseMapLayerGroups_CollectionChanged);
                    foreach (MdfBaseMapLayerGroup group in this.mapDefInfo.Map.BaseMapLayerGroups)
                    {
                        group.BaseMapLayers.CollectionChanged -= new MDFCollectionChangedEventHandler(this.BaseMapLayers_CollectionChanged);
                    }
                }

                // Stored between the two subscription blocks so the first block still sees the old
                // map and the second sees the new one.
                this.mapDefInfo = value;

                if (this.mapDefInfo != null &&
                    this.mapDefInfo.Map != null)
                {
                    // Subscribe to store changes
                    this.mapDefInfo.Map.ModelChanged += new MapDefinitionChangedEventHandler(this.Map_ModelChanged);
                    this.mapDefInfo.Map.BaseMapLayerGroups.CollectionChanged += new MDFCollectionChangedEventHandler(this.BaseMapLayerGroups_CollectionChanged);
                    foreach (MdfBaseMapLayerGroup group in this.mapDefInfo.Map.BaseMapLayerGroups)
                    {
                        group.BaseMapLayers.CollectionChanged += new MDFCollectionChangedEventHandler(this.BaseMapLayers_CollectionChanged);
                    }
                }

                this.RebuildTreeView();
            }
        }

        /// <summary>
        /// Ends an in-progress label edit on the selected node; passing false keeps the typed text,
        /// which then goes through treeViewLayers_AfterLabelEdit. A selected node must exist.
        /// </summary>
        public void EndEditing()
        {
            this.treeViewLayers.SelectedNode.EndEdit(false);
        }

        #region Map Model Change Handling

        /// <summary>
        /// Keeps node labels in sync with model renames, including renames done or undone through
        /// SetPropertyCommand. Other property changes and other source types are ignored, and a
        /// source with no node in the tree is skipped.
        /// </summary>
        private void Map_ModelChanged(object pSource, MapDefinitionChangedEventArgs pArgs)
        {
            // Only name changes of base layers and base layer groups are reflected here
            if (pSource is MdfBaseMapLayer || pSource is MdfBaseMapLayerGroup)
            {
                if (pArgs.EventData is PropertyData)
                {
                    PropertyData data = pArgs.EventData as PropertyData;
                    if (data.PropertyName == "Name")
                    {
                        // The search starts from the root node, so the tree must already contain
                        // it.
                        TreeNode node = this.FindNode(this.treeViewLayers.Nodes[0], pSource);
                        if (node != null)
                        {
                            if (pSource is MdfBaseMapLayer)
                                node.Text = (pSource as MdfBaseMapLayer).Name;
                            else
                                node.Text = (pSource as MdfBaseMapLayerGroup).Name;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Any add, remove or reorder of layers inside a group redraws the whole tree rather than
        /// patching single nodes.
        /// </summary>
        private void BaseMapLayers_CollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            this.RebuildTreeView();
        }

        /// <summary>
        /// Rebuilds, then keeps per-group subscriptions in step with the group collection: an added
        /// group starts reporting its layer changes, a removed one stops. Other change kinds only
        /// rebuild.
        /// </summary>
        private void BaseMapLayerGroups_CollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            this.RebuildTreeView();

            MdfBaseMapLayerGroup group = pArgs.Element as MdfBaseMapLayerGroup;
            switch (pArgs.Change)
            {
            case MdfCollectionChange.Add:
                group.BaseMapLayers.CollectionChanged += new MDFCollectionChangedEventHandler(this.BaseMapLayers_CollectionChanged);
                break;
            case MdfCollectionChange.Remove:
                group.BaseMapLayers.CollectionChanged -= new MDFCollectionChangedEventHandler(this.BaseMapLayers_CollectionChanged);
                break;
            }
        }
        #endregion

        #region Treeview Handling

        /// <summary>
        /// Replaces every node with fresh ones built from the model. Before clearing it records the
        /// selected node and every visible node; afterwards it reopens the same branches and
        /// reselects the same model object by matching Tags, because the old node instances are
        /// discarded. With no MapDefInfo the tree is left empty.
        /// </summary>
        private void RebuildTreeView()
        {
            TreeNode selectedNode = this.treeViewLayers.SelectedNode;
            ArrayList visibleNodes = this.GetVisibleNodes();
            this.treeViewLayers.SuspendLayout();
            this.treeViewLayers.Nodes.Clear();
            // Used as the root label only when MapDefInfo is set but has no Map; otherwise it is
            // replaced by the localized title with counts.
            string rootName = "Base Layers";
            if (this.MapDefInfo != null)
            {
                if (this.MapDefInfo.Map != null)
                {
                    int groupCount = this.MapDefInfo.Map.BaseMapLayerGroups.Count;
                    int layerCount = 0;
                    foreach (MdfBaseMapLayerGroup group in this.MapDefInfo.Map.BaseMapLayerGroups)
                    {
                        layerCount += group.BaseMapLayers.Count;
                    }
                    rootName = LocalizedStrings.GetString("BaseMapLayerList.BaseLayers");
                    // Chooses singular or plural text per count. For 2 groups holding 1 layer in
                    // total, the group text is the plural format filled with "2" and the layer
                    // text is the singular string, and both are then placed into the combined
                    // count format appended to the title.
                    string groupCountText = (groupCount == 1) ? LocalizedStrings.GetString("BaseMapLayerList.GroupCountSingular") : string.Format(LocalizedStrings.GetString("BaseMapLayerList.GroupCounts"), groupCount.ToString());
                    string layerCountText = (layerCount == 1) ? LocalizedStrings.GetString("BaseMapLayerList.LayerCountSingular") : string.Format(LocalizedStrings.GetString("BaseMapLayerList.LayerCounts"), layerCount.ToString());
                    rootName += string.Format(LocalizedStrings.GetString("BaseMapLayerList.GroupLayerCounts"), groupCountText, layerCountText);
                }

                //Add root dummy node
                TreeNode root = new TreeNode(rootName, ImageIndexRoot, ImageIndexRoot);
                // A non-null Tag that is neither a group nor a layer, so type tests on Tag treat
                // the root as the root and calls on Tag do not meet null.
                root.Tag = new object();
                this.treeViewLayers.Nodes.Add(root);

                if (this.MapDefInfo.Map != null)
                {
                    // Group Nodes
                    if (this.MapDefInfo.Map.BaseMapLayerGroups != null)
                    {
                        foreach (MdfBaseMapLayerGroup group in this.MapDefInfo.Map.BaseMapLayerGroups)
                        {
                            //Add group node
                            TreeNode groupNode = new TreeNode(group.Name, ImageIndexGroup, ImageIndexGroup);
                            groupNode.Tag = group;
                            root.Nodes.Add(groupNode);

                            //Layer Nodes
                            foreach (MdfBaseMapLayer layer in group.BaseMapLayers)
                            {
                                TreeNode layerNode = new TreeNode(layer.Name, ImageIndexLayer, ImageIndexLayer);
                                layerNode.Tag = layer;
                                groupNode.Nodes.Add(layerNode);
                            }
                        }
                    }
                }

                // The root is always expanded so the groups show even when nothing was visible
                // before the rebuild.
                root.Expand();

                // EnsureVisible expands the ancestors of each previously visible object, which
                // restores the old expansion state. Objects removed from the model return null and
                // are skipped.
                foreach (TreeNode oldNode in visibleNodes)
                {
                    TreeNode newNode = this.FindNode(root, oldNode.Tag);
                    if (newNode != null)
                        newNode.EnsureVisible();
                }

                if (selectedNode != null)
                {
                    TreeNode newNode = this.FindNode(root, selectedNode.Tag);
                    if (newNode != null)
                    {
                        newNode.EnsureVisible();
                        this.treeViewLayers.SelectedNode = newNode;
                    }
                }

                // When nothing could be reselected, the first group is selected, or the root when
                // there are no groups, so later handlers that read SelectedNode find a node.
                if (this.treeViewLayers.SelectedNode == null)
                {
                    if (this.treeViewLayers.Nodes[0].Nodes.Count > 0)
                        this.treeViewLayers.SelectedNode = this.treeViewLayers.Nodes[0].Nodes[0];
                    else
                        this.treeViewLayers.SelectedNode = this.treeViewLayers.Nodes[0];
                }
            }

            // Re-marks the pending cut node, or unmarks a copied one, because the rebuild created
            // nodes with normal icons.
            this.GhostNodeToCopy(true);

            this.treeViewLayers.ResumeLayout();
        }

        /// <summary>
        /// Walks NextVisibleNode from the first root, which yields every node whose ancestors are
        /// all expanded, in display order. Returns an empty list for an empty tree.
        /// </summary>
        private ArrayList GetVisibleNodes()
        {
            // Take a record of which nodes are currently expanded
            ArrayList visibleNodes = new ArrayList();
            if (this.treeViewLayers.Nodes.Count > 0)
            {
                for (TreeNode node = this.treeViewLayers.Nodes[0]; node != null; node = node.NextVisibleNode)
                {
                    visibleNodes.Add(node);
                }
            }

            return visibleNodes;
        }

        /// <summary>
        /// Depth-first search below parentNode for the node whose Tag is the same reference as id.
        /// parentNode itself is not tested, and the first match in display order wins. Returns null
        /// when either argument is null or nothing matches.
        /// </summary>
        private TreeNode FindNode(TreeNode parentNode, object id)
        {
            TreeNode returnNode = null;

            if (parentNode != null && id != null)
            {
                foreach (TreeNode node in parentNode.Nodes)
                {
                    if (node.Tag == id)
                    {
                        returnNode = node;
                        break;
                    }

                    if (node.Nodes.Count > 0)
                    {
                        returnNode = this.FindNode(node, id);

                        if (returnNode != null)
                            break;
                    }
                }
            }

            return returnNode;
        }

        /// <summary>
        /// Only layer nodes open anything. The layer's resource ID is turned into a ResourceInfo
        /// through the site connection, and ResourceOpen is raised only when that resource exists;
        /// groups, the root and null are ignored.
        /// </summary>
        private void EditNode(TreeNode node)
        {
            if (node != null && node.Tag is MdfBaseMapLayer)
            {
                MdfBaseMapLayer layer = node.Tag as MdfBaseMapLayer;

                ResourceInfo ri = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(layer.LayerResourceID);
                if (ri != null && ri.Exists)
                {
                    this.ResourceOpen(this, new ResourceInfoEventArgs(ri, null));
                }
            }
        }

        #endregion // Treeview Handling

        #region Toolbar Button Handling

        /// <summary>
        /// Dispatches by button identity; separators match nothing. Any exception from a command is
        /// passed to the site explorer's error handler so it does not escape the event. Cut, copy
        /// and paste go through CutCopyPasteHandler, whose events this control handles.
        /// </summary>
        private void toolBarLayersList_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            try
            {
                if (e.Button == this.toolBarButtonNewGroup)
                    this.AddNewGroup();
                else if (e.Button == this.toolBarButtonNewLayer)
                    this.AddNewLayer();
                else if (e.Button == this.toolBarButtonRemove)
                    this.Remove();
                else if (e.Button == this.toolBarButtonMoveUp)
                    this.MoveUp();
                else if (e.Button == this.toolBarButtonMoveDown)
                    this.MoveDown();
                else if (e.Button == this.toolBarButtonEditLayer)
                    this.EditNode(this.treeViewLayers.SelectedNode);
                else if (e.Button == this.toolBarButtonRename)
                    this.RenameSelectedItem();
                else if (e.Button == this.toolBarButtonCut)
                    CutCopyPasteHandler.DoCutNeeded(this);
                else if (e.Button == this.toolBarButtonCopy)
                    CutCopyPasteHandler.DoCopyNeeded(this);
                else if (e.Button == this.toolBarButtonPaste)
                    CutCopyPasteHandler.DoPasteNeeded(this);
            }
            catch (Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(null, ex);
            }
        }

        #region Add/Remove

        /// <summary>
        /// Focuses the tree first so the rename started at the end belongs to it. The new group
        /// gets a unique name and a legend label equal to that name, and is added through an
        /// undoable command.
        /// </summary>
        private void AddNewGroup()
        {
            this.treeViewLayers.Focus();
            MdfBaseMapLayerGroup group = new MdfBaseMapLayerGroup(this.MapDefInfo.GetUniqueGroupName(LocalizedStrings.GetString("BaseMapLayersList.BaseLayerGroup")));
            group.LegendLabel = group.Name;
            CommandHandler.FindCommandHandler(this).AddCommand(new AddBaseGroupCommand(this.MapDefInfo.Map, group, LocalizedStrings.GetString("BaseMapLayersList.UndoAddNewGroup")));

            TreeNode rootNode = this.treeViewLayers.Nodes[0];
            rootNode.Expand();
            // The group's node has to exist here, right after the command was added; it comes from
            // the rebuild that the group collection change triggers.
            TreeNode node = this.FindNode(rootNode, group);
            node.EnsureVisible();
            this.treeViewLayers.SelectedNode = node;
            if (this.treeViewLayers.SelectedNode != null)
                this.treeViewLayers.SelectedNode.BeginEdit();
        }

        /// <summary>
        /// Resolves the selection to the group it belongs to: a layer yields its parent, a group or
        /// the root yields itself, no selection yields null.
        /// </summary>
        private TreeNode GetCurrentGroupNode()
        {
            TreeNode node = this.treeViewLayers.SelectedNode;
            if (node != null && node.Tag is MdfBaseMapLayer)
                node = node.Parent;
            return node;
        }

        /// <summary>
        /// Asks the user for a layer resource, then inserts it at the top of the current group and
        /// selects the new node. Nothing happens when there is no selection or the browse is
        /// cancelled.
        /// </summary>
        private void AddNewLayer()
        {
            string resourceID = null;
            string name;

            TreeNode node = this.GetCurrentGroupNode();
            if (node != null && LayerList.BrowseLayerResource(ref resourceID, out name))
            {
                // Look for the matching MdfBaseMapLayerGroup
                MdfBaseMapLayerGroup group = null;
                // The model group is found by comparing names with the node's label, not by the
                // node's Tag; if no group has that name, group stays null.
                foreach (MdfBaseMapLayerGroup g in this.mapDefInfo.Map.BaseMapLayerGroups)
                {
                    if (g.Name == node.Text)
                    {
                        group = g;
                        break;
                    }
                }

                this.treeViewLayers.Focus();

                // Position 0 places the new layer first in the group.
                MdfBaseMapLayer layer = this.AddNewLayer(group, name, resourceID, 0);

                TreeNode rootNode = this.treeViewLayers.Nodes[0];
                TreeNode layerNode = this.FindNode(rootNode, layer);
                layerNode.EnsureVisible();
                this.treeViewLayers.SelectedNode = layerNode;
            }
        }

        /// <summary>
        /// Shared by the browse, drag-and-drop and layer copy paths. The name is made unique across
        /// the map, the layer is shown in the legend with its name as label, and it is inserted at
        /// position through an undoable command. The new layer is returned so the caller can find
        /// and select its node.
        /// </summary>
        private MdfBaseMapLayer AddNewLayer(MdfBaseMapLayerGroup group, string name, string resource, int position)
        {
            string layerName = this.MapDefInfo.GetUniqueLayerName(name);
            MdfBaseMapLayer layer = new MdfBaseMapLayer(layerName, resource);
            layer.ShowInLegend = true;
            layer.LegendLabel = layer.Name;
            CommandHandler.FindCommandHandler(this).AddCommand(new AddBaseLayerCommand(this.MapDefInfo.Map, group, layer, position, LocalizedStrings.GetString("BaseMapLayersList.UndoAddBaseLayer")));
            return layer;
        }

        /// <summary>
        /// Uses exact type checks on the selected node's Tag. A layer is removed from its parent
        /// group and a group from the map; the root matches neither and removes nothing. Any
        /// pending cut or copy is dropped afterwards because it may have referred to what was just
        /// removed.
        /// </summary>
        private void Remove()
        {
            TreeNode node = this.treeViewLayers.SelectedNode;
            if (node.Tag.GetType() == typeof(MdfBaseMapLayer))
            {
                CommandHandler.FindCommandHandler(this).AddCommand(new RemoveBaseLayerCommand(node.Parent.Tag as MdfBaseMapLayerGroup, node.Tag as MdfBaseMapLayer, LocalizedStrings.GetString("BaseMapLayersList.UndoRemoveLayer")));
            }
            else if (node.Tag.GetType() == typeof(MdfBaseMapLayerGroup))
            {
                CommandHandler.FindCommandHandler(this).AddCommand(new RemoveBaseGroupCommand(this.mapDefInfo.Map, node.Tag as MdfBaseMapLayerGroup, LocalizedStrings.GetString("BaseMapLayersList.UndoRemoveGroup")));
            }

            this.ClearCopying();
            this.UpdateCutCopyPasteStatus();
        }

        #endregion // Add/Remove

        #region Move Up/Down

        /// <summary>
        /// Moves the selected group or layer one place up through an undoable command. No range
        /// check is made here; UpdateUI enables the button only when CanMoveGroupUp or
        /// CanMoveLayerUp allows it.
        /// </summary>
        private void MoveUp()
        {
            TreeNode node = this.treeViewLayers.SelectedNode;
            if (node.Tag is MdfBaseMapLayerGroup)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(new MoveGroupCommand(node.Tag as MdfBaseMapLayerGroup, mapDefInfo.Map, -1
                                                                                        , LocalizedStrings.GetString("BaseMapLayersList.UndoMoveGroupUp")));
                // node.Tag is still the model object after the rebuild, so it is used to find and
                // reselect the node that replaced the old one.
                TreeNode newNode = this.FindNode(this.treeViewLayers.Nodes[0], node.Tag);
                if (newNode != null)
                    this.treeViewLayers.SelectedNode = newNode;
            }
            else
            {
                CommandHandler.FindCommandHandler(this).AddCommand(new MoveLayerCommand(node.Tag as MdfBaseMapLayer, node.Parent.Tag as MdfBaseMapLayerGroup, mapDefInfo.Map, -1
                                                                                        , LocalizedStrings.GetString("BaseMapLayersList.UndoMoveLayerUp")));
                TreeNode newNode = this.FindNode(this.treeViewLayers.Nodes[0], node.Tag);
                if (newNode != null)
                    this.treeViewLayers.SelectedNode = newNode;
            }
        }

        /// <summary>
        /// Mirror of MoveUp with an offset of +1; the button is enabled only when CanMoveGroupDown
        /// or CanMoveLayerDown allows it.
        /// </summary>
        private void MoveDown()
        {
            TreeNode node = this.treeViewLayers.SelectedNode;
            if (node.Tag is MdfBaseMapLayerGroup)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(new MoveGroupCommand(node.Tag as MdfBaseMapLayerGroup, mapDefInfo.Map, 1
                                                                                        , LocalizedStrings.GetString("BaseMapLayersList.UndoMoveGroupDown")));
                TreeNode newNode = this.FindNode(this.treeViewLayers.Nodes[0], node.Tag);
                if (newNode != null)
                    this.treeViewLayers.SelectedNode = newNode;
            }
            else
            {
                CommandHandler.FindCommandHandler(this).AddCommand(new MoveLayerCommand(node.Tag as MdfBaseMapLayer, node.Parent.Tag as MdfBaseMapLayerGroup, mapDefInfo.Map, 1
                                                                                        , LocalizedStrings.GetString("BaseMapLayersList.UndoMoveLayerDown")));
                TreeNode newNode = this.FindNode(this.treeViewLayers.Nodes[0], node.Tag);
                if (newNode != null)
                    this.treeViewLayers.SelectedNode = newNode;
            }
        }
        #endregion // Move Up/Down

        #endregion // Toolbar Buttons

        #region Movement Command

        /// <summary>
        /// Undoable reorder of a group within the map's group list by a signed offset. Execute and
        /// Undo both read the group's current index, so Undo expects the list to be in the state
        /// Execute left it.
        /// </summary>
        private class MoveGroupCommand : Command.Command
        {
            private MdfBaseMapLayerGroup group;
            private MdfMapDefinition mapDef;
            int offset;

            public MoveGroupCommand(MdfBaseMapLayerGroup group, MdfMapDefinition mapDef, int offset, string desc) : base(desc)
            {
                this.group = group;
                this.mapDef = mapDef;
                this.offset = offset;
            }

            /// <summary>
            /// Example with groups [A, B, C] and offset -1 for B: index 1, removal gives [A, C],
            /// insertion at 0 gives [B, A, C]. The target index must stay inside the list.
            /// </summary>
            public override void Execute()
            {
                base.Execute ();

                int index = this.mapDef.BaseMapLayerGroups.IndexOf(this.group);
                this.mapDef.BaseMapLayerGroups.Remove(this.group);
                this.mapDef.BaseMapLayerGroups.Insert(index+offset, this.group);
            }

            /// <summary>
            /// Reverses the shift from the current index: continuing the example, B is at 0,
            /// removal gives [A, C], insertion at 0 - (-1) = 1 restores [A, B, C].
            /// </summary>
            public override void Undo()
            {
                base.Undo ();

                int index = this.mapDef.BaseMapLayerGroups.IndexOf(this.group);
                this.mapDef.BaseMapLayerGroups.Remove(this.group);
                this.mapDef.BaseMapLayerGroups.Insert(index-offset, this.group);
            }
        }

        // Implements the ability to undo/redo a layer movement
        private class MoveLayerCommand : Command.Command
        {
            private MdfBaseMapLayer layer;
            private MdfBaseMapLayerGroup group;
            private MdfMapDefinition mapDef;
            private int offset;

            /// <summary>
            /// Filled in by Execute: the group the layer ended up in and its index before the move,
            /// which is all Undo needs. Undo therefore only works after Execute.
            /// </summary>
            private MdfBaseMapLayerGroup movedToGroup;
            private int saveIndex;
            
            public MoveLayerCommand(MdfBaseMapLayer layer, MdfBaseMapLayerGroup group, MdfMapDefinition mapDef, int offset, string desc) : base(desc)
            {
                this.layer = layer;
                this.group = group;
                this.mapDef = mapDef;
                this.offset = offset;
            }

            /// <summary>
            /// Moves a layer one step within its group, or across into a neighbouring group when it
            /// is already at the edge. The index is saved before removal, and the edge checks use
            /// the count after removal.
            /// </summary>
            public override void Execute()
            {
                base.Execute ();

                // Example: group [L1, L2, L3], move L3 down. saveIndex is 2 and after removal the
                // count is 2, so the second branch applies and L3 becomes the first layer of the
                // next group. Moving L1 up instead makes it the last layer of the previous group.
                this.saveIndex = this.group.BaseMapLayers.IndexOf(this.layer);
                this.group.BaseMapLayers.Remove(this.layer);
                if (this.offset == -1 && this.saveIndex == 0)
                {
                    // Move to the last position in the previous group
                    this.movedToGroup = this.mapDef.BaseMapLayerGroups[this.mapDef.BaseMapLayerGroups.IndexOf(this.group)-1] as MdfBaseMapLayerGroup;
                    this.movedToGroup.BaseMapLayers.Add(this.layer);
                }
                else if (this.offset == 1 && this.saveIndex == this.group.BaseMapLayers.Count)
                {
                    // Move to the first position in the next group
                    this.movedToGroup = this.mapDef.BaseMapLayerGroups[this.mapDef.BaseMapLayerGroups.IndexOf(this.group)+1] as MdfBaseMapLayerGroup;
                    this.movedToGroup.BaseMapLayers.Insert(0, this.layer);
                }
                else
                {
                    this.movedToGroup = this.group;
                    this.group.BaseMapLayers.Insert(this.saveIndex+this.offset, this.layer);
                }
            }

            /// <summary>
            /// Takes the layer out of whichever group Execute put it in and reinserts it at its old
            /// index in its original group.
            /// </summary>
            public override void Undo()
            {
                base.Undo ();

                this.movedToGroup.BaseMapLayers.Remove(this.layer);
                this.group.BaseMapLayers.Insert(this.saveIndex, this.layer);
            }
        }

        #endregion // Movement Command

        #region Move Logic

        /// <summary>
        /// True when there are at least two groups and this group is not the first one.
        /// </summary>
        private bool CanMoveGroupUp(MdfBaseMapLayerGroup group)
        {
            return this.mapDefInfo.Map.BaseMapLayerGroups.Count > 1 && (this.mapDefInfo.Map.BaseMapLayerGroups[0] != group);
        }

        private bool CanMoveGroupDown(MdfBaseMapLayerGroup group)
        {
            int count = this.mapDefInfo.Map.BaseMapLayerGroups.Count;
            return count > 1 && (this.mapDefInfo.Map.BaseMapLayerGroups[count-1] != group);
        }

        /// <summary>
        /// A layer can go up while it is not first in its group. When it is first, it can still go
        /// up into the previous group, which exists exactly when the group itself could move up.
        /// For a group holding only [L], the first test fails and the answer depends on the group.
        /// </summary>
        private bool CanMoveLayerUp(MdfBaseMapLayer layer, MdfBaseMapLayerGroup group)
        {
            // Check if this is not the first layer in the group, or we can move the group up
            return (group.BaseMapLayers.Count > 1 && group.BaseMapLayers[0] != layer) || this.CanMoveGroupUp(group);
        }

        /// <summary>
        /// Example: group [L1, L2] that is last in the map. For L1 the count is 2 and L1 is not
        /// last, so true; for L2 the first test fails and the group cannot move down, so false.
        /// </summary>
        private bool CanMoveLayerDown(MdfBaseMapLayer layer, MdfBaseMapLayerGroup group)
        {
            int count = group.BaseMapLayers.Count;
            // Check if this is not the last layer in the group, or we can move the group down
            return (count > 1 && group.BaseMapLayers[count-1] != layer) || this.CanMoveGroupDown(group);
        }
        #endregion // Move Logic

        #region UI Handling

        /// <summary>
        /// Sets menu and toolbar availability from the kind of node selected: a group allows new
        /// layer, rename, remove and moves; a layer allows edit, rename, remove and moves; anything
        /// else, in practice the root, allows only new group. Move up and down exist only on the
        /// toolbar. A selected node is required.
        /// </summary>
        private void UpdateUI()
        {
            TreeNode node = this.treeViewLayers.SelectedNode;

            if (node.Tag is MdfBaseMapLayerGroup)
            {
                MdfBaseMapLayerGroup group = node.Tag as MdfBaseMapLayerGroup;
                this.menuItemNewGroup.Enabled = this.toolBarButtonNewGroup.Enabled = false;
                this.menuItemNewLayer.Enabled = this.toolBarButtonNewLayer.Enabled = true;
                this.menuItemRemove.Enabled = this.toolBarButtonRemove.Enabled = true;
                this.menuItemEditLayer.Enabled = this.toolBarButtonEditLayer.Enabled = false;
                this.toolBarButtonMoveDown.Enabled = this.CanMoveGroupDown(group);
                this.toolBarButtonMoveUp.Enabled = this.CanMoveGroupUp(group);
                this.menuItemRename.Enabled = this.toolBarButtonRename.Enabled = true;
            }
            else if (node.Tag is MdfBaseMapLayer)
            {
                MdfBaseMapLayer layer = node.Tag as MdfBaseMapLayer;
                MdfBaseMapLayerGroup group = node.Parent.Tag as MdfBaseMapLayerGroup;
                this.menuItemNewGroup.Enabled = this.toolBarButtonNewGroup.Enabled = false;
                this.menuItemNewLayer.Enabled = this.toolBarButtonNewLayer.Enabled = false;
                this.menuItemRemove.Enabled = this.toolBarButtonRemove.Enabled = true;
                this.menuItemEditLayer.Enabled = this.toolBarButtonEditLayer.Enabled = true;
                this.toolBarButtonMoveDown.Enabled = this.CanMoveLayerDown(layer, group);
                this.toolBarButtonMoveUp.Enabled = this.CanMoveLayerUp(layer, group);
                this.menuItemRename.Enabled = this.toolBarButtonRename.Enabled = true;
            }
            else
            {
                //Probably over root node
                this.menuItemNewGroup.Enabled = this.toolBarButtonNewGroup.Enabled = true;
                this.menuItemNewLayer.Enabled = this.toolBarButtonNewLayer.Enabled = false;
                this.menuItemRemove.Enabled = this.toolBarButtonRemove.Enabled = false;
                this.menuItemEditLayer.Enabled = this.toolBarButtonEditLayer.Enabled = false;
                this.toolBarButtonMoveDown.Enabled = false;
                this.toolBarButtonMoveUp.Enabled = false;
                this.menuItemRename.Enabled = this.toolBarButtonRename.Enabled = false;
            }

            // Cut, copy, paste and delete depend on pending copy state as well as the selection,
            // so they are computed separately.
            this.UpdateCutCopyPasteStatus();
        }

        #region Event Handlers
        /// <summary>
        /// The only place UpdateUI runs besides explicit calls, so availability follows the
        /// selection.
        /// </summary>
        private void treeViewLayers_AfterSelect(object sender, TreeViewEventArgs e)
        {
            //PERF: Only need to update UI when it's the selection changes
            this.UpdateUI();
        }

        private void treeViewLayers_DoubleClick(object sender, EventArgs e)
        {
            TreeNode node = this.treeViewLayers.SelectedNode;
            this.EditNode(node);
        }

        /// <summary>
        /// Only unmodified keys with a selection are handled. F2 starts a rename; Enter toggles
        /// expansion on the root or a group and opens a layer for editing, but not while its label
        /// is being edited, so Enter can still commit the rename.
        /// </summary>
        private void treeViewLayers_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == 0 && this.treeViewLayers.SelectedNode != null)
            {
                switch (e.KeyCode)
                {
                    case Keys.F2:
                        this.RenameSelectedItem();
                        return;

                    case Keys.Enter:
                        TreeNode node = this.treeViewLayers.SelectedNode;

                        if (this.IsRoot(node) || node.Tag is MdfBaseMapLayerGroup)
                        {
                            //If it's a root or group, toggle the expansion state
                            if (node.IsExpanded)
                                node.Collapse();
                            else
                                node.Expand();
                            return;
                        }
                        else if (!node.IsEditing)
                        {
                            EditNode(node);
                            return;
                        }
                        break;
                }
            }
        }

        private void menuItemEditLayer_Click(object sender, EventArgs e)
        {
            TreeNode node = this.treeViewLayers.SelectedNode;
            this.EditNode(node);
        }

        /// <summary>
        /// The root is always Nodes[0], so this needs a non-empty tree.
        /// </summary>
        private bool IsRoot(TreeNode node)
        {
            return (node == treeViewLayers.Nodes[0]);
        }

        /// <summary>
        /// Renaming is allowed only for the selected group or layer; the root's label is generated,
        /// and edits on any other node are refused. Setting editingLayerName disables cut, copy,
        /// paste and delete until the edit ends.
        /// </summary>
        private void treeViewLayers_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (this.IsRoot(e.Node) || e.Node != this.treeViewLayers.SelectedNode)
            {
                e.CancelEdit = true;
            }
            else
            {
                this.editingLayerName = true;
            }
            UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// Applies a rename through an undoable SetPropertyCommand after validation; the node's
        /// label is then updated by Map_ModelChanged. A refused or empty name cancels the edit,
        /// which makes the tree keep the old label.
        /// </summary>
        private void treeViewLayers_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            this.editingLayerName = false;
            try
            {
                // The label is null when the edit ends without a change, and an empty name is
                // refused.
                if (e.Label == null || e.Label.Length == 0)
                {
                    e.CancelEdit = true;
                }
                else
                {
                    // Drops a pending cut or copy when the edited node's label matches the copied
                    // node's label, which covers renaming the copied node itself.
                    if (nodeToCopy != null && 
                        e.Node.Text == nodeToCopy.Text)
                        ClearCopying();

                    if (e.Node.Tag is MdfBaseMapLayerGroup)
                    {
                        MdfBaseMapLayerGroup group = e.Node.Tag as MdfBaseMapLayerGroup;
                        // The map decides whether the new name is acceptable, given the old one,
                        // before any command is added.
                        if (this.mapDefInfo.ValidateGroupNameChange(group.Name, e.Label))
                        {
                            CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(group, "Name", e.Label, LocalizedStrings.GetString("BaseMapLayersList.UndoRenameGroup")));
                        }
                        else
                        {
                            e.CancelEdit = true;
                        }
                    }
                    else if (e.Node.Tag is MdfBaseMapLayer)
                    {
                        MdfBaseMapLayer layer = e.Node.Tag as MdfBaseMapLayer;
                        if (this.mapDefInfo.ValidateLayerNameChange(layer.Name, e.Label))
                        {
                            CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(layer, "Name", e.Label, LocalizedStrings.GetString("BaseMapLayersList.UndoRenameLayer")));
                        }
                        else
                        {
                            e.CancelEdit = true;
                        }
                    }
                    // Reselects the edited node so UpdateUI runs for it again.
                    this.treeViewLayers.SelectedNode = e.Node;
                }
            }
            finally
            {
                // Runs even when the command throws, so cut/copy/paste are never left disabled by
                // the editing flag.
                this.editingLayerName = false;
                UpdateCutCopyPasteStatus();
            }
        }

        /// <summary>
        /// Starts a label edit on the selection; BeforeLabelEdit then refuses it for the root.
        /// </summary>
        private void RenameSelectedItem()
        {
            if (this.treeViewLayers.SelectedNode != null)
            {
                this.treeViewLayers.SelectedNode.BeginEdit();
            }
        }

        #endregion //Event Handlers

        #endregion // UI Handling

        #region Cut/Copy/Paste/Delete Handling

        /// <summary>
        /// Swaps a group or layer icon between its normal and ghosted image, setting both the
        /// normal and selected image so the mark stays while the node is selected. Nodes with any
        /// other image, such as the root, are left alone, and ghosting an already ghosted node
        /// changes nothing.
        /// </summary>
        private void GhostNode(TreeNode n, bool toGhost)
        {
            if (toGhost)
            {
                if (n.ImageIndex == ImageIndexGroup)
                {
                    n.ImageIndex = n.SelectedImageIndex = ImageIndexGhostGroup;
                }
                else if (n.ImageIndex == ImageIndexLayer)
                {
                    n.ImageIndex = n.SelectedImageIndex = ImageIndexGhostLayer;
                }
            }
            else
            {
                if (n.ImageIndex == ImageIndexGhostGroup)
                {
                    n.ImageIndex = n.SelectedImageIndex = ImageIndexGroup;
                }
                else if (n.ImageIndex == ImageIndexGhostLayer)
                {
                    n.ImageIndex = n.SelectedImageIndex = ImageIndexLayer;
                }
            }
        }

        /// <summary>
        /// Only a cut ghosts its node; for a plain copy sourceFolder is null, so the node is set
        /// back to normal even when asked to ghost.
        /// </summary>
        private void GhostNodeToCopy(bool toGhost)
        {
            if (this.nodeToCopy != null)
            {
                if (this.sourceFolder != null)
                {
                    GhostNode(this.nodeToCopy, toGhost);
                }
                else
                {
                    GhostNode(this.nodeToCopy, false);
                }
            }
        }

        #region Create Copy of Nodes

        /// <summary>
        /// Adds a copy of a group at position among the map's groups, with unique names for the
        /// group and each copied layer, and returns a node tagged with the new group. That node is
        /// not added to the tree; callers use its Tag to find the real node built by the rebuild.
        /// </summary>
        private TreeNode CreateCopyOfGroupNode(TreeNode origGroupNode, int position)
        {
            TreeNode groupNode = new TreeNode(this.MapDefInfo.GetUniqueGroupName(origGroupNode.Text), ImageIndexGroup, ImageIndexGroup);

            MdfBaseMapLayerGroup origGroup = origGroupNode.Tag as MdfBaseMapLayerGroup;
            MdfBaseMapLayerGroup groupCopy = origGroup.Clone() as MdfBaseMapLayerGroup;
            groupCopy.Name = groupNode.Text;
            groupNode.Tag = groupCopy;

            // The clone's layer list is emptied so every layer comes back through its own
            // AddBaseLayerCommand below, with a unique name.
            groupCopy.BaseMapLayers.Clear();

            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            commandHandler.AddCommand(new AddBaseGroupCommand(this.mapDefInfo.Map, groupCopy, position, LocalizedStrings.GetString("BaseMapLayersList.UndoCopyBaseGroup")));

            // A composite is started only when none is open, so the layer additions are grouped
            // under one undo description.
            if (!commandHandler.BuildingCompositeCommand)
            {
                commandHandler.StartCompositeCommand(LocalizedStrings.GetString("BaseMapLayersList.UndoCopyBaseGroup"));
            }

            foreach (TreeNode origLayerNode in origGroupNode.Nodes)
            {
                MdfBaseMapLayer origLayer = origLayerNode.Tag as MdfBaseMapLayer;
                MdfBaseMapLayer layerCopy = origLayer.Clone() as MdfBaseMapLayer;
                layerCopy.Name = this.MapDefInfo.GetUniqueLayerName(origLayer.Name);
                // Each copy goes to the index its original had, so the copied group keeps the same
                // layer order.
                commandHandler.AddCommand(new AddBaseLayerCommand(this.mapDefInfo.Map, groupCopy, layerCopy, origLayerNode.Index, LocalizedStrings.GetString("BaseMapLayersList.UndoCopyBaseGroup")));
            }

            if (commandHandler.BuildingCompositeCommand)
            {
                commandHandler.EndCompositeCommand();
            }

            // The composite open at this point is ended whichever caller started it.
            return groupNode;
        }

        #endregion

        #region Get Source Object

        /// <summary>
        /// A drop with the Copy effect asks for a cloned layer; any other effect returns the
        /// dragged layer itself.
        /// </summary>
        private MdfBaseMapLayer GetDraggedLayer(DragEventArgs e)
        {
            return this.GetLayer(e.Data, e.Effect == DragDropEffects.Copy);
        }

        /// <summary>
        /// Reads the layer stored under "BaseLayer". With copy set, the result is a clone given a
        /// name unique in the map; otherwise it is the same object that was dragged or copied.
        /// Returns null when the data holds no base layer.
        /// </summary>
        private MdfBaseMapLayer GetLayer( IDataObject data, bool copy )
        {
            MdfBaseMapLayer layer = null;

            if (DragUtil.ContainsBaseLayer(data))
            {
                object o = data.GetData("BaseLayer");
                layer = (MdfBaseMapLayer)o;

                if (copy)
                {
                    // Clone the layer
                    layer = layer.Clone() as MdfBaseMapLayer;
                    layer.Name = this.MapDefInfo.GetUniqueLayerName(layer.Name);
                }
            }

            return layer;
        }

        /// <summary>
        /// Same as GetLayer for groups stored under "BaseGroup", cloning and renaming only when
        /// copy is set.
        /// </summary>
        private MdfBaseMapLayerGroup GetGroup( IDataObject data, bool copy )
        {
            MdfBaseMapLayerGroup group = null;

            if (DragUtil.ContainsBaseGroup(data))
            {
                object o = data.GetData("BaseGroup");
                group = o as MdfBaseMapLayerGroup;

                if (copy)
                {
                    // Clone the group
                    group = group.Clone() as MdfBaseMapLayerGroup;
                    group.Name = this.MapDefInfo.GetUniqueGroupName(group.Name);
                }
            }

            return group;
        }

        #endregion

        #region Drag and Drop Logic

        /// <summary>
        /// Called on each DragOver. While the pointer stays on the same collapsed node that has
        /// children, the node expands once more than 1000 ms have passed since the pointer arrived.
        /// Any other case, including arriving at a new node, restarts the timer with node as the
        /// new target.
        /// </summary>
        private void ProcessNodeExpansion(TreeNode node)
        {
            if (node != null && !node.IsExpanded && node.Nodes.Count > 0 && node == this.prevNode)
            {
                TimeSpan delta = DateTime.Now.Subtract(this.hoverStart);
                if (delta.TotalMilliseconds > 1000)
                    node.Expand();
            }
            else
            {
                this.prevNode = node;
                this.hoverStart = DateTime.Now;
            }
        }

        #region Drop Validations

        /// <summary>
        /// Called repeatedly while something is dragged over the tree: it handles auto-expansion,
        /// highlighting and edge scrolling, then picks the drop effect from the kind of data, which
        /// treeViewLayers_DragDrop later reads.
        /// </summary>
        private void treeViewLayers_DragOver(object sender, DragEventArgs e)
        {
            // Drag events give screen coordinates, so they are converted before hit testing;
            // GetNodeAt returns null over empty space.
            Point treeViewPos = this.treeViewLayers.PointToClient( new Point(e.X, e.Y) );
            TreeNode node = this.treeViewLayers.GetNodeAt(treeViewPos);

            this.ProcessNodeExpansion(node);
            this.HighlightNode(node);

            // Within 5 pixels of the top or bottom edge, the neighbouring visible node is brought
            // into view, which scrolls the tree during a drag.
            if (treeViewPos.Y <= 5)
            {
                //Cursor is close to the top, scroll the treeview if possible
                if (node != null && node.PrevVisibleNode != null)
                    node.PrevVisibleNode.EnsureVisible();
            }
            if (treeViewPos.Y >= (this.treeViewLayers.ClientSize.Height-5))
            {
                //Cursor is close to the bottom, scroll the treeview if possible
                if (node != null && node.NextVisibleNode != null)
                    node.NextVisibleNode.EnsureVisible();
            }

            // Layer resources from outside get Link and may be dropped anywhere, including empty
            // space. Base groups get Move or Copy anywhere; base layers only over a group or layer
            // node.
            if (DragUtil.ContainsLayerResources(e.Data))
            {
                e.Effect = DragDropEffects.Link;
            }
            else if (DragUtil.IsDraggedBaseGroup(e))
            {
                e.Data.GetData("BaseGroup");
                // Bit 8 of KeyState is the Ctrl key: held down, the drop copies; otherwise it
                // moves.
                if ((e.KeyState & 8) == 0)
                    e.Effect = DragDropEffects.Move;
                else
                    e.Effect = DragDropEffects.Copy;
            }
            else if (DragUtil.IsDraggedBaseLayer(e))
            {
                if (node != null && (node.Tag is MdfBaseMapLayerGroup || node.Tag is MdfBaseMapLayer))
                {
                    if ((e.KeyState & 8) == 0)
                        e.Effect = DragDropEffects.Move;
                    else
                        e.Effect = DragDropEffects.Copy;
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

        #endregion // Drop Validations

        #region Drop Handling

        /// <summary>
        /// Handles the three kinds of data accepted by DragOver: external layer resources, a
        /// dragged group, and a dragged layer. Every change goes through undoable commands, and the
        /// affected node is reselected by Tag afterwards.
        /// </summary>
        private void treeViewLayers_DragDrop(object sender, DragEventArgs e)
        {
            // A pending cut or copy is dropped first, since its node may be moved or replaced by
            // this drop.
            this.ClearCopying();

            this.treeViewLayers.Focus();

            TreeNode hitNode = this.treeViewLayers.GetNodeAt( this.treeViewLayers.PointToClient(new Point(e.X, e.Y) ) );

            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);

            if (DragUtil.ContainsLayerResources(e.Data))
            {
                MdfBaseMapLayerGroup group = null;
                int position = 0;
                // Picks the target group for dropped resources: over empty space or the root, the
                // last group, or a new group when the map has none (in which case a composite is
                // opened for the layers); over a group, that group; over a layer, its group.
                if (hitNode == null || this.IsRoot(hitNode))
                {
                    //In between groups and/or last layer under root node
                    int position2 = this.MapDefInfo.Map.BaseMapLayerGroups.Count;
                    if (position2 == 0)
                    {
                        group = new MdfBaseMapLayerGroup(this.MapDefInfo.GetUniqueGroupName(LocalizedStrings.GetString("BaseMapLayersList.BaseLayerGroup")));
                        commandHandler.AddCommand(new AddBaseGroupCommand(this.MapDefInfo.Map, group, LocalizedStrings.GetString("BaseMapLayersList.UndoAddNewGroup")));
                        commandHandler.StartCompositeCommand(LocalizedStrings.GetString("BaseMapLayersList.UndoAddLayers"));
                    }
                    else
                    {
                        group = this.MapDefInfo.Map.BaseMapLayerGroups[position2-1] as MdfBaseMapLayerGroup;
                    }
                }
                else if (hitNode.Tag is MdfBaseMapLayerGroup)
                {
                    //Last layer under the hit node
                    group = hitNode.Tag as MdfBaseMapLayerGroup;
                }
                else if (hitNode.Tag is MdfBaseMapLayer)
                {
                    //At exact position of the hit node.
                    group = hitNode.Parent.Tag as MdfBaseMapLayerGroup;
                    // Over a layer, the new layers are inserted at that layer's index, before it;
                    // in the other cases position stays 0, the top of the group.
                    position = hitNode.Index;
                }

                SiteExplorer.TransferData data = (SiteExplorer.TransferData)e.Data.GetData("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData");
                int resourceCount = data.transferResources.Count;

                MdfBaseMapLayer layer = null;
                for (int i = 0; i < resourceCount; i++)
                {
                    // A composite is opened only from the second resource on, so a single dropped
                    // resource is one ordinary command.
                    if (i == 1 && !commandHandler.BuildingCompositeCommand)
                        commandHandler.StartCompositeCommand(LocalizedStrings.GetString("BaseMapLayersList.UndoAddLayers"));

                    ResourceInfo ri = (ResourceInfo)data.transferResources[i];
                    // Every resource is inserted at the same position, so each pushes the previous
                    // ones down: dropping [R1, R2] at position 0 yields R2 above R1. layer ends up
                    // as the last one added, which is the one selected below.
                    layer = this.AddNewLayer(group, ri.Name, ri.ToString(), position);
                }

                if (commandHandler.BuildingCompositeCommand)
                    commandHandler.EndCompositeCommand();

                // Select the last layer
                TreeNode newNode = this.FindNode(this.treeViewLayers.Nodes[0], layer);
                this.treeViewLayers.SelectedNode = newNode;
            }
            else if (DragUtil.IsDraggedBaseGroup(e))
            {
                // Target index for a dropped group: empty space appends at the end, the root puts
                // it first, a group puts it right after that group, and a layer puts it right
                // after the layer's parent group.
                int position = 0;
                if (hitNode == null)
                {
                    position = this.MapDefInfo.Map.BaseMapLayerGroups.Count;
                }
                else if (this.IsRoot(hitNode))
                {
                    position = 0;
                }
                else if (hitNode.Tag is MdfBaseMapLayerGroup)
                {
                    //To the position immediately after the hit node group
                    position = hitNode.Index+1;
                }
                else if (hitNode.Tag is MdfBaseMapLayer)
                {
                    //To the position immediately after the parent group of the hit node.
                    position = hitNode.Parent.Index+1;
                }

                MdfBaseMapLayerGroup group = e.Data.GetData("BaseGroup") as MdfBaseMapLayerGroup;
                TreeNode draggedGroupNode = this.FindNode(this.treeViewLayers.Nodes[0], group);
                
                // A move is a remove followed by an add at the new index; a drop at the group's
                // own index does nothing. A copy adds a clone of the group and its layers.
                if (e.Effect == DragDropEffects.Move)
                {
                    //Move to new position (ie. remove, insert, select new node instance)
                    int oldPosition = draggedGroupNode.Index;
                    if (oldPosition != position)
                    {
                        commandHandler.AddCommand(new RemoveBaseGroupCommand(this.MapDefInfo.Map, group, LocalizedStrings.GetString("BaseMapLayersList.UndoMoveGroup")));
                        commandHandler.StartCompositeCommand(LocalizedStrings.GetString("BaseMapLayersList.UndoMoveGroup"));

                        // Removing the group first shifts every later group down by one. Example:
                        // groups [A, B, C], drop A onto B: position is 2, old index is 0, so A is
                        // inserted at 1, giving [B, A, C].
                        if (oldPosition < position)
                            position--;
                        commandHandler.AddCommand(new AddBaseGroupCommand(this.MapDefInfo.Map, group, position, LocalizedStrings.GetString("BaseMapLayersList.UndoMoveGroup")));
                        commandHandler.EndCompositeCommand();
                    
                        this.treeViewLayers.SelectedNode = this.FindNode(this.treeViewLayers.Nodes[0], group);
                    }
                }
                else
                {
                    //Clone and insert the group with copies of its layers
                    this.treeViewLayers.SelectedNode = this.CreateCopyOfGroupNode(draggedGroupNode, position);
                }
            }
            else if(DragUtil.IsDraggedBaseLayer(e))
            {
                // The dragged layer's current node and parent group come from the model object in
                // the data. The drop target must be a group or a layer node, as DragOver allows.
                MdfBaseMapLayer layer = e.Data.GetData("BaseLayer") as MdfBaseMapLayer;
                TreeNode draggedLayerNode = this.FindNode(this.treeViewLayers.Nodes[0], layer);
                MdfBaseMapLayerGroup parentGroup = draggedLayerNode.Parent.Tag as MdfBaseMapLayerGroup;

                // Dropping onto a group puts the layer first in that group.
                if (hitNode.Tag is MdfBaseMapLayerGroup)
                {
                    //add to the start of the hit node
                    MdfBaseMapLayerGroup group = hitNode.Tag as MdfBaseMapLayerGroup;
                    if (e.Effect == DragDropEffects.Move)
                    {
                        commandHandler.AddCommand(new RemoveBaseLayerCommand(parentGroup, layer, LocalizedStrings.GetString("BaseMapLayersList.UndoMoveLayer")));
                        commandHandler.StartCompositeCommand(LocalizedStrings.GetString("BaseMapLayersList.UndoMoveLayer"));
                        commandHandler.AddCommand(new AddBaseLayerCommand(this.MapDefInfo.Map, group, layer, 0, LocalizedStrings.GetString("BaseMapLayersList.UndoMoveLayer")));
                        commandHandler.EndCompositeCommand();
                        this.treeViewLayers.SelectedNode = this.FindNode(this.treeViewLayers.Nodes[0], layer);
                    }
                    else if (e.Effect == DragDropEffects.Copy)
                    {
                        // The copy is a new layer built from the dragged layer's name and resource
                        // ID, so it gets a unique name like any newly added layer.
                        MdfBaseMapLayer newLayer = this.AddNewLayer(group, layer.Name, layer.LayerResourceID, 0);
                        this.treeViewLayers.SelectedNode = this.FindNode(this.treeViewLayers.Nodes[0], newLayer);
                    }
                }
                else if (hitNode.Tag is MdfBaseMapLayer)
                {
                    MdfBaseMapLayerGroup group = hitNode.Parent.Tag as MdfBaseMapLayerGroup;
                    // Dropping onto a layer places the dragged layer just after it.
                    int position = hitNode.Index+1;
                    if (e.Effect == DragDropEffects.Move)
                    {
                        if (draggedLayerNode.Parent == hitNode.Parent && draggedLayerNode.Index == hitNode.Index)
                            return;

                        // Within one group, removing a layer that sits above the target shifts the
                        // target up. Example: [L0, L1, L2], drop L0 onto L2: position 3 becomes 2,
                        // removal gives [L1, L2], insertion gives [L1, L2, L0].
                        if (draggedLayerNode.Parent == hitNode.Parent && draggedLayerNode.Index < hitNode.Index)
                            position--;

                        commandHandler.AddCommand(new RemoveBaseLayerCommand(parentGroup, layer, LocalizedStrings.GetString("BaseMapLayersList.UndoMoveLayer")));
                        commandHandler.StartCompositeCommand(LocalizedStrings.GetString("BaseMapLayersList.UndoMoveLayer"));
                        commandHandler.AddCommand(new AddBaseLayerCommand(this.MapDefInfo.Map, group, layer, position, LocalizedStrings.GetString("BaseMapLayersList.UndoMoveLayer")));
                        commandHandler.EndCompositeCommand();
                        this.treeViewLayers.SelectedNode = this.FindNode(this.treeViewLayers.Nodes[0], layer);
                    }
                    else if (e.Effect == DragDropEffects.Copy)
                    {
                        MdfBaseMapLayer newLayer = this.AddNewLayer(group, layer.Name, layer.LayerResourceID, position);
                        this.treeViewLayers.SelectedNode = this.FindNode(this.treeViewLayers.Nodes[0], newLayer);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Moves a cut group to the index of the group holding the selection (or to the front when
        /// the root is selected) with one MoveGroupCommand whose offset is the distance between the
        /// two indexes. Returns the original node, whose Tag lets the caller find the rebuilt node.
        /// </summary>
        private TreeNode MoveGroupNode(TreeNode origGroupNode)
        {
            MdfBaseMapLayerGroup group = origGroupNode.Tag as MdfBaseMapLayerGroup;
            int origPosition = this.MapDefInfo.Map.BaseMapLayerGroups.IndexOf(origGroupNode.Tag);
            int position = 0;

            TreeNode parentGroupNode = this.treeViewLayers.SelectedNode;
            if (parentGroupNode.Tag is MdfBaseMapLayer)
                parentGroupNode = parentGroupNode.Parent;

            if (parentGroupNode.Tag is MdfBaseMapLayerGroup)
            {
                //Find the position of the selected group
                position = this.MapDefInfo.Map.BaseMapLayerGroups.IndexOf(parentGroupNode.Tag);
            }
            else
            {
                // Move to the first position
                position = 0; 
            }

            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            // Example: groups [A, B, C], C cut and A selected: position 0, origPosition 2, offset
            // -2, so Execute removes C and inserts it at 0, giving [C, A, B].
            commandHandler.AddCommand(new MoveGroupCommand(group, this.MapDefInfo.Map, position-origPosition
                                                            , LocalizedStrings.GetString("BaseMapLayersList.UndoMoveGroup")));
            return origGroupNode;
        }

        #region Highlight Node

        // Highlights the given node when the node is being dragged over
        private void HighlightNode(TreeNode node)
        {
            // The last highlighted node gets its saved colour back first, so only one node is
            // highlighted at a time; over empty space nothing new is highlighted.
            if (this.prevTreeNode != null)
                this.prevTreeNode.BackColor = this.prevColor;

            if (node != null)
            {
                this.prevColor = node.BackColor;
                node.BackColor = Color.LightGray;
                this.prevTreeNode = node;
            }
        }
        #endregion

        #region Drag Detection

        /// <summary>
        /// Starts a drag for a group or layer node, after selecting it, with the model object
        /// stored under the same keys GetLayer and GetGroup read. The root has neither kind of Tag,
        /// so it cannot be dragged. DragOver narrows the allowed Copy or Move to one effect.
        /// </summary>
        private void treeViewLayers_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode node = e.Item as TreeNode;
            if (node != null)
            {
                this.treeViewLayers.SelectedNode = node;
                IDataObject dragData = null;
                if (node.Tag is MdfBaseMapLayer)
                {
                    dragData = new DataObject("BaseLayer", node.Tag);
                }
                else if (node.Tag is MdfBaseMapLayerGroup)
                {
                    dragData = new DataObject("BaseGroup", node.Tag);
                }

                if (dragData != null)
                    this.DoDragDrop(dragData, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        private void treeViewLayers_DragLeave(object sender, EventArgs e)
        {
            //Need to reset the highlighted node
            if (this.prevTreeNode != null)
                this.prevTreeNode.BackColor = this.prevColor;
        }

        #endregion

        #endregion

        #region Cut/Copy/Paste/Delete

        /// <summary>
        /// Unghosts the pending node before the fields are cleared, because GhostNodeToCopy needs
        /// both nodeToCopy and sourceFolder to find and judge it.
        /// </summary>
        private void ClearCopying()
        {
            this.GhostNodeToCopy(false);

            this.sourceFolder = null;
            this.objToCopy = null;
            this.nodeToCopy = null;

            this.UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// Records the selected group or layer as pending. A cut also remembers the node's parent,
        /// which marks it as a cut, and ghosts the node. Any earlier pending copy is discarded
        /// first, and nothing is recorded when CanCopy is false.
        /// </summary>
        public void CopySelectedNode(bool toCut)
        {
            this.ClearCopying();
            
            if (this.CanCopy)
            {
                this.nodeToCopy = this.treeViewLayers.SelectedNode;
                bool isLayer = (this.nodeToCopy.Tag is MdfBaseMapLayer);

                if (toCut)
                {
                    this.sourceFolder = this.nodeToCopy.Parent;
                    this.GhostNodeToCopy(true);
                }

                if (isLayer)
                {
                    this.objToCopy = new DataObject("BaseLayer", this.nodeToCopy.Tag);
                }
                else
                {
                    this.objToCopy = new DataObject("BaseGroup", this.nodeToCopy.Tag);
                }
            }
            this.UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// Pastes the pending node into the selection: a layer goes first into the selected group,
        /// a group is copied to the front or, for a cut, moved next to the selection. A cut is
        /// consumed by the paste, while a copy stays pending so it can be pasted again.
        /// </summary>
        public void PasteCopiedNode()
        {
            this.GhostNodeToCopy(false);

            if (this.CanPaste)
            {
                TreeNode node = null;
                TreeNode target = this.treeViewLayers.SelectedNode;

                if (this.sourceFolder != null)
                {
                    // Pasting a cut node into its own parent, or onto itself, just cancels the
                    // cut.
                    if (target.Equals(this.sourceFolder) || target.Equals(this.nodeToCopy))
                    {
                        this.ClearCopying();
                        return;
                    }
                }

                bool isLayer = (this.nodeToCopy.Tag is MdfBaseMapLayer);

                if (isLayer)
                {
                    bool setComposite = false;

                    CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                    // For a cut layer, the remove command comes first, then a composite opens for
                    // the add.
                    if (this.sourceFolder != null)
                    {
                        commandHandler.AddCommand(new RemoveBaseLayerCommand(this.nodeToCopy.Parent.Tag as MdfBaseMapLayerGroup, this.nodeToCopy.Tag as MdfBaseMapLayer, LocalizedStrings.GetString("BaseMapLayersList.UndoMoveLayer")));
                        commandHandler.StartCompositeCommand(LocalizedStrings.GetString("BaseMapLayersList.UndoMoveLayer"));
                        setComposite = true;

                        this.treeViewLayers.Nodes.Remove(this.nodeToCopy);
                    }

                    // Always asks for a clone with a unique name, for a cut as well as a copy.
                    MdfBaseMapLayer layerToInsert = this.GetLayer(this.objToCopy, true);

                    if (layerToInsert != null)
                    {
                        // CanPaste guarantees the target is a group when a layer is pasted;
                        // position 0 puts the layer first.
                        commandHandler.AddCommand(new AddBaseLayerCommand(this.MapDefInfo.Map, target.Tag as MdfBaseMapLayerGroup, layerToInsert, 0, LocalizedStrings.GetString("BaseMapLayersList.UndoCopyLayer")));
                        if (setComposite) 
                        {
                            commandHandler.EndCompositeCommand();
                        }
                        node = new TreeNode(layerToInsert.Name, ImageIndexLayer, ImageIndexLayer);
                        node.Tag = layerToInsert;
                    }
                }
                else
                {
                    // Read without cloning only to confirm the data holds a group; the copy itself
                    // is made by CreateCopyOfGroupNode from nodeToCopy.
                    MdfBaseMapLayerGroup groupToCopy = this.GetGroup(this.objToCopy, false);

                    if (groupToCopy != null)
                    {
                        if (this.sourceFolder != null)
                        {
                            node = this.MoveGroupNode(this.nodeToCopy);
                        }
                        else
                        {
                            node = this.CreateCopyOfGroupNode(this.nodeToCopy, 0);
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                // The returned node is not the one in the tree, so the rebuilt node is found by
                // Tag and selected.
                if (node != null)
                {
                    TreeNode newNode = this.FindNode(this.treeViewLayers.Nodes[0], node.Tag);
                    if (newNode != null)
                    {
                        this.treeViewLayers.SelectedNode = newNode;
                        newNode.EnsureVisible();
                    }
                }
                
                if (this.sourceFolder != null)
                {
                    this.ClearCopying();
                }
            }
            this.UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// A selected group or layer that is not being renamed. Also used for delete availability.
        /// </summary>
        private bool CanCopy
        {
            get
            {
                return this.treeViewLayers.SelectedNode != null && !this.IsRoot(this.treeViewLayers.SelectedNode) && !this.IsEditingNode; 
            }
        }

        public bool IsEditingNode
        {
            get
            {
                return this.editingLayerName;
            }
        }

        /// <summary>
        /// A paste is possible in two cases only: a copied layer with a group selected, or a copied
        /// group with the root selected. Nothing is pasteable during a rename or without a
        /// selection.
        /// </summary>
        private bool CanPaste
        {
            get
            {
                if (this.treeViewLayers.SelectedNode == null
                    || this.IsEditingNode)
                    return false;

                TreeNode selected = this.treeViewLayers.SelectedNode;
                bool selectedIsGroup = (selected.Tag is MdfBaseMapLayerGroup);
                bool copiedIsLayer = (this.nodeToCopy != null && this.nodeToCopy.Tag is MdfBaseMapLayer);
                bool copiedIsGroup = (this.nodeToCopy != null && this.nodeToCopy.Tag is MdfBaseMapLayerGroup);

                return ((selectedIsGroup && copiedIsLayer == true) ||
                       (this.IsRoot(selected) && copiedIsGroup == true && this.objToCopy != null));
            }
        }

        /// <summary>
        /// Pending copy state is cleared even when this tree lacks focus, so cutting in another
        /// registered control drops this control's pending item; the new cut is taken only when
        /// focus is inside the tree.
        /// </summary>
        private void CutCopyPasteHandler_CutNeeded(object sender, EventArgs e)
        {
            this.ClearCopying();

            if (this.treeViewLayers.ContainsFocus)
            {
                this.CopySelectedNode(true);
            }
        }

        /// <summary>
        /// Deletes only when the tree has focus, since every registered control receives the shared
        /// event.
        /// </summary>
        private void CutCopyPasteHandler_DeleteNeeded(object sender, EventArgs e)
        {
            if (this.treeViewLayers.ContainsFocus)
            {
                this.Remove();
            }
        }

        private void CutCopyPasteHandler_CopyNeeded(object sender, EventArgs e)
        {
            this.ClearCopying();

            if (this.treeViewLayers.ContainsFocus)
            {
                this.CopySelectedNode(false);
            }
        }

        /// <summary>
        /// Pastes only when the tree has focus; the pending state is left for PasteCopiedNode to
        /// handle.
        /// </summary>
        private void CutCopyPasteHandler_PasteNeeded(object sender, EventArgs e)
        {
            if (this.treeViewLayers.ContainsFocus)
            {
                this.PasteCopiedNode();
            }
        }

        /// <summary>
        /// The menu commands take the same route through CutCopyPasteHandler as the toolbar
        /// buttons.
        /// </summary>
        private void menuItemCut_Click(object sender, EventArgs e)
        {
            CutCopyPasteHandler.DoCutNeeded(this);
        }

        private void menuItemCopy_Click(object sender, EventArgs e)
        {
            CutCopyPasteHandler.DoCopyNeeded(this);
        }

        private void menuItemPaste_Click(object sender, EventArgs e)
        {
            CutCopyPasteHandler.DoPasteNeeded(this);
        }

        /// <summary>
        /// Updates the menu items, the toolbar buttons and the shared availability arguments from
        /// the same CanCopy and CanPaste values, with delete following CanCopy, then broadcasts
        /// them through CutCopyPasteHandler.
        /// </summary>
        private void UpdateCutCopyPasteStatus()
        {
            EditAvailabilityEventArgs args = new EditAvailabilityEventArgs();
            this.menuItemCut.Enabled = this.toolBarButtonCut.Enabled = 
                args.Cut = this.CanCopy;
            this.menuItemCopy.Enabled = this.toolBarButtonCopy.Enabled =
                args.Copy = this.CanCopy;
            this.menuItemPaste.Enabled = this.toolBarButtonPaste.Enabled =
                args.Paste = this.CanPaste;
            args.Delete = this.CanCopy;

            CutCopyPasteHandler.DoEditAvailabilityChange(this, args);
        }

        /// <summary>
        /// Broadcasts this tree's edit availability when focus enters it, without changing its own
        /// buttons.
        /// </summary>
        private void treeViewLayers_Enter(object sender, EventArgs e)
        {
            CutCopyPasteHandler.DoEditAvailabilityChange(this, new EditAvailabilityEventArgs(this.CanCopy, this.CanCopy, this.CanPaste, this.CanCopy));
        }

        #endregion

        #endregion

        private void menuItemRename_Click(object sender, EventArgs e)
        {
            this.RenameSelectedItem();
        }

        private void menuItemRemove_Click(object sender, EventArgs e)
        {
            this.Remove();
        }

        private void treeViewLayers_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Right mouse button does NOT set the default selection
                // so manually do this.
                TreeNode node = this.treeViewLayers.GetNodeAt(e.X, e.Y);
                // Clicking empty space selects nothing, and the status is refreshed for that
                // selection too.
                this.treeViewLayers.SelectedNode = node;
                this.UpdateCutCopyPasteStatus();
            }
        }

        private void menuItemNewGroup_Click(object sender, EventArgs e)
        {
            this.AddNewGroup();
        }

        /// <summary>
        /// Errors from browsing for or adding a layer are reported through the site explorer's
        /// error handler, as on the toolbar path.
        /// </summary>
        private void menuItemNewLayer_Click(object sender, EventArgs e)
        {
            try
            {
                this.AddNewLayer();
            }
            catch (Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(null, ex);
            }
        }
    }
}
