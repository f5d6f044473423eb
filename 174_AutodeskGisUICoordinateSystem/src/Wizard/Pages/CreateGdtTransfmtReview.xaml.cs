/*
 * Shows the last step of the geodetic transformation wizard, where the user reviews and saves the
 * result. On load it shows only the group and separator that match the model's transformation
 * type. It also forces the Next button on and relabels it with the Finish text, and CleanUpUI puts
 * the Next label back. Finish checks that the page is complete and that the dictionary can be
 * written, then updates or adds the definition depending on the wizard type. It then stores the
 * definition's name on the shared wizard data and closes the wizard window with a positive result.
 * The edit buttons jump back to earlier pages by link name, and Test opens a dialog that tries the
 * transformation on the current model.
 */
using Autodesk.Gis.UI.CoordinateSystem.Controls;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using Autodesk.Gis.UI.CoordinateSystem.Properties;
using Autodesk.Gis.UI.WizardFramework;
using Autodesk.Gis.UI.WizardFramework.Navigation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Autodesk.Infrastructure.SpatialReferenceMgd;
namespace Autodesk.Gis.UI.CoordinateSystem.Wizard.Pages
{
    /// <summary>
    /// CreateGdtTransfmtReview.xaml 的交互逻辑
    /// </summary>
    public partial class CreateGdtTransfmtReview : BaseCSWizardPage
    {
        #region constructor
        public CreateGdtTransfmtReview()
        {
            InitializeComponent();
        }
        #endregion

        #region Event Handler

        private void CreateGdtTransfmtReviewPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Exactly one of the four group/separator pairs ends up visible; any type other than
            // Analytical, Gridfile or Multiple falls to the last branch and shows the Null group.
            if (Data.TransDefinitionModel.TransformationType == TransformationDefinitionType.Analytical)
            {
                this.groupAnalytical.Visibility = System.Windows.Visibility.Visible;
                this.groupGridFile.Visibility = System.Windows.Visibility.Collapsed;
                this.groupMultiple.Visibility = System.Windows.Visibility.Collapsed;
                this.groupNull.Visibility = System.Windows.Visibility.Collapsed;

                this.Separator_PageGdtReiew_GroupAnalytical.Visibility = System.Windows.Visibility.Visible;
                this.Separator_PageGdtReiew_GroupGridFile.Visibility = System.Windows.Visibility.Collapsed;
                this.Separator_PageGdtReiew_GroupMultiple.Visibility = System.Windows.Visibility.Collapsed;
                this.Separator_PageGdtReiew_GroupNull.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (Data.TransDefinitionModel.TransformationType == TransformationDefinitionType.Gridfile)
            {
                this.groupAnalytical.Visibility = System.Windows.Visibility.Collapsed;
                this.groupGridFile.Visibility = System.Windows.Visibility.Visible;
                this.groupMultiple.Visibility = System.Windows.Visibility.Collapsed;
                this.groupNull.Visibility = System.Windows.Visibility.Collapsed;

                this.Separator_PageGdtReiew_GroupAnalytical.Visibility = System.Windows.Visibility.Collapsed;
                this.Separator_PageGdtReiew_GroupGridFile.Visibility = System.Windows.Visibility.Visible;
                this.Separator_PageGdtReiew_GroupMultiple.Visibility = System.Windows.Visibility.Collapsed;
                this.Separator_PageGdtReiew_GroupNull.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (Data.TransDefinitionModel.TransformationType == TransformationDefinitionType.Multiple)
            {
                this.groupAnalytical.Visibility = System.Windows.Visibility.Collapsed;
                this.groupGridFile.Visibility = System.Windows.Visibility.Collapsed;
                this.groupMultiple.Visibility = System.Windows.Visibility.Visible;
                this.groupNull.Visibility = System.Windows.Visibility.Collapsed;

                this.Separator_PageGdtReiew_GroupAnalytical.Visibility = System.Windows.Visibility.Collapsed;
                this.Separator_PageGdtReiew_GroupGridFile.Visibility = System.Windows.Visibility.Collapsed;
                this.Separator_PageGdtReiew_GroupMultiple.Visibility = System.Windows.Visibility.Visible;
                this.Separator_PageGdtReiew_GroupNull.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.groupAnalytical.Visibility = System.Windows.Visibility.Collapsed;
                this.groupGridFile.Visibility = System.Windows.Visibility.Collapsed;
                this.groupMultiple.Visibility = System.Windows.Visibility.Collapsed;
                this.groupNull.Visibility = System.Windows.Visibility.Visible;

                this.Separator_PageGdtReiew_GroupAnalytical.Visibility = System.Windows.Visibility.Collapsed;
                this.Separator_PageGdtReiew_GroupGridFile.Visibility = System.Windows.Visibility.Collapsed;
                this.Separator_PageGdtReiew_GroupMultiple.Visibility = System.Windows.Visibility.Collapsed;
                this.Separator_PageGdtReiew_GroupNull.Visibility = System.Windows.Visibility.Visible;
            }

            // The button is found by name and cast with as; the overriding value turns it on for
            // this page whatever the usual page state is, and the rename shows the Finish label
            // from this page's resources.
            NavigationButton nextBtn = this.Controller.GetButton("NextButton") as NavigationButton;
            nextBtn.SetOverridingValueOfIsEnabled(true);
            // rename next button to "finish"
            this.Controller.RenameButton("NextButton", this.Resources["sBLabelFinish"]);
        }

        public override void CleanUpUI()
        {
            // Restores the ordinary Next label before the base cleanup, undoing the rename done on
            // load so later pages do not show Finish.
            this.Controller.RenameButton("NextButton", this.Resources["sBLabelNext"]);
            base.CleanUpUI();
        }

        protected override void  OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            // An incomplete page stops here: the click is marked handled and nothing is saved or
            // closed.
            if (!IsPageComplete())
            {
                e.Handled = true;
                return;
            }

            // Write access is checked before any save; if it fails, the error box names the
            // dictionary directory, the click is marked handled and the wizard stays open.
            if (!CSDefinitionLibrary.Instance.AreDictionaryFileWriteable())
            {
                e.Handled = true;
                MessageBox.Show(string.Format(Properties.Resources.NoWriteAceess, CSDefinitionLibrary.Instance.GetDicitonaryDir()), string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);

                return;
            }

            // The edit wizard updates the existing entry against the original view model;
            // otherwise the model is first marked user-defined and then added as a new definition.
            if (CSController.WizardType == CSWizardType.EditGeodeticT)
            {
                CSDefinitionLibrary.Instance.UpdateDefinition(Data.TransDefinitionModel, Data.OriginalViewModel);
            }
            else
            {
                Data.TransDefinitionModel.Status = ViewModel.StatusType.UserDefined;
                CSDefinitionLibrary.Instance.AddNewDefinition(Data.TransDefinitionModel);
            }
            // The saved name is left on the shared wizard data object, where it can still be read
            // after the window has closed.
            CSController.WizardDataObject.UpdatedDefinitionName = Data.TransDefinitionModel.DefinitionName;

            // Setting DialogResult to true before Close reports success to whatever opened the
            // wizard window as a dialog.
            CSController.WizardWindow.DialogResult = true;
            CSController.WizardWindow.Close();
        }

        private void btEditUsefulRange_Click(object sender, RoutedEventArgs e)
        {
            this.Controller.NavigateToLink("CreateGdtTransfmtRange");
        }
        /// <summary>
        /// Grid-file and analytical edits both lead to the same parameters page.
        /// </summary>
        private void btEditGridFile_Click(object sender, RoutedEventArgs e)
        {
            this.Controller.NavigateToLink("CreateGdtTransfmtParams");
        }
        private void btEditAnalytical_Click(object sender, RoutedEventArgs e)
        {
            this.Controller.NavigateToLink("CreateGdtTransfmtParams");
        }        

        private void btEditTarget_Click(object sender, RoutedEventArgs e)
        {
            this.Controller.NavigateToLink("CreateGdtTransfmtSelSrcTarget");
        }

        private void btTest_Click(object sender, RoutedEventArgs e)
        {
            TestTransformation dlg = new TestTransformation();
            // The dialog opens, owned by this page's window and using its icon, only when it
            // accepts the current model; otherwise an error box titled with the page title
            // appears.
            if (dlg.SetTransformation(Data.TransDefinitionModel))
            {
                dlg.Icon = Window.GetWindow(this).Icon;
                dlg.Owner = Window.GetWindow(this);
                dlg.ShowDialog();
            }
            else
            {
                MessageBox.Show(Properties.Resources.ErrorCreateTransform, this.Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion
    }
}
