using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Layout.Events;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    partial class VaultBrowserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VaultBrowserControl));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode3 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode4 = new DevExpress.XtraGrid.GridLevelNode();
            this.listView = new DevExpress.XtraGrid.Views.Layout.LayoutView();
            this.listViewIconColumn = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.layoutViewField_listViewIconColumn = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.listViewNameColumn = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.layoutViewField_listViewNameColumn = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.layoutViewColumn1 = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.layoutViewField_layoutViewColumn1 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.thumbnailView = new DevExpress.XtraGrid.Views.Layout.LayoutView();
            this.thumbnailViewThumbnailColumn = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.layoutViewField_thumbnailViewThumbnailColumn = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.thumbnailViewNameColumn = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.layoutViewField_thumbnailViewNameColumn = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.layoutViewColumn2 = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.layoutViewField_layoutViewColumn2 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.layoutViewCard1 = new DevExpress.XtraGrid.Views.Layout.LayoutViewCard();
            this.detailGridView = new VaultBrowserControl.ClipboardGridView();
            this.toolTipController = new DevExpress.Utils.ToolTipController();
            this.layoutViewCard2 = new DevExpress.XtraGrid.Views.Layout.LayoutViewCard();
            ((System.ComponentModel.ISupportInitialize)(this.listView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_listViewIconColumn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_listViewNameColumn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.thumbnailView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_thumbnailViewThumbnailColumn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_thumbnailViewNameColumn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.detailGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard2)).BeginInit();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.CardVertInterval = 0;
            this.listView.Columns.AddRange(new DevExpress.XtraGrid.Columns.LayoutViewColumn[] {
            this.listViewIconColumn,
            this.listViewNameColumn,
            this.layoutViewColumn1});
            this.listView.DetailHeight = 200;
            this.listView.GridControl = this.gridControl;
            this.listView.HiddenItems.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutViewField_layoutViewColumn1});
            this.listView.Name = "listView";
            this.listView.OptionsBehavior.AllowExpandCollapse = false;
            this.listView.OptionsBehavior.AllowRuntimeCustomization = false;
            this.listView.OptionsBehavior.AutoPopulateColumns = false;
            this.listView.OptionsBehavior.Editable = false;
            this.listView.OptionsBehavior.ScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;
            this.listView.OptionsCustomization.AllowFilter = false;
            this.listView.OptionsCustomization.AllowSort = false;
            this.listView.OptionsCustomization.ShowGroupCardCaptions = false;
            this.listView.OptionsCustomization.ShowGroupCardIndents = false;
            this.listView.OptionsCustomization.ShowGroupCards = false;
            this.listView.OptionsCustomization.ShowGroupFields = false;
            this.listView.OptionsCustomization.ShowGroupHiddenItems = false;
            this.listView.OptionsCustomization.ShowGroupLayout = false;
            this.listView.OptionsCustomization.ShowGroupLayoutTreeView = false;
            this.listView.OptionsCustomization.ShowGroupView = false;
            this.listView.OptionsCustomization.ShowResetShrinkButtons = false;
            this.listView.OptionsCustomization.ShowSaveLoadLayoutButtons = false;
            this.listView.OptionsItemText.TextToControlDistance = 0;
            this.listView.OptionsMultiRecordMode.MultiColumnScrollBarOrientation = DevExpress.XtraGrid.Views.Layout.ScrollBarOrientation.Horizontal;
            this.listView.OptionsSelection.MultiSelect = true;
            this.listView.OptionsView.AllowHotTrackFields = false;
            this.listView.OptionsView.ContentAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.listView.OptionsView.ShowCardBorderIfCaptionHidden = false;
            this.listView.OptionsView.ShowCardCaption = false;
            this.listView.OptionsView.ShowCardExpandButton = false;
            this.listView.OptionsView.ShowCardLines = false;
            this.listView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.listView.OptionsView.ShowHeaderPanel = false;
            this.listView.OptionsView.ViewMode = DevExpress.XtraGrid.Views.Layout.LayoutViewMode.MultiColumn;
            this.listView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.listViewNameColumn, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.listView.TemplateCard = this.layoutViewCard2;
            this.listView.VisibleRecordIndexChanged += new DevExpress.XtraGrid.Views.Layout.Events.LayoutViewVisibleRecordIndexChangedEventHandler(this.listView_VisibleRecordIndexChanged);
            this.listView.CustomDrawCardFieldValue += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.listView_CustomDrawCardFieldValue);
            this.listView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.columnView_SelectionChanged);
            this.listView.CustomDrawEmptyForeground += new DevExpress.XtraGrid.Views.Base.CustomDrawEventHandler(this.columnView_CustomDrawEmptyForeground);
            this.listView.StartSorting += new System.EventHandler(this.columnView_StartSorting);
            this.listView.EndSorting += new System.EventHandler(this.columnView_EndSorting);
            this.listView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.columnView_FocusedRowChanged);
            this.listView.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(this.columnView_CustomRowFilter);
            // 
            // listViewIconColumn
            // 
            resources.ApplyResources(this.listViewIconColumn, "listViewIconColumn");
            this.listViewIconColumn.LayoutViewField = this.layoutViewField_listViewIconColumn;
            this.listViewIconColumn.Name = "listViewIconColumn";
            this.listViewIconColumn.OptionsColumn.AllowFocus = false;
            this.listViewIconColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.listViewIconColumn.OptionsColumn.ShowCaption = false;
            this.listViewIconColumn.OptionsColumn.ShowInCustomizationForm = false;
            this.listViewIconColumn.OptionsColumn.TabStop = false;
            // 
            // layoutViewField_listViewIconColumn
            // 
            this.layoutViewField_listViewIconColumn.EditorPreferredWidth = 20;
            this.layoutViewField_listViewIconColumn.Location = new System.Drawing.Point(0, 0);
            this.layoutViewField_listViewIconColumn.MaxSize = new System.Drawing.Size(0, 20);
            this.layoutViewField_listViewIconColumn.MinSize = new System.Drawing.Size(20, 20);
            this.layoutViewField_listViewIconColumn.Name = "layoutViewField_listViewIconColumn";
            this.layoutViewField_listViewIconColumn.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutViewField_listViewIconColumn.Size = new System.Drawing.Size(20, 20);
            this.layoutViewField_listViewIconColumn.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutViewField_listViewIconColumn.TextSize = new System.Drawing.Size(0, 0);
            this.layoutViewField_listViewIconColumn.TextVisible = false;
            // 
            // listViewNameColumn
            // 
            resources.ApplyResources(this.listViewNameColumn, "listViewNameColumn");
            this.listViewNameColumn.LayoutViewField = this.layoutViewField_listViewNameColumn;
            this.listViewNameColumn.Name = "listViewNameColumn";
            this.listViewNameColumn.OptionsColumn.ShowCaption = false;
            this.listViewNameColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // layoutViewField_listViewNameColumn
            // 
            this.layoutViewField_listViewNameColumn.EditorPreferredWidth = 204;
            this.layoutViewField_listViewNameColumn.Location = new System.Drawing.Point(20, 0);
            this.layoutViewField_listViewNameColumn.MaxSize = new System.Drawing.Size(0, 20);
            this.layoutViewField_listViewNameColumn.MinSize = new System.Drawing.Size(204, 20);
            this.layoutViewField_listViewNameColumn.Name = "layoutViewField_listViewNameColumn";
            this.layoutViewField_listViewNameColumn.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutViewField_listViewNameColumn.Size = new System.Drawing.Size(204, 20);
            this.layoutViewField_listViewNameColumn.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutViewField_listViewNameColumn.TextSize = new System.Drawing.Size(0, 0);
            this.layoutViewField_listViewNameColumn.TextVisible = false;
            // 
            // layoutViewColumn1
            // 
            resources.ApplyResources(this.layoutViewColumn1, "layoutViewColumn1");
            this.layoutViewColumn1.FieldName = EntityWeightFieldName;
            this.layoutViewColumn1.LayoutViewField = this.layoutViewField_layoutViewColumn1;
            this.layoutViewColumn1.Name = "layoutViewColumn1";
            // 
            // layoutViewField_layoutViewColumn1
            // 
            this.layoutViewField_layoutViewColumn1.EditorPreferredWidth = 20;
            this.layoutViewField_layoutViewColumn1.Location = new System.Drawing.Point(0, 0);
            this.layoutViewField_layoutViewColumn1.Name = "layoutViewField_layoutViewColumn1";
            this.layoutViewField_layoutViewColumn1.Size = new System.Drawing.Size(204, 40);
            this.layoutViewField_layoutViewColumn1.TextSize = new System.Drawing.Size(136, 13);
            // 
            // gridControl
            // 
            resources.ApplyResources(this.gridControl, "gridControl");
            gridLevelNode3.LevelTemplate = this.listView;
            gridLevelNode3.RelationName = "Level1";
            gridLevelNode4.LevelTemplate = this.thumbnailView;
            gridLevelNode4.RelationName = "Level2";
            this.gridControl.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode3,
            gridLevelNode4});
            this.gridControl.MainView = this.detailGridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemPictureEdit1,
            this.repositoryItemMemoEdit1});
            this.gridControl.ToolTipController = this.toolTipController;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.thumbnailView,
            this.detailGridView,
            this.listView});
            this.gridControl.DoubleClick += new System.EventHandler(this.gridControl_DoubleClick);
            this.gridControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridControl_KeyDown);
            this.gridControl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.gridControl_KeyPress);
            this.gridControl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.gridControl_KeyUp);
            this.gridControl.Layout += new System.Windows.Forms.LayoutEventHandler(this.gridControl_Layout);
            this.gridControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridControl_MouseDown);
            this.gridControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridControl_MouseMove);
            this.gridControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridControl_MouseUp);
            this.gridControl.Resize += new System.EventHandler(this.gridControl_Resize);
            // 
            // thumbnailView
            // 
            this.thumbnailView.CardHorzInterval = 5;
            this.thumbnailView.CardMinSize = new System.Drawing.Size(125, 20);
            this.thumbnailView.CardVertInterval = 5;
            this.thumbnailView.Columns.AddRange(new DevExpress.XtraGrid.Columns.LayoutViewColumn[] {
            this.thumbnailViewThumbnailColumn,
            this.thumbnailViewNameColumn,
            this.layoutViewColumn2});
            this.thumbnailView.GridControl = this.gridControl;
            this.thumbnailView.HiddenItems.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutViewField_layoutViewColumn2});
            this.thumbnailView.Name = "thumbnailView";
            this.thumbnailView.OptionsBehavior.AllowExpandCollapse = false;
            this.thumbnailView.OptionsBehavior.AllowRuntimeCustomization = false;
            this.thumbnailView.OptionsBehavior.AutoPopulateColumns = false;
            this.thumbnailView.OptionsBehavior.Editable = false;
            this.thumbnailView.OptionsBehavior.ScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;
            this.thumbnailView.OptionsCustomization.AllowFilter = false;
            this.thumbnailView.OptionsCustomization.AllowSort = false;
            this.thumbnailView.OptionsCustomization.ShowGroupCardCaptions = false;
            this.thumbnailView.OptionsCustomization.ShowGroupCardIndents = false;
            this.thumbnailView.OptionsCustomization.ShowGroupCards = false;
            this.thumbnailView.OptionsCustomization.ShowGroupFields = false;
            this.thumbnailView.OptionsCustomization.ShowGroupHiddenItems = false;
            this.thumbnailView.OptionsCustomization.ShowGroupLayout = false;
            this.thumbnailView.OptionsCustomization.ShowGroupLayoutTreeView = false;
            this.thumbnailView.OptionsCustomization.ShowGroupView = false;
            this.thumbnailView.OptionsCustomization.ShowResetShrinkButtons = false;
            this.thumbnailView.OptionsCustomization.ShowSaveLoadLayoutButtons = false;
            this.thumbnailView.OptionsItemText.TextToControlDistance = 0;
            this.thumbnailView.OptionsMultiRecordMode.MultiRowScrollBarOrientation = DevExpress.XtraGrid.Views.Layout.ScrollBarOrientation.Vertical;
            this.thumbnailView.OptionsSelection.MultiSelect = true;
            this.thumbnailView.OptionsView.AllowHotTrackFields = false;
            this.thumbnailView.OptionsView.ContentAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.thumbnailView.OptionsView.ShowCardBorderIfCaptionHidden = false;
            this.thumbnailView.OptionsView.ShowCardCaption = false;
            this.thumbnailView.OptionsView.ShowCardExpandButton = false;
            this.thumbnailView.OptionsView.ShowCardLines = false;
            this.thumbnailView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.thumbnailView.OptionsView.ShowHeaderPanel = false;
            this.thumbnailView.OptionsView.ViewMode = DevExpress.XtraGrid.Views.Layout.LayoutViewMode.MultiRow;
            this.thumbnailView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.thumbnailViewNameColumn, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.thumbnailView.TemplateCard = this.layoutViewCard1;
            this.thumbnailView.VisibleRecordIndexChanged += new DevExpress.XtraGrid.Views.Layout.Events.LayoutViewVisibleRecordIndexChangedEventHandler(this.thumbnailView_VisibleRecordIndexChanged);
            this.thumbnailView.CustomDrawCardFieldValue += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.listView_CustomDrawCardFieldValue);
            this.thumbnailView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.columnView_SelectionChanged);
            this.thumbnailView.CustomDrawEmptyForeground += new DevExpress.XtraGrid.Views.Base.CustomDrawEventHandler(this.columnView_CustomDrawEmptyForeground);
            this.thumbnailView.StartSorting += new System.EventHandler(this.columnView_StartSorting);
            this.thumbnailView.EndSorting += new System.EventHandler(this.columnView_EndSorting);
            this.thumbnailView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.columnView_FocusedRowChanged);
            this.thumbnailView.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(this.columnView_CustomRowFilter);
            this.thumbnailView.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.thumbnailView_MouseWheel);
            this.thumbnailView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.thumbnailView_KeyDown);
            this.thumbnailView.RowCountChanged += new System.EventHandler(this.detailGridView_RowCountChanged);
            // 
            // thumbnailViewThumbnailColumn
            // 
            resources.ApplyResources(this.thumbnailViewThumbnailColumn, "thumbnailViewThumbnailColumn");
            this.thumbnailViewThumbnailColumn.ColumnEdit = this.repositoryItemPictureEdit1;
            this.thumbnailViewThumbnailColumn.LayoutViewField = this.layoutViewField_thumbnailViewThumbnailColumn;
            this.thumbnailViewThumbnailColumn.Name = "thumbnailViewThumbnailColumn";
            this.thumbnailViewThumbnailColumn.OptionsColumn.AllowFocus = false;
            this.thumbnailViewThumbnailColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.thumbnailViewThumbnailColumn.OptionsColumn.FixedWidth = true;
            this.thumbnailViewThumbnailColumn.OptionsColumn.ShowCaption = false;
            this.thumbnailViewThumbnailColumn.OptionsColumn.ShowInCustomizationForm = false;
            this.thumbnailViewThumbnailColumn.OptionsColumn.TabStop = false;
            // 
            // repositoryItemPictureEdit1
            // 
            this.repositoryItemPictureEdit1.CustomHeight = 100;
            this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            resources.ApplyResources(this.repositoryItemPictureEdit1, "repositoryItemPictureEdit1");
            this.repositoryItemPictureEdit1.Padding = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this.repositoryItemPictureEdit1.PictureAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.repositoryItemPictureEdit1.PictureInterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.repositoryItemPictureEdit1.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
            this.repositoryItemPictureEdit1.ZoomAccelerationFactor = 1D;
            // 
            // layoutViewField_thumbnailViewThumbnailColumn
            // 
            this.layoutViewField_thumbnailViewThumbnailColumn.EditorPreferredWidth = m_largeThumbnailSize;
            this.layoutViewField_thumbnailViewThumbnailColumn.Location = new System.Drawing.Point(0, 0);
            this.layoutViewField_thumbnailViewThumbnailColumn.Name = "layoutViewField_thumbnailViewThumbnailColumn";
            this.layoutViewField_thumbnailViewThumbnailColumn.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutViewField_thumbnailViewThumbnailColumn.Size = new System.Drawing.Size(m_largeThumbnailSize, 106);
            this.layoutViewField_thumbnailViewThumbnailColumn.TextSize = new System.Drawing.Size(0, 0);
            this.layoutViewField_thumbnailViewThumbnailColumn.TextVisible = false;
            // 
            // thumbnailViewNameColumn
            // 
            this.thumbnailViewNameColumn.AppearanceCell.Options.UseTextOptions = true;
            this.thumbnailViewNameColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.thumbnailViewNameColumn, "thumbnailViewNameColumn");
            this.thumbnailViewNameColumn.ColumnEdit = this.repositoryItemMemoEdit1;
            this.thumbnailViewNameColumn.LayoutViewField = this.layoutViewField_thumbnailViewNameColumn;
            this.thumbnailViewNameColumn.Name = "thumbnailViewNameColumn";
            this.thumbnailViewNameColumn.OptionsColumn.ShowCaption = false;
            this.thumbnailViewNameColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // repositoryItemMemoEdit1
            // 
            this.repositoryItemMemoEdit1.LinesCount = 2;
            this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            // 
            // layoutViewField_thumbnailViewNameColumn
            // 
            this.layoutViewField_thumbnailViewNameColumn.EditorPreferredWidth = m_largeThumbnailSize;
            this.layoutViewField_thumbnailViewNameColumn.Location = new System.Drawing.Point(0, 106);
            this.layoutViewField_thumbnailViewNameColumn.Name = "layoutViewField_thumbnailViewNameColumn";
            this.layoutViewField_thumbnailViewNameColumn.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutViewField_thumbnailViewNameColumn.Size = new System.Drawing.Size(m_largeThumbnailSize, 16);
            this.layoutViewField_thumbnailViewNameColumn.TextLocation = DevExpress.Utils.Locations.Bottom;
            this.layoutViewField_thumbnailViewNameColumn.TextSize = new System.Drawing.Size(0, 0);
            this.layoutViewField_thumbnailViewNameColumn.TextVisible = false;
            // 
            // layoutViewColumn2
            // 
            resources.ApplyResources(this.layoutViewColumn2, "layoutViewColumn2");
            this.layoutViewColumn2.FieldName = EntityWeightFieldName;
            this.layoutViewColumn2.LayoutViewField = this.layoutViewField_layoutViewColumn2;
            this.layoutViewColumn2.Name = "layoutViewColumn2";
            // 
            // layoutViewField_layoutViewColumn2
            // 
            this.layoutViewField_layoutViewColumn2.EditorPreferredWidth = 3;
            this.layoutViewField_layoutViewColumn2.Location = new System.Drawing.Point(0, 0);
            this.layoutViewField_layoutViewColumn2.Name = "layoutViewField_layoutViewColumn2";
            this.layoutViewField_layoutViewColumn2.Size = new System.Drawing.Size(108, 142);
            this.layoutViewField_layoutViewColumn2.TextSize = new System.Drawing.Size(97, 13);
            // 
            // layoutViewCard1
            // 
            resources.ApplyResources(this.layoutViewCard1, "layoutViewCard1");
            this.layoutViewCard1.GroupBordersVisible = false;
            this.layoutViewCard1.HeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.layoutViewCard1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutViewField_thumbnailViewThumbnailColumn,
            this.layoutViewField_thumbnailViewNameColumn});
            this.layoutViewCard1.Name = "layoutViewTemplateCard";
            this.layoutViewCard1.OptionsItemText.TextToControlDistance = 0;
            // 
            // detailGridView
            // 
            this.detailGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.detailGridView.GridControl = this.gridControl;
            this.detailGridView.Name = "detailGridView";
            this.detailGridView.OptionsFind.FindDelay = 500;
            this.detailGridView.OptionsNavigation.UseTabKey = false;
            this.detailGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.detailGridView.OptionsSelection.MultiSelect = true;
            this.detailGridView.OptionsView.ShowGroupPanel = false;
            this.detailGridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.detailGridView_CustomDrawCell);
            this.detailGridView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.detailGridView_RowCellStyle);
            this.detailGridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.detailGridView_RowStyle);
            this.detailGridView.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.detailGridView_CustomRowCellEdit);
            this.detailGridView.ColumnWidthChanged += new DevExpress.XtraGrid.Views.Base.ColumnEventHandler(this.detailGridView_ColumnWidthChanged);
            this.detailGridView.TopRowChanged += new System.EventHandler(this.detailGridView_TopRowChanged);
            this.detailGridView.GroupRowExpanded += new DevExpress.XtraGrid.Views.Base.RowEventHandler(this.detailGridView_GroupRowExpanded);
            this.detailGridView.GroupRowCollapsed += new DevExpress.XtraGrid.Views.Base.RowEventHandler(this.detailGridView_GroupRowCollapsed);
            this.detailGridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.columnView_SelectionChanged);
            this.detailGridView.CustomDrawEmptyForeground += new DevExpress.XtraGrid.Views.Base.CustomDrawEventHandler(this.columnView_CustomDrawEmptyForeground);
            this.detailGridView.StartSorting += new System.EventHandler(this.columnView_StartSorting);
            this.detailGridView.EndSorting += new System.EventHandler(this.columnView_EndSorting);
            this.detailGridView.ColumnPositionChanged += new System.EventHandler(this.detailGridView_ColumnPositionChanged);
            this.detailGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.columnView_FocusedRowChanged);
            this.detailGridView.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(this.columnView_CustomRowFilter);
            this.detailGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.detailGridView_MouseDown);
            this.detailGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.detailGridView_MouseUp);
            this.detailGridView.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.detailGridView_MouseWheel);
            this.detailGridView.RowCountChanged += new System.EventHandler(this.detailGridView_RowCountChanged);
            // 
            // toolTipController
            // 
            this.toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController_GetActiveObjectInfo);
            // 
            // layoutViewCard2
            // 
            resources.ApplyResources(this.layoutViewCard2, "layoutViewCard2");
            this.layoutViewCard2.GroupBordersVisible = false;
            this.layoutViewCard2.HeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.layoutViewCard2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutViewField_listViewNameColumn,
            this.layoutViewField_listViewIconColumn});
            this.layoutViewCard2.Name = "layoutViewCard2";
            this.layoutViewCard2.OptionsItemText.TextToControlDistance = 0;
            this.layoutViewCard2.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
            // 
            // VaultBrowserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl);
            this.Name = "VaultBrowserControl";
            this.Load += new System.EventHandler(this.VaultBrowserControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.listView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_listViewIconColumn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_listViewNameColumn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.thumbnailView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_thumbnailViewThumbnailColumn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_thumbnailViewNameColumn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.detailGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard2)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
