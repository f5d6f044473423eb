using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;
using IWithParent = Autodesk.Map.IM.Update.Xml.IWithParent;

namespace Autodesk.IndustryModelEditor.Representation
{
    /// <summary>
    /// Base tree node for a collection of structure items. Each item the filter accepts gets a
    /// child node, and the label shows the count of accepted items. The tree follows the
    /// collection's change events, so edits made through the collection update the tree.
    /// </summary>
    [CustomTreeNodeApplyFor]
    [System.Diagnostics.DebuggerDisplay("{typeof(TNode).Name,nq} Collection, Count = {Collection.Count}")]
    public abstract class GenericCollectionTreeNode<TNode, TTreeNode> : CustomTreeNode, IPaste<TNode> where TNode : StructureNode, IWithParent where TTreeNode : GenericTreeNode<TNode>
    {
        private readonly string textTemplate;

        /// <summary>
        /// Creates the tree node for a single item of the collection.
        /// </summary>
        /// <param name="node">The item to represent.</param>
        /// <returns>The new tree node.</returns>
        [NotNull]
        protected abstract TTreeNode CreateNewTreeNode([NotNull] TNode node);


        /// <summary>
        /// Effettua l'istanziazione dell'item del treenode.
        /// </summary>
        /// <param name="nodeCollection">La collezione che si deve gestire.</param>
        /// <param name="itemFilter">Il filtro per determinare se un oggetto deve essere caricato nell'item.</param>
        /// <param name="textTemplate">Template del testo del nodo.</param>
        /// <param name="iconName">Nome dell'icona.</param>
        protected GenericCollectionTreeNode([NotNull] ObservableCollection<TNode> nodeCollection, [NotNull] Func<object, bool> itemFilter, [NotNull] string textTemplate, [NotNull] IconNames iconName)
            : base(nodeCollection, itemFilter, GetRepresentation(nodeCollection, textTemplate, itemFilter))
        {
            // The base constructor has already used textTemplate through GetRepresentation. This
            // check only covers storing it for later label updates.
            if (textTemplate == null)
                throw new ArgumentNullException(nameof(textTemplate));

            this.textTemplate = textTemplate;

            // The same icon is used whether or not the node is selected, so selecting the node
            // doesn't change its image.
            this.ImageIndex = this.SelectedImageIndex = ImageListProvider.GetImageIndex(iconName.ToString());
            // The handler is detached in Dispose. Without that, the collection would keep the
            // disposed node reachable and keep updating it.
            this.Collection.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnCollectionChanged);
        }


        /// <summary>
        /// Rilascio risorse.
        /// </summary>
        /// <param name="disposing">Impostare true per indicare un rilascio di risorse.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Dispose can run after a failed construction or more than once, so the collection
                // is null-checked before the handler is detached.
                if (this.Collection != null)
                    this.Collection.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.OnCollectionChanged);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Incapsula la collezione.
        /// </summary>
        [NotNull]
        public ObservableCollection<TNode> Collection
        {
            get
            {
                // Only valid because the constructor passes the collection as the node's object.
                // Any other object type would make this cast throw.
                return (ObservableCollection<TNode>)this.Object;
            }
        }


        /// <summary>
        /// Effettua il caricamento dei figli di questo elemento.
        /// </summary>
        protected override void DoRefreshChildren()
        {
            // Children are rebuilt from scratch, so tree nodes added earlier for removed items
            // don't remain.
            this.Nodes.Clear();

            // Sorts the underlying collection in place before the children are built, so the
            // children appear in sort order. This also changes the order that other users of the
            // collection see.
            this.Collection.Sort();

            foreach (var item in this.Collection)
                if (this.ItemFilter(item))
                {
                    var newNode = this.CreateNewTreeNode(item);
                    // Each new child applies the same filter as its parent, so filtering carries
                    // down the whole subtree.
                    newNode.Refresh(this.ItemFilter);
                    this.AddSubNode(newNode);
                }
        }


        /// <summary>
        /// Can this item be copied.
        /// </summary>
        protected virtual bool CanCopy()
        {
            return false;
        }

        /// <summary>
        /// Copy this item.
        /// </summary>
        /// <param name="sender">The sender of this action.</param>
        /// <param name="args">The arguments of this action.</param>
        public override void Copy(object sender, MenuItemEventArgs args)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Can this item be cut.
        /// </summary>
        protected virtual bool CanCut()
        {
            return false;
        }

        /// <summary>
        /// Cut this item.
        /// </summary>
        /// <param name="sender">The sender of this action.</param>
        /// <param name="args">The arguments of this action.</param>
        public override void Cut(object sender, MenuItemEventArgs args)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Can someone paste into this collectionnode.
        /// </summary>
        /// <returns></returns>
        public virtual bool CanPaste()
        {
            // Paste is enabled whenever the clipboard holds an item of the collection's item type,
            // whatever its contents.
            return ClipboardHelper.ClipboardContainsData<TNode>();
        }

        /// <summary>
        /// Paste action.
        /// </summary>
        /// <param name="sender">Fire action.</param>
        /// <param name="args">Eventarguments.</param>
        [TreeNodeMenuItem("Paste", "MenuItemPaste", MenuItemGroup.Edit1, ShortCutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)]
        public override void Paste(object sender, MenuItemEventArgs args)
        {
            // The menu calls this once just to find out whether the item should be enabled. In
            // that case nothing is pasted.
            if (args.DeclareEnableStatus)
            {
                args.EnableMenuItem = this.CanPaste();
                return;
            }

            var newItem = ClipboardHelper.GetData<TNode>();

            if (newItem != null)
                this.Paste(newItem);
        }

        /// <summary>
        /// Pastes an item to the collection.
        /// </summary>
        /// <param name="newItem">The item to be pasted.</param>
        public void Paste([NotNull] TNode newItem)
        {
            // The clipboard object is cloned, so repeated pastes each add a separate instance and
            // none of them share state with the clipboard copy.
            newItem = (TNode)newItem.Clone();

            // The copy is walked recursively, and every Delete mark is reset to Nothing. A cut
            // item (or any of its children) that was marked for deletion would otherwise be pasted
            // still marked for deletion.
            RecursiveHelper.EnumerateOverItem<IOperation>(newItem, delegate (IOperation item, object[] parameters)
            {
                if (item.Operation == StructureOperation.Delete)
                    item.Operation = StructureOperation.None;
            });

            newItem.InitWithValidatingValues();

            // No tree node is created here. Adding to the collection raises CollectionChanged, and
            // the handler builds the child node.
            this.Collection.Add(newItem);
        }


        /// <summary>
        /// Event-Handler for collectionchanged-event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Eventarguments.</param>
        private void OnCollectionChanged([NotNull] object sender, [NotNull] NotifyCollectionChangedEventArgs e)
        {
            // update representation
            this.Text = this.GetRepresentation((ICollection<TNode>)sender);

            // The label is updated before this check, so the count stays correct even while child
            // updates are suspended.
            if (this.suspendEvents)
                return;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // The new children are appended without sorting, so they can end up out of
                    // order until the next full refresh.
                    foreach (TNode item in e.NewItems)
                    {
                        if (!this.ItemFilter(item))
                            continue;

                        var newNode = this.CreateNewTreeNode(item);
                        newNode.Refresh(this.ItemFilter);
                        this.AddSubNode(newNode);
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (TNode item in e.OldItems)
                    {
                        // Only the first tree node matching the item is removed. If the same item
                        // was added twice, one node stays behind.
                        var nodeToRemove = this.FindFirst(item);

                        if (nodeToRemove != null)
                            nodeToRemove.Remove();
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                    throw new NotImplementedException();

                case NotifyCollectionChangedAction.Reset:
                    this.RefreshChildren();
                    break;
                // Moves are ignored, so the child order in the tree no longer matches the
                // collection after a move.
                case NotifyCollectionChangedAction.Move:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(e));
            }
        }

        /// <summary>
        /// Gets the string representation of this node.
        /// </summary>
        /// <param name="nodeCollection">The node-collection.</param>
        /// <param name="textTemplate">The text-template to use.</param>
        /// <param name="countFilter">Filter who is included.</param>
        /// <returns>Text of this item.</returns>
        [NotNull]
        private static string GetRepresentation([NotNull] IEnumerable<TNode> nodeCollection, [NotNull] string textTemplate, [NotNull] Func<object, bool> countFilter)
        {
            // The accepted-item count is the format argument, so the template must use {0}. For
            // example, "Attributes ({0})" with 3 of 5 items accepted gives "Attributes (3)".
            return string.Format(textTemplate, nodeCollection.Count(node => countFilter(node)));
        }

        /// <summary>
        /// Gets the string representation of this node.
        /// </summary>
        /// <param name="nodeCollection">The node-collection.</param>
        /// <returns>Text of this item.</returns>
        [NotNull]
        private string GetRepresentation([NotNull] IEnumerable<TNode> nodeCollection)
        {
            return GetRepresentation(nodeCollection, this.textTemplate, this.ItemFilter);
        }
    }
}
