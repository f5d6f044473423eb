#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.LogicalTopology;
using Attribute = Autodesk.Map.IM.Data.Attribute;

#endregion

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web
{
    /// <summary>
    /// This exemplary Controller shows all actions available by default. The actions are implemented in another way than
    /// in the default implementation (the behavior is roughly the same of course).
    /// </summary>
    public class DefaultWebFeatureExplorerController : AbstractWebFeatureExplorerController
    {
        private FeatureExplorerData _data;
        private TreeNode _rootNode;

        public DefaultWebFeatureExplorerController(Document document, FeatureExplorerData data)
            : this(document, data, null, null)
        {
        }

        public DefaultWebFeatureExplorerController(Document document, FeatureExplorerData data, string settingsThema,
                                                   string settingsKeyZoomOnClick)
            : base(document, settingsThema, settingsKeyZoomOnClick)
        {
            _data = data;
        }

        public FeatureExplorerData Data
        {
            get { return _data; }
        }

        protected override TreeNode RootNode
        {
            get { return _rootNode; }
        }

        public override ICollection<Action> InitActions()
        {
            ICollection<Action> result = Actions;

            foreach (Action action in Actions)
            {
                if (action.Id.Equals(OpenGenericAction))
                {
                    action.Execute += openGenericAction_Execute;
                    action.AdaptActionToSelection += openGenericAction_AdaptActionToSelection;
                }
                else if (action.Id.Equals(HighlightAction))
                {
                    action.Execute += highlightAction_Execute;
                    action.AdaptActionToSelection += highlightAction_AdaptActionToSelection;
                }
                else if (action.Id.Equals(UnhighlightAction))
                {
                    action.Execute += unhighlightAction_Execute;
                    action.AdaptActionToSelection += unhighlightAction_AdaptActionToSelection;
                }
                else if (action.Id.Equals(ZoomToAction))
                {
                    action.Execute += zoomToAction_Execute;
                    action.AdaptActionToSelection += zoomToAction_AdaptActionToSelection;
                }
                else if (action.Id.Equals(DeleteAction))
                {
                    action.Execute += deleteAction_Execute;
                    action.AdaptActionToSelection += deleteAction_AdaptActionToSelection;
                }
            }

            return result;
        }

        public override void InitTree()
        {
            if (TreeView == null)
            {
                throw new InvalidOperationException();
            }

            TreeNode result = null;
            try
            {
                TreeView.Nodes.Clear();
                TreeView.ShowPictures = false;
                _rootNode = null;
                // With categories shown, a separate root node is created and each category becomes
                // a child; otherwise the feature class map itself becomes the root.
                if (Data.ShowCategories)
                {
                    result = new TreeNode();
                    result.Text = Data.RootNodeText;
                }

                MultiHashMap<FeatureClass, FeatureContainer, List<FeatureContainer>> fClassIdToFeature = new MultiHashMap
                    <FeatureClass, FeatureContainer, List<FeatureContainer>>(
                    0, EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
                    ContainerManipulators.ListManipulator<FeatureContainer>.Instance, FeatureContainerComparer.Default);

                foreach (Category category in Data.CategoryList)
                {
                    foreach (FeatureContainer container in category.FeatureList)
                    {
                        // Feature classes repeated across categories are merged into one group,
                        // since containers are keyed by their feature class.
                        fClassIdToFeature.PutValue(container.FeatureClass, container);
                    }

                    if (Data.ShowCategories)
                    {
                        int count = 0;
                        TreeNode categoryTreeNode = ConvertFClassMapToTreeNode(fClassIdToFeature, ref count);
                        categoryTreeNode.Text = String.Format(CultureInfo.CurrentCulture,
                                                              Properties.Resources.TreeNodeCategoryFormat, category.Caption,
                                                              count);
                        categoryTreeNode.Tag = category;
                        result.Nodes.Add(categoryTreeNode);
                        // The map is emptied per category so each category node holds only its own
                        // features; without categories it accumulates across all of them.
                        fClassIdToFeature.Clear();
                    }
                }

                if (!Data.ShowCategories)
                {
                    int count = 0;
                    result = ConvertFClassMapToTreeNode(fClassIdToFeature, ref count);
                    result.Text = Data.RootNodeText;
                    fClassIdToFeature.Clear();
                }

                // If no exception occurred, result is set here on both paths.
                result.Expanded = true;
                _rootNode = result;
                TreeView.Nodes.Add(_rootNode);
            }
            finally
            {
                // These steps run even if building failed, so the view, menus and action states
                // stay consistent with whatever the tree holds.
                RefreshTreeView();
                AssignContextMenu();
                AssignNodeClickable(result);

                //When SelectedNode was not set, the behavior hasnt been optimal developing FeatureExplorerDemo.
                if (TreeView.SelectedNode == null)
                {
                    TreeView.SelectedNode = _rootNode;
                }

                //Update the enabled-status of all actions to the new treeview-selection.
                foreach (Action action in Actions)
                {
                    // Actions are adapted once to the final selection so their enabled state
                    // matches it before the user clicks.
                    action.OnAdaptActionToSelection(new SelectionEventArgs(TreeView.SelectedNode, this));
                }
            }
        }

        private void AssignNodeClickable(TreeNode node)
        {
            node.Clickable = true;
            foreach (TreeNode subnode in node.Nodes)
            {
                AssignNodeClickable(subnode);
            }
        }
        #region Eventhandler

        private void openGenericAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            AdaptOpenGenericDialog(sender, e);
        }

        private void highlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            AdaptHighlight(sender, e);
        }

        private void unhighlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            AdaptUnhighlight(sender, e);
        }

        private void zoomToAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            AdaptZoomTo(sender, e);
        }

        private void deleteAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            AdaptDelete(sender, e);
        }

        private void openGenericAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode != null)
            {
                OpenGenericDialog(treeNode);
            }
        }

        private void highlightAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode != null)
            {
                Highlight(treeNode);
            }
        }

        private void unhighlightAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode != null)
            {
                Unhighlight(treeNode);
            }
        }

        private void zoomToAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode != null)
            {
                ZoomTo(treeNode);
            }
        }

        private void deleteAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode treeNode = e.TreeNode as TreeNode;
            // An empty tree has nothing to delete, so the confirm dialog is not opened.
            if (RootNode.Nodes.Count > 0 && treeNode != null)
            {
                Delete(treeNode);
            }
        }

        private void DefaultWebFeatureExplorerController_DeleteConfirmedHandler(object sender, ConfirmedEventArgs e)
        {
            //Remove the event-handler, because this one is only for the current feature-selection. 
            //If we don't remove it, the feature-selection would be deleted several times
            DeleteConfirmedHandler -= DefaultWebFeatureExplorerController_DeleteConfirmedHandler;
            //Get the dialog from which the event appears
            WebDeleteConfirmDialog dialog = sender as WebDeleteConfirmDialog;

            if (e.Result == DialogResult.OK && dialog != null)
            {
                // Deletion uses the dialog's own controller tree, which may hold a different
                // selection than the node originally chosen.
                DeleteFeatures(dialog.DeleteController, dialog.Tag as TreeNode);
                // Deleted features may still be highlighted, so all highlighting is cleared.
                Document.Map.UnhighlightFeatures();
                Control root = TreeView;
                // The script is addressed to the outermost control, identified by its Guid.
                while (root.Parent != null)
                    root = root.Parent;
                StringBuilder msg = new StringBuilder();
                msg.AppendFormat("var __window{0}__ = window.open('', 'w{0}');",root.Guid).AppendLine();
                msg.AppendFormat("__window{0}__.Fire('');", root.Guid);
                TreeView.Application.Web.AddJavaScriptCode(msg.ToString());
            }
        }
        #endregion

        #region Protected

        protected virtual void AdaptOpenGenericDialog(object sender, SelectionEventArgs e)
        {
            AdaptActionToSelection(sender as Action, e.TreeNode, false);
        }

        protected virtual void AdaptHighlight(object sender, SelectionEventArgs e)
        {
            Action action = sender as Action;
            //first we just adapt enable and allow 
            AdaptActionToSelection(action, e.TreeNode, true);
            TreeNode treeNode = e.TreeNode as TreeNode;

            // The icon switches to the multiple-feature image when the node covers more than one
            // geometry feature.
            action.ImagePath = treeNode == null
                                   ? "HighlightFeature"
                                   : GetFeaturesForTreeNode(treeNode, true).Count > 1 ? "HighlightAll" : "HighlightFeature";
        }

        protected virtual void AdaptUnhighlight(object sender, SelectionEventArgs e)
        {
            Action action = sender as Action;
            // Unhighlight always applies to the whole map, so it is enabled regardless of
            // selection.
            action.Enabled = true;
        }

        protected virtual void AdaptZoomTo(object sender, SelectionEventArgs e)
        {
            AdaptActionToSelection(sender as Action, e.TreeNode, true);
        }

        protected virtual void AdaptDelete(object sender, SelectionEventArgs e)
        {
            AdaptActionToSelection(sender as Action, e.TreeNode, false);
        }

        protected virtual void OpenGenericDialog(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }
            // Features not yet loaded are skipped, so the dialog opens only if at least one is
            // loaded.
            FeatureList list = GetFeaturesForTreeNode(treeNode, false);
            if (list.Count == 0)
            {
                return;
            }
            Document.OpenDialog(list);
        }

        protected virtual void Highlight(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }
            if (!CheckConnectedToMap())
            {
                return;
            }
            FeatureList list = GetFeaturesForTreeNode(treeNode, true);
            if (list.Count > 0)
            {
                Document.Map.HighlightFeatures(list, Autodesk.Map.IM.Map.MapLogic.HighlightModes.Highlight, true);
            }
        }

        protected virtual void Unhighlight(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }
            if (!CheckConnectedToMap())
            {
                return;
            }
            Document.Map.UnhighlightFeatures();
        }

        protected virtual void ZoomTo(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }
            if (!CheckConnectedToMap())
            {
                return;
            }
            FeatureList list = GetFeaturesForTreeNode(treeNode, true);
            if (list.Count > 0)
            {
                // The box grows to enclose every feature's bounds, and the view zooms to its
                // corners.
                Graphic.BoundingCube boundingCube = new Graphic.BoundingCube();
                foreach (Feature feature in list)
                {
                    boundingCube.UpdateBounds(feature.Geometry.Bounds);
                }
                Document.Map.ZoomGoTo(new Graphic.Point(boundingCube.MinX, boundingCube.MinY), new Graphic.Point(boundingCube.MaxX, boundingCube.MaxY));
            }

        }

        protected virtual void Delete(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }
            // The handler is attached before the dialog opens, and removes itself when it runs.
            DeleteConfirmedHandler += DefaultWebFeatureExplorerController_DeleteConfirmedHandler;
            ConfirmDelete(treeNode);
        }

        protected virtual TreeNode ConvertFClassMapToTreeNode(
            MultiHashMap<FeatureClass, FeatureContainer, List<FeatureContainer>> fClassIdToFeature, ref int count)
        {
            TreeNode rootTreeNode = new TreeNode();

            foreach (FeatureClass fClass in fClassIdToFeature.Keys)
            {
                TreeNode fClassTreeNode = new TreeNode();
                fClassTreeNode.Tag = fClass;

                foreach (FeatureContainer featureContainer in fClassIdToFeature[fClass])
                {
                    string caption = null;
                    // Caption order: description pattern from the named attribute, then the
                    // container's caption, optionally with FID, then the feature's default string.
                    long fid = featureContainer.FID;

                    //Try to create description from pattern specified in FeatureContainer
                    if (featureContainer.DescriptionAttrName != null)
                    {
                        Feature feature = featureContainer.Feature;
                        // A missing or null description attribute falls through to the next
                        // caption source.
                        Attribute tempAttribute = feature.Attributes[featureContainer.DescriptionAttrName];
                        if (tempAttribute != null && !tempAttribute.IsDBNull)
                        {
                            string format =
                                String.Format(Properties.Resources.TreeNodeFeatureDescriptionFormat,
                                              "{" + feature.Attributes.PrimaryKey.Name + "}", "{" + tempAttribute.Name + "}");
                            feature.GetStringForUser(format, out caption);
                        }
                    }
                    if (caption == null)
                    {
                        //Try to create description from user specified caption (in FeatureContainer)
                        if (!String.IsNullOrEmpty(featureContainer.Caption))
                        {
                            if (featureContainer.IncludeFidWithCaption)
                            {
                                // With caption "Pipe" and FID 42 this gives "Pipe - 42".
                                caption = featureContainer.Caption + " - " + featureContainer.FID;
                            }
                            else
                            {
                                caption = featureContainer.Caption;
                            }
                        }
                    }
                    if (caption == null)
                    {
                        //Last is default description -> just the primary key value.
                        caption = featureContainer.Feature.GetStringForUser();
                    }
                    TreeNode featureContainerTreeNode = new TreeNode();
                    featureContainerTreeNode.Tag = featureContainer;
                    featureContainerTreeNode.Text = caption;
                    fClassTreeNode.Nodes.Add(featureContainerTreeNode);
                }

                fClassTreeNode.Text = String.Format(CultureInfo.CurrentCulture,
                                                    Properties.Resources.TreeNodeFeatureClassFormat, fClass.Caption,
                                                    fClassTreeNode.Nodes.Count);
                // Accumulates leaf counts across all feature classes so the caller can label the
                // category.
                count += fClassTreeNode.Nodes.Count;

                rootTreeNode.Nodes.Add(fClassTreeNode);
            }
            return rootTreeNode;
        }

        /// <summary>
        /// Sets the enable and allowed property of the given <paramref name="action" /> according to the given
        /// <paramref name="treeNode" />. The state of the action is: enabled is true, if there is a selection and allowed ist set
        /// true, if there is a selection and the selected theme is a attribute-display (depending on
        /// <paramref name="geometryFeatures" />) or if there is a selection and a geometry-display, or no selection at all,
        /// without any restriction. 
        /// </summary>
        /// <param name="action">
        /// The action to gui-set. It should be one of the generic actions. The decision what should
        /// happen only depends on the generic action
        /// </param>
        /// <param name="treeNode">
        /// The currentl selected treeNode in the treeView. May be null, which is checked and athe
        /// appropriate action will be taken.
        /// </param>
        /// <param name="geometryFeatures">
        /// True - nodes to geometry features - <br></br>False - otherwise
        /// </param>
        protected virtual void AdaptActionToSelection(Action action, object treeNode, bool geometryFeatures)
        {
            if (treeNode == null)
            {
                action.Enabled = false;
                return;
            }
            TreeNode tNode = treeNode as TreeNode;
            ITbDictionary<FeatureClass, ICollection<long>> idList =
                GetFIDsForTreeNode(tNode, geometryFeatures);
            // Enabled only when at least one matching feature id lies at or below the node.
            if (idList.Count == 0)
            {
                action.Enabled = false;
                return;
            }
            action.Enabled = true;
        }

        /// <summary>
        /// Gets the FeatureClass-Ids and feature-ids of the tree below treeNode. If there are no features
        /// to a FeatureClass we don't return the Ids.
        /// </summary>
        /// <param name="treeNode">A treeNode below which the ids of features shoul be returned. May be null.</param>
        /// <param name="onlyGeometryFeatures">If true only ids of geometry-features will be returned.</param>
        /// <returns>The ids of the desired features.</returns>
        protected virtual ITbDictionary<FeatureClass, ICollection<long>> GetFIDsForTreeNode(TreeNode treeNode,
                                                                                     bool onlyGeometryFeatures)
        {
            MultiHashMap<FeatureClass, long, List<long>> resultList =
                new MultiHashMap<FeatureClass, long, List<long>>(ContainerManipulators.ListManipulator<long>.Instance);
            GetFIDsForTreeNode(treeNode, resultList, onlyGeometryFeatures);
            return resultList;
        }

        /// <summary>
        /// Gets a list of Features for a tree node and its sub-nodes. If there are no features, a
        /// FeatureList with no items will be returned.
        /// </summary>
        /// <param name="treeNode">The tree node. May be null.</param>
        /// <param name="onlyGeometryFeatures">If true only geometry-features will be returned.</param>
        /// <returns>A FeatureList with all the features below the TreeNode.</returns>
        protected virtual FeatureList GetFeaturesForTreeNode(TreeNode treeNode, bool onlyGeometryFeatures)
        {
            return GetFeaturesForTreeNode(treeNode, onlyGeometryFeatures, true);
        }

        /// <summary>
        /// Gets a list of Features for a tree node and its sub-nodes. If there are no features, a
        /// FeatureList with no items will be returned.
        /// </summary>
        /// <param name="treeNode">The tree node. May be null.</param>
        /// <param name="onlyGeometryFeatures">If true only geometry-features will be returned.</param>
        /// <param name="onlyLoadedFeatures">Indicates if only loaded features should be returned.</param>
        /// <returns>A FeatureList with all the features below the TreeNode.</returns>
        protected virtual FeatureList GetFeaturesForTreeNode(TreeNode treeNode, bool onlyGeometryFeatures,
                                                             bool onlyLoadedFeatures)
        {
            FeatureList resultList = new FeatureList();
            GetFeaturesForTreeNode(treeNode, resultList, onlyGeometryFeatures, onlyLoadedFeatures);
            return resultList;
        }

        #endregion

        #region Private

        private void DeleteFeatures(AbstractWebFeatureExplorerController deleteController, TreeNode originalTreeNode)
        {
            //TreeView should contain only one item - the parent node of features
            if (deleteController.TreeView.Nodes.Count != 1)
                return;
            IEnumerator enumerator = deleteController.TreeView.Nodes.GetEnumerator();
            enumerator.MoveNext();
            TreeNode node = enumerator.Current as TreeNode;

            //Get features for TreeNode
            FeatureList list = GetFeaturesForTreeNode(node, false, false);
            foreach (Feature f in list)
            {
                f.FeatureClass.DeleteFeature(f.FID);
            }
            // Without the original node the features are deleted but the tree is left unchanged.
            if(originalTreeNode == null)
                return;
            RemoveTreeNode(originalTreeNode);
            
        }

        private void GetFeaturesForTreeNode(TreeNode treeNode, FeatureList resultList, bool onlyGeometryFeatures,
                                            bool onlyLoadedFeatures)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }
            FeatureContainer container = treeNode.Tag as FeatureContainer;
            if (container != null)
            {
                Feature feature = null;
                // When onlyLoadedFeatures is set, unloaded containers are skipped instead of
                // loading them.
                if (!onlyLoadedFeatures || container.FeatureIsLoaded)
                {
                    feature = container.Feature;
                }

                if (feature != null)
                {
                    if (!onlyGeometryFeatures || feature.Geometry != null)
                    {
                        resultList.Add(feature);
                    }
                }
            }
            foreach (TreeNode subTreeNode in treeNode.Nodes)
            {
                GetFeaturesForTreeNode(subTreeNode, resultList, onlyGeometryFeatures, onlyLoadedFeatures);
            }
        }

        private void GetFIDsForTreeNode(TreeNode treeNode,
                                        MultiHashMap<FeatureClass, long, List<long>> resultList,
                                        bool onlyGeometryFeatures)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }
            FeatureContainer container = treeNode.Tag as FeatureContainer;
            if (container != null)
            {
                // For geometry-only requests attribute-table classes are excluded by class,
                // without loading the feature.
                if (!onlyGeometryFeatures || !container.FeatureClass.IsAttributeTable)
                {
                    resultList.PutValue(container.FeatureClass, container.FID);
                }
            }
            foreach (TreeNode subTreeNode in treeNode.Nodes)
            {
                GetFIDsForTreeNode(subTreeNode, resultList, onlyGeometryFeatures);
            }
        }

        #endregion
    }
}
