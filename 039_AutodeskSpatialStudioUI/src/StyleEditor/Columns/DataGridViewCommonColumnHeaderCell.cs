using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    /// <summary>
    /// DataGridView columnheader cell.
    /// </summary>
    public class DataGridViewCommonColumnHeaderCell : DataGridViewColumnHeaderCell
    {
        /// <summary>
        /// Override header column call. Uses custom advanced border style (Show Top and left border)
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="clipBounds"></param>
        /// <param name="cellBounds"></param>
        /// <param name="rowIndex"></param>
        /// <param name="dataGridViewElementState"></param>
        /// <param name="value"></param>
        /// <param name="formattedValue"></param>
        /// <param name="errorText"></param>
        /// <param name="cellStyle"></param>
        /// <param name="advancedBorderStyle"></param>
        /// <param name="paintParts"></param>
        protected override void Paint(Graphics graphics, 
            Rectangle clipBounds, 
            Rectangle cellBounds, 
            int rowIndex,
            DataGridViewElementStates dataGridViewElementState, 
            object value,
            object formattedValue,
            string errorText, 
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // Passes customBorderStyle in place of the grid's advancedBorderStyle: single lines,
            // with an inset left edge.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, cellStyle, customBorderStyle, paintParts);
        }

        /// <summary>
        /// Used for copy/paste function.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            if (base.Clone() is DataGridViewCommonColumnHeaderCell cell)
            {
                // The border object is shared with the clone. Mutating it on one cell would change
                // how both are painted.
                cell.customBorderStyle = customBorderStyle;
                return cell;
            }

            return null;
        }

        /// <summary>
        /// All is set first and then Left overrides it, so the left edge is inset and the other
        /// three edges are single.
        /// </summary>
        private DataGridViewAdvancedBorderStyle customBorderStyle = new DataGridViewAdvancedBorderStyle {All = DataGridViewAdvancedCellBorderStyle.Single, Left = DataGridViewAdvancedCellBorderStyle.Inset};
    }
}
