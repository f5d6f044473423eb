/*
 * Shows a review/modify selection in a feature explorer inside a collapsible panel, and resizes
 * the whole control as that panel collapses or expands. The constructor loads the selection
 * settings, takes the panel's icons and starting expanded state from them, then gives the explorer
 * control to a controller that builds and refreshes the tree. Later data changes re-apply the
 * stored expanded state, and clicking the title label toggles the panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Forms.UserControls.ExpandablePanel;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;


namespace Autodesk.Map.IM.Workflows.Forms
{
    using Label = System.Windows.Forms.Label;
    internal class ReviewModifyControlDesktop : WorkflowUserControlDesktop
    {
        private const string EXPAND_IMG = "Expand";
        private const string COLLAPSE_IMG = "Collapse";

        private ReviewModifyFeatureExplorerController controller;
        private readonly ReviewModifySelectionData data;
        /// <summary>
        /// Panel height captured just before a collapse and reused on the next expand.
        /// </summary>
        private int expandablePanelOriginalHeight;
        /// <summary>
        /// Pixels of the panel kept when collapsed: a 200-pixel panel shrinks the control by 200 -
        /// 30 = 170.
        /// </summary>
        private int expandablePanelOffset = 30;


        public ReviewModifyControlDesktop(ReviewModifySelectionData data)
            : base(data)
        {
            if (data == null) throw new ArgumentNullException("data");

            InitializeComponent();
            this.data = data;
            // Settings must be loaded before InitializeExpandablePanel reads the stored expanded
            // state.
            data.RetrieveSettings();
            InitializeExpandablePanel();
            InitializeFeatureExplorer();

            data.DataChanged += new WorkflowData.DataChangedDelegate(data_DataChanged);
        }


        void data_DataChanged(WorkflowData data, System.EventArgs e)
        {
            // Uses the field, not the handler's same-named parameter.
            panelReviewModifySelection.Expanded = this.data.ReviewTreeExpaned;
        }

        private void lblFeatureExplorerTitle_Click(object sender, System.EventArgs e)
        {
            panelReviewModifySelection.Expanded = !panelReviewModifySelection.Expanded;
        }



        private void panelReviewModifySelection_BeforeCollapse(object sender, CancelEventArgs e)
        {
            // Runs before the panel shrinks, so its full height can still be read here.
            this.expandablePanelOriginalHeight = panelReviewModifySelection.Height;
            this.ClientSize = new System.Drawing.Size(this.Width, this.Height - (this.expandablePanelOriginalHeight - this.expandablePanelOffset));
        }

        private void panelReviewModifySelection_BeforeExpand(object sender, CancelEventArgs e)
        {
            // Restoring the panel height first lets the control grow by exactly the amount the
            // collapse removed.
            panelReviewModifySelection.Height = this.expandablePanelOriginalHeight;
            this.ClientSize = new System.Drawing.Size(this.Width, this.Height + (this.expandablePanelOriginalHeight - expandablePanelOffset));
        }


        private void InitializeExpandablePanel()
        {

            this.panelReviewModifySelection.ExpandImage = (Image)IconAsImage.GetIconAsImage(EXPAND_IMG);
            this.panelReviewModifySelection.CollapseImage = (Image)IconAsImage.GetIconAsImage(COLLAPSE_IMG);
            this.panelReviewModifySelection.Expanded = this.data.ReviewTreeExpaned;
        }

        private void InitializeFeatureExplorer()
        {
            // Needs the explorer control from InitializeComponent; the controller fills the tree
            // when it is constructed.
            this.controller = new ReviewModifyFeatureExplorerController(this.data.Document, this.featureExplorerReviewModifySelection, this.data);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Map.IM.Workflows.Forms.ReviewModifyControlDesktop));
            this.panelReviewModifySelection = new Autodesk.Map.IM.Forms.UserControls.ExpandablePanel.ExpandablePanel();
            this.featureExplorerReviewModifySelection = new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerUserControl();
            this.lblFeatureExplorerTitle = new System.Windows.Forms.Label();
            this.grpReviewModify = new System.Windows.Forms.GroupBox();
            this.panelReviewModifySelection.PanelContent.SuspendLayout();
            this.panelReviewModifySelection.PanelTitle.SuspendLayout();
            this.panelReviewModifySelection.SuspendLayout();
            this.grpReviewModify.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelReviewModifySelection
            // 
            resources.ApplyResources(this.panelReviewModifySelection, "panelReviewModifySelection");
            this.panelReviewModifySelection.MinimumSize = new System.Drawing.Size(0, 0);
            this.panelReviewModifySelection.Name = "panelReviewModifySelection";
            // 
            // panelReviewModifySelection.PanelContent
            // 
            this.panelReviewModifySelection.PanelContent.Controls.Add(this.featureExplorerReviewModifySelection);
            resources.ApplyResources(this.panelReviewModifySelection.PanelContent, "panelReviewModifySelection.PanelContent");
            this.panelReviewModifySelection.PanelContent.Name = "PanelContent";
            // 
            // panelReviewModifySelection.PanelTitle
            // 
            resources.ApplyResources(this.panelReviewModifySelection.PanelTitle, "panelReviewModifySelection.PanelTitle");
            this.panelReviewModifySelection.PanelTitle.Controls.Add(this.lblFeatureExplorerTitle);
            this.panelReviewModifySelection.PanelTitle.Name = "PanelTitle";
            this.panelReviewModifySelection.BeforeCollapse += new System.ComponentModel.CancelEventHandler(this.panelReviewModifySelection_BeforeCollapse);
            this.panelReviewModifySelection.BeforeExpand += new System.ComponentModel.CancelEventHandler(this.panelReviewModifySelection_BeforeExpand);
            // 
            // featureExplorerReviewModifySelection
            // 
            this.featureExplorerReviewModifySelection.BackColor = System.Drawing.SystemColors.Control;
            this.featureExplorerReviewModifySelection.Controller = null;
            resources.ApplyResources(this.featureExplorerReviewModifySelection, "featureExplorerReviewModifySelection");
            this.featureExplorerReviewModifySelection.Name = "featureExplorerReviewModifySelection";
            this.featureExplorerReviewModifySelection.ShowZoomOnClickButton = true;
            // 
            // lblFeatureExplorerTitle
            // 
            resources.ApplyResources(this.lblFeatureExplorerTitle, "lblFeatureExplorerTitle");
            this.lblFeatureExplorerTitle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblFeatureExplorerTitle.Name = "lblFeatureExplorerTitle";
            this.lblFeatureExplorerTitle.Click += new System.EventHandler(this.lblFeatureExplorerTitle_Click);
            // 
            // grpReviewModify
            // 
            resources.ApplyResources(this.grpReviewModify, "grpReviewModify");
            this.grpReviewModify.Controls.Add(this.panelReviewModifySelection);
            this.grpReviewModify.Name = "grpReviewModify";
            this.grpReviewModify.TabStop = false;
            // 
            // ReviewModifyControlDesktop
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grpReviewModify);
            this.Name = "ReviewModifyControlDesktop";
            this.panelReviewModifySelection.PanelContent.ResumeLayout(false);
            this.panelReviewModifySelection.PanelTitle.ResumeLayout(false);
            this.panelReviewModifySelection.PanelTitle.PerformLayout();
            this.panelReviewModifySelection.ResumeLayout(false);
            this.panelReviewModifySelection.PerformLayout();
            this.grpReviewModify.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpReviewModify;
        private Autodesk.Map.IM.Forms.UserControls.ExpandablePanel.ExpandablePanel panelReviewModifySelection;
        private Label lblFeatureExplorerTitle;
        private Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerUserControl featureExplorerReviewModifySelection;
    }
}
