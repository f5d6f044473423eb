/*
 * Hosts a web tracing container inside a workflow step. The constructor builds the designer layout
 * first, then creates a DefaultTracingControllerWeb over the step data's topology and tracing
 * settings, copies the stop-condition-editor flag into the feature-selection data, and hands the
 * controller to the TracingContainerData. When the controller raises Initialized, the control
 * takes the tracing container's height and asks its web workflow container to lay out again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls;
namespace Autodesk.Map.IM.Workflows.Forms
{
    public class TracingContainerControlWeb : WorkflowUserControlWeb
    {
        #region Members
        private readonly TracingContainerData tracingContainerData;
        #endregion
        #region Instance
        private System.ComponentModel.IContainer components;
        private TracingContainerWeb tracingContainerWeb;
        /// <summary>
        /// Constructor: Initialize everything and add the new user control to the main form
        /// </summary>
        public TracingContainerControlWeb(TracingContainerData tracingContainerData) : base(tracingContainerData)
        {
            // Stored before InitializeTracingContainer runs, because that method reads Topology,
            // TracingSettingsData and StopConditionEditorVisible from this field.
            this.tracingContainerData = tracingContainerData;
            InitializeComponent();

            InitializeTracingContainer();
        }

        private void InitializeTracingContainer()
        {
            // tracingContainerWeb is created in InitializeComponent, so this call depends on the
            // constructor running InitializeComponent first.
            var tracingController = new DefaultTracingControllerWeb(this.Document, tracingContainerData.Topology, tracingContainerWeb, tracingContainerData.TracingSettingsData);
            tracingController.TracingWithProgressBar = false;
            // Subscribed before the controller is handed to the data, so the resize handler is
            // already in place whenever the controller raises Initialized.
            tracingController.Initialized += this.DefaultTracingControllerWeb_Initialized;

            var tracingFeatureSelectionControl = tracingController.GetControl("TRACING_FEATURE_SELECTION");

            if (tracingFeatureSelectionControl == null)
            {
                // A missing feature-selection control stops construction instead of leaving the
                // step half set up.
                throw new KeyNotFoundException("The specified key is not found in the list of all Tracing data objects.");
            }

            var tracingFeatureSelectionData = tracingFeatureSelectionControl.Data as TracingFeatureSelectionData;

            // If the control's Data is not TracingFeatureSelectionData, the flag is not applied
            // and no error is raised.
            if (tracingFeatureSelectionData != null)
            {
                tracingFeatureSelectionData.StopConditionEditorVisible = tracingContainerData.StopConditionEditorVisible;
            }

            // The data's setter hooks the controller's PropertyChanged so that controller changes
            // raise the step's DataChanged.
            tracingContainerData.AbstractTracingController = tracingController;
        }

        private void DefaultTracingControllerWeb_Initialized(object sender, EventArgs e)
        {
            // Copying the inner container's height after initialization lets this control grow or
            // shrink to fit the tracing controls.
            var height = tracingContainerWeb.Height;

            this.Height = height;
            var workflowContainerWeb = this.WorkflowContainer as WorkflowContainerWeb;
            if (workflowContainerWeb != null)
            {
                // The relayout only happens when the host is a WorkflowContainerWeb, and the base
                // LayoutContainer does nothing unless a subclass overrides it.
                workflowContainerWeb.LayoutContainer();
            }
        }

        /// <summary>
        /// Raises the <see cref="System.ComponentModel.Component.Disposed"></see>
        /// event.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c>
        /// then dispose managed references by calling their <c>Dispose</c>.
        /// methods</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TracingContainerControlWeb));
			this.tracingContainerWeb = new TracingContainerWeb();
			// 
			// tracingContainerWeb
			// 
			this.tracingContainerWeb.AutoScroll = false;
			this.tracingContainerWeb.ContainerName = "TracingContainerWeb";
			this.tracingContainerWeb.Data = null;
			this.tracingContainerWeb.EnableContainer = false;
			this.tracingContainerWeb.Enabled = false;
			resources.ApplyResources(this.tracingContainerWeb, "tracingContainerWeb");
			this.tracingContainerWeb.TabStop = false;
			// 
			// TracingContainerControlWeb
			// 
			this.ContainerName = "tracingContainerWeb";
			this.Controls.Add(this.tracingContainerWeb);
			resources.ApplyResources(this, "$this");

        }
        #endregion
    }
}
