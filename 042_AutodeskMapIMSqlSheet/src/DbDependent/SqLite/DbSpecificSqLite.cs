using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.SqlSheet.DbDependent.SqlServer;
using Autodesk.Map.IM.SqlSheet.Properties;
using Attribute=Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.SqlSheet.DbDependent.SqLite
{
    class DbSpecificSqLite : DbSpecific
    {
        /// <summary>
        /// Used both to test whether stored SQL already spans lines and to collapse doubled breaks
        /// in GetDefinitionTable.
        /// </summary>
        private const string CrLf = "\r\n";

        public DbSpecificSqLite(SqlEngine sqlEngine)
            : base(sqlEngine)
        {
            // Each SupportedType added here marks a feature the shared sheet code may enable for
            // this connection.
            Supported.Add(SupportedType.Triggers);
            Supported.Add(SupportedType.Sequences);
            Supported.Add(SupportedType.Views);
            Supported.Add(SupportedType.Indexes);
            Supported.Add(SupportedType.ExplainPlan);
            Supported.Add(SupportedType.Fake);
            Supported.Add(SupportedType.Def);
        }


        public override string GetConnectionDisplayName()
        {
            // A drawing opened through CreateConnectionIdentifier takes precedence over the
            // extracted SQLite file name; GetTitleDisplayName applies the same rule.
            if (SqlEngine.OpenFileInfo != null)
            {
                return SqlEngine.OpenFileInfo.DrawingFile;
            }
            ConnectionIdentifier.SQLite identifier = (ConnectionIdentifier.SQLite)Connection.Identifier;
            return identifier.FileName;
        }

        public override string GetTitleDisplayName()
        {
            if (SqlEngine.OpenFileInfo != null)
            {
                return SqlEngine.OpenFileInfo.DrawingFile;
            }
            ConnectionIdentifier.SQLite identifier = (ConnectionIdentifier.SQLite)Connection.Identifier;
            return identifier.FileName;
        }

        public override string GetSessionId()
        {
            // Fixed value; no session query is made for SQLite.
            return "1";
        }

        public override string CreateConnectText(string databaseIdentifier)
        {
            // The connect text is the database identifier itself, a file path that
            // CreateConnectionIdentifier accepts back.
            return databaseIdentifier;
        }

        public override void TruncateTable(string tableName)
        {
            // delete from table is faster than truncate.
            ConnectionTools.Execute("DELETE FROM " + tableName);
        }

        public override ConnectionIdentifier CreateConnectionIdentifier(string connectText)
        {
            // A missing file fails before any identifier is built, so SqlEngine.OpenFileInfo is
            // left untouched.
            if (!System.IO.File.Exists(connectText))
            {
                throw new System.IO.FileNotFoundException(String.Format(Properties.Resources.ErrorFileNotExist, connectText));
            }
            ConnectionIdentifier.SQLite identifier = ConnectionIdentifier.Create<ConnectionIdentifier.SQLite>();

            // embedded drawing
            if (connectText.EndsWith(".dwt",StringComparison.InvariantCultureIgnoreCase) || connectText.EndsWith(".dwg", StringComparison.InvariantCultureIgnoreCase))
            {
                string message = string.Empty;
                // On failure the helper returns null and passes the reason out through message,
                // which becomes the exception text.
                EmbeddedFileInfo info = EmbeddedFileHelper.GetSqliteFileFromDrawing(connectText, out message);
                if (info == null)
                {
                    throw new SystemException(message);
                }
                identifier.FileName = info.SqliteFile;
                // Recording the drawing here makes the display names show it and makes Close save
                // the SQLite file back into it.
                SqlEngine.OpenFileInfo = new OpenFileInfo(connectText, info);
            }
                // sqlite
            else
            {
            identifier.FileName = connectText;
            }
            return identifier;
        }

        public override List<TextNameItem> GetTriggers()
        {
            List<TextNameItem> list = new List<TextNameItem>();

            RecordReader reader = new RecordReader(Connection);
            // The trigger name serves as both value and caption, and results come back in name
            // order.
            reader.Open("select name from SQLITE_MASTER where type='trigger' order by name");
            while (reader.Read())
            {
                list.Add(new TextNameItem(reader.StrValue("name"), reader.StrValue("name")));
            }
            reader.Close();
            return list;
        }

        public override List<string> GetTableTriggers(string tablename)
        {
            List<string> list = new List<string>();
            RecordReader reader = new RecordReader(Connection);
            // Case-insensitive match on the owning table: both sides are upper-cased, and a name
            // such as a'b becomes A''B in the literal.
            reader.Open("select name from SQLITE_MASTER where type='trigger' and upper(tbl_name)='" + tablename.ToUpper().Replace("'", "''") + "' order by name");
            while (reader.Read())
            {
                list.Add(reader.StrValue("name"));
            }
            reader.Close();
            return list;
        }

        public override List<TextNameItem> GetTablesAll(bool showRecordAmount)
        {
            // Every table in SQLITE_MASTER, with its name as both value and caption.
            return GetTextNameItems(Connection, "select NAME, NAME as cap from SQLITE_MASTER where TYPE='table' order by name");
        }

        public override List<TextNameItem> GetTablesFiltered(string filter)
        {
            // filter is used as a LIKE pattern against the upper-cased name; a null filter becomes
            // an empty pattern, which matches no named table.
            string sql = "select NAME, NAME as cap from SQLITE_MASTER where TYPE='table' and upper(name) like '" + (filter ?? string.Empty).Replace("'", "''") + "' order by name";
            return GetTextNameItems(Connection, sql);
        }

        public override List<TextNameItem> GetTablesWithoutTBTables(bool showRecordAmount)
        {
            // Drops tables whose name starts with TB in any case, such as TBFOO or tb_x.
            return GetTextNameItems(Connection, "select NAME, NAME as cap from SQLITE_MASTER where TYPE='table' and (upper(name) not like 'TB%') order by name");
        }

        public override void InitMenus(SqlSheetControl sqlSheetControl)
        {
            base.InitMenus(sqlSheetControl);
            // Applied after the base setup so the disabled state is the one that holds.
            sqlSheetControl.MenuItemExecuteExecuteSqlPlus.Enabled = false;
        }

        public override List<string> GetDictionaryTables()
        {
            List<string> list = new List<string>();

            // Entries written as (tablename) or (indexname) carry a placeholder argument rather
            // than a real object name.
            list.Add("SQLITE_MASTER");
            list.Add("SQLITE_TEMP_MASTER");
            list.Add("SQLITE_STAT1");
            list.Add("PRAGMA collation_list");
            list.Add("PRAGMA database_list");
            list.Add("PRAGMA foreign_key_list(tablename)");
            list.Add("PRAGMA index_info(indexname)");
            list.Add("PRAGMA index_list(tablename)");
            list.Add("PRAGMA table_info(tablename)");
            list.Add("PRAGMA schema_version");
            list.Add("PRAGMA user_version");
            list.Add("PRAGMA auto_vacuum");
            list.Add("PRAGMA cache_size");
            list.Add("PRAGMA count_changes");
            list.Add("PRAGMA default_cache_size");
            list.Add("PRAGMA empty_result_callbacks");
            list.Add("PRAGMA encoding");
            list.Add("PRAGMA full_column_names");
            list.Add("PRAGMA fullfsync");
            list.Add("PRAGMA journal_mode");
            list.Add("PRAGMA journal_size_limit");
            list.Add("PRAGMA legacy_file_format");
            list.Add("PRAGMA locking_mode");
            list.Add("PRAGMA page_size");
            list.Add("PRAGMA max_page_count");
            list.Add("PRAGMA read_uncommitted");
            list.Add("PRAGMA reverse_unordered_selects");
            list.Add("PRAGMA short_column_names");
            list.Add("PRAGMA synchronous");
            list.Add("PRAGMA temp_store");
            list.Add("PRAGMA temp_store_directory");
            list.Add("PRAGMA page_count");
            list.Add("PRAGMA freelist_count");

            return list;
        }

        public override string GetObjectDefinition(string objectName)
        {
            StringBuilder definition = new StringBuilder();

            string type = String.Empty;
            RecordReader reader = new RecordReader(Connection);
            // The first row matching the trimmed, upper-cased name supplies the object type and
            // its stored SQL; an unknown name leaves both empty, and the result is then an empty
            // string.
            reader.Open("select type, sql from SQLITE_MASTER where upper(name)='" + objectName.Trim().ToUpper().Replace("'", "''") + "'");
            if (reader.Read())
            {
                type = reader.StrValue("TYPE").ToUpper();
                definition.AppendLine(reader.StrValue("SQL"));
            }
            reader.Close();

            // For tables the stored SQL is discarded and rebuilt from the reformatted CREATE
            // TABLE, then index SQL, then trigger SQL, each followed by a line break.
            if (type == "TABLE")
            {
                definition = new StringBuilder();
                definition.AppendLine(GetDefinitionTable(objectName));
                definition.AppendLine(GetDefinitionTableIndexes(objectName));
                definition.AppendLine(GetDefinitionTableTriggers(objectName));
            }

            return definition.ToString();
        }

        /// <summary>
        /// Get definition of Table Indexes.
        /// </summary>
        private string GetDefinitionTableIndexes(string tableName)
        {
            StringBuilder definition = new StringBuilder();
            List<String> indexes = GetTableIndexes(tableName);
            foreach (String indexName in indexes)
            {
                if(indexName.StartsWith("sqlite_autoindex_",StringComparison.Ordinal))
                {
                    definition.Append("-- AUTOINDEX " + indexName + "(");
                    // first suppresses the comma before the first column name.
                    bool first = true;
                    RecordReader reader = new RecordReader(Connection);
                    reader.Open("PRAGMA index_info(" + indexName+")");
                    while (reader.Read())
                    {
                        if(!first)
                        {
                            definition.Append(",");
                        }                        
                        definition.Append(reader.StrValue("NAME"));
                        first = false;
                    }
                    reader.Close();
                    definition.AppendLine(");");
                }
                else
                {
                    // An ordinary index contributes its stored CREATE INDEX text, terminated here
                    // with a semicolon.
                    definition.Append(ConnectionTools.StrValue("select sql from SQLITE_MASTER where upper(name)='" + indexName.ToUpper().Replace("'", "''") + "'"));
                    definition.AppendLine(";");
                }
            }
            return definition.ToString();
        }

        /// <summary>
        /// Get definition of Table Triggers.
        /// </summary>
        private string GetDefinitionTableTriggers(string tableName)
        {
            StringBuilder definition = new StringBuilder();
            RecordReader reader = new RecordReader(Connection);
            // Trigger SQL is appended one statement per line, in trigger-name order.
            reader.Open("select sql from SQLITE_MASTER where type='trigger' and upper(tbl_name)='" + tableName.ToUpper().Replace("'", "''") + "' order by name");
            while (reader.Read())
            {
                definition.AppendLine(reader.StrValue("sql"));
            }
            reader.Close();
            return definition.ToString();
        }

        private string GetDefinitionTable(string tableName)
        {
            string definition = string.Empty;
            RecordReader reader = new RecordReader(Connection);
            reader.Open("select sql from SQLITE_MASTER where upper(name)='" + tableName.ToUpper().Replace("'", "''") + "'");
            if (reader.Read())
            {
                definition = reader.StrValue("sql");
                // Only single-line SQL is reformatted; text that already contains CRLF is kept
                // exactly as stored.
                if (!definition.Contains(CrLf))
                {
                    // Spruce up SQL (SQLite just returns it on a single line)
                    definition = definition.Replace(",", ",\r\n");
                    definition = definition.Replace(" (", "\r\n (\r\n");
                    definition = definition.Replace(" )", "\r\n )\r\n");
                    definition = definition.Replace("\r\n\r\n", CrLf);
                }
            }
            reader.Close();
            return definition;
        }

        public override string GetViewText(string viewName)
        {
            // Returns the stored SQL of whichever object has that trimmed name, compared without
            // regard to case.
            return ConnectionTools.StrValue("select sql from SQLITE_MASTER where upper(name)='" + viewName.Trim().ToUpper().Replace("'", "''") + "'");
        }

        public override List<string> GetFunctionNames()
        {
            // http://www.sqlite.org/lang_corefunc.html
            List<String> list = new List<string>();

            list.Clear();
            // Names offered as function suggestions; the last entry is a complete expression
            // rather than a bare name.
            list.Add("ABS");
            list.Add("IFNULL");
            list.Add("HEX");
            list.Add("LENGTH");
            list.Add("LIKE");
            list.Add("LOWER");
            list.Add("LTRIM");
            list.Add("MAX");
            list.Add("MIN");
            list.Add("QUOTE");
            list.Add("REPLACE");
            list.Add("ROUND");
            list.Add("RTRIM");
            list.Add("SOUNDEX");
            list.Add("SUBSTR");
            list.Add("TRIM");
            list.Add("TYPEOF");
            list.Add("UPPER");
            list.Add("DATETIME(current_timestamp, 'localtime')");
            return list;
        }

        /// <param name="value">The Sql to explain</param>
        public override void ExecuteExplainPlan(string value)
        {
            string sql = string.Empty;

            // The EXPLAIN QUERY PLAN prefix makes SQLite return the planner's steps as rows
            // instead of running the statement; the result then goes through
            // SqlEngine.ExecuteDirect.
            sql += "EXPLAIN QUERY PLAN " + value;
            SqlEngine.ExecuteDirect(sql);
        }

        public override void ExecuteFake(string parameter)
        {
            // The parameter is trimmed and upper-cased, so " user_tab_columns " is accepted; any
            // other value sends the not-supported message.
            parameter = parameter.Trim().ToUpper();
            if (parameter == "USER_TAB_COLUMNS")
            {
                FakeUserTabColumns();
                return;
            }
            SqlEngine.SendToOutput(Resources.ParameterNotSupported);
        }
        /// <summary>
        /// Fills USER_TAB_COLUMNS_FAKE with one row per column of each table that is neither a view
        /// nor a synonym. The table is created on first use and emptied before every refresh, so
        /// rows never accumulate across runs.
        /// </summary>
        private void FakeUserTabColumns()
        {
            if (!ConnectionTools.ObjectExists("USER_TAB_COLUMNS_FAKE"))
            {
                SqlEngine.SendToOutput(string.Format(Resources.CreateTableXY, "USER_TAB_COLUMNS_FAKE"));
                DBTable table = new DBTable(Connection, "USER_TAB_COLUMNS_FAKE");
                Attribute id = new Attribute(table, "ID", DataType.Number, 10);
                table.Attributes.AddSimple(id, true);
                table.Attributes.AddSimple(new Attribute(table, "TABLE_NAME", DataType.Varchar2, 1000));
                table.Attributes.AddSimple(new Attribute(table, "COLUMN_NAME", DataType.Varchar2, 1000));
                table.Attributes.AddSimple(new Attribute(table, "DATA_TYPE", DataType.Varchar2, 1000));
                table.Attributes.AddSimple(new Attribute(table, "DATA_LENGTH", DataType.Number, 10));
                table.Attributes.AddSimple(new Attribute(table, "DATA_PRECISION", DataType.Number, 10));
                table.Attributes.AddSimple(new Attribute(table, "DATA_SCALE", DataType.Number, 10));
                table.Attributes.AddSimple(new Attribute(table, "NULLABLE", DataType.Varchar2, 10));
                table.Attributes.AddSimple(new Attribute(table, "DATA_DEFAULT", DataType.Varchar2, 4000));
                table.Create();
            }
            // Clear table
            ConnectionTools.Execute("delete from USER_TAB_COLUMNS_FAKE");

            RecordWriter writer = new RecordWriter(Connection, "USER_TAB_COLUMNS_FAKE");

            // Needed to retrieve fresh information from DB
            Autodesk.Map.IM.Data.DAL.Extensions.ClearCachedSchemaInfo(Connection);

            var infoTable = Autodesk.Map.IM.Data.DAL.Extensions.GetSchemaInfo(Connection);
            foreach (Autodesk.Map.IM.Data.DAL.Schema.ITable table in infoTable.GetAllTables())
            {
                // & evaluates both flags, unlike &&, but gives the same result for these booleans.
                if (!table.IsSynonym & !table.IsView)
                {
                    foreach (Autodesk.Map.IM.Data.DAL.Schema.IAttribute attr in table.Attributes)
                    {
                        // Clear comes first on each row because DATA_LENGTH, DATA_PRECISION and
                        // DATA_SCALE are written only when they have a value.
                        writer.Clear();
                        writer.WriteNext("ID");
                        writer.Write("TABLE_NAME", table.Name);
                        writer.Write("COLUMN_NAME", attr.Name);
                        string type = attr.DataType;
                        // Only the text before the first parenthesis is kept, trimmed: VARCHAR(50)
                        // gives VARCHAR, and NUMERIC (10, 2) gives NUMERIC.
                        if (type.Contains("("))
                        {
                            type = type.Substring(0, type.IndexOf("(", StringComparison.Ordinal)).Trim();
                        }
                        writer.Write("DATA_TYPE", type);
                        if (attr.Size.HasValue)
                        {
                            writer.Write("DATA_LENGTH", attr.Size.Value);
                        }
                        if (attr.Precision.HasValue)
                        {
                            writer.Write("DATA_PRECISION", attr.Precision.Value);
                        }
                        if (attr.Scale.HasValue)
                        {
                            writer.Write("DATA_SCALE", attr.Scale.Value);
                        }
                        writer.Write("NULLABLE", attr.Nullable.ToString());
                        writer.Write("DATA_DEFAULT", attr.Default);
                        writer.Insert();
                    }
                }
            }
            SqlEngine.SendToOutput(String.Format(Resources.FakeUserTabColumnsUpdated) + "\r\n\r\n");
        }

        public override bool AutoCommit
        {
            // Reads the SQLite-specific option, which is separate from the SQL Server one.
            get { return SqlEngine.Options.AutoCommitSQLite; }
        }

        public override string GetGeometryString(RecordReader reader, int columnIndex)
        {
             // The cast to the tools RecordReader exposes GeometryValue; a null geometry yields an
             // empty string, whereas the SQL Server variant returns "null".
             Map.IM.Graphic.Geometry geometry = ((Map.IM.Data.Tools.RecordReader)reader).GeometryValue(columnIndex);

             if (geometry == null)
             {
                 return String.Empty;
             }

             // The dimensionality is guessed from the geometry itself, whereas the SQL Server
             // variant converts with XYZ.
             Map.IM.Graphic.AGFGeometryConverter.Dimensionality dim = Map.IM.Graphic.AGFGeometryConverter.GuessDimensionality(geometry);

              string result = Map.IM.Graphic.AGFGeometryConverter.ConvertToAgf((Map.IM.Graphic.Geometry)geometry, dim);
             return result;
        }

        public override void ExecuteDropSequence(string parameter)
        {
            // The name is upper-cased and trimmed; any error from the structure support is written
            // to output instead of being thrown.
            parameter = parameter.ToUpper();
            string sequenceName = parameter.Trim();
            try
            {
                Map.IM.Data.DAL.Structure.IStructureSupport instance = Map.IM.Data.DAL.Factory.GetInstance(Connection).CreateStructureSupport(Connection);
                instance.DropSequence(sequenceName);
            }
            catch (System.Exception exception)
            {
                SqlEngine.SendToOutput(exception.Message);
             }
        }

        public override void ExecuteCreateSequence(string parameter)
        {
            // Input has the form NAME [START WITH] n. Example: "seq_a start with 100" becomes
            // "SEQ_A  100"; the text before the first space gives SEQ_A, and Int64.Parse accepts
            // the remaining " 100" with its padding.
            parameter = parameter.ToUpper();
            parameter = parameter.Replace("START WITH", string.Empty);
            parameter = parameter.Trim();
            string sequenceName="";
            long firstValue = 1;
            try
            {
                int po = parameter.IndexOf(" ", StringComparison.Ordinal);
                if (po > 0)
                {
                    sequenceName = parameter.Substring(0, po);
                    parameter = parameter.Substring(po);
                    firstValue = Int64.Parse(parameter);
                }
                else
                {
                    // A bare name with no value starts the sequence at 1; a value that is not
                    // numeric throws FormatException, which is reported through the output.
                    sequenceName = parameter;
                }
                // The sequence is created through the DAL structure support for this connection
                // rather than through SQL text.
                Map.IM.Data.DAL.Structure.IStructureSupport instance = Map.IM.Data.DAL.Factory.GetInstance(Connection).CreateStructureSupport(Connection);
                instance.CreateSequence(sequenceName, firstValue);
            }
            catch (System.Exception exception)
            {
                SqlEngine.SendToOutput(exception.Message);
            }
        }

        public override bool Close(bool ignoreErrors)
        {
            // A plain SQLite file needs no work on close; only a file extracted from a drawing is
            // written back.
            if (SqlEngine.OpenFileInfo == null)
            {
                return true;
            }
            // With ignoreErrors set, the in-use check is skipped and the save is attempted anyway.
            if (EmbeddedFileHelper.IsFileInUse(SqlEngine.OpenFileInfo.DrawingFile) && (!ignoreErrors))
            {
                // The file is not saved in this case; any answer other than No returns true and
                // lets the close proceed.
                return (MessageBox.Show(string.Format(Resources.MsgTextCantSaveFile, SqlEngine.OpenFileInfo.DrawingFile), Resources.MsgTitleCantSaveFile, System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.No);
            }
            try
            {
                EmbeddedFileHelper.SaveSqliteFileToDrawing(SqlEngine.OpenFileInfo.DrawingFile, SqlEngine.OpenFileInfo.EmbeddedFileInfo);
            }
            catch (System.Exception exception)
            {
                // With ignoreErrors set, a failed save is swallowed and Close still returns true.
                if (!ignoreErrors)
                {
                    SqlEngine.SendToOutput(exception.Message);
                    return false;
                }
            }
            return true;
        }
    }
}
