/*
 * Checks sign-in through the connection manager against an in-process server that refuses it, and
 * the early rejection of an empty server name. xUnit builds a new instance per test, so the
 * constructor installs a fresh server as the web service manager's vault services before each one.
 */
using System.Collections.Generic;
using Autodesk.Connectivity.WebServices.Server;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Tests
{
    public class ConnectionManagerTests
    {
        public ConnectionManagerTests()
        {
            WebServiceManager.VaultServices = new InProcessVaultServer("TestServer");
        }

        [Fact]
        public void LogInToAServerThatRefusesSignInGivesNoConnection()
        {
            var states = new List<LoginStates>();
            // The callback records each login state and returns true; the result must report
            // failure, no connection, an exception and an authentication error, with states
            // starting at Validating and never reaching Sucessful.
            LogInResult result = Library.ConnectionManager.LogIn("localhost", "Vault", "designer", "secret",
                AuthenticationFlags.Standard, (server, state) => { states.Add(state); return true; });

            Assert.False(result.Success);
            Assert.Null(result.Connection);
            Assert.NotNull(result.Exception);
            Assert.True(result.ErrorMessages.ContainsKey(LogInResult.LogInErrors.AuthenticationError));
            Assert.Equal(LoginStates.Validating, states[0]);
            Assert.DoesNotContain(LoginStates.Sucessful, states);
        }

        [Fact]
        public void LogInWithoutServerNameIsRejectedBeforeAnyCall()
        {
            bool reported = false;
            LogInResult result = Library.ConnectionManager.LogIn("", "Vault", "designer", "secret",
                AuthenticationFlags.Standard, (server, state) => reported = true);

            Assert.False(result.Success);
            Assert.True(result.ErrorMessages.ContainsKey(LogInResult.LogInErrors.InvalidServer));
            Assert.False(reported);
        }
    }
}
