/*
 * A window that shows error strings in a text box, one per line, with the application icon and a
 * close button that closes it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.Security.UI.WPF
{
    public partial class ErrorListDialog : Window
    {
        public ErrorListDialog()
        {
            InitializeComponent();

            this.Icon = WPFIcons.GetWindowIcon(IconNames.Applicationicon);
        }

        public List<string> Errors
        {
            set
            {
                // The text is cleared first, so assigning a list replaces the earlier errors
                // instead of adding to them.
                this.textBoxErrors.Text = "";

                foreach (string line in value)
                {
                    this.textBoxErrors.AppendText(line + "\n");
                }
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
