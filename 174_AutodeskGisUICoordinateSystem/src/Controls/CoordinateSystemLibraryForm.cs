/*
 * Hosts a WPF coordinate system library control inside a WinForms dialog. The constructor adds a
 * Close button to the control and hands it this form as its root. It also subscribes to
 * DefinitionAssigned, so an assignment ends the dialog with OK. The control is only placed into
 * the element host on Load, after that wiring is done.
 */
using System;
using System.Windows.Forms;
using System.Windows.Interop;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using CSProps = Autodesk.Gis.UI.CoordinateSystem.Properties.Resources;

namespace Autodesk.Gis.UI.CoordinateSystem.Controls
{
    /// <summary>
    /// Coordinate System Library Form
    /// </summary>
    public partial class CoordinateSystemLibraryForm : Form
    {
        public CoordinateSystemLibraryForm(CoordinateSystemLibrary libControl)
        {
            InitializeComponent();

            this.Text = CSProps.WindowTitle;

            // A WPF button, because it goes into the WPF control's bottom button area. IsCancel
            // lets Escape trigger it.
            System.Windows.Controls.Button closeButton = new System.Windows.Controls.Button();
            closeButton.Click += CloseButton_Click;
            closeButton.Content = CSProps.CloseButtonText;
            closeButton.IsCancel = true;

            libControl.AddFunctionButton(FunctionButtonLocation.Bottom, closeButton);
            
            libraryControl = libControl;
            // Setting DialogResult on a form shown modally closes it, so an assignment both stores
            // the definition and ends the dialog.
            libraryControl.DefinitionAssigned += new Action<DefinitionBase>((definition) =>
            {
                //Called when user assigns a definition
                adSelectedDefinition = definition;
                DialogResult = System.Windows.Forms.DialogResult.OK;
            });
            libraryControl.SetRootWindowsForm(this);
        }

        /// <summary>
        /// The designer leaves the host's Child null; the control is attached here.
        /// </summary>
        private void CoordinateSystemLibraryForm_Load(object sender, EventArgs e)
        {
            // Set WPF to be control to host
            csControlHost.Child = libraryControl;
        }

        private void CloseButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;

            this.Close();
        }

        /// <summary>
        /// Null until the user assigns a definition, for example after the dialog is cancelled.
        /// </summary>
        public DefinitionBase SelectedDefinition
        {
            get
            {
                return adSelectedDefinition;
            }
        }
        
        public CoordinateSystemLibrary LibraryControl
        {
            get
            {
                return libraryControl;
            }
        }

        private DefinitionBase adSelectedDefinition;
        private CoordinateSystemLibrary libraryControl;
    }
}
