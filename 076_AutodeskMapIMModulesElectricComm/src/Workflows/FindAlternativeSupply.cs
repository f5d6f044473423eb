/*
 * Runs a network trace from user-selected electrical devices or conductors and reports every
 * feeder that can supply them, marking each as the current or an alternative supply. A nested
 * validator turns each pick (conductor or duct cross section, duct or electric feature) into a
 * start or stop feature and rejects feeders as start points. After tracing, DisplayResultContainer
 * maps the result features by FID and keeps only the branches that reach each start feature from
 * upstream. AnalyzeTraceResult then walks each kept branch while keeping the path from the start,
 * and every path that ends at a feeder becomes a SupplyResult in FindAlternativeSupplyResultData.
 * That data object lazily creates a desktop or web controller that draws the results as a tree
 * inside a workflow container that only has a Close button.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls;
using Autodesk.Map.IM.Forms.UserControls.Tracing.Result;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Forms.Builder;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
    using TreeNode = System.Windows.Forms.TreeNode;

    /// <summary>
    /// Builds on the base analysis workflow: it supplies the electric topology, the search template
    /// and the validator, then replaces the result display with one that groups the trace output
    /// into supply paths.
    /// </summary>
    public class FindAlternativeSupply : AdvancedAnalysisWorkflow
    {

        /// <summary>
        /// Passed to the base constructor as the include-stop-features flag;
        /// SetDefaultValuesToDataObject also forces the same flag on the tracing data.
        /// </summary>
        private const Boolean includeStopFeatures = true;

        /// <summary>
        /// Key under which the result data object is created for the result container.
        /// </summary>
        private const String RESULT_DATA_KEY = "FindAlternativeSupplyResult";

        /// <summary>
        /// Resolves the electrical topology from the document's connection through ElectricHelper.
        /// It passes that topology, the stop-feature flag and tracing settings named
        /// "ElectricExplorer" to the base workflow.
        /// </summary>
        public FindAlternativeSupply(WorkflowSupport workflowSupport)
            : base(workflowSupport, Autodesk.Map.IM.Modules.Electric.Common.ElectricHelper.GetInstance(workflowSupport.Document.Connection).ElectricalTopology, includeStopFeatures, true, new TracingSettingsData("ElectricExplorer"))
        { }

        public override String Name => Resources.WorkflowCaptionFindAlternativeSupply;

        /// <summary>
        /// Fetches the shared template for the FindAlternativeSupply search type on this connection
        /// and creates it on first use. The lookup runs on every read of the property.
        /// </summary>
        protected override NetworkSearchTemplate NetworkSearchTemplate
            => TopologySearchTemplatesFactory
                .GetOrCreateTemplate(
                    CommonSearchTemplateType.FindAlternativeSupply,
                    Document.Connection
                );

        /// <summary>
        /// The base workflow traces on the same electric topology that the validator and the result
        /// analysis use.
        /// </summary>
        protected override LogicalTopology LogicalTopology => ElectricTopology;

        protected override void RemoveControlsFromTracingContainer()
        {
            base.RemoveControlsFromTracingContainer();
            // Runs after the base removal, so the tracing options control is removed along with
            // the base controls and does not appear in this workflow.
            AbstractTracingController.RemoveControl("TRACING_OPTIONS");
        }

        protected override void SetDefaultValuesToDataObject()
        {
            base.SetDefaultValuesToDataObject();
            // Set after the base defaults so it overrides them and stop features stay in the trace
            // result. SupplyResult.IsCurrentlyFeeding later reads IsStopFeature on each path's
            // switches to tell the current supply from the alternatives.
            TracingContainerData.IncludeStopFeatures = true;
            // Start and stop picks go through FindAlternativeSupplyFeatureValidator, which
            // resolves ducts and cross sections to conductors and rejects feeders as start
            // features.
            TracingFeatureSelectionData.TracingFeatureSelectionValidator = new FindAlternativeSupplyFeatureValidator(ElectricTopology, FeatureItemFetcher);
        }

        /// <summary>
        /// Turns the finished trace into supply paths and shows them. It has to run after tracing,
        /// because it reads the controller's original result tree and its result features.
        /// </summary>
        protected override void DisplayResultContainer()
        {
            // create supply results
            var resultData =
                new FindAlternativeSupplyResultData(WorkflowSupport, RESULT_DATA_KEY,
                    AbstractTracingController.TopologyTracer.ResultFeaturesGeometry,
                    AbstractTracingController.TopologyTracer.ResultFeaturesAttribute);

            // tracingResult is the raw tree of feature and link items; resultFeatures is the flat
            // list used to build the FID lookup below.
            TracingResult tracingResult = AbstractTracingController.OriginalTracingResult;
            IList<Feature> resultFeatures = AbstractTracingController.TracingResultFeatures;

            // FID lookup for every traced feature that maps to an ElectricFeature. A later lookup
            // throws KeyNotFoundException for a feature that was skipped here, and Add throws if
            // two result features share an FID.
            var electricFeatures = new Dictionary<Int64, ElectricFeature>(resultFeatures.Count);
            foreach (Feature feature in resultFeatures)
            {
                var electricFeature = FeatureItemFetcher.GetFeatureItem<ElectricFeature>(feature);
                if (electricFeature != null)
                {
                    // Keyed by FeatureInTopology.FID, the same id that tree items report through
                    // Fid, FidFrom and FidTo.
                    electricFeatures.Add(electricFeature.FeatureInTopology.FID, electricFeature);
                }
            }

            TracingResult[] startResults;
            // With a single start feature, the root itself carries that feature. With several
            // starts, the root has no item and each child is the tree of one start.
            if (tracingResult.Item != null)
            {
                startResults = new[] { tracingResult };
            }
            else
            {
                startResults = tracingResult.Children;
            }

            foreach (TracingResult startResult in startResults)
            {
                // Each start tree is rooted at a feature item. The cast throws if a start result
                // carries a link instead, and the lookup requires that feature to be in the FID
                // map.
                var startItem = (IBaseFeature)startResult.Item;
                ElectricFeature startElectricFeature = electricFeatures[startItem.Fid];

                // The topology feature is what IsUpstreamFromStartFeature compares link ends
                // against.
                Feature startFeature = startElectricFeature.FeatureInTopology;

                // The direct children of a start are the links that touch it, and each one begins
                // a separate branch of the trace.
                foreach (TracingResult tracingSegmentResult in startResult.Children)
                {
                    if (!(tracingSegmentResult.Item is ITracingLink tracingLink))
                    {
                        continue;
                    }

                    // Only branches whose far end supplies the start, with backward flow on the
                    // start's side, are searched; branches that lead away downstream are skipped.
                    // The connected feature returned through the out parameter is not needed here.
                    if (!IsUpstreamFromStartFeature(tracingLink, startFeature, electricFeatures, out ElectricFeature _))
                    {
                        continue;
                    }

                    // Each branch is analysed with a fresh path that begins at the start feature,
                    // so every supply result for a start includes that start.
                    AnalyzeTraceResult(startElectricFeature, tracingSegmentResult, electricFeatures, resultData);
                }
            }

            // The result container offers only a Close button; closing it runs
            // PostWorkflowContainer_Closed.
            var container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.Close,
                Resources.ModuleName, false);

            container.Closed += PostWorkflowContainer_Closed;
            // The user control is built from resultData, whose Controller property picks the
            // desktop or web tree.
            container.AddUserControl(WorkflowUserControlFactory.Create(resultData));

            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
        }

        /// <summary>
        /// Walks one branch of the trace tree depth-first with an explicit stack and records every
        /// root-to-leaf path that ends at a feeder. pendingTraces holds the features on the current
        /// path, with the start feature at the bottom. Example: start S, link L1 to A, and A with
        /// link L2 to feeder F and link L3 to B. L3 is handled first: B is pushed and popped as a
        /// leaf that is not a feeder. L2 then finds A on top, F is pushed, and the recorded path is
        /// [S,A,F].
        /// </summary>
        private void AnalyzeTraceResult([NotNull] ElectricFeature startElectricFeature, [NotNull] TracingResult tracingResult,
                                        [NotNull] Dictionary<Int64, ElectricFeature> electricFeatures, [NotNull] FindAlternativeSupplyResultData resultData)
        {
            // Only the first two arguments are checked for null; electricFeatures and resultData
            // are used as given.
            if (startElectricFeature == null)
            {
                throw new ArgumentNullException(nameof(startElectricFeature));
            }

            if (tracingResult == null)
            {
                throw new ArgumentNullException(nameof(tracingResult));
            }

            // bfsQueue is a Stack, so the child pushed last is processed next and the walk is
            // depth-first.
            var bfsQueue = new Stack<TracingResult>();
            var pendingTraces = new Stack<ElectricFeature>();

            pendingTraces.Push(startElectricFeature);
            bfsQueue.Push(tracingResult);

            while (bfsQueue.Count > 0)
            {
                TracingResult current = bfsQueue.Pop();

                if (current.Item is IBaseFeature item)
                {
                    // A feature item extends the current path; its FID must be present in the
                    // lookup built by DisplayResultContainer.
                    ElectricFeature currentElectricFeature = electricFeatures[item.Fid];
                    pendingTraces.Push(currentElectricFeature);

                    // A feature with no children ends the branch and is popped right after the
                    // feeder check. A feature that has children stays on the path until a later
                    // link unwinds back to it.
                    if (current.Children.Length == 0)
                    {
                        // found a feeder
                        if (currentElectricFeature is Device currentDevice &&
                            currentDevice.GetDeviceType() == DeviceType.Feeder)
                        {
                            // AddSupplyResult enumerates the stack at once into a new
                            // SupplyResult, so later pushes and pops do not change the recorded
                            // result.
                            resultData.AddSupplyResult(pendingTraces);
                        }

                        pendingTraces.Pop();
                    }
                }
                else if (current.Item is ITracingLink currentLink)
                {
                    // After a sibling branch finishes, a link can start from a feature lower in
                    // the path. Features are popped until the top is one of the link's ends, which
                    // brings the path back to the branching point. This relies on one end of every
                    // link being on the path, because Peek on an emptied stack throws.
                    ElectricFeature peekElectricFeature = pendingTraces.Peek();

                    while (peekElectricFeature.FeatureInTopology.FID != currentLink.FidFrom &&
                           peekElectricFeature.FeatureInTopology.FID != currentLink.FidTo)
                    {
                        pendingTraces.Pop();
                        peekElectricFeature = pendingTraces.Peek();
                    }
                }

                // Children are pushed after the current item has updated the path, so when each
                // child is popped the path already ends at its parent.
                foreach (TracingResult child in current.Children)
                {
                    bfsQueue.Push(child);
                }
            }
        }

        /// <summary>
        /// Recursive form of the walk. A feature item is pushed onto tracedElements, and a
        /// childless feeder records the current path. Items that are not features only pass the
        /// walk on to their children.
        /// </summary>
        private void AnalyzeTraceResult_Old([NotNull] TracingResult tracingResult, Dictionary<Int64, ElectricFeature> electricFeatures, Stack<ElectricFeature> tracedElements, FindAlternativeSupplyResultData resultData)
        {
            if (tracingResult.Item is IBaseFeature item)
            {
                ElectricFeature currentElectricFeature = electricFeatures[item.Fid];
                tracedElements.Push(currentElectricFeature);

                // end of trace (point devices)
                if (tracingResult.Children.Length == 0)
                {
                    // found a feeder
                    if (currentElectricFeature is Device && ((Device)currentElectricFeature).GetDeviceType() == DeviceType.Feeder)
                    {
                        resultData.AddSupplyResult(tracedElements);
                    }
                    return;
                }

                foreach (TracingResult child in tracingResult.Children)
                {
                    AnalyzeTraceResult_Old(child, electricFeatures, tracedElements, resultData);
                    tracedElements.Pop();
                }
            }
            else
            {
                // trace result is just a link or something -> traverse tracing results tree
                // (linear lists are also displayed as a tree by the tracer,
                //  so children could exist, but empty arrays are fine too)
                foreach (TracingResult child in tracingResult.Children)
                {
                    AnalyzeTraceResult_Old(child, electricFeatures, tracedElements, resultData);
                }
            }
        }

        /// <summary>
        /// Returns true only if the link touches the start feature and the start feature's
        /// connection to the other end has Flow.Backward (its flow comes from the other end). A link that does not touch the start feature
        /// returns false with connectedFeature set to null.
        /// </summary>
        private Boolean IsUpstreamFromStartFeature(ITracingLink tracingLink, Feature startFeature, Dictionary<Int64, ElectricFeature> electricFeatures, out ElectricFeature connectedFeature)
        {
            Int64 startFId;
            Int64 endFId;
            // Normalizes the link so that startFId is the start feature's end and endFId is the
            // other end, whichever direction the link is stored in.
            if (tracingLink.FidFrom == startFeature.FID)
            {
                startFId = tracingLink.FidFrom;
                endFId = tracingLink.FidTo;
            }
            else if (tracingLink.FidTo == startFeature.FID)
            {
                startFId = tracingLink.FidTo;
                endFId = tracingLink.FidFrom;
            }
            else
            {
                connectedFeature = null;
                return false;
            }

            // Both ends must be in the FID map, or the indexer throws KeyNotFoundException.
            ElectricFeature startElectricFeature = electricFeatures[startFId];
            ElectricFeature endElectricFeature = electricFeatures[endFId];

            // Limits the connection query to features of the far end's feature class.
            var fcIds = new Autodesk.Map.IM.Collections.Generic.HashSet<Int64>();
            fcIds.Add(endElectricFeature.FeatureInTopology.FeatureClass.ID);

            List<KeyValuePair<LogicalTopology.Flow, Feature>> connectedFeatures = startElectricFeature.GetConnections(fcIds);

            foreach (KeyValuePair<LogicalTopology.Flow, Feature> connection in connectedFeatures)
            {
                // Finds the connection to the far end by feature equality. The first match decides
                // the result: Backward gives true and any other flow gives false.
                if (connection.Value.Equals(endElectricFeature.FeatureInTopology))
                {
                    connectedFeature = endElectricFeature;
                    return connection.Key == LogicalTopology.Flow.Backward;
                }
            }

            connectedFeature = null;
            return false;
        }

        #region NetworkTraceFeatureValidator

        /// <summary>
        /// Checks and converts the user's picks before tracing. Each pick is resolved to an
        /// ElectricFeature by ResolveFeature; start picks must not be feeders, and stop picks must
        /// belong to the electric topology.
        /// </summary>
        private class FindAlternativeSupplyFeatureValidator : ITracingFeatureSelectionValidator
        {
            private readonly LogicalTopology electricTopology;
            private readonly IFeatureItemFetcher featureItemFetcher;

            /// <summary>
            /// Both dependencies are required, so a null throws when the validator is constructed
            /// rather than during validation.
            /// </summary>
            public FindAlternativeSupplyFeatureValidator(LogicalTopology electricTopology, IFeatureItemFetcher featureItemFetcher)
            {
                if (electricTopology == null)
                {
                    throw new ArgumentNullException(nameof(electricTopology));
                }

                if (featureItemFetcher == null)
                {
                    throw new ArgumentNullException(nameof(featureItemFetcher));
                }

                this.electricTopology = electricTopology;
                this.featureItemFetcher = featureItemFetcher;
            }

            /// <summary>
            ///     Validates a start feature.
            /// </summary>
            /// <param name="feature">Feature - may be changed by callback, maybe <c>null</c>.</param>
            /// <param name="filteredFeatureClasses">Allowed feauture classes - maybe <c>null</c> or maybe empty string meaning "all"</param>
            /// <param name="errorMessage">Error to display, may be <c>null</c>.</param>
            /// <param name="additionalSelectedFeatures">Additional selected features; should not be <c>null</c>.</param>
            /// <returns><c>true</c> if feature is valid, <c>false</c> otherwise.</returns>
            public Boolean ValidateStartFeature([NotNull] ref Feature feature, ICollection<FeatureClass> filteredFeatureClasses,
                                                out String errorMessage, out ICollection<Feature> additionalSelectedFeatures)
            {
                if (feature == null)
                {
                    throw new ArgumentNullException(nameof(feature));
                }

                ElectricFeature startFeatureItem;
                additionalSelectedFeatures = new List<Feature>();
                // ResolveFeature can replace feature with the resolved conductor's topology
                // feature through the ref parameter. It leaves feature null when a cross section
                // or duct cannot be resolved.
                Boolean ok = ResolveFeature(ref feature, out startFeatureItem, out errorMessage, ref additionalSelectedFeatures);
                if (!ok || startFeatureItem == null)
                {
                    return false;
                }

                // we need to distinguish between feeders and other point devices
                if (DeviceType.Feeder == startFeatureItem.GetDeviceType())
                {
                    errorMessage = Resources.SelectAnyKindOfDevicesExceptFeeders;
                    additionalSelectedFeatures = null;
                    return false;
                }

                // On success the error is cleared and no additional features are reported to the
                // caller.
                errorMessage = null;
                additionalSelectedFeatures = null;
                return true;
            }

            /// <summary>
            ///     Validate the stop.
            /// </summary>
            /// <param name="feature">Feature - may be changed by callback, maybe <c>null</c>.</param>
            /// <param name="errorMessage">Error to display, may be <c>null</c>.</param>
            /// <param name="additionalSelectedFeatures">Additional selected features; should not be <c>null</c></param>
            /// <returns><c>true</c> if feature is valid, <c>false</c> otherwise.</returns>
            public Boolean ValidateStopFeature(ref Feature feature, out String errorMessage, out ICollection<Feature> additionalSelectedFeatures)
            {
                if (feature == null)
                {
                    throw new ArgumentNullException(nameof(feature));
                }

                ElectricFeature stopFeatureItem;
                additionalSelectedFeatures = new List<Feature>();
                Boolean ok = ResolveFeature(ref feature, out stopFeatureItem, out errorMessage, ref additionalSelectedFeatures);
                if (!ok || stopFeatureItem == null)
                {
                    return false;
                }

                // The resolved item must belong to the topology the workflow traces on; otherwise
                // the device-or-conductor message is shown.
                if (stopFeatureItem == null || !stopFeatureItem.Topology.Equals(electricTopology))
                {
                    errorMessage = Resources.SelectElectricalDeviceOrConductor;
                    additionalSelectedFeatures = null;
                    return false;
                }

                errorMessage = null;
                additionalSelectedFeatures = null;
                return true;
            }

            /// <summary>
            ///     Validate the end.
            /// </summary>
            /// <exception cref="NotImplementedException">In this workflow, no end features are supported to be selected by the user.</exception>
            public Boolean ValidateEndFeature(ref Feature feature, out String errorMessage, out ICollection<Feature> additionalSelectedFeatures)
            {
                // Always throws, so any attempt to validate an end feature fails with
                // NotImplementedException.
                throw new NotImplementedException("The find open devices workflow in ElectricCE does not support end feature(s).");
            }

            /// <summary>
            ///     Resolves a tracegroup, a cross section or a duct.
            /// </summary>
            /// <param name="feature">The feature to resolve and to update <see langword="null" /> if resolved.</param>
            /// <param name="startFeatureItem">Returns the electic feature to use as start feature</param>
            /// <param name="errorMessage">Error message to display on invalid feature; may be <see langword="null" /></param>
            /// <param name="additionalSelectedFeatures">Additional selected features; should not be <c>null</c>.</param>
            /// <returns><see langword="true" />, when resolve successful, <see langword="false" /> on negative user message</returns>
            private Boolean ResolveFeature([NotNull] ref Feature feature, out ElectricFeature startFeatureItem, out String errorMessage
                                         , ref ICollection<Feature> additionalSelectedFeatures)
            {
                // The concrete type of the feature item selects one of the cases below. They are
                // tested in order and the first match wins.
                var featureItem = featureItemFetcher.GetFeatureItem<IFeatureItem>(feature);

                // Replaces whatever list the caller passed in, so the caller sees only the
                // conductors collected here.
                additionalSelectedFeatures = new List<Feature>();

                if (featureItem is CrossSectionConductor conductorSection)
                {
                    // feature is cleared first, so a failed resolution leaves the caller with null
                    // instead of the cross section.
                    feature = null;
                    startFeatureItem = (ElectricFeature)conductorSection.GetConductor();
                    if (startFeatureItem == null)
                    {
                        errorMessage = Resources.SelectElectricalDeviceOrConductor;
                        return false;
                    }
                    // On success feature points at the conductor's topology feature, which becomes
                    // the feature the trace uses.
                    feature = startFeatureItem.FeatureInTopology;
                    errorMessage = null;
                    return true;
                }

                // A duct cross section is resolved through its duct to the conductors that the
                // duct carries.
                if (featureItem is CrossSectionDuct ductSection)
                {
                    feature = null;
                    IDuct duct = ductSection.GetDuct();

                    if (duct == null)
                    {
                        startFeatureItem = null;
                        errorMessage = Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
                        return false;
                    }

                    FeatureItemCollection<IConductor> ductConductors = duct.GetConductors();
                    if (ductConductors == null || ductConductors.Count == 0)
                    {
                        startFeatureItem = null;
                        errorMessage = Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
                        return false;
                    }

                    // for now, we only support single conductors, so just select the first conductor in the duct
                    startFeatureItem = (ElectricFeature)ductConductors[0];
                    feature = startFeatureItem.FeatureInTopology;

                    // Every conductor after the first goes into additionalSelectedFeatures. For
                    // example, a duct with three conductors yields the first as the resolved
                    // feature and the other two as additional features.
                    for (int i = 1; i < ductConductors.Count; i++)
                    {
                        additionalSelectedFeatures.Add(ductConductors[i].FeatureInTopology);
                    }

                    errorMessage = null;
                    return true;
                }

                // A duct feature is handled like a duct cross section, without the intermediate
                // GetDuct step.
                if (featureItem is Duct ductFeature)
                {
                    feature = null;

                    FeatureItemCollection<IConductor> ductConductors = ((IDuct)ductFeature).GetConductors();
                    if (ductConductors == null || ductConductors.Count == 0)
                    {
                        startFeatureItem = null;
                        errorMessage = Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
                        return false;
                    }

                    // for now, we only support single conductors, so just select the first conductor in the duct
                    startFeatureItem = (ElectricFeature)ductConductors[0];
                    feature = startFeatureItem.FeatureInTopology;

                    for (int i = 1; i < ductConductors.Count; i++)
                    {
                        additionalSelectedFeatures.Add(ductConductors[i].FeatureInTopology);
                    }

                    errorMessage = null;
                    return true;
                }

                // Any other electric feature is used as it is, with feature swapped for its
                // topology feature.
                if (featureItem is ElectricFeature ef)
                {
                    startFeatureItem = ef;
                    feature = startFeatureItem.FeatureInTopology;
                    errorMessage = null;
                    return true;
                }
                else
                {
                    // For an item of any other type, feature is left unchanged and the selection
                    // is rejected.
                    startFeatureItem = null;
                    errorMessage = Resources.SelectElectricalDeviceOrConductor;
                    return false;
                }
            }
        }

        #endregion

        #region FindAlternativeSupplyResultData

        /// <summary>
        /// Web-product tree for the supply results. It builds the same node layout as the desktop
        /// controller, using the platform's own TreeNode type.
        /// </summary>
        private class FindAlternativeSupplyResultControllerWeb : TracingControllerWeb
        {
            private FindAlternativeSupplyResultData data;

            public FindAlternativeSupplyResultControllerWeb(Autodesk.Map.IM.Forms.Document document, FindAlternativeSupplyResultData data, IList<Feature> featuresToShow, IList<Feature> featuresToHighlight) : base(document, featuresToShow, featuresToHighlight)
            {
                this.data = data;
            }

            /// <summary>
            /// Rebuilds the tree from data.SupplyResults. The finally block refreshes the view and
            /// wires the context menu and click handling even when building throws.
            /// </summary>
            public override void InitTree()
            {
                if (TreeView == null)
                    throw new InvalidOperationException();

                try
                {
                    TreeView.Nodes.Clear();

                    TreeView.ShowPictures = false;

                    treeRootNode = new Autodesk.Map.IM.Forms.TreeNode { Text = Resources.TRRootNodeTextTracingResult };
                    TreeView.Nodes.Add(treeRootNode);

                    // One child per supply result, in the order AddSupplyResult collected them.
                    foreach (SupplyResult result in data.SupplyResults)
                    {
                        treeRootNode.Nodes.Add(GetTreeNode(result));
                    }


                    // The root has just been added, so this check always passes and the root
                    // starts selected and expanded.
                    if (TreeView.Nodes.Count > 0)
                    {
                        TreeView.SelectedNode = treeRootNode;
                        treeRootNode.Expanded = true;
                    }
                }
                finally
                {
                    RefreshTreeView();
                    AssignContextMenu();
                    AssignNodeClickable(treeRootNode);
                    // Falls back to selecting the root when building failed before any node was
                    // selected.
                    if (TreeView.SelectedNode == null)
                        TreeView.SelectedNode = treeRootNode;
                }
            }

            /// <summary>
            /// Builds one result node: a label chosen by IsCurrentlyFeeding, then the feeder, one
            /// node per switch, and a group node for all remaining features. Feeder is set for
            /// every result from AnalyzeTraceResult, because a path is recorded only when its last
            /// feature is a feeder.
            /// </summary>
            private Autodesk.Map.IM.Forms.TreeNode GetTreeNode(SupplyResult supplyResult)
            {
                string resultName;
                if (supplyResult.IsCurrentlyFeeding)
                {
                    resultName = Resources.TRNodeCurrentSupply;
                }
                else
                {
                    resultName = Resources.TRNodeAlternativeSupply;
                }

                var node = new Autodesk.Map.IM.Forms.TreeNode { Text = resultName, Tag = supplyResult };

                node.Nodes.Add(GetTreeNode(supplyResult.Feeder));

                foreach (Device switchDevice in supplyResult.Switches)
                {
                    node.Nodes.Add(GetTreeNode(switchDevice));
                }

                var otherFeaturesNode = new Autodesk.Map.IM.Forms.TreeNode();

                foreach (KeyValuePair<FeatureClass, ICollection<Feature>> otherFeatures in supplyResult.OtherFeatures)
                {
                    otherFeaturesNode.Nodes.Add(GetTreeNodes(otherFeatures.Key, otherFeatures.Value));
                }

                // The label receives the number of feature-class groups, not the number of
                // features. For example, three features in two feature classes give a count of 2.
                otherFeaturesNode.Text = string.Format(Resources.TRNodeOtherFeatures, otherFeaturesNode.Nodes.Count);
                node.Nodes.Add(otherFeaturesNode);

                return node;
            }

            /// <summary>
            /// One group node per feature class, with one child per feature showing its user
            /// string. The caption is formatted from the class caption and the child count.
            /// </summary>
            private Autodesk.Map.IM.Forms.TreeNode GetTreeNodes(FeatureClass featureClass, ICollection<Feature> features)
            {
                var node = new Autodesk.Map.IM.Forms.TreeNode();
                foreach (Feature feature in features)
                {
                    var child = new Autodesk.Map.IM.Forms.TreeNode { Text = feature.GetStringForUser(), Tag = feature };
                    node.Nodes.Add(child);
                }
                node.Tag = featureClass;
                node.Text = string.Format(Resources.TRNodeFCCount, featureClass.Caption, node.Nodes.Count);
                return node;
            }

            /// <summary>
            /// Feeder and switch nodes are labelled with the device feature's user string and
            /// tagged with that feature.
            /// </summary>
            private Autodesk.Map.IM.Forms.TreeNode GetTreeNode(Device device)
            {
                return new Autodesk.Map.IM.Forms.TreeNode { Text = device.Feature.GetStringForUser(), Tag = device.Feature };
            }
        }

        /// <summary>
        /// Desktop tree for the same results, built from Windows Forms TreeNode with the same node
        /// layout as the web controller.
        /// </summary>
        private class FindAlternativeSupplyResultControllerDesktop : TracingControllerDesktop
        {
            private FindAlternativeSupplyResultData data;

            public FindAlternativeSupplyResultControllerDesktop(Autodesk.Map.IM.Forms.Document document, FindAlternativeSupplyResultData data, IList<Feature> featuresToShow, IList<Feature> featuresToHighlight) : base(document, featuresToShow, featuresToHighlight)
            {
                this.data = data;
            }

            /// <summary>
            /// Builds the whole tree between BeginUpdate and EndUpdate so the control redraws once.
            /// EndUpdate runs in finally, so a failure does not leave drawing suspended.
            /// </summary>
            public override void InitTree()
            {
                if (TreeView == null)
                    throw new InvalidOperationException();

                try
                {
                    TreeView.Nodes.Clear();
                    TreeView.BeginUpdate();

                    var treeRootNode = new TreeNode(Resources.TRRootNodeTextTracingResult);

                    foreach (var result in data.SupplyResults)
                    {
                        treeRootNode.Nodes.Add(GetTreeNode(result));
                    }


                    // The root is added to the view only after all result nodes are attached to
                    // it.
                    TreeView.Nodes.Add(treeRootNode);

                    if (TreeView.Nodes.Count > 0)
                    {
                        TreeView.SelectedNode = treeRootNode;
                    }

                    treeRootNode.Expand();
                }
                finally
                {
                    TreeView.EndUpdate();
                }
            }

            /// <summary>
            /// Same layout as the web version: the result label, the feeder, the switches, then the
            /// grouped remaining features.
            /// </summary>
            private TreeNode GetTreeNode(SupplyResult supplyResult)
            {
                string resultName;
                if (supplyResult.IsCurrentlyFeeding)
                {
                    resultName = Resources.TRNodeCurrentSupply;
                }
                else
                {
                    resultName = Resources.TRNodeAlternativeSupply;
                }

                var node = new TreeNode(resultName);
                node.Tag = supplyResult;

                node.Nodes.Add(GetTreeNode(supplyResult.Feeder));

                foreach (Device switchDevice in supplyResult.Switches)
                {
                    node.Nodes.Add(GetTreeNode(switchDevice));
                }

                var otherFeaturesNode = new TreeNode();

                foreach (KeyValuePair<FeatureClass, ICollection<Feature>> valuePair in supplyResult.OtherFeatures)
                {
                    otherFeaturesNode.Nodes.Add(GetTreeNodes(valuePair.Key, valuePair.Value));
                }

                // As in the web tree, the count is the number of feature-class groups.
                otherFeaturesNode.Text = string.Format(Resources.TRNodeOtherFeatures, otherFeaturesNode.Nodes.Count);
                node.Nodes.Add(otherFeaturesNode);

                return node;
            }

            private TreeNode GetTreeNodes(FeatureClass featureClass, ICollection<Feature> features)
            {
                var node = new TreeNode();
                foreach (Feature feature in features)
                {
                    var child = new TreeNode(feature.GetStringForUser());
                    child.Tag = feature;
                    node.Nodes.Add(child);
                }
                node.Tag = featureClass;
                node.Text = string.Format(Resources.TRNodeFCCount, featureClass.Caption, node.Nodes.Count);
                return node;
            }

            private TreeNode GetTreeNode(Device device)
            {
                var node = new TreeNode(device.Feature.GetStringForUser());
                node.Tag = device.Feature;
                return node;
            }
        }

        /// <summary>
        /// Holds the supply results of one workflow run and provides the controller that displays
        /// them. DisplayResultContainer fills it through AddSupplyResult before the container is
        /// shown.
        /// </summary>
        private class FindAlternativeSupplyResultData : NetworkTraceContainerBuilder.NetworkTraceResultFeatureExplorerData
        {
            /// <summary>
            /// Cached controller, created on the first read of Controller.
            /// </summary>
            private AbstractFeatureExplorerController controller;

            public FindAlternativeSupplyResultData(WorkflowSupport workflowSupport, String key,
                                                   IList<Feature> featuresToHighlight, IList<Feature> featuresToShow)
                : base(workflowSupport, key, featuresToHighlight, featuresToShow)
            {
                SupplyResults = new List<SupplyResult>();
            }

            public ICollection<SupplyResult> SupplyResults { get; protected set; }

            #region For Writing Workflow Results

            /// <summary>
            /// Converts one recorded path into a SupplyResult. A Stack enumerates from top to
            /// bottom, so features are visited from the feeder back to the start. Switchable
            /// devices go to Switches and feeders to Feeder; every other device or non-device
            /// feature is grouped by feature class in OtherFeatures.
            /// </summary>
            public void AddSupplyResult(Stack<ElectricFeature> tracedFeatures)
            {
                var supplyResult = new SupplyResult();

                foreach (ElectricFeature tracedFeature in tracedFeatures)
                {
                    if (tracedFeature is Device d)
                    {
                        switch (d.GetDeviceType())
                        {
                            case DeviceType.Switchable:
                                supplyResult.Switches.Add(d);
                                break;
                            case DeviceType.Feeder:
                                supplyResult.Feeder = d;
                                break;
                            default:
                                supplyResult.OtherFeatures.AddValue(tracedFeature.FeatureClass, tracedFeature.Feature);
                                break;
                        }
                    }
                    else
                    {
                        supplyResult.OtherFeatures.AddValue(tracedFeature.FeatureClass, tracedFeature.Feature);
                    }
                }

                // Each call appends a new result, so two paths that reach the same feeder give two
                // entries.
                SupplyResults.Add(supplyResult);
            }

            #endregion

            public override AbstractFeatureExplorerController Controller
            {
                get
                {
                    // Created once and then reused; the product running at first access decides
                    // between the desktop and web controllers.
                    if (controller == null)
                    {
                        if (ProductInfo.CurrentlyRunning != Product.Web)
                        {
                            controller = new FindAlternativeSupplyResultControllerDesktop(Document, this,
                                featuresToShow, featuresToHighlight);
                        }
                        else
                        {
                            controller = new FindAlternativeSupplyResultControllerWeb(Document, this,
                                featuresToShow, featuresToHighlight);
                        }
                    }
                    return controller;
                }
            }

            #region For Reading Workflow Results

            /// <summary>
            /// Both overrides are empty, so no settings are read or written for these results.
            /// </summary>
            public override void RetrieveSettings()
            {
            }

            public override void SaveSettings()
            {
            }

            #endregion
        }

        #endregion

        #region SupplyResult

        /// <summary>
        /// One path from a start feature to a feeder, split into the feeder, the switchable devices
        /// along the way, and the other features grouped by class.
        /// </summary>
        private class SupplyResult
        {
            public SupplyResult()
            {
                Switches = new List<Device>();
                // ListManipulator makes each feature class map to a List of features, which
                // AddValue appends to.
                OtherFeatures = new MultiHashMap<FeatureClass, Feature, List<Feature>>(ContainerManipulators.ListManipulator<Feature>.Instance);
            }

            public Device Feeder { get; set; }
            public ICollection<Device> Switches { get; protected set; }
            public MultiHashMap<FeatureClass, Feature, List<Feature>> OtherFeatures { get; protected set; }

            /// <summary>
            /// A path counts as the current supply when none of its switches is a stop feature. A
            /// path with no switches is therefore current as well, while a single stop-feature
            /// switch makes it an alternative supply.
            /// </summary>
            public Boolean IsCurrentlyFeeding
            {
                get
                {
                    foreach (Device switchDevice in Switches)
                    {
                        if (switchDevice.IsStopFeature)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
        }

        #endregion
    }
}
