using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.DataBinding;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using DevExpress.XtraGrid.Views.WinExplorer;
using DevExpress.XtraLayout;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
	/// <summary>
	/// Custom Vault Browser control
	/// </summary>
	public partial class ClassicVaultBrowserControl : System.Windows.Forms.UserControl, Autodesk.DataManagement.Client.Framework.Forms.Controls.IGridCustomizationProvider, ICopyDesignMainViewHandler
	{
		internal void EnableDropTarget()
		{
			// The flag keeps the handlers from being attached twice, which would make each drag
			// event run twice.
			if (!AllowDrop)
			{
				AllowDrop = true;
				DragOver += gridControl_DragOver;
				DragEnter += gridControl_DragEnter;
				DragLeave += gridControl_DragLeave;
				DragDrop += gridControl_DragDrop;
			}
		}

		internal void DisableDropTarget()
		{
			// Handlers are removed only if they were added, matching EnableDropTarget.
			if (AllowDrop)
			{
				AllowDrop = false;
				DragOver -= gridControl_DragOver;
				DragEnter -= gridControl_DragEnter;
				DragLeave -= gridControl_DragLeave;
				DragDrop -= gridControl_DragDrop;
			}
		}

		#region Loading and Filling of the grid

		/// <summary>
		/// Load thumbnails for any rows that are currently visible on the screen but don't have a thumbnail loaded.
		/// </summary>
		private void loadVisibleThumbnails()
		{
			// Thumbnails need both the property id and its definition. If either is missing,
			// nothing is requested.
			if (m_config == null || 
				string.IsNullOrEmpty(m_config.ThumbnailPropertyId) ||
				m_config.ThumbnailProperty == null )
			{
				return;
			}

			List<IEntity> thumbnailsToGet = new List<IEntity>();
			if (this.gridControl.MainView == detailGridView)
			{
				var thumbnailColumn = this.detailGridView.Columns.ColumnByFieldName(m_config.ThumbnailPropertyId);
				// Thumbnails are fetched only when the thumbnail column is shown. A missing column
				// gives null, which is not among the visible columns, so the method also returns
				// here.
				if (!this.detailGridView.VisibleColumns.Contains(thumbnailColumn))
				{
					//If the thumbnail column isn't visible, don't get any thumbnails
					return;
				}

				GridViewInfo viewInfo = this.detailGridView.GetViewInfo() as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo;
				if (viewInfo == null)
					return;
				int numRows = viewInfo.RowsInfo.Count;
				int topRowIndex = this.detailGridView.TopRowIndex;
				// Visible indices run from the top row up to, but not including, top plus the
				// number of drawn rows.
				int bottomRowIndex = topRowIndex + numRows;
				for (int visibleRowIndex = topRowIndex; visibleRowIndex < bottomRowIndex; ++visibleRowIndex)
				{
					int rowHandle = this.detailGridView.GetVisibleRowHandle(visibleRowIndex);
					if (this.detailGridView.IsGroupRow(rowHandle))
						continue;
					// DBNull means no thumbnail has been loaded yet. Any other value, even an
					// empty one, counts as loaded.
					if (this.detailGridView.GetRowCellValue(rowHandle, thumbnailColumn) != DBNull.Value)
						continue;
					DataRow row = this.detailGridView.GetDataRow(rowHandle);
					IEntity entity = null;
					// The entity is marked as pending before it is fetched, so scrolling again
					// before the values arrive does not ask for the same thumbnail twice.
					if (m_rowToEntities.TryGetValue(row, out entity) && !m_pendingThumbnails.Contains(entity))
					{
						thumbnailsToGet.Add(entity);
						m_pendingThumbnails.Add(entity);
					}
				}

				PropertyDefinition[] propDefs = new PropertyDefinition[] { m_config.ThumbnailProperty };
				getPropertyValues(thumbnailsToGet, propDefs, CancellationToken.None);
			}
			else
			{
				if (this.IsHandleCreated == true)
				{ 
					// In card views the visible cards are read on a later message, after the view
					// has finished its layout. A control without a handle cannot post the call, so
					// nothing is fetched.
					this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
					{
						var viewInfo = this.thumbnailView.GetViewInfo() as DevExpress.XtraGrid.Views.Layout.ViewInfo.LayoutViewInfo;
						foreach (var card in viewInfo.VisibleCards)
						{
							if (this.thumbnailView.GetRowCellValue(card.RowHandle, this.thumbnailViewThumbnailColumn) != DBNull.Value)
								continue;
							DataRow row = this.thumbnailView.GetDataRow(card.RowHandle);
							IEntity entity = null;
							if (m_rowToEntities.TryGetValue(row, out entity) && !m_pendingThumbnails.Contains(entity))
							{
								m_pendingThumbnails.Add(entity);
								thumbnailsToGet.Add(entity);
							}
						}
						PropertyDefinition[] propDefs = new PropertyDefinition[] { m_config.ThumbnailProperty };
						getPropertyValues(thumbnailsToGet, propDefs, CancellationToken.None);
					}));
				}
			}
		}
		#endregion

		/// <summary>
		/// Determines if there is more content to get and loads it if necessary.
		/// </summary>
		private void loadMoreContent()
		{
			// Don't lazy load when the grid is empty. Otherwise, the main screen would load
			// the pages over and over again when a folder is empty.
			if (this.gridControl.MainView.RowCount == 0)
				return;

			var progressiveModel = m_navModel as IProgressiveLoadingVaultNavigationModel;
			if (progressiveModel == null || progressiveModel.CanLoadMoreContent == false)
				return;

			int scrollPercent;
			if (gridControl.MainView == detailGridView)
			{
				var viewInfo = this.detailGridView.GetViewInfo() as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo;
				if (viewInfo == null)
					return;
				int numRows = viewInfo.RowsInfo.Count;
				// Percent of rows scrolled through, counting the last visible row. Example: top
				// row 80, 20 rows on screen, 120 rows loaded gives (80 + 20) * 100 / 120 = 83.
				// RowCount is never zero here because the method returns early on an empty view.
				scrollPercent = ((detailGridView.TopRowIndex + numRows) * 100) / detailGridView.RowCount;
			}
			else
			{
				var view = this.gridControl.MainView as LayoutView;
				var viewInfo = view.GetViewInfo() as DevExpress.XtraGrid.Views.Layout.ViewInfo.LayoutViewInfo;
				if (viewInfo == null)
					return;
				int numVisibleRows = viewInfo.VisibleCards.Count;
				// Same measure for card views: first visible record plus the number of visible
				// cards, as a share of all rows.
				scrollPercent = ((view.VisibleRecordIndex + numVisibleRows) * 100) / view.RowCount;
			}

			// Only pages in more content once the visible part has passed the threshold, so a user
			// near the top does not trigger another server fetch.
			if (scrollPercent > LoadMoreContentScrollPercentage)
				progressiveModel.LoadMoreContent();
		}
		#region Mouse Hot Cell Handling

		/// <summary>
		/// Entities and PropDefs are read out of the grid's data row.
		/// </summary>
		/// <param name="position"></param>
		/// <param name="entity"></param>
		/// <param name="propDef"></param>
		/// <returns></returns>
		private bool calcEntityAndPropDefFromMousePosition(Point position, out IEntity entity, out PropertyDefinition propDef, out object cellValue)
		{
			entity = null;
			propDef = null;
			cellValue = null;
			var view = this.gridControl.MainView as ColumnView;
			if (view == null)
				return false;

			var gridView = view as GridView;
			var layoutView = view as LayoutView;
			GridColumn column = null;
			DataRow row = null;
			if (gridView != null)
			{
				var viewInfo = gridView.GetViewInfo() as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo;
				var hitInfo = gridView.CalcHitInfo(position.X, position.Y);
				if (hitInfo.InRow && !gridView.IsGroupRow(hitInfo.RowHandle))
				{
					row = view.GetDataRow(hitInfo.RowHandle);
					column = hitInfo.Column;
				}
			}
			else if (layoutView != null)
			{
				var hitInfo = layoutView.CalcHitInfo(position.X, position.Y);
				if (hitInfo.InCard)
				{
					row = layoutView.GetDataRow(hitInfo.RowHandle);
					column = hitInfo.Column;
				}
			}

			// A hit counts only when the row maps to an entity and a column was hit. Cells in
			// group rows and in card whitespace are left out.
			if (row != null && m_rowToEntities.TryGetValue(row, out entity) && column != null)
			{
				// There may not be any property definition, for example in folder view
				// we don't usually show a physical file size
				if (m_config.PropertyDefinitions.TryGetValue(column.FieldName, out propDef))
				{
					cellValue = row[column.FieldName];
					// Empty cells are passed on as null rather than DBNull, so hot cell handlers
					// only need to check for null.
					if (cellValue is DBNull)
						cellValue = null;
					return true;
				}
			}

			return false;
		}

		private void LockSelection()
		{
			var columnView = this.gridControl.MainView as ColumnView;
			if (columnView == null)
				return;
			// Each LockSelection must be paired with one UnlockSelection; the count lets locks
			// nest.
			++m_selectionLockCount;
			columnView.BeginSelection();
		}
		private void UnlockSelection()
		{
			// Unlocks that have no matching lock are ignored, which keeps the count from going
			// below zero.
			if (m_selectionLockCount > 0)
			{
				var columnView = this.gridControl.MainView as ColumnView;
				if (columnView == null)
					return;
				--m_selectionLockCount;
				if (m_pendingFocusChange != int.MinValue)
				{
					// Replays the focus change that was held back while selection was locked. The
					// old handle is int.MinValue because the earlier focus is not known at this
					// point.
					// int.MinValue marks "no pending focus change"; reset it so the same change is
					// not replayed on the next unlock.
					var pendingFocusChange = m_pendingFocusChange;
					m_pendingFocusChange = int.MinValue;
					columnView_FocusedRowChanged(columnView, new FocusedRowChangedEventArgs(int.MinValue, pendingFocusChange));
				}
				// EndSelection comes after the replay so the view finishes its batched selection
				// with the replayed focus already applied to the model.
				columnView.EndSelection();
			}
		}
		private bool isHotCellClick(DXMouseEventArgs dxArgs, out IHotCellHandler hotCellHandler, out IEntity entity, out PropertyDefinition propDef, out object cellValue)
		{
			hotCellHandler = null;
			entity = null;
			propDef = null;
			cellValue = null;

			// A hot cell click needs the left button with Ctrl held down. Any other click is
			// handled as a normal grid click.
			if (dxArgs.Button != MouseButtons.Left || (Control.ModifierKeys & Keys.Control) != Keys.Control)
				return false;

			if (!calcEntityAndPropDefFromMousePosition(new Point(dxArgs.X, dxArgs.Y), out entity, out propDef, out cellValue))
				return false;

			if (propDef != null)
			{
				hotCellHandler = OptionsCustomizations.GetHotCellHandler(propDef.SystemName);
				if (hotCellHandler != null && hotCellHandler.IsHotCell(entity, propDef, cellValue))
					return true;
			}
			return false;
		}
		#endregion //Mouse and Hot Cell Handling

		private void focusedEntityChanged(IEntity focusedEntity, int focusedRowHandle)
		{
			// While selection is locked, the model is not told. Only the latest row handle is
			// kept, and UnlockSelection applies it.
			if (m_selectionLockCount <= 0)
			{
				if (m_navModel == null)
					return;
				m_navModel.SetFocusedContent(this, focusedEntity);
				// In single-select mode, focus and selection are the same thing, so the selection
				// is pushed as well. No focused entity gives an empty selection.
				if (false == OptionsBehavior.MultiSelect)
				{
					List<IEntity> selectMe = new List<IEntity>();
					if (focusedEntity != null)
						selectMe.Add(focusedEntity);
					m_navModel.SetSelectedContent(this, selectMe);
				}
			}
			else
			{
				m_pendingFocusChange = focusedRowHandle;
			}
		}

		#region ConfigureFromVaultBrowserBehavior

		private void VaultBrowserControl_Load(object sender, EventArgs e)
		{
			// Layouts must be initialized so that we can do fixups that must happen
			// after the view is displayed. We don't finalize the list of layouts, 
			// however, until we configure the view when the data node is set.
			var layouts = new List<Autodesk.DataManagement.Client.Framework.Forms.Controls.GridLayout>();
			if (OptionsBehavior.AvailableViews.Contains(ClassicVaultBrowserControl.BehaviorOptions.ViewStyle.DetailView))
			{
				m_detailLayout = new Autodesk.DataManagement.Client.Framework.Forms.Controls.GridLayout(Resource.DetailViewName,
					ClassicVaultBrowserControl.BehaviorOptions.ViewStyle.DetailView);
				layouts.Add(m_detailLayout);
			}
			if (OptionsBehavior.AvailableViews.Contains(ClassicVaultBrowserControl.BehaviorOptions.ViewStyle.ListView))
			{
				m_listLayout = new Autodesk.DataManagement.Client.Framework.Forms.Controls.GridLayout(Resource.ListViewName, 
					ClassicVaultBrowserControl.BehaviorOptions.ViewStyle.ListView);
				layouts.Add(m_listLayout);
			}
			if (OptionsBehavior.AvailableViews.Contains(ClassicVaultBrowserControl.BehaviorOptions.ViewStyle.SmallThumbnailView))
			{
				m_smallThumbnailLayout = new Autodesk.DataManagement.Client.Framework.Forms.Controls.GridLayout(Resource.SmallThumbnailViewName, 
					ClassicVaultBrowserControl.BehaviorOptions.ViewStyle.SmallThumbnailView);
				layouts.Add(m_smallThumbnailLayout);
			}
			if (OptionsBehavior.AvailableViews.Contains(ClassicVaultBrowserControl.BehaviorOptions.ViewStyle.MediumThumbnailView))
			{
				m_mediumThumbnailLayout = new Autodesk.DataManagement.Client.Framework.Forms.Controls.GridLayout(Resource.MediumThumbnailViewName, 
					ClassicVaultBrowserControl.BehaviorOptions.ViewStyle.MediumThumbnailView);
				layouts.Add(m_mediumThumbnailLayout);
			}
			if (OptionsBehavior.AvailableViews.Contains(ClassicVaultBrowserControl.BehaviorOptions.ViewStyle.LargeThumbnailView))
			{
				m_largeThumbnailLayout = new Autodesk.DataManagement.Client.Framework.Forms.Controls.GridLayout(Resource.LargeThumbnailViewName, 
					ClassicVaultBrowserControl.BehaviorOptions.ViewStyle.LargeThumbnailView);
				layouts.Add(m_largeThumbnailLayout);
			}
			AvailableLayouts = layouts;

			// The field heights are set on a later message, after the control has loaded. The text
			// height is the font height plus 4 scaled pixels, so the name and icon fields in list
			// view stay one line tall.
			this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
			{
				int textHeight = (int)this.gridControl.Font.GetHeight() + 
					Autodesk.DataManagement.Client.Framework.Forms.Internal.WindowUtilities.ScaleLength(4);

				this.listViewNameColumn.LayoutViewField.MaxSize = new Size(this.listViewNameColumn.LayoutViewField.MaxSize.Width, textHeight);
				this.listViewNameColumn.LayoutViewField.MinSize = new Size(this.listViewNameColumn.LayoutViewField.MinSize.Width, textHeight);
				this.listViewNameColumn.LayoutViewField.Height = textHeight;

				this.listViewIconColumn.LayoutViewField.MaxSize = new Size(this.listViewIconColumn.LayoutViewField.MaxSize.Width, textHeight);
				this.listViewIconColumn.LayoutViewField.MinSize = new Size(this.listViewIconColumn.LayoutViewField.MinSize.Width, textHeight);
				this.listViewIconColumn.LayoutViewField.Height = textHeight;
			}));
		}

		private void customizationAdapter_ShowContextMenu(object sender, Autodesk.DataManagement.Client.Framework.Forms.Internal.GridCustomizationAdapter.ShowContextMenuAdapterArgs e)
		{
			// If no one subscribed, then don't handle.
			if (this.GetContextMenu == null)
			{
				e.Handled = false;
				return;
			}
			var columnView = this.gridControl.MainView as ColumnView;
			if (columnView == null)
				return;

			IEntity clickedEntity = null;
			var selectedEntities = new List<IEntity>();
			foreach (var handle in e.SelectedRowHandles)
			{
				var row = columnView.GetDataRow(handle);
				IEntity entity;
				if (m_rowToEntities.TryGetValue(row, out entity))
					selectedEntities.Add(entity);
			}

			var args = new Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.GetContextMenuArgs(e.MouseLocation, e.InWhiteSpace);

			if (e.ClickedRowHandle >= 0)
			{
				var clickedRow = columnView.GetDataRow(e.ClickedRowHandle);
				if (m_rowToEntities.TryGetValue(clickedRow, out clickedEntity))
				{
					// Without override selections, right-clicking outside the selection replaces
					// the selection with the clicked row. This change stays after the menu closes.
					if (false == OptionsBehavior.AllowOverrideSelections)
					{
						if (!e.InSelectedRow)
						{
							columnView.ClearSelection();
							List<IEntity> toSelect = new List<IEntity>();
							toSelect.Add(clickedEntity);
							columnView.SelectRow(e.ClickedRowHandle);
							columnView.FocusedRowHandle = e.ClickedRowHandle;
							m_navModel.SetSelectedContent(this, toSelect);
							columnView.RefreshRow(e.ClickedRowHandle);
						}
					}
					else if (!e.InSelectedRow && !e.InWhiteSpace && e.Column != null)
					{
						//If we are allowed to have override selections,
						//Temporarily change the user's selection only for the duration of the context menu
						//and only for context menus which are bound to a specific column
						m_originalSelection = new List<IEntity>(m_navModel.SelectedContent);
						m_overrideRowHandle = e.ClickedRowHandle;
						List<IEntity> toSelect = new List<IEntity>();
						toSelect.Add(clickedEntity);
						m_navModel.SetSelectedContent(this, toSelect);
						columnView.RefreshRow(e.ClickedRowHandle);
					}
					else
					{
						// int.MinValue means no override is active, so closing the menu leaves the
						// selection alone.
						m_overrideRowHandle = int.MinValue;
					}
					
					// A null definition is passed if the column's field has no property definition in the config, for
					// example a column shown without one.
					PropertyDefinition propDef = null;
					if (e.Column != null)
						m_config.PropertyDefinitions.TryGetValue(e.Column.FieldName, out propDef);
					
					args.PropDef = propDef;
					args.ClickedEntity = clickedEntity;
					args.SelectedEntities = selectedEntities;
				}
			}

			args.MenuContents = e.MenuContents;
			GetContextMenu(this, args);
			e.Handled = args.Handled;
			e.ReplacementMenu = args.ReplacementMenu;
			// Closing the menu is what undoes a temporary override selection.
			e.MenuCloseUp = this.popupMenu_CloseUp;
		}

		private void popupMenu_CloseUp(object sender, System.EventArgs e)
		{
			if (m_overrideRowHandle != int.MinValue)
			{
				// The handle is cleared before the selection is put back, so a second CloseUp
				// cannot restore it again.
				int tmpOverrideRow = m_overrideRowHandle;
				m_overrideRowHandle = int.MinValue;
				m_navModel.SetSelectedContent(this, m_originalSelection);
				var columnView = this.gridControl.MainView as ColumnView;
				if (columnView != null)
				{
					columnView.RefreshRow(tmpOverrideRow);
				}
			}
		}

		#endregion //ConfigureFromVaultBrowserBehavior

		private void m_customizationAdapter_GridReset(object sender, EventArgs e)
		{
			// Rebuild the grid now that we know we can't restore our old layout.			
			configureDataSourcePostRestore();

			// Make the row compact again
			setRowHeight(-1);

			// Get any property definitions required now that things are visible that
			// weren't before
			List<PropertyDefinition> propDefs = new List<PropertyDefinition>();
			foreach (var col in getVisibleColumns())
			{
				// if there's a property def, the old layout didn't know about this column
				if (m_availablePropDefs.ContainsKey(col.FieldName) && !m_visibleColumns.Contains(col.FieldName))
					propDefs.Add(m_availablePropDefs[col.FieldName]);
			}
			// Runs after the comparison above, because resetting changes m_visibleColumns.
			resetVisibleColumns();
			if (propDefs.Count > 0)
				getPropertyValues(m_navModel.Content, propDefs, CancellationToken.None);
			FixColumns();

			if (AllowFocusColumnChanged != null)
				AllowFocusColumnChanged();
		}

		#region NavigationModel Event Handling

		private void navModel_ParentChanged(object sender, System.EventArgs e)
		{
			// The grid is cleared and marked as loading until ContentLoaded fills it with the new
			// parent's content.
			clear(false);
			m_loadingRows = true;
			this.gridControl.Invalidate();
		}

		private void navModel_ContentLoaded(object sender, System.EventArgs e)
		{
			loadGridFromNavigationModel(m_navModel.Content);
			m_loadingRows = false;
			this.gridControl.Invalidate();
		}

		private void navModel_FocusedContentChanged(object sender, Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.FocusChangedEventArgs e)
		{
			// This is us, return
			if (e.OriginatingControl == this || e.FocusedEntity == null)
				return;
			
			//If we can find this entity,
			if (m_entitiesToRow.ContainsKey(e.FocusedEntity))
			{
				// Just in case it was queued
				m_pendingSelectedEntities = null;
				selectEntity(e.FocusedEntity);
			}
			else
			{
				//Otherwise, queue the selection until we can find this entity.
				var selectedEntities = new List<IEntity>();
				selectedEntities.Add(e.FocusedEntity);
				m_pendingSelectedEntities = selectedEntities;
			}
		}

		private void SelectEntitiesInModel()
		{
			// If we've selected all of these inside the grid, let the model know.
			if (m_entitiesToSelect.Count > 0 && m_entitiesToSelect.All(x => m_entitiesToRow.ContainsKey(x)))
			{
				// A null origin means the model also raises the change back to this control.
				m_navModel.SetSelectedContent(null, m_entitiesToSelect);
				m_entitiesToSelect.Clear();
			}
		}

		private void navModel_SelectedContentChanged(object sender, Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.SelectionChangedEventArgs e)
		{
			// This is us, return
			if (e.OriginatingControl == this)
				return;

			if (e.SelectedEntities == null)
			{
				selectEntities(null, null, true);
				return;
			}

			bool haveEntities = false;
			foreach (var entity in e.SelectedEntities)
			{
				// The flag is set when at least one selected entity does not have a row yet.
				// Selection is then put off until more content arrives.
				if (m_entitiesToRow.ContainsKey(entity) == false)
				{
					haveEntities = true;
					break;
				}
			}

			// The query is parented and at least one entityid is here, or we might get another
			// content loaded event.
			var entitiesToSelect = new List<IEntity>(e.SelectedEntities);
			if (haveEntities)
			{
				// For this model the entities are collected into m_entitiesToSelect and passed on
				// through SelectEntitiesInModel. Other models store the list as a pending
				// selection.
				if (sender is CopyDesignFlatViewModel)
				{
					m_entitiesToSelect.Clear();
					m_entitiesToSelect.UnionWith(e.SelectedEntities);
				}
				else
					m_pendingSelectedEntities = entitiesToSelect;
			}
			else
			{
				// The first selected entity gets focus. An empty list gives no focus.
				IEntity focusedEntity = entitiesToSelect.Count > 0 ? entitiesToSelect[0] : null;
				selectEntities(focusedEntity, entitiesToSelect, true);
			}
		}

		private void navModel_ContentAdded(object sender, Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.EntitiesEventArgs e)
		{
			loadGridFromNavigationModel(e.Entities);
			this.gridControl.Invalidate();
		}

		private void navModel_ContentRemoved(object sender, Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.EntitiesEventArgs e)
		{
			// Both maps and the table are changed together under the lock. BeginDataUpdate and
			// EndDataUpdate make the view refresh only once for the whole batch.
			lock (this)
			{
				this.gridControl.MainView.BeginDataUpdate();
				foreach (IEntity toRemove in e.Entities)
				{
					DataRow row = null;
					if (m_entitiesToRow.TryGetValue(toRemove, out row))
						m_entitiesToRow.Remove(toRemove);

					if (row != null)
					{
						m_dataTable.Rows.Remove(row);
						m_rowToEntities.Remove(row);
					}
				}
				this.gridControl.MainView.EndDataUpdate();
			}
		}

		private void navModel_ContentUpdated(object sender, Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.EntitiesEventArgs e)
		{
			foreach (IEntity entity in e.Entities)
			{
				if (m_entitiesToRow.ContainsKey(entity))
				{
					//We may need to update the id on this row, and we do which is why it has this complicated implementation
					DataRow existingRow = m_entitiesToRow[entity];
					//remove the reference to the row
					m_entitiesToRow.Remove(entity);
					//add them back
					m_entitiesToRow[entity] = existingRow;
					m_rowToEntities[existingRow] = entity;

					if (m_config.ThumbnailProperty != null)
						existingRow[m_config.ThumbnailProperty.SystemName] = DBNull.Value;
				}
			}
			loadGridFromNavigationModel(e.Entities);
		}

		private void m_navModel_Exception(object sender, Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.ExceptionEventArgs e)
		{
			if (Exception != null)
				Exception(sender, e);
		}
		#endregion //NavigationModel Event Handling

		#region Hand Drawn ColumnPainter Handling

		/// <summary>
		/// We have to hand draw the header background for it to look right in Aero and Skins themes
		/// with respect to columns that have horizontal alignment.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void detailGridView_CustomDrawColumnHeader(object sender, DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventArgs e)
		{
			if (e.Column == null || e.Column.Tag as ColumnTagData == null)
				return;

			ColumnTagData tagData = e.Column.Tag as ColumnTagData;
			if (tagData != null && tagData.ColumnSetting != null && tagData.ColumnSetting.HeaderImage != null &&
				(e.Column.VisibleIndex != -1 || e.Column.GroupIndex >= 0))
			{
				e.Painter.DrawObject(e.Info);
				drawCenteredImage(e.Graphics, e.Bounds, tagData.ColumnSetting.HeaderImage, false);
				e.Handled = true;
			}
		}

		#endregion //Hand Drawn ColumnPainter Handling
	}
}
