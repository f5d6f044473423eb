/*
 * Merges asynchronously fetched property values into the DataTable behind a DevExpress grid and
 * manages how that grid is shown in its detail, list and thumbnail views. Two maps,
 * m_entitiesToRow and m_rowToEntities, link each IEntity to its DataRow. Row handles, selection,
 * tooltips and view switching all resolve entities through them. switchView works out which
 * property definitions the new view still lacks and passes them to getPropertyValues. Batches of
 * results are then written into rows by getPropertyValueResults_incremental, where image values
 * become byte arrays or image-list keys. Focus, selection and group expansion are captured before
 * a view change and restored after it, using visible row handles and group paths kept in
 * m_expandedGroups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraLayout;
using Grid = DevExpress.XtraGrid;

using ImageUtils = Autodesk.DataManagement.Client.Framework.Internal.ImageUtils;
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
	public partial class VaultBrowserControl : XtraUserControl, IGridCustomizationProvider, ICopyDesignMainViewHandler
	{
		/// <summary>
		/// Applies one batch of fetched values. Values for entities that are no longer in the
		/// navigation content are dropped. An entity's first non-empty batch creates a row,
		/// registers it in both maps and adds it to the table only after all its cells are set.
		/// Later batches overwrite cells in the same row.
		/// </summary>
		private void getPropertyValueResults_incremental(PropertyValues values)
		{
			// Locking on the control serializes batches, so the maps and the table are never
			// changed by two callers that use this same lock at once.
			lock (this)
			{
				// The grid and table notifications are suspended here and resumed together at the
				// end, so the grid refreshes once per batch rather than once per cell.
				gridControl.MainView.BeginDataUpdate();
				m_dataTable.BeginLoadData();
				// A snapshot of the current content gives constant-time membership checks for
				// every entity in the batch.
				HashSet<IEntity> hashSet = new HashSet<IEntity>(m_navModel.Content);
				foreach (IEntity entity in values.Entities)
				{
					if (!hashSet.Contains(entity))
					{
						continue;
					}
					// The entity stops counting as pending as soon as any result arrives for it,
					// even an empty one.
					m_pendingThumbnails.Remove(entity);
					Dictionary<PropertyDefinition, PropertyValue> values2 = values.GetValues(entity);
					if (values2 == null || values2.Count == 0)
					{
						continue;
					}
					bool isNewRow = false;
					DataRow dataRow;
					if (!m_entitiesToRow.ContainsKey(entity))
					{
						isNewRow = true;
						dataRow = m_dataTable.NewRow();
						m_entitiesToRow[entity] = dataRow;
						m_rowToEntities[dataRow] = entity;
						// The class sort weight is written only when the row is created. Later
						// batches never change it.
						dataRow["EntityWeight"] = m_config.GetEntityClassSortPriority(entity.EntityClass.Id);
					}
					else
					{
						dataRow = m_entitiesToRow[entity];
					}
					foreach (KeyValuePair<PropertyDefinition, PropertyValue> item in values2)
					{
						object obj = ((item.Value != null) ? item.Value.Value : null);
						// When the column has an image list, the cell stores the image's Tag as a
						// key into that list rather than the image itself. The image is added to
						// the list only if dynamic adding is allowed. A receiver delegate is
						// preferred over a loaded image, and an existing entry is never
						// overwritten.
						if (obj is ImageInfo imageInfo)
						{
							ColumnSettings columnSettings = m_config.GetColumnSettings(item.Key.SystemName);
							if (columnSettings != null && columnSettings.ImageList != null)
							{
								Image image = imageInfo.GetImage();
								if (columnSettings.ImageList.AllowDynamicAddingOfMissingImages)
								{
									Func<Image> func = imageInfo.CustomImageReceiver ?? imageInfo.ImageReceiver;
									if (func != null)
									{
										columnSettings.ImageList.AssignImage(func, imageInfo.Tag, imageInfo.Description, overwriteIfExisting: false);
									}
									else if (image != null)
									{
										columnSettings.ImageList.AssignImage(image, imageInfo.Tag, imageInfo.Description, overwriteIfExisting: false);
									}
								}
								obj = imageInfo.Tag;
							}
							imageInfo.Dispose();
						}
						// Image-typed properties end up in the cell as DPI-scaled bytes. A custom
						// receiver is tried before the default one. If nothing is obtained, the
						// thumbnail's stored bytes are used, and failing those the blank 16-pixel
						// resource.
						if (item.Key.DataType == PropertyDefinition.PropertyDataType.Image)
						{
							ThumbnailInfo thumbnailInfo = obj as ThumbnailInfo;
							Image image2 = null;
							if (thumbnailInfo != null)
							{
								Func<Image> func2 = thumbnailInfo.ImgInfo?.CustomImageReceiver ?? thumbnailInfo.ImgInfo?.ImageReceiver;
								Image image3 = null;
								if (func2 != null)
								{
									try
									{
										image3 = func2();
									}
									catch
									{
										// A receiver that throws is cleared, so later passes over
										// the same ThumbnailInfo skip it and go straight to the
										// stored bytes.
										thumbnailInfo.ImgInfo.CustomImageReceiver = null;
										thumbnailInfo.ImgInfo.ImageReceiver = null;
									}
								}
								if (image3 != null)
								{
									// A clone is kept and the image returned by the receiver is
									// disposed at once, so this method owns the only bitmap it
									// goes on to scale.
									image2 = (Image)image3.Clone();
									image3.Dispose();
								}
								else
								{
									image2 = ImageUtils.BytesToImage(thumbnailInfo.Image);
								}
							}
							if (image2 == null)
							{
								image2 = Resource.BlankImage_16;
							}
							if (image2 != null)
							{
								image2 = WindowUtilities.ScaleImage(image2);
								obj = ImageUtils.ImageToBytes(image2);
								image2.Dispose();
							}
							if (thumbnailInfo != null)
							{
								// The companion "ImageType" column records where the picture came
								// from. updateThumbnailIcons reads it to decide which entities to
								// refetch.
								dataRow[item.Key.SystemName + "ImageType"] = thumbnailInfo.Source;
								thumbnailInfo.Dispose();
							}
						}
						if (obj == null)
						{
							obj = DBNull.Value;
						}
						// The DefaultSort column mirrors the value of the configured default sort
						// property, so the grid can sort on it independently of that property's
						// own column.
						if (item.Key.SystemName.Equals(m_config.DefaultSortPropertyId))
						{
							dataRow["DefaultSort"] = obj;
						}
						dataRow[item.Key.SystemName] = obj;
					}
					if (isNewRow)
					{
						m_dataTable.Rows.Add(dataRow);
					}
				}
				m_dataTable.EndLoadData();
				gridControl.MainView.EndDataUpdate();
			}
		}

		/// <summary>
		/// Requests the given properties again for every entity that has at least one of them whose
		/// ImageType is Thumbnail. Entities showing only a fallback icon are not refetched. A row
		/// whose ImageType cell does not cast to ThumbnailType, such as one never set, throws
		/// inside the try and is skipped.
		/// </summary>
		private void updateThumbnailIcons(IEnumerable<PropertyDefinition> propDefs)
		{
			// A list copy is made because the fetch below needs a list, while the caller may pass
			// any enumerable.
			List<PropertyDefinition> propDefList = new List<PropertyDefinition>(propDefs);
			List<IEntity> thumbnailEntities = new List<IEntity>();
			foreach (IEntity key in m_entitiesToRow.Keys)
			{
				try
				{
					if (!m_entitiesToRow.ContainsKey(key))
					{
						continue;
					}
					DataRow dataRow = m_entitiesToRow[key];
					foreach (PropertyDefinition propDef in propDefs)
					{
						if ((ThumbnailInfo.ThumbnailType)dataRow[propDef.SystemName + "ImageType"] == ThumbnailInfo.ThumbnailType.Thumbnail)
						{
							thumbnailEntities.Add(key);
							break;
						}
					}
				}
				catch
				{
				}
			}
			getPropertyValues(thumbnailEntities, propDefList, CancellationToken.None);
		}

		/// <summary>
		/// Without maintainAspectRatio the image keeps its pixel size. With it, the image is fitted
		/// to the bounds using its physical size in inches, so differing horizontal and vertical
		/// resolutions still keep proportions. Example: bounds 100x50 and a 200x200 image at 96 dpi
		/// give 2.083 inches each way. The width ratio 48 exceeds the height ratio 24, so the size
		/// becomes 50x50. With a DPI scale of 1 it is drawn at left offset 25 and full height.
		/// </summary>
		private static void drawCenteredImage(Graphics graphics, Rectangle bounds, Image image, bool maintainAspectRatio)
		{
			float left = bounds.Left;
			float width = bounds.Width;
			float top = bounds.Top;
			float height = bounds.Height;
			SizeF sizeF = new SizeF(image.Width, image.Height);
			if (maintainAspectRatio)
			{
				float imageHeightInches = (float)image.Height / image.VerticalResolution;
				float imageWidthInches = (float)image.Width / image.HorizontalResolution;
				float heightRatio = (float)bounds.Height / imageHeightInches;
				if ((float)bounds.Width / imageWidthInches <= heightRatio)
				{
					sizeF.Width = bounds.Width;
					if (image.HorizontalResolution > 0f)
					{
						sizeF.Height = sizeF.Width * imageHeightInches / imageWidthInches;
					}
				}
				else
				{
					sizeF.Height = bounds.Height;
					if (image.VerticalResolution > 0f)
					{
						sizeF.Width = sizeF.Height * imageWidthInches / imageHeightInches;
					}
				}
			}
			float dpiScale = (float)WindowUtilities.GetDpiScale();
			// Only a dimension smaller than the bounds is centred. The offset uses the DPI-scaled
			// size, and the final rectangle multiplies both dimensions by the same scale.
			if (sizeF.Width < width)
			{
				left = bounds.Left + (bounds.Width - sizeF.Width * dpiScale) / 2f;
				width = sizeF.Width;
			}
			if (sizeF.Height < height)
			{
				top = bounds.Top + (bounds.Height - sizeF.Height * dpiScale) / 2f;
				height = sizeF.Height;
			}
			graphics.DrawImage(image, new RectangleF(left, top, width * dpiScale, height * dpiScale));
		}

		/// <summary>
		/// Starts from the cell's display text, or the value's ToString when that is empty. The
		/// column's own tooltip callback may rewrite it, and after that the global custom handler,
		/// which sees the column's result. Both run only for rows that map to an entity and for
		/// fields that are known properties.
		/// </summary>
		private string getToolTip(GridColumn column, int rowHandle)
		{
			if (!(gridControl.MainView is ColumnView columnView))
			{
				return null;
			}
			string text = columnView.GetRowCellDisplayText(rowHandle, column);
			object rowCellValue = columnView.GetRowCellValue(rowHandle, column);
			if (string.IsNullOrEmpty(text) && rowCellValue != null)
			{
				text = rowCellValue.ToString();
			}
			string displayText = text;
			if (detailGridView.GetDataRow(rowHandle) is DataRow key && m_availablePropDefs.TryGetValue(column.FieldName, out var propDef) && m_rowToEntities.TryGetValue(key, out var entity))
			{
				ColumnSettings columnSettings = m_config.GetColumnSettings(propDef.SystemName);
				if (columnSettings != null && columnSettings.GetToolTip != null)
				{
					text = columnSettings.GetToolTip(entity, rowCellValue, text);
				}
				if (OptionsCustomizations.GetCustomTooltipHandler != null)
				{
					text = OptionsCustomizations.GetCustomTooltipHandler(entity, propDef, rowCellValue, text);
				}
			}
			// A tooltip identical to the displayed text is suppressed, so no tooltip merely
			// repeats the cell. Image-combo and check-edit columns are exempt because their cells
			// show a glyph rather than the text.
			if (text != null && text.Equals(displayText, StringComparison.Ordinal) && !(column.ColumnEdit is RepositoryItemImageComboBox) && !(column.RealColumnEdit is RepositoryItemCheckEdit))
			{
				text = null;
			}
			return text;
		}

		/// <summary>
		/// Widths up to 16 give Small_16, 17 to 31 give Medium_32, and 32 to 48 give Large_48.
		/// Anything wider gives ExtraLarge_256, and clamping to 150 does not change that. Example:
		/// width 32 maps to Large_48 because the medium test is strictly less-than.
		/// </summary>
		private ShellIconSize getIconSizeFromWidth(int width)
		{
			if (width > 150)
			{
				width = 150;
			}
			if (width <= 16)
			{
				return ShellIconSize.Small_16;
			}
			if (width < 32)
			{
				return ShellIconSize.Medium_32;
			}
			if (width <= 48)
			{
				return ShellIconSize.Large_48;
			}
			return ShellIconSize.ExtraLarge_256;
		}

		/// <summary>
		/// Row height is the font height plus 2 scaled pixels, raised to the width of the widest
		/// visible picture column and capped at 150 scaled pixels. It is then divided by the scale
		/// factor, which is read from the grid when none is passed. Example: font 13 plus 2 gives
		/// 15, a 96-pixel picture column raises it to 96, and a factor of 1.5 stores RowHeight 64.
		/// </summary>
		private void setRowHeight(float factor = -1f)
		{
			int rowHeight = (int)gridControl.Font.GetHeight() + WindowUtilities.ScaleLength(2);
			foreach (GridColumn item in detailGridView.VisibleColumns)
			{
				if (!(item.ColumnEdit is RepositoryItemPictureEdit) || item.VisibleWidth <= rowHeight)
				{
					continue;
				}
				rowHeight = Math.Min(item.VisibleWidth, WindowUtilities.ScaleLength(150));
			}
			if (factor <= 0f)
			{
				factor = gridControl.ScaleFactor.Height;
			}
			detailGridView.RowHeight = (int)((float)rowHeight / factor);
			GridViewInfo gridViewInfo = detailGridView.GetViewInfo() as GridViewInfo;
			if (gridViewInfo == null || !(detailGridView.TopRowIndex > 0))
			{
				return;
			}
			// When the view is scrolled and more rows now fit than are shown, it scrolls back up
			// to fill the space, stopping at the top. Example: 600 / 15 = 40 rows fit and 30 are
			// shown, so with TopRowIndex 5 it becomes 0.
			int rowsToScroll = gridControl.Height / rowHeight - gridViewInfo.RowsInfo.Count;
			if (rowsToScroll > 0)
			{
				if (rowsToScroll > detailGridView.TopRowIndex)
				{
					detailGridView.TopRowIndex = 0;
				}
				else
				{
					detailGridView.TopRowIndex -= rowsToScroll;
				}
			}
		}

		/// <summary>
		/// The incoming factor is passed explicitly instead of letting setRowHeight read the grid's
		/// current ScaleFactor, and the row height is set before the base scaling runs.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			setRowHeight(factor.Height);
			base.ScaleControl(factor, specified);
		}

		/// <summary>
		/// Builds a key for a group row by walking up through its parents, innermost first, joined
		/// with ":". int.MinValue ends the walk as "no parent". Example: group "B" nested in group
		/// "A" yields "B:A".
		/// </summary>
		private string getGroupRowPath(GridView gridView, int rowHandle)
		{
			List<string> list = new List<string>();
			for (int i = rowHandle; i != int.MinValue; i = gridView.GetParentRowHandle(i))
			{
				list.Add(gridView.GetGroupRowDisplayText(i));
			}
			return string.Join(":", list.ToArray());
		}

		private IEntity getEntityFromRowHandle(ColumnView view, int rowHandle)
		{
			IEntity result = null;
			DataRow key = view.GetDataRow(rowHandle);
			if (key != null && m_rowToEntities.ContainsKey(key))
			{
				result = m_rowToEntities[key];
			}
			return result;
		}

		/// <summary>
		/// Expands every group whose path is either unrecorded, which defaults to expanded, or
		/// recorded as true. Handles are collected first and expanded afterwards, because expanding
		/// during the scan would shift visible indexes and RowCount.
		/// </summary>
		private void restoreExpansionState()
		{
			if (!(gridControl.MainView is GridView gridView))
			{
				return;
			}
			int rowCount = gridView.RowCount;
			List<int> list = new List<int>();
			for (int i = 0; i < rowCount; i++)
			{
				int visibleRowHandle = gridView.GetVisibleRowHandle(i);
				if (!gridView.IsGroupRow(visibleRowHandle))
				{
					continue;
				}
				string groupRowPath = getGroupRowPath(gridView, visibleRowHandle);
				if (!m_expandedGroups.ContainsKey(groupRowPath) || m_expandedGroups[groupRowPath])
				{
					list.Add(visibleRowHandle);
				}
			}
			foreach (int item in list)
			{
				gridView.ExpandGroupRow(item);
			}
		}

		private bool isGroupRow(BaseView view, int rowHandle)
		{
			if (view is GridView gridView)
			{
				return gridView.IsGroupRow(rowHandle);
			}
			return false;
		}

		/// <summary>
		/// Does nothing when the entity has no row or its row is not visible. In multi-select mode
		/// the selection is replaced by that single row.
		/// </summary>
		private void selectEntity(IEntity entity)
		{
			if (!(gridControl.MainView is ColumnView columnView))
			{
				return;
			}
			if (m_entitiesToRow.ContainsKey(entity))
			{
				int rowHandle = entityToRowHandle(entity);
				if (rowHandle != int.MinValue)
				{
					columnView.FocusedRowHandle = rowHandle;
					if (OptionsBehavior.MultiSelect)
					{
						columnView.BeginSelection();
						columnView.ClearSelection();
						columnView.SelectRow(rowHandle);
						columnView.EndSelection();
					}
				}
			}
		}

		/// <summary>
		/// Entities absent from the maps are ignored silently. Entities with a row that is not
		/// visible, because it is filtered out or inside a collapsed group, set hiddenEntityFound.
		/// In that case, when a retry is allowed, the column filter is cleared, all groups are
		/// expanded if the view is grouped, and the method runs once more without retry. That inner
		/// Begin/End selection pair nests inside this call's own.
		/// </summary>
		private void selectEntities(IEntity focusedEntity, IEnumerable<IEntity> selectedEntities, bool retryHiddenEntities)
		{
			if (!(gridControl.MainView is ColumnView columnView))
			{
				return;
			}
			columnView.BeginSelection();
			columnView.ClearSelection();
			bool hiddenEntityFound = false;
			if (focusedEntity != null && m_entitiesToRow.ContainsKey(focusedEntity))
			{
				int rowHandle = entityToRowHandle(focusedEntity);
				if (rowHandle != int.MinValue)
				{
					columnView.FocusedRowHandle = rowHandle;
				}
				else
				{
					hiddenEntityFound = true;
				}
			}
			if (OptionsBehavior.MultiSelect && selectedEntities != null)
			{
				foreach (IEntity selectedEntity in selectedEntities)
				{
					if (selectedEntity != null && m_entitiesToRow.ContainsKey(selectedEntity))
					{
						int selectedRowHandle = entityToRowHandle(selectedEntity);
						if (selectedRowHandle != int.MinValue)
						{
							columnView.SelectRow(selectedRowHandle);
						}
						else
						{
							hiddenEntityFound = true;
						}
					}
				}
			}
			if (hiddenEntityFound & retryHiddenEntities)
			{
				columnView.ClearColumnsFilter();
				if (columnView.GroupedColumns.Count > 0)
				{
					detailGridView.ExpandAllGroups();
				}
				selectEntities(focusedEntity, selectedEntities, retryHiddenEntities: false);
			}
			columnView.EndSelection();
		}

		/// <summary>
		/// A linear scan over visible rows that skips group rows and compares with Equals. It
		/// returns int.MinValue when the entity is null, not visible, or the main view is not a
		/// ColumnView. Each call costs one pass over the rows.
		/// </summary>
		private int entityToRowHandle(IEntity entity)
		{
			int result = int.MinValue;
			if (!(gridControl.MainView is ColumnView columnView))
			{
				return result;
			}
			if (entity == null)
			{
				return result;
			}
			for (int i = 0; i < columnView.RowCount; i++)
			{
				int visibleRowHandle = columnView.GetVisibleRowHandle(i);
				if (isGroupRow(columnView, visibleRowHandle))
				{
					continue;
				}
				if (columnView.GetDataRow(visibleRowHandle) is DataRow key && m_rowToEntities.ContainsKey(key))
				{
					IEntity obj = m_rowToEntities[key];
					if (entity.Equals(obj))
					{
						result = visibleRowHandle;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Focus and selection are read as entities before MainView changes, because row handles
		/// belong to the old view. The entities are reselected, with a retry for hidden ones, after
		/// the new view's data and group expansion are in place.
		/// </summary>
		private void switchView(BehaviorOptions.ViewStyle viewStyle)
		{
			List<IEntity> list = new List<IEntity>();
			IEntity entity = null;
			ColumnView columnView = gridControl.MainView as ColumnView;
			if (columnView != null)
			{
				entity = getEntityFromRowHandle(columnView, columnView.FocusedRowHandle);
				if (OptionsBehavior.MultiSelect)
				{
					int[] selectedRows = columnView.GetSelectedRows();
					if (selectedRows != null)
					{
						foreach (int rowHandle in selectedRows)
						{
							// A selected group row yields null here. selectEntities skips null
							// entries.
							list.Add(getEntityFromRowHandle(columnView, rowHandle));
						}
					}
				}
			}
			List<PropertyDefinition> propDefsToFetch = new List<PropertyDefinition>();
			if (viewStyle == BehaviorOptions.ViewStyle.DetailView)
			{
				gridControl.FocusedView = detailGridView;
				gridControl.MainView = detailGridView;
				foreach (GridColumn visibleColumn in detailGridView.VisibleColumns)
				{
					bool thumbnailRequested = false;
					// The name column is never added here. A visible property column is fetched
					// when it is the icon column and the previous view was not the list view, or
					// the thumbnail column and the previous view was not the thumbnail view. Any
					// other visible column is fetched when coming from the list or thumbnail view.
					// Example: coming from the list view, the icon column is skipped but the
					// thumbnail column is fetched.
					if (!visibleColumn.FieldName.Equals(m_config.NamePropertyId) && m_config.PropertyDefinitions.ContainsKey(visibleColumn.FieldName) && ((visibleColumn.FieldName.Equals(m_config.IconPropertyId) && columnView != listView) || (visibleColumn.FieldName.Equals(m_config.ThumbnailPropertyId) && columnView != thumbnailView) || (!visibleColumn.FieldName.Equals(m_config.IconPropertyId) && columnView == listView) || (!visibleColumn.FieldName.Equals(m_config.ThumbnailPropertyId) && columnView == thumbnailView)))
					{
						propDefsToFetch.Add(m_config.PropertyDefinitions[visibleColumn.FieldName]);
						if (visibleColumn.FieldName.Equals(m_config.ThumbnailPropertyId))
						{
							thumbnailRequested = true;
						}
					}
					// The thumbnail column's width sets the icon size. When that size changes and
					// the column is not already being fetched, only entities currently showing
					// real thumbnails are refetched.
					if (visibleColumn.FieldName.Equals(m_config.ThumbnailPropertyId))
					{
						ShellIconSize iconSizeFromWidth = getIconSizeFromWidth(visibleColumn.VisibleWidth);
						if (m_propertySettings.GetPropertyIconSize(m_config.ThumbnailPropertyId) != iconSizeFromWidth)
						{
							m_propertySettings.SetPropertyIconSize(m_config.ThumbnailPropertyId, iconSizeFromWidth);
							if (!thumbnailRequested)
							{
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
				// Coming from the detail view, icon and name are fetched only when their detail
				// columns are missing or hidden, since visible ones already hold data. From any
				// other view the icon is always fetched.
				if (columnView == detailGridView)
				{
					GridColumn gridColumn = detailGridView.Columns.ColumnByFieldName(m_config.IconPropertyId);
					if (gridColumn == null || !gridColumn.Visible)
					{
						if (m_config.IconProperty != null)
						{
							propDefsToFetch.Add(m_config.IconProperty);
						}
					}
					GridColumn gridColumn2 = detailGridView.Columns.ColumnByFieldName(m_config.NamePropertyId);
					if ((gridColumn2 == null || !gridColumn2.Visible) && m_config.NameProperty != null)
					{
						propDefsToFetch.Add(m_config.NameProperty);
					}
				}
				else
				{
					propDefsToFetch.Add(m_config.IconProperty);
				}
			}
			else if (viewStyle == BehaviorOptions.ViewStyle.SmallThumbnailView || viewStyle == BehaviorOptions.ViewStyle.MediumThumbnailView || viewStyle == BehaviorOptions.ViewStyle.LargeThumbnailView)
			{
				gridControl.FocusedView = thumbnailView;
				gridControl.MainView = thumbnailView;
				if (columnView == detailGridView)
				{
					GridColumn gridColumn3 = detailGridView.Columns.ColumnByFieldName(m_config.ThumbnailPropertyId);
					if (gridColumn3 == null || !gridColumn3.Visible)
					{
						if (m_config.ThumbnailProperty != null)
						{
							propDefsToFetch.Add(m_config.ThumbnailProperty);
						}
					}
					GridColumn gridColumn4 = detailGridView.Columns.ColumnByFieldName(m_config.NamePropertyId);
					if ((gridColumn4 == null || !gridColumn4.Visible) && m_config.NameProperty != null)
					{
						propDefsToFetch.Add(m_config.NameProperty);
					}
				}
				else if (columnView == thumbnailView)
				{
					// When switching between thumbnail sizes, the icon size is first matched to
					// the current editor width, then checked again below after resizing.
					ShellIconSize iconSizeFromWidth2 = getIconSizeFromWidth(thumbnailViewThumbnailColumn.LayoutViewField.EditorPreferredWidth);
					if (iconSizeFromWidth2 != m_propertySettings.GetPropertyIconSize(m_config.ThumbnailPropertyId))
					{
						m_propertySettings.SetPropertyIconSize(m_config.ThumbnailPropertyId, iconSizeFromWidth2);
						updateThumbnailIcons(new List<PropertyDefinition> { m_config.ThumbnailProperty });
					}
				}
				else
				{
					propDefsToFetch.Add(m_config.ThumbnailProperty);
				}
				// The three thumbnail styles resize the thumbnails to 48, 96 and 128 pixels. The
				// icon size is then taken from the editor's resulting preferred width.
				if (viewStyle == BehaviorOptions.ViewStyle.SmallThumbnailView)
				{
					resizeThumbnailViewThumbnails(48);
				}
				else if (viewStyle == BehaviorOptions.ViewStyle.MediumThumbnailView)
				{
					resizeThumbnailViewThumbnails(96);
				}
				else
				{
					resizeThumbnailViewThumbnails(128);
				}
				ShellIconSize iconSizeFromWidth3 = getIconSizeFromWidth(layoutViewField_thumbnailViewThumbnailColumn.EditorPreferredWidth);
				if (m_propertySettings.GetPropertyIconSize(m_config.ThumbnailPropertyId) != iconSizeFromWidth3)
				{
					m_propertySettings.SetPropertyIconSize(m_config.ThumbnailPropertyId, iconSizeFromWidth3);
					updateThumbnailIcons(new List<PropertyDefinition> { m_config.ThumbnailProperty });
				}
			}
			// A new fetch covers every loaded entity. When nothing needs fetching, only the
			// thumbnails of visible rows are loaded.
			if (propDefsToFetch.Count > 0)
			{
				List<IEntity> entities = new List<IEntity>(m_entitiesToRow.Keys);
				getPropertyValues(entities, propDefsToFetch, CancellationToken.None);
			}
			else
			{
				loadVisibleThumbnails();
			}
			restoreExpansionState();
			selectEntities(entity, list, retryHiddenEntities: true);
		}

		/// <summary>
		/// True or Default switches to False, and False switches to True. The two line settings
		/// flip independently, so a mixed state stays mixed.
		/// </summary>
		public void ToggleShowGridLines()
		{
			detailGridView.OptionsView.ShowHorizontalLines = ((detailGridView.OptionsView.ShowHorizontalLines != DefaultBoolean.False) ? DefaultBoolean.False : DefaultBoolean.True);
			detailGridView.OptionsView.ShowVerticalLines = ((detailGridView.OptionsView.ShowVerticalLines != DefaultBoolean.False) ? DefaultBoolean.False : DefaultBoolean.True);
		}

		/// <summary>
		/// Reports true only when neither the horizontal nor the vertical line setting is False.
		/// </summary>
		public bool GridLinesVisible()
		{
			if (detailGridView.OptionsView.ShowHorizontalLines != DefaultBoolean.False)
			{
				return detailGridView.OptionsView.ShowVerticalLines != DefaultBoolean.False;
			}
			return false;
		}

		public void ToggleShowBanding()
		{
			detailGridView.OptionsView.EnableAppearanceOddRow = !detailGridView.OptionsView.EnableAppearanceOddRow;
		}

		public bool BandingVisible()
		{
			return detailGridView.OptionsView.EnableAppearanceOddRow;
		}

		public void ToggleAutomaticColumnSizing()
		{
			detailGridView.OptionsView.ColumnAutoWidth = !detailGridView.OptionsView.ColumnAutoWidth;
		}

		public bool IsAtomaticColumnSizingSet()
		{
			return detailGridView.OptionsView.ColumnAutoWidth;
		}

		/// <summary>
		/// Replaces m_entitiesToRow with a new, empty dictionary that uses the given comparer, or
		/// the default one when it is null. Existing mappings are dropped while m_rowToEntities
		/// keeps its entries. The comparer decides which entities share a row in the ContainsKey
		/// lookups, but entityToRowHandle still compares with Equals.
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
