using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Forms
{
	partial class StructureUpdateDialog
	{
		#region Windows Form Designer generated code
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.Panel pnlList;
		private System.Windows.Forms.RichTextBox rtbLog;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.RichTextBox rtbVersionInfo;
		private System.Windows.Forms.Panel panel1;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.ProgressBar progressBar1;

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		[Obsolete("For the designer only", true)]
		public StructureUpdateDialog()
		{
		    this.InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StructureUpdateDialog));
            this.pnlList = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rtbVersionInfo = new System.Windows.Forms.RichTextBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.rtbLog = new System.Windows.Forms.RichTextBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnHelp = new System.Windows.Forms.Button();
            this.pnlList.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlList
            // 
            resources.ApplyResources(this.pnlList, "pnlList");
            this.pnlList.Controls.Add(this.panel1);
            this.pnlList.Controls.Add(this.splitter1);
            this.pnlList.Controls.Add(this.rtbLog);
            this.pnlList.Name = "pnlList";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rtbVersionInfo);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rtbVersionInfo
            // 
            this.rtbVersionInfo.DetectUrls = false;
            this.rtbVersionInfo.HideSelection = false;
            resources.ApplyResources(this.rtbVersionInfo, "rtbVersionInfo");
            this.rtbVersionInfo.Name = "rtbVersionInfo";
            this.rtbVersionInfo.ReadOnly = true;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // rtbLog
            // 
            resources.ApplyResources(this.rtbLog, "rtbLog");
            this.rtbLog.Name = "rtbLog";
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // StructureUpdateDialog
            // 
            this.AcceptButton = this.btnUpdate;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pnlList);
            this.Controls.Add(this.btnUpdate);
            this.Name = "StructureUpdateDialog";
            this.ShowIcon = false;
            this.pnlList.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion
	}
}
