/*
 * Typed view of a plot library TreeNode. The constructor validates that the node's Tag is a
 * PltTreeNodeTag whose NodeItem is an IPlotLibraryItem, and caches both the node and the item.
 * Equality and hashing are based solely on the wrapped TreeNode, so two wrappers around the same
 * node compare equal and hash alike.
 */
using System.Windows.Forms;
using System;
using Autodesk.Map.IM.Plot.Data;
namespace Autodesk.Map.IM.Plot.Components.PlotLibrary {
    public class PltTreeNode
    {
        private TreeNode node;
        private IPlotLibraryItem plotItem;
        public TreeNode TreeNode
        {
            get
            {
                return this.node;
            }
        }
        public IPlotLibraryItem PlotLibraryItem
        {
            get
            {
                return this.plotItem;
            }
        }
        /// <summary>
        /// Throws ArgumentNullException for a null node, and ArgumentException when the tag is
        /// missing or its item is not a library item.
        /// </summary>
        public PltTreeNode(TreeNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            PltTreeNodeTag tag = node.Tag as PltTreeNodeTag;
            if (tag == null)
            {
                throw new ArgumentException("TreeNode must contain a PltTreeNodeTag");
            }
            IPlotLibraryItem plotItem = tag.NodeItem as IPlotLibraryItem;
            if (plotItem == null)
            {
                throw new ArgumentException("TreeNode must contain a IPlotLibraryItem");
            }
            this.node = node;
            this.plotItem = plotItem;
        }
        #region Equals implementation
        public static Boolean operator ==(PltTreeNode node1, PltTreeNode node2)
        {
            // Covers both sides being null, which yields true.
            if (object.ReferenceEquals(node1, node2))
            {
                return true;
            }
            // Casting to object avoids recursing into this operator. Exactly one null side yields
            // false.
            if ( (((object)node1) == null) || (((object)node2) == null))
            {
                return false;
            }
            // TreeNode does not overload ==, so this is a reference comparison.
            return (node1.TreeNode == node2.TreeNode);
        }
        public static Boolean operator !=(PltTreeNode node1, PltTreeNode node2)
        {
            return !(node1 == node2);
        }
        public override Boolean Equals(Object obj)
        {
            // The exact type check makes a subclass instance never equal to a base instance.
            if ((obj == null) || this.GetType() != obj.GetType())
            {
                return false;
            }
            TreeNode objNode = (obj as PltTreeNode).TreeNode;
            if (objNode == null)
            {
                return false;
            }
            return this.TreeNode.Equals(objNode);
        }
        /// <summary>
        /// Consistent with Equals because both use only the wrapped TreeNode.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return this.TreeNode.GetHashCode();
        }
        #endregion
    }
}
