/*
 * A feature-selection control that, on Execute, runs a network trace workflow over its Topology
 * and adds the traced features to the feature selection controller. It gets a fixed ID, and its
 * tracing settings are stored under this class's namespace. Results come back through an event and
 * are passed to the UI thread with Invoke when needed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using Autodesk.Map.IM.Workflows;
using SelectFromTraceControl = Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls.SelectFromTraceControl;
using Autodesk.Map.IM.Workflows.Forms.Builder;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI
{
    internal class SelectFromTraceControlDesktop : SelectFromTraceControl
    {
        private const string SELECTFROMTRACEWORKFLOWID = "SELECT_FROM_TRACE_WORKFLOW_CONTROL";
        /// <summary>
        /// Namespace string used as the key for the tracing settings.
        /// </summary>
        private readonly string SettingsThema = typeof(SelectFromTraceControlDesktop).Namespace;

        public SelectFromTraceControlDesktop(WorkflowSupport workflowSupport, bool isThemeSupportable)
            : base(isThemeSupportable)
        {
            if (workflowSupport == null)
            {
                // Rejected at construction because Execute hands the WorkflowSupport to the trace
                // builder.
                throw new ArgumentNullException("workflowSupport");
            }

            this.WorkflowSupport = workflowSupport;
            base.ID = SELECTFROMTRACEWORKFLOWID;
        }

        public SelectFromTraceControlDesktop(WorkflowSupport workflowSupport) : this(workflowSupport, false) { }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Set after the base load runs, docking the control to the left edge of its parent.
            this.Dock = DockStyle.Left;
        }

        private WorkflowSupport WorkflowSupport { get; set; }

        private IList<Feature> TracingResultFeatures { get; set; }

        /// <summary>
        /// Each call builds a new builder, subscribes to its results event and runs it through
        /// AdvancedWorkflowExecuter.
        /// </summary>
        public override void Execute()
        {
            NetworkTraceContainerBuilder workflow = new NetworkTraceContainerBuilder(WorkflowSupport, this.Topology, false, new TracingSettingsData(SettingsThema)); 

            workflow.TracingResultFeaturesAdded += new EventHandler<NetworkTraceContainerBuilder.TracingResultFeaturesAddedEventArgs>(networkTraceContainerBuilder_TracingResultFeaturesAdded);
            AdvancedWorkflowExecuter executer = new AdvancedWorkflowExecuter(workflow);
            executer.ExecuteWorkflow();
        }

        void networkTraceContainerBuilder_TracingResultFeaturesAdded(object sender, NetworkTraceContainerBuilder.TracingResultFeaturesAddedEventArgs e)
        {
            // Results are dropped when no selection controller is attached.
            if (this.FeatureSelectionController != null)
            {
                TracingResultFeatures = e.TracingResultFeatures;
                // Invoke runs the add synchronously on the control's thread when the event arrives
                // from another thread.
                if (InvokeRequired)
                {
                    this.Invoke(new ThreadStart(() => this.FeatureSelectionController.AddSelectedFeatures(TracingResultFeatures)));
                }
                else
                {
                    this.FeatureSelectionController.AddSelectedFeatures(TracingResultFeatures);
                }
            }
        }
    }
}
