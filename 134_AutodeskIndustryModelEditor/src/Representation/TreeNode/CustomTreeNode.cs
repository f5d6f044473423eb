using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode
{
    /// <summary>
    /// A tree node that stands for one object of a model: it keeps the object and the filter that
    /// decides which of the object's children get nodes, follows the object's property changes,
    /// builds its children on demand, and offers cut, copy and paste as tree menu items.
    /// </summary>
    public abstract class CustomTreeNode : System.Windows.Forms.TreeNode, ICopy, IPaste, IMatch, IDisposable
    {
        [NotNull]
        private readonly object item;

        private bool disposed;

        /// <summary>While set, the node does not follow changes of its object.</summary>
        protected bool suspendEvents;

        protected CustomTreeNode([NotNull] object item, [NotNull] Func<object, bool> itemFilter, [CanBeNull] string text)
            : base(text ?? string.Empty)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if (itemFilter == null)
                throw new ArgumentNullException(nameof(itemFilter));

            this.item = item;
            this.ItemFilter = itemFilter;

            if (item is INotifyPropertyChanged notifying)
                notifying.PropertyChanged += this.Item_PropertyChanged;
        }

        /// <summary>The object this node stands for.</summary>
        [NotNull]
        public object Object
        {
            get { return this.item; }
        }

        /// <summary>Decides which children of the object get a node.</summary>
        [NotNull]
        public Func<object, bool> ItemFilter { get; private set; }

        /// <summary>The node's text without counts or decorations.</summary>
        public virtual string ShortText
        {
            get { return this.Text; }
        }

        /// <summary>Siblings sort by this first (lower first), then by their text.</summary>
        public virtual int HierarchicalSortOrder
        {
            get { return 0; }
        }

        /// <summary>Builds the children anew.</summary>
        public void RefreshChildren()
        {
            this.DoRefreshChildren();
        }

        /// <summary>Takes the filter and builds the children anew with it.</summary>
        public void Refresh([NotNull] Func<object, bool> itemFilter)
        {
            if (itemFilter == null)
                throw new ArgumentNullException(nameof(itemFilter));

            this.ItemFilter = itemFilter;
            this.RefreshChildren();
        }

        /// <summary>Builds the children; a node without children builds none.</summary>
        protected virtual void DoRefreshChildren()
        {
        }

        /// <summary>Adds a child node in its sort place.</summary>
        protected void AddSubNode([NotNull] System.Windows.Forms.TreeNode node)
        {
            int index = this.Nodes.Count;
            if (node is CustomTreeNode custom)
            {
                index = 0;
                while (index < this.Nodes.Count
                       && (!(this.Nodes[index] is CustomTreeNode sibling) || sibling.CompareTo(custom) <= 0))
                    index++;
            }

            this.Nodes.Insert(index, node);
        }

        /// <summary>The first child node that stands for the item, or null.</summary>
        [CanBeNull]
        public CustomTreeNode FindFirst([CanBeNull] object item)
        {
            foreach (System.Windows.Forms.TreeNode node in this.Nodes)
                if (node is CustomTreeNode custom && ReferenceEquals(custom.Object, item))
                    return custom;

            return null;
        }

        public virtual int CompareTo([CanBeNull] CustomTreeNode other)
        {
            if (other == null)
                return -1;

            int result = this.HierarchicalSortOrder.CompareTo(other.HierarchicalSortOrder);
            return result != 0 ? result : this.CompareTo(other.Text);
        }

        public virtual int CompareTo([CanBeNull] string otherText)
        {
            return string.Compare(this.Text, otherText, StringComparison.CurrentCultureIgnoreCase);
        }

        public virtual void Cut([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
                args.EnableMenuItem = false;
        }

        public virtual void Copy([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
                args.EnableMenuItem = false;
        }

        public virtual void Paste([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
                args.EnableMenuItem = false;
        }

        /// <summary>
        /// Without named groups the node's text matches the expression. Each named group names a
        /// property of the object whose value must match that group: all of them with the and
        /// filter, one of them without.
        /// </summary>
        public virtual bool Matches([NotNull] Regex regEx, bool hasGroups, bool andFilter)
        {
            if (!hasGroups)
                return regEx.IsMatch(this.Text);

            bool any = false;
            foreach (string name in regEx.GetGroupNames())
            {
                if (regEx.GroupNumberFromName(name).ToString() == name)
                    continue;

                PropertyInfo property = this.item.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                object value = property != null && property.GetIndexParameters().Length == 0 ? property.GetValue(this.item, null) : null;
                bool match = value != null && regEx.Match(value.ToString()).Groups[name].Success;
                if (andFilter && !match)
                    return false;
                any |= match;
            }

            return any;
        }

        /// <summary>Adds the nodes below this one that match, at every depth.</summary>
        public virtual void GetMatches([NotNull] Regex regEx, bool hasGroups, bool andFilter, [NotNull] ICollection<object> items)
        {
            foreach (System.Windows.Forms.TreeNode node in this.Nodes)
            {
                if (!(node is CustomTreeNode custom))
                    continue;

                if (custom.Matches(regEx, hasGroups, andFilter))
                    items.Add(custom);
                custom.GetMatches(regEx, hasGroups, andFilter, items);
            }
        }

        /// <summary>Called when a property of the object has changed.</summary>
        protected virtual void OnPropertyChanged([NotNull] PropertyChangedEventArgs e)
        {
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(e);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Stops following the object and disposes the child nodes.</summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed || !disposing)
                return;

            this.disposed = true;
            if (this.item is INotifyPropertyChanged notifying)
                notifying.PropertyChanged -= this.Item_PropertyChanged;

            foreach (System.Windows.Forms.TreeNode node in this.Nodes)
                (node as IDisposable)?.Dispose();
        }
    }
}
