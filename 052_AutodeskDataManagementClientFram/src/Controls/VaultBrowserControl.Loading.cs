/*
 * Builds the browser's data table and grid columns from the configured property definitions, then
 * fills them with property values fetched asynchronously. configureDataSource creates a DataTable
 * column and a GridColumn for each property definition, but adds only the working set from
 * GetWorkingSetOfColumns to the detail view; it also adds two hidden helper columns.
 * loadGridFromNavigationModel collects the properties behind the columns the current view shows,
 * and getPropertyValues requests them with a fresh Guid as the request tag.
 * getPropertyValuesResults moves each callback onto the UI thread and ignores tags no longer in
 * m_activeThreads. It then sends each batch to the incremental or final handler. clear empties
 * that set under a lock, so any request still in flight becomes stale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

#pragma warning disable 1591
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    public partial class VaultBrowserControl
    {
        /// <summary>
        /// Returns one customization filter for each user-presentable entity class, ordered by
        /// display name. When at least one exists, a filter built with a null entity class is put
        /// first. When none is presentable, the list is empty and the null-class filter is not
        /// added either.
        /// </summary>
        IEnumerable<IGridCustomizationColumnFilterProvider> getPropertyGridCustomizationFilters()
        {
            var flp = new List<IGridCustomizationColumnFilterProvider>();
            foreach (var e in m_vltConn.ConfigurationManager.GetEntityClasses().OrderBy(e => e.DisplayName))
            {
                if (e.IsUserPresentable)
                {
                    var flt = new PropertyGridCustomizationFilter(m_vltConn, e);
                    flp.Add(flt);
                }
            }

            // Insert at index 0 so the null-class filter comes before the sorted per-class
            // filters.
            if (flp.Count > 0)
            {
                flp.Insert(0, new PropertyGridCustomizationFilter(m_vltConn, null));
            }

            return flp;
        }

        /// <summary>
        /// Resets the loaded data while holding the control's lock. When includeColumns is false,
        /// the table and grid column definitions stay, so only rows and the entity/row maps are
        /// rebuilt.
        /// </summary>
        void clear(bool includeColumns)
        {
            lock (this)
            {
                // Emptying the active request ids makes getPropertyValuesResults treat every
                // outstanding async result as stale and drop it.
                m_activeThreads.Clear();
                m_dataTable.Rows.Clear();
                m_entitiesToRow.Clear();
                m_rowToEntities.Clear();
                if (includeColumns)
                {
                    m_dataTable.Clear();
                    m_dataTable.Columns.Clear();
                    detailGridView.Columns.Clear();
                }
                m_pendingSelectedEntities = null;
                // With the initial id reset, the next getPropertyValues call is recorded as the
                // initial load again, which getPropertyValuesResults_final uses to decide on
                // auto-selecting the first row.
                m_initialDataLoadThreadId = Guid.Empty;
                m_pendingThumbnails.Clear();
            }
        }

        /// <summary>
        /// Collects the system names of every column that must be a visible grid column. These are
        /// the saved layout's columns, the configured initial, grouping, sort and quick-list
        /// columns, and the icon, name and thumbnail properties. The HashSet drops duplicates. For
        /// example, saved {Name, Size} plus initial {Name, State} gives {Name, Size, State}.
        /// </summary>
        HashSet<string> GetWorkingSetOfColumns()
        {
            HashSet<string> workingSet = new HashSet<string>();

            // get saved columns from last time the user used this view
            var savedOrder = GridCustomizationAdapter.GetWorkingSetOfColumnIdsSavedState(Library.GridPreferences.GetGridPreferences(m_vltConn), m_config.PersistenceKey);
            // A missing or empty saved state just contributes nothing, and the configured defaults
            // below still fill the set.
            if (savedOrder !=null && savedOrder.Any())
            {
                workingSet.UnionWith(savedOrder);
            }
            // make sure our default columns are present
            m_config.InitialColumns.ForEach(c => workingSet.Add(c));
            // make sure the grouping columns are present
            m_config.InitialGrouping.ForEach(g => workingSet.Add(g.PropertyDefinitionSystemName));
            // add any sorting columns that may not be in the current column order
            m_config.InitialSortCriteria.ForEach(s => workingSet.Add(s.PropertyDefinitionSystemName));

            // add columns for any quicklist columns that aren't already in the column order
            m_config.InitalQuickListColumns.ForEach(q => workingSet.Add(q));

            // include these columns, so that they are hooked into the data source and show forth readily when modes are switched.
            if (!string.IsNullOrEmpty(m_config.IconPropertyId))
            {
                workingSet.Add(m_config.IconPropertyId);
            }

            if (!string.IsNullOrEmpty(m_config.NamePropertyId))
            {
                workingSet.Add(m_config.NamePropertyId);
            }

            if (!string.IsNullOrEmpty(m_config.ThumbnailPropertyId))
            {
                workingSet.Add(m_config.ThumbnailPropertyId);
            }
            return workingSet;
        }

        /// <summary>
        /// Rebuilds every data table and detail grid column from config. The Begin/End update calls
        /// are paired in the finally block, so the table and view leave batch mode even if building
        /// a column throws.
        /// </summary>
        void configureDataSource(Configuration config)
        {
            m_dataTable.BeginLoadData();
            detailGridView.BeginDataUpdate();
            try
            {
                m_dataTable.Columns.Clear();
                detailGridView.Columns.Clear();

                // All property definitions become DataTable columns and entries in
                // m_availableColumns. Only those in the working set are added to the detail view
                // below, and the rest stay available for later use.
                m_availablePropDefs = config.PropertyDefinitions;
                m_availableColumns.Clear();

                // build a set of column mnemonics which will need to exist in the table
                var columnSet = GetWorkingSetOfColumns();

                // columns of the working set are collected here and added to the grid
                // once all columns have been built.
                var visColumnBuilderStack = new List<GridColumn>();

                foreach (var prop in m_availablePropDefs.Values)
                {
                    // System properties with list values are stored as strings whatever their
                    // managed type, so the table column holds a plain string value.
                    Type t = prop.ManagedDataType;
                    if (prop.IsSystem && prop.HasListValues)
                    {
                        t = typeof(string);
                    }
                    var column = new DataColumn(prop.SystemName, t);
                    m_dataTable.Columns.Add(column);
                    var gc = new GridColumn();
                    gc.FieldName = prop.SystemName;

                    // Columns are collected here and added in one AddRange after the loop, in the
                    // order of m_availablePropDefs.
                    if (columnSet.Contains(prop.SystemName))
                    {
                        visColumnBuilderStack.Add(gc);
                    }

                    m_availableColumns.Add(gc);
                    gc.OptionsColumn.AllowSort = DefaultBoolean.True;
                    gc.OptionsColumn.AllowGroup = DefaultBoolean.True;
                    gc.Caption = prop.DisplayName;
                    gc.ToolTip = prop.DisplayName;
                    // Custom sort mode means the view's custom sort handling decides the order of
                    // this column instead of raw value comparison.
                    gc.SortMode = ColumnSortMode.Custom;

                    // Image properties get a picture editor showing byte-array images squeezed
                    // into a width between 16 and MaxRowHeight, both scaled. A companion column,
                    // named with ImageTypePostFix, stores the thumbnail type of each row's image.
                    if (prop.DataType == PropertyDefinition.PropertyDataType.Image)
                    {
                        RepositoryItemPictureEdit repEdit = new RepositoryItemPictureEdit();
                        repEdit.PictureInterpolationMode = InterpolationMode.HighQualityBicubic;
                        repEdit.SizeMode = PictureSizeMode.Squeeze;
                        repEdit.PictureStoreMode = PictureStoreMode.ByteArray;
                        repEdit.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
                        repEdit.NullText = " ";
                        gridControl.RepositoryItems.Add(repEdit);
                        gc.ColumnEdit = repEdit;

                        gc.MinWidth = WindowUtilities.ScaleLength(16);
                        gc.MaxWidth = WindowUtilities.ScaleLength(MaxRowHeight);
                        gc.OptionsColumn.FixedWidth = true;

                        var imageTypeColumn = new DataColumn(prop.SystemName + ImageTypePostFix, typeof(ThumbnailInfo.ThumbnailType));
                        m_dataTable.Columns.Add(imageTypeColumn);
                    }
                    // Per-column settings override the defaults set above. When no settings exist,
                    // the column keeps those defaults and gets no Tag.
                    var cs = config.GetColumnSettings(prop.SystemName);
                    if (cs != null)
                    {
                        if (!string.IsNullOrEmpty(cs.Caption))
                        {
                            gc.Caption = cs.Caption;
                            gc.ToolTip = cs.Caption;
                        }
                        switch (cs.Alignment)
                        {
                            case ColumnSettings.HAlignment.Center:
                                gc.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
                                gc.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
                                break;
                            case ColumnSettings.HAlignment.Right:
                                gc.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
                                gc.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
                                break;
                            case ColumnSettings.HAlignment.Left:
                            default:
                                gc.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Near;
                                gc.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
                                break;
                        }
                        // FixedWidth is applied after InitialWidth, so when both are set the fixed
                        // value wins and the column also cannot be resized.
                        if (cs.InitialWidth > 0)
                        {
                            gc.Width =  WindowUtilities.ScaleLength(cs.InitialWidth);
                        }
                        if (cs.FixedWidth > 0)
                        {
                            int iW = WindowUtilities.ScaleLength(cs.FixedWidth);
                            gc.Width = iW;
                            gc.MinWidth = iW;
                            gc.MaxWidth = iW;
                            gc.OptionsColumn.AllowSize = false;
                            gc.OptionsColumn.FixedWidth = true;
                        }
                        // With a header image set, the text caption is hidden; the caption text
                        // and tooltip set above remain on the column.
                        if(cs.HeaderImage != null)
                        {
                            gc.OptionsColumn.ShowCaption = false;
                        }
                        // An image list replaces the editor with its own repository item. A
                        // multi-line setting checked next replaces it again, and an editor from
                        // m_editorManager further down replaces either one.
                        if (cs.ImageList != null)
                        {
                            var repItem = cs.ImageList.CreateRepositoryItem();
                            detailGridView.GridControl.RepositoryItems.Add(repItem);
                            gc.ColumnEdit = repItem;
                            gc.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
                        }
                        if (cs.ShowMultipleLines)
                        {
                            var repItem = new RepositoryItemMemoEdit();
                            gc.ColumnEdit = repItem;
                            gc.AppearanceCell.Options.UseTextOptions = true;
                            gc.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
                            gc.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
                            gc.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
                        }

                        gc.OptionsColumn.AllowSort = cs.CanBeSorted ? DefaultBoolean.True : DefaultBoolean.False;
                        gc.OptionsColumn.AllowGroup = cs.CanBeGrouped ? DefaultBoolean.True : DefaultBoolean.False;
                        gc.OptionsColumn.AllowMove = cs.CanBeMoved;
                        gc.OptionsFilter.AllowFilter = cs.CanBeFiltered;
                        gc.OptionsFilter.AllowAutoFilter = cs.CanBeFiltered;

                        // A custom format provider takes precedence. A format string is used only
                        // without one, and its format type is set only for DateTime and Numeric
                        // properties.
                        if (cs.FormatProvider != null)
                        {
                            gc.DisplayFormat.Format = cs.FormatProvider;
                            gc.DisplayFormat.FormatType = FormatType.Custom;
                        }
                        else if (!string.IsNullOrEmpty(cs.FormatString))
                        {
                            if (prop.DataType == PropertyDefinition.PropertyDataType.DateTime)
                            {
                                gc.DisplayFormat.FormatType = FormatType.DateTime;
                            }
                            else if (prop.DataType == PropertyDefinition.PropertyDataType.Numeric)
                            {
                                gc.DisplayFormat.FormatType = FormatType.Numeric;
                            }
                            gc.DisplayFormat.FormatString = cs.FormatString;
                        }

                        // stash the meta data about this column
                        var tag = new ColumnTagData();
                        tag.PropDef = prop;
                        tag.ColumnSetting = cs;
                        gc.Tag = tag;
                    }

                    // setup column editors, for the columns that are editable
                    RepositoryItem ri = m_editorManager.GetEditor(prop);
                    if (ri != null)
                    {
                        gc.OptionsColumn.AllowEdit = true;
                        gc.OptionsColumn.AllowFocus = true;
                        gc.ColumnEdit = ri;
                    }
                    else
                    {
                        gc.OptionsColumn.AllowEdit = false;
                        gc.OptionsColumn.AllowFocus = false;
                    }
                }

                if (visColumnBuilderStack.Any())
                {
                    detailGridView.Columns.AddRange(visColumnBuilderStack.ToArray());
                }

                // setup the entity weight column, for sorting dissimilar entity types.
                var iEW = detailGridView.Columns.AddField(EntityWeightFieldName);
                iEW.OptionsColumn.AllowSort = DefaultBoolean.True;
                iEW.OptionsColumn.ShowInCustomizationForm = false; // there is no way this should show up to the end user, they would not know what it means.
                iEW.Visible = false;
                iEW.SortMode = ColumnSortMode.Value;

                var iEWcolumn = new DataColumn(EntityWeightFieldName, typeof(int));
                m_dataTable.Columns.Add(iEWcolumn);

                // setup a column for the default sort type
                var iDefaultSort = detailGridView.Columns.AddField(DefaultSortFieldName);
                iDefaultSort.OptionsColumn.AllowSort = DefaultBoolean.True;
                iDefaultSort.OptionsColumn.ShowInCustomizationForm = false; // there is no way this should show up to the end user, they would not know what it means.
                iDefaultSort.Visible = false;
                iDefaultSort.SortMode = ColumnSortMode.Custom;

                // configure the column data type based on the default sort column
                PropertyDefinition defaultSortProperty;
                DataColumn defaultsortDCol;
                // The default sort column takes the configured property's managed type only when
                // that property exists and the type implements IComparable, so values compare
                // natively. Otherwise, including a null DefaultSortPropertyId, it is a string
                // column.
                if (config.DefaultSortPropertyId != null
                    && config.PropertyDefinitions.TryGetValue(config.DefaultSortPropertyId, out defaultSortProperty)
                    && typeof(IComparable).IsAssignableFrom(defaultSortProperty.ManagedDataType))
                {
                    defaultsortDCol = new DataColumn(DefaultSortFieldName, defaultSortProperty.ManagedDataType);
                }
                else
                {
                    // otherwise fall back to a string column
                    defaultsortDCol = new DataColumn(DefaultSortFieldName, typeof(string));
                }
                m_dataTable.Columns.Add(defaultsortDCol);

                // Visible indexes count only the initial columns that were found in the detail
                // view, so missing names leave no gaps. For example, initial [A, Missing, B] with
                // FixedColumns 1 gives A index 0 pinned left and B index 1.
                int indx = 0;
                foreach (var mnemonic in config.InitialColumns)
                {
                    var column = detailGridView.Columns.ColumnByFieldName(mnemonic);
                    if (column != null)
                    {
                        column.VisibleIndex = indx;
                        if (indx < config.FixedColumns)
                        {
                            column.Fixed = FixedStyle.Left;
                        }
                        indx++;
                    }
                }

                // Sort indexes follow the order of InitialSortCriteria, skipping names with no
                // detail column, and each one also sets the direction.
                indx = 0;
                foreach (var sort in config.InitialSortCriteria)
                {
                    var column = detailGridView.Columns.ColumnByFieldName(sort.PropertyDefinitionSystemName);
                    if (column != null)
                    {
                        column.SortIndex = indx;
                        column.SortOrder = sort.Ascending ? ColumnSortOrder.Ascending : ColumnSortOrder.Descending;
                        indx++;
                    }
                }

                // Grouping indexes follow InitialGrouping in the same way. The group's direction
                // overwrites any sort order set for that column just above.
                indx = 0;
                foreach (var g in config.InitialGrouping)
                {
                    var column = detailGridView.Columns.ColumnByFieldName(g.PropertyDefinitionSystemName);
                    if (column != null)
                    {
                        column.GroupIndex = indx;
                        column.SortOrder = g.Ascending ? ColumnSortOrder.Ascending : ColumnSortOrder.Descending;
                        indx++;
                    }
                }

                // The list and thumbnail views bind to fixed columns whose field names come
                // straight from config. These columns were also forced into the working set, so
                // their data columns exist.
                listViewIconColumn.FieldName = config.IconPropertyId;
                
                // Only the list view's icon column gets the image-list editor here; the detail
                // view's icon column got its own repository item in the loop above.
                if(!string.IsNullOrEmpty(config.IconPropertyId))
                {
                    var coldefs = config.GetColumnSettings(config.IconPropertyId);
                    if(coldefs != null && coldefs.ImageList != null)
                    {
                        var repItem = coldefs.ImageList.CreateRepositoryItem();
                        listView.GridControl.RepositoryItems.Add(repItem);
                        listViewIconColumn.ColumnEdit = repItem;
                    }
                }

                listViewNameColumn.FieldName = config.NamePropertyId;
                thumbnailViewThumbnailColumn.FieldName = config.ThumbnailPropertyId;
                thumbnailViewNameColumn.FieldName = config.NamePropertyId;

                // This is a bit unfortunate, but the dataSource will not update unless it is reset to null first
                if (gridControl.DataSource != null)
                {
                    gridControl.DataSource = null;
                }
                // Binding last, after all columns exist, lets the view pick up the completed
                // schema.
                gridControl.DataSource = m_dataTable;
            }
            finally
            {
                detailGridView.EndDataUpdate();
                m_dataTable.EndLoadData();
            }
        }

        /// <summary>
        /// Re-applies column state after a saved layout has been restored onto the detail view. It
        /// only touches properties that have a detail column.
        /// </summary>
        internal void configureDataSourcePostRestore()
        {
            foreach(var prop in m_availablePropDefs.Values)
            {
                // by setting the width to the visual width, we resolve the dx issue
                // where the header is unable to resize the column after the shared memory layout is applied
                var gc = detailGridView.Columns[prop.SystemName];
                if(gc != null)
                {
                    // Copying the rendered width into Width is done before the fixed-width limits
                    // below, so a fixed column still ends at its configured size.
                    gc.Width = gc.VisibleWidth;

                    // restore min-max of fixed-width columns
                    var cs = m_config.GetColumnSettings(prop.SystemName);
                    if (cs != null)
                    {
                        if (cs.FixedWidth > 0)
                        {
                            int iW = WindowUtilities.ScaleLength(cs.FixedWidth);
                            gc.Width = iW;
                            gc.MinWidth = iW;
                            gc.MaxWidth = iW;
                        }
                        // MinimumWidth is applied only here, after FixedWidth. When both are set,
                        // the minimum width from MinimumWidth replaces the fixed minimum.
                        if (cs.MinimumWidth > 0)
                        {
                            gc.MinWidth = WindowUtilities.ScaleLength(cs.MinimumWidth);
                        }
                    }

                    // sort mode is not saved with this layout format, this ensures some sense of sorting is restored.
                    gc.SortMode = ColumnSortMode.Custom;
                }
            }
        }

        /// <summary>
        /// Returns the columns whose data the current main view needs. In the detail view these are
        /// the visible columns followed by the grouped ones. The list and thumbnail views each give
        /// their two fixed columns, and any other view gives an empty list.
        /// </summary>
        IEnumerable<GridColumn> getVisibleColumns()
        {
            var visColumns = new List<GridColumn>();
            // get the visible columns
            if (gridControl.MainView == detailGridView)
            {
                foreach (GridColumn col in detailGridView.VisibleColumns)
                {
                    visColumns.Add(col);
                }
                foreach (GridColumn col in detailGridView.GroupedColumns)
                {
                    visColumns.Add(col);
                }
            }
            else if (gridControl.MainView == listView)
            {
                visColumns.Add(listViewIconColumn);
                visColumns.Add(listViewNameColumn);
            }
            else if (gridControl.MainView == thumbnailView)
            {
                visColumns.Add(thumbnailViewThumbnailColumn);
                visColumns.Add(thumbnailViewNameColumn);
            }

            return visColumns;
        }

        /// <summary>
        /// Chooses which property values to fetch for content and starts the asynchronous load.
        /// Columns whose field name has no property definition are skipped.
        /// </summary>
        void loadGridFromNavigationModel(IEnumerable<IEntity> content)
        {
            // build the property definition collection
            var propDefList = new List<PropertyDefinition>();
            foreach (var gc in getVisibleColumns())
            {
                if (m_availablePropDefs.ContainsKey(gc.FieldName))
                {
                    propDefList.Add(m_availablePropDefs[gc.FieldName]);

                    // Picture columns tell the property settings how large an icon to fetch,
                    // derived from the column's current on-screen width, so resizing before a
                    // reload changes the requested size.
                    if (gc.ColumnEdit is RepositoryItemPictureEdit)
                    {
                        // make sure that we include the actual visible column width in the
                        // consideration for the icon size
                        m_propertySettings.SetPropertyIconSize(gc.FieldName, getIconSizeFromWidth(gc.VisibleWidth));
                    }
                }
            }
            // With auto-preview shown in the detail view, the preview field is fetched too, added
            // only if it isn't already in the list.
            if (gridControl.MainView == detailGridView)
            {
                if (OptionsBehavior.DisplayAutoPreview)
                {
                    if (m_availablePropDefs.ContainsKey(detailGridView.PreviewFieldName))
                    {
                        // include this on so that it is ready for the preview.
                        if (!propDefList.Contains(m_availablePropDefs[detailGridView.PreviewFieldName]))
                        {
                            propDefList.Add(m_availablePropDefs[detailGridView.PreviewFieldName]);
                        }
                    }

                }
            }

            // remove the thumbnail from this collection, because this task is dealt with elsewhere
            var thumbnailProperty = m_config.ThumbnailProperty;
            // The thumbnail property is dropped from this request and from m_visibleColumns;
            // thumbnails are loaded by loadVisibleThumbnails once a request finishes.
            if (thumbnailProperty != null)
            {
                propDefList.Remove(thumbnailProperty);
                m_visibleColumns.Remove(m_config.ThumbnailPropertyId);
            }

            // No cancellation token is passed here, so only clear, by removing the request id, can
            // make these results ignored.
            getPropertyValues(content, propDefList, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Starts one asynchronous property request and returns at once. It does nothing when
        /// either the entities or the property definitions are null or empty, so no request id is
        /// registered then.
        /// </summary>
        void getPropertyValues(IEnumerable<IEntity> entities, IEnumerable<PropertyDefinition> propDefs, System.Threading.CancellationToken ct)
        {
            if (propDefs == null || propDefs.Count() == 0 ||
                entities == null || entities.Count() == 0)
            {
                return;
            }

            // Each request gets a new Guid that is kept in m_activeThreads until its final batch
            // arrives. The first one since clear is also stored as the initial load id.
            var guid = Guid.NewGuid();
            m_activeThreads.Add(guid);
            if (m_initialDataLoadThreadId.Equals(Guid.Empty))
            {
                m_initialDataLoadThreadId = guid;
            }

            // Request the property values via tag, so that we can associate them with this specific request.
            m_vltConn.PropertyManager.GetPropertyValuesAsync(entities, propDefs,
                m_propertySettings, guid, (results) => getPropertyValuesResults(results, ct));
        }

        // performs the default behavior of throwing the exception.
        // if the client of the API handles the exception in the event handler
        // then setting Handled = true, will stop the API from throwing the exception.
        void fireExceptionEventHandler(Exception ex)
        {
            EventHandler<Currency.ExceptionEventArgs> exceptionEvent = Exception;
            bool throwException = false;
            if (exceptionEvent != null)
            {
                Currency.ExceptionEventArgs e = new Currency.ExceptionEventArgs(ex);
                exceptionEvent(this, e);

                throwException = e.Handled;
            }

            if (!throwException)
                throw ex;
        }

        /// <summary>
        /// Handles every callback of a property request. It returns true when results were used or
        /// ignored as stale, and false after errors that all subscribers handled.
        /// </summary>
        bool getPropertyValuesResults(GetPropertyValuesResults results, System.Threading.CancellationToken ct)
        {
            // make sure we're thread safe
            if (InvokeRequired)
            {
                // Called from a worker thread, this re-enters itself on the UI thread through a
                // blocking Invoke and hands back that call's return value, so the grid is only
                // touched on the UI thread.
                return (bool)Invoke(new Func<bool>(delegate { return getPropertyValuesResults(results, ct); }));
            }
            var error = results.Error;
            var threadId = (Guid)results.Tag;
            // Results whose request id was removed, for example by clear, or whose token is
            // cancelled are ignored, while returning true.
            if (!m_activeThreads.Contains(threadId) || ct.IsCancellationRequested)
            {
                // the results are stale or the request has been cancelled
                return true;
            }
            if (error != null)
            {
                // if this is an aggregate exception, it is an indication that we were several calls which errored.
                // we will fire an event for each one of them.
                var aex = error as AggregateException;
                // Each inner exception is raised separately. An unhandled one is rethrown, which
                // stops the loop before the remaining inner exceptions are reported.
                if (aex != null)
                {
                    foreach (var ex in aex.InnerExceptions)
                    {
                        fireExceptionEventHandler(ex);
                    }
                }
                else
                {
                    fireExceptionEventHandler(error);
                }
                // either way the job is done.
                return false;
            }

            var propDefValues = results.PropertyValues;

            // A result with no values or no entities is taken as the end of the request and runs
            // final handling; anything else is a batch of values to merge into the rows.
            if ((propDefValues == null) || (propDefValues.Entities.Count() == 0))
            {
                getPropertyValuesResults_final(threadId);
            }
            else
            {
                getPropertyValueResults_incremental(propDefValues);
            }

            // These run after every batch, not just the last one, so expansion state and model
            // selection follow rows as they appear.
            restoreExpansionState();
            SelectEntitiesInModel();

            AfterShowPropertyValues?.Invoke();

            return true;
        }

        /// <summary>
        /// Finishes a request. The initial-load check must run before the id is removed. Removing
        /// it also makes later callbacks with this tag be treated as stale.
        /// </summary>
        void getPropertyValuesResults_final(Guid threadId)
        {
            bool initial = m_initialDataLoadThreadId.Equals(threadId);

            m_activeThreads.Remove(threadId);
            // A pending selection takes priority, with its first entity passed as the leading
            // entity. It is applied once and then cleared.
            if (m_pendingSelectedEntities != null)
            {
                selectEntities(m_pendingSelectedEntities[0], m_pendingSelectedEntities, true);
                m_pendingSelectedEntities = null;
            }
            else if (gridControl.IsFocused & initial)
            {
                var bView = gridControl.MainView as ColumnView;
                if (bView != null && bView.RowCount > 0 && bView.SelectedRowsCount == 0)
                {
                    selectEntity(getEntityFromRowHandle(bView, bView.GetVisibleRowHandle(0)));
                }
            }

            // A layout view gets an explicit Refresh so its cards reflect the values loaded into
            // the table.
            var layView = gridControl.MainView as LayoutView;
            if (layView != null)
            {
                layView.Refresh();
            }

            // Thumbnails are requested only now, after the property values for this request are
            // complete.
            loadVisibleThumbnails();

            // The grid is repainted only when no other request is still outstanding.
            if (m_activeThreads.Count == 0)
            {
                gridControl.Invalidate();
            }
        }
    }
}
#pragma warning restore 1591
