/*
 * Runs a load computation over an electric logical topology and reports which consumer devices the
 * trace reached. The setup methods add a trace-options control and a computation checkbox control
 * to the pre-workflow container, seed the trace data from the shared tracing settings, and install
 * a validator that maps selected features to traceable electric features. A DataChanged handler
 * then copies trace-data edits back into the tracing settings, so the two stay in step.
 * DisplayResultContainer narrows the traced features to checked feature classes and, if a phase is
 * chosen, to compatible phases before showing a report. WorkflowFailed shows a text summary of the
 * attempted computation instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.ElectricNA;
using Autodesk.Map.IM.Modules.ElectricNA.Tracing;
using Autodesk.Map.IM.Modules.ElectricNA.Workflows;
using Autodesk.Map.IM.Modules.ElectricNA.Workflows.Forms;
using static Autodesk.Map.IM.Modules.Electric.Common.Workflows.AdvancedAnalysisWorkflow;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Modules.ElectricNA.Workflows
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Class which implements the LoadFlow workflow
    /// </summary>
    internal class ComputeLoad : AdvancedAnalysisWorkflow
    {
        public ComputeLoad(WorkflowSupport workflowSupport)
            : base(workflowSupport, true, true)
        {
        }

        /// <summary>
        /// Method, which adds required controls to the PreWorkflowContainer
        /// </summary>
        protected override void AddControlsToWorkflowContainerSpecific()
        {
            // The trace-options control hides phase selection and shows the filter options,
            // already expanded; the computation control added next supplies the checkbox list that
            // AllowedFeatureClasses reads.
            PreWorkflowContainer.AddUserControl(BuildTraceOptionsControl(false /* IsPhaseSelectionVisible*/, true /*isFilterFunctionalityVisible*/, true /*exsureExpanded*/));
            PreWorkflowContainer.AddUserControl(BuildComputationControl());
        }

        /// <summary>
        /// Method, which sets the default values to the associated DataObjects
        /// </summary>
        protected override void SetDefaultValuesToDataObjectSpecific()
        {
            // Seeds the pre-workflow trace data with the current tracing settings so the control
            // opens with the same direction and stop-feature choice; the flow-direction combo box
            // is enabled only when the tracing data supports directions.
            var defaultTraceDataObject = ((TraceData)base.PreWorkflowContainer.DataList[TraceDataKey]);
            defaultTraceDataObject.TraceDirection = TracingContainerData.TraceDirection;
            defaultTraceDataObject.IncludeStopFeatures = TracingContainerData.IncludeStopFeatures;
            defaultTraceDataObject.ComboBoxFlowDirectionEnabled = TracingContainerData.SupportsDirections;
            // Stop-feature selection is switched off in the tracing settings for this workflow.
            TracingContainerData.IsStopFeatureSelectionAllowed = false;

            // The feature-selection control is found by its string key; its Data must be a
            // TracingFeatureSelectionData or the cast throws. The validator set here decides which
            // picked features may start or stop the trace.
            var featureSelectionControl = (TracingFeatureSelectionData)AbstractTracingController.GetControl("TRACING_FEATURE_SELECTION").Data;
            featureSelectionControl.TracingFeatureSelectionValidator = new ComputeLoadStartStopFeatureValidator(AbstractTracingController.TracingContainerData, ElectricTopology, FeatureItemFetcher);
        }

        /// <summary>
        /// Method to register to all events, required by this class
        /// </summary>
        protected override void RegisterToRequiredEventsSpecific()
        {
            // Pairs with the seeding in SetDefaultValuesToDataObjectSpecific: later edits in the
            // trace data are pushed back into the tracing settings by DataTrace_DataChanged.
            var traceData = ((TraceData)PreWorkflowContainer.DataList[TraceDataKey]);
            traceData.DataChanged += DataTrace_DataChanged;
        }

        public override string Name
        {
            get { return Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.WorkflowCaptionComputeLoad; }
        }

        /// <summary>
        /// property returning the <see cref="NetworkSearchTemplate"/> to be used for this specific workflow
        /// </summary>
        protected override NetworkSearchTemplate NetworkSearchTemplate
        {
            // The search template is fetched from the factory by the ComputeLoad template type for
            // the current connection, so the factory decides whether an existing one is reused.
            get { return TopologySearchTemplatesFactory.GetOrCreateTemplate(NASearchTemplateType.ComputeLoad, Document.Connection); }
        }

        protected override LogicalTopology LogicalTopology
        {
            // Direct cast, so a Topology that is not a LogicalTopology throws InvalidCastException
            // here.
            get { return ((LogicalTopology)Topology); }
        }

        protected override void WorkflowFailed()
        {
            // On failure the user sees a summary label of what was to be computed rather than a
            // result report.
            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(BuildFailedWorkflowContainer());
        }

        /// <summary>
        /// Method, which displays the container with the result report
        /// </summary>
        protected override void DisplayResultContainer()
        {
            // The cast to List works because AllowedFeatureClasses always builds a new List.
            // Example: with only a transformer class checked and a trace returning 3 transformers
            // and 10 conductors, 3 features remain; a chosen phase then drops those whose phase is
            // not compatible.
            IResultFilter devicesFilter = new ResultFilterDevicesForComputation((List<FeatureClass>)AllowedFeatureClasses);
            ICollection<Feature> filteredFeas = GetDevices(AbstractTracingController.TracingResultFeatures, devicesFilter);
            if (SelectedPhase != null)
            {
                var resultFilterPhaseDevices = new ResultFilterPhaseDevices((Phase)SelectedPhase);
                filteredFeas = GetFeatures(filteredFeas, resultFilterPhaseDevices);
            }

            // Reads StartFeatures[0], so at least one start feature must exist by the time the
            // report is built; that first feature is the one the report refers to.
            var workflowData = new ResultReportData(base.WorkflowSupport, "labelResult", SelectedPhase, AbstractTracingController.TracingContainerData.StartFeatures[0], AllowedFeatureClasses, AbstractTracingController.TracingResultFeatures, filteredFeas);
            var container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.Close, Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.ModuleName, false);
            // Closing the report container hands control to PostWorkflowContainer_Closed.
            container.Closed += new EventHandler(PostWorkflowContainer_Closed);
            var control = WorkflowUserControlFactory.Create(workflowData);
            container.AddUserControl(control);
            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
        }

        /// <summary>
        /// Null when no phase item is selected or the item carries no Tag; otherwise the Tag is
        /// unboxed as a Phase, which fails if the Tag holds another type.
        /// </summary>
        private Phase? SelectedPhase
        {
            get
            {
                var data = (TraceData)PreWorkflowContainer.DataList[TraceDataKey];
                if (data.SelectedPhase != null && data.SelectedPhase.Tag != null)
                {
                    return (Phase)data.SelectedPhase.Tag;
                }

                return null;
            }
        }

        /// <summary>
        /// Rebuilt from the checkbox data on every read, so it reflects the current ticks; each
        /// checked item's Tag must be a FeatureClass. With nothing checked the list is empty and
        /// the device filter keeps no features.
        /// </summary>
        private IList<FeatureClass> AllowedFeatureClasses
        {
            get
            {
                var listdata = (CheckBoxData)PreWorkflowContainer.DataList[ComputationDataKey];
                var allowedFeatureClasses = new List<FeatureClass>(listdata.CheckedItems.Length);
                foreach (CheckBoxData.DataItem d in listdata.CheckedItems)
                {
                    allowedFeatureClasses.Add((FeatureClass)d.Tag);
                }
                return allowedFeatureClasses;
            }
        }

        /// <summary>
        /// Copies direction and stop-feature setting into the tracing settings, writing each value
        /// only when it differs; a null data argument casts to null and is ignored.
        /// </summary>
        private void DataTrace_DataChanged(WorkflowData data, EventArgs e)
        {
            var traceData = ((TraceData)data);
            if (traceData != null)
            {
                if (AbstractTracingController.TracingContainerData.TraceDirection != traceData.TraceDirection)
                    AbstractTracingController.TracingContainerData.TraceDirection = traceData.TraceDirection;
                if (AbstractTracingController.TracingContainerData.IncludeStopFeatures != traceData.IncludeStopFeatures)
                    AbstractTracingController.TracingContainerData.IncludeStopFeatures = traceData.IncludeStopFeatures;
            }
        }

        /// <summary>
        /// Closing this container calls OnPostWorkflowFinished, which ends the workflow after a
        /// failed run.
        /// </summary>
        private IWorkflowContainer BuildFailedWorkflowContainer()
        {
            var failedData = new LabelData(base.WorkflowSupport, "labelResult", GetFailedLabelText());
            var container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.Close, Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.ModuleName, false);
            container.Closed += delegate
            {
                OnPostWorkflowFinished();
            };
            var control = WorkflowUserControlFactory.Create(failedData);
            container.AddUserControl(control);
            return container;
        }

        /// <summary>
        /// Builds the failure text: the start feature's class caption and FID (only if a start
        /// feature exists), a line break, the phase or the all-phases text, the consumer header,
        /// each allowed class caption indented six spaces on its own line, and a closing line.
        /// </summary>
        private string GetFailedLabelText()
        {
            var result = new StringBuilder();
            if (TracingContainerData.StartFeatures.Count > 0)
            {
                Feature startTracingFeature = TracingContainerData.StartFeatures[0];
                result.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.LoadComputationForFeature, startTracingFeature.FeatureClass.Caption, startTracingFeature.FID);
            }
            result.AppendLine();
            string phase = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.AllPhases;
            if (SelectedPhase != null)
            {
                phase = PhaseOperations.GetDomainValueString((Phase)SelectedPhase, Document.Connection);
            }
            result.AppendFormat(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.ComputeLoadListpointPhase, phase).AppendLine();
            result.AppendFormat(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.ComputeLoadListpointConsumerConsidered).AppendLine();
            foreach (FeatureClass fc in AllowedFeatureClasses)
            {
                result.AppendFormat("      {0}", fc.Caption).AppendLine();
            }
            result.AppendFormat(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.ComputeLoadListpointComputeLoad).AppendLine();
            return result.ToString();
        }

        #region ITracingFeatureSelectionValidator Implementations

        /// <summary>
        /// Enforces the start and stop feature rules for this workflow. Both checks go through
        /// ResolveFeature, which may swap the picked feature for a conductor and return further
        /// conductors to select.
        /// </summary>
        private class ComputeLoadStartStopFeatureValidator : ITracingFeatureSelectionValidator
        {
            private readonly Autodesk.Map.IM.Forms.UserControls.Tracing.ITracingContainerData tracingContainerData;
            private readonly LogicalTopology electricTopology;
            private readonly IFeatureItemFetcher featureItemFetcher;

            public ComputeLoadStartStopFeatureValidator(Autodesk.Map.IM.Forms.UserControls.Tracing.ITracingContainerData tracingContainerData, LogicalTopology electricTopology, IFeatureItemFetcher featureItemFetcher)
            {
                this.tracingContainerData = tracingContainerData;
                this.electricTopology = electricTopology;
                this.featureItemFetcher = featureItemFetcher;
            }

            /// <summary>
            /// The picked feature is passed by ref and may be replaced with the resolved topology
            /// feature even when validation then fails on the phase check.
            /// </summary>
            public bool ValidateStartFeature(ref Feature feature, ICollection<FeatureClass> filteredFeatureClasses, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
            {
                if (feature == null)
                    throw new ArgumentNullException("feature");

                ElectricFeature startFeatureItem = null;
                additionalSelectedFeatures = new List<Feature>();
                // ResolveFeature assigns a fresh list of its own, so the list created just above
                // is replaced.
                bool resolved = ResolveFeature(ref feature, out startFeatureItem, out errorMessage, ref additionalSelectedFeatures);
                if (!resolved || startFeatureItem == null)
                    return false;
                // A start feature is only accepted when its electric item has a phase defined;
                // otherwise the phase-specific message is returned.
                if (!startFeatureItem.IsPhaseDefined)
                {
                    errorMessage = IM.Modules.ElectricNA.Properties.Resources.SelectElectricalDeviceOrConductorWithPhase;
                    return false;
                }
                else
                {
                    errorMessage = null;
                    return true;
                }
            }

            /// <summary>
            /// Any feature that resolves to an electric feature is accepted as a stop; on failure
            /// the message from ResolveFeature is overwritten with one naming the electric
            /// topology.
            /// </summary>
            public bool ValidateStopFeature(ref Feature feature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
            {
                if (feature == null)
                    throw new ArgumentNullException("feature");

                ElectricFeature stopFeatureItem = null;
                additionalSelectedFeatures = new List<Feature>();
                bool resolved = ResolveFeature(ref feature, out stopFeatureItem, out errorMessage, ref additionalSelectedFeatures);
                if (!resolved || stopFeatureItem == null)
                {
                    errorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, IM.Modules.ElectricNA.Properties.Resources.SelectStopFeatureFromSameTopology, electricTopology.Name);
                    return false;
                }

                errorMessage = null;
                return true;
            }

            public bool ValidateEndFeature(ref Feature feature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
            {
                // End features are not part of this workflow, so the call always throws.
                throw new NotSupportedException();
            }

            /// <summary>
            /// Type checks run in order and the first match wins: cross-section conductor,
            /// cross-section duct, duct, then any electric feature. Example: a duct holding three
            /// conductors yields the first as startFeatureItem and feature, and the other two in
            /// additionalSelectedFeatures.
            /// </summary>
            private bool ResolveFeature(ref Feature feature, out ElectricFeature startFeatureItem, out string errorMessage, ref ICollection<Feature> additionalSelectedFeatures)
            {
                var resolvedFeature = featureItemFetcher.GetFeatureItem<IFeatureItem>(feature);
                additionalSelectedFeatures = new List<Feature>();

                if (resolvedFeature is CrossSectionConductor)
                {
                    var crossSectionConductor = ((CrossSectionConductor)resolvedFeature);

                    // Clearing feature first means a failed conductor lookup leaves the caller
                    // holding null rather than the cross section.
                    feature = null;
                    startFeatureItem = (ElectricFeature)crossSectionConductor.GetConductor();
                    if (startFeatureItem == null)
                    {
                        errorMessage = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.SelectElectricalDeviceOrConductor;
                        return false;
                    }
                    // The caller's feature becomes the conductor's feature in the topology, so
                    // tracing starts on the network element rather than the cross section.
                    feature = startFeatureItem.FeatureInTopology;
                    errorMessage = null;
                    return true;
                }
                if (resolvedFeature is CrossSectionDuct)
                {
                    var crossSectionDuct = ((CrossSectionDuct)resolvedFeature);

                    feature = null;
                    // A cross-section duct is first mapped to its duct; a missing duct is reported
                    // with the same empty-duct message as a duct with no conductors.
                    IDuct duct = crossSectionDuct.GetDuct();
                    if (duct == null)
                    {
                        startFeatureItem = null;
                        errorMessage = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
                        return false;
                    }
                    var conductors = duct.GetConductors();
                    if (conductors == null || conductors.Count == 0)
                    {
                        startFeatureItem = null;
                        errorMessage = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
                        return false;
                    }
                    // Only the first conductor becomes the resolved feature; every remaining
                    // conductor is returned as an additional selection so it is traced too.
                    startFeatureItem = (ElectricFeature)conductors[0];
                    feature = startFeatureItem.FeatureInTopology;
                    for (int i = 1; i < conductors.Count; i++)
                    {
                        additionalSelectedFeatures.Add(conductors[i].FeatureInTopology);
                    }
                    errorMessage = null;
                    return true;
                }
                if (resolvedFeature is Duct)
                {
                    // A plain duct follows the cross-section duct rules without the GetDuct step.
                    var myDuct = ((IDuct)resolvedFeature);

                    feature = null;
                    var conductors = myDuct.GetConductors();
                    if (conductors == null || conductors.Count == 0)
                    {
                        startFeatureItem = null;
                        errorMessage = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
                        return false;
                    }
                    startFeatureItem = (ElectricFeature)conductors[0];
                    feature = startFeatureItem.FeatureInTopology;
                    for (int i = 1; i < conductors.Count; i++)
                    {
                        additionalSelectedFeatures.Add(conductors[i].FeatureInTopology);
                    }
                    errorMessage = null;
                    return true;
                }
                // Any other electric feature is used directly, swapped for its feature in the
                // topology.
                if (resolvedFeature is ElectricFeature)
                {
                    startFeatureItem = (ElectricFeature)resolvedFeature;
                    feature = startFeatureItem.FeatureInTopology;

                    errorMessage = null;
                    return true;
                }
                else
                {
                    // For features that are no electric item, feature is left as passed in and
                    // resolution fails.
                    startFeatureItem = null;
                    errorMessage = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.SelectElectricalDeviceOrConductor;
                    return false;
                }
            }
        }

        #endregion ITracingFeatureSelectionValidator Implementations

        #region IResultFilter Implementations

        /// <summary>
        /// Keeps traced features whose phase is compatible with the phase chosen for the
        /// computation.
        /// </summary>
        private class ResultFilterPhaseDevices : IResultFilter
        {
            private readonly Phase startPhase;
            public ResultFilterPhaseDevices(Phase startPhase)
            {
                this.startPhase = startPhase;
            }

            public bool Filter(Feature currentFeature)
            {
                // A fetcher is obtained for each feature from that feature's connection; a feature
                // with no phase set is excluded.
                var featureItemFetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(currentFeature.FeatureClass.Connection, "ElectricFeatureFetcher", true);
                var electricFeature = featureItemFetcher.GetFeatureItem<ElectricFeature>(currentFeature);
                if (electricFeature.Phase != null)
                {
                    // Compatibility is decided by PhaseOperations.IsPhaseCompatible with the
                    // chosen phase as its first argument.
                    return PhaseOperations.IsPhaseCompatible(startPhase, (Phase)electricFeature.Phase);
                }
                return false;
            }
        }

        /// <summary>
        /// Keeps traced features whose class is among the feature classes checked in the
        /// computation control; a null list is rejected up front.
        /// </summary>
        private class ResultFilterDevicesForComputation : IResultFilter
        {
            private readonly List<FeatureClass> allowedFeatureClasses;
            public ResultFilterDevicesForComputation(List<FeatureClass> allowedFeatureClasses)
            {
                if (allowedFeatureClasses == null) throw new ArgumentNullException("allowedFeatureClasses");

                this.allowedFeatureClasses = allowedFeatureClasses;
            }

            public bool Filter(Feature currentFeature)
            {
                // List.Contains uses FeatureClass equality, so a match depends on how FeatureClass
                // defines Equals.
                return allowedFeatureClasses.Contains(currentFeature.FeatureClass);
            }
        }

        #endregion IResultFilter Implementations
    }

}
