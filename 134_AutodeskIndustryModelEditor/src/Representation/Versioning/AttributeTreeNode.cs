/*
 * Represents one table attribute as a node labelled with its name, type and size, and manages its
 * relations as child nodes. The label is rebuilt whenever one of the properties it shows changes.
 * The Relations collection is watched, so adding or removing a relation adds or removes the
 * matching child node. Menu commands delete the attribute, create an empty relation or paste a
 * copied relation, and each goes through the item's Relations collection, whose change event then
 * updates the tree.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{Item.Name}, {Item.Type}")]
    public class AttributeTreeNode : GenericTreeNode<TableAttributeNode>, IPaste<RelationNode>
    {
        public AttributeTreeNode([NotNull] TableAttributeNode item, [NotNull] Func<object, bool> childrenFilter)
            : base(item, childrenFilter, GetTreeRepresentation)
        {
            var imageIndex = ImageListProvider.GetImageIndex(IconNames.MetadataTableField.ToString());
            this.ImageIndex = this.SelectedImageIndex = imageIndex;

            // Subscribed for the node's lifetime; Dispose detaches it.
            this.Item.Relations.CollectionChanged += this.Relations_CollectionChanged;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Detaching inside try lets base.Dispose run even if unsubscribing throws.
                if (this.Item != null)
                    this.Item.Relations.CollectionChanged -= this.Relations_CollectionChanged;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }


        public override int HierarchicalSortOrder
        {
            get
            {
                // Returns 100000, between the collection node's 100 and the cell nodes' 150000.
                return 100000;
            }
        }

        public override string ShortText
        {
            get { return this.Item.Name; }
        }


        [NotNull]
        private static string GetTreeRepresentation([NotNull] TableAttributeNode item, [NotNull] Func<object, bool> childrenFilter)
        {
            // Example: an attribute Name of type String with Length 50 gives "Name String(50)";
            // the type name is the enum value's text.
            var text = string.Format("{0} {1}", item.Name, item.Type);

            switch (item.Type)
            {
                case DataType.String:
                case DataType.Char:
                case DataType.Text:
                case DataType.VarText:
                case DataType.Number:
                case DataType.UID:
                case DataType.Binary:
                case DataType.Image:
                case DataType.TinyInt:
                case DataType.Guid:
                    text += string.Format("({0})", item.Length);
                    break;

                case DataType.BigDec:
                    // The scale is shown only when the precision is nonzero and the scale is
                    // positive: Precision 10, Scale 2 gives "(10,2)", while Scale 0 gives "(10)".
                    if (item.Precision != 0 && item.Scale > 0)
                        text += string.Format("({0},{1})", item.Precision, item.Scale);
                    else
                        text += string.Format("({0})", item.Precision);
                    break;

                // These types show no size at all, e.g. "Id Integer".
                case DataType.SmallInt:
                case DataType.Boolean:
                case DataType.Integer:
                case DataType.Float:
                case DataType.Date:
                    break;

                // Any type not listed above also shows its Length.
                default:
                    text += string.Format("({0})", item.Length);
                    break;
            }
            return text;
        }

        [TreeNodeMenuItem("DeleteNode", "MenuItemDelete", MenuItemGroup.Edit2, ShortCutKeys = Keys.Delete, DisplayIndex = 160)]
        [UsedImplicitly]
        public void Delete([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
                return;

            this.Item.Delete();
        }

        [TreeNodeMenuItem("NewRelation", "MenuItemCreateRelation", MenuItemGroup.New, ShortCutKeys = Keys.Alt | Keys.R, DisplayIndex = 47)]
        [UsedImplicitly]
        public void AddRelation([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
                return;

            // The new relation appears in the tree through Relations_CollectionChanged, not by
            // adding a node here.
            var newItem = new RelationNode();
            newItem.InitWithValidatingValues();

            this.Item.Relations.Add(newItem);
        }

        public void Paste([NotNull] RelationNode newItem)
        {
            if (newItem == null)
                throw new ArgumentNullException(nameof(newItem));

            // A clone is added, so the instance passed in is not itself inserted and can be pasted
            // again.
            newItem = (RelationNode)newItem.Clone();

            // Delete marks in the copy are reset to None before it is validated and added.
            this.FixOperationBeforePaste(newItem);

            newItem.InitWithValidatingValues();

            this.Item.Relations.Add(newItem);
        }

        public override bool CanPaste()
        {
            // Enabled only when the clipboard holds a RelationNode; other node types on the
            // clipboard are ignored here.
            if (ClipboardHelper.ClipboardContainsData<RelationNode>())
                return true;

            return false;
        }

        [TreeNodeMenuItem("Paste", "MenuItemPaste", MenuItemGroup.Edit1, ShortCutKeys = Keys.Control | Keys.V)]
        public override void Paste(object sender, MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
            {
                args.EnableMenuItem = this.CanPaste();
                return;
            }

            var newItem = ClipboardHelper.GetData<RelationNode>();

            if (newItem != null)
                this.Paste(newItem);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            var list = new[] { nameof(TableAttributeNode.Name), nameof(TableAttributeNode.Caption), nameof(TableAttributeNode.Type), nameof(TableAttributeNode.Precision), nameof(TableAttributeNode.Scale), nameof(TableAttributeNode.Length) };

            // The label is rebuilt only for the six properties it depends on, compared
            // case-insensitively; the formatter ignores the filter argument.
            if (list.Contains(e.PropertyName, StringComparer.InvariantCultureIgnoreCase))
                this.Text = GetTreeRepresentation(this.Item, this.ItemFilter);
        }

        private void Relations_CollectionChanged([NotNull] object sender, [NotNull] NotifyCollectionChangedEventArgs e)
        {
            // While suspendEvents is set, collection changes are not mirrored in the tree.
            if (this.suspendEvents)
                return;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (RelationNode item in e.NewItems)
                    {
                        // Each added relation gets a node without consulting ItemFilter and
                        // without a Refresh call, unlike the collection nodes' handler.
                        var relationNode = new RelationTreeNode(item, this.ItemFilter);
                        this.AddSubNode(relationNode);
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (RelationNode item in e.OldItems)
                    {
                        // Removed relations are matched by item; a relation with no node, such as
                        // one hidden by a filter, is skipped.
                        var nodeToRemove = this.FindFirst(item);

                        if (nodeToRemove != null)
                            nodeToRemove.Remove();
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                    throw new NotImplementedException();

                case NotifyCollectionChangedAction.Reset:
                    // A reset rebuilds all children; a move needs no change.
                    this.RefreshChildren();
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
