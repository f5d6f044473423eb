/*
 * Supplies the common classes offered for a common-class or feature-class node, starting from
 * every common class of the version. For a common class, RemoveChildren removes the node itself
 * and the classes reachable from it through CommonClasses references. Feature classes get the full
 * list, and any other node gets none.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    public class CommonClassNodeEditor : CommonNodeEditor<CommonClassNode>
    {
        protected override List<CommonClassNode> GetAllStructureNodes(Object editingValue, StructureNode editingNode, UpdateVersionNode versionNode)
        {
            List<CommonClassNode> allCommonClasses = new List<CommonClassNode>(versionNode.CommonClasses);

            CommonClassNode commonClassNode = editingNode as CommonClassNode;
            if (commonClassNode != null)
            {
                RemoveChildren(commonClassNode, allCommonClasses, node => node.CommonClasses);
                return allCommonClasses;
            }
            FeatureClassNode fcNode = editingNode as FeatureClassNode;
            if (fcNode != null)
            {
                return allCommonClasses;
            }

            return new List<CommonClassNode>(0);
        }
    }
}
