/*
 * Helpers shared by the grid columns: a row-selection test used by the custom cells' Paint methods
 * to choose selection colors, a routine that gives a grid its themed look with colors, header
 * cells, font, DPI-scaled sizes and borders, and a default minimum column width.
 */
using System;
using System.Windows.Forms;
using AcMapThemeUtilMgd;
using Autodesk.Gis.Map.HiPPI;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewHelper
    {
        /// <summary>
        /// Scans SelectedRows and compares each row's index with rowIndex. It returns false when
        /// the collection is null or empty, and its cost grows with the number of selected rows on
        /// every cell paint.
        /// </summary>
        public static bool IsRowSelected(DataGridView dataGridView, int rowIndex)
        {
            var selectedRows = dataGridView.SelectedRows;

            if (selectedRows == null)
            {
                return false;
            }
            
            foreach (DataGridViewRow selectRow in selectedRows)
            {
                var selectRowIndex = dataGridView.Rows.IndexOf(selectRow);
			
                if (selectRowIndex == rowIndex)
                {
                    return true;
                }
            }
			
            return false;
        }

        public static void ApplyCommonVisualizationForDataGridView(DataGridView dataGridView)
        {
            // Body cells are left-aligned with no wrapping, so long text is clipped rather than
            // raising row height.
            dataGridView.DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleLeft,
                BackColor = AcMapLightTheme.DataGridViewBodyBackColor,
                ForeColor = AcMapLightTheme.DataGridViewBodyForeColor,
                WrapMode = DataGridViewTriState.False
            };
            dataGridView.RowHeadersDefaultCellStyle = new DataGridViewCellStyle
            {
                BackColor = AcMapLightTheme.DataGridViewBodyBackColor
            };
            dataGridView.ColumnHeadersDefaultCellStyle = new DataGridViewCellStyle
            {
                BackColor = AcMapLightTheme.DataGridViewHeaderBackColor,
                ForeColor = AcMapLightTheme.DataGridViewHeaderForeColor
            };

            // The corner cell and the row template's header cell are replaced, so rows added
            // afterwards use the custom header cell.
            dataGridView.TopLeftHeaderCell = new DataGridViewCommonTopLeftHeaderCell();
            dataGridView.RowTemplate.HeaderCell = new DataGridViewCommonRowHeaderCell();

            dataGridView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F,
                System.Drawing.FontStyle.Regular);
            // Sizes are scaled for DPI: at a factor of 1.5, the header height 24 becomes 36, the
            // row header width 50 becomes 75, and the row height 20 becomes 30.
            dataGridView.ColumnHeadersHeight = Convert.ToInt32(24d * HiDpi.GetDpiScalingValue());
            dataGridView.RowHeadersWidthSizeMode =
                DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridView.RowHeadersWidth = Convert.ToInt32(50d * HiDpi.GetDpiScalingValue());
            dataGridView.ColumnHeadersHeightSizeMode =
                DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridView.RowTemplate.Height = Convert.ToInt32(20d * HiDpi.GetDpiScalingValue());

            dataGridView.BackgroundColor = AcMapLightTheme.StyleEditorBackColor;
            dataGridView.GridColor = AcMapLightTheme.DataGridViewGridColor;
            dataGridView.BorderStyle = BorderStyle.None;
            dataGridView.EnableHeadersVisualStyles = false;

            // All is set to None first, and then only left and bottom become single lines, so
            // cells show a vertical line on the left and a line underneath.
            dataGridView.AdvancedCellBorderStyle.All = DataGridViewAdvancedCellBorderStyle.None;
            dataGridView.AdvancedCellBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.Single;
            dataGridView.AdvancedCellBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.None;
            dataGridView.AdvancedCellBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.None;
            dataGridView.AdvancedCellBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.Single;
        }


        /// <summary>
        /// A default minimum column width in pixels; it is not scaled for DPI here.
        /// </summary>
        public static readonly int DefaultColumnMinimumWidth = 50;
    }
}
