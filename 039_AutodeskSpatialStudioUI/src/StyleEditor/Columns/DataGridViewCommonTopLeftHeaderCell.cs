/*
 * Top-left corner header cell that paints with its own single border on every side instead of the
 * border style the grid passes in, and keeps that style on clones.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewCommonTopLeftHeaderCell : DataGridViewTopLeftHeaderCell
    {
        protected override void Paint(Graphics graphics, 
            Rectangle clipBounds, 
            Rectangle cellBounds, 
            int rowIndex,
            DataGridViewElementStates cellState,
            object value,
            object formattedValue,
            string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // The advancedBorderStyle argument is ignored, and customBorderStyle goes to the base
            // painter.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, customBorderStyle, paintParts);
        }

        public override object Clone()
        {
            if (base.Clone() is DataGridViewCommonTopLeftHeaderCell cell)
            {
                // Clones share the same border style object.
                cell.customBorderStyle = customBorderStyle;
                return cell;
            }

            // Null when the base clone is not of this type.
            return null;
        }

        private DataGridViewAdvancedBorderStyle customBorderStyle = new DataGridViewAdvancedBorderStyle {All = DataGridViewAdvancedCellBorderStyle.Single};
    }
}
