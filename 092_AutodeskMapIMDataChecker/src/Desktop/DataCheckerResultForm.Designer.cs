using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;

namespace Autodesk.Map.IM.DataChecker.Desktop
{
    partial class DataCheckerResultForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        #region ~Ctor
        ~DataCheckerResultForm()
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataCheckerResultForm));
            this.lblMessage = new System.Windows.Forms.Label();
            this.featureExplorer = new FeatureExplorerUserControl();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.AutoEllipsis = true;
            this.lblMessage.Name = "lblMessage";
            // 
            // featureExplorer
            // 
            resources.ApplyResources(this.featureExplorer, "featureExplorer");
            this.featureExplorer.Controller = null;
            this.featureExplorer.Name = "featureExplorer";
            this.featureExplorer.ShowZoomOnClickButton = true;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // DataCheckerResultForm
            // 
            this.AcceptButton = this.btnClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.featureExplorer);
            this.Controls.Add(this.lblMessage);
            this.KeyPreview = true;
            this.Name = "DataCheckerResultForm";
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Label lblMessage;
        private FeatureExplorerUserControl featureExplorer;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnHelp;
    }
}
