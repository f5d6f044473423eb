using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// Lists the source columns the configuration window offers to add to the target table: the
    /// checked rows, with the target name and type the user may change, are added.
    /// </summary>
    internal class CloneColumnForm : Form
    {
        private readonly DataTable _DataTable = new DataTable("Columns");

        public CloneColumnForm()
        {
            Text = "Clone columns";
            ClientSize = new Size(560, 360);
            _DataTable.Columns.Add("IsChecked", typeof(bool));
            _DataTable.Columns.Add("SourceColumnName", typeof(string));
            _DataTable.Columns.Add("TargetColumnName", typeof(string));
            _DataTable.Columns.Add("TypeDefinition", typeof(string));
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, DataSource = _DataTable, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            grid.DataBindingComplete += (sender, e) => grid.Columns["SourceColumnName"].ReadOnly = true;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(385, 6), Size = new Size(80, 25) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(470, 6), Size = new Size(80, 25) };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            Controls.Add(grid);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        public void AddRow(bool isChecked, string sourceColumnName, string targetColumnName, string typeDefinition)
        {
            _DataTable.Rows.Add(isChecked, sourceColumnName, targetColumnName, typeDefinition);
        }

        /// <summary>
        /// The rows as edited: IsChecked, SourceColumnName, TargetColumnName, TypeDefinition.
        /// </summary>
        public DataTable GetDataTable
        {
            get { return _DataTable; }
        }
    }
}
