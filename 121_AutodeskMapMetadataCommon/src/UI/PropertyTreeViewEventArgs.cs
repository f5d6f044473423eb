/*
 * Event data that pairs an action with the node it concerns, both fixed at construction. It also
 * holds an IsCancelled flag that starts false and that handlers may set. This class never reads
 * the flag, so cancellation only takes effect where the raising code checks it afterwards.
 */
using System;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class PropertyTreeViewEventArgs : EventArgs
    {
        private PropertyTreeViewAction _action;
        private PropertyTreeNode _node;
        /// <summary>
        /// Defaults to false until a handler sets it.
        /// </summary>
        private bool _isCancelled;

        public PropertyTreeViewAction Action
        {
            get
            {
                return _action;
            }
        }

        public PropertyTreeNode Node
        {
            get
            {
                return _node;
            }
        }

        public bool IsCancelled
        {
            get
            {
                return _isCancelled;
            }
            set
            {
                _isCancelled = value;
            }
        }

        public PropertyTreeViewEventArgs(PropertyTreeViewAction action, PropertyTreeNode node)
        {
            _action = action;
            _node = node;
        }
    }
}
