/*
 * Groups cells under one node titled by the cells resource template and the filtered count, and
 * creates a CellNodeTreeNode for each cell that passes the filter.
 */
using System;
using Autodesk.Map.IM.Forms.UserControls.Representation;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    public class CellNodesTreeNode : GenericCollectionTreeNode<CellNode, CellNodeTreeNode>
    {
        public CellNodesTreeNode([NotNull] ObservableCollection<CellNode> nodeCollection, [NotNull] Func<object, bool> itemFilter)
            : base(nodeCollection, itemFilter, Autodesk.IndustryModelEditor.Properties.Resources.RepresentationOfCells, IconNames.DataView)
        {
        }

        public override int HierarchicalSortOrder
        {
            get
            {
                // Uses 150000, the same value as each child cell node.
                return 150000;
            }
        }


        /// <summary>
        /// Each child receives this node's own item filter for its children.
        /// </summary>
        protected override CellNodeTreeNode CreateNewTreeNode(CellNode node)
        {
            return new CellNodeTreeNode(node, this.ItemFilter);
        }
    }
}
