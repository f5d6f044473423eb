namespace Autodesk.Map.IM.JobManager.Web
{
    partial class DisplaySettingsJobBarFormWeb
    {
        private System.ComponentModel.IContainer components = null;
        private Autodesk.Map.IM.Forms.Label lblDisplaySettings;
        private Autodesk.Map.IM.Forms.CheckedListBox checkedListBox;
        private Autodesk.Map.IM.Forms.Button btnCancel;
        private Autodesk.Map.IM.Forms.Button btnOk;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplaySettingsJobBarFormWeb));
            this.lblDisplaySettings = new Autodesk.Map.IM.Forms.Label();
            this.checkedListBox = new Autodesk.Map.IM.Forms.CheckedListBox();
            this.btnCancel = new Autodesk.Map.IM.Forms.Button();
            this.btnOk = new Autodesk.Map.IM.Forms.Button();
            // 
            // lblDisplaySettings
            // 
            resources.ApplyResources(this.lblDisplaySettings, "lblDisplaySettings");
            // 
            // checkedListBox
            // 
            resources.ApplyResources(this.checkedListBox, "checkedListBox");
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // DisplaySettingsJobBarFormWeb
            // 
            this.ContainerName = "btnCancel";
            this.Controls.Add(this.lblDisplaySettings);
            this.Controls.Add(this.checkedListBox);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.DisplaySettingsJobBarFormWeb_Load);
        }

        #endregion
    }
}
