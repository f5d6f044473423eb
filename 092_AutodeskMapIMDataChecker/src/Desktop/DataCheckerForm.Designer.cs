using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.DataChecker.Desktop
{
    partial class DataCheckerForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        #region ~Ctor
        ~DataCheckerForm()
        {
            Dispose(false);
        }
        #endregion ~Ctor

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                    components = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataCheckerForm));
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnExecute = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.tvwChecks = new DataChecksTreeView();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.AutoEllipsis = true;
            this.lblMessage.Name = "lblMessage";
            // 
            // btnExecute
            // 
            resources.ApplyResources(this.btnExecute, "btnExecute");
            this.btnExecute.DialogResult = DialogResult.OK;
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // tvwChecks
            // 
            resources.ApplyResources(this.tvwChecks, "tvwChecks");
            this.tvwChecks.Sorted = true;
            this.tvwChecks.CheckBoxes = true;
            this.tvwChecks.Connection = null;
            this.tvwChecks.Name = "tvwChecks";
            this.tvwChecks.AfterCheck += new TreeViewEventHandler(this.tvwChecks_AfterCheck);
            // 
            // DataCheckerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AcceptButton = this.btnExecute;
            this.CancelButton = this.btnClose;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tvwChecks);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnExecute);
            this.Controls.Add(this.lblMessage);
            this.KeyPreview = true;
            this.Name = "DataCheckerForm";
            this.Load += new EventHandler(this.DataCheckerForm_Load);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Button btnExecute;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnHelp;
        private DataChecksTreeView tvwChecks;
        private bool preselectChecks;
    }
}
