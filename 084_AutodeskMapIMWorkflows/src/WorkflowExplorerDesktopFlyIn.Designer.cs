using Autodesk.Map.IM.Forms.SqlTreeView;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Workflows
{
    partial class WorkflowExplorerDesktopFlyIn
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label lblTitle;
        private Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView SqlTreeViewWorkflows;
        private AcMapThemedButton ButtonExecuteWorkflow;
        private System.Windows.Forms.Panel pnlWorkflowTree;
        private WorkflowUserPanelDesktop pnlWorkflowUserControls;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowExplorerDesktopFlyIn));
            this.lblTitle = new System.Windows.Forms.Label();
            this.SqlTreeViewWorkflows = new Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView
            {
                IsThemeSupportable = AcMapThemeUtilMgd.AcMapThemeSingleton<AcMapThemeUtilMgd.AcMapThemeReactor>.Instance.IsReactorActive()
            };
            this.ButtonExecuteWorkflow = new AcMapThemedButton();
            this.pnlWorkflowTree = new System.Windows.Forms.Panel();
            this.pnlWorkflowUserControls = new WorkflowUserPanelDesktop();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlWorkflowTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // SqlTreeViewWorkflows
            // 
            resources.ApplyResources(this.SqlTreeViewWorkflows, "SqlTreeViewWorkflows");
            this.SqlTreeViewWorkflows.Application = null;
            this.SqlTreeViewWorkflows.CheckParentsChildren = true;
            this.SqlTreeViewWorkflows.Connection = null;
            this.SqlTreeViewWorkflows.Document = null;
            this.SqlTreeViewWorkflows.HideSelection = false;
            this.SqlTreeViewWorkflows.Name = "SqlTreeViewWorkflows";
            this.SqlTreeViewWorkflows.ReloadMetaTablesBeforeRefresh = false;
            this.SqlTreeViewWorkflows.SelectedGroup = null;
            this.SqlTreeViewWorkflows.SelectedTreeItem = null;
            this.SqlTreeViewWorkflows.ShowDefaultContextMenu = false;
            this.SqlTreeViewWorkflows.ShowDefaultSearchMenu = true;
            this.SqlTreeViewWorkflows.ShowWhereClauses = false;
            this.SqlTreeViewWorkflows.UserRelevant = false;
            this.SqlTreeViewWorkflows.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.SqlTreeView_NodeMouseDoubleClick);
            this.SqlTreeViewWorkflows.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.SqlTreeViewWorkflows_AfterSelect);
            this.SqlTreeViewWorkflows.ContextMenuPopUp += new Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView.ContextMenuEventHandler(this.SqlTreeView_ContextMenuPopUp);
            // 
            // ButtonExecuteWorkflow
            // 
            resources.ApplyResources(this.ButtonExecuteWorkflow, "ButtonExecuteWorkflow");
            this.ButtonExecuteWorkflow.Name = "ButtonExecuteWorkflow";
            this.toolTip1.SetToolTip(this.ButtonExecuteWorkflow, resources.GetString("ButtonExecuteWorkflow.ToolTip"));
            this.ButtonExecuteWorkflow.UseVisualStyleBackColor = true;
            this.ButtonExecuteWorkflow.Click += new System.EventHandler(this.ButtonExecuteWorkflow_Click);
            // 
            // pnlWorkflowTree
            // 
            this.pnlWorkflowTree.Controls.Add(this.ButtonExecuteWorkflow);
            this.pnlWorkflowTree.Controls.Add(this.SqlTreeViewWorkflows);
            this.pnlWorkflowTree.Controls.Add(this.lblTitle);
            resources.ApplyResources(this.pnlWorkflowTree, "pnlWorkflowTree");
            this.pnlWorkflowTree.Name = "pnlWorkflowTree";
            // 
            // pnlWorkflowUserControls
            // 
            resources.ApplyResources(this.pnlWorkflowUserControls, "pnlWorkflowUserControls");
            this.pnlWorkflowUserControls.Name = "pnlWorkflowUserControls";
            this.pnlWorkflowUserControls.VisibleChanged += new System.EventHandler(this.pnlWorkflowUserControls_VisibleChanged);
            // 
            // WorkflowExplorerDesktopFlyIn
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIX, Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIY);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.pnlWorkflowTree);
            this.Controls.Add(this.pnlWorkflowUserControls);
            this.Fill = true;
            this.MinimumSize = new System.Drawing.Size(60, 60);
            this.Name = "WorkflowExplorerDesktopFlyIn";
            this.FlyInInitComplete += new System.EventHandler(this.WorkflowExplorerDesktopFlyIn_FlyInInitComplete);
            this.InitMenus += new Autodesk.Map.IM.Forms.Events.MenusEventHandler(this.WorkflowExplorerDesktopFlyIn_InitMenus);
            this.InitComplete += new System.EventHandler(this.WorkflowExplorerDesktopFlyIn_InitComplete);
            this.pnlWorkflowTree.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
