/*
 * Code-behind for a definition page that edits the rotation, translation, geocentric shift and
 * scale values of a geodetic transform. UpdateEditModeUI enables a text box only while the bound
 * definition is in editing mode and that box's parameter is in use. ValidationPage fails the page
 * if any of its ten boxes reports invalid input.
 */
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using System.Windows.Controls;

namespace Autodesk.Gis.UI.CoordinateSystem.Definition.Pages
{
    public partial class GdtTransfmtAnalyticalFormula : BaseDefinitionPage
    {
        private GeodeticTransformDefinition Data
        {
            // Yields null when the DataContext is unset or holds another type, and
            // UpdateEditModeUI then changes nothing.
            get { return this.DataContext as GeodeticTransformDefinition; }
        }

        #region Constructors

        public GdtTransfmtAnalyticalFormula()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods

        public override void UpdateEditModeUI()
        {
            if (Data == null)
                return;

            //Enable/Disable rotation
            tbArcAxisX.IsEnabled = Data.InEditingMode && Data.AnalyticalParams.IsUsingRotateX;
            tbArcAxisY.IsEnabled = Data.InEditingMode && Data.AnalyticalParams.IsUsingRotateY;
            tbArcAxisZ.IsEnabled = Data.InEditingMode && Data.AnalyticalParams.IsUsingRotateZ;

            //Enable/Disable Translation
            tbAxisX.IsEnabled = Data.InEditingMode && Data.AnalyticalParams.IsUsingTranslationX;
            tbAxisY.IsEnabled = Data.InEditingMode && Data.AnalyticalParams.IsUsingTranslationY;
            tbAxisZ.IsEnabled = Data.InEditingMode && Data.AnalyticalParams.IsUsingTranslationZ;

            //Enable/Disable Geocentric shift
            tbDeltaX.IsEnabled = Data.InEditingMode && Data.AnalyticalParams.IsUsingDeltaX;
            tbDeltaY.IsEnabled = Data.InEditingMode && Data.AnalyticalParams.IsUsingDeltaY;
            tbDeltaZ.IsEnabled = Data.InEditingMode && Data.AnalyticalParams.IsUsingDeltaZ;

            //Enable/Disable Scale
            tbScale.IsEnabled = Data.InEditingMode && Data.AnalyticalParams.IsUsingScale;
        }

        internal override bool ValidationPage(CoordSysDefinitionBase defViewOld)
        {
            // Cleared first so errors from an earlier validation run do not remain.
            this.validationErrors.Clear();

            // Checks all ten boxes, disabled ones included; one bad entry adds a single generic
            // error, and defViewOld is not consulted.
            if ((!tbArcAxisX.IsValid() || !tbArcAxisY.IsValid() || !tbArcAxisZ.IsValid() ||
                !tbAxisX.IsValid() || !tbAxisY.IsValid() || !tbAxisZ.IsValid() ||
                !tbDeltaX.IsValid() || !tbDeltaY.IsValid() || !tbDeltaZ.IsValid() || !tbScale.IsValid()))
            {
                // The message text is read from this page's resources under the errorsOnPage key.
                this.validationErrors.Add(this.Resources["errorsOnPage"].ToString()); 
                return false;
            }
            return true;
        }

        #endregion
    }
}
