namespace Autodesk.Takeoff.Core.Framework.UI
{
    partial class OpenBackupDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenBackupDlg));
            this.mLblDescription = new System.Windows.Forms.Label();
            this.mLblOriginalFilePath = new System.Windows.Forms.Label();
            this.mLblQueryUser = new System.Windows.Forms.Label();
            this.mBtnOpenBackup = new System.Windows.Forms.Button();
            this.mBtnDeleteBackup = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // mLblDescription
            // 
            resources.ApplyResources(this.mLblDescription, "mLblDescription");
            this.mLblDescription.Name = "mLblDescription";
            // 
            // mLblOriginalFilePath
            // 
            resources.ApplyResources(this.mLblOriginalFilePath, "mLblOriginalFilePath");
            this.mLblOriginalFilePath.Name = "mLblOriginalFilePath";
            // 
            // mLblQueryUser
            // 
            resources.ApplyResources(this.mLblQueryUser, "mLblQueryUser");
            this.mLblQueryUser.Name = "mLblQueryUser";
            // 
            // mBtnOpenBackup
            // 
            this.mBtnOpenBackup.DialogResult = System.Windows.Forms.DialogResult.Yes;
            resources.ApplyResources(this.mBtnOpenBackup, "mBtnOpenBackup");
            this.mBtnOpenBackup.Name = "mBtnOpenBackup";
            this.mBtnOpenBackup.UseVisualStyleBackColor = true;
            this.mBtnOpenBackup.Click += new System.EventHandler(this.mBtnOpenBackup_Click);
            // 
            // mBtnDeleteBackup
            // 
            this.mBtnDeleteBackup.DialogResult = System.Windows.Forms.DialogResult.No;
            resources.ApplyResources(this.mBtnDeleteBackup, "mBtnDeleteBackup");
            this.mBtnDeleteBackup.Name = "mBtnDeleteBackup";
            this.mBtnDeleteBackup.UseVisualStyleBackColor = true;
            this.mBtnDeleteBackup.Click += new System.EventHandler(this.mBtnDeleteBackup_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Autodesk.Takeoff.Core.Properties.Resources.Exclamation;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // OpenBackupDlg
            // 
            this.AcceptButton = this.mBtnOpenBackup;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mBtnDeleteBackup;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.mBtnDeleteBackup);
            this.Controls.Add(this.mBtnOpenBackup);
            this.Controls.Add(this.mLblQueryUser);
            this.Controls.Add(this.mLblOriginalFilePath);
            this.Controls.Add(this.mLblDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenBackupDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OpenBackupDlg_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label mLblDescription;
        private System.Windows.Forms.Label mLblOriginalFilePath;
        private System.Windows.Forms.Label mLblQueryUser;
        private System.Windows.Forms.Button mBtnOpenBackup;
        private System.Windows.Forms.Button mBtnDeleteBackup;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
