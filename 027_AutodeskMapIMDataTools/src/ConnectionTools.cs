/*
 * Wraps one Connection with helpers that run SQL, read a single value from the first column of the
 * first row, fill list-style controls or string lists from query results or schema names, check
 * for tables and columns, and insert or update rows. Most value readers open a fresh RecordReader
 * in a using block and read at most one row. When no row comes back, they return a default
 * supplied by the caller. The DbSpecific helper, the DataStructure and the SQL builder are each
 * created on first use and then reused for the life of the instance, so all of them work against
 * the same connection. Controls are reached through dynamic calls on their Items member, so at
 * runtime the object only has to expose Items with the members each method calls.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Data.Tools
{
    public class ConnectionTools
    {
        /// <summary>
        /// Set once in the constructor; every command, reader, adapter and schema lookup in this
        /// class goes through this connection.
        /// </summary>
        private readonly Connection mConnection;
        /// <summary>
        /// Replaced on each ExecuteNonQuery call and disposed before that call returns, so between
        /// calls it refers to an already disposed command.
        /// </summary>
        private Command mCommand;
        /// <summary>
        /// Created on first access of the DataStructure property and kept afterwards.
        /// </summary>
        private DataStructure mDataStructure;
        /// <summary>
        /// Created on the first DbSpecific() call; ToSqlStrValue and ContainsLimitStatement both
        /// depend on it.
        /// </summary>
        private DbSpecific mDbSpecific;
        /// <summary>
        /// Created on first access of the SqlBuilder property, which the DateTime overload of
        /// ToSqlDateValue uses.
        /// </summary>
        private ISqlBuilder mSqlBuilder;

        public ConnectionTools(Connection connection)
        {
            // Left null on purpose: the SqlBuilder property tests for null and only then asks the
            // connection for a builder.
            mSqlBuilder = null;
            mConnection = connection;
        }

        /// <summary>
        /// Builds the database-specific helper for this connection on the first call and returns
        /// that same instance on later calls.
        /// </summary>
        internal DbSpecific DbSpecific()
        {
            if (mDbSpecific == null)
            {
                mDbSpecific = Data.Tools.DbSpecific.CreateInstance(Connection);
            }
            return mDbSpecific;
        }

        public Connection Connection
        {
            get { return mConnection; }
        }

        public DataStructure DataStructure
        {
            get
            {
                // The new DataStructure receives this wrapper, so it shares this instance's
                // connection.
                if (mDataStructure == null)
                {
                    mDataStructure = new DataStructure(this);
                }
                return mDataStructure;
            }
        }

        public int Execute(string sql)
        {
            return ExecuteNonQuery(sql);
        }

        public int ExecuteNonQuery(string sql)
        {
            // The cast makes the params overload receive a null array rather than an array holding
            // one null element, so the null check there skips parameter setup.
            return ExecuteNonQuery(sql, (object[])null);
        }

        /// <summary>
        /// Creates a new command and, if any values are given, converts them through
        /// RecordParameters and attaches them. It returns the count of affected rows reported by
        /// the command, and the finally block disposes the command even when execution throws.
        /// </summary>
        public int ExecuteNonQuery(string sql, params object[] parameterValues)
        {
            mCommand = mConnection.CreateCommand();
            mCommand.CommandText = sql;
            if (parameterValues != null && parameterValues.Length > 0)
            {
                var RecordParameters = new Data.Tools.RecordParameters();
                RecordParameters.Add(parameterValues);
                mCommand.Parameters.AddRange(RecordParameters.GetDataParameters());
            }
            try
            {
                return mCommand.ExecuteNonQuery();
            }
            finally
            {
                mCommand.Dispose();
            }
        }

        // Testing, ob Datenbank-Objekt vorhanden ist.
        public bool ObjectExists(string name)
        {
            // A null or empty name returns false without loading schema info; otherwise the answer
            // comes from the cached schema's table lookup, and the found table itself is
            // discarded.
            if (string.IsNullOrEmpty(name))
                return false;
            var schemaInfo = Connection.GetSchemaInfo();
            Autodesk.Map.IM.Data.DAL.Schema.ITable table = null;
            return schemaInfo.TryGetTable(name, out table);
        }

        /// <summary>
        /// Returns true only when both the table and the named attribute are found in the schema
        /// info. Unlike the single-name overload, this one has no early check for an empty name.
        /// </summary>
        public bool ObjectExists(string name, string columnName)
        {
            var schemaInfo = Connection.GetSchemaInfo();
            Autodesk.Map.IM.Data.DAL.Schema.ITable table = null;
            if (schemaInfo.TryGetTable(name, out table))
            {
                Autodesk.Map.IM.Data.DAL.Schema.IAttribute attribute = null;
                return table.TryGetAttribute(columnName, out attribute);
            }
            return false;
        }

        // Wert aus einer Spalte der ersten Zeile des sql-Ergebnisses
        public string StrValue(string sql)
        {
            // An empty string is the fallback when the query yields no row.
            return StrValue(sql, "");
        }

        /// <summary>
        /// Only the first column of the first row is read and any further rows are ignored; when
        /// the result is empty, defaultValue is returned unchanged.
        /// </summary>
        public string StrValue(string sql, string defaultValue)
        {
            using (var rs = new RecordReader(mConnection))
            {
                rs.Open(sql);

                if (rs.Read())
                {
                    return rs.StrValue(0);
                }
                else
                {
                    return defaultValue;
                }
            }
        }

        public string StrValue(string sql, string defaultValue, params object[] parameters)
        {
            using (var rs = new RecordReader(mConnection))
            {
                // The values are added to the reader before Open, so they are bound when the query
                // runs.
                rs.Parameters.Add(parameters);
                rs.Open(sql);

                if (rs.Read())
                {
                    return rs.StrValue(0);
                }
                else
                {
                    return defaultValue;
                }
            }
        }

        /// <summary>
        /// Clears the buffer and then copies every column of the first result row into it, keyed by
        /// the upper-cased column name and tagged with the column's DataType. When there is no row,
        /// every column is still added with an empty value, so callers keep the column names and
        /// types and can use SetIsRecordAvailable to tell the two cases apart.
        /// </summary>
        public void BufferValue(string sql, RecordBuffer buffer)
        {
            buffer.Clear();

            using (var rs = new RecordReader(mConnection))
            {
                rs.Open(sql);
                if (rs.Read())
                {
                    buffer.SetIsRecordAvailable = true;
                    for (int i = 0, loopTo = rs.FieldCount - 1; i <= loopTo; i++)
                    {
                        // Numeric columns are read as double and turned into text with the Visual
                        // Basic conversion, so a column "id" holding 5 is stored as "ID" -> "5".
                        if (rs.DataType(i) == DataType.Number)
                        {
                            buffer.Add(rs.GetName(i).ToUpper(), Conversions.ToString(rs.DblValue(i)), rs.DataType(i));
                        }
                        else
                        {
                            buffer.Add(rs.GetName(i).ToUpper(), rs.StrValue(i), rs.DataType(i));
                        }
                    }
                }
                else
                {
                    buffer.SetIsRecordAvailable = false;
                    // The same upper-cased keys and types as in the row case, but with empty
                    // values, so the buffer's shape does not depend on whether a row exists.
                    for (int i = 0, loopTo1 = rs.FieldCount - 1; i <= loopTo1; i++)
                        buffer.Add(rs.GetName(i).ToUpper(), "", rs.DataType(i));
                }
            }
        }

        // Wert aus einer Spalte der ersten Zeile des sql-Ergebnisses
        public long LngValue(string sql)
        {
            // Zero is the fallback when the query returns no row.
            return LngValue(sql, 0L);
        }

        public long LngValue(string sql, long defaultValue)
        {
            using (var rs = new RecordReader(mConnection))
            {
                rs.Open(sql);

                if (rs.Read() == true)
                {
                    return rs.LngValue(0);
                }
                else
                {
                    return defaultValue;
                }
            }
        }

        public long LngValue(string sql, long defaultValue, params object[] parameters)
        {
            using (var rs = new RecordReader(mConnection))
            {
                rs.Parameters.Add(parameters);
                rs.Open(sql);

                if (rs.Read())
                {
                    return rs.LngValue(0);
                }
                else
                {
                    return defaultValue;
                }
            }
        }

        // Wert aus einer Spalte der ersten Zeile des sql-Ergebnisses
        public int IntValue(string sql)
        {
            // Routes through the parameterized overload with an empty parameter array and a
            // fallback of 0.
            return IntValue(sql, 0, new object[0]);
        }

        /// <summary>
        /// Reads the value as long and narrows it in a checked context, so a value or default
        /// outside the int range, such as 3000000000, throws OverflowException instead of wrapping
        /// around.
        /// </summary>
        public int IntValue(string sql, long defaultValue)
        {
            return checked((int)LngValue(sql, defaultValue));
        }

        /// <summary>
        /// Reads the first column of the first row as int, with the given values bound before the
        /// query is opened; when there is no row, defaultValue is returned.
        /// </summary>
        public int IntValue(string sql, int defaultValue, params object[] parameters)
        {
            using (var rs = new RecordReader(mConnection))
            {
                rs.Parameters.Add(parameters);
                rs.Open(sql);

                if (rs.Read())
                {
                    return rs.IntValue(0);
                }
                else
                {
                    return defaultValue;
                }
            }
        }

        // Wert aus einer Spalte der ersten Zeile des sql-Ergebnisses
        public double DblValue(string sql)
        {
            // Zero is the fallback when the query returns no row.
            return DblValue(sql, 0d);
        }

        public double DblValue(string sql, double defaultValue)
        {
            using (var rs = new RecordReader(mConnection))
            {
                rs.Open(sql);

                if (rs.Read())
                {
                    return rs.DblValue(0);
                }
                else
                {
                    return defaultValue;
                }
            }
        }

        public double DblValue(string sql, double defaultValue, params object[] parameters)
        {
            using (var rs = new RecordReader(mConnection))
            {
                rs.Parameters.Add(parameters);
                rs.Open(sql);

                if (rs.Read())
                {
                    return rs.DblValue(0);
                }
                else
                {
                    return defaultValue;
                }
            }
        }

        public long NextValue(string tableName, string columnName)
        {
            long returns;

            // The next ID for the table and column comes entirely from the connection's GetNextID.
            returns = Connection.GetNextID(tableName, columnName);
            return returns;
        }

        public long NextValue(string sequenceName)
        {
            // Builds structure support for this connection on every call and asks it for the named
            // sequence's value, incrementing the sequence in the same step.
            var value = Factory.GetInstance(Connection).CreateStructureSupport(Connection).GetSequenceValueAndIncrement(sequenceName);
            return value;
        }

        /// <summary>
        /// Removes every item whose text matches a Visual Basic Like pattern, with wildcards such
        /// as * and ?. Upper-casing both the pattern and each item makes the binary comparison
        /// case-insensitive: pattern "tmp*" becomes "TMP*" and matches an item "tmp_a".
        /// </summary>
        public void RemoveFromList(object control, string searchPattern)
        {
            string item = null;
            var removables = new System.Collections.ArrayList();
            searchPattern = searchPattern.ToUpper();

            // Matches are collected first and removed in a second pass, because removing items
            // from the collection while enumerating it would invalidate the enumerator.
            var enumerator = ((System.Collections.IEnumerable)((dynamic)control).Items).GetEnumerator();
            while (enumerator.MoveNext())
            {
                item = Conversions.ToString(enumerator.Current);
                if (LikeOperator.LikeString(item.ToUpper(), searchPattern, Microsoft.VisualBasic.CompareMethod.Binary))
                {
                    removables.Add(item);
                }
            }

            var removablesEnumerator = removables.GetEnumerator();
            while (removablesEnumerator.MoveNext())
            {
                // The item's original text, not the upper-cased copy, is passed to Remove.
                item = Conversions.ToString(removablesEnumerator.Current);
                ((dynamic)control).Items.Remove(item);
            }
        }

        // Listbox fuellen mit SQL-Ergebnis
        public void FillList(object control, string sql)
        {
            // Appends the first-column value of every result row; existing items are kept and
            // names containing '$' are not filtered out.
            FillListSql(control, sql, false);
        }

        /// <summary>
        /// For DBColumns the sql argument is treated as a table name; any other style value adds
        /// nothing.
        /// </summary>
        public void FillList(object control, string sql, FillStyle style)
        {
            switch (style)
            {
                case FillStyle.Sql:
                    {
                        FillListSql(control, sql, false);
                        break;
                    }

                case FillStyle.DBColumns:
                    {
                        FillListDBColumns(control, sql);
                        break;
                    }
            }
        }

        public void FillList(object control, FillStyleSimple style)
        {
            // The cached schema is dropped first, so the list reflects the database as it is now
            // rather than an earlier snapshot.
            Connection.ClearCachedSchemaInfo();

            var schemaInfo = Connection.GetSchemaInfo();
            var tables = new List<string>();
            foreach (var table in schemaInfo.GetAllTables())
            {
                // Names containing '$' are skipped for every style.
                if (table.Name.Contains("$"))
                    continue;
                switch (style)
                {
                    case FillStyleSimple.DBObjects:
                        {
                            tables.Add(table.Name);
                            break;
                        }

                    case FillStyleSimple.DBSynonyms:
                        {
                            if (table.IsSynonym)
                                tables.Add(table.Name);
                            break;
                        }

                    case FillStyleSimple.DBTables:
                        {
                            // Plain tables are whatever is neither a synonym nor a view.
                            if (!table.IsSynonym && !table.IsView)
                                tables.Add(table.Name);
                            break;
                        }

                    case FillStyleSimple.DBViews:
                        {
                            if (table.IsView)
                                tables.Add(table.Name);
                            break;
                        }
                }
            }

            // Names are sorted with the default string comparer and then appended to the control's
            // existing items without clearing them.
            tables.Sort();

            foreach (var tableName in tables)
            {
                ((dynamic)control).Items.Add(tableName);
            }
        }

        /// <summary>
        /// Appends the first-column string of every result row to the given list, keeping any
        /// entries already in it.
        /// </summary>
        public void FillList(List<string> list, string sql)
        {
            if (list == null)
            {
                list = new List<string>();
            }
            using (var rs = new RecordReader(mConnection))
            {
                rs.Open(sql);
                while (rs.Read())
                {
                    list.Add(rs.StrValue(0));
                }
            }
        }

        /// <summary>
        /// With ignoreDollar set, values containing '$' are skipped; InStr returns 0 when the
        /// character is absent.
        /// </summary>
        private void FillListSql(object control, string sql, bool ignoreDollar)
        {
            using (var rs = new RecordReader(mConnection))
            {
                rs.Open(sql);
                while (rs.Read() == true)
                {
                    string item = rs.StrValue(0);
                    if (ignoreDollar)
                    {
                        if (Strings.InStr(item, "$", Microsoft.VisualBasic.CompareMethod.Binary) == 0)
                        {
                            ((dynamic)control).Items.Add(item);
                        }
                    }
                    else
                    {
                        ((dynamic)control).Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other fill methods, this one clears the control before adding anything. The
        /// where (1=0) query returns no rows but still exposes the column metadata, so only column
        /// names are read. Names are upper-cased and ROWID is left out.
        /// </summary>
        private void FillListDBColumns(object control, string tableName)
        {
            ((dynamic)control).Items.Clear();
            if (ObjectExists(tableName) == true)
            {
                using (var rs = new RecordReader(mConnection))
                {
                    rs.Open("select * from " + tableName + " where (1=0)");

                    for (int i = 0, loopTo = rs.FieldCount - 1; i <= loopTo; i++)
                    {
                        string item = rs.GetName(i);
                        item = item.ToUpper();
                        if (string.CompareOrdinal(item, "ROWID") != 0)
                        {
                            ((dynamic)control).Items.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Quoting and escaping are delegated to the database-specific helper.
        /// </summary>
        public string ToSqlStrValue(string value)
        {
            return this.DbSpecific().ToSQLValue(value);
        }

        /// <summary>
        /// Conversion.Str always formats with a period and reserves a leading space for the sign of
        /// non-negative numbers, so 3.5 becomes " 3.5"; any comma is then replaced by a period.
        /// </summary>
        public string ToSqlDblValue(double value)
        {
            string returns;
            returns = Strings.Replace(Conversion.Str(value), ",", ".");
            return returns;
        }

        /// <summary>
        /// A null or empty string yields the SQL keyword null. Any other text is parsed with the
        /// Visual Basic date conversion, which throws InvalidCastException for text it cannot
        /// parse, and the result is formatted by the DateTime overload.
        /// </summary>
        public string ToSqlDateValue(string value)
        {
            string returns;
            if (string.IsNullOrEmpty(value))
            {
                returns = "null";
            }
            else
            {
                returns = ToSqlDateValue(Conversions.ToDate(value));
            }
            return returns;
        }

        // Formatieren als Datum
        private ISqlBuilder SqlBuilder
        {
            // Asks the connection for a builder on first access and reuses it on later accesses.
            get
            {
                if (mSqlBuilder is null)
                    mSqlBuilder = Connection.CreateSqlBuilder();
                return mSqlBuilder;
            }
        }

        public string ToSqlDateValue(DateTime value)
        {
            return SqlBuilder.GetSqlLiteral(value);
        }

        /// <summary>
        /// Wraps the given command in a new provider DataAdapter.
        /// </summary>
        public DataAdapter CreateDataAdapter(Command command)
        {
            return new DataAdapter(command);
        }

        /// <summary>
        /// Copies every row of the given table into the database table of the same name. The where
        /// 1=0 query loads no rows but gives the target table's column types. For each source row,
        /// the writer is cleared, each source column that also exists in the target is written with
        /// a type chosen from the target column's .NET type, and then one record is inserted.
        /// Source columns missing from the target are skipped silently.
        /// </summary>
        public void Insert(DataTable table)
        {
            var tableName = table.TableName;
            DataTable dataTable;
            var dataSet = new System.Data.DataSet();

            var command = mConnection.CreateCommand();
            command.CommandText = "select * from " + tableName + " where 1=0";
            var da = CreateDataAdapter((Command)command);
            var writer = new RecordWriter(mConnection, tableName);

            da.Fill(dataSet);
            dataTable = dataSet.Tables[0];

            foreach (DataRow row in table.Rows)
            {
                writer.Clear();
                foreach (DataColumn column in table.Columns)
                {
                    if (dataTable.Columns.Contains(column.ColumnName))
                    {
                        var dataType = dataTable.Columns[column.ColumnName].DataType.FullName.ToString();
                        switch (dataType ?? "")
                        {
                            case "System.String":
                                {
                                    // Concatenating with "" turns null and DBNull into "", and an
                                    // ordinal comparison with "" is positive for any non-empty
                                    // string, so only non-empty values are written. A DBNull cell
                                    // leaves the column unwritten.
                                    if (string.CompareOrdinal(row[column.ColumnName] + "", "") > 0)
                                        writer.WriteAs(column.ColumnName, Conversions.ToString(row[column.ColumnName]), RecordWriter.TargetDataType.String);
                                    break;
                                }

                            case "System.Decimal":
                                {
                                    if (string.CompareOrdinal(row[column.ColumnName] + "", "") > 0)
                                        writer.WriteAs(column.ColumnName, Conversions.ToString(row[column.ColumnName]), RecordWriter.TargetDataType.Double);
                                    break;
                                }

                            case "System.Int32":
                                {
                                    if (string.CompareOrdinal(row[column.ColumnName] + "", "") > 0)
                                        writer.WriteAs(column.ColumnName, Conversions.ToString(row[column.ColumnName]), RecordWriter.TargetDataType.Long);
                                    break;
                                }

                            case "System.Int64":
                                {
                                    if (string.CompareOrdinal(row[column.ColumnName] + "", "") > 0)
                                        writer.WriteAs(column.ColumnName, Conversions.ToString(row[column.ColumnName]), RecordWriter.TargetDataType.Long);
                                    break;
                                }

                            case "System.Int16":
                                {
                                    if (string.CompareOrdinal(row[column.ColumnName] + "", "") > 0)
                                        writer.WriteAs(column.ColumnName, Conversions.ToString(row[column.ColumnName]), RecordWriter.TargetDataType.Long);
                                    break;
                                }

                            case "System.DateTime":
                                {
                                    if (string.CompareOrdinal(row[column.ColumnName] + "", "") > 0)
                                        writer.WriteAs(column.ColumnName, Conversions.ToString(row[column.ColumnName]), RecordWriter.TargetDataType.Date);
                                    break;
                                }

                            case "System.Double":
                                {
                                    if (string.CompareOrdinal(row[column.ColumnName] + "", "") > 0)
                                        writer.WriteAs(column.ColumnName, Conversions.ToString(row[column.ColumnName]), RecordWriter.TargetDataType.Double);
                                    break;
                                }

                            default:
                                {
                                    // An unsupported target type shows a modal critical message;
                                    // the column is skipped but the row is still inserted.
                                    Interaction.MsgBox(string.Format(My.Resources.Resources.TypeNotSupported, dataType), MsgBoxStyle.Critical);
                                    break;
                                }
                        }
                    }
                }
                // One insert per source row, even when none of its columns were written.
                writer.Insert();
            }
        }

        // Adds a large string to an existing record.
        // The reason to have this function is that OleDB only allows strings up to 255 characters
        // If you use OleDB and want to its import large strings you can use this function.
        public void UpdateLargeLongString(string tablename, string columnName, string value, string whereClause)
        {
            // Loads the rows matched by the where clause into a DataSet, sets the given column on
            // the first of them and writes the change back through the adapter. If nothing
            // matches, Rows[0] throws IndexOutOfRangeException.
            var da = new DataAdapter("select * from " + tablename + " where " + whereClause, mConnection);
            var data = new System.Data.DataSet();
            // AddWithKey together with FillSchema loads primary key information with the table
            // schema.
            da.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            da.FillSchema(data, SchemaType.Source);
            var cb = new Autodesk.Map.IM.Data.Provider.CommandBuilder(da);
            da.Fill(data);
            data.Tables[0].Rows[0][columnName] = value;
            da.Update(data);
        }

        public DataType GetDataType(string tablename, string columnName)
        {
            DataType returns;
            using (var rs = new RecordReader(mConnection))
            {
                // The where (1=0) condition returns no rows, but the reader still describes the
                // selected column, so its type can be read by name.
                rs.Open("select " + columnName + " from " + tablename + " where (1=0)");
                returns = rs.DataType(columnName);
            }
            return returns;
        }

        public bool ContainsLimitStatement(string sql)
        {
            // The check is delegated to the database-specific helper for this connection.
            return this.DbSpecific().ContainsLimitStatement(sql);
        }

        public long RowCount(string tableName)
        {
            // The count comes from DBTable.GetRowCount, called here with null as its only
            // argument.
            var table = new DBTable(Connection, tableName);
            return table.GetRowCount(null);
        }
    }
}
