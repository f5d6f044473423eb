/*
 * Drives a Windows Forms tree that shows one root feature and, under Forward, Backward and Both
 * nodes, the features linked to it in a logical topology, and lets the user edit those links.
 * InitActions keeps four of the base class's actions, wires them to local handlers and adds
 * explore, connect, disconnect and set-flow actions, whose enabled state the adapt handlers
 * recompute for each selected node. InitTree rebuilds the whole tree from the topology's links.
 * Connect, disconnect, set flow and drag-and-drop each open the current editing transaction or a
 * new standalone one, change links, save and dispose a standalone transaction, and then call
 * InitTree again. Every handler reads the shared rootFeature and topologyId state, and the class
 * is also the comparer that sorts linked features by class caption and then FID.
 */
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.LogicalTopology.Analysis;

using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;

using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.LogicalTopology.FeatureRules.Properties;
using Autodesk.Map.IM.CommandRegistry.API.Util;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Exception;
using Action = Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using Flow = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow;

namespace Autodesk.Map.IM.LogicalTopology.FeatureRules.FlyIn
{
    /// <summary>
    /// Implements IComparer&lt;Feature&gt; so InitTree can pass the controller itself to List.Sort
    /// when ordering the features under each direction node.
    /// </summary>
    class FeatureExplorerControllerDesktop : AbstractDesktopFeatureExplorerController, IComparer<Feature>
    {
        /// <summary>
        /// Raised only from the tree's KeyDown handler when F5 is pressed without modifiers; the
        /// controller does not rebuild itself on F5, so subscribers decide what a refresh does.
        /// </summary>
        public delegate void RefreshRequestedEventHandler(object sender, EventArgs e);
        public event RefreshRequestedEventHandler RefreshRequested;

        /// <summary>
        /// Ids of the separator and the four actions this controller adds to the base action list;
        /// each id is passed straight to the ActionSeparator or Action constructor.
        /// </summary>
        const string separatorId = "LOGICAL_TOPOLOGY_SEPARATOR";
        const string exploreId = "LOGICAL_TOPOLOGY_EXPOLRE";
        const string connectId = "LOGICAL_TOPOLOGY_CONNECT";
        const string disconnectId = "LOGICAL_TOPOLOGY_DISCONNECT";
        const string setFlowId = "LOGICAL_TOPOLOGY_SET_FLOW";

        /// <summary>
        /// Fly-in that owns this controller; handlers call it to reopen on another feature, to ask
        /// the user to pick a feature, or to show the "no feature selected" state.
        /// </summary>
        readonly ConnectivityFlyInDesktop flyIn;
        /// <summary>
        /// Only the topology's ID is kept; the Topology property looks the object up again on each
        /// access, and a null topology at construction is stored as -1.
        /// </summary>
        readonly long topologyId;
        /// <summary>
        /// Feature shown at the tree root; when it is null InitTree shows only a message node, the
        /// editing handlers return early and the link actions stay disabled.
        /// </summary>
        Feature rootFeature;
        /// <summary>
        /// Remembers which TreeView instance already has this controller's event handlers attached,
        /// so InitTree attaches them once per instance.
        /// </summary>
        TreeView myTreeView;

        /// <summary>
        /// Image list assigned to the tree; imageIndexes maps a feature class type to the index of
        /// its icon in that list.
        /// </summary>
        readonly ImageList imageList;
        readonly IDictionary<FeatureClassType, int> imageIndexes;

        /// <summary>
        /// The base controller receives the fly-in's document and two null arguments; the topology
        /// is reduced to its ID and the image data is stored for InitTree.
        /// </summary>
        public FeatureExplorerControllerDesktop(ConnectivityFlyInDesktop flyIn, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology, ImageList imageList, IDictionary<FeatureClassType, int> imageIndexes) 
            : base(flyIn.Document, null, null)
        {
            this.flyIn = flyIn;
            topologyId = topology == null ? -1 : topology.ID;

            this.imageList = imageList;
            this.imageIndexes = imageIndexes;
        }

        #region Public Properties

        /// <summary>
        /// Each access looks the topology up by topologyId in the connection's topology collection
        /// and casts it; callers test the result against null before using it.
        /// </summary>
        public Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology Topology
        {
            get
            {
                return (Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology) Document.Connection.Topologies[topologyId];
            }
        }

        /// <summary>
        /// Setting the root does not touch the tree; InitTree has to be called afterwards for the
        /// change to show.
        /// </summary>
        public Feature RootFeature
        {
            get
            {
                return rootFeature;
            }
            set
            {
                rootFeature = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Breadth-first search over every node in the tree, matching by FID rather than by
        /// reference, so a different Feature instance with the same FID counts as present; a null
        /// argument throws ArgumentNullException.
        /// </summary>
        public bool IsInTree(Feature feature)
        {
            if (feature == null)
                throw new ArgumentNullException("feature");

            // The queue starts with the top-level nodes; children are enqueued as each node is
            // examined, so the whole tree is visited level by level.
            Queue<TreeNode> queue = new Queue<TreeNode>();
            foreach (TreeNode node in TreeView.Nodes)
                queue.Enqueue(node);

            while (queue.Count > 0)
            {
                TreeNode node = queue.Dequeue();

                Feature nodeFeature = node.Tag as Feature;
                if (nodeFeature != null && feature.FID == nodeFeature.FID)
                    return true;

                foreach (TreeNode child in node.Nodes)
                    queue.Enqueue(child);
            }

            return false;
        }

        /// <summary>
        /// Builds the action list: of the base actions only open generic, highlight, unhighlight
        /// and zoom to are kept, each hooked to a local Execute and adapt handler, followed by a
        /// separator and the four topology actions.
        /// </summary>
        public override ICollection<Action> InitActions()
        {
            List<Action> actions = new List<Action>();
            foreach (Action action in base.Actions)
            {
                // Open generic uses the plain feature adapt handler, so it is enabled whenever the
                // selected node yields at least one feature.
                if (action.Id.Equals("TB_ACT_OPEN_GENERIC"))
                {
                    action.Execute += new EventHandler<SelectionEventArgs>(openGenericAction_Execute);
                    action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(action_AdaptFeatureActionToSelection);
                }
                else if (action.Id.Equals("TB_ACT_HIGHLIGHT"))
                {
                    action.Execute += new EventHandler<SelectionEventArgs>(highlightAction_Execute);
                    action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(highlightAction_AdaptActionToSelection);
                }
                else if (action.Id.Equals("TB_ACT_UNHIGHLIGHT"))
                {
                    action.Execute += new EventHandler<SelectionEventArgs>(unhighlightAction_Execute);
                    action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(unhighlightAction_AdaptActionToSelection);
                }
                else if (action.Id.Equals("TB_ACT_ZOOM_TO"))
                {
                    action.Execute += new EventHandler<SelectionEventArgs>(zoomToAction_Execute);
                    action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(zoomToAction_AdaptActionToSelection);
                }
                else
                {
                    // Any other base action is skipped here, before it is disabled or added, so it
                    // never appears in this explorer.
                    continue;
                }

                // Kept base actions start disabled; their adapt handlers enable them once a node
                // is selected.
                action.Enabled = false;
                actions.Add(action);
            }

            actions.Add(new ActionSeparator(separatorId));

            Action exploreAction = new Action(exploreId);
            exploreAction.Execute += new EventHandler<SelectionEventArgs>(exploreAction_Execute);
            exploreAction.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(exploreAction_AdaptActionToSelection);
            exploreAction.ImagePath = (IconNames.Network).ToString();
            exploreAction.Caption = Resources.SelectFeatureToExplore;
            exploreAction.Tooltip = Resources.SelectFeatureToExploreTooltip;
            exploreAction.Allowed = true;
            // Explore is the only added action that may start enabled, and only if the map
            // currently supports selecting a feature, since with no node selected it asks the user
            // to pick one.
            exploreAction.Enabled = Document.Map.IsValid(MapLogic.Members.SelectFeature);
            exploreAction.VisibleInContextMenu = true;
            exploreAction.VisibleInToolbar = true;
            actions.Add(exploreAction);

            Action connectAction = new Action(connectId);
            connectAction.Execute += new EventHandler<SelectionEventArgs>(connectAction_Execute);
            connectAction.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(connectAction_AdaptActionToSelection);
            connectAction.ImagePath = (IconNames.Core_New).ToString();
            connectAction.Caption = Resources.ActionCreateNewConnection;
            connectAction.Tooltip = Resources.ActionCreateNewConnectionTooltip;
            connectAction.Allowed = true;
            // Connect starts disabled; connectAction_AdaptActionToSelection enables it for the
            // root node, a direction node or no feature node when the connectivity class is
            // editable.
            connectAction.Enabled = false;
            connectAction.VisibleInContextMenu = true;
            connectAction.VisibleInToolbar = true;
            actions.Add(connectAction);

            Action disconnectAction = new Action(disconnectId);
            disconnectAction.Execute += new EventHandler<SelectionEventArgs>(disconnectAction_Execute);
            // Disconnect and set flow share one adapt handler, which enables them only when the
            // selected node yields a feature currently connected to the root.
            disconnectAction.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(action_AdaptLinkActionToSelection);
            disconnectAction.ImagePath = (IconNames.DeleteJob).ToString();
            disconnectAction.Caption = Resources.ActionDisconnect;
            disconnectAction.Tooltip = Resources.ActionDisconnectTooltip;
            disconnectAction.Allowed = true;
            disconnectAction.Enabled = false;
            disconnectAction.VisibleInContextMenu = true;
            disconnectAction.VisibleInToolbar = true;
            actions.Add(disconnectAction);

            Action setFlowAction = new Action(setFlowId);
            setFlowAction.Execute += new EventHandler<SelectionEventArgs>(setFlowAction_Execute);
            setFlowAction.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(action_AdaptLinkActionToSelection);
            setFlowAction.ImagePath = (IconNames.ArrowBlueS).ToString();
            setFlowAction.Caption = Resources.ActionSetFlow;
            setFlowAction.Tooltip = Resources.ActionSetFlowTooltip;
            setFlowAction.Allowed = true;
            setFlowAction.Enabled = false;
            setFlowAction.VisibleInContextMenu = true;
            setFlowAction.VisibleInToolbar = true;
            actions.Add(setFlowAction);

            return actions;
        }

        /// <summary>
        /// Rebuilds with the default "no feature selected" text as the message shown when there is
        /// no root or topology.
        /// </summary>
        public override void InitTree()
        {
            InitTree(Resources.NoFeatureSelected);
        }

        /// <summary>
        /// Rebuilds the tree from scratch: clears it, adds the root node with one child per flow
        /// direction and the linked features under each, expands everything and reselects the node
        /// that was selected before.
        /// </summary>
        public void InitTree(string messageIfNoSelection)
        {
            // Handlers are attached only when the TreeView reference changes; attaching them on
            // every rebuild would stack duplicates and run each drag, key and click handler
            // several times.
            if (!ReferenceEquals(TreeView, myTreeView))
            {
                myTreeView = TreeView;

                myTreeView.AllowDrop = true;
                myTreeView.ItemDrag += new ItemDragEventHandler(TreeView_ItemDrag);
                myTreeView.DragOver += new DragEventHandler(TreeView_DragOver);
                myTreeView.DragDrop += new DragEventHandler(TreeView_DragDrop);
                myTreeView.KeyDown += new KeyEventHandler(myTreeView_KeyDown);
                myTreeView.Click += new EventHandler(myTreeView_Click);

                myTreeView.ImageList = imageList;
            }

            // The selected node's tag, a Feature or a Flow, is kept so SelectNode can select the
            // matching node in the rebuilt tree.
            object selectedTag = null;
            TreeNode selectedNode = TreeView.SelectedNode;
            if (selectedNode != null)
            {
                selectedTag = selectedNode.Tag;
            }

            try
            {
                // BeginUpdate is paired with EndUpdate in the outer finally, so drawing resumes
                // even when the early return below or an exception leaves the method.
                TreeView.BeginUpdate();

                //remove any nodes
                TreeView.Nodes.Clear();

                // With no root feature or no resolvable topology the tree gets a single message
                // node, which is selected; the outer finally still ends the update.
                if (rootFeature == null || Topology == null)
                {
                    //show no feature selected or analysis failed
                    TreeNode noneNode = new TreeNode();
                    noneNode.Text = messageIfNoSelection;
                    TreeView.Nodes.Add(noneNode);

                    TreeView.SelectedNode = TreeView.Nodes[0];
                    return;
                }

                TreeNode rootNode = new TreeNode();
                rootNode.Text = rootFeature.GetStringForUser();

                // The root node uses the icon mapped to its feature class type, falling back to
                // image 0 when the type has no entry.
                if (imageIndexes.TryGetValue(rootFeature.FeatureClass.Type, out var index))
                {
                    rootNode.ImageIndex = index;
                    rootNode.SelectedImageIndex = index;
                }
                else
                {
                    rootNode.ImageIndex = rootNode.SelectedImageIndex = 0;
                }

                rootNode.Tag = rootFeature;

                // If the logical topology rules plug-in is loaded, its current transaction for
                // this topology is reused; otherwise a standalone transaction is created and
                // disposeTransaction marks it to be saved and disposed in the finally block below.
                ITopologyTransactionContainer transactionContainer = null;
                TopologyTransaction transaction = null;
                bool disposeTransaction = false;
                try
                {
                    //check if topology is currently being edited
                    LogicalTopologyRules rules = Document.Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();
                    if (rules != null)
                    {
                        transactionContainer = rules.GetCurrentTransactionFor(Topology);
                        transaction = transactionContainer.GetOrCreateTransaction();
                    }
                    if (transaction == null)
                    {
                        disposeTransaction = true;
                        transaction = new TopologyTransaction(Document.Connection, Topology);
                    }

                    //search for link in current draft
                    MultiHashMap<Flow, TopologyFeature, List<TopologyFeature>> links = new MultiHashMap<Flow, TopologyFeature, List<TopologyFeature>>(ContainerManipulators.ListManipulator<TopologyFeature>.Instance);
                    MultiHashMap<long, long, List<long>> allTargets = new MultiHashMap<long, long, List<long>>(EqualityComparers.Int64EqualityComparer.Instance, ContainerManipulators.CollectingListManipulator<long>.Instance);
                    // Links are returned with the root at either end; the branch below decides
                    // which end is the other feature.
                    foreach (Link link in transaction.GetLinks(rootFeature.FID, true))
                    {
                        //adapt link direction
                        if (link.FidFrom == rootFeature.FID)
                        {
                            // A link whose other end cannot be resolved is removed from the
                            // transaction and not shown; with a standalone transaction that
                            // removal is written by SaveToDatabase in the finally block.
                            if (link.To == null)
                            {
                                transaction.RemoveLink(link);
                                continue;
                            }

                            links.PutValue(link.Flow, link.To);
                            allTargets.PutValue(link.To.Definition.FcId, link.To.Fid);
                        }
                        else
                        {
                            if (link.From == null)
                            {
                                transaction.RemoveLink(link);
                                continue;
                            }

                            // When the root is the link's target, the link is filed under
                            // Link.Reversed of its flow, so every entry in links describes the
                            // direction from the root's point of view.
                            links.PutValue(Autodesk.Map.IM.LogicalTopology.OnlineMode.Link.Reversed(link.Flow), link.From);
                            allTargets.PutValue(link.From.Definition.FcId, link.From.Fid);
                        }
                    }

                    // Loads the actual Feature objects for all targets, class by class, into a map
                    // keyed by FID; the capacity is the total number of collected FIDs.
                    HashMap<long, Feature> fids = new HashMap<long, Feature>(allTargets.ValuesCount);
                    foreach (KeyValuePair<long, ICollection<long>> itFc in allTargets)
                    {
                        FeatureClass fc = Document.Connection.FeatureClasses[itFc.Key];
                        foreach (Feature feature in fc.GetFeatures(true, itFc.Value))
                            fids.Add(feature.FID, feature);
                    }

                    // Every Flow value is visited, but only Forward, Backward and Both get a node;
                    // the continue in the default case skips to the next enum value. Each of those
                    // three nodes is created even when no feature is linked that way.
                    Array directions = Enum.GetValues(typeof(Flow));
                    foreach (Flow direction in directions)
                    {
                        string text;
                        switch (direction)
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

                        TreeNode directionNode = new TreeNode();
                        directionNode.Text = text;
                        // The direction node's tag is the Flow value itself; connect,
                        // drag-and-drop and SelectNode find direction nodes by testing the tag for
                        // Flow.
                        directionNode.Tag = direction;

                        // Direction nodes take their icon index from TiffImageListProvider rather
                        // than from imageIndexes.
                        directionNode.ImageIndex = directionNode.SelectedImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.SymXY.ToString());

                        rootNode.Nodes.Add(directionNode);

                        //collect all features
                        ICollection<TopologyFeature> topologyFeatures;
                        if (links.TryGetValue(direction, out topologyFeatures))
                        {
                            List<Feature> linkedFeatures = new List<Feature>(topologyFeatures.Count);
                            foreach (TopologyFeature link in topologyFeatures)
                            {
                                Feature feature;
                                // A linked FID that did not load as a feature is treated as a
                                // dangling link: the link between the root and that FID is
                                // searched and removed instead of being shown.
                                if (fids.TryGetValue(link.Fid, out feature))
                                {
                                    linkedFeatures.Add(feature);
                                }
                                else
                                {
                                    //feature does not exists -> remove link
                                    Autodesk.Map.IM.LogicalTopology.OnlineMode.Link linkToRemove = transaction.SearchLink(rootFeature.FID, link.Fid, true);
                                    if (linkToRemove != null)
                                    {
                                        transaction.RemoveLink(linkToRemove);
                                    }
                                }
                            }
                            // Sorts with this controller's Compare, so features are grouped by
                            // class caption and ordered by FID inside each class.
                            linkedFeatures.Sort(this);

                            //create node for each node in links
                            foreach (Feature linked in linkedFeatures)
                            {
                                TreeNode linkedNode = new TreeNode();

                                linkedNode.Text = linked.GetStringForUser();
                                linkedNode.Tag = linked;

                                // Unlike the root, a linked feature whose class type has no entry
                                // in imageIndexes keeps its unset image index.
                                if (imageIndexes.TryGetValue(linked.FeatureClass.Type, out index))
                                {
                                    linkedNode.ImageIndex = index;
                                    linkedNode.SelectedImageIndex = index;
                                }

                                directionNode.Nodes.Add(linkedNode);
                            }
                        }
                    }

                    // The root is added only after all its children are built, then every node is
                    // expanded and the previous selection restored, falling back to the first
                    // node.
                    TreeView.Nodes.Add(rootNode);
                    ExpandAll();

                    //select node with old tag
                    SelectNode(selectedTag);

                    TreeView.Parent.Enabled = TreeView.Nodes.Count > 0;
                }
                finally
                {
                    // A standalone transaction is saved here even though InitTree only reads
                    // links, which writes any dangling-link removals made above; the rules
                    // container is disposed in either case.
                    if (transaction != null && disposeTransaction)
                    {
                        SaveToDatabase(transaction);
                        transaction.Dispose();
                    }
                    if (transactionContainer != null)
                    {
                        transactionContainer.Dispose();
                    }
                }
            }
            finally
            {
                TreeView.EndUpdate();
            }
        }

        /// <summary>
        /// Highlights every feature in the tree, the root and all linked features, by walking all
        /// nodes breadth-first; does nothing if the map does not currently support highlighting.
        /// </summary>
        public void HighlightAll()
        {
            if (!Document.Map.IsValid(MapLogic.Members.HighlightFeatures))
            {
                return;
            }

            FeatureList allFeatures = new FeatureList();

            Queue<TreeNode> queue = new Queue<TreeNode>();
            foreach (TreeNode node in TreeView.Nodes)
                queue.Enqueue(node);
            while (queue.Count > 0)
            {
                TreeNode node = queue.Dequeue();

                if (node.Tag is Feature feature)
                {
                    allFeatures.Add(feature);
                }

                foreach (TreeNode child in node.Nodes)
                    queue.Enqueue(child);
            }

            Document.Map.HighlightFeatures(allFeatures, Autodesk.Map.IM.Map.MapLogic.HighlightModes.Highlight, false);
        }

        #endregion

        #region disableactions

        /// <summary>
        /// Enables highlight when the selected node yields at least one feature and picks the icon
        /// by count: more than one feature gets the multi-selection icon. A missing topology or a
        /// disconnected map disables it.
        /// </summary>
        private void highlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            Action action = (Action)sender;
            if (Topology == null || !Document.Map.IsConnected(false))
            {
                action.Enabled = false;
                return;
            }

            TreeNode node = e.TreeNode as TreeNode;
            // GetFeatures does not descend from top-level nodes, so selecting the root counts only
            // the root, while selecting a direction node with three children counts 3.
            int featureCount = GetFeatures(node).Count;

            if (featureCount > 1)
            {
                action.ImagePath = (IconNames.HighlightSelectedGraphicalObject).ToString();
            }
            else
            {
                action.ImagePath = (IconNames.Hightlight).ToString();
            }

            action.Enabled = featureCount > 0;
        }

        /// <summary>
        /// Unhighlight does not depend on the selection; it is enabled whenever the topology exists
        /// and the map is connected.
        /// </summary>
        private void unhighlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            Action action = (Action)sender;

            if (Topology == null || !Document.Map.IsConnected(false))
            {
                action.Enabled = false;
                return;
            }

            action.Enabled = true;
        }

        /// <summary>
        /// Adds the map connection check to the plain feature rule, since zooming needs a connected
        /// map.
        /// </summary>
        private void zoomToAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            Action action = (Action)sender;
            if (Topology == null || !Document.Map.IsConnected(false))
            {
                action.Enabled = false;
                return;
            }

            action_AdaptFeatureActionToSelection(sender, e);
        }

        /// <summary>
        /// Enables the action when the selected node yields at least one feature; a null node gives
        /// an empty list and so disables it.
        /// </summary>
        private void action_AdaptFeatureActionToSelection(object sender, SelectionEventArgs e)
        {
            Action action = (Action)sender;

            if (Topology == null)
            {
                action.Enabled = false;
                return;
            }

            TreeNode node = e.TreeNode as TreeNode;
            int featureCount = GetFeatures(node).Count;

            action.Enabled = featureCount > 0;
        }

        /// <summary>
        /// Connect links the map selection to the root, so it is offered only when the connectivity
        /// class is editable in the selected job and not read-only, and not on a linked feature's
        /// node.
        /// </summary>
        private void connectAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            Action action = (Action)sender;
            if (Topology == null || !Document.Map.IsConnected(false))
            {
                action.Enabled = false;
                return;
            }

            TreeNode node = e.TreeNode as TreeNode;

            if (!Topology.ConnectivityClass.ModifiableInSelectedJob || Topology.ConnectivityClass.ReadOnly)
            {
                action.Enabled = false;
                return;
            }
            else if (node != null && node.Tag != null && node.Tag is Feature && node.Tag != rootFeature)
            {
                action.Enabled = false;
                return;
            }

            action.Enabled = true;
        }

        /// <summary>
        /// Shared by disconnect and set flow: enabled only when there is a root, the connectivity
        /// class is editable, and at least one feature under the selected node appears among the
        /// root's connections.
        /// </summary>
        void action_AdaptLinkActionToSelection(object sender, SelectionEventArgs e)
        {
            Action action = (Action)sender;

            if (Topology == null || rootFeature == null)
            {
                action.Enabled = false;
                return;
            }

            if (!Topology.ConnectivityClass.ModifiableInSelectedJob || Topology.ConnectivityClass.ReadOnly)
            {
                action.Enabled = false;
                return;
            }

            TreeNode node = e.TreeNode as TreeNode;
            FeatureList selectedFeatures = GetFeatures(node);
            if (selectedFeatures.Count == 0)
            {
                action.Enabled = false;
                return;
            }

            // The FIDs of the selected features go into a set so each connection of the root can
            // be checked with one lookup.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> fids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
            foreach (Feature feature in selectedFeatures)
            {
                fids.Put(feature.FID);
            }

            // The element finder is disposed when the block ends; for example, a direction node
            // whose first child is still connected to the root enables the action at the first
            // match and returns.
            using (IElementFinder finder = new ElementFinder(Topology))
            {
                foreach (Connection connection in finder.Connections(rootFeature.FID))
                {
                    if (fids.Contains(connection.Fid))
                    {
                        action.Enabled = true;
                        return;
                    }
                }

                action.Enabled = false;
                return;
            }
        }

        #endregion

        #region execute actions

        /// <summary>
        /// Switches the explore action between two modes: on a non-feature node or the root it
        /// offers "select a feature to explore", enabled if the map supports selection; on any
        /// other feature it offers exploring that feature and is always enabled.
        /// </summary>
        void exploreAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
        {
            Action action = (Action)sender;
            TreeNode node = (TreeNode)e.TreeNode;

            Feature feature = node.Tag as Feature;

            if (feature == null || (rootFeature != null && rootFeature.FID == feature.FID))
            {
                //no selection or selection is root -> show "Select new"
                action.ImagePath = (IconNames.Network).ToString();
                action.Caption = Resources.SelectFeatureToExplore;
                action.Tooltip = Resources.SelectFeatureToExploreTooltip;
                action.Enabled = Document.Map.IsValid(MapLogic.Members.SelectFeature);
            }
            else
            {
                action.ImagePath = (IconNames.Core_OpenFolder).ToString();
                action.Caption = Resources.ExploreConnectivity;
                action.Tooltip = Resources.ExploreConnectivityTooltip;
                action.Enabled = true;
            }
        }

        /// <summary>
        /// On a non-feature node or the root, the application command is tried first and, if it was
        /// handled, nothing else happens; otherwise the user is asked to pick a feature, falling
        /// back to the current root or to the no-selection view. On another feature, the fly-in
        /// reopens on it.
        /// </summary>
        private void exploreAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode node = (TreeNode)e.TreeNode;
            Feature feature = node.Tag as Feature;

            // The root is read once into a local, so the fallback below reopens the feature that
            // was root when the action started.
            Feature root = rootFeature;
            if (feature == null || (root != null && root.FID == feature.FID))     //no option to open same feature
            {
                //selection not available or selection is same as root -> show select dialog
                if (ApplicationExtension.SendTBCommand(Document.ApplicationObject, true, "TBCONNECTIVITY"))
                {
                    return;
                }

                if (Document.Map.IsValid(MapLogic.Members.SelectFeature) && flyIn.SelectFeatureToExplore(out feature) && feature != null)
                    flyIn.ShowFlyIn(feature);
                else if (root != null)
                    flyIn.ShowFlyIn(root);
                else
                    flyIn.ShowNoFeatureSelected();
            }
            else
            {
                flyIn.ShowFlyIn(feature);
            }
        }

        /// <summary>
        /// Opens the application's generic dialog for the features yielded by the selected node.
        /// </summary>
        void openGenericAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode node = e.TreeNode as TreeNode;
            FeatureList features = GetFeatures(node);

            OpenGenericDialog(features);
        }

        /// <summary>
        /// Unlike HighlightAll, only the features yielded by the selected node are highlighted, and
        /// an empty result leaves the map unchanged.
        /// </summary>
        void highlightAction_Execute(object sender, SelectionEventArgs e)
        {
            if (!Document.Map.IsValid(MapLogic.Members.HighlightFeatures))
            {
                return;
            }

            TreeNode node = e.TreeNode as TreeNode;
            FeatureList features = GetFeatures(node);
            if (features.Count > 0)
            {
                Document.Map.HighlightFeatures(features, Autodesk.Map.IM.Map.MapLogic.HighlightModes.Highlight, false);
            }
        }

        /// <summary>
        /// Clears every highlight on the map, not only those set from this tree.
        /// </summary>
        void unhighlightAction_Execute(object sender, SelectionEventArgs e)
        {
            Document.Map.UnhighlightFeatures();
        }

        /// <summary>
        /// Zooms the map to the combined 2D bounds of the selected features. Features with no
        /// geometry or invalid 2D bounds are ignored; for example, points at (0,0) and (10,5) give
        /// the box (0,0)–(10,5).
        /// </summary>
        void zoomToAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode node = e.TreeNode as TreeNode;
            FeatureList features = GetFeatures(node);
            if (features.Count > 0)
            {
                BoundingCube bounds = null;
                foreach (Feature feature in features)
                {
                    Geometry geometry = feature.Geometry;
                    if (geometry != null)
                    {
                        BoundingCube featureBounds = feature.Geometry.Bounds;
                        if (featureBounds.IsValid2D)
                        {
                            // The bounding cube is created lazily on the first valid bounds, so
                            // when no feature has usable bounds it stays null and no zoom happens.
                            bounds = bounds ?? new BoundingCube();
                            bounds.UpdateBounds(featureBounds);
                        }
                    }
                }

                if (bounds != null)
                {
                    //zoom to bbox of selected feature(s)
                    Document.Map.ZoomGoTo(new Autodesk.Map.IM.Graphic.Point(bounds.MinX, bounds.MinY), new Autodesk.Map.IM.Graphic.Point(bounds.MaxX, bounds.MaxY));
                }

            }
        }

        /// <summary>
        /// Connects the root to each feature in the map's current selection, not in the tree, using
        /// the flow of the nearest direction node above the clicked node or the topology's default
        /// flow, then rebuilds and highlights the tree.
        /// </summary>
        void connectAction_Execute(object sender, SelectionEventArgs e)
        {
            if (rootFeature == null || Topology == null)
                return;

            //get selection
            FeatureList selectedFeatures = Document.Map.GetFeatures();
            if (selectedFeatures == null)
                return;

            // The clicked node's tag is remembered so the same node can be selected again after
            // the rebuild.
            object tag = null;
            ITopologyTransactionContainer transactionContainer = null;
            TopologyTransaction transaction = null;
            bool disposeTransaction = false;
            try
            {
                try
                {
                    //check if topology is currently being edited
                    LogicalTopologyRules rules = Document.Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();
                    if (rules != null)
                    {
                        transactionContainer = rules.GetCurrentTransactionFor(Topology);
                        transaction = transactionContainer.GetOrCreateTransaction();
                    }
                    if (transaction == null)
                    {
                        disposeTransaction = true;
                        transaction = new TopologyTransaction(Document.Connection, Topology);
                    }


                    //connect rootFeature with selected features
                    Flow flow = transaction.Topology.DefaultFlow;
                    TreeNode node = e.TreeNode as TreeNode;
                    if (node != null)
                    {
                        tag = node.Tag;
                        // Walks up from the clicked node to the first ancestor tagged with a Flow;
                        // clicking a feature under Backward gives Backward, while clicking the
                        // root finds no Flow and keeps the default.
                        do
                        {
                            if (node.Tag is Flow)
                            {
                                flow = (Flow)node.Tag;
                                break;
                            }
                            else
                            {
                                node = node.Parent;
                            }
                        }
                        while (node != null);
                    }

                    foreach (Feature feature in selectedFeatures)
                    {
                        // The root is skipped if it is part of the map selection, so no link from
                        // a feature to itself is created.
                        if (feature.FID == rootFeature.FID)
                        {
                            continue;
                        }

                        // A pair the topology forbids is reported in a warning box and skipped;
                        // the remaining selected features are still processed.
                        if (!transaction.Topology.IsConnectionAllowed(rootFeature, feature))
                        {
                            MessageBox.Show(string.Format(Resources.ConnectionNotAllowed, rootFeature.FID, feature.FID), Topology.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            continue;
                        }

                        // If SearchLink already finds a link between the two features, the pair is
                        // left alone, so connecting twice creates no duplicate.
                        Autodesk.Map.IM.LogicalTopology.OnlineMode.Link existingLink = transaction.SearchLink(rootFeature.FID, feature.FID, true);
                        if (existingLink != null)
                        {
                            continue;
                        }

                        // The root is always the From end of a new link, so the flow taken from
                        // the tree applies as seen from the root.
                        TopologyFeature from = transaction.GetTopologyFeature(rootFeature.FID, rootFeature.FeatureClass.ID);
                        TopologyFeature to = transaction.GetTopologyFeature(feature.FID, feature.FeatureClass.ID);
                        transaction.AddLink(from, to, flow);
                    }
                }
                finally
                {
                    if (transaction != null && disposeTransaction)
                    {
                        SaveToDatabase(transaction);
                        transaction.Dispose();
                    }
                    if (transactionContainer != null)
                    {
                        transactionContainer.Dispose();
                    }
                }
            }
            catch (System.Exception exception)
            {
                // Errors that CanHandleException reports as not allowing retry are rethrown; the
                // rest are shown to the user and the tree is still rebuilt below. Database errors
                // during saving never reach here, as SaveToDatabase reports them itself.
                CanHandleExceptionResult result = exception.CanHandleException(Document.Connection);
                if (!result.Response.Test(Response.RetryAllow))
                {
                    throw;
                }
                else
                {
                    Document.ApplicationObject.ShowErrorMessage(exception, Resources.ActionCreateNewConnection, result.GetMessageFor(Response.RetryAllow));
                }
            }

            // The tree is rebuilt after the edit, all features are highlighted on the map and the
            // clicked node is selected again.
            InitTree();
            ExpandAll();
            HighlightAll();
            SelectNode(tag);
        }

        /// <summary>
        /// Removes, after a confirmation that states their count, every link between the root and
        /// the features yielded by the selected node, then rebuilds and rehighlights the tree.
        /// </summary>
        void disconnectAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode node = e.TreeNode as TreeNode;

            //get selection
            if (rootFeature == null || Topology == null)
                return;

            ITopologyTransactionContainer transactionContainer = null;
            TopologyTransaction transaction = null;
            bool disposeTransaction = false;
            try
            {
                try
                {
                    //check if topology is currently being edited
                    LogicalTopologyRules rules = Document.Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();
                    if (rules != null)
                    {
                        transactionContainer = rules.GetCurrentTransactionFor(Topology);
                        transaction = transactionContainer.GetOrCreateTransaction();
                    }
                    if (transaction == null)
                    {
                        disposeTransaction = true;
                        transaction = new TopologyTransaction(Document.Connection, Topology);
                    }

                    //get link to disconnect
                    HashMap<Autodesk.Map.IM.LogicalTopology.OnlineMode.Link, bool> links = GetLinks(node, transaction);
                    if (links.Count > 0)
                    {
                        // Answering anything but Yes returns inside the try, so the finally still
                        // saves and disposes a standalone transaction, while the rebuild below is
                        // skipped.
                        if (MessageBox.Show(string.Format(Resources.QuestionDisconnect, links.Count.ToString(System.Globalization.NumberFormatInfo.CurrentInfo)), ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            return;
                        }

                        foreach (Autodesk.Map.IM.LogicalTopology.OnlineMode.Link link in links.Keys)
                        {
                            transaction.RemoveLink(link);
                        }
                    }
                }
                finally
                {
                    if (transaction != null && disposeTransaction)
                    {
                        SaveToDatabase(transaction);
                        transaction.Dispose();
                    }
                    if (transactionContainer != null)
                    {
                        transactionContainer.Dispose();
                    }
                }
            }
            catch (System.Exception exception)
            {
                CanHandleExceptionResult result = exception.CanHandleException(Document.Connection);
                if (!result.Response.Test(Response.RetryAllow))
                {
                    throw;
                }
                else
                {
                    Document.ApplicationObject.ShowErrorMessage(exception, Resources.ActionDisconnect, result.GetMessageFor(Response.RetryAllow));
                }
            }

            InitTree();
            ExpandAll();
            HighlightAll();
        }

        /// <summary>
        /// Lets the user choose one flow for all links between the root and the selected node's
        /// features; the dialog is preset with their common flow as seen from the root, or with the
        /// topology default when they differ.
        /// </summary>
        void setFlowAction_Execute(object sender, SelectionEventArgs e)
        {
            TreeNode node = e.TreeNode as TreeNode;

            //get selection
            if (rootFeature == null || Topology == null)
                return;

            ITopologyTransactionContainer transactionContainer = null;
            TopologyTransaction transaction = null;
            bool disposeTransaction = false;
            try
            {
                try
                {
                    //check if topology is currently being edited
                    LogicalTopologyRules rules = Document.Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();
                    if (rules != null)
                    {
                        transactionContainer = rules.GetCurrentTransactionFor(Topology);
                        transaction = transactionContainer.GetOrCreateTransaction();
                    }
                    if (transaction == null)
                    {
                        disposeTransaction = true;
                        transaction = new TopologyTransaction(Document.Connection, Topology);
                    }

                    //get link to disconnect
                    HashMap<Autodesk.Map.IM.LogicalTopology.OnlineMode.Link, bool> links = GetLinks(node, transaction);
                    if (links.Count > 0)
                    {
                        //show flow dialog
                        Flow flow = unchecked((Flow)int.MinValue);

                        bool oneFlow = true;
                        foreach (KeyValuePair<Autodesk.Map.IM.LogicalTopology.OnlineMode.Link, bool> link in links)
                        {
                            Flow normalizedFlow = link.Key.Flow;
                            // A true value means the root is the link's target, so its stored flow
                            // is reversed to express it from the root's side before comparing.
                            if (link.Value)
                                normalizedFlow = Autodesk.Map.IM.LogicalTopology.OnlineMode.Link.Reversed(normalizedFlow);

                            //first time -> set
                            if (flow == unchecked((Flow)int.MinValue))
                                flow = normalizedFlow;
                            else
                            {
                                if (flow != normalizedFlow)
                                {
                                    //flows are different
                                    oneFlow = false;
                                    break;
                                }
                            }
                        }

                        //if flows are different, select default one
                        if (!oneFlow)
                            flow = transaction.Topology.DefaultFlow;

                        SetFlowDialogDesktop dlg = new SetFlowDialogDesktop(Document);
                        dlg.Flow = flow;

                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            flow = dlg.Flow;
                            // Links where the root is the target get the reversed flow, so each
                            // stored flow matches the direction the user chose as seen from the
                            // root; cancelling the dialog leaves every link unchanged.
                            Flow reversedFlow = Autodesk.Map.IM.LogicalTopology.OnlineMode.Link.Reversed(flow);

                            //set flow
                            foreach (KeyValuePair<Autodesk.Map.IM.LogicalTopology.OnlineMode.Link, bool> link in links)
                            {
                                if (!link.Value)
                                    link.Key.Flow = flow;
                                else
                                    link.Key.Flow = reversedFlow;
                            }
                        }
                    }
                }
                finally
                {
                    if (transaction != null && disposeTransaction)
                    {
                        SaveToDatabase(transaction);
                        transaction.Dispose();
                    }
                    if (transactionContainer != null)
                    {
                        transactionContainer.Dispose();
                    }
                }
            }
            catch (System.Exception exception)
            {
                CanHandleExceptionResult result = exception.CanHandleException(Document.Connection);
                if (!result.Response.Test(Response.RetryAllow))
                {
                    throw;
                }
                else
                {
                    Document.ApplicationObject.ShowErrorMessage(exception, Resources.ActionSetFlow, result.GetMessageFor(Response.RetryAllow));
                }
            }

            InitTree();
            ExpandAll();
        }

        #endregion

        #region TreeViewDragDrop

        private void TreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Starts a move drag carrying the dragged TreeNode itself, which DragOver and DragDrop
            // read back with GetData.
            TreeView.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        /// <summary>
        /// Allows a drop only inside this tree, with a root and an editable connectivity class,
        /// over a direction node or any node beneath one, and only when the dragged features are
        /// connected to the root with a single shared flow that differs from the target node's
        /// flow.
        /// </summary>
        private void TreeView_DragOver(object sender, DragEventArgs e)
        {
            TreeView treeView = (TreeView)sender;
            if (!ReferenceEquals(treeView, TreeView) || rootFeature == null || Topology == null || !Topology.ConnectivityClass.ModifiableInSelectedJob || Topology.ConnectivityClass.ReadOnly)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            //select node
            TreeNode nodeOverTarget = treeView.GetNodeAt(treeView.PointToClient(new System.Drawing.Point(e.X, e.Y)));
            while (nodeOverTarget != null && !(nodeOverTarget.Tag is Flow))
                nodeOverTarget = nodeOverTarget.Parent;

            if (nodeOverTarget == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (draggedNode == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // isSameFlow becomes true at the first dragged feature found among the root's
            // connections and false again as soon as a connection with a different flow is met;
            // with no connected feature it stays false.
            bool isSameFlow = false;
            Flow flow = unchecked((Flow)int.MinValue);

            //collect features
            FeatureList selectedFeatures = GetFeatures(draggedNode);
            Autodesk.Map.IM.Collections.Generic.HashSet<long> fids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
            foreach (Feature feature in selectedFeatures)
            {
                fids.Put(feature.FID);
            }

            if (selectedFeatures.Count != 0)
            {
                using (Autodesk.Map.IM.LogicalTopology.Analysis.IElementFinder finder = new Autodesk.Map.IM.LogicalTopology.Analysis.ElementFinder(Topology))
                {
                    foreach (Connection connection in finder.Connections(rootFeature.FID))
                    {
                        //check all connections
                        if (!fids.Contains(connection.Fid))
                            continue;

                        if (flow == unchecked((Flow)int.MinValue))
                        {
                            isSameFlow = true;
                            flow = connection.Flow;
                        }
                        else
                        {
                            if (connection.Flow != flow)
                            {
                                isSameFlow = false;
                                break;
                            }
                        }
                    }
                }
            }

            // If every matching connection has flow F, dropping on the direction node tagged F is
            // refused and dropping on any other direction node is accepted.
            if (isSameFlow && flow != (Flow)nodeOverTarget.Tag)
            {
                e.Effect = DragDropEffects.Move | DragDropEffects.Scroll;
                return;
            }

            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Applies the target direction node's flow to every link between the root and the dragged
        /// node's features, reversing it for links where the root is the target, then rebuilds the
        /// tree.
        /// </summary>
        private void TreeView_DragDrop(object sender, DragEventArgs e)
        {
            TreeView treeView = (TreeView)sender;
            if (!ReferenceEquals(treeView, TreeView) || rootFeature == null || Topology == null)
                return;

            //get target node
            TreeNode nodeOverTarget = treeView.GetNodeAt(treeView.PointToClient(new System.Drawing.Point(e.X, e.Y)));
            while (nodeOverTarget != null && !(nodeOverTarget.Tag is Flow))
                nodeOverTarget = nodeOverTarget.Parent;

            if (nodeOverTarget == null)
                return;

            ITopologyTransactionContainer transactionContainer = null;
            TopologyTransaction transaction = null;
            bool disposeTransaction = false;
            try
            {
                try
                {
                    //check if topology is currently being edited
                    LogicalTopologyRules rules = Document.Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();
                    if (rules != null)
                    {
                        transactionContainer = rules.GetCurrentTransactionFor(Topology);
                        transaction = transactionContainer.GetOrCreateTransaction();
                    }
                    if (transaction == null)
                    {
                        disposeTransaction = true;
                        transaction = new TopologyTransaction(Document.Connection, Topology);
                    }

                    //get flow from selected node
                    Flow flow = (Flow)nodeOverTarget.Tag;

                    //get selected features
                    TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));

                    HashMap<Autodesk.Map.IM.LogicalTopology.OnlineMode.Link, bool> links = GetLinks(draggedNode, transaction);
                    Flow reversedFlow = Autodesk.Map.IM.LogicalTopology.OnlineMode.Link.Reversed(flow);
                    foreach (KeyValuePair<Autodesk.Map.IM.LogicalTopology.OnlineMode.Link, bool> link in links)
                    {
                        // A true value means the root is the link's target, so that link stores
                        // the reversed flow and still reads as the chosen flow from the root's
                        // side.
                        link.Key.Flow = link.Value ? reversedFlow : flow;
                    }
                }
                finally
                {
                    if (transaction != null && disposeTransaction)
                    {
                        SaveToDatabase(transaction);
                        transaction.Dispose();
                    }
                    if (transactionContainer != null)
                    {
                        transactionContainer.Dispose();
                    }
                }
            }
            catch (System.Exception exception)
            {
                CanHandleExceptionResult result = exception.CanHandleException(Document.Connection);
                if (!result.Response.Test(Response.RetryAllow))
                {
                    throw;
                }
                else
                {
                    Document.ApplicationObject.ShowErrorMessage(exception, Resources.ActionSetFlow, result.GetMessageFor(Response.RetryAllow));
                }
            }

            InitTree();
            ExpandAll();
        }

        #endregion

        /// <summary>
        /// Only a bare F5 raises RefreshRequested; F5 with Alt, Ctrl or Shift is ignored.
        /// </summary>
        void myTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5 && !e.Alt && !e.Control && !e.Shift)
            {
                //trigger refresh
                if (RefreshRequested != null)
                    RefreshRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Ctrl-click on a linked feature's node reopens the fly-in with that feature as root;
        /// clicking the root node does nothing. The modifier test is exact, so Ctrl+Shift does not
        /// count.
        /// </summary>
        void myTreeView_Click(object sender, EventArgs e)
        {
            if (Control.ModifierKeys == Keys.Control)
            {
                TreeNode node = base.TreeView.SelectedNode;
                if (node != null)
                {
                    Feature feature = node.Tag as Feature;
                    if (feature != null)
                    {
                        if (rootFeature == null || rootFeature.FID != feature.FID)
                        {
                            flyIn.ShowFlyIn(feature);
                        }
                    }
                }
            }
        }

        #region HelperMethods
        /// <summary>
        /// Returns a new list, empty when no node is given, so callers can always read Count.
        /// </summary>
        private FeatureList GetFeatures(TreeNode node)
        {
            FeatureList result = new FeatureList();
            if (node != null)
                GetFeatures(node, result);
            return result;
        }

        /// <summary>
        /// Children are collected only when the node has a parent, so a top-level root node yields
        /// just the root feature. For a tree root → Forward → {A, B}, the Forward node yields A and
        /// B, and node A yields A.
        /// </summary>
        private void GetFeatures(TreeNode node, FeatureList result)
        {
            Feature feature = node.Tag as Feature;
            if (feature != null)
                result.Add(feature);

            if (node.Parent != null)
                foreach (TreeNode child in node.Nodes)
                    GetFeatures(child, result);
        }

        /// <summary>
        /// Maps each link between the root and a feature yielded by the node to true when the root
        /// is the link's target and false when it is the source. Keys use reference equality, so
        /// each link object appears once. Callers check rootFeature for null beforehand.
        /// </summary>
        private HashMap<Autodesk.Map.IM.LogicalTopology.OnlineMode.Link, bool> GetLinks(TreeNode node, TopologyTransaction transaction)
        {
            var links = new HashMap<Autodesk.Map.IM.LogicalTopology.OnlineMode.Link, bool>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.ReferenceEqualityComparer<Autodesk.Map.IM.LogicalTopology.OnlineMode.Link>.Instance);

            FeatureList features = GetFeatures(node);
            // A node yielding no features, such as the message node, gives an empty map, and
            // callers then change nothing.
            if (features.Count <= 0)
            {
                return links;
            }

            Autodesk.Map.IM.Collections.Generic.HashSet<long> fids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(features.Count, EqualityComparers.Int64EqualityComparer.Instance);
            foreach (Feature feature in features)
            {
                fids.Put(feature.FID);
            }

            long rootFid = rootFeature.FID;
            foreach (Autodesk.Map.IM.LogicalTopology.OnlineMode.Link link in transaction.GetLinks(rootFeature.FID, true))
            {
                //from rootStation todestination link direction is not reversed
                if (link.FidFrom == rootFid)
                {
                    // With the root as source, the link is matched on its target FID and stored as
                    // not reversed.
                    if (fids.Contains(link.FidTo))
                    {
                        links.Put(link, false);
                    }
                }
                else
                {
                    //from other station to the destination link direction is reversed
                    if (fids.Contains(link.FidFrom))
                    {
                        links.Put(link, true);
                    }
                }
            }

            return links;
        }
        /// <summary>
        /// Converts each feature to an FcFidPair and opens the document's dialog for all of them at
        /// once.
        /// </summary>
        private void OpenGenericDialog(ICollection<Feature> features)
        {
            List<FcFidPair> ids = new List<FcFidPair>();
            foreach (Feature feature in features)
            {
                ids.Add(new FcFidPair(feature));
            }
            Document.OpenDialog(ids);
        }

        /// <summary>
        /// Selects the first node, breadth-first, whose tag matches: Feature tags by FID, Flow tags
        /// by Equals. A null or unmatched tag selects the first top-level node instead; an empty
        /// tree leaves the selection unchanged.
        /// </summary>
        private void SelectNode(object tag)
        {
            if (tag != null)
            {
                Feature feature = tag as Feature;

                Queue<TreeNode> queue = new Queue<TreeNode>();
                foreach (TreeNode node in TreeView.Nodes)
                    queue.Enqueue(node);

                while (queue.Count > 0)
                {
                    TreeNode node = queue.Dequeue();

                    if (feature != null)
                    {
                        Feature nodeFeature = node.Tag as Feature;
                        if (nodeFeature != null && nodeFeature.FID == feature.FID)
                        {
                            TreeView.SelectedNode = node;
                            return;
                        }
                    }
                    else
                    {
                        if (node.Tag is Flow && node.Tag.Equals(tag))
                        {
                            TreeView.SelectedNode = node;
                            return;
                        }
                    }

                    foreach (TreeNode child in node.Nodes)
                        queue.Enqueue(child);
                }
            }

            // The loop returns on its first pass, so it selects the first top-level node if there
            // is one.
            foreach (TreeNode node in TreeView.Nodes)
            {
                TreeView.SelectedNode = node;
                return;
            }
        }

        /// <summary>
        /// Expands every node that has children, visiting the tree breadth-first; leaf nodes are
        /// left as they are.
        /// </summary>
        private void ExpandAll()
        {
            Queue<TreeNode> queue = new Queue<TreeNode>();
            foreach (TreeNode node in TreeView.Nodes)
                queue.Enqueue(node);

            while (queue.Count > 0)
            {
                TreeNode node = queue.Dequeue();

                if (node.Nodes.Count > 0)
                {
                    node.Expand();

                    foreach (TreeNode child in node.Nodes)
                        queue.Enqueue(child);
                }
            }
        }

        /// <summary>
        /// Writes a standalone transaction to the database and waits for the writer to finish, so
        /// the tree rebuilt afterwards reads completed writes. Database-operation and locked-links
        /// errors anywhere in the exception chain are logged and shown in a message box, then
        /// swallowed; anything else is rethrown with its original stack.
        /// </summary>
        private void SaveToDatabase(TopologyTransaction transaction)
        {
            try
            {
                transaction.SaveToDb();
                //wait until writing is complete
                transaction.Writer.WaitForCompletion(); 
            }
            catch (System.Exception e)
            {
                //check if database operation exception exists in exception chain
                bool found = false;
                System.Exception ex = e;
                // Walks the exception and its inner exceptions; when found, ex is left on the
                // matching one, whose message goes into the error text.
                do
                {
                    if (IndustryModelException.IsDatabaseOperationException(ex) || ex is LinksLockedException)
                    {
                        found = true;
                        break;
                    }
                }
                while ((ex = ex.InnerException) != null);

                if (found)
                {
                    string message = String.Format(Resources.CanNotUpdateTopology, transaction.Topology.Caption, ex.Message);
                    // The logger is obtained for the LogicalTopologyRules type, so these errors
                    // are written under that logger's name.
                    ILog logger = LogManager.GetLogger(typeof(LogicalTopologyRules));
                    logger.Error(message, e);

                    Document.ApplicationObject.MessageBox(message, Resources.Error);
                }
                else
                {
                    //another exception -> let the system handle it
                    throw;
                }
            }
        }
        #endregion

        /// <summary>
        /// Orders features by the current culture's comparison of their class captions, then by
        /// FID; for example, two features of one class with FIDs 12 and 7 sort as 7, 12.
        /// </summary>
        public int Compare(Feature x, Feature y)
        {
            int result = System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Compare(x.FeatureClass.Caption, y.FeatureClass.Caption);

            if (result == 0)
            {
                result = Comparers.Int64Comparer.Instance.Compare(x.FID, y.FID);
            }

            return result;
        }
    }
}
