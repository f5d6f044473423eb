/*
 * Fills a DataTable bound to a DevExpress grid with entity property values and drives three views
 * over it: a detail grid, a list layout and a thumbnail layout. Batches of values are merged under
 * a lock, and each entity is tied to its DataRow through two dictionaries that every lookup here
 * relies on. Switching view first saves the focused and selected entities. It then swaps the main
 * view and fetches any property values the new view shows but the old one never loaded. Finally it
 * restores group expansion and selects the saved entities again, scanning the visible rows to find
 * their handles. A few public toggles flip grid lines, banding and automatic column sizing on the
 * detail view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Images;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.VDF;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Sys;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraLayout;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    /// <summary>
    /// Represents the vault file browser control. This is the main UI component that is utilized in applications that wish to
    /// display the Vault explorer.
    /// </summary>
    public partial class ClassicVaultBrowserControl : UserControl, IGridCustomizationProvider, ICopyDesignMainViewHandler
    {
        /// <summary>
        /// Looked up by column field name in getToolTip; a column whose field name has no entry
        /// here gets no custom tooltip handling.
        /// </summary>
        private PropertyDefinitionDictionary m_availablePropDefs;
        /// <summary>
        /// Appended to a thumbnail property's system name to form a companion column that holds the
        /// ThumbnailInfo source type. For a property with system name X, the column is X +
        /// "ImageType". updateThumbnailIcons reads this column back.
        /// </summary>
        private const string ImageTypePostFix = "ImageType";
        /// <summary>
        /// Holds the entity class sort priority from the configuration; it is written only once,
        /// when the entity's row is first created.
        /// </summary>
        private const string EntityWeightFieldName = "EntityWeight";
        /// <summary>
        /// Holds a copy of the value of whichever property has the system name
        /// DefaultSortPropertyId, so that sorting can use a fixed column name.
        /// </summary>
        private const string DefaultSortFieldName = "DefaultSort";
        private Configuration m_config;
        private IVaultNavigationModel m_navModel;
        /// <summary>
        /// Upper bound in unscaled pixels: getIconSizeFromWidth clamps widths to it, and
        /// setRowHeight caps picture column heights at its DPI-scaled value.
        /// </summary>
        private const int MaxRowHeight = 150;
        /// <summary>
        /// Edge sizes passed to resizeThumbnailViewThumbnails for the large, medium and small
        /// thumbnail view styles; the small size is also the upper limit for Icons48.
        /// </summary>
        private const int m_largeThumbnailSize = 128;
        private const int m_mediumThumbnailSize = 96;
        private const int m_smallThumbnailSize = 48;
        private GridControl gridControl;
        private GridView detailGridView;
        private LayoutView listView;
        private LayoutView thumbnailView;
        private LayoutViewColumn thumbnailViewThumbnailColumn;
        private LayoutViewField layoutViewField_thumbnailViewThumbnailColumn;
        /// <summary>
        /// Holds one row per entity, with a column per property system name plus the weight,
        /// default-sort and image-type companion columns.
        /// </summary>
        private DataTable m_dataTable;
        private PropertyValueSettings m_propertySettings;
        /// <summary>
        /// Keyed by a group path built by getGroupRowPath; a path with no entry counts as expanded
        /// when restoreExpansionState runs.
        /// </summary>
        private Dictionary<string, bool> m_expandedGroups;
        /// <summary>
        /// Forward map from entity to row. Its key comparer can be replaced by
        /// SetEntityEqualityComparer, so two distinct entity objects may share one row.
        /// </summary>
        private Dictionary<IEntity, DataRow> m_entitiesToRow;
        /// <summary>
        /// Reverse map from row to entity, filled at the same moment as the forward map. DataRow
        /// does not override Equals, so rows are matched by reference.
        /// </summary>
        private Dictionary<DataRow, IEntity> m_rowToEntities;
        /// <summary>
        /// Entities still waiting for values; each one is removed as soon as a batch containing it
        /// is processed, even if that batch holds no values for it.
        /// </summary>
        private HashSet<IEntity> m_pendingThumbnails;

        #region Property Value Step Methods
        /// <summary>
        /// Merges one batch of property values into the table. The lock on this keeps batches from
        /// interleaving. BeginDataUpdate/EndDataUpdate and BeginLoadData/EndLoadData bracket the
        /// whole batch, so the grid refreshes once per batch rather than once per cell.
        /// </summary>
        private void getPropertyValueResults_incremental(PropertyValues values)
        {
            lock (this)
            {
                gridControl.MainView.BeginDataUpdate();
                m_dataTable.BeginLoadData();

                // Takes a snapshot of the current navigation content as a set, which makes each
                // membership test constant time; results for entities no longer shown are dropped.
                HashSet<IEntity> visibleEntities = new HashSet<IEntity>(m_navModel.Content);
                foreach (IEntity entity in values.Entities)
                {
                    if (visibleEntities.Contains(entity))  // Its possible that the navigation model changed before we could process the result
                    {
                        m_pendingThumbnails.Remove(entity);  // this entity is no longer pending

                        Dictionary<PropertyDefinition, PropertyValue> propVals = values.GetValues(entity);
                        // An entity whose value dictionary is null or empty gets no row, though it
                        // has already left the pending set.
                        if (propVals != null && propVals.Count > 0)
                        {
                            bool isNewEntityRow = false;
                            DataRow entityRow;

                            // A new row is registered in both maps at once but is added to the
                            // table only after every column is filled, so the grid never shows a
                            // half-populated row.
                            if (!m_entitiesToRow.ContainsKey(entity))
                            {
                                isNewEntityRow = true;

                                entityRow = m_dataTable.NewRow();
                                m_entitiesToRow[entity] = entityRow;
                                m_rowToEntities[entityRow] = entity;
                                entityRow[EntityWeightFieldName] = m_config.GetEntityClassSortPriority(entity.EntityClass.Id);
                            }
                            else
                            {
                                entityRow = m_entitiesToRow[entity];
                            }

                            foreach (KeyValuePair<PropertyDefinition, PropertyValue> kvp in propVals)
                            {
                                // A missing PropertyValue is treated as a null value and becomes
                                // DBNull further down.
                                object value = (kvp.Value == null) ? null : kvp.Value.Value;

                                // We need special handling of the ImageInfo datatype. This is required to support lifecycle state icons.
                                ImageInfo imageInfo = value as ImageInfo;
                                // Lifecycle-style icons arrive as ImageInfo. The image is
                                // registered in the column's image list under its tag, and the
                                // cell stores the tag, which serves as the key into that list.
                                if (imageInfo != null)
                                {
                                    ColumnSettings columnSettings = m_config.GetColumnSettings(kvp.Key.SystemName);

                                    if (columnSettings != null && columnSettings.ImageList != null)
                                    {
                                        //get the image from the imageinfo and add it to the imagelist with the corresponding tag
                                        Image img = imageInfo.GetImage();

                                        // When the image list does not allow dynamic adding, the
                                        // tag is still stored, so it has to name an image the list
                                        // already holds.
                                        if (img != null && columnSettings.ImageList.AllowDynamicAddingOfMissingImages)
                                        {
                                            columnSettings.ImageList.AssignImage(img, imageInfo.Tag, imageInfo.Description);
                                        }

                                        //keep the tag to add to the data grid
                                        value = imageInfo.Tag;
                                    }

                                    // dispose of the ImageInfo because it is no longer needed.
                                    imageInfo.Dispose();
                                }

                                // Thumbnails are decoded from bytes, replaced by a blank 16-pixel
                                // image when missing or undecodable, passed through ScaleImage
                                // with factor 1.0, and stored back as bytes. As a result the
                                // column always holds a byte array for thumbnail properties.
                                if (kvp.Key.DataType == PropertyDefinition.PropertyDataType.Thumbnail)
                                {
                                    ThumbnailInfo thumbnailInfo = value as ThumbnailInfo;

                                    Image thumbNail = null;
                                    if (thumbnailInfo != null)
                                    {
                                        thumbNail = ImageUtils.BytesToImage(thumbnailInfo.Image);
                                    }
                                    if (thumbNail == null)
                                    {
                                        thumbNail = Resource.BlankImage_16;
                                    }


                                    if (thumbNail != null)
                                    {
                                        thumbNail = WindowUtilities.ScaleImage(thumbNail, 1.0);
                                        value = ImageUtils.ImageToBytes(thumbNail);
                                    }

                                    if (thumbnailInfo != null)
                                    {
                                        // Records the thumbnail's source type so that
                                        // updateThumbnailIcons can later find the entities whose
                                        // thumbnails came from a 3D model.
                                        entityRow[kvp.Key.SystemName + ImageTypePostFix] = thumbnailInfo.Source;

                                        // dispose of the ThumbnailInfo because it is no longer needed.
                                        thumbnailInfo.Dispose();
                                    }
                                }

                                if (value == null)
                                {
                                    // DataRow columns need DBNull rather than null for an absent
                                    // value.
                                    value = DBNull.Value;
                                }

                                // The default-sort copy is written before the property's own
                                // column, and both receive the same converted value.
                                if (kvp.Key.SystemName.Equals(m_config.DefaultSortPropertyId))
                                {
                                    entityRow[DefaultSortFieldName] = value;
                                }

                                entityRow[kvp.Key.SystemName] = value;
                            }

                            // Existing rows were updated in place, so only rows created in this
                            // batch are added to the table.
                            if (isNewEntityRow)
                            {
                                m_dataTable.Rows.Add(entityRow);
                            }
                        }
                    }
                }
                m_dataTable.EndLoadData();
                gridControl.MainView.EndDataUpdate();
            }
        }

        /// <summary>
        /// Requests the given thumbnail properties again, but only for entities where at least one
        /// of those properties has the ThreeDModel source type stored in its companion column; all
        /// other entities keep their current image.
        /// </summary>
        private void updateThumbnailIcons(IEnumerable<PropertyDefinition> propDefs)
        {
            List<PropertyDefinition> propDefsList = new List<PropertyDefinition>(propDefs);
            List<IEntity> entitiesWithGeometricThumbnails = new List<IEntity>();
            foreach (IEntity entity in m_entitiesToRow.Keys)
            {
                // A companion column that is DBNull or absent makes the enum cast throw; the empty
                // catch then skips that entity and continues with the rest.
                try
                {
                    if (!m_entitiesToRow.ContainsKey(entity))
                        continue;

                    DataRow dr = m_entitiesToRow[entity];
                    foreach (PropertyDefinition propDef in propDefs)
                    {
                        if ((ThumbnailInfo.ThumbnailType) dr[propDef.SystemName + ImageTypePostFix] ==
                            ThumbnailInfo.ThumbnailType.ThreeDModel)
                        {
                            entitiesWithGeometricThumbnails.Add(entity);
                            break;
                        }
                    }
                }
                catch
                {
                }
            }

            // Passes CancellationToken.None, so this request cannot be cancelled from here.
            this.getPropertyValues(entitiesWithGeometricThumbnails, propDefsList, CancellationToken.None);
        }

        /// <summary>
        /// Draws an image centred in bounds. With maintainAspectRatio the fit is computed in
        /// physical inches (pixels divided by DPI). For example, a 100x100 image at 96 DPI is about
        /// 1.04 by 1.04 inches. In a 200x100 box the ratios are widthRatio 192 and heightRatio 96,
        /// so the else branch applies: height becomes 100 and width 100. With dpiScale 1 the image
        /// is then drawn at left + 50.
        /// </summary>
        private static void drawCenteredImage(Graphics graphics, Rectangle bounds, Image image, bool maintainAspectRatio)
        {
            float left = bounds.Left;
            float width = bounds.Width;
            float top = bounds.Top;
            float height = bounds.Height;
            SizeF destSize = new SizeF(image.Width, image.Height);
            if (maintainAspectRatio)
            {
                float heightInches = image.Height / image.VerticalResolution;
                float widthInches = image.Width / image.HorizontalResolution;
                float heightRatio = bounds.Height / heightInches;
                float widthRatio = bounds.Width / widthInches;
                // Whichever axis fills the box first sets the limit; the other dimension is
                // derived from the image's inch proportions.
                if (widthRatio <= heightRatio)
                {
                    destSize.Width = bounds.Width;
                    if (image.HorizontalResolution > 0)
                    {
                        destSize.Height = destSize.Width * heightInches / widthInches;
                    }
                }
                else
                {
                    destSize.Height = bounds.Height;
                    if (image.VerticalResolution > 0)
                    {
                        destSize.Width = destSize.Height * widthInches / heightInches;
                    }
                }
            }

            // The DPI scale is applied both to the centring offsets and to the final drawn size.
            float dpiScale = (float)WindowUtilities.GetDpiScale();

            if (destSize.Width < width)
            {
                left = bounds.Left + (bounds.Width - destSize.Width*dpiScale)/2;
                width = destSize.Width;
            }

            if (destSize.Height < height)
            {
                top = bounds.Top + (bounds.Height - destSize.Height * dpiScale) / 2;
                height = destSize.Height;
            }

            graphics.DrawImage(image, new RectangleF(left, top, width * dpiScale, height * dpiScale));
        }

        /// <summary>
        /// Builds the tooltip for a cell. It starts from the display text, or from the value's
        /// ToString when that text is empty. A column-specific handler and then a global handler
        /// may each rewrite it, and the global handler receives the column handler's output. Null
        /// means no tooltip.
        /// </summary>
        private string getToolTip(GridColumn column, int rowHandle)
        {
            ColumnView view = gridControl.MainView as ColumnView;
            if (view == null)
            {
                return null;
            }

            string displayText = view.GetRowCellDisplayText(rowHandle, column);
            object cellValue = view.GetRowCellValue(rowHandle, column);

            if (string.IsNullOrEmpty(displayText) && cellValue != null)
            {
                displayText = cellValue.ToString();
            }

            // Kept so that the code can tell afterwards whether either handler changed the text.
            string originalDisplayText = displayText;

            PropertyDefinition propDef;
            IEntity entity;
            DataRow dr = detailGridView.GetDataRow(rowHandle);
            // Custom handlers run only when the column maps to a known property definition and the
            // row maps to an entity.
            if (dr != null && m_availablePropDefs.TryGetValue(column.FieldName, out propDef) &&
                m_rowToEntities.TryGetValue(dr, out entity))
            {
                ColumnSettings columnSettings = m_config.GetColumnSettings(propDef.SystemName);
                if (columnSettings != null && columnSettings.GetToolTip != null)
                {
                    displayText = columnSettings.GetToolTip(entity, cellValue, displayText);
                }

                if (OptionsCustomizations.GetCustomTooltipHandler != null)
                {
                    displayText = OptionsCustomizations.GetCustomTooltipHandler(entity, propDef, cellValue,
                        displayText);
                }
            }

            // Don't show a tooltip when the contents are fully visible
            if (displayText != null
                && displayText.Equals(originalDisplayText, StringComparison.Ordinal)
                && !(column.ColumnEdit is RepositoryItemImageComboBox)
                && !(column.RealColumnEdit is RepositoryItemCheckEdit))
            {
                // An unchanged text adds nothing for ordinary cells. Image combo and check columns
                // still get it, because those cells show an icon or a checkbox instead of the
                // text.
                displayText = null;
            }

            return displayText;
        }

        /// <summary>
        /// Maps a pixel width to a shell icon size after clamping it to MaxRowHeight. Examples: 16
        /// gives Icons16, 20 gives Icons32, 40 gives Icons48 (not below 32, at most 48), and 200 is
        /// clamped to 150, giving Icons96.
        /// </summary>
        private ShellIconSize getIconSizeFromWidth(int width)
        {
            if (width > MaxRowHeight)
                width = MaxRowHeight;

            if (width <= 16)
                return ShellIconSize.Icons16;
            if (width < 32)
                return ShellIconSize.Icons32;
            if (width <= m_smallThumbnailSize)
                return ShellIconSize.Icons48;
            return ShellIconSize.Icons96;
        }

        /// <summary>
        /// Sets the detail row height. It starts from the font height plus 2 scaled pixels and
        /// grows to the widest visible picture column, capped at a scaled 150. Afterwards it
        /// scrolls up to fill empty space below the last row. Example: height 40, grid 400 high, 5
        /// rows laid out: (400 - 200) / 40 = 5 spare rows. A top row of 3 becomes 0, and a top row
        /// of 8 becomes 3.
        /// </summary>
        private void setRowHeight(float factor = -1)
        {
            // determine the minimum row height by the text height of the font plus a little bit of padding.
            int height = (int)gridControl.Font.GetHeight() + WindowUtilities.ScaleLength(2);

            // loop through all of the columns, finding the largest width of any RepositoryItemPictureEdit
            foreach (GridColumn col in detailGridView.VisibleColumns)
            {
                if (col.ColumnEdit is RepositoryItemPictureEdit && col.VisibleWidth > height)
                {
                    height = Math.Min(col.VisibleWidth, WindowUtilities.ScaleLength(MaxRowHeight));
                }
            }

            // we need to also take into account the DPI scaling.
            if (factor <= 0)
            {
                // A non-positive factor is the default, meaning the grid's current scale factor is
                // used.
                factor = gridControl.ScaleFactor.Height;
            }

            // The height was measured in scaled pixels, so it is divided by the factor before it
            // is assigned.
            detailGridView.RowHeight = (int)(height / factor);

            GridViewInfo gridViewInfo = detailGridView.GetViewInfo() as GridViewInfo;
            if (gridViewInfo != null)
            {
                var remainingRows = (gridControl.Height - gridViewInfo.RowsInfo.Count*height)/height;
                if (detailGridView.TopRowIndex > 0 && remainingRows > 0)
                {
                    if (remainingRows > detailGridView.TopRowIndex)
                    {
                        detailGridView.TopRowIndex = 0;
                    }
                    else
                    {
                        detailGridView.TopRowIndex -= remainingRows;
                    }
                }
            }
        }

        // Reset the row height after a font-changed scale operation is completed.
        protected override void ScaleControl(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified)
        {
            // Runs with the incoming factor before the base scaling, so the row height matches the
            // new scale instead of the current ScaleFactor.
            this.setRowHeight(factor.Height);
            base.ScaleControl(factor, specified);
        }

        /// <summary>
        /// Walks from a group row up to the root, collecting display texts innermost first and
        /// joining them with colons. A group "B" under a group "A" gives "B:A". Two groups with the
        /// same texts along their path therefore share one expansion entry.
        /// </summary>
        private string getGroupRowPath(GridView gridView, int rowHandle)
        {
            List<string> groupPath = new List<string>();
            int rh = rowHandle;
            while (rh != GridControl.InvalidRowHandle)
            {
                groupPath.Add(gridView.GetGroupRowDisplayText(rh));
                rh = gridView.GetParentRowHandle(rh);
            }

            return string.Join(":", groupPath.ToArray());
        }

        /// <summary>
        /// Returns null for group rows and for rows not in the reverse map, since neither has an
        /// entity.
        /// </summary>
        private IEntity getEntityFromRowHandle(ColumnView view, int rowHandle)
        {
            IEntity entity = null;
            DataRow row = view.GetDataRow(rowHandle);
            if (row != null)
            {
                if (m_rowToEntities.ContainsKey(row))
                {
                    entity = m_rowToEntities[row];
                }
            }

            return entity;
        }

        /// <summary>
        /// Expands every visible group row that is recorded as expanded or not recorded at all.
        /// Handles are gathered before any group is expanded, because expanding changes RowCount
        /// and the visible indexes.
        /// </summary>
        private void restoreExpansionState()
        {
            GridView gridView = gridControl.MainView as GridView;
            if (gridView == null)
            {
                return;
            }

            int rowCount = gridView.RowCount;
            List<int> rowsToExpand = new List<int>();
            for (int i = 0; i < rowCount; i++)
            {
                int rowHandle = gridView.GetVisibleRowHandle(i);
                if (gridView.IsGroupRow(rowHandle))
                {
                    string groupRowPath = getGroupRowPath(gridView, rowHandle);
                    if (!m_expandedGroups.ContainsKey(groupRowPath)
                        || m_expandedGroups[groupRowPath])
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
        /// Layout views have no group rows, so anything that is not a GridView answers false.
        /// </summary>
        private bool isGroupRow(BaseView view, int rowHandle)
        {
            GridView gridView = view as GridView;
            return gridView != null && gridView.IsGroupRow(rowHandle);
        }

        /// <summary>
        /// Focuses the entity's row. In multi-select mode it also replaces the selection with that
        /// single row, inside one Begin/EndSelection batch. Entities that are unknown or not
        /// visible are ignored.
        /// </summary>
        private void selectEntity(IEntity entity)
        {
            ColumnView view = gridControl.MainView as ColumnView;
            if (view == null)
            {
                return;
            }

            if (m_entitiesToRow.ContainsKey(entity))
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
        /// Restores focus and selection. Entities missing from the table are skipped. If a known
        /// entity has no visible row because it is filtered out or inside a collapsed group, and
        /// retryHiddenEntities is set, column filters are cleared and groups expanded, then the
        /// method runs once more with retry off. This limits the recursion to one level.
        /// </summary>
        private void selectEntities(IEntity focusedEntity, IEnumerable<IEntity> selectedEntities, bool retryHiddenEntities)
        {
            ColumnView view = gridControl.MainView as ColumnView;
            if (view == null)
            {
                return;
            }

            view.BeginSelection();
            view.ClearSelection();
            bool hasHidden = false;

            if (focusedEntity != null && m_entitiesToRow.ContainsKey(focusedEntity))
            {
                int focusedRowHandle = entityToRowHandle(focusedEntity);
                if (focusedRowHandle != GridControl.InvalidRowHandle)
                {
                    view.FocusedRowHandle = focusedRowHandle;
                }
                else
                {
                    hasHidden = true;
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
                            hasHidden = true;
                        }
                    }
                }
            }

            if (hasHidden && retryHiddenEntities)
            {
                // Clearing filters and expanding groups makes filtered-out or collapsed rows
                // visible again, so the second pass can find their handles.
                view.ClearColumnsFilter();
                if (view.GroupedColumns.Count > 0)
                {
                    detailGridView.ExpandAllGroups();
                }
                selectEntities(focusedEntity, selectedEntities, false);
            }

            view.EndSelection();
        }

        /// <summary>
        /// Scans the visible rows linearly, skipping group rows, until it finds the row mapped to
        /// the entity. It returns InvalidRowHandle for a null entity, a main view that is not a
        /// ColumnView, or an entity with no visible row. The cost is linear per call.
        /// </summary>
        private int entityToRowHandle(IEntity entity)
        {
            int rowHandle = GridControl.InvalidRowHandle;
            ColumnView view = gridControl.MainView as ColumnView;
            if (view != null)
            {
                if (entity != null)
                {
                    for (int i = 0; i < view.RowCount; i++)
                    {
                        int visibleRowHandle = view.GetVisibleRowHandle(i);
                        if (!isGroupRow(view, visibleRowHandle))
                        {
                            DataRow dataRow = view.GetDataRow(visibleRowHandle);
                            if (dataRow != null)
                            {
                                if (m_rowToEntities.ContainsKey(dataRow)
                                    && entity.Equals(m_rowToEntities[dataRow]))
                                {
                                    rowHandle = visibleRowHandle;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return rowHandle;
        }

        /// <summary>
        /// Switches the main view. The focused and selected entities are captured first, because
        /// row handles in one view have no meaning in another. Group rows in the selection give
        /// null entities, which selectEntities skips.
        /// </summary>
        private void switchView(BehaviorOptions.ViewStyle viewStyle)
        {
            List<IEntity> selectedEntities = new List<IEntity>();
            IEntity focusedEntity = null;

            ColumnView activeView = gridControl.MainView as ColumnView;
            if (activeView != null)
            {
                focusedEntity = getEntityFromRowHandle(activeView, activeView.FocusedRowHandle);
                if (OptionsBehavior.MultiSelect)
                {
                    int[] selectedRows = activeView.GetSelectedRows();
                    if (selectedRows != null)
                    {
                        foreach (int handle in selectedRows)
                        {
                            selectedEntities.Add(getEntityFromRowHandle(activeView, handle));
                        }
                    }
                }
            }

            // Collects the property definitions that must be fetched for every entity because the
            // new view displays them.
            List<PropertyDefinition> updatedPropDef = new List<PropertyDefinition>();
            if (viewStyle == BehaviorOptions.ViewStyle.DetailView)
            {
                gridControl.FocusedView = detailGridView;
                gridControl.MainView = detailGridView;

                foreach (GridColumn column in detailGridView.VisibleColumns)
                {
                    bool isThumbnailCol = false;
                    if (!column.FieldName.Equals(m_config.NamePropertyId)
                        && m_config.PropertyDefinitions.ContainsKey(column.FieldName))
                    {
                        // Do not update the values of the IconProperty column unless the listView was the activeView.
                        if (column.FieldName.Equals(m_config.IconPropertyId) &&
                            activeView != listView ||
                            column.FieldName.Equals(m_config.ThumbnailPropertyId) &&
                            activeView != thumbnailView ||
                            !column.FieldName.Equals(m_config.IconPropertyId) &&
                            activeView == listView ||
                            !column.FieldName.Equals(m_config.ThumbnailPropertyId) &&
                            activeView == thumbnailView)
                        {
                            updatedPropDef.Add(m_config.PropertyDefinitions[column.FieldName]);
                            if (column.FieldName.Equals(m_config.ThumbnailPropertyId))
                                isThumbnailCol = true;
                        }
                    }


                    // The user may have resized the thumbnail column. If the resulting icon size
                    // differs from the stored one, the size is updated and 3D thumbnails are
                    // fetched again, unless the column is already queued for a full fetch.
                    if (column.FieldName.Equals(m_config.ThumbnailPropertyId))
                    {
                        // we need to verify that the ShellIconSize is the size of the column, which
                        //  may have been changed by the user dragging the slider.
                        ShellIconSize iconSize = this.getIconSizeFromWidth(column.VisibleWidth);
                        if (m_propertySettings.GetPropertyIconSize(m_config.ThumbnailPropertyId) != iconSize)
                        {
                            m_propertySettings.SetPropertyIconSize(m_config.ThumbnailPropertyId, iconSize);
                            if (!isThumbnailCol)
                            {
                                this.updateThumbnailIcons(new List<PropertyDefinition>() { m_config.ThumbnailProperty });
                            }
                        }
                    }
                }
            }
            else if (viewStyle == BehaviorOptions.ViewStyle.ListView)
            {
                gridControl.FocusedView = listView;
                gridControl.MainView = listView;

                // Coming from the detail view, the icon and name are fetched only if their columns
                // were hidden there; coming from any other view, the icon property is always
                // fetched.
                if (activeView == detailGridView)
                {
                    GridColumn iconColumn = (detailGridView.Columns.ColumnByFieldName(m_config.IconPropertyId));
                    if (iconColumn == null || !iconColumn.Visible)
                    {
                        if (m_config.IconProperty != null)
                        {
                            updatedPropDef.Add(m_config.IconProperty);
                        }
                    }
                    GridColumn nameColumn = (detailGridView.Columns.ColumnByFieldName(m_config.NamePropertyId));
                    if ((nameColumn == null || !nameColumn.Visible) && m_config.NameProperty != null)
                    {
                        updatedPropDef.Add(m_config.NameProperty);
                    }
                }
                else
                {
                    updatedPropDef.Add(m_config.IconProperty);
                }
            }
            else if (viewStyle == BehaviorOptions.ViewStyle.SmallThumbnailView ||
                viewStyle == BehaviorOptions.ViewStyle.MediumThumbnailView ||
                viewStyle == BehaviorOptions.ViewStyle.LargeThumbnailView)
            {
                gridControl.FocusedView = thumbnailView;
                gridControl.MainView = thumbnailView;

                // Same rule as for the list view, but for the thumbnail and name properties.
                if (activeView == detailGridView)
                {
                    GridColumn iconColumn = (detailGridView.Columns.ColumnByFieldName(m_config.ThumbnailPropertyId));
                    if (iconColumn == null || !iconColumn.Visible)
                    {
                        if (m_config.ThumbnailProperty != null)
                        {
                            updatedPropDef.Add(m_config.ThumbnailProperty);
                        }
                    }
                    GridColumn nameColumn = (detailGridView.Columns.ColumnByFieldName(m_config.NamePropertyId));
                    if ((nameColumn == null || !nameColumn.Visible) && m_config.NameProperty != null)
                    {
                        updatedPropDef.Add(m_config.NameProperty);
                    }
                }
                else if (activeView == thumbnailView)
                {
                    // we need to verify that the ShellIconSize is the size of the column, which
                    //  may have been changed by the user dragging the slider.
                    ShellIconSize iconSize = this.getIconSizeFromWidth(thumbnailViewThumbnailColumn.LayoutViewField.EditorPreferredWidth);
                    if (iconSize != m_propertySettings.GetPropertyIconSize(m_config.ThumbnailPropertyId))
                    {
                        m_propertySettings.SetPropertyIconSize(m_config.ThumbnailPropertyId, iconSize);
                        this.updateThumbnailIcons(new List<PropertyDefinition>() { m_config.ThumbnailProperty });
                    }
                }
                else
                {
                    updatedPropDef.Add(m_config.ThumbnailProperty);
                }

                // Sets the thumbnail edge size for the chosen style; the icon size is then checked
                // again against the resized editor width.
                if (viewStyle == BehaviorOptions.ViewStyle.SmallThumbnailView)
                {
                    resizeThumbnailViewThumbnails(m_smallThumbnailSize);
                }
                else if (viewStyle == BehaviorOptions.ViewStyle.MediumThumbnailView)
                {
                    resizeThumbnailViewThumbnails(m_mediumThumbnailSize);
                }
                else
                {
                    resizeThumbnailViewThumbnails(m_largeThumbnailSize);
                }

                // we need to verify that the ShellIconSize is the size of the column, which
                //  may have been changed by the user dragging the slider.
                ShellIconSize size = this.getIconSizeFromWidth(this.layoutViewField_thumbnailViewThumbnailColumn.EditorPreferredWidth);
                if (m_propertySettings.GetPropertyIconSize(m_config.ThumbnailPropertyId) != size)
                {
                    m_propertySettings.SetPropertyIconSize(m_config.ThumbnailPropertyId, size);
                    this.updateThumbnailIcons(new List<PropertyDefinition>() { m_config.ThumbnailProperty });
                }
            }

            // Any new columns trigger a fetch for all loaded entities. Otherwise
            // loadVisibleThumbnails runs instead.
            if (updatedPropDef.Count > 0)
            {
                List<IEntity> entities = new List<IEntity>(m_entitiesToRow.Keys);

                getPropertyValues(entities, updatedPropDef, CancellationToken.None);
            }
            else
            {
                this.loadVisibleThumbnails();
            }

            // Expansion is restored before selecting, so entities inside previously expanded
            // groups already have visible handles.
            restoreExpansionState();

            selectEntities(focusedEntity, selectedEntities, true);
        }
        #endregion

        #region Grid Customizations
        /// <summary>
        /// Flips horizontal and vertical lines independently. Each flips to False only when it is
        /// exactly True, so a Default value becomes True.
        /// </summary>
        public void ToggleShowGridLines()
        {
            detailGridView.OptionsView.ShowHorizontalLines =
                detailGridView.OptionsView.ShowHorizontalLines == DefaultBoolean.True
                    ? DefaultBoolean.False
                    : DefaultBoolean.True;
            detailGridView.OptionsView.ShowVerticalLines =
                detailGridView.OptionsView.ShowVerticalLines == DefaultBoolean.True
                    ? DefaultBoolean.False
                    : DefaultBoolean.True;
        }

        /// <summary>
        /// True only when both line kinds are explicitly True; Default counts as hidden.
        /// </summary>
        public bool GridLinesVisible()
        {
            return detailGridView.OptionsView.ShowHorizontalLines == DefaultBoolean.True
                   && detailGridView.OptionsView.ShowVerticalLines == DefaultBoolean.True;
        }

        public void ToggleShowBanding()
        {
            // Odd-row appearance is the banding effect, so flipping it turns banding on or off.
            detailGridView.OptionsView.EnableAppearanceOddRow = !detailGridView.OptionsView.EnableAppearanceOddRow;
        }

        public bool BandingVisible()
        {
            return detailGridView.OptionsView.EnableAppearanceOddRow;
        }

        public void ToggleAutomaticColumnSizing()
        {
            // With automatic width on, the detail grid's column widths follow the view width.
            detailGridView.OptionsView.ColumnAutoWidth = !detailGridView.OptionsView.ColumnAutoWidth;
        }

        public bool IsAtomaticColumnSizingSet()
        {
            return detailGridView.OptionsView.ColumnAutoWidth;
        }
        #endregion

        /// <summary>
        /// Replaces the entity-to-row map with a new, empty one that uses the given comparer, or
        /// the default comparer for null. The row-to-entity map keeps its entries, so the two maps
        /// stay in step only if this runs before any rows are added.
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
    }
}
