/*
 * Wizard page where the user either defines a new coordinate system from scratch or starts from an
 * existing one picked from the library. The two radio handlers set a pair of flags in
 * Data.CSWizardUIData, switch between the library button and the type combo, relabel the Next link
 * for the current wizard type, and clear or restore the selection. Picking a library entry builds
 * Data.CSDefinitionModel from it at once. Otherwise CreateCSViewModel builds a blank model from
 * CSCreationType whenever the type combo changes, and again from CleanUpUI or OnNextButtonClick
 * while the model is still null. Every branch of CreateCSViewModel assigns the model, so leaving
 * through those two paths ends with a model in place.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Gis.UI.CoordinateSystem.Controls;
using Autodesk.Gis.UI.CoordinateSystem.Tools;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using Autodesk.Infrastructure.SpatialReferenceMgd;

namespace Autodesk.Gis.UI.CoordinateSystem.Wizard.Pages
{
    /// <summary>
    /// Coordinate System wizard page for specifing a coordinate system definition.
    /// </summary>
    public partial class CreateCSSpecify : BaseCSWizardPage
    {
        bool blCreateFromExist;

        /// <summary>
        /// Initializes a new instance of the CreateCSSpecify class.
        /// </summary>
        public CreateCSSpecify()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Checked event handle of create new coord system radio button.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        void RadioButton_CheckedCreate(object sender, RoutedEventArgs e)
        {
            // Create-new mode: the library selector is disabled and the type combo drives the
            // model instead.
            btSelectCS.IsEnabled = false;
            cbCSType.IsEnabled = true;
            

            // The two flags are kept as opposites, and SetRadioBoxStatus reads them back to
            // restore the radios when the page loads again.
            Data.CSWizardUIData.CWCreateCSFromExsit = false;
            Data.CSWizardUIData.CWCreateCSNew = true;
            // Next is allowed with no selection because a blank model can still be built from the
            // chosen type.
            CSController.EnableNext();

            // Rename NextNavigationLink.
            UI.WizardFramework.Navigation.NavigationLink Link = CSController.NavigationPanel.NextNavigationLink;
            // The link can be null, and only the three start-from wizard types get new text; any
            // other type keeps the current label.
            if (Link != null)
            {
                if (CSController.WizardType == CSWizardType.CreateCSFromCS)
                {
                    Link.DisplayText = this.Resources["linkCWCreateCS_StartFromCSPnl"].ToString();
                }
                else if (CSController.WizardType == CSWizardType.CreateCSFromDatum)
                {
                    Link.DisplayText = this.Resources["linkCWCreateCS_StartFromDatumPnl"].ToString();
                }
                else if (CSController.WizardType == CSWizardType.CreateCSFromEllipsoid)
                {
                    Link.DisplayText = this.Resources["linkCWCreateCS_StartFromEllipsoidPnl"].ToString();
                }
            }

            // The model is dropped only when it came from a library pick. CleanUpUI and
            // OnNextButtonClick rebuild only a null model, so a model derived from the old
            // selection would otherwise survive into create-new mode.
            if (Data.CSWizardUIData.SelectedCS != null)
            {
                Data.CSDefinitionModel = null;
            }
            tbSelectedCS.Text = string.Empty;
            // Cleared after the check above, which needs the old value to decide whether to drop
            // the model.
            Data.CSWizardUIData.SelectedCS = null;
        }

        /// <summary>
        /// Checked event handle of select existing coord system radio button.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        void RadioButton_CheckedEdit(object sender, RoutedEventArgs e)
        {
            // Edit mode: the library selector is enabled and the type combo has no effect.
            btSelectCS.IsEnabled = true;
            cbCSType.IsEnabled = false;
            Data.CSWizardUIData.CWCreateCSFromExsit = true;
            Data.CSWizardUIData.CWCreateCSNew = false;

            // Rename NextNavigationLink.
            UI.WizardFramework.Navigation.NavigationLink Link = CSController.NavigationPanel.NextNavigationLink;
            if (Link != null)
            {
                if (CSController.WizardType == CSWizardType.CreateCSFromCS)
                {
                    Link.DisplayText = this.Resources["linkCWModifyCS_StartFromCSPnl"].ToString();
                }
                else if (CSController.WizardType == CSWizardType.CreateCSFromDatum)
                {
                    Link.DisplayText = this.Resources["linkCWModifyCS_StartFromDatumPnl"].ToString();
                }
                else if (CSController.WizardType == CSWizardType.CreateCSFromEllipsoid)
                {
                    Link.DisplayText = this.Resources["linkCWModifyCS_StartFromEllipsoidPnl"].ToString();
                }
            }

            // With no earlier pick, navigation past this page stays blocked until btSelectCS_Click
            // succeeds. With one, its text is shown again as "Id (Description)".
            if (Data.CSWizardUIData.SelectedCS == null)
            {
                CSController.DisableFollowingNavigation();
                tbSelectedCS.Text = string.Empty;
            }
            else
            {
                tbSelectedCS.Text = Data.CSWizardUIData.SelectedCS.Id + " (" + Data.CSWizardUIData.SelectedCS.Description + ")";
            }
        }

        /// <summary>
        /// Click event handle of select coord system button.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void btSelectCS_Click(object sender, RoutedEventArgs e)
        {
            Window wind = Window.GetWindow(this);
            // A null result leaves the previous selection and model untouched.
            var selectedCS = CoordinateSystemLibrary.SelectLibraryEntity<CoordinateReferenceSystemDefinition>(ViewModel.DefinitionType.CoordinateSystem, showAll: false, parentWindow: wind, parentIcon: wind.Icon);
            if (selectedCS != null)
            {
                Data.CSWizardUIData.SelectedCS = selectedCS;

                // ArbitraryCartesian maps to an Arbitrary model, Geographic to Geographic, and
                // every other definition type to Projective.
                if (selectedCS.Type == CoordinateReferenceSystemDefinitionType.ArbitraryCartesian)
                {
                    Data.CSDefinitionModel = CoordinateSystemDefinition.CreateCoordinateSystemDefinition(ViewModel.DefinitionType.Arbitrary);
                }
                else if (selectedCS.Type == CoordinateReferenceSystemDefinitionType.Geographic)
                {
                    Data.CSDefinitionModel = CoordinateSystemDefinition.CreateCoordinateSystemDefinition(ViewModel.DefinitionType.Geographic);
                }
                else
                {
                    Data.CSDefinitionModel = CoordinateSystemDefinition.CreateCoordinateSystemDefinition(ViewModel.DefinitionType.Projective);
                }

                // Fills the freshly created model from the selected library definition.
                Data.CSDefinitionModel.InitValue(selectedCS);
            }

            // Checked after the dialog, so cancelling it with an earlier pick still shows that
            // pick and keeps Next enabled.
            if (Data.CSWizardUIData.SelectedCS == null)
            {
                CSController.DisableFollowingNavigation();
            }
            else
            {
                tbSelectedCS.Text = Data.CSWizardUIData.SelectedCS.Id + " (" + Data.CSWizardUIData.SelectedCS.Description + ")";

                CSController.EnableNext();
            }
        }

        /// <summary>
        /// Loaded event handle of this wizard page.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void CreateCSSpecifyPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Rename header.
            if (CSController.WizardType == CSWizardType.CreateCSFromCS)
            {
                Header.Content = this.Resources["headerCWSpecifyCS_StartFromCSPnl"].ToString();
            }
            else if (CSController.WizardType == CSWizardType.CreateCSFromDatum)
            {
                Header.Content = this.Resources["headerCWSpecifyCS_StartFromDatumPnl"].ToString();
            }
            else if (CSController.WizardType == CSWizardType.CreateCSFromEllipsoid)
            {
                Header.Content = this.Resources["headerCWSpecifyCS_StartFromEllipsoidPnl"].ToString();
            }

            // Restores the text of a selection made before the user navigated away and came back.
            if (Data.CSWizardUIData.SelectedCS != null)
            {
                tbSelectedCS.Text = Data.CSWizardUIData.SelectedCS.Id + " (" + Data.CSWizardUIData.SelectedCS.Description + ")";
            }

            blCreateFromExist = Data.CSWizardUIData.CWCreateCSFromExsit;
            // Setting a radio's IsChecked to true can raise its Checked handler, which reapplies
            // that mode's state.
            SetRadioBoxStatus();
        }

        /// <summary>
        /// Set the status of radio boxes.
        /// </summary>
        private void SetRadioBoxStatus()
        {
            // If both flags are false, neither radio is checked.
            rbCreateNew.IsChecked = Data.CSWizardUIData.CWCreateCSNew;
            rbCreateFromExsit.IsChecked = Data.CSWizardUIData.CWCreateCSFromExsit;
        }

        /// <summary>
        /// Create or select a coordinate system definition
        /// </summary>
        private void CreateCSViewModel()
        {
            // The mapping is: CSCreationType 2 gives an Arbitrary Cartesian model with no
            // reference, 1 gives a Geographic model, and any other value gives a Projective
            // Lambert conformal conic model. Each call replaces the previous model, so earlier
            // edits to it are lost.
            if (Data.CSWizardUIData.CSCreationType == 2)
            {
                Data.CSDefinitionModel = CoordinateSystemDefinition.CreateCoordinateSystemDefinition(ViewModel.DefinitionType.Arbitrary);
                Data.CSDefinitionModel.CsRefType = CoordinateSystemRefType.None;
                Data.CSDefinitionModel.ProjectionCode = CoordinateReferenceSystemProjectionCode.Cartesian;
            }
            else
            {
                if (Data.CSWizardUIData.CSCreationType == 1)
                {
                    Data.CSDefinitionModel = CoordinateSystemDefinition.CreateCoordinateSystemDefinition(ViewModel.DefinitionType.Geographic);
                    Data.CSDefinitionModel.ProjectionCode = CoordinateReferenceSystemProjectionCode.Geographic;
                    string unitValue = string.Empty;
                    // The unit is set only if degree is found in the library's angular units;
                    // otherwise the model keeps its default unit.
                    if (CSDefinitionLibrary.Instance.AngularUnits.TryGetValue(UnitCode.Arc_Degree, out unitValue))
                        Data.CSDefinitionModel.Unit = unitValue;
                }
                else
                {
                    Data.CSDefinitionModel = CoordinateSystemDefinition.CreateCoordinateSystemDefinition(ViewModel.DefinitionType.Projective);
                    Data.CSDefinitionModel.ProjectionCode = CoordinateReferenceSystemProjectionCode.LambertConformalConicLA;
                }

                // Geodetic is the default reference type, and the ellipsoid branch below may
                // replace it.
                Data.CSDefinitionModel.CsRefType = CoordinateSystemRefType.Geodetic;

                // The reference comes from the model built on an earlier page: the datum model in
                // the datum wizard. In the ellipsoid wizard it is the ellipsoid model when
                // CBReference2Ellipsoid is true, and the datum model for any other value. Other
                // wizard types get no reference here.
                if (CSController.WizardType == CSWizardType.CreateCSFromDatum)
                    Data.CSDefinitionModel.ReferenceDatum = Data.DatumDefinitionModel;
                else if (CSController.WizardType == CSWizardType.CreateCSFromEllipsoid)
                {
                    if (Data.CSWizardUIData.CBReference2Ellipsoid == true)
                    {
                        Data.CSDefinitionModel.CsRefType = CoordinateSystemRefType.NoGeodetic;
                        Data.CSDefinitionModel.ReferenceEllipsoid = Data.EllipsoidDefinitionModel;
                    }
                    else
                        Data.CSDefinitionModel.ReferenceDatum = Data.DatumDefinitionModel;
                }
            }
        }

        /// <summary>
        /// Clean up the user interface of this wizard page.
        /// </summary>
        public override void CleanUpUI()
        {
            // Builds a model only when none exists, so a model from a library pick or a type
            // change is kept.
            if (Data.CSDefinitionModel == null)
            {
                CreateCSViewModel();
            }

            base.CleanUpUI();
        }

        /// <summary>
        /// Click event handle of next navigation button.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        protected override void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            // Same rule as CleanUpUI: an existing model is never replaced on Next.
            if (Data.CSDefinitionModel == null)
            {
                CreateCSViewModel();
            }
        }

        private void cbCSType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips selection changes raised before the page has loaded, such as the combo's
            // initial selection from XAML.
            if (this.IsLoaded)
            {
                    CreateCSViewModel();
            }
        }
    }
}
