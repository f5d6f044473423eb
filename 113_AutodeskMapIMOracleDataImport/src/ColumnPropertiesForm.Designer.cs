namespace Autodesk.Map.IM.OracleDataImport
{
    partial class ColumnPropertiesForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnPropertiesForm));
            this.textBoxCommentary = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.checkBoxActive = new System.Windows.Forms.CheckBox();
            this.textBoxSourceValue = new System.Windows.Forms.TextBox();
            this.labelSourceAttribute = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxTargetTmpColumn = new System.Windows.Forms.TextBox();
            this.textBoxPostSql = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxTargetColumn = new System.Windows.Forms.TextBox();
            this.labelFinalAttribute = new System.Windows.Forms.Label();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.lineLabel1 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            this.lineLabel2 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            this.lineLabel3 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            this.listDomainMapping = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // textBoxCommentary
            // 
            resources.ApplyResources(this.textBoxCommentary, "textBoxCommentary");
            this.textBoxCommentary.Name = "textBoxCommentary";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // checkBoxActive
            // 
            resources.ApplyResources(this.checkBoxActive, "checkBoxActive");
            this.checkBoxActive.Name = "checkBoxActive";
            this.checkBoxActive.UseVisualStyleBackColor = true;
            // 
            // textBoxSourceValue
            // 
            resources.ApplyResources(this.textBoxSourceValue, "textBoxSourceValue");
            this.textBoxSourceValue.Name = "textBoxSourceValue";
            // 
            // labelSourceAttribute
            // 
            resources.ApplyResources(this.labelSourceAttribute, "labelSourceAttribute");
            this.labelSourceAttribute.Name = "labelSourceAttribute";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxTargetTmpColumn
            // 
            resources.ApplyResources(this.textBoxTargetTmpColumn, "textBoxTargetTmpColumn");
            this.textBoxTargetTmpColumn.Name = "textBoxTargetTmpColumn";
            // 
            // textBoxPostSql
            // 
            resources.ApplyResources(this.textBoxPostSql, "textBoxPostSql");
            this.textBoxPostSql.Name = "textBoxPostSql";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBoxTargetColumn
            // 
            resources.ApplyResources(this.textBoxTargetColumn, "textBoxTargetColumn");
            this.textBoxTargetColumn.Name = "textBoxTargetColumn";
            this.textBoxTargetColumn.ReadOnly = true;
            // 
            // labelFinalAttribute
            // 
            resources.ApplyResources(this.labelFinalAttribute, "labelFinalAttribute");
            this.labelFinalAttribute.Name = "labelFinalAttribute";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lineLabel1
            // 
            this.lineLabel1.LineColor = System.Drawing.Color.Gray;
            this.lineLabel1.LineWidth = 1F;
            resources.ApplyResources(this.lineLabel1, "lineLabel1");
            this.lineLabel1.Name = "lineLabel1";
            this.lineLabel1.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
            this.lineLabel1.TextColor = System.Drawing.Color.Blue;
            // 
            // lineLabel2
            // 
            this.lineLabel2.LineColor = System.Drawing.Color.Gray;
            this.lineLabel2.LineWidth = 1F;
            resources.ApplyResources(this.lineLabel2, "lineLabel2");
            this.lineLabel2.Name = "lineLabel2";
            this.lineLabel2.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
            this.lineLabel2.TextColor = System.Drawing.Color.Blue;
            // 
            // lineLabel3
            // 
            this.lineLabel3.LineColor = System.Drawing.Color.Gray;
            this.lineLabel3.LineWidth = 1F;
            resources.ApplyResources(this.lineLabel3, "lineLabel3");
            this.lineLabel3.Name = "lineLabel3";
            this.lineLabel3.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
            this.lineLabel3.TextColor = System.Drawing.Color.Blue;
            // 
            // listDomainMapping
            // 
            this.listDomainMapping.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.listDomainMapping.FormattingEnabled = true;
            resources.ApplyResources(this.listDomainMapping, "listDomainMapping");
            this.listDomainMapping.Name = "listDomainMapping";
            // 
            // ColumnPropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.listDomainMapping);
            this.Controls.Add(this.lineLabel3);
            this.Controls.Add(this.lineLabel2);
            this.Controls.Add(this.lineLabel1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.textBoxTargetColumn);
            this.Controls.Add(this.textBoxPostSql);
            this.Controls.Add(this.textBoxTargetTmpColumn);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxCommentary);
            this.Controls.Add(this.checkBoxActive);
            this.Controls.Add(this.textBoxSourceValue);
            this.Controls.Add(this.labelFinalAttribute);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelSourceAttribute);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label11);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColumnPropertiesForm";
            this.Load += new System.EventHandler(this.ColumnPropertiesForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.TextBox textBoxCommentary;
        private System.Windows.Forms.Label label11;
        internal System.Windows.Forms.CheckBox checkBoxActive;
        internal System.Windows.Forms.TextBox textBoxSourceValue;
        internal System.Windows.Forms.Label labelSourceAttribute;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.TextBox textBoxTargetTmpColumn;
        internal System.Windows.Forms.TextBox textBoxPostSql;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        internal System.Windows.Forms.TextBox textBoxTargetColumn;
        internal System.Windows.Forms.Label labelFinalAttribute;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Label label5;
        private Forms.UserControls.LineLabel lineLabel1;
        private Forms.UserControls.LineLabel lineLabel2;
        private Forms.UserControls.LineLabel lineLabel3;
        internal System.Windows.Forms.ComboBox listDomainMapping;




    }
}
