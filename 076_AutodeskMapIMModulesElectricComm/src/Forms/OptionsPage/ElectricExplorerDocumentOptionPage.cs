using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.OptionPages;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms.OptionsPage
{
    public class ElectricExplorerDocumentOptionPage : DocumentOptionPage
    {
        private Autodesk.Map.IM.Forms.TabPage _generalTab;
        private Autodesk.Map.IM.Forms.TabPage _containerTab;
        private StructureInternalTabPage structureInternalTab;
        private IElectricExplorer electricExplorer;
        private ElectricExplorerSettings settings;

        private Autodesk.Map.IM.Forms.Label label2;
        private GroupBox groupBox1;
        private TabControl tabControl;
        /// <summary>
        /// Tabs are created lazily on first access, and each receives this page so it can use the
        /// shared Settings.
        /// </summary>
        internal TabPage GeneralTab
        {
            get
            {
                if (_generalTab == null)
                {
                    _generalTab = new ElectricExplorerGeneralTabPage(this);
                }
                return _generalTab;
            }
        }

#if FEATURE_CONTAINERS_PROFILE
        internal TabPage ContainerTab
        {
            get
            {
                if (_containerTab == null)
                {
                    _containerTab = new ElectricExplorerContainerTabPage(this);
                }
                return _containerTab;

            }
        }
#endif

        internal StructureInternalTabPage StructureInternalTab
        {
            get { return structureInternalTab ?? (structureInternalTab = new StructureInternalTabPage(this)); }

        }

        internal IElectricExplorer ElectricExplorer
        {
            get
            {
                if (electricExplorer == null)
                {
                    IElectricHelper helper = Common.ElectricHelper.GetInstance(Document.Connection);
                    electricExplorer = helper.ElectricExplorer;
                }
                return electricExplorer;
            }
        }
        public virtual ElectricExplorerSettings Settings
        {
            get
            {
                // The settings instance is created once per page from ElectricExplorer and is
                // shared by every tab through OptionPage.
                return settings ?? (settings = ElectricExplorerSettings.GetInstance(ElectricExplorer));
            }
        }
        public ElectricExplorerDocumentOptionPage()
        {
            InitializeComponent();
            tabControl.TabPages.Add(GeneralTab);
            Load += ElectricExplorerDocumentOptionPage_Load;
            Unload += ElectricExplorerDocumentOptionPage_Unload;
        }

        public override bool LicenseAvailable()
        {
            // The page is offered only when an electric explorer exists for the document's
            // connection.
            return ElectricExplorer != null;
        }

        private void ElectricExplorerDocumentOptionPage_Load(object sender, EventArgs e)
        {
            ReLayoutUnderHiPPI();

            Text = Modules.Electric.Common.Properties.Resources.ElectricExplorerOptionTitle;

            // This registers the page on the connection so that GetOptionPageInstance can find it.
            // Only the first page registered for a connection is kept.
            AddInstance(Document.Connection, this);

            // The page stays hidden when the connection has no electric explorer.
            Visible = ElectricExplorer != null;

            HelpContext = Modules.Electric.Common.Properties.Resources.help_ElectricOptions;
            HelpUrl = Modules.Electric.Common.Properties.Resources.help_ElectricOptions;

            StructureInternalTab.UnenableDisplayModelSetting();
        }

        private void ElectricExplorerDocumentOptionPage_Unload(object sender, CancelEventArgs e)
        {
            // Settings are saved and listeners notified only when the close was not cancelled.
            // Otherwise pending edits stay unsaved.
            if (!e.Cancel)
            {
                Settings.Save(Autodesk.Map.IM.Settings.Dependency.AllUsers);
                // Notifying after the save lets listeners read the values just persisted.
                ElectricExplorer.OnSettingsChanged();
            }
        }

        public static ElectricExplorerDocumentOptionPage GetOptionPageInstance(TBConnection connection)
        {
            ElectricExplorerDocumentOptionPage page;
            var key = new UserTagKey(typeof(ElectricExplorerDocumentOptionPage));
            if (connection.UserTags.TryGetValue(key, out page))
            {
                return page;
            }
            // Calling this before the page has loaded on this connection throws, because
            // registration happens in the Load handler.
            throw new InvalidOperationException("Option page is not registered");
        }

        private static void AddInstance(TBConnection connection, ElectricExplorerDocumentOptionPage page)
        {
            var key = new UserTagKey(typeof(ElectricExplorerDocumentOptionPage));
            if (!connection.UserTags.ContainsKey(key))
            {
                connection.UserTags.Add(key, page, true);
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Map.IM.Modules.Electric.Common.Forms.OptionsPage.ElectricExplorerDocumentOptionPage));
            this.tabControl = new Autodesk.Map.IM.Forms.TabControl();
            this.label2 = new Autodesk.Map.IM.Forms.Label();
            this.groupBox1 = new Autodesk.Map.IM.Forms.GroupBox();
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(this.tabControl, "tabControl");
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            resources.ApplyResources(this.label2, "label2");
            this.groupBox1.Controls.Add(this.tabControl);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            base.ContainerName = "tabControl";
            this.Controls.Add(this.groupBox1);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(this, "$this");
        }


    }
}
