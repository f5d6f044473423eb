using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site.UI;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    //Draw order controller for map definitions.
    [ToolboxItem(false)]
    public class LayerDrawOrder : System.Windows.Forms.UserControl
    {
        //Name of MdfMapLayer property
        private const string PROP_NAME = "Name";

        //======== start of generated code!  do not edit! ===========
        private System.Windows.Forms.ListView drawOrderListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.ComponentModel.IContainer components;
        //======== end of generated code ===========

        // suspendSelectionEvents is used to tell us when it is OK to fire
        // events for selection changes.  We might want to avoid firing events
        // if we're rebuilding the list, changing selection, undoing/redoing.
        private int suspendSelectionEvents;

        private System.Windows.Forms.ContextMenu listContextMenu;
        private System.Windows.Forms.MenuItem menuItemCut;
        private System.Windows.Forms.MenuItem menuItemCopy;
        private System.Windows.Forms.MenuItem menuItemPaste;
        private System.Windows.Forms.MenuItem menuItemRemove;
        private System.Windows.Forms.ToolBarButton newLayerButton;
        private System.Windows.Forms.ToolBarButton removeLayerButton;
        private System.Windows.Forms.ToolBarButton moveUpButton;
        private System.Windows.Forms.ToolBarButton moveDownButton;
        private bool selectionUpdateRequired;  // Tells us we may have missed selection changes

        private string CHANGE_RENAME = LocalizedStrings.GetString("LayerDrawOrder.Rename");
        private string CHANGE_ADDNEWLAYER = LocalizedStrings.GetString("LayerDrawOrder.AddNewLayer");

        private string CHANGE_MOVELAYERUP = LocalizedStrings.GetString("LayerDrawOrder.MoveLayerUp");
        private string CHANGE_MOVELAYERSUP = LocalizedStrings.GetString("LayerDrawOrder.MoveLayersUp");
        private string CHANGE_MOVELAYERDOWN = LocalizedStrings.GetString("LayerDrawOrder.MoveLayerDown");
        private string CHANGE_MOVELAYERSDOWN = LocalizedStrings.GetString("LayerDrawOrder.MoveLayersDown");

        private string CHANGE_INSERTLAYER = LocalizedStrings.GetString("LayerDrawOrder.InsertLayer");
        private string CHANGE_MOVELAYER = LocalizedStrings.GetString("LayerDrawOrder.MoveLayer");
        private string CHANGE_MOVELAYERS = LocalizedStrings.GetString("LayerDrawOrder.MoveLayers");
        private string CHANGE_COPYLAYER = LocalizedStrings.GetString("LayerDrawOrder.CopyLayer");
        private string CHANGE_COPYLAYERS = LocalizedStrings.GetString("LayerDrawOrder.CopyLayers");
        private string CHANGE_REMOVELAYER = LocalizedStrings.GetString("LayerDrawOrder.RemoveLayer");
        private string CHANGE_REMOVELAYERS = LocalizedStrings.GetString("LayerDrawOrder.RemoveLayers");


        private System.Windows.Forms.ToolBarButton separator1;
        private System.Windows.Forms.ToolBarButton separator2;
        private System.Windows.Forms.ToolBarButton separator3;
        private System.Windows.Forms.ToolBarButton cutButton;
        private System.Windows.Forms.ToolBarButton copyButton;
        private System.Windows.Forms.ToolBarButton pasteButton;
        private System.Windows.Forms.MenuItem addLayerMenuItem;
        private System.Windows.Forms.MenuItem moveUpMenuItem;
        private System.Windows.Forms.MenuItem moveDownMenuItem;
        private System.Windows.Forms.MenuItem menuSeparator1;
        private System.Windows.Forms.MenuItem menuSeparator2;
        private System.Windows.Forms.MenuItem menuSeparator3;
        private System.Windows.Forms.MenuItem renameMenuItem;
        private System.Windows.Forms.ToolBarButton toolBarButtonEditLayer;
        private System.Windows.Forms.MenuItem menuItemEditLayer;
        private System.Windows.Forms.ToolBarButton toolBarButtonRename;

        //============================================================

        public LayerDrawOrder()
        {
            InitializeComponent();

            itemsToCopy = null;

            CutCopyPasteHandler.CutNeeded += new System.EventHandler(CutCopyPasteHandler_CutNeeded);
            CutCopyPasteHandler.CopyNeeded += new System.EventHandler(CutCopyPasteHandler_CopyNeeded);
            CutCopyPasteHandler.PasteNeeded += new System.EventHandler(CutCopyPasteHandler_PasteNeeded);
            CutCopyPasteHandler.DeleteNeeded += new System.EventHandler(CutCopyPasteHandler_DeleteNeeded);

            CutCopyPasteHandler.RegisterControl(this);
        }

        public void EndEditing() {
            if (drawOrderListView.SelectedItems.Count == 1) {
                drawOrderListView.SelectedItems[0].BeginEdit();
                drawOrderListView.Focus();
            }
        }

        public event SelectionEventHandler SelectionChanged;
        public event ResourceInfoEventHandler ResourceOpen;

        ////////////////////////////////////////////////////////////////////////
        //====Cut/copy/paste handling ======//
        //
        // Cut/copy/paste state

        Color foregroundColor;

        // Save list here for cut/copy/paste
        ArrayList itemsToCopy;

        // There's no way to do a cut from the main menu.  We do it here,
        // and clear the state if we can't find a paste or an external cut/copy
        // occurs.
        bool cutting;
        
        // Events raised when want cut/copy/paste
        private void CutCopyPasteHandler_CutNeeded(object sender, System.EventArgs e)
        {
            ClearItemsToCopy();
            if (ContainsFocus) {
                CopySelectedItems(true);
            }
        }

        private void CutCopyPasteHandler_DeleteNeeded(object sender, System.EventArgs e)
        {
            if (ContainsFocus) {
                RemoveSelectedItems();
            }
        }

        private void CutCopyPasteHandler_CopyNeeded(object sender, System.EventArgs e)
        {
            ClearItemsToCopy();
            if (ContainsFocus) {
                CopySelectedItems(false);
            }
        }

        private void CutCopyPasteHandler_PasteNeeded(object sender, System.EventArgs e)
        {
            if (ContainsFocus) {
                PasteItems();
            }
        }

        private void ClearItemsToCopy()
        {
            if (itemsToCopy != null) {
                itemsToCopy.Clear();
            }
        }

        private void drawOrderListView_Enter(object sender, System.EventArgs e)
        {
            CutCopyPasteHandler.DoEditAvailabilityChange(this, new EditAvailabilityEventArgs(CanCopy, CanCopy, CanPaste, CanCopy));
        }

        private void drawOrderListView_Leave(object sender, System.EventArgs e)
        {
            CutCopyPasteHandler.DoEditAvailabilityChange(this, new EditAvailabilityEventArgs());
        }

        private void drawOrderListView_BeforeLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            editingLayerName = true;
            UpdateCutCopyPasteStatus();
        }

        private void drawOrderListView_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            try {
                if (e.Item >= 0 && e.Item < mapDefInfo.Layers.Count && e.Label != null && e.Label.Length > 0) {
                    // Be sure we don't have an duplicate layer entry for this name
                    string layerName = mapDefInfo.GetUniqueLayerName(e.Label);
                    if (layerName != e.Label) {
                        FormsUtilities.AssertDialogOwner(this);
                        MessageBox.Show(this,
                            LocalizedStrings.GetString("LayersByGroup.InvalidLayerNameMessage"),
                            LocalizedStrings.GetString("LayersByGroup.InvalidLayerNameCaption"),
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        e.CancelEdit = true;
                    } else {
                        // Execute the name change command
                        CommandHandler ch = CommandHandler.FindCommandHandler(this);
                        ch.AddCommand(
                            new SetPropertyCommand(mapDefInfo.Layers[e.Item], PROP_NAME, e.Label, LocalizedStrings.GetString("LayerDrawOrder.NameChanged")));
                    }
                } else {
                    e.CancelEdit = true;
                }
            } finally {
                editingLayerName = false;
                UpdateCutCopyPasteStatus();
            }
        }

        private void drawOrderListView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.Modifiers == 0) {
                switch (e.KeyCode) {
                case System.Windows.Forms.Keys.F2:
                    RenameSelectedLayer();
                    break;
                case System.Windows.Forms.Keys.Enter:
                    EditSelectedItem();
                    break;
                }
            }
        }

        private void menuItemCut_Click(object sender, System.EventArgs e)
        {
            CutCopyPasteHandler.DoCutNeeded(this);
        }

        private void menuItemCopy_Click(object sender, System.EventArgs e)
        {
            CutCopyPasteHandler.DoCopyNeeded(this);
        }

        private void menuItemPaste_Click(object sender, System.EventArgs e)
        {
            CutCopyPasteHandler.DoPasteNeeded(this);
        }

        private void menuItemRemove_Click(object sender, System.EventArgs e)
        {
            CutCopyPasteHandler.DoDeleteNeeded(this);
        }

        private void UpdateCutCopyPasteStatus()
        {
            EditAvailabilityEventArgs args = new EditAvailabilityEventArgs();
            args.Paste = pasteButton.Enabled = menuItemPaste.Enabled = CanPaste;
            args.Copy = copyButton.Enabled = menuItemCut.Enabled = CanCopy;
            args.Cut = cutButton.Enabled = menuItemCopy.Enabled = CanCopy;
            args.Delete = removeLayerButton.Enabled = menuItemRemove.Enabled = CanCopy;
            CutCopyPasteHandler.DoEditAvailabilityChange(this, args);
        }

        //
        ////////////////////////////////////////////////////////////////////////


        //======== start of generated code!  do not edit! ===========
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            CutCopyPasteHandler.CutNeeded -= 
                new System.EventHandler(CutCopyPasteHandler_CutNeeded);
            CutCopyPasteHandler.CopyNeeded -=
                new System.EventHandler(CutCopyPasteHandler_CopyNeeded);
            CutCopyPasteHandler.PasteNeeded -=
                new System.EventHandler(CutCopyPasteHandler_PasteNeeded);
            CutCopyPasteHandler.DeleteNeeded -=
                new System.EventHandler(CutCopyPasteHandler_DeleteNeeded);

            CutCopyPasteHandler.DeregisterControl(this);

            if ((mapDefInfo != null) && (mapDefInfo.Map != null)) {
                mapDefInfo.Map.ModelChanged -= new Autodesk.MisaLor.Studio.MdfModel.MapDefinitionChangedEventHandler(this.MapDefChanged);
                mapDefInfo.Map.Layers.CollectionChanged -= new Autodesk.MisaLor.Studio.MdfModel.MDFCollectionChangedEventHandler(this.LayersChanged);
            }
            mapDefInfo = null;

            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
        
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::Autodesk.MisaLor.Studio.UI.MapEditor.LayerDrawOrder));
            this.drawOrderListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.listContextMenu = new System.Windows.Forms.ContextMenu();
            this.addLayerMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItemEditLayer = new System.Windows.Forms.MenuItem();
            this.menuSeparator1 = new System.Windows.Forms.MenuItem();
            this.moveUpMenuItem = new System.Windows.Forms.MenuItem();
            this.moveDownMenuItem = new System.Windows.Forms.MenuItem();
            this.menuSeparator2 = new System.Windows.Forms.MenuItem();
            this.menuItemCut = new System.Windows.Forms.MenuItem();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemPaste = new System.Windows.Forms.MenuItem();
            this.menuSeparator3 = new System.Windows.Forms.MenuItem();
            this.renameMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItemRemove = new System.Windows.Forms.MenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.newLayerButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonEditLayer = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRename = new System.Windows.Forms.ToolBarButton();
            this.separator1 = new System.Windows.Forms.ToolBarButton();
            this.moveUpButton = new System.Windows.Forms.ToolBarButton();
            this.moveDownButton = new System.Windows.Forms.ToolBarButton();
            this.separator2 = new System.Windows.Forms.ToolBarButton();
            this.cutButton = new System.Windows.Forms.ToolBarButton();
            this.copyButton = new System.Windows.Forms.ToolBarButton();
            this.pasteButton = new System.Windows.Forms.ToolBarButton();
            this.separator3 = new System.Windows.Forms.ToolBarButton();
            this.removeLayerButton = new System.Windows.Forms.ToolBarButton();
            this.SuspendLayout();
            // 
            // drawOrderListView
            // 
            this.drawOrderListView.AllowDrop = true;
            this.drawOrderListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.drawOrderListView.ContextMenu = this.listContextMenu;
            resources.ApplyResources(this.drawOrderListView, "drawOrderListView");
            this.drawOrderListView.FullRowSelect = true;
            this.drawOrderListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.drawOrderListView.HideSelection = false;
            this.drawOrderListView.LabelEdit = true;
            this.drawOrderListView.Name = "drawOrderListView";
            this.drawOrderListView.UseCompatibleStateImageBehavior = false;
            this.drawOrderListView.View = System.Windows.Forms.View.Details;
            this.drawOrderListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.drawOrderListView_DragDrop);
            this.drawOrderListView.DoubleClick += new System.EventHandler(this.drawOrderListView_DoubleClick);
            this.drawOrderListView.DragOver += new System.Windows.Forms.DragEventHandler(this.drawOrderListView_DragOver);
            this.drawOrderListView.Enter += new System.EventHandler(this.drawOrderListView_Enter);
            this.drawOrderListView.SelectedIndexChanged += new System.EventHandler(this.drawOrderListView_SelectedIndexChanged);
            this.drawOrderListView.SizeChanged += new System.EventHandler(this.drawOrderListView_SizeChanged);
            this.drawOrderListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.drawOrderListView_KeyDown);
            this.drawOrderListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.drawOrderListView_AfterLabelEdit);
            this.drawOrderListView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.drawOrderListView_ItemDrag);
            this.drawOrderListView.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.drawOrderListView_BeforeLabelEdit);
            this.drawOrderListView.Leave += new System.EventHandler(this.drawOrderListView_Leave);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // listContextMenu
            // 
            this.listContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.addLayerMenuItem,
            this.menuItemEditLayer,
            this.menuSeparator1,
            this.moveUpMenuItem,
            this.moveDownMenuItem,
            this.menuSeparator2,
            this.menuItemCut,
            this.menuItemCopy,
            this.menuItemPaste,
            this.menuSeparator3,
            this.renameMenuItem,
            this.menuItemRemove});
            // 
            // addLayerMenuItem
            // 
            this.addLayerMenuItem.Index = 0;
            resources.ApplyResources(this.addLayerMenuItem, "addLayerMenuItem");
            this.addLayerMenuItem.Click += new System.EventHandler(this.addLayerMenuItem_Click);
            // 
            // menuItemEditLayer
            // 
            this.menuItemEditLayer.Index = 1;
            resources.ApplyResources(this.menuItemEditLayer, "menuItemEditLayer");
            this.menuItemEditLayer.Click += new System.EventHandler(this.menuItemEditLayer_Click);
            // 
            // menuSeparator1
            // 
            this.menuSeparator1.Index = 2;
            resources.ApplyResources(this.menuSeparator1, "menuSeparator1");
            // 
            // moveUpMenuItem
            // 
            resources.ApplyResources(this.moveUpMenuItem, "moveUpMenuItem");
            this.moveUpMenuItem.Index = 3;
            this.moveUpMenuItem.Click += new System.EventHandler(this.moveUpMenuItem_Click);
            // 
            // moveDownMenuItem
            // 
            resources.ApplyResources(this.moveDownMenuItem, "moveDownMenuItem");
            this.moveDownMenuItem.Index = 4;
            this.moveDownMenuItem.Click += new System.EventHandler(this.moveDownMenuItem_Click);
            // 
            // menuSeparator2
            // 
            this.menuSeparator2.Index = 5;
            resources.ApplyResources(this.menuSeparator2, "menuSeparator2");
            // 
            // menuItemCut
            // 
            resources.ApplyResources(this.menuItemCut, "menuItemCut");
            this.menuItemCut.Index = 6;
            this.menuItemCut.Click += new System.EventHandler(this.menuItemCut_Click);
            // 
            // menuItemCopy
            // 
            resources.ApplyResources(this.menuItemCopy, "menuItemCopy");
            this.menuItemCopy.Index = 7;
            this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            // 
            // menuItemPaste
            // 
            resources.ApplyResources(this.menuItemPaste, "menuItemPaste");
            this.menuItemPaste.Index = 8;
            this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
            // 
            // menuSeparator3
            // 
            this.menuSeparator3.Index = 9;
            resources.ApplyResources(this.menuSeparator3, "menuSeparator3");
            // 
            // renameMenuItem
            // 
            this.renameMenuItem.Index = 10;
            resources.ApplyResources(this.renameMenuItem, "renameMenuItem");
            this.renameMenuItem.Click += new System.EventHandler(this.renameMenuItem_Click);
            // 
            // menuItemRemove
            // 
            resources.ApplyResources(this.menuItemRemove, "menuItemRemove");
            this.menuItemRemove.Index = 11;
            this.menuItemRemove.Click += new System.EventHandler(this.menuItemRemove_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "add_layer.png");
            this.imageList1.Images.SetKeyName(1, "remove.png");
            this.imageList1.Images.SetKeyName(2, "move_up.png");
            this.imageList1.Images.SetKeyName(3, "move_down.png");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "duplicate.png");
            this.imageList1.Images.SetKeyName(6, "");
            this.imageList1.Images.SetKeyName(7, "edit_mode.png");
            this.imageList1.Images.SetKeyName(8, "rename.png");
            // 
            // toolBar1
            // 
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.newLayerButton,
            this.toolBarButtonEditLayer,
            this.toolBarButtonRename,
            this.separator1,
            this.moveUpButton,
            this.moveDownButton,
            this.separator2,
            this.cutButton,
            this.copyButton,
            this.pasteButton,
            this.separator3,
            this.removeLayerButton});
            this.toolBar1.Divider = false;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // newLayerButton
            // 
            resources.ApplyResources(this.newLayerButton, "newLayerButton");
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
            // removeLayerButton
            // 
            resources.ApplyResources(this.removeLayerButton, "removeLayerButton");
            // 
            // LayerDrawOrder
            // 
            this.Controls.Add(this.drawOrderListView);
            this.Controls.Add(this.toolBar1);
            this.Name = "LayerDrawOrder";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        //======== end of generated code ===========

        // Data
        MapDefInfo mapDefInfo;
        ListViewItem highlightedItem;
        Color prevItemColor;
        private static Color HighlightColor = Color.LightGray;

        public MapDefInfo MapDefInfo
        {
            get
            {
                return mapDefInfo;
            }
            set
            {
                if ((mapDefInfo != null) && (mapDefInfo.Map != null)) {
                    mapDefInfo.Map.ModelChanged -= new Autodesk.MisaLor.Studio.MdfModel.MapDefinitionChangedEventHandler(this.MapDefChanged);
                    mapDefInfo.Map.Layers.CollectionChanged -= new Autodesk.MisaLor.Studio.MdfModel.MDFCollectionChangedEventHandler(this.LayersChanged);
                }

                mapDefInfo = value;

                if ((mapDefInfo != null) && (mapDefInfo.Map != null)) {
                    mapDefInfo.Map.ModelChanged += new Autodesk.MisaLor.Studio.MdfModel.MapDefinitionChangedEventHandler(this.MapDefChanged);
                    mapDefInfo.Map.Layers.CollectionChanged += new Autodesk.MisaLor.Studio.MdfModel.MDFCollectionChangedEventHandler(this.LayersChanged);
                }

                RebuildListView();
            }
        }

        private void LayersChanged(object sender, MdfCollectionChangedEventArgs arg)
        {
            RebuildListView();
        }

        private void MapDefChanged(object source, MapDefinitionChangedEventArgs arg)
        {
            // If the layer name changes elsewhere, handler it here
            if (arg.EventData is PropertyData) {
                PropertyData pd = arg.EventData as PropertyData;
                switch (pd.PropertyName) {
                case PROP_NAME:
                    if (source is MdfMapLayer) {
                        OnRenameLayer((string)pd.OldValue, ((MdfMapLayer)source).Name);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the contents of the list view to match the new map definition.
        /// </summary>
        private void RebuildListView()
        {
            try {
                SuspendSelectionEvents();

                ArrayList selectedItems = null;
                if (drawOrderListView.SelectedItems.Count > 0) {
                    selectedItems = new ArrayList();
                    foreach (ListViewItem item in drawOrderListView.SelectedItems) {
                        selectedItems.Add(item.Text);
                    }
                }

                drawOrderListView.Items.Clear();
                
                if ((MapDefInfo != null) && (MapDefInfo.Layers != null)) {
                    foreach (MdfMapLayer layer in MapDefInfo.Layers) {
                        drawOrderListView.Items.Add(layer.Name);
                    }
                }

                if (selectedItems != null) {
                    foreach (ListViewItem item in drawOrderListView.Items) {
                        if (selectedItems.Contains(item.Text)) {
                            item.Selected = true;
                        }
                    }
                }

                if (drawOrderListView.SelectedItems.Count == 0) {
                    if (drawOrderListView.Items.Count > 0) {
                        drawOrderListView.Items[0].Selected = true;
                    } else {
                        selectionUpdateRequired = true;
                    }
                }
            } finally {
                ResumeSelectionEvents();
            }
        }
        
        private int GetFirstSelectedIndex()
        {
            int index = -1;
            if (drawOrderListView.SelectedIndices != null &&
                drawOrderListView.SelectedIndices.Count > 0) 
            {
                index = drawOrderListView.SelectedIndices[0];
            }
            return index;
        }

        private int[] GetSelectedIndices()
        {
            int[] indices = null;
            if (drawOrderListView.SelectedIndices != null &&
                drawOrderListView.SelectedIndices.Count > 0) 
            {
                indices = new int[drawOrderListView.SelectedIndices.Count];
                for (int i=0; i<drawOrderListView.SelectedIndices.Count; i++) {
                    indices[i] = drawOrderListView.SelectedIndices[i];
                }
            }
            return indices;
        }

        private void SelectIndices(int[] indices)
        {
            drawOrderListView.SelectedItems.Clear();
            if (indices != null) {
                foreach (int index in indices) {
                    if (index >= 0 && index < drawOrderListView.Items.Count) {
                        drawOrderListView.Items[index].Selected = true;
                    }
                }
            }                    
        }
            
        private void AddNewLayer()
        {
            string resourceID = null;
            string resourceStoreID;
            if (LayerList.BrowseLayerResource(ref resourceID, out resourceStoreID)) {

                // Place new layer at the end of the list, but
                // if a layer is selectedm insert it above that
                int index = GetFirstSelectedIndex();
                if (index < 0) {
                    index = drawOrderListView.Items.Count;
                }

                // Now create the new layer with a unique layer name
                MdfMapLayer newLayer = new MdfMapLayer(
                    mapDefInfo.GetUniqueLayerName(resourceStoreID),
                    resourceID);
                newLayer.LegendLabel = newLayer.Name;

                // Add a command
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                ch.AddCommand(new AddLayerCommand(mapDefInfo, newLayer, index, CHANGE_ADDNEWLAYER));
                RebuildListView();

                // Select the newly added layer
                SelectSingleLayer(newLayer.Name);
            }
        }

        private void MoveItemsUp()
        {
            int[] indices = GetSelectedIndices();
            int indicesLength = indices == null ? 0 : indices.Length;
            if (indicesLength > 0 && indices[0] > 0) {
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                ch.AddCommand(new MoveLayerCommand(mapDefInfo, indices[0], indices[0]-1, this, CHANGE_MOVELAYERUP));
                indices[0]--;

                if (indicesLength > 1) {
                    try {
                        ch.StartCompositeCommand(CHANGE_MOVELAYERSUP);
                        for (int i=1; i<indicesLength; i++) {
                            ch.AddCommand(new MoveLayerCommand(mapDefInfo, indices[i], indices[i]-1, this, CHANGE_MOVELAYERUP));
                            indices[i]--;
                        }
                    } finally {
                        ch.EndCompositeCommand();
                    }
                }
                RebuildListView();
                SelectIndices(indices);
            }
        }

        private void MoveItemsDown()
        {
            int[] indices = GetSelectedIndices();
            int indicesLength = indices == null ? 0 : indices.Length;
            if (indicesLength > 0 && indices[indicesLength-1] < drawOrderListView.Items.Count-1) {
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                ch.AddCommand(new MoveLayerCommand(mapDefInfo, indices[indicesLength-1], indices[indicesLength-1]+1, this, CHANGE_MOVELAYERDOWN));
                indices[indicesLength-1]++;

                if (indicesLength > 1) {
                    try {
                        ch.StartCompositeCommand(CHANGE_MOVELAYERSDOWN);
                        for (int i=indicesLength-2; i>=0; i--) {
                            ch.AddCommand(new MoveLayerCommand(mapDefInfo, indices[i], indices[i]+1, this, CHANGE_MOVELAYERSDOWN));
                            indices[i]++;
                        }
                    } finally {
                        ch.EndCompositeCommand();
                    }
                }
                RebuildListView();
                SelectIndices(indices);
            }
        }

        private void MoveItems(ArrayList movedLayers, int newIndex)
        {
            int index = (int)mapDefInfo.Layers.IndexOf(movedLayers[0]);
            if (index < newIndex) {
                // If we're dealing with a move forward, the newIndex
                // will have to change once we pull these layers out.
                newIndex--;
            }

            CommandHandler ch = CommandHandler.FindCommandHandler(this);
            ch.AddCommand(new MoveLayerCommand(mapDefInfo, index, newIndex, this, CHANGE_MOVELAYER));
            if (movedLayers.Count > 1) {
                try {
                    ch.StartCompositeCommand(CHANGE_MOVELAYERS);
                    for (int i=1; i<movedLayers.Count; i++) {
                        if (newIndex < index) {
                            // We're moving a list down, potentially across another
                            // selected item.  We need to take that into account by
                            // increasing the newIndex each time.
                            newIndex++;
                        }

                        MdfMapLayer layer = (MdfMapLayer)movedLayers[i];
                        index = mapDefInfo.Layers.IndexOf(layer);
                        if (index >= 0) {
                            drawOrderListView.Items[index].ForeColor = foregroundColor;
                        }
                        ch.AddCommand(new MoveLayerCommand(mapDefInfo, index, newIndex, this, CHANGE_MOVELAYER));
                    }
                } finally {
                    ch.EndCompositeCommand();
                }
            }
            RebuildListView();

            // Now reselect each of these
            drawOrderListView.SelectedItems.Clear();
            SelectLayers(movedLayers);
        }

        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            if (!drawOrderListView.Focused) {
                drawOrderListView.Focus();
            }
            SuspendSelectionEvents();

            if (e.Button == newLayerButton) {
                AddNewLayer();
            } else if (e.Button == removeLayerButton) {
                CutCopyPasteHandler.DoDeleteNeeded(this);
            } else if (e.Button == moveUpButton) {
                MoveItemsUp();
            } else if (e.Button == moveDownButton) {
                MoveItemsDown();
            } else if (e.Button == cutButton) {
                CutCopyPasteHandler.DoCutNeeded(this);
            } else if (e.Button == copyButton) {
                CutCopyPasteHandler.DoCopyNeeded(this);
            } else if (e.Button == pasteButton) {
                CutCopyPasteHandler.DoPasteNeeded(this);
            } else if (e.Button == toolBarButtonEditLayer) {
                EditSelectedItem();
            } else if (e.Button == toolBarButtonRename) {
                RenameSelectedLayer();
            }

            ResumeSelectionEvents();
        }

        private void RenameSelectedLayer()
        {
            int index = GetFirstSelectedIndex();
            if (index >= 0) {
                drawOrderListView.Items[index].BeginEdit();
            }
        }

        private void drawOrderListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnUpdateSelection();
        }

        private void drawOrderListView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            this.Focus();

            CommandHandler ch = CommandHandler.FindCommandHandler(this);
            try {
                // Add a series of layers for each item
                if (DragUtil.ContainsLayerResources(e.Data) &&
                    (e.Effect == System.Windows.Forms.DragDropEffects.Copy ||
                     e.Effect == System.Windows.Forms.DragDropEffects.Link))
                {
                    ArrayList resourceList = ((Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData)e.Data.GetData("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData")).transferResources;

                    MdfMapLayer mapLayer = null;
                    int numAdded = resourceList.Count;
                    for (int i = 0; i < numAdded; i++)
                    {
                        if (i == 1)
                        {
                            ch.StartCompositeCommand(CHANGE_ADDNEWLAYER);
                        }

                        ResourceInfo resInfo = (ResourceInfo)resourceList[i];

                        mapLayer =
                            new MdfMapLayer(mapDefInfo.GetUniqueLayerName(resInfo.Name),
                                            resInfo.ToString());
                        mapLayer.LegendLabel = mapLayer.Name;

                        Point p = drawOrderListView.PointToClient(
                            new System.Drawing.Point(e.X, e.Y));
                        ListViewItem item = drawOrderListView.GetItemAt(p.X, p.Y);
                        int index = 0;
                        if (item != null)
                        {
                            index = item.Index;
                        }
                        else
                        {
                            index = -1;
                        }
                        ch.AddCommand(
                            new AddLayerCommand(mapDefInfo, mapLayer, index, null));
                    }
                    if (numAdded > 1)
                    {
                        // Must wrap multiple adds in a composite.
                        ch.EndCompositeCommand();
                    }
                } else if (IsDraggedDrawOrderItem(e)) {
                    ArrayList layers = (ArrayList)e.Data.GetData("DrawOrderItems");

                    Point p = drawOrderListView.PointToClient(
                        new System.Drawing.Point(e.X, e.Y));
                    ListViewItem item = drawOrderListView.GetItemAt(p.X, p.Y);
                    int index = item == null ? drawOrderListView.Items.Count : item.Index;

                    MoveItems(layers, index);
                }
            } catch(Exception exc) {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError( this, exc );
            } 

            // Clear the item source list now (dropping a resource
            // clears any cut/copy/paste state).
            if (itemsToCopy != null) {
                itemsToCopy.Clear();
            }
            UpdateCutCopyPasteStatus();
        }

        private void drawOrderListView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Manage highlight
            Point p = drawOrderListView.PointToClient(
                new System.Drawing.Point(e.X, e.Y));
            ListViewItem item = drawOrderListView.GetItemAt(p.X, p.Y);
            if (highlightedItem != null) {
                highlightedItem.BackColor = prevItemColor;
            }
            if (item != null) {
                highlightedItem = item;
                prevItemColor = item.BackColor;
                item.BackColor = HighlightColor;
            }

            // Scroll list while dragging
            if (p.Y <= 5 && highlightedItem != null && highlightedItem.Index > 0) {
                drawOrderListView.EnsureVisible(highlightedItem.Index-1);
            }
            if (p.Y >= drawOrderListView.ClientSize.Height-5 && highlightedItem != null && highlightedItem.Index < drawOrderListView.Items.Count-1) {
                drawOrderListView.EnsureVisible(highlightedItem.Index+1);
            }

            // Accept link for dropping resources
            if (DragUtil.ContainsLayerResources(e.Data))
            {
                e.Effect = DragDropEffects.Link;
            }
            else if (IsDraggedDrawOrderItem(e))
            {
                e.Effect = DragDropEffects.Move;
            } else {
                e.Effect = DragDropEffects.None;
            }
        }

        private void drawOrderListView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {
            // Create a drag object of all selected rows
            ListViewItem item = (ListViewItem)e.Item;
            if (item != null) {

                // Create transfer
                ArrayList layers = new ArrayList();
                foreach (ListViewItem selItem in drawOrderListView.SelectedItems) {
                    layers.Add(this.MapDefInfo.GetLayer(selItem.Text));
                }

                // Start drag
                IDataObject data = new DataObject("DrawOrderItems", layers);
                DoDragDrop(data, DragDropEffects.Move);
            }
        }

        private bool IsDraggedDrawOrderItem(DragEventArgs e)
        {
            return e.Data.GetDataPresent("DrawOrderItems");
        }

        private void drawOrderListView_DoubleClick(object sender, System.EventArgs e)
        {
            EditSelectedItem();
        }

        private void EditSelectedItem()
        {
            if (drawOrderListView.SelectedItems.Count == 1) {
                ResourceInfo resInfo = this.MapDefInfo.GetLayerResourceInfo(drawOrderListView.SelectedItems[0].Text);
                if ((resInfo != null) && resInfo.Exists) {
                    ResourceOpen(this, new ResourceInfoEventArgs(resInfo, null));
                }
            }
        }

        private bool RenameLayer(string oldName, string newName)
        {
            bool success = false;

            if (oldName != newName) {
                // Make sure the new name isn't in the draw order list
                MdfMapLayer newNameLayer = mapDefInfo.GetLayer(newName);
                if (newNameLayer != null) {
                    FormsUtilities.AssertDialogOwner(this);
                    MessageBox.Show(this,
                        LocalizedStrings.GetString("LayersByGroup.InvalidLayerNameMessage"),
                        LocalizedStrings.GetString("LayersByGroup.InvalidLayerNameCaption"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                } else {
                    MdfMapLayer oldNameLayer = mapDefInfo.GetLayer(oldName);
                    if (oldNameLayer != null) {
                        CommandHandler ch = CommandHandler.FindCommandHandler(this);
                        ch.AddCommand(
                            new SetPropertyCommand(oldNameLayer, PROP_NAME, (object)newName, CHANGE_RENAME));
                        success = true;
                    }
                }
            }
            return success;
        }

        private ListViewItem FindItem(String name)
        {
            ListViewItem item = null;
            foreach (ListViewItem listItem in drawOrderListView.Items) {
                if (listItem.Text == name) {
                    item = listItem;
                    break;
                }
            }
            return item;
        }

        private void OnRenameLayer(String oldName, String newName)
        {
            if (oldName != newName) {
                ListViewItem item = FindItem(oldName);
                if (item != null) {
                    item.Text = newName;
                }
            }
        }

        private void drawOrderListView_SizeChanged(object sender, System.EventArgs e)
        {
            drawOrderListView.Columns[0].Width = drawOrderListView.ClientSize.Width;
        }

        private void OnUpdateSelection()
        {
            if (suspendSelectionEvents > 0) {
                selectionUpdateRequired = true;
                return;
            }

            MdfMapLayer fakeLayer = null;

            // Use the selection to get the object to fire the event.
            int index = GetFirstSelectedIndex();
            if (index >= 0) {
                fakeLayer = (MdfMapLayer)mapDefInfo.Layers[index];
            }

            // Only notify others about the selection if we're visible.
            if (this.Visible && SelectionChanged != null) {
                if (fakeLayer != null) {
                    if (drawOrderListView.SelectedItems.Count == 1) {
                        SelectionChanged(this, new SelectionEventArgs(fakeLayer.Name, null));
                    } else {
                        SelectionChanged(this, new SelectionEventArgs("MULTI","MULTI"));
                    }
                } else {
                    SelectionChanged(this, new SelectionEventArgs(null, null));
                }
            }
            
            // Update toolbar.
            if (index >= 0) {
                removeLayerButton.Enabled = true;
                toolBarButtonEditLayer.Enabled = menuItemEditLayer.Enabled = true;
                moveUpMenuItem.Enabled = moveUpButton.Enabled = index > 0;
                moveDownMenuItem.Enabled = moveDownButton.Enabled =
                    drawOrderListView.SelectedIndices[drawOrderListView.SelectedItems.Count-1] < drawOrderListView.Items.Count-1;
                toolBarButtonRename.Enabled =
                    renameMenuItem.Enabled = drawOrderListView.SelectedItems.Count == 1;
            } else {
                toolBarButtonEditLayer.Enabled = menuItemEditLayer.Enabled = false;
                menuItemRemove.Enabled = removeLayerButton.Enabled = false;
                moveDownMenuItem.Enabled = moveDownButton.Enabled = false;
                moveUpMenuItem.Enabled = moveUpButton.Enabled = false;
                toolBarButtonRename.Enabled = renameMenuItem.Enabled = false;
            }
            UpdateCutCopyPasteStatus();
        }

        // Temporarily shut off messages to notify of selection changes.
        private void SuspendSelectionEvents()
        {
            suspendSelectionEvents++;
        }

        private void ResumeSelectionEvents()
        {
            if (suspendSelectionEvents > 0) {
                suspendSelectionEvents--;
            }
            if (suspendSelectionEvents == 0 && selectionUpdateRequired) {
                selectionUpdateRequired = false;
                OnUpdateSelection();
            }
        }

        // Select the indicated layer.
        public void SelectSingleLayer(String layerName)
        {
            if (drawOrderListView.SelectedItems.Count != 1 ||
                drawOrderListView.SelectedItems[0].Text != layerName)
            {
                drawOrderListView.SelectedItems.Clear();
                SelectLayer(layerName);
            }
        }

        // Select the indicated layers.
        private void SelectLayers(ArrayList layers)
        {
            if (layers != null) {
                string name;
                foreach (object layer in layers) {
                    name = null;
                    if (layer is MdfMapLayer) {
                        name = ((MdfMapLayer)layer).Name;
                    } else if (layer is String) {
                        name = (string)layer;
                    }
                    SelectLayer(name);
                }
            }
        }

        private void SelectLayer(String layerName)
        {
            ListViewItem item = FindItem(layerName);
            if (item != null) {
                item.Selected = true;
            }
        }

        //
        // Cut/copy/paste implementation
        //

        // Can we copy/cut, paste here?
        public bool CanCopy
        {
            get { return drawOrderListView.SelectedItems.Count > 0 && !IsEditingItem; }
        }

        public bool CanPaste
        {
            get { return itemsToCopy != null && itemsToCopy.Count > 0 && !IsEditingItem; }
        }

        bool editingLayerName = false;

        public bool IsEditingItem
        {
            get{ return editingLayerName; }
        }

        // Copy/cut
        public void CopySelectedItems(bool toCut)
        {
            // Clear any cut/copy info on the currently selected items
            ClearItemsToCopy();

            if (CanCopy) {

                // Reset all items to default color
                foreach (ListViewItem item in drawOrderListView.Items) {
                    item.ForeColor = foregroundColor;
                }

                if (itemsToCopy == null) {
                    itemsToCopy = new ArrayList();
                } else {
                    itemsToCopy.Clear();
                }

                cutting = toCut;
                foreach (ListViewItem item in drawOrderListView.SelectedItems) {
                    if (toCut) {
                        // Gray items which are cut
                        foregroundColor = item.ForeColor;
                        item.ForeColor = System.Drawing.Color.Gainsboro;
                    }
                    itemsToCopy.Add(this.MapDefInfo.GetLayer(item.Text));
                }
                UpdateCutCopyPasteStatus();
            }
        }

        // Paste
        public void PasteItems()
        {
            if (CanPaste) {
                try {
                    SuspendSelectionEvents();

                    if (cutting) {
                        PasteCutItems();
                    } else {
                        PasteCopiedItems();
                    }
                    cutting = false;  // Reset cut action at first paste.
                    RebuildListView();
                } finally {
                    ResumeSelectionEvents();
                }
                UpdateCutCopyPasteStatus();
            }
        }
        
        private MdfMapLayer GetNewLayer(MdfMapLayer orig)
        {
            MdfMapLayer newLayer = (MdfMapLayer)orig.Clone();
            newLayer.Name = mapDefInfo.GetUniqueLayerName(orig.Name);
            return newLayer;
        }

        private void PasteCopiedItems()
        {
            ArrayList titleList = new ArrayList();

            // Place new layers at the end of the list, but
            // if a layer is selected insert above that
            int ix = GetFirstSelectedIndex();
            if (ix < 0) {
                ix = drawOrderListView.Items.Count;
            }

            // Now create the new layer with a unique layer name
            MdfMapLayer newLayer = GetNewLayer((MdfMapLayer)itemsToCopy[0]);
            titleList.Add(newLayer.Name);

            // Add a compound action if we have multiple items
            CommandHandler ch = CommandHandler.FindCommandHandler(this);
            ch.AddCommand(new AddLayerCommand(mapDefInfo, newLayer, ix, CHANGE_COPYLAYER));
            if (itemsToCopy.Count > 1) {
                try {
                    ch.StartCompositeCommand(CHANGE_COPYLAYERS);
                    for (int i=1; i<itemsToCopy.Count; i++) {
                        ix++;
                        newLayer = GetNewLayer((MdfMapLayer)itemsToCopy[i]);
                        titleList.Add(newLayer.Name);
                        ch.AddCommand(new AddLayerCommand(mapDefInfo, newLayer, ix, CHANGE_COPYLAYER));
                    }
                } finally {
                    ch.EndCompositeCommand();
                }
            }
            RebuildListView();

            // Select these items
            drawOrderListView.SelectedItems.Clear();
            SelectLayers(titleList);
            UpdateCutCopyPasteStatus();
        }

        private void PasteCutItems()
        {
            // Place new layers at the end of the list, but
            // if a layer is selectedm insert it above that
            int ix = GetFirstSelectedIndex();
            if (ix < 0) {
                ix = drawOrderListView.Items.Count;
            }

            MoveItems(itemsToCopy, ix);
            ClearItemsToCopy();
        }

        // Remove
        private void RemoveSelectedItems()
        {
            if (CanCopy) {
                int[] indices = GetSelectedIndices();
                int indicesLength = indices == null ? 0 : indices.Length;

                try {
                    if (indicesLength > 0) {
                        SuspendSelectionEvents();

                        // Remove last item
                        RemoveItem(indices[indicesLength-1]);

                        if (indicesLength > 1) {
                            // Multiple items
                            CommandHandler ch = CommandHandler.FindCommandHandler(this);
                            try {
                                ch.StartCompositeCommand(CHANGE_REMOVELAYERS);
                                for (int i=indicesLength-2; i>=0; i--) {
                                    RemoveItem(indices[i]);
                                }
                            } finally {
                                ch.EndCompositeCommand();
                            }
                        }
                    }
                } finally {
                    ResumeSelectionEvents();
                }

                // The selection may be messed up.  Reset it.
                drawOrderListView.SelectedItems.Clear();
                if (drawOrderListView.Items.Count > 0) {
                    int ix = indices[0] > 0 ? indices[0] - 1 : 0;
                    drawOrderListView.Items[ix].Selected = true;
                }
                UpdateCutCopyPasteStatus();
            }
        }

        private void RemoveItem(int index)
        {
            MdfMapLayer layer = mapDefInfo.GetLayer(drawOrderListView.Items[index].Text);
            if (layer != null) {
                // Be sure this item isn't in the copy list.
                if (itemsToCopy != null && itemsToCopy.Contains(layer)) {
                    itemsToCopy.Remove(layer);
                }

                // Do the remove command
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                ch.AddCommand(new RemoveLayerCommand(mapDefInfo, layer, CHANGE_REMOVELAYER));
            }
        }

        private void menuItemEditLayer_Click(object sender, System.EventArgs e)
        {
            EditSelectedItem();
        }

        private void addLayerMenuItem_Click(object sender, System.EventArgs e)
        {
            AddNewLayer();
        }

        private void moveUpMenuItem_Click(object sender, System.EventArgs e)
        {
            MoveItemsUp();
        }

        private void moveDownMenuItem_Click(object sender, System.EventArgs e)
        {
            MoveItemsDown();
        }
        private void renameMenuItem_Click(object sender, System.EventArgs e)
        {
            RenameSelectedLayer();
        }
    }
}
