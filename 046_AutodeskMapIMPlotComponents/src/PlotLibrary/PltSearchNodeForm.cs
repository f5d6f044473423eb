/*
 * Dialog that finds the next node in the plot library tree whose text contains the typed string.
 * The search keeps state across clicks. The first click builds a lazy enumerator over nodes in
 * display order, and it is kept so each later click resumes after the previous hit. It is dropped
 * when exhausted or when "begin on top" is checked. Children are loaded as the traversal reaches
 * them. Searching is disabled for the dialog's lifetime if the tree had no top-level nodes when
 * the dialog was built.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary {
    using Exception = System.Exception;

    public partial class PltSearchNodeForm : Form
    {
        /// <summary>
        /// In-progress traversal between clicks. Null means the next click starts a new search.
        /// </summary>
        private IEnumerator<TreeNode> currentNodeEnumerator;
        private PltPlotLibrary plotLibrary;
        /// <summary>
        /// Fixed at construction: true only if the tree had at least one top-level node at that
        /// time.
        /// </summary>
        private Boolean allowSearch;
        public PltSearchNodeForm(PltPlotLibrary library)
        {
            if (library == null)
            {
                throw new ArgumentNullException("library");
            }
            InitializeComponent();
            this.plotLibrary = library;
            this.allowSearch = this.plotLibrary.PlotTree.Nodes.Count > 0;
            this.cbxCaseSensitive.Enabled = this.allowSearch;
            this.cbxBeginSearchOnTop.Enabled = this.allowSearch;
            this.tbxSearchText.Enabled = this.allowSearch;
            // Stays disabled until HandleSearchTextChanged sees non-empty text.
            this.btnSearchNext.Enabled = false;
        }
        private void HandleSearchNextClick(Object sender, EventArgs e)
        {
            String searchText = this.tbxSearchText.Text;
            if (!this.allowSearch || String.IsNullOrEmpty(searchText))
            {
                this.btnSearchNext.Enabled = false;
                return;
            }
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                
                TreeView treeView = plotLibrary.PlotTree;
                // Also decides which message is shown when nothing matches: "could not be found"
                // for a fresh search, "no more found" for a resumed one.
                Boolean isNewSearch = this.currentNodeEnumerator == null;
                if (isNewSearch)
                {
                    if (this.cbxBeginSearchOnTop.Checked)
                    {
                        this.currentNodeEnumerator = this.GetAllNodes(this.plotLibrary.PlotTree.RootNode).GetEnumerator();
                    }
                    else
                    {
                        // GetAllNodes skips its start node, so a search from the selection begins
                        // with the node after it.
                        this.currentNodeEnumerator = this.GetAllNodes(treeView.SelectedNode).GetEnumerator();
                    }
                }
                while (this.currentNodeEnumerator.MoveNext())
                {
                    TreeNode currentNode = this.currentNodeEnumerator.Current;
                    // Read for every node, so toggling the case box mid-search affects the next
                    // nodes tested.
                    StringComparison sc = this.cbxCaseSensitive.Checked ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;
                    // Matches a substring anywhere in the node text. For example, "plot" matches
                    // "My Plot 1" only when case-insensitive.
                    if (-1 != currentNode.Text.IndexOf(searchText, 0, sc))
                    {
                        treeView.SelectedNode = currentNode;
                        currentNode.Expand();
                        currentNode.EnsureVisible();
                        // Returning leaves the enumerator just past this hit, so the next click
                        // continues from the following node.
                        return;
                    }
                }
                // The next click starts over from the current selection, which is the last hit if
                // there was one.
                this.currentNodeEnumerator = null;
                if (isNewSearch)
                {
                    MessageBox.Show(this, String.Format(Resources.TextCouldNotBeFound, this.tbxSearchText.Text), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(this, String.Format(Resources.TextNoMoreFound, this.tbxSearchText.Text), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                this.tbxSearchText.Focus();
            }
            catch(Exception ex)
            {
                MessageBox.Show(this, String.Format(Resources.SearchCouldNotBeFinished,Environment.NewLine,ex.Message), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Restores the cursor on a hit, on exhaustion and on error alike.
                Cursor.Current = oldCursor;
            }
        }
        private void HandleSearchOnTopChanged(Object sender, EventArgs e)
        {
            // Only checking the box resets the traversal. Unchecking keeps the current one.
            if (this.cbxBeginSearchOnTop.Checked)
            {
                this.currentNodeEnumerator = null;
            }
        }
        private void HandleSearchTextChanged(Object sender, EventArgs e)
        {
            this.btnSearchNext.Enabled = this.allowSearch && (this.tbxSearchText.Text.Length > 0);
        }
        /// <summary>
        /// Pre-order walk from startNode to the end of the tree, excluding startNode itself. It
        /// yields startNode's descendants, then each following sibling with its subtree. Then it
        /// climbs to the nearest ancestor with a next sibling and recurses from there. Example: for
        /// A(A1,A2), B(B1), starting at A1 it yields A2, then B, then B1.
        /// </summary>
        private IEnumerable<TreeNode> GetAllNodes(TreeNode startNode)
        {
            // Children must be materialized before reading Nodes, because unloaded nodes have no
            // child TreeNodes yet.
            if (startNode.RequiresLazyLoadingChildren())
            {
                startNode.LazyLoadChildren(this.plotLibrary, false);
            }
            foreach (TreeNode childNode in startNode.Nodes)
            {
                yield return childNode;
                foreach (TreeNode childChildNode in this.GetAllChildNodes(childNode))
                {
                    yield return childChildNode;
                }
            }
            TreeNode nextSibling = startNode.NextNode;
            while (nextSibling != null)
            {
                yield return nextSibling;
                foreach (TreeNode childChildNode in this.GetAllChildNodes(nextSibling))
                {
                    yield return childChildNode;
                }
                nextSibling = nextSibling.NextNode;
            }
            TreeNode currentParent = startNode.Parent;
            while (currentParent != null)
            {
                TreeNode siblingNode = currentParent.NextNode;
                if (siblingNode != null)
                {
                    yield return siblingNode;
                    foreach (TreeNode childSiblingNode in this.GetAllNodes(siblingNode))
                    {
                        yield return childSiblingNode;
                    }
                    // The recursive call already walked everything after that sibling, including
                    // higher ancestors, so climbing further would repeat nodes.
                    yield break;
                }
                currentParent = currentParent.Parent;
            }
        }
        /// <summary>
        /// Depth-first, pre-order over parentNode's descendants only, loading each level on demand.
        /// </summary>
        private IEnumerable<TreeNode> GetAllChildNodes(TreeNode parentNode)
        {
            if (parentNode.RequiresLazyLoadingChildren())
            {
                parentNode.LazyLoadChildren(this.plotLibrary, false);
            }
            foreach (TreeNode childNode in parentNode.Nodes)
            {
                yield return childNode;
                foreach (TreeNode childChildNode in this.GetAllChildNodes(childNode))
                {
                    yield return childChildNode;
                }
            }
        }
    }
}
