// Stands in for the DevExpress WinForms suite: node look-up, moves, focus, shown/hidden and expanded nodes and the
// NodeChanged event of DevExpress.XtraTreeList.TreeList and its TreeListNode, on the WinForms tree view (members part
// 010's report tree list calls). The tree view has no hidden rows: a hidden node keeps its row, and whether it is
// shown is kept on the node.
using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList
    {
        public event NodeChangedEventHandler NodeChanged;

        /// <summary>Whether best fit sizes columns to the shown nodes only (the stand-in always measures the shown nodes).</summary>
        public bool BestFitVisibleOnly { get; set; }

        /// <summary>Whether the list holds any node.</summary>
        public new bool HasChildren { get { return ((TreeView)this).Nodes.Count > 0; } }

        /// <summary>The node of that id, at any level, or null.</summary>
        public TreeListNode FindNodeByID(int nodeID)
        {
            return new DevExpress.XtraTreeList.Data.TreeListDataHelper(this).FindNode(nodeID);
        }

        /// <summary>
        /// Moves a node, with its children, under destinationNode (to the top level when null); a node is not moved under
        /// itself or one of its own children.
        /// </summary>
        public bool MoveNode(TreeListNode sourceNode, TreeListNode destinationNode)
        {
            if (sourceNode == null || sourceNode.TreeList != this)
            {
                return false;
            }
            for (TreeNode parent = destinationNode; parent != null; parent = parent.Parent)
            {
                if (parent == sourceNode)
                {
                    return false;
                }
            }
            sourceNode.Remove();
            if (destinationNode == null)
            {
                ((TreeView)this).Nodes.Add(sourceNode);
            }
            else
            {
                ((TreeNode)destinationNode).Nodes.Add(sourceNode);
            }
            RaiseNodeChanged(sourceNode, NodeChangeTypeEnum.Add);
            return true;
        }

        public void SetFocusedNode(TreeListNode node)
        {
            FocusedNode = node;
        }

        internal void RaiseNodeChanged(TreeListNode node, NodeChangeTypeEnum changeType)
        {
            NodeChangedEventHandler handler = NodeChanged;
            if (handler != null)
            {
                handler(this, new NodeChangedEventArgs(node, changeType));
            }
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            RaiseNodeChanged(e.Node as TreeListNode, NodeChangeTypeEnum.Expanded);
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            RaiseNodeChanged(e.Node as TreeListNode, NodeChangeTypeEnum.Collapsed);
        }
    }

    public enum NodeChangeTypeEnum
    {
        Add,
        Expanded,
        Collapsed
    }

    public delegate void NodeChangedEventHandler(object sender, NodeChangedEventArgs e);

    /// <summary>A node that changed, and how.</summary>
    public class NodeChangedEventArgs : EventArgs
    {
        public NodeChangedEventArgs(TreeListNode node, NodeChangeTypeEnum changeType)
        {
            Node = node;
            ChangeType = changeType;
        }

        public TreeListNode Node { get; private set; }
        public NodeChangeTypeEnum ChangeType { get; private set; }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public partial class TreeListNode
    {
        private bool mVisible = true;

        /// <summary>Whether the node is shown; the row stays in the tree view (it has no hidden rows).</summary>
        public bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                if (TreeList != null)
                {
                    TreeList.Invalidate();
                }
            }
        }

        public bool Expanded
        {
            get { return IsExpanded; }
            set
            {
                if (value)
                {
                    Expand();
                }
                else
                {
                    Collapse();
                }
            }
        }

        public new TreeListNode NextNode { get { return base.NextNode as TreeListNode; } }
    }
}
