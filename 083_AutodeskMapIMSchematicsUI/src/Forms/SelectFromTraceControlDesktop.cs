using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Workflows.Forms.Builder;
using Autodesk.Map.IM.Workflows;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Schematics.UI.Properties;
using Autodesk.Map.IM.ImageResources.Tiff;

namespace Autodesk.Map.IM.Schematics.UI.Forms
{
    /// <summary>
    /// A control to trace the network and after a successfull trace to select the featurs of the network.
    /// </summary>
    internal class SelectFromTraceControlDesktop : BaseButtonLabelControl, IFeatureSelectionControl
    {
        #region Fields
        private AbstractFeatureSelectionController selectionController;
        private const string SELECTFROMTRACEWORKFLOWID = "SELECT_FROM_TRACE_WORKFLOW_CONTROL";
        private const string SELECTFROMTRACEIMAGE = "SelectFromTrace";
        private readonly string SettingsThema = typeof(SelectFromTraceControlDesktop).Namespace;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Creates a new instance of the SelectFromTraceControlDesktop.
        /// </summary>
        /// <param name="workflowSupport">The workflow support.</param>
        /// <param name="topology">The topology that should be used while tracing.</param>
        /// <param name="isThemeSupportable">Whether the control supports themes.</param>
        public SelectFromTraceControlDesktop(WorkflowSupport workflowSupport, Topology topology, bool isThemeSupportable)
            : base(isThemeSupportable)
        {
            // Both dependencies are checked up front because Execute uses them without further
            // null checks.
            if (workflowSupport == null)
            {
                throw new ArgumentNullException("workflowSupport");
            }
            else if (topology == null)
            {
                throw new ArgumentNullException("topology");
            }

            this.WorkflowSupport = workflowSupport;
            // The ID is fixed here; any later assignment through the public setter replaces it.
            this.ID = SELECTFROMTRACEWORKFLOWID;
            this.Topology = topology;

            // Scaling is declared against the standard DPI so the button lays out correctly on
            // high-DPI displays; PerformLayout applies it at once.
            AutoScaleDimensions = new System.Drawing.SizeF(Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIX, Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIY);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            PerformLayout();
        }

        /// <summary>
        /// Creates a new instance of the SelectFromTraceControlDesktop.
        /// </summary>
        /// <param name="workflowSupport">The workflow support.</param>
        /// <param name="topology">The topology that should be used while tracing.</param>
        public SelectFromTraceControlDesktop(WorkflowSupport workflowSupport, Topology topology)
            : this(workflowSupport, topology, false)
        {
        }

        #endregion Constructors

        #region Methods
        /// <summary>
        /// Handles the OnLoad event.
        /// </summary>
        /// <param name="e">EventArgs.Empty</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.LoadImages();
            Description = Resources.FSSelectFromTrace;
            // The click handler is attached in OnLoad, so a button clicked before the control
            // loads does nothing; loading the same instance again would attach it twice and run
            // the trace once per subscription.
            ButtonClicked += new EventHandler(SelectFromTraceControlDesktop_ButtonClicked);
            this.Dock = DockStyle.Bottom;
        }

        /// <summary>
        /// The image depends on whether themes are supported, so it is reloaded whenever the theme
        /// changes.
        /// </summary>
        protected override void RefreshTheme()
        {
            base.RefreshTheme();
            this.LoadImages();
        }

        private void LoadImages()
        {
            this.ButtonImage = TiffFactory.GetImage(SELECTFROMTRACEIMAGE, true, IsThemeSupportable);
        }
        #endregion Methods

        #region Properties
        /// <summary>
        /// Gets or sets the WorkflowSupport.
        /// </summary>
        private WorkflowSupport WorkflowSupport
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the tracing result features
        /// </summary>
        private IList<Feature> TracingResultFeatures
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the topology.
        /// </summary>
        private Topology Topology
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ID of the SelectFromTrace control.
        /// </summary>
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the feature selection controller.
        /// </summary>
        public AbstractFeatureSelectionController FeatureSelectionController
        {
            get
            {
                return this.selectionController;
            }
            set
            {
                // A controller, once set, can never be cleared again; assigning null throws
                // instead.
                if (value == null)
                {
                    throw new InvalidOperationException("The AbstractSelectionController is null.");
                }
                this.selectionController = value;
            }
        }

        /// <summary>
        /// Gets if the fs control is presentable.
        /// </summary>
        public virtual bool IsSelectionControlPresentable
        {
            get
            {
                // The control is offered only when a controller has been set and the running
                // product is IM; otherwise it reports false.
                if (FeatureSelectionController != null && Config.ProductInfo.CurrentlyRunning == Config.Product.Client)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

        #region IFeatureSelectionControl Members

        /// <summary>
        /// Calls the control to execute its function.
        /// </summary>
        public virtual void Execute()
        {
            // A new builder and a new handler subscription are created on every run, so each click
            // traces independently. The tracing settings are keyed by this class's namespace,
            // shared by every instance of this control.
            NetworkTraceContainerBuilder traceBuilder = new NetworkTraceContainerBuilder(this.WorkflowSupport, this.Topology, false, new TracingSettingsData(this.SettingsThema));
            traceBuilder.TracingResultFeaturesAdded += new EventHandler<NetworkTraceContainerBuilder.TracingResultFeaturesAddedEventArgs>(NetworkTraceContainerBuilder_TracingResultFeaturesAdded);

            // Tracing
            AdvancedWorkflowExecuter executer = new AdvancedWorkflowExecuter(traceBuilder);
            executer.ExecuteWorkflow();
        }

        /// <summary>
        /// Handles the OnClick event.
        /// </summary>
        /// <param name="sender">The sender thrown the event.</param>
        /// <param name="e">EventArgs.Empty.</param>
        private void SelectFromTraceControlDesktop_ButtonClicked(object sender, EventArgs e)
        {
            this.Execute();
        }

        /// <summary>
        /// Handles the TracingResultFeaturesAdded event.
        /// </summary>
        /// <param name="sender">The sender thrown the event.</param>
        /// <param name="e">The <see cref="NetworkTraceContainerBuilder.TracingResultFeaturesAddedEventArgs"/>instance containing the event data.</param>
        private void NetworkTraceContainerBuilder_TracingResultFeaturesAdded(object sender, NetworkTraceContainerBuilder.TracingResultFeaturesAddedEventArgs e)
        {
            // With no controller assigned, trace results are dropped; the setter rejects null, so
            // this only happens before a controller is first set.
            if (this.FeatureSelectionController != null)
            {
                // The latest trace result replaces any earlier one; only this list is added to the
                // selection, it is not merged with older results.
                TracingResultFeatures = e.TracingResultFeatures;
                if(InvokeRequired)
                {
                   // The trace may report its results on a thread other than the UI thread, so the
                   // selection update is marshalled back with a blocking Invoke before the list is
                   // touched.
                   System.Threading.ThreadStart threadStart1 = delegate{
                           // Update the ResultList
                           FeatureSelectionController.AddSelectedFeatures(TracingResultFeatures);
                       };
                   this.Invoke(threadStart1);
                }
                else
                {
                    // Update the ResultList
                    FeatureSelectionController.AddSelectedFeatures(TracingResultFeatures);
                }

            }
        }
        #endregion
    }
}
