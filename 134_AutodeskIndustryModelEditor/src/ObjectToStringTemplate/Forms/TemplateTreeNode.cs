/*
 * Shows a Template and its child templates as a tree node and keeps that subtree in step with the
 * model. The constructor subscribes to the child collection's change events, and Dispose
 * unsubscribes them. Added children get new nodes, removed children lose theirs, and a replace, a
 * reset or a change to a child's Index rebuilds the whole list. Nodes sort by hierarchical order,
 * then index, then name. The delete and paste menu entries change only the Template model, and the
 * tree follows through those same events.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Forms.UserControls.Utils;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate.Forms
{
    [Serializable]
    [DebuggerDisplay("{Name}")]
    public class TemplateTreeNode : GenericTreeNode<Template>, IPaste<Template>
    {
        public TemplateTreeNode([NotNull] Template item, [NotNull] Func<object, bool> itemFilter)
            : base(item, itemFilter, item.Name)
        {
            // The image key is the runtime type name of the template, so the image list needs one
            // key per template type.
            SelectedImageKey = ImageKey = item.GetType().Name;
            item.ChildTemplates.CollectionChanged += ChildChanged_TopicsChanged;
            item.ChildTemplates.ChildPropertyChanged += ChildTemplates_ChildPropertyChanged;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Item is checked first so a node without an item can still be disposed;
                // base.Dispose runs even if unsubscribing throws.
                if (Item != null)
                {
                    Item.ChildTemplates.CollectionChanged -= ChildChanged_TopicsChanged;
                    Item.ChildTemplates.ChildPropertyChanged -= ChildTemplates_ChildPropertyChanged;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public override string ShortText
        {
            get { return Item.Name; }
        }

        private void ChildChanged_TopicsChanged([NotNull] object sender, [NotNull] NotifyCollectionChangedEventArgs e)
        {
            // While suspendEvents is set, collection changes are ignored and the nodes stay as
            // they are.
            if (suspendEvents)
                return;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Each added template's node has its own children filled before it is
                    // attached, so a template that arrives with nested children appears complete.
                    foreach (Template item in e.NewItems)
                    {
                        TemplateTreeNode node = new TemplateTreeNode(item, ItemFilter);
                        node.RefreshChildren();
                        AddSubNode(node);
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (Template item in e.OldItems)
                    {
                        // FindFirst can return null, for example for a template that never got a
                        // node, and then nothing is removed.
                        TreeNode node = FindFirst(item);
                        if (node != null)
                            node.Remove();
                    }

                    break;

                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Reset:
                    RefreshChildren();
                    break;

                case NotifyCollectionChangedAction.Move:
                    // A move leaves the nodes unchanged; the order is rebuilt only when a child's
                    // Index property changes.
                    break;

                default:
                    // Any action other than these five throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void ChildTemplates_ChildPropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            // Index decides the sort order, so a change to it rebuilds all child nodes.
            if (string.Equals(e.PropertyName, "Index"))
                RefreshChildren();
        }

        protected override void DoRefreshChildren()
        {
            // The model's ChildTemplates list is sorted in place before the nodes are rebuilt.
            // Only templates that pass ItemFilter get a node, and a null result from the factory
            // is skipped.
            Nodes.Clear();
            Item.ChildTemplates.Sort();
            foreach (Template item in Item.ChildTemplates)
            {
                if (ItemFilter(item))
                {
                    CustomTreeNode newNode = CustomTreeNodeFactory.CreateCustomTreeNodeFromAnyInstance(item, ItemFilter);
                    if (newNode != null)
                    {
                        newNode.RefreshChildren();
                        AddSubNode(newNode);
                    }
                }
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // The text is updated only while the node belongs to a live tree view.
            if (TreeView == null || TreeView.IsDisposed) return;

            if (e.PropertyName == "Name")
            {
                Text = Item.Name;
            }
        }

        public override int CompareTo(CustomTreeNode other)
        {
            if (this == other) return 0;
            if (other == null) return 1;
            // For example, if this node's order is 10 and the other's is 5, delta is 5 and this
            // node sorts after the other one.
            int delta = HierarchicalSortOrder - other.HierarchicalSortOrder;
            if (delta != 0) return delta;
            delta = Item.Index - other.Index;
            if (delta != 0) return delta;
            return CompareTo(other.Text);
        }

        public override int CompareTo(string text)
        {
            // With an empty name and text "A", the reversed comparison is positive and is then
            // negated, so the unnamed template sorts first.
            if (string.IsNullOrEmpty(Item.Name) && !string.IsNullOrEmpty(text))
                return string.Compare(text, Item.Name, StringComparison.Ordinal) * -1;
            if (string.IsNullOrEmpty(Item.Name) && string.IsNullOrEmpty(text))
                return 0;
            return string.Compare(Item.Name, text, StringComparison.Ordinal);
        }

        // Priorität der Knoten - kleiner ist priorisierter, große am Ende
        public override int HierarchicalSortOrder
        {
            get { return 10; }
        }

        #region Löschen-Menü
        [TreeNodeMenuItem("DeleteNode", "MenuItemDelete", MenuItemGroup.Modify, ShortCutKeys = Keys.Delete)]
        [UsedImplicitly]
        public void Delete([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            // A query for enable status returns without deleting anything.
            if (args.DeclareEnableStatus) return;
            Item.Delete();
        }
        #endregion Löschen-Menü

        #region Cut/Copy/Paste menu
        protected override bool CanCut() { return true; }
        protected override bool CanCopy() { return true; }

        public override bool CanPaste()
        {
            return ClipboardHelper.ClipboardContainsData<Template>();
        }

        [TreeNodeMenuItem("Paste", "MenuItemPaste", MenuItemGroup.AddNew, ShortCutKeys = Keys.Control | Keys.V)]
        public override void Paste(object sender, MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
            {
                // Paste is enabled only when the clipboard holds a Template.
                args.EnableMenuItem = CanPaste();
                return;
            }

            Template elem = ClipboardHelper.GetData<Template>();
            // If the clipboard yields no Template, nothing changes.
            if (elem != null) Paste(elem);
        }

        public void Paste(Template newItem)
        {
            // Adding to ChildTemplates raises the Add event, which creates the new child node.
            Item.ChildTemplates.Add(newItem);
        }
        #endregion Cut/Copy/Paste menu
    }
}
