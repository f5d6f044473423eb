/*
 * Lets the user choose whether the transformation wizard starts from a blank definition or from a
 * copy of an existing library transformation. The two radio handlers store the choice as a pair of
 * flags in the shared UI data, turn the select button on or off and rename the current navigation
 * link. Picking an existing transformation builds a fresh model filled from it. On load the page
 * restores the selection text and radio state from the shared data. Next and CleanUpUI both call
 * CreateViewModel, which puts a blank model in place when create-new is chosen after a copy was
 * made or when no model exists yet.
 */
using Autodesk.Gis.UI.CoordinateSystem.Controls;
using Autodesk.Gis.UI.WizardFramework;
using Autodesk.Gis.UI.WizardFramework.Navigation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Autodesk.Infrastructure.SpatialReferenceMgd;
namespace Autodesk.Gis.UI.CoordinateSystem.Wizard.Pages
{
    /// <summary>
    /// CreateGdtTransfmtSpecify.xaml 的交互逻辑
    /// </summary>
    public partial class CreateGdtTransfmtSpecify : BaseCSWizardPage
    {
        /// <summary>
        /// Whether "from existing" was selected when the page loaded or a transformation has been
        /// picked since; CreateViewModel uses it to
        /// detect a switch back to "create new".
        /// </summary>
        private bool blCreateFromExist = false;
        public CreateGdtTransfmtSpecify()
        {
            InitializeComponent();
        }

        private void RadioButton_CheckedCreate(object sender, RoutedEventArgs e)
        {
            // The two flags are always set to opposite values. Next is turned on at once because a
            // new definition needs no selection, and any earlier selection and its text are
            // cleared.
            Data.CSWizardUIData.CWCreateTransNew = true;
            Data.CSWizardUIData.CWCreateTransFromExsit = false;
            this.btSelectGdtTransfmt.IsEnabled = false;
            CSController.EnableNext();
            NavigationLink link = CSController.NavigationPanel.CurrentLink;
            if (link != null)
            {
                link.DisplayText =  this.Resources["linkCWCreateGeodeticT_CreatePnl"].ToString();
            }
            Data.CSWizardUIData.SelectedTrans = null;
            this.tbSelectedGdtTransfmt.Text = "";
        }

        private void RadioButton_CheckedEdit(object sender, RoutedEventArgs e)
        {
            Data.CSWizardUIData.CWCreateTransNew = false;
            Data.CSWizardUIData.CWCreateTransFromExsit = true;
            this.btSelectGdtTransfmt.IsEnabled = true;
            NavigationLink link = CSController.NavigationPanel.CurrentLink;
            if (link != null)
            {
                link.DisplayText = this.Resources["linkCWModifyGeodeticT_CreatePnl"].ToString();
            }

            // With no selection, the later pages stay locked until the select button picks a
            // transformation; with one, its "id (description)" text is shown again.
            if (Data.CSWizardUIData.SelectedTrans == null)
            {
                CSController.DisableFollowingNavigation();
                this.tbSelectedGdtTransfmt.Text = "";
            }
            else
            {
                this.tbSelectedGdtTransfmt.Text = Data.CSWizardUIData.SelectedTrans.Id + " (" +
                        Data.CSWizardUIData.SelectedTrans.Description + ")";
            }
        }
        private void btSelectGdtTransfmt_Click(object sender, RoutedEventArgs e)
        {
            Window owner = Window.GetWindow(this);
            // A non-null pick replaces the model with a new one filled from the chosen
            // transformation, so changes made to the previous model are dropped; a null pick keeps
            // the earlier selection and model.
            GeodeticTransformationDefinition t = CoordinateSystemLibrary.SelectLibraryEntity<GeodeticTransformationDefinition>(ViewModel.DefinitionType.Transformation, false, owner, owner.Icon);
            if (t != null)
            {
                Data.CSWizardUIData.SelectedTrans = t;
                this.blCreateFromExist = true;
                Data.TransDefinitionModel = ViewModel.GeodeticTransformDefinition.CreateGeodeticTransformDefinition();
                Data.TransDefinitionModel.InitValue(t);
            }
            if (Data.CSWizardUIData.SelectedTrans == null)
            {
                CSController.DisableFollowingNavigation();
            }
            else
            {
                this.tbSelectedGdtTransfmt.Text = Data.CSWizardUIData.SelectedTrans.Id + " (" +
                        Data.CSWizardUIData.SelectedTrans.Description + ")";
                CSController.EnableNext();
            }
        }        

        private void CreateGdtTransfmtSpecifyPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (Data.CSWizardUIData.SelectedTrans != null)
            {
                this.tbSelectedGdtTransfmt.Text = Data.CSWizardUIData.SelectedTrans.Id + " (" +
                        Data.CSWizardUIData.SelectedTrans.Description + ")";
            }
            // The flag is reset from the stored choice on each load, so a copy made on an earlier
            // visit counts only while from-existing is still selected.
            this.blCreateFromExist = Data.CSWizardUIData.CWCreateTransFromExsit;
            this.SetRadioBoxStatus(); 
        }

        private void SetRadioBoxStatus()
        {
            // Setting IsChecked to true raises the Checked event when the button's state changes,
            // which runs the matching handler above again with all its side effects.
            rbCreateNew.IsChecked = Data.CSWizardUIData.CWCreateTransNew;
            rbCreateFromExist.IsChecked = Data.CSWizardUIData.CWCreateTransFromExsit;
        }

        protected override void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            CreateViewModel();
        }

        private void CreateViewModel()
        {
            // Example: the user picked a transformation, which set the flag, and then switched to
            // create new, so the copied model is replaced by a blank one. Choosing create new when
            // no model exists yet also makes one. When from-existing is chosen, no model is
            // created here.
            if ((this.blCreateFromExist && Data.CSWizardUIData.CWCreateTransNew) ||
                (Data.CSWizardUIData.CWCreateTransNew && Data.TransDefinitionModel == null) )
            {
                Data.TransDefinitionModel = ViewModel.GeodeticTransformDefinition.CreateGeodeticTransformDefinition();
            }
        }

        public override void CleanUpUI()
        {
            // Runs the same model check before the base cleanup, so the model also matches the
            // chosen option when the page is left this way.
            this.CreateViewModel();
            base.CleanUpUI();
        }
    }
}
