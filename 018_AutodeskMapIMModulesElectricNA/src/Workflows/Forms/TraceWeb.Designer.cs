namespace Autodesk.Map.IM.Modules.ElectricNA.Workflows.Forms
{
    partial class TraceWeb
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraceWeb));
            this.cbxPhase = new Autodesk.Map.IM.Forms.ComboBox();
            this.groupTrace = new Autodesk.Map.IM.Forms.GroupBox();
            this.lblPhase = new Autodesk.Map.IM.Forms.Label();
            this.cboxIncludeStopFeatures = new Autodesk.Map.IM.Forms.CheckBox();
            this.cbxDirection = new Autodesk.Map.IM.Forms.ComboBox();
            this.lblDirection = new Autodesk.Map.IM.Forms.Label();
            // 
            // cbxPhase
            // 
            this.cbxPhase.AllowSelectionChangedEvent = true;
            resources.ApplyResources(this.cbxPhase, "cbxPhase");
            this.cbxPhase.SelectionChanged += new Autodesk.Map.IM.Forms.Events.ComboBoxEventHandler(this.cbxPhase_SelectionChanged);
            // 
            // groupTrace
            // 
            this.groupTrace.Controls.Add(this.lblPhase);
            this.groupTrace.Controls.Add(this.cboxIncludeStopFeatures);
            this.groupTrace.Controls.Add(this.cbxDirection);
            this.groupTrace.Controls.Add(this.lblDirection);
            this.groupTrace.Controls.Add(this.cbxPhase);
            resources.ApplyResources(this.groupTrace, "groupTrace");
            // 
            // lblPhase
            // 
            resources.ApplyResources(this.lblPhase, "lblPhase");
            // 
            // cboxIncludeStopFeatures
            // 
            this.cboxIncludeStopFeatures.AllowClickEvent = true;
            resources.ApplyResources(this.cboxIncludeStopFeatures, "cboxIncludeStopFeatures");
            this.cboxIncludeStopFeatures.Click += new System.EventHandler(this.cboxIncludeStopFeatures_Click);
            // 
            // cbxDirection
            // 
            this.cbxDirection.AllowSelectionChangedEvent = true;
            resources.ApplyResources(this.cbxDirection, "cbxDirection");
            this.cbxDirection.SelectionChanged += new Autodesk.Map.IM.Forms.Events.ComboBoxEventHandler(this.cbxDirection_SelectionChanged);
            // 
            // lblDirection
            // 
            resources.ApplyResources(this.lblDirection, "lblDirection");
            // 
            // TraceWeb
            // 
            this.ContainerName = "cbxDirection";
            this.Controls.Add(this.groupTrace);
            resources.ApplyResources(this, "$this");
        }

        private Autodesk.Map.IM.Forms.ComboBox cbxPhase;
        private Autodesk.Map.IM.Forms.GroupBox groupTrace;
        private Autodesk.Map.IM.Forms.Label lblPhase;
        private Autodesk.Map.IM.Forms.CheckBox cboxIncludeStopFeatures;
        private Autodesk.Map.IM.Forms.ComboBox cbxDirection;
        private Autodesk.Map.IM.Forms.Label lblDirection;
    }
}
