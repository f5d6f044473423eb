/*
 * Handles an exception raised when the user's password fails the server's password policy,
 * provided the exception carries both the server name and the user name. It warns the user,
 * fetches the server's policy, converts it to the shared utilities' policy type, and opens the
 * change-password dialog filled in with the server and user.
 */
using System;
using System.Windows.Forms;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    /// <summary>
    /// This happens when the target vault has a password policy configured but the user's current password does not comply.
    /// </summary>
    internal class PasswordPolicyExceptionHandler : ICustomUIExceptionProvider
    {
        public PasswordPolicyExceptionHandler()
        {
        }

        public bool HandleException(Exception ex, ref DialogResult dlgResult)
        {
            // If either key is missing, the method returns false to report that the exception is
            // not handled here.
            if (!ex.Data.Contains("ServerName") || !ex.Data.Contains("UserName"))
                return false;

            Framework.Forms.Library.ShowWarning(Resource.PasswordNotComplyWithPolicy, Resource.ChangePasswordTitle);

            PasswordPolicySetting passwordPolicy = Vault.Library.ConnectionManager.GetPasswordPolicySetting(ex.Data["ServerName"]?.ToString());
            // The cast between the two option enum types maps by underlying numeric value, so the
            // two enums' values must line up.
            var passwordOptions = new global::Connectivity.Shared.Utilities.PasswordPolicySetting((global::Connectivity.Shared.Utilities.PasswordPolicySetting.PasswordPolicyOptions)passwordPolicy.PasswordPolicyOptions, passwordPolicy.MinPasswordLength);
            var viewModel = new ChangeVaultAccountPswrdDialog.ViewModel(ex.Data["ServerName"]?.ToString(), ex.Data["UserName"]?.ToString(), passwordOptions);
            using (var dlg = new ChangeVaultAccountPswrdDialog(viewModel))
                dlg.ShowDialog();
            // Returns true whatever the dialog outcome, and dlgResult is left unchanged.
            return true;
        }
    }
}
