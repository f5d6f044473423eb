/*
 * Holds the children of a PropertyTreeNode and reports every change to them. Add, Insert, Remove,
 * RemoveAt and Clear raise BeforeAdd or BeforeRemove with the owner node as sender. They stop if a
 * handler sets IsCancelled; otherwise they change the inner list, then raise AfterAdd or
 * AfterRemove. The owner uses these events to keep grid rows and node links in step. A node
 * already present is ignored, so each node appears at most once.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Autodesk.Map.Metadata.Common.UI
{
    public sealed class PropertyTreeNodeCollection : IList<PropertyTreeNode>
    {
        #region Delegate
        /// <summary>
        /// Subscribed by the owning node. With the parameterless constructor there is no owner, and
        /// the sender is null.
        /// </summary>
        internal event PropertyTreeNodeEventHandler BeforeAdd;
        internal event PropertyTreeNodeEventHandler BeforeRemove;
        internal event PropertyTreeNodeEventHandler AfterAdd;
        internal event PropertyTreeNodeEventHandler AfterRemove;
        #endregion
        #region Member
        private PropertyTreeNode _ownerNode;
        private List<PropertyTreeNode> _innerList;
        #endregion
        #region Constructor
        public PropertyTreeNodeCollection()
        {
            _innerList = new List<PropertyTreeNode>();
        }

        internal PropertyTreeNodeCollection(PropertyTreeNode ownerNode)
        {
            _ownerNode = ownerNode;
            _innerList = new List<PropertyTreeNode>();
        }
        #endregion
        #region Public Interface
        public int IndexOf(PropertyTreeNode item)
        {
            return _innerList.IndexOf(item);
        }
        public void Insert(int index, PropertyTreeNode item)
        {
            // The index must name an existing position, 0 to Count - 1, so Insert cannot append or
            // fill an empty list; Add does that.
            if (index < 0 || index > this.Count - 1)
            {
                throw new ArgumentOutOfRangeException();
            }

            // A node already in the list is left where it is rather than moved to the new
            // position.
            if (this.Contains(item))
            {
                return;
            }

            PropertyTreeNodeEventArgs e = new PropertyTreeNodeEventArgs(
                                                 PropertyTreeNodeAction.Add, item);
            if (this.BeforeAdd != null)
            {
                this.BeforeAdd(this._ownerNode, e);
            }

            if (e.IsCancelled)
            {
                return;
            }

            this._innerList.Insert(index, item);
            if (this.AfterAdd != null)
            {
                this.AfterAdd(this._ownerNode, e);
            }
        }
        public void RemoveAt(int index)
        {
            if (index < 0 || index > this.Count - 1)
            {
                throw new ArgumentOutOfRangeException();
            }

            // The index has already been validated, so no containment check is needed; the event
            // carries the node at that index.
            PropertyTreeNodeEventArgs e = new PropertyTreeNodeEventArgs(
                                                  PropertyTreeNodeAction.Remove, this[index]);
            if (this.BeforeRemove != null)
            {
                this.BeforeRemove(this._ownerNode, e);
            }

            if (e.IsCancelled)
            {
                return;
            }

            this._innerList.RemoveAt(index);
            if (this.AfterRemove != null)
            {
                this.AfterRemove(this._ownerNode, e);
            }
        }
        public PropertyTreeNode this[int index]
        {
            get { return _innerList[index]; }
            // Replacing an element always throws; changes go through Add, Insert or Remove so that
            // the events fire. The message text comes from the resource manager.
            set { throw new Exception(ResourceMgr.Instance.GetString("OperationNotImplement")); }
        }
        public void Add(PropertyTreeNode item)
        {
            if (this.Contains(item))
            {
                return;
            }

            PropertyTreeNodeEventArgs e = new PropertyTreeNodeEventArgs(
                                                PropertyTreeNodeAction.Add, item);
            if (this.BeforeAdd != null)
            {
                this.BeforeAdd(this._ownerNode, e);
            }

            if (e.IsCancelled)
            {
                return;
            }

            this._innerList.Add(item);
            if (this.AfterAdd != null)
            {
                this.AfterAdd(this._ownerNode, e);
            }
        }
        public void Clear()
        {
            // Each Remove raises its own events, so the owner drops rows one child at a time. If a
            // handler cancels, that item stays at position 0 and the remaining iterations try it
            // again.
            int count = this._innerList.Count;
            //The count descrease one each time when call the remove function,
            //so we should remove the 0 node each time.
            for (int i = 0; i < count; i++)
            {
                this.Remove(this._innerList[0]);
            }
        }
        public bool Contains(PropertyTreeNode item)
        {
            return this._innerList.Contains(item);
        }
        public void CopyTo(PropertyTreeNode[] array, int arrayIndex)
        {
            this._innerList.CopyTo(array, arrayIndex);
        }
        public int Count
        {
            get { return this._innerList.Count; }
        }
        /// <summary>
        /// Counts children not marked Disabled, the same ones that Expand makes visible; 0 for an
        /// empty list.
        /// </summary>
        public int UsedCount
        {
            get
            {
                int usedCount = 0;
                int count = this._innerList.Count;
                for (int i = 0; i < count; i++)
                {
                    if (!_innerList[i].Disabled)
                    {
                        usedCount++;
                    }
                }
                return usedCount;
            }
        }
        public bool IsReadOnly
        {
            get { return false; }
        }
        /// <summary>
        /// Returns false both for an absent node and for a cancelled removal; in the first case no
        /// events are raised.
        /// </summary>
        public bool Remove(PropertyTreeNode item)
        {
            if (!this.Contains(item))
            {
                return false;
            }

            PropertyTreeNodeEventArgs e = new PropertyTreeNodeEventArgs(
                                                 PropertyTreeNodeAction.Remove, item);
            if (this.BeforeRemove != null)
            {
                this.BeforeRemove(this._ownerNode, e);
            }

            if (e.IsCancelled)
            {
                return false;
            }

            bool result = this._innerList.Remove(item);
            if (this.AfterRemove != null)
            {
                this.AfterRemove(this._ownerNode, e);
            }

            return result;
        }
        #endregion
        #region IEnumerable<PropertyTreeNode> Members
        /// <summary>
        /// Enumerates the live inner list, so adding or removing children during a foreach over
        /// Nodes throws InvalidOperationException. Clear avoids this by indexing instead.
        /// </summary>
        public IEnumerator<PropertyTreeNode> GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }
        #endregion
        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }
        #endregion
    }
}
