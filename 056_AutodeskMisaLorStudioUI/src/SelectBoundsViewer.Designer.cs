namespace Autodesk.MisaLor.Studio.UI
{
    partial class SelectBoundsViewer
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && MisaLorStudio.GetInstance() != null)
            {
                MisaLorStudio.GetInstance().SiteConnection.SessionChanged -= new System.EventHandler(SiteConnection_SessionChanged);
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectBoundsViewer));
            this.toolBarMain = new System.Windows.Forms.ToolBar();
            this.selectButton = new System.Windows.Forms.ToolBarButton();
            this.panButton = new System.Windows.Forms.ToolBarButton();
            this.zoomRectButton = new System.Windows.Forms.ToolBarButton();
            this.separator2 = new System.Windows.Forms.ToolBarButton();
            this.zoomInButton = new System.Windows.Forms.ToolBarButton();
            this.zoomOutButton = new System.Windows.Forms.ToolBarButton();
            this.separator3 = new System.Windows.Forms.ToolBarButton();
            this.zoomExtentsButton = new System.Windows.Forms.ToolBarButton();
            this.zoomPrevButton = new System.Windows.Forms.ToolBarButton();
            this.zoomNextButton = new System.Windows.Forms.ToolBarButton();
            this.toolbarImageList = new System.Windows.Forms.ImageList(this.components);
            this.panelViewer = new System.Windows.Forms.Panel();
            this.labelInfo = new System.Windows.Forms.Label();
            this.panelViewer.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBarMain
            // 
            resources.ApplyResources(this.toolBarMain, "toolBarMain");
            this.toolBarMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.selectButton,
            this.panButton,
            this.zoomRectButton,
            this.separator2,
            this.zoomInButton,
            this.zoomOutButton,
            this.separator3,
            this.zoomExtentsButton,
            this.zoomPrevButton,
            this.zoomNextButton});
            this.toolBarMain.Divider = false;
            this.toolBarMain.ImageList = this.toolbarImageList;
            this.toolBarMain.Name = "toolBarMain";
            this.toolBarMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarMain_ButtonClick);
            // 
            // selectButton
            // 
            resources.ApplyResources(this.selectButton, "selectButton");
            this.selectButton.Name = "selectButton";
            // 
            // panButton
            // 
            resources.ApplyResources(this.panButton, "panButton");
            this.panButton.Name = "panButton";
            // 
            // zoomRectButton
            // 
            resources.ApplyResources(this.zoomRectButton, "zoomRectButton");
            this.zoomRectButton.Name = "zoomRectButton";
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            this.separator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // zoomInButton
            // 
            resources.ApplyResources(this.zoomInButton, "zoomInButton");
            this.zoomInButton.Name = "zoomInButton";
            // 
            // zoomOutButton
            // 
            resources.ApplyResources(this.zoomOutButton, "zoomOutButton");
            this.zoomOutButton.Name = "zoomOutButton";
            // 
            // separator3
            // 
            this.separator3.Name = "separator3";
            this.separator3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // zoomExtentsButton
            // 
            resources.ApplyResources(this.zoomExtentsButton, "zoomExtentsButton");
            this.zoomExtentsButton.Name = "zoomExtentsButton";
            // 
            // zoomPrevButton
            // 
            resources.ApplyResources(this.zoomPrevButton, "zoomPrevButton");
            this.zoomPrevButton.Name = "zoomPrevButton";
            // 
            // zoomNextButton
            // 
            resources.ApplyResources(this.zoomNextButton, "zoomNextButton");
            this.zoomNextButton.Name = "zoomNextButton";
            // 
            // toolbarImageList
            // 
            this.toolbarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarImageList.ImageStream")));
            this.toolbarImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.toolbarImageList.Images.SetKeyName(0, "");
            this.toolbarImageList.Images.SetKeyName(1, "");
            this.toolbarImageList.Images.SetKeyName(2, "");
            this.toolbarImageList.Images.SetKeyName(3, "");
            this.toolbarImageList.Images.SetKeyName(4, "");
            this.toolbarImageList.Images.SetKeyName(5, "");
            this.toolbarImageList.Images.SetKeyName(6, "");
            this.toolbarImageList.Images.SetKeyName(7, "");
            this.toolbarImageList.Images.SetKeyName(8, "refresh.png");
            this.toolbarImageList.Images.SetKeyName(9, "");
            this.toolbarImageList.Images.SetKeyName(10, "");
            // 
            // panelViewer
            // 
            this.panelViewer.Controls.Add(this.labelInfo);
            resources.ApplyResources(this.panelViewer, "panelViewer");
            this.panelViewer.Name = "panelViewer";
            // 
            // labelInfo
            // 
            resources.ApplyResources(this.labelInfo, "labelInfo");
            this.labelInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(187)))));
            this.labelInfo.Cursor = System.Windows.Forms.Cursors.No;
            this.labelInfo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.labelInfo.ForeColor = System.Drawing.Color.Black;
            this.labelInfo.Name = "labelInfo";
            // 
            // SelectBoundsViewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelViewer);
            this.Controls.Add(this.toolBarMain);
            this.Name = "SelectBoundsViewer";
            this.panelViewer.ResumeLayout(false);
            this.panelViewer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
