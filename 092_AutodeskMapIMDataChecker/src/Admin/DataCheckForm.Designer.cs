namespace Autodesk.Map.IM.DataChecker.Admin
{
    partial class DataCheckForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataCheckForm));
            this.pnlAdvancedOptions = new Autodesk.Map.IM.Forms.UserControls.ExpandablePanel.ExpandablePanel();
            this.tbxModuleName = new System.Windows.Forms.TextBox();
            this.lblModuleName = new System.Windows.Forms.Label();
            this.gbxRowLevelSecurity = new System.Windows.Forms.GroupBox();
            this.rbtStandard = new System.Windows.Forms.RadioButton();
            this.rbtWithoutRLS = new System.Windows.Forms.RadioButton();
            this.lblAdvancedOptions = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblCheckStmt = new System.Windows.Forms.Label();
            this.lblParentCheck = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCheckStmt = new System.Windows.Forms.Button();
            this.btnSqlAssistant = new System.Windows.Forms.Button();
            this.sctbCheckStmt = new Autodesk.Map.IM.SqlSheet.SyntaxColoringTextBox();
            this.cbxActive = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tbxName = new System.Windows.Forms.TextBox();
            this.cmbParentCheck = new System.Windows.Forms.ComboBox();
            this.tbxDescription = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlAdvancedOptions.PanelContent.SuspendLayout();
            this.pnlAdvancedOptions.PanelTitle.SuspendLayout();
            this.pnlAdvancedOptions.SuspendLayout();
            this.gbxRowLevelSecurity.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlAdvancedOptions
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.pnlAdvancedOptions, 2);
            resources.ApplyResources(this.pnlAdvancedOptions, "pnlAdvancedOptions");
            this.pnlAdvancedOptions.Expanded = false;
            this.pnlAdvancedOptions.MinimumSize = new System.Drawing.Size(0, 0);
            this.pnlAdvancedOptions.Name = "pnlAdvancedOptions";
            // 
            // pnlAdvancedOptions.PanelContent
            // 
            this.pnlAdvancedOptions.PanelContent.Controls.Add(this.tbxModuleName);
            this.pnlAdvancedOptions.PanelContent.Controls.Add(this.lblModuleName);
            this.pnlAdvancedOptions.PanelContent.Controls.Add(this.gbxRowLevelSecurity);
            resources.ApplyResources(this.pnlAdvancedOptions.PanelContent, "pnlAdvancedOptions.PanelContent");
            this.pnlAdvancedOptions.PanelContent.Name = "PanelContent";
            // 
            // pnlAdvancedOptions.PanelTitle
            // 
            resources.ApplyResources(this.pnlAdvancedOptions.PanelTitle, "pnlAdvancedOptions.PanelTitle");
            this.pnlAdvancedOptions.PanelTitle.Controls.Add(this.lblAdvancedOptions);
            this.pnlAdvancedOptions.PanelTitle.Name = "PanelTitle";
            // 
            // tbxModuleName
            // 
            resources.ApplyResources(this.tbxModuleName, "tbxModuleName");
            this.tbxModuleName.Name = "tbxModuleName";
            // 
            // lblModuleName
            // 
            resources.ApplyResources(this.lblModuleName, "lblModuleName");
            this.lblModuleName.Name = "lblModuleName";
            // 
            // gbxRowLevelSecurity
            // 
            resources.ApplyResources(this.gbxRowLevelSecurity, "gbxRowLevelSecurity");
            this.gbxRowLevelSecurity.Controls.Add(this.rbtStandard);
            this.gbxRowLevelSecurity.Controls.Add(this.rbtWithoutRLS);
            this.gbxRowLevelSecurity.Name = "gbxRowLevelSecurity";
            this.gbxRowLevelSecurity.TabStop = false;
            // 
            // rbtStandard
            // 
            resources.ApplyResources(this.rbtStandard, "rbtStandard");
            this.rbtStandard.AutoEllipsis = true;
            this.rbtStandard.Checked = true;
            this.rbtStandard.Name = "rbtStandard";
            this.rbtStandard.TabStop = true;
            this.rbtStandard.UseVisualStyleBackColor = true;
            // 
            // rbtWithoutRLS
            // 
            resources.ApplyResources(this.rbtWithoutRLS, "rbtWithoutRLS");
            this.rbtWithoutRLS.AutoEllipsis = true;
            this.rbtWithoutRLS.Name = "rbtWithoutRLS";
            this.rbtWithoutRLS.TabStop = true;
            this.rbtWithoutRLS.UseVisualStyleBackColor = true;
            // 
            // lblAdvancedOptions
            // 
            resources.ApplyResources(this.lblAdvancedOptions, "lblAdvancedOptions");
            this.lblAdvancedOptions.Name = "lblAdvancedOptions";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // lblCheckStmt
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lblCheckStmt, 2);
            resources.ApplyResources(this.lblCheckStmt, "lblCheckStmt");
            this.lblCheckStmt.Name = "lblCheckStmt";
            // 
            // lblParentCheck
            // 
            resources.ApplyResources(this.lblParentCheck, "lblParentCheck");
            this.lblParentCheck.Name = "lblParentCheck";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCheckStmt
            // 
            resources.ApplyResources(this.btnCheckStmt, "btnCheckStmt");
            this.btnCheckStmt.Name = "btnCheckStmt";
            this.btnCheckStmt.UseVisualStyleBackColor = true;
            this.btnCheckStmt.Click += new System.EventHandler(this.btnCheckStmt_Click);
            // 
            // btnSqlAssistant
            // 
            resources.ApplyResources(this.btnSqlAssistant, "btnSqlAssistant");
            this.btnSqlAssistant.Name = "btnSqlAssistant";
            this.btnSqlAssistant.UseVisualStyleBackColor = true;
            this.btnSqlAssistant.Click += new System.EventHandler(this.btnSqlAssistant_Click);
            // 
            // sctbCheckStmt
            // 
            this.sctbCheckStmt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.sctbCheckStmt, 2);
            resources.ApplyResources(this.sctbCheckStmt, "sctbCheckStmt");
            this.sctbCheckStmt.Name = "sctbCheckStmt";
            this.sctbCheckStmt.SyntaxColoring = true;
            this.sctbCheckStmt.SyntaxColorLimit = 2000;
            this.sctbCheckStmt.TextChanged += new System.EventHandler(this.sctbCheckStmt_TextChanged);
            this.sctbCheckStmt.Enter += new System.EventHandler(this.sctb_CheckStmt_Enter);
            this.sctbCheckStmt.Leave += new System.EventHandler(this.sctb_CheckStmt_Leave);
            // 
            // cbxActive
            // 
            resources.ApplyResources(this.cbxActive, "cbxActive");
            this.cbxActive.Checked = true;
            this.cbxActive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxActive.Name = "cbxActive";
            this.cbxActive.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.pnlAdvancedOptions, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.lblParentCheck, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbxActive, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblDescription, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.sctbCheckStmt, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblCheckStmt, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tbxName, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmbParentCheck, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.tbxDescription, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.lblName, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tbxName
            // 
            resources.ApplyResources(this.tbxName, "tbxName");
            this.tbxName.Name = "tbxName";
            // 
            // cmbParentCheck
            // 
            this.cmbParentCheck.DisplayMember = "Name";
            resources.ApplyResources(this.cmbParentCheck, "cmbParentCheck");
            this.cmbParentCheck.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbParentCheck.FormattingEnabled = true;
            this.cmbParentCheck.Name = "cmbParentCheck";
            // 
            // tbxDescription
            // 
            resources.ApplyResources(this.tbxDescription, "tbxDescription");
            this.tbxDescription.Name = "tbxDescription";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.btnSqlAssistant);
            this.flowLayoutPanel1.Controls.Add(this.btnCheckStmt);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.btnCancel);
            this.flowLayoutPanel2.Controls.Add(this.btnOK);
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // DataCheckForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DataCheckForm";
            this.Load += new System.EventHandler(this.DataCheckForm_Load);
            this.pnlAdvancedOptions.PanelContent.ResumeLayout(false);
            this.pnlAdvancedOptions.PanelContent.PerformLayout();
            this.pnlAdvancedOptions.PanelTitle.ResumeLayout(false);
            this.pnlAdvancedOptions.PanelTitle.PerformLayout();
            this.pnlAdvancedOptions.ResumeLayout(false);
            this.pnlAdvancedOptions.PerformLayout();
            this.gbxRowLevelSecurity.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblCheckStmt;
        private System.Windows.Forms.Label lblParentCheck;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCheckStmt;
        private System.Windows.Forms.Button btnSqlAssistant;
        private Autodesk.Map.IM.SqlSheet.SyntaxColoringTextBox sctbCheckStmt;
        private System.Windows.Forms.CheckBox cbxActive;
        private Autodesk.Map.IM.Forms.UserControls.ExpandablePanel.ExpandablePanel pnlAdvancedOptions;
        private System.Windows.Forms.TextBox tbxModuleName;
        private System.Windows.Forms.Label lblModuleName;
        private System.Windows.Forms.GroupBox gbxRowLevelSecurity;
        private System.Windows.Forms.RadioButton rbtStandard;
        private System.Windows.Forms.RadioButton rbtWithoutRLS;
        private System.Windows.Forms.Label lblAdvancedOptions;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox tbxName;
        private System.Windows.Forms.ComboBox cmbParentCheck;
        private System.Windows.Forms.TextBox tbxDescription;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
    }
}
