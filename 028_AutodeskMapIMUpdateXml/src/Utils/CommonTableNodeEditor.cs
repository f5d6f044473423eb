/*
 * Supplies the common tables offered for a common-table or table node, starting from every common
 * table of the version. For a common table, RemoveChildren removes the node itself and the tables
 * reachable from it through CommonTables references. Table nodes get the full list, and any other
 * node gets none.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    public class CommonTableNodeEditor : CommonNodeEditor<CommonTableNode>
    {
        protected override List<CommonTableNode> GetAllStructureNodes(Object editingValue, StructureNode editingNode, UpdateVersionNode versionNode)
        {
            List<CommonTableNode> allCommonTables = new List<CommonTableNode>(versionNode.CommonTables);

            CommonTableNode commonClassNode = editingNode as CommonTableNode;
            if (commonClassNode != null)
            {
                RemoveChildren(commonClassNode, allCommonTables, node => node.CommonTables);
                return allCommonTables;
            }
            TableNode tableNode = editingNode as TableNode;
            if (tableNode != null)
            {
                return allCommonTables;
            }

            return new List<CommonTableNode>(0);
        }
    }
}
