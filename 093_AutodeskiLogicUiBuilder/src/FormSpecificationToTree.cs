/*
 * Fills a TreeList from a form specification. SetFormSpecToTree clears the list and appends the
 * form as the root, then recurses depth first through each container's Items, so the tree nesting
 * and order mirror the spec. Each node's Tag holds its UiElement, which FormSpecificationFromTree
 * later reads back. The node's state image comes from a node-type-to-index map. The static helpers
 * also work one node at a time, and AddDefaultChildNodes seeds a newly added picture folder with
 * two uniquely named pictures.
 */
namespace Autodesk.iLogic.UiBuilder
{
    using System.Collections.Generic;
    using Autodesk.iLogic.UiBuilder.Resources;
    using Autodesk.iLogic.UiBuilderCore;
    using Autodesk.iLogic.UiBuilderCore.Data;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;

    /// <summary>
    /// Copies information from a form specification into a tree list. 
    /// </summary>
    class FormSpecificationToTree
    {
        private TreeList treeList;
        /// <summary>
        /// Maps each node type to an image list index; SetNodeImageIndex uses the indexer directly,
        /// so a type absent from the map, other than None, throws KeyNotFoundException.
        /// </summary>
        private Dictionary<ModelUiTreeNodeType, int> uiModelImageIndices;

        internal FormSpecificationToTree(TreeList treeList, Dictionary<ModelUiTreeNodeType, int> uiModelImageIndices)
        {
            this.treeList = treeList;
            this.uiModelImageIndices = uiModelImageIndices;
        }

        internal void SetFormSpecToTree(FormImplementation formSpec)
        {
            // The clear and all the appends happen inside one unbound load bracket.
            treeList.BeginUnboundLoad();
            treeList.ClearNodes();
            // A null parent makes the form element a root node.
            this.AddSpecToTree(formSpec, null);
            treeList.EndUnboundLoad();
        }

        private TreeListNode AddSpecToTree(UiElement spec, TreeListNode parentNode)
        {
            // The node is appended before its children, so each child attaches under it in Items
            // order.
            TreeListNode node = FormSpecificationToTree.AddOneSpecToTree(spec, this.treeList, parentNode, this.uiModelImageIndices);

            UiElementContainer specContainer = spec as UiElementContainer;
            if (specContainer != null)
            {
                foreach (UiElement item in specContainer.Items)
                {
                    this.AddSpecToTree(item, node);
                }
            }

            return node;
        }

        internal static TreeListNode AddOneSpecToTree(UiElement spec, TreeList treeList, TreeListNode parentNode, Dictionary<ModelUiTreeNodeType, int> uiModelImageIndices)
        {
            // Row cell values come from the element's spec through
            // UiElementSpecHelper.DefaultTreeListRow.
            TreeListNode result = treeList.AppendNode(UiElementSpecHelper.DefaultTreeListRow(spec.UiElementSpec), parentNode);
            // The Tag carries the element itself; the tree-to-spec code and the adder read it back
            // from here.
            result.Tag = spec;
            FormSpecificationToTree.SetNodeImageIndex(result, uiModelImageIndices);
            return result;
        }

        internal static void SetNodeImageIndex(TreeListNode node, Dictionary<ModelUiTreeNodeType, int> uiModelImageIndices)
        {
            UiElement uiElement = node.Tag as UiElement;
            if (uiElement == null)
            {
                // Nodes without a UiElement tag keep their current image.
                return;
            }

            ModelUiTreeNodeType nodeType = uiElement.ModelUiTreeNodeType;
            if (nodeType == ModelUiTreeNodeType.None)
            {
                // None has no image and is skipped before the map lookup.
                return;
            }

            if (nodeType == ModelUiTreeNodeType.Rule)
            {
                // If it is a Codeblocks rule, use the alternate image for it.
                iLogicRuleControl ruleControl = uiElement as iLogicRuleControl;
                if (ruleControl != null && (ruleControl.IsCodeblocks))
                {
                    nodeType = ModelUiTreeNodeType.CodeblocksRule;
                }
            }

            // For example, a Rule node whose control reports IsCodeblocks is looked up under
            // CodeblocksRule, so it takes that entry's image index.
            node.StateImageIndex = uiModelImageIndices[nodeType];
        }

        internal static void AddDefaultChildNodes(UiElement spec, TreeList treeList, TreeListNode node, ItemNameRegistry nameRegistry, Dictionary<ModelUiTreeNodeType, int> uiModelImageIndices)
        {
            if (spec is PictureFolder)
            {
                // Add two picture items by default when one is added to the tree. The two are named e.g. Picture1/2 or Bild1/2.
                for (int i = 1; i <= 2; i++)
                {
                    FormSpecificationToTree.AddOneSpecToTree(new PictureSource() { Name = nameRegistry.UniqueName(UiElementNames.Picture) }, treeList, node, uiModelImageIndices);
                }

                // Expanded so the two new pictures show under the folder.
                node.ExpandAll();
            }
        }
    }
}
