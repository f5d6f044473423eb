/*
 * Drives the Get and Checkout dialog over a view model of interactive acquire settings and checks
 * what its OK handler writes back. A bad folder text must leave the dialog open with an error and
 * the settings' LocalPath untouched. An empty folder then passes, and the cleared vault-status box
 * is copied into the settings' update-references model. Both OK presses raise OKButtonClicked,
 * whatever their outcome.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Xunit;
using FormsLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The Get and Checkout dialog writes the user's folder and vault-status choice into the acquire settings.</summary>
    public class GetAndCheckoutFilesDialogTests
    {
        static GetAndCheckoutFilesDialogTests()
        {
            // A GUID-named folder under the temp path gives this class an application folder of
            // its own, set once by the static constructor.
            string folder = Path.Combine(Path.GetTempPath(), "adms-getcheckout-tests-" + Guid.NewGuid().ToString("N"));
            FormsLibrary.ApplicationConfiguration.ApplicationFolderPath = new FolderPathAbsolute(folder + Path.DirectorySeparatorChar);
        }

        [Fact]
        public void Ok_AppliesTheVaultStatusOrKeepsTheDialogOpenOnABadFolder()
        {
            var settings = new InteractiveAcquireFileSettings(null, IntPtr.Zero, "Get files");
            // It starts as true so the dialog is seen to open ticked, and any later false can only
            // have come from the dialog.
            settings.OptionsResolution.UpdateReferencesModel.UpdateVaultStatus = true;
            int clicks = 0;

            using (var dialog = new GetAndCheckoutFilesDialog(new GetAndCheckoutFilesDialog.ViewModel(settings)))
            {
                dialog.OKButtonClicked += (s, e) => clicks++;
                Assert.Equal("Get files", dialog.Text);
                Assert.True(dialog.UpdateVaultStatusCheck.Checked);
                dialog.Show();

                // The pipe character is not allowed in a Windows path, so this text is refused as
                // a folder.
                dialog.LocalPathEdit.Text = "Vault|Get";
                dialog.okButton_Click(dialog, EventArgs.Empty);
                Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
                Assert.NotEmpty(dialog.Error);
                Assert.Null(settings.LocalPath);

                // (the settings take only Windows drive or UNC folders, which Mono does not root: an
                // empty folder keeps the settings' own)
                dialog.LocalPathEdit.Text = string.Empty;
                dialog.UpdateVaultStatusCheck.Checked = false;
                dialog.okButton_Click(dialog, EventArgs.Empty);
                Assert.Equal("", dialog.Error);
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }

            // Two clicks, because the event fires for the refused press as well as for the
            // accepted one.
            Assert.Equal(2, clicks);
            Assert.Null(settings.LocalPath);
            Assert.False(settings.OptionsResolution.UpdateReferencesModel.UpdateVaultStatus);
        }
    }
}
