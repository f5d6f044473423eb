namespace Autodesk.Map.IM.Administrator.EditSetOfflineEditing
{
	partial class EditSetAndOfflineEditingAdminPage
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditSetAndOfflineEditingAdminPage));
			this.groupBoxMain = new System.Windows.Forms.GroupBox();
			this.groupBoxSelectTemplate = new System.Windows.Forms.GroupBox();
			this.txtTemplate = new System.Windows.Forms.TextBox();
			this.lblSelectTemplate = new System.Windows.Forms.Label();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.lblNote = new System.Windows.Forms.Label();
			this.lblCurrentAssignedTemplate = new System.Windows.Forms.Label();
			this.lblSavedTemplateTitle = new System.Windows.Forms.Label();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.groupBoxMain.SuspendLayout();
			this.groupBoxSelectTemplate.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxMain
			// 
			resources.ApplyResources(this.groupBoxMain, "groupBoxMain");
			this.groupBoxMain.Controls.Add(this.groupBoxSelectTemplate);
			this.groupBoxMain.Controls.Add(this.lblNote);
			this.groupBoxMain.Controls.Add(this.lblCurrentAssignedTemplate);
			this.groupBoxMain.Controls.Add(this.lblSavedTemplateTitle);
			this.groupBoxMain.Controls.Add(this.btnRemove);
			this.groupBoxMain.Controls.Add(this.btnHelp);
			this.groupBoxMain.Name = "groupBoxMain";
			this.groupBoxMain.TabStop = false;
			// 
			// groupBoxSelectTemplate
			// 
			resources.ApplyResources(this.groupBoxSelectTemplate, "groupBoxSelectTemplate");
			this.groupBoxSelectTemplate.Controls.Add(this.txtTemplate);
			this.groupBoxSelectTemplate.Controls.Add(this.lblSelectTemplate);
			this.groupBoxSelectTemplate.Controls.Add(this.btnBrowse);
			this.groupBoxSelectTemplate.Controls.Add(this.btnSave);
			this.groupBoxSelectTemplate.Name = "groupBoxSelectTemplate";
			this.groupBoxSelectTemplate.TabStop = false;
			// 
			// txtTemplate
			// 
			resources.ApplyResources(this.txtTemplate, "txtTemplate");
			this.txtTemplate.Name = "txtTemplate";
			this.txtTemplate.ReadOnly = true;
			// 
			// lblSelectTemplate
			// 
			resources.ApplyResources(this.lblSelectTemplate, "lblSelectTemplate");
			this.lblSelectTemplate.Name = "lblSelectTemplate";
			// 
			// btnBrowse
			// 
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnSave
			// 
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.Name = "btnSave";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// lblNote
			// 
			resources.ApplyResources(this.lblNote, "lblNote");
			this.lblNote.Name = "lblNote";
			// 
			// lblCurrentAssignedTemplate
			// 
			resources.ApplyResources(this.lblCurrentAssignedTemplate, "lblCurrentAssignedTemplate");
			this.lblCurrentAssignedTemplate.Name = "lblCurrentAssignedTemplate";
			// 
			// lblSavedTemplateTitle
			// 
			resources.ApplyResources(this.lblSavedTemplateTitle, "lblSavedTemplateTitle");
			this.lblSavedTemplateTitle.Name = "lblSavedTemplateTitle";
			// 
			// btnRemove
			// 
			resources.ApplyResources(this.btnRemove, "btnRemove");
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// EditSetAndOfflineEditingAdminPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.groupBoxMain);
			this.MinimumSize = new System.Drawing.Size(685, 258);
			this.Name = "EditSetAndOfflineEditingAdminPage";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EditSetAndOfflineEditingAdminPage_HelpRequested);
			this.groupBoxMain.ResumeLayout(false);
			this.groupBoxMain.PerformLayout();
			this.groupBoxSelectTemplate.ResumeLayout(false);
			this.groupBoxSelectTemplate.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBoxMain;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.TextBox txtTemplate;
		private System.Windows.Forms.Label lblSelectTemplate;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Label lblCurrentAssignedTemplate;
		private System.Windows.Forms.Label lblSavedTemplateTitle;
		private System.Windows.Forms.Label lblNote;
		private System.Windows.Forms.GroupBox groupBoxSelectTemplate;
	}
}
