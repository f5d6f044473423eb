/*
 * A grid column whose cell template makes every new cell a PropertyTreeViewCell.
 */
using System.Windows.Forms;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class PropertyTreeViewColumn : DataGridViewColumn
    {
        public PropertyTreeViewColumn()
        {
            CellTemplate = new PropertyTreeViewCell();
        }
    }
}
