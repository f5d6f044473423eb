/*
 * Opens a reader on the sheet's connection and copies every row of the query into a DataTable with
 * one text column per field. The table is bound to a read-only grid whose caption is the query
 * text.
 */
using System.Data;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Tools;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// Shows the rows of a query in a grid.
    /// </summary>
    internal class GridForm : Form
    {
        private readonly DataGridView _Grid;

        public GridForm()
        {
            _Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            Controls.Add(_Grid);
            Width = 640;
            Height = 400;
        }

        /// <summary>
        /// Runs the query on the sheet's connection and shows its rows.
        /// </summary>
        public void Init(SqlSheetControl sqlSheetControl, string sql)
        {
            Text = sql;
            var table = new DataTable();
            using (var reader = new RecordReader(sqlSheetControl.Engine.Connection))
            {
                reader.Open(sql);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Columns added by name alone are string columns, which fits the StrValue text
                    // stored below. Two fields with the same name make Add throw.
                    table.Columns.Add(reader.GetName(i));
                }
                while (reader.Read())
                {
                    var row = table.NewRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        row[i] = reader.StrValue(i);
                    }
                    table.Rows.Add(row);
                }
            }
            _Grid.DataSource = table;
        }
    }
}
