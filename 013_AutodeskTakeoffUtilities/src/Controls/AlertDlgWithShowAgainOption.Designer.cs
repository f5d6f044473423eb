namespace Autodesk.Takeoff.Utilities.Controls
{
    partial class AlertDlgWithShowAgainOption
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button mButtonYes;
        private System.Windows.Forms.Button mButtonNo;
        private System.Windows.Forms.Label mLabelAlert;
        private System.Windows.Forms.CheckBox mCheckBoxAlertDoNotShowThisAgain;
        private System.Windows.Forms.PictureBox pictureBox1;
        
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertDlgWithShowAgainOption));
            this.mButtonYes = new System.Windows.Forms.Button();
            this.mButtonNo = new System.Windows.Forms.Button();
            this.mLabelAlert = new System.Windows.Forms.Label();
            this.mCheckBoxAlertDoNotShowThisAgain = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // mButtonYes
            // 
            this.mButtonYes.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.mButtonYes, "mButtonYes");
            this.mButtonYes.Name = "mButtonYes";
            this.mButtonYes.UseVisualStyleBackColor = true;
            // 
            // mButtonNo
            // 
            this.mButtonNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.mButtonNo, "mButtonNo");
            this.mButtonNo.Name = "mButtonNo";
            this.mButtonNo.UseVisualStyleBackColor = true;
            // 
            // mLabelAlert
            // 
            this.mLabelAlert.AutoEllipsis = true;
            resources.ApplyResources(this.mLabelAlert, "mLabelAlert");
            this.mLabelAlert.Name = "mLabelAlert";
            // 
            // mCheckBoxAlertDoNotShowThisAgain
            // 
            resources.ApplyResources(this.mCheckBoxAlertDoNotShowThisAgain, "mCheckBoxAlertDoNotShowThisAgain");
            this.mCheckBoxAlertDoNotShowThisAgain.Name = "mCheckBoxAlertDoNotShowThisAgain";
            this.mCheckBoxAlertDoNotShowThisAgain.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // AlertDlgWithShowAgainOption
            // 
            this.AcceptButton = this.mButtonYes;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.mButtonNo;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.mCheckBoxAlertDoNotShowThisAgain);
            this.Controls.Add(this.mLabelAlert);
            this.Controls.Add(this.mButtonNo);
            this.Controls.Add(this.mButtonYes);
            this.Name = "AlertDlgWithShowAgainOption";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
