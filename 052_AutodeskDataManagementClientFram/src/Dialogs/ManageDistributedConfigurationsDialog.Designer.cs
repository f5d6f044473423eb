namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
    partial class ManageDistributedConfigurationsDialog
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageDistributedConfigurationsDialog));
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_panelBottom = new System.Windows.Forms.Panel();
            this.m_buttonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_simpleButtonExitReset = new DevExpress.XtraEditors.SimpleButton();
            this.m_simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            this.m_simpleButtonHelp = new DevExpress.XtraEditors.SimpleButton();
            this.m_simpleButtonApply = new DevExpress.XtraEditors.SimpleButton();
            this.m_simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.m_resetTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_simpleButtonResetMode = new DevExpress.XtraEditors.SimpleButton();
            this.m_dropDownButtonReset = new DevExpress.XtraEditors.DropDownButton();
            this.m_popupMenuReset = new DevExpress.XtraBars.PopupMenu(this.components);
            this.m_barButtonItemResetDefault = new DevExpress.XtraBars.BarButtonItem();
            this.m_barButtonItemResetDistrib = new DevExpress.XtraBars.BarButtonItem();
            this.m_barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.m_barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.m_panelMain = new System.Windows.Forms.Panel();
            this.m_tableLayoutPanel.SuspendLayout();
            this.m_panelBottom.SuspendLayout();
            this.m_buttonsTableLayoutPanel.SuspendLayout();
            this.m_resetTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_popupMenuReset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barAndDockingController)).BeginInit();
            this.SuspendLayout();
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.m_panelBottom, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_panelMain, 0, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            // 
            // m_panelBottom
            // 
            this.m_panelBottom.Controls.Add(this.m_buttonsTableLayoutPanel);
            this.m_panelBottom.Controls.Add(this.m_resetTableLayoutPanel);
            resources.ApplyResources(this.m_panelBottom, "m_panelBottom");
            this.m_panelBottom.Name = "m_panelBottom";
            // 
            // m_buttonsTableLayoutPanel
            // 
            resources.ApplyResources(this.m_buttonsTableLayoutPanel, "m_buttonsTableLayoutPanel");
            this.m_buttonsTableLayoutPanel.Controls.Add(this.m_simpleButtonExitReset, 0, 0);
            this.m_buttonsTableLayoutPanel.Controls.Add(this.m_simpleButtonOk, 1, 0);
            this.m_buttonsTableLayoutPanel.Controls.Add(this.m_simpleButtonHelp, 4, 0);
            this.m_buttonsTableLayoutPanel.Controls.Add(this.m_simpleButtonApply, 3, 0);
            this.m_buttonsTableLayoutPanel.Controls.Add(this.m_simpleButtonCancel, 2, 0);
            this.m_buttonsTableLayoutPanel.Name = "m_buttonsTableLayoutPanel";
            // 
            // m_simpleButtonExitReset
            // 
            resources.ApplyResources(this.m_simpleButtonExitReset, "m_simpleButtonExitReset");
            this.m_simpleButtonExitReset.Name = "m_simpleButtonExitReset";
            this.m_simpleButtonExitReset.Click += new System.EventHandler(this.m_simpleButtonExitReset_Click);
            // 
            // m_simpleButtonOk
            // 
            resources.ApplyResources(this.m_simpleButtonOk, "m_simpleButtonOk");
            this.m_simpleButtonOk.Name = "m_simpleButtonOk";
            this.m_simpleButtonOk.Click += new System.EventHandler(this.m_simpleButtonOk_Click);
            // 
            // m_simpleButtonHelp
            // 
            resources.ApplyResources(this.m_simpleButtonHelp, "m_simpleButtonHelp");
            this.m_simpleButtonHelp.Name = "m_simpleButtonHelp";
            this.m_simpleButtonHelp.Click += new System.EventHandler(this.m_simpleButtonHelp_Click);
            // 
            // m_simpleButtonApply
            // 
            resources.ApplyResources(this.m_simpleButtonApply, "m_simpleButtonApply");
            this.m_simpleButtonApply.Name = "m_simpleButtonApply";
            this.m_simpleButtonApply.Click += new System.EventHandler(this.m_simpleButtonApply_Click);
            // 
            // m_simpleButtonCancel
            // 
            resources.ApplyResources(this.m_simpleButtonCancel, "m_simpleButtonCancel");
            this.m_simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_simpleButtonCancel.Name = "m_simpleButtonCancel";
            // 
            // m_resetTableLayoutPanel
            // 
            resources.ApplyResources(this.m_resetTableLayoutPanel, "m_resetTableLayoutPanel");
            this.m_resetTableLayoutPanel.Controls.Add(this.m_simpleButtonResetMode, 1, 0);
            this.m_resetTableLayoutPanel.Controls.Add(this.m_dropDownButtonReset, 0, 0);
            this.m_resetTableLayoutPanel.Name = "m_resetTableLayoutPanel";
            // 
            // m_simpleButtonResetMode
            // 
            resources.ApplyResources(this.m_simpleButtonResetMode, "m_simpleButtonResetMode");
            this.m_simpleButtonResetMode.Name = "m_simpleButtonResetMode";
            this.m_simpleButtonResetMode.Click += new System.EventHandler(this.m_simpleButtonResetModeClick);
            // 
            // m_dropDownButtonReset
            // 
            resources.ApplyResources(this.m_dropDownButtonReset, "m_dropDownButtonReset");
            this.m_dropDownButtonReset.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Hide;
            this.m_dropDownButtonReset.DropDownControl = this.m_popupMenuReset;
            this.m_dropDownButtonReset.Name = "m_dropDownButtonReset";
            // 
            // m_popupMenuReset
            // 
            this.m_popupMenuReset.DrawMenuSideStrip = DevExpress.Utils.DefaultBoolean.False;
            this.m_popupMenuReset.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.m_barButtonItemResetDefault),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_barButtonItemResetDistrib)});
            this.m_popupMenuReset.Manager = this.m_barManager;
            this.m_popupMenuReset.Name = "m_popupMenuReset";
            // 
            // m_barButtonItemResetDefault
            // 
            resources.ApplyResources(this.m_barButtonItemResetDefault, "m_barButtonItemResetDefault");
            this.m_barButtonItemResetDefault.Id = 1;
            this.m_barButtonItemResetDefault.Name = "m_barButtonItemResetDefault";
            this.m_barButtonItemResetDefault.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_barButtonItemResetDefault_ItemClick);
            // 
            // m_barButtonItemResetDistrib
            // 
            resources.ApplyResources(this.m_barButtonItemResetDistrib, "m_barButtonItemResetDistrib");
            this.m_barButtonItemResetDistrib.Id = 0;
            this.m_barButtonItemResetDistrib.Name = "m_barButtonItemResetDistrib";
            this.m_barButtonItemResetDistrib.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_barButtonItemResetDistrib_ItemClick);
            // 
            // m_barManager
            // 
            this.m_barManager.Controller = this.m_barAndDockingController;
            this.m_barManager.DockControls.Add(this.barDockControlTop);
            this.m_barManager.DockControls.Add(this.barDockControlBottom);
            this.m_barManager.DockControls.Add(this.barDockControlLeft);
            this.m_barManager.DockControls.Add(this.barDockControlRight);
            this.m_barManager.Form = this;
            this.m_barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.m_barButtonItemResetDistrib,
            this.m_barButtonItemResetDefault});
            this.m_barManager.MaxItemId = 2;
            this.m_barAndDockingController.PropertiesBar.AllowLinkLighting = false;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.m_barManager;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.m_barManager;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.m_barManager;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.m_barManager;
            // 
            // m_panelMain
            // 
            resources.ApplyResources(this.m_panelMain, "m_panelMain");
            this.m_panelMain.Name = "m_panelMain";
            // 
            // ManageDistributedConfigurationsDialog
            // 
            this.AcceptButton = this.m_simpleButtonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_simpleButtonCancel;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManageDistributedConfigurationsDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.m_panelBottom.ResumeLayout(false);
            this.m_panelBottom.PerformLayout();
            this.m_buttonsTableLayoutPanel.ResumeLayout(false);
            this.m_resetTableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_popupMenuReset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barAndDockingController)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private System.Windows.Forms.Panel m_panelBottom;
        private System.Windows.Forms.Panel m_panelMain;
        private DevExpress.XtraEditors.SimpleButton m_simpleButtonHelp;
        private DevExpress.XtraEditors.SimpleButton m_simpleButtonApply;
        private DevExpress.XtraEditors.DropDownButton m_dropDownButtonReset;
        private DevExpress.XtraEditors.SimpleButton m_simpleButtonCancel;
        private DevExpress.XtraBars.PopupMenu m_popupMenuReset;
        private DevExpress.XtraBars.BarManager m_barManager;
        private DevExpress.XtraBars.BarAndDockingController m_barAndDockingController;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem m_barButtonItemResetDefault;
        private DevExpress.XtraBars.BarButtonItem m_barButtonItemResetDistrib;
        private DevExpress.XtraEditors.SimpleButton m_simpleButtonResetMode;
        private DevExpress.XtraEditors.SimpleButton m_simpleButtonOk;
        private System.Windows.Forms.TableLayoutPanel m_buttonsTableLayoutPanel;
        private DevExpress.XtraEditors.SimpleButton m_simpleButtonExitReset;
        private System.Windows.Forms.TableLayoutPanel m_resetTableLayoutPanel;
    }
}
