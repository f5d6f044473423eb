namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    using System;

    using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
    using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.Update.Xml;

    using JetBrains.Annotations;

    /// <summary>
    /// Tree node which represents the collection of tables.
    /// </summary>
    [Serializable]
    public class TablesTreeNode : GenericCollectionTreeNode<TableNode, TableTreeNode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TablesTreeNode"/> class.
        /// </summary>
        /// <param name="tableNodes"> The collection of XML tables. </param>
        /// <param name="itemFilter">
        /// A method which is given items such as subnodes (<see cref="TagNodes"/>). It provides user-defined node filtering.
        /// </param>
        /// <contract>
        /// <requires name="tableNodes" condition="not null"/>
        /// <requires name="itemFilter" condition="not null"/>
        /// </contract>
        public TablesTreeNode([NotNull] ObservableCollection<TableNode> tableNodes, [NotNull] Func<object, bool> itemFilter)
            : base(tableNodes, itemFilter, Autodesk.IndustryModelEditor.Properties.Resources.RepresentationOfTables, IconNames.EditLiteDBLibrary)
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
                // Tables come after topics (10) and before individual tables (100).
                return 30;
            }
        }

        /// <summary>
        /// Creates a new connection TreeNode.
        /// </summary>
        /// <param name="node"> The table node which will be converted to a tree node. </param>
        /// <returns> <see cref="TableTreeNode"/> with no connection to the collection. </returns>
        /// <contract>
        /// <requires name="node" condition="not null"/>
        /// <ensures condition="not null"/>
        /// </contract>
        protected override TableTreeNode CreateNewTreeNode(TableNode node)
        {
            // Each table tree node gets the filter of this collection node.
            return new TableTreeNode(node, this.ItemFilter);
        }

        /// <summary>
        /// Adds a new table into the XML update. The new table node is associated
        /// with <see cref="ObservableCollection{T}"/>. It it added at the last of collection.
        /// </summary>
        /// <param name="sender"> The sender of this operation. </param>
        /// <param name="args"> The event argument containing the parameters of the operation. </param>
        /// <contract>
        /// <requires name="sender" condition="not null"/>
        /// <requires name="args" condition="not null"/>
        /// </contract>
        [TreeNodeMenuItem("CreateTable", "MenuItemCreateTable", MenuItemGroup.Create, DisplayIndex = 70, ShortCutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.T)]
        [UsedImplicitly]
        public void AddTable([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            // The enable-status query only asks for availability; no table is created.
            if (args.DeclareEnableStatus)
            {
                return;
            }

            var tableNode = new TableNode();
            // Initialised before it is added, so observers see a complete table.
            tableNode.InitWithValidatingValues();
            this.Collection.Add(tableNode);
        }
    }
}
