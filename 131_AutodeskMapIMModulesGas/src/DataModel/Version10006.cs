/*
 * Rebuilds the workflow tree in the 1.0.6 structure update: it deletes every workflow whose script
 * code mentions the gas module assembly, and then the parents of those workflows, before
 * registering four parent nodes and sixteen workflow methods again. Each workflow's children are
 * detached and saved before that workflow is removed, so no child keeps a reference to a deleted
 * row. Parent IDs are gathered in a set during the first pass and are only handled in a second
 * pass, after all matching workflows are gone. The four parent nodes are registered before the
 * methods from AcquisitionWorkflows and AnalysisWorkflows.
 */
using System;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Update;
using static Autodesk.Map.IM.Update.DocumentStructure;
namespace Autodesk.Map.IM.Modules.Gas.DataModel
{
  public class Version10006 : DocumentStructureUpdateVersionBase
  {
    public override VersionNumber Version => new VersionNumber(1, 0, 6u);

    public override string Commentary => Autodesk.Map.IM.Modules.Gas.Properties.Resources.Version10006Description;

    /// <summary>
    /// Always true, so this class adds no condition of its own for running the update.
    /// </summary>
    public override bool UpdateCondition => true;

    public override void UpdateStructure()
    {
      // Collects the parent IDs of removed workflows.
      HashSet<long> hashSet = new HashSet<long>();
      // Runs from last to first, so removing the current entry leaves the lower indexes still to
      // be visited where they were.
      for (int index = this.TBConnection.Workflows.Count - 1; index >= 0; --index)
      {
        Workflow workflow = this.TBConnection.Workflows[index];
        // Lower-casing makes the match case-insensitive, so a script that names
        // "Autodesk.Map.IM.Modules.Gas.DLL" matches as well.
        if (workflow.ScriptCode.ToLowerInvariant().Contains("autodesk.map.im.modules.gas.dll"))
        {
          // Children are cut loose and saved first, so none of them is left pointing at the
          // workflow removed below.
          foreach (Workflow workflow1 in workflow.ChildWorkflows)
          {
            workflow1.ParentWorkflow = (Workflow) null;
            workflow1.Update();
          }
          // Two matching workflows with the same parent put one ID into the set, so that parent is
          // looked up and removed once in the second pass.
          hashSet.Put(workflow.ParentWorkflowID);
          this.TBConnection.Workflows.Remove(workflow, false);
        }
      }
      // Parents are handled only after the first loop has finished, so removing them cannot shift
      // the indexes that loop walks.
      foreach (long id in hashSet)
      {
        // Each parent is fetched by ID, and its remaining children are detached the same way as
        // above before it is removed.
        Workflow workflow = this.TBConnection.Workflows[id];
        foreach (Workflow workflow1 in workflow.ChildWorkflows)
        {
          workflow1.ParentWorkflow = (Workflow) null;
          workflow1.Update();
        }
        this.TBConnection.Workflows.Remove(workflow, false);
      }
      // The four parent nodes get the numbers 0 to 3 and their labels from the gas resources.
      this.AddOrUpdateWorkflow("GA ACQUISITION ParentNode", Autodesk.Map.IM.Modules.Gas.Properties.Resources.WorkflowNameAcquisition, "Workflow", 0L, (string) null, true);
      this.AddOrUpdateWorkflow("GA ANALYSIS ParentNode", Autodesk.Map.IM.Modules.Gas.Properties.Resources.WorkflowNameAnalysis, "Workflow", 1L, (string) null, true);
      this.AddOrUpdateWorkflow("GA CONTROL ACQUISITION ParentNode", Autodesk.Map.IM.Modules.Gas.Properties.Resources.WorkflowNameAcquisitionCable, "Workflow", 2L, (string) null, true);
      this.AddOrUpdateWorkflow("GA REPORT ParentNode", Autodesk.Map.IM.Modules.Gas.Properties.Resources.WorkflowNameReport, "Workflow", 3L, (string) null, true);
      // One AcquisitionWorkflows instance supplies all thirteen acquisition delegates, and each is
      // registered with the gas resource manager.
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
      // The three analysis methods are registered the same way, after the acquisition methods.
      AnalysisWorkflows analysisWorkflows = new AnalysisWorkflows();
      this.AddOrUpdateWorkflow(new WorkflowMethod(analysisWorkflows.FindConnected), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(analysisWorkflows.FindConnectedWithStopConditions), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(analysisWorkflows.FindNonSplitPointOnSection), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
    }
  }
}
