namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    using System;

    using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
    using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.Update.Xml;

    using JetBrains.Annotations;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <summary>
    /// Tree node which represents a sequence node.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Sequence: {Item.Name}")]
    public class SequenceTreeNode : Representation.GenericTreeNode<SequenceNode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SequenceTreeNode"/> class with a sequence XML node as its item.
        /// </summary>
        /// <param name="node"> The sequnce node to be represented by this tree node. </param>
        /// <param name="childrenFilter">
        /// A method which is given items such as subnodes (<see cref="TagNodes"/>). It provides user-defined node filtering.
        /// </param>
        /// <contract>
        /// <requires name="node" condition="not null"/>
        /// <requires name="childrenFilter" condition="not null"/>
        /// <ensures condition="not null"/>
        /// </contract>
        public SequenceTreeNode([NotNull] SequenceNode node, [NotNull] Func<object, bool> childrenFilter)
            : base(node, childrenFilter, GetTreeRepresentation)
        {
            // A single icon is used for both the selected and the unselected state.
            this.SelectedImageIndex = this.ImageIndex = ImageListProvider.GetImageIndex(IconNames.EditDataTable.ToString());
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
                // Matches the sequence collection node's order value.
                return 200000;
            }
        }

        /// <summary>
        /// childrenFilter is not used; the signature only fits the base constructor's delegate. A
        /// null Name gives the format text with an empty slot.
        /// </summary>
        [NotNull]
        private static string GetTreeRepresentation([NotNull] SequenceNode node, [NotNull] Func<object, bool> childrenFilter)
        {
            return string.Format(Autodesk.IndustryModelEditor.Properties.Resources.RepresentationOfSequenceNode, node.Name);
        }

        /// <summary>
        /// Returns true if node can receive a copied or cut node.
        /// </summary>
        /// <returns>False.</returns>
        /// <remarks>Always false.</remarks>
        public override bool CanPaste()
        {
            // Keeps the paste command disabled for sequences.
            return false;
        }

        /// <summary>
        /// This method is not supported by this class and will always throw a
        /// NotSupportedException.
        /// </summary>
        /// <param name="sender">The sender of this operation.</param>
        /// <param name="args">The event argument containing the parameters of the operation.</param>
        /// <exception cref="NotSupportedException">
        /// No matter which parameters were used.
        /// </exception>
        /// <contract>
        /// </contract>
        public override void Paste(object sender, MenuItemEventArgs args)
        {
            // Not reached from the menu, since CanPaste is always false.
            throw new NotSupportedException();
        }

        /// <summary>
        /// The XML node will be deleted as soon as this method is called.
        /// </summary>
        /// <param name="sender"> The sender of this operation. </param>
        /// <param name="args"> The event argument containing the parameters of the operation. </param>
        /// <contract>
        /// <requires name="sender" condition="not null"/>
        /// <requires name="args" condition="not null"/>
        /// </contract>
        [TreeNodeMenuItem("DeleteNode", "MenuItemDelete", MenuItemGroup.Edit, DisplayIndex = 160, ShortCutKeys = System.Windows.Forms.Keys.Delete)]
        [UsedImplicitly]
        public void Delete([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            // An enable-status query must not delete the sequence.
            if (args.DeclareEnableStatus)
            {
                return;
            }

            // Deleting the sequence removes it from the model.
            this.Item.Delete();
        }

        /// <summary>
        /// Method is called when a node in the representation was changed.
        /// </summary>
        /// <param name="e">The new value.</param>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The label is refreshed after the base handling has run.
            base.OnPropertyChanged(e);
            // Only a Name change alters the label.
            if (e.PropertyName == "Name")
            {
                this.Text = GetTreeRepresentation(this.Item, this.ItemFilter);
            }
        }
    }
}
