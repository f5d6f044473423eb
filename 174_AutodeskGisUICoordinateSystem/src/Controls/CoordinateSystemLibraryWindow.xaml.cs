/*
 * Shows a coordinate system library control as the content of a WPF window and reports the
 * definition the user assigns. The constructor adds the Close button defined in the window's
 * resources. It subscribes to DefinitionAssigned and picks the title from the control's dialog
 * mode. The control is given this window as its root only after Loaded. Assigning a definition
 * sets DialogResult to true; closing sets it to false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using DefinitionBase = Autodesk.Infrastructure.SpatialReferenceMgd.DefinitionBase;

namespace Autodesk.Gis.UI.CoordinateSystem.Controls
{
    /// <summary>
    /// Coordinate System Library Window
    /// </summary>
    public partial class CoordinateSystemLibraryWindow : Window
    {
        public CoordinateSystemLibraryWindow(CoordinateSystemLibrary libControl)
        {
            if (libControl == null)
            {
                throw new ArgumentNullException("libControl can not be of null reference");
            }

            InitializeComponent();
            libraryControl = libControl;

            libraryControl.AddFunctionButton(FunctionButtonLocation.Bottom, GetCloseButton());
            libraryControl.DefinitionAssigned += new Action<DefinitionBase>((definition) =>
            {
                //Called when user assigns a definition
                adSelectedDefinition = definition;
                // On a window opened with ShowDialog, setting DialogResult also closes it.
                DialogResult = true;
            });

            // Assignment mode gets the assign title; every other mode gets the general window
            // title.
            if (libraryControl.dialogMode ==
                CoordinateSystemLibrary.LaunchOptions.CoordinateSystemAssignment)
                Title = Properties.Resources.AssignDialogTitle;
            else
                Title = Properties.Resources.WindowTitle;
            
            this.Loaded += new RoutedEventHandler(CoordinateSystemLibraryWindow_Loaded);
            this.Content = libraryControl;
        }

        void CoordinateSystemLibraryWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The root window is handed over only once the window has loaded, not in the
            // constructor.
            libraryControl.SetRootWindow(this);
        }
        
        private Button GetCloseButton()
        {
            // The button is the XAML resource keyed "CloseButton"; the cast throws if that
            // resource is another type.
            return (Button)Resources["CloseButton"];
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            
            this.Close();
        }

        public DefinitionBase SelectedDefinition
        {
            get
            {
                return adSelectedDefinition;
            }
        }

        public string SelectedCode
        {
            get
            {
                // Returns an empty string when nothing has been assigned; otherwise returns the Id
                // of the assigned definition as a coordinate reference system.
                if (adSelectedDefinition!=null)
                {
                    CoordinateReferenceSystemDefinition adSelectedCRS = adSelectedDefinition as CoordinateReferenceSystemDefinition;
                    return adSelectedCRS.Id;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        private DefinitionBase adSelectedDefinition;
        private CoordinateSystemLibrary libraryControl;
    }
}
