using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Utilities.App.Properties;
using Action = Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action;

namespace Autodesk.Map.IM.Utilities.App.FeatureExplorer
{
    /// <summary>
    /// A controller for the feature explorer.
    /// </summary>
    public class UtilityWebFeatureExplorerController : AbstractWebFeatureExplorerController, IUtilityFeatureController
    {
        #region Constructors

        public UtilityWebFeatureExplorerController(Document document, UtilityFeatureExplorerData data)
            : this(document, data, null, null)
        { }

        /// <summary>
        /// the constructor you should use, if you want to store the settings of this feature explorer
        /// in the registry
        /// </summary>
        public UtilityWebFeatureExplorerController(Document document, UtilityFeatureExplorerData data,
            string settingsThema, string settingsKeyZoomOnClick)
            : base(document, settingsThema, settingsKeyZoomOnClick)
        {
            // Data is required because the tree is built entirely from its categories.
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            _data = data;
        }
        #endregion

        #region Implementation of FeatureExplorerController

        /// <summary>
        /// <see cref="FeatureExplorerController.InitActions()"/>
        /// </summary>
        public override ICollection<Action> InitActions()
        {
            ICollection<Action> result = Actions;

            foreach (Action action in Actions)
            {
                if (action.Id.Equals("TB_ACT_OPEN_GENERIC"))
                {
                    action.AdaptActionToSelection +=
                        OpenGenericAction_AdaptActionToSelection;
                    action.Execute += OpenGenericAction_Execute;
                }
                else if (action.Id.Equals("TB_ACT_HIGHLIGHT"))
                {
                    action.AdaptActionToSelection +=
                        HighlightAction_AdaptActionToSelection;
                    action.Execute += HighlightAction_Execute;
                }
                else if (action.Id.Equals("TB_ACT_UNHIGHLIGHT"))
                {
                    action.AdaptActionToSelection +=
                        UnhighlightAction_AdaptActionToSelection;
                    action.Execute += UnhighlightAction_Execute;
                }
                else if (action.Id.Equals("TB_ACT_ZOOM_TO"))
                {
                    action.AdaptActionToSelection +=
                        ZoomToAction_AdaptActionToSelection;
                    action.Execute += ZoomToAction_Execute;
                }
                else if (action.Id.Equals("TB_ACT_DELETE"))
                {
                    action.AdaptActionToSelection +=
                        DeleteAction_AdaptActionToSelection;
                    action.Execute += DeleteAction_Execute;
                }
            }
            return result;
        }

        /// <summary>
        /// <see cref="FeatureExplorerController.InitTree()"/>
        /// </summary>
        public override void InitTree()
        {
            if (TreeView == null)
            {
                // The tree cannot be built before a tree view has been attached.
                throw new InvalidOperationException();
            }

            TreeView.Nodes.Clear();
            TreeView.ShowPictures = false;
            _rootNode = null;
            TreeNode rootNode = null;
            if (Data.ShowCategories)
            {
                rootNode = new TreeNode();
                rootNode.Clickable = true;
                rootNode.Text = Data.RootNodeText;
            }
            MultiHashMap<FeatureClass, UtilityFeatureExplorerContainer,
                List<UtilityFeatureExplorerContainer>> myMultiHashMap =
                new MultiHashMap<FeatureClass, UtilityFeatureExplorerContainer,
                    List<UtilityFeatureExplorerContainer>>(0, EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
                    ContainerManipulators.ListManipulator<UtilityFeatureExplorerContainer>.Instance,
                    UtilityFeatureContainerComparer.Instance);

            FeatureClass lastFClass = null;
            foreach (UtilityFeatureExplorerCategory category in Data.CategoryList)
            {
                foreach (UtilityFeatureExplorerContainer container in category.UtilityFeatureList)
                {
                    List<UtilityFeature> utilityFeatureList = container.UtilityFeatures;
                    // Empty containers are skipped, so a feature class with no features gets no
                    // node.
                    if (utilityFeatureList.Count > 0)
                    {
                        // The feature class key comes from the first feature only; all features in
                        // a container are grouped under that one class.
                        lastFClass = container.UtilityFeatures[0].UtilityFeatureClass.AttrFeatureClass;
                        myMultiHashMap.PutValue(lastFClass, container);
                    }
                }

                if (Data.ShowCategories)
                {
                    int totalCount = 0;
                    TreeNode subTreeNode = ConvertFClassMapToTreeNode(myMultiHashMap, ref totalCount);
                    subTreeNode.Text = string.Format(CultureInfo.CurrentCulture,
                        Resources.TreeNodeCategoryFormat, category.Caption, totalCount);
                    subTreeNode.Tag = category;
                    rootNode.Nodes.Add(subTreeNode);
                    // The map is emptied after each category so every category subtree only holds
                    // its own containers; without this, later categories would repeat earlier
                    // features.
                    myMultiHashMap.Clear();
                }
            }

            // Without categories the map has collected containers from every category, and a
            // single subtree built from it becomes the root.
            if (!Data.ShowCategories)
            {
                int totalCount = 0;
                rootNode = ConvertFClassMapToTreeNode(myMultiHashMap, ref totalCount);
                rootNode.Text = Data.RootNodeText;
                myMultiHashMap.Clear();
            }
            _rootNode = rootNode;

            // The root is always added, even when it has no children, so RootNode and SelectedNode
            // are never left null after this method.
            TreeView.Nodes.Add(rootNode);
            if (TreeView.Nodes.Count > 0)
            {
                TreeView.SelectedNode = rootNode;
            }
            rootNode.Expanded = true;

            AssignContextMenu();
            TreeView.Refresh();
        }

        /// <summary>
        /// <see cref="FeatureExplorerController.PerformDoubleClick(TreeNode)"/>
        /// </summary>
        public override void PerformDoubleClick(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }
            if (OpenGenericDialogOnDoubleClick)
            {
                OpenGenericDialog(treeNode);
            }
        }

        /// <summary>
        /// Called in order to adopt the action (enabled, imagepath)
        /// </summary>
        private void OpenGenericAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            AdaptActionToSelection(sender as Action, e.TreeNode as TreeNode, false);
        }

        /// <summary>
        /// Called in order to adopt the action (enabled, imagepath)
        /// </summary>
        private void HighlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            Action action = sender as Action;
            TreeNode treeNode = e.TreeNode as TreeNode;
            int count = AdaptActionToSelection(action, treeNode, true);
            // More than one feature switches to the "highlight all" image; zero or one uses the
            // single-feature image.
            if (count > 1)
            {
                action.ImagePath = "HighlightAll.gif";
                return;
            }
            action.ImagePath = "HighlightFeature.gif";
        }

        /// <summary>
        /// Called in order to adopt the action (enabled, imagepath)
        /// </summary>
        private void UnhighlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            Action action = sender as Action;
            // Unhighlighting clears all highlighted features, independent of the selection, so it
            // stays enabled even with no node selected.
            action.Enabled = true;
        }

        /// <summary>
        /// Called in order to adopt the action (enabled, imagepath)
        /// </summary>
        private void ZoomToAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            AdaptActionToSelection(sender as Action, e.TreeNode as TreeNode, true);
        }

        /// <summary>
        /// Called in order to adopt the action (enabled, imagepath)
        /// </summary>
        private void DeleteAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            Action action = sender as Action;
            action.Enabled = false;
            if (e.TreeNode == null)
            {
                return;
            }

            ICollection<UtilityFeature> features =
                GetFeaturesForTreeNode(e.TreeNode as TreeNode, false);
            // An empty selection keeps delete disabled, matching the state set at the start.
            if (features.Count < 1)
            {
                return;
            }

            Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> featureClasses =
                new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
            foreach (UtilityFeature feature in features)
            {
                // A feature is checked only when one of its two classes has not been approved yet;
                // both classes are recorded together once both are modifiable in the selected job.
                if (!featureClasses.Contains(feature.UtilityFeatureClass.AttrFeatureClass)
                        || !featureClasses.Contains(feature.UtilityFeatureClass.GeomFeatureClass))
                {
                    if (feature.UtilityFeatureClass.AttrFeatureClass.ModifiableInSelectedJob
                        && feature.UtilityFeatureClass.GeomFeatureClass.ModifiableInSelectedJob)
                    {
                        featureClasses.Put(feature.UtilityFeatureClass.AttrFeatureClass);
                        featureClasses.Put(feature.UtilityFeatureClass.GeomFeatureClass);
                    }
                    else
                    {
                        // One feature whose attribute or geometry class cannot be modified in the
                        // selected job leaves deletion disabled for the whole selection.
                        return;
                    }
                }
            }
            action.Enabled = true;
        }

        /// <summary>
        /// Sets the action enabled according to the features in a treenode.
        /// </summary>
        /// <param name="action">the action</param>
        /// <param name="treeNode">the selected treenode</param>
        /// <param name="usefulForGeomsOnly">should be true, if the action is usefull
        /// for geometries only, i.e. highlight or zoom to, and false otherwise</param>
        /// <returns>the number of features found to the selected tree node</returns>
        protected int AdaptActionToSelection(Action action, TreeNode treeNode,
                bool usefulForGeomsOnly)
        {
            if (treeNode == null)
            {
                action.Enabled = false;
                return 0;
            }
            // With usefulForGeomsOnly, features lacking geometry are not counted, so zoom and
            // highlight are disabled when only such features are selected.
            int featureCount = GetFeaturesForTreeNode(treeNode, usefulForGeomsOnly).Count;
            action.Enabled = featureCount > 0;
            return featureCount;
        }

        /// <summary>
        /// Called in order to perform the action. Opens the generic dialog.
        /// </summary>
        private void OpenGenericAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode != null)
            {
                OpenGenericDialog(treeNode);
            }
        }

        /// <summary>
        /// Called in order to perform the action. Highlights the feature.
        /// </summary>
        private void HighlightAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode != null)
            {
                Highlight(treeNode);
            }
        }


        /// <summary>
        /// Called in order to perform the action. Unhighlights the feature.
        /// </summary>
        private void UnhighlightAction_Execute(object sender, SelectionEventArgs e)
        {
            Unhighlight();
        }

        /// <summary>
        /// Called in order to perform the action. Zooms to the feature.
        /// </summary>
        private void ZoomToAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode != null)
            {
                ZoomTo(treeNode);
            }
        }

        /// <summary>
        /// Called in order to perform the action. Deletes the features.
        /// </summary>
        private void DeleteAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode treeNode = e.TreeNode as TreeNode;
            if (treeNode != null)
            {
                Delete(treeNode);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// A quick way to get at the UtilityFeatureExplorerData without cast.
        /// </summary>
        public UtilityFeatureExplorerData Data
        {
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// <see cref="WebFeatureExplorerController.RootNode"/>
        /// </summary>
        protected override TreeNode RootNode
        {
            get
            {
                return _rootNode;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Converts a set of feature classes and assoziated features into a tree node
        /// structure and adds it to an existing structure.
        /// </summary>
        /// <param name="fClassIdToFeature">the feature classes and assoziated features</param>
        /// <param name="count">total count of features in subtree</param>
        /// <returns>the newly build tree as a result</returns>
        protected TreeNode ConvertFClassMapToTreeNode(
                MultiHashMap<FeatureClass, UtilityFeatureExplorerContainer, List<UtilityFeatureExplorerContainer>>
                fClassIdToFeature, ref int count)
        {
            TreeNode result = new TreeNode();
            result.Clickable = true;
            foreach (FeatureClass featureClass in fClassIdToFeature.Keys)
            {
                TreeNode fClassTreeNode = new TreeNode();
                fClassTreeNode.Clickable = true;
                fClassTreeNode.Text = featureClass.Caption;
                fClassTreeNode.Tag = featureClass;

                foreach (UtilityFeatureExplorerContainer container in fClassIdToFeature[featureClass])
                {
                    string featureString = null;
                    List<UtilityFeature> utilityFeatureList = container.UtilityFeatures;
                    if (utilityFeatureList.Count > 0)
                    {
                        if (utilityFeatureList[0].AttrFeature != null)
                        {
                            // Only when a description attribute is named and holds a value is the
                            // caption built from primary key and description; otherwise the
                            // feature's default user string is used.
                            if (container.DescriptionAttrName != null)
                            {
                                Data.Attribute attribute =
                                    utilityFeatureList[0].AttrFeature.Attributes[container.DescriptionAttrName];
                                if (attribute != null && !attribute.IsDBNull)
                                {
                                    // The format resource receives placeholders such as "{ID}" and
                                    // "{NAME}", which GetStringForUser then fills with this
                                    // feature's values.
                                    string formatString = string.Format(
                                        Resources.TreeNodeFeatureFormat,
                                        "{" + utilityFeatureList[0].AttrFeature.Attributes.PrimaryKey.Name + "}",
                                        "{" + attribute.Name + "}");
                                    utilityFeatureList[0].AttrFeature.GetStringForUser(
                                        formatString,
                                        out featureString);
                                }
                            }
                            if (featureString == null)
                            {
                                featureString = utilityFeatureList[0].AttrFeature.GetStringForUser();
                            }
                        }
                        else
                        {
                            // Without an attribute feature the caption falls back to the geometry
                            // feature, so one of the two is expected to be present.
                            featureString = utilityFeatureList[0].GeomFeature.GetStringForUser();
                        }

                        TreeNode featureTreeNode = new TreeNode();
                        featureTreeNode.Clickable = true;
                        featureTreeNode.Text = featureString;
                        // The tag holds the whole feature list of the container, so one tree node
                        // stands for all its utility features.
                        featureTreeNode.Tag = utilityFeatureList;
                        fClassTreeNode.Nodes.Add(featureTreeNode);
                    }
                }

                fClassTreeNode.Text = string.Format(CultureInfo.CurrentCulture,
                    Resources.TreeNodeFeatureClassFormat, featureClass.Caption, fClassTreeNode.Nodes.Count);
                // Adds one per feature node under this class, for example 3 and 2 features in two
                // classes give a total of 5.
                count += fClassTreeNode.Nodes.Count;
                result.Nodes.Add(fClassTreeNode);
            }
            return result;
        }

        /// <see cref="AbstractWebFeatureExplorerController.UpdateFeatureCount(TreeNode)"/>
        public override int UpdateFeatureCount(TreeNode treeNode)
        {
            int result = 0;
            foreach (TreeNode childNode in treeNode.Nodes)
            {
                result += UpdateFeatureCount(childNode);
            }
            // The tag type decides the node kind: feature lists count as one each, feature class
            // and category nodes get their caption rewritten with the child total.
            List<UtilityFeature> utilityFeatureList = treeNode.Tag as List<UtilityFeature>;
            FeatureClass fClass = treeNode.Tag as FeatureClass;
            UtilityFeatureExplorerCategory category = treeNode.Tag as UtilityFeatureExplorerCategory;
            if (utilityFeatureList != null)
            {
                result++;
            }
            else if (fClass != null)
            {
                treeNode.Text = string.Format(CultureInfo.CurrentCulture, Resources.TreeNodeFeatureClassFormat,
                    fClass.Caption, result);
            }
            else if (category != null)
            {
                treeNode.Text = string.Format(CultureInfo.CurrentCulture,
                    Resources.TreeNodeCategoryFormat, category.Caption, result);
            }
            return result;
        }

        /// <summary>
        /// Retrieves all features, that are assoziated to a tree node.
        /// </summary>
        /// <param name="treeNode">the tree node</param>
        /// <param name="onlyGeometryFeatures">if true, only geometry features are returned,
        /// i.e. all features without a geometry are ignored, if false, all features are
        /// returned</param>
        /// <returns>the features assoziated to the tree node and the child nodes with an
        /// unique id, i.e. it does not return any duplicates.</returns>
        private ICollection<UtilityFeature> GetFeaturesForTreeNode(TreeNode treeNode, bool onlyGeometryFeatures)
        {
            HashMap<long, UtilityFeature> featureHashMap = new HashMap<long, UtilityFeature>();
            GetFeaturesForTreeNodeRec(treeNode, featureHashMap, onlyGeometryFeatures);
            return featureHashMap.Values;
        }

        private void GetFeaturesForTreeNodeRec(TreeNode treeNode,
            HashMap<long, UtilityFeature> resultHashMap, bool onlyGeometryFeatures)
        {
            List<UtilityFeature> utilityFeatureList = treeNode.Tag as List<UtilityFeature>;
            if (utilityFeatureList != null && utilityFeatureList.Count > 0)
            {
                foreach (UtilityFeature feature in utilityFeatureList)
                {
                    // With onlyGeometryFeatures set, features without a geometry feature or with a
                    // null geometry are skipped, so highlight and zoom never see them.
                    if (!onlyGeometryFeatures || (feature.GeomFeature != null
                        && feature.GeomFeature.Geometry != null))
                    {
                        // The key is the geometry feature's FID, or the attribute feature's FID
                        // when there is no geometry feature; two utility features sharing a FID
                        // collapse into one entry, which is how the result stays free of
                        // duplicates.
                        resultHashMap.Put(feature.GeomFeature != null
                            ? feature.GeomFeature.FID : feature.AttrFeature.FID, feature);
                    }
                }
            }
            foreach (TreeNode child in treeNode.Nodes)
            {
                GetFeaturesForTreeNodeRec(child, resultHashMap, onlyGeometryFeatures);
            }
        }

        /// <summary>
        /// Opens the generic dialog of all utility features a tree node is assoziated to.
        /// </summary>
        /// <param name="treeNode">the tree node</param>
        private void OpenGenericDialog(TreeNode treeNode)
        {
            ICollection<UtilityFeature> features = GetFeaturesForTreeNode(treeNode, false);
            if (features.Count > 0)
            {
                UtilityFeatureClassExtensions.OpenGenericDialog(Document, features);
            }
        }

        /// <summary>
        /// Highlights all utility features a tree node is assoziated to.
        /// </summary>
        /// <param name="treeNode">the tree node</param>
        private void Highlight(TreeNode treeNode)
        {
            // Highlighting is skipped unless the map reports highlighted geometry as valid and the
            // explorer is connected to a map.
            if (!Document.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.HighlightFeatures))
            {
                return;
            }
            if (!CheckConnectedToMap())
            {
                return;
            }
            ICollection<UtilityFeature> features = GetFeaturesForTreeNode(treeNode, true);
            if (features.Count > 0)
            {
                UtilityFeatureClassExtensions.HighlightFeatures(Document, features, true);
            }
        }

        /// <summary>
        /// Unhighlights all highlighted features.
        /// </summary>
        private void Unhighlight()
        {
            if (!Document.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.UnhighlightFeatures))
            {
                return;
            }
            if (!CheckConnectedToMap())
            {
                return;
            }
            Document.Map.UnhighlightFeatures();
        }

        /// <summary>
        /// Zooms to all utility features a tree node is assoziated to.
        /// </summary>
        /// <param name="treeNode">the tree node</param>
        private void ZoomTo(TreeNode treeNode)
        {
            // Zooming is skipped unless the current map rectangle is valid and a map is connected.
            if (!Document.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.ZoomGoTo))
            {
                return;
            }
            if (!CheckConnectedToMap())
            {
                return;
            }
            ICollection<UtilityFeature> features = GetFeaturesForTreeNode(treeNode, true);
            if (features.Count > 0)
            {
                UtilityFeatureClassExtensions.ZoomToFeatures(Document, features);
            }
        }

        /// <summary>
        /// Deletes all utility features a tree node is assoziated to.
        /// </summary>
        /// <param name="treeNode">the tree node</param>
        private void Delete(TreeNode treeNode)
        {
            // The node is kept in a field because confirmation arrives later through
            // DeleteConfirmedHandler rather than as a return value.
            _selectedNodeToDelete = treeNode;
            DeleteConfirmedHandler += UtilityWebFeatureExplorerController_DeleteConfirmedHandler;
            ConfirmDelete(treeNode);

        }

        private void UtilityWebFeatureExplorerController_DeleteConfirmedHandler(object sender, ConfirmedEventArgs e)
        {
            // Unsubscribes first so each confirmation runs this handler once; Delete subscribes
            // again for every request.
            DeleteConfirmedHandler -= UtilityWebFeatureExplorerController_DeleteConfirmedHandler;
            TreeNode treeNode = _selectedNodeToDelete;
            // Nothing is deleted unless the dialog returned OK; the handler is already detached,
            // so a cancel needs no cleanup.
            if (treeNode == null || System.Windows.Forms.DialogResult.OK != e.Result)
            {
                return;
            }
            ICollection<UtilityFeature> features = GetFeaturesForTreeNode(treeNode, false);
            try
            {
                foreach (UtilityFeature feature in features)
                {
                    feature.UtilityFeatureClass.DeleteFeature(feature);
                }

                // Deleting from the root only empties it; the root stays in the tree so the
                // explorer keeps a node to show and select.
                if (RootNode == treeNode)
                {
                    //root element was selected
                    treeNode.Nodes.Clear();
                }
                else
                {
                    TreeNode cur;
                    // Walks upward removing the deleted node, then each ancestor left with no
                    // children, stopping at the root so the root node itself is never removed from
                    // the tree.
                    do
                    {
                        cur = treeNode;
                        treeNode = treeNode.ParentNode;
                        treeNode.Nodes.Remove(cur);
                    }
                    while (treeNode.Nodes.Count <= 0 && RootNode != treeNode);
                }

                // Counts are recomputed from the remaining leaves so every feature class and
                // category caption reflects the deletion.
                foreach (TreeNode rootNode in TreeView.Nodes)
                {
                    UpdateFeatureCount(rootNode);
                }
            }
            catch (System.Exception exception)
            {
                if (!exception.HandleException(Document, Config.ProductInfo.CurrentProductName))
                {
                    throw;
                }
                //else, must redo, because exception could've been thrown n times before it was handled.
                InitTree();
            }
        }

        /// <see cref="IUtilityFeatureController.GetFeaturesForTreeNode(object, bool)"/>
        ICollection<UtilityFeature> IUtilityFeatureController.GetFeaturesForTreeNode(object treeNode, bool onlyGeometryFeatures)
        {
            TreeNode tn = treeNode as TreeNode;
            // A null or non TreeNode argument is both reported as a null argument.
            if (tn == null)
            {
                throw new ArgumentNullException("treeNode");
            }
            ICollection<UtilityFeature> result = GetFeaturesForTreeNode(tn, onlyGeometryFeatures);
            return result;
        }

        #endregion

        #region Fields

        /// <summary>
        /// <see cref="Data"/>
        /// </summary>
        private UtilityFeatureExplorerData _data;

        /// <summary>
        /// the selected node to delete
        /// </summary>
        private TreeNode _selectedNodeToDelete;

        /// <summary>
        /// <see cref="RootNode"/>
        /// </summary>
        private TreeNode _rootNode;

        #endregion
    }
}
