/*
 * A WPF page that builds a geodetic path as an ordered chain of transformations. lbSrc lists
 * candidate PathElements and lbSel shows the chosen chain. The add buttons append the selected
 * candidate through the view model, forward or inversed, and the remove button shortens the chain.
 * After each change UpdateButtonStatus recomputes which buttons are enabled, and once
 * MatchingTransforms is empty a message naming the target datum and the last chosen transform is
 * shown in place of the list. ValidationPage checks code, description, a non-empty chain, accuracy
 * and code uniqueness, and double-clicking a row opens that transformation in a modal definition
 * window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using Autodesk.Gis.UI.CoordinateSystem.Tools;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using GeodeticPathDefinition = Autodesk.Gis.UI.CoordinateSystem.ViewModel.GeodeticPathDefinition;

namespace Autodesk.Gis.UI.CoordinateSystem.Definition.Pages
{
    /// <summary>
    /// Interaction logic for GdtTransfmtPathOverview.xaml
    /// </summary>
    public partial class GdtTransfmtPathOverview : BaseDefinitionPage
    {
        private GeodeticPathDefinition Data
        {
            get { return DataContext as GeodeticPathDefinition; }
        }

        public GdtTransfmtPathOverview()
        {
            InitializeComponent();
        }

        public override void UpdateEditModeUI()
        {
            // Without a data context there is nothing to update, and in view mode no button state
            // needs setting.
            if (Data == null) return;

            if (Data.InEditingMode)
            {
                UpdateButtonStatus();
            }
        }

        private void btAddInversed_Click(object sender, RoutedEventArgs e)
        {
            // A click with no candidate selected does nothing.
            if (lbSrc.SelectedItem == null) return;

            var pathElement = lbSrc.SelectedItem as PathElement;

            // Passes true for the inversed flag, where btAdd passes false.
            Data.AddTransformation(pathElement.Transform, true);
            UpdateButtonStatus();

            if (Data.MatchingTransforms.Count == 0)
            {
                tbNoAvailableTran.Visibility = Visibility.Visible;
                // The message format gets TargetDatum twice plus the transform of the last entry
                // in CurrentTransforms.
                tbNoAvailableTran.Text = string.Format(Properties.Resources.AvaliableTransEmpty, Data.TargetDatum, Data.TargetDatum,
                    Data.CurrentTransforms[Data.CurrentTransforms.Count - 1].Transform);
            }
        }

        private void btAdd_Click(object sender, RoutedEventArgs e)
        {
            if (lbSrc.SelectedItem == null) return;

            var pathElement = lbSrc.SelectedItem as PathElement;

            Data.AddTransformation(pathElement.Transform, false);
            UpdateButtonStatus();

            if (Data.MatchingTransforms.Count == 0)
            {
                lbSrc.Visibility = Visibility.Hidden;
                tbNoAvailableTran.Visibility = Visibility.Visible;
                tbNoAvailableTran.Text = string.Format(Properties.Resources.AvaliableTransEmpty, Data.TargetDatum, Data.TargetDatum,
                    Data.CurrentTransforms[Data.CurrentTransforms.Count - 1].Transform);
            }
        }

        private void btRemove_Click(object sender, RoutedEventArgs e)
        {
            // Removal only happens when the selected row in lbSel is the last one, so the chain
            // can only be shortened from its end. The visibility check below runs either way.
            if (lbSel.SelectedIndex == lbSel.Items.Count - 1)
            {
                Data.RemoveTransformation();
                UpdateButtonStatus();
            }

            // Once candidates match again, the candidate list replaces the empty-list message.
            if (Data.MatchingTransforms.Count != 0)
            {
                tbNoAvailableTran.Visibility = Visibility.Hidden;
                lbSrc.Visibility = Visibility.Visible;
            }
        }

        private void UpdateButtonStatus()
        {
            // Add is enabled when candidates exist, one is selected and it matches in the forward
            // direction. Failing that, it is still enabled while the chain is empty. For example,
            // with an empty chain and no selection the button is enabled, but the click handler
            // then returns early.
            btAdd.IsEnabled = Data.MatchingTransforms.Count != 0 && lbSrc.SelectedItem != null &&
                              Data.IsMatchTransform((PathElement)lbSrc.SelectedItem, false);
            if (btAdd.IsEnabled == false)
            {
                btAdd.IsEnabled = (Data.CurrentTransforms.Count == 0);
            }

            // Uses the same rule as btAdd, but checks the match in the inversed direction.
            btAddInversed.IsEnabled = Data.MatchingTransforms.Count != 0 && lbSrc.SelectedItem != null &&
                                      Data.IsMatchTransform((PathElement)lbSrc.SelectedItem, true);
            if (btAddInversed.IsEnabled == false)
            {
                btAddInversed.IsEnabled = (Data.CurrentTransforms.Count == 0);
            }

            // Remove needs a non-empty chain and a selected row in lbSel.
            btRemove.IsEnabled = Data.CurrentTransforms.Count != 0 && lbSel.SelectedItem != null;
        }

        internal override bool ValidationPage(CoordSysDefinitionBase defViewOld)
        {
            validationErrors.Clear();

            if (string.IsNullOrEmpty(tbCode.Text))
            {
                validationErrors.Add(Resources["errorGDTPCodeNull"].ToString());
                return false;
            }
            else if (!UIHelper.IsValidCodeName(tbCode.Text, DefinitionType.Path))
            {
                validationErrors.Add(Properties.Resources.ErrorInvalidCodeName);
                return false;
            }

            if (string.IsNullOrEmpty(tbDescription.Text))
            {
                validationErrors.Add(Resources["errorGDTPDescriptionNull"].ToString());
                return false;
            }
            else if (!UIHelper.IsValidDescription(tbDescription.Text, DefinitionType.Path))
            {
                validationErrors.Add(Properties.Resources.ErrorInvalidDescription);
                return false;
            }

            // A path must contain at least one transformation.
            if (lbSel.Items.Count == 0)
            {
                validationErrors.Add(Resources["errorGDTPNoTrans"].ToString());
                return false;
            }
            // Only emptiness of the accuracy text is checked here.
            if (string.IsNullOrEmpty(tbAccuracy.Text))
            {
                validationErrors.Add(Resources["errorsOnPage"].ToString());
                return false;
            }

            // Uses the same rule as the transformation page: the existence lookup runs only when
            // the code differs from the original name, using an ordinal comparison.
            if (!string.Equals(tbCode.Text, defViewOld.DefinitionName))
            {
                if (UIHelper.ExistPath(tbCode.Text))
                {
                    validationErrors.Add(Properties.Resources.ErrorCodeExist);
                    return false;
                }
            }
            return true;
        }

        private void lbSel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes in either list can change which buttons apply.
            UpdateButtonStatus();
        }

        private void lbSrc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateButtonStatus();
        }

        private void GdtTransfmtPathOverviewPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies when the page loads in editing mode with no candidates left.
            // CurrentTransforms must then hold at least one entry, because its last element is
            // read.
            if (Data.MatchingTransforms.Count == 0 && Data.InEditingMode)
            {
                lbSrc.Visibility = Visibility.Hidden;
                tbNoAvailableTran.Visibility = Visibility.Visible;
                tbNoAvailableTran.Text = string.Format(Properties.Resources.AvaliableTransEmpty, Data.TargetDatum, Data.TargetDatum,
                    Data.CurrentTransforms[Data.CurrentTransforms.Count - 1].Transform);
            }
        }        

        private void RowDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The sender is the row container; rows whose content is not a PathElement are
            // ignored.
            var listItem = sender as ListViewItem;
            if (listItem == null) return;

            var data = listItem.Content as PathElement;
            if (data == null) return;

            // Loads the full definition by the transform's name; if the load returns null, no
            // window opens.
            var trans = GeodeticTransformationDefinition.Load(data.Transform);
            if (trans == null)
                return;
            // The window is modal and owned by this page's DefinitionWindow, so ShowDialog blocks
            // until it closes.
            var defView = new DefinitionViewWindow(trans) { Owner = DefinitionWindow };
            defView.ShowDialog();
        }
    }
}
