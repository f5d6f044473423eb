namespace Autodesk.Map.IM.Modules.Common {
    partial class RemoveSiteSectionsPointsFormWeb {
        private System.ComponentModel.IContainer components;

        private Autodesk.Map.IM.Forms.Label questionLabel;

        private Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web.WebFeatureExplorerUserControl featureExplorer;

        private Autodesk.Map.IM.Forms.Button closeButton;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoveSiteSectionsPointsFormWeb));
            this.questionLabel = new Autodesk.Map.IM.Forms.Label();
            this.featureExplorer = new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web.WebFeatureExplorerUserControl();
            this.closeButton = new Autodesk.Map.IM.Forms.Button();
            // 
            // questionLabel
            // 
            resources.ApplyResources(this.questionLabel, "questionLabel");
            // 
            // featureExplorer
            // 
            this.featureExplorer.ContainerName = "panelZoomOnClick";
            this.featureExplorer.Controller = null;
            this.featureExplorer.Enabled = false;
            resources.ApplyResources(this.featureExplorer, "featureExplorer");
            this.featureExplorer.ShowZoomOnClickButton = true;
            this.featureExplorer.TabIndex = 9;
            this.featureExplorer.TabStop = false;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Click += new System.EventHandler(this.CloseButtonClicked);
            // 
            // RemoveSiteSectionsPointsFormWeb
            // 
            this.ContainerName = "helpButton";
            this.Controls.Add(this.questionLabel);
            this.Controls.Add(this.featureExplorer);
            this.Controls.Add(this.closeButton);
            resources.ApplyResources(this, "$this");
        }
    }
}
