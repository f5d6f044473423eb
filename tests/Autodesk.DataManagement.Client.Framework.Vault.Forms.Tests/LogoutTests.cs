/*
 * Checks the logout view model's default message, built from a connection's server, vault and user
 * names, and that a LogoutSettings message replaces it on the dialog's label. Logging out a
 * connection built directly, outside the connection manager, returns false.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.ViewModels;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The logout dialog's message and the logout of a connection.</summary>
    public class LogoutTests
    {
        [Fact]
        public void Logout_NamesWhatWasLeftUnlessTheSettingsGiveTheMessage()
        {
            var conn = new Connection(null, "Vault", 1, "designer", "server", AuthenticationFlags.Standard);
            var viewModel = new LogoutViewModel(conn, null);
            // The format arguments come in the order server, vault, user, using the values given
            // to the Connection constructor above.
            Assert.Equal(string.Format(Resource.LogoutText, "server", "Vault", "designer"), viewModel.Message);
            // a connection the connection manager does not hold is not logged out again
            Assert.False(viewModel.LogOut());

            var settings = new LogoutSettings { LogOutMessage = "Bye" };
            using (var dialog = new LogoutDialog(new LogoutViewModel(conn, settings)))
            {
                dialog.Show();
                Assert.Equal("Bye", dialog.Controls.Find("m_messageLabel", true)[0].Text);
            }
        }
    }
}
