using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows;
using Autodesk.Map.IM.Update;
using static Autodesk.Map.IM.Data.Workflow;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows;

namespace Autodesk.Map.IM.Modules.ElectricCE.Workflows
{
    /// <summary>
    /// Contains the analysis workflows for electric. It is a subset of the base workflows, containing only 
    /// the name and caption attributes to overwrite module- specific strings. To allow to start workflows
    /// it needs to be inherited from the <see cref="WorkflowsBase" />
    /// </summary>
    public class AnalysisWorkflows : CommonAnalysisWorkflows
    {
		#region ParentNodes

        /// <summary>
        /// All analysis workflows below name this node as their parent, so renaming it must be done
        /// here only.
        /// </summary>
        internal const string WorkflowNameParentNode = "EL CE ANALYSIS ParentNode";

        #endregion

        #region Construction

        /// <summary>
        /// The workflow names are the keys the workflow definitions are registered under; changing
        /// one detaches any stored definition using it.
        /// </summary>
        private const string WorkflowNameFindOpenDevices = "EL CE ANALYSIS FindOpenDevices";
        /// <summary>
        /// Find OPEN devices
        /// </summary>
        [WorkflowMethodDescription(WorkflowNameFindOpenDevices, "WorkflowCaptionFindOpenDevices",
            "FindOpenDevices", 2, IsSystem = true, ParentWorkflowName = WorkflowNameParentNode,
            Target = ExecutionTarget.Client)]
        public void FindOpenDevices()
        {
            // Each method only re-exposes the common implementation so the CE-specific name,
            // caption and ordering attributes apply.
            base.FindOpenDevices();
        }
        #endregion

        #region Connecting
        /// <summary>
        /// The number after the icon name orders the entry under the parent node; connected, fed
        /// and feeders share order 1.
        /// </summary>
        private const string WorkflowNameFindConnected = "EL CE ANALYSIS FindConnected";
        /// <summary>
        /// Find connected devices
        /// </summary>
        [WorkflowMethodDescription(WorkflowNameFindConnected, "WorkflowCaptionFindConnected", "FindConnected", 1,
            IsSystem = true, ParentWorkflowName = WorkflowNameParentNode, Target = ExecutionTarget.Client)]
        public void FindConnected()
        {
            base.FindConnected();
        }
        #endregion

        #region FedDevices
        const string WorkflowNameFindFedDevices = "EL CE ANALYSIS FindFedDevices";
        /// <summary>
        /// Find fed devices for a set of specific devices
        /// </summary>
        [WorkflowMethodDescription(WorkflowNameFindFedDevices, "WorkflowCaptionFindFedDevices", "FindFedDevices", 1,
            IsSystem = true, ParentWorkflowName = WorkflowNameParentNode, Target = ExecutionTarget.Client)]
        public void FindFedDevices()
        {
            base.FindFedDevices();
        }
        #endregion

        #region Feeders
        const string WorkflowNameFindFeeders = "EL CE ANALYSIS FindFeeders";
        /// <summary>
        /// Find feeders for devices
        /// </summary>
        [WorkflowMethodDescription(WorkflowNameFindFeeders, "WorkflowCaptionFindFeeders", "FindFeeders", 1,
            IsSystem = true, ParentWorkflowName = WorkflowNameParentNode, Target = ExecutionTarget.Client)]
        public void FindFeeders()
        {
            base.FindFeeders();
        }
        #endregion

        #region AlternativeSupply
        /// <summary>
        /// The icon name here is "FindAlternateSupply" while the workflow name says "Alternative";
        /// both must stay as they are to match their lookups.
        /// </summary>
        const string WorkflowNameFindAlternativeSupply = "EL CE ANALYSIS FindAlternativeSupply";
        /// <summary>
        /// find alternative supply devices for devices
        /// </summary>
        [WorkflowMethodDescription(WorkflowNameFindAlternativeSupply, "WorkflowCaptionFindAlternativeSupply", "FindAlternateSupply", 2,
            IsSystem = true, ParentWorkflowName = WorkflowNameParentNode, Target = ExecutionTarget.Client)]
        public void FindAlternativeSupply()
        {
            // Runs locally, as set by Target, like the other analysis entries.
            base.FindAlternativeSupply();
        }
        #endregion
    }
}
