/*
 * Grid column whose cells are DataGridViewSymbolizationsCell. One constructor also hands the style
 * editor context, layer and feature type style to the template cell.
 */
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewSymbolizationsColumn : DataGridViewColumn
    {
        public DataGridViewSymbolizationsColumn()
            : base(new DataGridViewSymbolizationsCell())
        {
        }
        public DataGridViewSymbolizationsColumn(IStyleEditorContext context, VectorLayerDefinition layer, FeatureTypeStyle fts)
        {
            // The cell is assigned to CellTemplate after construction rather than passed to the
            // base constructor.
            CellTemplate = new DataGridViewSymbolizationsCell() { Context = context, Layer = layer, Fts = fts };
        }
    }
}
