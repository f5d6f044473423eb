/*
 * When the page loads, shows the coordinate system definition bound as DataContext as well-known
 * text in three flavors: ESRI, OGC and Oracle.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Gis.UI.CoordinateSystem.Definition.Pages
{
    /// <summary>
    /// Interaction logic for CSWKT.xaml
    /// </summary>
    public partial class CSWKT : BaseDefinitionPage
    {
        public CSWKT()
        {
            InitializeComponent();
        }

        private void CSWKTPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Any other kind of DataContext leaves the three boxes untouched.
            ViewModel.CoordinateSystemDefinition csDef = DataContext as ViewModel.CoordinateSystemDefinition;
            if (csDef != null)
            {
                tbWKTESRI.Text = csDef.GetEsriFlavorWKT();
                tbWKTOGC.Text = csDef.GetOgcFlavorWKT();
                tbWKTOracle.Text = csDef.GetOracleFlavorWKT();
            }
        }
    }
}
