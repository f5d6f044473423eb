/*
 * Re-registers the Water module's workflows with an explicit execution target. The four parent
 * nodes are added or updated with Workflow.ExecutionTarget.All. Every acquisition and analysis
 * workflow method is then passed to AddOrUpdateWorkflow again, with the module's resource manager
 * supplying the texts. Unlike the 1.0.22 step, nothing is deleted first, so this step relies on
 * AddOrUpdateWorkflow to handle workflows that already exist.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using static Autodesk.Map.IM.Update.DocumentStructure;
using Autodesk.Map.IM.Modules.Water;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version20002 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(2, 0, 2);
        public override string Commentary => Properties.Resources.Version20002Description;
        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            #region ParentNode Workflows

            // Add the parent nodes as non hidden/frozen
            AddOrUpdateWorkflow("WA ACQUISITION ParentNode", Properties.Resources.WorkflowNameAcquisition, "Workflow", 0, null, true, Workflow.ExecutionTarget.All);
            AddOrUpdateWorkflow("WA ANALYSIS ParentNode", Properties.Resources.WorkflowNameAnalysis, "Workflow", 1, null, true, Workflow.ExecutionTarget.All);
            AddOrUpdateWorkflow("WA CONTROL ACQUISITION ParentNode", Properties.Resources.WorkflowNameAcquisitionCable, "Workflow", 2, null, true, Workflow.ExecutionTarget.All);
            AddOrUpdateWorkflow("WA REPORT ParentNode", Properties.Resources.WorkflowNameReport, "Workflow", 3, null, true, Workflow.ExecutionTarget.All);

            #endregion

            // The acquisition list is the same as the one registered in 1.0.22: thirteen methods,
            // ending with report generation.
            AcquisitionWorkflows ac = new AcquisitionWorkflows();

            AddOrUpdateWorkflow(new WorkflowMethod(ac.DamageCreation), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(ac.FacilityCreation), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(ac.FireHydrantCreation), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(ac.HouseConnectionCreation), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(ac.NetworkPipeCreation), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(ac.NetworkPointCreation), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(ac.NetworkPipeWithFittingPointCreation), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(ac.PressureZoneCreation), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(ac.ProtectionCreation), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(ac.SiteFacilityCreation), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(ac.ControlCableCreation), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(ac.ControlPointCreation), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(ac.ReportGeneration), Properties.Resources.ResourceManager);

            // The three analysis methods are re-registered after the acquisition ones, again with
            // the module's resource manager supplying their texts.
            AnalysisWorkflows aw = new AnalysisWorkflows();

            AddOrUpdateWorkflow(new WorkflowMethod(aw.FindConnected), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(aw.FindConnectedWithStopConditions), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(aw.FindNonSplitPointOnSection), Properties.Resources.ResourceManager);
        }
    }
}
