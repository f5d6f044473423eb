/*
 * Lists a collection of result columns in a two-column grid, one row per column in collection
 * order, and sends title or property edits back as commands. Assigning ResultColumns moves the
 * collection-change subscription to the new collection and rebuilds the rows, and every later
 * change of that collection rebuilds them again. A cell edit is matched to its result column by
 * row index and handed to the command handler found for this control, while the filling flag keeps
 * the rebuild itself from issuing commands.
 */
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// Grid of a search widget's result columns (the application definition's counterpart of
    /// WebLayoutResultColumnEditor): a title and the feature property it shows, chosen from the
    /// properties of the searched layer. Edits reach the columns through undoable commands.
    /// </summary>
    [ToolboxItem(false)]
    public class ApplicationDefinitionResultColumnEditor : UserControl
    {
        private DataGrid dataGrid;
        private DataTable table;
        private ApplicationDefinitionResultColumnCollection resultColumns;
        private ArrayList properties = new ArrayList();
        private bool filling;

        public ApplicationDefinitionResultColumnEditor()
        {
            table = new DataTable("Columns");
            // The table columns are named with the result column's property names, so
            // Table_ColumnChanged can pass a column's name straight to SetPropertyCommand.
            table.Columns.Add(ApplicationDefinitionResultColumn.PROP_NAME, typeof(string));
            table.Columns.Add(ApplicationDefinitionResultColumn.PROP_PROPERTY, typeof(string));
            // With adding and deleting switched off in the view, rows come only from FillTable,
            // which keeps each row index equal to the index of its result column.
            table.DefaultView.AllowNew = false;
            table.DefaultView.AllowDelete = false;

            dataGrid = new DataGrid();
            dataGrid.Dock = DockStyle.Fill;
            dataGrid.CaptionVisible = false;
            DataGridTableStyle style = new DataGridTableStyle();
            // The style applies to the grid only because its mapping name matches the table's
            // name.
            style.MappingName = table.TableName;
            DataGridTextBoxColumn titleColumn = new DataGridTextBoxColumn();
            titleColumn.MappingName = ApplicationDefinitionResultColumn.PROP_NAME;
            titleColumn.HeaderText = LocalizedStrings.GetString("ApplicationDefinitionResultColumnEditor.Title");
            DataGridTextBoxColumn propertyColumn = new DataGridTextBoxColumn();
            propertyColumn.MappingName = ApplicationDefinitionResultColumn.PROP_PROPERTY;
            propertyColumn.HeaderText = LocalizedStrings.GetString("ApplicationDefinitionResultColumnEditor.Property");
            style.GridColumnStyles.Add(titleColumn);
            style.GridColumnStyles.Add(propertyColumn);
            dataGrid.TableStyles.Add(style);
            dataGrid.DataSource = table.DefaultView;
            Controls.Add(dataGrid);
            table.ColumnChanged += new DataColumnChangeEventHandler(Table_ColumnChanged);
        }

        [Browsable(false)]
        [DefaultValue(null)]
        public ApplicationDefinitionResultColumnCollection ResultColumns
        {
            get { return resultColumns; }
            set
            {
                // The old collection is unhooked first so that a replaced collection no longer
                // rebuilds this grid.
                if (resultColumns != null)
                    resultColumns.CollectionChanged -= new ApplicationDefinitionObjectCollectionChangeEventHandler(Columns_CollectionChanged);
                resultColumns = value;
                if (resultColumns != null)
                    resultColumns.CollectionChanged += new ApplicationDefinitionObjectCollectionChangeEventHandler(Columns_CollectionChanged);
                FillTable();
            }
        }

        /// <summary>Names of the searched layer's properties, offered for the property column.</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public ArrayList Properties
        {
            get { return properties; }
            // Null becomes an empty list, so the getter never returns null.
            set { properties = value ?? new ArrayList(); }
        }

        /// <summary>The result column shown in a grid row, or null for a row with none.</summary>
        public ApplicationDefinitionResultColumn GetResultColumn(int rowNum)
        {
            return resultColumns == null ? null : resultColumns.GetResultColumn(rowNum);
        }

        private void Columns_CollectionChanged(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e)
        {
            FillTable();
        }

        private void FillTable()
        {
            // While filling is true, Table_ColumnChanged ignores changes, so rewriting the rows
            // issues no commands.
            filling = true;
            table.Rows.Clear();
            if (resultColumns != null)
            {
                foreach (ApplicationDefinitionResultColumn column in resultColumns)
                    table.Rows.Add(column.Name, column.Property);
            }
            filling = false;
        }

        /// <summary>A title or property typed in the grid is set on the column of its row through the command handler.</summary>
        private void Table_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (filling || resultColumns == null)
                return;
            // Row order matches collection order: an edit in the third row gives index 2 and the
            // result column at position 2.
            ApplicationDefinitionResultColumn column = resultColumns.GetResultColumn(table.Rows.IndexOf(e.Row));
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            // With no result column at that index or no command handler, the edit stays in the
            // table only.
            if (column != null && handler != null)
            {
                bool isName = e.Column.ColumnName == ApplicationDefinitionResultColumn.PROP_NAME;
                // A proposed value that is not a string, such as DBNull, becomes null; any column
                // other than the title counts as a property change for the description.
                handler.AddCommand(new SetPropertyCommand(column, e.Column.ColumnName, e.ProposedValue as string,
                    LocalizedStrings.GetString(isName ? "ApplicationDefinition.ResultColumnNameChange" : "ApplicationDefinition.ResultColumnPropertyChange")));
            }
        }
    }
}
