/*
 * Rewrites stored text in configuration tables so that the namespace prefix "Topobase." becomes
 * "Autodesk.Map.IM.". Each public method names a group of tables and text columns, on a document
 * connection (TBConnection) or a system connection (SysConnection), and hands each table to
 * UpdateTablesDirectly. That method reads the listed columns plus the ID of every row, replaces
 * the prefix in the spellings selected by a CaseSensitivity mask, and updates only the changed
 * columns of each changed row, keyed by ID. Each table is processed in its own transaction.
 */
namespace Autodesk.Map.IM.DataModel
{
    using System;
    using System.Collections.Generic;

    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Data.DAL.Schema;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Data.Sys;

    using JetBrains.Annotations;

    internal class NamespaceRenamingHelper
    {
        /// <summary>
        /// The upper- and lower-case variants are derived at run time: ToUpper gives "TOPOBASE."
        /// and ToLower gives "topobase.".
        /// </summary>
        private const string oldNamespacePrefix = "Topobase.";

        /// <summary>
        /// Replaces the matching old prefix in the same case: "AUTODESK.MAP.IM." for upper case and
        /// "autodesk.map.im." for lower case.
        /// </summary>
        private const string newNamespacePrefix = "Autodesk.Map.IM.";

        /// <summary>
        /// Each bit selects one spelling of the old prefix to search for; the values are distinct
        /// powers of two, so All is 1 + 2 + 4 = 7, the same as OR-ing them.
        /// </summary>
        [Flags]
        private enum CaseSensitivity
        {
            MixedCase = 1 << 0,
            AllUpperCase = 1 << 1,
            AllLowerCase = 1 << 2,
            All = MixedCase + AllUpperCase + AllLowerCase
        }

        /// <summary>
        /// All four explorer tables are rewritten with the mixed-case and upper-case spellings,
        /// including the statement text in SELECT_STMT.
        /// </summary>
        public static void UpdateDocumentExplorerTables(TBConnection tbConnection)
        {
            UpdateTablesDirectly(
                tbConnection,
                "TB_EXPLORER_CAT_TYPE",
                "ID",
                new List<string> { "TYPE_NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                tbConnection,
                "TB_EXPLORER_NODE_TYPE",
                "ID",
                new List<string> { "NAME", "PARENT_NODE_TYPE_NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                tbConnection,
                "TB_EXPLORER_STMT",
                "ID",
                new List<string> { "SELECT_STMT" },
               CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                tbConnection,
                "TB_EXPLORER_STMT_TYPE",
                "ID",
                new List<string> { "TYPE_NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);
        }

        /// <summary>
        /// Rewrites the assembly and class namespace columns of both the control and its plug-in
        /// entry in one pass over each row.
        /// </summary>
        public static void UpdateDocumentGenericControlTables(Data.TBConnection tbConnection)
        {
            UpdateTablesDirectly(
                tbConnection,
                "TB_GN_CONTROL",
                "ID",
                new List<string> { "ASSEMBLYNAME", "CLASSNAMESPACE", "PLUGINASSEMBLYNAME", "PLUGINCLASSNAMESPACE" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);
        }

        public static void UpdateDocumentGenericDocumentBarTables(Data.TBConnection tbConnection)
        {
            UpdateTablesDirectly(
                tbConnection,
                "TB_GN_DOCUMENT_BAR",
                "ID",
                new List<string> { "NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                tbConnection,
                "TB_GN_DOCUMENT_BAR_FILTER",
                "ID",
                new List<string> { "NAME" },
               CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                tbConnection,
                "TB_GN_DOCUMENT_BAR_ITEM",
                "ID",
                new List<string> { "NAME", "PARENT_NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);
        }

        public static void UpdateDocumentWorkflowTables(Data.TBConnection tbConnection)
        {
            UpdateTablesDirectly(
                tbConnection,
                "TB_WORKFLOW",
                "ID",
                new List<string> { "SCRIPTCODE" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);
        }

        public static void UpdateDocumentReportTables(Data.TBConnection tbConnection)
        {
            UpdateTablesDirectly(
                tbConnection,
                "TB_RPT_FUNCTION",
                "ID",
                new List<string> { "CODE" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                tbConnection,
                "TB_RPT_FUNCTION_CODE",
                "ID",
                new List<string> { "CODE" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                tbConnection,
                "TB_RPT_PLUGIN",
                "ID",
                new List<string> { "ASSEMBLYNAME", "CLASSNAME", "NAMESPACE" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                tbConnection,
                "TB_RPT_REPORT",
                "ID",
                new List<string> { "MODULNAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);
        }

        /// <summary>
        /// This is the only caller that passes All, so lowercase "topobase." in ASSEMBLY and
        /// CLASSNAME is also converted.
        /// </summary>
        public static void UpdateDocumentRuleDefTables(Data.TBConnection tbConnection)
        {
            UpdateTablesDirectly(
                tbConnection,
                "TB_RULE_DEF",
                "ID",
                new List<string> { "ASSEMBLY", "CLASSNAME" },
                CaseSensitivity.All);
        }

        /// <summary>
        /// The same table name is rewritten on the system connection by
        /// UpdateSystemFormLocationTables; each connection has its own copy.
        /// </summary>
        public static void UpdateDocumentFormLocationTables(Data.TBConnection tbConnection)
        {
            UpdateTablesDirectly(
                tbConnection,
                "TB_FORM_LOCATION",
                "ID",
                new List<string> { "NAME" },
               CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);
        }

        public static void UpdateDocumentDialogTables(Data.TBConnection tbConnection)
        {
            UpdateTablesDirectly(
                tbConnection,
                "TB_GN_DIALOG_BAR_ITEM",
                "ID",
                new List<string> { "NAME", "PARENT_NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);
        }

        public static void UpdateDocumentFlyinTables(Data.TBConnection tbConnection)
        {
            UpdateTablesDirectly(
                tbConnection,
                "TB_GN_FLYIN",
                "ID",
                new List<string> { "NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                tbConnection,
                "TB_GN_FLYIN_FILTER",
                "ID",
                new List<string> { "NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                tbConnection,
                "TB_GN_FLYIN_USER",
                "ID",
                new List<string> { "NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);
        }

        public static void UpdateDocumentMenuTables(Data.TBConnection tbConnection)
        {
            UpdateTablesDirectly(
                tbConnection,
                "TB_GN_MENU_FILTER",
                "ID",
                new List<string> { "NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                tbConnection,
                "TB_GN_MENU_ITEM",
                "ID",
                new List<string> { "NAME", "PARENT" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                tbConnection,
                "TB_GN_MENU_NODE_FILTER",
                "ID",
                new List<string> { "MENU_ITEM_NAME", "NODE_NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);
        }

        /// <summary>
        /// Mirrors UpdateDocumentFormLocationTables but runs against the system connection.
        /// </summary>
        public static void UpdateSystemFormLocationTables(SysConnection sysConnection)
        {
            UpdateTablesDirectly(
                sysConnection,
                "TB_FORM_LOCATION",
                "ID",
                new List<string> { "NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);
        }

        public static void UpdateSystemFlyinTables(SysConnection sysConnection)
        {
            UpdateTablesDirectly(
                sysConnection,
                "TB_GN_FLYIN",
                "ID",
                new List<string> { "NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                sysConnection,
                "TB_GN_FLYIN_FILTER",
                "ID",
                new List<string> { "NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                sysConnection,
                "TB_GN_FLYIN_USER",
                "ID",
                new List<string> { "NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);
        }

        public static void UpdateSystemMenuTables(SysConnection sysConnection)
        {
            UpdateTablesDirectly(
                sysConnection,
                "TB_GN_MENU_FILTER",
                "ID",
                new List<string> { "NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                sysConnection,
                "TB_GN_MENU_ITEM",
                "ID",
                new List<string> { "NAME", "PARENT" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);
        }

        public static void UpdateSystemGenericToolBarTables(SysConnection sysConnection)
        {
            UpdateTablesDirectly(
                sysConnection,
                "TB_GN_TOOLBAR",
                "ID",
                new List<string> { "NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                sysConnection,
                "TB_GN_TOOLBAR_FILTER",
                "ID",
                new List<string> { "NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);

            UpdateTablesDirectly(
                sysConnection,
                "TB_GN_TOOLBAR_ITEM",
                "ID",
                new List<string> { "NAME", "PARENT_NAME" },
                CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase);
        }

        /// <summary>
        /// The default mask equals what every caller except UpdateDocumentRuleDefTables passes
        /// explicitly.
        /// </summary>
        private static void UpdateTablesDirectly(
            Connection connection,
            [NotNull] string tableName,
            [NotNull] string keyColumnName,
            [NotNull] IList<string> columnNames,
            CaseSensitivity caseSensitivity = CaseSensitivity.MixedCase | CaseSensitivity.AllUpperCase)
        {
            var schemaInfo = connection.GetSchemaInfo();
            var table = schemaInfo.GetTable(tableName);
            // Attributes are resolved once per table, in the same order as columnNames, so index i
            // refers to the same column in columns, the query and each result row.
            var columns = new IAttribute[columnNames.Count];
            for (int i = 0; i < columnNames.Count; i++)
            {
                columns[i] = table.GetAttribute(columnNames[i]);
            }

            var idColumn = table.GetAttribute(keyColumnName);
            var sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);

            // Commit is reached only after every row has been processed; an exception thrown
            // earlier leaves the using block without committing.
            using (var transaction = connection.BeginTransaction())
            {
                // The query layout is the text columns at indexes 0 to n-1, read as string,
                // followed by the key column at index n with its own .NET type; for TB_GN_CONTROL,
                // n is 4 and the ID sits at row[4].
                var queryColumns = new KeyValuePair<IAttribute, Type>[columns.Length + 1];
                for (int i = 0; i < columns.Length; i++)
                {
                    queryColumns[i] = new KeyValuePair<IAttribute, Type>(columns[i], typeof(string));
                }

                queryColumns[columns.Length] = new KeyValuePair<IAttribute, Type>(idColumn, idColumn.DotNetType);

                foreach (object[] row in table.Select(queryColumns, null, null))
                {
                    var updateColumns = new List<IAttribute>();
                    var updateValues = new List<object>();
                    for (int i = 0; i < columnNames.Count; i++)
                    {
                        var oldValue = (string)row[i];
                        // Null or empty values have nothing to rewrite and are left untouched.
                        if (string.IsNullOrEmpty(oldValue))
                        {
                            continue;
                        }

                        // Each spelling check tests the original value but applies its Replace to
                        // the running result, so several spellings in one value are all converted.
                        // Trim runs only when a replacement happens; for example "
                        // Topobase.Forms.X " becomes "Autodesk.Map.IM.Forms.X", while a value
                        // without the prefix keeps its whitespace.
                        var newValue = oldValue;
                        var change = false;

                        // Contains is an ordinal, case-sensitive test, so this branch matches
                        // "Topobase." exactly and misses "TOPOBASE.", which the next branch
                        // handles.
                        if (caseSensitivity.HasFlag(CaseSensitivity.MixedCase) && oldValue.Contains(oldNamespacePrefix))
                        {
                            newValue = newValue.Trim().Replace(oldNamespacePrefix, newNamespacePrefix);
                            change = true;
                        }

                        // For example "TOPOBASE.FORMS.DLL" becomes "AUTODESK.MAP.IM.FORMS.DLL".
                        if (caseSensitivity.HasFlag(CaseSensitivity.AllUpperCase)
                            && oldValue.Contains(oldNamespacePrefix.ToUpper()))
                        {
                            newValue = newValue.Trim().Replace(oldNamespacePrefix.ToUpper(), newNamespacePrefix.ToUpper());
                            change = true;
                        }

                        if (caseSensitivity.HasFlag(CaseSensitivity.AllLowerCase)
                            && oldValue.Contains(oldNamespacePrefix.ToLower()))
                        {
                            newValue = newValue.Trim().Replace(oldNamespacePrefix.ToLower(), newNamespacePrefix.ToLower());
                            change = true;
                        }

                        // Only columns whose value actually contained a selected spelling are
                        // written, so other columns of the same row keep their stored values.
                        if (change)
                        {
                            updateColumns.Add(columns[i]);
                            updateValues.Add(newValue);
                        }
                    }

                    // Rows with no matching value cause no UPDATE statement.
                    if (updateColumns.Count == 0)
                    {
                        continue;
                    }

                    DataParameter dataParameter = null;
                    // The key value comes from the last slot of the row and is bound as a
                    // parameter named "id".
                    var wherecolumn = sqlBuilder.BuildSingleCondition(idColumn, row[columns.Length], "id", out dataParameter);

                    // updateColumns and updateValues were filled in step, so each value lines up
                    // with its column in the arrays.
                    table.Update(updateColumns.ToArray(), updateValues.ToArray(), wherecolumn, new[] { dataParameter });
                }

                transaction.Commit();
            }
        }
    }
}
