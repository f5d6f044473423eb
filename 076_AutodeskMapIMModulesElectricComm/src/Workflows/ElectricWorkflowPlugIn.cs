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

        /// <summary>
        /// Checks whether a workflow can start: the electric helper can start an action on the map, every
        /// feature class the workflow needs is in the data model, and, for a workflow bound to the editing
        /// workspace, an alternative location is selected only where the workflow's
        /// <see cref="WorkflowAlternativeLocationAttribute"/> allows it.
        /// </summary>
        protected bool CheckWorkflowStartConditions(bool allowEditingWorkspaceOnly, Delegate workflow, params Autodesk.Map.IM.Data.FeatureClass[] requiredFeatureClasses){
            IElectricHelper electricHelper = Document.Connection.GetElectricHelper();
            if (electricHelper == null || !electricHelper.CheckActionStartConditions(true)) {
                return false;
            }
            foreach (Autodesk.Map.IM.Data.FeatureClass featureClass in requiredFeatureClasses) {
                if (featureClass == null) {
                    return false;
                }
            }
            if (allowEditingWorkspaceOnly && workflow != null
                && Document.Connection.LocationDefs.Selected != Document.Connection.LocationDefs.DefaultLocationDef) {
                var attribute = (WorkflowAlternativeLocationAttribute)Attribute.GetCustomAttribute(workflow.Method, typeof(WorkflowAlternativeLocationAttribute));
                if (attribute == null || !attribute.IsEnabledForAlternativeLocation) {
                    return false;
                }
            }
            return true;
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
