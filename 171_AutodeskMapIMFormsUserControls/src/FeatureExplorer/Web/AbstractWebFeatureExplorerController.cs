#region

using System.Globalization;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.Graphic;

#endregion

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web
{
    public abstract class AbstractWebFeatureExplorerController : AbstractFeatureExplorerController
    {
        private TreeView _treeView;
        private Menu _treeViewContextMenu;

        #region Constructors

        /// <summary>
        /// If no settings constructor is supplied (or the supplied settings constructor contains no
        /// controller setting), the system default setting (<see cref="Settings.Keys"/>) is used
        /// "settingsZoomOnClick".
        /// </summary>
        /// <param name="document">The document for which this FeatureExplorer is created.</param>
        /// <param name="settingsThema">The base key for all existing ControlSettings.</param>
        /// <param name="settingsKeyZoomOnClick">The key which stores the setting to perform zoom on click.</param>
        protected AbstractWebFeatureExplorerController(Document document, string settingsThema, string settingsKeyZoomOnClick)
            : base(document, settingsThema, settingsKeyZoomOnClick)
        {
            InitDefaultActions();
        }

        #endregion

        #region Eventhandlers

        public event EventHandler<EventArgs> TreeViewSet;

        protected event ConfirmedEventHandler DeleteConfirmedHandler;

        #endregion

        #region Public

        protected abstract TreeNode RootNode { get; }

        /// <summary>
        /// Allows to assign the actions to the itemspecific events.
        /// </summary>
        public TreeView TreeView
        {
            get { return _treeView; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                _treeView = value;
                if (TreeViewSet != null)
                {
                    TreeViewSet(this, new EventArgs());
                }
            }
        }

        public Menu TreeViewContextMenu
        {
            get { return _treeViewContextMenu; }
            set { _treeViewContextMenu = value; }
        }

        /// <summary>
        /// Manually triggers a repaint of the treeView. Be carefull when to use this method, because
        /// it might result in an deadlock situation (due to the repaint-call).
        /// </summary>
        public void RefreshTreeView()
        {
            if (TreeView != null)
            {
                TreeView.Refresh();
            }
        }

        /// <summary>
        /// Updates the node specified by <paramref name="treeNode" />. The treenode might have been
        /// detached from the treeview again. Also sub treenodes will be updated recursively.
        /// <seealso cref="AbstractFeatureExplorerController.UpdateFeatureCount(TreeNode)"/>
        /// </summary>
        /// <param name="treeNode">The node to update.</param>
        /// <returns>The featurecount of the node</returns>
        public override int UpdateFeatureCount(object treeNode)
        {
            return UpdateFeatureCount(treeNode as TreeNode);
        }

        public override void RemoveTreeNode(object treeNode)
        {
            RemoveTreeNode(treeNode as TreeNode);
        }

        /// <summary>
        /// Removes the given treenode from its tree, an empty branch it belongs to. Also will update the display name of the nodes.
        /// Will just clear the subnodes, if <paramref name="treeNode"/> equals <see cref="RootNode"/>
        /// </summary>
        /// <param name="treeNode">The treenode to remove.</param>
        public virtual void RemoveTreeNode(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }
            // The root itself is never removed; only its children are cleared, so the tree keeps
            // one anchor node.
            if (treeNode.Equals(RootNode))
            {
                treeNode.Nodes.RemoveAll();
                return;
            }

            TreeNode parentNode = treeNode.ParentNode;
            TreeNode childNode = treeNode;
            // Assumes a non-root node always has a parent; a detached node would fail here.
            parentNode.Nodes.Remove(childNode);
            // Walks upward removing each ancestor left empty by the previous removal, stopping at
            // the root. A category holding one feature class with one feature loses all three
            // levels in one call.
            while (parentNode.Nodes.Count == 0 && (!parentNode.Equals(RootNode)))
            {
                childNode = parentNode;
                parentNode = childNode.ParentNode;
                parentNode.Nodes.Remove(childNode);
            }
            //update the names
            foreach (TreeNode child in RootNode.Nodes)
            {
                UpdateFeatureCount(child);
            }
        }

        /// <seealso cref="AbstractFeatureExplorerController.NodeSelected(object)"/>
        /// <param name="treeNode"></param>
        public virtual void NodeSelected(TreeNode treeNode)
        {
            if (ZoomOnClick)
            {
                Action zoomAction = GetAction(ZoomToAction);
                if (zoomAction != null && zoomAction.Allowed && zoomAction.Enabled)
                {
                    SelectionEventArgs args = new SelectionEventArgs(treeNode, this);
                    zoomAction.OnExecute(args);
                }
            }
        }

        /// <summary>
        /// Opens the <see cref="WebDeleteConfirmDialog"/>.
        /// </summary>
        /// <param name="treeNode"><see cref="TreeNode"/> to for deletion confirmation.</param>
        protected virtual void ConfirmDelete(TreeNode treeNode)
        {
            ConfirmDelete(treeNode, null, null);
        }

        public virtual void ConfirmDelete(TreeNode treeNode, string title, string question)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }
            // The dialog gets copies, so it can show and recount the selection without altering
            // the live tree.
            TreeNode subtree = CloneSubtree(treeNode);
            // The copied chain of ancestors stops below the root, so the dialog shows the category
            // and feature class context but not the root text.
            TreeNode supertree = CloneSupertree(treeNode, RootNode);
            if (supertree != null)
            {
                supertree.Nodes.Add(subtree);
                // CloneSupertree returns the nearest ancestor copy; climbing to its top gives the
                // dialog the whole chain.
                while (supertree.ParentNode != null)
                {
                    supertree = supertree.ParentNode;
                }
            }
            else
            {
                supertree = subtree;
            }
            // Recounts the copy so group captions in the dialog reflect only the nodes being
            // deleted.
            UpdateFeatureCount(supertree);
            WebDeleteConfirmDialog dialog = null;
            // For the root there is no supertree, and the dialog receives its children as a
            // collection instead of the root node itself.
            if (treeNode.Equals(RootNode))
            {
                dialog = new WebDeleteConfirmDialog(Document, supertree.Nodes);
            }
            else
            {
                dialog = new WebDeleteConfirmDialog(Document, supertree);
            }
            // The original node is kept on the dialog so the confirmed handler can remove it from
            // the live tree afterwards.
            dialog.Tag = treeNode;
            if (!String.IsNullOrEmpty(title))
            {
                dialog.Text = title;
            }
            if (!String.IsNullOrEmpty(question))
            {
                dialog.Question = question;
            }
            // The handler is attached per dialog; whoever added to DeleteConfirmedHandler is
            // responsible for removing it once it fires.
            dialog.Confirmed += DeleteConfirmedHandler;
            dialog.Show();
        }

        /// <summary>
        /// Updates the node specified by <paramref name="treeNode" />. Also sub treenodes will be
        /// updated recursively. The treenode might be a leaf-treenode. In this case nothing will be
        /// changed and 1 Will be returned. Only list-nodes will be updated.
        /// </summary>
        /// <param name="treeNode">The node to update.</param>
        /// <returns>The featurecount of the node</returns>
        public virtual int UpdateFeatureCount(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            // Only feature leaves add to the count; group nodes contribute the sum of their
            // children. A feature class node with three feature leaves returns 3 and gets 3 in its
            // caption.
            int count = 0;

            //update subnodes and count features
            foreach (TreeNode child in treeNode.Nodes)
            {
                count += UpdateFeatureCount(child);
            }

            //update this node
            //look what kind of node this is:
            FeatureContainer container = treeNode.Tag as FeatureContainer;
            FeatureClass featureClass = treeNode.Tag as FeatureClass;
            Category category = treeNode.Tag as Category;
            // A leaf counts as one whatever it holds below it; nodes with other tags keep their
            // text and just pass the count up.
            if (container != null)
            {
                count = 1;
            }
            else if (featureClass != null)
            {
                treeNode.Text = String.Format(CultureInfo.CurrentCulture,
                                              Properties.Resources.TreeNodeFeatureClassFormat, featureClass.Caption,
                                              count);
            }
            else if (category != null)
            {
                treeNode.Text = String.Format(CultureInfo.CurrentCulture,
                                              Properties.Resources.TreeNodeCategoryFormat, category.Caption, count);
            }
            return count;
        }

        public virtual void PerformDoubleClick(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                return;
            }
            if (OpenGenericDialogOnDoubleClick)
            {
                Action openGenericAction = GetAction(OpenGenericAction);
                if (openGenericAction != null)
                {
                    SelectionEventArgs args = new SelectionEventArgs(treeNode, this);
                    openGenericAction.OnExecute(args);
                }
            }
        }

        protected virtual void AssignContextMenu()
        {
            if (RootNode == null)
            {
                return;
            }
            // Rebuilding menus may change the selection, so the previous selection is restored
            // afterwards.
            TreeNode lastSelected = TreeView.SelectedNode;
            AssignContextMenu(RootNode);
            TreeView.SelectedNode = lastSelected;
        }

        /// <summary>
        /// Clones the given <paramref name="subtree" />. All nodes of the returned tree have a deep
        /// copy of the tag-object and the text-string.
        /// </summary>
        /// <param name="subtree">The root node to clone.</param>
        /// <returns>The rootnode to the clone of the tree.</returns>
        protected TreeNode CloneSubtree(TreeNode subtree)
        {
            if (subtree == null)
            {
                throw new ArgumentNullException("subtree");
            }

            // Tag and Text are assigned by reference, not copied; both trees share the same tag
            // objects.
            TreeNode resultTree = new TreeNode();
            resultTree.Tag = subtree.Tag;
            resultTree.Text = subtree.Text;

            foreach (TreeNode child in subtree.Nodes)
            {
                resultTree.Nodes.Add(CloneSubtree(child));
            }
            return resultTree;
        }

        /// <summary>
        /// Clones the given <paramref name="treeNode" />. All nodes of the returned tree have a deep
        /// copy of the tag-object and the text-string.
        /// </summary>
        /// <param name="treeNode">The node which path to the root in the given tree should be cloned.</param>
        /// <param name="exclusionNode">
        /// The node where the cloning should be interrupt, nodes below this ones will be ignored. 
        /// May be null.
        /// </param>
        /// <returns>
        /// The supertree of the <paramref name="treeNode" />. The cloned node is not part of this tree. 
        /// May be null, if there is not fitting supertree of the cloned node, 
        /// or the nearest node to the root is the <paramref name="exclusionNode"/>
        /// </returns>
        protected TreeNode CloneSupertree(TreeNode treeNode, TreeNode exclusionNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }

            TreeNode parent = treeNode.ParentNode;
            // Stops at a node without a tag or at the exclusion node, so the root, whose tag is
            // unset, never appears in the copy.
            if (parent != null && parent.Tag != null && (exclusionNode == null || !parent.Equals(exclusionNode)))
            {
                TreeNode resultTree = new TreeNode();
                resultTree.Text = parent.Text;
                resultTree.Tag = parent.Tag;
                TreeNode supertree = CloneSupertree(parent, exclusionNode);
                // Links this copy under its cloned ancestor but returns the copy itself, the
                // lowest ancestor, which the caller climbs from.
                if (supertree != null)
                {
                    supertree.Nodes.Add(resultTree);
                }
                return resultTree;
            }
            return null;
        }

        protected void AssignContextMenu(TreeNode node)
        {
            SelectionEventArgs selection = new SelectionEventArgs(node, this);
            Menu menu = new Menu();

            // Each node gets its own menu because actions adapt enabled state to that node's
            // selection.
            foreach (MenuItem menuItem in TreeViewContextMenu.MenuItems)
            {
                Action action = menuItem.Tag as Action;
                // Separators are added unconditionally; stray ones are pruned afterward.
                if (action is ActionSeparator)
                {
                    menu.MenuItems.Add(menuItem);
                }
                else
                {
                    if (action.Allowed)
                    {
                        action.OnAdaptActionToSelection(selection);
                    }

                    // A handler may cancel an item for this node, in which case it is left out of
                    // the node's menu.
                    MenuItemCancelEventArgs menuOpeningArgs = new MenuItemCancelEventArgs(node);
                    action.OnMenuItemOpening(menuOpeningArgs);
                    if (menuOpeningArgs.Cancel)
                    {
                        continue;
                    }

                    // The template item is cloned so per-node enabled state does not leak into the
                    // shared template menu.
                    MenuItem item = menuItem.Clone();
                    item.Enabled = action.Enabled;
                    menu.MenuItems.Add(item);
                }

                node.ContextMenu = menu;

                RemoveDuplicatedSeparatorsFromContextMenu(node);
            }

            foreach (TreeNode child in node.Nodes)
            {
                AssignContextMenu(child);
            }
        }

        private void RemoveDuplicatedSeparatorsFromContextMenu(TreeNode node)
        {
            Menu cleanedMenu = new Menu();
            int index = 0;
            MenuItem previousMenuItem = null;
            foreach (MenuItem menuItem in node.ContextMenu.MenuItems)
            {
                index++;
                // A separator is kept only after a non-separator and not in last place, so
                // leading, doubled and trailing separators drop out. For "-", A, "-", "-", B, "-"
                // the result is A, "-", B.
                if (menuItem.Text != "-" || (previousMenuItem != null && previousMenuItem.Text != "-" && index != node.ContextMenu.MenuItems.Count))
                {
                    cleanedMenu.MenuItems.Add(menuItem);
                    previousMenuItem = menuItem;
                }
            }
            node.ContextMenu = cleanedMenu;
        }

        #endregion

        #region Private

        private void InitDefaultActions()
        {
            // Replaces any actions set by the base constructor with the fixed default list;
            // InitActions in subclasses relies on these ids.
            Actions.Clear();
            Action action = new Action(OpenGenericAction, "Attributes.gif", Properties.Resources.ShowForm,
                                       Properties.Resources.OpenTheGenericDialog, true, true, true);
            Actions.Add(action);
            Actions.Add(new ActionSeparator(OpenGenericActionSeparator));
            action = new Action(HighlightAction, "HighlightFeature.gif", Properties.Resources.Highlight,
                                Properties.Resources.HighlightTheSelectedFeature, true, true, true);
            Actions.Add(action);
            action = new Action(UnhighlightAction, "UnHighlightAll.gif", Properties.Resources.Unhighlight,
                                Properties.Resources.UnhiglightAllFeatures, true, true, true);
            Actions.Add(action);
            action = new Action(ZoomToAction, "ZoomInSelected.gif", Properties.Resources.ZoomTo,
                                Properties.Resources.ZoomToTheSelectedFeature, true, true, true);
            Actions.Add(action);
            Actions.Add(new ActionSeparator(DeleteActionSeparator));
            action = new Action(DeleteAction, "DeleteFeature.gif", Properties.Resources.Delete,
                                Properties.Resources.DeleteTheSelectedFeature, true, true, true);
            Actions.Add(action);
        }

        #endregion
    }
}
