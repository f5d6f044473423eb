namespace Autodesk.Takeoff.Core.Search.UI
{
    partial class SearchGroupResultPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchGroupResultPanel));
            this.mSelect = new System.Windows.Forms.Button();
            this.mEdit = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.mEntityName = new System.Windows.Forms.Label();
            this.mDrescription = new System.Windows.Forms.RichTextBox();
            this.mName = new System.Windows.Forms.Label();
            this.mRemark = new System.Windows.Forms.Label();
            this.mDrescriptiongroupBox = new System.Windows.Forms.GroupBox();
            this.mClose = new System.Windows.Forms.Button();
            this.mDrescriptiongroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mSelect
            // 
            resources.ApplyResources(this.mSelect, "mSelect");
            this.mSelect.Name = "mSelect";
            this.mSelect.UseVisualStyleBackColor = true;
            this.mSelect.Click += new System.EventHandler(this.mSelect_Click);
            // 
            // mEdit
            // 
            resources.ApplyResources(this.mEdit, "mEdit");
            this.mEdit.Name = "mEdit";
            this.mEdit.UseVisualStyleBackColor = true;
            this.mEdit.Click += new System.EventHandler(this.mEdit_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Cyan;
            resources.ApplyResources(this.label1, "label1");
            this.label1.MaximumSize = new System.Drawing.Size(13, 13);
            this.label1.MinimumSize = new System.Drawing.Size(13, 13);
            this.label1.Name = "label1";
            // 
            // mEntityName
            // 
            resources.ApplyResources(this.mEntityName, "mEntityName");
            this.mEntityName.Name = "mEntityName";
            // 
            // mDrescription
            // 
            resources.ApplyResources(this.mDrescription, "mDrescription");
            this.mDrescription.BackColor = System.Drawing.SystemColors.Window;
            this.mDrescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mDrescription.Name = "mDrescription";
            this.mDrescription.ReadOnly = true;
            // 
            // mName
            // 
            resources.ApplyResources(this.mName, "mName");
            this.mName.Name = "mName";
            // 
            // mRemark
            // 
            resources.ApplyResources(this.mRemark, "mRemark");
            this.mRemark.Name = "mRemark";
            // 
            // mDrescriptiongroupBox
            // 
            resources.ApplyResources(this.mDrescriptiongroupBox, "mDrescriptiongroupBox");
            this.mDrescriptiongroupBox.Controls.Add(this.mDrescription);
            this.mDrescriptiongroupBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.mDrescriptiongroupBox.Name = "mDrescriptiongroupBox";
            this.mDrescriptiongroupBox.TabStop = false;
            // 
            // mClose
            // 
            resources.ApplyResources(this.mClose, "mClose");
            this.mClose.Name = "mClose";
            this.mClose.UseVisualStyleBackColor = true;
            this.mClose.Click += new System.EventHandler(this.mClose_Click);
            // 
            // SearchGroupResultPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.mClose);
            this.Controls.Add(this.mDrescriptiongroupBox);
            this.Controls.Add(this.mRemark);
            this.Controls.Add(this.mName);
            this.Controls.Add(this.mEntityName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.mEdit);
            this.Controls.Add(this.mSelect);
            this.MinimumSize = new System.Drawing.Size(300, 454);
            this.Name = "SearchGroupResultPanel";
            this.mDrescriptiongroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button mSelect;
        private System.Windows.Forms.Button mEdit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label mEntityName;
        private System.Windows.Forms.RichTextBox mDrescription;
        private System.Windows.Forms.Label mName;
        private System.Windows.Forms.Label mRemark;
        private System.Windows.Forms.GroupBox mDrescriptiongroupBox;
        private System.Windows.Forms.Button mClose;



    }
}
