using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using static Autodesk.Map.IM.Data.Workflow;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.ImageResources.Desktop;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.ElectricNA.Workflows
{
    /// <summary>
    /// Entry points for the NA analysis workflows shown under the EL NA ANALYSIS parent node.
    /// </summary>
    public class AnalysisWorkflows : CommonAnalysisWorkflows
    {
        internal const string WorkflowNameParentNode = @"EL NA ANALYSIS ParentNode";
        private const string WorkflowNameFindOpenDevices = @"EL NA ANALYSIS FindOpenDevices";
        private const string WorkflowNameFindConnected = @"EL NA ANALYSIS FindConnected";
        private const string WorkflowNameFindFedDevices = @"EL NA ANALYSIS FindFedDevices";
        private const string WorkflowNameFindFeeders = @"EL NA ANALYSIS FindFeeders";
        private const string WorkflowNameFindAlternativeSupply = @"EL NA ANALYSIS FindAlternativeSupply";
        private const string WorkflowNameComputeLoad = @"EL NA ANALYSIS ComputeLoad";


        /// <summary>
        /// Execute a trace to find devices and features connected to selected reference (start) features.
        /// </summary>
        [WorkflowMethodDescription(WorkflowNameFindConnected, @"WorkflowCaptionFindConnected", "LinearMeasureSingleSegment", 1, ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
        public void FindConnected()
        {
            // true shows the result in Feature Explorer; the external call passes false.
            FindConnected workflow = new FindConnected(this.WorkflowSupport, true);

            this.FindConnected_Start(workflow);
        }

        /// <summary>
        /// Execute a trace to find connected features without showing the container in Feature Explorer.
        /// </summary>
        public void FindConnected_ExternalCall()
        {
            FindConnected workflow = new FindConnected(this.WorkflowSupport, false);

            this.FindConnected_Start(workflow);
        }

        /// <summary>
        /// Execute a trace to find open devices.
        /// </summary>
        [WorkflowMethodDescription(WorkflowNameFindOpenDevices, @"WorkflowCaptionFindOpenDevices", @"FindOpenDevices", 2, ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
        public void FindOpenDevices()
        {
            /*
            Scenario #5.2 in specification.
                * Find open devices (fuses, primary switches, tie switches) in the system.
            */
            base.FindOpenDevices();
        }

        [WorkflowMethodDescription(WorkflowNameComputeLoad, @"WorkflowCaptionComputeLoad", "CustomLoad", 3, ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
        public void ComputeLoad()
        {
            ComputeLoad workflow = new ComputeLoad(WorkflowSupport);
            this.ComputeLoad_Start(workflow);
        }

        /// <summary>
        /// Returns the running workflow so a caller can use it, or null when the start conditions
        /// fail.
        /// </summary>
        [CanBeNull]
        internal ComputeLoad ComputeLoad_ExternalCall()
        {
            ComputeLoad workflow = new ComputeLoad(WorkflowSupport);
            if (!this.ComputeLoad_Start(workflow))
            {
                return null;
            }

            return workflow;
        }

        /// <summary>
        /// When the start check fails, OnFinished is raised with Cancel so listeners still see an
        /// outcome. Returns whether the executer was started.
        /// </summary>
        private bool ComputeLoad_Start(ComputeLoad workflow)
        {
            if (!this.CheckWorkflowStartConditions(true, ComputeLoad))
            {
                OnFinished(WorkflowResult.Failed);
                return false;
            }

            AdvancedWorkflowExecuter workflowExecuter = new AdvancedWorkflowExecuter(workflow);
            // Subscribed before ExecuteWorkflow so a completion raised during execution is not
            // missed.
            workflowExecuter.Finished += AdvancedElectricWorkflow_Finished;
            workflowExecuter.ExecuteWorkflow();
            return true;
        }

        /// <summary>
        /// Execute a trace to find fed devices.
        /// </summary>
        [WorkflowMethodDescription(WorkflowNameFindFedDevices, "WorkflowCaptionFindFedDevices", @"FindFedDevices", 1, ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
        public void FindFedDevices()
        {
            /*
            Scenario #5.11 in specification.
                * Find fed devices upstream on the transfer switches, transformers, regulators, and generators devices selected.
            */
            base.FindFedDevices();
        }

        /// <summary>
        /// Execute a trace to find feeders.
        /// </summary>
        [WorkflowMethodDescription(WorkflowNameFindFeeders, "WorkflowCaptionFindFeeders", @"FindFeeders", 1, ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
        public void FindFeeders()
        {
            /*
            Scenario #5.4 in specification.
               * This method is intended for dual-settings feeders. In cases where multiple feeders connect different sections 
               of downstream grids, the impedance data critical for protective coordination can only be analyzed from one feeder
               at a time. The object keeps track of the trace paths and generates a list of all features from the substation 
               circuit breaker to the trace end points. The report will be grouped by feeders.
            */
            base.FindFeeders();
        }

        /// <summary>
        /// Execute a trace to find alternative supply
        /// </summary>
        [WorkflowMethodDescription(WorkflowNameFindAlternativeSupply, "WorkflowCaptionFindAlternativeSupply", @"FindAlternateSupply", 2, ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
        public void FindAlternativeSupply()
        {
            /*
            Scenario #5.17 in specification.
            Trace to determine whether one or more service points have alternate supply sources in the event of a feeder being out of service. 
            Alternate paths are displayed in the map.
            */
            base.FindAlternativeSupply();
        }
    }
}
