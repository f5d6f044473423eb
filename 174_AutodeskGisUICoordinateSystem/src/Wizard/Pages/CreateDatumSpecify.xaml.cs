/*
 * Drives the wizard page where the user either starts a new datum or bases one on a datum picked
 * from the library. Radio-button handlers write the chosen mode into the shared
 * Data.CSWizardUIData flags, relabel the Next link for the current wizard type and enable or block
 * navigation. The select button copies a picked datum into Data.DatumDefinitionModel, and
 * CreateViewModel, run on Next and on cleanup, replaces that model with a blank one when new-datum
 * mode is chosen.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Gis.UI.CoordinateSystem.Controls;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Gis.UI.WizardFramework.Navigation;

namespace Autodesk.Gis.UI.CoordinateSystem.Wizard.Pages
{
    /// <summary>
    /// Interaction logic for CreateDatumSpecify.xaml
    /// </summary>
    public partial class CreateDatumSpecify : BaseCSWizardPage
    {
        /// <summary>
        /// The mode as loaded, or true once a datum is picked, compared against the mode that is current when the model is built.
        /// </summary>
        private bool blCreateFromExist = false;
        public CreateDatumSpecify()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the new-datum mode: it locks the picker, enables Next and forgets any picked datum.
        /// Wizard types other than the three listed keep their current link text.
        /// </summary>
        private void RadioButton_CheckedCreate(object sender, RoutedEventArgs e)
        {
            btSelectDatum.IsEnabled = false;
            Data.CSWizardUIData.CWCreateDatumFromExsit = false;
            Data.CSWizardUIData.CWCreateDatumNew = true;

            CSController.EnableNext();
            NavigationLink nextLink = CSController.NavigationPanel.NextNavigationLink;
            if (nextLink != null)
            {
                if (CSController.WizardType == CSWizardType.CreateDatum)
                {
                    nextLink.DisplayText = this.Resources["linkCWCreateDatum_CreateDatumPnl"].ToString();
                }
                else if (CSController.WizardType == CSWizardType.CreateCSFromDatum)
                {
                    nextLink.DisplayText = this.Resources["linkCWCreateDatum_StartFromDatumPnl"].ToString();
                }
                else if (CSController.WizardType == CSWizardType.CreateCSGeneral)
                {
                    nextLink.DisplayText = this.Resources["linkCWCreateDatum_CreateCSPnl"].ToString();
                }
            }
            // Because the selection is cleared, switching back to the existing-datum mode shows an
            // empty box and blocks navigation until a datum is picked again.
            Data.CSWizardUIData.SelectedDatum = null;
            tbSelectedDatum.Text = "";
        }

        /// <summary>
        /// Sets the existing-datum mode. Next is not enabled here; a stored datum leaves navigation
        /// as it was, and a missing one blocks it.
        /// </summary>
        private void RadioButton_CheckedEdit(object sender, RoutedEventArgs e)
        {
            btSelectDatum.IsEnabled = true;
            Data.CSWizardUIData.CWCreateDatumFromExsit = true;
            Data.CSWizardUIData.CWCreateDatumNew = false;

            NavigationLink nextLink = CSController.NavigationPanel.NextNavigationLink;
            if (nextLink != null)
            {
                if (CSController.WizardType == CSWizardType.CreateDatum)
                {
                    nextLink.DisplayText = this.Resources["linkCWModifyDatum_CreateDatumPnl"].ToString();
                }
                else if (CSController.WizardType == CSWizardType.CreateCSFromDatum)
                {
                    nextLink.DisplayText = this.Resources["linkCWModifyDatum_StartFromDatumPnl"].ToString();
                }
                else if (CSController.WizardType == CSWizardType.CreateCSGeneral)
                {
                    nextLink.DisplayText = this.Resources["linkCWModifyDatum_CreateCSPnl"].ToString();
                }
            }
            if (Data.CSWizardUIData.SelectedDatum == null)
            {
                CSController.DisableFollowingNavigation();
                tbSelectedDatum.Text = "";
            }
            else
                tbSelectedDatum.Text = Data.CSWizardUIData.SelectedDatum.Id + " (" + Data.CSWizardUIData.SelectedDatum.Description + ")";
        }

        /// <summary>
        /// Opens the datum library picker. For a returned datum it builds a fresh model, loads the
        /// datum's values into it, and sets blCreateFromExist so a later switch to new mode makes
        /// CreateViewModel discard that copy.
        /// </summary>
        private void btSelectDatum_Click(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            Autodesk.Infrastructure.SpatialReferenceMgd.DatumDefinition datum = CoordinateSystemLibrary.SelectLibraryEntity<Autodesk.Infrastructure.SpatialReferenceMgd.DatumDefinition>(DefinitionType.Datum, false, window, window.Icon);
            if (datum != null)
            {
                Data.CSWizardUIData.SelectedDatum = datum;
                Data.DatumDefinitionModel = DatumDefinition.CreateDatumDefinition();
                Data.DatumDefinitionModel.InitValue(datum);
                blCreateFromExist = true;
            }
            // When the picker returns null, an earlier selection still counts: Next is enabled
            // with it. Navigation is blocked only if no datum was ever chosen.
            if (Data.CSWizardUIData.SelectedDatum == null)
            {
                CSController.DisableFollowingNavigation();
            }
            else
            {
                tbSelectedDatum.Text = Data.CSWizardUIData.SelectedDatum.Id + " (" + Data.CSWizardUIData.SelectedDatum.Description + ")";
                CSController.EnableNext();
            }
        }

        /// <summary>
        /// Picks the header text for the wizard type, shows any stored datum, and takes
        /// blCreateFromExist from the stored mode before restoring the radio buttons.
        /// </summary>
        private void CreateDatumSpecifyPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (CSController.WizardType == CSWizardType.CreateDatum)
            {
                Header.Content = this.Resources["headerCWSpecifyDatum_CreateDatumPnl"].ToString();
            }
            else if (CSController.WizardType == CSWizardType.CreateCSFromDatum)
            {
                Header.Content = this.Resources["headerCWSpecifyDatum_StartFromDatumPnl"].ToString();
            }
            else if (CSController.WizardType == CSWizardType.CreateCSGeneral)
            {
                Header.Content = this.Resources["headerCWSpecifyDatum_CreateCSPnl"].ToString();
            }

            if (Data.CSWizardUIData.SelectedDatum != null)
            {
                tbSelectedDatum.Text = Data.CSWizardUIData.SelectedDatum.Id + " (" + Data.CSWizardUIData.SelectedDatum.Description + ")";
            }

            blCreateFromExist = Data.CSWizardUIData.CWCreateDatumFromExsit;
            // Setting IsChecked to true can raise the matching Checked handler, which rewrites the
            // flags, the Next link text and the navigation state from the restored mode.
            SetRadioBoxStatus();
        }

        private void SetRadioBoxStatus()
        {
            rbCreateNew.IsChecked = Data.CSWizardUIData.CWCreateDatumNew;
            rbCreateFromExist.IsChecked = Data.CSWizardUIData.CWCreateDatumFromExsit;
        }

        protected override void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            CreateViewModel();
        }

        private void CreateViewModel()
        {
            // Example: picking a datum sets blCreateFromExist to true, then choosing new mode
            // replaces the copied model with a blank one. In new mode with blCreateFromExist false
            // and a model already present, the existing model is kept. In existing-datum mode
            // nothing is built, so the picked copy stays.
            if ((blCreateFromExist && Data.CSWizardUIData.CWCreateDatumNew) || (Data.CSWizardUIData.CWCreateDatumNew && Data.DatumDefinitionModel == null))
            {
                Data.DatumDefinitionModel = DatumDefinition.CreateDatumDefinition();
                // In the general coordinate-system wizard, the new datum points at the ellipsoid
                // model held in Data.
                if (CSController.WizardType == CSWizardType.CreateCSGeneral)
                {
                    Data.DatumDefinitionModel.ReferenceEllipsoid = Data.EllipsoidDefinitionModel;
                }
            }
        }

        /// <summary>
        /// Builds the model before the base cleanup, so Data holds the right datum model even when
        /// the page is left without pressing Next.
        /// </summary>
        public override void CleanUpUI()
        {
            CreateViewModel();
            base.CleanUpUI();
        }
    }
}
