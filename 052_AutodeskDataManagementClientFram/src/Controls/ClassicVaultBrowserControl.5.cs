/*
 * Handles the browser's user input and view events and turns them into entity-level actions.
 * Mouse, keyboard, drag-and-drop, sorting, filtering, tooltip and scroll events from the detail
 * grid and the list and thumbnail layout views are resolved to entities through m_rowToEntities,
 * which maps each DataRow of m_dataTable to its IEntity. Those entities are then passed to the
 * navigation model (m_navModel) or to callbacks in OptionsCustomizations and OptionsDragDrop.
 * Several handlers share state across events: the mouse-down point for drag detection, the
 * type-ahead search string and its timestamp, the selection lock count with its delayed unlock,
 * and the last server sort criteria. Sorting runs in two steps: StartSorting rearranges SortInfo,
 * and EndSorting posts a deferred check that reports only real changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Currency.Extensions;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.EntityIcons;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.AdditionalInfo;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.AdditionalInfo.Glyphs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;

using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.Events;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;

using WinForms = System.Windows.Forms;
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    public partial class ClassicVaultBrowserControl : UserControl, IGridCustomizationProvider, ICopyDesignMainViewHandler
    {
        #region UI Events
        /// <summary>
        /// Swallows mouse-down on a hot cell so the grid neither selects nor focuses it; the
        /// hot-cell action itself runs on mouse-up.
        /// </summary>
        private void detailGridView_MouseDown(object sender, MouseEventArgs e)
        {
            DevExpress.Utils.DXMouseEventArgs mouseEvt = e as DevExpress.Utils.DXMouseEventArgs;
            if (mouseEvt == null)
                return;

            IHotCellHandler hotCellHandler;
            IEntity entity;
            PropertyDefinition propDef;
            object hotCellData;
            // The out values are required by the signature but only the true/false result is used
            // here.
            if (isHotCellClick(mouseEvt, out hotCellHandler, out entity, out propDef, out hotCellData))
            {
                mouseEvt.Handled = true;
                return;
            }

            //XtraGrid will do selection automatically on mouse down - for some reason it doesn't do selection on keyboard up and down.....
            //so when not in multiselect mode ensure the focused row is selected (doesn't happen automatically when clicking on a focused row)
            if (!detailGridView.IsMultiSelect)
            {
                // In single-select mode, clicking the row that is already focused raises no focus
                // change, so the handler is called by hand with the same old and new handle to
                // push that row as the selection again.
                GridHitInfo hitInfo = detailGridView.CalcHitInfo(mouseEvt.X, mouseEvt.Y);
                if ((hitInfo.InRow || hitInfo.InRowCell) && hitInfo.RowHandle == detailGridView.FocusedRowHandle)
                {
                    FocusedRowChangedEventArgs args = new FocusedRowChangedEventArgs(hitInfo.RowHandle, hitInfo.RowHandle);
                    columnView_FocusedRowChanged(detailGridView, args);
                }
            }
        }

        /// <summary>
        /// Runs the hot-cell action on release; the hit test is repeated here rather than reusing
        /// the mouse-down result.
        /// </summary>
        private void detailGridView_MouseUp(object sender, MouseEventArgs e)
        {
            DevExpress.Utils.DXMouseEventArgs mouseEvt = e as DevExpress.Utils.DXMouseEventArgs;
            if (mouseEvt == null)
                return;

            IEntity entity;
            PropertyDefinition propDef;
            object hotCellData;
            IHotCellHandler hotCellhandler;
            if (isHotCellClick(mouseEvt, out hotCellhandler, out entity, out propDef, out hotCellData))
            {
                hotCellhandler.OnHotCellClicked(entity, propDef, hotCellData);
            }
        }

        /// <summary>
        /// Shared by every column view; a focused group row is reported as a null entity together
        /// with its row handle.
        /// </summary>
        private void columnView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            ColumnView columnView = sender as ColumnView;
            if (columnView == null)
                return;

            IEntity focusedEntity = null;
            if (!isGroupRow(columnView, e.FocusedRowHandle))
                focusedEntity = getEntityFromRowHandle(columnView, e.FocusedRowHandle);

            // The row handle is forwarded with the entity, so a group row still reports its
            // handle.
            focusedEntityChanged(focusedEntity, e.FocusedRowHandle);
        }

        /// <summary>
        /// Rebuilds the whole selection from the view each time instead of applying differences.
        /// </summary>
        private void columnView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            ColumnView columnView = sender as ColumnView;
            if (columnView == null)
                return;

            List<IEntity> selectEntities = new List<IEntity>();

            int[] rowHandles = columnView.GetSelectedRows();
            if (rowHandles != null)
            {
                foreach (int rowHandle in rowHandles)
                {
                    // Group rows and rows with no mapped entity are skipped, so the list can be
                    // shorter than GetSelectedRows, or empty.
                    if (!isGroupRow(columnView, rowHandle))
                    {
                        IEntity selectedEntity = getEntityFromRowHandle(columnView, rowHandle);
                        if (selectedEntity != null)
                            selectEntities.Add(selectedEntity);
                    }
                }
            }

            // An empty list is still sent, so clearing the selection reaches the navigation model.
            if (m_navModel != null)
                m_navModel.SetSelectedContent(this, selectEntities);

            LayoutView layoutView = sender as LayoutView;
            if (layoutView != null && layoutView.OptionsSelection.MultiSelect)
                layoutView.Refresh();   //doesn't seem to be refreshing selection properly
        }

        /// <summary>
        /// Adjusts SortInfo before the grid sorts, in two steps. First the DefaultSortFieldName
        /// column is moved to the end as the final tie-breaker, or added ascending if absent. Then
        /// the weight column is placed first after the grouping columns. Example: with one grouped
        /// column and SortInfo [Group, Name, Weight, Default], Weight at index 2 is moved to index
        /// 1, giving [Group, Weight, Name, Default].
        /// </summary>
        private void columnView_StartSorting(object sender, EventArgs e)
        {
            ColumnView columnView = sender as ColumnView;
            if (columnView == null)
                return;

            GridColumn primarySortColumn = columnView.Columns.ColumnByFieldName(DefaultSortFieldName);
            if (primarySortColumn != null)
            {
                GridColumnSortInfo sortInfo = columnView.SortInfo[primarySortColumn];
                // Only moves the entry when it is not already last; an entry that is already last
                // is left alone.
                if (sortInfo != null && columnView.SortInfo.IndexOf(sortInfo) < columnView.SortInfo.Count - 1)
                {
                    columnView.SortInfo.Remove(sortInfo);
                    columnView.SortInfo.Add(sortInfo);
                }
                else if (sortInfo == null)
                {
                    columnView.SortInfo.Add(new GridColumnSortInfo(primarySortColumn, DevExpress.Data.ColumnSortOrder.Ascending));
                }
            }

            GridColumn weightColumn = columnView.Columns.ColumnByFieldName(EntityWeightFieldName);
            if (weightColumn != null)
            {
                // Grouping columns occupy the first GroupCount entries of SortInfo, so index
                // groupCount is the first non-grouping position.
                int groupCount = columnView.SortInfo.GroupCount;
                GridColumnSortInfo sortInfo = columnView.SortInfo[weightColumn];
                if (sortInfo == null)
                {
                    //insert as the default sort (always primary if nothing is grouped)
                    columnView.SortInfo.Insert(groupCount, new GridColumnSortInfo(weightColumn, DevExpress.Data.ColumnSortOrder.Ascending));
                }
                else
                {
                    //take it out from whereever it is and put it at the start of the column sorting (after the grouping columns)

                    int index = columnView.SortInfo.IndexOf(sortInfo);
                    // A grouped weight column is left where it is; the default-sort adjustment
                    // above has already been applied at this point.
                    if (sortInfo.IsGrouped || index < groupCount)
                        return; //not supported

                    if (index < 0) //not in the list
                        return;

                    if (index != groupCount)
                    {
                        columnView.SortInfo.RemoveAt(index);
                        columnView.SortInfo.Insert(groupCount, sortInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Defers the change check with BeginInvoke so it runs after the grid has finished the
        /// current sort; BeginInvoke needs a window handle, so nothing is posted before the handle
        /// exists.
        /// </summary>
        private void columnView_EndSorting(object sender, EventArgs e)
        {
            ColumnView columnView = sender as ColumnView;
            if (columnView == null)
                return;

            if (this.IsHandleCreated)
                this.BeginInvoke(new delayedEndSortDelegate(delayedEndSort), columnView);
        }

        private delegate void delayedEndSortDelegate(ColumnView columnView);
        /// <summary>
        /// Notifies only when the server-relevant criteria changed, compared element by element
        /// with SequenceEqual. On the first call m_lastServerSortData is null, so the criteria are
        /// always stored and reported.
        /// </summary>
        private void delayedEndSort(ColumnView columnView)
        {
            bool sortDataUnchanged = false;
            List<Currency.ColumnSortData> newSortData = CurrentServerSortCriteria(columnView.SortInfo);
            if (m_lastServerSortData != null)
            {
                sortDataUnchanged = m_lastServerSortData.SequenceEqual(newSortData);
            }

            if (sortDataUnchanged == false)
            {
                m_lastServerSortData = newSortData;
                ServerSortCriteriaNotify();
            }
        }

        /// <summary>
        /// Converts the grid's sort entries, in their order, into ColumnSortData. Entries whose
        /// field name is not a key in m_config.PropertyDefinitions are dropped, and so are
        /// calculated properties, so the result can be shorter than SortInfo or empty.
        /// </summary>
        private List<Currency.ColumnSortData> CurrentServerSortCriteria(GridColumnSortInfoCollection sortInfoCollection)
        {
            List<Currency.ColumnSortData> sortColumns = new List<Currency.ColumnSortData>();

            foreach (GridColumnSortInfo sortInfo in sortInfoCollection)
            {
                if (sortInfo != null)
                {
                    PropertyDefinition sortingPropDef = null;
                    m_config.PropertyDefinitions.TryGetValue(sortInfo.Column.FieldName, out sortingPropDef);

                    //don't include computed' sortings in the server sorting criteria
                    if (sortingPropDef != null && sortingPropDef.IsCalculated == false)
                    {
                        // The ascending flag is true only for ColumnSortOrder.Ascending; any other
                        // order, including None, maps to false.
                        var data = new Currency.ColumnSortData(sortingPropDef, sortInfo.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending);
                        sortColumns.Add(data);
                    }
                }
            }

            return sortColumns;
        }

        /// <summary>
        /// Hides rows whose entity the CanDisplayEntityHandler rejects. Rows that are out of range
        /// or have no mapped entity keep the grid's own filtering because Handled stays false.
        /// </summary>
        private void columnView_CustomRowFilter(object sender, DevExpress.XtraGrid.Views.Base.RowFilterEventArgs e)
        {
            if (OptionsCustomizations.CanDisplayEntityHandler == null)
                return;

            if (e.ListSourceRow < 0 || e.ListSourceRow >= m_dataTable.Rows.Count)
                return;

            DataRow row = m_dataTable.Rows[e.ListSourceRow];
            if (row != null && m_rowToEntities.ContainsKey(row))
            {
                IEntity entity = m_rowToEntities[row];
                if (OptionsCustomizations.CanDisplayEntityHandler(entity) == false)
                {
                    // Handled must be set as well, or the grid ignores the Visible value.
                    e.Visible = false;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// A left double-click on an entity row or card drills into that entity when the navigation
        /// model allows it; otherwise EntityDoubleClick is raised. Group rows, other buttons and
        /// empty space are ignored.
        /// </summary>
        private void gridControl_DoubleClick(object sender, EventArgs e)
        {
            LayoutView thumbnailView = gridControl.MainView as LayoutView;
            GridView detailView = gridControl.MainView as GridView;
            if (thumbnailView == null && detailView == null)
                return;

            DevExpress.Utils.DXMouseEventArgs mouseEvt = e as DevExpress.Utils.DXMouseEventArgs;
            if (mouseEvt == null)
                return;

            DataRow doubleClickedRow = null;

            if (mouseEvt.Button == MouseButtons.Left)
            {
                if (detailView != null)
                {
                    detailView.GetViewInfo();
                    GridHitInfo hitInfo = detailView.CalcHitInfo(mouseEvt.X, mouseEvt.Y);
                    // In the detail view, a group row yields no DataRow to navigate into, so it is
                    // excluded.
                    if (hitInfo.InRow && detailView.IsGroupRow(hitInfo.RowHandle) == false)
                       doubleClickedRow = detailView.GetDataRow(hitInfo.RowHandle);
                }
                else if (thumbnailView != null)
                {
                    LayoutViewHitInfo hitInfo = thumbnailView.CalcHitInfo(mouseEvt.X, mouseEvt.Y);
                    if (hitInfo.InCard)
                        doubleClickedRow = thumbnailView.GetDataRow(hitInfo.RowHandle);
                }

                if (doubleClickedRow != null && m_rowToEntities.ContainsKey(doubleClickedRow))
                {
                    IEntity entity = m_rowToEntities[doubleClickedRow];

                    //only double click to navigate
                    if (m_navModel.CanNavigate(entity))
                        m_navModel.Navigate(entity, NavigationContext.DrillDown);
                    else    //generic handler when entity can't be navigated or as a fallback
                    {
                        if (EntityDoubleClick != null)
                            EntityDoubleClick(this, new EntityEventArgs(entity));
                    }
					
                    // The event is marked handled whichever branch ran, as long as the row maps to
                    // an entity.
                    mouseEvt.Handled = true;
                }
            }
        }

        /// <summary>
        /// The start point is recorded only when a drag source is configured, so without one no
        /// drag can ever start in MouseMove.
        /// </summary>
        private void gridControl_MouseDown(object sender, MouseEventArgs e)
        {
            gridControl.Focus();    //dragging doesn't set focus but we rely on focus for the command to be valid
            if (OptionsDragDrop.DragSource != null)
                m_mouseDownPoint = new Point(e.X, e.Y);
        }

        private void gridControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (OptionsDragDrop.DragSource != null)
                m_mouseDownPoint = null;
        }

        /// <summary>
        /// Serves two purposes. With Ctrl held, it shows a hand cursor over hot cells. With a
        /// button pressed, it starts a drag once the pointer has moved past the system drag size in
        /// either axis. Example: with a 4x4 DragSize and a mouse-down at (10,10), moving to (15,10)
        /// gives 5 &gt; 4 and starts the drag.
        /// </summary>
        private void gridControl_MouseMove(object sender, MouseEventArgs e)
        {
            bool ctrlDown = ((ModifierKeys & Keys.Control) == Keys.Control);
            bool isDragDrop = OptionsDragDrop.DragSource != null && e.Button != MouseButtons.None && m_mouseDownPoint != null && 
                (Math.Abs(e.X - m_mouseDownPoint.Value.X) > SystemInformation.DragSize.Width || Math.Abs(e.Y - m_mouseDownPoint.Value.Y) > SystemInformation.DragSize.Height);
            // With neither case active, any hand cursor left from an earlier Ctrl hover is reset.
            if (!ctrlDown && !isDragDrop)
            {
                //reset cursor if required
                if (gridControl.Cursor == Cursors.Hand)
                    gridControl.Cursor = Cursors.Default;

                return;
            }

            DevExpress.Utils.DXMouseEventArgs mouseEvt = e as DevExpress.Utils.DXMouseEventArgs;
            if (mouseEvt == null)
                return;

            IEntity entity = null;
            PropertyDefinition propDef = null;
            object hotCellData = null;
            if (!calcEntityAndPropDefFromMousePosition(new Point(mouseEvt.X, mouseEvt.Y), out entity, out propDef, out hotCellData))
                return;

            // Both the cursor change and the drag need a property under the pointer; positions
            // outside a property cell do nothing.
            if (propDef != null)
            {
                if (ctrlDown)
                {
                    //override the cursor with a hand for hot cells
                    IHotCellHandler hotCellHandler = OptionsCustomizations.GetHotCellHandler(propDef.SystemName);
                    if (hotCellHandler != null && hotCellHandler.IsHotCell(entity, propDef, hotCellData))
                    {
                        gridControl.Cursor = Cursors.Hand;
                    }
                    else
                    {
                        gridControl.Cursor = Cursors.Default;
                    }
                }

                //start dragging
                if (isDragDrop)
                {
                    // The drag source callback supplies both the data and the allowed effects;
                    // DoDragDrop does not return until the drag finishes.
                    DragDropSourceArgs args = OptionsDragDrop.DragSource(entity, propDef, hotCellData);
                    gridControl.DoDragDrop(args.DragDropData, args.DragDropAllowedEffects);
                }
            }
        }

        /// <summary>
        /// The event gives screen coordinates, so they are converted to grid client coordinates
        /// before the entity under the pointer is looked up. The entity and property may be null
        /// when the pointer is not over a row.
        /// </summary>
        private void gridControl_DragOver(object sender, DragEventArgs e)
        {
            Point mousePoint = gridControl.PointToClient(new Point(e.X, e.Y));
            if (OptionsDragDrop.DragOverEvent != null)
            {
                IEntity entity = null;
                PropertyDefinition propDef = null;
                object hotCellData = null;
                calcEntityAndPropDefFromMousePosition(mousePoint, out entity, out propDef, out hotCellData);
                OptionsDragDrop.DragOverEvent(entity, propDef, hotCellData, e);
            }

            //auto scrolling (may not be handled by XtraGrid)
            GridView gridView = null;
            LayoutView layoutView = null;
            // Picks the view to scroll from the current layout; every layout other than detail and
            // list is served by thumbnailView.
            if (CurrentLayout == m_detailLayout)
                gridView = detailGridView;
            else if (CurrentLayout == m_listLayout)
                layoutView = listView;
            else
                layoutView = thumbnailView;

            // Each DragOver event near the top or bottom edge scrolls by one row or record, so
            // holding the pointer there keeps scrolling.
            if (mousePoint.Y < 22) //scroll up (row height magic number 21 - overlaps 1 row early)
            {
                if(gridView!=null)
                    --gridView.TopRowIndex;

                if(layoutView != null)
                  layoutView.VisibleRecordIndex--;

            }
            else if (mousePoint.Y > gridControl.Height - 11 ) //scroll down
            {
                if (gridView != null)
                    ++gridView.TopRowIndex;

                if (layoutView != null)
                    layoutView.VisibleRecordIndex++;

            }
        }

        /// <summary>
        /// The hit-test result is not checked, so the callback may receive null entity and property
        /// when the drag enters over empty space.
        /// </summary>
        private void gridControl_DragEnter(object sender, DragEventArgs e)
        {
            if (OptionsDragDrop.DragEnterEvent != null)
            {
                //Mouse position is provided in screen coordinates so need to convert to control coordinates
                Point dragPoint = gridControl.PointToClient(new Point(e.X, e.Y));
                IEntity entity;
                PropertyDefinition propDef;
                object hotCellData;
                calcEntityAndPropDefFromMousePosition(dragPoint, out entity, out propDef, out hotCellData);
                OptionsDragDrop.DragEnterEvent(entity, propDef, hotCellData, e);

            }
        }

        private void gridControl_DragLeave(object sender, EventArgs e)
        {
            if (OptionsDragDrop.DragLeaveEvent != null)
            {
                OptionsDragDrop.DragLeaveEvent(e);
            }
        }

        /// <summary>
        /// As in DragEnter, the drop callback gets whatever the hit test found, possibly nulls.
        /// </summary>
        private void gridControl_DragDrop(object sender, DragEventArgs e)
        {
            if (OptionsDragDrop.DragDropEvent != null)
            {
                //Mouse position is provided in screen coordinates so need to convert to control coordinates
                Point dropPoint = gridControl.PointToClient(new Point(e.X, e.Y));
                IEntity entity = null;
                PropertyDefinition propDef = null;
                object hotCellData;
                calcEntityAndPropDefFromMousePosition(dropPoint, out entity, out propDef, out hotCellData);

                OptionsDragDrop.DragDropEvent(entity, propDef, hotCellData, e);
            }
        }
        #endregion

        #region KeyBoard
        /// <summary>
        /// ProcessCmdKey runs before the key reaches the grid. On an Enter key-down (0x100 is the
        /// Windows WM_KEYDOWN message), a pending delayed unlock is cancelled and the unlock runs
        /// at once, so the selection is unlocked before the KeyDown handler acts on Enter.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message m, System.Windows.Forms.Keys keyData)
        {
            if (m.Msg == 0x100 && keyData == Keys.Return)
            {
                if (m_delayedUnlockSelection != null)
                {
                    m_delayedUnlockSelection.CancelDelayedInvoke();
                    UnlockSelection();
                }
            }

            return base.ProcessCmdKey(ref m, keyData);
        }

        private void gridControl_KeyDown(object sender, KeyEventArgs e)
        {
            // The control's own KeyDown subscribers run first; if any of them sets Handled, the
            // built-in key behaviour below is skipped.
            this.OnKeyDown(e);
            if (e.Handled)
                return;

            ColumnView columnView = gridControl.MainView as ColumnView;
            if (columnView == null)
                return;

            if (e.KeyCode == Keys.Back)
            {
                m_navModel.MoveBack();
            }
            else if (e.KeyCode == Keys.Return && isGroupRow(columnView, columnView.FocusedRowHandle) == false)
            {
                DataRow focusedRow = columnView.GetFocusedDataRow();
                if (focusedRow != null && m_rowToEntities.ContainsKey(focusedRow))
                {
                    IEntity focusedEntity = m_rowToEntities[focusedRow];
                    if (m_navModel.CanNavigate(focusedEntity))
                        m_navModel.Navigate(focusedEntity, Currency.NavigationContext.DrillDown);

                    e.Handled = true;
                }
            }
            else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right ||
                e.KeyCode == Keys.Next || e.KeyCode == Keys.Prior)
            {
                //navigation keys (used for interactive search)
                m_searchString = "";

                if (m_selectionLockCount == 0)
                    LockSelection();
            }
            else if(e.KeyCode == Keys.F5)
            {
                m_navModel.Reload();
            }
        }

        /// <summary>
        /// After each navigation key is released, the unlock is requested again with a 500 ms
        /// delay. The DelayedExecutionManager is created on first use and reused afterwards.
        /// </summary>
        private void gridControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right ||
                e.KeyCode == Keys.Next || e.KeyCode == Keys.Prior)
            {
                //navigation keys (used for interactive search)
                if (m_delayedUnlockSelection == null)
                    m_delayedUnlockSelection = new DelayedExecutionManager(this, new MethodInvoker(UnlockSelection), null);

                m_delayedUnlockSelection.DelayedInvoke(500);
            }
        }

        /// <summary>
        /// Type-ahead search on the name property. Keystrokes less than 1.5 s apart build up one
        /// search string, and a longer pause starts a new one. Example: typing 'b' then 'o' quickly
        /// searches NamePropertyId like 'bo*', ordered by weight and then name, and selects the
        /// first match.
        /// </summary>
        private void gridControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (string.IsNullOrEmpty(m_config.NamePropertyId))
                return; // no name property to search on

            char c = e.KeyChar;
            // Control characters such as backspace and enter are left to the other key handlers.
            if (char.IsControl(c))
                return;

            //reset search if this key is the first for some time
            if (DateTime.Now.AddSeconds(-1.5) > m_searchLastUpdated)
            {
                m_searchString = "";
            }
            m_searchString += c;
            m_searchLastUpdated = DateTime.Now;
            // The key is consumed even when nothing matches, so the grid's own incremental
            // handling does not also act on it.
            e.Handled = true;

            string sortExpression = string.Format("{0} ASC, {1} ASC", EntityWeightFieldName, m_config.NamePropertyId);
            string filterExpression = string.Format("{0} like '{1}*'", m_config.NamePropertyId, escapeLikeValue(m_searchString));

            // DataTable.Select evaluates the expression over every row of m_dataTable, whatever
            // the grid's filter, grouping or sorting.
            DataRow[] keySortedRows = m_dataTable.Select(filterExpression, sortExpression);
            if (keySortedRows.Length > 0)
            {
                // Every row in m_dataTable is expected to have an entry in m_rowToEntities; the
                // indexer throws KeyNotFoundException otherwise.
                IEntity selectedEntity = m_rowToEntities[keySortedRows[0]];
                selectEntity(selectedEntity);
            }
        }

        /// <summary>
        /// Escapes user text for a DataColumn LIKE expression. The wildcards * and % and the
        /// brackets are wrapped in brackets so they match literally, and a single quote is doubled
        /// so it cannot end the string literal. Example: "50%'s" becomes "50[%]''s".
        /// </summary>
        private static string escapeLikeValue(string value)
        {
            StringBuilder escaped = new StringBuilder(value.Length);
            foreach (char ch in value)
            {
                if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
                    escaped.Append('[').Append(ch).Append(']');
                else if (ch == '\'')
                    escaped.Append("''");
                else
                    escaped.Append(ch);
            }
            return escaped.ToString();
        }
        #endregion

        #region ToolTip
        /// <summary>
        /// Cell tooltips start from getToolTip, and a hot-cell handler may replace that text; a
        /// null result shows no tooltip. Column headers get a tooltip only when their caption is
        /// hidden, and it shows the caption.
        /// </summary>
        private void toolTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            GridHitInfo gridHit = detailGridView.CalcHitInfo(e.ControlMousePosition);
            if (gridHit == null)
                return;

            if (gridHit.InRowCell)
            {
                string toolTip = getToolTip(gridHit.Column, gridHit.RowHandle);

                IHotCellHandler hotCellHander = OptionsCustomizations.GetHotCellHandler(gridHit.Column.FieldName);
                if (hotCellHander != null)
                {
                    IEntity entity;
                    PropertyDefinition propDef;
                    object hotCellData;
                    // The handler is chosen from the column's field name, but IsHotCell still
                    // decides for the specific entity and value under the pointer.
                    if (calcEntityAndPropDefFromMousePosition(e.ControlMousePosition, out entity, out propDef, out hotCellData) && hotCellHander.IsHotCell(entity, propDef, hotCellData))
                    {
                        toolTip = hotCellHander.GetHotCellToolTip(entity, propDef, hotCellData, toolTip);
                    }
                }

                if (toolTip != null)
                    e.Info = new DevExpress.Utils.ToolTipControlInfo(new CellToolTipInfo(gridHit.RowHandle, gridHit.Column, "Text"), toolTip);
            }
            else if (gridHit.InColumn)
            {
                if (gridHit.Column.OptionsColumn.ShowCaption == false)
                    e.Info = new DevExpress.Utils.ToolTipControlInfo(new CellToolTipInfo(gridHit.RowHandle, gridHit.Column, "Text"), gridHit.Column.Caption);
            }
        }
        #endregion

        #region delayed events

        /// <summary>
        /// Scrolling the detail grid loads thumbnails for the newly visible rows and may page in
        /// more content.
        /// </summary>
        private void detailGridView_TopRowChanged(object sender, EventArgs e)
        {
            loadVisibleThumbnails();
            loadMoreContent();
        }

        private void detailGridView_RowCountChanged(object sender, EventArgs e)
        {
            loadVisibleThumbnails();
        }

        /// <summary>
        /// The list view loads no thumbnails on scroll, only more content; the thumbnail view does
        /// both.
        /// </summary>
        private void thumbnailView_VisibleRecordIndexChanged(object sender, LayoutViewVisibleRecordIndexChangedEventArgs e)
        {
            loadVisibleThumbnails();
            loadMoreContent();
        }

        private void listView_VisibleRecordIndexChanged(object sender, LayoutViewVisibleRecordIndexChangedEventArgs e)
        {
            loadMoreContent();
        }

        /// <summary>
        /// A resize can expose more rows, so visible thumbnails are loaded again.
        /// </summary>
        private void gridControl_Resize(object sender, EventArgs e)
        {
            loadVisibleThumbnails();
        }

        #endregion

        #region GridControl Find Panel (see VDF-28102)

        private void FindButton_Click(object sender, EventArgs e)
        {
            ApplicationConfiguration.CustomLogger?.RecordCommand("CopyDesign.FindPanel.Find");
        }

        /// <summary>
        /// Layout fires repeatedly, so the handler is removed before it is added; this keeps
        /// exactly one FindButton_Click subscription on the find panel's button.
        /// </summary>
        private void gridControl_Layout(object sender, LayoutEventArgs e)
        {
            if (!(sender is DevExpress.XtraGrid.GridControl))
                return;

            var grid = (sender as DevExpress.XtraGrid.GridControl);
            var findControl = ((sender is DevExpress.XtraGrid.GridControl) ? grid.Controls.OfType<DevExpress.XtraGrid.Controls.FindControl>().FirstOrDefault() : null);

            if (findControl != null)
            {
                // unhook first to prevent double hooking
                findControl.FindButton.Click -= FindButton_Click;

                // hook event
                findControl.FindButton.Click += FindButton_Click;
            }
        }
 
        #endregion
        #region GridView Layout

        /// <summary>
        /// Assigned only inside this class through the private setter.
        /// </summary>
        public IEnumerable<GridLayout> AvailableLayouts
        {
            get;
            private set;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public GridLayout CurrentLayout
        {
            // Detail and list are recognised by the main view. Any other view is a thumbnail view,
            // and its size is read from the thumbnail field's width divided by the DPI scale.
            // Example: a width of 225 at scale 1.5 gives 150, which is above 112 but not above
            // 192, so the large layout is returned.
            get 
            {
                if (this.gridControl.MainView == detailGridView)
                    return m_detailLayout;

                if (this.gridControl.MainView == listView)
                    return m_listLayout;
                
                double cardWidth = layoutViewField_thumbnailViewThumbnailColumn.Size.Width / Autodesk.DataManagement.Client.Framework.Forms.Internal.WindowUtilities.GetDpiScale();
                if (cardWidth > 192)
                    return m_extraLargeThumbnailLayout;

                if (cardWidth > 112)
                    return m_largeThumbnailLayout;

                if (cardWidth > 78)
                    return m_mediumThumbnailLayout;

                return m_smallThumbnailLayout;
                 
            }

            set
            {
                // The layout's Tag must hold a BehaviorOptions.ViewStyle value or the cast throws;
                // a null layout is ignored.
                if (value != null)
                    this.OptionsBehavior.View = (ClassicVaultBrowserControl.BehaviorOptions.ViewStyle)value.Tag;
            }
        }

        #endregion

        #region IViewable

        public bool SupportsRefresh
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Reloads the content through the navigation model, as F5 does, rather than only
        /// repainting.
        /// </summary>
        public void Refresh()
        {
            m_navModel.Reload();
        }
        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The data source is cleared before m_dataTable is disposed.
                SetDataSource(null, null);
                m_dataTable.Dispose();

                if (m_delayedUnlockSelection != null)
                    m_delayedUnlockSelection.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
