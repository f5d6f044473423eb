namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    using System;
    using System.ComponentModel;

    using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
    using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.Update.Xml;

    using JetBrains.Annotations;

    /// <summary>
    /// Tree node representation for logical topology nodes.
    /// </summary>
    [Serializable]
    public class LogicalTopologyTreeNode : GenericTreeNode<LogicalTopologyNode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LogicalTopologyTreeNode"/> class with a
        /// logical topology node as its item.
        /// </summary>
        /// <param name="topologyNode"> The logical topology to be represented by this tree node. </param>
        /// <param name="itemFilter">
        /// A method which is given items such as subnodes (<see cref="TagNodes"/>). It provides user-defined node filtering.
        /// </param>
        /// <remarks>
        /// <paramref name="topologyNode"/> cannot be null.
        /// </remarks>
        /// <contract>
        /// <requires name="topologyNode" condition="not null"/>
        /// <requires name="itemFilter" condition="not null"/>
        /// <ensures condition="not null"/>
        /// </contract>
        public LogicalTopologyTreeNode([NotNull] LogicalTopologyNode topologyNode, [NotNull] Func<object, bool> itemFilter)
            : base(topologyNode, itemFilter, topologyNode.Name)
        {
            // The selected and unselected images are set to the same index, so the icon does not
            // change when the node is selected.
            this.SelectedImageIndex = this.ImageIndex = ImageListProvider.GetImageIndex(IconNames.FeatureObject.ToString());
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
                // Sort orders are compared across siblings: 2 places topologies ahead of topics
                // (10), table collections (30), tables (100), rows (150000), sequences (200000)
                // and relations (1000000).
                return 2;
            }
        }

        /// <summary>
        /// Gets the compacted text used for linear list representation.
        /// </summary>
        /// <value>The text representation.</value>
        /// <contract>
        /// <ensures condition="not null"/>
        /// </contract>
        [NotNull]
        public override string ShortText
        {
            get
            {
                // Falls back to an empty string so ShortText keeps its not-null contract even when
                // the topology has no name.
                return this.Item.Name ?? string.Empty;
            }
        }

        /// <summary>
        /// This method is not supported by this class and will always return false.
        /// </summary>
        /// <returns> Returns always false. </returns>
        /// <contract>
        /// </contract>
        public override bool CanPaste()
        {
            // Returning false keeps the paste menu item disabled, so the Paste override below is
            // not reached through the menu.
            return false;
        }

        /// <summary>
        /// This method is not supported by this class and will always throw a
        /// NotSupportedException.
        /// </summary>
        /// <param name="sender"> The sender of this operation. </param>
        /// <param name="args"> The event argument containing the parameters of the operation. </param>
        /// <exception cref="System.NotSupportedException">
        /// No matter which parameters were used.
        /// </exception>
        /// <contract>
        /// </contract>
        public override void Paste(object sender, MenuItemEventArgs args)
        {
            // Paste is not offered here; callers should check CanPaste first, which always returns
            // false.
            throw new NotSupportedException();
        }

        /// <summary>
        /// The XML update node will be deleted as soon as this method is called.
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
            // During the enable-status query the menu item stays enabled, so only return without
            // touching the item.
            if (args.DeclareEnableStatus)
            {
                return;
            }

            // Removal goes through the item itself; this tree node is expected to be removed when
            // the owning collection reports the change.
            this.Item.Delete();
        }

        /// <summary>
        /// Method is called when a node in the representation was changed.
        /// </summary>
        /// <param name="e">The new value.</param>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The base handler runs first, then the label is refreshed.
            base.OnPropertyChanged(e);
            // Only a Name change affects the label; other property changes leave the text as it
            // is.
            if (e.PropertyName == "Name")
            {
                // Unlike ShortText this assigns Name without a null fallback, so a null name
                // yields a null Text.
                this.Text = this.Item.Name;
            }
        }
    }
}
