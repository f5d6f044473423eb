/*
 * Paints and styles the browser's grid views and responds to interactive layout changes. In card
 * views, the icon and thumbnail fields of entities with LinkInfo are painted by hand with a link
 * image on top. Detail-view rows and cells take colours and fonts from the registered style
 * handlers and then the customization handler, while selection and the pending override row keep
 * their own colours. Showing a column, changing its width or turning the wheel with Ctrl held
 * resizes thumbnails and stores an icon size per property in m_propertySettings; thumbnails are
 * reloaded when that size changes. Group expand/collapse state is stored by group path in
 * m_expandedGroups, and the thumbnail view scrolls with the keyboard and mouse wheel and resizes
 * its cards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Forms.Internal.ExtensionMethods;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using static Autodesk.DataManagement.Client.Framework.Vault.Library;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using DevExpress.XtraLayout.ViewInfo;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
	public partial class VaultBrowserControl
	{
		#region Gui Events

		#region Grid View Events

		#region Card View

		/// <summary>
		/// Custom-draws card fields. For icon or thumbnail fields of a linked entity, the field is
		/// repainted through the layout painter with a link image added. For the name column edited
		/// by a memo editor, the text is drawn centred. Every other field keeps default drawing
		/// after SetBackColors.
		/// </summary>
		private void listView_CustomDrawCardFieldValue(object sender, RowCellCustomDrawEventArgs e)
		{
			LayoutView view = sender as LayoutView;
			if (view == null)
				return;
			// m_drawingCardField is true only while this handler paints a field itself, so any
			// nested call made during that painting returns at once.
			if (m_drawingCardField)
				return;

			// Colours are set before the column checks, so fields left to default drawing also get
			// them.
			SetBackColors(view, e);

			if (e.Column.FieldName.Equals(m_config.IconPropertyId)
				|| e.Column.FieldName.Equals(m_config.ThumbnailPropertyId))
			{

				// Only entities with LinkInfo get the overlay; other rows fall through to default
				// drawing with the colours set above.
				DataRow row = view.GetDataRow(e.RowHandle);

				if (m_rowToEntities[row].LinkInfo != null)
				{
					LayoutControlItemViewInfo fieldViewInfo = null;
					LayoutViewInfo viewInfo = view.GetViewInfo() as LayoutViewInfo;
					if (viewInfo == null)
						return;

					LayoutViewCard cardForRow = null;
					// If no visible card shows this row, nothing is drawn by hand.
					foreach (LayoutViewCard card in viewInfo.VisibleCards)
					{
						if (card.RowHandle == e.RowHandle)
						{
							cardForRow = card;
							break;
						}
					}
					if (cardForRow == null)
						return;

					// The view info of the card item bound to this column is kept; with no match,
					// default drawing stands.
					foreach (LayoutViewField field in cardForRow.Items)
					{
						if (field.Column == e.Column)
							fieldViewInfo = ((DevExpress.XtraLayout.LayoutRepositoryItem)field).ViewInfo;
					}
					if (fieldViewInfo != null)
					{

						try
						{
							m_drawingCardField = true;
							DevExpress.XtraLayout.ILayoutControl layoutControl = view;
							if (layoutControl == null)
								return;

							LayoutViewColumn layoutColumn = e.Column as LayoutViewColumn;
							if (layoutColumn == null)
								return;

							DevExpress.XtraLayout.Registrator.LayoutPaintStyle paintStyle = layoutControl.PaintStyle;
							LayoutViewField layoutField = layoutColumn.LayoutViewField;
							// The field's normal content is painted first so the link image lands
							// on top of it.
							DevExpress.Utils.Drawing.ObjectPainter.DrawObject(e.Cache, (DevExpress.Utils.Drawing.ObjectPainter)paintStyle.GetPainter(layoutField), fieldViewInfo);

							Rectangle availableBounds = e.Bounds;
							Image img;
							// The 16-pixel link image is used when the list view is the main view,
							// and the large image otherwise.
							if (gridControl.MainView == listView)
								img = Resource.EntityLink_16;
							else
								img = Resource.LargeEntityLink;

							// The image is anchored at the bottom-left: for bounds with Bottom 100
							// and a 16-pixel image, its top is at y 84.
							Point location = new Point(availableBounds.Left, availableBounds.Bottom - img.Height);
							e.Graphics.DrawImage(img, location);
							// Handled keeps the grid from painting the default field over this
							// drawing.
							e.Handled = true;
						}
						finally
						{
							// Reset in finally so an exception while painting doesn't leave later
							// draws skipped.
							m_drawingCardField = false;
						}
					}
				}
			}
			// If this is the wide combined column, center the text
			// (It will *not* be centered if text is too long)
			else if (e.Column.FieldName.Equals(m_config.NameProperty.SystemName) 
				&& e.Column.ColumnEdit is RepositoryItemMemoEdit)
			{
				// LineLimit draws only whole lines, and EllipsisCharacter marks where text was
				// cut.
				StringFormat format = new StringFormat();
				format.Trimming = StringTrimming.EllipsisCharacter;
				format.Alignment = StringAlignment.Center;
				format.FormatFlags = StringFormatFlags.LineLimit;
				// The background is filled first because the handled draw replaces all default
				// painting of the cell.
				e.Cache.FillRectangle(e.Appearance.BackColor, e.Bounds);
				e.Graphics.DrawString(e.DisplayText, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), e.Bounds, format);
				e.Handled = true;
			}
		}

		/// <summary>
		/// The colours of a card field: the selection's, the override highlight's, or the window's.
		/// </summary>
		protected virtual void SetBackColors(LayoutView view, RowCellCustomDrawEventArgs e)
		{
			// Selection wins over the override row, which wins over window colours. The
			// int.MinValue check stops a handle of int.MinValue from ever matching
			// m_overrideRowHandle.
			if (view.IsRowSelected(e.RowHandle))
			{
				// If focused, draw the image on highlighted.
				if (view.GridControl.Focused)
				{
					e.Appearance.BackColor = SystemColors.Highlight;
					e.Appearance.ForeColor = SystemColors.HighlightText;
				}
				else // If not focused, draw the image with the inactive colors
				{
					e.Appearance.BackColor = SystemColors.InactiveCaption;
					e.Appearance.ForeColor = SystemColors.InactiveCaptionText;
				}
			}
			else if (e.RowHandle != int.MinValue && e.RowHandle == m_overrideRowHandle)
			{
				e.Appearance.BackColor = Color.LightGray;
				e.Appearance.ForeColor = SystemColors.HighlightText;
			}
			else
			{
				e.Appearance.BackColor = WindowBackgroundColor;
				e.Appearance.ForeColor = SystemColors.WindowText;
			}
		}

		#endregion Card View

		#region Detail View

		/// <summary>
		/// Keeps m_visibleColumns in step with column visibility by comparing the tracked state
		/// with VisibleIndex, which is negative when hidden. Only show/hide transitions change the
		/// set. Reordering a column that is already visible leaves both flags false and just raises
		/// AllowFocusColumnChanged and recomputes row height.
		/// </summary>
		private void detailGridView_ColumnPositionChanged(object sender, EventArgs e)
		{
			GridColumn column = sender as GridColumn;
			if (column == null)
				return;

			
			bool is_tracked = m_visibleColumns.Contains(column.FieldName);
			bool is_visible = column.VisibleIndex >= 0;

			bool shownToHidden = is_tracked && !is_visible;
			bool hiddenToShown = !is_tracked && is_visible;

			if (hiddenToShown)
			{
				m_visibleColumns.Add(column.FieldName);

				// A newly shown thumbnail column loads thumbnails for the visible rows and resizes
				// them, except while the data source is being set up.
				if (column.FieldName == m_config.ThumbnailPropertyId)
				{
					if (!m_initializingDataSource)
					{
						loadVisibleThumbnails();
						setRowHeight();
					}
				}
			}
			else if (shownToHidden)
			{
				m_visibleColumns.Remove(column.FieldName);

				// Clear any filter on the column which is now hidden.
				if (column.FilterInfo != null && column.FilterInfo.Type != ColumnFilterType.None)
					column.ClearFilter();
			}

			AllowFocusColumnChanged?.Invoke();

			// During data-source initialization, only the tracking above runs: no property loads
			// and no row-height change.
			if (m_initializingDataSource)
				return;

			if (hiddenToShown)
			{
				// When a column becomes visible reload the property value for each entity in the view.
				// This fills in the cache values before the mouse hover takes place,
				VaultBrowserControl.ColumnTagData tag = column.Tag as VaultBrowserControl.ColumnTagData;
				// The thumbnail property is skipped here. Any other newly shown property is
				// fetched for every entity in m_entitiesToRow, with no cancellation possible.
				if (tag != null && tag.PropDef != null && !tag.PropDef.Equals(m_config.ThumbnailProperty))
				{
					List<PropertyDefinition> list = new List<PropertyDefinition>();
					list.Add(tag.PropDef);
					List<IEntity> entity_list = new List<IEntity>(m_entitiesToRow.Keys);
					getPropertyValues(entity_list, list, CancellationToken.None);
				}
			}

			// Row height is recomputed after every position change outside initialization, since
			// shown or hidden columns can change it.
			setRowHeight();
		}

		private void detailGridView_ColumnWidthChanged(object sender, ColumnEventArgs e)
		{
			// Only picture columns react. The icon size bucket comes from the visible width, and
			// icons are reloaded only when the bucket changes, so small drags within one bucket
			// only update row height.
			if (e.Column.ColumnEdit is RepositoryItemPictureEdit)
			{
				// Always update the row height to the new size.
				setRowHeight();

				// Get the new thumbnail size based on the column width
				ShellIconSize newSize = getIconSizeFromWidth(e.Column.VisibleWidth);

				if (m_propertySettings.GetPropertyIconSize(e.Column.FieldName) != newSize)
				{
					m_propertySettings.SetPropertyIconSize(e.Column.FieldName, newSize);
					// Reload the column data from the Vault to get the desired thumbnail size.
					VaultBrowserControl.ColumnTagData colTag = e.Column.Tag as VaultBrowserControl.ColumnTagData;
					if (colTag != null && colTag.PropDef != null)
					{
						List<PropertyDefinition> collectColumn = new List<PropertyDefinition>();
						collectColumn.Add(colTag.PropDef);
						updateThumbnailIcons(collectColumn);
					}
				}
			}
		}

		private void detailGridView_MouseWheel(object sender, MouseEventArgs e)
		{
			// Without Ctrl the event is left unhandled so normal scrolling goes on.
			if (Control.ModifierKeys != Keys.Control)
				return;

			DevExpress.Utils.DXMouseEventArgs devExpressArgs = e as DevExpress.Utils.DXMouseEventArgs;
			if (devExpressArgs == null)
				return;
			devExpressArgs.Handled = true;

			List<PropertyDefinition> collectColumn = new List<PropertyDefinition>();
			// Only the first picture column in visible order is resized, by 5 pixels per wheel
			// event. Shrinking stops at the scaled m_minThumbnailSize; growing has no limit here.
			foreach (GridColumn column in detailGridView.VisibleColumns)
			{
				if (column.ColumnEdit is DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit)
				{
					if (e.Delta > 0)
						column.Width += 5;
					else
						column.Width = Math.Max(column.VisibleWidth - 5, Autodesk.DataManagement.Client.Framework.Forms.Internal.WindowUtilities.ScaleLength(m_minThumbnailSize));
					setRowHeight();

					ShellIconSize newSize = getIconSizeFromWidth(column.VisibleWidth);

					if (m_propertySettings.GetPropertyIconSize(column.FieldName) != newSize)
					{
						m_propertySettings.SetPropertyIconSize(column.FieldName, newSize);
						VaultBrowserControl.ColumnTagData colTag = column.Tag as VaultBrowserControl.ColumnTagData;
						// A changed size on a column without a property definition ends the loop
						// with an empty list, so visible thumbnails are simply reloaded.
						if (colTag == null || colTag.PropDef == null)
							break;

						collectColumn = new List<PropertyDefinition>();
						collectColumn.Add(colTag.PropDef);
					}

					break;
				}
			}

			// A changed icon size reloads that column's icons; otherwise visible thumbnails are
			// loaded at the current size.
			if (collectColumn.Count > 0)
				updateThumbnailIcons(collectColumn);
			else
				loadVisibleThumbnails();
		}

		/// <summary>
		/// Builds a Style from the current row appearance and passes the same object to each
		/// registered entity style handler and then to the optional customization handler, so each
		/// handler sees earlier changes. Rows with no DataRow skip styling but can still get the
		/// override colour.
		/// </summary>
		private void detailGridView_RowStyle(object sender, RowStyleEventArgs e)
		{
			DataRow row = detailGridView.GetDataRow(e.RowHandle);
			if (row != null)
			{
				IEntity ent = m_rowToEntities[row];
				Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.Style style = new Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.Style(e.Appearance.ForeColor, e.Appearance.BackColor, e.Appearance.Font);

				var additionalStyleHandlers = Autodesk.DataManagement.Client.Framework.Vault.Forms.Library.EntityStyleService.GetEntityStyleHandlers();
				foreach (Action<Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.Style, IEntity> currHandler in additionalStyleHandlers)
				{
					currHandler(style, ent);
				}

				if (OptionsCustomizations.GetRowStyleHandler != null)
					OptionsCustomizations.GetRowStyleHandler(style, ent);

				// Empty colours, a null font and values equal to the originals are not applied, so
				// handlers that leave a value alone don't replace the grid's appearance.
				if (style.BackColor != Color.Empty
					&& style.BackColor != style.Original_BackColor)
				{
					e.Appearance.BackColor = style.BackColor;
				}

				if (style.ForeColor != Color.Empty
					&& style.ForeColor != style.Original_ForeColor)
				{
					e.Appearance.ForeColor = style.ForeColor;
				}

				if (style.Font != null
					&& !style.Font.Equals(style.Original_Font))
				{
					e.Appearance.Font = style.Font;
				}
			}

			// Highlight the "override" row that refers to an entity that will get selected with a pending FocusViewChange event..
			if (e.RowHandle != int.MinValue && e.RowHandle == m_overrideRowHandle)
			{
				e.Appearance.BackColor = Color.LightGray;
				// HighPriority lets the override colour take precedence over the grid's other row
				// appearances.
				e.HighPriority = true;

			}

			// If this is the focused row, then give the focused row the same overridden font
			// so ensure focused cell is visible
			if (detailGridView.FocusedRowHandle == e.RowHandle)
			{
				// This writes to the view-wide FocusedRow appearance, so the font stays until
				// another focused row is styled.
				detailGridView.Appearance.FocusedRow.Font = e.Appearance.Font;
			}
		}

		/// <summary>
		/// Per-cell styling with handlers chosen by the property's system name. Cells whose field
		/// is not in m_availablePropDefs, or whose row has no entity, stay unstyled. Colours are
		/// skipped on selected rows and the override row so those highlights stay visible, but the
		/// font is applied regardless.
		/// </summary>
		private void detailGridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
		{
			if (!(gridControl.MainView is ColumnView))
				return;

			DataRow row = detailGridView.GetDataRow(e.RowHandle);
			PropertyDefinition propDef;
			IEntity ent;
			if (row != null
				&& m_availablePropDefs.TryGetValue(e.Column.FieldName, out propDef)
				&& m_rowToEntities.TryGetValue(row, out ent))
			{
				Style style = new Style(e.Appearance.ForeColor, e.Appearance.BackColor, e.Appearance.Font);
				var additionalStyleHandlers = Autodesk.DataManagement.Client.Framework.Vault.Forms.Library.EntityStyleService.GetColumnStyleHandlers(propDef.SystemName);
				foreach (Action<Style, IEntity, PropertyDefinition, object> currHandler in additionalStyleHandlers)
				{
					currHandler(style, ent, propDef, e.CellValue);
				}

				if (OptionsCustomizations.GetCellStyleHandler != null)
					OptionsCustomizations.GetCellStyleHandler(style, ent, propDef, e.CellValue);

				if (!detailGridView.IsRowSelected(e.RowHandle)
					&& e.RowHandle != m_overrideRowHandle)
				{
					if (style.BackColor != Color.Empty
						&& style.BackColor != style.Original_BackColor)
					{
						e.Appearance.BackColor = style.BackColor;
					}

					if (style.ForeColor != Color.Empty
						&& style.ForeColor != style.Original_ForeColor)
					{
						e.Appearance.ForeColor = style.ForeColor;
					}
				}

				if (style.Font != null
					&& !style.Font.Equals(style.Original_Font))
				{
					e.Appearance.Font = style.Font;
				}
			}
		}

		private void detailGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			if (e.Column == null)
				return;

			VaultBrowserControl.ColumnTagData colTag = e.Column.Tag as VaultBrowserControl.ColumnTagData;
			if (colTag == null)
				return;

			// Check boxes the editor provider reports as not editable for this entity are redrawn
			// in the disabled state. The link overlay below can still repaint the same cell.
			if (e.Column.ColumnEdit is RepositoryItemCheckEdit
				&& m_config.PropertyEditorProvider != null)
			{
				IEntity ent = getEntityFromRowHandle(detailGridView, e.RowHandle);

				PropertyDefinition propDef = null;
				m_config.PropertyDefinitions.TryGetValue(e.Column.FieldName, out propDef);

				if (ent != null && propDef != null
					&& !m_config.PropertyEditorProvider.IsPropertyInstanceEditable(ent, propDef))
				{
					GridViewInfo viewInfo = detailGridView.GetViewInfo() as GridViewInfo;
					if (viewInfo == null)
						return;

					GridCellInfo viewCell = e.Cell as GridCellInfo;
					if (viewCell == null)
						return;

					// A new helper is made here, while the link branch reads the grid's own helper
					// through reflection.
					GridEditorContainerHelper helper = new GridEditorContainerHelper(gridControl);

					BaseEditViewInfo viewInfo2 = viewInfo.RequestCellEditViewInfo(viewCell);
					DevExpress.XtraEditors.ViewInfo.CheckEditViewInfo ceViewInfo2 = viewInfo2 as DevExpress.XtraEditors.ViewInfo.CheckEditViewInfo;
					if (ceViewInfo2 == null)
						return;

					ceViewInfo2.CheckInfo.State = DevExpress.Utils.Drawing.ObjectState.Disabled;
					helper.DrawCellEdit(new DevExpress.XtraGrid.Views.Grid.Drawing.GridViewDrawArgs(e.Cache, viewInfo, e.Bounds), e.Column.RealColumnEdit, viewInfo2, viewInfo2.AppearanceDisabled, viewCell.CellValueRect.Location);
					e.Handled = true;
				}
			}

			DataRow row = detailGridView.GetDataRow(e.RowHandle);

			// The overlay needs a mapped row, ShowLinkOverlay on the column, a non-DBNull value
			// and an entity with LinkInfo.
			if (row != null
				&& colTag.ColumnSetting.ShowLinkOverlay
				&& m_rowToEntities.ContainsKey(row)
				&& !Equals(e.CellValue, DBNull.Value)
				&& m_rowToEntities[row].LinkInfo != null)
			{

				// The non-public EditorHelper property is read by reflection; if it is not found,
				// the cell keeps default drawing.
				var editorHelperProp = gridControl.GetType().GetProperty("EditorHelper", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (editorHelperProp != null)
				{
					GridViewInfo viewInfo = detailGridView.GetViewInfo() as GridViewInfo;
					if (viewInfo == null)
						return;

					GridCellInfo viewCell = e.Cell as GridCellInfo;
					if (viewCell == null)
						return;

					GridEditorContainerHelper helper = editorHelperProp.GetValue(gridControl, null) as GridEditorContainerHelper;
					if (helper == null)
						return;

					DevExpress.XtraGrid.Views.Grid.Drawing.GridViewDrawArgs args = new DevExpress.XtraGrid.Views.Grid.Drawing.GridViewDrawArgs(e.Cache, viewInfo, e.Bounds);

					Rectangle textRect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
					// The fill is one pixel larger on each side so the cell edges are covered
					// before the editor content is redrawn.
					textRect.Inflate(1, 1);
					e.Appearance.FillRectangle(e.Cache, textRect, true);

					helper.DrawCellEdit(args, viewCell.Editor, viewCell.ViewInfo, e.Appearance, viewCell.CellValueRect.Location);

					Rectangle imageRect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);

					RepositoryItemImageComboBox comboBoxEdit = viewCell.Editor as RepositoryItemImageComboBox;
					if (comboBoxEdit != null)
					{
						var imageComboBoxItem = comboBoxEdit.Items.GetItem(e.CellValue);
						if (imageComboBoxItem != null && imageComboBoxItem.Images is ImageList)
						{
							var list = imageComboBoxItem.Images as ImageList;
							if (list != null)
							{
								var image = list.Images[imageComboBoxItem.ImageIndex];
								// For an image combo cell, the rectangle shrinks to the centred
								// image: a 40x20 cell with a 16x16 image inflates by (-12, -2),
								// giving a 16x16 box.
								imageRect.Inflate(new Size(-(imageRect.Width - image.Width) / 2, -(imageRect.Height - image.Height) / 2));
							}
						}
					}

					Image img = Resource.EntityLink_16;
					// Fixed-width columns put the link at the bottom-right of that box; other
					// columns put it at the bottom-left.
					Point location = colTag.ColumnSetting.FixedWidth > 0
						? new Point(imageRect.Right - img.Width, imageRect.Bottom - img.Height)
						: new Point(imageRect.Left, imageRect.Bottom - img.Height);
					e.Graphics.DrawImage(img, location);
					e.Handled = true;
				}
			}
		}

		private void detailGridView_GroupRowCollapsed(object sender, RowEventArgs e)
		{
			GridView view = sender as GridView;
			if (view == null)
				return;

			// The state is stored under the group's path and overwritten on each event, so only
			// the latest state is kept.
			string rowPath = getGroupRowPath(view, e.RowHandle);
			m_expandedGroups[rowPath] = false;
		}

		private void detailGridView_GroupRowExpanded(object sender, RowEventArgs e)
		{
			GridView view = sender as GridView;
			if (view == null)
				return;

			string rowPath = getGroupRowPath(view, e.RowHandle);
			m_expandedGroups[rowPath] = true;
		}

		private void columnView_CustomDrawEmptyForeground(object sender, CustomDrawEventArgs e)
		{
			string message;
			// The loading message shows while rows load or any background thread is active;
			// otherwise the empty-grid message is shown.
			if (m_loadingRows || m_activeThreads.Count > 0)
			{
				message = OptionsBehavior.LoadingMessage;
			}
			else
			{
				message = OptionsBehavior.EmptyGridMessage;
			}
			GridCustomizationAdapter.DrawEmptyBackground(gridControl, e, message);
		}
		#endregion Detail View

		#region Thumbnail View

		private void thumbnailView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Scroll up/down the thumbnail view.
			if (thumbnailView.DoScroll(e.KeyCode))
			{
				// Handled is set only when DoScroll reports a scroll, so other keys keep their
				// normal handling.
				e.Handled = true;
			}
		}

		private void thumbnailView_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DevExpress.Utils.DXMouseEventArgs devExpressArgs = e as DevExpress.Utils.DXMouseEventArgs;
			// The wheel is always marked handled here. Without Ctrl it scrolls one step, with the
			// direction taken from the sign of Delta; with Ctrl it resizes thumbnails.
			if (devExpressArgs != null)
				devExpressArgs.Handled = true;

			if (Control.ModifierKeys != Keys.Control)
			{
				// Scroll up/down the thumbnail view.
				thumbnailView.DoScroll(e.Delta > 0 ? Keys.Up : Keys.Down);

				return;
            }

            // Dividing by the DPI scale puts the size in the same units as the min/max limits,
            // which resizeThumbnailViewThumbnails checks before scaling.
            int size = (int)(layoutViewField_thumbnailViewThumbnailColumn.Size.Width / WindowUtilities.GetDpiScale());

			if (e.Delta > 0)
				size += 5;
			else
				size -= 5;

			resizeThumbnailViewThumbnails(size);

			// If the new size fell outside the limits, the resize did nothing, the bucket stays
			// the same and visible thumbnails are only reloaded.
			ShellIconSize sizeAsEnum = getIconSizeFromWidth(layoutViewField_thumbnailViewThumbnailColumn.EditorPreferredWidth);
			if (m_propertySettings.GetPropertyIconSize(m_config.ThumbnailPropertyId) != sizeAsEnum)
			{
				m_propertySettings.SetPropertyIconSize(m_config.ThumbnailPropertyId, sizeAsEnum);
				updateThumbnailIcons(new List<PropertyDefinition>() { m_config.ThumbnailProperty });
			}
			else
			{
				loadVisibleThumbnails();
			}
		}

		private void resizeThumbnailViewThumbnails(int size)
		{
			// Sizes outside the min/max range are ignored entirely and leave the layout unchanged.
			if (size > m_maxThumbnailSize || size < m_minThumbnailSize)
				return;

			// BeginUpdate and EndUpdate group the card and field size changes into one layout
			// update.
			thumbnailView.BeginUpdate();
			size = WindowUtilities.ScaleLength(size);

			// The field is at least a scaled 60 pixels wide even when the thumbnail is smaller.
			int fieldWidth = Math.Max(size, WindowUtilities.ScaleLength(60));

			// The card's minimum height adds one font line for the name field under the thumbnail.
			this.thumbnailView.CardMinSize = new Size(size, size + gridControl.Font.Height);
			this.layoutViewField_thumbnailViewThumbnailColumn.EditorPreferredWidth = fieldWidth;
			this.layoutViewField_thumbnailViewThumbnailColumn.Size = new Size(fieldWidth, size);
			this.layoutViewField_thumbnailViewNameColumn.EditorPreferredWidth = fieldWidth;
			this.layoutViewField_thumbnailViewNameColumn.Size = new Size(fieldWidth, gridControl.Font.Height);

			RepositoryItemPictureEdit editor = this.thumbnailViewThumbnailColumn.ColumnEdit as RepositoryItemPictureEdit;
			if (editor != null)
			{
				editor.CustomHeight = size;
			}

			thumbnailView.EndUpdate();
		}
		#endregion Thumbnail View

		#endregion Grid View Events
		#endregion Gui Events
	}
}
