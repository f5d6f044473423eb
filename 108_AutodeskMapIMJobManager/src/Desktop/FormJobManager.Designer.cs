namespace Autodesk.Map.IM.JobManager.Desktop
{
  partial class FormJobManager
  {
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.toolStripMiCreateJob = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMiSelectJob = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMiEditJob = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMiLeaseJob = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMiDeleteJob = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMiSelectPerimeter = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMiDeleteAllModifications = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMiDeleteSomeModifications = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMiChangeState = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMiChangeStatePerTopic = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMiSortByState = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMiSortByDate = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMiHistoricalView = new System.Windows.Forms.ToolStripMenuItem();
      this.btnHelp = new System.Windows.Forms.Button();
      this.btnClose = new System.Windows.Forms.Button();
      this.treeView = new Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView();
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.toolStripBtnSelectJob = new System.Windows.Forms.ToolStripButton();
      this.toolStripBtnCreateJob = new System.Windows.Forms.ToolStripButton();
      this.toolStripBtnEditJob = new System.Windows.Forms.ToolStripButton();
      this.toolStripBtnSelectPerimeter = new System.Windows.Forms.ToolStripButton();
      this.toolStripBtnChangeState = new System.Windows.Forms.ToolStripButton();
      this.toolStripBtnDeleteModifications = new System.Windows.Forms.ToolStripButton();
      this.toolStripBtnDeleteJob = new System.Windows.Forms.ToolStripButton();
      this.menuStrip = new System.Windows.Forms.MenuStrip();
      System.Windows.Forms.ToolStripMenuItem job = new System.Windows.Forms.ToolStripMenuItem();
      System.Windows.Forms.ToolStripMenuItem state = new System.Windows.Forms.ToolStripMenuItem();
      System.Windows.Forms.ToolStripMenuItem view = new System.Windows.Forms.ToolStripMenuItem();
      System.Windows.Forms.ToolStripMenuItem data = new System.Windows.Forms.ToolStripMenuItem();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormJobManager));
      this.toolStrip.SuspendLayout();
      this.menuStrip.SuspendLayout();
      this.SuspendLayout();
      job.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMiCreateJob,
            this.toolStripMiSelectJob,
            this.toolStripMiEditJob,
            this.toolStripMiLeaseJob,
            this.toolStripMiDeleteJob,
            this.toolStripMiSelectPerimeter,
            this.toolStripMiDeleteAllModifications,
            this.toolStripMiDeleteSomeModifications});
      job.Name = "toolStripMiJob";
      resources.ApplyResources(job, "toolStripMiJob");
      job.Tag = "";

      state.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMiChangeState,
            this.toolStripMiChangeStatePerTopic});
      state.Name = "toolStripMiState";
      resources.ApplyResources(state, "toolStripMiState");
      state.Tag = "";

      view.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMiSortByState,
            this.toolStripMiSortByDate});
      view.Name = "toolStripMiView";
      resources.ApplyResources(view, "toolStripMiView");
      view.Tag = "";

      data.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMiHistoricalView});
      data.Name = "toolStripMiData";
      resources.ApplyResources(data, "toolStripMiData");

      this.toolStripMiCreateJob.Name = "toolStripMiCreateJob";
      resources.ApplyResources(this.toolStripMiCreateJob, "toolStripMiCreateJob");
      this.toolStripMiCreateJob.Click += new System.EventHandler(this.tsMiCreateJob_Click);

      this.toolStripMiSelectJob.Name = "toolStripMiSelectJob";
      resources.ApplyResources(this.toolStripMiSelectJob, "toolStripMiSelectJob");
      this.toolStripMiSelectJob.Click += new System.EventHandler(this.tsMiSelectJob_Click);

      this.toolStripMiEditJob.Name = "toolStripMiEditJob";
      resources.ApplyResources(this.toolStripMiEditJob, "toolStripMiEditJob");
      this.toolStripMiEditJob.Click += new System.EventHandler(this.tsMiEditJob_Click);

      this.toolStripMiLeaseJob.Name = "toolStripMiLeaseJob";
      resources.ApplyResources(this.toolStripMiLeaseJob, "toolStripMiLeaseJob");
      this.toolStripMiLeaseJob.Click += new System.EventHandler(this.tsMiLeaseJob_Click);

      this.toolStripMiDeleteJob.Name = "toolStripMiDeleteJob";
      resources.ApplyResources(this.toolStripMiDeleteJob, "toolStripMiDeleteJob");
      this.toolStripMiDeleteJob.Click += new System.EventHandler(this.tsMiDelete_Click);

      this.toolStripMiSelectPerimeter.Name = "toolStripMiSelectPerimeter";
      resources.ApplyResources(this.toolStripMiSelectPerimeter, "toolStripMiSelectPerimeter");
      this.toolStripMiSelectPerimeter.Click += new System.EventHandler(this.tsMiSelectPerimeter_Click);

      this.toolStripMiDeleteAllModifications.Name = "toolStripMiDeleteAllModifications";
      resources.ApplyResources(this.toolStripMiDeleteAllModifications, "toolStripMiDeleteAllModifications");
      this.toolStripMiDeleteAllModifications.Click += new System.EventHandler(this.tsMiDeleteAllModifications_Click);

      this.toolStripMiDeleteSomeModifications.Name = "toolStripMiDeleteSomeModifications";
      resources.ApplyResources(this.toolStripMiDeleteSomeModifications, "toolStripMiDeleteSomeModifications");
      this.toolStripMiDeleteSomeModifications.Click += new System.EventHandler(this.tsMiDeleteSomeModifications_Click);

      this.toolStripMiChangeState.Name = "toolStripMiChangeState";
      resources.ApplyResources(this.toolStripMiChangeState, "toolStripMiChangeState");
      this.toolStripMiChangeState.Click += new System.EventHandler(this.tsMiChangeState_Click);

      this.toolStripMiChangeStatePerTopic.Name = "toolStripMiChangeStatePerTopic";
      resources.ApplyResources(this.toolStripMiChangeStatePerTopic, "toolStripMiChangeStatePerTopic");
      this.toolStripMiChangeStatePerTopic.Click += new System.EventHandler(this.tsMiChangeStatePerTopic_Click);

      this.toolStripMiSortByState.Name = "toolStripMiSortByState";
      resources.ApplyResources(this.toolStripMiSortByState, "toolStripMiSortByState");
      this.toolStripMiSortByState.Click += new System.EventHandler(this.tsMiSortByState_Click);

      this.toolStripMiSortByDate.Name = "toolStripMiSortByDate";
      resources.ApplyResources(this.toolStripMiSortByDate, "toolStripMiSortByDate");
      this.toolStripMiSortByDate.Click += new System.EventHandler(this.tsMiSortByDate_Click);

      this.toolStripMiHistoricalView.Name = "toolStripMiHistoricalView";
      resources.ApplyResources(this.toolStripMiHistoricalView, "toolStripMiHistoricalView");
      this.toolStripMiHistoricalView.Click += new System.EventHandler(this.tsMiHistoricalView_Click);

      resources.ApplyResources(this.btnHelp, "btnHelp");
      this.btnHelp.Name = "btnHelp";
      this.btnHelp.UseVisualStyleBackColor = true;
      this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
      // 
      // btnClose
      // 
      resources.ApplyResources(this.btnClose, "btnClose");
      this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnClose.Name = "btnClose";
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // treeView
      // 
      this.treeView.Application = null;
      this.treeView.CheckParentsChildren = true;
      this.treeView.Connection = null;
      this.treeView.Document = null;
      this.treeView.HideSelection = false;
      resources.ApplyResources(this.treeView, "treeView");
      this.treeView.Name = "treeView";
      this.treeView.ReloadMetaTablesBeforeRefresh = true;
      this.treeView.SelectedGroup = null;
      this.treeView.SelectedTreeItem = null;
      this.treeView.ShowDefaultContextMenu = false;
      this.treeView.ShowDefaultSearchMenu = true;
      this.treeView.ShowWhereClauses = false;
      this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
      this.treeView.ContextMenuPopUp += new Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView.ContextMenuEventHandler(this.treeView_ContextMenuPopUp);
      // 
      // toolStrip
      // 
      this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      resources.ApplyResources(this.toolStrip, "toolStrip");
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripBtnSelectJob,
            this.toolStripBtnCreateJob,
            this.toolStripBtnEditJob,
            this.toolStripBtnSelectPerimeter,
            this.toolStripBtnChangeState,
            this.toolStripBtnDeleteModifications,
            this.toolStripBtnDeleteJob});
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      // 
      // toolStripBtnSelectJob
      // 
      this.toolStripBtnSelectJob.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripBtnSelectJob, "toolStripBtnSelectJob");
      this.toolStripBtnSelectJob.Name = "toolStripBtnSelectJob";
      this.toolStripBtnSelectJob.Tag = "Select";
      this.toolStripBtnSelectJob.Click += new System.EventHandler(this.toolStripBtnSelectJob_Click);
      // 
      // toolStripBtnCreateJob
      // 
      this.toolStripBtnCreateJob.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripBtnCreateJob, "toolStripBtnCreateJob");
      this.toolStripBtnCreateJob.Name = "toolStripBtnCreateJob";
      this.toolStripBtnCreateJob.Tag = "Create";
      this.toolStripBtnCreateJob.Click += new System.EventHandler(this.toolStripBtnCreateJob_Click);
      // 
      // toolStripBtnEditJob
      // 
      this.toolStripBtnEditJob.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripBtnEditJob, "toolStripBtnEditJob");
      this.toolStripBtnEditJob.Name = "toolStripBtnEditJob";
      this.toolStripBtnEditJob.Tag = "Edit";
      this.toolStripBtnEditJob.Click += new System.EventHandler(this.toolStripBtnEditJob_Click);
      // 
      // toolStripBtnSelectPerimeter
      // 
      this.toolStripBtnSelectPerimeter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripBtnSelectPerimeter, "toolStripBtnSelectPerimeter");
      this.toolStripBtnSelectPerimeter.Name = "toolStripBtnSelectPerimeter";
      this.toolStripBtnSelectPerimeter.Tag = "Perimeter";
      this.toolStripBtnSelectPerimeter.Click += new System.EventHandler(this.toolStripBtnSelectPerimeter_Click);
      // 
      // toolStripBtnChangeState
      // 
      this.toolStripBtnChangeState.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripBtnChangeState, "toolStripBtnChangeState");
      this.toolStripBtnChangeState.Name = "toolStripBtnChangeState";
      this.toolStripBtnChangeState.Click += new System.EventHandler(this.toolStripBtnChangeState_Click);
      // 
      // toolStripBtnDeleteModifications
      // 
      this.toolStripBtnDeleteModifications.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripBtnDeleteModifications, "toolStripBtnDeleteModifications");
      this.toolStripBtnDeleteModifications.Name = "toolStripBtnDeleteModifications";
      this.toolStripBtnDeleteModifications.Click += new System.EventHandler(this.toolStripBtnDeleteModifications_Click);
      // 
      // toolStripBtnDeleteJob
      // 
      this.toolStripBtnDeleteJob.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripBtnDeleteJob, "toolStripBtnDeleteJob");
      this.toolStripBtnDeleteJob.Name = "toolStripBtnDeleteJob";
      this.toolStripBtnDeleteJob.Click += new System.EventHandler(this.toolStripBtnDeleteJob_Click);
      // 
      // menuStrip
      // 
      this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            job,
            state,
            view,
            data});
      resources.ApplyResources(this.menuStrip, "menuStrip");
      this.menuStrip.Name = "menuStrip";
      this.menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      // 
      // FormJobManager
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.toolStrip);
      this.Controls.Add(this.menuStrip);
      this.Controls.Add(this.treeView);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.btnHelp);
      this.KeyPreview = true;
      this.MainMenuStrip = this.menuStrip;
      this.Name = "FormJobManager";
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormJobManager_FormClosed);
      this.Load += new System.EventHandler(this.FormJobManager_Load);
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.menuStrip.ResumeLayout(false);
      this.menuStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
