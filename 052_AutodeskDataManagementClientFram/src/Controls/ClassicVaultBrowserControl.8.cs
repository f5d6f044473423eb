using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using static Autodesk.DataManagement.Client.Framework.Vault.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Items;
using DevExpress.XtraNavBar;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    /// <summary>
    /// A table view of the current folder's contents with real-time update capabilities
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    /// <platform version="302" />
    /// <sdk version="1.0" />
    public partial class ClassicVaultBrowserControl : UserControl, IGridCustomizationProvider, ICopyDesignMainViewHandler
    {
        // These things should go somewhere else, but for now they go here.
        const string ImageTypePostFix = "ImageType";
        const string EntityWeightFieldName = "EntityWeight";
        const string DefaultSortFieldName = "DefaultSort";
        const int LoadMoreContentScrollPercentage = 70;
        #region Properties

        [Browsable(false)]
        public CustomizationOptions OptionsCustomizations { get; private set; }

        [Category("Vault SDK Configuration")] // this is intended to be callable from XAML
        public BehaviorOptions OptionsBehavior { get; private set; }

        public DragDropOptions OptionsDragDrop { get; private set; }

        /// <summary>
        /// Gets the adapter for exporting data.
        /// </summary>
        public GridExportAdapter ExportAdapter
        {
            get
            {
                // Created on first use and then reused for the life of the control.
                return m_ExportAdapter ?? (m_ExportAdapter = new GridExportAdapter(gridControl));
            }
        }

        public bool AllowFindPanel
        {
            get
            {
                return detailGridView.OptionsFind.AllowFindPanel;
            }
            set
            {
                detailGridView.OptionsFind.AllowFindPanel = value;
            }
        }

        [Browsable(false)]
        public Configuration InitialConfiguration { get; private set; }
        
        #endregion

        #region Internal Properties

        // This will not be reset even if gridControl.Reset is called 
        // (because it's a new instance now).
        private DataTable m_dataTable = new DataTable();

        // This will not be reset even if gridControl.Reset is called 
        // (because it's a new instance now).
        private HashSet<string> m_visibleColumns = new HashSet<string>();

        // this gets re-created any time the connection changes
        private PropertyValueSettings m_propertySettings = new PropertyValueSettings();

        #endregion

        #region Member Variables

        private GridCustomizationAdapter m_customizationAdapter;
        private GridExportAdapter m_ExportAdapter;
        private Connection m_vltConn;

        // The available property definitions from PLM, in case the customer wants to modify which ones are iterable
        private PropertyDefinitionDictionary m_availablePropDefs;

        // this is a set of all currently active threads loading data.
        // if this has 0 items, nothing is loading.
        // if this has >0 items, something is loading
        private HashSet<Guid> m_activeThreads = new HashSet<Guid>();
        // this locks the datasource so the grid is not resorted mid-build
        private bool m_initializingDataSource;

        // This manages the greying out of filtered-from-basic-view entities, 
        private Color WindowBackgroundColor = Color.White;

        private Dictionary<string, bool> m_expandedGroups = new Dictionary<string, bool>();

        // Pending selected entities that need to be set as focused and selected after the new results are generated.
        private HashSet<IEntity> m_entitiesToSelect = new HashSet<IEntity>();
        private List<IEntity> m_pendingSelectedEntities = null;

        // Entity to row mapping
        private Dictionary<IEntity, System.Data.DataRow> m_entitiesToRow = new Dictionary<IEntity, System.Data.DataRow>();
        /// <summary>
        /// Reverse of m_entitiesToRow. The two maps must be updated together, or lookups in one
        /// direction go stale.
        /// </summary>
        private Dictionary<DataRow, IEntity> m_rowToEntities = new Dictionary<DataRow, IEntity>();

        private Guid m_initialDataLoadThreadId = Guid.Empty;
        // this is the current search string. if this ever changed, we need to rebuild the command collection.
        private string m_searchString = "";

        // this is a set of thumbnails that are pending to come in
        private HashSet<IEntity> m_pendingThumbnails = new HashSet<IEntity>();
        private List<IEntity> m_originalSelection = new List<IEntity>();

        // These variables are used to manage basic configuration so we can avoid all tracking of grid events
        // while configuring the datasource for decent performance
        private Configuration m_config = null;
        // This variable tracks the nav model, which will control the available entities in the grid.
        private IVaultNavigationModel m_navModel = null;

        // This model specifies whether the grid is populating itself; this should lock out any actions from the user until it is resolved.
        private bool m_loadingRows;
        
        // in the middle of being rendered on the gridVIew.
        private int m_overrideRowHandle = int.MinValue;
        /// <summary>
        /// int.MinValue, the grid's invalid row handle, marks that no focus change is pending.
        /// </summary>
        private int m_pendingFocusChange = int.MinValue;
        private HashSet<GridColumn> m_availableColumns = new HashSet<GridColumn>();

        // Constants
        const int MaxRowHeight = 150;

        // Track the last time we updated the search string.
        // This lets us break the update apart into two threads; one for the actual search, 
        // and one to signal an update
        DateTime m_searchLastUpdated;

        // Used to track detail layout and list layout
        GridLayout m_detailLayout,
                    m_listLayout,
                    m_smallThumbnailLayout,
                    m_mediumThumbnailLayout,
                    m_largeThumbnailLayout;
        /// <summary>
        /// The small, medium and large presets all fall within the 30 to 256 minimum and maximum
        /// range.
        /// </summary>
        const int m_largeThumbnailSize = 128,
                    m_mediumThumbnailSize = 96,
                    m_smallThumbnailSize = 48,
                    m_maxThumbnailSize = 256,
                    m_minThumbnailSize = 30;

        // This is a backup value of the sort criteria
        // it lets us handle the .ctor() case where the EditValueChanged event of the nav bar control gets fired
        // seperately from the SetDataSource(...) case where we have to do the actual customization loading
        List<ColumnSortData> m_lastServerSortData = null;

        // Certain MouseDown events might trigger drag/drop operations
        // Track them here so that we can execute the drag/drop operation
        // in the MouseMove event handler
        Nullable<Point> m_mouseDownPoint = null;

        /// <summary>
        /// This field is used to track when we need to lock grid selection changes.
        /// When selection update is needed programatically in response to a VaultBrowserControl event,
        /// we want to lock selection changes for the moment to prevent an event loop.
        /// If this value is any number >0, selection is locked, and cannot be changed.
        /// </summary>
        int m_selectionLockCount = 0;

        private GridCellEditorManager m_editorManager;
        private string m_nameForLogging;
        private bool m_drawingCardField;

        internal void SetLoggingName(string name)
        {
            // The first non-empty name wins. Later calls never overwrite it.
            if (string.IsNullOrEmpty(m_nameForLogging))
            {
                m_nameForLogging = name;
            }
        }
        #endregion

        #region Summary
        /// <summary>
        /// This class handles locking and unlocking the selection, and uses a delayed
        /// execution call to unlock the grid selection after a short period of inactivity.
        /// The purpose of this class is to lock the grid for a very short period of time 
        /// while simulated selections occur.  This removes the need to propogate events 
        /// during synthetic action.
        /// </summary>
        #endregion
        DelayedExecutionManager m_delayedUnlockSelection;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1507")] // Resharper appeasement
        public void SetEditorShowModeToMouseDownFocused()
        {
            detailGridView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDownFocused;
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ClassicVaultBrowserControl"/> class.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1507")] // Resharper appeasement
        public ClassicVaultBrowserControl()
        {
            // The option objects are created before InitializeComponent and take a reference to
            // this control.
            OptionsBehavior = new BehaviorOptions(this);
            OptionsDragDrop = new DragDropOptions(this);
            OptionsBehavior.EmptyGridMessage = Resource.emptyGridMessage;
            OptionsBehavior.LoadingMessage = Resource.populateWaitMessage;

            OptionsCustomizations = new CustomizationOptions();

            InitializeComponent();

            // Wrapped in a lambda, so this subscription cannot be removed later with -=.
            detailGridView.CustomDrawColumnHeader += (x, args) => detailGridView_CustomDrawColumnHeader(x, args);
            detailGridView.SelectionChanged += (new DevExpress.Data.SelectionChangedEventHandler(DetailGridView_SelectionChanged));
            detailGridView.CustomColumnSort += columnView_CustomColumnSort;
            listView.CustomColumnSort += columnView_CustomColumnSort;
            thumbnailView.CustomColumnSort += columnView_CustomColumnSort;
            m_editorManager = new GridCellEditorManager(detailGridView, getEntityFromRowHandle);
            // The icon field is scaled for display DPI. The name field is then placed just to the
            // right of it and given the same height, so icon and name share one row. A max width
            // of 0 leaves the name's width unbounded.
            layoutViewField_listViewIconColumn.EditorPreferredWidth = WindowUtilities.ScaleLength(layoutViewField_listViewIconColumn.EditorPreferredWidth);
            layoutViewField_listViewIconColumn.MaxSize = WindowUtilities.ScaleSize(layoutViewField_listViewIconColumn.MaxSize);
            layoutViewField_listViewIconColumn.MinSize = WindowUtilities.ScaleSize(layoutViewField_listViewIconColumn.MinSize);
            layoutViewField_listViewIconColumn.Size = WindowUtilities.ScaleSize(layoutViewField_listViewIconColumn.Size);
            layoutViewField_listViewNameColumn.Location = new System.Drawing.Point(layoutViewField_listViewIconColumn.Width, 0);
            layoutViewField_listViewNameColumn.MaxSize = new System.Drawing.Size(0, layoutViewField_listViewIconColumn.Height);
            layoutViewField_listViewNameColumn.MinSize = new System.Drawing.Size(layoutViewField_listViewNameColumn.MinSize.Width, layoutViewField_listViewIconColumn.Height);
            layoutViewField_listViewNameColumn.Height = layoutViewField_listViewIconColumn.Height;
        }

        private void columnView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Leaving Handled false when either value is null hands the pair back to the grid's
            // default comparison.
            if (e.Value1 == null || e.Value2 == null)
            {
                return;
            }

            var Value1 = e.Value1.ToString();
            var Value2 = e.Value2.ToString();

            // Values of every column type are compared through their string form. This one handler
            // serves the detail, list and thumbnail views, so all three order rows the same way.
            e.Result = ShellNaturalStringComparer.StaticCompare(Value1, Value2);
            e.Handled = true;
        }

        private void DetailGridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            // Re-raised with the detail view as the sender.
            SelectionChanged?.Invoke(sender, e);
        }

        #endregion

        #region Overrides

        #endregion

        /// <summary>
        /// Gets an implementation of <see cref="IFindAndReplaceProvider"/> for this <see cref="ClassicVaultBrowserControl"/>.
        /// </summary>
        public IFindAndReplaceProvider GetFindAndReplaceProvider()
        {
            // A new provider is returned on each call, bound to the current detail view and editor
            // manager.
            return new FindAndReplaceProvider(detailGridView, m_editorManager);
        }

        #region SetContents

        /// <summary>
        /// Sets the data source of the <see cref="ClassicVaultBrowserControl"/>
        /// </summary>
        /// <param name="initialConfiguration">Can be null, in which the browser control will show nothing.</param>
        /// <param name="navModel">Can be null, in which the browser control will show nothing.</param>
        public void SetDataSource(Configuration initialConfiguration, IVaultNavigationModel navModel)
        {
            if (m_customizationAdapter != null)
            {
                DisconnectCustomizationAdapter();
            }

            // Every handler is detached from the old model before the new one is stored. Otherwise
            // a repeated call would attach each handler twice and events would fire twice. The
            // remove calls must name the same methods as the add calls below.
            if (m_navModel != null)
            {
                m_navModel.ContentLoaded -= new EventHandler(navModel_ContentLoaded);
                m_navModel.ParentChanged -= new EventHandler(navModel_ParentChanged);
                m_navModel.FocusedContentChanged -= new EventHandler<FocusChangedEventArgs>(navModel_FocusedContentChanged);
                m_navModel.SelectedContentChanged -= new EventHandler<SelectionChangedEventArgs>(navModel_SelectedContentChanged);
                m_navModel.ContentAdded -= new EventHandler<EntitiesEventArgs>(navModel_ContentAdded);
                m_navModel.ContentRemoved -= new EventHandler<EntitiesEventArgs>(navModel_ContentRemoved);
                m_navModel.ContentUpdated -= new EventHandler<EntitiesEventArgs>(navModel_ContentUpdated);
                m_navModel.Exception -= m_navModel_Exception;
            }

            m_config = initialConfiguration;

            InitialConfiguration = m_config;

            m_navModel = navModel;
            if (this.m_navModel != null)
            {
                this.SetEntityEqualityComparer(m_navModel.EqualityComparer);
            }

            // Clear everything if there's nothing to display.
            if (initialConfiguration == null || navModel == null)
            {
                // The data source is detached before clear so the grid does not bind to the table
                // being rebuilt.
                gridControl.DataSource = null;
                clear(true);
                return;
            }

            // Create the property settings object that controls behavior about loading
            m_propertySettings = new PropertyValueSettings();
            m_propertySettings.UseLargeVaultStatusIcons = ApplicationConfiguration.UseLargeStatusImages;
            // Create the property extension providers from the configuration settings
            foreach (IPropertyExtensionProvider provider in m_config.PropertyExtensionProviders)
            {
                m_propertySettings.AddPropertyExtensionProvider(provider);
            }

            // Attach selection events here to work around order of registration forcing redundant events.

            if (m_navModel != null)
            {
                m_navModel.ContentLoaded += new EventHandler(navModel_ContentLoaded);
                m_navModel.ParentChanged += new EventHandler(navModel_ParentChanged);
                m_navModel.FocusedContentChanged += new EventHandler<FocusChangedEventArgs>(navModel_FocusedContentChanged);
                m_navModel.SelectedContentChanged += new EventHandler<SelectionChangedEventArgs>(navModel_SelectedContentChanged);
                m_navModel.ContentAdded += new EventHandler<EntitiesEventArgs>(navModel_ContentAdded);
                m_navModel.ContentRemoved += new EventHandler<EntitiesEventArgs>(navModel_ContentRemoved);
                m_navModel.ContentUpdated += new EventHandler<EntitiesEventArgs>(navModel_ContentUpdated);
                m_navModel.Exception += m_navModel_Exception;
            }



            // The finally block always lowers m_initializingDataSource, even if setup throws.
            // m_loadingRows is not reset there.
            try
            {
                // This prevents the grid from attempting to populate while
                // we are tracking with with the GridView.BeginDataUpdate(), 
                // (which we call from the clear method)
                // as well as stopping it from attempting to sort before we've 
                // configured the internal data table properly.
                m_initializingDataSource = true;

                // m_loadingRows = true forcibly hides the grid until we're finished loading
                m_loadingRows = true;

                // clear will clear the data table and create a new one with the appropriate columns
                clear(true);

                // configure the basic data source, which is columns and row count. Things the grid can load quickly.
                if (initialConfiguration != null)
                {
                    m_vltConn = initialConfiguration.Connection;
                }

                if (m_config != null)
                {
                    // Configure the CellEditorManager with all sorts of things such as Vault connection information, 
                    // Property Definitions, and Property Editor Providers.
                    m_editorManager.ConfigureVaultData(
                        m_vltConn,
                        m_config.PropertyDefinitions,
                        m_config.PropertyEditorProvider);

                    // Tab moves between cells only when an editor provider exists, meaning cells
                    // can be edited.
                    detailGridView.OptionsNavigation.UseTabKey = m_config.PropertyEditorProvider != null;

                    if (m_config.PropertyEditorProvider != null)
                    {
                        detailGridView.OptionsSelection.EnableAppearanceFocusedCell = true;
                    }
                }
                else
                {
                    // With no configuration the editor manager is reset to no connection,
                    // definitions or provider.
                    m_editorManager.ConfigureVaultData(null, null, null);
                }

                configureDataSource(initialConfiguration);

                // Create the customization adapter, which tracks the grid preferences on the GridControl
                var preferenceService = GridPreferences.GetGridPreferences(m_vltConn);
                m_customizationAdapter = new GridCustomizationAdapter(
                    gridControl,
                    this,
                    preferenceService,
                    m_config.PersistenceKey,
                    m_config.InitalQuickListColumns,
                    this,
                    null);

                // Add special property customization filters
                m_customizationAdapter.AddCustomFilters(getPropertyGridCustomizationFilters());

                // Set the list of columns that should be available in the "Add Property" dialog
                m_customizationAdapter.AvailableCustomizationColumns = m_availableColumns;

                // Allow the customization adapter to do its job and fix the datasource as needed
                m_lastServerSortData = CurrentServerSortCriteria(detailGridView.SortInfo);
                configureDataSourcePostRestore();

                resetVisibleColumns();

                // We need to know when the context menu is requested so we can add the finish/abort buttons
                m_customizationAdapter.ShowContextMenu += customizationAdapter_ShowContextMenu;

                m_customizationAdapter.GridReset += m_customizationAdapter_GridReset;

                setRowHeight(-1);

                // If we just did our initial load, do the actual loading
                var contentToLoad = m_navModel.Content;
                // The initial load runs only when the navigation model already holds content. An
                // empty folder leaves the freshly cleared table as it is.
                if (contentToLoad != null && contentToLoad.Count() > 0)
                {
                    loadGridFromNavigationModel(contentToLoad);
                }

                // Runs last, after the columns from the configuration and the restored
                // customizations are in place, so their hide setting is the final one.
                FixColumns();
            }
            finally
            {
                // Allow the source to sort.
                m_initializingDataSource = false;
            }
        }

        /// <summary>
        /// Requires SetDataSource to have run first, because m_lastServerSortData is null until
        /// then. Each entry is copied, so event handlers cannot change the stored list.
        /// </summary>
        public void ServerSortCriteriaNotify()
        {
            if (ServerSortChanged != null)
            {
                List<ColumnSortData> sendSortData = new List<ColumnSortData>(m_lastServerSortData.Count);
                m_lastServerSortData.ForEach(item => sendSortData.Add(new ColumnSortData(item)));

                ServerSortDataArgs args = new ServerSortDataArgs(sendSortData);
                ServerSortChanged(this, args);
            }
        }

        /// <summary>
        /// Columns listed in UnhiddenColumns cannot be hidden by the user. Other columns keep
        /// whatever AllowShowHide they already had.
        /// </summary>
        private void FixColumns()
        {
            // Fix columns that should not be hidden
            var columnsToFix = from x in detailGridView.Columns
                                where m_config.UnhiddenColumns.Contains(x.FieldName)
                                select x;

            foreach (var column in columnsToFix)
            {
                column.OptionsColumn.AllowShowHide = false;
            }
        }

        public void ReEvaluateCustomFilters()
        {
            var columnView = gridControl.MainView as ColumnView;
            // With multi-selection the focus check is skipped and only a plain refresh is done.
            if (columnView != null && !OptionsBehavior.MultiSelect)
            {
                IEntity lastEntity = null;

                //Prevent focus change  if selected row remains the same post filter refresh
                var s = columnView.FocusedRowHandle;
                // Group rows carry no entity, so lastEntity stays null for them.
                if (!isGroupRow(columnView, columnView.FocusedRowHandle))
                {
                    lastEntity = getEntityFromRowHandle(columnView, columnView.FocusedRowHandle);
                }

                refreshGridDataSource();

                IEntity currentEntity = null;
                if (!isGroupRow(columnView, columnView.FocusedRowHandle))
                {
                    currentEntity = getEntityFromRowHandle(columnView, columnView.FocusedRowHandle);
                }

                // Compares by reference, not through the navigation model's equality comparer. The
                // grid raises no focus change when the focused handle stays the same but a
                // different row now sits under it, so the focus change is raised here by hand.
                if (s == columnView.FocusedRowHandle && currentEntity != lastEntity)
                {
                    focusedEntityChanged(currentEntity, columnView.FocusedRowHandle);
                }
            }
            else
            {
                refreshGridDataSource();
            }

            return;
        }

        private void refreshGridDataSource()
        {
            // Both the data source binding and the main view are refreshed, so the active view
            // re-reads rows and reapplies custom filters.
            gridControl.RefreshDataSource();
            gridControl.MainView.RefreshData();
        }

        public void UpdateMenuItems(BarManager barManager, bool isRootClicked = false)
        {
            // isRootClicked is not used. Does nothing until an adapter exists.
            m_customizationAdapter?.UpdateMenuItems(barManager);
        }

        public System.Windows.Forms.Control GetExportView()
        {
            return gridControl;
        }

        public void HideEditor()
        {
            // Does nothing when no view has focus.
            gridControl.FocusedView?.HideEditor();
        }

        /// <summary>
        /// Update the data source to reflect changes in the source entities.
        /// This method refreshes the specified properties on the current items in this grid.
        /// </summary>
        /// <param name="propertySystemNames">
        /// The property system names to load; only those shown in visible columns are refreshed.
        /// </param>
        public void UpdateDataSource(IEnumerable<string> propertySystemNames, CancellationToken ct)
        {
            // If we have some subset of the total items we would like to filter, filter them here.
            IEnumerable<string> updateProperties = null;

            var columnView = gridControl.MainView as ColumnView;
            // Only properties shown in a visible column are refreshed. Example: names {A, B, C}
            // with visible columns {B, D} refreshes only B. If none match, updateProperties stays
            // null and nothing is reloaded. A null name list also reloads nothing, and with no
            // column view every name is passed through.
            if (columnView != null && propertySystemNames != null)
            {
                List<string> updatedPropertySystemNames = new List<string>();

                HashSet<string> visibleProperties = new HashSet<string>();
                foreach (GridColumn column in columnView.VisibleColumns)
                    visibleProperties.Add(column.FieldName);

                foreach (string propertySystemName in propertySystemNames)
                {
                    if (visibleProperties.Contains(propertySystemName))
                        updatedPropertySystemNames.Add(propertySystemName);
                }

                if (updatedPropertySystemNames.Any())
                {
                    updateProperties = updatedPropertySystemNames;
                }
            }
            else
            {
                updateProperties = propertySystemNames;
            }

            if (updateProperties != null)
            {
                // Always refreshes every entity the navigation model currently holds, not a
                // subset.
                this.UpdateDataSourceAsync(m_navModel.Content, updateProperties, ct);            
            }
        }

        /// <summary>
        /// Update the specified entities in the grid.
        /// </summary>
        /// <param name="entities">
        /// The entities to update.
        /// </param>
        /// <param name="propertySystemNames">
        /// The property system names to load.
        /// </param>
        public void UpdateDataSourceAsync(IEnumerable<IEntity> entities, IEnumerable<string> propertySystemNames, CancellationToken ct)
        {
            updateDataSource(entities, propertySystemNames, ct, true);
        }

        /// <summary>
        /// Update the specified entities in the grid.
        /// </summary>
        /// <param name="entities">
        /// The entities to update.
        /// </param>
        /// <param name="propertySystemNames">
        /// The property system names to load.
        /// </param>
        public void UpdateDataSource(IEnumerable<IEntity> entities, IEnumerable<string> propertySystemNames)
        {
            updateDataSource(entities, propertySystemNames, CancellationToken.None, false);
        }

        private void updateDataSource(IEnumerable<IEntity> entities, IEnumerable<string> propertySystemNames, CancellationToken ct, bool isAsync)
        {
            // Get all the columns to update
            var columns = new List<DataColumn>();
            var propDefsToUpdate = new List<PropertyDefinition>();
            // propertySystemNames must not be null. Names with no matching data table column are
            // skipped. A column whose name has no property definition is still cleared below but
            // never reloaded, so it stays empty.
            foreach (string columnName in propertySystemNames)
            {
                var columnIndex = m_dataTable.Columns.IndexOf(columnName);
                if (columnIndex >= 0)
                {
                    columns.Add(m_dataTable.Columns[columnIndex]);
                    PropertyDefinition propDef = null;
                    if (m_config.PropertyDefinitions.TryGetValue(columnName, out propDef))
                        propDefsToUpdate.Add(propDef);
                }
            }

            // Update cached row values with empty values since the get property values call is asynchronous.
            // We can get of a list of all rows to update and find the columns we want to update.
            // Usually when performing a search there will be lots of updates to unselected collapsed entities.
            m_dataTable.BeginLoadData();
            detailGridView.BeginDataUpdate();
            try
            {
            foreach (var entity in entities)
            {
                DataRow dataRow;
                // Entities that have no row in this grid are ignored.
                if (m_entitiesToRow.TryGetValue(entity, out dataRow))
                {
                    foreach (DataColumn column in columns)
                    {
                        dataRow[column] = DBNull.Value;
                    }
                }
            }

            if (!isAsync)
            {
                var propertyValues = m_vltConn.PropertyManager.GetPropertyValues(entities, propDefsToUpdate, m_propertySettings);
                // The synchronous load registers a thread id for its duration, so m_activeThreads
                // reads as non-empty, meaning loading, while results are applied.
                Guid threadId = Guid.NewGuid();
                GetPropertyValuesResults results = new GetPropertyValuesResults(propertyValues, threadId, null);
                m_activeThreads.Add(threadId);
                try
                {
                    getPropertyValuesResults(results, CancellationToken.None);
                }
                finally
                {
                    m_activeThreads.Remove(threadId);
                }
            }
            }
            finally
            {
                detailGridView.EndDataUpdate();
                m_dataTable.EndLoadData();
            }

            // The asynchronous fetch starts only after EndLoadData and EndDataUpdate, so results
            // that come back later are applied outside the bulk-load scope.
            if (isAsync)
            {
                getPropertyValues(entities, propDefsToUpdate, ct);
            }
            else
            {
                gridControl.Update();
            }            
        }

        public void SaveViewState()
        {
            // Does nothing before SetDataSource has created an adapter.
            m_customizationAdapter?.SaveViewState();
        }

        public bool LoadViewState()
        {
            // Returns false when no adapter exists, meaning SetDataSource has not configured one.
            return m_customizationAdapter != null && m_customizationAdapter.LoadViewState();
        }

        /// <summary>
        /// Safe to call repeatedly. The adapter is disconnected and its two events are unhooked
        /// before the reference is dropped, so SetDataSource builds a fresh adapter.
        /// </summary>
        private void DisconnectCustomizationAdapter()
        {
            if (m_customizationAdapter == null)
                return;

            m_customizationAdapter.Disconnect();
            m_customizationAdapter.ShowContextMenu -= customizationAdapter_ShowContextMenu;
            m_customizationAdapter.GridReset -= m_customizationAdapter_GridReset;
            m_customizationAdapter = null;
        }

        /// <summary>
        /// Rebuilt from the detail view only, even when another view is active.
        /// </summary>
        private void resetVisibleColumns()
        {
            m_visibleColumns.Clear();
            foreach (GridColumn column in detailGridView.VisibleColumns)
            {
                m_visibleColumns.Add(column.FieldName);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Fired when the AllowFocusColumn setting changes. Needed as a workaround for the grid control.
        /// </summary>
        public event Action AllowFocusColumnChanged;

        /// <summary>
        /// Fired when property values appear on any item showing this browser control. This is used for "Copy Design"
        /// on the tooltip, but can be used as a catch-all for when properties appear in tooltips.
        /// </summary>
        public event Action AfterShowPropertyValues;

        public event EventHandler<GetContextMenuArgs> GetContextMenu;

        /// <summary>
        /// Occurs when an entity is double clicked in the browser.
        /// </summary>
        public event EventHandler<EntityEventArgs> EntityDoubleClick;

        /// <summary>
        /// Gets fired when server sorting changes, so that the client document service can push it to the server.
        /// </summary>
        public event EventHandler<ServerSortDataArgs> ServerSortChanged;

        public event EventHandler<ExceptionEventArgs> Exception;

        public event EventHandler SelectionChanged;
        #endregion

        private System.ComponentModel.IContainer components;
        private GridControl gridControl;
        private GridView detailGridView;
        private DevExpress.Utils.ToolTipController toolTipController;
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
    }
}
