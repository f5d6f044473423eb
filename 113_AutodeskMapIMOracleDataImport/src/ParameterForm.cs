/*
 * Shows a two-column grid of placeholder names and values with OK, Cancel and Help buttons. The
 * caller fills and reads the grid through the DataGridView property, and the form itself saves
 * nothing. OK and Cancel only close the dialog with their result.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// The placeholders of a configuration: a grid of names and values that the configuration
    /// window fills and stores.
    /// </summary>
    internal class ParameterForm : Form
    {
        /// <summary>
        /// Kept only so that the Help button can open the help page.
        /// </summary>
        private readonly Autodesk.Map.IM.Forms.Application _Application;
        private readonly DataGridView _DataGridView;

        public ParameterForm(Autodesk.Map.IM.Forms.Application application)
        {
            _Application = application;
            Text = "Placeholder";
            ClientSize = new Size(500, 350);
            // Because rows can be added, the grid always keeps an empty new row at the bottom, so
            // code that reads the rows must skip the row whose IsNewRow is true.
            _DataGridView = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, AllowUserToDeleteRows = true };
            // NAME and VALUE are the column names that cells are looked up by, and Name and Value
            // are the headers the user sees.
            _DataGridView.Columns.Add("NAME", "Name");
            _DataGridView.Columns.Add("VALUE", "Value");
            _DataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(240, 6), Size = new Size(80, 25) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(325, 6), Size = new Size(80, 25) };
            Button help = new Button { Text = "Help", Location = new Point(410, 6), Size = new Size(80, 25) };
            help.Click += (sender, e) => _Application.ShowHelp(Properties.Resources.help_ParameterForm);
            buttons.Controls.AddRange(new Control[] { ok, cancel, help });
            // The fill-docked grid is added before the bottom panel, so the panel is docked first
            // and the grid takes only the space left. Reversing the order would let the grid run
            // under the buttons.
            Controls.Add(_DataGridView);
            Controls.Add(buttons);
            // Esc cancels, but no button is set to react to Enter.
            CancelButton = cancel;
            Load += (sender, e) => Icon = Icons.GetWindowIcon(Properties.Resources.TopobaseAdminIconName);
        }

        /// <summary>
        /// The grid: the name in the first column, the value in the second.
        /// </summary>
        public DataGridView DataGridView
        {
            get { return _DataGridView; }
        }
    }
}
