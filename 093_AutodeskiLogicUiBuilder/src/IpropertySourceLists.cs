/*
 * Reads four property sets from the connector and shows them in the tree as two levels: a header
 * node for each set and one child node for each property, with the property object kept in the
 * child's Tag. Load must run before the tree is built, because the build reads the four lists that
 * Load fills. Each build clears the tree first, so calling Load again replaces the whole content.
 * A set with no properties gets no header, and only the Project and Custom headers are expanded.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder
{
    using Autodesk.iLogic.Common.Resources;

    internal class iPropertySourceLists
    {
        private readonly InventorConnector InventorConnector;
        private readonly TreeList treeList;
        private readonly int imageIndex;
        private IList<iProperty> summaryProperties;
        private IList<iProperty> projectProperties;
        private IList<iProperty> statusProperties;
        private IList<iProperty> customProperties;

        internal iPropertySourceLists(InventorConnector connector, TreeList treeList, int imageIndex)
        {
            this.InventorConnector = connector;
            this.treeList = treeList;
            this.imageIndex = imageIndex;
        }

        internal void Load()
        {
            this.summaryProperties = this.InventorConnector.GetProperties(iPropertySetEnum.Summary);
            this.projectProperties = this.InventorConnector.GetProperties(iPropertySetEnum.Project);
            this.statusProperties = this.InventorConnector.GetProperties(iPropertySetEnum.Status);
            this.customProperties = this.InventorConnector.GetProperties(iPropertySetEnum.Custom);
            // ConstructTree enumerates all four lists, so they must be filled first; a list still
            // null would throw during the build.
            this.ConstructTree();
        }

        private void ConstructTree()
        {
            this.treeList.ClearNodes();
            // Nodes are appended between BeginUnboundLoad and EndUnboundLoad, so the tree takes
            // all four sets in as one batch.
            this.treeList.BeginUnboundLoad();

            this.ConstructTree(PropertySetNames.Summary, this.summaryProperties, false);
            this.ConstructTree(PropertySetNames.Project, this.projectProperties, true);
            this.ConstructTree(PropertySetNames.Status, this.statusProperties, false);
            this.ConstructTree(PropertySetNames.Custom, this.customProperties, true);

            this.treeList.EndUnboundLoad();
        }

        private void ConstructTree(string setName, IList<iProperty> properties, bool expand)
        {
            // Despite its name, this holds the header of whichever set is being built. It is
            // created only on the first property, so an empty list adds nothing and the variable
            // stays null.
            TreeListNode summaryNode = null;
            foreach (var pr in properties)
            {
                if (summaryNode == null)
                {
                    summaryNode = this.treeList.AppendNode(new[] { setName }, null);
                    summaryNode.StateImageIndex = this.imageIndex;
                }
                TreeListNode node = this.treeList.AppendNode(new[] { pr.LocalizedName }, summaryNode);
                node.StateImageIndex = this.imageIndex;
                node.Tag = pr;
            }
            // The null check covers an empty list, for which no header was created.
            if (expand && summaryNode != null)
            {
                summaryNode.ExpandAll();
            }
        }
    }
}
