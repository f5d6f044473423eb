using System;
using System.Collections;
using System.Reflection;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode
{
    /// <summary>
    /// A tree node for one item of type T: its text comes from a representation function of the
    /// item and the filter; copy puts the item on the clipboard.
    /// </summary>
    public abstract class GenericTreeNode<T> : CustomTreeNode where T : class
    {
        protected GenericTreeNode([NotNull] T item, [NotNull] Func<object, bool> childrenFilter, [NotNull] Func<T, Func<object, bool>, string> getTreeRepresentation)
            : base(item, childrenFilter, getTreeRepresentation(item, childrenFilter))
        {
        }

        protected GenericTreeNode([NotNull] T item, [NotNull] Func<object, bool> itemFilter, [CanBeNull] string text)
            : base(item, itemFilter, text)
        {
        }

        /// <summary>The item this node stands for.</summary>
        [NotNull]
        public T Item
        {
            get { return (T)this.Object; }
        }

        /// <summary>
        /// The item's collections (its public collection properties) that the filter lets
        /// through, each as the tree node that the factory makes for it, with its own children.
        /// </summary>
        protected override void DoRefreshChildren()
        {
            this.Nodes.Clear();
            foreach (PropertyInfo property in this.Item.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (property.GetIndexParameters().Length > 0 || !typeof(IEnumerable).IsAssignableFrom(property.PropertyType) || property.PropertyType == typeof(string))
                    continue;

                object collection = property.GetValue(this.Item, null);
                if (collection == null || !this.ItemFilter(collection))
                    continue;

                CustomTreeNode node = CustomTreeNodeFactory.CreateCustomTreeNodeFromAnyInstance(collection, this.ItemFilter);
                if (node == null)
                    continue;

                node.RefreshChildren();
                this.AddSubNode(node);
            }
        }

        public virtual bool CanPaste()
        {
            return false;
        }

        protected virtual bool CanCopy()
        {
            return this.Item is ICloneable;
        }

        protected virtual bool CanCut()
        {
            return false;
        }

        [TreeNodeMenuItem("Copy", "MenuItemCopy", MenuItemGroup.Edit1, ShortCutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)]
        public override void Copy(object sender, MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
            {
                args.EnableMenuItem = this.CanCopy();
                return;
            }

            if (this.CanCopy())
                ClipboardHelper.AddToClipboard<T>(this.Object);
        }
    }
}
