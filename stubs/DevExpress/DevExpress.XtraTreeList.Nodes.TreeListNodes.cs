// Stands in for the DevExpress WinForms suite: DevExpress.XtraTreeList.Nodes.TreeListNodes, the nodes of a tree list or of a node as tree-list nodes (members part 010 calls).
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>The child nodes of a tree list or a node, over the tree view's own collection.</summary>
    public partial class TreeListNodes : IEnumerable<TreeListNode>, ICollection
    {
        private readonly TreeNodeCollection mNodes;

        public TreeListNodes(TreeNodeCollection nodes)
            : this(nodes, null)
        {
        }

        public TreeListNodes(TreeNodeCollection nodes, TreeListNode parentNode)
        {
            mNodes = nodes;
            ParentNode = parentNode;
        }

        /// <summary>The node these nodes are children of; null for the tree list's top nodes.</summary>
        public TreeListNode ParentNode { get; private set; }

        public void Clear()
        {
            mNodes.Clear();
        }

        bool ICollection.IsSynchronized { get { return false; } }

        object ICollection.SyncRoot { get { return mNodes; } }

        void ICollection.CopyTo(System.Array array, int index)
        {
            ((ICollection)mNodes).CopyTo(array, index);
        }

        public int Count { get { return mNodes.Count; } }

        public TreeListNode this[int index] { get { return (TreeListNode)mNodes[index]; } }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            foreach (TreeNode node in mNodes)
            {
                yield return (TreeListNode)node;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public static implicit operator TreeNodeCollection(TreeListNodes nodes)
        {
            return nodes.mNodes;
        }
    }
}
