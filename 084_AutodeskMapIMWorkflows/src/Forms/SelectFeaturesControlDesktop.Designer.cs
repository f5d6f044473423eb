namespace Autodesk.Map.IM.Workflows.Forms
{
	partial class SelectFeaturesControlDesktop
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectFeaturesControlDesktop));
			this.panelFeatureSpecificSelection = new Autodesk.Map.IM.Forms.UserControls.ExpandablePanel.ExpandablePanel();
			this.treeViewTopologyFeatureClasses = new System.Windows.Forms.TreeView();
			this.lblFeatureSelection = new System.Windows.Forms.Label();
			this.grpSelectFeatures = new System.Windows.Forms.GroupBox();
			this.pnlAddFromJob = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.btnAddFeaturesFromJob = new System.Windows.Forms.Button();
			this.pnlSelectFromTrace = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.btnSelectFromTrace = new System.Windows.Forms.Button();
			this.pnlSelectFromMap = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.btnSelectInMap = new System.Windows.Forms.Button();
			this.contextMenuFeatureClassesTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miGetFeaturesFromGenericForm = new System.Windows.Forms.ToolStripMenuItem();
			this.miGetAllOfFeatureClass = new System.Windows.Forms.ToolStripMenuItem();
			this.miOpenForm = new System.Windows.Forms.ToolStripMenuItem();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.panelFeatureSpecificSelection.PanelContent.SuspendLayout();
            this.panelFeatureSpecificSelection.PanelTitle.SuspendLayout();
            this.panelFeatureSpecificSelection.SuspendLayout();
			this.grpSelectFeatures.SuspendLayout();
			this.pnlAddFromJob.SuspendLayout();
			this.pnlSelectFromTrace.SuspendLayout();
			this.pnlSelectFromMap.SuspendLayout();
			this.contextMenuFeatureClassesTreeView.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelFeatureSpecificSelection
			// 
			resources.ApplyResources(this.panelFeatureSpecificSelection, "panelFeatureSpecificSelection");
			this.panelFeatureSpecificSelection.MinimumSize = new System.Drawing.Size(0, 0);
			this.panelFeatureSpecificSelection.Name = "panelFeatureSpecificSelection";
            this.panelFeatureSpecificSelection.PanelContent.Controls.Add(this.treeViewTopologyFeatureClasses);
            resources.ApplyResources(this.panelFeatureSpecificSelection.PanelContent, "panelFeatureSpecificSelection.PanelContent");
            this.panelFeatureSpecificSelection.PanelContent.Name = "PanelContent";
            resources.ApplyResources(this.panelFeatureSpecificSelection.PanelTitle, "panelFeatureSpecificSelection.PanelTitle");
            this.panelFeatureSpecificSelection.PanelTitle.Controls.Add(this.lblFeatureSelection);
            this.panelFeatureSpecificSelection.PanelTitle.Name = "PanelTitle";
			this.panelFeatureSpecificSelection.BeforeCollapse += new System.ComponentModel.CancelEventHandler(this.panelFeatureSpecificSelection_BeforeCollapse);
			this.panelFeatureSpecificSelection.BeforeExpand += new System.ComponentModel.CancelEventHandler(this.panelFeatureSpecificSelection_BeforeExpand);
			// 
			// treeViewTopologyFeatureClasses
			// 
			resources.ApplyResources(this.treeViewTopologyFeatureClasses, "treeViewTopologyFeatureClasses");
			this.treeViewTopologyFeatureClasses.Name = "treeViewTopologyFeatureClasses";
			this.treeViewTopologyFeatureClasses.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewTopologyFeatureClasses_MouseUp);
			// 
			// lblFeatureSelection
			// 
			resources.ApplyResources(this.lblFeatureSelection, "lblFeatureSelection");
			this.lblFeatureSelection.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblFeatureSelection.Name = "lblFeatureSelection";
			this.lblFeatureSelection.Click += new System.EventHandler(this.lblFeatureSelection_Click);
			// 
			// grpSelectFeatures
			// 
			resources.ApplyResources(this.grpSelectFeatures, "grpSelectFeatures");
			this.grpSelectFeatures.Controls.Add(this.panelFeatureSpecificSelection);
			this.grpSelectFeatures.Controls.Add(this.pnlAddFromJob);
			this.grpSelectFeatures.Controls.Add(this.pnlSelectFromTrace);
			this.grpSelectFeatures.Controls.Add(this.pnlSelectFromMap);
			this.grpSelectFeatures.Name = "grpSelectFeatures";
			this.grpSelectFeatures.TabStop = false;
			// 
			// pnlAddFromJob
			// 
			this.pnlAddFromJob.Controls.Add(this.label3);
			this.pnlAddFromJob.Controls.Add(this.btnAddFeaturesFromJob);
			resources.ApplyResources(this.pnlAddFromJob, "pnlAddFromJob");
			this.pnlAddFromJob.Name = "pnlAddFromJob";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// btnAddFeaturesFromJob
			// 
			resources.ApplyResources(this.btnAddFeaturesFromJob, "btnAddFeaturesFromJob");
			this.btnAddFeaturesFromJob.Name = "btnAddFeaturesFromJob";
			this.btnAddFeaturesFromJob.UseVisualStyleBackColor = true;
			this.btnAddFeaturesFromJob.Click += new System.EventHandler(this.btnAddFeaturesFromJob_Click);
			// 
			// pnlSelectFromTrace
			// 
			this.pnlSelectFromTrace.Controls.Add(this.label2);
			this.pnlSelectFromTrace.Controls.Add(this.btnSelectFromTrace);
			resources.ApplyResources(this.pnlSelectFromTrace, "pnlSelectFromTrace");
			this.pnlSelectFromTrace.Name = "pnlSelectFromTrace";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// btnSelectFromTrace
			// 
			resources.ApplyResources(this.btnSelectFromTrace, "btnSelectFromTrace");
			this.btnSelectFromTrace.Name = "btnSelectFromTrace";
			this.btnSelectFromTrace.UseVisualStyleBackColor = true;
			this.btnSelectFromTrace.Click += new System.EventHandler(this.btnSelectFromTrace_Click);
			// 
			// pnlSelectFromMap
			// 
			this.pnlSelectFromMap.Controls.Add(this.label1);
			this.pnlSelectFromMap.Controls.Add(this.btnSelectInMap);
			resources.ApplyResources(this.pnlSelectFromMap, "pnlSelectFromMap");
			this.pnlSelectFromMap.Name = "pnlSelectFromMap";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// btnSelectInMap
			// 
			resources.ApplyResources(this.btnSelectInMap, "btnSelectInMap");
			this.btnSelectInMap.Name = "btnSelectInMap";
			this.btnSelectInMap.UseVisualStyleBackColor = true;
			this.btnSelectInMap.Click += new System.EventHandler(this.btnSelectInMap_Click);
			// 
			// contextMenuFeatureClassesTreeView
			// 
			this.contextMenuFeatureClassesTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miOpenForm,
            this.miGetFeaturesFromGenericForm,
            toolStripSeparator1,
            this.miGetAllOfFeatureClass});
			this.contextMenuFeatureClassesTreeView.Name = "contextMenuFeatureClassesTreeView";
			resources.ApplyResources(this.contextMenuFeatureClassesTreeView, "contextMenuFeatureClassesTreeView");
			this.contextMenuFeatureClassesTreeView.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuFeatureClassesTreeView_Opening);
			// 
			// miGetFeaturesFromGenericForm
			// 
			this.miGetFeaturesFromGenericForm.Name = "miGetFeaturesFromGenericForm";
			resources.ApplyResources(this.miGetFeaturesFromGenericForm, "miGetFeaturesFromGenericForm");
			this.miGetFeaturesFromGenericForm.Click += new System.EventHandler(this.miGetFeaturesFromGenericFrom_Click);
			// 
			// miGetAllOfFeatureClass
			// 
			this.miGetAllOfFeatureClass.Name = "miGetAllOfFeatureClass";
            resources.ApplyResources(this.miGetAllOfFeatureClass, "miGetAllOfFeatureClass");
            this.miGetAllOfFeatureClass.Click += new System.EventHandler(this.miGetAllOfFeatureClass_Click);
			// 
			// miOpenForm
			// 
			this.miOpenForm.Name = "miOpenForm";
			resources.ApplyResources(this.miOpenForm, "miOpenForm");
			this.miOpenForm.Click += new System.EventHandler(this.miOpenForm_Click);
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
			// 
			// SelectFeaturesControlDesktop
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.grpSelectFeatures);
			this.Name = "SelectFeaturesControlDesktop";
            this.panelFeatureSpecificSelection.PanelContent.ResumeLayout(false);
            this.panelFeatureSpecificSelection.PanelTitle.ResumeLayout(false);
            this.panelFeatureSpecificSelection.PanelTitle.PerformLayout();
            this.panelFeatureSpecificSelection.ResumeLayout(false);
            this.panelFeatureSpecificSelection.PerformLayout();
			this.grpSelectFeatures.ResumeLayout(false);
			this.pnlAddFromJob.ResumeLayout(false);
			this.pnlAddFromJob.PerformLayout();
			this.pnlSelectFromTrace.ResumeLayout(false);
			this.pnlSelectFromTrace.PerformLayout();
			this.pnlSelectFromMap.ResumeLayout(false);
			this.pnlSelectFromMap.PerformLayout();
			this.contextMenuFeatureClassesTreeView.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox grpSelectFeatures;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnSelectFromTrace;
		private System.Windows.Forms.Button btnSelectInMap;
		private Autodesk.Map.IM.Forms.UserControls.ExpandablePanel.ExpandablePanel panelFeatureSpecificSelection;
		private System.Windows.Forms.TreeView treeViewTopologyFeatureClasses;
		private System.Windows.Forms.Label lblFeatureSelection;
		private System.Windows.Forms.ContextMenuStrip contextMenuFeatureClassesTreeView;
		private System.Windows.Forms.ToolStripMenuItem miGetFeaturesFromGenericForm;
		private System.Windows.Forms.ToolStripMenuItem miGetAllOfFeatureClass;
		private System.Windows.Forms.Panel pnlSelectFromTrace;
		private System.Windows.Forms.Panel pnlSelectFromMap;
		private System.Windows.Forms.Panel pnlAddFromJob;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnAddFeaturesFromJob;
		private System.Windows.Forms.ToolStripMenuItem miOpenForm;
	}
}
