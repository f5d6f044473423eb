/*
 * Code-behind for the ellipsoid page, which only loads its markup and keeps the base page's
 * default validation and edit-mode behaviour.
 */
using System.Windows.Controls;
using System.Windows;

namespace Autodesk.Gis.UI.CoordinateSystem.Definition.Pages
{
    /// <summary>
    /// Interaction logic for CSEllipsoid.xaml
    /// </summary>
    public partial class CSEllipsoid : BaseDefinitionPage
    {
        public CSEllipsoid()
        {
            InitializeComponent();
        }

    }
}
