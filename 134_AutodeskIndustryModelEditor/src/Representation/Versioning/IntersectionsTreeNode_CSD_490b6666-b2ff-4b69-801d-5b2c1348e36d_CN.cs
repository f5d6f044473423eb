/*
 * Shows a collection of IntersectionNode items as a tree branch. The collection node builds one
 * IntersectionTreeNode per item through CreateNewTreeNode and offers a menu command that appends a
 * new, initialised item. Each child node shows its item's name, updates that label when Name
 * changes, refuses paste and deletes its item from the menu.
 */
using JetBrains.Annotations;
using System;
using System.Windows.Forms;
using Autodesk.IndustryModelEditor.Properties;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Forms.UserControls.Representation;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;

namespace Autodesk.IndustryModelEditor.Representation.Versioning {
    [Serializable]
    public class IntersectionsTreeNode : GenericCollectionTreeNode<IntersectionNode, IntersectionTreeNode> {
        public IntersectionsTreeNode(
            [NotNull] ObservableCollection<IntersectionNode> intersectionNodes,
            [NotNull] Func<object, bool> itemFilter)
            : base(intersectionNodes, itemFilter, Resources.RepresentationOfIntersections,
                IconNames.RepresentationOfBarriersIntersections) { }

        public override int HierarchicalSortOrder => 60;

        /// <summary>
        /// Each child gets the same ItemFilter that this collection node was built with.
        /// </summary>
        protected override IntersectionTreeNode CreateNewTreeNode(IntersectionNode node) {
            return new IntersectionTreeNode(node, ItemFilter);
        }

        [TreeNodeMenuItem("CreateIntersection", "MenuItemCreateIntersection", MenuItemGroup.New, DisplayIndex = 110,
            ShortCutKeys = Keys.I | Keys.Alt), UsedImplicitly]
        public void AddUtilityModel([NotNull] object sender, [NotNull] MenuItemEventArgs args) {
            // When the menu only asks for the enable status, return before anything is created or
            // added.
            if (args.DeclareEnableStatus) return;

            // The new node gets validating default values before it enters the collection, so it
            // is added already initialised.
            var intersectionNode = new IntersectionNode();
            intersectionNode.InitWithValidatingValues();
            Collection.Add(intersectionNode);
        }
    }

    [Serializable]
    public class IntersectionTreeNode : GenericTreeNode<IntersectionNode>, ICopy {
        public IntersectionTreeNode([NotNull] IntersectionNode intersectionNode, [NotNull] Func<object, bool> childrenFilter)
            : base(intersectionNode, childrenFilter, GetTreeRepresentation) => SelectedImageIndex = 
                ImageIndex = ImageListProvider.GetImageIndex(IconNames.RepresentationOfBarriersIntersections.ToString());

        public override int HierarchicalSortOrder => 1;

        [NotNull]
        public override string ShortText => Item.Name;

        /// <summary>
        /// Paste is not offered for this node, and calling Paste anyway throws
        /// InvalidOperationException.
        /// </summary>
        public override bool CanPaste() { return false; }

        public override void Paste(object sender, MenuItemEventArgs args) {
            throw new InvalidOperationException();
        }

        [TreeNodeMenuItem("DeleteNode", "MenuItemDelete", MenuItemGroup.Remove, DisplayIndex = 160, ShortCutKeys = Keys.Delete), UsedImplicitly]
        public void Delete([NotNull] object sender, [NotNull] MenuItemEventArgs args) {
            if (args.DeclareEnableStatus) return;

            // Removal goes through the item's own Delete; this tree node is not changed here.
            Item.Delete();
        }

        [NotNull]
        private static string GetTreeRepresentation([NotNull] IntersectionNode item, [NotNull] Func<object, bool> childrenFilter) {
            // A null Name yields an empty string, so the label is never null.
            return item.Name ?? string.Empty;
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);

            // Only a Name change alters the label, so other property changes leave Text as it is.
            if (e.PropertyName == nameof(IntersectionNode.Name))
                Text = GetTreeRepresentation(Item, ItemFilter);
        }
    }
}
