/*
 * Edits a datum's code, description, source and reference ellipsoid, with the datum view model as
 * DataContext. On load, the ellipsoid box shows the bound ellipsoid's name and description.
 * Picking an ellipsoid from the library replaces the ellipsoid on the view model. ValidationPage
 * checks the fields in a fixed order and returns false at the first failure, so validationErrors
 * then holds one message; true means every check passed.
 */
using Autodesk.Gis.UI.CoordinateSystem.Controls;
using Autodesk.Gis.UI.CoordinateSystem.Tools;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Gis.UI.CoordinateSystem.Definition.Pages
{
    /// <summary>
    /// Interaction logic for DatumOverview.xaml
    /// </summary>
    public partial class DatumOverview : BaseDefinitionPage
    {
        /// <summary>
        /// Null when DataContext is not a DatumDefinition.
        /// </summary>
        internal DatumDefinition Data => DataContext as DatumDefinition;

        public DatumOverview()
        {
            InitializeComponent();
        }

        private void DatumOverviewPage_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.DatumDefinition datum = DataContext as ViewModel.DatumDefinition;

            // A datum without an ellipsoid leaves the box unchanged; ValidationPage reports that
            // case.
            if (datum != null && datum.ReferenceEllipsoid != null)
            {
                tbEllipsoid.Text = datum.ReferenceEllipsoid.DefinitionName + " (" + datum.ReferenceEllipsoid.Description + ")";
            }
        }

        internal override bool ValidationPage(ViewModel.CoordSysDefinitionBase defViewOld)
        {
            // Cleared first so that messages from an earlier run don't linger.
            validationErrors.Clear();

            //Validate Code
            if (string.IsNullOrEmpty(tbCode.Text))
            {
                validationErrors.Add(Resources["errorDatumCodeNull"].ToString());
                return false;
            }
            else
            {
                if (!UIHelper.IsValidCodeName(tbCode.Text, DefinitionType.Datum))
                {
                    validationErrors.Add(Properties.Resources.ErrorInvalidCodeName);
                    return false;
                }

                // The existence check is skipped when the code equals the old definition's name,
                // so an unchanged code doesn't clash with the datum itself. For example, with old
                // name "A", code "A" passes, while code "B" fails if a datum "B" already exists.
                if (!string.Equals(tbCode.Text, defViewOld.DefinitionName) && UIHelper.ExistDatum(tbCode.Text))
                {
                    validationErrors.Add(Properties.Resources.ErrorCodeExist);
                    return false;
                }
            }
            //Validate Description
            if (string.IsNullOrEmpty(tbDescription.Text))
            {
                validationErrors.Add(Resources["errorDatumDescriptionNull"].ToString());
                return false;
            }
            else if (!UIHelper.IsValidDescription(tbDescription.Text, DefinitionType.Datum))
            {
                validationErrors.Add(Properties.Resources.ErrorInvalidDescription);
                return false;
            }

            //Validate Source
            if (string.IsNullOrEmpty(tbSource.Text))
            {
                validationErrors.Add(Resources["errorDatumSourceNull"].ToString());
                return false;
            }
            else
            {
                if (!UIHelper.IsValidSource(tbSource.Text))
                {
                    validationErrors.Add(Properties.Resources.ErrorInvalidSource);
                    return false;
                }
            }

            // validate ReferenceEllipsoid

            if (Data.ReferenceEllipsoid == null)
            {
                // The ellipsoid is read from the view model rather than from tbEllipsoid, which
                // only displays it.
                validationErrors.Add(Resources["errorDatumEllipsoidNull"].ToString());
                return false;
            }

            return true;
        }

        private void btSelectEllipsoid_Click(object sender, RoutedEventArgs e)
        {
            // Opens the library picker owned by this page's window; a null result changes nothing.
            Autodesk.Infrastructure.SpatialReferenceMgd.EllipsoidDefinition ellipsoid =
                CoordinateSystemLibrary.SelectLibraryEntity<Autodesk.Infrastructure.SpatialReferenceMgd.EllipsoidDefinition>(DefinitionType.Ellipsoid, false,
                                                                                                          Window.GetWindow(this), Window.GetWindow(this).Icon);
            if (ellipsoid != null)
            {
                tbEllipsoid.Text = ellipsoid.Id + " (" + ellipsoid.Description + ")";
                // The library entity is copied into a new view-model ellipsoid through InitValue
                // and set as the datum's reference ellipsoid, which satisfies the ellipsoid check
                // in ValidationPage.
                EllipsoidDefinition newEllip = EllipsoidDefinition.CreateEllipsoidDefinition();
                newEllip.InitValue(ellipsoid);
                DatumDefinition datumTemp = DataContext as DatumDefinition;
                datumTemp.ReferenceEllipsoid = newEllip;
            }
        }
    }
}
