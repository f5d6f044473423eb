/*
 * Desktop dialog that lists features in an embedded feature explorer, with a close button and
 * help.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Modules.Common.Properties;
using Autodesk.Map.IM.Util;

namespace Autodesk.Map.IM.Modules.Common {
    public partial class RemoveSiteSectionsPointsForm : Form {
        public RemoveSiteSectionsPointsForm() {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the default constructor first so the explorer control exists before its
        /// controller is assigned.
        /// </summary>
        public RemoveSiteSectionsPointsForm(AbstractDesktopFeatureExplorerController controller) : this() {
            featureExplorerUserControl1.Controller = controller;
        }

        private void btnHelp_Click(object sender, EventArgs e) {
            Autodesk.Map.IM.Util.Help.HelpUtility.ShowDesktopHelp(this, Resources.help_RemoveSiteSectionsPointsForm);
        }
    }
}
