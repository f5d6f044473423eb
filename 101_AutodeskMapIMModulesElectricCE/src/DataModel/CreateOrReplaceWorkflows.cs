/*
 * Rebuilds the CE module's workflow tree in a document during a structure update. CreateOrUpdate
 * first deletes four parent workflows by task name and then adds five parent nodes, all as client
 * workflows with the same picture and the value 2. Next it adds child workflows from the analysis,
 * maintenance, template and CE template sets, and it ends by creating any tracing templates that
 * do not exist yet. Captions come from this module's resources, except for the maintenance and
 * underground template children, which use the common electric resources.
 */
using System;
using System.Resources;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;
using Autodesk.Map.IM.Modules.ElectricCE.Workflows;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
	/// <summary>
	/// This class contains the creation method for the workflows of the CE module
	/// </summary>
	internal static class CreateOrReplaceWorkflows
	{
		#region Constants

		/// <summary>
		/// Picture name shared by all five parent node workflows.
		/// </summary>
		private const string NodeWorkflowPictureName = "Workflow";

		/// <summary>
		/// Task name of the analysis parent; it is removed first and then added again below.
		/// </summary>
		private const string TNameCEAnalysisTasksResources = "EL CE ANALYSIS ParentNode";

		/// <summary>
		/// This name is only removed; the template parent is added under the literal name
		/// "Template" instead.
		/// </summary>
		private const string TNameElectricTemplateTasks = "EL CE Template";

		private const string TNameElectricReportTasks = "EL CE Report";

		private const string TNameElectricAcquisitionTasks = "EL CE Acquisition";

		#endregion Constants

		#region Internal Methods

		/// <summary>
		/// This method contains all workflow initializations that are needed by the CE module
		/// </summary>
        /// <param name="updater">Contains the current update instance which should be extended by new data model elements</param>
        /// <exception cref="ArgumentNullException">thrown if updater is null</exception>
		internal static void CreateOrUpdate([NotNull] DocumentStructureUpdateVersionBase updater)
		{
            if (updater == null)
            {
                throw new ArgumentNullException(nameof(updater));
            }
            // Resolves the common electric resources by base name from the assembly that holds
            // MaintenanceWorkflows, so the name must match that embedded resource for caption
            // lookups to succeed.
            ResourceManager commonResManager = new ResourceManager(@"Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources", typeof(MaintenanceWorkflows).Assembly);

            //Remove old parent workflows
            string[] parentTaskNames = { TNameCEAnalysisTasksResources, TNameElectricTemplateTasks, TNameElectricReportTasks, TNameElectricAcquisitionTasks};
            // The removal runs before any add, so each listed parent that is added again is
            // created anew.
            foreach (string taskName in parentTaskNames)
            {
                Workflow workflow = updater.TBConnection.Workflows[taskName];
                // A name with no workflow yields null and is skipped, so a document without these
                // parents is not an error.
                if (workflow != null)
                    updater.TBConnection.Workflows.Remove(workflow, true);
            }

            //Parent Workflows for nodes
            updater.AddOrUpdateWorkflow(TNameCEAnalysisTasksResources, Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources.WorkflowCaptionAnalysis, NodeWorkflowPictureName, 2L, null, true, Workflow.ExecutionTarget.Client);
            // "Maintenance" and "Template" are not in the removal list, so any existing workflows
            // with these names go straight to AddOrUpdateWorkflow.
            updater.AddOrUpdateWorkflow("Maintenance", Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources.WorkflowCaptionMaintenance, NodeWorkflowPictureName, 2L, null, true, Workflow.ExecutionTarget.Client);
            updater.AddOrUpdateWorkflow("Template", Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources.WorkflowCaptionUndergroundTemplate, NodeWorkflowPictureName, 2L, null, true, Workflow.ExecutionTarget.Client);
            updater.AddOrUpdateWorkflow(TNameElectricReportTasks, Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources.WorkflowCaptionReport, NodeWorkflowPictureName, 2L, null, true, Workflow.ExecutionTarget.Client);
            updater.AddOrUpdateWorkflow(TNameElectricAcquisitionTasks, Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources.WorkflowCaptionAcquisition, NodeWorkflowPictureName, 2L, null, true, Workflow.ExecutionTarget.Client);

            //Analysis
            AnalysisWorkflows analysisWorkflows = new AnalysisWorkflows();
            // Child workflows take their captions from the resource manager passed with them; the
            // analysis set uses this module's resources.
            updater.AddOrUpdateWorkflow(analysisWorkflows.FindOpenDevices, Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(analysisWorkflows.FindConnected, Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(analysisWorkflows.FindFedDevices, Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(analysisWorkflows.FindFeeders, Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(analysisWorkflows.FindAlternativeSupply, Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources.ResourceManager);

            //Maintenance
            MaintenanceWorkflows maintenanceWorkflows = new MaintenanceWorkflows();
            // The maintenance and underground template children live in the common electric
            // assembly, so they use its resource manager.
            updater.AddOrUpdateWorkflow(maintenanceWorkflows.ReconfigureCircuitAndFlow, commonResManager);

            //Underground template
            TemplateWorkflows templateWorkflows = new TemplateWorkflows();
            updater.AddOrUpdateWorkflow(templateWorkflows.CrossSectionTemplateMaintenance, commonResManager);
            updater.AddOrUpdateWorkflow(templateWorkflows.CreateCrossSectionDuctTemplate, commonResManager);

            //Landbase module specific
            CETemplateWorkflows templateWorkflowsCE = new CETemplateWorkflows();
            // The CE-specific template children use this module's resources again.
            updater.AddOrUpdateWorkflow(templateWorkflowsCE.HouseConnection, Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(templateWorkflowsCE.ReportGeneration, Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources.ResourceManager);

            //TopologySearchTemplates
            WorkflowHelper.CreateAllTracingTemplatesWhenNotExist(updater.TBConnection);
		}

	    #endregion Internal Methods
	}
}
