using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.Modules.WasteWater.Workflows
{
    /// <summary>
    /// Abstract class for the WasteWater module workflow plugins.
    /// </summary>
    public abstract class WasteWaterWorkflowPlugIn : WorkflowPlugIn
    {
        #region Fields
        /// <summary>
        /// Name of the settings thema.
        /// </summary>
        internal const string SettingsThema = "WW Workflows";
        #endregion

        #region Constructor
        /// <summary>
        /// The static constructor is empty and does no initialisation.
        /// </summary>
        static WasteWaterWorkflowPlugIn()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Checks whether a workflow can be run.
        /// </summary>
        /// <param name="document">
        /// The document the workflow should be run within.
        /// </param>
        /// <param name="checkGraphic">
        /// Specifies whether the workflow needs an additional graphic.
        /// </param>
        /// <returns>
        /// true if the workflow can be run, else false.
        /// </returns>
        internal static bool CheckWorkflowStartConditions(Document document, bool checkGraphic)
        {
            // This always returns true, whatever the document and graphic flag are.
            return true;
        }
        #endregion

        #region Events
        /// <summary>
        /// Provides an event, which is raised when the workflow is finished.
        /// </summary>
        internal event EventHandler<WorkflowEventArgs> Finished;

        /// <summary>
        /// Raises an event, which informs any callers
        /// that the workflow has finished.
        /// </summary>
        /// <param name="result">
        /// The result of the workflow.
        /// </param>
        protected virtual void OnFinished(WorkflowResult result)
        {
            // This check stops the call when there are no subscribers. The handler is read twice,
            // so a subscriber removed on another thread in between could leave it null.
            if (Finished != null)
            {
                Finished(this, new WorkflowEventArgs(result));
            }
        }
        #endregion
    }
}
