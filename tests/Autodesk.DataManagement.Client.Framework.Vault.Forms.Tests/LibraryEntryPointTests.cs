/*
 * Exercises Library's dialog entry points without a user by hooking the Shown events the library
 * raises and closing or answering each dialog from inside the handler. Each instance sets the
 * main-thread dispatcher to the current thread and installs a fresh in-process vault server; the
 * static constructor gives the class its own temporary application folder. Handlers are attached
 * before each call and removed in finally. The Library events are static, so a handler left
 * attached would fire in later tests.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.Connectivity.WebServices.Server;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Xunit;
using FormsLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The library's dialog entry points: login, logout and relogin, and getting files.</summary>
    public class LibraryEntryPointTests
    {
        static LibraryEntryPointTests()
        {
            // A GUID-named temp folder keeps this class's stored preferences apart from other
            // classes and from earlier runs.
            string folder = Path.Combine(Path.GetTempPath(), "adms-library-tests-" + Guid.NewGuid().ToString("N"));
            FormsLibrary.ApplicationConfiguration.ApplicationFolderPath = new FolderPathAbsolute(folder + Path.DirectorySeparatorChar);
        }

        /// <summary>As a program touches Library on its UI thread first, the thread this test runs on is the main thread.</summary>
        public LibraryEntryPointTests()
        {
            Framework.Library.MainThreadDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            // Replaced for every test, since xUnit constructs the class again for each one, so no
            // test sees server state left by another.
            WebServiceManager.VaultServices = new InProcessVaultServer("TestServer");
        }

        /// <summary>
        /// Closing the sender from its Shown handler hands control straight back, as if the user
        /// had dismissed the dialog.
        /// </summary>
        static void CloseSender(object sender, EventArgs e)
        {
            ((Form)sender).Close();
        }

        [Fact]
        public void Logout_ShowsTheDialogAndOnOkShowsTheLoginAgain()
        {
            int loginShown = 0, loginClosed = 0, logoutShown = 0;
            EventHandler countLogin = (s, e) => loginShown++;
            EventHandler countLoginClosed = (s, e) => loginClosed++;
            // Setting DialogResult to OK stands in for the user pressing OK on the logout dialog.
            EventHandler okLogout = (s, e) => { logoutShown++; ((Form)s).DialogResult = DialogResult.OK; };
            Library.LoginDialogShown += countLogin;
            // Handlers run in subscription order, so each login dialog is counted first and then
            // dismissed without signing in.
            Library.LoginDialogShown += CloseSender;
            Library.LoginDialogClosed += countLoginClosed;
            Library.LogoutDialogShown += okLogout;
            try
            {
                var conn = new Connection(null, "Vault", 1, "designer", "server", AuthenticationFlags.Standard);
                // OK on the logout dialog signs in again; the login dialog closed without a sign-in gives nothing
                Assert.Null(Library.Logout2(conn, null, new LoginSettings()));
                Assert.Equal(1, logoutShown);
                Assert.Equal(1, loginShown);
                Assert.Equal(1, loginClosed);

            }
            finally
            {
                Library.LoginDialogShown -= countLogin;
                Library.LoginDialogShown -= CloseSender;
                Library.LoginDialogClosed -= countLoginClosed;
                Library.LogoutDialogShown -= okLogout;
            }
        }

        [Fact]
        public void AcquireFiles_ShowsTheGetDialogWithVaultStatusOnAndAClosedDialogCancels()
        {
            var conn = new Connection(null, "Vault", 1, "designer", "server", AuthenticationFlags.Standard);
            var settings = new InteractiveAcquireFileSettings(conn, IntPtr.Zero, null);
            AcquireFilesModel.AttachToSettings(settings);
            // Switched off here, so a ticked box in the dialog shows that the entry point turned
            // it on.
            settings.OptionsResolution.UpdateReferencesModel.UpdateVaultStatus = false;
            bool? statusShown = null;
            string captionShown = null;
            // Caption and checkbox are read while the dialog is still open, before the handler
            // closes it.
            EventHandler closeDialog = (s, e) =>
            {
                var dialog = (GetAndCheckoutFilesDialog)s;
                statusShown = dialog.UpdateVaultStatusCheck.Checked;
                captionShown = dialog.Text;
                dialog.Close();
            };
            Library.GetCheckoutDialog_Shown += closeDialog;
            try
            {
                // A dialog closed without OK yields the shared CancelledResult instance, which is
                // checked by reference.
                Assert.Same(AcquireFilesResults.CancelledResult, Library.AcquireFiles(settings));
                // the dialog opens with the default caption and with the vault status switched on
                Assert.Equal(Resource.DefaultAcquireProgressCaption, captionShown);
                Assert.True(statusShown);
            }
            finally
            {
                Library.GetCheckoutDialog_Shown -= closeDialog;
            }
        }
    }
}
