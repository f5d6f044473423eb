/*
 * Edits a collection of search result columns in a DataGrid bound to a private DataTable with a
 * title column and a property column. The table mirrors the collection and is rebuilt whenever the
 * collection changes or another collection is set. Edits in the property column go back to the
 * model as undoable SetPropertyCommands through the command handler. A separate list of property
 * names is held for choosing a column's property.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Grid of a search command's result columns: a title and the feature property it shows,
    /// chosen from the properties of the searched layer.
    /// </summary>
    [ToolboxItem(false)]
    public class WebLayoutResultColumnEditor : System.Windows.Forms.UserControl
    {
        private DataGrid dataGrid;
        private DataTable table;
        private WebLayoutResultColumnCollection resultColumns;
        private ArrayList properties = new ArrayList();
        /// <summary>
        /// True only while FillTable rebuilds the table, so column changes raised then are not sent
        /// to the model as edits.
        /// </summary>
        private bool filling;

        public WebLayoutResultColumnEditor()
        {
            table = new DataTable("Columns");
            // The column names are the result column's PROP_ names, which lets Table_ColumnChanged
            // pick out the property column by name.
            table.Columns.Add(WebLayoutResultColumn.PROP_NAME, typeof(string));
            table.Columns.Add(WebLayoutResultColumn.PROP_PROPERTY, typeof(string));

            dataGrid = new DataGrid();
            dataGrid.Dock = DockStyle.Fill;
            dataGrid.CaptionVisible = false;
            DataGridTableStyle style = new DataGridTableStyle();
            // The table style applies only because its MappingName matches the table name.
            style.MappingName = table.TableName;
            DataGridTextBoxColumn titleColumn = new WebLayoutTitleColumnStyle(this);
            titleColumn.MappingName = WebLayoutResultColumn.PROP_NAME;
            titleColumn.HeaderText = LocalizedStrings.GetString("WebLayoutResultColumnEditor.Title");
            DataGridTextBoxColumn propertyColumn = new DataGridTextBoxColumn();
            propertyColumn.MappingName = WebLayoutResultColumn.PROP_PROPERTY;
            propertyColumn.HeaderText = LocalizedStrings.GetString("WebLayoutResultColumnEditor.Property");
            style.GridColumnStyles.Add(titleColumn);
            style.GridColumnStyles.Add(propertyColumn);
            dataGrid.TableStyles.Add(style);
            dataGrid.DataSource = table;
            this.Controls.Add(dataGrid);
            table.ColumnChanged += new DataColumnChangeEventHandler(Table_ColumnChanged);
        }

        public WebLayoutResultColumnCollection ResultColumns
        {
            get { return resultColumns; }
            set
            {
                // The old collection is unsubscribed before the new one is stored, so only the
                // current collection refreshes the grid. A null collection leaves the table empty.
                if (resultColumns != null)
                    resultColumns.CollectionChanged -= new ModelObjectCollectionChangeEventHandler(Columns_CollectionChanged);
                resultColumns = value;
                if (resultColumns != null)
                    resultColumns.CollectionChanged += new ModelObjectCollectionChangeEventHandler(Columns_CollectionChanged);
                FillTable();
            }
        }

        /// <summary>
        /// Names of the searched layer's properties, offered for the property column.
        /// </summary>
        public ArrayList Properties
        {
            get { return properties; }
            // Null is replaced with an empty list, so readers of Properties never get null.
            set { properties = value ?? new ArrayList(); }
        }

        public WebLayoutResultColumn GetResultColumn(int index)
        {
            // Returns null when no collection is set, and the edit handler then does nothing.
            return resultColumns != null ? resultColumns.GetResultColumn(index) : null;
        }

        private void Columns_CollectionChanged(object sender, ModelObjectCollectionChangeEventArgs e)
        {
            FillTable();
        }

        private void FillTable()
        {
            filling = true;
            // Rows are added in collection order, so a row's position in the table is the same as
            // the column's index in the collection.
            table.Rows.Clear();
            if (resultColumns != null)
            {
                foreach (WebLayoutResultColumn column in resultColumns)
                    table.Rows.Add(column.Name, column.Property);
            }
            filling = false;
        }

        /// <summary>
        /// A property typed in the grid is handed to the column of its row through the command
        /// handler.
        /// </summary>
        private void Table_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Only property edits are sent to the model. A change in the title column returns
            // here.
            if (filling || e.Column.ColumnName != WebLayoutResultColumn.PROP_PROPERTY)
                return;
            // A value that is not a string, such as DBNull, becomes null.
            string property = e.ProposedValue as string;
            // Rows follow collection order, so the second row, at position 1, edits
            // GetResultColumn(1).
            WebLayoutResultColumn column = GetResultColumn(table.Rows.IndexOf(e.Row));
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            if (column != null && handler != null)
            {
                handler.AddCommand(new SetPropertyCommand(column, WebLayoutResultColumn.PROP_PROPERTY, property,
                    LocalizedStrings.GetString("WebLayoutResultColumn.PropertyChange")));
            }
        }
    }
}
