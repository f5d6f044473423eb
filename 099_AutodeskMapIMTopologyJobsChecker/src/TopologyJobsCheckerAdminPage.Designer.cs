namespace Autodesk.Map.IM.TopologyJobsChecker
{
	partial class TopologyJobsCheckerAdminPage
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TopologyJobsCheckerAdminPage));
			this.lblDoFollowing = new System.Windows.Forms.Label();
			this.btnReset = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.cbDisableAll = new System.Windows.Forms.CheckBox();
			this.panelSettings = new System.Windows.Forms.Panel();
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.ColumnTopology = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnAllowTransitionWithErrors = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.panelComboboxes = new System.Windows.Forms.Panel();
			this.cbAllowTransition = new System.Windows.Forms.CheckBox();
			this.btnHelp = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.btnPassword = new System.Windows.Forms.Button();
			this.lineLabel1 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			this.panelSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.panelComboboxes.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblDoFollowing
			// 
			resources.ApplyResources(this.lblDoFollowing, "lblDoFollowing");
			this.lblDoFollowing.Name = "lblDoFollowing";
			// 
			// btnReset
			// 
			resources.ApplyResources(this.btnReset, "btnReset");
			this.btnReset.Name = "btnReset";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// btnSave
			// 
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.Name = "btnSave";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// cbDisableAll
			// 
			resources.ApplyResources(this.cbDisableAll, "cbDisableAll");
			this.cbDisableAll.Name = "cbDisableAll";
			this.cbDisableAll.UseVisualStyleBackColor = true;
			this.cbDisableAll.CheckedChanged += new System.EventHandler(this.cbDisableAll_CheckedChanged);
			// 
			// panelSettings
			// 
			resources.ApplyResources(this.panelSettings, "panelSettings");
			this.panelSettings.Controls.Add(this.dataGridView1);
			this.panelSettings.Controls.Add(this.panelComboboxes);
			this.panelSettings.Name = "panelSettings";
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.AllowUserToResizeRows = false;
			this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnTopology,
            this.ColumnAllowTransitionWithErrors});
			resources.ApplyResources(this.dataGridView1, "dataGridView1");
			this.dataGridView1.MultiSelect = false;
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
			this.dataGridView1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dataGridView1_Scroll);
			this.dataGridView1.RowHeadersWidthChanged += new System.EventHandler(this.dataGridView1_RowHeadersWidthChanged);
			this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
			this.dataGridView1.Resize += new System.EventHandler(this.dataGridView1_Resize);
			this.dataGridView1.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView1_ColumnWidthChanged);
			// 
			// ColumnTopology
			// 
			this.ColumnTopology.DataPropertyName = "TopologyCaption";
			this.ColumnTopology.DividerWidth = 3;
			this.ColumnTopology.Frozen = true;
			resources.ApplyResources(this.ColumnTopology, "ColumnTopology");
			this.ColumnTopology.Name = "ColumnTopology";
			this.ColumnTopology.ReadOnly = true;
			// 
			// ColumnAllowTransitionWithErrors
			// 
			this.ColumnAllowTransitionWithErrors.DataPropertyName = "AllowTransitionWithErrors";
			resources.ApplyResources(this.ColumnAllowTransitionWithErrors, "ColumnAllowTransitionWithErrors");
			this.ColumnAllowTransitionWithErrors.Name = "ColumnAllowTransitionWithErrors";
			this.ColumnAllowTransitionWithErrors.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// panelComboboxes
			// 
			this.panelComboboxes.Controls.Add(this.cbAllowTransition);
			resources.ApplyResources(this.panelComboboxes, "panelComboboxes");
			this.panelComboboxes.Name = "panelComboboxes";
			// 
			// cbAllowTransition
			// 
			resources.ApplyResources(this.cbAllowTransition, "cbAllowTransition");
			this.cbAllowTransition.Name = "cbAllowTransition";
			this.cbAllowTransition.Tag = "";
			this.toolTip1.SetToolTip(this.cbAllowTransition, resources.GetString("cbAllowTransition.ToolTip"));
			this.cbAllowTransition.UseVisualStyleBackColor = true;
			this.cbAllowTransition.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// btnPassword
			// 
			resources.ApplyResources(this.btnPassword, "btnPassword");
			this.btnPassword.Name = "btnPassword";
			this.toolTip1.SetToolTip(this.btnPassword, resources.GetString("btnPassword.ToolTip"));
			this.btnPassword.UseVisualStyleBackColor = true;
			this.btnPassword.Click += new System.EventHandler(this.btnPassword_Click);
			// 
			// lineLabel1
			// 
			resources.ApplyResources(this.lineLabel1, "lineLabel1");
			this.lineLabel1.LineColor = System.Drawing.SystemColors.ControlLight;
			this.lineLabel1.LineWidth = 1F;
			this.lineLabel1.Name = "lineLabel1";
			this.lineLabel1.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			this.lineLabel1.TextColor = System.Drawing.SystemColors.ControlText;
			// 
			// TopologyJobsCheckerAdminPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.btnPassword);
			this.Controls.Add(this.lineLabel1);
			this.Controls.Add(this.btnReset);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.panelSettings);
			this.Controls.Add(this.cbDisableAll);
			this.Controls.Add(this.lblDoFollowing);
			this.Controls.Add(this.btnHelp);
			this.Name = "TopologyJobsCheckerAdminPage";
			this.Load += new System.EventHandler(this.TopologyJobsCheckerAdminPage_Load);
			this.Disposed += new System.EventHandler(this.TopologyJobsCheckerAdminPage_Disposed);
			this.panelSettings.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.panelComboboxes.ResumeLayout(false);
			this.panelComboboxes.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		
		private System.Windows.Forms.Label lblDoFollowing;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.DataGridView dataGridView1;
		private System.Windows.Forms.CheckBox cbAllowTransition;
		private System.Windows.Forms.Panel panelSettings;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.CheckBox cbDisableAll;
		private System.Windows.Forms.Panel panelComboboxes;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnTopology;
		private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnAllowTransitionWithErrors;
		private Autodesk.Map.IM.Forms.UserControls.LineLabel lineLabel1;
		private System.Windows.Forms.Button btnPassword;
	}
}
