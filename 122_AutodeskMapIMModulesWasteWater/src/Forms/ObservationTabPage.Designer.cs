namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    partial class ObservationTabPage
    {
        private System.ComponentModel.IContainer components = null;
        private Autodesk.Map.IM.Forms.GroupBox groupBoxTolerance;
        private Autodesk.Map.IM.Forms.Label labelCreateConnectionPointsSearchDistance;
        private Autodesk.Map.IM.Forms.Label labelCreateConnectionPointsExcludedFunctionIds;
        private Autodesk.Map.IM.Forms.TextBox textBoxCreateConnectionPointsSearchDistance;
        private Autodesk.Map.IM.Forms.TextBox textBoxCreateConnectionPointsExcludedFunctionIds;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObservationTabPage));
            this.groupBoxTolerance = new Autodesk.Map.IM.Forms.GroupBox();
            this.labelCreateConnectionPointsSearchDistance = new Autodesk.Map.IM.Forms.Label();
            this.labelCreateConnectionPointsExcludedFunctionIds = new Autodesk.Map.IM.Forms.Label();
            this.textBoxCreateConnectionPointsSearchDistance = new Autodesk.Map.IM.Forms.TextBox();
            this.textBoxCreateConnectionPointsExcludedFunctionIds = new Autodesk.Map.IM.Forms.TextBox();
            // 
            // groupBoxTolerance
            // 
            this.groupBoxTolerance.Controls.Add(this.labelCreateConnectionPointsSearchDistance);
            this.groupBoxTolerance.Controls.Add(this.labelCreateConnectionPointsExcludedFunctionIds);
            this.groupBoxTolerance.Controls.Add(this.textBoxCreateConnectionPointsSearchDistance);
            this.groupBoxTolerance.Controls.Add(this.textBoxCreateConnectionPointsExcludedFunctionIds);
            resources.ApplyResources(this.groupBoxTolerance, "groupBoxTolerance");
            // 
            // labelCreateConnectionPointsSearchDistance
            // 
            resources.ApplyResources(this.labelCreateConnectionPointsSearchDistance, "labelCreateConnectionPointsSearchDistance");
            // 
            // labelCreateConnectionPointsExcludedFunctionIds
            // 
            resources.ApplyResources(this.labelCreateConnectionPointsExcludedFunctionIds, "labelCreateConnectionPointsExcludedFunctionIds");
            // 
            // textBoxCreateConnectionPointsSearchDistance
            // 
            this.textBoxCreateConnectionPointsSearchDistance.AllowDoubleClickEvent = null;
            this.textBoxCreateConnectionPointsSearchDistance.AllowEnterKeyPressedEvent = null;
            resources.ApplyResources(this.textBoxCreateConnectionPointsSearchDistance, "textBoxCreateConnectionPointsSearchDistance");
            this.textBoxCreateConnectionPointsSearchDistance.MaxLength = 32767;
            // 
            // textBoxCreateConnectionPointsExcludedFunctionIds
            // 
            this.textBoxCreateConnectionPointsExcludedFunctionIds.AllowDoubleClickEvent = null;
            this.textBoxCreateConnectionPointsExcludedFunctionIds.AllowEnterKeyPressedEvent = null;
            resources.ApplyResources(this.textBoxCreateConnectionPointsExcludedFunctionIds, "textBoxCreateConnectionPointsExcludedFunctionIds");
            this.textBoxCreateConnectionPointsExcludedFunctionIds.MaxLength = 32767;
            // 
            // ObservationTabPage
            // 
            this.ContainerName = "ObservationTabPage";
            this.Controls.Add(this.groupBoxTolerance);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.IsDataBindingsSubmitControl = true;
            resources.ApplyResources(this, "$this");
        }
    }
}
