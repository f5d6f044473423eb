using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer
{
	// the desktop explorer works on the Windows Forms tree (016's Forms.TreeView is the web/desktop dialog control)
	using TreeView = System.Windows.Forms.TreeView;
	using TreeNode = System.Windows.Forms.TreeNode;
    /// <summary>
    /// This class provides the controller for the desktop feature explorer usercontrol.
    /// </summary>
    public abstract class AbstractDesktopFeatureExplorerController : AbstractFeatureExplorerController
    {
        /// <summary>
        /// The treeview the controller handles.
        /// </summary>
        private TreeView _treeView;

        /// <summary>
        /// TreeView Set event handler.
        /// </summary>
        public event EventHandler<EventArgs> TreeViewSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractDesktopFeatureExplorerController" /> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="settingsThema">The settings thema.</param>
        /// <param name="settingsKeyZoomOnClick">The settings key zoom on click.</param>
        protected AbstractDesktopFeatureExplorerController(Document document, string settingsThema, string settingsKeyZoomOnClick) : base(document, settingsThema, settingsKeyZoomOnClick)
        {
        }

        /// <summary>
        /// Gets or sets the TreeView.
        /// </summary>
        /// <value>The TreeView.</value>
        public TreeView TreeView
        {
            get
            {
                return _treeView;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _treeView = value;

                // Subscribers are notified on every assignment, including when the same tree view
                // is set again.
                if (this.TreeViewSet != null)
                {
                    this.TreeViewSet(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Gets the image index.
        /// </summary>
        /// <param name="imageName">Name of the image.</param>
        /// <returns>The corresponding image index.</returns>
        protected virtual int GetImageIndex(string imageName)
        {
            return 0;
        }

        /// <summary>
        /// NodeSelected.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        public virtual void NodeSelected(TreeNode treeNode)
        {
            if (this.ZoomOnClick)
            {
                // Zoom runs only when the action is still registered, allowed and enabled; focus
                // goes back to the tree in any case while zoom on click is on.
                Action action = GetAction(ZoomToAction);
                if (action != null && action.Allowed && action.Enabled)
                {
                    SelectionEventArgs e = new SelectionEventArgs(treeNode, this);
                    action.OnExecute(e);
                }

                this.TreeView.Focus();
            }
        }

        /// <summary>
        /// Confirms Deletion.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        /// <returns>The specified DialogResult.</returns>
        protected virtual bool ConfirmDelete(TreeNode treeNode)
        {
            return ConfirmDelete(treeNode, null, null);
        }

        /// <summary>
        /// Confirms Deletion.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        /// <param name="title">The new title of the dialog. Null for predefined tile.</param>
        /// <param name="question">The question to ask the user. Null for predefined wording.</param>
        /// <returns>True if confirmed, else false.</returns>
        public virtual bool ConfirmDelete(TreeNode treeNode, string title, string question)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            // The dialog shows copies, so counting and relabelling never change the live tree.
            TreeNode worker = CloneSubtree(treeNode);
            // The path from the node up to, but not including, the root node is copied; for a
            // direct child of the root, or the root itself, this gives null and the subtree copy
            // stands alone.
            TreeNode tree = CloneSupertree(treeNode, this.TreeView.Nodes[0]);

            if (tree != null)
            {
                tree.Nodes.Add(worker);
                // CloneSupertree returns the nearest copied parent, so the walk climbs to the top
                // of the copied path before counting.
                while (tree.Parent != null)
                {
                    tree = tree.Parent;
                }
            }
            else
            {
                tree = worker;
            }

            UpdateFeatureCount(tree);

            DeleteConfirmDialog dialog = null;
            // For the root node the dialog lists its child nodes, so the root itself is not shown
            // as an entry.
            if (treeNode.Equals(this.TreeView.Nodes[0]))
            {
                dialog = new DeleteConfirmDialog(this.Document, tree.Nodes);
            }
            else
            {
                dialog = new DeleteConfirmDialog(this.Document, tree);
            }

            if (title != null)
            {
                dialog.Text = title;
            }

            if (question != null)
            {
                dialog.Question = question;
            }

            DialogResult result = dialog.ShowDialog();
            // The dialog is disposed right after closing; only Yes confirms, so closing it any
            // other way means no deletion.
            dialog.Dispose();

            return result == DialogResult.Yes;
        }

        /// <summary>
        /// Updates the feature count.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        /// <returns>The sum of child labels.</returns>
        public virtual int UpdateFeatureCount(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            int sum = 0;
            // Counts are summed from the bottom up, and each node is relabelled after all its
            // children.
            foreach (TreeNode childNode in treeNode.Nodes)
            {
                sum += this.UpdateFeatureCount(childNode);
            }

            FeatureContainer features = treeNode.Tag as FeatureContainer;
            FeatureClass featureClass = treeNode.Tag as FeatureClass;
            Category featureCategory = treeNode.Tag as Category;

            // A feature node counts as one and keeps its text; a feature class or category node
            // shows the caption with the total below it. For example, a class with 3 feature
            // children reads its caption with 3.
            if (features != null)
            {
                sum++;
            }
            else if (featureClass != null)
            {
                treeNode.Text = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.TreeNodeFeatureClassFormat,
                    featureClass.Caption,
                    sum);
            }
            else if (featureCategory != null)
            {
                treeNode.Text = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.TreeNodeCategoryFormat,
                    featureCategory.Caption,
                    sum);
            }

            return sum;
        }

        /// <summary>
        /// Performs the double click.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        public virtual void PerformDoubleClick(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                return;
            }

            if (this.OpenGenericDialogOnDoubleClick)
            {
                Action action = GetAction(OpenGenericAction);
                if (action != null)
                {
                    SelectionEventArgs e = new SelectionEventArgs(treeNode, this);
                    action.OnExecute(e);
                }
            }
        }

        /// <summary>
        /// Updates the feature count.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        /// <returns>The sum of child labels.</returns>
        public override int UpdateFeatureCount(object treeNode)
        {
            // A node that is not a TreeNode becomes null here and leads to an
            // ArgumentNullException.
            return UpdateFeatureCount(treeNode as TreeNode);
        }

        /// <summary>
        /// Removes the tree node.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        public override void RemoveTreeNode(object treeNode)
        {
            RemoveTreeNode(treeNode as TreeNode);
        }

        /// <summary>
        /// Removes the tree node.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        public virtual void RemoveTreeNode(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            // A root node is never removed; only its children are cleared, and counts are not
            // refreshed in this case.
            if (treeNode.Parent == null)
            {
                // remove all features
                treeNode.Nodes.Clear();
            }
            else
            {
                TreeNode parentNode = treeNode.Parent;
                TreeNode worker = treeNode;

                worker.Remove();

                // Parents left empty are removed upwards, stopping at a root, so no empty class or
                // category node remains.
                while (parentNode.Nodes.Count == 0 && parentNode.Parent != null)
                {
                    worker = parentNode;
                    parentNode = worker.Parent;
                    worker.Remove();
                }

                // Every root is recounted so labels match the tree after the removal.
                foreach (TreeNode node in this.TreeView.Nodes)
                {
                    this.UpdateFeatureCount(node);
                }
            }
        }

        /// <summary>
        /// Clones the subtree.
        /// </summary>
        /// <param name="subtree">The whole subtree.</param>
        /// <returns>Clone of the given tree.</returns>
        protected TreeNode CloneSubtree(TreeNode subtree)
        {
            if (subtree == null)
            {
                throw new ArgumentNullException("subtree");
            }

            // Only tag, text and tool tip are copied; images, checks and other node state are not.
            TreeNode treeNode = new TreeNode();
            treeNode.Tag = subtree.Tag;
            treeNode.Text = subtree.Text;
            treeNode.ToolTipText = subtree.ToolTipText;

            foreach (TreeNode node in subtree.Nodes)
            {
                treeNode.Nodes.Add(this.CloneSubtree(node));
            }

            return treeNode;
        }

        /// <summary>
        /// Clones the tree up to the given node.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        /// <param name="exclusionNode">The exclusion node.</param>
        /// <returns>Clone of the given tree.</returns>
        protected TreeNode CloneSupertree(TreeNode treeNode, TreeNode exclusionNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            TreeNode parent = treeNode.Parent;
            if (parent != null)
            {
                // The walk stops at the exclusion node, so that node and its ancestors are not
                // copied.
                if (exclusionNode == null || !parent.Equals(exclusionNode))
                {
                    TreeNode worker = new TreeNode();
                    worker.Text = parent.Text;
                    worker.Tag = parent.Tag;
                    worker.ToolTipText = parent.ToolTipText;

                    // Each copied parent is attached under its own copied parent; the caller
                    // receives the lowest one and climbs up from it.
                    TreeNode grandParent = this.CloneSupertree(parent, exclusionNode);
                    if (grandParent != null)
                    {
                        grandParent.Nodes.Add(worker);
                    }

                    return worker;
                }
            }

            return null;
        }
    }
}
