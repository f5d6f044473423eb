/*
 * Lets the user pick the source and target datums of the transformation from the datum library and
 * ties navigation to both being set. Each pick writes the datum id and an "id (description)" text
 * into the shared model, and a picker that returns nothing leaves the earlier value. The pick
 * handlers turn on Next only when both datums are present.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Gis.UI.WizardFramework;

using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using System.Windows.Threading;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using Autodesk.Gis.UI.CoordinateSystem.Controls;

using Autodesk.Infrastructure.SpatialReferenceMgd;
using DatumDefinition = Autodesk.Infrastructure.SpatialReferenceMgd.DatumDefinition;
namespace Autodesk.Gis.UI.CoordinateSystem.Wizard.Pages
{
    /// <summary>
    /// Interaction logic for CreateGdtTransfmtSelSrcTarget.xaml
    /// </summary>
    public partial class CreateGdtTransfmtSelSrcTarget : BaseCSWizardPage
    {
        public CreateGdtTransfmtSelSrcTarget()
        {
            InitializeComponent();
        }

        private void btSelectSrc_Click(object sender, RoutedEventArgs e)
        {
            Window owner = Window.GetWindow(this);
            // A null result means nothing was picked, so the model keeps its earlier source.
            // Example: picking a datum with id ABC and description Sample stores ABC and the text
            // "ABC (Sample)".
            DatumDefinition s = CoordinateSystemLibrary.SelectLibraryEntity<DatumDefinition>(DefinitionType.Datum, false, owner, owner.Icon);
            if (s != null)
            {
                Data.TransDefinitionModel.SourceDatum = s.Id;
                Data.TransDefinitionModel.SourceDatumDescription = s.Id + " (" + s.Description + ")";
            }
            // With no source, the later pages are locked; with a source, Next is turned on only if
            // a target is already set, and otherwise the navigation state is left as it was.
            if (Data.TransDefinitionModel.SourceDatum == null)
            {
                CSController.DisableFollowingNavigation();
            }
            else
            {
                if (Data.TransDefinitionModel.TargetDatum != null)
                   CSController.EnableNext();
            }
        }

        private void btSelectTarget_Click(object sender, RoutedEventArgs e)
        {
            Window owner = Window.GetWindow(this);
            DatumDefinition s = CoordinateSystemLibrary.SelectLibraryEntity<DatumDefinition>(DefinitionType.Datum, false, owner, owner.Icon);
            if (s != null)
            {
                Data.TransDefinitionModel.TargetDatum = s.Id;
                Data.TransDefinitionModel.TargetDatumDescription = s.Id + " (" + s.Description + ")";
            }
            // Works like the source handler: a missing target locks the later pages, and Next
            // opens only when a source exists too.
            if (Data.TransDefinitionModel.TargetDatum == null)
            {
                CSController.DisableFollowingNavigation();
            }
            else
            {
                if (Data.TransDefinitionModel.SourceDatum != null)
                    CSController.EnableNext();
            }
        }

        private void CreateGdtTransfmtSelSrcTarget_Loaded(object sender, RoutedEventArgs e)
        {
            // The edit wizard shows the alternate header; Hidden, unlike Collapsed, keeps the
            // space of the unused header in the layout.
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
            // This "if" handle the case when originaly created geodetic transformation is empty
            // We have to restore its page state while user navigates between "Review" and this page.
            if (Data.TransDefinitionModel.SourceDatum == null &&
                Data.TransDefinitionModel.TargetDatum == null)
            {
                // Only the case where both datums are missing is handled here; a single missing
                // datum leaves the navigation state as it was.
                CSController.DisableFollowingNavigation();
            }
        }
    }
}
