namespace Autodesk.MisaLor.Studio.UI.PublishService
{
    partial class PublishServiceWMSLayerChoose
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishServiceWMSLayerChoose));
            this.tableLayoutPanelFull = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanelLeft = new System.Windows.Forms.TableLayoutPanel();
            this.panelNavigation = new System.Windows.Forms.Panel();
            this.labelLayerInfo = new System.Windows.Forms.Label();
            this.labelChooseInfo = new System.Windows.Forms.Label();
            this.labelLine = new System.Windows.Forms.Label();
            this.labelLineV = new System.Windows.Forms.Label();
            this.treeViewLayer = new System.Windows.Forms.TreeView();
            this.tableLayoutPanelPreview = new System.Windows.Forms.TableLayoutPanel();
            this.labelPreviewInfo = new System.Windows.Forms.Label();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.tableLayoutPanelFull.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanelLeft.SuspendLayout();
            this.tableLayoutPanelPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelFull
            // 
            resources.ApplyResources(this.tableLayoutPanelFull, "tableLayoutPanelFull");
            this.tableLayoutPanelFull.Controls.Add(this.splitContainer1, 0, 0);
            this.tableLayoutPanelFull.Name = "tableLayoutPanelFull";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanelLeft);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.White;
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanelPreview);
            // 
            // tableLayoutPanelLeft
            // 
            resources.ApplyResources(this.tableLayoutPanelLeft, "tableLayoutPanelLeft");
            this.tableLayoutPanelLeft.Controls.Add(this.panelNavigation, 0, 0);
            this.tableLayoutPanelLeft.Controls.Add(this.labelLayerInfo, 1, 1);
            this.tableLayoutPanelLeft.Controls.Add(this.labelChooseInfo, 1, 3);
            this.tableLayoutPanelLeft.Controls.Add(this.labelLine, 1, 2);
            this.tableLayoutPanelLeft.Controls.Add(this.labelLineV, 2, 0);
            this.tableLayoutPanelLeft.Controls.Add(this.treeViewLayer, 1, 4);
            this.tableLayoutPanelLeft.Name = "tableLayoutPanelLeft";
            // 
            // panelNavigation
            // 
            this.tableLayoutPanelLeft.SetColumnSpan(this.panelNavigation, 2);
            resources.ApplyResources(this.panelNavigation, "panelNavigation");
            this.panelNavigation.Name = "panelNavigation";
            // 
            // labelLayerInfo
            // 
            resources.ApplyResources(this.labelLayerInfo, "labelLayerInfo");
            this.labelLayerInfo.Name = "labelLayerInfo";
            // 
            // labelChooseInfo
            // 
            resources.ApplyResources(this.labelChooseInfo, "labelChooseInfo");
            this.labelChooseInfo.Name = "labelChooseInfo";
            // 
            // labelLine
            // 
            this.labelLine.BackColor = System.Drawing.SystemColors.ButtonShadow;
            resources.ApplyResources(this.labelLine, "labelLine");
            this.labelLine.Name = "labelLine";
            // 
            // labelLineV
            // 
            this.labelLineV.BackColor = System.Drawing.SystemColors.ButtonShadow;
            resources.ApplyResources(this.labelLineV, "labelLineV");
            this.labelLineV.Name = "labelLineV";
            this.tableLayoutPanelLeft.SetRowSpan(this.labelLineV, 5);
            // 
            // treeViewLayer
            // 
            this.treeViewLayer.BackColor = System.Drawing.SystemColors.Control;
            this.treeViewLayer.CheckBoxes = true;
            resources.ApplyResources(this.treeViewLayer, "treeViewLayer");
            this.treeViewLayer.ItemHeight = 18;
            this.treeViewLayer.Name = "treeViewLayer";
            this.treeViewLayer.ShowLines = false;
            this.treeViewLayer.ShowPlusMinus = false;
            this.treeViewLayer.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewLayer_BeforeCollapse);
            // 
            // tableLayoutPanelPreview
            // 
            resources.ApplyResources(this.tableLayoutPanelPreview, "tableLayoutPanelPreview");
            this.tableLayoutPanelPreview.Controls.Add(this.labelPreviewInfo, 0, 0);
            this.tableLayoutPanelPreview.Controls.Add(this.panelPreview, 0, 1);
            this.tableLayoutPanelPreview.Name = "tableLayoutPanelPreview";
            // 
            // labelPreviewInfo
            // 
            resources.ApplyResources(this.labelPreviewInfo, "labelPreviewInfo");
            this.labelPreviewInfo.Name = "labelPreviewInfo";
            // 
            // panelPreview
            // 
            resources.ApplyResources(this.panelPreview, "panelPreview");
            this.panelPreview.Name = "panelPreview";
            // 
            // PublishServiceWMSLayerChoose
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelFull);
            this.Name = "PublishServiceWMSLayerChoose";
            this.Load += new System.EventHandler(this.PublishServiceWMSLayerChoose_Load);
            this.tableLayoutPanelFull.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanelLeft.ResumeLayout(false);
            this.tableLayoutPanelPreview.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelFull;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLeft;
        private System.Windows.Forms.Panel panelNavigation;
        private System.Windows.Forms.Label labelLayerInfo;
        private System.Windows.Forms.Label labelChooseInfo;
        private System.Windows.Forms.Label labelLine;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelPreview;
        private System.Windows.Forms.Label labelPreviewInfo;
        private System.Windows.Forms.Label labelLineV;
        private System.Windows.Forms.TreeView treeViewLayer;
        private System.Windows.Forms.Panel panelPreview;
    }
}
