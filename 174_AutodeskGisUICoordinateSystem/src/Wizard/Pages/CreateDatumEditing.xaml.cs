/*
 * Wizard page that fills Data.DatumDefinitionModel with a datum's code, description, source and
 * reference ellipsoid. On load it shows one of two code boxes, sets the header from the wizard
 * type and the create-or-modify flag, and in the standalone datum wizards turns Next into Finish.
 * Validation checks the visible code box for emptiness, format and uniqueness, then checks
 * description, source and ellipsoid. On Next, EditDatum updates the library definition and
 * CreateDatum adds a new one; both first check that the dictionary is writable and then close the
 * wizard with a true result. For the coordinate-system wizards this page saves nothing.
 */
using System.Windows;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using System.Collections.Generic;
using Autodesk.Gis.UI.WizardFramework.Navigation;
using Autodesk.Gis.UI.CoordinateSystem.Tools;
using Autodesk.Gis.UI.CoordinateSystem.Controls;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;

namespace Autodesk.Gis.UI.CoordinateSystem.Wizard.Pages
{
    /// <summary>
    /// Coordinate System wizard page for editing a Datum definition.
    /// </summary>
    public partial class CreateDatumEditing : BaseCSWizardPage
    {
        /// <summary>
        /// Initializes a new instance of the CreateDatumEditing class.
        /// </summary>
        public CreateDatumEditing()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loaded event handle of this wizard page.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void CreateDatumEditingPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Only one of the two code boxes is visible at a time. OnNextButtonClick copies the
            // visible one into the hidden one so that both hold the same code.
            if (CSController.WizardType == CSWizardType.EditDatum)
            {
                tbCode.Visibility = Visibility.Hidden;
                tbCode_Edit.Visibility = Visibility.Visible;
            }
            else
            {
                tbCode_Edit.Visibility = Visibility.Hidden;
                tbCode.Visibility = Visibility.Visible;
            }
            // Shows the ellipsoid already attached to the model as "Name (Description)".
            if (Data.DatumDefinitionModel.ReferenceEllipsoid != null)
            {
                tbSelectedEllipsoid.Text = Data.DatumDefinitionModel.ReferenceEllipsoid.DefinitionName + " (" + Data.DatumDefinitionModel.ReferenceEllipsoid.Description + ")";
            }

            // Rename header.
            if (CSController.WizardType == CSWizardType.CreateDatum)
            {
                // The header follows both the wizard type and whether the datum started from an
                // existing one.
                if (Data.CSWizardUIData.CWCreateDatumFromExsit)
                {
                    Header.Content = this.Resources["headerCWModifyDatum_CreateDatumPnl"].ToString();
                }
                else
                {
                    Header.Content = this.Resources["headerCWCreateDatum_CreateDatumPnl"].ToString();
                }
            }
            else if (CSController.WizardType == CSWizardType.CreateCSFromDatum)
            {
                if (Data.CSWizardUIData.CWCreateDatumFromExsit)
                {
                    Header.Content = this.Resources["headerCWModifyDatum_StartFromDatumPnl"].ToString();
                }
                else
                {
                    Header.Content = this.Resources["headerCWCreateDatum_StartFromDatumPnl"].ToString();
                }
            }
            else if (CSController.WizardType == CSWizardType.CreateCSFromEllipsoid)
            {
                if (Data.CSWizardUIData.CWCreateDatumFromExsit)
                {
                    Header.Content = this.Resources["headerCWModifyDatum_CreateCSPnl"].ToString();
                }
                else
                {
                    Header.Content = this.Resources["headerCWCreateDatum_CreateCSPnl"].ToString();
                }
            }

            // In the standalone datum wizards, Next on this page saves the datum and closes the
            // window, so the button is forced on and labelled Finish. CleanUpUI puts the Next
            // label back.
            if ((CSController.WizardType == CSWizardType.CreateDatum) || (CSController.WizardType == CSWizardType.EditDatum))
            {
                NavigationButton btn = CSController.GetButton("NextButton") as NavigationButton;
                btn.SetOverridingValueOfIsEnabled(true);

                // Rename Next navigation button as "finish"
                Controller.RenameButton("NextButton", this.Resources["sBLabelFinish"]);
            }
        }

        /// <summary>
        /// Click event handle of select ellipsoid button.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void btSelectEllipsoid_Click(object sender, RoutedEventArgs e)
        {
            Window wind = Window.GetWindow(this);
            var ellipsoid = CoordinateSystemLibrary.SelectLibraryEntity<Autodesk.Infrastructure.SpatialReferenceMgd.EllipsoidDefinition>(ViewModel.DefinitionType.Ellipsoid, showAll: false, parentWindow: wind, parentIcon: wind.Icon);
            // A cancelled dialog leaves the current ellipsoid and its text unchanged.
            if (ellipsoid != null)
            {
                tbSelectedEllipsoid.Text = ellipsoid.Id + " (" + ellipsoid.Description + ")";

                // Wraps the library ellipsoid in a new view model and attaches it to the datum
                // model, replacing any earlier reference.
                var model = ViewModel.EllipsoidDefinition.CreateEllipsoidDefinition();
                model.InitValue(ellipsoid);
                Data.DatumDefinitionModel.ReferenceEllipsoid = model;
            }
        }

        /// <summary>
        /// Clean up the user interface of this wizard page.
        /// </summary>
        public override void CleanUpUI()
        {
            // Recover the Next Button.
            Controller.RenameButton("NextButton", this.Resources["sBLabelNext"]);

            base.CleanUpUI();
        }

        /// <summary>
        /// Defines side effects on triggering the validation events
        /// </summary>
        /// <param name="validationErrors"></param>
        /// <param name="validationWarnings"></param>
        protected override void OnValidateSemanticalErrorsAndWarnings(ref IList<string> validationErrors, ref IList<string> validationWarnings)
        {
            // Both lists are emptied first, so each pass reports only the current problems.
            validationErrors.Clear();
            validationWarnings.Clear();

            // Reads whichever code box is visible for the current wizard type.
            string code = string.Empty;
            if (CSController.WizardType == CSWizardType.EditDatum)
                code = tbCode_Edit.Text;
            else
                code = tbCode.Text;

            if (string.IsNullOrEmpty(code))
            {
                validationErrors.Add(this.Resources["errorDatumCodeNull"].ToString());
            }
            if (!Tools.UIHelper.IsValidCodeName(code, ViewModel.DefinitionType.Datum))
            {
                validationErrors.Add(global::Autodesk.Gis.UI.CoordinateSystem.Properties.Resources.ErrorInvalidCodeName);
            }
            // When creating, any existing datum with this code is an error. The early return hides
            // description, source and ellipsoid errors until the code is fixed.
            if ((CSController.WizardType != CSWizardType.EditDatum) && (UIHelper.ExistDatum(code)))
            {
                validationErrors.Add(global::Autodesk.Gis.UI.CoordinateSystem.Properties.Resources.ErrorCodeExist);
                return;
            }
            // When editing, keeping the original name is allowed. For example, editing datum "X"
            // and leaving the code as "X" passes, but renaming it to another existing code fails.
            if (CSController.WizardType == CSWizardType.EditDatum
                && !string.Equals(code, Data.OriginalViewModel.DefinitionName)
                && (UIHelper.ExistDatum(code)))
            {
                validationErrors.Add(global::Autodesk.Gis.UI.CoordinateSystem.Properties.Resources.ErrorCodeExist);
                return;
            }

            if (string.IsNullOrEmpty(tbDescription.Text))
            {
                validationErrors.Add(this.Resources["errorDatumDescriptionNull"].ToString());
            }
            if (!Tools.UIHelper.IsValidDescription(tbDescription.Text, DefinitionType.Datum))
            {
                validationErrors.Add(global::Autodesk.Gis.UI.CoordinateSystem.Properties.Resources.ErrorInvalidDescription);
            }

            if (string.IsNullOrEmpty(tbSource.Text))
            {
                validationErrors.Add(this.Resources["errorDatumSourceNull"].ToString());
            }
            if (!Tools.UIHelper.IsValidSource(tbSource.Text))
            {
                validationErrors.Add(global::Autodesk.Gis.UI.CoordinateSystem.Properties.Resources.ErrorInvalidSource);
            }

            // A datum cannot be saved without a reference ellipsoid.
            if (Data.DatumDefinitionModel.ReferenceEllipsoid == null)
            {
                validationErrors.Add(this.Resources["errorDatumEllipsoidNull"].ToString());
            }
        }

        /// <summary>
        /// Click event handle of next navigation button.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        protected override void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            // Syncs the hidden code box with the visible one before validation runs.
            if (CSController.WizardType == CSWizardType.EditDatum)
                tbCode.Text = tbCode_Edit.Text;
            else
                tbCode_Edit.Text = tbCode.Text;

            base.OnNextButtonClick(sender, e);
            // If the page is not complete, the event is marked handled and nothing is saved.
            if (!IsPageComplete())
            {
                e.Handled = true;
                return;
            }

            if (CSController.WizardType == CSWizardType.EditDatum)
            {
                // Writability is checked before any change. On failure the user sees the
                // dictionary folder in an error message and the window stays open.
                if (!CSDefinitionLibrary.Instance.AreDictionaryFileWriteable())
                {
                    e.Handled = true;
                    
                    MessageBox.Show(
                        string.Format(CoordinateSystem.Properties.Resources.NoWriteAceess, CSDefinitionLibrary.Instance.GetDicitonaryDir()),
                        string.Empty,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    return;
                }
                
                // The update receives both the edited model and the original, which lets a renamed
                // datum be matched to its old entry.
                CSDefinitionLibrary.Instance.UpdateDefinition(Data.DatumDefinitionModel, Data.OriginalViewModel);

                // Passes the saved name back through the wizard data object for the caller.
                CSController.WizardDataObject.UpdatedDefinitionName = Data.DatumDefinitionModel.DefinitionName;

                // DialogResult is set before Close so the wizard reports success.
                CSController.WizardWindow.DialogResult = true;
                CSController.WizardWindow.Close();
            }
            else if (CSController.WizardType == CSWizardType.CreateDatum)
            {
                if (!CSDefinitionLibrary.Instance.AreDictionaryFileWriteable())
                {                 
                    e.Handled = true;
                    MessageBox.Show(
                        string.Format(CoordinateSystem.Properties.Resources.NoWriteAceess, CSDefinitionLibrary.Instance.GetDicitonaryDir()),
                        string.Empty,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    return;
                }
                
                // New datums are marked user-defined before they are added to the library.
                Data.DatumDefinitionModel.Status = StatusType.UserDefined;
                CSDefinitionLibrary.Instance.AddNewDefinition(Data.DatumDefinitionModel);

                CSController.WizardDataObject.UpdatedDefinitionName = Data.DatumDefinitionModel.DefinitionName;

                CSController.WizardWindow.DialogResult = true;
                CSController.WizardWindow.Close();
            }
        }
    }
}
