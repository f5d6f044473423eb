/*
 * Abstract base for the NA analysis workflows, tracing on the connection's "Electric" topology
 * with tracing settings stored under the module's name. Each lifecycle override (removing tracing
 * controls, adding workflow controls, setting defaults, registering events) runs the base step
 * first and then an empty virtual hook, so subclasses extend a step without re-implementing it.
 * Subclasses build their inputs with BuildTraceOptionsControl and BuildComputationControl, whose
 * data objects carry TraceDataKey and ComputationDataKey. When the start features change, the
 * phase-to-trace input is enabled or disabled based on the first start feature.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Modules.ElectricNA.Tracing;
using Autodesk.Map.IM.Modules.ElectricNA.Workflows.Forms;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using JetBrains.Annotations;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.Map.IM.Modules.ElectricNA.Workflows
{
    internal abstract class AdvancedAnalysisWorkflow : Autodesk.Map.IM.Modules.Electric.Common.Workflows.AdvancedAnalysisWorkflow
    {
        /// <summary>
        /// Keys given to the trace options and computation data objects. TraceDataKey is also used
        /// to fetch the trace data back from PreWorkflowContainer.DataList.
        /// </summary>
        internal const string TraceDataKey = @"TraceData";
        internal const string ComputationDataKey = @"ComputationData";
        /// <summary>
        /// Cached factory; it is created on the first read of the property below and reused
        /// afterwards.
        /// </summary>
        private TopologySearchTemplatesFactory searchTemplatesFactory;

        protected AdvancedAnalysisWorkflow(WorkflowSupport workflowSupport, bool displayResultInFeatureExplorer, bool stopConditionEditorVisible) : base(workflowSupport, workflowSupport.Document.Connection.Topologies[@"Electric"], displayResultInFeatureExplorer, stopConditionEditorVisible, new TracingSettingsData(@"Autodesk.Map.IM.Modules.ElectricNA"))
        {
        }

        [NotNull]
        public TopologySearchTemplatesFactory TopologySearchTemplatesFactory => this.searchTemplatesFactory ?? (this.searchTemplatesFactory = TopologySearchTemplatesFactory.GetInstance(this.Document.Connection));

        public override bool SuspendMapRegeneration => false;

        protected override void TracingContainerData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.TracingContainerData_PropertyChanged(sender, e);

            // Only a StartFeatures change is handled. The lookup is cast to TraceData, so it
            // expects the object built by BuildTraceOptionsControl under that key. Only the first
            // start feature counts: the phase combo is enabled when that feature resolves to an
            // ElectricFeature with a defined phase. It is disabled when the list is empty or the
            // lookup yields null.
            if (e.PropertyName == @"StartFeatures")
            {
                TraceData traceData = (TraceData) this.PreWorkflowContainer.DataList[TraceDataKey];

                ElectricFeature transitionObject = null;
                if (this.TracingContainerData.StartFeatures.Count > 0)
                {
                    transitionObject = this.FeatureItemFetcher.GetFeatureItem<ElectricFeature>(this.TracingContainerData.StartFeatures[0]);
                }

                traceData.ComboBoxPhaseToTraceEnabled = transitionObject != null && transitionObject.IsPhaseDefined;
            }
        }

        /// <summary>
        /// Empty hooks for subclasses. Each runs at the end of its matching override below, after
        /// the base step, so subclass changes build on the base setup.
        /// </summary>
        protected virtual void RemoveControlsFromTracingContainerSpecific()
        {
        }

        protected virtual void AddControlsToWorkflowContainerSpecific()
        {
        }

        protected virtual void SetDefaultValuesToDataObjectSpecific()
        {
        }

        protected virtual void RegisterToRequiredEventsSpecific()
        {
        }

        protected override void RemoveControlsFromTracingContainer()
        {
            base.RemoveControlsFromTracingContainer();

            // Removes the TRACING_OPTIONS control after the base removal and before the subclass
            // hook.
            this.AbstractTracingController.RemoveControl(@"TRACING_OPTIONS");

            this.RemoveControlsFromTracingContainerSpecific();
        }

        protected override void AddControlsToWorkflowContainer()
        {
            base.AddControlsToWorkflowContainer();

            AddControlsToWorkflowContainerSpecific();
        }

        protected override void SetDefaultValuesToDataObject()
        {
            base.SetDefaultValuesToDataObject();

            // Order matters here: the direction is read from the template assigned on the line
            // above. Swapping the two lines would read whatever template was selected before.
            this.TracingContainerData.SelectedNetworkSearchTemplate = this.NetworkSearchTemplate;
            this.TracingContainerData.TraceDirection = this.TracingContainerData.SelectedNetworkSearchTemplate.Direction;

            SetDefaultValuesToDataObjectSpecific();
        }

        protected override void RegisterToEvents()
        {
            base.RegisterToEvents();

            RegisterToRequiredEventsSpecific();
        }

        /// <summary>
        /// The three flags set whether the phase, flow direction and include-stop-feature inputs
        /// start out enabled. The phase flag can later change in the StartFeatures handler.
        /// </summary>
        protected IWorkflowUserControl BuildTraceOptionsControl(bool phaseToTraceEnabled, bool flowDirectionEnabled, bool includeStopFeatureEnabled)
        {
            TraceData traceData = new TraceData(this.WorkflowSupport, TraceDataKey, @"Autodesk.Map.IM.Modules.ElectricNA", TraceDataKey);

            // The first entry is the all-phases choice with a null value, followed by one entry
            // per default phase. For example, three default phases give four items.
            List<ComboBoxData.DataItem> availablePhaseSelections = new List<ComboBoxData.DataItem> { new ComboBoxData.DataItem(Resources.AllPhases, null) };
            foreach (Phase phase in PhaseOperations.DefaultPhaseValues)
            {
                // The caption for each phase is looked up through the current connection.
                string caption = PhaseOperations.GetDomainValueString(phase, this.Document.Connection);
                availablePhaseSelections.Add(new ComboBoxData.DataItem(caption, phase));
            }

            traceData.AvailablePhaseItems = availablePhaseSelections.ToArray();
            traceData.ComboBoxFlowDirectionEnabled = flowDirectionEnabled;
            traceData.ComboBoxPhaseToTraceEnabled = phaseToTraceEnabled;
            traceData.CheckboxIncludeStopFeatureEnabled = includeStopFeatureEnabled;

            // Create traceData User Control.
            return WorkflowUserControlFactory.Create(traceData);
        }

        protected IWorkflowUserControl BuildComputationControl()
        {
            // At least one feature class must stay checked.
            CheckBoxData computationData = new CheckBoxData(this.WorkflowSupport, ComputationDataKey, Resources.SelectFeatureClasseForComputation, @"Autodesk.Map.IM.Modules.ElectricNA", ComputationDataKey) { MinNumberOfCheckedItems = 1 };

            List<FeatureClass> availableFeatureClasses = new List<FeatureClass>
            {
                this.Document.Connection.FeatureClasses.Get(@"EL_LIGHT"),
                this.Document.Connection.FeatureClasses.Get(@"EL_METER"),
                this.Document.Connection.FeatureClasses.Get(@"EL_MOTOR"),
                this.Document.Connection.FeatureClasses.Get(@"EL_SERVICE_POINT"),
                this.Document.Connection.FeatureClasses.Get(@"EL_TRANSFORMER"),
            };

            List<CheckBoxData.DataItem> availableWorkflowDBPrefixes = new List<CheckBoxData.DataItem>();
            foreach (FeatureClass fc in availableFeatureClasses)
            {
                // Each class is listed by its caption, with the class itself as the value and both
                // flags set to true.
                availableWorkflowDBPrefixes.Add(new CheckBoxData.DataItem(fc.Caption, fc, true, true));
            }
            computationData.AvailableItems = availableWorkflowDBPrefixes.ToArray();

            return WorkflowUserControlFactory.Create(computationData);
        }
    }
}
