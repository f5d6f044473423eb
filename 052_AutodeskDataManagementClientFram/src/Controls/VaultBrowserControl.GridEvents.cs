/*
 * Turns events from the DevExpress grid views of VaultBrowserControl into navigation, selection,
 * hot-cell, drag-and-drop and tooltip behavior. A grid row handle leads to a DataRow of
 * m_dataTable, and m_rowToEntities maps that row to its entity; navigation and selection go
 * through m_navModel. Sorting runs in two steps: StartSorting rewrites SortInfo so the default
 * sort column stays last and EntityWeight sits right after the groups, and EndSorting posts
 * delayedEndSort, which sends server sort criteria only when they differ from
 * m_lastServerSortData. Arrow and page keys lock the selection on key down and schedule an unlock
 * on key up. Dragging depends on m_mouseDownPoint, which is set on mouse down and cleared on mouse
 * up.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Data;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;

	using DevExpress.Utils;
	using DevExpress.XtraGrid;
	using DevExpress.XtraGrid.Views.Base;
	using DevExpress.XtraGrid.Views.Grid;
	using DevExpress.XtraGrid.Views.Grid.ViewInfo;
	using DevExpress.XtraGrid.Views.Layout;
	using DevExpress.XtraGrid.Views.Layout.Events;
	using DevExpress.XtraGrid.Views.Layout.ViewInfo;
	using DevExpress.XtraGrid.Columns;
	using VDF = Autodesk.DataManagement.Client.Framework;
	using ACW = Autodesk.Connectivity.WebServices;
	using JALRANIX = Autodesk.DataManagement.Client.Framework.Forms;
	using CURRENCY = Autodesk.DataManagement.Client.Framework.Vault.Currency;
	using FRMWK = Autodesk.DataManagement.Client.Framework.Vault.Forms;
	using INTERFACE = Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
	using ENTITY = Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
	using PROPERTY = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
	using CONNECTION = Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

	public partial class VaultBrowserControl
	{
		/// <summary>
		/// A press on a hot cell is marked Handled so the grid takes no action on it, and the
		/// handler fires later in MouseUp. For any other press in single-select mode, clicking the
		/// row that already has focus calls columnView_FocusedRowChanged directly, so
		/// focusedEntityChanged runs again even though the focused row did not change.
		/// </summary>
		private void detailGridView_MouseDown(object sender, MouseEventArgs e)
		{
			DXMouseEventArgs mouseEventArgs = e as DXMouseEventArgs;
			if (mouseEventArgs == null)
				return;

			INTERFACE.IHotCellHandler hotCellHandler;
			ENTITY.IEntity entity;
			PROPERTY.PropertyDefinition propDef;
			object cellValue;
			if (!this.isHotCellClick(mouseEventArgs, out hotCellHandler, out entity, out propDef, out cellValue))
			{
				if (!this.detailGridView.IsMultiSelect)
				{
					GridHitInfo gridHitInfo = this.detailGridView.CalcHitInfo(mouseEventArgs.X, mouseEventArgs.Y);
					if (gridHitInfo.InRow || gridHitInfo.InRowCell)
					{
						// workaround for DevEx issue A641
						if (gridHitInfo.RowHandle == this.detailGridView.FocusedRowHandle)
						{
							// The previous and new handles are the same row, because focus did not
							// move.
							var focusedRowChangedEvent = new FocusedRowChangedEventArgs(gridHitInfo.RowHandle, gridHitInfo.RowHandle);
							this.columnView_FocusedRowChanged(this.detailGridView, focusedRowChangedEvent);
						}
					}
				}
			}
			else
			{
				mouseEventArgs.Handled = true;
			}
		}

		private void detailGridView_MouseUp(object sender, MouseEventArgs e)
		{
			DXMouseEventArgs mouseEventArgs = e as DXMouseEventArgs;
			if (mouseEventArgs == null)
				return;

			INTERFACE.IHotCellHandler hotCellHandler;
			ENTITY.IEntity entity;
			PROPERTY.PropertyDefinition propDef;
			object cellValue;
			// The hot-cell test runs again at release instead of reusing the result from
			// MouseDown.
			if (this.isHotCellClick(mouseEventArgs, out hotCellHandler, out entity, out propDef, out cellValue))
			{
				hotCellHandler.OnHotCellClicked(entity, propDef, cellValue);
			}
		}

		/// <summary>
		/// Shared by every column view. A group row gives a null entity, but focusedEntityChanged
		/// still gets the row handle.
		/// </summary>
		private void columnView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			ColumnView columnView = sender as ColumnView;
			if (columnView == null)
				return;

			ENTITY.IEntity focusedEntity = null;
			if (!this.isGroupRow(columnView, e.FocusedRowHandle))
				focusedEntity = this.getEntityFromRowHandle(columnView, e.FocusedRowHandle);

			this.focusedEntityChanged(focusedEntity, e.FocusedRowHandle);
		}
		/// <summary>
		/// Builds the entity list from all selected rows, skipping group rows and rows that have no
		/// entity. An empty list is still passed on, so clearing the selection reaches the
		/// navigation model; nothing is sent if m_navModel is null.
		/// </summary>
		private void columnView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
		{
			ColumnView columnView = sender as ColumnView;
			if (columnView == null)
				return;

			List<ENTITY.IEntity> selectedEntities = new List<ENTITY.IEntity>();
			int[] focusedRowHandles = columnView.GetSelectedRows();
			if (focusedRowHandles != null)
			{
				foreach (int focusedRowHandle in focusedRowHandles)
				{
					if (this.isGroupRow(columnView, focusedRowHandle))
						continue;

					ENTITY.IEntity focusedEntity = this.getEntityFromRowHandle(columnView, focusedRowHandle);
					if (focusedEntity != null)
						selectedEntities.Add(focusedEntity);
				}
			}

			this.m_navModel?.SetSelectedContent(this, selectedEntities);

			LayoutView layoutView = sender as LayoutView;
			if (layoutView != null && layoutView.OptionsSelection.MultiSelect)
			{
				layoutView.Refresh();
			}
		}

		/// <summary>
		/// Runs before the grid sorts and edits SortInfo in place. Example: [Name, DefaultSort,
		/// Date] has DefaultSort at index 1, which is below Count - 1 = 2, so it moves to the end:
		/// [Name, Date, DefaultSort]. If DefaultSort is missing, it is appended in ascending order.
		/// </summary>
		private void columnView_StartSorting(object sender, EventArgs e)
		{
			ColumnView columnView = sender as ColumnView;
			if (columnView == null)
				return;

			// Fold DefaultSort into the configured ordering
			GridColumn defaultSortColumn = columnView.Columns.ColumnByFieldName(VaultBrowserControl.DefaultSortFieldName);
			if (defaultSortColumn != null)
			{
				GridColumnSortInfo defaultSortInfo = columnView.SortInfo[defaultSortColumn];
				if (defaultSortInfo != null &&
					columnView.SortInfo.IndexOf(defaultSortInfo) < columnView.SortInfo.Count - 1)
				{
					// Move the default sort to the end if it is no longer last
					columnView.SortInfo.Remove(defaultSortInfo);
					columnView.SortInfo.Add(defaultSortInfo);
				}
				else if (defaultSortInfo == null)
				{
					// if no explicit ordering was configured, sort by the default sort column
					columnView.SortInfo.Add(new GridColumnSortInfo(defaultSortColumn, DevExpress.Data.ColumnSortOrder.Ascending));
				}
			}

			// EntityWeight is placed at index groupCount, directly after the group columns and
			// ahead of every user sort, so the weight orders rows within each group first.
			GridColumn entityWeightColumn = columnView.Columns.ColumnByFieldName(VaultBrowserControl.EntityWeightFieldName);
			if (entityWeightColumn != null)
			{
				int groupCount = columnView.SortInfo.GroupCount;

				// By default, Frameworks does not ensure that EntityWeight has any sort ordering defined
				GridColumnSortInfo entityWeightSortInfo = columnView.SortInfo[entityWeightColumn];
				if (entityWeightSortInfo == null)
				{
					// Example: with one group column G and SortInfo [G, Date], groupCount is 1, so
					// the result is [G, EntityWeight, Date].
					columnView.SortInfo.Insert(groupCount, new GridColumnSortInfo(entityWeightColumn, DevExpress.Data.ColumnSortOrder.Ascending));
				}
				else
				{
					// When the user attempts to sort on an unordered column, DevEx moves
					// the EntityWeight column out of the sort order.
					// Add it back where is belongs
					int entityWeightPosition = columnView.SortInfo.IndexOf(entityWeightSortInfo);
					// A weight entry that is grouped, or that sits among the group positions, is
					// left alone.
					if (entityWeightSortInfo.IsGrouped || entityWeightPosition < groupCount)
					{
						// Never interfere with explicit groups or sorts specified by the user
					}
					else if (entityWeightPosition < 0)
					{
						// do nothing, still being hooked
					}
					else if (entityWeightPosition != groupCount)
					{
						// The EntityWeight column has been moved due to sorting, put it back at the end of the groupings
						columnView.SortInfo.RemoveAt(entityWeightPosition);
						columnView.SortInfo.Insert(groupCount, entityWeightSortInfo);
					}
				}
			}
		}

		/// <summary>
		/// BeginInvoke queues delayedEndSort to run after the grid finishes its current processing.
		/// If no window handle exists yet, no sort notification is sent.
		/// </summary>
		private void columnView_EndSorting(object sender, EventArgs e)
		{
			ColumnView columnView = sender as ColumnView;
			if (columnView == null)
				return;

			// Delayed initialization to let DevEx processs before we process the data
			if (this.IsHandleCreated)
			{
				this.BeginInvoke(new delayedEndSortDelegate(this.delayedEndSort), columnView);
			}
		}

		/// <summary>
		/// When the new criteria match the last ones sent (compared with SequenceEqual), nothing
		/// happens. Otherwise they are stored and ServerSortCriteriaNotify runs, so repeated sorts
		/// that leave the server criteria unchanged do not notify again.
		/// </summary>
		private void delayedEndSort(ColumnView columnView)
		{
			bool deliverSortNotification = false;
			var currentSortData = this.CurrentServerSortCriteria(columnView.SortInfo);

			if (this.m_lastServerSortData != null)
			{
				if (this.m_lastServerSortData.SequenceEqual(currentSortData))
					deliverSortNotification = true;
			}

			if (!deliverSortNotification)
			{
				this.m_lastServerSortData = currentSortData;
				this.ServerSortCriteriaNotify();
			}
		}

		/// <summary>
		/// Keeps the SortInfo order, group columns included, but only for columns whose field name
		/// has a non-calculated property definition in m_config.PropertyDefinitions. Example:
		/// [EntityWeight, Name asc, CalcField desc] gives just [Name ascending] when only Name has
		/// a stored definition. A sort that uses only such columns gives an empty list.
		/// </summary>
		private List<FRMWK.Currency.ColumnSortData> CurrentServerSortCriteria(GridColumnSortInfoCollection sortInfoCollection)
		{
			List<FRMWK.Currency.ColumnSortData> sortCriteria = new List<FRMWK.Currency.ColumnSortData>();
			foreach (GridColumnSortInfo sortInfo in sortInfoCollection)
			{
				if (sortInfo == null)
					continue;
				PROPERTY.PropertyDefinition propDef = null;
				this.m_config.PropertyDefinitions.TryGetValue(sortInfo.Column.FieldName, out propDef);
				if (propDef != null && !propDef.IsCalculated)
				{
					var sort = new FRMWK.Currency.ColumnSortData(propDef, sortInfo.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending);
					sortCriteria.Add(sort);
				}
			}
			return sortCriteria;
		}

		/// <summary>
		/// Runs for each source row. A row is hidden only when it maps to an entity that the client
		/// handler rejects. Rows that are out of range or have no entity are left to the grid's
		/// normal filtering because Handled stays false.
		/// </summary>
		private void columnView_CustomRowFilter(object sender, RowFilterEventArgs e)
		{
			if (OptionsCustomizations.CanDisplayEntityHandler == null)
				return;

			if (e.ListSourceRow < 0 || e.ListSourceRow >= this.m_dataTable.Rows.Count)
				return;

			DataRow dataRow = this.m_dataTable.Rows[e.ListSourceRow];
			if (dataRow != null && this.m_rowToEntities.ContainsKey(dataRow))
			{
				ENTITY.IEntity entity = this.m_rowToEntities[dataRow];
				if (!OptionsCustomizations.CanDisplayEntityHandler(entity))
				{
					e.Visible = false;
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Only a left double-click on a data row (grid view) or a card (layout view) counts. If
		/// the navigation model can navigate to the entity, it drills down; otherwise
		/// EntityDoubleClick is raised. The event is marked Handled whenever an entity was found,
		/// even if neither action ran.
		/// </summary>
		private void gridControl_DoubleClick(object sender, EventArgs e)
		{
			LayoutView layoutView = this.gridControl.MainView as LayoutView;
			GridView gridView = this.gridControl.MainView as GridView;
			if (layoutView == null && gridView == null)
				return;

			DXMouseEventArgs mouseEventArgs = e as DXMouseEventArgs;
			if (mouseEventArgs == null)
				return;

			DataRow focusedDataRow = null;
			if (mouseEventArgs.Button == MouseButtons.Left)
			{
				if (gridView != null)
				{
					gridView.GetViewInfo();
					GridHitInfo hit = gridView.CalcHitInfo(mouseEventArgs.X, mouseEventArgs.Y);
					if (hit.InRow && !gridView.IsGroupRow(hit.RowHandle))
						focusedDataRow = gridView.GetDataRow(hit.RowHandle);
				}
				else if (layoutView != null)
				{
					LayoutViewHitInfo hit = layoutView.CalcHitInfo(mouseEventArgs.X, mouseEventArgs.Y);
					if (hit.InCard)
						focusedDataRow = layoutView.GetDataRow(hit.RowHandle);
				}
				if (focusedDataRow != null && this.m_rowToEntities.ContainsKey(focusedDataRow))
				{
					ENTITY.IEntity entity = this.m_rowToEntities[focusedDataRow];
					if (m_navModel.CanNavigate(entity))
					{
						m_navModel.Navigate(entity, FRMWK.Currency.NavigationContext.DrillDown);
					}
					else if (this.EntityDoubleClick != null)
					{
						this.EntityDoubleClick(this, new FRMWK.Currency.EntityEventArgs(entity));
					}
					mouseEventArgs.Handled = true;
				}
			}
		}

		/// <summary>
		/// The start point is recorded only when a drag source is configured; MouseMove measures
		/// drag distance from it.
		/// </summary>
		private void gridControl_MouseDown(object sender, MouseEventArgs e)
		{
			this.gridControl.Focus();

			// see if this was a mouse down for a drag and drop, if so start tracking
			if (OptionsDragDrop.DragSource != null)
			{
				this.m_mouseDownPoint = new Point(e.X, e.Y);
			}
		}

		private void gridControl_MouseUp(object sender, MouseEventArgs e)
		{
			if (OptionsDragDrop.DragSource != null)
			{
				this.m_mouseDownPoint = null;
			}
		}

		/// <summary>
		/// Hit-testing is costly, so it runs only while Ctrl is held or a drag has started. A drag
		/// starts once the button is held and the pointer has moved from m_mouseDownPoint by more
		/// than SystemInformation.DragSize on either axis. Example: with a DragSize width of 4, a
		/// press at (10,10) and a move to (15,11) gives |5| &gt; 4, so it is a drag.
		/// </summary>
		private void gridControl_MouseMove(object sender, MouseEventArgs e)
		{
			// If cell is clickable, underline it. Since doing this in real-time can cause
			// alot of overhead try to check the trivial cases first.
			bool controlPressed = (Control.ModifierKeys & Keys.Control) == Keys.Control;
			bool dragDropMovement = false;
			if (OptionsDragDrop.DragSource != null && e.Button != 0 && this.m_mouseDownPoint != null)
			{
				if (Math.Abs(e.X - m_mouseDownPoint.Value.X) > SystemInformation.DragSize.Width || Math.Abs(e.Y - m_mouseDownPoint.Value.Y) > SystemInformation.DragSize.Height)
				{
					dragDropMovement = true;
				}
			}

			// Clears a hand cursor left from an earlier Ctrl hover.
			if (!controlPressed && !dragDropMovement)
			{
				if (gridControl.Cursor == Cursors.Hand)
					gridControl.Cursor = Cursors.Default;
				return;
			}

			DXMouseEventArgs mouseEventArgs = e as DXMouseEventArgs;
			if (mouseEventArgs == null)
				return;

			ENTITY.IEntity entity;
			PROPERTY.PropertyDefinition propDef;
			object cellValue;
			// Nothing is done when the pointer is not over an entity.
			if (!this.calcEntityAndPropDefFromMousePosition(new Point(mouseEventArgs.X, mouseEventArgs.Y), out entity, out propDef, out cellValue))
				return;

			// Show clickable cells
			if (propDef != null)
			{
				if (controlPressed)
				{
					// The hot-cell handler is looked up by the property's SystemName; the cursor
					// becomes a hand only if that handler reports the cell as hot.
					INTERFACE.IHotCellHandler hotCellHandler = OptionsCustomizations.GetHotCellHandler(propDef.SystemName);
					if (hotCellHandler != null && hotCellHandler.IsHotCell(entity, propDef, cellValue))
						gridControl.Cursor = Cursors.Hand;
					else
						gridControl.Cursor = Cursors.Default;
				}

				//Drag and Drop payload
				if (dragDropMovement)
				{
					// The client's DragSource callback builds the payload and the allowed effects
					// for the entity and cell under the pointer.
					FRMWK.Currency.DragDropSourceArgs dragArgs = OptionsDragDrop.DragSource(entity, propDef, cellValue);
					this.gridControl.DoDragDrop(dragArgs.DragDropData, dragArgs.DragDropAllowedEffects);
				}
			}
		}

		/// <summary>
		/// Drag coordinates arrive in screen space and are converted to grid-client space. The
		/// client callback runs on every DragOver, and the result of the entity lookup is ignored,
		/// so the callback gets whatever the lookup produced when the pointer is not over a row.
		/// </summary>
		private void gridControl_DragOver(object sender, DragEventArgs e)
		{
			Point mousePosition = this.gridControl.PointToClient(new Point(e.X, e.Y));

			// Give the client another chance to change the drag/drop behavior
			if (OptionsDragDrop.DragOverEvent != null)
			{
				ENTITY.IEntity entity;
				PROPERTY.PropertyDefinition propDef;
				object cellValue;
				this.calcEntityAndPropDefFromMousePosition(mousePosition, out entity, out propDef, out cellValue);
				OptionsDragDrop.DragOverEvent(entity, propDef, cellValue, e);
			}

			// Add support for scrolling the view while dragging data around. This is only possible with certain views
			GridView gridView = null;
			LayoutView layoutView = null;
			// Detail layout scrolls by TopRowIndex; the list layout and every thumbnail layout
			// scroll by VisibleRecordIndex.
			if (this.CurrentLayout == m_detailLayout)
			{
				gridView = this.detailGridView;
			}
			else if (this.CurrentLayout == m_listLayout)
			{
				layoutView = this.listView;
			}
			else
			{
				layoutView = this.thumbnailView;
			}

			// If we are near the top of the scrollable bounds, scroll up by 1 row
			if (mousePosition.Y < 22)
			{
				if (gridView != null) gridView.TopRowIndex--;
				if (layoutView != null) layoutView.VisibleRecordIndex--;
			}

			// If we are near the bottom of the scrollable bounds, scroll down by 1 row
			else if (mousePosition.Y > gridControl.Height - 11)
			{
				if (gridView != null) gridView.TopRowIndex++;
				if (layoutView != null) layoutView.VisibleRecordIndex++;
			}
		}

		/// <summary>
		/// Converts the screen point to client space, looks up the entity and cell under it, and
		/// passes them to the client's DragEnterEvent.
		/// </summary>
		private void gridControl_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (OptionsDragDrop.DragEnterEvent != null)
			{
				Point mousePosition = this.gridControl.PointToClient(new Point(e.X, e.Y));
				ENTITY.IEntity entity;
				PROPERTY.PropertyDefinition propDef;
				object cellValue;
				this.calcEntityAndPropDefFromMousePosition(mousePosition, out entity, out propDef, out cellValue);
				OptionsDragDrop.DragEnterEvent(entity, propDef, cellValue, e);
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
		/// Resolves the drop target the same way as DragEnter, so the client's DragDropEvent gets
		/// the entity and cell under the pointer.
		/// </summary>
		private void gridControl_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (OptionsDragDrop.DragDropEvent != null)
			{
				Point mousePosition = this.gridControl.PointToClient(new Point(e.X, e.Y));
				ENTITY.IEntity entity;
				PROPERTY.PropertyDefinition propDef;
				object cellValue;
				this.calcEntityAndPropDefFromMousePosition(mousePosition, out entity, out propDef, out cellValue);
				OptionsDragDrop.DragDropEvent(entity, propDef, cellValue, e);
			}
		}

		/// <summary>
		/// On Return, when a delayed unlock is pending, the timer is cancelled and the selection
		/// unlocked at once, so the key acts on the current selection. The key is always passed on
		/// to the base class.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message m, Keys keyData)
		{
			if (m.Msg == VaultBrowserControl.m_maxThumbnailSize && keyData == Keys.Return)
			{
				if (this.m_delayedUnlockSelection != null)
				{
					this.m_delayedUnlockSelection.CancelDelayedInvoke();
					this.UnlockSelection();
				}
			}

			return base.ProcessCmdKey(ref m, keyData);
		}

		/// <summary>
		/// OnKeyDown goes first so subscribers of this control can handle the key; if they set
		/// Handled, the grid-specific handling is skipped.
		/// </summary>
		private void gridControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.OnKeyDown(e);
			if (e.Handled)
				return;

			ColumnView columnView = this.gridControl.MainView as ColumnView;
			if (columnView == null)
				return;

			//Without ProcessCmdKey or PreviewKeyDown overridden, backspace won't be received unless control does not have any focus
			if (e.KeyCode == Keys.Back)
			{
				m_navModel.MoveBack();
			}
			else if (e.KeyCode == Keys.Return && !this.isGroupRow(columnView, columnView.FocusedRowHandle))
			{
				DataRow focusedDataRow = columnView.GetFocusedDataRow();
				if (focusedDataRow != null && this.m_rowToEntities.ContainsKey(focusedDataRow))
				{
					ENTITY.IEntity entity = this.m_rowToEntities[focusedDataRow];
					if (m_navModel.CanNavigate(entity))
					{
						m_navModel.Navigate(entity, FRMWK.Currency.NavigationContext.DrillDown);
					}
					e.Handled = true;
				}
			}
			else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down
				|| e.KeyCode == Keys.Left || e.KeyCode == Keys.Right
				|| e.KeyCode == Keys.Next || e.KeyCode == Keys.Prior)
			{
				// Moving with arrow or page keys ends incremental search. Checking the lock count
				// means repeated presses do not stack locks.
				this.m_searchString = "";
				if (this.m_selectionLockCount == 0)
				{
					this.LockSelection();
				}
			}
			else if (e.KeyCode == Keys.F5)
			{
				m_navModel.Reload();
			}
		}

		private void gridControl_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down
				|| e.KeyCode == Keys.Left || e.KeyCode == Keys.Right
				|| e.KeyCode == Keys.Next || e.KeyCode == Keys.Prior)
			{
				// One DelayedExecutionManager is created on first use and reused. Each release of
				// a movement key calls DelayedInvoke(500) to unlock the selection later.
				if (this.m_delayedUnlockSelection == null)
				{
					this.m_delayedUnlockSelection = new FRMWK.Internal.DelayedExecutionManager(this, this.UnlockSelection, null);
				}
				this.m_delayedUnlockSelection.DelayedInvoke(500);
			}
		}

		/// <summary>
		/// Incremental find by name. It does nothing without a name property, and control
		/// characters such as backspace are ignored. A key typed within 1.5 seconds of the last one
		/// extends the prefix; otherwise the search starts over. Example: "a" then "b" 0.4 seconds
		/// later searches for names like 'ab*'.
		/// </summary>
		private void gridControl_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (string.IsNullOrEmpty(this.m_config.NamePropertyId))
				return;

			// force incremental find to be constrained to certain characters
			char charValue = e.KeyChar;
			if (char.IsControl(charValue))
				return;

			if (DateTime.Now.AddSeconds(-1.5) > this.m_searchLastUpdated)
				this.m_searchString = "";
			this.m_searchString += charValue;
			this.m_searchLastUpdated = DateTime.Now;

			e.Handled = true;

			// find match
			string sortExp = String.Format("{0} ASC, {1} ASC", EntityWeightFieldName, this.m_config.NamePropertyId);
			string searchExp = String.Format("{0} like '{1}*'", this.m_config.NamePropertyId, escapeLikeValue(this.m_searchString));
			var rowList = m_dataTable.Select(searchExp, sortExp);

			if (rowList.Length > 0)
			{
				// The lookup expects every m_dataTable row to have an entry in m_rowToEntities.
				// With no match, the typed prefix is kept and the key stays handled.
				ENTITY.IEntity entity = this.m_rowToEntities[rowList[0]];
				this.selectEntity(entity);
				return;
			}

		}

		/// <summary>
		/// Makes typed text literal inside a DataTable LIKE pattern: the wildcards *, % and
		/// brackets are each wrapped in brackets, and a single quote is doubled so the quoted
		/// literal does not end early. Example: a*b'c becomes a[*]b''c.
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

		/// <summary>
		/// Hit-tests against the detail grid view only.
		/// </summary>
		private void toolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			GridHitInfo gridHitInfo = detailGridView.CalcHitInfo(e.ControlMousePosition);
			if (gridHitInfo == null)
				return;

			// Support for client-defined text per cell
			if (gridHitInfo.InRowCell)
			{
				// The client's default text can be replaced by the hot-cell handler registered for
				// the column's field name, but only when the cell under the pointer is hot. A null
				// result shows no tooltip.
				string toolTipText = this.getToolTip(gridHitInfo.Column, gridHitInfo.RowHandle);

				// Support for client-defined tool tip text per HotCell
				INTERFACE.IHotCellHandler hotCellHandler = OptionsCustomizations.GetHotCellHandler(gridHitInfo.Column.FieldName);
				ENTITY.IEntity entity;
				PROPERTY.PropertyDefinition propDef;
				object cellValue;
				if (hotCellHandler != null && this.calcEntityAndPropDefFromMousePosition(e.ControlMousePosition, out entity, out propDef, out cellValue)
					&& hotCellHandler.IsHotCell(entity, propDef, cellValue))
				{
					toolTipText = hotCellHandler.GetHotCellToolTip(entity, propDef, cellValue, toolTipText);
				}

				if (toolTipText != null)
				{
					e.Info = new ToolTipControlInfo(new CellToolTipInfo(gridHitInfo.RowHandle, gridHitInfo.Column, "Text"), toolTipText);
				}
			}

			// Support for Column where captions are too wide, so they are not shown
			else if (gridHitInfo.InColumn)
			{
				// A header whose caption is hidden shows its caption as a tooltip instead.
				if (!gridHitInfo.Column.OptionsColumn.ShowCaption)
				{
					e.Info = new ToolTipControlInfo(new CellToolTipInfo(gridHitInfo.RowHandle, gridHitInfo.Column, "Text"), gridHitInfo.Column.Caption);
				}
			}
		}

		/// <summary>
		/// Scrolling the detail view loads thumbnails for the rows now visible and may request more
		/// content.
		/// </summary>
		private void detailGridView_TopRowChanged(object sender, EventArgs e)
		{
			this.loadVisibleThumbnails();
			this.loadMoreContent();
		}

		private void detailGridView_RowCountChanged(object sender, EventArgs e)
		{
			this.loadVisibleThumbnails();
		}

		private void thumbnailView_VisibleRecordIndexChanged(object sender, LayoutViewVisibleRecordIndexChangedEventArgs e)
		{
			this.loadVisibleThumbnails();
			this.loadMoreContent();
		}

		/// <summary>
		/// The list view shows no thumbnails, so scrolling only requests more content.
		/// </summary>
		private void listView_VisibleRecordIndexChanged(object sender, LayoutViewVisibleRecordIndexChangedEventArgs e)
		{
			this.loadMoreContent();
		}

		private void gridControl_Resize(object sender, EventArgs e)
		{
			loadVisibleThumbnails();
		}

		private void FindButton_Click(object sender, EventArgs e)
		{
			VDF.Forms.Library.ApplicationConfiguration.CustomLogger?.RecordCommand("CopyDesign.FindPanel.Find");
		}

		/// <summary>
		/// The find panel can appear after the grid is created, so this is rechecked on each
		/// layout. Removing the handler before adding it keeps exactly one subscription, however
		/// many times Layout runs.
		/// </summary>
		private void gridControl_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			if (sender is GridControl control)
			{
				// Enhanced product search input is triggered off of the 'Find' button
				if (control.Controls.OfType<DevExpress.XtraGrid.Controls.FindControl>().FirstOrDefault() is DevExpress.XtraGrid.Controls.FindControl findControl)
				{
					findControl.FindButton.Click -= FindButton_Click;
					findControl.FindButton.Click += FindButton_Click;
				}
			}
		}

		public IEnumerable<JALRANIX.Controls.GridLayout> AvailableLayouts { get; private set; }

		/// <summary>
		/// The getter picks the layout from the active view. For thumbnails, it uses the column
		/// width divided by the DPI scale. Example at scale 2.0: a width of 240 gives 120, which is
		/// over 112, so Large; 160 gives 80, so Medium; 140 gives 70, so Small.
		/// </summary>
		public JALRANIX.Controls.GridLayout CurrentLayout
		{
			get
			{
				if (this.gridControl.MainView == this.detailGridView)
					return this.m_detailLayout;

				if (this.gridControl.MainView == this.listView)
					return this.m_listLayout;

				if (this.layoutViewField_thumbnailViewThumbnailColumn.Size.Width / JALRANIX.Internal.WindowUtilities.GetDpiScale() > 112)
					return this.m_largeThumbnailLayout;
				if (this.layoutViewField_thumbnailViewThumbnailColumn.Size.Width / JALRANIX.Internal.WindowUtilities.GetDpiScale() > 72)
					return this.m_mediumThumbnailLayout;
				return this.m_smallThumbnailLayout;
			}
			set
			{
				if (value != null)
				{
					// The layout's Tag must hold a ViewStyle, because it is cast straight to one.
					// A null value is ignored.
					this.OptionsBehavior.View = (VaultBrowserControl.BehaviorOptions.ViewStyle)value.Tag;
				}
			}
		}

		public bool SupportsRefresh => true;

		/// <summary>
		/// Reloads content through the navigation model rather than only repainting.
		/// </summary>
		public void Refresh()
		{
			m_navModel.Reload();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The data source is detached before m_dataTable is disposed, so the grid no
				// longer points at a disposed table.
				this.SetDataSource(null, null);

				this.m_dataTable.Dispose();
				if (this.m_delayedUnlockSelection != null)
				{
					this.m_delayedUnlockSelection.Dispose();
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
