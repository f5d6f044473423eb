/*
 * Runs the login view model and dialog against an in-process vault server that is installed afresh
 * for each test. Sign-ins are asynchronous, so helpers pump Windows messages until a condition
 * holds, for at most twenty seconds, and controls are looked up by name anywhere in the dialog.
 * The tests cover three things: a refused sign-in handed to the custom exception provider
 * registered for its error, which fields each authentication type shows with errors placed on the
 * server field, and record-and-replay of inputs through the automation manager. The first test
 * saves a login history entry, which view models built afterwards take as their defaults.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Connectivity.WebServices.Server;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.ViewModels;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The login dialog over its view model, signing in against the in-process server.</summary>
    public class LoginTests
    {
        /// <summary>
        /// Keeps the exception it receives and returns true, reporting it as handled; dlgResult is
        /// left as it was.
        /// </summary>
        private class RecordingProvider : ICustomUIExceptionProvider
        {
            public Exception Handled;

            public bool HandleException(Exception ex, ref DialogResult dlgResult)
            {
                Handled = ex;
                return true;
            }
        }

        public LoginTests()
        {
            // Each test gets a new server instance, because xUnit builds the class again for every
            // test.
            WebServiceManager.VaultServices = new InProcessVaultServer("TestServer");
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            // Single makes the lookup fail if the name is missing or appears more than once.
            return (T)form.Controls.Find(name, true).Single();
        }

        private static void PumpUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            // The loop ends when done is true or twenty seconds have passed; a timeout does not
            // fail here, so callers assert afterwards.
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                // DoEvents runs queued messages, including continuations posted back to this
                // thread, and the 10 ms sleep keeps the loop from spinning.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Signs in and waits, pumping messages: the sign-in ends on the thread that started it,
        /// which is this one once a form has been made on it.
        /// </summary>
        private static void Authenticate(LoginViewModel viewModel)
        {
            var task = viewModel.Authenticate(CancellationToken.None, IntPtr.Zero);
            PumpUntil(() => task.IsCompleted);
            // Asserting after the pump turns a timeout into a failure rather than letting it pass
            // silently.
            Assert.True(task.IsCompleted);
        }

        [Fact]
        public void Login_OffersTheHistoryAndHandsARefusedSignInToTheRegisteredProvider()
        {
            // Saved before any view model is built, so their constructors pick up this entry as
            // the default server and user, as the asserts on server name and user name show.
            var history = CommonLoginHistory.Load();
            history.Add("localhost", "Vault", "designer", "Standard");
            history.Save();

            // a first attempt names the server's refusal: on the user's field, with the exception kept
            var viewModel = new LoginViewModel(new LoginSettings());
            Assert.Equal("localhost", viewModel.ServerName);
            viewModel.Password = "secret";
            Authenticate(viewModel);
            Assert.Null(viewModel.Connection);
            Assert.False(string.IsNullOrEmpty(viewModel["UserName"]));
            Exception refusal = viewModel.LoginException;
            Assert.NotNull(refusal);
            var provider = new RecordingProvider();
            // The provider is registered for the exact exception type and the error code parsed
            // from the first refusal, so the dialog's matching refusal is routed to it.
            Framework.Forms.Library.CustomUIExceptionRegistration.RegisterProvider(refusal.GetType(),
                Framework.Library.ExceptionParser.GetErrorCode(refusal), provider);

            viewModel = new LoginViewModel(new LoginSettings());
            viewModel.Password = "secret";
            using (var dialog = new LoginDialog(viewModel))
            {
                dialog.Show();
                // Waiting until the view model has an Owner makes sure the shown dialog has taken
                // the view model up before any control is read.
                PumpUntil(() => viewModel.Owner != null);
                var server = Find<DevExpress.XtraEditors.ComboBoxEdit>(dialog, "serverComboBox");
                Assert.Equal("localhost", server.SelectedItem.ToString());
                Assert.Equal("designer", Find<DevExpress.XtraEditors.TextEdit>(dialog, "userNameTextBox").Text);

                // the server refuses the sign-in: its exception goes to the provider registered for it
                Find<DevExpress.XtraEditors.SimpleButton>(dialog, "okButton").PerformClick();
                PumpUntil(() => provider.Handled != null);
                Assert.Same(viewModel.LoginException, provider.Handled);
                Assert.Null(viewModel.Connection);
                Assert.True(dialog.Visible);
            }
        }

        [Fact]
        public void Login_CollapsedShowsWhatTheSignInTypeNeedsAndServerErrorsGoOnTheServer()
        {
            var viewModel = new LoginViewModel(new LoginSettings());
            viewModel.ServerName = "localhost";
            using (var dialog = new LoginDialog(viewModel))
            {
                dialog.Show();
                PumpUntil(() => viewModel.Owner != null);
                var types = Find<DevExpress.XtraEditors.ComboBoxEdit>(dialog, "loginTypeComboBox");
                // Anonymous is picked through the combo box rather than the view model, so the
                // control-to-model binding is exercised as well.
                types.SelectedItem = viewModel.AuthenticationTypes.Single(t => t.AuthType == LoginViewModel.AuthenticationType.EAuthenticationType.Anonymous);
                // The starting expanded state is not fixed, so the dialog is collapsed only when
                // needed, keeping the later checks independent of where it started.
                if (viewModel.Expanded)
                    Find<DevExpress.XtraEditors.SimpleButton>(dialog, "expandCollapseButton").PerformClick();
                Assert.False(viewModel.Expanded);
                Assert.False(Find<DevExpress.XtraEditors.TextEdit>(dialog, "userNameTextBox").Visible);
                Assert.False(Find<Panel>(dialog, "databasePanel").Visible);
                Assert.True(Find<DevExpress.XtraEditors.ComboBoxEdit>(dialog, "serverComboBox").Visible);

                // With Standard selected and the dialog still collapsed, the user name appears and
                // the server box hides, the reverse of Anonymous.
                types.SelectedItem = viewModel.AuthenticationTypes.Single(t => t.AuthType == LoginViewModel.AuthenticationType.EAuthenticationType.Standard);
                Assert.True(Find<DevExpress.XtraEditors.TextEdit>(dialog, "userNameTextBox").Visible);
                Assert.False(Find<DevExpress.XtraEditors.ComboBoxEdit>(dialog, "serverComboBox").Visible);

                // a server that cannot list its vaults: the database browser's error goes on the server
                Find<DevExpress.XtraEditors.SimpleButton>(dialog, "expandCollapseButton").PerformClick();
                // The expand click just before this makes the database browser reachable; its
                // error is placed on ServerName and turns HasErrors on.
                Find<DevExpress.XtraEditors.SimpleButton>(dialog, "selectDatabaseButton").PerformClick();
                Assert.False(string.IsNullOrEmpty(viewModel["ServerName"]));
                Assert.True(viewModel.HasErrors);
            }

            // no server named: refused before any call, on the server's field
            viewModel = new LoginViewModel(new LoginSettings());
            // A single space counts as no server, so the check does not merely test for an empty
            // string.
            viewModel.ServerName = " ";
            Authenticate(viewModel);
            Assert.False(string.IsNullOrEmpty(viewModel["ServerName"]));
            Assert.Null(viewModel.LoginException);
        }

        [Fact]
        public void Login_RecordedInputsAndActionAreReplayed()
        {
            // One shared automation instance is used for both the recording and the replay.
            var automation = Framework.Internal.Automation.AutomationManager.Instance();
            var viewModel = new LoginViewModel(new LoginSettings());
            string recording;
            using (var dialog = new LoginDialog(viewModel))
            {
                dialog.Show();
                PumpUntil(() => viewModel.Owner != null);
                Find<DevExpress.XtraEditors.TextEdit>(dialog, "userNameTextBox").Text = "reviewer";
                Find<DevExpress.XtraEditors.ComboBoxEdit>(dialog, "serverComboBox").Text = "vaultserver";
                // DialogResult is set before recording so that the Cancel action is captured along
                // with the typed values.
                dialog.DialogResult = DialogResult.Cancel;
                automation.StartRecording();
                dialog.Record(automation);
                // StopRecording returns the recording as a string, which the second dialog
                // replays.
                recording = automation.StopRecording();
            }

            // A fresh view model and dialog ensure the values seen afterwards come only from the
            // replay.
            viewModel = new LoginViewModel(new LoginSettings());
            using (var dialog = new LoginDialog(viewModel))
            {
                dialog.Show();
                PumpUntil(() => viewModel.Owner != null);
                automation.StartReplaying(recording);
                dialog.Replay(automation);
                automation.StopReplaying();
                Assert.Equal("reviewer", Find<DevExpress.XtraEditors.TextEdit>(dialog, "userNameTextBox").Text);
                Assert.Equal("vaultserver", Find<DevExpress.XtraEditors.ComboBoxEdit>(dialog, "serverComboBox").Text);
                // the recorded Cancel presses the dialog's cancel button
                Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
            }
        }
    }
}
