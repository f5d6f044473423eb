/*
 * Grays a tree node when its item belongs to an external data model or, for a StructureNode, has
 * an owner set, and keeps that color in step with later Owner edits. It also adds a Cut command
 * that fills the clipboard only after the parent has deleted the item, ordering based on the item
 * itself, and a pre-paste step for derived classes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;
using IWithParent = Autodesk.Map.IM.Update.Xml.IWithParent;

namespace Autodesk.IndustryModelEditor.Representation
{
    [CustomTreeNodeApplyFor]
    [System.Diagnostics.DebuggerDisplay("{Text}, {Item} ({typeof(T).Name,nq})")]
    public abstract class GenericTreeNode<T> : Map.IM.Forms.UserControls.Representation.TreeNode.GenericTreeNode<T> where T : XmlUpdateNode
    {
        protected GenericTreeNode([NotNull] T item, [NotNull] Func<object, bool> childrenFilter, [NotNull] Func<T, Func<object, bool>, string> getTreeRepresentation)
            : base(item, childrenFilter, getTreeRepresentation)
        {
            item.PropertyChanged += this.UpdateForeColorEventHandler;

            // && binds tighter than ||, so the node is gray when the item is external, or when it
            // is a StructureNode whose owner is specified; other item types turn gray only in the
            // external case.
            if (item.BelongsToExternalDataModel || item is StructureNode structureNode && structureNode.OwnerSpecified)
                this.ForeColor = Color.Gray;
        }

        protected GenericTreeNode([NotNull] T item, [NotNull] Func<object, bool> itemFilter, [CanBeNull] string text)
            : base(item, itemFilter, text)
        {
            item.PropertyChanged += this.UpdateForeColorEventHandler;

            if (item.BelongsToExternalDataModel || item is StructureNode structureNode && structureNode.OwnerSpecified)
                this.ForeColor = Color.Gray;
        }

        private void UpdateForeColorEventHandler(object sender, PropertyChangedEventArgs e)
        {
            // Only the Owner property, matched case-insensitively, affects the color; its value is
            // read back by reflection, so a sender without that property leaves the color
            // unchanged.
            if (!string.Equals(e.PropertyName, nameof(StructureNode.Owner), StringComparison.InvariantCultureIgnoreCase))
                return;

            var property = sender.GetType().GetProperty(e.PropertyName);
            if (property == null)
                return;

            var newValue = property.GetValue(sender, null) as string;
            // Clearing the owner to null or "" restores the default color even for an external
            // item, while any other text, such as "X", turns it gray.
            if (string.IsNullOrEmpty(newValue))
                this.ForeColor = System.Windows.Forms.Control.DefaultForeColor;
            else
                this.ForeColor = Color.Gray;
        }

        [TreeNodeMenuItem("Cut", "MenuItem_Cut", MenuItemGroup.Edit1, ShortCutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)]
        public override void Cut(object sender, MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
            {
                args.EnableMenuItem = this.CanCut();
                return;
            }

            if (!this.CanCut())
                return;

            var withParent = this.Item as IWithParent;

            if (withParent != null && withParent.Parent != null)
            {
                // The clipboard is filled only when DeleteChild reports success, so a failed
                // delete or a parentless item leaves both the tree and the clipboard untouched.
                if (withParent.Parent.DeleteChild(withParent))
                    ClipboardHelper.AddToClipboard<T>(this.Object);
            }
        }

        public override int CompareTo([CanBeNull] CustomTreeNode other)
        {
            if (other == null)
                return -1;

            // A null other sorts after this node; otherwise a comparable item is compared with the
            // other node's underlying object, not with the node itself.
            if (this.Item is IComparable)
                return ((IComparable)this.Item).CompareTo(other.Object);

            return base.CompareTo(other);
        }

        protected void FixOperationBeforePaste([NotNull] XmlUpdateNode newItem)
        {
            // Walks the whole item graph and turns every Delete mark into None, so the pasted copy
            // is not marked as deleted; all other operations are kept.
            RecursiveHelper.EnumerateOverItem<IOperation>(newItem, delegate (IOperation item, object[] parameters)
            {
                if (item.Operation == StructureOperation.Delete)
                    item.Operation = StructureOperation.None;
            });
        }
    }
}
