namespace Autodesk.Map.IM.OracleDataImport
{
    partial class TablePropertiesForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TablePropertiesForm));
            this.textBoxCommentary = new System.Windows.Forms.TextBox();
            this.textBoxFilter = new System.Windows.Forms.TextBox();
            this.checkBoxActive = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkDistinct = new System.Windows.Forms.CheckBox();
            this.textBoxUpdateFilter = new System.Windows.Forms.TextBox();
            this.radioButtonUpdateMode = new System.Windows.Forms.RadioButton();
            this.radioButtonAPI = new System.Windows.Forms.RadioButton();
            this.radioButtonSqlLoader = new System.Windows.Forms.RadioButton();
            this.radioButtonInsertINto = new System.Windows.Forms.RadioButton();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.labelSourceDB = new System.Windows.Forms.Label();
            this.labelSourceTable = new System.Windows.Forms.Label();
            this.labelTargetDB = new System.Windows.Forms.Label();
            this.labelTargetTable = new System.Windows.Forms.Label();
            this.linelabel3 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            this.lineLabel1 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            this.lineLabel2 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            this.lineLabel4 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBoxCommentary
            // 
            resources.ApplyResources(this.textBoxCommentary, "textBoxCommentary");
            this.textBoxCommentary.Name = "textBoxCommentary";
            // 
            // textBoxFilter
            // 
            resources.ApplyResources(this.textBoxFilter, "textBoxFilter");
            this.textBoxFilter.Name = "textBoxFilter";
            // 
            // checkBoxActive
            // 
            resources.ApplyResources(this.checkBoxActive, "checkBoxActive");
            this.checkBoxActive.Name = "checkBoxActive";
            this.checkBoxActive.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // checkDistinct
            // 
            resources.ApplyResources(this.checkDistinct, "checkDistinct");
            this.checkDistinct.Name = "checkDistinct";
            this.checkDistinct.UseVisualStyleBackColor = true;
            // 
            // textBoxUpdateFilter
            // 
            resources.ApplyResources(this.textBoxUpdateFilter, "textBoxUpdateFilter");
            this.textBoxUpdateFilter.Name = "textBoxUpdateFilter";
            // 
            // radioButtonUpdateMode
            // 
            resources.ApplyResources(this.radioButtonUpdateMode, "radioButtonUpdateMode");
            this.radioButtonUpdateMode.Name = "radioButtonUpdateMode";
            this.radioButtonUpdateMode.TabStop = true;
            this.radioButtonUpdateMode.UseVisualStyleBackColor = true;
            this.radioButtonUpdateMode.CheckedChanged += new System.EventHandler(this.radioButtonUpdateMode_CheckedChanged);
            // 
            // radioButtonAPI
            // 
            resources.ApplyResources(this.radioButtonAPI, "radioButtonAPI");
            this.radioButtonAPI.Name = "radioButtonAPI";
            this.radioButtonAPI.TabStop = true;
            this.radioButtonAPI.UseVisualStyleBackColor = true;
            // 
            // radioButtonSqlLoader
            // 
            resources.ApplyResources(this.radioButtonSqlLoader, "radioButtonSqlLoader");
            this.radioButtonSqlLoader.Name = "radioButtonSqlLoader";
            this.radioButtonSqlLoader.TabStop = true;
            this.radioButtonSqlLoader.UseVisualStyleBackColor = true;
            // 
            // radioButtonInsertINto
            // 
            resources.ApplyResources(this.radioButtonInsertINto, "radioButtonInsertINto");
            this.radioButtonInsertINto.Checked = true;
            this.radioButtonInsertINto.Name = "radioButtonInsertINto";
            this.radioButtonInsertINto.TabStop = true;
            this.radioButtonInsertINto.UseVisualStyleBackColor = true;
            this.radioButtonInsertINto.CheckedChanged += new System.EventHandler(this.radioButtonInsertINto_CheckedChanged);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelSourceDB
            // 
            resources.ApplyResources(this.labelSourceDB, "labelSourceDB");
            this.labelSourceDB.Name = "labelSourceDB";
            // 
            // labelSourceTable
            // 
            resources.ApplyResources(this.labelSourceTable, "labelSourceTable");
            this.labelSourceTable.Name = "labelSourceTable";
            // 
            // labelTargetDB
            // 
            resources.ApplyResources(this.labelTargetDB, "labelTargetDB");
            this.labelTargetDB.Name = "labelTargetDB";
            // 
            // labelTargetTable
            // 
            resources.ApplyResources(this.labelTargetTable, "labelTargetTable");
            this.labelTargetTable.Name = "labelTargetTable";
            // 
            // linelabel3
            // 
            this.linelabel3.ForeColor = System.Drawing.Color.Gray;
            this.linelabel3.LineColor = System.Drawing.Color.Gray;
            this.linelabel3.LineWidth = 1F;
            resources.ApplyResources(this.linelabel3, "linelabel3");
            this.linelabel3.Name = "linelabel3";
            this.linelabel3.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
            this.linelabel3.TextColor = System.Drawing.Color.Blue;
            // 
            // lineLabel1
            // 
            this.lineLabel1.ForeColor = System.Drawing.Color.Gray;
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
            // lineLabel4
            // 
            this.lineLabel4.LineColor = System.Drawing.Color.Gray;
            this.lineLabel4.LineWidth = 1F;
            resources.ApplyResources(this.lineLabel4, "lineLabel4");
            this.lineLabel4.Name = "lineLabel4";
            this.lineLabel4.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
            this.lineLabel4.TextColor = System.Drawing.Color.Blue;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // TablePropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.radioButtonInsertINto);
            this.Controls.Add(this.checkDistinct);
            this.Controls.Add(this.radioButtonSqlLoader);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxUpdateFilter);
            this.Controls.Add(this.radioButtonUpdateMode);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.radioButtonAPI);
            this.Controls.Add(this.lineLabel4);
            this.Controls.Add(this.lineLabel2);
            this.Controls.Add(this.lineLabel1);
            this.Controls.Add(this.linelabel3);
            this.Controls.Add(this.labelTargetTable);
            this.Controls.Add(this.labelTargetDB);
            this.Controls.Add(this.labelSourceTable);
            this.Controls.Add(this.labelSourceDB);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.textBoxCommentary);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.checkBoxActive);
            this.Controls.Add(this.textBoxFilter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TablePropertiesForm";
            this.Load += new System.EventHandler(this.TablePropertiesForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textBoxCommentary;
        private System.Windows.Forms.TextBox textBoxFilter;
        private System.Windows.Forms.CheckBox checkBoxActive;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.CheckBox checkDistinct;
        private System.Windows.Forms.TextBox textBoxUpdateFilter;
        private System.Windows.Forms.RadioButton radioButtonUpdateMode;
        private System.Windows.Forms.RadioButton radioButtonAPI;
        private System.Windows.Forms.RadioButton radioButtonSqlLoader;
        private System.Windows.Forms.RadioButton radioButtonInsertINto;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelSourceDB;
        private System.Windows.Forms.Label labelSourceTable;
        private System.Windows.Forms.Label labelTargetDB;
        private System.Windows.Forms.Label labelTargetTable;
        private Forms.UserControls.LineLabel linelabel3;
        private Forms.UserControls.LineLabel lineLabel1;
        private Forms.UserControls.LineLabel lineLabel2;
        private Forms.UserControls.LineLabel lineLabel4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
    }
}
