/*
 * Checks that the change-password dialog follows its view model as NewPassword changes: the OK
 * button is enabled only for a password that meets the policy. Each rule's icon shows error,
 * compliance or, for an empty password, warning.
 */
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Connectivity.Shared.Utilities;
using Xunit;
using Options = Connectivity.Shared.Utilities.PasswordPolicySetting.PasswordPolicyOptions;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The change-password dialog, built from its resources, as the new password is typed.</summary>
    public class ChangePasswordDialogTests
    {
        [Fact]
        public void OkButton_IsEnabledOnlyWhileTheNewPasswordCompliesWithThePolicy()
        {
            // The policy requires a digit, and the traced values show 6 as the minimum length.
            var policy = new PasswordPolicySetting(Options.Enabled | Options.Number, 6);
            var viewModel = new ChangeVaultAccountPswrdDialog.ViewModel("server", "user", policy);
            using (var dialog = new ChangeVaultAccountPswrdDialog(viewModel))
            {
                // Find searches child controls recursively, so the button is found wherever it is
                // nested.
                var okButton = dialog.Controls.Find("m_okButton", true)[0];

                // "abc" has 3 characters and no digit, so both rules show the error icon.
                viewModel.NewPassword = "abc";
                Assert.False(okButton.Enabled);
                Assert.Same(ChangeVaultAccountPswrdDialog.ICON_ERROR, viewModel.MinCharsBmp);
                Assert.Same(ChangeVaultAccountPswrdDialog.ICON_ERROR, viewModel.NumberBmp);

                // "abcde1" has 6 characters and one digit, so both rules pass and OK is enabled.
                viewModel.NewPassword = "abcde1";
                Assert.True(okButton.Enabled);
                Assert.Same(ChangeVaultAccountPswrdDialog.ICON_COMPLIANCE, viewModel.MinCharsBmp);

                // An empty password shows the warning icon rather than the error icon, and still
                // disables OK.
                viewModel.NewPassword = "";
                Assert.False(okButton.Enabled);
                Assert.Same(ChangeVaultAccountPswrdDialog.ICON_WARNING, viewModel.NumberBmp);
            }
        }
    }
}
