/*
 * A window whose only code loads the content defined in its markup; it adds no behaviour of its
 * own.
 */
using System.Windows;

namespace Autodesk.Map.IM.Security.UI.WPF
{
    /// <summary>
    /// Interaction logic for RedirectDataConnectionDialog.xaml
    /// </summary>
    public partial class RedirectDataConnectionDialog : Window
    {
        public RedirectDataConnectionDialog()
        {
            InitializeComponent();
        }
    }
}
