/*
 * A grid column whose template cell is a preview cell. The second constructor puts the layer on
 * the template, and the cell's Clone carries it to new rows.
 */
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewGisGridPreviewColumn : DataGridViewColumn
    {

        public DataGridViewGisGridPreviewColumn() : base(new DataGridViewGisGridPreviewCell())
        {
        }

        public DataGridViewGisGridPreviewColumn(GridLayerDefinition layer): base(new DataGridViewGisGridPreviewCell { Layer = layer })
        {
        }

    }
}
