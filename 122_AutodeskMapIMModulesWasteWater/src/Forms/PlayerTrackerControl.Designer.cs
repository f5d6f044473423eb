namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    partial class PlayerTrackerControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayerTrackerControl));
            this.lblTime = new System.Windows.Forms.Label();
            this.TrackerPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // lblTime
            // 
            resources.ApplyResources(this.lblTime, "lblTime");
            this.lblTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblTime.Name = "lblTime";
            // 
            // TrackerPanel
            // 
            resources.ApplyResources(this.TrackerPanel, "TrackerPanel");
            this.TrackerPanel.Name = "TrackerPanel";
            this.TrackerPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.TrackerPanel_Paint);
            this.TrackerPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TrackerPanel_MouseDown);
            this.TrackerPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TrackerPanel_MouseMove);
            this.TrackerPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TrackerPanel_MouseUp);
            // 
            // PlayerTrackerControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.TrackerPanel);
            this.Controls.Add(this.lblTime);
            this.Name = "PlayerTrackerControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private const int margin = 5;
        private System.Windows.Forms.Label lblTime;
        private bool bMouseDown;
        private System.Windows.Forms.Panel TrackerPanel;
        private int curPosX = margin;
        private InspectionEditor inspectionEditor;
        private AxWMPLib.AxWindowsMediaPlayer player;
        private double startTime;
        private double endTime;
    }
}
