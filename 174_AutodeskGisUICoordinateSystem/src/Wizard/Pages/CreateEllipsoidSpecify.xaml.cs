using System.Windows;

using Autodesk.Gis.UI.CoordinateSystem;
using Autodesk.Gis.UI.CoordinateSystem.Controls;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Gis.UI.CoordinateSystem.Wizard.Data;
using Autodesk.Gis.UI.WizardFramework.Navigation;

namespace Autodesk.Gis.UI.CoordinateSystem.Wizard.Pages
{
    /// <summary>
    /// CreateEllipsoidSpecify.xaml
    /// </summary>
    public partial class CreateEllipsoidSpecify : BaseCSWizardPage
    {
        /// <summary>
        /// Snapshot of the wizard's use-existing flag, taken when the page loads and set again when
        /// a library ellipsoid is picked. CreateViewModel
        /// compares it with the current create-new flag to see whether the user switched modes
        /// after arriving.
        /// </summary>
        private bool blCreateFromExist;  // true if the use existing option was chosen when the page was loaded or a library ellipsoid was picked

        #region Class overrides

        public CreateEllipsoidSpecify() : base()
        {
            InitializeComponent();
        }      

        #endregion

        #region GUI callbacks

        /// <summary>
        /// callback for Create new radiobutton checked
        /// </summary>
        private void RadioButton_CheckedCreate(object sender, RoutedEventArgs e)
        {
            // Create-new mode ignores the library selection, so the browse button is turned off
            // and both mode flags are set so that exactly one is true.
            btSelectEllipsoid.IsEnabled = false;
            CSWizardUIData.CWCreateEllipsoidFromExsit = false;
            CSWizardUIData.CWCreateEllipsoidNew = true;
            CSController.EnableNext();

            // The next link's text depends on whether this page runs inside the coordinate system
            // wizard or the stand-alone ellipsoid wizard. For any other wizard type the text is
            // left unchanged.
            NavigationLink link = CSController.NavigationPanel.NextNavigationLink;
            if (link != null)
            {
                if (CSController.WizardType == CSWizardType.CreateCoordinateSystem)
                {
                    link.DisplayText = this.Resources["linkCWCreateEllipsoid_CreateCSPnl"].ToString();
                }
                else if (CSController.WizardType == CSWizardType.CreateEllipsolid)
                {
                    link.DisplayText = this.Resources["linkCWCreateEllipsoid_CreateEllipsoidPnl"].ToString();
                }
            }
            // clear previously selected value            
            CSWizardUIData.SelectedEllipsoid = null;
            // The selection and its display are cleared together. Switching back to use-existing
            // then starts with no ellipsoid, and the following links stay disabled until one is
            // picked.
            tbSelectedEllipsoid.Text = "";
        }

        /// <summary>
        /// callback for Use existing radiobutton checked
        /// </summary>
        private void RadioButton_CheckedEdit(object sender, RoutedEventArgs e)
        {  
            CSWizardUIData.CWCreateEllipsoidNew = false;
            CSWizardUIData.CWCreateEllipsoidFromExsit = true;
            btSelectEllipsoid.IsEnabled = true;

            NavigationLink link = CSController.NavigationPanel.NextNavigationLink;
            if (link != null)
            {
                if (CSController.WizardType == CSWizardType.CreateCoordinateSystem)
                {
                    link.DisplayText = this.Resources["linkCWModifyEllipsoid_CreateCSPnl"].ToString();
                }
                else if (CSController.WizardType == CSWizardType.CreateEllipsolid)
                {
                    link.DisplayText = this.Resources["linkCWModifyEllipsoid_CreateEllipsoidPnl"].ToString();
                }
            }
            //disable next link
            if (CSWizardUIData.SelectedEllipsoid == null)
            {
                // Use-existing mode without a chosen ellipsoid cannot go forward, so every
                // following navigation link is disabled until the library dialog returns a
                // definition.
                CSController.DisableFollowingNavigation();
                tbSelectedEllipsoid.Text = "";
            }
            else
                tbSelectedEllipsoid.Text = CSWizardUIData.SelectedEllipsoid.Id + " (" + CSWizardUIData.SelectedEllipsoid.Description + ")";
        }

        /// <summary>
        /// callback for the select ellipsoid button
        /// popups the Ellipsoid Library dialog
        /// </summary>
        private void btSelectEllipsoid_Click(object sender, RoutedEventArgs e)
        {
            Window sourceWindow = Window.GetWindow(this);
            // A null result means the dialog was cancelled. In that case any earlier selection and
            // view model are kept.
            Autodesk.Infrastructure.SpatialReferenceMgd.EllipsoidDefinition entityDefinition = Controls.CoordinateSystemLibrary.SelectLibraryEntity<Autodesk.Infrastructure.SpatialReferenceMgd.EllipsoidDefinition>(DefinitionType.Ellipsoid, false, sourceWindow, sourceWindow.Icon);            
            if (entityDefinition != null)
            {
                CSWizardUIData.SelectedEllipsoid = entityDefinition;
                // re-initialize the view model with the selected one
                Data.EllipsoidDefinitionModel = Autodesk.Gis.UI.CoordinateSystem.ViewModel.EllipsoidDefinition.CreateEllipsoidDefinition();
                Data.EllipsoidDefinitionModel.InitValue(entityDefinition);
                blCreateFromExist = true;
            }

            // Checked after the dialog rather than inside the branch above, so a cancelled dialog
            // still enables Next when an earlier selection exists.
            if (CSWizardUIData.SelectedEllipsoid == null)
            {
                CSController.DisableFollowingNavigation();
            }
            else
            {
                tbSelectedEllipsoid.Text = CSWizardUIData.SelectedEllipsoid.Id + " (" + CSWizardUIData.SelectedEllipsoid.Description + ")";
                CSController.EnableNext();
            }
        }

        /// <summary>
        /// callback for the page loading event
        /// </summary>
        private void CreateEllipsoidSpecifyPage_Loaded(object sender, RoutedEventArgs e)
        {     
            if (CSController.WizardType == CSWizardType.CreateCoordinateSystem)
            { 
                Header.Content = this.Resources["headerCWSpecifyEllipsoid_CreateCSPnl"].ToString();
            }
            else if (CSController.WizardType == CSWizardType.CreateEllipsolid)
            {
                Header.Content = this.Resources["headerCWSpecifyEllipsoid_CreateEllipsoidPnl"].ToString();
            }

            //If the user has visited the steps, select the previously inputted data
            if(CSWizardUIData.SelectedEllipsoid != null)
            {
                tbSelectedEllipsoid.Text = CSWizardUIData.SelectedEllipsoid.Id + " (" + CSWizardUIData.SelectedEllipsoid.Description + ")";
            }
            // Must be read before SetRadioBoxStatus. Setting IsChecked raises the Checked
            // handlers, which overwrite the mode flags.
            blCreateFromExist = CSWizardUIData.CWCreateEllipsoidFromExsit;
            //Restore the radio box status            
            SetRadioBoxStatus();
        }
        #endregion

        #region Class specific methods
        /// <summary>
        /// Setting IsChecked here runs the matching Checked callback. That callback updates the
        /// link text and the enabled state of the navigation.
        /// </summary>
        private void SetRadioBoxStatus()
        {
            rbCreateNew.IsChecked = CSWizardUIData.CWCreateEllipsoidNew;            
            rbCreateFromExist.IsChecked = CSWizardUIData.CWCreateEllipsoidFromExsit;
        }

        protected override void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            // The view model is created on Next and again in CleanUpUI. Whichever way the user
            // leaves the page, create-new mode then has a model.
            CreateViewModel();
        }

        /// <summary>
        /// Create the view model the first time the page is loaded straight away or
        /// on Next Button clicked adn user switch from Use Existing mode to Create New mode
        /// </summary>
        private void CreateViewModel()
        {
            // here only check when use existing mode is on but user clicked the radio button
            // switched to Create New mode
            if ((this.blCreateFromExist && CSWizardUIData.CWCreateEllipsoidNew) ||
                (CSWizardUIData.CWCreateEllipsoidNew == true && Data.EllipsoidDefinitionModel == null))
            {
                Data.EllipsoidDefinitionModel = Autodesk.Gis.UI.CoordinateSystem.ViewModel.EllipsoidDefinition.CreateEllipsoidDefinition();
            }
        }

        #endregion

        public override void CleanUpUI()
        {
            CreateViewModel();
            base.CleanUpUI();
        }
    }
}
