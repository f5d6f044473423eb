using System;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// A tree of <see cref="TreeNode"/>s. The nodes hang under a hidden root node; Refresh shows
    /// its top-level nodes in the desktop tree. A click on a node raises NodeClicked and the node's
    /// own Click; the web client asks for lazy loading itself.
    /// </summary>
    [ToolboxItem(false)]
    public class TreeView : Control
    {
        private readonly ITreeView mGui;
        private readonly TreeNode mRoot = new TreeNode();
        private TreeNode mSelectedNode;

        public event TreeNodeEventHandler NodeClicked;

        public event EventHandler SelectedNodeSet;

        public TreeView()
        {
            // Registered under its Guid like the nodes, so a posted "TreeView|tree|node" value can
            // find the tree (Server.FireEvent).
            Server.AddEvent(this.Guid, this);
            mGui = new Ui.Desktop.TreeView(this);
            this.Gui = (IControl)mGui;
        }

        [Browsable(false)]
        public new Ui.Desktop.TreeView Desktop
        {
            get { return (Ui.Desktop.TreeView)base.Desktop; }
        }

        /// <summary>
        /// The top-level nodes.
        /// </summary>
        /// <summary>
        /// The menu filter the tree's node menus are shown with (as the form designer sets it).
        /// </summary>
        [Browsable(false)]
        public System.Collections.Hashtable MenuFilter { get; set; } = new System.Collections.Hashtable();

        /// <summary>
        /// The application the tree is shown in.
        /// </summary>
        [Browsable(false)]
        public Application Application => Application.Active;

        /// <summary>
        /// Set by web trees that ask for the web client's minimal script only.
        /// </summary>
        [Browsable(false)]
        public bool IsMinWebCode { get; set; }

        public TreeNodes Nodes
        {
            get { return mRoot.Nodes; }
        }

        /// <summary>
        /// The checked nodes of the whole tree, each parent before its children.
        /// </summary>
        [Browsable(false)]
        public System.Collections.Generic.List<TreeNode> CheckedNodes
        {
            get
            {
                var checkedNodes = new System.Collections.Generic.List<TreeNode>();
                AddCheckedNodes(mRoot.Nodes, checkedNodes);
                return checkedNodes;
            }
        }

        private static void AddCheckedNodes(TreeNodes nodes, System.Collections.Generic.List<TreeNode> checkedNodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked)
                {
                    checkedNodes.Add(node);
                }
                AddCheckedNodes(node.Nodes, checkedNodes);
            }
        }

        public bool CheckBoxes
        {
            get { return mGui.CheckBoxes; }
            set { mGui.CheckBoxes = value; }
        }

        public bool ShowPictures
        {
            get { return mGui.ShowPictures; }
            set { mGui.ShowPictures = value; }
        }

        public TreeNode SelectedNode
        {
            get { return mSelectedNode; }
            set
            {
                if (mSelectedNode != null)
                {
                    mSelectedNode.IsSelected = false;
                }
                mSelectedNode = value;
                if (mSelectedNode != null)
                {
                    mSelectedNode.IsSelected = true;
                    // raised for a node only: its handlers read the selected node
                    RaiseEv(SelectedNodeSet, this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The node that stands for a node of the desktop tree, or null.
        /// </summary>
        public TreeNode GetNode(System.Windows.Forms.TreeNode winNode)
        {
            return winNode?.Tag as TreeNode;
        }

        /// <summary>
        /// Shows the current top-level nodes in the desktop tree.
        /// </summary>
        public void Refresh()
        {
            mGui.Refresh();
        }

        internal void PerformNodeClick(TreeNode node)
        {
            SelectedNode = node;
            RaiseEv(NodeClicked, this, new TreeNodeEventArgs { Node = node });
            node.PerformClick();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Server.RemoveEvent(this.Guid);
                mRoot.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
