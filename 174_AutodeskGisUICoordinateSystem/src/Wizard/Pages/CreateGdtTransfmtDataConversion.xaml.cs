/*
 * Records whether the geodetic transformation being built converts data analytically, by grid
 * interpolation or not at all, storing the choice in the shared TransDefinitionModel. On load, the
 * page shows the edit or the create header to match the wizard type, then checks the radio button
 * for the model's current type, which raises that button's Checked event. Each option's handler
 * sets the model type and reshapes the "CreateGdtTransfmtParams" navigation link. Analytical and
 * grid interpolation show that link, make it required and give it their own title. Null collapses
 * it and marks it skippable. Next checks the page first, and for the null type it enables the
 * range page link.
 */
using System.Windows;
using System.Windows.Controls;

using Autodesk.Gis.UI.CoordinateSystem.Controls;
using Autodesk.Gis.UI.CoordinateSystem.Wizard.Data;
using Autodesk.Gis.UI.WizardFramework.Navigation;

namespace Autodesk.Gis.UI.CoordinateSystem.Wizard.Pages
{
    /// <summary>
    /// Interaction logic for CreateGdtTransfmtDataConversion.xaml
    /// </summary>
    public partial class CreateGdtTransfmtDataConversion : BaseCSWizardPage
    {
        #region Class overrides

        public CreateGdtTransfmtDataConversion()
            : base()
        {
            InitializeComponent();
        }

        #endregion

        #region GUI callbacks

        /// <summary>
        /// callback for hte page loading event
        /// </summary>
        private void CreateGdtTransfmtDataConversionPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (CSController.WizardType == CSWizardType.EditGeodeticT)
            {
                Header.Visibility = Visibility.Hidden;
                HeaderEdit.Visibility = Visibility.Visible;
            }
            else
            {
                HeaderEdit.Visibility = Visibility.Hidden;
                Header.Visibility = Visibility.Visible;
            }

            // Any type other than Analytical or GridInterpolation, NullType included, falls back
            // to checking the Null option.
            if (Data.TransDefinitionModel.TransformationType == Autodesk.Infrastructure.SpatialReferenceMgd.TransformationDefinitionType.Analytical)
                rbAnalytical.IsChecked = true;
            else if (Data.TransDefinitionModel.TransformationType == Autodesk.Infrastructure.SpatialReferenceMgd.TransformationDefinitionType.GridInterpolation)
                rbInterpolation.IsChecked = true;
            else
                rbNull.IsChecked = true;
        }

        /// <summary>
        /// callback for the analytical option
        /// enables/disables the navigation links
        /// </summary>
        private void RadioButton_CheckedAnalytical(object sender, RoutedEventArgs e)
        {
            // Only the analytical option leaves the conversion-method combo box usable; the other
            // two handlers disable it.
            cbConMethod.IsEnabled = true;
            Data.TransDefinitionModel.TransformationType = Autodesk.Infrastructure.SpatialReferenceMgd.TransformationDefinitionType.Analytical;
            // If FindLink returns null, only the combo box and the model type change.
            NavigationLink link = CSController.FindLink("CreateGdtTransfmtParams");
            if(link != null)
            {
                link.Visibility = Visibility.Visible;
                // Not skippable, so the parameters page stays on the wizard's path, unlike in the
                // null case.
                link.IsSkipable = false;

                link.DisplayText = this.Resources["linkCWSpecifyAnalyticalFormula"].ToString();

                // Refreshes the panel so its previous and next links pick up the changed
                // visibility and title.
                CSController.NavigationPanel.RefreshPreviousNextNavigationLinks();
            }
        }

        /// <summary>
        /// callback for the grid interpolation option
        /// enables/disables the navigation links
        /// </summary>
        private void RadioButton_CheckedInterpolation(object sender, RoutedEventArgs e)
        {
            cbConMethod.IsEnabled = false;
            Data.TransDefinitionModel.TransformationType = Autodesk.Infrastructure.SpatialReferenceMgd.TransformationDefinitionType.GridInterpolation;
            NavigationLink link = CSController.FindLink("CreateGdtTransfmtParams");
            if (link != null)
            {
                link.Visibility = Visibility.Visible;
                link.IsSkipable = false;

                // Same parameters link as in the analytical case, retitled for choosing grid
                // files.
                link.DisplayText = this.Resources["linkCWSpecifyGridFiles"].ToString();

                CSController.NavigationPanel.RefreshPreviousNextNavigationLinks();
            }
        }

        /// <summary>
        /// callback for the Null option
        /// enables/disables the navigation links
        /// </summary>
        private void RadioButton_CheckedNull(object sender, RoutedEventArgs e)
        {
            cbConMethod.IsEnabled = false;
            Data.TransDefinitionModel.TransformationType = Autodesk.Infrastructure.SpatialReferenceMgd.TransformationDefinitionType.NullType;
            NavigationLink link = CSController.FindLink("CreateGdtTransfmtParams");
            // set it skipable wiht parameter setting page collapsed
            if (link != null)
            {
                // No refresh follows here; for the null type the refresh happens in
                // OnNextButtonClick, after the range link is enabled.
                link.Visibility = Visibility.Collapsed;
                link.IsSkipable = true;
            }
        }

        /// <summary>
        /// override of the Next button handler
        /// validates the page before moving on
        /// </summary>
        protected override void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            // Marks the click handled and returns before the null-type step when IsPageComplete
            // reports the page incomplete.
            if (IsPageComplete() == false)
            {
                e.Handled = true;
                return;
            }

            // enable the range page link once the NULL option is chosen
            if (Data.TransDefinitionModel.TransformationType == Autodesk.Infrastructure.SpatialReferenceMgd.TransformationDefinitionType.NullType)
            {
                // Only the null type enables the range page link here; the other types leave it as
                // it is.
                CSController.EnableLink("CreateGdtTransfmtRange");
                CSController.NavigationPanel.RefreshPreviousNextNavigationLinks();
            }
        }
        #endregion

    }
}
