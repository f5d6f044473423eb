namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    partial class RelateProperties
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelateProperties));
            this.groupBoxRelate = new System.Windows.Forms.GroupBox();
            this.textBoxPrimaryTable = new System.Windows.Forms.TextBox();
            this.labelPrimaryTable = new System.Windows.Forms.Label();
            this.label = new System.Windows.Forms.Label();
            this.groupBoxOneToMany = new System.Windows.Forms.GroupBox();
            this.pictureBoxOneToMany = new System.Windows.Forms.PictureBox();
            this.pictureBoxOneToOne = new System.Windows.Forms.PictureBox();
            this.labelOneToMany = new System.Windows.Forms.Label();
            this.labelOneToOne = new System.Windows.Forms.Label();
            this.radioButtonOneToMany = new System.Windows.Forms.RadioButton();
            this.radioButtonOneToOne = new System.Windows.Forms.RadioButton();
            this.groupTypeOfJoin = new System.Windows.Forms.GroupBox();
            this.pictureBoxInnerJoin = new System.Windows.Forms.PictureBox();
            this.pictureBoxLeftOuterJoin = new System.Windows.Forms.PictureBox();
            this.labelInnerJoin = new System.Windows.Forms.Label();
            this.labelOuterJoin = new System.Windows.Forms.Label();
            this.radioButtonInnerJoin = new System.Windows.Forms.RadioButton();
            this.radioButtonLeftOuterJoin = new System.Windows.Forms.RadioButton();
            this.panelColumnComboboxes = new System.Windows.Forms.Panel();
            this.comboBoxGridJoinProperties = new ComboBoxGrid();
            this.labelKeyProperties = new System.Windows.Forms.Label();
            this.panelColumnHeaders = new System.Windows.Forms.Panel();
            this.labelSecondaryColumn = new System.Windows.Forms.Label();
            this.labelPrimaryColumn = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxSecondaryClass = new System.Windows.Forms.ComboBox();
            this.labelSecondaryClass = new System.Windows.Forms.Label();
            this.buttonSelectSource = new System.Windows.Forms.Button();
            this.textBoxDataSource = new System.Windows.Forms.TextBox();
            this.labelSecondarySource = new System.Windows.Forms.Label();
            this.labelResultOfJoin = new System.Windows.Forms.Label();
            this.groupBoxRelate.SuspendLayout();
            this.groupBoxOneToMany.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOneToMany)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOneToOne)).BeginInit();
            this.groupTypeOfJoin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInnerJoin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLeftOuterJoin)).BeginInit();
            this.panelColumnComboboxes.SuspendLayout();
            this.panelColumnHeaders.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxRelate
            // 
            this.groupBoxRelate.Controls.Add(this.textBoxPrimaryTable);
            this.groupBoxRelate.Controls.Add(this.labelPrimaryTable);
            this.groupBoxRelate.Controls.Add(this.label);
            this.groupBoxRelate.Controls.Add(this.groupBoxOneToMany);
            this.groupBoxRelate.Controls.Add(this.groupTypeOfJoin);
            this.groupBoxRelate.Controls.Add(this.panelColumnComboboxes);
            this.groupBoxRelate.Controls.Add(this.panelColumnHeaders);
            this.groupBoxRelate.Controls.Add(this.textBoxName);
            this.groupBoxRelate.Controls.Add(this.label1);
            this.groupBoxRelate.Controls.Add(this.comboBoxSecondaryClass);
            this.groupBoxRelate.Controls.Add(this.labelSecondaryClass);
            this.groupBoxRelate.Controls.Add(this.buttonSelectSource);
            this.groupBoxRelate.Controls.Add(this.textBoxDataSource);
            this.groupBoxRelate.Controls.Add(this.labelSecondarySource);
            this.groupBoxRelate.Controls.Add(this.labelResultOfJoin);
            resources.ApplyResources(this.groupBoxRelate, "groupBoxRelate");
            this.groupBoxRelate.Name = "groupBoxRelate";
            this.groupBoxRelate.TabStop = false;
            // 
            // textBoxPrimaryTable
            // 
            this.textBoxPrimaryTable.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.textBoxPrimaryTable, "textBoxPrimaryTable");
            this.textBoxPrimaryTable.Name = "textBoxPrimaryTable";
            this.textBoxPrimaryTable.ReadOnly = true;
            // 
            // labelPrimaryTable
            // 
            resources.ApplyResources(this.labelPrimaryTable, "labelPrimaryTable");
            this.labelPrimaryTable.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelPrimaryTable.Name = "labelPrimaryTable";
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label.Name = "label";
            // 
            // groupBoxOneToMany
            // 
            this.groupBoxOneToMany.Controls.Add(this.pictureBoxOneToMany);
            this.groupBoxOneToMany.Controls.Add(this.pictureBoxOneToOne);
            this.groupBoxOneToMany.Controls.Add(this.labelOneToMany);
            this.groupBoxOneToMany.Controls.Add(this.labelOneToOne);
            this.groupBoxOneToMany.Controls.Add(this.radioButtonOneToMany);
            this.groupBoxOneToMany.Controls.Add(this.radioButtonOneToOne);
            resources.ApplyResources(this.groupBoxOneToMany, "groupBoxOneToMany");
            this.groupBoxOneToMany.Name = "groupBoxOneToMany";
            this.groupBoxOneToMany.TabStop = false;
            // 
            // pictureBoxOneToMany
            // 
            resources.ApplyResources(this.pictureBoxOneToMany, "pictureBoxOneToMany");
            this.pictureBoxOneToMany.InitialImage = null;
            this.pictureBoxOneToMany.Name = "pictureBoxOneToMany";
            this.pictureBoxOneToMany.TabStop = false;
            // 
            // pictureBoxOneToOne
            // 
            resources.ApplyResources(this.pictureBoxOneToOne, "pictureBoxOneToOne");
            this.pictureBoxOneToOne.InitialImage = null;
            this.pictureBoxOneToOne.Name = "pictureBoxOneToOne";
            this.pictureBoxOneToOne.TabStop = false;
            // 
            // labelOneToMany
            // 
            this.labelOneToMany.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.labelOneToMany, "labelOneToMany");
            this.labelOneToMany.Name = "labelOneToMany";
            // 
            // labelOneToOne
            // 
            this.labelOneToOne.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.labelOneToOne, "labelOneToOne");
            this.labelOneToOne.Name = "labelOneToOne";
            // 
            // radioButtonOneToMany
            // 
            resources.ApplyResources(this.radioButtonOneToMany, "radioButtonOneToMany");
            this.radioButtonOneToMany.ForeColor = System.Drawing.SystemColors.ControlText;
            this.radioButtonOneToMany.Name = "radioButtonOneToMany";
            this.radioButtonOneToMany.TabStop = true;
            this.radioButtonOneToMany.UseVisualStyleBackColor = true;
            // 
            // radioButtonOneToOne
            // 
            resources.ApplyResources(this.radioButtonOneToOne, "radioButtonOneToOne");
            this.radioButtonOneToOne.Checked = true;
            this.radioButtonOneToOne.ForeColor = System.Drawing.SystemColors.ControlText;
            this.radioButtonOneToOne.Name = "radioButtonOneToOne";
            this.radioButtonOneToOne.TabStop = true;
            this.radioButtonOneToOne.UseVisualStyleBackColor = true;
            this.radioButtonOneToOne.CheckedChanged += new System.EventHandler(this.radioButtonOneToOne_CheckedChanged);
            // 
            // groupTypeOfJoin
            // 
            this.groupTypeOfJoin.Controls.Add(this.pictureBoxInnerJoin);
            this.groupTypeOfJoin.Controls.Add(this.pictureBoxLeftOuterJoin);
            this.groupTypeOfJoin.Controls.Add(this.labelInnerJoin);
            this.groupTypeOfJoin.Controls.Add(this.labelOuterJoin);
            this.groupTypeOfJoin.Controls.Add(this.radioButtonInnerJoin);
            this.groupTypeOfJoin.Controls.Add(this.radioButtonLeftOuterJoin);
            resources.ApplyResources(this.groupTypeOfJoin, "groupTypeOfJoin");
            this.groupTypeOfJoin.Name = "groupTypeOfJoin";
            this.groupTypeOfJoin.TabStop = false;
            // 
            // pictureBoxInnerJoin
            // 
            resources.ApplyResources(this.pictureBoxInnerJoin, "pictureBoxInnerJoin");
            this.pictureBoxInnerJoin.Name = "pictureBoxInnerJoin";
            this.pictureBoxInnerJoin.TabStop = false;
            // 
            // pictureBoxLeftOuterJoin
            // 
            resources.ApplyResources(this.pictureBoxLeftOuterJoin, "pictureBoxLeftOuterJoin");
            this.pictureBoxLeftOuterJoin.InitialImage = null;
            this.pictureBoxLeftOuterJoin.Name = "pictureBoxLeftOuterJoin";
            this.pictureBoxLeftOuterJoin.TabStop = false;
            // 
            // labelInnerJoin
            // 
            this.labelInnerJoin.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.labelInnerJoin, "labelInnerJoin");
            this.labelInnerJoin.Name = "labelInnerJoin";
            // 
            // labelOuterJoin
            // 
            this.labelOuterJoin.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.labelOuterJoin, "labelOuterJoin");
            this.labelOuterJoin.Name = "labelOuterJoin";
            // 
            // radioButtonInnerJoin
            // 
            resources.ApplyResources(this.radioButtonInnerJoin, "radioButtonInnerJoin");
            this.radioButtonInnerJoin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.radioButtonInnerJoin.Name = "radioButtonInnerJoin";
            this.radioButtonInnerJoin.UseVisualStyleBackColor = true;
            // 
            // radioButtonLeftOuterJoin
            // 
            resources.ApplyResources(this.radioButtonLeftOuterJoin, "radioButtonLeftOuterJoin");
            this.radioButtonLeftOuterJoin.Checked = true;
            this.radioButtonLeftOuterJoin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.radioButtonLeftOuterJoin.Name = "radioButtonLeftOuterJoin";
            this.radioButtonLeftOuterJoin.TabStop = true;
            this.radioButtonLeftOuterJoin.UseVisualStyleBackColor = true;
            this.radioButtonLeftOuterJoin.CheckedChanged += new System.EventHandler(this.radioButtonLeftOuterJoin_CheckedChanged);
            // 
            // panelColumnComboboxes
            // 
            resources.ApplyResources(this.panelColumnComboboxes, "panelColumnComboboxes");
            this.panelColumnComboboxes.Controls.Add(this.comboBoxGridJoinProperties);
            this.panelColumnComboboxes.Controls.Add(this.labelKeyProperties);
            this.panelColumnComboboxes.Name = "panelColumnComboboxes";
            // 
            // comboBoxGridJoinProperties
            // 
            resources.ApplyResources(this.comboBoxGridJoinProperties, "comboBoxGridJoinProperties");
            this.comboBoxGridJoinProperties.Name = "comboBoxGridJoinProperties";
            this.comboBoxGridJoinProperties.Load += new System.EventHandler(this.comboBoxGridJoinProperties_Load);
            this.comboBoxGridJoinProperties.Resize += new System.EventHandler(this.comboBoxGridJoinProperties_Resize);
            // 
            // labelKeyProperties
            // 
            resources.ApplyResources(this.labelKeyProperties, "labelKeyProperties");
            this.labelKeyProperties.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelKeyProperties.Name = "labelKeyProperties";
            // 
            // panelColumnHeaders
            // 
            this.panelColumnHeaders.Controls.Add(this.labelSecondaryColumn);
            this.panelColumnHeaders.Controls.Add(this.labelPrimaryColumn);
            resources.ApplyResources(this.panelColumnHeaders, "panelColumnHeaders");
            this.panelColumnHeaders.Name = "panelColumnHeaders";
            this.panelColumnHeaders.Resize += new System.EventHandler(this.panelColumnHeaders_Resize);
            // 
            // labelSecondaryColumn
            // 
            resources.ApplyResources(this.labelSecondaryColumn, "labelSecondaryColumn");
            this.labelSecondaryColumn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelSecondaryColumn.Name = "labelSecondaryColumn";
            // 
            // labelPrimaryColumn
            // 
            resources.ApplyResources(this.labelPrimaryColumn, "labelPrimaryColumn");
            this.labelPrimaryColumn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelPrimaryColumn.Name = "labelPrimaryColumn";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Name = "label1";
            // 
            // comboBoxSecondaryClass
            // 
            this.comboBoxSecondaryClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSecondaryClass.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSecondaryClass, "comboBoxSecondaryClass");
            this.comboBoxSecondaryClass.Name = "comboBoxSecondaryClass";
            this.comboBoxSecondaryClass.Sorted = true;
            this.comboBoxSecondaryClass.SelectedIndexChanged += new System.EventHandler(this.comboBoxSecondaryClass_SelectedIndexChanged);
            // 
            // labelSecondaryClass
            // 
            resources.ApplyResources(this.labelSecondaryClass, "labelSecondaryClass");
            this.labelSecondaryClass.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelSecondaryClass.Name = "labelSecondaryClass";
            // 
            // buttonSelectSource
            // 
            resources.ApplyResources(this.buttonSelectSource, "buttonSelectSource");
            this.buttonSelectSource.Name = "buttonSelectSource";
            this.buttonSelectSource.UseVisualStyleBackColor = true;
            this.buttonSelectSource.Click += new System.EventHandler(this.buttonSelectSource_Click);
            // 
            // textBoxDataSource
            // 
            this.textBoxDataSource.AllowDrop = true;
            resources.ApplyResources(this.textBoxDataSource, "textBoxDataSource");
            this.textBoxDataSource.Name = "textBoxDataSource";
            this.textBoxDataSource.ReadOnly = true;
            this.textBoxDataSource.DragOver += new System.Windows.Forms.DragEventHandler(this.textBoxDataSource_DragOver);
            this.textBoxDataSource.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBoxDataSource_DragDrop);
            // 
            // labelSecondarySource
            // 
            resources.ApplyResources(this.labelSecondarySource, "labelSecondarySource");
            this.labelSecondarySource.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelSecondarySource.Name = "labelSecondarySource";
            // 
            // labelResultOfJoin
            // 
            this.labelResultOfJoin.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.labelResultOfJoin, "labelResultOfJoin");
            this.labelResultOfJoin.Name = "labelResultOfJoin";
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxRelate);
            this.Name = "RelateProperties";
            this.Resize += new System.EventHandler(this.RelateProperties_Resize);
            this.groupBoxRelate.ResumeLayout(false);
            this.groupBoxRelate.PerformLayout();
            this.groupBoxOneToMany.ResumeLayout(false);
            this.groupBoxOneToMany.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOneToMany)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOneToOne)).EndInit();
            this.groupTypeOfJoin.ResumeLayout(false);
            this.groupTypeOfJoin.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInnerJoin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLeftOuterJoin)).EndInit();
            this.panelColumnComboboxes.ResumeLayout(false);
            this.panelColumnComboboxes.PerformLayout();
            this.panelColumnHeaders.ResumeLayout(false);
            this.panelColumnHeaders.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxRelate;
        private System.Windows.Forms.Label labelSecondarySource;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxSecondaryClass;
        private System.Windows.Forms.Label labelSecondaryClass;
        private System.Windows.Forms.Button buttonSelectSource;
        private System.Windows.Forms.TextBox textBoxDataSource;
        private System.Windows.Forms.Label labelResultOfJoin;
        private System.Windows.Forms.TextBox textBoxName;
        private ComboBoxGrid comboBoxGridJoinProperties;
        private System.Windows.Forms.Panel panelColumnHeaders;
        private System.Windows.Forms.Label labelSecondaryColumn;
        private System.Windows.Forms.Label labelPrimaryColumn;
        private System.Windows.Forms.Label labelKeyProperties;
        private System.Windows.Forms.Panel panelColumnComboboxes;
        private System.Windows.Forms.GroupBox groupTypeOfJoin;
        private System.Windows.Forms.RadioButton radioButtonInnerJoin;
        private System.Windows.Forms.RadioButton radioButtonLeftOuterJoin;
        private System.Windows.Forms.Label labelOuterJoin;
        private System.Windows.Forms.Label labelInnerJoin;
        private System.Windows.Forms.PictureBox pictureBoxLeftOuterJoin;
        private System.Windows.Forms.PictureBox pictureBoxInnerJoin;
        private System.Windows.Forms.GroupBox groupBoxOneToMany;
        private System.Windows.Forms.RadioButton radioButtonOneToMany;
        private System.Windows.Forms.RadioButton radioButtonOneToOne;
        private System.Windows.Forms.Label labelOneToOne;
        private System.Windows.Forms.Label labelOneToMany;
        private System.Windows.Forms.PictureBox pictureBoxOneToMany;
        private System.Windows.Forms.PictureBox pictureBoxOneToOne;
        private System.Windows.Forms.Label labelPrimaryTable;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.TextBox textBoxPrimaryTable;
    }
}
