/*
 * Keeps a Vault browser grid in step with its navigation model and handles the grid's user
 * interaction. Rows and entities are linked both ways through m_rowToEntities and m_entitiesToRow;
 * model events clear, load, add, remove and rekey rows through these maps, and selection or focus
 * coming from other controls is applied at once or parked until the matching rows exist.
 * Thumbnails are fetched lazily for on-screen rows only, with m_pendingThumbnails stopping repeat
 * requests, and more content is requested from a progressive-loading model once the user scrolls
 * past a set percentage of the rows. Mouse positions resolve to an entity, a property definition
 * and a cell value for Ctrl-click hot cells and for context menus. A context menu can swap in a
 * one-entity selection, which is restored when the menu closes. Focus changes are recorded while
 * selection is locked and replayed on unlock.
 */
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using static Autodesk.DataManagement.Client.Framework.Vault.Forms.Library;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
  public partial class VaultBrowserControl : XtraUserControl, IGridCustomizationProvider, ICopyDesignMainViewHandler
  {
    /// <summary>
    /// Requests the thumbnail property only for entities whose rows or cards are on screen and
    /// whose thumbnail cell is still DBNull. It returns early when there is no config or no
    /// thumbnail property.
    /// </summary>
    private void loadVisibleThumbnails()
    {
      if (m_config == null || string.IsNullOrEmpty(m_config.ThumbnailPropertyId) || m_config.ThumbnailProperty == null)
      {
        return;
      }
      var thumbnailsToGet = new List<IEntity>();
      if (gridControl.MainView == detailGridView)
      {
        var thumbCol = detailGridView.Columns.ColumnByFieldName(m_config.ThumbnailPropertyId);
        // In the detail view, thumbnails come from a column; if the user has hidden that column,
        // nothing is requested.
        if (!detailGridView.VisibleColumns.Contains(thumbCol))
        {
          //if the thumbnail column (tree view node image) isn't visible escape the process
          return;
        }
        var viewInfo = detailGridView.GetViewInfo() as GridViewInfo;
        if (viewInfo == null)
        {
          return;
        }
        // Example: TopRowIndex 20 with 15 RowsInfo entries scans visible indices 20 to 34. Group
        // rows among them are skipped below.
        var visibleRowCount = viewInfo.RowsInfo.Count;
        var topVisibleRow = detailGridView.TopRowIndex;
        var endVisibleRow = topVisibleRow + visibleRowCount;

        for (int i = topVisibleRow; i < endVisibleRow; ++i)
        {
          // Visible indices are turned into row handles, because the row-level calls below take
          // handles.
          var rowHandle = detailGridView.GetVisibleRowHandle(i);
          if (!detailGridView.IsGroupRow(rowHandle))
          {
            // The as-cast is non-null only while the cell holds DBNull, meaning no thumbnail has
            // been stored yet. Rows that already have an image are skipped.
            var dr = detailGridView.GetRowCellValue(rowHandle, thumbCol) as DBNull;
            if (dr != null)
            {
              var row = detailGridView.GetDataRow(rowHandle);
              IEntity e = null;
              // Entities with no mapped row, or already waiting on a request, are skipped. Adding
              // them to m_pendingThumbnails keeps later scroll calls from asking again.
              if (m_rowToEntities.TryGetValue(row, out e) &&
                  !m_pendingThumbnails.Contains(e))
              {
                thumbnailsToGet.Add(e);
                m_pendingThumbnails.Add(e);
              }
            }
          }
        }
        // All gathered entities go in one batched request with no cancellation.
        getPropertyValues(
            thumbnailsToGet,
            new[] { m_config.ThumbnailProperty },
            System.Threading.CancellationToken.None);
      }
      else if (IsHandleCreated)
      {
        // The card-view branch runs through BeginInvoke, which needs a window handle. Without a
        // handle, no thumbnails are requested for card views.
        BeginInvoke(new MethodInvoker(() =>
        {
          var viewInfo = thumbnailView.GetViewInfo() as LayoutViewInfo;
          foreach (var card in viewInfo.VisibleCards)
          {
            // Uses the same DBNull test as the detail branch, applied to each visible card's
            // thumbnail column.
            var thumb = thumbnailView.GetRowCellValue(card.RowHandle, thumbnailViewThumbnailColumn) as DBNull;
            if (thumb != null)
            {
              var row = thumbnailView.GetDataRow(card.RowHandle);
              IEntity e = null;
              if (m_rowToEntities.TryGetValue(row, out e) &&
                  !m_pendingThumbnails.Contains(e))
              {
                m_pendingThumbnails.Add(e);
                thumbnailsToGet.Add(e);
              }
            }
          }
          getPropertyValues(
              thumbnailsToGet,
              new[] { m_config.ThumbnailProperty },
              System.Threading.CancellationToken.None);
        }));
      }
    }

    /// <summary>
    /// Asks a progressive-loading model for more content once the last visible row passes
    /// LoadMoreContentScrollPercentage of all rows. The empty-grid check also keeps the percentage
    /// divisions below from dividing by zero.
    /// </summary>
    private void loadMoreContent()
    {
      if (gridControl.MainView.RowCount == 0)
      {
        return;
      }

      var npn = m_navModel as IProgressiveLoadingVaultNavigationModel;
      if (npn == null || !npn.CanLoadMoreContent)
      {
        return;
      }

      var visibleEndPct = 0;

      if (gridControl.MainView == detailGridView)
      {
        var viewInfo = detailGridView.GetViewInfo() as GridViewInfo;
        if (viewInfo == null)
        {
          return;
        }
        var visibleRowCount = viewInfo.RowsInfo.Count;
        var endVisibleRow = (detailGridView.TopRowIndex + visibleRowCount);
        // Integer math: TopRowIndex 70, 15 visible rows and RowCount 100 give an end of 85, so 85
        // percent. Fractions are truncated.
        visibleEndPct = endVisibleRow * 100 / detailGridView.RowCount;
      }
      else
      {
        var lView = gridControl.MainView as LayoutView;

        var viewInfo = lView.GetViewInfo() as LayoutViewInfo;
        if (viewInfo == null)
        {
          return;
        }

        var visibleRowCount = viewInfo.VisibleCards.Count;
        // For card views, VisibleRecordIndex is the first visible card and the visible card count
        // plays the role of the row count.
        var endVisibleRow = (lView.VisibleRecordIndex + visibleRowCount);
        visibleEndPct = endVisibleRow * 100 / lView.RowCount;
      }

      // The test is strictly greater than, so reaching exactly the threshold does not load more.
      if (visibleEndPct > LoadMoreContentScrollPercentage)
      {
        npn.LoadMoreContent();
      }
    }

    /// <summary>
    /// Returns true only when the point is over a data row or card that maps to an entity and over
    /// a column whose field name is a known property definition. A DBNull cell value comes back as
    /// null. If the row maps but the column does not, the result is false with entity already set.
    /// </summary>
    private bool calcEntityAndPropDefFromMousePosition(Point position, out IEntity entity, out PropertyDefinition propDef, out Object cellValue)
    {
      entity = null;
      propDef = null;
      cellValue = null;
      var columnView = gridControl.MainView as ColumnView;
      if (columnView == null)
      {
        return false;
      }
      var gridView = columnView as GridView;
      var layoutView = columnView as LayoutView;
      GridColumn col = null;
      DataRow row = null;
      if (gridView != null)
      {
        gridView.GetViewInfo();
        var hitInfo = gridView.CalcHitInfo(position.X, position.Y);
        // Group rows have no data row, so they are excluded from hit results.
        if (hitInfo.InRow && !gridView.IsGroupRow(hitInfo.RowHandle))
        {
          row = columnView.GetDataRow(hitInfo.RowHandle);
          col = hitInfo.Column;
        }
      }
      else if (layoutView != null)
      {
        var hitInfo = layoutView.CalcHitInfo(position.X, position.Y);
        if (hitInfo.InCard)
        {
          row = columnView.GetDataRow(hitInfo.RowHandle);
          col = hitInfo.Column;
        }
      }
      // col can be null even when a row was hit, for example over a card area outside any field.
      // That case also returns false.
      if (row != null && m_rowToEntities.TryGetValue(row, out entity))
      {
        if (col != null && m_config.PropertyDefinitions.TryGetValue(col.FieldName, out propDef))
        {
          cellValue = row[col.FieldName];
          if (cellValue is DBNull)
          {
            cellValue = null;
          }
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Configures the control to Allow drop operations.
    /// </summary>
    internal void EnableDropTarget()
    {
      // The AllowDrop guard makes repeated calls attach each drag handler only once. The handlers
      // are wired to this control's own drag events.
      if (!AllowDrop)
      {
        AllowDrop = true;
        DragOver += new DragEventHandler(this.gridControl_DragOver);
        DragEnter += new DragEventHandler(this.gridControl_DragEnter);
        DragLeave += new EventHandler(this.gridControl_DragLeave);
        DragDrop += new DragEventHandler(this.gridControl_DragDrop);
      }
    }

    /// <summary>
    /// Disables Drag and Drop operations.
    /// </summary>
    internal void DisableDropTarget()
    {
      if (AllowDrop)
      {
        AllowDrop = false;
        // Removing with fresh delegate instances works because delegates compare equal by target
        // and method.
        DragOver -= new DragEventHandler(this.gridControl_DragOver);
        DragEnter -= new DragEventHandler(this.gridControl_DragEnter);
        DragLeave -= new EventHandler(this.gridControl_DragLeave);
        DragDrop -= new DragEventHandler(this.gridControl_DragDrop);
      }
    }
    #region Selection Management

    /// <summary>
    /// Starts a more efficient selection mode that raises only 1 updated event.
    /// </summary>
    /// <remarks>
    /// This function must be used inside of a try/finally/UnlockSelection to be effective. This function can be
    /// called multiple times, and the underlying model will be updated with the first lock and last Unlock only
    /// </remarks>
    private void LockSelection()
    {
      var columnView = gridControl.MainView as ColumnView;
      if (columnView == null)
      {
        return;
      }
      // Each successful call must be paired with UnlockSelection. If MainView is not a ColumnView,
      // neither the counter nor BeginSelection is touched.
      m_selectionLockCount++;
      columnView.BeginSelection();
    }

    /// <summary>
    /// Ends the more efficient selection mode that raises only 1 update event.
    /// </summary>
    /// <remarks>
    /// This function should only be used after a successful LockSelection() call. If there is not a call to 
    /// LockSelection for this Unlock call, the effect is undefined.
    /// </remarks>
    private void UnlockSelection()
    {
      // Extra unlocks while the count is zero are ignored.
      if (m_selectionLockCount > 0)
      {
        var columnView = gridControl.MainView as ColumnView;
        if (columnView == null)
        {
          return;
        }
        // The count is lowered before the deferred focus change is replayed, so code run by the
        // replay sees the reduced lock count.
        m_selectionLockCount--;

        // int.MinValue marks that no focus change is waiting. The field is reset before replaying,
        // so a new value recorded during the replay is not overwritten afterwards.
        if (m_pendingFocusChange != int.MinValue)
        {
          //100732 - PLANT: This process will also fire updates to the selection model.
          var pendingFocusChange = m_pendingFocusChange;
          m_pendingFocusChange = int.MinValue;
          columnView_FocusedRowChanged(columnView, new FocusedRowChangedEventArgs(int.MinValue, pendingFocusChange));
        }

        // EndSelection runs after the focus replay, so both take effect within the same selection
        // batch.
        columnView.EndSelection();
      }
    }
    #endregion

    /// <summary>
    /// True only for a Ctrl plus left click on a mapped property cell whose handler, looked up by
    /// the property's system name, reports a hot cell. On a false result, entity, propDef,
    /// cellValue and hotCellHandler may still hold values.
    /// </summary>
    private bool isHotCellClick(DXMouseEventArgs dxArgs, out IHotCellHandler hotCellHandler, out IEntity entity, out PropertyDefinition propDef, out Object cellValue)
    {
      hotCellHandler = null;
      entity = null;
      propDef = null;
      cellValue = null;
      if ((dxArgs.Button == MouseButtons.Left) &&
          ((ModifierKeys & Keys.Control) == Keys.Control) &&
          calcEntityAndPropDefFromMousePosition(new Point(dxArgs.X, dxArgs.Y),
                                                out entity,
                                                out propDef,
                                                out cellValue))
      {
        if (propDef != null)
        {
          hotCellHandler = OptionsCustomizations.GetHotCellHandler(propDef.SystemName);
          if (hotCellHandler != null)
          {
            if (hotCellHandler.IsHotCell(entity, propDef, cellValue))
            {
              return true;
            }
          }
        }
      }

      return false;
    }
    #region Control Focus Event Handling
    /// <summary>
    /// The focused entity has been changed.
    /// </summary>
    /// <param name="focusedEntity">The new entity that has focus.</param>
    /// <param name="focusedRowHandle">The row handle that has focus.</param>
    private void focusedEntityChanged(IEntity focusedEntity, int focusedRowHandle)
    {
      // While selection is locked, only the row handle is recorded, for UnlockSelection to replay.
      // In single-select mode, focus also becomes the model selection, which is an empty list when
      // nothing is focused.
      if (m_selectionLockCount <= 0)
      {
        if (m_navModel == null) return;
        m_navModel.SetFocusedContent(this, focusedEntity);
        if (!OptionsBehavior.MultiSelect)
        {
          var entities = new List<IEntity>();
          if (focusedEntity != null)
          {
            entities.Add(focusedEntity);
          }
          m_navModel.SetSelectedContent(this, entities);
        }
      }
      else
      {
        m_pendingFocusChange = focusedRowHandle;
      }
    }
    #endregion
    #region Grid Customization Event Handling

    /// <summary>
    /// Enables the Available Grid Copy/Paste.
    /// </summary>
    internal void EnabledCopyPaste()
    {
      // Enables formatted copy, copying of collapsed data, and paste in update mode. It also
      // switches selection to cell mode, and it changes nothing when the main view is not a
      // GridView.
      var gridView = gridControl.MainView as GridView;
      // copy/paste only works on grid view. In layout we need to use a different type of copy/paste.
      if (gridView == null)
        return;
      gridView.OptionsClipboard.AllowCopy = DefaultBoolean.True;
      gridView.OptionsClipboard.ClipboardMode = DevExpress.Export.ClipboardMode.Formatted;
      gridView.OptionsClipboard.CopyCollapsedData = DefaultBoolean.True;
      gridView.OptionsClipboard.PasteMode = DevExpress.Export.PasteMode.Update;
      gridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
    }
#endregion

    /// <summary>
    /// Builds AvailableLayouts in a fixed order: detail, list, then small, medium and large
    /// thumbnails, including only views listed in OptionsBehavior.AvailableViews. Layout fields for
    /// other views are not assigned here.
    /// </summary>
    private void VaultBrowserControl_Load(Object sender, EventArgs e)
    {
      var modes = new List<GridLayout>();

      //130384: translating frequently used constant strings to properties prevents translation bloat
      if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.DetailView))
      {
        m_detailLayout = new GridLayout(Resource.DetailViewName, BehaviorOptions.ViewStyle.DetailView);
        modes.Add(m_detailLayout);
      }
      if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.ListView))
      {
        m_listLayout = new GridLayout(Resource.ListViewName, BehaviorOptions.ViewStyle.ListView);
        modes.Add(m_listLayout);
      }
      if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.SmallThumbnailView))
      {
        m_smallThumbnailLayout = new GridLayout(Resource.SmallThumbnailViewName, BehaviorOptions.ViewStyle.SmallThumbnailView);
        modes.Add(m_smallThumbnailLayout);
      }
      if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.MediumThumbnailView))
      {
        m_mediumThumbnailLayout = new GridLayout(Resource.MediumThumbnailViewName, BehaviorOptions.ViewStyle.MediumThumbnailView);
        modes.Add(m_mediumThumbnailLayout);
      }
      if (OptionsBehavior.AvailableViews.Contains(BehaviorOptions.ViewStyle.LargeThumbnailView))
      {
        m_largeThumbnailLayout = new GridLayout(Resource.LargeThumbnailViewName, BehaviorOptions.ViewStyle.LargeThumbnailView);
        modes.Add(m_largeThumbnailLayout);
      }

      AvailableLayouts = modes;
      //Update the default size of the icon and text layout items.
      this.BeginInvoke(new MethodInvoker(() =>
      {
        //Update the height for the text control. NOTE: adding 4 scaled pixels to see ')' and char decendents.
        var height = (int)this.gridControl.Font.GetHeight() + WindowUtilities.ScaleLength(4);
        // Example: a font height of 13.6 truncates to 13; adding 4 pixels scaled at 100 percent
        // gives 17. MaxSize, MinSize and Height all get this value, so the field height is fixed
        // while the existing widths are kept.
        this.listViewNameColumn.LayoutViewField.MaxSize = new System.Drawing.Size(this.listViewNameColumn.LayoutViewField.MaxSize.Width, height);
        this.listViewNameColumn.LayoutViewField.MinSize = new System.Drawing.Size(this.listViewNameColumn.LayoutViewField.MinSize.Width, height);
        this.listViewNameColumn.LayoutViewField.Height = height;

        //Set the same thing for the icon. This will center align the small icon in relationship
        //to the font height.
        this.listViewIconColumn.LayoutViewField.MaxSize = new System.Drawing.Size(this.listViewIconColumn.LayoutViewField.MaxSize.Width, height);
        // Gives the icon field the same fixed height as the name field, so the icon lines up with
        // the text row.
        this.listViewIconColumn.LayoutViewField.MinSize = new System.Drawing.Size(this.listViewIconColumn.LayoutViewField.MinSize.Width, height);
        this.listViewIconColumn.LayoutViewField.Height = height;
      }));

    }
    /// <summary>
    /// With no GetContextMenu subscriber, the menu is left unhandled for default processing.
    /// Otherwise the selected row handles are mapped to entities, and rows without an entity are
    /// dropped.
    /// </summary>
    private void customizationAdapter_ShowContextMenu(Object sender, GridCustomizationAdapter.ShowContextMenuAdapterArgs e)
    {
      if (GetContextMenu == null)
      {
        e.Handled = false;
        return;
      }
      var columnView = gridControl.MainView as ColumnView;
      if (columnView == null)
      {
        return;
      }
      IEntity clicked = null;
      var selectedEntities = new List<IEntity>();
      foreach (var x in e.SelectedRowHandles)
      {
        var row = columnView.GetDataRow(x);
        IEntity entity = null;
        if (m_rowToEntities.TryGetValue(row, out entity))
        {
          selectedEntities.Add(entity);
        }
      }
      var args = new GetContextMenuArgs(e.MouseLocation, e.InWhiteSpace);
      //Get the row under the mouse
      if (e.ClickedRowHandle >= 0)
      {
        var row = columnView.GetDataRow(e.ClickedRowHandle);
        if (m_rowToEntities.TryGetValue(row, out clicked))
        {
          // In override mode, right-clicking a cell outside the selection selects just that entity
          // in the model. The original selection and row handle are saved for popupMenu_CloseUp to
          // restore. Any other click clears the saved handle so nothing is reverted.
          if (OptionsBehavior.AllowOverrideSelections)
          {
            //Override the selections.
            //  Criteria for override
            //    not in selection && not over whitespace && row and column are not null
            if ((!e.InSelectedRow && !e.InWhiteSpace && e.Column != null))
            {
              m_originalSelection = new List<IEntity>(m_navModel.SelectedContent);
              m_overrideRowHandle = e.ClickedRowHandle;
              var newEntities = new List<IEntity>();
              newEntities.Add(clicked);
              m_navModel.SetSelectedContent(this, newEntities);
              columnView.RefreshRow(e.ClickedRowHandle);
            }
            else
            {
              m_overrideRowHandle = int.MinValue;
            }
          }
          else
          {
            // Without override, right-clicking an unselected row replaces the grid selection with
            // that row, focuses it and updates the model to match.
            if (!e.InSelectedRow)
            {
              columnView.ClearSelection();
              var newEntities = new List<IEntity>();
              newEntities.Add(clicked);
              columnView.SelectRow(e.ClickedRowHandle);
              columnView.FocusedRowHandle = e.ClickedRowHandle;
              m_navModel.SetSelectedContent(this, newEntities);

              columnView.RefreshRow(e.ClickedRowHandle);
            }
          }
          // A column with no entry in PropertyDefinitions gives a null definition.
          PropertyDefinition clickedProp = null;
          if (e.Column != null)
            m_config.PropertyDefinitions.TryGetValue(e.Column.FieldName, out clickedProp);
          args.PropDef = clickedProp;
          args.ClickedEntity = clicked;
          // selectedEntities was built from e.SelectedRowHandles before any of the selection
          // changes above.
          args.SelectedEntities = selectedEntities;
        }

      }
      // The handler's results are copied back to the adapter. MenuCloseUp is always set so an
      // overridden selection can be reverted.
      args.MenuContents = e.MenuContents;
      GetContextMenu(this, args);
      e.Handled = args.Handled;
      e.ReplacementMenu = args.ReplacementMenu;
      e.MenuCloseUp = popupMenu_CloseUp;
    }

    /// <summary>
    /// Restores the selection saved by customizationAdapter_ShowContextMenu. The handle is cleared
    /// before notifying the model, so a second close does not restore again.
    /// </summary>
    private void popupMenu_CloseUp(Object sender, EventArgs e)
    {
      if (m_overrideRowHandle != int.MinValue)
      {
        //revert the selection
        var hndl = m_overrideRowHandle;
        m_overrideRowHandle = int.MinValue;
        //100732 - PLANT: This process will fire updates to the selection model.
        m_navModel.SetSelectedContent(this, m_originalSelection);

        var columnView = gridControl.MainView as ColumnView;
        if (columnView != null)
        {
          // Repaints the row whose look changed while it was selected only for the duration of the
          // menu.
          columnView.RefreshRow(hndl);
        }
      }
    }

    #region Adapter Event Handling
    /// <summary>
    /// After a grid layout reset, finds visible columns that are known properties but were not in
    /// m_visibleColumns before the reset. Values are then fetched for just those properties across
    /// all model content.
    /// </summary>
    private void m_customizationAdapter_GridReset(Object sender, EventArgs e)
    {
      configureDataSourcePostRestore();
      setRowHeight(-1);

      var newPropsNeeded = new List<PropertyDefinition>();
      // This comparison must run before resetVisibleColumns, while m_visibleColumns still holds
      // the earlier column set.
      foreach (var col in getVisibleColumns())
      {
        if (m_availablePropDefs.ContainsKey(col.FieldName))
        {
          if (!m_visibleColumns.Contains(col.FieldName))
          {
            newPropsNeeded.Add(m_availablePropDefs[col.FieldName]);
          }
        }
      }
      resetVisibleColumns();
      if (newPropsNeeded.Count > 0)
      {
        getPropertyValues(m_navModel.Content, newPropsNeeded, System.Threading.CancellationToken.None);
      }
      FixColumns();

      if (AllowFocusColumnChanged != null)
      {
        AllowFocusColumnChanged();
      }
    }

    #endregion

    #region Model Event Handling
    /// <summary>
    /// Rows are cleared and m_loadingRows is set when the parent changes; navModel_ContentLoaded
    /// fills the grid and clears the flag.
    /// </summary>
    private void navModel_ParentChanged(Object sender, EventArgs e)
    {
      clear(false);
      m_loadingRows = true;
      gridControl.Invalidate(); //Should fix iconv2# 30.0.0.202468
    }

    private void navModel_ContentLoaded(Object sender, EventArgs e)
    {
      loadGridFromNavigationModel(m_navModel.Content);
      m_loadingRows = false;
      gridControl.Invalidate(); //Should fix iconv2# 30.0.0.202468
    }

    /// <summary>
    /// Focus coming from another control is applied right away if the entity already has a row.
    /// Otherwise it replaces any pending selection with just that entity.
    /// </summary>
    private void navModel_FocusedContentChanged(Object sender, FocusChangedEventArgs e)
    {
      //Don't respond to our own events.
      if (e.OriginatingControl == this || e.FocusedEntity == null)
        return;

      if (m_entitiesToRow.ContainsKey(e.FocusedEntity))
      {
        m_pendingSelectedEntities = null;
        selectEntity(e.FocusedEntity);
      }
      else
      {
        m_pendingSelectedEntities = new List<IEntity>();
        m_pendingSelectedEntities.Add(e.FocusedEntity);
      }
    }

    private void SelectEntitiesInModel()
    {
      // All-or-nothing: the stored entities go to the model only once every one of them has a row,
      // and the set is then emptied.
      if (m_entitiesToSelect.Count > 0 && m_entitiesToSelect.All(x => m_entitiesToRow.ContainsKey(x)))
      {
        m_navModel.SetSelectedContent(null, m_entitiesToSelect); //NOTE: no "this" sender here so we don't wip out incoming selections.
        m_entitiesToSelect.Clear();
      }
    }

    private void navModel_SelectedContentChanged(Object sender, Currency.SelectionChangedEventArgs e)
    {
      //Don't respond to our own events.
      if (e.OriginatingControl == this)
        return;

      // A null selection from elsewhere clears the grid selection.
      if (e.SelectedEntities == null)
      {
        selectEntities(null, null, true);
        return;
      }

      var missing = false;
      foreach (var entity in e.SelectedEntities)
      {
        if (!m_entitiesToRow.ContainsKey(entity))
        {
          missing = true;
          break;
        }
      }
      var pendingEntities = new List<IEntity>(e.SelectedEntities);
      if (missing)
      {
        //Some of the entities don't exist in this grid. Store
        //the selected entities and wait for a content update.
        if (sender is Models.CopyDesignFlatViewModel)
        {
          m_entitiesToSelect.Clear();
          m_entitiesToSelect.UnionWith(e.SelectedEntities);
        }
        else
        {
          m_pendingSelectedEntities = pendingEntities;
        }
      }
      else
      {
        //entities were found so go ahead and select them
        var firstSelectedEntity = pendingEntities.Count > 0 ? pendingEntities[0] : null;
        // When every entity has a row, the first entity in the list is passed as the focus target
        // along with the full list.
        selectEntities(firstSelectedEntity, pendingEntities, true);
      }
    }

    private void navModel_ContentAdded(Object sender, EntitiesEventArgs e)
    {
      loadGridFromNavigationModel(e.Entities);
      gridControl.Invalidate(); //Should fix iconv2# 30.0.0.202468
    }

    private void navModel_ContentRemoved(Object sender, EntitiesEventArgs e)
    {
      // Rows are removed inside BeginDataUpdate/EndDataUpdate so the view refreshes once. Both
      // maps and the data table are updated, and entities that have no row are ignored.
      lock (this)
      {
        gridControl.MainView.BeginDataUpdate();
        //pre-remove the row data because we aren't going to have time to update it 
        //after the entity is gone.
        foreach (var ent in e.Entities)
        {
          DataRow rowToRemove = null;
          if (m_entitiesToRow.TryGetValue(ent, out rowToRemove))
          {
            m_entitiesToRow.Remove(ent);
          }
          if (rowToRemove != null)
          {
            m_dataTable.Rows.Remove(rowToRemove);
            m_rowToEntities.Remove(rowToRemove);
          }
        }
        gridControl.MainView.EndDataUpdate();
      }

    }

    private void navModel_ContentUpdated(Object sender, EntitiesEventArgs e)
    {
      //Remove the row from the entity to row mapping
      foreach (var ent in e.Entities)
      {
        if (m_entitiesToRow.ContainsKey(ent))
        {
          var row = m_entitiesToRow[ent];
          m_entitiesToRow.Remove(ent);
          //Add the row back using the updated entity hashcode.
          m_entitiesToRow[ent] = row;
          m_rowToEntities[row] = ent;
          if (m_config.ThumbnailProperty != null)
          {
            // Setting the thumbnail cell to DBNull marks it as unloaded for loadVisibleThumbnails.
            row[m_config.ThumbnailProperty.SystemName] = DBNull.Value;
          }
        }
      }
      // The updated entities' rows are then reloaded from the new entity data.
      loadGridFromNavigationModel(e.Entities);
    }

    private void m_navModel_Exception(Object sender, ExceptionEventArgs e)
    {
      // The handler is copied to a local before the null check, so an unsubscribe between the
      // check and the call cannot make it null.
      EventHandler<ExceptionEventArgs> eh = Exception;
      if (eh != null)
      {
        eh(sender, e);
      }
    }

    #endregion

    /// <summary>
    /// Handles only headers whose column tag holds a setting with a header image, and only for
    /// visible or grouped columns. It draws the default header background, then the centered image,
    /// and sets Handled so the default text is not drawn.
    /// </summary>
    private void detailGridView_CustomDrawColumnHeader(Object sender, ColumnHeaderCustomDrawEventArgs e)
    {
      // Check if the header has been populated with a column
      if (e.Column == null || e.Column.Tag as ColumnTagData == null) return;

      var cs = (e.Column.Tag as ColumnTagData);

      // If the Column has an image, then draw it.
      if (cs != null && cs.ColumnSetting != null && cs.ColumnSetting.HeaderImage != null)
      {
        if (e.Column.VisibleIndex != -1 || e.Column.GroupIndex >= 0)
        {
          // Clear the Default Text and draw using Default Style + Image
          e.Painter.DrawObject(e.Info);
          drawCenteredImage(e.Graphics, e.Bounds, cs.ColumnSetting.HeaderImage, false);
          e.Handled = true;
        }
      }
    }
  }
}
