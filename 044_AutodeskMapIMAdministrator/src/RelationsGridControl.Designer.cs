using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// グリッド表示関係クラスデザイナーのコードをサポートします
    /// </summary>
    public partial class RelationsGridControl
    {
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView grdRelationSettings;
        private System.Windows.Forms.DataGridViewCheckBoxColumn grdColAvailable;
        private System.Windows.Forms.DataGridViewTextBoxColumn grdColFeatureClass;
        private System.Windows.Forms.DataGridViewComboBoxColumn grdColRelationType;
        private System.Windows.Forms.DataGridViewComboBoxColumn grdColRelationSplitRule;
        private System.Windows.Forms.DataGridViewComboBoxColumn grdColRelationMergeRule;
        private System.Windows.Forms.RadioButton rdbSelectDomain;
        private System.Windows.Forms.ComboBox cmbDomainTables;
        private System.Windows.Forms.RadioButton rdbSelectFeatureClasses;
        private System.Windows.Forms.Panel pnlFeatureClasses;
        private System.Windows.Forms.Panel pnlDomains;
        private System.Windows.Forms.RadioButton rdbNoneRelation;

        #endregion

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelationsGridControl));
            this.grdRelationSettings = new System.Windows.Forms.DataGridView();
            this.grdColAvailable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.grdColFeatureClass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grdColRelationType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.grdColRelationSplitRule = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.grdColRelationMergeRule = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.rdbSelectDomain = new System.Windows.Forms.RadioButton();
            this.cmbDomainTables = new System.Windows.Forms.ComboBox();
            this.rdbSelectFeatureClasses = new System.Windows.Forms.RadioButton();
            this.pnlFeatureClasses = new System.Windows.Forms.Panel();
            this.pnlDomains = new System.Windows.Forms.Panel();
            this.rdbNoneRelation = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.grdRelationSettings)).BeginInit();
            this.pnlFeatureClasses.SuspendLayout();
            this.pnlDomains.SuspendLayout();
            this.SuspendLayout();
            //
            // grdRelationSettings
            //
            this.grdRelationSettings.AllowUserToAddRows = false;
            this.grdRelationSettings.AllowUserToDeleteRows = false;
            this.grdRelationSettings.AllowUserToOrderColumns = true;
            this.grdRelationSettings.AllowUserToResizeRows = false;
            this.grdRelationSettings.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.grdRelationSettings.BackgroundColor = SystemColors.Window;
            this.grdRelationSettings.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grdRelationSettings.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.grdRelationSettings.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.grdRelationSettings.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = dataGridViewCellStyle1.BackColor;
            dataGridViewCellStyle1.SelectionForeColor = dataGridViewCellStyle1.ForeColor;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.grdRelationSettings.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grdRelationSettings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdRelationSettings.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.grdColAvailable, this.grdColFeatureClass, this.grdColRelationType, this.grdColRelationSplitRule, this.grdColRelationMergeRule });
            resources.ApplyResources(this.grdRelationSettings, "grdRelationSettings");
            this.grdRelationSettings.EnableHeadersVisualStyles = false;
            this.grdRelationSettings.GridColor = SystemColors.Window;
            this.grdRelationSettings.Name = "grdRelationSettings";
            this.grdRelationSettings.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.grdRelationSettings.RowHeadersVisible = false;
            this.grdRelationSettings.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.grdRelationSettings.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdRelationSettings.ShowCellErrors = false;
            this.grdRelationSettings.ShowCellToolTips = false;
            this.grdRelationSettings.ShowEditingIcon = false;
            this.grdRelationSettings.ShowRowErrors = false;
            this.grdRelationSettings.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdRelationSettings_CellValueChanged);
            this.grdRelationSettings.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grdRelationSettings_CellMouseUp);
            this.grdRelationSettings.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grdRelationSettings_ColumnHeaderMouseClick);
            this.grdRelationSettings.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grdRelationSettings_CellMouseDown);
            this.grdRelationSettings.CurrentCellDirtyStateChanged += new System.EventHandler(this.grdRelationSettings_CurrentCellDirtyStateChanged);
            //
            // grdColAvailable
            //
            this.grdColAvailable.DataPropertyName = "Enabled";
            this.grdColAvailable.FalseValue = "false";
            resources.ApplyResources(this.grdColAvailable, "grdColAvailable");
            this.grdColAvailable.Name = "grdColAvailable";
            this.grdColAvailable.Resizable = DataGridViewTriState.False;
            this.grdColAvailable.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.grdColAvailable.TrueValue = "true";
            //
            // grdColFeatureClass
            //
            this.grdColFeatureClass.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.grdColFeatureClass.DataPropertyName = "FeatureClassCaption";
            resources.ApplyResources(this.grdColFeatureClass, "grdColFeatureClass");
            this.grdColFeatureClass.Name = "grdColFeatureClass";
            this.grdColFeatureClass.ReadOnly = true;
            this.grdColFeatureClass.Resizable = DataGridViewTriState.False;
            this.grdColFeatureClass.SortMode = DataGridViewColumnSortMode.Programmatic;
            //
            // grdColRelationType
            //
            this.grdColRelationType.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.grdColRelationType.DataPropertyName = "RelationType";
            this.grdColRelationType.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            this.grdColRelationType.DisplayStyleForCurrentCellOnly = true;
            this.grdColRelationType.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(this.grdColRelationType, "grdColRelationType");
            this.grdColRelationType.Name = "grdColRelationType";
            this.grdColRelationType.Resizable = DataGridViewTriState.False;
            //
            // grdColRelationSplitRule
            //
            this.grdColRelationSplitRule.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.grdColRelationSplitRule.DataPropertyName = "RelationSplitMode";
            this.grdColRelationSplitRule.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            this.grdColRelationSplitRule.DisplayStyleForCurrentCellOnly = true;
            this.grdColRelationSplitRule.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(this.grdColRelationSplitRule, "grdColRelationSplitRule");
            this.grdColRelationSplitRule.Name = "grdColRelationSplitRule";
            this.grdColRelationSplitRule.Resizable = DataGridViewTriState.False;
            //
            // grdColRelationMergeRule
            //
            this.grdColRelationMergeRule.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.grdColRelationMergeRule.DataPropertyName = "RelationMergeMode";
            this.grdColRelationMergeRule.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            this.grdColRelationMergeRule.DisplayStyleForCurrentCellOnly = true;
            this.grdColRelationMergeRule.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(this.grdColRelationMergeRule, "grdColRelationMergeRule");
            this.grdColRelationMergeRule.Name = "grdColRelationMergeRule";
            this.grdColRelationMergeRule.Resizable = DataGridViewTriState.False;
            //
            // rdbSelectDomain
            //
            resources.ApplyResources(this.rdbSelectDomain, "rdbSelectDomain");
            this.rdbSelectDomain.Name = "rdbSelectDomain";
            this.rdbSelectDomain.TabStop = true;
            this.rdbSelectDomain.UseVisualStyleBackColor = true;
            this.rdbSelectDomain.CheckedChanged += new System.EventHandler(this.DomainOrFeatureClass);
            //
            // cmbDomainTables
            //
            resources.ApplyResources(this.cmbDomainTables, "cmbDomainTables");
            this.cmbDomainTables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDomainTables.FormattingEnabled = true;
            this.cmbDomainTables.Name = "cmbDomainTables";
            //
            // rdbSelectFeatureClasses
            //
            resources.ApplyResources(this.rdbSelectFeatureClasses, "rdbSelectFeatureClasses");
            this.rdbSelectFeatureClasses.Name = "rdbSelectFeatureClasses";
            this.rdbSelectFeatureClasses.TabStop = true;
            this.rdbSelectFeatureClasses.UseVisualStyleBackColor = true;
            this.rdbSelectFeatureClasses.CheckedChanged += new System.EventHandler(this.DomainOrFeatureClass);
            //
            // pnlFeatureClasses
            //
            this.pnlFeatureClasses.Controls.Add(this.grdRelationSettings);
            resources.ApplyResources(this.pnlFeatureClasses, "pnlFeatureClasses");
            this.pnlFeatureClasses.Name = "pnlFeatureClasses";
            //
            // pnlDomains
            //
            resources.ApplyResources(this.pnlDomains, "pnlDomains");
            this.pnlDomains.Controls.Add(this.cmbDomainTables);
            this.pnlDomains.Name = "pnlDomains";
            //
            // rdbNoneRelation
            //
            resources.ApplyResources(this.rdbNoneRelation, "rdbNoneRelation");
            this.rdbNoneRelation.Checked = true;
            this.rdbNoneRelation.Name = "rdbNoneRelation";
            this.rdbNoneRelation.TabStop = true;
            this.rdbNoneRelation.UseVisualStyleBackColor = true;
            //
            // RelationsGridControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pnlFeatureClasses);
            this.Controls.Add(this.rdbSelectFeatureClasses);
            this.Controls.Add(this.pnlDomains);
            this.Controls.Add(this.rdbSelectDomain);
            this.Controls.Add(this.rdbNoneRelation);
            this.Name = "RelationsGridControl";
            ((System.ComponentModel.ISupportInitialize)(this.grdRelationSettings)).EndInit();
            this.pnlFeatureClasses.ResumeLayout(false);
            this.pnlDomains.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
