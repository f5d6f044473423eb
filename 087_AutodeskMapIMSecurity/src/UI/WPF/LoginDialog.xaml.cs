/*
 * A login window whose Username, Password and Service properties read and write the matching
 * controls directly. OK sets DialogResult to true, which closes the window and makes ShowDialog
 * return true. DisableServiceNameField locks the service box while its value stays readable.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Map.IM.Security.UI.WPF
{
    public partial class LoginDialog : Window
    {
        public LoginDialog()
        {
            InitializeComponent();

        }

        public string Username
        {
            get { return this.textBoxUsername.Text; }
            set { this.textBoxUsername.Text = value; }
        }

        public string Password
        {
            get { return this.textBoxPassword.Password; }
            set { this.textBoxPassword.Password = value; }
        }

        public string Service
        {
            get { return this.textBoxService.Text; }
            set { this.textBoxService.Text = value; }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Disables the service name field of the dialog.
        /// </summary>
        internal void DisableServiceNameField()
        {
            this.textBoxService.IsEnabled = false;
        }
    }
}
