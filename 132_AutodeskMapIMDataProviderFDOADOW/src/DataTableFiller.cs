/*
 * Builds an ADO.NET-style schema table that describes the columns of an open data reader, one row
 * per field in ordinal order. Names, types and ordinals come from the reader. Key flags come from
 * the field names, precision, scale and size from fixed values per .NET type, and the base table
 * name from the first word after a "from" in the SQL text given to the constructor. GetSchemaTable
 * works only while the reader is open, and it returns the table with all rows accepted.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper
{
    // This service class fills and returns a DataTable for a given datareader
    internal class DataTableFiller
    {
        private readonly IDataReader dataReader;
        /// <summary>
        /// Query text that is scanned for the base table name; it must not be null, since
        /// GetSchemaTable reads its Length.
        /// </summary>
        private readonly string sql;
        private const string SchameTableName = "SchemaTable";

        public DataTableFiller(IDataReader dataReader, string sql)
        {
            this.dataReader = dataReader;
            this.sql = sql;
        }

        public DataTable GetSchemaTable()
        {
            // Field metadata can be read only from an open reader, so a closed one fails at once
            // with InvalidOperationException.
            if (dataReader.IsClosed)
            {
                throw new System.InvalidOperationException("Closed data reader");
            }

            DataTable schemaTable = new DataTable(SchameTableName);

            // The invariant locale keeps sorting and string comparison in the table independent of
            // the current culture.
            schemaTable.Locale = CultureInfo.InvariantCulture;

            // The column set follows the standard schema-table names in SchemaTableColumn and
            // SchemaTableOptionalColumn, plus a TypeName column that holds the reader's type name.
            schemaTable.Columns.Add(SchemaTableColumn.ColumnName, typeof(string));
            schemaTable.Columns.Add("TypeName", typeof(string));
            schemaTable.Columns.Add(SchemaTableColumn.DataType, typeof(System.Type));
            schemaTable.Columns.Add(SchemaTableColumn.ColumnOrdinal, typeof(int));
            schemaTable.Columns.Add(SchemaTableColumn.AllowDBNull, typeof(bool));
            schemaTable.Columns.Add(SchemaTableColumn.ColumnSize, typeof(int));
            schemaTable.Columns.Add(SchemaTableColumn.IsKey, typeof(bool));
            schemaTable.Columns.Add(SchemaTableColumn.NumericPrecision, typeof(short));
            schemaTable.Columns.Add(SchemaTableColumn.NumericScale, typeof(short));
            schemaTable.Columns.Add(SchemaTableColumn.IsUnique, typeof(bool));
            schemaTable.Columns.Add(SchemaTableOptionalColumn.BaseServerName, typeof(string));
            schemaTable.Columns.Add(SchemaTableOptionalColumn.BaseCatalogName, typeof(string));
            schemaTable.Columns.Add(SchemaTableColumn.BaseColumnName, typeof(string));
            schemaTable.Columns.Add(SchemaTableColumn.BaseSchemaName, typeof(string));
            schemaTable.Columns.Add(SchemaTableColumn.BaseTableName, typeof(string));
            schemaTable.Columns.Add(SchemaTableColumn.ProviderType, typeof(int));
            schemaTable.Columns.Add(SchemaTableColumn.IsAliased, typeof(bool));
            schemaTable.Columns.Add(SchemaTableColumn.IsExpression, typeof(bool));
            schemaTable.Columns.Add(SchemaTableOptionalColumn.IsAutoIncrement, typeof(bool));
            schemaTable.Columns.Add(SchemaTableOptionalColumn.IsRowVersion, typeof(bool));
            schemaTable.Columns.Add(SchemaTableOptionalColumn.IsHidden, typeof(bool));
            schemaTable.Columns.Add(SchemaTableColumn.IsLong, typeof(bool));
            schemaTable.Columns.Add(SchemaTableOptionalColumn.IsReadOnly, typeof(bool));
            schemaTable.Columns.Add(SchemaTableOptionalColumn.ProviderSpecificDataType, typeof(System.Type));
            schemaTable.Columns.Add(SchemaTableOptionalColumn.DefaultValue, typeof(object));

            // Load mode suspends notifications, index upkeep and constraints while rows are added;
            // EndLoadData below resumes them.
            schemaTable.BeginLoadData();

            // Indicating if Fid is in the select list.
            bool foundFid = false;

            for (int i = 0; i < dataReader.FieldCount; i++)
            {
                DataRow schemaRow = schemaTable.NewRow();

                string fieldName = dataReader.GetName(i);
                // The match is exact and case-sensitive: "ID" or "FID" marks the column as key and
                // unique, while "Fid" or "id" does not.
                if (fieldName == "ID" || fieldName == "FID")
                {
                    foundFid = true;
                    schemaRow[SchemaTableColumn.IsKey] = true;
                    schemaRow[SchemaTableColumn.IsUnique] = true;
                }
                else
                {
                    schemaRow[SchemaTableColumn.IsKey] = false;
                    schemaRow[SchemaTableColumn.IsUnique] = false;
                }

                schemaRow[SchemaTableColumn.ColumnName] = dataReader.GetName(i);
                schemaRow["TypeName"] = dataReader.GetDataTypeName(i);

                System.Type fieldType = dataReader.GetFieldType(i);
                schemaRow[SchemaTableColumn.DataType] = fieldType;
                schemaRow[SchemaTableColumn.ColumnOrdinal] = i;

                // Every column is reported as nullable, whatever the reader holds.
                schemaRow[SchemaTableColumn.AllowDBNull] = true;

                #region Setting NumericPrecision and NumericScale and ColumnSize

                schemaRow[SchemaTableColumn.NumericPrecision] = 0;
                schemaRow[SchemaTableColumn.NumericScale] = 0;
                schemaRow[SchemaTableColumn.ColumnSize] = 0;

                if (fieldType == typeof(string))
                {
                    // Strings get size -1 in place of a real length.
                    schemaRow[SchemaTableColumn.ColumnSize] = -1;
                }

                if (fieldType == typeof(Int32))
                {
                    schemaRow[SchemaTableColumn.NumericPrecision] = 10;
                }
                else if (fieldType == typeof(Int64))
                {
                    schemaRow[SchemaTableColumn.NumericPrecision] = 20;
                }
                else if (fieldType == typeof(Int16))
                {
                    schemaRow[SchemaTableColumn.NumericPrecision] = 5;
                }
                else if (fieldType == typeof(double) || 
                    fieldType == typeof(decimal))
                {
                    // Double and decimal fields share a fixed precision of 20 and scale of 8, not
                    // values read from the source.
                    schemaRow[SchemaTableColumn.NumericPrecision] = 20;
                    schemaRow[SchemaTableColumn.NumericScale] = 8;
                }

                #endregion

                schemaRow[SchemaTableOptionalColumn.BaseServerName] = null;
                schemaRow[SchemaTableOptionalColumn.BaseCatalogName] = null;
                schemaRow[SchemaTableColumn.BaseColumnName] = fieldName;
                schemaRow[SchemaTableColumn.BaseSchemaName] = null;
                
                // The base table name is the first token after a "from" that is followed by
                // whitespace, so "select a from parcels p" gives PARCELS; the scan repeats for
                // each field, and every row gets the same value.
                int sqlLength = sql.Length;

                int index = sql.IndexOf("from", System.StringComparison.OrdinalIgnoreCase);

                while (index >= 0)
                {
                    index+=4;

                    // A "from" inside a longer word, such as "from_date", has no whitespace after
                    // it, so it is skipped and the search moves on to the next occurrence.
                    if (index < sqlLength && char.IsWhiteSpace(sql[index]))
                    {
                        while (++index < sqlLength && char.IsWhiteSpace(sql[index])) ;

                        int start = index;

                        for (; index < sqlLength; index++)
                        {
                            // The token ends at whitespace, a comma or the end of the text, so
                            // "from a,b" yields A.
                            if (char.IsWhiteSpace(sql[index]) || sql[index] == ',')
                            {
                                break;
                            }
                        }

                        // An empty token, as when whitespace runs to the end or a comma follows at
                        // once, sets nothing and the search continues.
                        if (start != index)
                        {
                            string tableName = sql.Substring(start, index - start);

                            schemaRow[SchemaTableColumn.BaseTableName] = tableName.ToUpper();
                            break;
                        }
                    }

                    // The loop stops once the scan has reached the end of the text, so the next
                    // IndexOf never starts past it.
                    if (index >= sqlLength)
                    {
                        break;
                    }

                    index = sql.IndexOf("from", index, System.StringComparison.OrdinalIgnoreCase);
                }

                schemaRow[SchemaTableColumn.ProviderType] = 0;

                schemaRow[SchemaTableColumn.IsAliased] = false;
                schemaRow[SchemaTableColumn.IsExpression] = false;
                schemaRow[SchemaTableOptionalColumn.IsAutoIncrement] = false;
                schemaRow[SchemaTableOptionalColumn.IsRowVersion] = false;
                schemaRow[SchemaTableOptionalColumn.IsHidden] = false;
                schemaRow[SchemaTableColumn.IsLong] = false;
                schemaRow[SchemaTableOptionalColumn.IsReadOnly] = false;
                schemaRow[SchemaTableOptionalColumn.ProviderSpecificDataType] = typeof(System.String);
                schemaRow[SchemaTableOptionalColumn.DefaultValue] = null;

                schemaTable.Rows.Add(schemaRow);
            }

            // When "Fid" was NOT specified in the select statement, just set the fileds as primary keys
            //
            if (!foundFid)
            {
                // Without an ID or FID column, every column is flagged as key, but IsUnique stays
                // false.
                foreach (DataRow schemaRow in schemaTable.Rows)
                {
                    schemaRow[SchemaTableColumn.IsKey] = true;
                }
            }

            // Accepting the changes leaves all rows Unchanged, so the returned table reports no
            // pending edits.
            schemaTable.AcceptChanges();
            schemaTable.EndLoadData();

            return schemaTable;
        }
    }
}
