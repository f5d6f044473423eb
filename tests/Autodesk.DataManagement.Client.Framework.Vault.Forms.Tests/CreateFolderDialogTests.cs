/*
 * Checks the create-folder dialog with a view model that records created folder names in a list
 * instead of calling a server. The first test walks one dialog through three names, pressing OK
 * after each and reading the error label, the recorded names and the dialog result. The names are
 * one with a colon, a blank one, and a valid one padded with spaces. The second test checks
 * settings built on a library parent. They must take the library folder type, refuse a switch to a
 * plain folder, and give the dialog the library caption.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Xunit;
using WsFolder = Autodesk.Connectivity.WebServices.Folder;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The create-folder dialog as a name is typed and OK pressed, with the vault's name rules behind it.</summary>
    public class CreateFolderDialogTests
    {
        /// <summary>Keeps created folders in memory in place of the server, as the select-folder dialog's future folders do.</summary>
        private sealed class InMemoryFolders : CreateFolderDialog.CreateFolderViewModel
        {
            /// <summary>
            /// Records each name that reaches folder creation, in call order; the first test
            /// expects only "Parts", so refused names must never get this far.
            /// </summary>
            public readonly List<string> Created = new List<string>();

            public InMemoryFolders(CreateVaultFolderSettings settings) : base(settings) { }

            public override bool SupportsCategories { get { return false; } }

            public override Folder CreateFolder(string folderName, EntityCategory category)
            {
                Created.Add(folderName);
                // The returned folder uses the settings' connection and a full name under
                // "$/Designs", matching the parent that the settings were built on.
                return new Folder(m_settings.VaultConnection, new WsFolder { Name = folderName, FullName = "$/Designs/" + folderName });
            }
        }

        private static CreateVaultFolderSettings NewSettings(bool library)
        {
            var conn = new Connection(null, "Vault", 1, "designer", "server", AuthenticationFlags.Standard);
            // The IsLib flag makes the parent a library or not, and that decides the folder type
            // the settings start with.
            var parent = new Folder(conn, new WsFolder { Id = 2, Name = "Designs", FullName = "$/Designs", IsLib = library });
            return new CreateVaultFolderSettings(conn, parent);
        }

        [Fact]
        public void Ok_CreatesTheTrimmedFolderOrShowsWhyTheNameIsRefused()
        {
            var settings = NewSettings(false);
            var folders = new InMemoryFolders(settings);
            settings.OptionsExtensibility.ViewModel = folders;
            // The initial name contains a colon, and the first OK press must refuse it with an
            // error that mentions the colon.
            settings.InitialFolderName = "a:b";
            using (var dialog = new CreateFolderDialog(settings))
            {
                dialog.Show();
                var ok = (Button)dialog.Controls.Find("m_okButton", true)[0];
                var name = dialog.Controls.Find("m_nameTextEdit", true)[0];
                var error = dialog.Controls.Find("m_errorLabel", true)[0];
                Assert.Equal(Resource.NewFolderCaption, dialog.Text);
                Assert.Equal("a:b", name.Text);

                ok.PerformClick();
                Assert.Contains(":", error.Text);
                Assert.Null(dialog.NewFolder);

                // Only spaces: the name is trimmed before the empty check, so this must give the
                // empty-name error rather than a character error.
                name.Text = "   ";
                ok.PerformClick();
                Assert.Equal(Resource.createFolderEmptyNameError, error.Text);

                name.Text = "  Parts ";
                // The leading and trailing spaces are trimmed, so "Parts" is created, set as the
                // new folder, and the dialog closes with OK.
                ok.PerformClick();
                Assert.Equal(new[] { "Parts" }, folders.Created);
                Assert.Equal("Parts", dialog.NewFolder.EntityName);
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }
        }

        [Fact]
        public void Settings_FolderTypeMustMatchALibraryParentAndNamesTheCaption()
        {
            var settings = NewSettings(true);
            Assert.Equal(CreateVaultFolderSettings.FolderTypeToCreate.Library, settings.FolderType);
            // The parent is a library, so the settings must refuse a plain folder type with
            // InvalidOperationException.
            Assert.Throws<System.InvalidOperationException>(() => settings.FolderType = CreateVaultFolderSettings.FolderTypeToCreate.Folder);

            settings.OptionsExtensibility.ViewModel = new InMemoryFolders(settings);
            using (var dialog = new CreateFolderDialog(settings))
            {
                Assert.Equal(Resource.NewLibraryFolderCaption, dialog.Text);
            }
        }
    }
}
