/*
 * Rebuilds the Water module's workflow tree. It first deletes each workflow whose script code
 * mentions the Water module assembly name, compared case-insensitively. Before each deletion it
 * detaches and saves that workflow's children and records its parent ID. It then deletes those
 * recorded parents, again detaching their children first. Finally it re-adds the four parent nodes
 * and registers every acquisition and analysis workflow method through AddOrUpdateWorkflow, with
 * texts from the module's resource manager.
 */
using System;
using System.Linq;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using static Autodesk.Map.IM.Update.DocumentStructure;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version10022 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(1, 0, 22);
        public override string Commentary => Properties.Resources.Version10022Description;
        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            // Parent IDs are collected during the first pass so the parents can be removed only
            // after all matching workflows are gone.
            HashSet<long> possibleParentWorkflowsIDs = new HashSet<long>();

            // Delete all the water related workflows
            for (int i = TBConnection.Workflows.Count - 1; i >= 0; --i)
            {
                Workflow wf = TBConnection.Workflows[i];
                //Determine if the Workflow is part of the Water Module, if so delete it
                if (wf.ScriptCode.ToLowerInvariant().Contains("Autodesk.Map.IM.Modules.water.dll".ToLowerInvariant()))
                {
                    // Children are detached and saved before their parent is removed, so none is
                    // left pointing at a deleted workflow.
                    foreach (Workflow j in wf.ChildWorkflows)
                    {
                        j.ParentWorkflow = null;
                        j.Update();
                    }
                    possibleParentWorkflowsIDs.Put(wf.ParentWorkflowID);

                    TBConnection.Workflows.Remove(wf, false);
                }
            }

            //Delete all the workflow that we are not using anymore
            foreach (var id in possibleParentWorkflowsIDs)
            {
                // Each parent is looked up by its recorded ID after the first pass. All of its
                // remaining children, including ones that are not Water workflows, are detached
                // before the parent is deleted.
                Workflow wf = TBConnection.Workflows[id];
                foreach (Workflow j in wf.ChildWorkflows)
                {
                    j.ParentWorkflow = null;
                    j.Update();
                }
                TBConnection.Workflows.Remove(wf, false);
            }

            #region Parent Node Workflows

            // Add the parent nodes
            AddOrUpdateWorkflow("WA ACQUISITION ParentNode", Properties.Resources.WorkflowNameAcquisition, "Workflow", 0, null, true);
            AddOrUpdateWorkflow("WA ANALYSIS ParentNode", Properties.Resources.WorkflowNameAnalysis, "Workflow", 1, null, true);
            AddOrUpdateWorkflow("WA CONTROL ACQUISITION ParentNode", Properties.Resources.WorkflowNameAcquisitionCable, "Workflow", 2, null, true);
            AddOrUpdateWorkflow("WA REPORT ParentNode", Properties.Resources.WorkflowNameReport, "Workflow", 3, null, true);

            #endregion

            // Each acquisition method is wrapped in a WorkflowMethod delegate and passed to
            // AddOrUpdateWorkflow. That call reads the method's texts from the module resources.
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

            // The three analysis methods are registered the same way, after the acquisition ones.
            AnalysisWorkflows aw = new AnalysisWorkflows();

            AddOrUpdateWorkflow(new WorkflowMethod(aw.FindConnected), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(aw.FindConnectedWithStopConditions), Properties.Resources.ResourceManager);
            AddOrUpdateWorkflow(new WorkflowMethod(aw.FindNonSplitPointOnSection), Properties.Resources.ResourceManager);
        }
    }
}
