/*
 * Grid column for band summaries; its template cell can carry a grid layer definition and
 * drop-down items. SetStyleOptions replaces the template cell's items, and does nothing if the
 * template is another cell type.
 */
using System;
using System.Windows.Forms;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using AcMapThemeUtilMgd;
using System.Resources;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewGisGridBandSummaryColumn : DataGridViewColumn
    {
        public DataGridViewGisGridBandSummaryColumn()
            : base(new DataGridViewGisGridBandSummaryCell())
        {
        }

        public DataGridViewGisGridBandSummaryColumn(GridLayerDefinition layer, Object[] dropdownItems)
            : base(new DataGridViewGisGridBandSummaryCell() { Layer = layer, DropdownItems = dropdownItems })
        {
        }

        public void SetStyleOptions(Object[] options)
        {
            DataGridViewGisGridBandSummaryCell cell = CellTemplate as DataGridViewGisGridBandSummaryCell;
            if (cell != null)
            {
                cell.DropdownItems = options;
            }
        }
    }
}
