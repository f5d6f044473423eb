namespace Autodesk.Map.IM.Validators.GeometricValidationExplorer
{
    partial class SimpleFeatureExplorer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleFeatureExplorer));
            this.btnClose = new System.Windows.Forms.Button();
            this.featureExplorer = new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerUserControl();
            this.lblInfoText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // featureExplorer
            // 
            resources.ApplyResources(this.featureExplorer, "featureExplorer");
            this.featureExplorer.ContextMenuVisible = false;
            this.featureExplorer.Controller = null;
            this.featureExplorer.Name = "featureExplorer";
            this.featureExplorer.ShowToolBar = false;
            this.featureExplorer.ShowZoomOnClickButton = true;
            // 
            // lblInfoText
            // 
            resources.ApplyResources(this.lblInfoText, "lblInfoText");
            this.lblInfoText.Name = "lblInfoText";
            // 
            // SimpleFeatureExplorer
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblInfoText);
            this.Controls.Add(this.featureExplorer);
            this.Controls.Add(this.btnClose);
            this.Name = "SimpleFeatureExplorer";
            this.ShowIcon = false;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnClose;
        private Forms.UserControls.FeatureExplorer.FeatureExplorerUserControl featureExplorer;
        private System.Windows.Forms.Label lblInfoText;
    }
}
