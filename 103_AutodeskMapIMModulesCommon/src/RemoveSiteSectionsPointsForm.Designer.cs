namespace Autodesk.Map.IM.Modules.Common {
    partial class RemoveSiteSectionsPointsForm {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label _lblQuestion;

        private Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerUserControl featureExplorerUserControl1;

        private System.Windows.Forms.Button _btnClose;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoveSiteSectionsPointsForm));
            this._lblQuestion = new System.Windows.Forms.Label();
            this.featureExplorerUserControl1 = new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerUserControl();
            this._btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _lblQuestion
            // 
            resources.ApplyResources(this._lblQuestion, "_lblQuestion");
            this._lblQuestion.AutoEllipsis = true;
            this._lblQuestion.Name = "_lblQuestion";
            // 
            // featureExplorerUserControl1
            // 
            resources.ApplyResources(this.featureExplorerUserControl1, "featureExplorerUserControl1");
            this.featureExplorerUserControl1.Controller = null;
            this.featureExplorerUserControl1.Name = "featureExplorerUserControl1";
            this.featureExplorerUserControl1.ShowZoomOnClickButton = true;
            // 
            // _btnClose
            // 
            resources.ApplyResources(this._btnClose, "_btnClose");
            this._btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnClose.Name = "_btnClose";
            this._btnClose.UseVisualStyleBackColor = true;
            // 
            // RemoveSiteSectionsPointsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this.featureExplorerUserControl1);
            this.Controls.Add(this._lblQuestion);
            this.Name = "RemoveSiteSectionsPointsForm";
            this.ResumeLayout(false);
        }
    }
}
