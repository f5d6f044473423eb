/*
 * Registers two maintenance workflows, circuit/flow reconfiguration and phase reconfiguration,
 * under the "Maintenance" parent node. Each one has a menu entry point with no preset and an
 * internal entry point that takes a circuit. The internal entry first checks the circuit with
 * CheckCircuitFromExternalCall and then passes the circuit's feeder device on. The _Start methods
 * check the start conditions, build the advanced workflow, optionally preset its feeder or start
 * feature and run it through an AdvancedWorkflowExecuter. Early exits report through OnFinished,
 * and a started workflow reports through the executer's Finished event, which is forwarded to
 * OnFinished.
 */
using System;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Workflows;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows
{
    /// <summary>
    /// A collection of workflows for mainenance-tasks.
    /// </summary>
    public class MaintenanceWorkflows : ElectricWorkflowPlugIn
    {
        /// <summary>
        /// Name of the parent-node this workflows should be added to.
        /// </summary>
        public const string WorkflowNameParentNode = "Maintenance";

        private const string ReconfigureCircuitAndFlow_WorkflowName = "ReconfigureCircuitAndFlow";
        private const string ReconfigurePhase_WorkflowName = "ReconfigurePhase";

        /// <summary>
        /// Static, so once the base marks the definitions as checked, every MaintenanceWorkflows
        /// instance in the process sees them as checked.
        /// </summary>
        private static bool workflowDefinitionsValidityChecked;

        /// <inheritdoc/>
        protected override bool WorkflowDefinitionsValidityChecked
        {
            get { return workflowDefinitionsValidityChecked; }
            set { workflowDefinitionsValidityChecked = value; }
        }

        /// <summary>
        /// Starts the workflow for <see cref="ReconfigureCircuitAndFlow"/>.
        /// </summary>
        [WorkflowMethodDescription(ReconfigureCircuitAndFlow_WorkflowName, nameof(Resources.WorkflowCaptionReconfigureCircuitAndFlow), IconNames.PaintRole_Base, 0, ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = Data.Workflow.ExecutionTarget.Client)]
        public void ReconfigureCircuitAndFlow()
        {
            var workflowSupport = new WorkflowSupport(Document, Resources.ModuleName);
            // The menu entry starts without a preset feeder, so the user chooses it inside the
            // workflow.
            ReconfigureCircuitAndFlow_Start(workflowSupport, null);
        }

        /// <summary>
        /// Starts the workflow for <see cref="ReconfigureCircuitAndFlow"/> with extrenal call.
        /// </summary>
        /// <param name="circuit">A circuit</param>
        internal void ReconfigureCircuitAndFlow_ExternalCall(ICircuit circuit)
        {
            if (circuit == null)
            {
                throw new ArgumentNullException(paramName: nameof(circuit));
            }

            var workflowSupport = new WorkflowSupport(Document, Resources.ModuleName);
            // A false result can also carry Succeeded, for a circuit with no feeder and no member
            // features. That case ends as succeeded without starting the workflow.
            if (!CheckCircuitFromExternalCall(circuit, workflowSupport, out WorkflowResult result))
            {
                OnFinished(result);
                return;
            }
            // A true result from the check means this circuit had a feeder whose CircuitFID
            // matched the circuit's FID.
            ReconfigureCircuitAndFlow_Start(workflowSupport, circuit.GetFeederDevice());
        }

        private void ReconfigureCircuitAndFlow_Start(WorkflowSupport workflowSupport, IDevice feederDEvice)
        {
            if (workflowSupport == null) { throw new ArgumentNullException(paramName: nameof(workflowSupport)); }

            // Check environment conditions before starting the workflow.
            if (!CheckWorkflowStartConditions(allowEditingWorkspaceOnly: true, workflow: this.ReconfigureCircuitAndFlow))
            {
                this.OnFinished(WorkflowResult.Failed);
                return;
            }

            IAdvancedWorkflow advancedWorkflow = new ReconfigureCircuitAndFlow(workflowSupport);

            // The instance was created as ReconfigureCircuitAndFlow just above, so this as-cast
            // always succeeds.
            if (feederDEvice != null)
            {
                (advancedWorkflow as ReconfigureCircuitAndFlow).Feeder = feederDEvice;
            }

            // Use the AdvancedWorkflowExecuter to execute the actual workflow.
            var workflowExecuter = new AdvancedWorkflowExecuter(advancedWorkflow);
            // Subscribing before ExecuteWorkflow means the Finished event is caught even if it is
            // raised during that call.
            workflowExecuter.Finished += AdvancedElectricWorkflow_Finished;
            workflowExecuter.ExecuteWorkflow();
        }

        /// <summary>
        /// Starts the workflow for <see cref="ReconfigurePhase"/>.
        /// </summary>
        [WorkflowMethodDescription(ReconfigurePhase_WorkflowName, nameof(Resources.WorkflowCaptionReconfigurePhase), IconNames.DrawShapeFitInside_Base, 1, ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = Data.Workflow.ExecutionTarget.Client)]
        public void ReconfigurePhase()
        {
            var workflowSupport = new WorkflowSupport(Document, Resources.ModuleName);
            ReconfigurePhase_Start(workflowSupport, null);
        }


        internal void ReconfigurePhase_ExternalCall(ICircuit circuit)
        {
            if (circuit == null)
            {
                throw new ArgumentNullException(paramName: nameof(circuit));
            }

            var workflowSupport = new WorkflowSupport(Document, Resources.ModuleName);
            if (!CheckCircuitFromExternalCall(circuit, workflowSupport, out WorkflowResult result))
            {
                OnFinished(result);
                return;
            }

            var feederDevice = circuit.GetFeederDevice();
            if (feederDevice != null)
            {
                // Phase reconfiguration also needs the feeder's Phase value; a feeder without one
                // shows a warning with the circuit FID and fails.
                if (!feederDevice.Phase.HasValue)
                {
                    workflowSupport.ShowMessageBox(Resources.UnableToConfigureCircuitDueToFeederDeviceWithoutPhase, MessageBoxIcon.Warning, circuit.FID);
                    OnFinished(WorkflowResult.Failed);
                    return;
                }
            }

            ReconfigurePhase_Start(workflowSupport, circuit.GetFeederDevice());
        }

        private void ReconfigurePhase_Start(WorkflowSupport workflowSupport, IDevice startFeature)
        {
            if (workflowSupport == null) { throw new ArgumentNullException(paramName: nameof(workflowSupport)); }

            // Check environment conditions before starting the workflow.
            if (!CheckWorkflowStartConditions(allowEditingWorkspaceOnly: true, workflow: this.ReconfigurePhase))
            {
                this.OnFinished(WorkflowResult.Failed);
                return;
            }

            IAdvancedWorkflow advancedWorkflow = new ReconfigurePhase(workflowSupport);
            if (startFeature != null)
            {
                (advancedWorkflow as ReconfigurePhase).StartFeature = startFeature;
            }

            // Use the AdvancedWorkflowExecuter to execute the actual workflow.
            var workflowExecuter = new AdvancedWorkflowExecuter(advancedWorkflow);
            workflowExecuter.Finished += AdvancedElectricWorkflow_Finished;
            workflowExecuter.ExecuteWorkflow();
        }

        /// <summary>
        /// Passes the executer's result on unchanged, so the plug-in finishes with whatever the
        /// advanced workflow reported.
        /// </summary>
        private void AdvancedElectricWorkflow_Finished(object sender, WorkflowEventArgs e)
        {
            // Fire the OnFinished event, to finish the current workflow execution.
            OnFinished(e.Result);
        }

        /// <summary>
        /// Turns the circuit check into two flags. A check that passes gives true and false. A
        /// check that fails with Succeeded (an empty circuit without a feeder) gives false and
        /// true: do not run, but nothing is wrong. A check that fails with Failed gives false and
        /// false.
        /// </summary>
        internal bool PreCheckCircuitForWorkflow(ICircuit circuit, WorkflowSupport workflowSupport, out bool workflowMusntRun)
        {
            if (circuit == null)
            {
                throw new ArgumentNullException(paramName: nameof(circuit));
            }
            if (workflowSupport == null)
            {
                throw new ArgumentNullException(paramName: nameof(workflowSupport));
            }

            var success = CheckCircuitFromExternalCall(circuit, workflowSupport, out WorkflowResult result);

            if (success)
            {
                workflowMusntRun = false;
                return true;
            }
            else
            {
                if (result == WorkflowResult.Succeeded)
                {
                    workflowMusntRun = true;
                }
                else
                {
                    workflowMusntRun = false;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the circuit still exists in the database and has a feeder device
        /// whose CircuitFID equals the circuit's FID. Failures show a warning and set result to
        /// Failed. The one non-error false sets result to Succeeded.
        /// </summary>
        protected bool CheckCircuitFromExternalCall(ICircuit circuit, WorkflowSupport workflowSupport, out WorkflowResult result)
        {
            // Reloads the circuit first, so the checks below use stored data rather than a stale
            // object.
            if (!circuit.ReGetFeatureFromDatabase())
            {
                workflowSupport.ShowMessageBox(Resources.UnableToConfigureCircuitSinceNotFoundInDatabase, MessageBoxIcon.Warning, circuit.FID);
                result = WorkflowResult.Failed;
                return false;
            }

            var deviceInCircuit = circuit.GetFeederDevice();
            if (deviceInCircuit == null)
            {
                // With no feeder, every electrical feature class that has a FID_CIRCUIT attribute
                // is searched for members of this circuit. Classes without that attribute are
                // skipped.
                var featureClasses = ElectricHelper.GetInstance(Document.Connection).GetElectricalFeatureClasses();
                foreach (var featureClass in featureClasses)
                {
                    if (featureClass.Attributes.Contains("FID_CIRCUIT"))
                    {
                        // Counts features through a bound Int64 parameter holding the circuit FID.
                        var amountOfFeaturesInCircuit = featureClass.GetFeatureCount(
                            "FID_CIRCUIT = :CircuitFid",
                            new DataParameter[] { new DataParameter("CircuitFid", DbDataType.Int64, circuit.FID, ParameterDirection.Input) });

                        // The first class with at least one member stops the scan: a circuit that
                        // has members but no feeder cannot be reconfigured.
                        if (amountOfFeaturesInCircuit > 0)
                        {
                            workflowSupport.ShowMessageBox(Resources.UnableToConfigureCircuitWithoutFeederDevice, MessageBoxIcon.Warning, circuit.FID);
                            result = WorkflowResult.Failed;
                            return false;
                        }
                    }
                }

                // No members anywhere: the circuit is empty, so there is nothing to configure and
                // the result is Succeeded while the method returns false.
                result = WorkflowResult.Succeeded;
                return false;
            }
            else
            {
                // A feeder whose CircuitFID is null or points elsewhere is a mismatch. Example:
                // circuit FID 100 and a feeder CircuitFID of 101 fail, and both FIDs appear in the
                // message.
                if (deviceInCircuit.CircuitFID == null || deviceInCircuit.CircuitFID != circuit.FID)
                {
                    workflowSupport.ShowMessageBox(Resources.MisconfigurationBetweenCircuitAndFeederDevice, MessageBoxIcon.Warning, circuit.FID, deviceInCircuit.FID);
                    result = WorkflowResult.Failed;
                    return false;
                }
            }

            result = WorkflowResult.Succeeded;
            return true;
        }
    }
}
