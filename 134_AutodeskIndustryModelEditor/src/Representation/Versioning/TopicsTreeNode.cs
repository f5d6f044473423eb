namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
    using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.Update.Xml;

    using JetBrains.Annotations;

    /// <summary>
    /// Tree node which represents the collection of topics.
    /// </summary>
    [Serializable]
    public class TopicsTreeNode : GenericCollectionTreeNode<TopicNode, TopicTreeNode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TopicsTreeNode"/> class with a collection of topics as item.
        /// </summary>
        /// <param name="topicNodes"> The Collection of topics to be represented by this tree node. </param>
        /// <param name="itemFilter">
        /// A method which is given items such as subnodes (<see cref="TagNodes"/>). It provides user-defined node filtering.
        /// </param>
        /// <remarks>
        /// <paramref name="topicNodes"/> cannot be null.
        /// </remarks>
        /// <contract>
        /// <requires name="topicNodes" condition="not null"/>
        /// <requires name="itemFilter" condition="not null"/>
        /// </contract>
        public TopicsTreeNode([NotNull] ObservableCollection<TopicNode> topicNodes, [NotNull] Func<object, bool> itemFilter)
            : base(topicNodes, itemFilter, Autodesk.IndustryModelEditor.Properties.Resources.RepresentationOfTopics, IconNames.EditTopic)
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
                // Topics come early, after logical topologies (2) and before tables (30).
                return 10;
            }
        }

        /// <summary>
        /// Creates a new connection TreeNode.
        /// </summary>
        /// <param name="node"> The topic node which will be converted to a tree node. </param>
        /// <returns> A TopicTreeNode with no connection to the collection. </returns>
        /// <contract>
        /// <requires name="node" condition="not null"/>
        /// <ensures condition="not null"/>
        /// </contract>
        protected override TopicTreeNode CreateNewTreeNode(TopicNode node)
        {
            return new TopicTreeNode(node, this.ItemFilter);
        }

        /// <summary>
        /// Refresh the child nodes to show the node collections in a certain order.
        /// </summary>
        protected override void DoRefreshChildren()
        {
            // remove old nodes
            this.Nodes.Clear();

            // make sure it's sorted in the right order
            var list = new List<TopicNode>(this.Collection);
            // Sorting a copy orders the display by TopicNode's own comparison without reordering
            // the underlying collection; this needs TopicNode to be comparable, or Sort throws.
            list.Sort();

            // add the nodes to the tree
            foreach (TopicNode node in list)
            {
                // Topics rejected by the filter get no tree node, and their children are not built
                // either.
                if (this.ItemFilter(node))
                {
                    // Builds the node directly instead of through CreateNewTreeNode, so an
                    // override of that method does not apply here.
                    var treeNode = new TopicTreeNode(node, this.ItemFilter);
                    // Children are filled before the node is attached, so the subtree is complete
                    // when it is added.
                    treeNode.RefreshChildren();
                    this.AddSubNode(treeNode);
                }
            }
        }

        /// <summary>
        /// Adds a new topic node automatically into the XPath document with right
        /// positioning and structuring. The new row node is associated
        /// with <see cref="ObservableCollection{T}"/>. It it added at the last of collection.
        /// </summary>
        /// <param name="sender"> The sender of this operation. </param>
        /// <param name="args"> The event argument containing the parameters of the operation. </param>
        /// <contract>
        /// <requires name="sender" condition="not null"/>
        /// <requires name="args" condition="not null"/>
        /// </contract>
        [TreeNodeMenuItem("CreateTopic", "MenuItemCreateTopic", MenuItemGroup.Create, DisplayIndex = 30, ShortCutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.T)]
        [UsedImplicitly]
        public void AddTopic([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            // The enable-status query only asks for availability; no topic is created.
            if (args.DeclareEnableStatus)
            {
                return;
            }

            var topicNode = new TopicNode();
            topicNode.InitWithValidatingValues();
            // The topic is added last in the collection, but the next refresh shows it in sorted
            // position.
            this.Collection.Add(topicNode);
        }
    }
}
