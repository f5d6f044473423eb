/*
 * Paints a text cell for a filter: a background that follows selection, the border, a small
 * downward triangle at the bottom right, and the filter text, or a localized default label when
 * the text is empty. Offsets are scaled once for DPI in the constructor. Typing happens in the
 * filter editing control, which marks the cell dirty as the text changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewGisGridFilterCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// These triangle offsets match the band summary cell's offsets, so both drop-down cells
        /// look the same.
        /// </summary>
        private readonly int leftPointIndentation = 14;
        private readonly int midPointIndentation = 10;
        private readonly int rightPointIndentation = 5;
        private readonly int topPointIndentation = 10;
        private readonly int bottomPointIndentation = 5;
        /// <summary>
        /// These are text rectangle insets. For a 100×20 cell at scale 1, the text box is (2, 2,
        /// 80, 16), and its right edge stays clear of the triangle.
        /// </summary>
        private readonly int textIndentation = 2;
        private readonly int textWidthIndentation = 20;
        private readonly int textHeightIndentation = 4;

        /// <summary>
        /// Horizontal values are scaled by the x DPI factor and vertical values by the y factor. At
        /// a factor of 1.5, textWidthIndentation becomes 30.
        /// </summary>
        public DataGridViewGisGridFilterCell()
        {
            var xScale = Gis.Map.HiPPI.HiDpi.GetMonitorDpiXScale(IntPtr.Zero);
            var yScale = Gis.Map.HiPPI.HiDpi.GetMonitorDpiYScale(IntPtr.Zero);
            leftPointIndentation = Convert.ToInt32(leftPointIndentation * xScale);
            rightPointIndentation = Convert.ToInt32(rightPointIndentation * xScale);
            midPointIndentation = Convert.ToInt32(midPointIndentation * xScale);
            topPointIndentation = Convert.ToInt32(topPointIndentation * yScale);
            bottomPointIndentation = Convert.ToInt32(bottomPointIndentation * yScale);
            textIndentation = Convert.ToInt32(textIndentation * xScale);
            textWidthIndentation = Convert.ToInt32(textWidthIndentation * xScale);
            textHeightIndentation = Convert.ToInt32(textHeightIndentation * yScale);
        }

        public override Type EditType => typeof(DataGridViewGisGridFilterEditingControl);

        /// <summary>
        /// The value is stored as a plain string; null or empty means no filter text.
        /// </summary>
        public override Type ValueType => typeof(string);

        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(g, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            // Without a current cell, only the base painting remains.
            var currentCell = DataGridView.CurrentCell;
            if (currentCell == null)
            {
                return;
            }

            Color foreColor, backColor;
            // Selection colors apply when the row is selected or when this cell is the current
            // cell.
            if (DataGridViewHelper.IsRowSelected(DataGridView, rowIndex) || (currentCell.RowIndex == rowIndex && currentCell.ColumnIndex == ColumnIndex))
            {
                foreColor = cellStyle.SelectionForeColor;
                backColor = cellStyle.SelectionBackColor;
            }
            else
            {
                foreColor = cellStyle.ForeColor;
                backColor = cellStyle.BackColor;
            }

            using (var backgroundBrush = new SolidBrush(backColor))
            {
                using (var brush = new SolidBrush(foreColor))
                {
                    g.FillRectangle(backgroundBrush, cellBounds);
                    PaintBorder(g, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

                    // These points form the same downward triangle as the band summary cell's: at
                    // X=0, Y=0, 100×20, scale 1, they are (86,10), (90,15) and (95,10).
                    var points = new[] { new Point(
                        cellBounds.X + cellBounds.Width - 
                            leftPointIndentation, 
                        cellBounds.Y + cellBounds.Height - topPointIndentation),
                        new Point(cellBounds.X + cellBounds.Width - midPointIndentation,
                            cellBounds.Y + cellBounds.Height - bottomPointIndentation), 
                            new Point(cellBounds.X + cellBounds.Width - rightPointIndentation,
                            cellBounds.Y + cellBounds.Height - topPointIndentation) 
                    };

                    g.FillPolygon(brush, points);
                    var text = value as string;
                    // The rectangle is offset by textIndentation on both axes, and DrawString
                    // wraps or clips the text inside it.
                    var rect = new Rectangle(cellBounds.X + textIndentation, cellBounds.Y + textIndentation, 
                        cellBounds.Width - textWidthIndentation, cellBounds.Height - textHeightIndentation);
                    // Null or empty text shows the default label only when drawing; the stored
                    // value stays empty.
                    if (string.IsNullOrEmpty(text))
                    {
                        g.DrawString(LocalizedStringsS.GetString("GisGridFilterColumnStyle.Default"), cellStyle.Font, brush, rect);
                    }
                    else
                    {
                        g.DrawString(text, cellStyle.Font, brush, rect);
                    }
                }
            }
        }

    }
}
