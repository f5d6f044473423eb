/*
 * Registers the waste-water workflow tree with a structure updater. Four parent-node folders are
 * added first, then the individual acquisition, analysis and classification workflows that each
 * helper object exposes. The folders are given as explicit keys, captions from Resources, a shared
 * picture name and an integer that rises from 0 to 3 in the order they are added. The child
 * workflows are passed as objects together with Resources.ResourceManager for their texts. The
 * class keeps no state between calls.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    using System;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Modules.WasteWater.Properties;
    using Autodesk.Map.IM.Modules.WasteWater.Workflows;
    using Autodesk.Map.IM.Update;

    /// <summary>
    /// Create, replace and remove Workflows
    /// </summary>
    internal static class CreateOrReplaceWorkflows
    {
        /// <summary>
        /// The name of the node folders's workflow.
        /// </summary>
        private const string NodeWorkflowPictureName = "Workflow";

        /// <summary>
        /// This method creates or replaces all workflows.
        /// </summary>
        /// <param name="updater">The <see cref="DocumentStructureUpdateVersionBase"/> instance</param>
        internal static void CreateOrUpdate(DocumentStructureUpdateVersionBase updater)
        {
            // Fails before any workflow is touched, so a null updater never leaves the tree partly
            // registered.
            if (updater == null)
            {
                throw new ArgumentNullException("updater");
            }

            // The four folder entries share NodeWorkflowPictureName, a null argument, true and
            // ExecutionTarget.All; only the key, the caption and the integer 0, 1, 2 or 3 differ
            // between them.
            updater.AddOrUpdateWorkflow("WW ACQUISITION ParentNode", Resources.WorkflowNameAcquisition, NodeWorkflowPictureName, 0, null, true, Workflow.ExecutionTarget.All);
            updater.AddOrUpdateWorkflow("WW ANALYSIS ParentNode", Resources.WorkflowNameAnalysis, NodeWorkflowPictureName, 1, null, true, Workflow.ExecutionTarget.All);
            updater.AddOrUpdateWorkflow("WW REPORT ParentNode", Resources.WorkflowNameReport, NodeWorkflowPictureName, 2, null, true, Workflow.ExecutionTarget.All);
            updater.AddOrUpdateWorkflow("WW CLASSIFICATION ParentNode", Resources.WorkflowNameClassification, NodeWorkflowPictureName, 3, null, true, Workflow.ExecutionTarget.All);
            // Each helper instance exposes its workflows as properties; one instance per group is
            // created here and is used only within this call.
            AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
            // Passing Resources.ResourceManager with each workflow object lets the updater read
            // that workflow's texts from this module's resources instead of taking literal
            // captions.
            updater.AddOrUpdateWorkflow(acquisitionWorkflows.AdministrativeInformationCreation, Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(acquisitionWorkflows.HouseConnectionRemove, Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(acquisitionWorkflows.ManholeCreation, Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(acquisitionWorkflows.NetworkPointCreation, Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(acquisitionWorkflows.ProtectionCreation, Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(acquisitionWorkflows.ReportGeneration, Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(acquisitionWorkflows.SectionCreation, Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(acquisitionWorkflows.SectionRemove, Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(acquisitionWorkflows.SiteCreation, Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(acquisitionWorkflows.SubDrainAreaCreation, Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(acquisitionWorkflows.ReportGeneration, Resources.ResourceManager);
            // The analysis group adds three workflows through the same two-argument overload used
            // for the acquisition group.
            AnalysisWorkflows analysisWorkflows = new AnalysisWorkflows();
            updater.AddOrUpdateWorkflow(analysisWorkflows.FindConnected, Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(analysisWorkflows.FindConnectedWithStopConditions, Resources.ResourceManager);
            updater.AddOrUpdateWorkflow(analysisWorkflows.FindNonSplitPointOnSection, Resources.ResourceManager);
            // Classification contributes a single workflow, Classify.
            ClassificationWorkflows classificationWorkflows = new ClassificationWorkflows();
            updater.AddOrUpdateWorkflow(classificationWorkflows.Classify, Resources.ResourceManager);
        }
    }
}
