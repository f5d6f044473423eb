namespace Autodesk.MisaLor.Studio.UI.PublishService
{
    partial class PublishServiceWMSCRS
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishServiceWMSCRS));
            this.timerBounds = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanelFull = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanelLeft = new System.Windows.Forms.TableLayoutPanel();
            this.panelNavigation = new System.Windows.Forms.Panel();
            this.labelCRSInfo = new System.Windows.Forms.Label();
            this.labelChooseInfo = new System.Windows.Forms.Label();
            this.labelLine = new System.Windows.Forms.Label();
            this.labelLineV = new System.Windows.Forms.Label();
            this.panelSRS = new System.Windows.Forms.Panel();
            this.linkLabelAddCRS = new System.Windows.Forms.LinkLabel();
            this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
            this.linkLabelRemoveCRS = new System.Windows.Forms.LinkLabel();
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
            // timerBounds
            // 
            this.timerBounds.Interval = 300;
            this.timerBounds.Tick += new System.EventHandler(this.timerBounds_Tick);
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
            this.tableLayoutPanelLeft.Controls.Add(this.labelCRSInfo, 1, 1);
            this.tableLayoutPanelLeft.Controls.Add(this.labelChooseInfo, 1, 3);
            this.tableLayoutPanelLeft.Controls.Add(this.labelLine, 1, 2);
            this.tableLayoutPanelLeft.Controls.Add(this.labelLineV, 3, 0);
            this.tableLayoutPanelLeft.Controls.Add(this.panelSRS, 1, 5);
            this.tableLayoutPanelLeft.Controls.Add(this.linkLabelAddCRS, 1, 4);
            this.tableLayoutPanelLeft.Controls.Add(this.linkLabelRemoveCRS, 2, 4);
            this.tableLayoutPanelLeft.Name = "tableLayoutPanelLeft";
            // 
            // panelNavigation
            // 
            this.tableLayoutPanelLeft.SetColumnSpan(this.panelNavigation, 3);
            resources.ApplyResources(this.panelNavigation, "panelNavigation");
            this.panelNavigation.Name = "panelNavigation";
            // 
            // labelCRSInfo
            // 
            this.tableLayoutPanelLeft.SetColumnSpan(this.labelCRSInfo, 2);
            resources.ApplyResources(this.labelCRSInfo, "labelCRSInfo");
            this.labelCRSInfo.Name = "labelCRSInfo";
            // 
            // labelChooseInfo
            // 
            this.tableLayoutPanelLeft.SetColumnSpan(this.labelChooseInfo, 2);
            resources.ApplyResources(this.labelChooseInfo, "labelChooseInfo");
            this.labelChooseInfo.Name = "labelChooseInfo";
            // 
            // labelLine
            // 
            this.labelLine.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.tableLayoutPanelLeft.SetColumnSpan(this.labelLine, 2);
            resources.ApplyResources(this.labelLine, "labelLine");
            this.labelLine.Name = "labelLine";
            // 
            // labelLineV
            // 
            this.labelLineV.BackColor = System.Drawing.SystemColors.ButtonShadow;
            resources.ApplyResources(this.labelLineV, "labelLineV");
            this.labelLineV.Name = "labelLineV";
            this.tableLayoutPanelLeft.SetRowSpan(this.labelLineV, 6);
            // 
            // panelSRS
            // 
            resources.ApplyResources(this.panelSRS, "panelSRS");
            this.tableLayoutPanelLeft.SetColumnSpan(this.panelSRS, 2);
            this.panelSRS.Name = "panelSRS";
            // 
            // linkLabelAddCRS
            // 
            resources.ApplyResources(this.linkLabelAddCRS, "linkLabelAddCRS");
            this.linkLabelAddCRS.ImageList = this.imageListIcons;
            this.linkLabelAddCRS.Name = "linkLabelAddCRS";
            this.linkLabelAddCRS.TabStop = true;
            this.linkLabelAddCRS.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAddCRS_LinkClicked);
            // 
            // imageListIcons
            // 
            this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
            this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIcons.Images.SetKeyName(0, "EditCRS.ico");
            this.imageListIcons.Images.SetKeyName(1, "ExtentsCRS.ico");
            this.imageListIcons.Images.SetKeyName(2, "RemoveCRS.ico");
            this.imageListIcons.Images.SetKeyName(3, "AddCRS.ico");
            this.imageListIcons.Images.SetKeyName(4, "ViewCRS.ico");
            // 
            // linkLabelRemoveCRS
            // 
            resources.ApplyResources(this.linkLabelRemoveCRS, "linkLabelRemoveCRS");
            this.linkLabelRemoveCRS.ImageList = this.imageListIcons;
            this.linkLabelRemoveCRS.Name = "linkLabelRemoveCRS";
            this.linkLabelRemoveCRS.TabStop = true;
            this.linkLabelRemoveCRS.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelRemoveCRS_LinkClicked);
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
            // PublishServiceWMSCRS
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelFull);
            this.MinimumSize = new System.Drawing.Size(630, 490);
            this.Name = "PublishServiceWMSCRS";
            this.Load += new System.EventHandler(this.PublishServiceSRSDialog_Load);
            this.tableLayoutPanelFull.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanelLeft.ResumeLayout(false);
            this.tableLayoutPanelPreview.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Timer timerBounds;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelFull;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLeft;
        private System.Windows.Forms.Panel panelNavigation;
        private System.Windows.Forms.Label labelCRSInfo;
        private System.Windows.Forms.Label labelChooseInfo;
        private System.Windows.Forms.Label labelLine;
        private System.Windows.Forms.Label labelLineV;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelPreview;
        private System.Windows.Forms.Label labelPreviewInfo;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.Panel panelSRS;
        private System.Windows.Forms.LinkLabel linkLabelAddCRS;
        private System.Windows.Forms.ImageList imageListIcons;
        private System.Windows.Forms.LinkLabel linkLabelRemoveCRS;
    }
}
