namespace Autodesk.Map.IM.JobManager.Desktop
{
    partial class FormCreateJob
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreateJob));
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblTitel = new System.Windows.Forms.Label();
            this.lblNameTitel = new System.Windows.Forms.Label();
            this.lblCreationDateTitel = new System.Windows.Forms.Label();
            this.lblCreatorTitel = new System.Windows.Forms.Label();
            this.lblCommentTitel = new System.Windows.Forms.Label();
            this.cbxJobTemplate = new System.Windows.Forms.ComboBox();
            this.lblJobTemplate = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            // 
            // txtComment
            // 
            resources.ApplyResources(this.txtComment, "txtComment");
            this.txtComment.Name = "txtComment";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblTitel
            // 
            resources.ApplyResources(this.lblTitel, "lblTitel");
            this.lblTitel.Name = "lblTitel";
            // 
            // lblNameTitel
            // 
            resources.ApplyResources(this.lblNameTitel, "lblNameTitel");
            this.lblNameTitel.Name = "lblNameTitel";
            // 
            // lblCreationDateTitel
            // 
            resources.ApplyResources(this.lblCreationDateTitel, "lblCreationDateTitel");
            this.lblCreationDateTitel.Name = "lblCreationDateTitel";
            // 
            // lblCreatorTitel
            // 
            resources.ApplyResources(this.lblCreatorTitel, "lblCreatorTitel");
            this.lblCreatorTitel.Name = "lblCreatorTitel";
            // 
            // lblCommentTitel
            // 
            resources.ApplyResources(this.lblCommentTitel, "lblCommentTitel");
            this.lblCommentTitel.Name = "lblCommentTitel";
            // 
            // cbxJobTemplate
            // 
            resources.ApplyResources(this.cbxJobTemplate, "cbxJobTemplate");
            this.cbxJobTemplate.DisplayMember = "Name";
            this.cbxJobTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxJobTemplate.Name = "cbxJobTemplate";
            this.cbxJobTemplate.ValueMember = "ID";
            // 
            // lblJobTemplate
            // 
            resources.ApplyResources(this.lblJobTemplate, "lblJobTemplate");
            this.lblJobTemplate.Name = "lblJobTemplate";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // FormCreateJob
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lblJobTemplate);
            this.Controls.Add(this.cbxJobTemplate);
            this.Controls.Add(this.lblCommentTitel);
            this.Controls.Add(this.lblCreatorTitel);
            this.Controls.Add(this.lblCreationDateTitel);
            this.Controls.Add(this.lblNameTitel);
            this.Controls.Add(this.lblTitel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.txtName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCreateJob";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormCreateJob_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblTitel;
        private System.Windows.Forms.Label lblNameTitel;
        private System.Windows.Forms.Label lblCreationDateTitel;
        private System.Windows.Forms.Label lblCreatorTitel;
        private System.Windows.Forms.Label lblCommentTitel;
        private System.Windows.Forms.ComboBox cbxJobTemplate;
        private System.Windows.Forms.Label lblJobTemplate;
        private System.Windows.Forms.ErrorProvider errorProvider;
    }
}
