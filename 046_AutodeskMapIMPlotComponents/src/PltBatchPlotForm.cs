/*
 * Builds the batch plot dialog entirely in code: a list of the plots selected in the library tree
 * fills the form, a strip at the top holds the plotter choice and two margin boxes, and a strip at
 * the bottom holds OK and Cancel. The caller shows the form and, once it closes, reads the
 * properties, which read the controls directly. The plotter list's first entry is a placeholder
 * that maps to null, and an empty or unreadable margin maps to null as well.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Components.PlotLibrary;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// The batch plot dialog: the plots selected in the library with their number of copies, the
    /// plotter to send them to (none keeps each plot's own) and the plot margins.
    /// </summary>
    public class PltBatchPlotForm : Form
    {
        private readonly PltSelectedBatchPlotControl selectedPlotsControl;
        private readonly ComboBox cmbPlotter;
        private readonly TextBox txtMarginX;
        private readonly TextBox txtMarginY;

        public PltBatchPlotForm(PltPlotLibrary plotLibrary)
        {
            if (plotLibrary == null)
                throw new ArgumentNullException("plotLibrary");

            Text = Properties.Resources.menu_BatchPlot;
            Width = 600;
            Height = 450;

            selectedPlotsControl = new PltSelectedBatchPlotControl { Dock = DockStyle.Fill };
            // Only the nodes selected when the form is built are taken; later selection changes in
            // the tree do not reach the list.
            selectedPlotsControl.AddTreeNodes(plotLibrary.PlotTree.SelectedNodes);

            cmbPlotter = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };
            // Index 0 is the placeholder entry that SelectedPlotter turns into null, so the host's
            // plotter names start at index 1.
            cmbPlotter.Items.Add(Properties.Resources.txt_PlotterOfPlot);
            foreach (PltPlotter plotter in PltAutoCadConnector.GetCurrent(plotLibrary.Connection).GetPlotters(false))
                cmbPlotter.Items.Add(plotter.PlotterName);
            cmbPlotter.SelectedIndex = 0;

            txtMarginX = new TextBox { Width = 60 };
            txtMarginY = new TextBox { Width = 60 };

            var settings = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            settings.Controls.Add(new Label { Text = Properties.Resources.lbl_Plotter, AutoSize = true });
            settings.Controls.Add(cmbPlotter);
            settings.Controls.Add(new Label { Text = Properties.Resources.lbl_PlotMarginOffset, AutoSize = true });
            settings.Controls.Add(txtMarginX);
            settings.Controls.Add(txtMarginY);

            var btnOk = new Button { Text = Properties.Resources.btn_Ok, DialogResult = DialogResult.OK };
            var btnCancel = new Button { Text = Properties.Resources.btn_Cancel, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOk);

            // The filling list is added first, so it is docked last and takes only the space that
            // the top and bottom strips leave.
            Controls.Add(selectedPlotsControl);
            Controls.Add(settings);
            Controls.Add(buttons);
            // Both buttons carry a DialogResult, so a click, Enter or Escape closes a modally
            // shown form with that result.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// The chosen plotter's name, or null to plot each plot with its own plotter.
        /// </summary>
        public string SelectedPlotter
        {
            // Index 0 (the placeholder) and -1 (nothing chosen) both give null; every other item
            // is a plotter name string.
            get { return cmbPlotter.SelectedIndex > 0 ? (string)cmbPlotter.SelectedItem : null; }
        }

        public List<PltSelectedBatchPlotControlItem> SelectedPlots
        {
            get { return selectedPlotsControl.SelectedPlots; }
        }

        /// <summary>
        /// The typed margin, or null when empty or not a number.
        /// </summary>
        public double? PlotMarginOffsetX
        {
            get { return ParseMargin(txtMarginX.Text); }
        }

        public double? PlotMarginOffsetY
        {
            get { return ParseMargin(txtMarginY.Text); }
        }

        private static double? ParseMargin(string text)
        {
            double value;
            // Parsed with the current culture and NumberStyles.Float, which allows a sign, a
            // decimal separator and an exponent but no group separators: under en-US "2.5" gives
            // 2.5, while "1,000" fails and gives null, as does an empty box.
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : (double?)null;
        }
    }
}
