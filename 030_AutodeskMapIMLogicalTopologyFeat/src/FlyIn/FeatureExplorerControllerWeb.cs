/*
 * Shows, in a web feature explorer tree, the logical-topology links of one root feature, and lets
 * the user connect, disconnect and change the flow of those links. InitTree reads the root's links
 * from a topology transaction and groups the linked features under one node per flow, as seen from
 * the root. It loads those features by feature class, sorts them with Compare and rebuilds the
 * tree. The actions wired in InitActions read the selected node through GetFeatures or GetLinks,
 * change links in a transaction, then rebuild, expand, highlight and refresh. Each edit uses the
 * transaction from the LogicalTopologyRules plug-in when there is one; otherwise it builds a
 * temporary transaction, which SaveToDatabase writes before it is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LogicalTopology.Analysis;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.Map;
using static Autodesk.Map.IM.Map.MapLogic;
using Autodesk.Map.IM.LogicalTopology.FeatureRules.Properties;
using log4net;

namespace Autodesk.Map.IM.LogicalTopology.FeatureRules.FlyIn
{
    using Action = Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action;
    using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
    using Exception = System.Exception;
    using Flow = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow;
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
    using TreeNode = Autodesk.Map.IM.Forms.TreeNode;

    /// <summary>
    /// The feature explorer controller.
    /// </summary>
    class FeatureExplorerControllerWeb : AbstractWebFeatureExplorerController, IComparer<Feature>
    {
        /// <summary>
        /// Ids of the three actions this controller creates itself in InitActions, added beside the
        /// inherited actions it keeps.
        /// </summary>
        private const string connectId = "LOGICAL_TOPOLOGY_CONNECT";
        private const string disconnectId = "LOGICAL_TOPOLOGY_DISCONNECT";
        private const string setFlowId = "LOGICAL_TOPOLOGY_SET_FLOW";

        /// <summary>
        /// Only the topology's ID is stored, and the Topology property looks the topology up again
        /// on every access. A null topology is stored as -1.
        /// </summary>
        private readonly long topologyId;
        /// <summary>
        /// Feature whose links the tree shows. While it is null, InitTree shows only a hint node.
        /// It is set through RootFeature.
        /// </summary>
        private Feature rootFeature = null;

        /// <summary>
        /// Picture per feature class type for feature nodes. A feature whose class type has no
        /// entry gets no picture.
        /// </summary>
        private readonly IDictionary<FeatureClassType, string> pictureFiles;
        /// <summary>
        /// Picture for the hint node and the flow category nodes. It is not assigned when null or
        /// empty.
        /// </summary>
        private readonly string defaultPictureFile;

        /// <summary>
        /// Create a new instance of <see cref="FeatureExplorerControllerWeb"/>.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="topology">The topology.</param>
        public FeatureExplorerControllerWeb(Document document, LogicalTopology topology,
            IDictionary<FeatureClassType, string> pictureFiles, string defaultPictureFile)
            : base(document, null, null)
        {
            topologyId = (topology == null) ? -1L : topology.ID;

            if (pictureFiles != null)
            {
                this.pictureFiles = pictureFiles;
            }
            else
            {
                // An empty map in place of null lets InitTree call TryGetValue without a null
                // check.
                this.pictureFiles = new HashMap<FeatureClassType, string>();
            }

            this.defaultPictureFile = defaultPictureFile;
        }

        /// <summary>
        /// Gets the root tree node.
        /// </summary>
        protected override TreeNode RootNode
        {
            get
            {
                // Returns the first top-level node, or null when the tree is empty. InitTree adds
                // a single top-level node, either the root feature node or the hint node, so this
                // is normally that node.
                foreach (TreeNode node in this.TreeView.Nodes)
                {
                    return node;
                }
                return null;
            }
        }

        /// <summary>
        /// Initialize the available actions.
        /// </summary>
        /// <returns>A collection of actions.</returns>
        public override ICollection<Action> InitActions()
        {
            // Only the inherited actions with the four ids below are kept and given handlers.
            // Every other inherited action is dropped by the continue and does not appear in the
            // returned list.
            var actions = new List<Action>();

            foreach (var action in this.Actions)
            {
                // string.Equals is ordinal and case-sensitive, so an inherited id must match
                // exactly to be kept.
                if (action.Id.Equals("TB_ACT_OPEN_GENERIC"))
                {
                    // Open generic and zoom to share one enable rule: they are enabled when the
                    // selected node yields at least one feature.
                    action.Execute += openGenericAction_Execute;
                    action.AdaptActionToSelection += action_AdaptFeatureActionToSelection;
                }
                else if (action.Id.Equals("TB_ACT_HIGHLIGHT"))
                {
                    action.Execute += highlightAction_Execute;
                    action.AdaptActionToSelection += highlightAction_AdaptActionToSelection;
                }
                else if (action.Id.Equals("TB_ACT_UNHIGHLIGHT"))
                {
                    action.Execute += unhighlightAction_Execute;
                }
                else if (action.Id.Equals("TB_ACT_ZOOM_TO"))
                {
                    action.Execute += zoomToAction_Execute;
                    action.AdaptActionToSelection += action_AdaptFeatureActionToSelection;
                }
                else
                {
                    continue;
                }
                actions.Add(action);
            }

            // The three topology actions are built here. Connect has its own enable rule, while
            // disconnect and set flow share the rule that needs a link to the root.
            var connectAction = new Action(connectId);
            connectAction.Execute += connectAction_Execute;
            connectAction.AdaptActionToSelection += connectAction_AdaptActionToSelection;
            // Each action starts allowed, enabled and visible in both the context menu and the
            // toolbar. Its adapt handler then sets Enabled again for every selection.
            connectAction.ImagePath = "ConnectFeatures";
            connectAction.Caption = Resources.ActionCreateNewConnection;
            connectAction.Tooltip = Resources.ActionCreateNewConnectionTooltip;
            connectAction.Allowed = true;
            connectAction.Enabled = true;
            connectAction.VisibleInContextMenu = true;
            connectAction.VisibleInToolbar = true;
            actions.Add(connectAction);

            var disconnectAction = new Action(disconnectId);
            disconnectAction.Execute += disconnectAction_Execute;
            disconnectAction.AdaptActionToSelection += action_AdaptLinkActionToSelection;
            disconnectAction.ImagePath = "DisconnectFeatures";
            disconnectAction.Caption = Resources.ActionDisconnect;
            disconnectAction.Tooltip = Resources.ActionDisconnectTooltip;
            disconnectAction.Allowed = true;
            disconnectAction.Enabled = true;
            disconnectAction.VisibleInContextMenu = true;
            disconnectAction.VisibleInToolbar = true;
            actions.Add(disconnectAction);

            var setFlowAction = new Action(setFlowId);
            setFlowAction.Execute += setFlowAction_Execute;
            setFlowAction.AdaptActionToSelection += action_AdaptLinkActionToSelection;
            setFlowAction.ImagePath = "SetFlow";
            setFlowAction.Caption = Resources.ActionSetFlow;
            setFlowAction.Tooltip = Resources.ActionSetFlowTooltip;
            setFlowAction.Allowed = true;
            setFlowAction.Enabled = true;
            setFlowAction.VisibleInContextMenu = true;
            setFlowAction.VisibleInToolbar = true;
            actions.Add(setFlowAction);

            return actions;
        }

        #region TreeView

        /// <summary>
        /// Initializes the tree view.
        /// </summary>
        public override void InitTree()
        {
            // Remember selection (remember the tag of the selected node)
            object selectedTag = null;
            // The tag is kept rather than the node, because the nodes are rebuilt below.
            // SelectNode later finds the new node that carries an equal tag.
            TreeNode selectedNode = this.TreeView.SelectedNode;
            if (selectedNode != null)
            {
                selectedTag = selectedNode.Tag;
            }

            this.TreeView.Nodes.Clear();
            
            // Without a root feature, the tree holds only an untagged hint node. GetFeatures on
            // that node yields nothing, so the feature-based actions stay disabled.
            if (rootFeature == null)
            {
                var message = new TreeNode();
                message.Text = Resources.SelectFeatureExploreConnectivity;
                if (!string.IsNullOrEmpty(defaultPictureFile)) { message.PictureFile = defaultPictureFile; }
                this.TreeView.Nodes.Add(message);
                return;
            }

            var rootNode = new TreeNode();
            rootNode.Text = rootFeature.GetStringForUser();
            rootNode.Tag = rootFeature;
            rootNode.Clickable = true;

            String path;
            if(pictureFiles.TryGetValue(rootFeature.FeatureClass.Type,out path))
            {
                rootNode.PictureFile = path;
            }

            // Declared outside the try so that the finally block can release them even when
            // loading fails.
            ITopologyTransactionContainer container = null;
            TopologyTransaction transaction = null;
            bool hasTempTransaction = false;
            try
            {
                // The plug-in's current transaction is preferred, so the tree also shows links not
                // yet written. Without a plug-in or a transaction, a temporary one is created and
                // flagged, so the finally block saves and disposes it.
                var plugin = Document.Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();
                if (plugin != null)
                {
                    container = plugin.GetCurrentTransactionFor(Topology);

                    transaction = container.GetOrCreateTransaction();
                }

                if (transaction == null)
                {
                    hasTempTransaction = true;

                    transaction = new TopologyTransaction(Document.Connection, Topology);
                }

                // linkCategories groups the linked topology features by flow as seen from the
                // root. fcAndFids groups their FIDs by feature class ID, so each class is read
                // with a single query below.
                var linkCategories = new MultiHashMap<Flow, TopologyFeature, List<TopologyFeature>>(ContainerManipulators.ListManipulator<TopologyFeature>.Instance);
                var fcAndFids = new MultiHashMap<long, long, List<long>>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance, Autodesk.Map.IM.Collections.Generic.ContainerManipulators.CollectingListManipulator<long>.Instance);
                foreach (var link in transaction.GetLinks(rootFeature.FID, true))
                {
                    if (link.FidFrom == rootFeature.FID)
                    {
                        // The removal goes into the transaction itself. For a temporary
                        // transaction it is therefore written by SaveToDatabase in the finally
                        // block.
                        if (link.To == null)
                        {
                            // delete Link normaly this mean, that task there have only been loaded partly (by query)
                            transaction.RemoveLink(link);
                        }
                        else
                        {
                            // Outgoing link: its stored flow already reads from the root's side,
                            // so it is used unchanged.
                            linkCategories.PutValue(link.Flow, link.To);
                            fcAndFids.PutValue(link.To.Definition.FcId, link.To.Fid);
                        }
                    }
                    else
                    {
                        if (link.From == null)
                        {
                            // delete Link normaly this mean, that task there have only been loaded partly (by query)
                            transaction.RemoveLink(link);
                        }
                        else
                        {
                            // Incoming link: its flow is passed through Link.Reversed, so every
                            // link is grouped from the root's point of view. For example, a link
                            // stored from feature 7 to the root is filed under the reverse of its
                            // stored flow.
                            linkCategories.PutValue(Link.Reversed(link.Flow), link.From);
                            fcAndFids.PutValue(link.From.Definition.FcId, link.From.Fid);
                        }
                    }
                }

                // FID-keyed lookup of the linked features that still exist, sized to the number of
                // collected FIDs.
                var existingFeatures = new HashMap<long, Feature>(fcAndFids.ValuesCount);
                foreach (var pair in fcAndFids)
                {
                    var fc = Document.Connection.FeatureClasses[pair.Key];
                    // One GetFeatures call per feature class loads the features with the listed
                    // FIDs. A FID that this call does not return is treated below as a feature
                    // that no longer exists.
                    foreach (var feature in fc.GetFeatures(true, pair.Value))
                    {
                        existingFeatures.Add(feature.FID, feature);
                    }
                }

                // One category node per flow. Only Forward, Backward and Both get a node; any
                // other enum value is skipped by the continue. Categories are added even when no
                // link falls into them, and selecting one makes InteractionConnectFeature use its
                // flow.
                foreach (Flow flow in Enum.GetValues(typeof(Flow)))
                {
                    string text;
                    switch (flow)
                    {
                        case Flow.Forward:
                            text = Resources.TreeNodeForward;
                            break;
                        case Flow.Backward:
                            text = Resources.TreeNodeBackward;
                            break;
                        case Flow.Both:
                            text = Resources.TreeNodeBoth;
                            break;
                        default:
                            continue;
                    }

                    var linkCategoryNode = new TreeNode();
                    linkCategoryNode.Text = text;
                    // The Flow tag is what InteractionConnectFeature looks for when choosing a
                    // flow, and what SelectNode matches when restoring a selection.
                    linkCategoryNode.Tag = flow;
                    linkCategoryNode.Clickable = true;
                    if (!string.IsNullOrEmpty(defaultPictureFile)) { linkCategoryNode.PictureFile = defaultPictureFile; }
                    rootNode.Nodes.Add(linkCategoryNode);

                    ICollection<TopologyFeature> tfs;
                    if (linkCategories.TryGetValue(flow, out tfs))
                    {
                        var features = new List<Feature>(tfs.Count);

                        foreach (var tf in tfs)
                        {
                            Feature feature;
                            // A linked FID with no loaded feature gets no node, and its link to
                            // the root is removed from the transaction.
                            if (!existingFeatures.TryGetValue(tf.Fid, out feature))
                            {
                                Link link = transaction.SearchLink(rootFeature.FID, tf.Fid, true);
                                if (link != null)
                                {
                                    transaction.RemoveLink(link);
                                }
                            }
                            else
                            {
                                features.Add(feature);
                            }
                        }

                        // Compare orders the features by feature class caption in the current
                        // culture, then by FID.
                        features.Sort(this);

                        foreach (var feature in features)
                        {
                            // Each feature node is tagged with its feature, so GetFeatures,
                            // SelectNode, IsInTree and HighlightAll can find it.
                            var linkNode = new TreeNode();
                            linkNode.Text = feature.GetStringForUser();
                            linkNode.Tag = feature;
                            linkNode.Clickable = true;
                            String path2;
                            if (pictureFiles.TryGetValue(feature.FeatureClass.Type, out path2))
                            {
                                linkNode.PictureFile = path2;
                            }
                            linkCategoryNode.Nodes.Add(linkNode);
                        }
                    }
                }

                this.TreeView.Nodes.Add(rootNode);

                // The tree is expanded and given its context menu only after the root node is
                // attached. ExpandAll and SelectNode walk TreeView.Nodes, so the order matters.
                ExpandAll();

                AssignContextMenu();

                // Select the previous selected feature (search the feature in the new tree)
                SelectNode(selectedTag);

                // Enable the parent control when there are nodes
                this.TreeView.Parent.Enabled = this.TreeView.Nodes.Count > 0;
            }
            finally
            {
                // Only a temporary transaction is saved and disposed here. A transaction from the
                // plug-in container is left to its owner, while the container itself is disposed
                // in every case.
                if (transaction != null && hasTempTransaction)
                {
                    SaveToDatabase(transaction);
                    transaction.Dispose();
                }
                if (container != null)
                {
                    container.Dispose();
                }
            }
        }

        #endregion

        #region Actions

        // === Dynamic Actions ===

        private void highlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            // Disabled when there is no topology. Otherwise it is enabled when the node yields any
            // feature, and shows the all-features image when it yields two or more, for example a
            // flow category that holds three features.
            var action = (Action)sender;

            if (this.Topology == null)
            {
                action.Enabled = false;
                return;
            }
            var treeNode = e.TreeNode as TreeNode;
            int cnt = this.GetFeatures(treeNode).Count;
            if (cnt > 1)
            {
                action.ImagePath = "HighlightAll";
            }
            else
            {
                action.ImagePath = "HighlightFeature";
            }
            action.Enabled = (cnt > 0);
        }

        /// <summary>
        /// Shared enable rule for open generic and zoom to: disabled without a topology, otherwise
        /// enabled when the node yields at least one feature.
        /// </summary>
        private void action_AdaptFeatureActionToSelection(object sender, SelectionEventArgs e)
        {
            var action = (Action)sender;
            if (this.Topology == null)
            {
                action.Enabled = false;
                return;
            }
            var node = e.TreeNode as TreeNode;

            int cnt = this.GetFeatures(node).Count;

            action.Enabled = cnt > 0;
        }

        private void connectAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            var action = (Action)sender;
            
            if (this.Topology == null)
            {
                action.Enabled = false;
                return;
            }

            var node = e.TreeNode as TreeNode;

            // Connecting writes to the connectivity class, so the action stays off when that class
            // is read-only or cannot be modified in the selected job.
            if (!Topology.ConnectivityClass.ModifiableInSelectedJob || Topology.ConnectivityClass.ReadOnly)
            {
                action.Enabled = false;
                return;
            }

            // Any node tagged with a feature other than the root disables connect. The root node,
            // a flow category, the hint node or no selection leave it enabled.
            if ((node != null) && (node.Tag != null) && (node.Tag is Feature) && (node.Tag != rootFeature))
            {
                action.Enabled = false;
                return;
            }

            action.Enabled = true;
        }

        /// <summary>
        /// Adapts the delete link actions to the selection of the tree view.
        /// </summary>
        private void action_AdaptLinkActionToSelection(object sender, SelectionEventArgs e)
        {
            var action = (Action)sender;
            if (this.Topology == null)
            {
                action.Enabled = false;
                return;
            }
            // Disconnect and set flow change links, so they follow the same read-only guard on the
            // connectivity class as connect.
            if (!Topology.ConnectivityClass.ModifiableInSelectedJob || Topology.ConnectivityClass.ReadOnly)
            {
                action.Enabled = false;
                return;
            }

            var node = e.TreeNode as TreeNode;
            FeatureList features = GetFeatures(node);
            if (features.Count == 0)
            {
                action.Enabled = false;
                return;
            }
            
            // The FIDs of the selected features are collected into a set, so each connection of
            // the root is checked in a single lookup.
            var map = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
            foreach (Feature feature in features)
            {
                map.Put(feature.FID);
            }

            // The finder is disposed by the using block. The first connection of the root whose
            // FID is in the set enables the action and ends the search; if none matches, the
            // action is disabled.
            using (var finder = new ElementFinder(this.Topology))
            {
                var connections = finder.Connections(rootFeature.FID);

                foreach (var connection in connections)
                {
                    if (map.Contains(connection.Fid))
                    {
                        action.Enabled = true;
                        return;
                    }
                }
            }

            action.Enabled = false;
        }
        #endregion

        #region Events

        /// <summary>
        /// Fires when open generic action is executed.
        /// </summary>
        /// <param name="sender">The Sender object.</param>
        /// <param name="e">The selectionEventArgs.</param>
        private void openGenericAction_Execute(object sender, SelectionEventArgs e)
        {
            var treeNode = e.TreeNode as TreeNode;
            // GetFeatures turns the node into features. The root node gives only the root, a
            // category node gives its linked features, and a feature node gives that one feature.
            FeatureList features = GetFeatures(treeNode);

            OpenGenericDialog(features);
        }

        /// <summary>
        /// Fires when Highlight action is executed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The selectionEventArgs.</param>
        private void highlightAction_Execute(object sender, SelectionEventArgs e)
        {
            var treeNode = e.TreeNode as TreeNode;
            FeatureList features = GetFeatures(treeNode);

            if(features.Count > 0)
            {
                Document.Map.HighlightFeatures(features, HighlightModes.Highlight, false);
            }
        }

        /// <summary>
        /// Fires when Unhighlight action is executed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The selectionEventArgs.</param>
        private void unhighlightAction_Execute(object sender, SelectionEventArgs e)
        {
            Document.Map.UnhighlightFeatures();
        }

        /// <summary>
        /// Fires when zoom to action is executed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The selectionEventArgs.</param>
        private void zoomToAction_Execute(object sender, SelectionEventArgs e)
        {
            var treeNode = e.TreeNode as TreeNode;
            FeatureList features = GetFeatures(treeNode);

            if(features.Count > 0)
            {
                // The cube grows over each feature's geometry bounds, and the map zooms to its
                // lower-left and upper-right corners. For example, bounds (0,0)-(10,5) and
                // (8,2)-(20,9) zoom to (0,0)-(20,9).
                var boundingCube = new BoundingCube();
                foreach (Feature feature in features)
                {
                    boundingCube.UpdateBounds(feature.Geometry.Bounds);
                }

                Document.Map.ZoomGoTo(new Point(boundingCube.MinX, boundingCube.MinY),
                    new Point(boundingCube.MaxX, boundingCube.MaxY));
            }
        }

        #region Connect

        /// <summary>
        /// Fires when CreateNewConnection action is executed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The selectionEventArgs.</param>
        private void connectAction_Execute(object sender, SelectionEventArgs e)
        {
            // The clicked tree node is passed as the interaction's data. InteractionConnectFeature
            // reads it back to choose the flow and the node to reselect.
            Document.ApplicationObject.Interaction(new InteractionEventHandler(InteractionConnectFeature), e.TreeNode);
        }

        private void InteractionConnectFeature(object sender, InteractionEventArgs e)
        {
            // Highlighting is cleared before reading the features that the map returns. These are
            // the features to connect to the root.
            Document.Map.UnhighlightFeatures();
            var features = Document.Map.GetFeatures();

            // There are no selected features or no feature to connect to.
            if (features == null || rootFeature == null)
            {
                return;
            }

            ITopologyTransactionContainer container = null;
            TopologyTransaction transaction = null;
            bool hasTempTransaction = false;
            object selectedTag = null;
            try
            {
                try
                {
                    var plugin = Document.Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();
                    if (plugin != null)
                    {
                        container = plugin.GetCurrentTransactionFor(Topology);

                        transaction = container.GetOrCreateTransaction();
                    }

                    if (transaction == null)
                    {
                        hasTempTransaction = true;

                        transaction = new TopologyTransaction(Document.Connection, Topology);
                    }

                    // The flow starts as the topology's default. It is replaced by the Flow tag of
                    // the nearest node at or above the clicked node. For example, clicking the
                    // Backward category creates Backward links, while clicking the root node keeps
                    // the default.
                    Flow flow = transaction.Topology.DefaultFlow;

                    TreeNode item = e.Data as TreeNode;
                    if (item != null)
                    {
                        // Remembered so the clicked node can be selected again after the tree is
                        // rebuilt.
                        selectedTag = item.Tag;
                        do
                        {
                            if (item.Tag is Flow)
                            {
                                flow = (Flow)item.Tag;
                                break;
                            }

                            item = (TreeNode)item.ParentNode;
                        }
                        while (item != null);
                    }


                    // There could be more than one feature. Create a new link for each of them.
                    foreach (Feature feature in features)
                    {
                        // The root itself is skipped, and so is any feature for which SearchLink
                        // already finds a link to the root, so connecting twice adds no second
                        // link.
                        if (feature.FID != rootFeature.FID)
                        {
                            if (!transaction.Topology.IsConnectionAllowed(rootFeature, feature))
                            {
                                // A disallowed pair shows a message with both FIDs, and the loop
                                // carries on with the next feature.
                                Document.ApplicationObject.MessageBox(string.Format(Resources.ConnectionNotAllowed, rootFeature.FID, feature.FID), Topology.Caption);
                            }
                            else
                            {
                                if (transaction.SearchLink(rootFeature.FID, feature.FID, true) == null)
                                {
                                    // The transaction's topology entries for both ends are
                                    // fetched, and the new link runs from the root to the feature
                                    // with the chosen flow.
                                    var tfRoot = transaction.GetTopologyFeature(rootFeature.FID, rootFeature.FeatureClass.ID);
                                    var tfFeature = transaction.GetTopologyFeature(feature.FID, feature.FeatureClass.ID);
                                    transaction.AddLink(tfRoot, tfFeature, flow);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (transaction != null && hasTempTransaction)
                    {
                        SaveToDatabase(transaction);
                        transaction.Dispose();
                    }
                    if (container != null)
                    {
                        container.Dispose();
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception that the connection does not mark as retry-allowed is rethrown.
                // Otherwise it is shown to the user, and the tree is still rebuilt below.
                CanHandleExceptionResult result = exc.CanHandleException(Document.Connection);

                if (!result.Response.Test(Response.RetryAllow))
                {
                    throw;
                }

                Document.ApplicationObject.ShowErrorMessage(exc, Resources.ActionCreateNewConnection, result.GetMessageFor(Response.RetryAllow));
            }
            
            // The tree is rebuilt from the changed links and every feature in it is highlighted.
            // The clicked node is selected again and the documents are refreshed.
            InitTree();

            ExpandAll();

            HighlightAll();

            SelectNode(selectedTag);

            RefreshFlyIn();
        }
        #endregion

        #region Disconnect
        
        /// <summary>
        /// Fires when Disconnect action is executed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The selectionEventArgs.</param>
        private void disconnectAction_Execute(object sender, SelectionEventArgs e)
        {
            Document.ApplicationObject.Interaction(new InteractionEventHandler(InteractionDeleteLink), e.TreeNode);
        }

        private void InteractionDeleteLink(object sender, InteractionEventArgs e)
        {
            // The clicked node decides which links are removed. GetLinks returns the root's links
            // to the features under that node.
            var treeNode = e.Data as TreeNode;
            ITopologyTransactionContainer container = null;
            TopologyTransaction transaction = null;
            bool hasTempTransaction = false;
            try
            {
                try
                {
                    var plugin = Document.Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();
                    if (plugin != null)
                    {
                        container = plugin.GetCurrentTransactionFor(Topology);

                        transaction = container.GetOrCreateTransaction();
                    }

                    if (transaction == null)
                    {
                        hasTempTransaction = true;

                        transaction = new TopologyTransaction(Document.Connection, Topology);
                    }

                    var hashMap = GetLinks(treeNode, transaction);
                    
                    if (hashMap.Count == 0)
                    {
                        // Returning here skips the rebuild below. The finally block still saves
                        // and disposes a temporary transaction.
                        return;
                    }

                    // The confirm box states how many links will be removed, with the count
                    // formatted for the current culture.
                    if (!Document.ApplicationObject.ConfirmBox(string.Format(Resources.QuestionDisconnect, hashMap.Count.ToString(NumberFormatInfo.CurrentInfo)), ProductInfo.CurrentProductName))
                    {
                        return;
                    }
                    
                    // The keys are Link objects taken from this same transaction, so they are
                    // removed from it directly.
                    foreach (var link in hashMap.Keys)
                    {
                        transaction.RemoveLink(link);
                    }
                }
                finally
                {
                    if (transaction != null && hasTempTransaction)
                    {
                        SaveToDatabase(transaction);
                        transaction.Dispose();
                    }
                    if (container != null)
                    {
                        container.Dispose();
                    }

                }
            }
            catch (Exception exc)
            {
                CanHandleExceptionResult result = exc.CanHandleException(Document.Connection);

                if (!result.Response.Test(Response.RetryAllow))
                {
                    throw;
                }

                Document.ApplicationObject.ShowErrorMessage(exc, Resources.ActionDisconnect, result.GetMessageFor(Response.RetryAllow));
            }

            // The tree is rebuilt and highlighted after removal, or after an error that allows a
            // retry. No node is reselected here, so InitTree's own SelectNode call decides the
            // selection.
            InitTree();

            ExpandAll();

            HighlightAll();

            RefreshFlyIn();
        }

        #endregion

        #region Set Flow

        /// <summary>
        /// Fires when setflow action is executed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The selectionEventArgs.</param>
        private void setFlowAction_Execute(object sender, SelectionEventArgs e)
        {
            var treeNode = e.TreeNode as TreeNode;
            
            // Without a root feature or a topology there are no links to edit.
            if (rootFeature == null || Topology == null)
            {
                return;
            }
            
            ITopologyTransactionContainer container = null;
            TopologyTransaction transaction = null;
            bool hasTempTransaction = false;
            try
            {
                try
                {
                    var plugin = Document.Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();
                    if (plugin != null)
                    {
                        container = plugin.GetCurrentTransactionFor(Topology);

                        transaction = container.GetOrCreateTransaction();
                    }

                    if (transaction == null)
                    {
                        hasTempTransaction = true;

                        transaction = new TopologyTransaction(Document.Connection, Topology);
                    }

                    // Maps each of the root's links to a selected feature to true when the link is
                    // stored toward the root.
                    var linkMap = GetLinks(treeNode, transaction);

                    if (linkMap.Count > 0)
                    {
                        // The dialog's starting flow is read from the root's side, with links
                        // stored toward the root reversed first. A single link gives its own flow;
                        // when the loop finds a mismatch, the topology's default flow is used
                        // instead.
                        var direction = (Flow)Int32.MinValue;
                        bool allSame = true;

                        foreach (var pair in linkMap)
                        {
                            Flow flow = pair.Key.Flow;
                            if (pair.Value)
                            {
                                flow = Link.Reversed(flow);
                            }
                            if (linkMap.Count == 1)
                            {
                                direction = flow;
                            }
                            else if (direction != flow)
                            {
                                allSame = false;
                                break;
                            }
                        }

                        if (!allSame)
                        {
                            direction = Topology.DefaultFlow;
                        }

                        // The dialog is shown without waiting for it. The change is applied later
                        // in dialog_Confirmed with a transaction of its own, so this transaction
                        // is only used to read the links.
                        var dialog = new SetFlowDialogWeb(this.Document, rootFeature, linkMap);
                        dialog.Confirmed += dialog_Confirmed;

                        dialog.Flow = direction;
                        dialog.Show();
                    }
                }
                finally
                {
                    if (transaction != null && hasTempTransaction)
                    {
                        SaveToDatabase(transaction);
                        transaction.Dispose();
                    }
                    if (container != null)
                    {
                        container.Dispose();
                    }
                }
            }
            catch (Exception exc)
            {
                CanHandleExceptionResult result = exc.CanHandleException(Document.Connection);

                if (!result.Response.Test(Response.RetryAllow))
                {
                    throw;
                }

                Document.ApplicationObject.ShowErrorMessage(exc, Resources.ActionSetFlow, result.GetMessageFor(Response.RetryAllow));
            }
        }

        /// <summary>
        /// Applies the flow chosen in SetFlowDialogWeb once the user confirms with OK; any other
        /// result changes nothing.
        /// </summary>
        private void dialog_Confirmed(object sender, ConfirmedEventArgs e)
        {
            if (rootFeature == null || Topology == null)
            {
                return;
            }

            var dialog = (SetFlowDialogWeb)sender;

            // The dialog is ignored when the root has changed since it opened, so its links are
            // never applied to another root's tree.
            if (dialog.Feature == null || dialog.Feature != rootFeature)
            {
                return;
            }

            if (e.Result == DialogResult.OK)
            {
                ITopologyTransactionContainer container = null;
                TopologyTransaction transaction = null;
                bool hasTempTransaction = false;
                try
                {
                    try
                    {
                        var plugin = Document.Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();
                        if (plugin != null)
                        {
                            container = plugin.GetCurrentTransactionFor(Topology);

                            transaction = container.GetOrCreateTransaction();
                        }

                        if (transaction == null)
                        {
                            hasTempTransaction = true;

                            transaction = new TopologyTransaction(Document.Connection, Topology);
                        }

                        // Each link gets the chosen flow when it is stored from the root's side,
                        // and the reversed flow when the dialog marks it as stored toward the
                        // root. Both therefore read the same from the root.
                        Flow flowReverse = Link.Reversed(dialog.Flow);
                        foreach (KeyValuePair<KeyValuePair<long, long>, bool> pair in dialog.Links)
                        {
                            var link = pair.Key;
                            // The link is looked up again in this transaction, among the links of
                            // the pair's key FID, as the one whose other end is the pair's value
                            // FID. A pair with no such link is left unchanged.
                            var links = transaction.GetLinks(link.Key, false);
                            Link link2 = null;
                            foreach (var l in links)
                            {
                                if (l.GetOtherFid(link.Key) == link.Value)
                                {
                                    link2 = l;
                                }
                            }

                            if (link2 != null)
                            {
                                link2.Flow = !pair.Value ? dialog.Flow : flowReverse;
                            }
                        }
                    }
                    finally
                    {
                        if (transaction != null && hasTempTransaction)
                        {
                            SaveToDatabase(transaction);
                            transaction.Dispose();
                        }
                        if (container != null)
                        {
                            container.Dispose();
                        }
                    }
                }
                catch (Exception exc)
                {
                    CanHandleExceptionResult result = exc.CanHandleException(Document.Connection);

                    if (!result.Response.Test(Response.RetryAllow))
                    {
                        throw;
                    }

                    Document.ApplicationObject.ShowErrorMessage(exc, Resources.ActionSetFlow, result.GetMessageFor(Response.RetryAllow));
                }

                // The tree is rebuilt after the flows change, or after an error that allows a
                // retry, so the links move to their new category nodes.
                InitTree();

                ExpandAll();

                RefreshFlyIn();
            }
        }

        #endregion
        #endregion

        #region Internal Methods

        /// <summary>
        /// Resolved by the stored ID on every call, so it always returns the connection's current
        /// topology object for that ID.
        /// </summary>
        public LogicalTopology Topology
        {
            get
            {
                return (LogicalTopology)Document.Connection.Topologies[topologyId];
            }
        }
        

        /// <summary>
        /// Setting the root does not rebuild the tree. InitTree must be called afterwards to show
        /// the new root's links.
        /// </summary>
        public Feature RootFeature
        {
            get
            {
                return this.rootFeature;
            }
            set
            {
                this.rootFeature = value;
            }
        }

        /// <summary>
        /// Searches the whole tree breadth first and matches by FID, so a different object for the
        /// same feature still counts as present. A null argument throws ArgumentNullException.
        /// </summary>
        public bool IsInTree(Feature feature)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }

            var queue = new Queue<TreeNode>();
            foreach (TreeNode node in TreeView.Nodes)
            {
                queue.Enqueue(node);
            }

            while (queue.Count > 0)
            {
                var node = queue.Dequeue();

                var feat = node.Tag as Feature;
                if (feat != null && feature.FID == feat.FID)
                {
                    return true;
                }

                foreach (TreeNode n in node.Nodes)
                {
                    queue.Enqueue(n);
                }
            }

            return false;
        }

        /// <summary>
        /// Walks the tree breadth first, collects the features of all feature-tagged nodes (the
        /// root and every linked feature), and highlights them on the map together.
        /// </summary>
        public void HighlightAll()
        {
            var features = new FeatureList();
            var queue = new Queue<TreeNode>();
            foreach (TreeNode node in TreeView.Nodes)
            {
                queue.Enqueue(node);
            }

            while (queue.Count > 0)
            {
                var node = queue.Dequeue();

                var feature = node.Tag as Feature;
                if(feature != null)
                {
                    features.Add(feature);
                }

                foreach (TreeNode n in node.Nodes)
                {
                    queue.Enqueue(n);
                }
            }

            Document.Map.HighlightFeatures(features, HighlightModes.Highlight, false);
        }

        /// <summary>
        /// Breadth-first walk that expands every node that has children. Leaf nodes are left
        /// untouched.
        /// </summary>
        private void ExpandAll()
        {
            var queue = new Queue<TreeNode>();
            foreach (TreeNode node in TreeView.Nodes)
            {
                queue.Enqueue(node);
            }

            while (queue.Count > 0)
            {
                var node = queue.Dequeue();

                if (node.Nodes.Count > 0)
                {
                    node.Expanded = true;

                    foreach (TreeNode n in node.Nodes)
                    {
                        queue.Enqueue(n);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty list for a null node, so callers can always test Count.
        /// </summary>
        private FeatureList GetFeatures(TreeNode node)
        {
            var result = new FeatureList();
            if (node != null)
            {
                GetFeatures(node, result);
            }
            return result;
        }

        private void GetFeatures(TreeNode node, FeatureList result)
        {
            var feature = node.Tag as Feature;
            if (feature != null)
            {
                result.Add(feature);
            }

            // The root node contributes only its own feature. Any other node also adds the
            // features of all its descendants; for example, a flow category yields its linked
            // features without the root.
            if (node != RootNode)
            {
                foreach (TreeNode child in node.Nodes)
                {
                    GetFeatures(child, result);
                }
            }
        }

        private HashMap<Link, bool> GetLinks(TreeNode node, TopologyTransaction transaction)
        {
            // Keyed by reference, so each Link object from the transaction appears once.
            var result = new HashMap<Link, bool>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.ReferenceEqualityComparer<Link>.Instance);
            FeatureList features = GetFeatures(node);

            var ids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(features.Count, Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
            foreach (Feature feature in features)
            {
                ids.Put(feature.FID);
            }
            
            // The value is false when the link is stored from the root to a selected feature, and
            // true when it is stored from a selected feature to the root.
            long rootId = rootFeature.FID;
            foreach (Link link in transaction.GetLinks(rootFeature.FID, true))
            {
                if (link.FidFrom == rootId)
                {
                    if (ids.Contains(link.FidTo))
                    {
                        result.Put(link, false);
                    }
                }
                else
                {
                    if (ids.Contains(link.FidFrom))
                    {
                        result.Put(link, true);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Opens the document dialog for all given features, each identified by a feature class and
        /// FID pair.
        /// </summary>
        private void OpenGenericDialog(ICollection<Feature> features)
        {
            var fcFids = new List<FcFidPair>();
            foreach (Feature feature in features)
            {
                fcFids.Add(new FcFidPair(feature));
            }
            Document.OpenDialog(fcFids);
        }

        /// <summary>
        /// Restores a selection after a rebuild, searching breadth first: feature tags match by FID
        /// and Flow tags match by Equals.
        /// </summary>
        private void SelectNode(object tag)
        {
            if (tag != null)
            {
                var feature = tag as Feature;

                var queue = new Queue<TreeNode>();
                foreach (TreeNode node in TreeView.Nodes)
                {
                    queue.Enqueue(node);
                }

                while (queue.Count > 0)
                {
                    var node = queue.Dequeue();

                    if (feature != null)
                    {
                        var nodeFeature = node.Tag as Feature;
                        if (nodeFeature != null && nodeFeature.FID == feature.FID)
                        {
                            this.TreeView.SelectedNode = node;
                            return;
                        }
                    }
                    else if (node.Tag is Flow && node.Tag.Equals(tag))
                    {
                        this.TreeView.SelectedNode = node;
                        return;
                    }

                    foreach (TreeNode n in node.Nodes)
                    {
                        queue.Enqueue(n);
                    }
                }
            }

            // Fallback when there is no tag or no match: the first top-level node is selected, and
            // nothing is selected when the tree is empty.
            foreach (TreeNode node in TreeView.Nodes)
            {
                this.TreeView.SelectedNode = node;
                return;
            }
        }

        private void RefreshFlyIn()
        {
            this.Document.ApplicationObject.Documents.Refresh();
        }

        /// <summary>
        /// Writes a temporary transaction and waits for its writer to finish.
        /// </summary>
        private void SaveToDatabase(TopologyTransaction transaction)
        {
            string message;
            try
            {
                transaction.SaveToDb();
                transaction.Writer.WaitForCompletion();
            }
            catch (Exception ex)
            {
                bool isDBError = false;
                var current = ex;
                // Walks the inner-exception chain. A database operation error or a
                // LinksLockedException at any depth is logged and shown to the user through an
                // interaction instead of being thrown; any other exception is rethrown.
                while (current != null)
                {
                    if (IndustryModelException.IsDatabaseOperationException(current) ||
                        (current is LinksLockedException))
                    {
                        isDBError = true;
                        break;
                    }
                    current = current.InnerException;
                }

                if (isDBError)
                {
                    // The message uses the text of the matching inner exception, not the outer
                    // one.
                    message = string.Format(Resources.CanNotUpdateTopology, transaction.Topology.Caption, current.Message);
                    ILog logger = LogManager.GetLogger(typeof(LogicalTopologyRules));
                    logger.Error(message, ex);
                    Document.ApplicationObject.Interaction(
                        delegate(object sender, InteractionEventArgs e)
                        {
                            Document.ApplicationObject.MessageBox(message, Resources.Error);
                        });
                }
                else
                {
                    throw;
                }
            }
        }

        #endregion

        /// <summary>
        /// Orders features for the tree by feature class caption in the current culture, then by
        /// FID. For example, two features of the same class with FIDs 12 and 5 are listed as 5,
        /// then 12.
        /// </summary>
        public int Compare(Feature x, Feature y)
        {
            int result = CultureInfo.CurrentCulture.CompareInfo.Compare(x.FeatureClass.Caption, y.FeatureClass.Caption);
            if (result == 0)
            {
                result = Autodesk.Map.IM.Collections.Generic.Comparers.Int64Comparer.Instance.Compare(x.FID, y.FID);
            }
            return result;
        }
    }
}
