using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Collection of Nodes within the parent. These can also hold TreeNodes contained within this collection. Depending on this behavior, a treeview may enable hierarchical arrangements of information.
    /// </summary>
    public class TreeNodes : IEnumerable, IDisposable
    {
        ArrayList mItems = new ArrayList();
        TreeNode mParentNode;
        private bool disposedValue = false;


        /// <summary>
        /// parentNode must not be null, since Add and Remove go through its Windows node.
        /// TreeNode.Nodes always passes the owning node.
        /// </summary>
        internal TreeNodes(TreeNode parentNode)
        {
            mParentNode = parentNode;
        }

        /// <summary>
        /// Clears the contents of the tree node collection.
        /// </summary>
        public void Clear()
        {
            mParentNode.WinNode.Nodes.Clear();
            mItems.Clear();
        }

        /// <summary>
        /// Adds a TreeView.TreeNode to the TreeView.TreeNodeCollection.
        /// </summary>
        /// <param name="node">The TreeView.TreeNode to add to the TreeView.TreeNodeCollection.</param>
        public void Add(TreeNode node)
        {
            // Parent links are set before the Windows node is attached. The Windows Forms
            // collection throws when the Windows node already sits in another tree, and because
            // that call comes before mItems.Add, the list stays unchanged on failure.
            node.ParentNodes = this;
            node.SetParentNode = mParentNode;
            mParentNode.WinNode.Nodes.Add(node.WinNode);
            mItems.Add(node);
        }

        /// <summary>
        /// Removes a TreeView.TreeNode from the TreeView.TreeView.
        /// </summary>
        /// <param name="node">The TreeView.TreeNode to remove from the TreeView.TreeNodeCollection.</param>
        public void Remove(TreeNode node)
        {
            mItems.Remove(node);
            mParentNode.WinNode.Nodes.Remove(node.WinNode);
        }

        /// <summary>
        /// Removes all TreeView.TreeNodes from the TreeView.TreeView.
        /// </summary>
        public void RemoveAll()
        {
            // Remove changes mItems, and enumerating an ArrayList while it changes throws
            // InvalidOperationException. The loop therefore runs over a snapshot.
            ArrayList lListOfTreeNodes = new ArrayList();

            // first copy all node entries to a new temporary array
            foreach (TreeNode node in this.mItems)
            {
                lListOfTreeNodes.Add(node);
            }

            // now delete all nodes within the array !!
            foreach (TreeNode node in lListOfTreeNodes)
            {
                this.Remove(node);
            }
        }

        /// <summary>
        /// Returns an enumerator that can iterate through the TreeView.TreeNodeCollection.
        /// </summary>
        /// <returns> An System.Collections.IEnumerator that can iterate through the TreeView.TreeNodeCollection.</returns>
        public IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        /// <summary>
        /// Gets the number of TreeView.TreeNodes in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return mItems.Count;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                //TreeNodes are also disposable
                if (mItems != null)
                {
                    // Each child's Dispose also disposes its own Nodes, so a whole subtree is
                    // released. Items stay in the list.
                    IEnumerator ienum = mItems.GetEnumerator();
                    while (ienum.MoveNext())
                    {
                        TreeNode lNode = (TreeNode)ienum.Current;
                        if (lNode != null) lNode.Dispose();
                    }
                }

            }
            disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
