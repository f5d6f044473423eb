/*
 * Asks the user to confirm pre-caching tiles. Save sets the result to Yes, which closes the
 * dialog. Cancel, also bound to Esc through CancelButton, returns Cancel.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    public class PreCacheTilesConfirmDialog : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Button btn_Save;
        private Button btn_Cancel;
        private Panel panel1;
        private PictureBox picbox_Warning;
        private Label lbl_Message1;
        private Label lblMessage2;

        public PreCacheTilesConfirmDialog()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreCacheTilesConfirmDialog));
            this.btn_Save = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblMessage2 = new System.Windows.Forms.Label();
            this.lbl_Message1 = new System.Windows.Forms.Label();
            this.picbox_Warning = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picbox_Warning)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_Save
            // 
            resources.ApplyResources(this.btn_Save, "btn_Save");
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.UseVisualStyleBackColor = true;
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.Controls.Add(this.lblMessage2);
            this.panel1.Controls.Add(this.lbl_Message1);
            this.panel1.Controls.Add(this.picbox_Warning);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblMessage2
            // 
            resources.ApplyResources(this.lblMessage2, "lblMessage2");
            this.lblMessage2.Name = "lblMessage2";
            // 
            // lbl_Message1
            // 
            resources.ApplyResources(this.lbl_Message1, "lbl_Message1");
            this.lbl_Message1.Name = "lbl_Message1";
            // 
            // picbox_Warning
            // 
            this.picbox_Warning.Image = global::Autodesk.MisaLor.Studio.UI.Properties.Resources.warning32;
            this.picbox_Warning.InitialImage = null;
            resources.ApplyResources(this.picbox_Warning, "picbox_Warning");
            this.picbox_Warning.Name = "picbox_Warning";
            this.picbox_Warning.TabStop = false;
            // 
            // PreCacheTilesConfirmDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Save);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PreCacheTilesConfirmDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picbox_Warning)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void btn_Save_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modally shown form. Callers must test for Yes, not OK,
            // to detect confirmation.
            this.DialogResult = DialogResult.Yes;
        }
    }
}
