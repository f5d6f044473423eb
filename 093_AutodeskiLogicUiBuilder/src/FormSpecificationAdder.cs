namespace Autodesk.iLogic.UiBuilder
{
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;

    /// <summary>
    /// Static utility class for adding a tree of nodes (representing UI and control element specifications
    /// nested together) to a form specification data structure.
    /// </summary>
    static class FormSpecificationAdder
    {
        /// <summary>
        /// Go through all the nodes in the tree, adding each element to its parent node's UiElementContainer.ItemsToAdd property.
        /// </summary>
        /// <param name="parentNode">All this node's children and their descendents will be added in the parent-child arrangement.</param>
        internal static void AddTreeNodes(TreeListNode parentNode)
        {
            foreach (TreeListNode node in parentNode.Nodes)
            {
                AddTreeNode(parentNode, node);
            }
        }

        /// <summary>
        /// Depth first tree traversal.
        /// Add the child node and its descendents to the parent node, which is always a container.
        /// </summary>
        /// <param name="parentNode">Add to this ParentNode.Tag as UiElementContainer.</param>
        /// <param name="node">Add this element, and all its descendents.</param>
        internal static void AddTreeNode(TreeListNode parentNode, TreeListNode node)
        {
            // Assumes the parent is a container; a non-null element under a non-container parent
            // would throw on Add.
            UiElementContainer parentContainer = parentNode.Tag as UiElementContainer;

            UiElement nodeUiSpec = node.Tag as UiElement;
            // Nodes without a UiElement tag are skipped, but their children are still walked and
            // added to the skipped node's own Tag, not to the grandparent.
            if (nodeUiSpec is not null)
            {
                parentContainer.Add(nodeUiSpec);
            }

            // Repeat the process for the node itself and all its children.
            AddTreeNodes(node);
        }
    }
}
