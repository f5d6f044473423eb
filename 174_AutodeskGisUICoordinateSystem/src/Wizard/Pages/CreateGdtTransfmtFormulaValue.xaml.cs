/*
 * A user control that holds the analytical formula inputs for a geodetic transformation inside a
 * CreateGdtTransfmtParams page, assigned through ParentPage. When it loads, it titles itself with
 * the analytical method name taken from the parent's data. Validation clears both lists it is
 * given and adds one generic error if any of its ten value boxes fails IsValid.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Autodesk.Gis.UI.CoordinateSystem;
using Autodesk.Gis.UI.CoordinateSystem.CustomControls;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;

namespace Autodesk.Gis.UI.CoordinateSystem.Wizard.Pages
{
    /// <summary>
    /// Interaction logic for CreateGdtTransfmtFormulaValue.xaml
    /// </summary>
    public partial class CreateGdtTransfmtFormulaValue : UserControl
    {
        /// <summary>
        /// Stays null until ParentPage is set, and in that case Loaded leaves the title unchanged.
        /// </summary>
        CreateGdtTransfmtParams parentPage;
        #region UI Controls

        internal CreateGdtTransfmtParams ParentPage
        {
            get { return parentPage; }
            set { parentPage = value; }
        }
        #endregion

        #region Class Overrides

        public CreateGdtTransfmtFormulaValue()
        {
            InitializeComponent();
        }

        #endregion  
        #region Class Methods
        internal void OnValidateSemanticalErrorsAndWarnings(ref IList<string> validationErrors, ref IList<string> validationWarnings)
        {
      
            // Both lists are emptied first, so entries the caller added earlier are lost. No
            // warnings are ever added, so that list always comes back empty.
            validationErrors.Clear();
            validationWarnings.Clear();
     
            if ((tbArcAxisX.IsValid() == false) ||
                (tbArcAxisY.IsValid() == false) ||
                (tbArcAxisZ.IsValid() == false) ||
                (tbAxisX.IsValid() == false) ||
                (tbAxisY.IsValid() == false) ||
                (tbAxisZ.IsValid() == false) ||
                (tbDeltaX.IsValid() == false) ||
                (tbDeltaY.IsValid() == false) ||
                (tbDeltaZ.IsValid() == false) || 
                (tbScale.IsValid() == false))           
            {   
                // One message however many boxes fail; three invalid boxes still give a single
                // entry.
                validationErrors.Add(this.Resources["errorsOnPage"].ToString());
            }     
        }
        #endregion
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The resource string serves as a format with MethodName as its argument; the guard
            // checks only ParentPage and Data.
            if (this.ParentPage != null && this.ParentPage.Data != null)
                lbTitle.Content = string.Format(this.Resources["specifyDataConversionMethod"] as string, this.ParentPage.Data.TransDefinitionModel.AnalyticalParams.MethodName);
        }
    }
}
