/*
 * Reads and changes the schema of a SQL Server database over one connection, and caches what it
 * learns about tables, views and synonyms in a tree keyed by name that ignores case. Single
 * lookups go through TryGetTable, which answers from the cache and falls back to ReadTable for one
 * name. GetAllTables, GetAllViews and PreFetch go through ReadUnreadTables to load many entries at
 * once, with their columns if asked. The create methods build DDL text, run it, and then call
 * ReadTable so the new object enters the cache. The server, database and schema names come lazily
 * from one query and feed the catalog prefix and the qualified object names, and the explicit
 * ISchemaInfo members forward to the typed public methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.DAL.SqlServer.Structure;
using Autodesk.Map.IM.Data.DAL.SqlServer.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Tools.Delegates;
using JetBrains.Annotations;
using IAttribute = Autodesk.Map.IM.Data.DAL.Schema.IAttribute;
using ITable = Autodesk.Map.IM.Data.DAL.Schema.ITable;
using DataType = Autodesk.Map.IM.Data.DataType;

namespace Autodesk.Map.IM.Data.DAL.SqlServer
{
    /// <summary>
    /// Everything necessary for reading and changing the database schema in a SQL Server database.
    /// </summary>
    public class SqlServerSchemaInfo : ISchemaInfo
    {
        #region Constants

        /// <summary>
        /// Returns one row: the server name, the current database name, and the id and name of the
        /// caller's default schema. ReadProperties reads these four columns by position, so their
        /// order must stay as it is.
        /// </summary>
        private const string selectProperties = "select @@SERVERNAME, DB_NAME(), SCHEMA_ID(), SCHEMA_NAME()";

        /// <summary>
        /// Lists user tables ('U '), views ('V ') and synonyms ('SN') of one schema; the codes
        /// carry a trailing space because sys.objects stores type as two characters. {0} takes the
        /// database prefix from GetSysPrefix, and {1} takes an optional extra filter such as " and
        /// name in (...)". An empty string in {1} lists the whole schema.
        /// </summary>
        private const string selectAllTablesViewsSynonyms =
            "select name, object_id, type from {0}sys.objects where type in ('U ', 'V ', 'SN') and schema_id = :id{1}";

        /// <summary>
        /// Single-object form used by ReadTable. The schema id and the name are both parameters,
        /// and the three columns are read by position like those of the list query.
        /// </summary>
        private const string selectTableViewSynonym =
            "select name, object_id, type from {0}sys.objects where type in ('U ', 'V ', 'SN') and schema_id = :id and name = :name";

        /// <summary>
        /// Reads column metadata for a set of objects, with the default constraint text converted
        /// to nvarchar(max) and the owning object_id as the tenth column. {1} receives an object_id
        /// condition. The ordering by object_id, then column_id, is required: ReadUnreadTables
        /// hands each run of consecutive rows with the same object_id to its table, in column
        /// order.
        /// </summary>
        private const string selectTableViewAttributes =
            "select c.column_id, c.name, t.name, c.max_length, c.precision, c.scale, c.is_nullable, c.is_identity, " +
            "convert(nvarchar(max), d.definition), c.object_id " +
            "from {0}sys.columns c inner join {0}sys.types t on (c.user_type_id = t.user_type_id) " +
            "left outer join {0}sys.default_constraints d on (c.default_object_id = d.object_id) " +
            "where {1} " +
            "order by c.object_id, c.column_id";

        private const string selectTemporaryTables =
@"begin
  declare @tempTables table (name nvarchar(128) primary key, object_id integer)
  declare @name nvarchar(128)
  declare @objectId integer  
  declare names cursor local read_only for select name from tempdb.sys.all_objects where type = 'U'
  open names
  fetch next from names into @name
  while @@fetch_status = 0
  begin
    if left(@name, 2) = '##'
    begin
      set @objectId = object_id('tempdb..' + @name, 'U')
      if @objectId is not null and not exists (select 1 from @tempTables where name = @name)
        insert into @tempTables (name, object_id) values (@name, @objectId)
    end
    else
    begin
      declare @length integer = len(@name) - 1
      while @length > 0
      begin
        declare @currentName nvarchar(128) = left(@name, @length)
        set @objectId = object_id('tempdb..' + @currentName)
        if @objectId is not null
        begin
          if exists (select 1 from @tempTables where name = @currentName)
            break
          insert into @tempTables (name, object_id) values (@currentName, @objectId)
        end
        set @length = @length - 1
      end
    end
    fetch next from names into @name
  end
  select name, object_id from @tempTables
end";

        /// <summary>
        /// sp_updatestats with 'resample' refreshes the statistics of the current database and
        /// reuses each statistic's most recent sample rate.
        /// </summary>
        private const string updateStatistics = "exec sp_updatestats 'resample'";

        #endregion Constants

        #region Major Private Variables

        /// <summary>
        /// Every command in this class runs on this connection; the constructor sets it once and it
        /// is never null.
        /// </summary>
        private readonly Connection connection;
        /// <summary>
        /// The four fields from here to schemaName are filled together by ReadProperties;
        /// schemaName also serves as the marker that they have been read.
        /// </summary>
        private string serverName;
        private string databaseName;
        private int schemaId;
        private string schemaName;
        /// <summary>
        /// Created lazily in DbDataModel and published once through Interlocked.CompareExchange.
        /// </summary>
        private SqlServerDbDataModel dbDataModel;
        /// <summary>
        /// Becomes true once ReadUnreadTables has listed the whole schema. From then on the cache
        /// alone answers lookups, and a missing key means the object does not exist.
        /// </summary>
        private bool allTablesRead;
        /// <summary>
        /// Cache of schema objects by name. A key with a null value records a name known not to
        /// exist, so repeated misses need no new query. The tree is created on first use by
        /// ReadTable or ReadUnreadTables, always with OrdinalIgnoreCase.
        /// </summary>
        private AVLTree<string, SqlServerTable> tables;
        /// <summary>
        /// Holds one time stamp object per server function name through weak references.
        /// GetServerTimeStamp guards it by locking the map itself.
        /// </summary>
        private WeakReferenceHashMap<string, SqlServerTimeStamp> cachedTimeStamps;
        /// <summary>
        /// Created lazily in FdoMetaDataHandler, which passes this instance as its owner.
        /// </summary>
        private SqlServerFdoMetaDataHandler fdoMetaDataHandler;

        #endregion Major Private Variables

        #region Constructors

        /// ---------------------------------------------------------------------------------------------
        /// <override></override>
        /// <summary>
        /// Creates the schema info provider for the given connection.
        /// </summary>
        /// <param name="connection">
        /// The connection to create the schema info provider for.
        /// </param>
        /// ---------------------------------------------------------------------------------------------
        public SqlServerSchemaInfo(Connection connection)
        {
            // Rejecting null here lets every other member use the field without checking it.
            if (connection == null)
                throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        #endregion Constructors

        #region Major Methods

        /// <override></override>
        [NotNull]
        public IEnumerable<SqlServerTable> GetAllTables()
        {
            // Because this is an iterator, the schema is loaded on the first MoveNext and not when
            // the method is called. The load lists names only, without columns.
            if (!allTablesRead)
                ReadUnreadTables(null, false);
            // The values are copied first because TryGetTable can write null markers into the tree
            // while a caller is still enumerating.
            var tableValues = new List<SqlServerTable>(tables.Values);
            foreach (SqlServerTable table in tableValues)
            {
                // A null value is a name recorded as not existing.
                if (table == null)
                    continue;
                // Views and synonyms are yielded too; only virtual entries and markers for missing
                // names are skipped.
                if (!table.IsVirtual)
                    yield return table;
            }
        }

        /// <override></override>
        [NotNull]
        public IEnumerable<SqlServerTable> GetAllViews()
        {
            // Uses the same deferred full-schema load as GetAllTables.
            if (!allTablesRead)
                ReadUnreadTables(null, false);
            var tableValues = new List<SqlServerTable>(tables.Values);
            foreach (SqlServerTable table in tableValues)
            {
                if (table == null)
                    continue;
                // Keeps only non-virtual entries that are views.
                if (!table.IsVirtual && table.IsView)
                    yield return table;
            }
        }

        /// <override></override>
        [DelegationMethod]
        [NotNull]
        public SqlServerTable GetTable(string name)
        {
            SqlServerTable sqlServerTable;
            // Reports a miss with TableNotFoundException instead of returning null.
            if (!TryGetTable(name, out sqlServerTable))
                throw new TableNotFoundException(name, connection);
            return sqlServerTable;
        }

        /// <override></override>
        public bool TryGetTable(string name, [CanBeNull] out SqlServerTable table)
        {
            // After a full schema read the cache is complete and no query runs. An absent key or a
            // null value both mean the object does not exist.
            if (allTablesRead)
            {
                if (!tables.TryGetValue(name, out table))
                    return false;
            }
            else
            {
                // When the key holds null, TryGetValue succeeds with a null table, so a name
                // already known to be missing is answered without a new query. Only absent keys
                // reach ReadTable, which caches either the table or a null marker.
                if (tables == null || !tables.TryGetValue(name, out table))
                    table = ReadTable(name);
            }
            if (table == null)
                return false;
            // A virtual table found in the cache is replaced by a null marker and reported as not
            // found, so later lookups skip it as well.
            if (table.IsVirtual)
            {
                tables[name] = null;
                table = null;
                return false;
            }
            return true;
        }

        /// <override></override>
        public bool TableNameIsValidOnDb(string tableName)
        {
            if (String.IsNullOrEmpty(tableName))
                return false;
            try
            {
                using (var cmd = connection.CreateCommand())
                {
                    // The name is echoed as a string literal with its single quotes doubled; for
                    // example O'Hara is sent as 'O''Hara'.
                    cmd.CommandText = String.Format("select '{0}'", tableName.Replace("'", "''"));
                    using (var reader = cmd.ExecuteReader())
                    {
                        // If there are no rows, it means that the transaction did not commit for some reason like
                        // an error message was thrown.
                        if (!reader.Read())
                            return false;

                        // If the server returns anything other than the exact text, compared
                        // ordinally, the name is rejected.
                        if (!string.Equals(tableName, reader.GetString(0), StringComparison.Ordinal))
                            return false;
                    }
                }

                // Probes the name as a table. If the probe succeeds, an object of that name
                // already exists and the method falls through to false. The name counts as valid
                // only when the server reports no such table or view, or a view with errors.
                TrySelectFromTable(tableName);
            }
            catch (TableViewNotExistsException)
            {
                return true;
            }
            catch (StoredProcedureOrViewHasErrorsException)
            {
                // This is necessary because the view used to unit test Aggregate functions and joins uses a union and
                // will not be valid on its own.
                return true;
            }
            catch (InvalidTableNameException)
            {
            }
            catch (ItemNotAllowedHereException)
            {
            }
            // Reached when the probe succeeded, or when it failed with an invalid-name or
            // not-allowed error. Any other exception goes on to the caller.
            return false;
        }

        /// <override></override>
        [DelegationMethod]
        [NotNull]
        public SqlServerTable CreateVirtualTableFor([NotNull]DataReader reader)
        {
            // Builds a table from the reader's result columns; it is not put into the cache.
            return new SqlServerTable(connection, reader);
        }

        /// <override></override>
        [DelegationMethod]
        [NotNull]
        public SqlServerAttribute CreateAttribute(
            [NotNull] string name, bool nullable, DataType dataType, int? precision, int? scale, int? size, object defaultValue)
        {
            // The geography flag stays false unless the document has spatial settings, in which
            // case it follows their UseGeography value. The length unit passed on is always
            // character.
            var useGeographySetting = false;
            SqlServerDocumentSettings documentSettings = connection.ReadDocumentSettings();
            if (!documentSettings.SqlServerSpatialSettings.NoSpatialSettingsFound)
            {
                useGeographySetting = documentSettings.SqlServerSpatialSettings.UseGeography;
            }
            return new SqlServerAttribute(name, nullable, dataType, useGeographySetting, precision, scale, size, GetDefaultAttributeLengthUnit(), defaultValue);
        }

        /// <override></override>
        [DelegationMethod]
        [NotNull]
        public SqlServerAttribute CreateAttributeDatabaseDependent(
            [NotNull] string name, bool nullable, DataType dataType, 
            int? precision, int? scale, int? size, string defaultExpression)
        {
            // Same setup as CreateAttribute, except that the default is passed on as an expression
            // string instead of a value.
            var useGeographySetting = false;
            SqlServerDocumentSettings documentSettings = connection.ReadDocumentSettings();
            if (!documentSettings.SqlServerSpatialSettings.NoSpatialSettingsFound)
            {
                useGeographySetting = documentSettings.SqlServerSpatialSettings.UseGeography;
            }
            return new SqlServerAttribute(name, nullable, dataType, useGeographySetting, precision, scale, size, GetDefaultAttributeLengthUnit(), defaultExpression);
        }

        /// <override></override>
        [DelegationMethod]
        [NotNull]
        public SqlServerTable CreateTable([NotNull] string name, [NotNull] IList<IAttribute> attributes, [CanBeNull] string primaryKeyName,
            [CanBeNull] ICollection<IAttribute> primaryKeyAttributes, [CanBeNull] IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints)
        {
            // An empty name is reported as ArgumentNullException, the same as null.
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            string workingName = name;
            // Strips every leading '#' so a regular table is created; "##Parcels" becomes
            // "Parcels". A name made only of '#' throws once one character is left: "##" strips to
            // "#" and then fails.
            while (workingName[0] == '#')
            {
                if (workingName.Length == 1)
                    throw new ArgumentException(String.Format("Invalid table name '{0}'.", name), "name");
                workingName = workingName.Substring(1);
            }
            // Argument checks on the columns and constraints happen in InternalCreateTable.
            return InternalCreateTable(workingName, attributes, primaryKeyName, primaryKeyAttributes, uniqueConstraints);
        }

        /// <override></override>
        public SqlServerTable CreateTemporaryTable(
            [NotNull] string name, [NotNull] IList<IAttribute> attributes, [CanBeNull] string primaryKeyName,
            [CanBeNull] ICollection<IAttribute> primaryKeyAttributes, [CanBeNull] IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints)
        {
            // Throws on every call, including calls that come through the ISchemaInfo member.
            throw new NotSupportedException("Creating and accessing temporary tables over the API is not supported on SQL Server.");
        }

        /// <override></override>
        [NotNull]
        public SqlServerTable CreateView([NotNull] string name, [NotNull] IList<IAttribute> attributes, [CanBeNull] ICollection<KeyValuePair<IAttribute, IAttribute>> constraintAttributes, bool replace)
        {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            if (attributes == null)
                throw new ArgumentNullException("attributes");
            // The same '#' stripping as in CreateTable.
            string workingName = name;
            while (workingName[0] == '#')
            {
                if (workingName.Length == 1)
                    throw new ArgumentException(String.Format("Invalid view name '{0}'.", name), "name");
                workingName = workingName.Substring(1);
            }
            // Maps each source table to the order in which it was first used and to its alias.
            // That order later fixes the sequence of the from list.
            var tablesAndAliases = new HashMap<ITable, KeyValuePair<int, string>>();
            // Builds each alias from the current count in base 26, least significant letter first,
            // with digit 0 written as 'F' and letters wrapping from 'Z' back to 'A'. Counts 0 to
            // 20 give "F" to "Z", 21 gives "A", 26 gives "FG" and 27 gives "GG".
            Func<ITable, string> getAlias = table =>
            {
                KeyValuePair<int, string> tableAndAlias;
                if (!tablesAndAliases.TryGetValue(table, out tableAndAlias))
                {
                    var alias = new StringBuilder();
                    int value = tablesAndAliases.Count;
                    while (true)
                    {
                        char digit = (char)('F' + value % 26);
                        if (digit > 'Z')
                            digit -= (char)26;
                        alias.Append(digit);
                        if (value < 26)
                            break;
                        value /= 26;
                    }
                    tableAndAlias = new KeyValuePair<int, string>(tablesAndAliases.Count, alias.ToString());
                    tablesAndAliases.Add(table, tableAndAlias);
                }
                return tableAndAlias.Value;
            };
            var body = new StringBuilder();
            ISqlBuilder builder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
            body.Append("select ");
            // Each selected column is written as alias.column, which also registers its table for
            // the from list.
            foreach (IAttribute attribute in attributes)
            {
                body.Append(getAlias(attribute.Table));
                body.Append('.');
                builder.AppendAttributeName(body, attribute);
                body.Append(", ");
            }
            // Drops the ", " left after the last column.
            body.Remove(body.Length - 2, 2);
            // Tables used only in join constraints also need an alias and a from entry, so they
            // are registered before the from list is written.
            if (constraintAttributes != null)
            {
                foreach (KeyValuePair<IAttribute, IAttribute> pair in constraintAttributes)
                {
                    getAlias(pair.Key.Table);
                    getAlias(pair.Value.Table);
                }
            }
            body.Append(" from ");
            // Tables are written in the order they first got an alias, each as its qualified name,
            // a space, then the alias.
            foreach (KeyValuePair<ITable, KeyValuePair<int, string>> pair in tablesAndAliases.OrderBy(p => p.Value.Key))
            {
                // SqlServerTable instances are named through the SQL builder; any other table is
                // qualified with this connection's schema name.
                if (pair.Key is SqlServerTable)
                    builder.AppendTableName(body, pair.Key);
                else
                {
                    var tableName = new SqlServerObjectName.WithSchema(SchemaName, pair.Key.Name);
                    body.Append(tableName.ToString());
                }
                body.Append(' ');
                body.Append(pair.Value.Value);
                body.Append(", ");
            }
            body.Length -= 2; // Remove ', '
            // Each constraint pair becomes an equality between two aliased columns, and the pairs
            // are joined with "and". If tables A, B and C got aliases F, G and H, the pairs (A.x,
            // B.y) and (B.z, C.w) give " where F.x = G.y and G.z = H.w".
            if (constraintAttributes != null && constraintAttributes.Count != 0)
            {
                body.Append(" where ");
                foreach (KeyValuePair<IAttribute, IAttribute> pair in constraintAttributes)
                {
                    body.Append(getAlias(pair.Key.Table));
                    body.Append('.');
                    builder.AppendAttributeName(body, pair.Key);
                    body.Append(" = ");
                    body.Append(getAlias(pair.Value.Table));
                    body.Append('.');
                    builder.AppendAttributeName(body, pair.Value);
                    body.Append(" and ");
                }
                body.Length -= 5; // Remove ' and '
            }
            // Hands the generated select text to the text overload, which runs it and caches the
            // view.
            return CreateView(workingName, body.ToString(), replace);
        }

        /// <override></override>
        [NotNull]
        public SqlServerTable CreateView([NotNull] string name, [NotNull] string viewDefinition, bool replace)
        {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            if (String.IsNullOrEmpty(viewDefinition))
                throw new ArgumentNullException("viewDefinition");
            string workingName = name;
            // The same '#' stripping as in CreateTable; the stripped name is then qualified with
            // the schema name.
            while (workingName[0] == '#')
            {
                if (workingName.Length == 1)
                    throw new ArgumentException(String.Format("Invalid view name '{0}'.", name), "name");
                workingName = workingName.Substring(1);
            }
            var cmdText = new StringBuilder("create view ");
            string fullViewName = new SqlServerObjectName.WithSchema(SchemaName, workingName).ToString();
            // With replace set and an existing view found, the statement becomes alter view, so
            // the view changes in place. Otherwise it stays create view.
            if (replace)
            {
                SqlServerTable existingTable;
                if (TryGetTable(name, out existingTable) && existingTable.IsView)
                {
                    cmdText.Length = 0;
                    cmdText.Append("alter view ");
                }
            }
            cmdText.Append(fullViewName);
            cmdText.Append(" as ");
            cmdText.Append(viewDefinition);
            using (var command = new Command(cmdText.ToString(), connection))
            {
                // The statement runs before the cache is touched, so a failing DDL leaves the
                // cache unchanged.
                command.ExecuteNonQuery();
            }
            // Reading the view back refreshes its cache entry and overwrites any null marker
            // stored earlier for that name.
            SqlServerTable sqlServerTable = ReadTable(workingName);
            return sqlServerTable;
        }

        /// <override></override>
        public SqlServerTimeStamp GetServerTimeStamp(TimeStampType type)
        {
            // Each type maps to the server function evaluated for it. The GMT types use
            // SYSDATETIMEOFFSET, which includes the offset. The UTC types use SYSUTCDATETIME, any
            // other value uses SYSDATETIME, and both local types use GETDATE.
            switch (type)
            {
                case TimeStampType.ApplicationGmt:
                case TimeStampType.ReplicationGmt:
                    return GetServerTimeStamp("SYSDATETIMEOFFSET()");
                case TimeStampType.Utc:
                case TimeStampType.ReplicationUtc:
                    return GetServerTimeStamp("SYSUTCDATETIME()");
                case TimeStampType.LocalWithoutTimezone:
                    return GetServerTimeStamp("GETDATE()");
                case TimeStampType.Local:
                    return GetServerTimeStamp("GETDATE()");
                default:
                    return GetServerTimeStamp("SYSDATETIME()");
            }
        }

        /// <override></override>
        public void Analyze()
        {
            // Runs synchronously on the connection and returns nothing.
            using (var command = new Command(updateStatistics, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <override></override>
        public void Vacuum()
        {
            // Does nothing in SQL Server because there is no need to free up space.
        }

        #endregion Major Methods

        #region Extra Methods

        /// <summary>
        /// Marked obsolete with error set, so any call to it fails to compile. The body reads the
        /// version through SqlServerDatabaseInfo and wraps its full version string.
        /// </summary>
        [Obsolete("Moved to SqlServerSchemaInfo.", true)]
        public IDatabaseVersion GetDatabaseVersion()
        {
            var sqlSpDbInfo = new SqlServerDatabaseInfo(connection);
            SqlServerDatabaseVersion version = sqlSpDbInfo.GetDatabaseVersion();
            return new CommonDatabaseVersion(version.FullVersionString);
        }

        /// <summary>
        /// Lengths on SQL Server are counted in characters, and both attribute factory methods pass
        /// this value to every attribute they build.
        /// </summary>
        public AttributeLengthUnit GetDefaultAttributeLengthUnit()
        {
            return AttributeLengthUnit.Character;
        }

        /// ---------------------------------------------------------------------------------------------
        /// <override></override>
        /// <summary>
        /// Every table in the list is read and cached in advance.
        /// </summary>
        /// <param name="tableNames">
        /// The list of tables to read and cache in advance.
        /// </param>
        /// ---------------------------------------------------------------------------------------------
        public void PreFetch([NotNull] ICollection<string> tableNames)
        {
            if (tableNames == null)
                throw new ArgumentNullException("tableNames");
            // Does nothing when the list is empty or the whole schema is already cached. Otherwise
            // the named objects are read together with their columns in as few queries as the
            // builder allows.
            if (tableNames.Count != 0 && !allTablesRead)
                ReadUnreadTables(tableNames.ToList(), true);
        }

        /// ---------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets the name of the server the database resides on.
        /// </summary>
        /// ---------------------------------------------------------------------------------------------
        public string ServerName
        {
            get
            {
                // The field is copied to a local so that the null test and the returned value come
                // from the same read. One ReadProperties call fills all four property fields.
                var tmpServerName = serverName;
                if (tmpServerName == null)
                {
                    ReadProperties();
                    tmpServerName = serverName;
                }
                return tmpServerName;
            }
        }

        /// ---------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets the name of the database.
        /// </summary>
        /// ---------------------------------------------------------------------------------------------
        public string DatabaseName
        {
            get
            {
                var tmpDatabaseName = databaseName;
                if (tmpDatabaseName == null)
                {
                    ReadProperties();
                    tmpDatabaseName = databaseName;
                }
                return tmpDatabaseName;
            }
        }

        /// ---------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets a value that uniquely identifies the scheme this database instance
        /// is connected to.
        /// </summary>
        /// ---------------------------------------------------------------------------------------------
        public int SchemaId
        {
            get
            {
                // An int has no unset value, so schemaName serves as the marker that
                // ReadProperties has run.
                if (schemaName == null)
                {
                    ReadProperties();
                }
                return schemaId;
            }
        }

        /// ---------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets a set of objects defining the SQL Server specific database structure.
        /// </summary>
        /// ---------------------------------------------------------------------------------------------
        public SqlServerDbDataModel DbDataModel
        {
            get
            {
                var tmpDbDataModel = dbDataModel;
                if (tmpDbDataModel == null)
                {
                    tmpDbDataModel = new SqlServerDbDataModel(connection);
                    // CompareExchange stores the new model only while the field is still null. A
                    // thread that loses the race drops its own instance and returns the stored
                    // one, so all callers share one model.
                    var existingDbDataModel = Interlocked.CompareExchange(ref dbDataModel, tmpDbDataModel, null);
                    if (existingDbDataModel != null)
                        tmpDbDataModel = existingDbDataModel;
                }
                return tmpDbDataModel;
            }
        }

        /// ---------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets the name of the schema this database instance is connected to.
        /// </summary>
        /// <note>
        /// On most DBMS' this is called "database" (name).
        /// </note>
        /// ---------------------------------------------------------------------------------------------
        public string SchemaName
        {
            get
            {
                var tmpSchemaName = schemaName;
                if (tmpSchemaName == null)
                {
                    ReadProperties();
                    tmpSchemaName = schemaName;
                }
                return tmpSchemaName;
            }
        }

        /// ---------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets a handler class that provides basic access to the FDO specific meta data of the database.
        /// </summary>
        /// ---------------------------------------------------------------------------------------------
        public SqlServerFdoMetaDataHandler FdoMetaDataHandler
        {
            get
            {
                var tmpHandler = fdoMetaDataHandler;
                if (tmpHandler == null)
                {
                    // The same lazy publication as in DbDataModel, so at most one handler is ever
                    // stored.
                    tmpHandler = new SqlServerFdoMetaDataHandler(this);
                    var existingHandler = Interlocked.CompareExchange(ref fdoMetaDataHandler, tmpHandler, null);
                    if (existingHandler != null)
                        tmpHandler = existingHandler;
                }
                return tmpHandler;
            }
        }

        #endregion Extra Methods

        #region Minor Internal Methods

        /// ---------------------------------------------------------------------------------------------
        /// <summary>
        /// Converts the given list of <see cref="IAttribute"/>s into a list containing only
        /// instances of type <see cref="SqlServerAttribute"/>.
        /// </summary>
        /// <param name="attributes">
        /// The list to pre-convert.  May be <c>null</c>.
        /// </param>
        /// <returns>
        /// The converted list or <c>null</c>, if <paramref name="attributes"/> was <c>null</c>.
        /// </returns>
        /// <exception cref="InvalidCastException">
        /// <paramref name="attributes"/> contains an instance of a type other than
        /// <see cref="SqlServerAttribute"/>.
        /// </exception>
        /// ---------------------------------------------------------------------------------------------
        [BlameCallerForException(typeof(InvalidCastException))]
        internal static List<SqlServerAttribute> ConvertList(IList<IAttribute> attributes)
        {
            if (attributes == null)
                return null;
            var convertedList = new List<SqlServerAttribute>(attributes.Count);
            // Each element is cast directly: a null element stays null, and any other attribute
            // type throws InvalidCastException.
            for (int i = 0; i < attributes.Count; i++)
                convertedList.Add((SqlServerAttribute)attributes[i]);
            return convertedList;
        }

        /// ---------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets the current time (from the server) by evaluating the specified function.
        /// </summary>
        /// <param name="functionName">
        /// The name of the function to be used to get the current time.
        /// </param>
        /// <returns>
        /// The current time of the server.
        /// </returns>
        /// ----------------------------------------------------------------------------------------------
        internal SqlServerTimeStamp GetServerTimeStamp(string functionName)
        {
            // Time stamps are shared per function name, and the map itself serves as the lock
            // object.
            WeakReferenceHashMap<string, SqlServerTimeStamp> theCachedTimestamps = cachedTimeStamps;
            try
            {
                SqlServerTimeStamp result;
                // On first use a new map is created and locked before it is stored in the field,
                // so the first entry is added while its lock is held.
                if (theCachedTimestamps == null)
                {
                    theCachedTimestamps = new WeakReferenceHashMap<string, SqlServerTimeStamp>(StringComparer.Ordinal);
                    Monitor.Enter(theCachedTimestamps);
                    cachedTimeStamps = theCachedTimestamps;
                }
                else
                {
                    Monitor.Enter(theCachedTimestamps);
                    // Returning from inside the try still runs the finally block, which releases
                    // the lock.
                    if (theCachedTimestamps.TryGetValue(functionName, out result))
                        return result;
                }
                result = new SqlServerTimeStamp(connection, functionName);
                // A cache miss creates one time stamp object for the function and stores it under
                // that name for later calls.
                theCachedTimestamps.Add(functionName, result);
                return result;
            }
            finally
            {
                // The null test covers the case where creating the map failed before any lock was
                // taken.
                if (theCachedTimestamps != null)
                    Monitor.Exit(theCachedTimestamps);
            }
        }

        internal string GetSysPrefix()
        {
            var identifier = new StringBuilder();
            // Yields the quoted database name followed by a dot. It replaces {0} in the catalog
            // queries, so they read <database>.sys.objects and the related views of this database.
            SqlServerObjectName.AppendIdentifier(DatabaseName, identifier);
            identifier.Append('.');
            return identifier.ToString();
        }

        internal Connection Connection
        {
            get { return connection; }
        }

        #endregion Minor Internal Methods

        #region Minor Private Methods

        private SqlServerTable InternalCreateTable(string name, IList<IAttribute> attributes,
            string primaryKeyName, ICollection<IAttribute> primaryKeyAttributes,
            IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (attributes == null)
                throw new ArgumentNullException("attributes");
            // An empty column list is rejected before any SQL is built.
            if (attributes.Count == 0)
                throw new ArgumentOutOfRangeException("attributes");
            var builder = new SqlServerSqlBuilder(connection);
            var cmdText = new StringBuilder();
            cmdText.Append("create ");
            cmdText.Append("table ");
            // Always create in schema.
            var nameObject = new SqlServerObjectName.WithDatabase(DatabaseName, SchemaName, name);
            cmdText.Append(nameObject.ToString());
            cmdText.Append(" (");
            foreach (IAttribute attribute in attributes)
            {
                // A null column is reported as out of range, and nothing has run on the server yet
                // at this point.
                if (attribute == null)
                    throw new ArgumentOutOfRangeException("attributes");
                builder.AppendColumnRepresentation(cmdText, attribute);
                cmdText.Append(", ");
            }
            // A primary key clause is added only when there is at least one key column. The
            // constraint name is optional and goes through AppendIdentifier when given.
            if (primaryKeyAttributes != null && primaryKeyAttributes.Count > 0)
            {
                if (!String.IsNullOrEmpty(primaryKeyName))
                {
                    cmdText.Append("constraint ");
                    SqlServerObjectName.AppendIdentifier(primaryKeyName, cmdText);
                    cmdText.Append(' ');
                }
                cmdText.Append("primary key ");
                SqlServerSqlBuilder.AppendAttributeNameList(cmdText, primaryKeyAttributes);
                cmdText.Append(", ");
            }
            if (uniqueConstraints != null)
            {
                foreach (KeyValuePair<string, IList<IAttribute>> pair in uniqueConstraints)
                {
                    string constraintName = pair.Key;
                    ICollection<IAttribute> constraintColumns = pair.Value;
                    // Each unique constraint needs at least one column; its name is optional, the
                    // same as for the primary key.
                    if (constraintColumns == null || constraintColumns.Count == 0)
                        throw new ArgumentOutOfRangeException("uniqueConstraints");
                    if (!String.IsNullOrEmpty(constraintName))
                    {
                        cmdText.Append("constraint ");
                        SqlServerObjectName.AppendIdentifier(constraintName, cmdText);
                        cmdText.Append(' ');
                    }
                    cmdText.Append("unique ");
                    SqlServerSqlBuilder.AppendAttributeNameList(cmdText, pair.Value);
                    cmdText.Append(", ");
                }
            }
            // Every column and constraint was followed by ", ". Two columns and a named key give
            // "create table <db>.<schema>.<name> (c1 ..., c2 ..., constraint PK primary key
            // (...))".
            cmdText.Length -= 2; // Remove ', '
            cmdText.Append(')');
            using (var command = new Command(cmdText.ToString(), connection))
            {
                command.ExecuteNonQuery();
            }
            // The new table is read back so that it enters the cache and the caller gets its
            // object id and type.
            SqlServerTable sqlServerTable = ReadTable(name);
            return sqlServerTable;
        }

        private void ReadProperties()
        {
            using (var cmd = new Command(selectProperties, connection))
            using (DataReader reader = cmd.ExecuteReader())
            {
                // The single result row is read by position, and all four fields are assigned in
                // this one call.
                reader.Read();
                serverName = reader.GetString(0);
                databaseName = reader.GetString(1);
                schemaId = reader.GetInt32(2);
                schemaName = reader.GetString(3);
            }
        }

        private void TrySelectFromTable(string tableName)
        {
            if (string.IsNullOrEmpty(tableName))
                throw new ArgumentNullException("tableName");
            var safeTableName = new SqlServerObjectName.WithDatabase(DatabaseName, SchemaName, tableName);
            // "select top 1 1" touches the object without returning data. A failure comes back as
            // an exception, which TableNameIsValidOnDb sorts by type.
            string pseudoStatement = string.Format("select top 1 1 from {0}", safeTableName.ToString());
            using (var pseudoStatementCmd = new Command(pseudoStatement, connection))
            {
                pseudoStatementCmd.ExecuteNonQuery();
            }
        }

        private void ReadUnreadTables(List<string> tableNames, bool readAttributes)
        {
            // In case no name list was given read all tables
            List<string> unreadNames;
            HashMap<int, SqlServerTable> unreadTables;
            IEnumerable<KeyValuePair<string, IList<DataParameter>>> conditions;
            // A null list means the whole schema: one pass with an empty filter and no extra
            // parameters. New tables are collected only when their columns will be read.
            if (tableNames == null)
            {
                unreadNames = null;
                unreadTables = readAttributes ? new HashMap<int, SqlServerTable>() : null;
                conditions = new[] { new KeyValuePair<string, IList<DataParameter>>(String.Empty, null) };
                if (tables == null)
                    tables = new AVLTree<string, SqlServerTable>(StringComparer.OrdinalIgnoreCase);
            }
            else
            {
                unreadTables = new HashMap<int, SqlServerTable>();
                // If the cache does not exist yet, every requested name is unread. Otherwise names
                // already cached, null markers included, are left out.
                if (tables == null)
                {
                    unreadNames = tableNames;
                    tables = new AVLTree<string, SqlServerTable>(StringComparer.OrdinalIgnoreCase);
                }
                else
                {
                    unreadNames = new List<string>();
                    foreach (string tableName in tableNames)
                        if (!tables.ContainsKey(tableName))
                            unreadNames.Add(tableName);
                }
                var builder = new SqlServerSqlBuilder(connection);
                // The builder yields one or more name filters with their parameters. Each is
                // prefixed with " and " so it extends the schema condition of the list query.
                conditions = builder.BuildMultipleInConditionsEnumerable("name", DbDataType.String, unreadNames, "name", null).Select(
                    pair => new KeyValuePair<string, IList<DataParameter>>(" and " + pair.Key, pair.Value));
            }
            foreach (KeyValuePair<string, IList<DataParameter>> conditionPair in conditions)
            {
                using (var cmd = new Command(String.Format(selectAllTablesViewsSynonyms, GetSysPrefix(), conditionPair.Key), connection))
                {
                    // The schema id is bound on every pass; SchemaId may run ReadProperties on
                    // first use.
                    cmd.Parameters.Add(new DataParameter("id", DbDataType.Int32, SchemaId, ParameterDirection.Input));
                    if (conditionPair.Value != null)
                        cmd.Parameters.AddRange(conditionPair.Value);
                    using (DataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string foundName = reader.GetString(0);
                            int objectId = reader.GetInt32(1);
                            var type = SqlServerTable.GetTypeFromString(reader.GetString(2));
                            SqlServerTable currentTable;
                            // An entry is replaced when it is absent, a missing-name marker,
                            // virtual, or carries a different object id, for example after the
                            // object was dropped and recreated. Unchanged entries are kept as they
                            // are.
                            if (!tables.TryGetValue(foundName, out currentTable) || currentTable == null ||
                                currentTable.IsVirtual || currentTable.ObjectId != objectId)
                            {
                                var nameObject = new SqlServerObjectName.WithDatabase(DatabaseName, SchemaName, foundName);
                                // New or replaced tables are collected by object id so their
                                // columns can be filled in further down.
                                tables[foundName] = currentTable = new SqlServerTable(connection, objectId, nameObject, type);
                                if (unreadTables != null)
                                    unreadTables.Put(currentTable.ObjectId, currentTable);
                            }
                        }
                    }
                }
            }
            // When every requested name produced a new table, the counts match and no marker is
            // needed. Otherwise each requested name still absent from the cache gets a null
            // marker; because the tree ignores case, a name found in another case counts as
            // present.
            if (unreadNames != null && unreadNames.Count != unreadTables.Count)
            {
                foreach (string name in unreadNames)
                    if (!tables.ContainsKey(name))
                        tables.Put(name, null);
            }
            if (readAttributes)
            {
                var builder = new SqlServerSqlBuilder(connection);
                // Synonyms have no rows of their own in sys.columns, so only tables and views are
                // queried, by object id and in one or more batches.
                foreach (KeyValuePair<string, IList<DataParameter>> conditionPair in builder.BuildMultipleInConditionsEnumerable(
                    "c.object_id", DbDataType.Int32, unreadTables.Values.Where(table => !table.IsSynonym).Select(table => table.ObjectId), "id", null))
                {
                    using (var cmd = new Command(String.Format(selectTableViewAttributes, GetSysPrefix(), conditionPair.Key), connection))
                    {
                        cmd.Parameters.AddRange(conditionPair.Value);
                        using (DataReader reader = cmd.ExecuteReader())
                        {
                            SqlServerTable currentTable = null;
                            var buildingList = new List<SqlServerAttribute>();
                            while (reader.Read())
                            {
                                // Column 9 is the owning object_id from the attribute query.
                                int currentObjectId = reader.GetInt32(9);
                                // Rows arrive sorted by object_id, so a change of id means the
                                // previous table is complete. For ids 5, 5, 7, the third row hands
                                // two attributes to table 5 and then starts on table 7.
                                if (currentTable != null && currentTable.ObjectId != currentObjectId)
                                {
                                    currentTable.SetAttributes(buildingList.ToArray());
                                    buildingList.Clear();
                                    currentTable = null;
                                }
                                // Rows for objects that were not collected as new are skipped.
                                if (currentTable != null || unreadTables.TryGetValue(currentObjectId, out currentTable))
                                {
                                    SqlServerAttribute attribute = currentTable.BuildSqlServerAttribute(reader);
                                    buildingList.Add(attribute);
                                }
                            }
                            // The last group has no following row to trigger its flush, so it is
                            // flushed here; with ids 5, 5, 7, table 7 gets its one attribute at
                            // this point.
                            if (currentTable != null)
                            {
                                currentTable.SetAttributes(buildingList.ToArray());
                            }
                        }
                    }
                }
            }
            // Only a full read makes the cache complete; a partial prefetch leaves later lookups
            // free to query.
            if (unreadNames == null)
                allTablesRead = true;
        }

        [CanBeNull]
        internal SqlServerTable ReadTable([NotNull] string name)
        {
            if (tables == null)
                tables = new AVLTree<string, SqlServerTable>(StringComparer.OrdinalIgnoreCase);
            using (var cmd = new Command(String.Format(selectTableViewSynonym, GetSysPrefix()), connection))
            {
                cmd.Parameters.Add(new DataParameter("id", DbDataType.Int32, SchemaId, ParameterDirection.Input));
                cmd.Parameters.Add(new DataParameter("name", DbDataType.String, name, ParameterDirection.Input));
                using (DataReader reader = cmd.ExecuteReader())
                {
                    SqlServerTable sqlServerTable;
                    if (reader.Read())
                    {
                        // The stored spelling replaces the requested name, so the cache key and
                        // the qualified name use the server's case even when the caller used
                        // another.
                        name = reader.GetString(0);
                        int objectId = reader.GetInt32(1);
                        var type = SqlServerTable.GetTypeFromString(reader.GetString(2));
                        var nameObject = new SqlServerObjectName.WithDatabase(DatabaseName, SchemaName, name);
                        sqlServerTable = new SqlServerTable(connection, objectId, nameObject, type);
                        // Overwrites any earlier entry under that name, including a null marker.
                        tables[name] = sqlServerTable;
                    }
                    else
                    {
                        sqlServerTable = null;
                        // After a full read the cache already treats an absent key as missing, so
                        // no marker is written.
                        if (!allTablesRead)
                            tables[name] = null;
                    }
                    return sqlServerTable;
                }
            }
        }

        #endregion Minor Private Methods

        #region Delegation Methods

        [DelegationMethod]
        IEnumerable<ITable> ISchemaInfo.GetAllTables()
        {
            // Re-yields each table as ITable, and the schema load stays deferred until enumeration
            // starts.
            foreach (SqlServerTable table in GetAllTables())
                yield return table;
        }

        [DelegationMethod]
        IEnumerable<ITable> ISchemaInfo.GetAllViews()
        {
            foreach (SqlServerTable table in GetAllViews())
                yield return table;
        }

        [DelegationMethod]
        ITable ISchemaInfo.GetTable(string name)
        {
            return GetTable(name);
        }

        [DelegationMethod]
        bool ISchemaInfo.TryGetTable(string name, out ITable table)
        {
            SqlServerTable sqlServerTable;
            // Converts the typed out value to ITable and sets null on a miss.
            if (TryGetTable(name, out sqlServerTable))
            {
                table = sqlServerTable;
                return true;
            }
            table = null;
            return false;
        }

        [DelegationMethod]
        ITable ISchemaInfo.CreateVirtualTableFor(DataReader reader)
        {
            return CreateVirtualTableFor(reader);
        }

        [DelegationMethod]
        IAttribute ISchemaInfo.CreateAttribute(string name, bool nullable, DataType dataType, int? precision, int? scale, int? size, object defaultValue)
        {
            return CreateAttribute(name, nullable, dataType, precision, scale, size, defaultValue);
        }

       [DelegationMethod]
        IAttribute ISchemaInfo.CreateAttributeDatabaseDependent(string name, bool nullable, DataType dataType, int? precision, int? scale, int? size, string defaultExpression)
        {
            return CreateAttributeDatabaseDependent(name, nullable, dataType, precision, scale, size, defaultExpression);
        }

        [DelegationMethod]
        ITable ISchemaInfo.CreateTable(string name, IList<IAttribute> attributes, string primaryKeyName, ICollection<IAttribute> primaryKey,
            IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints)
        {
            return CreateTable(name, attributes, primaryKeyName, primaryKey, uniqueConstraints);
        }

        [DelegationMethod]
        ITable ISchemaInfo.CreateTemporaryTable(string name, IList<IAttribute> attributes, string primaryKeyName, ICollection<IAttribute> primaryKey,
        IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints)
        {
            return CreateTemporaryTable(name, attributes, primaryKeyName, primaryKey, uniqueConstraints);
        }

        [DelegationMethod]
        ITable ISchemaInfo.CreateView(string name, IList<IAttribute> attributes, ICollection<KeyValuePair<IAttribute, IAttribute>> constraintAttributes)
        {
            // The interface overloads that have no replace flag call the typed CreateView with
            // replace set to true.
            return CreateView(name, attributes, constraintAttributes, true);
        }

        [DelegationMethod]
        ITable ISchemaInfo.CreateView(string name, string viewDefinition)
        {
            return CreateView(name, viewDefinition, true);
        }

        [DelegationMethod]
        ITable ISchemaInfo.CreateView(string name, string viewDefinition, bool replace)
        {
            return CreateView(name, viewDefinition, replace);
        }

        [DelegationMethod]
        ITable ISchemaInfo.CreateView(string name, IList<IAttribute> attributes, ICollection<KeyValuePair<IAttribute, IAttribute>> constraintAttributes, bool replace)
        {
            return CreateView(name, attributes, constraintAttributes, replace);
        }

        [DelegationMethod]
        IServerTimeStamp ISchemaInfo.GetServerTimeStamp(TimeStampType type)
        {
            // Returns the cached time stamp object for the function chosen by the typed overload.
            return GetServerTimeStamp(type);
        }

        #endregion Delegation Methods
    }
}
