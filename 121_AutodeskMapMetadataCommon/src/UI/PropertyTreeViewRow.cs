/*
 * A grid row tied to one PropertyTreeNode.
 */
using System.Windows.Forms;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class PropertyTreeViewRow : DataGridViewRow
    {
        private PropertyTreeNode _node;
        public PropertyTreeNode Node
        {
            get
            {
                return _node;
            }
        }

        /// <summary>
        /// Leaves Node null, and PropertyTreeViewCell dereferences the node, so editing a cell in
        /// such a row throws.
        /// </summary>
        public PropertyTreeViewRow()
        {
        }

        public PropertyTreeViewRow(PropertyTreeNode node)
        {
            _node = node;
            // Height and ReadOnly are copied once; later changes to the node don't reach the row.
            this.Height = node.Height;
            this.ReadOnly = node.ReadOnly;
        }

        public override object Clone()
        {
            // The base copy has no knowledge of the private _node field, so the node reference is
            // set on the clone here and shared with the original.
            PropertyTreeViewRow clone = (PropertyTreeViewRow)base.Clone();
            clone._node = this.Node;
            return clone;
        }
    }
}
