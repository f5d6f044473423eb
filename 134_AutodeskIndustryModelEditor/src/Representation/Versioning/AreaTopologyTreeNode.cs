/*
 * Shows an area topology item as a leaf node titled by its name, with delete support and paste
 * disabled.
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
    public class AreaTopologyTreeNode : GenericTreeNode<AreaTopologyNode>
    {
        public AreaTopologyTreeNode([NotNull] AreaTopologyNode topologyNode, [NotNull] Func<object, bool> itemFilter)
            : base(topologyNode, itemFilter, topologyNode.Name)
        {
            // Uses the constraints icon for both the normal and the selected state.
            var index = ImageListProvider.GetImageIndex(IconNames.MetadataConstraintsComplete.ToString());
            this.SelectedImageIndex = this.ImageIndex = index;
        }

        public override int HierarchicalSortOrder
        {
            get
            {
                // Returns 1, far lower than the attribute (100000) and cell (150000) nodes.
                return 1;
            }
        }

        [NotNull]
        public override string ShortText
        {
            // A null name yields an empty short text.
            get { return this.Item.Name ?? string.Empty; }
        }

        public override bool CanPaste()
        {
            return false;
        }

        public override void Paste(object sender, MenuItemEventArgs args)
        {
            throw new NotSupportedException();
        }

        [TreeNodeMenuItem("DeleteNode", "MenuItemDelete", MenuItemGroup.Edit2, ShortCutKeys = Keys.Delete, DisplayIndex = 160)]
        [UsedImplicitly]
        public void Delete([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            // During the menu enable query nothing is done, and EnableMenuItem is left as it came.
            if (args.DeclareEnableStatus)
                return;

            this.Item.Delete();
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Keeps the label equal to the item's name after a rename; other property changes
            // leave the text as it is.
            if (e.PropertyName == nameof(TopologyNode.Name))
                this.Text = this.Item.Name;
        }
    }
}
