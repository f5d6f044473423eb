/*
 * Drives a feature explorer tree of area topology errors and handles the tree's actions.
 * RebuildTree turns an AreaTopologyCheckerData set into one category node per error description.
 * Each category expands into one subnode per feature, and a subnode can expand again into nested
 * categories built from its own subtree data. The controller adds refresh, centroid creation and
 * interacting-line search to the base default actions, and overrides delete and zoom. These
 * actions reach both node kinds through the private IAreaTopologyNode interface. RebuildTree must
 * run first because it stores the data and perimeter flag that centroid creation and the line
 * search later read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map;
using Autodesk.Map.IM;
using Autodesk.Map.IM.AreaTopology.Analysis;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.TopologyExplorer.Properties;

namespace Autodesk.Map.IM.TopologyExplorer.Area
{
    using Exception = System.Exception;
    /// <summary>
    /// This class should be used together with a FeatureExplorerUserControl or
    /// a WebFeatureExplorerUserControl. It takes the information needed to fill
    /// the featureexplorer with nodes, and then handles their specific actions.
    /// </summary>
    public class AreaTopologyCheckerController : UniversalController
    {
        #region Constants

        /// <summary>
        /// Each action key identifies an action, and each image name is handed to UniversalAction
        /// beside the resource caption and tooltip.
        /// </summary>
        const string refreshActionKey = "ACTION_REFRESH";
        const string refreshImage = "Refresh";

        const string createMissingCentroidsActionKey = "ACTION_CREATE_MISSING_CENTROIDS";
        const string createMissingCentroidsImage = "CreateMissingCentroids";

        const string findInteractingLinesActionKey = "ACTION_FIND_INTERACTING_LINES";
        const string findInteractingLinesImage = "FindIntersectingLine";

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="document">Document with access to the map.</param>
        /// <param name="featureExplorerUserControl">Explorer to be controlled.</param>
        /// <param name="rescan">Delegate used to have the form rescan.</param>
        public AreaTopologyCheckerController(Document document, FeatureExplorerUserControl featureExplorerUserControl, RescanDelegate rescan)
            : base(document, featureExplorerUserControl)
        {
            // isDesktop later decides whether the interacting-line search runs inside a
            // cancellable status dialog or runs directly with no status display.
            isDesktop = true;
            // The rescan delegate is kept and invoked by DoRefresh with no arguments.
            this.rescan = rescan;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="document">Document with access to the map.</param>
        /// <param name="webFeatureExplorerUserControl">Explorer to be controlled.</param>
        /// <param name="rescan">Delegate used to have the form rescan.</param>
        public AreaTopologyCheckerController(Document document, WebFeatureExplorerUserControl webFeatureExplorerUserControl, RescanDelegate rescan)
            : base(document, webFeatureExplorerUserControl)
        {
            isDesktop = false;
            this.rescan = rescan;
        }

        #endregion

        #region UniversalController Members

        /// <summary>
        /// Overridden method that must be called before any other method of this controller.
        /// This method defines the actions (also buttons) of this controller. 
        /// </summary>
        /// <returns>List of <see cref="Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller.UniversalAction" />.</returns>
        public override IList<UniversalAction> CreateActions()
        {
            // The two Insert(0, ...) calls run in this order so that refresh ends up first and the
            // separator second, both ahead of the default actions.
            IList<UniversalAction> actions = base.CreateDefaultActions();

            // move up
            actions.Insert(0, UniversalAction.CreateSeparator());
            // Refresh passes null where the centroid action passes its adapt method, so no adapt
            // callback is registered for it.
            actions.Insert(0, new UniversalAction(refreshActionKey, Resources.RefreshFeatures, Resources.RefreshFeaturesTooltip, refreshImage, true, null, DoRefresh));

            // add at the end
            actions.Add(new UniversalAction(createMissingCentroidsActionKey, Resources.CreateCentroidsAction, Resources.CreateCentroidsTooltip, createMissingCentroidsImage, true, AdaptCreateMissingCentroids, DoCreateMissingCentroids));
            actions.Add(new UniversalAction(findInteractingLinesActionKey, Resources.FindIntersectingAction, Resources.FindIntersectingTooltip, findInteractingLinesImage, true, null, DoFindIntersectingLines));

            return actions;
        }

        /// <summary>
        /// Called to adapt the actions that is enabled or not. The action will NOT be called after this.
        /// This method must exist in the controller, but there is normally no need for modifying this.
        /// Adaption can of cause be made for individual actions.
        /// </summary>
        /// <param name="controller">Controller in charge.</param>
        /// <param name="action">Action to be adapted.</param>
        public void AdaptCreateMissingCentroids(UniversalController controller, UniversalAction action)
        {
            // Only the two nested node classes can implement the private IAreaTopologyNode, so any
            // other selection, such as a placeholder category, disables the action. A topology
            // node additionally has to report CreateMissingCentroidsEnabled.
            IAreaTopologyNode node = Selected as IAreaTopologyNode;
            action.Enabled = node != null && node.CreateMissingCentroidsEnabled;
        }

        /// <summary>
        /// Called when action is activated. <see cref="Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller.UniversalController.CreateActions"/>.
        /// This method must exist in the controller, but there is normally no need for modifying this.
        /// Actions for single actions can of cause be made.
        /// </summary>
        /// <param name="controller">Controller in charge.</param>
        /// <param name="action">Action to be done.</param>
        public void DoRefresh(UniversalController controller, UniversalAction action)
        {
            // Per the RescanDelegate contract, the form refreshes its controls and calls
            // RebuildTree, which replaces the whole tree.
            rescan();
        }

        /// <summary>
        /// Called when action is activated. <see cref="Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller.UniversalController.CreateActions"/>
        /// </summary>
        /// <param name="controller">Controller in charge.</param>
        /// <param name="action">Action to be done.</param>
        public void DoCreateMissingCentroids(UniversalController controller, UniversalAction action)
        {
            CreateMissingCentroids();
        }

        /// <summary>
        /// Called when action is activated. <see cref="Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller.UniversalController.CreateActions"/>
        /// </summary>
        /// <param name="controller">Controller in charge.</param>
        /// <param name="action">Action to be done.</param>
        public void DoFindIntersectingLines(UniversalController controller, UniversalAction action)
        {
            FindInteractingLines();
        }

        #endregion

        /// <summary>
        /// Overridden method. <see cref="UniversalController.AdaptDelete"/>.
        /// </summary>
        /// <param name="controller">Controller in charge.</param>
        /// <param name="action">Action to be adapted.</param>
        protected override void AdaptDelete(UniversalController controller, UniversalAction action)
        {
            // Enabled only when the selected topology node reports at least one feature to delete;
            // any other selection leaves the list empty and disables deletion.
            List<Feature> list = new List<Feature>();
            if (Selected is IAreaTopologyNode node)
            {
                node.GetFeaturesForDelete(list);
            }
            action.Enabled = list.Count > 0;
        }

        /// <summary>
        /// Overridden method. <see cref="UniversalController.Delete"/>.
        /// </summary>
        /// <param name="controller">Controller in charge.</param>
        /// <param name="action">Action to be done.</param>
        protected override void Delete(UniversalController controller, UniversalAction action)
        {
            // Collects the node's delete candidates, converts them to class/FID pairs and checks
            // CanBeDeleted; the deletion itself happens only inside the ConfirmDelete callback. If
            // the selection is not a topology node, nothing happens.
            IList<FcFidPair> pairsToDelete;

            if (Selected is IAreaTopologyNode node)
            {
                List<Feature> list = new List<Feature>();
                node.GetFeaturesForDelete(list);
                pairsToDelete = list.ToFcFidList();
                string message;
                if (CanBeDeleted(pairsToDelete, out message))
                {
                    ConfirmDelete(Selected, pairsToDelete, delegate (INodeInformation selectedNode, IList<FcFidPair> confirmedPairs)
                    {
                        try
                        {
                            Delete(pairsToDelete);
                        }
                        catch (Exception exception)
                        {
                            // A failure recognised as coming from the data model is shown as a
                            // message and the node stays in the tree; any other exception is
                            // rethrown with its stack intact.
                            if (IsDeleteExceptionCausedByDataModel(exception, out var text))
                            {
                                ShowErrorMessage(Resources.Delete, text);
                                return;
                            }
                            throw;
                        }
                        // After a successful delete, the node is removed. If the list is then
                        // empty, a NoErrors placeholder is added so the explorer never shows an
                        // empty tree.
                        RemoveNodeFromNodes(selectedNode);
                        if (Nodes.Count == 0)
                        {
                            Nodes.Add(new CategoryNodeInformation(Resources.NoErrors, "Topic"));
                        }
                        RefreshExplorer();
                    });
                }
                else
                {
                    ShowErrorMessage(Resources.Delete, message);
                }
            }
        }

        /// <summary>
        /// Overridden method. <see cref="UniversalController.AdaptZoomTo"/>.
        /// </summary>
        /// <param name="controller">Controller in charge.</param>
        /// <param name="action">Action to be adapted.</param>
        protected override void AdaptZoomTo(UniversalController controller, UniversalAction action)
        {
            // Zooming is disabled outright when the map does not support ZoomGoTo or is not
            // connected, before the selection is even looked at.
            if (!Document.Map.IsValid(Map.MapLogic.Members.ZoomGoTo) || !Document.Map.IsConnected(false))
            {
                action.Enabled = false;
                return;
            }

            if (Selected is IAreaTopologyNode node)
            {
                // A null rectangle means the node has no usable extent, and control falls through
                // to the base behaviour for the selection.
                IBoundingBox? box = node.GetZoomRectangle();
                if (box != null)
                {
                    action.Enabled = true;
                    return;
                }
            }

            base.AdaptZoomTo(controller, action);
        }

        /// <summary>
        /// Overridden method. <see cref="UniversalController.ZoomTo"/>.
        /// </summary>
        /// <param name="controller">Controller in charge.</param>
        /// <param name="action">Action to be done.</param>
        protected override void ZoomTo(UniversalController controller, UniversalAction action)
        {
            if (Selected is IAreaTopologyNode node)
            {
                IBoundingBox? box = node.GetZoomRectangle();
                if (box != null)
                {
                    // The node's 2D rectangle is converted to a bounding cube for the zoom call;
                    // the base ZoomTo is skipped in this case.
                    ZoomTo(box.ToBoundingCube());
                    return;
                }
            }

            base.ZoomTo(controller, action);
        }

        /// <summary>
        /// Method used to rebuild the FeatureExplorer, given a new set of data
        /// and a switch for the perimeter only. This should be called both initially
        /// to fill the explorer, and e.g. after a changing map has been rescanned
        /// for new errors.
        /// </summary>
        /// <param name="data">Area Topology data.</param>
        /// <param name="inPerimeterOnly">True if things outside the perimeter should be ignored.</param>
        public void RebuildTree(AreaTopologyCheckerData data, bool inPerimeterOnly)
        {
            // Both values are kept for later actions: CreateMissingCentroids reads data.Topology,
            // and the line search reads data.Topology and inPerimeterOnly.
            this.data = data;
            this.inPerimeterOnly = inPerimeterOnly;

            // rebuild the treeview
            // NOTE: data can be null!
            Nodes.Clear();
            // Null data means no perimeter was found, and the tree shows only that message node.
            if (data == null)
            {
                Nodes.Add(new CategoryNodeInformation(Resources.NoPerimeterFound, "Topic"));
            }
            else
            {
                // Each description yields one category node. If there are no descriptions, a
                // single NoErrors node is shown instead.
                foreach (string description in data.GetDescriptions())
                {
                    Nodes.Add(new AreaTopologyCategoryInformation(data, description));
                }
                if (Nodes.Count == 0)
                {
                    Nodes.Add(new CategoryNodeInformation(Resources.NoErrors, "Topic"));
                }
            }

            RefreshExplorer();
        }

        /// <summary>
        /// An action triggered from the context menu.
        /// </summary>
        void CreateMissingCentroids()
        {
            // The enabling condition is checked again here because this runs as the action itself,
            // not only from the adapt callback.
            IAreaTopologyNode node = Selected as IAreaTopologyNode;
            if (node == null || !node.CreateMissingCentroidsEnabled)
                return;

            List<Feature> items = new List<Feature>();
            // For a category node this gathers the features of every feature class under its
            // description; for a subnode it gathers just its own feature.
            node.GetFeatures(items);

            FeatureClass polygonClass = data.Topology.PolygonClass;
            FeatureClass centroidClass = data.Topology.CentroidClass;

            string message;
            // Select and insert privileges on the centroid class are required. Otherwise the
            // provider's message is shown and nothing is changed.
            if (!centroidClass.IsDatabaseOperationAllowed(new Autodesk.Map.IM.Data.Provider.PrivilegeType[] { Autodesk.Map.IM.Data.Provider.PrivilegeType.Select, Autodesk.Map.IM.Data.Provider.PrivilegeType.Insert }, out message))
            {
                Document.ApplicationObject.MessageBox(message, ProductInfo.CurrentProductName);
                return;
            }

            // For a job-enabled centroid class, the selected job must allow changes, or the method
            // stops with a message naming the class caption.
            if (centroidClass.IsJobEnabled && !centroidClass.ModifiableInSelectedJob)
            {
                Document.ApplicationObject.MessageBox(string.Format(Resources.FeatureClassNotModifiable, centroidClass.Caption), ProductInfo.CurrentProductName);
                return;
            }

            // success is set only after every insert has finished, so the tree is left unchanged
            // when an exception is handled below.
            bool success = false;
            try
            {
                // The draw burst, the topology burst and the element finder wrap all inserts. The
                // using blocks dispose them in reverse order, also when an insert throws.
                using (Document.Map.InitiateDrawBurst(false))
                using (centroidClass.Connection.StartTopologyBurst(centroidClass))
                using (IElementFinder elementFinder = new ElementFinder(Document.Connection, data.Topology))
                {
                    foreach (Feature feature in items)
                    {
                        // Only features of the topology's polygon class with zero centroids inside
                        // receive a centroid. Lines, existing centroids and polygons that already
                        // have centroids are skipped.
                        if (feature.FeatureClass.ID == polygonClass.ID && elementFinder.CentroidsInside(feature.FID).Count == 0)
                        {
                            // A polygon-class feature whose geometry is not a Polygon is skipped
                            // silently.
                            if (feature.Geometry is Polygon polygon)
                            {
                                // The point computed from the polygon's 2D form becomes the
                                // geometry of the newly created centroid feature.
                                Point2D point = polygon.ToPolygon2D().FindPointInPolygon();

                                Feature centroid = centroidClass.CreateFeature();
                                centroid.Geometry = GeomFactory.Default.BuildGeometry(point);
                                centroidClass.InsertFeature(ref centroid, false, false);
                            }
                        }
                    }
                }

                success = true;
            }
            catch (Exception exception)
            {
                // HandleException decides whether the error was reported to the user; when it
                // returns false, the exception is rethrown.
                if (!exception.HandleException(Document, ProductInfo.CurrentProductName))
                {
                    throw;
                }
            }

            if (success)
            {
                // The whole selected node is removed, not just the polygons that were fixed. A
                // NoErrors placeholder is added if the tree becomes empty.
                RemoveNodeFromNodes(Selected);
                if (Nodes.Count == 0)
                {
                    Nodes.Add(new CategoryNodeInformation(Resources.NoErrors, "Topic"));
                }
                RefreshExplorer();
            }
        }

        /// <summary>
        /// Find interacting lines, and show the resulting data in the feature explorer.
        /// </summary>
        void FindInteractingLines()
        {
            // The container is passed as the job's single parameter so that the worker overload
            // can hand back the new data set.
            ObjectContainer result = new ObjectContainer();

            if (isDesktop)
            {
                // The method group binds to the overload taking IStatusDisplay and params
                // object[], which does the actual search.
                Forms.Desktop.BackgroundJob<object> job = FindInteractingLines;
                StatusForm<object> form = StatusForm<object>.CreateContinuousForm(job);
                form.Parameters = new object[] { result };
                form.CancelButtonEnabled = true;

                // Any dialog result other than OK, for example a cancel, returns before the tree
                // is touched.
                if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
            }
            else
            {
                // The web path runs the search synchronously with a null status display, so it
                // cannot be cancelled.
                FindInteractingLines(null, new object[] { result });
            }

            AreaTopologyCheckerData newData = (AreaTopologyCheckerData)result.O;
            string notFound = Resources.InteractingLines;
            // notFound becomes the part of the InteractingLines resource text before its {0}
            // placeholder. For an illustrative text "Interacting lines: {0}" this gives
            // "Interacting lines: ", which matches that heading with any count.
            notFound = notFound.Substring(0, notFound.IndexOf("{0}", StringComparison.Ordinal));

            INodeInformation oldHeading = null;
            // Looks for the heading left by an earlier search or the NoErrors placeholder. If
            // several match, only the last one found is removed.
            foreach (INodeInformation head in Nodes)
            {
                if (head.Text.StartsWith(notFound, StringComparison.Ordinal) || head.Text.Equals(Resources.NoErrors))
                {
                    oldHeading = head;
                }
            }

            if (oldHeading != null)
            {
                RemoveNodeFromNodes(oldHeading);
            }

            // The count after removing the old heading lets the code tell whether the new data
            // added any categories.
            int oldCount = Nodes.Count;
            foreach (string description in newData.GetDescriptions())
            {
                Nodes.Add(new AreaTopologyCategoryInformation(newData, description));
            }

            // An empty tree gets NoErrors. If nothing was added, a heading formatted with 0 is
            // added, and its text starts with notFound so the next search finds and replaces it.
            if (Nodes.Count == 0)
            {
                Nodes.Add(new CategoryNodeInformation(Resources.NoErrors, "Topic"));
            }
            else if (Nodes.Count == oldCount)
            {
                Nodes.Add(new CategoryNodeInformation(string.Format(Resources.InteractingLines, 0), "Topic"));
            }

            RefreshExplorer();
        }

        /// <summary>
        /// Find interacting lines, and return the new data.
        /// </summary>
        /// <param name="status">Used to cancel the check (on desktop only).</param>
        /// <param name="parameters">[0]:result param</param>
        void FindInteractingLines(IStatusDisplay status, params object[] parameters)
        {
            // parameters[0] must be the ObjectContainer created by the caller; the new data is
            // returned through its O property.
            ObjectContainer result = (ObjectContainer)parameters[0];

            AreaTopologyCheckerData.RootData bigData;
            // The stored inPerimeterOnly flag picks the perimeter-limited or the full data set for
            // the same topology that RebuildTree supplied.
            if (inPerimeterOnly)
                bigData = AreaTopologyCheckerData.GetAreaTopologyExplorerDataInPerimeter(data.Topology);
            else
                bigData = AreaTopologyCheckerData.GetAreaTopologyExplorerData(data.Topology);

            // status is forwarded so the desktop dialog can cancel the search; on the web path it
            // is null.
            result.O = bigData.FindInteractingLines(status);
        }

        #region Internal type AreaTopologyCategoryInformation

        /// <summary>
        /// Category node for one error description within one data set. Its children are
        /// per-feature subnodes drawn from every feature class id listed under that description.
        /// </summary>
        class AreaTopologyCategoryInformation : NodeInformation, IAreaTopologyNode
        {
            public AreaTopologyCategoryInformation(AreaTopologyCheckerData data, string description)
            {
                if (data == null)
                {
                    throw new System.ArgumentNullException("data");
                }
                this.data = data;
                this.description = description;
                // When the data asks for it, the subnodes are built right away instead of on first
                // expansion.
                if (this.data.PreloadChildrensChildren(description))
                {
                    GetSubnodes();
                }
            }

            /// <summary>
            /// Every query below walks the same nested loop: feature class ids for the description,
            /// then each feature paired with the InfoGetter that answers questions about it.
            /// </summary>
            public void GetFeatures(List<Feature> list)
            {
                foreach (long id in data.GetFeatureClassIds(description))
                {
                    foreach (KeyValuePair<Feature, AreaTopologyCheckerData.InfoGetter> pair in data.GetFeaturesAndInfoGetters(description, id))
                    {
                        list.Add(pair.Key);
                    }
                }
            }

            public override void GetFcFidPairs(IList<FcFidPair> list)
            {
                foreach (long id in data.GetFeatureClassIds(description))
                {
                    foreach (KeyValuePair<Feature, AreaTopologyCheckerData.InfoGetter> pair in data.GetFeaturesAndInfoGetters(description, id))
                    {
                        list.Add(new FcFidPair(pair.Key));
                    }
                }
            }

            public override void GetFcFidPairsForHighlightOrZoom(IList<FcFidPair> list)
            {
                foreach (long id in data.GetFeatureClassIds(description))
                {
                    foreach (KeyValuePair<Feature, AreaTopologyCheckerData.InfoGetter> pair in data.GetFeaturesAndInfoGetters(description, id))
                    {
                        // For a category, the InfoGetter supplies the highlight features with true
                        // as the second argument; subnodes pass false for the same call.
                        foreach (Feature f in pair.Value.GetFeaturesForHighlight(pair.Key.FID, true))
                        {
                            list.Add(new FcFidPair(f));
                        }
                    }
                }
            }

            /// <summary>
            /// Built once and cached, so later calls return the same list even if the underlying
            /// data changes.
            /// </summary>
            public override IList<INodeInformation> GetSubnodes()
            {
                if (subnodes == null)
                {
                    subnodes = new List<INodeInformation>();
                    foreach (long id in data.GetFeatureClassIds(description))
                    {
                        foreach (KeyValuePair<Feature, AreaTopologyCheckerData.InfoGetter> pair in data.GetFeaturesAndInfoGetters(description, id))
                        {
                            subnodes.Add(new AreaTopologySubnodeInformation(pair.Key, pair.Value));
                        }
                    }
                }
                return subnodes;
            }

            /// <summary>
            /// This asks the whole data set whether it has features, not just this description.
            /// </summary>
            public override bool HasSubnodes => data.HasFeatures;

            public override string ImageName => "Topic";

            public override object Key => description;

            /// <summary>
            /// A description containing {0} gets the number of subnodes substituted, which builds
            /// the subnode list. For example, "{0} open areas" with three features reads "3 open
            /// areas".
            /// </summary>
            public override string Text
            {
                get 
                {
                    if (description.IndexOf("{0}", StringComparison.Ordinal) < 0)
                    {
                        return description;
                    }
                    return string.Format(description, GetSubnodes().Count);
                }
            }

            public void GetFeaturesForDelete(List<Feature> list)
            {
                foreach (long id in data.GetFeatureClassIds(description))
                {
                    foreach (KeyValuePair<Feature, AreaTopologyCheckerData.InfoGetter> pair in data.GetFeaturesAndInfoGetters(description, id))
                    {
                        // Each feature's InfoGetter may return several features to delete for one
                        // FID, so they are added as a range.
                        list.AddRange(pair.Value.GetFeaturesForDelete(pair.Key.FID));
                    }
                }
            }

            /// <summary>
            /// True only when the description has at least one feature and every feature's getter
            /// allows centroid creation. The first feature that does not allow it returns false at
            /// once, and no features at all leaves false.
            /// </summary>
            public bool CreateMissingCentroidsEnabled
            {
                get
                {
                    bool result = false;
                    foreach (long id in data.GetFeatureClassIds(description))
                    {
                        foreach (KeyValuePair<Feature, AreaTopologyCheckerData.InfoGetter> pair in data.GetFeaturesAndInfoGetters(description, id))
                        {
                            if (pair.Value.CreateMissingCentroidsEnabled)
                            {
                                result = true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    return result;
                }
            }

            /// <summary>
            /// The rectangle grows to include every per-feature rectangle that is not null. If
            /// either resulting corner is not regular, null is returned, and callers then fall back
            /// to the base zoom.
            /// </summary>
            public IBoundingBox? GetZoomRectangle()
            {
                MutableBoundingBox<IAreaTopologyNode> result = new MutableBoundingBox<IAreaTopologyNode>(this);
                foreach (long id in data.GetFeatureClassIds(description))
                {
                    foreach (KeyValuePair<Feature, AreaTopologyCheckerData.InfoGetter> pair in data.GetFeaturesAndInfoGetters(description, id))
                    {
                        IBoundingBox? bb = pair.Value.GetZoomRectangle(pair.Key.FID);
                        if (bb != null)
                        {
                            result.ExpandToInclude(bb);
                        }
                    }
                }
                if (!result.BottomLeft.IsRegular || !result.TopRight.IsRegular)
                    return null;
                return result;
            }

            #region Internal members

            /// <summary>
            /// The data set and description key all queries. subnodes stays null until GetSubnodes
            /// first runs.
            /// </summary>
            private readonly AreaTopologyCheckerData data;
            private readonly string description;
            private List<INodeInformation>? subnodes = null;

            #endregion
        }

        #endregion

        #region Internal type AreaTopologySubnodeInformation

        /// <summary>
        /// Leaf-level node for one feature. Its InfoGetter answers highlight, delete, zoom,
        /// centroid and subtree queries keyed by the feature's FID.
        /// </summary>
        class AreaTopologySubnodeInformation : NodeInformation, IAreaTopologyNode
        {
            public AreaTopologySubnodeInformation(Feature feature, AreaTopologyCheckerData.InfoGetter infoGetter)
            {
                if (feature == null)
                {
                    throw new System.ArgumentNullException("feature");
                }
                if (infoGetter == null)
                {
                    throw new System.ArgumentNullException("infoGetter");
                }
                this.feature = feature;
                this.infoGetter = infoGetter;
                // Getters flagged AlwaysLoadSubtree make the nested categories build immediately
                // rather than on first expansion.
                if (this.infoGetter.AlwaysLoadSubtree)
                {
                    GetSubnodes();
                }
            }

            public void GetFeatures(List<Feature> list)
            {
                list.Add(feature);
            }

            public override void GetFcFidPairs(IList<FcFidPair> list)
            {
                list.Add(new FcFidPair(feature));
            }

            public override void GetFcFidPairsForHighlightOrZoom(IList<FcFidPair> list)
            {
                foreach (Feature f in infoGetter.GetFeaturesForHighlight(feature.FID, false))
                {
                    list.Add(new FcFidPair(f));
                }
            }

            public override IList<INodeInformation> GetSubnodes()
            {
                if (subnodes == null)
                {
                    subnodes = new List<INodeInformation>();
                    // When subtree data exists, FindErrors runs on it before its descriptions are
                    // read; each description becomes a nested category node. The result is cached
                    // like the category node's list.
                    if (infoGetter.HasDataForSubtree(feature.FID))
                    {
                        AreaTopologyCheckerData newData = infoGetter.DataForSubtree(feature.FID);
                        newData.FindErrors();
                        foreach (string description in newData.GetDescriptions())
                        {
                            subnodes.Add(new AreaTopologyCategoryInformation(newData, description));
                        }
                    }
                }
                return subnodes;
            }

            /// <summary>
            /// This can be true while GetSubnodes yields an empty list, when the subtree data
            /// produces no descriptions.
            /// </summary>
            public override bool HasSubnodes => infoGetter.HasDataForSubtree(feature.FID);

            public override string ImageName => FeatureNodeInformation.GetImageName(feature.FeatureClass.Type);

            /// <summary>
            /// The FID serves as the node key, while category nodes use their description string.
            /// </summary>
            public override object Key => feature.FID;

            public override string Text => feature.GetStringForUser();

            public void GetFeaturesForDelete(List<Feature> list)
            {
                foreach (Feature f in infoGetter.GetFeaturesForDelete(feature.FID))
                {
                    list.Add(f);
                }
            }

            public bool CreateMissingCentroidsEnabled
            {
                get
                {
                    return infoGetter.CreateMissingCentroidsEnabled;
                }
            }

            public IBoundingBox? GetZoomRectangle()
            {
                return infoGetter.GetZoomRectangle(feature.FID);
            }

            #region Internal members

            /// <summary>
            /// feature and infoGetter are checked for null in the constructor; subnodes is filled
            /// lazily by GetSubnodes.
            /// </summary>
            private readonly Feature feature;
            private readonly AreaTopologyCheckerData.InfoGetter infoGetter;
            private List<INodeInformation>? subnodes = null;

            #endregion
        }

        #endregion

        #region Internal members

        /// <summary>
        /// data stays null until RebuildTree runs, and RebuildTree may itself store null when no
        /// perimeter was found.
        /// </summary>
        AreaTopologyCheckerData? data = null;
        bool isDesktop;
        bool inPerimeterOnly = false;
        /// <summary>
        /// rescan is set by either constructor to the delegate passed in.
        /// </summary>
        RescanDelegate? rescan;

        private delegate INodeInformation[] BuildNodesDelegate(AreaTopologyCheckerData data);

        /// <summary>
        /// Common contract of the two nested node classes, so that delete, zoom and centroid
        /// actions handle category and feature nodes alike.
        /// </summary>
        interface IAreaTopologyNode
        {
            void GetFeatures(List<Feature> list);
            void GetFeaturesForDelete(List<Feature> list);
            bool CreateMissingCentroidsEnabled { get; }
            IBoundingBox? GetZoomRectangle();
        }

        #endregion

        #region Definitions for the controller

        /// <summary>
        /// Refreshes a given gui containing the inPerimeterOnly control, 
        /// and calls RebuildTree with the optimal parameters.
        /// </summary>
        /// <returns>True if something found.</returns>
        public delegate bool RescanDelegate();

        #endregion
    }
}
