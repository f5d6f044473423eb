using System;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.OptionPages;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Modules.Electric.Common.Forms.OptionsPage;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Modules.ElectricCE.Forms.OptionsPage
{
    public partial class ElectricExplorerDocumentOptionPage : DocumentOptionPage
    {
        private TabPage multiConductorTab;

        private TabPage crossSectionTab;

        internal TabPage MultiConductorTab
        {
            get
            {
                if (multiConductorTab == null)
                {
                    multiConductorTab = new ElectricExplorerMultiConductorTabPage(this);
                }

                return multiConductorTab;
            }
        }

        internal TabPage CrossSectionTab
        {
            get
            {
                if (crossSectionTab == null)
                {
                    crossSectionTab = new ElectricExplorerCrossSectionTabPage(this);
                }

                return crossSectionTab;
            }
        }

        private Electric.Common.Forms.IElectricExplorer electricExplorer;

        internal Electric.Common.Forms.IElectricExplorer ElectricExplorer
        {
            get
            {
                if (electricExplorer == null)
                {
                    ElectricHelper instance = ElectricHelper.GetInstance(Document.Connection);
                    electricExplorer = instance.ElectricExplorer;
                }

                return electricExplorer;
            }
        }

        private ElectricCESettings settings;

        internal ElectricCESettings Settings
        {
            get
            {
                if (settings == null)
                {
                    settings = ElectricCESettings.GetInstance(Document.Connection, Dependency.AllUsers);
                }

                return settings;
            }
        }

        public ElectricExplorerDocumentOptionPage()
        {
            InitializeComponent();
            tabControl.TabPages.Add(MultiConductorTab);
            tabControl.TabPages.Add(CrossSectionTab);
            Load += ElectricExplorerDocumentOptionPage_Load;
            Reset += ElectricExplorerDocumentOptionPage_Reset;
            Unload += ElectricExplorerDocumentOptionPage_Unload;
        }

        public override bool LicenseAvailable()
        {
            return ElectricExplorer != null;
        }

        private void ElectricExplorerDocumentOptionPage_Load(object sender, EventArgs e)
        {
            this.ReLayoutUnderHiPPI();
            ((OptionPageBase)this).Text = Resources.ElectricCEOptionPageTitle;
            Visible = ElectricExplorer != null;
            HelpContext = Resources.help_ElectricCEOptionPage;
            HelpUrl = Resources.help_ElectricCEOptionPage;
            Electric.Common.Forms.OptionsPage.ElectricExplorerDocumentOptionPage optionPageInstance = Electric.Common.Forms.OptionsPage.ElectricExplorerDocumentOptionPage.GetOptionPageInstance(Document.Connection);
            if (optionPageInstance != null)
            {
                ((OptionPageBase)optionPageInstance).Text = Resources.ElectricCEExplorerOptionPage;
                ((OptionPageBase)optionPageInstance).TreeNode.Text = ((OptionPageBase)optionPageInstance).Text;
            }
        }

        private void ElectricExplorerDocumentOptionPage_Unload(object sender, CancelEventArgs e)
        {
            Settings.Save(Dependency.AllUsers);
        }

        private void ElectricExplorerDocumentOptionPage_Reset(object sender, EventArgs e)
        {
            Settings.LoadSettings(Dependency.AllUsers);
        }
    }
}
