/*
 * Handles the grid-view events of the vault browser control: column visibility and width,
 * Ctrl+wheel thumbnail zoom, row, cell and card styling, link-overlay drawing, empty-grid messages
 * and group expansion tracking. Column and zoom handlers keep the m_visibleColumns set and the
 * per-property icon sizes in m_propertySettings up to date. When an icon size changes they
 * re-request thumbnails through updateThumbnailIcons; otherwise they reload thumbnails for what is
 * now on screen. Styling handlers look up the entity behind each DataRow through m_rowToEntities
 * and pass a Style object first through the global EntityStyleService handlers, then through the
 * OptionsCustomizations handler. m_overrideRowHandle marks one row that is painted light gray, and
 * m_drawingCardField guards card painting against re-entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Forms.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Replication;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Content;
using static Autodesk.DataManagement.Client.Framework.Vault.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Requests;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.UIO.Canvas;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using DevExpress.XtraLayout.ViewInfo;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls {
    public partial class ClassicVaultBrowserControl : System.Windows.Forms.UserControl, IGridCustomizationProvider, ICopyDesignMainViewHandler {
        /// <summary>
        /// Tells shown from hidden columns by comparing m_visibleColumns, which holds field names,
        /// with the column's new VisibleIndex; a negative index means hidden. A move between two
        /// visible positions is neither case and only refreshes focus state and row height.
        /// </summary>
        void detailGridView_ColumnPositionChanged(object sender, EventArgs e) {
            var column = sender as GridColumn;

            if (column == null) {
                return;
            }

            var preVisible = m_visibleColumns.Contains(column.FieldName);
            var post_Visible = column.VisibleIndex >= 0;
            var hidden = preVisible && !post_Visible;
            var show = !preVisible && post_Visible;

            // When the thumbnail column appears outside data-source setup, thumbnails for the
            // visible rows are loaded and row height is recomputed so the images fit.
            if (show) {
                m_visibleColumns.Add(column.FieldName);

                if (column.FieldName == m_config.ThumbnailPropertyId && !m_initializingDataSource) {
                    loadVisibleThumbnails();
                    setRowHeight(-1);
                }
            }
            else if (hidden) {
                m_visibleColumns.Remove(column.FieldName);

                // A hidden column's filter is cleared so rows are not left filtered by a column
                // the user can no longer see.
                if (column.FilterInfo != null && column.FilterInfo.Type != ColumnFilterType.None) {
                    column.ClearFilter();
                }
            }

            AllowFocusColumnChanged?.Invoke();

            // While the data source is being set up, the property fetch and row-height work below
            // are skipped; only the visibility bookkeeping above runs.
            if (m_initializingDataSource) {
                return;
            }

            // A newly shown property column has no values yet, so they are fetched for every
            // loaded entity (the keys of m_entitiesToRow), without cancellation. The thumbnail
            // property is excluded because it is handled through the thumbnail loading path.
            if (show) {
                var customTag = column.Tag as ColumnTagData;

                if (customTag != null && customTag.PropDef != null && !customTag.PropDef.Equals(m_config.ThumbnailProperty)) {
                    var propDefs = new List<PropertyDefinition>();
                    propDefs.Add(customTag.PropDef);
                    var entities = new List<IEntity>(m_entitiesToRow.Keys);
                    getPropertyValues(entities, propDefs, CancellationToken.None);
                }
            }

            setRowHeight(-1);
        }

        void detailGridView_ColumnWidthChanged(object sender, ColumnEventArgs e) {
            // Only picture columns matter here, because their width determines both row height and
            // the requested icon size.
            if (e.Column.ColumnEdit is RepositoryItemPictureEdit) {
                setRowHeight(-1);

                var size = getIconSizeFromWidth(e.Column.VisibleWidth);

                // The icon size is a size step derived from the width, so thumbnails are
                // re-requested only when a resize crosses into a different step and not on every
                // pixel of dragging.
                if (m_propertySettings.GetPropertyIconSize(e.Column.FieldName) != size) {
                    m_propertySettings.SetPropertyIconSize(e.Column.FieldName, size);

                    var customTag = e.Column.Tag as ColumnTagData;

                    if (customTag != null && customTag.PropDef != null) {
                        var propDefs = new List<PropertyDefinition>();
                        propDefs.Add(customTag.PropDef);
                        updateThumbnailIcons(propDefs);
                    }
                }
            }
        }

        void detailGridView_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e) {
            // Ctrl+wheel zooms thumbnails. Without Ctrl the event is left to the grid's normal
            // scrolling.
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control) {
                var dxArgs = e as DevExpress.Utils.DXMouseEventArgs;

                if (dxArgs == null) {
                    return;
                }

                // Marking the event handled stops the grid from scrolling while zooming.
                dxArgs.Handled = true;

                var changedPropDefs = new List<PropertyDefinition>();

                // Every path in the body ends with break, so only the first visible picture column
                // is resized per wheel notch.
                foreach (GridColumn column in detailGridView.VisibleColumns) {
                    if (column.ColumnEdit is RepositoryItemPictureEdit) {
                        if (e.Delta > 0) {
                            column.Width += 5;
                        }
                        else {
                            // Shrinking subtracts 5 from the current width but never goes below
                            // the DPI-scaled minimum thumbnail size, so a column cannot collapse
                            // to nothing.
                            column.Width = Math.Max(column.VisibleWidth - 5, WindowUtilities.ScaleLength(m_minThumbnailSize));
                        }

                        setRowHeight(-1);

                        var size = getIconSizeFromWidth(column.VisibleWidth);

                        // If the width change stays within the same icon size step, nothing needs
                        // re-fetching, and the thumbnails already loaded are just reloaded for the
                        // visible rows below.
                        if (m_propertySettings.GetPropertyIconSize(column.FieldName) == size) {
                            break;
                        }

                        m_propertySettings.SetPropertyIconSize(column.FieldName, size);

                        var customTag = column.Tag as ColumnTagData;

                        if (customTag == null || customTag.PropDef == null) {
                            break;
                        }

                        changedPropDefs.Add(customTag.PropDef);

                        break;
                    }
                }

                // New icon sizes need fresh images for the changed property. Otherwise only rows
                // that may have scrolled into view need loading.
                if (changedPropDefs.Count > 0) {
                    updateThumbnailIcons(changedPropDefs);
                }
                else {
                    loadVisibleThumbnails();
                }
            }
        }

        /// <summary>
        /// Marks the event handled in every case because this handler does both plain scrolling and
        /// zooming itself.
        /// </summary>
        void thumbnailView_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e) {
            var dxArgs = e as DevExpress.Utils.DXMouseEventArgs;

            if (dxArgs != null) {
                dxArgs.Handled = true;
            }

            if (System.Windows.Forms.Control.ModifierKeys != System.Windows.Forms.Keys.Control) {
                // Without Ctrl the wheel scrolls the card view one step up or down according to
                // the sign of Delta.
                thumbnailView.DoScroll(e.Delta > 0 ? System.Windows.Forms.Keys.Up : System.Windows.Forms.Keys.Down);
                return;
            }

            // The field width is in scaled pixels, so it is divided by the DPI scale to get
            // logical units. The ±5 step and the bounds in resizeThumbnailViewThumbnails apply to
            // those units. Example: at scale 1.5, a width of 150 gives 100, and a wheel-up gives
            // 105.
            var thumbSize = (int)(layoutViewField_thumbnailViewThumbnailColumn.Size.Width / WindowUtilities.GetDpiScale());

            if (e.Delta > 0) {
                thumbSize += 5;
            }
            else {
                thumbSize -= 5;
            }

            resizeThumbnailViewThumbnails(thumbSize);

            // The icon size is read from the preferred width after the resize. When the resize was
            // rejected as out of range, that width is unchanged and the else branch simply reloads
            // the visible thumbnails.
            var size = getIconSizeFromWidth(layoutViewField_thumbnailViewThumbnailColumn.EditorPreferredWidth);

            if (m_propertySettings.GetPropertyIconSize(m_config.ThumbnailPropertyId) != size) {
                m_propertySettings.SetPropertyIconSize(m_config.ThumbnailPropertyId, size);
                updateThumbnailIcons(new List<PropertyDefinition>() {
                    m_config.ThumbnailProperty
                });
            }
            else {
                loadVisibleThumbnails();
            }
        }

        void thumbnailView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            // Arrow keys and similar keys are handled only when DoScroll reports it scrolled, so
            // other keys reach the view as usual.
            if (thumbnailView.DoScroll(e.KeyCode)) {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Takes a size in logical (unscaled) units. Requests above 256 or below m_minThumbnailSize
        /// are ignored rather than clamped, so zooming stops at either limit.
        /// </summary>
        private void resizeThumbnailViewThumbnails(int size) {
            if (size > 256 || size < m_minThumbnailSize) {
                return;
            }

            // BeginUpdate and EndUpdate batch the card, field and editor size changes into one
            // relayout.
            thumbnailView.BeginUpdate();

            size = WindowUtilities.ScaleLength(size);
            // Despite its name, this holds the scaled requested size, raised to the scaled minimum
            // if it falls below it. All the sizes that follow use this value.
            int scaled_m_minThumbnailSize = Math.Max(size, WindowUtilities.ScaleLength(m_minThumbnailSize));

            // Each card is tall enough for the square thumbnail plus one line of the grid font for
            // the name field below it.
            thumbnailView.CardMinSize = new Size(scaled_m_minThumbnailSize, scaled_m_minThumbnailSize + gridControl.Font.Height);
            layoutViewField_thumbnailViewThumbnailColumn.EditorPreferredWidth = scaled_m_minThumbnailSize;
            layoutViewField_thumbnailViewThumbnailColumn.Size = new Size(scaled_m_minThumbnailSize, scaled_m_minThumbnailSize);
            layoutViewField_thumbnailViewNameColumn.EditorPreferredWidth = scaled_m_minThumbnailSize;
            layoutViewField_thumbnailViewNameColumn.Size = new Size(scaled_m_minThumbnailSize, gridControl.Font.Height);

            var repoEdit = thumbnailViewThumbnailColumn.ColumnEdit as RepositoryItemPictureEdit;

            if (repoEdit != null) {
                // The picture editor's CustomHeight is kept in step with the field so images are
                // drawn at the new square size.
                repoEdit.CustomHeight = scaled_m_minThumbnailSize;
            }

            thumbnailView.EndUpdate();
        }

        void columnView_CustomDrawEmptyForeground(object sender, CustomDrawEventArgs e) {
            string message;

            // The loading message is shown while rows are being loaded or any worker thread is
            // still running, so an empty grid during a fetch is not reported as empty.
            if (m_loadingRows || m_activeThreads.Count > 0) {
                message = OptionsBehavior.LoadingMessage;
            }
            else {
                message = OptionsBehavior.EmptyGridMessage;
            }

            GridCustomizationAdapter.DrawEmptyBackground(gridControl, e, message);
        }

        void detailGridView_RowStyle(object sender, RowStyleEventArgs e) {
            var dataRow = detailGridView.GetDataRow(e.RowHandle);

            // Group rows have no DataRow, so they keep the default appearance apart from the
            // override and focus handling below.
            if (dataRow != null) {
                var entity = m_rowToEntities[dataRow];
                var style = new Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.Style(e.Appearance.ForeColor, e.Appearance.BackColor, e.Appearance.Font);

                // Global entity style handlers run first, then the control-specific handler.
                // Because they all edit one Style object, the control handler has the last word.
                foreach (var handler in Library.EntityStyleService.GetEntityStyleHandlers()) {
                    handler(style, entity);
                }

                if (OptionsCustomizations.GetRowStyleHandler != null) {
                    OptionsCustomizations.GetRowStyleHandler(style, entity);
                }

                // A value is applied only if it is set and differs from the original, so handlers
                // that leave a style unchanged don't override the grid's own appearance.
                if (style.BackColor != Color.Empty && style.BackColor != style.Original_BackColor) {
                    e.Appearance.BackColor = style.BackColor;
                }

                if (style.ForeColor != Color.Empty && style.ForeColor != style.Original_ForeColor) {
                    e.Appearance.ForeColor = style.ForeColor;
                }

                if (style.Font != null && !style.Font.Equals(style.Original_Font)) {
                    e.Appearance.Font = style.Font;
                }
            }

            // The row at m_overrideRowHandle is forced to light gray with high priority so this
            // color wins over the style colors set above.
            if (e.RowHandle != GridControl.InvalidRowHandle && e.RowHandle == m_overrideRowHandle) {
                e.Appearance.BackColor = Color.LightGray;
                e.HighPriority = true;
            }

            // Copies the row font to the focused-row appearance so a custom font set by a handler
            // also shows when that row has focus.
            if (detailGridView.FocusedRowHandle == e.RowHandle) {
                detailGridView.Appearance.FocusedRow.Font = e.Appearance.Font;
            }
        }

        void detailGridView_RowCellStyle(object sender, RowCellStyleEventArgs e) {
            // Cell styling only applies when the main view is a column-based view.
            if (!(gridControl.MainView is ColumnView)) { return; }

            PropertyDefinition propDef;
            IEntity entity;
            var dr = detailGridView.GetDataRow(e.RowHandle);

            // Styling needs three things: a data row, a known property definition for the column's
            // field and an entity for that row. If any is missing, the cell keeps its default
            // look.
            if (dr != null && m_availablePropDefs.TryGetValue(e.Column.FieldName, out propDef) && m_rowToEntities.TryGetValue(dr, out entity)) {
                var style = new Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.Style(e.Appearance.ForeColor, e.Appearance.BackColor, e.Appearance.Font);

                // Column handlers are looked up by the property's SystemName and get the cell
                // value, so they can color by value. The control-specific handler runs after them.
                foreach (var handler in Library.EntityStyleService.GetColumnStyleHandlers(propDef.SystemName)) {
                    handler(style, entity, propDef, e.CellValue);
                }

                if (OptionsCustomizations.GetCellStyleHandler != null) {
                    OptionsCustomizations.GetCellStyleHandler(style, entity, propDef, e.CellValue);
                }

                // Colors are not applied to selected rows or the override row, so the selection
                // highlight and the gray override stay visible. Fonts are applied to every row.
                if (!detailGridView.IsRowSelected(e.RowHandle) && e.RowHandle != m_overrideRowHandle) {
                    if (style.BackColor != Color.Empty && style.BackColor != style.Original_BackColor) {
                        e.Appearance.BackColor = style.BackColor;
                    }

                    if (style.ForeColor != Color.Empty && style.ForeColor != style.Original_ForeColor) {
                        e.Appearance.ForeColor = style.ForeColor;
                    }
                }

                if (style.Font != null && !style.Font.Equals(style.Original_Font)) {
                    e.Appearance.Font = style.Font;
                }
            }
        }

        void detailGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e) {
            if (e.Column?.Tag is ColumnTagData customTag) {
                // For check-box columns, a property that the PropertyEditorProvider reports as not
                // editable for this entity is drawn as a disabled check box so the user sees it
                // can't be toggled.
                if (e.Column.ColumnEdit is RepositoryItemCheckEdit && m_config.PropertyEditorProvider != null) {
                    var entity = getEntityFromRowHandle(this.detailGridView, e.RowHandle);
                    PropertyDefinition propDef = null;
                    m_config.PropertyDefinitions.TryGetValue(e.Column.FieldName, out propDef);

                    // If entity and property definition are known, make shore that is property editable.
                    if ((entity is object) && (propDef is object) && !m_config.PropertyEditorProvider.IsPropertyInstanceEditable(entity, propDef)) {
                        // draw disabled check box:

                        if (!(detailGridView.GetViewInfo() is GridViewInfo info)) {
                            return;
                        }

                        if (!(e.Cell is GridCellInfo cell)) {
                            return;
                        }

                        // Builds an editor container helper and draws the check editor's view info
                        // in Disabled state at the cell's value location. Setting Handled then
                        // stops the grid from drawing the normal check box.
                        var containerHelper = new GridEditorContainerHelper(gridControl);

                        var viewInfo = info.RequestCellEditViewInfo(cell);
                        if (!(viewInfo is CheckEditViewInfo)) {
                            return;
                        }

                        var checkEditViewInfo = (CheckEditViewInfo)viewInfo;
                        checkEditViewInfo.CheckInfo.State = DevExpress.Utils.Drawing.ObjectState.Disabled;
                        containerHelper.DrawCellEdit(new GridViewDrawArgs(e.Cache, info, e.Bounds), e.Column.RealColumnEdit, viewInfo, viewInfo.AppearanceDisabled, cell.CellValueRect.Location);
                        e.Handled = true;
                    }
                }

                DataRow dr = detailGridView.GetDataRow(e.RowHandle);

                // The link overlay is drawn only when the column setting asks for it, the row maps
                // to an entity, the cell has a value and that entity has LinkInfo.
                if (dr != null && customTag.ColumnSetting.ShowLinkOverlay && m_rowToEntities.ContainsKey(dr) && e.CellValue != DBNull.Value && m_rowToEntities[dr].LinkInfo != null) {
                    // Reads the grid's non-public EditorHelper property by reflection to get the
                    // container helper that draws cell editors. If the property can't be found,
                    // the cell is left to default drawing.
                    var propInfo = gridControl.GetType().GetProperty("EditorHelper", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                    if (propInfo != null) {
                        if (!(detailGridView.GetViewInfo() is GridViewInfo info)) {
                            return;
                        }

                        if (!(e.Cell is GridCellInfo cell)) {
                            return;
                        }

                        if (!(propInfo.GetValue(gridControl, null) is GridEditorContainerHelper containerHelper)) {
                            return;
                        }

                        GridViewDrawArgs viewArgs = new GridViewDrawArgs(e.Cache, info, e.Bounds);

                        // extend bounds to cover whole cell, including unused left-right margins.
                        var cellBounds = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                        cellBounds.Inflate(1, 1);
                        // The cell background is filled first and the editor content drawn next,
                        // so the link icon drawn last sits on top of the normal cell content.
                        e.Appearance.FillRectangle(e.Cache, cellBounds, true);

                        containerHelper.DrawCellEdit(viewArgs, cell.Editor, cell.ViewInfo, e.Appearance, cell.CellValueRect.Location);

                        var bounds = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);

                        var repoImgCombo = cell.Editor as RepositoryItemImageComboBox;

                        // For image combo cells the bounds shrink to the centered image so the
                        // link icon lands on the image's corner. Example: a 40×20 cell with a
                        // 16×16 image is inflated by -12 and -2, leaving a centered 16×16
                        // rectangle.
                        if (repoImgCombo != null) {
                            var item = repoImgCombo.Items.GetItem(e.CellValue);

                            if (item != null && item.Images is System.Windows.Forms.ImageList) {
                                var list = item.Images as System.Windows.Forms.ImageList;

                                if (list != null) {
                                    var image = list.Images[item.ImageIndex];
                                    bounds.Inflate(new Size(-(bounds.Width - image.Width) / 2, -(bounds.Height - image.Height) / 2));
                                }
                            }
                        }

                        var linkImage = Resource.EntityLink_16;
                        // Fixed-width columns get the link icon at the bottom-right corner. Other
                        // columns get it at the bottom-left.
                        var point = customTag.ColumnSetting.FixedWidth > 0 ? new Point(bounds.Right - linkImage.Width, bounds.Bottom - linkImage.Height) : new Point(bounds.Left, bounds.Bottom - linkImage.Height);

                        e.Graphics.DrawImage(linkImage, point);
                        e.Handled = true;
                    }
                }
            }
        }

        void listView_CustomDrawCardFieldValue(object sender, RowCellCustomDrawEventArgs e) {
            var layoutView = sender as LayoutView;

            if (layoutView == null) {
                return;
            }

            // DrawObject below paints the field again. This flag makes any nested call to this
            // handler fall back to default painting instead of recursing.
            if (m_drawingCardField) {
                return;
            }

            // Cards draw their own selection colors: the highlight when the grid has focus, the
            // inactive-caption colors when it does not, then the override gray, then the window
            // background.
            if (layoutView.IsRowSelected(e.RowHandle)) {
                if (layoutView.GridControl.Focused) {
                    e.Appearance.BackColor = SystemColors.Highlight;
                    e.Appearance.ForeColor = SystemColors.HighlightText;
                }
                else {
                    e.Appearance.BackColor = SystemColors.InactiveCaption;
                    e.Appearance.ForeColor = SystemColors.InactiveCaptionText;
                }
            }
            else if (e.RowHandle != GridControl.InvalidRowHandle && e.RowHandle == m_overrideRowHandle) {
                e.Appearance.BackColor = Color.LightGray;
                e.Appearance.ForeColor = SystemColors.HighlightText;
            }
            else {
                e.Appearance.BackColor = WindowBackgroundColor;
                e.Appearance.ForeColor = SystemColors.WindowText;
            }

            // The link overlay applies only to the icon and thumbnail fields. To paint the field
            // normally before adding the icon, the handler finds the visible card for this row and
            // then that card's field view info for this column.
            if (e.Column.FieldName.Equals(m_config.IconPropertyId) || e.Column.FieldName.Equals(m_config.ThumbnailPropertyId)) {
                DataRow dr = layoutView.GetDataRow(e.RowHandle);

                if (this.m_rowToEntities[dr].LinkInfo != null) {
                    LayoutControlItemViewInfo itemViewInfo = null;

                    var viewInfo = layoutView.GetViewInfo() as LayoutViewInfo;

                    if (viewInfo == null) {
                        return;
                    }

                    LayoutViewCard card = null;

                    foreach (LayoutViewCard viewCard in viewInfo.VisibleCards) {
                        if (viewCard.RowHandle == e.RowHandle) {
                            card = viewCard;
                            break;
                        }
                    }

                    if (card == null) {
                        return;
                    }

                    foreach (LayoutViewField item in card.Items) {
                        if (item.Column == e.Column) {
                            itemViewInfo = (LayoutControlItemViewInfo)item.ViewInfo;
                        }
                    }

                    if (itemViewInfo != null) {
                        try {
                            m_drawingCardField = true;

                            DevExpress.XtraLayout.ILayoutControl viewControl = layoutView;

                            if (viewControl == null) {
                                return;
                            }

                            var lvColumn = e.Column as LayoutViewColumn;

                            if (lvColumn == null) {
                                return;
                            }

                            DevExpress.Utils.Drawing.ObjectPainter.DrawObject(e.Cache, viewControl.PaintStyle.GetPainter(lvColumn.LayoutViewField), itemViewInfo);

                            Rectangle bounds = e.Bounds;
                            Image linkImage;

                            // The list view uses the small link icon. Other card views use the
                            // large one to match their bigger images.
                            if (gridControl.MainView == listView) {
                                linkImage = Resource.EntityLink_16;
                            }
                            else {
                                linkImage = Resource.LargeEntityLink;
                            }

                            Point point = new Point(bounds.Left, bounds.Bottom - linkImage.Height);

                            e.Graphics.DrawImage(linkImage, point);
                            e.Handled = true;
                        }
                        finally {
                            // The flag is reset in finally so a failure while drawing cannot leave
                            // later card fields permanently unpainted.
                            m_drawingCardField = false;
                        }
                    }
                }
            }
            else if (e.Column.FieldName.Equals(m_config.NameProperty.SystemName) && e.Column.ColumnEdit is RepositoryItemMemoEdit) {
                // Memo-edited name fields are drawn as centered text. LineLimit shows only whole
                // lines, and ellipsis trimming marks text that doesn't fit the card.
                var formatting = new StringFormat();
                formatting.Trimming = StringTrimming.EllipsisCharacter;
                formatting.Alignment = StringAlignment.Center;
                formatting.FormatFlags = StringFormatFlags.LineLimit;
                e.Cache.FillRectangle(e.Appearance.BackColor, e.Bounds);
                e.Graphics.DrawString(e.DisplayText, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), e.Bounds, formatting);
                e.Handled = true;
            }
        }

        void detailGridView_GroupRowCollapsed(object sender, RowEventArgs e) {
            var grid = sender as GridView;

            if (grid == null) {
                return;
            }

            // Expansion state is stored under the group's path instead of its row handle, so it
            // can be found again after the grid regroups and row handles change.
            var groupPath = getGroupRowPath(grid, e.RowHandle);
            m_expandedGroups[groupPath] = false;
        }

        void detailGridView_GroupRowExpanded(object sender, RowEventArgs e) {
            var grid = sender as GridView;

            if (grid == null) {
                return;
            }

            // Mirrors the collapse handler: the same path key is set to true.
            var groupPath = getGroupRowPath(grid, e.RowHandle);
            m_expandedGroups[groupPath] = true;
        }
    }
}
