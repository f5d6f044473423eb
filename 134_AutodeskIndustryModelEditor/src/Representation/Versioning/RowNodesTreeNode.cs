namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    using System;

    using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
    using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.Update.Xml;

    using JetBrains.Annotations;

    using IWithParent = Autodesk.Map.IM.Update.Xml.IWithParent;

    /// <summary>
    /// Collection node for a list of <see cref="RowNode"/>s .
    /// </summary>
    public class RowNodesTreeNode : GenericCollectionTreeNode<RowNode, RowNodeTreeNode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RowNodesTreeNode"/> class.
        /// </summary>
        /// <param name="nodeCollection"> The collection of XML rows. </param>
        /// <param name="itemFilter">
        /// A method which is given items such as subnodes (<see cref="TagNodes"/>). It provides user-defined node filtering.
        /// </param>
        /// <contract>
        /// <requires name="nodeCollection" condition="not null"/>
        /// <requires name="itemFilter" condition="not null"/>
        /// </contract>
        public RowNodesTreeNode([NotNull] ObservableCollection<RowNode> nodeCollection, [NotNull] Func<object, bool> itemFilter)
            : base(
                nodeCollection,
                itemFilter,
                Autodesk.IndustryModelEditor.Properties.Resources.RepresentationOfRows,
                IconNames.EditDataTable)
        {
        }

        /// <summary>
        /// Gets a number by which sorting in hierarchical views is applied, smaller numbers come first.
        /// </summary>
        /// <value>A zero or positive value.</value>
        /// <contract></contract>
        public override int HierarchicalSortOrder
        {
            get
            {
                // Shares 150000 with individual rows, so rows appear between tables (100) and
                // sequences (200000).
                return 150000;
            }
        }

        /// <summary>
        /// Creates a new connection TreeNode.
        /// </summary>
        /// <param name="node"> The row node which will be converted to a tree node. </param>
        /// <returns> A RowTreeNode with no connection to the collection. </returns>
        /// <contract>
        /// <requires name="node" condition="not null"/>
        /// <ensures condition="not null"/>
        /// </contract>
        protected override RowNodeTreeNode CreateNewTreeNode(RowNode node)
        {
            // Each row tree node gets the same filter this collection node uses.
            return new RowNodeTreeNode(node, this.ItemFilter);
        }

        /// <summary>
        /// Adds a new row with 'Attribute' follows specified Table Attribute to the XPathDocument. The new row node is associated with <see cref="ObservableCollection{T}"/>. It it added at the last of collection.
        /// </summary>
        /// <param name="sender"> The sender of this operation. </param>
        /// <param name="args"> The event argument containing the parameters of the operation. </param>
        /// <contract>
        /// <requires name="sender" condition="not null"/>
        /// <requires name="args" condition="not null"/>
        /// </contract>
        [TreeNodeMenuItem("CreateRow", "MenuItemCreateRow", MenuItemGroup.Create, DisplayIndex = 75, ShortCutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.R)]
        [UsedImplicitly]
        public void AddRow([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            // For an enable-status query the command stays available and no row is created.
            if (args.DeclareEnableStatus)
            {
                return;
            }

            var row = new RowNode();
            row.InitWithValidatingValues();
            // Cells are pre-filled only when the collection's owner exposes a parent; otherwise
            // the new row starts without cells.
            if (this.Object is IWithParent tableNode && tableNode.Parent != null)
            {
                // One empty cell is added for each attribute of the parent, in the parent's
                // attribute order, so a table with 3 attributes gives a row with 3 cells.
                foreach (TableAttributeNode attributeNode in
                    tableNode.Parent.GetCollectionFromType(typeof(TableAttributeNode)))
                {
                    var cellNode = new CellNode();
                    cellNode.InitWithValidatingValues();
                    // The cell is linked to its attribute by name only; no value is set.
                    cellNode.AttributeName = attributeNode.Name;
                    row.Cells.Add(cellNode);
                }
            }

            // The row is added last so it enters the collection fully built, with all its cells,
            // when observers are notified.
            this.Collection.Add(row);
        }
    }
}
