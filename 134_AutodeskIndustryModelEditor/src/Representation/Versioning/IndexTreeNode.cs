/*
 * Shows one index as a leaf tree node. Its text is a resource format string filled with the index
 * name, rebuilt whenever Name changes. Pasting is refused, and the only menu command, Delete,
 * removes the item.
 */
namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    using Autodesk.IndustryModelEditor.Properties;
    using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
    using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.Update.Xml;

    using JetBrains.Annotations;

    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows.Forms;

    [Serializable]
    [DebuggerDisplay("Sequence: {Item.Name}")]
    public class IndexTreeNode : Representation.GenericTreeNode<IndexNode>
    {
        public IndexTreeNode([NotNull] IndexNode node, [NotNull] Func<object, bool> childrenFilter)
            : base(node, childrenFilter, GetTreeRepresentation)
        {
            this.ImageIndex = this.SelectedImageIndex = ImageListProvider.GetImageIndex(IconNames.IndexIcon.ToString());
        }

        /// <summary>
        /// Uses the same sort order value as the index collection node that holds it.
        /// </summary>
        public override int HierarchicalSortOrder => 200000;

        [NotNull]
        private static string GetTreeRepresentation([NotNull] IndexNode node, [NotNull] Func<object, bool> childrenFilter)
        {
            return string.Format(Resources.RepresentationOfIndexNode, node.Name);
        }

        /// <summary>
        /// CanPaste is always false, which is why Paste has nothing to do.
        /// </summary>
        public override bool CanPaste()
        {
            return false;
        }

        public override void Paste(object sender, MenuItemEventArgs args)
        {
        }

        [TreeNodeMenuItem("DeleteNode", "MenuItemDelete", MenuItemGroup.Edit, DisplayIndex = 160, ShortCutKeys = Keys.Delete)]
        [UsedImplicitly]
        public void Delete([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            // The enable query leaves EnableMenuItem as it is.
            if (args.DeclareEnableStatus)
            {
                return;
            }

            this.Item.Delete();
        }

        /// <summary>
        /// The base handler runs first and the text is rebuilt afterwards. There is no
        /// disposed-tree check here.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.PropertyName == nameof(this.Item.Name))
            {
                this.Text = GetTreeRepresentation(this.Item, this.ItemFilter);
            }
        }
    }
}
