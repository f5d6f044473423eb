/*
 * Edits a collection of key/value parameter pairs in a DataGrid bound to a private DataTable. The
 * table is a copy of the collection: it is rebuilt in full whenever the collection reports a
 * change or another collection is set. Edits made in the value column go back to the model as
 * undoable SetPropertyCommands through the command handler. The filling flag keeps the rebuild
 * from being read as user edits.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Grid of key/value parameter pairs. A key typed in the empty last row adds a new pair.
    /// </summary>
    [ToolboxItem(false)]
    public class WebLayoutKeyValuePairEditor : System.Windows.Forms.UserControl
    {
        private DataGrid dataGrid;
        private DataTable table;
        private WebLayoutParameterPairCollection keyValuePairs;

        public WebLayoutKeyValuePairEditor()
        {
            table = new DataTable("Pairs");
            // The column names are the pair's PROP_ names, so Table_ColumnChanged can tell the
            // value column apart by comparing with PROP_VALUE.
            table.Columns.Add(WebLayoutParameterPair.PROP_KEY, typeof(string));
            table.Columns.Add(WebLayoutParameterPair.PROP_VALUE, typeof(string));

            dataGrid = new DataGrid();
            dataGrid.Dock = DockStyle.Fill;
            dataGrid.CaptionVisible = false;
            DataGridTableStyle style = new DataGridTableStyle();
            // The style's MappingName must equal the table name for the grid to apply these column
            // styles to the bound table.
            style.MappingName = table.TableName;
            DataGridTextBoxColumn keyColumn = new WebLayoutKeyColumnStyle(this);
            keyColumn.MappingName = WebLayoutParameterPair.PROP_KEY;
            keyColumn.HeaderText = LocalizedStrings.GetString("WebLayoutKeyValuePairEditor.Key");
            DataGridTextBoxColumn valueColumn = new DataGridTextBoxColumn();
            valueColumn.MappingName = WebLayoutParameterPair.PROP_VALUE;
            valueColumn.HeaderText = LocalizedStrings.GetString("WebLayoutKeyValuePairEditor.Value");
            style.GridColumnStyles.Add(keyColumn);
            style.GridColumnStyles.Add(valueColumn);
            dataGrid.TableStyles.Add(style);
            dataGrid.DataSource = table;
            this.Controls.Add(dataGrid);
            table.ColumnChanged += new DataColumnChangeEventHandler(Table_ColumnChanged);
        }

        public WebLayoutParameterPairCollection KeyValuePairs
        {
            get { return keyValuePairs; }
            set
            {
                // The old collection is unsubscribed before the new one is stored, so its later
                // changes no longer rebuild this grid. A null collection leaves an empty table.
                if (keyValuePairs != null)
                    keyValuePairs.CollectionChanged -= new ModelObjectCollectionChangeEventHandler(Pairs_CollectionChanged);
                keyValuePairs = value;
                if (keyValuePairs != null)
                    keyValuePairs.CollectionChanged += new ModelObjectCollectionChangeEventHandler(Pairs_CollectionChanged);
                FillTable();
            }
        }

        public WebLayoutParameterPair GetPair(int index)
        {
            // Returns null when no collection is set, which Table_ColumnChanged treats as no pair.
            return keyValuePairs != null ? keyValuePairs.GetPair(index) : null;
        }

        private void Pairs_CollectionChanged(object sender, ModelObjectCollectionChangeEventArgs e)
        {
            FillTable();
        }

        /// <summary>
        /// True only while FillTable rebuilds the table, so any column change raised then is not
        /// sent back to the model.
        /// </summary>
        private bool filling;

        private void FillTable()
        {
            filling = true;
            // The whole table is rebuilt in collection order, which is what lets a row's position
            // stand for the pair's index.
            table.Rows.Clear();
            if (keyValuePairs != null)
            {
                foreach (WebLayoutParameterPair pair in keyValuePairs)
                    table.Rows.Add(pair.Key, pair.Value);
            }
            filling = false;
        }

        /// <summary>
        /// A value typed in the grid is handed to the pair of its row through the command handler.
        /// </summary>
        private void Table_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Only value edits are sent on. A change in the key column stops here.
            if (filling || e.Column.ColumnName != WebLayoutParameterPair.PROP_VALUE)
                return;
            // Rows follow the collection order, so the third row, at position 2, maps to
            // GetPair(2). The proposed value is passed on with "as string", so a non-string value
            // becomes null.
            WebLayoutParameterPair pair = GetPair(table.Rows.IndexOf(e.Row));
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            if (pair != null && handler != null)
            {
                handler.AddCommand(new SetPropertyCommand(pair, WebLayoutParameterPair.PROP_VALUE, e.ProposedValue as string,
                    LocalizedStrings.GetString("WebLayoutParameterPair.ValueChange")));
            }
        }
    }
}
