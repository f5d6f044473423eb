/*
 * Code-behind for the common parameters page: it validates the scale, longitude/latitude range and
 * the NZX/NZY text boxes, keeps the X and Y quadrant combo boxes in a valid pairing, and toggles
 * between editable combo boxes and read-only text boxes. ValidationPage clears earlier errors,
 * stops at the first failing check and records a single message for it. UpdateEditModeUI reads
 * Data, so DataContext must already hold a CoordinateSystemDefinition when it is called.
 */
using System.Windows;
using System.Windows.Controls;

using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Gis.UI.CoordinateSystem.Tools;
using Autodesk.Gis.UI.CoordinateSystem.Properties;
using Autodesk.Gis.UI.CoordinateSystem.CustomControls;

namespace Autodesk.Gis.UI.CoordinateSystem.Definition.Pages
{
	/// <summary>
	/// Interaction logic for CSCommonParam.xaml
	/// </summary>
    public partial class CSCommonParam : BaseDefinitionPage
    {
        /// <summary>
        /// Null when DataContext is not a CoordinateSystemDefinition; UpdateEditModeUI reads it
        /// without a check.
        /// </summary>
        internal CoordinateSystemDefinition Data
        {
            get { return DataContext as CoordinateSystemDefinition; }
        }
		public CSCommonParam()
		{
			this.InitializeComponent();
		}

		internal override bool ValidationPage(CoordSysDefinitionBase defViewOld)
		{
            // Cleared first so messages from an earlier validation run do not pile up in
            // GetErrorMessage.
            validationErrors.Clear();
			// Any field failing its own check yields one page-level message naming this page's
			// header, not one message per field.
			if (!tbScale.IsValid() || !tbMinLon.IsValid() || !tbMinLat.IsValid() || !tbMaxLon.IsValid() || !tbMaxLat.IsValid() || !tbNZX.IsValid() || !tbNZY.IsValid())
			{
                validationErrors.Add(string.Format(Resources["errorsOnSpecificPage"].ToString(), HeaderLabel.Content));
				return false;
			}
			// Equal bounds pass; only a minimum strictly above its maximum fails, e.g. MinLon 10
			// with MaxLon 5.
			if (tbMinLon.Value > tbMaxLon.Value || tbMinLat.Value > tbMaxLat.Value)
            {
                validationErrors.Add(Properties.Resources.ErrorMinMaxLonLat);
                return false;
            }
			return true;
		}

        /// <summary>
        /// Even X indices (0, 2) need an odd Y index and odd ones (1, 3) need an even Y; a Y that
        /// breaks the pairing is reset to 1 or 0. Example: X=2 with Y=3 stays, X=2 with Y=0 makes
        /// Y=1.
        /// </summary>
        private void cbQuadrantX_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (cbQuadrantX.SelectedIndex)
            {
                case 0:
                    if(cbQuadrantY.SelectedIndex != 1 && cbQuadrantY.SelectedIndex != 3)
                        cbQuadrantY.SelectedIndex = 1;
                    break;
                case 1:
                    if (cbQuadrantY.SelectedIndex != 0 && cbQuadrantY.SelectedIndex != 2)
                        cbQuadrantY.SelectedIndex = 0;
                    break;
                case 2:
                    if (cbQuadrantY.SelectedIndex != 1 && cbQuadrantY.SelectedIndex != 3)
                        cbQuadrantY.SelectedIndex = 1;
                    break;
                case 3:
                    if (cbQuadrantY.SelectedIndex != 0 && cbQuadrantY.SelectedIndex != 2)
                        cbQuadrantY.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Mirror of the X handler. Setting X here fires the X handler, but the new pair already
        /// fits, so it changes nothing and the chain stops; an index of -1 matches no case.
        /// </summary>
        private void cbQuadrantY_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (cbQuadrantY.SelectedIndex)
            {
                case 0:
                    if (cbQuadrantX.SelectedIndex != 1 && cbQuadrantX.SelectedIndex != 3)
                        cbQuadrantX.SelectedIndex = 1;
                    break;
                case 1:
                    if (cbQuadrantX.SelectedIndex != 0 && cbQuadrantX.SelectedIndex != 2)
                        cbQuadrantX.SelectedIndex = 0;
                    break;
                case 2:
                    if (cbQuadrantX.SelectedIndex != 1 && cbQuadrantX.SelectedIndex != 3)
                        cbQuadrantX.SelectedIndex = 1;
                    break;
                case 3:
                    if (cbQuadrantX.SelectedIndex != 0 && cbQuadrantX.SelectedIndex != 2)
                        cbQuadrantX.SelectedIndex = 0;
                    break;
            }
        }

        public override void UpdateEditModeUI()
        {
            // Hidden, unlike Collapsed, keeps each control's layout space, so the combo box and
            // text box positions stay put when the mode switches.
            if (Data.InEditingMode)
            {
				tbQuadX.Visibility = Visibility.Hidden;
				tbQuadY.Visibility = Visibility.Hidden;
                cbQuadrantX.Visibility = Data.VisibleQuad;
                cbQuadrantY.Visibility = Data.VisibleQuad;
            }
            else
            {
                tbQuadX.Visibility = Data.VisibleQuad;
                tbQuadY.Visibility = Data.VisibleQuad;

                // Quadrant text is only refreshed while it is shown, so hidden text boxes may keep
                // older text.
                if (Data.VisibleQuad == Visibility.Visible)
                {
                    tbQuadX.Text = UIHelper.Quardrant2String(Data.XQuadrant);
                    tbQuadY.Text = UIHelper.Quardrant2String(Data.YQuadrant);
                }

                cbQuadrantX.Visibility = Visibility.Hidden;
                cbQuadrantY.Visibility = Visibility.Hidden;
            }
        }
    }
}
