using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using System.Drawing;
using System.Collections.Generic;
using Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// Desktop workflow step that hosts a tracing container and hands a default tracing controller
    /// to its TracingContainerData.
    /// </summary>
    public class TracingContainerControlDesktop : WorkflowUserControlDesktop
    {
        private readonly TracingContainerData tracingContainerData;

        private System.ComponentModel.IContainer components;
        private TracingContainerDesktop tracingContainerDesktop;
		
        /// <summary>
        /// Constructor: Initialize everything and add the new user control to the main form
        /// </summary>
        public TracingContainerControlDesktop(TracingContainerData tracingContainerData) : base(tracingContainerData)
        {
            // The data is stored before the initializers run, because InitializeTracingContainer
            // reads Topology, TracingSettingsData and StopConditionEditorVisible from it.
            this.tracingContainerData = tracingContainerData;

            InitializeComponent();

            // This must run after InitializeComponent, because the controller is built around
            // tracingContainerDesktop, which is null until then.
            InitializeTracingContainer();

            this.RefreshForTheme();
        }

        private void InitializeTracingContainer()
        {
            // The trailing true is passed to the desktop controller only; the web controller takes
            // no such argument.
            var tracingController = new DefaultTracingControllerDesktop(this.Document, tracingContainerData.Topology, tracingContainerDesktop, tracingContainerData.TracingSettingsData, true);
            tracingController.TracingWithProgressBar = false;


            // The feature selection control is required, so a controller without it makes
            // construction of this step fail.
            var tracingFeatureSelectionControl = tracingController.GetControl("TRACING_FEATURE_SELECTION");

            if (tracingFeatureSelectionControl == null)
            {
                throw new KeyNotFoundException("The specified key is not found in the list of all Tracing data objects.");
            }

            // If the control's data is of another type, it is accepted, but the stop condition
            // editor setting is not applied.
            var tracingFeatureSelectionData = tracingFeatureSelectionControl.Data as TracingFeatureSelectionData;

            if (tracingFeatureSelectionData != null)
            {
                tracingFeatureSelectionData.StopConditionEditorVisible = tracingContainerData.StopConditionEditorVisible;
            }

            // Assigning the controller makes the data object listen to its PropertyChanged, so
            // controller changes raise DataChanged.
            tracingContainerData.AbstractTracingController = tracingController;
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
        /// Handles the ClientSizeChanged event of the Parent control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Parent_ClientSizeChanged(object sender, EventArgs e)
        {
            if (Parent != sender)
            {
                ((Control)sender).ClientSizeChanged -= Parent_ClientSizeChanged;
                return;
            }
            // Only the width follows the parent; the height keeps its current value.
            this.ClientSize = new Size(Parent.ClientSize.Width, this.ClientSize.Height);
        }

        /// <summary>
        /// This method gets called to determine the preferred size of this control. A recommendation to be used by derived controls.
        /// </summary>
        /// <param name="proposedSize">The size the control should assume.</param>
        /// <returns>A Size object that contains the preferred size of the control.</returns>
        public override Size GetPreferredSize(Size proposedSize)
        {
            var preferredSize = base.GetPreferredSize(proposedSize);
            // When the parent's width differs, the preferred width comes from the parent's client
            // area, and the control starts tracking parent resizes.
            if (this.Parent != null && Parent.Width != preferredSize.Width)
            {
                preferredSize.Width = Parent.ClientSize.Width;
                this.Parent.ClientSizeChanged -= Parent_ClientSizeChanged;
                this.Parent.ClientSizeChanged += Parent_ClientSizeChanged;
            }
            return preferredSize;
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TracingContainerControlDesktop));
			this.tracingContainerDesktop = new TracingContainerDesktop();
			this.SuspendLayout();
			// 
			// tracingContainerDesktop
			// 
			resources.ApplyResources(this.tracingContainerDesktop, "tracingContainerDesktop");
			this.tracingContainerDesktop.BackColor = System.Drawing.SystemColors.Control;
			this.tracingContainerDesktop.Data = null;
			this.tracingContainerDesktop.EnableContainer = true;
			this.tracingContainerDesktop.Name = "tracingContainerDesktop";
			// 
			// TracingContainerControlDesktop
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tracingContainerDesktop);
			this.Name = "TracingContainerControlDesktop";
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion
    }
}
