using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using Autodesk.Map.IM.Modules.Common.Properties;

namespace Autodesk.Map.IM.Modules.Common {
    /// <summary>
    /// The form display the features to be deleted and ask for confirmation.
    /// It embeds the feature explorer user control.
    /// </summary>
    public partial class RemoveSiteSectionsPointsFormWeb : DocumentForm {
        public RemoveSiteSectionsPointsFormWeb(Document document, AbstractWebFeatureExplorerController controller)
            : base(document) {
            InitializeComponent();
            // The controller supplies the features listed for removal.
            featureExplorer.Controller = controller;
        }

        private void HelpButtonClicked(object sender, System.EventArgs e) {
            // Opens the same help topic as the desktop form.
            Application.ShowHelp(Resources.help_RemoveSiteSectionsPointsForm);
        }

        private void CloseButtonClicked(object sender, System.EventArgs e) {
            Close();
        }
    }
}
