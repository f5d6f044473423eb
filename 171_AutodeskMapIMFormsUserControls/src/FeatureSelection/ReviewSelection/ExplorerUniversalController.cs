/*
 * Keeps a review tree of the features held in a feature-selection layer and shows it in a feature
 * explorer control. The constructor puts one main node into Nodes and subscribes to the layer's
 * SelectedFeatureChanged event. On each Add or Remove event, the node of every feature class named
 * in the event is rebuilt under its topic node from the layer's current selection; a Clear event
 * empties the tree and all lookup dictionaries. Four dictionaries map feature classes and topics
 * to their nodes so nodes can be reused across events: ordinary and utility features share one
 * pair, and invalid utility features use a second pair under their own branch of the main node.
 * The remove action takes the place of the default delete action: it collects the features under
 * the selected node, drops the node from the tree and passes the features to the layer.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Forms.UserControls.Properties;

using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.ReviewSelection
{
    /// <summary>
    /// ExplorerUniversalController is the controller for FeatureSelectionExplorerControl
    /// </summary>
    internal class ExplorerUniversalController : UniversalController
    {
        /// <summary>
        /// Image name passed to the remove action built in CreateActions.
        /// </summary>
        private const string CLEAR_CONTAINER_IMG = "ClearContainer";

        /// <summary>
        /// Key of the remove action that takes the slot of the default delete action in
        /// CreateActions.
        /// </summary>
        private const string RemoveActionID = "TB_FEATURESELECTION_ACT_REMOVE";

        /// <summary>
        /// Layer whose selection the tree mirrors; it is set once in InitializeConstructor and used
        /// both to read the selected features and to remove them.
        /// </summary>
        private FeatureSelectionEnhancedLayer featureSelectionLayer;
        /// <summary>
        /// Feature class to node for the ordinary branch; utility classes are stored here under
        /// their AttrFeatureClass. An entry can point to a node that is no longer in the tree,
        /// because PerformRemoveFeature detaches nodes without touching this dictionary; the
        /// Contains checks in the event handler re-attach such nodes.
        /// </summary>
        private Dictionary<FeatureClass, FeatureClassCategoryNodeInformation> normalFeatureClassNodeDict;
        /// <summary>
        /// Topic to topic node for the ordinary branch, whose topic nodes sit directly under the
        /// main node.
        /// </summary>
        private Dictionary<Topic, CountTopicCategoryNodeInformation> normalTopicNodeDict;
        /// <summary>
        /// Feature class to node for the invalid branch, kept apart so the same class can appear in
        /// both branches.
        /// </summary>
        private Dictionary<FeatureClass, FeatureClassCategoryNodeInformation> invalidFeatureClassNodeDict;
        /// <summary>
        /// Topic to topic node for the invalid branch, whose topic nodes hang under
        /// invalidUtilityFeaturesNode rather than under the main node.
        /// </summary>
        private Dictionary<Topic, CountTopicCategoryNodeInformation> invalidTopicNodeDict;
        /// <summary>
        /// Branch node for invalid utility features; it is null while that branch has no topics, is
        /// created on the first invalid change, and is dropped again when it becomes empty.
        /// </summary>
        private CountMainNodeInformation invalidUtilityFeaturesNode;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExplorerUniversalController"/> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="control">The control.</param>
        public ExplorerUniversalController(Document document, FeatureExplorerUserControl control, FeatureSelectionEnhancedLayer featureSelectionLayer)
            : base(document, control)
        {
            // Both constructors share this setup, so the desktop and web controls get the same
            // tree and event wiring.
            InitializeConstructor(featureSelectionLayer);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExplorerUniversalController"/> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="control">The control.</param>
        public ExplorerUniversalController(Document document, WebFeatureExplorerUserControl control, FeatureSelectionEnhancedLayer featureSelectionLayer)
            : base(document, control)
        {
            InitializeConstructor(featureSelectionLayer);
        }

        /// <summary>
        /// Throws ArgumentNullException for a null layer and ArgumentException when the layer has
        /// no document, before any field is assigned.
        /// </summary>
        private void InitializeConstructor(FeatureSelectionEnhancedLayer featureSelectionLayer)
        {
            if (featureSelectionLayer == null) { throw new ArgumentNullException("featureSelectionLayer"); }
            if (featureSelectionLayer.Document == null) { throw new ArgumentException("No Topobase document is on the layer.", "featureSelectionLayer"); }

            this.featureSelectionLayer = featureSelectionLayer;
            this.normalFeatureClassNodeDict = new Dictionary<FeatureClass, FeatureClassCategoryNodeInformation>();
            this.normalTopicNodeDict = new Dictionary<Topic, CountTopicCategoryNodeInformation>();
            this.invalidFeatureClassNodeDict = new Dictionary<FeatureClass, FeatureClassCategoryNodeInformation>();
            this.invalidTopicNodeDict = new Dictionary<Topic, CountTopicCategoryNodeInformation>();
            // The main node becomes Nodes[0]; the event handler takes the main node from that
            // position.
            CountMainNodeInformation mainNode = new CountMainNodeInformation(Resources.FeatureSelectionReviewMainNodeCaption);
            Nodes.Add(mainNode);
            // From here on, every selection change on the layer rebuilds part of the tree.
            this.featureSelectionLayer.SelectedFeatureChanged += FeatureSelectionLayer_SelectedFeatureChanged;
        }

        /// <summary>
        /// Handles the SelectedFeatureChanged event of the FeatureSelectionLayer.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectedFeatureEventArgs"/> instance containing the event data.</param>
        void FeatureSelectionLayer_SelectedFeatureChanged(object sender, SelectedFeatureEventArgs e)
        {
            // Only Add, Remove and Clear are handled; any other action leaves the tree unchanged.
            if (e.Action == SelectFeatureAction.Add || e.Action == SelectFeatureAction.Remove)
            {
                // Get main node
                INodeInformation mainNode;
                // Nodes is empty after a Clear event, so the first later Add or Remove creates the
                // main node again.
                if (this.Nodes.Count > 0)
                { mainNode = Nodes[0]; }
                else
                {
                    mainNode = new CountMainNodeInformation(Resources.FeatureSelectionReviewMainNodeCaption);
                    Nodes.Add(mainNode);
                }
                // Add features
                if (e.ChangedFeatureClasses != null && e.ChangedFeatureClasses.Count > 0)
                {
                    // The tree is not patched by a delta: each changed class is rebuilt from the
                    // layer's current SelectedFeatures, so its node is either refilled or removed.
                    foreach (FeatureClass featureClass in e.ChangedFeatureClasses)
                    {
                        ICollection<Feature> feaureCollection;
                        CountTopicCategoryNodeInformation topicNode;
                        // topicNode stays null when the topic has no node yet;
                        // CreateCheckTopicNode then creates it through its ref parameter, and
                        // RemoveFeatureClassNode and CheckTopicNode skip a null topic.
                        this.normalTopicNodeDict.TryGetValue(featureClass.ParentTopic, out topicNode);
                        if (this.featureSelectionLayer.SelectedFeatures.TryGetValue(featureClass, out feaureCollection) && feaureCollection.Count > 0)
                        {
                            // The topic node must exist and be attached under the main node before
                            // a feature-class node is added to it.
                            CreateCheckTopicNode(mainNode, ref topicNode, featureClass.ParentTopic, this.normalTopicNodeDict);
                            if (feaureCollection.Count > 0)
                            {
                                FeatureClassCategoryNodeInformation featureClassNode;
                                // Three cases: an unknown class gets a new node that is attached
                                // and registered; a known node that is detached from its topic is
                                // emptied and re-attached; an attached node is only emptied. In
                                // every case the node ends up attached and empty before it is
                                // refilled.
                                if (!this.normalFeatureClassNodeDict.TryGetValue(featureClass, out featureClassNode))
                                {
                                    featureClassNode = new CountFeatureClassCategoryNodeInformation(featureClass);
                                    topicNode.GetSubnodes().Add(featureClassNode);
                                    this.normalFeatureClassNodeDict.Add(featureClass, featureClassNode);
                                }
                                else if (!topicNode.GetSubnodes().Contains(featureClassNode))
                                {
                                    featureClassNode.GetSubnodes().Clear();
                                    topicNode.GetSubnodes().Add(featureClassNode);
                                }
                                else
                                {
                                    featureClassNode.GetSubnodes().Clear();
                                }
                                // The layer's collection is copied before sorting, so only the
                                // copy is reordered. Feature nodes are listed by ascending FID,
                                // e.g. FIDs 42, 7, 19 become 7, 19, 42.
                                List<Feature> newFeatureCollection = new List<Feature>(feaureCollection);
                                newFeatureCollection.Sort(CompareFeatureByFID);
                                IList<INodeInformation> featureClassNodes = featureClassNode.GetSubnodes();
                                foreach (Feature feature in newFeatureCollection)
                                {
                                    featureClassNodes.Add(new FeatureNodeInformation(feature, null));
                                }
                            }
                        }
                        else
                        {
                            // No selected features remain for this class, so its node is taken off
                            // the topic and forgotten; a later Add builds a fresh node.
                            RemoveFeatureClassNode(topicNode, featureClass, this.normalFeatureClassNodeDict);
                        }
                        // Runs in both branches and removes the topic node once its last
                        // feature-class node is gone.
                        CheckTopicNode(mainNode, topicNode, featureClass.ParentTopic, this.normalTopicNodeDict);
                    }
                }
                if (e.ChangedUtilityFeatureClasses != null && e.ChangedUtilityFeatureClasses.Count > 0)
                {
                    // Utility classes are looked up by their AttrFeatureClass and its ParentTopic,
                    // so they share the ordinary dictionaries and topic nodes with plain feature
                    // classes.
                    foreach (UtilityFeatureClass ufc in e.ChangedUtilityFeatureClasses)
                    {
                        ICollection<UtilityFeature> utilityCollection;
                        CountTopicCategoryNodeInformation topicNode;
                        this.normalTopicNodeDict.TryGetValue(ufc.AttrFeatureClass.ParentTopic, out topicNode);
                        if (this.featureSelectionLayer.SelectedUtilityFeatures.TryGetValue(ufc, out utilityCollection) && utilityCollection.Count > 0)
                        {
                            CreateCheckTopicNode(mainNode, ref topicNode, ufc.AttrFeatureClass.ParentTopic, this.normalTopicNodeDict);
                            if (utilityCollection.Count > 0)
                            {
                                FeatureClassCategoryNodeInformation featureClassNode;
                                if (!this.normalFeatureClassNodeDict.TryGetValue(ufc.AttrFeatureClass, out featureClassNode))
                                {
                                    // A utility class gets a node built from the utility class
                                    // itself, although it is stored under its attribute feature
                                    // class.
                                    featureClassNode = new CountUtilityFeatureClassNodeInformation(ufc);
                                    topicNode.GetSubnodes().Add(featureClassNode);
                                    this.normalFeatureClassNodeDict.Add(ufc.AttrFeatureClass, featureClassNode);
                                }
                                else if (!topicNode.GetSubnodes().Contains(featureClassNode))
                                {
                                    featureClassNode.GetSubnodes().Clear();
                                    topicNode.GetSubnodes().Add(featureClassNode);
                                }
                                else
                                {
                                    featureClassNode.GetSubnodes().Clear();
                                }
                                List<UtilityFeature> newUtilityCollection = new List<UtilityFeature>(utilityCollection);
                                // Utility features are ordered by the FID of their attribute
                                // feature, with nulls first.
                                newUtilityCollection.Sort(CompareUtilityFeatureByFID);
                                IList<INodeInformation> featureClassNodes = featureClassNode.GetSubnodes();
                                foreach (UtilityFeature utilityFeature in newUtilityCollection)
                                {
                                    featureClassNodes.Add(new UtilityFeatureNodeInformation(utilityFeature));
                                }
                            }
                        }
                        else
                        {
                            RemoveFeatureClassNode(topicNode, ufc.AttrFeatureClass, this.normalFeatureClassNodeDict);
                        }
                        CheckTopicNode(mainNode, topicNode, ufc.AttrFeatureClass.ParentTopic, this.normalTopicNodeDict);
                    }
                }
                // Invalid utility features are placed in their own branch instead of the ordinary
                // topics.
                if (e.ChangedInvalidUtilityFeatureClasses != null && e.ChangedInvalidUtilityFeatureClasses.Count > 0)
                {
                    // The branch is created lazily, the first time an event reports changed
                    // invalid classes.
                    if (this.invalidUtilityFeaturesNode == null)
                    {
                        this.invalidUtilityFeaturesNode = new CountMainNodeInformation("Invalid Utility Features");
                        mainNode.GetSubnodes().Add(this.invalidUtilityFeaturesNode);
                    }
                    foreach (FeatureClass featureClass in e.ChangedInvalidUtilityFeatureClasses)
                    {
                        ICollection<Feature> feaureCollection;
                        CountTopicCategoryNodeInformation topicNode;
                        this.invalidTopicNodeDict.TryGetValue(featureClass.ParentTopic, out topicNode);
                        // Invalid features are read from SelectedInvalidUtilityFeatures, keyed by
                        // plain FeatureClass.
                        if (this.featureSelectionLayer.SelectedInvalidUtilityFeatures.TryGetValue(featureClass, out feaureCollection) && feaureCollection.Count > 0)
                        {
                            CreateCheckTopicNode(this.invalidUtilityFeaturesNode, ref topicNode, featureClass.ParentTopic, this.invalidTopicNodeDict);
                            if (feaureCollection.Count > 0)
                            {
                                FeatureClassCategoryNodeInformation featureClassNode;
                                if (!this.invalidFeatureClassNodeDict.TryGetValue(featureClass, out featureClassNode))
                                {
                                    featureClassNode = new CountFeatureClassCategoryNodeInformation(featureClass);
                                    topicNode.GetSubnodes().Add(featureClassNode);
                                    this.invalidFeatureClassNodeDict.Add(featureClass, featureClassNode);
                                }
                                else if (!topicNode.GetSubnodes().Contains(featureClassNode))
                                {
                                    featureClassNode.GetSubnodes().Clear();
                                    topicNode.GetSubnodes().Add(featureClassNode);
                                }
                                else
                                {
                                    featureClassNode.GetSubnodes().Clear();
                                }
                                List<Feature> newFeatureCollection = new List<Feature>(feaureCollection);
                                newFeatureCollection.Sort(CompareFeatureByFID);
                                IList<INodeInformation> featureClassNodes = featureClassNode.GetSubnodes();
                                foreach (Feature feature in newFeatureCollection)
                                {
                                    // Each node stores its feature class so GetFcFidPairs can
                                    // report it when the node is removed.
                                    featureClassNodes.Add(new InvalidFeatureNodeInformation(featureClass, feature, null));
                                }
                            }
                        }
                        else
                        {
                            RemoveFeatureClassNode(topicNode, featureClass, this.invalidFeatureClassNodeDict);
                        }
                        CheckTopicNode(this.invalidUtilityFeaturesNode, topicNode, featureClass.ParentTopic, this.invalidTopicNodeDict);
                    }
                    // If every invalid topic was removed, the whole branch is detached and the
                    // field reset, so the next invalid change rebuilds it.
                    if (this.invalidUtilityFeaturesNode.GetSubnodes().Count == 0)
                    {
                        mainNode.GetSubnodes().Remove(this.invalidUtilityFeaturesNode);
                        this.invalidUtilityFeaturesNode = null;
                    }
                }
                // Sort features
                List<INodeInformation> mainSubnodeList = mainNode.GetSubnodes() as List<INodeInformation>;
                // Sorting happens only when the subnode list really is a List<INodeInformation>;
                // any other list keeps insertion order.
                if (mainSubnodeList != null)
                {
                    // The invalid branch, a CountMainNodeInformation, always sorts after its
                    // siblings; topic nodes are ordered by their own CompareTo.
                    mainSubnodeList.Sort((a, b) =>
                    {
                        if (a is CountMainNodeInformation)
                        { return 1; }
                        if (b is CountMainNodeInformation)
                        { return -1; }
                        CountTopicCategoryNodeInformation aa = a as CountTopicCategoryNodeInformation;
                        CountTopicCategoryNodeInformation bb = b as CountTopicCategoryNodeInformation;
                        if (aa == null)
                        {
                            if (bb == null)
                            { return 0; }
                            return -1;
                        }
                        else
                        { return aa.CompareTo(bb); }
                    });
                }
                // Sorts the children of every main-level node by text, ignoring case in the
                // current culture. These are the feature-class nodes under each topic, plus the
                // topic nodes of the invalid branch, which are sorted again below. Feature nodes
                // keep their FID order.
                foreach (INodeInformation topicNode in mainNode.GetSubnodes())
                {
                    List<INodeInformation> subnodeList = topicNode.GetSubnodes() as List<INodeInformation>;
                    if (subnodeList != null)
                    {
                        subnodeList.Sort((a, b) =>
                        {
                            // A null entry throws instead of being ordered.
                            if (a == null || b == null) { throw new ArgumentNullException(); }
                            return StringComparer.CurrentCultureIgnoreCase.Compare(a.Text, b.Text);
                        });
                    }
                }
                // The invalid branch is one level deeper, so its topics and their feature-class
                // nodes are sorted separately here.
                if (this.invalidUtilityFeaturesNode != null)
                {
                    List<INodeInformation> invalidTopicNodeList = this.invalidUtilityFeaturesNode.GetSubnodes() as List<INodeInformation>;
                    if (invalidTopicNodeList != null)
                    {
                        // Unlike the main-level comparer, this one places any non-topic node after
                        // the topic nodes.
                        invalidTopicNodeList.Sort((a, b) =>
                        {
                            CountTopicCategoryNodeInformation aa = a as CountTopicCategoryNodeInformation;
                            CountTopicCategoryNodeInformation bb = b as CountTopicCategoryNodeInformation;
                            if (aa == null)
                            {
                                if (bb == null)
                                { return 0; }
                                return 1;
                            }
                            else
                            { return aa.CompareTo(bb); }
                        });
                    }
                    foreach (INodeInformation topicNode in this.invalidUtilityFeaturesNode.GetSubnodes())
                    {
                        List<INodeInformation> subnodeList = topicNode.GetSubnodes() as List<INodeInformation>;
                        if (subnodeList != null)
                        {
                            subnodeList.Sort((a, b) =>
                            {
                                if (a == null || b == null) { throw new ArgumentNullException(); }
                                return StringComparer.CurrentCultureIgnoreCase.Compare(a.Text, b.Text);
                            });
                        }
                    }
                }
                // Refresh
                RefreshExplorer();
            }
            else if (e.Action == SelectFeatureAction.Clear)
            {
                // Clear drops everything, the main node included, and empties all four
                // dictionaries so no stale node is reused when the next Add rebuilds the tree.
                this.Nodes.Clear();
                this.invalidFeatureClassNodeDict.Clear();
                this.invalidTopicNodeDict.Clear();
                this.normalFeatureClassNodeDict.Clear();
                this.normalTopicNodeDict.Clear();
                this.invalidUtilityFeaturesNode = null;
                RefreshExplorer();
            }
        }

        /// <summary>
        /// Creates and registers the topic node when it is null. A registered but detached node has
        /// its children cleared before it is re-attached, and an attached node is left as it is.
        /// Feature-class nodes cleared this way stay in their dictionary, and the handler's
        /// Contains check re-attaches them.
        /// </summary>
        private static void CreateCheckTopicNode(INodeInformation mainNode, ref CountTopicCategoryNodeInformation topicNode, Topic topic, IDictionary<Topic, CountTopicCategoryNodeInformation> topicNodeDict)
        {
            if (topicNode == null)
            {
                topicNode = new CountTopicCategoryNodeInformation(topic);
                mainNode.GetSubnodes().Add(topicNode);
                topicNodeDict.Add(topic, topicNode);
            }
            else if (!mainNode.GetSubnodes().Contains(topicNode))
            {
                topicNode.GetSubnodes().Clear();
                mainNode.GetSubnodes().Add(topicNode);
            }
        }

        /// <summary>
        /// Does nothing when the topic node is null or the class has no registered node, so calling
        /// it for a class that was never shown is harmless.
        /// </summary>
        private static void RemoveFeatureClassNode(INodeInformation topicNode, FeatureClass featureClass, IDictionary<FeatureClass, FeatureClassCategoryNodeInformation> featureClassNodeDict)
        {
            FeatureClassCategoryNodeInformation featureClassNode;
            if (topicNode != null && featureClassNodeDict.TryGetValue(featureClass, out featureClassNode))
            {
                topicNode.GetSubnodes().Remove(featureClassNode);
                featureClassNodeDict.Remove(featureClass);
            }
        }

        /// <summary>
        /// Removes an empty topic node from its parent and its dictionary; a null node or one with
        /// children is left alone.
        /// </summary>
        private static void CheckTopicNode(INodeInformation mainNode, INodeInformation topicNode, Topic topic, IDictionary<Topic, CountTopicCategoryNodeInformation> topicNodeDict)
        {
            if (topicNode != null && topicNode.GetSubnodes().Count == 0)
            {
                mainNode.GetSubnodes().Remove(topicNode);
                topicNodeDict.Remove(topic);
            }
        }

        /// <summary>
        /// Nulls sort before any feature; two features are ordered by FID.
        /// </summary>
        private static int CompareFeatureByFID(Feature x, Feature y)
        {
            if (x == null)
            {
                if (y == null)
                { return 0; }
                return -1;
            }
            if (y == null)
            { return 1; }
            return x.FID.CompareTo(y.FID);
        }

        /// <summary>
        /// Null utility features sort first; otherwise the comparison is passed on to the attribute
        /// features.
        /// </summary>
        private static int CompareUtilityFeatureByFID(UtilityFeature x, UtilityFeature y)
        {
            if (x == null)
            {
                if (y == null)
                { return 0; }
                return -1;
            }
            if (y == null)
            { return 1; }
            return CompareFeatureByFID(x.AttrFeature, y.AttrFeature);
        }

        /// <summary>
        /// Determines whether the features can be removed.
        /// </summary>
        /// <param name="features">The features.</param>
        /// <returns></returns>
        protected override bool CanBeDeleted(IList<FcFidPair> features, out string errorMessage)
        {
            // Removal from the review tree is always allowed and reports no error message.
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Creates all actions availabe in the feature explorer user control.
        /// </summary>
        /// <returns>
        /// A list of <see cref="UniversalAction">UniversalActions</see>.
        /// </returns>
        public override IList<UniversalAction> CreateActions()
        {
            // Starts from the base class's default actions and swaps the delete action for the
            // remove action.
            IList<UniversalAction> actions = CreateDefaultActions();
            UniversalAction newAction = null;

            // AdaptRemove updates the action's state, and PerformRemoveFeature runs when the
            // action is invoked.
            newAction = new UniversalAction(RemoveActionID, Resources.ReviewExplorerRemoveSelectedFeatures, Resources.ReviewExplorerRemoveSelectedFeaturesToolTip, CLEAR_CONTAINER_IMG, true, AdaptRemove, PerformRemoveFeature);

            // The action is replaced in place, so its position in the list is kept; if no action
            // has the key "TB_ACT_DELETE", the remove action is not added at all.
            for (int i = 0; i < actions.Count; i++)
            {
                if (actions[i].Key == "TB_ACT_DELETE")
                {
                    actions[i] = newAction;
                    break;
                }
            }

            return actions;
        }

        /// <summary>
        /// Performs the remove feature.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="action">The action.</param>
        private void PerformRemoveFeature(UniversalController controller, UniversalAction action)
        {
            // Nothing changes if the user declines the confirmation.
            if (!this.Document.ApplicationObject.ConfirmBox(Resources.RemoveSelectedFeaturesQuestion, Resources.TopobaseMessageBoxTitle))
            {
                return;
            } // if
            // The selected node may be a single feature or any category node; GetFeaturesOfNode
            // walks down from it.
            INodeInformation node = controller.Selected;
            List<FcFidPair> features = new List<FcFidPair>();
            List<UtilityFeature> utilityFeatures = new List<UtilityFeature>();
            List<FcFidPair> invalidUtilityFeatures = new List<FcFidPair>();
            // The three lists split ordinary, utility and invalid utility features, matching the
            // three arguments passed to RemoveSelectedFeatures.
            GetFeaturesOfNode(node, features, utilityFeatures, invalidUtilityFeatures);
            RemoveNodeFromTree(node);
            RemoveNodeFromNodes(node);
            // The tree is updated first, then the layer is asked to drop the features from its
            // selection.
            featureSelectionLayer.RemoveSelectedFeatures(features, utilityFeatures, invalidUtilityFeatures);
        }

        /// <summary>
        /// Gets the features of node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="features">The features.</param>
        private static void GetFeaturesOfNode(INodeInformation node, IList<FcFidPair> features, IList<UtilityFeature> utilityFeatures, List<FcFidPair> invalidUtilityFeatures)
        {
            // Order of the checks matters: InvalidFeatureNodeInformation derives from
            // FeatureNodeInformation, so it must be tested first, or invalid features would go
            // into the ordinary list.
            UtilityFeatureNodeInformation utilityFeatureNode = node as UtilityFeatureNodeInformation;
            if (utilityFeatureNode != null)
            {
                utilityFeatureNode.GetUtilityFeatures(utilityFeatures);
            }
            else
            {
                InvalidFeatureNodeInformation invalidFeatureNode = node as InvalidFeatureNodeInformation;
                if (invalidFeatureNode != null)
                {
                    invalidFeatureNode.GetFcFidPairs(invalidUtilityFeatures);
                }
                else
                {
                    FeatureNodeInformation featureNode = node as FeatureNodeInformation;
                    if (featureNode != null)
                    {
                        featureNode.GetFcFidPairs(features);
                    }
                    else
                    {
                        // Any other node is treated as a category and searched recursively.
                        // Removing a topic node, for example, collects every feature under all of
                        // its feature classes.
                        foreach (INodeInformation subNode in node.GetSubnodes())
                        {
                            GetFeaturesOfNode(subNode, features, utilityFeatures, invalidUtilityFeatures);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adapts the remove.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="action">The action.</param>
        protected virtual void AdaptRemove(UniversalController controller, UniversalAction action)
        {
            // The remove action is enabled under the same conditions as the base delete action.
            AdaptDelete(controller, action);
        }

        /// <summary>
        /// Feature node for the invalid branch that stores the feature class it was listed under.
        /// </summary>
        private class InvalidFeatureNodeInformation : FeatureNodeInformation
        {
            public FeatureClass FeatureClass { get; private set; }

            public InvalidFeatureNodeInformation(FeatureClass fc, Feature feature, string imageName)
                : base(feature, imageName)
            {
                this.FeatureClass = fc;
            }

            /// <summary>
            /// Reports the stored feature class together with the feature's FID, so removal
            /// addresses the class the feature was listed under.
            /// </summary>
            public override void GetFcFidPairs(IList<FcFidPair> list)
            {
                list.Add(new FcFidPair(this.FeatureClass, this.Feature.FID));
            }
        }
    }
}
