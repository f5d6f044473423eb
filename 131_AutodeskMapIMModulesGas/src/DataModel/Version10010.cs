/*
 * Registers again, in the 1.0.10 structure update, the same four parent nodes and sixteen workflow
 * methods as 1.0.6, and in the same order. This time each parent node is also given an execution
 * target. Nothing is deleted and no children are detached: every step is a single
 * AddOrUpdateWorkflow call, parent nodes first and then thirteen acquisition and three analysis
 * methods.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using static Autodesk.Map.IM.Update.DocumentStructure;
namespace Autodesk.Map.IM.Modules.Gas.DataModel
{
  public class Version10010 : DocumentStructureUpdateVersionBase
  {
    /// <summary>
    /// The third part of the version, 10, follows 9 from Version10009, so this update is numbered
    /// after it.
    /// </summary>
    public override VersionNumber Version => new VersionNumber(1, 0, 10u);

    public override string Commentary => Autodesk.Map.IM.Modules.Gas.Properties.Resources.Version10010Description;

    /// <summary>
    /// Always true, so the class itself never holds the update back.
    /// </summary>
    public override bool UpdateCondition => true;

    public override void UpdateStructure()
    {
      // ExecutionTarget.All is passed to each parent node. The names, labels and sort positions 0
      // to 3 stay the same as in 1.0.6, so AddOrUpdateWorkflow updates the existing nodes instead
      // of adding duplicates.
      this.AddOrUpdateWorkflow("GA ACQUISITION ParentNode", Autodesk.Map.IM.Modules.Gas.Properties.Resources.WorkflowNameAcquisition, "Workflow", 0L, (string) null, true, Workflow.ExecutionTarget.All);
      this.AddOrUpdateWorkflow("GA ANALYSIS ParentNode", Autodesk.Map.IM.Modules.Gas.Properties.Resources.WorkflowNameAnalysis, "Workflow", 1L, (string) null, true, Workflow.ExecutionTarget.All);
      // The control acquisition node still takes its label from WorkflowNameAcquisitionCable, the
      // same resource key used in 1.0.6.
      this.AddOrUpdateWorkflow("GA CONTROL ACQUISITION ParentNode", Autodesk.Map.IM.Modules.Gas.Properties.Resources.WorkflowNameAcquisitionCable, "Workflow", 2L, (string) null, true, Workflow.ExecutionTarget.All);
      this.AddOrUpdateWorkflow("GA REPORT ParentNode", Autodesk.Map.IM.Modules.Gas.Properties.Resources.WorkflowNameReport, "Workflow", 3L, (string) null, true, Workflow.ExecutionTarget.All);
      // The workflow method calls below take no execution target argument; only the four parent
      // nodes above are given one.
      AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.DamageCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.FacilityCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.HouseConnectionCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.NetworkPipeCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.NetworkPointCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.NetworkPipeWithFittingPointCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.PressureZoneCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.ProtectionCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.SiteFacilityCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.AdministrativeInformationCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.ControlCableCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.ControlPointCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.ReportGeneration), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      // The three analysis methods come last and are registered with the same gas resource manager
      // as the acquisition ones.
      AnalysisWorkflows analysisWorkflows = new AnalysisWorkflows();
      this.AddOrUpdateWorkflow(new WorkflowMethod(analysisWorkflows.FindConnected), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(analysisWorkflows.FindConnectedWithStopConditions), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(analysisWorkflows.FindNonSplitPointOnSection), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
    }
  }
}
