/*
 * Adds a LoadTransfer workflow under Maintenance. If the start conditions fail, it ends at once as
 * Failed. If they pass, it runs a LoadTransfer object inside an AdvancedWorkflowExecuter and
 * reports that executer's result as its own outcome.
 */
using Autodesk.Map.IM.Data;
using static Autodesk.Map.IM.Data.Workflow;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA.Workflows
{
    public class MaintenanceWorkflows : Autodesk.Map.IM.Modules.Electric.Common.Workflows.MaintenanceWorkflows
    {
        const string LoadTransfer_WorkflowName = @"LoadTransfer";

        [WorkflowMethodDescription(LoadTransfer_WorkflowName, @"WorkflowCaptionLoadTransfer",
       "Toolbar_EditingWorkflowLoadTransfer",
       2,
       ParentWorkflowName = @"Maintenance",
       IsSystem = true,
       Target = ExecutionTarget.All)]
        public void LoadTransfer()
        {
            // The method passes itself as the delegate, which lets the start-condition check call
            // the workflow again.
            if (CheckWorkflowStartConditions(true, new Data.Util.GenericDelegate(LoadTransfer)) == false)
            {
                // empty but valid, dont throw Exception, set the outcome of the progress
                OnFinished(WorkflowResult.Failed);
                return;
            }

            var support = new WorkflowSupport(Document, Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.ModuleName);
            var advancedElectricWorkflow = new LoadTransfer(support);

            var workflowExecuter = new AdvancedWorkflowExecuter(advancedElectricWorkflow);
            // The handler is attached before execution so that the finish event is not missed.
            workflowExecuter.Finished += AdvancedElectricWorkflow_Finished;

            workflowExecuter.ExecuteWorkflow();
        }

        void AdvancedElectricWorkflow_Finished(object sender, WorkflowEventArgs e) {
            OnFinished(e.Result);
        }
    }
}
