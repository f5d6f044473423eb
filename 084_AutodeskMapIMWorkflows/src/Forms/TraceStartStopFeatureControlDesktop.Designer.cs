namespace Autodesk.Map.IM.Workflows.Forms
{
    partial class TraceStartStopFeatureControlDesktop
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraceStartStopFeatureControlDesktop));
            this.expandablePanelStopCondition = new Autodesk.Map.IM.Forms.UserControls.ExpandablePanel.ExpandablePanel();
            this.lblExpandablePanelTitle = new System.Windows.Forms.Label();
            this.groupStartStopFeatures = new System.Windows.Forms.GroupBox();
            this.lvStartStopFeatures = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.tsBasic = new System.Windows.Forms.ToolStrip();
            this.btnStartFeature = new System.Windows.Forms.ToolStripButton();
            this.btnStopFeature = new System.Windows.Forms.ToolStripButton();
            this.btnEndFeature = new System.Windows.Forms.ToolStripButton();
            this.tsAdvanced = new System.Windows.Forms.ToolStrip();
            this.btnRemove = new System.Windows.Forms.ToolStripButton();
            this.btnHighlight = new System.Windows.Forms.ToolStripButton();
            this.btnZoom = new System.Windows.Forms.ToolStripButton();
            this.expandablePanelStopCondition.PanelTitle.SuspendLayout();
            this.expandablePanelStopCondition.SuspendLayout();
            this.groupStartStopFeatures.SuspendLayout();
            this.tsBasic.SuspendLayout();
            this.tsAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // expandablePanelStopCondition
            // 
            resources.ApplyResources(this.expandablePanelStopCondition, "expandablePanelStopCondition");
            this.expandablePanelStopCondition.MinimumSize = new System.Drawing.Size(0, 0);
            this.expandablePanelStopCondition.Name = "expandablePanelStopCondition";
            // 
            // expandablePanelStopCondition.PanelContent
            // 
            resources.ApplyResources(this.expandablePanelStopCondition.PanelContent, "expandablePanelStopCondition.PanelContent");
            this.expandablePanelStopCondition.PanelContent.Name = "PanelContent";
            // 
            // expandablePanelStopCondition.PanelTitle
            // 
            resources.ApplyResources(this.expandablePanelStopCondition.PanelTitle, "expandablePanelStopCondition.PanelTitle");
            this.expandablePanelStopCondition.PanelTitle.Controls.Add(this.lblExpandablePanelTitle);
            this.expandablePanelStopCondition.PanelTitle.Name = "PanelTitle";
            this.expandablePanelStopCondition.BeforeCollapse += new System.ComponentModel.CancelEventHandler(this.expandablePanelStopCondition_BeforeCollapse);
            this.expandablePanelStopCondition.BeforeExpand += new System.ComponentModel.CancelEventHandler(this.expandablePanelStopCondition_BeforeExpand);
            // 
            // lblExpandablePanelTitle
            // 
            resources.ApplyResources(this.lblExpandablePanelTitle, "lblExpandablePanelTitle");
            this.lblExpandablePanelTitle.Name = "lblExpandablePanelTitle";
            this.lblExpandablePanelTitle.Click += new System.EventHandler(this.lblExpandablePanelTitle_Click);
            // 
            // groupStartStopFeatures
            // 
            resources.ApplyResources(this.groupStartStopFeatures, "groupStartStopFeatures");
            this.groupStartStopFeatures.Controls.Add(this.expandablePanelStopCondition);
            this.groupStartStopFeatures.Controls.Add(this.lvStartStopFeatures);
            this.groupStartStopFeatures.Controls.Add(this.tsBasic);
            this.groupStartStopFeatures.Controls.Add(this.tsAdvanced);
            this.groupStartStopFeatures.Name = "groupStartStopFeatures";
            this.groupStartStopFeatures.TabStop = false;
            // 
            // lvStartStopFeatures
            // 
            this.lvStartStopFeatures.AllowColumnReorder = true;
            resources.ApplyResources(this.lvStartStopFeatures, "lvStartStopFeatures");
            this.lvStartStopFeatures.AutoArrange = false;
            this.lvStartStopFeatures.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvStartStopFeatures.FullRowSelect = true;
            this.lvStartStopFeatures.GridLines = true;
            this.lvStartStopFeatures.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvStartStopFeatures.HideSelection = false;
            this.lvStartStopFeatures.Name = "lvStartStopFeatures";
            this.lvStartStopFeatures.ShowGroups = false;
            this.lvStartStopFeatures.UseCompatibleStateImageBehavior = false;
            this.lvStartStopFeatures.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // tsBasic
            // 
            resources.ApplyResources(this.tsBasic, "tsBasic");
            this.tsBasic.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsBasic.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnStartFeature,
            this.btnStopFeature,
            this.btnEndFeature});
            this.tsBasic.Name = "tsBasic";
            this.tsBasic.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            // 
            // btnStartFeature
            // 
            this.btnStartFeature.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnStartFeature.Name = "btnStartFeature";
            resources.ApplyResources(this.btnStartFeature, "btnStartFeature");
            this.btnStartFeature.Click += new System.EventHandler(this.btnStartFeature_Click);
            // 
            // btnStopFeature
            // 
            this.btnStopFeature.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnStopFeature.Name = "btnStopFeature";
            resources.ApplyResources(this.btnStopFeature, "btnStopFeature");
            this.btnStopFeature.Click += new System.EventHandler(this.btnStopFeature_Click);
            // 
            // btnEndFeature
            // 
            this.btnEndFeature.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnEndFeature.Name = "btnEndFeature";
            resources.ApplyResources(this.btnEndFeature, "btnEndFeature");
            this.btnEndFeature.Click += new System.EventHandler(this.btnEndFeature_Click);
            // 
            // tsAdvanced
            // 
            resources.ApplyResources(this.tsAdvanced, "tsAdvanced");
            this.tsAdvanced.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsAdvanced.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRemove,
            this.btnHighlight,
            this.btnZoom});
            this.tsAdvanced.Name = "tsAdvanced";
            this.tsAdvanced.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            // 
            // btnRemove
            // 
            this.btnRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnHighlight
            // 
            this.btnHighlight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnHighlight, "btnHighlight");
            this.btnHighlight.Name = "btnHighlight";
            this.btnHighlight.Click += new System.EventHandler(this.btnHighlight_Click);
            // 
            // btnZoom
            // 
            this.btnZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnZoom, "btnZoom");
            this.btnZoom.Name = "btnZoom";
            this.btnZoom.Click += new System.EventHandler(this.btnZoom_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupStartStopFeatures);
            this.Name = "TraceStartStopFeatureControlDesktop";
            this.Load += new System.EventHandler(this.FindConnectedControlDesktop_Load);
            this.expandablePanelStopCondition.PanelTitle.ResumeLayout(false);
            this.expandablePanelStopCondition.PanelTitle.PerformLayout();
            this.expandablePanelStopCondition.ResumeLayout(false);
            this.expandablePanelStopCondition.PerformLayout();
            this.groupStartStopFeatures.ResumeLayout(false);
            this.groupStartStopFeatures.PerformLayout();
            this.tsBasic.ResumeLayout(false);
            this.tsBasic.PerformLayout();
            this.tsAdvanced.ResumeLayout(false);
            this.tsAdvanced.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupStartStopFeatures;
        private System.Windows.Forms.ListView lvStartStopFeatures;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ToolStrip tsBasic;
        private System.Windows.Forms.ToolStripButton btnStartFeature;
        private System.Windows.Forms.ToolStripButton btnStopFeature;
        private System.Windows.Forms.ToolStrip tsAdvanced;
        private System.Windows.Forms.ToolStripButton btnRemove;
        private System.Windows.Forms.ToolStripButton btnHighlight;
        private System.Windows.Forms.ToolStripButton btnZoom;
        private Autodesk.Map.IM.Forms.UserControls.ExpandablePanel.ExpandablePanel expandablePanelStopCondition;
        private System.Windows.Forms.Label lblExpandablePanelTitle;
        private System.Windows.Forms.ToolStripButton btnEndFeature;
    }
}
