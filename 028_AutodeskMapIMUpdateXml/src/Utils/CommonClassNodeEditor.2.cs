using System.Collections.Generic;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Tools;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Node editor plugin for <see cref="CommonClassNode"/> instances.
    /// </summary>
    public class CommonClassNodeEditor : CommonNodeEditor<CommonClassNode>
    {
        /// <summary>Gets all <see cref="CommonClassNode"/> instances except those which would result in a cyclic reference.</summary>
        /// <param name="editingValue">The <see cref="CommonNodeReference"/> of the attribute which is being edited.</param>
        /// <param name="editingNode">The editing node.</param>
        /// <param name="versionNode">The version node, which is the parent of the items.</param>
        protected override List<CommonClassNode> GetAllStructureNodes(object editingValue, StructureNode editingNode, UpdateVersionNode versionNode)
        {
            List<CommonClassNode> commonClasses = new List<CommonClassNode>(versionNode.CommonClasses);

            CommonClassNode selectedCommonClass = editingNode as CommonClassNode;

            if (selectedCommonClass != null)
            {
                // Common classes that the selection already reaches are removed, so picking one
                // cannot close a loop.
                RemoveChildren(selectedCommonClass, commonClasses, node => node.CommonClasses);
                return commonClasses;
            }
            else if (editingNode is FeatureClassNode)
            {
                // Feature classes cannot be the target of a common class reference, so all common
                // classes are offered.
                return commonClasses;
            }

            // a node which will have a cyclic reference in any case
            return new List<CommonClassNode>(0);
        }
    }
}
