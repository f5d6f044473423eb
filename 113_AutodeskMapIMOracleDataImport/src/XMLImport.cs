/*
 * Reads a TB2TB XML file into a DataSet and replaces the mapping rows of one configuration in the
 * target database. Before anything is written, it reads a NextValue for each mapping table's ID
 * column. It then shifts every imported ID, and every reference to one, by that table's value, so
 * the links between tables stay intact. The config row sets only the in-memory TRANSFORMGEOMETRIES
 * flag. After inserting, it checks that the named tables and columns exist in the source or target
 * connection. It deletes each mapping that fails, writes one log line for it, and detaches column
 * references to domains that no longer exist.
 */
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Autodesk.Map.IM.OracleDataImport
{
    class XMLImport
    {
        /// <summary>
        /// Only tables with these names are rewritten; any other table in the file is ignored.
        /// </summary>
        private static readonly string[] MappingTables =
        {
            "TB_MIG_MAPPING_TABLE",
            "TB_MIG_MAPPING_COLUMN",
            "TB_MIG_MAPPING_DOMAIN",
            "TB_MIG_MAPPING_DOMAIN_ENTRY",
            "TB_MIG_PRE_SQL",
            "TB_MIG_POST_SQL",
            "TB_MIG_PARAMETER"
        };

        /// <summary>
        /// After the rows are written, the result is false if verification deleted at least one
        /// entry and true if it deleted none.
        /// </summary>
        public bool Run(Connection sourceConnection, Connection targetConnection, string filename, string logFilename, ConfigItem configItem)
        {
            bool foundProblem = false;

            long configId = configItem.Id;

            ConnectionTools targetTools = new ConnectionTools(targetConnection);
            ConnectionTools sourceTools = new ConnectionTools(sourceConnection);

            // The log file is overwritten, not appended to, and is written as UTF-8.
            StreamWriter logWriter = new StreamWriter(logFilename, false, Encoding.UTF8);

            DataSet dataSet = new DataSet("TB2TB");
            try
            {
                dataSet.ReadXml(filename);
            }
            catch (XmlException ex)
            {
                MessageBox.Show(ex.Message);
                return true;
            }

            // All offsets are read before any table is deleted or filled. For example, a NextValue
            // of 50 and file IDs 1, 2 and 3 give inserted IDs 51, 52 and 53.
            long nextColumnId = targetTools.NextValue("TB_MIG_MAPPING_COLUMN", "ID");
            long nextDomainId = targetTools.NextValue("TB_MIG_MAPPING_DOMAIN", "ID");
            long nextDomainEntryId = targetTools.NextValue("TB_MIG_MAPPING_DOMAIN_ENTRY", "ID");
            long nextTableId = targetTools.NextValue("TB_MIG_MAPPING_TABLE", "ID");
            long nextPostId = targetTools.NextValue("TB_MIG_POST_SQL", "ID");
            long nextPreId = targetTools.NextValue("TB_MIG_PRE_SQL", "ID");
            long nextParameterId = targetTools.NextValue("TB_MIG_PARAMETER", "ID");

            // replace all rows from xml
            foreach (DataTable dataTable in dataSet.Tables)
            {
                switch (dataTable.TableName)
                {
                    case "VERSION":
                    case "FILEINFO":
                        continue;
                    case "TB_MIG_CONFIG":
                        foreach (DataRow importRow in dataTable.Rows)
                        {
                            // Only the first row is read. When the file has no TRANSFORMGEOMETRIES
                            // column, the config item keeps its value. XmlConvert.ToBoolean
                            // accepts "true", "false", "1" and "0".
                            if (!dataTable.Columns.Contains("TRANSFORMGEOMETRIES"))
                                break;
                            configItem.IsTransformGeometries = XmlConvert.ToBoolean(importRow["TRANSFORMGEOMETRIES"].ToString());
                            break;
                        }
                        continue;
                    default:
                        if (Array.IndexOf(MappingTables, dataTable.TableName) < 0)
                            continue;
                        break;
                }

                // Deleting this configuration's rows first makes each import replace earlier rows
                // rather than add to them.
                targetTools.Execute("delete from " + dataTable.TableName + " where config_id=" + configId.ToString());
                RecordWriter recordWriter = new RecordWriter(targetConnection, dataTable.TableName);
                long id;

                foreach (DataRow importRow in dataTable.Rows)
                {
                    recordWriter.Clear();
                    // The row's own values are written first; CONFIG_ID and the remapped ID
                    // columns are written after them.
                    recordWriter.Write(importRow);
                    recordWriter.Write("CONFIG_ID", configId);

                    switch (dataTable.TableName)
                    {
                        case "TB_MIG_MAPPING_TABLE":
                            id = long.Parse(importRow["ID"].ToString());
                            id += nextTableId;
                            recordWriter.Write("ID", id);
                            break;
                        case "TB_MIG_MAPPING_COLUMN":
                            id = long.Parse(importRow["ID"].ToString());
                            id += nextColumnId;
                            recordWriter.Write("ID", id);
                            if (dataTable.Columns.Contains("DOMAIN_MAPPING_ID"))
                            {
                                // An empty DOMAIN_MAPPING_ID becomes 0 and so maps to
                                // nextDomainId. The update after verification nulls the reference
                                // when no domain has that ID.
                                string domainmapping = importRow["DOMAIN_MAPPING_ID"]?.ToString() ?? "";
                                if (domainmapping.Length == 0)
                                    domainmapping = "0";
                                id = long.Parse(domainmapping);
                                id += nextDomainId;
                                recordWriter.Write("DOMAIN_MAPPING_ID", id);
                            }
                            // TABLE_ID gets the same offset as the table rows' IDs, so each column
                            // keeps pointing at its imported parent table.
                            id = long.Parse(importRow["TABLE_ID"].ToString());
                            id += nextTableId;
                            recordWriter.Write("TABLE_ID", id);
                            break;
                        case "TB_MIG_MAPPING_DOMAIN":
                            id = long.Parse(importRow["ID"].ToString());
                            id += nextDomainId;
                            recordWriter.Write("ID", id);
                            break;
                        case "TB_MIG_MAPPING_DOMAIN_ENTRY":
                            id = long.Parse(importRow["ID"].ToString());
                            id += nextDomainEntryId;
                            recordWriter.Write("ID", id);
                            // In domain entries, TABLE_ID refers to a domain row, so it takes the
                            // domain offset.
                            id = long.Parse(importRow["TABLE_ID"].ToString());
                            id += nextDomainId;
                            recordWriter.Write("TABLE_ID", id);
                            break;
                        case "TB_MIG_POST_SQL":
                            id = long.Parse(importRow["ID"].ToString());
                            id += nextPostId;
                            recordWriter.Write("ID", id);
                            break;
                        case "TB_MIG_PRE_SQL":
                            id = long.Parse(importRow["ID"].ToString());
                            id += nextPreId;
                            recordWriter.Write("ID", id);
                            break;
                        case "TB_MIG_PARAMETER":
                            id = long.Parse(importRow["ID"].ToString());
                            id += nextParameterId;
                            recordWriter.Write("ID", id);
                            break;
                    }

                    recordWriter.Insert();
                }
            }

            // COMPLETE_DEFINED is cleared for every table mapping of this configuration after the
            // import.
            targetTools.Execute("update TB_MIG_MAPPING_TABLE set COMPLETE_DEFINED=null where config_id=" + configId.ToString());

            // verify data..
            ArrayList deletes = new ArrayList();

            // tables
            RecordReader reader = new RecordReader(targetConnection);
            reader.Open("select ID, SOURCE_TABLE_NAME, TARGET_TABLE_NAME from TB_MIG_MAPPING_TABLE where config_id=" + configId.ToString());
            while (reader.Read())
            {
                // A table mapping passes only when the source table exists in the source
                // connection and the target table exists in the target connection; the value NULL
                // counts as existing.
                if (!(ObjectExists(sourceTools, reader.StrValue("SOURCE_TABLE_NAME"), "")
                    & ObjectExists(targetTools, reader.StrValue("TARGET_TABLE_NAME"), "")))
                {
                    logWriter.WriteLine(string.Format(Properties.Resources.InvalidEntryID, reader.StrValue("ID"),
                        reader.StrValue("SOURCE_TABLE_NAME"), reader.StrValue("TARGET_TABLE_NAME")));
                    // IDs are only collected while the reader is open; the deletes run after
                    // Close.
                    deletes.Add(reader.StrValue("ID"));
                }
            }
            reader.Close();
            foreach (string deleteEntryId in deletes)
            {
                foundProblem = true;
                // Removing a table mapping also removes all its column mappings.
                targetTools.Execute("delete from TB_MIG_MAPPING_TABLE where ID=" + deleteEntryId);
                targetTools.Execute("delete from TB_MIG_MAPPING_COLUMN where TABLE_ID=" + deleteEntryId);
            }
            deletes.Clear();

            // columns
            reader.Open("select c.ID, t.SOURCE_TABLE_NAME, t.TARGET_TABLE_NAME, " +
                " c.SOURCE_COLUMN_VALUE, c.TARGET_COLUMN_NAME " +
                " from TB_MIG_MAPPING_COLUMN c, TB_MIG_MAPPING_TABLE t " +
                " where c.TABLE_ID = t.id and t.config_id=" + configId.ToString());
            // The join on TABLE_ID limits the check to columns whose parent table mapping survived
            // the step above.
            while (reader.Read())
            {
                string targetColumnName = reader.StrValue("TARGET_COLUMN_NAME");
                // The target column is checked first; continue makes sure a failing entry is
                // logged and collected only once.
                if (!ObjectExists(targetTools, reader.StrValue("TARGET_TABLE_NAME"), targetColumnName))
                {
                    logWriter.WriteLine(string.Format(Properties.Resources.InvalidEntryColumnTarget, reader.StrValue("ID"),
                        reader.StrValue("TARGET_TABLE_NAME"), targetColumnName));
                    deletes.Add(reader.StrValue("ID"));
                    continue;
                }

                string sourceColumnValue = reader.StrValue("SOURCE_COLUMN_VALUE");
                // A source value containing any of these characters is not checked against the
                // source table, and neither is a value of NULL. For example, A+B passes as it is,
                // while a plain name must be a column of the source table.
                if (!ContainsChar(sourceColumnValue, "|()+,-/^") && !ObjectExists(sourceTools, reader.StrValue("SOURCE_TABLE_NAME"), sourceColumnValue))
                {
                    logWriter.WriteLine(string.Format(Properties.Resources.InvalidEntryColumn, reader.StrValue("ID"),
                        reader.StrValue("SOURCE_TABLE_NAME"), sourceColumnValue));
                    deletes.Add(reader.StrValue("ID"));
                }
            }
            reader.Close();
            foreach (string deleteEntryId in deletes)
            {
                foundProblem = true;
                targetTools.Execute("delete from TB_MIG_MAPPING_COLUMN where ID=" + deleteEntryId);
            }
            deletes.Clear();

            // domains + values
            reader = new RecordReader(targetConnection);
            reader.Open("select ID,SOURCE_TABLE_NAME,TARGET_TABLE_NAME from TB_MIG_MAPPING_DOMAIN where config_id=" + configId.ToString());
            while (reader.Read())
            {
                // Domain mappings are checked the same way as table mappings: both the source and
                // the target table must exist.
                if (!(ObjectExists(sourceTools, reader.StrValue("SOURCE_TABLE_NAME"), "")
                    & ObjectExists(targetTools, reader.StrValue("TARGET_TABLE_NAME"), "")))
                {
                    logWriter.WriteLine(string.Format(Properties.Resources.InvalidEntryID, reader.StrValue("ID"),
                        reader.StrValue("SOURCE_TABLE_NAME"), reader.StrValue("TARGET_TABLE_NAME")));
                    deletes.Add(reader.StrValue("ID"));
                }
            }
            reader.Close();
            foreach (string deleteEntryId in deletes)
            {
                foundProblem = true;
                targetTools.Execute("delete from TB_MIG_MAPPING_DOMAIN where ID=" + deleteEntryId);
                // Domain entries belong to a domain through TABLE_ID, so they are removed together
                // with it.
                targetTools.Execute("delete from TB_MIG_MAPPING_DOMAIN_ENTRY where TABLE_ID=" + deleteEntryId);
            }
            // This also nulls the column references that pointed at domains deleted just above.
            targetTools.Execute("update TB_MIG_MAPPING_COLUMN set DOMAIN_MAPPING_ID=null where DOMAIN_MAPPING_ID not in" +
                " (select ID from TB_MIG_MAPPING_DOMAIN) and config_id=" + configId.ToString());

            logWriter.Close();

            return !foundProblem;
        }

        /// <summary>
        /// Returns true as soon as any one character of chars occurs in text; an empty chars gives
        /// false.
        /// </summary>
        private bool ContainsChar(string text, string chars)
        {
            foreach (char c in chars)
            {
                if (text.Contains(c.ToString()))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// An empty column name means the check is for the table alone. The literal value NULL, for
        /// a table or a column, counts as existing without a database lookup.
        /// </summary>
        private bool ObjectExists(ConnectionTools tools, string table, string column)
        {
            if (column.Length > 0)
            {
                if (column == "NULL")
                    return true;
                return tools.ObjectExists(table, column);
            }
            if (table == "NULL")
                return true;
            return tools.ObjectExists(table);
        }
    }
}
