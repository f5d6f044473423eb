/*
 * Keeps a DevExpress grid backed by a DataTable in step with Vault entities and their property
 * values, and switches that grid between details, list and thumbnail layouts. Incoming property
 * values fill or update one DataRow per entity, and two dictionaries (m_entitiesToRow and
 * m_rowToEntities) map between rows and entities. Selection, tooltips and group expansion all use
 * these maps to turn grid row handles back into entities. On a layout switch, switchView records
 * the focused and selected entities, swaps the main view, and requests only the property
 * definitions the new view needs. It then restores group expansion and reselects the same
 * entities, clearing filters and expanding groups if they are hidden.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Windows.Forms;

using AcWf = Autodesk.DataManagement.Client.Framework.Forms;

using DataObject = System.Windows.Forms.DataObject;
using Label = System.Windows.Controls.Label;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Interop;
using Autodesk.DataManagement.Client.Framework.Vault.Explorer;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Forms;
using Vaultp = Autodesk.DataManagement.Client.Framework.Vault.Forms.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using static Autodesk.DataManagement.Client.Framework.Vault.Forms.Library;
using static Autodesk.DataManagement.Client.Framework.Vault.Library;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.EventLog;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Jobs;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.Extensions;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.PropertyChecking;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Settings;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Menu;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    /// <summary>
    /// A columnar based view of the content of a Vault.
    /// </summary>
    public partial class ClassicVaultBrowserControl : System.Windows.Forms.UserControl, IGridCustomizationProvider, ICopyDesignMainViewHandler
    {
        /// <summary>
        /// Merges a batch of property values into the table, creating a row the first time an
        /// entity has values and updating it in place after that. Image-type values are converted
        /// into forms a DataTable cell can hold: an image-list tag, or thumbnail bytes plus a
        /// hidden source column.
        /// </summary>
        private void getPropertyValueResults_incremental(PropertyValues values)
        {
            // Locking on the control instance keeps the table and both entity/row maps from being
            // changed by other code that locks on this instance while the batch is applied.
            lock (this)
            {
                // The view and the table suspend refreshes and index maintenance until EndLoadData
                // and EndDataUpdate are called at the end of the batch, so many cell writes cause
                // one refresh.
                gridControl.MainView.BeginDataUpdate();
                m_dataTable.BeginLoadData();
                

                // A set built from the navigation model's current content gives constant-time
                // checks of whether each returned entity is still shown.
                HashSet<IEntity> entities = new HashSet<IEntity>(m_navModel.Content);

                foreach (IEntity e in values.Entities)
                {
                    if (entities.Contains(e) == false)
                    {
                        // this should be from a query we've already cancelled and are no longer interested in.
                        continue;
                    }
                    // Results have arrived for this entity, so it no longer counts as waiting for
                    // a thumbnail.
                    m_pendingThumbnails.Remove(e);

                    // Entities with a null or empty value collection get no row at all.
                    if (values.GetValues(e) != null && values.GetValues(e).Count > 0)
                    {
                        // Get the the appropriate data row to populate.
                        bool isNewRow = false;
                        DataRow dr;

                        if (!m_entitiesToRow.ContainsKey(e))
                        {
                            // A new row is registered in both maps before it is filled, so later
                            // batches for the same entity find and update it instead of adding a
                            // duplicate.
                            isNewRow = true;
                            dr = m_dataTable.NewRow();
                            m_entitiesToRow[e] = dr;
                            m_rowToEntities[dr] = e;
                            // The weight column holds the entity class's sort priority; it is
                            // written only when the row is created.
                            dr[EntityWeightFieldName] = m_config.GetEntityClassSortPriority(e.EntityClass.Id);
                        }
                        else
                        {
                            dr = m_entitiesToRow[e];
                        }
                        
                        // loop through each value of returned property values.
                        var values1 = values.GetValues(e);
                        foreach (var v in values1)
                        {
                            // Each property value wraps its real value, and an empty wrapper
                            // becomes null here.
                            object value = (v.Value == null) ? null : v.Value.Value;

                            //Update the image list that we provide for use in certain columns.
                            ImageInfo imageInfo = value as ImageInfo;
                            // When the column has an image list, the cell stores the image's tag,
                            // which is a key into that list, rather than the image. The icon is
                            // added to the list only when the list allows dynamic additions. The
                            // ImageInfo is disposed after this block whether or not a list was
                            // found.
                            if (imageInfo != null)
                            {
                                var columnSettings = m_config.GetColumnSettings(v.Key.SystemName);
                                if (columnSettings != null && columnSettings.ImageList != null)
                                {
                                    Image icon = imageInfo.GetImage();
                                    if (icon != null && columnSettings.ImageList.AllowDynamicAddingOfMissingImages)
                                    {
                                        columnSettings.ImageList.AssignImage(icon, imageInfo.Tag, imageInfo.Description, false);
                                    }
                                    value = imageInfo.Tag;
                                }

                                imageInfo.Dispose();
                            }

                            // Save the string that indicates the source of the thumbnails (ex. "SolidWorks") in a hidden column.
                            if (v.Key.DataType == PropertyDefinition.PropertyDataType.Thumbnail)
                            {
                                // The thumbnail bytes are decoded to an image, and the 16-pixel
                                // blank resource is used when there are no bytes or they don't
                                // decode. The image is then run through ScaleImage with a factor
                                // of 1 and stored back as bytes, so every thumbnail cell holds a
                                // byte array.
                                var thumbInfo = value as ThumbnailInfo;
                                Image image = null;

                                if (thumbInfo != null)
                                {
                                    image = ImageUtils.BytesToImage(thumbInfo.Image);                                  
                                }

                                if (image == null)
                                {
                                    image = Resource.BlankImage_16;
                                }

                                if (image != null)
                                {
                                    image = WindowUtilities.ScaleImage(image, 1d);
                                    value = ImageUtils.ImageToBytes(image);
                                }

                                if (thumbInfo != null)
                                {
                                    // The thumbnail's source goes into the hidden companion column
                                    // named with ImageTypePostFix. updateThumbnailIcons later
                                    // reads this column back as a ThumbnailInfo.ThumbnailType.
                                    dr[v.Key.SystemName + ImageTypePostFix] = thumbInfo.Source;
                                    thumbInfo.Dispose();
                                }
                            }

                            // DataTable cells need DBNull.Value rather than null for a missing
                            // value.
                            if (value == null) value = DBNull.Value;

                            // The value of the configured default-sort property is copied into the
                            // dedicated sort column as well as its own column.
                            if (v.Key.SystemName.Equals(m_config.DefaultSortPropertyId))
                            {
                                dr[DefaultSortFieldName] = value;
                            }

                            dr[v.Key.SystemName] = value;
                        }
                        
                        // A new row joins the table only after all its fields are set, so it
                        // appears already filled; existing rows were changed in place and need no
                        // add.
                        if (isNewRow)
                        {
                            // Finally, add the row to the datatable.
                            m_dataTable.Rows.Add(dr);
                        }
                    }
                }

                m_dataTable.EndLoadData();
                gridControl.MainView.EndDataUpdate();
            }
        }

        /// <summary>
        /// Re-requests the given property definitions for every known entity whose companion type
        /// column holds ThumbnailType.Thumbnail for at least one of those definitions. The break
        /// stops the inner loop once one definition matches, so each entity is added once. The
        /// empty catch skips a row whose companion column is missing or holds DBNull, since the
        /// enum cast throws for those.
        /// </summary>
        private void updateThumbnailIcons(IEnumerable<PropertyDefinition> propDefs)
        {
            List<PropertyDefinition> propDefsList = new List<PropertyDefinition>(propDefs);
            List<IEntity> entities = new List<IEntity>();

            //Collect all entities we know about that may have a thumbnail available.
            foreach (IEntity entity in m_entitiesToRow.Keys)
            {
                try
                {
                    if (m_entitiesToRow.ContainsKey(entity))
                    {
                        DataRow dr = m_entitiesToRow[entity];
                        
                        foreach (PropertyDefinition propDef in propDefs)
                        {
                            if ((ThumbnailInfo.ThumbnailType)dr[propDef.SystemName + ImageTypePostFix] == ThumbnailInfo.ThumbnailType.Thumbnail)
                            {
                                entities.Add(entity);
                                break;
                            }
                        }
                    }
                }
                catch { }
            }

            // Request the batch of updated thumbnails.
            getPropertyValues(entities, propDefsList, CancellationToken.None);
        }

        /// <summary>
        /// Custom code that forces icons to fit into the given bounds, maintaining the aspect ratio
        /// </summary>
        private static void drawCenteredImage(Graphics graphics, Rectangle bounds, Image image, bool maintainAspectRatio)
        {
            // With maintainAspectRatio set, it fits the image to the bounds using its physical
            // size in inches (pixels divided by DPI) and scales along the tighter axis. Example:
            // 32x32 bounds and a 64x32 image at 96 DPI give rh≈0.333 and rw≈0.667. The width ratio
            // 32/0.667=48 is not above the height ratio 32/0.333=96, so the size becomes 32x16. At
            // dpiScale 1 it is drawn at top+8 with height 16. Without the flag, a smaller image
            // keeps its pixel size and is centred, and a larger one is stretched to the bounds.
            float left = bounds.Left;
            float width = bounds.Width;
            float top = bounds.Top;
            float height = bounds.Height;
            SizeF imageSize = new SizeF(image.Width, image.Height);

            if (maintainAspectRatio)
            {
                float rh = image.Height / image.VerticalResolution;
                float rw = image.Width / image.HorizontalResolution;

                // ratio of excess height / overall height
                float excessHeightRatio = bounds.Height / rh;

                // if the excess width to overall width will be greater than the excess height to overall height ratio,
                // were going to constrain the width
                if (bounds.Width / rw <= excessHeightRatio)
                {
                    imageSize.Width = bounds.Width;
                    // The resolution checks guard only the dependent dimension; the constrained
                    // dimension is already set to the bounds.
                    if (image.HorizontalResolution > 0)
                        imageSize.Height = imageSize.Width * rh / rw;
                }
                else
                {
                    imageSize.Height = bounds.Height;
                    if (image.VerticalResolution > 0)
                        imageSize.Width = imageSize.Height * rw / rh;
                }
            }

            float dpiScale = (float)WindowUtilities.GetDpiScale();

            // A dimension smaller than the bounds is centred using the DPI-scaled size. A
            // dimension that is not smaller keeps the full bounds extent, and both are multiplied
            // by dpiScale when drawn.
            if (imageSize.Width < width)
            {
                left = bounds.Left + (bounds.Width - imageSize.Width * dpiScale) / 2;
                width = imageSize.Width;
            }

            if (imageSize.Height < height)
            {
                top = bounds.Top + (bounds.Height - imageSize.Height * dpiScale) / 2;
                height = imageSize.Height;
            }

            graphics.DrawImage(image, new RectangleF(left, top, width * dpiScale, height * dpiScale));
        }

        /// <summary>
        /// Determines the tooltip to display for a column.
        /// This is called when there is not tooltip explicitly set on the column.
        /// </summary>
        /// <param name="column">Column that they tooltip is being rendered for.</param>
        /// <param name="rowHandle">RowHandle that the tooltip is being rendered for.</param>
        /// <returns>The string to use for a tooltip.</returns>
        private string getToolTip(DevExpress.XtraGrid.Columns.GridColumn column, int rowHandle)
        {
            if (!(gridControl.MainView is DevExpress.XtraGrid.Views.Base.ColumnView))
            {
                return null;
            }

            DevExpress.XtraGrid.Views.Base.ColumnView view = (DevExpress.XtraGrid.Views.Base.ColumnView)gridControl.MainView;
            
            // Display text is preferred, and the raw value's ToString() is used when the display
            // text is empty.
            string tooltipText = view.GetRowCellDisplayText(rowHandle, column);
            object value = view.GetRowCellValue(rowHandle, column);
            //if we are to show the property value in a tooltip, default to the raw value
            //if there is no display text.
            if (string.IsNullOrEmpty(tooltipText) && value != null)
                tooltipText = value.ToString();

            // The starting text is kept so it can be compared after the handlers run, to tell
            // whether either of them changed it.
            var defaultTooltip = tooltipText;            

            PropertyDefinition propDef;
            IEntity entity;
            DataRow dr = detailGridView.GetDataRow(rowHandle);
            // Custom handlers run only when the row maps to an entity and the column's field name
            // is a known property definition. The column-level GetToolTip runs first, and its
            // result is passed into the global GetCustomTooltipHandler, so the two chain.
            if (dr != null && m_availablePropDefs.TryGetValue(column.FieldName, out propDef) && m_rowToEntities.TryGetValue(dr, out entity))
            {
                var columnSettings = m_config.GetColumnSettings(propDef.SystemName);
                if (columnSettings != null && columnSettings.GetToolTip != null)
                {
                    tooltipText = columnSettings.GetToolTip(entity, value, tooltipText);                    
                }

                if (OptionsCustomizations.GetCustomTooltipHandler != null)
                {
                    tooltipText = OptionsCustomizations.GetCustomTooltipHandler(entity, propDef, value, tooltipText);
                }
            }

            //Only remove the tooltip if it's the default (required by some properties like Error/Warning)
            if (tooltipText != null
                && tooltipText.Equals(defaultTooltip, StringComparison.Ordinal)
                && !(column.ColumnEdit is DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox)
                && !(column.RealColumnEdit is DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)
                )
            {
                tooltipText = null;
            }

            return tooltipText;
        }

        /// <summary>
        /// Determines the icon size from width
        /// </summary>
        /// <param name="width"></param>
        /// <returns></returns>
        private ShellIconSize getIconSizeFromWidth(int width)
        {
            // Widths are first capped at MaxRowHeight. The bands are then: up to 16 is Small, 17
            // to 31 is SlightlyMedium, 32 to 48 is Medium, and above 48 is ExtraLarge. For
            // example, 40 maps to Medium.
            if (width > MaxRowHeight)
                width = MaxRowHeight;

            if (width <= 16)
                return ShellIconSize.Small;
            else if (width < 32)
                return ShellIconSize.SlightlyMedium;
            else if (width <= 48)
                return ShellIconSize.Medium;
            else
                return ShellIconSize.ExtraLarge;
        }

        /// <summary>
        /// The row height starts at the font height plus a scaled 2 pixels. It grows to the width
        /// of any visible picture-edit column, capped at the scaled MaxRowHeight, and is then
        /// divided by the scale factor. A factor of zero or less, including the default of -1,
        /// means gridControl.ScaleFactor.Height is used. Example: a 40-pixel thumbnail column with
        /// factor 1.5 gives RowHeight 26.
        /// </summary>
        private void setRowHeight(float factor = -1)
        {
            // this is the minium possible height for a row.
            int fontHeightPlusWhiteSpace = (int)gridControl.Font.GetHeight()
                                            + WindowUtilities.ScaleLength(2);

            // find if there is a thumbnail property.
            foreach (var column in detailGridView.VisibleColumns)
            {
                if (column.ColumnEdit is RepositoryItemPictureEdit)
                {
                    // update the row height to the size so the thumbnails fit.
                    // we are account for dpi scaling with the column width but not with the
                    // fontHeightPlusWhileSpace, since scaling of fonts is already taken into account
                    if (column.VisibleWidth > fontHeightPlusWhiteSpace)
                    {
                        fontHeightPlusWhiteSpace = Math.Min(column.VisibleWidth, WindowUtilities.ScaleLength(MaxRowHeight));
                    }
                }
            }

            if (factor <= 0)
            {
                factor = gridControl.ScaleFactor.Height;
            }

            // making sure to account for dpi scaling.
            detailGridView.RowHeight = (int)(fontHeightPlusWhiteSpace / factor);

            // if the total height of the rows is less than the available height, we should
            // show a few rows above the current first visible row, so we don't have large
            // blanks at the end of the view.
            GridViewInfo viewInfo = detailGridView.GetViewInfo() as GridViewInfo;
            if (viewInfo != null)        
            {
                // This counts how many more unscaled-height rows would fit below the displayed
                // ones, using integer division. Example: a 400-pixel control showing 5 rows of 40
                // gives (400-200)/40 = 5. A TopRowIndex of 3 is then reset to 0, and one of 8
                // becomes 3.
                int rowsNotDisplayed = (gridControl.Height - viewInfo.RowsInfo.Count * fontHeightPlusWhiteSpace) / fontHeightPlusWhiteSpace;
                if (detailGridView.TopRowIndex > 0 && rowsNotDisplayed > 0)
                {
                    //if there are more blank rows than the top visible index, we want to shift back to 
                    //zero so we don't have blanks at the bottom of the view.
                    if (rowsNotDisplayed > detailGridView.TopRowIndex)
                    {
                        detailGridView.TopRowIndex = 0;
                    }
                    else
                    {
                        detailGridView.TopRowIndex -= rowsNotDisplayed;
                    }
                }
            }
        }      

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // Passing factor.Height makes setRowHeight divide by the factor now being applied
            // instead of reading gridControl.ScaleFactor. The row height is set before the base
            // class scales the control.
            setRowHeight(factor.Height);
            base.ScaleControl(factor, specified);
        }

        /// <summary>
        /// Get the path of a group row as we would expect it to appear in the explorer selector, Ex: Row1:Row2:Row3
        /// </summary>
        /// <param name="gridView">the gridview that contains the group row.</param>
        /// <param name="rowHandle">the row handle of the group row.</param>
        /// <returns></returns>
        private string getGroupRowPath(GridView gridView, int rowHandle)
        {
            // The walk starts at the given group row and climbs through its parents until
            // GetParentRowHandle yields InvalidRowHandle, so the innermost level comes first.
            // Example: group "B" nested under group "A" gives "B:A".
            List<string> path = new List<string>();

            int currentRowHandle = rowHandle;

            while (currentRowHandle != GridControl.InvalidRowHandle)
            {
                path.Add(gridView.GetGroupRowDisplayText(currentRowHandle));
                currentRowHandle = gridView.GetParentRowHandle(currentRowHandle);
            }

            return string.Join(":", path.ToArray());
        }

        private IEntity getEntityFromRowHandle(DevExpress.XtraGrid.Views.Base.ColumnView view, int rowHandle)
        {
            // Returns null for group rows, handles with no data row, and rows not registered in
            // m_rowToEntities.
            IEntity entity = null;
            DataRow dr = view.GetDataRow(rowHandle);
            if (dr != null && m_rowToEntities.ContainsKey(dr))
            {
                entity = m_rowToEntities[dr];
            }

            return entity;
        }

        private void restoreExpansionState()
        {
            if (!(gridControl.MainView is DevExpress.XtraGrid.Views.Grid.GridView))
            {
                return;
            }

            DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)gridControl.MainView;

            // Despite the name, groupRowsToCollapse holds handles to expand. A group whose path is
            // unrecorded or recorded as true is expanded, and one recorded as false is left alone.
            // Handles are gathered first and expanded afterwards because expanding changes the
            // visible row list the loop indexes.
            List<int> groupRowsToCollapse = new List<int>();

            //Gather all handles for grouped rows that are supposed to be expanded.
            int count = view.RowCount;
            for (int i = 0; i < count; i++)
            {
                int rowHandle = view.GetVisibleRowHandle(i);
                if (view.IsGroupRow(rowHandle))
                {
                    // Gets a uniqueish path that represents the location of the grouping information for this row.
                    // Since there is no rowId, this is the next best thing, but it does have the problem of not garuanteeing uniqueness.
                    string path = getGroupRowPath(view, rowHandle);

                    if (!m_expandedGroups.ContainsKey(path) || m_expandedGroups[path])
                    {
                        groupRowsToCollapse.Add(rowHandle);
                    }
                }
            }

            //Expand those rows...
            foreach (int rowHandle in groupRowsToCollapse)
            {
                view.ExpandGroupRow(rowHandle);
            }
        }

        private bool isGroupRow(DevExpress.XtraGrid.Views.Base.BaseView view, int rowHandle)
        {
            DevExpress.XtraGrid.Views.Grid.GridView gridView = view as DevExpress.XtraGrid.Views.Grid.GridView;
            // Non-grid views, such as layout views, have no group rows, so this returns false for
            // them.
            return (gridView != null && gridView.IsGroupRow(rowHandle));
        }

        private void selectEntity(IEntity entity)
        {
            if (!(gridControl.MainView is DevExpress.XtraGrid.Views.Base.ColumnView))
            {
                return;
            }

            DevExpress.XtraGrid.Views.Base.ColumnView view = (DevExpress.XtraGrid.Views.Base.ColumnView)gridControl.MainView;

            // An entity with no visible row, because it is filtered out or inside a collapsed
            // group, is silently not focused. With multi-select on, the selection is replaced by
            // this single row.
            if (m_entitiesToRow.ContainsKey(entity))
            {
                int rowindex = entityToRowHandle(entity);
                if (rowindex != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
                {
                    view.FocusedRowHandle = rowindex;

                    if (OptionsBehavior.MultiSelect)
                    {
                        view.BeginSelection();
                        view.ClearSelection();
                        view.SelectRow(rowindex);
                        view.EndSelection();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the selection and focus in one Begin/EndSelection block. Entities missing from
        /// m_entitiesToRow are ignored, while known entities without a visible row set isAnyHidden.
        /// </summary>
        private void selectEntities(IEntity focusedEntity, IEnumerable<IEntity> selectedEntities, bool retryHiddenEntities)
        {
            if (!(gridControl.MainView is DevExpress.XtraGrid.Views.Base.ColumnView))
            {
                return;
            }

            DevExpress.XtraGrid.Views.Base.ColumnView view = (DevExpress.XtraGrid.Views.Base.ColumnView)gridControl.MainView;

            view.BeginSelection();
            view.ClearSelection();

            bool isAnyHidden = false;

            
            if (focusedEntity != null && m_entitiesToRow.ContainsKey(focusedEntity))
            {
                int rowindex = entityToRowHandle(focusedEntity);
                if (rowindex != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
                {
                    view.FocusedRowHandle = rowindex;
                }
                else
                {
                    isAnyHidden = true;
                }
            }
            

            if (OptionsBehavior.MultiSelect && selectedEntities != null)
            {
                foreach (IEntity entity in selectedEntities)
                {
                    if (m_entitiesToRow.ContainsKey(entity))
                    {
                        int rowindex = entityToRowHandle(entity);

                        if (rowindex != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
                        {
                            view.SelectRow(rowindex);
                        }
                        else
                        {
                            isAnyHidden = true;
                        }
                    }
                }
            }

            // When a known entity could not be found, column filters are cleared and groups
            // expanded. The method then retries once with retryHiddenEntities set to false, so
            // recursion stops after one extra pass; the nested call runs inside the outer
            // selection block.
            if (isAnyHidden && retryHiddenEntities)
            {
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
        /// Returns InvalidRowHandle for a null entity, a non-column main view, or an entity with no
        /// visible data row. Otherwise it scans visible rows in order, which is linear in the row
        /// count, and skips group rows.
        /// </summary>
        private int entityToRowHandle(IEntity entity)
        {
            int rowindex = DevExpress.XtraGrid.GridControl.InvalidRowHandle;

            if (!(gridControl.MainView is DevExpress.XtraGrid.Views.Base.ColumnView))
            {
                return rowindex;
            }

            DevExpress.XtraGrid.Views.Base.ColumnView view = (DevExpress.XtraGrid.Views.Base.ColumnView)gridControl.MainView;

            if (entity == null)
            {
                return rowindex;
            }

            //iterate over all visible rows to find the entity we're looking for.
            for (int i = 0; i < view.RowCount; i++)
            {
                int rowHandle = view.GetVisibleRowHandle(i);
                if (!isGroupRow(view, rowHandle))
                {
                    DataRow dr = view.GetDataRow(rowHandle);
                    if (dr != null && m_rowToEntities.ContainsKey(dr))
                    {
                        //Found it!
                        if (entity.Equals(m_rowToEntities[dr]))
                        {
                            rowindex = rowHandle;
                            break;
                        }
                    }
                }
            }

            return rowindex;
        }

        /// <summary>
        /// Switches the main view to the requested style while keeping the same entities focused
        /// and selected. It loads only the property definitions the new view shows that the
        /// previous view did not, and requests thumbnails again when the thumbnail size band
        /// changes.
        /// </summary>
        private void switchView(BehaviorOptions.ViewStyle viewStyle)
        {
            OnRecordWaypoint(viewStyle);
            List<IEntity> selectedEntities = new List<IEntity>();
            IEntity focusedEntity = null;
            DevExpress.XtraGrid.Views.Base.BaseView previousView = gridControl.MainView;

            // Determine entity that has focus and those that are currently selected.
            if (gridControl.MainView is DevExpress.XtraGrid.Views.Base.ColumnView)
            {
                var v = (DevExpress.XtraGrid.Views.Base.ColumnView)gridControl.MainView;
                // Focus and selection are read as entities before the switch, because row handles
                // from the old view do not carry over to the new one.
                focusedEntity = getEntityFromRowHandle(v, v.FocusedRowHandle);

                if (OptionsBehavior.MultiSelect)
                {
                    int[] selectedRows = v.GetSelectedRows();
                    if (selectedRows != null)
                    {
                        foreach (int rowHandle in selectedRows)
                        {
                            IEntity selectedEntity = getEntityFromRowHandle(v, rowHandle);
                            if (selectedEntity != null)
                            {
                                selectedEntities.Add(selectedEntity);
                            }
                        }
                    }
                }
            }

            List<PropertyDefinition> newPropDefs = new List<PropertyDefinition>();
            if (viewStyle == BehaviorOptions.ViewStyle.DetailsView)
            {
                // Show details view.
                gridControl.FocusedView = detailGridView;
                gridControl.MainView = detailGridView;

                foreach (var col in detailGridView.VisibleColumns)
                {
                    bool thumbnailUpdate = false;
                    if (col.FieldName.Equals(m_config.NamePropertyId) == false)
                    {
                        if (m_config.PropertyDefinitions.ContainsKey(col.FieldName))
                        {
                            // Columns other than the name column are reloaded based on the
                            // previous view. Coming from the list view, every column except the
                            // icon column is requested, since only the icon was loaded there.
                            // Coming from the thumbnail view, every column except the thumbnail
                            // column is requested.
                            if (((col.FieldName.Equals(m_config.IconPropertyId) == true) && (previousView != listView)) ||
                                ((col.FieldName.Equals(m_config.ThumbnailPropertyId) == true) && (previousView != thumbnailView)) ||
                                ((col.FieldName.Equals(m_config.IconPropertyId) == false) && (previousView == listView)) ||
                                ((col.FieldName.Equals(m_config.ThumbnailPropertyId) == false) && (previousView == thumbnailView)))
                            {
                                newPropDefs.Add(m_config.PropertyDefinitions[col.FieldName]);
                                if (col.FieldName.Equals(m_config.ThumbnailPropertyId))
                                {
                                    // This flag records that the thumbnail is already in the
                                    // request, so a size change below does not request it a second
                                    // time.
                                    thumbnailUpdate = true;
                                }
                            }
                        }
                    }

                    // Special code; thumb nail column needs to know the desired icon size.
                    if (col.FieldName.Equals(m_config.ThumbnailPropertyId))
                    {
                        // The icon size band follows the thumbnail column's visible width. When
                        // the stored band changes, the new band is saved and thumbnails are
                        // fetched again at that size.
                        var newIconSize = getIconSizeFromWidth(col.VisibleWidth);

                        if (m_propertySettings.GetPropertyIconSize(m_config.ThumbnailPropertyId) != newIconSize)
                        {
                            m_propertySettings.SetPropertyIconSize(m_config.ThumbnailPropertyId, newIconSize);
                            if (thumbnailUpdate == false)
                            {
                                updateThumbnailIcons(new List<PropertyDefinition>() { m_config.ThumbnailProperty });
                            }
                        }
                    }
                }
            }
            else if (viewStyle == BehaviorOptions.ViewStyle.ListView)
            {
                // Show list view.
                gridControl.FocusedView = listView;
                gridControl.MainView = listView;

                // if we are coming from detail view, and the iconColumn isn't showing, we should load the icons.
                if (previousView == detailGridView)
                {
                    // From the details view, the icon and name are requested only if their columns
                    // were hidden or absent there. From any other view, the icon property is added
                    // without that check.
                    var columnIconColumn = detailGridView.Columns.ColumnByFieldName(m_config.IconPropertyId);
                    if (columnIconColumn == null || !columnIconColumn.Visible)
                    {
                        if (m_config.IconProperty != null)
                        {
                            newPropDefs.Add(m_config.IconProperty);
                        }
                    }

                    var nameColumn = detailGridView.Columns.ColumnByFieldName(m_config.NamePropertyId);
                    if ((nameColumn == null || !nameColumn.Visible) && m_config.NameProperty != null)
                    {
                        newPropDefs.Add(m_config.NameProperty);
                    }
                }
                else
                {
                    newPropDefs.Add(m_config.IconProperty);
                }
            }
            else if (viewStyle == BehaviorOptions.ViewStyle.SmallThumbnailView ||
                     viewStyle == BehaviorOptions.ViewStyle.MediumThumbnailView ||
                     viewStyle == BehaviorOptions.ViewStyle.LargeThumbnailView ||
                     viewStyle == BehaviorOptions.ViewStyle.ExtraLargeThumbnailView)
            {
                // Show thumbnail view.
                gridControl.FocusedView = thumbnailView;
                gridControl.MainView = thumbnailView;

                if (previousView == detailGridView)
                {
                    // From the details view, the thumbnail and name are requested only if their
                    // columns were hidden or absent there.
                    var columnThumbnailColumn = detailGridView.Columns.ColumnByFieldName(m_config.ThumbnailPropertyId);
                    if (columnThumbnailColumn == null || !columnThumbnailColumn.Visible)
                    {
                        if (m_config.ThumbnailProperty != null)
                        {
                            newPropDefs.Add(m_config.ThumbnailProperty);
                        }
                    }

                    var nameColumn = detailGridView.Columns.ColumnByFieldName(m_config.NamePropertyId);
                    if ((nameColumn == null || !nameColumn.Visible) && m_config.NameProperty != null)
                    {
                        newPropDefs.Add(m_config.NameProperty);
                    }
                }
                else if (previousView == thumbnailView)
                {
                    // We need to detect a resize of our thumbnails that occured from the detail view and update accordingly.
                    // Otherwise our thumbnails can be a wonky size until we leave and come back to the detail view and back again.
                    var iconSize = getIconSizeFromWidth(thumbnailViewThumbnailColumn.LayoutViewField.EditorPreferredWidth);
                    
                    if (iconSize != m_propertySettings.GetPropertyIconSize(m_config.ThumbnailPropertyId))
                    {
                        m_propertySettings.SetPropertyIconSize(m_config.ThumbnailPropertyId, iconSize);
                        updateThumbnailIcons(new List<PropertyDefinition>() { m_config.ThumbnailProperty });
                    }
                }
                else
                {
                    newPropDefs.Add(m_config.ThumbnailProperty);
                }

                // We thumbnail view, the image size is changed by the column size.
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
                    // The extra-large style uses a fixed width of 256; the other sizes come from
                    // their configured fields.
                    resizeThumbnailViewThumbnails(256);
                }

                // Special code; thumb nail column needs to know the desired icon size.
                var newIconSize = getIconSizeFromWidth(layoutViewField_thumbnailViewThumbnailColumn.EditorPreferredWidth);
                if (m_propertySettings.GetPropertyIconSize(m_config.ThumbnailPropertyId) != newIconSize)
                {
                    m_propertySettings.SetPropertyIconSize(m_config.ThumbnailPropertyId, newIconSize);
                    updateThumbnailIcons(new List<PropertyDefinition>() { m_config.ThumbnailProperty });
                }
            }

            // Any new PropertyDefs?
            if (newPropDefs.Count > 0)
            {
                //Resubscribe to the entities we had in view. (necessary because when change active nodes unsubscribe to all)

                List<IEntity> entitiesList = new List<IEntity>(m_entitiesToRow.Keys);
                // The request covers every entity that currently has a row, not just the visible
                // ones.
                getPropertyValues(entitiesList, newPropDefs, CancellationToken.None);
            }
            else
            {
                // When no new columns are needed, only loadVisibleThumbnails runs.
                loadVisibleThumbnails();
            }

            // Group expansion is reapplied because the newly shown view has its own group rows.
            restoreExpansionState();

            // The post-refresh may happen here, or among the property value refresh code above.
            // If what is above is not updating, then it's nice to have it here at least.
            selectEntities(focusedEntity, selectedEntities, true);
        }
        /// <summary>
        /// Logs the chosen layout through the optional custom logger and does nothing when no
        /// logger is set. The persistence key is added only when it is non-empty, so waypoints can
        /// be told apart per grid.
        /// </summary>
        private void OnRecordWaypoint(BehaviorOptions.ViewStyle viewStyle)
        {
            var data = new Dictionary<string, string>();
            data["LayoutMode"] = Enum.GetName(typeof(BehaviorOptions.ViewStyle), viewStyle);
            if (!string.IsNullOrEmpty(m_config.PersistenceKey))
            {
                data["GridContext"] = m_config.PersistenceKey;
            }
            ApplicationConfiguration.CustomLogger?.RecordWaypoint("ClassicVaultBrowserControl.LayoutWaypoint", data, string.Empty);
        }

        public void ToggleShowGridLines()
        {
            // Each flag flips on its own, and a value other than True, such as Default, becomes
            // True. Example: horizontal True with vertical Default toggles to False and True, and
            // GridLinesVisible then reports false.
            detailGridView.OptionsView.ShowHorizontalLines = (detailGridView.OptionsView.ShowHorizontalLines ==
                                                                DevExpress.Utils.DefaultBoolean.True) ?
                                                                DevExpress.Utils.DefaultBoolean.False :
                                                                DevExpress.Utils.DefaultBoolean.True;

            detailGridView.OptionsView.ShowVerticalLines = (detailGridView.OptionsView.ShowVerticalLines ==
                                                                DevExpress.Utils.DefaultBoolean.True) ?
                                                                DevExpress.Utils.DefaultBoolean.False :
                                                                DevExpress.Utils.DefaultBoolean.True;
        }

        public bool GridLinesVisible()
        {
            // Reports true only when both line flags are explicitly True.
            return detailGridView.OptionsView.ShowHorizontalLines == DevExpress.Utils.DefaultBoolean.True && detailGridView.OptionsView.ShowVerticalLines == DevExpress.Utils.DefaultBoolean.True;
        }

        public void ToggleShowBanding()
        {
            // Banding here means the odd-row appearance in the details view only.
            detailGridView.OptionsView.EnableAppearanceOddRow = !detailGridView.OptionsView.EnableAppearanceOddRow;
        }

        public bool BandingVisible()
        {
            return detailGridView.OptionsView.EnableAppearanceOddRow;
        }

        public void ToggleAutomaticColumnSizing()
        {
            // The setting applies to the details view's columns only.
            detailGridView.OptionsView.ColumnAutoWidth = !detailGridView.OptionsView.ColumnAutoWidth;
        }

        public bool IsAtomaticColumnSizingSet()
        {
            return detailGridView.OptionsView.ColumnAutoWidth;
        }

        /// <summary>
        /// Sets how entity keys are matched when rows are looked up for incoming values. Any
        /// existing entity-to-row entries are discarded, and m_rowToEntities is left as it is.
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
