namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    partial class PanelTools
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelTools));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnAutoZoom = new System.Windows.Forms.ToolStripButton();
            this.btnAutoHighlight = new System.Windows.Forms.ToolStripButton();
            this.btnOpenReport = new System.Windows.Forms.ToolStripButton();
            this.sideViewSplitter = new System.Windows.Forms.Splitter();
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.observationViewsplitter = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.sideViewControl = new Autodesk.Map.IM.Modules.WasteWater.Forms.SideViewControl();
            this.observationViewControl = new Autodesk.Map.IM.Modules.WasteWater.Forms.ObservationViewControl();
            this.observationViewHeader = new Autodesk.Map.IM.Modules.WasteWater.Forms.PanelHeaderControl();
            this.descriptionHeader = new Autodesk.Map.IM.Modules.WasteWater.Forms.PanelHeaderControl();
            this.sideviewHeader = new Autodesk.Map.IM.Modules.WasteWater.Forms.PanelHeaderControl();
            this.header = new Autodesk.Map.IM.Modules.WasteWater.Forms.PanelHeaderControl();
            this.toolStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReCalcSizeUnderHiPPI(new System.Drawing.Size(16, 16));
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAutoZoom,
            this.btnAutoHighlight,
            this.btnOpenReport});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // btnAutoZoom
            // 
            this.btnAutoZoom.CheckOnClick = true;
            this.btnAutoZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnAutoZoom, "btnAutoZoom");
            this.btnAutoZoom.Name = "btnAutoZoom";
            // 
            // btnAutoHighlight
            // 
            this.btnAutoHighlight.CheckOnClick = true;
            this.btnAutoHighlight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnAutoHighlight, "btnAutoHighlight");
            this.btnAutoHighlight.Name = "btnAutoHighlight";
            // 
            // btnOpenReport
            // 
            this.btnOpenReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnOpenReport, "btnOpenReport");
            this.btnOpenReport.Name = "btnOpenReport";
            // 
            // sideViewSplitter
            // 
            this.sideViewSplitter.Cursor = System.Windows.Forms.Cursors.HSplit;
            resources.ApplyResources(this.sideViewSplitter, "sideViewSplitter");
            this.sideViewSplitter.Name = "sideViewSplitter";
            this.sideViewSplitter.TabStop = false;
            // 
            // richTextBox
            // 
            this.richTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.richTextBox, "richTextBox");
            this.richTextBox.Name = "richTextBox";
            // 
            // observationViewsplitter
            // 
            resources.ApplyResources(this.observationViewsplitter, "observationViewsplitter");
            this.observationViewsplitter.Name = "observationViewsplitter";
            this.observationViewsplitter.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.sideViewControl);
            this.panel1.Name = "panel1";
            // 
            // sideViewControl
            // 
            resources.ApplyResources(this.sideViewControl, "sideViewControl");
            this.sideViewControl.BackColor = System.Drawing.SystemColors.Control;
            this.sideViewControl.InspectionEditor = null;
            this.sideViewControl.Name = "sideViewControl";
            // 
            // observationViewControl
            // 
            this.observationViewControl.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.observationViewControl, "observationViewControl");
            this.observationViewControl.InspectionEditor = null;
            this.observationViewControl.Name = "observationViewControl";
            // 
            // observationViewHeader
            // 
            resources.ApplyResources(this.observationViewHeader, "observationViewHeader");
            this.observationViewHeader.Name = "observationViewHeader";
            // 
            // descriptionHeader
            // 
            resources.ApplyResources(this.descriptionHeader, "descriptionHeader");
            this.descriptionHeader.Name = "descriptionHeader";
            // 
            // sideviewHeader
            // 
            resources.ApplyResources(this.sideviewHeader, "sideviewHeader");
            this.sideviewHeader.Name = "sideviewHeader";
            // 
            // header
            // 
            resources.ApplyResources(this.header, "header");
            this.header.Name = "header";
            // 
            // PanelTools
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.observationViewControl);
            this.Controls.Add(this.observationViewHeader);
            this.Controls.Add(this.observationViewsplitter);
            this.Controls.Add(this.richTextBox);
            this.Controls.Add(this.descriptionHeader);
            this.Controls.Add(this.sideViewSplitter);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.sideviewHeader);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.header);
            this.Name = "PanelTools";
            resources.ApplyResources(this, "$this");
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.Splitter sideViewSplitter;
        internal System.Windows.Forms.RichTextBox richTextBox;
        internal System.Windows.Forms.ToolStripButton btnAutoZoom;
        internal System.Windows.Forms.ToolStripButton btnAutoHighlight;
        internal ObservationViewControl observationViewControl;
        private System.Windows.Forms.Splitter observationViewsplitter;
        internal System.Windows.Forms.ToolStripButton btnOpenReport;
        internal PanelHeaderControl header;
        private PanelHeaderControl sideviewHeader;
        private PanelHeaderControl descriptionHeader;
        private PanelHeaderControl observationViewHeader;
        private System.Windows.Forms.Panel panel1;
        internal SideViewControl sideViewControl;
    }
}
