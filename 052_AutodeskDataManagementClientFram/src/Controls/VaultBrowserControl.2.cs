/*
 * Feeds a DevExpress grid that switches between a detail grid view and layout (card) views from a
 * Vault navigation model, and keeps the two in step. Model events add, update and remove DataTable
 * rows, and m_entitiesToRow and m_rowToEntities map between entities and rows in both directions;
 * every grid action that needs an entity goes through m_rowToEntities. Thumbnail values are
 * fetched only for rows on screen, and more content is requested once scrolling passes a
 * percentage threshold. Selection and focus flow both ways: grid focus is pushed to the model
 * unless a selection lock is held, and model selections of entities not yet loaded are queued
 * until their rows exist. Context menus, hot-cell Ctrl+clicks, header images and drop-target
 * wiring are handled here as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using System.Threading;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    /// <summary>
    /// Control which supplies a simple list or table view of an entity collection.
    /// </summary>
    public partial class VaultBrowserControl : XtraUserControl, IGridCustomizationProvider, ICopyDesignMainViewHandler
    {
        #region Private Implementation

        /// <summary>
        /// Queues thumbnail fetches for rows on screen whose thumbnail cell is still DBNull, and
        /// skips entities already in m_pendingThumbnails so repeated scrolling does not request the
        /// same entity twice.
        /// </summary>
        private void loadVisibleThumbnails()
        {
            // Nothing can be fetched without a configured thumbnail property, so the method
            // returns when either the id or the definition is missing.
            if (m_config == null ||
                string.IsNullOrEmpty(m_config.ThumbnailPropertyId) ||
                m_config.ThumbnailProperty == null)
                return;

            List<IEntity> thumbnailsToGet = new List<IEntity>();

            // The detail grid branch runs straight away. Any other main view is handled in the
            // deferred branch below, which reads cards from thumbnailView.
            if (this.gridControl.MainView == this.detailGridView)
            {
                GridColumn thumbnailColumn = detailGridView.Columns.ColumnByFieldName(m_config.ThumbnailPropertyId);
                // If the user hid the thumbnail column, no images are needed, so the method
                // returns without fetching.
                if (!detailGridView.VisibleColumns.Contains(thumbnailColumn))
                    return;

                GridViewInfo vi = detailGridView.GetViewInfo() as GridViewInfo;
                if (vi == null) return;

                // The loop covers visible indexes from topRow up to, but not including, topRow +
                // visibleRows. For example, topRow 10 and 25 drawn rows give indexes 10 to 34.
                int visibleRows = vi.RowsInfo.Count;
                int topRow = detailGridView.TopRowIndex;

                int lastVisibleRowHandle = topRow + visibleRows;
                for (int visibleRowHandle = topRow;
                    visibleRowHandle < lastVisibleRowHandle;
                    visibleRowHandle++)
                {
                    // Visible indexes are turned into row handles because grouping and sorting
                    // make them differ. Group rows have no DataRow and are skipped.
                    int rowHandle = detailGridView.GetVisibleRowHandle(visibleRowHandle);
                    // DBNull marks a thumbnail that was never loaded or was cleared by
                    // navModel_ContentUpdated. Rows that already hold a value are left alone.
                    if (!detailGridView.IsGroupRow(rowHandle) &&
                        detailGridView.GetRowCellValue(rowHandle, thumbnailColumn) == DBNull.Value)
                    {
                        DataRow row = detailGridView.GetDataRow(rowHandle);
                        IEntity entity = null;
                        if (m_rowToEntities.TryGetValue(row, out entity) &&
                            !m_pendingThumbnails.Contains(entity))
                        {
                            // The entity is added to m_pendingThumbnails before the fetch starts,
                            // so a scroll event that arrives while it is in flight does not queue
                            // it again.
                            thumbnailsToGet.Add(entity);
                            m_pendingThumbnails.Add(entity);
                        }
                    }
                }

                PropertyDefinition[] propDefs = new PropertyDefinition[] {
                    m_config.ThumbnailProperty
                };

                // CancellationToken.None is passed, so this request cannot be cancelled through
                // the token given here.
                getPropertyValues(thumbnailsToGet, propDefs, CancellationToken.None);
            }
            else if (this.IsHandleCreated)
            {
                // BeginInvoke needs a window handle, hence the IsHandleCreated check. The card
                // scan then runs later on the UI thread rather than inside the current call.
                this.BeginInvoke((System.Windows.Forms.MethodInvoker)(() =>
                {
                    foreach (DevExpress.XtraGrid.Views.Layout.LayoutViewCard rowInfo in
                        ((((BaseView)thumbnailView).GetViewInfo() as DevExpress.XtraGrid.Views.Layout.ViewInfo.LayoutViewInfo)
                            .VisibleCards))
                    {
                        // Same rule as the grid branch: only cards whose thumbnail cell is DBNull
                        // and whose entity is not already pending are collected.
                        if (thumbnailView.GetRowCellValue(
                            rowInfo.RowHandle, thumbnailViewThumbnailColumn) == DBNull.Value)
                        {
                            DataRow row = thumbnailView.GetDataRow(rowInfo.RowHandle);
                            IEntity entity = null;
                            if (m_rowToEntities.TryGetValue(row, out entity) &&
                                !m_pendingThumbnails.Contains(entity))
                            {
                                m_pendingThumbnails.Add(entity);
                                thumbnailsToGet.Add(entity);
                            }
                        }
                    }

                    PropertyDefinition[] propDefs = new PropertyDefinition[] {
                    m_config.ThumbnailProperty
                };

                    // The list is filled and sent inside the deferred delegate, so the fetch
                    // starts only after the card scan has run.
                    getPropertyValues(thumbnailsToGet, propDefs, CancellationToken.None);
                }));
            }
        }


        /// <summary>
        /// Invoked on reaching the end of loaded content to get additional content loaded.
        /// </summary>
        private void loadMoreContent()
        {
            // An empty view gives nothing to measure, and the check also keeps the percentage
            // divisions below from dividing by zero.
            if (this.gridControl.MainView.RowCount == 0)
                return;

            // Only models that implement the progressive-loading interface and report more content
            // take part. Any other model leaves this method doing nothing.
            IProgressiveLoadingVaultNavigationModel progressiveModel =
                    m_navModel as IProgressiveLoadingVaultNavigationModel;
            if (progressiveModel == null || !progressiveModel.CanLoadMoreContent)
                return;

            int percent;

            if (this.gridControl.MainView == this.detailGridView)
            {
                GridViewInfo vi = detailGridView.GetViewInfo() as GridViewInfo;
                if (vi == null) return;

                int visibleRows = vi.RowsInfo.Count;
                int topRow = detailGridView.TopRowIndex;

                // Integer percent of rows scrolled past the bottom of the view. For example,
                // topRow 60 with 20 visible rows out of 100 gives (60+20)*100/100 = 80.
                percent = (topRow + visibleRows) * 100 / detailGridView.RowCount;
            }
            else
            {
                DevExpress.XtraGrid.Views.Layout.LayoutView layoutView =
                    this.gridControl.MainView as DevExpress.XtraGrid.Views.Layout.LayoutView;
                DevExpress.XtraGrid.Views.Layout.ViewInfo.LayoutViewInfo vi = layoutView.GetViewInfo()
                    as DevExpress.XtraGrid.Views.Layout.ViewInfo.LayoutViewInfo;
                if (vi == null) return;

                int visibleRows = vi.VisibleCards.Count;
                // In card views, VisibleRecordIndex plays the part of the top row, and the count
                // of visible cards replaces drawn rows.
                int topRow = layoutView.VisibleRecordIndex;

                percent = (topRow + visibleRows) * 100 / layoutView.RowCount;
            }

            // The comparison is strict, so content loads only once the percentage exceeds
            // LoadMoreContentScrollPercentage, not when it equals it.
            if (percent > LoadMoreContentScrollPercentage)
            {
                progressiveModel.LoadMoreContent();
            }
        }

        /// <summary>
        /// Hit-tests a point in grid coordinates. It returns true only when the point lies on a
        /// data row or card that maps to an entity and on a column whose field name is a known
        /// property definition. The out values are reset first, so they are null whenever it
        /// returns false.
        /// </summary>
        private bool calcEntityAndPropDefFromMousePosition(
            Point position,
            out IEntity entity,
            out PropertyDefinition propDef,
            out object cellValue)
        {
            entity = null;
            propDef = null;
            cellValue = null;

            ColumnView columnView = this.gridControl.MainView as ColumnView;
            if (columnView == null)
                return false;

            GridView gv = columnView as GridView;
            DevExpress.XtraGrid.Views.Layout.LayoutView lv = columnView as DevExpress.XtraGrid.Views.Layout.LayoutView;

            GridColumn column = null;
            DataRow row = null;

            if (gv != null)
            {
                GridViewInfo info = gv.GetViewInfo() as GridViewInfo;

                GridHitInfo gridHitInfo = gv.CalcHitInfo(
                    position.X, position.Y);

                // Group rows are excluded because they have no DataRow of their own.
                if (gridHitInfo.InRow && !gv.IsGroupRow(gridHitInfo.RowHandle))
                {
                    row = gv.GetDataRow(gridHitInfo.RowHandle);
                    column = gridHitInfo.Column;
                }
            }
            else if (lv != null)
            {
                DevExpress.XtraGrid.Views.Layout.ViewInfo.LayoutViewHitInfo vHit = lv.CalcHitInfo(position.X, position.Y);
                // In a layout view, only hits inside a card count. vHit.Column may still be null
                // when the card is hit away from any field, and the check below turns that into
                // false.
                if (vHit.InCard)
                {
                    row = lv.GetDataRow(vHit.RowHandle);
                    column = vHit.Column;
                }
            }

            if (row != null &&
                m_rowToEntities.TryGetValue(row, out entity) &&
                column != null &&
                m_config.PropertyDefinitions.TryGetValue(column.FieldName, out propDef))
            {
                cellValue = row[column.FieldName];
                // DBNull from the DataTable is turned into null, so callers such as hot-cell
                // handlers test for one empty value only.
                if (cellValue is DBNull) cellValue = null;

                return true;
            }

            return false;
        }

        #endregion // Private Implementation

        #region Drop Support

        /// <summary>
        /// Enable DragDrop target operations on the entity list.
        /// </summary>
        internal void EnableDropTarget()
        {
            // AllowDrop works as the flag that handlers are attached. Calling this twice does not
            // subscribe the handlers twice.
            if (this.AllowDrop)
                return;
            this.AllowDrop = true;
            // The handlers are attached to this control's own drag events, even though they carry
            // gridControl names.
            this.DragOver += gridControl_DragOver;
            this.DragEnter += gridControl_DragEnter;
            this.DragLeave += gridControl_DragLeave;
            this.DragDrop += gridControl_DragDrop;
        }

        

        /// <summary>
        /// Disables DragDrop target operations on the entity list.
        /// </summary>
        internal void DisableDropTarget()
        {
            // Mirrors EnableDropTarget: it unsubscribes only when the handlers were attached, so
            // unmatched calls do no harm.
            if (!this.AllowDrop)
                return;
            this.AllowDrop = false;
            this.DragOver -= gridControl_DragOver;
            this.DragEnter -= gridControl_DragEnter;
            this.DragLeave -= gridControl_DragLeave;
            this.DragDrop -= gridControl_DragDrop;
        }

        #endregion // Drop Support

        #region Selection Locking & Notification

        /// <summary>
        /// Lock the grid selection
        /// </summary>
        private void LockSelection()
        {
            // Calls nest through m_selectionLockCount, and each one must be paired with
            // UnlockSelection. While the count is above zero, focusedEntityChanged stores the row
            // handle instead of updating the model.
            ColumnView columnView = this.gridControl.MainView as ColumnView;
            if (columnView == null)
                return;
            m_selectionLockCount++;
            columnView.BeginSelection();
        }

        private void UnlockSelection()
        {
            if (m_selectionLockCount > 0)
            {
                ColumnView columnView = this.gridControl.MainView as ColumnView;
                if (columnView == null)
                    return;
                m_selectionLockCount--;

                // Int32.MinValue is the sentinel for no pending focus change. A focus change held
                // back during the lock is replayed here, with Int32.MinValue as the previous
                // handle.
                if (m_pendingFocusChange != Int32.MinValue)
                {
                    var pendingFocusChange = m_pendingFocusChange;
                    // The sentinel is cleared before the replay, so a new pending handle stored
                    // during the replay is not wiped out afterwards.
                    m_pendingFocusChange = Int32.MinValue;
                    columnView_FocusedRowChanged(columnView,
                        new FocusedRowChangedEventArgs(Int32.MinValue, pendingFocusChange));
                }

                // EndSelection comes after the replay, so the grid's batched selection update
                // closes once the model has been told about focus.
                columnView.EndSelection();
            }
        }

        #endregion // Selection Locking & Notification

        #region Hot Cell Handlers

        /// <summary>
        /// A hot-cell click is a left click with Ctrl held on a cell that resolves to an entity and
        /// property, and whose registered handler accepts that cell. hotCellHandler can be non-null
        /// even when this returns false, if the handler rejects the cell.
        /// </summary>
        private bool isHotCellClick(
            DevExpress.Utils.DXMouseEventArgs dxArgs,
            out IHotCellHandler hotCellHandler,
            out IEntity entity,
            out PropertyDefinition propDef,
            out object cellValue)
        {
            hotCellHandler = null;
            entity = null;
            propDef = null;
            cellValue = null;

            // Control.ModifierKeys reads the current keyboard state, not the state stored in the
            // mouse event.
            if (dxArgs.Button != MouseButtons.Left ||
                (Control.ModifierKeys & Keys.Control) != Keys.Control)
                return false;

            if (!calcEntityAndPropDefFromMousePosition(
                new System.Drawing.Point(dxArgs.X, dxArgs.Y), out entity,
                out propDef, out cellValue))
                return false;

            if (propDef != null)
            {
                // Handlers are looked up by the property's SystemName, so properties with no
                // registered handler never count as hot.
                hotCellHandler = OptionsCustomizations.GetHotCellHandler(propDef.SystemName);
                if (hotCellHandler!=null && hotCellHandler.IsHotCell(entity, propDef, cellValue))
                    return true;
            }

            return false;
        }

        #endregion // Hot Cell Handlers

        #region Model Synchronization

        /// <summary>
        /// Pushes grid focus to the navigation model. While selection is locked, only the latest
        /// row handle is kept, because each call overwrites m_pendingFocusChange.
        /// </summary>
        private void focusedEntityChanged(IEntity focusedEntity, int focusedRowHandle)
        {
            if (m_selectionLockCount > 0)
            {
                m_pendingFocusChange = focusedRowHandle;
                return;
            }

            if (m_navModel == null)
                return;
            m_navModel.SetFocusedContent(this, focusedEntity);

            // In single-select mode the model's selection mirrors focus. A null focused entity
            // sends an empty selection rather than null.
            if (!OptionsBehavior.MultiSelect)
            {
                List<IEntity> selection = new List<IEntity>();
                if (focusedEntity != null)
                    selection.Add(focusedEntity);
                m_navModel.SetSelectedContent(this, selection);
            }
        }

        #endregion // Model Synchronization

        #region Copy & Paste

        internal void EnabledCopyPaste()
        {
            // Clipboard settings apply only when the main view is a GridView. Card views are left
            // unchanged.
            GridView gv = this.gridControl.MainView as GridView;
            if (gv == null)
                return;
            gv.OptionsClipboard.AllowCopy = DevExpress.Utils.DefaultBoolean.True;
            gv.OptionsClipboard.ClipboardMode = DevExpress.Export.ClipboardMode.Formatted;
            gv.OptionsClipboard.CopyCollapsedData = DevExpress.Utils.DefaultBoolean.True;
            // PasteMode.Update writes pasted values into existing rows, and CellSelect lets the
            // user copy single cells instead of whole rows.
            gv.OptionsClipboard.PasteMode = DevExpress.Export.PasteMode.Update;
            gv.OptionsSelection.MultiSelectMode =
                DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
        }
        #endregion

        #region Events

        private void VaultBrowserControl_Load(object sender, EventArgs e)
        {
            // Layouts are offered in a fixed order, from detail and list through the thumbnail
            // sizes, and only for view styles listed in OptionsBehavior.AvailableViews. Layout
            // fields for styles not listed are not assigned here.
            List<GridLayout> availableLayouts = new List<GridLayout>();
            if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.DetailView))
            {
                m_detailLayout =
                    new GridLayout(Resource.DetailViewName, BehaviorOptions.ViewStyle.DetailView);
                availableLayouts.Add(m_detailLayout);
            }
            if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.ListView))
            {
                m_listLayout =
                    new GridLayout(Resource.ListViewName, BehaviorOptions.ViewStyle.ListView);
                availableLayouts.Add(m_listLayout);
            }
            if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.SmallThumbnailView))
            {
                m_smallThumbnailLayout =
                    new GridLayout(Resource.SmallThumbnailViewName, BehaviorOptions.ViewStyle.SmallThumbnailView);
                availableLayouts.Add(m_smallThumbnailLayout);
            }
            if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.MediumThumbnailView))
            {
                m_mediumThumbnailLayout =
                    new GridLayout(Resource.MediumThumbnailViewName, BehaviorOptions.ViewStyle.MediumThumbnailView);
                availableLayouts.Add(m_mediumThumbnailLayout);
            }
            if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.LargeThumbnailView))
            {
                m_largeThumbnailLayout =
                    new GridLayout(Resource.LargeThumbnailViewName, BehaviorOptions.ViewStyle.LargeThumbnailView);
                availableLayouts.Add(m_largeThumbnailLayout);
            }
            if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.ExtraLargeThumbnailView))
            {
                m_extraLargeThumbnailLayout =
                    new GridLayout(Resource.ExtraLargeThumbnailViewName, BehaviorOptions.ViewStyle.ExtraLargeThumbnailView);
                availableLayouts.Add(m_extraLargeThumbnailLayout);
            }
            this.AvailableLayouts = availableLayouts;

            // Runs after Load returns, on the UI thread. It gives the list view's name and icon
            // fields a single text-line height.
            this.BeginInvoke((System.Windows.Forms.MethodInvoker)(() =>
            {
                // The height is the font's line height truncated to an int plus 4 passed through
                // ScaleLength. For example, a 15.6 height with ScaleLength returning 4 gives 15 +
                // 4 = 19.
                int rowHeight = (int)gridControl.Font.GetHeight() + WindowUtilities.ScaleLength(4);
                // Max and min heights are both set to rowHeight, and then Height itself, so the
                // layout cannot stretch or shrink these fields.
                listViewNameColumn.LayoutViewField.MaxSize = new System.Drawing.Size(
                    listViewNameColumn.LayoutViewField.MaxSize.Width, rowHeight);
                listViewNameColumn.LayoutViewField.MinSize = new System.Drawing.Size(
                    listViewNameColumn.LayoutViewField.MinSize.Width, rowHeight);
                listViewNameColumn.LayoutViewField.Height = rowHeight;

                listViewIconColumn.LayoutViewField.MaxSize = new System.Drawing.Size(
                    listViewIconColumn.LayoutViewField.MaxSize.Width, rowHeight);
                listViewIconColumn.LayoutViewField.MinSize = new System.Drawing.Size(
                    listViewIconColumn.LayoutViewField.MinSize.Width, rowHeight);
                listViewIconColumn.LayoutViewField.Height = rowHeight;
            }));
        }

        #endregion //Events

        #region Customization handling

        private void customizationAdapter_ShowContextMenu(object sender,
        GridCustomizationAdapter.ShowContextMenuAdapterArgs e)
        {
            // With no GetContextMenu subscriber, Handled is set to false and the adapter keeps the
            // menu handling.
            if (this.GetContextMenu == null)
            {
                e.Handled = false;
                return;
            }

            ColumnView columnView = this.gridControl.MainView as ColumnView;
            if (columnView == null)
                return;

            IEntity clickedEntity = null;
            List<IEntity> entities = new List<IEntity>();

            //translate the currently selected row handles into selected file entities
            foreach (int rowHandle in e.SelectedRowHandles)
            {
                DataRow row = columnView.GetDataRow(rowHandle);
                IEntity entity;
                if (m_rowToEntities.TryGetValue(row, out entity))
                {
                    entities.Add(entity);
                }
            }
            GetContextMenuArgs getMenuEvtArgs = new GetContextMenuArgs(
                e.MouseLocation, e.InWhiteSpace);

            // Negative handles, such as group rows or no row, skip entity lookup, so
            // ClickedEntity, PropDef and SelectedEntities stay unset.
            if (e.ClickedRowHandle >= 0)
            {
                //determine the clicked on entity
                DataRow clickedRow = columnView.GetDataRow(e.ClickedRowHandle);
                if (m_rowToEntities.TryGetValue(clickedRow, out clickedEntity))
                {
                    if (OptionsBehavior.AllowOverrideSelections)
                    {
                        //override cases, we want to switch the selection to the right-click action without losing it should
                        // it not be consumed by the client in the menu action code
                        if (!e.InSelectedRow && !e.InWhiteSpace && e.Column != null)
                        {
                            // right-clicked on non-selected row
                            // override select it temporarily
                            // attach a popup close handler to revert to the
                            // original selection

                            //copy our original select list
                            m_originalSelection = 
                                new List<IEntity>(m_navModel.SelectedContent);
                            m_overrideRowHandle = e.ClickedRowHandle;

                            //set the override selection
                            List<IEntity> selection = new List<IEntity>();
                            selection.Add(clickedEntity);

                            m_navModel.SetSelectedContent(this, selection);
                            columnView.RefreshRow(e.ClickedRowHandle);
                        }
                        else
                        {
                            // not changing selections so don't override
                            m_overrideRowHandle = Int32.MinValue;
                        }
                    }
                    else
                    {
                        // not allowing override selections, this prevents
                        // unwanted selection changes to reduce annoyance
                        // on drag-drop operations.
                        if (!e.InSelectedRow)
                        {
                            columnView.ClearSelection();

                            List<IEntity> selection = new List<IEntity>();
                            selection.Add(clickedEntity);

                            columnView.SelectRow(e.ClickedRowHandle);
                            columnView.FocusedRowHandle = e.ClickedRowHandle;

                            m_navModel.SetSelectedContent(this, selection);
                            columnView.RefreshRow(e.ClickedRowHandle);
                        }
                    }
                    // Clicks in whitespace, or on a column with no property definition, give a
                    // null PropDef.
                    PropertyDefinition propDef = null;
                    if (e.Column != null)
                        m_config.PropertyDefinitions.TryGetValue(e.Column.FieldName, out propDef);

                    getMenuEvtArgs.PropDef = propDef;
                    getMenuEvtArgs.ClickedEntity = clickedEntity;
                    getMenuEvtArgs.SelectedEntities = entities;
                }
            }
            getMenuEvtArgs.MenuContents = e.MenuContents;
            // The event is raised directly. The null check at the top of the method ensures it has
            // a subscriber here.
            GetContextMenu(this, getMenuEvtArgs);
            e.Handled = getMenuEvtArgs.Handled;
            e.ReplacementMenu = getMenuEvtArgs.ReplacementMenu;
            // Close-up is wired on every menu, and popupMenu_CloseUp does nothing unless an
            // override selection was made.
            e.MenuCloseUp = popupMenu_CloseUp;
        }

        void popupMenu_CloseUp(object sender, EventArgs e)
        {
            // m_overrideRowHandle is reset before the restore, so a second close-up notification
            // does not restore again.
            if (m_overrideRowHandle != Int32.MinValue)
            {
                // Popup menu closed out and we overrode the selection
                // restore it.
                int restoredHandle = m_overrideRowHandle;
                m_overrideRowHandle = Int32.MinValue;
                m_navModel.SetSelectedContent(this, m_originalSelection);
                ColumnView columnView = this.gridControl.MainView as ColumnView;
                if (columnView != null)
                    columnView.RefreshRow(restoredHandle);
            }
        }

        /// <summary>
        /// After the customization adapter resets the grid layout, the data source and row height
        /// are set up again and visible columns are rebuilt. Property values are fetched for
        /// columns that just became visible.
        /// </summary>
        void m_customizationAdapter_GridReset(object sender, EventArgs e)
        {
            configureDataSourcePostRestore();

            setRowHeight(-1);

            List<PropertyDefinition> newPropDefs =
                new List<PropertyDefinition>();

            // Columns are compared with m_visibleColumns before resetVisibleColumns runs, so that
            // only columns newly shown by the reset are fetched.
            foreach (GridColumn column in this.getVisibleColumns())
            {
                if (m_availablePropDefs.ContainsKey(column.FieldName) &&
                    !m_visibleColumns.Contains(column.FieldName))
                {
                    newPropDefs.Add(m_availablePropDefs[column.FieldName]);
                }
            }

            resetVisibleColumns();

            // Values are fetched for the whole model content, but only for the new properties.
            // Nothing is fetched when no new column appeared.
            if (newPropDefs.Count > 0)
                getPropertyValues(m_navModel.Content, newPropDefs, CancellationToken.None);

            FixColumns();
            if(AllowFocusColumnChanged!=null)
                AllowFocusColumnChanged();
        }

        #endregion // Customization handling

        #region VaultNavigationModel event handling

        /// <summary>
        /// A parent change clears the table and sets m_loadingRows until navModel_ContentLoaded
        /// runs. Invalidate makes the grid redraw in the loading state.
        /// </summary>
        void navModel_ParentChanged(object sender, EventArgs e)
        {
            // Clear everything and tell the grid not to draw
            clear(false);
            m_loadingRows = true;
            this.gridControl.Invalidate();
        }

        void navModel_ContentLoaded(object sender, EventArgs e)
        {
            // Load everything into the grid and tell the grid to redraw
            loadGridFromNavigationModel(m_navModel.Content);
            // The flag is cleared only after all rows are loaded, so the redraw shows the full
            // content.
            m_loadingRows = false;
            this.gridControl.Invalidate();
        }

        void navModel_FocusedContentChanged(object sender, FocusChangedEventArgs e)
        {
            // Don't respond to our own focus changes
            if (e.OriginatingControl == this || e.FocusedEntity == null)
                return;

            // Try to select the entity if it's loaded.
            if (m_entitiesToRow.ContainsKey(e.FocusedEntity))
            {
                // Clear any pending selections, this one trumps it
                m_pendingSelectedEntities = null;
                selectEntity(e.FocusedEntity);
            }
            else
            {
                // If it's not loaded and we're still loading, queue it up
                // to deal with it later when the load finishes.
                List<IEntity> pending = new List<IEntity>();
                pending.Add(e.FocusedEntity);
                m_pendingSelectedEntities = pending;
            }
        }

        /// <summary>
        /// Passes m_entitiesToSelect to the model only once every entity in it has a row. A partly
        /// loaded set waits for a later call.
        /// </summary>
        private void SelectEntitiesInModel()
        {
            if (m_entitiesToSelect.Count > 0 &&
                m_entitiesToSelect.All(x => { return m_entitiesToRow.ContainsKey(x); }))
            {
                // If there are any entities pending selection, try to propagate the selection to the nav model.
                // We'll do this when all the pending entities are loaded so we're assured that any ancestor entities
                // presumably being selected are available for selection when the tree node expansions complete.
                m_navModel.SetSelectedContent(null, m_entitiesToSelect);
                m_entitiesToSelect.Clear();
            }
        }

        void navModel_SelectedContentChanged(object sender, SelectionChangedEventArgs e)
        {
            // Don't respond to our own selection changes
            if (e.OriginatingControl == this)
                return;

            if (e.SelectedEntities == null)
            {
                // A null selection from the model clears the grid selection.
                selectEntities(null, null, true);
            }
            else
            {
                bool haveUnloadedEntities = false;

                // See if there are any unloaded files in the selection list.
                foreach (IEntity entity in e.SelectedEntities)
                {
                    if (!m_entitiesToRow.ContainsKey(entity))
                    {
                        haveUnloadedEntities = true;
                        break;
                    }
                }

                // Convert back to a list to make things easier
                List<IEntity> selectedEntities = new List<IEntity>(e.SelectedEntities);

                if (haveUnloadedEntities)
                {
                    // Wait till things are loaded to make the selection for unloaded entities
                    if(sender is Forms.Models.CopyDesignFlatViewModel)
                    {
                        //save selected entity data for copyDesignFlatView
                        m_entitiesToSelect.Clear();
                        m_entitiesToSelect.UnionWith(e.SelectedEntities);
                    }
                    else
                    {
                        m_pendingSelectedEntities = selectedEntities;
                    }
                }
                else
                {
                    // When every entity is loaded, the first one in the list becomes the focused
                    // entity, and an empty list gives null focus.
                    IEntity firstEntity = selectedEntities.Count > 0 ?
                        selectedEntities[0] : null;

                    selectEntities(firstEntity, selectedEntities, true);
                }
            }
        }

        void navModel_ContentAdded(object sender, EntitiesEventArgs e)
        {
            // Add the new entities and refresh the grid
            loadGridFromNavigationModel(e.Entities);
            this.gridControl.Invalidate();
        }

        void navModel_ContentRemoved(object sender, EntitiesEventArgs e)
        {
            // Removal is batched between BeginDataUpdate and EndDataUpdate, so the grid refreshes
            // once. Entities that have no row are skipped.
            lock (this)
            {
                this.gridControl.MainView.BeginDataUpdate();
                foreach (IEntity entity in e.Entities)
                {
                    // Remove the entity from our tables and delete the row in the datatable
                    DataRow row = null;
                    if (m_entitiesToRow.TryGetValue(entity, out row))
                    {
                        m_entitiesToRow.Remove(entity);
                    }

                    if (row != null)
                    {
                        // The row leaves the DataTable and both lookup maps, which keeps
                        // m_entitiesToRow and m_rowToEntities consistent.
                        m_dataTable.Rows.Remove(row);
                        m_rowToEntities.Remove(row);
                    }
                }
                this.gridControl.MainView.EndDataUpdate();
            }
        }

        void navModel_ContentUpdated(object sender, EntitiesEventArgs e)
        {
            foreach (IEntity entity in e.Entities)
            {
                // If the entity we updated is already loaded in our table, then clear it out the thumbnail
                // to reload if necessary, move it in the ordered list to reflect it's updated key value and update
                // all the data bound properties.
                if (m_entitiesToRow.ContainsKey(entity))
                {
                    // Invalidate the thumbnail to reload
                    DataRow row = m_entitiesToRow[entity];
                    m_entitiesToRow.Remove(entity);
                    m_entitiesToRow[entity] = row;
                    m_rowToEntities[row] = entity;
                    // The thumbnail is set to DBNull, so loadVisibleThumbnails treats it as
                    // missing and fetches it again when the row is on screen.
                    if (m_config.ThumbnailProperty != null)
                        row[m_config.ThumbnailProperty.SystemName] = DBNull.Value;
                }
            }

            // Update all the loaded values and sort order
            loadGridFromNavigationModel(e.Entities);
        }

        private void m_navModel_Exception(object sender, ExceptionEventArgs e)
        {
            // The delegate is copied to a local, so the null check and the call use the same set
            // of subscribers.
            EventHandler<ExceptionEventArgs> handler = Exception;
            if (handler == null)
                return;

            handler(sender, e);
        }

        #endregion // VaultNavigationModel event handling

        #region Custom Drawing

        void detailGridView_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            // Only columns tagged with ColumnTagData whose column setting has a HeaderImage get
            // custom drawing. All others fall through to the default header.
            if (e.Column == null || !(e.Column.Tag is ColumnTagData))
            {
                return;
            }

            ColumnTagData tagData = e.Column.Tag as ColumnTagData;
            if (tagData != null && tagData.ColumnSetting != null && tagData.ColumnSetting.HeaderImage != null)
            {
                // VisibleIndex -1 means the column is hidden. Grouped columns still draw their
                // header in the group panel, so GroupIndex >= 0 is also accepted.
                if (e.Column.VisibleIndex != -1 || e.Column.GroupIndex >= 0)
                {
                    // The standard header is painted first and the image is centred on top.
                    // Handled then stops the grid from painting the header again.
                    e.Painter.DrawObject(e.Info);
                    drawCenteredImage(e.Graphics, e.Bounds, tagData.ColumnSetting.HeaderImage, false);
                    e.Handled = true;
                }
            }
        }

        #endregion
    }
}
