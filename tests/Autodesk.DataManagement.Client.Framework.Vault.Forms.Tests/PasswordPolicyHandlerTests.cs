/*
 * Checks that the password policy exception handler declines an exception whose Data lacks either
 * the ServerName or the UserName entry, returning false and leaving the caller's dialog result as
 * it was.
 */
using System;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The handler that opens the change-password dialog when a sign-in fails the vault's password policy.</summary>
    public class PasswordPolicyHandlerTests
    {
        [Fact]
        public void Handler_LeavesAnExceptionWithoutServerAndUserToOtherHandlers()
        {
            var handler = new PasswordPolicyExceptionHandler();
            var result = DialogResult.Abort;

            Assert.False(handler.HandleException(new InvalidOperationException(), ref result));

            // Each of the two keys set on its own still leaves the exception unhandled.
            var serverOnly = new InvalidOperationException();
            serverOnly.Data["ServerName"] = "localhost";
            Assert.False(handler.HandleException(serverOnly, ref result));

            var userOnly = new InvalidOperationException();
            userOnly.Data["UserName"] = "Administrator";
            Assert.False(handler.HandleException(userOnly, ref result));
            // Abort was passed by ref through all three calls, so the unchanged value shows that
            // none of them wrote to it.
            Assert.Equal(DialogResult.Abort, result);
        }
    }
}
