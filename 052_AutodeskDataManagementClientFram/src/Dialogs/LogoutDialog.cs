/*
 * Tells the user that they have been logged out, showing the logout view model's message above a
 * Log In button and a Close button. Each button closes the form through its own DialogResult, Log
 * In with OK and Close with Cancel, and Enter and Esc map to them. The form and the view model's
 * window settings are handed to a CommonDialogBehaviorAdapter.
 */
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.ViewModels;
using DevExpress.XtraEditors;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
    /// <summary>
    /// Says that the user has been logged out and offers to log in again: OK asks for a new
    /// login, Cancel stays logged out.
    /// </summary>
    internal class LogoutDialog : ThemedXtraForm
    {
        private readonly CommonDialogBehaviorAdapter m_behaviorAdapter;

        public LogoutDialog(LogoutViewModel viewModel)
        {
            Text = "Log Out";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(380, 110);

            var message = new Label { Name = "m_messageLabel", Text = viewModel.Message, Dock = DockStyle.Fill, Padding = new Padding(8) };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            var closeButton = new SimpleButton { Name = "m_closeButton", Text = "Close", DialogResult = DialogResult.Cancel };
            var loginButton = new SimpleButton { Name = "m_loginButton", Text = "Log In", DialogResult = DialogResult.OK };
            // With right-to-left flow, the first button added, Close, sits at the right edge and
            // Log In sits to its left.
            buttons.Controls.Add(closeButton);
            buttons.Controls.Add(loginButton);
            Controls.Add(message);
            Controls.Add(buttons);
            AcceptButton = loginButton;
            CancelButton = closeButton;

            // The field keeps the adapter referenced for as long as the form exists.
            m_behaviorAdapter = new CommonDialogBehaviorAdapter(this, null, viewModel.WindowSettings);
        }
    }
}
