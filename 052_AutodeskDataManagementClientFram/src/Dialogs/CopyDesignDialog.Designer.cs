namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
    partial class CopyDesignDialog
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyDesignDialog));
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions1 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions2 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions3 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions customHeaderButtonImageOptions4 = new DevExpress.XtraBars.Docking.CustomHeaderButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_cloakedWarningTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_cloakedWarningLabel = new System.Windows.Forms.Label();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonItemHelp = new DevExpress.XtraBars.BarButtonItem();
            this.statusBarServerName = new DevExpress.XtraBars.BarStaticItem();
            this.statusBarVaultName = new DevExpress.XtraBars.BarStaticItem();
            this.statusBarUserName = new DevExpress.XtraBars.BarStaticItem();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.m_fileBarItem = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemLogin = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemLogout = new DevExpress.XtraBars.BarButtonItem();
            this.m_exportbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_importBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_addBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_clearTreeNodebarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_execCopyBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_exitBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_viewBarItem = new DevExpress.XtraBars.BarSubItem();
            this.barSubItemWindows = new DevExpress.XtraBars.BarSubItem();
            this.barSubItemGridView = new DevExpress.XtraBars.BarSubItem();
            this.barCheckItemShowTreeView = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemShowListView = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemShowFolderView = new DevExpress.XtraBars.BarCheckItem();
            this.m_showGridlinesBarCheckItem = new DevExpress.XtraBars.BarCheckItem();
            this.m_showBandingBarCheckItem = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemDrawingView = new DevExpress.XtraBars.BarCheckItem();
            this.m_showChildrenBarSubItem = new DevExpress.XtraBars.BarSubItem();
            this.m_attachmentsBarCheckItem = new DevExpress.XtraBars.BarCheckItem();
            this.m_libraryFilesBarCheckItem = new DevExpress.XtraBars.BarCheckItem();
            this.m_AutoColSizingBarCheckItem = new DevExpress.XtraBars.BarCheckItem();
            this.m_findBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_findAndReplaceBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.m_actionsBarItem = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemCopyAll = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCopyTopNodes = new DevExpress.XtraBars.BarButtonItem();
            this.m_copyBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_copyToBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_copyBranchBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_copyBranchToBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_reuseBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_reuseLibrariesBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_reuseAllBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_reuseBranchBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_reuseLibrariesBranchBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_replaceBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_excludeBarCheckItem = new DevExpress.XtraBars.BarCheckItem();
            this.m_detachBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_clearActionBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_goToFolderBarButtonItem = new DevExpress.XtraBars.BarSubItem();
            this.m_goToSourceFolderBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_goToDestFolderBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_optionsBarItem = new DevExpress.XtraBars.BarSubItem();
            this.m_numberSchemeBarSubItem = new DevExpress.XtraBars.BarSubItem();
            this.m_numSchemeConfigBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.m_actionRulesBarSubItem = new DevExpress.XtraBars.BarSubItem();
            this.m_actRulesDefineBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.barCheckItemAlwaysReuseLibraries = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemAutoCopyParents = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemLinkDrawingsAndModel = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemRemoveAttachments = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemSelectReferences = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemRemoveBOM = new DevExpress.XtraBars.BarCheckItem();
            this.m_barButtonItemConfigurePrompts = new DevExpress.XtraBars.BarButtonItem();
            this.m_barButtonItemManageDistrOptions = new DevExpress.XtraBars.BarButtonItem();
            this.m_helpBarItem = new DevExpress.XtraBars.BarSubItem();
            this.m_aboutVaultCDBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAbout = new DevExpress.XtraBars.BarButtonItem();
            this.barStandard = new DevExpress.XtraBars.Bar();
            this.barRuleSet = new DevExpress.XtraBars.Bar();
            this.barEditItemRuleSets = new DevExpress.XtraBars.BarEditItem();
            this.m_repositoryItemCBoxRuleSets = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barBehaviors = new DevExpress.XtraBars.Bar();
            this.barNumberingScheme = new DevExpress.XtraBars.Bar();
            this.m_barEditItemNumScheme = new DevExpress.XtraBars.BarEditItem();
            this.m_repositoryItemCBoxNumSchemes = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.m_barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelContainer1 = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanelFolders = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel4_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.copyDesignFolderViewControl = new Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign.CopyDesignFolderViewControl();
            this.dockPanelWhereUsed = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel2_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.copyDesignWhereUsedControl1 = new Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign.CopyDesignWhereUsedControl();
            this.dockPanelActions = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.copyDesignActionsControl1 = new Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign.CopyDesignActionsControl();
            this.dockPanelNaming = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel3_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.copyDesignNamingControl1 = new Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign.CopyDesignNamingControl();
            this.m_previewBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.viewSwitcher = new Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.ViewSwitcher();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_cloakedWarningTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_repositoryItemCBoxRuleSets)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_repositoryItemCBoxNumSchemes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barAndDockingController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.panelContainer1.SuspendLayout();
            this.dockPanelFolders.SuspendLayout();
            this.dockPanel4_Container.SuspendLayout();
            this.dockPanelWhereUsed.SuspendLayout();
            this.dockPanel2_Container.SuspendLayout();
            this.dockPanelActions.SuspendLayout();
            this.dockPanel1_Container.SuspendLayout();
            this.dockPanelNaming.SuspendLayout();
            this.dockPanel3_Container.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.Controls.Add(this.m_cloakedWarningTableLayoutPanel, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // m_cloakedWarningTableLayoutPanel
            // 
            resources.ApplyResources(this.m_cloakedWarningTableLayoutPanel, "m_cloakedWarningTableLayoutPanel");
            this.tableLayoutPanel1.SetColumnSpan(this.m_cloakedWarningTableLayoutPanel, 9);
            this.m_cloakedWarningTableLayoutPanel.Controls.Add(this.m_cloakedWarningLabel, 0, 0);
            this.m_cloakedWarningTableLayoutPanel.Name = "m_cloakedWarningTableLayoutPanel";
            // 
            // m_cloakedWarningLabel
            // 
            resources.ApplyResources(this.m_cloakedWarningLabel, "m_cloakedWarningLabel");
            this.m_cloakedWarningLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.m_cloakedWarningLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_cloakedWarningTableLayoutPanel.SetColumnSpan(this.m_cloakedWarningLabel, 9);
            this.m_cloakedWarningLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_cloakedWarningLabel.Name = "m_cloakedWarningLabel";
            // 
            // barManager1
            // 
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar2,
            this.barStandard,
            this.barRuleSet,
            this.barBehaviors,
            this.barNumberingScheme});
            this.barManager1.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager1.Categories"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager1.Categories1"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager1.Categories2"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager1.Categories3"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager1.Categories4")))});
            this.barManager1.Controller = this.m_barAndDockingController;
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.DockManager = this.dockManager1;
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barSubItemWindows,
            this.barSubItemGridView,
            this.barButtonItemHelp,
            this.barButtonItemCopyAll,
            this.barButtonItemCopyTopNodes,
            this.m_copyBarButtonItem,
            this.m_copyToBarButtonItem,
            this.m_copyBranchBarButtonItem,
            this.m_copyBranchToBarButtonItem,
            this.barButtonItemLogin,
            this.barButtonItemLogout,
            this.statusBarServerName,
            this.statusBarVaultName,
            this.statusBarUserName,
            this.barCheckItemDrawingView,
            this.barButtonItemAbout,
            this.m_fileBarItem,
            this.m_viewBarItem,
            this.m_actionsBarItem,
            this.m_optionsBarItem,
            this.m_helpBarItem,
            this.m_exportbarButtonItem,
            this.m_importBarButtonItem,
            this.m_addBarButtonItem,
            this.m_clearTreeNodebarButtonItem,
            this.m_execCopyBarButtonItem,
            this.m_exitBarButtonItem,
            this.m_previewBarButtonItem,
            this.m_showGridlinesBarCheckItem,
            this.m_showBandingBarCheckItem,
            this.m_showChildrenBarSubItem,
            this.m_attachmentsBarCheckItem,
            this.m_libraryFilesBarCheckItem,
            this.m_AutoColSizingBarCheckItem,
            this.m_findBarButtonItem,
            this.m_findAndReplaceBarButtonItem,
            this.barButtonItemRefresh,
            this.m_reuseBarButtonItem,
            this.m_reuseAllBarButtonItem,
            this.m_reuseBranchBarButtonItem,
            this.m_reuseLibrariesBarButtonItem,
            this.m_reuseLibrariesBranchBarButtonItem,
            this.m_replaceBarButtonItem,
            this.m_excludeBarCheckItem,
            this.m_detachBarButtonItem,
            this.m_clearActionBarButtonItem,
            this.m_goToFolderBarButtonItem,
            this.m_numberSchemeBarSubItem,
            this.m_numSchemeConfigBarButtonItem,
            this.m_actionRulesBarSubItem,
            this.m_actRulesDefineBarButtonItem,
            this.m_aboutVaultCDBarButtonItem,
            this.m_goToSourceFolderBarButtonItem,
            this.m_goToDestFolderBarButtonItem,
            this.barCheckItemShowTreeView,
            this.barCheckItemShowListView,
            this.barEditItemRuleSets,
            this.m_barEditItemNumScheme,
            this.barCheckItemAutoCopyParents,
            this.barCheckItemLinkDrawingsAndModel,
            this.barCheckItemRemoveAttachments,
            this.barCheckItemRemoveBOM,
            this.barCheckItemAlwaysReuseLibraries,
            this.barCheckItemSelectReferences,
            this.barCheckItemShowFolderView,
            this.m_barButtonItemManageDistrOptions,
            this.m_barButtonItemConfigurePrompts});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 89;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.m_repositoryItemCBoxRuleSets,
            this.m_repositoryItemCBoxNumSchemes});
            this.barManager1.StatusBar = this.bar1;
            this.barManager1.CreateCustomizationForm += new DevExpress.XtraBars.CreateCustomizationFormEventHandler(this.OnCreateCustomizationForm);
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 2";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.statusBarServerName),
            new DevExpress.XtraBars.LinkPersistInfo(this.statusBarVaultName),
            new DevExpress.XtraBars.LinkPersistInfo(this.statusBarUserName)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableClose = true;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.Hidden = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // barButtonItemHelp
            // 
            resources.ApplyResources(this.barButtonItemHelp, "barButtonItemHelp");
            this.barButtonItemHelp.CategoryGuid = new System.Guid("332db470-d9ae-4716-bf56-1ea81f28a281");
            this.barButtonItemHelp.Id = 6;
            this.barButtonItemHelp.ImageOptions.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.Help_16;
            this.barButtonItemHelp.Name = "barButtonItemHelp";
            this.barButtonItemHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemHelp_ItemClick);
            // 
            // statusBarServerName
            // 
            this.statusBarServerName.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            resources.ApplyResources(this.statusBarServerName, "statusBarServerName");
            this.statusBarServerName.Id = 9;
            this.statusBarServerName.Name = "statusBarServerName";
            // 
            // statusBarVaultName
            // 
            resources.ApplyResources(this.statusBarVaultName, "statusBarVaultName");
            this.statusBarVaultName.Id = 10;
            this.statusBarVaultName.Name = "statusBarVaultName";
            // 
            // statusBarUserName
            // 
            resources.ApplyResources(this.statusBarUserName, "statusBarUserName");
            this.statusBarUserName.Id = 11;
            this.statusBarUserName.Name = "statusBarUserName";
            // 
            // bar2
            // 
            this.bar2.BarName = "Main Menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.m_fileBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_viewBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_actionsBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_optionsBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_helpBarItem)});
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // m_fileBarItem
            // 
            resources.ApplyResources(this.m_fileBarItem, "m_fileBarItem");
            this.m_fileBarItem.Id = 24;
            this.m_fileBarItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemLogin),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemLogout),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_exportbarButtonItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_importBarButtonItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_addBarButtonItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_clearTreeNodebarButtonItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_execCopyBarButtonItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_exitBarButtonItem, true)});
            this.m_fileBarItem.Name = "m_fileBarItem";
            this.m_fileBarItem.Popup += new System.EventHandler(this.BarItem_Popup);
            // 
            // barButtonItemLogin
            // 
            resources.ApplyResources(this.barButtonItemLogin, "barButtonItemLogin");
            this.barButtonItemLogin.CategoryGuid = new System.Guid("9af9656b-14ab-435c-95c8-0217f57eb193");
            this.barButtonItemLogin.Id = 7;
            this.barButtonItemLogin.ImageOptions.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.LoggedIn_16;
            this.barButtonItemLogin.Name = "barButtonItemLogin";
            this.barButtonItemLogin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemLogin_ItemClick);
            // 
            // barButtonItemLogout
            // 
            resources.ApplyResources(this.barButtonItemLogout, "barButtonItemLogout");
            this.barButtonItemLogout.CategoryGuid = new System.Guid("9af9656b-14ab-435c-95c8-0217f57eb193");
            this.barButtonItemLogout.Id = 8;
            this.barButtonItemLogout.ImageOptions.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.LoggedOut_16;
            this.barButtonItemLogout.Name = "barButtonItemLogout";
            this.barButtonItemLogout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemLogOut_ItemClick);
            // 
            // m_exportbarButtonItem
            // 
            resources.ApplyResources(this.m_exportbarButtonItem, "m_exportbarButtonItem");
            this.m_exportbarButtonItem.CategoryGuid = new System.Guid("9af9656b-14ab-435c-95c8-0217f57eb193");
            this.m_exportbarButtonItem.Id = 36;
            this.m_exportbarButtonItem.Name = "m_exportbarButtonItem";
            this.m_exportbarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_importBarButtonItem
            // 
            resources.ApplyResources(this.m_importBarButtonItem, "m_importBarButtonItem");
            this.m_importBarButtonItem.CategoryGuid = new System.Guid("9af9656b-14ab-435c-95c8-0217f57eb193");
            this.m_importBarButtonItem.Id = 37;
            this.m_importBarButtonItem.Name = "m_importBarButtonItem";
            // 
            // m_addBarButtonItem
            // 
            resources.ApplyResources(this.m_addBarButtonItem, "m_addBarButtonItem");
            this.m_addBarButtonItem.CategoryGuid = new System.Guid("9af9656b-14ab-435c-95c8-0217f57eb193");
            this.m_addBarButtonItem.Id = 39;
            this.m_addBarButtonItem.ImageOptions.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.AddFiles_16;
            this.m_addBarButtonItem.Name = "m_addBarButtonItem";
            this.m_addBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_addBarButtonItem_ItemClick);
            // 
            // m_clearTreeNodebarButtonItem
            // 
            resources.ApplyResources(this.m_clearTreeNodebarButtonItem, "m_clearTreeNodebarButtonItem");
            this.m_clearTreeNodebarButtonItem.CategoryGuid = new System.Guid("9af9656b-14ab-435c-95c8-0217f57eb193");
            this.m_clearTreeNodebarButtonItem.Id = 40;
            this.m_clearTreeNodebarButtonItem.Name = "m_clearTreeNodebarButtonItem";
            this.m_clearTreeNodebarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_execCopyBarButtonItem
            // 
            resources.ApplyResources(this.m_execCopyBarButtonItem, "m_execCopyBarButtonItem");
            this.m_execCopyBarButtonItem.CategoryGuid = new System.Guid("9af9656b-14ab-435c-95c8-0217f57eb193");
            this.m_execCopyBarButtonItem.Id = 41;
            this.m_execCopyBarButtonItem.ImageOptions.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.ExecuteCopyAction_16;
            this.m_execCopyBarButtonItem.Name = "m_execCopyBarButtonItem";
            this.m_execCopyBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_execCopyBarButtonItem_ItemClick);
            // 
            // m_exitBarButtonItem
            // 
            resources.ApplyResources(this.m_exitBarButtonItem, "m_exitBarButtonItem");
            this.m_exitBarButtonItem.CategoryGuid = new System.Guid("9af9656b-14ab-435c-95c8-0217f57eb193");
            this.m_exitBarButtonItem.Id = 42;
            this.m_exitBarButtonItem.Name = "m_exitBarButtonItem";
            this.m_exitBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_exitBarButtonItem_ItemClick);
            // 
            // m_viewBarItem
            // 
            resources.ApplyResources(this.m_viewBarItem, "m_viewBarItem");
            this.m_viewBarItem.Id = 25;
            this.m_viewBarItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemWindows),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemGridView, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_showGridlinesBarCheckItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_showBandingBarCheckItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemDrawingView),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_showChildrenBarSubItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_AutoColSizingBarCheckItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_findBarButtonItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_findAndReplaceBarButtonItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRefresh, true)});
            this.m_viewBarItem.Name = "m_viewBarItem";
            this.m_viewBarItem.Popup += new System.EventHandler(this.m_viewBarItem_Popup);
            // 
            // barSubItemWindows
            // 
            resources.ApplyResources(this.barSubItemWindows, "barSubItemWindows");
            this.barSubItemWindows.CategoryGuid = new System.Guid("65fd44bc-9038-48b7-b75c-95c6aae83f18");
            this.barSubItemWindows.Id = 3;
            this.barSubItemWindows.Name = "barSubItemWindows";
            this.barSubItemWindows.GetItemData += new System.EventHandler(this.barSubItemWindows_GetItemData);
            this.barSubItemWindows.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSubItemWindows_ItemClick);
            // 
            // barSubItemGridView
            // 
            resources.ApplyResources(this.barSubItemGridView, "barSubItemGridView");
            this.barSubItemGridView.CategoryGuid = new System.Guid("65fd44bc-9038-48b7-b75c-95c6aae83f18");
            this.barSubItemGridView.Id = 72;
            this.barSubItemGridView.ImageOptions.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.Layout_16;
            this.barSubItemGridView.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemShowTreeView),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemShowListView),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemShowFolderView)});
            this.barSubItemGridView.Name = "barSubItemGridView";
            // 
            // barCheckItemShowTreeView
            // 
            resources.ApplyResources(this.barCheckItemShowTreeView, "barCheckItemShowTreeView");
            this.barCheckItemShowTreeView.Id = 73;
            this.barCheckItemShowTreeView.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.T))));
            this.barCheckItemShowTreeView.Name = "barCheckItemShowTreeView";
            this.barCheckItemShowTreeView.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemShowTreeView_CheckedChanged);
            // 
            // barCheckItemShowListView
            // 
            resources.ApplyResources(this.barCheckItemShowListView, "barCheckItemShowListView");
            this.barCheckItemShowListView.Id = 74;
            this.barCheckItemShowListView.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.L))));
            this.barCheckItemShowListView.Name = "barCheckItemShowListView";
            this.barCheckItemShowListView.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemShowListView_CheckedChanged);
            // 
            // barCheckItemShowFolderView
            // 
            resources.ApplyResources(this.barCheckItemShowFolderView, "barCheckItemShowFolderView");
            this.barCheckItemShowFolderView.Id = 84;
            this.barCheckItemShowFolderView.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.F))));
            this.barCheckItemShowFolderView.Name = "barCheckItemShowFolderView";
            this.barCheckItemShowFolderView.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemShowFolderView_CheckedChanged);
            // 
            // m_showGridlinesBarCheckItem
            // 
            resources.ApplyResources(this.m_showGridlinesBarCheckItem, "m_showGridlinesBarCheckItem");
            this.m_showGridlinesBarCheckItem.CategoryGuid = new System.Guid("65fd44bc-9038-48b7-b75c-95c6aae83f18");
            this.m_showGridlinesBarCheckItem.Id = 45;
            this.m_showGridlinesBarCheckItem.Name = "m_showGridlinesBarCheckItem";
            this.m_showGridlinesBarCheckItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_showGridlinesBarCheckIte_ItemClick);
            // 
            // m_showBandingBarCheckItem
            // 
            resources.ApplyResources(this.m_showBandingBarCheckItem, "m_showBandingBarCheckItem");
            this.m_showBandingBarCheckItem.CategoryGuid = new System.Guid("65fd44bc-9038-48b7-b75c-95c6aae83f18");
            this.m_showBandingBarCheckItem.Id = 46;
            this.m_showBandingBarCheckItem.Name = "m_showBandingBarCheckItem";
            this.m_showBandingBarCheckItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_showBandingBarButtonItem_ItemClick);
            // 
            // barCheckItemDrawingView
            // 
            resources.ApplyResources(this.barCheckItemDrawingView, "barCheckItemDrawingView");
            this.barCheckItemDrawingView.CategoryGuid = new System.Guid("65fd44bc-9038-48b7-b75c-95c6aae83f18");
            this.barCheckItemDrawingView.Id = 15;
            this.barCheckItemDrawingView.Name = "barCheckItemDrawingView";
            this.barCheckItemDrawingView.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemDrawingView_CheckedChanged);
            // 
            // m_showChildrenBarSubItem
            // 
            resources.ApplyResources(this.m_showChildrenBarSubItem, "m_showChildrenBarSubItem");
            this.m_showChildrenBarSubItem.CategoryGuid = new System.Guid("65fd44bc-9038-48b7-b75c-95c6aae83f18");
            this.m_showChildrenBarSubItem.Id = 48;
            this.m_showChildrenBarSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.m_attachmentsBarCheckItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_libraryFilesBarCheckItem)});
            this.m_showChildrenBarSubItem.Name = "m_showChildrenBarSubItem";
            this.m_showChildrenBarSubItem.Popup += new System.EventHandler(this.m_showChildrenBarSubItem_Popup);
            // 
            // m_attachmentsBarCheckItem
            // 
            resources.ApplyResources(this.m_attachmentsBarCheckItem, "m_attachmentsBarCheckItem");
            this.m_attachmentsBarCheckItem.CategoryGuid = new System.Guid("65fd44bc-9038-48b7-b75c-95c6aae83f18");
            this.m_attachmentsBarCheckItem.Id = 52;
            this.m_attachmentsBarCheckItem.Name = "m_attachmentsBarCheckItem";
            this.m_attachmentsBarCheckItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barMenuchildOptionChanged);
            // 
            // m_libraryFilesBarCheckItem
            // 
            this.m_libraryFilesBarCheckItem.BindableChecked = true;
            resources.ApplyResources(this.m_libraryFilesBarCheckItem, "m_libraryFilesBarCheckItem");
            this.m_libraryFilesBarCheckItem.CategoryGuid = new System.Guid("65fd44bc-9038-48b7-b75c-95c6aae83f18");
            this.m_libraryFilesBarCheckItem.Checked = true;
            this.m_libraryFilesBarCheckItem.Id = 53;
            this.m_libraryFilesBarCheckItem.Name = "m_libraryFilesBarCheckItem";
            this.m_libraryFilesBarCheckItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barMenuchildOptionChanged);
            // 
            // m_AutoColSizingBarCheckItem
            // 
            resources.ApplyResources(this.m_AutoColSizingBarCheckItem, "m_AutoColSizingBarCheckItem");
            this.m_AutoColSizingBarCheckItem.CategoryGuid = new System.Guid("65fd44bc-9038-48b7-b75c-95c6aae83f18");
            this.m_AutoColSizingBarCheckItem.Id = 49;
            this.m_AutoColSizingBarCheckItem.Name = "m_AutoColSizingBarCheckItem";
            this.m_AutoColSizingBarCheckItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_AutoColSizingBarCheckItem_ItemClick);
            // 
            // m_findBarButtonItem
            // 
            resources.ApplyResources(this.m_findBarButtonItem, "m_findBarButtonItem");
            this.m_findBarButtonItem.CategoryGuid = new System.Guid("65fd44bc-9038-48b7-b75c-95c6aae83f18");
            this.m_findBarButtonItem.Id = 50;
            this.m_findBarButtonItem.ImageOptions.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.BasicSearchSearched_16;
            this.m_findBarButtonItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F))));
            this.m_findBarButtonItem.Name = "m_findBarButtonItem";
            this.m_findBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_findBarButtonItem_ItemClick);
            // 
            // m_findAndReplaceBarButtonItem
            // 
            resources.ApplyResources(this.m_findAndReplaceBarButtonItem, "m_findAndReplaceBarButtonItem");
            this.m_findAndReplaceBarButtonItem.CategoryGuid = new System.Guid("65fd44bc-9038-48b7-b75c-95c6aae83f18");
            this.m_findAndReplaceBarButtonItem.Id = 51;
            this.m_findAndReplaceBarButtonItem.ImageOptions.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.FinadandReplace_16;
            this.m_findAndReplaceBarButtonItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H))));
            this.m_findAndReplaceBarButtonItem.Name = "m_findAndReplaceBarButtonItem";
            this.m_findAndReplaceBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_findAndReplaceBarButtonItem_ItemClick);
            // 
            // barButtonItemRefresh
            // 
            resources.ApplyResources(this.barButtonItemRefresh, "barButtonItemRefresh");
            this.barButtonItemRefresh.CategoryGuid = new System.Guid("65fd44bc-9038-48b7-b75c-95c6aae83f18");
            this.barButtonItemRefresh.Id = 22;
            this.barButtonItemRefresh.ImageOptions.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.Refresh_16;
            this.barButtonItemRefresh.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F5);
            this.barButtonItemRefresh.Name = "barButtonItemRefresh";
            this.barButtonItemRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemRefresh_ItemClick);
            // 
            // m_actionsBarItem
            // 
            resources.ApplyResources(this.m_actionsBarItem, "m_actionsBarItem");
            this.m_actionsBarItem.Id = 26;
            this.m_actionsBarItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCopyAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCopyTopNodes),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_copyBarButtonItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_copyToBarButtonItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_copyBranchBarButtonItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_copyBranchToBarButtonItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_reuseBarButtonItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_reuseLibrariesBarButtonItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_reuseAllBarButtonItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_reuseBranchBarButtonItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_reuseLibrariesBranchBarButtonItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_replaceBarButtonItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_excludeBarCheckItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_detachBarButtonItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_clearActionBarButtonItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_goToFolderBarButtonItem, true)});
            this.m_actionsBarItem.Name = "m_actionsBarItem";
            // 
            // barButtonItemCopyAll
            // 
            resources.ApplyResources(this.barButtonItemCopyAll, "barButtonItemCopyAll");
            this.barButtonItemCopyAll.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.barButtonItemCopyAll.Id = 20;
            this.barButtonItemCopyAll.Name = "barButtonItemCopyAll";
            this.barButtonItemCopyAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCopyAll_ItemClick);
            // 
            // barButtonItemCopyTopNodes
            // 
            resources.ApplyResources(this.barButtonItemCopyTopNodes, "barButtonItemCopyTopNodes");
            this.barButtonItemCopyTopNodes.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.barButtonItemCopyTopNodes.Id = 16;
            this.barButtonItemCopyTopNodes.Name = "barButtonItemCopyTopNodes";
            this.barButtonItemCopyTopNodes.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCopyTopNodes_ItemClick);
            // 
            // m_copyBarButtonItem
            // 
            resources.ApplyResources(this.m_copyBarButtonItem, "m_copyBarButtonItem");
            this.m_copyBarButtonItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_copyBarButtonItem.Id = 54;
            this.m_copyBarButtonItem.Name = "m_copyBarButtonItem";
            this.m_copyBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_copyToBarButtonItem
            // 
            resources.ApplyResources(this.m_copyToBarButtonItem, "m_copyToBarButtonItem");
            this.m_copyToBarButtonItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_copyToBarButtonItem.Id = 55;
            this.m_copyToBarButtonItem.Name = "m_copyToBarButtonItem";
            this.m_copyToBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_copyBranchBarButtonItem
            // 
            resources.ApplyResources(this.m_copyBranchBarButtonItem, "m_copyBranchBarButtonItem");
            this.m_copyBranchBarButtonItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_copyBranchBarButtonItem.Id = 56;
            this.m_copyBranchBarButtonItem.Name = "m_copyBranchBarButtonItem";
            this.m_copyBranchBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_copyBranchToBarButtonItem
            // 
            resources.ApplyResources(this.m_copyBranchToBarButtonItem, "m_copyBranchToBarButtonItem");
            this.m_copyBranchToBarButtonItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_copyBranchToBarButtonItem.Id = 57;
            this.m_copyBranchToBarButtonItem.Name = "m_copyBranchToBarButtonItem";
            this.m_copyBranchToBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_reuseBarButtonItem
            // 
            resources.ApplyResources(this.m_reuseBarButtonItem, "m_reuseBarButtonItem");
            this.m_reuseBarButtonItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_reuseBarButtonItem.Id = 58;
            this.m_reuseBarButtonItem.Name = "m_reuseBarButtonItem";
            this.m_reuseBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_reuseLibrariesBarButtonItem
            // 
            resources.ApplyResources(this.m_reuseLibrariesBarButtonItem, "m_reuseLibrariesBarButtonItem");
            this.m_reuseLibrariesBarButtonItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_reuseLibrariesBarButtonItem.Id = 60;
            this.m_reuseLibrariesBarButtonItem.Name = "m_reuseLibrariesBarButtonItem";
            this.m_reuseLibrariesBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_reuseAllBarButtonItem
            // 
            resources.ApplyResources(this.m_reuseAllBarButtonItem, "m_reuseAllBarButtonItem");
            this.m_reuseAllBarButtonItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_reuseAllBarButtonItem.Id = 76;
            this.m_reuseAllBarButtonItem.Name = "m_reuseAllBarButtonItem";
            this.m_reuseAllBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_reuseBranchBarButtonItem
            // 
            resources.ApplyResources(this.m_reuseBranchBarButtonItem, "m_reuseBranchBarButtonItem");
            this.m_reuseBranchBarButtonItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_reuseBranchBarButtonItem.Id = 59;
            this.m_reuseBranchBarButtonItem.Name = "m_reuseBranchBarButtonItem";
            this.m_reuseBranchBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_reuseLibrariesBranchBarButtonItem
            // 
            resources.ApplyResources(this.m_reuseLibrariesBranchBarButtonItem, "m_reuseLibrariesBranchBarButtonItem");
            this.m_reuseLibrariesBranchBarButtonItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_reuseLibrariesBranchBarButtonItem.Id = 61;
            this.m_reuseLibrariesBranchBarButtonItem.Name = "m_reuseLibrariesBranchBarButtonItem";
            this.m_reuseLibrariesBranchBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_replaceBarButtonItem
            // 
            resources.ApplyResources(this.m_replaceBarButtonItem, "m_replaceBarButtonItem");
            this.m_replaceBarButtonItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_replaceBarButtonItem.Id = 62;
            this.m_replaceBarButtonItem.Name = "m_replaceBarButtonItem";
            this.m_replaceBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_excludeBarCheckItem
            // 
            resources.ApplyResources(this.m_excludeBarCheckItem, "m_excludeBarCheckItem");
            this.m_excludeBarCheckItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_excludeBarCheckItem.Id = 63;
            this.m_excludeBarCheckItem.Name = "m_excludeBarCheckItem";
            this.m_excludeBarCheckItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_detachBarButtonItem
            // 
            resources.ApplyResources(this.m_detachBarButtonItem, "m_detachBarButtonItem");
            this.m_detachBarButtonItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_detachBarButtonItem.Id = 64;
            this.m_detachBarButtonItem.Name = "m_detachBarButtonItem";
            this.m_detachBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_clearActionBarButtonItem
            // 
            resources.ApplyResources(this.m_clearActionBarButtonItem, "m_clearActionBarButtonItem");
            this.m_clearActionBarButtonItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_clearActionBarButtonItem.Id = 75;
            this.m_clearActionBarButtonItem.Name = "m_clearActionBarButtonItem";
            this.m_clearActionBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_goToFolderBarButtonItem
            // 
            resources.ApplyResources(this.m_goToFolderBarButtonItem, "m_goToFolderBarButtonItem");
            this.m_goToFolderBarButtonItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_goToFolderBarButtonItem.Id = 47;
            this.m_goToFolderBarButtonItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.m_goToSourceFolderBarButtonItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_goToDestFolderBarButtonItem)});
            this.m_goToFolderBarButtonItem.Name = "m_goToFolderBarButtonItem";
            this.m_goToFolderBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_goToSourceFolderBarButtonItem
            // 
            resources.ApplyResources(this.m_goToSourceFolderBarButtonItem, "m_goToSourceFolderBarButtonItem");
            this.m_goToSourceFolderBarButtonItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_goToSourceFolderBarButtonItem.Id = 70;
            this.m_goToSourceFolderBarButtonItem.Name = "m_goToSourceFolderBarButtonItem";
            this.m_goToSourceFolderBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_goToDestFolderBarButtonItem
            // 
            resources.ApplyResources(this.m_goToDestFolderBarButtonItem, "m_goToDestFolderBarButtonItem");
            this.m_goToDestFolderBarButtonItem.CategoryGuid = new System.Guid("2bdc7ceb-c6ab-4da7-a606-842e9ffa03dc");
            this.m_goToDestFolderBarButtonItem.Id = 71;
            this.m_goToDestFolderBarButtonItem.Name = "m_goToDestFolderBarButtonItem";
            this.m_goToDestFolderBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuButtonBar_ItemClick);
            // 
            // m_optionsBarItem
            // 
            resources.ApplyResources(this.m_optionsBarItem, "m_optionsBarItem");
            this.m_optionsBarItem.Id = 27;
            this.m_optionsBarItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.m_numberSchemeBarSubItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_actionRulesBarSubItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemAlwaysReuseLibraries),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemAutoCopyParents),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemLinkDrawingsAndModel),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemRemoveAttachments),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemSelectReferences),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemRemoveBOM),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_barButtonItemConfigurePrompts, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_barButtonItemManageDistrOptions)});
            this.m_optionsBarItem.Name = "m_optionsBarItem";
            // 
            // m_numberSchemeBarSubItem
            // 
            resources.ApplyResources(this.m_numberSchemeBarSubItem, "m_numberSchemeBarSubItem");
            this.m_numberSchemeBarSubItem.Id = 65;
            this.m_numberSchemeBarSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.m_numSchemeConfigBarButtonItem)});
            this.m_numberSchemeBarSubItem.Name = "m_numberSchemeBarSubItem";
            this.m_numberSchemeBarSubItem.Popup += new System.EventHandler(this.m_numberSchemeBarSubItem_Popup);
            // 
            // m_numSchemeConfigBarButtonItem
            // 
            resources.ApplyResources(this.m_numSchemeConfigBarButtonItem, "m_numSchemeConfigBarButtonItem");
            this.m_numSchemeConfigBarButtonItem.CategoryGuid = new System.Guid("9bf9d502-9e1f-4dc8-a180-b20a5db6407e");
            this.m_numSchemeConfigBarButtonItem.Id = 66;
            this.m_numSchemeConfigBarButtonItem.ImageOptions.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.NumberingScheme_16;
            this.m_numSchemeConfigBarButtonItem.Name = "m_numSchemeConfigBarButtonItem";
            this.m_numSchemeConfigBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNamingSchemes_ItemClick);
            // 
            // m_actionRulesBarSubItem
            // 
            resources.ApplyResources(this.m_actionRulesBarSubItem, "m_actionRulesBarSubItem");
            this.m_actionRulesBarSubItem.Id = 67;
            this.m_actionRulesBarSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.m_actRulesDefineBarButtonItem)});
            this.m_actionRulesBarSubItem.Name = "m_actionRulesBarSubItem";
            this.m_actionRulesBarSubItem.Popup += new System.EventHandler(this.m_actionRulesBarSubItem_Popup);
            // 
            // m_actRulesDefineBarButtonItem
            // 
            resources.ApplyResources(this.m_actRulesDefineBarButtonItem, "m_actRulesDefineBarButtonItem");
            this.m_actRulesDefineBarButtonItem.CategoryGuid = new System.Guid("9bf9d502-9e1f-4dc8-a180-b20a5db6407e");
            this.m_actRulesDefineBarButtonItem.Id = 68;
            this.m_actRulesDefineBarButtonItem.ImageOptions.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.RuleSetSelection_16;
            this.m_actRulesDefineBarButtonItem.Name = "m_actRulesDefineBarButtonItem";
            this.m_actRulesDefineBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemActionRules_ItemClick);
            // 
            // barCheckItemAlwaysReuseLibraries
            // 
            resources.ApplyResources(this.barCheckItemAlwaysReuseLibraries, "barCheckItemAlwaysReuseLibraries");
            this.barCheckItemAlwaysReuseLibraries.CategoryGuid = new System.Guid("9bf9d502-9e1f-4dc8-a180-b20a5db6407e");
            this.barCheckItemAlwaysReuseLibraries.Id = 78;
            this.barCheckItemAlwaysReuseLibraries.Name = "barCheckItemAlwaysReuseLibraries";
            this.barCheckItemAlwaysReuseLibraries.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemReuseLibraries_CheckedChanged);
            // 
            // barCheckItemAutoCopyParents
            // 
            resources.ApplyResources(this.barCheckItemAutoCopyParents, "barCheckItemAutoCopyParents");
            this.barCheckItemAutoCopyParents.CategoryGuid = new System.Guid("9bf9d502-9e1f-4dc8-a180-b20a5db6407e");
            this.barCheckItemAutoCopyParents.Id = 18;
            this.barCheckItemAutoCopyParents.Name = "barCheckItemAutoCopyParents";
            this.barCheckItemAutoCopyParents.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemAutoCopyParents_CheckedChanged);
            // 
            // barCheckItemLinkDrawingsAndModel
            // 
            resources.ApplyResources(this.barCheckItemLinkDrawingsAndModel, "barCheckItemLinkDrawingsAndModel");
            this.barCheckItemLinkDrawingsAndModel.CategoryGuid = new System.Guid("9bf9d502-9e1f-4dc8-a180-b20a5db6407e");
            this.barCheckItemLinkDrawingsAndModel.Id = 19;
            this.barCheckItemLinkDrawingsAndModel.Name = "barCheckItemLinkDrawingsAndModel";
            this.barCheckItemLinkDrawingsAndModel.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemLinkDrawingsAndModel_CheckedChanged);
            // 
            // barCheckItemRemoveAttachments
            // 
            resources.ApplyResources(this.barCheckItemRemoveAttachments, "barCheckItemRemoveAttachments");
            this.barCheckItemRemoveAttachments.CategoryGuid = new System.Guid("9bf9d502-9e1f-4dc8-a180-b20a5db6407e");
            this.barCheckItemRemoveAttachments.Id = 79;
            this.barCheckItemRemoveAttachments.Name = "barCheckItemRemoveAttachments";
            this.barCheckItemRemoveAttachments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemRemoveAttachments_ItemClick);
            // 
            // barCheckItemSelectReferences
            // 
            this.barCheckItemSelectReferences.BindableChecked = true;
            resources.ApplyResources(this.barCheckItemSelectReferences, "barCheckItemSelectReferences");
            this.barCheckItemSelectReferences.CategoryGuid = new System.Guid("9bf9d502-9e1f-4dc8-a180-b20a5db6407e");
            this.barCheckItemSelectReferences.Checked = true;
            this.barCheckItemSelectReferences.Id = 13;
            this.barCheckItemSelectReferences.Name = "barCheckItemSelectReferences";
            this.barCheckItemSelectReferences.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemSelectReferences_CheckedChanged);
            // 
            // barCheckItemRemoveBOM
            // 
            resources.ApplyResources(this.barCheckItemRemoveBOM, "barCheckItemRemoveBOM");
            this.barCheckItemRemoveBOM.CategoryGuid = new System.Guid("9bf9d502-9e1f-4dc8-a180-b20a5db6407e");
            this.barCheckItemRemoveBOM.Id = 77;
            this.barCheckItemRemoveBOM.Name = "barCheckItemRemoveBOM";
            this.barCheckItemRemoveBOM.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemRemoveBOM_ItemClick);
            // 
            // m_barButtonItemConfigurePrompts
            // 
            resources.ApplyResources(this.m_barButtonItemConfigurePrompts, "m_barButtonItemConfigurePrompts");
            this.m_barButtonItemConfigurePrompts.Id = 88;
            this.m_barButtonItemConfigurePrompts.Name = "m_barButtonItemConfigurePrompts";
            this.m_barButtonItemConfigurePrompts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_barButtonItemConfigurePrompts_ItemClick);
            // 
            // m_barButtonItemManageDistrOptions
            // 
            resources.ApplyResources(this.m_barButtonItemManageDistrOptions, "m_barButtonItemManageDistrOptions");
            this.m_barButtonItemManageDistrOptions.Id = 87;
            this.m_barButtonItemManageDistrOptions.Name = "m_barButtonItemManageDistrOptions";
            this.m_barButtonItemManageDistrOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_barButtonItemManageDistrOptions_ItemClick);
            // 
            // m_helpBarItem
            // 
            resources.ApplyResources(this.m_helpBarItem, "m_helpBarItem");
            this.m_helpBarItem.Id = 28;
            this.m_helpBarItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.m_aboutVaultCDBarButtonItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAbout)});
            this.m_helpBarItem.Name = "m_helpBarItem";
            // 
            // m_aboutVaultCDBarButtonItem
            // 
            resources.ApplyResources(this.m_aboutVaultCDBarButtonItem, "m_aboutVaultCDBarButtonItem");
            this.m_aboutVaultCDBarButtonItem.Id = 69;
            this.m_aboutVaultCDBarButtonItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F1);
            this.m_aboutVaultCDBarButtonItem.Name = "m_aboutVaultCDBarButtonItem";
            this.m_aboutVaultCDBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemHelp_ItemClick);
            // 
            // barButtonItemAbout
            // 
            resources.ApplyResources(this.barButtonItemAbout, "barButtonItemAbout");
            this.barButtonItemAbout.CategoryGuid = new System.Guid("332db470-d9ae-4716-bf56-1ea81f28a281");
            this.barButtonItemAbout.Id = 21;
            this.barButtonItemAbout.Name = "barButtonItemAbout";
            this.barButtonItemAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAbout_ItemClick);
            // 
            // barStandard
            // 
            this.barStandard.BarName = "Standard";
            this.barStandard.DockCol = 0;
            this.barStandard.DockRow = 1;
            this.barStandard.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barStandard.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonItemLogin, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonItemLogout, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_addBarButtonItem, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_execCopyBarButtonItem, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            resources.ApplyResources(this.barStandard, "barStandard");
            // 
            // barRuleSet
            // 
            this.barRuleSet.BarName = "Rule Set";
            this.barRuleSet.DockCol = 1;
            this.barRuleSet.DockRow = 1;
            this.barRuleSet.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barRuleSet.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_actRulesDefineBarButtonItem, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditItemRuleSets, true)});
            resources.ApplyResources(this.barRuleSet, "barRuleSet");
            // 
            // barEditItemRuleSets
            // 
            this.barEditItemRuleSets.CategoryGuid = new System.Guid("9bf9d502-9e1f-4dc8-a180-b20a5db6407e");
            this.barEditItemRuleSets.Edit = this.m_repositoryItemCBoxRuleSets;
            resources.ApplyResources(this.barEditItemRuleSets, "barEditItemRuleSets");
            this.barEditItemRuleSets.Id = 82;
            this.barEditItemRuleSets.Name = "barEditItemRuleSets";
            // 
            // m_repositoryItemCBoxRuleSets
            // 
            resources.ApplyResources(this.m_repositoryItemCBoxRuleSets, "m_repositoryItemCBoxRuleSets");
            this.m_repositoryItemCBoxRuleSets.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_repositoryItemCBoxRuleSets.Buttons"))))});
            this.m_repositoryItemCBoxRuleSets.Name = "m_repositoryItemCBoxRuleSets";
            this.m_repositoryItemCBoxRuleSets.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.m_repositoryItemCBoxRuleSets.SelectedValueChanged += new System.EventHandler(this.m_repositoryItemCBoxRuleSets_SelectedValueChanged);
            this.m_repositoryItemCBoxRuleSets.BeforePopup += new System.EventHandler(this.m_repositoryItemCBoxRuleSets_BeforePopup);
            // 
            // barBehaviors
            // 
            this.barBehaviors.BarName = "Behaviors";
            this.barBehaviors.DockCol = 0;
            this.barBehaviors.DockRow = 2;
            this.barBehaviors.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barBehaviors.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonItemRefresh, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barSubItemGridView, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_findBarButtonItem, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_findAndReplaceBarButtonItem, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            resources.ApplyResources(this.barBehaviors, "barBehaviors");
            // 
            // barNumberingScheme
            // 
            this.barNumberingScheme.BarName = "Numbering Scheme";
            this.barNumberingScheme.DockCol = 1;
            this.barNumberingScheme.DockRow = 2;
            this.barNumberingScheme.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barNumberingScheme.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_numSchemeConfigBarButtonItem, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_barEditItemNumScheme, true)});
            resources.ApplyResources(this.barNumberingScheme, "barNumberingScheme");
            // 
            // m_barEditItemNumScheme
            // 
            this.m_barEditItemNumScheme.CategoryGuid = new System.Guid("9bf9d502-9e1f-4dc8-a180-b20a5db6407e");
            this.m_barEditItemNumScheme.Edit = this.m_repositoryItemCBoxNumSchemes;
            resources.ApplyResources(this.m_barEditItemNumScheme, "m_barEditItemNumScheme");
            this.m_barEditItemNumScheme.Id = 83;
            this.m_barEditItemNumScheme.Name = "m_barEditItemNumScheme";
            // 
            // m_repositoryItemCBoxNumSchemes
            // 
            resources.ApplyResources(this.m_repositoryItemCBoxNumSchemes, "m_repositoryItemCBoxNumSchemes");
            this.m_repositoryItemCBoxNumSchemes.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_repositoryItemCBoxNumSchemes.Buttons"))))});
            this.m_repositoryItemCBoxNumSchemes.Name = "m_repositoryItemCBoxNumSchemes";
            this.m_repositoryItemCBoxNumSchemes.SelectedValueChanged += new System.EventHandler(this.m_repositoryItemCBoxNumSchemes_SelectedValueChanged);
            this.m_repositoryItemCBoxNumSchemes.BeforePopup += new System.EventHandler(this.m_repositoryItemCBoxNumSchemes_BeforePopup);
            // 
            // m_barAndDockingController
            // 
            this.m_barAndDockingController.PropertiesBar.AllowLinkLighting = false;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // dockManager1
            // 
            this.dockManager1.Controller = this.m_barAndDockingController;
            this.dockManager1.Form = this;
            this.dockManager1.Images = this.imageList1;
            this.dockManager1.MenuManager = this.barManager1;
            this.dockManager1.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.panelContainer1});
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            this.dockManager1.Docking += new DevExpress.XtraBars.Docking.DockingEventHandler(this.dockManager1_Docking);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "CopyDesignTab_Actions_32.png");
            this.imageList1.Images.SetKeyName(1, "CopyDesignTab_Naming_32.png");
            this.imageList1.Images.SetKeyName(2, "CopyDesignTab_WhereUsed_32.png");
            this.imageList1.Images.SetKeyName(3, "CopyDesignTab_FolderView_32.png");
            // 
            // panelContainer1
            // 
            this.panelContainer1.ActiveChild = this.dockPanelFolders;
            this.panelContainer1.Controls.Add(this.dockPanelWhereUsed);
            this.panelContainer1.Controls.Add(this.dockPanelActions);
            this.panelContainer1.Controls.Add(this.dockPanelNaming);
            this.panelContainer1.Controls.Add(this.dockPanelFolders);
            this.panelContainer1.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.panelContainer1.FloatVertical = true;
            this.panelContainer1.ID = new System.Guid("dba1b97c-e4c9-486f-92c0-449143a11f3e");
            this.panelContainer1.ImageOptions.ImageIndex = ((int)(resources.GetObject("panelContainer1.ImageOptions.ImageIndex")));
            resources.ApplyResources(this.panelContainer1, "panelContainer1");
            this.panelContainer1.Name = "panelContainer1";
            this.panelContainer1.OriginalSize = new System.Drawing.Size(260, 200);
            this.panelContainer1.Tabbed = true;
            // 
            // dockPanelFolders
            // 
            this.dockPanelFolders.Controls.Add(this.dockPanel4_Container);
            customHeaderButtonImageOptions1.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.Help_16;
            this.dockPanelFolders.CustomHeaderButtons.AddRange(new DevExpress.XtraBars.Docking2010.IButton[] {
            new DevExpress.XtraBars.Docking.CustomHeaderButton(resources.GetString("dockPanelFolders.CustomHeaderButtons"), ((bool)(resources.GetObject("dockPanelFolders.CustomHeaderButtons1"))), customHeaderButtonImageOptions1, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("dockPanelFolders.CustomHeaderButtons2"))), resources.GetString("dockPanelFolders.CustomHeaderButtons3"), ((int)(resources.GetObject("dockPanelFolders.CustomHeaderButtons4"))), ((bool)(resources.GetObject("dockPanelFolders.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("dockPanelFolders.CustomHeaderButtons6"))), ((bool)(resources.GetObject("dockPanelFolders.CustomHeaderButtons7"))), ((bool)(resources.GetObject("dockPanelFolders.CustomHeaderButtons8"))), ((bool)(resources.GetObject("dockPanelFolders.CustomHeaderButtons9"))), serializableAppearanceObject1, resources.GetObject("dockPanelFolders.CustomHeaderButtons10"), ((int)(resources.GetObject("dockPanelFolders.CustomHeaderButtons11"))))});
            this.dockPanelFolders.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            resources.ApplyResources(this.dockPanelFolders, "dockPanelFolders");
            this.dockPanelFolders.ID = new System.Guid("9c2db3ac-1175-46cf-b738-7fade518b30a");
            this.dockPanelFolders.ImageOptions.ImageIndex = ((int)(resources.GetObject("dockPanelFolders.ImageOptions.ImageIndex")));
            this.dockPanelFolders.Name = "dockPanelFolders";
            this.dockPanelFolders.OriginalSize = new System.Drawing.Size(254, 391);
            this.dockPanelFolders.Tag = "FolderPanel";
            this.dockPanelFolders.CustomButtonClick += new DevExpress.XtraBars.Docking2010.ButtonEventHandler(this.dockPanelFolders_CustomButtonClick);
            this.dockPanelFolders.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.dockPanelFolders_ClosedPanel);
            // 
            // dockPanel4_Container
            // 
            this.dockPanel4_Container.Controls.Add(this.copyDesignFolderViewControl);
            resources.ApplyResources(this.dockPanel4_Container, "dockPanel4_Container");
            this.dockPanel4_Container.Name = "dockPanel4_Container";
            // 
            // copyDesignFolderViewControl
            // 
            resources.ApplyResources(this.copyDesignFolderViewControl, "copyDesignFolderViewControl");
            this.copyDesignFolderViewControl.Name = "copyDesignFolderViewControl";
            this.copyDesignFolderViewControl.PersistenceKey = "CopyDesign-FoldersPanel";
            // 
            // dockPanelWhereUsed
            // 
            this.dockPanelWhereUsed.Controls.Add(this.dockPanel2_Container);
            customHeaderButtonImageOptions2.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.Help_16;
            this.dockPanelWhereUsed.CustomHeaderButtons.AddRange(new DevExpress.XtraBars.Docking2010.IButton[] {
            new DevExpress.XtraBars.Docking.CustomHeaderButton(resources.GetString("dockPanelWhereUsed.CustomHeaderButtons"), ((bool)(resources.GetObject("dockPanelWhereUsed.CustomHeaderButtons1"))), customHeaderButtonImageOptions2, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("dockPanelWhereUsed.CustomHeaderButtons2"))), resources.GetString("dockPanelWhereUsed.CustomHeaderButtons3"), ((int)(resources.GetObject("dockPanelWhereUsed.CustomHeaderButtons4"))), ((bool)(resources.GetObject("dockPanelWhereUsed.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("dockPanelWhereUsed.CustomHeaderButtons6"))), ((bool)(resources.GetObject("dockPanelWhereUsed.CustomHeaderButtons7"))), ((bool)(resources.GetObject("dockPanelWhereUsed.CustomHeaderButtons8"))), ((bool)(resources.GetObject("dockPanelWhereUsed.CustomHeaderButtons9"))), serializableAppearanceObject2, resources.GetObject("dockPanelWhereUsed.CustomHeaderButtons10"), ((int)(resources.GetObject("dockPanelWhereUsed.CustomHeaderButtons11"))))});
            this.dockPanelWhereUsed.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            resources.ApplyResources(this.dockPanelWhereUsed, "dockPanelWhereUsed");
            this.dockPanelWhereUsed.ID = new System.Guid("7d9e4422-2da0-4bd0-ac32-95e3650ab1a6");
            this.dockPanelWhereUsed.ImageOptions.ImageIndex = ((int)(resources.GetObject("dockPanelWhereUsed.ImageOptions.ImageIndex")));
            this.dockPanelWhereUsed.Name = "dockPanelWhereUsed";
            this.dockPanelWhereUsed.OriginalSize = new System.Drawing.Size(254, 391);
            this.dockPanelWhereUsed.Tag = "WhereUsedPanel";
            this.dockPanelWhereUsed.CustomButtonClick += new DevExpress.XtraBars.Docking2010.ButtonEventHandler(this.dockPanelWhereUsed_CustomButtonClick);
            // 
            // dockPanel2_Container
            // 
            this.dockPanel2_Container.Controls.Add(this.copyDesignWhereUsedControl1);
            resources.ApplyResources(this.dockPanel2_Container, "dockPanel2_Container");
            this.dockPanel2_Container.Name = "dockPanel2_Container";
            // 
            // copyDesignWhereUsedControl1
            // 
            resources.ApplyResources(this.copyDesignWhereUsedControl1, "copyDesignWhereUsedControl1");
            this.copyDesignWhereUsedControl1.Name = "copyDesignWhereUsedControl1";
            // 
            // dockPanelActions
            // 
            this.dockPanelActions.Controls.Add(this.dockPanel1_Container);
            customHeaderButtonImageOptions3.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.Help_16;
            this.dockPanelActions.CustomHeaderButtons.AddRange(new DevExpress.XtraBars.Docking2010.IButton[] {
            new DevExpress.XtraBars.Docking.CustomHeaderButton(resources.GetString("dockPanelActions.CustomHeaderButtons"), ((bool)(resources.GetObject("dockPanelActions.CustomHeaderButtons1"))), customHeaderButtonImageOptions3, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("dockPanelActions.CustomHeaderButtons2"))), resources.GetString("dockPanelActions.CustomHeaderButtons3"), ((int)(resources.GetObject("dockPanelActions.CustomHeaderButtons4"))), ((bool)(resources.GetObject("dockPanelActions.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("dockPanelActions.CustomHeaderButtons6"))), ((bool)(resources.GetObject("dockPanelActions.CustomHeaderButtons7"))), ((bool)(resources.GetObject("dockPanelActions.CustomHeaderButtons8"))), ((bool)(resources.GetObject("dockPanelActions.CustomHeaderButtons9"))), serializableAppearanceObject3, resources.GetObject("dockPanelActions.CustomHeaderButtons10"), ((int)(resources.GetObject("dockPanelActions.CustomHeaderButtons11"))))});
            this.dockPanelActions.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.dockPanelActions.FloatVertical = true;
            resources.ApplyResources(this.dockPanelActions, "dockPanelActions");
            this.dockPanelActions.ID = new System.Guid("bd9000e4-664d-46d9-ae34-063053c57b0d");
            this.dockPanelActions.ImageOptions.ImageIndex = ((int)(resources.GetObject("dockPanelActions.ImageOptions.ImageIndex")));
            this.dockPanelActions.Name = "dockPanelActions";
            this.dockPanelActions.OriginalSize = new System.Drawing.Size(254, 391);
            this.dockPanelActions.Tag = "ActionsPanel";
            this.dockPanelActions.CustomButtonClick += new DevExpress.XtraBars.Docking2010.ButtonEventHandler(this.dockPanelActions_CustomButtonClick);
            // 
            // dockPanel1_Container
            // 
            this.dockPanel1_Container.Controls.Add(this.copyDesignActionsControl1);
            resources.ApplyResources(this.dockPanel1_Container, "dockPanel1_Container");
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            // 
            // copyDesignActionsControl1
            // 
            this.copyDesignActionsControl1.AllowDrop = true;
            resources.ApplyResources(this.copyDesignActionsControl1, "copyDesignActionsControl1");
            this.copyDesignActionsControl1.Name = "copyDesignActionsControl1";
            // 
            // dockPanelNaming
            // 
            this.dockPanelNaming.Controls.Add(this.dockPanel3_Container);
            customHeaderButtonImageOptions4.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.Help_16;
            this.dockPanelNaming.CustomHeaderButtons.AddRange(new DevExpress.XtraBars.Docking2010.IButton[] {
            new DevExpress.XtraBars.Docking.CustomHeaderButton(resources.GetString("dockPanelNaming.CustomHeaderButtons"), ((bool)(resources.GetObject("dockPanelNaming.CustomHeaderButtons1"))), customHeaderButtonImageOptions4, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("dockPanelNaming.CustomHeaderButtons2"))), resources.GetString("dockPanelNaming.CustomHeaderButtons3"), ((int)(resources.GetObject("dockPanelNaming.CustomHeaderButtons4"))), ((bool)(resources.GetObject("dockPanelNaming.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("dockPanelNaming.CustomHeaderButtons6"))), ((bool)(resources.GetObject("dockPanelNaming.CustomHeaderButtons7"))), ((bool)(resources.GetObject("dockPanelNaming.CustomHeaderButtons8"))), ((bool)(resources.GetObject("dockPanelNaming.CustomHeaderButtons9"))), serializableAppearanceObject4, resources.GetObject("dockPanelNaming.CustomHeaderButtons10"), ((int)(resources.GetObject("dockPanelNaming.CustomHeaderButtons11"))))});
            this.dockPanelNaming.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            resources.ApplyResources(this.dockPanelNaming, "dockPanelNaming");
            this.dockPanelNaming.ID = new System.Guid("9c2db3ac-1175-46cf-a738-7fade518b30a");
            this.dockPanelNaming.ImageOptions.ImageIndex = ((int)(resources.GetObject("dockPanelNaming.ImageOptions.ImageIndex")));
            this.dockPanelNaming.Name = "dockPanelNaming";
            this.dockPanelNaming.OriginalSize = new System.Drawing.Size(254, 391);
            this.dockPanelNaming.Tag = "NamingPanel";
            this.dockPanelNaming.CustomButtonClick += new DevExpress.XtraBars.Docking2010.ButtonEventHandler(this.dockPanelNaming_CustomButtonClick);
            this.dockPanelNaming.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.dockPanelNaming_ClosedPanel);
            // 
            // dockPanel3_Container
            // 
            this.dockPanel3_Container.Controls.Add(this.copyDesignNamingControl1);
            resources.ApplyResources(this.dockPanel3_Container, "dockPanel3_Container");
            this.dockPanel3_Container.Name = "dockPanel3_Container";
            // 
            // copyDesignNamingControl1
            // 
            resources.ApplyResources(this.copyDesignNamingControl1, "copyDesignNamingControl1");
            this.copyDesignNamingControl1.Name = "copyDesignNamingControl1";
            // 
            // m_previewBarButtonItem
            // 
            resources.ApplyResources(this.m_previewBarButtonItem, "m_previewBarButtonItem");
            this.m_previewBarButtonItem.Id = 43;
            this.m_previewBarButtonItem.Name = "m_previewBarButtonItem";
            // 
            // viewSwitcher
            // 
            resources.ApplyResources(this.viewSwitcher, "viewSwitcher");
            this.viewSwitcher.Name = "viewSwitcher";
            // 
            // CopyDesignDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.viewSwitcher);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelContainer1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.KeyPreview = true;
            this.Name = "CopyDesignDialog";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CopyDesignDialog_FormClosed);
            this.Load += new System.EventHandler(this.CopyDesignDialog_Load);
            this.Shown += new System.EventHandler(this.CopyDesignDialog_Shown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CopyDesignDialog_KeyPress);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.CopyDesignDialog_KeyUp);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.m_cloakedWarningTableLayoutPanel.ResumeLayout(false);
            this.m_cloakedWarningTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_repositoryItemCBoxRuleSets)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_repositoryItemCBoxNumSchemes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barAndDockingController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.panelContainer1.ResumeLayout(false);
            this.dockPanelFolders.ResumeLayout(false);
            this.dockPanel4_Container.ResumeLayout(false);
            this.dockPanelWhereUsed.ResumeLayout(false);
            this.dockPanel2_Container.ResumeLayout(false);
            this.dockPanelActions.ResumeLayout(false);
            this.dockPanel1_Container.ResumeLayout(false);
            this.dockPanelNaming.ResumeLayout(false);
            this.dockPanel3_Container.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
