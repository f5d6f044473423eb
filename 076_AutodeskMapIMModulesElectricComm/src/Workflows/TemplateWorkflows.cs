/*
 * Plug-in that adds two system workflows under the "Template" parent node, one for cross-section
 * template maintenance and one for creating a duct template. Each entry point first runs the base
 * class's start-condition check; if it fails, Failed is reported through OnFinished, otherwise a
 * workflow object is created, its finish events are forwarded to the plug-in's OnPreFinished and
 * OnFinished, and it is run. The maintenance workflow runs through an AdvancedWorkflowExecuter,
 * while the duct template workflow runs itself via ExecuteWorkflow. The external-call entry points
 * also set the flyout title before starting.
 */
using System.Globalization;
using static Autodesk.Map.IM.Data.Workflow;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows
{
    /// <summary>
    /// Represents the workflow plugin
    /// </summary>
    public class TemplateWorkflows : ElectricWorkflowPlugIn
    {
        /// <summary>
        /// Implicit access name for parent node workflow "Template" (system name).
        /// </summary>
        public const string WorkflowNameTemplateParentNode = "Template";

        /// <summary>
        /// Workflow names used in the WorkflowMethodDescription attributes below.
        /// </summary>
        private const string WorkflowNameCrossSectionTemplateMaintenance = "Cross Section Template Maintenance";
        private const string WorkflowNameCreateDuctTemplate = "Create Cross Section Duct Template";

        /// <summary>
        /// Backing field for the base class's WorkflowDefinitionsValidityChecked flag.
        /// </summary>
        private bool workflowDefinitionsValidityChecked;

        #region impl. of abstract base class members ActivatedCommandsRegistryPlugInBase

        /// <summary>
        /// <see cref="ActivatedCommandsRegistryPlugInBase{EContext}.WorkflowDefinitionsValidityChecked"/>.
        /// </summary>
        protected override bool WorkflowDefinitionsValidityChecked
        {
            // Plain storage; when the flag is read or set is up to the base class.
            get { return workflowDefinitionsValidityChecked; }
            set { workflowDefinitionsValidityChecked = value; }
        }

        #endregion

        /// <summary>
        /// Opens the workflow for maintenance of cross sections
        /// </summary>
        [WorkflowMethodDescription(WorkflowNameCrossSectionTemplateMaintenance, "WorkflowCaptionCrossSectionTemplateMaintenance", IconNames.Cs02, 1, ParentWorkflowName = WorkflowNameTemplateParentNode, IsSystem = true, Target = ExecutionTarget.All)]
        public void CrossSectionTemplateMaintenance()
        {
            // The attributed entry point delegates so that external callers run the same path.
            CrossSectionTemplateMaintenance_ExternalCall();
        }

        /// <summary>
        /// The attributed method CrossSectionTemplateMaintenance is passed to the start check
        /// together with seven feature classes fetched by name.
        /// </summary>
        public void CrossSectionTemplateMaintenance_ExternalCall()
        {
            // check all preconditions
            if (CheckWorkflowStartConditions(true, CrossSectionTemplateMaintenance,
                                             Document.Connection.FeatureClasses.Get(
                                                 "EL_CS_ORIGIN"),
                                             Document.Connection.FeatureClasses.Get(
                                                 "EL_CS_DECORATION"),
                                             Document.Connection.FeatureClasses.Get(
                                                 "EL_CS_DECORATION_L"),
                                             Document.Connection.FeatureClasses.Get(
                                                 "EL_SNAPPOINT"),
                                             Document.Connection.FeatureClasses.Get(
                                                 "EL_CS_DUCT"),
                                             Document.Connection.FeatureClasses.Get(
                                                 "EL_SEGMENT_DUCT"),
                                             Document.Connection.FeatureClasses.Get(
                                                 "EL_DUCT")))
            {
                // Title text built from the format resource and the workflow caption in the
                // current culture.
                var popUpInfo = string.Format(
                    CultureInfo.CurrentCulture, Properties.Resources.WorkflowTitleFormat,
                    Properties.Resources.WorkflowCaptionCrossSectionTemplateMaintenance);
                WorkflowSupport.WorkflowExplorerFlyIn.SetWorkflowTitle(popUpInfo);
                var workflow = new CSTemplateMaintenanceWorkflow(WorkflowSupport);

                // Both handlers are attached before the executer starts, so pre-finish and finish
                // results are forwarded to the plug-in's own events.
                workflow.PreWorkflowFinished += workflow_PreWorkflowFinished;
                workflow.WorkflowFinished += Workflow_Finished;

                var executer = new AdvancedWorkflowExecuter(workflow);
                executer.ExecuteWorkflow();
            }
            else
            {
                // Failed is still reported when the start conditions fail, so listeners always get
                // a completion result.
                OnFinished(WorkflowResult.Failed);
            }
        }

        private void workflow_PreWorkflowFinished(object sender, WorkflowEventArgs e)
        {
            // Forwards the workflow's pre-finish result unchanged.
            OnPreFinished(e.Result);
        }

        private void Workflow_Finished(object sender, WorkflowEventArgs e)
        {
            // Shared by all three workflows; forwards their final result unchanged.
            OnFinished(e.Result);
        }

        /// <summary>
        /// Opens the workflow for creation of a new duct template using user selected segments.
        /// </summary>
        [WorkflowMethodDescription(WorkflowNameCreateDuctTemplate, "WorkflowCaptionCreateDuctTemplate", IconNames.Cs0201, 1, ParentWorkflowName = WorkflowNameTemplateParentNode, IsSystem = true, Target = ExecutionTarget.All)]
        public void CreateCrossSectionDuctTemplate()
        {
            // check all preconditions
            if (CheckWorkflowStartConditions(true, CreateCrossSectionDuctTemplate))
            {
                // Unlike CreateDuctTemplate_ExternalCall, no flyout title is set here.
                var workflow = new DuctTemplateWorkflow(WorkflowSupport);

                // The handler is attached before ExecuteWorkflow, so a Finished raised during that
                // call is forwarded by this plug-in too.
                workflow.Finished += Workflow_Finished;

                workflow.ExecuteWorkflow();
            }
            else
            {
                // Start conditions not met: Failed is reported without creating a workflow.
                OnFinished(WorkflowResult.Failed);
            }
        }

        /// <summary>
        /// Opens the workflow for creation of a new duct template using user selected segments.
        /// </summary>        
        public void CreateDuctTemplate_ExternalCall()
        {
            // Uses the attributed method CreateCrossSectionDuctTemplate in the start check, the
            // same as that entry point does.
            if (CheckWorkflowStartConditions(
                true, CreateCrossSectionDuctTemplate))
            {
                var popUpInfo = string.Format(
                    CultureInfo.CurrentCulture, Properties.Resources.WorkflowTitleFormat,
                    Properties.Resources.WorkflowCaptionCreateDuctTemplate);
                // Sets the flyout title before the workflow starts, the only step that differs
                // from CreateCrossSectionDuctTemplate.
                WorkflowSupport.WorkflowExplorerFlyIn.SetWorkflowTitle(popUpInfo);

                var workflow = new DuctTemplateWorkflow(WorkflowSupport);

                // Subscribed before ExecuteWorkflow, so a completion raised during that call also
                // reaches Workflow_Finished.
                workflow.Finished += Workflow_Finished;

                workflow.ExecuteWorkflow();
            }
            else
            {
                // Start conditions not met: Failed is reported without creating a workflow.
                OnFinished(WorkflowResult.Failed);
            }
        }
    }
}
