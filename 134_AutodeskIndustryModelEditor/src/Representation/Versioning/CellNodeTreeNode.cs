/*
 * Shows a single cell as an "attribute = value" leaf node that can be deleted but not pasted into,
 * and relabels itself when either shown property changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    [Serializable]
    public class CellNodeTreeNode : GenericTreeNode<CellNode>
    {
        /// <summary>
        /// The node text comes from GetRepresentation through the base constructor.
        /// </summary>
        public CellNodeTreeNode([NotNull] CellNode item, [NotNull] Func<object, bool> childrenFilter)
            : base(item, childrenFilter, GetRepresentation)
        {
            var index = ImageListProvider.GetImageIndex(IconNames.DataView.ToString());
            this.SelectedImageIndex = this.ImageIndex = index;
        }

        public override int HierarchicalSortOrder
        {
            get
            {
                // Returns 150000, the same as the cell collection node.
                return 150000;
            }
        }

        [NotNull]
        private static string GetRepresentation([NotNull] CellNode node, [NotNull] Func<object, bool> childrenFilter)
        {
            // Example: AttributeName Status and Value 3 give "Status = 3"; the filter argument is
            // not used.
            return string.Format("{0} = {1}", node.AttributeName, node.Value);
        }

        public override bool CanPaste()
        {
            return false;
        }

        public override void Paste(object sender, MenuItemEventArgs args)
        {
            // CanPaste reports false, and a direct call throws instead of doing nothing.
            throw new InvalidOperationException("Paste is not supported");
        }

        [TreeNodeMenuItem("DeleteNode", "MenuItemDelete", MenuItemGroup.Edit2, ShortCutKeys = Keys.Delete, DisplayIndex = 160)]
        [UsedImplicitly]
        public void Delete([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            // The enable query returns without changes; otherwise the item deletes itself.
            if (args.DeclareEnableStatus)
                return;

            this.Item.Delete();
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Only AttributeName and Value affect the label, so other property changes skip the
            // rebuild.
            if (e.PropertyName == nameof(CellNode.AttributeName) || e.PropertyName == nameof(CellNode.Value))
                this.Text = GetRepresentation(this.Item, this.ItemFilter);
        }
    }
}
