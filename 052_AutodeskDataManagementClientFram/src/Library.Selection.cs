using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using FormForms = Autodesk.DataManagement.Client.Framework.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms
{
    // The select-entity dialog entry point, moved here from Library.cs so that the copy-design
    // settings' file picker builds before the other dialog entry points do.
    public static partial class Library
    {
        #region Select Item Dialog

        /// <summary>
        /// Displays the Select Item(s) from Vault in a folder and search view
        /// </summary>
        /// <param name="conn">A valid Vault conection e.g. from the Login2 method.</param>
        /// <param name="settings">The settings for the select entity dialog.</param>
        public static SelectEntityResults SelectEntity(Connection conn, SelectEntitySettings settings)
        {
            using (SelectEntityFromVaultDialog d = new SelectEntityFromVaultDialog(conn, settings))
            {
                Control c = null;
                if (settings != null && settings.OptionsWindow.ParentAlgorithm
                        == FormForms.Settings.WindowSettings.ParentType.WindowsFormsControl)
                {
                    c = Control.FromHandle(settings.OptionsWindow.ParentWindowHandle);
                }
                // A cancelled or closed dialog returns null rather than partial results.
                return (d.ShowDialog(c) == DialogResult.OK) ? d.Results : null;
            }
        }

        #endregion Select Item Dialog
    }
}
