/*
 * Traces the electric topology from a start feature the user picks and lists the devices that are
 * stop features at the ends of the trace. SetDefaultValuesToDataObject turns on stop features in
 * the trace and installs the nested validator. The validator turns a picked conductor
 * cross-section, duct cross-section, duct, device or conductor into a topology feature, and it
 * refuses a start feature that is itself a stop feature. After the trace runs,
 * DisplayResultContainer maps every traced feature by its topology FID and walks each result tree
 * with AnalyzeTraceResult. It then shows the geometry and attribute features of the collected
 * devices in a feature explorer inside an OK/Cancel container.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using JetBrains.Annotations;
using Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Forms.Builder;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
using Feature = Autodesk.Map.IM.Data.Feature;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows
{
    /// <summary>
    /// The base constructor gets the electrical topology from ElectricHelper for the document's
    /// connection, two true flags and tracing settings keyed "ElectricExplorer"; the
    /// LogicalTopology override and the validator both work on this same ElectricTopology.
    /// </summary>
    public class FindOpenDevices : AdvancedAnalysisWorkflow
    {
        /// <summary>
        /// SetDefaultValuesToDataObject copies this into TracingContainerData, so stop features
        /// appear in the trace result where AnalyzeTraceResult looks for them among the leaves.
        /// </summary>
        private const bool includeStopFeatures = true;
        /// <summary>
        /// Initializes a new instance of the <see cref="FindOpenDevices"/> class.
        /// </summary>
        /// <param name="workflowSupport">The workflow support.</param>
        public FindOpenDevices(WorkflowSupport workflowSupport)
            : base(workflowSupport, Autodesk.Map.IM.Modules.Electric.Common.ElectricHelper.GetInstance(workflowSupport.Document.Connection).ElectricalTopology, true, true,
                new TracingSettingsData("ElectricExplorer"))
        {
        }

        /// <summary>
        /// Caption of Workflow
        /// </summary>
        public override string Name
        {
            get
            {
                return Resources.WorkflowCaptionFindOpenDevices;
            }
        }

        /// <summary>
        /// Returns the search template needed for this workflow.
        /// </summary>
        protected override NetworkSearchTemplate NetworkSearchTemplate => TopologySearchTemplatesFactory.GetOrCreateTemplate(CommonSearchTemplateType.FindOpenDevices, Document.Connection);

        /// <summary>
        /// Exposes ElectricTopology, the same topology the stop-feature validator compares against.
        /// </summary>
        protected override Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology LogicalTopology => ElectricTopology;

        protected override void RemoveControlsFromTracingContainer()
        {
            base.RemoveControlsFromTracingContainer();
            // Runs after the base removals and also drops the control registered as
            // "TRACING_OPTIONS", so the options panel is not offered and the values set in
            // SetDefaultValuesToDataObject stay as they are.
            this.AbstractTracingController.RemoveControl("TRACING_OPTIONS");
        }

        protected override void SetDefaultValuesToDataObject()
        {
            // The base defaults run first, so the two assignments below override whatever the base
            // put into these data objects.
            base.SetDefaultValuesToDataObject();
            this.TracingContainerData.IncludeStopFeatures = includeStopFeatures;
            // The validator gets the same fetcher the workflow uses, so start and stop picks
            // resolve to the ElectricFeature items that DisplayResultContainer later looks up.
            this.TracingFeatureSelectionData.TracingFeatureSelectionValidator = new FindOpenDevicesStartStopFeatureValidator(this.ElectricTopology, this.FeatureItemFetcher);
        }

        protected override void DisplayResultContainer()
        {
            // The tracing result is a tree of TracingResult nodes; the root may or may not carry a
            // feature of its own.
            var tracingResult = AbstractTracingController.OriginalTracingResult;

            var traceResultFeatures = AbstractTracingController.TracingResultFeatures;
            // Keyed by the FID of FeatureInTopology, because AnalyzeTraceResult looks items up by
            // IBaseFeature.Fid. Features the fetcher cannot turn into an ElectricFeature are left
            // out. Each FID must occur once, since Dictionary.Add throws on a duplicate key.
            var electricFeatures = new Dictionary<long, ElectricFeature>(traceResultFeatures.Count);
            foreach (Feature feature in traceResultFeatures)
            {
                var electricElement = FeatureItemFetcher.GetFeatureItem<ElectricFeature>(feature);
                if (electricElement != null)
                {
                    electricFeatures.Add(electricElement.FeatureInTopology.FID, electricElement);
                }
            }

            TracingResult[] startFeatureChildren;
            // A root with an item is itself the single tree to walk. A root without an item is
            // only a holder, and each of its children is walked as a separate tree.
            if (tracingResult.Item != null)
            {
                startFeatureChildren = new TracingResult[] { tracingResult };
            }
            else
            {
                startFeatureChildren = tracingResult.Children;
            }

            // Collects across all trees, in the order AnalyzeTraceResult finds the devices.
            var fedDevices = new List<ElectricFeature>();
            foreach (TracingResult child in startFeatureChildren)
            {
                var childFeature = (IBaseFeature)child.Item;
                AnalyzeTraceResult(child, electricFeatures, fedDevices);
            }

            // Both lists are built from fedDevices in the same order, so position i in each refers
            // to the same device.
            var geometryFeatures = GetGeometryFeatures(fedDevices);
            var attributeFeatures = GetAttributeFeatures(fedDevices);

            var explorerData = new NetworkTraceContainerBuilder.NetworkTraceResultFeatureExplorerData(
                WorkflowSupport,
                "NetworkTraceFeatureExplorerData",
                geometryFeatures,
                attributeFeatures);

            // OK/Cancel container titled with the module name.
            var container = WorkflowContainerFactory.Create(
                WorkflowSupport,
                ContainerButtons.OkCancel,
                Resources.ModuleName,
                false);

            // The close handler comes from the base class and runs when the user closes the result
            // container.
            container.Closed += PostWorkflowContainer_Closed;

            container.AddUserControl(
                WorkflowUserControlFactory.Create(explorerData)
            );

            // Shows the result in the workflow explorer fly-in; the method returns without waiting
            // for the user.
            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
        }

        /// <summary>
        /// Walks one result tree depth first with an explicit stack instead of recursion and adds
        /// leaf nodes whose feature is a device marked as a stop feature. Every leaf feature must
        /// be in electricFeatures, or the indexer throws KeyNotFoundException. Example: A has child
        /// B, and B has children C then D, with D a stop device. Pop A and push B. Pop B and push
        /// C, then D. Pop D, a leaf stop device, and add it. Pop C, a leaf that is not a stop
        /// feature, and skip it. The result is [D].
        /// </summary>
        private void AnalyzeTraceResult(TracingResult tracingResult, Dictionary<long, ElectricFeature> electricFeatures, IList<ElectricFeature> fedDevices)
        {
            if (tracingResult is null) { throw new ArgumentNullException(nameof(tracingResult)); }

            var processedDevices = new Stack<TracingResult>();
            processedDevices.Push(tracingResult);
            while (processedDevices.Count > 0)
            {
                var processedDevice = processedDevices.Pop();
                // Nodes whose item is not an IBaseFeature are not checked, but their children are
                // still pushed and visited.
                var currentFeature = processedDevice.Item as IBaseFeature;
                if (currentFeature != null && processedDevice.Children.Length == 0)
                {
                    var currentElectricFeature = electricFeatures[currentFeature.Fid];

                    // The selected device is a stop feature.
                    if (currentElectricFeature is IDevice && currentElectricFeature.IsStopFeature)
                    {
                        fedDevices.Add(currentElectricFeature);
                    }
                }
                // Children pop in reverse array order, so sibling leaves end up in fedDevices
                // last-to-first.
                foreach (TracingResult child in processedDevice.Children)
                {
                    processedDevices.Push(child);
                }
            }
            
        }

        /// <summary>
        /// Tells whether a link touches startFeature and whether its other end is reached in the
        /// Forward flow direction. The start's end is the candidate downstream side. The start's
        /// ElectricFeature is asked for its connections filtered to the other end's feature class,
        /// and the matching entry's Flow key decides the result. Example: FidFrom 10 (start), FidTo
        /// 20. Connections of 10 filtered by 20's class are searched for 20's topology feature. A
        /// Forward key returns true with connectedFeature set to feature 20. A link touching
        /// neither end returns false with null.
        /// </summary>
        private bool IsDownstreamFromStartFeature(ITracingLink tracingLink, Feature startFeature, Dictionary<long, ElectricFeature> electricFeatures, out ElectricFeature connectedFeature)
        {
            long fidOfPotentiallyDownstreamLinkedFeature;
            long fidOfPotentiallyUpstreamLinkedFeature;
            if (tracingLink.FidFrom == startFeature.FID)
            {
                fidOfPotentiallyDownstreamLinkedFeature = tracingLink.FidFrom;
                fidOfPotentiallyUpstreamLinkedFeature = tracingLink.FidTo;
            }
            else if (tracingLink.FidTo == startFeature.FID)
            {
                fidOfPotentiallyDownstreamLinkedFeature = tracingLink.FidTo;
                fidOfPotentiallyUpstreamLinkedFeature = tracingLink.FidFrom;
            }
            else
            {
                connectedFeature = null;
                return false;
            }

            // Both FIDs must be keys in electricFeatures, or these lookups throw.
            var potentiallyDownstreamLinkedFeature = electricFeatures[fidOfPotentiallyDownstreamLinkedFeature];
            var potentiallyUpstreamLinkedFeature = electricFeatures[fidOfPotentiallyUpstreamLinkedFeature];
            // Holds feature class IDs and serves as the class filter for GetConnections; here it
            // contains only the upstream candidate's class.
            var upstreamConnections = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            upstreamConnections.Add(potentiallyUpstreamLinkedFeature.FeatureInTopology.FeatureClass.ID);

            var connectionsInUpstreamDirection = potentiallyDownstreamLinkedFeature.GetConnections(upstreamConnections);
            foreach (var potentialUpstreamConnection in connectionsInUpstreamDirection)
            {
                // Compares topology features, not FIDs; the first match decides, and other
                // connections are ignored.
                if (potentialUpstreamConnection.Value.Equals(potentiallyUpstreamLinkedFeature.FeatureInTopology))
                {
                    connectedFeature = potentiallyUpstreamLinkedFeature;
                    return potentialUpstreamConnection.Key == Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow.Forward;
                }
            }

            connectedFeature = null;
            return false;
        }

        /// <summary>
        /// Uses each device's Feature for the attribute view; GetGeometryFeatures uses GeomFeature
        /// for the map view, and the two can be different objects.
        /// </summary>
        private IList<Feature> GetAttributeFeatures(List<ElectricFeature> fedDevices)
        {
            var features = new List<Feature>(fedDevices.Count);
            foreach (var tracedElement in fedDevices)
            {
                features.Add(tracedElement.Feature);
            }
            return features;
        }

        private IList<Feature> GetGeometryFeatures(List<ElectricFeature> fedDevices)
        {
            var features = new List<Feature>(fedDevices.Count);
            foreach (var tracedElement in fedDevices)
            {
                features.Add(tracedElement.GeomFeature);
            }
            return features;
        }

        /// <summary>
        /// A <see cref="ITracingFeatureSelectionValidator"/>, that checks whether a start-/stop-feature is valid for the Find Open Devices workflow.
        /// </summary>
        private class FindOpenDevicesStartStopFeatureValidator : ITracingFeatureSelectionValidator
        {
            /// <summary>
            /// Used only by ValidateStopFeature, which requires the resolved stop feature to belong
            /// to this topology.
            /// </summary>
            private readonly Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology electricTopology;
            /// <summary>
            /// Turns a picked Feature into a typed item such as a cross-section, a duct or an
            /// ElectricFeature.
            /// </summary>
            private readonly IFeatureItemFetcher featureItemFetcher;

            /// <summary>
            /// Initializes a new instance of the <see cref="FindOpenDevices.FindOpenDevicesStartStopFeatureValidator"/> class.
            /// </summary>
            /// <param name="electricTopology">Electric-topology.</param>
            /// <param name="featureItemFetcher">Feature-item-fetcher.</param>
            public FindOpenDevicesStartStopFeatureValidator(Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology electricTopology, IFeatureItemFetcher featureItemFetcher)
            {
                if (electricTopology is null)
                {
                    throw new ArgumentNullException(nameof(electricTopology));
                }

                if (featureItemFetcher is null)
                {
                    throw new ArgumentNullException(nameof(featureItemFetcher));
                }

                this.electricTopology = electricTopology;
                this.featureItemFetcher = featureItemFetcher;
            }

            /// <summary>
            /// Validates a given start-feature.
            /// </summary>
            /// <param name="feature">Feature that should be validated.</param>
            /// <param name="filteredFeatureClasses">A collection of already filtered featureclasses.</param>
            /// <param name="errorMessage">Outputs an error-message, if passed parameters are invalid.</param>
            /// <param name="additionalSelectedFeatures">Outputs a collection of additional selected features.</param>
            /// <returns>True, if the check was successful; False, if not.</returns>
            public bool ValidateStartFeature(
                [NotNull] ref Feature feature,
                ICollection<FeatureClass> filteredFeatureClasses,
                out string errorMessage,
                out ICollection<Feature> additionalSelectedFeatures)
            {
                // Rejecting null here gives ResolveFeature a feature it can always pass to the
                // fetcher.
                if (feature is null)
                {
                    throw new ArgumentNullException(nameof(feature));
                }

                ElectricFeature startFeatureItem = null;
                additionalSelectedFeatures = new List<Feature>();

                // May replace the caller's feature through ref. For example, a picked duct becomes
                // the topology feature of its first conductor.
                var resolvingResult = this.ResolveFeature(ref feature, out startFeatureItem, out errorMessage, ref additionalSelectedFeatures);

                if (!resolvingResult || startFeatureItem == null)
                {
                    return false;
                }

                // A start feature that is already a stop condition is refused, because the trace
                // would stop at once.
                if (startFeatureItem.IsStopFeature)
                {
                    errorMessage = Resources.StartFeatureIsStopCondition;
                    additionalSelectedFeatures = null;
                    return false;
                }

                errorMessage = null;
                // On success the out collection is set to null, so any extra duct conductors from
                // ResolveFeature are not passed back; only the ref feature carries the result.
                additionalSelectedFeatures = null;
                return true;
            }

            /// <summary>
            /// Validates a given stop-feature.
            /// </summary>
            /// <param name="feature">Feature that should be validated.</param>
            /// <param name="errorMessage">Outputs an error-message, if passed parameters are invalid.</param>
            /// <param name="additionalSelectedFeatures">Outputs a collection of additional selected features.</param>
            /// <returns>True, if the check was successful; False, if not.</returns>
            public bool ValidateStopFeature(ref Feature feature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
            {
                if (feature is null)
                {
                    throw new ArgumentNullException(nameof(feature));
                }

                ElectricFeature stopFeatureItem = null;
                additionalSelectedFeatures = new List<Feature>();

                var resolvingResult = this.ResolveFeature(ref feature, out stopFeatureItem, out errorMessage, ref additionalSelectedFeatures);

                if (!resolvingResult || stopFeatureItem == null)
                {
                    return false;
                }

                // The stop feature must belong to the workflow's electric topology, checked with
                // Equals on the topology objects.
                if (stopFeatureItem == null || !stopFeatureItem.Topology.Equals(this.electricTopology))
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
            /// Dummy-method, that throws an exception in every case.
            /// Should be in sync with <see cref="TracingContainerData.SelectFeaturesAfterStopFeatureHasBeenSelected"/> and other properties.
            /// </summary>
            /// <param name="feature">Feature that should be validated.</param>
            /// <param name="errorMessage">Outputs an error-message, if passed parameters are invalid.</param>
            /// <param name="additionalSelectedFeatures">Outputs a collection of additional selected features.</param>
            /// <returns>True, if the check was successful; False, if not.</returns>
            public bool ValidateEndFeature(ref Feature feature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
            {
                throw new NotImplementedException($"The find open devices workflow in ElectricCE does not support end feature(s).");
            }

            /// <summary>
            /// Tries the item types in fixed order: conductor cross-section, duct cross-section,
            /// duct, then any ElectricFeature; the first match wins. Example: a duct holding
            /// conductors [c1, c2, c3] gives c1 as the start item, sets feature to c1's topology
            /// feature and puts c2 and c3's topology features into additionalSelectedFeatures. An
            /// unmatched item leaves feature unchanged and returns false.
            /// </summary>
            private bool ResolveFeature(ref Feature feature, out ElectricFeature startFeatureItem, out string errorMessage, ref ICollection<Feature> additionalSelectedFeatures)
            {
                var featureItem = featureItemFetcher.GetFeatureItem<IFeatureItem>(feature);
                // Replaces the list the caller passed by ref, so the caller must read it from the
                // variable it passed.
                additionalSelectedFeatures = new List<Feature>();

                // The selected feature is a conductor cross-section.
                if (featureItem is CrossSectionConductor crossSectionConductor)
                {
                    // Cleared first, so if resolving the cross-section fails the caller's ref
                    // feature is null.
                    feature = null;
                    // The explicit cast throws InvalidCastException if the conductor is not an
                    // ElectricFeature; a null conductor stays null and is handled below.
                    startFeatureItem = (ElectricFeature)crossSectionConductor.GetConductor();
                    if (startFeatureItem == null)
                    {
                        errorMessage = Resources.SelectElectricalDeviceOrConductor;
                        return false;
                    }
                    else
                    {
                        feature = startFeatureItem.FeatureInTopology;
                        errorMessage = null;
                        return true;
                    }
                }

                // The selected feature is a duct-cross-section.
                if (featureItem is CrossSectionDuct crossSectionDuct)
                {
                    feature = null;
                    var duct = crossSectionDuct.GetDuct();

                    if (duct == null)
                    {
                        startFeatureItem = null;
                        errorMessage = Resources.SelectElectricalDeviceOrConductor;
                        return false;
                    }

                    var conductorsOfDuct = duct.GetConductors();

                    // A duct with no conductors gives a dedicated message instead of the generic
                    // one.
                    if (conductorsOfDuct == null || conductorsOfDuct.Count == 0)
                    {
                        startFeatureItem = null;
                        errorMessage = Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
                        return false;
                    }

                    startFeatureItem = (ElectricFeature)conductorsOfDuct[0];
                    feature = startFeatureItem.FeatureInTopology;
                    // Starts at 1 because index 0 has already become the primary start feature.
                    for (int skipCounter = 1; skipCounter < conductorsOfDuct.Count; skipCounter++)
                    {
                        additionalSelectedFeatures.Add(conductorsOfDuct[skipCounter].FeatureInTopology);
                    }
                    errorMessage = null;
                    return true;
                }

                // The selected feature is a duct.
                if (featureItem is Duct duct1)
                {
                    feature = null;
                    // Goes through the duct's own GetConductors overload, while the cross-section
                    // branch asks the duct it gets from GetDuct.
                    var conductorsOfDuct = duct1.GetConductors(true);

                    if (conductorsOfDuct == null || conductorsOfDuct.Count == 0)
                    {
                        startFeatureItem = null;
                        errorMessage = Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
                        return false;
                    }

                    startFeatureItem = (ElectricFeature)conductorsOfDuct[0];
                    feature = startFeatureItem.FeatureInTopology;
                    for (int skipCounter = 1; skipCounter < conductorsOfDuct.Count; skipCounter++)
                    {
                        additionalSelectedFeatures.Add(conductorsOfDuct[skipCounter].FeatureInTopology);
                    }
                    errorMessage = null;
                    return true;
                }

                // The selected feature is a device/conductor.
                if (featureItem is ElectricFeature electricFeature)
                {
                    // A device or conductor is used as it is; feature is changed to its topology
                    // feature.
                    startFeatureItem = electricFeature;
                    feature = startFeatureItem.FeatureInTopology;
                    errorMessage = null;
                    return true;
                }

                // Any other item, including one the fetcher could not resolve, is rejected with
                // the generic message.
                startFeatureItem = null;
                errorMessage = Resources.SelectElectricalDeviceOrConductor;
                return false;
            }
        }
    }
}
