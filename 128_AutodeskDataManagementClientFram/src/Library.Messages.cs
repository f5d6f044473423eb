using System;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Forms
{
    public static partial class Library
    {
        /// <summary>
        /// Shows an error to the user: the exception's message under the given title, or under the
        /// application's name when there is none.
        /// </summary>
        public static void ShowError(Exception ex, string title = null)
        {
            MessageBox.Show(ex.Message, title ?? Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    
        /// <summary>
        /// Shows an error message to the user under the given title, or under the application's
        /// name when there is none.
        /// </summary>
        public static void ShowError(string message, string title)
        {
            MessageBox.Show(message, title ?? Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Shows an error message with a second button, under the given text, that opens the help
        /// topic through the application's help provider; without a provider that can show the
        /// topic the button is left out.
        /// </summary>
        public static void ShowError(string message, string title, string helpButtonText, string helpId)
        {
            var helpProvider = ApplicationConfiguration.CustomHelpProvider;
            if (helpProvider == null || !helpProvider.CanShowHelp(helpId, null))
            {
                ShowError(message, title);
                return;
            }
            using (Form form = new Form())
            {
                var text = new Label { Text = message, Dock = DockStyle.Fill, Padding = new Padding(8) };
                var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                Button help = new Button { Text = helpButtonText, AutoSize = true };
                help.Click += (s, e) => helpProvider.ShowHelp(helpId, null);
                buttons.Controls.Add(ok);
                buttons.Controls.Add(help);
                form.Text = title ?? Application.ProductName;
                form.StartPosition = FormStartPosition.CenterParent;
                form.Controls.Add(text);
                form.Controls.Add(buttons);
                form.AcceptButton = ok;
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Shows a warning to the user under the given title, or under the application's name when
        /// there is none.
        /// </summary>
        public static void ShowWarning(string message, string title)
        {
            MessageBox.Show(message, title ?? Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    
        /// <summary>
        /// Shows a message to the user under the given title, or under the application's name when
        /// there is none, with the buttons of the configuration; one a message box lacks gets OK.
        /// </summary>
        public static DialogResult ShowMessage(string message, string title, Currency.ButtonConfiguration buttons)
        {
            MessageBoxButtons boxButtons;
            switch (buttons)
            {
                case Currency.ButtonConfiguration.OkCancel: boxButtons = MessageBoxButtons.OKCancel; break;
                case Currency.ButtonConfiguration.YesNo: boxButtons = MessageBoxButtons.YesNo; break;
                case Currency.ButtonConfiguration.YesNoCancel: boxButtons = MessageBoxButtons.YesNoCancel; break;
                case Currency.ButtonConfiguration.RetryCancel: boxButtons = MessageBoxButtons.RetryCancel; break;
                default: boxButtons = MessageBoxButtons.OK; break;
            }
            return MessageBox.Show(message, title ?? Application.ProductName, boxButtons);
        }

        /// <summary>
        /// Shows a control to the user in a dialog under the given title, with an OK button.
        /// </summary>
        public static DialogResult ShowMessage(string title, Control content)
        {
            using (Form form = new Form())
            {
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                content.Dock = DockStyle.Fill;
                form.Text = title ?? Application.ProductName;
                form.StartPosition = FormStartPosition.CenterParent;
                form.Controls.Add(content);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                return form.ShowDialog();
            }
        }
    }
}
