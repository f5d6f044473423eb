/*
 * Carries a TreeNodeType to event handlers; it is set once in the constructor and exposed
 * read-only.
 */
using System;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class NodeTypeEventArgs : EventArgs
    {
        private TreeNodeType _nodeType;

        public NodeTypeEventArgs(TreeNodeType nodeType)
            : base()
        {
            _nodeType = nodeType;
        }

        public TreeNodeType NodeType
        {
            get { return _nodeType; }
        }
    }
}
