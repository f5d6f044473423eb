/*
 * Lets the user set the transformation's parameters on one wizard page. On load it reads the
 * transformation type from the shared wizard data to show either the formula editor or the
 * grid-file list. The add and remove buttons change the model's grid-file list. The Next handler
 * keeps the user here while the page is incomplete or the analytical values have errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Win32;

using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Infrastructure.SpatialReferenceMgd;

namespace Autodesk.Gis.UI.CoordinateSystem.Wizard.Pages
{
    /// <summary>
    /// The parameters of the transformation: the formula values of an analytical one, else the
    /// grid files it interpolates in.
    /// </summary>
    public partial class CreateGdtTransfmtParams : BaseCSWizardPage
    {
        public CreateGdtTransfmtParams()
        {
            InitializeComponent();
            formulaValue.ParentPage = this;
        }

        private void CreateGdtTransfmtParamsPage_Loaded(object sender, RoutedEventArgs e)
        {
            bool analytical = Data.TransDefinitionModel.TransformationType == TransformationDefinitionType.Analytical;
            formulaValue.Visibility = analytical ? Visibility.Visible : Visibility.Collapsed;
            gridFilePanel.Visibility = analytical ? Visibility.Collapsed : Visibility.Visible;
            // Both sources are bound whatever the type, so the choice of panel rests only on the
            // visibility set above.
            formulaValue.DataContext = Data.TransDefinitionModel.AnalyticalParams;
            lbGridFiles.ItemsSource = Data.TransDefinitionModel.GridFileParams.GridFiles;
        }

        /// <summary>
        /// The file's format is the one of the filter the user picked.
        /// </summary>
        private void btAddGridFile_Click(object sender, RoutedEventArgs e)
        {
            // The list order matches the filter order, and FilterIndex counts from 1. With formats
            // A and B the filter reads "A|*.*|B|*.*"; picking the second entry gives FilterIndex
            // 2, so formats[1], which is B, is used.
            List<string> formats = CSDefinitionLibrary.Instance.GridFileFormatNames.ToList();
            var dialog = new OpenFileDialog
            {
                Title = Properties.Resources.TitleSelectGridFile,
                Filter = string.Join("|", formats.Select(format => format + "|*.*"))
            };
            if (dialog.ShowDialog(Window.GetWindow(this)) == true)
            {
                Data.TransDefinitionModel.GridFileParams.AddGridFile(dialog.FileName, formats[dialog.FilterIndex - 1], false);
            }
        }

        private void btRemoveGridFile_Click(object sender, RoutedEventArgs e)
        {
            Data.TransDefinitionModel.GridFileParams.RemoveGridFile(lbGridFiles.SelectedItem as GridFileElement);
        }

        /// <summary>
        /// An analytical transformation with an invalid value keeps the wizard on this page.
        /// </summary>
        protected override void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            base.OnNextButtonClick(sender, e);
            // The base handler runs first; if the page is still incomplete, marking the event
            // handled stops the move to the next page.
            if (!IsPageComplete())
            {
                e.Handled = true;
                return;
            }

            IList<string> errors = new List<string>();
            IList<string> warnings = new List<string>();
            // Only analytical transformations are checked here; a grid-file one passes with no
            // errors.
            if (Data.TransDefinitionModel.TransformationType == TransformationDefinitionType.Analytical)
                formulaValue.OnValidateSemanticalErrorsAndWarnings(ref errors, ref warnings);
            if (errors.Count > 0)
            {
                MessageBox.Show(string.Join(Environment.NewLine, errors), string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
                e.Handled = true;
            }
        }
    }
}
