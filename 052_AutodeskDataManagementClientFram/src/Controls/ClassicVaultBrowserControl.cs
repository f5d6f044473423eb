/*
 * Shows entities from a Vault navigation model in a DevExpress grid, with a detail grid view plus
 * list and thumbnail layout views, and keeps the rows in step with the model. SetDataSource is the
 * entry point: it detaches any previous model and customization adapter, builds property settings,
 * the editor manager and the columns, then loads the model's current content. Rows live in
 * m_dataTable and are linked to entities through the two dictionaries, which the property refresh
 * path uses to find the cells to clear and refill. Property values are fetched either inline or
 * asynchronously, and each fetch is tracked by a Guid in m_activeThreads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraLayout;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    public partial class VaultBrowserControl
    {
        #region Member Variables
        /// <summary>
        /// Created in SetDataSource only when both a configuration and a model are supplied, and
        /// dropped by DisconnectCustomizationAdapter; it stays null until then.
        /// </summary>
        private GridCustomizationAdapter m_customizationAdapter;
        /// <summary>
        /// Built lazily by the ExportAdapter getter and reused after that.
        /// </summary>
        private GridExportAdapter m_ExportAdapter;
        protected Connection m_vltConn;
        /// <summary>
        /// Backs the grid rows; its columns are looked up by property system name when values are
        /// refreshed.
        /// </summary>
        private DataTable m_dataTable = new DataTable();
        /// <summary>
        /// Field names of the detail view's visible columns, rebuilt by resetVisibleColumns.
        /// </summary>
        private HashSet<string> m_visibleColumns = new HashSet<string>();
        private PropertyValueSettings m_propertySettings = new PropertyValueSettings();
        /// <summary>
        /// Guids of property value fetches in progress; the synchronous path adds its Guid just for
        /// the length of the results call.
        /// </summary>
        private HashSet<Guid> m_activeThreads = new HashSet<Guid>();
        private PropertyDefinitionDictionary m_availablePropDefs;
        /// <summary>
        /// True only while the try block of SetDataSource runs; the finally block resets it.
        /// </summary>
        private bool m_initializingDataSource;
        private HashSet<IEntity> m_entitiesToSelect = new HashSet<IEntity>();
        private System.Drawing.Color WindowBackgroundColor = System.Drawing.Color.White;
        private List<IEntity> m_pendingSelectedEntities;
        private bool m_loadingRows = false;
        private Dictionary<string, bool> m_expandedGroups = new Dictionary<string, bool>();
        /// <summary>
        /// Works with m_rowToEntities as a two-way map between entities and rows; an entity with no
        /// entry here has no cells to update.
        /// </summary>
        private Dictionary<IEntity, DataRow> m_entitiesToRow = new Dictionary<IEntity, DataRow>();
        private Dictionary<DataRow, IEntity> m_rowToEntities = new Dictionary<DataRow, IEntity>();
        /// <summary>
        /// Guid.Empty stands for no initial load being tracked.
        /// </summary>
        private Guid m_initialDataLoadThreadId = Guid.Empty;
        private string m_searchString = "";
        private const string ImageTypePostFix = "ImageType";
        private const string EntityWeightFieldName = "EntityWeight";
        private const string DefaultSortFieldName = "DefaultSort";
        private HashSet<IEntity> m_pendingThumbnails = new HashSet<IEntity>();
        private const int LoadMoreContentScrollPercentage = 70;
        protected Configuration m_config;
        private IVaultNavigationModel m_navModel;
        private const int MaxRowHeight = 150;
        private DateTime m_searchLastUpdated;
        private GridLayout m_detailLayout;
        private GridLayout m_listLayout;
        private GridLayout m_smallThumbnailLayout;
        private GridLayout m_mediumThumbnailLayout;
        private GridLayout m_largeThumbnailLayout;
        private GridLayout m_extraLargeThumbnailLayout;
        private const int m_extraLargeThumbnailSize = 256;
        private const int m_largeThumbnailSize = 128;
        private const int m_mediumThumbnailSize = 96;
        private const int m_smallThumbnailSize = 60;
        private const int m_maxThumbnailSize = 256;
        private const int m_minThumbnailSize = 30;
        private List<Forms.Currency.ColumnSortData> m_lastServerSortData;
        private System.Drawing.Point? m_mouseDownPoint;
        private int m_selectionLockCount;
        private DelayedExecutionManager m_delayedUnlockSelection;
        private GridCellEditorManager m_editorManager;
        private string m_nameForLogging;
        private bool m_drawingCardField;
        private List<IEntity> m_originalSelection = new List<IEntity>();
        /// <summary>
        /// GridControl.InvalidRowHandle in these two fields means no row handle is held.
        /// </summary>
        private int m_overrideRowHandle = GridControl.InvalidRowHandle;
        private int m_pendingFocusChange = GridControl.InvalidRowHandle;
        private HashSet<GridColumn> m_availableColumns = new HashSet<GridColumn>();

        private GridControl gridControl;
        private GridView detailGridView;
        private ToolTipController toolTipController;
        private LayoutView listView;
        private LayoutViewColumn listViewIconColumn;
        private LayoutViewColumn listViewNameColumn;
        private LayoutViewColumn layoutViewColumn1;
        private LayoutView thumbnailView;
        private LayoutViewColumn thumbnailViewThumbnailColumn;
        private LayoutViewColumn thumbnailViewNameColumn;
        private RepositoryItemPictureEdit repositoryItemPictureEdit1;
        private LayoutViewColumn layoutViewColumn2;
        private LayoutViewField layoutViewField_thumbnailViewThumbnailColumn;
        private LayoutViewField layoutViewField_thumbnailViewNameColumn;
        private LayoutViewField layoutViewField_layoutViewColumn2;
        private LayoutViewCard layoutViewCard1;
        private LayoutViewField layoutViewField_listViewIconColumn;
        private LayoutViewField layoutViewField_listViewNameColumn;
        private LayoutViewField layoutViewField_layoutViewColumn1;
        private LayoutViewCard layoutViewCard2;
        private RepositoryItemMemoEdit repositoryItemMemoEdit1;
        #endregion

        #region Constructors
        /// <summary>
        /// Options objects are created before InitializeComponent, and the natural-order sort
        /// handler is attached to all three views so they order values the same way.
        /// </summary>
        public VaultBrowserControl()
        {
            // The messages are set before the designer code runs, so the behaviour options already
            // hold them when the views are built.
            this.OptionsBehavior = new BehaviorOptions(this);
            OptionsDragDrop = new DragDropOptions(this);
            OptionsBehavior.EmptyGridMessage = Resource.emptyGridMessage;
            OptionsBehavior.LoadingMessage = Resource.populateWaitMessage;
            OptionsCustomizations = new CustomizationOptions();

            InitializeComponent();

            this.detailGridView.CustomDrawColumnHeader += this.detailGridView_CustomDrawColumnHeader;
            this.detailGridView.SelectionChanged += this.DetailGridView_SelectionChanged;
            this.detailGridView.CustomColumnSort += columnView_CustomColumnSort;
            this.listView.CustomColumnSort += columnView_CustomColumnSort;
            this.thumbnailView.CustomColumnSort += columnView_CustomColumnSort;

            // The editor manager resolves entities from row handles through
            // getEntityFromRowHandle.
            m_editorManager = new GridCellEditorManager(this.detailGridView, getEntityFromRowHandle);
            //wpf host scaling
            layoutViewField_listViewIconColumn.EditorPreferredWidth = WindowUtilities.ScaleLength(layoutViewField_listViewIconColumn.EditorPreferredWidth);
            // Max, min and current sizes are all scaled, so the icon field keeps its proportions
            // when the host scales.
            layoutViewField_listViewIconColumn.MaxSize = WindowUtilities.ScaleSize(layoutViewField_listViewIconColumn.MaxSize);
            layoutViewField_listViewIconColumn.MinSize = WindowUtilities.ScaleSize(layoutViewField_listViewIconColumn.MinSize);
            layoutViewField_listViewIconColumn.Size = WindowUtilities.ScaleSize(layoutViewField_listViewIconColumn.Size);

            // The name field starts right after the scaled icon width so the two fields sit side
            // by side, and its height follows the icon height.
            layoutViewField_listViewNameColumn.Location = new System.Drawing.Point(layoutViewField_listViewIconColumn.Width, 0);
            layoutViewField_listViewNameColumn.MaxSize = new System.Drawing.Size(0, layoutViewField_listViewIconColumn.Height);
            //need thumbnail height so when scaled text does not overlap large image
            layoutViewField_listViewNameColumn.MinSize = new System.Drawing.Size(layoutViewField_listViewNameColumn.MinSize.Width, layoutViewField_listViewIconColumn.Height);
            layoutViewField_listViewNameColumn.Height = layoutViewField_listViewIconColumn.Height;
        }
        #endregion

        #region Event Handlers
        public event System.Action AllowFocusColumnChanged;
        public event System.Action AfterShowPropertyValues;
        /// <summary>
        /// Returns without setting Handled when either value is null, so the grid falls back to its
        /// default ordering for those pairs.
        /// </summary>
        private void columnView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if ((e.Value1 == null) || (e.Value2 == null))
            {
                return;
            }

            // Values are compared by their string forms, so numbers and dates in these columns are
            // ordered by the text comparer, not by their native type.
            string val1 = e.Value1.ToString();
            string val2 = e.Value2.ToString();
            e.Result = ShellNaturalStringComparer.StaticCompare(val1, val2);
            e.Handled = true;
        }

        public void SetEditorShowModeToMouseDownFocused() => detailGridView.OptionsBehavior.EditorShowMode = EditorShowMode.MouseDownFocused;

        /// <summary>
        /// Only the detail view's selection is forwarded here, with the detail view as the sender.
        /// </summary>
        private void DetailGridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e) => this.SelectionChanged?.Invoke(sender, e);
        #endregion

        #region Events
        public event System.EventHandler<GetContextMenuArgs> GetContextMenu;
        public event System.EventHandler<EntityEventArgs> EntityDoubleClick;
        public event System.EventHandler<ServerSortDataArgs> ServerSortChanged;
        public event System.EventHandler<ExceptionEventArgs> Exception;
        public event System.EventHandler SelectionChanged;
        #endregion

        #region Properties
        [Browsable(false)]
        public CustomizationOptions OptionsCustomizations { get; private set; }
        [Category("Vault SDK Configuration")]
        public BehaviorOptions OptionsBehavior { get; private set; }
        public DragDropOptions OptionsDragDrop { get; private set; }
        /// <summary>
        /// The first read creates the adapter bound to gridControl, and later reads return that
        /// same instance.
        /// </summary>
        public GridExportAdapter ExportAdapter
        {
            get
            {
                if (m_ExportAdapter == null)
                {
                    m_ExportAdapter = new GridExportAdapter(this.gridControl);
                }
                return m_ExportAdapter;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool AllowFindPanel
        {
            // Only the detail view's find panel is affected, not the list or thumbnail views.
            get { return this.detailGridView.OptionsFind.AllowFindPanel; }
            set { this.detailGridView.OptionsFind.AllowFindPanel = value; }
        }
        [Browsable(false)]
        public Configuration InitialConfiguration
        {
            get; private set;
        }

        public IFindAndReplaceProvider GetFindAndReplaceProvider()
        {
            // Each call builds a new provider over the detail view and the shared editor manager.
            return new FindAndReplaceProvider(this.detailGridView, m_editorManager); ;
        }
        #endregion Properties

        #region Public Methods
        /// <summary>
        /// Switches the control to a new configuration and model. Passing null for either clears
        /// the grid and leaves it with no model subscriptions.
        /// </summary>
        public void SetDataSource(Configuration initialConfiguration, IVaultNavigationModel navModel)
        {
            // The old adapter is disconnected first so it lets go of the grid before a new one is
            // attached.
            DisconnectCustomizationAdapter();
            // Handlers come off the previous model so its events no longer reach this control, and
            // calling again with the same model does not subscribe twice.
            if (m_navModel != null)
            {
                m_navModel.ContentLoaded -= navModel_ContentLoaded;
                m_navModel.ParentChanged -= navModel_ParentChanged;
                m_navModel.FocusedContentChanged -= navModel_FocusedContentChanged;
                m_navModel.SelectedContentChanged -= navModel_SelectedContentChanged;
                m_navModel.ContentAdded -= navModel_ContentAdded;
                m_navModel.ContentRemoved -= navModel_ContentRemoved;
                m_navModel.ContentUpdated -= navModel_ContentUpdated;
                m_navModel.Exception -= m_navModel_Exception;
            }
            m_config = initialConfiguration;
            InitialConfiguration = m_config;
            m_navModel = navModel;
            if (m_navModel != null)
            {
                // The model's equality comparer is applied even when the configuration is null and
                // the method returns early.
                SetEntityEqualityComparer(m_navModel.EqualityComparer);
            }

            // Without a configuration or a model, the grid is detached and cleared. No model
            // events are subscribed, and m_propertySettings keeps its previous value.
            if ((initialConfiguration == null) || (navModel == null))
            {
                gridControl.DataSource = null;
                clear(true);
                return;
            }

            // A fresh settings object per call keeps extension providers from an earlier
            // configuration from piling up.
            m_propertySettings = new PropertyValueSettings();
            m_propertySettings.UseLargeVaultStatusIcons = Framework.Forms.Library.ApplicationConfiguration.UseLargeStatusImages;
            foreach (IPropertyExtensionProvider provider in m_config.PropertyExtensionProviders)
            {
                m_propertySettings.AddPropertyExtensionProvider(provider);
            }
            
            if (m_navModel != null)
            {
                m_navModel.ContentLoaded += navModel_ContentLoaded;
                m_navModel.ParentChanged += navModel_ParentChanged;
                m_navModel.FocusedContentChanged += navModel_FocusedContentChanged;
                m_navModel.SelectedContentChanged += navModel_SelectedContentChanged;
                m_navModel.ContentAdded += navModel_ContentAdded;
                m_navModel.ContentRemoved += navModel_ContentRemoved;
                m_navModel.ContentUpdated += navModel_ContentUpdated;
                m_navModel.Exception += m_navModel_Exception;
            }

            try
            {
                // Both flags are set before clear(true); only m_initializingDataSource is reset in
                // the finally block.
                m_initializingDataSource = true;
                m_loadingRows = true; // we don't want to focus a row until the gird is populated

                clear(true);

                if (initialConfiguration != null)
                {
                    m_vltConn = initialConfiguration.Connection;
                }

                if (m_config != null)
                {
                    m_editorManager.ConfigureVaultData(m_vltConn
                        , m_config.PropertyDefinitions
                        , m_config.PropertyEditorProvider);
                    // Tab moves between cells only when an editor provider is configured, and in
                    // that case the focused cell is highlighted too.
                    this.detailGridView.OptionsNavigation.UseTabKey = (m_config.PropertyEditorProvider != null);
                    if (m_config.PropertyEditorProvider != null)
                    {
                        detailGridView.OptionsSelection.EnableAppearanceFocusedCell = true;
                    }

                }
                else
                {
                    m_editorManager.ConfigureVaultData(null, null, null);
                }

                // note: always build out columns, even if the VBC is disposed, since the customization adapter may still be querying them.
                configureDataSource(initialConfiguration);

                // The adapter is created after the columns exist because it is handed
                // m_availableColumns as its column set.
                m_customizationAdapter = InitCustomizationAdapter(this.gridControl);
                m_customizationAdapter.AddCustomFilters(getPropertyGridCustomizationFilters());
                m_customizationAdapter.AvailableCustomizationColumns = m_availableColumns;
                
                // This snapshot of the detail view's sort info is what ServerSortCriteriaNotify
                // later sends out.
                m_lastServerSortData = CurrentServerSortCriteria(detailGridView.SortInfo);
                configureDataSourcePostRestore();
                // Runs after the post-restore step so m_visibleColumns matches the restored
                // layout.
                resetVisibleColumns();
                
                m_customizationAdapter.ShowContextMenu += customizationAdapter_ShowContextMenu;
                m_customizationAdapter.GridReset += m_customizationAdapter_GridReset;

                setRowHeight(-1f);

                IEnumerable<IEntity> entities = m_navModel.Content;
                // Rows are loaded only when the model already has content; otherwise the grid
                // stays empty until the model reports more.
                if (entities != null && entities.Count() > 0)
                {
                    loadGridFromNavigationModel(entities);
                }
                //WinForms configure end
                FixColumns();

            }
            finally
            {
                m_initializingDataSource = false;
            }
        }

        /// <summary>
        /// Handlers receive new ColumnSortData objects built from each stored entry, not the stored
        /// list itself. This needs m_lastServerSortData, which SetDataSource sets.
        /// </summary>
        public void ServerSortCriteriaNotify()
        {
            //Send custom sort info if any sorting was triggered
            if (this.ServerSortChanged != null)
            {
                List<Forms.Currency.ColumnSortData> sendSortData = new List<Forms.Currency.ColumnSortData>(m_lastServerSortData.Count);
                m_lastServerSortData.ForEach(item => sendSortData.Add(new ColumnSortData(item)));
                ServerSortDataArgs args = new ServerSortDataArgs(sendSortData);
                this.ServerSortChanged(this, args);
            }
        }

        /// <summary>
        /// Columns whose field names are listed in the configuration's UnhiddenColumns get
        /// AllowShowHide turned off, so the user cannot hide them.
        /// </summary>
        private void FixColumns()
        {
            var items = this.detailGridView.Columns.Where(x => m_config.UnhiddenColumns.Contains(x.FieldName));
            foreach (GridColumn column in items)
            {
                column.OptionsColumn.AllowShowHide = false;
            }
        }
        /// <summary>
        /// Reevaluate the filters, refreshing the grid and notifying a focus change if the focused entity changed.
        /// </summary>
        public void ReEvaluateCustomFilters()
        {
            // In single-select mode the focused entity is compared before and after the refresh.
            // If the row handle stayed the same but now points at a different entity, for example
            // handle 3 held A before a filter change and holds B after, focusedEntityChanged is
            // raised for B.
            ColumnView view = this.gridControl.MainView as ColumnView;
            if ((view != null) && (!OptionsBehavior.MultiSelect))
            {
                IEntity oldSelectedEntity = null;
                int oldFocusedRowHandle = view.FocusedRowHandle;
                // Group rows have no entity, so the old entity stays null for them.
                if (!this.isGroupRow(view, view.FocusedRowHandle))
                {
                    oldSelectedEntity = this.getEntityFromRowHandle(view, view.FocusedRowHandle);
                }

                this.refreshGridDataSource();

                IEntity newSelectedEntity = null;
                if (!this.isGroupRow(view, view.FocusedRowHandle))
                {
                    newSelectedEntity = this.getEntityFromRowHandle(view, view.FocusedRowHandle);
                }
                if ((oldFocusedRowHandle == view.FocusedRowHandle) && (newSelectedEntity != oldSelectedEntity))
                {
                    focusedEntityChanged(newSelectedEntity, view.FocusedRowHandle);
                }
            }
            else
            {
                // Multi-select views, or a main view that is not a ColumnView, just refresh with
                // no focus check.
                this.refreshGridDataSource();
            }
        }
        /// <summary>
        /// Call this function from each application to effectively refresh what is displayed
        ///  in the datagrid when something is truely changed in the data source: filter or data changed
        ///  or additions/substraction of the records.
        /// </summary>
        private void refreshGridDataSource()
        {
            // Both the control's data source and the main view's data are refreshed so filters and
            // row changes show up.
            this.gridControl.RefreshDataSource();
            gridControl.MainView.RefreshData();
        }

        public void UpdateMenuItems(DevExpress.XtraBars.BarManager barManager, bool isRootClicked = false)
        {
            if (m_customizationAdapter != null)
            {
                // Does nothing until SetDataSource has created the adapter.
                m_customizationAdapter.UpdateMenuItems(barManager);
            }
        }

        public Control GetExportView()
        {
            return gridControl;
        }
        
        public void HideEditor()
        {
            ColumnView view = gridControl.FocusedView;
            if (view != null) view.HideEditor();
        }
        /// <summary>
        /// When the main view is a ColumnView, the requested names are narrowed to visible columns.
        /// For example, names A, B, C with A and C visible refresh A and C only; if none are
        /// visible nothing is fetched. The refresh covers every entity in the model's content.
        /// </summary>
        public void UpdateDataSource(IEnumerable<string> propertySystemNames, CancellationToken ct)
        {
            IEnumerable<string> propertyList = null;
            ColumnView columnView = this.gridControl.MainView as ColumnView;
            if (columnView != null && propertySystemNames != null)
            {
                List<string> list = new List<string>();
                HashSet<string> visibleIndex = new HashSet<string>() ;
                foreach (GridColumn column in columnView.VisibleColumns)
                {
                    visibleIndex.Add(column.FieldName);
                }
                foreach (string systemName in propertySystemNames)
                {
                    if (visibleIndex.Contains(systemName))
                    {
                        list.Add(systemName);
                    }
                }
                if(list.Any())
                    propertyList = list;
            }
            else
            {
                // Without a ColumnView every requested name is used; a null list leads to no
                // update.
                propertyList = propertySystemNames;
            }
            if(propertyList != null)
                UpdateDataSourceAsync(m_navModel.Content, propertyList, ct);
        }
        public void UpdateDataSourceAsync(IEnumerable<IEntity> entities, IEnumerable<string> propertySystemNames, CancellationToken ct)
        {
            updateDataSource(entities, propertySystemNames, ct, true);
        }

        public void UpdateDataSource(IEnumerable<IEntity> entities, IEnumerable<string> propertySystemNames)
        {
            updateDataSource(entities, propertySystemNames, CancellationToken.None, false);
        }

        /// <summary>
        /// Names with no matching table column are skipped, and a property definition is fetched
        /// only for names the configuration knows.
        /// </summary>
        private void updateDataSource(IEnumerable<IEntity> entities, IEnumerable<string> propertySystemNames, CancellationToken ct, bool isAsync)
        {
            List<DataColumn> columnList = new List<DataColumn>();
            List<PropertyDefinition> propDefList = new List<PropertyDefinition>();
            foreach (string systemName in propertySystemNames)
            {
                int columnIndex = m_dataTable.Columns.IndexOf(systemName);
                if (columnIndex >= 0)
                {
                    columnList.Add(m_dataTable.Columns[columnIndex]);
                    PropertyDefinition propDef = null;
                    if (m_config.PropertyDefinitions.TryGetValue(systemName, out propDef))
                    {
                        propDefList.Add(propDef);
                    }
                }
            }

            // The cells are cleared inside BeginLoadData and BeginDataUpdate, so the grid redraws
            // once instead of once per cell.
            m_dataTable.BeginLoadData();
            detailGridView.BeginDataUpdate();
            try
            {

            // clear the cells in question
            foreach (IEntity entity in entities)
            {
                DataRow dataRow;
                if (m_entitiesToRow.TryGetValue(entity, out dataRow))
                {
                    foreach (DataColumn column in columnList)
                    {
                        // Cleared cells hold DBNull until new values arrive, so stale values are
                        // not shown while fetching.
                        dataRow[column] = DBNull.Value;
                    }
                }
            }

            if (!isAsync)
            {
                // get initial values
                PropertyValues values = m_vltConn.PropertyManager.GetPropertyValues(entities, propDefList, m_propertySettings);
                // The inline results are wrapped like an async result, with a new Guid registered
                // in m_activeThreads only while getPropertyValuesResults runs.
                Guid threadId = Guid.NewGuid();
                GetPropertyValuesResults results = new GetPropertyValuesResults(values, threadId, null);
                m_activeThreads.Add(threadId);
                getPropertyValuesResults(results, CancellationToken.None);
                m_activeThreads.Remove(threadId);
            }

            }
            finally
            {
                // The finally block ends both updates even if the inline fetch throws, so the
                // table and view are never left in update mode.
                detailGridView.EndDataUpdate();
                m_dataTable.EndLoadData();
            }

            // The async fetch starts only after the update block ends, so the cleared cells are
            // visible while values load.
            if (isAsync)
            {
                getPropertyValues(entities, propDefList, ct);
            }
            else
            {
                // Update forces a repaint right away after the inline values are written.
                this.gridControl.Update();
            }
        }

        public void SaveViewState()
        {
            // Does nothing until the customization adapter exists.
            if (m_customizationAdapter != null)
            {
                m_customizationAdapter.SaveViewState();
            }
        }

        public bool LoadViewState()
        {
            // Needs the customization adapter, so call this only after a SetDataSource that
            // received both a configuration and a model.
            return m_customizationAdapter.LoadViewState();
        }

        internal void SetLoggingName(string name)
        {
            // currently we don't have any support for logging, so we cannot support the logging name... at least make it easier to
            // add later.
            if (string.IsNullOrEmpty(m_nameForLogging))
            {
                m_nameForLogging = name;
            }
        }

        #endregion

        #region Private Methods

        private void DisconnectCustomizationAdapter()
        {
            if (m_customizationAdapter != null)
            {
                // The adapter is disconnected, its handlers removed and the field cleared, so no
                // callbacks reach this control after a reconfigure.
                m_customizationAdapter.Disconnect();
                m_customizationAdapter.ShowContextMenu -= customizationAdapter_ShowContextMenu;
                m_customizationAdapter.GridReset -= m_customizationAdapter_GridReset;
                m_customizationAdapter = null;
            }
        }

        private void resetVisibleColumns()
        {
            // Rebuilt from the detail view only; the list and thumbnail views do not add to this
            // set.
            m_visibleColumns.Clear();
            foreach (GridColumn col in this.detailGridView.VisibleColumns)
            {
                m_visibleColumns.Add(col.FieldName);
            }
        }
        #endregion
    }
}
