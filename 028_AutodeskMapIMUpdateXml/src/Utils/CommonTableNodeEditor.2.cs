using System.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Node editor plugin for <see cref="CommonTableNode"/> instances.
    /// </summary>
    public class CommonTableNodeEditor : CommonNodeEditor<CommonTableNode>
    {
        /// <summary>Gets all <see cref="CommonTableNode"/> instances except those which would result in a cyclic reference.</summary>
        /// <param name="editingValue">The <see cref="CommonNodeReference"/> of the attribute which is being edited.</param>
        /// <param name="editingNode">The editing node.</param>
        /// <param name="versionNode">The version node, which is the parent of the items.</param>
        protected override List<CommonTableNode> GetAllStructureNodes(object editingValue, StructureNode editingNode, UpdateVersionNode versionNode)
        {
            List<CommonTableNode> commonTables = new List<CommonTableNode>(versionNode.CommonTables);

            CommonTableNode selectedCommonTable = editingNode as CommonTableNode;

            if (selectedCommonTable != null)
            {
                // Common tables that the selection already reaches are removed, so picking one
                // cannot close a loop.
                RemoveChildren(selectedCommonTable, commonTables, node => node.CommonTables);

                return commonTables;
            }
            else if (editingNode is TableNode)
            {
                // Tables cannot be referenced by common tables, so every common table is offered.
                return commonTables;
            }

            // a node which will have a cyclic reference in any case
            return new List<CommonTableNode>(0);
        }
    }
}
