/*
 * Per-node state kept in TreeNode.Tag: the library item, drag-and-drop feedback values and a
 * two-stage child cache. ForceReadChildren marks the node as read and captures the item's Children
 * as a pending list. LazyLoadChildren in TreeNodeExtensions turns that list into tree nodes and
 * then clears it. Equality and hashing delegate to NodeItem.
 */
using System.Collections.Generic;
using System;
using System.Drawing;
using Autodesk.Map.IM.Plot.Data;
namespace Autodesk.Map.IM.Plot.Components.PlotLibrary {
    #region PltTreeNodeTag definition
    public class PltTreeNodeTag : IEquatable<PltTreeNodeTag>
    {
        /// <summary>
        /// Null means nothing pending. A list means children were read but not yet turned into tree
        /// nodes.
        /// </summary>
        private List<Object> knownChildren;
        public PltTreeNodeTag(Object treeTagItem)
        {
            if (treeTagItem == null)
            {
                throw new ArgumentNullException("treeTagItem");
            }
            this.NodeItem = treeTagItem;
            this.DragHighlightRectangle = Rectangle.Empty;
            this.DragPos = DragPosition.Previous;
            this.IsHighlighted = false;
            this.HasReadChildren = false;
        }
        public Boolean HasReadChildren { get; set; }
        /// <summary>
        /// If NodeItem is not an IPlotLibraryItem, only the read flag is set and the pending list
        /// is left unchanged.
        /// </summary>
        public void ForceReadChildren()
        {
            this.HasReadChildren = true;
            IPlotLibraryItem libraryItem = (this.NodeItem as IPlotLibraryItem);
            if (libraryItem != null)
            {
                ICollection<IPlotLibraryItem> childItems = libraryItem.Children;
                // An empty Children collection is normalized to null, so HasUnloadedChildItems
                // reports false when there is nothing to load.
                if ((childItems == null) || (childItems.Count <= 0))
                {
                    childItems = null;
                }
                this.SetUnloadedChildItems(childItems);
            }
        }
		public DragPosition DragPos { get; set; }
        public Boolean IsHighlighted { get; set; }
        internal Rectangle DragHighlightRectangle { get; set; }
        public Object NodeItem { get; private set; }
        /// <summary>
        /// Yields only entries of type T and silently skips the rest. With no pending list it
        /// yields nothing.
        /// </summary>
        public IEnumerable<T> GetUnloadedChildItems<T>()
        {
            if (this.knownChildren == null)
            {
                yield break;
            }
            foreach (Object item in this.knownChildren)
            {
                if (item is T)
                {
                    yield return (T)item;
                }
            }
        }
        /// <summary>
        /// Copies into a fresh list, so later changes to the source do not affect the pending
        /// items. A null argument clears them. An empty sequence leaves an empty, non-null list.
        /// </summary>
        public void SetUnloadedChildItems<T>(IEnumerable<T> knownChildren)
        {
            if (knownChildren == null)
            {
                this.knownChildren = null;
            }
            else
            {
                this.knownChildren = new List<Object>();
                foreach(T childTag in knownChildren)
                {
                    Object setChildTag = childTag;
                    this.knownChildren.Add(setChildTag);
                }
            }
        }
        public Boolean HasUnloadedChildItems
        {
            get
            {
                return this.knownChildren != null;
            }
        }
        public override Boolean Equals(Object obj)
        {
            return this.Equals(obj as PltTreeNodeTag);
        }
        /// <summary>
        /// Two tags are equal when their items are equal by the items' own Equals, so distinct tags
        /// for the same library item match.
        /// </summary>
        public Boolean Equals(PltTreeNodeTag other)
        {
            if (other == null)
            {
                return false;
            }
            if ((this.NodeItem == null) || (other.NodeItem == null))
            {
                return false;
            }
            return this.NodeItem.Equals(other.NodeItem);
        }
        /// <summary>
        /// Matches Equals by hashing NodeItem.
        /// </summary>
        public override Int32 GetHashCode()
        {
            if (this.NodeItem == null)
            {
                return base.GetHashCode();
            }
            return this.NodeItem.GetHashCode();
        }
        public enum DragPosition : int { Previous = 0, Child = 1, Next = 2}
    }
    #endregion
}
