#region Namespaces

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
#endregion


namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Table of complex data objects (ie CE_Plant) with attributes and geometry, as well as attribute only data objects (ie CX_Person).
    /// </summary>    
    public class DBTable : Table
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Autodesk.Map.IM.Data.DBTable"/> class.
        /// </summary>
        /// <param name="connection"><see cref="Autodesk.Map.IM.Data.TBConnection" /> to use when accessing the database.</param>
        /// <param name="name">Name of the table to open.</param>
        /// <exception cref="Autodesk.Map.IM.Data.TableMissingException">If name does not match an existing table.</exception>
        public DBTable([NotNull] Provider.Connection connection, [NotNull] string name) : base(connection, name) {}

        /// <summary>
        /// Initializes a new instance of the <see cref="Autodesk.Map.IM.Data.DBTable"/> class.
        /// </summary>
        /// <param name="connection"><see cref="Autodesk.Map.IM.Data.TBConnection" /> to use when accessing the database.</param>
        /// <param name="name">Name of the table to open.</param>
        /// <param name="dimensions">Number of dimensions of the geometry this table can store (2D or 3D).</param>
        /// <param name="tolerance">Survey tolerance to use when comparing coordinates.</param>
        /// <param name="coordinateSystem">Coordinate system of geometry stored in this table.</param>
        /// <exception cref="Autodesk.Map.IM.Data.TableException">If name matches an existing table.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.TableException">If dimensions parameter is not one of these: 0, 1, 2 or 3.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.TableException">If tolerance parameter is greater than 0 and less than the minimum survey tolerance, or greater than maximum.</exception>
        public DBTable([NotNull] Provider.Connection connection, [NotNull] string name, int dimensions, double tolerance, [CanBeNull] ICsDescription coordinateSystem) : base(connection, name, dimensions, tolerance, coordinateSystem) {}

        #region Row Methods
        /// <summary>
        /// Inserts newly added <c>Row</c> into database.
        /// Geometry is read from the inserted row.
        /// Row is also read from database after inserting.
        /// </summary>
        /// <param name="row">Row to insert in database.</param>
        /// <returns>Whether Row was successfully updated in database or not.</returns>
        /// <exception cref="Autodesk.Map.IM.Data.RowException">If row has already been written to database and it is not a deleted row; if row parameter does not have changes.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.ColumnNotFoundException">If row parameter contains a column not found in the table.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.RowValueException">Row parameter contains a column where the value type is incorrect or the value length too long.</exception>
        public bool InsertRow([NotNull] ref Row row)
        {
            // Defaults to reading the geometry back and reloading the whole row.
            return InsertRow(ref row, true);
        }

        /// <summary>
        /// Inserts newly added <c>Row</c> into database.
        /// Geometry is read from row if readGeometryAfterInsert parameter is <c>true</c>.
        /// Row is also read from database after inserting.
        /// </summary>
        /// <param name="row">Row to insert in database.</param>
        /// <param name="readGeometryAfterInsert">Whether the row should read and set the geometry of the row after the update.</param>
        /// <returns>Whether Row was successfully updated in database or not.</returns>
        /// <exception cref="Autodesk.Map.IM.Data.RowException">If row has already been written to database and it is not a deleted row; if row parameter does not have changes.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.ColumnNotFoundException">If row parameter contains a column not found in the table.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.RowValueException">Row parameter contains a column where the value type is incorrect or the value length too long.</exception>
        public bool InsertRow([NotNull] ref Row row, bool readGeometryAfterInsert)
        {
            // Defaults to reloading the whole row after the insert.
            return InsertRow(ref row, readGeometryAfterInsert, true);
        }

        /// <summary>
        /// Inserts newly added <c>Row</c> into database.
        /// Geometry is read from row if readGeometryAfterInsert parameter is <c>true</c>.
        /// Row is also read from database after inserting if readRowAfterInsert parameter is <c>true</c>.
        /// </summary>
        /// <param name="row">Row to insert in database.</param>
        /// <param name="readGeometryAfterInsert">Whether the row should read and set the geometry of the row after the update.</param>
        /// <param name="readRowAfterInsert">Whether the row should be fully read from database after it is inserted.</param>
        /// <returns>Whether Row was successfully updated in database or not.</returns>
        /// <exception cref="Autodesk.Map.IM.Data.RowException">If row has already been written to database and it is not a deleted row; if row parameter does not have changes.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.ColumnNotFoundException">If row parameter contains a column not found in the table.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.RowValueException">Row parameter contains a column where the value type is incorrect or the value length too long.</exception>
        public bool InsertRow([NotNull] ref Row row, bool readGeometryAfterInsert, bool readRowAfterInsert)
        {
            // The base insert writes the row and may replace the instance through the ref
            // parameter, so the later reload works on whatever row the base left behind.
            if (base.InsertRow(ref row))
            {
                // A null key after the insert means there is nothing to look the row up by, so the
                // inserted instance is kept as it is and the call still reports success.
                if (readRowAfterInsert && row.Attributes.PrimaryKey.Value != null)
                {
                    // The reloaded row replaces the caller's instance, so values set by the
                    // database on insert, such as an autonumber key, show up in the caller's row.
                    // If the lookup finds nothing, the caller's reference becomes null even though
                    // true is returned.
                    row = GetRow(row.Attributes.PrimaryKey.Value, readGeometryAfterInsert, false);
                }
                // True is returned whether or not the reload took place.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates attribute data and geometry of the <c>Row</c> parameter.
        /// Geometry is read from the row after the update.
        /// Row is also read from database after updating.
        /// </summary>
        /// <param name="row">Row to update in database.</param>
        /// <returns>Whether Row was successfully updated in database or not.</returns>
        /// <exception cref="Autodesk.Map.IM.Data.RowException">If row has not been written to database; if row parameter does not have changes.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.ColumnNotFoundException">If row parameter contains a column not found in the table.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.RowValueException">Row parameter contains a column where the value type is incorrect or the value length too long.</exception>
        public bool UpdateRow([NotNull] ref Row row)
        {
            // Defaults to saving the geometry, reading it back and reloading the row.
            return UpdateRow(ref row, true, true);
        }

        /// <summary>
        /// Updates attribute data and geometry of the <c>Row</c> parameter if updateGeometry parameter is <c>true</c>.
        /// Geometry is read from row into row if readGeometryAfterUpdate is <c>true</c>.
        /// Row is also read from database after updating.
        /// </summary>
        /// <param name="row">Row to update in database.</param>
        /// <param name="readGeometryAfterUpdate">Whether the row should read and set the geometry of the row after the update.</param>
        /// <param name="updateGeometry">Whether or not the geometry should be saved to the database.</param>
        /// <returns>Whether Row was successfully updated in database or not.</returns>
        /// <exception cref="Autodesk.Map.IM.Data.RowException">If row has not been written to database; if row parameter does not have changes.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.ColumnNotFoundException">If row parameter contains a column not found in the table.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.RowValueException">Row parameter contains a column where the value type is incorrect or the value length too long.</exception>
        public bool UpdateRow([NotNull] ref Row row, bool readGeometryAfterUpdate, bool updateGeometry)
        {
            // Defaults to reloading the whole row after the update.
            return UpdateRow(ref row, readGeometryAfterUpdate, updateGeometry, true);
        }

        /// <summary>
        /// Updates attribute data and geometry of the <c>Row</c> parameter if updateGeometry parameter is <c>true</c>.
        /// Geometry is read from row if readGeometryAfterUpdate is <c>true</c>.
        /// Row is also read from database after updating if readRowAfterUpdate parameter is <c>true</c>.
        /// </summary>
        /// <param name="row">Row to update in database.</param>
        /// <param name="readGeometryAfterUpdate">Whether the row should read and set the geometry of the row after the update</param>
        /// <param name="updateGeometry">Whether or not the geometry should be saved to the database.</param>
        /// <param name="readRowAfterUpdate">Whether the row should be fully read from database after it is updated.</param>
        /// <returns>Whether Row was successfully updated in database or not.</returns>
        /// <exception cref="Autodesk.Map.IM.Data.RowException">If row has not been written to database; if row parameter does not have changes.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.ColumnNotFoundException">If row parameter contains a column not found in the table.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.RowValueException">Row parameter contains a column where the value type is incorrect or the value length too long.</exception>
        public bool UpdateRow([NotNull] ref Row row, bool readGeometryAfterUpdate, bool updateGeometry, bool readRowAfterUpdate)
        {
            // Calls the non-ref base overload, so the row instance itself is not swapped during
            // the write; only the reload below replaces it.
            if (UpdateRow(row, updateGeometry))
            {
                if (readRowAfterUpdate)
                {
                    // Unlike the insert path, the key is not checked for null here, because an
                    // update requires a row that already has a key. The reload can still set the
                    // caller's reference to null if the row is gone.
                    row = GetRow(row.Attributes.PrimaryKey.Value, readGeometryAfterUpdate, false);
                }
                return true;
            }
            return false;
        }
        #endregion

        #region Row Creation
        /// <summary>
        /// Creates a new <c>Row</c>.
        /// </summary>
        /// <returns><c>Row</c> with correct table schema, without key specified (unless autonumber primary key column as then the ID is generated) and without geometry.</returns>
        [NotNull]
        public new Row CreateRow()
        {
            return base.CreateRow();
        }

        /// <summary>
        /// Creates a new <c>Row</c> with the correct type for the given key.
        /// </summary>
        /// <param name="key">Key value to save with the row, although not unique at this stage (ie not validated).</param>
        /// <returns><c>Row</c> with correct table schema with key specified, and without geometry.</returns>
        /// <exception cref="Autodesk.Map.IM.Data.RowValueException">Cannot convert key type to primary key type for the table.</exception>
        [NotNull]
        public new Row CreateRow([NotNull] object key)
        {
            return base.CreateRow(key);
        }

        /// <summary>
        /// Creates a new <c>Row</c> from an values parameter.
        /// </summary>
        /// <param name="row">Row to use as a template for the new row.</param>
        /// <returns><c>Row</c> with correct table schema, without key specified (unless autonumer primary key column as then the ID is generated) and without geometry.</returns>
        /// <exception cref="Autodesk.Map.IM.Data.ColumnNotFoundException">If row contains a column that is not present in the table schema.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.RowValueException">If value type of the column is incorrect for table schema or if length of the value is too long for the table schema.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.RowException">Cannot convert key type to primary key type for the table</exception>
        [NotNull]
        public new Row CreateRow([NotNull] Row row)
        {
            return base.CreateRow(row);
        }

        /// <summary>
        /// Creates a new <c>Row</c> from a values parameter.
        /// </summary>
        /// <param name="key">Key value to save with the row, although not unique at this stage (ie not validated).</param>
        /// <param name="row">Row to use as a template for the new row.</param>
        /// <returns><c>Row</c> from the value parameter with key specified, and without geometry.</returns>
        /// <exception cref="Autodesk.Map.IM.Data.ColumnNotFoundException">If row contains a column that is not present in the table schema.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.RowValueException">If value type of the column is incorrect for table schema or if length of the value is too long for the table schema.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.RowException">Cannot convert key type to primary key type for the table.</exception>
        [NotNull]
        public new Row CreateRow([NotNull] object key, [NotNull] Row row)
        {
            return base.CreateRow(key, row);
        }
        #endregion

        #region Row Get

        /// <summary>
        /// Gets Row with key from table if one exists (without geometry).
        /// </summary>
        /// <param name="key">Key of row to find in table.</param>
        /// <returns>Row or <c>null</c> if none found.</returns>
        /// <exception cref="Autodesk.Map.IM.Data.ColumnNotFoundException">Specified table in data model IM not found</exception>
        [CanBeNull]
        public new Row GetRow([NotNull] object key)
        {
            return base.GetRow(key);
        }

        /// <summary>
        /// Gets Row with key from table if one exists.
        /// </summary>
        /// <param name="key">Key of row to find in table.</param>
        /// <param name="withGeometry">If <c>true</c>, the geometry will be appended to the row (otherwise not).</param>
        /// <param name="onlyGeometry"> Whether or not only the geometry is appended to the row.</param>
        /// <returns>Row or <c>null</c> if none found.</returns>
        /// <exception cref="Autodesk.Map.IM.Data.ColumnNotFoundException">Specified table in data model IM not found</exception>
        [CanBeNull]
        public new Row GetRow([NotNull] object key, bool withGeometry, bool onlyGeometry)
        {
            return base.GetRow(key, withGeometry, onlyGeometry);
        }

        /// <summary>
        /// Gets all rows in this table (withgeometry).
        /// </summary>
        /// <returns>Array of rows in this <c>Table</c>.</returns>
        /// <exception cref="Autodesk.Map.IM.Data.ColumnNotFoundException">Some column does not present in this table</exception>
        [NotNull]
        public new Rows GetRows()
        {
            // Attribute-only tables have no geometry, so geometry is requested only for tables
            // that have it.
            return base.GetRows(!IsAttributeTable);
        }

        /// <summary>
        /// Gets all rows in this table
        /// </summary>
        /// <returns>Array of rows matching this <c>Table</c>.</returns>
        /// <param name="withGeometry">Whether or not to populate Geometry property of each row.</param>
        /// <exception cref="Autodesk.Map.IM.Data.ColumnNotFoundException">Some column does not present in this table.</exception>
        [NotNull]
        public new Rows GetRows (bool withGeometry)
        {
            return base.GetRows(withGeometry);
        }

        /// <summary>
        /// Gets rows in this table
        /// </summary>
        /// <returns>Array of rows matching this <c>Table</c>.</returns>
        /// <param name="withGeometry">Whether or not to populate Geometry property of each row.</param>
        /// <param name="idArray">An array of IDs of the rows to retrieve.</param>
        /// <exception cref="Autodesk.Map.IM.Data.ColumnNotFoundException">Some column does not present in this table.</exception>
        [NotNull]
        public new Rows GetRows (bool withGeometry, [NotNull]IEnumerable<long> idArray)
        {
            return base.GetRows(withGeometry, idArray);
        }

        /// <summary>
        /// Gets all rows in this table matching the <c>where</c> clause.
        /// </summary>
        /// <returns>Array of rows matching this <c>Table</c>.</returns>
        /// <param name="whereClause">Where clause to apply to the selection of rows.</param>
        [NotNull]
        public new Rows GetRows([CanBeNull]string whereClause)
        {
            return base.GetRows(whereClause);
        }

        /// <summary>
        /// Gets all rows in this table matching the <c>where</c> clause.
        /// </summary>
        /// <returns>Array of rows matching this <c>Table</c>.</returns>
        /// <param name="whereClause">Where clause to apply to the selection of rows.</param>
        /// <param name="parameters">Collection of parameters to join in query.</param>
        [NotNull]
        public new Rows GetRows([CanBeNull]string whereClause, [CanBeNull]ICollection<DataParameter> parameters)
        {
            return base.GetRows(whereClause, parameters);
        }

        /// <summary>
        /// Gets rows in this table
        /// </summary>
        /// <returns>Array of rows matching this <c>Table</c>.</returns>
        /// <param name="whereClause">Where clause to apply to the selection of rows.</param>
        /// <param name="orderClause">Order by clause to apply to the selection of rows.</param>
        [NotNull]
        public new Rows GetRows ([CanBeNull]string whereClause, [CanBeNull]string orderClause)
        {
            return base.GetRows(whereClause, orderClause);
        }

        /// <summary>
        /// Gets rows in this table
        /// </summary>
        /// <returns>Array of rows matching this <c>Table</c>.</returns>
        /// <param name="whereClause">Where clause to apply to the selection of rows.</param>
        /// <param name="parameters">Collection of parameters to join in query.</param>
        /// <param name="orderClause">Order by clause to apply to the selection of rows.</param>
        [NotNull]
        public new Rows GetRows ([CanBeNull]string whereClause, [CanBeNull]ICollection<DataParameter> parameters, [CanBeNull]string orderClause)
        {
            return base.GetRows(whereClause, parameters, orderClause);
        }

        /// <summary>
        /// Gets rows in this table
        /// </summary>
        /// <returns>Array of rows matching this <c>Table</c>.</returns>
        /// <param name="whereClause">Where clause to apply to the selection of rows.</param>
        /// <param name="withGeometry">Whether or not to populate Geometry property of each row.</param>
        [NotNull]
        public new Rows GetRows(bool withGeometry, [CanBeNull]string whereClause)
        {
            return base.GetRows(withGeometry, whereClause);
        }

        /// <summary>
        /// Gets rows in this table
        /// </summary>
        /// <returns>Array of rows matching this <c>Table</c>.</returns>
        /// <param name="whereClause">Where clause to apply to the selection of rows.</param>
        /// <param name="withGeometry">Whether or not to populate Geometry property of each row.</param>
        /// <param name="parameters">Collection of parameters to join in query.</param>
        [NotNull]
        public new Rows GetRows(bool withGeometry, [CanBeNull] string whereClause, [CanBeNull] ICollection<DataParameter> parameters)
        {
            return base.GetRows(withGeometry, whereClause, parameters);
        }

        /// <summary>
        /// Gets rows in this table
        /// </summary>
        /// <returns>Array of rows matching this <c>Table</c>.</returns>
        /// <param name="whereClause">Where clause to apply to the selection of rows.</param>
        /// <param name="orderClause">Order by clause to apply to the selection of rows.</param>
        /// <param name="withGeometry">Whether or not to populate Geometry property of each row.</param>
        [NotNull]
        public new Rows GetRows(bool withGeometry, [CanBeNull]string whereClause, [CanBeNull]string orderClause)
        {
            return base.GetRows(withGeometry, whereClause, orderClause);
        }

        /// <summary>
        /// Gets rows in this table
        /// </summary>
        /// <returns>Array of rows matching this <c>Table</c>.</returns>
        /// <param name="whereClause">Where clause to apply to the selection of rows.</param>
        /// <param name="orderClause">Order by clause to apply to the selection of rows.</param>
        /// <param name="withGeometry">Whether or not to populate Geometry property of each row.</param>
        /// <param name="parameters">Collection of parameters to join in query.</param>
        [NotNull]
        public new Rows GetRows(bool withGeometry, [CanBeNull] string whereClause, [CanBeNull] ICollection<DataParameter> parameters, [CanBeNull] string orderClause)
        {
            return base.GetRows(withGeometry, whereClause, parameters, orderClause);
        }

        /// <summary>
        /// Gets rows in rows collection defined with a sql.
        /// </summary>
        /// <returns>Array of rows matching Sql statement.</returns>
        /// <param name="sql">Sql statement to populate Rows collection.</param>
        /// <param name="withGeometry">Whether or not to populate Geometry property of each row.</param>
        [NotNull]
        [Obsolete("Use a query instead.", true)]
        public new Rows GetRowsWithSql(bool withGeometry, string sql)
        {
            return base.GetRowsWithSql(withGeometry, sql);
        }

        /// <summary>
        /// Gets rows in rows collection defined with a sql.
        /// </summary>
        /// <returns>Array of rows matching Sql statement.</returns>
        /// <param name="sql">Sql statement to populate Rows collection.</param>
        /// <param name="withGeometry">Whether or not to populate Geometry property of each row.</param>
        /// <param name="parameters">Collection of parameters to join in query.</param>
        [NotNull]
        [Obsolete("Use a Data.DAL.Queries.Query instead, or the parts of a Query (Condition, ...)", true)]
        public new Rows GetRowsWithSql(bool withGeometry, string sql, ICollection<DataParameter> parameters)
        {
            return base.GetRowsWithSql(withGeometry, sql, parameters);
        }

        /// <summary>
        /// Gets rows from this Table matching a condition, with or without joining.
        /// </summary>
        /// <returns>Rows matching the condition and joining tables criteria provided</returns>
        /// <param name="condition">The condition criteria with which rows are fetched.</param>
        /// <param name="orderBy">List of expressions to sort the results by. Expressions cannot be System.Strings but must be instances of DAL.Queries.OrderByExpressions.</param>
        [Exception.DelegationMethod]
        public IEnumerable<Autodesk.Map.IM.Data.Row> GetRows(Condition condition, params OrderByExpression[] orderBy)
        {
            // No receptacle table and no joins, so the single-table path below builds its own
            // table alias.
            return GetRows(null, null, condition, orderBy);
        }

        /// <summary>
        /// Gets rows from this Table matching a condition, with or without joining.
        /// </summary>
        /// <remarks>Attribute values will loaded in the Attributes collection of each returned Row instance. However, if the geometry is set to be returned in the query, it will not be loaded automatically but only upon request for the geometry of the returned Rows.</remarks>
        /// <returns>Rows matching the condition and joining tables criteria provided</returns>
        /// <param name="joinTables">Additional Tables to join with in the query.</param>
        /// <param name="condition">The condition criteria with which rows are fetched.</param>
        /// <param name="orderBy">List of expressions to sort the results by. Expressions cannot be <c>System.String</c>s but must be instances of <c>DAL.Queries.OrderByExpressions</c>.</param>
        [Exception.DelegationMethod]
        public IEnumerable<Autodesk.Map.IM.Data.Row> GetRows(ICollection<AbstractQueryTable>? joinTables, Condition? condition, params OrderByExpression[] orderBy)
        {
            // A null receptacle lets the full overload create the default alias.
            return GetRows(null, joinTables, condition, orderBy);
        }

        /// <summary>
        ///  Gets rows from the given tables according to the condition, with or without joining.
        /// </summary>
        /// <param name="condition">The condition criteria with which rows are fetched, including/joining the right tables.</param>
        /// <param name="thisTable">The table receptacle that will hold the values for rows of this table or null for an auto-generated  one.</param>
        /// <param name="joinTables">Additional Tables to join with in the query.</param>
        /// <param name="orderBy">List of expressions to sort the results by. Expressions cannot be <c>System.String</c>s but must be instances of <c>DAL.Queries.OrderByExpression"</c>.</param>
        /// <returns>Rows matching the condition and joining tables criteria provided.</returns>
        public IEnumerable<Autodesk.Map.IM.Data.Row> GetRows(AbstractQueryTable? thisTable, ICollection<AbstractQueryTable>? joinTables, Condition? condition, params OrderByExpression[] orderBy)
        {
            // The alias "f" is used when the caller supplies no table. Conditions and order
            // expressions passed in must refer to this same table object, or their fields will not
            // bind to the selected columns.
            AbstractQueryTable t = thisTable ?? new QTable(this, "f");
            // Every attribute column of this table is selected, in schema order, so that each
            // result record lines up with a full Row of this table.
            AbstractExpression[] selectColumns = new AbstractExpression[Attributes.Count];
            for (int i = 0; i < selectColumns.Length; i++)
            {
                // Only columns of this table are selected. Joined tables can appear in the
                // condition but contribute no columns to the result.
                selectColumns[i] = new QField(t, Attributes[i].Name);
            }
            List<AbstractQueryTable> qTables = new List<AbstractQueryTable>();
            // This table must come first in the FROM list, with any joined tables after it.
            qTables.Add(t);
            if (joinTables != null)
            {
                foreach (AbstractQueryTable i_table in joinTables)
                {
                    qTables.Add(i_table);
                }
            }
            // A null condition or an empty orderBy is passed straight to the query builder, which
            // decides whether to leave out the WHERE or ORDER BY part.
            Query query = new Query();
            query.Select(selectColumns)
                 .From(qTables.ToArray())
                 .Where(condition)
                 .OrderBy(orderBy);
            // The query is translated for this connection's provider before it runs, so the same
            // query object can target different database dialects.
            return base.GetRowsWithQuery(query.Translate(Connection));
        }

        /// <summary>
        /// Gets rows from this Table as defined by the query.
        /// </summary>
        /// <remarks>Attribute values will loaded in the Attributes collection of each returned Row instance. However, if the geometry is set to be returned in the query, it will not be loaded automatically but only upon request for the geometry of the returned Rows.</remarks>
        /// <returns>Rows matching the condition and joining tables criteria provided</returns>
        /// <param name="query">The query with which rows are fetched.</param>
        [Exception.DelegationMethod]
        public IEnumerable<Autodesk.Map.IM.Data.Row> GetRowsWithQuery([NotNull] Query query)
        {
            // The check is made here because Translate would otherwise fail with a less clear
            // error.
            if (query == null)
            {
                throw new ArgumentNullException(nameof (query));
            }
            return base.GetRowsWithQuery(query.Translate(Connection));
        }
        #endregion

        #region Row Keys

        /// <summary>
        /// Gets row keys for rows where clause.
        /// </summary>
        /// <param name="whereClause">Where clause to apply to the selection of rows.</param>
        /// <returns>List of keys.</returns>
        [NotNull]
        public new ArrayList GetRowKeys ([CanBeNull]string whereClause)
        {
            return base.GetRowKeys(whereClause);
        }

        /// <summary>
        /// Gets row keys for rows where clause.
        /// </summary>
        /// <param name="whereClause">Where clause to apply to the selection of rows.</param>
        /// <param name="parameters">Collection of parameters to join in query.</param>
        /// <returns>List of keys.</returns>
        [NotNull]
        public new ArrayList GetRowKeys([CanBeNull] string whereClause, [CanBeNull]ICollection<DataParameter> parameters)
        {
            return base.GetRowKeys(whereClause, parameters);
        }

        #endregion

        #region Row Count

        /// <summary>
        /// The number of rows matching the where clause.
        /// </summary>
        /// <param name="whereClause">Where clause to apply to the selection of rows.</param>
        /// <returns>Row count.</returns>        
        public new long GetRowCount ([CanBeNull]string whereClause)
        {
            return base.GetRowCount(whereClause);
        }

        /// <summary>
        /// The number of rows matching the where clause.
        /// </summary>
        /// <param name="whereClause">Where clause to apply to the selection of rows.</param>
        /// <param name="parameters">Collection of parameters to join in query.</param>
        /// <returns>Row count.</returns>        
        public new long GetRowCount([CanBeNull] string whereClause, [CanBeNull] ICollection<DataParameter> parameters)
        {
            return base.GetRowCount(whereClause, parameters);
        }

        #endregion

        #region Row Delete

        /// <summary>
        /// Deletes a single row from the database.
        /// </summary>
        /// <param name="key">Primary key value of row to be deleted.</param>
        /// <returns>Whether the Row has been deleted or not.</returns>        
        /// <exception cref="Autodesk.Map.IM.Data.ColumnValueException">If key parameter is <c>null</c> or value is wrong type for table primary key.</exception>
        public new bool DeleteRow ([NotNull]object key)
        {
            return base.DeleteRow(key);
        }

        /// <summary>
        /// Deletes a single row from the database.
        /// </summary>
        /// <param name="row">The row (with primary key value set) to be deleted.</param>
        /// <returns>Whether the Row has been deleted or not.</returns>        
        /// <exception cref="Autodesk.Map.IM.Data.ColumnValueException">If key parameter is <c>null</c> or value is wrong type for table primary key.</exception>
        public new bool DeleteRow ([NotNull]Row row)
        {
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }
            // Deletes by the row's current primary key value. A row whose key is unset is handled
            // by the key overload's own rules.
            return base.DeleteRow(row.Attributes.PrimaryKey.Value);
        }

        /// <summary>
        /// Deletes all rows as defined by the where clause. If no where clause is provided, then all records are deleted.
        /// </summary>
        /// <param name="whereClause">Where clause to apply to the selection of rows.</param>
        /// <returns>Whether the Row(s) were deleted or not.</returns>        
        public new bool DeleteRow ([CanBeNull]string whereClause)
        {
            return base.DeleteRow(whereClause);
        }

        /// <summary>
        /// Deletes all rows as defined by the where clause. If no where clause is provided, then all records are deleted.
        /// </summary>
        /// <param name="whereClause">Where clause to apply to the selection of rows.</param>
        /// <param name="parameters">Collection of parameters to join in query.</param>
        /// <returns>The number of deleted rown.</returns>        
        public new int DeleteRows([CanBeNull] string whereClause, [CanBeNull] ICollection<DataParameter> parameters)
        {
            return base.DeleteRows(whereClause, parameters);
        }

        /// <summary>
        /// Deletes all rows that match the primary key column values as defined by the key array.
        /// </summary>
        /// <param name="idArray">Array of primary key values as an <c>IEnumerable</c> collection of values.</param>
        /// <returns>The number of deleted rows.</returns>        
        public new int DeleteRows([NotNull] ICollection idArray)
        {
            return base.DeleteRows(idArray);
        }

        /// <summary>
        /// Deletes all rows of the given collection.
        /// </summary>
        /// <param name="rows">Collection of rows to be deleted.</param>
        /// <returns>The number of deleted rows or zero</returns>        
        public new int DeleteRows ([NotNull] Rows rows)
        {
            return base.DeleteRows(rows);
        }

        #endregion

        #region Additional Rows Methods


        /// <summary>
        /// Populates a filter in-clause on a specific column that returns the filtered data (as a collection of result rows at the end).
        /// <remarks>
        /// This method allows much larger input collections, essentially reaching the values parameter count limitation of 255 values for SQL common syntax.
        /// </remarks>
        /// </summary>
        /// <param name="filterColumn">Column name to apply filter on</param>
        /// <param name="filter">filter as column values (attribute Value) enumeration</param>
        /// <param name="returnColumns">Columns, of the selected rows, to return/expose in resulting dynamic Rows array.</param>
        /// <exception cref="Autodesk.Map.IM.Data.Provider.DataConnectionException">If failed to build/execute query.</exception>
        /// <returns>Collection of rows that matched the filter and exposing the requested columns.</returns>
        public IEnumerable<Record> GetRecords([NotNull] string filterColumn, [NotNull] IEnumerable filter, [NotNull] params string[] returnColumns)
        {
            // Arguments are checked in reverse order of the parameter list, so when several are
            // invalid the exception names returnColumns first.
            if (returnColumns == null)
            {
                throw new ArgumentNullException("returnColumns");
            }
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }
            // An empty column name is rejected the same way as null, with ArgumentNullException.
            if (string.IsNullOrEmpty(filterColumn))
            {
                throw new ArgumentNullException("filterColumn");
            }
            QTable t = new QTable(ITable);
            Query query = new Query();
            // Each return column becomes a field on the same table alias, in the order the caller
            // listed them. No names means an empty select list.
            AbstractExpression[] columns = (from name in returnColumns select new QField(t, name)).ToArray();
            // The select and from part is built once and reused for every chunk; only the WHERE
            // clause changes per chunk.
            SelectFromQuery q = query.Select(columns).From(t);
            // A single IN over all filter values could go over the provider's limit on parameters,
            // so the condition is split below into chunks the connection can accept.
            SplittableCondition condition = new QField(t, filterColumn).In(filter);
            IEnumerable<Record> result = null;
            // Each chunk runs as its own query and the results are concatenated. Rows are not
            // de-duplicated across chunks, and ordering holds only within each chunk.
            foreach (Condition splitCondition in condition.Split(Connection))
            {
                if (result == null)
                {
                    // Execute is called once per chunk while the loop runs. Concat only joins the
                    // already returned enumerables, so how lazily each one reads is up to Execute.
                    result = q.Where(splitCondition).Execute(Connection);
                }
                else
                {
                    result = result.Concat(q.Where(splitCondition).Execute(Connection));
                }
            }
            // An empty filter can give no chunks at all, and then an empty array is returned
            // instead of null.
            return result ?? new Record[0];
        }        

        /// <summary>
        /// Populates a filter in-clause on a specific column that returns the count of records satisfying the filter.
        /// <remarks>
        /// This method allows much larger input collections, essentially reaching the values parameter count limitation of 255 values for SQL common syntax.
        /// </remarks>
        /// </summary>
        /// <param name="filterColumn">Column name to apply filter on</param>
        /// <param name="filter">filter as column values (attribute Value) enumeration</param>
        /// <exception cref="Autodesk.Map.IM.Data.Provider.DataConnectionException">If failed to build/execute query.</exception>
        /// <returns>The count of records that match the filter(s).</returns>
        public long GetRowCount([NotNull] string filterColumn, [NotNull] IEnumerable filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }
            if (string.IsNullOrEmpty(filterColumn))
            {
                throw new ArgumentNullException("filterColumn");
            }
            // Same chunking as GetRecords, but only a count is selected for each chunk.
            QTable t = new QTable(ITable);
            Query query = new Query();
            SelectFromQuery q = query.Select(Expression.Count).From(t);
            SplittableCondition condition = new QField(t, filterColumn).In(filter);
            long count = 0;
            foreach (Condition splitCondition in condition.Split(Connection))
            {
                // The chunk counts are summed into a long. Each count query returns one record,
                // and a null count reads as 0. If filter values repeat across chunks, a row can be
                // counted more than once.
                count += q.Where(splitCondition).Execute(Connection).First().GetInt64(0, 0L);
            }
            // An empty filter gives no chunks, so the result is 0.
            return count;
        }
        #endregion
    }
}
