namespace Autodesk.Map.IM.Validators.GeometricValidationExplorer
{
    partial class GeometricValidatorResultForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeometricValidatorResultForm));
            this.featureExplorerUserControl1 = new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerUserControl();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // featureExplorerUserControl1
            // 
            resources.ApplyResources(this.featureExplorerUserControl1, "featureExplorerUserControl1");
            this.featureExplorerUserControl1.Controller = null;
            this.featureExplorerUserControl1.Name = "featureExplorerUserControl1";
            this.featureExplorerUserControl1.ShowZoomOnClickButton = true;
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // GeometricValidatorResultForm
            // 
            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.featureExplorerUserControl1);
            this.Name = "GeometricValidatorResultForm";
            this.ShowIcon = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GeometricValidatorResultForm_FormClosed);
            this.ResumeLayout(false);

        }

        #endregion

        private Forms.UserControls.FeatureExplorer.FeatureExplorerUserControl featureExplorerUserControl1;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnClose;
    }

}
