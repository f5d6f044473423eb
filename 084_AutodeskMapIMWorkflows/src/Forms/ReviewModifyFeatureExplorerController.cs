namespace Autodesk.Map.IM.Workflows.Forms
{
    using System;
    using System.Collections.Generic;

    using Autodesk.Map.IM.Utilities;
    using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
    using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Util;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
    using Autodesk.Map.IM.Workflows.Properties;


    /// <summary>
    /// tightly coupled to <see cref="ReviewModifySelectionData"/>. The FED tree is updated automatically
    /// then the data changed event occures.
    /// </summary>
    internal class ReviewModifyFeatureExplorerController :
        UniversalController
    {
        /// <summary>
        /// Image key for the remove action, which takes the place of the base delete action.
        /// </summary>
        const string CLEAR_CONTAINER_IMG = "ClearContainer";
        const string RemoveActionID = "TB_WORKFLOWS_ACT_REMOVE";

        /// <summary>
        /// Set while this controller removes features itself, so the DataChanged event it causes
        /// does not rebuild the tree it has already trimmed.
        /// </summary>
        bool dataUpdating;
        readonly ReviewModifySelectionData reviewModifySelectionData;


        /// <summary>
        /// Initializes a new instance of this class for the desktop feature explorer user control.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="control">The WinForms feature explorer user control.</param>
        /// <param name="reviewModifySelectionData">The data.</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <remarks><para>Immediately, upon construction, the tree displaying the data is created.</para></remarks>
        public ReviewModifyFeatureExplorerController(
            Document doc,
            FeatureExplorerUserControl control,
            ReviewModifySelectionData reviewModifySelectionData)
            : base(doc, control)
        {
            if (reviewModifySelectionData == null) throw new ArgumentNullException("reviewModifySelectionData");
            this.reviewModifySelectionData = reviewModifySelectionData;

            // Settings are loaded before UpdateTree, which reads RootNodeName and the selected
            // feature dictionaries.
            reviewModifySelectionData.RetrieveSettings();

            //initialize tree nodes
            UpdateTree();

            //update tree on data changes
            this.reviewModifySelectionData.DataChanged += new WorkflowData.DataChangedDelegate(ReviewModifySelectionData_DataChanged);
        }

        /// <summary>
        /// Initializes a new instance of this class for the Web feature explorer user control.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="control">The Web feature explorer user control.</param>
        /// <param name="reviewModifySelectionData">The data.</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <remarks><para>Immediately, upon construction, the tree displaying the data is created.</para></remarks>
        public ReviewModifyFeatureExplorerController(
            Document doc,
            WebFeatureExplorerUserControl control,
            ReviewModifySelectionData reviewModifySelectionData)
            : base(doc, control)
        {
            if (reviewModifySelectionData == null) throw new ArgumentNullException("reviewModifySelectionData");
            this.reviewModifySelectionData = reviewModifySelectionData;

            reviewModifySelectionData.RetrieveSettings();

            //initialize tree nodes
            UpdateTree();

            //update tree on data changes
            this.reviewModifySelectionData.DataChanged += new WorkflowData.DataChangedDelegate(ReviewModifySelectionData_DataChanged);
        }


        void ReviewModifySelectionData_DataChanged(WorkflowData data, EventArgs e)
        {
            // A removal already took the node out of the tree, so a full rebuild is skipped here.
            if (dataUpdating) return;
            UpdateTree();

        }


        /// <summary>
        /// Creates the actions related to the feature explorer. Public so that the web feature explorer
        /// contextual transition selection list can be populated.
        /// </summary>
        /// <returns>create actions</returns>
        public override IList<UniversalAction> CreateActions()
        {
            // The base delete action is swapped for a remove action, so the user takes features
            // out of the review set through this list. Only the first match is removed, and the
            // break stops the loop straight after RemoveAt so no index is skipped.
            IList<UniversalAction> actions = base.CreateActions();
            for (int x = 0; x < actions.Count; x ++)
            {
                if (actions[x].Key == "TB_ACT_DELETE")
                {
                    actions.RemoveAt(x);
                    break;
                }
            }

            actions.Add(new UniversalAction(
                RemoveActionID,
                Resources.ReviewExplorerRemoveSelectedFeatures,
                Resources.ReviewExplorerRemoveSelectedFeaturesToolTip,
                CLEAR_CONTAINER_IMG,
                false,
                new GenericDelegate<UniversalController, UniversalAction>(AdaptRemoveFeature),
                new GenericDelegate<UniversalController, UniversalAction>(PerformRemoveFeature)));
            
            return actions;
        }

        /// <summary>
        /// Does all the steps necessary to update the feature explorer.
        /// </summary>
        private void UpdateTree()
        {
            //update 
            CreateNodesForReviewFeatures();
            //refresh feature explorer
            RefreshExplorer();
        }


        /// <summary>
        /// Fills the feature explorer with the content of the review selection set.
        /// </summary>
        private void CreateNodesForReviewFeatures()
        {
            // The tree is rebuilt from scratch on every call. Afterwards it always holds exactly
            // one root category node.
            base.Nodes.Clear();

            CategoryNodeInformation rootNode = new CategoryNodeInformation(reviewModifySelectionData.RootNodeName);
            IList<INodeInformation> rootNodeSubnodes = rootNode.GetSubnodes();            

            //add initial root node
            base.Nodes.Add(rootNode);

            //get feature classes
            List<FeatureClass> featureClasses = new List<FeatureClass>();
            // Both key sets are joined so that plain and utility classes are sorted together by
            // caption. A class that is a key in both dictionaries appears twice, and each time the
            // plain branch handles it.
            featureClasses.AddRange(reviewModifySelectionData.SelectedFeatureDictionary.Keys);
            featureClasses.AddRange(reviewModifySelectionData.SelectedUtilityFeatureDictionary.Keys);

            //go through all feature classes
            foreach (FeatureClass fc in SortFeatureClasses(featureClasses))
            {
                //respect utility features
                if (reviewModifySelectionData.SelectedFeatureDictionary.ContainsKey(fc))
                {
                    // Feature classes with no features get no node, so the tree never shows an
                    // empty group.
                    FeatureClassCategoryNodeInformation fcNode = new FeatureClassCategoryNodeInformation(fc, true);
                    IList<INodeInformation> fcNodeSubnodes = fcNode.GetSubnodes();
                    foreach (Feature feat in reviewModifySelectionData.SelectedFeatureDictionary[fc])
                    {
                        FeatureNodeInformation featureNode = new FeatureNodeInformation(feat);
                        fcNodeSubnodes.Add(featureNode);
                    }
                    if (fcNodeSubnodes.Count > 0)
                    {
                        rootNodeSubnodes.Add(fcNode); 
                    }
                }
                else if (reviewModifySelectionData.SelectedUtilityFeatureDictionary.ContainsKey(fc))
                {
                    //we need the instance of the utility network feature class for
                    //the new UtilityFeatureClassNodeInformation
                    UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
                    UtilityFeatureClassNodeInformation utilityFeatureClassNode = new UtilityFeatureClassNodeInformation(ufc, true);
                    IList<INodeInformation> utilityFeatureClassNodeSubnodes = utilityFeatureClassNode.GetSubnodes();
                    foreach (UtilityFeature utilityFeature in reviewModifySelectionData.SelectedUtilityFeatureDictionary[fc])
                    {
                        UtilityFeatureNodeInformation utilityFeatureNode =
                            new UtilityFeatureNodeInformation(utilityFeature);
                        utilityFeatureClassNodeSubnodes.Add(utilityFeatureNode);
                    }
                    if (utilityFeatureClassNodeSubnodes.Count > 0)
                    {
                        rootNodeSubnodes.Add(utilityFeatureClassNode);
                    }
                }
                else
                {
                    //should not happen
                    throw new NotImplementedException();
                }
            }
        }
        /// <summary>
        /// Sorts a copy by Caption using the current culture, so the order the user sees depends on
        /// the UI locale. The collection passed in is left as it is.
        /// </summary>
        private static ICollection<FeatureClass> SortFeatureClasses(ICollection<FeatureClass> featureClasses)
        {
            List<FeatureClass> fcsList = new List<FeatureClass>(featureClasses);
            fcsList.Sort((FeatureClass fc1, FeatureClass fc2) =>
                    {
                        return string.Compare(fc1.Caption, fc2.Caption, StringComparison.CurrentCulture);
                    });
            return fcsList;
        }

        /// <summary>
        /// Removes the feature selected.
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="action"></param>
        private void PerformRemoveFeature(UniversalController controller, UniversalAction action)
        {
            // If the user declines the confirmation, nothing is changed.
            if (Document.ApplicationObject.ConfirmBox(Resources.RemoveSelectedFeatures, Resources.MessageBoxTitle) == false) return;

            //get selection
            INodeInformation selectedNode = controller.Selected;

            //get features to remove
            List<FcFidPair> fcFidPairs = new List<FcFidPair>();
            List<UtilityFeature> utilityFeatures = new List<UtilityFeature>();
            // Features are collected before the node is detached, because the walk reads the
            // node's subnodes.
            GetFeaturesOfNode(selectedNode, fcFidPairs, utilityFeatures);

            //remove node from tree
            RemoveNodeFromTree(selectedNode);
            // The node is removed from the visible tree and from the controller's Nodes, so that
            // both stay consistent without a rebuild.
            RemoveNodeFromNodes(selectedNode);


            dataUpdating = true;
            // The finally block clears the flag even if RemoveFeatures throws, so later data
            // changes still refresh the tree.
            try
            {
                //remove features from data
                reviewModifySelectionData.RemoveFeatures(fcFidPairs, utilityFeatures);
            }
            finally
            {
                dataUpdating = false;
            }
        }

        /// <summary>
        /// Recursively gets all features of a node.
        /// </summary>
        /// <param name="node">Node to traverse.</param>
        /// <param name="features">All features are inserted here.</param>
        /// <param name="utilityFeatures">All utility features are inserted here.</param>
        private void GetFeaturesOfNode(INodeInformation node, IList<FcFidPair> features, IList<UtilityFeature> utilityFeatures)
        {
            UtilityFeatureClassNodeInformation utilityFeatureClassNode = node as UtilityFeatureClassNodeInformation;
            if (utilityFeatureClassNode != null)
            {
                utilityFeatureClassNode.GetUtilityFeatures(utilityFeatures);
                return;
            }

            UtilityFeatureNodeInformation utilityFeatureNode = node as UtilityFeatureNodeInformation;
            if (utilityFeatureNode != null)
            {
                utilityFeatureNode.GetUtilityFeatures(utilityFeatures);
                return;
            }

            FeatureNodeInformation featureNode = node as FeatureNodeInformation;
            if (featureNode != null)
            {
                featureNode.GetFcFidPairs(features);
                return;
            }

            foreach (INodeInformation subnode in node.GetSubnodes())
            {
                GetFeaturesOfNode(subnode, features, utilityFeatures);
            }
        }


        private void AdaptRemoveFeature(UniversalController controller, UniversalAction action)
        {
            // The remove action is disabled when no features are selected, so remove never runs
            // with an empty selection.
            action.Enabled = controller.GetAmountOfSelectedFeatures() != 0;
        }
    }
}
