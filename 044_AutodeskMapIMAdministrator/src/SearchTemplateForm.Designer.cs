namespace Autodesk.Map.IM.Administrator
{
    partial class SearchTemplateForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label lblComment;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchTemplateForm));
            this.cbxShowFeatureExplorer = new System.Windows.Forms.CheckBox();
            this.cobDirection = new System.Windows.Forms.ComboBox();
            this.txbComment = new System.Windows.Forms.TextBox();
            this.txbName = new System.Windows.Forms.TextBox();
            this.cobType = new System.Windows.Forms.ComboBox();
            this.ckbEnabled = new System.Windows.Forms.CheckBox();
            this.cbxHighlight = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.clbConditions = new System.Windows.Forms.CheckedListBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            lblComment = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblName = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblType = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblComment
            // 
            resources.ApplyResources(lblComment, "lblComment");
            lblComment.Name = "lblComment";
            // 
            // lblName
            // 
            resources.ApplyResources(lblName, "lblName");
            lblName.Name = "lblName";
            // 
            // lblType
            // 
            resources.ApplyResources(lblType, "lblType");
            lblType.Name = "lblType";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(this.cbxShowFeatureExplorer);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(lblComment);
            groupBox1.Controls.Add(this.cobDirection);
            groupBox1.Controls.Add(lblType);
            groupBox1.Controls.Add(this.txbComment);
            groupBox1.Controls.Add(this.txbName);
            groupBox1.Controls.Add(this.cobType);
            groupBox1.Controls.Add(this.ckbEnabled);
            groupBox1.Controls.Add(lblName);
            groupBox1.Controls.Add(this.cbxHighlight);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // cbxShowFeatureExplorer
            // 
            resources.ApplyResources(this.cbxShowFeatureExplorer, "cbxShowFeatureExplorer");
            this.cbxShowFeatureExplorer.Name = "cbxShowFeatureExplorer";
            this.cbxShowFeatureExplorer.CheckedChanged += new System.EventHandler(this.cbxShowFeatureExplorer_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // cobDirection
            // 
            resources.ApplyResources(this.cobDirection, "cobDirection");
            this.cobDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobDirection.Name = "cobDirection";
            this.cobDirection.SelectedIndexChanged += new System.EventHandler(this.cobDirection_SelectedIndexChanged);
            // 
            // txbComment
            // 
            resources.ApplyResources(this.txbComment, "txbComment");
            this.txbComment.Name = "txbComment";
            // 
            // txbName
            // 
            resources.ApplyResources(this.txbName, "txbName");
            this.txbName.Name = "txbName";
            // 
            // cobType
            // 
            resources.ApplyResources(this.cobType, "cobType");
            this.cobType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobType.Name = "cobType";
            this.cobType.SelectedIndexChanged += new System.EventHandler(this.cobType_SelectedIndexChanged);
            // 
            // ckbEnabled
            // 
            resources.ApplyResources(this.ckbEnabled, "ckbEnabled");
            this.ckbEnabled.Checked = true;
            this.ckbEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbEnabled.Name = "ckbEnabled";
            // 
            // cbxHighlight
            // 
            resources.ApplyResources(this.cbxHighlight, "cbxHighlight");
            this.cbxHighlight.Name = "cbxHighlight";
            this.cbxHighlight.CheckedChanged += new System.EventHandler(this.cbxHighlight_CheckedChanged);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // clbConditions
            // 
            resources.ApplyResources(this.clbConditions, "clbConditions");
            this.clbConditions.CheckOnClick = true;
            this.clbConditions.Name = "clbConditions";
            this.clbConditions.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbConditions_ItemCheck);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.btnNew);
            this.groupBox2.Controls.Add(this.clbConditions);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // SearchTemplateForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(groupBox1);
            this.Controls.Add(label1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchTemplateForm";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.SearchTemplateForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SearchTemplateForm_HelpRequested);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox txbComment;
        private System.Windows.Forms.TextBox txbName;
        private System.Windows.Forms.CheckBox cbxHighlight;
        private System.Windows.Forms.ComboBox cobType;
        private System.Windows.Forms.ComboBox cobDirection;
        private System.Windows.Forms.CheckedListBox clbConditions;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox ckbEnabled;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cbxShowFeatureExplorer;
        private System.Windows.Forms.ErrorProvider errorProvider1;
    }
}
