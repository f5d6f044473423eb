using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.Filter;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// "Save as": the plot library to pick the location in, and the name to save under.
    /// </summary>
    public class PltSaveAsForm : PltBrowseLocationForm
    {
        private readonly TextBox txtName;

        /// <summary>
        /// Offers the library's groups and templates; the callers take a template as its group.
        /// </summary>
        public PltSaveAsForm(IPlotConnection plotConnection)
            : this(plotConnection, new PltDefaultFilter(item =>
                item is IPlotLibraryGroup || item is IPlotTemplate))
        {
        }

        public PltSaveAsForm(IPlotConnection plotConnection, IPltFilter filter)
            : base(plotConnection, filter)
        {
            txtName = new TextBox { Name = "txtName", Dock = DockStyle.Bottom };
            var lblName = new Label { Name = "lblName", Text = Properties.Resources.lbl_Name, Dock = DockStyle.Bottom, AutoSize = true };
            Controls.Add(txtName);
            Controls.Add(lblName);
            MultiSelect = false;
            FormClosing += HandleFormClosing;
        }

        /// <summary>
        /// The name typed for the saved item.
        /// </summary>
        public string PlotName
        {
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }

        private void HandleFormClosing(object sender, FormClosingEventArgs e)
        {
            // Without a name nothing can be saved: the dialog stays open.
            if (DialogResult == DialogResult.OK && PlotName.Length == 0)
            {
                PltTools.ShowError(Properties.Resources.error_SaveAsName);
                e.Cancel = true;
            }
        }
    }
}
