/*
 * Shows the final review page of the geodetic transformation path wizard, listing the path's
 * current transforms and turning Next into Finish. The edit buttons jump back to earlier pages by
 * link name. Finish checks the page and the dictionary's write access, then updates the original
 * definition in edit mode or adds a new user-defined one, records its name and closes the wizard
 * with a positive result. CleanUpUI restores the Next label when the page is left.
 */
using Autodesk.Gis.UI.CoordinateSystem.Controls;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using Autodesk.Gis.UI.CoordinateSystem.Properties;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Gis.UI.WizardFramework.Navigation;

namespace Autodesk.Gis.UI.CoordinateSystem.Wizard.Pages
{
   public partial class CreateGdtTransPathReview : BaseCSWizardPage
   {
      public CreateGdtTransPathReview()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Jumps back by link name, so the string must match the navigation link registered for the
      /// code and description page.
      /// </summary>
      private void btEditInfo_Click( object sender, System.Windows.RoutedEventArgs e )
      {
         Controller.NavigateToLink( "CreateGdtTransPathEditCodeDes" );
      }

      private void btEditTrans_Click( object sender, System.Windows.RoutedEventArgs e )
      {
         Controller.NavigateToLink( "CreateGdtTransPathSelTransfmts" );
      }

      /// <summary>
      /// Fills the list from the current transforms and turns Next into Finish, since this is the
      /// last page. The list is cleared first, so each load shows the transforms once.
      /// </summary>
      private void CreateGdtTransPathReviewPage_Loaded( object sender, System.Windows.RoutedEventArgs e )
      {
         // Transformations
         lbSel.Items.Clear();
         foreach ( var element in Data.PathDefinitionModel.CurrentTransforms )
         {
            lbSel.Items.Add( element.Transform );
         }

         // NextButton
         var nextButton = Controller.GetButton( "NextButton" ) as NavigationButton;
         // Forces Next on so Finish can be pressed, whatever the earlier pages left it as.
         nextButton.SetOverridingValueOfIsEnabled( true );
         Controller.RenameButton( "NextButton", ( string )Resources["sBLabelFinish"] );
      }

      public override void CleanUpUI()
      {
         // Undoes the Finish label set on load, so earlier pages reached through the edit buttons
         // show Next again.
         Controller.RenameButton( "NextButton", ( string )Resources["sBLabelNext"] );
         base.CleanUpUI();
      }

      protected override void OnNextButtonClick( object sender, System.Windows.RoutedEventArgs e )
      {
         // Marking the event handled keeps the wizard on this page instead of finishing.
         if ( !IsPageComplete() )
         {
            e.Handled = true;
            return;
         }

         // A read-only dictionary stops the save before any library change and names the directory
         // in the error.
         if ( !CSDefinitionLibrary.Instance.AreDictionaryFileWriteable() )
         {
            e.Handled = true;
            System.Windows.MessageBox.Show( string.Format( Autodesk.Gis.UI.CoordinateSystem.Properties.Resources.NoWriteAceess, CSDefinitionLibrary.Instance.GetDicitonaryDir() ), string.Empty,
                                              System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error );
            return;
         }

         // Edit mode replaces the existing definition using the original view model; otherwise the
         // model is marked UserDefined before it is added as new.
         if ( CSController.WizardType == CSWizardType.EditGeodeticTPath )
         {
            CSDefinitionLibrary.Instance.UpdateDefinition( Data.PathDefinitionModel, Data.OriginalViewModel );
         }
         else
         {
            Data.PathDefinitionModel.Status = StatusType.UserDefined;
            CSDefinitionLibrary.Instance.AddNewDefinition( Data.PathDefinitionModel );
         }

         // Stores the saved name in the shared wizard data so the code that opened the wizard can
         // find the result.
         CSController.WizardDataObject.UpdatedDefinitionName = Data.PathDefinitionModel.DefinitionName;
         // DialogResult is set before Close so the caller sees true.
         CSController.WizardWindow.DialogResult = true;
         CSController.WizardWindow.Close();
      }

      private void btTest_Click( object sender, System.Windows.RoutedEventArgs e )
      {
         var current = new TestTransformation();
         // When the model cannot be turned into a transformation, an error box is shown; otherwise
         // a modal test window opens, owned by and sharing the icon of this window.
         if ( current.SetTransformation( Data.PathDefinitionModel ) )
         {
            current.Icon = System.Windows.Window.GetWindow( this ).Icon;
            current.Owner = System.Windows.Window.GetWindow( this );
            current.ShowDialog();
         }
         else
         {
            System.Windows.MessageBox.Show( Autodesk.Gis.UI.CoordinateSystem.Properties.Resources.ErrorCreateTransform, Title,
                                              System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error );
         }
      }
   }
}
