/*
 * Exposes a workflow that builds schematics. It checks the start conditions for the current
 * document, and only when they pass does it wrap a BuildSchematic workflow in an
 * AdvancedWorkflowExecuter and run it.
 */
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.UI.Forms;
using Autodesk.Map.IM.Schematics.UI.Utils;
using Autodesk.Map.IM.Workflows;

namespace Autodesk.Map.IM.Schematics.UI
{
    /// <summary>
    /// Provides workflows
    /// </summary>
    public sealed class SchematicWorkflows : WorkflowPlugIn
    {
        /// <summary>
        /// The logger
        /// </summary>
        private readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(SchematicWorkflows));

        /// <summary>
        /// Workflow to build schematics
        /// </summary>
        [WorkflowAlternativeLocation(true)]
        public void BuildSchematic()
        {
            if (!CheckWorkflowStartConditions(Document, true))
            {
                // Returns before any workflow object is created when the conditions fail.
                return;
            }
            var wfBuildSchematic = new BuildSchematic(WorkflowSupport);
            var wfExecuter = new AdvancedWorkflowExecuter(wfBuildSchematic);
            wfExecuter.ExecuteWorkflow();
        }
    }
}
