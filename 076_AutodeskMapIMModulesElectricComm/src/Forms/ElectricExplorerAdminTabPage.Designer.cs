namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
  partial class ElectricExplorerAdminTabPage
  {
    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ElectricExplorerAdminTabPage ) );
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.lstAvailableProfiles = new System.Windows.Forms.ListView();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.lblAvailableProfiles = new System.Windows.Forms.Label();
      this.lstAvailableContainers = new System.Windows.Forms.ListView();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.lblAvailbleContainers = new System.Windows.Forms.Label();
      this.splitContainer2 = new System.Windows.Forms.SplitContainer();
      this.grpProfiles = new System.Windows.Forms.GroupBox();
      this.pnlProfilesButtons = new System.Windows.Forms.FlowLayoutPanel();
      this.btnNew = new System.Windows.Forms.Button();
      this.btnDelete = new System.Windows.Forms.Button();
      this.grpAssignProfileToUserGroup = new System.Windows.Forms.GroupBox();
      this.lstAssignedProfiles = new System.Windows.Forms.ListView();
      this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
      this.label1 = new System.Windows.Forms.Label();
      this.cmbUserGroup = new System.Windows.Forms.ComboBox();
      this.lblUserGroup = new System.Windows.Forms.Label();
      ( ( System.ComponentModel.ISupportInitialize )( this.splitContainer1 ) ).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      ( ( System.ComponentModel.ISupportInitialize )( this.splitContainer2 ) ).BeginInit();
      this.splitContainer2.Panel1.SuspendLayout();
      this.splitContainer2.Panel2.SuspendLayout();
      this.splitContainer2.SuspendLayout();
      this.grpProfiles.SuspendLayout();
      this.pnlProfilesButtons.SuspendLayout();
      this.grpAssignProfileToUserGroup.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      resources.ApplyResources( this.splitContainer1, "splitContainer1" );
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add( this.lstAvailableProfiles );
      this.splitContainer1.Panel1.Controls.Add( this.lblAvailableProfiles );
      resources.ApplyResources( this.splitContainer1.Panel1, "splitContainer1.Panel1" );
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add( this.lstAvailableContainers );
      this.splitContainer1.Panel2.Controls.Add( this.lblAvailbleContainers );
      resources.ApplyResources( this.splitContainer1.Panel2, "splitContainer1.Panel2" );
      this.splitContainer1.TabStop = false;
      // 
      // lstAvailableProfiles
      // 
      this.lstAvailableProfiles.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1} );
      resources.ApplyResources( this.lstAvailableProfiles, "lstAvailableProfiles" );
      this.lstAvailableProfiles.FullRowSelect = true;
      this.lstAvailableProfiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.lstAvailableProfiles.HideSelection = false;
      this.lstAvailableProfiles.LabelEdit = true;
      this.lstAvailableProfiles.MultiSelect = false;
      this.lstAvailableProfiles.Name = "lstAvailableProfiles";
      this.lstAvailableProfiles.ShowGroups = false;
      this.lstAvailableProfiles.Sorting = System.Windows.Forms.SortOrder.Ascending;
      this.lstAvailableProfiles.UseCompatibleStateImageBehavior = false;
      this.lstAvailableProfiles.View = System.Windows.Forms.View.Details;
      this.lstAvailableProfiles.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler( this.lstAvailableProfiles_AfterLabelEdit );
      this.lstAvailableProfiles.SelectedIndexChanged += new System.EventHandler( this.lstAvailableProfiles_SelectedIndexChanged );
      this.lstAvailableProfiles.KeyUp += new System.Windows.Forms.KeyEventHandler( this.lstAvailableProfiles_KeyUp );
      this.lstAvailableProfiles.Resize += new System.EventHandler( this.lst_Resize );
      // 
      // lblAvailableProfiles
      // 
      resources.ApplyResources( this.lblAvailableProfiles, "lblAvailableProfiles" );
      this.lblAvailableProfiles.Name = "lblAvailableProfiles";
      // 
      // lstAvailableContainers
      // 
      this.lstAvailableContainers.CheckBoxes = true;
      this.lstAvailableContainers.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2} );
      resources.ApplyResources( this.lstAvailableContainers, "lstAvailableContainers" );
      this.lstAvailableContainers.FullRowSelect = true;
      this.lstAvailableContainers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.lstAvailableContainers.HideSelection = false;
      this.lstAvailableContainers.MultiSelect = false;
      this.lstAvailableContainers.Name = "lstAvailableContainers";
      this.lstAvailableContainers.ShowGroups = false;
      this.lstAvailableContainers.Sorting = System.Windows.Forms.SortOrder.Ascending;
      this.lstAvailableContainers.UseCompatibleStateImageBehavior = false;
      this.lstAvailableContainers.View = System.Windows.Forms.View.Details;
      this.lstAvailableContainers.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler( this.lstAvailableContainers_ItemChecked );
      this.lstAvailableContainers.Resize += new System.EventHandler( this.lst_Resize );
      // 
      // lblAvailbleContainers
      // 
      resources.ApplyResources( this.lblAvailbleContainers, "lblAvailbleContainers" );
      this.lblAvailbleContainers.Name = "lblAvailbleContainers";
      // 
      // splitContainer2
      // 
      resources.ApplyResources( this.splitContainer2, "splitContainer2" );
      this.splitContainer2.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
      this.splitContainer2.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.splitContainer2.Name = "splitContainer2";
      // 
      // splitContainer2.Panel1
      // 
      this.splitContainer2.Panel1.Controls.Add( this.grpProfiles );
      resources.ApplyResources( this.splitContainer2.Panel1, "splitContainer2.Panel1" );
      // 
      // splitContainer2.Panel2
      // 
      this.splitContainer2.Panel2.Controls.Add( this.grpAssignProfileToUserGroup );
      resources.ApplyResources( this.splitContainer2.Panel2, "splitContainer2.Panel2" );
      this.splitContainer2.TabStop = false;
      // 
      // grpProfiles
      // 
      this.grpProfiles.Controls.Add( this.splitContainer1 );
      this.grpProfiles.Controls.Add( this.pnlProfilesButtons );
      resources.ApplyResources( this.grpProfiles, "grpProfiles" );
      this.grpProfiles.Name = "grpProfiles";
      this.grpProfiles.TabStop = false;
      // 
      // pnlProfilesButtons
      // 
      resources.ApplyResources( this.pnlProfilesButtons, "pnlProfilesButtons" );
      this.pnlProfilesButtons.Controls.Add( this.btnNew );
      this.pnlProfilesButtons.Controls.Add( this.btnDelete );
      this.pnlProfilesButtons.Name = "pnlProfilesButtons";
      // 
      // btnNew
      // 
      resources.ApplyResources( this.btnNew, "btnNew" );
      this.btnNew.Name = "btnNew";
      this.btnNew.UseVisualStyleBackColor = true;
      this.btnNew.Click += new System.EventHandler( this.btnNew_Click );
      // 
      // btnDelete
      // 
      resources.ApplyResources( this.btnDelete, "btnDelete" );
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.UseVisualStyleBackColor = true;
      this.btnDelete.Click += new System.EventHandler( this.btnDelete_Click );
      // 
      // grpAssignProfileToUserGroup
      // 
      this.grpAssignProfileToUserGroup.Controls.Add( this.lstAssignedProfiles );
      this.grpAssignProfileToUserGroup.Controls.Add( this.label1 );
      this.grpAssignProfileToUserGroup.Controls.Add( this.cmbUserGroup );
      this.grpAssignProfileToUserGroup.Controls.Add( this.lblUserGroup );
      resources.ApplyResources( this.grpAssignProfileToUserGroup, "grpAssignProfileToUserGroup" );
      this.grpAssignProfileToUserGroup.Name = "grpAssignProfileToUserGroup";
      this.grpAssignProfileToUserGroup.TabStop = false;
      // 
      // lstAssignedProfiles
      // 
      this.lstAssignedProfiles.CheckBoxes = true;
      this.lstAssignedProfiles.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3} );
      resources.ApplyResources( this.lstAssignedProfiles, "lstAssignedProfiles" );
      this.lstAssignedProfiles.FullRowSelect = true;
      this.lstAssignedProfiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.lstAssignedProfiles.HideSelection = false;
      this.lstAssignedProfiles.MultiSelect = false;
      this.lstAssignedProfiles.Name = "lstAssignedProfiles";
      this.lstAssignedProfiles.ShowGroups = false;
      this.lstAssignedProfiles.Sorting = System.Windows.Forms.SortOrder.Ascending;
      this.lstAssignedProfiles.UseCompatibleStateImageBehavior = false;
      this.lstAssignedProfiles.View = System.Windows.Forms.View.Details;
      this.lstAssignedProfiles.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler( this.lstAssignedProfiles_ItemChecked );
      this.lstAssignedProfiles.SizeChanged += new System.EventHandler( this.lst_Resize );
      // 
      // label1
      // 
      resources.ApplyResources( this.label1, "label1" );
      this.label1.Name = "label1";
      // 
      // cmbUserGroup
      // 
      resources.ApplyResources( this.cmbUserGroup, "cmbUserGroup" );
      this.cmbUserGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbUserGroup.FormattingEnabled = true;
      this.cmbUserGroup.Name = "cmbUserGroup";
      this.cmbUserGroup.SelectedIndexChanged += new System.EventHandler( this.cmbUserGroup_SelectedIndexChanged );
      // 
      // lblUserGroup
      // 
      resources.ApplyResources( this.lblUserGroup, "lblUserGroup" );
      this.lblUserGroup.Name = "lblUserGroup";
      // 
      // ElectricExplorerAdminTabPage
      // 
      this.Controls.Add( this.splitContainer2 );
      resources.ApplyResources( this, "$this" );
      this.splitContainer1.Panel1.ResumeLayout( false );
      this.splitContainer1.Panel1.PerformLayout();
      this.splitContainer1.Panel2.ResumeLayout( false );
      this.splitContainer1.Panel2.PerformLayout();
      ( ( System.ComponentModel.ISupportInitialize )( this.splitContainer1 ) ).EndInit();
      this.splitContainer1.ResumeLayout( false );
      this.splitContainer2.Panel1.ResumeLayout( false );
      this.splitContainer2.Panel2.ResumeLayout( false );
      ( ( System.ComponentModel.ISupportInitialize )( this.splitContainer2 ) ).EndInit();
      this.splitContainer2.ResumeLayout( false );
      this.grpProfiles.ResumeLayout( false );
      this.grpProfiles.PerformLayout();
      this.pnlProfilesButtons.ResumeLayout( false );
      this.pnlProfilesButtons.PerformLayout();
      this.grpAssignProfileToUserGroup.ResumeLayout( false );
      this.grpAssignProfileToUserGroup.PerformLayout();
      this.ResumeLayout( false );

    }

    #endregion

    private System.Windows.Forms.ComboBox cmbUserGroup;
    private System.Windows.Forms.Label lblUserGroup;
    private System.Windows.Forms.Button btnNew;
    private System.Windows.Forms.Button btnDelete;
    private System.Windows.Forms.GroupBox grpProfiles;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.ListView lstAvailableProfiles;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.Label lblAvailableProfiles;
    private System.Windows.Forms.Label lblAvailbleContainers;
    private System.Windows.Forms.ListView lstAvailableContainers;
    private System.Windows.Forms.ColumnHeader columnHeader2;
    private System.Windows.Forms.SplitContainer splitContainer2;
    private System.Windows.Forms.GroupBox grpAssignProfileToUserGroup;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ListView lstAssignedProfiles;
    private System.Windows.Forms.ColumnHeader columnHeader3;
    private System.Windows.Forms.FlowLayoutPanel pnlProfilesButtons;
  }
}
