using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using SchemaElements = Autodesk.Map.IM.Data.DAL.SqLite.Schema;
using DbException = Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.Data.DAL.SqLite
{
    #region SqLiteSchemaInfo Class
    /// <summary>
    /// Schema informations for database DataLinks to SqLite Database Servers.
    /// </summary>
    public class SqLiteSchemaInfo : ISchemaInfo
    {
        #region Constants

        /// <summary>
        /// Main and temporary schemas are merged with UNION. The last column is 1 for rows from
        /// sqlite_temp_master, and it feeds SetIsTemporary.
        /// </summary>
        private const string selectTablesAndViews =
            "SELECT name, sql, CASE WHEN type = 'table' THEN 0 ELSE 1 END AS view, 0 AS temporary " +
            "FROM sqlite_master " +
            "WHERE type = 'table' OR type = 'view' " +
            "UNION " +
            "SELECT name, sql, CASE WHEN type = 'table' THEN 0 ELSE 1 END AS view, 1 AS temporary " +
            "FROM sqlite_temp_master " +
            "WHERE type = 'table' OR type = 'view'";

        // -----------------------------------------------------------------------

        private const string parameterName = "name";

        /// <summary>
        /// Same as the query above, but limited to one name through the :name parameter bound in
        /// ReadTable.
        /// </summary>
        private const string selectTableOrView =
            "SELECT name, sql, CASE WHEN type = 'table' THEN 0 ELSE 1 END AS view, 0 AS temporary " +
            "FROM sqlite_master " +
            "WHERE (type = 'table' OR type = 'view') and name = :name " +
            "UNION " +
            "SELECT name, sql, CASE WHEN type = 'table' THEN 0 ELSE 1 END AS view, 1 AS temporary " +
            "FROM sqlite_temp_master " +
            "WHERE (type = 'table' OR type = 'view') and name = :name";

        // -----------------------------------------------------------------------

        private const string analyzeSchema = "ANALYZE";

        // -----------------------------------------------------------------------

        private const string vacuumizeSchema = "VACUUM";

        // -----------------------------------------------------------------------

        private const string statisticsTable = "sqlite_stat1";

        #endregion Constants

        #region Member Variables

        private readonly Provider.Connection connection;

        private AVLTree<string, SchemaElements.SqLiteTable> tables;

        private bool allTablesRead;

        private WeakReferenceHashMap<string, SchemaElements.SqLiteServerTimeStamp> cachedTimeStamps;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection"></param>
        public SqLiteSchemaInfo(Provider.Connection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            this.connection = connection;
        }
        #endregion Constructors

        #region ISchemaInfo Members
        /// <inheritdoc />
        [DelegationMethod]
        IEnumerable<ITable> ISchemaInfo.GetAllTables()
        {
            foreach (var table in GetAllTables())
            {
                yield return table;
            }
        }

        /// <inheritdoc />
        [DelegationMethod]
        IEnumerable<ITable> ISchemaInfo.GetAllViews()
        {
            foreach (var table in GetAllViews())
            {
                yield return table;
            }
        }

        /// <inheritdoc />
        [DelegationMethod]
        ITable ISchemaInfo.GetTable(string name)
        {
            return GetTable(name);
        }

        /// <inheritdoc />
        [DelegationMethod]
        bool ISchemaInfo.TryGetTable(string name, out ITable table)
        {
            SchemaElements.SqLiteTable sqLiteTable;
            if (TryGetTable(name, out sqLiteTable))
            {
                table = sqLiteTable;
                return true;
            }

            table = null;
            return false;
        }

        /// <inheritdoc />
        [DelegationMethod]
        ITable ISchemaInfo.CreateVirtualTableFor(Provider.DataReader reader)
        {
            return CreateVirtualTableFor(reader);
        }

        /// <inheritdoc />
        [DelegationMethod]
        IAttribute ISchemaInfo.CreateAttribute(
            string name, bool nullable,
            DataType dataType,
            int? precision, int? scale, int? size,
            object defaultValue)
        {
            return CreateAttribute(
                name, nullable, dataType,
                precision, scale, size,
                defaultValue);
        }

        /// <inheritdoc />
        [DelegationMethod]
        IAttribute ISchemaInfo.CreateAttributeDatabaseDependent(
            string name, bool nullable,
            DataType dataType,
            int? precision, int? scale, int? size,
            string defaultExpression)
        {
            return CreateAttributeDatabaseDependent(
                name, nullable, dataType,
                precision, scale, size,
                defaultExpression);
        }

        /// <inheritdoc />
        [DelegationMethod]
        ITable ISchemaInfo.CreateTable(
        string name,
        IList<IAttribute> attributes,
        string primaryKeyName,
        ICollection<IAttribute> primaryKey,
        IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints)
        {
            return CreateTable(
                name,
                attributes, primaryKeyName, primaryKey, uniqueConstraints);
        }

        /// <inheritdoc />
        [DelegationMethod]
        ITable ISchemaInfo.CreateTemporaryTable(
			string name,
			IList<IAttribute> attributes,
			string primaryKeyName,
			ICollection<IAttribute> primaryKey,
			IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints)
    {
        return CreateTemporaryTable(
            name,
            attributes, primaryKeyName, primaryKey, uniqueConstraints);
    }

        /// <inheritdoc />
        [DelegationMethod]
        ITable ISchemaInfo.CreateView(
            string name,
            IList<IAttribute> attributes,
            ICollection<KeyValuePair<IAttribute, IAttribute>> constraintAttributes)
        {
            return CreateView(name, attributes, constraintAttributes, true);
        }

        /// <inheritdoc />
        [DelegationMethod]
        ITable ISchemaInfo.CreateView(string name, string viewDefinition)
        {
            return CreateView(name, viewDefinition, true);
        }

        /// <inheritdoc />
        [DelegationMethod]
        ITable ISchemaInfo.CreateView(string name, string viewDefinition, bool replace)
        {
            return CreateView(name, viewDefinition, replace);
        }

        /// <inheritdoc />
        [DelegationMethod]
        ITable ISchemaInfo.CreateView(
            string name,
            IList<IAttribute> attributes,
			ICollection<KeyValuePair<IAttribute, IAttribute>> constraintAttributes,
            bool replace)
        {
            return CreateView(name, attributes, constraintAttributes, replace);
        }

        /// <inheritdoc />
        [DelegationMethod]
        IServerTimeStamp ISchemaInfo.GetServerTimeStamp(TimeStampType type)
        {
            return GetServerTimeStamp(type);
        }

        #endregion ISchemaInfo Members

        #region Public Methods

        /// <summary>
        /// Returns all tables of the database for the respective model.
        /// </summary>
        /// <returns>Returns an instance of <see cref="IEnumerable{T}">IEnumerable&lt;SqLiteTable&gt;</see>.</returns>
        public IEnumerable<SchemaElements.SqLiteTable> GetAllTables()
        {
            if (!allTablesRead)
            {
                ReadAllTables();
            }

            // The values are copied before yielding because callers may look up tables while
            // enumerating, and TryGetTable can write into the cache during iteration.
            List<SchemaElements.SqLiteTable> validTables = new List<SchemaElements.SqLiteTable>(tables.Values);

            foreach (SchemaElements.SqLiteTable table in validTables)
            {
                // Null entries mark removed or unknown names and are skipped, as are virtual
                // tables.
                if (table != null && !table.IsVirtual)
                {
                    yield return table;
                }
            }
        }

        /// <summary>
        /// Returns all view tables of the database.
        /// </summary>
        /// <returns>Returns an instance of <see cref="IEnumerable{T}">IEnumerable&lt;SqLiteTable&gt;</see>.</returns>
        public IEnumerable<SchemaElements.SqLiteTable> GetAllViews()
        {
            foreach (SchemaElements.SqLiteTable table in GetAllTables())
            {
                if (table.IsView)
                {
                    yield return table;
                }
            }
        }

        /// <summary>
        /// Returns the table or view of the respective name
        /// </summary>
        /// <param name="name">The name of the schema element</param>
        /// <returns>Returns the table of the respective name.</returns>
        [DelegationMethod]
        public SchemaElements.SqLiteTable GetTable(string name)
        {
            SchemaElements.SqLiteTable table;
            if (!TryGetTable(name, out table))
            {
                throw new TableNotFoundException(name, connection);
            }
            return table;
        }

        /// <summary>
        /// Tests whether the table or view of the respective name exists.
        /// </summary>
        /// <param name="name">The name of the table.</param>
        /// <param name="table">On exit, contains the table, if it exists.</param>
        /// <returns>Returns true if the table exists, otherwise false.</returns>
        public bool TryGetTable(string name, out SchemaElements.SqLiteTable table)
        {
            if (!allTablesRead)
            {
                ReadAllTables();
            }

            // A name that is not in the cache is treated as absent; no database query is made for
            // it here.
            if (!tables.TryGetValue(name, out table))
            {
                return false;
            }
            // Virtual tables describe query results, not schema objects. Their entry is cleared so
            // they never count as existing tables.
            if (table != null && table.IsVirtual)
            {
                tables[name] = null;
                table = null;
                return false;
            }
            // A stored null marks a name known not to exist, for example after ReadTable found no
            // row.
            return table != null;
        }

        /// <inheritdoc/>
        public bool TableNameIsValidOnDb(string tableName)
        {
            SchemaElements.SqLiteTable table;
            if (TryGetTable(tableName, out table))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Creates a new virtual table for the resulting data frame from a reader.
        /// </summary>
        /// <param name="reader">The reader containing the result.</param>
        /// <returns>Returns the new created table.</returns>
        [DelegationMethod]
        public SchemaElements.SqLiteTable CreateVirtualTableFor(Provider.DataReader reader)
        {
            // The result is not added to the cache. Lookups by name never return it.
            return new SchemaElements.SqLiteTable(connection, reader);
        }

        /// <summary>
        /// Creates an attribute.
        /// </summary>
        /// <param name="name">The attribute's name.</param>
        /// <param name="nullable">Indicates whether the column may have null values.</param>
        /// <param name="dataType">The attribute's data type.</param>
        /// <param name="precision">The attribute's precision.</param>
        /// <param name="scale">The attribute's scale.</param>
        /// <param name="size">The attribute's size.</param>
        /// <param name="defaultValue">The attribute's default value (or null).</param>
        /// <returns>Returns an instance of <see cref="IAttribute"/>.</returns>
        [DelegationMethod]
        public SchemaElements.SqLiteAttribute CreateAttribute(
            string name, bool nullable,
            DataType dataType,
            int? precision, int? scale, int? size,
            object defaultValue)
        {
            return new SchemaElements.SqLiteAttribute(
                name, nullable, dataType,
                precision, scale, size, GetDefaultAttributeLengthUnit(), defaultValue);
        }

        /// <summary>
        /// Creates an attribute using an expression which is specific
        /// to the database system for its default value.
        /// </summary>
        /// <param name="name">The attribute's name.</param>
        /// <param name="nullable">Indicates whether the column may have null values.</param>
        /// <param name="dataType">The attribute's data type.</param>
        /// <param name="precision">The attribute's precision.</param>
        /// <param name="scale">The attribute's scale.</param>
        /// <param name="size">The attribute's size.</param>
        /// <param name="defaultExpression">The attribute's default SQL expression (or null).</param>
        /// <returns>Returns an instance of <see cref="IAttribute"/>.</returns>
        [DelegationMethod]
        public SchemaElements.SqLiteAttribute CreateAttributeDatabaseDependent(
            string name, bool nullable,
            DataType dataType,
            int? precision, int? scale, int? size,
            string defaultExpression)
        {
            return new SchemaElements.SqLiteAttribute(
                name, nullable, dataType,
                precision, scale, size, GetDefaultAttributeLengthUnit(), defaultExpression);
        }

        /// <summary>
        /// Creates a new table.
        /// </summary>
        /// <param name="name">The table's name.</param>
        /// <param name="attributes">The table's attributes.</param>
        /// <param name="primaryKeyName">The table's primary constraint name. Can be null.</param>
        /// <param name="primaryKeyAttributes">The attributes forming the primary key.</param>
        /// <param name="uniqueConstraints">The table's unique constraints.</param>
        /// <returns>Returns an instance of <see cref="SqLiteTable"/>.</returns>
        [DelegationMethod]
        public SchemaElements.SqLiteTable CreateTable(
            string name,
            IList<IAttribute> attributes,
            string primaryKeyName,
            ICollection<IAttribute> primaryKeyAttributes,
            IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints)
        {
            InternalCreateTable(name, attributes, primaryKeyName, primaryKeyAttributes, uniqueConstraints, false);

            // Reading the new table back both adds it to the cache and returns its schema as the
            // database reports it.
            SchemaElements.SqLiteTable table = (SchemaElements.SqLiteTable)ReadTable(name);

            return table;
        }

        /// <summary>
        /// Creates a new temporary table that exists only for the duration of the connection.
        /// </summary>
        /// <param name="name">The table's name.</param>
        /// <param name="attributes">The table's attributes.</param>
        /// <param name="primaryKeyName">The table's primary constraint name. Can be null.</param>
        /// <param name="primaryKeyAttributes">The attributes forming the primary key.</param>
        /// <param name="uniqueConstraints">The table's unique constraints.</param>
        /// <returns>Returns an instance of <see cref="SqLiteTable"/>.</returns>
        [DelegationMethod]
        public SchemaElements.SqLiteTable CreateTemporaryTable(
            string name,
            IList<IAttribute> attributes,
            string primaryKeyName,
            ICollection<IAttribute> primaryKeyAttributes,
            IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints)
        {
            InternalCreateTable(name, attributes, primaryKeyName, primaryKeyAttributes, uniqueConstraints, true);

            SchemaElements.SqLiteTable table = (SchemaElements.SqLiteTable)ReadTable(name);

            return table;
        }

        /// <summary>
        /// Creates a new view.
        /// </summary>
        /// <param name="name">The view's name.</param>
        /// <param name="attributes">The attributes from the tables listed in constraintAttributes based on the following SELECT-Statement: <c>SELECT &lt;Attributes&gt; FROM &lt;Tables and Attributes in constraintAttributes&gt; Where &lt;constraintAttributes&gt;</c>.</param>
        /// <param name="constraintAttributes">The attribute constraints (used for the WHERE-Clause).</param>
        /// <param name="replace">Indicates whether to replace an existing view of the same name.</param>
        /// <returns>Returns an instance of <see cref="SqLiteTable"/>.</returns>
        [NotNull]
        public SchemaElements.SqLiteTable CreateView(
            [NotNull] string name,
            [NotNull] IList<IAttribute> attributes,
            [NotNull] ICollection<KeyValuePair<IAttribute, IAttribute>> constraintAttributes,
            bool replace)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(parameterName);
            }
            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }

            if (constraintAttributes == null)
            {
                throw new ArgumentNullException("constraintAttributes");
            }
            
            // Each table appears once in FROM, even when several attributes or constraints refer
            // to it, because the set collects distinct tables.
            Autodesk.Map.IM.Collections.Generic.HashSet<ITable> tables = new Autodesk.Map.IM.Collections.Generic.HashSet<ITable>();
            StringBuilder viewDefinition = new StringBuilder();

            // Every table is aliased as its name plus "_tbl". For example, attributes A.x and B.y
            // with the constraint A.id = B.aid give "SELECT A_tbl.x, B_tbl.y FROM A A_tbl, B B_tbl
            // WHERE A_tbl.id = B_tbl.aid", with FROM in the set's iteration order.
            viewDefinition.Append("SELECT ");
            foreach (IAttribute attribute in attributes)
            {
                tables.Put(attribute.Table);
                viewDefinition.Append(attribute.Table.Name);
                viewDefinition.Append("_tbl");
                viewDefinition.Append(".");
                viewDefinition.Append(attribute.Name);
                viewDefinition.Append(", ");
            }
            // Removes the trailing ", " after the last selected column.
            viewDefinition.Remove(viewDefinition.Length - 2, 2);

            viewDefinition.Append(" FROM ");
            foreach (KeyValuePair<IAttribute, IAttribute> relationship in constraintAttributes)
            {
                tables.Put(relationship.Key.Table);
                tables.Put(relationship.Value.Table);
            }
            foreach (ITable table in tables)
            {
                viewDefinition.Append(table.Name);
                viewDefinition.Append(" ");
                viewDefinition.Append(table.Name);
                viewDefinition.Append("_tbl");
                viewDefinition.Append(", ");
            }
            viewDefinition.Remove(viewDefinition.Length - 2, 2);

            if (constraintAttributes.Count > 0)
            {
                viewDefinition.Append(" WHERE ");
            }
            foreach (KeyValuePair<IAttribute, IAttribute> relationship in constraintAttributes)
            {
                viewDefinition.Append(relationship.Key.Table.Name);
                viewDefinition.Append("_tbl");
                viewDefinition.Append(".");
                viewDefinition.Append(relationship.Key.Name);
                viewDefinition.Append(" = ");
                viewDefinition.Append(relationship.Value.Table.Name);
                viewDefinition.Append("_tbl");
                viewDefinition.Append(".");
                viewDefinition.Append(relationship.Value.Name);
                viewDefinition.Append(" AND ");
            }
            // Removes the trailing " AND " after the last condition.
            if (constraintAttributes.Count > 0)
            {
                viewDefinition.Remove(viewDefinition.Length - 5, 5);
            }

            return CreateView(name, viewDefinition.ToString(), replace);
        }

        /// <summary>
        /// Creates a new view.
        /// </summary>
        /// <param name="name">The view's name.</param>
        /// <param name="viewDefinition">The view's definition.</param>
        /// <param name="replace">Indicates whether to replace an existing view of the same name.</param>
        /// <returns>Returns an instance of <see cref="ITable"/>.</returns>
        [NotNull]
        public SchemaElements.SqLiteTable CreateView(
            [NotNull] string name,
            [NotNull] string viewDefinition,
            bool replace)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(parameterName);
            }
            if (String.IsNullOrEmpty(viewDefinition))
            {
                throw new ArgumentNullException("viewDefinition");
            }

            // Replacing applies only to views. A regular table with the same name raises
            // NameAlreadyUsedException instead of being dropped.
            if (replace)
            {
                SchemaElements.SqLiteTable oldView;
                if (TryGetTable(name, out oldView))
                {
                    if (oldView.IsView)
                    {
                        oldView.Drop(true);
                    }
                    else
                    {
                        throw new DbException.NameAlreadyUsedException(String.Format(Properties.Resources.ExceptionTextCantReplaceTableWithView, name), null);
                    }
                }
            }

            StringBuilder viewDefinitionCmd = new StringBuilder();

            viewDefinitionCmd.Append("CREATE ");
            viewDefinitionCmd.Append("VIEW ");
            viewDefinitionCmd.Append(name);
            viewDefinitionCmd.Append(" AS ");

            // Parentheses around the whole definition are stripped because CREATE VIEW ... AS
            // expects a bare SELECT. For example, "(SELECT a FROM t)" becomes "SELECT a FROM t".
            string actualViewDefinition = viewDefinition.Trim();
            if (actualViewDefinition.StartsWith("(", StringComparison.Ordinal) &&
                actualViewDefinition.EndsWith(")", StringComparison.Ordinal))
            {
                actualViewDefinition = actualViewDefinition.Remove(0, 1);
                actualViewDefinition = actualViewDefinition.Remove(actualViewDefinition.Length - 1, 1);
            }
            viewDefinitionCmd.Append(actualViewDefinition);

            using (Provider.Command command = connection.CreateCommand())
            {
                command.CommandText = viewDefinitionCmd.ToString();
                command.FixWhiteSpaceInCommandText();
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (DbException.DatabaseException exception)
                {
                    // Database errors from CREATE VIEW are reported as an invalid definition.
                    throw new DbException.InvalidViewDefinitionException(exception);
                }
            }

            // The new view is read back so the cache and the returned object reflect what the
            // database stored.
            SchemaElements.SqLiteTable table = (SchemaElements.SqLiteTable)ReadTable(name);

            return table;
        }

        /// <summary>
        /// Gets the current date and time of the server.
        /// </summary>
        /// <param name="type">Indicates whether date and time should be returned.</param>
        /// <returns>Returns date and time of the server.</returns>
        public SchemaElements.SqLiteServerTimeStamp GetServerTimeStamp(TimeStampType type)
        {
            // Year maps to the date function and TimeOfDay to the time function. Value and any
            // unlisted type fall back to the full timestamp.
            switch (type)
            {
                case TimeStampType.Value:
                case TimeStampType.ServerDateTime:
                    return GetServerTimeStamp("current_timestamp");

                case TimeStampType.ServerDate:
                case TimeStampType.Year:
                    return GetServerTimeStamp("current_date");

                case TimeStampType.ServerTime:
                case TimeStampType.TimeOfDay:
                    return GetServerTimeStamp("current_time");

                default:
                    return GetServerTimeStamp("current_timestamp");
            }
        }

        /// <summary>
        /// Collects statistical information about the contents of tables and indices.
        /// </summary>
        public void Analyze()
        {
            // ANALYZE fills SQLite's statistics tables, which the query planner uses.
            using (Provider.Command analyze = new Provider.Command(analyzeSchema, connection))
            {
                analyze.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Rebuilds the schema.
        /// </summary>
        public void Vacuum()
        {
            // VACUUM rebuilds the database file to reclaim free pages.
            using (Provider.Command analyze = new Provider.Command(vacuumizeSchema, connection))
            {
                analyze.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the version corresponding to the schema.
        /// </summary>
        /// <returns>Returns an instance of <see cref="Autodesk.Map.IM.Data.DAL.Schema.IDatabaseVersion"/>.</returns>
        [Obsolete("Moved to SqLiteSchemaInfo.", true)]
        public IDatabaseVersion GetDatabaseVersion()
        {
            IDatabaseVersion databaseVersion = new SqLiteDatabaseInfo(connection).GetDatabaseVersion();
            return new CommonDatabaseVersion(databaseVersion.FullVersionString);
        }

        /// <inheritdoc/>
        public AttributeLengthUnit GetDefaultAttributeLengthUnit()
        {
            // Attribute sizes for this provider are counted in characters.
            return AttributeLengthUnit.Character;
        }

        /// <inheritdoc/>
        public void PreFetch([NotNull] ICollection<string> tableNames)
        {
        }
        #endregion Public Methods

        #region Internal Methods
        /// <summary>
        /// A list holding an attribute of another provider fails the cast with
        /// InvalidCastException, which is attributed to the caller.
        /// </summary>
        [BlameCallerForException(typeof(InvalidCastException))]
        internal static List<SchemaElements.SqLiteAttribute> ConvertList(IList<IAttribute> attributes)
        {
            // A null list passes through as null rather than as an empty list.
            if (attributes == null)
            {
                return null;
            }
            List<SchemaElements.SqLiteAttribute> result = new List<SchemaElements.SqLiteAttribute>(attributes.Count);
            for(int i=0; i<attributes.Count; i++)
            {
                result.Add((SchemaElements.SqLiteAttribute)attributes[i]);
            }
            return result;
        }

        /// <summary>
        /// Add entry in geometry_columns table.
        /// </summary>
        /// <param name="tableName">The table name.</param>
        /// <param name="geomColName">The geometry_column name.</param>
        /// <param name="geometryType">The geometry type.</param>
        /// <param name="geometryDetailType">The geometry detail type.</param>
        /// <param name="dimension">The coordinate dimension.</param>
        /// <param name="srid">The spatial_ref_system ID.</param>
        /// <param name="geomFormat">The geometry format.</param>
        public void CreateGeometryColumnEntry(string tableName, string geomColName, int geometryType,
            int geometryDetailType, int dimension, long? srid, string geomFormat)
        {
            // The table and column names come from SqLiteConstants. The values are inserted in the
            // same order as the attribute array.
            ITable geomColsTable = GetTable(SqLiteConstants.GeometryColumnsTableName);
            geomColsTable.Insert(
                new IAttribute[] {
                        geomColsTable.GetAttribute(SqLiteConstants.GeometryColumnsTableFTableNameColumnName),
                        geomColsTable.GetAttribute(SqLiteConstants.GeometryColumnsFGeometryColumnColumnName),
                        geomColsTable.GetAttribute(SqLiteConstants.GeometryColumnsGeometryTypeColumnName),
                        geomColsTable.GetAttribute(SqLiteConstants.GeometryColumnsGeometryDettypeColumnName),
                        geomColsTable.GetAttribute(SqLiteConstants.GeometryColumnsCoordDimensionColumnName),
                        geomColsTable.GetAttribute(SqLiteConstants.GeometryColumnsSridColumnName),
                        geomColsTable.GetAttribute(SqLiteConstants.GeometryColumnsGeometryFormatColumnName),
                    },
                new object[] { tableName, geomColName, geometryType, geometryDetailType, dimension, srid, geomFormat }
            );
        }

        public void CreateFdoColumnEntry(string tableName, string colColName, string descCol, int fdoDataType,
            int fdoDataDetails, int len, int precision, int scale)
        {
           // Values are passed in the same order as the attribute array, so the two lists must
           // stay aligned.
           ITable fdoColsTable = GetTable(SqLiteConstants.FdoColumnsTableName);
           fdoColsTable.Insert(
                new IAttribute[] {
                        fdoColsTable.GetAttribute(SqLiteConstants.FdoColumnsFTableNameColumnName),
                        fdoColsTable.GetAttribute(SqLiteConstants.FdoColumnsFColumnNameColumnName),
                        fdoColsTable.GetAttribute(SqLiteConstants.FdoColumnsFColumnDescColumnName),
                        fdoColsTable.GetAttribute(SqLiteConstants.FdoColumnsFdoDataTypeColumnName),
                        fdoColsTable.GetAttribute(SqLiteConstants.FdoColumnsFdoDataDetailsColumnName),
                        fdoColsTable.GetAttribute(SqLiteConstants.FdoColumnsFdoDataLengthColumnName),
                        fdoColsTable.GetAttribute(SqLiteConstants.FdoColumnsFdoDataPrecisionColumnName),
                        fdoColsTable.GetAttribute(SqLiteConstants.FdoColumnsFdoDataScaleColumnName),
                    },
                new object[] { tableName, colColName, descCol, fdoDataType, fdoDataDetails, len, precision, scale }
            );

        }
        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Creates a new table.
        /// </summary>
        /// <param name="name">The table's name.</param>
        /// <param name="attributes">The table's attributes.</param>
        /// <param name="primaryKeyName">The table's primary constraint name. Can be null.</param>
        /// <param name="primaryKeyAttributes">The attributes forming the primary key.</param>
        /// <param name="uniqueConstraints">The table's unique constraints.</param>
        /// <param name="temporary"><c>true</c> if the created table is temporary (only visible for the connection) or <c>false</c> for a stable table.</param>
        internal void InternalCreateTable(
            [NotNull] string name,
            [NotNull, ItemNotNull] IList<IAttribute> attributes,
            string primaryKeyName,
            [ItemNotNull] ICollection<IAttribute> primaryKeyAttributes,
            IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints,
            bool temporary)
        {
            if (name == null)
            {
                throw new ArgumentNullException(parameterName);
            }

            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }

            // An empty column list would produce "create table x )", so it is rejected up front.
            if (attributes.Count == 0)
            {
                throw new ArgumentOutOfRangeException("attributes");
            }

            SqLiteSqlBuilder sqlBuilder = new SqLiteSqlBuilder(connection);

            /*
             SqLite doesn't automatically increment the column named "ID".
             Make it an integer primary key and it will be auto incremented.
            */
            if (primaryKeyAttributes != null && primaryKeyAttributes.Count == 1)
            {
                IAttribute pkAttrib = null;
                foreach (IAttribute a in primaryKeyAttributes)
                {
                    pkAttrib = a;
                }
                // A key that has a default, or that is a composite or non-Int64 key, is left as
                // declared and gets a separate primary key clause below.
                if (pkAttrib.DbDataType == Provider.DbDataType.Int64 && string.IsNullOrEmpty(pkAttrib.Default) && pkAttrib.GetDefaultValue() == null)
                {
                    //find matching actual attribute in the attributes list
                    //and replace it with a primary key attribute
                    for(int i=0; i<attributes.Count; i++)
                    {
                        if(string.Equals(attributes[i].Name, pkAttrib.Name, StringComparison.Ordinal))
                        {
                            // This writes into the caller's list, so after the call the caller's
                            // attributes hold the replacement column.
                            attributes[i] = new SchemaElements.SqLiteAttribute(null, -1, pkAttrib.Name, pkAttrib.Nullable, "INTEGER PRIMARY KEY", null);
                        }
                    }
                    //remove the primary key name and attributes so the primary key constraint doesn't
                    //get created later. See below.
                    primaryKeyName = null;
                    // With no key attributes left, the primary key clause below is skipped, so the
                    // key is not declared twice.
                    primaryKeyAttributes = null;
                }
            }

            /*
             Build creation command.
             */
            StringBuilder createStatement = new StringBuilder();

            // Example result: "create temporary table T (A ..., B ..., constraint PK primary key
            // (A), unique (B))".
            createStatement.Append("create");
            if (temporary)
            {
                createStatement.Append(" temporary");
            }
            createStatement.Append(" table ");
            createStatement.Append(name);
            createStatement.Append(" (");

            /* Column list, including primary key. */
            foreach (IAttribute attribute in attributes)
            {
                // A null item is reported as out of range rather than null because the list itself
                // is present.
                if (attribute == null)
                {
                    throw new ArgumentOutOfRangeException("attributes");
                }

                sqlBuilder.AppendColumnRepresentation(createStatement, attribute);
                createStatement.Append(", ");
            }

            if (primaryKeyAttributes != null && primaryKeyAttributes.Count > 0)
            {
                if (primaryKeyName != null)
                {
                    createStatement.Append("constraint ");
                    createStatement.Append(primaryKeyName);
                    createStatement.Append(' ');
                }
                createStatement.Append("primary key ");
                sqlBuilder.AppendAttributeNameList(createStatement, primaryKeyAttributes, true);
                createStatement.Append(", ");
            }

            /* Unique constraints. */
            if (uniqueConstraints != null)
            {
                foreach (KeyValuePair<string, IList<IAttribute>> pair in uniqueConstraints)
                {
                    string constraintName = pair.Key;
                    ICollection<IAttribute> uniqueAttributes = pair.Value;
                    // A unique constraint needs at least one column; an empty one would emit
                    // "unique ()".
                    if (uniqueAttributes == null || uniqueAttributes.Count == 0)
                    {
                        throw new ArgumentOutOfRangeException("uniqueConstraints");
                    }
                    if (constraintName != null)
                    {
                        createStatement.Append("constraint ");
                        createStatement.Append(constraintName);
                        createStatement.Append(' ');
                    }
                    createStatement.Append("unique ");
                    sqlBuilder.AppendAttributeNameList(createStatement, uniqueAttributes, true);
                    createStatement.Append(", ");
                }
            }

            /* Replace trailing ", " with ")". */
            createStatement.Length -= 2;
            // Every clause above ends with ", ", and at least one column always exists, so
            // trimming two characters always removes a separator.
            createStatement.Append(')');

            using (Provider.Command createCmd = new Provider.Command(createStatement.ToString(), connection))
            {
                createCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Refreshes one cache entry only after a full read has happened. Before that, the entry is
        /// loaded anyway by the first ReadAllTables.
        /// </summary>
        internal void DropCachedInformation(string tableName)
        {
            if (allTablesRead)
            {
                ReadTable(tableName);
            }
        }

        /// <summary>
        /// Looks only at the cache and never queries the database. It returns false before any read
        /// has happened.
        /// </summary>
        internal bool TryGetCachedTable(string name, out SchemaElements.SqLiteTable table)
        {
            if(tables != null)
            {
                return tables.TryGetValue(name, out table);
            }
            table = null;
            return false;
        }

        private void ReadAllTables()
        {
            // The cache compares names ignoring case, which matches SQLite's case-insensitive
            // identifiers. For example, "Parcel" and "PARCEL" are the same entry.
            if (tables == null)
            {
                tables = new AVLTree<string, SchemaElements.SqLiteTable>(StringComparer.OrdinalIgnoreCase);
            }

            using (Provider.Command command = new Provider.Command(selectTablesAndViews, connection))
            {
                using (Provider.DataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string tableName = reader.GetString(0);
                        SchemaElements.SqLiteTable table;

                        /*
                         * Is there already a table with this name?
                         */
                        if (!tables.TryGetValue(tableName, out table) || table == null)
                        {
                            /* Create new table with name. */
                            table = new SchemaElements.SqLiteTable(connection, tableName);
                            tables[tableName] = table;
                        }
                        table.SetViewDefinition(reader.GetInt32(2) == 0 ? null : ExtractViewDefinition(reader.GetString(1)));
                        table.SetIsTemporary(reader.GetInt32(3) != 0);
                    }
                }
            }
            // From here on, lookups use the cache only. Tables created later enter it through
            // ReadTable, not through a second full scan.
            allTablesRead = true;
        }

        /// <summary>
        /// Reloads one table or view from the database and stores it in the cache under the
        /// requested name. If no row matches, null is stored, which later lookups read as "does not
        /// exist".
        /// </summary>
        [NotNull]
        private SchemaElements.SqLiteTable ReadTable([NotNull] string name)
        {
            if (tables == null)
            {
                tables = new AVLTree<string, SchemaElements.SqLiteTable>(StringComparer.OrdinalIgnoreCase);
            }

            SchemaElements.SqLiteTable table = null;
            using (Provider.Command command = new Provider.Command(selectTableOrView, connection))
            {
                command.Parameters.Add(new Provider.DataParameter(parameterName, Provider.DbDataType.String, name, System.Data.ParameterDirection.Input));
                using (Provider.DataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string tableName = reader.GetString(0);

                        /*
                         * Is there already a table with this name?
                         */
                        if (!tables.TryGetValue(tableName, out table) || table == null || table.IsVirtual)
                        {
                            /* Create new table with name. */
                            table = new SchemaElements.SqLiteTable(connection, tableName);
                        }
                        table.SetViewDefinition(reader.GetInt32(2) == 0 ? null : ExtractViewDefinition(reader.GetString(1)));
                        table.SetIsTemporary(reader.GetInt32(3) != 0);
                    }
                }
            }
            // The key is the name passed in, not the name returned by the database. Because the
            // cache ignores case, both spellings map to the same entry.
            tables[name] = table;
            return table;
        }

        /// <summary>
        /// Returns the text after the first standalone "as" token in a stored CREATE VIEW
        /// statement, or null if there is none. Quoted identifiers and literals are read as single
        /// tokens, so an "as" inside them is not matched.
        /// </summary>
        private string ExtractViewDefinition(string definingSql)
        {
            int index = 0;

            /* Skip the CREATE VIEW keyword sequence. */
            string token;
            do
            {
                token = GetToken(definingSql, ref index);
                if (token == null)
                {
                    return null;
                }
            } while (!string.Equals("as", token, StringComparison.OrdinalIgnoreCase));

            // Leading white space is dropped so the returned definition starts at SELECT.
            for (; index < definingSql.Length && char.IsWhiteSpace(definingSql[index]); index++)
            {
                /* Skip white space before view definition. */
            }

            return definingSql.Substring(index);
        }

        /// <summary>
        /// Reads one token starting at index and leaves index just past it. It returns null when
        /// only white space or nothing remains.
        /// </summary>
        private string GetToken(string value, ref int index)
        {
            if (value == null || index >= value.Length)
            {
                return null;
            }

            char c = value[index];

            /* Skip leading whitespace. */
            while (char.IsWhiteSpace(c))
            {
                if (++index >= value.Length)
                {
                    return null;
                }
                c = value[index];
            }

            StringBuilder token = new StringBuilder();

            switch (c)
            {
                // Double quotes enclose an identifier. A doubled quote inside it is an escaped
                // quote, so reading continues after it.
                case '\"':
                    /* Opening character of a quoted string. */
                    token.Append(c);
                    while (++index < value.Length)
                    {
                        char c1 = value[index];

                        /* Append current character to token. */
                        token.Append(c1);

                        /* Test for closing character of quoted string. */
                        if (c1 == c)
                        {
                            index++;

                            /* Test for single quote escaping a quote. */
                            if (index >= value.Length || value[index] != c)
                            {
                                break;
                            }

                            /* Append single quote and continue reading. */
                            token.Append(c1);
                        }
                    }
                    break;

                case '\'':
                    /* Opening character of a literal value. */
                    token.Append(c);
                    while (++index < value.Length)
                    {
                        char c1 = value[index];

                        /* Append current character to token. */
                        token.Append(c1);

                        /* Test for closing character of literal value. */
                        if (c1 == c)
                        {
                            index++;

                            /* Test for single quote escaping a quote. */
                            if (index >= value.Length || value[index] != c)
                            {
                                break;
                            }

                            /* Append single quote and continue reading. */
                            token.Append(c1);
                        }
                    }
                    break;

                // Bracketed identifiers have no escape form and end at the first ']'.
                case '[':
                    /* Opening character of an identifier. */
                    token.Append(c);
                    while (++index < value.Length)
                    {
                        char c1 = value[index];

                        /* Append current character to token. */
                        token.Append(c1);

                        /* Test for closing character of identifier. */
                        if (c1 == ']')
                        {
                            index++;
                            break;
                        }
                    }
                    break;

                // A plain token runs up to the next white space. The white space is not consumed
                // and is skipped by the next call.
                default:
                    token.Append(c);
                    while (++index < value.Length)
                    {
                        char c1 = value[index];

                        /* Break when encountering whitespace. */
                        if (char.IsWhiteSpace(c1))
                        {
                            break;
                        }

                        /* Append current character to token. */
                        token.Append(c1);
                    }
                    break;
            }

            return token.ToString();
        }

        /// <summary>
        /// Returns one cached SqLiteServerTimeStamp per SQL function name, so repeated requests for
        /// the same kind of timestamp share one object. The map holds weak references, so an entry
        /// that nobody else references can be collected and is then created again on the next call.
        /// </summary>
        internal SchemaElements.SqLiteServerTimeStamp GetServerTimeStamp(string functionName)
        {
            // The field is copied into a local so that the object locked here is the same one
            // unlocked in the finally block, even if the field is replaced in the meantime.
            WeakReferenceHashMap<string, SchemaElements.SqLiteServerTimeStamp> timeStamps = cachedTimeStamps;
            try
            {
                if(timeStamps == null)
                {
                    timeStamps = new WeakReferenceHashMap<string, SchemaElements.SqLiteServerTimeStamp>(StringComparer.Ordinal);
                    // On first use the new map is locked before it is published to the field.
                    // Another thread that reads the field afterwards will block on it until this
                    // call finishes adding the first entry.
                    System.Threading.Monitor.Enter(timeStamps);
                    cachedTimeStamps = timeStamps;
                }
                else
                {
                    System.Threading.Monitor.Enter(timeStamps);
                    SchemaElements.SqLiteServerTimeStamp result;
                    if (timeStamps.TryGetValue(functionName, out result))
                    {
                        return result;
                    }
                }

                SchemaElements.SqLiteServerTimeStamp newStamp = new SchemaElements.SqLiteServerTimeStamp(connection, functionName);
                timeStamps.Add(functionName, newStamp);
                return newStamp;
            }
            finally
            {
                // timeStamps is null here only if no lock was taken, so Exit runs only after a
                // matching Enter.
                if (timeStamps != null)
                {
                    System.Threading.Monitor.Exit(timeStamps);
                }
            }
        }
        #endregion Private Methods
    }
    #endregion SqLiteSchemaInfo Class
}
