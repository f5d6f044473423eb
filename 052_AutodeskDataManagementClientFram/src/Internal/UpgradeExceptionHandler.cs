/*
 * Handles exceptions that carry a server name and a vault name by showing a compatibility message
 * for that server and vault. The view model computes compatibility before a control is built from
 * it, and the control is shown under the view model's title.
 */
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.ViewModels;
using System;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    internal class UpgradeExceptionHandler : ICustomUIExceptionProvider
    {
        public UpgradeExceptionHandler() : base()
        {

        }

        /// <summary>
        /// This happens when:
        /// - Client is being upgrade and Latest selected
        /// - Client is being upgrade to a specific version
        /// </summary>
        public bool HandleException(Exception ex, ref DialogResult dlgResult)
        {
            // Exceptions missing either key are not handled here, and the method returns false.
            if (!ex.Data.Contains("ServerName")
                || !ex.Data.Contains("VaultName"))
            {
                return false;
            }

            UpgradeExceptionViewModel viewModel = new UpgradeExceptionViewModel(
                ex.Data["ServerName"].ToString(),
                ex.Data["VaultName"].ToString());
            viewModel.ComputeCompatibility();
            UpgradeExceptionControl control = new UpgradeExceptionControl(viewModel);
            Framework.Forms.Library.ShowMessage(viewModel.Title, control);
            // Returns true after showing the message, and dlgResult is left unchanged.
            return true;
        }
    }
}
