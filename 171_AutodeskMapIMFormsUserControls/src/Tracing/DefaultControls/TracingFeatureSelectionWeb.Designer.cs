namespace Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls
{
    /// <summary>
    /// TracingFeatureSelection Of Web Compatible Version
    /// </summary>
    public partial class TracingFeatureSelectionWeb
    {
        /// <summary>
        /// The group box holding the start, stop and end features.
        /// </summary>
        private GroupBox groupStartStopFeatures;

        /// <summary>
        /// The list of start, stop and end features.
        /// </summary>
        private ListBox lbStartStopFeatures;

        /// <summary>
        /// The panel holding the stop condition editor.
        /// </summary>
        private Panel panelStopConditionEditor;

        /// <summary>
        /// Initializes the components.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(TracingFeatureSelectionWeb));
            this.groupStartStopFeatures = new GroupBox();
            this.lbStartStopFeatures = new ListBox();
            this.panelStopConditionEditor = new Panel();
            this.groupStartStopFeatures.Controls.Add(this.lbStartStopFeatures);
            this.groupStartStopFeatures.Controls.Add(this.panelStopConditionEditor);
            resources.ApplyResources(this.groupStartStopFeatures, "groupStartStopFeatures");
            resources.ApplyResources(this.lbStartStopFeatures, "lbStartStopFeatures");
            resources.ApplyResources(this.panelStopConditionEditor, "panelStopConditionEditor");
            this.ContainerName = "panelStopConditionEditor";
            this.Controls.Add(this.groupStartStopFeatures);
            resources.ApplyResources(this, "$this");
        }
    }
}
