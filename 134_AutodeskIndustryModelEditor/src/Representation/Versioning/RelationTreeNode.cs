namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    using System;

    using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
    using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.Update.Xml;

    using JetBrains.Annotations;

    /// <summary>
    /// Tree node representation for representation of a relation id in the XML update.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Relation: Table: {Item.ParentTable}, Column: {Item.ParentColumn}")]
    public class RelationTreeNode : GenericTreeNode<RelationNode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RelationTreeNode"/> class with a
        /// relation id node item.
        /// </summary>
        /// <param name="item"> The item to be represented by this tree node. </param>
        /// <param name="childrenFilter">
        /// A method which is given items such as subnodes (<see cref="TagNodes"/>). It provides user-defined node filtering.
        /// </param>
        /// <remarks>
        /// <paramref name="item"/> cannot be null.
        /// </remarks>
        /// <contract>
        /// <requires name="item" condition="not null"/>
        /// <requires name="childrenFilter" condition="not null"/>
        /// <ensures condition="not null"/>
        /// </contract>
        public RelationTreeNode([NotNull] RelationNode item, [NotNull] Func<object, bool> childrenFilter)
            : base(item, childrenFilter, GetTreeRepresentation)
        {
            // Same image index for both states, so selection does not change the icon.
            this.ImageIndex = this.SelectedImageIndex = ImageListProvider.GetImageIndex(IconNames.EditRelationObject.ToString());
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
                // The largest sort order in this tree, so relations are listed after rows and
                // sequences among siblings.
                return 1000000;
            }
        }

        /// <summary>
        /// The item will be deleted as soon as this method is called.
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
            // An enable-status query only asks whether the item is available; nothing is deleted
            // then.
            if (args.DeclareEnableStatus)
            {
                return;
            }

            // Deletion happens on the model item, not on the tree node.
            this.Item.Delete();
        }

        /// <summary>
        /// Returns true if node can receive a copied or cut node.
        /// </summary>
        /// <returns>False.</returns>
        /// <remarks>Always false.</remarks>
        public override bool CanPaste()
        {
            // Keeps the paste command disabled for relations.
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
            // Reached only if a caller ignores CanPaste, which is always false here.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Method is called when a node in the representation was changed.
        /// </summary>
        /// <param name="e">The new value.</param>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The label is rebuilt only after the base handling has run.
            base.OnPropertyChanged(e);
            // The label depends on both parent fields, so a change to either one rebuilds it.
            if (e.PropertyName == "ParentTable" || e.PropertyName == "ParentColumn")
            {
                // The same formatter used at construction keeps the label format consistent.
                this.Text = GetTreeRepresentation(this.Item, this.ItemFilter);
            }
        }

        /// <summary>
        /// Builds "table.column", for example ParentTable "PIPE" and ParentColumn "FID" give
        /// "PIPE.FID"; null parts become empty, so the label can be a lone ".".
        /// </summary>
        [NotNull]
        private static string GetTreeRepresentation([NotNull] RelationNode item, [NotNull] Func<object, bool> childrenFilter)
        {
            // childrenFilter is not used; it only makes the signature match the delegate the base
            // constructor expects.
            return $"{item.ParentTable}.{item.ParentColumn}";
        }
    }
}
