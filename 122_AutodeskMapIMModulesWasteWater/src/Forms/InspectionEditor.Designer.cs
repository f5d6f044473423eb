namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    partial class InspectionEditor
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private readonly System.Collections.Generic.List<System.Windows.Forms.TabPage> picTabPages = new System.Collections.Generic.List<System.Windows.Forms.TabPage>();

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectionEditor));
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.splitContainerVideo = new System.Windows.Forms.SplitContainer();
            this.videoPicsTab = new System.Windows.Forms.TabControl();
            this.videoPage = new System.Windows.Forms.TabPage();
            this.axWMP = new AxWMPLib.AxWindowsMediaPlayer();
            this.panelMsg = new System.Windows.Forms.Panel();
            this.lblMsg = new System.Windows.Forms.Label();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.cbxSecondInspection = new System.Windows.Forms.ComboBox();
            this.lblSecondInspection = new System.Windows.Forms.Label();
            this.cbxMainInspection = new System.Windows.Forms.ComboBox();
            this.lblMainInspection = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnForward = new System.Windows.Forms.Button();
            this.btnRewind = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.toolTipWMP = new System.Windows.Forms.ToolTip(this.components);
            this.panelTools = new Autodesk.Map.IM.Modules.WasteWater.Forms.PanelTools();
            this.panelInfo = new Autodesk.Map.IM.Modules.WasteWater.Forms.PanelInformation();
            this.playerTracker = new Autodesk.Map.IM.Modules.WasteWater.Forms.PlayerTrackerControl();
            this.inspectionMenuBar = new Autodesk.Map.IM.Modules.WasteWater.Forms.InspectionMenuBar();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerVideo)).BeginInit();
            this.splitContainerVideo.Panel1.SuspendLayout();
            this.splitContainerVideo.Panel2.SuspendLayout();
            this.splitContainerVideo.SuspendLayout();
            this.videoPicsTab.SuspendLayout();
            this.videoPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axWMP)).BeginInit();
            this.panelMsg.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerMain
            // 
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.panelTools);
            resources.ApplyResources(this.splitContainerMain.Panel1, "splitContainerMain.Panel1");
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.splitContainerVideo);
            // 
            // splitContainerVideo
            // 
            resources.ApplyResources(this.splitContainerVideo, "splitContainerVideo");
            this.splitContainerVideo.Name = "splitContainerVideo";
            // 
            // splitContainerVideo.Panel1
            // 
            this.splitContainerVideo.Panel1.Controls.Add(this.videoPicsTab);
            this.splitContainerVideo.Panel1.Controls.Add(this.panelMsg);
            // 
            // splitContainerVideo.Panel2
            // 
            this.splitContainerVideo.Panel2.Controls.Add(this.panelInfo);
            this.splitContainerVideo.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainerVideo_SplitterMoved);
            // 
            // videoPicsTab
            // 
            this.videoPicsTab.Controls.Add(this.videoPage);
            resources.ApplyResources(this.videoPicsTab, "videoPicsTab");
            this.videoPicsTab.Name = "videoPicsTab";
            this.videoPicsTab.SelectedIndex = 0;
            // 
            // videoPage
            // 
            this.videoPage.Controls.Add(this.axWMP);
            resources.ApplyResources(this.videoPage, "videoPage");
            this.videoPage.Name = "videoPage";
            // 
            // axWMP
            // 
            resources.ApplyResources(this.axWMP, "axWMP");
            this.axWMP.Name = "axWMP";
            this.axWMP.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWMP.OcxState")));
            this.axWMP.OpenStateChange += new AxWMPLib._WMPOCXEvents_OpenStateChangeEventHandler(this.axWMP_OpenStateChange);
            this.axWMP.PlayStateChange += new AxWMPLib._WMPOCXEvents_PlayStateChangeEventHandler(this.axWMP_PlayStateChange);
            // 
            // panelMsg
            // 
            this.panelMsg.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(225)))));
            this.panelMsg.Controls.Add(this.lblMsg);
            resources.ApplyResources(this.panelMsg, "panelMsg");
            this.panelMsg.Name = "panelMsg";
            // 
            // lblMsg
            // 
            resources.ApplyResources(this.lblMsg, "lblMsg");
            this.lblMsg.Name = "lblMsg";
            // 
            // bottomPanel
            // 
            this.bottomPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            this.bottomPanel.Controls.Add(this.cbxSecondInspection);
            this.bottomPanel.Controls.Add(this.lblSecondInspection);
            this.bottomPanel.Controls.Add(this.cbxMainInspection);
            this.bottomPanel.Controls.Add(this.lblMainInspection);
            this.bottomPanel.Controls.Add(this.playerTracker);
            this.bottomPanel.Controls.Add(this.panel1);
            this.bottomPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bottomPanel.Name = "bottomPanel";
            // 
            // cbxSecondInspection
            // 
            this.cbxSecondInspection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbxSecondInspection, "cbxSecondInspection");
            this.cbxSecondInspection.FormattingEnabled = true;
            this.cbxSecondInspection.Name = "cbxSecondInspection";
            this.cbxSecondInspection.SelectedIndexChanged += new System.EventHandler(this.cbxSecondInspection_SelectedIndexChanged);
            // 
            // lblSecondInspection
            // 
            resources.ApplyResources(this.lblSecondInspection, "lblSecondInspection");
            this.lblSecondInspection.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblSecondInspection.Name = "lblSecondInspection";
            // 
            // cbxMainInspection
            // 
            this.cbxMainInspection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbxMainInspection, "cbxMainInspection");
            this.cbxMainInspection.FormattingEnabled = true;
            this.cbxMainInspection.Name = "cbxMainInspection";
            this.cbxMainInspection.SelectedIndexChanged += new System.EventHandler(this.cbxMainInspection_SelectedIndexChanged);
            // 
            // lblMainInspection
            // 
            resources.ApplyResources(this.lblMainInspection, "lblMainInspection");
            this.lblMainInspection.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblMainInspection.Name = "lblMainInspection";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnForward);
            this.panel1.Controls.Add(this.btnRewind);
            this.panel1.Controls.Add(this.btnNext);
            this.panel1.Controls.Add(this.btnPlay);
            this.panel1.Controls.Add(this.btnPrevious);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnForward
            // 
            this.btnForward.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnForward, "btnForward");
            this.btnForward.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.btnForward.FlatAppearance.BorderSize = 0;
            this.btnForward.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.btnForward.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.btnForward.Name = "btnForward";
            this.btnForward.UseVisualStyleBackColor = false;
            this.btnForward.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnForward_MouseDown);
            this.btnForward.MouseEnter += new System.EventHandler(this.btnForward_MouseEnter);
            this.btnForward.MouseLeave += new System.EventHandler(this.btnForward_MouseLeave);
            this.btnForward.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnForward_MouseUp);
            // 
            // btnRewind
            // 
            this.btnRewind.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnRewind, "btnRewind");
            this.btnRewind.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.btnRewind.FlatAppearance.BorderSize = 0;
            this.btnRewind.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.btnRewind.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.btnRewind.Name = "btnRewind";
            this.btnRewind.UseVisualStyleBackColor = false;
            this.btnRewind.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnRewind_MouseDown);
            this.btnRewind.MouseEnter += new System.EventHandler(this.btnRewind_MouseEnter);
            this.btnRewind.MouseLeave += new System.EventHandler(this.btnRewind_MouseLeave);
            this.btnRewind.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRewind_MouseUp);
            // 
            // btnNext
            // 
            this.btnNext.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.btnNext.FlatAppearance.BorderSize = 0;
            this.btnNext.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.btnNext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            this.btnNext.MouseEnter += new System.EventHandler(this.btnNext_MouseEnter);
            this.btnNext.MouseLeave += new System.EventHandler(this.btnNext_MouseLeave);
            // 
            // btnPlay
            // 
            this.btnPlay.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.btnPlay.FlatAppearance.BorderSize = 0;
            this.btnPlay.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.btnPlay.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.UseVisualStyleBackColor = false;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            this.btnPlay.MouseEnter += new System.EventHandler(this.btnPlay_MouseEnter);
            this.btnPlay.MouseLeave += new System.EventHandler(this.btnPlay_MouseLeave);
            // 
            // btnPrevious
            // 
            this.btnPrevious.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnPrevious, "btnPrevious");
            this.btnPrevious.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.btnPrevious.FlatAppearance.BorderSize = 0;
            this.btnPrevious.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.btnPrevious.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.UseVisualStyleBackColor = false;
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            this.btnPrevious.MouseEnter += new System.EventHandler(this.btnPrevious_MouseEnter);
            this.btnPrevious.MouseLeave += new System.EventHandler(this.btnPrevious_MouseLeave);
            // 
            // panelTools
            // 
            this.panelTools.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.panelTools.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            resources.ApplyResources(this.panelTools, "panelTools");
            this.panelTools.Name = "panelTools";
            // 
            // panelInfo
            // 
            resources.ApplyResources(this.panelInfo, "panelInfo");
            this.panelInfo.Name = "panelInfo";
            // 
            // playerTracker
            // 
            resources.ApplyResources(this.playerTracker, "playerTracker");
            this.playerTracker.Name = "playerTracker";
            // 
            // inspectionMenuBar
            // 
            resources.ApplyResources(this.inspectionMenuBar, "inspectionMenuBar");
            this.inspectionMenuBar.Name = "inspectionMenuBar";
            // 
            // InspectionEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.inspectionMenuBar);
            this.Name = "InspectionEditor";
            this.VisibleChanged += new System.EventHandler(this.InspectionEditor_VisibleChanged);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.splitContainerVideo.Panel1.ResumeLayout(false);
            this.splitContainerVideo.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerVideo)).EndInit();
            this.splitContainerVideo.ResumeLayout(false);
            this.videoPicsTab.ResumeLayout(false);
            this.videoPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axWMP)).EndInit();
            this.panelMsg.ResumeLayout(false);
            this.panelMsg.PerformLayout();
            this.bottomPanel.ResumeLayout(false);
            this.bottomPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


        private System.Windows.Forms.Panel bottomPanel;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.SplitContainer splitContainerVideo;
        private System.Windows.Forms.Button btnForward;
        private System.Windows.Forms.Button btnRewind;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.Button btnPlay;
        private PlayerTrackerControl playerTracker;
        private System.Windows.Forms.Label lblMainInspection;
        private System.Windows.Forms.ComboBox cbxMainInspection;
        private System.Windows.Forms.Label lblSecondInspection;
        private System.Windows.Forms.ComboBox cbxSecondInspection;

        private PanelInformation panelInfo;
        private PanelTools panelTools;
        InspectionMenuBar inspectionMenuBar;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolTip toolTipWMP;
        private System.Windows.Forms.Panel panelMsg;
        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.TabControl videoPicsTab;
        private System.Windows.Forms.TabPage videoPage;
        internal AxWMPLib.AxWindowsMediaPlayer axWMP;

    }
}
