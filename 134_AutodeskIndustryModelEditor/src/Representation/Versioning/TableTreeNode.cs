namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    using System;

    using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
    using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.Update.Xml;

    using JetBrains.Annotations;

    /// <summary>
    /// Tree node which represents a table node.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Table: {Item.Name}")]
    public class TableTreeNode : Representation.GenericTreeNode<TableNode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableTreeNode"/> class with a
        /// table node as its item.
        /// </summary>
        /// <param name="item"> The table node to be represented by this tree node. </param>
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
        public TableTreeNode([NotNull] TableNode item, [NotNull] Func<object, bool> childrenFilter)
            : base(item, childrenFilter, GetTreeRepresentation)
        {
            // The selected and unselected icons are the same.
            this.SelectedImageIndex = this.ImageIndex = ImageListProvider.GetImageIndex(IconNames.EditDB.ToString());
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
                // Ranks tables after the table collection (30) and before rows (150000).
                return 100;
            }
        }

        /// <summary>
        /// Gets the compacted text used for linear list representation.
        /// </summary>
        /// <value>The text representation.</value>
        public override string ShortText
        {
            get
            {
                // Unlike the topology node there is no null fallback, so ShortText can be null
                // despite the override.
                return this.Item.Name;
            }
        }

        /// <summary>
        /// Takes the return value of this method as representation for the node selected in the view.
        /// </summary>
        /// <param name="item"> The item. </param>
        /// <param name="childrenFilter">
        /// A method which is given items such as subnodes (<see cref="TagNodes"/>). It provides user-defined node filtering.
        /// </param>
        /// <returns> The node text as a string. </returns>
        /// <contract>
        /// <requires name="item" condition="not null"/>
        /// <requires name="childrenFilter" condition="not null"/>
        /// <ensures condition="not null"/>
        /// </contract>
        [NotNull]
        private static string GetTreeRepresentation([NotNull] TableNode item, [NotNull] Func<object, bool> childrenFilter)
        {
            // childrenFilter is not used; the signature only fits the delegate the base
            // constructor expects.
            return string.Format(
                Autodesk.IndustryModelEditor.Properties.Resources.RepresentationOfTableNode,
                item.Name);
        }

        /// <summary>
        /// Method is called when a node in the representation was changed.
        /// </summary>
        /// <param name="e">The new value.</param>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Here the label is updated before the base handler runs, unlike the other nodes, so
            // the base already sees the new Text.
            if (e.PropertyName == "Name")
            {
                this.Text = GetTreeRepresentation(this.Item, this.ItemFilter);
            }

            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// This method is not supported by this class and will always return false.
        /// </summary>
        /// <returns> Will always return false. </returns>
        /// <contract>
        /// </contract>
        public override bool CanPaste()
        {
            // Keeps the paste command disabled for tables.
            return false;
        }

        /// <summary>
        /// This method is not supported by this class and will always throw an
        /// InvalidOperationException.
        /// </summary>
        /// <param name="sender"> The sender of this operation. </param>
        /// <param name="args"> The event argument containing the parameters of the operation. </param>
        /// <exception cref="InvalidOperationException">
        /// No matter with which parameters the method is called.
        /// </exception>
        /// <contract>
        /// </contract>
        public override void Paste(object sender, MenuItemEventArgs args)
        {
            // This throws InvalidOperationException, while the other nodes throw
            // NotSupportedException; callers catching only one of them will not catch both.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Adds a new attribute into the XPathDocument whose root node is represent by this
        /// node. The attribute node is automatically inserted and restructured. The new attribute
        /// node is associated with <see cref="ObservableCollection{T}"/>. It it added at the last
        /// of collection.
        /// </summary>
        /// <param name="sender"> The sender of this operation. </param>
        /// <param name="args"> The event argument containing the parameters of the operation. </param>
        /// <contract>
        /// <requires name="sender" condition="not null"/>
        /// <requires name="args" condition="not null"/>
        /// </contract>
        [TreeNodeMenuItem("CreateAttribute", "MenuItemCreateAttribute", MenuItemGroup.Create, DisplayIndex = 45, ShortCutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.A)]
        [UsedImplicitly]
        public void AddAttribute([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            // The enable-status query only asks for availability; no attribute is added.
            if (args.DeclareEnableStatus)
            {
                return;
            }

            // Existing rows do not get a cell for the new attribute; only rows created afterwards
            // through AddRow do.
            var attributeNode = new TableAttributeNode();
            attributeNode.InitWithValidatingValues();
            this.Item.Attributes.Add(attributeNode);
        }

        /// <summary>
        /// Adds a new attribute index to this table.
        /// </summary>
        /// <param name="sender"> The sender of this operation. </param>
        /// <param name="args"> The event argument containing the parameters of the operation. </param>
        /// <contract>
        /// <requires name="sender" condition="not null"/>
        /// <requires name="args" condition="not null"/>
        /// </contract>
        [TreeNodeMenuItem("CreateIndex", "MenuItemCreateIndex", MenuItemGroup.Create, DisplayIndex = 125, ShortCutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.I)]
        [UsedImplicitly]
        public void AddIndex([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            // The enable-status query only asks for availability; no index is added.
            if (args.DeclareEnableStatus)
            {
                return;
            }

            var indexNode = new IndexNode();
            // Initialised before it is added to the table's index list.
            indexNode.InitWithValidatingValues();
            this.Item.Indexes.Add(indexNode);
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
            // An enable-status query must not delete the table.
            if (args.DeclareEnableStatus)
            {
                return;
            }

            // Deleting the table removes it from the model.
            this.Item.Delete();
        }
    }
}
