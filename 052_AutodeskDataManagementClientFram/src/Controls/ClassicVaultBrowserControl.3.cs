/*
 * Connects the grid views to a navigation model, with rows and entities kept in step through the
 * two maps m_rowToEntities and m_entitiesToRow. Model events reload, edit or clear the DataTable.
 * Focus and selection changes made in the grid are pushed back to the model, which passes them on
 * to its other listeners. Thumbnail values and further pages of content are requested based on
 * which rows or cards are currently on screen. LockSelection and UnlockSelection must be called in
 * pairs: while locked, focus changes are recorded in m_pendingFocusChange and replayed when the
 * lock is released. The context menu can swap the model selection to the clicked row for the life
 * of the popup and restore it on close-up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;

using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Properties;

using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors.DXErrorProvider;

using ExceptionEventArgs = Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.ExceptionEventArgs;
using SelectionChangedEventArgs = Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.SelectionChangedEventArgs;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    /// <summary>
    /// Provides vault browsing with detail, list and thumbnail views.
    /// </summary>
    public partial class ClassicVaultBrowserControl : UserControl, IGridCustomizationProvider, ICopyDesignMainViewHandler
    {
        #region Private methods

        /// <summary>
        /// Collects the on-screen entities whose thumbnail cell still holds DBNull and sends them
        /// to getPropertyValues with only the thumbnail property. Each one is added to
        /// m_pendingThumbnails first, so scrolling over the same rows again does not request it
        /// twice. The detail view is scanned at once. The layout views are scanned later on the UI
        /// thread through BeginInvoke.
        /// </summary>
        private void loadVisibleThumbnails()
        {
            // Without a thumbnail property id and a resolved definition there is no column to
            // check and nothing to ask for.
            if (m_config == null ||
                string.IsNullOrEmpty(m_config.ThumbnailPropertyId) ||
                m_config.ThumbnailProperty == null)
            {
                // There is no thumbnail
                return;
            }

            List<IEntity> thumbnailsToGet = new List<IEntity>();

            if (gridControl.MainView == detailGridView)
            {
                GridColumn thumbnailColumn = detailGridView.Columns.ColumnByFieldName(m_config.ThumbnailPropertyId);
                // A hidden thumbnail column in the detail view means no thumbnails are needed.
                if (!detailGridView.VisibleColumns.Contains(thumbnailColumn))
                    return; //Not visible. Done.

                GridViewInfo gridViewInfo = detailGridView.GetViewInfo() as GridViewInfo;
                if (gridViewInfo == null)
                    return; //This shouldn't occur. Trying extra-special-safe.

                //Going through the visible rows in the whole list view.
                int RowsInfo_count = gridViewInfo.RowsInfo.Count;
                int detailTopRowIndex = detailGridView.TopRowIndex;
                int list_RowCount = detailTopRowIndex + RowsInfo_count;
                for (int rowHandle = detailTopRowIndex; rowHandle < list_RowCount; rowHandle++)
                {
                    // The loop variable is a visible index, not a handle, so it is converted here.
                    // Group rows are skipped because they have no DataRow.
                    int row = detailGridView.GetVisibleRowHandle(rowHandle);
                    // DBNull marks a thumbnail that is not loaded yet. navModel_ContentUpdated
                    // writes DBNull back into this cell so an updated entity is fetched again.
                    if (!detailGridView.IsGroupRow(row) &&
                        detailGridView.GetRowCellValue(row, thumbnailColumn) == DBNull.Value)
                    {
                        DataRow dataRow = detailGridView.GetDataRow(row);
                        IEntity entity = null;
                        // Rows with no mapped entity are ignored.
                        if (m_rowToEntities.TryGetValue(dataRow, out entity))
                        {
                            //Just asking for them again would force the property vault to ask for the property values one at a time.
                            if (!m_pendingThumbnails.Contains(entity))
                            {
                                thumbnailsToGet.Add(entity);
                                //Add it to the pending list so it doesn't get requested twice.
                                m_pendingThumbnails.Add(entity);
                            }
                        }
                    }
                }

                // Fetch the required thumbnails
                PropertyDefinition[] propDefs = new PropertyDefinition[] { m_config.ThumbnailProperty };
                // Get the properties on a separate thread.
                getPropertyValues(thumbnailsToGet, propDefs, CancellationToken.None);
            }
            else
            {
                // Control.BeginInvoke cannot be used before the window handle exists. In that case
                // no thumbnails are requested for the layout views on this call.
                if (this.IsHandleCreated)
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        // This branch always reads thumbnailView and thumbnailViewThumbnailColumn,
                        // whichever non-detail view is the main view, and checks each visible card
                        // the same way as the detail rows above.
                        foreach (LayoutViewCard card in (thumbnailView.GetViewInfo() as LayoutViewInfo).VisibleCards)
                        {
                            if (thumbnailView.GetRowCellValue(card.RowHandle, thumbnailViewThumbnailColumn) == DBNull.Value)
                            {
                                DataRow dataRow = thumbnailView.GetDataRow(card.RowHandle);
                                IEntity entity = null;
                                if (m_rowToEntities.TryGetValue(dataRow, out entity))
                                    if (!m_pendingThumbnails.Contains(entity))
                                    {
                                        // The entity is marked pending before it is queued, the
                                        // same dedup rule as in the detail branch.
                                        m_pendingThumbnails.Add(entity);
                                        thumbnailsToGet.Add(entity);
                                    }
                            }
                        }

                        // Fetch the required thumbnails
                        PropertyDefinition[] propDefs = new PropertyDefinition[] { m_config.ThumbnailProperty };

                        // Get the properties on a separate thread.
                        getPropertyValues(thumbnailsToGet, propDefs, CancellationToken.None);
                    }));
            }
            
        }

        /// <summary>
        /// Works out how far the visible window reaches into the loaded rows, as a percentage. When
        /// that passes LoadMoreContentScrollPercentage, it asks a progressive-loading model for the
        /// next batch. Models that are not progressive, or that report no more content, are left
        /// alone.
        /// </summary>
        private void loadMoreContent()
        {
            // Returning on an empty view also keeps the percentage divisions below from dividing
            // by zero.
            if (gridControl.MainView.RowCount == 0)
            {
                return;
            }

            if (m_navModel is IProgressiveLoadingVaultNavigationModel loadModel &&
                loadModel.CanLoadMoreContent)
            {
                int percent;
                if (gridControl.MainView == detailGridView)
                {
                    GridViewInfo gridViewInfo = detailGridView.GetViewInfo() as GridViewInfo;
                    if (gridViewInfo == null)
                        return; //This shouldn't occur. Trying extra-special-safe.
                    int visibleRowCount = gridViewInfo.RowsInfo.Count;
                    // Example: TopRowIndex 70 with 20 rows on screen out of 100 loaded gives (90 *
                    // 100) / 100 = 90. Integer division truncates, so 89.9 percent counts as 89.
                    percent = (((detailGridView.TopRowIndex + visibleRowCount) * 100) / detailGridView.RowCount);
                }
                else
                {
                    LayoutView layoutView = gridControl.MainView as LayoutView;
                    LayoutViewInfo layoutViewInfo = layoutView.GetViewInfo() as LayoutViewInfo;

                    if (layoutViewInfo == null)
                        return;

                    int visibleCards = layoutViewInfo.VisibleCards.Count;

                    // Same calculation for cards: VisibleRecordIndex is the first card on screen,
                    // and VisibleCards counts the cards laid out after it.
                    percent = (((layoutView.VisibleRecordIndex + visibleCards) * 100) / layoutView.RowCount);
                }

                // The comparison is strictly greater, so landing exactly on the threshold does not
                // load more.
                if (percent > LoadMoreContentScrollPercentage)
                {
                    loadModel.LoadMoreContent();
                }
            }
        }

        /// <summary>
        /// Hit-tests a control-relative point against the current main view and resolves the entity
        /// under it, the property definition of its column and the raw cell value. It returns true
        /// only when the DataRow, its entity, the column and a property definition for the column's
        /// field name all resolve. The out values start as null. On a false return, entity may
        /// still hold a match found before a later check failed.
        /// </summary>
        private bool calcEntityAndPropDefFromMousePosition(Point position, out IEntity entity, out PropertyDefinition propDef, out object cellValue)
        {
            entity = null;
            propDef = null;
            cellValue = null;

            ColumnView gridView = gridControl.MainView as ColumnView;
            if (gridView == null)
                return false;

            GridView detailView = gridView as GridView;
            LayoutView thumbsView = gridView as LayoutView;

            GridColumn column = null;
            DataRow dataRow = null;

            if (detailView != null)
            {
                // Get the view-related elements at the mouse positon
                detailView.GetViewInfo();
                GridHitInfo hitInfo = detailView.CalcHitInfo(position.X, position.Y);

                // Determine the entity 
                if (hitInfo.InRow && !detailView.IsGroupRow(hitInfo.RowHandle))
                {
                    dataRow = detailView.GetDataRow(hitInfo.RowHandle);
                    column = hitInfo.Column;
                }
            }
            else if (thumbsView != null)
            {
                // Get the view-related elements at the mouse positon
                LayoutViewHitInfo hitInfo = thumbsView.CalcHitInfo(position.X, position.Y);

                // Determine the entity 
                if (hitInfo.InCard)
                {
                    dataRow = thumbsView.GetDataRow(hitInfo.RowHandle);
                    column = hitInfo.Column;
                }
            }

            // Columns whose field name has no entry in m_config.PropertyDefinitions make the whole
            // lookup fail, even over a valid row.
            if (dataRow != null &&
                m_rowToEntities.TryGetValue(dataRow, out entity) &&
                column != null &&
                m_config.PropertyDefinitions.TryGetValue(column.FieldName, out propDef))
            {
                cellValue = dataRow[column.FieldName];
                // An empty cell is reported as null rather than DBNull, which is what the hot-cell
                // handlers receive from isHotCellClick.
                if (cellValue is DBNull)
                    cellValue = null;

                return true;
            }

            return false;
        }

        /// <summary>
        /// AllowDrop doubles as the "already subscribed" flag, so repeated calls attach the drag
        /// handlers only once. The handlers are attached to this control, not to gridControl.
        /// </summary>
        internal void EnableDropTarget()
        {
            if (!this.AllowDrop)
            {
                this.AllowDrop = true;
                // Connect to the appropriate events
                this.DragOver += new DragEventHandler(gridControl_DragOver);
                this.DragEnter += new DragEventHandler(gridControl_DragEnter);
                this.DragLeave += new EventHandler(gridControl_DragLeave);
                this.DragDrop += new DragEventHandler(gridControl_DragDrop);
            }

        }

        /// <summary>
        /// The handlers are removed only when AllowDrop is set. Unsubscribing with new delegate
        /// instances works because delegate equality compares target and method.
        /// </summary>
        internal void DisableDropTarget()
        {
            if (this.AllowDrop)
            {
                this.AllowDrop = false;
                // Disconnect from the appropriate events
                this.DragOver -= new DragEventHandler(gridControl_DragOver);
                this.DragEnter -= new DragEventHandler(gridControl_DragEnter);
                this.DragLeave -= new EventHandler(gridControl_DragLeave);
                this.DragDrop -= new DragEventHandler(gridControl_DragDrop);
            }
        }

        /// <summary>
        /// Nestable: each call increments m_selectionLockCount and opens a BeginSelection batch on
        /// the current view, and each needs a matching UnlockSelection. If the main view is not a
        /// ColumnView, neither happens.
        /// </summary>
        private void LockSelection()
        {
            ColumnView gridView = gridControl.MainView as ColumnView;
            if (gridView == null)
                return;

            m_selectionLockCount++;
            gridView.BeginSelection();
        }
        /// <summary>
        /// Undoes one LockSelection. Any focus change deferred by focusedEntityChanged is replayed
        /// before EndSelection closes the batch. Calls made with the count already at zero do
        /// nothing.
        /// </summary>
        private void UnlockSelection()
        {
            if (m_selectionLockCount > 0)
            {
                ColumnView gridView = gridControl.MainView as ColumnView;
                if (gridView == null)
                    return;

                m_selectionLockCount--;

                // Update focus, if necessary
                if (m_pendingFocusChange != int.MinValue)
                {
                    // The sentinel is cleared before the replay, so a focus change recorded during
                    // the replay is not overwritten. int.MinValue means "nothing pending" and is
                    // also passed as the previous row handle.
                    var pendingFocusChange = m_pendingFocusChange;
                    m_pendingFocusChange = int.MinValue;
                    columnView_FocusedRowChanged(gridView, new FocusedRowChangedEventArgs(int.MinValue, pendingFocusChange));
                }

                // Update selection
                gridView.EndSelection();
            }
        }

        /// <summary>
        /// Returns true only for a left click with Control held, over a cell that resolves to an
        /// entity and property definition, where a hot-cell handler is registered for that
        /// property's SystemName and accepts the cell value. The handler and the resolved cell data
        /// come back through the out parameters for the caller to act on.
        /// </summary>
        private bool isHotCellClick(DXMouseEventArgs dxArgs, out IHotCellHandler hotCellHandler,
            out IEntity entity, out PropertyDefinition propDef, out object cellValue)
        {
            hotCellHandler = null;
            entity = null;
            propDef = null;
            cellValue = null;

            // This is a bitmask test, so Ctrl+Shift+click still passes; only a missing Control
            // flag or another button rejects the click.
            if (dxArgs.Button != MouseButtons.Left ||
                (Control.ModifierKeys & Keys.Control) != Keys.Control)
            {
                // Not the right mouse button or control key state
                return false;
            }

            if (!calcEntityAndPropDefFromMousePosition(new Point(dxArgs.X, dxArgs.Y), out entity, out propDef, out cellValue))
            {
                return false;
            }

            if (propDef != null)
            {
                hotCellHandler = OptionsCustomizations.GetHotCellHandler(propDef.SystemName);
                if (hotCellHandler != null &&
                    hotCellHandler.IsHotCell(entity, propDef, cellValue))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// While unlocked, the focused entity is pushed to the model. In single-select mode the
        /// selection is also replaced by that entity, or by an empty list when it is null. Passing
        /// this as the originator lets navModel_FocusedContentChanged and
        /// navModel_SelectedContentChanged ignore the echo. While locked, only the row handle is
        /// stored for UnlockSelection to replay.
        /// </summary>
        private void focusedEntityChanged(IEntity focusedEntity, int focusedRowHandle)
        {
            if (m_selectionLockCount <= 0)
            {
                if (m_navModel == null)
                {
                    return;
                }
                //Update selected entity in nav model
                m_navModel.SetFocusedContent(this, focusedEntity);

                //If not multiselect, select the entity in the nav model
                if (!OptionsBehavior.MultiSelect)
                {
                    List<IEntity> entities = new List<IEntity>();
                    if (focusedEntity != null)
                    {
                        entities.Add(focusedEntity);
                    }
                    m_navModel.SetSelectedContent(this, entities);
                }
            }
            else
            {
                // Save the current focused row handle, we'll check it after the selection is unlocked
                m_pendingFocusChange = focusedRowHandle;
            }
        }

        /// <summary>
        /// Builds AvailableLayouts from OptionsBehavior.AvailableViews in a fixed order: detail,
        /// list, then small, medium, large and extra-large thumbnails. The layout field of any view
        /// that is not offered is not assigned here.
        /// </summary>
        private void VaultBrowserControl_Load(object sender, EventArgs e)
        {
            List<GridLayout> layouts = new List<GridLayout>();

            if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.DetailView))
            {
                m_detailLayout = new GridLayout(Resource.DetailViewName, BehaviorOptions.ViewStyle.DetailView);
                layouts.Add(m_detailLayout);
            }

            if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.ListView))
            {
                m_listLayout = new GridLayout(Resource.ListViewName, BehaviorOptions.ViewStyle.ListView);
                layouts.Add(m_listLayout);
            }

            if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.SmallThumbnailView))
            {
                m_smallThumbnailLayout = new GridLayout(Resource.SmallThumbnailViewName, BehaviorOptions.ViewStyle.SmallThumbnailView);
                layouts.Add(m_smallThumbnailLayout);
            }

            if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.MediumThumbnailView))
            {
                m_mediumThumbnailLayout = new GridLayout(Resource.MediumThumbnailViewName, BehaviorOptions.ViewStyle.MediumThumbnailView);
                layouts.Add(m_mediumThumbnailLayout);
            }

            if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.LargeThumbnailView))
            {
                m_largeThumbnailLayout = new GridLayout(Resource.LargeThumbnailViewName, BehaviorOptions.ViewStyle.LargeThumbnailView);
                layouts.Add(m_largeThumbnailLayout);
            }

            if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.ExtraLargeThumbnailView))
            {
                m_extraLargeThumbnailLayout = new GridLayout(Resource.ExtraLargeThumbnailViewName, BehaviorOptions.ViewStyle.ExtraLargeThumbnailView);
                layouts.Add(m_extraLargeThumbnailLayout);
            }

            AvailableLayouts = layouts;

            // Deferred through BeginInvoke so the list view's name and icon fields are sized after
            // loading finishes. Setting the minimum, maximum and actual height to the same value
            // pins each item's height. For example, a font height of 13.6 truncates to 13, and
            // with ScaleLength(4) returning 4 every item is 17 pixels tall.
            this.BeginInvoke(new MethodInvoker(() =>
            {
                int controlDefaultHeight = (int)gridControl.Font.GetHeight() + WindowUtilities.ScaleLength(4);
                // Override default list view item height
                {
                    listViewNameColumn.LayoutViewField.MaxSize = new Size(listViewNameColumn.LayoutViewField.MaxSize.Width, controlDefaultHeight);
                    listViewNameColumn.LayoutViewField.MinSize = new Size(listViewNameColumn.LayoutViewField.MinSize.Width, controlDefaultHeight);
                    listViewNameColumn.LayoutViewField.Height = controlDefaultHeight;

                    listViewIconColumn.LayoutViewField.MaxSize = new Size(listViewIconColumn.LayoutViewField.MaxSize.Width, controlDefaultHeight);
                    listViewIconColumn.LayoutViewField.MinSize = new Size(listViewIconColumn.LayoutViewField.MinSize.Width, controlDefaultHeight);
                    listViewIconColumn.LayoutViewField.Height = controlDefaultHeight;
                }
            }));
        }

        /// <summary>
        /// Translates a grid right-click into a GetContextMenu event. It converts the selected row
        /// handles to entities, resolves the clicked entity and column, and adjusts the selection
        /// according to AllowOverrideSelections. After the subscribers run, their Handled and
        /// ReplacementMenu values are copied back. With no subscriber, Handled is set to false so
        /// the adapter keeps its default behaviour.
        /// </summary>
        private void customizationAdapter_ShowContextMenu(object sender, GridCustomizationAdapter.ShowContextMenuAdapterArgs e)
        {
            if (GetContextMenu == null)
            {
                e.Handled = false;
                return;
            }

            ColumnView gridView = gridControl.MainView as ColumnView;
            // This return leaves e.Handled as it was.
            if (gridView == null)
                return;

            // Create two collections: the rows that will be included when the action triggered by the MenuItem is executed,
            // and the rows that will be highlighted when the MenuItem is clicked.
            IEntity clickedRow = null;
            List<IEntity> selectedEntities = new List<IEntity>();

            // Handles without a mapped entity are skipped, so selectedEntities can be shorter than
            // SelectedRowHandles.
            foreach (int rowHandle in e.SelectedRowHandles)
            {
                DataRow dataRow = gridView.GetDataRow(rowHandle);
                IEntity entity;
                if (m_rowToEntities.TryGetValue(dataRow, out entity))
                    selectedEntities.Add(entity);
            }

            GetContextMenuArgs contextArgs = new GetContextMenuArgs(e.MouseLocation, e.InWhiteSpace);
            // A negative handle skips all entity and selection handling. The event then carries
            // only the mouse location, the whitespace flag and the menu contents.
            if (e.ClickedRowHandle >= 0)
            {
                DataRow dataRow = gridView.GetDataRow(e.ClickedRowHandle);
                if (m_rowToEntities.TryGetValue(dataRow, out clickedRow))
                {
                    PropertyDefinition clickedPropDef;

                    // Check if there is an override selection
                    if (OptionsBehavior.AllowOverrideSelections)
                    {
                        // Override mode: right-clicking a real cell outside the selection makes
                        // the clicked entity the model's selection for the life of the menu,
                        // without changing the grid's own selection or focus. The previous model
                        // selection is saved for popupMenu_CloseUp to restore.
                        if (!e.InSelectedRow &&
                            !e.InWhiteSpace &&
                            e.Column != null) // Not an empty row
                        {
                            // Capture the current selection so we can restore it when the context menu is dismissed
                            m_originalSelection = new List<IEntity>(m_navModel.SelectedContent);

                            // Set an override selection, so we can change the row color
                            m_overrideRowHandle = e.ClickedRowHandle;

                            List<IEntity> overrideSelection = new List<IEntity>();
                            overrideSelection.Add(clickedRow);

                            // When override selections are allowed, we do not clear the current selection or set focus to the clicked row
                            m_navModel.SetSelectedContent(this, overrideSelection);

                            // Refresh the row to update the color
                            gridView.RefreshRow(e.ClickedRowHandle);
                        }
                        else
                        {
                            // Turn off the override selection, to reset the row colors
                            m_overrideRowHandle = int.MinValue;
                        }
                    }
                    else
                    {
                        // Select the clicked row, if it's not currently selected
                        if (!e.InSelectedRow)
                        {
                            // Clear the current selection
                            gridView.ClearSelection();

                            List<IEntity> newSelection = new List<IEntity>();
                            newSelection.Add(clickedRow);

                            // Set focus and select the clicked row
                            gridView.SelectRow(e.ClickedRowHandle);
                            gridView.FocusedRowHandle = e.ClickedRowHandle;

                            // Update the navigation model's selected content
                            m_navModel.SetSelectedContent(this, newSelection);
                            gridView.RefreshRow(e.ClickedRowHandle);
                        }
                    }
                    // PropDef stays null when no column was hit or the column has no property
                    // definition.
                    clickedPropDef = null;
                    if (e.Column != null)
                        m_config.PropertyDefinitions.TryGetValue(e.Column.FieldName, out clickedPropDef);

                    contextArgs.PropDef = clickedPropDef;
                    contextArgs.ClickedEntity = clickedRow;
                    // selectedEntities was built from e.SelectedRowHandles before any of the
                    // selection changes above.
                    contextArgs.SelectedEntities = selectedEntities;
                }
            }

            // Copy the menu from event args so the subscriber can edit it
            contextArgs.MenuContents = e.MenuContents;

            // Fire the event with populated arguments
            GetContextMenu(this, contextArgs);

            // Report back values to caller
            e.Handled = contextArgs.Handled;
            e.ReplacementMenu = contextArgs.ReplacementMenu;
            // The close-up callback is always attached. popupMenu_CloseUp does nothing when no
            // override was set.
            e.MenuCloseUp = popupMenu_CloseUp;
        }

        /// <summary>
        /// Ends an override selection: the sentinel is reset first, then the saved selection is
        /// pushed back to the model and the overridden row is redrawn in its normal colour.
        /// </summary>
        private void popupMenu_CloseUp(object sender, EventArgs e)
        {
            if (m_overrideRowHandle != int.MinValue)
            {
                int rowHandle = m_overrideRowHandle;
                m_overrideRowHandle = int.MinValue;

                // Restore the original selection
                m_navModel.SetSelectedContent(this, m_originalSelection);

                // Refresh the row to revert the color
                ColumnView gridView = gridControl.MainView as ColumnView;
                if (gridView != null)
                {
                    gridView.RefreshRow(rowHandle);
                }
            }
        }

        /// <summary>
        /// After the grid customization is reset, this reapplies the data-source setup and default
        /// row height. Columns that are now visible, have a property definition and were not in
        /// m_visibleColumns are compared before resetVisibleColumns runs. Their values are then
        /// fetched for all of the model's content, icon columns are fixed, and
        /// AllowFocusColumnChanged is raised if anyone subscribed.
        /// </summary>
        private void m_customizationAdapter_GridReset(object sender, EventArgs e)
        {
            configureDataSourcePostRestore();
            
            // Reset the row height
            setRowHeight(-1f);

            // Update visible properties for the navigation model
            List<PropertyDefinition> propsToRetrieve = new List<PropertyDefinition>();

            // Add properties of columns that were not visible before
            foreach (GridColumn column in getVisibleColumns())
            {
                if (m_availablePropDefs.ContainsKey(column.FieldName) && !m_visibleColumns.Contains(column.FieldName))
                    propsToRetrieve.Add(m_availablePropDefs[column.FieldName]);
            }

            // Refresh Column Styles for Visible Columns (assumes they are all Properties, for now)
            resetVisibleColumns();

            // The fetch covers every entity in the model, not just the visible rows, and is
            // skipped when no new column needs values.
            if (propsToRetrieve.Count > 0)
            {
                // We have some properties here that we don't have values for - refresh
                getPropertyValues(m_navModel.Content, propsToRetrieve, CancellationToken.None);
            }

            // Ensure state of columns with custom icons
            //  - ensure centered Key column has no text
            //  - ensure Reason for state column has custom drawn icon (and remove column text)
            FixColumns();

            AllowFocusColumnChanged?.Invoke();
        }

        /// <summary>
        /// Empties the grid and sets m_loadingRows until navModel_ContentLoaded clears it.
        /// Invalidate forces a repaint in that state.
        /// </summary>
        private void navModel_ParentChanged(object sender, EventArgs e)
        {
            // Clear out the grid to make room for new contents
            clear(false);

            m_loadingRows = true;
            gridControl.Invalidate();
        }

        /// <summary>
        /// Loads the model's full content into the grid, clears the loading flag, then repaints.
        /// </summary>
        private void navModel_ContentLoaded(object sender, EventArgs e)
        {
            loadGridFromNavigationModel(m_navModel.Content);
            m_loadingRows = false;

            gridControl.Invalidate();
        }

        /// <summary>
        /// Ignores its own echo and null focus. An entity that already has a row is selected at
        /// once and any pending selection is dropped. Otherwise it is kept as a one-item pending
        /// selection to apply once rows for it arrive.
        /// </summary>
        private void navModel_FocusedContentChanged(object sender, FocusChangedEventArgs e)
        {
            if (e.OriginatingControl == this ||
                e.FocusedEntity == null)
            {
                return;
            }

            if (m_entitiesToRow.ContainsKey(e.FocusedEntity))
            {
                m_pendingSelectedEntities = null;
                // We are already in the model, select
                selectEntity(e.FocusedEntity);
            }
            else
            {
                List<IEntity> entities = new List<IEntity>();
                entities.Add(e.FocusedEntity);

                m_pendingSelectedEntities = entities;
            }
        }

        /// <summary>
        /// Applies a selection deferred by navModel_SelectedContentChanged only after every entity
        /// in it has a grid row, then clears the set so it is applied once. The null originator
        /// makes navModel_SelectedContentChanged process the change instead of skipping it as its
        /// own.
        /// </summary>
        private void SelectEntitiesInModel()
        {
            if (m_entitiesToSelect.Count > 0 &&
                m_entitiesToSelect.All(x => m_entitiesToRow.ContainsKey(x)))
            {
                m_navModel.SetSelectedContent(null, m_entitiesToSelect);
                m_entitiesToSelect.Clear();
            }
        }

        /// <summary>
        /// Mirrors a selection made elsewhere. Null clears the selection and any pending one. If
        /// any entity has no row yet, the selection is deferred: into m_entitiesToSelect for a
        /// CopyDesignFlatViewModel sender, otherwise into m_pendingSelectedEntities. If all
        /// entities have rows, they are selected now, with the first as the top entity.
        /// </summary>
        private void navModel_SelectedContentChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginatingControl == this)
                return;

            if (e.SelectedEntities == null)
            {
                // Clear the selection and abort any outstanding pending selections
                selectEntities(null, null, true);
            }
            else
            {
                bool fetchRequired = false;

                // Find out if there are any entities in the list that we do not have
                // in view. If so, we will need to go into fetch mode to resolve.
                foreach (IEntity entity in e.SelectedEntities)
                {
                    if (!m_entitiesToRow.ContainsKey(entity))
                    {
                        fetchRequired = true;
                        break;
                    }
                }

                List<IEntity> selection = new List<IEntity>(e.SelectedEntities);

                if (fetchRequired)
                {
                    if (sender is CopyDesignFlatViewModel)
                    {
                        m_entitiesToSelect.Clear();
                        // The set is replaced, not merged, so only the latest deferred selection
                        // survives.
                        m_entitiesToSelect.UnionWith(e.SelectedEntities);
                        return;
                    }

                    // Set the pending property, so that we can select when
                    // everything is loaded.
                    m_pendingSelectedEntities = selection;
                }
                else
                {
                    // Everything is already here, go ahead and select.
                    IEntity topEntity = (selection.Count > 0) ? selection[0] : null;
                    selectEntities(topEntity, selection, true);
                }
            }
        }

        /// <summary>
        /// New entities are appended through loadGridFromNavigationModel, then the grid is
        /// repainted.
        /// </summary>
        private void navModel_ContentAdded(object sender, EntitiesEventArgs e)
        {
            loadGridFromNavigationModel(e.Entities);
            gridControl.Invalidate();
        }

        /// <summary>
        /// BeginDataUpdate and EndDataUpdate bracket the removals so the view refreshes once rather
        /// than per row. Entities with no row are skipped, and the table and both maps are updated
        /// together so no stale mapping is left behind.
        /// </summary>
        private void navModel_ContentRemoved(object sender, EntitiesEventArgs e)
        {
            lock (this)
            {
                gridControl.MainView.BeginDataUpdate();
                foreach (IEntity entity in e.Entities)
                {
                    DataRow row = null;
                    if (m_entitiesToRow.TryGetValue(entity, out row))
                    {
                        m_entitiesToRow.Remove(entity);
                    }

                    if (row != null)
                    {
                        m_dataTable.Rows.Remove(row);
                        m_rowToEntities.Remove(row);
                    }
                }
                gridControl.MainView.EndDataUpdate();
            }
        }

        private void navModel_ContentUpdated(object sender, EntitiesEventArgs e)
        {
            foreach(IEntity entity in e.Entities)
            {
                if(m_entitiesToRow.ContainsKey(entity))
                {
                    // Dictionary's indexer keeps the existing key object when the key is already
                    // present, so the entry is removed and re-added to store the updated entity
                    // instance as the key. The reverse map is pointed at that instance too.
                    DataRow row = m_entitiesToRow[entity];
                    m_entitiesToRow.Remove(entity);
                    m_entitiesToRow[entity] = row;

                    m_rowToEntities[row] = entity;
                    // ThumbnailProperty is null for ClassicVaultFileBrowserWithoutThumbnail
                    if(m_config.ThumbnailProperty != null)
                       row[m_config.ThumbnailProperty.SystemName] = DBNull.Value;
                }                
            }

            loadGridFromNavigationModel(e.Entities);
        }

        /// <summary>
        /// The Exception event is copied to a local before the null check, so the model's exception
        /// is forwarded with its original sender only when someone is subscribed.
        /// </summary>
        private void m_navModel_Exception(object sender, ExceptionEventArgs e)
        {
            EventHandler<ExceptionEventArgs> evt = Exception;
            if (evt != null)
            {
                evt(sender, e);
            }
        }

        #endregion

        #region DevExpress event handlers

        /// <summary>
        /// For columns whose ColumnTagData carries a header image, the default header is drawn
        /// first, then the image is centred over it. Handled is set so the grid does not paint the
        /// header again. Columns with VisibleIndex -1 that are not grouped are left to default
        /// drawing.
        /// </summary>
        private void detailGridView_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == null || !(e.Column.Tag is ColumnTagData))
                return;

            ColumnTagData tagData = e.Column.Tag as ColumnTagData;

            if (tagData != null &&
                tagData.ColumnSetting != null &&
                tagData.ColumnSetting.HeaderImage != null)
            {
                if (e.Column.VisibleIndex != -1 ||
                    e.Column.GroupIndex >= 0)
                {
                    e.Painter.DrawObject(e.Info);
                    drawCenteredImage(e.Graphics, e.Bounds, tagData.ColumnSetting.HeaderImage, false);
                    e.Handled = true;
                }
            }
        }

        #endregion
    }
}
