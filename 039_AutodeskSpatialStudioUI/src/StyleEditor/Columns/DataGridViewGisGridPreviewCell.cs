/*
 * A read-only cell that paints a preview image of the grid layer's style for its row. Paint fills
 * a background that follows selection and the border. It then has StylePreview render a bitmap
 * from the layer's XML, the row index and the helper's grid, draws it, and disposes it. The cell
 * stays registered with the idle manager until disposed, and Application_Idle restores the arrow
 * cursor whenever waitCursorSet is true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Spatial.Studio.StylePreview;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewGisGridPreviewCell : DataGridViewCell, IdleInterface
    {
        private bool waitCursorSet;

        public DataGridViewGisGridPreviewCell()
        {
            IdleManager.Instance().AddIdle(this, 0);
        }

        public GridLayerDefinition Layer { get; set; }

        /// <summary>
        /// A null EditType means the grid creates no editing control for this cell.
        /// </summary>
        public override Type EditType => null;

        public override Type ValueType => typeof(ScaleRangePreviewHelper);

        /// <summary>
        /// The base clone does not copy Layer, so it is copied here so that new rows keep the layer
        /// from the column's template.
        /// </summary>
        public override object Clone()
        {
            var column = (DataGridViewGisGridPreviewCell) base.Clone();
            column.Layer = Layer;
            return column;
        }

        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(g, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle,
                advancedBorderStyle,
                paintParts);
            var currentCell = DataGridView.CurrentCell;

            if (currentCell == null)
            {
                return;
            }

            Color backColor;
            // Only the background changes with selection; no text is drawn, so no foreground color
            // is needed.
            if (DataGridViewHelper.IsRowSelected(DataGridView, rowIndex) ||
                (currentCell.RowIndex == rowIndex && currentCell.ColumnIndex == ColumnIndex))
            {
                backColor = cellStyle.SelectionBackColor;
            }
            else
            {
                backColor = cellStyle.BackColor;
            }

            using (var backgroundBrush = new SolidBrush(backColor))
            {
                g.FillRectangle(backgroundBrush, cellBounds);
                
                PaintBorder(g, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

                var scaleRangeData = value as ScaleRangePreviewHelper;

                // Without a ScaleRangePreviewHelper, the cell shows only the background and
                // border.
                if (scaleRangeData == null)
                {
                    return;
                }

                Bitmap bitmap = null;
                
                // Both the layer and the helper's grid are required. Otherwise no bitmap is made
                // and the cell stays blank.
                if (Layer != null && scaleRangeData.GisGrid != null)
                {
                    // The bitmap is 2 px narrower and 1 px shorter than the cell and is drawn at
                    // Left + 1. A 120×20 cell gets a 118×19 image with a 1 px margin on each side.
                    bitmap = StylePreview.StylePreview.CreateGridRangeStylePreview(Layer.ToXml(), rowIndex, true, cellBounds.Width - 2,
                        cellBounds.Height - 1, scaleRangeData.GisGrid);
                }
                if (bitmap != null)
                {
                    g.DrawImage(bitmap, cellBounds.Left + 1, cellBounds.Top);
                    // A new bitmap is rendered on every paint and released right after drawing.
                    bitmap.Dispose();
                }
            }
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the registration made in the constructor.
                IdleManager.Instance().RemoveIdle(this);
            }
            base.Dispose(disposing);
        }

        public bool IdleRequested { get; set; }
        public int Priority { get; set; }

        public void Application_Idle(object sender, EventArgs e)
        {
            if (waitCursorSet)
            {
                WaitCursorHandler.SetCursor(DataGridView, Cursors.Arrow);
                waitCursorSet = false;
            }
        }
    }
}
