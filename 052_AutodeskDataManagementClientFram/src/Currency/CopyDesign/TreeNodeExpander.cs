/*
 * Keeps the expansion state of a tree list's nodes across a rebuild of its contents. When the tree
 * control raises BeginUpdates, each expanded top-level node is recorded as a small tree keyed by
 * the original child definition of its reference, plus a flag if its document folder child was
 * expanded. When EndUpdates is raised, the new top-level nodes are matched to those records by the
 * same definition and re-expanded recursively, and then the records are cleared. Both handlers
 * share the recorded list, so each EndUpdates must follow its BeginUpdates, and Unsubscribe
 * detaches both handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign
{
    class TreeNodeExpander
    {
        private VaultTreeControl m_treeView;
        /// <summary>
        /// Recorded expansion trees, one per expanded top-level node that has an original
        /// definition. BeginUpdates fills this list and EndUpdates empties it when it finishes.
        /// </summary>
        private List<TreeNode<CopyDesignEntityDefinition>> m_expandedNodes = new List<TreeNode<CopyDesignEntityDefinition>>();

        #region Public methods
        public TreeNodeExpander(VaultTreeControl treeView)
        {
            if (treeView == null)
            {
                throw new ArgumentNullException("treeView");
            }

            m_treeView = treeView;
            // From here on, expansion state is captured and restored around every update the
            // control announces, until Unsubscribe is called.
            m_treeView.BeginUpdates += BeginUpdates;
            m_treeView.EndUpdates += EndUpdates;
        }

        public void Unsubscribe()
        {
            if (m_treeView != null)
            {
                m_treeView.BeginUpdates -= BeginUpdates;
                m_treeView.EndUpdates -= EndUpdates;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Builds a tree of trees that represents all expanded nodes. 
        /// </summary>
        private void BeginUpdates(CustomTreeList treeList)
        {
            foreach (TreeListNode treeListNode in treeList.Nodes)
            {
                TreeNode<CopyDesignEntityDefinition> expandedNode = BuildExpandedNodesTree(treeListNode);
                if (expandedNode != null)
                {
                    m_expandedNodes.Add(expandedNode);
                }
            }
        }

        /// <summary>
        /// Expands the collapsed nodes of updated tree list 
        /// </summary>
        private void EndUpdates(CustomTreeList treeList)
        {
            // Pairs each new top-level node with its original definition and drops nodes that have
            // none, so folder and non-reference nodes are never matched below.
            var nodesToProcess = treeList.Nodes
                .Select(x => new { Node = x, Definition = GetOriginalDefinition(x) })
                .Where(x => x.Definition != null).ToArray();

            foreach (TreeNode<CopyDesignEntityDefinition> expandedNode in m_expandedNodes)
            {
                // SingleOrDefault throws if two top-level nodes share the same original
                // definition. If no node matches, the recorded expansion is simply dropped.
                var nodeToProcess = nodesToProcess.SingleOrDefault(x => x.Definition == expandedNode.Item);
                if (nodeToProcess != null)
                {
                    ExpandColapsedNodes(nodeToProcess.Node, expandedNode);
                }
            }

            // Clearing the records stops one update's expansion state from being reapplied after a
            // later update.
            m_expandedNodes.Clear();
        }

        /// <summary>
        /// Gets the Reference Original definition 
        /// </summary>
        private CopyDesignEntityDefinition GetOriginalDefinition(TreeListNode node)
        {
            CopyDesignDesignViewTreeModel.ReferenceTreeNodeData referenceTreeNodeData = node.Tag as CopyDesignDesignViewTreeModel.ReferenceTreeNodeData;

            if (referenceTreeNodeData == null)
            {
                return null;
            }

            ReferenceEntity reference = referenceTreeNodeData.Entity as ReferenceEntity;
            if (reference == null)
            {
                return null;
            }

            // Returns null when the reference itself is missing, so callers treat such nodes the
            // same way as non-reference nodes.
            return reference.Reference?.OriginalChild;
        }

        /// <summary>
        /// Recursively builds the expanded node tree.
        /// </summary>
        private TreeNode<CopyDesignEntityDefinition> BuildExpandedNodesTree(TreeListNode node)
        {
            // A collapsed node ends the walk, and nothing beneath it is recorded.
            if (!node.Expanded)
            {
                return null;
            }

            CopyDesignEntityDefinition originalDefinition = GetOriginalDefinition(node);
            if (originalDefinition == null)
            {
                return null;
            }

            var treeNode = new TreeNode<CopyDesignEntityDefinition>(originalDefinition);

            foreach (TreeListNode treeNodeChild in node.Nodes)
            {
                if (treeNodeChild.Expanded)
                {
                    // An expanded document folder is stored only as a flag on its parent, not as a
                    // child record, because it has no original definition to match against later.
                    if (treeNodeChild.Tag is CopyDesignDesignViewTreeModel.DocumentFolderNodeData)
                    {
                        treeNode.DodumetationIsExpanded = true;
                    }
                    else if (GetOriginalDefinition(treeNodeChild) != null)
                    {
                        // The recursive call returns null for children whose subtree gives no
                        // record, and those children are not added.
                        TreeNode<CopyDesignEntityDefinition> treeNodeSubChild = BuildExpandedNodesTree(treeNodeChild);
                        if (treeNodeSubChild != null)
                            treeNode.AddChild(treeNodeSubChild);
                    }
                }
            }

            return treeNode;
        }

        private void ExpandColapsedNodes(TreeListNode root, TreeNode<CopyDesignEntityDefinition> originalDefinitionTree)
        {
            if (!root.Expanded)
            {
                root.Expanded = true;
            }

            if (originalDefinitionTree.DodumetationIsExpanded)
            {
                TreeListNode treeListNode = root.Nodes.FirstOrDefault(x => x.Tag is CopyDesignDesignViewTreeModel.DocumentFolderNodeData);

                if (treeListNode != null)
                {
                    treeListNode.Expanded = true;
                }
            }

            // Stops when nothing below was recorded or the rebuilt node has no children. For
            // example, a record with two children whose rebuilt node now has no children only
            // expands that node itself.
            if (!originalDefinitionTree.HasChildren || !root.HasChildren)
            {
                return;
            }

            foreach (TreeListNode rootChild in root.Nodes)
            {
                CopyDesignEntityDefinition nodeOriginalDefinition = GetOriginalDefinition(rootChild);
                // Children are matched by original definition rather than by position, so a child
                // keeps its expansion even if its place among its siblings changed.
                TreeNode<CopyDesignEntityDefinition> originalDefinitionTreeChild = originalDefinitionTree.Children.SingleOrDefault(x => x.Item == nodeOriginalDefinition);
                if (originalDefinitionTreeChild != null)
                {
                    ExpandColapsedNodes(rootChild, originalDefinitionTreeChild);
                }
            }
        }
        #endregion

        private class TreeNode<T>
        {
            private T _item;
            private List<TreeNode<T>> _children = new List<TreeNode<T>>();

            public TreeNode(T item)
            {
                _item = item;
            }

            public T Item
            {
                get { return _item; }
            }

            /// <summary>
            /// Only AddChild sets this, so it becomes true when the first child is added and is
            /// never reset.
            /// </summary>
            public bool HasChildren { get; private set; }

            public bool DodumetationIsExpanded { get; set; }

            public List<TreeNode<T>> Children
            {
                get { return _children; }
            }

            public void AddChild(TreeNode<T> child)
            {
                _children.Add(child);
                HasChildren = true;
            }
        }
    }
}
