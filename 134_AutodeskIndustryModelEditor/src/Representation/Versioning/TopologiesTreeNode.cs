/*
 * Shows a collection of topology nodes as a tree node labelled with a formatted count of the
 * topologies that pass the item filter. Children are built only for area and logical topologies;
 * any other topology type throws NotImplementedException. The node listens to the collection's
 * CollectionChanged event, updating the label on every change and adding or removing child nodes
 * unless suspendEvents is set. Menu handlers create new topologies or paste a cloned topology from
 * the clipboard by adding to the collection. Copying and cutting the collection node itself is
 * refused.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;

using JetBrains.Annotations;

using Autodesk.IndustryModelEditor.Properties;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    /// <seealso cref="CustomTreeNode"/>
    [Serializable]
    [CustomTreeNodeApplyFor(typeof(AreaTopologyTreeNode))]
    [CustomTreeNodeApplyFor(typeof(LogicalTopologyTreeNode))]
    public class TopologiesTreeNode : CustomTreeNode,
        IPaste<TopologyNode>
    {
        /// <summary>
        /// The initial label is computed before the base constructor runs, so the count is shown
        /// from the start.
        /// </summary>
        public TopologiesTreeNode(
            [NotNull] ObservableCollection<TopologyNode> topologyNodes,
            [NotNull] Func<object, bool> itemFilter)
            : base(topologyNodes, itemFilter,
                   GetRepresentation(topologyNodes, itemFilter))
        {
            SelectedImageIndex = ImageIndex = ImageListProvider.GetImageIndex(
                IconNames.Versioning_Topologies
                .ToString());
            topologyNodes.CollectionChanged += TopologyNodes_CollectionChanged;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Unsubscribing keeps the collection from holding on to this disposed node. The
                // try/finally guarantees base disposal.
                if (TopologyNodes != null)
                    TopologyNodes.CollectionChanged -= TopologyNodes_CollectionChanged;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public override int HierarchicalSortOrder => 50;

        [NotNull]
        public ObservableCollection<TopologyNode> TopologyNodes =>
            (ObservableCollection<TopologyNode>)Object;

        protected override void DoRefreshChildren()
        {
            Nodes.Clear();

            // The collection is sorted before nodes are built, so the child order follows the sort
            // order.
            TopologyNodes.Sort();

            foreach (var topologyNode in TopologyNodes)
            {
                if (ItemFilter(topologyNode))
                {
                    CustomTreeNode node;
                    if (topologyNode is AreaTopologyNode areaTopologyNode)
                    {
                        node = new AreaTopologyTreeNode(areaTopologyNode, ItemFilter);
                    }
                    else if (topologyNode is LogicalTopologyNode logicalTopologyNode)
                    {
                        node = new LogicalTopologyTreeNode(
                            logicalTopologyNode, ItemFilter);
                    }
                    else throw new NotImplementedException();

                    // Each new child builds its own subtree before it is attached. This differs
                    // from the incremental Add path in the change handler, which attaches nodes
                    // without refreshing them.
                    node.RefreshChildren();
                    AddSubNode(node);
                }
            }
        }

        /// <summary>
        /// CanCopy and CanCut report false, matching Copy and Cut, which throw
        /// NotSupportedException.
        /// </summary>
        public virtual bool CanCopy() => false;

        public virtual bool CanCut() => false;

        public virtual bool CanPaste() =>
            ClipboardHelper.ClipboardContainsData<LogicalTopologyNode>()
            || ClipboardHelper.ClipboardContainsData<AreaTopologyNode>();

        public override void Copy(
            object sender,
            MenuItemEventArgs args)
        {
            throw new NotSupportedException();
        }

        public override void Cut(
            object sender,
            MenuItemEventArgs args)
        {
            throw new NotSupportedException();
        }

        [TreeNodeMenuItem(
            id: "Paste",
            resourceString: "MenuItemPaste",
            MenuItemGroup.Edit,
            ShortCutKeys = Keys.Control | Keys.V)]
        public override void Paste(
            object sender,
            MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
            {
                args.EnableMenuItem = CanPaste();
                return;
            }

            // A logical topology is preferred when the clipboard has both kinds. If neither can be
            // read, the method returns without changing anything.
            TopologyNode topologyNodeItem = null;

            if (ClipboardHelper.ClipboardContainsData<LogicalTopologyNode>())
                topologyNodeItem = ClipboardHelper.GetData<LogicalTopologyNode>();
            else if (ClipboardHelper.ClipboardContainsData<AreaTopologyNode>())
                topologyNodeItem = ClipboardHelper.GetData<AreaTopologyNode>();

            if (topologyNodeItem == null)
                return;
            Paste(topologyNodeItem);
        }

        public void Paste([NotNull] TopologyNode newItem)
        {
            // Because of the Clone call, the pasted topology is a separate instance from the
            // clipboard object.
            newItem = (TopologyNode)newItem.Clone();
            // the Clone() method sets the Operation attribute to Add, hence all
            // nodes (primitive topologies) within the topology also have the Add
            // operation. This can be a problem when pasting to another version.
            RecursiveHelper.EnumerateOverItem<IOperation>(
                newItem, static (item, parameters) =>
                    {
                        // Only Add is reset to None. Any other operation value in the cloned tree
                        // is left as it is.
                        if (item.Operation == StructureOperation.Add)
                            item.Operation = StructureOperation.None;
                    });

            newItem.InitWithValidatingValues();

            // Adding to the collection raises CollectionChanged, which adds the matching tree node
            // through the change handler.
            TopologyNodes.Add(newItem);
        }

        [TreeNodeMenuItem(
            id: "CreateLogicalTopology",
            resourceString: "MenuItemCreateLogicalTopology",
            MenuItemGroup.ObjectCreation,
            ShortCutKeys = Keys.Alt | Keys.L,
            DisplayIndex = 100)]
        [UsedImplicitly]
        public void AddLogicalTopology(
            [NotNull] object sender,
            [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
                return;

            var newLinkTopology = new LogicalTopologyNode();
            newLinkTopology.InitWithValidatingValues();
            TopologyNodes.Add(newLinkTopology);
        }

        [TreeNodeMenuItem(
            id: "CreateAreaTopology",
            resourceString: "MenutItemCreateAreaTopology",
            MenuItemGroup.ObjectCreation,
            ShortCutKeys = Keys.Alt | Keys.A,
            DisplayIndex = 90)]
        [UsedImplicitly]
        public void AddAreaTopology(
            [NotNull] object sender,
            [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
                return;

            var newAreaTopology = new AreaTopologyNode();
            newAreaTopology.InitWithValidatingValues();
            TopologyNodes.Add(newAreaTopology);
        }

        private void TopologyNodes_CollectionChanged(
            [NotNull] object sender,
            [NotNull] NotifyCollectionChangedEventArgs e)
        {
            // The label is updated before the suspendEvents check, so the count stays right even
            // while structural updates are suppressed.
            Text = GetRepresentation(
                (ICollection<TopologyNode>)sender, ItemFilter);

            if (suspendEvents)
                return;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Each added topology gets a child node of the matching type. These nodes are
                    // appended after the existing children, not placed in sorted order.
                    foreach (TopologyNode newItem in e.NewItems)
                    {
                        TreeNode node;
                        if (newItem is AreaTopologyNode areaNode)
                        {
                            node = new AreaTopologyTreeNode(areaNode, ItemFilter);
                        }
                        else if (newItem is LogicalTopologyNode linkNode)
                        {
                            node = new LogicalTopologyTreeNode(linkNode, ItemFilter);
                        }
                        else throw new NotImplementedException();

                        AddSubNode(node);
                    }

                    // Both Add and Remove jump to the Move case, which ends the switch.
                    goto case NotifyCollectionChangedAction.Move;

                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Replace:
                    throw new NotImplementedException();
                case NotifyCollectionChangedAction.Remove:
                    foreach (TopologyNode oldItem in e.OldItems)
                    {
                        // FindFirst looks up the child node bound to the removed topology. If none
                        // is found, for example because the filter hid it, nothing is removed.
                        var node = FindFirst(oldItem);
                        node?.Remove();
                    }

                    goto case NotifyCollectionChangedAction.Move;

                case NotifyCollectionChangedAction.Reset:
                    // A reset gives no item lists, so all children are rebuilt from the
                    // collection.
                    RefreshChildren();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// For example, with three topologies of which two pass the filter, the count inserted into
        /// the resource format is 2.
        /// </summary>
        [NotNull]
        private static string GetRepresentation(
            [NotNull] IEnumerable<TopologyNode> nodeCollection,
            [NotNull] Func<object, bool> childrenFilter) =>
            string.Format(Resources.RepresentationOfTopologies,
                          nodeCollection.Count(node => childrenFilter(node)));
    }
}
