/*
 * Groups a feature class's index collection under one tree node and builds an IndexTreeNode for
 * each IndexNode, passing on its own filter. The Create Index item adds an initialised index
 * straight to the collection, with no type check and no change to the enable state.
 */
namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
    using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.Update.Xml;

    using IndustryModelEditor.Properties;

    using JetBrains.Annotations;

    using System;
    using System.Windows.Forms;

    [Serializable]
    public class IndexesTreeNode : GenericCollectionTreeNode<IndexNode, IndexTreeNode>
    {
        public IndexesTreeNode([NotNull] ObservableCollection<IndexNode> nodeCollection, [NotNull] Func<object, bool> itemFilter)
            : base(nodeCollection, itemFilter, Resources.RepresentationOfIndexes, IconNames.IndexIcon)
        {
        }

        public override int HierarchicalSortOrder => 200000;

        /// <summary>
        /// Each child shares this node's filter, so filtering stays consistent down the subtree.
        /// </summary>
        protected override IndexTreeNode CreateNewTreeNode(IndexNode node)
        {
            return new IndexTreeNode(node, this.ItemFilter);
        }

        [TreeNodeMenuItem("CreateIndex", "MenuItemCreateIndex", MenuItemGroup.Create, DisplayIndex = 125, ShortCutKeys = Keys.Alt | Keys.I)]
        [UsedImplicitly]
        public void AddIndex([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
            {
                return;
            }

            // The index is initialised before it is added to the collection.
            var newItem = new IndexNode();
            newItem.InitWithValidatingValues();
            this.Collection.Add(newItem);
        }
    }
}
