using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Profile.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Action = Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action;
using TreeNode = System.Windows.Forms.TreeNode;

namespace Autodesk.Map.IM.Profile
{
    /// <summary>
    /// A feature tree controller that replaces the delete action with one that only removes
    /// features from the tree view and the category lists. Subscribers are told through
    /// FeaturesRemoved.
    /// </summary>
    class ProfileFeatureExplorerController : DefaultFeatureExplorerController
    {
        public ProfileFeatureExplorerController(Document document, FeatureExplorerData data) : 
            base(document, data)
        {
        }

        /// <summary>
        /// Name of the action ProfileFeatureExplorerController.
        /// </summary>
        internal const string RemoveFeatureFromExplorerAction = "TB_PROFILE_ACT_REMOVE_FROM_TREE";

        /// <summary>
        /// Name of the separator ProfileFeatureExplorerController.
        /// </summary>
        internal const string ActionSeparatorBeforeOpenGeneric = "TB_PROFILE_ACT_SEPARATOR_BEFORE_OPEN_GENERIC";

        #region Public methods

        /// <summary>
        /// Overrides this function to add/remove/change the actions this ProfileFeatureExplorerController offers.
        /// </summary>
        /// <returns></returns>
        public override System.Collections.Generic.ICollection<Action> InitActions()
        {
            // The base call fills Actions. Its return value is not used, because the collection is
            // returned only after the delete action is swapped out.
            base.InitActions();

            // Remove action does not work with this controller.
            this.RemoveAction("TB_ACT_DELETE");

            bool attachedToBackBone = true;
            bool enabled = true;
            Action removeAction = new Action(RemoveFeatureFromExplorerAction, "OverlayRemoveFromFeatureExplorer",
                Resources.RemoveFromFeatureExplorerActionCaption,
                Resources.RemoveFromFeatureExplorerActionTooltip,
                attachedToBackBone,
                enabled,
                true);
            // Both handlers are attached before the action is added, so it reacts from its first
            // selection change.
            removeAction.Execute += new EventHandler<SelectionEventArgs>(RemoveActionExecuted);
            removeAction.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(RemoveActionAdaptActionToSelection);
            this.AddAction(removeAction);            

            return this.Actions;
        }

        /// <summary>
        /// Removes the feature with the specified FID from the tree and its FeatureContainer node.
        /// </summary>
        /// <param name="fid">The FID of the Feature to remove.</param>
        public void RemoveFeature(long fid)
        {
            // A null parent starts the search at the root nodes. Only the first match in
            // depth-first order is removed.
            TreeNode node = this.GetNodeFromFeatureID(null, fid);
            if(node != null)
            {
                FeatureList removeList = new FeatureList(node.Tag as Feature);
                this.RemoveFeatureFromTree(node, removeList);
            }
        }

        /// <summary>
        /// Gets the TreeNode representing the Feature with the given FID.
        /// </summary>
        /// <remarks>The method is called recursively: To start the search pass null as parent.</remarks>
        /// <param name="parent">Pass null at first call. Each subsequent call may have a child node of parent as parameter.</param>
        /// <param name="fid">The FID of the Feature for which to get the TreeNode.</param>
        /// <returns>The TreeNode containing the given Feature or null if not found.</returns>
        private TreeNode GetNodeFromFeatureID(TreeNode parent, long fid)
        {
            TreeNodeCollection nodes = null;
            if (parent == null)
            {
                nodes = this.TreeView.Nodes;
            }
            else
            {
                nodes = parent.Nodes;
            }
            TreeNode result = null;

            // Each node is checked before its descendants, and the loop stops at the first hit. A
            // feature that appears under several nodes is therefore found only in its first
            // occurrence.
            foreach (TreeNode node in nodes)
            {
                if (node.Tag is Feature)
                {
                    Feature feature = node.Tag as Feature;
                    if (feature.FID == fid)
                    {
                        result = node;
                        break;
                    }
                }
                if (null == result && node.Nodes.Count > 0)
                {
                    result = GetNodeFromFeatureID(node, fid);
                }
                if (null != result)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Removes the given Feature from the tree, the tree nodes and from the FeatureContainers in our Datasourcecollection.
        /// </summary>
        /// <param name="selection">The TreeNode that was selected when Feature was removed.</param>
        /// <param name="featuresToRemove">The FeatureList to remove.</param>
        private void RemoveFeatureFromTree(TreeNode selection, FeatureList featuresToRemove)
        {
            // Clear FeatureContainer in categories.
            foreach (Category category in Data.CategoryList)
            {
                // Kept containers are gathered first and then written back, so the list is never
                // changed while it is being enumerated. Their order is kept.
                List<FeatureContainer> result = new List<FeatureContainer>();
                foreach (FeatureContainer featureContainer in category.FeatureList)
                {
                    if (!featuresToRemove.Contains(featureContainer.Feature.FID))
                    {
                        result.Add(featureContainer);
                    }
                }
                category.FeatureList.Clear();
                foreach (FeatureContainer resultFeatureContainer in result)
                {
                    category.FeatureList.Add(resultFeatureContainer);
                }
            }

            // Fire event before removing elements from tree.
            this.OnFeaturesRemoved(new FeaturesRemovedEventArgs(selection, this, featuresToRemove));

            // A null tag marks the root selection. Each top-level node loses its children but
            // stays in the tree.
            if (selection.Tag == null)
            {
                // Root nodes are selected: Clear all.
                foreach (TreeNode node in selection.Nodes)
                {
                    node.Nodes.Clear();
                }
            }
            else
            {
                // For a category, its feature nodes are cleared. The category node itself is
                // removed only when its parent carries a tag, so top-level categories stay, empty.
                if (selection.Tag is Category)
                {
                    // Custom group are selected: Clear the selection group.
                    selection.Nodes.Clear();

                    // Check if this category has to be removed from tree.
                    if (selection.Parent.Tag != null)
                    {
                        selection.Remove();
                    }
                }
                else
                {
                    // The parent is read first because a node has no parent once it is removed.
                    TreeNode parent = selection.Parent;

                    selection.Remove();


                    // A category left with no features is dropped as well, again unless it sits
                    // directly under a root node.
                    if (this.GetFeaturesForTreeNode(parent, true).Count == 0)
                    {
                        // Category is no longer needed. Remove it from tree.
                        if (parent.Parent.Tag != null)
                        {
                            parent.Remove();
                        }
                    }
                }
            }
            // Counts are refreshed only after all nodes are gone, so they match the final tree.
            foreach (TreeNode node in this.TreeView.Nodes)
            {
                this.UpdateFeatureCount(node);
            }

            // The selected node may have been removed, so every action re-evaluates whether it is
            // enabled.
            foreach (Action action in this.Actions)
            {
                action.OnAdaptActionToSelection(new SelectionEventArgs(this.TreeView.SelectedNode, this));
            }
        }

        #endregion Public methods

        #region Event methods

        /// <summary>
        /// Fired when a Remove event is fired. Start removal process: Gets the features to remove and calls RemoveFeatureFromTree if interaction is confirmed.
        /// </summary>
        /// <param name="sender">The Remove action.</param>
        /// <param name="e">Contains the TreeNode from which the features are to be removed.</param>
        private void RemoveActionExecuted(object sender, SelectionEventArgs e)
        {
            if (e != null)
            {
                TreeNode selection = e.TreeNode as TreeNode;
                // An empty list means there is nothing to remove, and no confirmation is shown.
                FeatureList removeList = this.GetFeaturesForTreeNode(selection, false);
                if (removeList.Count > 0)
                {
                    // Nothing changes unless the user confirms.
                    if (ConfirmDelete(selection, Resources.RemoveFeaturesDialogCaption, Resources.RemoveFeaturesMessage))
                    {
                        this.RemoveFeatureFromTree(selection, removeList);
                    }
                }
            }
        }

        /// <summary>
        /// Fired when an AdaptActionToSelection event is fired. Makes the action clickable if selection exists.
        /// </summary>
        /// <param name="sender">The Remove action.</param>
        /// <param name="e">The SelectionEventArgs containing the selection.</param>
        private void RemoveActionAdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            AdaptActionToSelection(sender as Action, e.TreeNode, false);
        }

        /// <summary>
        /// Occurs before removed features are taken out of the tree.
        /// </summary>
        public event EventHandler<FeaturesRemovedEventArgs> FeaturesRemoved;

        /// <summary>
        /// Carries the removed features together with the node that was selected when the removal
        /// started.
        /// </summary>
        public class FeaturesRemovedEventArgs : SelectionEventArgs
        {
            private FeatureList features = null;
            public FeatureList Features
            {
                get
                {
                    return features;
                }
            }

            /// <summary>
            /// Takes the node and controller from an existing selection.
            /// </summary>
            public FeaturesRemovedEventArgs(SelectionEventArgs selection, FeatureList features)
                : base(selection.TreeNode as TreeNode, selection.Controller)
            {
                this.features = features;
            }

            public FeaturesRemovedEventArgs(TreeNode treeNode, AbstractFeatureExplorerController controller, FeatureList features)
                : base(treeNode, controller)
            {
                this.features = features;
            }
        }

        /// <summary>
        /// Raised synchronously, after the category lists are purged but while the tree nodes are
        /// still in place. With no subscribers nothing happens.
        /// </summary>
        private void OnFeaturesRemoved(FeaturesRemovedEventArgs args)
        {
            if (FeaturesRemoved != null)
            {
                this.FeaturesRemoved(this, args);
            }
        }
        #endregion Event methods

    }
}
