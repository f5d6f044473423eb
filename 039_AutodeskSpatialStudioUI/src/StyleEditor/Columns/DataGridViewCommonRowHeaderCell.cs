/*
 * Row header cell for the style editor grid that draws a themed delete image in place of the
 * standard error icon, with a single border whose bottom edge is inset. Paint and
 * GetErrorIconBounds both size and place that image through ComputeErrorIconBounds, so the drawn
 * image and the bounds reported to the grid agree.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.Map.HiPPI;
using AcMapThemeUtilMgd;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    /// <summary>
    /// DataGridView common row header
    /// </summary>
    public class DataGridViewCommonRowHeaderCell : DataGridViewRowHeaderCell
    {
        /// <summary>
        /// Draws the delete image as the error icon.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="clipBounds"></param>
        /// <param name="cellValueBounds"></param>
        /// <param name="errorText"></param>
        protected override void PaintErrorIcon(Graphics graphics, Rectangle clipBounds, Rectangle cellValueBounds, string errorText)
        {
            // The image is loaded by name from the FeatureTypeStyleEditor resources on every call
            // and stretched to fill the given bounds.
            graphics.DrawImage(AcMapTifImage.LoadFromResourceThemeAware(new ComponentResourceManager(typeof(FeatureTypeStyleEditor)), "uidelete"), cellValueBounds);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
            object value,
            object formattedValue,
            string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // The error icon flag is masked out so the base class does not paint its own icon, and
            // customBorderStyle is used instead of the border style passed in.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, customBorderStyle, paintParts & ~DataGridViewPaintParts.ErrorIcon);
            
            // Draw the error image only if there is an error string.
            if (!string.IsNullOrEmpty(errorText))
            {
                // The bounds come from the full cell rectangle, not from a value area.
                PaintErrorIcon(graphics, clipBounds, ComputeErrorIconBounds(cellBounds), errorText);
            }
        }

        public override object Clone()
        {
            if (base.Clone() is DataGridViewCommonRowHeaderCell cell)
            {
                // The clone gets the same border style object.
                cell.customBorderStyle = customBorderStyle;
                return cell;
            }

            // Null is returned when the base clone is not of this type.
            return null;
        }

        protected override Rectangle GetErrorIconBounds(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex)
        {
            if (cellStyle == null)
            {
                throw new ArgumentNullException("cellStyle");
            }

            // Row error icons do not appear in the header cells of shared rows.
            if (DataGridView == null ||
                rowIndex < 0 ||
                !DataGridView.ShowRowErrors ||
                string.IsNullOrEmpty(GetErrorText(rowIndex)))
            {
                // Rectangle.Empty tells the grid this row has no icon area.
                return Rectangle.Empty;
            }

            // The rectangle starts at (0, 0), so the result is in cell-relative coordinates.
            var rectangle = new Rectangle(new Point(0, 0), GetSize(rowIndex));
            return ComputeErrorIconBounds(rectangle);
        }

        private Rectangle ComputeErrorIconBounds(Rectangle cellValueBounds)
        {
            // Example: a scaling of 1.5 gives 24. A 40×30 cell at (0,0) fits, since it needs 28
            // each way, so the icon is 24×24 at x = 40−4−24 = 12 and y = (30−24)/2 = 3. With a
            // height of 20 the icon shrinks to 16, at x = 20 and y = 2.
            int iconWidthHeight = Convert.ToInt32(16 * HiDpi.GetDpiScalingValue());
            // Make sure the icon fits.
            if (cellValueBounds.Width < 4 + iconWidthHeight || cellValueBounds.Height < 4 + iconWidthHeight)
            {
                iconWidthHeight = cellValueBounds.Height - 4;
            }

            var iconBounds = new Rectangle(cellValueBounds.Right - 4 - iconWidthHeight,
                                                cellValueBounds.Y + (cellValueBounds.Height - iconWidthHeight) / 2,
                                                iconWidthHeight,
                                                iconWidthHeight);
            return iconBounds;
        }

        

        /// <summary>
        /// Single border on all sides with an inset bottom edge.
        /// </summary>
        private DataGridViewAdvancedBorderStyle customBorderStyle = new DataGridViewAdvancedBorderStyle { All = DataGridViewAdvancedCellBorderStyle.Single, Bottom = DataGridViewAdvancedCellBorderStyle.Inset };
    }
}
