namespace Autodesk.Map.IM.JobManager.Web
{
    partial class FormUndoJob
    {
        private System.ComponentModel.IContainer components = null;
        private Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web.WebFeatureExplorerUserControl featureExplorer;
        private Autodesk.Map.IM.Forms.Label lblTitel;
        private Autodesk.Map.IM.Forms.Button btnClose;
        private Autodesk.Map.IM.Forms.Button btnHelp;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUndoJob));
            this.featureExplorer = new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web.WebFeatureExplorerUserControl();
            this.lblTitel = new Autodesk.Map.IM.Forms.Label();
            this.btnClose = new Autodesk.Map.IM.Forms.Button();
            this.btnHelp = new Autodesk.Map.IM.Forms.Button();
            // 
            // featureExplorer
            // 
            this.featureExplorer.AutoScroll = false;
            this.featureExplorer.ContainerName = "panelZoomOnClick";
            this.featureExplorer.Controller = null;
            this.featureExplorer.Enabled = false;
            resources.ApplyResources(this.featureExplorer, "featureExplorer");
            this.featureExplorer.ShowZoomOnClickButton = true;
            this.featureExplorer.TabIndex = 3;
            this.featureExplorer.TabStop = false;
            // 
            // lblTitel
            // 
            resources.ApplyResources(this.lblTitel, "lblTitel");
            this.lblTitel.TabIndex = 1;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.TabIndex = 2;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.TabIndex = 3;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // FormUndoJob
            // 
            this.ClientSize = new System.Drawing.Size(303, 334);
            this.ContainerName = "FormUndoJob";
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.lblTitel);
            this.Controls.Add(this.featureExplorer);
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.FormUndoJob_Load);
            this.Closed += new System.EventHandler(this.FormUndoJob_Closed);
        }

        #endregion
    }
}
