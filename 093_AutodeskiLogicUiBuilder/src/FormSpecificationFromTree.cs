/*
 * Rebuilds a form specification from the edit tree. The first root node's Tag must hold the
 * FormImplementation, and the nested containers are refilled to match the tree's parent-child
 * shape. Items are cleared on the form and on every container tag before FormSpecificationAdder
 * adds them back, so reading the property repeatedly does not duplicate children.
 */
namespace Autodesk.iLogic.UiBuilder
{
    using Autodesk.iLogic.UiBuilderCore;
    using Autodesk.iLogic.UiBuilderCore.Data;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;

    /// <summary>
    /// Reads the form, group, and UI element specifications from the tree list, 
    /// to produce a form specification.
    /// </summary>
    class FormSpecificationFromTree
    {
        private TreeList treeList;

        internal FormSpecificationFromTree(TreeList treeList)
        {
            this.treeList = treeList;
        }

        internal FormImplementation FormImplementation
        {
            get
            {
                // Read the tree list and construct a form specification to match.
                if (treeList.Nodes.Count == 0)
                {
                    // An empty tree yields null, so callers must handle a missing form.
                    return null;
                }

                TreeListNode formNode = treeList.Nodes[0];

                FormImplementation result = formNode.Tag as FormImplementation;
                if (result == null)
                {
                    // Also null when the first root's Tag is not a FormImplementation.
                    return null;
                }

                result.ClearItems();
                // Every container below the form is cleared before any re-adding, because the
                // adder appends to each container's items.
                this.ClearTreeFormSpecChildren(formNode.Nodes);

                FormSpecificationAdder.AddTreeNodes(formNode);

                return result;
            }
        }

        private void ClearTreeFormSpecChildren(TreeListNodes nodes)
        {
            foreach (TreeListNode childNode in nodes)
            {
                UiElementContainer uiElementContainer = childNode.Tag as UiElementContainer;
                if (uiElementContainer != null)
                {
                    uiElementContainer.ClearItems();
                }

                // Recursion also descends into nodes whose Tag is not a container, so deeper
                // containers are still cleared.
                this.ClearTreeFormSpecChildren(childNode.Nodes);
            }
        }
    }
}
