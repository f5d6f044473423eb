/*
 * A WPF page that shows and edits the general fields of the geodetic transformation definition
 * held in its DataContext. The radio-button handlers write the chosen transformation type into the
 * view model and then ask the enclosing DefinitionViewWindow to refresh its parameter page.
 * UpdateEditModeUI either checks the radio button that matches the stored type (editing mode) or
 * fills a read-only method text and formula label (view mode), then defers to the base class.
 * ValidationPage checks code, description, lat/lon bounds and code uniqueness in that order,
 * stopping at the first failure and leaving one message in validationErrors.
 */
using System.Windows;
using System.Windows.Controls;

using Autodesk.Gis.UI.CoordinateSystem.Tools;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;

namespace Autodesk.Gis.UI.CoordinateSystem.Definition.Pages
{
    /// <summary>
    /// Interaction logic for GdtTransfmtOverview.xaml
    /// </summary>
    public partial class GdtTransfmtOverview : BaseDefinitionPage
    {
        /// <summary>
        /// The DataContext read through `as`, so this is null when the context is unset or of
        /// another type.
        /// </summary>
        private GeodeticTransformDefinition Data
        {
            get { return DataContext as GeodeticTransformDefinition; }
        }

        public GdtTransfmtOverview()
        {
            InitializeComponent();            
        }

        private void GdtTransfmtOverviewPage_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void UpdateParamPage()
        {
            // Walks up the parents to find the owning window: TabItem, then TabControl, then that
            // control's parent's parent. Only the last step is null-checked, so the page must be
            // the direct content of a TabItem inside a TabControl.
            var tbItem = Parent as TabItem;
            var tbControl = tbItem.Parent as TabControl;
            var winDef = (tbControl.Parent as FrameworkElement).Parent as DefinitionViewWindow;
            if (winDef != null)
            {
                winDef.UpdateParamPage(Data);
            }
        }

        private void rbAnalytical_Checked(object sender, RoutedEventArgs e)
        {
            // Only the Analytical type enables the connection-method combo box; the Interpolation
            // and None handlers disable it.
            cbConMethod.IsEnabled = true;
            Data.TransformationType = Infrastructure.SpatialReferenceMgd.TransformationDefinitionType.Analytical;
            UpdateParamPage();
        }

        private void rbInterpolation_Checked(object sender, RoutedEventArgs e)
        {
            cbConMethod.IsEnabled = false;
            Data.TransformationType = Infrastructure.SpatialReferenceMgd.TransformationDefinitionType.Interpolation;
            UpdateParamPage();
        }

        private void RadioButton_CheckedNull(object sender, RoutedEventArgs e)
        {
            cbConMethod.IsEnabled = false;
            Data.TransformationType = Infrastructure.SpatialReferenceMgd.TransformationDefinitionType.None;
            UpdateParamPage();
        }

        private void SetEditUI()
        {
            if (Data == null) return;

            // The Regression button is hidden by default and only shown when the stored type is
            // Regression.
            rbRegression.Visibility = Visibility.Collapsed;
            if (Data.TransformationType ==  Infrastructure.SpatialReferenceMgd.TransformationDefinitionType.Analytical)
            {
                rbAnalytical.IsChecked = true;
            }
            else if (Data.TransformationType ==  Infrastructure.SpatialReferenceMgd.TransformationDefinitionType.Interpolation)
            {
                rbInterpolation.IsChecked = true;
            }
            else if (Data.TransformationType == Infrastructure.SpatialReferenceMgd.TransformationDefinitionType.Regression)
            {
                // For Regression every other choice is hidden, so that type is shown alone and
                // cannot be switched to another one on this page.
                rbInterpolation.Visibility = Visibility.Collapsed;
                cbConMethod.Visibility = Visibility.Collapsed;
                rbAnalytical.Visibility = Visibility.Collapsed;
                rbNull.Visibility = Visibility.Collapsed;
                rbRegression.Visibility = Visibility.Visible;
                rbRegression.IsChecked = true;
            }
            else
            {
                // Any other value, including None, selects the null option.
                rbNull.IsChecked = true;
            }
        }

        public override void UpdateEditModeUI()
        {
            // In editing mode the formula label is hidden and the radio buttons reflect the type.
            // In view mode tbMethod gets a text for the type, and only the Analytical branch keeps
            // the formula label's visibility and sets its content.
            if (Data.InEditingMode)
            {
                lbFormulaTrans.Visibility = Visibility.Collapsed;
                SetEditUI();
            }
            else
            {
                if (Data.TransformationType == Infrastructure.SpatialReferenceMgd.TransformationDefinitionType.Analytical)
                {
                    lbFormulaTrans.Content = Properties.Resources.ID_ANALYTICAL_FORMULA;
                    tbMethod.Text = Data.AnalyticalParams.MethodName;
                }
                else if (Data.TransformationType == Infrastructure.SpatialReferenceMgd.TransformationDefinitionType.Interpolation)
                {
                    lbFormulaTrans.Visibility = Visibility.Collapsed;
                    tbMethod.Text = Properties.Resources.ID_GRID_DATA_FILE;
                }
                else if (Data.TransformationType == Infrastructure.SpatialReferenceMgd.TransformationDefinitionType.Regression)
                {
                    lbFormulaTrans.Visibility = Visibility.Collapsed;
                    tbMethod.Text = Properties.Resources.ID_MUL_REGRESSION;
                }
                else
                {
                    lbFormulaTrans.Visibility = Visibility.Collapsed;
                    tbMethod.Text = Properties.Resources.ID_TRANSFORM_NONE;
                }

            }

            // Runs after the page-specific updates.
            base.UpdateEditModeUI();
        }

        internal override bool ValidationPage(CoordSysDefinitionBase defViewOld)
        {
            // Cleared first, so the list holds only the message from this run.
            validationErrors.Clear();

            //code
            if (string.IsNullOrEmpty(tbCode.Text))
            {
                validationErrors.Add(Resources["errorGDTCodeNull"].ToString());
                return false;
            }
            else if (!UIHelper.IsValidCodeName(tbCode.Text, DefinitionType.Transformation))
            {
                validationErrors.Add(Properties.Resources.ErrorInvalidCodeName);
                return false;
            }

            //desc
            if (string.IsNullOrEmpty(tbDescription.Text))
            {
                validationErrors.Add(Resources["errorGDTDescriptionNull"].ToString());
                return false;
            }
            else if (!UIHelper.IsValidDescription(tbDescription.Text, DefinitionType.Transformation))
            {
                validationErrors.Add(Properties.Resources.ErrorInvalidDescription);
                return false;
            }

            // max lat lon
            if (!tbMaxLat.IsValid() || !tbMaxLon.IsValid() || 
                !tbMinLat.IsValid() || !tbMinLon.IsValid())
            {
                validationErrors.Add(Resources["errorsOnPage"].ToString());
                return false;
            }

            // min e.g. min.x <= max.x
            if (tbMinLon.Value > tbMaxLon.Value ||
                tbMinLat.Value > tbMaxLat.Value)
            {
                validationErrors.Add(Properties.Resources.ErrorMinMaxLonLat);
                return false;
            }

            // Uniqueness is only checked when the code differs from the definition's original
            // name, so re-saving under the same code does not collide with itself. The comparison
            // is ordinal and case-sensitive, so a change of case alone still triggers the lookup.
            if (!string.Equals(tbCode.Text, defViewOld.DefinitionName))
            {
                if (UIHelper.ExistTransform(tbCode.Text))
                {
                    validationErrors.Add(Properties.Resources.ErrorCodeExist);
                    return false;
                }
            }
            return true;
        }
    }
}
