using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Profile.API;
using Autodesk.Map.IM.Profile.Properties;

namespace Autodesk.Map.IM.Profile.BackEnd
{
    /// <summary>
    /// The profile module's main form of a document, opened by <see cref="ProfileDocumentPlugin"/>
    /// (menu item or the TBPROFILEMANAGEROPEN command). It holds the document's
    /// <see cref="ProfileManager"/>, which the plug-in reuses while the form is open.
    /// </summary>
    public class ProfileManagerForm : Form
    {
        /// <summary>
        /// What a topological selection (<see cref="TopologicalSelectionForm"/>) was asked for;
        /// handed back unchanged with the selected features.
        /// </summary>
        public enum RequestTypeForTopology
        {
        }

        public ProfileManagerForm(ProfileDocumentPlugin plugin)
        {
            this.ProfileManager = new ProfileManager(plugin.Document);
            this.Text = Resources.ProfileManagerMenuText;
            this.Icon = Icons.GetWindowIcon(IconNames.TB_PROFILE);
        }

        /// <summary>
        /// The manager of the document's profiles, built once for the form's lifetime.
        /// </summary>
        public ProfileManager ProfileManager { get; }

        /// <summary>
        /// Shows the form modeless and brings it to the front.
        /// </summary>
        public void Launch()
        {
            this.Show();
            this.Activate();
        }
    }
}
