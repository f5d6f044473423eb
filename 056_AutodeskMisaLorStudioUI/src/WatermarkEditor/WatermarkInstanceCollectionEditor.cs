/*
 * Provides a WinForms control that lists the watermark instances of an
 * IWatermarkInstanceCollection and lets the user add, remove, reorder, rename, cut, copy, paste
 * and drag them. Model changes made here are wrapped in undoable command objects (insert, copy,
 * move, remove, or SetPropertyCommand for names) and handed to the CommandHandler found for this
 * control. After its commands run, each editing method rebuilds the ListView from the model with
 * BuildItemList. While it runs, mIsUpdating stops the model's CollectionChanged notification from
 * causing a second rebuild. A suspend counter defers selection handling until a batch finishes.
 * Selection then drives the appearance, position and preview child editors and the enabled state
 * of toolbar and menu items.
 */
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;
using static Autodesk.MisaLor.Studio.Site.UI.SiteExplorer;
using Autodesk.MisaLor.Studio.UI.Command;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;
using ADWF = Autodesk.Gis.ObjectModels.WatermarkDefinition;
using System.Linq;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    /// <summary>
    /// The WatermarkInstanceCollectionEditor is used to edit the watermarks of a
    /// MapDefinition or WebLayout. This editor supports cut, copy, paste, and
    /// drag and drop, as well as undo and redo.
    /// </summary>
    public class WatermarkInstanceCollectionEditor : UserControl
    {
        #region Static Class Members

        /// <summary>
        /// Background painted on the list item under the pointer during DragOver; the item's
        /// earlier color is kept in prevItemColor so it can be put back when the pointer moves on.
        /// </summary>
        private static readonly Color HighlightColor = Color.LightGray;
        /// <summary>
        /// Data format under which a site explorer drag carries a TransferData of resources;
        /// GetTransferedWatermarks checks for it.
        /// </summary>
        private const string DATA_FORMAT_SITE_EXPLORER_TRANSFER = "Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData";
        /// <summary>
        /// Data format used for drags started inside this list; ItemDrag stores the selected
        /// watermark instances under it and GetDraggedWatermarks reads them back.
        /// </summary>
        private const string DATA_FORMAT_WATERMARK_INSTANCE_LIST = "System.Collections.Generic.IList<Autodesk.MisaLor.Studio.UI.WatermarkEditor.IWatermarkInstanceEditable>";

        #endregion

        #region Members

        /// <summary>
        /// Designer container that owns the image lists; it is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private ImageList imageList1;
        private Panel collectionPanel;
        private ToolBar collectionToolbar;
        private ToolBarButton newWatermarkButton;
        private ToolBarButton toolBarButtonEditWatermark;
        private ToolBarButton toolBarButtonRename;
        private ToolBarButton separator1;
        private ToolBarButton moveUpButton;
        private ToolBarButton moveDownButton;
        private ToolBarButton separator2;
        private ToolBarButton cutButton;
        private ToolBarButton copyButton;
        private ToolBarButton pasteButton;
        private ToolBarButton separator3;
        private ToolBarButton removeWatermarkButton;
        private GroupBox collectionGroupBox;
        private ListView watermarkListView;
        private ColumnHeader columnHeader1;
        private GroupBox positionGroupBox;
        private WatermarkPositionEditor watermarkPositionEditor;
        private GroupBox previewGoupBox;
        private WatermarkAppearancePreview watermarkAppearancePreview;
        private GroupBox appearanceGroupBox;
        private WatermarkAppearanceEditor watermarkAppearanceEditor;
        private ContextMenu listContextMenu;
        private MenuItem addWatermarkMenuItem;
        private MenuItem menuItemEditWatermark;
        private MenuItem menuSeparator1;
        private MenuItem moveUpMenuItem;
        private MenuItem moveDownMenuItem;
        private MenuItem menuSeparator2;
        private MenuItem menuItemCut;
        private MenuItem menuItemCopy;
        private MenuItem menuItemPaste;
        private MenuItem menuSeparator3;
        private MenuItem renameMenuItem;
        private MenuItem menuItemRemove;
        private ImageList watermarkIconList;

        /// <summary>
        /// Fore color taken from a cut item and written back to items when a new cut or copy starts
        /// or when cut items are moved; it holds default(Color) until the first cut.
        /// </summary>
        private Color foregroundColor;
        /// <summary>
        /// Collection being edited; the Model setter moves the CollectionChanged subscription from
        /// the old collection to the new one.
        /// </summary>
        private IWatermarkInstanceCollection mModel;
        /// <summary>
        /// Re-entrancy guard: while true, UpdateList ignores CollectionChanged from the model.
        /// Editing methods save the old value, set it around their command calls, restore it, and
        /// then call BuildItemList themselves.
        /// </summary>
        private bool mIsUpdating;
        /// <summary>
        /// Cache for the CommandHandler property, filled on first use.
        /// </summary>
        private CommandHandler mCommandHandler;
        /// <summary>
        /// Internal clipboard holding the watermark instances taken by the last cut or copy. These
        /// are the live model objects; copies are made only at paste time through GetNewWatermark.
        /// </summary>
        private readonly List<IWatermarkInstanceEditable> itemsToCopy = new List<IWatermarkInstanceEditable>();
        /// <summary>
        /// True when itemsToCopy came from a cut, so a paste moves the items instead of copying
        /// them; every paste sets it back to false.
        /// </summary>
        private bool cutting;
        /// <summary>
        /// Nesting depth of SuspendSelectionEvents/ResumeSelectionEvents; while above zero,
        /// OnUpdateSelection only records that an update is pending.
        /// </summary>
        private int suspendSelectionEvents;
        /// <summary>
        /// Set when a selection update was deferred or when BuildItemList leaves an empty list; the
        /// last ResumeSelectionEvents consumes it and runs OnUpdateSelection once.
        /// </summary>
        private bool selectionUpdateRequired;
        /// <summary>
        /// Item currently painted with HighlightColor during a drag, and its background from before
        /// the highlight.
        /// </summary>
        private ListViewItem highlightedItem;
        private Color prevItemColor;
        /// <summary>
        /// One dialog shared by every instance of this editor; BrowseWatermarkResource creates it
        /// on first use and reuses it afterwards.
        /// </summary>
        private static OpenResourceDialogForm watermarkResourceBrowser;

        #endregion
        #region Construction and Disposal

        /// <summary>
        /// Constructs the editor.
        /// </summary>
        public WatermarkInstanceCollectionEditor()
        {
            // The designer code creates watermarkAppearanceEditor, so it must run before the
            // events below are subscribed.
            InitializeComponent();

            // Keep the preview in step with transparency and rotation edits as they happen; apart
            // from this, the preview only receives a new model in OnUpdateSelection.
            watermarkAppearanceEditor.TransparencyChanged += new EventHandler(watermarkAppearanceEditor_TransparencyChanged);
            watermarkAppearanceEditor.RotationChanged += new EventHandler(watermarkAppearanceEditor_RotationChanged);

            // CutCopyPasteHandler is static, so every editor instance receives every Cut, Copy,
            // Paste and Delete request. The handlers check ContainsFocus so that only the focused
            // editor acts, although cut and copy clear the internal clipboard in every instance.
            CutCopyPasteHandler.CutNeeded += CutCopyPasteHandler_CutNeeded;
            CutCopyPasteHandler.CopyNeeded += CutCopyPasteHandler_CopyNeeded;
            CutCopyPasteHandler.PasteNeeded += CutCopyPasteHandler_PasteNeeded;
            CutCopyPasteHandler.DeleteNeeded += CutCopyPasteHandler_DeleteNeeded;
            // Registration is undone in Dispose with DeregisterControl.
            CutCopyPasteHandler.RegisterControl(this);
        }

        /// <summary>
        /// Unsubscribes from the static handler on every call, whatever the value of disposing,
        /// because subscriptions to static events keep this control reachable.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            CutCopyPasteHandler.CutNeeded -= this.CutCopyPasteHandler_CutNeeded;
            CutCopyPasteHandler.CopyNeeded -= this.CutCopyPasteHandler_CopyNeeded;
            CutCopyPasteHandler.PasteNeeded -= this.CutCopyPasteHandler_PasteNeeded;
            CutCopyPasteHandler.DeleteNeeded -= this.CutCopyPasteHandler_DeleteNeeded;
            CutCopyPasteHandler.DeregisterControl(this);

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout, which also wires every ListView, menu and toolbar handler
        /// used below; renaming a handler must be mirrored here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WatermarkInstanceCollectionEditor));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.collectionPanel = new System.Windows.Forms.Panel();
            this.collectionGroupBox = new System.Windows.Forms.GroupBox();
            this.watermarkListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.listContextMenu = new System.Windows.Forms.ContextMenu();
            this.addWatermarkMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItemEditWatermark = new System.Windows.Forms.MenuItem();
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
            this.watermarkIconList = new System.Windows.Forms.ImageList(this.components);
            this.collectionToolbar = new System.Windows.Forms.ToolBar();
            this.newWatermarkButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonEditWatermark = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRename = new System.Windows.Forms.ToolBarButton();
            this.separator1 = new System.Windows.Forms.ToolBarButton();
            this.moveUpButton = new System.Windows.Forms.ToolBarButton();
            this.moveDownButton = new System.Windows.Forms.ToolBarButton();
            this.separator2 = new System.Windows.Forms.ToolBarButton();
            this.cutButton = new System.Windows.Forms.ToolBarButton();
            this.copyButton = new System.Windows.Forms.ToolBarButton();
            this.pasteButton = new System.Windows.Forms.ToolBarButton();
            this.separator3 = new System.Windows.Forms.ToolBarButton();
            this.removeWatermarkButton = new System.Windows.Forms.ToolBarButton();
            this.positionGroupBox = new System.Windows.Forms.GroupBox();
            this.watermarkPositionEditor = new Autodesk.MisaLor.Studio.UI.WatermarkEditor.WatermarkPositionEditor();
            this.previewGoupBox = new System.Windows.Forms.GroupBox();
            this.watermarkAppearancePreview = new Autodesk.MisaLor.Studio.UI.WatermarkEditor.WatermarkAppearancePreview();
            this.appearanceGroupBox = new System.Windows.Forms.GroupBox();
            this.watermarkAppearanceEditor = new Autodesk.MisaLor.Studio.UI.WatermarkEditor.WatermarkAppearanceEditor();
            this.collectionPanel.SuspendLayout();
            this.collectionGroupBox.SuspendLayout();
            this.positionGroupBox.SuspendLayout();
            this.previewGoupBox.SuspendLayout();
            this.appearanceGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "add_watermark.ico");
            this.imageList1.Images.SetKeyName(1, "remove.png");
            this.imageList1.Images.SetKeyName(2, "move_up.png");
            this.imageList1.Images.SetKeyName(3, "move_down.png");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "duplicate.png");
            this.imageList1.Images.SetKeyName(6, "");
            this.imageList1.Images.SetKeyName(7, "edit_mode.png");
            this.imageList1.Images.SetKeyName(8, "rename.png");
            // 
            // collectionPanel
            // 
            this.collectionPanel.Controls.Add(this.collectionGroupBox);
            this.collectionPanel.Controls.Add(this.collectionToolbar);
            resources.ApplyResources(this.collectionPanel, "collectionPanel");
            this.collectionPanel.Name = "collectionPanel";
            // 
            // collectionGroupBox
            // 
            this.collectionGroupBox.Controls.Add(this.watermarkListView);
            resources.ApplyResources(this.collectionGroupBox, "collectionGroupBox");
            this.collectionGroupBox.Name = "collectionGroupBox";
            this.collectionGroupBox.TabStop = false;
            // 
            // watermarkListView
            // 
            this.watermarkListView.AllowDrop = true;
            this.watermarkListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.watermarkListView.ContextMenu = this.listContextMenu;
            resources.ApplyResources(this.watermarkListView, "watermarkListView");
            this.watermarkListView.FullRowSelect = true;
            this.watermarkListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.watermarkListView.HideSelection = false;
            this.watermarkListView.LabelEdit = true;
            this.watermarkListView.LargeImageList = this.watermarkIconList;
            this.watermarkListView.Name = "watermarkListView";
            this.watermarkListView.SmallImageList = this.watermarkIconList;
            this.watermarkListView.UseCompatibleStateImageBehavior = false;
            this.watermarkListView.View = System.Windows.Forms.View.List;
            this.watermarkListView.AfterLabelEdit += watermarkListView_AfterLabelEdit;
            this.watermarkListView.SelectedIndexChanged += watermarkListView_SelectedIndexChanged;
            this.watermarkListView.SizeChanged += watermarkListView_SizeChanged;
            this.watermarkListView.DoubleClick += watermarkListView_DoubleClick;
            this.watermarkListView.Leave += watermarkListView_Leave;
            this.watermarkListView.Enter += watermarkListView_Enter;
            this.watermarkListView.DragDrop += watermarkListView_DragDrop;
            this.watermarkListView.BeforeLabelEdit += watermarkListView_BeforeLabelEdit;
            this.watermarkListView.KeyDown += watermarkListView_KeyDown;
            this.watermarkListView.ItemDrag += watermarkListView_ItemDrag;
            this.watermarkListView.DragOver += watermarkListView_DragOver;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // listContextMenu
            // 
            this.listContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.addWatermarkMenuItem,
            this.menuItemEditWatermark,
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
            // addWatermarkMenuItem
            // 
            this.addWatermarkMenuItem.Index = 0;
            resources.ApplyResources(this.addWatermarkMenuItem, "addWatermarkMenuItem");
            this.addWatermarkMenuItem.Click += new System.EventHandler(this.addWatermarkMenuItem_Click);
            // 
            // menuItemEditWatermark
            // 
            this.menuItemEditWatermark.Index = 1;
            resources.ApplyResources(this.menuItemEditWatermark, "menuItemEditWatermark");
            this.menuItemEditWatermark.Click += new System.EventHandler(this.menuItemEditWatermark_Click);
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
            // watermarkIconList
            // 
            this.watermarkIconList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("watermarkIconList.ImageStream")));
            this.watermarkIconList.TransparentColor = System.Drawing.Color.Transparent;
            this.watermarkIconList.Images.SetKeyName(0, "watermark_resource.ico");
            // 
            // collectionToolbar
            // 
            resources.ApplyResources(this.collectionToolbar, "collectionToolbar");
            this.collectionToolbar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.newWatermarkButton,
            this.toolBarButtonEditWatermark,
            this.toolBarButtonRename,
            this.separator1,
            this.moveUpButton,
            this.moveDownButton,
            this.separator2,
            this.cutButton,
            this.copyButton,
            this.pasteButton,
            this.separator3,
            this.removeWatermarkButton});
            this.collectionToolbar.Divider = false;
            this.collectionToolbar.ImageList = this.imageList1;
            this.collectionToolbar.Name = "collectionToolbar";
            this.collectionToolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.collectionToolbar_ButtonClick);
            // 
            // newWatermarkButton
            // 
            resources.ApplyResources(this.newWatermarkButton, "newWatermarkButton");
            this.newWatermarkButton.Name = "newWatermarkButton";
            // 
            // toolBarButtonEditWatermark
            // 
            resources.ApplyResources(this.toolBarButtonEditWatermark, "toolBarButtonEditWatermark");
            this.toolBarButtonEditWatermark.Name = "toolBarButtonEditWatermark";
            // 
            // toolBarButtonRename
            // 
            resources.ApplyResources(this.toolBarButtonRename, "toolBarButtonRename");
            this.toolBarButtonRename.Name = "toolBarButtonRename";
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            this.separator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // moveUpButton
            // 
            resources.ApplyResources(this.moveUpButton, "moveUpButton");
            this.moveUpButton.Name = "moveUpButton";
            // 
            // moveDownButton
            // 
            resources.ApplyResources(this.moveDownButton, "moveDownButton");
            this.moveDownButton.Name = "moveDownButton";
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            this.separator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // cutButton
            // 
            resources.ApplyResources(this.cutButton, "cutButton");
            this.cutButton.Name = "cutButton";
            // 
            // copyButton
            // 
            resources.ApplyResources(this.copyButton, "copyButton");
            this.copyButton.Name = "copyButton";
            // 
            // pasteButton
            // 
            resources.ApplyResources(this.pasteButton, "pasteButton");
            this.pasteButton.Name = "pasteButton";
            // 
            // separator3
            // 
            this.separator3.Name = "separator3";
            this.separator3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // removeWatermarkButton
            // 
            resources.ApplyResources(this.removeWatermarkButton, "removeWatermarkButton");
            this.removeWatermarkButton.Name = "removeWatermarkButton";
            // 
            // positionGroupBox
            // 
            this.positionGroupBox.Controls.Add(this.watermarkPositionEditor);
            resources.ApplyResources(this.positionGroupBox, "positionGroupBox");
            this.positionGroupBox.Name = "positionGroupBox";
            this.positionGroupBox.TabStop = false;
            // 
            // watermarkPositionEditor
            // 
            resources.ApplyResources(this.watermarkPositionEditor, "watermarkPositionEditor");
            this.watermarkPositionEditor.Name = "watermarkPositionEditor";
            // 
            // previewGoupBox
            // 
            this.previewGoupBox.Controls.Add(this.watermarkAppearancePreview);
            resources.ApplyResources(this.previewGoupBox, "previewGoupBox");
            this.previewGoupBox.Name = "previewGoupBox";
            this.previewGoupBox.TabStop = false;
            // 
            // watermarkAppearancePreview
            // 
            resources.ApplyResources(this.watermarkAppearancePreview, "watermarkAppearancePreview");
            this.watermarkAppearancePreview.Name = "watermarkAppearancePreview";
            // 
            // appearanceGroupBox
            // 
            this.appearanceGroupBox.Controls.Add(this.watermarkAppearanceEditor);
            resources.ApplyResources(this.appearanceGroupBox, "appearanceGroupBox");
            this.appearanceGroupBox.Name = "appearanceGroupBox";
            this.appearanceGroupBox.TabStop = false;
            // 
            // watermarkAppearanceEditor
            // 
            resources.ApplyResources(this.watermarkAppearanceEditor, "watermarkAppearanceEditor");
            this.watermarkAppearanceEditor.Name = "watermarkAppearanceEditor";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.appearanceGroupBox);
            this.Controls.Add(this.positionGroupBox);
            this.Controls.Add(this.previewGoupBox);
            this.Controls.Add(this.collectionPanel);
            this.Name = "WatermarkInstanceCollectionEditor";
            this.collectionPanel.ResumeLayout(false);
            this.collectionPanel.PerformLayout();
            this.collectionGroupBox.ResumeLayout(false);
            this.positionGroupBox.ResumeLayout(false);
            this.previewGoupBox.ResumeLayout(false);
            this.appearanceGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Updating Code

        /// <summary>
        /// Forwards rotation edits straight to the preview.
        /// </summary>
        void watermarkAppearanceEditor_RotationChanged(object sender, EventArgs e)
        {
            watermarkAppearancePreview.Rotation = watermarkAppearanceEditor.Rotation;
        }

        /// <summary>
        /// Forwards transparency edits straight to the preview.
        /// </summary>
        void watermarkAppearanceEditor_TransparencyChanged(object sender, EventArgs e)
        {
            watermarkAppearancePreview.Transparency = watermarkAppearanceEditor.Transparency;
        }

        /// <summary>
        /// Gets or sets the create group label.
        /// </summary>
        /// <value>The label.</value>
        [DefaultValue(true)]
        [Description("Label on collection group.")]
        [Browsable(true)]
        public string CollectionGroupLabel
        {
            get { return collectionGroupBox.Text; }
            set { collectionGroupBox.Text = value; }
        }

        /// <summary>
        /// Gets or sets the model - this is the data that drives the control.
        /// </summary>
        /// <value>The model.</value>
        [DefaultValue(null)]
        [Localizable(true)]
        [Browsable(false)]
        public IWatermarkInstanceCollection Model
        {
            get { return mModel; }
            // Assigning the collection that is already set does nothing, so repeated assignment
            // never adds a second CollectionChanged subscription.
            set
            {
                if (mModel == value)
                    return;

                if (mModel != null)
                    mModel.CollectionChanged -= Model_CollectionChanged;

                mModel = value;

                // With a null model the list keeps its current items; nothing clears it.
                if (mModel != null)
                {
                    // The list is filled before subscribing, so the first fill does not go through
                    // Model_CollectionChanged.
                    UpdateList();
                    mModel.CollectionChanged += Model_CollectionChanged;
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole list on any collection change; the details in e are not used.
        /// </summary>
        private void Model_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateList();
        }

        /// <summary>
        /// Runs BuildItemList unless there is no model or an edit in this editor is already under
        /// way (mIsUpdating), in which case the edit does its own rebuild.
        /// </summary>
        private void UpdateList()
        {
            if (mModel == null)
                return;

            if (mIsUpdating)
                return;

            mIsUpdating = true;

            BuildItemList();

            mIsUpdating = false;
        }

        /// <summary>
        /// ListViewItem bound to one watermark instance. It shows the instance's name, colors the
        /// text by usage, and follows Name changes through PropertyChanged. Tag holds the same
        /// instance, which the selection helpers compare by reference.
        /// </summary>
        private class WatermarkListItem : ListViewItem
        {
            private static readonly Color ALL_USAGE_COLOR = Color.Black;
            private static readonly Color WMS_USAGE_COLOR = Color.Blue;
            private static readonly Color VIEWER_USAGE_COLOR = Color.DarkRed;

            private readonly IWatermarkInstanceEditable mWatermark;

            public WatermarkListItem(IWatermarkInstanceEditable watermark)
            {
                mWatermark = watermark;
                mWatermark.PropertyChanged += mWatermark_PropertyChanged;
                Tag = mWatermark;
                Text = mWatermark.Name;
                ImageIndex = 0;

                // Usage WMS is shown in blue, Viewer in dark red, and any other value in black.
                switch (mWatermark.Usage)
                {
                    case Autodesk.Gis.ObjectModels.WatermarkDefinition.Usage.WMS:
                        ForeColor = WMS_USAGE_COLOR;
                        break;
                    case Autodesk.Gis.ObjectModels.WatermarkDefinition.Usage.Viewer:
                        ForeColor = VIEWER_USAGE_COLOR;
                        break;
                    default:
                        ForeColor = ALL_USAGE_COLOR;
                        break;
                }
            }

            /// <summary>
            /// Finalizer repeats the unsubscription that Detach performs.
            /// </summary>
            ~WatermarkListItem()
            {
                mWatermark.PropertyChanged -= mWatermark_PropertyChanged;
            }

            /// <summary>
            /// BuildItemList calls this before discarding items, so the watermark stops raising
            /// events into an item that is no longer listed.
            /// </summary>
            public void Detach()
            {
                mWatermark.PropertyChanged -= mWatermark_PropertyChanged;
            }

            public IWatermarkInstanceEditable Model
            {
                get { return mWatermark; }
            }

            /// <summary>
            /// Only Name changes are mirrored. A later usage change does not recolor the item until
            /// the list is rebuilt, because the color is set only in the constructor.
            /// </summary>
            private void mWatermark_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (string.Equals(e.PropertyName, "Name", StringComparison.InvariantCulture))
                {
                    // Text is assigned only when it actually differs, which avoids a redundant
                    // item update.
                    if (!string.Equals(mWatermark.Name, Text, StringComparison.InvariantCulture))
                        Text = mWatermark.Name;
                }
            }
        }

        #endregion
        #region Undo/Redo

        /// <summary>
        /// Undoable insert of a new instance built from a WatermarkInfo at a fixed index. Undo
        /// removes whatever sits at that index, so it relies on the collection being in the state
        /// that Execute left.
        /// </summary>
        private class InsertWatermarkCommand : Command.Command
        {
            private readonly IWatermarkInstanceCollection mCollection;
            private readonly WatermarkInfo mInfo;
            private IWatermarkInstanceEditable mWatermark;
            private readonly int mIndex;

            public InsertWatermarkCommand(IWatermarkInstanceCollection collection, WatermarkInfo info, int index, string description)
                : base(description)
            {
                mCollection = collection;
                mInfo = info;
                mIndex = index;
            }

            public override void Execute()
            {
                base.Execute();
                // Each Execute call creates the instance from mInfo again, so running it twice
                // yields two different objects.
                mWatermark = mCollection.InsertWatermarkInstance(mIndex, mInfo);
            }

            public override void Undo()
            {
                base.Undo();
                mCollection.Remove(mIndex);
                mWatermark = null;
            }
        }

        /// <summary>
        /// Like InsertWatermarkCommand, but inserts an instance that already exists (one made by
        /// GetNewWatermark), so every Execute call inserts the same object.
        /// </summary>
        private class CopyWatermarkCommand : Command.Command
        {
            private readonly IWatermarkInstanceCollection mCollection;
            private readonly IWatermarkInstanceEditable mWatermark;
            private readonly int mIndex;

            public CopyWatermarkCommand(IWatermarkInstanceCollection collection, IWatermarkInstanceEditable watermark, int index, string description)
                : base(description)
            {
                mCollection = collection;
                mWatermark = watermark;
                mIndex = index;
            }

            public override void Execute()
            {
                base.Execute();
                mCollection.InsertWatermarkInstance(mIndex, mWatermark);
            }

            public override void Undo()
            {
                base.Undo();
                mCollection.Remove(mIndex);
            }
        }

        /// <summary>
        /// Moves an instance by removing it at mOldIndex and inserting it at mNewIndex, an index in
        /// the list after the removal. Example: in [A,B,C], old 0 and new 2 removes A to get [B,C],
        /// then inserts at 2 to get [B,C,A]. Undo takes the item at mNewIndex back to mOldIndex.
        /// </summary>
        private class MoveWatermarkCommand : Command.Command
        {
            private readonly IWatermarkInstanceCollection mCollection;
            private readonly int mOldIndex;
            private readonly int mNewIndex;
            private IWatermarkInstanceEditable mWatermark;

            public MoveWatermarkCommand(IWatermarkInstanceCollection collection, int oldIndex, int newIndex, string description)
                : base(description)
            {
                mCollection = collection;
                mOldIndex = oldIndex;
                mNewIndex = newIndex;
            }

            public override void Execute()
            {
                base.Execute();
                // The instance is looked up when the command runs, not when it is built, so the
                // command moves whatever sits at mOldIndex at that moment.
                mWatermark = mCollection.GetInstance(mOldIndex);
                mCollection.Remove(mOldIndex);
                mCollection.InsertWatermarkInstance(mNewIndex, mWatermark);
            }

            public override void Undo()
            {
                base.Undo();
                mWatermark = mCollection.GetInstance(mNewIndex);
                mCollection.Remove(mNewIndex);
                mCollection.InsertWatermarkInstance(mOldIndex, mWatermark);
            }
        }

        /// <summary>
        /// Execute captures the instance at mIndex before removing it, so Undo can put that same
        /// object back at the same index.
        /// </summary>
        private class RemoveWatermarkCommand : Command.Command
        {
            private readonly IWatermarkInstanceCollection mCollection;
            private IWatermarkInstanceEditable mWatermark;
            private readonly int mIndex;

            public RemoveWatermarkCommand(IWatermarkInstanceCollection collection, int index, string description)
                : base(description)
            {
                mCollection = collection;
                mIndex = index;
            }

            public override void Execute()
            {
                base.Execute();
                mWatermark = mCollection.GetInstance(mIndex);
                mCollection.Remove(mIndex);
            }

            public override void Undo()
            {
                base.Undo();
                mCollection.InsertWatermarkInstance(mIndex, mWatermark);
            }
        }

        #endregion
        #region CutCopyPasteBase

        /// <summary>
        /// Resolved on first use rather than in the constructor and then cached; because of the ??
        /// operator, a null result is looked up again on the next access.
        /// </summary>
        private CommandHandler CommandHandler
        {
            get { return mCommandHandler ?? (mCommandHandler = CommandHandler.FindCommandHandler(this)); }
        }

        /// <summary>
        /// Clears the internal clipboard on every cut request, even one meant for another editor,
        /// so only the focused editor keeps a pending cut or copy.
        /// </summary>
        private void CutCopyPasteHandler_CutNeeded(object sender, EventArgs e)
        {
            ClearItemsToCopy();

            if (ContainsFocus)
                CopySelectedItems(true);
        }

        /// <summary>
        /// Delete works only while this editor has focus, something is selected and no label edit
        /// is open (the CanCopy conditions).
        /// </summary>
        private void CutCopyPasteHandler_DeleteNeeded(object sender, EventArgs e)
        {
            if (!ContainsFocus)
                return;

            if (!CanCopy)
                return;

            RemoveSelectItems();
        }

        /// <summary>
        /// Removes the selected items from the highest index down, so no removal shifts an index
        /// still waiting to be removed. Example: with selection [1,3], index 3 goes first; removing
        /// 1 first would move the old item 3 to index 2.
        /// </summary>
        private void RemoveSelectItems()
        {
            var indices = GetSelectedIndices();

            if (indices.Count == 0)
                return;

            // Code assumes that the indices are sorted.

            // This method needs to suspend the collection changed event because this editor contains
            // its own better logic for updating that is more specific - that is, it knows which items
            // should be selected

            bool old = mIsUpdating;
            mIsUpdating = true;

            try
            {
                SuspendSelectionEvents();

                // The highest index is removed as its own command; the rest are added inside a
                // composite command named for multiple removals.
                RemoveItem(indices[indices.Count - 1]);
                if (indices.Count != 1)
                {
                    try
                    {
                        CommandHandler.StartCompositeCommand(LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.RemoveWatermarks"));
                        for (int index = indices.Count - 2; index >= 0; index--)
                            RemoveItem(indices[index]);
                    }
                    finally
                    {
                        CommandHandler.EndCompositeCommand();
                    }
                }
            }
            finally
            {
                ResumeSelectionEvents();
            }

            mIsUpdating = old;

            // A single rebuild after all commands, since CollectionChanged was ignored while they
            // ran.
            BuildItemList();

            watermarkListView.SelectedItems.Clear();
            if (watermarkListView.Items.Count > 0)
                watermarkListView.Items[indices[0] > 0 ? indices[0] - 1 : 0].Selected = true;

            UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// Also drops the instance from the internal clipboard, so a later paste does not use an
        /// instance that has been taken out of the collection.
        /// </summary>
        private void RemoveItem(int index)
        {
            // Remove from clipboard
            IWatermarkInstanceEditable watermark = mModel.GetInstance(index);
            if ((itemsToCopy != null) && (itemsToCopy.Contains(watermark)))
                itemsToCopy.Remove(watermark);

            CommandHandler.AddCommand(new RemoveWatermarkCommand(mModel, index,
                LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.RemoveWatermark")));
        }

        /// <summary>
        /// Same pattern as cut: clear in every editor, fill only in the focused one.
        /// </summary>
        private void CutCopyPasteHandler_CopyNeeded(object sender, EventArgs e)
        {
            ClearItemsToCopy();

            if (ContainsFocus)
                CopySelectedItems(false);
        }

        /// <summary>
        /// Paste acts only in the focused editor and leaves the clipboard of every other editor as
        /// it is.
        /// </summary>
        private void CutCopyPasteHandler_PasteNeeded(object sender, EventArgs e)
        {
            if (ContainsFocus)
                PasteItems();
        }

        /// <summary>
        /// Shared condition for copy, cut and delete availability.
        /// </summary>
        public bool CanCopy
        {
            get { return watermarkListView.SelectedItems.Count > 0 && !IsEditingItem; }
        }

        /// <summary>
        /// Looks only at the internal clipboard, not the system clipboard, and is false while a
        /// label edit is open.
        /// </summary>
        public bool CanPaste
        {
            get { return itemsToCopy != null && itemsToCopy.Count > 0 && !IsEditingItem; }
        }

        private void ClearItemsToCopy()
        {
            itemsToCopy.Clear();
        }

        /// <summary>
        /// Fills the internal clipboard with the selected instances in selection order. For a cut,
        /// each item is grayed out (Gainsboro) and its color remembered; the model itself changes
        /// only at paste time.
        /// </summary>
        public void CopySelectedItems(bool toCut)
        {
            ClearItemsToCopy();
            if (!CanCopy)
                return;

            // Reset any items that we are currently cutting - bad things happen
            // if we do a cut and don't paste
            foreach (ListViewItem item in watermarkListView.Items)
                item.ForeColor = foregroundColor;

            // Every item was first repainted with foregroundColor, which undoes the gray of an
            // earlier cut before the new selection is marked.
            cutting = toCut;
            foreach (WatermarkListItem item in watermarkListView.SelectedItems)
            {
                if (toCut)
                {
                    // Only one color is stored; when several items are cut, the color of the last
                    // one is what later resets use.
                    foregroundColor = item.ForeColor;
                    item.ForeColor = Color.Gainsboro;
                }

                // Stores the live model instance; copies are made at paste time.
                itemsToCopy.Add(item.Model);
            }

            UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// Moves cut items to the paste position, or inserts copies of copied items there.
        /// Selection events are held back until the paste ends, so the child editors update once.
        /// </summary>
        public void PasteItems()
        {
            if (!CanPaste)
                return;

            try
            {
                SuspendSelectionEvents();

                if (cutting)
                    PasteCutItems();
                else
                    PasteCopiedItems();

                // After any paste the clipboard no longer counts as a cut. PasteCutItems also
                // empties it, whereas copied items stay available for more pastes.
                cutting = false;
            }
            finally
            {
                ResumeSelectionEvents();
            }

            UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// Inserts copies at and after the first selected index, or at the end when nothing is
        /// selected, keeping clipboard order. Example: with clipboard [X,Y] and selection at 2, the
        /// copy of X goes to 2 and the copy of Y to 3.
        /// </summary>
        private void PasteCopiedItems()
        {
            if (itemsToCopy.Count == 0)
                return;

            bool old = mIsUpdating;
            mIsUpdating = true;

            int currentIndex = GetFirstSelectedIndex();
            if (currentIndex < 0)
                currentIndex = watermarkListView.Items.Count;

            // GetNewWatermark builds the instance to insert from a clipboard entry. The first
            // insert is its own command; later ones are grouped in a composite command.
            IWatermarkInstanceEditable watermark = mModel.GetNewWatermark(itemsToCopy[0]);
            CommandHandler.AddCommand(new CopyWatermarkCommand(mModel,
                watermark, currentIndex,
                LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.CopyWatermark")));

            if (itemsToCopy.Count != 1)
            {
                try
                {
                    CommandHandler.StartCompositeCommand(LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.CopyWatermarks"));
                    for (int index = 1; index < itemsToCopy.Count; index++)
                    {
                        currentIndex++;
                        IWatermarkInstanceEditable toClone = itemsToCopy[index];
                        watermark = mModel.GetNewWatermark(toClone);
                        CommandHandler.AddCommand(new CopyWatermarkCommand(mModel,
                            watermark, currentIndex,
                            LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.CopyWatermark")));
                    }
                }
                finally
                {
                    CommandHandler.EndCompositeCommand();
                }
            }

            mIsUpdating = old;

            BuildItemList();

            watermarkListView.SelectedItems.Clear();
            // Selects list items whose Tag is the same object as a clipboard entry.
            SelectWatermarks(itemsToCopy);

            UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// Moves the cut instances to the first selected index, or to the end, then empties the
        /// clipboard so a cut can be pasted only once.
        /// </summary>
        private void PasteCutItems()
        {
            var currentIndex = GetFirstSelectedIndex();
            if (currentIndex < 0)
                currentIndex = watermarkListView.Items.Count;

            MoveItems(itemsToCopy, currentIndex);
            ClearItemsToCopy();
        }

        /// <summary>
        /// Moves each given instance to newIndex in turn, one MoveWatermarkCommand each. newIndex
        /// is an insert position in the current list, and the moved item is removed before it is
        /// inserted, so the target drops by one when the item comes from above. Example: in
        /// [A,B,C,D], moving A to drop position 3 gives oldIndex 0 &lt; 3 and newIndex 2, which
        /// yields [B,C,A,D].
        /// </summary>
        private void MoveItems(IList<IWatermarkInstanceEditable> movedWatermarks, int newIndex)
        {
            if (movedWatermarks == null || movedWatermarks.Count == 0)
                return;

            bool old = mIsUpdating;
            mIsUpdating = true;

            var oldIndex = mModel.IndexOf(movedWatermarks[0]);
            if (oldIndex < newIndex)
                newIndex--;
            CommandHandler.AddCommand(
                new MoveWatermarkCommand(mModel, oldIndex, newIndex,
                    LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.MoveWatermark")));

            if (movedWatermarks.Count != 1)
            {
                try
                {
                    CommandHandler.StartCompositeCommand(LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.MoveWatermarks"));
                    for (int index = 1; index < movedWatermarks.Count; index++)
                    {
                        // Compares with the previous item's old position. Items moved upward
                        // (target above origin) step the target down by one so they follow each
                        // other. Items moved downward keep the same target, because each removal
                        // above it shifts the slot up. Example: moving [A,B] of [A,B,C,D] to the
                        // end gives targets 3 and 3 and the result [C,D,A,B].
                        if (newIndex < oldIndex)
                            newIndex++;

                        var watermark = movedWatermarks[index];
                        oldIndex = mModel.IndexOf(watermark);

                        // Restores the normal color of a cut item at its current position; when
                        // IndexOf returns -1, no list item is touched.
                        if (oldIndex >= 0)
                            watermarkListView.Items[oldIndex].ForeColor = foregroundColor;

                        CommandHandler.AddCommand(
                            new MoveWatermarkCommand(mModel, oldIndex, newIndex,
                                LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.MoveWatermark")));
                    }
                }
                finally
                {
                    CommandHandler.EndCompositeCommand();
                }
            }

            mIsUpdating = old;

            BuildItemList();

            watermarkListView.SelectedItems.Clear();
            // Reselects the moved instances by reference after the rebuild.
            SelectWatermarks(movedWatermarks);
        }

        /// <summary>
        /// Derives toolbar and menu enabled states from CanPaste and CanCopy, and publishes the
        /// same availability to CutCopyPasteHandler. Cut, copy and delete all use CanCopy, so they
        /// are always enabled or disabled together.
        /// </summary>
        private void UpdateCutCopyPasteStatus()
        {
            // Set paste before cut or copy, cut and copy have to be sync'd, it could be a inter editor copy
            var args = new EditAvailabilityEventArgs
            {
                Paste = CanPaste,
                Copy = CanCopy,
                Cut = CanCopy,
                Delete = CanCopy
            };

            pasteButton.Enabled = menuItemPaste.Enabled = args.Paste;
            copyButton.Enabled = menuItemCut.Enabled = args.Cut;
            cutButton.Enabled = menuItemCopy.Enabled = args.Copy;
            removeWatermarkButton.Enabled = menuItemRemove.Enabled = args.Delete;

            CutCopyPasteHandler.DoEditAvailabilityChange(this, args);
        }

        /// <summary>
        /// Returns -1 when nothing is selected; the insert and paste callers treat -1 as append at
        /// the end.
        /// </summary>
        private int GetFirstSelectedIndex()
        {
            int result = -1;

            if (watermarkListView.SelectedIndices != null && watermarkListView.SelectedIndices.Count > 0)
                result = watermarkListView.SelectedIndices[0];

            return result;
        }

        /// <summary>
        /// Copies SelectedIndices into a new list, so callers can change its entries (MoveItemsUp
        /// and MoveItemsDown do) and it stays fixed while the list is rebuilt.
        /// </summary>
        private IList<int> GetSelectedIndices()
        {
            if (watermarkListView.SelectedIndices == null || watermarkListView.SelectedIndices.Count == 0)
                return new List<int>();

            return watermarkListView.SelectedIndices.Cast<int>().ToList();
        }

        /// <summary>
        /// Indices outside the item range are skipped; a null sequence just clears the selection.
        /// </summary>
        private void SelectIndices(IEnumerable<int> indices)
        {
            watermarkListView.SelectedItems.Clear();
            if (indices == null)
                return;

            foreach (int index in indices)
            {
                if (index >= 0 && index < watermarkListView.Items.Count)
                    watermarkListView.Items[index].Selected = true;
            }
        }

        #endregion
        #region BuildItemList

        /// <summary>
        /// Calls nest; each must be matched by ResumeSelectionEvents.
        /// </summary>
        private void SuspendSelectionEvents()
        {
            suspendSelectionEvents++;
        }

        /// <summary>
        /// Never goes below zero. When the last suspension ends and an update was deferred,
        /// OnUpdateSelection runs once.
        /// </summary>
        private void ResumeSelectionEvents()
        {
            if (suspendSelectionEvents > 0)
                suspendSelectionEvents--;

            if (suspendSelectionEvents == 0 && selectionUpdateRequired)
            {
                selectionUpdateRequired = false;
                OnUpdateSelection();
            }
        }

        /// <summary>
        /// Rebuilds every item from the model in model order, then restores the selection by
        /// instance identity. If none of the old selection survives, item 0 is selected. An empty
        /// list instead marks an update as pending, so the child editors and buttons are reset when
        /// events resume.
        /// </summary>
        private void BuildItemList()
        {
            try
            {
                SuspendSelectionEvents();

                // store the selected watermarks
                var selectedWatermarks = new List<IWatermarkInstanceEditable>();
                if (watermarkListView.SelectedItems.Count > 0)
                {
                    selectedWatermarks.AddRange(
                        watermarkListView.SelectedItems.Cast<WatermarkListItem>().Select(
                            item => item.Model));
                }

                // Detaches the old items so their watermarks stop notifying items that are being
                // thrown away.
                foreach (WatermarkListItem oldItem in watermarkListView.Items)
                    oldItem.Detach();
                watermarkListView.Items.Clear();
                // mModel is used here without a null check.
                for (int index = 0; index < mModel.Count; index++)
                    watermarkListView.Items.Add(new WatermarkListItem(mModel.GetInstance(index)));

                // restore the selection
                if (selectedWatermarks.Count != 0)
                {
                    foreach (WatermarkListItem item in watermarkListView.Items)
                    {
                        if (selectedWatermarks.Contains(item.Model))
                            item.Selected = true;
                    }
                }
                if (watermarkListView.SelectedItems.Count == 0)
                {
                    if (watermarkListView.Items.Count > 0)
                        watermarkListView.Items[0].Selected = true;
                    else
                        selectionUpdateRequired = true;
                }
            }
            finally
            {
                ResumeSelectionEvents();
            }
        }

        /// <summary>
        /// Call this method to notify the editor that editing is complete - and it should
        /// change the display of objects that are currently being edited.
        /// </summary>
        public void EndEditing()
        {
            // With a label edit open on the single selected item, BeginEdit is called on it again
            // and focus returns to the list.
            if (watermarkListView.SelectedItems.Count == 1 && IsEditingItem)
            {
                watermarkListView.SelectedItems[0].BeginEdit();
                watermarkListView.Focus();
            }

            // Then asks the model to RemoveDuplicateOverride; a null model skips this step.
            if (mModel != null)
                mModel.RemoveDuplicateOverride();
        }

        #endregion
        #region Event Handlers

        /// <summary>
        /// Focuses the list first, because the Cut, Copy and Paste handlers reached through
        /// CutCopyPasteHandler act only when this control ContainsFocus. Selection events are
        /// suspended for the whole action, so a multi-step action updates the child editors once.
        /// </summary>
        private void collectionToolbar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            if (!watermarkListView.Focused)
                watermarkListView.Focus();
            SuspendSelectionEvents();

            if (e.Button == newWatermarkButton)
                AddNewWatermark();
            else if (e.Button == removeWatermarkButton)
                RemoveSelectItems();
            else if (e.Button == moveUpButton)
                MoveItemsUp();
            else if (e.Button == moveDownButton)
                MoveItemsDown();
            else if (e.Button == cutButton)
                CutCopyPasteHandler.DoCutNeeded(this);
            else if (e.Button == copyButton)
                CutCopyPasteHandler.DoCopyNeeded(this);
            else if (e.Button == pasteButton)
                CutCopyPasteHandler.DoPasteNeeded(this);
            else if (e.Button == toolBarButtonEditWatermark)
                EditSelectedItem();
            else if (e.Button == toolBarButtonRename)
                RenameSelectedLayer();

            ResumeSelectionEvents();
        }

        /// <summary>
        /// Lets the user pick a watermark definition, inserts it at the first selected index or at
        /// the end, rebuilds the list and selects the new instance. A cancelled browse returns null
        /// and changes nothing; exceptions go to the SiteExplorer's HandleError.
        /// </summary>
        private void AddNewWatermark()
        {
            // Open a browser to get resourceInfo
            try
            {
                var newWatermark = BrowseWatermarkResource(null);
                if (newWatermark == null)
                    return;

                var currentIndex = GetFirstSelectedIndex();
                if (currentIndex < 0)
                    currentIndex = watermarkListView.Items.Count;

                bool old = mIsUpdating;
                mIsUpdating = true;
                CommandHandler.AddCommand(new InsertWatermarkCommand(mModel, newWatermark, currentIndex,
                    LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.AddNewWatermark")));
                mIsUpdating = old;

                BuildItemList();

                // The new instance is fetched at the insert index and made the only selection.
                SelectSingleWatermark(mModel.GetInstance(currentIndex));
            }
            catch (Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
            }
        }

        /// <summary>
        /// Moves each selected item up one place, starting at the top, so no item trades places
        /// with a selected neighbour that has not moved yet. Example: selection [2,3] moves 2 to 1,
        /// then 3 to 2, leaving selection [1,2]. The index list is updated in place and reselected
        /// after the rebuild.
        /// </summary>
        private void MoveItemsUp()
        {
            var indices = GetSelectedIndices();
            if (indices == null || indices.Count == 0)
                return;

            bool old = mIsUpdating;
            mIsUpdating = true;

            CommandHandler.AddCommand(
                new MoveWatermarkCommand(mModel, indices[0], indices[0] - 1,
                    LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.MoveWatermarkUp")));
            // Keeps the stored index pointing at the item's new position for SelectIndices.
            indices[0]--;

            if (indices.Count > 1)
            {
                try
                {
                    CommandHandler.StartCompositeCommand(LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.MoveWatermarksUp"));
                    for (int index = 1; index < indices.Count; index++)
                    {
                        CommandHandler.AddCommand(
                            new MoveWatermarkCommand(mModel, indices[index], indices[index] - 1,
                                LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.MoveWatermarkUp")));
                        indices[index]--;
                    }
                }
                finally
                {
                    CommandHandler.EndCompositeCommand();
                }
            }

            mIsUpdating = old;

            BuildItemList();

            SelectIndices(indices);
        }

        /// <summary>
        /// Mirror of MoveItemsUp, working from the last selected item upward, so each item moves
        /// into a place already freed. Example: in [A,B,C,D] with selection [1,2], C moves 2 to 3
        /// and then B moves 1 to 2, giving [A,D,B,C] with selection [2,3].
        /// </summary>
        private void MoveItemsDown()
        {
            var indices = GetSelectedIndices();
            if (indices == null || indices.Count == 0)
                return;

            bool old = mIsUpdating;
            mIsUpdating = true;

            int last = indices.Count - 1;
            CommandHandler.AddCommand(
                new MoveWatermarkCommand(mModel, indices[last], indices[last] + 1,
                    LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.MoveWatermarkDown")));
            indices[last]++;

            if (indices.Count > 1)
            {
                try
                {
                    CommandHandler.StartCompositeCommand(LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.MoveWatermarksDown"));
                    for (int index = indices.Count - 2; index >= 0; index--)
                    {
                        CommandHandler.AddCommand(
                            new MoveWatermarkCommand(mModel, indices[index], indices[index] + 1,
                                LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.MoveWatermarkDown")));
                        indices[index]++;
                    }
                }
                finally
                {
                    CommandHandler.EndCompositeCommand();
                }
            }

            mIsUpdating = old;

            BuildItemList();

            SelectIndices(indices);
        }

        /// <summary>
        /// Starts an in-place label edit on the first selected item; AfterLabelEdit validates and
        /// applies the result.
        /// </summary>
        private void RenameSelectedLayer()
        {
            int index = GetFirstSelectedIndex();
            if (index >= 0)
                watermarkListView.Items[index].BeginEdit();
        }

        /// <summary>
        /// Raised by EditSelectedItem with this editor as sender and the resource info of the
        /// selected watermark.
        /// </summary>
        public event ResourceInfoEventHandler ResourceOpen;

        /// <summary>
        /// Acts only with exactly one selected item. It builds a ResourceInfo from the watermark's
        /// ResourceID and raises ResourceOpen only if that resource exists.
        /// </summary>
        private void EditSelectedItem()
        {
            if (watermarkListView.SelectedItems.Count != 1)
                return;

            // Attempt to open resource
            IWatermarkInstanceEditable watermark = ((WatermarkListItem)watermarkListView.SelectedItems[0]).Model;
            ResourceInfo info =
                MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(watermark.ResourceID);
            if (info != null && info.Exists)
                ResourceOpen(this, new ResourceInfoEventArgs(info, null));
        }

        /// <summary>
        /// True between BeforeLabelEdit and AfterLabelEdit; while true, CanCopy and CanPaste are
        /// false.
        /// </summary>
        public bool IsEditingItem { get; private set; }

        /// <summary>
        /// Validates the new name and applies it through SetPropertyCommand so it can be undone. A
        /// null label (the edit was cancelled or left unchanged), an empty label or an out-of-range
        /// item cancels the edit. The name is accepted only if GetWatermarkInstanceName returns the
        /// label unchanged; otherwise a warning is shown and the edit is cancelled.
        /// </summary>
        private void watermarkListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            try
            {
                if (e.Item < 0 || e.Item >= mModel.Count || string.IsNullOrEmpty(e.Label))
                {
                    // Cancel the edit if we got passed invalid or empty names
                    e.CancelEdit = true;
                    return;
                }

                var name = mModel.GetWatermarkInstanceName(e.Label);
                if (!string.Equals(e.Label, name, StringComparison.InvariantCulture))
                {
                    FormsUtilities.AssertDialogOwner(this);
                    MessageBox.Show(this, LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.InvalidWatermarkNameMessage"), LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.InvalidWatermarkNameCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.CancelEdit = true;
                    return;
                }

                // Perform the operation as a command
                CommandHandler.AddCommand(new SetPropertyCommand(
                    mModel.GetInstance(e.Item), "Name", e.Label,
                    LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.NameChanged")));
            }
            finally
            {
                // Runs on every exit path, so cancelled or failed edits also make cut, copy and
                // paste available again.
                IsEditingItem = false;
                UpdateCutCopyPasteStatus();
            }
        }

        /// <summary>
        /// Marks the edit as open and disables clipboard actions before the label editor appears.
        /// </summary>
        private void watermarkListView_BeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            IsEditingItem = true;
            UpdateCutCopyPasteStatus();
        }
        private void watermarkListView_DoubleClick(object sender, EventArgs e)
        {
            EditSelectedItem();
        }

        /// <summary>
        /// Extracts the WatermarkInfo entries from a site explorer drag and drops every other
        /// resource type. Data without that format yields an empty list.
        /// </summary>
        private static IList<WatermarkInfo> GetTransferedWatermarks(IDataObject data)
        {
            var result = new List<WatermarkInfo>();
            if (!data.GetDataPresent(DATA_FORMAT_SITE_EXPLORER_TRANSFER, false))
                return result;

            TransferData transfer = (TransferData)(data.GetData(DATA_FORMAT_SITE_EXPLORER_TRANSFER));
            result.AddRange(transfer.transferResources.Cast<ResourceInfo>()
                .Where(info => !(info as WatermarkInfo == null))
                .Select(info => (WatermarkInfo)info));

            return result;
        }

        /// <summary>
        /// Returns the list stored by ItemDrag, or an empty list when the format is absent.
        /// </summary>
        private static IList<IWatermarkInstanceEditable> GetDraggedWatermarks(IDataObject data)
        {
            if (!data.GetDataPresent(DATA_FORMAT_WATERMARK_INSTANCE_LIST, false))
                return new List<IWatermarkInstanceEditable>();

            return (IList<IWatermarkInstanceEditable>)data.GetData(DATA_FORMAT_WATERMARK_INSTANCE_LIST);
        }

        /// <summary>
        /// The target index is the item under the pointer, or Items.Count to append when dropping
        /// on empty space. Watermarks from the site explorer are inserted as new instances when the
        /// effect is Copy or Link; otherwise a drag from this list is handled as a move through
        /// MoveItems.
        /// </summary>
        private void watermarkListView_DragDrop(object sender, DragEventArgs e)
        {
            Focus();
            
            var point = watermarkListView.PointToClient(new Point(e.X, e.Y));
            var toIndex = watermarkListView.GetItemAt(point.X, point.Y);
            var index = toIndex != null ? toIndex.Index : watermarkListView.Items.Count;

            bool old = mIsUpdating;
            mIsUpdating = true;

            try
            {
                var transferredWatermarks = GetTransferedWatermarks(e.Data);
                // DragOver sets Link for site explorer drags, which passes this check.
                if (transferredWatermarks.Count != 0 && (e.Effect == DragDropEffects.Copy || e.Effect == DragDropEffects.Link))
                {
                    CommandHandler.AddCommand(new InsertWatermarkCommand(mModel, transferredWatermarks[0], index,
                        LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.AddNewWatermark")));
                    if (transferredWatermarks.Count > 1)
                    {
                        try
                        {
                            CommandHandler.StartCompositeCommand(LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.AddNewWatermarks"));
                            for (int innerIndex = 1; innerIndex < transferredWatermarks.Count; innerIndex++)
                            {
                                WatermarkInfo item = transferredWatermarks[innerIndex];
                                CommandHandler.AddCommand(new InsertWatermarkCommand(mModel, item, index,
                                    LocalizedStrings.GetString("WatermarkInstanceCollectionEditor.AddNewWatermark")));
                            }
                        }
                        finally
                        {
                            CommandHandler.EndCompositeCommand();
                        }
                    }
                }
                else
                {
                    var draggedWatermarks = GetDraggedWatermarks(e.Data);

                    if (draggedWatermarks.Count != 0)
                        MoveItems(draggedWatermarks, index);
                }
            }
            catch (Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
            }

            // Any drop clears the internal clipboard, including a pending cut.
            if (itemsToCopy != null)
                itemsToCopy.Clear();

            mIsUpdating = old;

            // Single rebuild after the drop, since CollectionChanged was ignored while mIsUpdating
            // was set.
            BuildItemList();

            UpdateCutCopyPasteStatus();
        }

        /// <summary>
        /// Highlights the item under the pointer and scrolls when the pointer is within 5 pixels of
        /// the top or bottom edge. It also picks the effect: Link for site explorer watermarks,
        /// Move for items from this list, otherwise None.
        /// </summary>
        private void watermarkListView_DragOver(object sender, DragEventArgs e)
        {
            // get the index of the listitem this is being dragged over
            var point = watermarkListView.PointToClient(new Point(e.X, e.Y));
            var overItem = watermarkListView.GetItemAt(point.X, point.Y);

            // The old highlight is undone on every DragOver, even over the same item, before it is
            // applied again; prevItemColor is then read from the restored background.
            if (highlightedItem != null)
                highlightedItem.BackColor = prevItemColor;

            if (overItem != null)
            {
                // highlight it
                highlightedItem = overItem;
                prevItemColor = overItem.BackColor;
                overItem.BackColor = HighlightColor;
            }

            // attempt to scroll the list, if there are more items to see
            if (point.Y <= 5 && highlightedItem != null && highlightedItem.Index > 0)
            {
                // not the first list item, and you are hovering on the top of the list view
                watermarkListView.EnsureVisible(highlightedItem.Index - 1);
            }
            // Near the bottom edge, scrolls to bring the next item into view when the highlighted
            // item is not the last.
            if (point.Y >= watermarkListView.ClientSize.Height - 5 && highlightedItem != null 
                && highlightedItem.Index < watermarkListView.Items.Count - 1)
            {
                watermarkListView.EnsureVisible(highlightedItem.Index + 1);
            }

            e.Effect = GetTransferedWatermarks(e.Data).Count != 0
                           ? DragDropEffects.Link
                           : GetDraggedWatermarks(e.Data).Count != 0
                                 ? DragDropEffects.Move
                                 : DragDropEffects.None;
        }

        /// <summary>
        /// Drags all selected instances, not just the item under the mouse, as one list in the
        /// internal format, with Move as the only allowed effect.
        /// </summary>
        private void watermarkListView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            var item = (ListViewItem)e.Item;
            if (item != null)
            {
                List<IWatermarkInstanceEditable> items = watermarkListView.SelectedItems.Cast<WatermarkListItem>()
                    .Select(listItem => listItem.Model).ToList();

                IDataObject dataObject = new DataObject(DATA_FORMAT_WATERMARK_INSTANCE_LIST, items);
                DoDragDrop(dataObject, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Publishes this editor's availability when the list gains focus; Leave publishes a
        /// default-constructed set so shared commands reflect that focus is elsewhere.
        /// </summary>
        private void watermarkListView_Enter(object sender, EventArgs e)
        {
            CutCopyPasteHandler.DoEditAvailabilityChange(this, new EditAvailabilityEventArgs(
                CanCopy, CanCopy, CanPaste, CanCopy));
        }

        private void watermarkListView_Leave(object sender, EventArgs e)
        {
            CutCopyPasteHandler.DoEditAvailabilityChange(this, new EditAvailabilityEventArgs());
        }

        /// <summary>
        /// Acts only on keys pressed with no modifier: Enter opens the selected watermark's
        /// resource and F2 starts a rename.
        /// </summary>
        private void watermarkListView_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Modifiers & (Keys.Control | Keys.Alt | Keys.Shift)) != 0)
                return;

            switch (e.KeyCode)
            {
                case Keys.Return:
                    EditSelectedItem();
                    break;
                case Keys.F2:
                    RenameSelectedLayer();
                    break;
            }
        }

        /// <summary>
        /// The update is deferred while selection events are suspended.
        /// </summary>
        private void watermarkListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnUpdateSelection();
        }

        private void watermarkListView_SizeChanged(object sender, EventArgs e)
        {
            // Make sure that the column width is always full. If we don't do this, then the scrollbar disappears and reapears.
            watermarkListView.Columns[0].Width = watermarkListView.ClientSize.Width;
        }

        /// <summary>
        /// Binds the child editors to the selected watermark only when exactly one item is
        /// selected; otherwise they get null. It also sets enabled states: move up needs a first
        /// selected index above 0, move down needs the last selected index below the final item,
        /// and rename needs exactly one selection.
        /// </summary>
        private void OnUpdateSelection()
        {
            // Wait to update selection while events are suspended. This helps a lot
            // when making edits - like when we cut or paste.
            if (suspendSelectionEvents > 0)
            {
                selectionUpdateRequired = true;
                return;
            }

            // When there is a single selection, we change controls. If there isn't we don't.
            IWatermarkInstanceEditable watermark = null;

            // Get the index - even if only one is selected.
            var index = GetFirstSelectedIndex();
            if (index >= 0)
                watermark = mModel.GetInstance(index);

            // Set model for editor and visual - this also sets visibility of each.
            if (watermark != null && watermarkListView.SelectedItems.Count == 1)
            {
                watermarkAppearanceEditor.Model = watermark;
                watermarkPositionEditor.Model = watermark;
                watermarkAppearancePreview.Model = watermark;
            }
            else
            {
                watermarkAppearanceEditor.Model = null;
                watermarkPositionEditor.Model = null;
                watermarkAppearancePreview.Model = null;
            }

            // Remove and edit are enabled whenever anything is selected, even several items,
            // though EditSelectedItem acts only on a single selection.
            if (index >= 0)
            {
                removeWatermarkButton.Enabled = true;
                toolBarButtonEditWatermark.Enabled = menuItemEditWatermark.Enabled = true;
                moveUpMenuItem.Enabled = moveUpButton.Enabled = index > 0;
                // Reads the last entry of SelectedIndices as the highest selected index. Example:
                // with five items and selection [1,4], move up is enabled and move down is not.
                moveDownMenuItem.Enabled = moveDownButton.Enabled = 
                    watermarkListView.SelectedIndices[watermarkListView.SelectedItems.Count - 1] 
                        < watermarkListView.Items.Count - 1;
                toolBarButtonRename.Enabled = renameMenuItem.Enabled = watermarkListView.SelectedItems.Count == 1;
            }
            else
            {
                toolBarButtonEditWatermark.Enabled = menuItemEditWatermark.Enabled = false;
                menuItemRemove.Enabled = removeWatermarkButton.Enabled = false;
                moveDownMenuItem.Enabled = moveDownButton.Enabled = false;
                moveUpMenuItem.Enabled = moveUpButton.Enabled = false;
                toolBarButtonRename.Enabled = renameMenuItem.Enabled = false;
            }

            // Clipboard states are refreshed last, because they also depend on the selection.
            UpdateCutCopyPasteStatus();
        }

        #endregion

        #region Selection

        /// <summary>
        /// Leaves the selection alone if it already consists of just this watermark, so no
        /// selection change event fires.
        /// </summary>
        private void SelectSingleWatermark(IWatermarkInstanceEditable watermark)
        {
            if (watermarkListView.SelectedItems.Count != 1 ||
                watermark != watermarkListView.SelectedItems[0].Tag)
            {
                watermarkListView.SelectedItems.Clear();

                SelectWatermark(watermark);
            }
        }

        private void SelectWatermarks(IEnumerable<IWatermarkInstanceEditable> watermarks)
        {
            if (watermarks != null)
                foreach (IWatermarkInstanceEditable watermark in watermarks)
                    SelectWatermark(watermark);
        }

        /// <summary>
        /// Compares Tag by reference with the given instance and adds the match to the selection
        /// without clearing it; nothing happens when the instance is not listed.
        /// </summary>
        private void SelectWatermark(IWatermarkInstanceEditable watermark)
        {
            var item = watermarkListView.Items.Cast<ListViewItem>().FirstOrDefault(i => watermark == i.Tag);
            if (item != null)
                item.Selected = true;
        }

        #endregion
        #region Context Menu Handler

        private void addWatermarkMenuItem_Click(object sender, EventArgs e)
        {
            AddNewWatermark();
        }

        private void menuItemEditWatermark_Click(object sender, EventArgs e)
        {
            EditSelectedItem();
        }

        /// <summary>
        /// Menu cut, copy and paste go through CutCopyPasteHandler like the toolbar buttons, so
        /// every registered editor gets the request and each acts only if it has focus.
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
        /// Unlike the shared Delete path, this calls RemoveSelectItems directly with no focus
        /// check.
        /// </summary>
        private void menuItemRemove_Click(object sender, EventArgs e)
        {
            RemoveSelectItems();
        }

        private void moveUpMenuItem_Click(object sender, EventArgs e)
        {
            MoveItemsUp();
        }

        private void moveDownMenuItem_Click(object sender, EventArgs e)
        {
            MoveItemsDown();
        }

        private void renameMenuItem_Click(object sender, EventArgs e)
        {
            RenameSelectedLayer();
        }

        #endregion

        /// <summary>
        /// Shows the shared watermark-definition picker, with info's name preselected when info is
        /// given, and returns a WatermarkInfo for the chosen resource. It returns null when the
        /// dialog is not confirmed, when the chosen type is not a watermark definition, or when an
        /// exception occurs; exceptions are reported through HandleError with no owner.
        /// </summary>
        public static WatermarkInfo BrowseWatermarkResource(WatermarkInfo info)
        {
            try
            {
                // Filter, title and resource type are set only when the dialog is first built;
                // later calls with a null info reuse whatever resource name the dialog last held.
                if (watermarkResourceBrowser == null)
                {
                    string mapDefinitionFilter = OpenResourceDialogForm.GetFilterString(LocalizedStrings.GetString("MisaLorStudio.FilterWatermarkDefinition"), new[] { ResourceType.WatermarkDefinition });
                    watermarkResourceBrowser = new OpenResourceDialogForm
                    {
                        SiteExplorer = MisaLorStudio.GetInstance().SiteExplorer,
                        ResourceType = ResourceType.WatermarkDefinition,
                        Filter = mapDefinitionFilter,
                        Text = LocalizedStrings.GetString("LayerList.SelectLayerResource")
                    };
                }
                if (info != null)
                    watermarkResourceBrowser.ResourceName = info.FullName;

                DialogResult res = watermarkResourceBrowser.ShowDialog();
                if (res == DialogResult.OK && watermarkResourceBrowser.ResourceType == ResourceType.WatermarkDefinition)
                {
                    // Try and load the resource
                    WatermarkInfo newinfo = MisaLorStudio.GetInstance().SiteConnection.NewWatermarkInfo(
                        watermarkResourceBrowser.ResourceName);
                    return newinfo;
                }
            }
            catch (Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(null, ex);
            }
            return null;
        }

    }
}
