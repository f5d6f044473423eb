using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Writes dialog definitions read by <see cref="DialogExport"/> into a document as new
    /// definitions: every row gets a new id, and the dialog ids, dialog bar ids and script ids
    /// that point from one row to another are carried over to the new ones. A dialog whose name
    /// and layout the document already has is left alone, or replaced under its id when the
    /// overwrite flag of its kind is set: a dialog with an id below 10000 is a global one, from
    /// 10000 on a customer one (the id ranges of <see cref="Connection.UseIDGreaterThan10000"/>).
    /// </summary>
    public class DialogImport
    {
        private const long CustomerIdStart = 10000;
        private const string ControlTable = "TB_GN_CONTROL";
        private const string ScriptIdColumn = "SCRIPT_ID";

        private readonly TBConnection mConnection;
        private readonly Dictionary<string, DBTable> mKeyTables = new Dictionary<string, DBTable>(StringComparer.OrdinalIgnoreCase);

        public DialogImport(TBConnection connection)
        {
            mConnection = connection;
        }

        /// <summary>
        /// Imports the dialogs of <paramref name="dialogIds"/> (all of the data set's dialogs when
        /// null) with their rows; then the document's dialog list is read anew.
        /// </summary>
        public void ImportDialog(Document document, DataSet dataSet, List<long> dialogIds, bool bOverwriteGlobalDialog, bool bOverwriteCustomerDialog)
        {
            DataTable dialogRows = dataSet == null ? null : dataSet.Tables[DialogExport.DialogTable];
            ITable dialogTable;
            if (dialogRows == null || !mConnection.GetSchemaInfo().TryGetTable(DialogExport.DialogTable, out dialogTable))
                return;

            Dictionary<long, long> barIds = ImportDialogBars(dataSet);
            Dictionary<long, long> newDialogIds = new Dictionary<long, long>();
            foreach (DataRow row in dialogRows.Rows)
            {
                long oldId = Convert.ToInt64(row["ID"]);
                if ((dialogIds != null && !dialogIds.Contains(oldId)) || newDialogIds.ContainsKey(oldId))
                    continue;
                string name = Convert.ToString(row["DIALOGNAME"]);
                string layoutName = row.IsNull("DIALOGLAYOUTNAME") ? "" : Convert.ToString(row["DIALOGLAYOUTNAME"]);

                long newId;
                Data.Doc.Forms.Dialog existing = FindDefinition(name, layoutName);
                if (existing != null)
                {
                    bool overwrite = existing.ID >= CustomerIdStart ? bOverwriteCustomerDialog : bOverwriteGlobalDialog;
                    if (!overwrite)
                        continue;
                    // The replacement keeps the id, so the group assignments of the dialog stay.
                    newId = existing.ID;
                    document.Dialogs.Unload(name);
                    DeleteDefinition(newId);
                }
                else
                {
                    newId = mConnection.GetNextID(DialogExport.DialogTable, "ID",
                        oldId >= CustomerIdStart ? Connection.UseIDGreaterThan10000.True : Connection.UseIDGreaterThan10000.False);
                }

                var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "ID", newId } };
                long newBarId;
                if (dialogRows.Columns.Contains("TOOLBAR_ID") && !row.IsNull("TOOLBAR_ID") && barIds.TryGetValue(Convert.ToInt64(row["TOOLBAR_ID"]), out newBarId))
                    values["TOOLBAR_ID"] = newBarId;
                Insert(dialogTable, row, values);
                newDialogIds.Add(oldId, newId);
            }

            // A formula's script id names its code rows, so each copy gets a script id of its own.
            Dictionary<string, string> scriptIds = new Dictionary<string, string>();
            foreach (string[] dialogTableColumn in DialogExport.DialogTables)
            {
                DataTable rows = dataSet.Tables[dialogTableColumn[0]];
                ITable table;
                if (rows == null || !mConnection.GetSchemaInfo().TryGetTable(dialogTableColumn[0], out table))
                    continue;
                string dialogIdColumn = dialogTableColumn[1];
                foreach (DataRow row in rows.Rows)
                {
                    long newDialogId;
                    if (row.IsNull(dialogIdColumn) || !newDialogIds.TryGetValue(Convert.ToInt64(row[dialogIdColumn]), out newDialogId))
                        continue;
                    var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                    {
                        { dialogIdColumn, newDialogId },
                        { "ID", NextId(dialogTableColumn[0]) },
                    };
                    if (rows.Columns.Contains(ScriptIdColumn) && !row.IsNull(ScriptIdColumn) && Convert.ToString(row[ScriptIdColumn]) != "")
                    {
                        string oldScriptId = Convert.ToString(row[ScriptIdColumn]);
                        string newScriptId;
                        if (!scriptIds.TryGetValue(oldScriptId, out newScriptId))
                        {
                            newScriptId = Guid.NewGuid().ToString();
                            scriptIds.Add(oldScriptId, newScriptId);
                        }
                        values[ScriptIdColumn] = newScriptId;
                    }
                    Insert(table, row, values);
                }
            }

            mConnection.DialogList.Reset();
        }

        /// <summary>
        /// Maps the data set's dialog bars to the document's bars of the same name; a bar the
        /// document lacks is added.
        /// </summary>
        private Dictionary<long, long> ImportDialogBars(DataSet dataSet)
        {
            Dictionary<long, long> barIds = new Dictionary<long, long>();
            DataTable barRows = dataSet.Tables[DialogExport.DialogBarTable];
            ITable barTable;
            if (barRows == null || !mConnection.GetSchemaInfo().TryGetTable(DialogExport.DialogBarTable, out barTable))
                return barIds;
            foreach (DataRow row in barRows.Rows)
            {
                long oldId = Convert.ToInt64(row["ID"]);
                if (barIds.ContainsKey(oldId))
                    continue;
                object found;
                using (Command command = new Command("select ID from " + DialogExport.DialogBarTable + " where NAME=:name", mConnection))
                {
                    command.Parameters.Add(new DataParameter("name", DbDataType.String, Convert.ToString(row["NAME"]), ParameterDirection.Input));
                    found = command.ExecuteScalar();
                }
                long newId;
                if (found != null && found != DBNull.Value)
                {
                    newId = Convert.ToInt64(found);
                }
                else
                {
                    newId = Convert.ToInt64(NextId(DialogExport.DialogBarTable));
                    Insert(barTable, row, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "ID", newId } });
                }
                barIds.Add(oldId, newId);
            }
            return barIds;
        }

        /// <summary>The document's definition of that name and layout (null and "" are one layout), as Dialogs.GetId finds it.</summary>
        private Data.Doc.Forms.Dialog FindDefinition(string name, string layoutName)
        {
            Data.Doc.Forms.Dialog found = null;
            foreach (Data.Doc.Forms.Dialog definition in mConnection.DialogList[name])
            {
                if (string.Equals(definition.DialogLayoutName ?? "", layoutName))
                    found = definition;
            }
            return found;
        }

        /// <summary>Deletes a stored dialog with the rows of its tables.</summary>
        private void DeleteDefinition(long dialogId)
        {
            foreach (string[] dialogTableColumn in DialogExport.DialogTables)
            {
                Delete(dialogTableColumn[0], dialogTableColumn[1], dialogId);
            }
            Delete(DialogExport.DialogTable, "ID", dialogId);
        }

        private void Delete(string tableName, string columnName, long value)
        {
            ITable table;
            if (!mConnection.GetSchemaInfo().TryGetTable(tableName, out table))
                return;
            using (Command command = new Command("delete from " + tableName + " where " + columnName + "=:value", mConnection))
            {
                command.Parameters.Add(new DataParameter("value", DbDataType.Int64, value, ParameterDirection.Input));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A new key as the document's lists take them: controls from their sequence, other rows
        /// from their table.
        /// </summary>
        private object NextId(string tableName)
        {
            if (string.Equals(tableName, ControlTable, StringComparison.OrdinalIgnoreCase))
                return mConnection.GetNextID(ControlList.TB_GN_CONTROL_SEQUENCE_NAME);
            DBTable table;
            if (!mKeyTables.TryGetValue(tableName, out table))
            {
                table = new DBTable(mConnection, tableName);
                mKeyTables.Add(tableName, table);
            }
            return table.GetNextKey();
        }

        /// <summary>
        /// Inserts the row's values for the columns the table has, with <paramref name="values"/>
        /// in place of the row's own.
        /// </summary>
        private static void Insert(ITable table, DataRow row, Dictionary<string, object> values)
        {
            List<IAttribute> attributes = new List<IAttribute>();
            List<object> data = new List<object>();
            foreach (DataColumn column in row.Table.Columns)
            {
                IAttribute attribute;
                if (!table.TryGetAttribute(column.ColumnName, out attribute))
                    continue;
                object value;
                if (!values.TryGetValue(column.ColumnName, out value))
                    value = row.IsNull(column) ? null : row[column];
                attributes.Add(attribute);
                data.Add(value);
            }
            table.Insert(attributes.ToArray(), data.ToArray());
        }
    }
}
