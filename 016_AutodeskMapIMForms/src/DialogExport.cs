using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Reads the stored definitions of dialogs into a <see cref="DataSet"/>, one
    /// <see cref="DataTable"/> per database table, named after it: the TB_GN_DIALOG rows, the
    /// dialog bars they name (TB_GN_DIALOG_BAR, so an import can find the bar again by name) and
    /// the rows of every table that hangs off a dialog id (<see cref="DialogTables"/>). The detail
    /// dialogs of an exported dialog are exported with it, in the definition its detail form is
    /// built from (the master's layout, else the default one), so the ids exported may be more
    /// than were asked for.
    /// </summary>
    public class DialogExport
    {
        internal const string DialogTable = "TB_GN_DIALOG";
        internal const string DialogBarTable = "TB_GN_DIALOG_BAR";
        internal const string DetailTable = "TB_GN_DIALOG_DETAIL";
        internal const string DetailNameColumn = "DETAIL_DIALOG_NAME";

        /// <summary>
        /// The tables whose rows belong to one dialog, each with the column holding the dialog id.
        /// Group assignments (TB_GN_USERGROUP_DIALOG) are not part of a definition: a group picks
        /// one layout of a dialog name, and a copy of its assignment would make that pick
        /// ambiguous.
        /// </summary>
        internal static readonly string[][] DialogTables =
        {
            new[] { "TB_GN_CONTROL", "DIALOG_ID" },
            new[] { DetailTable, "MASTER_DIALOG_ID" },
            new[] { "TB_GN_DIALOG_FILTER", "DIALOG_ID" },
            new[] { "TB_GN_DIALOG_HIGHLIGHT", "DIALOG_ID" },
            new[] { "TB_GN_DIALOG_PROJECTION", "DIALOG_ID" },
            new[] { "TB_GN_DIALOG_SCRIPTCODE", "DIALOG_ID" },
            new[] { "TB_GN_DIALOG_USER", "DIALOG_ID" },
            new[] { "TB_GN_DIALOG_MACHINE_USER", "DIALOG_ID" },
            new[] { "TB_GN_REPORT", "DIALOG_ID" },
            new[] { "TB_GN_REPORT_FILTER", "DIALOG_ID" },
        };

        private readonly Document mDocument;
        private List<long> mExportedDialogIds = new List<long>();

        public DialogExport(Document document)
        {
            mDocument = document;
        }

        /// <summary>The ids of the dialogs the last export wrote: those asked for that exist, then their detail dialogs.</summary>
        public List<long> ExportedDialogIds => mExportedDialogIds;

        /// <summary>
        /// Adds the definitions of the given dialogs and of their detail dialogs to
        /// <paramref name="dataSet"/>, which is created when null.
        /// </summary>
        public void ExportDialog(List<long> dialogIds, ref DataSet dataSet)
        {
            if (dataSet == null)
                dataSet = new DataSet("Dialogs");
            mExportedDialogIds = new List<long>();
            List<long> pending = new List<long>(dialogIds ?? new List<long>());
            List<long> barIds = new List<long>();
            TBConnection connection = mDocument.Connection;

            // The list grows while it is walked: each exported dialog appends its detail dialogs.
            for (int i = 0; i < pending.Count; i++)
            {
                long dialogId = pending[i];
                if (mExportedDialogIds.Contains(dialogId))
                    continue;
                DataRow[] dialogRows = Load(connection, dataSet, DialogTable, "ID", dialogId);
                if (dialogRows.Length == 0)
                    continue;
                mExportedDialogIds.Add(dialogId);
                DataRow dialogRow = dialogRows[0];
                if (dialogRow.Table.Columns.Contains("TOOLBAR_ID") && !dialogRow.IsNull("TOOLBAR_ID"))
                {
                    long barId = Convert.ToInt64(dialogRow["TOOLBAR_ID"]);
                    if (!barIds.Contains(barId))
                    {
                        barIds.Add(barId);
                        Load(connection, dataSet, DialogBarTable, "ID", barId);
                    }
                }

                foreach (string[] table in DialogTables)
                {
                    DataRow[] rows = Load(connection, dataSet, table[0], table[1], dialogId);
                    if (table[0] != DetailTable)
                        continue;
                    string layoutName = dialogRow.IsNull("DIALOGLAYOUTNAME") ? "" : Convert.ToString(dialogRow["DIALOGLAYOUTNAME"]);
                    foreach (DataRow detail in rows)
                    {
                        if (detail.IsNull(DetailNameColumn))
                            continue;
                        long detailId = FindDefinitionId(connection, Convert.ToString(detail[DetailNameColumn]), layoutName);
                        if (detailId != 0 && !pending.Contains(detailId))
                            pending.Add(detailId);
                    }
                }
            }
        }

        /// <summary>
        /// The id of the definition a detail form of that name is built from: the one of the
        /// master's layout, else the one without a layout; 0 when there is none.
        /// </summary>
        private static long FindDefinitionId(TBConnection connection, string dialogName, string layoutName)
        {
            long defaultId = 0;
            foreach (Data.Doc.Forms.Dialog definition in connection.DialogList[dialogName])
            {
                if (string.Equals(definition.DialogLayoutName ?? "", layoutName, StringComparison.OrdinalIgnoreCase))
                    return definition.ID;
                if (defaultId == 0 && string.IsNullOrEmpty(definition.DialogLayoutName))
                    defaultId = definition.ID;
            }
            return defaultId;
        }

        /// <summary>
        /// Appends the rows of <paramref name="tableName"/> whose <paramref name="columnName"/> holds
        /// the value to the data set's table of that name, and returns them. A table the database
        /// lacks gives no rows.
        /// </summary>
        private static DataRow[] Load(TBConnection connection, DataSet dataSet, string tableName, string columnName, long value)
        {
            ITable schemaTable;
            if (!connection.GetSchemaInfo().TryGetTable(tableName, out schemaTable))
                return new DataRow[0];

            DataTable part = new DataTable(tableName);
            using (Command command = new Command("select * from " + tableName + " where " + columnName + "=:value", connection))
            {
                command.Parameters.Add(new DataParameter("value", DbDataType.Int64, value, ParameterDirection.Input));
                using (DataReader reader = command.ExecuteReader())
                {
                    part.Load(reader);
                }
            }

            DataTable target = dataSet.Tables[tableName];
            if (target == null)
            {
                // The rows are data to be edited and written elsewhere, not a view of the database.
                part.PrimaryKey = new DataColumn[0];
                foreach (DataColumn column in part.Columns)
                {
                    column.ReadOnly = false;
                    column.AutoIncrement = false;
                }
                dataSet.Tables.Add(part);
                DataRow[] all = new DataRow[part.Rows.Count];
                part.Rows.CopyTo(all, 0);
                return all;
            }

            DataRow[] added = new DataRow[part.Rows.Count];
            for (int i = 0; i < part.Rows.Count; i++)
            {
                added[i] = target.Rows.Add(part.Rows[i].ItemArray);
            }
            return added;
        }
    }
}
