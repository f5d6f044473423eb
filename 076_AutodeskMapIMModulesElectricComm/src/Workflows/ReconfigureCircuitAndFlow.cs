using System;
using static Autodesk.Map.IM.Map.MapLogic;
using static Autodesk.Map.IM.Forms.Extensions;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using static Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Common.Properties;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows.API;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Tools.Extensions;
using CultureInfo = System.Globalization.CultureInfo;
using ResourcesElectricCommon = Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources;
using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows
{
    /// <summary>
    /// A AdvancedMaintenance workflow to reconfigure the circuit flow for a selected device
    /// </summary>
    public class ReconfigureCircuitAndFlow : AdvancedMaintenanceWorkflow
    {
        private IDevice device;
        private LogicalTracingResult tracingResult;

        /// <summary>
        /// Initializes a new instance of <see cref="ReconfigureCircuitAndFlow"/>.
        /// </summary>
        /// <param name="workflowSupport">the workflow support for this workflow</param>
        public ReconfigureCircuitAndFlow(WorkflowSupport workflowSupport)
            : base(workflowSupport)
        {
        }

        /// <summary>
        /// Specify a feeder, where to start the circuit flow reconfiguration.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">value must not be null</exception>
        /// <exception cref="InvalidOperationElectricException">value is not a circuitFeeder</exception>
        public IDevice Feeder
        {
            get
            {
                return device;
            }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                var deviceType = value.GetDeviceType();
                // Only feeder devices are accepted as the starting point; any other device type is
                // rejected before anything is stored.
                if (deviceType != DeviceType.Feeder)
                {
                    throw new InvalidOperationElectricException(string.Format(
                            ResourcesElectricCommon.ExceptionTextFeature01IsNotAValidFeeder, value.FID, deviceType));
                }

                // A feeder with no forward-connected conductors is still accepted when it has no
                // output circuit and at most one connected conductor; otherwise it is rejected
                // because the downstream trace would have nowhere to go.
                var forwardTraceConductors = value.GetConnectedConductors(Flow.Forward);
                if (forwardTraceConductors.Count == 0)
                {
                    if (value.HasOutputCircuit || value.GetConnectedConductors().Count > 1)
                    {
                        throw new InvalidOperationElectricException(
                            string.Format(ResourcesElectricCommon.Feeder0HasNoForwardConnectedConductors, value.FID));
                    }
                }
                // The device is stored only after every check has passed, so a rejected value
                // leaves the previous feeder in place.
                device = value;
            }
        }

        /// <summary>
        /// Result of the tracing using the Forward flow.
        /// </summary>
        public LogicalTracingResult TracingResult { get => tracingResult; private set => tracingResult = value ?? throw new ArgumentNullException(nameof(value)); }

        /// <summary>
        /// Get the name of this workflow
        /// </summary>
        public override string Name
        {
            get
            {
                return ResourcesElectricCommon.WorkflowCaptionReconfigureCircuitAndFlow;
            }
        }

        /// <summary>
        /// Gets a Boolean value that indicates whether the operation can be cancelled while running.
        /// </summary>
        public override bool AllowCancel
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a Boolean value that indicates whether the operation will execute in the GUI thread or in a separate thread.
        /// </summary>
        public override bool ExecuteInGuiThread
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a Boolean value that indicates whether to use a progress bar while the operation executes.
        /// </summary>
        public override bool ShowProgressBarOverWorkflowControl
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Performs the pre-workflow for this workflow, using asynchronous calls
        /// during the process.
        /// 
        /// <para>
        /// This method will be called by the lifecycle management of the IM
        /// Framework. Implementers must not call this method by themselves.
        /// </para>
        /// </summary>
        /// 
        /// <remarks>
        /// If you do not have any asynchronous actions while executing your
        /// pre-workflow, call the base method from within the
        /// <see cref="M:IWorkflowLogic.PreWorkflow"/> method. This will call the
        /// <see cref="M:OnPreWorkflowFinished()"/> for you.
        /// </remarks>
        public override void PreWorkflow()
        {
            // The search template is fetched or created here so that it already exists before
            // ExecuteWorkflow asks for it again on the worker thread.
            CommonTopologySearchTemplatesFactory.GetOrCreateTemplate(CommonSearchTemplateType.ReconfigureCircuitAndFlow, Document.Connection);
            // When a feeder was set in advance, no interaction is needed and the pre-workflow
            // completes at once; otherwise it waits for the user to pick a feature and continue.
            if (device != null)
            {
                WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(ResourcesElectricCommon.WaitWhileWorkflowRuns);
                OnPreWorkflowFinished(WorkflowResult.Succeeded);
            }
            else
            {
                // The interaction runs the map pick, then continues with the chosen feeder.
                Application.Interaction((sender, e) => { PreWorkflow_Interaction(sender, e); PreWorkflow_Continue(sender, e); });
            }
        }

        /// <summary>
        /// Handles a pick on the map, repeating until the chosen feature is a feeder device or the
        /// user leaves the choice.
        /// </summary>
        private void PreWorkflow_Interaction(object sender, InteractionEventArgs e)
        {
            Feature feature;
            FeatureClass featureClass = null;
            IDevice result;
            int nodeIndex;
            int segmentIndex;

            //repeat if the previously selected Feature was not accepted
            do
            {
                // On the first pass featureClass is still null, so the plain prompt is shown; on
                // later passes it holds the rejected feature's class, and that caption is added to
                // the warning.
                if (featureClass == null)
                {
                    WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(ResourcesElectricCommon.SelectCircuitFeederDevice);
                }
                else
                {
                    WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(
                        string.Format(
                            CultureInfo.CurrentCulture, ResourcesElectricCommon.SelectCircuitFeederDeviceWithWarning,
                            featureClass.Caption));
                }

                if (!Document.Map.ChooseFeature(ResourcesElectricCommon.SelectCircuitFeederDevice, out feature,
                    out featureClass, out nodeIndex, out segmentIndex))
                {
                    // If the pick is abandoned, the method returns without changing device, so
                    // PreWorkflow_Continue cancels unless a feeder was stored earlier.
                    return;
                }
                result = Device.Get(feature);
                if (result == null || result.GetDeviceType() != DeviceType.Feeder)
                {
                    Document.Map.WriteMessage(ResourcesElectricCommon
                        .CLI_Msg_TheSelectedFeatureIsNotAValidCircuitFeederDevice);
                    // Clearing the result keeps the loop running after a feature that is not a
                    // feeder.
                    result = null;
                }
            } while (result == null);

            // A feeder with an output circuit must have that circuit assigned, and any other
            // feeder must belong to a circuit. If the needed value is missing, the feature's form
            // is opened so the user can fill it in, and device stays unset.
            if (result.HasOutputCircuit)
            {
                if (!result.OutputCircuitFID.HasValue)
                {
                    WorkflowSupport.ShowMessageBox(
                        ResourcesElectricCommon.SelectedFeatureHasNoOutputCircuitAssignOneInForm, ResourcesElectricCommon.ModuleName,
                        MessageBoxIcon.Information, featureClass.Caption);
                    Autodesk.Map.IM.Forms.Dialog dialog = this.Document.Dialogs[result.FeatureClass];
                    if (dialog != null)
                    {
                        dialog.Show(new[] { result.Feature.FID });
                    }
                    return;
                }
            }
            else
            {
                if (!result.CircuitFID.HasValue)
                {
                    WorkflowSupport.ShowMessageBox(ResourcesElectricCommon.SelectedFeatureIsNotInCircuitAssignOneInForm,
                        ResourcesElectricCommon.ModuleName, MessageBoxIcon.Information, featureClass.Caption);
                    Autodesk.Map.IM.Forms.Dialog dialog = this.Document.Dialogs[result.FeatureClass];
                    if (dialog != null)
                    {
                        dialog.Show(new[] { result.Feature.FID });
                    }
                    return;
                }
            }

            // The device is stored only when all checks pass. Continue relies on this to decide
            // between Completed and Cancelled.
            device = result;
        }

        private void PreWorkflow_Continue(object sender, InteractionEventArgs e)
        {
            // A null device means no valid feeder was chosen, so the workflow ends as cancelled.
            if (device != null)
            {
                OnPreWorkflowFinished(WorkflowResult.Succeeded);
            }
            else
            {
                OnPreWorkflowFinished(WorkflowResult.Failed);
            }
        }

        /// <summary>
		/// Executes the main-workflow, using synchronous calls during the process.
		/// 
		/// <para>
		/// This method will be called by the lifecycle management of the IM
		/// Framework. Implementers must not call this method by themselves.
		/// </para>
		/// </summary>
		/// 
		/// <remarks>
		/// If you do not have any asynchronous actions while executing your
		/// workflow, call the base method from within the
		/// <see cref="M:IWorkflowLogic.ExecuteWorkflow(FeatureUpdateCache,IStatusDisplay)">
		/// ExecuteWorkflow
		/// </see> method.
		/// This will call the <see cref="M:OnWorkflowFinished()"/> for you.
		/// </remarks>
		public override void ExecuteWorkflow(FeatureUpdateCache theFeatureUpdateCache, IStatusDisplay statusDisplay)
        {
            if (IsParentWorkflow)
            {
                WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(ResourcesElectricCommon.WaitWhileWorkflowRuns);
            }

            // Topology updates are suspended before the plan edits circuit membership and flow.
            SuspendTopologyUpdater();

            NetworkSearchTemplate template =
                CommonTopologySearchTemplatesFactory.GetOrCreateTemplate(CommonSearchTemplateType
                    .ReconfigureCircuitAndFlow, Document.Connection);
            // The API plan carries out the trace and the reassignment. This workflow only supplies
            // the feeder, the update cache, the status display and the template, and then handles
            // the user dialogs.
            var plan = new Autodesk.Map.IM.Modules.Electric.Common.Workflows.API.ReconfigureCircuitAndFlow(Feeder)
            {
                FeatureUpdateCache = theFeatureUpdateCache,
                StatusDisplay = statusDisplay,
                TraceTemplate = template
            };

            try
            {
                // Raised when the trace reaches features that belong to other circuits. Each
                // circuit is shown by its NAME_NUMBER, or by its FID when that attribute is null,
                // and choosing Cancel stops the merge.
                plan.ValidateCircuits += (sender, args) =>
                {
                    var otherSources = args.OtherCircuits.Select(c =>
                    {
                        Data.Attribute nameAttr = c.Feature.Attributes.Get("NAME_NUMBER");
                        return nameAttr.IsDBNull ? c.FID.ToString() : nameAttr.ValueString;
                    }).JoinToString(", ");
                    Data.Attribute attr = args.CurrentCircuit.Feature.Attributes.Get("NAME_NUMBER");
                    string currentSource = attr.IsDBNull ? args.CurrentCircuit.FID.ToString() : attr.ValueString;

                    string message = ResourcesElectricCommon.ReconfigureCircuitAndFlow_DifferentCircuits_Message;
                    string mainInstruction = ResourcesElectricCommon.ReconfigureCircuitAndFlow_DifferentCircuits_Content;
                    string detailText = string.Format(ResourcesElectricCommon.ReconfigureCircuitAndFlow_DifferentCircuits_AdditionalInfo, otherSources,
                        currentSource);

                    // The dialog is shown with a null owner because this workflow does not run on
                    // the GUI thread.
                    TaskDialogResult result = TaskDialog.Show((IWin32Window)null, message, ResourcesElectricCommon.WorkflowCaptionReconfigureCircuitAndFlow, mainInstruction,
                        TaskDialogButtons.Ok | TaskDialogButtons.Cancel, TaskDialogIcons.Warning, detailText, false);
                    args.Cancel = result == TaskDialogResult.Cancel;
                };

                // A false result means the plan stopped, either because the user cancelled or
                // because loops were found. The trace result and any loop list are kept so
                // PostWorkflow can highlight the loops.
                if (!plan.Execute())
                {
                    TracingResult = plan.TracingResult;
                    if (plan.LoopFeatureList != null)
                    {
                        LoopFeatureList = plan.LoopFeatureList;
                    }

                    OnWorkflowFinished(WorkflowResult.Failed);
                    return;
                }
                // TracingResult is assigned only through this setter, which throws on null, so the
                // plan must supply a tracing result on both paths.
                TracingResult = plan.TracingResult;
                OnWorkflowFinished(WorkflowResult.Succeeded);
            }
            catch (System.Exception ex)
            {
                // The plan's tracing handler gets the first chance to handle the exception;
                // anything it does not handle is rethrown with its original stack.
                if (!ex.HandleException(Document, ResourcesElectricCommon.ModuleName, plan.Tracing.CustomExceptionHandler))
                {
                    throw;
                }

                OnWorkflowFinished(WorkflowResult.Failed);
            }
        }

        /// <summary>
		/// Performs the post-workflow for this workflow, using asynchronous calls
		/// during the process.
		/// 
		/// <para>
		/// This method will be called by the lifecycle management of the IM
		/// Framework. Implementers must not call this method by themselves.
		/// </para>
		/// </summary>
		/// 
		/// <remarks>
		/// If you do not have any asynchronous actions while executing your
		/// post-workflow, call the base method from within the
		/// <see cref="M:IWorkflowLogic.PostWorkflow(WorkflowResult)"/>
		/// method. This will call the <see cref="M:OnPostWorkflowFinished()"/> for
		/// you.
		/// </remarks>
		public override void PostWorkflow(WorkflowResult mainWorkflowResult)
        {
            // Only the parent workflow clears highlights and reports results, so a nested run does
            // not show duplicate dialogs.
            if (IsParentWorkflow)
            {
                Document.Map.UnhighlightFeatures();

                // Found loops take priority over the completion message: they are listed in a
                // feature explorer and highlighted, even when the main workflow was cancelled.
                if (LoopFeatureList != null)
                {
                    IWorkflowContainer container = BuildFeatureExplorerForLoops(ResourcesElectricCommon.ErrorTextMaintenanceWorkflowCircuitAndFlowLoopsFound);
                    container.Closed += LoopsFeatureExplorerContainer_Closed;
                    WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
                    Document.Map.HighlightFeatures(new FeatureList(LoopFeatureList), HighlightModes.Highlight, true);
                }
                else if (mainWorkflowResult == WorkflowResult.Succeeded)
                {
                    // The completion message shows the feeder's CircuitFID, or its OutputCircuitFID
                    // when the feeder has no circuit assigned.
                    WorkflowSupport.ShowMessageBox(
                        ResourcesElectricCommon.CircuitAndFlowReconfigurationWorkflowFinished, MessageBoxIcon.Information,
                        (object)device.CircuitFID ?? device.OutputCircuitFID);
                }
            }

            // This call must run on every path, or the framework never sees the post-workflow
            // finish.
            OnPostWorkflowFinished();
        }
    }
}
