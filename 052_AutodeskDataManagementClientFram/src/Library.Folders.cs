using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms
{
    // The select-folder and create-folder dialog entry points, moved here from Library.cs so that
    // the vault browser's folder button and the select-folder dialog build before the other
    // dialog entry points do.
    public static partial class Library
    {
        #region Select Folder Methods

        /// <summary>
        /// Displays the Select Folder dialog in the Vault Client style.
        /// </summary>
        /// <param name="settings">The settings for the Select Vault Folder dialog display.</param>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public static SelectVaultFolderResults SelectVaultFolder(SelectVaultFolderSettings settings)
        {
            using (SelectVaultFolderDialog d = new SelectVaultFolderDialog(settings))
            {
                if (d.ShowDialog() == DialogResult.OK)
                {
                    // Null is returned when the dialog is not confirmed with OK.
                    return new SelectVaultFolderResults(d.SelectedFolder, d.SelectedFolderPath, d.NewFolders);
                }
            }
            return null;
        }

        #endregion Select Folder Methods

        #region Create Vault Folder

        /// <summary>
        /// Opens the create folder dialog.
        /// </summary>
        /// <param name="settings">The settings for the Create Folder dialog.</param>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public static Folder CreateVaultFolder(CreateVaultFolderSettings settings)
        {
            using (CreateFolderDialog d = new CreateFolderDialog(settings))
            {
                if (d.ShowDialog() == DialogResult.OK)
                {
                    return d.NewFolder;
                }
            }
            return null;
        }

        #endregion Create Vault Folder
    }
}
