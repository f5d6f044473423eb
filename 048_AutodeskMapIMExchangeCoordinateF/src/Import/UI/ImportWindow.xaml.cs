/*
 * Code-behind for the import navigation panel; the constructor only loads its XAML content.
 */
using System.Windows;
using Autodesk.Map.IM.Forms.WpfControls.Navigation;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Import.UI 
{
    public partial class ImportWindow : NavigationPanel
    {
        public ImportWindow()
        {
            InitializeComponent();
        }
    }
}
