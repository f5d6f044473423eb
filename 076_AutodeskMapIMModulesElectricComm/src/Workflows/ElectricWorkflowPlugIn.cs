using System;

using Autodesk.Map.IM.Workflows;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows{
    /// <summary>
    /// Base class for electric workflow plug-ins that exposes Finished and PreFinished
    /// notifications to subclasses.
    /// </summary>
    public abstract class ElectricWorkflowPlugIn:WorkflowPlugIn{

        public const string SettingsThema="EL MAINTENANCE Workflows";

        protected abstract bool WorkflowDefinitionsValidityChecked { get; set; }


        public ElectricWorkflowPlugIn(){
        }

        /// <summary>
        /// Only marks the definitions as checked; no validation is done here.
        /// </summary>
        private void CheckWorkflowDefinitions(){
            this.WorkflowDefinitionsValidityChecked=true;
        }

        public event EventHandler<WorkflowEventArgs> Finished;
        protected virtual void OnFinished(WorkflowResult result){
            if (Finished != null) {
                Finished(this, new WorkflowEventArgs(result));
            }
        }

        public event EventHandler<WorkflowEventArgs> PreFinished;
        /// <summary>
        /// Raised before Finished so listeners can react ahead of the final result.
        /// </summary>
        protected virtual void OnPreFinished(WorkflowResult result){
            if (PreFinished != null) {
                PreFinished(this, new WorkflowEventArgs(result));
            }
        }


    }

}
