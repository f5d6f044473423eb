using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;

namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
    /// <summary>
    /// The TreeViewMultiSelect class manage the multiselection of a tree view.
    /// </summary>
    public class TreeViewMultiSelect
    {
        #region TreeNodeSetting

        /// <summary>
        /// Records a node's original colours and images when selection starts, so clearing the
        /// highlight can put them back.
        /// </summary>
        internal class TreeNodeSetting
        {
            public readonly System.Drawing.Color backColor;
            public readonly System.Drawing.Color foreColor;
            public readonly int imageIndex;
            public readonly string imageKey;
            private readonly System.Windows.Forms.TreeNode treeNode;
            private bool selected;

            /// <summary>
            /// Initializes a new instance of the <see cref="TreeViewMultiSelect.TreeNodeSetting"/> class.
            /// </summary>
            /// <param name="node">The node.</param>
            public TreeNodeSetting(System.Windows.Forms.TreeNode node)
            {
                treeNode = node;
                backColor = node.BackColor;
                foreColor = node.ForeColor;
                imageIndex = node.ImageIndex;
                imageKey = node.ImageKey;
            }

            /// <summary>
            /// Gets the tree node.
            /// </summary>
            /// <value>The tree node.</value>
            public System.Windows.Forms.TreeNode TreeNode
            {
                get
                {
                    return treeNode;
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="TreeViewMultiSelect.TreeNodeSetting"/>
            /// is selected.
            /// </summary>
            /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
            public bool Selected
            {
                get
                {
                    return selected;
                }
                set
                {
                    select(value);
                }
            }

            /// <summary>
            /// Select this instance.
            /// </summary>
            private void select(bool value)
            {
                if (value)
                {
                    TreeNode.ForeColor = System.Drawing.SystemColors.HighlightText;
                    TreeNode.BackColor = System.Drawing.SystemColors.Highlight;

                    // -1 means no selected image is set; the normal image is swapped only when one
                    // is.
                    if (TreeNode.SelectedImageIndex != -1)
                    {
                        TreeNode.ImageIndex = TreeNode.SelectedImageIndex;
                    }
                    if (!string.IsNullOrEmpty(TreeNode.SelectedImageKey))
                    {
                        TreeNode.ImageKey = TreeNode.SelectedImageKey;
                    }
                    selected = true;
                }
                else
                {
                    TreeNode.ForeColor = foreColor;
                    TreeNode.BackColor = backColor;

                    // The original index and key are put back only when one was recorded.
                    if (imageIndex != -1)
                    {
                        TreeNode.ImageIndex = imageIndex;
                    }
                    if (!string.IsNullOrEmpty(imageKey))
                    {
                        TreeNode.ImageKey = imageKey;
                    }
                    selected = false;
                }
            }
        }

        #endregion
        /// <summary>
        /// treeNodeSettings and selectedNodes always hold the same nodes: the dictionary for lookup
        /// and the saved look, the list for order, its last entry being the Shift anchor and the
        /// node shown after Remove.
        /// </summary>
        private readonly Dictionary<TreeNode, TreeNodeSetting> treeNodeSettings;
        private readonly TreeView treeView;
        private bool enabled;
        private bool allowDifferentParent;
        private readonly List<TreeNode> selectedNodes;
        /// <summary>
        /// Entries are added or replaced, and removed when the registered tree view is disposed.
        /// </summary>
        private static readonly Dictionary<TreeView, TreeViewMultiSelect> instances = new Dictionary<TreeView, TreeViewMultiSelect>();

        /// <summary>
        /// Occurs when [selection changed].
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewMultiSelect"/> class.
        /// </summary>
        /// <param name="treeView">The tree view.</param>
        public TreeViewMultiSelect(TreeView treeView)
        {
            // A later instance for the same tree view replaces this entry, while this one keeps
            // its handlers attached.
            instances[treeView] = this;

            this.treeView = treeView;

            selectedNodes = new List<TreeNode>(100);

            #region with dictionary

            treeNodeSettings = new Dictionary<TreeNode, TreeNodeSetting>(100);

            #endregion

            enabled = true;

            AttachHandlers();
        }

        /// <summary>
        /// Gets the managed tree view.
        /// </summary>
        /// <value>The tree view.</value>
        public TreeView TreeView
        {
            get
            {
                return treeView;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TreeViewMultiSelect"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selection of items with different parent
        /// is allowed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if different parents can be selected; otherwise, <c>false</c>.
        /// </value>
        public bool AllowDifferentParent
        {
            get
            {
                return allowDifferentParent;
            }
            set
            {
                allowDifferentParent = value;
            }
        }

        /// <summary>
        /// Gets the selected nodes collection.
        /// </summary>
        /// <value>The selected nodes.</value>
        public ReadOnlyCollection<TreeNode> SelectedNodes
        {
            get
            {
                // The wrapper is over the live list and shows later changes.
                return new ReadOnlyCollection<TreeNode>(selectedNodes);
            }
        }

        /// <summary>
        /// Gets the selected tags.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public List<T> GetSelectedTags<T>()
        {
            var result = new List<T>(selectedNodes.Count);
            foreach (TreeNode node in selectedNodes)
            {
                object tag;
                var customTreeNode = node as CustomTreeNode;
                // A CustomTreeNode's Object wins over Tag even when it is not a T; entries not of
                // type T are skipped, so the result can be shorter than the selection.
                if (customTreeNode != null && customTreeNode.Object != null)
                {
                    tag = customTreeNode.Object;
                }
                else
                {
                    tag = node.Tag;
                }

                if (tag != null && tag is T)
                {
                    result.Add((T)tag);
                }
            }
            return result;
        }

        /// <summary>
        /// Pairs each matching object with its node; unlike GetSelectedTags, a CustomTreeNode whose
        /// Object is not a T falls back to its Tag.
        /// </summary>
        public List<KeyValuePair<T, TreeNode>> GetSelectedTagsTreeNode<T>()
        {
            var result = new List<KeyValuePair<T, TreeNode>>(selectedNodes.Count);
            foreach (var node in selectedNodes)
            {
                if (node is CustomTreeNode customTreeNode && customTreeNode.Object != null && customTreeNode.Object is T)
                {
                    result.Add(new KeyValuePair<T, TreeNode>((T)customTreeNode.Object, node));
                }
                else if (node.Tag != null && node.Tag is T)
                {
                    result.Add(new KeyValuePair<T, TreeNode>((T)node.Tag, node));
                }
            }
            return result;
        }

        /// <summary>
        /// Attaches the handlers.
        /// </summary>
        private void AttachHandlers()
        {
            TreeView.AfterSelect += TreeView_AfterSelect;
            TreeView.AfterCheck += TreeView_AfterCheck;
            TreeView.Disposed += TreeView_Disposed;
        }

        /// <summary>
        /// Removes the registration of the disposed tree view when it still belongs to this instance.
        /// </summary>
        private void TreeView_Disposed(object sender, EventArgs e)
        {
            if (instances.TryGetValue(treeView, out var current) && current == this)
            {
                instances.Remove(treeView);
            }
        }

        /// <summary>
        /// Gets the instance for the specified tree view.
        /// </summary>
        /// <param name="treeView">The tree view.</param>
        /// <returns></returns>
        public static TreeViewMultiSelect GetInstance(TreeView treeView)
        {
            if (instances.ContainsKey(treeView))
            {
                return instances[treeView];
            }
            return null;
        }

        #region event handler

        /// <summary>
        /// Handles the AfterSelect event of the TreeView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (Enabled == false)
                return;

            // Nodes no longer in a tree are dropped without an event; walking backwards keeps
            // removal from skipping entries.
            for (int i = selectedNodes.Count - 1; i >= 0; i--)
            {
                if (selectedNodes[i].TreeView == null)
                {
                    RemoveSimple(selectedNodes[i]);
                }
            }

            // A node under another parent, with different parents not allowed, replaces the
            // selection through Add whatever keys are held.
            bool? mightAdd = checkParentConstraint(e.Node);
            if (mightAdd == false && AllowDifferentParent == false)
            {
                Add(e.Node);
                return;
            }

            // Only an exact match counts, so Ctrl+Shift acts as a plain click.
            switch (Control.ModifierKeys)
            {
                case Keys.Control:
                    #region ctrl

                    if (treeNodeSettings.ContainsKey(e.Node))
                    {
                        Remove(e.Node);
                    }
                    else
                    {
                        Add(e.Node);
                    }
                    #endregion
                    break;
                case Keys.Shift:
                    #region shift

                    // The last added node is the anchor; with none, the clicked node is simply
                    // added.
                    TreeNode selectedNode = null;
                    if (selectedNodes.Count > 0)
                    {
                        selectedNode = selectedNodes[selectedNodes.Count - 1];
                    }

                    SelectRange(selectedNode, e.Node);

                    #endregion
                    break;
                default:
                    #region single node

                    ClearSimple();
                    AddSimple(e.Node);
                    OnSelectionChanged(EventArgs.Empty);
                    #endregion
                    break;
            }
        }

        /// <summary>
        /// Handles the AfterCheck event of the TreeView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
        private void TreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (enabled == false)
                return;

            if (treeNodeSettings.ContainsKey(e.Node))
            {
                // Setting Checked on the other nodes raises AfterCheck again; the handler is off
                // meanwhile so that does not recurse.
                var oldEnabled = Enabled;
                Enabled = false;
                try
                {
                    var checkedValue = e.Node.Checked;
                    foreach (TreeNode node in selectedNodes)
                    {
                        node.Checked = checkedValue;
                    }
                }
                finally
                {
                    Enabled = oldEnabled;
                }
            }
        }
        #endregion

        #region selection extension

        /// <summary>
        /// Selects the range between two nodes.
        /// </summary>
        /// <param name="baseNode">The base node.</param>
        /// <param name="targetNode">The target node.</param>
        private void SelectRange(TreeNode baseNode, TreeNode targetNode)
        {
            if (baseNode is null)
            {
                Add(targetNode);
                return;
            }

            // A range across parents that is not allowed is ignored without an event.
            if (baseNode.Parent != targetNode.Parent && AllowDifferentParent == false)
            {
                return;
            }

            bool? addNodes = null;
            TreeNode node = baseNode;

            // The direction is found over visible nodes, forward first; a target not reachable
            // either way changes nothing.
            while ((node = node.NextVisibleNode) != null)
            {
                if (node == targetNode)
                {
                    addNodes = true;
                    break;
                }
            }
            if (addNodes is null)
            {
                node = baseNode;
                while ((node = node.PrevVisibleNode) != null)
                {
                    if (node == targetNode)
                    {
                        addNodes = false;
                        break;
                    }
                }
            }

            if (addNodes is not null)
            {
                node = baseNode;
                bool newAddNodes = addNodes == true;
                while (true)
                {
                    node = newAddNodes ? node.NextVisibleNode : node.PrevVisibleNode;
                    if (node == null)
                    {
                        break;
                    }

                    // Nodes of other parents between the ends, e.g. expanded children, are skipped
                    // while the walk goes on.
                    if (allowDifferentParent == false)
                    {
                        if (node.Parent != targetNode.Parent)
                        {
                            continue;
                        }
                    }

                    // The base node is already selected, so the walk starts after it and adds to
                    // the selection; e.g. siblings A to D with A selected, Shift on D adds B, C
                    // and D, making D the next anchor.
                    AddSimple(node);

                    if (node == targetNode)
                    {
                        break;
                    }
                }
                OnSelectionChanged(EventArgs.Empty);
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void Clear()
        {
            ClearSimple();
            treeView.SelectedNode = null;
            OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Clears the nodes without events.
        /// </summary>
        public void ClearSimple()
        {
            // The original look is restored before the saved settings are forgotten.
            foreach (var value in treeNodeSettings.Values)
            {
                value.Selected = false;
            }
            treeNodeSettings.Clear();
            selectedNodes.Clear();
        }

        /// <summary>
        /// Adds the specified tree node to the multiple selection.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <exception cref="System.ArgumentNullException">node is null</exception>
        public void Add(TreeNode node)
        {
            // Adding a node already selected does nothing and raises no event.
            if (treeNodeSettings.ContainsKey(node))
            {
                return;
            }

            bool? constraint = checkParentConstraint(node);

            // A node under another parent, with different parents not allowed, replaces the
            // selection instead of joining it.
            if (constraint is false && AllowDifferentParent == false)
                ClearSimple();

            AddSimple(node);
            OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Adds the range.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        public void AddRange(IList<TreeNode> nodes)
        {
            foreach (var node in nodes)
            {
                bool? constraint = checkParentConstraint(node);
                // Each node is checked against the selection as it grows, so the first node sets
                // the parent when it is empty; others are dropped without notice and the event
                // fires even if none was added.
                if (constraint is true || AllowDifferentParent)
                    AddSimple(node);
            }
            OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Adds the simple.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <exception cref="System.ArgumentNullException">node is null</exception>
        private void AddSimple(TreeNode node)
        {
            if (treeNodeSettings.ContainsKey(node))
            {
                return;
            }
            // The setting captures the original look in its constructor before Selected paints the
            // highlight.
            var setting = new TreeNodeSetting(node) { Selected = true };
            selectedNodes.Add(node);
            treeNodeSettings.Add(node, setting);
        }

        /// <summary>
        /// Removes the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        public void Remove(TreeNode node)
        {
            if (treeNodeSettings.ContainsKey(node))
            {
                treeNodeSettings[node].Selected = false;
                RemoveSimple(node);

                bool oldEnabled = Enabled;
                // Moving TreeView.SelectedNode raises AfterSelect; the handler is off meanwhile so
                // that is not taken as a click.
                Enabled = false;
                try
                {
                    if (selectedNodes.Count > 0)
                    {
                        this.TreeView.SelectedNode = selectedNodes[selectedNodes.Count - 1];
                    }
                    else
                    {
                        this.TreeView.SelectedNode = null;
                    }
                }
                finally
                {
                    Enabled = oldEnabled;
                }
                OnSelectionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Removes the simple.
        /// </summary>
        /// <param name="node">The node.</param>
        private void RemoveSimple(TreeNode node)
        {
            // Does not restore the node's look; used for nodes already gone from the tree and
            // after Remove has restored it.
            if (treeNodeSettings.ContainsKey(node))
            {
                treeNodeSettings.Remove(node);
                selectedNodes.Remove(node);
            }
        }
        #endregion

        #region helper
        /// <summary>
        /// Checks the parent constraint.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        private bool checkParentConstraint(TreeNode treeNode)
        {
            // An empty selection accepts any node; otherwise every selected node must share the
            // node's parent.
            if (selectedNodes.Count > 0)
            {
                foreach (var node in SelectedNodes)
                {
                    if (node.Parent != treeNode.Parent)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion

        #region events
        /// <summary>
        /// Called when [selection changed].
        /// </summary>
        /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnSelectionChanged(EventArgs args)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, args);
            }
        }
        #endregion
    }
}
