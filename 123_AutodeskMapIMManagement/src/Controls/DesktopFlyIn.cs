/*
 * A document fly-in panel that hosts a DocumentViewControl showing the current document's tree,
 * reporting itself as a switch-category fly-in in exclusive mode. The constructor builds the child
 * control, then subscribes to menu-initialization, init-complete and visibility events, while Load
 * and Unload (wired in InitializeComponent) attach and detach the document from the child control.
 * A Refresh entry in the document context menu reloads the connection's meta tables and redraws
 * the tree, except in admin preview, where a message box is shown instead.
 */
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Desktop;

using System;
using System.ComponentModel;

namespace Autodesk.Map.IM.Management.Controls {
    public class DesktopFlyIn : Forms.Desktop.DocumentFlyIn {
        private System.ComponentModel.Container components;
        private DocumentViewControl dvc;

        #region Custom Menu
        /// <summary>
        /// Created once per fly-in and reused by DesktopFlyIn_InitMenus, which adds both items to
        /// the document context menu.
        /// </summary>
        public  Forms.MenuItem miRefresh       = new Forms.MenuItem();
        public  Forms.MenuItem separatorMenuItem = new Forms.MenuItem();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DesktopFlyIn class.
        /// </summary>
        public DesktopFlyIn() {
            // Must run first because it creates dvc, which the ShowCombobox property and the event
            // handlers dereference.
            InitializeComponent();

            this.Text = Properties.Resources.DocumentExplorer;
            this.InitMenus += new Forms.Events.MenusEventHandler(DesktopFlyIn_InitMenus);
            this.FlyInInitComplete += new EventHandler(DesktopFlyIn_InitComplete);
            this.VisibleChanged += new EventHandler(DesktopFlyIn_VisibleChanged);
        }

        private void DesktopFlyIn_VisibleChanged(object sender, EventArgs e) {
            // Acts only when a document is attached and the running product is not Desktop; the
            // explorer group button is then shown exactly when this fly-in is the active switch
            // fly-in.
            if (this.Document != null && Autodesk.Map.IM.Config.Product.Desktop != Config.ProductInfo.CurrentlyRunning) {
                this.Document.Desktop.ShowExplorerGroupButton = this.Document.Desktop.ActiveSwitchFlyIn == this;
            }
        }

        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (this.components != null) {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Passes straight through to the hosted control, which exists from construction onward.
        /// </summary>
        public bool ShowCombobox { 
            get { return this.dvc.ShowCombobox; }
            set { this.dvc.ShowCombobox = value; }
        }

        protected override bool InExclusiveMode {
            get { return true; }
        }

        public override Autodesk.Map.IM.Forms.DocumentFlyInCategory Category() {
            return Forms.DocumentFlyInCategory.Switch;
        }

        public override string PictureFile() {
            return "DocumentExplorer";
        }

        private void DesktopFlyIn_Load(object sender, System.EventArgs e) {
            // The system document is looked up by this document's name; when none is found, dvc
            // keeps its previous document and the connection is not assigned.
            Data.Sys.Document sysDoc = this.Application.Connection.Documents[this.Document.Name];
            if (sysDoc != null) {
                sysDoc.TBConnection = this.Document.Connection;
                this.dvc.Document = this.Document;
            }
        }

        private void DesktopFlyIn_Unload(object sender, System.EventArgs e) {
            // Leaves the tree control without a document until the next Load.
            this.dvc.Document = null;
        }

        // put here what we want to do when all managers are initialized.
        private void DesktopFlyIn_InitComplete(object sender, System.EventArgs e) {
            // Unavailable fly-ins keep their current mode.
            if (this.IsAvailable) {
                this.FlyInMode = Forms.Desktop.FlyInMode.FlyIn;
            }    
        }
        
        private void DesktopFlyIn_InitMenus(object sender, Autodesk.Map.IM.Forms.Events.MenusEventArgs e) {
            Forms.Menu contextMenu = e.Menus.Item(Forms.DocumentContextMenuType.Document);

            this.miRefresh.Text = Properties.Resources.miRefreshTree;
            this.miRefresh.Click += new Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler(miRefresh_Click);
            contextMenu.MenuItems.Add(this.miRefresh);
            
            this.separatorMenuItem.Text = "-";
            // Added after the Refresh item, so it follows it in the context menu.
            contextMenu.MenuItems.Add(this.separatorMenuItem);
        }

        private void miRefresh_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e) {
            if (!this.Document.IsAdminPreview) {
                // Meta tables are reloaded before the tree refresh so the tree is rebuilt from
                // current metadata.
                this.Document.Connection.LoadMetaTables(true);
                this.dvc.RefreshTreeView();
            }
            else {
                this.Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview, Properties.Resources.DocumentExplorer);
            }
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesktopFlyIn));
            this.dvc = new Autodesk.Map.IM.Management.Controls.DocumentViewControl();
            this.SuspendLayout();
            // 
            // dvc
            // 
            resources.ApplyResources(this.dvc, "dvc");
            this.dvc.Document = null;
            this.dvc.Name = "dvc";
            this.dvc.ShowCombobox = true;
            this.dvc.UserRelevant = true;
            this.Controls.Add(this.dvc);
            this.Fill = true;
            this.Name = "DesktopFlyIn";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.DesktopFlyIn_Load);
            this.Unload += new System.EventHandler(this.DesktopFlyIn_Unload);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
