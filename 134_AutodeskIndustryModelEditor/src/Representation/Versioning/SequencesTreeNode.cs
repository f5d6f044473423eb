namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    using System;

    using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
    using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.Update.Xml;

    using JetBrains.Annotations;

    /// <summary>
    /// Tree node which represents the collection of sequences.
    /// </summary>
    [Serializable]
    public class SequencesTreeNode : GenericCollectionTreeNode<SequenceNode, SequenceTreeNode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SequencesTreeNode"/> class.
        /// </summary>
        /// <param name="nodeCollection"> The collection of XML sequences. </param>
        /// <param name="itemFilter">
        /// A method which is given items such as subnodes (<see cref="TagNodes"/>). It provides user-defined node filtering.
        /// </param>
        /// <contract>
        /// <requires name="nodeCollection" condition="not null"/>
        /// <requires name="itemFilter" condition="not null"/>
        /// </contract>
        public SequencesTreeNode([NotNull] ObservableCollection<SequenceNode> nodeCollection, [NotNull] Func<object, bool> itemFilter)
            : base(
                nodeCollection,
                itemFilter,
                Autodesk.IndustryModelEditor.Properties.Resources.RepresentationOfSequences,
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
                // Sequences come after rows (150000) and before relations (1000000).
                return 200000;
            }
        }

        /// <summary>
        /// Creates a new connection TreeNode.
        /// </summary>
        /// <param name="node"> The sequence node which will be converted to a tree node. </param>
        /// <returns> A <see cref="SequenceTreeNode"/> with no connection to the collection. </returns>
        /// <contract>
        /// <requires name="node" condition="not null"/>
        /// <ensures condition="not null"/>
        /// </contract>
        protected override SequenceTreeNode CreateNewTreeNode(SequenceNode node)
        {
            // Passes this node's filter down so child nodes filter the same way.
            return new SequenceTreeNode(node, this.ItemFilter);
        }

        /// <summary>
        /// Adds a new sequence into the XML update. The new sequence node is associated
        /// with <see cref="ObservableCollection{T}"/>. It it added at the last of collection.
        /// </summary>
        /// <param name="sender"> The sender of this operation. </param>
        /// <param name="args"> The event argument containing the parameters of the operation. </param>
        /// <contract>
        /// <requires name="sender" condition="not null"/>
        /// <requires name="args" condition="not null"/>
        /// </contract>
        [TreeNodeMenuItem("CreateSequence", "MenuItemCreateSequence", MenuItemGroup.Create, DisplayIndex = 120, ShortCutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.S)]
        [UsedImplicitly]
        public void AddSequence([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            // The enable-status query only asks for availability; no sequence is created.
            if (args.DeclareEnableStatus)
            {
                return;
            }

            // Initialised before it is added, so the collection never holds an uninitialised
            // sequence.
            var sequenceNode = new SequenceNode();
            sequenceNode.InitWithValidatingValues();
            this.Collection.Add(sequenceNode);
        }
    }
}
