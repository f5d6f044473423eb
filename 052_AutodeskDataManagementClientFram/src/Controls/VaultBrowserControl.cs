/*
 * Fills a data table with entity property values and shows it in a grid that can switch between a
 * details grid, a list view and a card-based thumbnail view. Values arrive in batches from
 * property loads, each identified by a thread id: the incremental handler writes each batch into
 * rows, keeping an entity-to-row map and a row-to-entity map in step. The final handler drops the
 * finished load from the active set, applies any pending selection and refreshes thumbnails.
 * Selection helpers turn entities into visible row handles by scanning the current view, and
 * switching views saves focus and selection, requests whatever properties the new view lacks, then
 * restores group expansion and selection. Row height, thumbnail icon size and centered image
 * drawing are worked out from column widths and the DPI scale.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using Image = System.Drawing.Image;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    /// <summary>
    /// A control that displays a grid of entity information.
    /// This control is equivalent to the lower window in a Windows Explorer
    /// dialog box.
    /// </summary>
    public partial class VaultBrowserControl : XtraUserControl, Autodesk.DataManagement.Client.Framework.Forms.Controls.IGridCustomizationProvider, ICopyDesignMainViewHandler
    {
        #region VaultBrowserControl Constructor

        /// <summary>
        /// Runs when one property load, identified by threadId, has finished. Only the initial load
        /// may auto-select the first row, and a stored pending selection takes priority over that
        /// auto-selection.
        /// </summary>
        void getPropertyValuesResults_final(Guid threadId)
        {
            // Compare before the id is removed from the active set, because the initial-load id
            // stays stored and is matched against each finished load.
            bool initialDataLoad = m_initialDataLoadThreadId.Equals(threadId);

            // Removing the id first means the count check at the end reaches zero only when the
            // last running load finishes.
            m_activeThreads.Remove(threadId);

            // The first stored entity becomes the focused one, so the pending list is expected to
            // hold at least one entry. Retrying lets an entity hidden by a filter or a collapsed
            // group be shown and selected.
            if (m_pendingSelectedEntities != null)
            {
                selectEntities(m_pendingSelectedEntities[0], m_pendingSelectedEntities, true);
                // Cleared so that later loads do not apply the same selection again.
                m_pendingSelectedEntities = null;
            }
            else if (gridControl.IsFocused && initialDataLoad)
            {
                ColumnView cv = gridControl.MainView as ColumnView;
                // Auto-selection happens only when rows exist and nothing is selected yet, so a
                // selection the user already made is left alone. Visible index 0 is the top row in
                // the current sort and grouping order.
                if (cv != null && cv.RowCount > 0 && cv.SelectedRowsCount == 0)
                {
                    // Take the first entity and select it
                    selectEntity(getEntityFromRowHandle(cv, cv.GetVisibleRowHandle(0)));
                }
            }

            // The card view is refreshed so that cards drawn before this load show the new values.
            LayoutView lv = gridControl.MainView as LayoutView;
            if (lv != null)
            {
                lv.Refresh();
            }

            // Thumbnails are requested for whatever rows or cards are now in view, which may
            // include rows that this load has just added.
            loadVisibleThumbnails();

            // Repaint is necessary to ensure that a last pending (usually up or down) key press doesn't overlap.
            if (m_activeThreads.Count == 0)
            {
                gridControl.Invalidate();
            }
        }

        /// <summary>
        /// Writes one batch of loaded values into the table. The Begin/End data-update pair around
        /// the whole batch lets the grid and the table handle all the changes together instead of
        /// once per cell.
        /// </summary>
        void getPropertyValueResults_incremental(PropertyValues values)
        {
            lock (this)
            {
                gridControl.MainView.BeginDataUpdate();
                m_dataTable.BeginLoadData();
                // Snapshot of the entities currently in the navigation model. Results for entities
                // that were removed while the values were loading are dropped and create no row.
                var currentEntities = new HashSet<IEntity>(m_navModel.Content);
                foreach (IEntity entity in values.Entities)
                {
                    if (currentEntities.Contains(entity)) // Ignore entities that got removed while getting value results
                    {
                        // This entity now has values, so it is no longer waiting for a thumbnail.
                        m_pendingThumbnails.Remove(entity);
                        Dictionary<PropertyDefinition, PropertyValue> entries = values.GetValues(entity);
                        // A null or empty value set creates no row and leaves an existing row
                        // unchanged.
                        if ((entries != null) && (entries.Count > 0))
                        {
                            // avoid duplicate rows if we are getting result for the same entity
                            // for a second time in which case we want to update existing row
                            bool newRow = false; // set to true if this results in a new row
                            DataRow dataRow;
                            // A second result for the same entity reuses its row, so the values
                            // are overwritten and no duplicate row appears; both maps are filled
                            // only when the row is created.
                            if (!m_entitiesToRow.ContainsKey(entity))
                            {
                                newRow = true;
                                dataRow = m_dataTable.NewRow();
                                m_entitiesToRow[entity] = dataRow;
                                m_rowToEntities[dataRow] = entity;
                                // The entity-class sort weight is written only once, when the row
                                // is created, from the configured priority of the entity's class.
                                dataRow[EntityWeightFieldName] = m_config.GetEntityClassSortPriority(entity.EntityClass.Id);
                            }
                            else
                            {
                                dataRow = m_entitiesToRow[entity];
                            }
                            foreach (KeyValuePair<PropertyDefinition, PropertyValue> pEntries in entries)
                            {
                                // A missing PropertyValue is treated the same as a null value and
                                // becomes DBNull further down.
                                object value = (pEntries.Value == null) ? null : pEntries.Value.Value;

                                // For image values the image is registered in the column's image
                                // list under its tag, and the tag rather than the image is stored
                                // in the cell. This happens only when the column's settings have
                                // an image list.
                                ImageInfo imageInfo = value as ImageInfo;
                                if (imageInfo != null)
                                {
                                    ColumnSettings columnSettings = m_config.GetColumnSettings(pEntries.Key.SystemName);
                                    if (columnSettings != null && columnSettings.ImageList != null)
                                    {
                                        Image image = imageInfo.GetImage();
                                        if (columnSettings.ImageList.AllowDynamicAddingOfMissingImages)
                                        {
                                            // The custom receiver is preferred over the default
                                            // one. When a receiver exists it is registered instead
                                            // of the image already fetched; otherwise the fetched
                                            // image is registered, provided it is not null.
                                            Func<Image> receiver = imageInfo.CustomImageReceiver ?? imageInfo.ImageReceiver;
                                            if (receiver != null)
                                            {
                                                columnSettings.ImageList.AssignImage(receiver, imageInfo.Tag, imageInfo.Description, false);
                                            }
                                            else if (image != null)
                                            {
                                                columnSettings.ImageList.AssignImage(image, imageInfo.Tag, imageInfo.Description, false);
                                            }
                                        }
                                        value = imageInfo.Tag;
                                    }

                                    // Disposed whether or not an image list took its tag, once its
                                    // image and tag have been read.
                                    imageInfo.Dispose();
                                }

                                // Thumbnail cells hold image bytes. The source tried first is the
                                // custom or default image provider, then the raw thumbnail bytes,
                                // and last a blank 16-pixel image, so the cell always gets bytes.
                                if (pEntries.Key.DataType == PropertyDefinition.PropertyDataType.NestedThumbnail)
                                {
                                    ThumbnailInfo thumbInfo = value as ThumbnailInfo;
                                    Image thumbnail = null;
                                    if (thumbInfo != null)
                                    {
                                        // Lets see if the entity has custom thumbnail image provider.
                                        Func<Image> imageProvider = thumbInfo.ImgInfo?.CustomImageReceiver ?? thumbInfo.ImgInfo?.ImageReceiver;
                                        Image customThumbnailCopy = null;
                                        if (imageProvider != null)
                                        {
                                            try
                                            {
                                                // A provider may throw, for example when the file it
                                                // reads no longer exists; both receivers are then
                                                // cleared so later loads of this thumbnail go
                                                // straight to the raw bytes.
                                                customThumbnailCopy = imageProvider.Invoke();
                                            }
                                            catch
                                            {
                                                // if the thumbnail image is coming dynamically and the provided file does not exist, this code excepts out.
                                                thumbInfo.ImgInfo.CustomImageReceiver = null;
                                                thumbInfo.ImgInfo.ImageReceiver = null;
                                            }
                                        }

                                        if (customThumbnailCopy != null)
                                        {
                                            // The provider's image is cloned and the original
                                            // disposed, so the cell's bytes do not depend on an
                                            // image the provider may reuse.
                                            thumbnail = (Image)customThumbnailCopy.Clone();
                                            customThumbnailCopy.Dispose();
                                        }
                                        else
                                        {
                                            // Used when there is no provider, the provider threw,
                                            // or it returned null.
                                            thumbnail = ImageUtils.BytesToImage(thumbInfo.Image);
                                        }
                                    }
                                    if (thumbnail == null)
                                    {
                                        // Placeholder used when there is no thumbnail info or no
                                        // image could be built from it.
                                        thumbnail = Resource.BlankImage_16;
                                    }
                                    if (thumbnail != null)
                                    {
                                        value = ImageUtils.ImageToBytes(thumbnail);
                                        thumbnail.Dispose();
                                    }
                                    if (thumbInfo != null)
                                    {
                                        // The thumbnail source is kept in a companion column named
                                        // after the property plus the postfix;
                                        // updateThumbnailIcons reads it later to find thumbnails
                                        // of the Dynamic type.
                                        dataRow[pEntries.Key.SystemName + ImageTypePostFix] = thumbInfo.Source;
                                        thumbInfo.Dispose();
                                    }
                                }

                                // DataRow cells take DBNull rather than null for missing values.
                                if (value == null)
                                {
                                    value = DBNull.Value;
                                }
                                // The default sort property is also copied into the dedicated sort
                                // field, so sorting has a single fixed field to use whatever the
                                // configured property is.
                                if (pEntries.Key.SystemName.Equals(m_config.DefaultSortPropertyId))
                                {
                                     dataRow[DefaultSortFieldName] = value;
                                }
                                dataRow[pEntries.Key.SystemName] = value;
                            }
                            // A new row is added only after all of its fields are set; an existing
                            // row is already in the table.
                            if (newRow)
                            {
                                m_dataTable.Rows.Add(dataRow);
                            }
                        }
                    }
                }
                m_dataTable.EndLoadData();
                gridControl.MainView.EndDataUpdate();
            }
        }

        #endregion

        #region ----- Helpers -----

        /// <summary>
        /// Requests the given thumbnail properties again for every mapped entity whose stored
        /// thumbnail source is Dynamic for at least one of them. For example, with one thumbnail
        /// definition and three rows whose sources are Dynamic, Static and Dynamic, two entities
        /// are reloaded. An exception while reading an entity's row skips only that entity, for
        /// example when the companion column holds DBNull and the cast to the enum fails.
        /// </summary>
        private void updateThumbnailIcons(IEnumerable<PropertyDefinition> propDefs)
        {
            // The definitions are copied once into a list that goes with the request.
            var thumbDefs = new List<PropertyDefinition>(propDefs);
            var entities = new List<IEntity>();

            // find the entities to update thumbnails
            foreach (IEntity entity in m_entitiesToRow.Keys)
            {
                try
                {
                    if (!m_entitiesToRow.ContainsKey(entity))
                    {
                        continue;
                    }
                    DataRow dataRow = m_entitiesToRow[entity];
                    // search all thumb property def to update
                    foreach (PropertyDefinition thumbDef in propDefs)
                    {
                        if ((ThumbnailInfo.ThumbnailType)dataRow[thumbDef.SystemName + ImageTypePostFix] == ThumbnailInfo.ThumbnailType.Dynamic)
                        {
                            entities.Add(entity);
                            // Leaves the inner loop so each entity is added at most once, even if
                            // several of its thumbnails are Dynamic.
                            break; // for each entity in the outer loop.
                        }
                    }
                }
                catch { }
            }

            // update thumbnails
            getPropertyValues(entities, thumbDefs, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Draws the image centered in bounds, optionally scaled to fit while keeping its shape.
        /// The aspect ratio uses the image's physical size (pixels divided by DPI). For example, a
        /// 200x100 image at 96 DPI in 50x50 bounds measures about 2.08 by 1.04 inches; the width
        /// ratio 24 is at most the height ratio 48, so it fits by width as 50x25. At a scale of 1
        /// it then sits 12.5 pixels down from the top.
        /// </summary>
        private static void drawCenteredImage(Graphics graphics, Rectangle bounds, Image image, bool maintainAspectRatio)
        {
            float x = bounds.Left;
            float width = bounds.Width;
            float y = bounds.Top;
            float height = bounds.Height;

            SizeF imageSize = new SizeF(image.Width, image.Height);

            // if maintaining aspect ratio, calculate the size we want to draw into
            // (fit to the row/cell/bounds)
            if (maintainAspectRatio)
            {
                float imageHeight = image.Height / image.VerticalResolution;
                float imageWidth = image.Width / image.HorizontalResolution;
                float availableRatio = bounds.Height / imageHeight;
                // Whichever dimension has the smaller ratio limits the fit: that dimension fills
                // the bounds and the other follows the image's proportions.
                if ((bounds.Width / imageWidth) <= availableRatio) // fit width
                {
                    imageSize.Width = bounds.Width;
                    if (image.HorizontalResolution > 0)
                    {
                        imageSize.Height = imageSize.Width * imageHeight / imageWidth;
                    }
                }
                else // fit height
                {
                    imageSize.Height = bounds.Height;
                    if (image.VerticalResolution > 0)
                    {
                        imageSize.Width = imageSize.Height * imageWidth / imageHeight;
                    }
                }
            }

            // The DPI scale multiplies the drawn size. Without aspect fitting, an image smaller
            // than the bounds keeps its own pixel size, and a dimension that is not smaller uses
            // the full bound length.
            float scale = (float)WindowUtilities.GetDpiScale();
            // adjust the image size to fit within the cell
            if (imageSize.Width < width)
            {
                // The offset is half of the free space left after scaling, so the scaled image is
                // centered horizontally.
                x = bounds.Left + (bounds.Width - imageSize.Width * scale) / 2;
                width = imageSize.Width;
            }
            if (imageSize.Height < height)
            {
                // Same centering as for the width, applied vertically.
                y = bounds.Top + (bounds.Height - imageSize.Height * scale) / 2;
                height = imageSize.Height;
            }

            // draw the image into the sized area
            graphics.DrawImage(image, new RectangleF(x, y, width * scale, height * scale));
        }

        // Returns either the displayed text or the cell value
        private string getToolTip(GridColumn column, int rowHandle)
        {
            // Only column-based views have cells; any other main view gives no tooltip.
            ColumnView view = gridControl.MainView as ColumnView;
            if (view == null) { return null; }

            string displayText = view.GetRowCellDisplayText(rowHandle, column);
            var value = view.GetRowCellValue(rowHandle, column);

            // When the cell shows no text, for example an image or check editor, the raw value's
            // text is used instead.
            if (string.IsNullOrEmpty(displayText) && value != null)
            {
                displayText = value.ToString();
            }
            // The starting text is kept to tell whether the callbacks below changed it.
            string displayTextOriginal = displayText;

            PropertyDefinition propDef;
            IEntity entity;
            // The entity and property definition are looked up only for data rows of the details
            // grid whose field is a known property; otherwise the callbacks are skipped.
            DataRow row = detailGridView.GetDataRow(rowHandle);
            if (row != null && m_availablePropDefs.TryGetValue(column.FieldName, out propDef) && m_rowToEntities.TryGetValue(row, out entity))
            {
                // Load the tooltip callback from configuration
                ColumnSettings columnSettings = m_config.GetColumnSettings(propDef.SystemName);
                // The column's own callback runs first, and the global handler receives its
                // result, so the global handler has the final say.
                if (columnSettings != null && columnSettings.GetToolTip != null)
                {
                    displayText = columnSettings.GetToolTip(entity, value, displayText);
                }
                if (OptionsCustomizations.GetCustomTooltipHandler != null)
                {
                    displayText = OptionsCustomizations.GetCustomTooltipHandler(entity, propDef, value, displayText);
                }
            }

            if (displayText != null && displayText.Equals(displayTextOriginal, StringComparison.Ordinal)
                && !(column.ColumnEdit is RepositoryItemImageComboBox)     // Show the tooltip even if the RepositoryItemImageComboBox shows the same text (VDF-20619)
                && !(column.RealColumnEdit is RepositoryItemCheckEdit))    //  Show the tooltip even if RepositoryItemCheckEdit shows the same text
            {
                // An unchanged text would only repeat what the cell already shows.
                displayText = null; // Do not show redundant tooltips
            }

            return displayText;
        }

        /// <summary>
        /// Returns the best <see cref="ShellIconSize"/> for <paramref name="width"/>.
        /// </summary>
        /// <param name="width">Width in pixels.</param>
        private ShellIconSize getIconSizeFromWidth(int width)
        {
            // Widths above MaxRowHeight are clamped first. Examples of the thresholds: 16 gives
            // Small, 24 gives Medium, 32 and 48 give Large, and 49 or more gives VeryLarge.
            if (width > MaxRowHeight) { width = MaxRowHeight; }
            if (width <= 16) { return ShellIconSize.Small; }
            if (width < 32) { return ShellIconSize.Medium; }
            if (width <= 48) { return ShellIconSize.Large; }
            return ShellIconSize.VeryLarge;
        }

        /// <summary>
        /// Updates detail grid view row height.
        /// </summary>
        ///<param name="factor">Scale factor: default -1f, or used old scale factor if its value <= 0f.</param>/// 
        private void setRowHeight(float factor = -1f)
        {
            // The base height is the font height plus two scaled pixels. A visible picture column
            // wider than that raises it to the column's width, capped at the scaled MaxRowHeight,
            // so the widest visible picture column decides.
            int fontHeight = (int)gridControl.Font.GetHeight() + WindowUtilities.ScaleLength(2);
            foreach (GridColumn col in detailGridView.VisibleColumns)
            {
                // Find col with thumbnails and set row height to pictureEdit width if it's too small
                if ((col.ColumnEdit is RepositoryItemPictureEdit) && col.VisibleWidth > fontHeight)
                {
                    // Limits row size to the tallest image supported icon size (256x256)
                    fontHeight = Math.Min(col.VisibleWidth, WindowUtilities.ScaleLength(MaxRowHeight));
                }
            }

            // A non-positive factor means no new factor was passed, so the grid's current vertical
            // scale factor is used.
            if (factor <= 0f)
            {
                factor = gridControl.ScaleFactor.Height;
            }
            // The pixel height is divided by the factor, so the stored row height is unscaled; for
            // example, 40 pixels at a factor of 2 becomes 20.
            detailGridView.RowHeight = (int)(fontHeight / factor);

            // Keep the scrolling position when there is space
            GridViewInfo gvi = detailGridView.GetViewInfo() as GridViewInfo;
            if (gvi != null)
            {
                // extra counts the whole empty row slots below the rows shown. For example, a
                // 500-pixel grid showing 10 rows of 40 pixels gives (500-400)/40 = 2, so a top row
                // of 5 moves to 3; the top row never goes below 0.
                int extra = (gridControl.Height - gvi.RowsInfo.Count * fontHeight) / fontHeight;
                if ((detailGridView.TopRowIndex > 0) && (extra > 0))
                {
                    if (extra > detailGridView.TopRowIndex)
                    {
                        detailGridView.TopRowIndex = 0;
                    }
                    else
                    {
                        detailGridView.TopRowIndex -= extra;
                    }
                }
            }
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // The row height is worked out with the incoming factor before the base class applies
            // that factor.
            setRowHeight(factor.Height);
            base.ScaleControl(factor, specified);
        }

        /// <summary>
        /// Builds a key for a group row from its display text and the texts of all its parent
        /// groups, innermost first and joined by colons. For example, a group "Released" inside a
        /// group "Part" gives "Released:Part". restoreExpansionState looks these keys up in
        /// m_expandedGroups.
        /// </summary>
        private string getGroupRowPath(GridView gridView, int rowHandle)
        {
            List<string> path = new List<string>();
            for (int rh = rowHandle; rh != GridControl.InvalidRowHandle; rh = gridView.GetParentRowHandle(rh))
            {
                path.Add(gridView.GetGroupRowDisplayText(rh));
            }
            return string.Join(":", path.ToArray());
        }

        /// <summary>
        /// Gets the <see cref="IEntity"/> for the given row handle.
        /// </summary>
        /// <returns>
        /// The <see cref="IEntity"/> for the given row handle.
        /// </returns>
        private IEntity getEntityFromRowHandle(ColumnView view, int rowHandle)
        {
            // Returns null when the handle has no data row, as for group rows, or when the row is
            // not mapped to an entity.
            IEntity entity = null;
            DataRow row = view.GetDataRow(rowHandle);
            if (row != null && m_rowToEntities.ContainsKey(row))
            {
                entity = m_rowToEntities[row];
            }
            return entity;
        }

        /// <summary>
        /// Expands each visible group whose path is recorded as expanded or not recorded at all,
        /// and leaves groups recorded as collapsed unchanged. Only details-grid views have groups,
        /// so other views return at once.
        /// </summary>
        private void restoreExpansionState()
        {
            GridView gridView = gridControl.MainView as GridView;
            if (gridView == null) { return; }

            int rowCount = gridView.RowCount;
            List<int> rowsToExpand = new List<int>();
            // Handles are collected before any group is expanded, because expanding adds visible
            // rows and would shift the indices being walked. Groups inside collapsed parents are
            // not visible here and are not visited.
            for (int i = 0; i < rowCount; i++)
            {
                int rowHandle = gridView.GetVisibleRowHandle(i);
                if (gridView.IsGroupRow(rowHandle))
                {
                    string path = getGroupRowPath(gridView, rowHandle);
                    if (!m_expandedGroups.ContainsKey(path) || m_expandedGroups[path]) // Initially newly appearing groups are expanded (Default = true)
                    {
                        rowsToExpand.Add(rowHandle);
                    }
                }
            }
            foreach (int rowHandle in rowsToExpand)
            {
                gridView.ExpandGroupRow(rowHandle);
            }
        }

        /// <summary>
        /// Views that are not grid views, such as the card view, have no group rows.
        /// </summary>
        private bool isGroupRow(BaseView view, int rowHandle)
        {
            GridView gridView = view as GridView;
            return gridView != null && gridView.IsGroupRow(rowHandle);
        }

        /// <summary>
        /// Focuses the entity's row and, when multi-select is on, makes that row the only selected
        /// one. A null entity, an unmapped entity or one whose row is not visible changes nothing.
        /// </summary>
        private void selectEntity(IEntity entity)
        {
            ColumnView view = gridControl.MainView as ColumnView;
            if (view == null) { return; }

            if (entity != null && m_entitiesToRow.ContainsKey(entity))
            {
                int rowHandle = entityToRowHandle(entity);
                if (rowHandle != GridControl.InvalidRowHandle)
                {
                    view.FocusedRowHandle = rowHandle;
                    if (OptionsBehavior.MultiSelect)
                    {
                        view.BeginSelection();
                        view.ClearSelection();
                        view.SelectRow(rowHandle);
                        view.EndSelection();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the focused row and, with multi-select, the selected rows. If a mapped entity has
        /// no visible row because of a filter or a collapsed group, column filters are cleared,
        /// groups are expanded, and the whole selection is tried once more with retry turned off,
        /// inside the outer selection batch. Null or unmapped entities are skipped and never cause
        /// a retry.
        /// </summary>
        private void selectEntities(IEntity focusedEntity, IEnumerable<IEntity> selectedEntities, bool retryHiddenEntities)
        {
            ColumnView view = gridControl.MainView as ColumnView;
            if (view == null) { return; }

            view.BeginSelection();
            // The existing selection is replaced rather than added to.
            view.ClearSelection();
            bool hiddenEntity = false;
            if (focusedEntity != null && m_entitiesToRow.ContainsKey(focusedEntity))
            {
                int focusedRowHandle = entityToRowHandle(focusedEntity);
                if (focusedRowHandle != GridControl.InvalidRowHandle)
                {
                    view.FocusedRowHandle = focusedRowHandle;
                }
                else
                {
                    hiddenEntity = true;
                }
            }
            if (OptionsBehavior.MultiSelect && selectedEntities != null)
            {
                foreach (IEntity entity in selectedEntities)
                {
                    if (entity != null && m_entitiesToRow.ContainsKey(entity))
                    {
                        int rowHandle = entityToRowHandle(entity);
                        if (rowHandle != GridControl.InvalidRowHandle)
                        {
                            view.SelectRow(rowHandle);
                        }
                        else
                        {
                            hiddenEntity = true;
                        }
                    }
                }
            }
            if (hiddenEntity && retryHiddenEntities)
            {
                view.ClearColumnsFilter();
                if (view.GroupedColumns.Count > 0)
                {
                    // Grouped rows stay hidden until their groups are expanded, so the retry could
                    // not find them otherwise.
                    detailGridView.ExpandAllGroups();
                }
                selectEntities(focusedEntity, selectedEntities, false);
            }
            view.EndSelection();
        }

        /// <summary>
        /// Finds the visible row holding the entity by scanning every visible row in order, so the
        /// cost grows with the row count. Rows filtered out or inside collapsed groups are not
        /// found, and InvalidRowHandle is returned. The match uses entity.Equals, not the comparer
        /// of the entity-to-row map.
        /// </summary>
        private int entityToRowHandle(IEntity entity)
        {
            int rowHandle = GridControl.InvalidRowHandle;

            ColumnView view = gridControl.MainView as ColumnView;
            if (view == null) { return rowHandle; }
            
            if (entity == null) { return rowHandle; }
            for(int i=0; i<view.RowCount; i++)
            {
                int ih = view.GetVisibleRowHandle(i);
                if (!isGroupRow(view, ih))
                {
                    DataRow row = view.GetDataRow(ih);
                    if (row != null && m_rowToEntities.ContainsKey(row) && entity.Equals(m_rowToEntities[row]))
                    {
                        rowHandle = ih;
                        break;
                    }
                }
            }
            return rowHandle;
        }

        #region UI Control manipulation

        /// <summary>
        /// Switches the main view to the given style and loads what the new view needs. Focus and
        /// selection are read as entities before MainView changes, because row handles belong to
        /// the old view. The waypoint is recorded first.
        /// </summary>
        private void switchView(BehaviorOptions.ViewStyle viewStyle)
        {
            OnRecordWaypoint(viewStyle);

            // Use Utilities.DoModeless() or use a Thread for every embedded control event handler
            // that invokes _from within_ the control at this point.
            List<IEntity> selectedEntities = new List<IEntity>();
            IEntity focusedEntity = null;
            ColumnView currentView = gridControl.MainView as ColumnView;
            if (currentView != null)
            {
                focusedEntity = getEntityFromRowHandle(currentView, currentView.FocusedRowHandle);
                if (OptionsBehavior.MultiSelect)
                {
                    int[] rowHandles = currentView.GetSelectedRows();
                    if (rowHandles != null)
                    {
                        foreach (int rowHandle in rowHandles)
                        {
                            // Handles without a mapped row add null entries; selectEntities skips
                            // them.
                            selectedEntities.Add(getEntityFromRowHandle(currentView, rowHandle));
                        }
                    }
                }
            }

            List<PropertyDefinition> loadProperties = new List<PropertyDefinition>();

            if (viewStyle == BehaviorOptions.ViewStyle.DetailsView)
            {
                gridControl.FocusedView = detailGridView;
                gridControl.MainView = detailGridView;

                foreach (GridColumn gridColumn in detailGridView.VisibleColumns)
                {
                    // When leaving the other views, the fields might have changed visibility
                    bool isThumb = false;
                    // Decides which visible, known columns other than the name need reloading,
                    // based on the view being left. Traced through the four clauses: leaving the
                    // list view reloads every such column except the icon; leaving the thumbnail
                    // view reloads every one except the thumbnail; staying in the details view
                    // reloads only the icon and thumbnail columns.
                    if (!gridColumn.FieldName.Equals(m_config.NamePropertyId)
                        && m_config.PropertyDefinitions.ContainsKey(gridColumn.FieldName)
                        && ((gridColumn.FieldName.Equals(m_config.IconPropertyId) && (currentView != listView))
                            || (gridColumn.FieldName.Equals(m_config.ThumbnailPropertyId) && (currentView != thumbnailView))
                            || (!gridColumn.FieldName.Equals(m_config.IconPropertyId) && (currentView == listView))
                            || (!gridColumn.FieldName.Equals(m_config.ThumbnailPropertyId) && (currentView == thumbnailView))))
                    {
                        loadProperties.Add(m_config.PropertyDefinitions[gridColumn.FieldName]);
                        if (gridColumn.FieldName.Equals(m_config.ThumbnailPropertyId)) { isThumb = true; }
                    }

                    // The thumbnail icon size follows the column's visible width. When that size
                    // changes and the thumbnail is not already being reloaded, only the Dynamic
                    // thumbnails are requested again at the new size.
                    if (gridColumn.FieldName.Equals(m_config.ThumbnailPropertyId))
                    {
                        ShellIconSize size = getIconSizeFromWidth(gridColumn.VisibleWidth);
                        if (m_propertySettings.GetPropertyIconSize(m_config.ThumbnailPropertyId) != size)
                        {
                            m_propertySettings.SetPropertyIconSize(m_config.ThumbnailPropertyId, size);
                            if (!isThumb)
                            {
                                // if thumbnail was already to be loaded, skip the extra trip - load will be done below
                                updateThumbnailIcons(new List<PropertyDefinition> { m_config.ThumbnailProperty });
                            }
                        }
                    }
                }
            }
            else if (viewStyle == BehaviorOptions.ViewStyle.ListView)
            {
                gridControl.FocusedView = listView;
                gridControl.MainView = listView;

                // Coming from the details grid, the icon and name are loaded only if their columns
                // were hidden there, because the rows then lack those values. Coming from any
                // other view, the icon is always requested.
                if (currentView == detailGridView)
                {
                    GridColumn thumbCol = detailGridView.Columns.ColumnByFieldName(m_config.IconPropertyId);
                    if (thumbCol == null || !thumbCol.Visible)
                    {
                        if (m_config.IconProperty != null)
                        {
                            loadProperties.Add(m_config.IconProperty);
                        }
                    }
                    GridColumn nameCol = detailGridView.Columns.ColumnByFieldName(m_config.NamePropertyId);

                    if ((nameCol == null || !nameCol.Visible) && m_config.NameProperty != null)
                    {
                        loadProperties.Add(m_config.NameProperty);
                    }
                }
                else
                {
                    loadProperties.Add(m_config.IconProperty);
                }
            }
            else if (viewStyle == BehaviorOptions.ViewStyle.SmallThumbnailView || viewStyle == BehaviorOptions.ViewStyle.MediumThumbnailView || viewStyle == BehaviorOptions.ViewStyle.LargeThumbnailView || viewStyle == BehaviorOptions.ViewStyle.ExtraLargeThumbnailView)
            {
                gridControl.FocusedView = thumbnailView;
                gridControl.MainView = thumbnailView;

                // Same rule as for the list view, using the thumbnail column. When the thumbnail
                // view itself is shown again, only a changed icon size causes a reload.
                if (currentView == detailGridView)
                {
                    GridColumn thumbCol = detailGridView.Columns.ColumnByFieldName(m_config.ThumbnailPropertyId);
                    if (thumbCol == null || !thumbCol.Visible)
                    {
                        if (m_config.ThumbnailProperty != null)
                        {
                            loadProperties.Add(m_config.ThumbnailProperty);
                        }
                    }
                    GridColumn nameCol = detailGridView.Columns.ColumnByFieldName(m_config.NamePropertyId);
                    if ((nameCol == null || !nameCol.Visible) && m_config.NameProperty != null)
                    {
                        loadProperties.Add(m_config.NameProperty);
                    }
                }
                else if (currentView == thumbnailView)
                {
                    // use current width of thumbnail field instead of viewStyle to update thumbnails
                    ShellIconSize size = getIconSizeFromWidth(thumbnailViewThumbnailColumn.LayoutViewField.EditorPreferredWidth);
                    if (size != m_propertySettings.GetPropertyIconSize(m_config.ThumbnailPropertyId))
                    {
                        m_propertySettings.SetPropertyIconSize(m_config.ThumbnailPropertyId, size);
                        updateThumbnailIcons(new List<PropertyDefinition> { m_config.ThumbnailProperty });
                    }
                }
                else
                {
                    loadProperties.Add(m_config.ThumbnailProperty);
                }

                // Each size style sets the card thumbnail width; the extra-large style uses a
                // fixed 256.
                if (viewStyle == BehaviorOptions.ViewStyle.SmallThumbnailView)
                {
                    resizeThumbnailViewThumbnails(m_smallThumbnailSize);
                }
                else if (viewStyle == BehaviorOptions.ViewStyle.MediumThumbnailView)
                {
                    resizeThumbnailViewThumbnails(m_mediumThumbnailSize);
                }
                else if (viewStyle == BehaviorOptions.ViewStyle.LargeThumbnailView)
                {
                    resizeThumbnailViewThumbnails(m_largeThumbnailSize);
                }
                else
                {
                    resizeThumbnailViewThumbnails(256);
                }
                // the icon size can only be derived after the width has been updated
                ShellIconSize newsize = getIconSizeFromWidth(layoutViewField_thumbnailViewThumbnailColumn.EditorPreferredWidth);

                // store the size we are going to switch to - so we can see if we want to not update the thumbnails when the view is switched
                if (m_propertySettings.GetPropertyIconSize(m_config.ThumbnailPropertyId) != newsize)
                {
                    // The size is stored before the reload so that later view switches can compare
                    // against it and avoid loading the thumbnails again.
                    m_propertySettings.SetPropertyIconSize(m_config.ThumbnailPropertyId, newsize);
                    updateThumbnailIcons(new List<PropertyDefinition> { m_config.ThumbnailProperty });
                }
            }

            // New properties are requested for every entity that has a row. When nothing is
            // missing, only the thumbnails in view are refreshed.
            if (loadProperties.Count > 0)
            {
                List<IEntity> entities = new List<IEntity>(m_entitiesToRow.Keys);
                getPropertyValues(entities, loadProperties, System.Threading.CancellationToken.None);
            }
            else
            {
                loadVisibleThumbnails();
            }

            // Group expansion is restored before the selection, so the selection can find rows
            // inside groups that should be open.
            restoreExpansionState();
            selectEntities(focusedEntity, selectedEntities, true);
        }

        /// <summary>
        /// Logs the chosen layout name, plus the persistence key when one is set. Nothing is logged
        /// when no custom logger is configured.
        /// </summary>
        private void OnRecordWaypoint(BehaviorOptions.ViewStyle viewStyle)
        {
            Dictionary<string, string> detail = new Dictionary<string, string>();
            detail["LayoutMode"] = Enum.GetName(typeof(BehaviorOptions.ViewStyle), viewStyle);
            if (!string.IsNullOrEmpty(m_config.PersistenceKey))
            {
                detail["GridContext"] = m_config.PersistenceKey;
            }
            var logger = ApplicationConfiguration.CustomLogger;
            logger?.RecordWaypoint("VaultBrowserControl.LayoutWaypoint", detail, string.Empty);
        }

        #endregion

        #region ICopyDesignMainViewHandler Members

        /// <inheritdoc/>
        public void ToggleShowGridLines()
        {
            // Each setting other than False, including Default, counts as shown and becomes False;
            // a False setting becomes True.
            detailGridView.OptionsView.ShowHorizontalLines = detailGridView.OptionsView.ShowHorizontalLines != DefaultBoolean.False ? DefaultBoolean.False : DefaultBoolean.True;
            detailGridView.OptionsView.ShowVerticalLines = detailGridView.OptionsView.ShowVerticalLines != DefaultBoolean.False ? DefaultBoolean.False : DefaultBoolean.True;
        }

        /// <inheritdoc/>
        public bool GridLinesVisible()
        {
            // Grid lines count as visible only when neither the horizontal nor the vertical lines
            // are set to False.
            return detailGridView.OptionsView.ShowHorizontalLines != DefaultBoolean.False && detailGridView.OptionsView.ShowVerticalLines != DefaultBoolean.False;
        }

        /// <inheritdoc/>
        public void ToggleShowBanding()
        {
            // Banding is the odd-row appearance of the details grid, turned on or off.
            detailGridView.OptionsView.EnableAppearanceOddRow = !detailGridView.OptionsView.EnableAppearanceOddRow;
        }

        /// <inheritdoc/>
        public bool BandingVisible()
        {
            return detailGridView.OptionsView.EnableAppearanceOddRow;
        }

        /// <inheritdoc/>
        public void ToggleAutomaticColumnSizing()
        {
            // Turns automatic fitting of the details grid's column widths to the grid width on or
            // off.
            detailGridView.OptionsView.ColumnAutoWidth = !detailGridView.OptionsView.ColumnAutoWidth;
        }

        /// <inheritdoc/>
        public bool IsAtomaticColumnSizingSet()
        {
            return detailGridView.OptionsView.ColumnAutoWidth;
        }
        #endregion
        #region Configuration

        /// <summary>
        /// Replaces the entity-to-row map with a new empty one that uses the given comparer, or
        /// default equality when it is null. Existing entries are discarded while the row-to-entity
        /// map keeps its own.
        /// </summary>
        private void SetEntityEqualityComparer(IEqualityComparer<IEntity> equalityComparer)
        {
            if (equalityComparer != null)
            {
                m_entitiesToRow = new Dictionary<IEntity, DataRow>(equalityComparer);
            }
            else
            {
                m_entitiesToRow = new Dictionary<IEntity, DataRow>();
            }
        }

        #endregion
    }

    #endregion
}
