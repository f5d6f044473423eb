/*
 * Rebuilds the module's workflow tree. Three named workflow nodes are removed first. Then three
 * root nodes sharing one picture are added, followed by the analysis, maintenance and
 * cross-section template workflow methods. Captions come either from this module's resources or
 * from the common electric module's resources, looked up through its assembly. Tracing templates
 * are created last.
 */
using Autodesk.Map.IM.Modules.ElectricNA.Workflows;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;
using Resources = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    internal static class CreateOrReplaceWorkflows
    {
        // use the picture from another module
        private const string NodeWorkflowPictureName = "Workflow";

        internal static void CreateOrUpdate([NotNull] DocumentStructureUpdateVersionBase updater)
        {
            if (updater == null)
            {
                throw new System.ArgumentNullException("updater");
            }

            // Looks up resources of the common electric assembly by base name. They supply
            // captions for the reconfigure and cross-section template workflows.
            var commonResourcesManager = new System.Resources.ResourceManager(
            "Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources",
            typeof(Autodesk.Map.IM.Modules.Electric.Common.Workflows.MaintenanceWorkflows).Assembly);

            // Cleanup
            var nodeNames = new[] {
                "EL NA ANALYSIS ParentNode",
                "EL NA MAINTENANCE ParentNode",
                "EL NA Template"
            };

            // A name that is missing returns null and is skipped, so the cleanup works on
            // documents that lack any of the three nodes.
            foreach (var nodeName in nodeNames)
            {
                var workflow = updater.TBConnection.Workflows[nodeName];
                if (workflow != null)
                {
                    updater.TBConnection.Workflows.Remove(workflow, true);
                }
            }

            // root: this version's AddOrUpdateWorkflow takes a priority where another version took
            // an access mask (read for analysis and template, write for maintenance); the roots get
            // 2, as 101's do.
            updater.AddOrUpdateWorkflow(
                "EL NA ANALYSIS ParentNode",
                Resources.WorkflowCaptionAnalysis,
                NodeWorkflowPictureName,
                2L,
                null,
                true);
            // The root is registered as "Maintenance", not under the maintenance name removed by
            // the cleanup loop above. An existing "Maintenance" node is therefore not removed
            // first but passed to AddOrUpdateWorkflow.
            updater.AddOrUpdateWorkflow(
                "Maintenance",
                Resources.WorkflowCaptionMaintenance,
                NodeWorkflowPictureName,
                2L,
                null,
                true);
            // Registered as "Template", which likewise differs from the "EL NA Template" name
            // removed above.
            updater.AddOrUpdateWorkflow(
                "Template",
                Resources.WorkflowCaptionUndergroundTemplate,
                NodeWorkflowPictureName,
                2L,
                null,
                true);

            // Each analysis method is registered through a delegate, with this module's resources
            // supplying its text.
            var analysisWorkflows = new Autodesk.Map.IM.Modules.ElectricNA.Workflows.AnalysisWorkflows();
            // analysis
            updater.AddOrUpdateWorkflow(new DocumentStructure.WorkflowMethod(analysisWorkflows.FindOpenDevices), Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(new DocumentStructure.WorkflowMethod(analysisWorkflows.FindConnected), Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(new DocumentStructure.WorkflowMethod(analysisWorkflows.FindFedDevices), Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(new DocumentStructure.WorkflowMethod(analysisWorkflows.FindFeeders), Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(new DocumentStructure.WorkflowMethod(analysisWorkflows.FindAlternativeSupply), Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(new DocumentStructure.WorkflowMethod(analysisWorkflows.ComputeLoad), Resources.ResourceManager);

            var maintenanceWorkflows = new Autodesk.Map.IM.Modules.ElectricNA.Workflows.MaintenanceWorkflows();
            // maintenance
            updater.AddOrUpdateWorkflow(new DocumentStructure.WorkflowMethod(maintenanceWorkflows.ReconfigureCircuitAndFlow), commonResourcesManager);
            // Reconfiguring phase uses the common resources, while the load transfer below uses
            // this module's resources.
            updater.AddOrUpdateWorkflow(new DocumentStructure.WorkflowMethod(maintenanceWorkflows.ReconfigurePhase), commonResourcesManager);
            updater.AddOrUpdateWorkflow(new DocumentStructure.WorkflowMethod(maintenanceWorkflows.LoadTransfer), Resources.ResourceManager);

            // cross sections templates
            var templateWorkflows = new Autodesk.Map.IM.Modules.Electric.Common.Workflows.TemplateWorkflows();
			updater.AddOrUpdateWorkflow(new DocumentStructure.WorkflowMethod(templateWorkflows.CrossSectionTemplateMaintenance), commonResourcesManager);
            updater.AddOrUpdateWorkflow(new DocumentStructure.WorkflowMethod(templateWorkflows.CreateCrossSectionDuctTemplate), commonResourcesManager);

            // Runs after every workflow is registered, using the same connection.
            Tracing.TopologySearchTemplatesFactory.CreateAllTracingTemplatesWhenNotExist(updater.TBConnection);
        }
    }
}
