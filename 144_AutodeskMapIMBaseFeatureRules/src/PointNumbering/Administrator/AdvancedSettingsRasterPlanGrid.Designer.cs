namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator 
{
    partial class AdvancedSettingsRasterPlanGrid
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DataGridViewCustom dataGridView;
        private System.Windows.Forms.Button buttonLoad;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnPrefix;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnEastingMinimum;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnNorthingMinimum;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnEastingMaximum;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnNorthingMaximum;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }        
            base.Dispose(disposing);
        }       
        
                
        
        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedSettingsRasterPlanGrid));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            this.buttonLoad = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.dataGridView = new DataGridViewCustom();
            this.ColumnPrefix = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnEastingMinimum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnNorthingMinimum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnEastingMaximum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnNorthingMaximum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            //
            //buttonLoad
            //
            resources.ApplyResources(this.buttonLoad, "buttonLoad");
            this.buttonLoad.Name = "buttonLoad";
            this.toolTip1.SetToolTip(this.buttonLoad, resources.GetString("buttonLoad.ToolTip"));
            this.buttonLoad.UseVisualStyleBackColor = true;
            this.buttonLoad.Click += buttonLoad_Click;
            //
            //dataGridView
            //
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.AllowUserToOrderColumns = true;
            this.dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnPrefix,
            this.ColumnEastingMinimum,
            this.ColumnNorthingMinimum,
            this.ColumnEastingMaximum,
            this.ColumnNorthingMaximum});
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.UserAddedRow += dataGridView_UserAddedRow;
            this.dataGridView.UserDeletedRow += dataGridView_UserDeletedRow;
            this.dataGridView.CellEndEdit += dataGridView_CellEndEdit;
            //
            //ColumnPrefix
            //
            this.ColumnPrefix.DataPropertyName = "Prefix";
            resources.ApplyResources(this.ColumnPrefix, "ColumnPrefix");
            this.ColumnPrefix.MaxInputLength = 15;
            this.ColumnPrefix.Name = "ColumnPrefix";
            //
            //ColumnEastingMinimum
            //
            this.ColumnEastingMinimum.DataPropertyName = "EastingMinimum";
            dataGridViewCellStyle9.Format = "N2";
            this.ColumnEastingMinimum.DefaultCellStyle = dataGridViewCellStyle9;
            resources.ApplyResources(this.ColumnEastingMinimum, "ColumnEastingMinimum");
            this.ColumnEastingMinimum.Name = "ColumnEastingMinimum";
            //
            //ColumnNorthingMinimum
            //
            this.ColumnNorthingMinimum.DataPropertyName = "NorthingMinimum";
            dataGridViewCellStyle10.Format = "N2";
            dataGridViewCellStyle10.NullValue = " ";
            this.ColumnNorthingMinimum.DefaultCellStyle = dataGridViewCellStyle10;
            resources.ApplyResources(this.ColumnNorthingMinimum, "ColumnNorthingMinimum");
            this.ColumnNorthingMinimum.Name = "ColumnNorthingMinimum";
            //
            //ColumnEastingMaximum
            //
            this.ColumnEastingMaximum.DataPropertyName = "EastingMaximum";
            dataGridViewCellStyle11.Format = "N2";
            this.ColumnEastingMaximum.DefaultCellStyle = dataGridViewCellStyle11;
            resources.ApplyResources(this.ColumnEastingMaximum, "ColumnEastingMaximum");
            this.ColumnEastingMaximum.Name = "ColumnEastingMaximum";
            //
            //ColumnNorthingMaximum
            //
            this.ColumnNorthingMaximum.DataPropertyName = "NorthingMaximum";
            dataGridViewCellStyle12.Format = "N2";
            this.ColumnNorthingMaximum.DefaultCellStyle = dataGridViewCellStyle12;
            resources.ApplyResources(this.ColumnNorthingMaximum, "ColumnNorthingMaximum");
            this.ColumnNorthingMaximum.Name = "ColumnNorthingMaximum";
            // 
            // AdvancedSettingsRasterPlanGrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.buttonLoad);
            this.Controls.Add(this.dataGridView);
            this.Name = "AdvancedSettingsRasterPlanGrid";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
