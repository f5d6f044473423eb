/*
 * Lets the user choose between creating a new geodetic transformation path and starting from an
 * existing library path. The radio handlers write two mutually exclusive flags into the shared
 * wizard data, relabel the current navigation link and enable or block the following pages.
 * Picking an existing path copies it into a fresh path model. Before leaving by Next or cleanup,
 * CreateViewModel makes sure a blank model exists when Create new is chosen. The private flag
 * records whether the current model was copied from an existing path.
 */
using System.Windows;

using Autodesk.Gis.UI.CoordinateSystem.Controls;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Gis.UI.WizardFramework.Navigation;

namespace Autodesk.Gis.UI.CoordinateSystem.Wizard.Pages
{
   public partial class CreateGdtTransPathSpecify : BaseCSWizardPage
   {
      /// <summary>
      /// True once the model came from an existing path; reloaded from the shared flag on each page
      /// load and used by CreateViewModel to discard that copy if Create new is later chosen.
      /// </summary>
      private bool blCreateFromExist;

      public CreateGdtTransPathSpecify()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Create new needs no picked path, so the picker is disabled, any earlier selection is
      /// cleared and Next is enabled at once.
      /// </summary>
      private void RadioButton_CheckedCreate( object sender, System.Windows.RoutedEventArgs e )
      {
         btSelectGdtTransfmtPath.IsEnabled = false;
         Data.CSWizardUIData.CWCreateTransPathNew = true;
         Data.CSWizardUIData.CWCreateTransPathFromExsit = false;
         CSController.EnableNext();
         var temp = CSController.NavigationPanel.CurrentLink;
         if ( temp != null )
            temp.DisplayText = Resources[ "linkCWCreateGeodeticTPath_CreatePnl" ].ToString();
         Data.CSWizardUIData.SelectedPath = null;
         tbSelectedGdtTransfmtPath.Text = "";
      }

      private void RadioButton_CheckedEdit( object sender, System.Windows.RoutedEventArgs e )
      {
         Data.CSWizardUIData.CWCreateTransPathNew = false;
         Data.CSWizardUIData.CWCreateTransPathFromExsit = true;
         btSelectGdtTransfmtPath.IsEnabled = true;
         var temp = CSController.NavigationPanel.CurrentLink;
         if ( temp != null )
            temp.DisplayText = Resources[ "linkCWModifyGeodeticTPath_CreatePnl" ].ToString();

         // Without a picked path, the pages after this one stay blocked until one is chosen.
         if ( Data.CSWizardUIData.SelectedPath == null )
         {
            CSController.DisableFollowingNavigation();
            tbSelectedGdtTransfmtPath.Text = "";
            return;
         }

         tbSelectedGdtTransfmtPath.Text = Data.CSWizardUIData.SelectedPath.Id + " (" + Data.CSWizardUIData.SelectedPath.Description + ")";
      }

      private void btSelectGdtTransfmtPath_Click( object sender, System.Windows.RoutedEventArgs e )
      {
         var win = Window.GetWindow( this );
         // Returns null when the picker is cancelled; the earlier selection, if any, then stays
         // and is shown again below.
         var pathDef = CoordinateSystemLibrary.SelectLibraryEntity<Autodesk.Infrastructure.SpatialReferenceMgd.GeodeticPathDefinition>( DefinitionType.Path, false, win, win.Icon );
         if ( pathDef != null )
         {
            Data.CSWizardUIData.SelectedPath = pathDef;
            blCreateFromExist = true;

            // A fresh model filled from the picked path replaces any model and edits made before.
            Data.PathDefinitionModel = GeodeticPathDefinition.CreateGeodeticPathDefinition();
            Data.PathDefinitionModel.InitValue( pathDef );
         }

         if ( Data.CSWizardUIData.SelectedPath == null )
         {
            CSController.DisableFollowingNavigation();
            return;
         }

         tbSelectedGdtTransfmtPath.Text = Data.CSWizardUIData.SelectedPath.Id + " (" + Data.CSWizardUIData.SelectedPath.Description + ")";
         CSController.EnableNext();
      }

      private void CreateGdtTransPathSpecifyPage_Loaded( object sender, System.Windows.RoutedEventArgs e )
      {
         if ( CSController.WizardType == CSWizardType.EditGeodeticTPath )
         {
            Header.Visibility = System.Windows.Visibility.Hidden;
            HeaderEdit.Visibility = System.Windows.Visibility.Visible;
         }
         else
         {
            HeaderEdit.Visibility = System.Windows.Visibility.Hidden;
            Header.Visibility = System.Windows.Visibility.Visible;
         }

         if ( Data.CSWizardUIData.SelectedPath != null )
         {
            tbSelectedGdtTransfmtPath.Text = Data.CSWizardUIData.SelectedPath.Id + " (" + Data.CSWizardUIData.SelectedPath.Description + ")";
         }

         // Restores the flag from shared data, since the page object may be reloaded after the
         // user moves back.
         blCreateFromExist = Data.CSWizardUIData.CWCreateTransPathFromExsit;
         SetRadioBoxStatus();
      }

      private void SetRadioBoxStatus()
      {
         // Setting IsChecked to true raises the matching Checked handler when the state changes,
         // which also refreshes the link text and navigation.
         rbCreateNew.IsChecked = Data.CSWizardUIData.CWCreateTransPathNew;
         rbCreateFromExist.IsChecked = Data.CSWizardUIData.CWCreateTransPathFromExsit;
      }

      /// <summary>
      /// Next only prepares the model and never cancels the move.
      /// </summary>
      protected override void OnNextButtonClick( object sender, System.Windows.RoutedEventArgs e )
      {
         CreateViewModel();
      }

      private void CreateViewModel()
      {
         // For example, after picking an existing path and then switching to Create new, both
         // tests are true, so the copied model is swapped for a blank one; with Create from
         // existing, the copied model is kept.
         if ( ( blCreateFromExist && Data.CSWizardUIData.CWCreateTransPathNew )
             || ( Data.CSWizardUIData.CWCreateTransPathNew && Data.PathDefinitionModel == null ) )
         {
            Data.PathDefinitionModel = GeodeticPathDefinition.CreateGeodeticPathDefinition();
         }
      }

      public override void CleanUpUI()
      {
         // we need to create the model before go into next pages
         CreateViewModel();
         base.CleanUpUI();
      }
   }
}
