/*
 * Code-behind for the datum page; when the page loads it shows the reference datum's ellipsoid as
 * "name (description)".
 */
using System.Windows;
using System.Windows.Controls;

using Autodesk.Gis.UI.CoordinateSystem.ViewModel;

namespace Autodesk.Gis.UI.CoordinateSystem.Definition.Pages
{
    /// <summary>
    /// Interaction logic for CSDatum.xaml
    /// </summary>
    public partial class CSDatum : BaseDefinitionPage
    {
        public CSDatum()
        {
            InitializeComponent();
        }

        private void CSDatumPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs only on Loaded, so a datum changed after loading is not shown until the page
            // loads again.
            if (DataContext is CoordinateSystemDefinition cs)
            {
                DatumDefinition datum = cs.ReferenceDatum;
                // Without a datum or ellipsoid the text box keeps whatever the markup gave it.
                if (datum != null && datum.ReferenceEllipsoid != null)
                {
                    tbEllipsoid.Text = datum.ReferenceEllipsoid.DefinitionName + " (" + datum.ReferenceEllipsoid.Description + ")";
                }
            }
        }
    }
}
