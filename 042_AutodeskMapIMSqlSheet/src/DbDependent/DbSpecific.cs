/*
 * Abstract base for the database-specific behaviour of the SQL sheet. It wraps a SqlEngine and
 * reads every connection through it, so after the engine switches connection the same instance
 * works on the new one. Subclasses add entries to the Supported list, and InitMenus reads that
 * list to enable the tool menu items. The virtual defaults build catalog listings (tables, views,
 * synonyms, indexes, columns) from the DAL schema info, most of them clearing the cached schema
 * first so they match the current database. They also build SQL command text such as drops, create
 * index and a distinct-values query. Operations with no generic form return an empty list, do
 * nothing or throw NotImplementedException until a subclass overrides them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.SqlSheet;
using DataType = Autodesk.Map.IM.Data.DataType;
using Extensions = Autodesk.Map.IM.Data.DAL.Extensions;


namespace Autodesk.Map.IM.SqlSheet.DbDependent
{
    public abstract class DbSpecific
    {
        /// <summary>
        /// Every connection property below reads from this engine, so none of them keep a
        /// connection of their own.
        /// </summary>
        private readonly SqlEngine _SqlEngine;
        /// <summary>
        /// Starts empty, so every IsSupported call returns false and InitMenus disables every tool
        /// item until a subclass adds entries.
        /// </summary>
        private List<SupportedType> _Supported = new List<SupportedType>();

        public DbSpecific(SqlEngine sqlEngine)
        {
            _SqlEngine = sqlEngine;
        }

        public SqlEngine SqlEngine
        {
            get
            {
                return _SqlEngine;
            }
        }

        /// <summary>
        /// Read on each access rather than stored, so a connection change in the engine shows here
        /// at once.
        /// </summary>
        public Connection Connection
        {
            get
            {
                return _SqlEngine.Connection;
            }
        }

        public Autodesk.Map.IM.Data.Tools.ConnectionTools ConnectionTools
        {
            get
            {
                return _SqlEngine.ConnectionTools;
            }
        }

        public Connection SysConnection
        {
            get
            {
                return _SqlEngine.SysConnection;
            }
        }

        /// <summary>
        /// Subclasses add their feature flags through this getter; the list instance itself is
        /// never replaced.
        /// </summary>
        protected List<SupportedType> Supported
        {
            get
            {
                return _Supported;
            }
        }

        public virtual void ShowSqlSpy(SqlEngine sqlEngine)
        {
            // Not supported
        }

        /// <summary>
        /// Linear Contains on the list; adding a flag twice has no effect on the result.
        /// </summary>
        public bool IsSupported(SupportedType supportedType)
        {
            return _Supported.Contains(supportedType);
        }

        /// <summary>
        /// Each concrete database class must supply these members; the base methods below only
        /// depend on Connection and the DAL schema.
        /// </summary>
        public abstract string GetConnectionDisplayName();
        public abstract string GetTitleDisplayName();
        public abstract string GetSessionId();
        public abstract string CreateConnectText(string databaseIdentifier);
        public abstract ConnectionIdentifier CreateConnectionIdentifier(string connectText);
        public abstract List<string> GetFunctionNames();
        public abstract string GetObjectDefinition(string objectName);
        public abstract string GetViewText(string viewName);
        public abstract bool AutoCommit { get; }
        public abstract void TruncateTable(string tableName);
        public abstract string GetGeometryString(RecordReader reader, int columnIndex);

        /// <summary>
        /// By default no system connection is accepted; a subclass must override this to allow one.
        /// </summary>
        public virtual bool IsSystemConnectionLegal(Connection systemConnection)
        {
            return false;
        }

        /// <summary>
        /// Each tool menu item is enabled only when its matching flag is in Supported. An override
        /// that calls this first can then set its own items.
        /// </summary>
        public virtual void InitMenus(SqlSheetControl sqlSheetControl)
        {
            sqlSheetControl.MenuItemToolsGatherTableStatistics.Enabled = IsSupported(SupportedType.GatherTableStats);
            sqlSheetControl.MenuItemToolsCreateUser.Enabled = IsSupported(SupportedType.CreateUser);
            sqlSheetControl.MenuItemToolsCreateTablespace.Enabled = IsSupported(SupportedType.CreateTablespace);
            sqlSheetControl.MenuItemToolsDumpExport.Enabled = IsSupported(SupportedType.ExportDump);
            sqlSheetControl.MenuItemToolsDumpImport.Enabled = IsSupported(SupportedType.ImportDump);
            sqlSheetControl.MenuItemToolsSqlErrorSpy.Enabled = IsSupported(SupportedType.SqlErrorSpy);
            sqlSheetControl.MenuItemToolsSqlSpy.Enabled = IsSupported(SupportedType.SqlSpy);
        }

        public virtual List<TextNameItem> GetTriggers()
        {
            throw new NotImplementedException();
        }

        public virtual List<TextNameItem> GetUsers()
        {
            return new List<TextNameItem>();
        }

        /// <summary>
        /// Returns base tables only, meaning neither synonyms nor views, as TextNameItems sorted by
        /// the item type's own ordering. The TB_, $ and filter variants below all start from this
        /// list.
        /// </summary>
        public virtual List<TextNameItem> GetTablesAll(bool showRecordAmount)
        {
            // Dropping the cached schema forces a fresh read, so tables created or dropped from
            // the sheet since the last call show up.
            Extensions.ClearCachedSchemaInfo(Connection);

            ISchemaInfo schemaInfo = Extensions.GetSchemaInfo(Connection);

            var res = new List<TextNameItem>();

            foreach (ITable table in schemaInfo.GetAllTables())
            {
                if (!table.IsSynonym & !table.IsView)
                {
                    res.Add(new TextNameItem(table.Name, table.Name));
                }
            }
            res.Sort();
            return res;
        }

        /// <summary>
        /// Returns exactly the list from GetTablesWithoutTBTables: base tables whose name does not
        /// start with TB_.
        /// </summary>
        public virtual List<TextNameItem> GetTablesWithData()
        {
            return GetTablesWithoutTBTables(false);
        }

        public virtual List<TextNameItem> GetTablesWithoutTBTables(bool showRecordAmount)
        {
            List<TextNameItem> r = new List<TextNameItem>();
            List<TextNameItem> a = GetTablesAll(true);
            foreach (TextNameItem textNameItem in a)
            {
                // The name is upper-cased before the ordinal check, so "tb_x" and "Tb_X" are
                // excluded as well; sort order from GetTablesAll is kept.
                if (!textNameItem.Name.ToUpper().StartsWith("TB_", StringComparison.Ordinal))
                {
                    r.Add(textNameItem);
                }
            }
            return r;
        }

        /// <summary>
        /// The complement of GetTablesWithoutTBTables. Together the two split the GetTablesAll
        /// result with no overlap.
        /// </summary>
        public virtual List<TextNameItem> GetTablesTBOnly(bool showRecordAmount)
        {
            List<TextNameItem> r = new List<TextNameItem>();
            List<TextNameItem> a = GetTablesAll(true);
            foreach (TextNameItem textNameItem in a)
            {
                if (textNameItem.Name.ToUpper().StartsWith("TB_", StringComparison.Ordinal))
                {
                    r.Add(textNameItem);
                }
            }
            return r;
        }

        public virtual List<TextNameItem> GetTablesDollarOnly(bool showRecordAmount)
        {
            List<TextNameItem> r = new List<TextNameItem>();
            List<TextNameItem> a = GetTablesAll(true);
            foreach (TextNameItem textNameItem in a)
            {
                // A plain substring test, e.g. "BIN$ABC" is kept and "ROAD" is not.
                if (textNameItem.Name.Contains("$"))
                {
                    r.Add(textNameItem);
                }
            }
            return r;
        }

        public virtual List<TextNameItem> GetTablesFiltered(string filter)
        {
            // Converts the SQL wildcard % to the * of the Visual Basic Like operator. The
            // underscore stays literal under Like, so "TB_%" becomes "TB_*" and matches only names
            // that begin with the three characters TB_. A null filter throws here.
            filter = filter.Replace("%", "*");
            List<TextNameItem> r = new List<TextNameItem>();
            List<TextNameItem> a = GetTablesAll(true);
            foreach (TextNameItem textNameItem in a)
            {
                // CompareMethod.Text makes the match case-insensitive, so "tb_*" also matches
                // "TB_ROAD".
                if (StringType.StrLike(textNameItem.Name, filter, CompareMethod.Text))
                {
                    r.Add(textNameItem);
                }
            }
            return r;
        }

        /// <summary>
        /// Sequence names come from the provider's structure support rather than the schema info,
        /// so no schema cache is cleared here.
        /// </summary>
        public virtual List<TextNameItem> GetSequences()
        {
            List<TextNameItem> r = new List<TextNameItem>();
            IStructureSupport structureSupport = Factory.GetInstance(Connection).CreateStructureSupport(Connection);

            foreach (string sequence in structureSupport.GetSequenceNames())
            {
                r.Add(new TextNameItem(sequence, sequence));
            }
            r.Sort();
            return r;
        }

        public virtual List<TextNameItem> GetUserspaces()
        {
            return new List<TextNameItem>();
        }

        /// <summary>
        /// Same scan as GetTablesAll, but keeps only synonyms.
        /// </summary>
        public virtual List<TextNameItem> GetSynonyms()
        {
            List<TextNameItem> r = new List<TextNameItem>();
            Extensions.ClearCachedSchemaInfo(Connection);

            ISchemaInfo schemaInfo = Extensions.GetSchemaInfo(Connection);

            foreach (ITable table in schemaInfo.GetAllTables())
            {
                if (table.IsSynonym)
                {
                    r.Add(new TextNameItem(table.Name, table.Name));
                }
            }
            r.Sort();
            return r;
        }

        /// <summary>
        /// Same scan as GetTablesAll, but keeps only views.
        /// </summary>
        public virtual List<TextNameItem> GetViews()
        {
            List<TextNameItem> r = new List<TextNameItem>();
            Extensions.ClearCachedSchemaInfo(Connection);

            ISchemaInfo schemaInfo = Extensions.GetSchemaInfo(Connection);

            foreach (ITable table in schemaInfo.GetAllTables())
            {
                if (table.IsView)
                {
                    r.Add(new TextNameItem(table.Name, table.Name));
                }
            }
            r.Sort();
            return r;
        }

        /// <summary>
        /// Collects the index names of every table in the schema, upper-cased and sorted with the
        /// default string comparer. An index name that appears on two tables is listed twice.
        /// </summary>
        public virtual List<string> GetIndexes()
        {
            List<string> r = new List<string>();
            Extensions.ClearCachedSchemaInfo(Connection);

            ISchemaInfo schemaInfo = Extensions.GetSchemaInfo(Connection);

            foreach (ITable table in schemaInfo.GetAllTables())
            {
                foreach (IIndex index in table.Indexes)
                {
                    r.Add(index.Name.ToUpper());
                }
            }
            r.Sort();

            return r;
        }

        public virtual List<string> GetDictionaryTables()
        {
            return new List<string>();
        }

        public virtual void GetTablespaces(TreeView treeView, ContextMenuStrip contextMenuTablespaceFile)
        {
            throw new NotImplementedException();
        }

        public virtual List<TextNameItem> GetSessions()
        {
            return new List<TextNameItem>();
        }

        public virtual List<string> GetTableTriggers(string tablename)
        {
            return new List<string>();
        }

        /// <summary>
        /// Lists the relations stored in tb_relations for one table. First come incoming links,
        /// where the table is the child, written "column &lt;- parent.column". Then come outgoing
        /// links, where it is the parent, written "column -&gt; child.column". The second value of
        /// each item has the form "column:table.column". Both sides of the name test are
        /// upper-cased, so the match ignores case.
        /// </summary>
        public virtual List<TextNameItem> GetTableRelations(string tablename)
        {
            List<TextNameItem> tnis = new List<TextNameItem>();
            StringBuilder sb = new StringBuilder();

            sb.Append("select CHILD_COLUMN_NAME, PARENT_TABLE_NAME, PARENT_COLUMN_NAME from tb_relations where upper(child_table_name)=upper('");
            Tools.AppendTableName(sb, Connection, tablename);
            sb.Append("')");

            using (var command = new Command(sb.ToString(), Connection))
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Example: child row (PARENT_ID, ROAD, FID) gives "PARENT_ID <- ROAD.FID"
                        // and "PARENT_ID:ROAD.FID".
                        tnis.Add(new TextNameItem(reader.GetString(0) + " <- " + reader.GetString(1) + "." + reader.GetString(2), reader.GetString(0) + ":" + reader.GetString(1) + "." + reader.GetString(2)));
                    }
                }
            }

            // A new builder is needed because the first one still holds the child query text.
            sb = new StringBuilder();
            sb.Append("select PARENT_COLUMN_NAME, CHILD_TABLE_NAME, CHILD_COLUMN_NAME from tb_relations where upper(parent_table_name)=upper('");
            Tools.AppendTableName(sb, Connection, tablename);
            sb.Append("')");
            using (var command = new Command(sb.ToString(), Connection))
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Example: parent row (FID, SEGMENT, ROAD_ID) gives "FID ->
                        // SEGMENT.ROAD_ID" and "FID:SEGMENT.ROAD_ID".
                        tnis.Add(new TextNameItem(reader.GetString(0) + " -> " + reader.GetString(1) + "." + reader.GetString(2), reader.GetString(0) + ":" + reader.GetString(1) + "." + reader.GetString(2)));
                    }
                }
            }

            return tnis;
        }

        /// <summary>
        /// Index names of one table, kept in their original case (unlike GetIndexes) and sorted. An
        /// unknown table leaves the out value null and returns an empty list.
        /// </summary>
        public virtual List<string> GetTableIndexes(string tablename)
        {
            List<string> r = new List<string>();
            Extensions.ClearCachedSchemaInfo(Connection);

            ISchemaInfo schemaInfo = Extensions.GetSchemaInfo(Connection);

            ITable table;
            schemaInfo.TryGetTable(tablename, out table);
            if (table != null)
            {
                foreach (IIndex index in table.Indexes)
                {
                    r.Add(index.Name);
                }
            }

            r.Sort();

            return r;
        }

        /// <summary>
        /// Builds the select statement for the grid. It lists the table's plain columns with FID
        /// first and leaves out Raw, Blob, Geometry and any data type the switch does not name. An
        /// unknown table gets "select * from" the table.
        /// </summary>
        public virtual string GetGridSql(string tableName)
        {
            Extensions.ClearCachedSchemaInfo(Connection);

            ISchemaInfo schemaInfo = Extensions.GetSchemaInfo(Connection);
            ITable table = null;

            if (schemaInfo.TryGetTable(tableName, out table))
            {
                string tablecols = "";
                bool fidFound = false;

                foreach (IAttribute attribute in table.Attributes)
                {
                    // The test is case-insensitive, and FID is held back so it can be placed
                    // first.
                    if (attribute.Name.ToUpper() != "FID")
                    {
                        // A data type not named in any case matches nothing and is left out, the
                        // same as the binary and geometry types.
                        switch (attribute.TopobaseDataType)
                        {
                            case DataType.Char:
                            case DataType.Date:
                            case DataType.Double:
                            case DataType.Number:
                            case DataType.Long:
                            case DataType.Float:
                            case DataType.Object:
                            case DataType.Varchar2:
                                // Column names are added as they are, without the SQL builder's
                                // quoting; only the table name goes through Tools.AppendTableName.
                                tablecols += "," + attribute.Name;
                                break;
                            case DataType.Raw:
                            case DataType.Blob:
                            case DataType.Geometry:
                                break;
                        }
                    }
                    else
                    {
                        fidFound = true;
                    }
                }

                if (fidFound)
                {
                    // Example: columns NAME (Varchar2), FID, GEOM (Geometry) give ",NAME", then
                    // "FID,NAME", then "select FID,NAME from" the table.
                    tablecols = "FID" + tablecols;
                }
                // Without FID the list still starts with a comma, e.g. ",NAME,TYPE" becomes
                // "NAME,TYPE".
                if (tablecols.StartsWith(",", StringComparison.Ordinal))
                {
                    tablecols = tablecols.Substring(1);
                }
                // Empty when every column was skipped, e.g. a table that has only geometry columns
                // and no FID. It falls back to select *, which brings those columns back.
                if (tablecols.Length == 0)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("select * from ");
                    Tools.AppendTableName(sb, Connection, tableName);
                    tablecols = sb.ToString();
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("select ");
                    sb.Append(tablecols);
                    sb.Append(" from ");
                    Tools.AppendTableName(sb, Connection, tableName);
                    tablecols = sb.ToString();
                }
                return tablecols;
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("select * from ");
                Tools.AppendTableName(sb, Connection, tableName);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Returns one (table, column) pair for each attribute of each base table, in schema order
        /// and unsorted.
        /// </summary>
        public virtual List<KeyValuePair<string, string>> GetTableColumns(string filter)
        {
            List<KeyValuePair<string, string>> res = new List<KeyValuePair<string, string>>();
            Extensions.ClearCachedSchemaInfo(Connection);

            ISchemaInfo schemaInfo = Extensions.GetSchemaInfo(Connection);

            foreach (ITable table in schemaInfo.GetAllTables())
            {
                if (!table.IsSynonym & !table.IsView)
                {
                    foreach (IAttribute attribute in table.Attributes)
                    {
                        res.Add(new KeyValuePair<string, string>(table.Name, attribute.Name));
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Sorted column names of one table; an unknown table returns an empty list.
        /// </summary>
        public virtual List<string> GetTableCols(string tableName)
        {
            List<string> r = new List<string>();
            Extensions.ClearCachedSchemaInfo(Connection);

            ISchemaInfo schemaInfo = Extensions.GetSchemaInfo(Connection);

            ITable table;
            schemaInfo.TryGetTable(tableName, out table);
            if (table != null)
            {
                foreach (IAttribute attribute in table.Attributes)
                {
                    r.Add(attribute.Name);
                }
            }
            r.Sort();
            return r;
        }

        /// <summary>
        /// No-op by default, so a database without an override runs nothing for explain plan.
        /// </summary>
        public virtual void ExecuteExplainPlan(string sql)
        {
        }

        /// <summary>
        /// These tool actions throw until a subclass overrides them; InitMenus keeps their menu
        /// items disabled unless the matching flag is in Supported.
        /// </summary>
        public virtual void ExecuteGatherTableStats()
        {
            throw new NotImplementedException();
        }

        public virtual void ExecuteCompDbWith(string userName)
        {
            throw new NotImplementedException();
        }

        public virtual void ExecuteImportDump(object parameter)
        {
            throw new NotImplementedException();
        }

        public virtual void ExecuteExportDump(string username, string filename, bool wait)
        {
            throw new NotImplementedException();
        }

        public virtual void ExecuteCreateUser()
        {
            throw new NotImplementedException();
        }

        public virtual void ExecuteCreateTablespace()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the column's SQL definition from the Data layer's DBTable, with both names
        /// upper-cased before the lookup. When the attribute lookup throws
        /// PrimaryKeyNotFoundException, the error message text is returned instead. It returns an
        /// empty string when no attribute is found without that exception; other exceptions reach
        /// the caller.
        /// </summary>
        public virtual string GetColumnDef(string tablename, string columnname)
        {
            StringBuilder sb = new StringBuilder();
            tablename = tablename.ToUpper();
            columnname = columnname.ToUpper();

            Autodesk.Map.IM.Data.DBTable dbTable = new Autodesk.Map.IM.Data.DBTable(Connection, tablename);
            if (dbTable != null)
            {
                Autodesk.Map.IM.Data.Attribute attribute = null;
                try
                {
                    attribute = dbTable.Attributes[columnname];
                }
                catch (Autodesk.Map.IM.Data.PrimaryKeyNotFoundException ex)
                {
                    sb.Append(Autodesk.Map.IM.SqlSheet.Properties.Resources.ErrorMessage + ex.Message);
                }
                if (attribute != null)
                {
                    sb.Append(attribute.ToSqlString());
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// These drop commands put the name in as it is given, so the caller must pass an
        /// identifier already in the form the database accepts.
        /// </summary>
        public virtual string GetCommandDropView(string viewName)
        {
            return "DROP VIEW " + viewName;
        }

        public virtual string GetCommandDropSynonym(string synonymName)
        {
            return "DROP SYNONYM " + synonymName;
        }

        /// <summary>
        /// For a table found in the refreshed schema, the connection's SQL builder writes the name
        /// in provider form; otherwise the raw name is used.
        /// </summary>
        public virtual string GetCommandDropTable(string tableName)
        {
            Extensions.ClearCachedSchemaInfo(Connection);

            ISchemaInfo schemaInfo = Extensions.GetSchemaInfo(Connection);

            ITable table;
            if (schemaInfo.TryGetTable(tableName, out table))
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("DROP TABLE ");
                Connection.CreateSqlBuilder().AppendTableName(sb, table);
                return sb.ToString();
            }
            return "DROP TABLE " + tableName;
        }

        public virtual string GetCommandDropIndex(string indexName)
        {
            return "DROP INDEX " + indexName;
        }

        public virtual string GetCommandDropTrigger(string triggerName)
        {
            return "DROP TRIGGER " + triggerName;
        }

        public virtual string GetCommandDropSequence(string sequenceName)
        {
            return "DROP SEQUENCE " + sequenceName;
        }

        /// <summary>
        /// Index, table and column names are all joined as given, e.g. ("IX_A", "ROAD", "NAME")
        /// gives "create index IX_A ON ROAD(NAME)".
        /// </summary>
        public virtual string GetCommandCreateIndex(string indexName, string tableName, string columnName)
        {
            return "create index " + indexName + " ON " + tableName + "(" + columnName + ")";
        }

        /// <summary>
        /// The builder formats both names only when the table and the column both resolve; if
        /// either lookup fails, the raw names are joined instead.
        /// </summary>
        public virtual string GetCommandDropColumn(string tableName, string columnName)
        {
            Extensions.ClearCachedSchemaInfo(Connection);

            ISchemaInfo schemaInfo = Extensions.GetSchemaInfo(Connection);

            ITable table;
            IAttribute attribute;

            if (schemaInfo.TryGetTable(tableName, out table) && table.TryGetAttribute(columnName, out attribute))
            {
                StringBuilder sb = new StringBuilder();
                ISqlBuilder builder = Connection.CreateSqlBuilder();
                sb.Append("alter table ");
                builder.AppendTableName(sb, table);
                sb.Append(" drop column ");
                builder.AppendAttributeName(sb, attribute);
                return sb.ToString();
            }
            return "alter table " + tableName + " drop column " + columnName;
        }

        public virtual string GetCommandRenameColumn(string tableName, string columnName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds a query for the distinct values of one column, ordered by that column. Names are
        /// formatted by the SQL builder for whatever resolves and joined raw for the rest. Unlike
        /// the methods above, it does not clear the schema cache, so it uses whatever schema info
        /// is already cached.
        /// </summary>
        public virtual string GetCommandQueryButton(string tableName, string columnName)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("select distinct(");

            ISchemaInfo schemaInfo = Extensions.GetSchemaInfo(Connection);
            ITable table = null;

            if (schemaInfo.TryGetTable(tableName, out table))
            {
                ISqlBuilder builder = Connection.CreateSqlBuilder();
                IAttribute attribute = null;
                if (table.TryGetAttribute(columnName, out attribute))
                {
                    builder.AppendAttributeName(sb, attribute);
                    sb.Append(") from ");
                    builder.AppendTableName(sb, table);
                    sb.Append(" order by ");
                    builder.AppendAttributeName(sb, attribute);
                }
                else
                {
                    // The table is known but the column is not, so only the table name goes
                    // through the builder.
                    sb.Append(columnName);
                    sb.Append(") from ");
                    builder.AppendTableName(sb, table);
                    sb.Append(" order by ");
                    sb.Append(columnName);
                }
            }
            else
            {
                // Example with an unknown table: ("ROAD", "NAME") gives "select distinct(NAME)
                // from ROAD order by NAME".
                sb.Append(columnName);
                sb.Append(") from ");
                sb.Append(tableName);
                sb.Append(" order by ");
                sb.Append(columnName);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Session, user, tablespace and sequence actions likewise throw until a subclass overrides
        /// them.
        /// </summary>
        public virtual void KillSession(string sessionId)
        {
            throw new NotImplementedException();
        }

        public virtual string GetSessionId(string auditId)
        {
            throw new NotImplementedException();
        }

        public virtual void DropUser(string username, SqlSheetControl sqlSheetControl)
        {
            throw new NotImplementedException();
        }

        public virtual void ChangeTablespaceFileSize(string fileName, string size)
        {
            throw new NotImplementedException();
        }

        public virtual void ExecuteFake(string parameter)
        {
            throw new NotImplementedException();
        }

        public virtual void ExecuteCreateSequence(string parameter)
        {
            throw new NotImplementedException();
        }

        public virtual void ExecuteDropSequence(string parameter)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Nothing to release by default, so the close always reports success.
        /// </summary>
        public virtual bool Close(bool ignoreErrors)
        {
            return true;
        }

        /// <summary>
        /// Runs a query and turns the first two columns of each row into a TextNameItem, in result
        /// order and unsorted. A null connection gives an empty list without running the query.
        /// </summary>
        public List<TextNameItem> GetTextNameItems(Connection connection, string sql)
        {
            var r = new List<TextNameItem>();
            if (connection != null)
            {
                RecordReader reader = new RecordReader(connection);
                reader.Open(sql);
                while (reader.Read())
                {
                    r.Add(new TextNameItem(reader.StrValue(0), reader.StrValue(1)));
                }
                reader.Close();
            }
            return r;
        }

        /// <summary>
        /// Runs a query and collects the first column as strings, sorted with the default comparer.
        /// A null connection gives an empty, unsorted-by-nature list.
        /// </summary>
        public List<string> GetStringItems(Connection connection, string sql)
        {
            var r = new List<string>();
            if (connection != null)
            {
                RecordReader reader = new RecordReader(connection);
                reader.Open(sql);
                while (reader.Read())
                {
                    r.Add(reader.StrValue(0));
                }
                reader.Close();
            }

            r.Sort();

            return r;
        }
    }
}
